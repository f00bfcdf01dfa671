/*
 * Turns a loosely typed InfoEx dictionary into a ControlPanelSignalsData with one Signals item per
 * dictionary found under the "Signals" key. Name and Unit are read as text, and Value goes through
 * TryParseDoubleNullable, which reduces any number-like object to a finite double or null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    internal static class ControlPanelSignalsInfoExMapper
    {
        internal static ControlPanelSignalsData Map(Dictionary<string, object> infoEx)
        {
            var list = new List<ControlPanelSignalItem>();

            // A null dictionary, a missing key or a non-enumerable value gives an empty list,
            // never a null one. A string value is enumerable, but all its characters are skipped
            // below.
            if (infoEx != null &&
                infoEx.TryGetValue("Signals", out var signalsObj) &&
                signalsObj is IEnumerable enumerable)
            {
                foreach (var item in enumerable)
                {
                    // Entries that are not string-keyed dictionaries are dropped, so the output
                    // can be shorter than the input.
                    if (!(item is Dictionary<string, object> dict))
                    {
                        continue;
                    }

                    // A missing key leaves the out value null, so the matching property ends up
                    // null.
                    dict.TryGetValue("Name", out var nameObj);
                    dict.TryGetValue("Unit", out var unitObj);
                    dict.TryGetValue("Value", out var valueObj);

                    list.Add(new ControlPanelSignalItem
                    {
                        Name = nameObj?.ToString(),
                        Unit = unitObj?.ToString(),
                        Value = TryParseDoubleNullable(valueObj)
                    });
                }
            }

            return new ControlPanelSignalsData
            {
                Signals = list
            };
        }

        private static double? TryParseDoubleNullable(object value)
        {
            if (value == null)
            {
                return null;
            }

            if (value is double d)
            {
                return double.IsNaN(d) || double.IsInfinity(d) ? null : (double?)d;
            }

            if (value is float f)
            {
                return float.IsNaN(f) || float.IsInfinity(f) ? null : (double?)f;
            }

            // This branch covers strings, integers, decimals and bool, where true gives 1. Strings
            // parse with the invariant culture, so "2.5" gives 2.5. A conversion that throws, such
            // as from a DateTime, yields null. A string like "1e400" also ends as null, whether
            // parsing throws or returns infinity.
            if (value is IConvertible)
            {
                try
                {
                    var c = Convert.ToDouble(value, CultureInfo.InvariantCulture);
                    return double.IsNaN(c) || double.IsInfinity(c) ? null : (double?)c;
                }
                catch
                {
                    return null;
                }
            }

            return double.TryParse(
                value.ToString(),
                NumberStyles.Any,
                CultureInfo.InvariantCulture,
                out var parsed) && !double.IsNaN(parsed) && !double.IsInfinity(parsed)
                ? parsed
                : (double?)null;
        }
    }
}
