/*
 * An activity handler that stores an event log, with a file name, a status and a file name prompt.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IStoreEventLog : IActivityHandler
    {
        string FileName { get; set;}
        StoreEventLogState Status { get; }
        bool PromptFileName();
        void PerformAll();    
    }
}
