/*
 * Checks three library calls: Gauss solves a linear system via Find, Square fits weighted node
 * data and is read through its indexer, and Graph plots a Function into a Bitmap.
 */
using System;
using System.Drawing;
using Xunit;

using Eldanor;

namespace Model_03.Tests
{
	// The library calls the jobs rest on (jobs 7 - 9 of shared/JOBS.md)
	public class EldanorTests
	{
		[Fact]
		public void GaussSolvesSystemWithZeroOnDiagonal()
		{
			// The first pivot is zero, and the exact solution is 1, 2, 3 (row one: 0 + 4 + 3 = 7).
			double[,] coef = { { 0, 2, 1 }, { 1, 1, 1 }, { 2, 1, 0 } };
			double[] res = new Gauss(coef, new double[] { 7, 6, 4 }).Find();
			for (int i = 0; i < 3; i++)
				Assert.Equal(i + 1, res[i], 9);
		}

		[Fact]
		public void GaussRejectsDifferentSizes()
		{
			Assert.Throws<ArgumentException>(() => new Gauss(new double[2, 2], new double[3]));
		}

		[Fact]
		public void SquareReturnsPolynomialAtNodes()
		{
			float[] x = { -1, 0, 0.5f, 1, 2, 3 };
			float[] y = new float[x.Length];
			for (int i = 0; i < x.Length; i++)
				y[i] = 2 - 3 * x[i] + x[i] * x[i];
			// Values lie on 2 - 3x + x^2 (x = 2 gives 0), so each node must be reproduced to 3
			// decimals.
			Square sq = new Square(new Function(t => 1 + t * t), 3, x, y);
			for (int i = 0; i < x.Length; i++)
				Assert.Equal(y[i], sq[x[i]], 3);
		}

		[Fact]
		public void SquareIgnoresNodeOfZeroWeight()
		{
			// Weight t is zero at node 0, so its value 100 is ignored; nodes (1,1) and (2,2) give
			// y = x.
			Square sq = new Square(new Function(t => t), 1, new float[] { 0, 1, 2 }, new float[] { 100, 1, 2 });
			Assert.Equal(0, sq[0], 3);
			Assert.Equal(3, sq[3], 3);
		}

		[Fact]
		public void GraphKeepsCurveInsideFrameForShiftedInterval()
		{
			Graph g = new Graph(new Size(200, 200));
			Bitmap bmp = g.DrawFunction(new Function(t => t), Color.Red, 1, 5, 1, 5);
			int inside = 0, outside = 0;
			for (int x = 0; x < 200; x++)
				for (int y = 0; y < 200; y++)
				{
					Color c = bmp.GetPixel(x, y);
					// Strong red with little green marks pixels of the red curve.
					if (c.R > 150 && c.G < 150)
					{
						if (x >= 18 && x <= 182 && y >= 18 && y <= 182)
							inside++;
						else
							outside++;
					}
				}
			Assert.Equal(0, outside);
			Assert.True(inside > 100);
			// Lower-left and upper-right corners of the plot area
			Assert.True(bmp.GetPixel(21, 179).G < 200);
			Assert.True(bmp.GetPixel(179, 21).G < 200);
		}
	}
}
