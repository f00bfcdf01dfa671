/*
 * Turns raw ARES-G3 measurement columns into per-point result values: phase angle, complex
 * viscosity, stress, strain, compliance, harmonic ratios and phases, and decoded instrument status
 * fields. Each method reads columns for one point from base.Matrix, combines them with the shared
 * geometry constants, sample density and flags such as isShearSandwich, isInterfacial, isAxial and
 * IsLinear, and passes the result to RegisterResult under the caller's variableIndex. Several
 * methods read derived columns such as OscillatoryStrain, OscillatoryStress, Strain and
 * ShearStress, so those columns must already hold values for the point before those methods run.
 * Shear-sandwich geometries are sent to the extensional counterparts instead of the shear
 * formulas.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
	{
		/// <summary>
		/// Registers the phase angle δ for one point as the stress-signal phase minus the
		/// strain-signal phase, wrapped into the window [-π/2, 3π/2). Rotational data uses the
		/// torque and displacement phases, with an optional fluid-inertia correction. Linear data
		/// uses the oscillatory force and axial displacement phases, with no correction.
		/// </summary>
		private void CalcDelta(int variableIndex, int pointNumber)
		{
			// Rotational branch. Here the fluid-inertia correction can apply, because it depends
			// on sample density and the geometry gap.
			if (!base.IsLinear)
			{
				double displacementPhase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
				double torquePhase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);
				double rawDelta = torquePhase - displacementPhase;
				double inertiaCorrection = 0.0;
				// The correction is only considered when the geometry asks for it, a positive
				// density is known, and the fluid density correction has not already been applied
				// elsewhere; otherwise inertiaCorrection stays 0 and δ is the plain phase
				// difference.
				if (geometry.FluidInertiaCorrectionRequired && ((RheologySample)sample).SampleDensity > 0.0 && !base.FluidDensityCorrectionApplied)
				{
					double oscillatoryStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
					double oscillatoryStress = (!isInterfacial) ? base.Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryStressInterfacial, pointNumber);
					// A zero strain makes this modulus infinite or NaN under double arithmetic. A
					// negative modulus makes the square root below NaN, which fails the 0.1 test
					// and leaves the correction at 0.
					double modulus = oscillatoryStress / oscillatoryStrain;
					double angularFrequency = base.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
					double gapFactor = geometry.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, base.Matrix.GetDouble(VariableConstants.Gap, pointNumber));
					// Dimensionless inertia parameter x = sqrt(density / modulus) · ω · gap
					// factor. Only values above 0.1 trigger a correction, so small-gap, stiff or
					// slow measurements are left unchanged.
					double inertiaParameter = Math.Sqrt(((RheologySample)sample).SampleDensity / modulus) * angularFrequency * gapFactor;
					if (inertiaParameter > 0.1)
					{
						double quarterPi = Math.PI / 4.0;
						// correction = -π/4 + atan(tanh(x·sin π/4) / tan(x·cos π/4)). For example,
						// x = 1 gives tanh(0.707) ≈ 0.609 and tan(0.707) ≈ 0.855, so atan(0.712) ≈
						// 0.619 and the correction ≈ -0.167 rad. The reported δ is therefore
						// raised by about 0.167 rad.
						inertiaCorrection = ((inertiaParameter != 0.0 && !double.IsNaN(inertiaParameter)) ? (-1.0 * quarterPi + Math.Atan(Math.Tanh(inertiaParameter * Math.Sin(quarterPi)) / Math.Tan(inertiaParameter * Math.Cos(quarterPi)))) : 0.0);
					}
				}
				double delta = rawDelta - inertiaCorrection;
				// Wrapping: each pass removes or adds a full turn. For example, δ = 5.0 ≥ 3π/2
				// (4.712) becomes 5.0 − 6.283 = −1.283, which is not below −π/2 and is kept. δ =
				// −2.0 becomes 4.283. Values of 100 or more skip the downward loop and values of
				// −100 or less skip the upward loop, which bounds the number of passes. NaN fails
				// every comparison and passes through unchanged.
				if (delta < 100.0)
				{
					while (delta >= 3.0 * Math.PI / 2.0)
					{
						delta -= 2.0 * Math.PI;
					}
				}
				if (delta > -100.0)
				{
					while (delta < -1.0 * Math.PI / 2.0)
					{
						delta += 2.0 * Math.PI;
					}
				}
				RegisterResult(variableIndex, pointNumber, delta);
			}
			else
			{
				// Linear (axial) branch. It uses the same wrapping as above, applied to
				// oscillatory force phase minus axial displacement phase.
				double axialPhase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);
				double forcePhase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber);
				double delta = forcePhase - axialPhase;
				if (delta < 100.0)
				{
					while (delta >= 3.0 * Math.PI / 2.0)
					{
						delta -= 2.0 * Math.PI;
					}
				}
				if (delta > -100.0)
				{
					while (delta < -1.0 * Math.PI / 2.0)
					{
						delta += 2.0 * Math.PI;
					}
				}
				RegisterResult(variableIndex, pointNumber, delta);
			}
		}

		/// <summary>
		/// Registers complex viscosity |η*| = (stress / strain) / ω, divided by an inertia factor
		/// that stays 1 unless the same density and gap conditions as the phase correction in
		/// CalcDelta hold and x exceeds 0.1.
		/// </summary>
		private void CalcEtaStar(int variableIndex, int pointNumber)
		{
			double oscillatoryStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double oscillatoryStress = ((!isInterfacial) ? base.Matrix.GetDouble(VariableConstants.OscillatoryStress, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryStressInterfacial, pointNumber));
			double modulus = oscillatoryStress / oscillatoryStrain;
			double angularFrequency = base.Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			double inertiaFactor = 1.0;
			if (geometry.FluidInertiaCorrectionRequired && ((RheologySample)sample).SampleDensity > 0.0 && !base.FluidDensityCorrectionApplied)
			{
				double gapFactor = geometry.GetFactor(RheologyScalarIds.Gap, RheologyScalarIds.Gap, base.Matrix.GetDouble(VariableConstants.Gap, pointNumber));
				double inertiaParameter = Math.Sqrt(((RheologySample)sample).SampleDensity / modulus) * angularFrequency * gapFactor;
				if (inertiaParameter > 0.1)
				{
					double quarterPi = Math.PI / 4.0;
					// Dividing by gapFactor here and multiplying by it again in the formula
					// cancels out. Since sin π/4 = cos π/4, both terms equal x/√2 and their
					// squared ratio is 1.
					double sinTerm = inertiaParameter * Math.Sin(quarterPi) / gapFactor;
					double cosTerm = inertiaParameter * Math.Cos(quarterPi) / gapFactor;
					// With y = x/√2, factor = y · sqrt(4 / (cosh 2y − cos 2y)). This tends to 1 as
					// x approaches 0. For x = 1: cosh 1.414 ≈ 2.178 and cos 1.414 ≈ 0.156, so
					// factor ≈ 0.707 · sqrt(4 / 2.022) ≈ 0.995, and |η*| rises by about 0.5%.
					inertiaFactor = ((!(sinTerm == 0.0) && !(cosTerm == 0.0)) ? (cosTerm * gapFactor * Math.Sqrt(2.0 * (sinTerm * sinTerm / (cosTerm * cosTerm) + 1.0) / (Math.Cosh(2.0 * sinTerm * gapFactor) - Math.Cos(2.0 * cosTerm * gapFactor)))) : 1.0);
				}
			}
			RegisterResult(variableIndex, pointNumber, modulus / angularFrequency / inertiaFactor);
		}

		/// <summary>
		/// Oscillatory strain amplitude is oscillatory displacement times the per-point
		/// StrainConstant column. Shear-sandwich geometries use the extensional calculation
		/// instead.
		/// </summary>
		private void CalcOscillatoryStrain(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalOscillatoryStrain(variableIndex, pointNumber);
				return;
			}
			double value = base.Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber) * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Same as CalcOscillatoryStrain but from the commanded displacement, so measured and
		/// commanded strain share one scaling.
		/// </summary>
		private void CalcOscillatoryStrainCommanded(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalOscillatoryStrainCommanded(variableIndex, pointNumber);
				return;
			}
			double value = base.Matrix.GetDouble(VariableConstants.OscillatoryDisplacementCommanded, pointNumber) * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Oscillatory stress amplitude is oscillatory torque times the geometry's fixed
		/// StressConstant. Unlike strain, it does not use a per-point column.
		/// </summary>
		private void CalcOscillatoryStress(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalOscillatoryStress(variableIndex, pointNumber);
				return;
			}
			double value = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber) * geometry.StressConstant;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Steady shear stress is torque × StressConstant, with a sign flip under the same flow and
		/// ramp-type condition that makes CalcShearRate take the absolute velocity.
		/// </summary>
		private void CalcShearStress(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalStress(variableIndex, pointNumber);
				return;
			}
			double torque = base.Matrix.GetDouble(VariableConstants.Torque, pointNumber);
			double stressConstant = geometry.StressConstant;
			// The flip happens only for Flow procedures whose RampType is not 1, 9 or 2 and whose
			// measured velocity is negative. For example, torque 2 with velocity −3 registers −2 ×
			// StressConstant.
			bool reversed = ProcedureType == ProcedureType.Flow && RampType != 1 && RampType != 9 && RampType != 2 && base.Matrix.GetDouble(VariableConstants.Velocity, pointNumber) < 0.0;
			double value = stressConstant * (reversed ? -1.0 : 1.0) * torque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Shear rate is velocity × StrainConstant. For Flow procedures outside ramp types 1, 9 and
		/// 2 the velocity is made absolute first, so a velocity of −3 and one of 3 give the same
		/// rate.
		/// </summary>
		private void CalcShearRate(int variableIndex, int pointNumber)
		{
			double velocity = base.Matrix.GetDouble(VariableConstants.Velocity, pointNumber);
			if (ProcedureType == ProcedureType.Flow && RampType != 1 && RampType != 9 && RampType != 2)
			{
				velocity = Math.Abs(velocity);
			}
			double value = velocity * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Commanded stress uses the commanded torque but decides the sign flip from the measured
		/// Velocity column, as CalcShearStress does.
		/// </summary>
		private void CalcShearStressCommanded(int variableIndex, int pointNumber)
		{
			double torque = base.Matrix.GetDouble(VariableConstants.TorqueCommanded, pointNumber);
			double stressConstant = geometry.StressConstant;
			bool reversed = ProcedureType == ProcedureType.Flow && RampType != 1 && RampType != 9 && RampType != 2 && base.Matrix.GetDouble(VariableConstants.Velocity, pointNumber) < 0.0;
			double value = stressConstant * (reversed ? -1.0 : 1.0) * torque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Commanded shear rate applies the same absolute-value rule as CalcShearRate, using the
		/// commanded velocity column.
		/// </summary>
		private void CalcShearRateCommanded(int variableIndex, int pointNumber)
		{
			double velocity = base.Matrix.GetDouble(VariableConstants.VelocityCommanded, pointNumber);
			if (ProcedureType == ProcedureType.Flow && RampType != 1 && RampType != 9 && RampType != 2)
			{
				velocity = Math.Abs(velocity);
			}
			double value = velocity * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Axial normal stress always uses LinearStressConstant, regardless of the isAxial flag
		/// that CalcNormalStress checks.
		/// </summary>
		private void CalcAxialNormalStress(int variableIndex, int pointNumber)
		{
			double normalForce = base.Matrix.GetDouble(VariableConstants.NormalForce, pointNumber);
			double linearStressConstant = geometry.LinearStressConstant;
			double value = normalForce * linearStressConstant;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcNormalStress(int variableIndex, int pointNumber)
		{
			double normalForce = base.Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);
			// Axial setups scale steady normal force by the linear stress constant. Other setups
			// use the geometry's normal force factor.
			double factor = (isAxial ? geometry.LinearStressConstant : geometry.NormalForceFactor);
			double value = normalForce * factor;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Oscillatory normal stress amplitude scales the dynamic normal force magnitude by the
		/// normal force factor only.
		/// </summary>
		private void CalcOscillatoryNormalStress(int variableIndex, int pointNumber)
		{
			double normalForce = base.Matrix.GetDouble(VariableConstants.DynNormalMagDat, pointNumber);
			double normalForceFactor = geometry.NormalForceFactor;
			double value = normalForce * normalForceFactor;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Steady strain is displacement × StrainConstant. Shear-sandwich geometries use the
		/// extensional strain instead.
		/// </summary>
		private void CalcStrain(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalStrain(variableIndex, pointNumber);
				return;
			}
			double value = base.Matrix.GetDouble(VariableConstants.Displacement, pointNumber) * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcStrainZone(int variableIndex, int pointNumber)
		{
			if (isShearSandwich)
			{
				CalcExtensionalStrainZone(variableIndex, pointNumber);
				return;
			}
			// Zone strain is measured from the displacement stored as DisplacementAtStart in the
			// zone's main scalar bucket, or from 0 when that scalar is absent. For example,
			// displacement 0.05, start 0.02 and StrainConstant 10 give (0.05 − 0.02) × 10 = 0.3.
			double startDisplacement = (((IHasScalars)base.Matrix.Zone).ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart) ? ((SuperValue)((IHasScalars)base.Matrix.Zone).ScalarPool.MainBucket[ScalarIds.DisplacementAtStart]).GetDouble() : 0.0);
			double strain = (base.Matrix.GetDouble(VariableConstants.Displacement, pointNumber) - startDisplacement) * base.Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			RegisterResult(variableIndex, pointNumber, strain);
		}

		/// <summary>
		/// Interfacial compliance is strain divided by interfacial shear stress, reading both from
		/// columns already in the matrix.
		/// </summary>
		private void CalcComplianceInterfacial(int variableIndex, int pointNumber)
		{
			double stress = base.Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
			double strain = base.Matrix.GetDouble(VariableConstants.Strain, pointNumber);
			double value = strain / stress;
			RegisterResult(variableIndex, pointNumber, value);
		}

		public override void CalcCompliance(int variableIndex, int pointNumber)
		{
			// Plain creep compliance J = strain / stress is only reported when no recovery scalars
			// exist. Otherwise NaN is registered, so this and CalcRecoverableCompliance never both
			// give a number for the same data.
			if (!base.RecoveryScalarsPresent)
			{
				double stress = base.Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
				double strain = base.Matrix.GetDouble(VariableConstants.Strain, pointNumber);
				double value = strain / stress;
				RegisterResult(variableIndex, pointNumber, value);
			}
			else
			{
				RegisterResult(variableIndex, pointNumber, double.NaN);
			}
		}

		private void CalcRecoverableCompliance(int variableIndex, int pointNumber)
		{
			// Recoverable compliance divides recoverable strain by the single RecoveryStress value
			// rather than a per-point stress. It reports NaN when recovery scalars are missing.
			if (base.RecoveryScalarsPresent)
			{
				double recoveryStress = base.RecoveryStress;
				double recoverableStrain = base.Matrix.GetDouble(VariableConstants.RecoverableStrain, pointNumber);
				double value = recoverableStrain / recoveryStress;
				RegisterResult(variableIndex, pointNumber, value);
			}
			else
			{
				RegisterResult(variableIndex, pointNumber, double.NaN);
			}
		}

		/// <summary>
		/// Extensional counterpart of CalcRecoverableCompliance. It has no RecoveryScalarsPresent
		/// check, so it always divides by base.RecoveryStress.
		/// </summary>
		private void CalcRecoverableExtensionalCompliance(int variableIndex, int pointNumber)
		{
			double recoveryStress = base.RecoveryStress;
			double recoverableStrain = base.Matrix.GetDouble(VariableConstants.RecoverableExtensionalStrain, pointNumber);
			double value = recoverableStrain / recoveryStress;
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Recoverable strain is the strain reached at recovery minus the current strain. For
		/// example, RecoveryStrain 0.5 with current strain 0.2 gives 0.3.
		/// </summary>
		private void CalcRecoverableStrain(int variableIndex, int pointNumber)
		{
			double value = base.RecoveryStrain - base.Matrix.GetDouble(VariableConstants.Strain, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcRecoverableExtensionalStrain(int variableIndex, int pointNumber)
		{
			double value = base.RecoveryStrain - base.Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Euclidean magnitude of two components. For example, 3 and 4 give 5.
		/// </summary>
		private double CalcHypoteneuse(double s1, double s2)
		{
			return Math.Sqrt(s1 * s1 + s2 * s2);
		}

		private double GetCompliance()
		{
			return geometry.Compliance;
		}

		/// <summary>
		/// Formats the status bit word as uppercase hex with a 0x prefix. For example, 255 becomes
		/// "0xFF"; a negative int prints its 32-bit two's-complement form, so −1 becomes
		/// "0xFFFFFFFF".
		/// </summary>
		private void CalcAresG3InstrumentStatusText(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			string value = $"0x{statusBits:X}";
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcBitflags2DataText(int variableIndex, int pointNumber)
		{
			int flags = base.Matrix.GetInt(TartVariableConstants.Bitflags2Data, pointNumber);
			string value = $"0x{flags:X}";
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Torque transducer state comes from two status bits. If bit 0 is clear the result is Off
		/// regardless of other bits; otherwise bit 4 selects FRT and its absence selects Spring.
		/// For example, 0x11 gives FRT and 0x01 gives Spring.
		/// </summary>
		private void CalcAresG2TorqueTransducerText(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			string value;
			if ((statusBits & 1) == 0)
			{
				value = Resources.TransducerOff;
			}
			else if ((statusBits & 0x10) != 0)
			{
				value = Resources.TransducerFRT;
			}
			else
			{
				value = Resources.TransducerSpring;
			}
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Returns 0 when the Bitflags2Data column is absent, so datasets without it still get a
		/// value for every point.
		/// </summary>
		private void CalcAresG2GasType(int variableIndex, int pointNumber)
		{
			if (!base.Matrix.ContainsVariable(TartVariableConstants.Bitflags2Data))
			{
				RegisterResult(variableIndex, pointNumber, 0);
				return;
			}
			int flags = base.Matrix.GetInt(TartVariableConstants.Bitflags2Data, pointNumber);
			// Mask 0x3E000 keeps bits 13–17, and the shift turns them into a code from 0 to 31.
			// Codes 2–6 map to 1–5 and every other code maps to 0. For example, flags 0x6000 give
			// code 3 and result 2.
			int gasCode = (flags & 0x3E000) >> 13;
			int value;
			if (gasCode == 2)
			{
				value = 1;
			}
			else if (gasCode == 3)
			{
				value = 2;
			}
			else if (gasCode == 4)
			{
				value = 3;
			}
			else if (gasCode == 5)
			{
				value = 4;
			}
			else if (gasCode == 6)
			{
				value = 5;
			}
			else
			{
				value = 0;
			}
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcSteadyAveragingDirections(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			// The int is widened to long with sign extension, so the test is true exactly when bit
			// 31 is set, which means the int is negative. For example, int.MinValue gives 2 and
			// 0x7FFFFFFF gives 1.
			int value = (((statusBits & 0x80000000L) == 0x80000000L) ? 2 : 1);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Same Off/FRT/Spring decoding as the torque transducer, but using bit 1 for on/off and
		/// bit 5 for FRT.
		/// </summary>
		private void CalcAresG2NormalTransducerText(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			string value;
			if ((statusBits & 2) == 0)
			{
				value = Resources.TransducerOff;
			}
			else if ((statusBits & 0x20) != 0)
			{
				value = Resources.TransducerFRT;
			}
			else
			{
				value = Resources.TransducerSpring;
			}
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcAresG2TransducerRange(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			// Keeps bits 2–3 as a value from 0 to 3. For example, status 0xC gives 3 and 0x4 gives
			// 1.
			int value = (statusBits & 0xC) >> 2;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcAresG2ADGainInd(int variableIndex, int pointNumber)
		{
			int statusBits = base.Matrix.GetInt(TartVariableConstants.AresG2InstrumentStatusBits, pointNumber);
			// Keeps bits 10–13 as a value from 0 to 15. For example, status 0x1400 gives 5.
			int value = (statusBits & 0x3C00) >> 10;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcAresG2ADDispGainInd(int variableIndex, int pointNumber)
		{
			int flags = base.Matrix.GetInt(TartVariableConstants.Bitflags2Data, pointNumber);
			// The low four bits of the second flag word give a value from 0 to 15, read without
			// checking that the column exists, unlike CalcAresG2GasType.
			int value = flags & 0xF;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcFatigueCycles(int variableIndex, int pointNumber)
		{
			double frequency = base.Matrix.GetDouble(VariableConstants.Frequency, pointNumber);
			double zoneTime = base.Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber);
			// Cycle count is frequency × zone time, truncated toward zero by the int cast. For
			// example, 10 Hz over 2.55 s gives 25.5, registered as 25.
			int value = (int)(frequency * zoneTime);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Ratio of the second-harmonic torque amplitude to the fundamental. A zero fundamental
		/// yields infinity or NaN. The methods for harmonics 3 to 9 below differ only in the
		/// harmonic column they read.
		/// </summary>
		private void CalcOscTorque2Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque3Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque3, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque4Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque4, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque5Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque5, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque6Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque6, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque7Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque7, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque8Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque8, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcOscTorque9Ratio(int variableIndex, int pointNumber)
		{
			double fundamentalTorque = base.Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			double harmonicTorque = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque9, pointNumber);
			double value = harmonicTorque / fundamentalTorque;
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle2(int variableIndex, int pointNumber)
		{
			// Linear data takes phases from the oscillatory force columns and rotational data from
			// the torque columns. The same choice is made for the harmonic phase in every
			// harmonic-angle method.
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce2, pointNumber));
			// Even harmonics use φn − n·φ1 before base.Reduce, which removes the phase the n-th
			// harmonic inherits from the fundamental's time shift.
			double value = base.Reduce(harmonicPhase - 2.0 * fundamentalPhase);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle3(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce3, pointNumber));
			// Odd harmonics shift each phase by π/2 before scaling. This equals φn − n·φ1 plus a
			// constant: −π for n = 3 and 7, −2π for n = 5 and −4π for n = 9. For example, φ1 = 0.1
			// and φ3 = 0.5 give 2.071 − 5.012 = −2.942 before Reduce.
			double value = base.Reduce(harmonicPhase + Math.PI / 2.0 - 3.0 * (fundamentalPhase + Math.PI / 2.0));
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle4(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce4, pointNumber));
			double value = base.Reduce(harmonicPhase - 4.0 * fundamentalPhase);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle5(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce5, pointNumber));
			double value = base.Reduce(harmonicPhase + Math.PI / 2.0 - 5.0 * (fundamentalPhase + Math.PI / 2.0));
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle6(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce6, pointNumber));
			double value = base.Reduce(harmonicPhase - 6.0 * fundamentalPhase);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle7(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce7, pointNumber));
			double value = base.Reduce(harmonicPhase + Math.PI / 2.0 - 7.0 * (fundamentalPhase + Math.PI / 2.0));
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle8(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce8, pointNumber));
			double value = base.Reduce(harmonicPhase - 8.0 * fundamentalPhase);
			RegisterResult(variableIndex, pointNumber, value);
		}

		private void CalcHarmonicPhaseAngle9(int variableIndex, int pointNumber)
		{
			double fundamentalPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce, pointNumber));
			double harmonicPhase = ((!base.IsLinear) ? base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9, pointNumber) : base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce9, pointNumber));
			double value = base.Reduce(harmonicPhase + Math.PI / 2.0 - 9.0 * (fundamentalPhase + Math.PI / 2.0));
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Second-harmonic storage modulus: |σ2 / γ0| · cos(φT2 − 2·φD), where σ2 is the
		/// second-harmonic torque times StressConstant and the phase is measured against twice the
		/// fundamental displacement phase.
		/// </summary>
		private void CalcGPrime2(int variableIndex, int pointNumber)
		{
			double harmonicStress = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber) * geometry.StressConstant;
			double oscillatoryStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double phase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) - 2.0 * base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			double value = Math.Abs(harmonicStress / oscillatoryStrain) * Math.Cos(phase);
			RegisterResult(variableIndex, pointNumber, value);
		}

		/// <summary>
		/// Loss counterpart of CalcGPrime2. It uses the same magnitude and phase difference but
		/// takes the sine, so the two values are the in-phase and quadrature parts of one
		/// second-harmonic modulus.
		/// </summary>
		private void CalcGDoublePrime2(int variableIndex, int pointNumber)
		{
			double harmonicStress = base.Matrix.GetDouble(RheologyVariableConstants.OscillatoryTorque2, pointNumber) * geometry.StressConstant;
			double oscillatoryStrain = base.Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double phase = base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) - 2.0 * base.Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			double value = Math.Abs(harmonicStress / oscillatoryStrain) * Math.Sin(phase);
			RegisterResult(variableIndex, pointNumber, value);
		}
	}
}
