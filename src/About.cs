using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Notify2
{
	/// <summary>
	/// The About dialog, one shared instance: the program's title, version and copyright from the
	/// assembly attributes.
	/// </summary>
	public class About : Form
	{
		private static About defaultInstance;

		public static About Default
		{
			get { return defaultInstance ?? (defaultInstance = new About()); }
		}

		public About()
		{
			Assembly assembly = typeof(About).Assembly;
			string title = ((AssemblyTitleAttribute)assembly.GetCustomAttribute(typeof(AssemblyTitleAttribute))).Title;
			string copyright = ((AssemblyCopyrightAttribute)assembly.GetCustomAttribute(typeof(AssemblyCopyrightAttribute))).Copyright;

			this.Text = "About " + title;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(300, 110);

			Label label = new Label();
			label.Text = title + "\r\nVersion " + assembly.GetName().Version + "\r\n" + copyright;
			label.Location = new Point(12, 12);
			label.Size = new Size(276, 56);
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(213, 76);
			this.Controls.Add(label);
			this.Controls.Add(okButton);
			this.AcceptButton = okButton;
		}
	}
}
