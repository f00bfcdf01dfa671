/*
 * Groups one zone block with the Tart instance it came from and keeps public start index, point
 * count and read count fields for zone data reads.
 */
namespace TartLibG3
{
    public class TartZoneData
    {
        protected ZoneBlock zoneBlock;
        protected Tart tart;
        protected byte[] pData;
        protected int dataBlockSize;

        protected int dataRecordSize;

        public long StartIx;
        public long PtCnt;
        public long ReadCnt;


        public TartZoneData(ZoneBlock zb, Tart t)
        {
            zoneBlock = zb;
            tart = t;
        }

    }
}
