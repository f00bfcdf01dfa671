/*
 * Bit flags for axis scaling that combine with |. Linear is zero, meaning no flag is set.
 */
using System;

namespace CalroVex.CommonComponents.General
{
    [Flags]
    public enum AxisScaleTypes
    {
        Linear = 0,
        Log = 1 << 0,
        Logarithmic = Log,
        Normalized = 1 << 1,
        Absolute = 1 << 2,
        Inverted = 1 << 3,
        /// <summary>
        /// All is 15 and leaves out Reciprocal (16) and SymmetricLog (32).
        /// </summary>
        All = Log | Normalized | Absolute | Inverted,
        Reciprocal = 1 << 4,
        // Masks the main program tests each flag with.
        LogMask = Log,
        NormalizedMask = Normalized,
        AbsoluteMask = Absolute,
        InverseMask = Inverted,
        SymmetricLog = 32,
    }
}
