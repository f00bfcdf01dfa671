/*
 * Declares the stored per-column flag bits, one power of two each from 1 to 256, to be combined
 * with bitwise OR.
 */
using System;

namespace CalroVex.CommonComponents.ResultsHandler
{
    [Flags]
    public enum ResultsColumnStoredFlags
    {
        None = 0,
        ModifiedSinceCreation = 1,
        HiddenFromUser = 2,
        HasComments = 4,
        CalculatedDeleted = 8,
        HasNoValues = 16,
        Left = 32,
        AdaptiveFlag=64,
        StoredLastRun = 128,
        IsPrimaryColumn = 256
    }
}
