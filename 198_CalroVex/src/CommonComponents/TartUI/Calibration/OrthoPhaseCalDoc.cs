/*
 * Describes the phase calibration run by the script "OspPhaseCal". Its geometry check passes only
 * on an Ares instrument whose active geometry is a three-point bending fixture. An Ares with any
 * other geometry gets an error box.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.TartUI.Properties;
using System.Drawing;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class OrthoPhaseCalDoc : ScriptCalDoc
    {
        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.OrthoPhaseCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalOrthoPhaseShortTitle));

        public override string Description => Resources.AresCalOrthoPhaseDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalOrthoPhaseTitle));

        /// <summary>
        /// Static large gears image shared with Image32; Image16 uses the small one.
        /// </summary>
        public static Image DocumentImage
        {
            get { return Resources.gears_large; }
        }

        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.gears;

        [Localizable(false)]
        public override string ScriptName => "OspPhaseCal";

        public override string PromptStr
        {
            get { return (Resources.AresCalOrthoPhasePrompt); }
        }
        #endregion

        public override bool checkGeometry()
        {
            // Starts false, so an RSA, a DMA or no instrument at all returns false without any
            // message.
            bool goodGeom = false;
            if (IsAres)
            {
                var threePoint = ActiveGeom as ThreePointBendingFixture;
                goodGeom = threePoint != null;

                // The box title is built by buildTitle from AresCalPhaseTitle. buildTitle needs a
                // non-null Ares, which IsAres guarantees here.
                if (!goodGeom) TAMessageBox.Show(Resources.AresCalOrthoPhaseBadGeomAres, buildTitle(Resources.AresCalPhaseTitle), System.Windows.Forms.MessageBoxIcon.Error, "");
            }

            return goodGeom;
        }

    }
}
