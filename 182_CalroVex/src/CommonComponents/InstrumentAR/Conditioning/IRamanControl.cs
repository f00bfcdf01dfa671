namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
	/// <summary>
	/// Control of Raman measurements.
	/// </summary>
	public interface IRamanControl
	{
		/// <summary>
		/// Starts the Raman measurement.
		/// </summary>
		void StartRamanMeasurement();
	}
}
