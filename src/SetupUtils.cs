using System;
using System.IO;
using Microsoft.Win32;

namespace Notify2
{
	/// <summary>
	/// What the setup installs and the uninstaller removes: the program's files in a per-user
	/// folder, its start at logon, the "Send to Gmail" command for files and the uninstall entry.
	/// </summary>
	internal static class SetupUtils
	{
		internal const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
		internal const string SendToKey = @"Software\Classes\*\shell\SendToGmail2";
		internal const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\Notify2";
		internal const string ValueName = "Notify2";

		internal static string InstallFolder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Notify2"); }
		}

		public static void Copy(string source, string destination)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(destination));
			File.Copy(source, destination, true);
		}

		/// <summary>
		/// Copies the program's folder into the given one and registers the installed exe; returns
		/// its path.
		/// </summary>
		internal static string Install(string folder)
		{
			string source = Path.GetDirectoryName(typeof(SetupUtils).Assembly.Location);
			foreach (string file in Directory.GetFiles(source))
				Copy(file, Path.Combine(folder, Path.GetFileName(file)));
			string exe = Path.Combine(folder, Path.GetFileName(typeof(SetupUtils).Assembly.Location));

			using (RegistryKey run = Registry.CurrentUser.CreateSubKey(RunKey))
				run.SetValue(ValueName, "\"" + exe + "\" /tray");
			using (RegistryKey sendTo = Registry.CurrentUser.CreateSubKey(SendToKey)) {
				sendTo.SetValue("", "Send to Gmail");
				using (RegistryKey command = sendTo.CreateSubKey("command"))
					command.SetValue("", "\"" + exe + "\" /send \"%1\"");
			}
			using (RegistryKey uninstall = Registry.CurrentUser.CreateSubKey(UninstallKey)) {
				uninstall.SetValue("DisplayName", "Notify2");
				uninstall.SetValue("UninstallString", "\"" + exe + "\" /uninstallprepare");
			}
			return exe;
		}

		internal static void Uninstall(string folder)
		{
			using (RegistryKey run = Registry.CurrentUser.OpenSubKey(RunKey, true)) {
				if (run != null)
					run.DeleteValue(ValueName, false);
			}
			Registry.CurrentUser.DeleteSubKeyTree(SendToKey, false);
			Registry.CurrentUser.DeleteSubKeyTree(UninstallKey, false);
			if (Directory.Exists(folder))
				Directory.Delete(folder, true);
		}
	}
}
