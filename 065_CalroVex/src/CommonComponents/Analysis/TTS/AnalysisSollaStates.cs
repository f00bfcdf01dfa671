/*
 * Option enums for TTS settings: auto-shift selection, zone removal at session end, shift rules
 * and type, the master curve model, frequency suppression, the generation point and the y shift
 * base.
 */
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;


namespace CalroVex.CommonComponents.Analysis.TTS
{
	public enum TTSAutoShiftYVariableSelection
	{
		SelectedOnly, All, PriorSelection
	}

	public enum TTSRemoveZoneOnEndSessionType
	{
		No, Prompt, Yes
	}

	public enum TTSYShiftRule
	{
		None, Positive, Negative, MinusX, PlusX, PositiveAndMinusX,
		Frequency, DEFrequency, JEstar, Compliance, Modulus, Temperature
	}

	public enum TTSXShiftRule
	{
		Positive, Negative
	}

	public enum TTSShiftType
	{
		XOnly, XAndY
	}

	public enum TTSMasterCurveModel
	{
		Arrhenius, WLF
	}

	public enum TTSMasterCurveSuppressFrequency
	{
		No, Yes,
		/// <summary>
		/// None is an alias of No, and both are 0.
		/// </summary>
		None = No
	}
	
	public enum TTSMasterCurveGenerateAt
	{
		ExplicitTemperature, ReferenceTemperature, ExplicitFrequency, ExplicitAngularFrequency,
		/// <summary>
		/// These three names alias ExplicitTemperature, ExplicitFrequency and
		/// ExplicitAngularFrequency, which have the values 0, 2 and 3, so ToString may return
		/// either name for those values.
		/// </summary>
		TemperatureValue = ExplicitTemperature,
		FrequencyValue = ExplicitFrequency,
		AngularFrequencyValue = ExplicitAngularFrequency
	}

	public enum TTSYShiftBaseType
	{
		None, Temperature, TemperatureDensity
	}
}
