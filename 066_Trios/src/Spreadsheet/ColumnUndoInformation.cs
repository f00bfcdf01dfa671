/*
 * Bundles a column list, the selected column indices and a property-grid flag into a
 * SpreadsheetDataProcedureSettings object, so a column replacement can be undone as one value;
 * every getter reads back through Settings.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;



namespace Trios.Spreadsheet
{
    /// <summary>
    /// Helper class that is used to pass information down to the spreadsheet tab for handling the undo/redo
    /// </summary>
    public class ColumnUndoInformation
    {
        public ColumnUndoInformation(List<ColumnDataPersist> columns, List<int> selectedColumns, ShowPropertyGrid showPropertyGrid, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType procedureType)
        {
            // Both lists are checked for null; procedureType is passed on without a check.
            CheckParameter.ForNull(columns);
            CheckParameter.ForNull(selectedColumns);

            this.Settings = new SpreadsheetDataProcedureSettings(columns, procedureType);
            this.Settings.SelectedColumns = selectedColumns;
            // Only ShowPropertyGrid.Yes maps to true; any other value is stored as false.
            this.Settings.ShowPropertyGrid = (showPropertyGrid == ShowPropertyGrid.Yes);
        }
        public SpreadsheetDataProcedureSettings Settings
        {
            get;
            private set;
        }
        public List<ColumnDataPersist> Columns
        {
            get
            {
                return this.Settings.ColumnSettings;
            }
        }
        public List<int> SelectedColumns
        {
            get
            {
                return this.Settings.SelectedColumns;
            }
        }
        public ShowPropertyGrid ShowPropertyGrid
        {
            get
            {
                // Rebuilds the enum from the stored bool, so a value other than Yes given to the
                // constructor comes back as No.
                return ((this.Settings.ShowPropertyGrid) ? ShowPropertyGrid.Yes : ShowPropertyGrid.No);
            }
        }
        public bool DoShowPropertyGrid
        {
            get
            {
                return this.Settings.ShowPropertyGrid;
            }
        }
    }
}
