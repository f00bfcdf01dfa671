using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
	/// <summary>
	/// Sets how many instances of a model may exist: any number, one per file, or one per zone.
	/// </summary>
	public enum ModelAllowOneOptions
	{
		AllowMultiple,
		AllowOnePerFile,
		AllowOnePerZone,
		// Members the main program's callers use (issue 33).
		OneOnly = 1000,
		OneOnlyPerZone = 1001,
	}
}
