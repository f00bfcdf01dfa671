namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{ 
    /// <summary>
    /// Values are fixed explicitly and may be stored, so they must not be renumbered.
    /// </summary>
    public enum DSCModulatedRampType
    {
        /// <summary>
        /// Gaps in the values (3 to 5, 7 to 99) are intentional; new members must not reuse the
        /// taken values.
        /// </summary>
        Conventional = 0,
        // These are derived from TemperatureModulatedRampType
        HeatOnly = 1,
        /// <summary>
        /// Per its comment, these values are derived from TemperatureModulatedRampType and so must
        /// keep their numbers.
        /// </summary>
        QuasiIsothermal = 2,
        /// <summary>
        /// 6 skips over 3 to 5.
        /// </summary>
        RevHeatCapacityData = 6,
        // this is a custom ramp type that extends the TemperatureModulatedRampType
        Custom = 100
    }
}
