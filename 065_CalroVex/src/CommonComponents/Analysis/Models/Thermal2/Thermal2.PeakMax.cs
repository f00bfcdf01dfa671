/*
 * Finds the largest peak of a curve between two end points, measured from the straight baseline
 * that joins them, and reports the peak height, its X and Y, and optionally its time and
 * temperature. PeakMaxModel only creates PeakMaxStep and defines the Sense choices. DoAnalysis
 * fills the output parameters. GenerateTheoreticalCurve then reads those outputs and the end
 * points to build the display matrices. Because of this, it has to run after DoAnalysis. The two
 * optional inputs fall back to defaults when the step has too few input parameters.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis.Models.Thermal2
{
    /// <summary>
    /// The model which calculates the maximum peak height between two specified points. It only determines the X-distance and Y-distance
    /// of the peak. Doesn't diplay anything else.
    /// </summary>
    public class PeakMaxModel : AnalysisModel
    {
        /// <summary>
        /// Constructer
        /// </summary>
        /// <param name="definition"></param>
        public PeakMaxModel(AnalysisModelDefinition definition) : base (definition)
        {

        }

        /// <summary>
        /// Override CreateStep where we create a PeakMaxStep
        /// </summary>
        /// <param name="stepDefinition"></param>
        /// <returns></returns>
        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new PeakMaxStep(this, stepDefinition);
        }

        /// <summary>
        /// The way in which the PeakSense can be defined.
        /// </summary>
        public enum Sense
        {
            /// <summary>
            /// Auto chooses the direction with the greater deviation from the baseline. The
            /// AxisSense options follow the Y axis's Inverted flag.
            /// </summary>
            Auto,
            Positive,
            Negative,
            AxisSense,
            OppositeAxisSense
        }
    }

    /// <summary>
    /// The PeakMaxStep. This analysis determines the peak between two points. It only determines the X-distance and
    /// Y-distance of the peak.
    /// </summary>
    public class PeakMaxStep : WizardStep
    {
        /// <summary>
        /// Input parameter positions. SuppressBaseline and PeakSense check InputParameters.Count
        /// before using them.
        /// </summary>
        private const int SuppressBaselineIndexInput = 0;
        private const int SenseIndexInput = 1;

        /// <summary>
        /// The peak height.  Output index
        /// </summary>
        public const int PeakHeightIndexOutput = 0;
        /// <summary>
        /// Output index of PeakAtX
        /// </summary>
        public const int PeakAtXIndexOutput = 1;
        /// <summary>
        /// Output index of PeakAtY
        /// </summary>
        private const int PeakAtYIndexOutput = 2;
        /// <summary>
        /// Output index of PeakAtTime
        /// </summary>
        private const int PeakAtTimeIndexOutput = 3;
        /// <summary>
        /// Output index of PeakAtTemperature
        /// </summary>
        private const int PeakAtTemperatureIndexOutput = 4;

        /// <summary>
        /// The zero-based column index for time.
        /// </summary>
        protected const int TimeColumn = 2;
        /// <summary>
        /// The zero-based column index for temperature.
        /// </summary>
        protected const int TemperatureColumn = 3;

        /// <summary>
        /// Gets and sets whether Baseline should be suppressed during step
        /// </summary>
        public bool SuppressBaseline
        {
            get
            {
                // With no input parameters the baseline is shown, because the getter returns
                // false.
                return InputParameters.Count > 0 && InputParameters[SuppressBaselineIndexInput].Scalar.GetBool();
            }
            set
            {
                if (InputParameters.Count > 0)
                    this.SetParameter(AnalysisParameterType.InputValue, SuppressBaselineIndexInput, value ? 1d : 0d);
            }
        }

        /// <summary>
        /// Gets and sets the peak sense
        /// </summary>
        public PeakMaxModel.Sense PeakSense
        {
            get
            {
                // If the sense parameter is missing, Auto is used; the stored int is cast straight
                // to the enum.
                return InputParameters.Count > 1 ? (PeakMaxModel.Sense)InputParameters[SenseIndexInput].Scalar.GetInt() : PeakMaxModel.Sense.Auto;
            }
            set
            {
                if (InputParameters.Count > 1)
                    this.SetParameter(AnalysisParameterType.InputValue, SenseIndexInput, (int)value);
            }
        }

        /// <summary>
        /// Gets the X-value of the peak
        /// </summary>
        public double PeakX
        {
            get
            {
                return OutputParameters[PeakAtXIndexOutput].Value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        /// <param name="definition"></param>
        public PeakMaxStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        /// <summary>
        /// Do the analysis
        /// </summary>
        protected override void DoAnalysis()
        {
            // All outputs start as NaN, so they stay NaN if no index range is found between the
            // end points.
            double peakHeight = Double.NaN;
            double peakX = Double.NaN;
            double peakY = Double.NaN;
            double peakTime = Double.NaN;
            double peakTemperature = Double.NaN;
            int[] fullIndexes = GetXIndexRange(0, 1, true);
            if (RangeFound(fullIndexes))
            {
                // If either end point has no Y, both are re-read from the curve by linear
                // interpolation at their X. Without this the baseline would pass through NaN.
                if ((Double.IsNaN(GetEndPointY(0))) ||
                    (Double.IsNaN(GetEndPointY(1))))
                {
                    SetEndPointY(0, matrix.LinearInterpolate(0, 1, GetEndPointX(0), false));
                    SetEndPointY(1, matrix.LinearInterpolate(0, 1, GetEndPointX(1), false));
                }

                // The baseline is built from just the two end points. stats.GetYAt then gives the
                // baseline Y at each X.
                Statistics stats = new Statistics();
                stats.AddPoint(GetEndPointX(0), GetEndPointY(0));
                stats.AddPoint(GetEndPointX(1), GetEndPointY(1));

                // Both start at 0, so only points above the baseline raise highest and only points
                // below it lower deepest.
                double deepestPeakHeight = 0;
                double highestPeakHeight = 0;

                // The range may come back in either order, so it is normalised here to go from low
                // index to high.
                int firstIndex = Math.Min(fullIndexes[0], fullIndexes[1]);
                int lastIndex = Math.Max(fullIndexes[0], fullIndexes[1]);
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    double peakCheckHeight = matrix[i, 1] - stats.GetYAt(matrix[i, 0]);
                    if (peakCheckHeight > 0 &&
                        peakCheckHeight > highestPeakHeight)
                        highestPeakHeight = peakCheckHeight;
                    if (peakCheckHeight < 0 &&
                        peakCheckHeight < deepestPeakHeight)
                        deepestPeakHeight = peakCheckHeight;
                }

                bool npients = false;
                switch (PeakSense)
                {
                    case PeakMaxModel.Sense.Auto:
                        // An example: highest 2 and deepest -3 give |−3| > 2, so the negative peak
                        // is chosen. A tie picks the positive peak.
                        npients = Math.Abs(deepestPeakHeight) > highestPeakHeight;
                        break;
                    case PeakMaxModel.Sense.Positive:
                        npients = false;
                        break;
                    case PeakMaxModel.Sense.Negative:
                        npients = true;
                        break;
                    case PeakMaxModel.Sense.AxisSense:
                        npients = (MatrixInputData.GraphAxes[1].ScaleType & AxisScaleTypes.Inverted) != 0;
                        break;
                    case PeakMaxModel.Sense.OppositeAxisSense:
                        npients = (MatrixInputData.GraphAxes[1].ScaleType & AxisScaleTypes.Inverted) == 0;
                        break;
                }
                // Seeding with the opposite infinity lets the first non-NaN height become the
                // current best.
                peakHeight = npients ? Double.PositiveInfinity : Double.NegativeInfinity;

                // This second pass keeps the row with the most extreme height in the chosen
                // direction. Strict comparison keeps the first row on ties.
                for (int i = firstIndex; i <= lastIndex; i++)
                {
                    double peakCheckHeight = matrix[i, 1] - stats.GetYAt(matrix[i, 0]);
                    if ((npients && peakCheckHeight < peakHeight) || (!npients && peakCheckHeight > peakHeight))
                    {
                        peakX = matrix[i, 0];
                        peakY = matrix[i, 1];
                        // Time and temperature are read only when the matrix has at least four
                        // columns; otherwise they stay NaN.
                        if (matrix.ColumnCount > TemperatureColumn)
                        {
                            peakTime = matrix[i, TimeColumn];
                            peakTemperature = matrix[i, TemperatureColumn];
                        }
                        peakHeight = peakCheckHeight;
                    }
                }
            }
            OutputParameters[PeakAtXIndexOutput].Value = peakX;
            OutputParameters[PeakAtYIndexOutput].Value = peakY;
            OutputParameters[PeakHeightIndexOutput].Value = peakHeight;
            // Time and temperature outputs are written only when the step defines all five output
            // parameters.
            if (OutputParameters.Count > PeakAtTemperatureIndexOutput)
            {
                OutputParameters[PeakAtTimeIndexOutput].Value = peakTime;
                OutputParameters[PeakAtTemperatureIndexOutput].Value = peakTemperature;
            }
        }

        /// <summary>
        /// Generate the theoretical curve
        /// </summary>
        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData data = this.MatrixInputData;

            // The theoretical curve is a single point: the peak found by DoAnalysis.
            outputMatrix.RowCount = 1;

            if (!Double.IsNaN(OutputParameters[PeakAtXIndexOutput].Value))
            {
                this.outputMatrix[0, 0] = OutputParameters[PeakAtXIndexOutput].Value;
                this.outputMatrix[0, 1] = OutputParameters[PeakAtYIndexOutput].Value;
            }
            else
                SetOutputToSingleCentralPoint();

            // Output slots 1 and 2 hold the two end points, each as a 1x2 matrix. They are created
            // on first use and then reused.
            if (data.OutputData.Count < 2)
                data.OutputData.Add(new AnalysisMatrix(1, 2));
            AnalysisMatrix po = data.OutputData[1];
            po[0, 0] = GetEndPointX(0);
            po[0, 1] = GetEndPointY(0);

            if (data.OutputData.Count < 3)
                data.OutputData.Add(new AnalysisMatrix(1, 2));
            po = data.OutputData[2];
            po[0, 0] = GetEndPointX(1);
            po[0, 1] = GetEndPointY(1);

            // Slot 3 is the baseline segment, a 2x2 matrix from end point 0 to end point 1. It is
            // filled only when the baseline is not suppressed.
            if (!SuppressBaseline)
            {
                if (data.OutputData.Count < 4)
                    data.OutputData.Add(new AnalysisMatrix(2, 2));
                po = data.OutputData[3];
                po[0, 0] = GetEndPointX(0);
                po[1, 0] = GetEndPointX(1);
                po[0, 1] = GetEndPointY(0);
                po[1, 1] = GetEndPointY(1);
            }
        }

        /// <summary>
        /// Bespoke initialization epilogue
        /// </summary>
        /// <returns></returns>
        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();

            // Time and temperature columns are added only for a step that was not deserialized and
            // has an input zone. This happens only after base initialization has succeeded.
            if (result && MatrixInputData.InputZone != null && !_deserialized)
            {
                return CheckForAndAddTimeAndTemperature(true);
            }

            return result;
        }

        /// <summary>
        /// Get the input panel for this step
        /// </summary>
        /// <returns></returns>
        public override IAnalysisInputParametersForm InputParametersForm
        {
            // This step has no input parameters panel.
            get { return null; }
        }

        internal override int LabelCount { get { return 4; } }
    }
}
