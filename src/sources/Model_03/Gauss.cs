using System;

namespace Eldanor
{
	public partial class Gauss
	{
		private double[,] coef;
		private double[] y;

		public Gauss(double[,] coef, double[] y)
		{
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
				double res2 = y[i];
				for (int j = i + 1; j < n; j++)
				{
					res2 -= res[j] * coef[i, j];
				}
				res[i] = res2 / coef[i, i];
			}

			return res;
		}
	}
}
