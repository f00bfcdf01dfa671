/*
 * Exposes the gas type for channel B, readable and settable.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model;

public interface IShowGasTypeB
{
    MercurySourceTwoGasType GasTypeForChannelB { get; set; }
}
