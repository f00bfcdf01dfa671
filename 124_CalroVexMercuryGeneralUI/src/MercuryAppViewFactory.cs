using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Mercury.General;
using CalroVex.Utils;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The common view factory of the Mercury instruments. Each instrument's factory handles its own
    /// view types and passes every other type here, which makes the Experiments view and passes the
    /// rest on to the app factory.
    /// </summary>
    public class MercuryAppViewFactory : CalroVex.AppCommonContainerUI.AppViewFactory
    {
        public MercuryAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }

        public override IDocTab CreateView(IAppDoc document, IAppViewSettings settings)
        {
            if (settings.Type == (int)AppViewType.MercuryExperiments)
            {
                return new MercuryExperimentsTab(document, settings);
            }
            return base.CreateView(document, settings);
        }

        public override IAppViewSettings CreateViewSettings(AppViewType type)
        {
            if (type == AppViewType.MercuryExperiments)
            {
                return new MercuryExperimentsViewSettings();
            }
            return base.CreateViewSettings(type);
        }
    }
}
