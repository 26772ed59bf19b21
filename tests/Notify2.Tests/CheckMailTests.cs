using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Notify2.Tests
{
	public class CheckMailTests : IDisposable
	{
		private readonly MailStub stub = new MailStub();
		private readonly NotifierTrayHiddenForm form = new NotifierTrayHiddenForm();

		public void Dispose()
		{
			// Under Mono a tray icon that showed a balloon is finalized after the display closed unless hidden first.
			Reflect.Get<NotifyIcon>(form, "trayIcon").Visible = false;
			form.Dispose();
			stub.Dispose();
		}

		private ToolStripItemCollection Menu()
		{
			return Reflect.Get<ContextMenuStrip>(form, "trayMenu").Items;
		}

		private PreviewMenuItem[] Previews()
		{
			return Menu().OfType<PreviewMenuItem>().ToArray();
		}

		[Fact]
		public void CheckMailShowsPreviewsAndClearUnreadMarkHidesThem()
		{
			DateTime start = DateTime.Now.Date.AddHours(DateTime.Now.Hour - 1);
			Properties.Settings.Default.LastSeen = start.AddMinutes(-30);
			for (int i = 1; i <= 7; i++)
				stub.AddMessage("Message " + i + (i == 7 ? " with a subject that is much longer than fifty characters" : ""), start.AddMinutes(i));

			Reflect.Call(form, "CheckMail");

			Assert.Equal("Unread mail summary:", Menu()[0].Text);
			Assert.Equal(5, Previews().Length);
			Assert.Equal("Alice: Message 7 with a subject that is much longer t ...", Previews()[0].TextHeader);
			Assert.Equal("Body of Message 6", Previews()[1].TextContent);
			Assert.Equal(7, Reflect.Get<int>(form, "fullcount"));
			Assert.Equal(7, Reflect.Get<int>(form, "lastSeenCount"));

			Reflect.Call(form, "ClearUnreadMark");
			Assert.Empty(Previews());
			Assert.Equal(start.AddMinutes(7), Properties.Settings.Default.LastSeen);

			stub.AddMessage("Later", start.AddMinutes(8));
			Reflect.Call(form, "CheckMail");
			Assert.Equal("Alice: Later", Previews().Single().TextHeader);
			Assert.Equal(8, Reflect.Get<int>(form, "fullcount"));
		}

		[Fact]
		public void AnErrorIsShownOnceAndAGoodCheckClearsIt()
		{
			Program.OptionsForm.pwdTextBox.Text = "wrong";
			Reflect.Call(form, "CheckMail");
			string error = Reflect.Get<string>(form, "lastError");
			Assert.Contains("401", error);
			NotifyIcon icon = Reflect.Get<NotifyIcon>(form, "trayIcon");
			icon.BalloonTipTitle = "";
			Reflect.Call(form, "CheckMail");
			Assert.Equal("", icon.BalloonTipTitle);

			Program.OptionsForm.pwdTextBox.Text = "secret";
			Reflect.Call(form, "CheckMail");
			Assert.Equal("", Reflect.Get<string>(form, "lastError"));
			Assert.Empty(Previews());
		}

		[Fact]
		public void HourTwentyFourAndTheHexMessageId()
		{
			Properties.Settings.Default.LastSeen = DateTime.MinValue;
			HttpListener listener = new HttpListener();
			string prefix = "http://127.0.0.1:" + MailStub.FreePort() + "/";
			listener.Prefixes.Add(prefix);
			listener.Start();
			new Thread(() => {
				HttpListenerContext context = listener.GetContext();
				byte[] feed = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\"?><feed version=\"0.3\" xmlns=\"http://purl.org/atom/ns#\"><fullcount>1</fullcount>"
					+ "<entry><title>Midnight</title><summary>s</summary><issued>2026-12-23T24:10:00Z</issued><id>tag:gmail.google.com,2004:1234567890123</id>"
					+ "<author><name>Bob</name><email>bob@example.com</email></author></entry></feed>");
				context.Response.OutputStream.Write(feed, 0, feed.Length);
				context.Response.Close();
			}).Start();
			Properties.Settings.Default["FeedUrl"] = prefix;

			Reflect.Call(form, "CheckMail");
			listener.Stop();

			Assert.Equal("", Reflect.Get<string>(form, "lastError"));
			Assert.Equal(DateTime.Parse("2026-12-23T00:10:00Z"), Reflect.Get<DateTime>(form, "mostRecentEntryIssued"));
			Assert.Equal("11F71FB04CB", Reflect.Get<object>(Previews().Single().Tag, "Id"));
		}

		[Fact]
		public void LimitLengthCutsWithAndWithoutSuffix()
		{
			Assert.Equal("abcdef ...", Reflect.Call(typeof(NotifierTrayHiddenForm), "LimitLength", "abcdefghijk", 10, true));
			Assert.Equal("abcdefghij", Reflect.Call(typeof(NotifierTrayHiddenForm), "LimitLength", "abcdefghijk", 10, false));
			Assert.Equal("abc", Reflect.Call(typeof(NotifierTrayHiddenForm), "LimitLength", "abc", 10, true));
		}
	}
}
