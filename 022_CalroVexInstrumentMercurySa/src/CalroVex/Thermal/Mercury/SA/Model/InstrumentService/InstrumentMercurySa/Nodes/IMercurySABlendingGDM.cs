/*
 * Extends the blending gas node contract with a StandbyGas4 value and a GetStandbyGas4 call that
 * returns nothing.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercurySa.Nodes
{
	public interface IMercurySABlendingGDM: IMercuryBlendingGDM
	{
        float StandbyGas4 { get; set; }
        void GetStandbyGas4();
    }
}
