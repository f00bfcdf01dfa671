/*
 * Describes the RSA deflection calibration run by the script "rsaDeflectionCal". It has a fixed
 * prompt, an instrument-prefixed header and TocDef.MIX_1 as CalTD.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class RSADeflectionCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.RSADeflection;

        /// <summary>
        /// The title is the bare resource, without the prefix that Header adds.
        /// </summary>
        public override string Title => (Resources.rsaDeflectionCalShortTitle);

        public override string Description => Resources.rsaDeflectionCalDesc;

        public override string Header => (instrumentPrefixTitle(Resources.rsaDeflectionCalTitle));

        [Localizable(false)]
        public override string ScriptName => "rsaDeflectionCal";

        public override string PromptStr
        {
            get { return (Resources.rsaDeflectionCalPrompt); }
        }
        #endregion

        /// <summary>
        /// Replaces the inherited CalTD; ScriptCalDoc.ToString prints it.
        /// </summary>
        public override TocDef CalTD => TocDef.MIX_1;

    }
}
