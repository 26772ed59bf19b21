using System;
using System.IO;
using System.Linq;
using System.Net;
using Microsoft.Win32;
using Xunit;

namespace Notify2.Tests
{
	public class BrowserTests : IDisposable
	{
		private const string Clients = @"SOFTWARE\Clients\StartMenuInternet\firefox.exe";
		private readonly MailStub stub;
		private readonly string log = Path.GetTempFileName();

		public BrowserTests()
		{
			using (RegistryKey command = Registry.LocalMachine.CreateSubKey(Clients + @"\shell\open\command"))
				command.SetValue("", "\"" + Path.Combine(MailStub.Root, "stubs", "bin", "firefox") + "\" -osint -url \"%1\"");
			Environment.SetEnvironmentVariable("BROWSER_LOG", log);
			stub = new MailStub();
		}

		public void Dispose()
		{
			stub.Dispose();
			Registry.LocalMachine.DeleteSubKeyTree(Clients, false);
			File.Delete(log);
		}

		[Fact]
		public void TheOptionsOfferTheDefaultAndTheRegisteredBrowsers()
		{
			ChooseBrowser[] browsers = Program.OptionsForm.browserComboBox.Items.Cast<ChooseBrowser>().ToArray();
			Assert.True(browsers[0].IsDefault);
			ChooseBrowser firefox = browsers.Single(b => b.ToString() == "firefox.exe");
			Assert.False(firefox.IsDefault);
			Assert.Equal(Path.Combine(MailStub.Root, "stubs", "bin", "firefox"), firefox.ApplicationPath);
			Assert.Equal("-P \"work\"", string.Format(firefox.ProfileOption, "work"));
		}

		[Fact]
		public void AMessageOpensSignedInInTheChosenBrowserWithItsProfile()
		{
			Program.OptionsForm.browserComboBox.SelectedItem = Program.OptionsForm.browserComboBox.Items.Cast<ChooseBrowser>().Last();
			Program.OptionsForm.profileTextBox.Text = "work";
			using (NotifierTrayHiddenForm form = new NotifierTrayHiddenForm())
				Reflect.Call(form, "OpenEmail", "1F");

			Reflect.Pump(() => File.ReadAllText(log) != "", 10);
			string line = File.ReadAllText(log).Trim();
			Assert.StartsWith("firefox -P work http://127.0.0.1:" + stub.HttpPort + "/accounts/TokenAuth?auth=", line);
			Assert.EndsWith("&continue=http://127.0.0.1:" + stub.HttpPort + "/mail/#inbox/1F", line);
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(line.Split(' ')[3]);
			request.AllowAutoRedirect = false;
			using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
				Assert.Equal(HttpStatusCode.Found, response.StatusCode);
		}

		[Fact]
		public void SignInFailsForAWrongPassword()
		{
			Program.OptionsForm.pwdTextBox.Text = "wrong";
			using (NotifierTrayHiddenForm form = new NotifierTrayHiddenForm())
				Assert.Throws<WebException>(() => Reflect.Call(form, "BuildAuthUrl"));
		}
	}
}
