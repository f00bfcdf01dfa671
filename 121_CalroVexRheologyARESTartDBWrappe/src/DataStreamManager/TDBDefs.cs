using System;
using System.Runtime;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using static CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager.NativeMethods;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    ///     Record Header 
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbRecordHeader
    {
        /// <summary>
        /// Pack = 1 keeps this header at 16 bytes (four bytes, an Int32 and a Double) with no
        /// padding, matching the file layout byte for byte.
        /// </summary>
        public Byte   Ident;
        public Byte   HdrSize;
        public Byte   DataSize;
        public Byte   AuxSize;
        public Int32  Flags;
        public Double Time;
    }

    /// <summary>
    /// Values are read from the header Ident byte, so they must fit in 0 to 255.
    /// </summary>
    public enum IdentType
    {
        Invalid = 0,
        Zone = 1,
        Data = 2,
        Event = 3,
        StartZone = 13,
        EndZone = 14,
        Error = 15,
        // Values 4 to 12 were free; the record type is read from the low 4 bits of Ident, so every
        // member stays below 16. The *Type names are the names the data stream code uses.
        ZoneType = Zone,
        DataType = Data,
        CheckpointType = 4,
        EodType = 5,
        StrreplType = 6,
        // The record parser's names of the same kinds: the zone record (the objects the instrument
        // sends with each point), a point, an event, the start and the end of the stream's zones
        // (the last record, after which the parser stops).
        InstrumentSend = Zone,
        PointWave = Data,
        OPT = Event,
        EOT = StartZone,
        EOF = EndZone,
        WaveData = 12
    }

    /// <summary>
    ///     Zone Definition
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbZoneSpecific
    {
        /// <summary>
        /// Packed, this comes to 75 bytes: eight Int64 fields (64), one Int32 (4), two bytes (2)
        /// and a UInt16 (2) make 72, leaving 3 to account for.
        /// </summary>
        public Int64  ZoneIndex;
        public Int64  FirstRecordIx;
        public Int64  LastRecordIx;
        public Int64  DataQty;
        public Int32  Type;
        public Int64  OffsetHere;
        public Int64  OffsetNext;
        public Int64  OffsetPrev;
        public Byte   Count;
        public Byte   ZoneOpt2;
        public UInt16 ZoneOpt;
        public Int64  ToD;
    }

    /// <summary>
    /// Header first, then the zone body, so a whole record maps onto one contiguous buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbZoneDef
    {
        public TdbRecordHeader Header;
        public TdbZoneSpecific Data;
    }

    /// <summary>
    ///     Data Definition
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbDataSpecific
    {
        /// <summary>
        /// Three Int64 fields make 24 bytes; with the 16-byte header the record is 40 bytes.
        /// </summary>
        public Int64 PointIndex;
        public Int64 RecordIndex;
        public Int64 ZoneIndex;
    }
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbDataDef
    {
        public TdbRecordHeader Header;
        public TdbDataSpecific Data;
    }

    /// <summary>
    ///     Event Definition
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbEventSpecific
    {
        /// <summary>
        /// Same 24-byte shape as the data body, giving a 40-byte event record.
        /// </summary>
        public Int64 EventIndex;
        public Int64 RecordIndex;
        public Int64 ZoneIndex;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct TdbEventDef
    {
        public TdbRecordHeader Header;
        public TdbEventSpecific Data;
    }
}
