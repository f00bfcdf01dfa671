/*
 * Describes the filter calibration run by the script "FilterCal". Both title and header pass
 * through instrumentPrefixTitle, and the operator prompt is picked by instrument type.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class FilterCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.FilterCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalFilterShortTitle));

        public override string Description => Resources.AresCalFilterDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalFilterTitle));

        [Localizable(false)]
        public override string ScriptName => "FilterCal";

        public override string PromptStr
        {
            get
            {
                // DMA is tested before RSA. The Ares prompt is the fallback, so it is also used
                // when no instrument is attached.
                if (IsDMA) return Resources.DMACalFilterPrompt;
                if (IsRSA) return Resources.RSACalFilterPrompt;
                return   Resources.AresCalFilterPrompt;
            }
        }
        #endregion

    }
}
