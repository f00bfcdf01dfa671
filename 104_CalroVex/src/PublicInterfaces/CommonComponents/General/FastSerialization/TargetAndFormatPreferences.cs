namespace CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization
{
	/// <summary>
	/// Target formats chosen for a kind of stored field.
	/// </summary>
	public static class TargetAndFormatPreferences
	{
		/// <summary>
		/// Fields kept in the results database: written to every format.
		/// </summary>
		public const TargetFormatFlags ForDatabase = TargetFormatFlags.All;
	}
}
