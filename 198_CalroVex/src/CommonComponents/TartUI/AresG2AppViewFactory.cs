/*
 * Maps view kinds to settings objects and tab controls for the Ares G2 and DMA screens, and hands
 * every kind not listed to RheologyAppViewFactory. Settings are created either from an AppViewType
 * or from a persistent object type id. CreateView then reads the AppViewType back from
 * settings.Type and builds the matching tab around a document. A new kind needs a case in
 * CreateView and in the AppViewType overload, and a case in the id overload if it is created from
 * a persistent id; otherwise it falls through to the base factory.
 */
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.CommonComponents.TartUI.GeometrySupport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.TartUI
{
    public class AresG2AppViewFactory : RheologyAppViewFactory
    {
        /// <summary>
        /// Thirteen view types are built here, the same thirteen that CreateView handles; any other
        /// type goes to the base factory.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            IAppViewSettings view;

            switch (type)
            {
                // In both overloads, geometry calibration settings come from the tab's static
                // defaults rather than a plain constructor.
                case AppViewType.AresGeomCalTab:
                    view = AresGeomCalTab.CreateDefaultViewSettings();
                    break;
                
                case AppViewType.AresExperimentDetailsTab:
                    view = new AresExperimentDetailsViewSettings();
                    break;
                
                case AppViewType.CalDocTab:
                    view = new CalDocTabSettings();
                    break;
                    
                case AppViewType.PhaseCalTab:
                    view = new PhaseCalViewSettings();
                    break;

                case AppViewType.SplinePhaseCalTab:
                    view = new SplinePhaseCalViewSettings();
                    break;

                case AppViewType.OspPhaseCalTab:
                    view = new OspPhaseCalViewSettings();
                    break;

                case AppViewType.DmaOspForcePosCalTab:
                    view = new OspForcePosCalViewSettings();
                    break;

                case AppViewType.DmaForcePosAnalysisTab:
                    view = new DMAForcePosAnalysisViewSettings();
                    break;

                case AppViewType.DmaPhaseAnalysisTab:
                    view = new DMAInertiaPhaseAnalysisViewSettings();
                    break;

                case AppViewType.DmaInertiaMassTab:
                    view = new DMAInertiaMassAnalysisViewSettings();
                    break;

                case AppViewType.FilterCalTab:
                    view = new FilterCalViewSettings();
                    break;

                case AppViewType.ADGainCalTab:
                    view = new ADGainCalViewSettings();
                    break;
                case AppViewType.DMAEncoderCorrTab:
                    view = new DMAEncoderCorrViewSettings();
                    break;

                default:
                    view = base.CreateViewSettings(type);
                    break;
            }
            return view;
        }

        /// <summary>
        /// Ten persistent ids are handled here. The DMA force-position, inertia-phase and encoder
        /// correction settings have no id case, so those ids go to the base factory.
        /// </summary>
        public override IAppViewSettings CreateViewSettings(short objectTypeId)
        {
            IAppViewSettings view;

            switch (objectTypeId)
            {
                case PersistentTypeConst.GeomCalProc:
                    view = AresGeomCalTab.CreateDefaultViewSettings();
                    break;

                case PersistentTypeConst.AppTypeFamilyDetails:
                    view = new AresExperimentDetailsViewSettings();
                    break;

                // Maps to AresParameterViewSettings, a type that the AppViewType overload never
                // creates.
                case PersistentTypeConst.AppTypeAresProcedure:
                    view = new AresParameterViewSettings();
                    break;

                case PersistentTypeConst.CalDocTab:
                    view = new CalDocTabSettings();
                    break;

                case PersistentTypeConst.PhaseCalTab:
                    view = new PhaseCalViewSettings();
                    break;

                case PersistentTypeConst.SplinePhaseCalTab:
                    view = new SplinePhaseCalViewSettings();
                    break;

                case PersistentTypeConst.OspPhaseCalTab:
                    view = new OspPhaseCalViewSettings();
                    break;

                case PersistentTypeConst.FilterCalTab:
                    view = new FilterCalViewSettings();
                    break;

                case PersistentTypeConst.ADGainCalTab:
                    view = new ADGainCalViewSettings();
                    break;

                case PersistentTypeConst.DmaInertiaMassTab:
                    view = new DMAInertiaMassAnalysisViewSettings();
                    break;

                default:
                    view = base.CreateViewSettings(objectTypeId);
                    break;
            }
            return view;
        }

        /// <summary>
        /// The cast treats settings.Type as an AppViewType value. Any value not listed, including
        /// settings built by the base factory, goes to base.CreateView.
        /// </summary>
        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            IDocTab view;

            switch ((AppViewType)settings.Type)
            {
                case AppViewType.AresGeomCalTab:
                    view = new AresGeomCalTab(document, settings);
                    break;

                case AppViewType.AresExperimentDetailsTab:
                    view = new AresExperimentDetails(document, settings);
                    break;

                case AppViewType.CalDocTab:
                    view = new CalDocTab(document, settings);
                    break;

                case AppViewType.PhaseCalTab:
                    view = new PhaseCalTab(document, settings);
                    break;

                case AppViewType.SplinePhaseCalTab:
                    view = new SplinePhaseCalTab(document, settings);
                    break;

                case AppViewType.OspPhaseCalTab:
                    view = new OspPhaseCalTab(document, settings);
                    break;

                case AppViewType.DmaOspForcePosCalTab:
                    view = new OspForcePosCal(document, settings);
                    break;

                case AppViewType.DmaForcePosAnalysisTab:
                    view = new DMAForcePosAnalysisTab(document, settings);
                    break;

                // DmaPhaseAnalysisTab pairs with DMAInertiaPhaseAnalysisViewSettings in
                // CreateViewSettings, but here it builds a DMAInertiaPhaseCalTab.
                case AppViewType.DmaPhaseAnalysisTab:
                    view = new DMAInertiaPhaseCalTab(document, settings);
                    break;

                case AppViewType.FilterCalTab:
                    view = new FilterCalTab(document, settings);
                    break;

                case AppViewType.ADGainCalTab:
                    view = new ADGainCalTab(document, settings);
                    break;

                case AppViewType.DmaInertiaMassTab:
                    view = new DMAInertiaMassCalTab(document, settings);
                    break;

                case AppViewType.DMAEncoderCorrTab:
                    view = new DMAEncoderCorrTab(document, settings);
                    break;

                default:
                    view = base.CreateView(document, settings);
                    break;
            }
            return view;
        }
    }
}
