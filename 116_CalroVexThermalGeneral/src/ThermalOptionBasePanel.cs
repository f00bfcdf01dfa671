using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Thermal CloneOptionPanel, contain the IOptionsPanel.
    /// </summary>
    public class ThermalOptionBasePanel :Panel, IOptionsPanel
    {
        private IOptionsPanel derivedOptionPanel=null;
        /// <summary>
        /// Thermal derived class that implements the interface IOptionsPanel.
        /// </summary>
        public IOptionsPanel DerivedOptionPanel
        {
            get
            {
                return derivedOptionPanel;
            }
            set
            {
                derivedOptionPanel = value;
            }
        }

        #region IOptionsPanel  Members
        /// <summary>
        /// The Panel name.
        /// </summary>
        public string PanelName
        {
            get
            {
                // With no inner panel the name is empty rather than null, so callers can show it
                // without a null check.
                if (DerivedOptionPanel!=null)
                    return DerivedOptionPanel.PanelName;
                else
                    return "";
            }
        }

        /// <summary>
        /// Do the validation for all panel contents when Click "OK" in the CloneOption dialog.
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            if (DerivedOptionPanel!=null)
                return DerivedOptionPanel.Validate();
            else
            {
                // With no inner panel there is nothing to check, so the dialog is allowed to
                // close.
                return true;
            }

        }

        /// <summary>
        /// Save the valid data .
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded">The flag which decide save or not for this panel.</param>
        /// <returns></returns>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // Starts true so a panel with no inner panel never blocks the saving chain.
            bool allPanelsCurrentSucceeded=true;
            // The incoming flag is passed on unchanged; whether to save when an earlier panel
            // failed is left to the inner panel.
            if (DerivedOptionPanel!=null)
                allPanelsCurrentSucceeded= DerivedOptionPanel.SaveDataChanges(allPanelsBeforeSucceeded);

            return allPanelsCurrentSucceeded; //return the all panels current are succeeded.
        }	
	
        #endregion
    }
}
