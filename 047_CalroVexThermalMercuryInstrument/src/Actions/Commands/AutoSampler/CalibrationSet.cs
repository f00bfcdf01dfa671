namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    /// <summary>
    /// Enumeration to unify references and handling of the this Autosampler's calibration sets
    /// </summary>
    public enum CalibrationSet
    {
        /// <summary>
        /// Enumeration to use factory type calibration, to restore the system to factory calibration only
        /// </summary>
        FactoryCalibration = 0,

        /// <summary>
        /// Enumeration to use hard coded default/generic calibration constants. These are pre-determined, compiled
        /// constants that we can use to as a starting point if other stored calibrations completely fail, but may
        /// be better than nothing in an otherwise unrecoverable scenario.
        /// </summary>
        HardCodedDefaults = 1,

        /// <summary>
        /// Enumeration to use user calibration, persisted in either the app nvmem or the tray on disk
        /// </summary>
        UserCalibration = 2,

        /// <summary>
        /// Enumeration to use the latest active calibration. This is the most up to date results of autosampler calibrations. This set will
        /// only be written to flash after a stability period or after a move command that defines absolute positition
        /// </summary>
        ActiveCalibration = 3,

        // The names the SDT autosampler node uses: the manufacturer's stored set and the user's
        // stored (current) set
        StoredMfgCal = FactoryCalibration,
        StoredCurrentCal = UserCalibration
    }
}
