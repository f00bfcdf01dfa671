/*
 * Maps between abort-condition label text and a zero-based combo box index, in the order
 * AbortTmaTime 0, AbortTmaTemperature 1, AbortTmaDimension 2, AbortTmaForce 3, AbortTmaSample 4,
 * AbortTmaHeater 5 and AbortTmaPower 6. Convert checks the value's string form against each
 * resource in that order. ConvertBack unboxes an int index and returns the matching resource text.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.MercuryCommonViews.Converters
{
    class AbortComboToIndex1 : IValueConverter
    {
        //Time, Temperature, Dimension, Force, Sample, Heater, Power

        public object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if (value.ToString() == Resources.AbortTmaTime) //0
            {
                return 0;
            }
            else if (value.ToString() == Resources.AbortTmaTemperature)//1
            {
                return 1;
            }
            else if (value.ToString() == Resources.AbortTmaDimension)//2
            {
                return 2;
            }
            else if (value.ToString() == Resources.AbortTmaForce)//3
            {
                return 3;
            }
            else if (value.ToString() == Resources.AbortTmaSample)//4
            {
                return 4;
            }
            else if (value.ToString() == Resources.AbortTmaHeater)//5
            {
                return 5;
            }
            else if (value.ToString() == Resources.AbortTmaPower)//6
            {
                return 6;
            }
            else
            {
                // Text that matches none of the seven labels selects index 1, the
                // AbortTmaTemperature entry, rather than the first entry.
                return 1;
            }
        }
        public object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            if ((int)value == 0)
            {
                return Resources.AbortTmaTime;
            }
            else if ((int)value == 1)
            {
                return Resources.AbortTmaTemperature;
            }
            else if ((int)value == 2)
            {
                return Resources.AbortTmaDimension;
            }
            else if ((int)value == 3)
            {
                return Resources.AbortTmaForce;
            }
            else if ((int)value == 4)
            {
                return Resources.AbortTmaSample;
            }
            else if ((int)value == 5)
            {
                return Resources.AbortTmaHeater;
            }
            else if ((int)value == 6)
            {
                return Resources.AbortTmaPower;
            }
            else
            {
                // An index outside 0 to 6 returns the min resource, which is not one of the seven
                // labels, so converting that result forward again yields 1.
                return Resources.min;
            }
        }
    }
}
