using System;
using System.Globalization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.TTS
{
	/// <summary>
	/// The choices of the generate-master-curve dialog: where the master curve is referred to
	/// (the reference temperature, or a temperature, frequency or angular frequency the user
	/// gives in Value) and which shift model is fitted. Load and Save keep them in the user
	/// settings, so the dialog opens with the last choices.
	/// </summary>
	public class TTSGenerateMasterCurveOptions
	{
		private const string SettingsKey = "TTSGenerateMasterCurve";
		private const string GenerateAtSubKey = "GenerateAt";
		private const string ModelSubKey = "Model";
		private const string ValueSubKey = "Value";

		public TTSMasterCurveGenerateAt GenerateAt { get; set; } = TTSMasterCurveGenerateAt.ReferenceTemperature;

		public TTSMasterCurveModel Model { get; set; } = TTSMasterCurveModel.WLF;

		/// <summary>
		/// The temperature, frequency or angular frequency the curve is referred to, in the base
		/// units of that quantity; unused for the reference temperature.
		/// </summary>
		public double Value { get; set; }

		public void Load(IPreferences preferences)
		{
			if (preferences == null)
				return;

			if (Enum.TryParse(Convert.ToString(preferences.GetUserSetting(SettingsKey, GenerateAtSubKey, GenerateAt.ToString()), CultureInfo.InvariantCulture), out TTSMasterCurveGenerateAt generateAt))
				GenerateAt = generateAt;
			if (Enum.TryParse(Convert.ToString(preferences.GetUserSetting(SettingsKey, ModelSubKey, Model.ToString()), CultureInfo.InvariantCulture), out TTSMasterCurveModel model))
				Model = model;
			if (double.TryParse(Convert.ToString(preferences.GetUserSetting(SettingsKey, ValueSubKey, Value.ToString("R", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double value))
				Value = value;
		}

		public void Save(IPreferences preferences)
		{
			if (preferences == null)
				return;

			preferences.SetUserSetting(SettingsKey, GenerateAtSubKey, GenerateAt.ToString());
			preferences.SetUserSetting(SettingsKey, ModelSubKey, Model.ToString());
			preferences.SetUserSetting(SettingsKey, ValueSubKey, Value.ToString("R", CultureInfo.InvariantCulture));
		}
	}
}
