/*
 * Event log storing progress: Idle, Reading, Storing, then Completed.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum StoreEventLogState
    {
        Idle,
        Reading,
        Storing,
        Completed
    }
}
