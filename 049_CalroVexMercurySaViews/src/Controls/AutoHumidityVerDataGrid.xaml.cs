/*
 * A DataGrid that starts editing a cell on the first left click or typed character, instead of
 * needing a click to select the cell first. Both preview handlers pass the cell to
 * GridColumnFastEdit, which walks up the visual tree to find the owning grid, focuses the cell,
 * selects its row, and then calls BeginEdit with the triggering event.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalroVex.MercurySaViews.Controls{
	/// <summary>
	/// Interaction logic for AutoHumidityVerDataGrid.xaml
	/// </summary>
	public partial class AutoHumidityVerDataGrid : DataGrid{
		public AutoHumidityVerDataGrid( ){
			InitializeComponent();
		}

		private void DataGridCell_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e ){
			GridColumnFastEdit( sender as DataGridCell, e );
		}
        
		private void DataGridCell_PreviewTextInput( object sender, TextCompositionEventArgs e ){
			GridColumnFastEdit( sender as DataGridCell, e );
		}

		/// <summary>
		/// A null sender, a cell already editing, or a read-only cell returns at once, so the event
		/// goes on with normal grid handling.
		/// </summary>
		private static void GridColumnFastEdit( DataGridCell cell, RoutedEventArgs e ){
			if ( ( cell == null ) || cell.IsEditing || cell.IsReadOnly ){
				return;
			}

			// So we can attempt edit on this specific cell!
			var g = FindVisualParent<DataGrid>( cell );
			if ( g == null ){
				return;
			}

			// Focusing the cell makes it the grid's current cell, and selecting the row comes
			// before BeginEdit, which edits the current cell.
			if ( !cell.IsFocused ){
				cell.Focus();
			}

			var r = FindVisualParent<DataGridRow>( cell );
			if ( ( r != null ) && !r.IsSelected ){
				r.IsSelected = true;
			}
			g.BeginEdit( e );
		}

		/// <summary>
		/// The check starts with the element itself, so a match there is returned. The result is
		/// null when the walk reaches the root or a parent that is not a UIElement.
		/// </summary>
		private static T FindVisualParent<T>( UIElement element ) where T : UIElement{
			while ( element != null ){
				var correctlyTyped = element as T;
				if ( correctlyTyped != null ){
					return correctlyTyped;
				}
				element = VisualTreeHelper.GetParent( element ) as UIElement;
			}
			return null;
		}
	}
}
