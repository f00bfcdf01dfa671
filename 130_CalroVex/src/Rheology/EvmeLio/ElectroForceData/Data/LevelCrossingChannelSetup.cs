/*
 * Holds channel numbers and crossing bands as two arrays, rejecting a null array or any length
 * other than the stated channel count, so both arrays always have equal length.
 */
using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class LevelCrossingChannelSetup
    {
        public LevelCrossingChannelSetup(int channelCount, int[] channels, double[] crossingBands)
        {
            this.Channels = channels ?? throw new ArgumentNullException(nameof(channels));
            this.CrossingBands = crossingBands ?? throw new ArgumentNullException(nameof(crossingBands));

            if (this.Channels.Length != channelCount)
            {
                throw new ArgumentException("Channel count must match the number of channels provided.");
            }

            // Example: count 2, channels {1, 3}, bands {0.5} passes the channel check and throws
            // here.
            if (this.CrossingBands.Length != channelCount)
            {
                throw new ArgumentException("Channel count must match the number of crossing bands provided.");
            }
        }

        public int[] Channels { get; }

        public double[] CrossingBands { get; }
    }
}
