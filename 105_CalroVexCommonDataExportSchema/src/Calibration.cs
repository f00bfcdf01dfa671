using Immutable2;
using System;

namespace CalroVex.Common.DataExportSchema
{


/// <summary>
/// ID: <code>Calibration</code>
/// <br/>Description: Stores calibration information.
/// </summary>
    public static class Calibration
    {
        /// <summary>
        /// Namespace name: <code>Calibration</code>
        /// </summary>
        public const string Namespace = "Calibration";

        /// <summary>
        /// Field name: <code>Name</code>
        /// </summary>
        /// <remarks>Name of this calibration</remarks>
        public static readonly IField<string> Name = new Field<string>(Keyword.Intern("Calibration", "Name"));

        /// <summary>
        /// Field name: <code>Timestamp</code>
        /// </summary>
        /// <remarks>Time of this calibration</remarks>
        public static readonly IField<DateTime> Timestamp = new Field<DateTime>(Keyword.Intern("Calibration", "Timestamp"));

        /// <summary>
        /// Field name: <code>Description</code>
        /// </summary>
        /// <remarks>Description of this calibration</remarks>
        public static readonly IField<string> Description = new Field<string>(Keyword.Intern("Calibration", "Description"));

        /// <summary>
        /// Field name: <code>T0Bias</code>
        /// </summary>
        /// <remarks>Temperature Calibration: Delta T0 bias.  Adds a fixed temperature bias.</remarks>
        public static readonly IField<float> T0Bias = new Field<float>(Keyword.Intern("Calibration", "T0Bias"));

        /// <summary>
        /// Field name: <code>HeaterBias</code>
        /// </summary>
        public static readonly IField<float> HeaterBias = new Field<float>(Keyword.Intern("Calibration", "HeaterBias"));

        /// <summary>
        /// Field name: <code>FlangeBias</code>
        /// </summary>
        public static readonly IField<float> FlangeBias = new Field<float>(Keyword.Intern("Calibration", "FlangeBias"));

        /// <summary>
        /// Field name: <code>DeltaTBias</code>
        /// </summary>
        public static readonly IField<float> DeltaTBias = new Field<float>(Keyword.Intern("Calibration", "DeltaTBias"));

        /// <summary>
        /// Field name: <code>DeltaTSlope</code>
        /// </summary>
        public static readonly IField<float> DeltaTSlope = new Field<float>(Keyword.Intern("Calibration", "DeltaTSlope"));

        /// <summary>
        /// Field name: <code>DeltaTOffset</code>
        /// </summary>
        public static readonly IField<float> DeltaTOffset = new Field<float>(Keyword.Intern("Calibration", "DeltaTOffset"));

        /// <summary>
        /// Field name: <code>DeltaT0Bias</code>
        /// </summary>
        public static readonly IField<float> DeltaT0Bias = new Field<float>(Keyword.Intern("Calibration", "DeltaT0Bias"));

        /// <summary>
        /// Field name: <code>DeltaT0Slope</code>
        /// </summary>
        public static readonly IField<float> DeltaT0Slope = new Field<float>(Keyword.Intern("Calibration", "DeltaT0Slope"));

        /// <summary>
        /// Field name: <code>PressureBias</code>
        /// </summary>
        public static readonly IField<float> PressureBias = new Field<float>(Keyword.Intern("Calibration", "PressureBias"));

        /// <summary>
        /// Field name: <code>DeltaT0RBias</code>
        /// </summary>
        public static readonly IField<float> DeltaT0RBias = new Field<float>(Keyword.Intern("Calibration", "DeltaT0RBias"));

        /// <summary>
        /// Field name: <code>GasType</code>
        /// </summary>
        public static readonly IField<string> GasType = new Field<string>(Keyword.Intern("Calibration", "GasType"));

        /// <summary>
        /// Field name: <code>PanType</code>
        /// </summary>
        public static readonly IField<string> PanType = new Field<string>(Keyword.Intern("Calibration", "PanType"));

        /// <summary>
        /// Field name: <code>DeltaT0InitialTemperature</code>
        /// </summary>
        public static readonly IField<float> DeltaT0InitialTemperature = new Field<float>(Keyword.Intern("Calibration", "DeltaT0InitialTemperature"));

