/*
 * Describes the DMA steady rate calibration as a script-run document: calibration type, plain
 * resource text with no instrument prefix, gear icons and script name. The type member
 * (DMAStdyRateCal), the script name (DMAStdyRampCal) and the prompt resource
 * (DMASteadyRateCalPrompt) are all spelled differently. Each must be matched on its own when any
 * one of them is renamed.
 */
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAStdyRampCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAStdyRateCal; }
        }
        public override string Title 
        {
            get
            {
                return Properties.Resources.DMAStdyRampCalDoc_ShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.DMAStdyRampCalDoc_Description;
            }
        }
        public override string Header
        {
            get
            {
                return Properties.Resources.DMAStdyRampCalDoc_Header;
            }
        }

        /// <summary>
        /// The static DocumentImage is the small icon and serves Image16, while Image32 returns the
        /// large one directly.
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
            get { return "DMAStdyRampCal"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.DMASteadyRateCalPrompt; 
            }
        }
        #endregion

        public DMAStdyRampCalDoc() : base() { }


    }
}
