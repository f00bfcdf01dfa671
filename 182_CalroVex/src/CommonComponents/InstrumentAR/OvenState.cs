/*
 * Oven door position; NotFitted is -1, outside the door states 0 to 2.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum OvenState
    {
        NotFitted = -1,
        DoorsClosed = 0,
        DoorsPartOpen = 1,
        DoorsFullyOpen = 2
    }
}