        /// <summary>
        /// Field name: <code>DeltaT0Offset</code>
        /// </summary>
        public static readonly IField<float> DeltaT0Offset = new Field<float>(Keyword.Intern("Calibration", "DeltaT0Offset"));

        /// <summary>
        /// Field name: <code>DeltaT0RInitialTemperature</code>
        /// </summary>
        public static readonly IField<float> DeltaT0RInitialTemperature = new Field<float>(Keyword.Intern("Calibration", "DeltaT0RInitialTemperature"));

        /// <summary>
        /// Field name: <code>DeltaT0ROffset</code>
        /// </summary>
        public static readonly IField<float> DeltaT0ROffset = new Field<float>(Keyword.Intern("Calibration", "DeltaT0ROffset"));

        /// <summary>
        /// Field name: <code>DeltaT0RSlope</code>
        /// </summary>
        public static readonly IField<float> DeltaT0RSlope = new Field<float>(Keyword.Intern("Calibration", "DeltaT0RSlope"));

        /// <summary>
        /// Synthetic table keyword: <code>T0TemperatureTable</code>
        /// </summary>
        public static readonly Keyword T0TemperatureTable = Keyword.Intern("Calibration", "T0TemperatureTable");

        /// <summary>
        /// Synthetic table keyword: <code>TemperatureTable</code>
        /// </summary>
        public static readonly Keyword TemperatureTable = Keyword.Intern("Calibration", "TemperatureTable");

        /// <summary>
        /// Synthetic table keyword: <code>SampleTemperatureTable</code>
        /// </summary>
        public static readonly Keyword SampleTemperatureTable = Keyword.Intern("Calibration", "SampleTemperatureTable");

        /// <summary>
        /// Synthetic table keyword: <code>KCellPointXTable</code>
        /// </summary>
        public static readonly Keyword KCellPointXTable = Keyword.Intern("Calibration", "KCellPointXTable");

        /// <summary>
        /// Field name: <code>VerificationCriteriaTemperature</code>
        /// </summary>
        public static readonly IField<float> VerificationCriteriaTemperature = new Field<float>(Keyword.Intern("Calibration", "VerificationCriteriaTemperature"));

        /// <summary>
        /// Field name: <code>VerificationCriteriaEnthalpy</code>
        /// </summary>
        public static readonly IField<float> VerificationCriteriaEnthalpy = new Field<float>(Keyword.Intern("Calibration", "VerificationCriteriaEnthalpy"));

        /// <summary>
        /// Synthetic table keyword: <code>HeatCapacityTable</code>
        /// </summary>
        public static readonly Keyword HeatCapacityTable = Keyword.Intern("Calibration", "HeatCapacityTable");

        /// <summary>
        /// Field name: <code>Slope</code>
        /// </summary>
        public static readonly IField<double> Slope = new Field<double>(Keyword.Intern("Calibration", "Slope"));

        /// <summary>
        /// Field name: <code>Offset</code>
        /// </summary>
        public static readonly IField<double> Offset = new Field<double>(Keyword.Intern("Calibration", "Offset"));

        /// <summary>
        /// Field name: <code>QuadraticA</code>
        /// </summary>
        public static readonly IField<float> QuadraticA = new Field<float>(Keyword.Intern("Calibration", "QuadraticA"));

        /// <summary>
        /// Field name: <code>QuadraticB</code>
        /// </summary>
        public static readonly IField<float> QuadraticB = new Field<float>(Keyword.Intern("Calibration", "QuadraticB"));

        /// <summary>
        /// Field name: <code>QuadraticC</code>
        /// </summary>
        public static readonly IField<float> QuadraticC = new Field<float>(Keyword.Intern("Calibration", "QuadraticC"));

        /// <summary>
        /// Field name: <code>InitialTemperature</code>
        /// </summary>
        public static readonly IField<float> InitialTemperature = new Field<float>(Keyword.Intern("Calibration", "InitialTemperature"));

        /// <summary>
        /// Field name: <code>CorrectionMode</code>
        /// </summary>
        public static readonly IField<string> CorrectionMode = new Field<string>(Keyword.Intern("Calibration", "CorrectionMode"));

        /// <summary>
        /// Field name: <code>KCellT4P</code>
        /// </summary>
        public static readonly IField<float> KCellT4P = new Field<float>(Keyword.Intern("Calibration", "KCellT4P"));

