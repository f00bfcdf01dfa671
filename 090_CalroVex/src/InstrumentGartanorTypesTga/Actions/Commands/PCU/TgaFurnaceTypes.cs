namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.PCU
{
    /// <summary>
    /// Unknown is 0, so an unset or default value reads as Unknown. The other kinds follow at 1, 2
    /// and 3. Append new furnace kinds at the end to keep existing numbers unchanged.
    /// </summary>
    public enum TgaFurnaceTypes
    {
        /// <summary>
        /// Unknown furnace
        /// </summary>
        Unknown,
        /// <summary>
        /// Standard furnace
        /// </summary>
        STDFurnace,
        /// <summary>
        /// Simultaneous EGA Furnace
        /// </summary>
        EGAFurnace,
        /// <summary>
        /// Infrared Furnace
        /// </summary>
        IRFurnace
    }
}
