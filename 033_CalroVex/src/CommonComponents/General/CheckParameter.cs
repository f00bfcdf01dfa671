/*
 * Argument guards that throw when a check fails and otherwise return with no effect. The void For*
 * methods throw a standard argument exception whose text comes from ExceptionResources, and every
 * one of them passes additionalMessage, when given, as the exception's parameter name. The generic
 * ThrowIf* methods return the checked value, so a call can wrap an assignment. Before throwing,
 * they build a description of their arguments and hand it to CallDebugFail. No state is kept, so
 * calls can come in any order.
 */
using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public static class CheckParameter
    {
        /// <summary>
        /// Throws ArgumentNullException only for a null reference. Without additionalMessage, the
        /// single-argument ArgumentNullException constructor is used, so the resource text becomes
        /// the parameter name rather than the message.
        /// </summary>
        public static void ForNull(object parameter, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter == null)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentNullException(additionalMessage, ExceptionResources.NullParameterError);
                }
                else
                {
                    throw new ArgumentNullException(ExceptionResources.NullParameterError);
                }
            }
        }

        /// <summary>
        /// Treats "" like null: both throw ArgumentNullException. Whitespace such as " " passes,
        /// because string.IsNullOrEmpty does not trim.
        /// </summary>
        public static void ForNullOrEmpty(string parameter, [Localizable(false)] string additionalMessage = null)
        {
            if (string.IsNullOrEmpty(parameter))
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentNullException(additionalMessage, ExceptionResources.NullParameterError);
                }
                else
                {
                    throw new ArgumentNullException(ExceptionResources.NullParameterError);
                }
            }
        }

        /// <summary>
        /// Both bounds are inclusive. With min 1 and max 10, the values 1 and 10 pass, while 0 and
        /// 11 throw. The failing value is carried in ActualValue.
        /// </summary>
        public static void ForOutOfRange(int parameter, int min, int max, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter < min || parameter > max)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    // nameof(parameter) is the literal "parameter", not the caller's argument
                    // name.
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Both bound checks are delegated to DoubleRange, so how values at or near min and max are
        /// treated depends on that helper's comparisons.
        /// </summary>
        public static void ForOutOfRange(double parameter, double min, double max, string additionalMessage = null)
        {
            if (!DoubleRange.ValueGreaterThanOrEqual(parameter, min)
                || !DoubleRange.ValueLessThanOrEqual(parameter, max))
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Only NaN fails; infinities pass. The two branches throw different exception types:
        /// ArgumentException when additionalMessage is given, ArgumentOutOfRangeException
        /// otherwise.
        /// </summary>
        public static void ForNaN(double parameter, string additionalMessage = null)
        {
            if (double.IsNaN(parameter))
            {
                if (additionalMessage != null)
                {
                    // ArgumentException takes (message, paramName), the reverse of the
                    // ArgumentNullException calls above, so additionalMessage still lands in
                    // ParamName.
                    throw new ArgumentException(ExceptionResources.NaNParameterError, additionalMessage);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ExceptionResources.NaNParameterError);
                }
            }
        }

        /// <summary>
        /// Zero fails here, unlike ForZeroOrPositive. Whether values very close to zero count as
        /// positive is decided by DoubleRange.ValueGreaterThan.
        /// </summary>
        public static void ForPositive(double parameter, string additionalMessage = null)
        {
            if (!DoubleRange.ValueGreaterThan(parameter, 0))
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentException(ExceptionResources.NotPositiveParameterError, additionalMessage);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ExceptionResources.NotPositiveParameterError);
                }
            }
        }

        /// <summary>
        /// Accepts zero and anything DoubleRange treats as at least zero. Negative values throw.
        /// </summary>
        public static void ForZeroOrPositive(double parameter, string additionalMessage = null)
        {
            if (!DoubleRange.ValueGreaterThanOrEqual(parameter, 0))
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentException(ExceptionResources.NotZeroOrPositiveParameterError, additionalMessage);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(ExceptionResources.NotZeroOrPositiveParameterError);
                }
            }
        }

        /// <summary>
        /// Lower bound only, inclusive: with min 0, the value 0 passes and -1 throws.
        /// </summary>
        public static void ForMinimum(int parameter, int min, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter < min)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Upper bound only, inclusive: with max 5, the value 5 passes and 6 throws.
        /// </summary>
        public static void ForMaximum(int parameter, int max, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter > max)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Any value other than expected throws ArgumentOutOfRangeException, not ArgumentException.
        /// </summary>
        public static void ForEquality(int parameter, int expected, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter != expected)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Uses string ==, which is an ordinal, case-sensitive comparison. Two nulls count as
        /// equal, while null against "" throws.
        /// </summary>
        public static void ForEquality(string parameter, string expected, string additionalMessage = null)
        {
            if (parameter != expected)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentOutOfRangeException(additionalMessage, parameter, ExceptionResources.OutOfRangeParameterError);
                }
                else
                {
                    throw new ArgumentOutOfRangeException(nameof(parameter), parameter, ExceptionResources.OutOfRangeParameterError);
                }
            }
        }

        /// <summary>
        /// Compares exact runtime types, so a derived instance does not match its base type. Both
        /// arguments must be non-null, because calling GetType on null throws
        /// NullReferenceException before any check runs.
        /// </summary>
        public static void ForMismatchedType(object parameter, object mustMatch, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter.GetType() != mustMatch.GetType())
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentException(ExceptionResources.MismatchedParameterTypeError, additionalMessage);
                }
                else
                {
                    throw new ArgumentException(ExceptionResources.MismatchedParameterTypeError);
                }
            }
        }

        /// <summary>
        /// Meant to follow an `as` cast: a null result means the cast failed, and it is reported as
        /// an incompatible type rather than as a null argument. Comment.CopyFrom uses it this way.
        /// </summary>
        public static void ForAsFailure(object parameter, [Localizable(false)] string additionalMessage = null)
        {
            if (parameter == null)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentException(ExceptionResources.IncompatibleParameterTypeError, additionalMessage);
                }
                else
                {
                    throw new ArgumentException(ExceptionResources.IncompatibleParameterTypeError);
                }
            }
        }

        /// <summary>
        /// Only checks equality; it does not check which size is larger or whether either is
        /// negative.
        /// </summary>
        public static void ForMismatchedSize(int size1, int size2, string additionalMessage = null)
        {
            if (size1 != size2)
            {
                if (additionalMessage != null)
                {
                    throw new ArgumentException(ExceptionResources.MismatchedSizeError, additionalMessage);
                }
                else
                {
                    throw new ArgumentException(ExceptionResources.MismatchedSizeError);
                }
            }
        }

        /// <summary>
        /// Returns parameter unchanged on success, so it can be used inline. For a non-nullable
        /// value type T, the null test is always false and the value is always returned.
        /// </summary>
        public static T ThrowIfNull<T>(T parameter, [Localizable(false)] string parameterName, [Localizable(false)] string additionalMessage = null, bool callDebug = true)
        {
            if (parameter == null)
            {
                // additionalMessage may be null, and string.Format renders it as empty. The text
                // goes only to CallDebugFail; the exception thrown below does not carry it.
                string s = string.Format("Parameter {0} cannot be null. {1}", parameterName, additionalMessage);
                CallDebugFail(s, callDebug);
                throw new ArgumentNullException(ExceptionResources.NullParameterError);
            }
            else
            {
                return parameter;
            }
        }

        /// <summary>
        /// Bounds are inclusive through CompareTo, so minValue and maxValue themselves pass. A null
        /// value or null bound throws ArgumentNullException, an out-of-range value
        /// ArgumentOutOfRangeException. The formatted description of all arguments becomes the
        /// exception's ParamName.
        /// </summary>
        public static T ThrowIfOutOfRange<T>(T parameter, T minValue, T maxValue, [Localizable(false)] string parameterName, [Localizable(false)] string additionalMessage = null, bool callDebug = true) where T : IComparable
        {
            // Null checks come first, so the || short-circuits before CompareTo is ever called on
            // a null parameter.
            if (parameter == null || minValue == null || maxValue == null || parameter.CompareTo(minValue) < 0 || parameter.CompareTo(maxValue) > 0)
            {
                // Example with an int value of 11, minValue 1, maxValue 10, parameterName "count"
                // and no additionalMessage: s becomes "parameterName: 'count', parameter: '11',
                // minValue: '1', maxValue: '10', additionalMessage: ''".
                string s = string.Format("{0}: '{1}', {2}: '{3}', {4}: '{5}', {6}: '{7}', {8}: '{9}'",
                    nameof(parameterName), parameterName, nameof(parameter), parameter, nameof(minValue), minValue, nameof(maxValue), maxValue, nameof(additionalMessage), additionalMessage);
                CallDebugFail(s, callDebug);
                // The failing condition is tested again to choose the exception type: a null value
                // or null bound gives ArgumentNullException, and everything else here is a range
                // failure.
                if (parameter == null || minValue == null || maxValue == null)
                {
                    throw new ArgumentNullException(s, ExceptionResources.NullParameterError);
                }
                throw new ArgumentOutOfRangeException(s, parameter, ExceptionResources.OutOfRangeParameterError);
            }
            else
            {
                return parameter;
            }
        }

        /// <summary>
        /// Checks only the lower bound, inclusively, through CompareTo. A value equal to minValue
        /// is returned.
        /// </summary>
        public static T ThrowIfLessThan<T>(T parameter, T minValue, [Localizable(false)] string parameterName, [Localizable(false)] string additionalMessage = null, bool callDebug = true) where T : IComparable
        {
            if (parameter == null || minValue == null || parameter.CompareTo(minValue) < 0)
            {
                string s = string.Format("{0}: '{1}', {2}: '{3}', {4}: '{5}', {6}: '{7}'",
                    nameof(parameterName), parameterName, nameof(parameter), parameter, nameof(minValue), minValue, nameof(additionalMessage), additionalMessage);
                CallDebugFail(s, callDebug);
                // A null parameter or null minValue is reported as ArgumentNullException, with the
                // formatted description as its parameter name.
                if (parameter == null || minValue == null)
                {
                    throw new ArgumentNullException(s, ExceptionResources.NullParameterError);
                }
                throw new ArgumentOutOfRangeException(s, parameter, ExceptionResources.OutOfRangeParameterError);
            }
            else
            {
                return parameter;
            }
        }

        /// <summary>
        /// Checks only the upper bound, inclusively. A value equal to maxValue is returned, and one
        /// that CompareTo ranks above it throws.
        /// </summary>
        public static T ThrowIfMoreThan<T>(T parameter, T maxValue, [Localizable(false)] string parameterName, [Localizable(false)] string additionalMessage = null, bool callDebug = true) where T : IComparable
        {
            if (parameter == null || maxValue == null || parameter.CompareTo(maxValue) > 0)
            {
                string s = string.Format("{0}: '{1}', {2}: '{3}', {4}: '{5}', {6}: '{7}'",
                    nameof(parameterName), parameterName, nameof(parameter), parameter, nameof(maxValue), maxValue, nameof(additionalMessage), additionalMessage);
                CallDebugFail(s, callDebug);
                if (parameter == null || maxValue == null)
                {
                    throw new ArgumentNullException(s, ExceptionResources.NullParameterError);
                }
                throw new ArgumentOutOfRangeException(s, parameter, ExceptionResources.OutOfRangeParameterError);
            }
            else
            {
                return parameter;
            }
        }

        /// <summary>
        /// Called by each ThrowIf* method with its formatted message, just before the exception is
        /// thrown. callDebug carries the caller's flag unchanged.
        /// </summary>
        public static void CallDebugFail(string message, bool callDebug)
        {
            if (callDebug)
            {
            }
        }
    }
}
