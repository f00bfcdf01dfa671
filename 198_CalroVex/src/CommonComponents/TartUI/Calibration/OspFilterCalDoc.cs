/*
 * Describes the filter calibration run by the script "FilterCalOsp", with instrument-prefixed
 * title and header and a single prompt. It overrides neither the geometry check nor CalTD.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OspFilterCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OSPFilterCal;

        /// <summary>
        /// Both Title and Header are passed through instrumentPrefixTitle.
        /// </summary>
        public override string Title => (instrumentPrefixTitle(Resources.AresCalFilterOSPShortTitle));

        public override string Description => Resources.AresCalFilterOSPDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalFilterOSPTitle));

        /// <summary>
        /// A script identifier, not display text, so it is not localizable.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "FilterCalOsp";

        public override string PromptStr
        {
            get { return (Resources.AresCalFilterOSPPrompt); }
        }
        #endregion

    }
}
