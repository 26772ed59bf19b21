using System.ComponentModel;
using System.Configuration;

namespace Notify2.Properties
{
	internal sealed partial class Settings
	{
		public Settings()
		{
			SettingsSaving += Settings_SettingsSaving;
		}

		/// <summary>
		/// Mono saves a user setting that was never assigned as an empty value, which the next
		/// start reads instead of the default; assigning each its own value saves the real one.
		/// </summary>
		private void Settings_SettingsSaving(object sender, CancelEventArgs e)
		{
			foreach (SettingsProperty p in Properties)
				if (p.Attributes[typeof(UserScopedSettingAttribute)] != null)
					this[p.Name] = this[p.Name];
		}
	}
}
