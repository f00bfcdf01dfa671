using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CalroVex.MercuryCommonTestService.Model;

namespace CalroVex.MercuryCommonViews.Controls
{
    /// <summary>
    /// A version of the NumericTextBox that has dependency properies that work with StressSegment
    /// </summary>
    public partial class StressSegmentTextBox : CalroVex.VelroLio.Controls.NumericTextBox
    {

        public StressSegmentTextBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Backing dependency property for StressSegmentItem.
        /// </summary>
        public static readonly DependencyProperty StressSegmentItemInternalProperty =
            DependencyProperty.Register("StressSegmentItem",
               typeof(StressSegment),
               typeof(StressSegmentTextBox),
               new PropertyMetadata(null));

        /// <summary>
        /// This is the mechanism with which references to the StressSegment dependency property can be bound to
        /// </summary>
        public StressSegment StressSegmentItem
        {
            get { return (StressSegment)GetValue(StressSegmentItemInternalProperty); }
            set { SetValue(StressSegmentItemInternalProperty, value); }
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
        /// Fires when we accept the keyboard focus, and we have one of the GotFocus events before,
        /// but removing this makes the experiment table textbox mouse clicking act odd, so leave it in
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private new void NumericTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // While the box has focus, the segment shows its raw, unformatted value for editing.
            if (StressSegmentItem != null)
            {
                StressSegmentItem.FormatValue = false;
            }
        }


        /// <summary>
        /// Fires when we lose focus on the numeric textbox, but we also need to check if we aren't gaining focus to anything else,
        /// so I had to add the check so the textbox knows to revert back to formatted.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private new void NumericTextBox_LostFocus(object sender, RoutedEventArgs e)
        {

            // Make sure trailing away, etc reverts to formatted
            if (!IsFocused && !IsKeyboardFocused)
            {
                if (StressSegmentItem != null)
                {
                    StressSegmentItem.FormatValue = true;
                }
            }
        }

        /// <summary>
        /// Keyboard focus can arrive without GotFocus, so it also switches to raw display.
        /// </summary>
        private new void NumericTextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (StressSegmentItem != null)
            {
                StressSegmentItem.FormatValue = false;
            }
        }

        private new void NumericTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Make sure trailing away, etc reverts to formatted
            if (!IsFocused && !IsKeyboardFocused)
            {
                if (StressSegmentItem != null)
                {
                    StressSegmentItem.FormatValue = true;
                }
            }
        }

    }
}
