/*
 * Describes the motor torque correction calibration as a script-run document. Unlike the other
 * script documents shown, it also names a TocDef through CalTD. It overrides no image, so its
 * icons come from the base class.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AresLink.Toc09Def; 
using System.ComponentModel;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class MotorTqCorrCalDoc : ScriptCalDoc
    {
        #region Abstract Method Required Properties
        public override AresCalDocType CalType
        {
            get { return AresCalDocType.MotorTqCorr; }
        }
        public override string Title
        {
            get
            {
                return Properties.Resources.AresCalMotorTqShortTitle;
            }
        }
        public override string Description
        {
            get
            {
                return Properties.Resources.AresCalMotorTqDec;
            }
        }
        public override string Header
        {
            get
            {
                // Only the Header carries the instrument prefix; Title stays plain resource text.
                return instrumentPrefixTitle(Properties.Resources.AresCalMotorTqTitle);
            }
        }


        [Localizable(false)]
        public override string ScriptName
        {
            get { return "MotorTorqueCal"; }
        }

        /// <summary>
        /// Replaces the inherited CalTD default, which TartCalBaseDoc sets to (TocDef)0, with the
        /// motor torque correction entry.
        /// </summary>
        public override TocDef CalTD
        {
            get
            {
                return TocDef.eCalMtrTorqueCorrection;
            }
        }
        public override string PromptStr
        {
            get
            {
                return Properties.Resources.AresCalMotorTqPrompt; 
            }
        }
        #endregion

        public MotorTqCorrCalDoc() : base() { }


    }
}
