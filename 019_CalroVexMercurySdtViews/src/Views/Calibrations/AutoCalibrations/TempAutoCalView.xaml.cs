/*
 * Lets a data grid cell start editing on its first click or keystroke. Both preview handlers pass
 * the cell to one shared routine that focuses it, selects its row and asks the owning grid to
 * begin editing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations;

/// <summary>
/// Interaction logic for TempAutoCalView.xaml.
/// </summary>
internal partial class TempAutoCalView : View<ITempAutoCalViewModel>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="TempAutoCalView"/> class.
    /// </summary>
    public TempAutoCalView()
    {
        InitializeComponent();
    }

    private void DataGridCell_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        GridColumnFastEdit(sender as DataGridCell, e);
    }

    private void DataGridCell_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        GridColumnFastEdit(sender as DataGridCell, e);
    }

    private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
    {
        // Cells already editing or read-only are left alone, so the event keeps its normal
        // handling.
        if (cell == null || cell.IsEditing || cell.IsReadOnly)
        {
            return;
        }

        DataGrid dataGrid = FindVisualParent<DataGrid>(cell);
        if (dataGrid == null)
        {
            return;
        }

        // Focus and row selection come before BeginEdit, because the grid begins editing its
        // current cell.
        if (!cell.IsFocused)
        {
            cell.Focus();
        }

        DataGridRow row = FindVisualParent<DataGridRow>(cell);
        if (row is { IsSelected: false })
        {
            row.IsSelected = true;
        }
        dataGrid.BeginEdit(e);
    }

    /// <summary>
    /// Walks up the visual tree starting with the element itself and returns the first match, or
    /// null once the chain ends or a parent is not a UIElement.
    /// </summary>
    private static T? FindVisualParent<T>(UIElement element)
        where T : UIElement
    {
        UIElement? parent = element;
        while (parent != null)
        {
            if (parent is T result)
            {
                return result;
            }

            parent = VisualTreeHelper.GetParent(parent) as UIElement;
        }

        return null;
    }

    private void CheckBox_OnClick(object sender, RoutedEventArgs e)
    {
    }
}
