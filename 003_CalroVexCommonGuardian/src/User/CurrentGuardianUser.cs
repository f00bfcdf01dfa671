using System;

using System.Collections.Generic;




using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.Common.Guardian.Settings;

using CalroVex.Common.Guardian.Groups;



namespace CalroVex.Common.Guardian.User

{
        /// <summary>
        /// The supervised guardian user currently logged in
        /// </summary>
        internal class CurrentGuardianUser : Notifyable, ICurrentGuardianUser

        {

                private readonly IGuardianSettings _globalSettings;

                private readonly IGuardianGroupManager _groupManager;

                private Guid _groupId;

                private List<IGuardianSignatureLevel> _signatureLevels;


                /// <summary>
                /// Whether or not the user is allowed to modify itself
                /// </summary>
                public Boolean OverrideAllowModifying { get; set; }

                /// <summary>
                /// constructor
                /// </summary>
                /// <param name="groupManager"></param>
                /// <param name="globalSettings"></param>
                /// <param name="name"></param>
                /// <param name="overrides"></param>
                public CurrentGuardianUser(IGuardianGroupManager groupManager, IGuardianSettings globalSettings, string name, IGuardianOverrides overrides, Guid groupId, List<IGuardianSignatureLevel> levels, bool isUserAGroup = false)
                {
                        Name = name;
                        // The GroupId and SignatureLevels setters raise PropertyChanged during
                        // construction, before any handler can be attached.
                        GroupId = groupId;
                        SignatureLevels = levels;
                        IsUserAGroup = isUserAGroup;

                        _groupManager = groupManager;
                        _globalSettings = globalSettings;
                        
                        // Every effective setting of this user comes from the accumulated settings
                        // of groups, global settings and per-user overrides.
                        _settings = new GuardianAccumulatedSettings(_groupManager, _globalSettings, name, overrides);
                      
                        // Subscribes last, after _settings is assigned; Dispose removes this same
                        // handler.
                        ListenToSettings();
                }

                /// <summary>
                /// name of the user
                /// </summary>
                public string Name { get; }

                /// <summary>
                /// bool if the user is a group instead
                /// </summary>
                public bool IsUserAGroup { get; }

                private event EventHandler<ISettingChangedArgs> _settingChanged;

                /// <summary>
                /// Gets or sets the group guid
                /// </summary>
                public Guid GroupId { get { return _groupId; } set { _groupId = value; RaisePropertyChanged("GroupId"); } }

                /// <summary>
                /// Returns a list of the signature levels available to the current user
                /// </summary>
                public List<IGuardianSignatureLevel> SignatureLevels { get { return _signatureLevels; } set { _signatureLevels = value; RaisePropertyChanged("SignatureLevels"); } }

                /// <summary>
                /// Serializes add and remove of the custom SettingChanged event; raising it reads
                /// the delegate without the lock.
                /// </summary>
                private object objectLock = new object();

                /// <summary>
                /// Eventhandler that will signal whenever a setting changes
                /// </summary>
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

                /// <summary>
                /// Gets wheter or not the setting by the provided ID is enabled
                /// </summary>
                /// <param name="id"></param>
                /// <returns></returns>
                public bool IsEnabled(Guid id)
                {
                        return _settings.IsEnabled(id);
                }

                /// <summary>
                /// Gets wheter or not the setting by the provided internal name is enabled
                /// </summary>
                /// <param name="internalName"></param>
                /// <returns></returns>
                public bool IsEnabled(string internalName)
                {
                        return _settings.IsEnabled(internalName);
                }

                /// <summary>
                /// Dispose of items
                /// </summary>
                public void Dispose()
                {

                        // Unsubscribes before disposing, so no forwarded event arrives from a
                        // disposed source.
                        _settings.SettingChanged -= _settings_SettingChanged;
                        _settings.Dispose();
                }


                /// <summary>
                /// subscribes to any changes in the settings
                /// </summary>
                private void ListenToSettings()
                {
                        _settings.SettingChanged += _settings_SettingChanged;
                }

                /// <summary>
                /// Method that will signal a setting change if one has occurred
                /// </summary>
                /// <param name="sender"></param>
                /// <param name="e"></param>
                void _settings_SettingChanged(object sender, ISettingChangedArgs e)
                {
                        // Forwards the original sender, so handlers see the accumulated-settings
                        // object rather than this user.
                        _settingChanged?.Invoke(sender, e);
                }

                /// <summary>
                /// accumulated settings of the user
                /// </summary>
                private GuardianAccumulatedSettings _settings { get; }

                /// <summary>
                /// Returns a new list of GuardianGroup copies on every read, so changes to the
                /// result do not reach the accumulated settings.
                /// </summary>
                public IReadOnlyList<IGuardianGroup> AssociatedGroups
                {
                        get
                        {
                                List<IGuardianGroup> groups = new List<IGuardianGroup>();
                                foreach (var group in _settings.AssociatedGroups)
                                {
                                        groups.Add(new GuardianGroup(group));
                                }
                                return groups;
                        }
                }

                /// <summary>
                /// Returns a new list of GuardianUser copies on every read; the copies hold
                /// lower-cased names.
                /// </summary>
                public IReadOnlyList<IGuardianUser> AssociatedUsers
                {
                        get
                        {
                                List<IGuardianUser> users = new List<IGuardianUser>();
                                foreach (var user in _settings.AssociatedUsers)
                                {
                                        users.Add(new GuardianUser(user));
                                }
                                return users;
                        }
                }
        }
}
