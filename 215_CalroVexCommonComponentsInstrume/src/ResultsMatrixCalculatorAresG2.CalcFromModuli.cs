/*
 * Reverses derived rheology results into the raw signals they came from, one data point at a time,
 * writing each rebuilt value into a Matrix column. Most methods read a single input value from
 * InputValue, combine it with other columns already stored for the same pointNumber (strain,
 * strain constant, phases, angular frequency, delta), and write the result with
 * ActivateColumn.UnActivateColumn and the FromExperiment flag. Modulus, compliance and viscosity
 * inputs are first turned into a G'/G'' pair and passed to CalcFromOscillatory, which rebuilds the
 * raw torque phase and amplitude. Because the methods read columns for the same point, those
 * columns must be filled before these run, or the stored values feed straight into the results.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Flee.PublicTypes;
using CalroVex.AresLink.TartDBWrapper;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
	{
		#region Harmonics

		/// <summary>
		/// Rebuilds the eighth-harmonic raw torque phase as the input angle plus eight times the
		/// fundamental raw torque phase. For example, an input of 0.1 rad with a raw phase of 0.2
		/// rad gives 0.1 + 1.6 = 1.7 rad.
		/// </summary>
		private void CalcFromHarmonicPhaseAngle8(int pointNumber)
		{
			double harmonicPhaseAngle8 = InputValue.GetDouble();
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque,  pointNumber);

			double delta = harmonicPhaseAngle8 + 8.0 * (rawPhaseTorque);

			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque8, pointNumber, delta, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Rebuilds the ninth-harmonic raw torque phase with a quarter-turn shift inside and
		/// outside the multiple. For example, an input of 0.1 rad with a raw phase of 0 gives 0.1 +
		/// 9·π/2 − π/2 = 0.1 + 4π.
		/// </summary>
		private void CalcFromHarmonicPhaseAngle9(int pointNumber)
		{
			double harmonicPhaseAngle9 = InputValue.GetDouble();
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque,  pointNumber);

			double delta = harmonicPhaseAngle9 + 9.0 * (rawPhaseTorque + Math.PI / 2.0) - Math.PI / 2.0;

			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque9, pointNumber, delta, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		
		/// <summary>
		/// Rebuilds the second-harmonic torque amplitude from the in-phase modulus. The phase is
		/// the harmonic's raw torque phase minus twice the displacement phase, and torque =
		/// G'·strain / cos(phase) / StressConstant. For example, G' = 100, strain = 0.01 and phase
		/// 0 give 1 / StressConstant. A phase at ±π/2 makes the cosine near zero, so the double
		/// result grows without bound instead of throwing.
		/// </summary>
		private void CalcFromGPrime2(int pointNumber)
		{
			double harmonicGPrime2 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2,  pointNumber) - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime2 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Same as the G' case for harmonic 2, but divides by the sine of the relative phase
		/// because G'' is the out-of-phase part. A relative phase of 0 gives sin = 0, which yields
		/// an infinite or NaN torque rather than an exception.
		/// </summary>
		private void CalcFromGDoublePrime2(int pointNumber)
		{
			double harmonicGDoublePrime2 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2,  pointNumber) - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime2 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 3 form of the G' reconstruction: the displacement phase is multiplied by the
		/// harmonic number, 3, before it is subtracted.
		/// </summary>
		private void CalcFromGPrime3(int pointNumber)
		{
			double harmonicGPrime3 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3,  pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime3 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 3 form of the G'' reconstruction, dividing by the sine of the third-harmonic
		/// relative phase.
		/// </summary>
		private void CalcFromGDoublePrime3(int pointNumber)
		{
			double harmonicGDoublePrime3 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3,  pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime3 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 4 form of the G' reconstruction, writing OscillatoryTorque4.
		/// </summary>
		private void CalcFromGPrime4(int pointNumber)
		{
			double harmonicGPrime4 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4,  pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime4 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 4 form of the G'' reconstruction, writing the same OscillatoryTorque4 column as
		/// the G' form, so whichever runs later for a point decides the stored value.
		/// </summary>
		private void CalcFromGDoublePrime4(int pointNumber)
		{
			double harmonicGDoublePrime4 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4,  pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime4 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 5 form of the G' reconstruction; the phase offset is 5 times the displacement
		/// phase.
		/// </summary>
		private void CalcFromGPrime5(int pointNumber)
		{
			double harmonicGPrime5 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5,  pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime5 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 5 form of the G'' reconstruction using the sine of the relative phase.
		/// </summary>
		private void CalcFromGDoublePrime5(int pointNumber)
		{
			double harmonicGDoublePrime5 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5,  pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime5 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 6 form of the G' reconstruction, writing OscillatoryTorque6.
		/// </summary>
		private void CalcFromGPrime6(int pointNumber)
		{
			double harmonicGPrime6 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6,  pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime6 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 6 form of the G'' reconstruction, sharing the OscillatoryTorque6 output with
		/// the G' form.
		/// </summary>
		private void CalcFromGDoublePrime6(int pointNumber)
		{
			double harmonicGDoublePrime6 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6,  pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime6 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 7 form of the G' reconstruction; the phase offset is 7 times the displacement
		/// phase.
		/// </summary>
		private void CalcFromGPrime7(int pointNumber)
		{
			double harmonicGPrime7 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7,  pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime7 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 7 form of the G'' reconstruction using the sine of the relative phase.
		/// </summary>
		private void CalcFromGDoublePrime7(int pointNumber)
		{
			double harmonicGDoublePrime7 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7,  pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime7 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 8 form of the G' reconstruction. It reads RawPhaseTorque8, which
		/// CalcFromHarmonicPhaseAngle8 writes, so that value must already be set for the point.
		/// </summary>
		private void CalcFromGPrime8(int pointNumber)
		{
			double harmonicGPrime8 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8,  pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime8 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 8 form of the G'' reconstruction, also depending on RawPhaseTorque8 being
		/// stored first.
		/// </summary>
		private void CalcFromGDoublePrime8(int pointNumber)
		{
			double harmonicGDoublePrime8 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8,  pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime8 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Harmonic 9 form of the G' reconstruction. It depends on RawPhaseTorque9, which
		/// CalcFromHarmonicPhaseAngle9 produces.
		/// </summary>
		private void CalcFromGPrime9(int pointNumber)
		{
			double harmonicGPrime9 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9,  pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGPrime9 * oscStrain / Math.Cos(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		/// <summary>
		/// Harmonic 9 form of the G'' reconstruction, sharing the OscillatoryTorque9 output with
		/// the G' form.
		/// </summary>
		private void CalcFromGDoublePrime9(int pointNumber)
		{
			double harmonicGDoublePrime9 = InputValue.GetDouble();
			double oscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double rawPhaseTorque = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9,  pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);

			double oscTorque = harmonicGDoublePrime9 * oscStrain / Math.Sin(rawPhaseTorque) / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber, oscTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}


		#endregion

		/// <summary>
		/// Turns a time measured within the zone into absolute TimeSeconds by adding the zone's
		/// RunTimeAtStart scalar. If the zone's main bucket lacks that scalar, the offset is 0 and
		/// the input is stored unchanged.
		/// </summary>
		private void CalcFromZoneTime(int pointNumber)
		{
			double zoneTime = InputValue.GetDouble();

			double startTime = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ?
			  ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]).GetDouble() : 0;

			Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, zoneTime + startTime, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		private void CalcFromExperimentTime(int pointNumber)
		{
			double zoneTime = InputValue.GetDouble();
			// Same offset rule as the zone case, but the RunTimeAtStart scalar comes from the
			// file's scalar pool rather than the zone's.
			double startTime = Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ?
			  ((SuperValue)Matrix.File.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart]).GetDouble() : 0;

			Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, zoneTime + startTime, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Shared back-calculation for oscillatory moduli. A NaN argument means "not supplied", and
		/// the stored G' or G'' column is used instead; the interfacial column is chosen when
		/// isInterfacial is set. The phase angle of G'' over G' and the modulus magnitude give the
		/// raw torque phase and torque amplitude.
		/// </summary>
		protected override void CalcFromOscillatory(int pointNumber, double gDoublePrime, double gPrime)
		{
			if (double.IsNaN(gDoublePrime))
				gDoublePrime = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime, pointNumber);
			if (double.IsNaN(gPrime))
				gPrime = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime, pointNumber);

			double displacement = Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			// If both moduli are zero, or either is NaN, the ratio is NaN and delta stays NaN, so
			// RawPhaseTorque becomes NaN as well.
			double ratio = gDoublePrime/gPrime;
			double delta = double.NaN;
			if (!double.IsNaN(ratio))
			{
				// The absolute value gives an angle in [0, π/2], and the sign checks below move it
				// to the right quadrant. For example, G'' = 1 and G' = −1 give 3π/4; both −1 give
				// 5π/4; G'' = −1 and G' = 1 give −π/4. When G' is zero, none of the sign checks
				// match, so delta stays π/2 whatever the sign of G''.
				delta = Math.Atan(Math.Abs(ratio));

				// if gDoublePrime (G") is positive and gPrime (G') is negative
				// the angle lies in the second quadrant
				if (gDoublePrime > 0 && gPrime < 0)
				{
					delta = Math.PI - delta;
				}
					// if gDoublePrime (G") is negative and gPrime (G') if negative
					// we need to rotate an additional 180 degrees (PI radians)
				else if (gDoublePrime < 0 && gPrime < 0)
				{
					delta = Math.PI + delta;
				}
					// if gDoublePrime (G") is negative and gPrime (G') is positive
					// then we need to rotate an additional 270 degrees
					// we can simply negate the delta
				else if (gDoublePrime < 0 && gPrime > 0)
				{
					delta = -delta;
				}
			}

			double rawPhaseDisplacement = Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			// The stored phase is measured against the raw displacement phase, so the displacement
			// phase is added back to the sample phase angle.
			double rawPhaseTorque = delta + rawPhaseDisplacement;

			// The torque amplitude is |G*| times strain, where strain is displacement × strain
			// constant, converted by the geometry stress constant. For example, G' = 3 and G'' = 4
			// give |G*| = 5.
			double oscillatoryTorque = Math.Sqrt(gPrime* gPrime + gDoublePrime* gDoublePrime) * displacement * strainConstant / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque, pointNumber, rawPhaseTorque, ActivateColumn.UnActivateColumn, FromExperiment);
			Matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, oscillatoryTorque, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Converts a Hencky rate into Velocity: the rate is divided by extensionalDirectionFactor
		/// and then by the point's StrainConstant. For example, a rate of 2 with a factor of 2 and
		/// a strain constant of 0.5 gives 2.
		/// </summary>
		private void CalcFromHenckyRate(int pointNumber)
		{
			double henckyRate = InputValue.GetDouble();
			henckyRate /= extensionalDirectionFactor;
			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			Matrix.SetValue(VariableConstants.Velocity, pointNumber, henckyRate / strainConstant, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Converts a Hencky strain into Displacement with the same two divisions as the rate case.
		/// </summary>
		private void CalcFromHenckyStrain(int pointNumber)
		{
			double henckyStrain = InputValue.GetDouble();
			henckyStrain /= extensionalDirectionFactor;

			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			Matrix.SetValue(VariableConstants.Displacement, pointNumber, henckyStrain / strainConstant, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Extensional stress is the extensional viscosity times the Hencky rate already stored for
		/// this point.
		/// </summary>
		private void CalcFromExtensionalViscosity(int pointNumber)
		{
			double extensionalViscosity = InputValue.GetDouble();
			double henckyRate = Matrix.GetDouble(VariableConstants.HenckyRate, pointNumber);

			Matrix.SetValue(VariableConstants.ExtensionalStress, pointNumber, extensionalViscosity*henckyRate, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Chooses among three outputs. Without isRSAOrDMA, an axial setup stores the input divided
		/// by LinearStressConstant as StdyNormalForce, and a rotational setup stores Torque. With
		/// isRSAOrDMA, the input divided by LinearStressConstant goes to TransForceMagData.
		/// </summary>
		private void CalcFromExtensionalStress(int pointNumber)
		{
			if ( !isRSAOrDMA )
			{
				if (isAxial)
				{
					double force = InputValue.GetDouble();

					double constant = geometry.LinearStressConstant;

					Matrix.SetValue(VariableConstants.StdyNormalForce, pointNumber, force / constant, ActivateColumn.UnActivateColumn, FromExperiment);
				}
				else
				{
					double torque = InputValue.GetDouble();
					torque /= extensionalDirectionFactor;

					double constant = geometry.StressConstant;

					double henckyStrain = Matrix.GetDouble(VariableConstants.HenckyStrain, pointNumber);

					// The rotational torque is scaled by extensionalDensityRatio^(2/3) and by
					// exp(−|HenckyStrain|), using the Hencky strain stored for this point. For
					// example, a ratio of 8 gives 4, and a strain of 1 gives about 0.368.
					Matrix.SetValue(VariableConstants.Torque, pointNumber,
						torque / constant * (Math.Pow(extensionalDensityRatio, 2.0 / 3.0) * Math.Exp(-Math.Abs(henckyStrain))),
						ActivateColumn.UnActivateColumn, FromExperiment);
				}
			}
			else
			{
				double force = InputValue.GetDouble();

				double constant = geometry.LinearStressConstant;

				Matrix.SetValue(TartVariableConstants.TransForceMagData, pointNumber, force / constant, ActivateColumn.UnActivateColumn, FromExperiment);
			}
		}

        /// <summary>
        /// Stores the input force divided by the geometry NormalForceFactor in the Torque column.
        /// </summary>
        private void CalcFromExtensionalForce(int pointNumber)
        {
            double force = InputValue.GetDouble();

            double normalFactor = geometry.NormalForceFactor;

            Matrix.SetValue(VariableConstants.Torque, pointNumber, force / normalFactor, ActivateColumn.UnActivateColumn, FromExperiment);
        }

		private void CalcFromExtensionalStrain(int pointNumber)
		{
		}

		private void CalcFromExtensionalStrainZone(int pointNumber)
		{
		}

        /// <summary>
        /// Passes NaN for G'' so CalcFromOscillatory pairs the new G' with the G'' already stored.
        /// </summary>
        private void CalcFromGPrime(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			CalcFromOscillatory(pointNumber, double.NaN, gPrime);
		}

		/// <summary>
		/// Passes NaN for G' so the stored G' is paired with the new G''.
		/// </summary>
		private void CalcFromGDoublePrime(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
		}

		/// <summary>
		/// Splits G* into its components using the stored Delta, which Math.Sin and Math.Cos take
		/// as radians.
		/// </summary>
		private void CalcFromGStar(int pointNumber)
		{
			double gStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);

			double gDoublePrime = gStar * Math.Sin(delta);
			double gPrime = gStar * Math.Cos(delta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Stores strain times the input modulus as the interfacial shear stress.
		/// </summary>
		private void CalcFromModulus(int pointNumber)
		{
			double gStar = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.ShearStressInterfacial, pointNumber, strain * gStar, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Turns compliance into modulus: |G*| = 1/|J*| and the angle comes from atan(J''/J'). For
		/// example, J' = 0.03 and J'' = 0.04 give |J*| = 0.05, so G' = 20·0.6 = 12 and G'' = 20·0.8
		/// = 16. Math.Atan returns only (−π/2, π/2), so a negative J' does not move the angle into
		/// another quadrant.
		/// </summary>
		private void CalcFromJPrime(int pointNumber)
		{
			double jPrime = InputValue.GetDouble();
			double jDoublePrime = Matrix.GetDouble(RheologyVariableConstants.JDoublePrimeInterfacial, pointNumber);

			double jStar = Math.Sqrt(jPrime * jPrime + jDoublePrime * jDoublePrime);
			double delta = Math.Atan(jDoublePrime / jPrime);

			double gDoublePrime = 1.0 / jStar * Math.Sin(delta);
			double gPrime = 1.0 / jStar * Math.Cos(delta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Same compliance-to-modulus conversion as the J' case, but the input is J'' and J' is
		/// read from the stored interfacial column.
		/// </summary>
		private void CalcFromJDoublePrime(int pointNumber)
		{
			double jDoublePrime = InputValue.GetDouble();
			double jPrime = Matrix.GetDouble(RheologyVariableConstants.JPrimeInterfacial, pointNumber);

			double jStar = Math.Sqrt(jPrime * jPrime + jDoublePrime * jDoublePrime);
			double delta = Math.Atan(jDoublePrime / jPrime);

			double gDoublePrime = 1.0 / jStar * Math.Sin(delta);
			double gPrime = 1.0 / jStar * Math.Cos(delta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// The modulus magnitude is the reciprocal of J*, split with the stored Delta. A J* of zero
		/// gives infinite components.
		/// </summary>
		private void CalcFromJStar(int pointNumber)
		{
			double jStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);

			double gDoublePrime = 1.0 / jStar * Math.Sin(delta);
			double gPrime = 1.0 / jStar * Math.Cos(delta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		private void CalcFromViscosity(int pointNumber)
		{
			double viscosity = InputValue.GetDouble();

			// This local flag is set to false, so the else branch always runs. It stores ShearRate
			// as the interfacial shear stress divided by the input viscosity.
			bool isAxial = false;

			if (isAxial)
			{
				double shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
				Matrix.SetValue(VariableConstants.ShearStress, pointNumber, shearRate*viscosity, ActivateColumn.UnActivateColumn, FromExperiment);
			}
			else
			{
                double stressInterfacial = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
				Matrix.SetValue(VariableConstants.ShearRate, pointNumber, stressInterfacial / viscosity, ActivateColumn.UnActivateColumn, FromExperiment);
			}
		}

		/// <summary>
		/// G'' equals η' times angular frequency. The stored G' is kept by passing NaN.
		/// </summary>
		private void CalcFromEtaPrime(int pointNumber)
		{
			double etaPrime = InputValue.GetDouble();
			double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

			double gDoublePrime = etaPrime*angularFrequency;

			CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
		}

		/// <summary>
		/// G' equals η'' times angular frequency. The stored G'' is kept by passing NaN.
		/// </summary>
		private void CalcFromEtaDoublePrime(int pointNumber)
		{
			double etaDoublePrime = InputValue.GetDouble();
			double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

			double gPrime = etaDoublePrime*angularFrequency;

			CalcFromOscillatory(pointNumber, double.NaN, gPrime);
		}

		/// <summary>
		/// Splits |η*| with the stored Delta and multiplies each part by angular frequency to get
		/// G'' and G'.
		/// </summary>
		private void CalcFromEtaStar(int pointNumber)
		{
			double etaStar = InputValue.GetDouble();
			double delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			double angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

			double gDoublePrime = etaStar * Math.Sin(delta) * angularFrequency;
			double gPrime = etaStar * Math.Cos(delta) * angularFrequency;

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Reads the stored TanDelta column rather than InputValue, and Math.Atan turns it into an
		/// angle in radians held in the variable named tanDelta. That angle then splits the stored
		/// interfacial G*.
		/// </summary>
		private void CalcFromTanDelta(int pointNumber)
		{
			double tanDelta = Math.Atan(Matrix.GetDouble(VariableConstants.TanDelta, pointNumber));
			double gStarInterfacial = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

			double gDoublePrime = gStarInterfacial * Math.Sin(tanDelta);
			double gPrime = gStarInterfacial * Math.Cos(tanDelta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Splits the stored interfacial G* into G'' and G' using the input delta, taken as
		/// radians.
		/// </summary>
		private void CalcFromDelta(int pointNumber)
		{
			double delta = InputValue.GetDouble();
			double gStarInterfacial = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

			double gDoublePrime = gStarInterfacial * Math.Sin(delta);
			double gPrime = gStarInterfacial * Math.Cos(delta);

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}
	}
}
