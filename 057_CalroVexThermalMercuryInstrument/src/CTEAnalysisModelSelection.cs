namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum CTEAnalysisModelSelection
    {
        /// <summary>
        /// The names suggest alpha at one point, between two points, or from a fit; the code gives
        /// no more than that.
        /// </summary>
        AlphaAtX = 0,
        AlphaX1ToX2, 
        AlphaFitX1ToX2
    }
}
