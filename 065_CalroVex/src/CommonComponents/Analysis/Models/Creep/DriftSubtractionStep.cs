/*
 * Fits a straight line to the tail of the step's data to measure drift. DoAnalysis tries each
 * start row, keeps the fit with the highest regression, and stores its intercept and negated slope
 * as parameters. It then derives non-recoverable strain and equilibrium compliance from recovery
 * scalars. BespokeInitializationPrologue captures those scalars and the recovery time offset
 * beforehand. The offset passes through unchanged so that DriftSubtractionModel.Transform can read
 * it.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    public class DriftSubtractionStep : RheologyWizardStep
    {
        /// <summary>
        /// Index 0 addresses Parameters for recoverable strain and OutputParameters for
        /// non-recoverable strain, so the equal values refer to different lists.
        /// </summary>
        private const int RecoverableStrainIndex = 0;
        private const int NonRecoverableStrainIndex = 0;
        private const int EquilibriumComplianceIndex = 1;

        /// <summary>
        /// Filled by BespokeInitializationPrologue and consumed by DoAnalysis.
        /// </summary>
        private double _recoveryStrain;
        private double _recoveryStress;
        private double _recoveryTimeOffset;

        /// <summary>
        /// DriftSubtractionModel reads the shear rate parameter and the recovery time offset output
        /// at these same indices.
        /// </summary>
        public static int ShearRateIndex => 1;
        public static int RecoveryTimeOffsetIndex => 2;
        
        public DriftSubtractionStep(AnalysisModel model, AnalysisStepDefinition definition) 
            : base(model, definition)
        {
        }

        protected override void DoAnalysis()
        {
            int rowCount = matrix.RowCount;
            // Fits start no earlier than row 5, or the row count if that is smaller. With clipping
            // active, fits may start from row 0.
            int startIndex = RangeActiveDuringClipping ? 0 : Math.Min(5, rowCount);
            int finishIndex = rowCount;

            double maxRegression = 0;
            double drift = 0;
            double slope = 0;

            // Each i fits columns 0 and 1 over rows i to the end. For example, 20 rows without
            // clipping try starts 5 through 20. A fit must beat a regression of 0, or drift and
            // slope stay 0.
            for (int i = startIndex; i <= finishIndex; i++)
            {
                Statistics stats = new Statistics(matrix, 0, 1, i, rowCount - i);
                if (stats.Regression > maxRegression)
                {
                    maxRegression = stats.Regression;
                    drift = stats.Intercept;
                    slope = stats.Slope;
                }
            }

            if (Parameters[RecoverableStrainIndex].IsFree)
            {
                Parameters[RecoverableStrainIndex].OutputValue = drift;
            }

            if (Parameters[ShearRateIndex].IsFree)
            {
                // The negated slope is what the model later multiplies by time and subtracts from
                // strain.
                Parameters[ShearRateIndex].OutputValue = -slope;
            }

            OutputParameters[NonRecoverableStrainIndex].Value = _recoveryStrain - drift;
            OutputParameters[EquilibriumComplianceIndex].Value = drift / _recoveryStress;
            OutputParameters[RecoveryTimeOffsetIndex].Value = _recoveryTimeOffset;
        }

        protected override bool BespokeInitializationPrologue(IResultsZone zone, AnalysisVariables variables)
        {
            bool success = base.BespokeInitializationPrologue(zone, variables);
            if (success)
            {
                // These are read only when the base prologue succeeds; otherwise the fields keep
                // their earlier values.
                _recoveryStrain = ((IResultsZoneMain)zone).GetCalculatedScalarValue(ScalarIds.RecoveryStrain);
                _recoveryStress = ((IResultsZoneMain) zone).GetCalculatedScalarValue(ScalarIds.RecoveryStress);
                _recoveryTimeOffset = zone.ScalarPool[ScalarIds.RecoveryTimeOffset].GetDouble();
            }
            return success;
        }

        protected override bool SupportsForceFit => false;
    }
}
