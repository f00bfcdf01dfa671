namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    /// <summary>
    /// Indicates whether there is an AutoLoader or an AutoSampler attachment for the TGA
    /// </summary>
    public enum TGAAutoSamplerOption
    {
        /// <summary>
        /// The value is set to 0 explicitly, so AutoSampler gets 1 implicitly. Reordering or
        /// inserting members would change the numbers stored for existing settings.
        /// </summary>
        AutoLoader = 0,
        /// <summary>
        /// Implicitly 1.
        /// </summary>
        AutoSampler,
        Locatable = 2,
        NoAutoSampler = 3,
        None = 4,
        Semi = 5,
        Simple = 6,
        TGATaringTray = 7,
    }
}
