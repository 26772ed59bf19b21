using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Runtime.Remoting.Channels.Ipc;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using System.Diagnostics;
using Microsoft.Win32;

namespace Notify2
{
	static class Program
	{
		static Mutex ownerMutex;
		internal static Mutex sequenceMutex;
		internal static OptionsForm OptionsForm;
		internal static SendMailForm SendMailForm;
		private static SetupForm setupForm;
		private static bool stayInTray;
		private static bool startup;
		private static bool firstInstance;

		public static bool StayInTray
		{
			get { return stayInTray; }
			set { stayInTray = value; }
		}

		public static bool Startup
		{
			get { return startup; }
			set { startup = value; }
		}

		public static bool FirstInstance
		{
			get { return firstInstance; }
			set { firstInstance = value; }
		}

		private static void Run(Form frm)
		{
			Application.ApplicationExit += new EventHandler(Application_ApplicationExit);
			Application.Run(frm);
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			string[] args = Environment.GetCommandLineArgs();

			string temp = Environment.GetEnvironmentVariable("TEMP");
			// /uninstall runs the uninstall form. The other branch copies the exe to TEMP and
			// relaunches that copy elevated with /uninstall, so the installed exe isn't running
			// while it is removed.
			if ((args.Length > 1) && (args[1].ToLower() == "/uninstall")) {
				Run(new SetupUninstallForm());
			} else if ((Path.GetFileNameWithoutExtension(Application.ExecutablePath).ToLower() == "uninstall") || ((args.Length > 1) && (args[1].ToLower() == "/uninstallprepare"))) {
				string uni = Path.Combine(temp, "uninstall.exe");
				SetupUtils.Copy(Application.ExecutablePath, uni);
				// The TEMP copy can't delete itself, so a RunOnce entry deletes it at the next
				// logon.
				ScheduleDeleteUninstallOnReboot(uni);
				ProcessStartInfo psi = new ProcessStartInfo(uni);
				psi.Verb = "runas";
				psi.UseShellExecute = true;
				psi.ErrorDialog = true;
				psi.WorkingDirectory = Path.GetDirectoryName(uni);
				psi.Arguments = "/uninstall";
				Process.Start(psi);
			} else {
				if (!global::Notify2.Properties.Settings.Default.SetupExecuted) {
					setupForm = new SetupForm();
					Run(setupForm);
					if (!setupForm.RunWithoutInstall) {
						Application.Exit();
						return;
					}
				}
				// The mutex name includes Color, so only one tray instance runs per Color setting.
				// Later instances exit straight away.
				if ((args.Length == 1) || (args[1].ToLower() == "/tray")) {
					ownerMutex = new Mutex(true, @"Local\GmailNotifier2" + global::Notify2.Properties.Settings.Default.Color, out firstInstance);
					stayInTray = true;
					if (firstInstance) {
						Startup = true;
						Run(new NotifierTrayHiddenForm());
					} else {
						return;
					}
				} else if (args[1].ToLower() == "/send") {
					bool sequencemutexOwned;

					// The sequence mutex makes /send launches run one at a time. It is released in
					// SendMailForm_Load or after the file is handed over through IPC.
					sequenceMutex = new Mutex(true, @"Local\SendToGmail2Sequence" + global::Notify2.Properties.Settings.Default.Color, out sequencemutexOwned);
					if (!sequencemutexOwned)
						sequenceMutex.WaitOne();
					ownerMutex = new Mutex(true, @"Local\GmailNotifier2" + global::Notify2.Properties.Settings.Default.Color, out firstInstance);
					stayInTray = false;
					Startup = false;
					// The first instance hosts the forms. Later /send launches forward their file
					// to it over IPC and then exit.
					if (firstInstance) {
						Run(new NotifierTrayHiddenForm());
					} else {
						// Register IPC
						IpcClientChannel clientChannel = new IpcClientChannel();
						ChannelServices.RegisterChannel(clientChannel, false);

						SingleInstanceController controller = (SingleInstanceController)Activator.GetObject(typeof(SingleInstanceController), "ipc://SendToGmail2" + global::Notify2.Properties.Settings.Default.Color + "/FirstInstance");
						if (!controller.Equals(null)) {
							if (args.Length > 2)
								controller.AddFileAsync(args[2]);
							sequenceMutex.ReleaseMutex();
						} else {
							sequenceMutex.ReleaseMutex();
							throw new SystemException("IPC Server not found");
						}
					}
				}
			}
		}

		public static void ScheduleDeleteUninstallOnReboot(string path)
		{
			using (RegistryKey runOnce = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\RunOnce", true)) {
				// The entry runs once at the next logon, deletes the copied uninstaller and pauses
				// so the message can be read.
				runOnce.SetValue("GmailNotifier2Cleanup", "cmd /C del \"" + path + "\" && @echo GmailNotifier2 Cleanup completed. && pause");
			}
		}

		internal static SingleInstanceController RegisterSingleInstanceChannelAndController(SendMailForm mainForm)
		{
			IpcServerChannel serverChannel = new IpcServerChannel("SendToGmail2" + global::Notify2.Properties.Settings.Default.Color);
			ChannelServices.RegisterChannel(serverChannel, false);

			SingleInstanceController controller = new SingleInstanceController(mainForm);
			RemotingServices.Marshal(controller, "FirstInstance");
			return controller;
		}

		private static void Application_ApplicationExit(object sender, EventArgs e)
		{
			// Settings are only saved when running in tray mode, not for a one-off /send.
			if (stayInTray)
				Notify2.Properties.Settings.Default.Save();
		}
	}
}
