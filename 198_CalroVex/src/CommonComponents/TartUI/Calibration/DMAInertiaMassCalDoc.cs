/*
 * Describes the DMA inertia mass calibration as a script-run document, returning a fixed type,
 * text, icons and script name. Title and Header are plain resource strings, with no instrument
 * name put in front.
 */
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAInertiaMassCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAInertiaMass; }
        }
        public override string Title
        {
            get
            {
                return Properties.Resources.DMAInertiaMassCalDoc_ShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.DMAInertiaMassCalDoc_Description;
            }
        }
        public override string Header
        {
            get
            {
                return Properties.Resources.DMAInertiaMassCalDoc_Header;
            }
        }

        /// <summary>
        /// DocumentImage returns the small gears icon and feeds Image16, while Image32 names the
        /// large icon on its own. Changing the class-level image therefore changes only the small
        /// icon.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Properties.Resources.gears; }
        }

        public override Image Image32
        {
            get { return Properties.Resources.gears_large; }
        }

        public override Image Image16
        {
            get { return DocumentImage; }
        }

        [Localizable(false)]
        public override string ScriptName
        {
            // The script name uses the same text as the CalType member DMAInertiaMass.
            get { return "DMAInertiaMass"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.DMAInertiaMassCalPrompt; 
            }
        }
        #endregion

        public DMAInertiaMassCalDoc() : base() { }


    }
}
