/*
 * Holds a list of string settings, looks them up by id or description, and forwards each item's
 * SettingChanged as its own SettingChanged. The AllSettings setter is where items get hooked: it
 * detaches the forwarding handler from the old items and attaches it to the new ones, and the
 * constructors and the deserialization callback both go through it. ModifySetting changes a value
 * only when the user given to SetCurrentUser holds the modify permission. Only AllSettings is
 * written to JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.PublicInterfaces.Guardian;
using Newtonsoft.Json;

namespace CalroVex.Common.Guardian.Settings
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class GuardianStringSettings : Notifyable, 
        IGuardianStringSettings
    {
        ICurrentGuardianUser _currentUser = null;
        public IGuardianLogger Logger = null;
        public GuardianStringSettings(
            IGuardianLogger logger, List<IGuardianStringSetting> settings = null)
        {
            Logger = logger;
            if (settings != null)
            {
                var cloned = new List<IGuardianStringSetting>();
                foreach (IGuardianStringSetting setting in settings)
                {
                    if (setting != null)
                    {
                        cloned.Add(new GuardianStringSetting(setting));
                    }
                }
                AllSettings = cloned;
            }
        }

        public GuardianStringSettings(List<IGuardianStringSetting> settings = null)
            :this(null,settings)
        {
        }

        public GuardianStringSettings(IGuardianStringSettings settings)
        {
            if (settings != null)
            {
                var cloned = new List<IGuardianStringSetting>();
                // The cast means only this concrete class is accepted; any other
                // IGuardianStringSettings implementation throws InvalidCastException.
                foreach (IGuardianStringSetting setting in ((GuardianStringSettings)settings).AllSettings)
                {
                    if (setting != null)
                    {
                        cloned.Add(new GuardianStringSetting(setting));
                    }
                }
                AllSettings = cloned;
            }
        }

        public GuardianStringSettings(IGuardianLogger logger, IGuardianStringSettings settings)
            :this(settings)
        {
            // Logger is set after the copy, because the copy constructor leaves it null.
            Logger = logger;
        }

        public GuardianStringSettings() 
        {
        }
        #region Serialization
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // Assigning the property to itself runs the setter, so the items Json.NET created get
            // the forwarding handler attached.
            AllSettings = this.AllSettings;
        }
        #endregion Serialization
        private object objectLock = new object();
        public event EventHandler<IGuardianStringSettingChanged> SettingChanged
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
        private event EventHandler<IGuardianStringSettingChanged> _settingChanged = null;
        public void SetCurrentUser(ICurrentGuardianUser currentUser)
        {
            _currentUser = currentUser;
        }
        #region IGuardianStringSettings Members
        /// <summary>
        /// Returns the stored list itself, so items added through it skip the AllSettings setter
        /// and get no forwarding handler.
        /// </summary>
        public List<IGuardianStringSetting> InternalSettings
        {
            get
            {
                return _settings;
            }
        }

        public IGuardianStringSetting this[Guid id]
        {
            get
            {
                // Returns the first match, or null when no setting has this id.
                return _settings.FirstOrDefault(x => x.ItemId == id);
            }
        }

        public IGuardianStringSetting this[string internalDescription]
        {
            get
            {
                return _settings.FirstOrDefault(x => x.InternalDescription == internalDescription);
            }
        }
        private List<IGuardianStringSetting> _settings = new List<IGuardianStringSetting>();

        [JsonProperty]
        public IReadOnlyList<IGuardianStringSetting> AllSettings
        {
            get
            {
                return _settings;
            }
            set
            {
                // Detaching first stops replaced items from still forwarding their changes into
                // this collection.
                if (_settings != null)
                {
                    foreach (var setting in _settings)
                    {
                        setting.SettingChanged -= Setting_SettingChanged;
                    }
                }
                // A List is stored as-is and shared with the caller; any other read-only list is
                // copied. Handlers are attached to whatever ends up stored.
                this._settings = value as List<IGuardianStringSetting> ?? value.ToList();
                foreach (var setting in _settings)
                {
                    setting.SettingChanged += Setting_SettingChanged;
                }
                RaisePropertyChanged("AllSettings");
            }
        }

        private void Setting_SettingChanged(object sender, IGuardianStringSettingChanged e)
        {
            var handler = _settingChanged;
            if (handler != null)
            {
                // Rewraps the item's old and new snapshots so that listeners see this collection
                // as the sender.
                var args = new StringSettingChangeArgs(e.NewSetting, e.OldSetting);
                handler(this, args);
            }

        }
        #endregion
        #region Overrides
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var setting in _settings)
            {
                sb.AppendLine(setting.ToString());
            }
            return sb.ToString();
        }

        #endregion Overrides
        public bool ModifySetting(Guid id, string value)
        {
            // Needs SetCurrentUser to have been called first; returns false when the user lacks
            // CanUserModifyUsersSettings.
            if (!_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettings))
            {
                return false;
            }

            // An unknown id returns false. Otherwise the value is set through the concrete class,
            // which fires the item's SettingChanged and, through the forwarding handler, this
            // collection's SettingChanged before the PropertyChanged calls below.
            if (this[id] == null)
                return false;

            ((GuardianStringSetting)this[id]).Value = value;
            RaisePropertyChanged("AllSettings");
            // A second PropertyChanged is raised under the setting's description, so listeners can
            // follow one setting by its name.
            RaisePropertyChanged(((GuardianStringSetting)this[id]).InternalDescription);

            return true;
        }

        public bool ModifySetting(string internalDescription, string value)
        {
            if (this[internalDescription] == null)
                return false;
            // If several settings share a description, the first match's id is the one changed.
            return ModifySetting(this[internalDescription].ItemId,value);
        }
        #region ICloneable Members

        public object Clone()
        {
            // The copy gets new setting objects but no Logger and no current user, so it needs
            // SetCurrentUser before ModifySetting can succeed.
            return new GuardianStringSettings(this);
        }

        #endregion

        public string GetValue(string internalName)
        {
            if (SettingExists(internalName))
            {
                return this[internalName].Value;
            }

            // An unknown name yields an empty string, the same result as a setting whose value is
            // empty; SettingExists tells the two apart.
            return "";
        }

        public string GetValue(Guid Id)
        {
            if (SettingExists(Id))
            {
                return this[Id].Value;
            }

            return "";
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
