using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CalroVex.MercuryCommonViews.Controls
{
    public partial class SegmentNumericTextBox : CalroVex.VelroLio.Controls.NumericTextBox
    {
        public SegmentNumericTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text is selected once at initialization, so typing replaces the initial value.
        /// </summary>
        private void FirstTextBox_Initialized(object sender, EventArgs e)
        {
            if (!(sender is TextBox myTextBox))
            {
                return;
            }
            myTextBox.SelectAll();
        }

        /// <summary>
        /// These empty handlers exist only because the shared XAML wires these events; unlike
        /// StressSegmentTextBox, there is no segment whose formatting needs to be switched.
        /// </summary>
        private void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // SegmentType1 doesn't support this, do nothing
        }

        private void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // SegmentType1 doesn't support this, do nothing
        }

        private void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // SegmentType1 doesn't support this, do nothing
        }

        private void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // SegmentType1 doesn't support this, do nothing
        }
    }
}
