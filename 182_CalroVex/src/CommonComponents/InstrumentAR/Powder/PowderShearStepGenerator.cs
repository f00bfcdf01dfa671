/*
 * Expands a user's powder shear or wall friction procedure into an ordered list of sub-procedures
 * for the powder shear step to run. InitializeProcedure adds the needed scalars and fills the
 * preset consolidating stress list. For a shear test, CreateProcedureList makes a preshear and a
 * shear for each normal stress. Wall friction makes one preshear and then every shear. Each stress
 * is divided by the geometry's normal force factor to give the axial force. Image settings and the
 * parent id go to every sub-procedure, and only the first gets the user's temperature, soak and
 * wait settings. CreateSubProcedure fills the settings common to all of them.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    public static class PowderShearStepGenerator
    {
        /// <summary>
        /// Motor direction scalar value (value of our own choosing).
        /// </summary>
        private enum MotorDirection
        {
            /// <summary>
            /// Every sub-procedure is given this one direction.
            /// </summary>
            Clock = 0,
        }

        /// <summary>
        /// These mode index values run from 0 to 4, and Custom takes the last index.
        /// </summary>
        public static readonly int ConsolidatingStressMode_15 = 0;
        public static readonly int ConsolidatingStressMode_9 = 1;
        public static readonly int ConsolidatingStressMode_6 = 2;
        public static readonly int ConsolidatingStressMode_3 = 3;
        public static readonly int ConsolidatingStressMode_Custom = 4;

        /// <summary>
        /// These mode index values run from 0 to 3, with Custom last; PresetAngularVelocities holds
        /// three values.
        /// </summary>
        public static readonly int AngularVelocityMode_Standard = 0;
        public static readonly int AngularVelocityMode_Fast = 1;
        public static readonly int AngularVelocityMode_Precision = 2;
        public static readonly int AngularVelocityMode_Custom = 3;

        /// <summary>
        /// There are four rows of five stresses each. Every row descends.
        /// </summary>
        public static IReadOnlyList<double[]> PresetShearNormalStresses = new List<double[]>
        {
            new[] {9000.0, 8000, 7000, 6000, 5000},
            new[] {7000.0, 6000, 5000, 4000, 3000},
            new[] {4000.0, 3500, 3000, 2500, 2000},
            new[] {2000.0, 1750, 1500, 1250, 1000},
        };

        /// <summary>
        /// There are four values. Each is above the first stress of the PresetShearNormalStresses
        /// row with the same index (15000 &gt; 9000, 9000 &gt; 7000, 6000 &gt; 4000, 3000 &gt;
        /// 2000), which fits the limit that caps shear stress at the preshear stress.
        /// </summary>
        public static IReadOnlyList<double> PresetPreshearNormalStress = new List<double> { 15000.0, 9000, 6000, 3000 };
        public static IReadOnlyList<double> PresetAngularVelocities = new List<double> { 0.001, 0.005, 0.0005 };

        public static void InitializeProcedure(IProcedure procedure)
        {
            // it's not displayed on the UI anymore, but still some engine code relies on these scalars
            TemperatureRampBase.AddStandardTemperatureScalars(procedure);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARTemperatureControlEnabled);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderConsolidatingStressMode);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderPresetConsolidatingStressList);
            // The preset list is filled value by value, in the same order as
            // PresetPreshearNormalStress.
            foreach(var item in PresetPreshearNormalStress)
            {
                procedure.ScalarPool[ARScalarIds.ArProcedurePowderPresetConsolidatingStressList].Add(item);
            }

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderShearTestMode);

            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureTotalTime);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderFirstPreShearDuration);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderPreShearDuration);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderFirstPreShearAngularVelocity);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderPreShearAngularVelocity);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderPreShearStress);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderShearDurationList);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderShearAngularVelocityList);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderShearNormalStressList);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderShearPeakDetectionOn);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedurePowderPreShearRepeatOn);

            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSteadyStateSensing);

            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureImageTime);

            // Internal variables starts here
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear);
        }

        public static List<IProcedure> CreateProcedureList(IProcedure procedure, RheologyGeometry geometry)
        {
            var procedures = new List<IProcedure>();

            // Stress divided by this factor gives the axial force. For example, a preshear stress
            // of 9000 with a factor of 1000 gives a constant force of 9.
            var normalForceFactor = geometry.NormalForceFactor;

            var scalars = procedure.ScalarPool;

            // the set of preshears
            var numberOfStressPoints = scalars[ARScalarIds.ArProcedurePowderShearNormalStressList].Count;
            // The sub-procedures alternate between preshear and shear, so three stresses give six
            // sub-procedures. An empty stress list produces none, and reading procedures[0] below
            // then throws.
            for (var i = 0; i < numberOfStressPoints; i++)
            {
                // Only the first preshear takes the first-preshear velocity, duration and lag, and
                // the user's repeat flag. Later preshears never repeat and pass the normal lag for
                // both lag values.
                if (i == 0)
                {
                    // the first time it's preshear for a couple of minutes
                    procedures.Add(CreateSubProcedure(true, 
                        scalars[ARScalarIds.ArProcedurePowderPreShearStress].GetDouble() / normalForceFactor,
                        scalars[ARScalarIds.ArProcedurePowderFirstPreShearAngularVelocity].GetDouble(),
                        scalars[ARScalarIds.ArProcedurePowderFirstPreShearDuration].GetDouble(),
                        scalars[RheologyScalarIds.ProcedureSteadyStateSensing].GetBool(),
                        scalars[ARScalarIds.ArProcedurePowderPreShearRepeatOn].GetBool(),
                        scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear].GetDouble(),
                        scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble()));
                }
                else
                {
                    // Thereafter, it's short preshear
                    procedures.Add(CreateSubProcedure(true, 
                        scalars[ARScalarIds.ArProcedurePowderPreShearStress].GetDouble() / normalForceFactor,
                        scalars[ARScalarIds.ArProcedurePowderPreShearAngularVelocity].GetDouble(),
                        scalars[ARScalarIds.ArProcedurePowderPreShearDuration].GetDouble(),
                        scalars[RheologyScalarIds.ProcedureSteadyStateSensing].GetBool(),
                        false,
                        scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble(),
                        scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble()));
                }

                // and then it's shear
                procedures.Add(CreateSubProcedure(false, 
                    scalars[ARScalarIds.ArProcedurePowderShearNormalStressList].GetDouble(i) / normalForceFactor,
                    scalars[ARScalarIds.ArProcedurePowderShearAngularVelocityList].GetDouble(i),
                    scalars[ARScalarIds.ArProcedurePowderShearDurationList].GetDouble(i),
                    scalars[ARScalarIds.ArProcedurePowderShearPeakDetectionOn].GetBool(),
                    false,
                    scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble(),
                    scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble()));
            }

            // Every sub-procedure gets the same image settings and the parent procedure's id as
            // ProcedureStepId.
            foreach(var iterProcedure in procedures)
            {
                // copy some values.
                iterProcedure.ScalarPool[RheologyScalarIds.ProcedureSaveImage].SetValue(procedure.ScalarPool[RheologyScalarIds.ProcedureSaveImage].GetBool());
                iterProcedure.ScalarPool[RheologyScalarIds.ProcedureImageTime].SetValue(procedure.ScalarPool[RheologyScalarIds.ProcedureImageTime].GetInt());

                // and setting the same parent procedure id.
                iterProcedure.ScalarPool[ScalarIds.ProcedureStepId].SetValue(procedure.Id);
            }

            // Only the first sub-procedure is given these values. The rest keep the
            // inherit-temperature-on, wait-off defaults set by CreateSubProcedure.
            var temperature = scalars[RheologyScalarIds.ProcedureTemperature].GetDouble();
            var inheritTemperature = scalars[RheologyScalarIds.ProcedureInheritTemperature].GetBool();
            var soakTime = scalars[RheologyScalarIds.ProcedureEquilibrationTime].GetDouble();
            var waitForTemperature = scalars[RheologyScalarIds.ProcedureWaitForTemperature].GetBool();
            var firstIterProcedureScalars = procedures[0].ScalarPool;
            firstIterProcedureScalars[RheologyScalarIds.ProcedureTemperature].SetValue(temperature);
            firstIterProcedureScalars[RheologyScalarIds.ProcedureInheritTemperature].SetValue(inheritTemperature);
            firstIterProcedureScalars[RheologyScalarIds.ProcedureEquilibrationTime].SetValue(soakTime);
            firstIterProcedureScalars[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(waitForTemperature);

            return procedures;
        }

        /// <summary>
        /// displacementLag1 goes into the first-preshear lag scalar and displacementLag2 into the
        /// normal lag scalar. PowderShearStep reads the first for its first stage and the second
        /// for later stages.
        /// </summary>
        internal static IProcedure CreateSubProcedure(
            bool isPreshear,
            double axialForce, double angularSpeed, double duration,
            bool steadyStateOn, bool repeatOn,
            double displacementLag1, double displacementLag2)
        {
            var subProcedure = new Procedure
            {
                ProcedureType = ProcedureType.ARPowderShear,
                Name = isPreshear ? Properties.Resources.PowderPreshearTestDataZoneName : Properties.Resources.PowderShearTestDataZoneName,
                RampType = (int)ArRampType.PowderShear
            };

            // The procedure's RampType is PowderShear for every sub-procedure, but the data ramp
            // type is PowderShear only for a preshear and Ra for a shear.
            subProcedure.ScalarPool[ScalarIds.DataRampType].SetValue(isPreshear ? (int)ArRampType.PowderShear : (int)ArRampType.Ra);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(true);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(false);
            // Each sub-procedure ends by duration, and the given duration is stored as its total
            // time.
            subProcedure.ScalarPool[ARScalarIds.ARProcedureDurationOrDistance].SetValue((int)OtherSteps.AxisStepDurationOrDistance.Duration);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureTotalTime].SetValue(duration);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureMotorDirection].SetValue((int)MotorDirection.Clock);
            // The axial axis is controlled by force, set to the already converted axialForce, and
            // gap is the preset variable.
            subProcedure.ScalarPool[ARScalarIds.ArProcedureAxialControlledVariable].SetValue((int)PowderAxialStep.AxialControlledVariable.AxialForce);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureConstantForce].SetValue(axialForce);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureAutoTensionSensitivity].SetValue(0.01);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureMaxGapChng].SetValue(0.05);
            subProcedure.ScalarPool[ARScalarIds.ARProcedureGapChangeLimitDown].SetValue(0.05);
            subProcedure.ScalarPool[ARScalarIds.ArProcedureAxialPresetVariable].SetValue((int)PowderAxialStep.AxialPresetVariable.Gap);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(angularSpeed);

            // The step uses this flag only when the sub-procedure is a preshear, so it has no
            // effect on a shear.
            subProcedure.ScalarPool[ARScalarIds.ArProcedurePowderPreShearRepeatOn].SetValue(repeatOn);

            subProcedure.ScalarPool[RheologyScalarIds.ProcedureSteadyStateSensing].SetValue(steadyStateOn);
            subProcedure.ScalarPool[RheologyScalarIds.ProcedureToleranceOverTime].SetValue(1);

            subProcedure.ScalarPool[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear].SetValue(displacementLag1);
            subProcedure.ScalarPool[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].Add(displacementLag2);

            // PowderShearStep uses this flag to choose between waiting for normal force and a
            // fixed wait, and to allow repeat stages.
            subProcedure.ScalarPool[ARScalarIds.ARProcedurePowderIsPreshearSubStep].SetValue(isPreshear);
            return subProcedure;
        }
    }

    /// <summary>
    /// Builds the sub-procedures of a powder wall friction test. It uses the powder shear test
    /// parameters: the sample is consolidated once by a preshear at the preshear stress, then the
    /// powder is sheared against the wall at each normal stress of the list in turn, without a
    /// preshear between them.
    /// </summary>
    public static class PowderWallFrictionStepGenerator
    {
        /// <summary>
        /// Wall friction uses the same scalar set and preset list as the shear test.
        /// </summary>
        public static void InitializeProcedure(IProcedure procedure)
        {
            PowderShearStepGenerator.InitializeProcedure(procedure);
        }

        /// <summary>
        /// Expands one wall friction procedure into the consolidating preshear followed by one
        /// shear per normal stress. Stresses are divided by the geometry's normal force factor to
        /// get axial forces.
        /// </summary>
        public static List<IProcedure> CreateProcedureList(IProcedure procedure, RheologyGeometry geometry)
        {
            var procedures = new List<IProcedure>();

            var normalForceFactor = geometry.NormalForceFactor;
            var scalars = procedure.ScalarPool;

            // The single consolidating preshear takes the first-preshear settings and the user's
            // repeat flag.
            procedures.Add(PowderShearStepGenerator.CreateSubProcedure(true,
                scalars[ARScalarIds.ArProcedurePowderPreShearStress].GetDouble() / normalForceFactor,
                scalars[ARScalarIds.ArProcedurePowderFirstPreShearAngularVelocity].GetDouble(),
                scalars[ARScalarIds.ArProcedurePowderFirstPreShearDuration].GetDouble(),
                scalars[RheologyScalarIds.ProcedureSteadyStateSensing].GetBool(),
                scalars[ARScalarIds.ArProcedurePowderPreShearRepeatOn].GetBool(),
                scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLagFirstPreshear].GetDouble(),
                scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble()));

            // Because the preshear is always added first, procedures[0] exists even when the
            // stress list is empty.
            var numberOfStressPoints = scalars[ARScalarIds.ArProcedurePowderShearNormalStressList].Count;
            for (var i = 0; i < numberOfStressPoints; i++)
            {
                procedures.Add(PowderShearStepGenerator.CreateSubProcedure(false,
                    scalars[ARScalarIds.ArProcedurePowderShearNormalStressList].GetDouble(i) / normalForceFactor,
                    scalars[ARScalarIds.ArProcedurePowderShearAngularVelocityList].GetDouble(i),
                    scalars[ARScalarIds.ArProcedurePowderShearDurationList].GetDouble(i),
                    scalars[ARScalarIds.ArProcedurePowderShearPeakDetectionOn].GetBool(),
                    false,
                    scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble(),
                    scalars[ARScalarIds.ARProcedurePowderPeakDetectionDisplacementLag].GetDouble()));
            }

            foreach (var iterProcedure in procedures)
            {
                // These are the same copies as in the shear generator: image settings and parent
                // id go to every sub-procedure.
                iterProcedure.ScalarPool[RheologyScalarIds.ProcedureSaveImage].SetValue(scalars[RheologyScalarIds.ProcedureSaveImage].GetBool());
                iterProcedure.ScalarPool[RheologyScalarIds.ProcedureImageTime].SetValue(scalars[RheologyScalarIds.ProcedureImageTime].GetInt());
                iterProcedure.ScalarPool[ScalarIds.ProcedureStepId].SetValue(procedure.Id);
            }

            // Only the first sub-procedure takes the user's temperature, soak and wait settings;
            // the others inherit the temperature.
            var firstScalars = procedures[0].ScalarPool;
            firstScalars[RheologyScalarIds.ProcedureTemperature].SetValue(scalars[RheologyScalarIds.ProcedureTemperature].GetDouble());
            firstScalars[RheologyScalarIds.ProcedureInheritTemperature].SetValue(scalars[RheologyScalarIds.ProcedureInheritTemperature].GetBool());
            firstScalars[RheologyScalarIds.ProcedureEquilibrationTime].SetValue(scalars[RheologyScalarIds.ProcedureEquilibrationTime].GetDouble());
            firstScalars[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(scalars[RheologyScalarIds.ProcedureWaitForTemperature].GetBool());

            return procedures;
        }
    }
}
