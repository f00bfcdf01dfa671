/*
 * Builds compound unit strings by dividing or multiplying two unit texts, cancelling base units
 * that appear on both sides. Each input is split at its first top-level '/' into '.'-separated
 * factors, and each factor is split into a base unit and a superscript exponent. The exponents
 * collect in two dictionaries, one for the numerator and one for the denominator, and a factor
 * added to one side first cancels against the same base on the other side. The dictionaries are
 * then written back as text with superscript exponents, "1" for an empty numerator and parentheses
 * around a denominator of more than one factor. Both public combine methods share this pipeline
 * and differ only in which side the second unit lands on.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Common.Variables
{
    public static class CompoundUnitsGenerator
    {
        /// <summary>
        /// Combines numerator and denominator units in proper format 
        /// </summary>
        /// <param name="numeratorUnit">Units for numerator</param>
        /// <param name="denominatorUnit">Units for denominator</param>
        /// <returns>Combined unit string</returns>
        public static string CombineUnitsDivision(string numeratorUnit, string denominatorUnit)
        {
            // Both dictionaries map a base unit to its exponent and start empty on each call, so
            // no state is shared between calls.
            var numerator = new Dictionary<string, int>();
            var denominator = new Dictionary<string, int>();

            ParseUnit(numeratorUnit, numerator, denominator, true);
            // Parsing the denominator unit with isNumerator false swaps its sides, so its own
            // denominator factors end up in the result's numerator. Example: "m" divided by "1/s"
            // puts m and s both in the numerator and gives "m.s".
            ParseUnit(denominatorUnit, numerator, denominator, false);

            // Example: "m" over "s²" gives numerator {m:1} and denominator {s:2}, formatted as
            // "m/s²"; "m" over "m" cancels completely and returns an empty string.
            string result = FormatUnit(numerator, denominator);
            return result;
        }

        /// <summary>
        /// Combines two units in multiplication
        /// </summary>
        public static string CombineUnitsMultiplication(string unit1, string unit2)
        {
            var numerator = new Dictionary<string, int>();
            var denominator = new Dictionary<string, int>();

            ParseUnit(unit1, numerator, denominator, true);
            // Both units go to the numerator side, so a factor of the second unit cancels against
            // the first unit's denominator. Example: "m/s" times "s" removes s from the
            // denominator and returns "m".
            ParseUnit(unit2, numerator, denominator, true);

            string result = FormatUnit(numerator, denominator);
            return result;
        }

        /// <summary>
        /// Helper method to generate superscript exponent from integer value
        /// </summary>
        public static string ToSuperScript(this int number)
        {
            // Because exponents 0 and 1 produce no text, callers can append the result to a base
            // unit without checking the exponent first.
            if (number == 0 || number == 1) return ""; //0th or 1st power raises nothing

            string result = "";
            if (number < 0)
            {   //if negative num add '-' character and multiply again by negative so num > 0
                // The minus is written in its superscript form and the number is made positive so
                // that every character of its decimal text is a digit that can index the
                // superscript string below.
                result = '⁻'.ToString();
                number *= -1;
            }

            // Each decimal digit d is replaced by the character at index d of the superscript
            // digit string. Example: -12 becomes the superscript minus followed by superscript one
            // and superscript two.
            result += new string(
                   number.ToString().ToCharArray()
                   .Select(x => "⁰¹²³⁴⁵⁶⁷⁸⁹"[x - '0']).ToArray()
            );

            return result;
        }

        /// <summary>
        /// Adds new units to numerator or denominator dictionary
        /// </summary>
        private static void ParseUnit(string unit, Dictionary<string, int> num, Dictionary<string, int> denom, bool isNumerator)
        {
            // Null or blank units add nothing, so an empty operand of a division or product
            // contributes no factors.
            if (string.IsNullOrWhiteSpace(unit)) return;

            (var numeratorFactors, var denominatorFactors) = SplitCompoundUnit(unit);

            // On the numerator side the unit's own numerator factors go up and its denominator
            // factors go down; on the denominator side the roles are reversed. Each AddRange call
            // names the opposite dictionary as the one to cancel against.
            if (isNumerator)
            {
                AddRange(num, denom, numeratorFactors);
                AddRange(denom, num, denominatorFactors);
            }
            else
            {
                AddRange(denom, num, numeratorFactors);
                AddRange(num, denom, denominatorFactors);
            }
        }
        /// <summary>
        /// Only the first '/' outside parentheses splits the text, and everything after it,
        /// including any further slash, is passed on as denominator text. The depth counter keeps a
        /// slash inside "(...)" as part of a factor.
        /// </summary>
        private static (List<string> numerator, List<string> denominator) SplitCompoundUnit(string unit)
        {
            var numeratorFactors = new List<string>();
            var denominatorFactors = new List<string>();

            // Find top-level '/' (not inside parentheses)
            int depth = 0;
            int slashIndex = -1;
            for (int i = 0; i < unit.Length; i++)
            {
                if (unit[i] == '(') depth++;
                else if (unit[i] == ')') depth--;
                else if (unit[i] == '/' && depth == 0)
                {
                    slashIndex = i;
                    break;
                }
            }

            if (slashIndex == -1)
            {
                // No division: all factors are numerator
                numeratorFactors.AddRange(SplitFactors(unit));
            }
            else
            {
                string numerator = unit.Substring(0, slashIndex).Trim();
                // A literal "1" left of the slash stands for no factors, so "1/s" yields an empty
                // numerator list and a denominator of s.
                if (numerator == "1") numerator = ""; // "1/x" has no numerator factors
                string denominator = unit.Substring(slashIndex + 1).Trim();

                numeratorFactors.AddRange(SplitFactors(numerator));
                denominatorFactors.AddRange(SplitFactors(denominator));
            }
            return (numeratorFactors, denominatorFactors);
        }

        /// <summary>
        /// Splits a product on '.' characters outside parentheses. Example: "kg.log(m.s)" gives
        /// "kg" and "log(m.s)", because the dot inside log(...) is at depth 1.
        /// </summary>
        private static List<string> SplitFactors(string multipliedUnits)
        {
            var result = new List<string>();
            if (string.IsNullOrWhiteSpace(multipliedUnits)) return result;

            multipliedUnits = multipliedUnits.Trim();

            // Parentheses wrapping the whole text, such as FormatUnit writes around a multi-factor
            // denominator, are stripped once, so "(m.s)" splits into m and s.
            if (multipliedUnits.StartsWith("(") && multipliedUnits.EndsWith(")"))
            {
                // Remove only the outermost parentheses
                multipliedUnits = multipliedUnits.Substring(1, multipliedUnits.Length - 2).Trim();
            }

            var sb = new System.Text.StringBuilder();
            int depth = 0;

            for (int i = 0; i < multipliedUnits.Length; i++)
            {
                char ch = multipliedUnits[i];

                if (ch == '(')
                {
                    depth++;
                    sb.Append(ch);
                }
                else if (ch == ')')
                {
                    depth--;
                    // A closing parenthesis with no opening one before it throws FormatException;
                    // an unclosed opening parenthesis is not reported and stays in the factor
                    // text.
                    if (depth < 0)
                        throw new FormatException("Mismatched parentheses.");
                    sb.Append(ch);
                }
                else if (ch == '.' && depth == 0)
                {
                    // Segments left empty by ".." or a leading dot are skipped instead of being
                    // added as empty factors.
                    if (sb.Length > 0)
                    {
                        result.Add(sb.ToString().Trim());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(ch);
                }
            }

            // The factor after the last dot is added here, because the loop only emits a factor
            // when it reaches a dot.
            if (sb.Length > 0)
            {
                result.Add(sb.ToString().Trim());
            }

            return result;
        }

        /// <summary>
        /// Example: numerator {m:1} with an empty denominator returns "m"; an empty numerator with
        /// denominator {m:1, s:2} returns "1/(m.s²)". Factors appear in the dictionaries'
        /// enumeration order.
        /// </summary>
        private static string FormatUnit(Dictionary<string, int> numerator, Dictionary<string, int> denominator)
        {
            //if unit is 1 it is perceived as no unit since UI shows mostly blank to 1
            string numeratorUnits = string.Join(".", numerator.Select(x => GetExponentialUnit(x)));
            string denominatorUnits = string.Join(".", denominator.Select(x => GetExponentialUnit(x)));
            if(numerator.Count == 0 && denominator.Count == 0) return "";
            if (numerator.Count == 0) numeratorUnits = "1";
            if (denominator.Count == 0) return numeratorUnits;
            return numeratorUnits + "/" +  (denominator.Count > 1 ? "(" + denominatorUnits + ")" : denominatorUnits) ;
        }

        /// <summary>
        /// Each factor is first cancelled against removeFromDict, and only what is left is added to
        /// addToDict. Example with s² in removeFromDict: adding s¹ lowers it to s¹ and adds
        /// nothing; adding s³ removes s and adds s¹; adding s² removes s and adds nothing, because
        /// the remainder is zero.
        /// </summary>
        private static void AddRange(Dictionary<string, int> addToDict,
                                     Dictionary<string, int> removeFromDict,
                                     List<string> items)
        {
            foreach (var item in items)
            {
                var (baseUnit, exponent) = ParseExponentialUnit(item);

                // Cancel against other dictionary (opposite side)
                if (removeFromDict.ContainsKey(baseUnit))
                {
                    int existing = removeFromDict[baseUnit];
                    if (existing > exponent)
                    {
                        removeFromDict[baseUnit] -= exponent;
                    }
                    else
                    {
                        removeFromDict.Remove(baseUnit);
                    }
                    exponent -= existing; // whatever remains
                }

                // Only a positive remainder is stored, so a factor whose exponent is used up by
                // cancellation, or that is written with exponent zero, is dropped.
                if (exponent > 0)
                {
                    if (addToDict.ContainsKey(baseUnit))
                    {
                        addToDict[baseUnit] += exponent;
                    }
                    else
                    {
                        addToDict[baseUnit] = exponent;
                    }
                }
            }
        }


        /// <summary>
        /// Exponent 1 is written as the bare base unit; any other value gets its superscript digits
        /// appended, so ("s", 2) becomes "s²".
        /// </summary>
        private static string GetExponentialUnit(KeyValuePair<string, int> kvp)
        {
            //1 is noticed as no unit from UI perspective
            if (kvp.Value == 1) return kvp.Key;
            return kvp.Key + ToSuperScript(kvp.Value);
        }

        /// <summary>
        /// A "log(...)" factor is kept whole with exponent 1, so superscripts inside it are not
        /// read as its exponent.
        /// </summary>
        private static (string baseUnit, int exponent) ParseExponentialUnit(string s)
        {
            // Empty text, which SplitFactors can produce from a blank segment, becomes an empty
            // base unit with exponent 1.
            if (string.IsNullOrEmpty(s))
            {
                return ("", 1);
            }

            if (s.StartsWith("log(") && s.EndsWith(")"))
            {
                return (s, 1); // Treat as base unit with exponent 1
            }

            // Step 1: Split base and exponent
            int i = 0;
            // The base unit is everything before the first superscript digit: "m²" gives base "m",
            // and "kg" gives base "kg" with no exponent characters.
            while (i < s.Length && !SuperscriptToDigit.ContainsKey(s[i]))
            {
                i++;
            }

            string baseUnit = s.Substring(0, i);
            var exponentChars = new System.Text.StringBuilder();

            for (int j = i; j < s.Length; j++)
            {
                // Every character after the base must be a superscript digit, so "m²s" throws
                // FormatException at position 2.
                if (SuperscriptToDigit.TryGetValue(s[j], out char digit))
                {
                    exponentChars.Append(digit);
                }
                else
                {
                    throw new FormatException($"Invalid superscript character: '{s[j]}' at position {j}");
                }
            }

            if (exponentChars.Length == 0)
            {
                // Default exponent is 1 if none found
                return (baseUnit, 1);
            }

            // Step 2: Convert exponentChars to int normally now
            int exponent = int.Parse(exponentChars.ToString());

            return (baseUnit, exponent);
        }
        /// <summary>
        /// Reverses the digit string used by ToSuperScript by mapping each superscript digit to its
        /// ASCII digit; ParseExponentialUnit also uses the keys to find where an exponent starts.
        /// </summary>
        private static readonly Dictionary<char, char> SuperscriptToDigit = new Dictionary<char, char>
        {
            {'\u2070', '0'}, {'\u00B9', '1'}, {'\u00B2', '2'}, {'\u00B3', '3'}, {'\u2074', '4'},
            {'\u2075', '5'}, {'\u2076', '6'}, {'\u2077', '7'}, {'\u2078', '8'}, {'\u2079', '9'}
        };
    }
}
