namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Stage and SerialNumber are settable inputs, while WriteResult and Message are read-only
    /// outputs.
    /// </summary>
    public interface IProgramSmartSwap
    {
        /// <summary> Representing states of the SmartSwap process </summary>
        ProgramSmartSwapStage Stage { get; set; }

        /// <summary> Non-standard serial number (not serial number means that the accessory is dumb) </summary>
        long SerialNumber { get; set; }

        /// <summary> The error value returned</summary>
        int WriteResult { get; }

        /// <summary> You can use this string to display messages on the instrument panel when the button is pressed</summary>
        string Message { get; }
    }
}
