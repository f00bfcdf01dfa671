using CalroVex.ThermalCommon;

namespace CalroVex.Mercury.SDTUI
{
	/// <summary>
	/// Object type ids of the Mercury SDT calibration documents; each equals the ObjectTypeId its
	/// calibration tab settings store.
	/// </summary>
	public static class StandardObjectType
	{
		public const short CALIBRATION_LOW_FORCE_WEIGHT = (short)ObjectTypeIds.SdtWeightCalibrationViewSettings;
		public const short CALIBRATION_HIGH_FORCE_BASELINE = (short)ObjectTypeIds.SdtBaselineCalibrationViewSettings;
		public const short CALIBRATION_HEAT_FLOW = (short)ObjectTypeIds.SdtHeatFlowCalibrationViewSettings;
		public const short CALIBRATION_TEMPERATURE_KCELL = (short)ObjectTypeIds.SdtTempKcellCalibrationViewSettings;
		public const short CALIBRATION_HEAT_CAPACITY = (short)ObjectTypeIds.SdtHeatCapacityViewSettings;
	}
}
