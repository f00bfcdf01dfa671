/*
 * Describes the normal position calibration that runs the script "CalibrateNormPosOutput". It has
 * a prefixed title and header, a fixed prompt and the inherited geometry check.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OspNormPosCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OSPNormPosCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalOSPNormalPositionShortTitle));

        public override string Description => Resources.AresCalOSPNormalPositionDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalOSPNormalPositionTitle));

        /// <summary>
        /// A fixed script identifier, excluded from localization.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "CalibrateNormPosOutput";

        public override string PromptStr
        {
            get { return (Resources.AresCalOSPNormalPositionPrompt); }
        }
        #endregion
    }
}
