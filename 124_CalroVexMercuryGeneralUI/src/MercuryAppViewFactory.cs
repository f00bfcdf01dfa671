using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Mercury.GeneralUI
{
    /// <summary>
    /// The common view factory of the Mercury instruments. Each instrument's factory handles its own
    /// view types and passes every other type here, which passes it on to the app factory.
    /// </summary>
    public class MercuryAppViewFactory : CalroVex.AppCommonContainerUI.AppViewFactory
    {
        public MercuryAppViewFactory(IInstrument instrument)
            : base(instrument)
        {
        }
    }
}
