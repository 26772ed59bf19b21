using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Notify2.Tests
{
	public class SetupTests
	{
		[Fact]
		public void InstallCopiesAndRegistersAndUninstallRemovesIt()
		{
			string folder = Path.Combine(Path.GetTempPath(), "notify2-install-" + Guid.NewGuid().ToString("N"));

			string exe = SetupUtils.Install(folder);

			Assert.Equal(Path.Combine(folder, "Notify2.exe"), exe);
			Assert.True(File.Exists(exe));
			Assert.True(File.Exists(Path.Combine(folder, "System.Resources.Extensions.dll")));
			using (RegistryKey run = Registry.CurrentUser.OpenSubKey(SetupUtils.RunKey))
				Assert.Equal("\"" + exe + "\" /tray", run.GetValue(SetupUtils.ValueName));
			using (RegistryKey command = Registry.CurrentUser.OpenSubKey(SetupUtils.SendToKey + @"\command"))
				Assert.Equal("\"" + exe + "\" /send \"%1\"", command.GetValue(""));
			using (RegistryKey uninstall = Registry.CurrentUser.OpenSubKey(SetupUtils.UninstallKey))
				Assert.Equal("\"" + exe + "\" /uninstallprepare", uninstall.GetValue("UninstallString"));

			SetupUtils.Uninstall(folder);

			Assert.False(Directory.Exists(folder));
			using (RegistryKey run = Registry.CurrentUser.OpenSubKey(SetupUtils.RunKey))
				Assert.Null(run.GetValue(SetupUtils.ValueName));
			Assert.Null(Registry.CurrentUser.OpenSubKey(SetupUtils.SendToKey));
			Assert.Null(Registry.CurrentUser.OpenSubKey(SetupUtils.UninstallKey));
		}

		[Fact]
		public void SavedSettingsKeepTheDefaultsOfTheOnesNeverSet()
		{
			Properties.Settings settings = Properties.Settings.Default;
			try {
				settings.SetupExecuted = true;
				settings.Save();
				settings.Reload();

				Assert.True(settings.SetupExecuted);
				Assert.Equal("Blue", settings.Color);
				Assert.Equal("<Default>", settings.Profile);
			} finally {
				settings.Reset();
			}
		}
	}
}
