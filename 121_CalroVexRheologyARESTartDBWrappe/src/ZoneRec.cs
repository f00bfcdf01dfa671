/*
 * Holds one zone's header values as read from the instrument.
 */
namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// A zone record read from the instrument
    /// </summary>
    public class ZoneRec
    {
        public int[] DataID { get; set; }

        public double DTime { get; set; }

        /// <summary>
        /// The low four bits give the record type.
        /// </summary>
        public byte Ident { get; set; }

        public long PtCnt { get; set; }

        /// <summary>
        /// StartIx and EndIx bound the zone's record indexes and are both treated as inclusive when
        /// records are looked up.
        /// </summary>
        public long StartIx { get; set; }

        public long EndIx { get; set; }

        public int TestType { get; set; }

        public int ZoneNumber { get; set; }

        public ushort ZoneOpt { get; set; }

        public byte ZoneOpt2 { get; set; }

        public long FileTime { get; set; }

        /// <summary>
        /// Byte offset of the zone; its records start ZoneSize bytes after it, each DataSize bytes
        /// long.
        /// </summary>
        public long OffsetHere { get; set; }

        public int ZoneSize { get; set; }

        public int DataSize { get; set; }
    }
}
