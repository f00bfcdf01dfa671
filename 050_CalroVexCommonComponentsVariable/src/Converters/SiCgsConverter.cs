using System;
using System.Globalization;
using CalroVex.CommonComponents.General;
using SiCgs = CalroVex.CommonComponents.Variables.Converters.SiCgsType;

namespace CalroVex.CommonComponents.Variables.Converters
{
  /// <summary>
  /// This class defines a converter with the SI and CGS units.
  /// </summary>
  public class SiCgsConverter : IConverter, ICloneable, IConverterFactor
  {
    /// <summary>
    /// Order must follow the SiCgs enumeration, because GetValueName and Match index this array
    /// with the enum values.
    /// </summary>
    private static readonly string[] ValueNames = new string[] { "si", "cgs" };

    /// <summary>
    /// One factor per unit, indexed by the SiCgs value; each factor is the ratio of that unit to
    /// the base unit.
    /// </summary>
    private readonly double[] _factor = new double[2];

    /// <summary>
    /// Initializes a new instance of the <see cref="SiCgsConverter"/> class.
    /// </summary>
    public SiCgsConverter()
    {
      // With both factors at 1 the two units are equal, so every conversion returns its input
      // unchanged until the factors are set.
      _factor[(int) SiCgs.Si] = 1.0;
      _factor[(int) SiCgs.Cgs] = 1.0;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SiCgsConverter"/> class with the specified factors.
    /// </summary>
    /// <param name="factorSi">The conversion factor between the SI unit and the base unit.</param>
    /// <param name="factorCgs">The conversion factor between the CGS unit and the base unit.</param>
    protected SiCgsConverter(double factorSi, double factorCgs)
    {
      _factor[(int) SiCgs.Si] = factorSi;
      _factor[(int) SiCgs.Cgs] = factorCgs;
    }

    /// <summary>
    /// Gets or sets the conversion factor between the SI unit and the base unit.
    /// </summary>
    /// <value>The SI conversion factor.</value>
    public double SiFactor
    {
      get { return _factor[(int) SiCgs.Si]; }
      set
      {
        // Only the magnitude is checked, so a negative factor is accepted but zero is rejected;
        // that keeps the divisions by this factor off zero.
        CheckParameter.ForPositive(Math.Abs(value), "SiFactor");
        _factor[(int) SiCgs.Si] = value;
      }
    }

    /// <summary>
    /// Gets or sets the conversion factor between the CGS unit and the base unit.
    /// </summary>
    /// <value>The CGS conversion factor.</value>
    public double CgsFactor
    {
      get { return _factor[(int) SiCgs.Cgs]; }
      set
      {
        // Same rule as SiFactor: any nonzero value, negative included.
        CheckParameter.ForPositive(Math.Abs(value), "CgsFactor");
        _factor[(int) SiCgs.Cgs] = value;
      }
    }

    /// <summary>
    /// Checks that the convert function parameters are valid.
    /// </summary>
    /// <param name="unitsIndex">Index of the units.</param>
    /// <param name="conversionType">The type of the conversion.</param>
    private static void CheckConvertParameters(int unitsIndex, ConversionType conversionType)
    {
      // Accepts only indices 0 and 1, so a -1 from Match is rejected here before the factor array
      // is indexed.
      CheckParameter.ForOutOfRange(unitsIndex, (int) SiCgs.Si, (int) SiCgs.Cgs, "unitsIndex");
      // Relative is accepted, but this converter only tells Inverse apart from the others; Normal
      // and Relative give the same result.
      CheckParameter.ForOutOfRange((int) conversionType, (int) ConversionType.Normal, (int) ConversionType.Relative, "conversionType");
    }


    #region IConverter Members

    /// <summary>
    /// Gets the name of the converter.
    /// </summary>
    public string Name
    {
      get { return "SICgs"; }
    }

    /// <summary>
    /// Gets the description of the converter.
    /// </summary>
    public string Description
    {
      get { return VariablesResources.SICgsConverterDescription; }
    }

    /// <summary>
    /// True if this converter should be shown to the user for selection.
    /// </summary>
    public bool ShowToUser
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the maximum allowed value index.
    /// </summary>
    public int MaximumIndex
    {
      get { return (int) SiCgs.Cgs; }
    }

    /// <summary>
    /// Gets whether or not this converter uses external factors
    /// such as Global Factors.
    /// </summary>
    public bool UsesExternalFactors
    {
      get { return true; }
    }

    /// <summary>
    ///	Converts the value specified from the input to output units and conversion type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="inUnitsIndex">Index of the in units.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double Convert(double value, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
    {
      CheckConvertParameters(inUnitsIndex, conversionType);
      // The output index is checked on its own because CheckConvertParameters only sees the input
      // index.
      CheckParameter.ForOutOfRange(outUnitsIndex, (int) SiCgs.Si, (int) SiCgs.Cgs, "unitsIndex");

      // The same unit on both sides leaves the value untouched; no factor is applied.
      if (inUnitsIndex != outUnitsIndex)
      {
        // Example: with SiFactor 1 and CgsFactor 100, going from SI to CGS multiplies by 100, and
        // Inverse multiplies by 0.01.
        double d = GetFactorToApply(inUnitsIndex, conversionType);

        value *= d;
      }

      return value;
    }

    /// <summary>
    ///	Converts the values specified from the input to output units and conversion type.
    ///	The conversion is applied to all the values in the array.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="inUnitsIndex">Index of the in units.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">The type of the conversion to apply to the data: Normal or Inverse.</param>
    public void Convert(double[] values, int count, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
    {
      CheckParameter.ForNull(values, "Convert values");
      // Only the upper bound is checked; a negative count converts nothing.
      CheckParameter.ForMaximum(count, values.Length, "value count");
      CheckConvertParameters(inUnitsIndex, conversionType);
      CheckParameter.ForOutOfRange(outUnitsIndex, (int) SiCgs.Si, (int) SiCgs.Cgs, "unitsIndex");
      double factor;

      // As in the single-value overload, the same unit on both sides leaves the values untouched.
      if (inUnitsIndex != outUnitsIndex)
      {
        factor = GetFactorToApply(inUnitsIndex, conversionType);
      }
      else
      {
        factor = 1d;
      }

      for (int i = 0; i < count; i++)
      {
        values[i] *= factor;
      }
    }

    /// <summary>
    /// Returns the multiplier from the input unit to the other unit; the result is only correct
    /// when the output is the other unit, which the callers ensure.
    /// </summary>
    private double GetFactorToApply(int inUnitsIndex, ConversionType conversionType)
    {
      double factor;

      if (inUnitsIndex == (int) SiCgs.Si)
      {
        // Inverse swaps the ratio, because an inverse quantity scales the opposite way; for
        // example 1/m becomes 1/cm by dividing by 100.
        factor = conversionType != ConversionType.Inverse ? CgsFactor / SiFactor : SiFactor / CgsFactor;
      }
      else
      {
        factor = conversionType != ConversionType.Inverse ? SiFactor / CgsFactor : CgsFactor / SiFactor;
      }

      return factor;
    }

    /// <summary>
    ///	Converts the value specified from the current type to the display units of the specified
    ///	index and conversion type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertToDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      CheckConvertParameters(displayIndex, conversionType);
      // Going to display multiplies by the factor, and Inverse divides by it; ConvertFromDisplay
      // does the reverse.
      if (conversionType == ConversionType.Inverse)
        return value / _factor[displayIndex];
      else
        return value * _factor[displayIndex];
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
      CheckParameter.ForNull(values, "Convert values");
      // Here count may be 0 up to values.Length, and the range check also rejects a negative
      // count.
      CheckParameter.ForOutOfRange(count, 0, values.Length, "value count");
      CheckConvertParameters(displayIndex, conversionType);

      double d = _factor[displayIndex];

      // Turning d into its reciprocal lets the loop below use a single multiply for both
      // conversion types.
      if (conversionType == ConversionType.Inverse) d = 1 / d;

      for (int i = 0; i < count; i++) values[i] *= d;
    }
    /// <summary>
    ///	Converts the value specified from the current type to the display units of the specified
    ///	index and conversion type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertToDisplay(double value, string displayIndexName, ConversionType conversionType)
    {
      // An unknown name gives -1, which the check on the next line rejects as out of range.
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);
      if (conversionType == ConversionType.Inverse)
        return value / _factor[displayIndex];
      else
        return value * _factor[displayIndex];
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
      CheckParameter.ForNull(values, "Convert values");
      CheckParameter.ForMaximum(count, values.Length, "value count");
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);

