/*
 * Supplies the metadata for the script-run DMA inertia phase calibration: calibration type,
 * resource text, gear icons and script name. It is the only script document shown whose Title, not
 * just its Header, goes through instrumentPrefixTitle, so both texts name the instrument.
 */
using System.Drawing;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAInertiaPhaseCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAInertiaPhase; }
        }
        public override string Title
        {
            get
            {
                // Because Title is prefixed, even the short label changes with the connected
                // instrument type.
                return instrumentPrefixTitle(Properties.Resources.DMAInertiaPhaseCalShortTitle);
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.DMAInertiaPhaseCalDesc;
            }
        }
        public override string Header
        {
            get
            {
                return instrumentPrefixTitle(Properties.Resources.DMAInertiaPhaseCalTitle);
            }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.gears_large; }
        }

        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.gears; }
        }

        [Localizable(false)]
        public override string ScriptName
        {
            // The script name is not derived from the class or CalType name; it is returned
            // exactly as written.
            get { return "InertiaPhase"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.DMAInertiaPhaseCalPrompt; 
            }
        }

        #endregion

        public DMAInertiaPhaseCalDoc() : base() { }
    }
}
