/*
 * Holds a Freezable binding proxy whose Data dependency property gives XAML a value to bind to,
 * and the code-behind for a Curie auto-calibration grid view. Mouse-down and text input on a grid
 * cell both go through one helper that focuses the cell, selects its row and starts editing, so
 * one click or keystroke edits directly. A check box click re-reads the ramp-rate text from its
 * binding source.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.RalvaRia.Controls;

namespace CalroVex.RalvaRia.Views.Calibrations.AutoCalibrations
{
    public class BindingProxyCurieAuto : Freezable
    {
        #region Public Fields

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data", typeof(object), typeof(BindingProxyCurieAuto), new UIPropertyMetadata(null));

        #endregion

        #region Properties

        public object Data
        {
            get => GetValue(DataProperty);
            set => SetValue(DataProperty, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Freezable requires this factory; returning a new proxy gives WPF clones the right type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new BindingProxyCurieAuto();
        }
        #endregion
    }

    /// <summary>
    ///     Interaction logic for GartanorCurieAutoCalView.xaml
    /// </summary>
    internal partial class GartanorCurieAutoCalView : View<IRuboCurieAutoCalViewModel>
    {
        #region Constructors

        public GartanorCurieAutoCalView()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Event Handlers

        private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }
        private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            GridColumnFastEdit(sender as DataGridCell, e);
        }
        /// <summary>
        /// Skips a null cell (sender was not a DataGridCell), a cell already editing and a
        /// read-only cell, and also needs an enclosing DataGrid. The original input event is passed
        /// to BeginEdit so the grid can start editing from that click or keystroke.
        /// </summary>
        private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
        {
            if (cell == null || cell.IsEditing || cell.IsReadOnly)
            {
                return ;
            }

            var dataGrid = FindVisualParent<DataGrid>(cell);
            if (dataGrid == null)
            {
                return ;
            }

            if (!cell.IsFocused)
            {
                cell.Focus();
            }

            var row = FindVisualParent<DataGridRow>(cell);
            if (row != null && !row.IsSelected)
            {
                row.IsSelected = true;
            }

            dataGrid.BeginEdit(e);
        }
        /// <summary>
        /// The walk starts at element itself, so element is returned if it already is a T. It stops
        /// at the first parent that is not a UIElement and then returns null.
        /// </summary>
        private static T FindVisualParent<T>(UIElement element) where T : UIElement
        {
            var parent = element;
            while (parent != null)
            {
                if (parent is T correctlyTyped)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent) as UIElement;
            }

            return default(T);
        }

        #endregion

        private void CheckBox_OnClick(object sender, RoutedEventArgs e)
        {
            // UpdateTarget copies the current source value back into the text box, so its text
            // follows any source change caused by the check box; the null check skips this when
            // Text has no binding.
            var bindingExpression = RampRateText.GetBindingExpression(TextBox.TextProperty);
            bindingExpression?.UpdateTarget();
        }
    }
}
