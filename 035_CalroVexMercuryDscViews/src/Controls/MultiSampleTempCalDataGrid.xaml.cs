/*
 * A DataGrid that opens a cell for editing on the first click or keystroke, but only in the column
 * whose header text equals the UpperLimit resource, and that selects all the text in numeric text
 * boxes when they gain focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.VelroLio.Controls;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryDscViews.Controls
{
	/// <summary>
	/// Interaction logic for MultiSampleTempCalDataGrid.xaml
	/// </summary>
	public partial class MultiSampleTempCalDataGrid : DataGrid
	{
		public MultiSampleTempCalDataGrid()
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

		/// <summary>
		/// This skips cells that are already editing or read-only, so a click inside an open editor
		/// is left alone.
		/// </summary>
		private static void GridColumnFastEdit(DataGridCell cell, RoutedEventArgs e)
		{
			if (cell == null || cell.IsEditing || cell.IsReadOnly)
				return;

			var dataGrid = FindVisualParent<DataGrid>(cell);
			if (dataGrid == null)
				return;

			if (cell.Column == null || cell.Column.Header == null)
				return;

			if (cell.Column.Header.ToString() == CalroVex.ThermalResources.Properties.Resources.UpperLimit)
			{
				cell.IsSelected = true;
				// The cell is made current before BeginEdit, because BeginEdit works on the grid's
				// current cell.
				dataGrid.CurrentCell = new DataGridCellInfo(cell);
				dataGrid.BeginEdit();
				cell.IsEditing = true;

				if (!cell.IsFocused)
					cell.Focus();
			}
		}

		/// <summary>
		/// This walks up the visual tree starting with the element itself, returning the first
		/// match, or null once it passes the root.
		/// </summary>
		private static T FindVisualParent<T>(UIElement element) where T : UIElement
		{
			var parent = element;
			while (parent != null)
			{
				var correctlyTyped = parent as T;
				if (correctlyTyped != null)
				{
					return correctlyTyped;
				}

				parent = System.Windows.Media.VisualTreeHelper.GetParent(parent) as UIElement;
			}

			return null;
		}

		private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
		{
			if (sender is TextBox)
				(sender as TextBox).SelectAll();
		}
	}
}
