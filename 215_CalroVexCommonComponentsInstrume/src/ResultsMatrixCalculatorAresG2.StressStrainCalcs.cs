/*
 * Turns raw per-point rheometer readings in Matrix into derived results: phase angle, complex
 * viscosity, strains, stresses, compliances, harmonic ratios and phases, harmonic moduli, and
 * decoded instrument status bits. Each method reads one or more columns for a single point,
 * combines them with geometry or sample constants, and hands the value to RegisterResult under the
 * caller's variableIndex. Shared state steers the choices: IsLinear picks axial or rotational
 * phase columns, isInterfacial picks the stress column, isShearSandwich routes strain and stress
 * to the extensional calculations, and ProcedureType with RampType decides sign handling. Several
 * methods read columns that are themselves derived here, such as OscillatoryStrain and
 * OscillatoryStress, so those columns must already hold values for the point.
 */
using System;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
    {
        #region Private methods for secondary calculations

        /// <summary>
        /// Phase angle for one point, taken as force or torque phase minus displacement phase. In
        /// rotational mode it can subtract a fluid-inertia phase term. The result is wrapped into
        /// [-pi/2, 3pi/2) before it is registered.
        /// </summary>
        private void CalcDelta(int variableIndex, int pointNumber)
        {
            // Linear (axial) mode uses the oscillatory force and axial displacement phases and
            // never applies the inertia correction.
            if (!IsLinear)
            {
                double dispPhase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
                double torquePhase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);
                double phaseOffset = torquePhase - dispPhase;
                double fluidPhaseOffset = 0.0;

                // The correction runs only when the geometry asks for it, a positive sample
                // density is set, and no density correction has been applied yet. Otherwise
                // fluidPhaseOffset stays 0 and delta is just the raw phase difference.
                if (geometry.FluidInertiaCorrectionRequired && sample.SampleDensity > 0.0 && !FluidDensityCorrectionApplied)
                {
                    double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
                    double stress = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, pointNumber);
                    // Ratio of stress to strain at this point. A zero strain gives an infinite or
                    // NaN ratio, which flows into s.
                    double eta = stress / strain;
                    double angFreq = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
                    double gap = geometry.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, Matrix.GetDouble(VariableConstants.Gap, pointNumber));

                    // Dimensionless inertia parameter from density, the stress/strain ratio,
                    // angular frequency and gap. A NaN s fails the s > 0.1 test, so NaN or small
                    // values leave the offset at 0.
                    double s = Math.Sqrt(sample.SampleDensity / eta) * angFreq * gap;
                    if (s > 0.1)
                    {
                        double radialFactor = Math.PI / 4.0;
                        // The offset is -pi/4 + atan(tanh(s sin(pi/4)) / tan(s cos(pi/4))). The
                        // tan term changes sign as s cos(pi/4) passes pi/2, so the offset can jump
                        // between branches. The wrap below brings the result back into range.
                        fluidPhaseOffset = s == 0 || double.IsNaN(s) ? 0.0 
                            : -radialFactor + Math.Atan(Math.Tanh(s * Math.Sin(radialFactor)) / Math.Tan(s * Math.Cos(radialFactor)));
                    }
                }

                // Worked example for the wrap: if delta is 5 rad, it is at least 3pi/2 (about
                // 4.712), so one subtraction of 2pi gives about -1.283. That value is not below
                // -pi/2, so it is kept.
                double delta = phaseOffset - fluidPhaseOffset;

                // Limit the phase between -pi/2 (-90deg) and 3pi/2 (270deg).
                if (delta < 100)
                    while (delta >= 3.0 * Math.PI / 2) delta -= 2.0 * Math.PI;
                // The +/-100 guards skip the wrap loops for very large magnitudes, where repeated
                // 2pi steps would take a very long time or never finish. Those values, and NaN,
                // are registered unchanged.
                if (delta > -100)
                    while (delta < -Math.PI / 2) delta += 2.0 * Math.PI;

                RegisterResult(variableIndex, pointNumber, delta);
            }
            else
            {
                // The axial branch applies the same wrap rule but no inertia term.
                double rawAxialDispPhase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);
                double rawForcePhase = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber);
                double delta = rawForcePhase - rawAxialDispPhase;

                // Limit the phase between -pi/2 (-90deg) and 3pi/2 (270deg).
                if (delta < 100)
                    while (delta >= 3.0 * Math.PI / 2) delta -= 2.0 * Math.PI;
                if (delta > -100)
                    while (delta < -Math.PI / 2) delta += 2.0 * Math.PI;

                RegisterResult(variableIndex, pointNumber, delta);
            }
        }


        /// <summary>
        /// Complex viscosity magnitude: the stress/strain ratio divided by angular frequency. Under
        /// the same conditions as in CalcDelta, it is also divided by a fluid-inertia correction
        /// factor.
        /// </summary>
        private void CalcEtaStar(int variableIndex, int pointNumber)
        {
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);

            double stress = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, pointNumber);
            double eta = stress / strain;

            double angFreq = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

            // With no correction, or with s at or below 0.1, the factor stays 1, so the result is
            // simply stress / strain / angFreq.
            double correctionFactor = 1.0;
            if (geometry.FluidInertiaCorrectionRequired && sample.SampleDensity > 0.0 && !FluidDensityCorrectionApplied)
            {
                double gap = geometry.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, Matrix.GetDouble(VariableConstants.Gap, pointNumber));

                double s = Math.Sqrt(sample.SampleDensity / eta) * angFreq * gap;
                if (s > 0.1)
                {
                    double radialFactor = Math.PI / 4;

                    // Dividing by gap here and multiplying by gap inside the formula cancels, so
                    // the factor depends only on s. The sin and cos of pi/4 are nearly equal, so
                    // real and img are about equal and the squared ratio is about 1.
                    double real = s * Math.Sin(radialFactor) / gap;
                    double img = s * Math.Cos(radialFactor) / gap;

                    // The factor is img*gap*sqrt(2*(real²/img² + 1) / (cosh(2 real gap) - cos(2
                    // img gap))). The zero test keeps the division by img from producing a
                    // non-finite factor.
                    correctionFactor = (real == 0 || img == 0) ? 1.0 
                        : img * gap * Math.Sqrt(2 * ((real * real) / (img * img) + 1) / (Math.Cosh(2 * real * gap) - Math.Cos(2 * img * gap)));
                }
            }

            // A zero angFreq or a NaN factor makes the registered value infinite or NaN. No
            // exception is raised.
            RegisterResult(variableIndex, pointNumber, eta / angFreq / correctionFactor);
        }


        /// <summary>
        /// In shear sandwich mode, oscillatory strain is delegated to the extensional calculation.
        /// Otherwise it is displacement amplitude times the StrainConstant stored for this point.
        /// </summary>
        private void CalcOscillatoryStrain(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
            }
            else
            {
                double disp = Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
                // StrainConstant comes from a matrix column per point, not from the geometry, so
                // it can vary along the data set.
                double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
                RegisterResult(variableIndex, pointNumber, disp * strainConstant);
            }
        }

        /// <summary>
        /// Same rule as CalcOscillatoryStrain, applied to the commanded displacement amplitude.
        /// </summary>
        private void CalcOscillatoryStrainCommanded(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalOscillatoryStrainCommanded(variableIndex, pointNumber);
            }
            else
            {
                double disp = Matrix.GetDouble(VariableConstants.OscillatoryDisplacementCommanded, pointNumber);
                double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
                RegisterResult(variableIndex, pointNumber, disp * strainConstant);
            }
        }

        /// <summary>
        /// Oscillatory stress is torque amplitude times the fixed geometry StressConstant. Shear
        /// sandwich mode uses the extensional stress calculation instead.
        /// </summary>
        private void CalcOscillatoryStress(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
            }
            else
            {
                double torque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
                double stressConstant = geometry.StressConstant;
                RegisterResult(variableIndex, pointNumber, torque * stressConstant);
            }
        }

        /// <summary>
        /// Steady shear stress from torque. In shear sandwich mode it is delegated to the
        /// extensional stress calculation.
        /// </summary>
        private void CalcShearStress(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalStress(variableIndex, pointNumber);
            }
            else
            {
                double torque = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
                double stressConstant = geometry.StressConstant;

                // Only a viscosity-versus-time procedure with a ramp that is neither geometric nor
                // logarithmic, and a negative velocity at this point, counts as this case. The
                // torque is then negated. CalcShearRate takes the absolute velocity under the same
                // procedure and ramp test, so stress and rate flip sign together.
                bool isShearCreepSSR = ProcedureType == ProcedureType.ViscosityVsTime
                    && RampType != (int)RampShape.Geometric && RampType != (int)RampShape.Logarithmic
                    && Matrix.GetDouble(VariableConstants.Velocity, pointNumber) < 0;

                RegisterResult(variableIndex, pointNumber, stressConstant * (isShearCreepSSR ? -torque : torque));
            }
        }

        /// <summary>
        /// Shear rate is velocity times the per-point StrainConstant. For example, velocity -0.5
        /// and constant 20 register 10 in the abs case, and -10 for any other procedure or ramp.
        /// </summary>
        private void CalcShearRate(int variableIndex, int pointNumber)
        {
            double velocity = Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
            if (ProcedureType == ProcedureType.ViscosityVsTime
                && RampType != (int)RampShape.Geometric && RampType != (int)RampShape.Logarithmic)
            {
                velocity = Math.Abs(velocity);
            }

            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            RegisterResult(variableIndex, pointNumber, velocity * strainConstant);
        }

        /// <summary>
        /// Commanded shear stress uses commanded torque. The sign test reads the measured Velocity
        /// column, not the commanded velocity. Unlike CalcShearStress, it has no shear sandwich
        /// branch.
        /// </summary>
        private void CalcShearStressCommanded(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(VariableConstants.TorqueCommanded, pointNumber);
            double stressConstant = geometry.StressConstant;

            bool isShearCreepSSR = ProcedureType == ProcedureType.ViscosityVsTime
                && RampType != (int)RampShape.Geometric && RampType != (int)RampShape.Logarithmic
                && Matrix.GetDouble(VariableConstants.Velocity, pointNumber) < 0;

            RegisterResult(variableIndex, pointNumber, stressConstant * (isShearCreepSSR ? -torque : torque));
        }

        /// <summary>
        /// Same abs rule as CalcShearRate, applied to the commanded velocity.
        /// </summary>
        private void CalcShearRateCommanded(int variableIndex, int pointNumber)
        {
            double velocity = Matrix.GetDouble(VariableConstants.VelocityCommanded, pointNumber);
            if (ProcedureType == ProcedureType.ViscosityVsTime
                && RampType != (int)RampShape.Geometric && RampType != (int)RampShape.Logarithmic)
            {
                velocity = Math.Abs(velocity);
            }

            double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
            RegisterResult(variableIndex, pointNumber, velocity * strainConstant);
        }

        /// <summary>
        /// Axial normal stress scales the normal force by the geometry's linear stress constant.
        /// </summary>
        private void CalcAxialNormalStress(int variableIndex, int pointNumber)
        {
            double normalForce = Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            double normalStressConstant = geometry.LinearStressConstant;
            RegisterResult(variableIndex, pointNumber, normalForce * normalStressConstant);
        }

        /// <summary>
        /// Steady normal stress uses the steady normal force and the geometry NormalForceFactor,
        /// not the linear constant.
        /// </summary>
        private void CalcNormalStress(int variableIndex, int pointNumber)
        {
            double normalForce = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
            double normalStressConstant = geometry.NormalForceFactor;
            RegisterResult(variableIndex, pointNumber, normalForce * normalStressConstant);
        }

        /// <summary>
        /// Oscillatory normal stress scales the dynamic normal force magnitude by the same
        /// NormalForceFactor.
        /// </summary>
        private void CalcOscillatoryNormalStress(int variableIndex, int pointNumber)
        {
            double normalForce = Matrix.GetDouble(VariableConstants.DynNormalMagDat, pointNumber);
            double normalStressConstant = geometry.NormalForceFactor;
            RegisterResult(variableIndex, pointNumber, normalForce * normalStressConstant);
        }

        /// <summary>
        /// Absolute strain is displacement times StrainConstant. Shear sandwich mode is delegated
        /// to the extensional strain.
        /// </summary>
        private void CalcStrain(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalStrain(variableIndex, pointNumber);
            }
            else
            {
                double disp = Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
                double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
                RegisterResult(variableIndex, pointNumber, disp * strainConstant);
            }
        }

        /// <summary>
        /// Strain measured from the displacement at the start of the zone.
        /// </summary>
        private void CalcStrainZone(int variableIndex, int pointNumber)
        {
            if (isShearSandwich)
            {
                CalcExtensionalStrainZone(variableIndex, pointNumber);
            }
            else
            {
                // If the zone's scalar pool has no DisplacementAtStart, the start is taken as 0
                // and the result equals CalcStrain. For example, disp 0.05, start 0.02 and
                // constant 10 give 0.3.
                double dispStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart]).GetDouble() : 0.0;
                double disp = Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
                double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
                RegisterResult(variableIndex, pointNumber, (disp - dispStart) * strainConstant);
            }
        }

        /// <summary>
        /// Compliance is recoverable strain divided by the stored RecoveryStress. A zero
        /// RecoveryStress gives infinity or NaN rather than an error.
        /// </summary>
        private void CalcRecoverableCompliance(int variableIndex, int pointNumber)
        {
            double recoveryStress = RecoveryStress;
            double recoverableStrain = Matrix.GetDouble(VariableConstants.RecoverableStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, recoverableStrain / recoveryStress);
        }

        /// <summary>
        /// Same division for the extensional recoverable strain, using the same RecoveryStress.
        /// </summary>
        private void CalcRecoverableExtensionalCompliance(int variableIndex, int pointNumber)
        {
            double recoveryStress = RecoveryStress;
            double recoverableStrain = Matrix.GetDouble(VariableConstants.RecoverableExtensionalStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, recoverableStrain / recoveryStress);
        }

        private void CalcRecoverableStrain(int variableIndex, int pointNumber)
        {
            // Recoverable strain is (startingStrain - strain)
            double recoverableStrain = RecoveryStrain - Matrix.GetDouble(VariableConstants.Strain, pointNumber);
            RegisterResult(variableIndex, pointNumber, recoverableStrain);
        }

        /// <summary>
        /// This subtracts extensional strain from the same RecoveryStrain used by the shear
        /// version.
        /// </summary>
        private void CalcRecoverableExtensionalStrain(int variableIndex, int pointNumber)
        {
            // Recoverable strain is (startingStrain - strain)
            double recoverableStrain = RecoveryStrain - Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
            RegisterResult(variableIndex, pointNumber, recoverableStrain);
        }

        /// <summary>
        /// Euclidean magnitude of two components. For example, 3 and 4 give 5.
        /// </summary>
        private double CalcHypoteneuse(double s1, double s2)
        {
            return Math.Sqrt(s1 * s1 + s2 * s2);
        }

        /// <summary>
        /// Returns the compliance held by the current geometry.
        /// </summary>
        private double GetCompliance()
        {
            return geometry.Compliance;
        }

        // Matrix calc functions for detecting bit flags
        private void CalcAresG2InstrumentStatusText(int variableIndex, int pointNumber)
        {
            // The status word is shown in uppercase hex without leading zeros. For example, 255
            // gives "0xFF", and a negative word shows its two's-complement bits, such as -1 giving
            // "0xFFFFFFFF".
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            RegisterResult(variableIndex, pointNumber, string.Format("0x{0}", bits.ToString("X")));
        }

        /// <summary>
        /// Same hex formatting for the second flag word.
        /// </summary>
        private void CalcBitflags2DataText(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.Bitflags2Data, pointNumber);
            RegisterResult(variableIndex, pointNumber, string.Format("0x{0}", bits.ToString("X")));
        }


        /// <summary>
        /// Torque transducer state from the status word. Bit 0 clear means off, whatever the other
        /// bits are. When bit 0 is set, bit 4 chooses FRT over spring.
        /// </summary>
        private void CalcAresG2TorqueTransducerText(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            string textToInsert;

            if ((bits & 0x0001) == 0x0000) // off
            {
                textToInsert = Resources.TransducerOff;
            }
            else if ((bits & 0x0010) != 0) // FRT
            {
                textToInsert = Resources.TransducerFRT;
            }
            else // S
            {
                textToInsert = Resources.TransducerSpring;
            }

            RegisterResult(variableIndex, pointNumber, textToInsert);
        }

        /// <summary>
        /// Bit 31 of the status word selects two averaging directions, otherwise one. The int and
        /// uint operands are widened to long, so the sign bit is tested correctly.
        /// </summary>
        private void CalcSteadyAveragingDirections(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            int numDirections = ((bits & 0x80000000) == 0x80000000) ? 2 : 1;
            RegisterResult(variableIndex, pointNumber, numDirections);
        }

        /// <summary>
        /// The normal transducer uses the same logic as the torque one, on bit 1 (on or off) and
        /// bit 5 (FRT or spring).
        /// </summary>
        private void CalcAresG2NormalTransducerText(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            string textToInsert;

            if ((bits & 0x0002) == 0x0000) // off
            {
                textToInsert = Resources.TransducerOff;
            }
            else if ((bits & 0x0020) != 0) // FRT
            {
                textToInsert = Resources.TransducerFRT;
            }
            else // S
            {
                textToInsert = Resources.TransducerSpring;
            }

            RegisterResult(variableIndex, pointNumber, textToInsert);
        }

        /// <summary>
        /// Torque range is bits 2 and 3 as a value from 0 to 3. For example, status 0x0008 gives 2.
        /// </summary>
        private void CalcAresG2TransducerRange(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            int torqueRange = (bits & 0x000C) >> 2;
            RegisterResult(variableIndex, pointNumber, torqueRange);
        }

        /// <summary>
        /// A/D gain is bits 10 to 13 as a value from 0 to 15. For example, status 0x0C00 gives 3.
        /// </summary>
        private void CalcAresG2ADGainInd(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
            int adGain = (bits & 0x3C00) >> 10;
            RegisterResult(variableIndex, pointNumber, adGain);
        }

        /// <summary>
        /// Displacement gain is the low four bits of the second flag word, 0 to 15.
        /// </summary>
        private void CalcAresG2ADDispGainInd(int variableIndex, int pointNumber)
        {
            int bits = Matrix.GetInt(TartVariableConstants.Bitflags2Data, pointNumber);
            int displacementGain = bits & 0x0F;
            RegisterResult(variableIndex, pointNumber, displacementGain);
        }

        /// <summary>
        /// Cycle count is frequency times zone time, truncated toward zero. For example, 1.5 Hz
        /// over 10.9 s gives 16.35, registered as 16.
        /// </summary>
        private void CalcFatigueCycles(int variableIndex, int pointNumber)
        {
            double frequency = Matrix.GetDouble(VariableConstants.Frequency, pointNumber);
            double time = Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber);

            int cycles = (int)(frequency * time);
            RegisterResult(variableIndex, pointNumber, cycles);
        }

        /// <summary>
        /// Each harmonic ratio divides the nth harmonic torque amplitude by the fundamental. A zero
        /// fundamental gives infinity or NaN. The methods through the ninth harmonic follow this
        /// pattern.
        /// </summary>
        private void CalcOscTorque2Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double second = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber);
            RegisterResult(variableIndex, pointNumber, second / primary);
        }

        private void CalcOscTorque3Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double third = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber);
            RegisterResult(variableIndex, pointNumber, third / primary);
        }

        private void CalcOscTorque4Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double fourth = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque4, pointNumber);
            RegisterResult(variableIndex, pointNumber, fourth / primary);
        }

        private void CalcOscTorque5Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double fifth = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque5, pointNumber);
            RegisterResult(variableIndex, pointNumber, fifth / primary);
        }

        private void CalcOscTorque6Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double sixth = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque6, pointNumber);
            RegisterResult(variableIndex, pointNumber, sixth / primary);
        }

        private void CalcOscTorque7Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double seventh = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque7, pointNumber);
            RegisterResult(variableIndex, pointNumber, seventh / primary);
        }

        private void CalcOscTorque8Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double eighth = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque8, pointNumber);
            RegisterResult(variableIndex, pointNumber, eighth / primary);
        }

        private void CalcOscTorque9Ratio(int variableIndex, int pointNumber)
        {
            double primary = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            double ninth = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque9, pointNumber);
            RegisterResult(variableIndex, pointNumber, ninth / primary);
        }

        /// <summary>
        /// Phase of each harmonic relative to its fundamental, using force phases in linear mode
        /// and torque phases otherwise. Even harmonics use nth minus n times the fundamental, and
        /// the difference goes to Reduce.
        /// </summary>
        private void CalcHarmonicPhaseAngle2(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double second = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce2 : RheologyVariableConstants.RawPhaseTorque2, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(second - 2 * fundamental));
        }

        /// <summary>
        /// Odd harmonics shift both phases by pi/2 before the scaling. For example, fundamental 0.1
        /// and third 0.5 give 0.5 + 1.571 - 3*1.671, about -2.942, before Reduce.
        /// </summary>
        private void CalcHarmonicPhaseAngle3(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double third = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce3 : RheologyVariableConstants.RawPhaseTorque3, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(third + Math.PI / 2 - 3 * (fundamental + Math.PI / 2)));
        }

        private void CalcHarmonicPhaseAngle4(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double fourth = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce4 : RheologyVariableConstants.RawPhaseTorque4, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(fourth - 4 * fundamental));
        }

        private void CalcHarmonicPhaseAngle5(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double fifth = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce5 : RheologyVariableConstants.RawPhaseTorque5, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(fifth + Math.PI / 2 - 5 * (fundamental + Math.PI / 2)));
        }

        private void CalcHarmonicPhaseAngle6(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double sixth = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce6 : RheologyVariableConstants.RawPhaseTorque6, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(sixth - 6 * fundamental));
        }

        private void CalcHarmonicPhaseAngle7(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double seventh = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce7 : RheologyVariableConstants.RawPhaseTorque7, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(seventh + Math.PI / 2 - 7 * (fundamental + Math.PI / 2)));
        }

        private void CalcHarmonicPhaseAngle8(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double eighth = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce8 : RheologyVariableConstants.RawPhaseTorque8, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(eighth - 8 * fundamental));
        }

        private void CalcHarmonicPhaseAngle9(int variableIndex, int pointNumber)
        {
            double fundamental = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce : RheologyVariableConstants.RawPhaseTorque, pointNumber);
            double ninth = Matrix.GetDouble(IsLinear ? RheologyVariableConstants.RawPhaseOscForce9 : RheologyVariableConstants.RawPhaseTorque9, pointNumber);
            RegisterResult(variableIndex, pointNumber, Reduce(ninth + Math.PI / 2 - 9 * (fundamental + Math.PI / 2)));
        }

        /// <summary>
        /// Harmonic storage modulus: the harmonic torque is scaled to stress by StressConstant and
        /// divided by the fundamental strain amplitude. Its magnitude is multiplied by the cosine
        /// of the harmonic torque phase minus n times the displacement phase.
        /// </summary>
        private void CalcGPrime2(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            // These harmonic modulus methods always read rotational torque and displacement
            // phases, whatever IsLinear is. For example, stress 1, strain 0.1 and phase 0 give 10
            // here and 0 in the matching loss method.
            double phases = (Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(torque / strain) * Math.Cos(phases));
        }

        /// <summary>
        /// Loss counterpart: the same magnitude and phase, but using the sine. The third and fourth
        /// harmonic versions below follow the same pattern with their own multiplier.
        /// </summary>
        private void CalcGDoublePrime2(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phases = (Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(torque / strain) * Math.Sin(phases));
        }

        private void CalcGPrime3(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phases = (Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(torque / strain) * Math.Cos(phases));
        }

        private void CalcGDoublePrime3(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phases = (Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(torque / strain) * Math.Sin(phases));
        }

        private void CalcGPrime4(int variableIndex, int pointNumber)
        {
            double torque = Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque4, pointNumber) * geometry.StressConstant;
            double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            double phases = (Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber));
            RegisterResult(variableIndex, pointNumber, Math.Abs(torque / strain) * Math.Cos(phases));
        }
        #endregion
    }
}
