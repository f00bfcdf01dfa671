/*
 * Extends the Mercury instrument contract with DSC cortex, LNP, PCA and FEP nodes, a multi-sample
 * flag and a default pan type.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.InstrumentMercuryDsc.Nodes;

namespace CalroVex.InstrumentMercuryDSC
{
    public interface IDSCInstrument : IMercuryInstrument
    {
        IDSCCortexNode DscCortex { get;  }
        IDscLnpNode LNP { get; }
        IDscPcaNode PCA { get; }
        DSCFEPNode DscFEP { get; }

        bool IsMultiSample { get; }
        MercuryPanTypesEnum DefaultPanType { get; }        
    }
}
