/*
 * Extends the Mercury instrument contract with the TPVMFC node and an integer pressure getter.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga
{
    public interface IRuboTGAInstrument : IMercuryInstrument
    {
        Nodes.ITPVMFCNode TPVMFC { get; }
        int GetPressureEnum();
    }
}
