/*
 * Declares the ushort codes that identify this package's notifications about loading and saving
 * user-defined variables, variable preferences and results scalars.
 */
namespace CalroVex.CommonComponents.Variables.Properties
{
	/// <summary>Defines all the notification numbers for this package.</summary>
	public class NotificationNumber
	{
		/// <summary>
		/// Codes 14000 to 14006 cover loading user-defined variables: a general failure, then one
		/// code for each specific cause.
		/// </summary>
		public const ushort NotifyLoadUserDefinedVariablesFail = 14000;
		public const ushort NotifyLoadUserDefinedVariablesSecurityException = 14001;
		public const ushort NotifyLoadUserDefinedVariablesUnauthorizedAccess = 14002;
		public const ushort NotifyLoadUserDefinedVariablesDirectoryNotFound = 14003;
		public const ushort NotifyLoadUserDefinedVariablesFileNotFound = 14004;
		public const ushort NotifyLoadUserDefinedVariablesEndOfStream = 14005;
		public const ushort NotifyLoadUserDefinedVariablesPathToolong = 14006;

		/// <summary>
		/// Invalid content, saving, and preference codes follow at 14010 and 14020 to 14023.
		/// </summary>
		public const ushort NotifyLoadUserDefinedVariablesInvalidContent = 14010;
		public const ushort NotifySaveUserDefinedVariablesFail = 14020;
		public const ushort NotifySaveVariablePreferencesFail = 14021;
		public const ushort NotifyLoadVariablePreferenceFail = 14022;
		public const ushort NotifyDefaultVariablePreferencesLoaded = 14023;
		/// <summary>
		/// These two results-scalar codes sit at 11050 and 11051, outside the 14000 block, so a
		/// check for 14000 and above does not include them.
		/// </summary>
		public const ushort NotifyResultsScalarsSaveFailed = 11050;
		public const ushort NotifyResultsScalarsLoadFailed = 11051;

	}
}
