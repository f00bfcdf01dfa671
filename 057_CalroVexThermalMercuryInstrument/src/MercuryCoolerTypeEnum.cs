/*
 * Numbers the cooler types. Names after the first run either take new numbers or alias earlier
 * members.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{

    /// <summary>
    /// These should match MercuryInstrumentType enum in c_modules.h
    /// from the instrument.
    /// </summary>
    public enum MercuryCoolerTypeEnum
    {
        InvalidCooler = 0,
        FinnedCooler = 1,
        QuenchCooler = 2,
        LNPCooler = 3,
        RCS_40 = 4,
        RCS_90 = 5,
        RCS_120 = 6,
        RCS_80L = 7,
        CC_FAC = 8,
        /// <summary>
        /// LastCooler is not the highest value: UnSet is 10, and the entries run on to 53.
        /// </summary>
        LastCooler = 9,
        UnSet = 10,
        Ln2p = 11,
        /// <summary>
        /// LN2P aliases Ln2p, so both are 11, and converting 11 to a string can yield either name.
        /// </summary>
        LN2P = Ln2p,
        FinnedAirCooler = 12,
        NoCooler = 13,
        ChillerCoolingAssemblyFlex = 14,
        EmaCooler = 15,
        EmaGn2 = 16,
        EmaIntraLnp = 17,
        IntraOrEmaGn2 = 18,
        Ln2Robotic = 19,
        LnpGN2EmaSub = 20,
        LnpGN2IntraSub = 21,
        /// <summary>
        /// None = 22 is distinct from InvalidCooler = 0 and NoCooler = 13, so a check for "no
        /// cooler" has several values to consider.
        /// </summary>
        None = 22,
        QuenchCoolingAssembly = 23,
        RefriferatedCoolingSystem80L = 24,
        RefrigeratedCoolingSystem120 = 25,
        RefrigeratedCoolingSystem40 = 26,
        RefrigeratedCoolingSystem90 = 27,
        ASC1 = 28,
        Ambient = 29,
        DISCOOLER = 30,
        FACS = 31,
        IntraCoolerLN2 = 32,
        IntraCoolerP = 33,
        Intracooler = 34,
        /// <summary>
        /// Invalid, LNP, RCS120, RCS40, RCS90, Quench and RCS80L alias earlier members and take no
        /// new number, which is why LNCS after Intracooler = 34 gets 35.
        /// </summary>
        Invalid = InvalidCooler,
        LNCS = 35,
        LNP = LNPCooler,
        LiqN2 = 36,
        NitrogenPlus = 37,
        RCS120 = RCS_120,
        RCS40 = RCS_40,
        RCS90 = RCS_90,
        Standard = 38,
        Extended = 39,
        PeltierCooled = 40,
        PortableCryoCooler = 41,
        Refrigerated = 42,
        RefrigeratedForTPC = 43,
        Subambient = 44,
        Subambient2 = 45,
        Subambient2S = 46,
        SubambientS = 47,
        Chiller150C = 48,
        Chiller300C = 49,
        ExternalCooler = 50,
        LNP96 = 51,
        Quench = QuenchCooler,
        RCF45 = 52,
        RCS80L = RCS_80L,
        /// <summary>
        /// USRefrigerator = 53 is the highest value.
        /// </summary>
        USRefrigerator = 53,
    }
}
