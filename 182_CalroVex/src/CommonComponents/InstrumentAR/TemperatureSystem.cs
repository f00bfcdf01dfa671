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
        Last = 15
    }
}
