namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Segments
{
    /// <summary>
    /// Enumeration to support the autosampler move lid segment definitions.  I can't reference Mercury directly here so I hard coded
    /// these types into this file.  This is to support build flow safey - if the types change - compiler fails.
    /// </summary>
    public enum MoveLidEnum
    {
        /// <summary>
        /// Open command
        /// </summary>
        Open = 0,

        /// <summary>
        /// Close command
        /// </summary>
        Close = 1
    }
}
