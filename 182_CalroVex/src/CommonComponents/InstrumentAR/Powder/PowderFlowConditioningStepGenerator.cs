/*
 * Builds the child procedures that run a powder flow conditioning test and declares the scalars
 * that test reads. InitializeProcedure registers the gap, tip-speed, acquisition, image and
 * geometry scalars on the parent. CreateProcedureList later reads them from the parent's
 * ScalarPool and produces four children in order: a move to the end gap, a flow pass from end gap
 * to start gap, a flow pass back to the end gap, then a move to the loading gap with a user
 * prompt. Temperature settings go only onto the first child, and every child is tagged with the
 * parent's Id.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    public static class PowderFlowConditioningStepGenerator
    {
        /// <summary>
        /// Run this on the parent before CreateProcedureList, which reads these scalar ids from the
        /// parent's pool.
        /// </summary>
        public static void InitializeProcedure( IProcedure procedure )
        {
            // General
            TemperatureRampBase.AddStandardTemperatureScalars(procedure);
            procedure.AddScalar(ARScalarIds.ARProcedurePowderTestGap);
            procedure.AddScalar(ARScalarIds.ARProcedurePowderTestEndGap);
            procedure.AddScalar(ARScalarIds.ARProcedurePowderTestTipSpeedConditioning);
            procedure.AddScalar(RheologyScalarIds.ProcedureGapAcqOn);
            procedure.AddScalar(RheologyScalarIds.ProcedureSaveImage);
            procedure.AddScalar(RheologyScalarIds.ProcedureImageTime);
            // CreateProcedureList does not read these two scalars; it takes the blade radius and
            // helix angle as arguments instead.
            procedure.AddScalar(RheologyScalarIds.FlowCellPowderGeometryHelixAngle);
            procedure.AddScalar(RheologyScalarIds.Diameter);
        }

        /// <summary>
        /// geometryBladeRadius and geometryHelixAngle come from the caller, not from the pool. A
        /// NaN in either override argument means that override is not set.
        /// </summary>
        public static List<IProcedure> CreateProcedureList(IProcedure procedure, double geometryBladeRadius, double geometryHelixAngle, double loadingGap, double temperatureOverride, double soakTimeOverride )
        {
            List<IProcedure> procedures = new List<IProcedure>();
            ScalarPool scalarPool = procedure.ScalarPool;

            // Parameters
            double tipSpeed = scalarPool[ARScalarIds.ARProcedurePowderTestTipSpeedConditioning].GetDouble();
            // The single tip speed is split into an axial and an angular component using the
            // caller's helix angle, and both flow passes use the same pair.
            double axialSpeed = PowderFlowabilityStepGenerator.TipSpeedToAxialSpeed(tipSpeed, geometryHelixAngle);
            double angularSpeed = PowderFlowabilityStepGenerator.TipSpeedToAngularSpeed(tipSpeed, geometryHelixAngle, geometryBladeRadius);
            double cellStartGap = scalarPool[ARScalarIds.ARProcedurePowderTestGap].GetDouble();
            double cellEndGap = scalarPool[ARScalarIds.ARProcedurePowderTestEndGap].GetDouble();
            // These acquisition and image settings are passed unchanged to all four children.
            bool recordData = scalarPool[RheologyScalarIds.ProcedureGapAcqOn].GetBool();
            bool saveImage = scalarPool[RheologyScalarIds.ProcedureSaveImage].GetBool();
            int imageTime = scalarPool[RheologyScalarIds.ProcedureImageTime].GetInt();
            // Temperature values are read from the parent so they can be copied onto the first
            // child below.
            double procedureTemperature = scalarPool[RheologyScalarIds.ProcedureTemperature].GetDouble();
            bool procedureInheritTemperature = scalarPool[RheologyScalarIds.ProcedureInheritTemperature].GetBool();
            double procedureEquilibrationTime = scalarPool[RheologyScalarIds.ProcedureEquilibrationTime].GetDouble();
            bool procedurewaitForTemperature = scalarPool[RheologyScalarIds.ProcedureWaitForTemperature].GetBool();

            // Set Gap
            procedures.Add(CreateConditioningSubProcedure( cellEndGap, PowderFlowabilityStepGenerator.GoToGapSpeed, 0, recordData, saveImage, imageTime,false ));

            // Flow
            procedures.Add(PowderFlowabilityStepGenerator.CreateFlowSubProcedure( 3, Resources.PowderFlowConditioningTestDataZoneName, cellEndGap, cellStartGap, axialSpeed, angularSpeed, recordData, saveImage, imageTime ));
            // The second pass reverses the first, travelling from the start gap back to the end
            // gap, so the flow stage finishes at the gap the first child moved to.
            procedures.Add(PowderFlowabilityStepGenerator.CreateFlowSubProcedure( 3, Resources.PowderFlowConditioningTestDataZoneName, cellStartGap, cellEndGap, axialSpeed, angularSpeed, recordData, saveImage, imageTime ));

            // Close for loading
            procedures.Add(CreateConditioningSubProcedure( loadingGap, PowderFlowabilityStepGenerator.GoToGapSpeed, 0, recordData, saveImage, imageTime, true ));

            // Only this first child, the move to the end gap, receives the temperature settings.
            // The final loading-gap child keeps the inherit flag set to true by
            // CreateConditioningSubProcedure.
            ScalarPool firstSubScalarPool = procedures[0].ScalarPool;

            // If the CGM set temperature overrides we take those instead of the scalar values
            bool useOverride = !double.IsNaN(temperatureOverride) && !double.IsNaN(soakTimeOverride);
            // Both overrides must be non-NaN for either one to apply. For example,
            // temperatureOverride 25 with soakTimeOverride NaN gives useOverride false, so the
            // parent's temperature and equilibration time are used for both.
            firstSubScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(useOverride ? temperatureOverride : procedureTemperature);
            // This replaces the true default from CreateConditioningSubProcedure with the parent's
            // choice. The wait flag two lines below likewise replaces that method's default of
            // false.
            firstSubScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(procedureInheritTemperature);
            firstSubScalarPool[RheologyScalarIds.ProcedureEquilibrationTime].SetValue(useOverride ? soakTimeOverride : procedureEquilibrationTime);
            firstSubScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(procedurewaitForTemperature);

            //Update SubProcedure to point to Link it back to the Main Procedure
            foreach (IProcedure subProcedure in procedures)
            {
                // Each child, including the first, gets ProcedureStepId equal to the parent's Id,
                // which ties the returned list back to the procedure it was generated from.
                subProcedure.ScalarPool[ScalarIds.ProcedureStepId].SetValue(procedure.Id);
            }

            // The list is returned in build order: gap move, two flow passes, loading-gap move.
            return procedures;
        }

        /// <summary>
        /// Builds one fixed-gap move to targetGap at axialSpeed. Both callers here pass an
        /// angularSpeed of 0. Temperature is inherited and not waited for unless the caller
        /// overwrites those scalars afterwards, as CreateProcedureList does for the first child.
        /// </summary>
        private static IProcedure CreateConditioningSubProcedure( double targetGap, double axialSpeed, double angularSpeed, bool saveData, bool saveImage, int imageIntervalSec, bool promptUser = false )
        {
            IProcedure procedure = new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Procedure
            {
                Name = Resources.PowderFlowConditioningTestDataZoneName,
                ProcedureType = ProcedureType.ConditioningTest,
                RampType = 6,
            };

            ScalarPool scalarPool = procedure.ScalarPool;
            scalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(true);
            scalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(false);
            // The fixed gap type together with ProcedureGapEnd makes targetGap the destination of
            // the move.
            scalarPool[RheologyScalarIds.ProcedureGapGapType].SetValue((int)ArGapType.Fixed);
            scalarPool[RheologyScalarIds.ProcedureGapEnd].SetValue(targetGap);
            scalarPool[ARScalarIds.ArProcedureSampleCompressionMode].SetValue((int)ArProcedureScalarHandler.ProcedureSampleCompressionMode.Normal);
            scalarPool[RheologyScalarIds.ProcedureGapEnd].SetValue(targetGap);
            scalarPool[ARScalarIds.ARProcedureGapSpeed].SetValue(axialSpeed);
            scalarPool[RheologyScalarIds.ProcedureGapPromptFlag].SetValue((int)PromptControlTime.NoPromptAtSubStep);
            scalarPool[RheologyScalarIds.ProcedureGapAcqOn].SetValue(saveData);
            scalarPool[RheologyScalarIds.ProcedureSaveImage].SetValue(saveImage);
            scalarPool[RheologyScalarIds.ProcedureImageTime].SetValue(imageIntervalSec);
            scalarPool[RheologyScalarIds.ProcedureStdyOscOn].SetValue(true);
            scalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(angularSpeed);
            // Both termination criteria are disabled for these conditioning moves.
            scalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(false);
            scalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(false);
            scalarPool[ScalarIds.DataRampType].SetValue((int)DataRampType.ConditioningTest);
            // promptUser is true only for the final loading-gap move, so only that child prompts
            // the user. The pause prompt on the next line is set the same way for every
            // conditioning child.
            scalarPool[RheologyScalarIds.ProcedureGapPromptFlag].SetValue(promptUser);
            scalarPool[RheologyScalarIds.ProcedureGapPausePrompt].SetValue((int)PromptControlTime.PromptAtSubStepAfterAcq);

            return procedure;
        }
    }
}
