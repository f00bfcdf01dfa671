using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Persisted per-value bits. Hidden at 0x20 matches what SetValueHidden toggles.
    /// </summary>
    [Flags]
    public enum ResultsValueStoredFlags
    {
        None = 0,
        CloseToMachineLimits = 1,
        RequestedValueNotAttained = 2,
        InsufficientDataToCalculate = 4,
        ErrorDuringCalculation = 8,
        ModifiedSinceCreation = 0x10,
        Hidden = 0x20,
        OK = None,
    }

    [Flags]
    public enum ResultsValueUnstoredFlags
    {
        None = 0,
        /// <summary>
        /// Marks a value as not yet recalculated. It is never saved.
        /// </summary>
        Dirty = 1
    }

    public enum ResultsValueSpecialValue
    {
        None = 0,
        /// <summary>
        /// Undefined marks a value that holds no real measurement.
        /// </summary>
        Undefined = 0x1
    }
}
