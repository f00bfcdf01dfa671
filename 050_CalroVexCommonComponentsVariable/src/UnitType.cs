#region Using directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.CommonComponents.General;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using DoubleFormat = CalroVex.CommonComponents.General.DoubleFormatter.DoubleFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

#endregion

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Unit definition that maps values between base units and display units. Each converter in the
    /// chain reads its own 4-bit slice of a packed units index. Scale factors and prefix
    /// multipliers are applied around the chain.
    /// </summary>
    public class UnitType
       : IVariableUnits,
            CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
            CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable,
            CalroVex.CommonComponents.General.FastSerialization.IVersionable
    {
        #region Constants

        /// <summary>
        /// Placeholder converter name. It is used when a ConversionType element is read before the
        /// Converter at the same position. CheckConverters drops the list if only placeholders
        /// remain.
        /// </summary>
        private const string TemporaryConverterName = "Temporary";
        #endregion

        #region Fields
        private static readonly int StyleKey
        = VariablePreferences.GetKey("style");

        private Guid _id;
        private UnitCollection _units;

        private FactorCollection _factors;
        private UnitMultipliers _multipliers = new UnitMultipliers();


        private List<ConverterData> _converters;

        private DisplaySettingsCollection _displaySettingsCollection;

        private VariableAttributeObjectList<UnitSeparators> _separatorsList;

        #region Serialization Constants
        /// <summary>
        /// Version 2 adds the count and data of the converters after the first to the binary
        /// stream. FastReadContent reads them only when the file version is above 1.
        /// </summary>
        private const int SerializationVersion = 2;

        #endregion
        #endregion

        #region Declarations
        #region Something
        /// <summary>
        /// The index of each string equals the ConversionType enum value. LoadConversionType and
        /// Save both rely on that order, so keep it in step with the enum.
        /// </summary>
        [System.ComponentModel.Localizable(false)]
        private static readonly string[] ConversionTypeStrings = new string[]
        {
                   "Normal", "Inverse", "Relative"
        };


        #endregion

        /// <summary>
        /// SeparateExternalFactors - used in GetConverterPreferences.
        /// </summary>
        public enum SeparateExternalFactors
        {
            /// <summary>
            /// No - do not separate the external factors.
            /// </summary>
            No,

            /// <summary>
            /// Yes - separate the external factors.
            /// </summary>
            Yes
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor. After constructing call Load to fill fields.
        /// </summary>
        public UnitType()
        {
            _id = Guid.NewGuid();
            _units = new UnitCollection();
            _factors = new FactorCollection();
            _displaySettingsCollection = new DisplaySettingsCollection();
        }

        protected UnitType(UnitType source, CloneId doCloneId)
        {
            CheckParameter.ForNull(source, null);

            // CopyId keeps the source identity. Any other value gives the copy a new Guid
            // so it can be told apart from the source.
            _id = (doCloneId == CloneId.CopyId) ? source.Id : Guid.NewGuid();
            _units = source.Units.Clone();
            _factors = source._factors.Clone();

            if (source._converters != null)
            {
                // Each ConverterData is copied, so converters resolved on the copy do not replace
                // entries in the source list.
                _converters = new List<ConverterData>(source._converters.Count);

                for (int i = 0; i < source._converters.Count; ++i)
                {
                    _converters.Add(new ConverterData(source._converters[i]));
                }
            }

            _displaySettingsCollection = source._displaySettingsCollection.Clone();
            // Copying Defined keeps the clone's "has settings" state the same as the source's.
            Defined = source.Defined;
        }

        #endregion

        #region Properties

        public Guid Id
        {
            get { return _id; }

            set
            {
                _id = value;
                // Assigning an identity counts as defining the unit type, even if nothing else is
                // loaded.
                Defined = true;
            }
        }

        public string ConverterType
        {
            get
            {
                // With several converters, this reports only the first one.
                if (_converters != null && _converters.Count > 0)
                {
                    return _converters[0].ConverterType;
                }
                else
                    return string.Empty;
            }

            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value), string.Format(VariablesResources.VariableFailure, "The converter type name cannot be null."));
                }

                bool setConverter = true;

                // Setting the name the single converter already has leaves the list alone. This
                // keeps its resolved converter and conversion type.
                if (_converters != null && _converters.Count == 1)
                {
                    if (_converters[0].ConverterType == value)
                    {
                        setConverter = false;
                    }
                }

                if (setConverter)
                {
                    // Any other value replaces the whole chain. An empty string leaves no
                    // converters at all.
                    _converters = new List<ConverterData>();

                    if (!string.IsNullOrEmpty(value))
                    {
                        // The new converter always starts with Normal conversion at position 0.
                        AddConverter(value, ConversionType.Normal, 0);
                    }
                }

                Defined = true;
            }
        }
        public String Descriptor { get; set; }
        public ConversionType ConversionType
        {
            get
            {
                if (_converters != null && _converters.Count > 0)
                {
                    return _converters[0].ConversionType;
                }
                else
                    return ConversionType.Normal;
            }

            set
            {
                // The range check assumes Normal and Relative are the lowest and highest enum
                // values.
                if (value < ConversionType.Normal || value > ConversionType.Relative)
                {
                    throw new ArgumentOutOfRangeException(nameof(value), value, string.Format(VariablesResources.VariableFailure, "Invalid conversion type."));
                }

                // With no converters the value is ignored, and Defined is not set.
                if (_converters != null && _converters.Count > 0)
                {
                    _converters[0].ConversionType = value;
                    Defined = true;
                }
            }
        }

        /// <summary>
        /// Get the unit set for our variable.
        /// </summary>
        public UnitCollection Units
        {
            get { return _units; }
        }

        /// <summary>
        /// Get the display settings for our variable.
        /// </summary>
        public DisplaySettingsCollection DisplaySettingsCollection
        {
            get { return _displaySettingsCollection; }
        }

        /// <summary>
        /// Get whether any settings have been defined for this unit type.  Useful
        /// in instances where you want to know whether you should go to another 
        /// source for your unit type rather than use it blindly.
        /// </summary>
        public bool Defined { get; private set; }

        #region IVariableUnits Members

        public ReadOnlyCollection<ConverterData> Converters
        {
            get
            {
                if (_converters != null)
                {
                    // We need to call this here since the FindConverters for the Unit Type is called
					// as soon as the XML file is loaded.  That means that it hasn't been applied to
					// the variable yet so any information applied to the variable at that point is not
					// checked.  Consequently, we check all over again at this point.
                    FindConverters();

                    // The collection wraps the live list, so converter resolution done by
                    // FindConverters is visible through it.
                    return new ReadOnlyCollection<ConverterData>(_converters);
                }
                else
                    return new ReadOnlyCollection<ConverterData>(new List<ConverterData>());
            }
        }

		/// <summary>
		/// If we have any multipliers then we allow multipliers.
		/// </summary>
		public bool AllowMultipliers { get { return _multipliers.Count > 0; } }

        #endregion

        #endregion

        #region Public Methods

        /// <summary>
        /// Each slot takes the override UnitsMultiplier + i when one is set, else the passed value.
        /// Without overrides the passed array itself is returned, not a copy.
        /// </summary>
        public static MultiplierType[] GetUnitsMultiplierType(VariableOverrideCollection overrides,
			MultiplierType[] unitsMultiplier)
        {
            if (overrides != null)
            {
                MultiplierType[] result
                    = new MultiplierType[unitsMultiplier.Length];

                for (int i = 0; i < unitsMultiplier.Length; ++i)
                {
                    int value;
                    MultiplierType type = unitsMultiplier[i];

                    if (overrides.GetOverrideSetting(OverrideSetting.UnitsMultiplier + i,
                        null, 0, out value))
                    {
                        type = (MultiplierType)value;
                    }

                    result[i] = type;
                }

                return result;
            }

            return unitsMultiplier;
        }

        public static string GetCombinationText(VariableCombinationType combinationType)
        {
            // Multiply joins units with "."; every other combination type uses "/".
            return (combinationType == VariableCombinationType.Multiply) ? "." : "/";
        }

        /// <summary>
        /// Static function for load of a Unit Type Guid.
        /// </summary>
        /// <param name="value">Value of unit type guid string.</param>
        /// <returns></returns>
        public static Guid LoadGuid(string value)
        {
            // A non-empty value without a hyphen is not parsed; it gets a fresh Guid, as does an
            // empty or null value. A hyphenated value that is not a valid Guid throws.
            Guid result;

            if (!string.IsNullOrEmpty(value))
            {
                // Check if is a guid - it will have the '-' in it.
                if (value.Contains("-"))
                {
                    try
                    {
                        result = new Guid(value);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
                else
                {
                    result = Guid.NewGuid();
                }
            }
            else
            {
                result = Guid.NewGuid();
            }

            return result;
        }
        public void AddUnits(Unit unit)
        {
            _units.Add(unit);
        }

        public void ClearUnits()
        {
            _units.Clear();
        }

        /// <summary>
        /// This function is typically used just before exit if we need to 
        /// leave behind the units for this unit type but don't want them to
        /// take up extra space once the program closes.
        /// </summary>
        public void ClearFactors()
        {
            _factors.Clear();
        }

        /// <summary>
        /// Get our unit string for the passed unit preferences (will be things like size,
        /// signal type, method and/or quantity).  This will also include the style if 
        /// requested.
        /// </summary>
        /// <param name="preferences"></param>
        /// <param name="overrides"></param>
        /// <param name="unitsMultiplier"></param>
        /// <param name="cultureInfo"></param>
        /// <returns></returns>
        public string GetCurrentUnits(IVariablePreferences preferences,
			VariableOverrideCollection overrides, MultiplierType[] unitsMultiplier,
			CultureInfo cultureInfo)
        {
            // Order of lookup: a Units string override, then a UnitsIndex override, then a unit
            // matched by the preferences.
            string result = string.Empty;
            bool gotUnits = false;

            // Do we need to find a converter - do this here
            // since we may not need it check again.
            bool foundConverters = FindConverters();

            // Anytime multiple converters are supported ignore inconsistent overrides.
            if (overrides != null)
            {
                // First, look for an override of UnitsString.
                string converterText;
                if (overrides.GetOverrideSetting(OverrideSetting.Units, preferences, 0,
                    out converterText))
                {
                    Trace.WriteLine("GetCurrentUnits - override string " + converterText);
                    // A full units string override is returned as-is, with no multiplier prefix
                    // applied.
                    result = converterText;
                    gotUnits = true;
                }
                else
                {
                    int unitsIndex;
                    if (overrides.GetOverrideSetting(OverrideSetting.UnitsIndex, preferences, 0,
                        out unitsIndex))
                    {
                        Trace.WriteLine("GetCurrentUnits - override units index " + unitsIndex.ToString());

                        // Look for an override of UnitsIndex.  So get the units for this
                        // UnitsIndex and preferences (which will include the uninvolved
                        // converters).
                        if (foundConverters)
                        {
                            // The overridden index is turned back into converter preferences, so
                            // the unit is matched by converter value names rather than by the
                            // caller's preferences.
                            VariablePreferences converterPreferences
                                = GetConverterPreferences(unitsIndex, SeparateExternalFactors.No);

                            Unit unit = _units.FindMatch(converterPreferences);

                            if (unit != null)
                            {
                                string separators = GetSeparators(converterPreferences);
                                result = unit.GetUnitString(cultureInfo);
                                result = ApplyMultiplierToUnits(result, unit, overrides,
                           separators, unitsMultiplier, converterPreferences);
                                gotUnits = true;
                            }
                        }
                    }
                }
            }

            if (!gotUnits)
            {
                // unit may be null here, and the result then stays empty. ApplyMultiplierToUnits
                // returns an empty string unchanged without touching the unit.
                Unit unit = _units.FindMatch(preferences);

                if (unit != null)
                {
                    result = unit.GetUnitString(cultureInfo);
                }

                string separators = null;

                if (foundConverters)
                {
                    separators = GetSeparators(preferences);
                }
                else
                {
                    // Without converters, the first separators entry is the only one that can
                    // apply.
                    if (_separatorsList != null && _separatorsList.Count > 0)
                    {
                        separators = _separatorsList[0].Separators;
                    }
                }

                // Need to allow for preference selections here.
                result = ApplyMultiplierToUnits(result, unit, overrides, separators, unitsMultiplier,
                    preferences);
            }

            return result;
        }

        public string GetBaseUnits(CultureInfo cultureInfo)
        {
            string result = string.Empty;

            // A unit type without units has no base unit text.
            if (_units.Count > 0)
            {
                // Create a preference that only has the default multiplier
                // for each of our converters (minus the feature converter).
                VariablePreferences preferences = new VariablePreferences();

                if (FindConverters())
                {
                    foreach (ConverterData converterData in _converters)
                    {
                        // Each defined converter contributes its default value name, so the unit
                        // matched is the one for the base setting.
                        if (converterData.IsDefinedConverter)
                        {
                            VariablePreference valuesPreference =
                                ConverterManager.Instance.CreateVariablePreference(converterData.Converter);

                            preferences.Add(converterData.Converter.Name,
                                valuesPreference.GetValueName(converterData.Converter.DefaultValueIndex));
                        }
                    }
                }

                // An empty override collection makes GetCurrentUnits skip every override.
                VariableOverrideCollection overrides = new VariableOverrideCollection(null);

                MultiplierType[] unitsMultiplier = GetMultiplierTypes(preferences, overrides, Guid.Empty);

                if (unitsMultiplier != null)
                {
                    // Setup not to apply a multiplier when we make the
                    // GetCurrentUnits call.
                    for (int i = 0; i < unitsMultiplier.Length; ++i)
                    {
                        // Setting every slot to None makes AnyMultipliers false, so no prefix is
                        // added to the base unit text.
                        unitsMultiplier[i] = MultiplierType.None;
                    }
                }

                result = GetCurrentUnits(preferences, overrides, unitsMultiplier,
                                         CultureInfo.CurrentUICulture);
            }

            return result;
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <returns></returns>
        public double ConvertToDisplay(double value, IVariablePreferences preferences,
                    VariableOverrideCollection overrides, MultiplierType[] unitsMultiplier)
        {
            return ConvertToDisplay(value, ValueSettings.BaseUnitSettings, preferences, overrides,
                    unitsMultiplier);
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits">The units for the value.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <returns></returns>
        public double ConvertToDisplay(double value, ValueSettings valueUnits,
                    IVariablePreferences preferences, VariableOverrideCollection overrides, MultiplierType[] unitsMultiplier)
        {
            int displayUnitIndex = GetDisplayIndex(preferences, overrides);

            return ConvertToDisplay(value, valueUnits, displayUnitIndex, unitsMultiplier, preferences);
        }

        /// <summary>
        /// Function that converts a given value from the value settings passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits"> The value unit setting.</param>
        /// <param name="displayUnitsIndex">The display index.</param>
        /// <param name="unitsMultiplier">Unit multipliers.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertToDisplay(double value, ValueSettings valueUnits,
                    int displayUnitsIndex, MultiplierType[] unitsMultiplier, IVariablePreferences preferences)
        {
            // NaN passes through unchanged, without any converter or factor arithmetic.
            if (double.IsNaN(value))
            {
                return value;
            }

            if (FindConverters())
            {
                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                int unitsIndex = displayUnitsIndex;

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        value = converterData.Converter.ConvertToDisplay(value,
                                                                         unitsIndex % 16,
                                                                         converterData.ConversionType);
                    }
                    // The shift also runs for undefined entries, so later converters keep their
                    // own 4-bit slot.
                    unitsIndex >>= 4;
                }

                // Factors are applied after the converter chain, and only when no converter
                // handles external factors itself.
                MultiplyByFactor(ref value, displayUnitsIndex, false);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if(_factors.Count > 0)
                {
                    // Without converters, only the first factor is used, whatever the preferences.
                    value *= _factors[0].DisplayFactor;
                }
            }

            // The display multiplier (unit prefix) is applied last, after converters and factors.
            return value * GetMultiplier(displayUnitsIndex, unitsMultiplier);
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="displayUnits">The display units.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertToDisplay(double value, ValueSettings displayUnits, IVariablePreferences preferences)
        {
            return ConvertToDisplay(value, ValueSettings.BaseUnitSettings, displayUnits, preferences);
        }

        /// <summary>
        /// Function that converts a given value from the value settings passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits">The value unit settings.</param>
        /// <param name="displayUnits">The display units settings.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertToDisplay(double value, ValueSettings valueUnits, ValueSettings displayUnits,
                                       IVariablePreferences preferences)
        {
            if (double.IsNaN(value))
            {
                return value;
            }

            if (FindConverters())
            {
                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                int displayUnitsIndex = displayUnits.UnitsIndex;

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        value = converterData.Converter.ConvertToDisplay(value,
                                                                         displayUnitsIndex % 16,
                                                                         converterData.ConversionType);
                    }
                    displayUnitsIndex >>= 4;
                }

                MultiplyByFactor(ref value, displayUnits.UnitsIndex, displayUnits.IsBaseUnits);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if (_factors.Count > 0)
                {
                    value *= _factors[0].DisplayFactor;
                }
            }

            // Here the multiplier comes from the display ValueSettings' own multiplier types, not
            // from a separate array.
            return value * GetMultiplier(displayUnits, preferences);
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="values">Array of values to convert.</param>
        /// <param name="count">Count of the values in the values array.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        public void ConvertToDisplay(double[] values,
            int count, IVariablePreferences preferences,
                    VariableOverrideCollection overrides, MultiplierType[] unitsMultiplier)
        {
            ConvertToDisplay(values, count, ValueSettings.BaseUnitSettings, preferences, overrides, unitsMultiplier);
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="values">Array of values to convert.</param>
        /// <param name="count">Count of the values in the values array.</param>
        /// <param name="valueUnits">The unit settings for the values.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        public void ConvertToDisplay(double[] values,
            int count, ValueSettings valueUnits, IVariablePreferences preferences,
                    VariableOverrideCollection overrides, MultiplierType[] unitsMultiplier)
        {
            int displayUnitIndex = GetDisplayIndex(preferences, overrides);

            ConvertToDisplay(values, count, valueUnits, displayUnitIndex, unitsMultiplier, preferences);
        }

        /// <summary>
        /// Function that converts a given value from the value setting passed in to the display value
        /// using the unit type/converter and preferences passed.
        /// </summary>
        /// <param name="values">Array of values to convert.</param>
        /// <param name="count">Count of the values in the values array.</param>
        /// <param name="valueUnits">The units setting for the values.</param>
        /// <param name="displayUnitsIndex">The display units index.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="preferences">Preferences.</param>
        public void ConvertToDisplay(double[] values, int count, ValueSettings valueUnits, int displayUnitsIndex, MultiplierType[] unitsMultiplier,
            IVariablePreferences preferences)
        {
            if (FindConverters())
            {
                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                int unitsIndex = displayUnitsIndex;

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        converterData.Converter.ConvertToDisplay(values, count,
                                                                        unitsIndex % 16,
                                                                        converterData.ConversionType);
                    }
                    unitsIndex >>= 4;
                }

                // Only the first count entries go through the converters and factors.
                MultiplyByFactor(ref values, count, displayUnitsIndex, false);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if (_factors.Count > 0)
                {
                    // This loop covers the whole array, not just the first count entries.
                    for (int i = 0; i < values.Length; ++i)
                    {
                        values[i] = values[i] * _factors[0].DisplayFactor;
                    }
                }
            }

            // The multiplier loop is skipped when all multipliers are None, because the result
            // would be 1.
            if (AnyMultipliers(unitsMultiplier))
            {
                double multiplier = GetMultiplier(displayUnitsIndex, unitsMultiplier);

                for (int i = 0; i < count; ++i)
                {
                    values[i] *= multiplier;
                }
            }
        }

        #region Convert From Display To ...

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value,
                    IVariablePreferences preferences, VariableOverrideCollection overrides,
                    MultiplierType[] unitsMultiplier)
        {
            return ConvertFromDisplay(value, preferences, overrides, unitsMultiplier,
                ValueSettings.BaseUnitSettings);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="displayUnitsIndex">The units displays index.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value,
                    int displayUnitsIndex, IVariablePreferences preferences,
                    MultiplierType[] unitsMultiplier)
        {
            return ConvertFromDisplay(value, displayUnitsIndex, unitsMultiplier,
                ValueSettings.BaseUnitSettings, preferences);
        }

        /// <summary>
        /// Function that converts from a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows
        /// you to specify an returnValueUnits for deciding on the units setting for the
        /// returned value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="displayUnitsIndex">The units displays index.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">The units needed for the return value.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value,
                int displayUnitsIndex, MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits,
                IVariablePreferences preferences)
        {
            if (double.IsNaN(value))
            {
                return value;
            }

            // This undoes ConvertToDisplay in reverse order: first the prefix multiplier, then
            // factors, then converters.
            value /= GetMultiplier(displayUnitsIndex, unitsMultiplier);

            if (FindConverters())
            {
                // The display side is never treated as base units here, so its factor is always
                // removed when one matches.
                DivideByFactor(ref value, displayUnitsIndex, false);

                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                int unitsIndex = displayUnitsIndex;

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        // Each converter converts from its display slice to the matching slice of
                        // the return index. The return index itself is not shifted, so every
                        // converter receives the whole return index.
                        value = ConvertUnits(converterData, value, unitsIndex % 16, false,
                                returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
                    }
                    unitsIndex >>= 4;
                }

                // The factor for the requested return setting is put back, unless that setting is
                // base units.
                MultiplyByFactor(ref value, returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if (_factors.Count > 0)
                {
                    value /= _factors[0].DisplayFactor;
                }
            }

            // The multiplier for the return setting is put on, as in the other overloads.
            value *= GetMultiplier(returnValueUnits, preferences);

            return value;
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows you
        /// to specify a returnValueUnits for deciding on the units setting for the
        /// returned value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">The return value units.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value,
                    IVariablePreferences preferences, VariableOverrideCollection overrides,
                    MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits)
        {
            return ConvertFromDisplay(value,
                    ValueSettings.BaseUnitSettings, preferences, overrides, unitsMultiplier,
                    returnValueUnits);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows you
        /// to specify an returnValueUnits for deciding on the units setting for the
        /// returned value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits">The setting for the value unit.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">The return value units.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value, ValueSettings valueUnits,
                    IVariablePreferences preferences, VariableOverrideCollection overrides,
                    MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits)
        {
            int displayUnitsIndex = GetDisplayIndex(preferences, overrides);
            return ConvertFromDisplay(value, valueUnits,
                displayUnitsIndex, unitsMultiplier, returnValueUnits, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows you
        /// to specify an returnValueUnits for deciding on the units setting for the
        /// returned value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits">The setting for the value unit.</param>
        /// <param name="displayUnitsIndex">The units displays index.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">The return value units.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value, ValueSettings valueUnits,
                    int displayUnitsIndex, MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits,
                    IVariablePreferences preferences)
        {
            // Unlike the overload above, there is no NaN short-cut, so NaN runs through the whole
            // chain.
            value /= GetMultiplier(displayUnitsIndex, unitsMultiplier);

            if (FindConverters())
            {
                int returnValueUnitIndex = returnValueUnits.UnitsIndex;

                DivideByFactor(ref value, displayUnitsIndex, false);

                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        value = ConvertUnits(converterData, value, displayUnitsIndex % 16, false,
                                returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                    }
                    // Display and return indices are shifted together, so each converter gets its
                    // own slice of both.
                    displayUnitsIndex >>= 4;
                    returnValueUnitIndex >>= 4;
                }

                MultiplyByFactor(ref value, returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if (_factors.Count > 0)
                {
                    value /= _factors[0].DisplayFactor;
                }
            }

			return value * GetMultiplier(returnValueUnits, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="displayUnits">The display units.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value,
            ValueSettings displayUnits,
            IVariablePreferences preferences)
        {
            return ConvertFromDisplay(value, displayUnits, ValueSettings.BaseUnitSettings, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows you
        /// to specify an returnValueUnits for deciding on the units setting for the
        /// returned value.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="displayUnits">The display units.</param>
        /// <param name="returnValueUnits">The return value units.</param>
        /// <param name="preferences">Preferences.</param>
        /// <returns></returns>
        public double ConvertFromDisplay(double value, ValueSettings displayUnits, ValueSettings returnValueUnits,
                                         IVariablePreferences preferences)
        {
            value /= GetMultiplier(displayUnits, preferences);

            if (FindConverters())
            {
                int displayUnitIndex = displayUnits.UnitsIndex;
                int returnValueUnitIndex = returnValueUnits.UnitsIndex;

                DivideByFactor(ref value, displayUnits.UnitsIndex, displayUnits.IsBaseUnits);

                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        value = ConvertUnits(converterData, value, displayUnitIndex % 16, displayUnits.IsBaseUnits,
                                             returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                    }
                    displayUnitIndex >>= 4;
                    returnValueUnitIndex >>= 4;
                }

                MultiplyByFactor(ref value, returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if(_factors.Count > 0)
                {
                    // Without converters, the first factor is put on or taken off only for the
                    // side that is base units. Two non-base settings leave the value unchanged.
                    if (displayUnits.IsBaseUnits)
                    {
                        value *= _factors[0].DisplayFactor;
                    }

                    if (returnValueUnits.IsBaseUnits)
                    {
                        value /= _factors[0].DisplayFactor;
                    }
                }
            }

            return value * GetMultiplier(returnValueUnits, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        public void ConvertFromDisplay(double[] values, int count,
                    IVariablePreferences preferences, VariableOverrideCollection overrides,
                    MultiplierType[] unitsMultiplier)
        {
            ConvertFromDisplay(values, count, preferences, overrides, unitsMultiplier,
                ValueSettings.BaseUnitSettings);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert. This is an array of values - the values are converted in place.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="displayUnitsIndex">The units displays index.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="preferences">Preferences.</param>
        public void ConvertFromDisplay(double[] values, int count,
            int displayUnitsIndex, MultiplierType[] unitsMultiplier, IVariablePreferences preferences)
        {
            ConvertFromDisplay(values, count, displayUnitsIndex, unitsMultiplier,
                ValueSettings.BaseUnitSettings, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">Unit setting for return value.</param>
        public void ConvertFromDisplay(double[] values, int count,
            IVariablePreferences preferences,
            MultiplierType[] unitsMultiplier,
            ValueSettings returnValueUnits)
        {
            CheckParameter.ForNull(values, null);

            int displayUnitIndex = GetDisplayIndex(preferences);

            ConvertFromDisplay(values, count, displayUnitIndex, unitsMultiplier,
                returnValueUnits, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="displayUnits">The display unit settings.</param>
        /// <param name="returnValueUnits">Unit setting for return value.</param>
        /// <param name="preferences">Preferences.</param>
        public void ConvertFromDisplay(double[] values, int count,
            ValueSettings displayUnits, ValueSettings returnValueUnits, IVariablePreferences preferences)
        {
            CheckParameter.ForNull(values, null);

            bool hasConverter = false;
            // factor is only computed here, and the steps below do not use it.
            double factor = 1.0;

            if (FindConverters())
            {
                hasConverter = true;
            }
            else
            {
                if (_factors.Count > 0)
                {
                    factor = _factors[0].DisplayFactor;
                }
            }

            double multiplier = GetMultiplier(displayUnits, preferences);

            for (int i = 0; i < count; ++i)
            {
				// Display multipliers are removed from every value before converters run, in the
				// same order as the single-value overload.
				values[i] /= multiplier;
			}

            if (hasConverter)
            {
                int displayUnitIndex = displayUnits.UnitsIndex;
                int returnValueUnitIndex = returnValueUnits.UnitsIndex;

                // Factors are for constants for the base unit.
                DivideByFactor(ref values, count, displayUnitIndex, displayUnits.IsBaseUnits);

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        for (int i = 0; i < count; ++i)
                        {
                            values[i] = ConvertUnits(converterData, values[i], displayUnitIndex % 16, displayUnits.IsBaseUnits,
                                                     returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                        }
                    }
                    displayUnitIndex >>= 4;
                    returnValueUnitIndex >>= 4;
                }

                // This receives the return index after the loop has shifted it, unlike the
                // single-value overloads, which pass the unshifted UnitsIndex.
                MultiplyByFactor(ref values, count, returnValueUnitIndex, returnValueUnits.IsBaseUnits);
            }

            double returnValueUnitsMultiplier = GetMultiplier(returnValueUnits, preferences);

            for (int i = 0; i < count; ++i)
            {
	            values[i] *= returnValueUnitsMultiplier;
			}
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="displayUnits">The display unit settings.</param>
        /// <param name="preferences">Preferences.</param>
        public void ConvertFromDisplay(double[] values, int count,
            ValueSettings displayUnits, IVariablePreferences preferences)
        {
            ConvertFromDisplay(values, count, displayUnits, ValueSettings.BaseUnitSettings, preferences);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function allows you
        /// to specify a returnValueUnits for deciding on the units setting for the
        /// returned values.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of entries in the values array.</param>
        /// <param name="displayUnitsIndex">The units displays index.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">Unit setting for return value.</param>
        /// <param name="preferences">Preferences.</param>
        public void ConvertFromDisplay(double[] values, int count,
            int displayUnitsIndex, MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits,
            IVariablePreferences preferences)
        {
            CheckParameter.ForNull(values, null);

            // With no converters found, this overload leaves the values untouched.
            if (FindConverters())
            {
                double multiplier = GetMultiplier(displayUnitsIndex, unitsMultiplier);
                double returnValueUnitsMultiplier = GetMultiplier(returnValueUnits, preferences);

                for (int i = 0; i < count; ++i)
                {
                    values[i] /= multiplier;

                    // The packed indices are reset for every element, because the inner loop
                    // shifts them.
                    int displayIndex = displayUnitsIndex;
                    int returnValueUnitIndex = returnValueUnits.UnitsIndex;

                    DivideByFactor(ref values[i], displayIndex, false);

                    foreach (ConverterData converterData in _converters)
                    {
                        if (converterData.IsDefinedConverter)
                        {
                            values[i] = ConvertUnits(converterData, values[i], displayIndex % 16, false,
                                    returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                        }
                        displayIndex >>= 4;
                        returnValueUnitIndex >>= 4;
                    }

                    MultiplyByFactor(ref values[i], returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
                    values[i] *= returnValueUnitsMultiplier;
                }
            }
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The count of the values array.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">Unit setting for return value.</param>
        public void ConvertFromDisplay(double[] values, int count,
            IVariablePreferences preferences,
            VariableOverrideCollection overrides,
            MultiplierType[] unitsMultiplier,
            ValueSettings returnValueUnits)
        {
            ConvertFromDisplay(values, count, ValueSettings.BaseUnitSettings, preferences, overrides, unitsMultiplier,
                returnValueUnits);
        }

        /// <summary>
        /// Function that converts to a given value from the value setting passed in
        /// using the unit type/converter and preferences passed.  This function return
        /// the value in base units.
        /// </summary>
        /// <param name="values">Value to convert.</param>
        /// <param name="count">The number of values in the values array.</param>
        /// <param name="valueUnits">The unit settings for the value.</param>
        /// <param name="preferences">Preferences.</param>
        /// <param name="overrides">Overrides - if any.</param>
        /// <param name="unitsMultiplier">Multipliers.</param>
        /// <param name="returnValueUnits">Unit setting for return value.</param>
        public void ConvertFromDisplay(double[] values, int count, ValueSettings valueUnits,
                IVariablePreferences preferences, VariableOverrideCollection overrides,
                MultiplierType[] unitsMultiplier,
            ValueSettings returnValueUnits)
        {
            CheckParameter.ForNull(values, null);

            bool hasConverter = false;
            // factor is only computed here, and the steps below do not use it.
            double factor = 1.0;

            if (FindConverters())
            {
                hasConverter = true;
            }
            else
            {
                if (_factors.Count > 0)
                {
                    factor = _factors[0].DisplayFactor;
                }
            }

            if (hasConverter)
            {
                // The display index comes from the preferences only. The overrides argument is not
                // consulted here.
                int displayUnitIndex = GetDisplayIndex(preferences);

                double multiplier = GetMultiplier(displayUnitIndex, unitsMultiplier);
                double returnValueUnitsMultiplier = GetMultiplier(returnValueUnits, preferences);

                for (int i = 0; i < count; ++i)
                {
                    values[i] /= multiplier;

                    int displayIndex = displayUnitIndex;
                    int returnValueUnitIndex = returnValueUnits.UnitsIndex;
                    // Factors are for constants for the base unit.
                    DivideByFactor(ref values[i], displayIndex, false);

                    foreach (ConverterData converterData in _converters)
                    {
                        if (converterData.IsDefinedConverter)
                        {
                            values[i] = ConvertUnits(converterData, values[i], displayIndex % 16, false,
                                    returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                        }
                        displayIndex >>= 4;
                        returnValueUnitIndex >>= 4;
                    }

                    MultiplyByFactor(ref values[i], returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
                    values[i] *= returnValueUnitsMultiplier;
                }
            }
        }
        #endregion

        /// <summary>
        /// Use this function to convert between one setting and another.
        /// </summary>
        /// <param name="value">Value to convert.</param>
        /// <param name="valueUnits">The value setting for the passed in value.</param>
        /// <param name="returnValueUnits">The value setting to use for the conversion.</param>
        /// <returns></returns>
        public double Convert(double value, ValueSettings valueUnits, ValueSettings returnValueUnits,
            IVariablePreferences preferences)
        {
            // This is the general conversion between two settings: remove the source multiplier,
            // remove the source factor, run the converters, add the target factor, add the target
            // multiplier.
            value /= GetMultiplier(valueUnits, preferences);

            if (FindConverters())
            {
                // Recreate the display unit index for each converter,
                // using the low four bits and shifting at each stage.
                int unitIndex = valueUnits.UnitsIndex;
                int returnValueUnitIndex = returnValueUnits.UnitsIndex;

                DivideByFactor(ref value, valueUnits.UnitsIndex, valueUnits.IsBaseUnits);

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        value = ConvertUnits(converterData, value, unitIndex % 16, valueUnits.IsBaseUnits,
                                             returnValueUnitIndex % 16, returnValueUnits.IsBaseUnits);
                    }

                    unitIndex >>= 4;
                    returnValueUnitIndex >>= 4;
                }

                MultiplyByFactor(ref value, returnValueUnits.UnitsIndex, returnValueUnits.IsBaseUnits);
            }
            else
            {
                // There are outstanding instances where we are trying to 
                // convert at a UnitsType level and there are no converters
                // on this UnitsType object, therefore we need to account
                // for the Factors in the UnitsType object directly.
                if (_factors.Count > 0)
                {
                    if (valueUnits.IsBaseUnits)
                    {
                        value *= _factors[0].DisplayFactor;
                    }

                    if (returnValueUnits.IsBaseUnits)
                    {
                        value /= _factors[0].DisplayFactor;
                    }
                }
            }

			return value * GetMultiplier(returnValueUnits, preferences);
		}

        #endregion

        #region Internal Methods
		
#region Internal Support Methods
		
        /// <summary>
        /// Converts a value between two units of the converter. Base units are the units its factors
        /// are relative to, the units ConvertToDisplay converts from, which need not be its first
        /// unit (a weight is held in kilograms, its first unit is grams).
        /// </summary>
        private static double ConvertUnits(ConverterData converterData, double value, int unitsIndex, bool isBaseUnits,
                                           int returnValueUnitsIndex, bool returnIsBaseUnits)
        {
            if (isBaseUnits == returnIsBaseUnits)
            {
                return isBaseUnits ? value
                    : converterData.Converter.Convert(value, unitsIndex, returnValueUnitsIndex, converterData.ConversionType);
            }
            return returnIsBaseUnits
                ? converterData.Converter.ConvertFromDisplay(value, unitsIndex, converterData.ConversionType)
                : converterData.Converter.ConvertToDisplay(value, returnValueUnitsIndex, converterData.ConversionType);
        }

        #region Multiplier Property

        /// <summary>
        /// Is there a converter that uses external factors.  If there is no such converter
        /// then the factors need to be handled separately.
        /// </summary>
        private bool AnyConverterHasExternalFactors
        {
            get
            {
                bool result = false;

                // This needs a non-null converter list. The callers only reach it after
                // FindConverters has returned true.
                for (int i = 0; i < _converters.Count; ++i)
                {
                    if (_converters[i].IsDefinedConverter)
                    {
                        if (_converters[i].Converter.UsesExternalFactors)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        #endregion

        /// <summary>
        /// When a converter uses external factors, it applies them itself inside Convert. Dividing
        /// here as well would apply them twice.
        /// </summary>
        private void DivideByFactor(ref double value, int unitsIndex, bool isBaseUnits)
        {
            // Don't apply the factors for Base units - they are already applied.
            if (!AnyConverterHasExternalFactors && !isBaseUnits)
            {
                if (_factors.Count > 0)
                {
                    VariablePreferences converterPreferences
                        = GetConverterPreferences(unitsIndex, SeparateExternalFactors.Yes);

                    // No matching factor means no scaling, not an error.
                    Factor factor = _factors.Find(converterPreferences);


                    if (factor != null)
                    {
                        value = value / factor.DisplayFactor;
                    }
                }
            }
        }

        /// <summary>
        /// This is the inverse of DivideByFactor and has the same skip rules. Both must look up the
        /// same factor so that a round trip gets back the original value.
        /// </summary>
        private void MultiplyByFactor(ref double value, int unitsIndex, bool isBaseUnits)
        {
            // Don't apply the factors for Base units - they are already applied.
            if (!AnyConverterHasExternalFactors && !isBaseUnits)
            {
                if (_factors.Count > 0)
                {
                    VariablePreferences converterPreferences
                        = GetConverterPreferences(unitsIndex, SeparateExternalFactors.Yes);

                    Factor factor = _factors.Find(converterPreferences);

                    if (factor != null)
                    {
                        value = value * factor.DisplayFactor;
                    }
                }
            }
        }

        private void DivideByFactor(ref double[] values, int count,
            int unitsIndex, bool isBaseUnits)
        {
            // Don't apply the factors for Base units - they are already applied.
            if (!AnyConverterHasExternalFactors && !isBaseUnits)
            {
                if (_factors.Count > 0)
                {
                    VariablePreferences converterPreferences
                        = GetConverterPreferences(unitsIndex, SeparateExternalFactors.Yes);

                    Factor factor = _factors.Find(converterPreferences);

                    if (factor != null)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            values[i] /= factor.DisplayFactor;
                        }
                    }
                }
            }
        }

        private void MultiplyByFactor(ref double[] values, int count,
            int unitsIndex, bool isBaseUnits)
        {
            // Don't apply the factors for Base units - they are already applied.
            if (!AnyConverterHasExternalFactors && !isBaseUnits)
            {
                if (_factors.Count > 0)
                {
                    VariablePreferences converterPreferences
                        = GetConverterPreferences(unitsIndex, SeparateExternalFactors.Yes);

                    Factor factor = _factors.Find(converterPreferences);

                    if (factor != null)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            values[i] *= factor.DisplayFactor;
                        }
                    }
                }
            }
        }
#endregion // Internal Support Methods


        #region Display Settings

        public DisplaySettings GetDisplaySettings(IVariablePreferences preferences,
            VariableOverrideCollection overrides)
        {
            // This always returns null. Callers that take display settings from here fall back to
            // DisplaySettingsCollection.Find (see GetPrecision).
            return null;
        }


        #endregion

        #region Attribute DetectionMethods

        #region Find Units
        /// <summary>
        /// Match unit settings for a given unit text(used typically when importing files so that we can figure
        /// out variable types).
        /// </summary>
        /// <param name="unitToFind">Unit text.</param>
        /// <param name="matchSettings">The corresponding variable settings.</param>
        /// <returns></returns>
        public bool MatchingUnits(string unitToFind, out ValueSettings matchSettings)
        {
            // Converters are resolved first because the unit matching works with converter value
            // names.
            FindConverters();
			
            return _units.MatchingUnits(unitToFind, _separatorsList, _multipliers, _converters, out matchSettings);
        }

		/// <summary>
		/// Display factors are not supported for a display unit; always returns NaN.
		/// </summary>
		/// <param name="displayUnit"></param>
		/// <returns></returns>
		public double GetDisplayFactor(string displayUnit)
		{           
            // Always NaN, whatever displayUnit is.
            return double.NaN;
        }

        public ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(CultureInfo cultureInfo,
            AvailableUnitsTypes whichUnits)
        {
            FindConverters();

            ReadOnlyCollection<AlternativeUnit> availableUnits = _units.GetAvailableUnits(
                cultureInfo, _converters, _separatorsList, _multipliers, whichUnits);

            // Remove the Duplicates.  The default GetHashCode function
            // uses the reference so it will not automatically remove the
            // duplicates we want it to remove.  This will give us a list
            // of the units that the user sees.
            List<AlternativeUnit> noDuplicateAvailableUnits = new List<AlternativeUnit>();

            foreach (AlternativeUnit unit in availableUnits)
            {
                bool found = false;
                for (int i = 0; i < noDuplicateAvailableUnits.Count; i++)
                {
                    // Duplicates are compared by units text, ignoring case in the given culture.
                    // The first entry with a given text is kept.
                    if(string.Compare(unit.Units, noDuplicateAvailableUnits[i].Units,
                        true,
                        cultureInfo) == 0)
                    {
                        found = true;
                        break;
                    }
                }

                if(!found)
                {
                    noDuplicateAvailableUnits.Add(unit);
                }
            }

            return new ReadOnlyCollection<AlternativeUnit>(noDuplicateAvailableUnits);
        }

        /// <summary>
        /// Match units.
        /// </summary>
        /// <param name="unitToFind"></param>
        /// <param name="matchSettings"></param>
        /// <returns></returns>
        public Unit GetMatchingUnits(string unitToFind, out ValueSettings matchSettings)
        {
            FindConverters();

            return _units.GetMatchingUnits(unitToFind, _converters,
                _separatorsList, _multipliers, out matchSettings);
        }
        #endregion

        #region Attribute FindMethods

        /// <summary>
        /// Use this routine to return a collection of matching attributes for the 
        /// unit type variable. 
        /// </summary>
        /// <returns></returns>
        public StringCollection GetAttributeNames()
        {
            return ExtractAttributeNames();
        }

        #region Precision

        public int GetPrecision(IVariablePreferences preferences, DisplaySettings displaySettingsToUse,
                                VariableOverrideCollection overrides)
        {
            int result = 0;
            bool gotPrecision = false;

            // Anytime multiple converters are supported ignore inconsistent overrides.
            if (overrides != null)
            {
                int precision;

                // A precision override is looked up for this unit type's id.
                if (overrides.GetOverrideSetting(OverrideSetting.Precision, preferences, 0,
                    _id, out precision))
                {
                    result = precision;
                    gotPrecision = true;
                }
            }

            if (!gotPrecision)
            {
                if (displaySettingsToUse != null)
                {
                    result = displaySettingsToUse.Precision;
                }
                else
                {
                    DisplaySettings settings = DisplaySettingsCollection.Find(preferences);
                    // When no display settings match, precision defaults to 6.
                    result = (settings != null) ? settings.Precision : 6;
                }
            }

            // Overrides and settings can carry any int, so the result is checked and invalid
            // values throw.
            if (!DoubleFormatter.IsValidPrecision(result))
            {
                throw new ArgumentException(string.Format(VariablesResources.VariableFailure, "Invalid precision."), nameof(displaySettingsToUse));
            }

            return result;
        }

        #endregion

        #region DoubleFormat

        public DoubleFormat GetOutputStyle(IVariablePreferences preferences,
                DisplaySettings displaySettingsToUse, VariableOverrideCollection overrides)
        {
            DoubleFormat result = DoubleFormat.Auto;
            bool gotOutputStyle = false;

            // Anytime multiple converters are supported ignore inconsistent overrides.
            if (overrides != null)
            {
                int format;

                if (overrides.GetOverrideSetting(OverrideSetting.OutputStyle, preferences, 0,
                    _id, out format))
                {
                    // The override integer is cast straight to DoubleFormat. Out-of-range values
                    // are caught by the check below.
                    result = (DoubleFormat)format;
                    gotOutputStyle = true;
                }
            }

            if (!gotOutputStyle)
            {
                if (displaySettingsToUse != null)
                {
                    result = displaySettingsToUse.OutputStyle;
                }
                else
                {
                    DisplaySettings settings = DisplaySettingsCollection.Find(preferences);

                    result = (settings != null) ? settings.OutputStyle : DisplaySettings.DefaultOutputStyle;
                }
            }

            if (!DisplaySettings.IsValidDisplayFormat(result))
            {
                throw new ArgumentException(string.Format(VariablesResources.VariableFailure, "Invalid output style."), "outputStyle");
            }

            return result;
        }

        /// <summary>
        /// Keep track of all available output styles defined.  This is used to 
        /// find available styles when we need them.
        /// </summary>
        /// <returns></returns>
        public DoubleFormat[] GetOutputStyles()
        {
            List<DoubleFormat> result = new List<DoubleFormat>();

            for (int i = 0; i < this.DisplaySettingsCollection.Count; ++i)
            {
                DoubleFormat format = DisplaySettingsCollection[i].OutputStyle;

                // Duplicate styles are kept once, in first-seen order.
                if (!result.Contains(format))
                {
                    result.Add(format);
                }
            }

            return result.ToArray();
        }

        #endregion DoubleFormat

        #region Display Index
        public int GetDisplayIndex(IVariablePreferences preferences)
        {
            int result = 0;

            // Without a resolved converter the display index is 0, which selects the default slot
            // of every converter.
            if (FindConverters())
            {
                result = GetDisplayIndex(preferences, _converters);
            }

            return result;
        }

        /// <summary>
        /// A UnitsIndex override for this unit type's id wins over the index computed from
        /// preferences.
        /// </summary>
        internal int GetDisplayIndex(IVariablePreferences preferences, 
            VariableOverrideCollection overrides)
        {
            int result = 0;
            bool gotOverride = false;

            // Anytime multiple converters are supported ignore inconsistent overrides.
            if (overrides != null)
            {
                int unitsIndex;
                // Otherwise check for override of UnitsIndex.
                if (overrides.GetOverrideSetting(OverrideSetting.UnitsIndex, preferences, 0,
                                                 _id, out unitsIndex))
                {
                    result = unitsIndex;
                    gotOverride = true;
                }
            }

            if (!gotOverride)
            {
                result = GetDisplayIndex(preferences);
            }

            return result;
        }
        #endregion Display Index

        #region Multiplier Type
        /// <summary>
        /// Multipliers are looked up by a UnitsIndex override for variableIdToCheck, then by one
        /// for this unit type's id, then by the plain preferences. Slot overrides are applied on
        /// top.
        /// </summary>
        public MultiplierType[] GetMultiplierTypes(
            IVariablePreferences preferences,
            VariableOverrideCollection overrides, Guid variableIdToCheck)
        {
            UnitMultiplier foundUnitMultipliers = null;

            // Determine the correct converter preferences.
            if (FindConverters())
            {
                // Display Unit Index overrides needs to be the first consideration 
                // since it will alow us to select from one of the variables in the variable
                // override collection.
                if (overrides != null)
                {
                    int unitsIndex;
                    // Otherwise check for override of UnitsIndex.
                    if (overrides.GetOverrideSetting(OverrideSetting.UnitsIndex, preferences, 0,
                                                     variableIdToCheck, out unitsIndex))
                    {
                        VariablePreferences converterPreferences
                            = GetConverterPreferences(unitsIndex, SeparateExternalFactors.No);

                        // The override index is expanded to converter preferences because
                        // multiplier entries are keyed by converter value names.
                        foundUnitMultipliers = _multipliers.Find(converterPreferences);
                    }

                    if (foundUnitMultipliers == null)
                    {
                        // Otherwise check for override of UnitsIndex.
                        if (overrides.GetOverrideSetting(OverrideSetting.UnitsIndex, preferences, 0,
                                                         _id, out unitsIndex))
                        {
                            VariablePreferences converterPreferences
                                = GetConverterPreferences(unitsIndex, SeparateExternalFactors.No);

                            foundUnitMultipliers = _multipliers.Find(converterPreferences);
                        }
                    }
                }
            }

            if (foundUnitMultipliers == null)
            {
                foundUnitMultipliers = _multipliers.Find(preferences);
            }

            if (foundUnitMultipliers != null)
            {
                MultiplierType[] multipliers
                    = foundUnitMultipliers.GetDefaultMultipliers(GetSeparatorCount(preferences) + 1);

                if (overrides != null)
                {
                    // Only the first 5 slots can be overridden. Override keys start at
                    // UnitsMultiplier and run upward.
                    for (int i = 0; ((i < 5)
                                     && (i < multipliers.Length)); ++i)
                    {
                        int multiplierType;

                        if (overrides.GetOverrideSetting(OverrideSetting.UnitsMultiplier + i,
                            preferences, 0,
                            out multiplierType))
                        {
                            multipliers[i] = (MultiplierType)multiplierType;
                        }
                    }
                }

                return multipliers;
            }
            else
                return new MultiplierType[1];
        }

        private int GetSeparatorCount(IVariablePreferences preferences)
        {
            string separators = GetSeparators(preferences);
            // A null or empty separator string means one unit part.
            return string.IsNullOrEmpty(separators) ? 0 : separators.Length;
        }

        public ValueSettings GetDefaultValueSettings(IVariablePreferences preferences)
        {
            UnitMultiplier foundUnitMultipliers = _multipliers.Find(preferences);

            // The default settings always use units index 0.
            return foundUnitMultipliers != null ?
                new ValueSettings(0,
                        foundUnitMultipliers.GetDefaultMultipliers(GetSeparatorCount(preferences) + 1)) :
                        new ValueSettings(0);
        }
        #endregion Multiplier Type
        #endregion Find Methods

        #endregion // Public methods

		#region Internal Methods

        /// <summary>
        /// Resolve the converters of this unit type.  Returns true if at least one
        /// converter is available.
        /// </summary>
        /// <returns></returns>
        protected bool FindConverters()
        {
            // Converters are resolved lazily and cached on ConverterData. Entries that are already
            // resolved are left as they are.
            bool result = false;

            if (_converters != null && _converters.Count > 0)
            {
                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.Converter == null)
                    {
                        if (converterData.ConverterType.Length > 0)
                        {
                            string converterTypeLower = converterData.ConverterType.ToLower(CultureInfo.InvariantCulture);
                            // Type names containing "extended" (any case) are built from this unit
                            // type's factors, not taken from the manager.
                            if (converterTypeLower.Contains("extended"))
                            {
                                CreateExtendedConverter(converterData);
                            }
                            else
                            {
                                IConverter converter = ConverterManager.Instance.FindConverter(converterData.ConverterType);

                                if (converter != null)
                                {
                                    // If the converter has configurable factors then we need to make
                                    // a copy of the generic converter type and configure it for this
                                    // unit type.  This lets us have multiple unit types that use 
                                    // generic converters that have configurable factors.
                                    if (converter is IConverterFactor)
                                    {
                                        ICloneable converterFactor = (ICloneable)converter;

                                        converter = converterFactor.Clone() as IConverter;

                                        CopyFactorsToConverter(converter, converterData.ConverterType);
                                    }

                                    // Assign the converter if we found one.
                                    converterData.Converter = converter;
                                }
                            }
                        }
                    }

                    // We return true if there is at least one converter.  This
                    // way we avoid unnecessary searches for converters in functions
                    // that call this function.
                    if (converterData.Converter != null)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private void CreateExtendedConverter(ConverterData converterData)
        {
            // This removes only the exact-case "Extended". AddConverter lowercases the name first
            // instead.
            string converterName = converterData.ConverterType.Replace("Extended", string.Empty);
            IConverter converter = ConverterManager.Instance.FindConverter(converterName);

            if (converter == null)
            {
                return;
            }

            // A factor's attribute value for this converter names its slot: either a numeric
            // position or one of the converter's value names. Factors without that attribute are
            // skipped.
            double[] factors = new double[_factors.Count];
            int arrayLength = 0;

            for (int i = 0; i < _factors.Count; i++)
            {
                Factor f = _factors[i];
                string temp = f.Attributes.GetValue(VariablePreferences.GetKey(converterName));
                if (temp.Length > 0)
                {
                    int pos;
                    if (int.TryParse(temp, out pos))
                    {
                        factors[pos] = f.DisplayFactor;
                        // arrayLength grows to one past the highest slot filled. Example:
                        // positions 0 and 3 give length 4.
                        arrayLength = Math.Max(pos + 1, arrayLength);
                    }
                    else
                    {
                        // We have a label instead of an index.
                        for (int j = 0; j <= converter.MaximumIndex; ++j)
                        {
                            if (temp == converter.GetValueName(j))
                            {
                                factors[j] = f.DisplayFactor;
                                arrayLength = Math.Max(j + 1, arrayLength);
                                break;
                            }
                        }
                    }
                }
            }

            // Fill out valueNames with valueNames that are contained in factors.
            string[] valueNames = new string[arrayLength];

            int fillCount = 0;
            for (int i = 0; i <= converter.MaximumIndex; ++i)
            {
                // The converter's own value names come first. Any extra slots up to arrayLength
                // are named by their index below.
                valueNames[i] = converter.GetValueName(i);
                fillCount++;
            }
            while (fillCount < arrayLength)
            {
                // This is a point where we make that assumption that the 
                // index maps directly to the label for that index.
                valueNames[fillCount] = fillCount.ToString(CultureInfo.InvariantCulture);
                fillCount++;
            }

            // Now kill off extraneous factors.
            if (arrayLength < _factors.Count)
            {
                List<double> newFactors = new List<double>();

                for (int i = 0; i < arrayLength; ++i)
                {
                    newFactors.Add(factors[i]);
                }

                factors = newFactors.ToArray();
            }

            converterData.Converter
                = new ExtendedSiCgsConverter(converterName,
                        converterData.ConverterType, valueNames, factors);
        }

        /// <summary>
        /// This function is used to apply the multipliers to the units for the GetCurrentUnits
        /// function.  We need to make sure that the units are consistent.
        /// </summary>
        /// <param name="unitsToUpdate">The unit string that we need to apply multiplers to.</param>
        /// <param name="unit">Unit class instance.</param>
        /// <param name="overrides">Overrides.</param>
        /// <param name="separators">Separators - as determined by the converters.</param>
        /// <param name="unitsMultiplier">The multipliers for the units.</param>
        /// <param name="preferences">The preferences.</param>
        /// <returns></returns>
        protected string ApplyMultiplierToUnits(string unitsToUpdate,
                    Unit unit, VariableOverrideCollection overrides, string separators,
                    MultiplierType[] unitsMultiplier, IVariablePreferences preferences)
        {
            CheckParameter.ForNull(unitsToUpdate, null);

            // Overrides replace the passed multipliers, but only to decide whether any prefix
            // applies at all.
            MultiplierType[] useUnitsMultiplier = GetUnitsMultiplierType(overrides, unitsMultiplier);

            if (AnyMultipliers(useUnitsMultiplier) && unitsToUpdate.Length > 0)
            {
                string styleValue = preferences.Find(StyleKey);

                // A style preference containing "symbol" selects prefix symbols instead of names.
                bool useSymbol = (styleValue != null) && styleValue.Contains("symbol");

                string[] units = unit.SplitUnit(unitsToUpdate, separators);

                // The original unitsMultiplier array is passed on here, not the overridden array.
                return unit.ApplyMultiplierToUnits(units, unitsMultiplier, useSymbol);
            }

            return unitsToUpdate;
        }

        protected void CopyFactorsToConverter(IConverter converter, string converterName)
        {
            if (converter != null)
            {
                IConverterFactor converterFactor = converter as IConverterFactor;

                if (converterFactor != null)
                {
                    for (int i = 0; i < _factors.Count; ++i)
                    {
                        Factor factor = _factors[i];

                        string temp = factor.Attributes.GetValue(VariablePreferences.GetKey(converterName));

                        if (temp.Length > 0)
                        {
                            // Each factor is keyed in the converter by the value of its attribute
                            // that is named after the converter.
                            converterFactor[temp] = factor.DisplayFactor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Load the unit type from the passed in navigator.  Move to the next unit type.
        /// </summary>
        /// <param name="navigator">XmlNode for the unit type.</param>
        public void Load(XPathNavigator navigator)
        {
            CheckParameter.ForNull(navigator, null);

            try
            {
                // Get the children of the unit type element.
                if (navigator.HasChildren)
                {
                    // Child elements may come in any order. Unknown elements are skipped.
                    if (navigator.MoveToFirstChild())
                    {

                        // Go through our unit type and pick
                        // out what we need - it can be in
                        // any order.
                        do
                        {
                            // Is the Guid for the unit type.
                            if (string.Compare(navigator.Name, "ID", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadId(navigator.Value);
                            }

                            // Next, is our converter type.
                            else if (string.Compare(navigator.Name, "Converter", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadConverterType(navigator);
                            }
                            else if (string.Compare(navigator.Name, "ConversionType", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadConversionType(navigator);
                            }
                            else if (string.Compare(navigator.Name, "Text", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadText(navigator);
                            }

                            // Need to check the Display Settings element.
                            else if (string.Compare(navigator.Name, "DisplaySettings", true, CultureInfo.InvariantCulture) == 0)
                            {
                                _displaySettingsCollection.LoadDisplaySettings(navigator);
                            }

                            // Next, need to do factors.
                            else if (string.Compare(navigator.Name, "Factor", true, CultureInfo.InvariantCulture) == 0)
                            {
                                _factors.LoadFactor(navigator);
                            }

                            // Next, we want to deal with multipliers.
                            else if (string.Compare(navigator.Name, "Multiplier", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadMultiplier(navigator);
                            }

                            // Next, we want to deal with separators.
                            else if (string.Compare(navigator.Name, "Separators", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadSeparators(navigator);
                            }

                            // Next, we want to deal with description.
                            else if (string.Compare(navigator.Name, "Description", true, CultureInfo.InvariantCulture) == 0)
                            {
                                LoadDescription(navigator);
                            }

                        } while (navigator.MoveToNext());

                        // We move back by one setp after we've processed all of the
                        // children.
                        navigator.MoveToParent();

                        // This runs only after all children are read, because Converter and
                        // ConversionType at the same position can come in either order.
                        CheckConverters();
                    }
                }
            }
            catch (ApplicationException)
            {
                throw;
            }
            catch (FormatException)
            {
                throw;
            }

            // Loading marks the type as defined even when the element has no children.
            Defined = true;
        }

        private void LoadDescription(XPathNavigator navigator)
        {
            Descriptor = navigator.Value;
        }

        private void CheckConverters()
        {
            if (_converters != null)
            {
                int count = 0;
                bool gotValidConverter = false;

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.ConverterType == TemporaryConverterName)
                    {
                        count++;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(converterData.ConverterType))
                        {
                            gotValidConverter = true;
                        }
                    }
                }

                // The list is dropped when every entry is a placeholder, or when no entry has a
                // real type name. The unit type then behaves as having no converters.
                if ((count > 0 && _converters.Count == count) || !gotValidConverter)
                {
                    _converters = null;
                }
            }
        }

        private void LoadId(string value)
        {
            _id = LoadGuid(value);
        }

        private void LoadConverterType(XPathNavigator navigator)
        {
            int position = GetPosition(navigator);

            AddConverter(navigator.Value, ConversionType.Normal, position);
        }

        private int GetPosition(XPathNavigator navigator)
        {
            int position = 0;

            if (navigator.MoveToFirstAttribute())
            {
                do
                {
                    if (string.Compare(navigator.Name, "position", true, CultureInfo.InvariantCulture) == 0)
                    {
                        int pos;
                        // The position attribute must be a non-negative invariant integer.
                        // Anything else throws. A missing attribute means position 0.
                        if (int.TryParse(navigator.Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out pos))
                        {
                            if (pos >= 0)
                            {
                                position = pos;
                                break;
                            }
                        }

                        throw new ArgumentException(
                            string.Format(string.Format(VariablesResources.VariableFailure,
                            "Invalid position ({0} for unit {1}"),
                            navigator.Value, Id));
                    }
                }
                while (navigator.MoveToNextAttribute());

                // Returns the navigator from the attributes to the element, so navigator.Value
                // reads the element text.
                navigator.MoveToParent();
            }

            return position;
        }

        private void LoadConversionType(XPathNavigator navigator)
        {
            bool foundConversionType = false;
            ConversionType conversionType = ConversionType.Normal;

            for (int i = 0; i < ConversionTypeStrings.Length; i++)
            {
                // The match is exact and case-sensitive against "Normal", "Inverse" and
                // "Relative".
                if (ConversionTypeStrings[i] == navigator.Value)
                {
                    conversionType = (ConversionType)i;
                    foundConversionType = true;
                    break;
                }
            }

            if (!foundConversionType)
            {
                throw new InvalidOperationException(string.Format(
                                    VariablesResources.VariableFailure, "Invalid conversion type."));
            }

            int position = GetPosition(navigator);

            // With no entry at the position yet, a placeholder keeps the conversion type. A later
            // Converter element keeps it when replacing the placeholder.
            if (_converters == null ||
                _converters.Count <= position)
            {
                AddConverter(TemporaryConverterName,
                              conversionType, position);
            }
            else
            {
                _converters[position].ConversionType = conversionType;
            }
        }

        private void LoadSeparators(XPathNavigator navigator)
        {
            if (_separatorsList == null)
            {
                _separatorsList = new VariableAttributeObjectList<UnitSeparators>();
            }

            VariablePreferences preferences = new VariablePreferences(navigator);

            // Separators with the same attribute set are merged into one entry rather than
            // duplicated.
            UnitSeparators foundUnitSeparators
                = _separatorsList.FindExact(preferences);

            if (foundUnitSeparators == null)
            {
                foundUnitSeparators = new UnitSeparators(preferences);
                _separatorsList.Add(foundUnitSeparators);
            }

            foundUnitSeparators.Load(navigator);
        }

        private void LoadMultiplier(XPathNavigator navigator)
        {
            _multipliers.LoadMultiplier(navigator);
        }

        private void LoadText(XPathNavigator navigator)
        {
            string language = Variable.GetLanguageAttribute(navigator);

            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    // Now add each of the text options - units, symbols or alternatives.
                    do
                    {
                        // All of this into the preferences collection - the values alone are not good
                        // enough since we may want more than one construct that has this same value.
                        // For example, alternate units are used.
                        if (navigator.Name == "Units")       // this is accessed as "Alternatives" as well.
                        {
                            VariablePreferences variablePreferences = new VariablePreferences(navigator);

                            Unit unit;

                            // Each "alternative" entry is always a new unit. Other entries with
                            // the same attributes share one unit, gaining one text per language.
                            if (variablePreferences.Contains("alternative"))
                            {
                                unit = new Unit(variablePreferences);
                                _units.Add(unit);
                            }
                            else
                            {
                                unit = _units.FindExactMatch(variablePreferences);

                                if (unit == null)
                                {
                                    unit = new Unit(variablePreferences);
                                    _units.Add(unit);
                                }
                            }

                            // The text is stored per language, so several Text elements fill the
                            // same Unit.
                            unit.Add(language, navigator.Value);
                        }
                    }
                    while (navigator.MoveToNext());

                    navigator.MoveToParent();
                }
            }
        }

        public void Save(XmlWriter writer)
        {
            CheckParameter.ForNull(writer, null);

            writer.WriteStartElement("UnitType");

            writer.WriteWhitespace("\r");

            // Do the ID.
            writer.WriteWhitespace("\t");
            // "D" is the hyphenated form, which LoadGuid recognises as a Guid when reading back.
            writer.WriteElementString("ID", _id.ToString("D"));
            writer.WriteWhitespace("\r");

            // Do the description
            writer.WriteWhitespace("\t");
            writer.WriteElementString("Description", Descriptor);
            writer.WriteWhitespace("\r");
				
            if (_converters != null)
            {
                for (int i = 0; i < _converters.Count; i++)
                {
                    writer.WriteWhitespace("\t");
                    writer.WriteStartElement("Converter");
                    // Converter and ConversionType carry the same position, so Load can pair them
                    // in any order.
                    writer.WriteAttributeString("position", i.ToString(CultureInfo.InvariantCulture));
                    writer.WriteString(_converters[i].ConverterType);
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r");

                    writer.WriteWhitespace("\t");
                    writer.WriteStartElement("ConversionType");
                    writer.WriteAttributeString("position", i.ToString(CultureInfo.InvariantCulture));
                    // The enum value indexes ConversionTypeStrings, which is the reverse of
                    // LoadConversionType.
                    writer.WriteString(ConversionTypeStrings[(int)_converters[i].ConversionType]);
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r");
                }
            }

            // Now write the units separators that may apply for this unit.
            if (_separatorsList != null) _separatorsList.Save(writer);

            // Write unit multipliers here.
            if (_multipliers != null) _multipliers.Save(writer);

            SaveText(writer);

            _displaySettingsCollection.Save(writer);

            _factors.Save(writer);

            writer.WriteEndElement();
        }

        private void SaveText(XmlWriter writer)
        {
            StringCollection listToSave = new StringCollection();

            // The list of texts goes through the units and finds each of the
            // languages that appear.
            foreach (Unit unit in Units)
            {
                foreach (string txt in unit.UnitsCollection.Keys)
                {
                    // Look through each of the texts to see if we already have that language.
                    bool found = false;

                    foreach (string language in listToSave)
                    {
                        if (string.Compare(language, txt, StringComparison.Ordinal) == 0)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        listToSave.Add(txt);
                    }
                }
            }

            // With a list of texts we can now go through each of the texts and save it.
            foreach (string language in listToSave)
            {
                writer.WriteWhitespace("\t");
                writer.WriteStartElement("Text");
                writer.WriteAttributeString("Lang", language);
                writer.WriteWhitespace("\r");

                // Every unit is written under every language collected.
                foreach (Unit unit in Units)
                {
                    writer.WriteWhitespace("\t");
                    writer.WriteWhitespace("\t");
                    writer.WriteStartElement("Units");
                    unit.Attributes.Save(writer);
                    writer.WriteCData(unit.UnitsCollection[language]);
                    writer.WriteEndElement();
                    writer.WriteWhitespace("\r");
                }

                writer.WriteWhitespace("\t");

                writer.WriteEndElement();
                writer.WriteWhitespace("\r");
            }
        }


        #endregion

        #region Public Methods / Helper methods
        /// <summary>
        /// Clone the unit type.  Mostly used for customized unit types, where the customizing
        /// needs to be isolated from the original unit type.
        /// </summary>
        /// <returns></returns>
        public virtual UnitType Clone(CloneId doCloneId)
        {
            // Subclasses override this to return their own type.
            return new UnitType(this, doCloneId);
        }

        #endregion

        #region ToString override
        public override string ToString()
        {
            return _id.ToString("D");
        }

        #endregion

        public string BaseUnitToString
        {
            get { return (Units.Count == 0) ? string.Empty : Units[0].ToString(); }
        }

        public IVariablePreferences GetCurrentAttribute(IVariablePreferences preferences)
        {
            if (FindConverters())
            {
                VariablePreferences result = new VariablePreferences();

                foreach (ConverterData converterData in _converters)
                {
                    if (converterData.IsDefinedConverter)
                    {
                        // Only the preference entries for defined converters are copied, under
                        // each converter's name.
                        result.Add(converterData.Converter.Name,
                                         preferences[converterData.Converter.Name]);
                    }
                }
                return result;
            }
            else
                return new VariablePreferences();
        }

        public bool ConverterAddsOffset
        {
            get
            {
                if (FindConverters())
                {
                    bool result = false;

                    for (int i = 0; i < _converters.Count; ++i)
                    {
                        if (_converters[i].IsDefinedConverter)
                        {
                            if (_converters[i].Converter.AddsOffset)
                            {
                                result = true;
                                break;
                            }
                        }
                    }

                    return result;
                }
                else
                    return false;
            }
        }

        /// <summary>
        /// Determine if the unit type uses a specified preference key.
        /// </summary>
        /// <param name="preferenceKey"></param>
        /// <returns></returns>
        public bool UsesPreference(int preferenceKey)
        {
            bool result = false;

            if (_converters != null && _converters.Count > 0)
            {
                for (int i = 0; i < _converters.Count; ++i)
                {
                    // Keys compare against ConverterTypeKey. For extended converters that key is
                    // built from the name without "extended".
                    if (_converters[i].ConverterTypeKey == preferenceKey)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get any of the combined units name.  Account for blank units, where
        /// the '/' in the Multiply case is not printed and nothing is printed
        /// in the Inverse case or all text is printed in the Normal case.
        /// </summary>
        /// <param name="units1"></param>
        /// <param name="units2"></param>
        /// <param name="combinationType"></param>
        /// <returns></returns>
        public static string GetCombinedUnitsName(string units1, string units2, VariableCombinationType combinationType)
        {
            StringBuilder builderName = new StringBuilder();

            AppendUnits(units1, builderName);

            if (combinationType == VariableCombinationType.Multiply)
            {
                // With Multiply, the "." appears only when both parts are non-empty. Example:
                // "m","s" gives "m.s", and "m","" gives "m".
                if (units1.Length > 0 && units2.Length > 0)
                {
                    builderName.Append(GetCombinationText(combinationType));
                }
            }
            else
            {
                // Other combinations put "1" in place of an empty numerator. Example: "","s" gives
                // "1/s".
                if (units1.Length == 0)
                {
                    builderName.Append("1");
                }
                if (units2.Length > 0)
                {
                    builderName.Append(GetCombinationText(combinationType));
                }
            }

            AppendUnits(units2, builderName);

            return builderName.ToString();
        }

        private static void AppendUnits(string units, StringBuilder builderName)
        {
            builderName.Append(units);

            VariablesRichTextHelper.FixFontAndCharacterPosition(units, builderName);
        }

        public byte Version
        {
            get { return SerializationVersion; }
        }

        public short ObjectTypeId
        {
            get { return (short)VariableObjectTypeIds.UnitType; }
        }

        private void FastWriteContent(IWriter writer,
    EntityId entityId, object context)
        {
            // Field order here must match FastReadContent exactly: id, an empty legacy Guid,
            // units, factors, first converter, display settings, multipliers, the separators flag
            // and list, then the remaining converters.
            writer.WriteField(entityId, Fields.UnitTypeId, _id, TargetFormatFlags.Current | TargetFormatFlags.LegacyTriFile);

            // Sixteen zero bytes fill a Guid slot that exists only in the legacy format; the
            // reader skips them.
            writer.WriteLegacyFormatOnly(Guid.Empty.ToByteArray());

            // Write our unit collection.
            EntityId? unitsEntityId = _units.Write(writer, context);

            writer.WriteField(entityId, Fields.Units, unitsEntityId);

            // Write our factors collection.
            EntityId? factorsEntityId = _factors.Write(writer, context);

            writer.WriteField(entityId, Fields.Factors, factorsEntityId);

            List<ConverterData> converters = _converters;
            bool hasConverters = converters != null;
            int numberOfConverters = hasConverters ? converters.Count : 0;

            if (numberOfConverters > 0)
            {
                // Write out information about our first converter.
                ConverterData converterData = converters[0];

                writer.WriteField(entityId, Fields.ConverterType,
                    converterData.ConverterType, TargetFormatFlags.Current | TargetFormatFlags.LegacyTriFile);
                writer.WriteEnumField(entityId, Fields.ConversionType,
                    typeof(ConversionType), typeof(UnitConversionType), 
                    (int)converterData.ConversionType, 
                    TargetFormatFlags.Current | TargetFormatFlags.LegacyTriFile);
            }
            else
            {
                // With no converters, an empty type name and conversion 0 keep the legacy layout
                // aligned.
                writer.WriteLegacyFormatOnly(string.Empty);
                writer.WriteLegacyFormatOnly(0);
            }
            // Write our display settings collection.
            EntityId? displaySettingsCollectionEntityId = _displaySettingsCollection.Write(writer, context);

            writer.WriteField(entityId, Fields.DisplaySettingsCollection, displaySettingsCollectionEntityId);

            // Write our multipliers class.
            EntityId? multipliersEntityId = _multipliers.Write(writer, context);

            writer.WriteField(entityId, Fields.UnitMultipliers, multipliersEntityId);

            bool hasSeparatorsList = _separatorsList != null;

            // The flag tells the reader whether a separators list follows.
            writer.WriteLegacyFormatOnly(hasSeparatorsList);

            if(hasSeparatorsList)
            {
                EntityId? separatorsListEntityId = _separatorsList.Write(writer, context);

                writer.WriteField(entityId, Fields.UnitSeparators, separatorsListEntityId);
            }

            if (hasConverters)
            {
                // Our converter count will be one less than it should be to accomodate the first
                // converter.
                writer.WriteLegacyFormatOnly(numberOfConverters - 1);

                if (numberOfConverters > 1)
                {
                    // Write out the rest of our converter data.
                    for (int i = 1; i < numberOfConverters; ++i)
                    {
                        EntityId converterEntityId = writer.GetNextEntityId();

                        ConverterData converterData = converters[i];

                        writer.WriteField(converterEntityId, Fields.ConverterType, 
                            converterData.ConverterType, TargetFormatFlags.Current | TargetFormatFlags.LegacyTriFile);
                        writer.WriteEnumField(converterEntityId, Fields.ConversionType,
                            typeof(ConversionType), typeof(UnitConversionType), 
                            (int)converterData.ConversionType,
                            TargetFormatFlags.Current | TargetFormatFlags.LegacyTriFile);
                        // PositionInParent is stored zero-based among the extra converters, so it
                        // is one less than the position in the chain.
                        writer.WriteField(converterEntityId, Fields.PositionInParent, i - 1, TargetFormatFlags.Current);
                        writer.WriteField(entityId, Fields.ConverterEntity, converterEntityId);
                    }
                }
            }
            else
            {
                writer.WriteLegacyFormatOnly(0);
            }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool allOk = true;

            // The first 16 bytes are the id. The next 16 are the legacy placeholder, which is read
            // and discarded.
            _id = new Guid(reader.ReadBytes(16));

            // but for the legacy format only, there is another Guid that has always just been filled in
            // with empty values.
            reader.ReadBytes(16);

            // Read our unit collection.
            _units = new UnitCollection();

            if(!_units.Read(reader, log, o))
            {
                allOk = false;
            }

            // Read our factors collection.
            _factors = new FactorCollection();

            if (!_factors.Read(reader, log, o))
            {
                allOk = false;
            }

            // Read the name of the first converter.
            string converterType = reader.ReadString();
            // The stored integer is cast to ConversionType without a range check.
            ConversionType converterConversionType = (ConversionType)reader.ReadInt32();

            // An empty first converter name leaves the list unchanged.
            if (!string.IsNullOrEmpty(converterType))
            {
                AddConverter(converterType, converterConversionType, 0);
            }

            _displaySettingsCollection = new DisplaySettingsCollection();

            if(!_displaySettingsCollection.Read(reader, log, o))
            {
                allOk = false;
            }

            _multipliers = new UnitMultipliers();

            if(!_multipliers.Read(reader, log, o))
            {
                allOk = false;
            }

            bool hasSeparatorsList = reader.ReadBoolean();

            if(hasSeparatorsList)
            {
                _separatorsList = new VariableAttributeObjectList<UnitSeparators>();

                if(!_separatorsList.Read(reader, log, o))
                {
                    allOk = false;
                }
            }
            else
            {
                _separatorsList = null;
            }

            // Files older than version 2 end after the separators, so the chain holds at most the
            // first converter.
            if (thisVersion > 1)
            {
				// Read the number of additional converters.
				int numberOfConverters = reader.ReadInt32();

				if (numberOfConverters > 0)
				{
					// Read in each converter data.
					for (int i = 0; i < numberOfConverters; ++i)
					{
						converterType = reader.ReadString();
						converterConversionType = (ConversionType)reader.ReadInt32();
						// Extra converters take positions 1 onward, after the first converter.
						AddConverter(converterType, converterConversionType,
                                     i + 1);
					}
				}
            }


            return allOk;
        }

        private void AddConverter(string converterType, ConversionType conversionType, int position)
        {
            int converterTypeKey;
            if (converterType.Length > 0)
            {
                string temp = converterType.ToLower(CultureInfo.InvariantCulture);
                if (temp.Contains("extended"))
                {
                    // Extended converters share the preference key of their base converter name,
                    // with "extended" removed.
                    converterTypeKey = VariablePreferences.GetKey(temp.Replace("extended", string.Empty));
                }
                else
                {
                    converterTypeKey = VariablePreferences.GetKey(converterType);
                }
            }
            else
            {
                // -1 is the key for entries without a type; the gap fillers below use it too.
                converterTypeKey = -1;
            }
            // Empty or null type names add nothing.
            if (!string.IsNullOrEmpty(converterType))
            {
                if (_converters == null)
                {
                    _converters = new List<ConverterData>();
                }

                if (position >= _converters.Count)
                {
                    // If there are any missing converters we fill them in with an empty
                    // entry.  This shouldn't happen for new format files, however the
                    // support is added here in case we need it.
                    for (int j = _converters.Count; j < position; ++j)
                    {
                        _converters.Add(new ConverterData(string.Empty, -1,
                                ConversionType.Normal));
                    }

                    // Add in the appropriate converter.
                    _converters.Add(new ConverterData(converterType, converterTypeKey, conversionType));
                }
                else
                {
                    // Replacing an existing entry keeps that entry's conversion type and drops the
                    // passed one. This keeps a ConversionType that was loaded before its
                    // Converter.
                    _converters[position] = new ConverterData(converterType, converterTypeKey, _converters[position].ConversionType);
                }
            }
        }

        public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version,
                reader, log, this);


            byte fileVersion;
            int length;

            bool allOk;

            // PreRead checks the object header and gives the stored version. PostRead runs only
            // after content has been read.
            if (helper.PreRead(out fileVersion, out length))
            {
                allOk = FastReadContent(reader, log, fileVersion, o);

                helper.PostRead();
            }
            else
            {
                allOk = false;
            }

            return allOk;
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }

        internal static string GetSeparators(IVariablePreferences preferences,
            List<ConverterData> converters,
            VariableAttributeObjectList<UnitSeparators> separatorsList)
        {
            if (separatorsList != null)
            {
                UnitSeparators foundSeparators = null;

                if (separatorsList.Count > 0)
                {
                    if (AnyDefinedConverters(converters))
                    {
                        // A direct match on the preferences comes first. The retry keeps only the
                        // keys the first entry uses, so extra preference keys cannot block a
                        // match.
                        foundSeparators = separatorsList.Find(preferences);

                        if (foundSeparators == null)
                        {
                            VariablePreferences returnPreferences = new VariablePreferences();

                            foreach (int key in separatorsList[0].Attributes.Keys)
                            {
                                if (preferences.Contains(key))
                                {
                                    returnPreferences.Add(key, preferences[key]);
                                }
                            }

                            foundSeparators = separatorsList.Find(returnPreferences);
                        }
                    }

                    if (foundSeparators == null)
                    {
                        // The first is used by default if the match fails.
                        if (separatorsList.Count > 0)
                        {
                            // With no match, the first entry is the default.
                            foundSeparators = separatorsList[0];
                        }
                    }

                    if (foundSeparators != null)
                    {
                        return foundSeparators.Separators;
                    }
                }
            }

            return null;
        }

        internal static bool AnyDefinedConverters(List<ConverterData> converters)
        {
            bool result = false;

            if (converters != null && converters.Count > 0)
            {
                for (int i = 0; i < converters.Count; ++i)
                {
                    if (converters[i].IsDefinedConverter)
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }

        internal static UnitMultiplier GetMultipliers(IVariablePreferences preferences,
            List<ConverterData> converters,
            UnitMultipliers multipliers)
        {
            if (multipliers != null)
            {
                UnitMultiplier foundMultipliers = null;

                if (multipliers.Count > 0)
                {
                    // The same matching rules as GetSeparators: direct match, retry on the first
                    // entry's keys, then the first entry.
                    if (AnyDefinedConverters(converters))
                    {
                        foundMultipliers = multipliers.Find(preferences);

                        if (foundMultipliers == null)
                        {
                            VariablePreferences returnPreferences = new VariablePreferences();

                            foreach (int key in multipliers[0].Attributes.Keys)
                            {
                                if (preferences.Contains(key))
                                {
                                    returnPreferences.Add(key, preferences[key]);
                                }
                            }

                            foundMultipliers = multipliers.Find(returnPreferences);
                        }
                    }

                    if (foundMultipliers == null)
                    {
                        // The first is used by default if the match fails.
                        if (multipliers.Count > 0)
                        {
                            foundMultipliers = multipliers[0];
                        }
                    }

                    if (foundMultipliers != null)
                    {
                        return foundMultipliers;
                    }
                }
            }

            return null;
        }


        internal static int GetDisplayIndex(IVariablePreferences preferences, List<ConverterData> converters)
        {
            int result = 0;

            if (converters != null && preferences != null)
            {
                for (int i = 0; i < converters.Count; ++i)
                {
                    // Need to check against the preferences for each converter.
                    if (converters[i].IsDefinedConverter)
                    {
                        string value = preferences.Find(converters[i].ConverterTypeKey);

                        if (value != null)
                        {
                            int returnValue
                                = (converters[i].Converter.Match(value) << (i * 4));

                            result += returnValue;
                        }

                        // If we didn't find a value then we use 0 for the converter, which is the default.
                    }
                }
            }

            return result;
        }

        private static bool AnyMultipliers(MultiplierType[] multipliers)
        {
            if (multipliers != null)
            {
                bool result = false;

                for (int i = 0; i < multipliers.Length; ++i)
                {
                    // Zero means no multiplier; any non-zero slot counts.
                    if ((int)multipliers[i] != 0)
                    {
                        result = true;
                        break;
                    }
                }

                return result;
            }

            return false;
        }

        private StringCollection ExtractAttributeNames()
        {
            StringCollection result = new StringCollection();

            for (int i = 0; i < _units.Count; ++i)
            {
                Unit unit = _units[i];
                foreach (string name in unit.Attributes.KeyNames)
                {
                    // Use a local boolean instead of a continue - no continue is better since it makes
                    // it easier to test.
                    bool found = false;

                    // Check against each    
                    foreach (string attributeName in result)
                    {
                        // The result keeps each attribute name once, in first-seen order.
                        if (attributeName == name)
                        {
                            found = true;
                        }
                    }
                    if (!found)
                    {
                        result.Add(name);
                    }
                }
            }

            return result;
        }

		private double GetMultiplier(ValueSettings displayUnits, IVariablePreferences preferences)
		{
			// Settings without multiplier types need no scaling.
			if (displayUnits.MultiplierTypes == null)
			{
				return 1.0d;
			}
			string separators = GetSeparators(displayUnits.UnitsIndex);

			if (!string.IsNullOrEmpty(separators))
			{
				double result = 1;

				UnitMultiplier multipliers = GetUnitMultiplier(displayUnits.UnitsIndex);

				if (multipliers != null)
				{
					bool inverse = false;
					// One multiplier per unit part. The loop stops at the shortest of the
					// multiplier types, the separators plus one, and the defined multipliers.
					for (int i = 0; i < displayUnits.MultiplierTypes.Length && i < separators.Length + 1 && i < multipliers.Count; ++i)
					{
						int power = 1;
						if (multipliers[i] != null)
						{
							power = multipliers[i].Power;
						}
						double multiplier = MultiplierSupport.GetMultiplier(displayUnits.MultiplierTypes[i], power);

						if (i == 0)
						{
							result = multiplier;
						}
						else
						{
							// After the first "/", every later part is a divisor. Example:
							// separators "/." with multipliers a, b, c give a/b/c.
							if (separators[i - 1] == '/')
							{
								inverse = true;
								result /= multiplier;
							}
							else
							{
								if (inverse)
								{
									result /= multiplier;
								}
								else
								{
									result *= multiplier;
								}
							}
						}
					}
				}
				return result;
			}
			if (AnyMultipliers(displayUnits.MultiplierTypes))
			{
				if (_multipliers.Count > 0)
				{
					UnitMultiplier multipliers = GetUnitMultiplier(displayUnits.UnitsIndex);

					// With no separators, only the first part's multiplier applies. Its power
					// comes from the matched multiplier definition.
					return MultiplierSupport.GetMultiplier(displayUnits.MultiplierTypes[0], multipliers[0].Power);
				}
				else
				{
					return MultiplierSupport.GetMultiplier(displayUnits.MultiplierTypes[0], 1);
				}
			}
			return 1.0d;
		}

		private string GetSeparators(int unitsIndex)
		{
			if (_separatorsList != null)
			{
				UnitSeparators foundSeparators = null;

				if (FindConverters())
				{
                    VariablePreferences converterPreferences
                        = GetConverterPreferences(unitsIndex, SeparateExternalFactors.No);

					// Separators are matched by the value names for the given index, not by the
					// caller's preferences.
					foundSeparators = _separatorsList.Find(converterPreferences);
				}
				else
				{
					// The first is used if not converter exists.
					if (_separatorsList.Count > 0)
					{
						foundSeparators = _separatorsList[0];
					}
				}

				if (foundSeparators != null)
				{
					return foundSeparators.Separators;
				}
			}
			return null;
		}

		private UnitMultiplier GetUnitMultiplier(int unitsIndex)
		{
			UnitMultiplier foundMultipliers = null;

			if (FindConverters())
			{
				VariablePreferences converterPreferences
					= GetConverterPreferences(unitsIndex, SeparateExternalFactors.No);

				foundMultipliers = _multipliers.Find(converterPreferences);
			}
			else
			{
				// The first is used if not converters exist.
				if (_multipliers.Count > 0)
				{
					foundMultipliers = _multipliers[0];
				}
			}
			return foundMultipliers;
		}


		private double GetMultiplier(int displayUnitsIndex, MultiplierType[] multiplierTypes)
		{
			string separators = GetSeparators(displayUnitsIndex);
			if (!string.IsNullOrEmpty(separators))
			{
				double result = 1;

				UnitMultiplier unitMultiplier = GetUnitMultiplier(displayUnitsIndex);

				if (unitMultiplier != null)
				{
					bool inverse = false;
					// Same loop as the ValueSettings overload, but the multiplier types come from
					// the array passed in.
					for (int i = 0, j = multiplierTypes.Length, k = separators.Length + 1, l = unitMultiplier.Count; i < j && i < k && i < l; ++i)
					{
						int power = 1;
						if (unitMultiplier[i] != null)
						{
							power = unitMultiplier[i].Power;
						}
						double multiplier = MultiplierSupport.GetMultiplier(multiplierTypes[i], power);

						if (i == 0)
						{
							result = multiplier;
						}
						else
						{
							if (separators[i - 1] == '/')
							{
								inverse = true;
								result /= multiplier;
							}
							else
							{
								if (inverse)
								{
									result /= multiplier;
								}
								else
								{
									result *= multiplier;
								}
							}
						}
					}
				}
				return result;
			}
			if (AnyMultipliers(multiplierTypes))
			{
				if (_multipliers.Count > 0)
				{
					UnitMultiplier multiplier = GetUnitMultiplier(displayUnitsIndex);
					return MultiplierSupport.GetMultiplier(multiplierTypes[0], multiplier[0].Power);
				}
				else
				{
					return MultiplierSupport.GetMultiplier(multiplierTypes[0], 1);
				}
			}
			return 1.0d;
		}

		private VariablePreferences GetConverterPreferences(int unitsIndex,
            SeparateExternalFactors doSeparateExternalFactors)
        {
            int unitIndex = unitsIndex;
            VariablePreferences result = new VariablePreferences();

            if (_converters != null)
            {
                int externalFactorsIndex = 0;

                foreach (ConverterData converterData in _converters)
                {
                    // Each converter reads its own 4-bit slice, as in the conversion loops.
                    int converterUnitIndex = unitIndex % 16;

                    if (converterData.IsDefinedConverter && converterData.Converter != null)
                    {
                        string value = converterData.Converter.GetValueName(converterUnitIndex);

                        if (!string.IsNullOrEmpty(value))
                        {
                            string name = converterData.Converter.Name;

                            if (converterData.Converter.UsesExternalFactors)
                            {
                                // With Yes, the second and later external-factor converters get a
                                // numeric suffix (name1, name2, ...), so each finds its own
                                // factors. With No, they all share the plain name.
                                if (externalFactorsIndex > 0
                                    && doSeparateExternalFactors == SeparateExternalFactors.Yes)
                                {
                                    name += externalFactorsIndex.ToString(CultureInfo.InvariantCulture);
                                }
                                ++externalFactorsIndex;
                            }

                            result.Add(name, value);
                        }
                    }
                    // The shift also runs for skipped entries, so every converter keeps its slot.
                    unitIndex >>= 4;
                }
            }

            return result;
        }

        private string GetSeparators(IVariablePreferences preferences)
        {
            return GetSeparators(preferences, _converters, _separatorsList);
        }

        internal void UpdateText(UnitTypeLocalized unitTypeLocalized, string language)
        {
            _units.UpdateText(unitTypeLocalized.Units, language);
        }

        #endregion
    }
}
