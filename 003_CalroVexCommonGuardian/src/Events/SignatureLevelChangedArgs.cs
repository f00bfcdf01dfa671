/*
 * Event data, internal to this assembly, holding a signature level's new and old values. The new
 * value comes first and neither is checked for null.
 */
using System;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Events
{
	class SignatureLevelChangedArgs : EventArgs, ISignatureLevelChangedArgs
	{
		public IGuardianSignatureLevel NewSetting
		{
			get; set;
		}

		public IGuardianSignatureLevel OldSetting
		{
			get; set;
		}

		public SignatureLevelChangedArgs(IGuardianSignatureLevel newSetting, IGuardianSignatureLevel oldSetting)
		{
			NewSetting = newSetting;
			OldSetting = oldSetting;
		}
	}
}
