using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using QSeriesResults = CalroVex.Mercury.General.ResultsFileMercury;
using CalroVex.Mercury.GeneralUI;
using AViewType = CalroVex.Utils.AppViewType;
using CalroVex.Mercury.TmaUI.Options;
using CalroVex.InstrumentMercuryTma;
using CalroVex.Mercury.TmaUI.CalibrationDocuments.TemperatureCal;
using CalroVex.Mercury.TmaUI.CalibrationDocuments.CTECal;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.Mercury.TmaUI
{
    /// <summary>
    /// The TmaAppViewFactory Class. Creates TMA Specific views in the document.
    /// </summary>
    internal class TmaAppViewFactory: MercuryAppViewFactory
    {
        /// <summary>
        /// Object type id of the temperature calibration view settings.
        /// </summary>
        private const short ViewSettingsTempCalId = 13818;

        /// <summary>
        /// Object type id of the CTE calibration view settings.
        /// </summary>
        private const short ViewSettingsCTECalId = 13823;

        /// <summary>
        /// Constructor - used for object initialization (normally called by DI).
        /// </summary>
        /// <param name="instrument"></param>
        public TmaAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }

        /// <summary>
        /// Create a view (UI) for the given document using the given settings.
        /// </summary>
        /// <param name="document">The document the view is to be created for.</param>
        /// <param name="settings">The settings structure with data needed to regenerate the view.</param>
        /// <returns>The view.</returns>
        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            // Stays null for types that get no view.
            IDocTab result = null;

            switch ((AViewType)settings.Type)
            {
                case AViewType.TMATempCalibration:
                    result = new TempCalTab(document, settings);
                    break;
                case AViewType.TMACTECalibration:
                    result = new CteCalTab(document, settings);
                    break;
                case AViewType.ExperimentDetails:
                    // A results document whose results are not a Mercury results file gets the Q
                    // Series tab. Other documents, including ones that are not results documents,
                    // get the TMA tab.
                    if (document is IResultsDoc && (document as IResultsDoc).Results as QSeriesResults == null)
                    {
                        // Results that are not a Mercury results file use the Q Series tab
                        result = new ResultsFile.QSeries.UAMercuryExperimentTab(document, settings);
                    }
                    else
                    {
                        result = new ResultsFile.TmaResultsExperimentViewDocTab(document, settings);
                    }
                    break;
                // These types fall through to one break and return null, so the base factory never
                // builds a view for them.
                case AViewType.LoadDotFitView:
                case AViewType.SaveForensicsExcelView:
                case AViewType.ExportToResultsFileView:
                case AViewType.ExportToResultsFileViewDefaultMask:
                case AViewType.InstrumentView:
                case AViewType.ProcedureWizardView:
                case AViewType.GetInstrumentDataXYView:
                case AViewType.GetInstrumentDataGraphView:
                case AViewType.ExportToOriginView:
                    // No view is created for these
                    break;
                // Every type not listed above is left to the base factory.
                default:
                    result = base.CreateView(document, settings);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Create default view settings for the given view type.
        /// </summary>
        /// <param name="type">the view type.</param>
        /// <returns>The view settings.</returns>
        public override IAppViewSettings CreateViewSettings(AViewType type)
        {
            IAppViewSettings viewSettings = null;
            switch (type)
            {
                case AViewType.TMATempCalibration:
                    viewSettings = TempCalTab.CreateDefaultViewSettings();
                    break;
                case AViewType.TMACTECalibration:
                    viewSettings = CteCalTab.CreateDefaultViewSettings();
                    break;
                // These types get no settings, so null is returned and the base class is not
                // asked.
                case AViewType.LoadDotFitView:
                case AViewType.Tma4000LoadForceCalibView:
                case AViewType.Tma7000LoadForceCalibView:
                case AViewType.InstrumentView:
                case AViewType.ProcedureWizardView:
                case AViewType.SaveForensicsExcelView:
                case AViewType.GetInstrumentDataXYView:
                case AViewType.GetInstrumentDataGraphView:
                    // No view settings are created for these
                    break;
                // These cases do the same as default. They are listed so that it is clear they are
                // meant to go to the base class.
                case AViewType.RHPropGraphView:
                case AViewType.FileSubtractionGraphView:
                    // Let the base class handle these view settings. 
                    viewSettings = base.CreateViewSettings(type);
                    break;
                default:
                    viewSettings = base.CreateViewSettings(type);
                    break;
            }

            return viewSettings;
        }

        /// <summary>
        /// Create default view settings for the object type.
        /// </summary>
        /// <param name="objectTypeId">The id of the type of object.</param>
        /// <returns>The settings.</returns>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings viewSettings = null;
            // Object type ids are matched against the constants above, so these ids must stay the
            // same as the ones stored with saved view settings.
            switch (objectTypeId)
            {
                case ViewSettingsTempCalId:
                    viewSettings = TempCalTab.CreateDefaultViewSettings();
                    break;
                case ViewSettingsCTECalId:
                    viewSettings = CteCalTab.CreateDefaultViewSettings();
                    break;
                // Ids not handled here are passed to the base factory.
                default:
                    viewSettings = base.CreateViewSettings(objectTypeId);
                    break;
            }

            return viewSettings;
        }
    }
}
