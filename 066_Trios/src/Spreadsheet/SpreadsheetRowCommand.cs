/*
 * Changes how a batch of row commands is written to the results log. One command yields one
 * formatted record, while several yield a single record carrying the set of row indices. The base
 * class calls this override from AddResultsLogRecord(bool) only when the Do or Undo message is
 * non-empty.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Spreadsheet command made of row commands; logs the affected rows as ranges when more than one row is involved.
    /// </summary>
    internal class SpreadsheetRowCommand : SpreadsheetCommand
    {
        #region Constructor
        public SpreadsheetRowCommand(UltraGrid theGridIn, TASpreadsheetTextData data, string commandNameIn)
            : base(theGridIn, data, commandNameIn)
        {
        }
        #endregion

        #region ResultsLog
        /// <summary>
        /// Adds the text to the results log
        /// </summary>
        /// <param name="isUndo"></param>
        /// <param name="message"></param>
        /// <param name="messageId"></param>
        /// <param name="spreadsheetData"></param>
        protected override void AddResultsLogRecord(bool isUndo, string message, ushort messageId, ISpreadsheetData spreadsheetData)
        {
            CheckParameter.ForNull(spreadsheetData);
            CheckParameter.ForNullOrEmpty(message);

            if (spreadsheetData != null)
            {
                // A single command is logged as the base class would log it; for example, a
                // RowCommand with Index 4 supplies text built from row number 5. A command that is
                // not an ILogAction logs nothing.
                if (this.IndividualCommandList.Count == 1)
                {
                    ILogAction cmd = this.IndividualCommandList[0] as ILogAction;
                    if (cmd != null)
                    {
                        string logText = string.Format(message, cmd.ResultsLogText);
                        spreadsheetData.AddResultsLogRecord(ResultsLogItemType.Action, messageId, logText);
                    }
                }
                else
                {
                    List<int> rowIndices = new List<int>();
                    // Only RowCommand entries add an index; others are skipped, and indices are
                    // kept in list order, repeats included.
                    foreach (BaseSpreadsheetCommand individualCommand in this.IndividualCommandList)
                    {
                        RowCommand rowCommand = individualCommand as RowCommand;
                        if (rowCommand != null)
                        {
                            rowIndices.Add(rowCommand.Index);
                        }
                    }
                    PointRangeCollection ranges = new PointRangeCollection(rowIndices);
                    // This overload receives the message unformatted together with the ranges, so
                    // one record covers the whole batch instead of one per command.
                    spreadsheetData.AddResultsLogRecord(messageId, message, ranges);
                }
            }
        }
        #endregion
    }
}
