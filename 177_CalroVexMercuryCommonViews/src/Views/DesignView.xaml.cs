/*
 * Code-behind for a list that shows the tests under the Design filter, kept in step with a shared
 * test model. Focus and mouse presses set the model's FilterType to Design, and the list's
 * selection is cleared when another filter becomes active. A left press records the start point
 * and selected index. A move beyond the system drag distance starts a drag carrying the selected
 * ITest items under "selectedDesignViewTests", unless the pointer is in the scroll bar strip at
 * the bottom of the list. While dragging, the row under the pointer gets a gold border above or
 * below it, and a drop moves the dragged tests in the model and marks them pending. UpdateCurrent
 * is switched off while a key is held or on a Shift press, and switched back on by mouse up, key
 * up and right button up.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using MethodInvoker = System.Windows.Forms.MethodInvoker;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using Point = System.Windows.Point;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for DesignView.xaml
    /// </summary>
    internal partial class DesignView
    {
        /// <summary>
        /// Set by a right-button release and cleared by a left-button release; while set, mouse
        /// moves never start a drag.
        /// </summary>
        private bool _contextOpened;

        /// <summary>
        /// Row that last got a drag highlight border; it is remembered so a later enter, leave,
        /// drop or small move can reset its border to zero.
        /// </summary>
        private ListViewItem _oldItem;

        /// <summary>
        /// SelectedIndex captured at the left press; drag enter compares it with the target row's
        /// index to choose a top or bottom border.
        /// </summary>
        private int _originalIndex;

        /// <summary>
        /// Press position relative to the window, as returned by GetPosition(null), used as the
        /// origin for the drag distance check.
        /// </summary>
        private Point _startPoint;

        /// <summary>
        /// Latched true when a move happens in the bottom strip of the list, and cleared only by a
        /// press outside that strip, so dragging a scroll thumb up out of the strip still starts no
        /// drag.
        /// </summary>
        private bool _mouseWasOverScroll;


        public DesignView()
        {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Removed before being added on every Loaded, so a view loaded again keeps a single
            // handler.
            ViewModel.Model.PropertyChanged -= ModelOnPropertyChanged;
            ViewModel.Model.PropertyChanged += ModelOnPropertyChanged;
            ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
            ViewModel.Tests.View.CollectionChanged += View_CollectionChanged;
            
        }

        /// <summary>
        /// Clearing the ItemsSource binding and setting the same binding back makes the list take
        /// its items from the source again after each collection change; a list with no binding is
        /// left alone.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var originalBinding = BindingOperations.GetBindingBase(DesignListView, ListView.ItemsSourceProperty);
            if (originalBinding == null)
                return;
            BindingOperations.ClearBinding(DesignListView, ListView.ItemsSourceProperty);
            BindingOperations.SetBinding(DesignListView, ListView.ItemsSourceProperty, originalBinding);
        }

        /// <summary>
        /// The model may raise this off the UI thread, so UnselectAll is queued with BeginInvoke
        /// when the list's dispatcher is not the current thread.
        /// </summary>
        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ITestService.FilterType) && ((ITestService)sender).FilterType != FilterType.Design)
            {
                if (DesignListView.Dispatcher.CheckAccess())
                    DesignListView.UnselectAll();
                else
                    DesignListView.Dispatcher.BeginInvoke(new MethodInvoker(() => DesignListView.UnselectAll()), new object[] { });
            }
        }

        private void OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Already Design: the setter and the trace are skipped.
            if (ViewModel.Model.FilterType == FilterType.Design)
                return;
            
            ViewModel.Model.FilterType = FilterType.Design;
            Trace.WriteLine("Design View in Focus");
        }

        private void OnDesignQueueMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                if (_contextOpened)
                    return;

                // Window coordinates, the same frame as _startPoint, so the differences below are
                // the mouse travel since the press.
                Point point = e.GetPosition(null);

                // The strip is the bottom of the list as tall as a horizontal scroll bar plus
                // bottom padding: with ActualHeight 200, bar height 17 and padding 0, any Y above
                // 183 counts.
                if (Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - DesignListView.Padding.Bottom)
                    _mouseWasOverScroll = true;
                if (_mouseWasOverScroll)
                    return;

                // With a minimum horizontal distance of 4, a 5 pixel move in X starts a drag,
                // while a 3 pixel move only clears the old highlight.
                if (Math.Abs(point.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(point.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                    BeginDrag();
                else
                {
                    if (_oldItem != null)
                        _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
                }
            }
        }

        private void OnDesignQueueDragEnter(object sender, DragEventArgs e)
        {
            // Drags over space that is not inside a row are ignored.
            ListViewItem item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
            if (item == null)
                return;

            // Data carrying neither list key is refused, except at Service level; running-view
            // data is highlighted at any level here, though the drop needs Service level.
            if (!e.Data.GetDataPresent("selectedDesignViewTests") && !e.Data.GetDataPresent("selectedRunningViewTests") && ViewModel.Model.ApplicationService.UserLevel != Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Service)
            {
                
                e.Effects = DragDropEffects.None;
                return;
            }

            ITest last = (ITest)DesignListView.ItemContainerGenerator.ItemFromContainer(item);
            // Index in the list's displayed Items, the same frame as _originalIndex.
            int targetItemIndex = DesignListView.Items.IndexOf(last);
            
            // Clear highlight border
            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0d);

            // Add new highlight border
            item.BorderBrush = Brushes.Gold;

            // Add Specific border
            int distance = targetItemIndex - _originalIndex;
            // Example: original 5 and target 2 gives -3, a 2 pixel top border marking a drop
            // above; target 7 gives a bottom border; 0 sets no new thickness.
            if (distance < 0)
                item.BorderThickness = new Thickness(0, 2, 0, 0);
            else if (distance > 0)
                item.BorderThickness = new Thickness(0, 0, 0, 2);

            _oldItem = item;
        }

        private void OnDesignQueueDrop(object sender, DragEventArgs e)
        {
            // Design-list data is taken at any level and wins if both keys are present;
            // running-list data only at Service level.
            if (e.Data.GetDataPresent("selectedDesignViewTests") || (e.Data.GetDataPresent("selectedRunningViewTests") && ViewModel.Model.ApplicationService.UserLevel == Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Service))
            {
                List<ITest> selectedDesignViewTests = e.Data.GetDataPresent("selectedDesignViewTests")
                    ? e.Data.GetData("selectedDesignViewTests") as List<ITest>
                    : e.Data.GetData("selectedRunningViewTests") as List<ITest>;

                if (selectedDesignViewTests != null)
                {
                    ListViewItem item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);

                    // Reversed in place, so the row branch moves the last selected test first; the
                    // other branch reverses again and walks the original order.
                    selectedDesignViewTests.Reverse();
                    if (item != null)
                    {
                        ITest last = (ITest)DesignListView.ItemContainerGenerator.ItemFromContainer(item);
                        // Index in the model's full Tests collection, which MoveTest works on,
                        // rather than in the filtered list; it stays fixed for the whole loop, and
                        // a row not found (-1) moves nothing.
                        int idx = ViewModel.Model.Tests.IndexOf(last);

                        if (idx >= 0)
                        {
                            foreach (ITest test in selectedDesignViewTests)
                            {
                                if (test.Status != MercuryTestStatus.TestPending)
                                {
                                    test.Status = MercuryTestStatus.TestPending;
                                    test.AutoCalibrationGuid = Guid.Empty; //Pending tests should not have an AutoCalibrationGuid, should be cleared.
                                }
                              // The source index is looked up again on each pass because earlier
                              // moves shift positions.
                              ViewModel.Model.MoveTest(ViewModel.Model.Tests.IndexOf(test), idx);
                            }
                        }
                    }
                    else
                    {
                        foreach (ITest test in Enumerable.Reverse(selectedDesignViewTests))
                        {
                            if (test.Status!=MercuryTestStatus.TestPending)
                            {
                                test.Status = MercuryTestStatus.TestPending;
                                test.AutoCalibrationGuid = Guid.Empty; //Pending tests should not have an AutoCalibrationGuid, should be cleared.
                            }
                            
                            // Dropped below the rows: each test goes to the last index of Tests in
                            // selection order, so the last selected one ends up last.
                            ViewModel.Model.MoveTest(ViewModel.Model.Tests.IndexOf(test), ViewModel.Model.Tests.Count - 1);
                        }

                        // The last test under the Design filter becomes selected after the move.
                        ViewModel.Model.GetListFilteredTests(FilterType.Design).Last().IsSelected = true;
                    }
                }
            }

            // The highlight is cleared on every drop, including data that was refused.
            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
        }

        private void OnPreviewMouseLeftButtonDownDesignQueue(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A press inside the scroll bar strip keeps the latch as it was.
            if (!(Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - DesignListView.Padding.Bottom))
                _mouseWasOverScroll = false;
            _startPoint = e.GetPosition(null);
            _originalIndex = DesignListView.SelectedIndex;

            // With Shift held, UpdateCurrent is switched off; the left-button release turns it
            // back on.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (ViewModel.Model.UpdateCurrent)
                    ViewModel.Model.UpdateCurrent = false;
            }
        }

        private void BeginDrag()
        {
            // over the scroll bar do not drag
            if (Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - DesignListView.Padding.Bottom)
                return;
            

            // Only ITest entries of the selection are carried, in SelectedItems order.
            List<ITest> selectable = new List<ITest>();
            foreach (object x in DesignListView.SelectedItems)
            {
                if (x is ITest temp)
                    selectable.Add(temp);
            }

            // DoDragDrop blocks until the drop or cancel, so these handlers are attached only for
            // the length of this drag.
            DesignListView.DragLeave += ListViewDragLeave;
            DesignListView.DragEnter += OnDesignQueueDragEnter;
            DataObject data = new DataObject("selectedDesignViewTests", selectable);
            DragDrop.DoDragDrop(DesignListView, data, DragDropEffects.Move);
            DesignListView.DragLeave -= ListViewDragLeave;
            DesignListView.DragEnter -= OnDesignQueueDragEnter;
        }

        private void ListViewDragLeave(object sender, DragEventArgs e)
        {
            // A leave raised by the list itself with the point outside its content bounds is
            // marked handled.
            if (e.OriginalSource == DesignListView)
            {
                Point p = e.GetPosition(DesignListView);
                Rect r = VisualTreeHelper.GetContentBounds(DesignListView);
                if (!r.Contains(p))
                {
                    e.Handled = true;
                }
            }

            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
        }

        /// <summary>
        /// Walks visual parents upward from the hit element and returns the first of type T, or
        /// null on reaching the root.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T item)
                    return (T)item;

                current = System.Windows.Media.VisualTreeHelper.GetParent(current);
            }
            while (current != null);
            return null;
        }

        private void OnDesignQueueDragOver(object sender, DragEventArgs e)
        {
            // Handled without changing Effects, so the value set on enter stays.
            e.Handled = true;
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (ViewModel.Model.FilterType != FilterType.Design)
            {
                ViewModel.Model.FilterType = FilterType.Design;
                Trace.WriteLine("Design View in Focus");
            }

            // An empty list stops after the filter change; otherwise the last row is selected and
            // NotifyCurrent called.
            if (DesignListView.Items.Count <= 0)
                return;

            DesignListView.SelectedItem = DesignListView.Items[DesignListView.Items.Count - 1];
          
            ViewModel.Model.NotifyCurrent();
        }

        private void OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ViewModel.Model.UpdateCurrent = true;
            // Cleared here so the next left-button move may start a drag again.
            _contextOpened = false;
            // Rows but no selection: the last row is selected, on the dispatcher thread if needed.
            if (DesignListView.Items.Count > 0 && DesignListView.SelectedIndex == -1)
            {
                if (!Dispatcher.CheckAccess())
                    Dispatcher.Invoke(new System.Action(() =>
                    {
                        DesignListView.SelectedItem = DesignListView.Items[DesignListView.Items.Count - 1];
                    }));
                else
                    DesignListView.SelectedItem = DesignListView.Items[DesignListView.Items.Count - 1];

                ViewModel.Model.NotifyCurrent();
            }
            // Assumes every item is a Test; a row scrolled out of view has no generated container
            // and is skipped.
            foreach (Test item in DesignListView.Items.Cast<object>()
                .Select(item => new { item, lbi = (ListBoxItem)DesignListView.ItemContainerGenerator.ContainerFromItem(item) })
                .Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item))
            {
                // The focused row ends the loop if unselected; otherwise IsSelected is assigned
                // the value it already has.
                if (!item.IsSelected)
                    return;
                item.IsSelected = true;
            }
        }

        private void DesignListView_OnKeyUp(object sender, KeyEventArgs e)
        {
            ViewModel.Model.UpdateCurrent = true;

            // Same focused-row pass as the left-button release, limited to selected rows.
            foreach (Test item in DesignListView.Items.Cast<object>()
                .Select(item => new { item, lbi = (ListBoxItem)DesignListView.ItemContainerGenerator.ContainerFromItem(item) })
                .Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item)
                .Where(item => ((Test)item).IsSelected))
            {
                item.IsSelected = true;
            }
        }

        private void DesignListView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Holding a key keeps UpdateCurrent off until the key-up handler restores it.
            if (ViewModel.Model.UpdateCurrent)
                ViewModel.Model.UpdateCurrent = false;
        }

        private void DesignListView_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            _contextOpened = true;
            ViewModel.Model.UpdateCurrent = true;
            // Edits in all segments are cancelled when the context button is released.
            ViewModel.Model.CancelEdit(SegmentCollection.All);
        }

        /// <summary>
        /// Drop on an empty queue: only running-view data at Service level is used, and each test
        /// is only marked pending, with no move and AutoCalibrationGuid left as is.
        /// </summary>
        private void OnEmptyDesignQueueDrop(object sender, DragEventArgs e)
        {
            if (ViewModel.Model.ApplicationService.UserLevel==Thermal.Mercury.InstrumentSupport.ApplicationUserLevel.Service)
            {
                if (e.Data.GetDataPresent("selectedRunningViewTests"))
                {
                    List<ITest> dragList = e.Data.GetData("selectedRunningViewTests") as List<ITest>;
                    if (dragList != null)
                    {
                        foreach (ITest dragItem in dragList)
                        {
                            dragItem.Status = MercuryTestStatus.TestPending;
                        }
                     
                    }
                }
                
            }
            

        }
    }
}
