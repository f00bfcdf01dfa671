/*
 * Describes the steel phase calibration, whose script name and accepted geometry both depend on
 * instrument type. Ares needs a rectangular torsion fixture, RSA a three-point bending fixture,
 * and DMA a clamp of type ReadyFilm, ReadyPlate or ShearSandwich. A mismatch shows an
 * instrument-specific error box and makes checkGeometry return false. Building the document clears
 * SuppressData on the instrument.
 */
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Utils;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class PhaseCalDoc : ScriptCalDoc
    {
        #region constructor
        public PhaseCalDoc()
        {
            // DMA must yield an AresG2Instrument at construction; otherwise Ares is null and this
            // assignment throws.
            Ares.SuppressData = false;
        }
        #endregion

        #region ICalDoc implementation

        public override AresCalDocType CalType => AresCalDocType.PhaseCal;

        public override string Title => (instrumentPrefixTitle(Resources.AresCalPhaseShortTitle));

        public override string Description => Resources.AresCalPhaseDesc;

        public override string Header => (instrumentPrefixTitle(Resources.AresCalPhaseTitle));

        public static Image DocumentImage
        {
            get { return Resources.gears_large; }
        }

        public override Image Image32 => DocumentImage;

        public override Image Image16 => Resources.gears;

        [Localizable(false)]
        public override string ScriptName => IsDMA ? "SteelCalDMA" : "SteelCalLinear";

        public override string PromptStr
        {
            get { return (Resources.AresCalPhasePrompt); }
        }
        #endregion

        public override  bool checkGeometry()
        {
            // Stays false when no instrument type matches, and no box is shown in that case.
            bool goodGeom = false;
            if (IsAres)
            {
                TorsionFixture torSample= ActiveGeom as TorsionFixture;
                // A null or non-torsion geometry yields false through ?. and ?? instead of
                // throwing.
                goodGeom = torSample?.IsRectangular ?? false;
                if (!goodGeom) TAMessageBox.Show(Resources.AresCalPhaseBadGeomAres, buildTitle(Resources.AresCalPhaseTitle), System.Windows.Forms.MessageBoxIcon.Error, "");
            }
            else if (IsRSA)
            {
                goodGeom = ActiveGeom is ThreePointBendingFixture;

                if (!goodGeom) TAMessageBox.Show(Resources.AresCalPhaseBadGeomRSA, buildTitle(Resources.AresCalPhaseTitle), System.Windows.Forms.MessageBoxIcon.Error, "");
            }
            else if (IsDMA)
            {
                if(ActiveGeom is DMAClampGeometry)
                {
                    // Example: a DMA clamp with GeomType ShearSandwich passes. Any other clamp
                    // type, or a geometry that is not a DMAClampGeometry, fails.
                    var clamp = ActiveGeom as DMAClampGeometry;
                    goodGeom = clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ReadyFilm ||
                                clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ReadyPlate ||
                                clamp.GeomType == SimpleStepGeometry.SimpleStepGeomType.ShearSandwich;
                }

                // Every failed DMA case shows the DMA message, but the title still comes from
                // AresCalPhaseTitle.
                if (!goodGeom) TAMessageBox.Show(Resources.AresCalPhaseBadGeomDMA, buildTitle(Resources.AresCalPhaseTitle), System.Windows.Forms.MessageBoxIcon.Error, "");
            }

            return goodGeom;
        }
    }
}
