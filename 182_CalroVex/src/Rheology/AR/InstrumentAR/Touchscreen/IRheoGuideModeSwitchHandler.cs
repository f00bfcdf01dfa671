/*
 * Drives a RheoGuide control-mode switch toward TargetMode and publishes each state change through
 * an event.
 */
using System;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    #region RheoGuide Mode Switching
    public interface IRheoGuideModeSwitchHandler
    {
        /// <summary>
        /// Subscribers receive RheoGuideSwitchModeState values, the same type the forced switch
        /// returns.
        /// </summary>
        event EventHandler<RheoGuideSwitchModeState> SwitchModeStateChanged;

        int TotalTimeSec { get; }

        void RevertLocalControlMode();

        // Throw to handle exceptions better
        Task SwitchModeAsync();

        RheoGuideControlMode TargetMode { get; }

        Task<RheoGuideSwitchModeState> ForceSwitchRemoteControllerModeAsync(); // Throw to handle exceptions better
    }
    #endregion
}
