/*
 * Event data holding a setting's new and old values. The constructor takes the new value first,
 * and both stay writable afterward.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Events
{
	public class SettingChangeArgs : EventArgs, ISettingChangedArgs
	{
		public IGuardianSetting NewSetting
		{
			get; set;
		}

		public IGuardianSetting OldSetting
		{
			get; set;
		}

		public SettingChangeArgs(IGuardianSetting newSetting, IGuardianSetting oldSetting)
		{
			NewSetting = newSetting;
			OldSetting = oldSetting;
		}
	}
}
