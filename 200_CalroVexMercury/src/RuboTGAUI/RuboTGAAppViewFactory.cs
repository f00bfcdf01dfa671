/*
 * Chooses which RuboTGA document tab and which view settings to use for each view type, and falls
 * back to the shared Mercury factory for everything it does not handle. Some view types map to
 * nothing: CreateView leaves their tab null and CreateViewSettings returns null settings. The
 * temperature calibration view type and object type ID 13640 both get the Curie calibration tab's
 * default settings, and CreateView builds that same tab for the temperature calibration type.
 */
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Utils;
using CalroVex.ThermalCommonUI;

namespace CalroVex.Mercury.RuboTGAUI
{
	/// <summary>
	/// Factory for RuboTGA specific application view controllers
	/// </summary>
	class RuboTGAAppViewFactory : MercuryAppViewFactory
	{
		public RuboTGAAppViewFactory(IInstrument instrument) : base(instrument) {}

		public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
		{
			IDocTab view = null;

			switch ((AppViewType) settings.Type)
			{
                case AppViewType.ExperimentDetails:
                    // A results document holding non-Mercury results gets UAExperimentTab. Any
                    // other document, or one holding ResultsFileMercury results, gets the Mercury
                    // TGA experiment tab.
                    if ((document is IResultsDoc) && !((document as IResultsDoc).Results is ResultsFileMercury))
                        view = new UAExperimentTab(document, settings);
                    else
                        view = new CalroVex.Mercury.TGAUI.MercuryTGAResultsExperimentViewDocTab(document, settings);
                    break;

                case AppViewType.InstrumentViewResults:
				case AppViewType.InstrumentViewResultsAnalysisPlots:
					view = base.CreateView(document, settings);
					break;
				// These types break with view still null, so no tab is created for them.
				case AppViewType.InstrumentViewResultsData:
				case AppViewType.InstrumentViewResultsClearBaseline:
				case AppViewType.InstrumentViewResultsPlotBaseline:
					break;
				case AppViewType.PreslidSeriesSetup:
					break;
				case AppViewType.InstrumentViewCalibrateApplication:
					break;
				case AppViewType.CalStdCalibration:
					view = new MercuryCalibrationTab(document, settings);
					break;
                case AppViewType.TGATempCalibration:
                    view = new CalibrationDocuments.CurieCal.RuboCurieCalTab(document, settings);
                    break;
				default:
					view = base.CreateView(document, settings);
					break;
			}
			return view;
		}

        /// <summary>
        /// Works like CreateView but for settings. For example, InstrumentViewResultsData returns
        /// null, while ExperimentDetails and CalStdCalibration go to the base factory.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings settings = null;

            switch (type)
            {
                case AppViewType.ExperimentDetails:
                case AppViewType.CalStdCalibration:
                    settings = base.CreateViewSettings(type);
                    break;
                case AppViewType.InstrumentViewResults:
                case AppViewType.InstrumentViewResultsAnalysisPlots:
                case AppViewType.InstrumentViewResultsData:
                case AppViewType.InstrumentViewResultsPlotBaseline:
                case AppViewType.InstrumentViewResultsClearBaseline:
                case AppViewType.PreslidSeriesSetup:
                case AppViewType.InstrumentViewCalibrateApplication:
                    break;
                case AppViewType.TGATempCalibration:
                        settings = CalibrationDocuments.CurieCal.RuboCurieCalTab.CreateDefaultViewSettings();
                    break;
                default:
                    settings = base.CreateViewSettings(type);
                    break;
            }
            return settings;
        }
        /// <summary>
        /// Object type 13640 is handled here instead of by the base factory; every other ID is
        /// passed on.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
		{
            IAppViewSettings viewSettings;
            if (objectTypeId == 13640)
            {
                viewSettings = CalibrationDocuments.CurieCal.RuboCurieCalTab.CreateDefaultViewSettings();
            }
            else
            {
                viewSettings= base.CreateViewSettings(objectTypeId);
            }
            return viewSettings;
        }
	}
}
