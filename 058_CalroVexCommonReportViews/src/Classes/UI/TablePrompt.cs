#region

using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using Unity;

#endregion

namespace CalroVex.Common.ReportViews.Classes.UI
{
    /// <summary>
    ///     A TA standard prompt dataMember to select a rectangular area of table cells.
    /// </summary>
    internal class TablePrompt : ITablePrompt, IDisposable
    {
        #region Private fields

        private IUnityContainer Container { get; }
        private TableSelectionView View { get; }
        private TADialogTemplate Dialog { get; } 

        #endregion

        #region Constructor

        public TablePrompt(IUnityContainer container)
        {
            // View and dialog are resolved once, so one TablePrompt reuses the same dialog for
            // every prompt until disposed.
            Container = container ?? throw new ArgumentNullException();

            View = Container.Resolve<TableSelectionView>();
            Dialog = Container.Resolve<TADialogTemplate>();
        }

        #endregion

        #region ITablePrompt

        /// <summary>
        /// Returns true only when the user accepts with OK; source is changed only in that case.
        /// </summary>
        public bool PromptInsertTable<TEnum>(IWin32Window parentWindow, ITableAdapter<TEnum> source, int maxCells) where TEnum : struct, IComparable, IFormattable, IConvertible
        {
            if (null == parentWindow)
            {
                throw new ArgumentNullException();
            }

            if (null == source)
            {
                throw new ArgumentNullException();
            }

            if (maxCells <= 0)
            {
                // Zero or negative maxCells is rejected because the view has no cell to offer.
                throw new ArgumentOutOfRangeException();
            }

            //  This configures the UX with your pattern
            View.Padding = new Padding(100, 35, 0, 0);
            View.MaxCells = maxCells;

            //  This configures the presentation portion of the pattern selection
            View.NumRows = source.NumRows;
            View.NumCols = source.NumColumns;

            //  This configures the parent dialog used to host the pattern selection
            Dialog.Title = Resources.SpreadsheetInsertTable;
            Dialog.IconImage = Resources.table2_select;

            //  Present the view
            View.Host = Dialog;
            // The dialog grows by the size difference between the view and its content panel, so
            // the view size must be final before this call.
            Dialog.SetContentPanel(View);

            //  Prompt for display
            Dialog.ShowDialog(parentWindow);

            //  If we accepted, apply the selection
            if (DialogResult.OK == Dialog.DialogResult)
            {
                // In the model the start row is 0-based...
                source.StartRow = View.Start - 1;
                // The view reports 1-based rows; a view range 1..3 becomes model rows 0..2.
                source.EndRow = View.End - 1;

                return true;
            }

            return false;
        }

        /// <summary>
        ///     Release any resources we are holding
        /// </summary>
        public void Dispose()
        {
            // The view is disposed separately because it may already have been removed from the
            // dialog's controls.
            View?.Dispose();
            Dialog?.Dispose();
        }
        #endregion ITablePrompt
    }
}
