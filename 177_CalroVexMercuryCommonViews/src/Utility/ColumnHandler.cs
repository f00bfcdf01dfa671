using System.Windows.Controls;

namespace CalroVex.MercuryCommonViews.Utility
{
    public static class ColumnHandler
    {
        /// <summary>
        /// Puts the DataGrid in a state where the cell column widths are as small as possible to accommodate
        /// their content.  
        /// </summary>
        public static void ShrinkColumns(object sender, DataGridCellEditEndingEventArgs e)
        {
            DataGrid datagrid = sender as DataGrid;
            // Senders that are not DataGrids are ignored.
            if (datagrid == null) { return; }
            if (e == null) { return; }
            // A cancelled edit leaves the content unchanged, so the widths are left alone.
            if (e.Cancel) { return; }
            if (e.EditAction == DataGridEditAction.Cancel) { return; }

            //Clear all column widths.
            foreach (DataGridColumn column in datagrid.Columns)
            {
                column.Width = 0;
            }
            //This will make the columns size to the minimum size to fit their content.
            datagrid.UpdateLayout();

            //Column widths are proportional, so keeping the width attribute to 0
            //will cause uneven spacing.  Setting the Width attribute to Auto
            //computes the desired width values, and so allows the columns
            //to remain proportional.
            foreach (DataGridColumn column in datagrid.Columns)
            {
                column.Width = DataGridLength.Auto;
            }
            // A second layout pass applies the Auto widths before the handler returns.
            datagrid.UpdateLayout();
        }
    }
}
