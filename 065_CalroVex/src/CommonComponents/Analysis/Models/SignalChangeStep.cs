/*
 * Measures the change between the two end points of a selected x range. It reports the x span, the
 * signed and unsigned y change, the same change normalized by a sample size, a percentage form,
 * and, where extra columns exist, the time and temperature change. Log-scaled axes are handled by
 * taking differences in display units and converting them back. BespokeInitializationEpilogue must
 * run first to store the sample size and any normalizing factor that DoAnalysis reads.
 * GenerateTheoreticalCurve draws the change as a step for display.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.CommonComponents.Analysis.Models
{
    public class SignalChangeStep : WizardStep
    {
        /// <summary>
        /// Positions of each result in OutputParameters; DoAnalysis writes by these indices, so
        /// they must match that list's order.
        /// </summary>
        internal const int ChangeUnsignedIndexOutput = 0;
        internal const int ChangeNormalizedUnsignedIndexOutput = 1;
        internal const int ChangeIndexOutput = 2;
        internal const int ChangeNormalizedIndexOutput = 3;
        internal const int SampleSizeIndexOutput = 4;
        internal const int ChangeXIndexOutput = 5;
        internal const int ChangeNormalizedPercentIndexOutput = 6;
        internal const int ChangeNormalizedPercentUnsignedIndexOutput = 7;
        internal const int TimeChangeIndexOutput = 8;
        internal const int TemperatureChangeIndexOutput = 9;

        /// <summary>
        /// Extra matrix columns read by GetInterpolatedValue for the time and temperature changes.
        /// </summary>
        protected const int TimeColumn = 2;
        protected const int TemperatureColumn = 3;

        public SignalChangeStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            int[] indices = GetXIndexRange(0, 1, true);
            bool success = (indices.Length == 2);

            double x0 = GetEndPointX(0);
            double x1 = GetEndPointX(1);

            // Signed difference on a linear axis.
            double ChangeX = x1 - x0;
            // Handle log scales on the x axis
            if (MatrixInputData.GraphAxes != null && MatrixInputData.GraphAxes[0].LogScale)
            {
                double displayX0 = MatrixInputData.GraphAxes[0].AxisValueToDisplayValue(x0, MatrixInputData.Variables[0]);
                double displayX1 = MatrixInputData.GraphAxes[0].AxisValueToDisplayValue(x1, MatrixInputData.Variables[0]);
                // On a log axis the span is measured between display values, made non-negative,
                // then converted back to axis units.
                ChangeX = Math.Abs(displayX1 - displayX0);
                ChangeX = MatrixInputData.GraphAxes[0].DisplayValueToAxisValue(ChangeX, MatrixInputData.Variables[0]);
            }
            OutputParameters[ChangeXIndexOutput].Value = ChangeX;

            double y0 = GetEndPointY(0);
            double y1 = GetEndPointY(1);
            double dy = y1 - y0; // unsigned change
            Guid yVar = MatrixInputData.Variables[1];
            // A normalizing factor read from the file overrides the stored sample size; either may
            // be NaN.
            double SampleSize = double.IsNaN(NormalizingDimensionChangeFactor) ? OutputParameters[SampleSizeIndexOutput].Value : NormalizingDimensionChangeFactor;
            // Called with 0 for the unnormalized value and 1 for the normalized one, matching the
            // variables they fill.
            double unnormalizedDy = CalculateNormalizedOrUnnormalizedValue(dy, yVar, 0, SampleSize);
            double normalizedDy = CalculateNormalizedOrUnnormalizedValue(dy, yVar, 1, SampleSize);

            //Handle log scales
            bool logScale = MatrixInputData.GraphAxes != null && MatrixInputData.GraphAxes[1].LogScale;
            if (logScale)
            {
                y0 = MatrixInputData.GraphAxes[1].AxisValueToDisplayValue(y0, yVar);
                y1 = MatrixInputData.GraphAxes[1].AxisValueToDisplayValue(y1, yVar);
                // Log-axis changes are taken as absolute display differences, so the signed and
                // unsigned outputs below become equal.
                dy = Math.Abs(y1 - y0);
                unnormalizedDy = MatrixInputData.GraphAxes[1].DisplayValueToAxisValue(CalculateNormalizedOrUnnormalizedValue(dy, yVar, 0, SampleSize), yVar);
                normalizedDy = MatrixInputData.GraphAxes[1].DisplayValueToAxisValue(CalculateNormalizedOrUnnormalizedValue(dy, yVar, 1, SampleSize), yVar);
            }

            // Hide the normalized parameters when no normalizing value is available.
            if (double.IsNaN(SampleSize))
            {
                OutputParameters[ChangeNormalizedIndexOutput].Scalar.Visible = false;
                OutputParameters[ChangeNormalizedUnsignedIndexOutput].Scalar.Visible = false;
            }
            OutputParameters[ChangeIndexOutput].Value = unnormalizedDy;
            // On a linear axis the unsigned output is the magnitude of the signed one; for
            // example, -0.4 becomes 0.4.
            OutputParameters[ChangeUnsignedIndexOutput].Value = logScale ? unnormalizedDy : Math.Abs(unnormalizedDy);
            OutputParameters[ChangeNormalizedIndexOutput].Value = normalizedDy;
            OutputParameters[ChangeNormalizedUnsignedIndexOutput].Value = logScale ? normalizedDy : Math.Abs(normalizedDy);

            if (double.IsNaN(NormalizingDimensionChangeFactor))
            {
                OutputParameters[ChangeNormalizedPercentIndexOutput].Scalar.Visible = false;
                OutputParameters[ChangeNormalizedPercentUnsignedIndexOutput].Scalar.Visible = false;
            }
            // The percentage form exists only with a normalizing factor and graph axes. The
            // base-unit value is scaled by 1.0e-6 and then by 100, so 5000 gives 0.5, and NaN
            // marks the result unavailable.
            double dyp = !double.IsNaN(NormalizingDimensionChangeFactor) && MatrixInputData.GraphAxes != null
                    ? MatrixInputData.GraphAxes[1].AxisValueToBaseValue(normalizedDy, yVar) * 1.0e-6 * 100.0
                    : double.NaN;
            OutputParameters[ChangeNormalizedPercentIndexOutput].Value = dyp;
            OutputParameters[ChangeNormalizedPercentUnsignedIndexOutput].Value = Math.Abs(dyp);

            // Time and temperature outputs need at least ten outputs and a fourth matrix column;
            // each is the interpolated column value at x1 minus that at x0.
            if (OutputParameters.Count > 9 && matrix.ColumnCount > 3)
            {
                OutputParameters[TimeChangeIndexOutput].Value = GetInterpolatedValue(x1, TimeColumn) - GetInterpolatedValue(x0, TimeColumn);
                OutputParameters[TemperatureChangeIndexOutput].Value = GetInterpolatedValue(x1, TemperatureColumn) - GetInterpolatedValue(x0, TemperatureColumn);
            }

        }

        public override void GenerateTheoreticalCurve()
        {
            AnalysisMatrixInputData inputData = MatrixInputData;
            double x0 = GetEndPointX(0);
            double x1 = GetEndPointX(1);
            double y0 = GetEndPointY(0);
            double y1 = GetEndPointY(1);
            // Three points trace a step: across from (x0, y0) to (x1, y0), then up or down to (x1,
            // y1), so the vertical segment shows the change.
            outputMatrix.RowCount = 3;
            outputMatrix[0, 0] = x0;
            outputMatrix[1, 0] = x1;
            outputMatrix[2, 0] = x1;
            outputMatrix[0, 1] = y0;
            outputMatrix[1, 1] = y0;
            outputMatrix[2, 1] = y1;
        }

        public override IAnalysisInputParametersForm InputParametersForm
        {
            // No input parameters form is offered for this step.
            get { return null; }
        }

        protected override bool BespokeInitializationEpilogue()
        {
            // Extra setup runs only when the base succeeded and an input zone exists.
            bool result = base.BespokeInitializationEpilogue();
            IResultsZone inputZone = MatrixInputData.InputZone;
            if (result && inputZone != null)
            {
                OutputParameters[SampleSizeIndexOutput].Value = SampleSize;
                Guid id = new Guid(" 1709c28c-a94e-4c1f-b522-c56cc756e85c");  // Guid for currentNormalizingDimensionChange not public in ExperimentDefinitionModel. Duplicated here.
                // This scalar is not always available 
                if (inputZone.File != null && (inputZone.File as IHasScalars).ScalarPool.ContainsScalar(id))
                {
                    NormalizingDimensionChangeFactor = ((inputZone.File as IHasScalars).ScalarPool[id] as SuperValue).GetDouble();
                }

                // Steps restored from serialized data skip adding time and temperature and return
                // true; otherwise the result comes from CheckForAndAddTimeAndTemperature.
                return _deserialized ? true : CheckForAndAddTimeAndTemperature(true);

            }
            return result;
        }
        // Create a single label containing both the signed and unsigned versions
        // necessary to get a valid signed/unsigned rule pair for the substep criteria.
        protected override bool DefaultUseSingleLabel { get { return true; } }
    }
}
