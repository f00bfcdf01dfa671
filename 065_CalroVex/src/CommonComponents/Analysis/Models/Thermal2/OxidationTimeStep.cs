using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// AnalysisStep class that implements Onset calculation per discussion with Applications.
    /// </summary>
    public class OxidationTimeStep : Onset2Step
    {
        /// <summary>
        /// Signal threshold input parameter index
        /// </summary>
        public const int SignalThresholdIndexInput = 2;
        /// <summary>
        /// Oxidation Gas Start Time parameter index
        /// </summary>
        public const int OxidationGasStartTimeIndexInput = 3;
        /// <summary>
        /// Time at signal threshold output parameter index
        /// </summary>
        private const int TimeAtSignalThresholdIndexOutput = 4;
        /// <summary>
        /// Oxidation time output parameter index
        /// </summary>
        private const int OxidationTimeIndexOutput = 5;

        /// <summary>
        /// Get or set the Signal Threshold to use.
        /// </summary>
        internal double SignalThreshold
        {
            get { return InputParameters[SignalThresholdIndexInput].Scalar.GetDouble(); }
            set { SetParameter(AnalysisParameterType.InputValue, SignalThresholdIndexInput, value); }
        }
        /// <summary>
        /// Get or set the OxidationGasStartTime
        /// </summary>
        internal double OxidationGasStartTime
        {
            get { return InputParameters[OxidationGasStartTimeIndexInput].Scalar.GetDouble(); }
            set { SetParameter(AnalysisParameterType.InputValue, OxidationGasStartTimeIndexInput, value); }
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public OxidationTimeStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        { }
        /// <summary>
        /// Perform the analysis.
        /// </summary>
        protected override void DoAnalysis()
        {
            base.DoAnalysis();//Onset2 code.

            //TimeAtSignalThreshold
            int[] timeRange = GetXIndexRange(0, 3, true);
            // This is compared with the baseline-corrected signal, so it is a height above the
            // onset baseline and not an absolute signal level.
            double sogThreshold = InputParameters[SignalThresholdIndexInput].Value;
            // Stays NaN if no point in the range passes the threshold.
            double TimeAtSignalThreshold = double.NaN;
            double oxidationGasStartTime;
            double oxidationTime;
            if (RangeFound(timeRange))
            {
                for (int i = timeRange[0]; i <= timeRange[1]; i++)
                {
                    // The signal minus the onset baseline at the same time, matrix column 0.
                    double stackSignal = matrix[i, 1] - onsetStats.GetYAt(matrix[i, 0]);
                    
                    // On a negative curve the sign is flipped, so the threshold is always given as
                    // a positive distance from the baseline.
                    if (isNegative && (-stackSignal > sogThreshold) || (!isNegative && stackSignal > sogThreshold))
                    {
                        // Keeps the first point past the threshold, not an interpolated crossing
                        // time.
                        TimeAtSignalThreshold = matrix[i, 0];
                        break;
                    }
                }

            }
            oxidationGasStartTime = OxidationGasStartTime;
            // Shifts the onset time from the base step so it is counted from the gas switch. For
            // example, an onset at 1800 with the gas on at 300 gives 1500.
            oxidationTime = OutputParameters[0].Value - oxidationGasStartTime;
            OutputParameters[0].Value = oxidationTime;
            // If no crossing was found, NaN minus the start time is still NaN.
            OutputParameters[TimeAtSignalThresholdIndexOutput].Value = TimeAtSignalThreshold - oxidationGasStartTime;
            OutputParameters[OxidationTimeIndexOutput].Value = oxidationTime;
                
        }

        /// <summary>
        /// Generate the theoretical curve used to plot the resulting step calculation.
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            //NOTE!: If curve generation properties like how many times these need to be repeated etc. 
            //this logic should be moved to base class as a protected/virtual method override.
            base.GenerateTheoreticalCurve();
            AnalysisMatrixInputData inputData = MatrixInputData;
            double oxidationGasStartTime = OxidationGasStartTime;
            // The output values are relative to the gas start, so the start time is added back to
            // place the point on the raw time axis.
            outputMatrix[1, 0] = OutputParameters[0].Value + oxidationGasStartTime;

            // A fourth output matrix holds the single threshold point and is added only the first
            // time, so later runs reuse it.
            if (inputData.OutputData.Count < 4) { inputData.OutputData.Add(new AnalysisMatrix(1, 2)); }
            // Index 4 holds the time at the signal threshold after DoAnalysis, so it is NaN when
            // no crossing was found.
            bool showSignalThresholdPoint = !double.IsNaN(OutputParameters[TimeAtSignalThresholdIndexOutput].Value);
            AnalysisMatrix signalThresholdAnalysisMatrix = inputData.OutputData[3];
            // Either branch adds the gas start time again so the point lines up with the plotted
            // data.
            signalThresholdAnalysisMatrix[0, 0] = showSignalThresholdPoint ? OutputParameters[TimeAtSignalThresholdIndexOutput].Value + oxidationGasStartTime : OutputParameters[0].Value+oxidationGasStartTime;
            signalThresholdAnalysisMatrix[0, 1] = showSignalThresholdPoint ? GetInterpolatedValue(OutputParameters[TimeAtSignalThresholdIndexOutput].Value + oxidationGasStartTime, 1) : OutputParameters[1].Value;
        }
        /// <summary>
        /// Return the interface allowing the setting of input parameters for this analysis type.
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            // The form is made once and kept; its constructor also casts _model to
            // OxidationTimeModel.
            get { return inputParametersForm ?? (inputParametersForm = new OxidationTimeInputParametersForm(_model as OxidationTimeModel)); }
        }

        /// <summary>
        /// One more label than the slot given to the oxidation time output, which uses label index
        /// 3.
        /// </summary>
        internal override int LabelCount { get { return 4; } }

        /// <summary>
        /// Override the default isLabelVisible function to specify which label will actually be visible.
        /// </summary>
        /// <param name="type">The AnalysisParameterType to look for</param>
        /// <param name="index">The index of the AnalysisParameter</param>
        /// <param name="labelIndex">The index of the Label to look at.</param>
        /// <param name="suppressText">Whether to attach a text label or just a point.</param>
        /// <param name="labelVisibility">the labelVisibility parameter.</param>
        /// <returns>true if should be visible duhh</returns>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            suppressText = false;
            // The base sets both out values; setting suppressText first only satisfies the out
            // rule before the call.
            bool toRet = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
            if (type == AnalysisParameterType.OutputValue && index == OxidationTimeIndexOutput)
            {
                // Sends the oxidation time output to the last label slot and keeps the base's
                // visibility result.
                labelIndex = 3;
            }
            return toRet;
        }
        /// <summary>
        /// Specialize doing the analysis step calculation or doing some calculation based on the data results.
        /// Check for the existence of the gasStartTime data point to use if step has never been deserialized.
        /// </summary>
        /// <returns>Returns true if no problem occured during initialization, false otherwise.</returns>
        protected override bool BespokeInitializationEpilogue()
        {
            bool toRet = base.BespokeInitializationEpilogue();
            IResultsZone inputZone = MatrixInputData.InputZone;
            // Only a new step that has not been deserialized takes the gas start from the data; a
            // loaded step keeps its saved value.
            if (toRet && inputZone != null && !_deserialized)
            {
                if (inputZone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds))
                {
                    // The first experiment time in the input zone, row 0, becomes the default gas
                    // start time.
                    double gasStart = inputZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, 0);
                    // force update of the initial value - the constructor called on create the step has copied it 
                    // from the table's definition.
                    InputParameters[OxidationGasStartTimeIndexInput].Value = gasStart;
                }
            }
            return toRet;
        }
        /// <summary>
        /// override the AlwaysAdjust flag from the base.
        /// it would otherwise default to false and result in crossing over undesired threshold an issue.
        /// </summary>
        public override bool AlwaysAdjust
        {
            // Always true, so the baseline adjustment runs every time instead of using the base
            // default.
            get { return true; }
        }

    }
}
