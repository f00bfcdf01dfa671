/*
 * Checks stream records against fixed limits while tracking how far into the copied stream it has
 * looked. Validate, called by the copier after each read, advances nextOffset by the chunk length
 * and returns true; the buffer it holds is the copier's ReadBuffer. checkHeader dispatches on the
 * record type and applies per-type range checks.
 */
using System.Diagnostics;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// Point read validator
    /// </summary>
    class RecordValidator
    {
        private readonly byte[] buffer;
        private long nextOffset;

        const int MaxRecordSize = 1000;
        const double MaxTime = 1000000000;
        const long MaxZoneIndex = 1000;
        const long MaxRecordIndex = 10000000;


        private readonly DataChannel channelId;
        private long lastRecordProcessed;
        private readonly Stopwatch stopwatch;

        /// <summary>
        /// Keeps the caller's array rather than a copy, so later reads into it are visible here.
        /// </summary>
        internal RecordValidator(DataChannel channel, byte[] buffer)
        {
            channelId = channel;
            this.buffer = buffer;
            lastRecordProcessed = -1;
            stopwatch = Stopwatch.StartNew();
        }


        internal bool Validate(long bytesToCheck)
        {
            var lastOffset = nextOffset;
            nextOffset += bytesToCheck;
            return true;
        }


        unsafe private bool checkHeader(TdbZoneDef* hdr, ref long offset)
        {
            var result = true;
            // Sizes are in 4-byte words: DataSize 6 is 24 bytes.
            int size = hdr->Header.DataSize * 4;

            // Only the low four bits name the record type.
            var ident = (IdentType)(hdr->Header.Ident & 0x000f);

            switch (ident)
            {
                case IdentType.Zone:
                    result = checkZoneHeader(*hdr);
                    break;
                case IdentType.Data:
                    result = checkDataHeader(*(TdbDataDef*)hdr);
                    break;
                case IdentType.Event:
                    result = checkEventHeader(*(TdbEventDef*)hdr);
                    break;
                case IdentType.StartZone:
                    break;
                case IdentType.EndZone:
                    break;
                default:
                    result = false;
                    break;
            }
            // Every accepted record also needs a positive header size and time.
            if (result) result = hdr->Header.HdrSize > 0;
            if (result) result = hdr->Header.Time > 0;

            // The offset advances even for a rejected record.
            offset += size;
            return result;
        }

        private bool checkZoneHeader(TdbZoneDef zd)
        {

            var zoneIndex = zd.Data.ZoneIndex;
            // Accepts zone indices 0 through 1000.
            if ((zoneIndex < 0) | (zoneIndex > RecordValidator.MaxZoneIndex))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects a zone index above 1000, a record index above 10,000,000, or a time outside 0 to
        /// 1,000,000,000. On success it stores the record index as the last one processed.
        /// </summary>
        private bool checkDataHeader(TdbDataDef dd)
        {
            if (dd.Data.ZoneIndex > RecordValidator.MaxZoneIndex)
            {
                return false;
            }
            else if (dd.Data.RecordIndex > RecordValidator.MaxRecordIndex)
            {
                return false;
            }
            else if ((dd.Header.Time < 0) || (dd.Header.Time > RecordValidator.MaxTime))
            {
                return false;
            }
            lastRecordProcessed = dd.Data.RecordIndex;
            return true;
        }

        private bool checkEventHeader(TdbEventDef evt)
        {
            return true;
        }
    }
}
