/*
 * Declares per-value flags: stored bits for validity and state conditions up to 0x10000 with many
 * alias names, an unstored Dirty bit, and a plain special-value marker.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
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
        /// <summary>
        /// OK, Stored_NoFlags, StoredOk, Normal and NotStored all equal None (0), and
        /// x.HasFlag(None) is true for every x, so test for no flags with x == None.
        /// </summary>
        OK = None,
        Temperature = 0x40,
        Saturated = 0x80,
        Limit_NormalForceReading = 0x100,
        Limit_TemperatureReading = 0x200,
        GreaterThanLimit = 0x400,
        BelowTolerance = 0x800,
        OutOfRange = 0x1000,
        Partial = 0x2000,
        NotMatchStep = 0x4000,
        Stored_NoFlags = None,
        StoredOk = None,
        Normal = None,
        /// <summary>
        /// These names alias existing bits: CalculateFailed, InvalidCalculation and
        /// ValidityErrorDuringCalc all equal ErrorDuringCalculation (8), so OR-ing them together
        /// adds nothing.
        /// </summary>
        CloseToLimits = CloseToMachineLimits,
        CalculateFailed = ErrorDuringCalculation,
        InvalidCalculation = ErrorDuringCalculation,
        OutsideOfRange = OutOfRange,
        // Names the main program's callers use.
        Modified = ModifiedSinceCreation,
        ValidityCloseToMachineLimits = CloseToMachineLimits,
        ValidityRequestedNotAttained = RequestedValueNotAttained,
        ValidityInsufficientData = InsufficientDataToCalculate,
        ValidityErrorDuringCalc = ErrorDuringCalculation,
        NotStored = None,
        /// <summary>
        /// Variable and UserInsertedData carry on the power-of-two run after NotMatchStep (0x4000),
        /// taking 0x8000 and 0x10000.
        /// </summary>
        Variable = 0x8000,
        UserInsertedData = 0x10000,
    }

    [Flags]
    public enum ResultsValueUnstoredFlags
    {
        None = 0,
        Dirty = 1
    }

    /// <summary>
    /// Not marked [Flags], so Undefined is a single case rather than a bit meant to be combined.
    /// </summary>
    public enum ResultsValueSpecialValue
    {
        None = 0,
        Undefined = 0x1
    }
}
