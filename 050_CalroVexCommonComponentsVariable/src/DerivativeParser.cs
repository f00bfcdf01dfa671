/*
 * Classifies derivative label text into a DerivativeType and two flags telling whether the y and x
 * parts are log transformed. ParseDerivativeText first picks the type from fixed prefixes and a
 * suffix. ParseLog then applies type-specific regular expressions, but only when "log(" occurs
 * somewhere in the text. DerivativeInfo carries the three results.
 */
using System;
using System.Text.RegularExpressions;

namespace CalroVex.CommonComponents.Variables
{
    public class DerivativeInfo
    {
        public DerivativeInfo(DerivativeType type, bool yIsLog, bool xIsLog)
        {
            Type = type;
            YIsLog = yIsLog;
            XIsLog = xIsLog;
        }

        /// <summary>
        /// Type of derivative
        /// </summary>
        public DerivativeType Type { get; set; }
        /// <summary>
        /// Whether the Y units have been log transformed
        /// </summary>
        public bool YIsLog { get; set; }
        /// <summary>
        /// Whether the X units have been log transformed
        /// </summary>
        public bool XIsLog { get; set; }
    }

    /// <summary>
    /// Parses derivative text into derivative info
    /// </summary>
    public class DerivativeParser
    {
        private const string DerivPrefix = "d(";
        /// <summary>
        /// The backslashes are literal characters of the label text, written escaped in the C#
        /// string.
        /// </summary>
        private const string SecondDerivPrefix = "d\\u 2\\r (";
        private const string IntegralPrefix = "Int ";
        private const string SensSuffix = " sens.";

        private static readonly Regex LogRegex = new Regex("log\\(");

        private static readonly Regex DerivY = new Regex("^d\\(log\\(");
        private static readonly Regex DerivX = new Regex(" \\) / d\\(log\\(");

        /// <summary>
        /// The backslashes are escaped twice so that the pattern matches the same literal
        /// backslashes as SecondDerivPrefix, followed by "log(".
        /// </summary>
        private static readonly Regex SecondDerivY = new Regex("^d\\\\u 2\\\\r \\(log\\(");

        private static readonly Regex IntegralY = new Regex("^Int log\\(");
        private static readonly Regex IntegralX = new Regex(" dlog\\(");

        private static readonly Regex SensY = new Regex("^log\\(");
        private static readonly Regex SensX = new Regex(" log\\(.+\\) sens\\.$");

        /// <summary>
        /// Throws ArgumentNullException for null text and ArgumentException when no derivative type
        /// is recognised.
        /// </summary>
        public DerivativeInfo ParseDerivativeText(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("Derivative text parameter null.");
            }

            DerivativeType type = ParseDerivativeType(text);
            (bool YIsLog, bool XIsLog) isLog = ParseLog(text, type);

            return new DerivativeInfo(type, isLog.YIsLog, isLog.XIsLog);
        }

        private DerivativeType ParseDerivativeType(string text)
        {
            // Prefixes are tested before the suffix, so text that starts with "d(" and ends with "
            // sens." counts as a Derivative.
            if (text.StartsWith(DerivPrefix))
            {
                return DerivativeType.Derivative;
            }
            if (text.StartsWith(SecondDerivPrefix))
            {
                return DerivativeType.SecondDerivative;
            }
            if (text.StartsWith(IntegralPrefix))
            {
                return DerivativeType.Integral;
            }
            if (text.EndsWith(SensSuffix))
            {
                return DerivativeType.Sensitivity;
            }
            throw new ArgumentException("Failed to find derivative type in argument 'text': " + text + ".");
        }

        private (bool YIsLog, bool XIsLog) ParseLog(string text, DerivativeType type)
        {
            // If no log( matches at all then there's no transformation
            if (LogRegex.Matches(text).Count < 1)
            {
                return (false, false);
            }

            // Otherwise parse based on type. If it has the transform symbol but is not one of these types then it's also just the default
            switch (type)
            {
                case DerivativeType.Derivative:
                    // Example: "d(log(P) ) / d(log(t) )" gives Y true, because it starts with
                    // "d(log(", and X true, because it contains " ) / d(log(".
                    return ParseDerivativeLog(text);
                case DerivativeType.SecondDerivative:
                    return ParseSecondDerivLog(text);
                case DerivativeType.Integral:
                    return ParseIntegralLog(text);
                case DerivativeType.Sensitivity:
                default:
                    return ParseSensitivityLog(text);
            }
        }

        private (bool YIsLog, bool XIsLog) ParseDerivativeLog(string text)
        {
            return (DerivY.IsMatch(text), DerivX.IsMatch(text));
        }

        private (bool YIsLog, bool XIsLog) ParseSecondDerivLog(string text)
        {
            // Second derivatives reuse the first-derivative x pattern; only the y pattern differs,
            // following the second-derivative prefix.
            return (SecondDerivY.IsMatch(text), DerivX.IsMatch(text));
        }

        private (bool YIsLog, bool XIsLog) ParseIntegralLog(string text)
        {
            return (IntegralY.IsMatch(text), IntegralX.IsMatch(text));
        }

        private (bool YIsLog, bool XIsLog) ParseSensitivityLog(string text)
        {
            // Y is log when the text starts with "log(", and X is log when " log(...) sens." ends
            // the text. Example: "log(P) log(k) sens." sets both flags.
            return (SensY.IsMatch(text), SensX.IsMatch(text));
        }
    }
}
