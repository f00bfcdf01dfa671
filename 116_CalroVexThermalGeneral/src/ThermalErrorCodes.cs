namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Notification codes of thermal general messages. The values are of our own choosing (no
    /// file gives them), after the thermal notification numbers.
    /// </summary>
    public static class ErrorCode
    {
        public const ushort EXCEPTION = 12039;
    }

    /// <summary>
    /// Holder of the general error code enumeration.
    /// </summary>
    public static class EnumUtils
    {
        /// <summary>
        /// General error notification codes. The value is of our own choosing (no file gives it).
        /// </summary>
        public enum ErrorCode : ushort
        {
            GeneralError = 12040,
        }
    }

    /// <summary>
    /// Notification codes of firmware/GUI errors. The value is of our own choosing (no file gives
    /// it).
    /// </summary>
    public enum SHMErrID : ushort
    {
        GUIFWPerfectStormException = 12041,
    }
}
