using System;
using System.Windows;
using System.Windows.Data;
using CalroVex.VelroLio.Controls;
using System.Windows.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Used to overcome the problem that occurs when the ItemSource collection changes for a ComboBox. That causes the selection to revert back to the
    /// first item in the collection. Not sure if that's a ItemsSource problem or a ComboBox problem.
    /// </summary>
    class ScalarListComboBox : TAComboBox
    {

        public ScalarListComboBox()
        {
            TargetUpdated += ComboTargetUpdated;
        }

        /// <summary>
        /// Last index the user chose, kept outside SelectedIndex so it survives the reset to -1
        /// when ItemsSource changes.
        /// </summary>
        private int selectedIndex = 0;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            //Ignore signals like ItemsSource is being set, which has an index of -1.
            if (!(SelectedIndex < 0))
            {
                selectedIndex = SelectedIndex;
            }
        }

        /// <summary>
        /// After a binding updates, puts the stored choice back if the new list is long enough to
        /// contain it. With fewer items the combo keeps whatever selection the new list gave.
        /// </summary>
        private void ComboTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (Items.Count > selectedIndex && SelectedIndex != selectedIndex)
            {
                SelectedIndex = selectedIndex;
            }
        }

        public override string ToString()
        {
            return SelectedItem != null ? SelectedItem.ToString() : String.Empty;
        }
    }
}
