/*
 * Lets the user reorder the signals in RealTimeGrid by dragging a selected row onto another row. A
 * mouse move with the left button pressed over a selected row starts DoDragDrop, which blocks
 * until the drop. While it runs, the drop-target check draws a gold top or bottom border on the
 * hovered row, and the drop handler records the signal under the pointer. When DoDragDrop returns
 * Move, the view model's Signals collection moves the dragged item to the target's index. Three
 * fields carry state between these handlers during a single drag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using CalroVex.CommonComponents.General;

namespace CalroVex.VelroLio.Controls
{
    public partial class SignalsView
    {
        public SignalsView()
        {
            InitializeComponent();
        }

        public void Connect(int i, object o)
        {
        }

        /// <summary>
        /// Clears both cell and row selection. Because a drag only starts from a selected row, no
        /// drag can begin until a row is selected again.
        /// </summary>
        private void UIElement_OnMouseLeave(object sender, MouseEventArgs e)
        {
            RealTimeGrid.UnselectAllCells();
            RealTimeGrid.UnselectAll();
        }

        #region Grid Drag and Drop Row Swapping

        /// <summary>
        /// The row that last received a highlight border, kept so the border can be cleared when
        /// the pointer moves on or the drag ends.
        /// </summary>
        private DataGridRow _mOldRow;
        /// <summary>
        /// Index of the dragged row when the drag started; the hovered row's index is compared with
        /// it to choose the border side.
        /// </summary>
        private int _mOriginalIndex;
        /// <summary>
        /// Signal under the drop point. The drop handler sets it, and it is read and then cleared
        /// after DoDragDrop returns.
        /// </summary>
        private ISignal _mTargetItem;

        /// <summary>
        /// Walks up from element, including the element itself, to the first ancestor of type T. It
        /// returns null when the source is not a UIElement or no such ancestor exists.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            while (element != null)
            {
                if (element is T correctlyTyped)
                {
                    return correctlyTyped;
                }
                element = VisualTreeHelper.GetParent(element) as UIElement;
            }
            return null;
        }

        private void OnRealTimeGridCheckDropTarget(object sender, DragEventArgs e)
        {
            var target = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);
            // Points outside any row, or over a row whose item is not an ISignal, refuse the drop
            // and clear the previous highlight.
            if (target == null || !(target.Item is ISignal))
            {
                if (_mOldRow != null)
                {
                    _mOldRow.BorderThickness = new Thickness(0);
                }
                e.Effects = DragDropEffects.None;
                return;
            }

            var currentIndex = target.GetIndex();
            if (_mOldRow != null)
            {
                _mOldRow.BorderThickness = new Thickness(0);
            }
            target.BorderBrush = Brushes.Gold;
            // Dragging from index 2 over row 0 gives delta -2 and a top border; over row 5 it
            // gives 3 and a bottom border; over the starting row it gives 0, leaving that row
            // without a border.
            var delta = currentIndex - _mOriginalIndex;
            if (delta < 0)
            {
                target.BorderThickness = new Thickness(0, 2, 0, 0);
            }
            else if (delta > 0)
            {
                target.BorderThickness = new Thickness(0, 0, 0, 2);
            }
            _mOldRow = target;
        }

        private void OnRealTimeGridDrop(object sender, DragEventArgs e)
        {
            // Starts as None, so a drop that does not land on a signal row reports no move back to
            // DoDragDrop.
            e.Effects = DragDropEffects.None;
            e.Handled = true;

            var row = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);
            if (row != null)
            {
                _mTargetItem = row.Item as ISignal;
                if (_mTargetItem != null)
                    // if the row is not found then target data is null indicating an error.
                {
                    e.Effects = DragDropEffects.Move;
                }
            }

            if (_mOldRow != null)
            {
                _mOldRow.BorderThickness = new Thickness(0, 0, 0, 0);
            }
        }

        private void OnRealTimeGridMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var row = FindVisualParent<DataGridRow>(e.OriginalSource as FrameworkElement);
            if (row != null && row.IsSelected)
            {
                _mOriginalIndex = row.GetIndex();
                var vm = (ISignalViewModel) DataContext;
                var item = (ISignal) row.Item;
                var result = DragDrop.DoDragDrop(row, item, DragDropEffects.Move);
                if (_mOldRow != null)
                {
                    _mOldRow.BorderThickness = new Thickness(0);
                }
                // A null target means the drop did not land on a signal row, so the collection is
                // left as it is.
                if (result == DragDropEffects.Move && _mTargetItem != null)
                {
                    // adjust the collection when the drag and drop is complete
                    var oldindex = vm.Signals.IndexOf(item);
                    var newIndex = vm.Signals.IndexOf(_mTargetItem);

                    if (oldindex != newIndex)
                    {
                        // Indexes are looked up again in Signals, so dragging the item at index 0
                        // onto the row at index 2 calls Move(0, 2).
                        vm.Signals.Move(oldindex, newIndex);
                    }

                    _mTargetItem = null;
                }
            }
        }
        #endregion
    }
}
