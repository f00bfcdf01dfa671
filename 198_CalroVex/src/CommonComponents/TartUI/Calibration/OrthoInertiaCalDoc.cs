/*
 * Describes the inertia calibration run by the script "OspInertiaCal". It has prefixed title and
 * header, a single prompt and gears icons, and takes the inherited geometry check and CalTD as
 * they are.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OrthoInertiaCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OSPInertiaCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalOrthoInertiaShortTitle));

        public override string Description => Resources.AresCalOrthoInertiaDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalOrthoInertiaTitle));

        /// <summary>
        /// Static large gears image returned by Image32; Image16 uses the small gears resource.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears_large; }
        }

        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.gears;

        /// <summary>
        /// A script identifier rather than user text, hence Localizable(false).
        /// </summary>
        [Localizable(false)]
        public override string ScriptName => "OspInertiaCal";

        public override string PromptStr
        {
            get { return (Resources.AresCalOrthoInertiaPrompt); }
        }
        #endregion

    }
}
