using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// Sizes a combo box to its items: the width of the widest item text plus room (in pixels)
    /// for the drop-down button.
    /// </summary>
    public static class ComboBoxExtensions
    {
        /// <summary>
        /// Sets the width to fit the widest item plus buttonWidth. A combo box without items keeps
        /// its width.
        /// </summary>
        public static void FixWidth(this ComboBox comboBox, int buttonWidth)
        {
            int width = ItemsWidth(comboBox);
            if (width > 0)
            {
                comboBox.Width = width + buttonWidth;
            }
        }

        /// <summary>
        /// As FixWidth, but only ever makes the combo box wider.
        /// </summary>
        public static void FixWidthGrowOnly(this ComboBox comboBox, int buttonWidth)
        {
            int width = ItemsWidth(comboBox);
            if (width > 0 && width + buttonWidth > comboBox.Width)
            {
                comboBox.Width = width + buttonWidth;
            }
        }

        private static int ItemsWidth(ComboBox comboBox)
        {
            int width = 0;
            foreach (object item in comboBox.Items)
            {
                width = Math.Max(width, TextRenderer.MeasureText(comboBox.GetItemText(item), comboBox.Font).Width);
            }
            return width;
        }
    }
}
