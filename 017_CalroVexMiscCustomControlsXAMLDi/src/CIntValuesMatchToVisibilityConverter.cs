using System;
using System.Linq;
using System.Windows.Data;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// Converter for use with XAML Conditions, custom to the DMA screen
    /// </summary>
    public class CIntValuesMatchToVisibilityConverter : IMultiValueConverter
    {
        /// <summary>
        /// overrides IMultiValueCoonverter.Convert method
        /// </summary>
        /// <param name="values">condition criteria, all 'values' will be checked agains the 'parameter'</param>
        /// <param name="targetType">standard multivalue converter object</param>
        /// <param name="parameter">list of standards to check the 'values' against. </param>
        /// <param name="culture">standard multivalue converter object</param>
        /// <returns>returns "visible" or "collapsed" depending on the 'values' and the 'parameter'</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string paramString = parameter as string;
            if (!string.IsNullOrEmpty(paramString))
            {
                string[] parameterList = paramString.Split(',');
                // Values and parameter entries are compared pairwise by position, stopping at the
                // shorter list, so extra values or extra parameter entries are ignored.
                for (int i = 0; i < parameterList.Length && i < values.Length; i++)
                {
                    try
                    {
                        // Values must be boxed ints; a long, a string or null throws and is
                        // treated as a mismatch.
                        if ((int)values[i] != int.Parse(parameterList[i]))
                        {
                            return "Collapsed";
                        }
                    }
                    catch
                    {
                        return "Collapsed";
                    }
                }
            }
            // Visible only when every compared pair matches, or when the parameter is null, empty
            // or not a string.
            return "Visible";
            
        }

        /// <summary>
        /// not implemented
        /// </summary>
        /// <param name="value">standard multivalue convert back object</param>
        /// <param name="targetTypes">not implemented</param>
        /// <param name="parameter">not implemented</param>
        /// <param name="culture">not implemented</param>
        /// <returns>not implemented</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only.
            return null;
        }
    }

    /// <summary>
    /// Maps between a stored code and a list index using a comma-separated parameter. With
    /// parameter "10,20,30", Convert(20) gives 1 and ConvertBack(2) gives 30.
    /// </summary>
    public class SelectionConverter : IValueConverter
    {
        int[] ToMap(string parameter)
        {
            // An entry that is not an int throws FormatException; there is no trimming beyond what
            // int.Parse allows.
            int[] toRet = parameter.Split(',').Select(p => int.Parse(p)).ToArray();
                        
            return toRet;

        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is int))
                throw new Exception("Value must be int.");
            if(targetType != typeof(int))
                throw new Exception("Value must be int.");
            if(!(parameter is string))
                throw new Exception("Value must be string");
                
            int[] map = ToMap(parameter as string);

            // A value missing from the map yields -1, which a selector treats as no selection.
            int ret = Array.IndexOf(map, (int)value);
          
            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if(!(value is int))
                throw new Exception("Value must be int.");
            if(targetType != typeof(int))
                throw new Exception("Value must be int.");
            if(!(parameter is string))
                throw new Exception("Value must be string");

            int[] map = ToMap(parameter as string);

            // An index outside the map throws IndexOutOfRangeException, including -1 from an empty
            // selection.
            int ret = map[(int)value];
          
            return ret;
        }
    }

}
