using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.DocTabs
{
    /// <summary>
    /// Event type ids of results document changes the graph tab watches.
    /// </summary>
    internal static class ResultsDocChangedType
    {
        public const int RunningStateChanged = (int)ResultsDocEventType.RunningStateChanged;
        public const int Closed = (int)ResultsDocEventType.Closed;
    }

    /// <summary>
    /// Event type ids of general data changes the graph tab watches.
    /// </summary>
    internal static class GeneralDataChangedTypes
    {
        public const int ScalarChanged = ScalarPropertyKind.Value;
    }

    /// <summary>
    /// Idle processing priorities of the graph tab.
    /// </summary>
    internal static class IdleProcessType
    {
        public const int GraphDrawingTime = 5;
    }

    /// <summary>
    /// Event type ids of results matrix changes the spreadsheet tab watches: variable (column)
    /// metadata, point metadata and clearing.
    /// </summary>
    internal static class CommonComponentsEventTypes
    {
        public const int ResultsMatrixMetaDataChanged = (int)ResultsMatrixEventType.ModifiedVariableFlags;
        public const int ResultsMatrixPointMetaDataChanged = (int)ResultsMatrixEventType.ModifiedPointFlags;
        public const int Clear = (int)ResultsMatrixEventType.MatrixCleared;
    }
}
