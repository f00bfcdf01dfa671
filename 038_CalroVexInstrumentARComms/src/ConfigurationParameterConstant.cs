namespace CalroVex.InstrumentARComms
{
	/// <summary>
	/// Represents the configuration parameters that can be read/set on this instrument object
	/// </summary>
	public enum ConfigurationParameterConstant
	{
		/// <summary>
		/// Numbers are explicit and not contiguous; gaps such as 2, 5 and 10 have no member, and
		/// declaration order does not follow value.
		/// </summary>
		InertiaCorrection = 0,
		BearingFrictionCorrection = 1,
		GapZeroSettingMode = 3,
		GapSetCompressionMode = 4,
		GapTemperatureCompensation = 6,
		TemperatureControl = 7,
		UppCirculatorMode = 8,
		UppCirculatorFluid = 11,
		/// <summary>
		/// Declared after UppCirculatorFluid but valued 9, so sorting by declaration does not sort
		/// by value.
		/// </summary>
		BearingMappingType = 9,
		MotorMode = 12,
		EtcLiquidNitrogenControl = 13,
		TorsonClampProtect = 14,
		UhpModellingEnabled = 15,
		SmartSwapEnabled = 17,
		/// <summary>
		/// Network address type - DHCP, or AutoIP
		/// </summary>
		NetworkAddressType = 18,
		BearingMode = 21,
		UPP_CIRCULATOR_MODE = UppCirculatorMode,
		UPP_COOLING_FLUID_TEMP_RANGE = UppCirculatorFluid
	}
}
