/*
 * Keeps a named group of users together with its own settings. It serializes through Json.NET,
 * which writes only the members marked JsonProperty. The users sit in one mutable list that is
 * exposed two ways: as the read-only Users snapshot and as InternalList, which is the member that
 * gets serialized. SetCurrentUser must run before AddUser or RemoveUser, because both check that
 * user's right to modify users. Each successful change is logged and raises a notice for Users.
 * The Settings setter moves the change handler onto each new settings object, so setting changes
 * reach the logger.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.Guardian.Settings;
using CalroVex.Common.Guardian.User;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Groups
{
    [JsonObject(MemberSerialization.OptIn)]
    internal class GuardianGroup : Notifyable, IGuardianGroup, INotifyPropertyChanged, ICloneable
    {
        /// <summary>
        /// Null until SetCurrentUser is called; AddUser and RemoveUser read it for their permission
        /// check.
        /// </summary>
        private ICurrentGuardianUser _currentUser;
        public IGuardianLogger Logger;
        private string _name;
        private IGuardianSettings _settings;
        /// <summary>
        /// Backing list shared by Users, InternalList, AddUser and RemoveUser; assigning through
        /// either property replaces the list by reference rather than copying it.
        /// </summary>
        public List<IGuardianUser> _users = new List<IGuardianUser>();

        /// <summary>
        /// The given users list becomes the group's own list; a null list keeps the empty one from
        /// the field initializer.
        /// </summary>
        public GuardianGroup(IGuardianLogger logger,
            string name,
            Guid id,
            List<IGuardianSetting> settings,
            List<IGuardianUser> users = null)
        {
            Logger = logger;
            Name = name;
            Id = id;
            if (users != null)
            {
                _users = users;
            }

            Settings = new GuardianSettings(logger, settings);
        }

        public GuardianGroup(string name,
            Guid id,
            List<IGuardianSetting> settings,
            List<IGuardianUser> users = null) : this(null, name, id, settings, users)
        {
        }

        /// <summary>
        /// Copy constructor used by Clone: each user becomes a new GuardianUser and the settings a
        /// new GuardianSettings, while Logger is left unset; a source with no users keeps the
        /// initializer's empty list.
        /// </summary>
        public GuardianGroup(IGuardianGroup group)
        {
            Name = group.Name;
            Id = group.Id;
            if (group.Users != null && group.Users.Count > 0)
            {
                var newUsers = new List<IGuardianUser>();
                foreach (var user in group.Users)
                {
                    newUsers.Add(new GuardianUser(user));
                }

                Users = newUsers;
            }

            Settings = new GuardianSettings(group.Settings);
        }

        /// <summary>
        /// Same copy as above, but the logger is kept and passed on to the new settings.
        /// </summary>
        public GuardianGroup(IGuardianLogger logger, IGuardianGroup group)
        {
            Logger = logger;
            Name = group.Name;
            Id = group.Id;
            if (group.Users != null && group.Users.Count > 0)
            {
                var newUsers = new List<IGuardianUser>();
                foreach (var user in group.Users)
                {
                    newUsers.Add(new GuardianUser(user));
                }

                Users = newUsers;
            }

            Settings = new GuardianSettings(logger, group.Settings);
        }

        public GuardianGroup()
        {
        }

        public void SetCurrentUser(ICurrentGuardianUser user)
        {
            // The cast that follows assumes Settings is a GuardianSettings, which all constructors
            // here build.
            _currentUser = user;
            ((GuardianSettings) Settings).SetCurrentUser(user);
        }

        #region Public Guardian Group Properties

        [JsonProperty]
        public string Name
        {
            get => _name;

            set
            {
                var oldValue = _name;
                _name = value;
                // The first assignment, made while the old value is still null, is not logged, so
                // construction raises no modified event; each later rename logs the old and new
                // name as a pair.
                if (oldValue != null)
                {
                    Logger.LogMessage(new GuardianEventArg(NotificationMessageEnum.LevelModified,
                        new KeyValuePair<string, string>(oldValue, _name)));
                }
            }
        }

        [JsonProperty] public Guid Id { get; set; }

        public IReadOnlyList<IGuardianUser> Users
        {
            // Builds a fresh immutable snapshot on every read, so a list already handed out does
            // not reflect later adds or removes.
            get => _users.ToImmutableList();

            set
            {
                // The cast needs an actual List of users; any other IReadOnlyList implementation
                // throws InvalidCastException.
                _users = (List<IGuardianUser>) value;
                RaisePropertyChanged("Users");
            }
        }

        [JsonProperty]
        public List<IGuardianUser> InternalList
        {
            get => _users;

            set
            {
                _users = value;
                // Both notices are raised because InternalList and Users expose the same list.
                RaisePropertyChanged("InternalList");
                RaisePropertyChanged("Users");
            }
        }

        public bool AddUser(IGuardianUser user)
        {
            // The change goes ahead if the current user has the modify-users setting enabled or is
            // a CurrentGuardianUser with OverrideAllowModifying set; otherwise nothing changes and
            // the result is false.
            if (_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid)
                || (_currentUser as CurrentGuardianUser).OverrideAllowModifying)
            {
                // Stored names are compared with the lower-cased incoming name, so adding Alice is
                // refused when alice is present; the stored copy is a new GuardianUser, not the
                // caller's object.
                if (!_users.Any(x => ((x.Name == user.Name.ToLower()))))
                {
                    _users.Add(new GuardianUser(user));
                    Logger.LogMessage(
                        new GuardianEventArg(NotificationMessageEnum.UserAddedToLevel,
                            new KeyValuePair<string, string>(Name, user.Name)));
                    RaisePropertyChanged(nameof(Users));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the user from its parts, then applies the same permission and duplicate checks.
        /// </summary>
        public bool AddUser(string name,
            Guid groupId,
            List<IGuardianSignatureLevel> levels)
        {
            var user = new GuardianUser(name, groupId, levels);
            return AddUser(user);
        }

        public bool AddUser(string name, Guid groupId)
        {
            var user = new GuardianUser(name, groupId);
            return AddUser(user);
        }

        public bool RemoveUser(string name)
        {
            if (_currentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid)
                || (_currentUser as CurrentGuardianUser).OverrideAllowModifying)
            {
                // The name is lower-cased as in AddUser, and a null name matches nothing and
                // returns false; only the first match is removed, and the log carries the name as
                // passed.
                if (_users.Any(x => x.Name == name?.ToLower()))
                {
                    _users.Remove(_users.First(x => ((x.Name == name.ToLower()))));
                    Logger.LogMessage(
                        new GuardianEventArg(NotificationMessageEnum.UserRemovedFromLevel,
                            new KeyValuePair<string, string>(Name, name)));
                    RaisePropertyChanged(nameof(Users));
                    return true;
                }
            }

            return false;
        }

        #endregion

        public override string ToString()
        {
            return $"Guardian Group: {Name}, {Id}, {Settings}";
        }

        #region ICloneable

        public object Clone()
        {
            return new GuardianGroup(this);
        }
        #endregion

        #region Public Guardian Group Properties

        [JsonProperty]
        public IGuardianSettings Settings
        {
            get => _settings;

            // Moving the handler from the old settings to the new one keeps exactly one
            // subscription, so a replaced settings object stops reporting here and no change is
            // logged twice.
            private set
            {
                if (_settings != null)
                {
                    _settings.SettingChanged -= _settings_SettingChanged;
                }

                _settings = value;
                if (_settings != null)
                {
                    _settings.SettingChanged += _settings_SettingChanged;
                }
            }
        }

        public void InternalSetSettings(IGuardianSettings settings)
        {
            Settings = settings;
        }

        private void _settings_SettingChanged(object sender, ISettingChangedArgs e)
        {
            var msg = GetHashCode(); //mark this as being used to the compiler
            // Logger is null for groups built by the logger-less or copy constructors, and in that
            // case setting changes are dropped.
            if (Logger != null)
            {
                Logger.LogMessage(
                    new GuardianEventArg(NotificationMessageEnum.SettingChanged, new KeyValuePair<IGuardianGroup, ISettingChangedArgs>(this, e)));
            }
        }
        #endregion
    }
}
