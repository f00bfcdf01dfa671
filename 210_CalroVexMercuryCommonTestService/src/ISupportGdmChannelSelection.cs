/*
 * Contract for GDM channel selection: two read-only selectors, A and B, plus one call passing four
 * channels' gas types for gas strings.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService.Model;

public interface ISupportGdmChannelSelection
{
    ISegmentGasChannelSupport ChannelA { get; }
    ISegmentGasChannelSupport ChannelB { get; }

    void UpdateGasStrings(
        MercurySourceTwoGasType channel1,
        MercurySourceTwoGasType channel2,
        MercurySourceTwoGasType channel3,
        MercurySourceTwoGasType channel4);
}
