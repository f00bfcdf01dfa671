using System;
// ReSharper disable InconsistentNaming

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Persisted point bits. Per the existing note, the next free bit is 0x100, and no existing
    /// value may be reused.
    /// </summary>
    [Flags]
    public enum ResultsPointStoredFlags
    {
        None = 0,
        Bookmarked = 1,
        MarkedInvalid = 2,
        MarkedHidden = 4,
        ModifiedSinceCreation = 8,
        HasComments = 0x10,
        HasAttachments = 0x20,
        IsAnnotation = 0x40,
        RecalcData = 0x80,
        // Next available bit 100
    }

    [Flags]
    public enum ResultsPointUnstoredFlags
    {
        /// <summary>
        /// There are no unstored point flags yet, so only None exists.
        /// </summary>
        None = 0,
    }
}
