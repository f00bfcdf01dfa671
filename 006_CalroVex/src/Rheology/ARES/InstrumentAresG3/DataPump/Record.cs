/*
 * Holds one parsed stream record: its type, the time from its header, the header bytes past the
 * fixed part, and the data payload.
 */
using System;
using D = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{ 
    internal struct Record
    {
        public readonly D.IdentType RecordType;

        public readonly double Time;

        // remaining bytes of variable-sized RecordHeader structure
        public readonly ReadOnlyMemory<byte> UnsafeToCacheRemainderOfRecordHeader;

        // data for Data Records (not valid for Event Records)
        public readonly ReadOnlyMemory<byte> UnsafeToCacheDataPayload;

        /// <summary>
        /// Both memory fields point into the parser's reused read buffer, which later reads
        /// overwrite or shift. Their contents stay valid only until the next record is requested,
        /// so copy them to keep them.
        /// </summary>
        public Record(D.IdentType recordType,
                      double time,
                      ReadOnlyMemory<byte> unsafeToCacheRemainderOfRecordHeader,
                      ReadOnlyMemory<byte> unsafeToCacheDataPayload)
        {
            RecordType = recordType;
            Time = time;
            UnsafeToCacheRemainderOfRecordHeader = unsafeToCacheRemainderOfRecordHeader;
            UnsafeToCacheDataPayload = unsafeToCacheDataPayload;
        }
    }
}
