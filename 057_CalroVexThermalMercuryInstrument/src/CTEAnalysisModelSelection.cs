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
        AlphaFitX1ToX2,
        // Other names callers use, matched by the label each is shown with: the single-point
        // model (also the default) and the two-point and fit models.
        AlphaAtx = AlphaAtX,
        AlphaX1 = AlphaAtX,
        AlphaX1Model = AlphaAtX,
        NoAnalysis = AlphaAtX,
        DEFAULT = AlphaAtX,
        MeanAlpha = AlphaX1ToX2,
        AlphaFit = AlphaFitX1ToX2
    }
}
