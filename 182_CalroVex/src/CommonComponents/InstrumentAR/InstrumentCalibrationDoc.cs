/*
 * Document for an AR instrument's calibrations whose constructor adds one calibration view and
 * makes it the active view; CreateDefaultViews repeats the same step. OpenSection passes a section
 * name to that view, and the small icon picks the DHR or AR image from the instrument.
 */
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Res = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;


namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// CalibrationDoc that can be associated with an Instrument.
    /// </summary>
    internal class InstrumentCalibrationDoc : InstrumentBaseDoc
    {
        public InstrumentCalibrationDoc(ArInstrument instrument)
            : base(instrument)
        {
            AddDefaultViews();
        }

        public override string FileName
        {
            get { return Res.InstrumentCalibrationsTitle; }
            // The setter stores the name in the base, but the getter above always returns the
            // resource title, so a name that is set is not read back here.
            set { base.FileName = value; }
        }

        /// <summary>
        /// Type of instrument document.
        /// </summary>
        public override ArInstrumentDocumentType InstrumentDocumentType => ArInstrumentDocumentType.InstrumentCalibrations;

        public static Image ArDocumentImage => Res.arinstrument_small;

        public static Image DhrDocumentImage => Res.dhrinstrument_small;

        public static string DocumentTitle => Res.InstrumentCalibrationItemName;

        public static string DocumentDescription => Res.InstrumentCalibrationDescription;

        /// <summary>
        /// Title in the message log
        /// </summary>
        public override string DocumentMessageTitle => Res.InstrumentCalibrationTitle;

        public override void OpenSection(string sectionToOpen)
        {
            // If no calibration view exists, or it does not implement ICalibrationViewSettings,
            // the section request is ignored.
            var calibrationView = FindFirstView((int)AppViewType.InstrumentCalibration) as ICalibrationViewSettings;
            if (calibrationView != null)
                calibrationView.OpenSection = sectionToOpen;
        }

        public override void CreateDefaultViews()
        {
            AddDefaultViews();
        }

        /// <summary>
        /// A null Instrument falls back to the AR image.
        /// </summary>
        public override Image Image16 =>
            MakeFullImage((Instrument != null && Instrument.IsDhrInstrument)
                    ? DhrDocumentImage
                    : ArDocumentImage);

        public override string ToString()
        {
            return DocumentTitle;
        }

        private void AddDefaultViews()
        {
            var view = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.InstrumentCalibration);
            AddView(view);
            // The newly created view becomes active, replacing any earlier active view.
            ActiveView = view;
        }
    }
}
