#region Using Directives

using System;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// All of the src side functionality for calculations in system Rheology goes here.
	/// </summary>
	public partial class ResultsMatrixCalculatorAresG2 : ResultsMatrixCalculatorRheologyGeneral
	{
		//==========================================================================
		#region Calc Functions

		private void CalcOspGStar2D(int variableIndex, int pointNumber)
		{
			// The 2D storage and loss moduli must be calculated before this. G* is their vector
			// magnitude: with G′ = 3 and G″ = 4, G* = 5.
			double dGPrime = Matrix.GetDouble(TartVariableConstants.OspGPrime2D, pointNumber);
			double dGDblPrime = Matrix.GetDouble(TartVariableConstants.OspGDoublePrime2D, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Sqrt(dGPrime * dGPrime + dGDblPrime * dGDblPrime));
		}

		/// <summary>
		/// This depends on OspGStar2D being calculated first. With a zero angular frequency, the
		/// double division gives infinity or NaN.
		/// </summary>
		private void CalcOspEtaStar2D(int variableIndex, int pointNumber)
		{
			double dOspGStar = Matrix.GetDouble(TartVariableConstants.OspGStar2D, pointNumber);
			double dAngularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

			RegisterResult(variableIndex, pointNumber, dOspGStar / dAngularFrequency);
		}

		/// <summary>
		/// Combines the in-phase and OSP storage contributions, each weighted by its own strain,
		/// and divides by the 2D strain. For example, G′ = 3 and γ = 1 with OSP G′ = 4 and OSP γ =
		/// 1 give √(9 + 16) = 5. With a 2D strain of 1, the result is 5.
		/// </summary>
		private void CalcOspGPrime2D(int variableIndex, int pointNumber)
		{
			double dGPrime = Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
			double dOscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double dOspGPrime = Matrix.GetDouble(TartVariableConstants.OspGPrime, pointNumber);
			double dOspOscStrain = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain, pointNumber);
			double dOspOscStrain2D = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain2D, pointNumber);

			double numeratorRe = dGPrime * dOscStrain;
			double numeratorIm = dOspGPrime * dOspOscStrain;

			// new 2D
			RegisterResult(variableIndex, pointNumber, Math.Sqrt(numeratorRe * numeratorRe + numeratorIm * numeratorIm) / dOspOscStrain2D);
		}

		/// <summary>
		/// Same weighting as the 2D storage modulus, applied to the loss moduli. For example,
		/// numerators 6 and 8 with a 2D strain of 2 give 10 / 2 = 5.
		/// </summary>
		private void CalcOspGDoublePrime2D(int variableIndex, int pointNumber)
		{
			double dGDblPrime = Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
			double dOscStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
			double dOspGDblPrime = Matrix.GetDouble(TartVariableConstants.OspGDoublePrime, pointNumber);
			double dOspOscStrain = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain, pointNumber);
			double dOspOscStrain2D = Matrix.GetDouble(TartVariableConstants.OspOscillatoryStrain2D, pointNumber);

			double numeratorRe = dGDblPrime * dOscStrain;
			double numeratorIm = dOspGDblPrime * dOspOscStrain;

			// new 2D
			RegisterResult(variableIndex, pointNumber, Math.Sqrt(numeratorRe * numeratorRe + numeratorIm * numeratorIm) / dOspOscStrain2D);
		}

		/// <summary>
		/// Stores the phase angle from the 2D loss tangent. Math.Atan returns a value in (-π/2,
		/// π/2), and the two loops below keep the result within [-π/2, 3π/2).
		/// </summary>
		private void CalcOspDelta2D(int variableIndex, int pointNumber)
		{
			double dTanDelta = Matrix.GetDouble(TartVariableConstants.OspTanDelta2D, pointNumber);
			double dDelta = Math.Atan(dTanDelta);

			// The ±100 guards skip the wrapping for values of that size, so a huge angle is never
			// stepped down by 2π many times.
			if (dDelta < 100.0)
			{
				while (dDelta >= (1.5 * Math.PI))
				{
					dDelta -= (2.0 * Math.PI);
				}
			}

			if (dDelta > -100.0)
			{
				while (dDelta < (-0.5 * Math.PI))
				{
					dDelta += (2.0 * Math.PI);
				}
			}

			RegisterResult(variableIndex, pointNumber, dDelta);
		}

		/// <summary>
		/// The loss tangent is G″ divided by G′, for example 4 / 2 = 2. A zero G′ gives infinity or
		/// NaN.
		/// </summary>
		private void CalcOspTanDelta2D(int variableIndex, int pointNumber)
		{
			double dGPrime = Matrix.GetDouble(TartVariableConstants.OspGPrime2D, pointNumber);
			double dGDblPrime = Matrix.GetDouble(TartVariableConstants.OspGDoublePrime2D, pointNumber);
			RegisterResult(variableIndex, pointNumber, dGDblPrime / dGPrime);
		}

		/// <summary>
		/// Scales the measured transducer displacement magnitude by the linear rate factor for this
		/// point.
		/// </summary>
		private void CalcOspStrain(int variableIndex, int pointNumber)
		{
			double dOspStrain = Matrix.GetDouble(TartVariableConstants.OspTransDispMagData, pointNumber);
			double linearRateFactor = GetLinearRateFactor(pointNumber);
			RegisterResult(variableIndex, pointNumber, dOspStrain * linearRateFactor);
		}

		private void CalcOspStress(int variableIndex, int pointNumber)
		{
			// get data at current point
			double dStress = Matrix.GetDouble(VariableConstants.StdyNormalForce, pointNumber);

			// Scales the steady normal force by the geometry's linear stress constant to give the
			// OSP stress.
			double linearConstant = geometry.LinearStressConstant;

			RegisterResult(variableIndex, pointNumber, dStress * linearConstant);
		}
		#endregion

		//==========================================================================
		#region Special Cases

		protected override void CalcFromValue(Guid variableId, int pointNumber)
		{
			// Maps a value entered by the user back to the raw instrument column it is derived
			// from. Interfacial variants reuse the bulk routines, and any identifier not listed
			// here is passed to the base class.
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
				// Transient interfacial viscosity is routed through the same conversion as steady
				// interfacial viscosity.
				CalcFromViscosity(pointNumber);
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
				// Identifiers not handled here, such as RecoverableCompliance, fall through to the
				// base implementation.
				base.CalcFromValue(variableId, pointNumber);
			}
		}

		/// <summary>
		/// CalcFromShearStress
		/// This will calculate Torque from the shear stress
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromShearStress(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();

			// Torque = stress / StressConstant. For example, a stress of 100 with a constant of 50
			// gives a torque of 2.
			double stressConstant = geometry.StressConstant;

			Matrix.SetValue(VariableConstants.Torque, pointNumber, dStress / stressConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromShearRate
		/// This will calculate Velocity from the shear rate
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromShearRate(int pointNumber)
		{
			// get data at current point
			double dStrn = InputValue.GetDouble();

			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// Velocity = rate / StrainConstant, where StrainConstant is read per point from the
			// matrix. A zero constant gives infinity or NaN.
			Matrix.SetValue(VariableConstants.Velocity, pointNumber, dStrn / dStrnConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromShearStressZone
		/// This will calculate TorqueZone from the shear stress zone
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromShearStressZone(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();
			double stressConstant = geometry.StressConstant;

			Matrix.SetValue(VariableConstants.TorqueZone, pointNumber, dStress / stressConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromShearStressCommanded
		/// This will calculate TorqueCommanded from the shear stress commanded
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromShearStressCommanded(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();
			double stressConstant = geometry.StressConstant;

			Matrix.SetValue(VariableConstants.TorqueCommanded, pointNumber, dStress / stressConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromShearRateCommanded
		/// This will calculate VelocityCommanded from the shear rate commanded
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromShearRateCommanded(int pointNumber)
		{
			// get data at current point
			double dStrn = InputValue.GetDouble();

			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// Unlike the other conversions, this writes the commanded velocity without activating
			// its column.
			Matrix.SetValue(VariableConstants.VelocityCommanded, pointNumber, dStrn / dStrnConstant, ActivateColumn.No, FromExperiment);
		}

		/// <summary>
		/// CalcFromAxialNormalStress
		/// This will calculate NormalForce from the AxialNormalStress
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromAxialNormalStress(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();
			// Normal stress converts to force by dividing by the geometry's NormalForceFactor, not
			// by the stress constant.
			double normalConstant = geometry.NormalForceFactor;

			Matrix.SetValue(VariableConstants.NormalForce, pointNumber, dStress / normalConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromNormalStress
		/// This will calculate StdyNormalForce from the NormalStress
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromNormalStress(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();
			double normalConstant = geometry.NormalForceFactor;

			Matrix.SetValue(VariableConstants.StdyNormalForce, pointNumber, dStress / normalConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscillatoryNormalStress
		/// This will calculate DynNormalMagDat from the OscillatoryNormalStress
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscillatoryNormalStress(int pointNumber)
		{
			// get data at current point
			double dStress = InputValue.GetDouble();
			double normalConstant = geometry.NormalForceFactor;

			Matrix.SetValue(VariableConstants.DynNormalMagDat, pointNumber, dStress / normalConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscillatoryStress
		/// This will calculate OscillatoryTorque from the OscillatoryStress
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscillatoryStress(int pointNumber)
		{
			// get data at current point
			double dOscStress = InputValue.GetDouble();
			double stressConstant = geometry.StressConstant;

			Matrix.SetValue(VariableConstants.OscillatoryTorque, pointNumber, dOscStress / stressConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscillatoryStrain
		/// This will calculate OscillatoryDisplacement from the OscillatoryStrain
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscillatoryStrain(int pointNumber)
		{
			// get data at current point
			double dOscStrn = InputValue.GetDouble();

			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// Displacement amplitude = strain / StrainConstant. For example, a strain of 0.01 with
			// a constant of 2 gives 0.005.
			Matrix.SetValue(VariableConstants.OscillatoryDisplacement, pointNumber, dOscStrn / dStrnConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromStrain
		/// This will calculate Displacement from the Strain
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromStrain(int pointNumber)
		{
			// get data at current point
			double dStrn = InputValue.GetDouble();

			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			Matrix.SetValue(VariableConstants.Displacement, pointNumber, dStrn / dStrnConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromStrainZone
		/// This will calculate Displacement from the StrainZone
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromStrainZone(int pointNumber)
		{
			// get data at current point
			double dStrnZone = InputValue.GetDouble();

			// get parameters
			var strainAtStart = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart) ? ((SuperValue)Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart]).GetDouble() : 0;
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// The zone strain is relative to the start of the zone, so the start displacement is
			// added back. For example, 0.4 / 2 + 1.0 gives 1.2.
			Matrix.SetValue(VariableConstants.Displacement, pointNumber, (dStrnZone / dStrnConstant) + strainAtStart, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromRecoverableStrain
		/// This will calculate Displacement from the RecoverableStrain
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromRecoverableStrain(int pointNumber)
		{
			// get data at current point
			double dStrn = InputValue.GetDouble();
			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// Recoverable strain is measured down from RecoveryStrain, so displacement =
			// (RecoveryStrain − input) / StrainConstant. For example, (0.5 − 0.2) / 3 gives 0.1.
			Matrix.SetValue(VariableConstants.Displacement, pointNumber, (RecoveryStrain - dStrn) / dStrnConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromRecoverableExtensionalStrain
		/// This will calculate TransDispMagData from the RecoverableExtensionalStrain
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromRecoverableExtensionalStrain(int pointNumber)
		{
			// get data at current point
			double dStrn = InputValue.GetDouble();

			// get parameters
			double dStrnConstant = Matrix.GetDouble(RheologyVariableConstants.StrainConstant, pointNumber);

			// Same inversion as recoverable strain, but the result is written to the transducer
			// displacement column.
			Matrix.SetValue(TartVariableConstants.TransDispMagData, pointNumber, (RecoveryStrain - dStrn) / dStrnConstant, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromRecoverableCompliance
		/// This will calculate RecoverableStrain from the RecoverableCompliance.
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromRecoverableCompliance(int pointNumber)
		{
			// get data at current point
			double dJr = InputValue.GetDouble();
			double dStress = RecoveryStress;

			// Recoverable strain = RecoveryStress × compliance. For example, 10 × 0.02 gives 0.2.
			Matrix.SetValue(VariableConstants.RecoverableStrain, pointNumber, dStress * dJr, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromRecoverableExtensionalCompliance
		/// This will calculate RecoverableExtensionalStrain from the RecoverableExtensionalCompliance.
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromRecoverableExtensionalCompliance(int pointNumber)
		{
			// get data at current point
			double dJEr = InputValue.GetDouble();
			double dStress = RecoveryStress;

			// Same form for the extensional case. The result then feeds the recoverable
			// extensional strain conversion.
			Matrix.SetValue(VariableConstants.RecoverableExtensionalStrain, pointNumber, dStress * dJEr, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque2Ratio
		/// This will calculate OscillatoryTorque2 from the OscTorque2Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque2Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT2Ratio = InputValue.GetDouble();
			// A harmonic torque is stored as the ratio times the fundamental oscillatory torque at
			// the same point. For example, 0.05 × 200 gives 10.
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque2, pointNumber, dLocT2Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque3Ratio
		/// This will calculate OscillatoryTorque3 from the OscTorque3Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque3Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT3Ratio = InputValue.GetDouble();
			// Same ratio rule, applied to the third harmonic.
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque3, pointNumber, dLocT3Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque4Ratio
		/// This will calculate OscillatoryTorque4 from the OscTorque4Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque4Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT4Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque4, pointNumber, dLocT4Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque5Ratio
		/// This will calculate OscillatoryTorque5 from the OscTorque5Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque5Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT5Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque5, pointNumber, dLocT5Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque6Ratio
		/// This will calculate OscillatoryTorque6 from the OscTorque6Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque6Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT6Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque6, pointNumber, dLocT6Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque7Ratio
		/// This will calculate OscillatoryTorque7 from the OscTorque7Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque7Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT7Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque7, pointNumber, dLocT7Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque8Ratio
		/// This will calculate OscillatoryTorque8 from the OscTorque8Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque8Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT8Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque8, pointNumber, dLocT8Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromOscTorque9Ratio
		/// This will calculate OscillatoryTorque9 from the OscTorque9Ratio
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromOscTorque9Ratio(int pointNumber)
		{
			// get data at current point
			double dLocT9Ratio = InputValue.GetDouble();
			double dOscTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);

			Matrix.SetValue(RheologyVariableConstants.OscillatoryTorque9, pointNumber, dLocT9Ratio * dOscTorque, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle2
		/// This will calculate RawPhaseTorque2 from the HarmonicPhaseAngle2
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle2(int pointNumber)
		{
			// get data at current point
			double dHPA2 = InputValue.GetDouble();
			// This is the fundamental raw torque phase at the same point. It must already be set,
			// because every harmonic is measured relative to it.
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// Even harmonics have no π/2 shift: raw = HPA2 + 2·TP. For example, HPA2 = 0.3 and TP
			// = 0.1 give 0.5.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque2, pointNumber, dHPA2 + (2.0 * dLocTP), ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle3
		/// This will calculate RawPhaseTorque3 from the HarmonicPhaseAngle3
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle3(int pointNumber)
		{
			// get data at current point
			double dHPA3 = InputValue.GetDouble();
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// Odd harmonics shift the fundamental phase by π/2 before scaling and then remove it
			// again: raw = HPA3 + 3·(TP + π/2) − π/2. For example, HPA3 = 0.2 and TP = 0.1 give
			// 0.2 + 5.0124 − 1.5708 = 3.6416.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque3, pointNumber, dHPA3 + (3 * (dLocTP + (Math.PI / 2))) - (Math.PI / 2), ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle4
		/// This will calculate RawPhaseTorque4 from the HarmonicPhaseAngle4
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle4(int pointNumber)
		{
			// get data at current point
			double dHPA4 = InputValue.GetDouble();
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// This uses the even-harmonic form, with no π/2 term.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque4, pointNumber, dHPA4 + (4.0 * dLocTP), ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle5
		/// This will calculate RawPhaseTorque5 from the HarmonicPhaseAngle5
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle5(int pointNumber)
		{
			// get data at current point
			double dHPA5 = InputValue.GetDouble();
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// This uses the same odd-harmonic form as the third harmonic, with a factor of 5. For
			// example, HPA5 = 0 and TP = 0 give 5·π/2 − π/2 = 2π.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque5, pointNumber, dHPA5 + (5.0 * (dLocTP + (Math.PI / 2))) - (Math.PI / 2), ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle6
		/// This will calculate RawPhaseTorque6 from the HarmonicPhaseAngle6
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle6(int pointNumber)
		{
			// get data at current point
			double dHPA6 = InputValue.GetDouble();
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// This uses the even-harmonic form, with no π/2 term.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque6, pointNumber, dHPA6 + 6.0 * dLocTP, ActivateColumn.Yes, FromExperiment);
		}

		/// <summary>
		/// CalcFromHarmonicPhaseAngle7
		/// This will calculate RawPhaseTorque7 from the HarmonicPhaseAngle7
		/// </summary>
		/// <param name="pointNumber"></param>
		private void CalcFromHarmonicPhaseAngle7(int pointNumber)
		{
			// get data at current point
			double dHPA7 = InputValue.GetDouble();
			double dLocTP = Matrix.GetDouble(RheologyVariableConstants.RawPhaseTorque, pointNumber);

			// This uses the same odd-harmonic form, with a factor of 7. Keep it matched to the
			// third and fifth harmonics if the phase convention changes.
			Matrix.SetValue(RheologyVariableConstants.RawPhaseTorque7, pointNumber, dHPA7 + (7 * (dLocTP + (Math.PI / 2))) - (Math.PI / 2), ActivateColumn.Yes, FromExperiment);
		}
		#endregion
	}
}
