/*
 * The main window, with just the controls that Module1's menu, store and slider helpers take:
 * menuItem14 and button24 buy (or, once bought, check for an update), menuItem16 under menuItem6
 * checks for the demo's update, and the slider (0 to 10) writes its value into textBox1 and
 * splits it into the risk aversion (textBox18) and return bias (textBox19) factors.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace portfolio_sleuth
{
	public class Form1 : Form
	{
		internal MainMenu mainMenu1 = new MainMenu();
		internal MenuItem menuItem14 = new MenuItem();
		internal MenuItem menuItem6 = new MenuItem("Demo");
		internal MenuItem menuItem16 = new MenuItem("Check for demo update...");
		internal Button button24 = new Button();
		internal TrackBar trackBar1 = new TrackBar();
		internal TextBox textBox1 = new TextBox();
		internal TextBox textBox18 = new TextBox();
		internal TextBox textBox19 = new TextBox();

		public Form1()
		{
			menuItem6.MenuItems.Add(menuItem16);
			mainMenu1.MenuItems.AddRange(new[] { menuItem14, menuItem6 });
			Menu = mainMenu1;
			button24.Text = "Buy now...";
			button24.Bounds = new Rectangle(12, 12, 100, 28);
			trackBar1.Minimum = 0;
			trackBar1.Maximum = 10;
			trackBar1.Bounds = new Rectangle(12, 50, 220, 45);
			textBox1.Bounds = new Rectangle(240, 55, 60, 20);
			textBox18.Bounds = new Rectangle(12, 100, 140, 20);
			textBox19.Bounds = new Rectangle(160, 100, 140, 20);
			Controls.AddRange(new Control[] { button24, trackBar1, textBox1, textBox18, textBox19 });
			ClientSize = new Size(320, 135);
			Text = "Form1";

			Load += (sender, e) => AdjustMenu();
			menuItem14.Click += PurchaseUpdate;
			button24.Click += PurchaseUpdate;
			menuItem16.Click += (sender, e) =>
			{
				Module1.es_DemoUpdate();
				AdjustMenu();
			};
			trackBar1.ValueChanged += (sender, e) =>
			{
				textBox1.Text = trackBar1.Value.ToString();
				Module1.apply_autoset_values(textBox18, textBox19, textBox1);
			};
		}

		private void PurchaseUpdate(object sender, EventArgs e)
		{
			Module1.es_PurchaseUpdate();
			AdjustMenu();
		}

		private void AdjustMenu()
		{
			Module1.AdjustMenu(menuItem14, menuItem6, menuItem16, button24);
		}
	}
}
