/*
 * Dialog that reads the models from a chosen file and shows them in a panel for picking. Models
 * first holds every model read; pressing OK narrows it to the panel's selection.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI.Properties;
namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
    public partial class UserModelImportDialog : TADialogTemplate
    {
        private UserModelPanel _userModelPanel;

        public List<AnalysisUserModelRepresentation> Models { get; private set; }

        public UserModelImportDialog(string fileName)
        {
            InitializeComponent();
            Title = Resources.ImportUserDefinedModels;
            Models = AnalysisUserModelRepresentationList.Read(fileName).UserModels;
        }

        private void UserModelImportDialog_Load(object sender, System.EventArgs e)
        {
            // The panel is created here and not in the constructor, so OnOk relies on Load having
            // already run.
            _userModelPanel = new UserModelPanel(Models) { EditDisabled = true };
            SetContentPanel(_userModelPanel);
        }

        protected override void OnOk()
        {
            Models = _userModelPanel.SelectedModels;
        }
    }
}
