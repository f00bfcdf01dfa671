using System;

using CalroVex.CommonComponents.General;
using TextStyle = CalroVex.CommonComponents.Variables.Converters.TextStyleType;

namespace CalroVex.CommonComponents.Variables.Converters
{
  /// <summary>
  /// 
  ///	Converter for text style values. Provides dummy conversions so
  ///	that text scale can use the same structure as all other variables
  ///	when being saved.
  /// 
  /// </summary>
  public class TextStyleDummyConverter : IConverter, ICloneable
  {
    /// <summary>
    /// Order matches the TextStyle values, which serve as indices.
    /// </summary>
    private static readonly string[] ValueNames =
      new[] { "text", "symbol", "textandsymbol" };

    /// <summary>
    ///	Returns the name for this converter.
    /// </summary>
    public string Name
    {
      get { return "style"; }
    }

    /// <summary>
    ///	Returns the description for this converter.
    /// </summary>
    public string Description
    {
      get { return VariablesResources.TextStyleConverterDescription; }
    }

    /// <summary>
    ///	Returns true because we do want this variable type shown to user.
    /// </summary>
    public bool ShowToUser
    {
      get { return true; }
    }

    /// <summary>
    ///	Returns the maximum index for this converter.
    /// </summary>
    public int MaximumIndex
    {
      // The index range is 0 to 2, to match the three ValueNames.
      get { return (int) TextStyle.TextAndSymbol; }
    }

    /// <summary>
    /// True if the converter uses external factors.
    /// This converter doesn't use any factors.
    /// </summary>
    public bool UsesExternalFactors
    {
      get { return false; }
    }

    /// <summary>
    ///	Returns the specified value as not converted in any way.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="inUnitsIndex">Index of the in units.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double Convert(double value, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
    {
      // No index or type checks are made; every input passes through unchanged, including invalid
      // indices.
      return value;
    }

    /// <summary>
    ///	Returns the specified values array as not converted in any way.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="inUnitsIndex">Index of the in units.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void Convert(double[] values, int count, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
    {
    }

    /// <summary>
    ///	Returns the specified value as converted to display in text style units.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertToDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      return value;
    }

    /// <summary>
    ///	Converts the values specified from the current type to the display units of the specified
    ///	index and conversion type.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void ConvertToDisplay(double[] values, int count, int displayIndex, ConversionType conversionType)
    {
    }

    /// <summary>
    ///	Returns the specified value as converted to display in text style units.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertToDisplay(double value, string displayIndexName, ConversionType conversionType)
    {
      return value;
    }

    /// <summary>
    ///	Converts the values specified from the current type to the display units of the specified
    ///	index and conversion type.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void ConvertToDisplay(double[] values, int count, string displayIndexName, ConversionType conversionType)
    {
    }

    /// <summary>
    ///	Returns the specified value as converted in the internal text style units.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertFromDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      return value;
    }

    /// <summary>
    ///	Converts the values specified from the display units of the specified
    ///	index and conversion type to the current type.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void ConvertFromDisplay(double[] values, int count, int displayIndex, ConversionType conversionType)
    {
    }

    /// <summary>
    ///	Returns the specified value as converted in the internal text style units.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertFromDisplay(double value, string displayIndexName, ConversionType conversionType)
    {
      return value;
    }

    /// <summary>
    ///	Converts the values specified from the display units of the specified
    ///	index and conversion type to the current type.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void ConvertFromDisplay(double[] values, int count, string displayIndexName, ConversionType conversionType)
    {
    }

    /// <summary>
    ///	Returns the description for the specified value.
    /// </summary>
    /// <param name="index">The index of the value whose description to obtain.
    ///	This value must be between 0 and <see cref="IConverter.MaximumIndex"/>.</param>
    ///	<returns>A string containing the value's description.</returns>
    public string GetValueDescription(int index)
    {
      // Literal indices must stay in step with the TextStyle enum and ValueNames; any other index
      // throws instead of returning empty.
      switch (index)
      {
        case 0:
          return VariablesResources.TextStyleText;
        case 1:
          return VariablesResources.TextStyleSymbol;
        case 2:
          return VariablesResources.TextStyleTextAndSymbol;
        default:
          throw NewInvalidTextStyleTypeException("index", index);
      }
    }

    /// <summary>
    ///	Returns all the descriptions of this type.
    /// </summary>
    /// <returns>An array with all the descriptions for this type.</returns>
    public string[] GetValueDescriptions()
    {
      var descriptions = new string[MaximumIndex + 1];

      for (int i = 0; i <= MaximumIndex; i++)
      {
        descriptions[i] = GetValueDescription(i);
      }

      return descriptions;
    }

    /// <summary>
    ///	Gets the default conversion index value to use when no units are specified.
    /// </summary>
    public int DefaultValueIndex
    {
      // Text and symbol is the default style.
      get { return (int) TextStyle.TextAndSymbol; }
    }

    /// <summary>
    ///	Gets the specified value name.
    /// </summary>
    /// <param name="index">The index of the value whose name to obtain.
    ///	This value must be between 0 and <see cref="IConverter.MaximumIndex"/>.</param>
    ///	<returns>A string containing the value's name.</returns>
    public string GetValueName(int index)
    {
      // An out-of-range index throws here, unlike in the converter methods, which accept any
      // index.
      if (index >= 0 && index < ValueNames.Length)
        return ValueNames[index];
      else
        throw NewInvalidTextStyleTypeException("index", index);
    }

    /// <summary>
    ///	Returns all value names for this converter.
    /// </summary>
    /// <returns>All value names for this converter.</returns>
    public string[] GetValueNames()
    {
      var names = new string[MaximumIndex + 1];

      ValueNames.CopyTo(names, 0);

      return names;
    }

    /// <summary>
    ///	Gets the index of the value matching the specified name.
    /// </summary>
    /// <param name="value">The name of the value whose index to obtain.</param>
    ///	<returns>The index of the value, if it matches one of the known values names,
    ///	or -1 if it does not.</returns>
    public int Match(string value)
    {
      for (int i = 0; i <= MaximumIndex; i++)
      {
        // This comparison is case-sensitive, unlike SiCgsConverter.Match; a null or unknown name
        // returns -1.
        if (GetValueName(i) == value)
        {
          return i;
        }
      }

      return -1;
    }

    /// <summary>
    /// Returns false because this converter should never add an offset.
    /// </summary>
    public bool AddsOffset
    {
      get { return false; }
    }

    /// <summary>
    /// Clones this converter object.
    /// </summary>
    /// <returns>Cloned converter object.</returns>
    public object Clone()
    {
      // There is no state to copy, so a fresh instance is an exact clone.
      return new TextStyleDummyConverter();
    }

    private static ArgumentOutOfRangeException NewInvalidTextStyleTypeException([System.ComponentModel.Localizable(false)] string paramName, int index)
    {
      return new ArgumentOutOfRangeException(
        paramName,
        index,
        String.Format(VariablesResources.VariableFailure, "Text style type out of range."));
    }
  }
}
