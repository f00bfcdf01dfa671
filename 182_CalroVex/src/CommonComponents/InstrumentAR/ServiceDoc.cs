/*
 * Defines the AR instrument's service document. It holds a service view, created through the
 * instrument's view factory at construction and again on CreateDefaultViews, and made the active
 * view. The title, message title, image and description come from resources. The file name setter
 * stores its value in the base, but the getter still returns the service title. OpenSection hands
 * a section name to the first service view, when one exists.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using System.Drawing;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Service document.
    /// </summary>
    internal class ServiceDoc : InstrumentBaseDoc
    {
        #region Constructor

        public ServiceDoc(ArInstrument instrument)
            : base(instrument)
        {
            // The base constructor has already set Instrument, which the view factory lookup
            // reads. With a null instrument the factory is null and creating the view throws.
            AddDefaultViews();
        }

        #endregion
        
        #region CalibrationBaseDoc Overrides

        public override string FileName
        {
            get
            {
                return Resources.ServiceTitle;
            }
            set
            {
                // Kept in the base, but the getter above never returns it.
                base.FileName = value;
            }
        }

        public override ArInstrumentDocumentType InstrumentDocumentType
        {
            get { return ArInstrumentDocumentType.Service; }
        }

        public static System.Drawing.Image DocumentImage
        {
            get { return Resources.toolbox16; }
        }

        public static string DocumentTitle
        {
            get { return Resources.ServiceItemName; }
        }

        public static string DocumentDescription
        {
            get { return Resources.ServiceDescription; }
        }

        public override string DocumentMessageTitle
        {
            get { return Resources.ServiceTitle; }
        }

        /// <summary>
        /// Finds a ICalibrationViewSettings in the document and sets ICalibrationViewSettings.OpenSection.
        /// </summary> 
        /// <param name="sectionToOpen">Name of the section to open</param>
        public override void OpenSection(string sectionToOpen)
        {
            // A direct cast of a null lookup stays null and is skipped below. A found view must
            // implement ICalibrationViewSettings or the cast throws.
            ICalibrationViewSettings settings = (ICalibrationViewSettings)FindFirstView((int)AppViewType.Service);

            if(settings!= null)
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
            IAppViewSettings serviceView = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Service);
            AddView(serviceView);

            // The new service view becomes the document's active view.
            ActiveView = serviceView;
        }

        #endregion
    }
}
