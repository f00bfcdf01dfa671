/*
 * Two interfaces with the same pair of AddResultsLogRecord overloads: one keyed by item type and
 * message code, the other by message id with a point range. ISpreadsheetData is internal and
 * ISpreadsheetResultsLog is public.
 */
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.General;

namespace Trios.Spreadsheet
{
    internal interface ISpreadsheetData
    {
        void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message);

        void AddResultsLogRecord(ushort messageId, string message, PointRangeCollection pointRange);
    }
    #region Internal

    public interface ISpreadsheetResultsLog
    {
        void AddResultsLogRecord(ResultsLogItemType itemType, ushort messageCode, string message);

        void AddResultsLogRecord(ushort messageId, string message, PointRangeCollection pointRange);
    } 

    #endregion

}
