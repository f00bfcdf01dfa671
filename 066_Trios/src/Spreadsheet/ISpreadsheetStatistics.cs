/*
 * Statistics contract for an UltraGrid. It clears statistics, adds them to a column over a start
 * and end row from a ResultsMatrix with a success flag, and updates the whole grid or only listed
 * columns.
 */
using System.Collections.Generic;

using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.ResultsHandler;

namespace Trios.Spreadsheet
{
    #region Internals

   public interface ISpreadsheetStatistics
      {
         void ClearStatistics(UltraGrid grid);

         bool AddStatisticsToColumn(UltraGridColumn column, int startRow, int endRow, UltraGrid grid, ResultsMatrix results);
        
         void UpdateStatistics(UltraGrid grid);

         void UpdateStatistics(List<UltraGridColumn> columnsToUpdate, UltraGrid grid);
      }
     #endregion   
}
