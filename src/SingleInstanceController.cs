using System;
using System.Threading;

namespace Notify2
{
	/// <summary>
	/// Published over IPC by the first instance; a later /send hands its file to it, and the file
	/// joins the send window's batch on the window's own thread.
	/// </summary>
	public class SingleInstanceController : MarshalByRefObject
	{
		private SendMailForm sendMailForm;
		private SynchronizationContext uiContext;

		/// <summary>
		/// Created on the UI thread, whose context later calls are posted to.
		/// </summary>
		public SingleInstanceController(SendMailForm sendMailForm)
		{
			this.sendMailForm = sendMailForm;
			uiContext = SynchronizationContext.Current;
		}

		public void AddFileAsync(string fileName)
		{
			uiContext.Post(delegate {
				// A batch cancelled in tray mode closes, and so disposes, the window.
				if (sendMailForm.IsDisposed)
					Program.SendMailForm = sendMailForm = new SendMailForm();
				// In tray mode the window may never have been shown, or hidden after a batch;
				// showing it runs its Load, which prepares the lists the file is added to.
				if (!sendMailForm.Visible)
					sendMailForm.Show();
				sendMailForm.AddFile(fileName);
			}, null);
		}

		/// <summary>
		/// The published object lives as long as the program, not for the default lease.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}
	}
}
