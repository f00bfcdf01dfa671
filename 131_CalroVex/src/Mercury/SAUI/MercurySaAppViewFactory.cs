/*
 * Chooses which document tab and which default view settings to build for SA views. It overrides
 * only the experiment details and humidity verification cases and passes every other view type,
 * and every object type id, to the Mercury base factory.
 */
namespace CalroVex.Mercury.SAUI
{
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalibrationDocuments.HumidityCalibration;
    using GeneralUI;
    using ThermalCommonUI;

    using Utils;

    internal class MercurySAAppViewFactory : MercuryAppViewFactory
    {
        public MercurySAAppViewFactory(IInstrument instrument)
            : base(instrument)
        {            
        }

        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab docView = null;
            switch ((AppViewType)settings.Type)
            {
                case AppViewType.ExperimentDetails:
                    // A results document whose results are not a ResultsFileMercury gets a
                    // UAExperimentTab. Any other document, including one that is not a results
                    // document, gets the SA results experiment tab.
                    if (document is IResultsDoc && !(((IResultsDoc)document).Results is General.ResultsFileMercury))
                        docView = new UAExperimentTab(document, settings);
                    else
                        docView = new global::MercurySaContainerUI.ResultsFile.MercurySAResultsExperimentViewDocTab(document, settings);
                    break;

                // Humidity verification is handled here for the tab, and in CreateViewSettings for
                // its default settings, both through HumidityCalTab.
                case AppViewType.SAHumidityVerification:
                    docView = new HumidityCalTab(document, settings);
                    break;

                default:
                    docView = base.CreateView(document, settings);
                    break;
            }

            return docView;
        }

        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings viewSettings;
            switch (type)
            {
                case AppViewType.SAHumidityVerification:
                    viewSettings = HumidityCalTab.CreateDefaultViewSettings();
                    break;

                default:
                    viewSettings = base.CreateViewSettings(type);
                    break;
            }

            return viewSettings;
        }

        /// <summary>
        /// Defers entirely to the base factory, so view settings by object type id are the same as
        /// for Mercury.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            return base.CreateViewSettings(objectTypeId);
        }
    }
}
