/*
 * Describes the impairment map calibration. It runs the script "ImpairMapCal", reports
 * TocDef.PARAM_15 as CalTD and shows the same prompt for every instrument type.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class ImpairmentsDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.Impairments;

        /// <summary>
        /// The title carries no instrument prefix, unlike Header.
        /// </summary>
        public override string Title => (Resources.AresCalImpairmentsShortTitle);

        public override string Description => Resources.AresCalImpairmentsDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalImpairmentsTitle));

        [Localizable(false)]
        public override string ScriptName => "ImpairMapCal";

        /// <summary>
        /// Overrides the inherited CalTD; ScriptCalDoc.ToString prints this value.
        /// </summary>
        public override TocDef CalTD => TocDef.PARAM_15;

        public override string PromptStr
        {
            get { return (Resources.AresCalImpairmentsPrompt); }
        }
        #endregion

    }
}
