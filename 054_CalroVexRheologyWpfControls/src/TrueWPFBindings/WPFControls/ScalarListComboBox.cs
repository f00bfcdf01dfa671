using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
	/// <summary>
	/// Provides Rheology specific fixes for TAComboBox
	/// </summary>
	public class ScalarListComboBox : TAComboBox
	{
		/// <summary>
		/// The last non-negative selection is kept here so it can be restored after the items are
		/// rebound.
		/// </summary>
		private int selectedIndex = 0;

		/// <summary>
		/// Create an instance of ScalarListComboBox
		/// </summary>
		public ScalarListComboBox()
		{
			TargetUpdated += ComboTargetUpdated;
		}

		/// <summary>
		/// When the selection changes, remember what the index was
		/// </summary>
		/// <param name="e">Event Args</param>
		protected override void OnSelectionChanged(SelectionChangedEventArgs e)
		{
			base.OnSelectionChanged(e);

			// A negative index means nothing is selected, for example while the items are being
			// replaced, so it must not overwrite the remembered index.
			if (this.SelectedIndex >= 0)
			{
				selectedIndex = this.SelectedIndex;
			}
		}
		
		/// <summary>
		/// Fix problem with combo box selecting the wrong item after setting the ItemsSource
		/// </summary>
		/// <param name="sender">Unused</param>
		/// <param name="e">Unused</param>
		private void ComboTargetUpdated(object sender, DataTransferEventArgs e)
		{
			// The remembered index is restored only if it still fits the new items and differs
			// from the current selection, so there is no out-of-range set and no extra selection
			// change.
			if (this.Items.Count > selectedIndex && selectedIndex != this.SelectedIndex)
			{
				this.SelectedIndex = selectedIndex;
			}
		}

		/// <summary>
		/// Get a string representation of the selected item
		/// </summary>
		/// <returns>String representation of the selected item</returns>
		public override string ToString()
		{
			// With no selection the summary is empty rather than null.
			return this.SelectedItem != null ? this.SelectedItem.ToString() : string.Empty;
		}
	}
}
