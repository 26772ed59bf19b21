using System.Drawing;
using System.Windows.Forms;

namespace Notify2
{
	/// <summary>
	/// Asked before sending when a JPEG is attached: the size the pictures are resized to, or
	/// their original size.
	/// </summary>
	internal class SendToGmailOptionsForm : Form
	{
		private ListBox sizeListBox;
		private bool askForImages;

		public SendToGmailOptionsForm()
		{
			this.Text = "Send to Gmail options";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(220, 150);

			Label label = new Label();
			label.Text = "Resize pictures to:";
			label.Location = new Point(12, 9);
			label.AutoSize = true;
			sizeListBox = new ListBox();
			sizeListBox.Location = new Point(12, 28);
			sizeListBox.Size = new Size(196, 80);
			sizeListBox.Items.AddRange(new object[] { Enums.ImageSizeOption640, Enums.ImageSizeOption800, Enums.ImageSizeOption1024, Enums.ImageSizeOptionKeepOriginal });
			sizeListBox.SelectedIndex = 0;
			Button okButton = new Button();
			okButton.Text = "OK";
			okButton.DialogResult = DialogResult.OK;
			okButton.Location = new Point(52, 116);
			Button cancelButton = new Button();
			cancelButton.Text = "Cancel";
			cancelButton.DialogResult = DialogResult.Cancel;
			cancelButton.Location = new Point(133, 116);
			this.Controls.Add(label);
			this.Controls.Add(sizeListBox);
			this.Controls.Add(okButton);
			this.Controls.Add(cancelButton);
			this.AcceptButton = okButton;
			this.CancelButton = cancelButton;
		}

		public bool AskForImages
		{
			get { return askForImages; }
			set { askForImages = value; }
		}

		public ImageSizeOption SelectedImageSize
		{
			get { return (ImageSizeOption)sizeListBox.SelectedItem; }
		}

		public bool KeepOriginalSize
		{
			get { return SelectedImageSize.KeepOriginalSize; }
		}
	}
}
