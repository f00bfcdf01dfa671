/*
 * Provides slope analyses between two X cursors. AlphaX1ToX2Model creates AlphaX1ToX2Step, which
 * takes its slope from only the first and last rows of the selected range. AlphaFitX1ToX2Step
 * instead builds a Statistics over every row in the range. Both steps publish the normalized slope
 * and both cursor X values, and both draw a straight three-point curve. AlphaBaseStep divides
 * slopes by NormalizingDimensionChangeFactor unless its initialization epilogue found the variable
 * at index 1 to be already normalized.
 */
using System;

namespace CalroVex.CommonComponents.Analysis.Models.TMA
{
    public class AlphaX1ToX2Model : AnalysisModel
    {
        public AlphaX1ToX2Model(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new AlphaX1ToX2Step(this, stepDefinition);
        }
    }

    public class AlphaFitX1ToX2Step : AlphaBaseStep
    {
        public const int AlphaIndexOutput = 0;
        public const int T1Index = 1;
        public const int T2Index = 2;

        int[] _indices;
        Statistics _line;

        public AlphaFitX1ToX2Step(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        protected override void DoAnalysis()
        {
            // The row range between cursors 0 and 1 comes back as [first, last].
            _indices = GetXIndexRange(0, 1, true);
            if (RangeFound(_indices))
            {
                int min = _indices[0];
                int max = _indices[1];
                // The row count is inclusive, so every row from min to max enters the Statistics.
                _line = new Statistics((TAMatrix)matrix, 0, 1, max - min + 1, min);
                OutputParameters[AlphaIndexOutput].Value = Normalize(_line.Slope);
                OutputParameters[T1Index].Value = GetEndPointX(0);
                OutputParameters[T2Index].Value = GetEndPointX(1);
            }
        }
        public override void GenerateTheoreticalCurve()
        {
            // Needs _indices and _line from a DoAnalysis run that found a range.
            outputMatrix.RowCount = 3;
            double x1 = matrix[_indices[0], 0];
            double x2 = matrix[_indices[1], 0];
            outputMatrix[0, 0] = x1;
            outputMatrix[2, 0] = x2;
            outputMatrix[0, 1] = _line.GetYAt(x1);
            outputMatrix[2, 1] = _line.GetYAt(x2);
            outputMatrix[1, 0] = (outputMatrix[0, 0] + outputMatrix[2, 0]) / 2.0;
            outputMatrix[1, 1] = (outputMatrix[0, 1] + outputMatrix[2, 1]) / 2.0;
        }
    }
    public class AlphaX1ToX2Step : AlphaBaseStep
    {
        public const int AlphaIndexOutput = 0;
        public const int T1Index = 1;
        public const int T2Index = 2;
        int[] indices;
        public AlphaX1ToX2Step(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        protected override void DoAnalysis()
        {
            indices = GetXIndexRange(0, 1, true);
            if (RangeFound(indices))
            {
                // Only the two end rows are added, so the slope ignores the data between the
                // cursors.
                Statistics s = new Statistics();
                s.AddPoint(matrix[indices[0], 0], matrix[indices[0], 1]);
                s.AddPoint(matrix[indices[1], 0], matrix[indices[1], 1]);

                double x = GetEndPointX(0);
                OutputParameters[AlphaIndexOutput].Value = Normalize(s.Slope);
                OutputParameters[T1Index].Value = GetEndPointX(0);
                OutputParameters[T2Index].Value = GetEndPointX(1);
            }
        }
        public override void GenerateTheoreticalCurve()
        {
            outputMatrix.RowCount = 3;
            // The curve ends use the measured end-row values directly, which are the same two
            // points the slope came from.
            outputMatrix[0, 0] = matrix[indices[0], 0];
            outputMatrix[2, 0] = matrix[indices[1], 0];
            outputMatrix[0, 1] = matrix[indices[0], 1];
            outputMatrix[2, 1] = matrix[indices[1], 1];
            outputMatrix[1, 0] = (outputMatrix[0, 0] + outputMatrix[2, 0]) / 2.0;
            outputMatrix[1, 1] = (outputMatrix[0, 1] + outputMatrix[2, 1]) / 2.0;
        }
    }
    public class AlphaBaseStep : WizardStep
    {
        public AlphaBaseStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }
        /// <summary>
        /// Set only by the epilogue when a zone with a file is attached; otherwise it stays false
        /// and Normalize divides.
        /// </summary>
        bool IsNormalized { get; set; }
        protected double Normalize(double value)
        {
            // Example: with IsNormalized false and a factor of 2, a slope of 0.5 becomes 0.25.
            return  IsNormalized ? value : value / NormalizingDimensionChangeFactor;
        }

        protected override bool BespokeInitializationEpilogue()
        {
            bool result = base.BespokeInitializationEpilogue();
            CommonComponents.ResultsHandler.IResultsZone zone = MatrixInputData.InputZone;
            if (result && zone != null && zone.File != null)
            {
                Guid varid = MatrixInputData.Variables[1];
                CommonComponents.Variables.IVariableRelationships vr = CommonComponents.Variables.VariablesManager.Instance.FindVariable(varid);
                // A relationship index of exactly 1 marks the variable as already normalized.
                IsNormalized = vr.GetVariableRelationshipIndex(CommonComponents.Variables.Variable.NormalizedRelationship) == 1;
            }
            return result;
        }
    }
}
