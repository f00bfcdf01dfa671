/*
 * Shows the current segment collection in dg1 and lets the user reorder segments by dragging rows
 * inside the grid, and accept segments dropped in from another grid. Left button down records
 * _startPoint and _originalIndex. MouseMove reads them to start a Move drag. DragEnter draws a
 * border on the hovered row, and Drop edits the collection or calls the model. Refreshes come from
 * model PropertyChanged (subscribed on Load, removed on Unload) and from a "RefreshExperiment"
 * notification. Both paths end in RefreshDG1, which queues the redraw on the dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.Variables;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.VelroLio.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using TANotificationCenter;

namespace CalroVex.MercuryCommonViews.Views
{
    internal partial class CustomView : View<ICustomViewModel>
    {
        /// <summary>
        /// Id returned by startSession; used for addObserver and endSession, and replaced whenever
        /// OnLoaded opens a new session.
        /// </summary>
        private int _notificationSessionId;
        /// <summary>
        /// Mouse position at left button down; MouseMove measures drag distance from it.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Index of the row under the press point, or dg1's SelectedIndex when the press was not
        /// over a row; DragEnter subtracts it from the hovered row index.
        /// </summary>
        private int _originalIndex;
        /// <summary>
        /// Last row given a drop-indicator border, so the next DragEnter can clear it.
        /// </summary>
        private DataGridRow _previousRow;
        /// <summary>
        /// False after construction so the first Load does not open a second session; set by
        /// Unloaded so the next Load reopens one.
        /// </summary>
        private bool _sessionEnded;

        public CustomView()
        {
            InitializeComponent();

            // The session is opened here, closed on Unload and opened again on Load. A
            // "RefreshExperiment" notification rebinds the grid to the reloaded procedure.
            this._notificationSessionId = NotificationCenter.Manager.startSession();
            NotificationCenter.Manager.addObserver(_notificationSessionId, "RefreshExperiment",
                RefreshDataGridAfterProcedureLoad);
        }

        /// <summary>
        /// Notification handler; always commits edits and rebinds before redrawing.
        /// </summary>
        private void RefreshDataGridAfterProcedureLoad(INotification obj)
        {
            RefreshDataGrid(true);
        }

        private void UpdateItemsSource()
        {
            // Commits any pending cell edit before the rebind below replaces the items.
            dg1.CommitEdit();
            dg1.ItemsSource = ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection;
        }
     
        /// <summary>
        /// Refresh data Grid, optionally rebinding its items source, and refresh its editing state from IsEditingSegments
        /// </summary>
        /// <param name="updateItemsSource">Commit pending edits and rebind to CurrentSegmentCollection</param>
        private void RefreshDataGrid(bool updateItemsSource = true)
        {
            if (updateItemsSource)
            {
                // CheckAccess is false when called off the UI thread, so the rebind is marshalled
                // synchronously to the application dispatcher.
                if (dg1.CheckAccess())
                    UpdateItemsSource();
                else
                {
                    System.Windows.Application.Current.Dispatcher.Invoke(
                        new Action(() => { UpdateItemsSource(); }));
                }
            }

            // Runs in both cases; RefreshDG1 only queues work, so it executes after the rebind.
            this.RefreshDG1();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each Load adds one handler and each Unload removes one, keeping the subscription
            // count at one while shown.
            ViewModel.Model.PropertyChanged += Model_OnPropertyChanged;
            // The constructor already opened a session, so a new one is opened only after Unloaded
            // ended the previous one.
            if (_sessionEnded)
            {
                this._notificationSessionId = NotificationCenter.Manager.startSession();
                NotificationCenter.Manager.addObserver(_notificationSessionId, "RefreshExperiment",
                    RefreshDataGridAfterProcedureLoad);
                _sessionEnded = false;
            }
            RefreshDataGrid();
        }


        void Model_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new collection needs a rebind; a change of IsEditingSegments only needs the redraw
            // that syncs dg1.IsEditing. Other properties are ignored.
            switch (e.PropertyName)
            {
                case "CurrentSegmentCollection":
                    RefreshDataGrid();
                    break;
                
                case "IsEditingSegments":
                    RefreshDataGrid(updateItemsSource: false);
                    break;
            }
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on the scrollbar return without marking the event handled.
            if (e.OriginalSource.GetType().Name == "ScrollBar" ||
                e.OriginalSource.GetType().Name == "ScrollChrome")
                return;
            // Only these three procedure types open the editor; for any other type the click is
            // just marked handled.
            if (((ICurrenTestSupport)this.ViewModel.Model).Current.TestType ==
                        MercuryProcedureType.IsothermCooling
                || ((ICurrenTestSupport)this.ViewModel.Model).Current.TestType == MercuryProcedureType.GlassTempTOps
                || ((ICurrenTestSupport)this.ViewModel.Model).Current.TestType == MercuryProcedureType.RampTemperatureFixedGasFlow)
            {
                // With no Guardian there is no permission check; with one, a user lacking the
                // modify/save procedures setting gets no edit.
                if (this.ViewModel.Model.ApplicationService.Guardian != null)
                {
                    if (!this.ViewModel.Model.ApplicationService.Guardian.CurrentUser.IsEnabled(Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid))
                        return;
                }

                // Already editing: swallow the click instead of executing EditCommand again.
                if (ViewModel.Model.IsEditingSegments)
                {
                    e.Handled = true;
                    return;
                }
                this.ViewModel.EditCommand.Execute(null);
            }
            e.Handled = true;
        }

        private void dg1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                // Delete inside a NumericTextBox is left alone so it still edits the cell text.
                // Anywhere else it deletes the selected segments when editing, and is always
                // marked handled so the grid's own row deletion never runs.
                if (!(e.OriginalSource is NumericTextBox))
                {
                    if (ViewModel.Model.IsEditingSegments)
                    {
                        ((ICurrenTestSupport)this.ViewModel.Model).Current.Procedure.DeleteSegmentsCommand.Execute(null);
                    }

                    e.Handled = true;
                }


            }
        }

        private void dg1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _startPoint = e.GetPosition(null);

            Controls.DataGrid dataGrid = sender as Controls.DataGrid;
            // Hit-tests the press point to find the row. Pressing outside any row (e.g. header)
            // falls back to SelectedIndex, which can be -1.
            DataGridRow pressedRow = TryFindFromPoint<DataGridRow>(dataGrid, e.GetPosition(dataGrid));
            _originalIndex = pressedRow != null ? pressedRow.GetIndex() : dataGrid.SelectedIndex;
        }

        private void dg1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;

            // Drags start only while dg1 is in editing mode and the button is held. The movement
            // must exceed the system minimum on either axis; e.g. with a minimum of 4, a move of
            // (3, 5) starts a drag.
            if (dg1.IsEditing && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    Controls.DataGrid parentDataGrid = sender as Controls.DataGrid;
                    // No row under the cursor (e.g. the header) means no drag.
                    DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
                    if (row == null)
                        return;
                    Segment item = (Segment)parentDataGrid.ItemContainerGenerator.ItemFromContainer(row);
                    DataObject dragData = new DataObject("segmentFormat", item);
                    // Move is the only allowed effect, which dg1_Drop uses to tell an in-grid
                    // reorder from a Copy drag coming from another grid.
                    DragDrop.DoDragDrop(row, dragData, DragDropEffects.Move);
                }
            }
        }

        private void dg1_DragEnter(object sender, DragEventArgs e)
        {
            // Effects is set to None for data without "segmentFormat" or when the grid itself is
            // the source; the row highlighting below still runs.
            if (!e.Data.GetDataPresent("segmentFormat") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }

            // Find the row that this element is inside
            DataGridRow dataGridRow = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
            // Leaving all rows clears the old highlight; _previousRow keeps its reference.
            if (dataGridRow == null)
            {
                if (_previousRow != null)
                {
                    _previousRow.BorderThickness = new Thickness(0, 0, 0, 0);
                }
                return;
            }

            int rowIndex = dataGridRow.GetIndex();

            if (this._previousRow != null)
            {
                _previousRow.BorderThickness = new Thickness(0, 0, 0, 0);
            }

            dataGridRow.BorderBrush = System.Windows.Media.Brushes.Black;

            // Copy drags always show a top border, marking insertion before the hovered row.
            if (e.AllowedEffects == DragDropEffects.Copy)
            {
                dataGridRow.BorderThickness = new Thickness(0, 2, 0, 0);
            }
            else
            {
                // E.g. pressed row 2: hovering row 5 gives 3, so a bottom border; hovering row 0
                // gives -2, so a top border. Hovering row 2 gives 0 and sets no thickness.
                int movedBy = rowIndex - _originalIndex;
                // If positive move, the border goes down to indicate that it will be inserted after
                if (movedBy < 0)
                {
                    dataGridRow.BorderThickness = new Thickness(0, 2, 0, 0);
                }
                else if (movedBy > 0)
                {
                    dataGridRow.BorderThickness = new Thickness(0, 0, 0, 2);
                }
            }

            this._previousRow = dataGridRow;
        }

        private void dg1_Drop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent("segmentFormat") && e.AllowedEffects == DragDropEffects.Move)
            {
                Segment segment = e.Data.GetData("segmentFormat") as Segment;

                Controls.DataGrid dataGrid = sender as Controls.DataGrid;
                DataGridRow targetRow = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);

                // The target index is read before Remove, so removal shifts it. With A,B,C,D,
                // dragging B onto D gives index 3, then A,C,D and Insert gives A,C,D,B (after D).
                // Dragging D onto B gives index 1, then A,D,B,C (before B), matching the border
                // drawn in DragEnter. A drop outside any row moves the segment to the end.
                if (targetRow != null)
                {
                    targetRow.BorderThickness = new Thickness(0, 0, 0, 0);
                    Segment parentSegment = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(targetRow);
                    int itemIndex = ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.IndexOf(parentSegment);
                    ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.Remove(segment);
                    ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.Insert(itemIndex, segment);
                }
                else
                {
                    ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.Remove(segment);
                    ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.Add(segment);
                }
            }
            else if (e.Data.GetDataPresent("segmentFormat") && e.AllowedEffects == DragDropEffects.Copy)
            {
                // Copy drops hit-test the drop position instead of walking up from OriginalSource.
                // The segment goes to the model's InsertSegment at the target row's index, or to
                // AddSegment when no row is hit.
                Segment segment = e.Data.GetData("segmentFormat") as Segment;

                Controls.DataGrid dataGrid = sender as Controls.DataGrid;
                Point hitTestPoint = e.GetPosition(dataGrid);
                DataGridRow targetRow = TryFindFromPoint<DataGridRow>(dataGrid, hitTestPoint);

                if (targetRow != null)
                {
                    targetRow.BorderThickness = new Thickness(0, 0, 0, 0);
                    Segment parentSegment = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(targetRow);
                    int itemIndex = ((ICurrenTestSupport)(this.DataContext as ICustomViewModel).Model).CurrentSegmentCollection.IndexOf(parentSegment);
                    (this.DataContext as ICustomViewModel).Model.InsertSegment(segment, SegmentCollection.EditSegments, itemIndex);
                }
                else
                {
                    ((ITestSupport)(this.DataContext as ICustomViewModel).Model).AddSegment(segment, SegmentCollection.EditSegments);
                }
            }
            // Redraws after either branch, and also when neither branch matched.
            this.RefreshDG1();
        }

        /// <summary>
        /// Force redraw of DataGrid contents. Usefull when owner collection is modified and
        /// needs to update the content of the DataGrid. DataGrid through style, hides and display elements.
        /// this method forces redraw to update properly
        /// </summary>
        protected void RefreshDG1()
        {
            // A bit more elaborate than expected method to force color reset and trigger.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Setting column1's template to null and back makes its cells regenerate so style
                // triggers run again. dg1.IsEditing is then synced from the model; this is where
                // drag-start's editing check gets its value.
                var cT = this.column1.CellTemplate;
                this.column1.CellTemplate = null;
                this.column1.CellTemplate = cT;
                this.dg1.IsEditing = (this.DataContext as ICustomViewModel).Model.IsEditingSegments;
            }));
        }

        /// <summary>
        /// Tests the element itself first, then climbs the visual tree for Visual/Visual3D nodes
        /// and the logical tree otherwise. Returns null at the root.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        /// <summary>
        /// InputHitTest uses coordinates relative to reference. A hit that is already T is returned
        /// as is; otherwise the search climbs its parents.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point)
           where T : DependencyObject
        {
            DependencyObject element = reference.InputHitTest(point)
                                          as DependencyObject;
            if (element == null) return null;
            else if (element is T) return (T)element;
            else return TryFindParent<T>(element);
        }

        /// <summary>
        /// Recursive climb, one GetParentObject step per call, ending with null at the root.
        /// </summary>
        public static T TryFindParent<T>(DependencyObject child)
           where T : DependencyObject
        {
            //get parent item
            DependencyObject parentObject = GetParentObject(child);

            //we've reached the end of the tree
            if (parentObject == null) return null;

            //check if the parent matches the type we're looking for
            T parent = parentObject as T;
            if (parent != null)
                return parent;
            else
                return TryFindParent<T>(parentObject);
        }

        /// <summary>
        /// ContentElements are not in the visual tree. Their parent comes from ContentOperations,
        /// then FrameworkContentElement.Parent as a fallback.
        /// </summary>
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null) return null;
            //handle content elements separately
            ContentElement contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null) return parent;

                FrameworkContentElement fce = contentElement as FrameworkContentElement;
                return fce != null ? fce.Parent : null;
            }
            //if it's not a ContentElement, rely on VisualTreeHelper
            return VisualTreeHelper.GetParent(child);
        }

        /// <summary>
        /// Ends the notification session opened in the constructor or OnLoaded, so no refresh is received after
        /// Unload.
        /// </summary>
        private void CustomView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Reverses OnLoaded's subscription so the model no longer calls into this unloaded
            // view.
            ViewModel.Model.PropertyChanged -= Model_OnPropertyChanged;
            NotificationCenter.Manager.endSession(_notificationSessionId);
            _sessionEnded = true;
        }
    }
}
