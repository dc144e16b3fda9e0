using System;

namespace Eldanor
{
	/// <summary>
	/// Class for square approximation
	/// </summary>
	public class Square : Function
	{
		// Approximation power
		protected int power;
		// Weight function
		protected Function weight;
		// "a" coefficients of function view: y(x) = a0*x^0 + ... + an*x^n
		protected float[] a;
		// Coordinates, that should be approximated
		protected float[] x;
		protected float[] y;

		/// <summary>
		/// The base delegate stays null and values come from the overridden indexer. The
		/// coefficients are solved in the constructor.
		/// </summary>
		public Square(Function weight, int power, float[] x, float[] y)
			: base(null)
		{
			this.weight = weight;
			this.power = power;
			this.x = x;
			this.y = y;

			// The system is solvable only with at least power + 1 distinct nodes of nonzero
			// weight.
			Find();
		}

		// Finds optimal "a" coefficients
		private void Find()
		{
			// In order to find "a" coefficients we need to solve a power Gauss problem
			// Creating matrix for this
			double[,] cf = new double[power + 1, power + 1];
			// Making its coefficients
			FillCoef(cf);
			
			// Creating column for the problem
			double[] ds = new double[power + 1];
			FillYs(ds);

			// Solving
			Gauss g = new Gauss(cf, ds);
			// Copying solution to the field
			a = ToFloat( g.Find() );
		}

		// Changing the function to match the "function of degree n" view
		// (eg y(x) = a0*x^0 + ... + an*x^n)
		public override float this[float x]
		{
			get
			{
				float res = 0;
				// Basically, evaluating each "xn" term and multplying by "an"
				float currX = 1;
				// Sums a[i] * x^i. With a = {1, 2, 3} and x = 2 this gives 1 + 4 + 12 = 17.
				for (int i = 0; i < power + 1; i++)
				{
					res += a[i] * currX;
					currX *= x;
				}

				return res;
			}
		}

		// All the work is carried out in double,
		// but as function only accepts float, then conversion is needed
		private float[] ToFloat(double[] ds)
		{
			float[] res = new float[ds.Length];
			for (int i = 0; i < res.Length; i++)
			{
				res[i] = (float)ds[i];
			}
			return res;
		}

		// Fills the matrix of normal equations: cf[k, m] = sum of w(xi) * xi^(k+m)
		private void FillCoef(double[,] cf)
		{
			for (int k = 0; k < power + 1; k++)
			{
				for (int m = 0; m < power + 1; m++)
				{
					double sum = 0;
					for (int i = 0; i < x.Length; i++)
					{
						// The matrix depends only on k + m, so it is symmetric. For power 1 it is
						// [[Σw, Σw·x], [Σw·x, Σw·x²]].
						sum += weight[x[i]] * Math.Pow(x[i], k + m);
					}
					cf[k, m] = sum;
				}
			}
		}

		// Fills the column of normal equations: ds[k] = sum of w(xi) * yi * xi^k
		private void FillYs(double[] ds)
		{
			for (int k = 0; k < power + 1; k++)
			{
				double sum = 0;
				for (int i = 0; i < x.Length; i++)
				{
					sum += weight[x[i]] * y[i] * Math.Pow(x[i], k);
				}
				ds[k] = sum;
			}
		}
	}
}
