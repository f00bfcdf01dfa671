using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.EvmeLio.InstrumentLS1UI;
using CalroVex.XmlRpc;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
    /// <summary>
    /// LS1 instrument factory, found by the LS1 catalog's name.
    /// </summary>
    public class InstrumentFactory : IInstrumentFactory
    {
        public IInstrument CreateInstrument(INST_ACCESS instAccess)
        {
            return Ls1InstrumentFactory.CreateInstrument(instAccess, new Ls1AppViewFactory());
        }
    }
}
