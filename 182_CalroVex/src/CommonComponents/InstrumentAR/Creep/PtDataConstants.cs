namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    /// <summary>
    /// Slot positions of a PtData record, by the names the creep steps use.
    /// </summary>
    internal static class PtDataConstants
    {
        public const int Gap = PtRequestIndex.Gap;
    }
}
