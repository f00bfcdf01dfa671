/*
 * Describes the motor map calibration. It runs the script "MotorMapCal", reports TocDef.PARAM_16
 * as CalTD and uses one prompt regardless of instrument type.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class MotorMapDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.MotorMap;

        /// <summary>
        /// The title is the plain resource; only Header goes through instrumentPrefixTitle.
        /// </summary>
        public override string Title => (Resources.AresCalMotorMapShortTitle);

        public override string Description => Resources.AresCalMotorMapDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalMotorMapTitle));

        [Localizable(false)]
        public override string ScriptName => "MotorMapCal";

        /// <summary>
        /// Replaces the inherited CalTD; ScriptCalDoc.ToString includes it.
        /// </summary>
        public override TocDef CalTD => TocDef.PARAM_16;

        public override string PromptStr
        {
            get { return (Resources.AresCalMotorMapPrompt); }
        }
        #endregion

    }
}
