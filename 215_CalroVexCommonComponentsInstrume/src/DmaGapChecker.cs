/*
 * Adds a clamp-length check for DMA clamp geometries on top of the generic gap check. CheckGap
 * compares the geometry's measured length with its clamp spacer length. When they differ by more
 * than 10 percent, it blocks the run and shows a Yes/No box, and a Yes sends a "ClampChange"
 * command to the application through ShowClampCalibration. Other geometries and clamp types pass
 * with the run allowed.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class DmaGapChecker : GapChecker
    {
        #region Private Properties

        private AresG2Instrument LocalInstrument { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// The base gets the instrument's stage-control bucket and the ControlGap scalar id. The
        /// instrument is also kept as an AresG2Instrument so ShowClampCalibration can read
        /// IsOnline.
        /// </summary>
        public DmaGapChecker(RheologyGeometry geometryToCheck, AresG2Instrument instrument)
            : base(geometryToCheck, instrument, instrument.StageControl.Bucket, RheologyScalarIds.ControlGap)
        {
            LocalInstrument = instrument;
        }

        #endregion

        #region Public Methods

        public override bool CheckGap(GapSettingType gapSettingType)
        {
            bool allowRun = true;
            // A geometry that is not a DMAClampGeometry fails the cast and leaves allowRun true.
            DMAClampGeometry geometry = GeometryToCheck as DMAClampGeometry;
            if (geometry != null)
            {
                // Only these three clamp types are length-checked; any other clamp type is allowed
                // to run.
                if ((geometry.GeomType == SimpleStep.SimpleStepGeometry.SimpleStepGeomType.DualCantileverSM) ||
                    (geometry.GeomType == SimpleStep.SimpleStepGeometry.SimpleStepGeomType.TensionFilmSM) ||
                    (geometry.GeomType == SimpleStep.SimpleStepGeometry.SimpleStepGeomType.TorsionRectSM))
                {
                    double measuredLength = geometry.Length;
                    double expectedLength = geometry.ClampSpacerLength;
                    // A zero or negative spacer length skips the check, which also keeps the
                    // division below from dividing by zero.
                    if (expectedLength > 0)
                    {
                        double r = System.Math.Abs(measuredLength - expectedLength);
                        // The difference is taken relative to the expected length. For example,
                        // 11.5 measured against 10 expected gives 15 percent and blocks the run,
                        // while 10.9 gives 9 percent and passes.
                        double percentDifferent = r * 100 / expectedLength;
                        if (percentDifferent > 10.0)
                        {   // tell user length mismatch, redo clamp cailbrateion
                            allowRun = false;
                            // The run stays blocked whichever button is chosen; the answer only
                            // decides whether clamp calibration is requested.
                            DialogResult result = TAMessageBox.Show(MainApp.App.MainForm, 
                                Properties.Resources.ExperimentRunTitle,
                                Properties.Resources.ClampSizeMismatch,
                                MessageBoxButtons.YesNo,
                                MessageBoxIcon.Exclamation,
                                string.Empty,
                                () => DialogResult.No);

                            if (result == DialogResult.Yes)
                            {
                                ShowClampCalibration();
                            }

                        }
                    }
                }
            }

            return allowRun;
        }

        private void ShowClampCalibration()
        {
            // Calibration is requested only when the instrument is online and the call is already
            // on the UI thread. Otherwise nothing further happens after the message box.
            if (LocalInstrument.IsOnline && !MainApp.App.InvokeRequiredForUI)
            {
                ICmdConsumer consumer = MainApp.App as ICmdConsumer;
                if (consumer != null)
                {
                    // The request goes through the application's command handling as a menu-item
                    // wrapper keyed "ClampChange". If the application is not an ICmdConsumer, the
                    // request is skipped.
                    MenuItemWrapper item = new MenuItemWrapper("ClampChange");
                    consumer.HandleCmd(item);
                }
            }
        }
        #endregion
    }
}