        /// <summary>
        /// Field name: <code>OnsetSlope</code>
        /// </summary>
        public static readonly IField<float> OnsetSlope = new Field<float>(Keyword.Intern("Calibration", "OnsetSlope"));

        /// <summary>
        /// Field name: <code>KCellT4</code>
        /// </summary>
        public static readonly IField<float> KCellT4 = new Field<float>(Keyword.Intern("Calibration", "KCellT4"));

        /// <summary>
        /// Field name: <code>KCellT1</code>
        /// </summary>
        public static readonly IField<float> KCellT1 = new Field<float>(Keyword.Intern("Calibration", "KCellT1"));

        /// <summary>
        /// Field name: <code>PanNumber</code>
        /// </summary>
        public static readonly IField<int> PanNumber = new Field<int>(Keyword.Intern("Calibration", "PanNumber"));

        /// <summary>
        /// Field name: <code>EmptyPanWeight</code>
        /// </summary>
        public static readonly IField<double> EmptyPanWeight = new Field<double>(Keyword.Intern("Calibration", "EmptyPanWeight"));

        /// <summary>
        /// Field name: <code>LowReferenceWeightPanNumber</code>
        /// </summary>
        public static readonly IField<int> LowReferenceWeightPanNumber = new Field<int>(Keyword.Intern("Calibration", "LowReferenceWeightPanNumber"));

        /// <summary>
        /// Field name: <code>LowReferenceWeight</code>
        /// </summary>
        public static readonly IField<double> LowReferenceWeight = new Field<double>(Keyword.Intern("Calibration", "LowReferenceWeight"));

        /// <summary>
        /// Field name: <code>HighReferenceWeightPanNumber</code>
        /// </summary>
        public static readonly IField<int> HighReferenceWeightPanNumber = new Field<int>(Keyword.Intern("Calibration", "HighReferenceWeightPanNumber"));

        /// <summary>
        /// Field name: <code>HighReferenceWeight</code>
        /// </summary>
        public static readonly IField<double> HighReferenceWeight = new Field<double>(Keyword.Intern("Calibration", "HighReferenceWeight"));

        /// <summary>
        /// Field name: <code>LowGainMeterReading</code>
        /// </summary>
        public static readonly IField<double> LowGainMeterReading = new Field<double>(Keyword.Intern("Calibration", "LowGainMeterReading"));

        /// <summary>
        /// Field name: <code>HighGainMeterReading</code>
        /// </summary>
        public static readonly IField<double> HighGainMeterReading = new Field<double>(Keyword.Intern("Calibration", "HighGainMeterReading"));

        /// <summary>
        /// Field name: <code>LowMeterOffset</code>
        /// </summary>
        public static readonly IField<double> LowMeterOffset = new Field<double>(Keyword.Intern("Calibration", "LowMeterOffset"));

        /// <summary>
        /// Field name: <code>HighMeterOffset</code>
        /// </summary>
        public static readonly IField<double> HighMeterOffset = new Field<double>(Keyword.Intern("Calibration", "HighMeterOffset"));

        /// <summary>
        /// Field name: <code>MeasuredTemperature</code>
        /// </summary>
        public static readonly IField<float> MeasuredTemperature = new Field<float>(Keyword.Intern("Calibration", "MeasuredTemperature"));

        /// <summary>
        /// Field name: <code>CorrectTemperature</code>
        /// </summary>
        public static readonly IField<float> CorrectTemperature = new Field<float>(Keyword.Intern("Calibration", "CorrectTemperature"));

        /// <summary>
        /// Field name: <code>Baseline</code>
        /// </summary>
        public static readonly IField<double> Baseline = new Field<double>(Keyword.Intern("Calibration", "Baseline"));

        /// <summary>
        /// Synthetic table keyword: <code>DeltaTBaselineTable</code>
        /// </summary>
        public static readonly Keyword DeltaTBaselineTable = Keyword.Intern("Calibration", "DeltaTBaselineTable");

        /// <summary>
        /// Field name: <code>ReferenceBeamWeight</code>
        /// </summary>
        public static readonly IField<float> ReferenceBeamWeight = new Field<float>(Keyword.Intern("Calibration", "ReferenceBeamWeight"));

