/*
 * Represents the DMA clamp calibration entry. Its header text and large icon come from the
 * instrument's currently selected geometry, and run-state changes are blocked while the instrument
 * is running.
 */
using System.Drawing;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.TartUI.Calibration
{
    public class DMAClampCalDoc : TartCalBaseDoc
    {
        public override AresCalDocType CalType => AresCalDocType.DMAClampCal;

        public override string Title => Resources.DMAClampCalDoc_ShortTitle;

        public override string Description => Resources.DMAClampCalDoc_Description;

        public static Image DocumentImage
        {
            get { return Resources.DMAClampCalibration; }
        }

        public override Image Image16 => Resources.DMAClampCalibration;

        public override CalDocRunState DocState
        {
            get { return base.DocState; }
            // Values set while TartInstr.IsRunning is true are dropped, so the state cannot move
            // during a run.
            set
            {
                if (!TartInstr.IsRunning) base.DocState = value;
            }
        }

        public override string Header
        {
            get
            {
                // TartInstr must implement IInstrumentGeometry; otherwise the 'as' cast gives null
                // and the member access throws. With no geometry selected the header is empty.
                var geom = (TartInstr as IInstrumentGeometry).GeometryManager.SelectedGeometry;
                return geom != null ? geom.Name : string.Empty;
            }
        }

        public override Image Image32
        {
            get
            {
                // Gives null when no geometry is selected; otherwise the geometry's TypeImage is
                // converted with ToBitmap on every read.
                var geom = (TartInstr as IInstrumentGeometry).GeometryManager.SelectedGeometry;
                return geom?.TypeImage.ToBitmap();
            }
        }

    }
}
