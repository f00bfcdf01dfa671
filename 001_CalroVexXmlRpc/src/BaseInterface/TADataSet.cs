/*
 * Holds one typed instrument data item, which is a value with units, precision, min and max, and
 * turns it into display text and range checks. Assigning value compares the old and new value for
 * double, float, int, string and bool, sets Modified, and raises ValueChanged only when the value
 * really changed. The static ToString overloads do the number formatting: special instrument
 * doubles become resource strings first, then a "significant.decimals" precision picks fixed or
 * exponential form. UpdateDataSetObject rebuilds the range tooltip through SetDataRangeTooltip
 * before it sets ErrorPrompt, so the tooltip text it embeds is current. Type tests for the
 * subclasses TAStringSet, TABoolSet, TAIntSet and TADoubleSet steer the tooltip, validation and
 * display paths.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml.Serialization;

namespace CalroVex.XmlRpc.BaseInterface
{
    [Serializable]
    public class TADataSet<T> where T : IComparable<T>
    {
        /// <summary>
        /// Doubles exactly equal to any of these four values are not shown as numbers;
        /// GetSpecialInstrumentValueString maps them to the Infinity, NaN or DNE resource strings.
        /// </summary>
        private const double InstrumentInfinity = 1e+307;
        private const double InstrumentDoesNotExist = 1.01e+307;
        private const double InstrumentNaN = 1.02e+307;
        private const double InstrumentInfinity2 = 1.03e+307;

        /// <summary>
        /// Set by UpdateDataSetObject and the OrgTooltip setter, and kept apart from tooltipText,
        /// which is rebuilt from the range.
        /// </summary>
        private string orgTooltip = "";
        private string description0;
        private string setType0;
        private string precision0;
        private string units0;
        private T min0;
        private T max0;
        private T value0;
        /// <summary>
        /// Empty means not yet built, so the TooltipText getter and the three-argument constructor
        /// call SetDataRangeTooltip to fill it. It can stay empty, for example for a bool set
        /// without units, and then every read rebuilds it.
        /// </summary>
        private string tooltipText = "";
        private object tag;
        #region other requirements

        /// <summary>
        /// An empty string means the last validation passed or was skipped.
        /// </summary>
        private string errorPrompt = "";
        [Localizable(false)]
        public string Name { get; set; }

        [XmlIgnore]
        public object Tag
        {
            get
            {
                return tag;
            }
            set
            {
                tag = value;
            }
        }

        [XmlIgnore]
        public string ValueText
        {
            // Uses an as-cast, so a GetDataSetValue override that returns a non-string gives null
            // here.
            get { return GetDataSetValue() as string; }
        }
        [XmlIgnore]
        public string ValueF
        {
            // Formats through the private ToString(T), which applies this set's precision field.
            get { return ToString(value); }
        }

        [XmlIgnore]
        public string OrgTooltip
        {
            get { return orgTooltip; }
            set { orgTooltip = value; }
        }
        [XmlIgnore]
        public string TooltipText
        {
            get
            {
                if (string.IsNullOrEmpty(tooltipText))
                    SetDataRangeTooltip();
                return tooltipText;
            }
            set
            {
                tooltipText = value;
            }
        }
        [XmlIgnore]
        public string ErrorPrompt
        {
            get { return errorPrompt; }
            set { errorPrompt = value; }
        }
        /// <summary>
        /// This setting does not involve the setting Data to the instrument.
        /// It provides  to show or hide a specified data item to the client. 
        /// </summary>
        [XmlIgnore]
        public bool Visible { get; set; }
        /// <summary>
        /// This setting does not involve the setting Data to the instrument.
        /// It only tells a client that its data item has the read only attribute.
        /// It is the client's responsibility to obey the read only attribute of its data item. 
        /// </summary>
        [XmlIgnore]
        public bool ReadOnly { get; set; }
        /// <summary>
        /// A data item with the Modified attribute turned on indicates that user has explicitly changed the value of this data item.
        /// It is the client's job to decide whether setting the value of a data item to the instrument should be based on the 
        /// data item's Modified attribute. 
        /// </summary>
        [XmlIgnore]
        public bool Modified { get; set; }

        #endregion

        public string description
        {
            get { return description0; }
            set { description0 = value; }
        }

        [XmlIgnore]
        public string setType
        {
            get { return setType0; }
            set { setType0 = value; }
        }

        public string precision
        {
            get { return precision0; }
            set { precision0 = value; }
        }

        public string units
        {
            get { return units0; }
            set { units0 = value; }
        }

        public T min
        {
            get { return min0; }
            set { min0 = value; }
        }

        public T max
        {
            get { return max0; }
            set { max0 = value; }
        }

        // we can not turn the following into a short hand get set properties
        public T value
        {
            get { return value0; }
            set
            {
                // Each assignment clears Modified first, so afterwards it only says whether this
                // assignment changed the value; assigning an equal value leaves it false even if
                // it was true before.
                Modified = false;
                // The first assignment to a null value is stored but raises no event. For types
                // other than double, float, int, string or bool, Modified stays false and the new
                // value is dropped unless the old value was null.
                if (this.value == null)
                {
                    value0 = value;
                }
                else
                {
                    if (value is double)
                        Modified = !((double)(object)value).Equals((double)(object)value0);
                    else if (value is float)
                        Modified = !((float)(object)value).Equals((float)(object)value0);
                    else if (value is int)
                        Modified = (int)(object)value != (int)(object)value0;
                    else if (value is string)
                        Modified = (value as string) != (value0 as string);
                    else if (value is bool)
                        Modified = (bool)(object)value != (bool)(object)value0;
                }
                if (Modified)
                {
                    // The event args are built before value0 is overwritten, so OldValue holds the
                    // previous value; for example, 3 then 5 gives OldValue 3 and NewValue 5.
                    var e = new DataSetValueChangedEventArgs(changTypes.Modified, value0, value, this);
                    value0 = value;
                    // Handlers run after value0 already holds the new value, so reading value
                    // inside a handler gives NewValue.
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, e);
                    }
                }
            }
        }

        public delegate void DataSetValueChangedHandler(object sender, DataSetValueChangedEventArgs e);
        public event DataSetValueChangedHandler ValueChanged;

        /// <summary>
        /// Copies value, units, precision, Modified, Visible, min and max; description, Name, the
        /// tooltips and the error prompt keep their defaults.
        /// </summary>
        public TADataSet(TADataSet<T> source)
        {
            setType0 = typeof(T).Name;
            value = source.value;
            units = source.units;
            precision = source.precision;
            // Copied after value is assigned because the value setter changes Modified, so the
            // source's flag wins.
            Modified = source.Modified;
            Visible = source.Visible;
            min = source.min;
            max = source.max;
        }

        /// <summary>
        /// Same as the copy constructor, but with the given value in place of the source's.
        /// </summary>
        public TADataSet(TADataSet<T> source, T value)
        {
            setType0 = typeof(T).Name;
            this.value = value;
            units = source.units;
            precision = source.precision;
            Modified = source.Modified;
            Visible = source.Visible;
            min = source.min;
            max = source.max;
        }


        public TADataSet()
        {
            setType0 = typeof(T).Name;
        }

        /// <summary>
        /// No units, precision or range are set, so min and max stay default(T).
        /// </summary>
        public TADataSet(T value)
        {
            setType0 = typeof(T).Name;
            this.value = value;

        }


        /// <summary>
        /// Fills min and max with the full range of the numeric type, or with false and true for
        /// bool. For string they are the texts "2" and "256", which UpdateDataSetObject reads as
        /// allowed character counts. Any other T throws NotImplementedException.
        /// </summary>
        public TADataSet(T value, string sUnits, string precision)
        {
            setType0 = typeof(T).Name;
            this.value = value;
            units = sUnits;
            this.precision = precision;
            if (typeof(T) == typeof(int))
            {
                min = (T)(object)int.MinValue;
                max = (T)(object)int.MaxValue;
            }
            else if (typeof(T) == typeof(double))
            {
                min = (T)(object)double.MinValue;
                max = (T)(object)double.MaxValue;
            }
            else if (typeof(T) == typeof(float))
            {
                min = (T)(object)float.MinValue;
                max = (T)(object)float.MaxValue;
            }
            else if (typeof(T) == typeof(string))
            {
                min = (T)(object)"2";
                max = (T)(object)"256";
            }
            else if (typeof(T) == typeof(bool))
            {
                min = (T)(object)false;
                max = (T)(object)true;
            }
            else
                throw new NotImplementedException(Properties.Resources.TADataSet_TADataSet_The_specified_data_type_has_not_been_implemented);
            Modified = false;
            Visible = true;
            // tooltipText is still empty at this point, so the range tooltip is always built here.
            if (string.IsNullOrEmpty(tooltipText))
                SetDataRangeTooltip();
        }

        #region Functions

        /// <summary>
        /// Stores the given tooltip and rebuilds the range tooltip, then sets ErrorPrompt to empty
        /// when validate is false or the value passes.
        /// </summary>
        public void UpdateDataSetObject(bool validate, string orgTooltipIn)
        {
            orgTooltip = orgTooltipIn;
            SetDataRangeTooltip();
            if (!validate)
                errorPrompt = "";
            else if (this is TAStringSet)
            {
                TAStringSet stringSet = this as TAStringSet;
                // A string set whose min and max are both 0 has no length limit and never gets an
                // error.
                if (stringSet != null && (Convert.ToInt32(stringSet.max) == Convert.ToInt32(stringSet.min) && Convert.ToInt32(stringSet.min) == 0))
                    errorPrompt = "";
                else
                    errorPrompt = stringSet != null && ((Convert.ToInt32(stringSet.max) >= stringSet.value.Length &&
                             stringSet.value.Length >= Convert.ToInt32(stringSet.min)) || tooltipText == "") ? "" : string.Format(CultureInfo.CurrentCulture, Properties.Resources.TADataSet_UpdateDataSetObject_Number_of_characters_in_string_is_out_of_the_range___0____, tooltipText);
            }
            else
            {
                int dummy;
                double dummy1;
                var me = this as TAIntSet;
                var doubleSet = this as TADoubleSet;
                if (doubleSet != null && me != null && ((this is TAIntSet &&
                                                         !int.TryParse(me.value.ToString(CultureInfo.InvariantCulture), out dummy)) ||
                    (this is TADoubleSet &&
                     !double.TryParse(doubleSet.value.ToString(CultureInfo.InvariantCulture), out dummy1))))
                    errorPrompt = Properties.Resources.IncorrectDataFormat;
                else
                    errorPrompt = (max.CompareTo(value) < 0 || value.CompareTo(min) < 0) ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.ValueOutOfRange, ToString(value, precision), tooltipText) : "";

            }
        }

        /// <summary>
        /// Builds tooltipText from the current min, max, precision and units, so call it again
        /// after any of them change; numeric sets get "min - max units", and for int sets the
        /// bounds skip precision, so the constructor's range reads "-2147483648 - 2147483647"
        /// followed by the units.
        /// </summary>
        void SetDataRangeTooltip()
        {
            tooltipText = "";
            if (this is TAStringSet)
            {
                // Forces precision to "10.0" on the set itself, so string bounds format as whole
                // numbers: min "2" and max "256" are parsed as doubles and printed with F0 as "2 -
                // 256" followed by the units.
                precision = "10.0";
                // Equal bounds, such as both "0", leave the tooltip empty.
                if (min.ToString() != max.ToString())
                    tooltipText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", ToString(min, precision),
                        ToString(max, precision), units);
            }
            else if (this is TABoolSet)
            {
                if (!string.IsNullOrEmpty(units))
                    tooltipText = units;
            }
            else
                tooltipText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", ToString(min, precision), ToString(max, precision), units);
        }

        /// <summary>
        /// The base returns false; subclasses override it.
        /// </summary>
        public virtual bool IsDataValid()
        {
            return false;
        }
        /// <summary>
        /// These checks match an ordinal substring of the runtime type name, not the type itself,
        /// so a subclass with an unrelated name does not match.
        /// </summary>
        public bool IsListSet()
        {
            return GetType().Name.IndexOf("TAListSet", StringComparison.Ordinal) >= 0;
        }
        public bool IsBoolSet()
        {
            return GetType().Name.IndexOf("TABoolSet", StringComparison.Ordinal) >= 0;
        }
        public bool IsDoubleSet()
        {
            return GetType().Name.IndexOf("TADoubleSet", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Also true for TAListSet and for any type whose name contains "TAList".
        /// </summary>
        public bool IsList()
        {
            return GetType().Name.IndexOf("TAList", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Special values come first, and int sets always return there. Otherwise precision "9.3"
        /// means 9 significant digits and 3 decimals, and "8" means 8 and 0, before ToString(T,
        /// int, int) is called.
        /// </summary>
        private string ToString(T valueIn)
        {
            var s = GetSpecialInstrumentValueString(valueIn);
            if (s != null)
            {
                return s;
            }
            // Non-double types, or doubles without a precision, use plain ToString; a null value
            // gives null.
            if (string.IsNullOrEmpty(precision) || typeof(T) != typeof(double))
                return valueIn == null ? null : valueIn.ToString();
            // A precision ending in f is not parsed; the raw value is shown with a "???" prefix.
            if (precision.EndsWith("f"))
                return "??? " + valueIn;
            var point = precision.IndexOf(".", StringComparison.Ordinal);
            var significant = Convert.ToInt32(point >= 0
                                                  ? precision.Substring(0, point)
                                                  : precision, CultureInfo.CurrentCulture);
            var decimalPoint = Convert.ToInt32(point >= 0 ? precision.Substring(point + 1) : "0", CultureInfo.CurrentCulture);
            return ToString(valueIn, significant, decimalPoint);
        }

        /// <summary>
        /// Static variant for callers that pass an explicit format; an empty format falls back to
        /// "9.3".
        /// </summary>
        public static string ToString(T valueIn, string fmt)
        {
            var s = GetSpecialInstrumentValueString(valueIn);
            if (s != null)
            {
                return s;
            }
            if (string.IsNullOrEmpty(fmt))
                fmt = "9.3";
            // A width alone, such as "8", gives that many significant digits and 0 decimals, as
            // ToString(T) does. Any other format without a dot is marked "??? " and shown with 10
            // significant digits.
            int width;
            if (int.TryParse(fmt, NumberStyles.None, CultureInfo.CurrentCulture, out width))
                return ToString(valueIn, width, 0);
            if (fmt.EndsWith("f") || fmt.IndexOf('.') < 0)
                return "??? " + ToString(valueIn, 10, 0);
            var significant = 0;
            var decimalPoint = 0;
            var point = fmt.IndexOf('.');
            // A leading dot, as in ".3", leaves both counts at 0.
            if (point > 0)
            {
                significant = Convert.ToInt32(fmt.Substring(0, point), CultureInfo.CurrentCulture);
                decimalPoint = Convert.ToInt32(fmt.Substring(point + 1), CultureInfo.CurrentCulture);
            }
            return ToString(valueIn, significant, decimalPoint);
        }

        /// <summary>
        /// Returns null when the value should be formatted normally. The double comparison is
        /// exact, so a value merely close to a marker prints as a number. For int it always returns
        /// the plain culture text, which makes every formatting overload skip precision for ints.
        /// </summary>
        private static string GetSpecialInstrumentValueString(T valueIn)
        {
            string s = null;
            if (typeof(T) == typeof(double))
            {
                var d = Convert.ToDouble(valueIn);
                if (d.Equals(InstrumentInfinity) || d.Equals(InstrumentInfinity2))
                {
                    s = Properties.Resources.Infinity;
                }
                else if (d.Equals(InstrumentNaN))
                {
                    // "NaN";
                    s = Properties.Resources.NaN;
                }
                else if (d.Equals(InstrumentDoesNotExist))
                {
                    // "DNE";
                    s = Properties.Resources.DNE;
                }
            }
            else if (typeof(T) == typeof(int))
            {
                s = Convert.ToString(valueIn);
            }
            return s;
        }

        public virtual object GetDataSetValue()
        {
            string s;
            if (IsBoolSet())
            {
                // Bool units in the form "On:Off" supply the texts for true and false; without a
                // colon the words true and false are used, and the units are not appended.
                var tmp = (!string.IsNullOrEmpty(units0) && units0.IndexOf(':') >= 0) ? units0.Split(':') : new[] { "true", "false" };
                s = ((bool)(object)value0) ? tmp[0] : tmp[1];
            }
            else if (IsDoubleSet())
            {
                s = GetSpecialInstrumentValueString(value);
                if (s == null)
                {
                    // Writes the default "9.3" into the precision field, so later formatting and
                    // tooltips use it too.
                    if (string.IsNullOrEmpty(precision))
                        precision = "9.3";
                    int significant;
                    var decimalPoint = 0;
                    var point = precision.IndexOf('.');
                    if (point > 0)
                    {
                        significant = Convert.ToInt32(precision.Substring(0, point), CultureInfo.CurrentCulture);
                        decimalPoint = Convert.ToInt32(precision.Substring(point + 1), CultureInfo.CurrentCulture);
                    }
                    else
                        significant = Convert.ToInt32(precision, CultureInfo.CurrentCulture);
                    // For example, 1.5 with "9.3" and units "V": the limit is 999999.999, so F3
                    // gives "1.500", and the result is "1.500 V".
                    s = ToString(value, significant, decimalPoint).Trim() + " " + units0;
                }
            }
            else
                s = value0.ToString().Trim() + " " + units0;

            // Collapses doubled spaces and trims, so an empty units string leaves no trailing
            // space.
            s = s.Replace("  ", " ");
            s = s.Trim();
            return s;
        }

        /// <summary>
        /// Core number formatting; maxValue is the largest number with the given significant
        /// digits, of which decimalPoint fall after the point, so 3 and 1 give 99.9.
        /// </summary>
        public static string ToString(T valueIn, int significant, int decimalPoint)
        {
            var specialString = GetSpecialInstrumentValueString(valueIn);
            if (specialString != null)
            {
                return specialString;
            }
            // Converts with the current culture, so a string T is parsed as a number using that
            // culture's separators.
            var val = Convert.ToDouble(valueIn, CultureInfo.CurrentCulture);
            var maxValue = (Math.Pow(10, significant) - 1) * Math.Pow(10, -decimalPoint);
            var formatString = "";
            if (decimalPoint < 0)
            {
                // A negative decimalPoint rounds to tens, hundreds and so on: -2 gives scale 0.01,
                // so 1234 becomes 1200, which is then printed with g format.
                var scale = Math.Pow(10, decimalPoint);
                val = Math.Round(val * scale) / scale;
            }
            if (decimalPoint < 0 || typeof(T) == typeof(int) || typeof(T) == typeof(long) || typeof(T) == typeof(short))
                formatString = string.Format(CultureInfo.CurrentCulture, "{{0:g{0}}}", significant);
            else
            {
                // Values beyond plus or minus maxValue switch to exponential form with
                // significant-1 decimals: 123.4 with 3 and 1 gives "1.23e+002", while 12.34 stays
                // fixed as "12.3".
                formatString = (val > maxValue || val < -maxValue
                                    ? string.Format(CultureInfo.CurrentCulture, "{{0:e{0}}}",
                                                    significant > 0 ? significant - 1 : significant)
                                    : string.Format(CultureInfo.CurrentCulture, "{{0:F{0}}}", decimalPoint));
            }
            return string.Format(CultureInfo.CurrentCulture, formatString, val);
        }

        #endregion Functions
        /// <summary>
        /// Passed to ValueChanged handlers with the old value, the new value and the set that
        /// raised the event.
        /// </summary>
        public class DataSetValueChangedEventArgs : EventArgs
        {
            public TADataSet<T> DataSet;
            public changTypes Triggered { get; set; }
            public T OldValue { get; set; }
            public T NewValue { get; set; }
            public DataSetValueChangedEventArgs(changTypes type, T oldValue, T newValue, TADataSet<T> dataset)
            {
                Triggered = type;
                OldValue = oldValue;
                NewValue = newValue;
                DataSet = dataset;
            }
        }
    }
}
