/*
 * Three special area calculations. PercentCrystallinity is 0 and is therefore the default value of
 * a field of this type.
 */
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.Analysis.ThermalTransforms;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;


namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	public enum SpecialAreaCalculationType
	{
		PercentCrystallinity,
		PercentCure,
		HeatPerMole
	}
}
