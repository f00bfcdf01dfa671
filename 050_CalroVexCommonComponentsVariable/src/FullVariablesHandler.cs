/*
 * Keeps a per-handler cache of VariableWithOverride wrappers around variables held by the
 * VariablesManager singleton, and attaches to each wrapper the matching entry from two override
 * layers, system and user, next to a shared preference set. Lookups try the cache first, then the
 * manager, and a new wrapper gets its overrides attached before it is cached. Whenever either
 * override collection is replaced or gains or loses an entry, UpdateVariables re-attaches
 * overrides on every cached wrapper under the list lock. Changes made through a wrapper flow the
 * other way, via ReplaceOverride, into the matching collection. User overrides and preferences
 * persist to per-user binary files, user-defined variables persist to a caller-named file, and the
 * handler as a whole serializes through the fast-serialization interfaces.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Converters;
using static CalroVex.Utils.MainApp;
using MsgLog = CalroVex.Utils.MainAppNotify;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.General.EAVDataFormat;


namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Raises PreferencesChanged and OverridesChanged for its consumers, and must be disposed so
    /// that its subscriptions on the cached wrappers, the preferences and both override collections
    /// are removed.
    /// </summary>
    public class FullVariablesHandler : IWritable, ILegacyFormatReadable, IVersionable,
        IVariablesHandler, IVariablesHandlerEvents, IVariablesHandlerType, IDisposable
    {
        /// <summary>
        /// Each name is appended directly to App.Prefs.UserPath, which is why each starts with a
        /// backslash. When App.AppType is FastTrack, the FastTrack user settings name is used for
        /// both loading and saving user overrides.
        /// </summary>
        private const string UserOverridesFileName = @"\Settings\UserSettings.tvar";
        private const string FastTrackUserOverridesFileName = @"\Settings\FastTrackUserSettings.tvar";
        private const string VariablePreferencesFileName = @"\Settings\VariableSettings.tvar";

        // WeightUnitsG and WeightUnitsPercent  are used to link WeightUnitsG and WeightUnitsPercent, so the setting applies to both.
        // The Unit setting that is used depends on the current calibration.
        private static readonly Guid WeightUnitsG = new Guid(" 220EEC45-BB5B-44EE-9163-C828629F8663");
        private static readonly Guid WeightUnitsPercent = new Guid(" {686FFE5B-7D62-49CF-9E78-F42FD1A41251}");
        /// <summary>
        /// Holds a single pair. The lookup in GetRelatedUnitTypeId only goes from UnitTypeId to
        /// RelatedUnitTypeId, so asking with the percent id returns Guid.Empty.
        /// </summary>
        private static readonly GuidPair[] RelatedUnitTypes = {new GuidPair
                                                      {
                                                          UnitTypeId = WeightUnitsG,
                                                          RelatedUnitTypeId = WeightUnitsPercent
                                                      }
        };

        /// <summary>
        /// Replaced only through the VariablePreferences setter or in place by the load methods;
        /// its PreferenceChanged event is forwarded as this handler's PreferencesChanged.
        /// </summary>
        private IVariablePreferences _variablePreferences;
        /// <summary>
        /// The system layer. Nothing in this handler loads or saves it from a file; it is set by
        /// the constructors and read or written during fast serialization.
        /// </summary>
        private VariableOverrideCollection _systemOverrides;
        private VariableOverrideCollection _userOverrides;
        /// <summary>
        /// Wrappers handed out by GetVariable, FindVariable and MakeVariable. Every access locks
        /// the list itself: AddVariable, FindVariableWithOverride, UpdateVariables and Dispose all
        /// take that lock.
        /// </summary>
        private readonly List<VariableWithOverride> _variables = new List<VariableWithOverride>();
        private bool _alreadyDisposed = false;
        private const int ObjectVersion = 1;

        /// <summary>
        /// Sets preferences first, then system, then user overrides. When the system setter calls
        /// UpdateVariables, _userOverrides is still null and the cache is empty, so nothing is
        /// attached yet.
        /// </summary>
        public FullVariablesHandler()
        {
            VariablePreferences = VariablesManager.Instance.CreateDefaultPreferences();
            SystemOverrides = new VariableOverrideCollection();
            UserOverrides = new VariableOverrideCollection();
        }

        /// <summary>
        /// Shares the source's preference object and both override collections by reference rather
        /// than copying them, so changes through either handler are seen by both. The wrapper cache
        /// is not copied and starts empty.
        /// </summary>
        public FullVariablesHandler(FullVariablesHandler source)
        {
            CheckParameter.ForNull(source, "The FullVariablesHandler source cannot be null.");

            VariablePreferences = source._variablePreferences;
            SystemOverrides = source._systemOverrides;
            UserOverrides = source._userOverrides;
        }

        public IVariablePreferences VariablePreferences
        {
            get
            {
                return _variablePreferences;
            }

            // Detaches from the old preference object before swapping it. PreferencesChanged is
            // raised before the new object is subscribed, so a listener that changes a preference
            // inside that handler is not reported back through this handler.
            set
            {
                if (_variablePreferences != null)
                {
                    _variablePreferences.PreferenceChanged -= VariablePreferencesPreferenceChanged;
                }

                if (value != null)
                {
                    _variablePreferences = value;
                    OnPreferencesChanged(new VariablePreferenceEventArgs());

                    _variablePreferences.PreferenceChanged += VariablePreferencesPreferenceChanged;
                }
            }
        }

        public VariableOverrideCollection SystemOverrides
        {
            get
            {
                return _systemOverrides;
            }

            // Rejects null. It unsubscribes from the old collection, stores the new one, announces
            // the swap, refreshes every cached wrapper, and only then subscribes, so that the
            // refresh itself cannot re-enter the event handlers.
            set
            {
                CheckParameter.ForNull(value, "The system overrides cannot be null.");

                if (_systemOverrides != null)
                {
                    _systemOverrides.OverrideAdded -= SystemOverridesOverrideAdded;
                    _systemOverrides.OverrideRemoved -= SystemOverridesOverrideRemoved;
                }

                _systemOverrides = value;
                // Guid.Empty as the id marks a change to the whole system layer rather than to one
                // variable.
                OnOverridesChanged(new VariableOverrideEventArgs(VariableOverrideType.System, Guid.Empty));

                UpdateVariables();

                _systemOverrides.OverrideAdded += SystemOverridesOverrideAdded;
                _systemOverrides.OverrideRemoved += SystemOverridesOverrideRemoved;
            }
        }

        public VariableOverrideCollection UserOverrides
        {
            get
            {
                return _userOverrides;
            }

            // Follows the same steps as the system setter, but for the user layer, announcing
            // VariableOverrideType.User with Guid.Empty.
            set
            {
                CheckParameter.ForNull(value, "The user overrides cannot be null.");

                if (_userOverrides != null)
                {
                    _userOverrides.OverrideAdded -= UserOverridesOverrideAdded;
                    _userOverrides.OverrideRemoved -= UserOverridesOverrideRemoved;
                }

                _userOverrides = value;
                OnOverridesChanged(new VariableOverrideEventArgs(VariableOverrideType.User, Guid.Empty));

                UpdateVariables();

                _userOverrides.OverrideAdded += UserOverridesOverrideAdded;
                _userOverrides.OverrideRemoved += UserOverridesOverrideRemoved;
            }
        }

        /// <summary>
        /// Maps a layer to its collection. Any value whose numeric form falls outside the
        /// System..User range is rejected by CheckParameter, so the Local layer cannot reach a
        /// collection through here.
        /// </summary>
        protected VariableOverrideCollection GetOverrides(VariableOverrideType overrideType)
        {
            CheckParameter.ForOutOfRange((int)overrideType, (int)VariableOverrideType.System, (int)VariableOverrideType.User,
                "The override type is invalid.");

            return overrideType == VariableOverrideType.System ? SystemOverrides : UserOverrides;
        }

        /// <summary>
        /// Exposes this instance through the handler interface. The setter always throws, because a
        /// handler cannot be replaced from inside itself.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return this;
            }

            set
            {
                throw new InvalidOperationException("Cannot set the VariablesHandler in VariablesHandler.");
            }
        }

        #region IVariablesHandlerEvents Members

        public event EventHandler<VariablePreferenceEventArgs> PreferencesChanged;

        private void OnPreferencesChanged(VariablePreferenceEventArgs args)
        {
            // Copies the delegate into a local first so that a subscriber removed between the null
            // check and the call cannot leave a null invoke.
            EventHandler<VariablePreferenceEventArgs> eh = PreferencesChanged;
            if (eh != null)
            {
                eh(this, args);
            }
        }

        public event EventHandler<VariableOverrideEventArgs> OverridesChanged;

        private void OnOverridesChanged(VariableOverrideEventArgs args)
        {
            EventHandler<VariableOverrideEventArgs> eh = OverridesChanged;
            if (eh != null)
            {
                eh(this, args);
            }
        }

        #endregion IVariablesHandlerEvents Members

        #region IVariablesHandler Members

        /// <summary>
        /// The cached wrapper wins. Otherwise the manager is asked and the result is wrapped and
        /// cached, so a second call for the same id returns the same wrapper. An id the manager
        /// does not know yields null.
        /// </summary>
        public IVariableDisplay GetVariable(Guid id)
        {
            VariableWithOverride result = FindVariableWithOverride(id);
            if (result != null)
            {
                return result;
            }

            Variable variable = VariablesManager.Instance.FindVariable(id);
            return variable != null ? MakeVariableWithOverride(variable) : null;
        }

        /// <summary>
        /// Tries the exact-name matches first and takes the first one whose unit type accepts the
        /// unit. The prefix search runs only when there is no exact-name match at all. For example,
        /// if "Temp" matches exactly but none of the matches accepts the unit, no prefix search is
        /// made and a new variable is created instead.
        /// </summary>
        public IVariableDisplay FindVariable(string name, string unit)
        {            
            bool weFoundAMatch = false;
            Variable foundVariable = null;
            VariableCollection variableCollection = VariablesManager.Instance.FindVariableExactMatchingName(name, true);

            if (variableCollection.Count > 0)
            {
                //Lets see if any of these match the units.
                foreach (Variable variable in variableCollection)
                {
                    ValueSettings resultMatchingUnits;
                    if (variable.UnitType.MatchingUnits(unit, out resultMatchingUnits))
                    {
                        foundVariable = variable;
                        weFoundAMatch = true;
                        break;
                    }
                }
            }
            else
            {
                // Single-character names skip the prefix search, so a one-letter name with no
                // exact match always creates a new variable.
                if (name.Length > 1)
                {
                    variableCollection = VariablesManager.Instance.FindVariableAnyNameStartsWith(name, true);
                    if (variableCollection.Count > 0)
                    {
                        //Lets see if any of these match the units.
                        foreach (Variable variable in variableCollection)
                        {
                            ValueSettings resultMatchingUnits;
                            if (variable.UnitType.MatchingUnits(unit, out resultMatchingUnits))
                            {
                                foundVariable = variable;
                                weFoundAMatch = true;
                                break;
                            }
                        }
                    }
                }
            }

            // When no match is found, MakeVariable registers a brand-new variable and unit type
            // with the manager. A repeated miss therefore adds another variable each time.
            return !weFoundAMatch ? MakeVariable(name, unit) : MakeVariableWithOverride(foundVariable);
        }

        /// <summary>
        /// The manager's result is cast with as, so a result that is not a Variable is treated the
        /// same as not found and returns null.
        /// </summary>
        public IVariableDisplay FindVariableWithTypeId(string typeId)
        {
            Variable variable = VariablesManager.Instance.FindVariableWithTypeId(typeId) as Variable;
            return variable != null ? MakeVariableWithOverride(variable) : null;
        }

        /// <summary>
        /// The wrapper is cached without any override being attached to it. It only receives
        /// overrides on the next UpdateVariables, which runs when an override collection is set or
        /// changes.
        /// </summary>
        public IVariableDisplay MakeVariable(string name, string unit)
        {
            VariableWithOverride variableWithOverride = new VariableWithOverride(CreateNewVariable(name, unit));
            AddVariable(variableWithOverride);
            return variableWithOverride;
        }

        /// <summary>
        /// Copies each default value into the existing preference object through its indexer rather
        /// than replacing the object, so the PreferenceChanged subscription stays in place. Keys
        /// that are absent from the defaults keep their current values.
        /// </summary>
        public void ResetPreferencesToDefault()
        {
            IVariablePreferences variablePreferences = VariablesManager.Instance.CreateDefaultPreferences();
            ICollection<int> keys = variablePreferences.Keys;
            foreach (int keyName in keys)
            {
                _variablePreferences[keyName] = variablePreferences[keyName];
            }
        }

        public IVariablePreferences GetDefaultPreferences()
        {
            return VariablesManager.Instance.CreateDefaultPreferences();
        }

        /// <summary>
        /// whatToLoad is a flag set, and each selected part loads independently in the order user
        /// overrides, system overrides, preferences.
        /// </summary>
        public void LoadSettings(VariablesHandlerSettingsType whatToLoad, IPreferences userPreferences)
        {
            if ((whatToLoad & VariablesHandlerSettingsType.UserOverrides) != 0)
            {
                LoadUserOverrideSettings();
            }

            if ((whatToLoad & VariablesHandlerSettingsType.SystemOverrides) != 0)
            {
                LoadSystemOverrideSettings();
            }
            if ((whatToLoad & VariablesHandlerSettingsType.VariablePreferences) != 0)
            {
                LoadVariablePreferenceSettings();
            }
        }

        void LoadDefaultUserOverrides()
        {
            // Keeps only converters that are Converter instances and have both UsePrecisionSetter
            // and ShowToUser set. Each such converter contributes a precision and output-style
            // override for its unit type.
            var converterToUse = ConverterManager.Instance.ListConverters().Select(c => (new { c = c, conv = c as Converter })).
                                    Where(c => c.conv != null && c.conv.UsePrecisionSetter && c.conv.ShowToUser).Select(c => c.conv);

            foreach (var converter in converterToUse)
            {
                // The converter's own unit gets its default output style. The related unit always
                // gets Scientific, whatever that default is.
                AddUnitOverride(converter.UnitType.Id.ToString(), converter.PrecisionDefault, (int)converter.OutputStyleDefault);
                Guid id = GetRelatedUnitTypeId(converter.UnitType.Id);
                if (id != Guid.Empty)
                {
                    AddUnitOverride(id.ToString(), converter.PrecisionDefault, (int)DoubleFormatter.DoubleFormat.Scientific);
                }
            }
        }

        /// <summary>
        /// Builds one override keyed by the unit type id, holding two settings, each added with a
        /// fresh VariablePreferences. It is added with AllowDuplicateIds.No into the user layer.
        /// </summary>
        void AddUnitOverride(string guidString, int precisionValue, int outPutValue)
        {
            var variableOverride = new VariableOverride(UnitType.LoadGuid(guidString));
            variableOverride.AddSetting(OverrideSetting.Precision, new VariablePreferences(), precisionValue);
            variableOverride.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), outPutValue);
            _userOverrides.AddOverride(variableOverride, AllowDuplicateIds.No);
        }

        /// <summary>
        /// When the file is absent, non-FastTrack apps fall back to converter defaults and
        /// FastTrack apps start with no user overrides. When the file is present, entries are added
        /// into the existing user collection, followed by mirroring for related unit types.
        /// </summary>
        void LoadUserOverrideSettings()
        {
            string overrideFileName;

            if(App.AppType == AppType.FastTrack)
            {
               overrideFileName = App.Prefs.UserPath + FastTrackUserOverridesFileName;
            }
            else
            {
               overrideFileName = App.Prefs.UserPath + UserOverridesFileName;
            }

            if (!File.Exists(overrideFileName))
            {
                if (!(App.AppType == AppType.FastTrack))
                    LoadDefaultUserOverrides();
            }
            else
            {
                VariableOverrideCollection overrideCollection = _userOverrides;

                try
                {
                    using (FileStream fileStream = new FileStream(overrideFileName, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(fileStream))
                        {
                            // Layout, matching SaveUserOverrideSettings: an Int32 override count,
                            // then for each override its id as a length-prefixed string, an Int32
                            // setting count, and per setting the OverrideSetting name and the
                            // value as strings.
                            int numOfOverrides = reader.ReadInt32();
                            for (int i = 0; i < numOfOverrides; ++i)
                            {
                                string guid = reader.ReadString();
                                VariableOverride variableOverride = new VariableOverride(new Guid(guid));

                                int numOfSettings = reader.ReadInt32();
                                for (int j = 0; j < numOfSettings; ++j)
                                {
                                    // Enum.Parse needs a member name of OverrideSetting, and
                                    // Int32.Parse needs a decimal integer string. Anything else
                                    // throws, as does a truncated file or a malformed id, and ends
                                    // in the catch below.
                                    OverrideSetting VariableSetting = (OverrideSetting)Enum.Parse(typeof(OverrideSetting), reader.ReadString());
                                    int OverrideValue = Int32.Parse(reader.ReadString());
                                    variableOverride.AddSetting(VariableSetting, new VariablePreferences(), OverrideValue);
                                }

                                overrideCollection.AddOverride(variableOverride, AllowDuplicateIds.No);
                            }
                        }

                        // For example, if the file holds an override for WeightUnitsG but none for
                        // WeightUnitsPercent, a copy of the WeightUnitsG override is added under
                        // the percent id. An existing percent override is never replaced.
                        foreach (GuidPair guidPair in RelatedUnitTypes)
                        {
                            //We better have a default setting for the Unit type.
                            if (overrideCollection.Find(guidPair.RelatedUnitTypeId) == null)
                            {
                                VariableOverride relUnitType = overrideCollection.Find(guidPair.UnitTypeId);
                                if (relUnitType != null)
                                {
                                    VariableOverride mirroredVar = new VariableOverride(relUnitType) { VariableId = guidPair.RelatedUnitTypeId };
                                    overrideCollection.AddOverride(mirroredVar, AllowDuplicateIds.No);
                                }
                            }
                        }
                    }

                    _userOverrides = overrideCollection;
                }
                catch (Exception)
                {
                    // The exception is swallowed. Two warnings are logged, the first naming the
                    // file, and loading continues with whatever the collection then holds.
                    MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14022,
                        string.Format(Properties.Resources.FailedLoadVariableSettings, overrideFileName));

                    MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14023,
                        Properties.Resources.DefaultVariableSettingsLoaded);
                }
            }
        }

        void LoadSystemOverrideSettings()
        {
            //Currently we do not set any system overrides.
        }

        /// <summary>
        /// A missing file leaves the current preferences untouched. Otherwise each key/value string
        /// pair from the file is written into the existing preference object.
        /// </summary>
        void LoadVariablePreferenceSettings()
        {
            string preferencesFileName = App.Prefs.UserPath + VariablePreferencesFileName;
            
            if (!File.Exists(preferencesFileName))
                return;
            
            IVariablePreferences variablePreferencesCollection = _variablePreferences;

            try
            {
                using (FileStream fileStream = new FileStream(preferencesFileName, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(fileStream))
                    {

                        // Collects the lower-cased name of every key read. FixMissingPreferences
                        // receives this list alongside the preferences to fill in values that the
                        // file lacked.
                        List<string> addedHash = new List<string>(); 
                        int numOfPreferences = reader.ReadInt32();

                        for (int i = 0; i < numOfPreferences; ++i)
                        {
                            string keyName = reader.ReadString();
                            string keyValue = reader.ReadString();

                            variablePreferencesCollection[keyName] = keyValue;
                            addedHash.Add(keyName.ToLower());
                        }

                        //if we have saved preferences from a new unit, but not the values for a converter we did save
                        //make sure we write the values - could be a sign of an update, for old settings
                        ConverterManager.Instance.FixMissingPreferences(variablePreferencesCollection, addedHash);
                    }
                }

                _variablePreferences = variablePreferencesCollection;
            }
            catch (Exception)
            {
                MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14022,
                    string.Format(Properties.Resources.FailedLoadVariableSettings, preferencesFileName));

                MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14023,
                    Properties.Resources.DefaultVariableSettingsLoaded);
            }
        }

        /// <summary>
        /// Rejects a null or empty name, but a file that does not exist is silently ignored. The
        /// file is deserialized into a fresh collection, which is added to the manager only after a
        /// complete, successful read.
        /// </summary>
        public void LoadUserDefinedVariables(string fileName)
        {
            CheckParameter.ForNullOrEmpty(fileName, null);
            try
            {
                if (File.Exists(fileName))
                {
                    VariableCollection variableCollection = new VariableCollection();
                    using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        FastSerializationLog log = new FastSerializationLog();
                        FastBinaryFormatter serializationTool = new FastBinaryFormatter();

                        // A false result from FastDeserialize becomes a TriosFileException with
                        // code 14010, carrying the serialization log inside a
                        // FastSerializationException.
                        if (serializationTool.FastDeserialize(stream, variableCollection, log, null) == false)
                        {
                            throw new CommonComponents.General.TriosFileException(VariablesResources.UserVariablesContentInvalid, 14010, fileName,
                                new CommonComponents.General.FastSerializationException(log));
                        }
                    }

                    VariablesManager.Instance.AddVariables(variableCollection);
                }
            }
            catch (CalroVex.CommonComponents.General.TriosGeneralException)
            {
                // TriosGeneralException, including the one built above if it derives from it, is
                // rethrown unchanged instead of being wrapped again below.
                throw;
            }
            catch (Exception ex)
            {
                // A recognised file or stream failure is turned into its own exception with base
                // code 14000. Anything else is wrapped in a TriosGeneralException whose message
                // includes the original message.
                var fileEx = CalroVex.CommonComponents.General.ExceptionHelper.IsKnownFileOrStreamException(ex, fileName, VariablesResources.UserVariablesLoadFailed, 14000);
                if (fileEx != null)
                    throw fileEx;

                throw new CalroVex.CommonComponents.General.TriosGeneralException(string.Format(VariablesResources.UserVariablesLoadFailed, ex.Message), 14000, ex);
            }
        }


        /// <summary>
        /// Performs a linear scan of RelatedUnitTypes and returns Guid.Empty when the id is not a
        /// UnitTypeId there.
        /// </summary>
        public Guid GetRelatedUnitTypeId(Guid unitTypeId)
        {
            Guid retVal = Guid.Empty;
            foreach (GuidPair relatedUnit in RelatedUnitTypes)
            {
                if (unitTypeId == relatedUnit.UnitTypeId)
                {
                    retVal = relatedUnit.RelatedUnitTypeId;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Uses the same flag handling as LoadSettings. Each selected part is written
        /// independently, and failures are logged rather than thrown.
        /// </summary>
        public void SaveSettings(VariablesHandlerSettingsType whatToSave, IPreferences userPreferences)
        {
            if ((whatToSave & VariablesHandlerSettingsType.UserOverrides) != 0)
            {
                SaveUserOverrideSettings();
            }

            if ((whatToSave & VariablesHandlerSettingsType.SystemOverrides) != 0)
            {
                SaveSystemOverrideSettings();
            }

            if ((whatToSave & VariablesHandlerSettingsType.VariablePreferences) != 0)
            {
                SaveVariablePreferenceSettings();
            }
        }
        
        /// <summary>
        /// Writes the same layout that LoadUserOverrideSettings reads, choosing the file name by
        /// app type in the same way, so a saved file reloads into the same overrides.
        /// </summary>
        void SaveUserOverrideSettings()
        {
            string overrideFileName;

            if(App.AppType == AppType.FastTrack)
                overrideFileName = App.Prefs.UserPath + FastTrackUserOverridesFileName;
            else
                overrideFileName = App.Prefs.UserPath + UserOverridesFileName;

            try
            {
                // File.Create truncates an existing file. If writing fails part-way, the file may
                // be left incomplete, and only a warning with code 14020 is logged.
                using (FileStream fileStream = File.Create(overrideFileName))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(_userOverrides.Count);
                        foreach (VariableOverride varOverride in _userOverrides)
                        {
                            writer.Write(varOverride.VariableId.ToString());
                            List<VariableSettingOverride> settingsList = varOverride.ListSettings();
                            writer.Write(settingsList.Count);

                            foreach (VariableSettingOverride settingOverride in settingsList)
                            {
                                writer.Write(settingOverride.VariableSetting.ToString());
                                writer.Write(settingOverride.OverrideValue.ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14020,
                    string.Format(Properties.Resources.FailedSaveVariableSettings, overrideFileName));
            }
        }
        void SaveSystemOverrideSettings()
        {
            //Currently we do not save any system overrides.
        }
        /// <summary>
        /// Writes an Int32 count followed by key name and selected value string pairs, which is the
        /// layout LoadVariablePreferenceSettings reads back.
        /// </summary>
        void SaveVariablePreferenceSettings()
        {
            string preferencesFileName = App.Prefs.UserPath + VariablePreferencesFileName;

            try
            {
                using (FileStream fileStream = File.Create(preferencesFileName))
                {
                    using (BinaryWriter writer = new BinaryWriter(fileStream))
                    {
                        writer.Write(_variablePreferences.Preferences.Count);
                        foreach (VariablePreference preference in _variablePreferences.Preferences)
                        {
                            writer.Write(preference.PreferenceKeyName);
                            writer.Write(preference.SelectedValue);
                        }
                    }
                }
            }
            catch (Exception)
            {
                MsgLog.NotifyNoDialog(NotificationLevel.Warning, 14020,
                    string.Format(Properties.Resources.FailedSaveVariableSettings, preferencesFileName));
            }
        }

        /// <summary>
        /// Opens the file with FileMode.Create before collecting anything, so an existing file is
        /// truncated even if serialization later fails. The serialized collection keeps only global
        /// user-defined variables that are not results-file variables.
        /// </summary>
        public bool SaveUserDefinedVariables(string fileName, out string errorMessage)
        {
            try
            {
                using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    //Get all user defined and then remove the ones that aren't allowed to be saved
                    VariableCollection variableCollection = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
                    List<Variable> allUserDefinedVars = new List<Variable>();

                    foreach (Variable userDefinedVariable in variableCollection)
                    {
                        UserDefinedVariable udVar = userDefinedVariable as UserDefinedVariable;
                        if (udVar != null)
                        {
                            // For example, a global variable marked as a results-file variable is
                            // removed, and a non-global one is removed whatever its flag. A
                            // user-defined variable that is not a UserDefinedVariable is removed
                            // too.
                            if (udVar.IsGlobal == false || udVar.ResultsFileVariable)
                                allUserDefinedVars.Add(userDefinedVariable);
                        }
                        else
                        {
                            //This handles user defined variables that might not inherit from UserDefinedVariable ,but some day might.
                            allUserDefinedVars.Add(userDefinedVariable);
                        }
                    }

                    //All global, will remain in the collection.
                    foreach (var udvariable in allUserDefinedVars)
                    {                        
                        variableCollection.Remove(udvariable);
                    }                        

                    FastBinaryFormatter serializationTool = new FastBinaryFormatter();
                    serializationTool.FastSerialize(stream, variableCollection, null);

                    errorMessage = string.Empty;
                    return true;
                }
            }
            catch (Exception ex)
            {

                // Known file and stream failures are logged with code 14000 plus the helper's code
                // and reported through the false return, with errorMessage filled in by the
                // helper.
                ushort triosErrorCode;
                if (CalroVex.CommonComponents.General.ExceptionHelper.IsKnownFileException(ex, out errorMessage, out triosErrorCode))
                {
                    MsgLog.NotifyNoDialog(NotificationLevel.ErrorInvalidate, (ushort)(14000 + triosErrorCode), errorMessage, ex);
                    return false;
                }
                if (CalroVex.CommonComponents.General.ExceptionHelper.IsKnownStreamException(ex, out errorMessage, out triosErrorCode))
                {
                    MsgLog.NotifyNoDialog(NotificationLevel.ErrorInvalidate, (ushort)(14000 + triosErrorCode), errorMessage, ex);
                    return false;
                }

                errorMessage = ex.Message;
                MsgLog.NotifyNoDialog(NotificationLevel.ErrorInvalidate, 14000, errorMessage, ex);
                // Any other failure is logged with its message and then rethrown, so callers must
                // handle exceptions as well as a false result.
                throw;
            }
        }

        #endregion IVariablesHandler Members

        /// <summary>
        /// The list lock covers only the insertion. Every wrapper added here is unsubscribed and
        /// disposed by Dispose.
        /// </summary>
        private void AddVariable(VariableWithOverride variableWithOverride)
        {
            lock (_variables)
            {
                _variables.Add(variableWithOverride);
            }
            // The subscription is made outside the lock. The handler only acts on events whose
            // OverrideChanged is set, for the system and user layers this handler keeps.
            variableWithOverride.VariableChanged += VariableWithOverrideVariableChanged;
        }

        /// <summary>
        /// Only system and user override changes are pushed back into the collections; local-layer
        /// changes stay on the wrapper.
        /// </summary>
        private void VariableWithOverrideVariableChanged(object sender, VariableEventArgs e)
        {
            if (e.OverrideChanged && e.OverrideType != VariableOverrideType.Local)
            {
                ReplaceOverride(e.OverrideType, e.VariableId);
            }
        }

        /// <summary>
        /// Makes the collection agree with the wrapper. The collection's entry for the id is
        /// removed when it differs from the wrapper's current override, and the wrapper's override,
        /// if any, is added. If the collection raises its added or removed events, the handlers
        /// below re-run UpdateVariables.
        /// </summary>
        private void ReplaceOverride(VariableOverrideType overrideType, Guid id)
        {
            VariableOverrideCollection overrides = GetOverrides(overrideType);
            VariableOverride foundOverride = overrides.Find(id);

            VariableWithOverride variableWithOverride = FindVariableWithOverride(id);
            VariableOverride newOveride = variableWithOverride.GetOverride(overrideType);

            // Reference comparison. When the collection already holds the very same object, it is
            // not removed, and AddOverride is still called with AllowDuplicateIds.No.
            if (foundOverride != null && foundOverride != newOveride)
            {
                overrides.RemoveOverride(foundOverride);
            }

            if (newOveride != null)
            {
                overrides.AddOverride(newOveride, AllowDuplicateIds.No);
            }
        }

        /// <summary>
        /// Reuses a cached wrapper when there is one. Otherwise it wraps the variable, attaches
        /// both layers by variable id, then re-attaches the user layer with the unit-type lookup,
        /// and caches the result.
        /// </summary>
        private IVariableDisplay MakeVariableWithOverride(Variable variable)
        {
            CheckParameter.ForNull(variable, "The variable cannot be null.");

            // A wrapper already cached for this id is reused rather than added again.
            VariableWithOverride variableWithOverride = FindVariableWithOverride(variable.Id);
            if (variableWithOverride != null)
            {
                return variableWithOverride;
            }

            variableWithOverride = new VariableWithOverride(variable);

            // The system layer here is matched by variable id only, while the user layer is
            // resolved again below with unit-type precedence.
            AttachOverride(VariableOverrideType.System, _systemOverrides, variable.Id, variableWithOverride);
            AttachOverride(VariableOverrideType.User, _userOverrides, variable.Id, variableWithOverride);

            if (variable.UnitType != null)
            {
                // As in UpdateVariables, a unit-type override comes first and the variable's own
                // override is kept when the unit type has none.
                AttachOverride(VariableOverrideType.User, _userOverrides, variable.Id, variable.UnitType.Id, variableWithOverride);
            }

            AddVariable(variableWithOverride);
            return variableWithOverride;
        }

        /// <summary>
        /// Returns the first cached wrapper with that id, or null.
        /// </summary>
        private VariableWithOverride FindVariableWithOverride(Guid id)
        {
            lock (_variables)
            {
                return _variables.Find(v => v.Id == id);
            }
        }

        /// <summary>
        /// Registers the new variable with the manager under an English text entry before it has a
        /// unit type, then attaches an existing matching unit type or registers a new one built
        /// from the unit string.
        /// </summary>
        private Variable CreateNewVariable(string name, string unit)
        {
            Variable variable = new Variable();
            variable.VariableText.Add("en", new VariableText(name));
            VariablesManager.Instance.AddVariable(variable);

            // When several unit types accept the unit string, the first one enumerated is used.
            UnitTypeCollection unitTypeCollection = VariablesManager.Instance.FindMatchingUnits(unit);

            if (unitTypeCollection.Count > 0)
            {
                //Attach unit. Which one doesn't really matter since they all match.
                foreach (UnitType unitType in unitTypeCollection)
                {
                    variable.UnitType = unitType;
                    break;
                }
            }
            else
            {
                // The new unit type has only an English unit entry for the given string. It is
                // registered with the manager, so later lookups for that unit find it.
                UnitType newUnitType = new UnitType();
                newUnitType.AddUnits(new Unit("en", unit, null));
                VariablesManager.Instance.AddUnitType(newUnitType);

                variable.UnitType = newUnitType;
            }
            return variable;
        }

        /// <summary>
        /// Sets the layer to the override with the variable's id, or to null when there is none, so
        /// a stale override is cleared. A null collection leaves the wrapper unchanged.
        /// </summary>
        private static void AttachOverride(VariableOverrideType type, VariableOverrideCollection overrides, Guid id, VariableWithOverride variableWithOverride)
        {
            if (overrides != null)
            {
                VariableOverride varOverride = overrides.Find(id);
                variableWithOverride.SetOverride(type, varOverride);
            }
        }

        /// <summary>
        /// Gives a unit-type override precedence over one for the variable id. For example, with
        /// overrides stored under both ids, the unit-type one is attached; with only the variable's
        /// one, that is attached; with neither, or a null collection, the layer is cleared or left
        /// as is respectively. Guid.Empty skips the unit-type lookup.
        /// </summary>
        private static void AttachOverride(VariableOverrideType type, VariableOverrideCollection overrides, Guid id, Guid unitTypeId,
            VariableWithOverride variableWithOverride)
        {
            if (overrides != null)
            {
                bool foundAndContinue = false;
                VariableOverride varOverride = null;
                if (unitTypeId != Guid.Empty)
                {
                    varOverride = overrides.Find(unitTypeId);
                }
                if (varOverride != null)
                {
                    variableWithOverride.SetOverride(type, varOverride);
                    foundAndContinue = true;
                }
                else
                {
                    varOverride = overrides.Find(id);
                    if (varOverride != null)
                    {
                        variableWithOverride.SetOverride(type, varOverride);
                        foundAndContinue = true;
                    }
                }
                if (!foundAndContinue) variableWithOverride.SetOverride(type, null);
            }
        }

        /// <summary>
        /// Recomputes both layers for every cached wrapper while holding the list lock. A wrapper
        /// whose Variable is not a Variable, or has no unit type, is matched by variable id only.
        /// </summary>
        private void UpdateVariables()
        {
            lock (_variables)
            {
                foreach (VariableWithOverride variableWithOverride in _variables)
                {
                    Guid unitTypeId = Guid.Empty;
                    Variable variable = variableWithOverride.Variable as Variable;
                    if (variable != null && variable.UnitType != null)
                    {
                        unitTypeId = variable.UnitType.Id;
                    }

                    AttachOverride(VariableOverrideType.System, SystemOverrides, variableWithOverride.Id, unitTypeId, variableWithOverride);
                    AttachOverride(VariableOverrideType.User, UserOverrides, variableWithOverride.Id, unitTypeId, variableWithOverride);
                }
            }
        }

        /// <summary>
        /// Forwards the preference object's own event as this handler's PreferencesChanged with the
        /// same arguments.
        /// </summary>
        private void VariablePreferencesPreferenceChanged(object sender, VariablePreferenceEventArgs e)
        {
            OnPreferencesChanged(e);
        }

        #region IWritable Members

        /// <summary>
        /// Type id that is passed to both the read helper and WriteObject, so reading and writing
        /// agree on it.
        /// </summary>
        public short ObjectTypeId => 10245;

        /// <summary>
        /// Reads in a fixed order: preferences, system overrides, then user overrides, each into
        /// the existing object. It stops at the first part that fails and returns false.
        /// </summary>
        bool FastReadContent(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            bool success = ((ILegacyFormatReadable)_variablePreferences).Read(reader, log, o);

            if (success)
                success = _systemOverrides.Read(reader, log, o);

            if (success)
                success = _userOverrides.Read(reader, log, o);

            return success;
        }

        /// <summary>
        /// Writes each of the three parts as its own entity and links it to this object's entity
        /// through a separate field.
        /// </summary>
        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            EntityId? variablePreferencesEntity = ((IWritable)_variablePreferences).Write(writer, context);
            writer.WriteField(entityId, Fields.VariablePreferences, variablePreferencesEntity);

            EntityId? systemOverridesEntity = _systemOverrides.Write(writer, context);
            writer.WriteField(entityId, Fields.VariableSystemOverrides, systemOverridesEntity);

            EntityId? userOverridesEntity = _userOverrides.Write(writer, context);
            writer.WriteField(entityId, Fields.VariableUserOverrides, userOverridesEntity);
        }

        #endregion

        #region ILegacyFormatReadable Members

        public byte Version
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// PreRead checks the stored header against ObjectTypeId and Version. The content is read,
        /// and PostRead runs, only when that check succeeds; the returned result is that of the
        /// content read.
        /// </summary>
        public virtual bool Read(BinaryReader reader, 
                                 CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log,
                                 object o)
        {
            FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte objectVersion;
            int objectLength;

            bool result = readHelper.PreRead(out objectVersion, out objectLength);

            if (result)
            {
                result = FastReadContent(reader, log, o);
                readHelper.PostRead();
            }

            return result;
        }

        #endregion ILegacyFormatReadable Members


        #region IWritable Members

        /// <summary>
        /// Delegates header handling to WriteObject with this object's type id and version, and
        /// uses FastWriteContent for the body.
        /// </summary>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
        }
        #endregion

        /// <summary>
        /// Each of the four collection handlers forwards the collection's event unchanged, then
        /// refreshes every cached wrapper.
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

        /// <summary>
        /// Links a unit type to the unit type whose overrides follow it.
        /// </summary>
        class GuidPair
        {
            public Guid UnitTypeId { get; set; }
            public Guid RelatedUnitTypeId { get; set; }
        }

        #region IDisposable Members

        /// <summary>
        /// Runs the managed cleanup once and suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With isDisposing true, it detaches from and disposes every cached wrapper and removes
        /// this handler's subscriptions from the preferences and both collections. The flag is set
        /// in either case, so later calls do nothing.
        /// </summary>
        protected virtual  void Dispose(bool isDisposing)
        {
            if (!_alreadyDisposed)
            {
                if (isDisposing)
                {
                    lock (_variables)
                    {
                        foreach (var varWithOveride in _variables)
                        {
                            varWithOveride.VariableChanged -= VariableWithOverrideVariableChanged;
                            varWithOveride.Dispose();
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

                _alreadyDisposed = true;
            }
        }

        #endregion
        
    }
}
