namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Data storage for Mercury Instrument Model
    /// </summary>
   public enum MercuryInstrumentModels
    {
        /// <summary>
        /// The values go by position from Invalid = 0. Add new models only at the end, so the
        /// values of existing models stay the same.
        /// </summary>
        Invalid = 0,
        DSC2500,
        TGA5500,
        SDT650,
        SA,
        DMA,
        TMA450,
        DSC250,
        DSC25,
        TGA550,
        TGA55,
        SDT650LT,
        SDT65,
        DSC25P, //p is for India
        HPTGA750,
        X3DSC,
        DSC250M,//m is for Russia
        DSC25M,//m is for Russia
        TMA4500,
        HPTGA75,
        TMA450EM, // EMEA variant
        HR10,
        HR20,
        HR30,// the hekla uses it
        HPTGA7500,
        TMARH,
        BQR,
        COINCELLDSC,
        DSC25JPN,// JPN is for Japan
        DSC25L, // L is for Laser ACC
   }
}
