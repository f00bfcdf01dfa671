/*
 * Computes derived results for one data point at a time: each method reads values already stored
 * in Matrix for that point, combines them, and hands the number to RegisterResult under the
 * variable index it was given. Several methods read results that other calculators here produce.
 * The harmonic moduli read ExtensionalOscillatoryStrain, the Osp moduli read OspGStar, OspEStar
 * and OspDelta, and CalcJPrime and CalcJDoublePrime read JStarInterfacial. Those values must
 * therefore already be available for the point when the dependent method runs. All arithmetic is
 * on double, so a zero divisor gives Infinity or NaN rather than an exception.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	/// <summary>
	/// This class calculates the numerical values for the ARES configuations.
	/// </summary>
	public partial class ResultsMatrixCalculatorAresG3 : ResultsMatrixCalculatorRheologyGeneral
	{
		#region Results Matrix Calculations

		/// <summary>
		/// Loss part of the tensile modulus: (stress / strain) * sin(Delta). Example: stress 2000
		/// and strain 0.01 give 200000; with Delta = π/6 rad, sin is 0.5, so the result is 100000.
		/// Delta goes straight into Math.Sin, so it must be stored in radians. Zero strain gives
		/// Infinity, or NaN when the stress is also zero.
		/// </summary>
		void CalcEDoublePrime(int variableIndex, int pointNumber)
		{
			double TensileStrain, TensileStress, Delta;
			// Strain and stress are read back from their own calculators' results, not from raw
			// signals. This method depends on CalcExtensionalOscillatoryStrain and
			// CalcExtensionalOscillatoryStress having produced values for this point first.
			TensileStrain   = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain,   pointNumber);
			TensileStress   = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStress,   pointNumber);
			Delta           = Matrix.GetDouble(VariableConstants.Delta,                          pointNumber);
			RegisterResult(variableIndex, pointNumber, (TensileStress/TensileStrain) * Math.Sin(Delta));
		}

		/// <summary>
		/// Calculate Oscillatory Tensile Stress.
		/// </summary>
		void CalcExtensionalOscillatoryStress(int variableIndex, int pointNumber)
		{
			double Force, ShearConstant;
			Force = Matrix.GetDouble(RheologyVariableConstants.OscForce,   pointNumber);
			// When true-stress mode is on, the stress constant is recomputed for this point, so it
			// can change from point to point. Otherwise the fixed geometry.LinearStressConstant
			// applies to every point. Example: force 5 with a constant of 1000 registers 5000.
			ShearConstant = useTrueStressDMA() ? trueStrainStressConstant(pointNumber) : geometry.LinearStressConstant;
			RegisterResult(variableIndex, pointNumber, Force * ShearConstant);
		}

		/// <summary>
		/// Calc Oscillatory Tensile Strain
		/// </summary>
		void CalcExtensionalOscillatoryStrain(int variableIndex, int pointNumber)
		{
			double Disp, StrainMultiplier;
			Disp = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp,   pointNumber);
			// The same per-point GetLinearRateFactor multiplier also scales the commanded strain
			// and the strain rate. That keeps the measured strain, the commanded strain and the
			// rate consistent with each other.
			StrainMultiplier = GetLinearRateFactor(pointNumber);
			RegisterResult(variableIndex, pointNumber, Disp * StrainMultiplier);
		}

		/// <summary>
		/// Scales the commanded displacement by the same factor as the measured strain. A ratio of
		/// the two strains therefore equals the ratio of the raw displacements, which is what
		/// CalcStrainRatio computes directly.
		/// </summary>
		void CalcExtensionalOscillatoryStrainCommanded(int variableIndex, int pointNumber)
		{
			double DisplacementCommanded, LinearRateFactor;
			DisplacementCommanded   = Matrix.GetDouble(RheologyVariableConstants.DynDispStrainCmdData,   pointNumber);
			LinearRateFactor        = GetLinearRateFactor(pointNumber);
			RegisterResult(variableIndex, pointNumber, DisplacementCommanded * LinearRateFactor);
		}

		/// <summary>
		/// Real part of the second-harmonic modulus. The harmonic force is scaled by
		/// geometry.StressConstant, with no true-stress branch, and divided by the fundamental
		/// strain amplitude. The harmonic's phase is then corrected against the displacement phase
		/// before the cosine is taken.
		/// </summary>
		void CalcEPrime2(int variableIndex, int pointNumber)
		{
			double Force2, StrainAmplitude, Phase2, AdjPhase2ForAxialDisp;

			Force2      = Matrix.GetDouble(RheologyVariableConstants.OscForce2,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase2                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce2, pointNumber);
			// If the displacement is delayed by t, its phase shifts by ωt, but the n-th harmonic
			// shifts by nωt. Subtracting n times the displacement phase (here 2) removes that
			// common delay. Example: Phase2 = 1.0 and a displacement phase of 0.3 give 1.0 − 0.6 =
			// 0.4 rad, and cos 0.4 ≈ 0.921.
			AdjPhase2ForAxialDisp   = Phase2 - 2* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			// Math.Abs keeps the magnitude non-negative, so the sign of the result comes only from
			// the cosine of the adjusted phase. A zero strain amplitude gives Infinity or NaN.
			RegisterResult(variableIndex, pointNumber, Math.Abs(Force2 / StrainAmplitude) *  Math.Cos(AdjPhase2ForAxialDisp));
		}

		/// <summary>
		/// Imaginary counterpart of CalcEPrime2, with the same inputs and the same phase correction
		/// but sine instead of cosine. The square root of the sum of the two squared results
		/// returns |Force2 * StressConstant / strain|.
		/// </summary>
		void CalcEDoublePrime2(int variableIndex, int pointNumber)
		{
			double Force2, StrainAmplitude, Phase2, AdjPhase2ForAxialDisp;

			Force2      = Matrix.GetDouble(RheologyVariableConstants.OscForce2,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase2                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce2, pointNumber);
			// The factor 2 must match the harmonic number of the force being read. Copies of this
			// block for other harmonics change it to 3 through 9.
			AdjPhase2ForAxialDisp   = Phase2 - 2* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force2 / StrainAmplitude) *  Math.Sin(AdjPhase2ForAxialDisp));
		}

		/// <summary>
		/// Third-harmonic real modulus, built like CalcEPrime2 but with harmonic index 3 for both
		/// the force and the phase multiplier.
		/// </summary>
		void CalcEPrime3(int variableIndex, int pointNumber)
		{
			double Force3, StrainAmplitude, Phase3, AdjPhase3ForAxialDisp;

			Force3      = Matrix.GetDouble(RheologyVariableConstants.OscForce3,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase3                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce3, pointNumber);
			// Example: a raw third-harmonic phase of 2.0 and a displacement phase of 0.5 give 2.0
			// − 1.5 = 0.5 rad. cos 0.5 ≈ 0.878 scales the magnitude.
			AdjPhase3ForAxialDisp   = Phase3 - 3* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force3 / StrainAmplitude) *  Math.Cos(AdjPhase3ForAxialDisp));
		}

		/// <summary>
		/// Imaginary part at the third harmonic. It pairs with CalcEPrime3, using sine of the same
		/// adjusted phase.
		/// </summary>
		void CalcEDoublePrime3(int variableIndex, int pointNumber)
		{
			double Force3, StrainAmplitude, Phase3, AdjPhase3ForAxialDisp;

			Force3      = Matrix.GetDouble(RheologyVariableConstants.OscForce3,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase3                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce3, pointNumber);
			AdjPhase3ForAxialDisp   = Phase3 - 3* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force3 / StrainAmplitude) *  Math.Sin(AdjPhase3ForAxialDisp));     
		}

		/// <summary>
		/// Fourth-harmonic real modulus. The displacement phase is multiplied by 4, so a
		/// displacement phase of 0.25 rad removes a full radian from Phase4.
		/// </summary>
		void CalcEPrime4(int variableIndex, int pointNumber)
		{
			double Force4, StrainAmplitude, Phase4, AdjPhase4ForAxialDisp;

			Force4      = Matrix.GetDouble(RheologyVariableConstants.OscForce4,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase4                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce4, pointNumber);
			AdjPhase4ForAxialDisp   = Phase4 - 4* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force4 / StrainAmplitude) *  Math.Cos(AdjPhase4ForAxialDisp));
		}

		/// <summary>
		/// Fourth-harmonic imaginary modulus, with the same magnitude and adjusted phase as
		/// CalcEPrime4 but taking the sine.
		/// </summary>
		void CalcEDoublePrime4(int variableIndex, int pointNumber)
		{
			double Force4, StrainAmplitude, Phase4, AdjPhase4ForAxialDisp;

			Force4      = Matrix.GetDouble(RheologyVariableConstants.OscForce4,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase4                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce4, pointNumber);
			AdjPhase4ForAxialDisp   = Phase4 - 4* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force4 / StrainAmplitude) *  Math.Sin(AdjPhase4ForAxialDisp));
		}
		/// <summary>
		/// Fifth-harmonic real modulus. Example: Force5 * StressConstant = 50 and strain 0.01 give
		/// a magnitude of 5000. An adjusted phase of 0 gives 5000; π/2 gives about 0.
		/// </summary>
		void CalcEPrime5(int variableIndex, int pointNumber)
		{
			double Force5, StrainAmplitude, Phase5, AdjPhase5ForAxialDisp;

			Force5      = Matrix.GetDouble(RheologyVariableConstants.OscForce5,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase5                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce5, pointNumber);
			AdjPhase5ForAxialDisp   = Phase5 - 5* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force5 / StrainAmplitude) *  Math.Cos(AdjPhase5ForAxialDisp));
		}

		/// <summary>
		/// Fifth-harmonic imaginary modulus. With the example values from CalcEPrime5, an adjusted
		/// phase of π/2 gives 5000 here.
		/// </summary>
		void CalcEDoublePrime5(int variableIndex, int pointNumber)
		{
			double Force5, StrainAmplitude, Phase5, AdjPhase5ForAxialDisp;

			Force5      = Matrix.GetDouble(RheologyVariableConstants.OscForce5,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase5                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce5, pointNumber);
			AdjPhase5ForAxialDisp   = Phase5 - 5* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force5 / StrainAmplitude) *  Math.Sin(AdjPhase5ForAxialDisp));  
		}

		/// <summary>
		/// Sixth-harmonic real modulus. The adjusted phase is not wrapped into any range, which
		/// makes no difference because cosine is periodic.
		/// </summary>
		void CalcEPrime6(int variableIndex, int pointNumber)
		{
			double Force6, StrainAmplitude, Phase6, AdjPhase6ForAxialDisp;

			Force6      = Matrix.GetDouble(RheologyVariableConstants.OscForce6,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase6                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce6, pointNumber);
			AdjPhase6ForAxialDisp   = Phase6 - 6* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force6 / StrainAmplitude) *  Math.Cos(AdjPhase6ForAxialDisp));
		}

		/// <summary>
		/// Sixth-harmonic imaginary modulus, the sine counterpart of CalcEPrime6.
		/// </summary>
		void CalcEDoublePrime6(int variableIndex, int pointNumber)
		{
			double Force6, StrainAmplitude, Phase6, AdjPhase6ForAxialDisp;

			Force6      = Matrix.GetDouble(RheologyVariableConstants.OscForce6,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase6                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce6, pointNumber);
			AdjPhase6ForAxialDisp   = Phase6 - 6* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force6 / StrainAmplitude) *  Math.Sin(AdjPhase6ForAxialDisp));
		}

		/// <summary>
		/// Seventh-harmonic real modulus, with a phase multiplier of 7 and OscForce7 as the
		/// harmonic force.
		/// </summary>
		void CalcEPrime7(int variableIndex, int pointNumber)
		{
			double Force7, StrainAmplitude, Phase7, AdjPhase7ForAxialDisp;

			Force7      = Matrix.GetDouble(RheologyVariableConstants.OscForce7,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase7                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce7, pointNumber);
			AdjPhase7ForAxialDisp   = Phase7 - 7* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force7 / StrainAmplitude) *  Math.Cos(AdjPhase7ForAxialDisp));
		}

		/// <summary>
		/// Seventh-harmonic imaginary modulus, the sine counterpart of CalcEPrime7.
		/// </summary>
		void CalcEDoublePrime7(int variableIndex, int pointNumber)
		{
			double Force7, StrainAmplitude, Phase7, AdjPhase7ForAxialDisp;

			Force7      = Matrix.GetDouble(RheologyVariableConstants.OscForce7,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase7                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce7, pointNumber);
			AdjPhase7ForAxialDisp   = Phase7 - 7* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force7 / StrainAmplitude) *  Math.Sin(AdjPhase7ForAxialDisp));  
		}

		/// <summary>
		/// Eighth-harmonic real modulus. The divisor is still the fundamental strain amplitude, not
		/// a strain at the eighth harmonic.
		/// </summary>
		void CalcEPrime8(int variableIndex, int pointNumber)
		{
			double Force8, StrainAmplitude, Phase8, AdjPhase8ForAxialDisp;

			Force8      = Matrix.GetDouble(RheologyVariableConstants.OscForce8,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase8                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce8, pointNumber);
			AdjPhase8ForAxialDisp   = Phase8 - 8* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force8 / StrainAmplitude) *  Math.Cos(AdjPhase8ForAxialDisp));
		}

		/// <summary>
		/// Eighth-harmonic imaginary modulus, the sine counterpart of CalcEPrime8.
		/// </summary>
		void CalcEDoublePrime8(int variableIndex, int pointNumber)
		{
			double Force8, StrainAmplitude, Phase8, AdjPhase8ForAxialDisp;

			Force8      = Matrix.GetDouble(RheologyVariableConstants.OscForce8,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase8                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce8, pointNumber);
			AdjPhase8ForAxialDisp   = Phase8 - 8* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force8 / StrainAmplitude) *  Math.Sin(AdjPhase8ForAxialDisp));
		}

		/// <summary>
		/// Ninth-harmonic real modulus, the highest harmonic handled here. It uses a phase
		/// multiplier of 9 and OscForce9.
		/// </summary>
		void CalcEPrime9(int variableIndex, int pointNumber)
		{
			double Force9, StrainAmplitude, Phase9, AdjPhase9ForAxialDisp;

			Force9      = Matrix.GetDouble(RheologyVariableConstants.OscForce9,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase9                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce9, pointNumber);
			AdjPhase9ForAxialDisp   = Phase9 - 9* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force9 / StrainAmplitude) *  Math.Cos(AdjPhase9ForAxialDisp));
		}

		/// <summary>
		/// Ninth-harmonic imaginary modulus, the sine counterpart of CalcEPrime9.
		/// </summary>
		void CalcEDoublePrime9(int variableIndex, int pointNumber)
		{
			double Force9, StrainAmplitude, Phase9, AdjPhase9ForAxialDisp;

			Force9      = Matrix.GetDouble(RheologyVariableConstants.OscForce9,          pointNumber) * geometry.StressConstant;
			StrainAmplitude = Matrix.GetDouble(VariableConstants.ExtensionalOscillatoryStrain, pointNumber);

			Phase9                  = Matrix.GetDouble(RheologyVariableConstants.RawPhaseOscForce9, pointNumber);
			AdjPhase9ForAxialDisp   = Phase9 - 9* Matrix.GetDouble(RheologyVariableConstants.RawPhaseAxialDisp, pointNumber);

			RegisterResult(variableIndex, pointNumber, Math.Abs(Force9 / StrainAmplitude) *  Math.Sin(AdjPhase9ForAxialDisp));     
		}

		//*************************//
		// Harmonic Analysis Ratio //
		//*************************//
		#region Force Ratio

		void CalcOscForce2Ratio(int variableIndex, int pointNumber)
		{
			// The harmonic ratios divide raw force amplitudes with no geometry constant applied.
			// The result is dimensionless and does not depend on sample dimensions. Example: a
			// second-harmonic force of 0.5 over a fundamental of 10 gives 0.05. A zero fundamental
			// gives Infinity or NaN.
			double Force1, Force2;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force2  = Matrix.GetDouble(RheologyVariableConstants.OscForce2,     pointNumber);

			RegisterResult(variableIndex, pointNumber, Force2 / Force1);          
		}

		void CalcOscForce3Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force3;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force3  = Matrix.GetDouble(RheologyVariableConstants.OscForce3,     pointNumber);

			// Third-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force3 / Force1);
		}

		void CalcOscForce4Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force4;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force4  = Matrix.GetDouble(RheologyVariableConstants.OscForce4,     pointNumber);

			// Fourth-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force4 / Force1);
		}

		void CalcOscForce5Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force5;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force5  = Matrix.GetDouble(RheologyVariableConstants.OscForce5,     pointNumber);

			// Fifth-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force5 / Force1);
		}

		void CalcOscForce6Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force6;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force6  = Matrix.GetDouble(RheologyVariableConstants.OscForce6,     pointNumber);

			// Sixth-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force6 / Force1);            
		}

		void CalcOscForce7Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force7;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force7  = Matrix.GetDouble(RheologyVariableConstants.OscForce7,     pointNumber);

			// Seventh-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force7 / Force1);        
		}

		void CalcOscForce8Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force8;
			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force8  = Matrix.GetDouble(RheologyVariableConstants.OscForce8,     pointNumber);

			// Eighth-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force8 / Force1);
		}

		void CalcOscForce9Ratio(int variableIndex, int pointNumber)
		{
			double Force1, Force9;

			Force1  = Matrix.GetDouble(RheologyVariableConstants.OscForce,      pointNumber);
			Force9  = Matrix.GetDouble(RheologyVariableConstants.OscForce9,     pointNumber);

			// Ninth-harmonic force as a fraction of the fundamental.
			RegisterResult(variableIndex, pointNumber, Force9 / Force1);          
		}
		#endregion


		/// <summary>
		/// Stiffness in raw force per displacement units, with no geometry or strain factor
		/// applied. Example: 2 force units over 0.001 displacement units give 2000. Zero
		/// displacement gives Infinity or NaN.
		/// </summary>
		void CalcExtensionalStiffness(int variableIndex, int pointNumber)
		{
			double Force, Deflection;
			Force       = Matrix.GetDouble(RheologyVariableConstants.OscForce,        pointNumber);
			Deflection  = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp,    pointNumber);

			RegisterResult(variableIndex, pointNumber, Force / Deflection);
		}

		void CalcStrainRatio(int variableIndex, int pointNumber)
		{
			double Disp, DispCommanded;
			Disp    = Matrix.GetDouble(RheologyVariableConstants.OscAxialDisp,            pointNumber);
			DispCommanded = Matrix.GetDouble(RheologyVariableConstants.DynDispStrainCmdData,    pointNumber);

			// Measured over commanded displacement. A value of 1 means the displacement matched
			// the command, and 0.9 means it reached 90 % of it. A zero command gives Infinity or
			// NaN.
			RegisterResult(variableIndex, pointNumber, Disp / DispCommanded);
		}

		void CalcPretensionRatio(int variableIndex, int pointNumber)
		{
			double Tension, Force;
			Tension = Matrix.GetDouble(VariableConstants.NormalForce,       pointNumber);
			Force   = Matrix.GetDouble(RheologyVariableConstants.OscForce,  pointNumber);

			// Static normal force divided by the oscillatory force amplitude. Example: a normal
			// force of 2 with an oscillatory force of 0.5 gives 4.
			RegisterResult(variableIndex, pointNumber, Tension / Force);
		}

		void CalcXducerStiffness(int variableIndex, int pointNumber)
		{
			double Torque, XducerCompliance;
			Torque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
			XducerCompliance = Matrix.GetDouble(TartVariableConstants.XducerCompliance, pointNumber);
			// Divides the oscillatory torque by the stored transducer compliance value for this
			// point. A zero compliance gives Infinity or NaN.
			RegisterResult(variableIndex, pointNumber, Torque / XducerCompliance);
		}

		void CalcNXducerStiffness(int variableIndex, int pointNumber)
		{
			double Force, NXducerCompliance;
			Force = Matrix.GetDouble(RheologyVariableConstants.OscForce, pointNumber);
			NXducerCompliance = Matrix.GetDouble(TartVariableConstants.NXducerCompliance, pointNumber);

			// Divides the oscillatory force by the stored normal-transducer compliance value for
			// this point, in the same way as the torque case above.
			RegisterResult(variableIndex, pointNumber, Force / NXducerCompliance);
		}

		void CalcDisplacementFromDeltaLength(int variableIndex, int pointNumber)
		{
			double deltaLength = Matrix.GetDouble(VariableConstants.DeltaLength, pointNumber);

			// Registers DeltaLength unchanged, with no scaling or offset, under the requested
			// displacement variable.
			RegisterResult(variableIndex, pointNumber, deltaLength);
		}

		void CalcStrainRateFromAxialVel(int variableIndex, int pointNumber)
		{
			// Calc Strain Rate
			double AxialVelocity, StrainRate;

			AxialVelocity =
				Matrix.GetDouble(TartVariableConstants.AxialVelocity, pointNumber);
			// The same linear rate factor that converts displacement to strain converts axial
			// velocity to a strain rate. Example: a velocity of 0.02 with a factor of 50 gives
			// 1.0.
			StrainRate = GetLinearRateFactor(pointNumber);

			RegisterResult(variableIndex, pointNumber,
				AxialVelocity * StrainRate);
		}

		/// <summary>
		/// Calcualte UV Intensity parameter
		/// </summary>
		void CalcUVIntensity(int variableIndex, int pointNumber)
		{
			// get commanded values
			double powLevel = Matrix.GetDouble(TartVariableConstants.UVPowerCmd, pointNumber) * .01;

			// on/off indicator
			bool uvon = (Matrix.GetInt(TartVariableConstants.UVOptBits, pointNumber) & 0x01) == 0x01;
			// calc intensity
			double uvScale = ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool[RheologyScalarIds.UVScaleFactor]).GetDouble() * 40.0;
			// Intensity is (command * 0.01) * (scale factor * 40) + offset. Example: a command of
			// 50, scale 2 and offset 1 give 0.5 * 80 + 1 = 41. When bit 0 of UVOptBits is clear,
			// the result is 0.00 and the offset is not added.
			double uvOffset = ((SuperValue)((IHasScalars)Matrix.Zone).ScalarPool[RheologyScalarIds.UVScaleOffset]).GetDouble();

			// False means UV is requested OFF
			RegisterResult(variableIndex, pointNumber, uvon ? powLevel * uvScale + uvOffset : 0.00);

		}

		/// <summary>
		/// Calcualte UV Power
		/// </summary>
		void CalcUVPower(int variableIndex, int pointNumber)
		{
			// The power command is multiplied by 0.01, so a command of 75 registers 0.75. Only bit
			// 0 of UVOptBits is tested; other bits do not affect the result.
			double powLevel = Matrix.GetDouble(TartVariableConstants.UVPowerCmd, pointNumber) * .01;

			// on/off indicator
			bool uvon = (Matrix.GetInt(TartVariableConstants.UVOptBits, pointNumber) & 0x01) == 0x01;

			// False means UV is requested OFF
			RegisterResult(variableIndex, pointNumber, uvon ? powLevel : 0.00);
		}

		void CalcModulus(int variableIndex, int pointNumber)
		{
			// Calc Modulus
			double Stress, Strain;

			// Stress divided by strain. A zero strain gives Infinity or NaN.
			Stress = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
			Strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
			RegisterResult(variableIndex, pointNumber, Stress / Strain);
		}

		void CalcGStar(int variableIndex, int pointNumber)
		{
			// Calc Complex Modulus
			double GPrime, GDoublePrime;

			// Magnitude of the complex modulus, computed from its real and imaginary parts.
			// Example: G' = 3 and G'' = 4 give sqrt(9 + 16) = 5.
			GPrime = Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
			GDoublePrime = Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
			RegisterResult(variableIndex, pointNumber,
				Math.Sqrt(GPrime * GPrime + GDoublePrime * GDoublePrime));
		}

		void CalcJPrime(int variableIndex, int pointNumber)
		{
			// Calc JPrime
			double JStar, Delta;

			// Storage compliance is J* * cos(Delta). JStarInterfacial comes from CalcJStar as
			// 1/G*, so with G* = 5 and Delta = 0 the result is 0.2.
			JStar = Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
			Delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			RegisterResult(variableIndex, pointNumber, JStar * Math.Cos(Delta));
		}

		void CalcJDoublePrime(int variableIndex, int pointNumber)
		{
			// Calc JDoublePrime
			double JStar, Delta;

			// Loss compliance is J* * sin(Delta). Example: J* = 0.2 and Delta = π/2 give 0.2.
			JStar = Matrix.GetDouble(RheologyVariableConstants.JStarInterfacial, pointNumber);
			Delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			RegisterResult(variableIndex, pointNumber, JStar * Math.Sin(Delta));
		}

		void CalcJStar(int variableIndex, int pointNumber)
		{
			// Calc JStar
			double GStar;

			// Reciprocal of the complex modulus. A G* of 0 gives Infinity.
			GStar = Matrix.GetDouble(RheologyVariableConstants.GStarInterfacial, pointNumber);
			RegisterResult(variableIndex, pointNumber, 1 / GStar);
		}

		void CalcViscosity(int variableIndex, int pointNumber)
		{
			// Calc Viscosity.
			double ShearRate, Stress;

			ShearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
			Stress = Matrix.GetDouble(RheologyVariableConstants.ShearStressInterfacial, pointNumber);
			// Stress over shear rate. A zero shear rate gives Infinity or NaN.
			RegisterResult(variableIndex, pointNumber, Stress / ShearRate);
		}

		void CalcEtaPrime(int variableIndex, int pointNumber)
		{
			// Calc Dynamic Viscosity
			double GDoublePrime, AngularFrequency;

			// Dynamic viscosity is the loss modulus over the angular frequency. Example: G'' = 100
			// at 10 rad/s gives 10.
			GDoublePrime = Matrix.GetDouble(RheologyVariableConstants.GDoublePrimeInterfacial, pointNumber);
			AngularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			RegisterResult(variableIndex, pointNumber, GDoublePrime / AngularFrequency);
		}

		void CalcEtaDoublePrime(int variableIndex, int pointNumber)
		{
			// Calc Viscous Dynamic Viscosity
			double GPrime, AngularFrequency;

			// Storage modulus over the angular frequency. Example: G' = 50 at 5 rad/s gives 10.
			GPrime = Matrix.GetDouble(RheologyVariableConstants.GPrimeInterfacial, pointNumber);
			AngularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			RegisterResult(variableIndex, pointNumber, GPrime / AngularFrequency);
		}

		void CalcGPrime(int variableIndex, int pointNumber)
		{
			// Calc GPrime
			double EtaMag, Delta, AngularFrequency;

			// Rebuilds the storage modulus from |η*| * ω * cos(Delta). Example: |η*| = 10, ω = 2
			// and Delta = 0 give 20.
			EtaMag = Matrix.GetDouble(RheologyVariableConstants.EtaStarInterfacial, pointNumber);
			Delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			AngularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			RegisterResult(variableIndex, pointNumber,
				EtaMag * AngularFrequency * Math.Cos(Delta));
		}

		void CalcGDoublePrime(int variableIndex, int pointNumber)
		{
			// Calc GDoublePrime
			double EtaMag, Delta, AngularFrequency;

			// Same product as CalcGPrime but with sin(Delta). Example: |η*| = 10, ω = 2 and Delta
			// = π/2 give 20.
			EtaMag = Matrix.GetDouble(RheologyVariableConstants.EtaStarInterfacial, pointNumber);
			Delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
			AngularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
			RegisterResult(variableIndex, pointNumber,
				EtaMag * AngularFrequency * Math.Sin(Delta));
		}

		void CalcOspGStar(int variableIndex, int pointNumber)
		{
			// Calc Oscillatory Torque Only Shear Modulus
			double Stress, Strain;

			// Magnitude of the Osp shear modulus, from its own stress and strain values, kept
			// separate from the main stress and strain variables.
			Stress = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStress, pointNumber);
			Strain = Matrix.GetDouble(RheologyVariableConstants.OspOscillatoryStrain, pointNumber);
			RegisterResult(variableIndex, pointNumber, Stress / Strain);
		}

		void CalcOspGPrime(int variableIndex, int pointNumber)
		{
			// Calc Oscillatory Torque Only Shear Modulus Real Part
			double GStar, Delta;

			// Real part uses OspGStar from CalcOspGStar and the separate OspDelta, not the general
			// Delta.
			GStar = Matrix.GetDouble(RheologyVariableConstants.OspGStar, pointNumber);
			Delta = Matrix.GetDouble(RheologyVariableConstants.OspDelta, pointNumber);
			RegisterResult(variableIndex, pointNumber, GStar * Math.Cos(Delta));
		}

		void CalcOspGDoublePrime(int variableIndex, int pointNumber)
		{
			// Calc Oscillatory Torque Only Shear Modulus Imaginary Part
			double GStar, Delta;

			// Imaginary part uses the same OspGStar and OspDelta as CalcOspGPrime, so the two
			// results share one magnitude.
			GStar = Matrix.GetDouble(RheologyVariableConstants.OspGStar, pointNumber);
			Delta = Matrix.GetDouble(RheologyVariableConstants.OspDelta, pointNumber);
			RegisterResult(variableIndex, pointNumber, GStar * Math.Sin(Delta));
		}

		void CalcOspEStar(int variableIndex, int pointNumber)
		{
			// oscillatory tensile stress only modulus
			double Stress, Strain;

			// Tensile counterpart of CalcOspGStar, using the Osp extensional stress and strain.
			Stress = Matrix.GetDouble(RheologyVariableConstants.OspExtensionalOscillatoryStress, pointNumber);
			Strain = Matrix.GetDouble(RheologyVariableConstants.OspExtensionalOscillatoryStrain, pointNumber);
			RegisterResult(variableIndex, pointNumber, Stress / Strain);
		}

		void CalcOspEPrime(int variableIndex, int pointNumber)
		{
			// Calc Oscillatory Tensile Only Modulus Real Part
			double EStar, Delta;

			// Real part of the Osp tensile modulus. It uses the same OspDelta that the shear Osp
			// moduli read.
			EStar = Matrix.GetDouble(RheologyVariableConstants.OspEStar, pointNumber);
			Delta = Matrix.GetDouble(RheologyVariableConstants.OspDelta, pointNumber);
			RegisterResult(variableIndex, pointNumber, EStar * Math.Cos(Delta));
		}

		void CalcOspEDoublePrime(int variableIndex, int pointNumber)
		{
			// Calc Oscillatory Tensile Only Modulus Imaginary Part
			double EStar, Delta;

			// Imaginary part of the Osp tensile modulus. Example: OspEStar = 1000 and OspDelta =
			// π/6 give 500.
			EStar = Matrix.GetDouble(RheologyVariableConstants.OspEStar, pointNumber);
			Delta = Matrix.GetDouble(RheologyVariableConstants.OspDelta, pointNumber);
			RegisterResult(variableIndex, pointNumber, EStar * Math.Sin(Delta));
		}
		#endregion
	}
}
