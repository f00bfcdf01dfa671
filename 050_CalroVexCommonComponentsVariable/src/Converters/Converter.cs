namespace CalroVex.CommonComponents.Variables.Converters
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using General;
    using General.FastSerialization;

    using MultiplierType = global::CalroVex.CommonComponents.Variables.MultiplierType;

    using Common.PublicInterfaces.CommonComponents.General.FastSerialization;

    using Immutable2;

    using Common.General.EAVDataFormat;
    using Common.LegacyTriFileFormat;

    #endregion

    /// <summary>
    /// The converter class.  
    /// Converters save metadata describing how an instrument unit can be represented in multiple forms.
    /// Typically these forms represent simple unit multipliers -- e.g. seconds as minutes, hours, etc. 
    /// Another example converter, the event conversion, shows a more complex use of this information.
    /// </summary>
    public class Converter
    {
        #region Fields & Constructors

        /// <summary>
        /// Holds the unit type.
        /// </summary>
        private UnitType _unitType;

        /// <summary>
        /// Holds the description of the converter.
        /// </summary>
        private readonly LanguageToStringDictionary _descriptions = new LanguageToStringDictionary();

        /// <summary>
        /// The unique name of the converter.
        /// </summary>
        private readonly string _name;

        /// <summary>
        /// Value names.
        /// </summary>
        private readonly string[] _valueNames;

        /// <summary>
        /// Used by the parameterless path, which leaves the name and value names null, so
        /// MaximumIndex and the name lookups would fail on such an instance.
        /// </summary>
        public Converter()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Converter"/> class.
        /// </summary>
        /// <param name="name">The unique name of the converter used to save and restore data.</param>
        /// <param name="descriptions">A locale sensitive map of descriptions.</param>
        /// <param name="valueNames">The coversion names to valid indexes within the converter.</param>
        public Converter(string name, LanguageToStringDictionary descriptions, string[] valueNames)
        {
            // The name is the key used for lookup and for saving, so an empty name is rejected.
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name", string.Format(VariablesResources.ConverterFailure, "Converter name cannot be null or empty."));
            }

            if (valueNames == null)
            {
                throw new ArgumentNullException("valueNames", string.Format(VariablesResources.ConverterFailure, "Converter values cannot be null."));
            }

            // At least one value name is required, so MaximumIndex is always 0 or more for objects
            // built here.
            if (valueNames.Length == 0)
            {
                throw new ArgumentException(string.Format(VariablesResources.ConverterFailure, "There are no values defined for the converter."), "valueNames");
            }

            _name = name;
            _valueNames = valueNames;

            // A null dictionary keeps the empty one created by the field initializer, so
            // Description never dereferences null.
            if (descriptions != null)
            {
                _descriptions = descriptions;
            }
        }
        #endregion

        /// <summary>
        /// The unit type.
        /// </summary>
        public UnitType UnitType
        {
            get
            {
                return _unitType;
            }
            set
            {
                _unitType = value;
            }
        }
        
        /// <summary>
        /// The variable (only used when the converter takes external factors)
        /// </summary>
        public Variable Variable { get; set; }

        /// <summary>
        /// Gets the name.  Cannot be null or empty.
        /// </summary>
        /// <value>The name of the converter.</value>
        public string Name
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets the localized description of the converter.
        /// </summary>
        public string Description
        {
            get
            {
                return _descriptions.FindActiveString();
            }
        }

        /// <summary>
        /// Gets a reference to the LanguageToStringDictionary used to localize the Description.
        /// </summary>
        protected LanguageToStringDictionary Descriptions
        {
            get
            {
                return _descriptions;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether ShowToUser.
        /// </summary>
        /// <returns>true if this converter should be shown to the user.</returns>
        public bool ShowToUser { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether UsePrecisionSetter.
        /// </summary>
        /// <returns>true if the precision setter should be used throughout the app.</returns>
        public bool UsePrecisionSetter { get; set; }

        /// <summary>
        /// Gets the default precision.  
        /// This only applies when UsePrecisionSetter is true.
        /// </summary>
        public int PrecisionDefault { get; set; }

        /// <summary>
        /// Gets a value indicating whether this is a thermal unit. If true, we do 
        /// NOT perform mass normalization on this converter's unit.
        /// </summary>
        public bool IsThermalUnit { get; set; }

        /// <summary>
        /// Get/set the default output style.
        /// </summary>
        public DoubleFormatter.DoubleFormat OutputStyleDefault { get; set; }

        /// <summary>
        /// The max index of the converter.  
        /// </summary>
        public int MaximumIndex
        {
            // With three value names this returns 2; valid indexes are 0 to MaximumIndex.
            get { return _valueNames.Length - 1; }
        }

        /// <summary>
        /// Indicates whether the converter needs outside data. When TRUE, then the AdditionalData will 
        /// be sent to the Converter, after every variable has been read.
        /// </summary>
        public virtual bool UsesExternalFactors
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the unit displayed by the specified value key.  
        /// </summary>
        /// <param name="index">Index of the desired value description.</param>
        public string GetValueDescription(int index)
        {
            // Without a unit type, the "unknown" text is returned and the index is never checked.
            string description = VariablesResources.Converter_GetValueDescription_Unknown;
            if (_unitType != null)
            {
                IVariablePreferences preference = new VariablePreferences(this.Name, this.GetValueName(index));
                // Asks for the unit as a symbol rather than a full name.
                preference.Add("style", "symbol");
                MultiplierType[] mutipliers = _unitType.GetMultiplierTypes(preference, null, Guid.Empty);

                description = _unitType.GetCurrentUnits(preference, null, mutipliers, CultureInfo.CurrentUICulture);
                // An empty unit string is replaced by the "none" text, so callers never get an
                // empty description.
                if (description.Length == 0)
                {
                    description = VariablesResources.Converter_GetValueDescription_None;
                }
            }
            return description;
        }

        public string[] GetValueDescriptions()
        {
            string[] descriptions = new string[this.MaximumIndex + 1];
            for (int index = 0; index <= this.MaximumIndex; index++)
            {
                descriptions[index] = this.GetValueDescription(index);
            }
            return descriptions;
        }

        /// <summary>
        /// Gets the name of a value displayed by a <see cref="Converter" />.
        /// </summary>
        /// <param name="index">Index of the desired value name.</param>
        public string GetValueName(int index)
        {
            if ((index >= 0) && (index < _valueNames.Length))
            {
                return _valueNames[index];
            }
            throw new ArgumentOutOfRangeException("index", index, string.Format(VariablesResources.ConverterFailure, "Converter type out of range. (check default)"));
        }

        /// <summary>
        /// Gets all value names, for use in a user interface or other processes to enumerate available conversions.
        /// </summary>
        public string[] GetValueNames()
        {
            var names = new string[MaximumIndex + 1];
            // Returns a copy, so callers cannot change the converter's own value names.
            _valueNames.CopyTo(names, 0);
            return names;
        }
        
        /// <summary>
        /// Only used in legacy formats (SMX files) to go from a value in the file to the correct value.
        /// </summary>
        public int Match(string value)
        {
            for (int index = 0; index <= MaximumIndex; index++)
            {
                // Uses ordinal, case-sensitive equality, and the first match wins; -1 means the
                // value is not present.
                if (_valueNames[index] == value)
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// To be used in the WaveIWaveFormtrDoc when location variables are calculated
        /// </summary>
        public virtual bool AddsOffset
        {
            get
            {
                return false;
            }
        }

        internal void UpdateText(ConverterLocalized converterText, string language)
        {
            // Overwrites any earlier description for this language; Name is not changed.
            _descriptions[language] = converterText.Description;
        }
    }
}
