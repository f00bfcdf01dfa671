/*
 * Extends the range-checked numeric property with a list of extra values that are accepted even
 * outside MinValue and MaxValue. These are validated by the inclusion range attribute through the
 * Inclusions property. Every mutator revalidates and then raises a change notification for
 * Inclusions, and the range text lists the extra values.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PrismUtility;
using CalroVex.ThermalResources.Properties;
using CalroVex.VelroLio.Properties;
using CalroVex.VelroLio.SupportClasses.Validators;
namespace CalroVex.VelroLio.SupportClasses.Validators {
    public class ValidatablePropertyInclusions : ValidatableProperty, IValidatablePropertyInclusions {
        private List<double> _inclusions = new();
        /// <summary>
        /// The list passed in is stored by reference, so changes the caller makes to it later
        /// bypass revalidation. It must not be null, because Inclusions copies it.
        /// </summary>
        public ValidatablePropertyInclusions(double min, double max, List<double> inclusions, double startingValue, int precision = -1) : base(min, max, startingValue, precision) {
            _inclusions = inclusions;
        }
        public List<double> Inclusions {
            get {
                // A copy is returned, so edits must go through the methods below to reach the
                // validator and trigger revalidation.
                return new List<double>(_inclusions);
            }
        }
        public void AddInclusion(double value) {
            _inclusions.Add(value);
            ReValidate();
            RaisePropertyChanged("Inclusions");
        }
        public void RemoveInclusion(double value) {
            // List.Remove drops only the first equal entry, so a value that was added twice stays
            // included once.
            _inclusions.Remove(value);
            ReValidate();
            RaisePropertyChanged("Inclusions");
        }
        public void ClearInclusions() {
            _inclusions.Clear();
            ReValidate();
            RaisePropertyChanged("Inclusions");
        }
        public void SetInclusions(List<double> values) {
            _inclusions = values;
            ReValidate();
            RaisePropertyChanged("Inclusions");
        }
        public override string ValidRangeText {
            get {
                if(Inclusions.Count == 0) {
                    return base.ValidRangeText;
                }
                StringBuilder sb = new StringBuilder();
                foreach(var inclusion in Inclusions) {
                    sb.Append(inclusion.ToString() + ", ");
                }
                sb.Remove(sb.Length - 2, 2);
                return string.Format(CommonStrings.RangeErrorInclusion, MinValue.ToString(), MaxValue.ToString(), sb.ToString());
            }
        }
        /// <summary>
        /// A null variable constant selects plain double parsing, and the validator reads
        /// Inclusions by name, receiving a copy.
        /// </summary>
        [DynamicRangeInclusionValidator("MinValue", "MaxValue", "Inclusions", null)]
        public override string Value {
            get {
                if(!FormatValue) {
                    return _lastInput;
                }
                if(_precision == -1) {
                    return _value.ToString();
                } else {
                    int newPrecision = _precision;
                    newPrecision = Math.Max(newPrecision, 0);
                    var truncatedValue = _value;
                    // Unlike the base getter, the value is first rounded with TruncateToPrecision
                    // before fixed-point formatting, so 0.125 at precision 2 shows as "0.12".
                    if(_precision >= 0) {
                        truncatedValue = TruncateToPrecision(_value, _precision);
                    }
                    var format = "f" + newPrecision.ToString(CultureInfo.InvariantCulture);
                    return truncatedValue.ToString(format, CultureInfo.CurrentCulture);
                }
            }
            set {
                _lastInput = value;
                if(double.TryParse(Precision == -1 ? value : TruncateStringValue(value, Precision), out double newValue)) {
                    SetProperty(ref _value, newValue);
                    return;
                } else {
                    ErrorsContainer.SetErrors("Value", new List<string> { Resources.InvalidCharInput });
                }
                RaisePropertyChanged("Value");
            }
        }
        // IDeepCopyable
        public override object Clone() {
            var cloneObject = new ValidatablePropertyInclusions(MinValue, MaxValue, Inclusions, DoubleValue, Precision);
            cloneObject.CopyFrom(this);
            return cloneObject;
        }
        public override void CopyFrom(object o) {
            CheckParameter.ForNull(o, @"o");
            var newObject = o as ValidatablePropertyInclusions;
            CheckParameter.ForAsFailure(newObject, @"Model handed in not of type ValidatablePropertyInclusions");
            Precision = newObject.Precision;
            MinValue = newObject.MinValue;
            MaxValue = newObject.MaxValue;
            // The value is set before SetInclusions so that the revalidation it triggers sees the
            // copied value. The list comes from the source's Inclusions getter as a fresh copy, so
            // the two objects share no list.
            _value = newObject.DoubleValue;
            SetInclusions(newObject.Inclusions);
        }
    }
}
