/*
 * Code-behind for a list of design-queue tests. It keeps the shared queue model's filter and
 * selection in step with mouse and keyboard input, and lets the user reorder the selected tests by
 * drag and drop. A left-button press records a start point and the selected index. A move past the
 * system drag distance starts a drag that carries the selected ITest items under the
 * "selectedDesignViewTests" format. Drag enter draws a gold border above or below the hovered
 * item, and drop moves the tests in the model through MoveTest. UpdateCurrent is cleared on
 * shift-click and key down, and set again on button or key release.
 */
namespace CalroVex.MercuryCommonViews.Views.DebugViews
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using Common.PrismUtility;
    using MercuryCommonViewModels.ViewModel;
    using CalroVex.MercuryCommonTestService;
    using CalroVex.MercuryCommonTestService.Model.Enums;
    using Model = CalroVex.MercuryCommonTestService.Model.Test;

    /// <summary>
    ///     Interaction logic for DebugDesignView.xaml
    /// </summary>
    internal partial class DebugDesignView : View<IDesignViewModel>
    {
        #region Fields

        /// <summary>
        /// Set on right-button release and cleared on left-button release; while it is set, moving
        /// the mouse with the left button held never starts a drag.
        /// </summary>
        private bool _contextOpened;
        /// <summary>
        /// ListViewItem that last received a drop-indicator border, kept so the border can be
        /// removed when the pointer moves on, leaves the list, or drops.
        /// </summary>
        private ListViewItem _oldItem;
        /// <summary>
        /// Selected index captured on left-button press (-1 if nothing is selected); drag enter
        /// compares the hovered index with it to choose a top or bottom border.
        /// </summary>
        private int _originalIndex;
        /// <summary>
        /// Pointer position at left-button press, taken relative to the window root via
        /// GetPosition(null); drag distance is measured from here.
        /// </summary>
        private Point _startPoint;
        /// <summary>
        /// Latched true when a move with the button held happens over the bottom strip where the
        /// horizontal scroll bar sits. Only a press outside that strip resets it, so dragging the
        /// scroll bar never starts a drag.
        /// </summary>
        private bool _mouseWasOverScroll;
        #endregion

        #region Constructor

        public DebugDesignView()
        {
            // Only Unloaded is wired here, so the listeners that OnLoaded adds are removed when
            // the view leaves the tree.
            this.InitializeComponent();
            this.Unloaded += this.OnUnloaded;
        }

        #endregion

        #region Methods / Events

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Removing the handlers before adding them keeps each attached once, even if the view
            // is loaded again, so no change is handled twice.
            this.ViewModel.Model.PropertyChanged -= this.ModelOnPropertyChanged;
            this.ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
            this.ViewModel.Model.PropertyChanged += this.ModelOnPropertyChanged;
            this.ViewModel.Tests.View.CollectionChanged += View_CollectionChanged;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            this.ViewModel.Model.PropertyChanged -= this.ModelOnPropertyChanged;
            this.ViewModel.Tests.View.CollectionChanged -= View_CollectionChanged;
        }

        private void View_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change in the tests collection view clears and re-applies the same ItemsSource
            // binding, making the list rebuild its items from the binding. If no binding is
            // present, nothing happens.
            var bb = System.Windows.Data.BindingOperations.GetBindingBase(DesignListView, System.Windows.Controls.ListView.ItemsSourceProperty);

            if (bb == null) return;
            System.Windows.Data.BindingOperations.ClearBinding(DesignListView, System.Windows.Controls.ListView.ItemsSourceProperty);

            System.Windows.Data.BindingOperations.SetBinding(DesignListView, System.Windows.Controls.ListView.ItemsSourceProperty,
                bb);
        }

        private void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // When the model's FilterType changes to anything other than Design, this list's
            // selection is cleared. If the change is raised off the UI thread, the call is queued
            // to the list's dispatcher with BeginInvoke.
            if (e.PropertyName == "FilterType" && ((IQueueInfo)sender).FilterType != FilterType.Design)
                if (this.DesignListView.Dispatcher.CheckAccess())
                {
                    this.DesignListView.UnselectAll();
                }
                else
                {
                    this.DesignListView.Dispatcher.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { this.DesignListView.UnselectAll(); } ));
                }
        }

        /// <summary>
        /// Event-handling method for 'Gotfocus'.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // Focus switches the shared filter to Design; the early return avoids setting
            // FilterType again and writing the trace line when it is already Design.
            if (((IQueueInfo) this.ViewModel.Model).FilterType == FilterType.Design) return;
            ((IQueueInfo) this.ViewModel.Model).FilterType = FilterType.Design;
            Trace.WriteLine("Design View in Focus");
        }

        private void OnDesignQueueMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (e.LeftButton == System.Windows.Input.MouseButtonState.Pressed)
            {
                if (_contextOpened == true) return;
                var mpos = e.GetPosition(null);
                // The scroll-bar strip is any Y below the list height minus the system horizontal
                // scroll bar height and the bottom padding. For example, with ActualHeight 300,
                // bar height 17 and padding 0, any Y above 283 counts.
                if (Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight -
                    System.Windows.SystemParameters.HorizontalScrollBarHeight -
                    DesignListView.Padding.Bottom)
                {
                    _mouseWasOverScroll = true;
                }
                if (_mouseWasOverScroll == true) return;

                // A drag begins once the pointer has moved more than the system minimum drag
                // distance on either axis from the press point; smaller moves only clear the
                // previous drop border.
                if (Math.Abs(mpos.X - this._startPoint.X) > System.Windows.SystemParameters.MinimumHorizontalDragDistance ||
                    Math.Abs(mpos.Y - this._startPoint.Y) > System.Windows.SystemParameters.MinimumVerticalDragDistance)
                {
                    this.BeginDrag();
                }
                else
                {
                    if (_oldItem != null)
                        _oldItem.BorderThickness = new Thickness(0);
                }
            }
        }

        private void OnDesignQueueDragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Walks up from the element under the pointer to its ListViewItem; over empty list
            // space there is none, and the effects are left unchanged.
            var listViewItem = FindAnchestor<ListViewItem>((DependencyObject) e.OriginalSource);

            if (listViewItem == null)
                return;

            // Only data in this view's own format is accepted; any other drag shows no-drop.
            if (!e.Data.GetDataPresent("selectedDesignViewTests"))
            {
                e.Effects = System.Windows.DragDropEffects.None;
                return;
            }

            var obj = (ITest) this.DesignListView.ItemContainerGenerator.ItemFromContainer(listViewItem);

            var index = this.DesignListView.Items.IndexOf(obj);

            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0);

            listViewItem.BorderBrush = Brushes.Gold;
            // A hovered item above the item selected at press gets a top border, one below gets a
            // bottom border, and the same item gets neither. For example, original index 2 and
            // hovered index 0 give comp -2, so a 2-pixel top border.
            var comp = index - _originalIndex;
            if (comp < 0)
                listViewItem.BorderThickness = new Thickness(0, 2, 0, 0);
            else if (comp > 0)
                listViewItem.BorderThickness = new Thickness(0, 0, 0, 2);

            _oldItem = listViewItem;
        }

        private void OnDesignQueueDrop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent("selectedDesignViewTests"))
            {
                // The payload is the list of selected tests built in BeginDrag.
                var fileNames = e.Data.GetData("selectedDesignViewTests") as List<ITest>;
                if (fileNames != null)
                {
                    // Null when the drop lands on empty list space rather than on an item.
                    var listViewItem = FindAnchestor<ListViewItem>((DependencyObject) e.OriginalSource);
                    
                    // dragging / moving selected items,  move from last to first so exiting item index remain valid
                    fileNames.Reverse();

                    if (listViewItem != null)
                    {
                        var obj = (ITest) this.DesignListView.ItemContainerGenerator.ItemFromContainer(listViewItem);

                        // The target index comes from the model's Tests rather than the visible
                        // list, because MoveTest works on model indices.
                        var index = this.ViewModel.Model.Tests.IndexOf(obj);

                        if (index >= 0)
                        {
                            foreach (var test in fileNames)
                            {
                                // Each test's current index is looked up again before its move,
                                // since earlier moves shift positions.
                                this.ViewModel.Model.MoveTest(this.ViewModel.Model.Tests.IndexOf(test), index);
                            }
                        }
                    }
                    else
                    {
                        // Enumerable.Reverse undoes the earlier in-place Reverse, so on empty
                        // space the tests go to the last index (Count - 1) one after another, in
                        // the order they were taken from SelectedItems.
                        foreach (var test in Enumerable.Reverse(fileNames))
                        {
                            this.ViewModel.Model.MoveTest(this.ViewModel.Model.Tests.IndexOf(test), this.ViewModel.Model.Tests.Count - 1);
                        }
                        this.ViewModel.Model.GetListFilteredTests(FilterType.Design).Last().IsSelected = true;
                    }
                }
            }

            // The indicator border is cleared on every drop, whatever the outcome.
            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Handles the Design Queue PreviewMouseLeftButtonDown event.  The point of capture is saved for determining
        /// if the user has drag the Item Template enough to begin a drag operation.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnPreviewMouseLeftButtonDownDesignQueue(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A press outside the scroll-bar strip re-arms drag start; a press inside it leaves
            // the latch as it was.
            if (!(Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight -
                System.Windows.SystemParameters.HorizontalScrollBarHeight -
                DesignListView.Padding.Bottom))
            {
                _mouseWasOverScroll = false;
            }

            this._startPoint = e.GetPosition(null);
            _originalIndex = DesignListView.SelectedIndex;

            // UpdateCurrent is turned off for a shift-click and turned back on in
            // OnMouseLeftButtonUp.
            if (System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.LeftShift) ||
                System.Windows.Input.Keyboard.IsKeyDown(System.Windows.Input.Key.RightShift))
            {
                if (this.ViewModel.Model.UpdateCurrent)
                    this.ViewModel.Model.UpdateCurrent = false;
            }
        }

        /// <summary>
        /// Method to support drag operation.
        /// </summary>
        private void BeginDrag()
        {
            // The scroll-bar strip is checked again here, so a drag cannot start from over the
            // scroll bar.
            if (Mouse.GetPosition(DesignListView).Y > DesignListView.ActualHeight -
                System.Windows.SystemParameters.HorizontalScrollBarHeight -
                DesignListView.Padding.Bottom)
            {
                return;
            }
            // Only selected items that implement ITest are carried; any other item is skipped.
            var selectedTests = new List<ITest>();
            foreach (var item in this.DesignListView.SelectedItems)
            {
                if (item is ITest test) selectedTests.Add(test);
            }

            // DragLeave and DragEnter are attached only for the length of this drag. DoDragDrop
            // blocks until the drop or cancel, after which both are detached.
            this.DesignListView.DragLeave += this.ListViewDragLeave;
            this.DesignListView.DragEnter += this.OnDesignQueueDragEnter;

            // This format name must match the one tested in drag enter and drop.
            var data = new System.Windows.DataObject("selectedDesignViewTests", selectedTests);
            System.Windows.DragDrop.DoDragDrop(this.DesignListView, data, System.Windows.DragDropEffects.Move);
            this.DesignListView.DragLeave -= this.ListViewDragLeave;
            this.DesignListView.DragEnter -= this.OnDesignQueueDragEnter;
        }

        /// <summary>
        /// Event-handling method for 'drag leave'.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void ListViewDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            // When the pointer leaves the list itself to a point outside its content bounds, the
            // event is marked handled. In every case the indicator border is removed.
            if (e.OriginalSource == this.DesignListView)
            {
                var pos = e.GetPosition(this.DesignListView);
                if (!VisualTreeHelper.GetContentBounds(this.DesignListView).Contains(pos))
                {
                    e.Handled = true;
                }
            }

            if (_oldItem != null)
                _oldItem.BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Returns the nearest Visual object in current's visual tree that matches
        /// the type specified by T.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the ancestor to look for.
        /// </typeparam>
        /// <param name="current">
        /// The object being looked at.  If this object is of type T, it is returned.
        /// </param>
        /// <returns>
        /// The Visual the current's visual tree that matches the type specified by T.
        /// </returns>

        // Helper to search up the VisualTree

        private static T FindAnchestor<T>(DependencyObject current)
            where T : DependencyObject
        {
            // A do-while, so current itself is tested first; the walk then goes up through visual
            // parents and returns null after passing the root.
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
        /// Event-handling method for 'queue drag over'.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnDesignQueueDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Marking DragOver handled stops it routing further; the drop effects are not changed
            // here.
            e.Handled = true;
        }

        /// <summary>
        /// Event-handling method for 'mouse down'.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Mouse down switches the filter to Design, as focus does. It then selects the last
            // item and calls NotifyCurrent; an empty list stops after the filter switch.
            if (((IQueueInfo)this.ViewModel.Model).FilterType != FilterType.Design)
            {
                ((IQueueInfo)this.ViewModel.Model).FilterType = FilterType.Design;
                Trace.WriteLine("Design View in Focus");
            }

            if (this.DesignListView.Items.Count <= 0)
                return;

            this.DesignListView.SelectedItem = this.DesignListView.Items[this.DesignListView.Items.Count - 1];

            this.ViewModel.Model.NotifyCurrent();
        }

        /// <summary>
        /// Event-handling method for 'OnMouseLeftButtonUp'.
        /// </summary>
        /// <param name="sender">The event source.</param>
        /// <param name="e">The event data.</param>
        private void OnMouseLeftButtonUp(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {
            // Button release turns UpdateCurrent back on and lifts the block on dragging set by
            // the right-button handler.
            this.ViewModel.Model.UpdateCurrent = true;
            _contextOpened = false;
            // With items present but none selected, the last item is selected, through a
            // synchronous dispatcher Invoke when off the UI thread.
            if (this.DesignListView.Items.Count > 0 && this.DesignListView.SelectedIndex == -1)
            {
                if (Dispatcher.CheckAccess())
                {
                    this.DesignListView.SelectedItem = this.DesignListView.Items[this.DesignListView.Items.Count - 1];
                }
                else
                {
                    this.Dispatcher.Invoke(new Action(() => { this.DesignListView.SelectedItem = this.DesignListView.Items[this.DesignListView.Items.Count - 1]; }));
                }

                this.ViewModel.Model.NotifyCurrent();
            }

            // Picks the items whose generated container currently has keyboard focus; items with
            // no generated container give null and are skipped.
            var selectedItems = this.DesignListView.Items.Cast<object>()
                .Select(item => new
                {
                    item,
                    lbi = (ListBoxItem) this.DesignListView.ItemContainerGenerator.ContainerFromItem(item)
                }).Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item);

            // Focused items that are already selected have IsSelected set to true again; the first
            // one that is not selected ends the method.
            foreach (Model test in selectedItems)
            {
                if (!test.IsSelected)
                {
                    return;
                }

                test.IsSelected = true;
            }
        }
        private void DesignListView_OnKeyUp(object sender, System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            // Key release turns UpdateCurrent back on after DesignListView_OnPreviewKeyDown turned
            // it off.
            this.ViewModel.Model.UpdateCurrent = true;

            // check for selected items

            var selectedItems = this.DesignListView.Items.Cast<object>()
                .Select(item => new
                {
                    item,
                    lbi = (ListBoxItem)this.DesignListView.ItemContainerGenerator.ContainerFromItem(item)
                }).Where(d => d.lbi != null && d.lbi.IsFocused)
                .Select(d => d.item);

            // Of the focused items, only those already selected have IsSelected assigned true
            // again.
            foreach (Model model in selectedItems.Where(item => ((Model)item).IsSelected))
            {
                model.IsSelected = true;
            }
        }

        private void DesignListView_OnPreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs keyEventArgs)
        {
            // Any key press clears UpdateCurrent until the key is released.
            if (this.ViewModel.Model.UpdateCurrent)
                this.ViewModel.Model.UpdateCurrent = false;
        }
        
        // control for the context menu enabling
        private void DesignListView_OnMouseRightButtonUp(object sender,
            System.Windows.Input.MouseButtonEventArgs e)
        {
            // Right-button release marks the context menu as open, which blocks drag start until
            // the next left-button release. It also cancels any edit in the Design segment.
            _contextOpened = true;
            this.ViewModel.Model.UpdateCurrent = true;
            this.ViewModel.Model.CancelEdit(SegmentCollection.Design);
        }
        #endregion
    }
}
