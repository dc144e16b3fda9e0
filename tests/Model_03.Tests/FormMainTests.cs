using System.Drawing;
using System.Windows.Forms;
using Xunit;

using Model_03;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Model_03.Tests
{
	// Drives the real FormMain as a user would (jobs 1 - 6 of shared/JOBS.md)
	public class FormMainTests
	{
		private static T Find<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		// Counts pixels of a plain colour, from column fromX on
		private static int Count(Image img, System.Func<Color, bool> match, int fromX = 0)
		{
			Bitmap bmp = (Bitmap)img;
			int n = 0;
			for (int x = fromX; x < bmp.Width; x++)
				for (int y = 0; y < bmp.Height; y++)
					if (match(bmp.GetPixel(x, y)))
						n++;
			return n;
		}

		private static bool Orange(Color c) { return c.R > 200 && c.G > 100 && c.G < 200 && c.B < 80; }
		private static bool Blue(Color c) { return c.B > 150 && c.R < 80 && c.G < 80; }
		private static bool Green(Color c) { return c.G > 90 && c.R < 60 && c.B < 60; }

		// Types a value into a field and, unless told not to, leaves it for another one
		private static void Enter(FormMain form, string name, string text, bool leave = true)
		{
			TextBox txt = Find<TextBox>(form, name);
			// Focus must sit on the field being typed into, so that moving it away raises that
			// field's leave handling.
			form.ActiveControl = txt;
			txt.Text = text;
			if (leave)
				form.ActiveControl = Find<TextBox>(form, name == "txtNum" ? "txtPow" : "txtNum");
		}

		private static Image Approximate(FormMain form)
		{
			Find<Button>(form, "btnExe").PerformClick();
			// The graph window is taken to be the first form owned by the main one.
			return Find<PictureBox>(form.OwnedForms[0], "pbxGraph").Image;
		}

		[Fact]
		public void StartDrawsWeightFunction()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				Assert.True(Count(Find<PictureBox>(form, "pbxWeight").Image, Orange) > 50);
			}
		}

		[Fact]
		public void ChangedE1RedrawsWeightFunction()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				PictureBox pbx = Find<PictureBox>(form, "pbxWeight");
				Assert.True(Count(pbx.Image, Orange, pbx.Width * 2 / 3) > 0);
				// w(x) = 5x^2 leaves the picture before x = 0.5: nothing orange on its right
				Enter(form, "txtE1", "5");
				Assert.Equal(0, Count(pbx.Image, Orange, pbx.Width * 2 / 3));
			}
		}

		[Fact]
		public void ChangedFitParametersAreUsedByApproximate()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				// The graph window is autoscaled at its first show: the plot to compare with is the second
				Approximate(form);
				// A copy keeps the pixels of this plot, whatever later happens to the window's
				// image.
				Bitmap last = new Bitmap(Approximate(form));
				// Each stored value changes the next plot
				string[,] fields = { { "txtPow", "1" }, { "txtBeg", "1" }, { "txtEnd", "4" }, { "txtNum", "3" }, { "txtPow", "2" } };
				int count = fields.GetLength(0);
				for (int f = 0; f < count; f++)
				{
					// The last value is taken by Enter (the accept button btnExe) while its field keeps the focus
					Enter(form, fields[f, 0], fields[f, 1], f < count - 1);
					Bitmap next = new Bitmap(Approximate(form));
					int differ = 0;
					for (int x = 0; x < next.Width; x++)
						for (int y = 0; y < next.Height; y++)
							if (next.GetPixel(x, y) != last.GetPixel(x, y))
								differ++;
					// The field name is the failure message, telling which stored value had no
					// effect.
					Assert.True(differ > 100, fields[f, 0]);
					last = next;
				}
			}
		}

		[Fact]
		public void ApproximateShowsBlueAndGreenCurves()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				Image img = Approximate(form);
				Assert.True(form.OwnedForms[0].Visible);
				Assert.True(Count(img, Blue) > 20);
				Assert.True(Count(img, Green) > 100);
			}
		}

		[Fact]
		public void ClosedGraphWindowIsHiddenAndShownAgain()
		{
			using (FormMain form = new FormMain())
			{
				form.Show();
				Approximate(form);
				Form graph = form.OwnedForms[0];
				// Closing the graph window must only hide it, so the next Approximate can show the
				// same form.
				graph.Close();
				Assert.False(graph.Visible);
				Assert.False(graph.IsDisposed);
				Approximate(form);
				Assert.True(graph.Visible);
			}
		}

		[Fact]
		public void ExitClosesProgram()
		{
			// No using block, because the Close button must dispose the form itself.
			FormMain form = new FormMain();
			form.Show();
			Find<Button>(form, "btnClose").PerformClick();
			Assert.True(form.IsDisposed);
		}
	}
}
