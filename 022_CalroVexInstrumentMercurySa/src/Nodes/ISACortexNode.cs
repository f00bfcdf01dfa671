/*
 * Cortex node contract that also takes signal selection, and adds a settable pump switch and two
 * read-only flow rates.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercury;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    //Define Cortex node for Mercury instrument.
    public interface ISACortexNode : IMercuryCortex,ICortexSignalSelection
    {
        bool PumpEnable { get; set; }
        float TotalFlowRate { get; }
        float BalanceFlowRate { get; }

    }
}
