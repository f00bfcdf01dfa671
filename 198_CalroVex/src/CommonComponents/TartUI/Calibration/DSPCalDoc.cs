/*
 * Defines the DSP calibration as a scripted calibration document. It runs the script "DSPCal" with
 * one prompt for every instrument type and keeps the inherited geometry check.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DSPCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.DSPCal;

        /// <summary>
        /// Unlike Header, the title is the bare resource with no instrument prefix.
        /// </summary>
        public override string Title => Resources.AresCalDSPShortTitle;

        public override string Description => Resources.AresCalDSPDesc;

        public override string Header => (instrumentPrefixTitle( Resources.AresCalDSPTitle) );

        /// <summary>
        /// A fixed script identifier rather than display text, so it is marked not localizable.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "DSPCal";

        public override string PromptStr
        {
            get { return (Resources.AresCalDSPPrompt); }
        }
        #endregion

    }
}
