/*
 * Formats double values as fixed-point, width-bounded general, scientific, significant-figure,
 * hours:minutes:seconds and tick-based date or time text, and parses such text back into doubles.
 * Each public Format overload first turns its input into a double, returning an empty string for
 * NaN or infinity, then dispatches on DoubleFormat to one private formatter. The instance
 * overloads supply the width, precision, format and provider fixed at construction. Fixed and
 * exponent output is reshaped by EFormatFilterLeading0 and RemoveTrailingZeroes, which shorten
 * exponents and drop trailing zeroes. As an ICustomFormatter the class also formats
 * composite-format arguments that carry the "ta" specifier, and its one piece of shared state is a
 * lazily cached tick count used by the date formatters.
 */
using System;
using System.Diagnostics;
using System.Text;
using CalroVex.CommonComponents.General.Properties;
using System.Globalization;


// ReSharper disable CheckNamespace
namespace CalroVex.CommonComponents.General;

/// <summary>
/// GetFormat hands back this instance for ICustomFormatter, so passing it as the provider to
/// string.Format routes every argument to Format(string, object, IFormatProvider).
/// </summary>
public class DoubleFormatter : IFormatProvider, ICustomFormatter
{
    #region Constants

    /// <summary>
    /// Only the thirteen values from None to TimeOnly (0 through 12) reach a case of Format or pass
    /// IsValidFormat; Angle has a value of its own but goes down the same path as Time in Format,
    /// TryParse and GetValidCharacters.
    /// </summary>
    public enum DoubleFormat
    {
        None,
        General,
        Decimal,
        Scientific,
        Time,
        Custom,
        SignificantFigures,
        Angle,         // Alias for Time
        DateTime,
        Date,
        MonthYear,
        Year,
        TimeOnly,
        // Further names the callers use. Each that stands for one of the formats above carries its
        // value, so Format and IsValidFormat treat it as that format: a fixed number of decimals
        // is Decimal, a normal or automatic form General, an exponent or engineering form
        // Scientific, significant digits SignificantFigures, a date or time form its date or time
        // member. Metric (numbers with unit prefixes), Degrees and Radians (angle units) stand for
        // none of them and keep values of their own.
        Normal = General,
        Auto = General,
        Fixed = Decimal,
        SignificantDigits = SignificantFigures,
        Exponential = Scientific,
        Standard = Decimal,
        Temperature = Decimal,
        SIMPLE_GENERAL = General,
        Engineering = Scientific,
        FORMAT_FLOAT_COMMA_SEPARATOR = Decimal,
        Exp = Scientific,
        FormatScientificCPlusPrecisionMode = Scientific,
        Value = Decimal,
        Dynamic = Decimal,
        TGN = Decimal,
        /// <summary>
        /// Because 28 lies outside 0 to 12, IsValidFormat rejects Metric, so the constructors and
        /// TryParse throw ArgumentOutOfRangeException for it, while the static Format overloads
        /// send it to their default branch.
        /// </summary>
        Metric = 28,
        ShortTime = TimeOnly,
        Default = General,
        ElapsedTime = Time,
        Double = Decimal,
        Float = Decimal,
        ffffff = Decimal,
        Number = Decimal,
        D = Decimal,
        REG = Scientific,
        F = Decimal,
        GeneralDouble2 = General,
        TimeMs = Time,
        DateMonthDayYearBracketed = Date,
        DateMonthDayYear24HourBracketed = DateTime,
        DateDayMonthYearBracketed = Date,
        DateDayMonthYear24HourBracketed = DateTime,
        DateMonthDayYear = Date,
        NormalNoSpace = General,
        ScientificNoSpace = Scientific,
        EngineeringNoSpace = Scientific,
        AutoNoSpace = General,
        Eformat = Scientific,
        EformatNoSpace = Scientific,
        GeneralNoSpace = General,
        NormalDateTime = DateTime,
        Display = General,
        ShortDate = Date,
        TwoPlaces = Decimal,
        FourPlaces = Decimal,
        SixPlaces = Decimal,
        ThreePlaces = Decimal,
        FivePlaces = Decimal,
        DegreesMinutesSeconds = Angle,
        /// <summary>
        /// Degrees (62) and Radians (63) fail IsValidFormat the same way Metric does and are
        /// formatted by the default branch of the static Format.
        /// </summary>
        Degrees = 62,
        Radians = 63,
        Integer = Decimal,
        NoExponent = Decimal,
        FIXED_DECIMALS = Decimal,
        Fraction = Decimal,
        Scalar = SignificantFigures,
        Variable = Decimal,
        Y = Decimal,
        G = General,
        SigFig = SignificantFigures,
        FixedPoint = Fixed,
        Automatic = Auto,
        Significant = SignificantFigures,
        NormalNotation = Normal,
        GFormat = General,
        SciFormat = Scientific,
        DecimalPlace = Decimal,
        SignificantFigure = SignificantFigures,
        EngineeringNotation = Engineering,
        f = F,
        FIXED = Fixed,
        g = General,
        general = General,
        ENGINEERING = Engineering,
        Expo = Exp,
        CustomFormat = Year,
        DoubleFormatEng = Engineering,
        DoubleFormatSci = Scientific,
        StandardNotation = Standard,
        Sci = Scientific,
        eFixed = Fixed,
    }

    /// <summary>
    /// Its numbering differs from DoubleFormat (Decimal is 0 here and 2 there), so the two are
    /// converted by name in FormatToDisplay and FormatFromDisplay rather than by value;
    /// FormatFromDisplay turns every member from 11 upward, and each alias of one, into General.
    /// </summary>
    public enum DoubleFormatForDisplay
    {
        Decimal,
        SignificantFigures,
        Scientific,
        General,
        Time,
        Angle,         // Alias for Time
        DateTime,
        Date,
        MonthYear,
        Year,
        TimeOnly,
        // Further display formats the callers name; other spellings of a format share its value.
        Fixed = 11,
        Exponential = 12,
        Engineering = 13,
        Auto = 14,
        FourPlaces = 15,
        FivePlaces = 16,
        SixPlaces = 17,
        Short = 18,
        ShortNoSpace = 19,
        ShortStandard = 20,
        ScientificNoSpace = 21,
        EngineeringNoSpace = 22,
        AutoNoSpace = 23,
        E = 24,
        ENoSpace = 25,
        SignificantDigits = 26,
        TwoPlaces = 27,
        ThreePlaces = 28,
        DegreesMinutesSeconds = 29,
        Degrees = 30,
        Radians = 31,
        Eng = Engineering,
        Sci = Scientific
    }

