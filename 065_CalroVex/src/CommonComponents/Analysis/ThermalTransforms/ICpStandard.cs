namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
	/// <summary>
	/// CpRunType defines what type of cp file (baseline, sapphire, sample) the cp is run for. Empty file is also a possiblity
	/// </summary>
	internal enum CpRunType
	{
		/// <summary>
		/// None marks a run with no cp file, which the other three members cannot express.
		/// </summary>
		None,
		Baseline,
		Sapphire,
		Sample
	}

	/// <summary>
	/// Defines the heat capacity file type
	/// </summary>
	public enum HeatCapFileType
	{
		Baseline,
		Sapphire,
		Sample
	}

	/// <summary>
	/// Undefined is the first member, so a default-initialised value reads as no ramp type chosen.
	/// </summary>
	public enum AnalysisThermalRampType
	{
		Undefined,
		ConversionRamp,
		ConversionIso,
		ASTMKinetics,
		IsoKinetics,
		Purity,
		BDKinetics,
		CrystallizationRamp,
		CrystallizationIso,
		MFKineticsEa,
		MFKineticsConvLevel,
		TempLagCal,
		RateConst,
		Sollia,
		TGAConversionRamp,
		TGAConversionIso,
		FlynnWallKinetics,
		TGAHeatingRate,
		ASTMKineticsForTesting,
		MFKIsoTemperatureZone,
		ArrheniusKinetics,
		ArrheniusRateConst,
		ConvesionTemperatureProgram,
		KineticAdvanced,
		KineticDynamic,
		KineticExpDecay,
		KineticIsothermal,
		ReactionIsoconversional,
		ReactionIsothermalTempSignal,
		ReactionIsothermalTimeSignal,
		TOPEM
	}

	public enum ReactionModel
	{
		NthOrder,
		AutoCatalyzed,
		FirstOrder,
		SecondOrder,
		ThirdOrder,
		Avrami,
		Malkin,
		Kamal,
		Other,
		FlynnWall,
		None
	}

	public enum MFKCalcType
	{
		Linear,
		Nonlin1,
		Nonlin2,
		Rigorous
	}

	/// <summary>
	/// Cp is evaluated for a temperature; TMin and TMax give the temperature range the standard
	/// covers.
	/// </summary>
	public interface ICpStandardEx
	{
		double Cp(double temp);
		double TMin { get; }
		double TMax { get; }
		double Mw { get; }
		/// <summary>
		/// Rebuild is declared separately so an implementation can recompute its data after its
		/// inputs change.
		/// </summary>
		void Rebuild();
		string Name { get; set; }
	}

	public interface IHasKinetics
	{
		double ActivationEnergy { get; set; }
		double PreExpFactor { get; set; }
		double TempMin { get; set; }
		double TempMax { get; set; }
		double ReactionOrderN { get; set; }
		double ReactionOrderM { get; set; }
		ReactionModel ReactionModel { get; set; }
	}

	/// <summary>
	/// IMFKCalcMatrix is an interface to calculate the Ea and Aa at a specified
	/// conversion using a variety of MFK techniques
	/// </summary>
	public interface IMFKCalcMatrix
	{
		/// <summary>
		/// The conversion level at which Ea and Aa are calculated.
		/// </summary>
		double Conversion { get; }

		TAMatrix MFKMatrix { get; }
		/// <summary>
		/// Returns a success flag; Ea and EaErr are out parameters and are always assigned, even
		/// when the result is false.
		/// </summary>
		bool CalculateEa ( out double Ea, out double EaErr);
		/// <summary>
		/// Takes Ea as input, so CalculateEa has to be called first to supply it.
		/// </summary>
		double CalculateAa(double Ea);
		MFKCalcType CalcType { get; }
	}
}