        /// <summary>
        /// Field name: <code>ReferenceBeamWeightAt200C</code>
        /// </summary>
        public static readonly IField<float> ReferenceBeamWeightAt200C = new Field<float>(Keyword.Intern("Calibration", "ReferenceBeamWeightAt200C"));

        /// <summary>
        /// Field name: <code>ReferenceBeamGain</code>
        /// </summary>
        public static readonly IField<float> ReferenceBeamGain = new Field<float>(Keyword.Intern("Calibration", "ReferenceBeamGain"));

        /// <summary>
        /// Field name: <code>SampleBeamWeight</code>
        /// </summary>
        public static readonly IField<float> SampleBeamWeight = new Field<float>(Keyword.Intern("Calibration", "SampleBeamWeight"));

        /// <summary>
        /// Field name: <code>SampleBeamWeightAt200C</code>
        /// </summary>
        public static readonly IField<float> SampleBeamWeightAt200C = new Field<float>(Keyword.Intern("Calibration", "SampleBeamWeightAt200C"));

        /// <summary>
        /// Field name: <code>SampleBeamGain</code>
        /// </summary>
        public static readonly IField<float> SampleBeamGain = new Field<float>(Keyword.Intern("Calibration", "SampleBeamGain"));

        /// <summary>
        /// Field name: <code>WeightRatio</code>
        /// </summary>
        public static readonly IField<float> WeightRatio = new Field<float>(Keyword.Intern("Calibration", "WeightRatio"));

        /// <summary>
        /// Field name: <code>ReferenceWeight</code>
        /// </summary>
        public static readonly IField<float> ReferenceWeight = new Field<float>(Keyword.Intern("Calibration", "ReferenceWeight"));

        /// <summary>
        /// Field name: <code>SampleWeight</code>
        /// </summary>
        public static readonly IField<float> SampleWeight = new Field<float>(Keyword.Intern("Calibration", "SampleWeight"));

        /// <summary>
        /// Synthetic table keyword: <code>HeatFlowTable</code>
        /// </summary>
        public static readonly Keyword HeatFlowTable = Keyword.Intern("Calibration", "HeatFlowTable");

        /// <summary>
        /// Synthetic table keyword: <code>DualWeightTemperatureTable</code>
        /// </summary>
        public static readonly Keyword DualWeightTemperatureTable = Keyword.Intern("Calibration", "DualWeightTemperatureTable");

        /// <summary>
        /// Synthetic table keyword: <code>DualDeltaTTemperatureTable</code>
        /// </summary>
        public static readonly Keyword DualDeltaTTemperatureTable = Keyword.Intern("Calibration", "DualDeltaTTemperatureTable");

        /// <summary>
        /// Synthetic table keyword: <code>CellConstantTemperatureTable</code>
        /// </summary>
        public static readonly Keyword CellConstantTemperatureTable = Keyword.Intern("Calibration", "CellConstantTemperatureTable");

        /// <summary>
        /// Field name: <code>CalibrationFactor</code>
        /// </summary>
        public static readonly IField<double> CalibrationFactor = new Field<double>(Keyword.Intern("Calibration", "CalibrationFactor"));

        /// <summary>
        /// Field name: <code>ProbeType</code>
        /// </summary>
        public static readonly IField<string> ProbeType = new Field<string>(Keyword.Intern("Calibration", "ProbeType"));

        /// <summary>
        /// Field name: <code>ProbeCompliance</code>
        /// </summary>
        public static readonly IField<double> ProbeCompliance = new Field<double>(Keyword.Intern("Calibration", "ProbeCompliance"));

        /// <summary>
        /// Field name: <code>RegressionCoefficient1</code>
        /// </summary>
        public static readonly IField<double> RegressionCoefficient1 = new Field<double>(Keyword.Intern("Calibration", "RegressionCoefficient1"));

        /// <summary>
        /// Field name: <code>RegressionCoefficient2</code>
        /// </summary>
        public static readonly IField<double> RegressionCoefficient2 = new Field<double>(Keyword.Intern("Calibration", "RegressionCoefficient2"));

        /// <summary>
        /// Field name: <code>RegressionCoefficient3</code>
        /// </summary>
        public static readonly IField<double> RegressionCoefficient3 = new Field<double>(Keyword.Intern("Calibration", "RegressionCoefficient3"));

