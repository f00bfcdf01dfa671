namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// DANGER WILL ROBINSON: this enum must be kept in sync with the C enum.
    /// HW_modules_main.c HW_FUR_STATE_xxxx
    /// </summary>
    public enum MercuryFurnacePositionState
    {
        /// <summary>
        /// Moving = 0, Open = 1, Closed = 2. Adding a member in the middle would shift these
        /// values.
        /// </summary>
        Moving = 0,
        Open,
        Closed,
        // Names the PCU node uses: between the end positions the position is unknown
        Unknown = Moving,
        HallSensorOpen = Open,
        HallSensorClose = Closed,
        Undefined = 3,
    }
}
