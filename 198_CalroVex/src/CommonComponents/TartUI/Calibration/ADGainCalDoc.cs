/*
 * Describes the AD gain calibration as a scripted calibration document. It has fixed resource
 * strings for its titles and description, runs the script "ADGainCal", reports TocDef.DATA_PROD_10
 * as CalTD and picks the prompt by instrument type. Building it also clears SuppressData on the
 * connected instrument.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class ADGainCalDoc : ScriptCalDoc
    {
        #region constructor
        public ADGainCalDoc()
        {
            // DocMgr must yield an AresG2Instrument when this runs; otherwise Ares is null and
            // this assignment throws.
            Ares.SuppressData = false;
        }
        #endregion

        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.ADGainCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalADGainShortTitle));

        public override string Description => Resources.AresCalADGainDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalADGainTitle));

        [Localizable(false)]
        public override string ScriptName => "ADGainCal";

        public override string PromptStr
        {
            get
            {
                // Ares is tested first, then RSA. The DMA prompt is the fallback, so it is also
                // shown when no recognised instrument is attached.
                if (IsAres) return Resources.AresCalADGainPromptAres;
                if (IsRSA) return Resources.RSACalADGainPrompt;
                return Resources.DMACalADGainPrompt;
            }
        }
        #endregion

        /// <summary>
        /// Replaces the inherited CalTD; ScriptCalDoc.ToString prints this value.
        /// </summary>
        public override TocDef CalTD => TocDef.DATA_PROD_10;

    }
}
