using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace Notify2
{
	/// <summary>
	/// One entry of the options' browser list: the system's default browser, or a browser
	/// registered under SOFTWARE\Clients\StartMenuInternet, started by its path.
	/// </summary>
	public class ChooseBrowser
	{
		/// <summary>
		/// Command line options that open a named profile, by the browser's file name; {0} is the
		/// profile.
		/// </summary>
		private static readonly Dictionary<string, string> profileOptions = new Dictionary<string, string>() {
			{ "firefox", "-P \"{0}\"" },
			{ "chrome", "--profile-directory=\"{0}\"" }
		};

		private string name;
		private bool isDefault;
		private string applicationPath;
		private string profileOption;

		public bool IsDefault
		{
			get { return isDefault; }
		}

		public string ApplicationPath
		{
			get { return applicationPath; }
		}

		public bool SupportsProfiles
		{
			get { return profileOption != null; }
		}

		public string ProfileOption
		{
			get { return profileOption; }
		}

		public override string ToString()
		{
			return name;
		}

		internal static List<ChooseBrowser> GetBrowsers()
		{
			List<ChooseBrowser> browsers = new List<ChooseBrowser>();
			ChooseBrowser systemDefault = new ChooseBrowser();
			systemDefault.name = "<Default browser>";
			systemDefault.isDefault = true;
			browsers.Add(systemDefault);

			using (RegistryKey clients = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Clients\StartMenuInternet")) {
				if (clients == null)
					return browsers;
				foreach (string key in clients.GetSubKeyNames()) {
					using (RegistryKey client = clients.OpenSubKey(key))
					using (RegistryKey command = client.OpenSubKey(@"shell\open\command")) {
						string commandLine = command == null ? null : command.GetValue("") as string;
						if (string.IsNullOrEmpty(commandLine))
							continue;
						// The open command is the quoted or unquoted path, then its arguments.
						commandLine = commandLine.Trim();
						ChooseBrowser browser = new ChooseBrowser();
						if (commandLine.StartsWith("\""))
							browser.applicationPath = commandLine.Substring(1, commandLine.IndexOf('"', 1) - 1);
						else
							browser.applicationPath = commandLine.Split(' ')[0];
						browser.name = (client.GetValue("") as string) ?? key;
						profileOptions.TryGetValue(Path.GetFileNameWithoutExtension(browser.applicationPath).ToLower(), out browser.profileOption);
						browsers.Add(browser);
					}
				}
			}
			return browsers;
		}
	}
}
