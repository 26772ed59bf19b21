using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using Xunit;

namespace Notify2.Tests
{
	public class SendTests : IDisposable
	{
		private readonly MailStub stub = new MailStub();
		private readonly SendMailForm form = new SendMailForm();
		private readonly string folder = Path.Combine(Path.GetTempPath(), "notify2-send-" + Guid.NewGuid().ToString("N"));

		public SendTests()
		{
			Program.StayInTray = true;
			Directory.CreateDirectory(folder);
			form.Show();
		}

		public void Dispose()
		{
			form.Dispose();
			stub.Dispose();
			Directory.Delete(folder, true);
		}

		private string MakeFile(string name, long length)
		{
			string path = Path.Combine(folder, name);
			using (FileStream file = File.Create(path))
				file.SetLength(length);
			return path;
		}

		private List<AlternateFileStream> Attachments()
		{
			return Reflect.Get<List<AlternateFileStream>>(form, "attachments");
		}

		[Fact]
		public void AFileIsMailedToTheOwnMailbox()
		{
			string path = Path.Combine(folder, "notes.txt");
			File.WriteAllText(path, "hello from a file");

			form.AddFile(path);
			Reflect.Pump(() => stub.Messages().Length == 1 && !form.Visible);

			string mail = stub.Messages()[0];
			Assert.Contains("Subject: 1 Files received", mail);
			Assert.Contains("To: user@gmail.com", mail);
			Assert.Contains("notes.txt", mail);
			Assert.Contains(Convert.ToBase64String(File.ReadAllBytes(path)), mail);
		}

		[Fact]
		public void ArchivesAreRenamedAndLargeFilesRefused()
		{
			form.AddFile(MakeFile("tools.zip", 10));
			Assert.Equal(Path.Combine(folder, "tools.zipfile"), Attachments()[0].Name);
			Assert.Equal("tools.zipfile", Reflect.Get<Label>(form, "filenameLabel").Text);

			string big = MakeFile("big.bin", 25 * 1024 * 1024);
			ApplicationException refused = Assert.Throws<ApplicationException>(() => Reflect.Call(form, "AddAttachment", big));
			Assert.Equal("File size exceeds gmail maximum allowed (25MB): " + big, refused.Message);
		}

		[Fact]
		public void FilesPastTwentyFiveMegabytesAreSplitIntoMessages()
		{
			const int MB = 1024 * 1024;
			foreach (int size in new[] { 10, 10, 10, 20 })
				Reflect.Call(form, "AddAttachment", MakeFile(size + "-" + Guid.NewGuid() + ".bin", size * MB));

			Reflect.Call(form, "PrepareMessages");

			List<MailMessage> messages = Reflect.Get<List<MailMessage>>(form, "messages");
			Assert.Equal(new[] { "2 Files received. Message 1 of 3", "1 Files received. Message 2 of 3", "1 Files received. Message 3 of 3" }, messages.Select(m => m.Subject));
		}

		[Fact]
		public void PicturesAreResizedToTheChosenSize()
		{
			string path = Path.Combine(folder, "photo.jpg");
			using (Bitmap picture = new Bitmap(2000, 1000))
				picture.Save(path, ImageFormat.Jpeg);
			Reflect.Call(form, "AddAttachment", path);
			SendToGmailOptionsForm options = new SendToGmailOptionsForm();
			options.AskForImages = true;
			form.GetType().GetField("optionsForm", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(form, options);

			Reflect.Call(form, "ResizePhotos");

			AlternateFileStream resized = Attachments()[0];
			Assert.Equal(path, resized.Name);
			Assert.True(resized.ToBeDeleted);
			using (Image image = Image.FromStream(resized))
				Assert.Equal(new Size(640, 320), image.Size);
		}

		[Fact]
		public void FilesHandedToThePublishedControllerAreSentInBatches()
		{
			// Mono lets no process reach its own IPC channel, so the published object is called directly.
			SingleInstanceController controller = Program.RegisterSingleInstanceChannelAndController(form);
			form.Hide();

			controller.AddFileAsync(MakeFile("one.txt", 3));
			controller.AddFileAsync(MakeFile("two.txt", 3));
			Reflect.Pump(() => stub.Messages().Length == 1 && !form.Visible);
			controller.AddFileAsync(MakeFile("three.txt", 3));
			Reflect.Pump(() => stub.Messages().Length == 2 && !form.Visible);

			string[] subjects = stub.Messages().Select(m => m.Contains("three.txt") ? "second" : m.Contains("Subject: 2 Files received") ? "first" : "?").ToArray();
			Assert.Equal(new[] { "first", "second" }, subjects.OrderBy(s => s));
		}

		[Fact]
		public void AFileHandedOverAfterACancelledBatchIsSent()
		{
			SingleInstanceController controller = new SingleInstanceController(form);
			Program.SendMailForm = form;
			string photo = Path.Combine(folder, "photo.jpg");
			using (Bitmap picture = new Bitmap(20, 10))
				picture.Save(photo, ImageFormat.Jpeg);
			using (Timer cancel = new Timer()) {
				cancel.Interval = 100;
				cancel.Tick += delegate {
					foreach (SendToGmailOptionsForm options in Application.OpenForms.OfType<SendToGmailOptionsForm>().ToList())
						options.Close();
				};
				cancel.Start();
				controller.AddFileAsync(photo);
				Reflect.Pump(() => form.IsDisposed);
			}

			controller.AddFileAsync(MakeFile("notes.txt", 3));
			Reflect.Pump(() => stub.Messages().Length == 1 && !Program.SendMailForm.Visible);

			Assert.Contains("notes.txt", stub.Messages()[0]);
			Program.SendMailForm.Dispose();
		}
	}
}
