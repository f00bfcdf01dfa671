/*
 * Chooses the document tab for a multi-sample DSC view. It builds the experiment-details and
 * calibration-versus-temperature tabs itself and passes every other view type to
 * MercuryDSCAppViewFactory.
 */
using System;

using CalroVex;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AppCommonContainer;
using CalroVex.Mercury.General;
using CalroVex.Mercury.MultiDSCUI.CalibrationDocuments.Temperature_KCell;
using CalroVex.Utils;
using CalroVex.ThermalCommonUI;

namespace CalroVex.Mercury.DSCUI {
    class MercuryDSCMultiSampleAppViewFactory : MercuryDSCAppViewFactory {
        public MercuryDSCMultiSampleAppViewFactory(IInstrument instrument) : base(instrument) { }

        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings) {
            IDocTab tab = null;

            switch((AppViewType)settings.Type) {
                case AppViewType.ExperimentDetails:
                    // Results documents whose results are not a ResultsFileMercury get the generic
                    // experiment tab. Mercury results, and documents that are not results
                    // documents, get the multi-sample tab.
                    if (document is IResultsDoc && !(((IResultsDoc)document).Results is ResultsFileMercury))
                        tab = new UAExperimentTab(document, settings);
                    else
                        tab = new MercuryDSCMultiSResultsExperimentViewDocTab(document, settings);
                    break;
                case AppViewType.Doc_CalVsTemp:
                    // This case pairs with MultiTempKcellCalTab.CreateDefaultViewSettings, whose
                    // settings carry this view type.
                    tab = new MultiTempKcellCalTab(document, settings);
                    break;

                default:
                    return base.CreateView(document, settings);
            }

            return tab;
        }
    }
}
