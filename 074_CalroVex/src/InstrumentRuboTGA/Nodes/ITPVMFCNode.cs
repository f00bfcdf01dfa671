/*
 * Declares furnace position and motion queries, a furnace toggle and a VCR-open query.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentRuboTga.Nodes
{
    public interface ITPVMFCNode : IMercuryNode
    {
        bool IsFurnaceOpen();

        bool IsFurnaceMoving();

        bool IsFurnaceMiddle();

        void ToggleFurnace();

        bool IsVcrOpen();
    }
}
