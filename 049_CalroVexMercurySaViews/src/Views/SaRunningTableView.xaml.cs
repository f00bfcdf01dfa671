using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaViews.Views
{
    internal partial class SaRunningTableView
    {
        /// <summary>
        /// Set by the right-button-up handler to the cell under the pointer, or null when the hit
        /// is not inside a cell; the non-box fill actions use it as their anchor row.
        /// </summary>
        private DataGridCell _rightClickCell;

        public SaRunningTableView()
        {
            this.InitializeComponent();
            this.Unloaded += this.OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.AbandonEdits -= this.ViewModel_AbandonEdits;
            this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
        }

        /// <summary>
        ///     View has loaded, subscribe to the view model's events.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Handlers are removed before being added, so a view that is loaded again holds a
            // single subscription; they are removed again when the view unloads.
            this.ViewModel.AbandonEdits -= this.ViewModel_AbandonEdits;
            this.ViewModel.PropertyChanged -= this.ViewModel_PropertyChanged;
            this.ViewModel.AbandonEdits += this.ViewModel_AbandonEdits;
            this.ViewModel.PropertyChanged += this.ViewModel_PropertyChanged;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the item count triggers a grid refresh; other property changes reach the grid
            // through its bindings.
            if (e.PropertyName == "ItemCount")
            {
                this.datagrid1.Refresh();
            }
        }

        /// <summary>
        /// Maps the context-menu action name onto a fill type. The action strings must match
        /// exactly what the grid raises; any other string throws.
        /// </summary>
        private void Datagrid1_ContextMenuRequest(object sender, string field, string action)
        {
            FillType fill;

            switch (action)
            {
                case "FillDownSelectedData":
                    fill = FillType.FillDownSelectedData;
                    break;
                case "FillUpSelectedData":
                    fill = FillType.FillUpSelectedData;
                    break;
                case "FillDownAndIncrement":
                    fill = FillType.FillDownAndIncrement;
                    break;
                case "FillUpAndDecrement":
                    fill = FillType.FillUpAndDecrement;
                    break;
                case "ApplyToAllRows":
                    fill = FillType.ApplyToAllRows;
                    break;
                case "BoxSelectionFill":
                    {
                        DataGridCellInfo anchorItem = this.datagrid1.CurrentCell;
                        // The anchor for a box fill is the grid's start cell, so the current-cell
                        // value read just above is always replaced.
                        anchorItem = new DataGridCellInfo(this.datagrid1.StartCell);
                        List<Test> RemoveComplete = new List<Test>();
                        // Completed tests are kept out of the target list, so a box fill never
                        // writes into a completed row, even when the selection covers it.
                        foreach (DataGridCellInfo item in this.datagrid1.SelectedCells)
                        {
                            if ((item.Item as Test).Status != MercuryTestStatus.Complete)
                            {
                                RemoveComplete.Add(item.Item as Test);
                            }
                        }

                        this.ViewModel.FillField(field, anchorItem.Item as Test, RemoveComplete);
                        return;
                    }
                default:
                    throw new Exception("Unknown filltype");
            }

            // When no right-click has landed on a cell, the grid's current cell is the anchor;
            // with neither available there is nothing to fill from.
            Test anchorTest = this._rightClickCell != null
                ? this._rightClickCell.DataContext as Test
                : this.datagrid1.CurrentCell.Item as Test;
            if (anchorTest == null)
            {
                return;
            }

            this.ViewModel.FillField(field, anchorTest, fill);
        }

        /// <summary>
        ///     Called when the view loses focus.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        // Called when the view is shown or hidden. The data context is re-bound; when the view becomes
        // visible the queue is switched to the running filter (unselecting all tests if the filter changes)
        // and, if no running test is selected, the first running test in the list is selected.
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting the data context to null and back forces every binding in the view to
            // re-evaluate against the same view model.
            object dataContext = DataContext;
            DataContext = null;
            DataContext = dataContext;

            if (!(bool)e.NewValue)
            {
                return;
            }

            // The selection is cleared only when the filter actually changes, so showing the view
            // again keeps the running selection that is already there.
            if (this.ViewModel.Model.FilterType != FilterType.Running)
            {
                this.ViewModel.Model.UnselectAll();
            }

            this.ViewModel.Model.FilterType = FilterType.Running;
            if (!(this.DataContext is IQueuedViewModel))
            {
                return;
            }

            List<ITest> lstSelected = (this.DataContext as IQueuedViewModel).Model.GetListFilteredTests(FilterType.Running);
            if (lstSelected.Count == 0)
            {
                return;
            }

            bool selectedFound = false;
            // Only checks whether any running test is selected; when none is, the first running
            // test in the list becomes the selection.
            foreach (var selectedTests in lstSelected.Where(test => test.IsSelected))
            {
                selectedFound = true;
            }

            if (!selectedFound)
            {
                lstSelected[0].IsSelected = true;
            }
        }

        /// <summary>
        ///     Called when SaRunTableView is gaining focus
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">Event arguments.</param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the view model asks for pending edits to be abandoned
        /// </summary>
        /// <param name="sender">
        /// The event sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        private void ViewModel_AbandonEdits(object sender, EventArgs e)
        {
            // The commit comes before the cancel so that both a cell-level edit and the row-level
            // edit are closed before the pending changes are thrown away.
            this.datagrid1.CommitEdit();
            this.datagrid1.CancelEdit();
        }

        /// <summary>
        /// Called when the mouse is pressed on a combo box. Cancels the edit for a completed test
        /// and passes the event on to the shared combo box handler.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The event args.
        /// </param>
        protected void ComboBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A completed test cannot be edited, so its combo box edit is cancelled before the
            // shared handler runs.
            if (((ITest)(sender as ComboBox).DataContext).Status == MercuryTestStatus.Complete)
            {
                datagrid1.CancelEdit();
            }

            ComboBoxHandler.ComboBox_PreviewMouseDown(sender, e, this.datagrid1);
        }

        /// <summary>
        /// The data grid_ cell edit ending.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ColumnHandler.ShrinkColumns(sender, e);
        }

        private void Datagrid1_OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            // Edits are refused for completed tests, and also when a guardian is present and the
            // current user lacks the modify-settings right. Without a guardian, editing is not
            // restricted by user.
            if ((e.Row.DataContext as ITest).Status == MercuryTestStatus.Complete)
            {
                e.Cancel = true;
            }
            
            IGuardian guardian = (e.Row.DataContext as ITest).TestService.ApplicationService.Guardian;
            if (guardian != null && !guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
            {
                e.Cancel = true;
            }
        }

        private void Datagrid1_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            //get the element at the mouse position
            DataGrid dg = (DataGrid)sender;

            System.Windows.Point pt = e.GetPosition(dg);

            //Search up the visual tree to find the first DataGridCell
            DependencyObject o = VisualTreeHelper.GetParent(VisualTreeHelper.HitTest(dg, pt).VisualHit);

            while (o != null && !(o is DataGridCell))
            {
                o = VisualTreeHelper.GetParent(o);
            }

            this._rightClickCell = o as DataGridCell;
        }

        private void Datagrid1_OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (DataGridColumn column in this.datagrid1.Columns)
            {
                // Each column's loaded width becomes its minimum and the column is then set to
                // auto width, so columns can grow to fit content but never shrink below their
                // first layout.
                column.MinWidth = column.ActualWidth;
                column.Width = DataGridLength.Auto;
            }
        }
    }

    #region RunningTableViewBindingProxy Class

    /// <summary>
    /// The running table view binding proxy.
    /// </summary>
    public class RunningTableViewBindingProxy : Freezable
    {
        /// <summary>
        /// The data property.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
        DependencyProperty.Register(
        "Data", typeof(object), typeof(RunningTableViewBindingProxy), new UIPropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="RunningTableViewBindingProxy"/> class.
        /// </summary>
        public RunningTableViewBindingProxy()
        {
        }

        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        public object Data
        {
            get
            {
                return this.GetValue(DataProperty);
            }

            set
            {
                this.SetValue(DataProperty, value);
            }
        }

        #region Overrides of Freezable

        /// <summary>
        /// Provides derived classes an opportunity to create instances of themselves when cloning.
        /// </summary>
        /// <returns>
        /// A new freezable instance of this type.
        /// </returns>
        protected override Freezable CreateInstanceCore()
        {
            // The Freezable clone mechanism needs this method to create new instances of the
            // proxy.
            return new RunningTableViewBindingProxy();
        }

        #endregion
    }

    #endregion RunningTableViewBindingProxy Class
}
