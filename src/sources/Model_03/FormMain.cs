/*
 * A main form keeps the interval, node count, polynomial degree and weight parameters as fields.
 * It seeds them from the textboxes' default text and updates each one when its textbox loses
 * focus. Parsing goes through ToFloat and ToInt, which keep the old value and return focus to the
 * box on failure. A change to E0, E1 or p also redraws the weight preview. On Approximate, it
 * samples sin(x)+x at num evenly spaced nodes, builds a Square fit of degree pow weighted by
 * WeightFunc, and passes both functions to the single owned FormGraph.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using Eldanor;

namespace Model_03
{
	/// <summary>
	/// The application's main form
	/// </summary>
	public class FormMain : Form
	{
		// Width, which all textboxes have
		private const int widthNum = 10;
		
		private GroupBox groupBox1;
		private Label label1, label3, label5, label7, lblFunc;
		private TextBox txtBeg, txtEnd, txtNum;
		private Label label2;
		private GroupBox groupBox2;
		private Label label4, label6, label8, label9, label10;
		private TextBox txtE0, txtE1, txtP;
		private Button btnExe;
		private Button btnClose;
		private PictureBox pbxWeight;
		private TextBox txtPow;

		// Form to show the graph of our functions
		private FormGraph frmGraph;
		// Start and end of interval
		private float beg, end;
		// Number of points in aproximation
		private int num;
		// Approximation power
		private int pow;
		// E0, E1 - parameters in w(x)
		private float e0, e1;
		// Power of x in w(x)
		private int p;

		// Entry point
		[STAThread]
		static void Main() 
		{
			Application.Run(new FormMain());
		}

		// Clean-up
		protected override void Dispose(bool disposing) 
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		// Form initialization
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtPow = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.txtNum = new System.Windows.Forms.TextBox();
			this.txtEnd = new System.Windows.Forms.TextBox();
			this.txtBeg = new System.Windows.Forms.TextBox();
			this.label7 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.lblFunc = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.pbxWeight = new System.Windows.Forms.PictureBox();
			this.txtP = new System.Windows.Forms.TextBox();
			this.txtE1 = new System.Windows.Forms.TextBox();
			this.txtE0 = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.btnExe = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();

			this.groupBox1.Controls.Add(this.txtPow);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.txtNum);
			this.groupBox1.Controls.Add(this.txtEnd);
			this.groupBox1.Controls.Add(this.txtBeg);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.lblFunc);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(240, 192);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Ввод";

			this.txtPow.Location = new System.Drawing.Point(128, 152);
			this.txtPow.Name = "txtPow";
			this.txtPow.TabIndex = 13;
			this.txtPow.Text = "3";
			this.txtPow.Leave += new System.EventHandler(this.txtPow_Leave);

			this.label2.Location = new System.Drawing.Point(16, 152);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(104, 32);
			this.label2.TabIndex = 12;
			this.label2.Text = "Степень аппроксимации";

			this.txtNum.Location = new System.Drawing.Point(128, 120);
			this.txtNum.Name = "txtNum";
			this.txtNum.TabIndex = 11;
			this.txtNum.Text = "20";
			this.txtNum.Leave += new System.EventHandler(this.txtNum_Leave);

			this.txtEnd.Location = new System.Drawing.Point(128, 88);
			this.txtEnd.Name = "txtEnd";
			this.txtEnd.TabIndex = 10;
			this.txtEnd.Text = "5";
			this.txtEnd.Leave += new System.EventHandler(this.txtEnd_Leave);

			this.txtBeg.Location = new System.Drawing.Point(128, 56);
			this.txtBeg.Name = "txtBeg";
			this.txtBeg.TabIndex = 9;
			this.txtBeg.Text = "0";
			this.txtBeg.Leave += new System.EventHandler(this.txtBeg_Leave);

			this.label7.Location = new System.Drawing.Point(16, 120);
			this.label7.Name = "label7";
			this.label7.TabIndex = 8;
			this.label7.Text = "Количество узлов";

			this.label5.Location = new System.Drawing.Point(16, 88);
			this.label5.Name = "label5";
			this.label5.TabIndex = 6;
			this.label5.Text = "Конец";

			this.label3.Location = new System.Drawing.Point(16, 56);
			this.label3.Name = "label3";
			this.label3.TabIndex = 4;
			this.label3.Text = "Начало";

			this.lblFunc.Location = new System.Drawing.Point(128, 24);
			this.lblFunc.Name = "lblFunc";
			this.lblFunc.TabIndex = 1;
			this.lblFunc.Text = "Sin(x) + x";

			this.label1.Location = new System.Drawing.Point(16, 24);
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Функция";

			this.groupBox2.Controls.Add(this.pbxWeight);
			this.groupBox2.Controls.Add(this.txtP);
			this.groupBox2.Controls.Add(this.txtE1);
			this.groupBox2.Controls.Add(this.txtE0);
			this.groupBox2.Controls.Add(this.label10);
			this.groupBox2.Controls.Add(this.label9);
			this.groupBox2.Controls.Add(this.label8);
			this.groupBox2.Controls.Add(this.label6);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Location = new System.Drawing.Point(256, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(320, 152);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Весовая функция";

			this.pbxWeight.Location = new System.Drawing.Point(192, 24);
			this.pbxWeight.Name = "pbxWeight";
			this.pbxWeight.Size = new System.Drawing.Size(120, 120);
			this.pbxWeight.TabIndex = 8;
			this.pbxWeight.TabStop = false;

			this.txtP.Location = new System.Drawing.Point(80, 120);
			this.txtP.Name = "txtP";
			this.txtP.Size = new System.Drawing.Size(104, 20);
			this.txtP.TabIndex = 7;
			this.txtP.Text = "2";
			this.txtP.Leave += new System.EventHandler(this.txtP_Leave);

			this.txtE1.Location = new System.Drawing.Point(80, 88);
			this.txtE1.Name = "txtE1";
			this.txtE1.Size = new System.Drawing.Size(104, 20);
			this.txtE1.TabIndex = 6;
			this.txtE1.Text = "1";
			this.txtE1.Leave += new System.EventHandler(this.txtE1_Leave);

			this.txtE0.Location = new System.Drawing.Point(80, 56);
			this.txtE0.Name = "txtE0";
			this.txtE0.Size = new System.Drawing.Size(104, 20);
			this.txtE0.TabIndex = 5;
			this.txtE0.Text = "0";
			this.txtE0.Leave += new System.EventHandler(this.txtE0_Leave);

			this.label10.Location = new System.Drawing.Point(80, 24);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(104, 23);
			this.label10.TabIndex = 4;
			this.label10.Text = "(E1 - E0)*x^p + E0";

			this.label9.Location = new System.Drawing.Point(16, 120);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(56, 23);
			this.label9.TabIndex = 3;
			this.label9.Text = "p";

			this.label8.Location = new System.Drawing.Point(16, 88);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(56, 23);
			this.label8.TabIndex = 2;
			this.label8.Text = "E1";

			this.label6.Location = new System.Drawing.Point(16, 56);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 23);
			this.label6.TabIndex = 1;
			this.label6.Text = "E0";

			this.label4.Location = new System.Drawing.Point(16, 24);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(56, 23);
			this.label4.TabIndex = 0;
			this.label4.Text = "Функция";

			this.btnExe.Location = new System.Drawing.Point(368, 176);
			this.btnExe.Name = "btnExe";
			this.btnExe.Size = new System.Drawing.Size(120, 23);
			this.btnExe.TabIndex = 2;
			this.btnExe.Text = "Аппроксимировать";
			this.btnExe.Click += new System.EventHandler(this.btnExe_Click);

			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(496, 176);
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 3;
			this.btnClose.Text = "Выйти";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);

			this.AcceptButton = this.btnExe;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(586, 208);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnExe);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "FormMain";
			this.Text = "Моделирование - Лаб 03 - Среднеквадратичное приближение";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// Designer Variable
		private System.ComponentModel.Container components = null;

		public FormMain()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Fields start from the designer defaults (0, 5, 20, 3, 0, 1, 2), so Approximate works
			// even if no textbox is ever left; after that the Leave handlers keep them in sync.
			beg = Convert.ToSingle(txtBeg.Text);
			end = Convert.ToSingle(txtEnd.Text);
			num = Convert.ToInt32(txtNum.Text);
			pow = Convert.ToInt32(txtPow.Text);
			e0 = Convert.ToSingle(txtE0.Text);
			e1 = Convert.ToSingle(txtE1.Text);
			p = Convert.ToInt32(txtP.Text);

			// Plot form
			frmGraph = new FormGraph();
			// The one graph form is created here and reused for every run, since FormGraph hides
			// itself instead of closing.
			AddOwnedForm(frmGraph);
		}

		private void frmMain_Load(object sender, EventArgs e)
		{
			// The weight preview is drawn on Load, and after that only when E0, E1 or p parses
			// successfully.
			RedrawWeightFunction();
		}

		// Weight function
		private float WeightFunc(float x)
		{
			// x^p is built by repeated multiplication, so p of 0 or less leaves res at 1 and w(x)
			// equals E1; with E0=0, E1=1 and p=2, w(0.5) gives 0.25.
			float res = 1;
			for (int i = 0; i < p; i++)
				res *= x;

			return (e1 - e0) * res + e0;
		}

		// Function to be approximated
		private float ApproxFunc(float x)
		{
			// sin x + x never decreases because its derivative 1 + cos x is never negative, so its
			// values at beg and end bound the plot's vertical range in btnExe_Click.
			return (float)Math.Sin(x) + x;
		}

		// Plotting weight function
		private void RedrawWeightFunction()
		{
			// Creating PictureBox dimentions
			Size size = new Size(pbxWeight.Width, pbxWeight.Height);
			// Creating new Bitmap
			Graph g = new Graph(size);

			g.Clear();
			// The preview covers only 0..1 on both axes, whatever interval is used for fitting,
			// and the grid is drawn after the curve, on top of it.
			g.DrawFunction(
				new Function(new FunctionDelegate(WeightFunc)), 
				Color.Orange, 0, 1, 0, 1);
			// Adding a grid
			pbxWeight.Image = g.DrawGrid(2, 2, 0, 1, 0, 1);

			// Updating PictureBox to see the changes
			pbxWeight.Refresh();
		}

		// Approximation
		private void btnExe_Click(object sender, EventArgs e)
		{
			// Leaving the edited field, so that its value is stored (Enter keeps the focus in it)
			btnExe.Focus();
			// Hiding the FormGraph
			if (frmGraph.Visible)
				frmGraph.Hide();

			// Creating numbers of x at which approximation will be done
			float[] xs = new float[num];
			// Calculating y at the corresponding x
			float[] ys = new float[num];

			// Step to find next x
			float step = (end - beg) / (num - 1);
			// First x
			float curr = beg;
			// Filling both arrays
			for (int i = 0; i < num; i++)
			{
				// Nodes are accumulated by adding step; with the defaults 0, 5 and 20 the step is
				// 5/19, about 0.263, and the last node lands near 5 up to float rounding.
				xs[i] = curr;
				ys[i] = ApproxFunc(xs[i]);
				curr += step;
			}

			// Main function
			Function real = new Function(new FunctionDelegate(ApproxFunc));
			// Square approximation of main function
			Function appr = new Square(new Function(
				new FunctionDelegate(WeightFunc)), pow, xs, ys);
			// Shows plot of main function and its approximation
			frmGraph.ShowGraph(real, appr, beg, end, 
				ApproxFunc(beg), ApproxFunc(end));
		}

		// Close the form
		private void btnClose_Click(object sender, EventArgs e)
		{
			// Escape reaches here too, because this button is the form's CancelButton.
			Close();
		}

		/// <summary>
		/// Attempts to convert text in textbox to float
		/// </summary>
		/// <param name="sender">Must be TextBox. Otherwise returns false</param>
		/// <param name="flt">Result</param>
		/// <returns>Success of conversion</returns>
		private bool ToFloat(object sender, ref float flt)
		{
			// The ref field is overwritten only by a successful parse, and the catch restores the
			// old value. A non-TextBox sender returns false and leaves the value untouched.
			TextBox txtBox = sender as TextBox;
			if (txtBox == null)
				return false;
			
			bool res = true;
			float bufFloat = flt;
			try
			{
				string str = txtBox.Text;
				flt = Convert.ToSingle(str);
			}
			catch (Exception ex)
			{
				flt = bufFloat;
				MessageBox.Show("Ошибка преобразования вещественного числа: "
					+ ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				res = false;
				
				// Refocusing and selecting the text lets the user retype the rejected entry at
				// once.
				txtBox.Focus();
				txtBox.SelectAll();
			}

			return res;
		}
		// Attempts to convert text in textbox to int
		private bool ToInt(object sender, ref int intgr)
		{
			// Convert.ToInt32 rejects text such as "2.5", so that entry leaves the previous
			// integer in effect.
			TextBox inputTxt = sender as TextBox;
			if (inputTxt == null)
				return false;

			bool res = true;
			int bufInt = intgr;
			try
			{
				string str = inputTxt.Text;
				intgr = Convert.ToInt32(str);
			}
			catch (Exception ex)
			{
				intgr = bufInt;
				MessageBox.Show("Ошибка преобразования целго числа: "
					+ ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				res = false;
				
				inputTxt.Focus();
				inputTxt.SelectAll();
			}

			return res;
		}
		
		#region Events to change something

		// Attemt to change "beg"
		private void txtBeg_Leave(object sender, EventArgs e)
		{
			// Only the field changes here; the new interval takes effect on the next Approximate
			// click.
			ToFloat(sender, ref beg);
		}
		// Attemt to change "end"
		private void txtEnd_Leave(object sender, EventArgs e)
		{
			ToFloat(sender, ref end);
		}
		// Attemt to change e0, redraw weight function
		private void txtE0_Leave(object sender, EventArgs e)
		{
			// Redrawing only after a successful parse keeps the preview matching the stored e0.
			if (ToFloat(sender, ref e0))
				RedrawWeightFunction();
		}
		// Attemt to change e1, redraw weight function
		private void txtE1_Leave(object sender, EventArgs e)
		{
			if (ToFloat(sender, ref e1))
				RedrawWeightFunction();
		}
		// Attemt to change "num"
		private void txtNum_Leave(object sender, EventArgs e)
		{
			// The node count takes effect on the next Approximate click, where it sizes the xs and
			// ys arrays.
			ToInt(sender, ref num);
		}
		// Attemt to change approximation power
		private void txtPow_Leave(object sender, EventArgs e)
		{
			ToInt(sender, ref pow);
		}
		// Attemt to change "p", redraw weight function
		private void txtP_Leave(object sender, EventArgs e)
		{
			if (ToInt(sender, ref p))
				RedrawWeightFunction();
		}
		
		#endregion
	}
}
