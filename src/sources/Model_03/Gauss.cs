using System;

namespace Eldanor
{
	/// <summary>
	/// Gaussian elimination with partial pivoting. Find overwrites the coef and y arrays it was
	/// given.
	/// </summary>
	public class Gauss
	{
		private double[,] coef;
		private double[] y;

		public Gauss(double[,] coef, double[] y)
		{
			// Only the row count is checked, so coef is expected to be square.
			if (coef.GetUpperBound(0) + 1 != y.Length)
			{
				throw new ArgumentException("Размерности матрицы и столбца не совпадают");
			}

			this.coef = coef;
			this.y = y;
		}

		// Function finds result of SLAU with its matrix and
		// result values
		public double[] Find()
		{
			// Dimentions
			int n = y.Length;
			double[] res = new double[n];
			// Adding zeros to the lower left triangle of matrix
			UpperTriangle();

			// Solving triangle SLAU
			for (int i = n - 1; i >= 0; i--)
			{
				double sum = y[i];
				for (int j = i + 1; j < n; j++)
				{
					sum -= res[j] * coef[i, j];
				}
				res[i] = sum / coef[i, i];
			}

			return res;
		}

		// Forward pass: zeros under the diagonal, pivot is the largest |coef[i, k]| in column k
		private void UpperTriangle()
		{
			int n = y.Length;
			for (int k = 0; k < n; k++)
			{
				// Choosing the pivot row and swapping it with row k
				int max = k;
				for (int i = k + 1; i < n; i++)
				{
					if (Math.Abs(coef[i, k]) > Math.Abs(coef[max, k]))
						max = i;
				}
				for (int j = 0; j < n; j++)
				{
					double buf = coef[k, j];
					coef[k, j] = coef[max, j];
					coef[max, j] = buf;
				}
				double bufY = y[k];
				y[k] = y[max];
				y[max] = bufY;

				// Subtracting row k from the rows below it
				for (int i = k + 1; i < n; i++)
				{
					// A zero pivot from a singular system yields infinity or NaN here rather than
					// an exception.
					double mul = coef[i, k] / coef[k, k];
					for (int j = k; j < n; j++)
					{
						coef[i, j] -= mul * coef[k, j];
					}
					y[i] -= mul * y[k];
				}
			}
		}
	}
}
