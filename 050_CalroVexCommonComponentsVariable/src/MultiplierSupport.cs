/*
 * Maps each multiplier type to a symbol, a plain-text symbol, alternative spellings, a numeric
 * factor and an XML name. Parallel tables, each nine entries long and in the same order from None
 * to Giga, are indexed by the integer value of MultiplierType. Display code uses the string
 * lookups and GetMultiplier, unit parsing uses RemoveMultiplierString to split a leading
 * multiplier off a unit string, and XML code uses SaveMultiplier and ConvertMultiplier to write
 * and read the names. Any change to the set of multipliers has to be made at the same index in
 * every table.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Globalization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Provides storage for and support of multipliers, such as Mega,  Milli, Micro, etc. including string conversions.
    /// </summary>
    public static class MultiplierSupport
    {
        #region Constants

        /// <summary>
        /// Default element name used by the two-argument SaveMultiplier.
        /// </summary>
        [Localizable(false)]
        public static readonly string MultiplierSectionXmlName = "Multiplier";

        /// <summary>
        /// Symbols for display; RemoveMultiplierString matches these case-sensitively, so m and M
        /// stay distinct.
        /// </summary>
        [Localizable(false)]
        private static readonly string[] MultiplierStrings =
            {
                string.Empty,
                "c",    // Centi
                "m",    // Milli
                "µ",    // Micro
                "n",    // Nano
                "p",    // Pico
                "k",    // Kilo
                "M",    // Mega
                "G"     // Giga
            };

        /// <summary>
        /// Matches the symbol table except for the Micro entry, for output where symbols are not
        /// wanted.
        /// </summary>
        [Localizable(false)]
        private static readonly string[] NonSymbolMultiplierStrings =
            {
                string.Empty, 
                "c",    // Centi
                "m",    // Milli
                "u",    // Micro
                "n",    // Nano
                "p",    // Pico
                "k",    // Kilo
                "M",    // Mega
                "G"     // Giga
            };

        /// <summary>
        /// Bounds used by IsValidMultiplierPower; GetMultiplier changes the factor only for powers
        /// 2 and 3.
        /// </summary>
        public const int MinMultiplierPower = 1;

        public const int MaxMultiplierPower = 3;

        [Localizable(false)]
        private static readonly string[] AlternativeMultiplierStrings =
            {
                string.Empty, 
                string.Empty, 
                string.Empty, 
                "micro",   // Micro
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty
            };

        [Localizable(false)]
        private static readonly string[] AlternativeMultiplierStrings2 =
            {
                string.Empty, 
                string.Empty, 
                string.Empty, 
                "æ",   // Micro
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty
            };

        [Localizable(false)]
        private static readonly string[] AlternativeMultiplierStrings3 =
            {
                string.Empty, 
                string.Empty, 
                string.Empty, 
                "micro ",   // Micro
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty, 
                string.Empty
            };

        /// <summary>
        /// RemoveMultiplierString searches these tables before the symbols, and
        /// GetAlternativeMultiplierStrings collects from them; an empty entry means that type has
        /// no spelling in that table.
        /// </summary>
        private static readonly List<string[]> Alternatives = new List<string[]>
                                                           {
                                                               AlternativeMultiplierStrings,
                                                               AlternativeMultiplierStrings2,
                                                               AlternativeMultiplierStrings3
                                                           };

        /// <summary>
        /// Factor for each type, indexed like the string tables; NumberOfMultipliers returns its
        /// length, 9.
        /// </summary>
        private static readonly double[] Multipliers =
            { 
                1.0, 
                100.0,        // Centi
                1000.0,        // Milli
                1000000.0,        // Micro
                1000000000.0,        // Nano
                1000000000000.0,        // Pico
                .001,        // Kilo
                0.000001,        // Mega
                0.000000001        // Giga
            };

        [Localizable(false)]      
        private static readonly string[] MultiplierXmlNames =
            {
                "None",
                "Centi",
                "Milli",
                "Micro",
                "Nano",
                "Pico",
                "Kilo",
                "Mega",
                "Giga"
            } ;

        #endregion Constants

        #region Properties

        public static int NumberOfMultipliers
        {
            get
            {
                return Multipliers.Length;
            }
        }

        #endregion Properties

        #region Methods

        public static string GetMultiplierString(int index)
        {
            // No range check: an index outside 0 to 8 throws IndexOutOfRangeException.
            return MultiplierStrings[index];
        }

        public static string GetNonSymbolicMultiplierString(int index)
        {
            return NonSymbolMultiplierStrings[index];
        }

        public static string[] GetAlternativeMultiplierStrings(int index)
        {
            // Collects the non-empty entries at the index from each alternative table, in table
            // order; for Micro (index 3) this yields three strings, and any other index gives an
            // empty array.
            List<string> stringList = new List<string>();
            foreach (string[] strings in Alternatives)
            {
                if (!String.IsNullOrEmpty(strings[index]))
                {
                    stringList.Add(strings[index]);
                }
            }
            return stringList.ToArray();
        }

        /// <summary>
        /// Determines whether the specified multiplier is a valid enumerator value defined by <see cref="MultiplierType"/>
        /// </summary>
        /// <param name="multiplier"><see cref="MultiplierType"/> value</param>
        /// <returns></returns>
        public static bool IsValidMultiplierType(MultiplierType multiplier)
        {
            // Compares the integer value, so any value from None through Giga counts as valid.
            return multiplier >= MultiplierType.None && multiplier <= MultiplierType.Giga;
        }

        public static bool IsValidMultiplierPower(int multiplierPower)
        {
            return multiplierPower >= MinMultiplierPower && multiplierPower <= MaxMultiplierPower;
        }

        public static string GetUnitsMultiplierString(MultiplierType multiplier, bool useSymbols)
        {
            // The range check comes before indexing, so an invalid type throws
            // ArgumentOutOfRangeException rather than IndexOutOfRangeException.
            if (IsValidMultiplierType(multiplier))
            {
                if (useSymbols)
                {
                    return MultiplierStrings[(int)multiplier];
                }
                return NonSymbolMultiplierStrings[(int)multiplier];
                
            }
            throw NewInvalidMultiplierTypeException("multiplier", multiplier);
        }
        /// <summary>
        /// Returns the value of the multiplier of a given type to a given power.
        /// </summary>
        /// <param name="multiplier"><see cref="MultiplierType"/>.</param>
        /// <param name="multiplierPower">The power of to raise the multiplier to.</param>
        /// <returns>Multiplier value</returns>
        public static double GetMultiplier(MultiplierType multiplier, int multiplierPower)
        {
            // The type is not range-checked here. Powers other than 2 and 3 return the base
            // factor; for example Milli to power 2 gives 1000 * 1000 = 1000000, and Kilo to power
            // 3 gives 0.001 cubed, about 1e-9.
            double result = Multipliers[(int)multiplier];
            switch (multiplierPower)
            {
                case 2:
                    result *= result;
                    break;

                case 3:
                    result = result * result * result;
                    break;
            }
            return result;
        }

        public static string RemoveMultiplierString(string units, out MultiplierType multiplier)
        {
            bool retValue = false;
            string result = units;
            multiplier = MultiplierType.None;
            // Alternative spellings are tried first, ignoring case; the first table and index
            // whose spelling starts the string wins, and that many characters are cut off the
            // front, so microvolt gives Micro and volt.
            foreach (string[] strings in Alternatives)
            {
                for (int i = 0; i < strings.Length; i++)
                {
                    if (strings[i].Length > 0)
                    {
                        if (string.Compare(units, 0, strings[i], 0, strings[i].Length, true, CultureInfo.CurrentCulture) == 0)
                        {
                            retValue = true;
                            multiplier = (MultiplierType)i;
                            result = units.Substring(strings[i].Length, units.Length - strings[i].Length);
                            break;
                        }
                    }
                }
                if (retValue)
                {
                    break;
                }
            }

            // The symbols are tried only when no spelling matched, and case counts, so mV gives
            // Milli and V while MV gives Mega and V.
            if (!retValue)
            {
                for (int multiplierTypeIndex = 0; multiplierTypeIndex < MultiplierStrings.Length; multiplierTypeIndex++)
                {
                    if (MultiplierStrings[multiplierTypeIndex].Length > 0)
                    {
                        if (string.Compare(units, 0, MultiplierStrings[multiplierTypeIndex], 0, MultiplierStrings[multiplierTypeIndex].Length, false, CultureInfo.CurrentCulture) == 0)
                        {
                            multiplier = (MultiplierType)multiplierTypeIndex;
                            result = units.Substring(MultiplierStrings[multiplierTypeIndex].Length, units.Length - MultiplierStrings[multiplierTypeIndex].Length);
                            break;
                        }
                    }
                }
            }
            // What remains is trimmed; with no match the multiplier stays None and the whole
            // string comes back trimmed.
            return result.Trim();
        }

        public static ArgumentOutOfRangeException NewInvalidMultiplierTypeException(
            [Localizable(false)]
            string parameterName,
            MultiplierType multiplier)
        {
            return new ArgumentOutOfRangeException(parameterName, multiplier,
                        String.Format(VariablesResources.VariableFailure,"Invalid multiplier type."));
        }

        public static ArgumentOutOfRangeException NewInvalidMultiplierTypeException(
            [Localizable(false)]
            string parameterName,
            string value)
        {
            return new ArgumentOutOfRangeException(parameterName, value,
                        String.Format(VariablesResources.VariableFailure,"Invalid multiplier type."));
        }

        public static ArgumentOutOfRangeException NewInvalidMultiplierPowerException(
            string parameterName,
            int multiplierPower)
        {
            return new ArgumentOutOfRangeException(parameterName,
                multiplierPower,
                String.Format(VariablesResources.VariableFailure, "Invalid multiplier power."));
        }
        #endregion Methods

        #region Serialization methods

        public static void SaveMultiplier(XmlWriter writer, MultiplierType multiplier)
        {
            SaveMultiplier(writer, MultiplierSectionXmlName, multiplier);
        }

        public static void SaveMultiplier(XmlWriter writer, string name, MultiplierType multiplier)
        {
            // Writes the XML name of the type, such as Milli; the index is not range-checked.
            writer.WriteStartElement(name);
            writer.WriteString(MultiplierXmlNames[(int)multiplier]);
            writer.WriteEndElement();
        }

        public static MultiplierType ConvertMultiplier(string value)
        {
            // -1 marks that no name has matched yet. Every name is compared ignoring case, and a
            // value matching none throws ArgumentOutOfRangeException.
            MultiplierType retVal = (MultiplierType)(-1);
            for (int i = 0; i < MultiplierXmlNames.Length; i++)
            {
                if (String.Compare(value, MultiplierXmlNames[i], true, CultureInfo.InvariantCulture) == 0)
                {
                    retVal = (MultiplierType)i;
                }
            }
            if (retVal == (MultiplierType)(-1))
            {
                throw NewInvalidMultiplierTypeException("value", value);
            }
            return retVal;
        }
        #endregion Serialization methods
    }
}
