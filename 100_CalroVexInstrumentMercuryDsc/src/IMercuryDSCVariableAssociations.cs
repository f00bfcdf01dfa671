using System.Collections.Generic;
using CalroVex.Mercury.General;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDSC
{
    /// <summary>
    /// Signal associations of a DSC: the general ones plus the heat-flow types the signal goes with.
    /// </summary>
    public interface IMercuryDSCVariableAssociations : IMercuryVariableAssociations
    {
        List<MercuryHeatFlowType> HeatFlowType { get; set; }
    }

    /// <summary>
    /// Signal associations of the multi-sample DSC: adds the sample locations the signal applies to.
    /// </summary>
    public interface IMercuryDSCMultiSampleVariableAssociations : IMercuryDSCVariableAssociations
    {
        List<SampleLocationEnum> SampleLocation { get; set; }
    }
}
