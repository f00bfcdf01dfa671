using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Setup for level crossing/exceedence acquisition.
    /// </summary>   
    public class LevelCrossingAcqSetup
    {
        /// <summary>
        /// Initializes the LevelCrossingAcqSetup for immediate first scan start
        /// </summary>
        /// <param name="channelSetup">LevelCrossingChannelSetup instance.</param>
        public LevelCrossingAcqSetup(LevelCrossingChannelSetup channelSetup)
        {
            // Each constructor fixes FirstScanStart and fills at most one of the mover or trigger
            // setups; the other stays null.
            this.ChannelSetup = channelSetup ?? throw new ArgumentNullException(nameof(channelSetup));
            this.FirstScanStart = FirstScanStartType.Immediate;
        }

        /// <summary>
        /// Initializes the LevelCrossingAcqSetup for mover first scan start
        /// </summary>
        /// <param name="channelSetup">LevelCrossingChannelSetup instance.</param>
        /// <param name="moverFirstScanSetup">MoverFirstScanSetup instance.</param>
        public LevelCrossingAcqSetup(LevelCrossingChannelSetup channelSetup, MoverFirstScanSetup moverFirstScanSetup)
        {
            this.ChannelSetup = channelSetup ?? throw new ArgumentNullException(nameof(channelSetup));
            this.MoverFirstScanSetup = moverFirstScanSetup ?? throw new ArgumentNullException(nameof(moverFirstScanSetup));
            // Both the channel setup and the mover setup are required in this mode.
            this.FirstScanStart = FirstScanStartType.Mover;
        }

        /// <summary>
        /// Initializes the LevelCrossingAcqSetup for trigger first scan start
        /// </summary>
        /// <param name="channelSetup">LevelCrossingChannelSetup instance.</param>
        /// <param name="triggerScanSetup">TriggerScanSetup instance.</param>
        public LevelCrossingAcqSetup(LevelCrossingChannelSetup channelSetup, TriggerScanSetup triggerScanSetup)
        {
            this.ChannelSetup = channelSetup ?? throw new ArgumentNullException(nameof(channelSetup));
            this.TriggerFirstScanSetup = triggerScanSetup ?? throw new ArgumentNullException(nameof(triggerScanSetup));
            // Both the channel setup and the trigger setup are required in this mode.
            this.FirstScanStart = FirstScanStartType.Trigger;
        }

        /// <summary>
        /// Defines channels to use and lead/tail region count for level crossings.
        /// </summary>
        public LevelCrossingChannelSetup ChannelSetup { get; }

        /// <summary>
        /// First scan start setup.
        /// </summary>
        public FirstScanStartType FirstScanStart { get; }

        /// <summary>
        /// Mover first scan start setup.
        /// </summary>
        public MoverFirstScanSetup MoverFirstScanSetup { get; }

        /// <summary>
        /// Trigger first scan start setup.
        /// </summary>
        public TriggerScanSetup TriggerFirstScanSetup { get; }
    }
}
