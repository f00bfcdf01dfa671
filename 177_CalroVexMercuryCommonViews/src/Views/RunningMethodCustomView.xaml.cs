/*
 * Code-behind for a grid (dg1) of running segments that adds editing, deletion and drag-and-drop
 * reordering on top of the view model. A double-click runs the view model's edit command if the
 * user has permission, and Delete removes segments while the model is in editing mode. A drag
 * starts with a press, which stores _startPoint and _originalIndex, then a move past the system
 * drag distance, which sends the segment under "segmentFormat". DragEnter draws a top or bottom
 * border on the hovered row through _previousRow, and Drop either moves the segment within
 * RunningSegmentCollection or hands an incoming one to the model. After a drop, and whenever the
 * model reports a new RunningSegmentCollection, RefreshDG1 redraws the grid.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using CalroVex.Common.PrismUtility;
using CalroVex.Common.Variables;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;
using Controls = CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Common.PublicInterfaces.Guardian;
using System.Windows.Media.Effects;
using CalroVex.VelroLio.Controls;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// A view for testing how custom selection views should work with respect to the active test view
    /// </summary>
    internal partial class RunningMethodCustomView : View<IRunningMethodCustomViewModel>
    {
        /// <summary>
        /// Pointer position at the left-button press, relative to the root; MouseMove measures the
        /// drag distance from it in the same coordinates.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Index of the row where the press began; DragEnter subtracts it from the hovered row's
        /// index to choose which border marks the drop spot.
        /// </summary>
        private int _originalIndex;
        /// <summary>
        /// Row that last got a drop marker, kept so the next DragEnter can clear its border before
        /// marking another row.
        /// </summary>
        private DataGridRow _previousRow;

        /// <summary>
        /// Default constructor for the RunningMethodCustomView class
        /// </summary>
        public RunningMethodCustomView()
        {
            this.InitializeComponent();
        }


        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removes any earlier subscription first, so a view loaded more than once handles
            // each model change only once.
            ViewModel.Model.PropertyChanged -= Model_OnPropertyChanged;
            ViewModel.Model.PropertyChanged += Model_OnPropertyChanged;
        }

        private void Model_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the running segment collection triggers a grid refresh; other
            // property names are ignored.
            switch(e.PropertyName)
            {
                case nameof(ITestService.RunningSegmentCollection):
                    RefreshDG1();
                    break;
            }
        }

        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks on the grid's scrollbars are filtered out by the runtime type name of
            // the clicked element.
            if ((e.OriginalSource.GetType().Name == "ScrollBar") || (e.OriginalSource.GetType().Name == "ScrollChrome"))
            {
                return;
            }

            // With a Guardian present, the current user must have the modify running method
            // setting enabled; with no Guardian the edit goes ahead.
            if(ViewModel.Model.ApplicationService.Guardian != null && !ViewModel.Model.ApplicationService.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSettingGuid))
            {
                return;
            }

            ViewModel.EditCommand.Execute(null);

            //if double click is Handled, it won't reach row
            e.Handled = true; //double click handled
        }

        private void dg1_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete removes the selected segments only in editing mode; each null or non-editing
            // check returns without marking the key handled, so the key carries on to the grid.
            if (e.Key == Key.Delete)
            {
                if (e.OriginalSource is NumericTextBox)//Check if delete occurs in numeric textbox for editing values.
                {
                    return;
                }
                else
                {
                    if (ViewModel == null)
                        return;
                    var model = ViewModel.Model;
                    if (model == null)
                        return;

                    if (!model.IsEditingRunningSegments)
                        return;

                    var running = model.Running;
                    if (running == null)
                        return;

                    var procedure = running.Procedure;
                    if (procedure == null)
                        return;

                    procedure.DeleteSegmentsCommand.Execute(null);
                    // Marking the key handled stops the grid from also acting on this Delete after
                    // the segments are removed.
                    e.Handled = true;
                }
            }
        }

        private void dg1_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Taken relative to the root so it can be compared directly with the positions
            // MouseMove reads.
            _startPoint = e.GetPosition(null);
            Controls.DataGrid senderDataGrid = sender as Controls.DataGrid;
            // Index of the pressed row, the one a drag moves; the selection may still be another row.
            DataGridRow pressedRow = TryFindFromPoint<DataGridRow>(senderDataGrid, e.GetPosition(senderDataGrid));
            // A press that is not over a row, such as on a header or blank space, falls back to
            // the selected index, which is -1 when nothing is selected.
            _originalIndex = pressedRow != null ? pressedRow.GetIndex() : senderDataGrid.SelectedIndex;
        }

        private void dg1_MouseMove(object sender, MouseEventArgs e)
        {
            Point mousePos = e.GetPosition(null);
            Vector diff = _startPoint - mousePos;


            // A drag starts only while the grid is editing and the left button is down, once
            // either axis passes the system minimum; with a minimum of 4, moving 3 right and 5
            // down starts it because Y exceeds 4.
            if (dg1.IsEditing && e.LeftButton == MouseButtonState.Pressed)
            {
                if (Math.Abs(diff.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(diff.Y) > SystemParameters.MinimumVerticalDragDistance )
                {
                    Controls.DataGrid senderDataGrid = sender as Controls.DataGrid;
                    // The row comes from the element now under the pointer, not from the press
                    // point.
                    DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);

                    if (row == null)
                        return;

                    Segment current = (Segment)senderDataGrid.ItemContainerGenerator.ItemFromContainer(row);

                    // Finished and running segments cannot be dragged.
                    if (current.Status is SegmentStatus.Finished or SegmentStatus.Running)
                    {
                        return;
                    }

                    // DragEnter and Drop look for the custom "segmentFormat" key; offering only
                    // Move is what lets Drop treat this as a reorder rather than a Copy from
                    // another source.
                    DataObject dragData = new DataObject("segmentFormat", current);
                    // DoDragDrop blocks until the drop completes or is cancelled.
                    DragDrop.DoDragDrop(row, dragData, DragDropEffects.Move);
                }
            }

        }





        private void dg1_DragEnter(object sender, DragEventArgs e)
        {
            // This first gives no effect to foreign data and to events whose source is the grid
            // itself; for segment data, the row checks below may set the effect again.
            if (!e.Data.GetDataPresent("segmentFormat") || sender == e.Source)
            {
                e.Effects = DragDropEffects.None;
            }
            // Data that is not a segment gets no effect and no row marker.
            if (!e.Data.GetDataPresent("segmentFormat"))
            {
                return;
            }
            // Over blank grid space there is no row, so the last marker is cleared and no new one
            // is drawn.
            DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
            Controls.DataGrid dataGrid = sender as Controls.DataGrid;
            if (row == null)
            {
                if (_previousRow != null)
                {
                    _previousRow.BorderThickness = new Thickness(0, 0, 0, 0);
                }
                return;
            }

            int currentIndex = row.GetIndex();

            // Clears the marker of the row entered before, so at most one row shows a border.
            if (_previousRow != null)
            {
                _previousRow.BorderThickness = new Thickness(0, 0, 0, 0);
            }
            Segment current = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(row);
            // Finished or running rows refuse the drop and get no marker.
            if (current.Status == SegmentStatus.Running || current.Status == SegmentStatus.Finished)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            row.BorderBrush = Brushes.Black;
            // A Copy-only drag comes from another source and is inserted before the hovered row,
            // so it always gets a top border.
            if (e.AllowedEffects == DragDropEffects.Copy)//dragging from AutoSampler methodmanager
            {
                e.Effects = DragDropEffects.Move;
                row.BorderThickness = new Thickness(0, 2, 0, 0);
            }
            else// dragging from running method manager to reorder
            {
                e.Effects = DragDropEffects.Move;
                // Example: pressing row 5 and hovering row 2 gives -3, so a top border (lands
                // above); hovering row 7 gives 2, so a bottom border (lands below); hovering row 5
                // gives 0 and no marker.
                int result =  currentIndex - _originalIndex; //compute direction of drag
                if (result < 0)
                {
                    row.BorderThickness = new Thickness(0, 2, 0, 0);
                }
                else if (result > 0)
                {
                    row.BorderThickness = new Thickness(0, 0, 0, 2);
                }
            }

            // Remembered so the next DragEnter clears this row's border.
            _previousRow = row;

        }

        private void dg1_Drop(object sender, DragEventArgs e)
        {
            if (sender == null)
                return;
            if (e == null)
                return;
            

            // A Move-only drag is the grid's own reorder and a Copy-only drag inserts through the
            // model; any other combination goes straight to the refresh.
            if (e.Data.GetDataPresent("segmentFormat") && e.AllowedEffects == DragDropEffects.Move)//dragging from RunningMethodManager to reorder
            {
                Segment droppedData = e.Data.GetData("segmentFormat") as Segment;
                if (droppedData == null)
                {
                    e.Effects = DragDropEffects.None;
                    return;
                }

                // #18761, must do check since sender is DataGrid and it can be null
                Controls.DataGrid dataGrid = sender as Controls.DataGrid;
                DataGridRow row = FindAncestor<DataGridRow>((DependencyObject)e.OriginalSource);
                // Over a row, the segment moves to that row's position; over blank space, the
                // branch below moves it to the end of the collection.
                if ((dataGrid != null) && (row != null) && (dataGrid.ItemContainerGenerator != null))
                {
                    row.BorderThickness = new Thickness(0, 0, 0, 0);
                    Segment current = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(row);

                    if (current==null ||  current.Status == SegmentStatus.Running || current.Status == SegmentStatus.Finished)
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }

                    try
                    {
                        ItemContainerGenerator curGen = dataGrid.ItemContainerGenerator;

                        if (curGen == null) { return; }

                        Segment targetedData = curGen.ItemFromContainer(row) as Segment;

                        if (targetedData == null) { return; }
                        if (this.DataContext == null) { return; }
                        IRunningMethodCustomViewModel view = this.DataContext as IRunningMethodCustomViewModel;

                        if (view == null) { return; }
                        if (view.Model == null) { return; }

                        if (view.Model.RunningSegmentCollection == null) { return; }


                        // The index is read before removal. Moving index 5 onto index 2 inserts at
                        // 2, above the target; moving 5 onto 7 shifts the target to 6 on removal,
                        // then inserts at 7, below it. This matches the marker DragEnter drew, and
                        // dropping a row on itself leaves the order unchanged.
                        int targetedIndex = view.Model.RunningSegmentCollection.IndexOf(targetedData);

                        view.Model.RunningSegmentCollection.Remove(droppedData);
                        view.Model.RunningSegmentCollection.Insert(targetedIndex, droppedData);
                    }
                    catch
                    {
                        // An exception while moving ends the drop early, so the refresh below does
                        // not run.
                        return;
                    }
                }
                else
                {
                    (this.DataContext as IRunningMethodCustomViewModel).Model.RunningSegmentCollection.Remove(droppedData);
                    (this.DataContext as IRunningMethodCustomViewModel).Model.RunningSegmentCollection.Add(droppedData);
                }
            }
            else if (e.Data.GetDataPresent("segmentFormat") && e.AllowedEffects == DragDropEffects.Copy)//dragging from methodmanager via copy
            {
                Segment droppedData = e.Data.GetData("segmentFormat") as Segment;
                Controls.DataGrid dataGrid = sender as Controls.DataGrid;

                Point mousePos = e.GetPosition(dataGrid);
                // Here the row is found by hit-testing the pointer position rather than from
                // OriginalSource.
                DataGridRow row = TryFindFromPoint<DataGridRow>(dataGrid, mousePos);

                if (row != null)
                {
                    row.BorderThickness = new Thickness(0, 0, 0, 0);
                    Segment current = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(row); //CRASH if null
                    if (current.Status == SegmentStatus.Running || current.Status == SegmentStatus.Finished)
                    {
                        e.Effects = DragDropEffects.None;
                        return;
                    }

                    Segment segmentToInsertBefore = (Segment)dataGrid.ItemContainerGenerator.ItemFromContainer(row);
                    // The hovered row's index is passed to InsertSegment, so the new segment goes
                    // where the top-border marker showed; a drop on blank space goes to AddSegment
                    // instead.
                    int index = (this.DataContext as IRunningMethodCustomViewModel).Model.RunningSegmentCollection.IndexOf(segmentToInsertBefore);
                    (this.DataContext as IRunningMethodCustomViewModel).Model.InsertSegment(droppedData, SegmentCollection.RunningProcedure, index);

                }
                else
                {
                    (this.DataContext as IRunningMethodCustomViewModel).Model.AddSegment(droppedData, SegmentCollection.RunningProcedure);
                }

            }

            // Reached only when no branch above returned early.
            RefreshDG1();// #18760 
        }
        protected void RefreshDG1()
        {
            // Queued on the dispatcher so it runs after the current input or collection-change
            // handling. Setting column1's cell template to null and back forces its cells to be
            // rebuilt, and the grid's editing flag is copied from the model.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                DataTemplate oldtemplate = column1.CellTemplate;
                column1.CellTemplate = null;
                column1.CellTemplate = oldtemplate;
                dg1.IsEditing = (this.DataContext as IRunningMethodCustomViewModel).Model.IsEditingRunningSegments;
            }), null);
        }

        /// <summary>
        /// Walks the visual tree upward from the element itself (logical tree for non-visual
        /// content such as text runs); returns null when no ancestor of type T exists.
        /// </summary>
        private static T FindAncestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                // VisualTreeHelper.GetParent throws for elements that are not Visual or Visual3D,
                // so those elements use their logical parent.
                current = (current is Visual || current is System.Windows.Media.Media3D.Visual3D)
                    ? VisualTreeHelper.GetParent(current)
                    : LogicalTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Hit-tests the point in the reference element's coordinates and returns the hit element
        /// or its nearest ancestor of type T; returns null when nothing is hit or no such ancestor
        /// exists.
        /// </summary>
        public static T TryFindFromPoint<T>(UIElement reference, Point point)
           where T : DependencyObject
        {
            DependencyObject element = reference.InputHitTest(point) as DependencyObject;
            if (element == null)
            {
                return default(T);
            }
            if (element is T)
            {
                return (T)element;
            }
            return TryFindParent<T>(element);
        }
        public static T TryFindParent<T>(DependencyObject child)
            where T : DependencyObject
        {
            // Starts from the parent, so the child itself is never returned; recursion stops at
            // the root, where GetParentObject returns null.
            DependencyObject parentObject = GetParentObject(child);
            if (parentObject == null)
            {
                return null;
            }
            else
            {
                if (parentObject is T t)
                {
                    return t;
                }
                return TryFindParent<T>(parentObject);
            }
        }
        public static DependencyObject GetParentObject(DependencyObject child)
        {
            if (child == null)
                return null;

            //handle content elements separately
            if (child is ContentElement contentElement)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                if (parent != null)
                    return parent;

                return (contentElement as FrameworkContentElement)?.Parent;
            }
            else
            {
                return VisualTreeHelper.GetParent(child);
            }
        }

    }
}
