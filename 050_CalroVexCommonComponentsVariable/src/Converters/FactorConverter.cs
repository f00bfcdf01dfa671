namespace CalroVex.CommonComponents.Variables.Converters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Text;

    /// <summary>
    /// This is the factor based converter. It stores a value factor for other
    /// predefined units.
    /// </summary>
    public class FactorConverter : Converter, IConverter, ICloneable
    {
        #region members
        /// <summary>
        /// The value factors.
        /// </summary>
        private double[] _factors;
        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="FactorConverter"/> class.
        /// </summary>
        public FactorConverter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FactorConverter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="descriptions">The description.</param>
        /// <param name="valueNames">The value names.</param>
        public FactorConverter(string name, LanguageToStringDictionary descriptions, string[] valueNames)
            : base(name, descriptions, valueNames)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FactorConverter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="descriptions">The description.</param>
        /// <param name="valueNames">The value names.</param>
        /// <param name="factor">The factor.</param>
        public FactorConverter(string name, LanguageToStringDictionary descriptions, string[] valueNames, double factor)
            : base(name, descriptions, valueNames)
        {
            // Goes through SetFactor, so the near-zero check and resizing apply.
            SetFactor(0, factor);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FactorConverter"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="descriptions">The description.</param>
        /// <param name="valueNames">The value names.</param>
        /// <param name="factors">The factors.</param>
        public FactorConverter(string name, LanguageToStringDictionary descriptions, string[] valueNames, double[] factors)
            : base(name, descriptions, valueNames)
        {
            // The array is stored by reference, not copied, and is not checked for near-zero
            // entries, unlike SetFactor.
            _factors = factors;
        }
        #endregion

        /// <summary>
        /// Gets the factor at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The factor at the specified index.</returns>
        public double GetFactor(int index)
        {
            // Throws when no factors exist or the index is out of range.
            CheckUnitsIndex(index);
            return _factors[index];
        }

        /// <summary>
        /// Sets the factor at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="factor">The factor.</param>
        public void SetFactor(int index, double factor)
        {
            if (index < 0) { throw new ArgumentOutOfRangeException("index", index, string.Format(VariablesResources.VariableFailure, "Factor index must be >= 0.")); }
            // Rejects any magnitude below 1e-35, not only exact zero, because every conversion
            // divides by a factor.
            if (Math.Abs(factor) < 1e-35)
            {
                // The helper throws ArgumentOutOfRangeException itself, so the throw on this line
                // is never reached.
                throw NewInvalidFactorException("factor", factor);
            }

            if (_factors == null)
            {
                _factors = new double[index + 1];
                // Gap slots default to 1.0, for example SetFactor(2, 100) on an empty converter
                // gives [1, 1, 100].
                for (int i = 0; i < index; i++)
                {
                    _factors[i] = 1.0;
                }
            }
            else
            {
                if (_factors.Length < index + 1)
                {
                    var temp = new double[index + 1];
                    for (int i = 0; i < index; i++)
                    {
                        temp[i] = 1.0;
                    }
                    _factors.CopyTo(temp, 0);
                    _factors = temp;
                }
            }
            _factors[index] = factor;
        }

        /// <summary>
        /// Checks the convert parameters.
        /// </summary>
        /// <param name="unitsIndex">Index of the units.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        protected void CheckConvertParameters(int unitsIndex, ConversionType conversionType)
        {
            CheckUnitsIndex(unitsIndex);
            // Relies on ConversionType's values being contiguous from Normal to Inverse.
            if (conversionType < ConversionType.Normal || conversionType > ConversionType.Inverse) { throw NewInvalidConversionTypeException(conversionType); }
        }

        /// <summary>
        /// Checks the index of the units.
        /// </summary>
        /// <param name="unitsIndex">Index of the units.</param>
        protected void CheckUnitsIndex(int unitsIndex)
        {
            // The index is checked against the factor count, not the number of value names.
            if(_factors == null)
            {
                throw new InvalidOperationException(string.Format(VariablesResources.VariableFailure, "No factors have been set up for the converter."));
            }
            if (unitsIndex < 0 || unitsIndex >= _factors.Length) { throw new ArgumentOutOfRangeException("unitsIndex", unitsIndex, string.Format(VariablesResources.VariableFailure, "FactorConverter " + Name + " type out of range.")); }
        }

        /// <summary>
        /// Checks the array.
        /// </summary>
        /// <param name="values">The values.</param>
        protected static void CheckValuesArray(double[] values)
        {
            if (values == null) { throw new ArgumentNullException("values", string.Format(VariablesResources.VariableFailure, "The values array cannot be null.")); }
        }

        /// <summary>
        /// Checks the array count.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="values">The values.</param>
        protected static void CheckArrayCount(int count, double[] values)
        {
            // A negative count passes this check, and the conversion loops then do nothing.
            if (count > values.Length) { throw new ArgumentOutOfRangeException("count", count, string.Format(VariablesResources.VariableFailure, "The count is outside the range of the values array.")); }
        }

        /// <summary>
        /// Converts a single value from inUnits to outUnits.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="inUnitsIndex">The starting units index.</param>
        /// <param name="outUnitsIndex">The final ending units index.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The converted value from inUnits to outUnits.</returns>
        public double Convert(double value, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
        {
            CheckConvertParameters(inUnitsIndex, conversionType);
            CheckUnitsIndex(outUnitsIndex);
            // Equal indexes return the value unchanged, without a round trip through the factors.
            if (inUnitsIndex != outUnitsIndex)
            {
                if (conversionType == ConversionType.Inverse)
                {
                    // Inverse units scale the opposite way. For factors in=10 and out=1000, Normal
                    // turns 5 into 500, while Inverse turns it into 0.05.
                    value *= _factors[inUnitsIndex];
                    value /= _factors[outUnitsIndex];
                }
                else
                {
                    value /= _factors[inUnitsIndex];
                    value *= _factors[outUnitsIndex];
                }
            }
            return value;
        }

        /// <summary>
        /// Converts the specified number of values from inUnits to outUnits.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="count">The count.</param>
        /// <param name="inUnitsIndex">The starting units index.</param>
        /// <param name="outUnitsIndex">The final ending units index.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        public void Convert(double[] values, int count, int inUnitsIndex, int outUnitsIndex, ConversionType conversionType)
        {
            CheckValuesArray(values);
            CheckArrayCount(count, values);
            CheckConvertParameters(inUnitsIndex, conversionType);
            CheckUnitsIndex(outUnitsIndex);
            if (inUnitsIndex != outUnitsIndex)
            {
                // For a whole array one ratio is computed; this can round slightly differently
                // from the divide-then-multiply order used for a single value.
                double factor = _factors[outUnitsIndex] / _factors[inUnitsIndex];
                if (conversionType == ConversionType.Inverse)
                {
                    factor = 1.0 / factor;
                }
                for (int i = 0; i < count; i++)
                {
                    values[i] *= factor;
                }
            }
        }

        /// <summary>
        /// Converts the specified value to display.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="displayIndex">The internal index of the display value.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The converted value.</returns>
        public double ConvertToDisplay(double value, int displayIndex, ConversionType conversionType)
        {
            // Only the display index is checked; the internal unit is taken to have factor 1. For
            // example, 2 with factor 1000 displays as 2000.
            CheckConvertParameters(displayIndex, conversionType);
            if (conversionType == ConversionType.Inverse)
            {
                return value / _factors[displayIndex];
            }

            return value * _factors[displayIndex];
        }

        /// <summary>
        /// Converts the specified values to display.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="count">The count.</param>
        /// <param name="displayIndex">The internal index of the display value.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        public void ConvertToDisplay(double[] values, int count, int displayIndex, ConversionType conversionType)
        {
            CheckValuesArray(values);
            CheckArrayCount(count, values);
            CheckConvertParameters(displayIndex, conversionType);
            // The factor is taken once for the whole array; Inverse uses its reciprocal.
            double temp = _factors[displayIndex];
            if (conversionType == ConversionType.Inverse)
            {
                temp = 1 / temp;
            }

            for (int i = 0; i < count; i++)
            {
                values[i] *= temp;
            }
        }

        /// <summary>
        /// Converts the specified internal value to the display.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="displayIndexName">The display index string.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The converted double</returns>
        public double ConvertToDisplay(double value, string displayIndexName, ConversionType conversionType)
        {
            // Match throws or gives an index that CheckConvertParameters then range-checks.
            int displayIndex = Match(displayIndexName);
            CheckConvertParameters(displayIndex, conversionType);
            if (conversionType == ConversionType.Inverse)
            {
                return value / _factors[displayIndex];
            }

            return value * _factors[displayIndex];
        }

        /// <summary>
        /// Converts the specified values to the display.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="count">The count.</param>
        /// <param name="displayIndexName">Display index as a string.</param>
        /// <param name="conversionType">Conversion type.</param>
        public void ConvertToDisplay(double[] values, int count, string displayIndexName, ConversionType conversionType)
        {
            CheckValuesArray(values);
            CheckArrayCount(count, values);
            int displayIndex = Match(displayIndexName);
            CheckConvertParameters(displayIndex, conversionType);
            double temp = _factors[displayIndex];
            if (conversionType == ConversionType.Inverse)
            {
                temp = 1 / temp;
            }

            for (int i = 0; i < count; i++)
            {
                values[i] *= temp;
            }
        }

        /// <summary>
        /// Converts from display.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="displayIndex">The display index.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The converted value.</returns>
        public double ConvertFromDisplay(double value, int displayIndex, ConversionType conversionType)
        {
            CheckConvertParameters(displayIndex, conversionType);
            if (conversionType == ConversionType.Inverse)
            {
                return value * _factors[displayIndex];
            }

            // This undoes ConvertToDisplay, for example 2000 with factor 1000 gives 2 again.
            return value / _factors[displayIndex];
        }

        /// <summary>
        /// Converts the specified values from display.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="count">The count.</param>
        /// <param name="displayIndex">The display index.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        public void ConvertFromDisplay(double[] values, int count, int displayIndex, ConversionType conversionType)
        {
            CheckValuesArray(values);
            CheckArrayCount(count, values);
            CheckConvertParameters(displayIndex, conversionType);
            double temp = _factors[displayIndex];
            if (conversionType == ConversionType.Inverse)
            {
                temp = 1 / temp;
            }

            for (int i = 0; i < count; i++)
            {
                // Dividing by the reciprocal under Inverse equals multiplying by the factor, which
                // matches the single-value version.
                values[i] /= temp;
            }
        }

        /// <summary>
        /// Converts the specified value from display.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="displayIndexName">Display index as a string.</param>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The converted double.</returns>
        public double ConvertFromDisplay(double value, string displayIndexName, ConversionType conversionType)
        {
            int displayIndex = Match(displayIndexName);
            CheckConvertParameters(displayIndex, conversionType);
            if (conversionType == ConversionType.Inverse)
            {
                return value * _factors[displayIndex];
            }

            return value / _factors[displayIndex];
        }

        /// <summary>
        /// Converts the specified values from the display.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="count">The count.</param>
        /// <param name="displayIndexName">Display index as a string.</param>
        /// <param name="conversionType">Conversion type.</param>
        public void ConvertFromDisplay(double[] values, int count, string displayIndexName, ConversionType conversionType)
        {
            CheckValuesArray(values);
            CheckArrayCount(count, values);
            int displayIndex = Match(displayIndexName);
            CheckConvertParameters(displayIndex, conversionType);
            double temp = _factors[displayIndex];
            if (conversionType == ConversionType.Inverse)
            {
                temp = 1 / temp;
            }

            for (int i = 0; i < count; i++)
            {
                values[i] /= temp;
            }
        }

        /// <summary>
        /// Gets or sets the default value index.
        /// </summary>
        /// <value>The default value index.</value>
        public int DefaultValueIndex { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>The cloned converter.</returns>
        public object Clone()
        {
            String[] valueNames = GetValueNames();
            // The clone gets its own copy of the factor array. DefaultValueIndex is not carried over.
            return new FactorConverter(Name, Descriptions, valueNames, _factors == null ? null : (double[])_factors.Clone());
        }

        /// <summary>
        /// Creates a new invalid factor exception.
        /// </summary>
        /// <param name="paramName">The parameter name.</param>
        /// <param name="value">The invalid parameter value.</param>
        /// <returns>The created exception</returns>
        private static NotImplementedException NewInvalidFactorException(string paramName, double value)
        {
            // Throws rather than returning, so the declared return type never comes into play.
            throw new ArgumentOutOfRangeException(paramName, value, string.Format(VariablesResources.VariableFailure, "The factor cannot be set to 0."));
        }

        /// <summary>
        /// Creates a new invalid conversion type exception.
        /// </summary>
        /// <param name="conversionType">Type of the conversion.</param>
        /// <returns>The created exception</returns>
        private static ArgumentOutOfRangeException NewInvalidConversionTypeException(ConversionType conversionType)
        {
            throw new ArgumentOutOfRangeException("conversionType", conversionType, string.Format(VariablesResources.VariableFailure, "Invalid conversion type."));
        }

        /// <summary>
        /// Gets a <see cref="string"/> representation of the converter.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        [Localizable(false)]
        public override string ToString()
        {
            var temp = new StringBuilder();
            // Gives an empty string when no factors have been set.
            for (int i = 0; _factors != null && i < _factors.Length; i++)
            {
                temp.Append("Factor[");
                temp.Append(i.ToString(CultureInfo.CurrentCulture));
                temp.Append("]=");
                temp.Append(_factors[i].ToString(CultureInfo.CurrentCulture));
                if (i < _factors.Length - 1) { temp.Append(","); }
            }
            return temp.ToString();
        }
    }
}
