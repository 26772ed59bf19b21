using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Notify2.Tests
{
	/// <summary>
	/// Runs stubs/mailstub.py (feed, sign-in, SMTP) for login "user" / "secret" on free ports,
	/// points the settings at it and gives the program an options form with that login.
	/// </summary>
	public sealed class MailStub : IDisposable
	{
		public static readonly string Root = FindRoot();
		public readonly string MailDir = Path.Combine(Path.GetTempPath(), "notify2-mail-" + Guid.NewGuid().ToString("N"));
		public readonly int HttpPort = FreePort(), SmtpPort = FreePort();
		private readonly Process process;

		public MailStub()
		{
			Directory.CreateDirectory(MailDir);
			process = Process.Start(new ProcessStartInfo("python3", string.Format("\"{0}\" user secret \"{1}\" {2} {3}", Path.Combine(Root, "stubs", "mailstub.py"), MailDir, HttpPort, SmtpPort)) { UseShellExecute = false });
			Properties.Settings s = Properties.Settings.Default;
			s["FeedUrl"] = "http://127.0.0.1:" + HttpPort + "/mail/feed/atom";
			s["MailUrl"] = "http://127.0.0.1:" + HttpPort + "/mail";
			s["AccountsUrl"] = "http://127.0.0.1:" + HttpPort + "/accounts";
			s["SmtpHost"] = "127.0.0.1";
			s["SmtpPort"] = SmtpPort;
			s["SmtpSsl"] = false;
			for (int i = 0; i < 100 && !Listening(HttpPort); i++)
				Thread.Sleep(100);
			Program.OptionsForm = new OptionsForm();
			Program.OptionsForm.loginTextBox.Text = "user";
			Program.OptionsForm.pwdTextBox.Text = "secret";
		}

		public void AddMessage(string subject, DateTime issued)
		{
			File.WriteAllText(Path.Combine(MailDir, issued.Ticks + ".eml"),
				"From: Alice <alice@example.com>\r\nSubject: " + subject + "\r\nDate: " + issued.ToUniversalTime().ToString("r") + "\r\n\r\nBody of " + subject + "\r\n");
		}

		public string[] Messages()
		{
			return Directory.GetFiles(MailDir, "*.eml").Select(File.ReadAllText).ToArray();
		}

		public void Dispose()
		{
			process.Kill();
			Directory.Delete(MailDir, true);
		}

		private static bool Listening(int port)
		{
			try {
				using (new TcpClient("127.0.0.1", port))
					return true;
			} catch (SocketException) {
				return false;
			}
		}

		internal static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static string FindRoot()
		{
			string dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	static class Reflect
	{
		public static object Call(object target, string name, params object[] args)
		{
			Type type = target as Type ?? target.GetType();
			MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
				.First(m => m.Name == name && m.GetParameters().Length == args.Length);
			try {
				return method.Invoke(target is Type ? null : target, args);
			} catch (TargetInvocationException e) {
				throw e.InnerException;
			}
		}

		public static T Get<T>(object target, string field)
		{
			return (T)target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
		}

		/// <summary>
		/// Runs the message loop until done, closing the send window's "Finished" message box.
		/// </summary>
		public static void Pump(Func<bool> done, int seconds = 20)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			// The message box runs its own loop, inside which only a timer of this thread ticks.
			using (System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer()) {
				closer.Interval = 100;
				closer.Tick += delegate {
					foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Send To GMail").ToList())
						form.Close();
				};
				closer.Start();
				while (!done() && DateTime.Now < end) {
					Application.DoEvents();
					Thread.Sleep(20);
				}
			}
			Assert.True(done(), "timed out");
		}
	}
}
