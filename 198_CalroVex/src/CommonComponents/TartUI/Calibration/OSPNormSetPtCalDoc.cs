/*
 * Describes the normal set point calibration, which runs the script "CalibrateNormSetpointInput"
 * with one fixed prompt. Title and header both pass through instrumentPrefixTitle, and the
 * inherited geometry check and CalTD are kept.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OSPNormSetPtCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OSPNormSetPtCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalOSPNormalSetPtShortTitle));

        public override string Description => Resources.AresCalOSPNormalSetPtDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalOSPNormalSetPtTitle));

        /// <summary>
        /// A script identifier, not display text, so it is excluded from localization.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "CalibrateNormSetpointInput";

        public override string PromptStr
        {
            get { return (Resources.AresCalOSPNormalSetPtPrompt); }
        }
        #endregion

    }
}
