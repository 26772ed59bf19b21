using System;
using System.Drawing;
using System.Windows.Forms;

namespace Notify2
{
	/// <summary>
	/// Asks whether to uninstall, removes what the setup installed, and says it is done.
	/// </summary>
	public class SetupUninstallForm : Form
	{
		private Label messageLabel;
		private Button uninstallButton;
		private Button cancelButton;

		public SetupUninstallForm()
		{
			this.Text = "Notify2 Uninstall";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(320, 100);

			messageLabel = new Label();
			messageLabel.Text = "Remove Notify2 from this computer?";
			messageLabel.Location = new Point(12, 12);
			messageLabel.Size = new Size(296, 44);
			uninstallButton = new Button();
			uninstallButton.Text = "Uninstall";
			uninstallButton.Location = new Point(152, 66);
			uninstallButton.Click += new EventHandler(uninstallButton_Click);
			cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.Location = new Point(233, 66);
			cancelButton.Click += delegate { this.Close(); };
			this.Controls.Add(messageLabel);
			this.Controls.Add(uninstallButton);
			this.Controls.Add(cancelButton);
			this.CancelButton = cancelButton;
		}

		private void uninstallButton_Click(object sender, EventArgs e)
		{
			SetupUtils.Uninstall(SetupUtils.InstallFolder);
			messageLabel.Text = "Notify2 has been uninstalled.";
			uninstallButton.Visible = false;
			cancelButton.Text = "Close";
		}
	}
}
