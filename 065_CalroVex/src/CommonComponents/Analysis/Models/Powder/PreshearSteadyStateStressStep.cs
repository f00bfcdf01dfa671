/*
 * Pick-point shear step that maps its stress and normal-stress results to the preshear
 * steady-state scalar ids and places its cursor at the last data row.
 */
using System;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Powder
{
    public class PreshearSteadyStateStressStep : ShearAnalysisPickPointStepBase
    {
        public PreshearSteadyStateStressStep(AnalysisModel model, AnalysisStepDefinition definition)
            : base(model, definition)
        {
        }

        protected override Guid OutputStressScalarId => AnalysisScalarIds.PowderAnalysisPreshearSteadyStateStress;

        protected override Guid OutputNormalStressScalarId => AnalysisScalarIds.PowderAnalysisNormalStressAtPreshearSteadyStateStress;

        public readonly Guid SteadyStateSensingId = new Guid("314B6407-C0C4-44c4-A5F2-F29328793B32");
        /// <summary>
        /// Runs at the end of initialization; returning false after logging the
        /// missing-normal-stress error makes BespokeInitializationEpilogue report failure.
        /// </summary>
        protected override bool PickPoint()
        {
            if ((MatrixInputData?.InputZone?.Matrix?.ContainsVariable(VariableConstants.NormalStress) ?? false))
            {
                // The low limit takes the X value of the final row.
                LimitParameters[FixedLowLimit].Value = matrix[matrix.RowCount - 1, ColumnX];
                return true;
            }
            _model.Errors.Add(AnalysisErrorType.StepCalculationError, Properties.Resources.AnalysisErrorNormalStressMissing);
            return false;
        }
    }
}
