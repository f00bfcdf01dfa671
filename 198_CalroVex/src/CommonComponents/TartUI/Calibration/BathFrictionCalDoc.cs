/*
 * Describes the bath friction calibration as a script-run document by overriding members of
 * ScriptCalDoc. Each property returns a fixed calibration type, a resource string, an image or the
 * script name. Nothing is stored or computed here except the instrument prefix on the Header.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AresLink.Toc09Def; 
using System.ComponentModel;
using System.Drawing; 


namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class BathFrictionCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.BathFriction; }
        }
        public override string Title
        {
            get
            {
                return Properties.Resources.AresCalBathFrictionShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.AresCalMissingDesc;
            }
        }
        public override string Header
        {
            get
            {
                // Only Header goes through the inherited instrumentPrefixTitle, so it names the
                // instrument. Title and PromptStr are returned as plain resource text.
                return instrumentPrefixTitle(Properties.Resources.AresCalBathFrictionTitle);
            }
        }

        public static Image DocumentImage
        {
            get { return Properties.Resources.ParallelPlate2; }
        }

        /// <summary>
        /// Image32 reuses the static DocumentImage, so the large icon for the class and for an
        /// instance cannot drift apart. Image16 returns the smaller plate image instead.
        /// </summary>
        public override Image Image32
        {
            get { return DocumentImage; }
        }

        public override Image Image16
        {
            get { return Properties.Resources.Plate2; }
        }

        [Localizable(false)]
        public override string ScriptName
        {
            get { return "BathFriction"; }
        }

        public override string PromptStr
        {
            get
            {
                return Properties.Resources.AresCalBathFrictionPrompt; 
            }
        }
        #endregion

        public BathFrictionCalDoc() : base() { }


    }
}
