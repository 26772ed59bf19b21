using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Notify2
{
	/// <summary>
	/// First-run setup: install the program for this user, or run it from where it is. Closing
	/// the window ends the program.
	/// </summary>
	public class SetupForm : Form
	{
		private bool runWithoutInstall;

		public SetupForm()
		{
			this.Text = "Notify2 Setup";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(320, 110);

			Label label = new Label();
			label.Text = "Install Notify2 for this user? It then starts at logon, and files get a \"Send to Gmail\" command.";
			label.Location = new Point(12, 12);
			label.Size = new Size(296, 52);
			Button installButton = new Button();
			installButton.Text = "Install";
			installButton.Location = new Point(102, 76);
			installButton.Click += new EventHandler(installButton_Click);
			Button runButton = new Button();
			runButton.Text = "Run without install";
			runButton.Location = new Point(183, 76);
			runButton.Width = 125;
			runButton.Click += new EventHandler(runButton_Click);
			this.Controls.Add(label);
			this.Controls.Add(installButton);
			this.Controls.Add(runButton);
			this.AcceptButton = installButton;
		}

		public bool RunWithoutInstall
		{
			get { return runWithoutInstall; }
		}

		private void installButton_Click(object sender, EventArgs e)
		{
			string exe = SetupUtils.Install(SetupUtils.InstallFolder);
			Properties.Settings.Default.SetupExecuted = true;
			Properties.Settings.Default.Save();
			Process.Start(exe, "/tray");
			this.Close();
		}

		private void runButton_Click(object sender, EventArgs e)
		{
			runWithoutInstall = true;
			Properties.Settings.Default.SetupExecuted = true;
			Properties.Settings.Default.Save();
			this.Close();
		}
	}
}
