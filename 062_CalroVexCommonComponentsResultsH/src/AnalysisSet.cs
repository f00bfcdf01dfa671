namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// The analysis set for an analysis.
	/// </summary>

	public enum AnalysisSet : int
	{
        /// <summary>
        /// The numbers are fixed explicitly, so any stored or cast int keeps its meaning only if
        /// existing values stay unchanged.
        /// </summary>
        General = 0,
		RheologyOsc = 1,
		RheologySteady = 2,
        Thermal = 3,
        ThermalAdvanced = 4,
        TGA = 5,
        TGAStep = 6,
        TMA = 7,
        DMA = 8,
        Full = 9
	}
}
