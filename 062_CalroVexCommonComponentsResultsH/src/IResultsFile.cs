/*
 * Declares the full results file contract, the split of one BitVector32 of column flags into three
 * packed sections, and the settings object handed to save routines.
 */
using System.Runtime.InteropServices;

using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Full results file contract, made by joining the main part and the extended part.
    /// </summary>
    public interface IResultsFile : IResultsFileMain, IResultsFileEx
    {
    }

    [ComVisible(false)]
    public static class ResultsColumnFlagsSections
    {
        public const short StoredFlagsMaxValue = short.MaxValue;
        public const short UnstoredFlagsMaxValue = 255;
        public const short UserFlagsMaxValue = 255;

        public static readonly System.Collections.Specialized.BitVector32.Section StoredFlags;
        public static readonly System.Collections.Specialized.BitVector32.Section UnstoredFlags;
        public static readonly System.Collections.Specialized.BitVector32.Section UserFlags;

        /// <summary>
        /// CreateSection sizes each section by the bits its maximum needs: 32767 takes 15 bits, so
        /// StoredFlags holds bits 0 to 14, and each 255 takes 8 bits, putting UnstoredFlags at bits
        /// 15 to 22 and UserFlags at 23 to 30, 31 bits in all.
        /// </summary>
        static ResultsColumnFlagsSections()
        {
            StoredFlags = System.Collections.Specialized.BitVector32.CreateSection(StoredFlagsMaxValue);
            // Each section is placed right after the one passed in, so these three assignments
            // must run in this order.
            UnstoredFlags = System.Collections.Specialized.BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);
            UserFlags = System.Collections.Specialized.BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
        }
    }

    /// <summary>
    /// Settings structure passed to save routines
    /// </summary>
    [ComVisible(false)]
    public class ResultsDocSaveSettings
    {
        public bool ExcludeImages { get; set; }
    }
}
