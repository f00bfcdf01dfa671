using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Settings
{
    /// <summary>
    /// Class wrapping all guardian settings for an instance of the selected group.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    internal class GuardianSettings : Notifyable, IGuardianSettings, ICloneable
    {
        private ICurrentGuardianUser _currentUser;

        /// <summary>
        /// Generic logging interface
        /// </summary>
        public IGuardianLogger Logger;

        private readonly object objectLock = new object();

        #region Events
        public event EventHandler<ISettingChangedArgs> SettingChanged
        {
            add
            {
                lock (objectLock)
                {
                    _settingChanged += value;
                }
            }
            remove
            {
                lock (objectLock)
                {
                    _settingChanged -= value;
                }
            }
        }

        private event EventHandler<ISettingChangedArgs> _settingChanged;
        #endregion

        /// <summary>
        /// Underlying settings
        /// </summary>
        private List<IGuardianSetting> _settings = new List<IGuardianSetting>();

        public GuardianSettings(IGuardianLogger logger, List<IGuardianSetting> settings = null)
        {
            Logger = logger;
            
            // Each incoming setting is copied, so the caller's list and its settings are not
            // shared with this object.
            if (settings != null)
            {
                var newList = new List<IGuardianSetting>();
                foreach (var setting in settings)
                {
                    newList.Add(new GuardianSetting(setting));
                }

                AllSettings = newList;
            }
        }

        /// <summary>
        /// Settings made through this constructor have no logger.
        /// </summary>
        public GuardianSettings(List<IGuardianSetting> settings = null) : this(null ,settings)
        {
        }

        /// <summary>
        /// Create a deep copy clone off the given settings
        /// </summary>
        public GuardianSettings(IGuardianSettings settings)
        {
            // A null source leaves the list empty.
            if (settings != null)
            {
                var newList = new List<IGuardianSetting>();
                foreach (var setting in settings.AllSettings)
                {
                    newList.Add((new GuardianSetting(setting)));
                }

                AllSettings = newList;
            }
        }

        public GuardianSettings(IGuardianLogger logger, IGuardianSettings settings) : this (settings)
        {
            Logger = logger;

        }

        public GuardianSettings()
        {
            
        }

        /// <summary>
        /// Settings are deserialized, check them to unsubscribe and resubscribe
        /// to each setting's events
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            //This reinforces the AllSettings setter needs to be called after deserialization
            AllSettings = AllSettings;
        }

        /// <summary>
        /// ModifySetting(Guid) depends on this call having been made first, because it queries the
        /// current user with no null check.
        /// </summary>
        public void SetCurrentUser(ICurrentGuardianUser currentUser)
        {
            _currentUser = currentUser;
        }
        public IGuardianSetting this[Guid id] => _settings.FirstOrDefault(x => x.ItemId == id);
        public IGuardianSetting this[string internalDescription] => _settings.FirstOrDefault(x => x.InternalDescription == internalDescription);

        [JsonProperty]
        public IReadOnlyList<IGuardianSetting> AllSettings
        {
            get { return _settings;}
            // Handlers are moved from the old list to the new one so events keep firing only for
            // the settings actually held.
            set
            {
                //Since settings can be initialized before users are logged in, we don't need to check in initiallization, & privelages
                if (_settings != null)
                {
                    foreach (var setting in _settings)
                        setting.SettingChanged -= Setting_SettingChanged;
                }

                // The value is used as is when it is a List of IGuardianSetting; any other
                // IReadOnlyList is copied into a new List.
                _settings = value as List<IGuardianSetting> ?? value.ToList();
                foreach (var setting in _settings)
                    setting.SettingChanged += Setting_SettingChanged;

                RaisePropertyChanged("AllSettings");
            }
        }

        private void Setting_SettingChanged(object sender, ISettingChangedArgs e)
        {
            var handler = _settingChanged;
            if (handler != null)
            {
                var args = new SettingChangeArgs(e.NewSetting, e.OldSetting);
                handler(this, args);
            }
        }

        public List<IGuardianSetting> InternalSettings => _settings;

        /// <summary>
        /// Returns false if the setting is not found
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsEnabled(Guid id)
        {
            if (this[id] == null)
                return false;

            return this[id].IsEnabled;
        }

        /// <summary>
        /// Returns false if the setting is not found
        /// </summary>
        /// <param name="internalName"></param>
        /// <returns></returns>
        public bool IsEnabled(string internalName)
        {
            if (this[internalName] == null)
                return false;

            return this[internalName].IsEnabled;
        }

        public bool ModifySetting(Guid id, bool value)
        {
            //See if a the current user has permission to make settings changes at all
            if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
                return false;

            var setting = this[id];
            if (setting == null)
                return false;

            // Setting the current value again reports success without raising any event.
            if (setting.IsEnabled == value)
                return true;

            ((GuardianSetting)setting).IsEnabled = value;
            return true;
        }

        /// <summary>
        /// Returns false if setting with given name not found
        /// </summary>
        /// <param name="internalDescription"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool ModifySetting(string internalDescription, bool value)
        {
            // This check is redundant with the lookup below; both return false for an unknown
            // name.
            if (!_settings.Any(x => x.InternalDescription == internalDescription))
                return false;

            var setting = this[internalDescription];
            if (setting == null)
                return false;

            // The change goes through the Guid overload, so the permission check applies here too.
            return ModifySetting(setting.ItemId, value);
        }
        /// <summary>
        /// Debugging output
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var ret = new StringBuilder();
            foreach (var setting in _settings)
            {
                ret.AppendLine(setting.ToString());
            }
            return ret.ToString();
        }

        /// <summary>
        /// Creates a deep copy
        /// </summary>
        public object Clone()
        {
            // Deep copy: each setting is copied and the clone has no event subscribers and no
            // current user.
            return new GuardianSettings(this);
        }

        public bool SettingExists(string internalName)
        {
            return _settings.Any(x => x.InternalDescription == internalName);
        }

        public bool SettingExists(Guid id)
        {
            return _settings.Any(x => x.ItemId == id);
        }
    }
}
