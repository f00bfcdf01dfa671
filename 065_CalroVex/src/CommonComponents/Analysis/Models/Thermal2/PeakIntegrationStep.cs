/*
 * Integrates one peak of a thermal curve between two baseline endpoints set by X cursors, and
 * derives its area, height, half-height width, maximum, onset and optional split regions.
 * DoAnalysis builds the endpoints and baseline with a linear, sigmoidal or spline routine, then
 * calls CalculateArea for the main results, then the onset, division and special-area steps. The
 * shared fields endPointValues, endPointIndices, baseline and linearTimeStats carry state from one
 * step to the next, so the order of those calls matters. DoDividePeak briefly overwrites the
 * endpoints for each region and restores them afterwards. GenerateTheoreticalCurve and the label
 * logic read only the stored outputs. Secondary and tertiary cursor modes let the user drag the
 * region drops and the running-integral start, and the State setter copies those values back into
 * the input parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MathNet.Numerics.Interpolation;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// Works on a data matrix whose columns are read as 0 = X, 1 = signal Y, 2 = time and 3 =
    /// temperature, as TimeColumn and TemperatureColumn and every matrix access below show. Six X
    /// cursors are used: 0 and 5 are the baseline ends, 1 and 4 are the second points of manual
    /// tangents, and 2 and 3 are the onset cursors.
    /// </summary>
    public class PeakIntegrationStep : WizardStep
    {
		/// <summary>
		/// Input parameter slots. DivideAtValueIndexInput + i is used for i up to MaxRegions - 1,
		/// so slots 11 to 20 hold the divide-at values. That is why the running-integral group
		/// begins at 21.
		/// </summary>
		protected const int BaselineTypeIndexInput = 0;
        protected const int LinearBaselineTypeIndexInput = 1;
        protected const int CalculateOnsetIndexInput = 2;
		protected const int OnsetTypeIndexInput = 3;
        protected const int CalculateOnsetUsingIndexInput = 4;
        protected const int SigmoidalLeftEndpointTypeIndexInput = 5;
        protected const int SigmoidalRightEndpointTypeIndexInput = 6;
        protected const int DividePeakIndexInput = 7;
		protected const int DivideTypeIndexInput = 8;
		protected const int DivideIntoCountIndexInput = 9;
		protected const int DivideByValueIndexInput = 10;
        protected const int DivideAtValueIndexInput = 11;
        /// <summary>
        /// These two slots are instance fields rather than constants. They sit after the
        /// special-area slots 25 and 26, and they hold the split-running-integral switch (27) and
        /// its X position (28).
        /// </summary>
        protected int DivideRunningIntegralIndexInput = 27;
		protected const int ShowRunningIntegralIndexInput = 21;
		protected const int RunningIntegralAsPercentageIndexInput = 22;
		protected const int SpecialAreaCalculationIndexInput = 23;
		protected const int SpecialAreaCalculationTypeIndexInput = 24;
        internal const int SpecialAreaCalculationStandardHeatIndexInput = 25;
        internal const int SpecialAreaCalculationMolecularWeightIndexInput = 26;
        protected int DivideRunningIntegralAtIndexInput = 28;

        /// <summary>
        /// Limit (calculated) parameter slots. X values of the six cursors are at 0 to 5 and their
        /// Y values at 6 to 11, so each Y index is its X index plus XCursorCount.
        /// UpdateParameterVisibility and IsLabelVisible rely on that spacing.
        /// </summary>
        protected const int BaselineEndpointX1IndexCalced = 0;
        protected const int BaselineEndpointX2IndexCalced = 1;

        /// <summary>
        /// Exposes the two baseline cursor slots as the lower and upper integration limits.
        /// </summary>
        public enum PeakIntegrationLimitParams
        {
            LowerLimit = BaselineEndpointX1IndexCalced,
            UpperLimit = BaselineEndpointX2IndexCalced
        }
        protected const int OnsetEndPointX1IndexCalced = 2;
        protected const int OnsetEndPointX2IndexCalced = 3;
        protected const int BaselineEndpointX3IndexCalced = 4;
        protected const int BaselineEndpointX4IndexCalced = 5;
        protected const int BaselineEndpointY1IndexCalced = 6;
        protected const int BaselineEndpointY2IndexCalced = 7;
        protected const int OnsetEndPointY1IndexCalced = 8;
        protected const int OnsetEndPointY2IndexCalced = 9;
        protected const int BaselineEndpointY3IndexCalced = 10;
        protected const int BaselineEndpointY4IndexCalced = 11;
        /// <summary>
        /// Limit slots 12 to 21 hold the secondary-cursor drop positions between regions, one per
        /// possible drop. Slot 22 holds the running-integral split X, which the tertiary cursor
        /// edits.
        /// </summary>
        internal const int DivideAtEndpoint1IndexCalced = 12;
        protected const int DivideRunningIntegralAtIndexCalced = 22;
        /// <summary>
        /// Cursor numbers of the two baseline ends within the six X cursors.
        /// </summary>
        protected const int LeftIndex = 0;
        protected const int RightIndex = 5;
		#region Output parameter
		/// <summary>
		/// Output parameter slots. Each per-region block holds ten consecutive entries, indexed by
		/// region number, and the blocks run from 20 to 89. These are instance fields, so a
		/// subclass can remap them.
		/// </summary>
		protected int baselineSlopeIndexOutput = 0;
		internal int PeakAreaUnsignedIndexOutput = 1;
		internal int PeakAreaNormalizedUnsignedIndexOutput = 2;
		internal int PeakAreaIndexOutput = 3;
        internal int PeakAreaNormalizedIndexOutput = 4;
		protected int peakHeightIndexOutput = 5;
		protected int peakWidthAtHalfHeightIndexOutput = 6;
        protected int peakMaxXIndexOutput = 7;
        protected int peakMaxYIndexOutput = 8;
        protected int peakMaxTimeIndexOutput = 9;
		internal int PeakMaxTemperatureIndexOutput = 10;
		protected int onsetPresentIndexOutput = 11;
		internal int OnsetXIndexOutput = 12;
        protected int onsetYIndexOutput = 13;
        protected int onsetTimeSlopeIndexOutput = 14;
		protected int onsetTemperatureSlopeIndexOutput = 15;
        protected int onsetTimeIndexOutput = 16;
		protected int onsetTemperatureIndexOutput = 17;
		protected int sampleSizeIndexOutput = 18;
		protected int peakDivisionCountIndexOutput = 19;
        protected int peakDivisionLeftIndexOutput = 20; // There are up to 10 left indices, 20 - 29
        protected int peakDivisionRightIndexOutput = 30; // There are up to 10 right indices, 30 - 39
		protected int peakDivisionAreaUnsignedIndexOutput = 40; // There are up to 10 unsigned area indices, 40 - 49
		protected int peakDivisionAreaNormalizedUnsignedIndexOutput = 50; // There are up to 10 normalized unsigned area indices, 50 - 59
		protected int peakDivisionAreaIndexOutput = 60; // There are up to 10 area indices, 60 - 69
		protected int peakDivisionAreaNormalizedIndexOutput = 70; // There are up to 10 normalized area indices, 70 - 79
        protected int peakDivisionAreaPercentageIndexOutput = 80; // There are up to 10 area percentage indices, 80 - 89			
		protected int onsetTemperatureSlopeUnnormalizedIndexOutput = 90;
        protected int specialAreaCalculationPercentCrystallizedIndexOutput = 91;
        protected int specialAreaCalculationPercentCuredIndexOutput = 92;
        protected int specialAreaCalculationHeatPerMoleIndexOutput = 93;
        protected int specialAreaCalculationHeatPerMoleCalIndexOutput = 94;
		protected int dividedIntegralAreaUnsignedIndexOutput = 95;
		protected int dividedIntegralAreaNormalizedUnsignedIndexOutput = 96;
		protected int dividedIntegralAreaIndexOutput = 97;
		protected int dividedIntegralAreaNormalizedIndexOutput = 98;
        #endregion
		/// <summary>
		/// Baseline Y for each data row from endPointIndices[0] to endPointIndices[1] inclusive.
		/// Element 0 belongs to the start row, so every reader subtracts the start index, or the
		/// nonLinearStartIndex it was built with, before indexing.
		/// </summary>
		protected TAVector baseline;
        /// <summary>
        /// Position in OutputData of the curve used to bound shading. It is -1 when
        /// GenerateTheoreticalCurve added no such curve, and GetShading then returns no bounding
        /// curves.
        /// </summary>
        private int _shadingDataOutputIndex = -1;
		/// <summary>
		/// Straight baseline through the two endpoints, with X as abscissa. linearTimeStats is the
		/// same line against time; CalculateArea and the baseline vector use the time version,
		/// while drawing and the peak-height correction use the X version.
		/// </summary>
		protected Statistics linearStats;
        protected Statistics linearTimeStats;
        /// <summary>
        /// Row 0 always holds the endpoint at the lower data row index and row 1 the higher one;
        /// RegisterEndPointValues swaps rows when the cursor order is reversed. Columns are X, Y,
        /// time and temperature.
        /// </summary>
        protected TAMatrix endPointValues = new TAMatrix(2, 4); // start, end; X, Y, time, temperature
        /// <summary>
        /// Matrix row indices bounding the integration span, with [0] never above [1] after
        /// RegisterEndPointValues.
        /// </summary>
        protected int[] endPointIndices = new int[2];
        /// <summary>
        /// Label slot numbers. Region labels start at labelDivision1 when an onset label exists and
        /// at labelDivision1WithoutOnset otherwise, which matches LabelCount.
        /// </summary>
        protected int labelBaseline = 0;
        protected int labelLeftEndPoint = 1;
        protected int labelRightEndPoint = 2;
        protected int labelPeak = 3;
		protected Statistics onsetStats;
        protected int labelOnsetPoint = 4;
        protected int labelDivision1 = 6;
        protected int labelDivision1WithoutOnset = 4;
		/// <summary>
		/// When true, DoOnset also writes the onset X, temperature and slope into the results zone
		/// scalar pool.
		/// </summary>
		protected bool writeScalars = true;
		/// <summary>
		/// Time and X at which the running integral is reset to zero. NaN means the integral runs
		/// from the first point; PrepareRunningIntegral sets both on every analysis.
		/// </summary>
		protected double _integralStartTime;
		protected double _integralStartX;
		/// <summary>
		/// Running integral per baseline point, with NaN before the split point; _integralTotal is
		/// the area after the split, which is used for percentage display.
		/// </summary>
		protected TAVector integral;
		protected double _integralTotal;
		/// <summary>
		/// Area accumulated before the running-integral split time. CalculateArea subtracts it from
		/// each integral value and from the divided-integral outputs.
		/// </summary>
		protected double _integralOffset;
		/// <summary>
		/// Point number of each baseline point, passed with the integral so that the additional
		/// data lines up with the source points.
		/// </summary>
		protected int[] _integralPointIndices;
		/// <summary>
		/// When true, a new, non-deserialized step copies SampleSize into its sample-size output at
		/// initialization.
		/// </summary>
		protected bool rememberSampleSize = true;
        protected CalroVex.CommonComponents.ResultsHandler.IResultsZone resultsZone;
        /// <summary>
        /// When false, no normalized area outputs are written or shown for regions, and the running
        /// integral uses the plain area variable.
        /// </summary>
        protected bool supportsNormalized = true;
        protected bool supportsSpecialArea = true;
		/// <summary>
		/// Signal minus baseline at each point of the span, filled by the main CalculateArea pass
		/// and scanned by FindFirstProminentPeakX.
		/// </summary>
		protected TAVector _peakHeight;
		protected bool isNormalizedHeatFlow;
        /// <summary>
        /// True only after a DoAnalysis run that had more than one data row;
        /// GenerateTheoreticalCurve draws nothing otherwise.
        /// </summary>
        private bool _performed = false;
		protected bool onsetPresent;

        /// <summary>
        /// Region-indexed variable ids, ten per table to match MaxRegions, used by
        /// GetOutputParameterVariableForAddingToAnalysisZone to map each per-region output slot to
        /// its own variable.
        /// </summary>
        private static readonly Guid[] _enthalpyUnsignedIds = new Guid[] { AnalysisVariableConstants.PeakDivisionEnthalpyUnsigned, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped2, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped3, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped4, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped5, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped6, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped7, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped8, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped9, AnalysisVariableConstants.PeakDivisionEnthalpyUnsignedMapped10 };
        private static readonly Guid[] _enthalpyNormalizedIds = new Guid[] { AnalysisVariableConstants.PeakDivisionEnthalpyNormalized, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped2, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped3, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped4, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped5, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped6, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped7, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped8, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped9, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedMapped10 };
        private static readonly Guid[] _enthalpyNormalizedUnsignedIds = new Guid[] { AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsigned, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped2, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped3, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped4, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped5, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped6, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped7, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped8, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped9, AnalysisVariableConstants.PeakDivisionEnthalpyNormalizedUnsignedMapped10 };
        private static readonly Guid[] _enthalpyIds = new Guid[] { AnalysisVariableConstants.PeakDivisionEnthalpy, AnalysisVariableConstants.PeakDivisionEnthalpyMapped2, AnalysisVariableConstants.PeakDivisionEnthalpyMapped3, AnalysisVariableConstants.PeakDivisionEnthalpyMapped4, AnalysisVariableConstants.PeakDivisionEnthalpyMapped5, AnalysisVariableConstants.PeakDivisionEnthalpyMapped6, AnalysisVariableConstants.PeakDivisionEnthalpyMapped7, AnalysisVariableConstants.PeakDivisionEnthalpyMapped8, AnalysisVariableConstants.PeakDivisionEnthalpyMapped9, AnalysisVariableConstants.PeakDivisionEnthalpyMapped10 };
        private static readonly Guid[] _areaPercentageIds = new Guid[] { AnalysisVariableConstants.PeakDivisionAreaPercentage, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped2, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped3, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped4, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped5, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped6, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped7, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped8, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped9, AnalysisVariableConstants.PeakDivisionAreaPercentageMapped10 };

        internal const int MaxRegions = 10;

        /// <summary>
        /// Variables under which each visible drop position is written to the analysis zone,
        /// indexed by drop number.
        /// </summary>
        private Guid[] analysisZoneLimitDivideAtVariables = new Guid[] { AnalysisVariableConstants.PeakDivideAtValue1Mapped, AnalysisVariableConstants.PeakDivideAtValue2Mapped, AnalysisVariableConstants.PeakDivideAtValue3Mapped, AnalysisVariableConstants.PeakDivideAtValue4Mapped, AnalysisVariableConstants.PeakDivideAtValue5Mapped, AnalysisVariableConstants.PeakDivideAtValue6Mapped, AnalysisVariableConstants.PeakDivideAtValue7Mapped, AnalysisVariableConstants.PeakDivideAtValue8Mapped, AnalysisVariableConstants.PeakDivideAtValue9Mapped, AnalysisVariableConstants.PeakDivideAtValue10Mapped };

		/// <summary>
		/// Each option is stored as a double in an input parameter scalar and cast back to its enum
		/// or bool on read. Setting goes through SetParameter, so changes to cursor-relevant
		/// options also raise the cursor-list notification.
		/// </summary>
		public PeakIntegrationBaseline BaselineType { get { return (PeakIntegrationBaseline)InputParameters[BaselineTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, BaselineTypeIndexInput, (double)value); } }
        public PeakIntegrationSigmoidalBaselineEndpoint SigmoidalLeftEndpointType { get { return (PeakIntegrationSigmoidalBaselineEndpoint)InputParameters[SigmoidalLeftEndpointTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, SigmoidalLeftEndpointTypeIndexInput, (double)value); } }
        public PeakIntegrationSigmoidalBaselineEndpoint SigmoidalRightEndpointType { get { return (PeakIntegrationSigmoidalBaselineEndpoint)InputParameters[SigmoidalRightEndpointTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, SigmoidalRightEndpointTypeIndexInput, (double)value); } }
		public PeakIntegrationLinearBaseline LinearBaselineType { get { return (PeakIntegrationLinearBaseline)InputParameters[LinearBaselineTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, LinearBaselineTypeIndexInput, (double)value); } }
		public bool CalculateOnset { get { return InputParameters[CalculateOnsetIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, CalculateOnsetIndexInput, value ? 1 : 0); } }
		public TangentType OnsetType { get { return (TangentType)InputParameters[OnsetTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, OnsetTypeIndexInput, (double)value); } }
        public PeakIntegrationCalculateOnsetUsing CalculateOnsetUsing { get { return (PeakIntegrationCalculateOnsetUsing)InputParameters[CalculateOnsetUsingIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, CalculateOnsetUsingIndexInput, (double)value); } }
		public bool DividePeak { get { return InputParameters[DividePeakIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, DividePeakIndexInput, value ? 1 : 0); } }
		public PeakIntegrationDivideType DivideType { get { return (PeakIntegrationDivideType)InputParameters[DivideTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, DivideTypeIndexInput, (double)value); } }
		public int DivideIntoCount { get { return InputParameters[DivideIntoCountIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, DivideIntoCountIndexInput, value); } }
		public double DivideByValue { get { return InputParameters[DivideByValueIndexInput].Scalar.GetDouble(); } set { SetParameter(AnalysisParameterType.InputValue, DivideByValueIndexInput, value); } }
        /// <summary>
        /// The region count lives in an output parameter, so it persists with the results and can
        /// be read in states where no division is recomputed.
        /// </summary>
        public int DivisionCount { get { return (int)OutputParameters[peakDivisionCountIndexOutput].Value; } protected set { SetParameter(AnalysisParameterType.OutputValue, peakDivisionCountIndexOutput, value); } }

        /// <summary>
        /// Lists the cursors shown for the current baseline and onset options; it is empty while
        /// data is being selected. Example: a linear ManualTangentFromLeft baseline gives 0, 1 and
        /// 5, and a ManualTangent onset adds 2 and 3, giving 0, 1, 2, 3, 5 after sorting.
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                List<int> visible = new List<int>();

                if (State != AnalysisStepState.SelectingData)
                {
                    if (BaselineType == PeakIntegrationBaseline.Linear)
                    {
                        switch (LinearBaselineType)
                        {
                            case PeakIntegrationLinearBaseline.DoublePoint:
                            case PeakIntegrationLinearBaseline.HorizontalFromLeft:
                            case PeakIntegrationLinearBaseline.TangentFromLeft:
                            case PeakIntegrationLinearBaseline.HorizontalFromRight:
                            case PeakIntegrationLinearBaseline.TangentFromRight:
                                visible.Add(0);
                                visible.Add(5);
                                break;
                            case PeakIntegrationLinearBaseline.ManualTangentFromLeft:
                                visible.Add(0);
                                visible.Add(1);
                                visible.Add(5);
                                break;
                            case PeakIntegrationLinearBaseline.ManualTangentFromRight:
                                visible.Add(0);
                                visible.Add(4);
                                visible.Add(5);
                                break;
                        }
                    }
                    else if (BaselineType == PeakIntegrationBaseline.Sigmoidal)
                    {
                        PeakIntegrationSigmoidalBaselineEndpoint leftEndpoint = SigmoidalLeftEndpointType;
                        switch (leftEndpoint)
                        {
                            case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                            case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                                visible.Add(0);
                                break;
                            case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
                                visible.Add(0);
                                visible.Add(1);
                                break;
                        }

                        PeakIntegrationSigmoidalBaselineEndpoint rightEndpoint = SigmoidalRightEndpointType;
                        switch (rightEndpoint)
                        {
                            case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                            case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                                visible.Add(5);
                                break;
                            case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
                                visible.Add(4);
                                visible.Add(5);
                                break;
                        }
                    }
                    else
                    {
                        visible.Add(0);
                        visible.Add(5);
                    }

                    if (CalculateOnset)
                    {
                        if (OnsetType == TangentType.Tangent)
                        {
                            visible.Add(2);
                        }
                        else if (OnsetType == TangentType.ManualTangent)
                        {
                            visible.Add(2);
                            visible.Add(3);
                        }
                    }

                    // sort the visible
                    visible.Sort();
                }

                return visible;
            }
        }

        public bool DivideRunningIntegral { get { return InputParameters[DivideRunningIntegralIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, DivideRunningIntegralIndexInput, value ? 1 : 0); } }

        /// <summary>
        /// Differs from the visible list: for one-sided linear baselines only the anchored end is
        /// draggable, because the far end is found by extrapolation. Nothing is draggable while
        /// selecting data or in any finished state.
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                List<int> enabled = new List<int>();

                if (State != AnalysisStepState.SelectingData &&
                    State != AnalysisStepState.Finished &&
                    State != AnalysisStepState.FinishedAndSecondaryAdjusting &&
                    State != AnalysisStepState.FinishedAndTertiaryAdjusting)
                {
                    if (BaselineType == PeakIntegrationBaseline.Linear)
                    {
                        switch (LinearBaselineType)
                        {
                            case PeakIntegrationLinearBaseline.DoublePoint:
                                enabled.Add(0);
                                enabled.Add(5);
                                break;
                            case PeakIntegrationLinearBaseline.HorizontalFromLeft:
                            case PeakIntegrationLinearBaseline.TangentFromLeft:
                                enabled.Add(0);
                                break;
                            case PeakIntegrationLinearBaseline.HorizontalFromRight:
                            case PeakIntegrationLinearBaseline.TangentFromRight:
                                enabled.Add(5);
                                break;
                            case PeakIntegrationLinearBaseline.ManualTangentFromLeft:
                                enabled.Add(0);
                                enabled.Add(1);
                                break;
                            case PeakIntegrationLinearBaseline.ManualTangentFromRight:
                                enabled.Add(4);
                                enabled.Add(5);
                                break;
                        }
                    }
                    else if (BaselineType == PeakIntegrationBaseline.Sigmoidal)
                    {
                        PeakIntegrationSigmoidalBaselineEndpoint leftEndpoint = SigmoidalLeftEndpointType;
                        switch (leftEndpoint)
                        {
                            case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                            case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                                enabled.Add(0);
                                break;
                            case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
                                enabled.Add(0);
                                enabled.Add(1);
                                break;
                        }

                        PeakIntegrationSigmoidalBaselineEndpoint rightEndpoint = SigmoidalRightEndpointType;
                        switch (rightEndpoint)
                        {
                            case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                            case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                                enabled.Add(5);
                                break;
                            case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
                                enabled.Add(4);
                                enabled.Add(5);
                                break;
                        }
                    }
                    else
                    {
                        enabled.Add(0);
                        enabled.Add(5);
                    }

                    if (CalculateOnset)
                    {
                        if (OnsetType == TangentType.Tangent)
                        {
                            enabled.Add(2);
                        }
                        else if (OnsetType == TangentType.ManualTangent)
                        {
                            enabled.Add(2);
                            enabled.Add(3);
                        }
                    }

                    enabled.Sort();
                }

                return enabled;
            }
        }
		public override int XCursorCount { get { return 6; } }
		public double EnthalpyUnsigned { get { return this.OutputParameters[PeakAreaUnsignedIndexOutput].Value; } }
		public double Enthalpy { get { return this.OutputParameters[PeakAreaIndexOutput].Value;  } }
		public double EnthalpyNormalizedUnsigned { get { return this.OutputParameters[PeakAreaNormalizedUnsignedIndexOutput].Value;  } }
        public double EnthalpyNormalized { get { return this.OutputParameters[PeakAreaNormalizedIndexOutput].Value;  } }
        public double PeakTemperature { get { return this.OutputParameters[PeakMaxTemperatureIndexOutput].Value;  } }
        public double OnsetX { get { return OutputParameters[OnsetXIndexOutput].Value; } }
        /// <summary>
        /// Up to MaxRegions secondary cursors exist, but only the DivisionCount - 1 drops between
        /// regions are enabled, and only in secondary adjusting. Example: four regions enable
        /// cursors 0, 1 and 2.
        /// </summary>
        public override int SecondaryXCursorCount { get { return MaxRegions; } }
        public override List<int> SecondaryXCursorParametersEnabled
        {
            get
            {
                List<int> enabled = new List<int>();

                if (State == AnalysisStepState.FinishedAndSecondaryAdjusting)
                {
                    for (int i = 0; i < DivisionCount - 1; i++)
                    {
                        enabled.Add(i);
                    }
                }

                return enabled;
            }
        }
        /// <summary>
        /// A single tertiary cursor sets the running-integral split X, and it is enabled only while
        /// tertiary adjusting.
        /// </summary>
        public override int TertiaryXCursorCount { get { return 1; } }
        public override List<int> TertiaryXCursorParametersEnabled
        {
            get
            {
                List<int> enabled = new List<int>();

                if (State == AnalysisStepState.FinishedAndTertiaryAdjusting)
                {
                    enabled.Add(0);
                }

                return enabled;
            }
        }

        /// <summary>
        /// Output slots 0 to 17 and from 91 on get their own label entries. Slots 18 to 90 are
        /// skipped, and the region blocks among them are grouped under the PeakRegions label keys.
        /// These are virtual so a subclass with a different layout can move the ranges.
        /// </summary>
        protected virtual int LastLabelledOutputParameterIndexBeforePeakDivisions { get { return 17; } }
        protected virtual int FirstLabelledOutputParameterIndexAfterPeakDivisions { get { return 91; } }

        // Support for Running Integral
        public bool ShowRunningIntegral { get { return InputParameters[ShowRunningIntegralIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, ShowRunningIntegralIndexInput, value ? 1 : 0); } }
        public bool RunningIntegralAsPercentage { get { return InputParameters[RunningIntegralAsPercentageIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, RunningIntegralAsPercentageIndexInput, value ? 1 : 0); } }
		public bool SpecialAreaCalculation { get { return InputParameters[SpecialAreaCalculationIndexInput].Scalar.GetBool(); } set { SetParameter(AnalysisParameterType.InputValue, SpecialAreaCalculationIndexInput, value ? 1 : 0); } }
		public SpecialAreaCalculationType SpecialAreaCalculationType { get { return (SpecialAreaCalculationType)InputParameters[SpecialAreaCalculationTypeIndexInput].Scalar.GetInt(); } set { SetParameter(AnalysisParameterType.InputValue, SpecialAreaCalculationTypeIndexInput, (int)value); } }
        public double SpecialAreaCalculationStandardHeat { get { return InputParameters[SpecialAreaCalculationStandardHeatIndexInput].Scalar.GetDouble(); } set { SetParameter(AnalysisParameterType.InputValue, SpecialAreaCalculationStandardHeatIndexInput, value); } }
        public double SpecialAreaCalculationMolecularWeight { get { return InputParameters[SpecialAreaCalculationMolecularWeightIndexInput].Scalar.GetDouble(); } set { SetParameter(AnalysisParameterType.InputValue, SpecialAreaCalculationMolecularWeightIndexInput, value); } }

        public bool SupportsSpecialArea { get { return supportsSpecialArea; } }

        /// <summary>
        /// Defaults apply only when no saved inputs were loaded: a two-point linear baseline and an
        /// inflection onset measured on the X axis.
        /// </summary>
        public PeakIntegrationStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
            if (!InputParametersLoaded)
            {
                this.BaselineType = PeakIntegrationBaseline.Linear;
                this.LinearBaselineType = PeakIntegrationLinearBaseline.DoublePoint;
                this.CalculateOnset = true;
                this.OnsetType = TangentType.Inflection;
                this.CalculateOnsetUsing = PeakIntegrationCalculateOnsetUsing.XAxis;
            }
        }
		
		/// <summary>
		/// Needs at least two rows. Order matters: PrepareRunningIntegral must set the split time
		/// before CalculateArea, CalculateArea must fill the peak maximum and _peakHeight before
		/// DoOnset and DoDividePeak read them, and DoDividePeak sets DivisionCount before
		/// UpdateParameterVisibility uses it.
		/// </summary>
		protected override void DoAnalysis() 
		{
            if (matrix.RowCount > 1)
            {
                _performed = true;
                CalroVex.CommonComponents.Variables.IVariableRelationships y = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[1]);
                // Whether the Y variable is a normalized heat flow decides later whether areas are
                // multiplied or divided by the sample size.
                this.isNormalizedHeatFlow = y.GetVariableRelationshipIndex(CalroVex.CommonComponents.Variables.Variable.NormalizedRelationship) == 1;

                PrepareRunningIntegral();

                if (BaselineType == PeakIntegrationBaseline.Linear)
                {
                    FindLinearEndPoints();
                    // The linear path sets the peak direction here; DoSigmoidal and DoSpline set
                    // isNegative themselves. CalculateArea needs it to search for the maximum or
                    // the minimum.
                    isNegative = IsNegative2();
                }
                else if (BaselineType == PeakIntegrationBaseline.Sigmoidal)
                {
                    DoSigmoidal();
                }
                else
                {
                    DoSpline();
                }
                CalculateArea(true);

                if (CalculateOnset)
                {
                    DoOnset();
                }
                else
                {
                    ClearOnset();
                }
                
                if (DividePeak)
                {
                    DoDividePeak();
                }

                if (SupportsSpecialArea && SpecialAreaCalculation)
                {
                    DoSpecialArea();
                }
                UpdateParameterVisibility();
                FinishRunningIntegral();
            }
            else
            {
                _performed = false;
            }
		}

        /// <summary>
        /// Resets the split to NaN so that a disabled split integrates from the first point. With a
        /// split, the X comes from limit slot 22 while tertiary adjusting, so the dragged cursor
        /// wins; otherwise it comes from the input slot. A missing value is seeded from the
        /// endpoint row chosen by the cooling test and written to both slots.
        /// </summary>
        private void PrepareRunningIntegral()
        {
            this._integralStartTime = double.NaN;
            this._integralStartX = double.NaN;

            if (ShowRunningIntegral)
            {
                if (this.DivideRunningIntegral)
                {
                    // Get the limit for the divide at
                    this._integralStartX = this.LimitParameters[22].Value;
                    if (State != AnalysisStepState.FinishedAndTertiaryAdjusting)
                    {
                        this._integralStartX = this.InputParameters[DivideRunningIntegralAtIndexInput].Value;
                        if (double.IsNaN(this._integralStartX))
                        {
                            this._integralStartX = this.endPointValues[this.IsCoolingVsTemperature() ? 1 : 0, 0];
                            bool ignoreParameterChanges = this.IgnoreParameterChanges;
                            // Changes are briefly un-ignored so the seeded value is stored as a
                            // real parameter change; the previous flag is then restored.
                            this.IgnoreParameterChanges = false;
                            this.InputParameters[DivideRunningIntegralAtIndexInput].Value = this._integralStartX;
                            this.LimitParameters[22].Value = this._integralStartX;
                            this.IgnoreParameterChanges = ignoreParameterChanges;
                        }
                    }

                    // The split is kept as a time because CalculateArea compares it with tile
                    // times.
                    this._integralStartTime = this.GetInterpolatedValue(this._integralStartX, 2);
                }
            }
        }

        /// <summary>
        /// Publishes the integral vector with its point numbers, percentage flag and post-split
        /// total as additional input-zone data. When the integral is switched off, any additional
        /// data left from an earlier run is removed.
        /// </summary>
        private void FinishRunningIntegral()
        {
            // Set the scalar values for the running integral
            if (this.ShowRunningIntegral)
            {
                Guid markerVariable;
                Guid variableId = GetRunningIntegralVariable(out markerVariable);
                this.AddAdditionalInputZoneData(variableId, markerVariable, this.integral.ToArray(), this._integralPointIndices, this.RunningIntegralAsPercentage, this._integralTotal, true);
            }
            else if (this.GetIsAdditionalDataPresent(0))
            {
                this.RemoveAdditionalData();
            }
        }

        /// <summary>
        /// Percentage display has its own variable pair. Otherwise a step without normalized
        /// support uses plain area, and others pick a normalized or absolute heat-flow integral to
        /// match the Y variable.
        /// </summary>
        private Guid GetRunningIntegralVariable(out Guid markerVariable)
        {
            Guid variableId = AnalysisVariableConstants.RunInt_PercentageArea;
            markerVariable = AnalysisVariableConstants.RunInt_PercentageAreaMarker;

            if (!this.RunningIntegralAsPercentage)
            {
                if (!this.supportsNormalized)
                {
                    variableId = AnalysisVariableConstants.RunInt_Area;
                    markerVariable = AnalysisVariableConstants.RunInt_AreaMarker;
                }
                else if (this.isNormalizedHeatFlow)
                {
                    variableId = AnalysisVariableConstants.RunInt_NormHfIntegral;
                    markerVariable = AnalysisVariableConstants.RunInt_NormHfIntegralMarker;
                }
                else
                {
                    variableId = AnalysisVariableConstants.RunInt_HfIntegral;
                    markerVariable = AnalysisVariableConstants.RunInt_HfIntegralMarker;
                }
            }

            return variableId;
        }
		
		/// <summary>
		/// Splits the main peak into regions and fills the per-region outputs. Each region calls
		/// RegisterEndPointValues, which overwrites the shared endpoints, so copies are taken first
		/// and restored at the end. Later drawing and labelling then still see the whole peak.
		/// </summary>
		private void DoDividePeak() 
		{
			double left = this.endPointValues[0,0];
			double right = this.endPointValues[1,0];
		    // The bounds are sorted by X so that the region arithmetic below always runs from the
		    // smaller X to the larger.
		    if (left > right)
		    {
                double temp = left;
                left = right;
                right = temp;
		    }

			// The signed total from the main CalculateArea pass is the reference for region
			// percentages.
			double totalArea = this.OutputParameters[PeakAreaIndexOutput].Value;

			TAMatrix endPointValues = new TAMatrix(this.endPointValues);
			int[] endPointIndices = new int[2];
			this.endPointIndices.CopyTo(endPointIndices, 0);

		    double[] divideAtValues = new double[MaxRegions];
            // Outside secondary adjusting, the region count and drops come from the inputs. While
            // adjusting, the count is kept and the drops are read from the limit slots the user is
            // dragging.
            if (this.State != AnalysisStepState.FinishedAndSecondaryAdjusting)
            {
                if (this.DivideType == PeakIntegrationDivideType.FixedNumber)
                {
                    this.DivisionCount = Math.Min(this.DivideIntoCount, MaxRegions);
                }
                else if (this.DivideType == PeakIntegrationDivideType.FixedInterval)
                {
                    // Regions of DivideByValue width, capped at 10. Example: left 100, right 125,
                    // width 10 gives (int)(2.5 + 1) = 3 regions: 100–110, 110–120 and 120–125, the
                    // last clamped to the right end.
                    this.DivisionCount = Math.Min((int)((right - left) / this.DivideByValue + 1), 10);
                }
                else if (this.DivideType == PeakIntegrationDivideType.Peak)
                {
                    // Two regions, split at the peak maximum X.
                    this.DivisionCount = 2;
                }
                else if (this.DivideType == PeakIntegrationDivideType.SpecificX)
                {
                    // This count is capped at MaxRegions, like FixedNumber. The loops below
                    // read DivisionCount-1 input slots.
                    this.DivisionCount = Math.Min(this.DivideIntoCount, MaxRegions);

                    // Unused entries are set to double.MaxValue so that, after sorting, the real
                    // drops come first in ascending order.
                    for (int i = 0; i < MaxRegions; i++)
                    {
                        divideAtValues[i] = double.MaxValue;
                    }

                    for (int i = 0; i < this.DivisionCount - 1; i++)
                    {
                        double divisionX = this.InputParameters[DivideAtValueIndexInput + i].Value;
                        if (double.IsNaN(divisionX))
                        {
                            // An unset drop is spread evenly and written back to its input.
                            // Example: left 100, right 160 and three regions give drops at 120 and
                            // 140.
                            divisionX = left  + ((double)(i + 1) / (double)this.DivisionCount * (right - left));
                            bool ignoreParameterChanges = this.IgnoreParameterChanges;
                            this.IgnoreParameterChanges = false;
                            this.InputParameters[DivideAtValueIndexInput + i].Value = divisionX;
                            this.IgnoreParameterChanges = ignoreParameterChanges;
                        }
                        divideAtValues[i] = divisionX;
                    }
                    Array.Sort(divideAtValues);
                }
            }
            else
            {
                // Unused drops again become MaxValue; sorting lets a dragged drop pass another
                // without creating an inverted region.
                for (int i = 0; i < MaxRegions; i++)
                {
                    divideAtValues[i] = i < this.DivisionCount - 1 ? this.LimitParameters[DivideAtEndpoint1IndexCalced + i].Value : double.MaxValue;
                }

                Array.Sort(divideAtValues);
            }

			for (int i = 0; i < this.DivisionCount; i++)
			{
                double divideLeft = left;
                double divideRight = right;
				if (this.State == AnalysisStepState.FinishedAndSecondaryAdjusting)
				{
					// Region i runs from drop i-1 to drop i, with the outer bounds for the first
					// and last regions.
					divideLeft = i == 0 ? left : divideAtValues[i - 1]; 
					divideRight = i == this.DivisionCount - 1 ? right : divideAtValues[i]; 
				}
                else if (this.DivideType == PeakIntegrationDivideType.FixedNumber)
                {
                    divideLeft = left + ((double)i / (double)this.DivisionCount * (right - left));
                    divideRight = left + ((double)(i + 1) / (double)this.DivisionCount * (right - left));
                }
                else if (this.DivideType == PeakIntegrationDivideType.FixedInterval)
                {
                    divideLeft = left + (i * this.DivideByValue);
                    divideRight = Math.Min(left + ((i + 1) * this.DivideByValue), right);
                }
				else if (this.DivideType == PeakIntegrationDivideType.Peak)
				{
					divideLeft = i == 0 ? left : this.OutputParameters[peakMaxXIndexOutput].Value;
					divideRight = i == 0 ? this.OutputParameters[peakMaxXIndexOutput].Value : right;
				}
                else if (this.DivideType == PeakIntegrationDivideType.SpecificX)
                {
                    divideLeft = i == 0 ? left : divideAtValues[i - 1];
                    divideRight = i == this.DivisionCount - 1 ? right : divideAtValues[i];
                }

                // Every bound is clamped into [left, right], so drops dragged or typed outside the
                // peak give empty regions at the ends rather than areas outside the baseline.
                if (divideLeft < left)
                {
                    divideLeft = left;
                }
                if (divideLeft > right)
                {
                    divideLeft = right;
                }

                if (divideRight < left)
                {
                    divideRight = left;
                }
                if (divideRight > right)
                {
                    divideRight = right;
                }

				// Re-anchors the endpoints to the region. The area call passes the copied original
				// start index because the baseline vector was built from the whole peak's start
				// row, and each region is integrated against that same baseline. With isMain
				// false, only the area is returned.
				this.RegisterEndPointValues(divideLeft, divideRight);
				double sampleSize = this.OutputParameters[sampleSizeIndexOutput].Value;
				double area = this.CalculateArea(false, endPointIndices[0]);

                if (supportsNormalized)
                {
                    // A normalized heat-flow area is already per unit sample, so it is multiplied
                    // to get the absolute value; otherwise it is divided. Example: raw area 12 and
                    // sample size 4 give 12 absolute and 3 normalized.
                    this.OutputParameters[peakDivisionAreaIndexOutput + i].Value = this.isNormalizedHeatFlow ? area * sampleSize : area;
                    this.OutputParameters[peakDivisionAreaNormalizedIndexOutput + i].Value = this.isNormalizedHeatFlow ? area : area / sampleSize;
                    this.OutputParameters[peakDivisionAreaUnsignedIndexOutput + i].Value = Math.Abs(this.OutputParameters[peakDivisionAreaIndexOutput + i].Value);
                    this.OutputParameters[peakDivisionAreaNormalizedUnsignedIndexOutput + i].Value = Math.Abs(this.OutputParameters[peakDivisionAreaNormalizedIndexOutput + i].Value);
                }
                else
                {
                    this.OutputParameters[peakDivisionAreaIndexOutput + i].Value = area;
                    this.OutputParameters[peakDivisionAreaUnsignedIndexOutput + i].Value = Math.Abs(this.OutputParameters[peakDivisionAreaIndexOutput + i].Value);
                }

				this.OutputParameters[peakDivisionLeftIndexOutput + i].Value = divideLeft;
				this.OutputParameters[peakDivisionRightIndexOutput + i].Value = divideRight;

				// Signed region area as a percent of the signed total. Example: -3 of -12 gives
				// 25.
				this.OutputParameters[peakDivisionAreaPercentageIndexOutput + i].Value = this.OutputParameters[peakDivisionAreaIndexOutput + i].Value / totalArea * 100; 

                // Drops are written back to the limit slots, except while secondary adjusting,
                // where those slots are the user's cursors.
                if (this.State != AnalysisStepState.FinishedAndSecondaryAdjusting)
                {
                    if (i < this.DivisionCount - 1)
                    {
                        this.LimitParameters[DivideAtEndpoint1IndexCalced + i].Value = divideRight;
                    }
                }
			}

			this.endPointValues.CopyFrom(endPointValues);
			endPointIndices.CopyTo(this.endPointIndices, 0);
		}

        /// <summary>
        /// Copies the first DivideIntoCount - 1 drops from the limit slots into the divide-at
        /// inputs. Changes are ignored during the copy, and the flag is cleared afterwards rather
        /// than restored.
        /// </summary>
        public void CopyDropsFromLimitToInput()
        {
            this.IgnoreParameterChanges = true;
            for (int i = 0; i < this.DivideIntoCount - 1; i++)
            {
                this.InputParameters[DivideAtValueIndexInput + i].Value = this.LimitParameters[DivideAtEndpoint1IndexCalced + i].Value;
            }
            this.IgnoreParameterChanges = false;
        }

        /// <summary>
        /// Derives one special result from the unsigned normalized area and leaves the other
        /// results NaN. Example with area 30 and standard heat 120: crystallinity 25, cure (1 -
        /// 0.25) × 100 = 75. Heat per mole with molecular weight 200 is 30 × 200 / 1000 = 6.
        /// </summary>
        private void DoSpecialArea()
        {
            double percentageCrystallized = double.NaN;
            double percentageCured = double.NaN;
            double heatMole = double.NaN;
            double enthalpyNormalizedUnsigned = EnthalpyNormalizedUnsigned;
            switch (this.SpecialAreaCalculationType)
            {
                case SpecialAreaCalculationType.PercentCrystallinity:
                    percentageCrystallized = (enthalpyNormalizedUnsigned / this.SpecialAreaCalculationStandardHeat) * 100.0;
                    break;
                case SpecialAreaCalculationType.PercentCure:
                    percentageCured = (1 - enthalpyNormalizedUnsigned / this.SpecialAreaCalculationStandardHeat) * 100.0;
                    break;
                case SpecialAreaCalculationType.HeatPerMole:
                    heatMole = enthalpyNormalizedUnsigned * this.SpecialAreaCalculationMolecularWeight / 1000.0;
                    break;
            }

            this.OutputParameters[this.specialAreaCalculationPercentCrystallizedIndexOutput].Value = percentageCrystallized;
            this.OutputParameters[this.specialAreaCalculationPercentCuredIndexOutput].Value = percentageCured;
            this.OutputParameters[this.specialAreaCalculationHeatPerMoleIndexOutput].Value = heatMole;
            // The Cal slot is the heat-per-mole value scaled by a fixed factor; it is NaN unless
            // the heat-per-mole option was chosen.
            this.OutputParameters[this.specialAreaCalculationHeatPerMoleCalIndexOutput].Value = heatMole * 0.239005736;
        }
		
		/// <summary>
		/// Builds the drawn baseline and the marker curves from results stored by DoAnalysis.
		/// OutputData slot 0 is not touched here. Each later slot is reused if present or added
		/// otherwise, and trailing slots from an earlier, longer layout are removed before the
		/// region markers are appended.
		/// </summary>
		public override void GenerateTheoreticalCurve()
		{
            if (this._performed)
            {
                AnalysisMatrixInputData newMatrixInputData = MatrixInputData;
                _shadingDataOutputIndex = -1;
                int outputIndex = 1;
                int i;

                if (this.BaselineType == PeakIntegrationBaseline.Linear)
                {
                    bool isBackwards = IsCoolingVsTemperature();
                    // For cooling-vs-temperature data the endpoint rows are taken in the opposite
                    // order, so the drawn points follow the curve's X order.
                    int reverseCurveIndex = isBackwards ? 1 : 0;
                    int forwardCurveIndex = isBackwards ? 0 : 1;

                    // Five rows: the curve point at the first end, the baseline end, the midpoint,
                    // the other baseline end and the curve point at the other end. The first and
                    // last segments draw vertical drops wherever an extrapolated end lies off the
                    // curve.
                    outputMatrix.RowCount = 5;
                    outputMatrix[0, 0] = endPointValues[reverseCurveIndex, 0];
                    outputMatrix[1, 0] = endPointValues[reverseCurveIndex, 0];
                    outputMatrix[3, 0] = endPointValues[forwardCurveIndex, 0];
                    outputMatrix[4, 0] = endPointValues[forwardCurveIndex, 0];
                    outputMatrix[2, 0] = (endPointValues[0, 0] + endPointValues[1, 0]) / 2;
                    outputMatrix[0, 1] = GetInterpolatedValue(endPointValues[reverseCurveIndex, 0], 1);
                    outputMatrix[1, 1] = endPointValues[reverseCurveIndex, 1];
                    outputMatrix[3, 1] = endPointValues[forwardCurveIndex, 1];
                    outputMatrix[4, 1] = GetInterpolatedValue(endPointValues[forwardCurveIndex, 0], 1);
                    outputMatrix[2, 1] = (endPointValues[0, 1] + endPointValues[1, 1]) / 2;
                }
                else
                {
                    bool isBackwards = IsCoolingVsTemperature();
                    int reverseCurveIndex = isBackwards ? 1 : 0;
                    int forwardCurveIndex = isBackwards ? 0 : 1;

                    // Two more rows than baseline points: the exact endpoints at each end, with
                    // the per-row baseline between. Example: indices 10 to 14 give 7 rows, and
                    // forward row j maps to data row 9 + j.
                    outputMatrix.RowCount = this.endPointIndices[1] - this.endPointIndices[0] + 3;
                    outputMatrix[0, 0] = endPointValues[reverseCurveIndex, 0];
                    outputMatrix[outputMatrix.RowCount - 1, 0] = endPointValues[forwardCurveIndex, 0];
                    outputMatrix[0, 1] = endPointValues[reverseCurveIndex, 1];
                    outputMatrix[outputMatrix.RowCount - 1, 1] = endPointValues[forwardCurveIndex, 1];
                    for (int j = 1; j < outputMatrix.RowCount - 1; j++)
                    {
                        // When drawing backwards, rows are taken from the last index downward so
                        // the curve runs in reversed order.
                        int index = isBackwards ? endPointIndices[1] + 1 - j : endPointIndices[0] - 1 + j;
                        outputMatrix[j, 0] = matrix[index, 0];
                        outputMatrix[j, 1] = baseline[index - endPointIndices[0]];
                    }
                }

                if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                {
                    newMatrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
                }
                // Single-point curves for the two baseline ends and the peak maximum, in that
                // fixed order.
                AnalysisMatrix leftDropData = newMatrixInputData.OutputData[outputIndex++];
                leftDropData[0, 0] = this.GetEndPointX(0);
                leftDropData[0, 1] = this.GetEndPointY(0);

                if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                {
                    newMatrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
                }
                AnalysisMatrix rightDropData = newMatrixInputData.OutputData[outputIndex++];
                rightDropData[0, 0] = this.GetEndPointX(5);
                rightDropData[0, 1] = this.GetEndPointY(5);

                if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                {
                    newMatrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
                }
                AnalysisMatrix peakMaxData = newMatrixInputData.OutputData[outputIndex++];
                peakMaxData[0, 0] = this.OutputParameters[this.peakMaxXIndexOutput].Value;
                peakMaxData[0, 1] = this.OutputParameters[this.peakMaxYIndexOutput].Value;

                // The onset point and its tangent segment are drawn only when the last analysis
                // flagged an onset; the segment also needs a tangent line.
                this.onsetPresent = this.OutputParameters[this.onsetPresentIndexOutput].Scalar.GetBool();
                if (this.onsetPresent)
                {
                    if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                    {
                        newMatrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
                    }
                    AnalysisMatrix onsetData = newMatrixInputData.OutputData[outputIndex++];
                    onsetData[0, 0] = this.OutputParameters[this.OnsetXIndexOutput].Value;
                    onsetData[0, 1] = this.OutputParameters[this.onsetYIndexOutput].Value;
                }

                if (this.onsetPresent && this.onsetStats != null)
                {
                    if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                    {
                        newMatrixInputData.OutputData.Add(new AnalysisMatrix(0, 2));
                    }
                    AnalysisMatrix slopeData = newMatrixInputData.OutputData[outputIndex++];
                    slopeData.RowCount = 2;
                    slopeData[0, 0] = this.OutputParameters[this.OnsetXIndexOutput].Value;
                    slopeData[0, 1] = this.OutputParameters[this.onsetYIndexOutput].Value;

                    double peakX = this.OutputParameters[this.peakMaxXIndexOutput].Value;
                    double peakY = this.OutputParameters[this.peakMaxYIndexOutput].Value;
                    double onsetX = this.OutputParameters[this.OnsetXIndexOutput].Value;
                    double leftLimitX = Math.Min(this.endPointValues[0, 0], this.endPointValues[1, 0]);
                    double rightLimitX = Math.Max(this.endPointValues[0, 0], this.endPointValues[1, 0]);
                    bool isCoolingVsTemperature = this.IsCoolingVsTemperature();
                    // The tangent is drawn from the onset to where it reaches the peak's Y.
                    double x = this.onsetStats.GetXAt(peakY);

                    // For cooling data the end is kept between the peak X and the onset X, and
                    // falls back to the peak X when no crossing exists or it lies below the peak.
                    // Otherwise a missing crossing or one outside the endpoint range is replaced
                    // by the peak X.
                    if (isCoolingVsTemperature)
                    {
                        if (double.IsNaN(x) || (x < peakX))
                            x = peakX;
                        else
                            x = Math.Min(onsetX, Math.Max(peakX, x));
                    }
                    else
                    {
                        if (double.IsNaN(x) || (x < leftLimitX) || (x > rightLimitX))
                        {
                            x = peakX;
                        }
                    }

                    slopeData[1, 0] = x;
                    slopeData[1, 1] = this.onsetStats.GetYAt(x);
                }

                // For shading on cooling data, the span's data rows are copied from the last index
                // back to the first, and the slot is recorded for GetShading.
                if (this.IsCoolingVsTemperature() && this.Appearance.UseShading)
                {
                    if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                    {
                        newMatrixInputData.OutputData.Add(new AnalysisMatrix(0, 2));
                    }
                    AnalysisMatrix shadingData = newMatrixInputData.OutputData[outputIndex++];
                    int shadedRows = this.endPointIndices[1] - this.endPointIndices[0] + 1;
                    shadingData.RowCount = shadedRows;
                    for (int j = 0; j < shadedRows; j++)
                    {
                        int index = this.endPointIndices[1] - j;
                        shadingData[j, 0] = matrix[index, 0];
                        shadingData[j, 1] = matrix[index, 1];
                    }

                    _shadingDataOutputIndex = outputIndex - 1;
                }

                // Drops trailing slots left by an earlier run with more markers, before the region
                // markers are appended.
                if (newMatrixInputData.OutputData.Count > outputIndex)
                {
                    newMatrixInputData.OutputData.RemoveRange(outputIndex, newMatrixInputData.OutputData.Count - outputIndex);
                }

                if (this.DividePeak)
                {
                    int divisionCount = DivisionCount;
                    bool isLinear = this.BaselineType == PeakIntegrationBaseline.Linear;
                    for (i = 0; i < divisionCount; i++)
                    {
                        double left = OutputParameters[peakDivisionLeftIndexOutput + i].Value;
                        double right = OutputParameters[peakDivisionRightIndexOutput + i].Value;
                        // Each region gets a label anchor at its mid X, halfway between the
                        // baseline and the curve at that X.
                        double divideAt = (left + right) / 2;
                        double divideAtYBase = isLinear ? this.linearStats.GetYAt(divideAt) : this.GetInterpolatedSigmoidalBaselineY(divideAt, 0);
                        double divideAtYPeak = this.GetInterpolatedValue(divideAt, 1);
                        double divideAtY = (divideAtYBase + divideAtYPeak) / 2;
                        if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                        {
                            newMatrixInputData.OutputData.Add(new AnalysisMatrix(1, 2));
                        }
                        AnalysisMatrix regionData = newMatrixInputData.OutputData[outputIndex++];
                        regionData[0, 0] = divideAt;
                        regionData[0, 1] = divideAtY;
                    }

                    // Each drop between regions, taken as the right edge of every region but the
                    // last, is drawn as a vertical segment from the baseline up to the curve.
                    for (i = 0; i < divisionCount - 1; i++)
                    {
                        double divideAt = OutputParameters[peakDivisionRightIndexOutput + i].Value;
                        double divideAtYBase = double.NaN;
                        if (isLinear)
                        {
                            divideAtYBase = this.linearStats.GetYAt(divideAt);
                        }
                        else
                        {
                            divideAtYBase = this.GetInterpolatedSigmoidalBaselineY(divideAt, 0);
                        }
                        double divideAtYPeak = this.GetInterpolatedValue(divideAt, 1);
                        if (newMatrixInputData.OutputData.Count < outputIndex + 1)
                        {
                            newMatrixInputData.OutputData.Add(new AnalysisMatrix(2, 2));
                        }
                        AnalysisMatrix boundaryData = newMatrixInputData.OutputData[outputIndex++];
                        boundaryData[0, 0] = divideAt;
                        boundaryData[0, 1] = divideAtYBase;
                        boundaryData[1, 0] = divideAt;
                        boundaryData[1, 1] = divideAtYPeak;
                    }
                }
            }
		}

        /// <summary>
        /// Baseline Y at an X in the given column, using the current start index as the baseline's
        /// origin row.
        /// </summary>
        protected double GetInterpolatedSigmoidalBaselineY(double x, int xColumn)
        {
            return this.GetInterpolatedNonLinearBaselineY(x, xColumn, this.endPointIndices[0]);
        }
        /// <summary>
        /// Linear interpolation in the baseline vector between the two rows that bracket x in
        /// column xColumn. Both rows are clamped into the baseline span, and a single row is
        /// widened by one step, so values outside the span come from the nearest end pair. Example:
        /// rows at times 4 and 6 with baseline 10 and 14 give 12 at time 5.
        /// </summary>
        protected double GetInterpolatedNonLinearBaselineY(double x, int xColumn, int startIndex)
        {
            int[] indices;
            this.matrix.IndexOf(xColumn, x, false, out indices, -1, -1);
            if (indices[0] < startIndex)
            {
                indices[0] = startIndex;
            }
            if (indices[1] < startIndex)
            {
                indices[1] = startIndex;
            }

            if (indices[0] >= (this.baseline.Count + startIndex))
            {
                indices[0] = this.baseline.Count + startIndex - 1;
            }
            if (indices[1] >= (this.baseline.Count + startIndex))
            {
                indices[1] = this.baseline.Count + startIndex - 1;
            }

            if (indices[0] == indices[1])
            {
                if (indices[0] > startIndex)
                {
                    indices[0] = indices[0] - 1;
                }
                else
                {
                    indices[1] = indices[1] + 1;
                }
            }

            double factor = (x - matrix[indices[0], xColumn]) / (matrix[indices[1], xColumn] - matrix[indices[0], xColumn]);
            double indexRightY = this.baseline[indices[1] - startIndex];
            double indexLeftY = this.baseline[indices[0] - startIndex];

            return (factor * (indexRightY - indexLeftY)) + indexLeftY;
        }

		/// <summary>
		/// Treats the peak as negative when the lowest signal in the span is further from the
		/// endpoints' mean Y than the highest signal is.
		/// </summary>
		protected bool IsNegative() // Y Values
		{
			int start = endPointIndices[0];
			int end = endPointIndices[1];
			double yMin, yMax;
			this.matrix.GetRange(1, start, end - start + 1, out yMin, out yMax);
			double yMiddle = (endPointValues[0,1] + endPointValues[1,1]) / 2;
			return Math.Abs(yMin - yMiddle) > Math.Abs(yMax - yMiddle);
		}

        /// <summary>
        /// Draws a line in time through the first and last span rows and finds the point, from the
        /// start row up to but not including the end row, that lies furthest from it. The peak is
        /// negative when the line is above the data there. Equal times return false, which avoids
        /// dividing by zero.
        /// </summary>
        protected bool IsNegative2()
        {
            int start = endPointIndices[0];
            int end = endPointIndices[1];
            double x1 = matrix[start, 2];
            double x2 = matrix[end, 2];
            double y1 = matrix[start, 1];
            double y2 = matrix[end, 1];

            if (x1 == x2)
            {
                return false;
            }

            double m = ((y1 - y2) / (x1 - x2));
            double b = y1 - m * x1;

            bool isNegative = false;
            double maxZ = 0;
            for (int i = start; i < end; i++)
            {
                double yData = matrix[i, 1];
                double xData = matrix[i, 2];
                double yLine = m * xData + b;
                double z = Math.Abs(yData - yLine);
                if (z > maxZ)
                {
                    maxZ = z;
                    isNegative = yLine > yData;
                }
            }

            return isNegative;
        }

        /// <summary>
        /// Counts span rows where the signal is below the baseline; negative needs more than half.
        /// Example: start 0 and end 10 give 11 rows, so at least 6 must be below.
        /// </summary>
        protected bool IsNegativeNonLinearBaseline()
        {
            int start = endPointIndices[0];
            int end = endPointIndices[1];

            int negativeCount = 0;
            for (int i = start; i <= end; i++)
            {
                double yData = matrix[i, 1];
                double yBaseline = baseline[i - start];

                if (yData < yBaseline)
                {
                    negativeCount++;
                }
            }

            return negativeCount > ((end - start) / 2);
        }
		
		/// <summary>
		/// Cooling is reported only when X is the temperature variable and the temperature column
		/// falls from the first row to the last; time-based X is never cooling.
		/// </summary>
		protected bool IsCoolingVsTemperature()
		{
			bool cooling = false;
            if (MatrixInputData.Variables[0] == this._temperatureVariableOnX)
			{
				double dataFirst = matrix[0,3];
				double dataLast = matrix[matrix.RowCount - 1,3];
				if (dataFirst > dataLast)
				{
					cooling = true; 
				}
			}
			return cooling;
		}

        /// <summary>
        /// Builds the straight baseline. Two-point mode snaps both cursor Ys onto the curve.
        /// One-sided modes fix the anchored end, choose a slope (zero, an automatic tangent or a
        /// manual tangent) and extrapolate until the line meets the curve. If no crossing is found,
        /// the opposite cursor's X is used.
        /// </summary>
        private void FindLinearEndPoints()
        {
            if (this.LinearBaselineType == PeakIntegrationLinearBaseline.DoublePoint)
            {
                this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
                this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
                this.RegisterEndPointValues(this.GetEndPointX(0), this.GetEndPointX(5));
            }
            else
            {
                double intersectionX = 0;
                double slope = 0;
                switch (this.LinearBaselineType)
                {
                    case PeakIntegrationLinearBaseline.HorizontalFromLeft:
                        this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
                        slope = 0;
                        this.SetExtrapolatedIntersection(slope, true, out intersectionX);
                        break;
                    case PeakIntegrationLinearBaseline.TangentFromLeft:
                        this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
                        slope = this.GetTangentSlope(this.GetXIndex(this.GetEndPointX(0)), 0).Slope;
                        this.SetExtrapolatedIntersection(slope, true, out intersectionX);
                        break;
                    case PeakIntegrationLinearBaseline.ManualTangentFromLeft:
                        this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
                        this.SetEndPointY(1, this.GetInterpolatedValue(this.GetEndPointX(1), 1));
                        slope = this.GetManualTangentSlope(true);
                        this.SetExtrapolatedIntersection(slope, true, out intersectionX);
                        break;
                    case PeakIntegrationLinearBaseline.HorizontalFromRight:
                        this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
                        slope = 0;
                        this.SetExtrapolatedIntersection(slope, false, out intersectionX);
                        break;
                    case PeakIntegrationLinearBaseline.TangentFromRight:
                        this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
                        slope = this.GetTangentSlope(this.GetXIndex(this.GetEndPointX(5)), 0).Slope;
                        this.SetExtrapolatedIntersection(slope, false, out intersectionX);
                        break;
                    case PeakIntegrationLinearBaseline.ManualTangentFromRight:
                        this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
                        this.SetEndPointY(4, this.GetInterpolatedValue(this.GetEndPointX(4), 1));
                        slope = this.GetManualTangentSlope(false);
                        this.SetExtrapolatedIntersection(slope, false, out intersectionX);
                        break;
                }

                if (this.LinearBaselineType == PeakIntegrationLinearBaseline.HorizontalFromLeft ||
                    this.LinearBaselineType == PeakIntegrationLinearBaseline.TangentFromLeft ||
                    this.LinearBaselineType == PeakIntegrationLinearBaseline.ManualTangentFromLeft)
                {
                    // The far end's Y is the extrapolated line's value there, not the curve's
                    // value, so the baseline keeps the chosen slope. atRight marks which end
                    // receives the override.
                    this.RegisterEndPointValues(this.GetEndPointX(0), intersectionX, this.GetEndPointY(0) + slope * (intersectionX - this.GetEndPointX(0)), true);
                }
                else
                {
                    this.RegisterEndPointValues(intersectionX, this.GetEndPointX(5), this.GetEndPointY(5) + slope * (intersectionX - this.GetEndPointX(5)), false);
                }
            }

            // The same two endpoints give the X-based line for drawing and peak height, and the
            // time-based line for area and the baseline vector.
            this.linearStats = new Statistics();
            this.linearStats.AddPoint(this.endPointValues[0, 0], this.endPointValues[0, 1]);
            this.linearStats.AddPoint(this.endPointValues[1, 0], this.endPointValues[1, 1]);
            this.linearTimeStats = new Statistics();
            this.linearTimeStats.AddPoint(this.endPointValues[0, 2], this.endPointValues[0, 1]);
            this.linearTimeStats.AddPoint(this.endPointValues[1, 2], this.endPointValues[1, 1]);

            int start = this.endPointIndices[0];
            int end = this.endPointIndices[1];
            this.baseline = new TAVector(end - start + 1);
            for (int i = start; i <= end; i++)
            {
                this.baseline[i - start] = this.linearTimeStats.Slope * matrix[i, 2] + this.linearTimeStats.Intercept;
            }
        }

        /// <summary>
        /// Finds the bracketing rows of both Xs and widens outward, taking the lower row of the
        /// left end and the upper row of the right end, so the span covers both cursors. If the
        /// cursors are in reverse row order, they are swapped so row 0 stays at the lower index.
        /// </summary>
        protected void RegisterEndPointValues(double xLeft, double xRight)
        {
            int[] leftIndices;
            matrix.IndexOf(0, xLeft, false, out leftIndices, -1, -1);
            int[] rightIndices;
            matrix.IndexOf(0, xRight, false, out rightIndices, -1, -1);

            bool reversed = false;
            if (leftIndices[0] < rightIndices[0])
            {
                this.endPointIndices[0] = leftIndices[0];
                this.endPointIndices[1] = rightIndices[1];
            }
            else
            {
                reversed = true;
                this.endPointIndices[0] = rightIndices[0];
                this.endPointIndices[1] = leftIndices[1];
            }

            int leftRow = reversed ? 1 : 0;
            int rightRow = reversed ? 0 : 1;
            this.endPointValues[leftRow, 0] = xLeft;
            this.endPointValues[rightRow, 0] = xRight;
            for (int column = 1; column <= 3; column++)
            {
                this.endPointValues[leftRow, column] = this.GetInterpolatedValue(xLeft, column);
                this.endPointValues[rightRow, column] = this.GetInterpolatedValue(xRight, column);
            }
        }

        /// <summary>
        /// Differs from the other overload in two ways: the span is narrowed inward to rows
        /// strictly between the ends, and one end's Y is replaced by yOverride.
        /// </summary>
        protected void RegisterEndPointValues(double xLeft, double xRight, double yOverride, bool atRight)
        {
            int[] leftIndices;
            matrix.IndexOf(0, xLeft, false, out leftIndices, -1, -1);
            int[] rightIndices;
            matrix.IndexOf(0, xRight, false, out rightIndices, -1, -1);

            bool reversed = false;
            if (leftIndices[0] < rightIndices[0])
            {
                this.endPointIndices[0] = leftIndices[1];
                this.endPointIndices[1] = rightIndices[0];
            }
            else
            {
                reversed = true;
                this.endPointIndices[0] = rightIndices[1];
                this.endPointIndices[1] = leftIndices[0];
            }

            int leftRow = reversed ? 1 : 0;
            int rightRow = reversed ? 0 : 1;
            this.endPointValues[leftRow, 0] = xLeft;
            this.endPointValues[rightRow, 0] = xRight;
            for (int column = 1; column <= 3; column++)
            {
                this.endPointValues[leftRow, column] = (column == 1 && !atRight) ? yOverride : this.GetInterpolatedValue(xLeft, column);
                this.endPointValues[rightRow, column] = (column == 1 && atRight) ? yOverride : this.GetInterpolatedValue(xRight, column);
            }
        }

        /// <summary>
        /// Slope of a regression over the rows between the cursor pair, 0 and 1 for the left or 4
        /// and 5 for the right. The start index is moved one row past the first cursor.
        /// </summary>
        private double GetManualTangentSlope(bool atLeft)
        {
            int firstPoint = atLeft ? 0 : 4;
            int secondPoint = atLeft ? 1 : 5;
            int firstIndex = this.GetXIndex(this.GetEndPointX(firstPoint)) + 1;
            int secondIndex = this.GetXIndex(this.GetEndPointX(secondPoint));
            Statistics tangent = new Statistics(matrix, 0, 1, Math.Abs(secondIndex - firstIndex) + 1, Math.Min(firstIndex, secondIndex));
            return tangent.Slope;
        }

        /// <summary>
        /// Grows a window symmetrically around index, one row each side per step, for up to 15
        /// steps. Once it holds 10 or more points, it keeps the window with the highest Regression.
        /// Example: an interior row first qualifies at offset 5, with 11 points. Near an edge, only
        /// one side grows.
        /// </summary>
        protected Statistics GetTangentSlope(int index, int xAxis)
        {
            bool first = true;
            Statistics stats = new Statistics(matrix, xAxis, 1, 1, index);
            Statistics best = new Statistics((TAMatrix)null);
            int offset = 0;
            do
            {
                offset++;
                if (index - offset >= 0)
                {
                    stats.AddPoint(index - offset);
                }
                if (index + offset < matrix.RowCount)
                {
                    stats.AddPoint(index + offset);
                }
                if (stats.Count >= 10)
                {
                    if (first || stats.Regression > best.Regression)
                    {
                        best.CopyFrom(stats);
                        first = false;
                    }
                }
            } while (offset < 15);

            return best;
        }

        /// <summary>
        /// Anchors at the chosen end cursor with the curve's Y there and searches away from it.
        /// xEndpoint defaults to the opposite cursor when no crossing is found.
        /// </summary>
        private bool SetExtrapolatedIntersection(double slope, bool fromLeft, out double xEndpoint)
        {
            double baseX = fromLeft ? this.GetEndPointX(0) : this.GetEndPointX(5);
            double baseY = this.GetInterpolatedValue(baseX, 1);
            xEndpoint = fromLeft ? this.GetEndPointX(5) : this.GetEndPointX(0);

            double xIntersection, yIntersection;
            bool found = this.GetExtrapolatedIntersection(0, baseX, baseY, slope, fromLeft, out xIntersection, out yIntersection, false, true);
            if (found)
            {
                xEndpoint = xIntersection;
            }
            return found;
        }

        /// <summary>
        /// Walks row by row from baseX and returns where a line with the given slope through
        /// (baseX, baseY) crosses the data, or the sigmoidal baseline when useSigmoidalBaselineForY
        /// is set. For cooling data on a non-time axis the direction is flipped, because rows then
        /// run against X.
        /// </summary>
        protected bool GetExtrapolatedIntersection(int xAxis, double baseX, double baseY, double slope, bool toRight, out double xIntersection, out double yIntersection, bool useSigmoidalBaselineForY, bool leaveBufferBeforeTesting)
        {
            xIntersection = double.NaN;
            yIntersection = double.NaN;

            if (this.IsCoolingVsTemperature() && xAxis != TimeColumn)
            {
                toRight = !toRight;
            }

            int[] indices;
            matrix.IndexOf(xAxis, baseX, false, out indices, -1, -1);
            int baseIndex = indices[0];
            // When baseX falls between rows, walking right starts from the upper row, so the first
            // step does not revisit a row behind baseX.
            if (toRight && indices[0] != indices[1])
            {
                baseIndex++;
            }

            double buffer = 0;
            if (leaveBufferBeforeTesting)
            {
                IAnalyseableViewAxis yAxis = MatrixInputData.GraphAxes[1];
                double yRange = yAxis.ScalingMaxBaseUnits - yAxis.ScalingMinBaseUnits;
                // The buffer is a twentieth of the Y axis scale range; no crossing is accepted
                // until the data has moved further than that from baseY.
                buffer = yRange / 20;
            }

            int crossingIndex = -1;
            int step = toRight ? 1 : -1;
            int count;
            if (!useSigmoidalBaselineForY)
            {
                // Without the baseline, the walk may reach either end of the data. With it, the
                // walk stays inside the baseline span, so every baseline lookup stays in range.
                count = toRight ? matrix.RowCount - baseIndex - 1 : baseIndex;
            }
            else
            {
                count = toRight ? this.endPointIndices[1] - baseIndex : baseIndex - this.endPointIndices[0];
            }

            int index = baseIndex;
            int aboveCount = 0;
            int belowCount = 0;
            bool wasLineAbove = false;
            bool testing = false;
            for (int k = 0; k < count; k++)
            {
                index += step;
                double x = matrix[index, xAxis];
                double y = useSigmoidalBaselineForY ? this.baseline[index - this.endPointIndices[0]] : matrix[index, 1];
                // These counts track whether the data has mostly been above or below the base
                // level, which decides from which side a crossing must come.
                if (y > baseY)
                {
                    aboveCount++;
                }
                else
                {
                    belowCount++;
                }

                double lineY = baseY + (x - baseX) * slope;
                bool canTest = true;
                // Without a buffer, the first two steps are never tested, so a crossing right at
                // the base point is ignored. With a buffer, testing begins once the data clears it
                // and then stays on.
                if (!testing && (leaveBufferBeforeTesting || k <= 1))
                {
                    canTest = leaveBufferBeforeTesting && Math.Abs(y - baseY) > buffer;
                }

                if (canTest)
                {
                    testing = true;
                    // A crossing is the line passing the data from the side opposite the data's
                    // majority. Example: data mostly above, and the line rising from below to
                    // above the data at this row.
                    if ((aboveCount > belowCount && lineY > y && !wasLineAbove) || (belowCount > aboveCount && lineY < y && wasLineAbove))
                    {
                        crossingIndex = index - step;
                        break;
                    }
                }

                wasLineAbove = lineY > y;
            }

            if (crossingIndex == -1)
            {
                return false;
            }

            // Intersects the data segment and the line between the crossing row and the next one.
            // Example: data (10,4) to (11,6) and a line through (0,0) with slope 0.5 give x = (0 +
            // 16) / 1.5 ≈ 10.667, y ≈ 5.333.
            double x0 = matrix[crossingIndex, xAxis];
            double x1 = matrix[crossingIndex + step, xAxis];
            double y0 = useSigmoidalBaselineForY ? this.baseline[crossingIndex - this.endPointIndices[0]] : matrix[crossingIndex, 1];
            double y1 = useSigmoidalBaselineForY ? this.baseline[crossingIndex + step - this.endPointIndices[0]] : matrix[crossingIndex + step, 1];
            double lineY0 = (x0 - baseX) * slope + baseY;
            double lineY1 = (x1 - baseX) * slope + baseY;
            double dataSlope = (y1 - y0) / (x1 - x0);
            double lineSlope = (lineY1 - lineY0) / (x1 - x0);
            xIntersection = (lineY0 - x0 * lineSlope - (y0 - x0 * dataSlope)) / (dataSlope - lineSlope);
            yIntersection = xIntersection * dataSlope + y0 - x0 * dataSlope;
            return true;
        }

        protected double CalculateArea(bool isMain)
        {
            return this.CalculateArea(isMain, this.endPointIndices[0]);
        }

        /// <summary>
        /// Trapezoidal area in time between the signal and the baseline over the span. One tile
        /// runs from the exact start endpoint to the first row, one per row pair, and one from the
        /// last row to the exact end. With isMain it also fills the peak outputs, _peakHeight and
        /// the running integral, and writes results to the zone. nonLinearStartIndex is the row the
        /// baseline vector starts at.
        /// </summary>
        protected virtual double CalculateArea(bool isMain, int nonLinearStartIndex)
        {
            bool isLinear = this.BaselineType == PeakIntegrationBaseline.Linear;
            double startX = this.endPointValues[0, 0];
            double endX = this.endPointValues[1, 0];
            double startTime = this.endPointValues[0, 2];
            double endTime = this.endPointValues[1, 2];
            double startY = this.endPointValues[0, 1];
            double endY = this.endPointValues[1, 1];
            int startIndex = this.endPointIndices[0];
            int endIndex = this.endPointIndices[1];

            double baselineSlope = double.NaN;
            if (isLinear)
            {
                baselineSlope = this.linearTimeStats.Slope;
            }

            double area = 0;
            int peakIndex = -1;
            double peakY = isNegative ? double.PositiveInfinity : double.NegativeInfinity;
            double peakX = double.NaN;
            double peakTime = double.NaN;
            double peakTemperature = double.NaN;
            double peakHeight = isNegative ? double.PositiveInfinity : double.NegativeInfinity;
            double widthAtHalfHeight = double.NaN;
            int pointIndex = 0;
            // With no split time, the integral counts from the first point.
            bool integralStarted = double.IsNaN(this._integralStartTime);
            bool skipIntegralPoint = false;
            this._integralOffset = 0;

            for (int i = startIndex - 1; i <= endIndex; i++)
            {
                // Signal and time come from the backup input matrix through each row's original
                // index. Out-of-range rows, which occur only at the extra first and last tiles,
                // fall back to index 0, and those tiles use the endpoint values instead.
                int originalIndex = (i >= 0 && i < matrix.RowCount) ? matrix.GetOriginalIndex(i) : 0;
                int nextOriginalIndex = (i >= -1 && i < matrix.RowCount - 1) ? matrix.GetOriginalIndex(i + 1) : 0;
                int pointNumber = (i >= 0 && i < matrix.RowCount) ? this._backupInputPointNumbers[originalIndex] : 0;
                double time0 = i == startIndex - 1 ? startTime : this._backupInputMatrix[originalIndex, 2];
                double time1 = i == endIndex ? endTime : this._backupInputMatrix[nextOriginalIndex, 2];
                double y0 = i == startIndex - 1 ? startY : this._backupInputMatrix[originalIndex, 1];
                double y1 = i == endIndex ? endY : this._backupInputMatrix[nextOriginalIndex, 1];
                double base0 = i == startIndex - 1
                    ? (isLinear ? this.linearTimeStats.GetYAt(startTime) : this.GetInterpolatedNonLinearBaselineY(startTime, 2, nonLinearStartIndex))
                    : (isLinear ? this.linearTimeStats.GetYAt(time0) : this.baseline[i - nonLinearStartIndex]);
                double base1 = i == endIndex
                    ? (isLinear ? this.linearTimeStats.GetYAt(endTime) : this.GetInterpolatedNonLinearBaselineY(endTime, 2, nonLinearStartIndex))
                    : (isLinear ? this.linearTimeStats.GetYAt(time1) : this.baseline[i - nonLinearStartIndex + 1]);
                // Example: signal 5 and 7, baseline 1 and 1, times 10 to 12 give (5 + 7 - 1 - 1) ×
                // 2 / 2 = 10.
                double tileArea = (y0 + y1 - base0 - base1) * (time1 - time0) / 2;

                // The tile holding the split time sets the offset to the area before it plus the
                // tile's share up to the split. Example: a tile from 10 to 12 of area 10 and a
                // split at 10.5 add 2.5. The point at the tile's start is then marked NaN, because
                // it lies before the split.
                if (!integralStarted && time0 <= this._integralStartTime && time1 >= this._integralStartTime)
                {
                    integralStarted = true;
                    skipIntegralPoint = true;
                    this._integralOffset = area;
                    if (!CalroVex.CommonComponents.General.ExtensionMethods.EqualishTo(time0, time1))
                    {
                        double fraction = (this._integralStartTime - time0) / (time1 - time0);
                        this._integralOffset = area + fraction * tileArea;
                    }
                    else
                    {
                        // A zero-width tile needs no fraction, and its point is kept with an
                        // integral of 0.
                        skipIntegralPoint = false;
                    }
                }

                area += tileArea;

                if (isMain)
                {
                    // The first, partial tile only allocates the per-point vectors. Each later
                    // pass records the row at the tile's start, which gives exactly baseline.Count
                    // points.
                    if (i == startIndex - 1)
                    {
                        this._peakHeight = new TAVector(this.baseline.Count);
                        this.integral = new TAVector(this.baseline.Count);
                        this._integralPointIndices = new int[this.baseline.Count];
                    }
                    else
                    {
                        double height = y0 - base0;
                        this._peakHeight[pointIndex] = height;
                        // The extreme height is sought in the peak's direction: the largest for
                        // positive peaks and the smallest for negative ones.
                        if ((!isNegative && height > peakHeight) || (isNegative && height < peakHeight))
                        {
                            peakIndex = i;
                            peakY = y0;
                            peakTime = time0;
                            peakTemperature = this._backupInputMatrix[originalIndex, 3];
                            peakX = this._backupInputMatrix[originalIndex, 0];
                            peakHeight = height;
                        }

                        if (integralStarted && !skipIntegralPoint)
                        {
                            // The integral at a point is the area up to it, without the current
                            // tile, minus the pre-split offset.
                            this.integral[pointIndex] = area - tileArea - this._integralOffset;
                        }
                        else
                        {
                            this.integral[pointIndex] = double.NaN;
                            skipIntegralPoint = false;
                        }

                        this._integralPointIndices[pointIndex] = pointNumber;
                        pointIndex++;
                    }
                }
            }

            if (isMain)
            {
                if (peakIndex != -1)
                {
                    // The linear height is measured against the X-based line through the start
                    // endpoint; the non-linear height against the baseline vector at the peak row.
                    if (isLinear)
                    {
                        baselineSlope = this.linearStats.Slope;
                        peakHeight = peakY - (startY + baselineSlope * (peakX - startX));
                    }
                    else
                    {
                        peakHeight = peakY - this.baseline[peakIndex - startIndex];
                    }

                    // The half-height level is the line through the midpoints between each
                    // endpoint and the peak, evaluated at the peak X, so it follows a sloping
                    // baseline. Example: ends (0,0) and (10,0) with peak (4,8) give a flat level
                    // at 4. The width is the distance between its crossings left and right of the
                    // peak.
                    double halfLeftX = (startX + peakX) / 2;
                    double halfRightX = (endX + peakX) / 2;
                    double halfLeftY = (startY + peakY) / 2;
                    double halfRightY = (endY + peakY) / 2;
                    Statistics halfHeightLine = new Statistics((TAMatrix)null);
                    halfHeightLine.AddPoint(halfLeftX, halfLeftY);
                    halfHeightLine.AddPoint(halfRightX, halfRightY);
                    double halfHeightY = halfHeightLine.GetYAt(peakX);
                    this.GetExtrapolatedIntersection(0, peakX, halfHeightY, halfHeightLine.Slope, false, out halfLeftX, out halfLeftY, false, false);
                    this.GetExtrapolatedIntersection(0, peakX, halfHeightY, halfHeightLine.Slope, true, out halfRightX, out halfRightY, false, false);
                    widthAtHalfHeight = halfRightX - halfLeftX;
                }

                double sampleSize = this.OutputParameters[sampleSizeIndexOutput].Value;
                // Same absolute and normalized split as in DoDividePeak, applied to the whole
                // peak.
                this.OutputParameters[PeakAreaIndexOutput].Value = isNormalizedHeatFlow ? area * sampleSize : area;
                this.OutputParameters[PeakAreaNormalizedIndexOutput].Value = isNormalizedHeatFlow ? area : area / sampleSize;
                this.OutputParameters[PeakAreaUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[PeakAreaIndexOutput].Value);
                this.OutputParameters[PeakAreaNormalizedUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[PeakAreaNormalizedIndexOutput].Value);
                this.OutputParameters[peakHeightIndexOutput].Value = peakHeight;
                this.OutputParameters[peakWidthAtHalfHeightIndexOutput].Value = widthAtHalfHeight;
                this.OutputParameters[peakMaxXIndexOutput].Value = peakX;
                this.OutputParameters[peakMaxYIndexOutput].Value = peakY;
                this.OutputParameters[peakMaxTimeIndexOutput].Value = peakTime;
                this.OutputParameters[PeakMaxTemperatureIndexOutput].Value = peakTemperature;
                this.OutputParameters[baselineSlopeIndexOutput].Value = baselineSlope;

                // The divided-integral outputs hold the area after the split. The offset is added
                // back afterwards, so the returned value is still the full area.
                area -= this._integralOffset;
                this.OutputParameters[dividedIntegralAreaIndexOutput].Value = isNormalizedHeatFlow ? area * sampleSize : area;
                this.OutputParameters[dividedIntegralAreaNormalizedIndexOutput].Value = isNormalizedHeatFlow ? area : area / sampleSize;
                this.OutputParameters[dividedIntegralAreaUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[dividedIntegralAreaIndexOutput].Value);
                this.OutputParameters[dividedIntegralAreaNormalizedUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[dividedIntegralAreaNormalizedIndexOutput].Value);
                this._integralTotal = area;
                area += this._integralOffset;

                if (this.resultsZone != null)
                {
                    using (Transaction transaction = Transaction.On((ITransactionable)this.resultsZone))
                    {
                        Guid modelId = _model.Id;
                        // Scalars are grouped in a bucket keyed by the model id, created on first
                        // use. A scalar already present gets the value appended to its list; a new
                        // one is added hidden.
                        ScalarBucket bucket = this.resultsZone.ScalarPool.GetChildBucket(modelId) ?? this.resultsZone.ScalarPool.AddBucket(modelId);

                        for (int i = 0; i < InputParameters.Count; i++)
                        {
                            AnalysisParameter parameter = InputParameters[i];
                            Guid id = parameter.Scalar.Id;
                            if (bucket.Contains(id))
                            {
                                ((ValueList)bucket[id]).Add(parameter.Value);
                            }
                            else
                            {
                                bucket.Add(id);
                                bucket[id].Visible = false;
                                bucket[id].SetValue(parameter.Value);
                            }
                        }

                        for (int i = 0; i < Parameters.Count; i++)
                        {
                            AnalysisCalculatedParameter parameter = Parameters[i];
                            Guid id = parameter.Scalar.Id;
                            if (bucket.Contains(id))
                            {
                                ((ValueList)bucket[id]).Add(parameter.OutputValue);
                            }
                            else
                            {
                                bucket.Add(id);
                                bucket[id].Visible = false;
                                ((ValueList)bucket[id]).Count = 1;
                                bucket[id].SetValue(parameter.OutputValue);
                            }
                        }

                        for (int i = 0; i < OutputParameters.Count; i++)
                        {
                            AnalysisParameter parameter = OutputParameters[i];
                            Guid id = parameter.Scalar.Id;
                            if (bucket.Contains(id))
                            {
                                ((ValueList)bucket[id]).Add(parameter.Value);
                            }
                            else
                            {
                                bucket.Add(id);
                                bucket[id].Visible = false;
                                bucket[id].SetValue(parameter.Value);
                            }
                        }

                        this.resultsZone.ScalarPool[ScalarIds.Enthalpy].SetValue(this.OutputParameters[PeakAreaIndexOutput].Value);
                        this.resultsZone.ScalarPool[ScalarIds.EnthalpyNormalized].SetValue(this.OutputParameters[PeakAreaNormalizedIndexOutput].Value);
                        this.resultsZone.ScalarPool[ScalarIds.EnthalpyUnsigned].SetValue(this.OutputParameters[PeakAreaUnsignedIndexOutput].Value);
                        this.resultsZone.ScalarPool[ScalarIds.EnthalpyNormalizedUnsigned].SetValue(this.OutputParameters[PeakAreaNormalizedUnsignedIndexOutput].Value);
                    }
                }
            }

            return area;
        }

        /// <summary>
        /// A change to any option that decides which cursors exist tells the model to rebuild its
        /// cursor list.
        /// </summary>
        internal override void SetParameter(AnalysisParameterType type, int index, double value)
        {
            base.SetParameter(type, index, value);
            if (type == AnalysisParameterType.InputValue)
            {
                if (index == BaselineTypeIndexInput ||
                    index == LinearBaselineTypeIndexInput ||
                    index == CalculateOnsetIndexInput ||
                    index == OnsetTypeIndexInput ||
                    index == SigmoidalLeftEndpointTypeIndexInput ||
                    index == SigmoidalRightEndpointTypeIndexInput)
                {
                    _model.OnCursorListChanged();
                }
            }
        }
		
		/// <summary>
		/// Builds the sigmoidal baseline. Each side gets a straight line in time: horizontal at the
		/// endpoint Y, an automatic tangent, or a manual tangent through the cursor pair. The
		/// baseline is then blended from the left line to the right line in proportion to the
		/// cumulative peak area, and this is repeated until the area settles.
		/// </summary>
		protected virtual void DoSigmoidal() 
		{
            // set end y to the unsmoothed signal
            double x1 = 0;
            double x2 = 0;
            switch (this.SigmoidalLeftEndpointType)
            {
                case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
					this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
                    x1 = this.GetEndPointX(0);
                    break;
                case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
					this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
					this.SetEndPointY(1, this.GetInterpolatedValue(this.GetEndPointX(1), 1));
                    // With a manual tangent, the endpoint is the larger X of the pair on the left
                    // and the smaller X on the right, so the span lies between the inner cursors.
                    x1 = Math.Max(this.GetEndPointX(0), this.GetEndPointX(1));
                    break;
            }
            switch (this.SigmoidalRightEndpointType)
            {
                case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
					this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
                    x2 = this.GetEndPointX(5);
                    break;
                case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
					this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
					this.SetEndPointY(4, this.GetInterpolatedValue(this.GetEndPointX(4), 1));
                    x2 = Math.Min(this.GetEndPointX(5), this.GetEndPointX(4));
                    break;
            }

			// fill the endPointValue variables
			this.RegisterEndPointValues(x1, x2);

            int maxIterations = 10;
            // The loop stops when the relative change in area is at most 1 percent, or after 10
            // passes.
            double tolerance = SeedYWhiskerTowardBaseline;

            double left = this.endPointValues[0,1];
			double right = this.endPointValues[1,1];

            double leftX = this.endPointValues[0,2];
            double rightX = this.endPointValues[1,2];

            int startIndex = endPointIndices[0];
            int endIndex = endPointIndices[1];

            bool isCooling = IsCoolingVsTemperature();

            double fixedStraightLeftSlope = 0;
            double fixedStraightLeftIntercept = 0;
            double fixedStraightRightSlope = 0;
            double fixedStraightRightIntercept = 0;
			switch (this.SigmoidalLeftEndpointType)
			{
				case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                    // For cooling data, row 0 is at the right cursor's end, so the left-cursor
                    // settings feed the line that the blend treats as its right side, and the
                    // right-cursor settings feed the left side.
                    if (isCooling)
                    {
                        fixedStraightRightSlope = 0;
                        fixedStraightRightIntercept = right;
                    }
                    else
                    {
                        fixedStraightLeftSlope = 0;
                        fixedStraightLeftIntercept = left;
                    }
					break;
                case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                    {
                        Statistics s; 
                        if (isCooling)
                        {
                            s = this.GetTangentSlope(endIndex, 2);
                            fixedStraightRightSlope = s.Slope;
                            fixedStraightRightIntercept = s.Intercept;
                        }
                        else
                        {
                            s = this.GetTangentSlope(startIndex, 2);
                            fixedStraightLeftSlope = s.Slope;
                            fixedStraightLeftIntercept = s.Intercept;
                        }
                    }
                    break;
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
					int tangentStartIndex = this.GetXIndex(this.GetEndPointX(0));
					int tangentEndIndex = this.GetXIndex(this.GetEndPointX(1));
					Statistics tan = new Statistics(matrix, 2, 1, Math.Abs(tangentEndIndex - tangentStartIndex) + 1, Math.Min(tangentStartIndex, tangentEndIndex));
                    if (isCooling)
                    {
                        fixedStraightRightSlope = tan.Slope;
                        fixedStraightRightIntercept = tan.Intercept;
                    }
                    else
                    {
                        fixedStraightLeftSlope = tan.Slope;
                        fixedStraightLeftIntercept = tan.Intercept;
                    }
					break;
			}
			switch (this.SigmoidalRightEndpointType)
			{
                case PeakIntegrationSigmoidalBaselineEndpoint.Horizontal:
                    if (isCooling)
                    {
                        fixedStraightLeftSlope = 0;
                        fixedStraightLeftIntercept = left;
                    }
                    else
                    {
                        fixedStraightRightSlope = 0;
                        fixedStraightRightIntercept = right;
                    }
                    break;
                case PeakIntegrationSigmoidalBaselineEndpoint.Tangent:
                    {
                        Statistics s;
                        if (isCooling)
                        {
                            s = this.GetTangentSlope(startIndex, 2);
                            fixedStraightLeftSlope = s.Slope;
                            fixedStraightLeftIntercept = s.Intercept;
                        }
                        else
                        {
                            s = this.GetTangentSlope(endIndex, 2);
                            fixedStraightRightSlope = s.Slope;
                            fixedStraightRightIntercept = s.Intercept;
                        }
                    }
                    break;
				case PeakIntegrationSigmoidalBaselineEndpoint.ManualTangent:
					int tangentStartIndex = this.GetXIndex(this.GetEndPointX(5));
					int tangentEndIndex = this.GetXIndex(this.GetEndPointX(4));
					Statistics tan = new Statistics(matrix, 2, 1, Math.Abs(tangentEndIndex - tangentStartIndex) + 1, Math.Min(tangentStartIndex, tangentEndIndex));
                    if (isCooling)
                    {
                        fixedStraightLeftSlope = tan.Slope;
                        fixedStraightLeftIntercept = tan.Intercept;
                    }
                    else
                    {
                        fixedStraightRightSlope = tan.Slope;
                        fixedStraightRightIntercept = tan.Intercept;
                    }
					break;
			}
            
            // The first baseline is the straight line in time between the endpoints, which gives
            // an initial area for the fractions.
            this.baseline = new TAVector(endIndex - startIndex + 1);
			double lineSlope = (right - left) / (rightX - leftX);
			double lineIntercept = left - lineSlope * leftX;
			for (int i = startIndex; i <= endIndex; i++)
            {
				this.baseline[i - startIndex] = lineSlope * matrix[i, 2] + lineIntercept;
            }

			double areaOutput = CalculateArea(false);

			int nIterations = 0;
			double stepAreaOutput;
			do
			{
				stepAreaOutput = areaOutput;
				areaOutput = 0;
				for (int i = startIndex - 1; i <= endIndex; i++)
				{
                    double x = (i == startIndex - 1) ? leftX : matrix[i, 2];
                    double xNext = (i == endIndex) ? rightX : matrix[i + 1, 2];
                    double y = (i == startIndex - 1) ? left : matrix[i, 1];
                    double y1 = (i == endIndex) ? right : matrix[i + 1, 1];
                    double y10 = (i == startIndex - 1) ? left : baseline[i - startIndex];
                    double y11 = (i == endIndex) ? right : baseline[i - startIndex + 1];
					double tileArea = ((y + y1 - y10 - y11) * (xNext - x)) / 2;
                    areaOutput += tileArea;

                    if (i == startIndex - 1)
                    {
                        // ignore
                    }
                    else
                    {
                        double leftAreaBase = matrix[i, 2] * fixedStraightLeftSlope + fixedStraightLeftIntercept;
                        double rightAreaBase = matrix[i, 2] * fixedStraightRightSlope + fixedStraightRightIntercept;
                        double y00 = leftAreaBase + (areaOutput / stepAreaOutput) * (rightAreaBase - leftAreaBase);
                        this.baseline[i - startIndex] = y00;
                    }
				}
				// The area used for the convergence test is recomputed with CalculateArea from the
				// backup data.
				areaOutput = CalculateArea(false);
				nIterations++;
            
			} while (nIterations < maxIterations && Math.Abs(areaOutput - stepAreaOutput) / Math.Abs(stepAreaOutput) > tolerance);

			isNegative = IsNegative2();

            double sampleSize = this.OutputParameters[sampleSizeIndexOutput].Value;
            this.OutputParameters[PeakAreaIndexOutput].Value = isNormalizedHeatFlow ? areaOutput * sampleSize : areaOutput;
            this.OutputParameters[PeakAreaNormalizedIndexOutput].Value = isNormalizedHeatFlow ? areaOutput : areaOutput / sampleSize;
            this.OutputParameters[PeakAreaUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[PeakAreaIndexOutput].Value);
            this.OutputParameters[PeakAreaNormalizedUnsignedIndexOutput].Value = Math.Abs(this.OutputParameters[PeakAreaNormalizedIndexOutput].Value);
		}
		
		/// <summary>
		/// Builds the spline baseline through three rows at each end of the span, interpolated in
		/// time. Example: span rows 10 to 40 use rows 10, 11, 12, 38, 39 and 40. MathNet's sorted
		/// Akima variant takes these times as given, in row order.
		/// </summary>
		protected virtual void DoSpline() 
		{
			int i;

			TAMatrix data;
			
            // calculate start and end points
            // fill the endPointValue variables
            this.SetEndPointY(0, this.GetInterpolatedValue(this.GetEndPointX(0), 1));
            this.SetEndPointY(5, this.GetInterpolatedValue(this.GetEndPointX(5), 1));
            this.RegisterEndPointValues(this.GetEndPointX(0), this.GetEndPointX(5));

			int leftIndex = endPointIndices[0];
			int rightIndex = endPointIndices[1];

			// find points for the spline
			int points = rightIndex - leftIndex + 1;
			this.baseline = new TAVector(points);

			int[] spindex = new int[6];
			for (i = 0; i < 3; i++)
			{
				spindex[i] = leftIndex + i;
				spindex[i + 3] = rightIndex - 3 + i + 1;
			}
			data = new TAMatrix();
            data.CopyFrom(matrix, spindex); 


			MathNet.Numerics.Interpolation.CubicSpline cubSpline = MathNet.Numerics.Interpolation.CubicSpline.InterpolateAkimaSorted(data[2].ToArray(), data[1].ToArray());
			for (i = 0; i < points; i++)
			{
				double x = (matrix[i + leftIndex, 2]);
				this.baseline[i] = cubSpline.Interpolate(x);
			}

			// The direction is decided by whether most points lie below the spline.
			this.isNegative = this.IsNegativeNonLinearBaseline();
		}

        /// <summary>
        /// Leaving secondary adjusting copies the dragged drops into the divide-at inputs, with NaN
        /// for unused ones. Leaving tertiary adjusting copies the split X. Entering or leaving
        /// either mode notifies the model's matching cursor list and simulates a parameter change,
        /// so the analysis reruns.
        /// </summary>
        public override AnalysisStepState State
        {
            get
            {
                return base.State;
            }
            set
            {
                bool oldSecondary = this.State == AnalysisStepState.FinishedAndSecondaryAdjusting;
                bool oldTertiary = this.State == AnalysisStepState.FinishedAndTertiaryAdjusting;
                base.State = value;
                bool newSecondary = this.State == AnalysisStepState.FinishedAndSecondaryAdjusting;
                bool newTertiary = this.State == AnalysisStepState.FinishedAndTertiaryAdjusting;
                if (oldSecondary)
                {
                    this.IgnoreParameterChanges = true;
                    for (int i = 0; i < MaxRegions; i++)
                    {
                        this.InputParameters[DivideAtValueIndexInput + i].Value = i < this.DivisionCount - 1 ? this.LimitParameters[DivideAtEndpoint1IndexCalced + i].Value : double.NaN;
                    }
                    this.IgnoreParameterChanges = false;
                }
                else if (oldTertiary)
                {
                    this.IgnoreParameterChanges = true;
                    this.InputParameters[DivideRunningIntegralAtIndexInput].Value = this.LimitParameters[DivideRunningIntegralAtIndexCalced].Value;
                    this.IgnoreParameterChanges = false;
                }

                if (newSecondary || oldSecondary)
                {
                    _model.OnSecondaryCursorListChanged();
                    SimulateParameterChanged();
                }
                else if (newTertiary || oldTertiary)
                {
                    _model.OnTertiaryCursorListChanged();
                    SimulateParameterChanged();
                }
            }
        }

        /// <summary>
        /// Drop adjustment is offered only when peak division is on.
        /// </summary>
        public override bool CanSecondaryAdjust
        {
            get
            {
                return base.CanSecondaryAdjust && this.DividePeak;
            }
        }

        /// <summary>
        /// Split adjustment is offered only when the running integral is shown.
        /// </summary>
        public override bool CanTertiaryAdjust
        {
            get
            {
                return base.CanTertiaryAdjust && this.ShowRunningIntegral;
            }
        }

        /// <summary>
        /// Adds the six cursor limits, then each drop whose scalar is visible under its own mapped
        /// variable.
        /// </summary>
        protected override void AddLimitParametersToAnalysisZone(IResultsZone zone, int pointNumber)
		{
            AddNLimitParametersToAnalysisZone(6, zone, pointNumber);
            for (int i = 0; i < MaxRegions; i++)
            {
                AnalysisParameter parameter = LimitParameters[DivideAtEndpoint1IndexCalced + i];
                if (parameter.Scalar.Visible)
                {
                    AddValueToAnalysisZone(zone, pointNumber, parameter.Value, this.analysisZoneLimitDivideAtVariables[i]);
                }
            }
		}

        /// <summary>
        /// Gives each per-region output its region's variable. Example: slot 63 lies in the
        /// signed-area block that starts at 60, so it maps to entry 3 of _enthalpyIds. Other slots
        /// use the base mapping.
        /// </summary>
        protected override Guid GetOutputParameterVariableForAddingToAnalysisZone(AnalysisParameter outputParameter, int index)
        {
            if (index >= peakDivisionAreaUnsignedIndexOutput && index < peakDivisionAreaUnsignedIndexOutput + MaxRegions)
            {
                return _enthalpyUnsignedIds[index - peakDivisionAreaUnsignedIndexOutput];
            }
            else if (index >= peakDivisionAreaNormalizedUnsignedIndexOutput && index < peakDivisionAreaNormalizedUnsignedIndexOutput + MaxRegions)
            {
                return _enthalpyNormalizedUnsignedIds[index - peakDivisionAreaNormalizedUnsignedIndexOutput];
            }
            else if (index >= peakDivisionAreaIndexOutput && index < peakDivisionAreaIndexOutput + MaxRegions)
            {
                return _enthalpyIds[index - peakDivisionAreaIndexOutput];
            }
            else if (index >= peakDivisionAreaNormalizedIndexOutput && index < peakDivisionAreaNormalizedIndexOutput + MaxRegions)
            {
                return _enthalpyNormalizedIds[index - peakDivisionAreaNormalizedIndexOutput];
            }
            else if (index >= peakDivisionAreaPercentageIndexOutput && index < peakDivisionAreaPercentageIndexOutput + MaxRegions)
            {
                return _areaPercentageIds[index - peakDivisionAreaPercentageIndexOutput];
            }

            return base.GetOutputParameterVariableForAddingToAnalysisZone(outputParameter, index);
        }
		

		/// <summary>
		/// A new step checks for, and adds, the time and temperature data and stores the sample
		/// size; failure aborts initialization. A restored step reloads only the onset flag. The
		/// results zone is stored whether initialization succeeded or not.
		/// </summary>
		protected override bool BespokeInitializationEpilogue()
		{
			bool result = base.BespokeInitializationEpilogue();
            IResultsZone dataZone = MatrixInputData.InputZone;
			if (result && dataZone != null)
			{
                InitializeTemperatureVariable();

				if (!_deserialized)
				{
					if (!CheckForAndAddTimeAndTemperature(false))
					{
						return false;
					}

					if (this.rememberSampleSize)
					{
					    OutputParameters[sampleSizeIndexOutput].Value = SampleSize;
					}
				}
				else
				{
					onsetPresent = OutputParameters[onsetPresentIndexOutput].Scalar.GetBool();
				}
			}

            this.resultsZone = dataZone;

			return result;
		}

        /// <summary>
        /// Grouped label switches for the baseline endpoints, in full, marker-only, X-only and
        /// Y-only forms, plus the onset endpoints.
        /// </summary>
        protected override void CreateLimitParameterLabelVisibility()
        {
	        this.LabelVisibility.Add("BaselineEndPoints", Resources.LabelVisibilityBaselineEndpoints, false);
            this.LabelVisibility.Add("BaselineEndPointsNoText", Resources.LabelVisibilityBaselineEndpointsNoText, false);
	        this.LabelVisibility.Add("BaselineEndPointsX", Resources.LabelVisibilityBaselineEndpointsX, false);
	        this.LabelVisibility.Add("BaselineEndPointsY", Resources.LabelVisibilityBaselineEndpointsY, false);
			this.LabelVisibility.Add("OnsetEndPoints", Resources.LabelVisibilityOnsetEndpoints, false);
		}
		
		/// <summary>
		/// Labels input slots 0 to 10 and from 21 on; the divide-at slots 11 to 20 get no entries.
		/// </summary>
		protected override void CreateInputParameterLabelVisibility()
		{
            IVariablePreferences prefs = (Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            for (int i = BaselineTypeIndexInput; i < 11; i++)
            {
                if (InputParameters[i].Scalar.Visible)
                {
                    this.LabelVisibility.Add(LabelVisibilityKey.InputParameter(i), InputParameters[i].GetNameText(prefs), InputParameters[i].DefaultLabelVisibility);
                }
            }

            for (int i = ShowRunningIntegralIndexInput; i < InputParameters.Count; i++)
            {
                if (InputParameters[i].Scalar.Visible)
                {
                    this.LabelVisibility.Add(LabelVisibilityKey.InputParameter(i), InputParameters[i].GetNameText(prefs), InputParameters[i].DefaultLabelVisibility);
                }
            }
		}

        protected override void CreateOutputParameterLabelVisibility()
        {
            IVariablePreferences prefs = (Utils.MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            for (int i = 0; i <= LastLabelledOutputParameterIndexBeforePeakDivisions; i++)
            {
                if (OutputParameters[i].Scalar.Visible)
                {
                    LabelVisibility.Add(LabelVisibilityKey.OutputParameter(i), OutputParameters[i].GetNameText(prefs), OutputParameters[i].DefaultLabelVisibility);
                }
            }
            if (FirstLabelledOutputParameterIndexAfterPeakDivisions != -1)
            {
                for (int i = FirstLabelledOutputParameterIndexAfterPeakDivisions; i < OutputParameters.Count; i++)
                {
                    if (OutputParameters[i].Scalar.Visible)
                    {
                        LabelVisibility.Add(LabelVisibilityKey.OutputParameter(i), OutputParameters[i].GetNameText(prefs), OutputParameters[i].DefaultLabelVisibility);
                    }
                }
            }

                // Region outputs are switched by four group keys rather than one entry per slot;
                // the area groups start visible.
                this.LabelVisibility.Add("PeakRegionsLeft", Resources.PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_left, false);
                this.LabelVisibility.Add("PeakRegionsRight", Resources.PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_right, false);
                this.LabelVisibility.Add("PeakRegionsArea", Resources.PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area, true);
                this.LabelVisibility.Add("PeakRegionsAreaPercent", Resources.PeakIntegrationStep_CreateOutputParameterLabelVisibility_Peak_regions_area__, true);
        }

        /// <summary>
        /// Decides whether a parameter's label shows and which label slot it uses. Onset labels are
        /// hidden when onset is off. Input and output values use the base visibility, except region
        /// outputs, which are handled here. Onset limits and baseline limits are handled by their
        /// own branches.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
		{
            suppressText = false;
			bool visible = false;
			labelIndex = this.labelBaseline;

            if (!this.CalculateOnset && this.IsOnsetLabel(type, index))
            {
                return false;
            }

            if (type == AnalysisParameterType.InputValue || type == AnalysisParameterType.OutputValue)
			{
                // Region outputs bypass the base check; the rules below then decide their
                // visibility.
                if (type == AnalysisParameterType.OutputValue && index >= peakDivisionLeftIndexOutput && index < (peakDivisionAreaPercentageIndexOutput + 10))
                {
                    visible = true;
                }
                else
                {
                    visible = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
                }

				if (visible)
				{
                    if (type == AnalysisParameterType.OutputValue)
                    {
                        if (index >= peakDivisionLeftIndexOutput && index < (peakDivisionAreaPercentageIndexOutput + 10))
                        {
                            // The region number is the offset within its block of ten. Example:
                            // slot 63 gives (63 - 20) % 10 = 3, which is hidden unless at least
                            // four regions exist.
                            int i = (index - this.peakDivisionLeftIndexOutput) % 10;
                            if (i >= this.DivisionCount)
                            {
                                visible = false;
                            }
                            else
                            {
                                int otherLabelIndex;
                                // A region value is hidden when the matching whole-peak area label
                                // is hidden, or when its group key is off. The PeakRegionsArea key
                                // covers all four area blocks, 40 to 79.
                                if (((index >= peakDivisionAreaUnsignedIndexOutput) && (index < peakDivisionAreaUnsignedIndexOutput + 10) && !IsLabelVisible(AnalysisParameterType.OutputValue, PeakAreaUnsignedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
                                    || ((index >= peakDivisionAreaNormalizedUnsignedIndexOutput) && (index < this.peakDivisionAreaNormalizedUnsignedIndexOutput + 10) && supportsNormalized && !IsLabelVisible(AnalysisParameterType.OutputValue, PeakAreaNormalizedUnsignedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
                                    || ((index >= peakDivisionAreaIndexOutput) && (index < this.peakDivisionAreaIndexOutput + 10) && !IsLabelVisible(AnalysisParameterType.OutputValue, PeakAreaIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
                                    || ((index >= peakDivisionAreaNormalizedIndexOutput) && (index < this.peakDivisionAreaNormalizedIndexOutput + 10) && supportsNormalized && !IsLabelVisible(AnalysisParameterType.OutputValue, PeakAreaNormalizedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
                                    || ((index >= peakDivisionLeftIndexOutput) && (index < peakDivisionLeftIndexOutput + 10) && !labelVisibility["PeakRegionsLeft"].Visible)
                                    || ((index >= peakDivisionRightIndexOutput) && (index < peakDivisionRightIndexOutput + 10) && !labelVisibility["PeakRegionsRight"].Visible)
                                    || ((index >= peakDivisionAreaUnsignedIndexOutput) && (index < this.peakDivisionAreaPercentageIndexOutput) && !labelVisibility["PeakRegionsArea"].Visible)
                                    || ((index >= peakDivisionAreaPercentageIndexOutput) && (index < peakDivisionAreaPercentageIndexOutput + 10) && !labelVisibility["PeakRegionsAreaPercent"].Visible))
                                {
                                    visible = false;
                                }

                                // Example: region 3 with an onset present uses label 6 + 3 = 9.
                                labelIndex = ((this.onsetPresent ? this.labelDivision1 : this.labelDivision1WithoutOnset) + i);
                            }
					    }
                        else if (index >= this.PeakAreaUnsignedIndexOutput && index <= this.PeakAreaNormalizedIndexOutput)
					    {
						    labelIndex = CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
					    }
					    else if (index >= this.peakHeightIndexOutput && index <= this.PeakMaxTemperatureIndexOutput)
					    {
						    labelIndex = this.labelPeak;
					    }
					    else if (index >= this.OnsetXIndexOutput && index <= this.onsetTemperatureIndexOutput)
					    {
						    labelIndex = this.labelOnsetPoint;
					    }
                        else if (index == this.specialAreaCalculationPercentCrystallizedIndexOutput)
                        {
                            visible = this.SpecialAreaCalculation && this.SpecialAreaCalculationType == SpecialAreaCalculationType.PercentCrystallinity;
                            labelIndex = CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
                        }
                        else if (index == this.specialAreaCalculationPercentCuredIndexOutput)
                        {
                            visible = this.SpecialAreaCalculation && this.SpecialAreaCalculationType == SpecialAreaCalculationType.PercentCure;
                            labelIndex = CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
                        }
                        else if (index == this.specialAreaCalculationHeatPerMoleIndexOutput)
                        {
                            // The two heat-per-mole outputs are mutually exclusive: the Cal form
                            // shows when the preferred unit text for the heat-flow variable
                            // contains "cal", and the other form shows otherwise.
                            visible = this.SpecialAreaCalculation && 
                                      this.SpecialAreaCalculationType == SpecialAreaCalculationType.HeatPerMole && 
                                      !((CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.Variables.IVariablesApp).VariablesHandler.
                                            VariablePreferences[this.isNormalizedHeatFlow ? "NormalizedHeatFlow" : "HeatFlow"].Contains("cal"));
                            labelIndex = CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
                        }
                        else if (index == this.specialAreaCalculationHeatPerMoleCalIndexOutput)
                        {
                            visible = this.SpecialAreaCalculation &&
                                      this.SpecialAreaCalculationType == SpecialAreaCalculationType.HeatPerMole &&
                                      (CalroVex.Utils.MainApp.App as CalroVex.CommonComponents.Variables.IVariablesApp).VariablesHandler.
                                            VariablePreferences[this.isNormalizedHeatFlow ? "NormalizedHeatFlow" : "HeatFlow"].Contains("cal");
                            labelIndex = CalculateOnset ? this.labelOnsetPoint : this.labelPeak;
                        }
					    else if (index >= this.dividedIntegralAreaUnsignedIndexOutput && index <= this.dividedIntegralAreaNormalizedIndexOutput)
					    {
						    // Divided-integral values show only with a split running integral, and
						    // only when the matching whole-peak area label also shows.
						    visible = this.ShowRunningIntegral && this.DivideRunningIntegral;
						    labelIndex = this.labelOnsetPoint;

						    if (visible)
						    {
                                int otherLabelIndex;
							    if ((index == this.dividedIntegralAreaUnsignedIndexOutput && !IsLabelVisible(AnalysisParameterType.OutputValue, this.PeakAreaUnsignedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
								    || (index == this.dividedIntegralAreaNormalizedUnsignedIndexOutput && !IsLabelVisible(AnalysisParameterType.OutputValue, this.PeakAreaNormalizedUnsignedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
								    || (index == this.dividedIntegralAreaIndexOutput && !IsLabelVisible(AnalysisParameterType.OutputValue, this.PeakAreaIndexOutput, out otherLabelIndex, out suppressText, labelVisibility))
								    || (index == this.dividedIntegralAreaNormalizedIndexOutput && !IsLabelVisible(AnalysisParameterType.OutputValue, this.PeakAreaNormalizedIndexOutput, out otherLabelIndex, out suppressText, labelVisibility)))
                                {
                                    visible = false;
                                }
						    }
					    }
                    }
				}
			}
			else if (index == OnsetEndPointX1IndexCalced || index == OnsetEndPointX2IndexCalced || index == OnsetEndPointY1IndexCalced || index == OnsetEndPointY2IndexCalced)
			{
                if (labelVisibility["OnsetEndPoints"].Visible)
                {
				    // Limit slots 2, 3, 8 and 9 reduce modulo 6 to onset cursor 2 or 3; the label
				    // shows only if that cursor is visible.
				    if (XCursorParametersVisible.Contains(index % XCursorCount))
				    {
					    visible = true;
					    labelIndex = this.labelOnsetPoint;
				    }
				}
			} 
			else if (index < DivideAtEndpoint1IndexCalced)
			{
				// Baseline limits below slot 12 are shown by the general endpoint switches for
				// other parameter types, or by the X- and Y-specific rules for limit X and limit Y
				// values.
				if ((type != AnalysisParameterType.LimitValueX && type != AnalysisParameterType.LimitValueY) && (labelVisibility["BaselineEndPoints"].Visible == true || labelVisibility["BaselineEndPointsNoText"].Visible == true)
                    ||
                    (type == AnalysisParameterType.LimitValueX && LimitValueXVisible(labelVisibility))
                    ||
                    (type == AnalysisParameterType.LimitValueY && LimitValueYVisible(labelVisibility)))
				{
                    suppressText = labelVisibility["BaselineEndPointsNoText"].Visible;
					int limitIndex = index % XCursorCount;
					bool isCooling = this.IsCoolingVsTemperature();
					if (XCursorParametersVisible.Contains(limitIndex))
					{
						visible = true;
						// Cursors named by the first two xCursorIndices entries are labelled as
						// the left endpoint, and the others as the right; cooling data swaps the
						// two labels.
						if (limitIndex == xCursorIndices[1] || limitIndex == xCursorIndices[0])
						{
							labelIndex = isCooling ? this.labelRightEndPoint : this.labelLeftEndPoint;
						}
						else
						{
							labelIndex = isCooling ? this.labelLeftEndPoint : this.labelRightEndPoint;
						}
					}
				}
			}

			return visible;
        }

        /// <summary>
        /// X limit labels show with the X-only switch, with the full switch unless CursorPointsY is
        /// on, or with the marker-only switch unless the Y-only switch is on. LimitValueYVisible
        /// mirrors this for Y.
        /// </summary>
        private bool LimitValueXVisible(AnalysisStepLabelVisibility labelVisibility)
        {
            return (labelVisibility["BaselineEndPointsX"].Visible)
                ||
                (labelVisibility["BaselineEndPoints"].Visible && !labelVisibility["CursorPointsY"].Visible)
                ||
                (labelVisibility["BaselineEndPointsNoText"].Visible && !labelVisibility["BaselineEndPointsY"].Visible);
        }

        private bool LimitValueYVisible(AnalysisStepLabelVisibility labelVisibility)
        {
            return (labelVisibility["BaselineEndPointsY"].Visible)
                ||
                (labelVisibility["BaselineEndPoints"].Visible && !labelVisibility["CursorPointsX"].Visible)
                ||
                (labelVisibility["BaselineEndPointsNoText"].Visible && !labelVisibility["BaselineEndPointsX"].Visible);
        }

        /// <summary>
        /// For stored content with format version 7 to 15 that carries a CursorPoints key, adds the
        /// BaselineEndPointsX and BaselineEndPointsY entries that IsLabelVisible reads.
        /// </summary>
        protected override void FastReadContentRestoreLabelVisibility(byte thisVersion)
        {
            if (thisVersion < 16 && thisVersion > 6)
            {
                if (LabelVisibility.Any(x => x.Key == "CursorPoints"))
                {
                    LabelVisibility.Add("BaselineEndPointsX", Resources.LabelVisibilityCursorPointsX, false);
                    LabelVisibility.Add("BaselineEndPointsY", Resources.LabelVisibilityCursorPointsY, false);
                }
            }
        }
		
		internal override int LabelCount 
		{ 
			get 
			{ 
				// Four fixed labels, two more when an onset exists, and one per region.
				return this.onsetPresent ? 6 + this.DivisionCount : 4 + this.DivisionCount;
			} 
		}

        public override bool SupportsShading { get { return true; } }
        protected override bool RequiresClipping { get { return true; } }
        protected override bool RequiresUnclipping { get { return true; } }
        /// <summary>
        /// Also used as the sigmoidal iteration's relative tolerance.
        /// </summary>
        protected const double SeedYWhiskerTowardBaseline = 0.01;
        protected const int TimeColumn = 2;
        protected const int TemperatureColumn = 3;

        /// <summary>
        /// Seeds the shading fill just inside the peak from its maximum toward the baseline.
        /// Example: peak Y 10 and height 8 give 10 - 0.08 = 9.92. Bounding curves, the shading
        /// curve with curve 0, are given only for cooling data when GenerateTheoreticalCurve added
        /// one.
        /// </summary>
        public override void GetShading(out double[] xPosition, out double[] yPosition, out int[] color, out bool[] enabled, out List<int>[] boundingCurveIndices)
        {
            xPosition = new double[1];
            yPosition = new double[1];
            color = new int[1];
            enabled = new bool[1];
            if (!this.IsCoolingVsTemperature() || this._shadingDataOutputIndex < 0)
            {
                boundingCurveIndices = null;
            }
            else
            {
                boundingCurveIndices = new List<int>[1];
                boundingCurveIndices[0] = new List<int>();
                boundingCurveIndices[0].Add(this._shadingDataOutputIndex);
                boundingCurveIndices[0].Add(0);
            }

            xPosition[0] = this.OutputParameters[peakMaxXIndexOutput].Value;
            yPosition[0] = this.OutputParameters[peakMaxYIndexOutput].Value - this.OutputParameters[peakHeightIndexOutput].Value * SeedYWhiskerTowardBaseline;
            color[0] = Appearance.ShadingColor.ToArgb();
            enabled[0] = Appearance.UseShading;
        }

        /// <summary>
        /// All six cursors get initial X positions.
        /// </summary>
        protected override void GuessStartParameters()
        {
            List<int> indices = new List<int>();
            indices.Add(0);
            indices.Add(1);
            indices.Add(2);
            indices.Add(3);
            indices.Add(4);
            indices.Add(5);
            SetInitialEndPointXValues(indices);
        }

        protected override void AddLimitCurves()
        {
        }

        protected override int SingleLabelIndex
        {
            get { return labelPeak; }
        }

        /// <summary>
        /// Region labels occupy the last DivisionCount label slots, so those slots get arrows.
        /// LabelSuppressMarkers below turns off their markers in the same way.
        /// </summary>
        internal override bool[] LabelDrawArrows
        {
            get
            {
                bool[] arrows = base.LabelDrawArrows;
                if (DivisionCount > 0)
                {
                    for (int i = 0; i < this.DivisionCount; i++)
                    {
                        arrows[arrows.Length - 1 - i] = true;
                    }
                }
                return arrows;
            }
        }

        internal override bool[] LabelSuppressMarkers
        {
            get
            {
                bool[] suppressMarkers = base.LabelSuppressMarkers;
                if (DivisionCount > 0)
                {
                    for (int i = 0; i < this.DivisionCount; i++)
                    {
                        suppressMarkers[suppressMarkers.Length - 1 - i] = true;
                    }
                }
                return suppressMarkers;
            }
        }

        public override bool PreserveTimeOrderForInitialLimits
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Both forms are created on first use and then reused.
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get { return inputParametersForm ?? (inputParametersForm = new PeakIntegrationInputParametersForm(_model as PeakIntegrationModel)); }
        }
        public override System.Windows.Forms.Control InputLimitsForm
        {
            get { return inputLimitsForm ?? (inputLimitsForm = new PeakIntegrationLimitsForm(_model as PeakIntegrationModel)); }
        }

        /// <summary>
        /// Outside secondary adjusting a drop edits its input; during it, the drop edits its limit
        /// slot, which the State setter copies back on exit. GetSecondaryDivideAtValues reads from
        /// the same places, with NaN for unused drops.
        /// </summary>
        internal void SetSecondaryDivideAtValue(int index, double value)
        {
            if (State != AnalysisStepState.FinishedAndSecondaryAdjusting)
            {
                this.InputParameters[DivideAtValueIndexInput + index].Value = value;
            }
            else
            {
                LimitParameters[DivideAtEndpoint1IndexCalced + index].Value = value;
            }
        }

        internal double[] GetSecondaryDivideAtValues()
        {
            double[] values = new double[MaxRegions];
            if (this.State != AnalysisStepState.FinishedAndSecondaryAdjusting)
            {
                for (int i = 0; i < MaxRegions; i++)
                {
                    values[i] = this.InputParameters[DivideAtValueIndexInput + i].Value;
                }
            }
            else
            {
                for (int i = 0; i < MaxRegions; i++)
                {
                    values[i] = i < this.DivisionCount - 1 ? this.LimitParameters[DivideAtEndpoint1IndexCalced + i].Value : double.NaN;
                }
            }

            return values;
        }

        /// <summary>
        /// The split X follows the same input-or-limit rule, keyed on tertiary adjusting.
        /// </summary>
        internal void SetTertiaryDivideAtValue(double value)
        {
            if (State != AnalysisStepState.FinishedAndTertiaryAdjusting)
            {
                this.InputParameters[DivideRunningIntegralAtIndexInput].Value = value;
            }
            else
            {
                LimitParameters[DivideRunningIntegralAtIndexCalced].Value = value;
            }
        }

        internal double GetTertiaryDivideAtValues()
        {
            double divideAt;
            if (this.State != AnalysisStepState.FinishedAndTertiaryAdjusting)
            {
                divideAt = this.InputParameters[DivideRunningIntegralAtIndexInput].Value;
            }
            else
            {
                divideAt = this.LimitParameters[DivideRunningIntegralAtIndexCalced].Value;
            }

            return divideAt;
        }

		private void ClearOnset()
		{
			this.OutputParameters[onsetPresentIndexOutput].Scalar.SetValue(false);
		}

        /// <summary>
        /// Finds the X position of the first local maximum of the smoothed peak height whose
        /// prominence reaches max(3 x baseline noise, 5% of the highest smoothed value).
        /// Returns the X of the peak maximum if no such peak is found.
        /// </summary>
        private double FindFirstProminentPeakX()
        {
            double peakMaxX = this.OutputParameters[this.peakMaxXIndexOutput].Value;
            if (this._peakHeight == null || this._peakHeight.Count < 3)
                return peakMaxX;

            // Needs at least three points, because a local maximum needs neighbours on both sides.
            int n = this._peakHeight.Count;

            // Flip the sign so that the peak points upwards
            double posSign = isNegative ? -1.0 : 1.0;

            // --- Moving average over +/-0.5% of the points ---
            int halfWin = Math.Max(1, n / 200);
            double[] smooth = new double[n];
            double rolSum = 0, globalMax = 0;
            int leadPtr = 0, trailPtr = -1;
            for (int i = 0; i < n; i++)
            {
                int rH = Math.Min(n - 1, i + halfWin);
                while (trailPtr < rH) { trailPtr++; rolSum += posSign * _peakHeight[trailPtr]; }
                int lH = Math.Max(0, i - halfWin);
                while (leadPtr < lH) { rolSum -= posSign * _peakHeight[leadPtr]; leadPtr++; }
                smooth[i] = rolSum / (trailPtr - leadPtr + 1);
                if (smooth[i] > globalMax) globalMax = smooth[i];
            }

            // --- Estimate baseline noise from the first 10% of the data (min 5 points) ---
            int baseEnd = Math.Min(n, Math.Max(5, n / 10));
            double preSum = 0;
            int preCount = 0;
            for (int i = 0; i < baseEnd; i++)
            {
                // Stop if we somehow encounter what looks like a peak
                if (preCount > 2 && smooth[i] > preSum / preCount + globalMax * 0.05) break;
                preSum += smooth[i];
                preCount++;
            }
            double mean = preSum / preCount;
            double variance = 0;
            for (int i = 0; i < preCount; i++) variance += (smooth[i] - mean) * (smooth[i] - mean);
            double noiseStd = Math.Sqrt(variance / preCount);

            // Threshold: must be clearly above baseline noise and at least 5% of the total height.
            double minIncrease = Math.Max(3.0 * noiseStd, 0.05 * globalMax);

            // --- Scan for the first significant local peak ---
            for (int i = 1; i < n - 1; i++)
            {
                if (smooth[i] <= smooth[i - 1] || smooth[i] <= smooth[i + 1]) continue;

                // Prominence: the scan runs right until a higher value and left until a higher
                // value, keeping the minimum on each side. The higher of the two minima is the
                // local base. The first maximum at least minIncrease above its base wins.
                double peakValue = smooth[i];
                double leftMin = peakValue;
                for (int j = i + 1; j < n; j++)
                {
                    leftMin = Math.Min(leftMin, smooth[j]);
                    if (smooth[j] > peakValue) break;
                }

                double rightMin = peakValue;
                for (int j = i - 1; j >= 0; j--)
                {
                    rightMin = Math.Min(rightMin, smooth[j]);
                    if (smooth[j] > peakValue) break;
                }

                double localBase = Math.Max(leftMin, rightMin);
                double localHeight = peakValue - localBase;

                // Positions in _peakHeight start at the span's first row, so the matrix row is
                // that row plus i.
                if (localHeight >= minIncrease)
                    return matrix[endPointIndices[0] + i, 0];
            }

            return peakMaxX;
        }

		/// <summary>
		/// Computes the onset by fitting a tangent (inflection, automatic or manual) with the onset
		/// cursors and intersecting it with the baseline. It also works out the time and
		/// temperature slopes, scales the unnormalized slope, and optionally writes scalars. It
		/// depends on the peak maximum and the _peakHeight values from CalculateArea.
		/// </summary>
		private void DoOnset() 
		{
            double peakX = this.OutputParameters[this.peakMaxXIndexOutput].Value;
            bool isCoolingVsTemperature = this.IsCoolingVsTemperature();
            // Range from the start endpoint to the peak, or for cooling data from the peak to the
            // right cursor. It sets the tangent window.
            double onsetDropRange = isCoolingVsTemperature ? this.GetEndPointX(5) - peakX : peakX - this.endPointValues[0, 0];

            // Find the first prominent peak in the peak-height array
            double firstPeakX = FindFirstProminentPeakX();
            
            // Compute to find how big the drop section should be, around the onset, to calculate the tangent
            double inflectionSearchRange = double.NaN;

            // When an earlier prominent peak exists, the inflection search is limited to the part
            // of the curve before it, so its edge is not taken for the main peak's.
            if (isCoolingVsTemperature)
            {
                if (firstPeakX < this.endPointValues[0, 0])
                    inflectionSearchRange = this.endPointValues[0, 0] - firstPeakX;
            }
            else
            {
                if (firstPeakX < peakX)
                    inflectionSearchRange = firstPeakX - this.endPointValues[0, 0];
            }

            // Cooling data plotted against temperature is fitted against time instead, so the
            // onset is found on a monotonic axis.
            bool inflectionIsTimeDomain = isCoolingVsTemperature && MatrixInputData.Variables[0] == this._temperatureVariableOnX;

            int peakIndex = GetXIndex(peakX);

            double peakTimeRelative = matrix[peakIndex, TimeColumn] - matrix[endPointIndices[0], TimeColumn];

            // Time of the first prominent peak relative to the start of the peak
            double firstPeakTimeRelative = double.NaN;
            if (!double.IsNaN(inflectionSearchRange))
            {
                int firstIndex = GetXIndex(firstPeakX);
                firstPeakTimeRelative = matrix[firstIndex, 2] - matrix[endPointIndices[0], 2];
            }

            Statistics onsetTangent;
            if (inflectionIsTimeDomain)
            {
                double inflectionSearchRangeTime = (OnsetType == TangentType.Inflection) ? firstPeakTimeRelative : double.NaN;
                onsetTangent = this.DoTangent(this.OnsetType, 2, 3, peakTimeRelative, TangentPosition.Middle, false, inflectionSearchRangeTime, 2);
            }
            else
            {
                onsetTangent = this.DoTangent(this.OnsetType, 2, 3, onsetDropRange, TangentPosition.Middle, false, inflectionSearchRange, -1);
            }

            double onsetX = double.NaN;
            double onsetY = double.NaN;
            bool isLinear = this.BaselineType == PeakIntegrationBaseline.Linear;
            int indexMax = this.GetXIndex(this.OutputParameters[this.peakMaxXIndexOutput].Value);
            double onsetTime = double.NaN;
            Statistics timeGraphSlope = inflectionIsTimeDomain ? onsetTangent : null;
            if (onsetTangent != null)
            {
                if (inflectionIsTimeDomain)
                {
                    // If no crossing with the baseline is found in time, no tangent is drawn and
                    // its slope is not used.
                    if (!this.TryTimeDomainOnsetIntersection(onsetTangent, indexMax, isLinear, out onsetTime, out onsetX, out onsetY, out this.onsetStats))
                    {
                        this.onsetStats = null;
                        timeGraphSlope = null;
                    }
                }
                else
                {
                    if (isLinear)
                    {
                        onsetTangent.GetIntersection(this.linearStats, out onsetX, out onsetY);
                        this.onsetStats = onsetTangent;
                        onsetTime = this.GetInterpolatedValue(onsetX, 2);
                    }
                    else
                    {
                        this.onsetStats = onsetTangent;
                        bool isBackwards = this.IsCoolingVsTemperature();
                        // Walks from the peak-maximum row along the non-linear baseline. The
                        // cooling flip passed here is undone inside GetExtrapolatedIntersection,
                        // so the walk always heads toward lower row indices.
                        this.GetExtrapolatedIntersection(0, matrix[indexMax, 0], this.onsetStats.GetYAt(matrix[indexMax, 0]), this.onsetStats.Slope, isBackwards, out onsetX, out onsetY, true, false);
                        onsetTime = this.GetInterpolatedValue(onsetX, 2);
                    }
                }
            }
            else
            {
                this.onsetStats = null;
            }

            if (double.IsNaN(onsetTime))
                onsetTime = this.GetInterpolatedValue(onsetX, 2);

			double onsetTemperature = inflectionIsTimeDomain
                ? this.GetTemperatureAtTime(onsetTime)
                : this.GetInterpolatedValue(onsetX, 3);

			// With time on X, the tangent slope is the time slope, and the temperature slope is
			// the tangent's rise from the onset to the peak X divided by the temperature change
			// between them. The time-domain case does the same with the time-fitted line.
			// Otherwise the roles of time and temperature swap.
			if (MatrixInputData.Variables[0] == CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds)
			{
				this.OutputParameters[onsetTimeSlopeIndexOutput].Value = onsetTangent != null ? onsetTangent.Slope : double.NaN;
                double onsetYOnlyWin = this.GetInterpolatedValue(onsetX, 3);
                double peakValueYOnlyWin = this.GetInterpolatedValue(matrix[indexMax, 0], 3);
                double intersectionYOnlyWin = onsetY;
                double onsetTangentGetYAtPeakValueVal = onsetTangent != null ? onsetTangent.GetYAt(matrix[indexMax, 0]) : double.NaN;
                this.OutputParameters[onsetTemperatureSlopeIndexOutput].Value = (onsetTangentGetYAtPeakValueVal - intersectionYOnlyWin) / (peakValueYOnlyWin - onsetYOnlyWin);
			}
			else if (inflectionIsTimeDomain)
			{
                this.OutputParameters[onsetTimeSlopeIndexOutput].Value = timeGraphSlope != null ? timeGraphSlope.Slope : double.NaN;
                double onsetYTimeVal = this.GetInterpolatedValue(onsetX, 3);
                double peakValueYTimeVal = this.GetInterpolatedValue(matrix[indexMax, 0], 3);
                double intersectionYTimeVal = onsetY;
                double timeGraphSlopeGetYAtPeakTimeVal = timeGraphSlope != null ? timeGraphSlope.GetYAt(matrix[indexMax, TimeColumn]) : double.NaN;
                this.OutputParameters[onsetTemperatureSlopeIndexOutput].Value = (timeGraphSlopeGetYAtPeakTimeVal - intersectionYTimeVal) / (peakValueYTimeVal - onsetYTimeVal);
			}
			else
			{
                this.OutputParameters[onsetTemperatureSlopeIndexOutput].Value = onsetTangent != null ? onsetTangent.Slope : double.NaN;
                double onsetYTemp = this.GetInterpolatedValue(onsetX, 2);
                double peakValueYTemp = this.GetInterpolatedValue(matrix[indexMax, 0], 2);
                double intersectionYTemp = onsetY;
                double onsetTangentGetYAtPeakValue = onsetTangent != null ? onsetTangent.GetYAt(matrix[indexMax, 0]) : double.NaN;
                this.OutputParameters[onsetTimeSlopeIndexOutput].Value = (onsetTangentGetYAtPeakValue - intersectionYTemp) / (peakValueYTemp - onsetYTemp);
			}
			this.OutputParameters[onsetPresentIndexOutput].Scalar.SetValue(true);
			this.OutputParameters[OnsetXIndexOutput].Value = onsetX;
			this.OutputParameters[onsetYIndexOutput].Value = onsetY;
            this.OutputParameters[onsetTimeIndexOutput].Value = onsetTime;
			this.OutputParameters[onsetTemperatureIndexOutput].Value = onsetTemperature;
			// The unnormalized slope multiplies back by the sample size when the heat flow is
			// normalized.
			this.OutputParameters[onsetTemperatureSlopeUnnormalizedIndexOutput].Value = this.isNormalizedHeatFlow ? this.OutputParameters[onsetTemperatureSlopeIndexOutput].Value * this.OutputParameters[sampleSizeIndexOutput].Value : this.OutputParameters[onsetTemperatureSlopeIndexOutput].Value;

			// fix-up for Fahrenheit and Rankin...
			if (MatrixInputData.Variables[0] != CalroVex.CommonComponents.Variables.VariableConstants.ExperimentTimeSeconds)
			{
				double slope = this.OutputParameters[onsetTemperatureSlopeUnnormalizedIndexOutput].Value;
				double xValueTotal = matrix[indexMax, 0];
				double xValueC = matrix[indexMax, 3];
				// Scales the slope when the X at the peak row matches the column 3 value converted
				// to Fahrenheit or Rankine. Example: a column 3 value of 100 with X 212 matches
				// Fahrenheit.
				if (CalroVex.CommonComponents.General.ExtensionMethods.EqualishTo(xValueTotal, xValueC * 1.8 + 32))
				{
					// Fahrenheit
                    this.OutputParameters[onsetTemperatureSlopeUnnormalizedIndexOutput].Value = slope * 1.8;
				}
				if (CalroVex.CommonComponents.General.ExtensionMethods.EqualishTo(xValueTotal, (xValueC + 273.15) * 1.8))
				{
					// Rankin
                    this.OutputParameters[onsetTemperatureSlopeUnnormalizedIndexOutput].Value = slope * 1.8;
				}
			}

			if (this.writeScalars)
			{
                this.resultsZone.ScalarPool[AnalysisScalarIds.OnsetX].SetValue(this.OutputParameters[this.OnsetXIndexOutput].Value);
                this.resultsZone.ScalarPool[ScalarIds.OnsetTemperature].SetValue(this.OutputParameters[onsetTemperatureIndexOutput].Value);
                this.resultsZone.ScalarPool[ScalarIds.OnsetCalSlope].SetValue(this.OutputParameters[onsetTemperatureSlopeUnnormalizedIndexOutput].Value);
			}
		}

        /// <summary>
        /// Snaps both onset cursors onto the curve, converts their Xs to times when fitting in
        /// time, and passes them to the coordinate overload.
        /// </summary>
        private Statistics DoTangent(TangentType tangentType, int endPoint1, int endPoint2, double range, TangentPosition type, bool atRight = false, double inflectionSearchRange = double.NaN, int xColumn = -1)
        {
            int xAxis = (xColumn >= 0) ? xColumn : 0;

            this.SetEndPointY(endPoint1, this.GetInterpolatedValue(this.GetEndPointX(endPoint1), 1));
            this.SetEndPointY(endPoint2, this.GetInterpolatedValue(this.GetEndPointX(endPoint2), 1));

            double coord1 = (xAxis == 0) ? this.GetEndPointX(endPoint1) : this.GetInterpolatedValue(this.GetEndPointX(endPoint1), 2);
            double coord2 = (xAxis == 0) ? this.GetEndPointX(endPoint2) : this.GetInterpolatedValue(this.GetEndPointX(endPoint2), 2);

            return this.DoTangent(tangentType, coord1, coord2, range, type, atRight, inflectionSearchRange, xAxis);
        }

        /// <summary>
        /// Inflection mode uses the window search. The other modes regress over the rows between
        /// the two coordinates, reordering them if needed. Automatic tangents narrow the window to
        /// an eighth of the range; in Middle mode this is a window of range/16 centred on coord1.
        /// Example: range 40 and coord1 100 give 97.5 to 102.5.
        /// </summary>
        private Statistics DoTangent(TangentType tangentType, double coord1, double coord2, double range, TangentPosition type, bool atRight, double inflectionSearchRange = double.NaN, int xColumn = -1)
        {
            int xAxis = (xColumn >= 0) ? xColumn : 0;

            Statistics tangent = null;
            if (tangentType == TangentType.Inflection)
            {
                tangent = this.FindInflectionWinUA(range, atRight, inflectionSearchRange, (xAxis == 0) ? -1 : xAxis);
            }
            else
            {
                int[] indices = this.GetCoordinateIndices(coord1, xAxis);
                int[] endIndices = this.GetCoordinateIndices(coord2, xAxis);

                // start by assuming the start and end indices to be the extremes
                bool endFirst = indices[0] > endIndices[0];			// assume start and end coords are in increasing order, if not fidget with the values
                int right = endFirst ? Math.Max(endIndices[0], endIndices[1]) : Math.Max(indices[0], indices[1]);
                int left = endFirst ? Math.Min(indices[0], indices[1]) : Math.Min(endIndices[0], endIndices[1]);
                
                // Now, move left or right depending on the desired tangent type
                if (tangentType == TangentType.Tangent)
                {
                    if (type == TangentPosition.Left)
                    {
                        double searchCoordinate = coord1 + range * 0.125;
                        left = this.GetCoordinateIndex(searchCoordinate, xAxis);
                    }
                    else if (type == TangentPosition.Right)
                    {
                        double searchCoordinate = coord2 - range * 0.125;
                        right = this.GetCoordinateIndex(searchCoordinate, xAxis) + 1;
                    }
                    else if (type == TangentPosition.Middle)
                    {
                        double leftXSearch = coord1 - range * 0.125 / 2;
                        double rightXSearch = coord1 + range * 0.125 / 2;
                        right = this.GetCoordinateIndex(leftXSearch, xAxis) + 1;
                        left = this.GetCoordinateIndex(rightXSearch, xAxis);
                    }
                }

                // A window of a single row is widened by one row so the regression has two points.
                if (right == left)
                {
                    if (right > 0)
                    {
                        right--;
                    }
                    else if (left < matrix.RowCount - 1)
                    {
                        left++;
                    }
                }

                tangent = new Statistics(matrix, xAxis, 1, Math.Abs(left - right) + 1, Math.Min(right, left));
            }

            return tangent;
        }

        private int GetCoordinateIndex(double coordinate, int xColumn)
        {
            return GetCoordinateIndices(coordinate, xColumn)[0];
        }

        private int[] GetCoordinateIndices(double coordinate, int xColumn)
        {
            int[] indices;
            matrix.IndexOf(xColumn, coordinate, false, out indices, -1, -1);
            return indices;
        }

        /// <summary>
        /// Intersects the time-fitted tangent with the time baseline, either the straight line or
        /// by walking the non-linear baseline back from baseIndex. It then maps the onset time to X
        /// and builds a line in X for drawing.
        /// </summary>
        private bool TryTimeDomainOnsetIntersection(Statistics timeStats, int baseIndex, bool isLinearBaseline, out double onsetTime, out double xIntercept, out double yIntercept, out Statistics graphStats)
        {
            onsetTime = double.NaN;
            xIntercept = double.NaN;
            yIntercept = double.NaN;
            graphStats = null;

            if (timeStats == null)
                return false;

            if (isLinearBaseline)
            {
                timeStats.GetIntersection(this.linearTimeStats, out onsetTime, out yIntercept);
            }
            else
            {
                double baseX = matrix[baseIndex, TimeColumn];
                double baseY = timeStats.GetYAt(baseX);
                if (!this.GetExtrapolatedIntersection(TimeColumn, baseX, baseY, timeStats.Slope, false, out onsetTime, out yIntercept, true, false))
                    return false;
            }

            xIntercept = this.GetInterpolatedValue(onsetTime, 2, 0);
            graphStats = this.BuildGraphOnsetStats(timeStats, xIntercept, yIntercept, baseIndex);
            return true;
        }

        private double GetTemperatureAtTime(double time)
        {
            return this.GetInterpolatedValue(time, 2, 3);
        }

        /// <summary>
        /// Two points, the onset and the tangent at baseIndex mapped to X, give a line that can be
        /// drawn on the X axis.
        /// </summary>
        private Statistics BuildGraphOnsetStats(Statistics timeStats, double xIntercept, double yIntercept, int baseIndex)
        {
            Statistics graphStats = new Statistics();
            graphStats.AddPoint(xIntercept, yIntercept);
            graphStats.AddPoint(matrix[baseIndex, 0], timeStats.GetYAt(matrix[baseIndex, TimeColumn]));
            return graphStats;
        }

        protected Statistics FindInflectionWinUA(double range, bool atRight = false, double searchRange = double.NaN, int inflectionXColumn = -1)
		{
			// see the Ph.D thesis "Inflection point tangent lines" (University of Georgia, 2007)
			// this is just the window method with custom error function and clamped to the portion of the 
			// curve immediately after the start of the peak.
            Statistics inflectionStats = new Statistics((TAMatrix)null);

            // The search runs from the span's start row to the peak maximum for time fits and
            // cooling data, and otherwise up to range past the start endpoint. The window's centre
            // stops earlier when searchRange is smaller than range.
            int xCol = (inflectionXColumn >= 0) ? inflectionXColumn : 0;
            bool isTimeDomain = xCol == TimeColumn;
            bool requiresSearchRange = !isTimeDomain && this.IsCoolingVsTemperature();

            int firstInflPoint = this.endPointIndices[0];

            int lastInflPoint;
            if (requiresSearchRange || isTimeDomain)
            {
                lastInflPoint = GetXIndex(this.OutputParameters[this.peakMaxXIndexOutput].Value);    
                if (lastInflPoint < firstInflPoint)
                {
                    int temp = firstInflPoint;
                    firstInflPoint = lastInflPoint;
                    lastInflPoint = temp;
                }
            }
            else
            {
                lastInflPoint = this.GetCoordinateIndex(endPointValues[0, xCol] + range, xCol);
            }

            lastInflPoint = Math.Min(lastInflPoint, matrix.RowCount - 1);

            int leftBufferIndex = lastInflPoint;
            if (!double.IsNaN(searchRange) && searchRange < range)
            {
                if (requiresSearchRange)
                    leftBufferIndex = GetCoordinateIndex(endPointValues[0, xCol] - searchRange, xCol);
                else
                    leftBufferIndex = GetCoordinateIndex(endPointValues[0, xCol] + searchRange, xCol);

                leftBufferIndex = Math.Min(leftBufferIndex, lastInflPoint);
                leftBufferIndex = Math.Max(leftBufferIndex, firstInflPoint);
            }

            Statistics bigLine = new Statistics();
            bigLine.AddPoint(this.endPointValues[0, xCol], this.endPointValues[0, 1]);
            bigLine.AddPoint(this.endPointValues[1, xCol], this.endPointValues[1, 1]);

            // Path length along the curve is measured in axis-normalized units, so the window
            // covers the same share of the curve whatever the scales. The half window is a
            // sixteenth of the total; example: a total of 3.2 gives 0.2.
            double distance = 0;
            double dataXRange = Math.Abs(this.matrix[lastInflPoint, xCol] - this.matrix[firstInflPoint, xCol]);
            double dataYRange = Math.Abs(this.matrix[lastInflPoint, 1] - this.matrix[firstInflPoint, 1]);

            // get length of pseudo vector
            for (int i = firstInflPoint; i < lastInflPoint; i++)
            {
                double vectorLength = this.GetInflectionVectorLength(i, dataXRange, dataYRange, xCol);
                distance += vectorLength;
            }

            double range125 = distance * 0.125 / 2;

            Statistics s = new Statistics();
            int leftPtr = firstInflPoint;
            double deltaY = 0;
            double startX = this.matrix[firstInflPoint, xCol];
            double startY = this.matrix[firstInflPoint, 1];
            s.AddPoint(startX, startY);
            int rightPtr = firstInflPoint;
            double distBuff = 0;
            bool firstPointAdded = true;

            int rightPtrLimit = leftBufferIndex;

            for (int i = firstInflPoint; i <= rightPtrLimit; i++)
            {
                if (i > firstInflPoint)
                {
                    double vectorLength = this.GetInflectionVectorLength(i - 1, dataXRange, dataYRange, xCol);
                    distBuff += vectorLength;
                    deltaY -= vectorLength;
                }
                // The left edge drops points once the path behind the centre exceeds the half
                // window. The right edge adds points while the path ahead stays within it, and it
                // always reaches at least the centre row.
                while (distBuff > range125)
                {
                    double rmX = this.matrix[leftPtr, xCol], rmY = this.matrix[leftPtr, 1];
                    s.RemovePoint(rmX, rmY);
                    distBuff -= this.GetInflectionVectorLength(leftPtr, dataXRange, dataYRange, xCol);
                    leftPtr++;
                }
                bool added;
                do
                {
                    added = false;
                    if (rightPtr < lastInflPoint - 1)
                    {
                        double currentX = this.matrix[rightPtr + 1, xCol];
                        double vectorLength = this.GetInflectionVectorLength(rightPtr, dataXRange, dataYRange, xCol);
                        if (deltaY + vectorLength < range125 || rightPtr == i)
                        {
                            rightPtr++;
                            deltaY += vectorLength;
                            double currentY = this.matrix[rightPtr, 1];
                            s.AddPoint(currentX, currentY);
                            added = true;
                        }
                    }
                } while (added);

                double centerX = this.matrix[i, xCol];
                double centerY = this.matrix[i, 1];
                double bigLineY = bigLine.GetYAt(centerX);

                // The first window is taken as-is. A later window wins when its slope is steeper,
                // its centre is on the peak's side of the chord between the endpoints, and its
                // slope has the expected sign; with atRight false, a positive peak needs a rising
                // slope.
                bool isBetter = firstPointAdded;
                if (!isBetter)
                {
                    double slopeAbs = Math.Abs(s.Slope);
                    bool directionOK = atRight == isNegative ? s.Slope > 0 : s.Slope < 0;
                    isBetter = slopeAbs > Math.Abs(inflectionStats.Slope)
                               && ((centerY >= bigLineY && !isNegative) || (centerY <= bigLineY && isNegative))
                               && directionOK;
                }

                if (isBetter)
                {
                    inflectionStats.CopyFrom(s);
                    firstPointAdded = false;
                    inflectionX = this.matrix[i, xCol];
                }
            }

            this.inflectionKnown = true;

            return inflectionStats;
		}
		
		/// <summary>
		/// Length of one curve step after scaling each axis by its range. Example: dx 0.5 of range
		/// 10 and dy 0.3 of range 4 give √(0.05² + 0.075²) ≈ 0.09.
		/// </summary>
		private double GetInflectionVectorLength(int index, double xRange, double yRange, int xCol)
		{
			double x0 = matrix[index, xCol];
			double y0 = matrix[index, 1];
			double x1 = matrix[index + 1, xCol];
			double y1 = matrix[index + 1, 1];
			
            double x = (x1 - x0) / xRange;
			double y = (y1 - y0) / yRange;
			
            return Math.Sqrt(x * x + y * y);
		}

        /// <summary>
        /// The X and Y limit scalars of each cursor follow the visible cursor list; the Y slot is
        /// six above the X slot. Region outputs are visible for the first DivisionCount regions
        /// while division is on, and the normalized blocks only when supported.
        /// </summary>
        private void UpdateParameterVisibility()
        {
            int parameterCount = this.XCursorCount;
            List<int> enabled = this.XCursorParametersVisible;
            for (int i = 0; i < parameterCount; i++)
            {
                this.LimitParameters[i].Scalar.Visible = enabled.Contains(i);
                this.LimitParameters[i + parameterCount].Scalar.Visible = enabled.Contains(i);
            }

            parameterCount = this.DividePeak ? this.DivisionCount : 0;
            for (int i = 0; i < MaxRegions; i++)
            {
                bool visible = i < parameterCount;
                this.OutputParameters[this.peakDivisionLeftIndexOutput + i].Scalar.Visible = visible;
                this.OutputParameters[this.peakDivisionRightIndexOutput + i].Scalar.Visible = visible;
                this.OutputParameters[this.peakDivisionAreaIndexOutput + i].Scalar.Visible = visible;
                if (this.supportsNormalized)
                {
                    this.OutputParameters[this.peakDivisionAreaNormalizedIndexOutput + i].Scalar.Visible = visible;
                }
                this.OutputParameters[this.peakDivisionAreaUnsignedIndexOutput + i].Scalar.Visible = visible;
                if (this.supportsNormalized)
                {
                    this.OutputParameters[this.peakDivisionAreaNormalizedUnsignedIndexOutput + i].Scalar.Visible = visible;
                }
                this.OutputParameters[this.peakDivisionAreaPercentageIndexOutput + i].Scalar.Visible = visible;
            }
        }

		/// <summary>
		/// Marks the onset option inputs, the onset cursor limits and the onset outputs, which
		/// IsLabelVisible hides when onset calculation is off.
		/// </summary>
		private bool IsOnsetLabel(AnalysisParameterType type, int index)
		{
            bool onsetLabel = false;

            if (type == AnalysisParameterType.InputValue)
            {
                if (index == CalculateOnsetUsingIndexInput || index == OnsetTypeIndexInput)
                {
                    onsetLabel = true;
                }
            }
            else if (type == AnalysisParameterType.CalculatedValueInput)
            {
                if (index == OnsetEndPointX1IndexCalced || index == OnsetEndPointX2IndexCalced || index == OnsetEndPointY1IndexCalced || index == OnsetEndPointY2IndexCalced)
                {
                    onsetLabel = true;
                }
            }
            else if (type == AnalysisParameterType.OutputValue)
            {
                if (index == this.OnsetXIndexOutput || index == this.onsetYIndexOutput || index == this.onsetTemperatureSlopeIndexOutput || index == this.onsetTimeSlopeIndexOutput)
                {
                    onsetLabel = true;
                }
            }

			return onsetLabel;
		}
    }
}
