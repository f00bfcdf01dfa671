/*
 * Three choices: AllowMultiple, AllowOnePerFile and AllowOnePerZone. AllowMultiple is 0 and so is
 * the default.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
	public enum ModelAllowOneOptions
	{
		AllowMultiple,
		AllowOnePerFile,
		AllowOnePerZone,
	}
}
