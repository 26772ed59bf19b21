using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Net.Mail;
using System.Net;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace Notify2
{
	public partial class SendMailForm : Form
	{
		private const string TITLE = "Send to Gmail  {0}";
		/// <summary>
		/// 25 MiB is 26,214,400 bytes. A single file at or above this is rejected, and the same
		/// value is the threshold for starting a new message.
		/// </summary>
		private const int MAXFILESIZE = 1024 * 1024 * 25;
		private SmtpClient smtp;
		private List<AlternateFileStream> attachments;
		private AlternateFileStream currentFile;
		private bool finishedSending;
		private AlternateFileStream displayedFile;
		private int finishedFilesSize;
		private int filesSize;
		private int endmessagesize;
		private List<MailMessage> messages;
		private MailMessage currentMessage;
		private string from;
		private SendToGmailOptionsForm optionsForm;
		private string[] jpg = new string[] { ".jpg", ".jpeg" };

		public SendMailForm()
		{
			this.InitializeComponent();
		}

		private void InitSmtpClient()
		{
			attachments = new List<AlternateFileStream>();
			messages = new List<MailMessage>();
			currentMessage = null;
			currentFile = null;
			displayedFile = null;
			finishedFilesSize = 0;
			filesSize = 0;
			endmessagesize = 0;
			progressBar1.Value = 0;
			this.Text = string.Format(TITLE, "");

			smtp = new SmtpClient();
			smtp.Host = Properties.Settings.Default.SmtpHost;
			smtp.Port = Properties.Settings.Default.SmtpPort;
			smtp.EnableSsl = Properties.Settings.Default.SmtpSsl;
			smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
			smtp.Credentials = new NetworkCredential(Program.OptionsForm.loginTextBox.Text, Program.OptionsForm.pwdTextBox.Text);
			smtp.SendCompleted += new SendCompletedEventHandler(smtp_SendCompleted);
			from = Program.OptionsForm.loginTextBox.Text;
			if (!from.Contains("@"))
				from += "@gmail.com";
		}

		/// <summary>
		/// Each added file restarts the 1 s timer, so files keep joining the batch until a second
		/// passes with no new one. Once Sending is set, further calls are ignored.
		/// </summary>
		internal void AddFile(string fileName)
		{
			lock (SyncRoot) {
				if (Sending)
					return;

				addFileTimeoutTimer.Stop();
				AddAttachment(fileName);
				this.Text = string.Format(TITLE, "File 1/" + attachments.Count);
				CheckInitialUI();
				this.Show();
				addFileTimeoutTimer.Start();
			}
		}

		private void CheckInitialUI()
		{
			if (attachments.Count == 1) {
				DisplayFile(attachments[0]);
				this.Text = string.Format(TITLE, "File 1/" + attachments.Count);
			}
		}

		private void SendMailForm_Load(object sender, EventArgs e)
		{
			string login = Program.OptionsForm.loginTextBox.Text;

			if (login.Contains("@"))
				loginLabel.Text = "To: " + login;
			else
				loginLabel.Text = "To: " + login + "@gmail.com";

			pictureBox1.Visible = true;
			pictureBox2.Visible = false;
			InitSmtpClient();

			if (Program.sequenceMutex != null)
				Program.sequenceMutex.ReleaseMutex();

			string[] args = Environment.GetCommandLineArgs();
			if (args.Length > 2)
				AddFile(args[2]);
		}

		private void SendMailForm_Shown(object sender, EventArgs e)
		{
		}

		private void Send()
		{
			// Each message gets a completion share of 10% of the total bytes in the progress bar.
			// For example, 20 MB split over 2 messages gives a maximum of 20 + 2*2 = 24 MB.
			endmessagesize = filesSize * 10 / 100;
			progressBar1.Maximum = filesSize + endmessagesize * messages.Count;
			progressBar1.Minimum = 0;
			finishedSending = false;
			// Progress follows the read position of the attachment streams as SmtpClient consumes
			// them in order.
			currentFile = attachments[0];
			currentMessage = messages[0];
			progressTimer.Enabled = true;
			smtp.SendAsync(currentMessage, null);
		}

		private void AddAttachment(string filename)
		{
			AlternateFileStream stream = new AlternateFileStream(filename, FileMode.Open, FileAccess.Read);
			string[] extensionsToRename = new string[] { ".exe", ".zip" };
			if (-1 != Array.IndexOf(extensionsToRename, Path.GetExtension(filename).ToLower()))
				stream.AlternateName = filename + "file";
			if (stream.Length >= MAXFILESIZE) {
				 throw new ApplicationException("File size exceeds gmail maximum allowed (25MB): " + filename);
			}
			attachments.Add(stream);
		}

		private void smtp_SendCompleted(object sender, AsyncCompletedEventArgs e)
		{
			// Credits this message's completion share before the progress bar is refreshed.
			finishedFilesSize += endmessagesize;
			// A null sender stops the tick handler from re-enabling the timer here. The timer is
			// only rearmed below when another message follows.
			progressTimer_Tick(null, null);
			if (e.Error != null) {
				MessageBox.Show(e.Error.ToString());
			} else {
				int index = messages.IndexOf(currentMessage);
				if (index == messages.Count - 1) {
					progressBar1.Value = progressBar1.Maximum;
					foreach (AlternateFileStream file in attachments) {
						file.Close();
						if (file.ToBeDeleted)
							File.Delete(((FileStream)file).Name);
					}

					MessageBox.Show("Finished," + messages.Count + " messages sent.", "Send To GMail", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					if (Program.StayInTray) {
						// The tray instance keeps the window for the next batch.
						this.Hide();
						Sending = false;
						InitSmtpClient();
					} else
						Application.Exit();
				} else {
					currentMessage = messages[index + 1];
					smtp.SendAsync(currentMessage, null);
					progressTimer.Enabled = true;
				}
			}
		}

		private void progressTimer_Tick(object sender, EventArgs e)
		{
			progressTimer.Enabled = false;
			// Moves past every attachment that has been fully read. Reaching the last one marks
			// the whole send as finished.
			while (!finishedSending && (currentFile.Position == currentFile.Length)) {
				finishedFilesSize += (int)currentFile.Length;
				int index = attachments.IndexOf(currentFile);
				if (index == attachments.Count - 1) {
					finishedSending = true;
					break;
				}
				else
					currentFile = attachments[index + 1];
			}

			// display
			if (displayedFile != currentFile && currentFile.Position > 0) {
				DisplayFile(currentFile);
				displayedFile = currentFile;
			}
			// texts
			int fileindex = attachments.IndexOf(currentFile);
			// The current file hasn't been read yet, so the counter still shows the previous file.
			if (currentFile.Position == 0)
				fileindex--;
			this.Text = string.Format(TITLE, "File " + (fileindex + 1) + "/" + attachments.Count + " Message " + (messages.IndexOf(currentMessage) + 1) + "/" + messages.Count);

			// progressbar
			if (finishedSending)
				progressBar1.Value = finishedFilesSize;
			else
				progressBar1.Value = (int)(finishedFilesSize + currentFile.Position);
			// Only real timer ticks rearm the timer; direct calls pass null.
			if (sender != null)
				progressTimer.Enabled = true;
		}

		private void DisplayFile(AlternateFileStream file)
		{
			filenameLabel.Text = Path.GetFileName(file.Name);
			string folder = Path.GetDirectoryName(file.Name);
			folderLabel.Text = Path.GetFileName(folder);

			if (folderLabel.Text == "")
				folderLabel.Text = folder;
			int filelen = (int)file.Length;
			if (filelen < 1024)
				fileSizeLabel.Text = filelen + " B";
			else if (filelen < 1024 * 1024)
				fileSizeLabel.Text = (filelen / 1024F) + " KB";
			else if (filelen < 1024 * 1024 * 1024)
				fileSizeLabel.Text = (filelen / 1024F / 1024F) + " MB";

			fileModifiedLabel.Text = System.IO.File.GetLastWriteTime(file.Name).ToShortDateString();

			string extension = Path.GetExtension(file.Name).ToLower();
			string[] imgExts = new string[] { ".jpg", ".gif", ".png", ".bmp", ".tif", ".tiff" };
			if (Array.IndexOf(imgExts, extension) >= 0) {
				if (pictureBox1.Image != null)
					pictureBox1.Image.Dispose();
				// The preview is loaded from Name, so a resized photo still shows its original
				// file.
				Image img = Image.FromFile(file.Name);
				Bitmap resizedImage = ResizeHightQualityMantainAspectRatio(img, pictureBox1.ClientSize.Width, pictureBox1.ClientSize.Height);
				img.Dispose();
				pictureBox1.Image = resizedImage;
				pictureBox2.Image = null;
				pictureBox2.Visible = false;
			} else {
				if (pictureBox2.Image != null)
					pictureBox2.Image.Dispose();
				// FileStream.Name is the file on disk, also for a renamed .exe or .zip.
				pictureBox2.Image = System.Drawing.Icon.ExtractAssociatedIcon(((FileStream)file).Name).ToBitmap();
				pictureBox1.Image = global::Notify2.Properties.Resources.bigfolderlow;
				pictureBox2.Visible = true;
			}
		}

		/// <summary>
		/// Fires 1 s after the last file was added. Sending is set first so that no more files join
		/// while the options dialog or the send is running.
		/// </summary>
		private void addFileTimeoutTimer_Tick(object sender, EventArgs e)
		{
			lock (SyncRoot) {
				addFileTimeoutTimer.Stop();
				Sending = true;
				if (CheckOptions() == DialogResult.OK) {
					ResizePhotos();
					PrepareMessages();
					Send();
				} else {
					this.Close();
				}
			}
		}

		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			ImageCodecInfo[] codecs = ImageCodecInfo.GetImageEncoders();
			for (int j = 0; j < codecs.Length; j++) {
				if (codecs[j].MimeType == mimeType)
					return codecs[j];
			}
			return null;
		}

		private Bitmap ResizeHightQualityMantainAspectRatio(Image img, int width, int height)
		{
			Size newSize = new Size();
			float wratio = (float)width / img.Width;
			float hratio = (float)height / img.Height;
			// The smaller ratio fits the image inside the box. For example, 4000x3000 into 134x134
			// gives a ratio of 0.0335 and a result of 134x100.
			float ratio = Math.Min(hratio, wratio);
			newSize.Width = (int)(img.Width * ratio);
			newSize.Height = (int)(img.Height * ratio);

			Bitmap destImage = new Bitmap(newSize.Width, newSize.Height);
			Graphics g = Graphics.FromImage(destImage);
			g.InterpolationMode = InterpolationMode.HighQualityBicubic;
			g.DrawImage(img, 0, 0, newSize.Width, newSize.Height);
			g.Dispose();

			return destImage;
		}

		private void ResizePhotos()
		{
			if (!optionsForm.AskForImages)
				return;

			ImageCodecInfo jpgEncoder = GetEncoderInfo("image/jpeg");
			System.Drawing.Imaging.Encoder qualityEncoder = System.Drawing.Imaging.Encoder.Quality;
			// The options dialog is only shown when a jpeg is present, so the checks above return
			// before sizes are read when no dialog ran.
			if (optionsForm.KeepOriginalSize)
				return;

			int width = optionsForm.SelectedImageSize.Width;
			int height = optionsForm.SelectedImageSize.Height;

			for (int i=0;i<attachments.Count;i++) {
				AlternateFileStream file=attachments[i];
				string extension = Path.GetExtension(file.Name).ToLower();

				if (Array.IndexOf(jpg, extension) >= 0) {
					// Decoding reads the attachment stream and moves its position. The replacement
					// stream inserted below starts at 0.
					Image img = Image.FromStream(file);
					Bitmap resizedImage = ResizeHightQualityMantainAspectRatio(img, width, height);

					// Copies the source metadata properties into the resized bitmap.
					PropertyItem[] propertyItems = img.PropertyItems;
					foreach (PropertyItem pi in propertyItems) {
						resizedImage.SetPropertyItem(pi);
					}

					string temp = Path.GetTempFileName();
					EncoderParameters parameters = new EncoderParameters(1);
					// JPEG quality 85.
					parameters.Param[0] = new EncoderParameter(qualityEncoder, 85L);

					resizedImage.Save(temp, jpgEncoder, parameters);
					AlternateFileStream newfile = new AlternateFileStream(temp, FileMode.Open, FileAccess.Read);
					// The original path is kept as the display and attachment name. ToBeDeleted
					// makes sure the temp file is removed after the last message is sent.
					newfile.AlternateName = file.Name;
					newfile.ToBeDeleted = true;
					attachments.RemoveAt(i);
					attachments.Insert(i, newfile);

					img.Dispose();
					resizedImage.Dispose();
				}
			}
		}

		/// <summary>
		/// Splits the attachments into messages. When the running total reaches MAXFILESIZE, a new
		/// message starts and the file that crossed the limit goes into it. Subjects are written
		/// afterwards, once the message count is known.
		/// </summary>
		private void PrepareMessages()
		{
			int messagesize = 0;
			MailMessage msg = new MailMessage(from, from, "Files sent", "");

			messages.Add(msg);

			for (int i = 0; i < attachments.Count; i++) {
				AlternateFileStream file = attachments[i];
				filesSize += (int)file.Length;
				messagesize += (int)file.Length;
				if (messagesize >= MAXFILESIZE) {
					msg = new MailMessage(from, from, "Files sent", "");
					messagesize = (int)file.Length;
					messages.Add(msg);
				}
				msg.Attachments.Add(new Attachment(file, Path.GetFileName(file.Name)));
				msg.Body = msg.Body + Path.GetFileName(file.Name) + "\r\n";
			}
			int msgcount = messages.Count;
			int msgidx = 1;
			foreach (MailMessage message in messages) {
				string subject = message.Attachments.Count + " Files received";
				if (msgcount > 1)
					subject += ". Message " + msgidx + " of " + msgcount;
				message.Subject = subject;
				msgidx++;
			}
		}

		/// <summary>
		/// The options dialog is only shown when at least one jpeg is attached; otherwise the
		/// result is OK without asking.
		/// </summary>
		private DialogResult CheckOptions()
		{
			optionsForm = new SendToGmailOptionsForm();
			optionsForm.AskForImages = false;

			foreach (AlternateFileStream file in attachments) {
				string extension = Path.GetExtension(file.Name).ToLower();
				if (Array.IndexOf(jpg, extension) >= 0) {
					optionsForm.AskForImages = true;
					break;
				}
			}
			if (optionsForm.AskForImages)
				return optionsForm.ShowDialog();
			else
				return DialogResult.OK;
		}

		private void SendMailForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			progressTimer.Stop();
			// The handler is removed before cancelling so the cancelled send doesn't run the
			// completion logic.
			smtp.SendCompleted -= new SendCompletedEventHandler(smtp_SendCompleted);
			// Mono, unlike .NET, throws when no send is in progress.
			try {
				smtp.SendAsyncCancel();
			} catch (InvalidOperationException) {
			}
			if (!Program.StayInTray) {
				Application.Exit();
			}
		}

		private void SendMailForm_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// A double-click makes the batch timer fire almost at once, skipping the wait.
			addFileTimeoutTimer.Interval = 1;
		}
	}
}
