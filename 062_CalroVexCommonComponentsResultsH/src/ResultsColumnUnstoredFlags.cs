/*
 * Declares unstored per-column bits, read and set through GetColumnFlag and SetColumnFlag.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    [Flags]
    public enum ResultsColumnUnstoredFlags
    {
        None = 0,
        NotStoredWithFile = 1,
        Calculated = 4,
        Empty = 8,
        WriteMask = 16,
        DimensiongChangeFlag=32,
    }
}
