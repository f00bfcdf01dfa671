/*
 * Segment error codes. The numbers are sparse, with 1 and 3 to 5 unnamed, so a cast from a raw
 * code can yield an undefined value.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryProcedureExtendedError
    {
        SeSuccess = 0,
        SeError = 2,
        SeInvalidParameters = 6,
        SeOutOfMemory = 7,
        SeUnknownSegment = 8,
        SeUnsupportedSegmentType = 9,
        SeInvalid = 10,
        SeDupSequenceNumber = 11,
        SeDeletedCurrentSegment = 12,
    }
}
