/*
 * Event kinds for the results log; the only member marks an added log item.
 */
using CalroVex.CommonComponents.ResultsIcon;

namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    public enum ResultsLogEventType
    {
        ResultsLogItemAdded
    }
}
