/*
 * Exposes a list of data channels, a header and waveform data, mixing the common and rheology data
 * types.
 */
using System.Collections.Generic;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public interface IPvSetupData
    {
        List<CalroVex.CommonComponents.ElectroForceData.Data.DataChannel> Channels { get; }
        CalroVex.CommonComponents.ElectroForceData.Data.Header Header { get; }
        WaveformData WaveformData { get; }
    }
}
