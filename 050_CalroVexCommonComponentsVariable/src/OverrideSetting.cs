namespace CalroVex.CommonComponents.Variables
{
	public enum OverrideSetting
	{
		Name,
		SortName,
		Units,
		Precision,
		OutputStyle,
		Factor,
		SwitchText,
		/// <summary>
		/// Set to 8 by hand, so 7 and 9 to 19 are unused. UnitsMultiplier2 to 5 take 21 to 24.
		/// </summary>
		UnitsIndex = 8,
		/// <summary>
		/// used multiplier instead of UnitsMultiplier because this was existing format
		/// </summary>
		UnitsMultiplier = 20,
		UnitsMultiplier2,
		UnitsMultiplier3,
		UnitsMultiplier4,
		UnitsMultiplier5,
		DisplayedBinaryTypeName = 25,
		DisplayUnits = OutputStyle,
		DisplayPrecision = Precision,
		DisplayName = Name,
		PreferredUnitMagnitude = UnitsMultiplier,
		// Members the main program's callers use.
		BypassConversion = 1000,
		LocalNumericPrecision = Precision,
		MainUnits = Units,
		MultiplierType0 = UnitsMultiplier,
		NumDecimalDigits = Precision,
		Unit = Units,
		Unit0 = Units,
		UnitPreference = Units,
	}
}
