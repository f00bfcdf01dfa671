using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Experiment run document for elsafen.
    /// </summary>
    public class ThermalRunDoc : ThermalExperimentDoc
    {
        /// <summary>
        /// Experiment run doc constructor, instantiates experiment run document.
        /// </summary>
        public ThermalRunDoc(IThermalInstrument instrument) : base (instrument)
        {
            // A virtual call made from the constructor. The override is sealed so no subclass can
            // run before its own fields are set.
            CreateDefaultViews(); // create experiment run view tab
        }

        /// <summary>
        /// Creates the experiment tab and makes it the active view.
        /// </summary>
        public sealed override void CreateDefaultViews()
        {
            // This goes through the document's factory, so the tab type is decided by
            // ThermalAppViewFactory.CreateViewSettings for Experiment.
            IAppViewSettings settings = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Experiment);
            AddView(settings);
            // The view is added before it is made active, since the active view has to be one of
            // the document's views.
            ActiveView = settings; 
        }
    }
}
