using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Eldanor;

namespace Model_03
{
	/// <summary>
	/// Form to show function and its approximation graph
	/// </summary>
	public class FormGraph : Form
	{
		// PictureBox with plot
		private PictureBox pbxGraph;

		// Real and approximated functions
		private Function real, appr;

		// Clean-up
		protected override void Dispose(bool disposing) 
		{
			if( disposing ) 
			{
				if( components != null ) 
					components.Dispose();
			}
			
			base.Dispose( disposing );
		}

		// Form initialization
		private void InitializeComponent()
		{
			this.pbxGraph = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();

			pbxGraph.Dock = DockStyle.Fill;
			pbxGraph.Location = new Point(0, 0);
			pbxGraph.Name = "pbxGraph";
			pbxGraph.Size = new Size(512, 358);
			pbxGraph.TabIndex = 0;
			pbxGraph.TabStop = false;

			this.AutoScaleBaseSize = new Size(5, 13);
			this.ClientSize = new Size(512, 358);
			this.Controls.Add(this.pbxGraph);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.Name = "FormGraph";
			this.Text = "График";
			this.ResumeLayout(false);
		}

		// Designer Variable
		private System.ComponentModel.Container components = null;

		public FormGraph()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		// Prevent form from being closed
		protected override void OnClosing( System.ComponentModel.CancelEventArgs e ) 
		{
			// Closing is cancelled and the window only hidden, so the same FormGraph instance
			// stays usable for later ShowGraph calls from FormMain.
			e.Cancel = true;
			Hide();
		}

		// Entry point - begin plotting
		public void ShowGraph(Function real, Function appr, float beg, float end, float down, float top)
		{
			// Stored in fields because RedrawFunction reads them from there.
			this.real = real;
			this.appr = appr;

			RedrawFunction(beg, end, down, top);
			Show();
		}

		// Redraw functions plot
		private void RedrawFunction(float beg, float end, float down, float top)
		{
			// Changing title
			Text = "Реальная функция - синяя, аппросимация - зеленая";
			// Creating PictureBox dimentions
			Size size = new Size( pbxGraph.Width, pbxGraph.Height );
			// Creating new Bitmap
			Graph g = new Graph( size );
			
			// Adding a grid
			g.DrawGrid(10, 10, beg, end, down, top);

			// Drawing real and approximated functions
			g.DrawFunction(real, Color.Blue, beg, end, down, top);
			// Both curves go onto the same Graph bitmap, so the returned image already holds the
			// blue curve drawn on the line before.
			pbxGraph.Image = g.DrawFunction(appr, Color.Green, beg, end, down, top);

			// Updating PictureBox to see the changes
			pbxGraph.Refresh();
		}
	}
}
