namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// Notification codes of the LS1 experiment context, following the LS1 codes 50010-50022.
    /// </summary>
    public enum ExperimentContextProxyErrors : ushort
    {
        /// <summary>Peak-valley data are missing, so peak-valley detection is disabled.</summary>
        PvMissingData = 50023,
    }
}
