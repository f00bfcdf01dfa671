/*
 * Derives per-point result values for a results matrix: each Calc method reads raw channels and
 * scalars for one point, combines them with geometry constants, and stores one value through
 * RegisterResult under the given variable index. They cover harmonic moduli, elapsed times, shear
 * and extensional stress, strain and viscosity, and DMA displacement, force and stress. All
 * methods share Matrix, geometry and instance flags such as isAxial, isRSAOrDMA and
 * extensionalDirectionFactor. Start-of-run references come from zone or file scalar pools and fall
 * back to 0 or NaN when absent. Several methods read values stored under other result variables,
 * so those must already be in the matrix for the point.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.Variables;
using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;
using InstrumentAresVariableConstants = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants;
using System.Linq;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    public partial class ResultsMatrixCalculatorAresG3
    {
        /// <summary>
        /// Storage modulus of the third torque harmonic. It is the magnitude of scaled torque over
        /// strain times the cosine of the harmonic's phase. Example: torque 20 times StressConstant
        /// 10 gives 200; over strain 0.1 that is 2000; a phase of 0 gives 2000, and a phase of pi/2
        /// gives about 0. CalcGDoublePrime3 uses the sine instead.
        /// </summary>
        private void CalcGPrime3(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Third Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            // The nth harmonic's phase is taken relative to n times the fundamental displacement
            // phase. Subtracting only one times the displacement phase would leave a phase that
            // shifts with the displacement phase. Math.Cos and Math.Sin read the result as
            // radians.
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            // Math.Abs drops the signs of torque and strain, so the sign of the result comes from
            // the cosine alone.
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Loss modulus of the third harmonic. It uses the same magnitude and phase as CalcGPrime3
        /// but takes the sine of the phase. With a magnitude of 2000 and a phase of pi/2 it gives
        /// 2000.
        /// </summary>
        private void CalcGDoublePrime3(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Third Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Fourth-harmonic storage modulus, following the third-harmonic pattern with
        /// OscillatoryTorque4, RawPhaseTorque4 and a displacement-phase multiplier of 4.
        /// </summary>
        private void CalcGPrime4(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque4, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Fourth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Fourth-harmonic loss modulus: the same magnitude and phase as CalcGPrime4, scaled by the
        /// sine.
        /// </summary>
        private void CalcGDoublePrime4(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque4, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Fourth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Fifth-harmonic storage modulus. The displacement phase is multiplied by 5 to match the
        /// harmonic order, and the channels must come from the same harmonic for the phase
        /// difference to mean anything.
        /// </summary>
        private void CalcGPrime5(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque5, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Fifth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5, pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Fifth-harmonic loss modulus, the sine counterpart of CalcGPrime5.
        /// </summary>
        private void CalcGDoublePrime5(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque5, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Fifth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5, pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Sixth-harmonic storage modulus, with the displacement phase taken six times.
        /// </summary>
        private void CalcGPrime6(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque6, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Sixth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6, pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Sixth-harmonic loss modulus, the sine counterpart of CalcGPrime6.
        /// </summary>
        private void CalcGDoublePrime6(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque6, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Sixth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6, pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Seventh-harmonic storage modulus, with the displacement phase taken seven times.
        /// </summary>
        private void CalcGPrime7(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque7, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Seventh Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7, pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Seventh-harmonic loss modulus, the sine counterpart of CalcGPrime7.
        /// </summary>
        private void CalcGDoublePrime7(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque7, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Seventh Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7, pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Eighth-harmonic storage modulus, with the displacement phase taken eight times.
        /// </summary>
        private void CalcGPrime8(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque8, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Eighth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8, pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Eighth-harmonic loss modulus, the sine counterpart of CalcGPrime8.
        /// </summary>
        private void CalcGDoublePrime8(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque8, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Eighth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8, pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Ninth-harmonic storage modulus, with the displacement phase taken nine times.
        /// </summary>
        private void CalcGPrime9(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque9, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Ninth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9, pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Cos(phase));
        }

        /// <summary>
        /// Ninth-harmonic loss modulus, the sine counterpart of CalcGPrime9.
        /// </summary>
        private void CalcGDoublePrime9(int variableIndex, int pointNumber)
        {
            double oscTorque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque9, pointNumber) * geometry.StressConstant;//Fourier Transformed Magnitude of Torque Ninth Harmonic
            double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9, pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, Math.Abs(oscTorque / oscStrain) * Math.Sin(phase));
        }

        /// <summary>
        /// Gives the time elapsed since the current zone started. Example: TimeSeconds 125 with a
        /// zone RunTimeAtStart of 100 gives 25.
        /// </summary>
        private void CalcZoneTime(int variableIndex, int pointNumber)
        {
            // When the zone has no RunTimeAtStart scalar, the offset is 0 and the raw TimeSeconds
            // value passes through unchanged.
            var runTimeAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]).GetDouble() : 0;
            var timeSeconds = Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);
            RegisterResult(variableIndex, pointNumber, timeSeconds - runTimeAtStart);
        }

        /// <summary>
        /// Same subtraction as CalcZoneTime, but the start time comes from the file's scalar pool.
        /// The result therefore counts from the start of the whole experiment and keeps rising
        /// across zones.
        /// </summary>
        private void CalcExperimentTime(int variableIndex, int pointNumber)
        {
            var runTimeAtStart = Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ? ((SuperValue)Matrix.File.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]).GetDouble() : 0;
            var timeSeconds = Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);
            RegisterResult(variableIndex, pointNumber, timeSeconds - runTimeAtStart);
        }

        /// <summary>
        /// Gives shear stress relative to the torque at the start of the zone. Example: torque 5,
        /// TorqueAtStart 2 and StressConstant 10 give 30.
        /// </summary>
        private void CalcShearStressZone(int variableIndex, int pointNumber)
        {
            var torqueAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TorqueAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.TorqueAtStart]).GetDouble() : 0;
            var torque = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            var strainStressConstant = geometry.StressConstant;
            // The torque difference is negated only for a Flow procedure with a ramp type other
            // than 1 or 2 and a negative velocity at this point. In that case the example above
            // would give -30.
            bool negateFlowTorque = (ProcedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.Flow) && RampType != 1 && RampType != 1 && RampType != 2 && Matrix.GetDouble(VariableConstants.Velocity, pointNumber) < 0;
            RegisterResult(variableIndex, pointNumber, strainStressConstant * (negateFlowTorque? -(torque - torqueAtStart) : (torque - torqueAtStart)));
        }

        /// <summary>
        /// Adds the transducer compliance to the oscillatory axial displacement as phasors and
        /// reports the magnitude of the sum.
        /// </summary>
        private void CalcDMAOscDisplDrive(int variableIndex, int pointNumber)
        {
            double oscAxialDisp = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp, pointNumber);
            double rscAxialDisp = Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

            // Each amplitude-phase pair is split into real and imaginary parts so the two phasors
            // can be summed by component. Adding the amplitudes directly would ignore the phase
            // difference between them.
            double real_OscAxialDisp = oscAxialDisp * Math.Cos(rscAxialDisp);
            double Imag_OscAxialDisp = oscAxialDisp * Math.Sin(rscAxialDisp);

            double nXducerCompliance = Matrix.GetDouble(InstrumentAresVariableConstants.NXducerCompliance, pointNumber);
            double nXducerCompliancePhase = Matrix.GetDouble(InstrumentAresVariableConstants.NXducerCompliancePhase, pointNumber);

            double real_NxducerCompliance = nXducerCompliance * Math.Cos(nXducerCompliancePhase);
            double Imag_NxducerCompliance = nXducerCompliance * Math.Sin(nXducerCompliancePhase);

            double real_new_OscAxialDisp = real_OscAxialDisp + real_NxducerCompliance;
            double Imag_new_OscAxialDisp = Imag_OscAxialDisp + Imag_NxducerCompliance;


            // Example: a displacement of 3 at phase 0 plus a compliance of 4 at phase pi/2 gives
            // components (3, 4) and a magnitude of 5.
            double magnitudeofdissplacement  = Math.Sqrt(real_new_OscAxialDisp * real_new_OscAxialDisp + Imag_new_OscAxialDisp * Imag_new_OscAxialDisp);

            RegisterResult(variableIndex, pointNumber, magnitudeofdissplacement);
        }

        /// <summary>
        /// Reports the Gap reading unchanged as the DMA position.
        /// </summary>
        private void CalcDMAPosition(int variableIndex, int pointNumber)
        {
            // should be same value as Gap
            double gap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            RegisterResult(variableIndex, pointNumber, gap) ;
        }

        /// <summary>
        /// Reports the Gap reading unchanged as the DMA length change.
        /// </summary>
        private void CalcDMALength(int variableIndex, int pointNumber)
        {
            // should be same value as Gap
            var preloadDir = geometry is IDmaClamp && ((IDmaClamp)geometry).PreloadDir == Preload.Down ? -1 : 1;
            double deltaLength = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            RegisterResult(variableIndex, pointNumber, deltaLength);
        }

        /// <summary>
        /// Reports the Gap reading unchanged as the DMA sample thickness.
        /// </summary>
        private void CalcDMAThickness(int variableIndex, int pointNumber)
        {
            double gap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            RegisterResult(variableIndex, pointNumber, gap);
        }

        /// <summary>
        /// Normalises extensional stress by its largest value in the matrix. Example: 50 against a
        /// maximum of 200 gives 0.25.
        /// </summary>
        private void CalcRelativeExtensionalStress(int variableIndex, int pointNumber)
        {
            double extensionalStress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            // GetMax looks at the whole ExtensionalStress column, so the stress must be stored for
            // every point first. A maximum of 0 makes the division give an infinity or NaN.
            double maxExtensionalStress = Matrix.GetMax(VariableConstants.ExtensionalStress);
            RegisterResult(variableIndex, pointNumber, extensionalStress / maxExtensionalStress);
        }

        /// <summary>
        /// Expresses recoverable extensional strain as a fraction of the RecoveryStrain value.
        /// Example: 0.3 against 1.2 gives 0.25.
        /// </summary>
        private void CalcRecoveredExtensionalStrain(int variableIndex, int pointNumber)
        {
            double recoverableExtensionalStrain = Matrix.GetDouble(VariableConstants.RecoverableExtensionalStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, recoverableExtensionalStrain / RecoveryStrain);
        }

        /// <summary>
        /// Converts normal force to cell pressure with the AresG2Couette static conversion,
        /// whatever geometry is active.
        /// </summary>
        private void CalcCellPressure(int variableIndex, int pointNumber)
        {
            double normalForce = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            double cellPressure = CalroVex.CommonComponents.InstrumentAresG2.Geometries.AresG2Couette.ConvertNormalForceToPressure(normalForce);
            RegisterResult(variableIndex, pointNumber, cellPressure);
        }

        /// <summary>
        /// Gives the Hencky rate as velocity times the per-point StrainConstant.
        /// extensionalDirectionFactor sets the sign, so the rate has the same sign convention as
        /// CalcHenckyStrain.
        /// </summary>
        private void CalcHenckyRate(int variableIndex, int pointNumber)
        {
            double velocity = Matrix.GetDouble(VariableConstants.Velocity, pointNumber) * extensionalDirectionFactor;
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            RegisterResult(variableIndex, pointNumber, velocity * strainConstant);
        }

        /// <summary>
        /// Gives the Hencky strain as the displacement since the zone started, scaled by the
        /// direction factor and StrainConstant. Example: displacement 7, DisplacementAtStart 2,
        /// factor 1 and StrainConstant 0.5 give 2.5.
        /// </summary>
        private void CalcHenckyStrain(int variableIndex, int pointNumber)
        {
            // A missing DisplacementAtStart scalar means no offset is subtracted.
            var displacementAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart]).GetDouble() : 0;
            double displacement = (Matrix.GetDouble(VariableConstants.Displacement, pointNumber) - displacementAtStart) * extensionalDirectionFactor;
            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            RegisterResult(variableIndex, pointNumber, displacement * strainConstant);
        }

        /// <summary>
        /// Chooses the stress formula from the isRSAOrDMA and isAxial flags. Both axial branches
        /// use steady normal force times LinearStressConstant. The two torsional branches differ.
        /// </summary>
        private void CalcExtensionalStress(int variableIndex, int pointNumber)
        {
            if (!isRSAOrDMA)
            {
                if (isAxial)
                {
                    double stdyNormalForce = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
                    double linearStressConstant = geometry.LinearStressConstant;
                    RegisterResult(variableIndex, pointNumber, stdyNormalForce * linearStressConstant);
                }
                else
                {
                    // The torsional extensional path scales torque by the direction factor and
                    // StressConstant.
                    double torque = Matrix.GetDouble(VariableConstants.Torque, pointNumber) * extensionalDirectionFactor;
                    double strainStressConstant = geometry.StressConstant;
                    double henckyStrain = Matrix.GetDouble(VariableConstants.HenckyStrain, pointNumber);
                    // Dividing by exp(-|strain|) multiplies by exp(|strain|), and the density
                    // ratio to the 2/3 power also enters the denominator. Example: Hencky strain 1
                    // with a density ratio of 1 multiplies the scaled torque by about 2.718.
                    // HenckyStrain is read from the matrix, so it must already be stored for this
                    // point.
                    RegisterResult(variableIndex, pointNumber, (torque * strainStressConstant) / (Math.Pow(extensionalDensityRatio, 2 / 3.0) * Math.Exp(-Math.Abs(henckyStrain))));
                }
            }
            else // DMA
            {
                if (isAxial)
                {
                    double stdyNormalForce = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
                    double linearStressConstant = geometry.LinearStressConstant;
                    RegisterResult(variableIndex, pointNumber, stdyNormalForce * linearStressConstant);
                }
                else
                {
                    // NaN stays as the force when neither force channel exists, so the stored
                    // stress is NaN rather than an exception.
                    double torsionalForce = double.NaN;
                    // TransForceMagData is used first, and StdyNormalForce is the fallback.
                    if(Matrix.ContainsVariable(InstrumentAresVariableConstants.TransForceMagData))
                    {
                        torsionalForce = Matrix.GetDouble(InstrumentAresVariableConstants.TransForceMagData, pointNumber);
                    }
                    else if(Matrix.ContainsVariable(VariableConstants.StdyNormalForce))
                    {
                        torsionalForce = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
                    }
                    double linearStressConstant = this.useTrueStressDMA() ? trueStrainStressConstant(pointNumber) : geometry.LinearStressConstant;
                    RegisterResult(variableIndex, pointNumber, torsionalForce  * linearStressConstant);                 
                }
            }
        }

        /// <summary>
        /// Divides extensional stress by Hencky rate, both already stored for this point. A rate of
        /// 0 makes the result an infinity or NaN.
        /// </summary>
        private void CalcExtensionalViscosity(int variableIndex, int pointNumber)
        {
            double extensionalStress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            double henckyRate = Matrix.GetDouble(VariableConstants.HenckyRate, pointNumber);
            RegisterResult(variableIndex, pointNumber, extensionalStress / henckyRate);
        }

        /// <summary>
        /// Converts torque to extensional force with the geometry's NormalForceFactor. The sign of
        /// StressConstant is applied so the force follows the geometry's sign convention. Example:
        /// StressConstant -3, torque 2 and factor 5 give -10.
        /// </summary>
        private void CalcExtensionalForce(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            // When either geometry constant is NaN, NaN is stored rather than a partly computed
            // force.
            if (!Double.IsNaN(geometry.NormalForceFactor) && !Double.IsNaN(geometry.StressConstant))
            {
                double normalForceFactor = geometry.NormalForceFactor;
                RegisterResult(variableIndex, pointNumber, Math.Sign(geometry.StressConstant) * torque * normalForceFactor);
            }
            else
                RegisterResult(variableIndex, pointNumber, Double.NaN);
        }
        /// <summary>
        /// Gives engineering extensional strain as a length change times a factor that
        /// GetLinearRateFactor derives from a reference gap.
        /// </summary>
        private void CalcExtensionalStrain(int variableIndex, int pointNumber)
        {
            double gap0 = double.NaN;
            double deltaLength = double.NaN;
            double deltaL = double.NaN;
            double liveGap = double.NaN;
            bool gapVarExists = false;
            bool DeltaLextensionStrain = false;
            double linearRateFactor = double.NaN;

            // With a DeltaLength channel, the starting gap is the live gap minus the change.
            // Example: Gap 12 and DeltaLength 2 give a gap0 of 10. Otherwise gap0 comes from the
            // zone's GapAtStart scalar, or is NaN when that is missing.
            if(Matrix.ContainsVariable(VariableConstants.DeltaLength))
            {
                deltaL = Matrix.GetDouble(VariableConstants.DeltaLength, pointNumber);
                liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                gap0 = liveGap - deltaL;
                gapVarExists = true;
            }
            else
            {
                gap0 = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.GapAtStart]).GetDouble() : Double.NaN;
            }

            // On the axial path the length change is DeltaLength, or Gap minus gap0 when there is
            // no DeltaLength channel. The rate factor is then based on gap0.
            if (isAxial)
            {
                if (gapVarExists)
                {
                    deltaLength = deltaL;
                }
                else
                {
                    liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                    deltaLength = liveGap - gap0;
                }
                DeltaLextensionStrain = true;
            }
            else
            {
                liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                // On the torsional path the change is a transverse displacement channel, and the
                // rate factor is based on the live gap. With neither displacement channel an
                // exception stops the calculation.
                if (Matrix.ContainsVariable(InstrumentAresVariableConstants.TransDispMagData))
                    deltaLength = Matrix.GetDouble(InstrumentAresVariableConstants.TransDispMagData, pointNumber);
                else if (Matrix.ContainsVariable(RheologyVariableConstants.OspTransDispMagData))
                {
                    deltaLength = Matrix.GetDouble(RheologyVariableConstants.OspTransDispMagData, pointNumber);
                }
                else
                {
                    throw new Exception("CalcExtensionalStrain missing displacement");
                }
                if (this.useTrueStrainDMA())
                {
                    // The true-strain path stores the logarithm of live gap over starting gap. A
                    // ratio of 0 or less, or a NaN gap0, gives NaN. Example: 12 over 10 gives
                    // about 0.182.
                    var valig = liveGap / gap0;
                    var trueStrain = this.TrueStrainDirectionFactor * (valig > 0 ? Math.Log(valig) : double.NaN);
                    RegisterResult(variableIndex, pointNumber, trueStrain);
                    return;
                }
            }
            double directionFactor;
            if (DeltaLextensionStrain)
            {
                // Only the returned factor enters the result; directionFactor is not applied here.
                linearRateFactor = GetLinearRateFactor(gap0, out directionFactor);
            }
            else
            {
                linearRateFactor = GetLinearRateFactor(liveGap, out directionFactor);
            }
            RegisterResult(variableIndex, pointNumber, deltaLength * linearRateFactor);
        }

        /// <summary>
        /// Fixed false, so the DMA strain methods take the engineering-strain path.
        /// </summary>
        private bool useTrueStrainDMA()
        {
            return false;
        }
        /// <summary>
        /// Fixed false, so stress methods use geometry.LinearStressConstant.
        /// </summary>
        private bool useTrueStressDMA()
        {
            return false;
        }

        /// <summary>
        /// Multiplier applied to the logarithmic true strain; fixed at 1.
        /// </summary>
        private int TrueStrainDirectionFactor { get {return 1; } }

        /// <summary>
        /// True stress is never used on this instrument (useTrueStressDMA is false), so the
        /// engineering constant stands for the true one.
        /// </summary>
        private double trueStrainStressConstant(int pointNumber)
        {
            return geometry.LinearStressConstant;
        }




        /// <summary>
        /// Zone-relative version of CalcExtensionalStrain. The axial change is measured from the
        /// zone's GapAtStart scalar, and the torsional change from the zone's
        /// LinearDisplacementAtStart.
        /// </summary>
        private void CalcExtensionalStrainZone(int variableIndex, int pointNumber)
        {
            double gap0 = double.NaN;
            double deltaLength = double.NaN;
            double deltaL = double.NaN;
            double liveGap = double.NaN;
            bool gapVarExists = false;
            double linearRateFactor = double.NaN;

            if (Matrix.ContainsVariable(VariableConstants.DeltaLength))
            {
                deltaL = Matrix.GetDouble(VariableConstants.DeltaLength, pointNumber);
                liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                gap0 = liveGap - deltaL;
            }
            else
            {
                gap0 = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.GapAtStart]).GetDouble() : Double.NaN;
            }

            // The axial change always uses the GapAtStart scalar, even when DeltaLength exists. A
            // missing scalar makes the result NaN. Setting gapVarExists here makes the rate factor
            // use gap0.
            if (isAxial)
            {
                var gapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.GapAtStart]).GetDouble() : Double.NaN;

                // liveGap is still NaN only when DeltaLength is absent, so it is read here in that
                // case.
                if (double.IsNaN(liveGap))
                {
                    liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                }
                deltaLength = liveGap - gapAtStart;
                gapVarExists = true;
            }
            else
            {
                // The torsional path reads TransDispMagData only and subtracts
                // LinearDisplacementAtStart, which counts as 0 when the scalar is missing. The
                // rate factor uses the live gap.
                liveGap = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                var linearDisplacementAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.LinearDisplacementAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.LinearDisplacementAtStart]).GetDouble() : 0;
                deltaLength = Matrix.GetDouble(InstrumentAresVariableConstants.TransDispMagData, pointNumber) - linearDisplacementAtStart;
                if (this.useTrueStrainDMA())
                {
                    var gapAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.GapAtStart]).GetDouble() : Double.NaN;
                    var valig = liveGap / gapAtStart;
                    var trueStrain = this.TrueStrainDirectionFactor * (valig > 0 ? Math.Log(valig) : double.NaN);
                    RegisterResult(variableIndex, pointNumber, trueStrain);
                    return;
                }
            }
            double directionFactor;
            if (gapVarExists)
            {
                linearRateFactor = GetLinearRateFactor(gap0, out directionFactor);
            }
            else
            {
                linearRateFactor = GetLinearRateFactor(liveGap, out directionFactor);
            }
            RegisterResult(variableIndex, pointNumber, deltaLength * linearRateFactor);
        }

        /// <summary>
        /// Gives displacement since the zone started, from TransDispMagData or otherwise Gap.
        /// Example: a reading of 8 with a LinearDisplacementAtStart of 3 gives 5. With no scalar
        /// the raw reading is kept.
        /// </summary>
        private void CalcDMAStepDisplacement(int variableIndex, int pointNumber)
        {
            double liveDisplacement = double.NaN;
            if (Matrix.ContainsVariable(InstrumentAresVariableConstants.TransDispMagData))
                liveDisplacement = Matrix.GetDouble(InstrumentAresVariableConstants.TransDispMagData, pointNumber);
            else
                liveDisplacement = Matrix.GetDouble(VariableConstants.Gap, pointNumber);
            
            var initialDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.LinearDisplacementAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.LinearDisplacementAtStart]).GetDouble() : 0;
            RegisterResult(variableIndex, pointNumber, liveDisplacement - initialDisplacement);
        }

        /// <summary>
        /// DMA total displacement: the RSA motor position less the reference displacement offset,
        /// signed by the reference preload direction (0 when that scalar is missing).
        /// </summary>
        private void CalcDMATotalDisplacement(int variableIndex, int pointNumber)
        {
            double referencePreloadDirection = Matrix.File.ScalarPool.MainBucket.Contains(TartScalarIds.ReferencePreloadDirection) ? ((SuperValue)Matrix.File.ScalarPool.MainBucket[TartScalarIds.ReferencePreloadDirection]).GetDouble() : 0;
            double rsaMotorPosition = Matrix.GetDouble(InstrumentAresVariableConstants.RsaMotorPosData, pointNumber);
            double referenceDisplacementOffset = Matrix.File.ScalarPool.MainBucket.Contains(TartScalarIds.ReferenceDisplacementOffset) ? ((SuperValue)Matrix.File.ScalarPool.MainBucket[TartScalarIds.ReferenceDisplacementOffset]).GetDouble() : 0;
            // Example: preload direction -1, motor position 5 and offset 2 give -3.
            RegisterResult(variableIndex, pointNumber, referencePreloadDirection * (rsaMotorPosition - referenceDisplacementOffset));
        }

        /// <summary>
        /// DMA total force is the normal force.
        /// </summary>
        private void CalcDMATotalForce(int variableIndex, int pointNumber)
        {
            RegisterResult(variableIndex, pointNumber, Matrix.GetDouble(VariableConstants.NormalForce, pointNumber));
        }

        /// <summary>
        /// DMA total stress: the total force times the linear stress constant (the true one when
        /// true stress is in use).
        /// </summary>
        private void CalcDMATotalStress(int variableIndex, int pointNumber)
        {
            // DMATotalForce is read as a stored result, so CalcDMATotalForce must already have
            // filled it for this point.
            double dmaTotalForce = Matrix.GetDouble(InstrumentAresVariableConstants.DMATotalForce, pointNumber);
            double dmaSampleStressConstant = useTrueStressDMA() ? trueStrainStressConstant(pointNumber) : geometry.LinearStressConstant;
            RegisterResult(variableIndex, pointNumber, dmaTotalForce * dmaSampleStressConstant);
        }

        /// <summary>
        /// Gives the extensional storage modulus as oscillatory stress over strain times the cosine
        /// of delta, read in radians. Example: stress 300, strain 0.1 and delta 0 give 3000. A
        /// strain of 0 gives an infinity or NaN.
        /// </summary>
        private void CalcEPrime(int variableIndex, int pointNumber)
        {
            double oscStrain = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);
            double oscStress = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStress, pointNumber);
            double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            RegisterResult(variableIndex, pointNumber, (oscStress / oscStrain) * Math.Cos(delta));
        }

    }
}
