namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	Diagnostic signals that can be saved.
	/// </summary>
	public enum DiagnosticSignals
	{
		/// <summary>
		/// Bit flags; All combines the four signals, giving 15.
		/// </summary>
		None = 0,

		UppHeatSinkTemperature = 1,

		LppHeatSinkTemperature = 2,

		CirculatorSetTemperature = 4,

		CirculatorTemperature = 8,

		All = UppHeatSinkTemperature | LppHeatSinkTemperature | CirculatorSetTemperature | CirculatorTemperature,
	}
}
