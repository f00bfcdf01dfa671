/*
 * A two-member choice with Heavy as 0 and Light as 1, so Heavy is the default value.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.Common.General.DataExport;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public enum WaxContentType
	{
		Heavy,
		Light
	}
}
