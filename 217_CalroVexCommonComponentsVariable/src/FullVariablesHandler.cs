using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.Variables.Properties;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Implements the IVariablesHandler interface.
    /// </summary>
    public class FullVariablesHandler : IVariablesHandler, IVeryFastSerializable, IDisposable
    {
        #region Fields

        /// <summary>
        /// Relative paths appended to MainApp.App.Prefs.UserPath; FastTrack apps use a separate
        /// user override file so the two application types do not overwrite each other's settings.
        /// </summary>
        private const string UserOverridesFileName = @"\Settings\UserSettings.tvar";
        private const string FastTrackUserOverridesFileName = @"\Settings\FastTrackUserSettings.tvar";
        private const string VariablePreferencesFileName = @"\Settings\VariableSettings.tvar";
        /// <summary>
        /// Passed as Version to the fast-serialization read and write helpers.
        /// </summary>
        private const int ObjectVersion = 1;

        /// <summary>
        /// Cache of wrappers handed out by this handler, searched by variable id; it is always
        /// accessed under a lock on the list itself.
        /// </summary>
        private readonly List<VariableWithOverride> _variables = new List<VariableWithOverride>();
        private IVariablePreferences _variablePreferences;
        private VariableOverrideCollection _systemOverrides;
        private VariableOverrideCollection _userOverrides;
        private bool _alreadyDisposed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance.
        /// </summary>
        public FullVariablesHandler()
        {
            // Each setter subscribes to the new object's change events, so construction leaves the
            // handler listening to fresh default preferences and two empty override collections;
            // the wrapper list is still empty, so UpdateVariables has nothing to do yet.
            VariablePreferences = VariablesManager.Instance.CreateDefaultPreferences();
            SystemOverrides = new VariableOverrideCollection();
            UserOverrides = new VariableOverrideCollection();
        }

        /// <summary>
        /// Creates an instance by copying from an existing instance.
        /// </summary>
        /// <param name="source">The instance to copy from.</param>
        public FullVariablesHandler(FullVariablesHandler source)
        {
            CheckParameter.ForNull(source, "The FullVariablesHandler source cannot be null.");
            // The source's preferences and override collections go through the property setters,
            // which subscribe this instance to their events; the source's cached wrappers are not
            // carried over.
            VariablePreferences = source._variablePreferences;
            SystemOverrides = source._systemOverrides;
            UserOverrides = source._userOverrides;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets and sets the preferences.
        /// Case does not matter with regards to the preference key names.
        /// </summary>
        public IVariablePreferences VariablePreferences
        {
            get
            {
                return _variablePreferences;
            }
            set
            {
                // The handler must be detached from the old preferences before switching,
                // otherwise their later changes would still be forwarded as PreferencesChanged.
                if (_variablePreferences != null)
                {
                    _variablePreferences.PreferenceChanged -= VariablePreferencesPreferenceChanged;
                }

                if (value != null)
                {
                    _variablePreferences = value;
                    // Listeners are told about the swap with empty event args before the handler
                    // subscribes to the new object.
                    OnPreferencesChanged(new VariablePreferenceEventArgs());
                    _variablePreferences.PreferenceChanged += VariablePreferencesPreferenceChanged;
                }
            }
        }

        /// <summary>
        /// Gets/sets the system overrides.
        /// </summary>
        public VariableOverrideCollection SystemOverrides 
        {
            get
            {
                return _systemOverrides;
            }
            set
            {

                // A null collection is rejected here, so after construction the collection fields
                // are never set to null through this setter.
                CheckParameter.ForNull(value, "The system overrides cannot be null.");

                if (_systemOverrides != null)
                {
                    _systemOverrides.OverrideAdded -= SystemOverridesOverrideAdded;
                    _systemOverrides.OverrideRemoved -= SystemOverridesOverrideRemoved;
                }

                // Order matters: the field is replaced first so that listeners of OverridesChanged
                // and UpdateVariables both see the new collection; Guid.Empty in the args marks a
                // whole-collection change rather than one variable.
                _systemOverrides = value;
                OnOverridesChanged(new VariableOverrideEventArgs(VariableOverrideType.System, Guid.Empty));
                // Re-resolves the system and user override of every cached wrapper against the new
                // collection, by unit type id first and variable id second.
                UpdateVariables();

                _systemOverrides.OverrideAdded += SystemOverridesOverrideAdded;
                _systemOverrides.OverrideRemoved += SystemOverridesOverrideRemoved;
            }
        }

        /// <summary>
        /// Gets/sets the user overrides.
        /// </summary>
        public VariableOverrideCollection UserOverrides
        {
            get
            {
                return _userOverrides;
            }
            set
            {
                CheckParameter.ForNull(value, "The user overrides cannot be null.");

                if (_userOverrides != null)
                {
                    _userOverrides.OverrideAdded -= UserOverridesOverrideAdded;
                    _userOverrides.OverrideRemoved -= UserOverridesOverrideRemoved;
                }

                _userOverrides = value;
                // Same sequence as the system setter, with the User override type in the event
                // args.
                OnOverridesChanged(new VariableOverrideEventArgs(VariableOverrideType.User, Guid.Empty));
                UpdateVariables();

                _userOverrides.OverrideAdded += UserOverridesOverrideAdded;
                _userOverrides.OverrideRemoved += UserOverridesOverrideRemoved;
            }
        }

        /// <summary>
        /// Gets the appropriate override for the given override type.
        /// </summary>
        /// <param name="overrideType">The override type for which to retrieve the override.</param>
        /// <exception cref="ArgumentException">Thrown if the overrideType is invalid.</exception>
        protected VariableOverrideCollection GetOverrides(VariableOverrideType overrideType)
        {
            // The check compares integer values, so any value from System to User inclusive
            // passes; every value other than System then selects the user collection.
            CheckParameter.ForOutOfRange((int)overrideType, (int)VariableOverrideType.System, (int)VariableOverrideType.User,
                "The override type is invalid.");
            return (overrideType == VariableOverrideType.System ? SystemOverrides : UserOverrides);
        }

        /// <summary>
        /// Gets this.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return this;
            }
            set
            {
                // The property exists for the interface; the handler can only expose itself, so
                // assignment is refused.
                throw new InvalidOperationException("Cannot set the VariablesHandler in VariablesHandler.");
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event fired when the preferences change.
        /// </summary>
        public event EventHandler<VariablePreferenceEventArgs> PreferencesChanged;
        private void OnPreferencesChanged(VariablePreferenceEventArgs args)
        {
            // Handlers are invoked only when at least one subscriber exists, so raising with no
            // listeners is a no-op.
            if (PreferencesChanged != null)
            {
                PreferencesChanged(this, args);
            }
        }

        /// <summary>
        /// Event fired when the overrides change.
        /// </summary>
        public event EventHandler<VariableOverrideEventArgs> OverridesChanged;
        private void OnOverridesChanged(VariableOverrideEventArgs args)
        {
            if (OverridesChanged != null)
            {
                OverridesChanged(this, args);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets a variable by id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>The variable. Returns null if the variable is not found.</returns>
        public IVariableDisplay GetVariable(Guid id)
        {
            // A wrapper already in the cache is returned as is, so repeated lookups of one id
            // yield the same wrapper object and its attached overrides.
            VariableWithOverride variable = FindVariableWithOverride(id);
            if (variable != null)
            {
                return variable;
            }

            // Otherwise the global manager is searched; a found variable is wrapped, bound to its
            // overrides and cached, and an unknown id returns null.
            Variable realVariable = VariablesManager.Instance.FindVariable(id);
            return (realVariable == null ? null : MakeVariableWithOverride(realVariable));
        }

        /// <summary>
        /// Finds a variable with the best match of name and unit.
        /// If no variable is found, the method will create one (see <see cref="MakeVariable(string, string)" />)
        /// and returns that.
        /// </summary>
        /// <param name="name">The name to search on.</param>
        /// <param name="unit">The unit to search on.</param>
        /// <returns>A variable.</returns>
        public IVariableDisplay FindVariable(string name, string unit)
        {
            bool found = false;
            Variable var = null;
            // Exact name matches come first; among them, the first variable in collection order
            // whose unit type accepts the unit string wins, and the conversion settings from
            // MatchingUnits are ignored.
            VariableCollection shortListName = VariablesManager.Instance.FindVariableExactMatchingName(name, true);
            if (shortListName.Count > 0)
            {
                foreach (Variable variable in shortListName)
                {
                    ValueSettings convValSett;
                    if (variable.UnitType.MatchingUnits(unit, out convValSett))
                    {
                        var = variable;
                        found = true;
                        break;
                    }
                }
            }
            else
            {
                // The prefix search runs only when no exact name match exists and the name has at
                // least two characters; for example, "T" with no exact match skips it and a new
                // variable is created. Exact matches that all fail the unit test also skip the
                // prefix search.
                if (name.Length > 1)
                {
                    // Same first-match unit test as above, over variables whose name starts with
                    // the given text.
                    shortListName = VariablesManager.Instance.FindVariableAnyNameStartsWith(name, true);
                    if (shortListName.Count > 0)
                    {
                        foreach (Variable variable in shortListName)
                        {
                            ValueSettings convValSett;
                            if (variable.UnitType.MatchingUnits(unit, out convValSett))
                            {
                                var = variable;
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }

            // A wrapper already cached for the found variable id is reused rather than duplicated.
            return (found ? MakeVariableWithOverride(var) : MakeVariable(name, unit));
        }

        /// <summary>
        /// Finds a variable with the given Id.  This is not Variable.Id, this is the
        /// attribute TypeId.
        /// </summary>
        /// <param name="typeId">The type id to search on.</param>
        /// <returns>The variable with given typeId</returns>
        public IVariableDisplay FindVariableWithTypeId(string typeId)
        {
            // Results that are not of type Variable are treated as not found and return null.
            Variable ret = VariablesManager.Instance.FindVariableWithTypeId(typeId) as Variable;
            return (ret == null ? null : MakeVariableWithOverride(ret));
        }

        /// <summary>
        /// Makes a new variable with the given name and unit.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="unit">The unit.</param>
        /// <returns>The new variable.</returns>
        public IVariableDisplay MakeVariable(string name, string unit)
        {
            // The new variable is registered globally by CreateNewVariable and its wrapper is
            // cached here, but no override is attached at this point; overrides are bound when
            // UpdateVariables next runs.
            VariableWithOverride newVar = new VariableWithOverride(CreateNewVariable(name, unit));
            AddVariable(newVar);
            return newVar;
        }

        /// <summary>
        /// Resets the preferences to the default values.
        /// </summary>
        public void ResetPreferencesToDefault()
        {
            // A fresh default set supplies the key list and values; they are copied into the
            // current preferences object, so the object and the handler's subscription to it stay
            // in place.
            IVariablePreferences defaultPrefs = VariablesManager.Instance.CreateDefaultPreferences();
            ICollection<int> keys = defaultPrefs.Keys;
            foreach (int key in keys)
            {
                // Only keys present in the default set are written; keys that exist only in the
                // current preferences keep their values.
                _variablePreferences[key] = defaultPrefs[key];
            }
        }

        /// <summary>
        /// Retrieves the default variable preferences.
        /// </summary>
        /// <returns>The default variable preferences.</returns>
        public IVariablePreferences GetDefaultPreferences()
        {
            return VariablesManager.Instance.CreateDefaultPreferences();
        }

        /// <summary>
        /// Loads settings in the user preferences.
        /// </summary>
        /// <param name="whatToLoad">Indicates which settings to load.</param>
        /// <param name="userPreferences">The user preferences. All errors are reported to the user preferences.</param>
        public void LoadSettings(VariablesHandlerSettingsType whatToLoad, IPreferences userPreferences)
        {
            // Each flag is tested independently, so one call can load any combination; they run in
            // the order user overrides, system overrides, preferences.
            if (whatToLoad.HasFlag(VariablesHandlerSettingsType.UserOverrides))
            {
                LoadUserOverrideSettings();
            }

            if (whatToLoad.HasFlag(VariablesHandlerSettingsType.SystemOverrides))
            {
                LoadSystemOverrideSettings();
            }


            if (whatToLoad.HasFlag(VariablesHandlerSettingsType.VariablePreferences))
            {
                LoadVariablePreferenceSettings();
            }
        }

        private void LoadDefaultUserOverrides()
        {
            // Keeps only converters that are Converter instances and have both UsePrecisionSetter
            // and ShowToUser set; the anonymous wrapper just carries the cast result through the
            // filter.
            var convs = ConverterManager.Instance.ListConverters()
                .Select(c => new { conv = c as Converter })
                .Where(c => c.conv != null
                    && c.conv.UsePrecisionSetter
                    && c.conv.ShowToUser)
                .Select(c => c.conv);

            foreach (var conv in convs)
            {
                // The override is keyed by the converter's unit type id, not a variable id, so it
                // applies through the unit-type lookup to every variable of that unit type.
                AddUnitOverride(conv.UnitType.Id.ToString(),
                    conv.PrecisionDefault, (int)conv.OutputStyleDefault);
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("Default " + conv.Name + " prec " + conv.PrecisionDefault.ToString(), null);

                // A unit type listed in RelatedUnitTypes also gets an override for its related
                // unit type, with the same precision but scientific notation as output style.
                Guid g = GetRelatedUnitTypeId(conv.UnitType.Id);
                if (g != Guid.Empty)
                {
                    CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("Add related " + g.ToString() + " prec " + conv.PrecisionDefault.ToString(), null);
                    // For example, a converter for WeightUnitsG adds one override for WeightUnitsG
                    // with its default style and one for WeightUnitsPercent in scientific
                    // notation.
                    AddUnitOverride(g.ToString(), conv.PrecisionDefault, (int)OutputStyle.ScientificNotation);
                }
            }
            CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("LoadDefaultUserOverrides " + UserOverrides.Count.ToString(), null);
        }

        private void AddUnitOverride(string guidString, int precisionValue, int outPutValue)
        {
            // The Guid is round-tripped through its string form and UnitType.LoadGuid to build the
            // override id.
            VariableOverride varOverride = new VariableOverride(UnitType.LoadGuid(guidString));
            varOverride.AddSetting(OverrideSetting.Precision, new VariablePreferences(), precisionValue);
            varOverride.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), outPutValue);
            // Duplicates are not allowed, which matters when a converter and a related-unit entry
            // target the same unit type id.
            _userOverrides.AddOverride(varOverride, AllowDuplicateIds.No);
        }


        private void LoadUserOverrideSettings()
        {
            string fileName;
            // FastTrack and other application types read different override files; the same choice
            // is made when saving.
            if (CalroVex.Utils.MainApp.App.AppType == AppType.FastTrack)
            {
                fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + FastTrackUserOverridesFileName;
            }
            else
            { 
                fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + UserOverridesFileName;
            }
            // With no file, non-FastTrack applications fall back to converter defaults, while
            // FastTrack applications keep the user overrides they already have.
            if (!File.Exists(fileName))
            {
                if (CalroVex.Utils.MainApp.App.AppType != AppType.FastTrack)
                {
                    LoadDefaultUserOverrides();
                }
                return;
            }

            // Overrides read from the file are added to the collection currently held in
            // _userOverrides.
            VariableOverrideCollection tempOverrideCollection = _userOverrides;

            try
            {
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(file))
                    {
                        // File layout, matching SaveUserOverrideSettings: an Int32 override count,
                        // then per override its id as a string, an Int32 setting count, and per
                        // setting the OverrideSetting name and the value, both as strings.
                        int varOverrideCount = reader.ReadInt32();
                        for (int x = 0; x < varOverrideCount; ++x)
                        {
                            // A malformed id string, an unknown setting name or a truncated file
                            // throws here or below, and the catch turns that into two warnings
                            // instead of an exception.
                            Guid varId = new Guid(reader.ReadString());
                            VariableOverride varOverride = new VariableOverride(varId);

                            int varSettingsCount = reader.ReadInt32();
                            for (int y = 0; y < varSettingsCount; ++y)
                            {
                                // The setting is stored by enum name, so renaming an
                                // OverrideSetting member makes older files fail to load.
                                OverrideSetting setting = (OverrideSetting)Enum.Parse(typeof(OverrideSetting), reader.ReadString());
                                int overrideValue = int.Parse(reader.ReadString());
                                varOverride.AddSetting(setting, new VariablePreferences(), overrideValue);
                            }
                            tempOverrideCollection.AddOverride(varOverride, AllowDuplicateIds.No);
                        }
                    }
                    CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("LoadUserOverrides from file " + UserOverrides.Count.ToString(), null);
                    // Fills in related unit types missing from the file: when the related id has
                    // no override but its base unit type does, a copy of the base override is
                    // added under the related id.
                    foreach (var gp in RelatedUnitTypes)
                    {
                        if (tempOverrideCollection.Find(gp.RelatedUnitTypeId) == null)
                        {
                            VariableOverride varOverride = tempOverrideCollection.Find(gp.UnitTypeId);
                            if (varOverride != null)
                            {
                                // The copy keeps the base override's settings, including its
                                // output style, unlike the defaults path, which forces scientific
                                // notation for the related unit.
                                VariableOverride varOverride2 = new VariableOverride(varOverride)
                                {
                                    VariableId = gp.RelatedUnitTypeId
                                };
                                tempOverrideCollection.AddOverride(varOverride2, AllowDuplicateIds.No);
                                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("LoadUserOverrides add related " + gp.RelatedUnitTypeId.ToString(), null);
                            }
                        }
                    }
                }
                // The field is assigned directly, so the setter's unsubscribe and subscribe, its
                // OverridesChanged event and its UpdateVariables call do not run here.
                _userOverrides = tempOverrideCollection;
                CalroVex.Utils.MainAppNotify.NotifyNoDialogDebug("LoadUserOverrides " + UserOverrides.Count.ToString(), null);
            }
            catch (Exception)
            {
                // Load failures are reported as two no-dialog warnings, the failed file name
                // followed by a note that defaults are in use; nothing is rethrown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14022,
                    string.Format(Resources.FailedLoadVariableSettings, fileName));

                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14023,
                    Resources.DefaultVariableSettingsLoaded);
            }
        }

        /// <summary>
        /// Ids of the two unit types linked by RelatedUnitTypes.
        /// </summary>
        private static readonly Guid WeightUnitsG = new Guid(" 220EEC45-BB5B-44EE-9163-C828629F8663");
        private static readonly Guid WeightUnitsPercent = new Guid(" {686FFE5B-7D62-49CF-9E78-F42FD1A41251}");

        /// <summary>
        /// Links a unit type id to the id of a related unit type that should follow its precision
        /// override.
        /// </summary>
        private class GuidPair
        {
            public Guid UnitTypeId { get; set; }
            public Guid RelatedUnitTypeId { get; set; }
        }

        /// <summary>
        /// Lookup table used when creating default overrides, when loading the override file and by
        /// GetRelatedUnitTypeId; it holds a single pair, from WeightUnitsG to WeightUnitsPercent.
        /// </summary>
        private static readonly GuidPair[] RelatedUnitTypes = {
                new GuidPair() { UnitTypeId = WeightUnitsG,
                    RelatedUnitTypeId = WeightUnitsPercent}};

        private void LoadSystemOverrideSettings()
        {

        }

        private void LoadVariablePreferenceSettings()
        {
            // Without a preferences file this returns at once and the current preferences stay as
            // they are.
            string fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + VariablePreferencesFileName;
            if (!File.Exists(fileName))
                return;

            // tempPreferences refers to the same preferences object as _variablePreferences, so
            // each value read is written straight into the live preferences.
            IVariablePreferences tempPreferences = _variablePreferences;

            try
            {
                using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(file))
                    {
                        // File layout, matching SaveVariablePreferenceSettings: an Int32 count
                        // followed by that many key and value string pairs.
                        List<string> loadedPreferences = new List<string>();
                        int prefCount = reader.ReadInt32();
                        for (int p = 0; p < prefCount; ++p)
                        {
                            string key = reader.ReadString();
                            string value = reader.ReadString();

                            tempPreferences[key] = value;
                            // Keys are recorded in lower case because preference key names are
                            // case-insensitive.
                            loadedPreferences.Add(key.ToLower());
                        }

                        // Passes the lowercased keys read from the file, so the converter manager
                        // can tell which preferences the file supplied and which it did not.
                        ConverterManager.Instance.FixMissingPreferences(tempPreferences, loadedPreferences);
                    }
                }

                _variablePreferences = tempPreferences;
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14022,
                    string.Format(Resources.FailedLoadVariableSettings, fileName));

                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14023,
                    Resources.DefaultVariableSettingsLoaded);
            }
        }

        /// <summary>
        /// Load user defined variables from a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        public void LoadUserDefinedVariables(string fileName)
        {
            // A null or empty file name is rejected before any file access.
            CheckParameter.ForNullOrEmpty(fileName, null);

            try
            {
                // A missing file is not an error; nothing is loaded and nothing is thrown.
                if (File.Exists(fileName))
                {
                    VariableCollection variables = new VariableCollection();
                    using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        FastSerializationLog log = new FastSerializationLog();
                        FastBinaryFormatter formatter = new FastBinaryFormatter();
                        // A failed deserialization throws a file exception carrying code 14010 and
                        // the serialization log, so the log details reach the caller.
                        if (!formatter.FastDeserialize(stream, variables, log))
                        {
                            throw new TriosFileException(VariablesResources.UserVariablesContentInvalid, 14010, fileName,
                                new FastSerializationException(log));
                        }
                    }
                    // Variables reach the global manager only after the whole file has
                    // deserialized successfully.
                    VariablesManager.Instance.AddVariables(variables);
                }
            }
            catch (TriosGeneralException)
            {
                // Exceptions of type TriosGeneralException, including any of its subtypes, are
                // passed on unchanged instead of being wrapped again.
                throw;
            }

            catch (Exception ex)
            {
                // Recognized file or stream exceptions become a file exception with code 14000;
                // anything else is wrapped in a general exception with the same code and the
                // original as inner exception.
                TriosFileException triosFileEx = ExceptionHelper.IsKnownFileOrStreamException(ex, fileName,
                    VariablesResources.UserVariablesLoadFailed, 14000);
                if (triosFileEx != null)
                {
                    throw triosFileEx;
                }

                throw new TriosGeneralException(
                    string.Format(VariablesResources.UserVariablesLoadFailed, ex.Message), 14000, ex);
            }
        }

        public Guid GetRelatedUnitTypeId(Guid unitTypeId)
        {
            // Linear search of RelatedUnitTypes that returns Guid.Empty when nothing matches; the
            // mapping is one-way, so WeightUnitsG yields WeightUnitsPercent but WeightUnitsPercent
            // yields Guid.Empty.
            Guid toRet = Guid.Empty;
            foreach (var gp in RelatedUnitTypes)
            {
                if (unitTypeId == gp.UnitTypeId)
                {
                    toRet = gp.RelatedUnitTypeId;
                    break;
                }
            }
            return toRet;
        }

        /// <summary>
        /// Saves settings to the user preferences.
        /// </summary>
        /// <param name="whatToSave">Indicates which settings to save.</param>
        /// <param name="userPreferences">The user preferences. All errors are reported to the user preferences.</param>
        public void SaveSettings(VariablesHandlerSettingsType whatToSave, IPreferences userPreferences)
        {
            // Flags are tested independently, in the same order as LoadSettings.
            if (whatToSave.HasFlag(VariablesHandlerSettingsType.UserOverrides))
            {
                SaveUserOverrideSettings();
            }

            if (whatToSave.HasFlag(VariablesHandlerSettingsType.SystemOverrides))
            {
                SaveSystemOverrideSettings();
            }

            if (whatToSave.HasFlag(VariablesHandlerSettingsType.VariablePreferences))
            {
                SaveVariablePreferenceSettings();
            }            
        }


        private void SaveUserOverrideSettings()
        {
            string fileName;
            if (CalroVex.Utils.MainApp.App.AppType == AppType.FastTrack)
            {
                fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + FastTrackUserOverridesFileName;
            }
            else
            {
                fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + UserOverridesFileName;
            }
            try
            {
                // Writes the layout that LoadUserOverrideSettings reads back; the file name
                // depends on the application type in the same way.
                using (FileStream file = File.Create(fileName)) // Create or overwrite
                {
                    using (BinaryWriter writer = new BinaryWriter(file))
                    {
                        // The count is written first so the reader knows how many override records
                        // follow.
                        writer.Write(_userOverrides.Count);
                        foreach (VariableOverride varOverride in _userOverrides)
                        {
                            writer.Write(varOverride.VariableId.ToString());

                            List<VariableSettingOverride> settings = varOverride.ListSettings();
                            writer.Write(settings.Count);
                            foreach (VariableSettingOverride setting in settings)
                            {
                                // The setting is written by enum name and the value as text; the
                                // load side reads them back with Enum.Parse and int.Parse.
                                writer.Write(setting.VariableSetting.ToString());
                                writer.Write(setting.OverrideValue.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Save failures are reported as a warning with code 14020 and are not rethrown.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14020,
                    string.Format(Resources.FailedSaveVariableSettings, fileName));
            }
        }

        private void SaveSystemOverrideSettings()
        {

        }

        private void SaveVariablePreferenceSettings()
        {
            string fileName = CalroVex.Utils.MainApp.App.Prefs.UserPath + VariablePreferencesFileName;
            try
            {
                using (FileStream file = File.Create(fileName)) // Create or overwrite
                {
                    using (BinaryWriter writer = new BinaryWriter(file))
                    {
                        // Writes the count and then each preference key name with its selected
                        // value, the layout read back by LoadVariablePreferenceSettings.
                        writer.Write(_variablePreferences.Preferences.Count);
                        foreach (VariablePreference pref in _variablePreferences.Preferences)
                        {
                            writer.Write(pref.PreferenceKeyName);
                            writer.Write(pref.SelectedValue);
                        }
                    }
                }
            }
            catch (Exception)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning, 14020,
                    string.Format(Resources.FailedSaveVariableSettings, fileName));
            }
        }

        /// <summary>
        /// Saves user defined variables to a file.
        /// </summary>
        /// <param name="fileName">The file name.</param>
        /// <param name="errorMessage">Outputs an error message. Only set upon failure.</param>
        /// <returns>True on success, false on failure.</returns>
        /// <exception cref="TriosException">Thrown if there are known issues with the file or stream.</exception>
        public bool SaveUserDefinedVariables(string fileName, out string errorMessage)
        {
            try
            {
                // FileMode.Create creates the file or truncates an existing one before any
                // variables are gathered.
                using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    VariableCollection variables = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
                    List<Variable> toRemove = new List<Variable>();
                    // Only user-defined variables that are global and not results-file variables
                    // are kept; every other entry, including entries that are not
                    // UserDefinedVariable, is marked for removal.
                    foreach (Variable info in variables)
                    {
                        UserDefinedVariable varInfo = info as UserDefinedVariable;
                        if (varInfo != null)
                        {
                            if (!varInfo.IsGlobal || varInfo.ResultsFileVariable)
                            {
                                toRemove.Add(info);
                            }
                        }
                        else
                        {
                            toRemove.Add(info);
                        }
                    }

                    // Removal happens after the scan, so the collection is not modified while it
                    // is being enumerated.
                    foreach (Variable info in toRemove)
                    {
                        variables.Remove(info);
                    }

                    FastBinaryFormatter formatter = new FastBinaryFormatter();
                    formatter.FastSerialize(stream, variables);
                    errorMessage = string.Empty;
                    return true;
                }
            }
            catch (Exception e)
            {
                ushort errorCode;
                // Known file and stream errors are reported with code 14000 plus their own error
                // code and turn into a false return with errorMessage set, instead of an
                // exception.
                if (ExceptionHelper.IsKnownFileException(e, out errorMessage, out errorCode))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)(14000 + errorCode), errorMessage, e);
                    return false;
                }
                if (ExceptionHelper.IsKnownStreamException(e, out errorMessage, out errorCode))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, (ushort)(14000 + errorCode), errorMessage, e);
                    return false;
                }

                // Any other error is reported with code 14000, its message is placed in
                // errorMessage, and the exception is rethrown.
                errorMessage = e.Message;
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 14000, errorMessage, e);
                throw;
            }
        }

        #endregion

        #region Private methods

        private void AddVariable(VariableWithOverride variableWithOverride)
        {
            // The lock protects only the list; the event subscription below happens after it is
            // released.
            lock (_variables)
            {
                _variables.Add(variableWithOverride);
            }

            // Lets override edits made through the wrapper be written back into the handler's
            // collections.
            variableWithOverride.VariableChanged += VariableWithOverrideVariableChanged;
        }

        private void VariableWithOverrideVariableChanged(object sender, VariableEventArgs e)
        {
            // Only changes that touch an override are relevant; other variable changes are
            // ignored.
            if (e.OverrideChanged)
            {
                ReplaceOverride(e.OverrideType, e.VariableId);
            }
        }

        private void ReplaceOverride(VariableOverrideType overrideType, Guid id)
        {
            // Synchronizes the collection with the override the wrapper now holds, looking up the
            // collection entry by variable id only.
            VariableOverrideCollection overrides = GetOverrides(overrideType);
            VariableOverride currentOverride = overrides.Find(id);
            VariableWithOverride useVar = FindVariableWithOverride(id);
            VariableOverride newOverride = useVar.GetOverride(overrideType);

            // The old entry is removed only when it is a different object from the wrapper's
            // current override; a null new override therefore clears the entry for that id.
            if (currentOverride != null
                && currentOverride != newOverride)
            {
                overrides.RemoveOverride(currentOverride);
            }

            // The wrapper's current override, when present, is added with duplicate ids
            // disallowed.
            if (newOverride != null)
            {
                overrides.AddOverride(newOverride, AllowDuplicateIds.No);
            }
        }

        private IVariableDisplay MakeVariableWithOverride(Variable variable)
        {
            // A null variable is rejected; otherwise the cache is checked by variable id first, so
            // each id gets at most one wrapper.
            CheckParameter.ForNull(variable, "The variable cannot be null.");

            VariableWithOverride cached = FindVariableWithOverride(variable.Id);
            if (cached != null)
            {
                return cached;
            }

            VariableWithOverride variableWithOverride = new VariableWithOverride(variable);

            // The system override is attached here by variable id only; a system override keyed by
            // unit type is picked up when UpdateVariables next runs.
            AttachOverride(VariableOverrideType.System, _systemOverrides, variable.Id, variableWithOverride);
            // The user override is attached by variable id, then, when there is a unit type, with
            // the five-argument overload used by UpdateVariables, which prefers a unit type
            // override and falls back to the variable id.
            AttachOverride(VariableOverrideType.User, _userOverrides, variable.Id, variableWithOverride);
            if (variable.UnitType != null)
            {
                AttachOverride(VariableOverrideType.User, _userOverrides, variable.Id, variable.UnitType.Id, variableWithOverride);
            }
            // The wrapper is cached and subscribed only after its overrides are attached.
            AddVariable(variableWithOverride);
            return variableWithOverride;
        }

        private VariableWithOverride FindVariableWithOverride(Guid id)
        {
            lock (_variables)
            {
                // Returns the first cached wrapper whose id equals the given id, or null when none
                // matches.
                return _variables.Find(v => v.Id == id);
            }
        }

        private Variable CreateNewVariable(string name, string unit)
        {
            // The new variable gets an English text entry holding the name and is registered with
            // the manager before its unit type is set.
            Variable variable = new Variable();

            variable.VariableText.Add("en", new VariableText(name));
            VariablesManager.Instance.AddVariable(variable);

            UnitTypeCollection unitTypeCol = VariablesManager.Instance.FindMatchingUnits(unit);

            if (unitTypeCol.Count > 0)
            {
                // Only the first matching unit type is used; the loop exists just to take the
                // first element of the collection.
                foreach (UnitType unitType in unitTypeCol)
                {
                    variable.UnitType = unitType;
                    break;
                }
            }
            else
            {
                // When no unit type matches, a new one with a single English unit named by the
                // unit string is created and registered.
                UnitType newUnit = new UnitType();
                newUnit.AddUnits(new Unit("en", unit));
                VariablesManager.Instance.AddUnitType(newUnit);
                variable.UnitType = newUnit;
            }

            return variable;
        }

        private static void AttachOverride(VariableOverrideType type, VariableOverrideCollection overrides, Guid id, VariableWithOverride variableWithOverride)
        {
            // With a null collection the wrapper is left untouched; otherwise the result of the id
            // lookup is set even when it is null, which clears an override attached earlier.
            if (overrides != null)
            {
                VariableOverride varOverride = overrides.Find(id);
                variableWithOverride.SetOverride(type, varOverride);
            }
        }
        /// <summary>
        /// Resolves an override by unit type first and variable id second; for example, a variable
        /// whose unit type and id both have overrides gets the unit-type override.
        /// </summary>
        private static void AttachOverride(VariableOverrideType type,
            VariableOverrideCollection overrides, Guid id, Guid unitTypeId, VariableWithOverride variableWithOverride)
        {
            if (overrides != null)
            {
                bool overridden = false;

                VariableOverride varOverride = null;
                // Guid.Empty means the variable has no unit type, so only the id lookup applies.
                if (unitTypeId != Guid.Empty)
                {
                    varOverride = overrides.Find(unitTypeId);
                }
                if (varOverride != null)
                {
                    variableWithOverride.SetOverride(type, varOverride);
                    overridden = true;
                }
                else
                {
                    // Falls back to an override registered directly against the variable id.
                    varOverride = overrides.Find(id);
                    if (varOverride != null)
                    {
                        variableWithOverride.SetOverride(type, varOverride);
                        overridden = true;
                    }
                }

                // With neither lookup matching, the wrapper's override of this type is cleared, so
                // an override removed from the collection no longer applies.
                if (!overridden)
                {
                    variableWithOverride.SetOverride(type, null);
                }
            }
        }


        private void UpdateVariables()
        {
            lock (_variables)
            {
                foreach (VariableWithOverride variableWithOverride in _variables)
                {
                    // Wrappers around objects that are not Variable, or variables without a unit
                    // type, use Guid.Empty and resolve by variable id only.
                    Guid UnitTypeId = Guid.Empty;
                    Variable variable = variableWithOverride.Variable as Variable;
                    if (variable != null && variable.UnitType != null)
                    {
                        UnitTypeId = variable.UnitType.Id;
                    }
                    // Both override types are resolved for every cached wrapper on every call,
                    // while the list lock is held.
                    AttachOverride(VariableOverrideType.System, SystemOverrides, variableWithOverride.Id, UnitTypeId, variableWithOverride);
                    AttachOverride(VariableOverrideType.User, UserOverrides, variableWithOverride.Id, UnitTypeId, variableWithOverride);
                }
            }
        }

        private void VariablePreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            // Forwards the preference change with its original args, with this handler as sender.
            OnPreferencesChanged(e);
        }

        #endregion

        #region IVeryFastSerializable Members

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        public short ObjectTypeId { get { return 10245; } }

        /// <summary>
        /// The content order is preferences, system overrides, then user overrides, and must match
        /// FastWriteContent; reading stops at the first part that fails.
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            bool success = false;

            IVeryFastSerializable fastVarPreferences =
                _variablePreferences as IVeryFastSerializable;
            CheckParameter.ForNull(fastVarPreferences, null);

            // Each part is read into the existing objects through their own FastRead, so the
            // property setters, their events and UpdateVariables are not run.
            if (fastVarPreferences != null)
            {
                success = fastVarPreferences.FastRead(reader, log, o);

                if (success)
                {
                    success = _systemOverrides.FastRead(reader, log, o);
                }
                if (success)
                {
                    success = _userOverrides.FastRead(reader, log, o);
                }
            }

            return success;
        }
        private void FastWriteContent(BinaryWriter writer, object o)
        {
            IVeryFastSerializable fastVarPreferences =
                _variablePreferences as IVeryFastSerializable;
            CheckParameter.ForNull(fastVarPreferences, null);

            if (fastVarPreferences != null)
            {
                fastVarPreferences.FastWrite(writer, o);

                _systemOverrides.FastWrite(writer, o);
                _userOverrides.FastWrite(writer, o);
            }
        }

        /// <summary>
        /// Gets the version of the object that is currently serialized.
        /// </summary>
        public byte Version { get { return ObjectVersion; } }

        /// <summary>
        /// Calls <see cref="IVeryFastSerializable.PreRead"/>.
        /// </summary>
        /// <param name="reader">The reader to use.</param>
        /// <param name="log">The log to use.</param>
        /// <param name="o">An object that is passed on from the top-level method call. May contain meta data.
        /// Use with care. May be null.</param>
        /// <returns>True on success, false on error.</returns>
        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            IVersionable verReader =
                new FastSerializationReadHelper2(ObjectTypeId,
                    Version, reader, log, this);

            byte curVer;
            int contentSize;
            // PreRead checks the stored header against ObjectTypeId and Version and reports the
            // stored version and content size; the content is read only when it succeeds.
            bool success = verReader.PreRead(out curVer, out contentSize);

            if (success)
            {
                success = FastReadContent(reader, log, o);

                // PostRead runs once the content has been attempted, whether or not
                // FastReadContent succeeded.
                verReader.PostRead();
            }

            return success;
        }

        /// <summary>
        /// Calls <see cref="IVeryFastSerializable.PreWrite"/>.
        /// </summary>
        /// <param name="writer">The writer to use.</param>
        /// <param name="o">An object that is passed on from the top-level method call.
        /// Use with care. May be null.</param>
        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            IFastSerializationWriteHelper verWriter =
                new FastSerializationWriteHelper2(ObjectTypeId,
                    Version, writer);
            // The content must be written between PreWrite and PostWrite, which frame it with the
            // header checked on read.
            verWriter.PreWrite();

            FastWriteContent(writer, o);

            verWriter.PostWrite();
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// All four collection handlers do the same thing: pass the collection's event args on as
        /// OverridesChanged, then re-resolve every cached wrapper.
        /// </summary>
        private void SystemOverridesOverrideRemoved(object sender, VariableOverrideEventArgs e)
        {
            OnOverridesChanged(e);
            UpdateVariables();
        }

        private void SystemOverridesOverrideAdded(object sender, VariableOverrideEventArgs e)
        {
            OnOverridesChanged(e);
            UpdateVariables();
        }

        private void UserOverridesOverrideRemoved(object sender, VariableOverrideEventArgs e)
        {
            OnOverridesChanged(e);
            UpdateVariables();
        }

        private void UserOverridesOverrideAdded(object sender, VariableOverrideEventArgs e)
        {
            OnOverridesChanged(e);
            UpdateVariables();
        }
        #endregion

        #region IDispose methods

        /// <summary>
        /// Releases the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // SuppressFinalize follows the standard dispose pattern; cleanup has already run
            // through Dispose(true).
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Deriving classes MUST override this method.  The deriving class MUST implement 
        /// its Dispose methods and then call the base class's Dispose method.
        /// </summary>
        /// <param name="isDisposing">should be true when called from Dispose method.</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls after the first do nothing.
            if (_alreadyDisposed) return;

            // Managed cleanup runs only for an explicit Dispose; with isDisposing false only the
            // flag is set.
            if (isDisposing)
            {
                lock (_variables)
                {
                    // Each wrapper is detached from this handler before it is disposed, under the
                    // same lock as other list access.
                    foreach (VariableWithOverride item in _variables)
                    {
                        item.VariableChanged -= VariableWithOverrideVariableChanged;
                        item.Dispose();
                    }
                }

                if (_variablePreferences != null)
                {
                    _variablePreferences.PreferenceChanged -= VariablePreferencesPreferenceChanged;
                }
                if (_systemOverrides != null)
                {
                    _systemOverrides.OverrideAdded -= SystemOverridesOverrideAdded;
                    _systemOverrides.OverrideRemoved -= SystemOverridesOverrideRemoved;
                }
                if (_userOverrides != null)
                {
                    _userOverrides.OverrideAdded -= UserOverridesOverrideAdded;
                    _userOverrides.OverrideRemoved -= UserOverridesOverrideRemoved;
                }

            }
            // The flag is set on both paths, so later calls return at once.
            _alreadyDisposed = true;
        }
        #endregion
    }
}
