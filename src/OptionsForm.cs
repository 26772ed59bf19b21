using System;
using System.Drawing;
using System.Windows.Forms;

namespace Notify2
{
	/// <summary>
	/// The Properties dialog: the Gmail login and password, and the browser (with an optional
	/// profile) that opens the inbox. The values live in the settings: OK saves them, Cancel puts
	/// the saved ones back.
	/// </summary>
	public class OptionsForm : Form
	{
		internal TextBox loginTextBox;
		internal TextBox pwdTextBox;
		internal ComboBox browserComboBox;
		internal TextBox profileTextBox;

		public OptionsForm()
		{
			this.Text = "Notify2 Properties";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(300, 160);

			loginTextBox = AddField("Login:", 12, new TextBox());
			pwdTextBox = AddField("Password:", 40, new TextBox());
			pwdTextBox.UseSystemPasswordChar = true;
			browserComboBox = AddField("Browser:", 68, new ComboBox());
			browserComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			browserComboBox.Items.AddRange(ChooseBrowser.GetBrowsers().ToArray());
			profileTextBox = AddField("Profile:", 96, new TextBox());

			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(132, 128);
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(213, 128);
			this.Controls.Add(okButton);
			this.Controls.Add(cancelButton);
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;

			LoadSettings();
		}

		private T AddField<T>(string text, int top, T control) where T : Control
		{
			Label label = new Label();
			label.Text = text;
			label.Location = new Point(12, top + 3);
			label.AutoSize = true;
			control.Location = new Point(90, top);
			control.Width = 198;
			this.Controls.Add(label);
			this.Controls.Add(control);
			return control;
		}

		private void LoadSettings()
		{
			loginTextBox.Text = Properties.Settings.Default.Login;
			pwdTextBox.Text = Properties.Settings.Default.Password;
			profileTextBox.Text = Properties.Settings.Default.Profile;
			// The first item is the system's default browser, used while the saved one is missing.
			browserComboBox.SelectedIndex = 0;
			foreach (ChooseBrowser browser in browserComboBox.Items) {
				if (browser.ToString() == Properties.Settings.Default.Browser)
					browserComboBox.SelectedItem = browser;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);
			if (this.DialogResult == DialogResult.OK) {
				Properties.Settings.Default.Login = loginTextBox.Text;
				Properties.Settings.Default.Password = pwdTextBox.Text;
				Properties.Settings.Default.Browser = browserComboBox.SelectedItem.ToString();
				Properties.Settings.Default.Profile = profileTextBox.Text;
				Properties.Settings.Default.Save();
			} else
				LoadSettings();
		}
	}
}