    /// <summary>
    /// Absolute values below this count as zero: GetMagnitude returns 0 for them and
    /// ConvertToSignificantFigures prints them as 0 followed by zeroes.
    /// </summary>
    public const double SystemZero = 1.0e-35;
    /// <summary>
    /// GetMagnitude takes the base-10 logarithm only for absolute values above this bound; values
    /// between SystemZero and it get VerySmallNumberMagnitude.
    /// </summary>
    public const double VerySmallNumber = 1.0000000168623835E-16;
    public const int MaxPrecision = 15;
    /// <summary>
    /// MinMagnitude and MaxMagnitude bound the powers of ten that FormatGeneral and
    /// ConvertToSignificantFigures may write without an exponent; e.g. 0.01 (magnitude -2) can stay
    /// fixed while 0.001 (magnitude -3) gets an exponent.
    /// </summary>
    public const int MinMagnitude = -2;     // Smallest double numbers
    public const int MaxMagnitude = 6;      // Largest double numbers
    /// <summary>
    /// Upper limit IsValidPrecision accepts, so precisions range from 0 to 15.
    /// </summary>
    public const int MaxDigits = 15;

    private const int VerySmallNumberMagnitude = -16;
    /// <summary>
    /// IsValidWidth accepts widths from 0 to this value inclusive.
    /// </summary>
    private const int MaxWidth = 30;
    /// <summary>
    /// Width and precision of the constructors that take neither; the General check in the main
    /// constructor passes since 2 is not above 8.
    /// </summary>
    private const int DefaultWidth = 8;
    private const int DefaultPrecision = 2;
    private const double Base10 = 10.0;
    private const double Rounding = 0.49999;     // Used instead of .5 to eliminate an occasional problem with rounding
    private const int MinSignificantFigures = 3;
    private const int DefaultSignificantFigures = 6;
    private const double Mantissa9 = 9.0;
    /// <summary>
    /// TryParseTime accepts at most this many separator-delimited parts, i.e. hours, minutes and
    /// seconds.
    /// </summary>
    private const int MaxTimeParts = 3;
    private const int SecondsPerMinute = 60;
    private const int SecondsPerHour = 3600;
    /// <summary>
    /// FormatSignificantFigures keeps reducing the number of significant figures until its text is
    /// no longer than this.
    /// </summary>
    private const int MaximumNumberStringLength = 20;
    /// <summary>
    /// Prefix matched in Format(string, object, IFormatProvider) after the specifier is trimmed and
    /// lowercased.
    /// </summary>
    private const string TaCode = "ta";

    #endregion

    #region Member Variables

    /// <summary>
    /// Validated to 0 through MaxWidth and passed as the width of the static Format, whose General
    /// case does not use it.
    /// </summary>
    private readonly int _width;

    /// <summary>
    /// Digits after the point for Decimal and Scientific, the significant-figure count for
    /// SignificantFigures, and the field width handed to FormatGeneral for General; validated to 0
    /// through MaxDigits.
    /// </summary>
    private readonly int _precision;

    /// <summary>
    /// Must satisfy IsValidFormat; the constructors throw otherwise.
    /// </summary>
    private readonly DoubleFormat _format;

    /// <summary>
    /// Set only by the string constructors, which also pick DoubleFormat.Custom; Format's Custom
    /// case falls to its default branch, and ToString reports this text.
    /// </summary>
    private readonly string? _customFormat;

    /// <summary>
    /// A null provider is replaced with the culture current at construction, so this is never null
    /// afterwards.
    /// </summary>
    private readonly IFormatProvider _provider;

    /// <summary>
    /// Ticks of 1 January 1900, filled on the first IsValidDateTime call and shared by all
    /// instances; zero means not yet filled.
    /// </summary>
    private static long _minDateTimeTicks;

    #endregion

    #region Construction

    public DoubleFormatter()
        : this(DoubleFormat.General, DefaultWidth, DefaultPrecision, CultureInfo.CurrentCulture)
    {
    }

    /// <summary>
    /// The chained constructor has already validated precision 2; SignificantFigures then gets six
    /// figures instead, which the readonly field allows because this is still a constructor.
    /// </summary>
    public DoubleFormatter(DoubleFormat format)
        : this(format, DefaultWidth, DefaultPrecision, CultureInfo.CurrentCulture)
    {
        if (format == DoubleFormat.SignificantFigures)
        {
            _precision = DefaultSignificantFigures;
        }
    }

    public DoubleFormatter(DoubleFormat format, int width)
        : this(format, width, DefaultPrecision, CultureInfo.CurrentCulture)
    {
    }

    public DoubleFormatter(DoubleFormat format, int width, int precision)
        : this(format, width, precision, CultureInfo.CurrentCulture)
    {
    }

    /// <summary>
    /// Validation runs before any field is set, so an invalid format, a width outside 0–30 or a
    /// precision outside 0–15 throws ArgumentOutOfRangeException and no instance is created.
    /// </summary>
    public DoubleFormatter(DoubleFormat format, int width, int precision, IFormatProvider? provider)
    {
        CheckFormat(format);
        CheckWidth(width);
        CheckPrecision(precision);

        // FormatGeneral receives precision as its field width (see Format), so it may not exceed
        // width; e.g. new DoubleFormatter(DoubleFormat.General, 1) throws since the default
        // precision 2 is above 1.
        if (format == DoubleFormat.General && precision > width)
        {
            throw new ArgumentOutOfRangeException(nameof(precision), precision,
                                                  ExceptionResources.PrecisionWidthPairInvalid);
        }

        _width = width;
        _precision = precision;
        _format = format;
        _provider = provider ?? CultureInfo.CurrentCulture;
    }

    /// <summary>
    /// The chained constructor runs first with width and precision 0, which it accepts; a null or
    /// empty customFormat then throws ArgumentException.
    /// </summary>
    public DoubleFormatter(string customFormat)
        : this(DoubleFormat.Custom, 0, 0, CultureInfo.CurrentCulture)

    {
        if (string.IsNullOrEmpty(customFormat))
        {
            throw new ArgumentException(ExceptionResources.InvalidCustomFormat, nameof(customFormat));
        }

        _customFormat = customFormat;
    }

    /// <summary>
    /// Same as the previous constructor but with a caller-supplied provider; a null provider falls
    /// back to the current culture in the chained constructor.
    /// </summary>
    public DoubleFormatter(string customFormat, IFormatProvider provider)
        : this(DoubleFormat.Custom, 0, 0, provider)
    {
        if (string.IsNullOrEmpty(customFormat))
        {
            throw new ArgumentException(ExceptionResources.InvalidCustomFormat, nameof(customFormat));
        }

        _customFormat = customFormat;
    }

    #endregion

    #region Functions

    /// <summary>
    /// Aliases share the values of the members listed here, so e.g. Fixed and Engineering pass;
    /// only values outside 0 to 12, such as Metric, Degrees and Radians, fail.
    /// </summary>
    public static bool IsValidFormat(DoubleFormat format)
    {
        return format is DoubleFormat.None or DoubleFormat.General or DoubleFormat.Custom or DoubleFormat.Decimal
            or DoubleFormat.Scientific or DoubleFormat.SignificantFigures or DoubleFormat.Time or DoubleFormat.Angle
            or DoubleFormat.DateTime or DoubleFormat.Date or DoubleFormat.MonthYear or DoubleFormat.Year
            or DoubleFormat.TimeOnly;
    }

