/*
 * Gives callers interface-typed access to the Guardian group, setting, user, signature and
 * signature-level classes: each method builds the matching concrete class directly and passes its
 * arguments through unchanged, so callers depend only on the interfaces. No state is kept, and
 * calls can come in any order.
 */
using System;

using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.Common.Guardian.Groups;

using CalroVex.Common.Guardian.Settings;

using CalroVex.Common.Guardian.User;

using System.Collections.Generic;

using CalroVex.Common.Guardian.Signatures;



namespace CalroVex.Common.Guardian
{
	public static class InterfaceToClassFactory
	{
		/// <summary>
		/// Creates a IGuardianGroup from the input
		/// </summary>
		public static IGuardianGroup CreateGroup(string name, Guid id, List<IGuardianSetting> settings, List<IGuardianUser> users=null)
		{
			return new GuardianGroup(name, id, settings, users);
		}

		/// <summary>
		/// Creates an IGuardianSetting from the input
		/// </summary>
		public static IGuardianSetting CreateSetting(Guid id, string internalDescription, bool isEnabled, bool valueWhenInactive = true)
		{
			return new GuardianSetting(id, internalDescription, isEnabled, valueWhenInactive);
		}

		/// <summary>
		/// Builds a new setting from an existing one through the concrete class's copy constructor,
		/// rather than handing back the same instance.
		/// </summary>
		public static IGuardianSetting CreateSetting(IGuardianSetting setting)
		{
			return new GuardianSetting(setting);
		}

		/// <summary>
		/// Creates an IGuardianStringSetting
		/// </summary>
		public static IGuardianStringSetting CreateSetting(Guid id, string internalDescription, string value, string valueWhenInactive = "")
		{
			// Chosen over the bool overload whenever the third argument is a string; an omitted
			// inactive value defaults to an empty string.
			return new GuardianStringSetting(id, internalDescription, value, valueWhenInactive);
		}

		public static IGuardianStringSetting CreateSetting(IGuardianStringSetting setting)
		{
			return new GuardianStringSetting(setting);
		}

		/// <summary>
		/// Creates a guardian user from the input
		/// </summary>
		public static IGuardianUser CreateUser(string name, Guid groupId, List<IGuardianSignatureLevel> levels)
		{
			// The user constructor lowercases the name, so a null name throws and "Admin" is
			// stored as "admin".
			return new GuardianUser(name, groupId, levels);
		}

		/// <summary>
		/// Creates a guardian signature
		/// </summary>
		public static IGuardianSignature CreateSignature(string user, DateTime dateAndTime, string meaningOfSignature, string enteredFullName, string comment, int signatureLevel, Guid id)
		{
			return new GuardianSignature(user, dateAndTime, meaningOfSignature, enteredFullName, comment, signatureLevel, id);
		}

		/// <summary>
		/// Creates a signaturelevel
		/// </summary>
		public static IGuardianSignatureLevel CreateSignatureLevel(Guid id, string meaning, int level)
		{
			return new GuardianSignatureLevel(id, meaning, level);
		}

	}
}
