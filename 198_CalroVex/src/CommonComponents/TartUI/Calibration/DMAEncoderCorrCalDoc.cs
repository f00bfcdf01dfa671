/*
 * Defines the encoder correction calibration as a script-run document, returning its calibration
 * type, resource text, gear icons and script name. Unlike the encoder and inertia phase documents,
 * its Header is plain resource text with no instrument prefix.
 */
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAEncoderCorrCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.DMAEncoderCorrCal; }
        }
        public override string Title
        {
            get
            {
                return Properties.Resources.DMAEncoderCorrCalDoc_ShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.DMAEncoderCorrCalDoc_Description;
            }
        }
        public override string Header
        {
            get
            {
                return Properties.Resources.DMAEncoderCorrCalDoc_Header;
            }
        }

        /// <summary>
        /// Here the static DocumentImage is the small gears image and backs Image16. Image32
        /// returns the large image directly, which reverses the arrangement in DMAEncoderCalDoc.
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

        /// <summary>
        /// Kept out of localization because the script name is a fixed identifier.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName
        {
            get { return "DMAEncoderCorrCal"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.DMAEncoderCorrCalPrompt; 
            }
        }
        #endregion

        public DMAEncoderCorrCalDoc() : base() { }


    }
}
