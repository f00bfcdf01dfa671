/*
 * Holds one process-wide set of unit converters and exposes it as converter lookups, user
 * preference lists and default preference values. The private constructor registers two built-in
 * converters and then reads an embedded XML definitions resource. That path runs from
 * LoadFromResources through Load and LoadConverters to LoadConverter, which builds a temperature
 * or factor converter per element and registers it through AddConverter. English description text,
 * then culture-specific text, is laid over the converters that were created. Every member works on
 * the shared _converters collection, and name-based lookups go through FindConverter, which
 * retries with the last character dropped.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using System.Xml.Serialization;
    using System.Xml.XPath;
    using System.IO;
    using System.Reflection;
    using System.Globalization;
    using CalroVex.CommonComponents.General;

    using CalroVex.Utils;

    /// <summary>
    /// Manages the unit converters used by the variables.
    /// </summary>
    ///
    [Localizable(false)]
    public sealed class ConverterManager
    {
        #region members
        /// <summary>
        /// singleton instance of variable converterManager
        /// </summary>
        private static readonly ConverterManager SingleInstance = new ConverterManager();

        /// <summary>
        /// collection of variable converters
        /// </summary>
        private readonly ConverterCollection _converters;

        /// <summary>
        /// This is a list of settings default overrides to the converter defaults based on converter name. Update this to override the converter defaults.
        /// </summary>
        private readonly List<ConverterDefaults> _converterDefaults = new List<ConverterDefaults>
                                          {
                                              new ConverterDefaults
                                                  {
                                                      // The SI and CGS strings of each entry are written
                                                      // unchanged into file preferences under
                                                      // ConverterName by FixMissingPreferences. Nothing
                                                      // here checks them against the value list of the
                                                      // named converter.
                                                      ConverterName = "modulus",
                                                      DefaultSiSetting = "pa",
                                                      DefaultCgsSetting = "dynem"
                                                  },
                                              new ConverterDefaults
                                                  {
                                                      ConverterName = "compliance",
                                                      DefaultSiSetting = "pa",
                                                      DefaultCgsSetting = "dynem"
                                                  },
                                              new ConverterDefaults
                                                  {
                                                      ConverterName = "viscosity",
                                                      DefaultSiSetting = "pascals",
                                                      DefaultCgsSetting = "poise"
                                                  }
                                          };

        /// <summary>
        /// Pairs a converter name with the preference value to use for SI files and the one to use
        /// for CGS files. Only FixMissingPreferences reads it.
        /// </summary>
        private class ConverterDefaults
        {
            public string ConverterName { get; set; }
            public string DefaultSiSetting { get; set; }
            public string DefaultCgsSetting { get; set; }
        }

        #endregion

        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ConverterManager"/> class.
        /// </summary>
        private ConverterManager()
        {
            // The collection must exist before AddConverter runs, because AddConverter reads it
            // through FindConverter.
            _converters = new ConverterCollection();
            // The built-ins are registered before the XML definitions. An XML converter that
            // reuses one of their names therefore makes AddConverter throw, and nothing on the
            // load path catches that exception, so it leaves this constructor.
            AddConverter(new SiCgsConverter());
            AddConverter(new TextStyleDummyConverter());
            // The embedded definitions and English text are looked up in the assembly that
            // contains this class.
            var executingAssembly = Assembly.GetExecutingAssembly();
            // Besides the definitions, this call loads the English text resource and then any
            // localized text file for the current UI culture.
            LoadConverters("Converters.xml", executingAssembly, "CalroVex.Common.Variables.Converters");
        }
        #endregion

        /// <summary>
        /// Gets the single instance of variable converter manager.
        /// </summary>
        public static ConverterManager Instance => SingleInstance;

        /// <summary>
        /// Adds the converter.
        /// </summary>
        /// <param name="converter">The converter.</param>
        public void AddConverter(IConverter converter)
        {
            // The duplicate check goes through FindConverter, so its trailing-character fallback
            // applies here too. If "length" is registered, adding "lengthx" finds "length" on the
            // retry and is rejected.
            var existing = FindConverter(converter.Name);
            if (existing != null)
            {
                // The detail text is placed into the VariablesResources.ConverterFailure format to
                // build the final message.
                throw new InvalidOperationException(string.Format(VariablesResources.ConverterFailure, string.Format(
                    CultureInfo.CurrentCulture, "The converter name ({0}) already exists in the collection.",
                    converter.Name)));
            }

            _converters.Add(converter);
        }

        /// <summary>
        /// Removes the converter.
        /// </summary>
        /// <param name="name">The name of the converter to remove.</param>
        public void RemoveConverter(string name)
        {
            // The lookup uses the trailing-character fallback, so "lengthx" can remove "length". A
            // name that matches nothing is ignored without error.
            var con = FindConverter(name);
            if (con != null) { _converters.Remove(con); }
        }

        /// <summary>
        /// Removes the converter.
        /// </summary>
        /// <param name="converter">The converter to remove.</param>
        public void RemoveConverter(IConverter converter)
        {
            // Removes by reference with no name lookup, so no trailing-character fallback applies.
            _converters.Remove(converter);
        }

        /// <summary>
        /// Lists the converters.
        /// </summary>
        /// <returns>The converters.</returns>
        public IConverter[] ListConverters()
        {
            // Returns a new array in collection order, so later adds or removes do not change an
            // array already returned.
            var converters = new IConverter[_converters.Count];
            _converters.CopyTo(converters, 0);
            return converters;
        }
        /// <summary>
        /// Applies the converter overrides passed in.
        /// </summary>
        /// <param name="supportUnitPrefOverrides"></param>
        public void ApplyConverterOverrides(ISupportUnitPrefOverrides supportUnitPrefOverrides)
        {
            // Each override carries a converter name and a dictionary of string settings. Only the
            // keys PrecisionDefault, OutputStyleDefault, Default and ShowToUser are acted on, and
            // any other key is ignored. A value that does not parse throws and stops the loop, and
            // the overrides already applied stay in place.
            var overrides = supportUnitPrefOverrides.GetUnitsPrefOverride();
            foreach (var o in overrides)
            {
                // Find is used directly here, so there is no trailing-letter fallback. An override
                // naming an unknown converter, or one that is not a Converter, leaves converter
                // null, and that override is skipped.
                var converter = _converters.Find(o.Name) as Converter;
                if (converter == null)
                {
                    Trace.WriteLine("Unknown converter in override " + o.Name);
                    continue;
                }
                // int.Parse without a culture argument uses the current culture.
                if (o.Overrides.ContainsKey("PrecisionDefault"))
                {
                    converter.PrecisionDefault = int.Parse(o.Overrides["PrecisionDefault"]);
                }
                if (o.Overrides.ContainsKey("OutputStyleDefault"))
                {
                    // The integer is cast to the enum with no range check, so any integer value is
                    // accepted.
                    converter.OutputStyleDefault = (DoubleFormatter.DoubleFormat)int.Parse(o.Overrides["OutputStyleDefault"]);
                }
                // DefaultValueIndex is settable on FactorConverter, so a Default entry for a
                // temperature or other non-factor converter is ignored.
                if (o.Overrides.ContainsKey("Default") && converter is FactorConverter)
                {
                    (converter as FactorConverter).DefaultValueIndex = int.Parse(o.Overrides["Default"]);
                }
                if (o.Overrides.ContainsKey("ShowToUser"))
                {
                    // bool.Parse accepts "True" or "False" in any letter case and throws on other
                    // text.
                    converter.ShowToUser = bool.Parse(o.Overrides["ShowToUser"]);
                }
            }
        }

        /// <summary>
        /// Lists the converter names.
        /// </summary>
        /// <returns>The converter names.</returns>
        public string[] ListConverterNames()
        {
            // Names come out in collection order, so index i lines up with the array from
            // ListConverters.
            String[] names = new string[_converters.Count];
            for (int i = 0; i < _converters.Count; i++)
            {
                names[i] = _converters[i].Name;
            }
            return names;
        }

        /// <summary>
        /// Lists the preferences.
        /// </summary>
        /// <returns>The preferences.</returns>
        public List<VariablePreference> ListPreferences()
        {
            // Only converters with ShowToUser set are included, so the result can be shorter than
            // the collection and can be empty.
            var preferences = new List<VariablePreference>();
            for (int i = 0; i < _converters.Count; i++)
            {
                if (_converters[i].ShowToUser)
                {
                    var preference = CreateVariablePreference(_converters[i]);
                    preferences.Add(preference);
                }
            }
            return preferences;
        }

        /// <summary>
        /// Create a  variable preference object from a converter.
        /// </summary>
        /// <param name="converter">The converter.</param>
        /// <returns>An object that can be used to create a selector control</returns>
        public VariablePreference CreateVariablePreference(IConverter converter)
        {
            // The converter description is passed for both text arguments.
            var preference = new VariablePreference(converter.Name, converter.Description, converter.Description);
            string[] vals = converter.GetValueNames();
            string[] descs = converter.GetValueDescriptions();
            // The loop runs over the value names, so the description array must be at least as
            // long, or the indexing throws.
            for (int j = 0; j < vals.Length; j++)
            {
                preference.AddValue(vals[j], descs[j]);
            }
            // The preference starts out selecting the converter's default value.
            preference.SelectedIndex = converter.DefaultValueIndex;
            return preference;
        }

        /// <summary>
        /// Creates the default preferences.
        /// </summary>
        /// <returns>The default preferences.</returns>
        public IVariablePreferences CreateDefaultPreferences()
        {
            // Every converter is included whether or not ShowToUser is set. Each name maps to the
            // value name at its default index.
            var preferences = new VariablePreferences();
           
            foreach (IConverter converter in _converters)
            {
                preferences.Add(converter.Name, converter.GetValueName(converter.DefaultValueIndex));
            }
            return preferences;
        }

        /// <summary>
        /// Lists the default preferences.
        /// </summary>
        /// <returns>The default preferences.</returns>
        public List<VariablePreference> ListDefaultPreferences()
        {
            // Unlike ListPreferences, this covers every converter, including those hidden from the
            // user.
            var preferences = new List<VariablePreference>();
            foreach (IConverter converter in _converters)
            {
                var preference = CreateVariablePreference(converter);
                preference.SelectedIndex = converter.DefaultValueIndex;
                preferences.Add(preference);
            }
            return preferences;
        }

        /// <summary>
        /// Gets the default preference.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>the default preference string</returns>
        public String GetDefaultPreference(string name)
        {
            // A linear, case-insensitive ordinal scan with no trailing-character fallback, unlike
            // FindConverter. An unknown name gives String.Empty instead of null.
            foreach (IConverter converter in _converters)
            {
                if (String.Compare(converter.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return converter.GetValueName(converter.DefaultValueIndex);
                }
            }
            return String.Empty;
        }

        /// <summary>
        /// Finds the specified converter.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>The converter.</returns>
        public IConverter FindConverter(String name)
        {
            // If the exact name is not found, one trailing character is dropped and the search
            // runs once more. For example, "pressurep" falls back to "pressure". Names of length 0
            // or 1 get no retry, and a miss on both tries returns null.
            IConverter converter = _converters.Find(name);
            if (converter == null)
            {
                //check if name was passed in with a trailing letter
                if (name.Length > 1)
                {
                    var newName = name.Substring(0, name.Length - 1);
                    converter = _converters.Find(newName);
                }
            }
            return converter;
        }

        /// <summary>
        /// Fixes the missing preferences.
        /// </summary>
        /// <param name="filePreferences">The file preferences.</param>
        /// <param name="loadedPreferences">The loaded preferences.</param>
        public void FixMissingPreferences(IVariablePreferences filePreferences, List<string> loadedPreferences)
        {
            // SI is chosen only when the stored "sicgs" value is exactly "si", compared with
            // case-sensitive equality. Any other result selects the CGS values.
            bool isSi = filePreferences.Find("sicgs") == "si";
            foreach (var settingsDefault in _converterDefaults)
            {
                // Only converters absent from loadedPreferences are filled in, and values that
                // were loaded are kept. For example, an SI file with no viscosity entry gets
                // viscosity set to "pascals", and a CGS file gets "poise".
                if (!loadedPreferences.Contains(settingsDefault.ConverterName))
                {
                    filePreferences[settingsDefault.ConverterName] = isSi ? settingsDefault.DefaultSiSetting : settingsDefault.DefaultCgsSetting;
                }
            }
        }

        /// <summary>
        /// Gets the converter oder list
        /// </summary>
        /// <param name="definitionsStream">stream from which to read</param>
        /// <returns>list of converter overrides</returns>
        public List<ConverterOverride> GetConverterOderList(Stream definitionsStream)
        {
            CheckParameter.ForNull(definitionsStream, "definitionsStream");
            var doc = new XmlDocument();
            // A null resolver stops the document from fetching external resources such as DTDs
            // while it loads.
            doc.XmlResolver = null;
            doc.Load(definitionsStream);
            // Reads ConverterOverrides sections, not Converters sections, so no converters are
            // created or changed by this call.
            return GetConvertersOrderList(doc);
        }

        /// <summary>
        /// Gets the converter oder list
        /// </summary>
        /// <param name="doc">XML doc from which to get the orders</param>
        /// <returns>list of converter overrides</returns>
        private List<ConverterOverride> GetConvertersOrderList(XmlDocument doc)
        {
            // The root element must be named "Document", otherwise the result is an empty list.
            // Only the first ConverterOverrides section that has children is returned, and later
            // ones are ignored.
            if (doc.DocumentElement != null && doc.DocumentElement.Name == "Document" && doc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.Name == "ConverterOverrides")
                    {
                        if (node.HasChildNodes)
                        {
                            return GetConvertersOrderList(node);
                        }
                    }
                }
            }
            return new List<ConverterOverride>();
        }

        /// <summary>
        /// Gets the converter oder list
        /// </summary>
        /// <param name="node">node to travers</param>
        /// <returns>list of converter overrides</returns>
        private List<ConverterOverride> GetConvertersOrderList(XmlNode node)
        {
            // Child element names are not checked. Every child that has children of its own
            // becomes an override, and childless nodes such as comments give null and are skipped.
            var convertorOderList = new List<ConverterOverride>();
            if (node.HasChildNodes)
            {
                foreach (XmlNode child in node.ChildNodes)
                {
                    var converterOveride = GetConverterOverride(child);
                    if (converterOveride != null)
                    {
                        convertorOderList.Add(converterOveride);
                    }
                }
            }
            return convertorOderList;
        }

        /// <summary>
        /// Gets the converter oder list
        /// </summary>
        /// <param name="node">node to travers</param>
        /// <returns>converter override</returns>
        private ConverterOverride GetConverterOverride(XmlNode node)
        {
            // A fresh navigator is used, so moving it does not affect the node enumeration in the
            // caller.
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null && navigator.HasChildren)
            {
                string converterName = "";
                var overrides = new Dictionary<string, string>();
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        // The "Name" child gives the converter name, and every other child becomes
                        // a setting keyed by its element name. Repeating a setting name makes
                        // Dictionary.Add throw, and a missing Name leaves the name as an empty
                        // string.
                        if (navigator.Name == "Name")
                        {
                            converterName = navigator.Value;
                        }
                        else
                        {
                            overrides.Add(navigator.Name, navigator.Value);
                        }
                    } while (navigator.MoveToNext());
                    navigator.MoveToParent();
                }
                return new ConverterOverride(converterName, overrides);
            }
            return null;
        }

        /// <summary>
        /// Converts an instance of this manager to a string.
        /// </summary>
        /// <returns>A string representing a variable converter manager.</returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture,
                "ConverterManager contains {0} converters", _converters.Count);
        }

        /// <summary>
        /// Loads the definitions and text from resources.
        /// </summary>
        /// <param name="definitionsStream">The converter definitions stream.</param>
        /// <param name="textStream">The English text stream.</param>
        public void LoadFromResources(Stream definitionsStream, Stream textStream)
        {
            // Text is applied only after Load, so the converters built from the definitions are
            // already in the collection when UpdateText runs. A null text stream only logs a
            // warning.
            CheckParameter.ForNull(definitionsStream, "definitionsStream");
            var doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(definitionsStream);
            Load(doc);
            // Load the English text file, if specified.
            LoadTextFromResources("en", textStream);
        }

        /// <summary>
        /// Loads the definitions from XML.
        /// </summary>
        /// <param name="doc">The definitions Xml.</param>
        private void Load(XmlDocument doc)
        {
            // The root must be "Document". Every Converters child that has children is loaded, so
            // several such sections all add converters, unlike the override reader, which takes
            // only the first section.
            if (doc.DocumentElement != null && doc.DocumentElement.Name == "Document" && doc.DocumentElement.HasChildNodes)
            {
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.Name == "Converters")
                    {
                        if (node.HasChildNodes)
                        {
                            LoadConverters(node);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the converters.
        /// </summary>
        /// <param name="node">The node.</param>
        public void LoadConverters(IXPathNavigable node)
        {
            // Accepts any navigable node whose direct children include "Converter" elements. The
            // caller's position is untouched because a new navigator is created.
            XPathNavigator navigator = node.CreateNavigator();
            if (navigator != null && navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if(navigator.Name == "Converter")
                        {
                            if (navigator.HasChildren)
                            {
                                // LoadConverter moves down into the element's children and back up
                                // before returning, so MoveToNext here continues among the
                                // Converter siblings.
                                LoadConverter(navigator);
                            }
                        }
                    } while (navigator.MoveToNext());
                    navigator.MoveToParent();
                }
            }
        }

        /// <summary>
        /// Loads a converter.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        public void LoadConverter(XPathNavigator navigator)
        {
            // Child elements are matched by name, and unknown names are ignored. For single-valued
            // settings, the last occurrence wins. Descriptions collect one entry per language, and
            // Factor elements fill slots by their index attribute.
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    string converterName = String.Empty;
                    string converterType = String.Empty;
                    // If there is no UnitType element, Guid.Empty is what gets passed to
                    // FindUnitType.
                    var uid = Guid.Empty;
                    double[] factors = null;
                    String[] valueList = null;
                    Int32 defaultValueIndex = 0;
                    bool showToUser = false;
                    bool usePrecisionSetter = false;
                    bool thermalUnit = false;
                    // Stays -1 when PrecisionDefault is absent, and is still assigned to the
                    // converter.
                    int defaultPrecision = -1;
                    // Used when the definition has no OutputStyleDefault element.
                    DoubleFormatter.DoubleFormat outputStyleDefault = DoubleFormatter.DoubleFormat.Scientific;
                    var descriptions = new LanguageToStringDictionary();
                    do
                    {
                        if (navigator.Name == "Name")
                        {
                            converterName = navigator.Value;
                        }
                        if (navigator.Name == "Type")
                        {
                            converterType = navigator.Value;
                        }
                        if (navigator.Name == "Description")
                        {
                            // The language key comes from the element's language attribute, and
                            // empty description text is not stored.
                            string language = Variable.GetLanguageAttribute(navigator);
                            string description = navigator.Value;
                            if (!String.IsNullOrEmpty(description))
                            {
                                descriptions.Add(language, description);
                            }
                        }
                        if (navigator.Name == "UnitType")
                        {
                            uid = LoadUnitType(navigator.Value);
                        }
                        if (navigator.Name == "ValueList")
                        {
                            valueList = LoadValueList(navigator);
                        }
                        if (navigator.Name == "Factor")
                        {
                            LoadFactor(navigator, ref factors);
                        }
                        if (navigator.Name == "Default")
                        {

                            // This parse uses the invariant culture, while the other integer
                            // settings below use the current culture.
                            defaultValueIndex = int.Parse(navigator.Value, CultureInfo.InvariantCulture);
                        }
                        if (navigator.Name == "ShowToUser")
                        {
                            showToUser = bool.Parse(navigator.Value);
                        }
                        if (navigator.Name == "UsePrecisionSetter")
                        {
                            usePrecisionSetter = bool.Parse(navigator.Value);
                        }
                        if (navigator.Name == "PrecisionDefault")
                        {
                            defaultPrecision = int.Parse(navigator.Value);
                        }
                        if (navigator.Name == "IsThermalUnit")
                        {
                            thermalUnit = bool.Parse(navigator.Value);
                        }
                        if (navigator.Name == "OutputStyleDefault")
                        {
                            outputStyleDefault = (DoubleFormatter.DoubleFormat)(int.Parse(navigator.Value));
                        }
                    } while (navigator.MoveToNext());

                    // Returning to the Converter element lets the caller's MoveToNext reach the
                    // next sibling converter.
                    navigator.MoveToParent();

                    // A converter is built only when it has a name, a type and a value list.
                    // ValueList yields null when it has no Value children, so such a definition is
                    // logged and skipped.
                    if (converterName.Length > 0 && converterType.Length > 0 && valueList != null)
                    {
                        var unitType = VariablesManager.Instance.FindUnitType(uid);
                        Converter converter = null;
                        // The type must be exactly "Temperature" or "Factor". For a Factor with no
                        // factors, converter stays null, so "No factor given" is followed by the
                        // unknown-type trace.
                        if (converterType == "Temperature")
                        {
                            // For temperature converters, the Default and Factor elements are not
                            // used.
                            converter = new TemperatureConverter(converterName, descriptions, valueList) { UnitType = unitType };
                        }
                        if (converterType == "Factor")
                        {
                            if (factors != null)
                            {
                                converter = new FactorConverter(converterName, descriptions, valueList);
                                var c = converter as FactorConverter;
                                // The number of factors is not checked against the number of value
                                // names. FactorConverter.SetFactor throws for any factor whose
                                // magnitude is below 1e-35, and that exception is not caught here.
                                for (int i = 0; i < factors.Length; i++)
                                {
                                    c.SetFactor(i, factors[i]);
                                }
                                c.DefaultValueIndex = defaultValueIndex;
                                converter.UnitType = unitType;
                            }
                            else
                            {
                                Trace.WriteLine("No factor given");
                            }
                        }
                        if (converter != null)
                        {
                            converter.ShowToUser = showToUser;
                            converter.UsePrecisionSetter = usePrecisionSetter;
                            converter.PrecisionDefault = defaultPrecision;
                            converter.IsThermalUnit = thermalUnit;
                            converter.OutputStyleDefault = outputStyleDefault;
                            // A duplicate name makes AddConverter throw, and the exception
                            // propagates out of the load.
                            AddConverter((IConverter)converter);
                        }
                        else
                        {
                            Trace.WriteLine("Unknown converter type " + converterType);
                        }
                    }
                    else
                    {
                        Trace.WriteLine(
                            "Failed to load converter from xml file Name " + converterName + " type " + converterType);
                    }

                }
            }
        }

        /// <summary>
        /// Loads the type of the unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The unit type.</returns>
        private Guid LoadUnitType(String value)
        {
            // Text containing '-' is parsed as a full GUID string. Otherwise the integer becomes
            // the first GUID field with 1 in the second field. For example, "5" gives
            // 00000005-0001-0000-0000-000000000000. Text that is neither format throws.
            if (value.Contains("-"))
            {
                return new Guid(value);
            }
            return new Guid(Convert.ToInt32(value, CultureInfo.InvariantCulture), 1, 0, 0, 0, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Loads the value list.
        /// </summary>
        /// <param name="navigator">The navigator.</param>
        /// <returns>The value list.</returns>
        private string[] LoadValueList(XPathNavigator navigator)
        {
            // Each Value is stored at its index attribute, or at 0 when it has none, so two Values
            // without an index overwrite slot 0. Gaps become empty strings, and the result stays
            // null when no Value child exists.
            string[] valueList = null;
            if (navigator.HasChildren)
            {
                if (navigator.MoveToFirstChild())
                {
                    do
                    {
                        if (navigator.Name == "Value")
                        {
                            Int32 index = 0;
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
                                    // Moving back from the attributes to the element means
                                    // navigator.Value reads the element's text.
                                    navigator.MoveToParent();
                                }
                            }
                            SetValue(index, navigator.Value, ref valueList);
                        }
                    } while (navigator.MoveToNext());
                    navigator.MoveToParent();
                }
            }
            return valueList;
        }

        /// <summary>
        /// Loads the converters.
        /// </summary>
        /// <param name="definitionsFileName">Name of the definitions file.</param>
        /// <param name="executingAssembly">The executing assembly.</param>
        /// <param name="resourceNamespace">The resource namespace.</param>
        public void LoadConverters(string definitionsFileName, Assembly executingAssembly, string resourceNamespace)
        {
            // ".xml" is appended only when the name has no extension, so "Converters" becomes
            // "Converters.xml".
            string converterDefinitionFileName = Path.HasExtension(definitionsFileName)
                                                     ? definitionsFileName
                                                     : definitionsFileName + ".xml";
            string englishTextFileName = LanguageDictionary.GetNeutralLanguageFileName(definitionsFileName);
            // Assume the definitions file and the English text file with the converter names and descriptions are embedded resorces.
            Stream definitionStream = executingAssembly.GetManifestResourceStream(resourceNamespace + "." + converterDefinitionFileName);
            // The manifest resource name is the namespace plus the file name, for example
            // "CalroVex.Common.Variables.Converters.Converters.xml".
            Stream englishTextStream = executingAssembly.GetManifestResourceStream(resourceNamespace + "." + englishTextFileName);
            // Load the converter definitions and English text.
            try
            {
                // A missing resource gives a null stream, and the finally block disposes whichever
                // streams were opened even if loading throws.
                LoadFromResources(definitionStream, englishTextStream);
            }
            finally
            {
                definitionStream?.Dispose();
                englishTextStream?.Dispose();
            }
            // Only the stream references are tested here, so these traces report whether each
            // resource was found, not whether it parsed.
            Trace.WriteLine(definitionStream != null
                                ? "Converter definitions loaded from " + converterDefinitionFileName
                                : "Converter definitions file " + converterDefinitionFileName + " not found");
            Trace.WriteLine(englishTextStream != null
                                ? "English converter text loaded from " + englishTextFileName
                                : "English converter text file " + englishTextFileName + " not found");
            // Load any localized converter text over-writes of the English converter descriptions.
            LoadFromLocalizedResources(definitionsFileName);
        }

        /// <summary>
        /// Loads the localized converter text from the culture-specific language folder.
        /// </summary>
        /// <param name="resourceName">Name of the resource.</param>
        private void LoadFromLocalizedResources(string resourceName)
        {
            // The IETF tag, for example "de-DE", is used both to build the file name and as the
            // language key for the text. A missing file is skipped without a message.
            string cultureName = CultureInfo.CurrentUICulture.IetfLanguageTag;
            string folderName = System.IO.Path.Combine(LanguageDictionary.GetLanguageFilePath("Variables", "Variables"), LanguageDictionary.GetLanguageFileName(resourceName, cultureName));
            if (File.Exists(folderName))
            {
                LoadTextFromFile(cultureName, folderName);
                Trace.WriteLine("Localized text for " + cultureName + " loaded from " + folderName);
            }
        }

        /// <summary>
        /// Loads the text from the resources
        /// </summary>
        /// <param name="language">The language of the text.</param>
        /// <param name="textStream">The text stream.</param>
        public void LoadTextFromResources(string language, Stream textStream)
        {
            // Parsing and update errors are caught and traced, never thrown. The caller owns the
            // stream and disposes it.
            if (textStream != null)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(ConverterCollectionLocalized));
                    var textReader = new XmlTextReader(textStream);
                    textReader.XmlResolver = null;
                    var temp = serializer.Deserialize(textReader) as ConverterCollectionLocalized;
                    if (temp != null)
                    {
                        // Overlays the deserialized names and descriptions onto the existing
                        // converters under the given language key.
                        _converters.UpdateText(temp, language);
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Warning: The converters text stream for language {0} did not contain a ConverterCollectionLocalized", language));
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Failed to load the converter text for language {0} - {1}", language, e));
                }
            }
            else
            {
                Trace.WriteLine(string.Format("Warning: The converters text stream for language {0} is null", language));
            }
        }

        /// <summary>
        /// Loads the text for a specific language from a text file.
        /// </summary>
        /// <param name="language">The language that the converter text is to be translated to.</param>
        /// <param name="fileName">The path and filename of the converter text file.</param>
        public void LoadTextFromFile(string language, string fileName)
        {
            // The reader is created outside the try, so a file that cannot be opened throws to the
            // caller. Only deserialization and update errors are caught and traced.
            using (var reader = new StreamReader(fileName))
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(ConverterCollectionLocalized));
                    var temp = serializer.Deserialize(reader) as ConverterCollectionLocalized;
                    if (temp != null)
                    {
                        _converters.UpdateText(temp, language);
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Warning: The converters text file for language {0} did not contain a ConverterCollectionLocalized", language));
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Failed to load the converter text for language {0} - {1}", language, e));
                }
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="text">The text.</param>
        /// <param name="valueList">The value list.</param>
        public void SetValue(int index, string text, ref string[] valueList)
        {
            // Grows the array to index + 1 when needed and never shrinks it. Slots that already
            // exist are copied into the new array.
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, string.Format(VariablesResources.ConverterFailure,
                                                                "Invalid switch text index"));
            }

            if (valueList == null)
            {
                valueList = new string[index + 1];
                // This loop does not cover every new slot. The pass at the end replaces any
                // remaining null with an empty string, so all slots end up non-null.
                for (int i = 0; i < index - 1; i++)
                {
                    valueList[i] = string.Empty;
                }
            }
            else
            {
                // When the array is already long enough, only the slot at index is overwritten.
                // For example, ["a"] with index 3 becomes ["a", "", "", text].
                if (valueList.Length < index + 1)
                {
                    var temp = new string[index + 1];
                    for (int i = 0; i < index; i++)
                    {
                        temp[i] = string.Empty;
                    }
                    valueList.CopyTo(temp, 0);
                    valueList = temp;
                }
            }
            valueList[index] = text;
            // make sure there are no null strings
            for (int i = 0; i < valueList.Length; i++)
            {
                if (valueList[i] == null) { valueList[i] = string.Empty; }
            }
        }

        /// <summary>
        /// Attempts to get the factor from file and set it on our converter.
        /// </summary>
        /// <param name="navigator">The navigator used to retrieve Xml content.</param>
        /// <param name="factors">The factors array.</param>
        private void LoadFactor(XPathNavigator navigator, ref double[] factors)
        {
            // Verify attributes. Grab index  if it exists.
            int index = 0;
            // The index attribute defaults to 0 when absent, so several Factor elements without an
            // index all write to slot 0.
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
                    // Moving back from the attributes to the element lets the factor text below be
                    // read from the element.
                    navigator.MoveToParent();
                }
            }
            // Verify factor value

            double factor;
            // The invariant culture with NumberStyles.Float accepts forms such as "2.54" or "1e-3"
            // but no thousands separators. Text that fails to parse is traced and leaves the array
            // unchanged.
            if (double.TryParse(navigator.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out factor))
            {
                SetFactor(index, factor, ref factors);
            }
            else
            {
                Trace.WriteLine("Invalid factor");
            }
        }

        /// <summary>
        /// Sets the factor.
        /// </summary>
        /// <param name="index">The index of the converter.</param>
        /// <param name="value">The value.</param>
        /// <param name="factors">The factors array.</param>
        public void SetFactor(int index, double value, ref double[] factors)
        {
            // Padding slots get 1.0 instead of empty strings, and zero is accepted here. The zero
            // check runs later, when LoadConverter passes each factor to
            // FactorConverter.SetFactor. For example, null with index 1 and 2.54 gives [1.0,
            // 2.54].
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", index, string.Format(VariablesResources.ConverterFailure,
                                                                "Invalid switch text index"));
            }

            if (factors == null)
            {
                factors = new double[index + 1];
                for (int i = 0; i < index; i++)
                {
                    factors[i] = 1.0;
                }
            }
            else
            {
                // The array is never shrunk, and a repeated index simply overwrites its earlier
                // factor.
                if (factors.Length < index + 1)
                {
                    var temp = new double[index + 1];
                    for (int i = 0; i < index; i++)
                    {
                        temp[i] = 1.0;
                    }
                    factors.CopyTo(temp, 0);
                    factors = temp;
                }
            }
            factors[index] = value;
        }
    }
}