    /// <summary>
    /// Time and Angle are not included: FormatTime reads them as seconds, not ticks, and
    /// GetValidCharacters and TryParse handle them separately.
    /// </summary>
    public static bool IsDateTimeFormat(DoubleFormat format)
    {
        return format is DoubleFormat.DateTime or DoubleFormat.Date or DoubleFormat.MonthYear or DoubleFormat.Year
            or DoubleFormat.TimeOnly;
    }

    public static bool IsValidWidth(int width)
    {
        return width >= 0 && width <= MaxWidth;
    }

    public static bool IsValidPrecision(int precision)
    {
        return precision >= 0 && precision <= MaxDigits;
    }

    public static string Format(float value, DoubleFormat numberFormat, int width, int precision, bool removeTrailingZeroes = false)
    {
        return Format(value, numberFormat, width, precision, CultureInfo.CurrentCulture, removeTrailingZeroes);
    }

    /// <summary>
    /// NaN and infinities give an empty string before the float is widened to double.
    /// </summary>
    public static string Format(float value, DoubleFormat numberFormat, int width, int precision, IFormatProvider? provider, bool removeTrailingZeroes = false)
    {
        provider = provider ?? CultureInfo.CurrentCulture;

        return float.IsNaN(value) || float.IsInfinity(value)
            ? string.Empty
            : Format((double)value, numberFormat, width, precision, provider, removeTrailingZeroes);
    }


    public static string Format(double value, DoubleFormat numberFormat, int width, int precision, bool removeTrailingZeroes = false)
    {
        return Format(value, numberFormat, width, precision, CultureInfo.CurrentCulture, removeTrailingZeroes);
    }

    /// <summary>
    /// Unlike the constructors, this overload does not validate format, width or precision; formats
    /// without a case reach the default branch.
    /// </summary>
    public static string Format(double value, DoubleFormat numberFormat, int width, int precision, IFormatProvider? provider, bool removeTrailingZeroes = false)
    {
        provider = provider ?? CultureInfo.CurrentCulture;

        if (double.IsNaN(value) || double.IsInfinity(value))
        {
            return string.Empty;
        }

        switch (numberFormat)
        {
            case DoubleFormat.Decimal:
                return FormatDecimal(value, width, precision, provider, removeTrailingZeroes);

            case DoubleFormat.General:
                // FormatGeneral receives precision as its field width; the width argument is not
                // used for General.
                return FormatGeneral(value, precision, provider, removeTrailingZeroes);

            case DoubleFormat.Scientific:
                return FormatScientific(value, width, precision, provider, removeTrailingZeroes);

            case DoubleFormat.SignificantFigures:
                return FormatSignificantFigures(value, precision, provider, removeTrailingZeroes);

            // value is read as a count of seconds, for Angle as well as Time.
            case DoubleFormat.Time:
            case DoubleFormat.Angle:
                return FormatTime(value, provider);

            // Here and in the next three cases value is read as DateTime ticks, truncated to a
            // long; IsValidDateTime decides whether any text results.
            case DoubleFormat.DateTime:
                return FormatDateTime(value, provider);

            case DoubleFormat.Date:
                return FormatDate(value, provider);

            case DoubleFormat.MonthYear:
                return FormatMonthYear(value, provider);

            case DoubleFormat.Year:
                return FormatYear(value, provider);

            // TimeOnly also reads ticks but skips the 1900 lower bound; see FormatTimeOnly.
            case DoubleFormat.TimeOnly:
                return FormatTimeOnly(value, provider);

            // None, Custom and any value with no case are formatted with the provider's default
            // double format.
            default:
                // Anything else?  Let the system figure it out
                return value.ToString(provider);
        }
    }

    public static string Format(object value, DoubleFormat numberFormat, int width, int precision, bool removeTrailingZeroes = false)
    {
        // Strings are parsed in the current culture and numeric types converted; GetValue lists
        // the types that become 0.
        return Format(GetValue(value, CultureInfo.CurrentCulture), numberFormat, width, precision, CultureInfo.CurrentCulture, removeTrailingZeroes);
    }

    public static string Format(object value, DoubleFormat numberFormat, int width, int precision, IFormatProvider provider, bool removeTrailingZeroes = false)
    {
        return Format(GetValue(value, provider), numberFormat, width, precision, provider, removeTrailingZeroes);
    }

    /// <summary>
    /// Returns false with result NaN for null, empty or all-whitespace text; an invalid format is
    /// not a false result but an ArgumentOutOfRangeException from CheckFormat.
    /// </summary>
    public static bool TryParse(string value, DoubleFormat format, IFormatProvider? provider, out double result)
    {
        result = double.NaN;

        CheckFormat(format);

        if (value == null!)
        {
            return false;
        }

        value = value.Trim();

        if (value.Length == 0)
        {
            return false;
        }

        provider = provider ?? CultureInfo.CurrentCulture;

        // Angle is an alias for Time.
        if (format == DoubleFormat.Time || format == DoubleFormat.Angle)
        {
            return TryParseTime(value, provider, out result);
        }
        else if (format == DoubleFormat.DateTime)
        {
            // The parsed DateTime is returned as its tick count, the same unit FormatDateTime and
            // the other date formatters read.
            var success = DateTime.TryParse(value, provider, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite |
                                                                DateTimeStyles.AllowInnerWhite | DateTimeStyles.AssumeLocal, out var dt);

            // result stays NaN when parsing fails.
            if (success) result = dt.Ticks;

            return success;
        }
        else
        {
            // Every other format, including Date, MonthYear, Year and TimeOnly, accepts only plain
            // numbers under NumberStyles.Float: optional sign, decimal point and exponent and
            // surrounding white space, but no group separators.
            return double.TryParse(value, NumberStyles.Float, provider, out result);
        }
    }

    /// <summary>
    /// Throws ArgumentNullException for null, FormatException for text TryParse rejects, and lets
    /// the ArgumentOutOfRangeException for an invalid format through.
    /// </summary>
    public static double Parse(string value, DoubleFormat format, IFormatProvider provider)
    {
        if (value == null!)
        {
            throw new ArgumentNullException(nameof(value), ExceptionResources.ValueNull);
        }

        return TryParse(value, format, provider, out var result) 
            ? result 
            : throw new FormatException(ExceptionResources.StringNotNumber);
    }

