/*
 * Presents the guardian's stored user groups as editable UI groups, tracks the selected group, and
 * writes edits back on save. InitializeUIGroups copies each stored group and its settings into
 * UIGroup and UISetting objects. AddUser and RemoveSelectedUser change only that UI copy, and
 * SaveSettings then adds, updates and removes stored groups to match and persists the file. Two
 * pairs of settings are coupled: while Generate Reports or Analyze Data is on, the matching
 * template setting is forced on and its control locked. The coupling handlers are attached only to
 * the selected group, so changing SelectedGroup moves them, and Dispose clears the selection to
 * detach them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using CalroVex.Common.Guardian;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Utils;
using AppDefaults = CalroVex.Common.Guardian.AppDefaults;

namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    public class GroupEditingViewModel : System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Source of the stored groups, the current user's rights and the file write; it is read on
        /// every save and rebuild.
        /// </summary>
        private readonly IGuardian _guardian;

        /// <summary>
        /// Owner window for the message box that SaveSettings shows when group names are
        /// duplicated.
        /// </summary>
        private readonly Form _attachedView;

        public GroupEditingViewModel(IGuardian guardian, Dictionary<Guid, string> settingToLocalizedString, Form attachedView)
        {
            this._guardian = guardian;

            this._attachedView = attachedView;

            this.Groups = new ObservableCollection<UIGroup>();

            this.SettingToLocalizedString = settingToLocalizedString;

            // Runs last so that the localized-string map is already set when display names are
            // looked up, and so that the first group is selected with its handlers attached.
            this.InitializeUIGroups();
        }

        public bool CanChange { get; }

        public ObservableCollection<UIGroup> Groups { get; set; }

        /// <summary>
        /// Evaluated against the current user on each read; this class never raises a change
        /// notification for it.
        /// </summary>
        public bool UserCanEdit => this._guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid);

        /// <summary>
        /// Needs the same edit right as UserCanEdit plus a selection that is not the Administrator
        /// group; the SelectedGroup setter raises its change so bindings recheck it.
        /// </summary>
        public bool UserCanRemove
        {
            get
            {
                if (this.SelectedGroup == null)
                {
                    return false;
                }

                return this._guardian.CurrentUser.IsEnabled(SettingConstants.CanUserModifyUsersSettingsGuid)
                    && this.SelectedGroup.Id != AppDefaults.DefaultGroupId.Administrator;
            }
        }

        private UIGroup _selectedGroup;

        public UIGroup SelectedGroup
        {
            get => this._selectedGroup;
            set
            {
                // Unhooks the outgoing group's two parent settings first, because the handler
                // couples against whatever group is selected when it fires, so a later change in
                // the old group would alter the new group's template settings.
                if (this._selectedGroup != null)
                {
                    // remove event handler on outgoing selected group
                    var settings = this._selectedGroup.Settings.Where((x) => x.Id == SettingConstants.GenerateReportsSettingGuid || x.Id == SettingConstants.AnalyzeDataSettingGuid); ;

                    foreach (var setting in settings)
                    {
                        setting.PropertyChanged -= CoupledSetting_PropertyChanged;
                    }
                }

                this._selectedGroup = value;

                // Only the two parent settings get the handler; the template settings they control
                // are looked up on each event.
                if (this._selectedGroup != null)
                {
                    // add event handler on incoming selected group
                    var settings = this._selectedGroup.Settings.Where((x) => x.Id == SettingConstants.GenerateReportsSettingGuid || x.Id == SettingConstants.AnalyzeDataSettingGuid);

                    foreach (var setting in settings)
                    {
                        setting.PropertyChanged += CoupledSetting_PropertyChanged;
                    }
                }

                // UserCanRemove depends on the selection, so it is re-raised with it.
                this.RaisePropertyChanged("SelectedGroup");
                this.RaisePropertyChanged("UserCanRemove");
            }
        }

        /// <summary>
        /// Keeps a template setting in step with its parent. When the parent is on, the template is
        /// set on and its control locked; when the parent is off, the control is unlocked but the
        /// template keeps its current value. It runs on every property change of the parent, not
        /// only Enabled, and reapplies the same state each time.
        /// </summary>
        private void CoupledSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Generate Reports <-> Generate Report from Template
            // Analyze Data <-> Apply Analysis Template

            UISetting settingToCouple = null;

            var uiSetting = (UISetting)sender;

            if (this.SelectedGroup != null)
            {
                Guid templateSettingGuid;

                // Only the two parent settings hooked in the SelectedGroup setter are expected
                // here; any other Id throws.
                if (uiSetting.Id == SettingConstants.GenerateReportsSettingGuid)
                {
                    templateSettingGuid = SettingConstants.GenerateReportFromTemplateSettingGuid;
                }
                else if (uiSetting.Id == SettingConstants.AnalyzeDataSettingGuid)
                {
                    templateSettingGuid = SettingConstants.ApplyAnalysisTemplateSettingGuid;
                }
                else
                {
                    throw new InvalidOperationException("Can only couple template permissions for Generate Reports and Analyze Data");
                }

                // The template is looked up in the selected group, which is the group whose
                // parents are hooked; if it is absent, nothing is changed.
                settingToCouple = this.SelectedGroup.Settings.FirstOrDefault((x) => x.Id == templateSettingGuid);
            }

            if (settingToCouple != null)
            {
                // Example: turning Analyze Data on sets Apply Analysis Template on and locks it;
                // turning Analyze Data off again leaves the template on but editable.
                if (uiSetting.Enabled)
                {
                    settingToCouple.Enabled = true;
                    settingToCouple.ControlEnabled = false;
                }
                else
                {
                    settingToCouple.ControlEnabled = true;
                }
            }
        }

        public Dictionary<Guid, string> SettingToLocalizedString { get; }

        /// <summary>
        /// Returns false without touching the stored groups when two UI groups share a name.
        /// Otherwise it applies the UI list to the group manager and writes the file, unless a
        /// group is still missing after the add step.
        /// </summary>
        public bool SaveSettings()
        {
            var saved = true;

            // Names are compared with default string equality, so "Admin" and "admin" count as
            // distinct.
            if (Groups.GroupBy((x) => x.Name).All((g) => g.Count() == 1) == false)
            {
                CalroVex.Utils.TAMessageBox.Show(_attachedView, GuardianUI.Properties.Resources.GuardianString, GuardianUI.Properties.Resources.PleaseEnsureAllUserLevelsHaveAUniqueName, System.Windows.Forms.MessageBoxIcon.Hand);

                return false;
            }

            foreach (var group in Groups)
            {
                // A UI group whose Id is not stored yet is new, as from AddUser; it is created
                // with a full setting list modelled on the first stored group's settings.
                if (!this._guardian.GroupManager.Groups.Any((x) => x.Id == group.Id))
                {
                    // new group
                    var settings = new List<IGuardianSetting>();

                    foreach (var setting in this._guardian.GroupManager.Groups.First().Settings.AllSettings)
                    {
                        // Each setting of that first stored group must have a match in the UI
                        // group, since the match's Enabled is read directly; the last argument is
                        // true for every setting.
                        settings.Add(InterfaceToClassFactory.CreateSetting(setting.ItemId, setting.InternalDescription, group.Settings.FirstOrDefault((x) => x.Id == setting.ItemId).Enabled, true));
                    }

                    this._guardian.GroupManager.AddGroup(group.Name, group.Id, settings);
                }

                // Runs for new groups too: once AddGroup has stored them, this loop writes only
                // the settings whose value differs, plus the name.
                foreach (var setting in group.Settings)
                {
                    // A group still absent here ends the save with false, before any removal and
                    // before the file is written.
                    if (this._guardian.GroupManager.Groups.Any((x) => x.Id == group.Id))
                    {
                        if (this._guardian.GroupManager[group.Id].Settings.IsEnabled(setting.Id) != setting.Enabled)
                        {
                            this._guardian.GroupManager[group.Id].Settings.ModifySetting(setting.Id, setting.Enabled);
                        }

                        // The name is compared once per setting, so after the first write the
                        // check no longer differs.
                        if (this._guardian.GroupManager[group.Id].Name != group.Name)
                        {
                            this._guardian.GroupManager[group.Id].Name = group.Name;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // sync groups
            var removedGroups = new List<Guid>(this._guardian.GroupManager.Groups.Select((x) => x.Id).Except(this.Groups.Select((x) => x.Id)));

            // Stored groups whose Id no longer appears in the UI list are removed. The ids are
            // copied into a list first, so removals do not run while the stored groups are still
            // being enumerated. Example: stored A, B, C and UI A, C, D give, after D is added,
            // only B to remove.
            foreach (var id in removedGroups)
            {
                this._guardian.GroupManager.RemoveGroup(this._guardian.GroupManager.Groups.First((x) => x.Id == id));
            }

            // Persists only after the stored groups match the UI list.
            this._guardian.WriteFile("");

            return saved;
        }

        /// <summary>
        /// Adds a group to the UI list only; the next SaveSettings stores it. Its settings are
        /// copied from the Standard default group, or from the first stored group when there is no
        /// Standard default.
        /// </summary>
        public void AddUser()
        {
            var collection = new ObservableCollection<UISetting>();

            // The explicit cast requires the group manager to implement IGuardianGroupsDefaults;
            // otherwise it throws InvalidCastException.
            var group = ((CalroVex.Common.Guardian.Groups.IGuardianGroupsDefaults)this._guardian.GroupManager).DefaultGroups.FirstOrDefault((x) => x.Id == AppDefaults.DefaultGroupId.Standard);

            if (group == null)
            {
                group = this._guardian.GroupManager.Groups.First();
            }

            foreach (var setting in group.Settings.AllSettings)
            {
                // ControlEnabled starts as the coupling handler would set it: a template setting
                // starts locked when its parent is on in the source group.
                collection.Add(new UISetting()
                {
                    DisplayName = this.GetDisplayString(setting),
                    Enabled = setting.IsEnabled,
                    Id = setting.ItemId,
                    ControlEnabled = !((setting.ItemId == SettingConstants.GenerateReportFromTemplateSettingGuid && group.Settings.AllSettings.Any((x) => x.ItemId == SettingConstants.GenerateReportsSettingGuid && x.IsEnabled))
                        || (setting.ItemId == SettingConstants.ApplyAnalysisTemplateSettingGuid && group.Settings.AllSettings.Any((x) => x.ItemId == SettingConstants.AnalyzeDataSettingGuid && x.IsEnabled))),
                });
            }

            // The fresh Guid makes SaveSettings find the group absent from the stored groups and
            // add it.
            this.Groups.Add(new UIGroup()
            {
                Settings = collection,
                Id = Guid.NewGuid(),
                Name = GuardianUI.Properties.Resources.NewGroup
            });

            this.RaisePropertyChanged("Groups");

            // Selecting the new group also hooks its coupling handlers.
            this.SelectedGroup = this.Groups.Last();
        }

        /// <summary>
        /// Removes the selected group from the UI list and selects a neighbour; SaveSettings later
        /// removes the stored group. SelectedGroup must be non-null here because its Id is read.
        /// </summary>
        public void RemoveSelectedUser()
        {
            // At least one group always remains in the list.
            if (this.Groups.Count <= 1)
            {
                return;
            }

            int indexOfSelected = this.Groups.IndexOf(this.Groups.FirstOrDefault((x) => x.Id == this.SelectedGroup.Id));

            this.Groups.Remove(this.Groups.FirstOrDefault((x) => x.Id == this.SelectedGroup.Id));

            this.RaisePropertyChanged("Groups");

            // Selects the group that moved into the removed slot, or the new last group when the
            // removed one was last. Example: with three groups, removing index 2 leaves two, and 2
            // is not below 2, so index 1 is selected; removing index 0 selects the former second
            // group.
            if (indexOfSelected < this.Groups.Count)
            {
                this.SelectedGroup = this.Groups[indexOfSelected];
            }
            else
            {
                this.SelectedGroup = this.Groups.Last();
            }
        }

        /// <summary>
        /// Discards any unsaved UI edits and rebuilds the list from the stored groups, in stored
        /// order.
        /// </summary>
        public void InitializeUIGroups()
        {
            this.Groups.Clear();

            foreach (var group in this._guardian.GroupManager.Groups)
            {
                var settings = new ObservableCollection<UISetting>();

                foreach (var setting in group.Settings.AllSettings)
                {
                    if (group.Id == AppDefaults.DefaultGroupId.Administrator)
                    {
                        // Locked rows still show the stored value, and they skip the template
                        // handling below.
                        if (setting.ItemId == SettingConstants.CanUserEnableDisableGuardianGuid || setting.ItemId == SettingConstants.CanUserModifyUsersSettingsGuid)
                        {
                            // prevent lockout by locking admin group
                            settings.Add(new UISetting()
                            {
                                DisplayName = this.GetDisplayString(setting),
                                Enabled = setting.IsEnabled,
                                Id = setting.ItemId,
                                ControlEnabled = false,
                            });

                            continue;
                        }
                    }

                    // Places a template setting at its parent's index in the group's full setting
                    // list plus one, locked whenever the parent is on. Example: with Generate
                    // Reports at index 3, Generate Report from Template is inserted at index 4.
                    // First throws if the parent setting is not in the group.
                    void insertBelow(Guid existingSettingGuid)
                    {
                        settings.Insert(group.Settings.AllSettings.ToList().IndexOf(group.Settings.AllSettings.FirstOrDefault((x) => x.ItemId == existingSettingGuid)) + 1, new UISetting()
                        {
                            DisplayName = this.GetDisplayString(setting),
                            Enabled = setting.IsEnabled,
                            ControlEnabled = !group.Settings.AllSettings.First((x) => x.ItemId == existingSettingGuid).IsEnabled,
                            Id = setting.ItemId,
                        });
                    }

                    if (setting.ItemId == SettingConstants.GenerateReportFromTemplateSettingGuid)
                    {
                        insertBelow(SettingConstants.GenerateReportsSettingGuid);
                    }
                    else if (setting.ItemId == SettingConstants.ApplyAnalysisTemplateSettingGuid)
                    {
                        insertBelow(SettingConstants.AnalyzeDataSettingGuid);
                    }
                    else
                    {
                        // Other settings keep the default ControlEnabled of true.
                        settings.Add(new UISetting()
                        {
                            DisplayName = this.GetDisplayString(setting),
                            Enabled = setting.IsEnabled,
                            Id = setting.ItemId,
                        });
                    }
                }

                this.Groups.Add(new UIGroup()
                {
                    Name = group.Name,
                    Id = group.Id,
                    Settings = settings,
                });
            }

            // The collection reports its own changes; this call also refreshes bindings to the
            // Groups property itself.
            this.RaisePropertyChanged("Groups");

            // Selecting a group hooks its coupling handlers; with no stored groups, nothing is
            // selected.
            if (this.Groups.Count != 0)
            {
                this.SelectedGroup = this.Groups.First();
            }
        }

        /// <summary>
        /// Select from library of localized strings the user string that corresponds to this setting.
        /// If one is not found, default to the internal setting description
        /// </summary>
        private string GetDisplayString(IGuardianSetting setting)
        {
            if (this.SettingToLocalizedString.ContainsKey(setting.ItemId) == true)
            {
                return this.SettingToLocalizedString[setting.ItemId];
            }

            // The fallback is the internal description behind a fixed prefix, not the bare
            // description.
            return "Unknown Display Text: " + setting.InternalDescription;
        }

        /// <summary>
        /// Clearing the selection runs the setter's unhooking, so the selected group's settings no
        /// longer reference this view model's handler.
        /// </summary>
        public void Dispose()
        {
            this.SelectedGroup = null;
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers in this class pass the property name explicitly instead of relying on
        /// CallerMemberName.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
