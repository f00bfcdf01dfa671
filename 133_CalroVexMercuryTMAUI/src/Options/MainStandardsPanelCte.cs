using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.TmaUI.Options
{
    /// <summary>
    /// Options panel for the available CTE standards.
    /// </summary>
    public class MainStandardsPanelCte : System.Windows.Forms.Panel, CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel
    {

        /// <summary>
        /// The panel name is fixed text and must not be translated.
        /// </summary>
        [Localizable(false)]
        public static string panelName = "OptionCpStandards";

        /// <summary>
        /// Gets or sets the instrument that receives the modified standards.
        /// </summary>
        public TriosMercuryCommonInstrument TriosMercuryTMA { get; set; }

        private bool _dirty = false;
        public List<MercuryCTEStandard> ModifiedStandardList;

        /// <summary>
        /// Gets or sets a value indicating whether the panel contains data that has been modified
        /// and hasn't been saved yet.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return _dirty;
            }

            set
            {
                _dirty = value;
            }
        }

        /// <summary>
        /// Gets the name of the panel.
        /// </summary>
        public string PanelName
        {
            get
            {
                return panelName;
            }
        }

        public bool Validate()
        {
            // Nothing on this page needs checking before it is saved.
            return true;
        }

        /// <summary>
        /// Always returns true, so a failure while handing over or saving the standards cannot be
        /// reported through the return value; allPanelsBeforeSucceeded is ignored.
        /// </summary>
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            if (Dirty)
            {
                // The instrument receives the list reference itself, so the panel must set
                // ModifiedStandardList before Dirty is set, or null is handed over.
                TriosMercuryTMA.CTEStandardList = ModifiedStandardList;
                TriosMercuryTMA.SaveCTEStandardTableToFile();
                // Cleared only after the save returns, so an exception while saving leaves the
                // panel dirty.
                Dirty = false;
            }
            return true;
        }

        public void Dump()
        {
        }
    }
}