      double d = _factor[displayIndex];

      if (conversionType == ConversionType.Inverse) d = 1 / d;

      for (int i = 0; i < count; i++) values[i] *= d;
    }

    /// <summary>
    ///	Converts the value specified from the display units of the specified index and conversion
    ///	type to the current type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndex">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertFromDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      CheckConvertParameters(displayIndex, conversionType);
      if (conversionType == ConversionType.Inverse)
        return value * _factor[displayIndex];
      else
        return value / _factor[displayIndex];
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
      CheckParameter.ForNull(values, "Convert values");
      CheckParameter.ForMaximum(count, values.Length, "value count");
      CheckConvertParameters(displayIndex, conversionType);

      double d = _factor[displayIndex];

      if (conversionType == ConversionType.Inverse) d = 1 / d;

      // Dividing by the possibly inverted factor undoes ConvertToDisplay exactly.
      for (int i = 0; i < count; i++) values[i] /= d;
    }

    /// <summary>
    ///	Converts the value specified from the display units of the specified index and conversion
    ///	type to the current type.
    /// </summary>
    /// <param name="value">The value to convert.</param>
    /// <param name="displayIndexName">Index of the display units.</param>
    /// <param name="conversionType">The conversion to apply: Normal or Inverse.</param>
    /// <returns>The converted value</returns>
    public double ConvertFromDisplay(double value, string displayIndexName, ConversionType conversionType)
    {
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);
      if (conversionType == ConversionType.Inverse)
        return value * _factor[displayIndex];
      else
        return value / _factor[displayIndex];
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
      CheckParameter.ForNull(values, "Convert values");
      CheckParameter.ForMaximum(count, values.Length, "value count");
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);

      double d = _factor[displayIndex];

      if (conversionType == ConversionType.Inverse) d = 1 / d;

      for (int i = 0; i < count; i++) values[i] /= d;
    }

    /// <summary>
    ///	Gets the description of the value at the specified index.
    /// </summary>
    /// <param name="index">The index of the value whose description to obtain.
    ///	This value must be between 0 and <see cref="IConverter.MaximumIndex"/>.</param>
    ///	<returns>A string containing the value's description.</returns>
    public string GetValueDescription(int index)
    {
      CheckParameter.ForOutOfRange(index, (int) SiCgs.Si, (int) SiCgs.Cgs, "index");

      switch ((SiCgs) index)
      {
      case SiCgs.Si:
        return VariablesResources.SICgsConverterSI;
      case SiCgs.Cgs:
        return VariablesResources.SICgsConverterCgs;
      default:
        return String.Empty;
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
      get { return (int) SiCgs.Si; } // Si
    }

    /// <summary>
    ///	Returns the name of the value at the specified index.
    /// </summary>
    /// <param name="index">The index of the value whose name to obtain.
    ///	This value must be between 0 and <see cref="IConverter.MaximumIndex"/>.</param>
    ///	<returns>A string containing the value's name.</returns>
    public string GetValueName(int index)
    {
      // The upper bound is ValueNames.Length, one past the last valid index.
      CheckParameter.ForOutOfRange(index, 0, ValueNames.Length, "ValueNames index");
      return ValueNames[index];
    }

    /// <summary>
    ///	Returns all value names for this converter.
    /// </summary>
    /// <returns>All value names for this converter.</returns>
    public string[] GetValueNames()
    {
      var names = new string[MaximumIndex + 1];

      // The copy gives callers their own array, so they cannot change the static names.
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
      // Names are compared without regard to case, so "SI" and "si" both match 0.
      for (int index = 0; index <= MaximumIndex; index++)
      {
        // use a case insensitive comparison
        if (String.Compare(ValueNames[index], value, StringComparison.OrdinalIgnoreCase) == 0)
        {
          return index;
        }
      }

      return -1; // returns a non-matching index
    }

    /// <summary>
    ///	Gets whether or not this converter adds an offset to the value.
    ///	Offset converters must use absolute values (because the offset
    ///	is only added once, so if dealing with a temperature converter the only
    ///	value that could be shown would be the absolute temperature).
    /// </summary>
    public bool AddsOffset
    {
      get { return false; } // Convertible between units
    }

    /// <summary>
    /// The index is a SiCgs value; a setter with a zero factor is rejected, as it is in the named
    /// properties.
    /// </summary>
    public double this[int index]
    {
      get
      {
        CheckParameter.ForOutOfRange(index, (int) SiCgs.Si, (int) SiCgs.Cgs, "Factor index");
        return _factor[index];
      }
      set
      {
        CheckParameter.ForOutOfRange(index, (int) SiCgs.Si, (int) SiCgs.Cgs, "Factor index");
        CheckParameter.ForPositive(Math.Abs(value), "Factor");
        _factor[index] = value;
      }
    }

    public double this[string factorName]
    {
      // An unknown name gives -1, and the indexer's range check then throws.
      get { return this[Match(factorName)]; }
      set { this[Match(factorName)] = value; }
    }
    #endregion        

    #region ICloneable Members

    /// <summary>
    /// Creates a clone of this converter.
    /// </summary>
    /// <returns>A clone of this converter.</returns>
    public object Clone()
    {
      // The protected constructor copies both factors so the clone is independent.
      var converter = new SiCgsConverter(SiFactor, CgsFactor);
      return converter;
    }

    #endregion

    /// <summary>
    /// Returns a <see cref="string"/> that represents the current <see cref="object"></see>.
    /// </summary>
    /// <returns>A <see cref="string"/> that represents the current <see cref="object"></see>.</returns>
    [System.ComponentModel.Localizable(false)]
    public override string ToString()
    {
      // The factors are formatted with the current culture, so the decimal separator follows the
      // user's settings.
      return "SiFactor=" + SiFactor.ToString(CultureInfo.CurrentCulture) +
             ",CgsFactor=" + CgsFactor.ToString(CultureInfo.CurrentCulture);
    }
  }
}
