/*
 * Works backwards from a value edited in the results matrix, held in InputValue, to the raw or
 * measured column it came from, one data point at a time, and writes that column back with the
 * ActivateColumn.UnActivateColumn flag and the FromExperiment setting. Overtone moduli are turned
 * straight into the matching overtone torque amplitude. Time values are shifted by the stored
 * run-time offset. Moduli, compliances, viscosities and phase inputs are first reduced to a G''
 * and G' pair and then sent through CalcFromOscillatory, which derives raw torque phase and torque
 * amplitude from them. Extensional inputs are turned into velocity, displacement, normal force,
 * torque or force magnitude, using geometry constants and the extensional fields of the
 * calculator.
 */
using System;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	/// <summary>
	/// This class calculates commonly calculable results from ARES results based on a geometry selection
	/// </summary>
	public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
	{

		#region From material selection

		/// <summary>
		/// Solves the second-overtone torque from an edited G'': torque = G'' * strain /
		/// sin(offset) / StressConstant, where offset = RawPhaseTorque2 - 2 * RawPhaseDisplacement.
		/// For example, G'' = 100, strain = 0.01 and offset = pi/2 give 1 / StressConstant. An
		/// offset whose sine is zero gives an infinite or NaN torque.
		/// </summary>
		private void CalcFromGDoublePrime2(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			// The displacement phase is multiplied by the harmonic number because the n-th
			// overtone of the displacement advances n times as fast; cosOffAngle therefore holds
			// the torque phase relative to that scaled reference.
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque2, pointNumber) - 2 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);
		}
		/// <summary>
		/// Same scheme for the third overtone, but for the in-phase part. G' is the cosine
		/// component, so the division is by cos(offset) rather than sin(offset). With G' = 50,
		/// strain = 0.02 and offset = 0 the torque is 1 / StressConstant.
		/// </summary>
		private void CalcFromGPrime3(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Third-overtone counterpart of CalcFromGDoublePrime2: divides by the sine of
		/// RawPhaseTorque3 - 3 * RawPhaseDisplacement.
		/// </summary>
		private void CalcFromGDoublePrime3(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque3, pointNumber) - 3 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Fourth overtone, in-phase part. The offset scales the displacement phase by 4, and only
		/// the OscillatoryTorque4 column is written.
		/// </summary>
		private void CalcFromGPrime4(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Fourth overtone, out-of-phase part. An offset of 0 or pi makes the sine zero, and the
		/// written torque is then not finite.
		/// </summary>
		private void CalcFromGDoublePrime4(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque4, pointNumber) - 4 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Fifth overtone from G'. The pattern is the same as the other overtones, with the
		/// harmonic factor 5 on the displacement phase.
		/// </summary>
		private void CalcFromGPrime5(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5, pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Fifth overtone from G'', dividing by the sine of the harmonic-scaled phase offset.
		/// </summary>
		private void CalcFromGDoublePrime5(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque5, pointNumber) - 5 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Sixth overtone from G'. The strain read here is the fundamental OscillatoryStrain, which
		/// every overtone method shares.
		/// </summary>
		private void CalcFromGPrime6(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6, pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Sixth overtone from G'', writing OscillatoryTorque6.
		/// </summary>
		private void CalcFromGDoublePrime6(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque6, pointNumber) - 6 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Seventh overtone from G', with the displacement phase scaled by 7.
		/// </summary>
		private void CalcFromGPrime7(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7, pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Seventh overtone from G'', writing OscillatoryTorque7.
		/// </summary>
		private void CalcFromGDoublePrime7(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque7, pointNumber) - 7 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Eighth overtone from G', with the displacement phase scaled by 8.
		/// </summary>
		private void CalcFromGPrime8(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8, pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Eighth overtone from G'', writing OscillatoryTorque8.
		/// </summary>
		private void CalcFromGDoublePrime8(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque8, pointNumber) - 8 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Ninth overtone from G', with the displacement phase scaled by 9.
		/// </summary>
		private void CalcFromGPrime9(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9, pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber,
											 gPrime * strain / System.Math.Cos(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);

		}
		/// <summary>
		/// Ninth overtone from G'', writing OscillatoryTorque9.
		/// </summary>
		private void CalcFromGDoublePrime9(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double cosOffAngle = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque9, pointNumber) - 9 * Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber,
											 gDoublePrime * strain / System.Math.Sin(cosOffAngle) / geometry.StressConstant,
											 ActivateColumn.UnActivateColumn, FromExperiment);
		}
		#endregion

		#region From time selection
		/// <summary>
		/// Converts an edited zone-relative time into TimeSeconds by adding the zone's
		/// RunTimeAtStart scalar. If that scalar is absent the offset is 0 and the input is written
		/// unchanged. For example, a zone time of 12.5 with a stored offset of 300 gives 312.5.
		/// </summary>
		private void CalcFromZoneTime(int pointNumber)
		{
			//expTime = zoneTime + scalars[runtimeAtStart];
			double zoneTime = InputValue.GetDouble();
			double runtimeOffset = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ?
			Matrix.Zone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble() : 0;
			Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, zoneTime + runtimeOffset, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		/// <summary>
		/// Like CalcFromZoneTime, but the offset comes from the file-level scalar pool instead of
		/// the zone's. The two methods can therefore give different TimeSeconds values for the same
		/// input.
		/// </summary>
		private void CalcFromExperimentTime(int pointNumber)
		{
			double expTime = InputValue.GetDouble();
			double runtimeOffset = Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.RunTimeAtStart) ?
			Matrix.File.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].GetDouble() : 0;
			Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, expTime + runtimeOffset, ActivateColumn.UnActivateColumn, FromExperiment);
		}

		#endregion

		#region From oscillatory selection
		/// <summary>
		/// Central back-calculation for the oscillatory inputs. A NaN argument means that modulus
		/// was not edited, so it is read from the matrix; isInterfacial chooses the interfacial or
		/// bulk column. From G'' and G' it derives the raw torque phase and the torque amplitude.
		/// </summary>
		protected override void CalcFromOscillatory(int pointNumber, double gDoublePrime, double gPrime)
		{
			if(double.IsNaN(gDoublePrime))
			{
				gDoublePrime = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.GDoublePrimeInterfacial : VariableConstants.GDoublePrime, pointNumber);
			}
			if(double.IsNaN(gPrime))
			{
				gPrime = Matrix.GetDouble(isInterfacial ? RheologyVariableConstants.GPrimeInterfacial : VariableConstants.GPrime, pointNumber);
			}

			double displacement = Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber); //output amplitude
			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			// G'' = 0 and G' = 0 give 0/0 = NaN here. The phase then stays NaN, and that NaN
			// passes into RawPhaseTorque.
			double tan = gDoublePrime / gPrime;
			double phaseDisplacement = double.NaN;
			if (!double.IsNaN(tan))
			{
				// The atan of the absolute ratio gives an angle in [0, pi/2], and the sign checks
				// below move it into the right quadrant. For example, G'' = 1 and G' = -1 give
				// pi/4, which the first branch turns into 3*pi/4. Both positive keep pi/4, and G''
				// = -1 with G' = 1 gives -pi/4.
				phaseDisplacement = Math.Atan(Math.Abs(tan));
				if(gDoublePrime > 0 && gPrime < 0) //sign conversion
				{
					phaseDisplacement = Math.PI - phaseDisplacement;
				}
				else if(gDoublePrime < 0 && gPrime < 0)
				{
					phaseDisplacement = Math.PI + phaseDisplacement;
				}
				else if(gDoublePrime < 0 && gPrime > 0)
				{
					phaseDisplacement = -(phaseDisplacement);
				}
			}
			// The material phase is added to the stored raw displacement phase, so the torque
			// phase stays measured on the same reference as the displacement.
			double phaseStress = Matrix.GetDouble(RheologyVariableConstants.RawPhaseDisplacement, pointNumber);
			double phaseTorque = phaseDisplacement + phaseStress;
			// The torque amplitude is |G*| times the strain amplitude (displacement *
			// strainConstant), converted to torque by dividing by StressConstant. For example, G'
			// = 3 and G'' = 4 give |G*| = 5.
			double torque = (double)Math.Sqrt((gPrime * gPrime) + (gDoublePrime * gDoublePrime)) * displacement * strainConstant / geometry.StressConstant;

			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque, pointNumber, phaseTorque, ActivateColumn.UnActivateColumn, FromExperiment);
			Matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, torque, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		#endregion

		#region From extensional selection
		/// <summary>
		/// Undoes the Hencky rate scaling. The input is divided by extensionalDirectionFactor and
		/// then by the point's StrainConstant to give Velocity. With a factor of 2 and a strain
		/// constant of 0.5, an input of 1 gives a velocity of 1.
		/// </summary>
		private void CalcFromHenckyRate(int pointNumber)
		{
			double henckyRate = InputValue.GetDouble() / extensionalDirectionFactor;
			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			Matrix.SetValue(VariableConstants.Velocity, pointNumber, henckyRate / strainConstant, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		/// <summary>
		/// The same two divisions as CalcFromHenckyRate, applied to Hencky strain, and the result
		/// is written to Displacement.
		/// </summary>
		private void CalcFromHenckyStrain(int pointNumber)
		{
			double henckyStrain = InputValue.GetDouble() / extensionalDirectionFactor;
			double strainConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);
			Matrix.SetValue(VariableConstants.Displacement, pointNumber, henckyStrain / strainConstant, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		/// <summary>
		/// Extensional stress = viscosity * HenckyRate, using the rate already stored for this
		/// point. A zero rate gives zero stress whatever viscosity was entered.
		/// </summary>
		private void CalcFromExtensionalViscosity(int pointNumber)
		{
			double extensionalViscosity = InputValue.GetDouble();
			double henckyRate = Matrix.GetDouble(VariableConstants.HenckyRate, pointNumber);
			Matrix.SetValue(VariableConstants.ExtensionalStress, pointNumber, extensionalViscosity * henckyRate, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		/// <summary>
		/// Three paths. In axial mode on non-RSA/DMA setups the force goes to StdyNormalForce.
		/// Otherwise on those setups torque is computed with a density and strain correction. On
		/// RSA/DMA setups the force goes to TransForceMagData. The two force paths divide by
		/// LinearStressConstant.
		/// </summary>
		private void CalcFromExtensionalStress(int pointNumber)
		{
			if(!isRSAOrDMA)
			{
				if(isAxial)
				{
					double extensionalForce = InputValue.GetDouble();
					double normalForceFactor = geometry.LinearStressConstant;
					Matrix.SetValue(VariableConstants.StdyNormalForce, pointNumber, extensionalForce / normalForceFactor, ActivateColumn.UnActivateColumn, FromExperiment);
					return;
				}
				double extensionalTorque = InputValue.GetDouble() / extensionalDirectionFactor;
				double stressConstant = geometry.StressConstant;
				double henckyStrain = Matrix.GetDouble(VariableConstants.HenckyStrain, pointNumber);
				// The torque is scaled by extensionalDensityRatio^(2/3) * exp(-|Hencky strain|),
				// so it depends on the HenckyStrain already in the matrix for this point. With a
				// ratio of 1 and a Hencky strain of 1 the factor is e^-1, about 0.368. The
				// absolute value makes a strain of -1 scale the same way.
				Matrix.SetValue(VariableConstants.Torque, pointNumber, extensionalTorque / stressConstant * (Math.Pow(extensionalDensityRatio, 2.0 / 3.0) * Math.Exp(-Math.Abs(henckyStrain))), ActivateColumn.UnActivateColumn, FromExperiment);
			}
			else
			{
				double extensionalForce = InputValue.GetDouble();
				double normalForceFactor = geometry.LinearStressConstant;
				Matrix.SetValue(TartVariableConstants.TransForceMagData, pointNumber, extensionalForce / normalForceFactor, ActivateColumn.UnActivateColumn, FromExperiment);
				return;
			}
		}

		/// <summary>
		/// Unlike the force paths in CalcFromExtensionalStress, this writes to the Torque column
		/// and divides by NormalForceFactor rather than LinearStressConstant.
		/// </summary>
		private void CalcFromExtensionalForce(int pointNumber)
		{
			double extensionalForce = InputValue.GetDouble();
			double normalForceFactor = geometry.NormalForceFactor;
			Matrix.SetValue(VariableConstants.Torque, pointNumber, extensionalForce / normalForceFactor, ActivateColumn.UnActivateColumn, FromExperiment);
		}
		private void CalcFromExtensionalStrain(int pointNumber)
		{
			//LVE only calc in axial mode - strain and strainZone are not editable.
		}
		private void CalcFromExtensionalStrainZone(int pointNumber)
		{
			//LVE only calc in axial mode - strain and strainZone are not editable
		}

		#endregion

		#region FromMaterialSelection
		/// <summary>
		/// Passes NaN for G'' so that CalcFromOscillatory pairs the edited G' with the G'' already
		/// stored for this point.
		/// </summary>
		private void CalcFromGPrime(int pointNumber)
		{
			double gPrime = InputValue.GetDouble();
			CalcFromOscillatory(pointNumber, double.NaN, gPrime);
		}

		/// <summary>
		/// Mirror of CalcFromGPrime: the stored G' is paired with the edited G''.
		/// </summary>
		private void CalcFromGDoublePrime(int pointNumber)
		{
			double gDoublePrime = InputValue.GetDouble();
			CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
		}

		/// <summary>
		/// Splits the edited |G*| using the stored Delta, which Math.Sin and Math.Cos take in
		/// radians. For example, G* = 10 and Delta = pi/6 give G'' = 5 and G' of about 8.66.
		/// </summary>
		private void CalcFromGStar(int pointNumber)
		{
			double gStar = InputValue.GetDouble();
			double phase = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			double gDoublePrime = gStar * System.Math.Sin(phase);
			double gPrime = gStar * System.Math.Cos(phase);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Does not go through CalcFromOscillatory. It writes ShearStressInterfacial = Strain *
		/// modulus directly, for example strain 0.1 and modulus 20 give 2.
		/// </summary>
		private void CalcFromModulus(int pointNumber)
		{
			double gStar = InputValue.GetDouble();
			double strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
			Matrix.SetValue(RheologyVariableConstants.ShearStressInterfacial, pointNumber, strain * gStar, ActivateColumn.UnActivateColumn, FromExperiment);
        }

		/// <summary>
		/// Turns compliance into modulus: |G*| = 1/|J*| and the phase is atan(J''/J'). For example,
		/// J' = 0.3 and J'' = 0.4 give |J*| = 0.5, so |G*| = 2. The phase is about 0.927, giving
		/// G'' = 1.6 and G' = 1.2. If J' and J'' are both 0, normalize is 0 and the results are not
		/// finite.
		/// </summary>
		private void CalcFromJPrime(int pointNumber)
		{
			double jPrime = InputValue.GetDouble();
			double jDoublePrime = Matrix.GetDouble(RheologyVariableConstants.JDoublePrimeInterfacial, pointNumber);
			double normalize = (double)Math.Sqrt((jPrime * jPrime) + (jDoublePrime * jDoublePrime));
			double phase = Math.Atan(jDoublePrime / jPrime);
			double gDoublePrime = (1 / normalize) * Math.Sin(phase);
			double gPrime = (1 / normalize) * Math.Cos(phase);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// Same conversion as CalcFromJPrime, but the edited value is J'' and J' is read from the
		/// interfacial column.
		/// </summary>
		private void CalcFromJDoublePrime(int pointNumber)
		{
			double jDoublePrime = InputValue.GetDouble();
			double jPrime = Matrix.GetDouble(RheologyVariableConstants.JPrimeInterfacial, pointNumber);
			double normalize = (double)Math.Sqrt((jPrime * jPrime) + (jDoublePrime * jDoublePrime));
			double phase = Math.Atan(jDoublePrime / jPrime);
			double gDoublePrime = (1 / normalize) * Math.Sin(phase);
			double gPrime = (1 / normalize) * Math.Cos(phase);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		/// <summary>
		/// The modulus magnitude is the reciprocal of the edited J*, split by the stored Delta. J*
		/// = 0.5 with Delta = 0 gives G' = 2 and G'' = 0.
		/// </summary>
		private void CalcFromJStar(int pointNumber)
		{
			double jStar = InputValue.GetDouble();
			double phase = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			double gDoublePrime = (1 / jStar) * Math.Sin(phase);
			double gPrime = (1 / jStar) * Math.Cos(phase);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		private void CalcFromViscosity(int pointNumber)
		{
			double eta = InputValue.GetDouble();
			bool isSteadyStateShear = false;
			if (isSteadyStateShear)
			{
				double shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
				Matrix.SetValue(VariableConstants.ShearStress, pointNumber,
								shearRate * eta, ActivateColumn.UnActivateColumn, FromExperiment);
			}
			else
			{
				// Shear rate = ShearStressInterfacial / eta. For example, a stress of 10 and eta =
				// 2 give 5. A zero eta gives an infinite or NaN rate.
				double stressTensorShear = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
				Matrix.SetValue(VariableConstants.ShearRate, pointNumber,
									   stressTensorShear / eta, ActivateColumn.UnActivateColumn, FromExperiment);
			}
		}

		/// <summary>
		/// G'' = eta' * angular frequency, for example eta' = 2 and omega = 10 give G'' = 20. G' is
		/// then read from the matrix by CalcFromOscillatory.
		/// </summary>
		private void CalcFromEtaPrime(int pointNumber)
		{
			double etaPrime = InputValue.GetDouble();
			double freq = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			double gDoublePrime = etaPrime * freq;
			CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
		}

		/// <summary>
		/// G' = eta'' * angular frequency. G'' is then read from the matrix by CalcFromOscillatory.
		/// </summary>
		private void CalcFromEtaDoublePrime(int pointNumber)
		{
			double etaDoublePrime = InputValue.GetDouble();
			double freq = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			double gPrime = etaDoublePrime * freq;
			CalcFromOscillatory(pointNumber, double.NaN, gPrime);
		}

		/// <summary>
		/// The complex viscosity is split by the stored Delta and scaled by angular frequency, so
		/// both moduli change together and neither is read from the matrix.
		/// </summary>
		private void CalcFromEtaStar(int pointNumber)
		{
			double eta = InputValue.GetDouble();
			double phase = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			double freq = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			double gDoublePrime = eta * Math.Sin(phase) * freq;
			double gPrime = eta * Math.Cos(phase) * freq;

			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);

		}

		private void CalcFromTanDelta(int pointNumber)
		{
			// Atan turns the edited tan delta into an angle in (-pi/2, pi/2). A tan delta of 1
			// gives pi/4, so with GStarInterfacial = 10 both G'' and G' are about 7.07.
			// GStarInterfacial is read even when isInterfacial is false.
			double tanDeltaRadians = Math.Atan(InputValue.GetDouble());
			double gStar = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

			double gDoublePrime = gStar * Math.Sin(tanDeltaRadians);
			double gPrime = gStar * Math.Cos(tanDeltaRadians);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		private void CalcFromDelta(int pointNumber)
		{
			// Delta is taken as radians and split against the stored GStarInterfacial magnitude,
			// so |G*| stays the same and only the phase changes.
			double delta = InputValue.GetDouble();
			double gStar = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);

			double gDoublePrime = gStar * Math.Sin(delta);
			double gPrime = gStar * Math.Cos(delta);
			CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
		}

		#endregion
	}
}
