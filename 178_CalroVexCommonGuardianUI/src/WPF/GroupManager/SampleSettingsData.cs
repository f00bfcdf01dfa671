/*
 * Exposes a GroupEditingDesignTimeViewModel, already filled with sample groups, as ViewModel.
 */
namespace CalroVex.Common.GuardianUI.WPF.GroupManager
{
    public class SampleSettingsData
    {
        public GroupEditingDesignTimeViewModel ViewModel { get; set; }

        public SampleSettingsData()
        {
            ViewModel = new GroupEditingDesignTimeViewModel();
        }
    }
}
