namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Constants shared by the analysis steps.
    /// </summary>
    public static class AnalysisConstants
    {
        /// <summary>
        /// Values below this are taken as zero, so a step does not divide by them. 1.0E+35 is the
        /// steps' large value, and this is its reciprocal.
        /// </summary>
        public const double NearZero = 1.0E-35;
    }
}
