/*
 * Applies the shared DMA look to the parts of the DMA user controls. Each initializer calls
 * SetRunTimeStyle to look up a named style through the parent control and assign it. It then sets
 * explicit font size, margins or sizes only when that call returned false. SetRunTimeStyle returns
 * true after assigning the style when the parent is not in designer mode, and returns false
 * without touching the style in the designer. As a result, the explicit values apply in the
 * designer and the resource styles apply at run time.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    internal static class DmaStyleHelper
    {
        /// <summary>
        /// Shared by every text block, check box, group box and radio button set up here.
        /// </summary>
        private const int FontSize = 14;
        /// <summary>
        /// Minimum width given to main labels and main check boxes.
        /// </summary>
        private const int MinTextBlockWidth = 130;

        #region Internal Methods

        internal static void InitializeMainLabel(TextBlock textBlock, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(textBlock, "DmaTextBlockStyle", parent);

            if (!designMode)
            {
                textBlock.MinWidth = MinTextBlockWidth;
                Initialize(textBlock, new Thickness(3, 3, 3, 2));
            }
        }

        internal static void InitializeSecondaryLabel(TextBlock textBlock, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(textBlock, "DmaTextBlockStyle", parent);

            // Unlike the other initializers, the margin is set on both paths, but the font size
            // comes only with Initialize on the false path.
            if (!designMode)
            {
                Initialize(textBlock, new Thickness(2, 3, 2, 0));
            }
            else
            {
                textBlock.Margin = new Thickness(2, 3, 2, 0);
            }
        }

        internal static void InitializeIndentedLabel(TextBlock textBlock, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(textBlock, "DmaIndentedTextBlockStyle", parent);

            if (!designMode)
            {
                Initialize(textBlock, new Thickness(13, 3, 3, 2));
            }
        }

        internal static void InitializeUnits(TextBlock textBlock, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(textBlock, "DmaUnitsStyle", parent);

            if (!designMode)
            {
                Initialize(textBlock, new Thickness(3, 3, 0, 2));
            }
        }

        internal static void InitializeMainCheckBox(CheckBox checkBox, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(checkBox, "DmaCheckBoxStyle", parent);

            if (!designMode)
            {
                checkBox.MinWidth = MinTextBlockWidth;
                checkBox.Margin = new Thickness(3, 3, 0, 2);
                checkBox.FontSize = FontSize;
            }
        }

        internal static void InitializeTextBox(TextBox textBox, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(textBox, "DmaTextBoxStyle", parent);

            if (!designMode)
            {
                // Fixed width of 75 with a 13-unit left margin.
                textBox.Width = 75;
                textBox.FontSize = FontSize;
                textBox.Margin = new Thickness(13, 5, 0, 3);
            }
        }

        internal static void InitializeErrorImage(Image image, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(image, "ErrorImageStyle", parent);

            if (!designMode)
            {
                // Collapsed, so the image takes no layout space until something makes it visible.
                image.Visibility = Visibility.Collapsed;
            }
        }

        internal static void InitializeRadioButtonFirst(RadioButton radioButton, UserControl parent)
        {
            InitializeRadioButton(radioButton, "DmaRadioButtonFirstStyle", new Thickness(0, 5, 0, 2), parent);
        }

        internal static void InitializeRadioButtonNotFirst(RadioButton radioButton, UserControl parent)
        {
            InitializeRadioButton(radioButton, "DmaRadioButtonNotFirstStyle", new Thickness(10, 5, 0, 2), parent);
        }

        internal static void InitializeGroupBox(GroupBox groupBox, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(groupBox, "DmaGroupBoxStyle", parent);

            if (!designMode)
            {
                groupBox.FontSize = FontSize;
            }
        }

        internal static void InitializePanelInGroupBox(StackPanel panel, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(panel, "DmaPanelInGroupBoxStyle", parent);

            if (!designMode)
            {
                panel.Margin = new Thickness(5, 5, 5, 5);
            }
        }

        internal static void InitializeHeaderLine(Border border, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(border, "HeaderLineStyle", parent);

            if (!designMode)
            {
                // A 1-unit-high CadetBlue strip along the top, stretched to the full width.
                border.Background = new SolidColorBrush(Colors.CadetBlue);
                border.Height = 1;
                border.Margin = new Thickness(0, 5, 0, 3);
                border.VerticalAlignment = VerticalAlignment.Top;
                border.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
        }

        #endregion

        #region Private Methods

        private static void Initialize(TextBlock textBlock, Thickness margin)
        {
            textBlock.FontSize = FontSize;
            textBlock.Margin = margin;
        }

        private static bool SetRunTimeStyle(FrameworkElement element, string styleName, UserControl parent)
        {
            // FindResource searches the parent, its ancestors and then the application resources,
            // and throws if the key is missing. The DMA dictionaries must therefore be merged
            // beforehand, for example by DmaResourcesLoader.LoadResources.
            if (!DesignerProperties.GetIsInDesignMode(parent))
            {
                element.Style = (Style)parent.FindResource(styleName);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Shared by the first and not-first variants, which differ only in style key and left
        /// margin: 0 for the first button and 10 for later ones.
        /// </summary>
        private static void InitializeRadioButton(RadioButton radioButton, string styleName, 
            Thickness margin, UserControl parent)
        {
            bool designMode = SetRunTimeStyle(radioButton, styleName, parent);

            if (!designMode)
            {
                radioButton.FontSize = FontSize;
                radioButton.VerticalContentAlignment = VerticalAlignment.Center;
                radioButton.Margin = margin;
            }
        }

        #endregion


    }
}
