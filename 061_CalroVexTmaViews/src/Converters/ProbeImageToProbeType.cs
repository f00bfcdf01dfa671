/*
 * Turns a ProbeTypeEnum value into a BitmapImage of a PNG stored in the Images folder of the
 * assembly named by Constants.ThisAssemblyName. The converter only works in one direction.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using CalroVex.Thermal.Common.ThermalResources;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>This class converts the ProbeTypeEnum to an image file.</summary>
    internal class ProbeImageToProbeType : System.Windows.Data.IValueConverter
    {
        /// <inheritdoc />
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Unboxing needs value to be boxed as ProbeTypeEnum or its underlying integer
                // type. Any other boxed type throws InvalidCastException.
                ProbeTypeEnum type = (ProbeTypeEnum)value;
                string imageExtension = ".png";
                string rs = Constants.ThisAssemblyName;

                // Only seven probe types have images. Others, such as Undefined and
                // ParallelPlateRheometer, leave the switch and fall to the empty-string return.
                switch (type)
                {
                    case ProbeTypeEnum.Expansion:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/expansion" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Volumetric:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/volumetric" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Tension:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/tension" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Flexural:
                        // The Flexural probe uses the 3pt_bend image. The file name does not match
                        // the enum name.
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/3pt_bend" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Hemispherical:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/hemispherical" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Macroexpansion:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/macro_expansion" + imageExtension, UriKind.Relative));
                    case ProbeTypeEnum.Penetration:
                        return new BitmapImage(new Uri("/" + rs + ";component/Images/penetration" + imageExtension, UriKind.Relative));
                }
            }

            // A null value and any probe type without an image both return an empty string rather
            // than null.
            return "";
        }

        /// <inheritdoc />
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // There is no reverse mapping, so this always returns null.
            return null;
        }
    }
}
