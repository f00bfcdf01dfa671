/*
 * Small option enums for kinetics settings, from limit modes and model families to threading,
 * output modes and conversion ranges.
 */
namespace CalroVex.CommonComponents.Analysis.Models.Kinetics
{
	public enum ConversionLimitMode
	{
		Full, FromMax, Enthalpy
	}

	public enum KineticsType
	{
		IsoRate, IsoConv
	}

	/// <summary>
	/// Kamal is 5 here but 7 in IsoKineticsSetModel, so an integer cast between the two types turns
	/// Kamal into Avrami.
	/// </summary>
	public enum IsoModelType
	{
		NOrder,
		AutoCatalyzed,
		FirstOrder,
		SecondOrder,
		ThirdOrder,
		Kamal
	}

	/// <summary>
	/// NOrder is 1 here but 0 in IsoModelType.
	/// </summary>
	public enum IsoCrystallModelType
	{
		NOrderPoly,
		NOrder,
		AutoCatalyzed
	}
	
	public enum IsoKineticsSetModel
	{
		NthOrder, AutoCatalyzed, FirstOrder, SecondOrder, ThirdOrder,
		Avrami, Malkin, Kamal, 
		Uber1stPt, Uber4thPt,
	}
	
	public enum KineticsThreading
	{
		SeparateFgThrd, SimultaneousFgThrd,
		SeparateBkThrd,	SimultaneousBkThrd
	}

	public enum EnthalpyLimitMode
	{
		RxnStart, RxnEnd
	}

    public enum ConvOutputMode
    {
        Auto,
        IsoAvg,
        IsoConv,
        RampAvg,
        RampConv
    }

    public enum ConvRangeType
    {
        AllData,
        Explicit
    }

    public enum CrystallizationCalcMode
    {
        None, Enthalpy, FromLimits
    }
}