    /// <summary>
    /// Maps by name; a round trip through FormatFromDisplay turns None and Custom into General, and
    /// a value without its own arm, such as Metric, also becomes General.
    /// </summary>
    public static DoubleFormatForDisplay FormatToDisplay(DoubleFormat format)
    {
        return format switch
        {
            DoubleFormat.Angle => DoubleFormatForDisplay.Angle,
            DoubleFormat.Custom => DoubleFormatForDisplay.General,  // Parent uses custom format.
            DoubleFormat.Decimal => DoubleFormatForDisplay.Decimal,
            DoubleFormat.General => DoubleFormatForDisplay.General,
            DoubleFormat.None => DoubleFormatForDisplay.General,    // Parent recognizes none as general format.
            DoubleFormat.Scientific => DoubleFormatForDisplay.Scientific,
            DoubleFormat.SignificantFigures => DoubleFormatForDisplay.SignificantFigures,
            DoubleFormat.Time => DoubleFormatForDisplay.Time,
            DoubleFormat.DateTime => DoubleFormatForDisplay.DateTime,
            DoubleFormat.Date => DoubleFormatForDisplay.Date,
            DoubleFormat.MonthYear => DoubleFormatForDisplay.MonthYear,
            DoubleFormat.Year => DoubleFormatForDisplay.Year,
            DoubleFormat.TimeOnly => DoubleFormatForDisplay.TimeOnly,
            _ => DoubleFormatForDisplay.General
        };
    }

    /// <summary>
    /// Only members 0 to 10 have an arm; Fixed, Exponential, Engineering and the rest from 11 up
    /// all become General.
    /// </summary>
    public static DoubleFormat FormatFromDisplay(DoubleFormatForDisplay formatForDisplay)
    {
        return formatForDisplay switch
        {
            DoubleFormatForDisplay.Angle => DoubleFormat.Angle,
            DoubleFormatForDisplay.Decimal => DoubleFormat.Decimal,
            DoubleFormatForDisplay.General => DoubleFormat.General,
            DoubleFormatForDisplay.Scientific => DoubleFormat.Scientific,
            DoubleFormatForDisplay.SignificantFigures => DoubleFormat.SignificantFigures,
            DoubleFormatForDisplay.Time => DoubleFormat.Time,
            DoubleFormatForDisplay.DateTime => DoubleFormat.DateTime,
            DoubleFormatForDisplay.Date => DoubleFormat.Date,
            DoubleFormatForDisplay.MonthYear => DoubleFormat.MonthYear,
            DoubleFormatForDisplay.Year => DoubleFormat.Year,
            DoubleFormatForDisplay.TimeOnly => DoubleFormat.TimeOnly,
            _ => DoubleFormat.General
        };
    }

    /// <summary>
    /// Returns the set of characters a typed value may contain, not a pattern; e.g. under the
    /// invariant culture Decimal gives "0123456789.eE+-" and Time gives "0123456789:.".
    /// </summary>
    public static string GetValidCharacters(DoubleFormat numberFormat, IFormatProvider? provider)
    {
        provider = provider ?? CultureInfo.CurrentCulture;

        var result = "0123456789";

        // Time gets no sign characters, in line with TryParseTime, which rejects a leading sign.
        if (numberFormat == DoubleFormat.Time || numberFormat == DoubleFormat.Angle)
        {
            result += GetTimeSeparator(provider);
            result += GetDecimalSeparator(provider);
        }
        else if (IsDateTimeFormat(numberFormat))
        {
            // Date formats add the time and date separators, the characters of both AM/PM
            // designators and a space, so a date followed by a time and a designator can pass.
            result += GetTimeSeparator(provider);
            result += GetDateSeparator(provider);
            result += GetAmPmDesignators(provider);
            result += " ";
        }
        else
        {
            result += GetDecimalSeparator(provider);
            result += "eE+-";
        }

        return result;
    }

    /// <summary>
    /// Checks only that each character belongs to GetValidCharacters for this instance's format and
    /// provider, not their order; so empty text is valid and "1.2.3" passes for Decimal under the
    /// invariant culture.
    /// </summary>
    public bool IsValid(string text)
    {
        if (text == null!)
        {
            throw new ArgumentNullException(nameof(text), ExceptionResources.ValueNull);
        }

        var valid = GetValidCharacters(_format, _provider);

        foreach (var ch in text)
        {
            if (valid.IndexOf(ch) < 0)
            {
                return false;
            }
        }

        return true;
    }


    public string Format(float value, bool removeTrailingZeroes = false)
    {
        return float.IsNaN(value) || float.IsInfinity(value)
            ? string.Empty
            : Format((double)value, _format, _width, _precision, _provider, removeTrailingZeroes);
    }

    public string Format(double value, bool removeTrailingZeroes = false)
    {
        return Format(value, _format, _width, _precision, _provider, removeTrailingZeroes);
    }

    /// <summary>
    /// The object is converted through GetValue with the stored provider, so strings are parsed in
    /// that culture.
    /// </summary>
    public string Format(object value, bool removeTrailingZeroes = false)
    {
        return Format(GetValue(value, _provider), _format, _width, _precision, _provider, removeTrailingZeroes);
    }

    /// <summary>
    /// Any other requested type, such as NumberFormatInfo, gets null, so an argument's own ToString
    /// falls back to the current culture.
    /// </summary>
    public object? GetFormat(Type formatType)
    {
        return typeof(ICustomFormatter) == formatType
            ? this
            : null;
    }

