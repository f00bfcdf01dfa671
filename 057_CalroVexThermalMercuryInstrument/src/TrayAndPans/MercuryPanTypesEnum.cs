namespace CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans
{
    /// <summary>
    /// None is 0 and is the default value.
    /// </summary>
    public enum MercuryPanTypesEnum
    {
        None = 0,                         //!< Unknown pan type (probably just not installed).
        /// <summary>
        /// The pan values run from 1 to 40 with no gaps.
        /// </summary>
        TzeroAlum = 1,               //!< TZero, Alum, RC, 0.1W
        TzeroAlumHermetic = 2,      //!< TZero, Alum, Hermetic, 0.1W
        TzeroAlumPinHoleHermetic = 3, //!< TZero, Alum, Hermetic, Pinhole, 0.1W
        TzeroAlodAlumHermetic = 4,   //!< TZero, Alood, Alum, Hermetic, 0.1W (for lid and aluminum microposit)
        Aluminum = 5,                     //!< CuPan, Alum, RC, 1.5W
        AluminumHermetic = 6,            //!< CuPan, Alum, Hermetic, 1.5W
        AluminumPinHoleHermetic = 7,    //!< CuPan, Alum, Hermetic, Pinhole, 1.5W
        AlodAluminumHermetic = 8,        //!< CuPan, Alood, Alum, Hermetic, 1.5W (for lid and aluminum microposit)
        HighVolume = 9,                    //!< CuPan, Alood, Alum, Hermetic, High Vol, 1.5W (for lid and aluminum microposit)
        PressureCapsule = 10,              //!< Pressure Capsule, SS, Hermetic, High Vol, Pressure,
        Gold = 11,                           //!< CuPan, Gold, RC, 1.5W
        GoldHermetic = 12,                  //!< CuPan, Gold, Hermetic, 1.5W
        Copper = 13,                         //!< CuPan, Copper, RC, 1.5W
        Platinum = 14,                       //!< Platinum, RC, 2W
        Graphite = 15,                       //!< Graphite, RC, 2W
        GlassCapillary = 16,                //!< Glass capillary tube, OD < 3.5mm, ID (varies), pre-loaded
        SfiAluminum = 17,                   //!< CuPan, Alum, special, 1.5W
        /// <summary>
        /// Other (18) is separate from None (0) and Unknown (99).
        /// </summary>
        Other = 18,                          //!< Unknown pan type (probably not identified)
        Platinum110ul = 19,             //!< Platinum, RC, 2W, 110ul
        Alumina90ul = 20,                 //!< Alumina, RC, 2W, 90ul
        Platinum100ul = 21,             //!< Platinum, RC, 2W, 100ul
        Alumina100ul = 22,               //!< Alumina, RC, 2W, 100ul
        Alumina250ul = 23,               //!< Alumina, RC, 2W, 250ul
        Platinum50ul = 24,               //!< Platinum, RC, 2W, 50ul
        PlatinumHT = 25,                 //!< High temperature platinum, RC, 3W
        SealedAluminum = 26,             //!< Hermetic aluminum, 90ul
        Glass = 27,                        //!< Glass, RC, 2W
        MetalizedQuartz = 28,           //!< Metalized quartz
        Alumina40ul = 29,                 //!< Alumina, 40ul
        Platinum40ul = 30,               //!< Platinum, 40ul
        Hemispherical180ul = 31,         //!< Hemispherical capsule
        TZeroAluminumLowMass = 32,     //!< TZero, Alum, RC, 0.1W
        Alumina80ul = 33,                 //!< Alumina, RC, 2W, 80ul
        HTPressureCapsule = 34,         //!< High Temperature Pressure Capsule, SS, Hermetic, High Vol, Pressure,
        Sapphire = 35,                       //!< Sapphire
        /// <summary>
        /// The comment marker here is "//&lt;!", not "//!&lt;".
        /// </summary>
        Inert = 36,                          //<! Inert pan: PCGliss, glass paddle
        SealedCopper = 37,              //<! Hermetic Copper
        ClassicAluminum20mm = 38,   //!< Classic Alimuniun 20mm
        CyclingCapsule = 39,            //!< Cycling Capsule SS sealed 28 ul; 1W/C
        StandardCapsule = 40,            //!< Standard High Pressure Capsule 134ul; 1.88 W/C
        /// <summary>
        /// Unknown and UnSet are 99 and 100, well past the contiguous range 0 to 40.
        /// </summary>
        Unknown = 99,           // Not part of InterOp Layer
        UnSet = 100,             // Not part of InterOp Layer
        // Names the test services use for the same pans
        _0 = None,
        AluminumOpen = Aluminum,
        MercuryPanTypes_AluminumStandard = Aluminum,
        PerFromJobFileConfig = Inert,
        SaTareableWithPunch = SealedAluminum,
        ALUM = 101,
        AluminumFlat = 102,
        COINCELL = 103,
        Empty = 104,
        HERMETIC = 105,
        HIGHPRESSURE = 106,
        HighTemperature = 107,
        MercuryHermeticCapsule = 108,
        ORIGINAL_PAN_50UL = 109,
        OtherDsc = 110,
        PAN_ALUMINUM = 111,
        PressureApplication = 112,
        STD_ALUMINUM = 113,
        Sample = 114,
        StandardAluminum = 115,
        TGA_TopLoading_Alox90 = 116,
        Tzero2Aluminum = 117,
        Aluminum_lidded = 118,
        CoinCell = COINCELL,
        SAMPLEPAN = Sample,
        // Names the SA, SDT and TMA instrument models use: the same pans under other names, and
        // (from 119 on, values of our own choosing) pans no value above stands for.
        NONE = None,
        NoPan = None,
        Undefined = UnSet,
        Platinum40 = Platinum40ul,
        Alumina40 = Alumina40ul,
        Alumina90 = Alumina90ul,
        Platinum110 = Platinum110ul,
        Alumina100uL = Alumina100ul,
        Aluminum40 = Aluminum,
        Gold40 = Gold,
        Copper40 = Copper,
        AluminumStandard = Aluminum,
        AluminumStandardHermetic = AluminumHermetic,
        GoldStandard = Gold,
        CopperStandard = Copper,
        PlatinumHiTempFlatBottom = PlatinumHT,
        SAMPLE_UNSEALED_PT = Platinum100ul,
        SAMPLE_UNSEALED_ALUMINA100 = Alumina100ul,
        SAMPLE_METALLIZED_QUARTZ = MetalizedQuartz,
        SAMPLE_HEMISPHERICAL = Hemispherical180ul,
        SAMPLE_TUNEABLE_SADR = SealedAluminum,
        LID = 119,
        QuartzPanLid = 120,
        CV = 121,
        ANY = 122,
        AluminaFlatBottom = 123,
        AluminaRoundBottom = 124,
        PlatinumFlatBottom = 125,
    }
}
