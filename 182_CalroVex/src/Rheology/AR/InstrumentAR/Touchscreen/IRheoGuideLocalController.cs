using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    #region RheoGuide Mode Switching
    /// <summary>
    /// Switches between local and remote control from this side.
    /// </summary>
    public interface IRheoGuideLocalController
    {
        // Throws exception if failed, activates BlockingDialog so it's effectively already modal
        // throws InvalidOperationException during calibration, exception in EstablishTouchscreenLink
        void SwitchToMode(RheoGuideControlMode targetMode);

        /// <summary>
        /// Mode this side currently believes is active.
        /// </summary>
        RheoGuideControlMode CurrentRheoGuideControlMode { get; }
    }
    #endregion
}
