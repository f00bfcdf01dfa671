/*
 * Event data holding a string setting's new and old values. The constructor takes the new value
 * first and stores both without checks.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Events
{
	public class StringSettingChangeArgs : EventArgs, IGuardianStringSettingChanged
	{
		public IGuardianStringSetting NewSetting
		{
			get; set;
		}

		public IGuardianStringSetting OldSetting
		{
			get; set;
		}

		public StringSettingChangeArgs(IGuardianStringSetting newSetting, IGuardianStringSetting oldSetting)
		{
			NewSetting = newSetting;
			OldSetting = oldSetting;
		}
	}
}
