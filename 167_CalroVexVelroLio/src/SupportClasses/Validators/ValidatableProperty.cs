/*
 * Holds a numeric setting as a double and exposes it to bindings as text, validated by a range
 * attribute against its own MinValue and MaxValue. Text written to Value is kept as the last
 * input, cut to Precision decimals when a precision is set, and parsed into the double. Reading
 * Value either formats the double or, while FormatValue is off, returns the last input unchanged.
 * Changing either bound re-runs validation, so the current value is rechecked against the new
 * range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PrismUtility;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.Properties;

namespace CalroVex.VelroLio.SupportClasses.Validators {
    public class ValidatableProperty : ValidatableNotificationObject, IValidatableProperty {
        protected double _value;
        protected double _maxValue;
        protected double _minValue;
        protected int _precision;
        /// <summary>
        /// Raw text most recently assigned to Value, returned unchanged while FormatValue is false.
        /// </summary>
        protected string _lastInput = "";
        private bool _formatValue = true;
        public ValidatableProperty(double min, double max, double startingValue, int precision = -1) {
            Precision = precision;
            _minValue = min;
            _maxValue = max;
            _value = startingValue;
            _lastInput = Value;
        }
        public ValidatableProperty() {
            Precision = -1;
            _minValue = 0;
            _maxValue = 0;
            _value = 0;
            _lastInput = Value;
        }
        /// <summary>
        /// With null as the third argument, this resolves to the validator overload that takes a
        /// variable constant, so the text is parsed as a plain double with no unit conversion.
        /// </summary>
        [DynamicRangeVariableValidator("MinValue", "MaxValue", null, ErrorMessageResourceName = "RangeErrorUnits")]
        public virtual string Value {
            get {
                if(!FormatValue) {
                    return _lastInput;
                }
                // Precision -1 means default double formatting. Any other precision uses
                // fixed-point format, so 3.14159 with precision 2 reads as "3.14".
                if(_precision == -1) {
                    return _value.ToString();
                } else {
                    int newPrecision = _precision;
                    newPrecision = Math.Max(newPrecision, 0); // Never go negative
                    var truncatedValue = _value;
                    if(newPrecision < 0) {
                        truncatedValue = TruncateToPrecision(_value, _precision);
                    }
                    var format = "f" + newPrecision.ToString(CultureInfo.InvariantCulture);
                    return truncatedValue.ToString(format, CultureInfo.CurrentCulture);
                }
            }
            set {
                _lastInput = value;
                // With a precision set, extra decimals are cut from the text before parsing, so
                // "1.2345" at precision 2 stores 1.23. On failure the double keeps its old value,
                // but the raw text is still remembered and an invalid-character error is placed on
                // Value.
                if(double.TryParse(Precision == -1 ? value : TruncateStringValue(value, Precision), out double newValue)) {
                    SetProperty(ref _value, newValue);
                    return;
                } else {
                    ErrorsContainer.SetErrors("Value", new List<string> { Resources.InvalidCharInput });
                }
                RaisePropertyChanged("Value");
            }
        }
        protected static double TruncateToPrecision(double value, int precision) {
            // Adding this to reduce floating point errors
            double pow = Math.Pow(10, precision);
            // The 0.49999 offset rounds to nearest but sends an exact half down: 1.236 at
            // precision 2 gives 1.24, while 0.125 gives 0.12.
            return Math.Floor((value * pow) + 0.49999) / pow;
        }
        protected string TruncateStringValue(string value, int numberOfDecimal) {
            // Only '.' is treated as a delimiter to deduplicate, so "1.2.345" becomes "1.2345";
            // the decimal cut below uses the current culture's separator.
            string result = value;
            bool hasDelim = false;
            int removed = 0;
            string original = result;
            // Remove all but first delimiter
            for(int i = 0; i < original.Length; i++) {
                // Indexes come from the original string, so they are shifted back by the number
                // of dots already removed from result.
                if(original[i] == '.') {
                    if(hasDelim) {
                        result = result.Remove(i - removed, 1);
                        removed++;
                    }
                    hasDelim = true;
                }
            }
            // Check for number of characters after the delimiter
            int delimLocation = result.IndexOf(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
            // The cut happens only when the separator comes after the first character, so ".12345"
            // is left whole, while "1.2345" at 2 decimals becomes "1.23".
            if(delimLocation > 0 && result.Length - (delimLocation + 1) > numberOfDecimal) {
                result = result.Remove(delimLocation + 1 + numberOfDecimal);
            }
            return result;
        }
        public virtual double DoubleValue {
            get {
                return _value;
            }
            set {
                // Setting DoubleValue skips text parsing, _lastInput and revalidation, and raises
                // change notifications for both the number and its text.
                if(_value.Equals(value)) {
                    return;
                }
                _value = value;
                RaisePropertyChanged("DoubleValue");
                RaisePropertyChanged("Value");
            }
        }
        public double MaxValue {
            get {
                return _maxValue;
            }
            // Each bound setter revalidates after a real change, so moving a bound immediately
            // updates the errors for the current value.
            set {
                if(MaxValue.Equals(value)) {
                    return;
                }
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
                ReValidate();
            }
        }
        public double MinValue {
            get {
                return _minValue;
            }
            set {
                if(MinValue.Equals(value)) {
                    return;
                }
                _minValue = value;
                RaisePropertyChanged("MinValue");
                ReValidate();
            }
        }
        public bool FormatValue {
            get {
                return _formatValue;
            }
            set {
                if(_formatValue == value) {
                    return;
                }
                // Switching off snapshots the formatted text while formatting is still on, so the
                // raw view starts from what was shown. Switching on refreshes _lastInput to the
                // formatted value.
                if(!value) {
                    _lastInput = Value;
                }
                _formatValue = value;
                RaisePropertyChanged("FormatValue");
                RaisePropertyChanged("Value");
                if(_formatValue) {
                    _lastInput = Value;
                }
            }
        }
        public void ReValidate() {
            ValidateProperties();
        }
        public int Precision {
            get {
                return _precision;
            }
            set {
                _precision = value;
                RaisePropertyChanged("Precision");
            }
        }
        public virtual string ValidRangeText {
            get {
                return string.Format(CommonStrings.RangeError, MinValue.ToString(), MaxValue.ToString());
            }
        }
        public virtual object Clone() {
            // The constructor already takes every value; CopyFrom then revalidates and raises
            // notifications on the new instance.
            var cloneObject = new ValidatableProperty(MinValue, MaxValue, DoubleValue, Precision);
            cloneObject.CopyFrom(this);
            return cloneObject;
        }
        public virtual void CopyFrom(object o) {
            CheckParameter.ForNull(o, @"o");
            var newObject = o as ValidatableProperty;
            CheckParameter.ForAsFailure(newObject, @"Model handed in not of type ValidatableProperty");
            Precision = newObject.Precision;
            MinValue = newObject.MinValue;
            MaxValue = newObject.MaxValue;
            // The number is assigned directly, so no parsing or truncation applies; validation
            // then runs with the copied bounds and value.
            _value = newObject.DoubleValue;
            ReValidate();
            RaisePropertyChanged("DoubleValue");
            RaisePropertyChanged("Value");
        }
        public virtual void Dispose() {
        }
    }
}
