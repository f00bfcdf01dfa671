using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Common.Analysis.Models.Powder
{
    /// <summary>
    /// Wizard step that turns the fitted slope into a wall friction angle and averages the recorded
    /// temperature, then builds the guide curves drawn around the fit.
    /// </summary>
    public sealed class WallFrictionStep : WizardStep
    {
        /// <summary>
        /// the index of the output parameter that is the calculated value
        /// </summary>
        public const int WallFrictionAngleOuputIndex = 0;

        /// <summary>
        /// the index of the output parameter that is the temperature
        /// </summary>
        public const int TemperatureOutputIndex = 1;

        /// <summary>
        /// The index of the parameter that is the calculated intercept
        /// </summary>
        public const int InterceptCalculatedIndex = 0;

        /// <summary>
        /// The index of the parameter that is the calculated slope
        /// </summary>
        public const int SlopeCalculatedIndex = 1;

        /// <summary>
        /// The index of the curve that is the straight line limit
        /// </summary>
        public const int StraightLineLimitCurveIndex = 1;

        /// <summary>
        /// The index of the curve that is the arch limit
        /// </summary>
        public const int ArchLimitCurveIndex = 2;

        /// <summary>
        /// The index of the curve that is the fitted line
        /// </summary>
        public const int FittedLineCurveIndex = 3;

        /// <summary>
        /// This step suppresses the markers of all labels
        /// </summary>
        internal override bool[] LabelSuppressMarkers
        {
            // Every label gets its marker suppressed; the array length always matches LabelCount.
            get
            {
                int count = this.LabelCount;
                bool[] suppress = new bool[count];
                for (int i = 0; i < count; i++)
                {
                    suppress[i] = true;
                }
                return suppress;
            }
        }

        /// <summary>
        /// The label doesn't follow the value
        /// </summary>
        internal override int[] LabelOutputZoneIndices
        {
            get
            {
                // All labels are placed in output zone 2 rather than following the value.
                int count = this.LabelCount;
                int[] outputZoneIndices = new int[count];
                for (int i = 0; i < count; i++)
                {
                    outputZoneIndices[i] = 2;
                }

                return outputZoneIndices;
            }
        }

        /// <summary>
        /// An empty list means no x cursor parameter can be moved on this step.
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get { return new List<int>(); }
        }

        public WallFrictionStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            base.DoAnalysis();

            // Atan of the slope gives the angle in radians, e.g. slope 0.5 gives about 0.4636 rad
            // (26.6 degrees).
            this.OutputParameters[WallFrictionAngleOuputIndex].Value = Math.Atan(this.Parameters[SlopeCalculatedIndex].OutputValue);
            ResultsMatrix matrix = ((IResultsZoneMain)this.MatrixInputData.InputZone).Matrix;
            int pointCount = matrix.PointCount;
            // Mean temperature over every point in the zone; NaN when the matrix has no
            // temperature variable. With zero points the division yields NaN as well.
            this.OutputParameters[TemperatureOutputIndex].Value = matrix.ContainsVariable(VariableConstants.Temperature) ? matrix.GetDoubles(VariableConstants.Temperature, 0, pointCount).Aggregate(0.0, (total, next) => total + next) / (double)pointCount : double.NaN;
        }

        protected override void AddLimitCurves()
        {
            double xValue;
            int rowNumber;
            // rowNumber is the row of the column 0 maximum and is reused to read the fitted line's
            // y value at that same row.
            xValue = matrix.GetMax(0, out rowNumber);
            double topX = outputMatrix[rowNumber, 1];

            double angle = OutputParameters[WallFrictionAngleOuputIndex].Value;
            double topY = this.Parameters[InterceptCalculatedIndex].OutputValue;

            List<AnalysisMatrix> outputData = this.MatrixInputData.OutputData;

            // Curves are created on first use and reused afterwards, so the index constants must
            // stay in order 1, 2, 3.
            if (outputData.Count <= StraightLineLimitCurveIndex)
            {
                outputData.Add(new AnalysisMatrix(2, 2));
            }

            // Horizontal reference at the intercept, running from x = 0 to a third of the maximum
            // x.
            AnalysisMatrix line1 = outputData[StraightLineLimitCurveIndex];
            line1[0, 0] = 0;
            line1[0, 1] = topY;
            line1[1, 0] = xValue / 3;
            line1[1, 1] = topY;
            //2) second curve: ARC line

            int rowCount = Math.Max(2, (int)Math.Round((angle * (180 / Math.PI))) + 1);
            // One row per whole degree plus one, at least two, e.g. an angle of 0.4636 rad (26.6 degrees) gives
            // 28 rows. The matrix is replaced rather than reused because its size follows the
            // angle.
            AnalysisMatrix line2 = new AnalysisMatrix(rowCount, 2);
            if (outputData.Count <= ArchLimitCurveIndex)
            {
                outputData.Add(line2);
            }
            else
            {
                outputData[ArchLimitCurveIndex] = line2;
            }

            // Arc of radius one tenth of the maximum x, centred at (0, intercept), swept from 0 up
            // to the friction angle.
            AddCirclePoints(line2, xValue / 10, 0, topY, angle);

            //3) third curve: straight line
            if (outputData.Count <= FittedLineCurveIndex)
            {
                outputData.Add(new AnalysisMatrix(2, 2));
            }
            // Fitted line from the intercept at x = 0 to the fitted y at the maximum x.
            AnalysisMatrix line3 = outputData[FittedLineCurveIndex];
            line3[0, 0] = 0;
            line3[0, 1] = topY;
            line3[1, 0] = xValue;
            line3[1, 1] = topX;

        }

        /// <summary>
        /// Fills every row with evenly spaced points on a circle from angle 0 to the given angle in
        /// radians. A single row makes the step size divide by zero.
        /// </summary>
        private void AddCirclePoints(AnalysisMatrix matrix, double R, double xOffset, double yOffset, double angle)
        {
            int pointCount = matrix.RowCount;
            double stepSize = angle / (pointCount - 1);
            for (int i = 0; i < pointCount; i++)
            {
                matrix[i, 0] = xOffset + R * (double)Math.Cos(stepSize * i);
                matrix[i, 1] = yOffset + R * (double)Math.Sin(stepSize * i);
            }
        }
    }
}
