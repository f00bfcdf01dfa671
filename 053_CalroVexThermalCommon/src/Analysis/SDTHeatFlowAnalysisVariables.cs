using System;
using System.Diagnostics.CodeAnalysis;

namespace CalroVex.ThermalCommon.Analysis
{
	/// <summary>
	/// User can change these means they can be exposed to the user.
	/// </summary>
	public static class SDTHeatFlowAnalysisVariables
	{
		/// <summary>
		/// previously was normalized temp
		/// uncalibrated now
		/// </summary>
		public static readonly Guid TemperatureVariable = ThermalVariableConstants.SampleTempRawC;

		/// <summary>
		/// not changed
		/// </summary>
		public static readonly Guid DeltaTVariable = ThermalVariableConstants.IdBaselineDeltaT_uV_NoExo;	

		/// <summary>
		/// previous = SdtKCapDivByCurve
		/// </summary>
		public static readonly Guid Ecurve = ThermalVariableConstants.MercurySDT_HeatFlowCalibration_ECurve;
	}

	/// <summary>
	/// Signal ids for SDT weight calibration; each field maps a stable name onto a thermal variable
	/// constant.
	/// </summary>
	public static class SDTWeightCalAnalysisVariables
	{
		/// <summary>
		/// not changed
		/// </summary>
		public static readonly Guid TemperatureVariable = ThermalVariableConstants.SampleTempRawC;

		/// <summary>
		/// not changed
		/// </summary>
		public static readonly Guid SampleWeightVariable = ThermalVariableConstants.SampleWeightRawMV;

		/// <summary>
		/// not changed
		/// </summary>
		public static readonly Guid RefWeightVariable = ThermalVariableConstants.ReferenceWeightRawMV;

		/// <summary>
		/// previously was RefTemp
		/// </summary>
		public static readonly Guid UncalibratedReferenceTemperature = ThermalVariableConstants.RefTempRawC;

		/// <summary>
		/// previously was TempDiff
		/// </summary>
		public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.DeltaTExoUnc_uV;
	}

	/// <summary>
	/// Signal ids for SDT baseline calibration; they share the same raw reference temperature and
	/// uncalibrated delta-T as the weight set.
	/// </summary>
	public static class SDTBaselineAnalysisVariables
	{
		/// <summary>
		/// previously was RefTemp
		/// </summary>
		public static readonly Guid UncalibratedReferenceTemperature = ThermalVariableConstants.RefTempRawC;

		/// <summary>
		/// previously was TempDiff
		/// </summary>
		public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.DeltaTExoUnc_uV;
	}

	/// <summary>
	/// Signal ids for SDT temperature calibration; both an uncalibrated raw temperature and the
	/// common calibrated Temperature id are exposed.
	/// </summary>
	public static class SDTTempCalAnalysisVariables
	{
		/// <summary>
		/// previously was SampleTemperature
		/// </summary>
		public static readonly Guid UncalibratedTemperature = ThermalVariableConstants.SampleTempRawC;

		/// <summary>
		/// previously SampleTemperature
		/// </summary>
		public static readonly Guid TemperatureVariable = CommonComponents.Variables.VariableConstants.Temperature;


		/// <summary>
		/// previously RawUnCalObservedHeatFlow
		/// </summary>
		public static readonly Guid UncalibratedHeatFlow = ThermalVariableConstants.NormalizedUncalibratedHeatFlowAvg_mW;

		/// <summary>
		/// previously HeatFlowDeltaTC
		/// </summary>
		public static readonly Guid UncalibratedTemperatureDifference = ThermalVariableConstants.HeatFlowDeltaTUV;
	}

	/// <summary>
	/// Signal ids for SDT dual weight analysis, holding both the weight signals and their
	/// uncalibrated counterparts.
	/// </summary>
	public static class SDTDualWeightAnalysisVariables
	{
		/// <summary>
		/// previously was SampleTemperature
		/// </summary>
		public static readonly Guid Temperature = ThermalVariableConstants.SampleTemperature;

		/// <summary>
		/// previously was WeightADual
		/// uncalibrated now
		/// </summary>
		public static readonly Guid WeightA = ThermalVariableConstants.WeightA_MG;

		/// <summary>
		/// previously was WeightBDual
		/// uncalibrated now
		/// </summary>
		public static readonly Guid WeightB = ThermalVariableConstants.WeightB_MG;

        /// <summary>
        /// Uncalibrated sample-side weight, paired with UncalibratedWeightB below.
        /// </summary>
        public static readonly Guid UncalibratedWeightA = ThermalVariableConstants.DualSampleWeightUnc_mg;

        public static readonly Guid UncalibratedWeightB = ThermalVariableConstants.DualReferenceWeightUnc_mg;
    }

	/// <summary>
	/// Signal ids for SDT dual delta-T analysis; both delta-T ids point at uncalibrated signals.
	/// </summary>
	public static class SDTDualDeltaTAnalysisVariables
	{
		/// <summary>
		/// previously was SampleTemperature
		/// </summary>
		public static readonly Guid Temperature = ThermalVariableConstants.SampleTemperature;

		/// <summary>
		/// previously was DeltaTADual
		/// uncalibratednow
		/// </summary>
		public static readonly Guid DeltaTA = ThermalVariableConstants.DualSampleDeltaTUnc_C;

		/// <summary>
		/// previously was DeltaTBDual
		/// uncalibratednow
		/// </summary>
		public static readonly Guid DeltaTB = ThermalVariableConstants.DualReferenceDeltaTUnc_C;
	}

	/// <summary>
	/// Signal ids for SDT heat capacity analysis, with normalized and non-normalized uncalibrated
	/// capacity.
	/// </summary>
	public static class SDTHeatCapAnalysisVariables
	{
		/// <summary>
		/// previously was SampleTemperature
		/// </summary>
		public static readonly Guid Temperature = CommonComponents.Variables.VariableConstants.Temperature;

		/// <summary>
		/// previously was SdtActualCp
		/// </summary>
		public static readonly Guid UncalibratedCapacityNormalized = ThermalVariableConstants.NormalizedModulated_HeatCapacityReversingUncFinal;

		/// <summary>
		/// previously was ActualSdtCp
		/// </summary>
		public static readonly Guid UncalibratedCapacity = ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal;
	}	
}
