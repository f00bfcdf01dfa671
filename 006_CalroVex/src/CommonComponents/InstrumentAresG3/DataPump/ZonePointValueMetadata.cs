/*
 * Describes where one value sits inside a zone-point payload and where it goes in the results. It
 * holds the value's type definition, its cast, its element count and byte size, its start offset
 * in the payload and the target results column index. All fields are readonly, so each instance is
 * fixed at construction.
 */
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    internal struct ZonePointValueMetadata
    {
        public readonly TocDef TocDef;
        public readonly TartCast TartCast;
        public readonly int ElementCount;
        public readonly int SizeInBytes;
        public readonly int StartOffsetInPayload;
        public readonly int ResultsColumnIndex;

        public ZonePointValueMetadata(TocDef tocDef, TartCast tartCast, int count, int sizeInBytes,
            int startOffsetInPayload, int resultsColumnIndex)
        {
            TocDef = tocDef;
            TartCast = tartCast;
            ElementCount = count;
            SizeInBytes = sizeInBytes;
            StartOffsetInPayload = startOffsetInPayload;
            ResultsColumnIndex = resultsColumnIndex;
        }

        public override string ToString()
        {
            // Only the type definition, cast, size and count are printed; the payload offset and
            // results column index are left out.
            return string.Format("zoneFormat: TocDef: {0} : TartCast: {1} : SizeInBytes: {2} : Count: {3}", TocDef,
                TartCast, SizeInBytes, ElementCount);
        }
    }
}
