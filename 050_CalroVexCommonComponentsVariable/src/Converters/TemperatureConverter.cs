using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables.Converters
{
  /// <summary>
  ///	Converter for temperature values. Common temperature units (Celsius, Fahrenheit, etc.) differ in both
  /// the scale step and on the zero point. While conversion between units with different steps (which includes
  /// all units within this converter) is straightforward, conversion between different offsets requires some
  /// special attention.
  ///	
  /// Conversion for temperatures is usually described in two similar ways: an absolute and a relative conversion.
  ///	In the absolute case we wish to find out what is the value of the temperature in the new units when
  ///	the value in the original units is known. For example, the absolute temperature of 20 Celsius is obtained
  ///	by adding 273.15 to make Kelvin.
  ///	In the relative case we wish to find out by how many degrees the temperature changes. For example a change in
  ///	temperature of 5.0 Celsius corresponds to a change of 5.0 Kelvin: the offsets have the same effect so they are
  ///	cancelled and only the difference in steps is considered.
  ///	
  /// Converting either between two absolute values or between two relative values is straightforward since it
  ///	involves only a conversion in step (i.e. multiplying or dividing by the ratio of the step sizes). For example,
  ///	to convert from Celsius to Kelvin simply multiply the value by the ratio of units step sizes (which is 1 in this case).
  ///	However converting from an absolute to a relative value (or vice-versa) requires adding or removing the offset.
  ///	For example a change in temperature of 5.0 Celsius is equivalent to a change of 5.0 Kelvin and not to a change of
  ///	278.15 Kelvin. To convert 5.0 Celsius to degrees Fahrenheit we multiply by the ratio of step sizes as discussed
  ///	previously, but we do not add the Fahrenheit offset since this is a relative conversion. The resulting value of 9.0
  ///	Fahrenheit is the correct change in temperature expressed in these units.
  /// </summary>
  public class TemperatureConverter : Converter, IConverter
  {
    /// <summary>
    ///	Absolute zero offset, in Celsius.
    /// </summary>
    public const double AbsoluteZero = -273.15; // Offset to get to absolute zero

    /// <summary>
    /// The ratio of step sizes: one Celsius degree is 1.8 Fahrenheit or Rankine degrees.
    /// </summary>
    private const double CelsiusToFahrenheit = 9.0 / 5.0; // 1 Celsius = 9/5 Fahrenheit
    
    private const double FahrenheitOffset = 32.0; // The Fahrenheit scale offset

    #region IConverter Members

    /// <summary>
    ///	This constructor is required by Reflection and shall not be
    ///	called or removed. Use the other constructor.
    /// </summary>
    public TemperatureConverter()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TemperatureConverter"/> class using the specified
    /// name, description and valueNames.
    /// </summary>
    /// <param name="name">The name of the converter.</param>
    /// <param name="descriptions">The descriptions of the values.</param>
    ///	<param name="valueNames">The names of the values.</param>
    public TemperatureConverter(string name, LanguageToStringDictionary descriptions, string[] valueNames)
      : base(name, descriptions, valueNames)
    {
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
      CheckUnitsIndex(outUnitsIndex);

      // Every route passes through Celsius: the input is turned into Celsius first, then into the
      // output unit.
      if (inUnitsIndex != outUnitsIndex)
      {
        switch ((TemperatureType)inUnitsIndex)
        {
          case TemperatureType.Celsius:
            value = ConvertFromCelsius(value, outUnitsIndex, conversionType);
            break;
          case TemperatureType.Kelvin:
            value = ConvertFromKelvin(value, outUnitsIndex, conversionType);
            break;
          case TemperatureType.Fahrenheit:
          case TemperatureType.Rankine:
            // Both units share the Fahrenheit step and differ only in their zero, so one routine
            // handles them with inUnitsIndex telling them apart.
            value = ConvertFromFahrenheitOrRankine(value, inUnitsIndex, outUnitsIndex, conversionType);
            break;
        }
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
      CheckParameter.ForNull(values, "values array");
      // This repeats the null check just above it.
      CheckValuesArray(values);
      CheckArrayCount(count, values);

      CheckConvertParameters(inUnitsIndex, conversionType);
      CheckUnitsIndex(outUnitsIndex);

      if (inUnitsIndex != outUnitsIndex)
      {
        switch ((TemperatureType)inUnitsIndex)
        {
          case TemperatureType.Celsius:
            ConvertFromCelsius(values, count, outUnitsIndex, conversionType);
            break;
          case TemperatureType.Kelvin:
            ConvertFromKelvin(values, count, outUnitsIndex, conversionType);
            break;
          case TemperatureType.Fahrenheit:
          case TemperatureType.Rankine:
            ConvertFromFahrenheitOrRankine(values, count, inUnitsIndex, outUnitsIndex, conversionType);
            break;
        }
      }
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
      return DoConvertToDisplay(value, displayIndex, conversionType);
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
      // No checks are made here; an invalid index falls through the switch and leaves the values
      // unchanged.
      DoConvertToDisplay(values, count, displayIndex, conversionType);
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
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);
      return DoConvertToDisplay(value, displayIndex, conversionType);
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
      CheckParameter.ForNull(values, "values array");
      CheckArrayCount(count, values);
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);

      DoConvertToDisplay(values, count, displayIndex, conversionType);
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
      return DoConvertFromDisplay(value, displayIndex, conversionType);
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
      CheckParameter.ForNull(values, "values array");
      CheckArrayCount(count, values);
      CheckConvertParameters(displayIndex, conversionType);

      DoConvertFromDisplay(values, count, displayIndex, conversionType);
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
      return DoConvertFromDisplay(value, displayIndex, conversionType);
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
      CheckParameter.ForNull(values, "values array");
      CheckArrayCount(count, values);
      int displayIndex = Match(displayIndexName);
      CheckConvertParameters(displayIndex, conversionType);

      DoConvertFromDisplay(values, count, displayIndex, conversionType);
    }

    /// <summary>
    ///	Gets the default conversion index value to use when no units are specified.
    /// </summary>
    public int DefaultValueIndex
    {
      get { return (int)TemperatureType.Celsius; }
    }

    /// <summary>
    ///	Gets if this converter adds an offset to the value.
    ///	This is true for temperatures since there are different zeros on the different scales.
    /// </summary>
    public override bool AddsOffset
    {
      get { return true; } // Temperatures do have different zeros
    }

    #endregion

    #region Helper functions

    /// <summary>
    ///	Converts a value in Celsius to the specified units.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    /// <returns>Converted value</returns>
    private static double ConvertFromCelsius(double value, int outUnitsIndex, ConversionType conversionType)
    {
      switch ((TemperatureType)outUnitsIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          // Only Normal adds the offset; relative and inverse values differ between Celsius and
          // Kelvin by nothing at all. Example: 20 °C is 293.15 K.
          if (conversionType == ConversionType.Normal) value -= AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            // An inverse quantity per Celsius degree shrinks by the step ratio: 1 per °C is about
            // 0.556 per °F.
            case ConversionType.Inverse:
              value /= CelsiusToFahrenheit;
              break;
            // A difference uses only the step ratio: a change of 5 °C is a change of 9 °F.
            case ConversionType.Relative:
              value *= CelsiusToFahrenheit;
              break;
            default:
              // Rankine counts from absolute zero, so 0 °C becomes (0 + 273.15) × 1.8 = 491.67 °R,
              // while Fahrenheit gives 0 × 1.8 + 32 = 32 °F.
              if ((int) TemperatureType.Rankine == outUnitsIndex)
              {
                value = (value - AbsoluteZero)*CelsiusToFahrenheit;
              }
              else
              {
                value = value*CelsiusToFahrenheit + FahrenheitOffset;
              }
              break;
          }
          break;
      }

      return value;
    }

    /// <summary>
    ///	Converts values in Celsius to the specified units.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    private static void ConvertFromCelsius(double[] values, int count, int outUnitsIndex, ConversionType conversionType)
    {
      switch ((TemperatureType)outUnitsIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          if (conversionType == ConversionType.Normal)
            for (int i = 0; i < count; i++) values[i] -= AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            case ConversionType.Inverse:
              for (int i = 0; i < count; i++) values[i] = values[i] / CelsiusToFahrenheit;
              break;
            case ConversionType.Relative:
              for (int i = 0; i < count; i++) values[i] = values[i] * CelsiusToFahrenheit;
              break;
            default:
              if ((int) TemperatureType.Rankine == outUnitsIndex)
              {
                for (int i = 0; i < count; i++)
                  values[i] = (values[i] - AbsoluteZero)*CelsiusToFahrenheit;
              }
              else
              {
                for (int i = 0; i < count; i++)
                  values[i] = values[i]*CelsiusToFahrenheit + FahrenheitOffset;
              }
              break;
          }
          break;
      }
    }

    /// <summary>
    ///	Converts a value in Kelvin to the specified units.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    /// <returns>Converted value</returns>
    private static double ConvertFromKelvin(double value, int outUnitsIndex, ConversionType conversionType)
    {
      // Normal Kelvin is first moved to Celsius, for example 300 K becomes 26.85 °C; the other
      // types need no shift.
      if (conversionType == ConversionType.Normal) value += AbsoluteZero;

      // When Celsius is the target, the shift above already did the whole conversion.
      if (outUnitsIndex != (int)TemperatureType.Celsius) value = ConvertFromCelsius(value, outUnitsIndex, conversionType);

      return value;
    }

    /// <summary>
    ///	Converts values in Kelvin to the specified units.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    private static void ConvertFromKelvin(double[] values, int count, int outUnitsIndex, ConversionType conversionType)
    {
      if (conversionType == ConversionType.Normal)
        for (int i = 0; i < count; i++) values[i] += AbsoluteZero;

      if (outUnitsIndex != (int)TemperatureType.Celsius) ConvertFromCelsius(values, count, outUnitsIndex, conversionType);
    }

    /// <summary>
    ///	Converts a value in Fahrenheit or Rankine to the specified units.
    /// </summary>
    /// <param name="value">Value to convert.</param>
    /// <param name="inUnitsIndex">The index of the input unit.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    /// <returns>Converted value</returns>
    private static double ConvertFromFahrenheitOrRankine(double value, int inUnitsIndex, int outUnitsIndex,
      ConversionType conversionType)
    {
      // Step one turns the input into Celsius using the same conversion type; step two goes on to
      // the output unit.
      double temp;
      switch (conversionType)
      {
        case ConversionType.Inverse:
          temp = value * CelsiusToFahrenheit;
          break;
        case ConversionType.Relative:
          temp = value / CelsiusToFahrenheit;
          break;
        default:
          if ((int) TemperatureType.Rankine == inUnitsIndex)
          {
            // Example: 491.67 °R / 1.8 − 273.15 = 0 °C; 212 °F gives (212 − 32) / 1.8 = 100 °C.
            temp = value / CelsiusToFahrenheit + AbsoluteZero;
          }
          else
          {
            temp = (value - FahrenheitOffset) / CelsiusToFahrenheit;
          }
          break;
      }

      // Going from Fahrenheit to Rankine also passes through Celsius, so the offsets cancel: 32 °F
      // becomes 491.67 °R.
      value = outUnitsIndex != (int)TemperatureType.Celsius ? ConvertFromCelsius(temp, outUnitsIndex, conversionType) : temp;

      return value;
    }

    /// <summary>
    ///	Converts values in Fahrenheit or Rankine to the specified units.
    /// </summary>
    /// <param name="values">An array containing the values to convert.</param>
    /// <param name="count">The number of values to convert.</param>
    /// <param name="inUnitsIndex">The index of the input unit.</param>
    /// <param name="outUnitsIndex">Index of the out units.</param>
    /// <param name="conversionType">Type of the conversion.</param>
    private static void ConvertFromFahrenheitOrRankine(double[] values, int count, int inUnitsIndex, int outUnitsIndex,
      ConversionType conversionType)
    {
      switch (conversionType)
      {
        case ConversionType.Inverse:
          for (int i = 0; i < count; i++) values[i] = values[i] * CelsiusToFahrenheit;
          break;
        case ConversionType.Relative:
          for (int i = 0; i < count; i++) values[i] = values[i] / CelsiusToFahrenheit;
          break;
        default:
          if ((int) TemperatureType.Rankine == inUnitsIndex)
          {
            for (int i = 0; i < count; i++)
              values[i] = values[i] / CelsiusToFahrenheit + AbsoluteZero;
          }
          else
          {
            for (int i = 0; i < count; i++)
              values[i] = (values[i] - FahrenheitOffset) / CelsiusToFahrenheit;
          }
          break;
      }

      if (outUnitsIndex != (int)TemperatureType.Celsius) ConvertFromCelsius(values, count, outUnitsIndex, conversionType);
    }

    /// <summary>
    /// Turns the internal Celsius value into the display unit; this is the same formula as
    /// ConvertFromCelsius.
    /// </summary>
    private static double DoConvertToDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      switch ((TemperatureType)displayIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          if (conversionType == ConversionType.Normal) value -= AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            case ConversionType.Inverse:
              value /= CelsiusToFahrenheit;
              break;
            case ConversionType.Relative:
              value *= CelsiusToFahrenheit;
              break;
            default:
              if ((int) TemperatureType.Rankine == displayIndex)
              {
                value = (value - AbsoluteZero)*CelsiusToFahrenheit;
              }
              else
              {
                value = value*CelsiusToFahrenheit + FahrenheitOffset;
              }
              break;
          }
          break;
      }

      return value;
    }

    private static void DoConvertToDisplay(double[] values, int count, int displayIndex, ConversionType conversionType)
    {
      switch ((TemperatureType)displayIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          if (conversionType == ConversionType.Normal)
            for (int i = 0; i < count; i++) values[i] -= AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            case ConversionType.Inverse:
              for (int i = 0; i < count; i++) values[i] = values[i] / CelsiusToFahrenheit;
              break;
            case ConversionType.Relative:
              for (int i = 0; i < count; i++) values[i] = values[i] * CelsiusToFahrenheit;
              break;
            default:
              if ((int)TemperatureType.Rankine == displayIndex)
              {
                for (int i = 0; i < count; i++)
                  values[i] = (values[i] - AbsoluteZero) * CelsiusToFahrenheit;
              }
              else
              {
                for (int i = 0; i < count; i++)
                  values[i] = values[i] * CelsiusToFahrenheit + FahrenheitOffset;
              }
              break;
          }
          break;
      }
    }

    /// <summary>
    /// The exact reverse of DoConvertToDisplay: display unit back to internal Celsius.
    /// </summary>
    private static double DoConvertFromDisplay(double value, int displayIndex, ConversionType conversionType)
    {
      switch ((TemperatureType)displayIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          if (conversionType == ConversionType.Normal) value += AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            case ConversionType.Inverse:
              value *= CelsiusToFahrenheit;
              break;
            case ConversionType.Relative:
              value /= CelsiusToFahrenheit;
              break;
            default:
              if ((int) TemperatureType.Rankine == displayIndex)
              {
                value = value/CelsiusToFahrenheit + AbsoluteZero;
              }
              else
              {
                value = (value - FahrenheitOffset)/CelsiusToFahrenheit;
              }
              break;
          }
          break;
      }

      return value;
    }

    private static void DoConvertFromDisplay(double[] values, int count, int displayIndex,
      ConversionType conversionType)
    {
      switch ((TemperatureType)displayIndex)
      {
        case TemperatureType.Celsius:
          break;
        case TemperatureType.Kelvin:
          if (conversionType == ConversionType.Normal)
            for (int i = 0; i < count; i++) values[i] += AbsoluteZero;
          break;
        case TemperatureType.Fahrenheit:
        case TemperatureType.Rankine:
          switch (conversionType)
          {
            case ConversionType.Inverse:
              for (int i = 0; i < count; i++) values[i] = values[i] * CelsiusToFahrenheit;
              break;
            case ConversionType.Relative:
              for (int i = 0; i < count; i++) values[i] = values[i] / CelsiusToFahrenheit;
              break;
            default:
              if ((int) TemperatureType.Rankine == displayIndex)
              {
                for (int i = 0; i < count; i++)
                  values[i] = values[i] / CelsiusToFahrenheit + AbsoluteZero;
              }
              else
              {
                for (int i = 0; i < count; i++)
                  values[i] = (values[i] - FahrenheitOffset)/CelsiusToFahrenheit;
              }
              break;
          }
          break;
      }
    }

    #endregion

    #region Checks

    private static void CheckConvertParameters(int unitsIndex, ConversionType conversionType)
    {
      CheckUnitsIndex(unitsIndex);

      // Comparing the enum by order assumes Normal to Relative is one unbroken range.
      if (conversionType < ConversionType.Normal || conversionType > ConversionType.Relative)
      {
        throw NewInvalidConversionTypeException(conversionType);
      }
    }

    private static void CheckUnitsIndex(int unitsIndex)
    {
      if (unitsIndex < (int)TemperatureType.Celsius || unitsIndex > (int)TemperatureType.Rankine)
      {
        throw NewInvalidTemperatureTypeException("unitsIndex", unitsIndex);
      }
    }

    private static void CheckValuesArray(double[] values)
    {
      if (values == null)
      {
        throw new ArgumentNullException(
          "values",
          String.Format(VariablesResources.VariableFailure, "The values array cannot be null."));
      }
    }

    private static void CheckArrayCount(int count, double[] values)
    {
      if (count > values.Length)
      {
        throw new ArgumentOutOfRangeException(
          "count",
          count,
          String.Format(VariablesResources.VariableFailure, "The count is outside the range of the values array."));
      }
    }

    private static ArgumentOutOfRangeException NewInvalidTemperatureTypeException([System.ComponentModel.Localizable(false)] string paramName, int index)
    {
      return new ArgumentOutOfRangeException(
        paramName,
        index,
        String.Format(VariablesResources.VariableFailure, "Invalid converter type."));
    }

    private static ArgumentOutOfRangeException NewInvalidConversionTypeException(ConversionType conversionType)
    {
      // This throws instead of returning, so the throw in the caller is never reached; both paths
      // raise the same exception.
      throw new ArgumentOutOfRangeException(
        "conversionType",
        conversionType,
        String.Format(VariablesResources.VariableFailure, "Invalid conversion type."));
    }

    #endregion
  }
}
