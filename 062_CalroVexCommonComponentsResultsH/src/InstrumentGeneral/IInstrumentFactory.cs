/*
 * Creates an IInstrument from an INST_ACCESS value.
 */
using CalroVex.Utils;
using CalroVex.XmlRpc;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrumentFactory
    {
        IInstrument CreateInstrument(INST_ACCESS instAccess);
    }
}
