/*
 * Carries the entry just added to a results log and is passed with each item-added change
 * notification.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    public class ResultsLogItemAddedEventArgs : SingleEventArgs
    {
        public ResultsLogItemAddedEventArgs(IResultsLogItem item) : base(0)
        {
            Item = item;
        }
        
        public IResultsLogItem Item { get; private set; }
    }
}
