/*
 * Two kinetics enums whose explicit values fix each number, so reordering the members would not
 * change them.
 */
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
	public enum KineticsConversionType{ IsoTemp = 0, IsoTempRange = 1, IsoConv = 2, IsoConvRange = 3 };
	public enum KineticsTempType{ PeakMax = 0, Onset = 1, Conversion = 2 };
}
