using System.Collections.Generic;

namespace CalroVex.InstrumentMercuryTmaRH.ProcedureClasses
{
    /// <summary>
    /// Signal numbers the node asks for; the node copies them, so callers' edits to its lists leave
    /// these intact.
    /// </summary>
    public static class TmaRHSignalLists
    {
        // The standard TMARH list of signals received in each status message
        public static List<int> TmaRHStandardSignalList = new List<int> { 1, 116, 97, 39, 13, 16, 19, 37 };

        // The extended TMARH list of signals.
        public static List<int> TmaRHExtendedSignalList = new List<int>
        {96, 76, 37, 112, 113, 115, 106, 107, 123, 90, 34, 19,
         21, 22, 23, 25, 26, 27, 29, 53, 65, 70, 71, 76, 77, 78, 85, 86, 87, 122
        };

    }
}
