/*
 * A form shows the game's name and the executing assembly's version, read by reflection, in two
 * labels.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace Greed
{
	/// <summary>
	/// Shows the program's name and version.
	/// </summary>
	public class About : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		public About()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Text = "Greed";
			this.label2.Location = new System.Drawing.Point(8, 32);
			this.label2.Size = new System.Drawing.Size(136, 20);
			this.label2.Text = "Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Text = "About Greed";
		}
	}
}
