/*
 * Supplies the GroupEditing control with sample data at design time through members that match
 * those its code-behind calls. On construction it fills Groups with two hard-coded groups and
 * selects the first. AddUser and RemoveSelectedUser change the list and move the selection,
 * raising PropertyChanged so the view refreshes. The SelectedGroup setter keeps a PropertyChanged
 * handler on the selected group's reports or analysis setting, and that handler locks the paired
 * template setting on while its source is enabled. SaveSettings returns true without doing
 * anything, and Dispose is empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.GuardianUI.Properties;
namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    /// <summary>
    /// Design time view model for the GroupEditing control
    /// </summary>
    public class GroupEditingDesignTimeViewModel : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Backing field for SelectedGroup; the setter reads it before replacing it so the handler
        /// on the previous group can be detached.
        /// </summary>
        private UIGroup _selectedGroup;
        public GroupEditingDesignTimeViewModel()
        {
            this.InitializeUIGroups();
        }


        public ObservableCollection<UIGroup> Groups { get; set; } = new ObservableCollection<UIGroup>();
        /// <summary>
        /// Gets if the user is allowed to change the settings
        /// </summary>
        public Boolean CanChange { get; }


        public bool UserCanEdit => true;

        /// <summary>
        /// Removing needs a selected group; the SelectedGroup setter raises this property too, so
        /// bound controls refresh when the selection changes.
        /// </summary>
        public bool UserCanRemove
        {
            get
            {
                if (SelectedGroup == null)
                {
                    return false;
                }

                return true;
            }
        }



        public UIGroup SelectedGroup
        {

            get
            {
                return _selectedGroup;
            }
            set
            {

                // Detaches from the outgoing group first so a deselected group's setting no longer
                // drives coupling; FirstOrDefault picks only the first setting whose Id matches
                // either constant, so at most one setting per group is hooked.
                if (_selectedGroup != null)
                {
                    var generateReports = SelectedGroup.Settings.FirstOrDefault(x => x.Id == SettingConstants.GenerateReportsSettingGuid || x.Id == SettingConstants.AnalyzeDataSettingGuid);
                    if (generateReports != null)
                        generateReports.PropertyChanged -= CoupledSetting_PropertyChanged;
                }

                _selectedGroup = value;
                if (_selectedGroup != null)
                {
                    var generateReports = SelectedGroup.Settings.FirstOrDefault(x => x.Id == SettingConstants.GenerateReportsSettingGuid || x.Id == SettingConstants.AnalyzeDataSettingGuid);
                    if (generateReports != null)
                        generateReports.PropertyChanged += CoupledSetting_PropertyChanged;
                }
                RaisePropertyChanged(nameof(SelectedGroup));
                RaisePropertyChanged(nameof(UserCanRemove));
            }
        }
        /// <summary>
        /// Fires on any property change of the hooked setting, not only Enabled. The sender's Id
        /// picks the paired setting: reports map to the report template setting and analysis to the
        /// analysis template setting; any other Id throws. Example: when Generate Reports becomes
        /// enabled, the template setting is set enabled and its control is locked; when it is
        /// disabled again the control is unlocked, but the template setting keeps its enabled
        /// value.
        /// </summary>
        private void CoupledSetting_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UISetting coupledSetting = null;
            var generateReports = (UISetting)sender;
            // With no selected group, coupledSetting stays null and nothing changes.
            if (null != SelectedGroup)
            {
                Guid coupledSettingGuid;
                if (generateReports.Id == SettingConstants.GenerateReportsSettingGuid)
                { coupledSettingGuid = SettingConstants.GenerateReportFromTemplateSettingGuid; }
                else if (generateReports.Id == SettingConstants.AnalyzeDataSettingGuid)
                {
                    coupledSettingGuid = SettingConstants.ApplyAnalysisTemplateSettingGuid;
                }
                else
                {
                    throw new InvalidOperationException("Can only couple template permissions for Generate Reports and Analyze Data");
                }

                coupledSetting = SelectedGroup.Settings.FirstOrDefault(x => x.Id == coupledSettingGuid);
            }
            //Couple Generate With Template Generation
            if (coupledSetting != null)
            {
                //Template Setting Follows same value as generate Reports
                if (generateReports.Enabled)
                {
                    coupledSetting.Enabled = true;
                    coupledSetting.ControlEnabled = false;
                }
                //Gets UnCoupled
                else
                {
                    coupledSetting.ControlEnabled = true;
                }
            }
        }


        /// <summary>
        /// Property to hold a dictionary from setting guid to the display string for it
        /// </summary>
        public Dictionary<Guid, string> SettingToLocalizedString
        {
            // Each read builds a new dictionary whose keys come from Guid.NewGuid, so the keys
            // differ on every read.
            get
            {
                var dictionary = new Dictionary<Guid, string>()
                {
                    {Guid.NewGuid(), "TEST"},
                    {Guid.NewGuid(), "TEST2"},
                    {Guid.NewGuid(), "TEST3"},
                    {Guid.NewGuid(), "TEST4"},
                    {Guid.NewGuid(), "TEST5"},
                    {Guid.NewGuid(), "TEST6"},
                    {Guid.NewGuid(), "TEST7"},
                    {Guid.NewGuid(), "TEST8"},
                    {Guid.NewGuid(), "TEST9"},
                    {Guid.NewGuid(), "TEST10"},
                    {Guid.NewGuid(), "TEST11"},
                    {Guid.NewGuid(), "TEST12"},
                    {Guid.NewGuid(), "TEST13"},
                    {Guid.NewGuid(), "TEST14"},
                    {Guid.NewGuid(), "TEST15"},
                    {Guid.NewGuid(), "TEST16"},
                    {Guid.NewGuid(), "TEST17"},
                    {Guid.NewGuid(), "TEST18"},
                };
                return dictionary;
            }
        }


        /// <summary>
        /// Method to save the setting changes
        /// </summary>
        /// <returns></returns>
        public bool SaveSettings()
        {
            return true;
        }

        /// <summary>
        /// Adds a group with an empty settings list and a fresh Id, then selects it; since it has
        /// no reports or analysis setting, no coupling handler is attached.
        /// </summary>
        public void AddUser()
        {
            var newSettings = new ObservableCollection<UISetting>();
            Groups.Add(new UIGroup { Settings = newSettings, Id = Guid.NewGuid(), Name = Resources.NewGroup });

            RaisePropertyChanged(nameof(Groups));
            SelectedGroup = Groups.Last();

        }

        public void RemoveSelectedUser()
        {
            // Keeps at least one group: with one or zero groups nothing is removed.
            if (Groups.Count <= 1)
            {
                return;
            }

            // SelectedGroup must not be null here, because its Id is read without a check. The
            // stored index is where the following group lands after removal. Example: with three
            // groups and index 1 removed, index 1 now holds the old third group; removing index 2
            // leaves two groups, and since 2 is not below 2 the new last group is selected.
            int lastGroup = Groups.IndexOf(Groups.FirstOrDefault(x => x.Id == SelectedGroup.Id)); //Store index for next group if exists
            Groups.Remove(Groups.FirstOrDefault(x => x.Id == SelectedGroup.Id));
            RaisePropertyChanged(nameof(Groups));

            if (lastGroup < Groups.Count)
            {
                SelectedGroup = Groups[lastGroup]; //Select Next Group in list
            }
            else
            {
                SelectedGroup = Groups.Last();
            }
        }

        /// <summary>
        /// Clears Groups and adds an Admin group of eighteen enabled sample settings and a second
        /// group of two, the second disabled. Clear leaves _selectedGroup pointing at the old
        /// object, so the final SelectedGroup assignment still detaches that group's handler.
        /// </summary>
        public void InitializeUIGroups()
        {
            Groups.Clear();
            UIGroup grp = new UIGroup();
            grp.Id = Guid.NewGuid();
            grp.Name = "Admin";
            grp.Settings = new ObservableCollection<UISetting>() {new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING15523", Id= Guid.NewGuid(), ControlEnabled = true, Enabled = true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = true}};
            Groups.Add(grp);
            UIGroup grp2 = new UIGroup();
            grp2.Id = Guid.NewGuid();
            grp2.Name = "Stand5656ard";

            grp2.Settings = new ObservableCollection<UISetting>() {new UISetting(){DisplayName = "TESTING5553", Id = Guid.NewGuid(), ControlEnabled = true, Enabled =true},
                new UISetting(){DisplayName = "TESTING345", Id = Guid.NewGuid(), ControlEnabled = true, Enabled = false}};
            Groups.Add(grp2);

            RaisePropertyChanged(nameof(Groups));

            if (Groups.Count != 0)
            {
                SelectedGroup = Groups.First();
            }
        }
        /// <summary>
        /// Method to get the display text for a setting
        /// </summary>
        /// <returns></returns>
        private String GetDisplayString(IGuardianSetting setting)
        {
            // Looks up the setting's ItemId in a freshly built dictionary; a missing key falls
            // back to a fixed prefix plus the setting's InternalDescription.
            if (SettingToLocalizedString.ContainsKey(setting.ItemId))
            {
                return SettingToLocalizedString[setting.ItemId];
            }
            else
            {
                return "Unknown Display Text: " + setting.InternalDescription;
            }
        }





        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when none is passed; the callers
        /// here all pass nameof explicitly.
        /// </summary>
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        #region IDisposable Support

        public void Dispose()
        {
        }



        #endregion
    }
}
