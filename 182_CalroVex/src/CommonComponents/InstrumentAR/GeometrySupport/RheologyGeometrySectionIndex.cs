namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// RheologyGeometrySectionIndex positions used by the AR instrument code (values of our own choosing).
    /// </summary>
    public static class RheologyGeometrySectionIndex
    {
        public const int StressFactor = 0;
        public const int StrainFactor = 1;
        public const int Gap = 2;
        public const int NewGap = 3;
        public const int Backoff = 4;
    }
}
