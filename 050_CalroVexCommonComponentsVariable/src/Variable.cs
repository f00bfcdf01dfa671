namespace CalroVex.CommonComponents.Variables
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Xml;
	using System.Xml.XPath;

	using CalroVex.CommonComponents.General;
	using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
	using CalroVex.Common.LegacyTriFileFormat;
	using CalroVex.CommonComponents.General.FastSerialization;
	using CalroVex.CommonComponents.Variables.Converters;
	using CalroVex.CommonComponents.Variables.Interfaces;

	public class Variable : IVariableDisplay, IVariableSettings, IVariableParse, IVariableParseWithOverrides, IWritable,
		ILegacyFormatReadable, IVersionable, ICloneable, IDeepCopyableFrom, IVariable, IVariableDefine, IVariableRelationships
	{
		public static Guid NormalizedRelationship = new Guid("{B4446D03-5825-4268-9A0F-555192A8BCA8}");
		public static Guid RotationalLinearRelationship = new Guid("{C2E6CD4B-7F46-455A-AD93-8A653F198A13}");
		public static Guid HeatFlowRelationship = new Guid("{7A87F316-B48D-49A1-AB07-D22D513D6318}");
		public static Guid DimensionChangeRelationship = new Guid("{CB89424B-5140-499F-8299-A0EBCEBB6E15}");

		/// <summary>
		/// The keys are the names written to and read from the Relationships XML, so renaming one
		/// breaks files already saved. The dictionary is filled once, with the Guid values current
		/// at type initialization.
		/// </summary>
		private static readonly Dictionary<string, Guid> NamedRelationships = new Dictionary<string, Guid>();

		static Variable()
		{
			NamedRelationships.Add("Normalized", NormalizedRelationship);
			NamedRelationships.Add("RotationalLinear", RotationalLinearRelationship);
			NamedRelationships.Add("HeatFlow", HeatFlowRelationship);
			NamedRelationships.Add("DimensionChange", DimensionChangeRelationship);
		}

		#region Static Fields

		/// <summary>
		/// Looked up once at type initialization; GetCurrentName uses it to read the "style"
		/// preference.
		/// </summary>
		private static readonly int StyleKey = VariablePreferences.GetKey("style");

		/// <summary>
		/// These ids are compared with UnitType.Id to pick export tags and to decide whether
		/// overrides are dropped.
		/// </summary>
		private static readonly Guid TimeInSecondsUnitId = new Guid("7d7c2d8a-6a4a-441f-b8e9-6c159108ff35");
		private static readonly Guid TimeProcedureUnitId = new Guid("6ffab279-480d-47ca-8df2-4b04ce175e3b");
		private static readonly Guid AngleUnitId = new Guid("43e3a85e-9b90-419c-85b3-a60cdc7d033f");
		#endregion

		#region Fields

		private Guid								_id;
		private string								_typeId;
		private string								_description;
		private VariableType                        _type;			
		private FormatType                          _formatType;
		private	IVariablePreferences				_attributes;
		private	UnitType							_unitType;
		private List<Guid>							_variableIdList;
		private					bool				_engineeringModeOnly;
		private					List<VariableRelationship>		_relationships;
		#endregion

		#region Construction

		/// <summary>
		/// Default constructor.
		/// </summary>
		public Variable() : this(VariableType.Normal)
		{
		}



		/// <summary>
		/// This is the fallback for the Name override when the caller's collection has none.
		/// </summary>
		public VariableOverrideCollection _variableOverrideCollection = new VariableOverrideCollection();

		/// <summary>
		/// Construct a variable with the given type, and initialize fields to default values.
		/// </summary>
		/// <param name="type"> Type to use for this variable. </param>
		public Variable(VariableType type)
		{
			// This is a new random id. The (type, id) constructor replaces it afterwards.
			_id				= Guid.NewGuid();
			_type			= type;
			_typeId			= string.Empty;
			_description	= string.Empty;

            DisplaySettingsCollection           = new DisplaySettingsCollection();
            VariableText     = new VariableTextDictionary();
		}

		/// <summary>
		/// Construct a variable with the given type and id.
		/// </summary>
		/// <param name="type"> Type to use for this variable. </param>
		/// <param name="id"> Id to use for this variable. </param>
		/// <exception cref="ArgumentException">
		/// <para><paramref name="id" /> is <see cref="Guid.Empty" />.</para>
		/// </exception>
		public Variable(VariableType type, Guid id) : this(type)
		{
			if (id == Guid.Empty)
			{
				string errorMessage = string.Format(VariablesResources.VariableFailure, "variable id should not be empty");
				throw new ArgumentException(errorMessage, "id");
			}

			_id = id;
		}



		#endregion

		#region Public Properties

		/// <summary>
		/// Gets or sets the TypeId for this variable.
		/// </summary>
		public string TypeId
		{
			get { return _typeId; }

			set 
			{ 
				_typeId = value;
				OnVariableChanged(); 
			}
		}

		/// <summary>
		/// Gets or sets the description for this variable.
		/// </summary>
		public string Description
		{
			get { return _description; }

			set 
			{ 
				_description = value; 
				OnVariableChanged(); 
			}
		}

		/// <summary>
		/// Gets or sets the type of this variable.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="value"/> is not valid.</para>
		/// </exception>
		public VariableType Type
		{
			get { return _type; }

			set
			{
				// Only Normal, Temporary and UserDefined are accepted. The constructors and
				// FastReadContent assign the field directly and skip this check.
				if ((value != VariableType.Normal) && (value != VariableType.Temporary) &&
					(value != VariableType.UserDefined))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid variable type."));
				}

				_type = value;
				OnVariableChanged(); 
			}
		}

		/// <summary>
		/// Gets or sets the format type of this variable.
		/// </summary>
		/// <exception cref="ArgumentOutOfRangeException">
		/// <para><paramref name="value"/> is not valid.</para>
		/// </exception>
		public FormatType FormatType
		{
			get { return _formatType; }

			set
			{
				// LoadText, LoadVariableList, UpdateText and FastReadContent set the field
				// directly, bypassing this check and the change event.
				if ((value != FormatType.Number) &&
					(value != FormatType.SwitchText) &&
					(value != FormatType.VariableList))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid format type."));
				}

				_formatType = value;
				OnVariableChanged(); 
			}
		}

		#region Attributes

		/// <summary>
		/// Gets whether the attributes have been set for this variable.
		/// </summary>
		/// <value> <see langword="true" /> if the attributes have been set, otherwise <see langword="false" />. </value>
		public bool HasAttributes
		{
			get 
			{
				return _attributes != null;
			}
		}

		/// <summary>
		/// Attributes associated with the variable.
		/// </summary>
		public IVariablePreferences Attributes
		{
			get 
			{
				// Reading Attributes creates an empty set. After that HasAttributes is true and
				// Save writes the attributes element.
				if (_attributes == null)
				{
					_attributes = new VariablePreferences();
				}

				return _attributes; 
			}
		}
		#endregion


		/// <summary>
		/// Gets the variable text collection
		/// </summary>
		public VariableTextDictionary VariableText { get; private set; }

		/// <summary>
		/// Gets the variable display settings
		/// </summary>
		public DisplaySettingsCollection DisplaySettingsCollection { get; private set; }

		/// <summary>
		/// The allowable units for this variable. 
		/// </summary>
		public UnitType UnitType
		{
			get
			{
				// The getter creates an empty unit type when none was set, and many members read
				// UnitType and so create one as a side effect. ActualUnitType shows whether one
				// was really set.
				if (_unitType == null)
				{
					_unitType = new UnitType();
				}

				return _unitType; 
			}

			set
			{
				_unitType = value; 
			}
		}

		/// <summary>
		/// The units for this variable.  May be <see langword="null" /> if it has never been set.
		/// </summary>
		/// <value>
		/// The actual unit type for this variable.  This will be <see langword="null" /> if 
		/// the unit type has never been set.
		/// </value>
		public UnitType ActualUnitType
		{
			get
			{
				return _unitType;
			}
		}

		/// <summary>
		/// Gets whether multipliers are allowed for display of this variable.
		/// </summary>
		public bool AllowMultipliers
		{
			get
			{
				return (FormatType != FormatType.SwitchText) && _unitType.AllowMultipliers;
			}
		}

		/// <summary>
		/// Gets the alternative multipliers for the variable.
		/// </summary>
		/// <value>
		/// The alternative multipliers available for working with this variable.
		/// </value>
		/// <remarks>
		/// <para>
		/// This property used to return the value stored here.  Since the multipliers are stored
		/// in the <see cref="UnitType"/>, and then 
		/// <see cref="CalroVex.Common.CommonComponents.Units.UnitTypeDisplaySettings"/> in that
		/// unit type, two different variables may use the same unit types, but different multiplier
		/// lists, even if they are supposed to have the same unit.
		/// </para>
		/// <para>
		/// This getter will always return 
		/// zero as the list of multipliers.  This is for backwards compatibility.
		/// </para>
		/// </remarks>
		public double AlternativeMultipliers
		{
			get
			{
				return 0;
			}
		}

		/// <summary>
		/// Gets whether the variable is switch text.
		/// </summary>
		public bool IsSwitchText
		{
			get { return FormatType == FormatType.SwitchText; }
		}

		/// <summary>
		/// Gets whether the variable is a variable list
		/// </summary>
		public bool IsVariableList
		{
			get { return FormatType == FormatType.VariableList; }
		}

		/// <summary>
		/// Gets the minimum acceptable value for this variable.
		/// </summary>
		public object MinRange
		{
			get
			{
				if (IsSwitchText || IsVariableList)
				{
					return 0;
				}

				return double.MinValue;
			}
		}

		/// <summary>
		/// Gets the maximum acceptable value for this variable.
		/// </summary>
		public object MaxRange
		{
			get
			{
				if (IsSwitchText)
				{
					// Count minus one, so an empty switch text list gives -1.
					return VariableText.SwitchTextCount - 1;
				}

				if (IsVariableList)
				{
					return _variableIdList.Count - 1;
				}

				return double.MaxValue;
			}
		}

		/// <summary>
		/// Gets or sets whether the variable is a global variable.
		/// </summary>
		/// <remarks>
		/// This is a base implementation that always returns false.
		/// </remarks>
		public virtual bool IsGlobal
		{
			get { return false; }
			set
			{ 
				//do nothing in this implementation
			}
		}

        /// <summary>
        /// Gets or sets whether the variable is set for the results files
        /// </summary>
        public bool ResultsFileVariable { get; set; }

        /// <summary>
        /// Gets or sets whether the variable is calculated.
        /// </summary>
        /// <remarks>
        /// This is a base implementation that always returns false.
        /// </remarks>
        public virtual bool IsCalculated
        {
            get { return false; }
            set { 
                //do nothing in this implementation
            }
        }

		public bool IsModified
		{
			get;
			set;
		}

		public bool EngineeringModeOnly
		{
			get { return _engineeringModeOnly; }
			set { _engineeringModeOnly = value; }
		}


		/// <summary>
		/// The internal identifier for this variable.
		/// </summary>
		public Guid Id
		{
			get
			{
				return _id;
			}

			internal set
			{
				_id = value;
				OnVariableChanged();
			}
		}


		#endregion

		#region VariableChanged Event

		public event EventHandler<VariableEventArgs> VariableChanged;
		#endregion

		#region Conversion Methods

		// enumeration to tell us if this variable can convert between units
		private bool CanConvertValue
		{
			// Checks the field, not UnitType, so asking does not create an empty unit type.
			get
			{
				bool can = false;
				if ((FormatType == FormatType.Number) && (_unitType != null))
				{
					can = true;
				}
				return can;
			}
		}


		public bool HasConverter
		{
			get
			{
				// True only when there is exactly one converter, it is a Converter, and its
				// UnitType equals this variable's unit type.
				if(UnitType != null && UnitType.Converters.Count == 1)
				{
					var converter = UnitType.Converters[0].Converter as Converter;

					if(converter != null)
					{
						return UnitType == converter.UnitType;
					}
				}

				return false;
			}
		}

		#endregion

		#region Getting Formatted Strings

        /// <summary>
        /// A null format is chosen from the "style" preference: "symbol" gives "{1}" and
        /// "textandsymbol" gives "{0} {1}". Any other value, or null preferences, gives "{0}". An
        /// empty format throws here, and a format with neither placeholder throws later.
        /// </summary>
        public string GetCurrentName(IVariablePreferences preferences, string format = null, VariableOverrideCollection variableOverrides = null)
		{
			if (format == null)
			{
				if (preferences != null)
				{
					string s = preferences.Find(StyleKey);
					switch (s)
					{
					case "symbol":
						return GetCurrentName("{1}", variableOverrides);
					case "textandsymbol":
						return GetCurrentName("{0} {1}", variableOverrides);
					default:
						return GetCurrentName("{0}", variableOverrides);
					}
				}

				return GetCurrentName("{0}", variableOverrides);
			}
			
			if (format.Length == 0)
			{
				throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Format string cannot be empty."), "format");
			}
				
			return GetCurrentName(format, variableOverrides);
		}

		/// <summary>
		/// Gets this variable's name for sorting in the SRS.
		/// </summary>
		/// <param name="variableOverrides"> Override settings to use for obtaining the name for sorting. </param>
		/// <returns> The name to use for sorting this variable. </returns>
		public string GetCurrentNameForSorting(VariableOverrideCollection variableOverrides)
		{
			// A SortName override wins over the stored sort name.
			string sortName = GetOverrideString(OverrideSetting.SortName, variableOverrides);
			if (sortName != null)
			{
				return sortName;
			}

			return VariableText.GetCurrentNameForSorting();
		}

		/// <summary>
		/// Gets the units for this variable.
		/// </summary>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="variableOverrides">  Override settings to use for obtaining the units. May be <see langword="null" /> to obtain the actual units. </param>
		/// <returns> The units for this variable. </returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="preferences" /> is <see langword="null" />.</para> 
		/// </exception>
		public string GetCurrentUnits(IVariablePreferences preferences, VariableOverrideCollection variableOverrides = null)
		{
			CheckParameter.ForNull(preferences, "preferences");

			if (_unitType != null)
			{
				// The unit text uses CurrentUICulture, the UI language, not the CurrentCulture
				// used for numbers.
				return _unitType.GetCurrentUnits(preferences, variableOverrides,
					GetMultiplier(preferences, variableOverrides), CultureInfo.CurrentUICulture);
			}
			return String.Empty;
		}


		/// <summary>
		/// Returns an export tag and the displayed unit text. The tag is "sec" for an angle shown
		/// as Deg-Min-Sec, and "s" for the seconds unit type or for a time procedure shown as
		/// Hour-Minute-Second. Otherwise the unit text is used for both. Preferences must not be
		/// null.
		/// </summary>
		public (string tag, string unit) GetCurrentUnitsForStronglyTypedDataExport(IVariablePreferences preferences)
		{
			var units = GetCurrentUnits(preferences, null);

            var unitId = UnitType.Id;

            if (CheckIfUnitTypeIsAngleWithDegMinSecFormatting(unitId, preferences))
            {
                return ("sec", units);
            }
            else if (unitId == TimeInSecondsUnitId || CheckIfUnitTypeIsTimeProcedureWithHourMinuteSecondFormatting(unitId, preferences))
            {
                return ("s", units);
            }
            else
            {
                return (units, units);
            }
        }

        /// <summary>
        /// Formats a value after converting it into display units.
        /// </summary>
        /// <param name="value"> The value to format. </param>
        /// <param name="preferences"> Preferences to use for formatting. </param>
        /// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
        /// <param name="useInvariantCulture">
        /// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
        /// the current culture.
        /// </param>
        /// <returns> The string containing the formatted value. </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
        /// </exception>
        public string Format(double value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides = null, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
            // Overrides are dropped for the Deg-Min-Sec and Hour-Minute-Second cases before
            // conversion, so conversion and formatting both see the same empty set.
            CheckOverride(ref variableOverrides, preferences);

            // Converts from base units to display units. Switch text and variable lists pass
            // through unchanged.
            value = ConvertToDisplay(value, preferences, variableOverrides);
			return FormatWithoutConvert(value, preferences, variableOverrides, removeTrailingZeroes, width, useInvariantCulture);
		}

		/// <summary>
		/// Formats a value after converting it into display units.
		/// </summary>
		/// <param name="value"> The value to format. </param>
		/// <param name="preferences"> Preferences to use for formatting. </param>
		/// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
		/// <param name="useInvariantCulture"> 
		/// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
		/// the current culture. 
		/// </param>
		/// <returns> The string containing the formatted value. </returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
		/// </exception>
		public string Format(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, DoubleFormatter.DoubleFormat format, int precision, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
            CheckOverride(ref variableOverrides, preferences);

            value = ConvertToDisplay(value, preferences, variableOverrides);
            return FormatWithoutConvert(value, preferences, variableOverrides, format, precision, removeTrailingZeroes, width, useInvariantCulture);
		}

		/// <summary>
		/// Formats a value at full precision after converting it into display units.
		/// </summary>
		/// <param name="value"> The value to format. </param>
		/// <param name="preferences"> Preferences to use for formatting. </param>
		/// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
		/// <param name="useInvariantCulture"> 
		/// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
		/// the current culture. 
		/// </param>
		/// <returns> The string containing the formatted value. </returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
		/// </exception>
		public string FormatFullPrecision(double value, IVariablePreferences preferences,
            VariableOverrideCollection variableOverrides, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
            CheckOverride(ref variableOverrides, preferences);

            value = ConvertToDisplay(value, preferences, variableOverrides);
            return FormatWithoutConvertFullPrecision(value, preferences, variableOverrides, removeTrailingZeroes, width, useInvariantCulture);
		}


        /// <summary>
        /// Formats a value that is already converted to one of the available display units. Does not convert
        /// the value from base units into units in this UnitType.
        /// </summary>
        /// <param name="value">
        /// The value to format. This must already be converted into the aprpriate display units.
        /// </param>
        /// <param name="preferences"> Preferences to use for formatting. </param>
        /// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
        /// <param name="useInvariantCulture">
        /// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
        /// the current culture.
        /// </param>
        /// <returns> The string containing the formatted value. </returns>
        /// <exception cref="ArgumentException">
        /// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
        /// </exception>
        public string FormatWithoutConvert(double value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
			// Infinity and NaN both format as an empty string.
			if (double.IsInfinity(value))
			{
				return string.Empty;
			}

			if (Double.IsNaN(value))
			{
				return string.Empty;
			}

			if (IsSwitchText)
			{
				// The cast truncates toward zero, so 1.9 selects index 1. An index with no switch
				// text returns an "invalid index" message from GetSwitchText instead of throwing.
				return GetSwitchText((int) value, preferences, variableOverrides);
			}

			if (IsVariableList)
			{
				int intValue = (int) value;
				// Out-of-range positions throw here. An in-range entry formats as the Guid text,
				// not as a name.
				if ((intValue < 0) || (intValue >= _variableIdList.Count))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid switch index."));
				}

				return _variableIdList[intValue].ToString();
			}

			// See if we have an override for the number of decimal digits to use.
			DoubleFormatter.DoubleFormat format = GetOutputStyle(preferences, variableOverrides);
			int digits = GetPrecision(preferences, variableOverrides);
						
			return DoubleFormatter.Format(value, format, width, digits,
				(useInvariantCulture) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture, removeTrailingZeroes);
		}

		/// <summary>
		/// Formats a value that is already converted to one of the available display units. Does not convert
		/// the value from base units into units in this UnitType.
		/// </summary>
		/// <param name="value">
		/// The value to format. This must already be converted into the aprpriate display units.
		/// </param>
		/// <param name="preferences"> Preferences to use for formatting. </param>
		/// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
		/// <param name="format"> Format to use to format the string. </param>
		/// <param name="precision"> Precision value to use for the format. </param>
		/// <param name="useInvariantCulture">
		/// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
		/// the current culture.
		/// </param>
		/// <returns> The string containing the formatted value. </returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
		/// </exception>
		public string FormatWithoutConvert(double value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides, DoubleFormatter.DoubleFormat format, int precision, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
			if (double.IsInfinity(value))
			{
				return string.Empty;
			}

			if (Double.IsNaN(value))
			{
				return string.Empty;
			}

			if (IsSwitchText)
			{
				return GetSwitchText((int)value, preferences, variableOverrides);
			}

			if (IsVariableList)
			{
				int intValue = (int)value;
				if ((intValue < 0) || (intValue >= _variableIdList.Count))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid switch index."));
				}

				return _variableIdList[intValue].ToString();
			}


			// The format and precision given by the caller replace those from overrides and
			// preferences.
			return DoubleFormatter.Format(value, format, width, precision,
				(useInvariantCulture) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture, removeTrailingZeroes);
		}

		/// <summary>
		/// Formats a value that is already converted to one of the available display units. Does not convert
		/// the value from base units into units in this UnitType.
		/// </summary>
		/// <param name="value"> The value to format. This must already be converted into the aprpriate display units. </param>
		/// <param name="preferences"> Preferences to use for formatting. </param>
		/// <param name="variableOverrides"> Variable overrides to use for formatting. </param>
		/// <param name="useInvariantCulture">
		/// <see langword="true" /> to use the invariant culture for formatting, <see langword="false" /> to use
		/// the current culture.
		/// </param>
		/// <returns> The string containing the formatted value. </returns>
		/// <exception cref="ArgumentException">
		/// <paramref name="value" /> is outside the range of expected values when the format type is <see cref="FormatType.SwitchText"/>.
		/// </exception>
		private string FormatWithoutConvertFullPrecision(double value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides, bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false)
		{
			if (double.IsInfinity(value))
			{
				return string.Empty;
			}

			if (Double.IsNaN(value))
			{
				return string.Empty;
			}

			if (IsSwitchText)
			{
				return GetSwitchText((int) value, preferences, variableOverrides);
			}

			if (IsVariableList)
			{
				int intValue = (int) value;
				if ((intValue < 0) || (intValue >= _variableIdList.Count))
				{
					throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid switch index."));
				}

				return _variableIdList[intValue].ToString();
			}

			// Plain double.ToString in the chosen culture; no output style or precision setting
			// applies.
			return value.ToString((useInvariantCulture) ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
		}



		/// <summary>
		/// Converts a value in base units into the appropriate display unit.
		/// </summary>
		/// <param name="value"> Value to convert. </param>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="variableOverrides"> Overrides to use for attribute values.  May be <see langword="null" />. </param>
		/// <returns> The converted value. </returns>
		public double ConvertToDisplay(double value, IVariablePreferences preferences, 
			VariableOverrideCollection variableOverrides = null)
		{
			return ConvertToDisplay(value, ValueSettings.BaseUnitSettings, preferences, variableOverrides);
		}

		public double ConvertToDisplay(double value, ValueSettings valueUnits, IVariablePreferences preferences, VariableOverrideCollection variableOverrides)
		{
			// Only numeric variables with a unit type are converted. Switch indexes and list
			// positions are returned unchanged.
			if (CanConvertValue)
			{
				return _unitType.ConvertToDisplay(value, valueUnits, preferences, variableOverrides, GetMultiplier(preferences, variableOverrides));
			}
			else
			{
				return value;
			}
		}
		public double ConvertToDisplay(double value, ValueSettings displayUnits, IVariablePreferences preferences)
		{
			return ConvertToDisplay(value, ValueSettings.BaseUnitSettings, displayUnits, preferences);
		}

		public double ConvertToDisplay(double value, ValueSettings valueUnits, ValueSettings displayUnits, IVariablePreferences preferences)
		{
			if (CanConvertValue)
			{
				return _unitType.ConvertToDisplay(value, valueUnits, displayUnits, preferences);
			}
			else
			{
				return value;
			}
		}

		public void ConvertToDisplay(double[] values, int count, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides)
		{
			ConvertToDisplay(values, count, ValueSettings.BaseUnitSettings, preferences, variableOverrides);
		}
		public void ConvertToDisplay(double[] values, int count, ValueSettings valueUnits, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides)
		{
			// The first count entries are converted in the array itself. Nothing happens when the
			// variable cannot convert.
			if (CanConvertValue)
			{
				_unitType.ConvertToDisplay(values, count, valueUnits, preferences, variableOverrides,
					GetMultiplier(preferences, variableOverrides));
			}
		}


		/// <summary>
		/// Converts a value from the display  value into the appropriate base unit.
		/// </summary>
		/// <param name="value"> Value to convert. </param>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="variableOverrides"> Overrides to use for attribute values.  May be <see langword="null" />. </param>
		/// <returns> The converted value. </returns>
		public double ConvertFromDisplay(double value, IVariablePreferences preferences, 
			VariableOverrideCollection variableOverrides)
		{
			if (CanConvertValue)
			{
				return _unitType.ConvertFromDisplay(value, preferences, variableOverrides,
					GetMultiplier(preferences, variableOverrides));
			}

			return value;
		}

		public double ConvertFromDisplay(double value, ValueSettings displayUnits, IVariablePreferences preferences)
		{
			if (CanConvertValue)
			{
				return _unitType.ConvertFromDisplay(value, displayUnits, preferences);
			}

			return value;
		}

		public void ConvertFromDisplay(double[] values, int count, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides)
		{
			if (CanConvertValue)
			{
				_unitType.ConvertFromDisplay(values, count, preferences, variableOverrides,
					GetMultiplier(preferences, variableOverrides));
			}
		}
		public void ConvertFromDisplay(double[] values, int count, ValueSettings displayUnits, IVariablePreferences preferences)
		{
			if (CanConvertValue)
			{
				_unitType.ConvertFromDisplay(values, count, displayUnits, preferences);
			}
		}




		#endregion

		#region Unit Access Methods

		/// <summary>
		/// Gets the available units for this variable.
		/// </summary>
		public System.Collections.ObjectModel.ReadOnlyCollection<AlternativeUnit> GetAvailableUnits(CultureInfo cultureInfo,
			AvailableUnitsTypes whichUnits)
		{
			if (_unitType != null)
			{
				return UnitType.GetAvailableUnits(cultureInfo, whichUnits);
			}

			// No units.  Return an empty list.
			return new System.Collections.ObjectModel.ReadOnlyCollection<AlternativeUnit>(new List<AlternativeUnit>());
		}

		#endregion

		#region Retrieving Variable Types
		/// <summary>
		/// Gets the switch options for this variable.
		/// </summary>
		/// <param name="preferences"> Preferences to use for this variable.  May not be <see langword="null" />. </param>
		/// <param name="variableOverrides"> Overrides to use for this variable.  May be <see langword="null" />. </param>
		/// <returns> The switch options for this variable.  May be <see langword="null" /> if the variable does not have switch options. </returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="preferences" /> is <see langword="null" />.</para> 
		/// </exception>
		public string[] GetSwitchText(IVariablePreferences preferences, VariableOverrideCollection variableOverrides)
		{
			if (IsSwitchText)
			{
				// One entry for each stored switch text; an override for a position wins over the
				// stored text. Returns null, not an empty array, when the variable is not switch
				// text.
				string[] switchText = new string[VariableText.SwitchTextCount];
				for (int i = 0; i < VariableText.SwitchTextCount; i++)
				{
					bool foundOne = false;
					if (variableOverrides != null)
					{
						string switchTextString;
						if (variableOverrides.GetOverrideSetting(OverrideSetting.SwitchText, preferences, i, out switchTextString))
						{
							switchText[i] = switchTextString;
							foundOne = true;
						}
					}
					if (!foundOne)
					{
						switchText[i] = VariableText.GetSwitchText(i);
					}
				}
				return switchText;
			}

			return null;
		}

		/// <summary>
		/// Gets the variable ids (if any) for this variable.
		/// </summary>
		/// <returns> The list of variables ids </returns>
		public List<Guid> GetVariableIds()
		{
			// Always a new list. It is empty for other format types or when there are no ids, and
			// callers may change it.
			List<Guid> variableIds = new List<Guid>();

			if (IsVariableList)
			{
				if (_variableIdList != null)
				{
					for (int i = 0; i < _variableIdList.Count; i++)
					{
						variableIds.Add(_variableIdList[i]);
					}
				}
			}
			return variableIds;
		}

		/// <summary>
		/// Gets the variable name using the english locale.  If there are no english variable texts
		/// defined, but one exists, it will use that.  If there are no variable texts, this will
		/// return an empty string.
		/// </summary>
		/// <returns></returns>
		public string GetEnglishName()
		{
			VariableText vText = VariableText.FindVariableText("en", false);

			if(vText != null)
				return vText.Name;

			return string.Empty;
		}
		public string[] GetEnglishSwitchText()
		{
			if(IsSwitchText)
			{
				VariableText v = VariableText.FindVariableText("en", false);

				if(v != null)
				{
					string[] ret = new string [v.SwitchTextCount];

					for (int i = 0; i < v.SwitchTextCount; i++)
					{
						ret[i] = v.GetSwitchText(i);
					}

					return ret;
				}
			}
			// Returns an empty array, not null, unlike GetSwitchText.
			return new string[]{};
		}

		#endregion

		#region Parsing

		#region TryParse

		//use CultureInfo.CurrentCulture
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
			out double result, out NumberParseErrorCode errorCode)
		{
			return TryParse(value, preferences, variableOverride, ValueSettings.BaseUnitSettings, out result, out errorCode);
		}
		/// <summary>
		/// The value is converted from the parsed units to the requested ones. When the two are
		/// equal, it still passes through ConvertFromDisplay with those settings. On failure,
		/// result is NaN.
		/// </summary>
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
			ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
		{
			ValueSettings valueUnits;
			if(TryParse(value, preferences, variableOverride, out valueUnits, out result, out errorCode))
			{
				if(valueUnits != returnValueUnits)
				{
					result = UnitType.Convert(result, valueUnits, returnValueUnits, preferences);
				}
				else
				{
					result = UnitType.ConvertFromDisplay(result, valueUnits, preferences);
				}
				return true;
			}
			result = double.NaN;
			return false;
		}
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
			out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
		{
			// A single override is wrapped in a collection so that every overload shares one
			// implementation.
			VariableOverrideCollection oc = new VariableOverrideCollection(variableOverride);
			return TryParse(value, preferences, oc, out returnValueUnits, out result, out errorCode);
		}

		//Use provided Format Info
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            IFormatProvider provider, out double result, out NumberParseErrorCode errorCode)
		{
			return TryParse(value, preferences, variableOverride, ValueSettings.BaseUnitSettings, provider, out result, out errorCode);
		}
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
			ValueSettings returnValueUnits, IFormatProvider provider, out double result, out NumberParseErrorCode errorCode)
		{
			ValueSettings valueUnits;
			if(TryParse(value, preferences, variableOverride, provider, out valueUnits, out result, out errorCode))
			{
				if(valueUnits != returnValueUnits)
				{
					result = UnitType.Convert(result, valueUnits, returnValueUnits, preferences);
				}
				else
				{
					result = UnitType.ConvertFromDisplay(result, valueUnits, preferences);
				}
				return true;
			}
			result = double.NaN;
			return false;
		}
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverride variableOverride,
            IFormatProvider provider, out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
		{
			VariableOverrideCollection oc = new VariableOverrideCollection(variableOverride);
			return TryParse(value, preferences, oc, provider, out returnValueUnits, out result, out errorCode);
		}
		
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			out double result, out NumberParseErrorCode errorCode)
		{
			return TryParse(value, preferences, variableOverrides, ValueSettings.BaseUnitSettings, out result, out errorCode);
		}

		public bool TryParse(string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
		{
			ValueSettings valueUnits;
			if(TryParse(value, preferences, variableOverrides, out valueUnits, out result, out errorCode))
			{
				if(valueUnits != returnValueUnits)
				{
					result = UnitType.Convert(result, valueUnits, returnValueUnits, preferences);
				}
				else
				{
					result = UnitType.ConvertFromDisplay(result, valueUnits, preferences);
				}
				return true;
			}
			result = double.NaN;
			return false;
		}
		/// <summary>
		/// Splits the trimmed text at the first character the output style does not allow: the part
		/// before is the number and the rest, trimmed, is the unit text. For "12.5 kPa", if the
		/// space is not allowed, the number is "12.5" and the units "kPa". Null or blank input
		/// returns false with errorCode left as None.
		/// </summary>
		public bool TryParse(string value, 
			IVariablePreferences preferences, 
			VariableOverrideCollection variableOverrides,
			out ValueSettings returnValueUnits,
			out double result, 
			out NumberParseErrorCode errorCode)
		{
            // Runs first so the Deg-Min-Sec angle and Hour-Minute-Second time procedure cases
            // parse without overrides.
            CheckOverride(ref variableOverrides, preferences);

            errorCode = NumberParseErrorCode.None;
			result = double.NaN;
			returnValueUnits = ValueSettings.BaseUnitSettings;

			if (value == null)
			{
				return false;
			}

			// Trim the number.
			value = value.Trim();

			if (value.Length == 0)
			{
				return false;
			}

			// Break the string into a number portion and a units portion.  Read all valid numbers.
			// Then anything left is the units portion of the value string.
			string numberString = string.Empty;
			string unitString = string.Empty;
			bool foundUnits = false;

			//Get output style
			DoubleFormatter.DoubleFormat outputStyle = UnitType.GetOutputStyle(preferences, DisplaySettingsCollection.Find(preferences), variableOverrides);
	
			// Test for non-legal characters.
			string legalChars = DoubleFormatter.GetValidCharacters(outputStyle, CultureInfo.CurrentCulture);

			for (int i = 0; i < value.Length; i++)
			{
				int index = legalChars.IndexOf(value[i]);

				if (index < 0) // if not a legal character
				{
					numberString = value.Substring(0, i);
					unitString = value.Substring(i, value.Length - i);
					foundUnits = true;
					break;
				}
			}

			// If we didn't find units, split the number string from the unit string.
			if (!foundUnits)
			{
				numberString = value;
			}

			// If there is nothing to parse, exit.
			if (numberString.Length == 0)
			{
				// Text that starts with a character the style does not allow, such as a unit on
				// its own, ends here.
				errorCode = NumberParseErrorCode.InvalidNumber;
				return false;
			}

			double numberValue = 0;

			// Do the actual double parsing.
			if (DoubleFormatter.TryParse(numberString, outputStyle, CultureInfo.CurrentCulture, out numberValue))
			{
				// Load the units. Do this first so we see errors in parsing order.
				unitString = unitString.Trim();

				if (unitString.Length > 0)
				{
					// If we fail to translate these units, return the general error if they still aren't valid.
					returnValueUnits = GetUnitsSettings(unitString);
					if(returnValueUnits.IsUndefined)
					{
						errorCode = NumberParseErrorCode.InvalidUnits;
						return false;
					}

					// Success!
					result = numberValue;
					return true;
				}

				// Without typed units, the number is taken to be in the current display units and
				// multipliers.
				int unitsIndex = UnitType.GetDisplayIndex(preferences, variableOverrides);
				MultiplierType[] multipliers = GetMultiplier(preferences, variableOverrides);

				returnValueUnits = new ValueSettings(unitsIndex, multipliers);

				result = numberValue;
				return true;
			}

			// We know the number is broken somewhere in here, so just return the error.
			errorCode = NumberParseErrorCode.InvalidNumber;
			return false;
		}
        /// <summary>
        /// For the Deg-Min-Sec angle and Hour-Minute-Second time procedure cases, the caller's
        /// local collection is replaced through ref with an empty one. Precision, style and units
        /// then come from preferences alone. The collection that was passed in is not changed.
        /// Reading UnitType creates an empty unit type if none was set.
        /// </summary>
        private void CheckOverride(ref VariableOverrideCollection variableOverrides, IVariablePreferences preferences)
        {
            var guid = UnitType.Id;

            if (CheckIfUnitTypeIsTimeProcedureWithHourMinuteSecondFormatting(guid, preferences))
            {
                variableOverrides = new VariableOverrideCollection();
            }
            else if (CheckIfUnitTypeIsAngleWithDegMinSecFormatting(guid, preferences))
            {
                variableOverrides = new VariableOverrideCollection();
            }
        }

        private static bool CheckIfUnitTypeIsAngleWithDegMinSecFormatting(Guid unitTypeId, IVariablePreferences preferences)
        {
            return CheckIfUnitTypeHasPreferenceKeyNameAndSelectedIndex(unitTypeId, AngleUnitId, "Angle", 0, preferences);
        }

        private static bool CheckIfUnitTypeIsTimeProcedureWithHourMinuteSecondFormatting(Guid unitTypeId, IVariablePreferences preferences)
        {
            return CheckIfUnitTypeHasPreferenceKeyNameAndSelectedIndex(unitTypeId, TimeProcedureUnitId, "TimeProcedure", 1, preferences);
        }

        private static bool CheckIfUnitTypeHasPreferenceKeyNameAndSelectedIndex(Guid unitTypeId, Guid targetUnitTypeId, string preferenceKeyName, int selectedIndex, IVariablePreferences preferences)
        {
            // Preferences are read only when the unit type ids match, and the last entry with the
            // key decides.
            return unitTypeId == targetUnitTypeId && preferences.Preferences.FindLast(x => x.PreferenceKeyName == preferenceKeyName).SelectedIndex == selectedIndex;
        }

        public bool TryParse(string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			IFormatProvider provider, out double result, out NumberParseErrorCode errorCode)
		{
			return TryParse(value, preferences, variableOverrides, ValueSettings.BaseUnitSettings, provider, out result, out errorCode);
		}
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			ValueSettings returnValueUnits, IFormatProvider provider, out double result, out NumberParseErrorCode errorCode)
		{
			ValueSettings valueUnits;
			if(TryParse(value, preferences, variableOverrides, provider, out valueUnits, out result, out errorCode))
			{
				if(valueUnits != returnValueUnits)
				{
					result = UnitType.Convert(result, valueUnits, returnValueUnits, preferences);
				}
				else
				{
					result = UnitType.ConvertFromDisplay(result, valueUnits, preferences);
				}
				return true;
			}
			result = double.NaN;
			return false;
		}
		/// <summary>
		/// Tries the preferred output style first, then every other style the unit type offers, and
		/// returns the first that parses. When all fail, errorCode and returnValueUnits come from
		/// the last style tried.
		/// </summary>
		public bool TryParse(string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			IFormatProvider provider, out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode)
		{
			errorCode = NumberParseErrorCode.None;
			result = double.NaN;
			returnValueUnits = ValueSettings.BaseUnitSettings;

			if (value == null)
			{
				return false;
			}

			// Trim the number.
			value = value.Trim();

			if (value.Length == 0)
			{
				return false;
			}

			//Get output style
			DoubleFormatter.DoubleFormat outputStyle = UnitType.GetOutputStyle(preferences, DisplaySettingsCollection.Find(preferences), variableOverrides);
			//Try to parse using the main style
			if (TryParse(value, preferences, variableOverrides, outputStyle, provider, out returnValueUnits, out result, out errorCode))
			{
				return true;
			}
			else
			{
				//Iterate all styles if number of styles is greater than one and exclude the ones that have failed already
				DoubleFormatter.DoubleFormat[] outputStyles = UnitType.GetOutputStyles();
				if (outputStyles.Length > 1)
				{
					foreach (DoubleFormatter.DoubleFormat style in outputStyles)
					{
						if (style != outputStyle)
						{
							if (TryParse(value, preferences, variableOverrides, style, provider, out returnValueUnits, out result, out errorCode))
							{
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		private bool TryParse(string value,
			IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides,
			DoubleFormatter.DoubleFormat format,
			IFormatProvider provider,
			out ValueSettings returnValueUnits,
			out double result, 
			out NumberParseErrorCode errorCode)
		{
            // Runs before anything else so the Deg-Min-Sec and Hour-Minute-Second cases parse with
            // no overrides, whichever style is being tried.
            CheckOverride(ref variableOverrides, preferences);

			errorCode = NumberParseErrorCode.None;
			result = double.NaN;
			returnValueUnits = ValueSettings.BaseUnitSettings;

			if (value == null)
			{
				return false;
			}

			// Trim the number.
			value = value.Trim();

			if (value.Length == 0)
			{
				return false;
			}

			// Break the string into a number portion and a units portion.  Read all valid numbers.
			// Then anything left is the units portion of the value string.
			string numberString = string.Empty;
			string unitString = string.Empty;
			bool foundUnits = false;

			// Test for non-legal characters.
			string legalChars = DoubleFormatter.GetValidCharacters(format, provider);

			for (int i = 0; i < value.Length; i++)
			{
				int index = legalChars.IndexOf(value[i]);

				if (index < 0) // if not a legal character
				{
					numberString = value.Substring(0, i);
					unitString = value.Substring(i, value.Length - i);
					foundUnits = true;
					break;
				}
			}

			// If we didn't find units, split the number string from the unit string.
			if (!foundUnits)
			{
				numberString = value;
			}

			// If there is nothing to parse, exit.
			if (numberString.Length == 0)
			{
				errorCode = NumberParseErrorCode.InvalidNumber;
				return false;
			}

			double numberValue = 0;

			// Do the actual double parsing.
			if (DoubleFormatter.TryParse(numberString, format, provider, out numberValue))
			{
				// Load the units. Do this first so we see errors in parsing order.
				unitString = unitString.Trim();

				if (unitString.Length > 0)
				{
					// If we fail to translate these units, return the general error if they still aren't valid.
					returnValueUnits = GetUnitsSettings(unitString);
					if(returnValueUnits.IsUndefined)
					{
						errorCode = NumberParseErrorCode.InvalidUnits;
						return false;
					}

					// Success!
					result = numberValue;
					return true;
				}

				int unitsIndex = UnitType.GetDisplayIndex(preferences, variableOverrides);
				MultiplierType[] multipliers = GetMultiplier(preferences, variableOverrides);

				returnValueUnits = new ValueSettings(unitsIndex, multipliers);

				result = numberValue;
				return true;
			}

			// We know the number is broken somewhere in here, so just return the error.
			errorCode = NumberParseErrorCode.InvalidNumber;
			return false;
		}
		#endregion


		/// <summary>
		/// Converts a string representing units into a valid unit value struct.
		/// </summary>
		/// <param name="unitsString"> Units string to convert. </param>
		/// <returns> The units value structure that correctly represents the string. </returns>
		public ValueSettings GetUnitsSettings(string unitsString)
		{
			return GetMatchingUnits(unitsString);
		}
		#endregion

		#region Names and text

		//Added sell handling for variables without units, the inner code cannot handle null variableOverrides
		protected string GetCurrentName(VariableOverrideCollection variableOverrides)
		{
			// The order is: the Name override in the collection passed in, then the one in this
			// variable's own _variableOverrideCollection, then the stored name.
			string name = null;
			if (variableOverrides != null)
			{
				name = GetOverrideString(OverrideSetting.Name, variableOverrides);
				if (name == null)
				{
					VariableOverrideCollection variableOverridesFromVariable = _variableOverrideCollection;
					if (variableOverridesFromVariable != null)
					{
						name = GetOverrideString(OverrideSetting.Name, variableOverridesFromVariable);
					}
				}
			}
			else
			{
				VariableOverrideCollection variableOverridesFromVariable = _variableOverrideCollection;
				if (variableOverridesFromVariable != null)
				{
					name = GetOverrideString(OverrideSetting.Name, variableOverridesFromVariable);
				}
			}

			return name ?? VariableText.Name;
		}



		/// <summary>
		/// Gets or sets the short symbol to use when displaying this variable.
		/// </summary>
		public virtual string SymbolicName
		{
			get { return VariableText.SymbolicName; }
			set { VariableText.SymbolicName = value; }
		}

		/// <summary>
		/// Gets or sets the short name to use when displaying this variable.
		/// </summary>
		public virtual string ShortName
		{
			get { return VariableText.ShortName; }
			set { VariableText.ShortName = value; }
		}

		/// <summary>
		/// Gets or sets the full name for this variable.
		/// </summary>
		public virtual string Name
		{
			get { return VariableText.Name; }
			set { VariableText.Name = value; }
		}

        /// <summary>
        /// Gets an override string.
        /// </summary>
        /// <param name="overrideSetting">Specific override to retrieve.</param>
        /// <param name="overrides">Collection to search for the override.</param>
        /// <returns>The value of the override, or <see langword="null"/> if the override is not available.</returns>
        protected static string GetOverrideString(OverrideSetting overrideSetting, VariableOverrideCollection overrides)
        {
            if (overrides != null)
            {
                string overrideString;
                // Looks up with no preferences and index 0. Returns null when the collection is
                // null or holds no such setting.
                if (overrides.GetOverrideSetting(overrideSetting, null, 0, out overrideString))
                {
                    return overrideString;
                }
            }

            return null;
        }

		/// <summary>
		/// Adds variable text to the variable for the English language. 
		/// </summary>
		/// <param name="text"> Text to put into the variable. </param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="text"/> is <see langword="null" />.</para>
		/// </exception>
		public void AddVariableText(string text)
		{
			AddVariableText("en", new VariableText(text));
		}

        /// <summary>
        /// Adds variable text to the variable for the English language.
        /// </summary>
        /// <param name="text"> Text to put into the variable. </param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="varText"/> is <see langword="null" />.</para>
        /// </exception>
        public void AddVariableText(VariableText varText)
        {
            AddVariableText("en", varText);
        }

        /// <summary>
		/// Adds variable text to the variable for a given language. 
		/// </summary>
		/// <param name="language"> Language associated with the variable test. </param>
		/// <param name="text"> Text to put into the variable. </param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="language"/> is <see langword="null" />.</para>
		/// <para>-or-</para> 
		/// <para><paramref name="text"/> is <see langword="null" />.</para>
		/// </exception>
		public void AddVariableText(string language, VariableText varText)
		{
			VariableText.Add(language, varText);
		}



		public override string ToString()
		{
			// No caller overrides are used here, so only the variable's own Name override or the
			// stored name can appear.
			return GetCurrentName(null);
		}

		#endregion

		#region Support for variable overrides and attributes

		/// <summary>
		/// Gets the precision (the number of significant digits) to use for this variable.
		/// </summary>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="overrides"> Overrides to use for this variable.  May be <see langword="null" />. </param>
		/// <returns> The number of significant digits to use for displaying this variable. </returns>
		public int GetPrecision(IVariablePreferences preferences,
			VariableOverrideCollection overrides = null)
		{
			int precision;

			if (overrides != null)
			{
				// An override is looked up by this variable's id and wins. Otherwise the unit type
				// decides from the display settings that match the preferences.
				if (overrides.GetOverrideSetting(OverrideSetting.Precision,
					preferences, 0, _id, out precision))
				{
					return precision;
				}
			}

			return UnitType.GetPrecision(preferences, DisplaySettingsCollection.Find(preferences), overrides);
		}

		/// <summary>
		/// Gets the output style to use for this variable.
		/// </summary>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="overridesToUse"> Overrides to use for this variable.  May be <see langword="null" />. </param>
		/// <returns> The output style to use for displaying this variable. </returns>
		public DoubleFormatter.DoubleFormat GetOutputStyle(IVariablePreferences preferences,
			VariableOverrideCollection overridesToUse = null)
		{
			// override settings are always used first.
			if (overridesToUse != null)
			{
				int outputStyle;

				if (overridesToUse.GetOverrideSetting(OverrideSetting.OutputStyle, preferences, 0, _id, out outputStyle))
				{
					// The override is stored as an int and cast to the enum without a check here.
					return (DoubleFormatter.DoubleFormat) outputStyle;
				}
			}

			return UnitType.GetOutputStyle(preferences, DisplaySettingsCollection.Find(preferences),overridesToUse);
		}

		/// <summary>
		/// Gets the multipliers to use for this variable.
		/// </summary>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="overrides"> Overrides to use for this variable.  May be <see langword="null" />. </param>
		/// <returns> The multipliers to use for displaying this variable. </returns>
		public MultiplierType[] GetMultiplier(IVariablePreferences preferences,
			VariableOverrideCollection overrides)
		{
			return UnitType.GetMultiplierTypes(preferences, overrides, _id);
		}

		public IVariablePreferences GetCurrentUnitAttribute(IVariablePreferences preferences)
		{
			return UnitType.GetCurrentAttribute(preferences);
		}

		public int GetUnitsIndex(IVariablePreferences preferences, VariableOverrideCollection variableOverrides)
		{
			return UnitType.GetDisplayIndex(preferences);
		}

        public bool ConverterAddsOffset
        {
            get
            {
                // False when no unit type is set, and asking does not create one.
                return (_unitType != null && _unitType.ConverterAddsOffset);
            }
        }

        /// <summary>
        /// Validates one override value. The value must not be null, the index must be 0 or more,
        /// and attributes must be given except for Name, SortName and the five UnitsMultiplier
        /// settings.
        /// </summary>
        public static void CheckOverrideSetting(OverrideSetting variableSetting, IVariablePreferences attributes,
			int index, object value)
		{
			if (value == null)
			{
				throw new ArgumentNullException("value", String.Format(VariablesResources.VariableFailure,"Override setting cannot be null."));
			}

			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format(VariablesResources.VariableFailure,"The index must be >= 0."));
			}

			if (SettingRequiresAttributes(variableSetting))
			{
				if (attributes == null)
				{
					throw new ArgumentNullException("attributes", String.Format(VariablesResources.VariableFailure,"Attributes cannot be null."));
				}
			}

			switch (variableSetting)
			{
				case OverrideSetting.Name:
				case OverrideSetting.SortName:
				case OverrideSetting.Units:
				case OverrideSetting.SwitchText:
					// GetType is compared exactly, so a boxed long or short is rejected even where
					// an int would pass.
					if (value.GetType() != typeof(string))
					{
						throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be a string for Name, SortName, Units or SwitchText."), "value");
					}
					break;
				
				case OverrideSetting.Precision:
					if (value.GetType() != typeof(int))
					{
						throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be an integer for number of digits, output style and units multiplier."), "value");
					}

					if (!DisplaySettings.IsValidPrecision((int)value))
					{
						throw new ArgumentOutOfRangeException("value", value, string.Format(VariablesResources.VariableFailure, "Invalid precision"));
					}
					
					break;
                case OverrideSetting.OutputStyle:
					if (value.GetType() != typeof(int))
					{
						throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be an integer for number of digits, output style and units multiplier."), "value");
					}

					if (!DisplaySettings.IsValidDisplayFormat((DoubleFormatter.DoubleFormat) value))
					{
						throw new ArgumentOutOfRangeException("value", value, String.Format(VariablesResources.VariableFailure,"Invalid output style."));
					}

					break;					
				case OverrideSetting.Factor:
					// Factor alone accepts double, float or int.
					if ((value.GetType() != typeof(double)) && (value.GetType() != typeof(float)) && (value.GetType() != typeof(int)))
					{
						throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be a number for Factor." +
							"Override setting must be a number for Factor."), "value");
					}
					break;
				case OverrideSetting.UnitsIndex:
					if (value.GetType() != typeof(int))
					{
						throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be an integer for number of digits, output style and units multiplier."), "value");
					}
					break;
                default: 
                    // Relies on UnitsMultiplier through UnitsMultiplier5 being consecutive enum
                    // values. Any setting not listed above throws.
                    if ((variableSetting >= OverrideSetting.UnitsMultiplier) && (variableSetting <= OverrideSetting.UnitsMultiplier5))
                    {
						if (value.GetType() != typeof(int))
						{
							throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"Override setting must be an integer for number of digits, output style and units multiplier."), "value");
						}
						
						if (!MultiplierSupport.IsValidMultiplierType((MultiplierType) value))
						{
							throw MultiplierSupport.NewInvalidMultiplierTypeException("value", (CalroVex.CommonComponents.Variables.MultiplierType) value);
						}
						break;

                    }

                    throw new ArgumentOutOfRangeException("variableSetting", variableSetting, String.Format(VariablesResources.VariableFailure,"Undefined override setting."));                    
			}
		}

		public static bool SettingRequiresAttributes(OverrideSetting variableSetting)
		{
			// Only these seven settings can be checked without attributes.
			return (variableSetting != OverrideSetting.Name) && 
				(variableSetting != OverrideSetting.SortName) && 
				(variableSetting != OverrideSetting.UnitsMultiplier) &&
				(variableSetting != OverrideSetting.UnitsMultiplier2) &&
				(variableSetting != OverrideSetting.UnitsMultiplier3) &&
				(variableSetting != OverrideSetting.UnitsMultiplier4) &&
				(variableSetting != OverrideSetting.UnitsMultiplier5);
		}

		public static bool SettingRequiresIndex(OverrideSetting variableSetting)
		{
			// Only SwitchText overrides use the index, one for each switch position.
			return (variableSetting == OverrideSetting.SwitchText);
		}

		#endregion Support for variable overrides and attributes

		#region Save / Load

		/// <summary>
		/// Loads this variable definition from an xml file.
		/// </summary>
		/// <param name="navigator">The node that will be processed to load this variable definition.</param>
		/// <returns>
		/// The unit type id read from the XML, or <see cref="Guid.Empty" /> if none was read.
		/// </returns>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="navigator" /> is <see langword="null" />.</para>
		/// </exception>
		public Guid Load(XPathNavigator navigator)
		{

			CheckParameter.ForNull(navigator, null);
            // The unit type is not attached here. Only its id is returned, and _unitType is left
            // as it was for the caller to connect, for example through ConnectUnits.
            Guid unitTypeId = Guid.Empty;

			// Attributes come from the variable element itself. They are kept only when at least
			// one was found; otherwise _attributes is left unchanged.
			VariablePreferences attributes = new VariablePreferences(navigator);
            if (attributes.Count > 0)
			{
				_attributes = attributes;
            }

			if (navigator.HasChildren)
			{
				if (navigator.MoveToFirstChild())
				{
					do
					{
						// Element names are matched ignoring case and unknown elements are
						// skipped, so the children may appear in any order.
						if (String.Compare(navigator.Name, "ID", StringComparison.OrdinalIgnoreCase) == 0)
						{
							LoadId(navigator.Value);
						}
						else if (String.Compare(navigator.Name, "Type", StringComparison.OrdinalIgnoreCase) == 0)
						{
							LoadType(navigator.Value);
						}
						else if (String.Compare(navigator.Name, "TypeId", StringComparison.OrdinalIgnoreCase) == 0)
						{
							// TypeId and Description are set through their properties, so each
							// raises VariableChanged during a load.
							TypeId = navigator.Value;
						}
						else if (String.Compare(navigator.Name, "Description", StringComparison.OrdinalIgnoreCase) == 0)
						{
							Description = navigator.Value;
						}
						else if (String.Compare(navigator.Name, "Text", StringComparison.OrdinalIgnoreCase) == 0)
						{
							LoadText(navigator);
						}
						else if (String.Compare(navigator.Name, "DisplaySettings", StringComparison.OrdinalIgnoreCase) == 0)
						{
                            DisplaySettingsCollection.LoadDisplaySettings(navigator);
						}
						else if (String.Compare(navigator.Name, "UnitType", StringComparison.OrdinalIgnoreCase) == 0)
						{
                            unitTypeId = LoadUnitType(navigator.Value);
						}
						else if (String.Compare(navigator.Name, "VariableList", StringComparison.OrdinalIgnoreCase) == 0 &&
							navigator.HasChildren)
						{
							LoadVariableList(navigator);
						}
						else if (String.Compare(navigator.Name, "Relationships", StringComparison.OrdinalIgnoreCase) == 0 &&
							navigator.HasChildren)
						{
							LoadRelationships(navigator);
						}
					} while (navigator.MoveToNext());

					// Moves the navigator back to the variable element, so the caller's position
					// is as it was before the call.
					navigator.MoveToParent();
				}
			}

            return unitTypeId;
		}

		/// <summary>
		/// A value with a dash must be a full Guid and throws otherwise. Empty or dashless values
		/// get a new random id, so such a variable has a different id on every load.
		/// </summary>
		private void LoadId(string value)
		{
			if(!string.IsNullOrEmpty(value) && value.Contains("-"))
			{
				try
				{
					_id = new Guid(value);
				}
				catch(Exception)
				{
					throw;
				}
			}
			else
			{
				_id = Guid.NewGuid();
			}
		}

		/// <summary>
		/// Empty text gives Guid.Empty. Text containing a dash must be a full Guid. Any other text
		/// must be an integer, which becomes the first field of a Guid with 1 in the second field
		/// and zeros elsewhere. Malformed text throws from the Guid constructor or from
		/// Convert.ToInt32.
		/// </summary>
		private Guid LoadUnitType(string value)
		{
            Guid unitTypeId = Guid.Empty;

			if (!string.IsNullOrEmpty(value))
			{
				if(value.Contains("-"))
				{
					unitTypeId = new Guid(value);
				}
				else
				{ 
					// For example "12" gives 0000000c-0001-0000-0000-000000000000.
					unitTypeId = new Guid(Convert.ToInt32(value, CultureInfo.InvariantCulture), 1, 0, 0, 0,
						0, 0, 0, 0, 0, 0);
				}
			}

            return unitTypeId;
		}

		private void LoadType(string value)
		{
			// There are no intrinsic/calculated variables since they no longer exist.
			// Here for backwards compatibility even though it's never used. 
			Type = VariableType.Normal; 
		}

		private void LoadText(XPathNavigator navigator)
		{
			string lang = GetLanguageAttribute(navigator);

			// Load this text object.
			VariableText variableText = new VariableText();
			variableText.Load(navigator);

			// The "lookup" language marks the name as a resource key. The text is stored under the
			// empty language and its name is replaced by the resource string.
			// ResourceManager.GetString returns null for a missing key, and that null becomes the
			// name.
			if (lang.ToLower().Equals("lookup"))
			{
				//Get the string resource using the variable text name as the id
				lang = "";

				string tmp = Properties.Resources.ResourceManager.GetString(variableText.Name);
				variableText.Name = tmp;
			}

			// Determine if this variable has switch text. If so, the variable format type
			// also needs to be change to 'switch text'.
			AddVariableText(lang, variableText);

			// Any loaded switch text turns the variable into switch text. The field is set
			// directly, so no VariableChanged is raised and an earlier format type is overwritten.
			// Nothing here changes it back.
			if (variableText.HasSwitchText)
			{
				_formatType = FormatType.SwitchText;
			}
		}

		private void LoadVariableList(XPathNavigator navigator)
		{
			if (navigator.HasChildren)
			{
				if (navigator.MoveToFirstChild())
				{
					do
					{
						if (navigator.Name == "VariableId")
						{
							// The position defaults to 0 when the element has no index attribute.
							// A non-numeric index throws from int.Parse.
							int index = 0;
							if (navigator.HasAttributes)
							{
								if (navigator.MoveToFirstAttribute())
								{
									do
									{
										if (navigator.Name == "index")
										{
											index = int.Parse(navigator.Value, CultureInfo.InvariantCulture);
										}
									} while (navigator.MoveToNextAttribute());

									navigator.MoveToParent();
								}
							}

							// Values without a dash are skipped. A dashed value that is not a
							// valid Guid throws.
							if (navigator.Value.Contains("-"))
							{
								Guid varId = new Guid(navigator.Value);
								SetVariableId(index, varId);
							}
						}
					} while (navigator.MoveToNext());

					navigator.MoveToParent();

					// The format becomes VariableList only when at least one id has been stored,
					// here or by an earlier load.
					if(_variableIdList != null)
					{
						_formatType = FormatType.VariableList;
					}
				}
			}
		}

		private void LoadRelationships(XPathNavigator navigator)
		{
			if (navigator.HasChildren)
			{
				if (navigator.MoveToFirstChild())
				{
					do
					{
						if (navigator.Name == "Relationship")
						{
							if (navigator.HasAttributes)
							{
								Guid relationType = Guid.Empty;
								string subType = string.Empty;
								if (navigator.MoveToFirstAttribute())
								{
									do
									{
										if (navigator.Name == "Type")
										{
											// The Type attribute may be one of the
											// NamedRelationships keys or Guid text.
											string typeText = navigator.Value;
											relationType = GetRelationshipType(typeText);
											if (relationType == Guid.Empty)
											{
												Guid id;
												if (Guid.TryParse(typeText, out id))
												{
													relationType = id;
												}
											}
										}
										else if (navigator.Name == "SubType")
										{
											subType = navigator.Value;
										}
									} while (navigator.MoveToNextAttribute());

									navigator.MoveToParent();
								}

								// relation type is the heart of this relationship.  Other data here is meaningless
								// without it.
								if (relationType != Guid.Empty)
								{
									LoadRelationship(navigator, relationType, subType);
								}
								else
								{
									Trace.WriteLine("variable load - Relations found without Type");
								}
							}
						}
					} while (navigator.MoveToNext());

					navigator.MoveToParent();

					if (_variableIdList != null)
					{
						_formatType = FormatType.VariableList;
					}
				}
			}
		}

		private void LoadRelationship(XPathNavigator navigator, Guid relationshipType, string subType)
		{
			if (navigator.HasChildren)
			{
				if (navigator.MoveToFirstChild())
				{
					List<Guid> variableIds = new List<Guid>();
					int relationshipIndex = 0;
					do
					{
						if (navigator.Name == "VariableId")
						{
							Guid id;
							// Ids that do not parse are skipped. RelationshipIndex defaults to 0,
							// and the last valid value wins.
							if (Guid.TryParse(navigator.Value, out id))
							{
								variableIds.Add(id);
							}
						}
						else if (navigator.Name == "RelationshipIndex")
						{
							int index;
							if (int.TryParse(navigator.Value, out index))
							{
								relationshipIndex = index;
							}
						}
					} while (navigator.MoveToNext());

					navigator.MoveToParent();

					// A relationship with no valid ids is not added. AddRelationship ignores a
					// type that is already present, so with duplicates the first one read wins.
					if (variableIds.Count > 0)
					{
						AddRelationship(relationshipType, subType, variableIds, relationshipIndex);
					}
				}
			}
		}
		private void SetVariableId(int index, Guid variableId)
		{
			// Negative positions throw.
			if (index < 0)
			{
				throw new ArgumentOutOfRangeException("index", index, string.Format(VariablesResources.VariableFailure, "Invalid switch text index."));
			}

			if (_variableIdList == null)
			{
				_variableIdList = new List<Guid>();
				for (int i = 0; i < index - 1; i++)
				{
					_variableIdList.Add(Guid.Empty);
				}
				_variableIdList.Add(variableId);
			}
			else
			{
				// Pads with Guid.Empty until the list has index entries. For example, Count 2 and
				// index 4 adds entries 2 and 3 before the id goes in as entry 4.
				for (int i = _variableIdList.Count; i < index; i++)
				{
					_variableIdList.Add(Guid.Empty);
				}

				// At the end of the list the id is appended. Inside the list it replaces the
				// existing entry, so a repeated index keeps the last id read.
				if (_variableIdList.Count == index)
				{
					_variableIdList.Add(variableId);
				}
				else
				{
					_variableIdList[index] = variableId;
				}
			}
		}

		/// <summary>
		/// Saves this variable definition to an xml file on disk.
		/// </summary>
		/// <param name="writer"> Writes the variable definition to a disk. </param>
		/// <param name="loadedVariables">
		/// List of variables that have unit types that did not load (they should still be in the .variables file
		/// exactly as they were loaded).
		/// </param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="writer"/> is <see langword="null" />.</para>
		/// </exception>
		public void Save(XmlWriter writer, List<VariableDuringLoad> loadedVariables)
		{
			CheckParameter.ForNull(writer, null);

			// Write out the start element for this variable.
			writer.WriteWhitespace("\t");
			writer.WriteStartElement("Variable");

			// Write out attributes, if any are defined.
			if (_attributes != null)
			{
				_attributes.Save(writer);
			}

			// Indentation and line breaks are written by hand as tab and carriage-return
			// whitespace throughout Save.
			writer.WriteWhitespace("\r");

			// Write out the ID.
			writer.WriteWhitespace("\t\t");
			writer.WriteStartElement("ID");
			writer.WriteString(_id.ToString("D"));
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");
			
			//write out the Type
			writer.WriteWhitespace("\t\t");
			writer.WriteStartElement("Type");
			// LoadType ignores this value and always sets Normal.
			writer.WriteString("Normal"); // there is only one variable type now
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");

			// Write out the type ID string for this variable, if applicable.
			writer.WriteWhitespace("\t\t");
			writer.WriteStartElement("TypeId");
			writer.WriteString(TypeId);
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");

			//Write out the description
			writer.WriteWhitespace("\t\t");
			writer.WriteStartElement("Description");
			writer.WriteString(Description);
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");

			// Write out the variable text for this variable.
			VariableText.SaveAlternativeNamesOnly(writer);
			
			// Write out the display settings for this variable.
            DisplaySettingsCollection.Save(writer);

			// Write out the unit type to use for this variable, if applicable.
			if (_unitType != null)
			{
				// Only a defined unit type is written out, as an ID.
				if (_unitType.Defined)
				{
					// Only a defined unit type is written. An undefined one leaves no UnitType
					// element.
					WriteUnitType(writer, _unitType.Id);
				}
			}
			else
			{
				// With no unit type, the id recorded while loading this variable is written back,
				// so a unit type that failed to load stays in the file. Only the first entry with
				// this Id is used.
				if (loadedVariables != null)
				{
					// Go through the loaded variables to see if this variable was added but there was an error when
					// loading the unit type.  If there was one, write out the unit type id that was loaded.
					foreach (VariableDuringLoad v in loadedVariables)
					{
						if (v.Variable.Id == Id)
						{
							WriteUnitType(writer, v.UnitTypeId);
							break;
						}
					}
				}
			}

			SaveRelationships(writer);
			SaveVariableList(writer);

			// Write out the end element.
			writer.WriteWhitespace("\t");
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");
		}

		private void WriteUnitType(XmlWriter writer, Guid unitTypeId)
		{
			writer.WriteWhitespace("\t\t");
			// Reading UnitType here creates an empty unit type when _unitType is null. After a
			// save through the loadedVariables path, ActualUnitType is therefore no longer null.
			writer.WriteComment(UnitType.Descriptor);
			writer.WriteWhitespace("\r");

			writer.WriteWhitespace("\t\t");
			writer.WriteStartElement("UnitType");
			// Guid.Empty is written as empty text, which LoadUnitType reads back as Guid.Empty.
			writer.WriteString((unitTypeId == Guid.Empty) ? string.Empty :
				unitTypeId.ToString("D"));
			writer.WriteEndElement();
			writer.WriteWhitespace("\r");
		}

		private void SaveRelationships(XmlWriter writer)
		{
			CheckParameter.ForNull(writer, null);

			if (_relationships != null)
			{
				writer.WriteWhitespace("\t\t");
				writer.WriteStartElement("Relationships");
				writer.WriteWhitespace("\r");

				foreach (VariableRelationship relationship in _relationships)
				{
					writer.WriteWhitespace("\t\t\t");
					writer.WriteStartElement("Relationship");

					// this is relationship attribute: include it if a named type is found
					foreach (string name in NamedRelationships.Keys)
					{
						Guid typeId = NamedRelationships[name];
						if (typeId == relationship.RelationshipType)
						{
							writer.WriteAttributeString("Type", name);
							break;
						}
					}

					if (!string.IsNullOrEmpty(relationship.SubType))
					{
						writer.WriteAttributeString("SubType", relationship.SubType);
					}

					writer.WriteWhitespace("\r");
					foreach (Guid id in relationship.VariableIds)
					{
						writer.WriteWhitespace("\t\t\t\t");
						writer.WriteStartElement("VariableId");
						writer.WriteString(id.ToString());
						writer.WriteEndElement();
						writer.WriteWhitespace("\r");
					}

					writer.WriteWhitespace("\t\t\t\t");
					writer.WriteStartElement("RelationshipIndex");
					// Invariant culture keeps the digits free of culture-specific formatting.
					writer.WriteString(relationship.RelationshipIndex.ToString(CultureInfo.InvariantCulture));
					writer.WriteEndElement();
					writer.WriteWhitespace("\r");

					writer.WriteWhitespace("\t\t\t");
					writer.WriteEndElement();
					writer.WriteWhitespace("\r");
				}

				writer.WriteWhitespace("\t\t");
				writer.WriteEndElement();
				writer.WriteWhitespace("\r");
			}
		}


        private void SaveVariableList(XmlWriter writer)
		{
			CheckParameter.ForNull(writer, null);

			if (_variableIdList != null)
			{
				writer.WriteWhitespace("\t\t");
				writer.WriteStartElement("VariableList");
				writer.WriteWhitespace("\r");

				int i = 0;
				foreach (Guid id in _variableIdList)
				{
					writer.WriteWhitespace("\t\t\t");
					writer.WriteStartElement("VariableId");
					// The position is written as the index attribute. LoadVariableList uses it to
					// put each id back in the same slot, including Guid.Empty entries, whose text
					// contains dashes and so is read back.
					writer.WriteAttributeString("index", i.ToString(CultureInfo.InvariantCulture));
					writer.WriteString(id.ToString());
					writer.WriteEndElement();
					writer.WriteWhitespace("\r");
					i++;
				}

				writer.WriteWhitespace("\t\t");
				writer.WriteEndElement();
				writer.WriteWhitespace("\r");
			}
		}
        #endregion Save / Load

        #region Other
        public void ConnectUnits(UnitType unitTypeToConnect)
        {
            _unitType = unitTypeToConnect;
        }

        /// <summary>
		/// Creates a new instance of a variable object with the same value as an existing 
		/// instance.
		/// </summary>
		/// <returns> The cloned variable. </returns>
		public virtual Variable Clone(CloneId doCloneId, CloneUnitType doCloneUnitType)
		{
			Variable variable = new Variable();
			variable.CopyFrom(this, doCloneId, doCloneUnitType);
			return variable;
		}
		/// <summary>
		/// Creates a new instance of a variable object with the same value as an existing 
		/// instance.
		/// </summary>
		/// <returns> The cloned variable. </returns>
		public virtual object Clone()
		{
			Variable variable = new Variable();
			variable.CopyFrom(this);
			return variable;
        }

		/// <summary>
		/// Copies values from another <see cref="Variable" /> into this object.
		/// </summary>
		/// <param name="o"> Variable to copy the values from. </param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="o" /> is <see langword="null" />.</para>
		/// </exception>
		public void CopyFrom(object o)
		{
			CopyFrom(o, CloneId.CopyId, CloneUnitType.ReferenceSame);
		}
		/// <summary>
		/// Copies values from another <see cref="Variable" /> into this object.
		/// </summary>
		/// <param name="o"> Variable to copy the values from. </param>
		/// <exception cref="ArgumentNullException">
		/// <para><paramref name="o" /> is <see langword="null" />.</para>
		/// </exception>
		public virtual void CopyFrom(object o, CloneId doCloneId, CloneUnitType doCloneUnitType)
		{
			Variable variable = o as Variable;

			CheckParameter.ForAsFailure(variable, null);

			if (variable != null)
			{
				// CopyId keeps the source id; any other choice gives a new random one.
				_id				= ((int)doCloneId == (int)CloneId.CopyId) ? variable._id : Guid.NewGuid();
				// Copying goes through the setters, so each of these four properties raises
				// VariableChanged, and Type and FormatType are checked again.
				TypeId			= variable._typeId;
				Description		= variable._description;
				Type			= variable._type;
				FormatType		=  variable._formatType;

				if (variable._attributes != null)
				{
					_attributes = variable._attributes.Clone();
				}
				
				DisplaySettingsCollection		= variable.DisplaySettingsCollection.Clone();
				
				VariableText	= variable.VariableText.Clone();

				// ReferenceSame shares the source unit type object, so changes made through either
				// variable show in both. MakeCopy clones it and passes doCloneId on.
				_unitType = ((int)doCloneUnitType == (int)CloneUnitType.ReferenceSame) ? variable._unitType : variable._unitType.Clone(doCloneId);

				if (variable._variableIdList != null)
				{
					// A new list, so later changes to either list stay separate.
					_variableIdList = new List<Guid>(variable._variableIdList);
				}
			}
		}

		#endregion

		/// <summary>
		/// How the unit type is handled when a variable is cloned.
		/// </summary>
		public enum CloneUnitType
		{
			ReferenceSame = 0,
			MakeCopy = 1,
			OriginalUnitSystem = ReferenceSame
		}


		/// <summary>
		/// Compares a variable with this one to find what is different.
		/// </summary>
		/// <param name="variable">
		/// Another variable to compare with this one.
		/// </param>
		/// <param name="preferences">
		/// Preferences associated with the variable.  This is used because full comparisons include unit preferences.
		/// </param>
		/// <returns>
		/// Flags defining what is different.
		/// </returns>
		/// <remarks>
		/// <para>
		/// <b>Virtual Method</b> - This method is used for polymorphism since some variables inherit from a base calss.
		/// </para>
		/// <para>
		/// Checking two variables that are exactly the same is not an error.
		/// </para>
		/// </remarks>
		public virtual VariableModifiedParts Compare(Variable variable, IVariablePreferences preferences)
		{
			VariableModifiedParts modifiedParts = VariableModifiedParts.None;

			return modifiedParts;
		}

		/// <summary>
		/// Gets the units settings based on the units string and the unit type settings.
		/// </summary>
		/// <param name="unitsString"></param>
		/// <returns>a units index that has been constructed based on the name of the matching unit by string and the unit.index </returns>
		private ValueSettings GetMatchingUnits(string unitsString)
		{
			// An empty or no string.
			ValueSettings valueUnits;

			// get the units object
			Unit unit = UnitType.GetMatchingUnits(unitsString, out valueUnits);

			if(_unitType != null && unit != null)
			{
				// The matched unit's attributes decide the display index, which replaces the index
				// reported by UnitType.GetMatchingUnits.
				int index = UnitType.GetDisplayIndex(unit.Attributes);

				// set the unit index to the matching units index. 
				valueUnits = new ValueSettings(index, valueUnits.MultiplierTypes);
			}

			return valueUnits;
		}

		#region GetCurrentName

		/// <summary>
		/// {0} receives the full name and {1} the symbol. For example, "{0} {1}" with name
		/// "Temperature" and symbol "T" gives "Temperature T". The result is trimmed, so an empty
		/// symbol leaves no trailing space.
		/// </summary>
		private string GetCurrentName(string format, VariableOverrideCollection variableOverrides)
		{
			string name;
			if (format.Contains("{0}"))
			{
				string fullName = GetCurrentName(variableOverrides);
				name = string.Format(CultureInfo.CurrentCulture, format, fullName, SymbolicName);
			}
			else
			{
				if (!format.Contains("{1}"))
				{
					throw new ArgumentException(String.Format(VariablesResources.VariableFailure,"The format string must contain either {<0>} or {<1>}."), "format");
				}

				string symbolName = SymbolicName;

				if (symbolName != null)
				{
					if (!format.Contains("{0}"))
					{
						if (symbolName.Length == 0)
						{
							// Override format with symbol for variable with no symbol - see DST6179
							symbolName = GetCurrentName(variableOverrides);
						}
						else
						{
							// A Name override also replaces a non-empty symbol in a symbol-only
							// format.
							string overridenName = GetOverrideString(OverrideSetting.Name, variableOverrides);
							if (overridenName != null)
							{
								symbolName = overridenName;
							}
						}
						name = string.Format(CultureInfo.CurrentCulture, format, string.Empty, symbolName);
					}
					else
					{
						name = string.Format(CultureInfo.CurrentCulture, format, GetCurrentName(variableOverrides), symbolName);
					}
				}
				else
				{
					// A null symbol gives the full name, whatever the format.
					name = GetCurrentName(variableOverrides);
				}
			}

			return (name != null) ? name.Trim() : string.Empty;
		}
		#endregion

		#region Switch Text Methods


		/// <summary>
		/// Gets the switch text for a given index.
		/// </summary>
		/// <param name="value"> Value associated with the switch text to retrieve. </param>
		/// <param name="preferences"> Preferences to use for interpreting the attributes.  May not be <see langword="null" />. </param>
		/// <param name="variableOverrides"> Overrides to use for this variable.  May be <see langword="null" />. </param>
		/// <returns> The switch text associated with <paramref name="value" />. </returns>
		public string GetSwitchText(int value, IVariablePreferences preferences, 
			VariableOverrideCollection variableOverrides)
		{
			// An out-of-range index returns a formatted message instead of throwing, so that
			// message may appear in output.
			if (!VariableText.IsValidSwitchTextIndex(value))
			{
				return string.Format(VariablesResources.Variable_GetSwitchText_Invalid_index__0_, value);
			}

			// See if we have an override for the switch text for the given value.
			if (variableOverrides != null)
			{
				string switchText;
				if (variableOverrides.GetOverrideSetting(
					OverrideSetting.SwitchText, preferences, value, out switchText))
				{
					return switchText;
				}
			}

			// We don't so use the stored switch text.
			return VariableText.GetSwitchText(value);
		}
		#endregion

		#region IWritable Members

		/// <summary>
		/// Written as the stream version. FastReadContent reads the EngineeringModeOnly flag only
		/// for versions above 1, so raising this needs a matching check there.
		/// </summary>
		private const int SerializationVersion = 2;
		public byte Version
		{
			get { return SerializationVersion; }
		}

		/// <summary>
		/// File format object type identifier.
		/// </summary>
		public virtual Int16 ObjectTypeId
		{
			// This id is handed to both the writer and the read helper, so streams already saved
			// depend on it staying the same. Derived classes may override it.
			get { return 10246; }
		}

		/// <summary>
		/// Write the contents of this object
		/// </summary>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			writer.WriteField(entityId, Fields.VariableId, _id, TargetFormatFlags.Data);
			writer.WriteLegacyFormatOnly(4); // context version number
			writer.WriteLegacyFormatOnly(0); // _attributeTypeId - legacy format legacy only
			writer.WriteLegacyFormatOnly(0); // _unitTypeId - legacy for legacy only
			writer.WriteLegacyFormatOnly(0); // _baseIndex - legacy for legacy only
			writer.WriteLegacyFormatOnly(0); // _alternateIndex - legacy for legacy only;
			writer.WriteField(entityId, Fields.VariableTypeId, _typeId, TargetFormatFlags.Data);
			writer.WriteField(entityId, Fields.Description, _description, TargetFormatFlags.Data);
			writer.WriteEnumField(entityId, Fields.VariableType, typeof(VariableType), typeof(CalroVex.Common.LegacyTriFileFormat.VariableType), (int)_type, TargetFormatFlags.Data);
			writer.WriteEnumField(entityId, Fields.VariableFormatType, typeof(FormatType), typeof(CalroVex.Common.LegacyTriFileFormat.FormatType), (int)_formatType, TargetFormatFlags.Data);
			bool hasAttributes = (_attributes != null);
			// The flag tells the reader whether an attributes object follows before the display
			// settings.
			writer.WriteLegacyFormatOnly(hasAttributes);
			if (hasAttributes)
			{
				EntityId? attributesEntityId = ((IWritable)_attributes).Write(writer, context);
				writer.WriteField(entityId, Fields.Attributes, attributesEntityId);
			}
            EntityId? displaySettingsEntityId = DisplaySettingsCollection.Write(writer, context);
			writer.WriteField(entityId, Fields.DisplaySettingsCollection, displaySettingsEntityId);
			EntityId? variableTextEntityId = VariableText.Write(writer, context);
			writer.WriteField(entityId, Fields.VariableText, variableTextEntityId);
			// Reading UnitType creates an empty unit type when none was set, so a unit type is
			// always written and FastReadContent can always read one back.
			EntityId? unitTypeEntityId = UnitType.Write(writer, context);
			writer.WriteField(entityId, Fields.UnitType, unitTypeEntityId);
			writer.WriteField(entityId, Fields.EngineeringModeOnly, _engineeringModeOnly, TargetFormatFlags.Data);
		}


		/// <summary>
		/// Read the contents of the object
		/// </summary>
		private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			// Track errors
			bool success = true;

			// The binary layout is positional and must match FastWriteContent field for field: 16
			// bytes of id, five Int32 values standing for the five WriteLegacyFormatOnly values,
			// the two strings, the two enums as Int32, the attributes flag, then the nested
			// objects in the same order. A field added or moved on one side shifts everything
			// after it on the other.
			_id = new Guid(reader.ReadBytes(16));
			// These five values are read and dropped; only their position in the stream matters.
			for (int i = 0; i < 5; i++)
			{
				// context version number, attempt at multi-unit type, unit type, baseIndex, alternateIndex
				reader.ReadInt32();
			}
			_typeId = reader.ReadString();
			_description = reader.ReadString();
			// Both enums are cast straight from the stream into the fields, so neither setter
			// check runs and no VariableChanged is raised.
			_type = (VariableType)reader.ReadInt32();
			_formatType = (FormatType)reader.ReadInt32();

			bool hasAttributes = reader.ReadBoolean();
			if (hasAttributes)
			{
				VariablePreferences attributes = new VariablePreferences();
				_attributes = attributes;
				if (!attributes.Read(reader, log, o))
				{
					success = false;
				}
			}
			else
			{
				_attributes = null;
			}

			DisplaySettingsCollection = new DisplaySettingsCollection();
            if (!DisplaySettingsCollection.Read(reader, log, o))
			{
				success = false;
			}

			VariableText = new VariableTextDictionary();
			if (!VariableText.FastRead(reader, log, o))
			{
				success = false;
			}

			// A fresh UnitType always replaces the current one, whether or not it reads
			// successfully.
			_unitType = new UnitType();
			if (!_unitType.Read(reader, log, o))
			{
				success = false;
			}

			// The flag exists only from stream version 2 on, so a version 1 stream ends after the
			// unit type. It is also skipped once any earlier part has failed, which leaves
			// EngineeringModeOnly as it was.
			if (success && (thisVersion > 1))
			{
				_engineeringModeOnly = reader.ReadBoolean();
			}
			return success;
		}

		//
		// This is an old format so we can't use the EAV version of the object persistence code.
		//
		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

			byte thisVersion;
			int legacyLength;
			// Content is read, and PostRead called, only when PreRead accepts the header. A false
			// from content reading still runs PostRead.
			bool success = readHelper.PreRead(out thisVersion, out legacyLength);
			if (success)
			{
				success = FastReadContent(reader, log, thisVersion, o);
				readHelper.PostRead();
			}

			return success;
		}

		/// <summary>
		/// Writes the object.
		/// </summary>
		/// <param name="writer">The writer.</param>
		/// <param name="context">Tranaction context.</param>
		/// <param name="entityIdToUse">Entity id to use if this is an EAV object (null if not EAV). If this
		/// parameter is passed but the format isn't EAV then this parameter is ignored.</param>
		/// <param name="elementKeyword">The element keyword to use for a new entity. This parameter is
		/// ignored unless this object is EAV and entityIdToUse is null and a new entityId is created.</param>
		/// <returns>Entity id if this is EAV, otherwise null.</returns>
		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			// Serialization goes through FastWriteContent as a callback, together with this type
			// id and version.
			return CalroVex.Common.General.EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}
		#endregion

		#region IVariable Members

		IVariable IVariable.Variable { get { return this; } }

		#endregion


		/// <summary>
		/// Useed by Standard module to replace variable id list with replacement variable ids
		/// </summary>
		/// <param name="variableIds"></param>
		public void SetVariableIds(List<Guid> variableIds)
		{
			// The call is ignored unless the variable is a variable list.
			CheckParameter.ForNull(variableIds, null);

			// Variable lists are only allowed to define a certain number of variable ids.  Add those.
			if (IsVariableList)
			{
				// References are compared, so passing the list instance already held raises no
				// event. Any other instance raises one, even with equal contents.
				bool changed = (variableIds != _variableIdList);

				// Make a copy since replacement variable ids might not be supplied for all variables or we
				// might decide to reduce the number of variables.
				_variableIdList = new List<Guid>(variableIds);

				if (changed)
				{
					OnVariableChanged();
				}
			}
		}

		#region Relationship Functions

		public static Guid GetRelationshipType(string typeText)
		{
			// Names are matched after trimming and case-sensitively. Otherwise the text must be a
			// Guid, and anything else gives Guid.Empty.
			string text = typeText.Trim();
			if (NamedRelationships.ContainsKey(text))
			{
				return NamedRelationships[text];
			}

			Guid id;
			return (Guid.TryParse(text, out id)) ? id : Guid.Empty;
		}

		public void AddRelationship(Guid relationshipType, string subType, List<Guid> variableIds, int relationshipIndex)
		{
			// A type that is already present is left as it is. The new subtype, ids and index are
			// dropped, not merged.
			VariableRelationship relationship = FindRelationship(relationshipType);
			if (relationship == null)
			{
				if (_relationships == null)
				{
					_relationships = new List<VariableRelationship>();
				}

				_relationships.Add(new VariableRelationship(relationshipType, subType, variableIds, relationshipIndex));
			}
		}

		private VariableRelationship FindRelationship(Guid relationshipType)
		{
			VariableRelationship found = null;
			if (_relationships != null)
			{
				foreach (VariableRelationship relationship in _relationships)
				{
					if (relationship.RelationshipType == relationshipType)
					{
						found = relationship;
						break;
					}
				}
			}
			return found;
		}
		
		public bool HasRelationship(Guid relationshipType)
		{
			VariableRelationship relationship = FindRelationship(relationshipType);
			return (relationship != null);
		}

		public bool HasAnyRelationship
		{
			get
			{
				return ((_relationships != null) && (_relationships.Count > 0));
			}
		}

		public int GetVariableRelationshipIndex(Guid relationshipType)
		{
			// -1 means there is no relationship of that type.
			int index = -1;
			VariableRelationship relationship = FindRelationship(relationshipType);
			if (relationship != null)
			{
				index = relationship.RelationshipIndex;
			}
			return index;
		}

		public List<Guid> GetRelatedVariables()
		{
			List<Guid> relatedIds = new List<Guid>();
			GetRelatedVariables(ref relatedIds);
			return relatedIds;
		}

		public void GetRelatedVariables(ref List<Guid> relatedIds)
		{
			if (_relationships != null)
			{
				foreach (VariableRelationship relationship in _relationships)
				{
					foreach (Guid variableId in relationship.VariableIds)
					{
						// Each id is added before recursing, which stops cycles between related
						// variables. The result is depth-first with no duplicates. Ids that
						// VariablesManager cannot find are still listed but not followed.
						if (!relatedIds.Contains(variableId))
						{
							relatedIds.Add(variableId);
							Variable v = VariablesManager.Instance.FindVariable(variableId);
							if (v != null)
							{
								v.GetRelatedVariables(ref relatedIds);
							}
						}
					}
				}
			}
		}

		public List<Guid> GetRelatedVariables(Guid relationshipType)
		{
			VariableRelationship relationship = FindRelationship(relationshipType);
			// Returns a copy, so changing it does not touch the relationship.
			List<Guid> ids = (relationship != null) ? new List<Guid>(relationship.VariableIds) : new List<Guid>();
			return ids;
		}

		public string GetRelationshipSubType(Guid relationshipType)
		{
			VariableRelationship relationship = FindRelationship(relationshipType);
			return (relationship != null) ? relationship.SubType : string.Empty;
		}

		public int RelationshipCount
		{
			get
			{
				return (_relationships != null) ? _relationships.Count : 0;
			}
		}

		public Guid GetRelationshipType(int index)
		{
			return (_relationships != null) ? _relationships[index].RelationshipType : Guid.Empty;
		}

		#endregion

		/// <summary>
		/// Called whenever the variable itself changes.
		/// </summary>
		protected void OnVariableChanged()
		{
			// The delegate is copied first, so an unsubscribe on another thread after the null
			// check cannot lead to a call on null.
			EventHandler<VariableEventArgs> handler = VariableChanged;
			if (handler != null)
			{
				handler(this, new VariableEventArgs(_id));
			}
		}

		internal void UpdateText(VariableLocalized variableText, string language)
		{
			VariableText.UpdateText(variableText.Text, language);
			// Determine if this variable has switch text. If so, the variable format type
			// also needs to be change to 'switch text'.
			if (VariableText.HasSwitchText)
			{
				_formatType = FormatType.SwitchText;
			}
		}

		/// <summary>
		/// Rotational - Linear indexes.
		/// </summary>
		public enum RotationalLinearIndex
		{
			Rotational = 0,
			Linear,
			RotationalBicone,		// Actually this is a rotational value, but with different unit attributes
		};

		/// <summary>
		/// Gets the Language attribute for this text node.
		/// </summary>
		/// <param name="navigator"></param>
		/// <returns>The language attribute value or string.Empty if not found.</returns>
		public static string GetLanguageAttribute(XPathNavigator navigator)
		{
			// Empty when there is no Lang attribute; with several, the last wins. The navigator is
			// moved back to the element afterwards.
			string lang = string.Empty;

			if (navigator.HasAttributes)
			{
				navigator.MoveToFirstAttribute();

				do
				{
					if (navigator.Name == "Lang")
					{
						lang = navigator.Value;
					}
				} while (navigator.MoveToNextAttribute());

				navigator.MoveToParent();
			}

			return lang;
		}
	}
}
