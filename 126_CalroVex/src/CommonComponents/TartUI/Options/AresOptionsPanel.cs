/*
 * Panel that hosts an option page's controls, reports every validation as passing, and forwards
 * saving to the page set as ParentPanel.
 */
namespace CalroVex.CommonComponents.TartUI.G3.Options
{
    using System.Windows.Forms;
    using CalroVex.Common.PublicInterfaces.Utils;

    public class AresOptionsPanel : Panel, IOptionsPanel
    {
        public IAresPanelParent ParentPanel { get; set;}
        public string PanelName { get; set; }

        public AresOptionsPanel()
        {
        }

        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Returns true whatever the earlier panels did. With no ParentPanel, nothing is saved.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (ParentPanel != null)
            {
                ParentPanel.SaveDataChanges();
            }
            return true;
        }

    }
}
