using System;
using System.Collections.Specialized;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Stores the section and max values for the different flag types used in ResultsPointFlags
    /// </summary>
    internal static class ResultsPointFlagsSections
    {
        /// <summary> The stored flags</summary>
        public static readonly BitVector32.Section StoredFlags;
        /// <summary> The unstored flags</summary>
        public static readonly BitVector32.Section UnstoredFlags;
        /// <summary> The user flags</summary>
        public static readonly BitVector32.Section UserFlags;

        /// <summary> The maximum value for stored flags</summary>
        public const Int16 StoredFlagsMaxValue   = 32767;
        /// <summary> The maximum value for unstored flags</summary>
        public const Int16 UnstoredFlagsMaxValue = 255;
        /// <summary> The maximum value for user flags</summary>
        public const Int16 UserFlagsMaxValue = 255;

        static ResultsPointFlagsSections()
        {
            // Each max value fixes the section width. 32767 needs 15 bits (bits 0–14), and each
            // 255 needs 8 bits. Unstored flags use bits 15–22 and user flags use bits 23–30, which
            // fills 31 of the 32 bits.
            StoredFlags   = BitVector32.CreateSection(StoredFlagsMaxValue);
            UnstoredFlags = BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);
            UserFlags = BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
        }
    }

    /// <summary>
    /// Stores the section and max values for the different flag types used in
    /// ResultsValueFlagsSections.
    /// Note that we are storing the SpecialValue in its own section and sizing it
    /// for values up to 15, even though we only use one. This is because we need to show
    /// we can support a possible future number of different SpecialValueTypes but
    /// don't actually want to store any actual type currently.
    /// </summary>
    internal static class ResultsValueFlagsSections
    {
        /// <summary> The stored flags</summary>
        public static readonly BitVector32.Section StoredFlags;
        /// <summary> The unstored flags</summary>
        public static readonly BitVector32.Section UnstoredFlags;
        /// <summary> The special value</summary>
        public static readonly BitVector32.Section SpecialValue;
        /// <summary> The user flags</summary>
        public static readonly BitVector32.Section UserFlags;

        /// <summary> The maximum value for stored flags</summary>
        public const Int16 StoredFlagsMaxValue = 32767;
        /// <summary> The maximum value for unstored flags</summary>
        public const Int16 UnstoredFlagsMaxValue = 255;
        /// <summary> The maximum value for Special value</summary>
        public const Int16 SpecialValueMaxValue = 1;
        /// <summary> The maximum value for Special value in the future </summary>
        public const Int16 SpecialValueMaxFutureValue = 15;
        /// <summary> The maximum value for user flags</summary>
        public const Int16 UserFlagsMaxValue = 15;

        static ResultsValueFlagsSections()
        {
            // The stored and unstored flags use the same bits as the point layout: 0–14 and 15–22.
            StoredFlags = BitVector32.CreateSection(StoredFlagsMaxValue);
            UnstoredFlags = BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);
            // User flags, with a maximum of 15, take 4 bits (23–26). They are created before
            // SpecialValue, so the field declaration order does not match the bit order.
            UserFlags = BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
            // SpecialValue is sized by SpecialValueMaxFutureValue rather than
            // SpecialValueMaxValue, so it takes 4 bits (27–30) and not 1. Changing this would move
            // its bits and alter how the stored flags are read.
            SpecialValue = BitVector32.CreateSection(SpecialValueMaxFutureValue, UserFlags);
        }
    }
}
