/*
 * Code-behind for the real-time signals grid, which lets the user reorder signals by dragging
 * rows. A left-button move over a selected row records that row's index and starts a drag. While
 * dragging, the drop-target handler draws a gold border above or below the hovered row. On drop,
 * the target signal is recorded and Move is reported. When the drag returns, the dragged signal is
 * moved to the target's position in the view model's Signals collection. The three fields carry
 * state between these handlers within a single drag. Leaving the grid clears its selection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.Shared;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    public partial class SignalsView : View<ISignalViewModel>
    {
        /// <summary>
        /// Row currently showing the gold drop-indicator border; cleared before another row is
        /// marked, off a row, on drop and when the drag ends.
        /// </summary>
        private System.Windows.Controls.DataGridRow _mOldRow;
        /// <summary>
        /// Row index where the current drag started, used only to pick which side of the hovered
        /// row gets the border.
        /// </summary>
        private int _mOriginalIndex;
        /// <summary>
        /// Signal under the drop point, set by the drop handler and cleared once a Move has been
        /// applied.
        /// </summary>
        private ISignal _mTargetItem;

        public SignalsView()
        {
            InitializeComponent();
        }

        void UIElement_OnMouseLeave(object sender, MouseEventArgs e)
        {
            this.RealTimeGrid.UnselectAllCells();
            this.RealTimeGrid.UnselectAll();
        }

        /// <summary>
        /// Walks up the visual tree starting at the element itself and returns the first T found.
        /// It returns null for a null start.
        /// </summary>
        static T FindVisualParent<T>(UIElement element)where T : UIElement
        {
            var parent = element;
            while (parent!=null)
            {
                var correctlyTyped = parent as T;
                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                // A parent that is not a UIElement ends the walk with null.
                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return null;
        }

        private void OnRealTimeGridCheckDropTarget(object sender, DragEventArgs e)
        {
            var row = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);
            // Over anything other than a signal row, the previous indicator is cleared and the
            // drop is refused.
            if (row == null || !(row.Item is ISignal))
            {
                if (_mOldRow != null)
                {
                    _mOldRow.BorderThickness = new Thickness(0);
                }
                e.Effects = DragDropEffects.None;
            }
            else
            {
                var elementIndex = row.GetIndex();
                if (_mOldRow != null)
                {
                    _mOldRow.BorderThickness = new Thickness(0);
                }

                row.BorderBrush = Brushes.Gold;
                // With a drag started at index 5, hovering index 2 gives -3 and a top border, and
                // hovering index 7 gives a bottom border. The start row itself (delta 0) keeps the
                // zero thickness just set.
                var delta = elementIndex - _mOriginalIndex;
                if (delta < 0)
                {
                    row.BorderThickness = new Thickness(0, 2, 0, 0);
                }
                else if(delta>0)
                {
                    row.BorderThickness = new Thickness(0, 0, 0, 2);
                }

                _mOldRow = row;

            }
        }

        private void OnRealTimeGridDrop(object sender, DragEventArgs e)
        {
            // Move is reported only when the drop lands on a signal row. Otherwise None tells
            // DoDragDrop nothing happened.
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            var row = FindVisualParent<DataGridRow>(e.OriginalSource as UIElement);
            
            if (row != null)
            {
                _mTargetItem = row.Item as ISignal;

                if (_mTargetItem != null)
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

            // Only an already selected row starts a drag, so the press that selects a row does not
            // start one by itself.
            if (row != null && row.IsSelected)
            {
                _mOriginalIndex = row.GetIndex();
                // The DataContext is cast to the concrete view model to reach its Signals
                // collection.
                var model = (SignalViewModel) this.DataContext;
                var data = (ISignal) row.Item;
                // DoDragDrop blocks until the drop or cancel, and the drop handler sets
                // _mTargetItem during that time.
                var result = DragDrop.DoDragDrop(row, data, DragDropEffects.Move);
                if (_mOldRow != null)
                {
                    _mOldRow.BorderThickness = new Thickness(0);
                }
                if (result == DragDropEffects.Move && _mTargetItem != null)
                {
                    // For Signals [A,B,C,D], dragging A onto C gives Move(0,2) and the order
                    // [B,C,A,D], so the item lands at the target's previous position.
                    var originalIndex = model.Signals.IndexOf(data);
                    var targetIndex = model.Signals.IndexOf(_mTargetItem);
                    if (originalIndex != targetIndex)
                    {
                        model.Signals.Move(originalIndex, targetIndex);
                    }

                    _mTargetItem = null;
                }
            }
        }

        private void RealTimeGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
    }

    /// <summary>
    /// Same Freezable proxy pattern as SignalSelectionBindingProxy: Data holds any object for
    /// bindings to reach through a resource.
    /// </summary>
    public class BindingProxy : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxy();
        }

        public object Data
        {
            get => this.GetValue(DataProperty);
            set => this.SetValue(DataProperty, value);
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data", typeof(object), typeof(BindingProxy), new UIPropertyMetadata(null));
    }
}
