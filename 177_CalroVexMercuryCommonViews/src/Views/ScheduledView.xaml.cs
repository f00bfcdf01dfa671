/*
 * Code-behind for the running-queue list. It keeps the shared test service's filter on the running
 * queue whenever the list gets focus or a click, keeps an item selected, and lets the user reorder
 * queued tests by dragging. OnLoaded subscribes to the service's PropertyChanged and to the tests
 * view's CollectionChanged, and Unloaded removes both handlers. Left-button-down records the start
 * point and selected index. A mouse move starts a drag once the pointer passes the system drag
 * distance. Drag enter and drop then use those fields to draw a gold insertion border and to move
 * tests through the service's MoveTest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for ScheduledView.xaml.
    /// </summary>
    internal partial class ScheduledView : View<IQueuedViewModel>
    {
        #region Fields

        /// <summary>
        /// Set when the pointer is in the bottom strip of the list where the horizontal scroll bar
        /// sits; while it is set, mouse moves never start a drag. Only a left-button-down outside
        /// that strip clears it.
        /// </summary>
        private bool _mouseWasOverScroll;
        /// <summary>
        /// True from a right-button release until the next left-button release; while true it
        /// blocks drag start, so releasing the right button cannot lead into a drag.
        /// </summary>
        private bool _contextOpened;
        /// <summary>
        /// Container that last got a gold border during drag enter. It is kept so the border can be
        /// cleared on the next enter, on leave, on drop, or when the mouse stays within the drag
        /// distance.
        /// </summary>
        private ListViewItem _oldItem;
        /// <summary>
        /// Selected index captured at left-button-down. Drag enter compares the hovered index with
        /// it to choose a top or a bottom border.
        /// </summary>
        private int _originalIndex;
        /// <summary>
        /// Pointer position relative to the window at left-button-down, used to measure drag
        /// distance.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Set when a mouse move finds a running test in the selection; it blocks further drag
        /// attempts until the left button is released.
        /// </summary>
        private bool _runningWasSelected;
        #endregion

        #region Constructor/Destructor

        public ScheduledView()
        {
            InitializeComponent();
            // Subscriptions are made in OnLoaded and removed here, so both handlers come off each
            // time the view is unloaded.
            Unloaded += OnViewUnloaded;
        }
        #endregion

        #region Property Handler

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((ITestService)ViewModel.Model).PropertyChanged += ModelOnPropertyChanged;
            ViewModel.Tests.View.CollectionChanged += View_CollectionChanged;
        }

        private void OnViewUnloaded(object sender, RoutedEventArgs e)
        {
            ((ITestService)ViewModel.Model).PropertyChanged -= ModelOnPropertyChanged;
            ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
        }

        /// <summary>
        /// On every change of the tests view, this reads the ItemsSource binding currently on
        /// RunningListView. It does nothing if there is none; otherwise it clears the binding and
        /// re-applies the same binding object.
        /// </summary>
        private void View_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            var bindingBase = BindingOperations.GetBindingBase(RunningListView, ItemsControl.ItemsSourceProperty);
            if (bindingBase == null)
            {
                return;
            }
            //.NET BUG!!! Rebinding works around the "failed to register a collection" error.
            BindingOperations.ClearBinding(this.RunningListView, ItemsControl.ItemsSourceProperty);
            BindingOperations.SetBinding(this.RunningListView, ItemsControl.ItemsSourceProperty, bindingBase);
        }

        /// <summary>
        /// Only a change of FilterType to something other than the running-queue filter matters.
        /// The list selection is then cleared, either directly on the UI thread or through a
        /// synchronous Dispatcher.Invoke when the event arrives from another thread.
        /// </summary>
        private void ModelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITestService.FilterType) && ((ITestService) sender).FilterType != FilterType.RUNNING_QUEUE_TYPE)
            {
                if (RunningListView.Dispatcher.CheckAccess())
                {
                    RunningListView.UnselectAll();
                }
                else
                {
                    RunningListView.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() => RunningListView.UnselectAll()));
                }
            }
        }
        #endregion

        /// <summary>
        /// Focusing the list switches the shared filter to the running queue. The check skips the
        /// assignment and the trace when the filter already has that value.
        /// </summary>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (ViewModel.Model.FilterType != FilterType.RUNNING_QUEUE_TYPE)
            {
                ViewModel.Model.FilterType = FilterType.RUNNING_QUEUE_TYPE;
                System.Diagnostics.Trace.WriteLine("Running Queue View in Focus");
            }
        }

        /// <summary>
        /// Besides switching the filter, a mouse-down selects the last item, if any, and calls
        /// NotifyCurrent. Example: with 4 items, Items[3] becomes selected.
        /// </summary>
        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Model.FilterType != FilterType.RUNNING_QUEUE_TYPE)
            {
                ViewModel.Model.FilterType = FilterType.RUNNING_QUEUE_TYPE;
                System.Diagnostics.Trace.WriteLine("Running Queue View in Focus");
            }
            if (RunningListView.Items.Count > 0)
            {
                RunningListView.SelectedItem = RunningListView.Items[RunningListView.Items.Count - 1];
                ViewModel.Model.NotifyCurrent();
            }
        }

        /// <summary>
        /// A left-button release ends a gesture: it clears both drag-blocking flags, turns
        /// UpdateCurrent back on and, if nothing is selected, selects the last item as OnMouseDown
        /// does.
        /// </summary>
        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _runningWasSelected = false;
            ViewModel.Model.UpdateCurrent = true;
            this._contextOpened = false;
            if (RunningListView.Items.Count > 0 && RunningListView.SelectedIndex == -1)
            {
                RunningListView.SelectedItem = RunningListView.Items[RunningListView.Items.Count - 1];
                ViewModel.Model.NotifyCurrent();
            }

            // Looks up the item whose generated container has keyboard focus; items without a
            // realized container are skipped. The loop returns at the first focused item that is
            // not selected.
            foreach (var test in RunningListView.Items.Cast<object>().Select(item => new { item, lbi = RunningListView.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem }).Where(d => d.lbi != null && d.lbi.IsFocused).Select(d => d.item))
            {
                if (!((ITest) test).IsSelected)
                {
                    return;
                }
                ((ITest) test).IsSelected = true;
            }
        }

        /// <summary>
        /// Key release turns UpdateCurrent back on after the preview key-down turned it off, then
        /// sets IsSelected again on a focused item that is already selected.
        /// </summary>
        private void RunningListView_OnKeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.Model.UpdateCurrent = true;
            foreach (var dg in RunningListView.Items.Cast<object>().Select(item => new { item, lbi = RunningListView.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem }).Where(d => d.lbi != null && d.lbi.IsFocused).Select(d => d.item).Where(item => ((Test)item).IsSelected))
            {
                ((ITest)dg).IsSelected = true;
            }
        }

        /// <summary>
        /// UpdateCurrent stays off from key-down until the matching key-up restores it.
        /// </summary>
        private void RunningListView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (ViewModel.Model.UpdateCurrent)
            {
                ViewModel.Model.UpdateCurrent = false;
            }
        }

        /// <summary>
        /// Records that a context menu opened, so mouse moves cannot start a drag until the next
        /// left release. It also turns UpdateCurrent on and cancels any edit on the TEST segment
        /// collection.
        /// </summary>
        private void RunningQueueView_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            _contextOpened = true;
            this.ViewModel.Model.UpdateCurrent = true;
            this.ViewModel.Model.CancelEdit(SegmentCollection.TEST);
        }

        #region Drag Events
        /// <summary>
        /// Determine if mouse is in the drag area when dragging over PreviewMouseLeftButtonDown.
        /// </summary>
        private void OnRunningQueueMouseMove(object sender, MouseEventArgs e)
        {
            // The checks run in order and any failed one ends the move: a running test in the
            // selection, an opened context menu, or the pointer over the scroll-bar strip all
            // block dragging.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_runningWasSelected)
                {
                    return;
                }
                if (_contextOpened)
                {
                    return;
                }
                // Once a running test is found the flag stays set, so later moves skip this scan
                // until the left button is released.
                if (RunningListView.SelectedItems.OfType<ITest>().Any(test => test.Status == MercuryTestStatus.RUNNING))
                {
                    _runningWasSelected = true;
                    return;
                }
                var dragPosition = e.GetPosition(null);
                // The strip covers HorizontalScrollBarHeight plus the bottom padding. Example:
                // with a height of 300, a scroll bar of 17 and padding of 2, the strip starts
                // below Y 281.
                if (Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom)
                {
                    _mouseWasOverScroll = true;
                }
                if (_mouseWasOverScroll)
                {
                    return;
                }
                // A drag starts when either axis moves further than the system minimum. Below that
                // distance, any leftover gold border is cleared.
                if (Math.Abs(dragPosition.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(dragPosition.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    BeginDrag();
                }
                else
                {
                    if (_oldItem != null)
                    {
                        _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Highlight the item the dragged tests would be placed next to.
        /// </summary>
        private void OnRunningQueueDragEnter(object sender, DragEventArgs e)
        {
            // Walks up from the hit element to its ListViewItem. Hovering over empty list space
            // gives null and leaves any border as it is.
            var listViewItem = FindAnchestor<ListViewItem>(e.OriginalSource as DependencyObject);
            if (listViewItem == null)
            {
                return;
            }
            // Data with neither known format is refused only for non-USER levels; at the USER
            // level handling continues even without either format.
            if (!e.Data.GetDataPresent("selectedRunningViewTests") &&
                !e.Data.GetDataPresent("selectedDesignViewTests") &&
                this.ViewModel.Model.ApplicationService.UserLevel != ApplicationUserLevel.USER)
            {
                e.Effects = DragDropEffects.None;
                return;
            }
            // A running test cannot be a drop target, so the old border is cleared and no new
            // border is drawn.
            var listItem = (ITest)RunningListView.ItemContainerGenerator.ItemFromContainer(listViewItem);
            if (listItem.Status == MercuryTestStatus.RUNNING)
            {
                if (_oldItem != null)
                {
                    _oldItem.BorderThickness = new Thickness(0);
                }
                return;
            }
            var index = RunningListView.Items.IndexOf(listItem);
            if (_oldItem != null)
            {
                _oldItem.BorderThickness = new Thickness(0);
            }
            listViewItem.BorderBrush = Brushes.Gold;
            // The sign of the distance from the index captured at mouse-down picks the border
            // side. Example: from index 5, hovering index 2 gives -3 and a 2-pixel top border,
            // while index 7 gives 2 and a bottom border. Index 5 itself gives 0 and no border, yet
            // it is still stored as _oldItem.
            var difference = index - _originalIndex;
            if (difference < 0)
            {
                listViewItem.BorderThickness = new Thickness(0, 2, 0, 0);
            }
            else if (difference > 0)
            {
                listViewItem.BorderThickness = new Thickness(0, 0, 0, 2);
            }
            _oldItem = listViewItem;
        }

        /// <summary>
        /// Place the tests in the desired place either at the end or the specific place in the queue.
        /// </summary>
        private void OnRunningQueueDrop(object sender, DragEventArgs e)
        {
            // Accepts tests dragged within this list at any user level, and tests from the design
            // view only at the USER level.
            if (e.Data.GetDataPresent("selectedRunningViewTests") ||
                (e.Data.GetDataPresent("selectedDesignViewTests") && (this.ViewModel.Model.ApplicationService.UserLevel == ApplicationUserLevel.USER)))
            {
                // The running-view format wins when both are present. A payload that is not a
                // List<ITest> gives null, so nothing moves, but the border is still cleared below.
                var selectedTests = e.Data.GetDataPresent("selectedRunningViewTests") ? e.Data.GetData("selectedRunningViewTests") as List<ITest> : e.Data.GetData("selectedDesignViewTests") as List<ITest>;
                if (selectedTests != null)
                {
                    var listItem = FindAnchestor<ListViewItem>(e.OriginalSource as DependencyObject);
                    // The list is reversed in place before either branch runs.
                    selectedTests.Reverse();
                    if (listItem != null)
                    {
                        var listViewItem = (ITest)RunningListView.ItemContainerGenerator.ItemFromContainer(listItem);
                        if (listViewItem.Status == MercuryTestStatus.RUNNING)
                        {
                            return;
                        }

                        // toIndex comes from the service's full Tests list, not from the filtered
                        // view, so moves use model indices.
                        var toIndex = this.ViewModel.Model.Tests.IndexOf(listViewItem);
                        if (toIndex >= 0)
                        {
                            // Each test from the reversed list is set to PENDING if it was not
                            // already, with its AutoCalibrationGuid emptied. It is then moved from
                            // its current model index to the same toIndex.
                            foreach (var selectedTest in selectedTests)
                            {
                                if (selectedTest.Status != MercuryTestStatus.PENDING)
                                {
                                    selectedTest.Status = MercuryTestStatus.PENDING;
                                    selectedTest.AutoCalibrationGuid = Guid.Empty;
                                }
                                this.ViewModel.Model.MoveTest(this.ViewModel.Model.Tests.IndexOf(selectedTest), toIndex);
                            }
                        }
                    }
                    else
                    {
                        // Dropping on empty list space enumerates the reversed list backwards,
                        // which gives the original selection order. Each test is moved to the last
                        // index of the model's Tests.
                        foreach (var selectedTest in Enumerable.Reverse(selectedTests))
                        {
                            if (selectedTest.Status != MercuryTestStatus.PENDING)
                            {
                                selectedTest.Status = MercuryTestStatus.PENDING;
                                selectedTest.AutoCalibrationGuid = Guid.Empty;
                            }
                            this.ViewModel.Model.MoveTest(this.ViewModel.Model.Tests.IndexOf(selectedTest), this.ViewModel.Model.Tests.Count-1);
                        }
                        // The last test of the running-queue filter is then selected; Last()
                        // throws when that filtered list is empty.
                        ViewModel.Model.GetListFilteredTests(FilterType.RUNNING_QUEUE_TYPE).Last().IsSelected = true;
                    }
                }
            }
            // Clears the gold border on every drop, including refused ones and the early return
            // above being skipped.
            if (_oldItem != null)
            {
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Reset mouse status on left button down for drag logic.
        /// </summary>
        private void OnPreviewMouseLeftButtonDownDesignQueue(object sender, MouseButtonEventArgs e)
        {
            // A mouse-down outside the scroll-bar strip clears the scroll flag; one inside the
            // strip leaves the flag as it was.
            if (!(Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom))
            {
                _mouseWasOverScroll = false;
            }
            _startPoint = e.GetPosition(null);
            // In a preview handler the selection has not changed yet, so this is the index
            // selected before the click.
            _originalIndex = RunningListView.SelectedIndex;
            // With Shift held, UpdateCurrent is turned off for the range click, and the left
            // release turns it back on.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (this.ViewModel.Model.UpdateCurrent)
                {
                    this.ViewModel.Model.UpdateCurrent = false;
                }
            }
        }

        /// <summary>
        /// Highlight listview items that are drag entered into and attach events to listview.
        /// </summary>
        private void BeginDrag()
        {
            // The same scroll-bar strip test guards drag start again at the moment it is called.
            if (Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom)
            {
                return;
            }
            // Only ITest items of the selection are packed, under the format name that drag enter
            // and drop look for.
            var selectedTests = new List<ITest>();
            foreach (var item in RunningListView.SelectedItems)
            {
                var test = item as ITest;
                if (test != null)
                {
                    selectedTests.Add(test);
                }
            }
            // DoDragDrop blocks until the drop completes or is cancelled. The handlers are
            // attached only for that span, so they do not stack across drags.
            RunningListView.DragLeave += ListViewDragLeave;
            RunningListView.DragEnter += OnRunningQueueDragEnter;
            var dataObject = new DataObject("selectedRunningViewTests", selectedTests);
            DragDrop.DoDragDrop(RunningListView, dataObject, DragDropEffects.Move);
            RunningListView.DragLeave -= ListViewDragLeave;
            RunningListView.DragEnter -= OnRunningQueueDragEnter;
        }

        private void ListViewDragLeave(object sender, DragEventArgs e)
        {
            // A leave raised by the list itself is marked handled only when the pointer is outside
            // the list's content bounds. In every case the gold border is cleared.
            if (e.OriginalSource == RunningListView)
            {
                var p = e.GetPosition(RunningListView);
                var r = VisualTreeHelper.GetContentBounds(RunningListView);
                if (!r.Contains(p))
                {
                    e.Handled = true;
                }
            }

            if (_oldItem != null)
            {
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }


        /// <summary>
        /// Returns current itself if it is already a T, otherwise the nearest visual ancestor of
        /// that type, or null when the tree top is reached without a match.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        /// <summary>
        /// Marking drag-over as handled keeps the event from reaching parent elements.
        /// </summary>
        private void OnRunningQueueDragOver(object sender, DragEventArgs e)
        {
            e.Handled = true;
        }
        #endregion

        /// <summary>
        /// Acts only at the USER level and only on design-view tests: each dropped test is set to
        /// PENDING. Unlike a drop on a populated queue, nothing is moved and AutoCalibrationGuid is
        /// left unchanged.
        /// </summary>
        private void OnEmptyRunningQueueDrop(object sender, DragEventArgs e)
        {
            if (this.ViewModel.Model.ApplicationService.UserLevel != ApplicationUserLevel.USER)
            {
                return;
            }
            var selectedTests = e.Data.GetDataPresent("selectedDesignViewTests") ? e.Data.GetData("selectedDesignViewTests") as List<ITest> : null;
            if (selectedTests != null)
            {
                foreach (var test in selectedTests)
                {
                    test.Status = MercuryTestStatus.PENDING;
                }
            }
        }
    }
}
