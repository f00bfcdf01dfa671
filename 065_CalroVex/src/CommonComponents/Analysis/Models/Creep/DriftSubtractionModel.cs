/*
 * Removes a linear strain drift from the creep step zones of a results file. Transform clones the
 * input file and reads two values: the drift rate from the ShearRateIndex parameter, and the
 * recovery time offset from the output parameters. DriftSubtractionStep fills both of these.
 * Transform then walks each creep zone. It shifts the start and recovery displacement scalars by
 * the drift built up since the first creep zone began, trims points before the recovery offset,
 * and subtracts rate times elapsed time from each remaining strain value. The altered copy is
 * returned with a file name modifier and a results log text.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using Resources = CalroVex.CommonComponents.Analysis.Properties.Resources;

namespace CalroVex.CommonComponents.Analysis.Models.Creep
{
    public class DriftSubtractionModel : AnalysisModel
    {
        public DriftSubtractionModel(AnalysisModelDefinition definition)
            : base(definition)
        {
        }

        protected override AnalysisStep CreateStep(AnalysisStepDefinition stepDefinition)
        {
            return new DriftSubtractionStep(this, stepDefinition);
        }

        public override TransformationResult Transform(IResultsFile fileToTransform)
        {
            CheckParameter.ForNull(fileToTransform, null);
            var files = new List<IResultsFile>();
            var fileNameModifiers = new List<string>();

            // All edits below go to the object that Clone returns, and only that object is placed
            // in the result list.
            var sourceCopy = (IResultsFile)fileToTransform.Clone();
            files.Add(sourceCopy);
            sourceCopy.AdjustZoneIds();

            double deltaStrainPerTime = Parameters[DriftSubtractionStep.ShearRateIndex].OutputValue;
            double previousRelaxationDuration = OutputParameters[DriftSubtractionStep.RecoveryTimeOffsetIndex].Value;

            // NaN marks that no creep zone has been seen yet; the first creep zone sets the time
            // origin for every later zone.
            double timeAtStart = double.NaN;
            foreach (IResultsZone zoneAbstract in sourceCopy)
            {
                var zone = (IResultsZoneMain)zoneAbstract;
                // Only step zones with a creep ramp are corrected; every other zone stays as it
                // was cloned.
                if (zone.ProcedureType != ProcedureType.Step || zone.RampType != (int)StepRampType.Creep)
                    continue;

                if (double.IsNaN(timeAtStart))
                {
                    timeAtStart = zone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble();
                }

                if ((zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart) ||
                     zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement)) &&
                    zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) &&
                    zone.Matrix.PointCount > 0)
                {
                    double deltaTime = zone.ScalarPool[ScalarIds.RunTimeAtStart].GetDouble() - timeAtStart;

                    // The strain to displacement ratio of the first point converts strain drift
                    // into displacement. With deltaTime 100 s, rate 0.0001 per s and ratio 2, each
                    // displacement scalar drops by 100 × 0.0001 / 2 = 0.005.
                    double strainDisplacementRatio = zone.Matrix.GetDouble(VariableConstants.Strain, 0) / zone.Matrix.GetDouble(VariableConstants.Displacement, 0);

                    if (zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart))
                    {
                        double displacementAtStart = zone.ScalarPool[ScalarIds.DisplacementAtStart].GetDouble();
                        displacementAtStart -= deltaTime * deltaStrainPerTime / strainDisplacementRatio;
                        zone.ScalarPool[ScalarIds.DisplacementAtStart].SetValue(displacementAtStart);
                    }

                    // modify RecoveryDisplacement too, if it's present
                    if (zone.ScalarPool.MainBucket.Contains(ScalarIds.RecoveryDisplacement))
                    {
                        double recoveryDisplacement = zone.ScalarPool[ScalarIds.RecoveryDisplacement].GetDouble();
                        recoveryDisplacement -= deltaTime * deltaStrainPerTime / strainDisplacementRatio;
                        zone.ScalarPool[ScalarIds.RecoveryDisplacement].SetValue(recoveryDisplacement);
                    }
                }

                int n = zone.Matrix.PointCount;
                if (n == 0)
                    continue;
                double tBegin = zone.Matrix.GetDouble(VariableConstants.TimeSeconds, 0);
                double tEnd = zone.Matrix.GetDouble(VariableConstants.TimeSeconds, n - 1);
                // A zone counts as the recovery zone when its time span contains a positive
                // offset. For example, times 0 to 300 with offset 120 cause every point before 120
                // to be dropped.
                bool recoveryZone = tBegin <= previousRelaxationDuration && tEnd >= previousRelaxationDuration && previousRelaxationDuration > 0;
                bool firstRecoveryPoint = true;
                // Walking from the last point down lets RemovePoint(i) run without shifting the
                // indices still to be visited. Because tEnd is not below the offset, the first
                // point removed lies below n - 1, so i + 1 is a valid index there.
                for (int i = n - 1; i >= 0; i--)
                {
                    double tNormalized = zone.Matrix.GetDouble(VariableConstants.TimeSeconds, i);
                    if (recoveryZone && tNormalized < previousRelaxationDuration)
                    {
                        if (firstRecoveryPoint)
                        {
                            firstRecoveryPoint = false;

                            // The point at i + 1 is the earliest kept point, at or after the
                            // offset. Its displacement, gap and time become the zone's recovery
                            // scalars, and they are set only once per zone.
                            zone.ScalarPool[ScalarIds.RecoveryDisplacement].SetValue(zone.Matrix.GetDouble(VariableConstants.Displacement, i + 1));
                            zone.ScalarPool[ScalarIds.RecoveryGap].SetValue(zone.Matrix.GetDouble(VariableConstants.Gap, i + 1));
                            zone.ScalarPool[ScalarIds.RunTimeAtStart].SetValue(zone.Matrix.GetDouble(VariableConstants.TimeSeconds, i + 1));
                        }

                        zone.Matrix.RemovePoint(i);
                        continue;
                    }
                    // With timeAtStart 10 s and rate 0.001 per s, a point at 60 s loses (60 - 10)
                    // × 0.001 = 0.05 strain.
                    tNormalized -= timeAtStart;
                    double deltaStrain = tNormalized * deltaStrainPerTime;
                    double newStrain = zone.Matrix.GetDouble(VariableConstants.Strain, i);
                    newStrain -= deltaStrain;

                    zone.Matrix.SetValue(VariableConstants.Strain, i, newStrain, FromExperiment.No);
                }
            }

            fileNameModifiers.Add(Resources.FileNameModifierDriftSubtraction);

            // The step name for the log comes from the first step; null input data gives an empty
            // name.
            var stepInputData = Steps[0].MatrixInputData;

            var res = new TransformationResult(this, files, fileNameModifiers)
            {
                // Append step and analysis name to results log entry
                AdditionalTextForResultsLog = string.Format(
                    CalroVex.CommonComponents.Analysis.Properties.Resources.ResultsLogStepAndAnalysisId,
                    stepInputData?.StepName ?? string.Empty, Id)
            };
            return res;
        }

        public override bool CanTransform()
        {
            // Returns true regardless of state or input.
            return true;
        }
    }
}
