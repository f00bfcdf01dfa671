/*
 * Computes derived rheology variables for one data point at a time. Each Calc method reads raw
 * columns from Matrix for the given point number and combines them with geometry constants,
 * scalars from the zone or file scalar pool, or instance mode flags. It then hands the value to
 * RegisterResult under the caller's variable index. Many methods read columns that other variables
 * fill, such as ExtensionalStress, HenckyRate, GStarInterfacial or RecoverableStrain, so those
 * must already hold values for the point. Oscillatory moduli go through CalcStiffness, which
 * yields raw in-phase and out-of-phase stiffness that is then compliance-corrected. The
 * CalcFromExtensionalStrain methods run the other way, writing Gap or position back into Matrix
 * from an input strain.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.CommonComponents.General.ExtensionMethods;
using static CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using Math = System.Math;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public partial class ResultsMatrixCalculatorAr : ResultsMatrixCalculatorRheologyGeneral
    {
        /// <summary>
        /// Builds the complex stiffness from force and displacement magnitudes at the raw phase,
        /// then applies the linear compliance correction C: result = imag·k / ((1 − C·real)² +
        /// (C·imag)²). Example: forceMag 2, dispMag 1 and phase π/2 give real ≈ 0 and imag = 2.
        /// With C = 0.1 the denominator is 1 + 0.04 = 1.04, so the result is about 1.923·k. A zero
        /// displacement magnitude gives an infinite or NaN value rather than an exception.
        /// </summary>
        private void CalcOspEDoublePrime(int variableIndex, int pointNumber)
        {
            // Scaled per point, so a zero linear rate factor makes the constant, and the result,
            // non-finite.
            var stressConstant = geometry.LinearStressConstant / GetLinearRateFactor(pointNumber);
            var displacementMag = Matrix.GetDouble(RheologyVariableConstants.OspDynDispMagData, pointNumber);
            var forceMag = Matrix.GetDouble(RheologyVariableConstants.OspDynForceMagData, pointNumber);
            // Math.Cos and Math.Sin take radians, so this column must hold radians.
            var rawPhase = Matrix.GetDouble(ARVariableConstants.RawPhaseOsp, pointNumber);
            var linearComplianceCorrection = OspLinearComplianceCorrection;

            var real = forceMag * Math.Cos(rawPhase) / displacementMag;
            var imaginary = forceMag * Math.Sin(rawPhase) / displacementMag;
            var result =
                imaginary * stressConstant /
                ((1 - linearComplianceCorrection * real) * (1 - linearComplianceCorrection * real) +
                 linearComplianceCorrection * imaginary * (linearComplianceCorrection * imaginary));

            RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Adds the zone's RunTimeAtStart scalar to the zone-relative time; a missing scalar counts
        /// as 0. Example: zone time 12 s with a start of 100 s registers 112 s.
        /// </summary>
        private void CalcRunTime(int variableIndex, int pointNumber)
        {
            var sv = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.RunTimeAtStart])
                .GetDouble()
                : 0;
            var time = (double)Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber);

            RegisterResult(variableIndex, pointNumber, time + sv);
        }

        /// <summary>
        /// Reads the file's scalar pool rather than the zone's, and subtracts its RunTimeAtStart
        /// from absolute time. Example: 250 s − 100 s registers 150 s, and a missing scalar leaves
        /// the time unchanged.
        /// </summary>
        private void CalcExperimentTime(int variableIndex, int pointNumber)
        {
            var sv = ((IHasScalars)Matrix.File).ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.File).ScalarPool.MainBucket[ScalarIds.RunTimeAtStart])
                .GetDouble()
                : 0;
            var time = (double)Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);

            RegisterResult(variableIndex, pointNumber, time - sv);
        }

        /// <summary>
        /// Steady shear stress is torque times the geometry's stress constant, with no offset,
        /// unlike CalcShearStressZone.
        /// </summary>
        private void CalcShearStress(int variableIndex, int pointNumber)
        {
            var torque = (double)Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            var stressConstant = geometry.StressConstant;

            RegisterResult(variableIndex, pointNumber, torque * stressConstant);
        }

        /// <summary>
        /// Uses NormalForceFactor, whereas CalcAxialNormalStress scales the same force by
        /// LinearStressConstant.
        /// </summary>
        private void CalcNormalStress(int variableIndex, int pointNumber)
        {
            var normalForce = (double)Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            var normalForceFactor = geometry.NormalForceFactor;

            RegisterResult(variableIndex, pointNumber, normalForce * normalForceFactor);
        }

        /// <summary>
        /// The strain constant comes from a per-point Matrix column, not from geometry, so it can
        /// vary between points.
        /// </summary>
        private void CalcShearRate(int variableIndex, int pointNumber)
        {
            var velocity = (double)Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, velocity * strainConstant);
        }

        /// <summary>
        /// Same per-point strain constant as the rate, applied to absolute displacement with no
        /// zone offset.
        /// </summary>
        private void CalcStrain(int variableIndex, int pointNumber)
        {
            var displacement = (double)Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, displacement * strainConstant);
        }

        /// <summary>
        /// With S = S′ + iS″ from CalcStiffness, the corrected modulus is k·S/(1 − C·S), and this
        /// takes its imaginary part, which simplifies to S″·k / ((1 − C·S′)² + (C·S″)²). Example:
        /// S′ = 1000, S″ = 500, C = 1e-4 give (0.9)² + (0.05)² = 0.8125, so the result is about
        /// 615.4·k.
        /// </summary>
        private void CalcGDoublePrime(int variableIndex, int pointNumber)
        {
            var valid = false;
            // GetRateFactor also yields the fluid density factor that CalcStiffness uses in its
            // inertia term.
            var stressConstant = geometry.StressConstant / GetRateFactor(pointNumber, out var fluidDensityFactor);
            CalcStiffness(pointNumber, fluidDensityFactor,
                out var gPrime,
                out var gDoublePrime,
                out var compliance,
                out var omega,
                out valid);
            var result =
                gDoublePrime * stressConstant /
                ((1 - compliance * gPrime) * (1 - compliance * gPrime) + compliance * gDoublePrime * (compliance * gDoublePrime));
            RegisterResult(variableIndex, pointNumber, result);
        }

        /// <summary>
        /// Real part of k·S/(1 − C·S): (S′(1 − C·S′) − C·S″²) / ((1 − C·S′)² + (C·S″)²) · k. With
        /// the same example numbers, (900 − 25) / 0.8125 ≈ 1076.9·k.
        /// </summary>
        private void CalcGPrime(int variableIndex, int pointNumber)
        {
            var valid = false;
            var stressConstant = geometry.StressConstant / GetRateFactor(pointNumber, out var fluidDensityFactor);
            CalcStiffness(pointNumber, fluidDensityFactor,
                out var gPrime,
                out var gDoublePrime,
                out var compliance,
                out var omega,
                out valid);
            var result = (gPrime * (1 - compliance * gPrime) - gDoublePrime * compliance * gDoublePrime) /
                        ((1 - compliance * gPrime) * (1 - compliance * gPrime) + compliance * gDoublePrime * (compliance * gDoublePrime)) * stressConstant;
            RegisterResult(variableIndex, pointNumber, result);
        }

        private void CalcStiffness(int pointNumber, double fluidDensityFactor,
            out double sPrime, out double sDoublePrime, out double compliance, out double omega, out bool valid)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            var phaseAngle = (double)Matrix.GetDouble(VariableConstants.RawPhase, pointNumber);
            omega = (double)Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            var displacement = (double)Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);

            var inertia = ((SuperValue)_options.ScalarPool[InstrumentInertia]).GetDouble() + geometry.Inertia;
            var density = _sample.SampleDensity;

            compliance = geometry.Compliance;
            // The branch depends only on whether the correlation scalar exists in the zone; its
            // boolean value then picks the divisor. This path ignores fluidDensityFactor and
            // sample density.
            if (IsOwchData)
            {
                // sinFit is a quadratic in frequency (Hz) that equals 1 at 0 Hz; at 10 Hz it is
                // about 0.99968.
                var frequency = omega / (2 * Math.PI);
                var sinFit = 1d - 2.373E-6 * frequency * frequency - 8.615E-6 * frequency;
                // A true flag divides torque by Velocity/ω; a false flag divides by oscillatory
                // displacement.
                var owchCorrelationVariable = ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.GetScalar(ProcedureOwchCorrelationVariable)).GetBool()
                            ? Matrix.GetDouble(VariableConstants.Velocity, pointNumber) / omega
                            : displacement;
                
                var apparentGStar = oscillatoryTorque / owchCorrelationVariable * sinFit;
                
                // Inertia is added to S′ as I·ω², and the geometry's BearingFriction factor times
                // ω is subtracted from S″.
                var gPrimePassive = inertia * omega * omega;
                var gDoublePrimePassive = geometry.GetFactor(ARScalarIds.BearingFriction) * omega;
                
                sPrime = apparentGStar * Math.Cos(phaseAngle) + gPrimePassive;
                sDoublePrime = apparentGStar * Math.Sin(phaseAngle) - gDoublePrimePassive;
            }
            else
            {
                sPrime = oscillatoryTorque * Math.Cos(phaseAngle) / displacement + (inertia + fluidDensityFactor * density) * omega * omega;
                sDoublePrime = oscillatoryTorque * Math.Sin(phaseAngle) / displacement;
            }

            // A near-zero torque counts as valid and, by short-circuit, skips the
            // displacement/torque division. Otherwise the point is valid only while the geometry
            // compliance does not exceed displacement/torque. Of the callers here, only
            // CalcGStarApparent acts on this flag.
            valid = oscillatoryTorque.IsZeroish() || compliance <= displacement / oscillatoryTorque;
        }

        /// <summary>
        /// True when the zone's scalar pool contains the correlation scalar, whatever its value.
        /// </summary>
        private bool IsOwchData => ((IHasScalars)Matrix.Zone).ScalarPool.ContainsScalar(ProcedureOwchCorrelationVariable);

        /// <summary>
        /// Strain amplitude is stress divided by G*. _isInterfacial switches both columns together,
        /// so the pair always comes from the same family.
        /// </summary>
        private void CalcOscillatoryStrain(int variableIndex, int pointNumber)
        {
            var gStar = (double)Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.GStarInterfacial : VariableConstants.GStar, pointNumber);
            var stress = (double)Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, pointNumber);

            RegisterResult(variableIndex, pointNumber, stress / gStar);
        }

        /// <summary>
        /// When CalcGStarApparent reports an invalid point, gStarApparent is 0 and the registered
        /// stress is 0; the returned flag itself is not checked.
        /// </summary>
        private void CalcOscillatoryStress(int variableIndex, int pointNumber)
        {
            CalcGStarApparent(pointNumber, out var gStarApparent);
            var strain = (double)Matrix.GetDouble(VariableConstants.OscillatoryStrainCommanded, pointNumber);

            RegisterResult(variableIndex, pointNumber, gStarApparent * strain);
        }

        /// <summary>
        /// Inverse of CalcOscillatoryStressCommanded: dividing stress by the stress constant gives
        /// torque. A zero constant gives an infinite or NaN value.
        /// </summary>
        private void CalcOscillatoryTorqueSample(int variableIndex, int pointNumber)
        {
            var stress = (double)Matrix.GetDouble(_isInterfacial ? RheologyVariableConstants.OscillatoryStressInterfacial : VariableConstants.OscillatoryStress, pointNumber);
            var stressConstant = geometry.StressConstant;

            RegisterResult(variableIndex, pointNumber, stress / stressConstant);
        }

        /// <summary>
        /// Same per-point strain constant as CalcStrain, applied to the oscillation amplitude
        /// rather than the steady displacement.
        /// </summary>
        private void CalcOscillatoryStrainCommanded(int variableIndex, int pointNumber)
        {
            var displacement = (double)Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, displacement * strainConstant);
        }

        /// <summary>
        /// Uses the measured oscillatory torque directly, with no stiffness or compliance
        /// correction.
        /// </summary>
        private void CalcOscillatoryStressCommanded(int variableIndex, int pointNumber)
        {
            var torque = (double)Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            var stressConstant = geometry.StressConstant;

            RegisterResult(variableIndex, pointNumber, torque * stressConstant);
        }

        /// <summary>
        /// Offsets torque by the zone's TorqueAtStart (0 if absent) before scaling. Example: torque
        /// 5e-3, start 1e-3 and k = 1000 give 4.
        /// </summary>
        private void CalcShearStressZone(int variableIndex, int pointNumber)
        {
            var sv = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.TorqueAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.TorqueAtStart])
                .GetDouble()
                : 0;
            var torque = (double)Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            var stressConstant = geometry.StressConstant;

            RegisterResult(variableIndex, pointNumber, (torque - sv) * stressConstant);
        }

        /// <summary>
        /// Scales normal force with LinearStressConstant, the same scaling CalcExtensionalStress
        /// uses in axial and Tma modes.
        /// </summary>
        private void CalcAxialNormalStress(int variableIndex, int pointNumber)
        {
            var force = (double)Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
            var stressConstant = geometry.LinearStressConstant;

            RegisterResult(variableIndex, pointNumber, force * stressConstant);
        }

        /// <summary>
        /// Zone-relative strain: displacement minus the zone's DisplacementAtStart (0 if absent),
        /// times the per-point strain constant.
        /// </summary>
        private void CalcStrainZone(int variableIndex, int pointNumber)
        {
            var sv = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.DisplacementAtStart])
                .GetDouble()
                : 0;
            var displacement = (double)Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, (displacement - sv) * strainConstant);
        }

        /// <summary>
        /// Divides the RecoverableStrain column by the class-level RecoveryStress, so that column
        /// must already be filled for this point. A zero stress gives an infinite or NaN value.
        /// </summary>
        private void CalcRecoverableCompliance(int variableIndex, int pointNumber)
        {
            var stress = RecoveryStress;
            var recoverableStrain = (double)Matrix.GetDouble(VariableConstants.RecoverableStrain, pointNumber);

            RegisterResult(variableIndex, pointNumber, recoverableStrain / stress);
        }

        private void CalcRecoverableStrain(int variableIndex, int pointNumber)
        {
            // Recoverable strain is the strain reached at recovery minus the current strain.
            // RecoveryStrain is kept in double precision for the subtraction.
            var strain = (double)RecoveryStrain - (double)Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            RegisterResult(variableIndex, pointNumber, strain);
        }

        /// <summary>
        /// Computed exactly like CalcShearRate; only the target variable index differs.
        /// </summary>
        private void CalcHenckyRate(int variableIndex, int pointNumber)
        {
            var velocity = (double)Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, velocity * strainConstant);
        }

        /// <summary>
        /// Uses the DisplacementZone column rather than Displacement, so the strain is measured
        /// from the zone start.
        /// </summary>
        private void CalcHenckyStrain(int variableIndex, int pointNumber)
        {
            var displacement = (double)Matrix.GetDouble(VariableConstants.DisplacementZone, pointNumber);
            var strainConstant = (double)Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

            RegisterResult(variableIndex, pointNumber, displacement * strainConstant);
        }

        /// <summary>
        /// Axial or Tma mode is checked first, so it wins if _isLinearOscTransient is also set.
        /// Both linear branches scale a force by LinearStressConstant. In the rotational fallback,
        /// stress = T·k / (ratio^(2/3)·e^(−|ε_H|)). Example: ratio 1 and ε_H = ±1 give a
        /// denominator of about 0.368, so the stress is about 2.718·T·k. Abs makes the sign of the
        /// Hencky strain irrelevant.
        /// </summary>
        private void CalcExtensionalStress(int variableIndex, int pointNumber)
        {
            if (_isAxial || _isTmaMode)
            {
                var force = (double)Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
                var stressConstant = geometry.LinearStressConstant;

                RegisterResult(variableIndex, pointNumber, force * stressConstant);
            }
            else if(_isLinearOscTransient)
            {
                var torque = (double)Matrix.GetDouble(ARVariableConstants.ARLinearOscTransientForce, pointNumber);
                var stressConstant = geometry.LinearStressConstant;

                RegisterResult(variableIndex, pointNumber, torque * stressConstant);                
            }
            else
            {
                var torque = (double)Matrix.GetDouble(VariableConstants.Torque, pointNumber);
                var stressConstant = geometry.StressConstant;
                var henckyStrain = (double)Matrix.GetDouble(VariableConstants.HenckyStrain, pointNumber);

                RegisterResult(variableIndex, pointNumber,
                    torque * stressConstant /
                    (Math.Pow(ExtensionalDensityRatio, 2.0 / 3) *
                     Math.Exp(-Math.Abs(henckyStrain))));
            }
        }

        /// <summary>
        /// Takes the start gap from the zone's GapAtStart, defaulting to NaN. That NaN then flows
        /// into the gap-based branches, so their results become NaN.
        /// </summary>
        private void CalcExtensionalStrain(int variableIndex, int pointNumber)
        {
            var startGap = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.GapAtStart])
                .GetDouble()
                : (double)double.NaN;

            CalcExtensionalStrain(variableIndex, pointNumber, startGap);
        }

        /// <summary>
        /// The linear-oscillation transient mode returns early: position times the linear rate
        /// factor. In axial mode the strain is (gap − start)/start, for example (3 − 2)/2 = 0.5,
        /// and NaN when the start gap is near zero. In other modes it is (gap − start) times the
        /// rate factor.
        /// </summary>
        private void CalcExtensionalStrain(int variableIndex, int pointNumber, double startGap)
        {
            if (_isLinearOscTransient)
            {
                var position = (double)Matrix.GetDouble(ARVariableConstants.ARLinearOscTransientPosition, pointNumber);
                var result = position * GetLinearRateFactor(startGap, out _);

                RegisterResult(variableIndex, pointNumber, result);
                return;
            }
            
            // Starts as NaN, so modes that are neither axial nor Tma reach the rate branch with
            // NaN and register NaN.
            var dGap = (double)double.NaN;
            if (_isAxial || _isTmaMode)
            {
                var gap = (double)Matrix.GetDouble(VariableConstants.Gap, pointNumber);
                dGap = gap - startGap;
            }

            if (_isAxial)
            {
                RegisterResult(variableIndex, pointNumber, !startGap.IsZeroish() ? dGap / startGap : double.NaN);
            }
            else
            {
                var rateFactor = GetLinearRateFactor(startGap, out _);
                RegisterResult(variableIndex, pointNumber, dGap * rateFactor);
            }
        }

        /// <summary>
        /// Reads the same zone GapAtStart scalar as CalcExtensionalStrain and shares its overload.
        /// </summary>
        private void CalcExtensionalStrainZone(int variableIndex, int pointNumber)
        {
            var startGap = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.GapAtStart])
                .GetDouble()
                : (double)double.NaN;

            CalcExtensionalStrain(variableIndex, pointNumber, startGap);
        }

        /// <summary>
        /// Reverse of CalcExtensionalStrain: takes the strain from InputValue and writes the
        /// position it implies, using the zone start gap (NaN if absent).
        /// </summary>
        private void CalcFromExtensionalStrain(int pointNumber)
        {
            var startGap = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.GapAtStart])
                .GetDouble()
                : double.NaN;

            CalcFromExtensionalStrain(pointNumber, startGap);
        }

        /// <summary>
        /// Each branch inverts the matching forward formula. The same three modes are tested in a
        /// different order, with axial first and the linear-oscillation transient second.
        /// </summary>
        private void CalcFromExtensionalStrain(int pointNumber,double startGap)
        {
            var strain = InputValue.GetDouble();
            if (_isAxial)
            {
                // Inverts dGap/start: gap = strain·start + start. Example: strain 0.5 and start 2
                // give gap 3. The column is written without activating it.
                Matrix.SetValue(VariableConstants.Gap, pointNumber, strain * startGap + startGap, ActivateColumn.No,
                    FromExperiment);
            }
            else if(_isLinearOscTransient)
            {
                // This divides by the rate factor that CalcExtensionalStrain applies to position
                // in this mode. With a zero rate factor, nothing is written.
                var positionRate = GetLinearRateFactor(startGap, out _);
                if (!positionRate.IsZeroish())
                    Matrix.SetValue(ARVariableConstants.ARLinearOscTransientPosition, pointNumber, strain / positionRate, ActivateColumn.No,
                        FromExperiment);
            }
            else
            {
                // Inverts dGap·rate: gap = strain/rate + start, and this branch activates the Gap
                // column. A near-zero rate leaves Gap untouched for this point.
                var strainRate = GetLinearRateFactor(startGap, out _);
                if (!strainRate.IsZeroish())
                    Matrix.SetValue(VariableConstants.Gap, pointNumber, strain / strainRate + startGap, ActivateColumn.Yes,
                        FromExperiment);
            }
        }

        /// <summary>
        /// Same start-gap lookup as CalcFromExtensionalStrain, feeding the shared overload.
        /// </summary>
        private void CalcFromExtensionalStrainZone(int pointNumber)
        {
            var startGap = ((IHasScalars)Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.GapAtStart)
                ? ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool.MainBucket[ScalarIds.GapAtStart])
                .GetDouble()
                : double.NaN;

            CalcFromExtensionalStrain(pointNumber, startGap);
        }

        /// <summary>
        /// Extensional viscosity is ExtensionalStress divided by HenckyRate; both columns must
        /// already hold values for the point, and a zero rate gives an infinite or NaN value.
        /// </summary>
        private void CalcExtensionalViscosity(int variableIndex, int pointNumber)
        {
            var stress = (double)Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            var henckyRate = (double)Matrix.GetDouble(VariableConstants.HenckyRate, pointNumber);

            RegisterResult(variableIndex, pointNumber, stress / henckyRate);
        }

        /// <summary>
        /// Takes only the sign of StressConstant, so a negative constant flips the force while its
        /// magnitude is ignored. Math.Sign throws ArithmeticException if StressConstant is NaN.
        /// </summary>
        private void CalcExtensionalForce(int variableIndex, int pointNumber)
        {
            var torque = (double)Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            var normalForceFactor = geometry.NormalForceFactor;

            RegisterResult(variableIndex, pointNumber, Math.Sign(geometry.StressConstant) * torque * normalForceFactor);
        }

        /// <summary>
        /// Returns the magnitude of the apparent modulus from CalcStiffness, using the same stress
        /// constant as CalcGPrime and CalcGDoublePrime. The return value passes on CalcStiffness's
        /// validity flag.
        /// </summary>
        private bool CalcGStarApparent(int pointNumber, out double gStarApparent)
        {
            var stressConstant = geometry.StressConstant / GetRateFactor(pointNumber, out var fluidDensityFactor);
            CalcStiffness(pointNumber, fluidDensityFactor,
                out var gPrimeApparent,
                out var gDoublePrimeApparent,
                out var compliance,
                out var omega,
                out var valid);

            // An invalid point leaves the output at 0, which CalcOscillatoryStress then multiplies
            // into a zero stress.
            gStarApparent = 0;
            if (valid)
            {
                // With compliance zeroed, both denominators are 1 and the two parts reduce to S″·k
                // and S′·k. The magnitude is therefore |k|·√(S′² + S″²); for example, S′ = 3, S″ =
                // 4 and k = 1 give 5.
                compliance = 0;
                var preResultReal =
                    gDoublePrimeApparent * stressConstant /
                    ((1 - compliance * gPrimeApparent) * (1 - compliance * gPrimeApparent) + compliance * gDoublePrimeApparent * (compliance * gDoublePrimeApparent));
                var preResultImaginary = (gPrimeApparent * (1 - compliance * gPrimeApparent) - gDoublePrimeApparent * compliance * gDoublePrimeApparent) /
                         ((1 - compliance * gPrimeApparent) * (1 - compliance * gPrimeApparent) + compliance * gDoublePrimeApparent * (compliance * gDoublePrimeApparent)) *
                         stressConstant;
                gStarApparent = Math.Sqrt(preResultReal * preResultReal + preResultImaginary * preResultImaginary);
            }
            
            return valid;
        }
        
        /// <summary>
        /// Ratio of the second harmonic to the fundamental amplitude. IsLinear switches both
        /// columns from torque to force together. Example: harmonic 0.02 over fundamental 1 gives
        /// 0.02, and a zero fundamental gives an infinite or NaN value.
        /// </summary>
        private void CalcOscTorque2Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce2 : RheologyVariableConstants.OscillatoryTorque2, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        /// <summary>
        /// Same pattern as CalcOscTorque2Ratio, using the third harmonic columns.
        /// </summary>
        private void CalcOscTorque3Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce3 : RheologyVariableConstants.OscillatoryTorque3, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        private void CalcOscTorque4Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce4 : RheologyVariableConstants.OscillatoryTorque4, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        /// <summary>
        /// Same pattern with the fifth harmonic columns; the numerator and denominator still switch
        /// together on IsLinear.
        /// </summary>
        private void CalcOscTorque5Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce5 : RheologyVariableConstants.OscillatoryTorque5, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        private void CalcOscTorque6Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce6 : RheologyVariableConstants.OscillatoryTorque6, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        private void CalcOscTorque7Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce7 : RheologyVariableConstants.OscillatoryTorque7, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        private void CalcOscTorque8Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce8 : RheologyVariableConstants.OscillatoryTorque8, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }

        /// <summary>
        /// Same pattern with the ninth harmonic columns.
        /// </summary>
        private void CalcOscTorque9Ratio(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce : VariableConstants.OscillatoryTorque, pointNumber);

            var oscTorque = (double)Matrix.GetDouble(
                IsLinear ? RheologyVariableConstants.OscForce9 : RheologyVariableConstants.OscillatoryTorque9, pointNumber);

            RegisterResult(variableIndex, pointNumber, oscTorque / oscillatoryTorque);
        }
        
        /// <summary>
        /// Interfacial modulus is interfacial shear stress over strain, the reciprocal of
        /// CalcComplianceInterfacial.
        /// </summary>
        private void CalcModulus(int variableIndex, int pointNumber)
        {
            var shearStress = (double)Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            var strain = (double)Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            RegisterResult(variableIndex, pointNumber, shearStress / strain);
        }

        /// <summary>
        /// Magnitude of the interfacial G′ and G″ columns; for example, 3 and 4 give 5.
        /// </summary>
        private void CalcGStar(int variableIndex, int pointNumber)
        {
            var GPrime = (double)Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            var GDoublePrime = (double)Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);

            RegisterResult(variableIndex, pointNumber, Math.Sqrt(GPrime*GPrime + GDoublePrime * GDoublePrime));
        }

        /// <summary>
        /// Splits J* by the phase angle δ, which Math.Cos needs in radians.
        /// </summary>
        private void CalcJPrime(int variableIndex, int pointNumber)
        {
            var jStar = (double)Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
            var delta = (double)Matrix.GetDouble(VariableConstants.Delta, pointNumber);

            RegisterResult(variableIndex, pointNumber, jStar * Math.Cos(delta));
        }

        /// <summary>
        /// Out-of-phase part of J*, using the same δ column as CalcJPrime.
        /// </summary>
        private void CalcJDoublePrime(int variableIndex, int pointNumber)
        {
            var jStar = (double)Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
            var delta = (double)Matrix.GetDouble(VariableConstants.Delta, pointNumber);

            RegisterResult(variableIndex, pointNumber, jStar * Math.Sin(delta));
        }

        /// <summary>
        /// J* is the reciprocal of interfacial G*, so a zero G* gives infinity.
        /// </summary>
        private void CalcJStar(int variableIndex, int pointNumber)
        {
            var gStar = (double)Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

            RegisterResult(variableIndex, pointNumber, 1 / gStar);
        }

        /// <summary>
        /// Divides interfacial shear stress by the general ShearRate column, so a zero rate gives
        /// an infinite or NaN value.
        /// </summary>
        private void CalcViscosity(int variableIndex, int pointNumber)
        {
            var shearRate = (double)Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            var shearStress = (double)Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);

            RegisterResult(variableIndex, pointNumber, shearStress / shearRate);
        }

        /// <summary>
        /// η′ comes from the loss modulus G″ divided by ω, not from G′.
        /// </summary>
        private void CalcEtaPrime(int variableIndex, int pointNumber)
        {
            var gDoublePrime = (double)Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
            var omega = (double)Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

            RegisterResult(variableIndex, pointNumber, gDoublePrime / omega);
        }

        /// <summary>
        /// η″ comes from the storage modulus G′ divided by ω.
        /// </summary>
        private void CalcEtaDoublePrime(int variableIndex, int pointNumber)
        {
            var gPrime = (double)Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            var omega = (double)Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

            RegisterResult(variableIndex, pointNumber, gPrime / omega);
        }

        /// <summary>
        /// Magnitude of η′ and η″ read back from their interfacial columns, so both must already be
        /// computed for the point.
        /// </summary>
        private void CalcEtaStar(int variableIndex, int pointNumber)
        {
            var etaPrime = (double)Matrix.GetDouble(RheologyVariableConstants.EtaPrimeInterfacial, pointNumber);
            var etaDoublePrime = (double)Matrix.GetDouble(RheologyVariableConstants.EtaDoublePrimeInterfacial, pointNumber);

            RegisterResult(variableIndex, pointNumber, Math.Sqrt(etaPrime * etaPrime + etaDoublePrime * etaDoublePrime));
        }

        /// <summary>
        /// Reciprocal of CalcModulus: strain over interfacial shear stress.
        /// </summary>
        private void CalcComplianceInterfacial(int variableIndex, int pointNumber)
        {
            var shearStress = (double)Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
            var strain = (double)Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            RegisterResult(variableIndex, pointNumber, strain / shearStress);
        }

        /// <summary>
        /// tan δ = G″/G′; a zero G′ gives an infinite or NaN value.
        /// </summary>
        private void CalcTanDelta(int variableIndex, int pointNumber)
        {
            var gPrime = (double)Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
            var gDoublePrime = (double)Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);

            RegisterResult(variableIndex, pointNumber, gDoublePrime / gPrime);
        }
    }
}
