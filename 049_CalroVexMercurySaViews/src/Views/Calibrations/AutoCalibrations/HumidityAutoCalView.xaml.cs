/*
 * Code-behind for the humidity auto-calibration view. It gives the view's grid cells the same
 * one-click or one-keystroke editing: the cell is focused, its row is selected, and then the
 * grid's BeginEdit runs. A checkbox handler makes the ramp-rate and isothermal text boxes re-read
 * their bound source values, so they show values that may have changed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.AutoCalibrations;
using System.Windows.Media;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySaViews.Views.Calibrations.AutoCalibrations {
	/// <summary>
	/// Interaction logic for HumidityAutoCalView.xaml
	/// </summary>
	internal partial class HumidityAutoCalView : View<IHumidityAutoCalViewModel> {

		public HumidityAutoCalView() {
			InitializeComponent();
		}

		private void DataGridCell_PreviewMouseLeftButtonDown( object sender, MouseButtonEventArgs e ) {
			GridColumnFastEdit( sender as DataGridCell, e );
		}

		private void DataGridCell_PreviewTextInput( object sender, TextCompositionEventArgs e ) {
			GridColumnFastEdit( sender as DataGridCell, e );
		}

		/// <summary>
		/// Cells that are null, already editing or read-only are skipped, so normal grid handling
		/// applies.
		/// </summary>
		static void GridColumnFastEdit( DataGridCell cell, RoutedEventArgs e ) {
			if ( ( cell == null ) || cell.IsEditing || cell.IsReadOnly )
				return;

			// So we can attempt edit on this specific cell!
			var g = FindVisualParent<DataGrid>( cell );
			if ( g == null )
				return;

			if ( !cell.IsFocused ) {
				cell.Focus();
			}

			var r = FindVisualParent<DataGridRow>( cell );
			if ( ( r != null ) && !r.IsSelected ) {
				r.IsSelected = true;
			}
			g.BeginEdit( e );
		}

		/// <summary>
		/// The walk begins at the element itself and returns null at the top of the tree or at a
		/// parent that is not a UIElement.
		/// </summary>
		static T FindVisualParent<T>( UIElement element ) where T : UIElement {
			UIElement parent = element;
			while ( parent != null ) {
				var correctlyTyped = parent as T;
				if ( correctlyTyped != null ) {
					return correctlyTyped;
				}
				parent = VisualTreeHelper.GetParent( parent ) as UIElement;
			}
			return null;
		}

		/// <summary>
		/// UpdateTarget copies each source value into its TextBox. A null expression means Text has
		/// no binding, so that box is left alone.
		/// </summary>
		private void CheckBox_OnClick( object sender, RoutedEventArgs e ){
			var rampRateBinding = RampRateText.GetBindingExpression( TextBox.TextProperty );
			if ( rampRateBinding != null ) {
				rampRateBinding.UpdateTarget();
			}
			var isothermalBinding = IsothermalTextBox.GetBindingExpression( TextBox.TextProperty );
			if ( isothermalBinding != null ) {
				isothermalBinding.UpdateTarget();
			}
		}
	}
}