        /// <summary>
        /// Field name: <code>Coefficient1</code>
        /// </summary>
        public static readonly IField<double> Coefficient1 = new Field<double>(Keyword.Intern("Calibration", "Coefficient1"));

        /// <summary>
        /// Field name: <code>Coefficient2</code>
        /// </summary>
        public static readonly IField<double> Coefficient2 = new Field<double>(Keyword.Intern("Calibration", "Coefficient2"));

        /// <summary>
        /// Field name: <code>Coefficient3</code>
        /// </summary>
        public static readonly IField<double> Coefficient3 = new Field<double>(Keyword.Intern("Calibration", "Coefficient3"));

        /// <summary>
        /// Field name: <code>Length1</code>
        /// </summary>
        public static readonly IField<double> Length1 = new Field<double>(Keyword.Intern("Calibration", "Length1"));

        /// <summary>
        /// Field name: <code>Length2</code>
        /// </summary>
        public static readonly IField<double> Length2 = new Field<double>(Keyword.Intern("Calibration", "Length2"));

        /// <summary>
        /// Field name: <code>Length3</code>
        /// </summary>
        public static readonly IField<double> Length3 = new Field<double>(Keyword.Intern("Calibration", "Length3"));

        /// <summary>
        /// Field name: <code>ScaleFactor</code>
        /// </summary>
        public static readonly IField<double> ScaleFactor = new Field<double>(Keyword.Intern("Calibration", "ScaleFactor"));

        /// <summary>
        /// Field name: <code>CTEConstant</code>
        /// </summary>
        public static readonly IField<double> CTEConstant = new Field<double>(Keyword.Intern("Calibration", "CTEConstant"));

        /// <summary>
        /// Field name: <code>Weight1</code>
        /// </summary>
        public static readonly IField<float> Weight1 = new Field<float>(Keyword.Intern("Calibration", "Weight1"));

        /// <summary>
        /// Field name: <code>Weight2</code>
        /// </summary>
        public static readonly IField<float> Weight2 = new Field<float>(Keyword.Intern("Calibration", "Weight2"));

        /// <summary>
        /// Field name: <code>Weight3</code>
        /// </summary>
        public static readonly IField<float> Weight3 = new Field<float>(Keyword.Intern("Calibration", "Weight3"));

        /// <summary>
        /// Field name: <code>Force1</code>
        /// </summary>
        public static readonly IField<double> Force1 = new Field<double>(Keyword.Intern("Calibration", "Force1"));

        /// <summary>
        /// Field name: <code>Force2</code>
        /// </summary>
        public static readonly IField<double> Force2 = new Field<double>(Keyword.Intern("Calibration", "Force2"));

        /// <summary>
        /// Field name: <code>Force3</code>
        /// </summary>
        public static readonly IField<double> Force3 = new Field<double>(Keyword.Intern("Calibration", "Force3"));

        /// <summary>
        /// Field name: <code>A1</code>
        /// </summary>
        public static readonly IField<double> A1 = new Field<double>(Keyword.Intern("Calibration", "A1"));

        /// <summary>
        /// Field name: <code>A2</code>
        /// </summary>
        public static readonly IField<double> A2 = new Field<double>(Keyword.Intern("Calibration", "A2"));

        /// <summary>
        /// Field name: <code>A3</code>
        /// </summary>
        public static readonly IField<double> A3 = new Field<double>(Keyword.Intern("Calibration", "A3"));

        /// <summary>
        /// Field name: <code>SlopeLow</code>
        /// </summary>
        public static readonly IField<double> SlopeLow = new Field<double>(Keyword.Intern("Calibration", "SlopeLow"));

        /// <summary>
        /// Field name: <code>SlopeHigh</code>
        /// </summary>
        public static readonly IField<double> SlopeHigh = new Field<double>(Keyword.Intern("Calibration", "SlopeHigh"));

        /// <summary>
        /// Field name: <code>OffsetLow</code>
        /// </summary>
        public static readonly IField<double> OffsetLow = new Field<double>(Keyword.Intern("Calibration", "OffsetLow"));

        /// <summary>
        /// Field name: <code>OffsetHigh</code>
        /// </summary>
        public static readonly IField<double> OffsetHigh = new Field<double>(Keyword.Intern("Calibration", "OffsetHigh"));

        /// <summary>
        /// Field name: <code>AutoCellConstant</code>
        /// </summary>
        public static readonly IField<double> AutoCellConstant = new Field<double>(Keyword.Intern("Calibration", "AutoCellConstant"));

