using System.Collections.Specialized;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// BitVector sections that define the results column flags.
    /// This class is only for internal use by ResultsDataColumn class.
    /// </summary>
    internal static class ResultsColumnFlagsSections
    {
        /// <summary>
        /// Results column flags section for stored flags, the largest 
        /// maximum value that can be used inside this section is 32767.
        /// </summary>
        public static readonly BitVector32.Section StoredFlags;
        /// <summary>
        /// Changing this value changes the section width and shifts the unstored and user sections,
        /// so flags packed under the old layout would no longer decode the same way.
        /// </summary>
        public const short StoredFlagsMaxValue = 32767;

        /// <summary>
        /// Results column flags section for unstored flags, the largest 
        /// maximum value that can be used inside this section is 255.
        /// </summary>
        public static readonly BitVector32.Section UnstoredFlags;
        /// <summary>
        /// 255 needs 8 bits, so this section occupies bits 15 to 22.
        /// </summary>
        public const short UnstoredFlagsMaxValue = 255;

        /// <summary>
        /// Results column flags section for user defined flags, the largest 
        /// maximum value that can be used inside this section is 255.
        /// </summary>
        public static readonly BitVector32.Section UserFlags;
        /// <summary>
        /// 255 needs 8 bits, so this section occupies bits 23 to 30 and leaves the top bit unused.
        /// </summary>
        public const short UserFlagsMaxValue = 255;

        /// <summary>
        /// Sections must be created in this order because each later one is placed directly after
        /// the one passed to it, so reordering moves every bit position. With maxima 32767, 255 and
        /// 255 they take 15, 8 and 8 bits, 31 of the 32 bits in total.
        /// </summary>
        static ResultsColumnFlagsSections()
        {
            // Stored flags starts at the lower part of a BitVector 32 bits type and
            // only uses 15 bit that is the resolution required for CURVE.
            StoredFlags = BitVector32.CreateSection(StoredFlagsMaxValue);

            // Unstored flags goes after stored flags up to 8 bits that can represent
            // the value 255.
            UnstoredFlags = BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);

            // User flags goes after unstored flags and is implemented as an uint8 to
            // be stored in then currently existing PreferredScalarsPopupMenu in the 
            // TRIOS Software resources files.
            UserFlags = BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
        }
    }
}
