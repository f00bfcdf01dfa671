/*
 * Declares what a TGA instrument adds to a Mercury instrument: its blending gas node, its cortex
 * and an inert-pan support check.
 */
using CalroVex.InstrumentMercuryTga.Nodes;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTga
{
    public interface ITGAInstrument : IMercuryInstrument
    {
        TGABlendingGDMNode TGABlendingGDM
        {
            get;
        }

        ITGACortex TGACortex
        {
            get;
        }

        bool IsInertPanSupported();
    }
}