        /// <summary>
        /// Field name: <code>ObservedTemperature</code>
        /// </summary>
        public static readonly IField<float> ObservedTemperature = new Field<float>(Keyword.Intern("Calibration", "ObservedTemperature"));

        /// <summary>
        /// Field name: <code>FurnaceTemperatureCorrection</code>
        /// </summary>
        public static readonly IField<float> FurnaceTemperatureCorrection = new Field<float>(Keyword.Intern("Calibration", "FurnaceTemperatureCorrection"));

        /// <summary>
        /// Field name: <code>HeaterTemperatureCorrection</code>
        /// </summary>
        public static readonly IField<float> HeaterTemperatureCorrection = new Field<float>(Keyword.Intern("Calibration", "HeaterTemperatureCorrection"));

        /// <summary>
        /// Field name: <code>SampleTemperatureCorrection</code>
        /// </summary>
        public static readonly IField<float> SampleTemperatureCorrection = new Field<float>(Keyword.Intern("Calibration", "SampleTemperatureCorrection"));

        /// <summary>
        /// Field name: <code>ToolMass</code>
        /// </summary>
        public static readonly IField<double> ToolMass = new Field<double>(Keyword.Intern("Calibration", "ToolMass"));

        /// <summary>
        /// Field name: <code>ToolCompliance</code>
        /// </summary>
        public static readonly IField<double> ToolCompliance = new Field<double>(Keyword.Intern("Calibration", "ToolCompliance"));

        /// <summary>
        /// Field name: <code>InertiaPhaseResidual</code>
        /// </summary>
        public static readonly IField<double> InertiaPhaseResidual = new Field<double>(Keyword.Intern("Calibration", "InertiaPhaseResidual"));

        /// <summary>
        /// Field name: <code>InertiaPhaseRSqr</code>
        /// </summary>
        public static readonly IField<double> InertiaPhaseRSqr = new Field<double>(Keyword.Intern("Calibration", "InertiaPhaseRSqr"));

        /// <summary>
        /// Field name: <code>InertiaPhaseMaxDev</code>
        /// </summary>
        public static readonly IField<double> InertiaPhaseMaxDev = new Field<double>(Keyword.Intern("Calibration", "InertiaPhaseMaxDev"));

        /// <summary>
        /// Field name: <code>PhaseCalResidual</code>
        /// </summary>
        public static readonly IField<double> PhaseCalResidual = new Field<double>(Keyword.Intern("Calibration", "PhaseCalResidual"));

        /// <summary>
        /// Field name: <code>PhaseCalRSqr</code>
        /// </summary>
        public static readonly IField<double> PhaseCalRSqr = new Field<double>(Keyword.Intern("Calibration", "PhaseCalRSqr"));

        /// <summary>
        /// Field name: <code>PhaseCalMaxDev</code>
        /// </summary>
        public static readonly IField<double> PhaseCalMaxDev = new Field<double>(Keyword.Intern("Calibration", "PhaseCalMaxDev"));

        /// <summary>
        /// Field name: <code>PhaseCalStiffness</code>
        /// </summary>
        public static readonly IField<double> PhaseCalStiffness = new Field<double>(Keyword.Intern("Calibration", "PhaseCalStiffness"));

        /// <summary>
        /// Returns a dictionary, mapping from a table-valued field
        /// name (in this namespace) to its keyword namespace.
        /// </summary>
        public static readonly IImmutableDictionary TableElementNamespaceByTableKeyword =
            ImmutableDictionary.Create(
                T0TemperatureTable, "TemperatureTableEntry",
                SampleTemperatureTable, "TemperatureTableEntry",
                TemperatureTable, "TemperatureTableEntry",
                KCellPointXTable, "KCellPointXTableEntry",
                HeatCapacityTable, "HeatCapacityTableEntry",
                DeltaTBaselineTable, "DeltaTBaselineTableEntry",
                HeatFlowTable, "HeatFlowTableEntry",
                DualWeightTemperatureTable, "DualWeightTemperatureTableEntry",
                DualDeltaTTemperatureTable, "DualDeltaTTemperatureTableEntry",
                CellConstantTemperatureTable, "CellConstantTemperatureTableEntry");
        }}
