using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercurySa.Nodes;
namespace CalroVex.InstrumentMercurySa
{
    //Define common interface for all Mercury instruments.
    public interface ISAInstrument : IMercuryInstrument
    {
        /// <summary>
        /// A concrete node type, while SACortex is exposed only through an interface.
        /// </summary>
        SABlendingGDMNode SABlendingGDM { get; } 
        ISACortexNode SACortex { get; }
    }
}
