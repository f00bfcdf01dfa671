/*
 * Contract between a spreadsheet and its UltraGrid. It takes callbacks for variable, object,
 * property and settings changes, and handles notification errors, selection clearing and undo
 * information before columns are deleted. It also supplies header font, column settings and row
 * selector width, and holds an UpdateView flag.
 */
using System;

using Infragistics.Win.UltraWinGrid;

using CalroVex.CommonComponents.General;

namespace Trios.Spreadsheet
{
    public interface ISpreadsheet
    {
        void OnVariableChanged(UltraGrid grid);

        FontSettings GetHeaderFontSettings();

        void OnAvailableObjectsChanged(EventArgs e, UltraGrid grid);

        void AddNotificationError(ushort errorCode, string message);

        void ClearSelection();

        ColumnUndoInformation BeforeDeleteColumn(ColumnHeader[] columns);

        void OnPropertiesChanged(EventArgs e, UltraGrid grid);

        void OnSettingsChanged();

        void SetRowSelectorWidth(UltraGrid grid);

        SpreadsheetDataProcedureSettings GetColumnSettings(UltraGrid grid);

        bool UpdateView { get; set; }
    }    
}
