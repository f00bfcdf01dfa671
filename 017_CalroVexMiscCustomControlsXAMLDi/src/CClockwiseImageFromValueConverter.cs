using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Converter for use with XAML Conditions, custom to the DMA screen
    /// </summary>
    public class CClockwiseImageFromValueConverter : IValueConverter
    {
        /// <summary>
        /// overrides IValueConverter.Convert method
        /// </summary>
        /// <param name="value">String value of the oscillation amplitude</param>
        /// <param name="targetType">Standard object in a multivalue converter</param>
        /// <param name="parameter">Standard object in a multivalue converter</param>
        /// <param name="culture">Standard object in a multivalue converter</param>
        /// <returns>returns a bitmap image of clockwise/counterclockwise arrows depending on the sign of the value parameter</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Image image = new Image();
            BitmapImage bitmapImage = new BitmapImage();
            bitmapImage.BeginInit();
            
            // Any minus sign anywhere in the text selects the counter-clockwise image, so "-0.5"
            // and "0" pick different arrows. A null value selects the clockwise image.
            bitmapImage.UriSource = new Uri((value ?? string.Empty).ToString().Contains("-") ? "pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/ClockCounter.png" : "pack://application:,,,/" + Constants.ThisAssemblyName + ";component/Resources/Clockwise.png");
            
            // A resource that fails to load is swallowed so the binding still gets an Image, just
            // without a picture.
            try
            {
                bitmapImage.EndInit();
            }
            catch (Exception)
            {
            }

            // The converter returns an Image element, not an ImageSource, so the binding target
            // must accept a UIElement.
            image.Source = bitmapImage;
            return image;
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        /// <param name="value">returns null</param>
        /// <param name="targetType"> returns null</param>
        /// <param name="parameter">returns null</param>
        /// <param name="culture">returns null</param>
        /// <returns>returns null</returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
