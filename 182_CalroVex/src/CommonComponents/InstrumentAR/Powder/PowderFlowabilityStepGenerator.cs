/*
 * Expands one powder flowability procedure into a flat list of sub-procedures, each a single gap
 * move between the start gap and the end gap with its own axial and rotational speed.
 * CreateFlowabilityProcedureList reads the settings from the parent's scalar pool and resolves
 * each speed pair through GetProjectSpeeds, which takes either direct axial and angular values or
 * a tip speed and helix angle. It builds every leg with CreateFlowSubProcedure, then writes the
 * temperature settings onto the first leg only and tags every leg with the parent's id.
 * InitializeProcedure registers on the parent the scalars that this reading expects. The static
 * helpers convert between tip speed, helix angle and blade radius on one side and the two
 * projected speeds on the other.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;


namespace CalroVex.CommonComponents.InstrumentAR.Powder
{
    public static class PowderFlowabilityStepGenerator
    {
        /// <summary>
        /// Positions within each of the three parameter arrays below. GetProjectSpeeds indexes
        /// every array with these, so each array must keep the same order: option, tip speed, helix
        /// angle, axial speed, angular speed.
        /// </summary>
        public static readonly int SpeedOptionIndex = 0;
        public static readonly int TipSpeedIndex = 1;
        public static readonly int HelixAngleIndex = 2;
        public static readonly int AxialSpeedIndex = 3;
        public static readonly int AngularSpeedIndex = 4;

	public static readonly double GoToGapSpeed = 0.033;

        /// <summary>
        /// Speed set for the conditioning legs. Its axial and angular slots are the generic gap
        /// speed and angular velocity scalars rather than powder-specific ones, and
        /// InitializeProcedure registers both.
        /// </summary>
        public static readonly Guid[] ConditioningParams = new Guid[] { ARScalarIds.ARProcedurePowderTestControlOptionConditioning,
                                                                        ARScalarIds.ARProcedurePowderTestTipSpeedConditioning,
                                                                        ARScalarIds.ARProcedurePowderTestHelixAngleConditioning,
                                                                        ARScalarIds.ARProcedureGapSpeed,
                                                                        RheologyScalarIds.ProcedureAngularVelocity
        };

        /// <summary>
        /// Speed set for the confined leg, which moves from endGap to gap.
        /// </summary>
        public static readonly Guid[] ConfinedParams = new Guid[]       { ARScalarIds.ARProcedurePowderTestControlOptionConfined, 
                                                                          ARScalarIds.ARProcedurePowderTestTipSpeedDown, 
                                                                          ARScalarIds.ARProcedurePowderTestHelixAngleDown,
                                                                          ARScalarIds.ARProcedurePowderTestAxialSpeedDown,
                                                                          ARScalarIds.ARProcedurePowderTestAngularVelocityDown
        };

        /// <summary>
        /// Speed set for the unconfined leg, which moves from gap to endGap.
        /// </summary>
        public static readonly Guid[] UnconfinedParams = new Guid[]     { ARScalarIds.ARProcedurePowderTestControlOptionUnconfined, 
                                                                          ARScalarIds.ARProcedurePowderTestTipSpeedUp, 
                                                                          ARScalarIds.ARProcedurePowderTestHelixAngleUp,
                                                                          ARScalarIds.ARProcedurePowderTestAxialSpeedUp,
                                                                          ARScalarIds.ARProcedurePowderTestAngularVelocityUp
        };

        /// <summary>
        /// Legs are appended per repetition in a fixed order: conditioning down then unconfined, if
        /// unconfined is enabled; confined then conditioning up, if confined is enabled; and a
        /// conditioning down-up pair if neither is. For example, repeatTimes 2 with both enabled
        /// gives 8 legs: down, unconfined, confined, up, then the same four again. The list must
        /// end up non-empty, because repeatTimes of zero or less leaves it empty and
        /// procedureList[0] then throws.
        /// </summary>
        public static List<IProcedure> CreateFlowabilityProcedureList(IProcedure flowabilityProc, double geometryBladeRadius, double temperatureOverride, double soakTimeOverride)
        {
            List<IProcedure> procedureList = new List<IProcedure>();

            ScalarPool scalarPool = flowabilityProc.ScalarPool;

            double endGap = scalarPool[ARScalarIds.ARProcedurePowderTestEndGap].GetDouble();
            double gap = scalarPool[ARScalarIds.ARProcedurePowderTestGap].GetDouble();

            bool isConfinedFlow = scalarPool[ARScalarIds.ARProcedurePowderTestConfinedFlowEnabled].GetBool();
            bool isUnconfinedFlow = scalarPool[ARScalarIds.ARProcedurePowderTestUnconfinedFlowEnabled].GetBool();

            bool doCollectData = scalarPool[RheologyScalarIds.ProcedureGapAcqOn].GetBool();
            bool doSaveImages = scalarPool[RheologyScalarIds.ProcedureSaveImage].GetBool();
            int imageTime = scalarPool[RheologyScalarIds.ProcedureImageTime].GetInt();

            int repeatTimes = scalarPool[ARScalarIds.ArProcedureFlowabilityStepRepeatCnt].GetInt();

            double temperature = scalarPool[RheologyScalarIds.ProcedureTemperature].GetDouble();
            bool inheritTemperature = scalarPool[RheologyScalarIds.ProcedureInheritTemperature].GetBool();
            double equilibrationTime = scalarPool[RheologyScalarIds.ProcedureEquilibrationTime].GetDouble();
            bool waitForTemperature = scalarPool[RheologyScalarIds.ProcedureWaitForTemperature].GetBool();

            double axialSpeed;
            double angularSpeed;

            // Conditioning speeds do not change between iterations, so they are resolved once and
            // reused by every conditioning leg.
            GetProjectSpeeds(flowabilityProc.ScalarPool, geometryBladeRadius, ConditioningParams, out axialSpeed, out angularSpeed);

            for (int i = 0; i < repeatTimes; i++)
            {
                if (isUnconfinedFlow)
                {
                    // The conditioning down leg runs from endGap to gap, and its data collection
                    // follows the procedure's GapAcqOn setting.
                    IProcedure downProc = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityCondDown, Resources.PowderFlowabilityTestCondDownDataZoneName,
                                                                    endGap, gap, axialSpeed, angularSpeed, doCollectData, doSaveImages, imageTime);
                    procedureList.Add(downProc);

                    double unconfinedAxialSpeed;
                    double unconfinedAngularSpeed;

                    GetProjectSpeeds(flowabilityProc.ScalarPool, geometryBladeRadius, UnconfinedParams, out unconfinedAxialSpeed, out unconfinedAngularSpeed);

                    // Measurement legs always collect data, whatever doCollectData says. This leg
                    // reverses the down leg before it, moving from gap back to endGap.
                    IProcedure unconfinedProc = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityUnconfined, Resources.PowderFlowabilityTestUnconfinedDataZoneName,
                                                                        gap, endGap, unconfinedAxialSpeed, unconfinedAngularSpeed, true, doSaveImages, imageTime);
                    procedureList.Add(unconfinedProc);

                }

                if (isConfinedFlow)
                {
                    double confinedAxialSpeed;
                    double confinedAngularSpeed;

                    GetProjectSpeeds(flowabilityProc.ScalarPool, geometryBladeRadius, ConfinedParams, out confinedAxialSpeed, out confinedAngularSpeed);

                    // The confined leg always rotates with a negative sign, whatever sign was
                    // entered or derived. For example, both 2.0 and -2.0 become -2.0. The
                    // unconfined leg keeps its computed sign.
                    confinedAngularSpeed = -Math.Abs(confinedAngularSpeed);
                    
                    IProcedure confinedProc = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityConfined, Resources.PowderFlowabilityTestConfinedDataZoneName,
                                                                        endGap, gap, confinedAxialSpeed, confinedAngularSpeed, true, doSaveImages, imageTime);
                    procedureList.Add(confinedProc);

                    // Returns from gap to endGap, so the next repetition's first leg starts at the
                    // gap where this one finishes.
                    IProcedure upProc2 = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityCondUp, Resources.PowderFlowabilityTestCondUpDataZoneName,
                                                                    gap, endGap, axialSpeed, angularSpeed, doCollectData, doSaveImages, imageTime);
                    procedureList.Add(upProc2);
                }

                // With neither measurement enabled, each repetition is only a conditioning down-up
                // pair, using the same gaps and speeds as the conditioning legs above.
                if ((!isUnconfinedFlow) && (!isConfinedFlow))
                {
                    IProcedure tipProc = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityCondDown, Resources.PowderFlowabilityTestCondDownDataZoneName,
                                                                endGap, gap, axialSpeed, angularSpeed, doCollectData, doSaveImages, imageTime);
                    procedureList.Add(tipProc);

                    IProcedure downProc = CreateFlowSubProcedure((short)DataRampType.PowderFlowabilityCondUp, Resources.PowderFlowabilityTestCondUpDataZoneName,
                                                                 gap, endGap, axialSpeed, angularSpeed, doCollectData, doSaveImages, imageTime);
                    procedureList.Add(downProc);
                }
            }

            // Temperature settings are written to the first leg only. Every later leg keeps
            // InheritTemperature true and WaitForTemperature false, as CreateFlowSubProcedure sets
            // them.
            ScalarPool firstStepScalarPool = procedureList[0].ScalarPool;

            // The overrides replace temperature and equilibration time only when both are non-NaN.
            // If either one is NaN, both of the parent's stored values are used. The inherit and
            // wait flags are always copied from the parent.
            var overrideTemperature = !double.IsNaN(temperatureOverride) && !double.IsNaN(soakTimeOverride);

            firstStepScalarPool[RheologyScalarIds.ProcedureTemperature].SetValue(overrideTemperature ? temperatureOverride : temperature);
            firstStepScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(inheritTemperature);
            firstStepScalarPool[RheologyScalarIds.ProcedureEquilibrationTime].SetValue(overrideTemperature ? soakTimeOverride : equilibrationTime);
            firstStepScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(waitForTemperature);

            foreach (var procedure in procedureList)
            {
                // Every leg records the parent's Id in ProcedureStepId.
                procedure.ScalarPool[ScalarIds.ProcedureStepId].SetValue(flowabilityProc.Id);
            }

            return procedureList;
        }

        /// <summary>
        /// Adds to the parent the standard temperature scalars and every scalar id that
        /// CreateFlowabilityProcedureList and GetProjectSpeeds read, including all three speed
        /// sets. It must run before those reads can find their values in the pool.
        /// </summary>
        public static void InitializeProcedure(IProcedure procedure)
        {
            TemperatureRampBase.AddStandardTemperatureScalars(procedure);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARTemperatureControlEnabled);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestGap);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestEndGap);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestTipSpeedConditioning);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestHelixAngleConditioning);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedureGapSpeed);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureAngularVelocity);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestControlOptionConditioning);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestTipSpeedUp);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestHelixAngleUp);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestAxialSpeedUp);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestAngularVelocityUp);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestUnconfinedFlowEnabled);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestControlOptionUnconfined);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestTipSpeedDown);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestHelixAngleDown);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestAxialSpeedDown);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestAngularVelocityDown);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestConfinedFlowEnabled);
            ProcedureStep.AddScalar(procedure, ARScalarIds.ARProcedurePowderTestControlOptionConfined);

            ProcedureStep.AddScalar(procedure, ARScalarIds.ArProcedureFlowabilityStepRepeatCnt);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureGapAcqOn);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureSaveImage);
            ProcedureStep.AddScalar(procedure, RheologyScalarIds.ProcedureImageTime);
        }

        /// <summary>
        /// Axial component of the tip speed along the helix, with helixAngle in radians since
        /// Math.Sin is used. For example, tipSpeed 10 at π/6 gives 5.
        /// </summary>
        public static double TipSpeedToAxialSpeed(double tipSpeed, double helixAngle)
        {
            return tipSpeed * Math.Sin(helixAngle);
        }

        /// <summary>
        /// The tangential component of the tip speed divided by the radius gives the angular speed.
        /// For example, tipSpeed 10 at π/6 with radius 0.5 gives 10 × 0.866 / 0.5 ≈ 17.32.
        /// </summary>
        public static double TipSpeedToAngularSpeed(double tipSpeed, double helixAngle, double radius)
        {
            return (tipSpeed * Math.Cos(helixAngle))/ radius;
        }

        /// <summary>
        /// Inverts the two conversions above. Tip speed is the hypotenuse of the axial speed and
        /// the tangential speed (angular × radius), and the angle comes from asin. For example,
        /// axial 3, angular 8 and radius 0.5 give tangential 4, tip 5 and angle asin(0.6). If both
        /// speeds are zero, the angle becomes 0/0, which is NaN.
        /// </summary>
        public static double ProjectedSpeedsToTipSpeed(double axialSpeed, double angularSpeed, double radius, out double helixAngle)
        {
            double tipSpeed = Math.Sqrt(axialSpeed * axialSpeed + angularSpeed * radius * angularSpeed * radius);
            helixAngle = Math.Asin(axialSpeed / tipSpeed);

            return tipSpeed;
        }

        /// <summary>
        /// Inverts TipSpeedToAxialSpeed. A helix angle of zero divides by zero, which gives
        /// infinity or NaN.
        /// </summary>
        public static double AxialSpeedToTipSpeed(double axialSpeed, double helixAngle)
        {
            return axialSpeed / Math.Sin(helixAngle);
        }

        /// <summary>
        /// Evaluated left to right as (angularSpeed / cos) × radius, which inverts
        /// TipSpeedToAngularSpeed. For example, 17.32 at π/6 with radius 0.5 gives 17.32 / 0.866 ×
        /// 0.5 ≈ 10.
        /// </summary>
        public static double AngularSpeedToTipSpeed(double angularSpeed, double helixAngle, double radius)
        {
            return angularSpeed / Math.Cos(helixAngle) * radius; ;
        }

        /// <summary>
        /// Solves the TipSpeedToAngularSpeed relation for radius. An angularSpeed of zero divides
        /// by zero.
        /// </summary>
        public static double GetRadius(double angularSpeed, double tipSpeed, double helixAngle)
        {
            return (tipSpeed * Math.Cos(helixAngle)) / angularSpeed;
        }

        /// <summary>
        /// An option value of exactly 1 takes the axial and angular speeds straight from the pool,
        /// and any other value derives them from tip speed and helix angle. geometryBladeRadius
        /// only affects the derived path.
        /// </summary>
        static void GetProjectSpeeds(ScalarPool scalarPool, double geometryBladeRadius, Guid[] speedParams, out double axialSpeed, out double angularSpeed)
        {
            if (scalarPool[speedParams[SpeedOptionIndex]].GetInt() == 1)
            {
                axialSpeed = scalarPool[speedParams[AxialSpeedIndex]].GetDouble();
                angularSpeed = scalarPool[speedParams[AngularSpeedIndex]].GetDouble();
            }
            else
            {
                double tipSpeed = scalarPool[speedParams[TipSpeedIndex]].GetDouble();
                double helixAngle = scalarPool[speedParams[HelixAngleIndex]].GetDouble();

                axialSpeed = TipSpeedToAxialSpeed(tipSpeed, helixAngle);
                angularSpeed = TipSpeedToAngularSpeed(tipSpeed, helixAngle, geometryBladeRadius);
            }
        }

        /// <summary>
        /// Builds one leg as a standalone powder test. The start gap goes in the Gap scalar, the
        /// target in EndGap, and the axial speed in GapSpeed. Comparison and equilibrium
        /// termination are both switched off for the leg. The temperature flags set here are later
        /// overwritten on the first leg by CreateFlowabilityProcedureList.
        /// </summary>
        public static IProcedure CreateFlowSubProcedure(short dataRampType, string name, double startGap, double endGap, double axialSpeed, double angularSpeed, bool collectData, bool saveImage, int imageIntervalSec)
        {
            Procedure flowabilitySubProc = new Procedure()
            {
                Name = name,
                ProcedureType = ProcedureType.PowderTest,
                RampType = (int)ArRampType.PowderFlowability,
            };

            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureInheritTemperature].SetValue(true);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureWaitForTemperature].SetValue(false);
            flowabilitySubProc.ScalarPool[ARScalarIds.ARProcedurePowderTestGap].SetValue(startGap);
            flowabilitySubProc.ScalarPool[ARScalarIds.ARProcedurePowderTestEndGap].SetValue(endGap);
            flowabilitySubProc.ScalarPool[ARScalarIds.ARProcedureGapSpeed].SetValue(axialSpeed);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureAngularVelocity].SetValue(angularSpeed);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureGapAcqOn].SetValue(collectData);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureSaveImage].SetValue(saveImage);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureImageTime].SetValue(imageIntervalSec);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureTerminationComparisonEnabled].SetValue(false);
            flowabilitySubProc.ScalarPool[RheologyScalarIds.ProcedureTerminationEquilibriumEnabled].SetValue(false);

            // All legs share the same RampType, so this value is what marks each leg as
            // conditioning down, conditioning up, confined or unconfined.
            flowabilitySubProc.ScalarPool[ScalarIds.DataRampType].SetValue(dataRampType);

            return flowabilitySubProc;
        }
    }
}
