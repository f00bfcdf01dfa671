/*
 * Four explicitly numbered DHR instrument states, from BearingLock 0 to TestEnd 3.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum DhrInstrumentState
    {
        BearingLock = 0,
        BearingHomePosition = 1,
        TestStart = 2,
        TestEnd = 3
    }
}
