/*
 * Numbers each combination of a Rheology or Thermal family with three Single/Multiple positions,
 * giving 16 slots. It also holds the slot count, the Thermal offset and names that omit the
 * family.
 */
namespace CalroVex.CommonComponents.Graph.Curves
{
	public enum GraphCurveContentType
	{
		/// <summary>
		/// In the low three bits, a set bit marks a Single position: first 0x4, second 0x2, third
		/// 0x1. So SingleMultipleSingle is 0x5 and all Multiple is 0.
		/// </summary>
		RheologySingleSingleSingle = 0x7,
		RheologySingleSingleMultiple = 0x6,
		RheologySingleMultipleSingle = 0x5,
		RheologySingleMultipleMultiple = 0x4,
		RheologyMultipleSingleSingle = 0x3,
		RheologyMultipleSingleMultiple = 0x2,
		RheologyMultipleMultipleSingle = 0x1,
		RheologyMultipleMultipleMultiple = 0x0,
		/// <summary>
		/// Each Thermal value adds ThermalOffset 0x8 to its Rheology value: 15 is 0x7 | 0x8, and
		/// ThermalSingleMultipleSingle is 0x5 | 0x8 = 13.
		/// </summary>
		ThermalSingleSingleSingle = 15,
		ThermalSingleSingleMultiple = 0x6 | 0x8,
		ThermalSingleMultipleSingle = 0x5 | 0x8,
		ThermalSingleMultipleMultiple = 0x4 | 0x8,
		ThermalMultipleSingleSingle = 0x3 | 0x8,
		ThermalMultipleSingleMultiple = 0x2 | 0x8,
		ThermalMultipleMultipleSingle = 0x1 | 0x8,
		ThermalMultipleMultipleMultiple = 0x8,
		EntryCount = 0x8 + 0x8,
		ThermalOffset = 0x8,
		SingleSingleSingle = 0x7,
		SingleSingleMultiple = 0x6,
		SingleMultipleSingle = 0x5,
		SingleMultipleMultiple = 0x4,
		MultipleSingleSingle = 0x3,
		MultipleSingleMultiple = 0x2,
		MultipleMultipleSingle = 0x1,
		MultipleMultipleMultiple = 0x0
	}
}
