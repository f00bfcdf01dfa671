/*
 * Converts a value the user supplies for a derived rheology quantity at one data point back into
 * the raw or base column it comes from, and stores that in the results matrix. CalcFromValue
 * matches the variable id against a chain of comparisons and calls one private handler. Ids it
 * does not match go to the base calculator. Each handler reads the incoming number from InputValue
 * and takes a factor from geometry, from another matrix column at the same point, or from the
 * RecoveryStrain and RecoveryStress values. It then writes the result with Matrix.SetValue, tagged
 * FromExperiment. Handlers read their factor columns as they currently stand at that point, so
 * those columns should hold values for the point before the handler runs.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Overrides the base dispatch. The first branch whose id equals variableId wins, so an id
        /// listed twice only ever reaches its earlier branch. Each handler overwrites the target
        /// column at pointNumber rather than accumulating into it.
        /// </summary>
        protected override void CalcFromValue(Guid variableId, int pointNumber)
        {
            // Shear stress and its zone and commanded variants divide by geometry.StressConstant.
            // Strain-type inputs instead divide by the per-point StrainConstant column.
            if (variableId == VariableConstants.ShearStress)
            {
                CalcFromShearStress(pointNumber);
            }
            else if (variableId == VariableConstants.ShearRate)
            {
                CalcFromShearRate(pointNumber);
            }
            else if (variableId == VariableConstants.ShearStressZone)
            {
                CalcFromShearStressZone(pointNumber);
            }
            else if (variableId == VariableConstants.ShearStressCommanded)
            {
                CalcFromShearStressCommanded(pointNumber);
            }
            else if (variableId == VariableConstants.ShearRateCommanded)
            {
                CalcFromShearRateCommanded(pointNumber);
            }
            else if (variableId == VariableConstants.AxialNormalStress)
            {
                CalcFromAxialNormalStress(pointNumber);
            }
            else if (variableId == VariableConstants.NormalStress)
            {
                CalcFromNormalStress(pointNumber);
            }
            else if (variableId == VariableConstants.OscillatoryNormalStress)
            {
                CalcFromOscillatoryNormalStress(pointNumber);
            }
            else if (variableId == VariableConstants.Strain)
            {
                CalcFromStrain(pointNumber);
            }
            else if (variableId == VariableConstants.StrainZone)
            {
                CalcFromStrainZone(pointNumber);
            }
            else if (variableId == VariableConstants.RecoverableStrain)
            {
                CalcFromRecoverableStrain(pointNumber);
            }
            else if (variableId == VariableConstants.RecoverableExtensionalStrain)
            {
                CalcFromRecoverableExtensionalStrain(pointNumber);
            }
            else if (variableId == VariableConstants.RecoverableExtensionalCompliance)
            {
                CalcFromRecoverableExtensionalCompliance(pointNumber);
            }
            else if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                CalcFromZoneTime(pointNumber);
            }
            else if (variableId == VariableConstants.ExperimentTimeSeconds)
            {
                CalcFromExperimentTime(pointNumber);
            }
            else if (variableId == VariableConstants.OscillatoryStrain)
            {
                CalcFromOscillatoryStrain(pointNumber);
            }
            else if (variableId == VariableConstants.OscillatoryStress)
            {
                CalcFromOscillatoryStress(pointNumber);
            }
            else if (variableId == TartVariableConstants.DispFromDeltaL)
            {
                CalcFromLinearDisplacement(pointNumber);
            }
            else if (variableId == TartVariableConstants.StrainRateFromAxialVel)
            {
                CalcFromStrainRate(pointNumber);
            }
            else if (variableId == VariableConstants.HenckyStrain)
            {
                CalcFromHenckyStrain(pointNumber);
            }
            else if (variableId == VariableConstants.HenckyRate)
            {
                CalcFromHenckyRate(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalStress)
            {
                CalcFromExtensionalStress(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalViscosity)
            {
                CalcFromExtensionalViscosity(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalForce)
            {
                CalcFromExtensionalForce(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque2Ratio)
            {
                CalcFromOscTorque2Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque3Ratio)
            {
                CalcFromOscTorque3Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque4Ratio)
            {
                CalcFromOscTorque4Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque5Ratio)
            {
                CalcFromOscTorque5Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque6Ratio)
            {
                CalcFromOscTorque6Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque7Ratio)
            {
                CalcFromOscTorque7Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque8Ratio)
            {
                CalcFromOscTorque8Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque9Ratio)
            {
                CalcFromOscTorque9Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.OscTorque3Ratio)
            {
                CalcFromOscTorque3Ratio(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle2)
            {
                CalcFromHarmonicPhaseAngle2(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle3)
            {
                CalcFromHarmonicPhaseAngle3(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle4)
            {
                CalcFromHarmonicPhaseAngle4(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle5)
            {
                CalcFromHarmonicPhaseAngle5(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle6)
            {
                CalcFromHarmonicPhaseAngle6(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle7)
            {
                CalcFromHarmonicPhaseAngle7(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle8)
            {
                CalcFromHarmonicPhaseAngle8(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.HarmonicPhaseAngle9)
            {
                CalcFromHarmonicPhaseAngle9(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime2)
            {
                CalcFromGPrime2(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime3)
            {
                CalcFromGPrime3(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime4)
            {
                CalcFromGPrime4(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime5)
            {
                CalcFromGPrime5(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime6)
            {
                CalcFromGPrime6(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime7)
            {
                CalcFromGPrime7(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime8)
            {
                CalcFromGPrime8(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrime9)
            {
                CalcFromGPrime9(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime2)
            {
                CalcFromGDoublePrime2(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime3)
            {
                CalcFromGDoublePrime3(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime4)
            {
                CalcFromGDoublePrime4(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime5)
            {
                CalcFromGDoublePrime5(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime6)
            {
                CalcFromGDoublePrime6(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime7)
            {
                CalcFromGDoublePrime7(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime8)
            {
                CalcFromGDoublePrime8(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrime9)
            {
                CalcFromGDoublePrime9(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalStrain)
            {
                CalcFromExtensionalStrain(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalStrainZone)
            {
                CalcFromExtensionalStrainZone(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.ShearStressInterfacial)
            {
                CalcFromShearStress(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.ShearStressZoneInterfacial)
            {
                CalcFromShearStressZone(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GPrimeInterfacial)
            {
                CalcFromGPrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GDoublePrimeInterfacial)
            {
                CalcFromGDoublePrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.GStarInterfacial)
            {
                CalcFromGStar(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.ModulusInterfacial)
            {
                CalcFromModulus(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.JPrimeInterfacial)
            {
                CalcFromJPrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.JDoublePrimeInterfacial)
            {
                CalcFromJDoublePrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.JStarInterfacial)
            {
                CalcFromJStar(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.ViscosityInterfacial)
            {
                CalcFromViscosity(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.TransientViscosityInterfacial)
            {
                CalcFromViscosity(pointNumber);    //Map to viscosity
            }
            else if (variableId == RheologyVariableConstants.EtaPrimeInterfacial)
            {
                CalcFromEtaPrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.EtaDoublePrimeInterfacial)
            {
                CalcFromEtaDoublePrime(pointNumber);
            }
            else if (variableId == RheologyVariableConstants.EtaStarInterfacial)
            {
                CalcFromEtaStar(pointNumber);
            }
            else
            {
                // Any id not matched above falls through to
                // ResultsMatrixCalculatorRheologyGeneral. Adding a branch here takes that id away
                // from the base handling.
                base.CalcFromValue(variableId, pointNumber);
            }
        }

        /// <summary>
        /// Torque = shear stress / StressConstant. With a stress constant of 5000, a stress of 1000
        /// stores a torque of 0.2. Because this is double arithmetic, a zero constant yields
        /// infinity or NaN rather than throwing.
        /// </summary>
        private void CalcFromShearStress(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;
            Matrix.SetValue(VariableConstants.Torque, pointNumber, point / stressConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Velocity = shear rate / StrainConstant. The constant is read from the matrix at this
        /// point rather than from geometry, so it can vary per point. A rate of 10 with a constant
        /// of 50 stores 0.2.
        /// </summary>
        private void CalcFromShearRate(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Velocity, pointNumber, point / strainConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Same stress-to-torque inversion, but it writes the zone-relative torque column, so the
        /// whole-experiment Torque column is left unchanged.
        /// </summary>
        private void CalcFromShearStressZone(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;
            Matrix.SetValue(VariableConstants.TorqueZone, pointNumber, point / stressConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Inverts a commanded stress into TorqueCommanded using the same geometry constant as
        /// measured stress.
        /// </summary>
        private void CalcFromShearStressCommanded(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;
            Matrix.SetValue(VariableConstants.TorqueCommanded, pointNumber, point / stressConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Only handler in this file that writes with ActivateColumn.No. The velocity value is set,
        /// but the column is not switched to active the way every other target here is.
        /// </summary>
        private void CalcFromShearRateCommanded(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.VelocityCommanded, pointNumber, point / strainConstant, ActivateColumn.No, FromExperiment);
        }

        /// <summary>
        /// Normal stress inputs divide by geometry.NormalForceFactor. This variant fills
        /// NormalForce; the next two fill the steady and the dynamic normal force columns
        /// respectively.
        /// </summary>
        private void CalcFromAxialNormalStress(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;
            Matrix.SetValue(VariableConstants.NormalForce, pointNumber, point / normalForceFactor, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Steady normal stress goes to StdyNormalForce. A factor of 0.5 turns a stress of 2 into a
        /// force of 4.
        /// </summary>
        private void CalcFromNormalStress(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;
            Matrix.SetValue(VariableConstants.StdyNormalForce, pointNumber, point / normalForceFactor, ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Oscillatory normal stress is inverted into the dynamic normal magnitude column with the
        /// same factor.
        /// </summary>
        private void CalcFromOscillatoryNormalStress(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double normalForceFactor = geometry.NormalForceFactor;
            Matrix.SetValue(VariableConstants.DynNormalMagDat, pointNumber, point / normalForceFactor, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// The displacement is copied into DeltaLength unchanged, with no geometry or matrix factor
        /// applied.
        /// </summary>
        private void CalcFromLinearDisplacement(int pointNumber)
        {
            double point = InputValue.GetDouble();
            Matrix.SetValue(VariableConstants.DeltaLength, pointNumber, point, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Axial velocity = strain rate / the linear rate factor for this point. The factor comes
        /// from GetLinearRateFactor, so it may differ between points.
        /// </summary>
        private void CalcFromStrainRate(int pointNumber)
        {
            double point = InputValue.GetDouble();

            double linearRateFactor = GetLinearRateFactor(pointNumber);

            double result = point / linearRateFactor;

            Matrix.SetValue(TartVariableConstants.AxialVelocity, pointNumber, result, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Oscillatory stress becomes oscillatory torque by the same StressConstant division as
        /// steady shear stress.
        /// </summary>
        private void CalcFromOscillatoryStress(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double stressConstant = geometry.StressConstant;
            Matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, point / stressConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Oscillatory strain is divided by the per-point StrainConstant to give
        /// OscillatoryDisplacement. The ratio handlers and GPrime2 read oscillatory columns from
        /// the matrix at the same point.
        /// </summary>
        private void CalcFromOscillatoryStrain(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.OscillatoryDisplacement, pointNumber, point / strainConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Displacement = strain / StrainConstant. A strain of 0.5 with a constant of 10 stores
        /// 0.05.
        /// </summary>
        private void CalcFromStrain(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Displacement, pointNumber, point / strainConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Zone strain is measured from the start of the zone, so the absolute displacement adds
        /// back the displacement recorded at zone start.
        /// </summary>
        private void CalcFromStrainZone(int pointNumber)
        {
            double point = InputValue.GetDouble();
            // The zone-start displacement is looked up in the zone's main scalar bucket. When that
            // scalar is absent, 0.0 is used, which treats the zone as starting at zero
            // displacement.
            double displacementAtStart =
                Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart)
                    ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].GetDouble()
                    : 0.0;
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            // With a strain of 0.5, a constant of 10 and a start of 0.3, the stored displacement
            // is 0.05 + 0.3 = 0.35.
            Matrix.SetValue(VariableConstants.Displacement, pointNumber, point / strainConstant + displacementAtStart,
                ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Recoverable strain is RecoveryStrain minus the current strain, so displacement =
        /// (RecoveryStrain − input) / StrainConstant. With RecoveryStrain 0.8, an input of 0.3 and
        /// a constant of 2, this gives 0.25.
        /// </summary>
        private void CalcFromRecoverableStrain(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(VariableConstants.Displacement, pointNumber,
                (RecoveryStrain - point) / strainConstant, ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Same recovery inversion as above, but the result goes to TransDispMagData instead of
        /// Displacement.
        /// </summary>
        private void CalcFromRecoverableExtensionalStrain(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            Matrix.SetValue(TartVariableConstants.TransDispMagData, pointNumber,
                (RecoveryStrain - point) / strainConstant, ActivateColumn.Yes, FromExperiment);
        }

        private void CalcFromRecoverableCompliance(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double result = RecoveryStress;
            Matrix.SetValue(VariableConstants.RecoverableStrain, pointNumber, result * point,
                ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Recoverable strain = compliance × RecoveryStress, so a compliance of 0.01 under a stress
        /// of 50 gives 0.5. The handler stops at the strain column and does not continue to a
        /// displacement.
        /// </summary>
        private void CalcFromRecoverableExtensionalCompliance(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double result = RecoveryStress;
            Matrix.SetValue(VariableConstants.RecoverableExtensionalStrain, pointNumber, result * point,
                ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Harmonic torque = ratio × fundamental OscillatoryTorque at this point. A ratio of 0.05
        /// on a torque of 2.0 stores 0.1. If the fundamental is 0 or unset, the harmonic comes out
        /// as 0.
        /// </summary>
        private void CalcFromOscTorque2Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Third-harmonic torque, computed the same way from the same fundamental torque column.
        /// </summary>
        private void CalcFromOscTorque3Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromOscTorque4Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromOscTorque5Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Ratios 6 to 9 follow the same pattern; only the target harmonic column changes.
        /// </summary>
        private void CalcFromOscTorque6Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromOscTorque7Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromOscTorque8Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromOscTorque9Ratio(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double oscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber,
                point * oscTorque,
                ActivateColumn.Yes, FromExperiment);
        }


        /// <summary>
        /// Even-harmonic raw phase = input + 2 × fundamental raw torque phase, with no quarter-turn
        /// offset. With a phase of 0.1 and an input of 0.2, this stores 0.4. The result is not
        /// wrapped into any angular range.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle2(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque2, pointNumber,
                point + 2 * rawPhaseTorqueAngle,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Odd harmonics shift the fundamental by π/2 before scaling and subtract π/2 afterwards.
        /// That nets input + 3φ + π. With φ = 0.1 and an input of 0.2, this stores about 3.6416.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle3(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque3, pointNumber,
                point + 3 * (rawPhaseTorqueAngle + Math.PI / 2) - Math.PI / 2,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Fourth harmonic follows the even pattern: input + 4φ.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle4(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque4, pointNumber,
                point + 4 * rawPhaseTorqueAngle,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Fifth harmonic nets input + 5φ + 2π. In general an odd harmonic n adds (n − 1)π/2 on top
        /// of input + nφ.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle5(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque5, pointNumber,
                point + 5 * (rawPhaseTorqueAngle + Math.PI / 2) - Math.PI / 2,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromHarmonicPhaseAngle6(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque6, pointNumber,
                point + 6 * rawPhaseTorqueAngle,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Seventh harmonic nets input + 7φ + 3π.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle7(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque7, pointNumber,
                point + 7 * (rawPhaseTorqueAngle + Math.PI / 2) - Math.PI / 2,
                ActivateColumn.Yes, FromExperiment);
        }
        private void CalcFromHarmonicPhaseAngle8(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque8, pointNumber,
                point + 8 * rawPhaseTorqueAngle,
                ActivateColumn.Yes, FromExperiment);
        }
        /// <summary>
        /// Ninth harmonic nets input + 9φ + 4π. The value is left unwrapped, like the others.
        /// </summary>
        private void CalcFromHarmonicPhaseAngle9(int pointNumber)
        {
            double point = InputValue.GetDouble();
            double rawPhaseTorqueAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

            Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque9, pointNumber,
                point + 9 * (rawPhaseTorqueAngle + Math.PI / 2) - Math.PI / 2,
                ActivateColumn.Yes, FromExperiment);
        }

        /// <summary>
        /// Turns a second-harmonic storage modulus back into OscillatoryTorque2. It needs the
        /// OscillatoryStrain, RawPhaseTorque2 and RawPhaseDisplacement already stored at this
        /// point.
        /// </summary>
        private void CalcFromGPrime2(int pointNumber)
        {
            /// GPRIME2      = dynamic shear stress magnitude 2 devided by the cosine 
            /// of (Raw Phase Torque 2 - (2 x raw phase displacement))  * cos(Raw Phase Torque 2 - (2 x raw phase displacement))
            /// DYNAMIC SHEAR STRESS MAGNITUDE 2 can be calculated using this equation - GSTAR2 * the dynamic shear  
            /// strain magnitude DSS - where GSTAR2 = the 2nd harmonic of the shear modulus = (1/dynamic strain magnitude) 
            /// * dynamic shear stress 2nd harmonic mag ND, or equivalently (1/ND) * KTORQUE * dynamic torque 2nd harmonic 
            /// magnitude 2 and where K Torque = the torque constant (units of per mm – i.e., 1 per mm = cubed). The angle 
            /// “c” is the phase angle of stress minus phase angle of strain as a property in the baseline. The units are radians. 
            /// Thus using torque, we have the formula for complex modulus of polymer composite, 2nd harmonic, GStar2
            /// GStar2 = G’2  + i G”2 =  (KTORQUE/ND)e^(i*c) *  (dynamic torque 2nd harmonic magnitude 2) =
            /// = KTORQUE (dynamictorque2ndharmonicmagnitude 2/ND ) *  cos(c)  + i KTORQUE * (dynamic torque 2nd harmonic magnitude 2) 
            /// * sin (c) = and then GPrime, the storage G’ is the real part =  KTORQUE (dynamic torque 2nd harmonic magnitude 2/ND ) * cos(c)  
            /// GPrime 2 = KTORQUE * OscillatoryTorque2/ND(2nd harmonic strain)  * cos (phase angle of torque minus phase angle of strain) 
            /// = KTORQUE/NonlinearStrain2 * OscillatoryTorque2 * Cos (raw phase torque 2 – (2 x raw phase displacement)) = 
            /// KTORQUE * OscTorque2 / ND/cosine(c)
            /// 
            
            double point = InputValue.GetDouble();

            // The oscillatory strain here is the stored derived value at this point, not the
            // OscillatoryDisplacement column.
            double nonlinearStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            // Phase lag of the second-harmonic torque relative to twice the displacement phase. If
            // the point had a harmonic phase angle 2 entered, RawPhaseTorque2 holds the value
            // written by CalcFromHarmonicPhaseAngle2.
            double phiTorsion2 = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber)
                                 - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

            // Torque2 = G′2 × strain / cos(phase) / StressConstant. With G′2 = 100, strain 0.01,
            // phase 0 and a constant of 1000, the stored value is 0.001. A phase of ±π/2 makes the
            // cosine 0 and the result infinite.
            Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber,
                point * nonlinearStrain / Math.Cos(phiTorsion2) / geometry.StressConstant,
                ActivateColumn.Yes, FromExperiment);
        }
    }
}