    /// <summary>
    /// Composite formatting calls this with the item's format string; a null arg throws
    /// ArgumentNullException.
    /// </summary>
    public string Format(string? localFormat, object? arg, IFormatProvider? formatProvider)
    {
        if (arg == null)
        {
            throw new ArgumentNullException(nameof(arg));
        }

        bool customFormat;
        var value = double.NaN;

        if (localFormat != null)
        {
            // A specifier starting with "ta" in any case, with surrounding spaces, selects this
            // formatter; anything after the prefix is ignored, so "ta" and "TA5" format
            // identically.
            var format = localFormat.Trim().ToLower(CultureInfo.InvariantCulture);
            customFormat = format.Trim().StartsWith(TaCode);

            if (customFormat)
            {
                try
                {
                    // Only the numeric types GetNumericValue knows are accepted; e.g. a string or
                    // bool argument becomes an ArgumentException wrapping the
                    // InvalidCastException.
                    value = GetNumericValue(arg);
                }
                catch (InvalidCastException e)
                {
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture,
                                      ExceptionResources.ArgumentNotNumber, arg), e);
                }
            }
        }
        else
        {
            // With no specifier, as for "{0}", only a boxed double unboxes; an int or float throws
            // InvalidCastException here and is then formatted normally.
            try
            {
                value = (double)arg;
                customFormat = true;
            }
            catch (InvalidCastException)
            {
                customFormat = false;
            }
        }

        if (!customFormat)
        {
            // Items without the "ta" prefix keep their own formatting, e.g. "{0:F2}" is handled by
            // double's ToString with this instance passed as provider.
            return arg is IFormattable formattable ? formattable.ToString(localFormat, formatProvider) : arg.ToString()!;
        }

        // Uses the stored format, width, precision and provider with trailing zeroes removed;
        // formatProvider is not consulted.
        return Format(value, true);
    }

    /// <summary>
    /// Fields are joined without separators, e.g. "Width=8Precision=2Format=GeneralCustomFormat=";
    /// for a value several enum members share, Enum.ToString may print any one of those names.
    /// </summary>
    public override string ToString()
    {
        var custom = _customFormat ?? string.Empty;

        return string.Concat("Width=", _width.ToString(CultureInfo.CurrentCulture),
                             "Precision=", _precision.ToString(CultureInfo.CurrentCulture),
                             "Format=", _format.ToString(),
                             "CustomFormat=", custom);
    }

    #endregion
    #region Private Functions

    /// <summary>
    /// Six numeric type codes are converted by GetNumericValue, strings are parsed with
    /// double.Parse and the given provider (throwing FormatException for non-numeric text), and
    /// every other type, e.g. byte, bool or char, yields 0.0.
    /// </summary>
    private static double GetValue(object value, IFormatProvider provider)
    {
        return Type.GetTypeCode(value.GetType()) switch
        {
            TypeCode.Int16 or TypeCode.Int32 or TypeCode.Int64 or TypeCode.Single or TypeCode.Double or TypeCode.Decimal => GetNumericValue(value),
            TypeCode.String => double.Parse((string)value, provider),
            _ => 0.0
        };
    }

    /// <summary>
    /// Unboxes by exact type code and widens to double, with an explicit conversion for decimal.
    /// Any other type is written to the trace output and throws InvalidCastException, which the
    /// custom-format path turns into an ArgumentException.
    /// </summary>
    private static double GetNumericValue(object value)
    {
        switch (Type.GetTypeCode(value.GetType()))
        {
            case TypeCode.Double:
                return (double)value;

            case TypeCode.Single:
                return ((float)value);

            case TypeCode.Int16:
                return ((short)value);

            case TypeCode.Int32:
                return ((int)value);

            case TypeCode.Int64:
                return ((long)value);

            case TypeCode.Decimal:
                return (double)(decimal)value;

            default:
                Trace.WriteLine("Failed to cast object of type " + Type.GetTypeCode(value.GetType()));
                throw new InvalidCastException();
        }
    }

    /// <summary>
    /// Fixed-point with precision decimals below magnitude 5, exponent form from there up; e.g.
    /// precision 2 gives "1234.50" for 1234.5 ("1234.5" with trailing zeroes removed), and
    /// 123456.789 becomes "1.23e+005", shortened to "1.23e5". The width argument does not pad the
    /// result.
    /// </summary>
    private static string FormatDecimal(double value, int width, int precision, IFormatProvider provider, bool removeTrailingZeroes = false)
    {
        string formatString;

        var magnitude = GetMagnitude(value);
        var relevantPrecision = precision;

        // Magnitude 5 or more means an absolute value of at least 100000; with precision 0 such
        // values stay fixed, e.g. 123456.789 gives "123457".
        if (magnitude >= 5 && precision > 0)
        {
            // Use exponential notation
            // We want to allow a user preference that zero precision implies no decimal point.
            // So, only do this decimal - exponential swap if user hasn't specified zero precision
            formatString = "e" + relevantPrecision.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            // Clamps a negative precision, which the static Format does not reject, to zero
            // decimals.
            relevantPrecision = Math.Max(relevantPrecision, 0);
            formatString = "f" + relevantPrecision.ToString(CultureInfo.InvariantCulture);
        }

        if (relevantPrecision < 0)
        {
            // We still have full double precision, so truncate the
            // value at significant precision.
            value = TruncateToPrecision(value, DoubleFormat.Decimal, precision);
        }

        var text = value.ToString(formatString, provider);

        text = EFormatFilterLeading0(text, width, provider, removeTrailingZeroes);

        return text;
    }

    /// <summary>
    /// Returns floor(log10|value|), the power of ten of the leading digit: 1000 gives 3, 999.9
    /// gives 2, 0.05 gives -2. Values below SystemZero, including 0, give 0, values up to
    /// VerySmallNumber give -16, and the sign is ignored.
    /// </summary>
    private static int GetMagnitude(double value)
    {
        if (Math.Abs(value) < SystemZero)
        {
            return 0;
        }
        if (Math.Abs(value) > VerySmallNumber)
        {
            return (int)Math.Floor(Math.Log10(Math.Abs(value)));
        }

        return VerySmallNumberMagnitude;
    }

    /// <summary>
    /// Rounds with the 0.49999 bias and Math.Floor; e.g. Decimal with precision 2 turns 3.14159
    /// into floor(314.159 + 0.49999) / 100 = 3.14. For None and General precision counts
    /// significant digits: mag is the digit count before the point for values of at least 1, capped
    /// at precision for General.
    /// </summary>
    private static double TruncateToPrecision(double value, DoubleFormat numberFormat, int precision)
    {
        double pow;

        if (numberFormat is DoubleFormat.None or DoubleFormat.General)
        {
            var mag = (int)Math.Log10(Math.Abs(value)) + 1;

            if (numberFormat == DoubleFormat.General && mag > precision)
            {
                // Sanity check.  If the number is larger than it can be
                // to have this precision, we can limit the precision
                // to our working precision.
                mag = precision;
            }

            pow = Math.Pow(Base10, precision - mag);
        }
        else
        {
            pow = Math.Pow(Base10, precision);
        }

        return Math.Floor(value * pow + Rounding) / pow;
    }

    /// <summary>
    /// Fits value into width characters; for General, Format passes its precision as this width.
    /// Fixed notation is used when the magnitude lies in MinMagnitude..MaxMagnitude and the digits,
    /// point and any minus sign fit; otherwise exponent form with as many mantissa decimals as
    /// remain. Shorter results are padded with trailing spaces to width.
    /// </summary>
    private static string FormatGeneral(double value, int width, IFormatProvider provider, bool removeTrailingZeroes)
    {
        var magnitude = GetMagnitude(value);
        string tmpFormat;
        var positionRemainder = false;
        var usingE = false;
        string result;

        if (value >= 0) // Positive value, up to "width" characters
        {
            // The fixed decimals make the text exactly width long: for magnitude m > 0 there are
            // m+1 integer digits and a point, else one digit and a point; e.g. width 8 and 123.456
            // (m = 2) use "f4" for "123.4560".
            if (magnitude >= MinMagnitude && magnitude <= MaxMagnitude && magnitude <= width - 2 && magnitude > 3 - width)
            {
                // Width - radix point 
                int decimals;

                if (magnitude > 0)
                {
                    decimals = width - magnitude - 2;
                    // "f0" prints no point, so one is appended below to keep the width; e.g. width
                    // 8 and 1234567 (m = 6) give "1234567.".
                    positionRemainder = decimals == 0;
                }
                else
                {
                    decimals = width - 2;
                }

                tmpFormat = "f" + decimals.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Allow for "E" (-) exponent(3)
                var allowDigits = 4;

                // Extra room for an exponent above 10 in size and for the minus sign of a negative
                // exponent; e.g. width 8 and 0.001234 (m = -3) leave "e3", giving "1.234e-003",
                // filtered to the eight characters "1.234e-3".
                if (Math.Abs(magnitude) > 10) allowDigits++;
                if (magnitude < 0) allowDigits++;

                var mantissaDigits = width - allowDigits;

                // Widths too small for any decimals still get one mantissa digit, so the result
                // can be longer than width.
                if (mantissaDigits > 0) tmpFormat = "e" + mantissaDigits.ToString(CultureInfo.InvariantCulture); else tmpFormat = "e0"; //-5.45E-10 

                usingE = true;
            }
        }
        else
        {
            // Negative value, up to "width" characters
            if (magnitude >= MinMagnitude && magnitude <= MaxMagnitude 
                                          && magnitude <= width - 3 && magnitude > 3 - width)
            {
                // Width - radix point 
                int decimals;

                if (magnitude > 0)
                {
                    // Negative values reserve one more character for the minus sign, so -123.456
                    // at width 8 uses "f3" and gives "-123.456".
                    decimals = width - magnitude - 3;
                    positionRemainder = decimals == 0;
                }
                else
                {
                    decimals = width - 3;
                }

                tmpFormat = "f" + decimals.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // Allow for "E","-" exponent(3),  "-" mantissa
                var allowDigits = 5;

                if (Math.Abs(magnitude) > 10) allowDigits++;
                if (magnitude < 0) allowDigits++;

                var mantissaDigits = width - allowDigits;

                if (mantissaDigits > 0) tmpFormat = "e" + mantissaDigits.ToString(CultureInfo.InvariantCulture); else tmpFormat = "e0"; //-5.45E-10

                usingE = true;
            }
        }

        // The provider supplies the decimal separator of the result.
        result = value.ToString(tmpFormat, provider);

        // Only exponent results are filtered; fixed results keep their trailing zeroes even when
        // removeTrailingZeroes is set, so the padding below still matches the width.
        if (usingE)
        {
            result = EFormatFilterLeading0(result, width, provider, removeTrailingZeroes);
        }

        if (positionRemainder)
        {
            result += GetDecimalSeparator(provider);
        }

        // Right-pads with spaces; longer results are not cut.
        if (result.Length < width)
        {
            result += new string(' ', width - result.Length);
        }

        return result;
    }

    /// <summary>
    /// Values with magnitude 0, i.e. from 1 to below 10, and values below SystemZero are written
    /// fixed with precision decimals; all others in exponent form. E.g. precision 2 gives "5.50"
    /// for 5.5 and "5.00e-2" for 0.05.
    /// </summary>
    private static string FormatScientific(double value, int width, int precision, IFormatProvider provider, bool removeTrailingZeroes)
    {
        var magnitude = GetMagnitude(value);

        int decimals = precision;

        string formatString;

        if (magnitude == 0)
        {
            // Special case, may need to allow room for [-]0.00
            formatString = "f" + decimals.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            formatString = "e" + decimals.ToString(CultureInfo.InvariantCulture);
        }

        var text = value.ToString(formatString, provider);
        text = EFormatFilterLeading0(text, width, provider, removeTrailingZeroes);

        return text;
    }

    /// <summary>
    /// Shortens .NET exponent output such as "1.50e+005": a '+' sign is dropped, up to two leading
    /// exponent zeroes are cut and, when asked, the mantissa loses trailing zeroes, giving "1.5e5".
    /// Text without a lowercase 'e' followed by at least two characters only has its trailing
    /// zeroes handled; width is not used.
    /// </summary>
    private static string EFormatFilterLeading0(string text, int width, IFormatProvider provider, bool removeTrailingZeroes)
    {
        string result;
        var indexOfE = text.IndexOf('e');

        if (indexOfE > -1 && (indexOfE + 2) < text.Length)
        {
            // removeAllIfZero is true here, so a mantissa "1.00" becomes "1" rather than "1.0",
            // and "1.00e+000" ends as "1e0".
            var mantissa = RemoveTrailingZeroes(removeTrailingZeroes, text.Substring(0, indexOfE), provider, true);
            var sign = text.Substring(indexOfE + 1, 1);
            if (sign == "+") sign = string.Empty;
            var exponent = text.Substring(indexOfE + 2);

            if (exponent != null)
            {
                var zeroCount = 0;

                // Zeroes are counted only at the first two positions, so a three-digit exponent
                // keeps at least its last digit: "000" becomes "0" and "010" becomes "10".
                for (int index = 0; index < exponent.Length; index++)
                {
                    if (exponent[index] == '0')
                    {
                        if (index == 0 || index == 1)
                        {
                            zeroCount++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                var builder = new StringBuilder();
                builder.Append(mantissa);
                builder.Append('e');
                builder.Append(sign);
                builder.Append(exponent.Substring(zeroCount));

                result = builder.ToString();
            }
            else
            {
                result = mantissa;
            }
        }
        else
        {
            result = RemoveTrailingZeroes(removeTrailingZeroes, text, provider, true);
        }

        return result;
    }

    /// <summary>
    /// Formats with precision significant figures and, while the text exceeds
    /// MaximumNumberStringLength characters, retries with one figure fewer. Trailing zeroes are
    /// removed with removeAllIfZero false, so "2.000" becomes "2.0", not "2".
    /// </summary>
    private static string FormatSignificantFigures(double value, int precision, IFormatProvider provider, bool removeTrailingZeroes)
    {
        string result;

        var numberOfSignificantFigures = precision;

        // Need to check whether the formatted number contains more characters
        // than can fit into the working string buffer.  If we exceed that, 
        // we need to decrement the number of significant digits, until the
        // size issue resolves itself.
        do
        {
            result = ConvertToSignificantFigures(value, numberOfSignificantFigures, provider);

            if (result.Length > MaximumNumberStringLength)
            {
                numberOfSignificantFigures--;
            }
        }
        while (result.Length > MaximumNumberStringLength);

        return RemoveTrailingZeroes(removeTrailingZeroes, result, provider, false);
    }

    /// <summary>
    /// Always removes trailing zeroes but keeps one zero after the decimal separator, e.g. "10.000"
    /// becomes "10.0" and "0.50" becomes "0.5".
    /// </summary>
    public static string RemoveTrailingZeros(string text, IFormatProvider provider)
    {
        return RemoveTrailingZeroes(true, text, provider, false);
    }

    /// <summary>
    /// Acts only when asked and when the text holds the provider's decimal separator, so integers
    /// such as "100" are left alone. Scans back from the 'e' or the end, dropping zeroes until a
    /// non-zero digit or the separator; the zero right after the separator, and the separator with
    /// it, go only with removeAllIfZero, so "10.0" becomes "10" then and stays "10.0" otherwise. An
    /// exponent part is appended back.
    /// </summary>
    private static string RemoveTrailingZeroes(bool removeTrailingZeroes, string text, IFormatProvider provider, bool removeAllIfZero)
    {
        var dp = GetDecimalSeparator(provider);

        if (removeTrailingZeroes && text.Contains(new string(dp, 1)))
        {
            var indexOfE = text.IndexOf('e');

            if (indexOfE < 0)
            {
                indexOfE = text.Length;
            }

            var lastIndex = indexOfE - 1;

            for (var index = indexOfE - 1; index >= 0; index--)
            {
                if (text[index] == dp)
                {
                    break;
                }

                if (text[index] == '0')
                {
                    if (index > 0)
                    {
                        if (text[index - 1] == dp)
                        {
                            if (removeAllIfZero)
                            {
                                lastIndex = index - 2;
                            }
                            break;
                        }
                        lastIndex--;
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }
                
            if (lastIndex < text.Length - 1)
            {
                return indexOfE >= text.Length 
                    ? text.Substring(0, lastIndex + 1) 
                    : text.Substring(0, lastIndex + 1) + text.Substring(indexOfE);
            }
        }

        return text;
    }

    /// <summary>
    /// Builds the digits by hand: sd.Mantissa scaled by 10^(n-1), rounded half up and cast to long,
    /// gives the digit string, and sd.Exponent is used as the decimal position of its first digit.
    /// The sign is written separately, since the work is done on the absolute value.
    /// </summary>
    private static string ConvertToSignificantFigures(double value, int numberOfSignificantFigures, IFormatProvider provider)
    {
        var workValue = Math.Abs(value);
        var builder = new StringBuilder();
        int decimalPlace;   // After mantissa
        string significant;

        // Values below SystemZero, tiny negatives included, print as "0." plus n-1 zeroes, e.g.
        // "0.00" for three figures, with no minus sign.
        if (workValue < SystemZero)
        {
            // Just append 0.### up to precision
            builder.Append("0");
            builder.Append(GetDecimalSeparator(provider));

            for (var count = 0; count < numberOfSignificantFigures - 1; count++)
            {
                builder.Append("0");
            }

            return builder.ToString();
        }

        var sd = new SplitDouble(workValue);
        decimalPlace = sd.Exponent;

        significant = ((long)(sd.Mantissa * Math.Pow(Base10, numberOfSignificantFigures - 1) + .5)).ToString(provider);

        // Rounding can carry into an extra digit: if Mantissa is 9.996 with three figures, 999.6 +
        // 0.5 truncates to 1000, so the point moves one place right and the digits are cut back to
        // "100".
        if (significant[0] == '1' && sd.Mantissa > Mantissa9)
        {
            decimalPlace++;
            significant = significant.Substring(0, significant.Length - 1);
        }

        if (value < 0)
        {
            builder.Append("-");
        }

        // Outside MinMagnitude..MaxMagnitude the result is one digit, the separator, the rest and
        // then 'e' with the plain exponent, e.g. "1.23e7" for three figures, with no '+' or
        // leading zeroes.
        if (decimalPlace < MinMagnitude || decimalPlace > MaxMagnitude)
        {
            builder.Append(significant[0]);
            builder.Append(GetDecimalSeparator(provider));

            if (significant.Length > 1)
            {
                builder.Append(significant.Substring(1));
            }

            builder.Append('e');
            builder.Append(decimalPlace.ToString(provider));
        }
        else
        {
            // Negative decimal places put zeroes after "0.", e.g. place -2 with digits "123" gives
            // "0.0123".
            if (decimalPlace <= -1)
            {
                builder.Append('0');
                builder.Append(GetDecimalSeparator(provider));

                for (var count = 0; count < (-1 - decimalPlace); count++)
                {
                    builder.Append('0');
                }

                builder.Append(significant);
            }
            else
            {
                // When the point falls at or past the last digit, zeroes fill the integer part and
                // no separator is written, e.g. place 4 with "123" gives "12300".
                if (decimalPlace >= numberOfSignificantFigures - 1)
                {
                    builder.Append(significant);

                    for (var count = 0; count < decimalPlace + 1 - numberOfSignificantFigures; count++)
                    {
                        builder.Append('0');
                    }
                }
                else
                {
                    // Otherwise the point splits the digits, e.g. place 0 with "123" gives "1.23"
                    // and place 1 gives "12.3".
                    for (var count = 0; count < decimalPlace + 1; count++)
                    {
                        builder.Append(significant[count]);
                    }

                    builder.Append(GetDecimalSeparator(provider));
                    builder.Append(significant.Substring(decimalPlace + 1));
                }
            }
        }

        return builder.ToString();
    }


    /// <summary>
    /// Writes a count of seconds as hours, minutes and seconds with two-digit fields and three
    /// decimals, then trims trailing zeroes and a bare separator; e.g. 3725.5 gives "01:02:05.500"
    /// then "01:02:05.5", and 3600 gives "01:00:00". Hours take more than two digits when needed.
    /// </summary>
    private static string FormatTime(double value, IFormatProvider provider)
    {
        var result = string.Empty;

        // Hours and minutes come from the whole seconds, while seconds keeps the fraction by
        // subtracting them from the original value.
        var work = (int)value;
        var hours = work / SecondsPerHour;
        var minutes = (work - SecondsPerHour * hours) / SecondsPerMinute;
        var seconds = value - (SecondsPerHour * hours) - (SecondsPerMinute * minutes);

        result += string.Format(provider, "{0:d2}{1}{2:d2}{1}{3:00.000}", hours, GetTimeSeparator(provider),
                                minutes, seconds);

        var lastdigit = result.Length - 1;
        var decimalSeparator = GetDecimalSeparator(provider);

        // Remove trailing 0's
        for (var ch = result.Length - 1; ch >= 0; ch--)
        {
            if (result[ch] == decimalSeparator)
            {
                lastdigit--;
                break;
            }

            if (result[ch] == '0')
            {
                lastdigit--;
            }
            else
            {
                break;
            }
        }

        if (lastdigit < result.Length - 1)
        {
            result = result.Substring(0, lastdigit + 1);
        }

        return result;
    }

    /// <summary>
    /// Truncates value to whole ticks and accepts it only when strictly after the start of 1900;
    /// otherwise dtOut is the default DateTime and the callers return an empty string. Tick counts
    /// above DateTime.MaxValue.Ticks that still fit a long make the DateTime constructor throw
    /// ArgumentOutOfRangeException.
    /// </summary>
    private static bool IsValidDateTime(double value, out DateTime dtOut)
    {
        // Avoid expensive method call: DateTime.MinValue.Ticks.
        if (_minDateTimeTicks == 0)
        {
            DateTime dt = new DateTime(1900, 1, 1);
            _minDateTimeTicks = dt.Ticks;
        }

        var ticks = (long)value;
        if (ticks > _minDateTimeTicks)
        {
            dtOut = new DateTime(ticks);
            return true;
        }

        dtOut = new DateTime();
        return false;
    }

    /// <summary>
    /// The culture's general date and time pattern, as DateTime.ToString(provider) gives it.
    /// </summary>
    private static string FormatDateTime(double value, IFormatProvider provider)
    {
        string result = string.Empty;
        if (IsValidDateTime(value, out var dt))
            result = dt.ToString(provider);
        return result;
    }

    /// <summary>
    /// "d" is the culture's short date pattern.
    /// </summary>
    private static string FormatDate(double value, IFormatProvider provider)
    {
        string result = string.Empty;
        if (IsValidDateTime(value, out var dt))
            result = dt.ToString("d", provider);
        return result;
    }

    /// <summary>
    /// Derives a month-and-year pattern by cutting the day field, and one adjacent separator, out
    /// of the culture's short date pattern.
    /// </summary>
    private static string FormatMonthYear(double value, IFormatProvider provider)
    {
        string result = string.Empty;
        if (IsValidDateTime(value, out var dt))
        {
            var dtFormat = DateTimeFormatInfo.GetInstance(provider);
            if (dtFormat != null)
            {
                var pattern = dtFormat.ShortDatePattern;

                // "dd" removes three characters, the two day letters and one separator, while a
                // single "d" removes two.
                var index = pattern.IndexOf("dd", StringComparison.InvariantCultureIgnoreCase);
                var dCount = 0;

                if (index >= 0)
                {
                    dCount = 3;
                }
                else
                {
                    index = pattern.IndexOf("d", StringComparison.InvariantCultureIgnoreCase);

                    if (index >= 0)
                    {
                        dCount = 2;
                    }
                }

                if (index >= 0 && pattern.Length > dCount)
                {
                    // E.g. "dd.MM.yyyy" becomes "MM.yyyy", "MM/dd/yyyy" becomes "MM/yyyy" and
                    // "M/d/yyyy" becomes "M/yyyy".
                    if (index == 0)
                    {
                        pattern = pattern.Substring(dCount);
                    }
                    else
                    {
                        if (index + dCount < pattern.Length)
                        {
                            pattern = pattern.Substring(0, index) + pattern.Substring(index + dCount);
                        }
                        else
                        {
                            // A day field at the end drops the separator before it instead, e.g.
                            // "yyyy-MM-dd" becomes "yyyy-MM".
                            pattern = pattern.Substring(0, index - 1);
                        }
                    }
                }

                result = dt.ToString(pattern, provider);
            }
        }
        return result;
    }

    /// <summary>
    /// Four-digit year of a tick count after 1900.
    /// </summary>
    private static string FormatYear(double value, IFormatProvider provider)
    {
        string result = string.Empty;
        if (IsValidDateTime(value, out var dt))
            result = dt.ToString("yyyy", provider);
        return result;
    }

    /// <summary>
    /// Unlike the other date formats this needs no tick count after 1900: any value whose
    /// truncation is not zero is shown with the culture's long time pattern, while 0 or 0.5 give an
    /// empty string.
    /// </summary>
    private static string FormatTimeOnly(double value, IFormatProvider provider)
    {
        string result = string.Empty;
        DateTime dt = new DateTime((long)value);

        if (dt != DateTime.MinValue)
        {
            var dtFormat = DateTimeFormatInfo.GetInstance(provider);

            if (dtFormat != null)
            {
                var fmt = dtFormat.LongTimePattern;
                result = dt.ToString(fmt, provider);
            }
        }
        return result;
    }

    /// <summary>
    /// Splits on the culture's time separator and folds up to three parts left to right as result *
    /// 60 + part, so "1:02:03" is 3723 seconds, "2:30" is 150 and "90" is 90.
    /// </summary>
    private static bool TryParseTime(string value, IFormatProvider provider, out double result)
    {
        var success = true;

        var parts = value.Split(new[] { new string(GetTimeSeparator(provider), 1) }, StringSplitOptions.None);

        result = 0;

        if (parts.Length <= MaxTimeParts)
        {
            var decimalSeparator = GetDecimalSeparator(provider);

            for (var index = 0; index < parts.Length && success; index++)
            {
                // A decimal separator is allowed only in the last part, e.g. "1:02:03.5" gives
                // 3723.5 while "1.5:30" fails.
                if (parts[index].IndexOf(decimalSeparator) >= 0)
                {
                    if (index < parts.Length - 1)
                    {
                        success = false;
                    }
                    else
                    {
                        if (double.TryParse(parts[index], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | 
                                                                             NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent, provider, out double x))
                        {
                            result = result * SecondsPerMinute + x;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                }
                else if (int.TryParse(parts[index], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, provider, out int i))
                {
                    // Parts after the first must be below 60, so "1:75" fails while "100:00" gives
                    // 6000; no sign is accepted, and an empty part, as in "1::2", fails the parse.
                    if (index == 0 || i < SecondsPerMinute)
                    {
                        result = result * SecondsPerMinute + i;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }
        }
        else
        {
            success = false;
        }

        return success;
    }

    /// <summary>
    /// These checks throw ArgumentOutOfRangeException carrying the rejected value.
    /// </summary>
    private static void CheckWidth(int width)
    {
        if (!IsValidWidth(width))
        {
            throw new ArgumentOutOfRangeException(nameof(width), width, ExceptionResources.WidthOutOfRange);
        }
    }

    private static void CheckPrecision(int precision)
    {
        if (!IsValidPrecision(precision))
        {
            throw new ArgumentOutOfRangeException(nameof(precision), precision,
                                                  ExceptionResources.PrecisionOutOfRange);
        }
    }

    private static void CheckFormat(DoubleFormat format)
    {
        if (!IsValidFormat(format))
        {
            throw new ArgumentOutOfRangeException(nameof(format), format, ExceptionResources.InvalidNumberFormat);
        }
    }

    /// <summary>
    /// Like the other separator helpers, only the first character of the culture's separator string
    /// is used.
    /// </summary>
    private static char GetDecimalSeparator(IFormatProvider provider)
    {
        var numberFormat = NumberFormatInfo.GetInstance(provider);
        return numberFormat.NumberDecimalSeparator[0];
    }

    private static char GetTimeSeparator(IFormatProvider provider)
    {
        var dtFormat = DateTimeFormatInfo.GetInstance(provider);
        return dtFormat != null
            ? dtFormat.TimeSeparator[0]
            : ':';
    }

    private static char GetDateSeparator(IFormatProvider provider)
    {
        var dtFormat = DateTimeFormatInfo.GetInstance(provider);
        return dtFormat != null
            ? dtFormat.DateSeparator[0]
            : '/';
    }

    /// <summary>
    /// Joins both designators, e.g. "AMPM" for en-US; GetValidCharacters uses the result only as a
    /// set of characters.
    /// </summary>
    private static string GetAmPmDesignators(IFormatProvider provider)
    {
        var dtFormat = DateTimeFormatInfo.GetInstance(provider);
        return dtFormat != null
            ? dtFormat.AMDesignator + dtFormat.PMDesignator
            : string.Empty;
    }

    #endregion
}
