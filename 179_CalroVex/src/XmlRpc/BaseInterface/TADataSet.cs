/*
 * Holds one typed value together with its limits, units and a precision text, and turns it into
 * display strings and validation messages. TADataSet<T> stores value, min and max, and raises
 * ValueChanged when a newly assigned value differs from the stored one. Its subclasses for double,
 * int, string and bool supply IsDataValid range checks and a Dispose that releases a Windows Forms
 * control kept in Tag. UpdateDataSetObject first rebuilds the range tooltip and then, when asked
 * to validate, fills ErrorPrompt using that tooltip. The static ToString overloads split a
 * precision text such as "9.3" into a width and a decimal count, show sentinel doubles as resource
 * text, and choose g, e or F formatting. The remaining classes carry plain data: log results,
 * paired double arrays, directory entries, and login request and reply structures.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Xml.Serialization;
using CalroVex.XmlRpc.Properties;

namespace CalroVex.XmlRpc.BaseInterface
{
    #region CalroVex
    /// <summary>
    /// Definition of Type to Instrument + OS + library interchange data
    /// </summary>
    /// <typeparam name="T">Type of all sorts of integer, float, double, string and boolean</typeparam>
    [Serializable]
    public class TADataSet<T> where T : IComparable<T>
    {
        #region "Variable definitions and declarations"

        /// <summary>
        /// A double equal to one of these exact values is shown as resource text instead of a
        /// number; see GetSpecialInstrumentValueString. The test is exact equality, so a computed
        /// value that is only near a sentinel is formatted as an ordinary number.
        /// </summary>
        private const double InstrumentInfinity = 1.0E+307;	// !POS_INFINITY
	    private const double InstrumentDoesNotExist = 1.01E+307;	// !DNE
	    private const double InstrumentNaN = 1.02E+307;				// !NAN
	    private const double InstrumentInfinity2 = 1.03E+307;		// infinity2

        /// <summary>
        /// Backing fields for the public properties. Every constructor of this class sets setType0
        /// to the simple name of T, such as "Double" or "String".
        /// </summary>
        private string description0;
        private string setType0;
        private string precision0;
        private string units0;
        private T min0;
        private T max0;
        private T value0;
        /// <summary>
        /// Dispose in the subclasses disposes this object when it is a Windows Forms Control and
        /// then clears it.
        /// </summary>
        private object tag;
        #endregion

        /// <summary>
        /// Decides by a substring of the runtime type name rather than by a type test, so any class
        /// whose name contains "TAListSet" matches.
        /// </summary>
        public Boolean IsListSet()
        {
            return GetType().Name.IndexOf("TAListSet", StringComparison.Ordinal) >= 0;
        }

        #region "Delegates"

        #region DataSetValueChangedEventArgs Class
        /// <summary>
        /// Carries the old and new value for ValueChanged. In this file the value setter is the
        /// only place that creates these args, and it always passes changTypes.Modified.
        /// </summary>
        public class DataSetValueChangedEventArgs : EventArgs
        {
            private changTypes triggered0;
            private T oldValue0;
            private T newValue0;
            public changTypes Triggered
            {
                get { return triggered0; }
                set { triggered0 = value; }
            }
            public T OldValue
            {
                get { return oldValue0; }
                set { oldValue0 = value; }
            }
            public T NewValue
            {
                get { return newValue0; }
                set { newValue0 = value; }
            }

            public DataSetValueChangedEventArgs(changTypes type, T oldValue, T newValue)
            {
                Triggered = type;
                OldValue = oldValue;
                NewValue = newValue;
            }
        }
        #endregion
        /// <summary>
        /// Handlers run synchronously inside the value setter, after the new value has been stored,
        /// so a handler that reads value sees the new value.
        /// </summary>
        public delegate void DataSetValueChangedHandler(object sender, DataSetValueChangedEventArgs e);
        
        public event DataSetValueChangedHandler ValueChanged;

        #endregion

        #region propeties
        private string name0;
        public String Name
        {
            get { return name0; }
            set { name0 = value; }
        }

        /// <summary>
        /// Excluded from XML serialization. A subclass's Dispose disposes this object if it is a
        /// Control.
        /// </summary>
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
        /// <summary>
        /// GetDataSetValue in this class always returns a string, so the cast yields the formatted
        /// text with units; an override that returns another type would make this null.
        /// </summary>
        [XmlIgnore]
        public string ValueText
        {
            get
            {
                return GetDataSetValue() as string;
            }
        }
        /// <summary>
        /// Formats through the private ToString(T), using this instance's precision text and
        /// sentinel handling.
        /// </summary>
        [XmlIgnore]
        public string ValueF
        {
            get
            {
                return ToString(value);
            }
        }

        private String orgTooltip = "";
        [XmlIgnore]
        public string OrgTooltip
        {
            get { return orgTooltip; }
            set { orgTooltip = value; }
        }

        /// <summary>
        /// Built on demand: the getter calls SetDataRangeTooltip while this is empty. A bool set
        /// with no units stays empty, so it is rebuilt on every read.
        /// </summary>
        private string tooltipText = "";
        [XmlIgnore]
        public string TooltipText
        {
            get
            {
                if (string.IsNullOrEmpty(tooltipText))
                    SetDataRangeTooltip();
                return tooltipText; 
            }
            set { tooltipText = value; }
        }

        private string errorPrompt = "";
        [XmlIgnore]
        public string ErrorPrompt
        {
            get
            {
                return errorPrompt; 
            }
            set { errorPrompt = value; }
        }

        private Boolean visible0;
        [XmlIgnore]
        public Boolean Visible
        {
            get { return visible0; }
            set { visible0 = value; }
        }
        private Boolean readOnly0;
        [XmlIgnore]
        public Boolean ReadOnly
        {
            get { return readOnly0; }
            set {readOnly0 = value;}
        }
        private Boolean modified0;
        [XmlIgnore]
        public Boolean Modified
        {
            get { return modified0; }
            set { modified0 = value; }
        }

        /// <summary>
        /// The lower-case properties below, together with Name, are written by XmlSerializer;
        /// setType and the properties marked XmlIgnore are left out.
        /// </summary>
        public String description
        {
            get { return description0; }
            set { description0 = value; }
        }
        [XmlIgnore]
        public String setType
        {
            get { return setType0; }
            set { setType0 = value; }
        }
        public String precision
        {
            get { return precision0; }
            set { precision0 = value; }
        }
        public String units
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
        /// <summary>
        /// Modified is reset on every assignment and becomes true only when the new value differs
        /// from the stored one. Only double, int, string, bool and float values are compared. For
        /// example, with 2.5 stored, assigning 2.5 leaves Modified false and raises no event, while
        /// assigning 3.0 stores it and raises ValueChanged with old 2.5 and new 3.0.
        /// </summary>
        public T value
        {
            get { return value0; }
            set
            {
                Modified = false;
                // For a value-type T this test is never true. For string it is true only while
                // nothing has been stored yet, and the first assignment is then kept silently with
                // no event.
                if (this.value == null)
                {
	                value0 = value;
                }
                else
                {
                    // The runtime type of the incoming value picks the comparison. Doubles and
                    // floats go through object.Equals, which treats NaN as equal to NaN, so
                    // assigning NaN over NaN counts as no change.
                    if (value is double)
                        Modified = !Equals((double)(object)value, (double)(object)value0);
                    else if (value is int)
                        Modified = !((int)(object)value == (int)(object)value0);
                    else if (value is string)
                        Modified = (value as string) != (value0 as string);
                    else if (value is bool)
                        Modified = !((bool)(object)value == (bool)(object)value0);
                    else if (value is float)
                        Modified = !Equals((float)(object)value, (float)(object)value0);

                    if (Modified)
                    {
                        // The args are built before value0 is overwritten so that OldValue keeps
                        // the previous value.
                        DataSetValueChangedEventArgs e = new DataSetValueChangedEventArgs(changTypes.Modified, value0, value);
	                    value0 = value;
                        if (ValueChanged != null)
                        {
                            ValueChanged(this, e);
                        }
                    }
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes new TADataSet Type TADataSet from existing one
        /// </summary>
        /// <param name="source">existing TADataSet</param>
        public TADataSet(TADataSet<T> source)
        {
            // Copies value, units, precision, Modified, Visible and the limits; Name, description,
            // Tag and the tooltips are not copied. Modified is copied after value on purpose,
            // because the value setter on a new object sets its own flag, and this overwrites it
            // with the source's flag. No handler can be attached yet, so no event is seen.
            setType0 = typeof(T).Name;

            value = source.value;
            units = source.units;
            precision = source.precision;
            Modified = source.Modified;
            Visible = source.Visible;
            min = source.min;
            max = source.max;
        }
        /// <summary>
        /// Initializes new TADataset of Type TADataset from existing extending class
        /// </summary>
        /// <param name="source">existing TADataSet</param>
        /// <param name="value">Data Value</param>
        public TADataSet(TADataSet<T> source, T value)
        {
            // Same as the copy constructor, but the given value replaces the source's value.
            // Modified still comes from the source, not from whether the value differs.
            setType0 = typeof(T).Name;

            this.value = value;
            units = source.units;
            precision = source.precision;
            Modified = source.Modified;
            Visible = source.Visible;
            min = source.min;
            max = source.max;
        }

        /// <summary>
        /// Initializes new TADataSet but with zero value.
        /// </summary>
        public TADataSet()
        {
            // value, min and max stay default(T), Visible is false, and the tooltip is built
            // lazily on first read.
            setType0 = typeof(T).Name;
        }
        /// <summary>
        /// Initializes new TADataSet but with zero value.
        /// </summary>
        public TADataSet(T value)
        {
            // Only value is set. min and max stay default(T), so an int set has the range 0 to 0
            // until they are assigned.
            setType0 = typeof(T).Name;
            this.value = value;
        }
        /// <summary>
        /// Initializes new TADataSet but with zero value.
        /// </summary>
        public TADataSet(T value, string sUnits, string precision)
        {
            // Sets the limits to the full range of T. For string the limits are the texts "2" and
            // "256", which UpdateDataSetObject later parses with Convert.ToInt32 as length bounds.
            // Any other T throws NotImplementedException, but only after value has already been
            // assigned.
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
            else if (typeof(T) == typeof(string)) {
                min = (T)(object)"2";
                max = (T)(object)"256";
            }
            else if (typeof(T) == typeof(bool))
            {
                min = (T)(object)false;
                max = (T)(object)true;
            }
            else
                throw new NotImplementedException("The specified data type has not been implemented");


            // Clears the flag that the value setter may have raised, makes the set visible, and
            // builds the tooltip. tooltipText is still the empty initializer here, so the tooltip
            // is always built.
            Modified = false;
            Visible = true;
            if (string.IsNullOrEmpty(tooltipText))
                SetDataRangeTooltip();
        }
        #endregion
        /// <summary>
        /// The tooltip is rebuilt first because the error messages embed it. Passing validate false
        /// clears the prompt. For a string set, limits of "0" and "0" mean no check; otherwise the
        /// length must lie within the limits. For example, with min "2", max "5" and value
        /// "abcdef", the prompt reads "Number of characters in string is out of the range [2 - 5
        /// ...]", with the units after the range.
        /// </summary>
        public void UpdateDataSetObject(bool validate, String orgTooltipIn)
        {
            OrgTooltip = orgTooltipIn;
            SetDataRangeTooltip();
            if (!validate)
                errorPrompt = "";
            else
            {
                if (this is TAStringSet)
                {
                    TAStringSet dataset = this as TAStringSet;
                    if (dataset != null && (Convert.ToInt32(dataset.max) == Convert.ToInt32(dataset.min) && Convert.ToInt32(dataset.min) == 0))
                        errorPrompt = "";
                    else
                        errorPrompt = (((dataset == null || (Convert.ToInt32(dataset.max) < dataset.value.Length) || (dataset.value.Length < Convert.ToInt32(dataset.min))) && (tooltipText != "")
                        ) ? string.Format(CultureInfo.CurrentCulture, "Number of characters in string is out of the range [{0}]. ", tooltipText) : "");
                }
                else
                {
                    // For non-string sets, a prompt that is already set is kept as it is; only a
                    // call with validate false clears it.
                    if (string.IsNullOrEmpty(errorPrompt))
                    {
                        int iTemp;
                        double diTemp;

                        TAIntSet tempIntSet = this as TAIntSet;
                        TADoubleSet tempDoubleSet = this as TADoubleSet;
                        ///////////////////////////////////////////////////////////////////////////////////////////////////
                        // data cast type is not consistant with template type
                        ///////////////////////////////////////////////////////////////////////////////////////////////////
                        if ((tempDoubleSet != null) && (tempIntSet != null)
                            && (((this is TAIntSet) && (!int.TryParse((tempIntSet.value.ToString(CultureInfo.InvariantCulture)), out iTemp))) 
                            || ((this is TADoubleSet) && (!double.TryParse((tempDoubleSet.value.ToString(CultureInfo.InvariantCulture)), out diTemp))))
                            )
                            errorPrompt = Properties.Resources.IncorrectDataFormat;
                        else
                        {
                            // Reports an error when value is above max or below min, using
                            // IComparable<T>. For example, an int set with min 0, max 10 and value
                            // 12 gets the ValueOutOfRange resource text filled with "12" and the
                            // tooltip "0 - 10" plus units. A bool set built with false and true as
                            // limits never fails this check.
                            errorPrompt = (max.CompareTo(value) < 0) || (value.CompareTo(min) < 0)
                                              ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.ValueOutOfRange,
                                                              ToString(value, precision), tooltipText)
                                              : "";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For strings this overwrites precision with "10.0", so the limits print as whole numbers;
        /// equal limit texts, such as "0" and "0", give "Free length". Bool sets show only their
        /// units text. Other types show "min - max units": an int set with limits 0 and 100 and
        /// units "V" gives "0 - 100 V", and a double set with limits -5 and 5 and precision "6.2"
        /// gives "-5.00 - 5.00 V" under a culture whose decimal separator is a point.
        /// </summary>
        private void SetDataRangeTooltip()
        {
            tooltipText = "";
            if (this is TAStringSet)
            {
                precision = "10.0";
                if (min.ToString() != max.ToString())
                    tooltipText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", ToString(min, precision), 
                        ToString(max, precision), units);
                else
                    tooltipText = "Free length";
            }
            else if (this is TABoolSet)
            {
                if (!string.IsNullOrEmpty(units))
                    tooltipText = units;
            }
            else
                tooltipText = string.Format(CultureInfo.CurrentCulture, "{0} - {1} {2}", ToString(min, precision), 
                    ToString(max, precision), units);
        }

        /// <summary>
        /// Data validation function. For Single, Int, and Float types check ranges, Boolean - for true/false, 
        /// String - for string budder length
        /// </summary>
        /// <returns>true - if data is valid</returns>
        public virtual bool IsDataValid()
        {
            // The base version fails a debug assertion and reports invalid, so each subclass is
            // expected to override it.
            System.Diagnostics.Debug.Assert(false);
            return false;
        }

        /// <summary>
        /// To easly decied which data value's type
        /// </summary>
        public bool IsBoolSet()
        {
            // These type checks compare substrings of the runtime type name. IsList matches any
            // name that contains "TAList", which includes every name that IsListSet matches.
            return GetType().Name.IndexOf("TABoolSet", StringComparison.Ordinal) >= 0;
        }

        public bool IsDoubleSet()
        {
            return GetType().Name.IndexOf("TADoubleSet", StringComparison.Ordinal) >= 0;
        }

        public bool IsList()
        {
            return GetType().Name.IndexOf("TAList", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Int values never reach the precision parsing, because GetSpecialInstrumentValueString
        /// already returns their plain text. For a double, "8.3" means width 8 with 3 decimals, and
        /// "6" means width 6 with no decimals. Precision text that is not numeric makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        private String ToString(T valueIn)
        {
            // Check for special values ( D.N.E., INF, -INF, NAN).
            string instrumentValueString = GetSpecialInstrumentValueString(valueIn);
            if (instrumentValueString != null)
            {
                return instrumentValueString;
            }

            // Non-double types, or an empty precision, fall back to plain ToString(). A null
            // value yields null rather than text.
            if (string.IsNullOrEmpty(precision) || typeof(T) != typeof(double))
                return valueIn == null ? null : valueIn.ToString();

            if (precision.EndsWith("f"))
                return string.Format("??? {0}", valueIn);
            else
            {
                int istart = 0;
                int decimalPoint = precision.IndexOf(".", StringComparison.Ordinal);
                if (decimalPoint < 0)
                {
                    int iWidth = Convert.ToInt32(precision, CultureInfo.CurrentCulture);
                    return ToString(valueIn, iWidth, 0);
                }
                else
                {
                    int significant = Convert.ToInt32((decimalPoint >= 0) ? precision.Substring(istart, decimalPoint) : precision, CultureInfo.CurrentCulture);
                    int decimalPoints = Convert.ToInt32((decimalPoint >= 0) ? precision.Substring(decimalPoint + 1) : "0", CultureInfo.CurrentCulture);
                    return ToString(valueIn, significant, decimalPoints);
                }
            }
        }
        /// <summary>
        /// Reset with speecified format
        /// </summary>
        /// <param name="fmt">Format</param>
        /// <returns></returns>
        public static String ToString(T valueIn, String fmt)
        {
            // Check for special values ( D.N.E., INF, -INF, NAN).
            string instrumentValueString = GetSpecialInstrumentValueString(valueIn);
            if (instrumentValueString != null)
            {
                return instrumentValueString;
            }

            if (string.IsNullOrEmpty(fmt))
                fmt = "9.3";

            int width;
            if (int.TryParse(fmt, NumberStyles.None, CultureInfo.CurrentCulture, out width))
                return ToString(valueIn, width, 0);
            if (fmt.EndsWith("f") || fmt.IndexOf('.') < 0)
                return "??? " + ToString(valueIn, 10, 0);
            else
            {
                int significant = 0;
                int istart = 0;
                int decimalPoints = 0;

                int decimalPoint = fmt.IndexOf('.');
                if (decimalPoint > 0)
                {
                    significant = Convert.ToInt32(fmt.Substring(istart, decimalPoint), CultureInfo.CurrentCulture);
                    decimalPoints = Convert.ToInt32(fmt.Substring(decimalPoint + 1), CultureInfo.CurrentCulture);
                }
                return ToString(valueIn, significant, decimalPoints);
            }
        }

        /// <summary>
        /// Returns null when ordinary formatting should continue. Both infinity constants map to
        /// the Infinity resource text. For int, the number text is returned here, so int values
        /// skip the width and decimal handling in every ToString overload. Any other T returns
        /// null.
        /// </summary>
        private static string GetSpecialInstrumentValueString(T valueIn)
        {
            // Check for special values ( D.N.E., INF, -INF, NAN).
            string instrumentValueString = null;

            if (typeof(T) == typeof(double))
            {
                double doubleValue = Convert.ToDouble(valueIn);
                if (Equals(doubleValue, InstrumentInfinity) || Equals(doubleValue, InstrumentInfinity2))
                {
                    instrumentValueString = Properties.Resources.Infinity;
                }
                else if (Equals(doubleValue, InstrumentNaN))
                {
                    instrumentValueString = Properties.Resources.NaN;
                }
                else if (Equals(doubleValue, InstrumentDoesNotExist))
                {
                    instrumentValueString = Properties.Resources.DNE;
                }
            }
            else if (typeof(T) == typeof(int))
            {
                instrumentValueString = Convert.ToString(valueIn);
            }

            return instrumentValueString;
        }
        /// <summary>
        /// Since we can have different types of datasets (Single, Int, Boolean and String)
        /// value data type is unknown. This convenience function will give us string equivalent.
        /// </summary>
        /// <returns></returns>
        public virtual object GetDataSetValue()
        {
            // Bool units that contain a colon give the two display words, so "On:Off" shows "On"
            // for true and "Off" for false; without a colon the words are "true" and "false", and
            // the units are not appended. A double with empty precision has "9.3" written back
            // into precision, so the change persists. A pair of spaces left by empty units is
            // collapsed and the result is trimmed. For example, 3.14159 with precision "6.2" and
            // units "mm" gives "3.14 mm".
            String result;
            if (IsBoolSet())
            {
                string[] boolMeanings = !string.IsNullOrEmpty(units0) && (units0.IndexOf(':') >= 0)
                                            ? units0.Split(':')
                                            : new[] {"true", "false"};
                result = (((Boolean)(object)value0) ? boolMeanings[0] : boolMeanings[1]);
            }
            else if (IsDoubleSet())
            {
                // Check for special values ( D.N.E., INF, -INF, NAN).
                result = GetSpecialInstrumentValueString(value);
                if (result == null)
                {
                    if (string.IsNullOrEmpty(precision))
                        precision = "9.3";
                    int significant;
                    int decimalPoints = 0;
                    int decimalPoint = precision.IndexOf('.');
                    if (decimalPoint > 0)
                    {
                        significant = Convert.ToInt32(precision.Substring(0, decimalPoint), CultureInfo.CurrentCulture);
                        decimalPoints = Convert.ToInt32(precision.Substring(decimalPoint + 1), CultureInfo.CurrentCulture);
                    }
                    else
                        significant = Convert.ToInt32(precision, CultureInfo.CurrentCulture);

                    result = ToString(value, significant, decimalPoints).Trim() + " " + units0;
                }
            }
            else
            {
                result = value0.ToString().Trim() + " " + units0;
            }

            result = result.Replace("  ", " ");
            result = result.Trim();
            return result;
        }
        /// <summary>
        /// Formatted version of the source value.
        /// </summary>
        /// <param name="valueIn">value</param>
        /// <param name="significant">Specified width including decimal point</param>
        /// <param name="decimalPoint">Specified number of decimal points after decimal</param>
        /// <returns>formatted output string</returns>
        public static String ToString(T valueIn, int significant, int decimalPoint)
        {
            // Check for special values ( D.N.E., INF, -INF, NAN).
            string instrumentValueString = GetSpecialInstrumentValueString(valueIn);
            if (instrumentValueString != null)
            {
                return instrumentValueString;
            }

            double doubleValue = Convert.ToDouble(valueIn, CultureInfo.CurrentCulture);
            var checkLimit = (Math.Pow(10, significant) - 1) * Math.Pow(10, -decimalPoint);
            double scale;
            string formatString;

            if (decimalPoint < 0)
            {
                scale = Math.Pow(10, decimalPoint);
                doubleValue = Math.Round(doubleValue * scale) / scale;
            }

            if ((decimalPoint < 0) ||
                (typeof(T) == typeof(int)) ||
                (typeof(T) == typeof(long)) ||
                (typeof(T) == typeof(short))) 
            {
                formatString = string.Format(CultureInfo.CurrentCulture, "{{0:g{0}}}", significant);
            }
            else if ((doubleValue > checkLimit) || (doubleValue < -checkLimit))
            {
                formatString = string.Format(CultureInfo.CurrentCulture, "{{0:e{0}}}", (significant > 0) ? significant - 1 : significant);
            }
            else
            {
                formatString = string.Format(CultureInfo.CurrentCulture, "{{0:F{0}}}", decimalPoint);
            }
            return string.Format(CultureInfo.CurrentCulture, formatString, doubleValue);
        }
    }
    #endregion
    #region "CalroVex classes derived from Template"

    /// <summary>
    /// Take form of a double value and data validation parameters
    /// </summary>
    [Serializable]
    public class TADoubleSet : TADataSet<double>, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Initializes new TADoubleSet value with zero
        /// </summary>
        public TADoubleSet()
        {
        }

        /// <summary>
        /// Initializes new TADoubleSet with the specified value
        /// </summary>
        public TADoubleSet(double val)
            : base(val)
        {
        }

        /// <summary>
        /// Initializes new TADoubleSet with the specified value
        /// </summary>
        public TADoubleSet(double val, String sUnits)
            : base(val, sUnits, "")
        {
        }
        /// <summary>
        /// Initializes new TADoubleSet value with zero
        /// </summary>
        public TADoubleSet(TADoubleSet source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes new TADoubleSet value with source
        /// </summary>
        public TADoubleSet(TADoubleSet source, double value)
            : base(source, value)
        {
        }
        #endregion

        #region override methods
        /// <summary>
        /// If value is greater than or equal to min value and less than or equal max'
        /// </summary>
        /// <returns>The validity of the data</returns>
        public override bool IsDataValid()
        {
            // Both limits are inclusive. A NaN value fails both comparisons and is reported
            // invalid.
            return (value >= min) && (value <= max);
        }
        #endregion

        /// <summary>
        /// Dispose the value to free the memory
        /// </summary>
        public void Dispose()
        {
            // Only a Panel whose parent is a TabPage named "tabTemplate" is disposed. Any other
            // Control returns early and stays in Tag, while a Tag that is not a Control is simply
            // cleared.
            if (Tag is System.Windows.Forms.Control)
            {
                if (Tag is System.Windows.Forms.Panel && 
                    (Tag as System.Windows.Forms.Panel).Parent != null &&
                    (Tag as System.Windows.Forms.Panel).Parent is System.Windows.Forms.TabPage &&
                    (Tag as System.Windows.Forms.Panel).Parent.Name == "tabTemplate")
                    (Tag as System.Windows.Forms.Control).Dispose();
                else
                    return;
            }
            Tag = null;
        }
    }

    /// <summary>
    /// Take form of a Int value and data validation parameters
    /// </summary>
    [Serializable]
    public class TAIntSet : TADataSet<int>, IDisposable
    {
        #region Constructors
        /// <summary>
        /// Initializes new TAIntSet value with zero
        /// </summary>
        public TAIntSet()
        {
        }

        /// <summary>
        /// Initializes new TAIntSet value with zero
        /// </summary>
        public TAIntSet(int val)
            : base(val)
        {
        }

        /// <summary>
        /// Initializes new TAIntSet value with zero
        /// </summary>
        public TAIntSet(int val, String sUnits)
            : base(val, sUnits, "")
        {
        }
        /// <summary>
        /// Initializes new TAIntSet value with zero
        /// </summary>
        public TAIntSet(TAIntSet source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes new TAIntSet value with source
        /// </summary>
        public TAIntSet(TAIntSet source, int value)
            : base(source, value)
        {
        }
        #endregion

        #region override methods

        /// <summary>
        /// If value is greater than or equal to min value and less than or equal max'
        /// </summary>
        /// <returns>The validity of the data</returns>
        public override bool IsDataValid()
        {
            // Both limits are inclusive. For example, min 0 and max 10 accept 0 and 10 and reject
            // 11.
            return ((value < min) || (value > max)) ? false : true;
        }
        #endregion
        /// <summary>
        /// Dispose the value to free the memory
        /// </summary>
        public void Dispose()
        {
            // Disposes any Control kept in Tag before dropping the reference.
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }

    /// <summary>
    /// Take form of a single value string (excluding enumeration of string values).
    /// </summary>
    [Serializable]
    public class TAStringSet : TADataSet<string>, IDisposable
    {
        #region Constructors
        /// <summary>
        /// Limits of "0" and "0" mean free length: IsDataValid accepts any length, and the tooltip
        /// reads "Free length".
        /// </summary>
        public TAStringSet()
        {
            value = "";
            min = "0";
            max = "0";
        }
        /// <summary>
        /// The base constructor used here leaves the limits unset, so they are set to "0"
        /// afterwards.
        /// </summary>
        public TAStringSet(string value)
            : base(value)
        {
            min = "0";
            max = "0";
        }
        /// <summary>
        /// Initializes new TAIntSet value with zero
        /// </summary>
        public TAStringSet(TAStringSet source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes new TAIntSet value with source
        /// </summary>
        public TAStringSet(TAStringSet source, string value)
            : base(source, value)
        {
        }
        #endregion

        #region override methods

        /// <summary>
        /// If the length of value is greater than or equal to min value and less than or equal max'
        /// </summary>
        /// <returns>The validity of the data</returns>
        public override bool IsDataValid()
        {
            // The limits are stored as text and parsed as ints on every call. With min "0" and max
            // "0", any length passes here.
            if (Convert.ToInt32(min) == 0 && Convert.ToInt32(max) == 0)
                return true;
            // For example, limits "2" and "5" accept "abc" and reject "a" and "abcdef".
            return ((value.Length < Convert.ToInt32(min)) || (value.Length > Convert.ToInt32(max))) ? false : true;
        }
        #endregion

        /// <summary>
        /// Dispose the value to free the memory
        /// </summary>
        public void Dispose()
        {
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }

    /// <summary>
    /// Take form of a boolean value.
    /// </summary>
    [Serializable]
    public class TABoolSet : TADataSet<bool>, IDisposable
    {
        /// <summary>
        /// A freshly built set has false for both limits, so this leaves min false and sets max
        /// true, which gives a range that covers both values.
        /// </summary>
        public TABoolSet()
        {
            if (!max) // Sets minimum limit to true...
                max = true;
        }
        /// <summary>
        /// Only value is set here, so both limits stay false.
        /// </summary>
        public TABoolSet(bool val)
            : base(val)
        {
        }
        /// <summary>
        /// Initializes new TABoolSet value with zero
        /// </summary>
        public TABoolSet(TABoolSet source)
            : base(source)
        {
        }

        /// <summary>
        /// Initializes new TABoolSet value with source
        /// </summary>
        public TABoolSet(TABoolSet source, bool value)
            : base(source, value)
        {
        }

        #region override methods

        /// <summary>
        /// Always true
        /// </summary>
        /// <returns>The validity of the data</returns>
        public override bool IsDataValid()
        {
            return true;
        }
        #endregion
        /// <summary>
        /// Dispose the value to free the memory
        /// </summary>
        public void Dispose()
        {
            if (Tag is System.Windows.Forms.Control)
                (Tag as System.Windows.Forms.Control).Dispose();
            Tag = null;
        }
    }
    /// <summary>
    /// A plain record for one log message. Dispose has an empty body and releases nothing.
    /// </summary>
    public class LogResult: IDisposable
    {
        public int id;
        public int messageNumber;
        public int timeStamp;  // runtime timestamp
        public string dateTime; // system timestamp
        public string messageID;
        public bool display;
        public string formattedString;
        public string category;  // system, instrument, library, security, athena data, ???
        public string severity;  // fatal, error, warning, message
        public void Dispose()
        {
        }
    }
    #endregion

    #region TADoubleArraySet
    /// <summary>
    /// Pairs a Measured array with a Correct array, plus Points, the number of entries in use,
    /// which UpdateDataSetObject checks against both array lengths.
    /// </summary>
    public class TADoubleArraySet : IDisposable
    {
        public TADoubleSet[] Measured;
        public TADoubleSet[] Correct;
        public TAIntSet Points;
        private String orgTooltip = "";
        private string errorPrompt = "";

        /// <summary>
        /// Starts with empty arrays and a Points set of 0 built through the full constructor, so
        /// Points gets the whole int range as its limits.
        /// </summary>
        public TADoubleArraySet()
        {
            Measured = new TADoubleSet[0];
            Correct = new TADoubleSet[0];
            Points = new TAIntSet(0, "");
        }

        /// <summary>
        /// Array.Copy copies the element references, so the copy shares its TADoubleSet objects
        /// with the source; only Points is a new object.
        /// </summary>
        public TADoubleArraySet(TADoubleArraySet source)
        {
            Measured = new TADoubleSet[source.Measured.Length];
            Array.Copy(source.Measured, Measured, Measured.Length);
            Correct = new TADoubleSet[source.Correct.Length];
            Array.Copy(source.Correct, Correct, Correct.Length);
            Points = new TAIntSet(source.Points);
        }

        public string OrgTooltip
        {
            get
            {
                return orgTooltip;
            }
            set
            {
                orgTooltip = value;
            }
        }
        public string ErrorPrompt
        {
            get
            {
                return errorPrompt;
            }
            set
            {
                errorPrompt = value;
            }
        }

        /// <summary>
        /// Requires Points to be no greater than the lengths of both arrays. With 5 measured
        /// values, Points must be 0..5. The message reports only Measured's length even when
        /// Correct is the shorter array.
        /// </summary>
        public void UpdateDataSetObject(bool validate, String orgTooltip)
        {
            OrgTooltip = orgTooltip;
            if (!validate)
                ErrorPrompt = "";
            else
            {
                // For example, Points 6 with 5 measured values gives "Total points is 6 is out of
                // the array size which is only 5. ".
                if ((Points.value > Measured.Length) || (Points.value > Correct.Length))
                {
                    ErrorPrompt = string.Format(CultureInfo.CurrentCulture, "Total points is {0} is out of the array size which is only {1}. ", Points.value, Measured.Length);
                }
                else
                    ErrorPrompt = "";
            }
        }

        /// <summary>
        /// Dispose the value to free the memory
        /// </summary>
        public void Dispose()
        {
            // Drops the references without calling Dispose on the contained sets.
            Measured = null;
            Correct = null;
            Points = null;
        }
    }
    #endregion

    #region File Systems

    /// <summary>
    /// A directory entry containing the name of the entry, 
    /// the time and date that the item was last written 
    /// to and the length of the item.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class TADirectoryEntry
    {
        public String name;
        public int attribute;
        public int time;
        public int date;
        public int length;

        /// <summary>
        /// Every number starts at zero and the name starts empty.
        /// </summary>
        public TADirectoryEntry()
        {
            length = date = time = attribute = 0;
            name = "";
        }

        /// <summary>
        /// Sets only the length; every other field starts at zero or empty.
        /// </summary>
        public TADirectoryEntry(int inLength)
        {
            length = inLength;
            date = time = attribute = 0;
            name = "";
        }
    }
    #endregion 

    #region Login/Logout classes

    /// <summary>
    /// Login request. The fields marked DataMember are serialized by DataContractSerializer.
    /// </summary>
    [System.Runtime.Serialization.DataContract] 
    public class TALoginStruct
    {
        [System.Runtime.Serialization.DataMember]
        public String computerName;
        [System.Runtime.Serialization.DataMember]
        public String appName;
        [System.Runtime.Serialization.DataMember]
        public String callbackIP;
        [System.Runtime.Serialization.DataMember]
        public int callbackPort;
        [System.Runtime.Serialization.DataMember]
        public String[] notifications;
        [System.Runtime.Serialization.DataMember]
        public bool master;
        [System.Runtime.Serialization.DataMember] 
        public String userName;
        [System.Runtime.Serialization.DataMember] 
        public String password;
        [System.Runtime.Serialization.DataMember]
        public DateTime datetime;

        /// <summary>
        /// Stamps datetime with the current time converted to UTC. notifications starts as an array
        /// holding one empty string, not as an empty array.
        /// </summary>
        public TALoginStruct(int port)
        {
            computerName = "";
            appName = "";
            callbackIP = "";
            callbackPort = port;
            notifications = new[] {""};
            master = false;
            userName = "";
            password = "";
            datetime = DateTime.Now.ToUniversalTime();
        }
        /// <summary>
        /// Uses the fixed callback port 9865, and leaves datetime at default(DateTime) because,
        /// unlike the port constructor, it does not stamp the time.
        /// </summary>
        public TALoginStruct()
        {
            computerName = "";
            appName = "";
            callbackIP = "";
            callbackPort = 9865;
            notifications = new[] {""};
            master = false;
            userName = "";
            password = "";
        }
    }
    /// <summary>
    /// Login reply. Apart from ID, both constructors set the same defaults, including
    /// callbackEnabled set to true.
    /// </summary>
    [System.Runtime.Serialization.DataContract] 
    public class TALoginReplyStruct
    {
        [System.Runtime.Serialization.DataMember] 
        public String sessionID;
        [System.Runtime.Serialization.DataMember] 
        public bool master;
        [System.Runtime.Serialization.DataMember] 
        public int sessionTimeout;
        [System.Runtime.Serialization.DataMember] 
        public int ID;
        [System.Runtime.Serialization.DataMember] 
        public String type;
        [System.Runtime.Serialization.DataMember] 
        public String name;
        [System.Runtime.Serialization.DataMember] 
        public String location;
        [System.Runtime.Serialization.DataMember] 
        public String serialNo;
        [System.Runtime.Serialization.DataMember] 
        public int accessoryBits;
        [System.Runtime.Serialization.DataMember] 
        public String locale;
        [System.Runtime.Serialization.DataMember] 
        public bool callbackEnabled;
        /// <summary>
        /// ID comes from the argument; the parameterless constructor sets it to 0.
        /// </summary>
        public TALoginReplyStruct(int instrumentId)
        {
            sessionID = "";
            master = false;
            sessionTimeout = 0;
            ID = instrumentId;
            type = "";
            name = "";
            location = "";
            serialNo = "";
            accessoryBits = 0;
            locale = "";
            callbackEnabled = true;
        }
        public TALoginReplyStruct()
        {
            sessionID = "";
            master = false;
            sessionTimeout = 0;
            ID = 0;
            type = "";
            name = "";
            location = "";
            serialNo = "";
            accessoryBits = 0;
            locale = "";
            callbackEnabled = true;
        }
    }
    #endregion 
}
