/*
 * Tare states. The first six take 0 to 5 by order, from Untared 0 to UnSet 5, and explicit
 * numbering resumes at 6 through 21, so no two names share a value.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTareState
    {
        Untared,
        Tared,
        TareInProgress,
        TareFailed,
        Dirty,
        UnSet,
        Undefined = 6,
        NotTared = 7,
        Cleared = 8,
        FailedTare = 9,
        InProgress = 10,
        Taring = 11,
        Used = 12,
        Aborted = 13,
        Confirmed = 14,
        Error = 15,
        MarkedForClear = 16,
        MarkedForTare = 17,
        MercuryTareStatePanTared = 18,
        NoTare = 19,
        NotStarted = 20,
        Processing = 21,
    }
}
