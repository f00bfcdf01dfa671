/*
 * Index record for one TDF block: payload offset, byte length, point and channel counts, and start
 * and end seconds.
 */
namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    public struct TdfBlockEntry
    {
        public long DataPayloadOffset;
        public int PointCount;
        public double StartTimeSec;
        public double EndTimeSec;
        public int DataLengthBytes;
        public int ChannelCount;
    }
}
