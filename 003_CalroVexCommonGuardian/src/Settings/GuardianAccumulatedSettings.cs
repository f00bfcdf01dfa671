using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using CalroVex.Common.Guardian.Events;
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.Common.Guardian.Settings
{
    /// <summary>
    /// Merges group and user settings and applies overrides
    /// </summary>
    internal class GuardianAccumulatedSettings : Notifyable, IDisposable
    {
        private readonly IGuardianGroupManager _groupManager;
        private readonly IGuardianSettings _globalSettings;
        private readonly IGuardianOverrides _overrides;

        /// <summary>
        /// All settings including group settings, overrides of user settings
        /// </summary>
        private readonly List<GuardianSetting> _allSettings = new List<GuardianSetting>();

        /// <summary>
        ///   All the groups the logged in user is associated with
        /// </summary>
        public List<IGuardianGroup> AssociatedGroups { get; private set; } = new List<IGuardianGroup>();

        /// <summary>
        ///   All users which are associated with the <see cref="AssociatedGroups"/>, each user can belong to multiple groups.
        /// </summary>
        public List<IGuardianUser> AssociatedUsers { get; private set; } = new List<IGuardianUser>();

        private readonly string _currentUserName;
        private readonly object objectLock = new object();

        /// <summary>
        ///   Initializes a new instance of the <see cref="GuardianAccumulatedSettings"/> class.
        /// </summary>
        /// <param name="groupManager"></param>
        /// <param name="globalSettings"></param>
        /// <param name="currentUserName">The name of the user currently logged into the windows session, so that settings only for that user are extracted</param>
        /// <param name="overrides"></param>
        public GuardianAccumulatedSettings(IGuardianGroupManager groupManager, IGuardianSettings globalSettings, string currentUserName, IGuardianOverrides overrides)
        {
            _currentUserName = currentUserName;
            _overrides = overrides;
            _groupManager = groupManager;
            _globalSettings = globalSettings;

            // Groups are collected before UpdateSettings runs, so the merge already sees the
            // user's group settings; ListenToGroups itself also calls UpdateSettings, so the merge
            // runs twice during construction.
            ListenToGroups();
            ListenToGlobalSettings();
            UpdateSettings();
        }

        /// <summary>
        ///   Returns true if the given id/setting isEnabled. If the setting 
        ///   does not exist, the inactive value of the first group is used, defaulting to true
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool IsEnabled(Guid id)
        {
            //If this object does not apply to the current user
            if (this[id] == null)
            {
                //If no group contains the current user
                if (!_groupManager.Groups.Any(x => x.Users.Any(y => y.Name == _currentUserName)))
                {
                    //If there is at least one group
                    var firstGroup = _groupManager.Groups.FirstOrDefault();
                    // With no groups at all this returns true; with a first group that lacks the
                    // id it also returns true, otherwise that group's ValueWhenInactive decides.
                    return firstGroup == null || ((!firstGroup.Settings.AllSettings.Any(x => x.ItemId == id)) ||
                           firstGroup.Settings.AllSettings.First(x => x.ItemId == id).ValueWhenInactive);
                }

                // The user belongs to a group but no merged setting has this id, so the feature is
                // allowed.
                return true;
            }

            // The modify-permission switch ignores the inactive override: service mode always
            // grants it, otherwise the merged value decides.
            if (this[id].ItemId == SettingConstants.CanUserModifyUsersSettingsGuid)
            {
                if (_overrides.IsInServiceMode)
                    return true;
                return this[id].IsEnabled;
            }

            //If the overrides are not active
            if (!_overrides.Active)
            {
                // While overrides are inactive every other switch falls back to its
                // ValueWhenInactive, whatever the merged value says.
                return this[id].ValueWhenInactive;
            }

            return this[id].IsEnabled;
        }

        /// <summary>
        ///   Returns true if the given id/<see cref="internalName"/>isEnabled. If the
        ///   setting does not exist, the inactive value of the first group is used, defaulting to true
        /// </summary>
        /// <param name="internalName"></param>
        /// <returns></returns>
        public bool IsEnabled(string internalName)
        {
            // Same fallback rule as the Guid overload, but matched on the internal name.
            if (this[internalName] == null)
            {
                if (!_groupManager.Groups.Any(x => x.Users.Any(y => y.Name == _currentUserName)))
                {
                    //If there is at least one group
                    var firstGroup = _groupManager.Groups.FirstOrDefault();
                    return firstGroup == null || (!firstGroup.Settings.AllSettings.Any(x => x.InternalDescription == internalName) ||
                           firstGroup.Settings.AllSettings.First(x => x.InternalDescription == internalName).ValueWhenInactive);
                }

                // The user is in a group but no setting has this name, so this resolves through
                // the Guid overload with Guid.Empty.
                return IsEnabled(Guid.Empty);
            }

            return IsEnabled(this[internalName].ItemId);
        }

        //Get the setting by its id
        private IGuardianSetting this[Guid id] => _allSettings.FirstOrDefault(x => x.ItemId == id);

        //Get the setting by its internal name
        private IGuardianSetting this[string internalDescription] => _allSettings.FirstOrDefault(x => x.InternalDescription == internalDescription);

        /// <summary>
        ///   Create/updates the settings by overriding the group settings
        /// </summary>
        private void UpdateSettings()
        {
            //Add the missing global settings
            AddMissingSettings();

            // Order of precedence: a global setting with the same id always wins; otherwise any
            // associated group that enables it turns it on; otherwise it is off.
            foreach (var accumulatedSettingInternal in _allSettings)
            {
                var found = false;
                foreach (var globalSetting in _globalSettings.AllSettings)
                {
                    if (globalSetting.ItemId == accumulatedSettingInternal.ItemId)
                    {
                        accumulatedSettingInternal.IsEnabled = globalSetting.IsEnabled;
                        found = true;
                        break;
                    }
                }

                //If we did not find a global setting
                if (!found)
                {
                    //Search in the group memberships
                    foreach (var group in AssociatedGroups)
                    {
                        var groupSetting = group.Settings.IsEnabled(accumulatedSettingInternal.ItemId);
                        // Only an enabled group value is taken, so one enabling group outweighs
                        // any number of disabling ones.
                        if (groupSetting)
                        {
                            accumulatedSettingInternal.IsEnabled = groupSetting;
                            found = true;
                            break;
                        }
                    }

                    //If we still didn't find, mark as not enabled, the default
                    if (!found)
                        accumulatedSettingInternal.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Settings are only ever added, never removed, so ids from groups the user has left stay
        /// in the list and resolve to false.
        /// </summary>
        private void AddMissingSettings()
        {
            //Add all of the global settings
            foreach (var setting in _globalSettings.AllSettings)
            {
                if (!_allSettings.Any(x => x.ItemId == setting.ItemId))
                {
                    // A copy is stored, so changing the merged value does not write back into the
                    // global or group setting.
                    var newSetting = new GuardianSetting(setting);
                    _allSettings.Add(newSetting);
                    newSetting.SettingChanged += AllSettingsSettingChanged;
                }
            }

            //Add all the missing group settings
            foreach (var group in AssociatedGroups)
            {
                foreach (var setting in group.Settings.AllSettings)
                {
                    if (!_allSettings.Any(x => x.ItemId == setting.ItemId))
                    {
                        var newSetting = new GuardianSetting(setting);
                        _allSettings.Add(newSetting);
                        newSetting.SettingChanged += AllSettingsSettingChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Trigger a new setting event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AllSettingsSettingChanged(object sender, ISettingChangedArgs e)
        {
            var handler = _settingChanged;
            if (handler != null)
            {
                // The event is re-raised with this object as sender, so listeners subscribe here
                // rather than to each copy.
                var args = new SettingChangeArgs(e.NewSetting, e.OldSetting);
                handler(this, args);
            }
        }

        #region Global settings

        private void ListenToGlobalSettings()
        {
            _globalSettings.SettingChanged += _globalSettings_SettingChanged;
        }

        private void _globalSettings_SettingChanged(object sender, ISettingChangedArgs e)
        {
            // Ids that were never merged are ignored; a new global setting is not added until the
            // groups change again.
            var setting = _allSettings.FirstOrDefault(x => x.ItemId == e.NewSetting.ItemId);
            if (setting == null)
                return;

            setting.IsEnabled = e.NewSetting.IsEnabled;
        }

        #endregion

        /// <summary>
        /// Attach events to group membership modifications
        /// </summary>
        private void ListenToGroups()
        {
            _groupManager.PropertyChanged += groups_Added_Removed;
            // Called once directly so the associated groups and their subscriptions exist before
            // the first merge.
            groups_Added_Removed(null, null);
        }

        /// <summary>
        /// Looks through the list of groups, if the logged in winodws user is in a group, use that groups settings
        /// </summary>
        private void UpdateAssociatedGroups()
        {
            // Both lists are rebuilt on every group change, after detaching from the previously associated groups.
            foreach (var group in AssociatedGroups)
                group.Settings.SettingChanged -= GroupSettingChanged;
            AssociatedGroups.Clear();
            AssociatedUsers.Clear();
            foreach (var group in _groupManager.Groups)
            {
                //If there is a user with the requested user name in the group
                if (group.Users.Any(x => x.Name == _currentUserName) || _groupManager.DoesGroupContainLoggedInWindowsUser(group))
                {
                    //Add all the users under this group as one of the associated users, for reporting changes to subscribers
                    AssociatedUsers.AddRange(_groupManager.ReturnUsersOfAssociatedGroup(group));

                    // Groups are matched by name, so two group objects with the same name count as
                    // one.
                    if (!AssociatedGroups.Any(x => x.Name == group.Name))
                        AssociatedGroups.Add(group);
                }
                else if (AssociatedGroups.Any(x => x.Name == group.Name))
                    AssociatedGroups.Remove(group);
            }
        }

        /// <summary>
        /// Called when groups change
        /// </summary>
        /// <param name="sender"></param>
        private void groups_Added_Removed(object sender, PropertyChangedEventArgs e)
        {
            //Update the associated groups of the remaining groups
            UpdateAssociatedGroups();

            //Remove the settings change event for all groups
            foreach (var group in _groupManager.Groups)
                group.Settings.SettingChanged -= GroupSettingChanged;

            //Add events to only the associated groups
            foreach (var group in AssociatedGroups)
            {
                // Unsubscribing first keeps a group from getting a second handler when it is
                // already associated.
                group.Settings.SettingChanged -= GroupSettingChanged;
                group.Settings.SettingChanged += GroupSettingChanged;
            }

            // Re-merging after membership changes picks up settings of newly associated groups.
            UpdateSettings();
        }

        private void GroupSettingChanged(object sender, ISettingChangedArgs e)
        {
            //get the setting
            var setting = _allSettings.FirstOrDefault(x => x.ItemId == e.NewSetting.ItemId);
            if (setting == null)
                return;

            // A global setting with the same id always wins, so group changes are ignored for it.
            if (_globalSettings.AllSettings.Any(x => x.ItemId == setting.ItemId))
                return;

            foreach (var associatedGroup in AssociatedGroups)
            {
                //If the associated group has this setting turned on, set it accordingly
                var isEnabled = associatedGroup.Settings.IsEnabled(e.NewSetting.ItemId);
                if (isEnabled)
                {
                    setting.IsEnabled = isEnabled;
                    return;
                }
            }

            // No associated group enables the setting, so it is turned off.
            setting.IsEnabled = false;
            return;
        }

        /// <summary>
        /// Cleanup events and notifications
        /// </summary>
        public void Dispose()
        {
            _groupManager.PropertyChanged -= groups_Added_Removed;

            _globalSettings.SettingChanged -= _globalSettings_SettingChanged;
            // Unsubscribes from every group the manager currently holds, which covers all
            // associated groups that are still listed.
            foreach (var group in _groupManager.Groups)
            {
                group.Settings.SettingChanged -= GroupSettingChanged;
            }

            foreach (var group in AssociatedGroups)
            {
                group.Settings.SettingChanged -= GroupSettingChanged;
            }

            foreach (var setting in _allSettings)
            {
                setting.SettingChanged -= AllSettingsSettingChanged;
            }
        }

        #region Events
        /// <summary>
        /// Add and remove are locked so subscriptions from several threads do not lose handlers.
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

        private event EventHandler<ISettingChangedArgs> _settingChanged;
        #endregion
    }
}
