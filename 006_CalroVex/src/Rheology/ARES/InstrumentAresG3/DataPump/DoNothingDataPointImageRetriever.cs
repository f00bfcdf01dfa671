/*
 * Null-object image provider: Dispose and Cleanup do nothing, and GetImageForDataPoint ignores its
 * arguments and always returns null.
 */
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal sealed class DoNothingDataPointImageRetriever : IDataPointImageProvider
    {
        public void Dispose() { }

        public void Cleanup() { }

        public Image GetImageForDataPoint(
            int zoneIndex,
            int pointIndex,
            double pointTimeInSeconds,
            double maximumTimeDifferenceInSeconds,
            ITartInstrNotify tartInstrNotify)
        {
            return null;
        }
    }
}
