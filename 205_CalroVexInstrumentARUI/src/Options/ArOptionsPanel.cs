using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;

namespace CalroVex.InstrumentARUI.Options
{
    public interface IArPanelParent
    {
        bool Validate();

        void SaveDataChanges();
    }

    /// <summary>
    /// Adapts the dialog's IOptionsPanel calls to the page that owns this panel through
    /// ParentPanel.
    /// </summary>
    public class ArOptionsPanel : Panel, IOptionsPanel
    {
        #region IOptionsPanels Members

        public IArPanelParent ParentPanel { set; get; }

        /// <summary>
        /// PanelName property Gets and Sets the PanelName.  This name is constant
        /// for each panel, and is used to ensure an item (group of panels) has valid names
        /// to show the panels
        /// </summary>
        /// <value>The name of the panel.</value>
        public string PanelName
        {
            get;
            set;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        /// <returns>true/false</returns>
        public bool Validate()
        {
            if (ParentPanel != null)
                return ParentPanel.Validate();
            return true;
        }

        /// <summary>
        /// Saves the data changes.
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded">if set to <c>true</c> [all panels before succeeded].</param>
        /// <returns>true/false</returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (ParentPanel != null)
            {
                ParentPanel.SaveDataChanges();
            }
            return true;
        }

        #endregion

        /// <summary>
        /// Dispose the component.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Clears the parent reference so the panel no longer points at its page after
            // disposal.
            ParentPanel = null;
            base.Dispose(disposing);
        }
    }
}
