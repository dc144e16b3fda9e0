using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Eldanor
{
	/// <summary>
	/// Class for plotting graphs
	/// </summary>
	public class Graph
	{
		// Space at the top
		private const int offTop = 20;
		// Space to the left
		private const int offLeft = 20;
		// Space at the bottom
		private const int offDown = 20;
		// Space to the right
		private const int offRight = 20;
		// Amount of ponts to draw function with
		private const int numOfLines = 64;
		// Length of the "dash" next to x and y labels
		private const int markLength = 4;
		
		// Image to draw to
		protected Bitmap bmp;
		// Graphic content to draw text an figures
		protected Graphics gr;

		// Constructors
		public Graph(Size s)
		{
			// All Draw calls paint onto this one bitmap and return it, so successive calls layer
			// on top of each other.
			bmp = new Bitmap(s.Width, s.Height);
			gr = Graphics.FromImage(bmp);

			Clear();
		}
		
		// Draws a function with "color" colors, projecting x to the interval [beg, end] and y - to [down, top]
		public Bitmap DrawFunction(Function f, Color color, float beg, float end, float down, float top)
		{
			// EndContainer undoes every transform set below, so each call starts from plain pixel
			// coordinates.
			GraphicsContainer fore = gr.BeginContainer();

			// Translating to the (offLeft, height - offDown) origin
			gr.TranslateTransform(offLeft, bmp.Height - offDown);
			// Reversing Y axis to an overall view (Y is greater at the top)
			gr.ScaleTransform(1, -1);

			// Scaling to fit the interval
			int width = bmp.Width - offLeft - offRight;
			int height = bmp.Height - offTop - offDown;
			float xwidth = end - beg;
			float yheight = top - down;
			// Transforms are prepended, so a point is shifted by (-beg, -down) first, then scaled,
			// flipped and moved to the margin. For a 512 px wide bitmap and [0, 5], width = 472
			// and x = 5 lands at 20 + 472 = 492. end must differ from beg, and top from down.
			gr.ScaleTransform(width / xwidth, height / yheight);
			gr.TranslateTransform(-beg, -down);

			// Evaluating function at x
			PointF[] points = new PointF[numOfLines + 1];
			float xstep = xwidth / numOfLines;
			float currx = beg;
			for (int i = 0; i < points.Length; i++)
			{
				points[i].X = currx;
				points[i].Y = f[currx];
				currx += xstep;
			}

			// Setting pen to draw function
			Pen pen = new Pen(color, xwidth / width);
			gr.SmoothingMode = SmoothingMode.AntiAlias;
			
			// Drawing function
			gr.DrawCurve(pen, points);

			// Restoring previous graphics state
			gr.EndContainer(fore);

			return bmp;
		}
		// Draws a nice grid with recommended scaling to fill the whole area
		public Bitmap DrawGrid(int xscale, int yscale, float beg, float end, float down, float top)
		{
			GraphicsContainer fore = gr.BeginContainer();

			// Translating to the (offLeft, height - offDown) origin
			gr.TranslateTransform(offLeft, bmp.Height - offDown);
			// Reversing Y axis to an overall view (Y is greater at the top)
			gr.ScaleTransform(1, -1);

			// Scaling to fit the interval
			int w = bmp.Width - offLeft - offRight;
			int h = bmp.Height - offTop - offDown;
			float xwidth = end - beg;
			float yheight = top - down;
			gr.ScaleTransform(w / xwidth, h / yheight);
			gr.TranslateTransform(-beg, -down);

			// Width of a mark in our "modified" coordinate system
			float markWidth = markLength * xwidth / w;
			// Height is needed as well
			float markHeight = markLength * yheight / h;

			// We know nothing of the origin, but we need to draw axis anyway
			// So x points are between begin and end
			PointF[] vx = new PointF[xscale];
			// xscale and yscale must be at least 2 because the steps divide by count - 1. 10 marks
			// over [0, 5] are 5/9 ≈ 0.556 apart.
			PointF[] vy = new PointF[yscale];
			
			// No origin, that's why border points are calculated only
			float step = xwidth / (xscale - 1);
			float currx = beg;
			for (int i = 0; i < xscale; i++)
			{
				vx[i].X = currx;
				vx[i].Y = down;
				currx += step;
			}
			// No origin, that's why border points are calculated only
			step = yheight / (yscale - 1);
			float curry = down;
			for (int i = 0; i < yscale; i++)
			{
				vy[i].X = beg;
				vy[i].Y = curry;
				curry += step;
			}

			Pen pen = new Pen(Color.Gray, xwidth / w);
			Brush brush = new SolidBrush(Color.Black);

			// Transforming normal way, font is the same anyway
			GraphicsContainer fore2 = gr.BeginContainer();
			gr.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			// Flipping y back keeps the text upright, which is why the label Y coordinates are
			// negated below.
			gr.ScaleTransform(1, -1);
			Font font = new Font("Verdana", 8 * xwidth / w);

			// Writing x labels
			PointF p;
			for (int i = 0; i < xscale; i++)
			{
				p = vx[i];
				p.X -= 2.5f * markWidth;
				p.Y = -p.Y + markHeight;
				gr.DrawString(vx[i].X.ToString("f2"), font, brush, p);
			}
			// Writing y labels
			for (int i = 1; i < yscale; i++)
			{
				// The y labels start at index 1 because the corner (beg, down) already has the
				// first x label.
				p = vy[i];
				p.X -= 2.5f * markWidth;
				p.Y = -p.Y - 3.5f * markHeight;
				gr.DrawString(vy[i].Y.ToString("f2"), font, brush, p);
			}

			gr.EndContainer(fore2);

			// Drawing "dashes" next to x labels
			for (int i = 0; i < xscale; i++)
			{
				gr.DrawLine(pen, vx[i].X, vx[i].Y, vx[i].X, vx[i].Y - markHeight);
			}
			// Drawing "dashes" next to y labels
			for (int i = 0; i < yscale; i++)
			{
				gr.DrawLine(pen, vy[i].X, vy[i].Y, vy[i].X - markWidth, vy[i].Y);
			}
			// Drawing two lines which are Ox and Oy
			gr.DrawLine(pen, beg, down, end, down);
			gr.DrawLine(pen, beg, down, beg, top);

			// Returning back to the grahpic state, which was the beginning of this function
			gr.EndContainer(fore);

			return bmp;
		}
		
		// Fills the entirety of the image with white colours
		public Bitmap Clear()
		{
			// Writing direct, not to spoil the origin
			Pen pen = new Pen(Color.Black);
			Brush brush = new SolidBrush(Color.White);
			// One pixel less than the size, so the right and bottom border lines fall inside the
			// bitmap.
			Rectangle rect = new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1);
			gr.FillRectangle(brush, rect);
			gr.DrawRectangle(pen, rect);

			return bmp;
		}
	}
}
