/*
 * Each formatter turns a cell value of one data type into display text. FormatString returns null
 * for null and FormatDouble returns an empty string; the others throw on null because they call
 * ToString or cast directly.
 */
using System;
using System.Globalization;
using System.Net;

namespace CalroVex.Common.LightListView
{
    public class FormatString : IStringFormatter
    {
        public string GetString(object x)
        {
            return x?.ToString();
        }
    }

    public class FormatTime : IStringFormatter
    {
        public string GetString(object x)
        {
            return x is DateTime
                ? ((DateTime)x).ToString(CultureInfo.CurrentCulture)
                : x.ToString();
        }
    }

    public class FormatTimeMilliseconds : IStringFormatter
    {
        /// <summary>
        /// Static, so it is built once from the culture active at first use and shared by all
        /// instances; a later culture change does not rebuild it.
        /// </summary>
        private static string pattern;

        public string GetString(object x)
        {
            var flag = true;
            var empty = string.Empty;
            if (x is DateTime)
            {
                if (string.IsNullOrEmpty(pattern))
                {
                    pattern = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                              CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
                    // Milliseconds are inserted after the last seconds specifier, e.g. "M/d/yyyy
                    // h:mm:ss tt" becomes "M/d/yyyy h:mm:ss.fff tt"; a pattern with no "ss" is
                    // used unchanged.
                    var num = pattern.LastIndexOf("ss");
                    if (num >= 0)
                        pattern = pattern.Insert(num + 2, ".fff");
                }

                if (!string.IsNullOrEmpty(pattern))
                {
                    empty = ((DateTime)x).ToString(pattern);
                    flag = false;
                }
            }

            if (flag)
                empty = x.ToString();
            return empty;
        }
    }

    public class FormatTimeSpan : IStringFormatter
    {
        public string GetString(object x)
        {
            return x.ToString();
        }
    }

    public class FormatInt : IStringFormatter
    {
        public string GetString(object x)
        {
            return x.ToString();
        }
    }

    public class FormatDouble : IStringFormatter
    {
        public string GetString(object x)
        {
            // F2 works for any numeric value and uses the current culture's decimal separator,
            // e.g. 3.14159 shows as 3.14.
            return $"{x:F2}";
        }
    }

    public class FormatGUID : IStringFormatter
    {
        public string GetString(object x)
        {
            return x.ToString();
        }
    }

    public class FormatIP : IStringFormatter
    {
        public string GetString(object x)
        {
            return string.Format(new IPAddress((long)x).ToString());
        }
    }
}
