/*
 * Panel that hosts an options page and reports back to it. Validation always passes, and saving
 * forwards to ParentPanel when one is set, always reporting success whatever earlier panels did.
 */
using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;

namespace CalroVex.CommonComponents.TartUI.Options
{
    public class AresOptionsPanel : Panel, IOptionsPanel
    {
        public IAresPanelParent ParentPanel { get; set; }
        public String PanelName { get; set; }
        #region IOptionsPanel Members

        public bool Validate()
        {
            return true;
        }

        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if(ParentPanel != null)
                ParentPanel.SaveDataChanges();

            return true;
        }

        #endregion
    }
}
