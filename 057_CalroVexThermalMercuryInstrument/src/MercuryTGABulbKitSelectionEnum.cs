namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Kit Id to select a bulb item set.
    /// The meaning of a kit depends on the type of
    /// instrument.
    ///</summary>
    public enum MercuryTGABulbKitSelectionEnum
    {
        /// <summary>
        /// Default is 0, and is also default(MercuryTGABulbKitSelectionEnum).
        /// </summary>
        Default = 0,        //!< For a Mercury TGA, the regular item set.
        /// <summary>
        /// Any number other than 0 or this one has no member.
        /// </summary>
        Taldario = 956387, //!< For a Mercury TGA, we can select the 956387.901 bulb items.
        Bulb_956387_901 = 956388,
    }
}
