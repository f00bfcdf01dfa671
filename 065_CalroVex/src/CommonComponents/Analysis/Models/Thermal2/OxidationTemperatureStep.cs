using System;
using CalroVex.CommonComponents.General;
using Flee.PublicTypes;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
	/// <summary>
	/// OxidationTemperatureStep class
	/// </summary>
	public class OxidationTemperatureStep : Onset2Step
	{
        /// <summary>
        /// Signal Threshold Index Input
        /// </summary>
        private const int SignalThresholdIndexInput = 2;
        /// <summary>
        /// Oxidation Temperature Index, Output
        /// </summary>
        private const int OxidationTemperatureIndexOutput = 4;

        /// <summary>
        /// The input signal noise level value that controls where we cross the higher threshold.
        /// </summary>
        internal double SignalThreshold
		{
			get { return ((SuperValue)this.InputParameters[OxidationTemperatureStep.SignalThresholdIndexInput].Scalar).GetDouble(); }
			set { this.SetParameter(AnalysisParameterType.InputValue, OxidationTemperatureStep.SignalThresholdIndexInput, value); }
		}

        /// <summary>
        /// Construct a model specific step.
        /// </summary>
        /// <param name="model"> The model that will own this step </param>
        /// <param name="definition"> The step definition </param>
		public OxidationTemperatureStep(AnalysisModel model, AnalysisStepDefinition definition)
			: base(model, definition)
		{
		}

        /// <summary>
        /// The overridden function that actually performs the analysis; onset transition
        /// </summary>
        protected override void DoAnalysis()
        {
            // Call the base class to do the actual onset analysis
            base.DoAnalysis();
            // Get the Low/High cursor index pair
            int[] lowHigh = this.GetXIndexRange(0, 3, true);
            // Get the agreed threshold
            double threshold = this.InputParameters[OxidationTemperatureStep.SignalThresholdIndexInput].Value;
            // Now go through the whole range between the cursors until we find the temperature where 
            // the Y value of the data exceeds the higher threshold.
            double oit = double.NaN;
            // When the cursor range is not found the output stays NaN, which later marks that no
            // point exists.
            if (RangeFound(lowHigh))
            {
                // Scans from the low cursor upward and keeps the first sample past the threshold,
                // so the lowest crossing X wins.
                for (int ix = lowHigh[0]; ix <= lowHigh[1]; ++ix)
                {
                    double deviationFromOnsetLine = this.matrix[ix, (int)Dimension.Y] - this.onsetStats.GetYAt(this.matrix[ix, (int)Dimension.X]);
                    // For a negative-going signal the deviation is flipped, so the threshold is
                    // always a positive distance away from the onset line.
                    if ((isNegative && -deviationFromOnsetLine > threshold) || (!isNegative && deviationFromOnsetLine > threshold))
                    {
                        oit = this.matrix[ix, (int)Dimension.X];
                        break;
                    }
                }
            }
            this.OutputParameters[OxidationTemperatureStep.OxidationTemperatureIndexOutput].Value = oit;
        }

		public override void GenerateTheoreticalCurve()
		{
			base.GenerateTheoreticalCurve();
            // Now add our one point: the oxidation temperature, or the onset point when there is none.
            AnalysisMatrixInputData mid = this.MatrixInputData;
            // The fourth output matrix holds the single marker point and is created once, on first
            // use.
            if (mid.OutputData.Count < 4)
                mid.OutputData.Add(new AnalysisMatrix(1, 2));
            bool havePoint = !double.IsNaN(this.OutputParameters[OxidationTemperatureStep.OxidationTemperatureIndexOutput].Value);
            AnalysisMatrix onset = mid.OutputData[3];
            // With no crossing found the marker falls back to output parameters 0 and 1.
            onset[0, (int)Dimension.X] = havePoint ? this.OutputParameters[OxidationTemperatureStep.OxidationTemperatureIndexOutput].Value : this.OutputParameters[0].Value;
            onset[0, (int)Dimension.Y] = havePoint ? this.GetInterpolatedValue(this.OutputParameters[OxidationTemperatureStep.OxidationTemperatureIndexOutput].Value, (int)Dimension.Y) : this.OutputParameters[1].Value;
		}

        /// <summary>
        /// Get the associated Input Parameter Form
        /// </summary>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            get { return this.inputParametersForm ?? (this.inputParametersForm = new OxidationTemperatureInputParametersForm(this._model as OxidationTemperatureModel)); }
        }
        /// <summary>
        /// Labels
        /// </summary>
        internal override int LabelCount
        {
            get { return 4; }
        }
        /// <summary>
        /// Figure out what we need to figure out.
        /// Specifically: determine the noise threshold.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            bool ret = base.BespokeInitializationEpilogue();
            // Only computed for fresh input; a deserialized step keeps its stored threshold.
            if (ret && this.MatrixInputData.InputZone != null && !this._deserialized)
            {
                if (matrix != null && matrix.RowCount > 2)
                {
                    // We use the first 25% of the data; minimum is 10 samples
                    int count = System.Math.Max(10, (matrix.RowCount / 4));
                    count = System.Math.Min(count, matrix.RowCount);
                    Statistics statistics = new Statistics(matrix, (int)Dimension.X, (int)Dimension.Y, count);
                    if (statistics.Count > 2)
                    {
                        double regression = statistics.Regression;
                        // Residual sum of squares of the linear fit, SS times one minus r squared.
                        double variance = statistics.SumDeviationFromMeanSquared * (1 - (regression * regression));
                        // Standard error with n minus 2 degrees of freedom; Max guards a slightly
                        // negative variance from rounding.
                        double sigma = System.Math.Sqrt(System.Math.Max(0.0, variance / (statistics.Count - 2)));
                        // A zero sigma, as for perfectly linear data, leaves the previous
                        // threshold unchanged.
                        if (sigma > 0)
                            this.SignalThreshold =  5.0 * sigma;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// This step needs to be computed for multiple X cursors at once; this is 
        /// because the XCursorIsX property can't be calculated (properly?) for
        /// different groups of X cursors at different times...
        /// </summary>
        public override bool AlwaysAdjust
        {
            get { return true; }
        }
        /// <summary>
        /// Determines if a particular Label/Line is visible or not.
        /// Overridden so that we can suppress the cursor-like markers for
        /// the output values
        /// </summary>
        /// <param name="type"> The parameter type of input or output </param>
        /// <param name="index"> Index into the collection indicated by the parameter type </param>
        /// <param name="labelIndex"> Where this label is in the collection of labels owned by the step </param>
        /// <param name="suppressText"> Whether or not to show the text in the Lines tooltip </param>
        /// <param name="labelVisibility"> The current level of label visibility </param>
        /// <returns> true if visible, false otherwise </returns>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            bool ret = base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
            if (type == AnalysisParameterType.OutputValue && index == OxidationTemperatureIndexOutput)
            {
                // The oxidation temperature label takes slot 3, matching a LabelCount of 4.
                labelIndex = OxidationTemperatureIndexOutput - 1;
            }
            return ret;
        }
	}
}
