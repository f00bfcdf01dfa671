/*
 * Code-behind for a list of running-queue tests. Using the list switches the model's filter to
 * Running, selection changes are paired with the model's current-test flags, and selected tests
 * can be reordered by drag and drop. A left press records the start point and selected index, and
 * a move with the button held starts a drag once the pointer passes the system drag distance. Drag
 * enter draws a gold border above or below the target, and drop moves each carried test in the
 * model. Three flags block a drag after a completed test is selected, after a right-button
 * release, or on the scroll bar band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonTestService.Model.Enums;
using CalroVex.MercuryCommonViewModels.ViewModel;
using System.ComponentModel;
using System.Windows.Input;
using System.Collections.Specialized;
using System.Windows.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViews.Views.DebugViews
{
    /// <summary>
    /// Interaction logic for DebugScheduledView.xaml
    /// </summary>
    internal partial class DebugScheduledView : View<IQueuedViewModel>
    {
        /// <summary>
        /// Set when a held-button move reaches the scroll bar band; drags stay blocked until a
        /// later left press lands above that band.
        /// </summary>
        private bool _mouseWasOverScroll;
        /// <summary>
        /// Set by a right-button release and cleared by a left release; while set, no drag starts.
        /// </summary>
        private bool _contextOpened;
        /// <summary>
        /// Item that last got a gold insertion border, kept so that border can be cleared later.
        /// </summary>
        private ListViewItem _oldItem;
        /// <summary>
        /// Selected index at the last left press, compared in drag enter to pick the border edge.
        /// </summary>
        private int _originalIndex;
        /// <summary>
        /// Pointer position at the last left press, relative to the root, used for the drag
        /// threshold.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Latched when a completed test is found in the selection; cleared on the next left
        /// release.
        /// </summary>
        private bool _runningWasSelected;

        public DebugScheduledView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscriptions are added on Loaded and removed on Unloaded, so a view loaded again keeps
        /// a single set of handlers.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= OnUnloaded;
            Unloaded += OnUnloaded;
            ((INotifyPropertyChanged)ViewModel.Model).PropertyChanged -= ModelOnPropertyChanged;
            // ViewModel.Model must implement INotifyPropertyChanged, or this cast throws.
            ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
            ((INotifyPropertyChanged)ViewModel.Model).PropertyChanged += ModelOnPropertyChanged;
            ViewModel.Tests.View.CollectionChanged += View_CollectionChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((INotifyPropertyChanged)ViewModel.Model).PropertyChanged -= ModelOnPropertyChanged;
            ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
        }

        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // GetBindingBase returns null when ItemsSource is not bound, and then there is nothing
            // to refresh.
            var binding = BindingOperations.GetBindingBase(RunningListView, ItemsControl.ItemsSourceProperty);
            if (binding == null)
            {
                return;
            }

            // Clearing and then setting the same binding object builds a new binding expression,
            // so the list re-reads its items after each change in the tests view.
            BindingOperations.ClearBinding(RunningListView, ItemsControl.ItemsSourceProperty);
            BindingOperations.SetBinding(RunningListView, ItemsControl.ItemsSourceProperty, binding);
        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a FilterType change away from Running clears this list's selection; sender must
            // be an IQueueInfo for the cast.
            if (e.PropertyName == "FilterType" && ((IQueueInfo)sender).FilterType != FilterType.Running)
            {
                // UnselectAll touches a UI element, so off the UI thread it is sent through the
                // list's Dispatcher with a blocking Invoke.
                if (RunningListView.Dispatcher.CheckAccess())
                {
                    RunningListView.UnselectAll();
                }
                else
                {
                    RunningListView.Dispatcher.Invoke(new System.Windows.Forms.MethodInvoker(() => { RunningListView.UnselectAll(); }));
                }
            }
        }

        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Returning early avoids setting the filter again and writing the trace line on every
            // focus.
            if (ViewModel.Model.FilterType == FilterType.Running)
            {
                return;
            }

            ViewModel.Model.FilterType = FilterType.Running;
            System.Diagnostics.Trace.WriteLine("Running Queue View in Focus");
        }

        private void OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            
            if (ViewModel.Model.FilterType != FilterType.Running)
            {
                ViewModel.Model.FilterType = FilterType.Running;
                System.Diagnostics.Trace.WriteLine("Running Queue View in Focus");
            }

            // The press selects the last item and reports it through NotifyCurrent; with four
            // items, index 3 becomes selected.
            if (RunningListView.Items.Count > 0)
            {
                RunningListView.SelectedItem = RunningListView.Items[RunningListView.Items.Count - 1];
                ((ICurrenTestSupport)ViewModel.Model).NotifyCurrent();
            }
        }

        private void OnMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Releasing the left button clears the per-press drag locks and turns UpdateCurrent
            // back on after a Shift press or key down turned it off.
            _runningWasSelected = false;
            ((ICurrenTestSupport)ViewModel.Model).UpdateCurrent = true;
            _contextOpened = false;
            // This is a deferred query of the items whose generated container has keyboard focus.
            // It runs only in the foreach below, after the fallback selection.
            var itemCollection = RunningListView.Items.Cast<object>()
                .Select(item => new
                {
                    item,
                    lbi = RunningListView.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem
                })
                .Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item);

            // When items exist but none is selected, the last item is selected and announced, as
            // on mouse down.
            if (RunningListView.Items.Count > 0 && RunningListView.SelectedIndex == -1)
            {
                RunningListView.SelectedItem = RunningListView.Items[RunningListView.Items.Count - 1];
                ((ICurrenTestSupport)ViewModel.Model).NotifyCurrent();
            }

            //Keeping focused items selected
            foreach (var item in itemCollection)
            {
                // The loop stops at the first focused item that is not selected; focused items
                // that are selected get IsSelected set again.
                if (!((ITest)item).IsSelected)
                {
                    return;
                }

                ((ITest)item).IsSelected = true;
            }
        }

        /// <summary>
        /// Key release turns UpdateCurrent back on after key down turned it off, then sets
        /// IsSelected again on focused items that are already selected. This path casts items to
        /// Test instead of ITest.
        /// </summary>
        private void RunningListView_OnKeyUp(object sender, KeyEventArgs e)
        {
            ((ICurrenTestSupport)ViewModel.Model).UpdateCurrent = true;
            var itemCollection = RunningListView.Items.Cast<object>()
                .Select(item => new
                {
                    item,
                    lbi = RunningListView.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem
                })
                .Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item)
                .Where((item) => ((Test)item).IsSelected);

            //Keeping focused items selected
            foreach (var dg in itemCollection)
            {
                ((Test)dg).IsSelected = true;
            }
        }

        private void RunningListView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (((ICurrenTestSupport)ViewModel.Model).UpdateCurrent)
            {
                ((ICurrenTestSupport)ViewModel.Model).UpdateCurrent = false;
            }
        }

        private void RunningQueueView_OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Sets _contextOpened, which blocks left-button drags until the next left release,
            // restores UpdateCurrent and cancels the model's edit with default(SegmentCollection).
            _contextOpened = true;
            ((ICurrenTestSupport)ViewModel.Model).UpdateCurrent = true;
            ViewModel.Model.CancelEdit(default(SegmentCollection));
        }

        private void OnRunningQueueMouseMove(object sender, MouseEventArgs e)
        {
            // Any of the checks below ends the handler before a drag: a latched completed-test
            // selection, a right-button release, a completed test in the selection, or a press
            // that reached the scroll bar band.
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

                if (RunningListView.SelectedItems.OfType<ITest>().Any(test => test.Status == MercuryTestStatus.Complete))
                {
                    //No move to design queue since there is completed tests
                    _runningWasSelected = true;
                    return;
                }

                var mousePos = e.GetPosition(null);

                // The band is the scroll bar height plus the bottom padding. With ActualHeight
                // 200, a scroll bar of 17 and padding of 3, any Y above 180 blocks the drag.
                if (Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom)
                {
                    _mouseWasOverScroll = true;
                }

                if (_mouseWasOverScroll)
                {
                    return;
                }

                // A drag starts when either axis moves past the system minimum; smaller moves only
                // clear the last insertion border.
                if (Math.Abs(mousePos.X - _startPoint.X) > SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(mousePos.Y - _startPoint.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    BeginDrag();

                }
                else
                {
                    //Backup if mouse_up
                    if (_oldItem != null)
                    {
                        _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
                    }
                }

            }
        }

        private void OnRunningQueueDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            var item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);
            if (item == null)
            {
                return;
            }

            // Only drags carrying BeginDrag's format are accepted; others get
            // DragDropEffects.None.
            if (!e.Data.GetDataPresent("selectedRunningViewTests"))
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            var tst = RunningListView.ItemContainerGenerator.ItemFromContainer(item) as ITest;

            // A completed test cannot be a target, so the old border is cleared and no new one is
            // drawn.
            if (tst.Status == MercuryTestStatus.Complete)
            {
                if (_oldItem != null)
                {
                    _oldItem.BorderThickness = new Thickness(0);
                }
                return;

            }

            var currentIndex = RunningListView.Items.IndexOf(tst);

            if (_oldItem != null)
            {

                _oldItem.BorderThickness = new Thickness(0);
            }

            item.BorderBrush = System.Windows.Media.Brushes.Gold;

            // Suppose the press was at index 2. Hovering index 5 gives a distance of 3 and a
            // 2-pixel bottom line, while hovering index 0 gives -2 and a top line. A distance of 0
            // sets no thickness.
            var distance = currentIndex - _originalIndex;

            if (distance < 0)
            {
                item.BorderThickness = new Thickness(0, 2, 0, 0);
            }
            else if (distance > 0)
            {
                item.BorderThickness = new Thickness(0, 0, 0, 2);
            }

            _oldItem = item;

        }

        private void OnRunningQueueDrop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("selectedRunningViewTests"))
            {
                // The as-cast yields null when the payload is not a List<ITest>, and the drop is
                // then ignored.
                var testContainer = e.Data.GetData("selectedRunningViewTests") as List<ITest>;
                if (testContainer == null)
                {
                    return;
                }

                var item = FindAnchestor<ListViewItem>((DependencyObject)e.OriginalSource);

                // Reverse works in place, so the targeted moves below process the tests
                // last-selected first.
                testContainer.Reverse();
                if (item != null)
                {
                    var tst = RunningListView.ItemContainerGenerator.ItemFromContainer(item) as ITest;
                    if (tst.Status == MercuryTestStatus.Complete)
                    {
                        return;
                        //We dont let the user move in front of a completed test something that is not running or aborting
                    }

                    // The target index comes from the model's full Tests list, not from the
                    // displayed items. Each source index is looked up again before its move,
                    // because earlier moves shift positions. An index of -1 means nothing moves.
                    var newIndex = ViewModel.Model.Tests.IndexOf(tst);

                    if (newIndex >= 0)
                    {
                        foreach (var t in testContainer)
                        {
                            ViewModel.Model.MoveTest(ViewModel.Model.Tests.IndexOf(t), newIndex);
                        }
                    }
                }
                else
                {
                    // Enumerable.Reverse yields a reversed sequence without changing the list,
                    // which undoes the in-place reverse. A drop outside any item therefore moves
                    // the tests to the end in their selected order.
                    foreach (var t in Enumerable.Reverse(testContainer))
                    {
                        ViewModel.Model.MoveTest(ViewModel.Model.Tests.IndexOf(t), ViewModel.Model.Tests.Count - 1);
                    }

                    ViewModel.Model.GetListFilteredTests(FilterType.Running).Last().IsSelected = true;
                }
            }

            if (_oldItem != null)
            {
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        private void OnPreviewMouseLeftButtonDownDesignQueue(object sender, MouseButtonEventArgs e)
        {
            // The flag is reset only when the press lands above the scroll bar band, so a press on
            // the scroll bar keeps drags blocked.
            if (!(Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom))
            {
                _mouseWasOverScroll = false;
            }

            // These values feed the drag threshold in the move handler and the border direction in
            // drag enter.
            _startPoint = e.GetPosition(null);
            _originalIndex = RunningListView.SelectedIndex;

            // Holding either Shift key turns UpdateCurrent off until the left release turns it on
            // again.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (((ICurrenTestSupport)ViewModel.Model).UpdateCurrent)
                {
                    ((ICurrenTestSupport)ViewModel.Model).UpdateCurrent = false;
                }
            }
        }

        private void BeginDrag()
        {
            if (Mouse.GetPosition(RunningListView).Y > RunningListView.ActualHeight - SystemParameters.HorizontalScrollBarHeight - RunningListView.Padding.Bottom)
            {
                return;
            }
            var tests = new List<ITest>();
            foreach (var o in RunningListView.SelectedItems)
            {
                var tst = o as ITest;
                if (tst != null)
                {
                    tests.Add(tst);
                }
            }

            // The drag handlers are attached only while DoDragDrop runs. It blocks until the drop
            // or cancel, so removing them afterwards keeps repeated drags from stacking handlers.
            RunningListView.DragLeave += ListViewDragLeave;
            RunningListView.DragEnter += OnRunningQueueDragEnter;

            DataObject data = new DataObject("selectedRunningViewTests", tests);

            DragDrop.DoDragDrop(RunningListView, data, DragDropEffects.Move);

            RunningListView.DragLeave -= ListViewDragLeave;
            RunningListView.DragEnter -= OnRunningQueueDragEnter;

        }

        private void ListViewDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            // A leave raised by the list itself at a point outside its content bounds is marked
            // handled.
            if (e.OriginalSource == RunningListView)
            {
                Point p = e.GetPosition(RunningListView);
                Rect r = VisualTreeHelper.GetContentBounds(RunningListView);
                if (!r.Contains(p))
                {
                    e.Handled = true;
                }
            }

            //Remove the borderline on last item if the pointer if leaving
            if (_oldItem != null)
            {
                _oldItem.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Walks up the visual tree from current, including current itself, and returns the first
        /// element of type T, or null past the root.
        /// </summary>
        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T)current;
                }
                current = VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        private void OnRunningQueueDragOver(object sender, DragEventArgs e)
        {
            //Required to avoid crash at the end of the drag and drop
            e.Handled = true;
        }
    }
}
