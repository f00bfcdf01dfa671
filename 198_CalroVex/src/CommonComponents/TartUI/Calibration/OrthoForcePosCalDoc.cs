/*
 * Describes the force/position calibration run by the script "OspForcePosCal". It has prefixed
 * title and header, a single prompt and gears icons, and uses the inherited geometry check and
 * CalTD unchanged.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OrthoForcePosCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OSPForcePosCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalOrthoForcePosShortTitle));

        public override string Description => Resources.AresCalOrthoForcePosDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalOrthoForcePosTitle));

        /// <summary>
        /// Static, so the large gears image is available without an instance. Image32 returns it,
        /// while Image16 uses the small gears.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears_large; }
        }

        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.gears;

        /// <summary>
        /// A fixed script identifier, so it is marked not localizable.
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "OspForcePosCal";

        public override string PromptStr
        {
            get { return (Resources.AresCalOrthoForcePosPrompt); }
        }
        #endregion

    }
}
