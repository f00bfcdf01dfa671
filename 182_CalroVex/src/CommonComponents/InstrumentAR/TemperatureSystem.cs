namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Identifies the type of temperature control system
    /// </summary>
    public enum TemperatureSystem
    {
        /// <summary>
        /// Not connected
        /// </summary>
        NotConnected = -1,

        /// <summary>
        /// No temperature controlling device is fitted
        /// </summary>
        None = 0,

        /// <summary>
        /// A Peltier temperature controlling device is fitted
        /// </summary>
        Peltier = 1,

        /// <summary>
        /// An electrically heated temperature controlling device is fitted
        /// </summary>
        Pt100 = 2,

        /// <summary>
        /// An Environmental Test Module device is fitted
        /// </summary>
        Etm = 3,

        /// <summary>
        /// A Peltier temperature controlling device used in conjunction with Julabo LH-45ME circulator
        /// </summary>
        Julabo = 4,

        /// <summary>
        /// A Peltier temperature controlling device used in conjunction with HOP recirculator
        /// </summary>
        HOP = 5,

        /// <summary>
        /// A Peltier temperature controlling device used in conjunction with the Upper Peltier Plate (UPP)
        /// </summary>
        Upp = 6,

        /// <summary>
        /// The Plate Mode Solid Bath Oven which contains a large bath of Heat Transfer Fluid (HTF) to heat the environment of the sample.
        /// </summary>
        OvenPlateMode = 7,

        /// <summary>
        /// The Solid Sample Mode Oven which uses a heat pipe to heat the sample directly.
        /// </summary>
        OvenSolidSampleMode = 8,

        /// <summary>
        /// A Peltier temperature controlling device contained within the concentric cylinders measuring system.
        /// </summary>
        PeltierConcentricCylinders = 9,

        /// <summary>
        /// The starch cell or temperature controller.
        /// </summary>
        StarchCell = 10,

        /// <summary>
        /// The Universal High Temperature (UHT) fixture
        /// </summary>
        Uhp = 11,

        /// <summary>
        /// The Extended High Temperature (UHT) fixture
        /// </summary>
        Ehp = 12,

        /// <summary>
        /// The Magneto fixture
        /// </summary>
        Magneto = 13,

        /// <summary>
        /// The Extended High Temperature (EHC) fixture
        /// </summary>
        Ehc = 14,

        /// <summary>
        /// The Humidity chamber
        /// </summary>
        HumidityChamber = 15,

        /// <summary>
        /// Last shares the value 15 with HumidityChamber and marks the end of the range; update it
        /// when a system is added after 15. NotConnected (-1) and None (0) are not real systems, so
        /// code that loops from 1 to Last visits only fitted types.
        /// </summary>
        Last = 15,

        UHP = Uhp,

        UppForcedConvection = 16,

        UPP = Upp,

        UhpPeltier = 17,

        UppOven = 18,

        EHP = Ehp,

        NotSet = 19,

        UhpHood = 20,

        UhpPlate = 21,

        UhpRoger = 22,

        UhpWater = 23,

        UppPeltier = 24,

        ArOven = 25,

        ArOven600 = 26,

        Cap = 27,

        Circulator = 28,

        Cube = 29,

        Default = 30,

        Fixture = 31,

        ForcedConvection = 32,

        ImmersionCell = 33,

        OvenChamberMode = 34,

        OvenDtm = 35,

        OvenForDma = 36,

        OvenOnPlatform = 37,

        PinchPeltier = 38,

        StarchPasting = 39,

        Underwater = 40,

        Unknown = 41,

        V2f3 = 42,

        Vtc1 = 43,

        Vtc2 = 44,
    }
}
