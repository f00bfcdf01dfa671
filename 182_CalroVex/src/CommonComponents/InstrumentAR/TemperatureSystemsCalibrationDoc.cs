/*
 * Defines the temperature system calibrations document for an AR instrument. It holds a
 * calibration view, created through the instrument's view factory at construction and again on
 * CreateDefaultViews, and made the active view. The file name, message title and list text all
 * come from the same calibrations title resource, and the image and description also come from
 * resources. Setting the file name stores it in the base, but the getter keeps returning the
 * title. OpenSection passes a section name to the first calibration view, when one exists.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using System.Drawing;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// TemperatureSystem Calibrations document.
    /// </summary>
    internal class TemperatureSystemsCalibrationDoc : InstrumentBaseDoc
    {
        #region Constructor

        /// <summary>
        ///  TemperatureSystem Calibrations document.
        /// </summary>
        public TemperatureSystemsCalibrationDoc(ArInstrument instrument)
            : base(instrument)
        {
            // Instrument was set by the base constructor and is needed here. With a null
            // instrument the view factory is null and creating the view throws.
            AddDefaultViews();
        }

        #endregion
        
        #region CalibrationBaseDoc Overrides
        public override string FileName
        {
            get
            {
                return Resources.TemperatureSystemsCalibrationsTitle;
            }
            set
            {
                // Kept in the base, but the getter above never returns it.
                base.FileName = value;
            }
        }

        public override ArInstrumentDocumentType InstrumentDocumentType
        {
            get { return ArInstrumentDocumentType.TemperatureSystemCalibrations; }
        }

        public static System.Drawing.Image DocumentImage
        {
            get { return Resources.environmental_small; }
        }

        public static string DocumentTitle
        {
            get { return Resources.TemperatureSystemsCalibrationsTitle; }
        }

        public static string DocumentDescription
        {
            get { return Resources.TemperatureSystemsCalibrationsDescription; }
        }

        public override string DocumentMessageTitle
        {
            get { return Resources.TemperatureSystemsCalibrationsTitle; }
        }

        /// <summary>
        /// Finds a ICalibrationViewSettings in the document and sets ICalibrationViewSettings.OpenSection.
        /// </summary>
        /// <param name="sectionToOpen">Name of the section to open</param>
        public override void OpenSection(string sectionToOpen)
        {
            // A direct cast of a null lookup stays null and is skipped below. A found view must
            // implement ICalibrationViewSettings or the cast throws.
            ICalibrationViewSettings settings = (ICalibrationViewSettings)FindFirstView((int)AppViewType.TemperatureSystemCalibration);

            if (settings != null)
            {
                settings.OpenSection = sectionToOpen;
            }
        }
        
        public override void CreateDefaultViews()
        {
            AddDefaultViews();
        }
        #endregion

        #region Override of Document

        public override Image Image16
        {
            get { return MakeFullImage(DocumentImage); }
        }

        public override string ToString()
        {
            return DocumentTitle;
        }

        #endregion

        #region Private operations

        private void AddDefaultViews()
        {
            IAppViewSettings calibrationView = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.TemperatureSystemCalibration);
            AddView(calibrationView);

            // The new calibration view becomes the document's active view.
            ActiveView = calibrationView;
        }

        #endregion
    }
}
