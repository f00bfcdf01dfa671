/*
 * Dialog view model for choosing history columns: a list of column records plus move-up, move-down
 * and show-checked commands. The constructor wires each command to its handler and fills the list
 * before the dialog binds to it. The dialog open and close overrides pass straight through to the
 * base class.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonHistoryService;

namespace CalroVex.AppCommonViewModels.ViewModel
{
    /// <summary>
    /// One row of the column list, holding a selection flag, a column name and a size.
    /// </summary>
    public class SelectRecord
    {
        public bool IsSelected { get; set; }
        public string ColumnName { get; set; }
        public int Size { get; set; }
    }

    public class HistoryColumnSelectViewModel : DialogAwareViewModel<IHistoryService>, IHistoryColumnSelectViewModel
    {
        #region Constructors

        public HistoryColumnSelectViewModel(IApplicationService applicationService)
        {
            MoveUpCommand = new StrongDelegateCommand<object>(OnMoveUp);
            MoveDownCommand = new StrongDelegateCommand<object>(OnMoveDown);
            ShowCheckedCommand = new StrongDelegateCommand<object>(OnShowChecked);

            SelectRecords = new List<SelectRecord>();

            // Add dummy
            var testRecord = new SelectRecord { IsSelected = true, ColumnName = "ColumnName0", Size = 20 };
            // The list starts with five selected records, ColumnName0 to ColumnName4, with sizes
            // 20 to 24 in that order.
            SelectRecords.Add(testRecord);
            testRecord = new SelectRecord { IsSelected = true, ColumnName = "ColumnName1", Size = 21 };
            SelectRecords.Add(testRecord);
            testRecord = new SelectRecord { IsSelected = true, ColumnName = "ColumnName2", Size = 22 };
            SelectRecords.Add(testRecord);
            testRecord = new SelectRecord { IsSelected = true, ColumnName = "ColumnName3", Size = 23 };
            SelectRecords.Add(testRecord);
            testRecord = new SelectRecord { IsSelected = true, ColumnName = "ColumnName4", Size = 24 };
            SelectRecords.Add(testRecord);
        }

        #endregion

        #region Implemented Properties

        /// <summary>
        /// This is a plain List, so records added or removed after binding raise no change
        /// notification to the view.
        /// </summary>
        public List<SelectRecord> SelectRecords { get; protected set; }
        public ICommand MoveUpCommand { get; protected set; }
        public ICommand MoveDownCommand { get; protected set; }
        public ICommand ShowCheckedCommand { get; protected set; }

        #endregion

        private void OnMoveUp(object arg)
        {
        }

        private void OnMoveDown(object arg)
        {
        }

        private void OnShowChecked(object arg)
        {
        }

        #region Implemented Methods

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            base.OnDialogOpened(parameters);
        }

        public override void OnDialogClosed()
        {
            base.OnDialogClosed();
        }

        #endregion
    }
}
