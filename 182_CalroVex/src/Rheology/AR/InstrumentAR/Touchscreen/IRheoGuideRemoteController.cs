using System;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    #region RheoGuide Mode Switching
    /// <summary>
    /// Talks to the remote controller to request, confirm, reply to or force a mode switch.
    /// Timeouts are given in milliseconds.
    /// </summary>
    public interface IRheoGuideRemoteController
    {
        /// <summary>
        /// Asks the remote side to authorize the switch, and returns the resulting state instead of
        /// throwing on rejection or timeout.
        /// </summary>
        Task<RheoGuideSwitchModeState> RequestRemoteControllerAuthorizationAsync(RheoGuideControlMode targetMode, int timeoutMs);

        /// <summary>
        /// Confirms current mode is of the specified type within timeout
        /// If mode was switched by local controller earlier, then this will fail since RheoGuide can no longer do RC
        /// On failure, reverts the RemoteController property (without check)
        /// TimeoutException if mode is not changed to RheoGuide within timeoutSec
        /// </summary>
        /// <param name="expectedMode"></param>
        /// <param name="timeoutMs"></param>
        /// <returns>RheoGuideRemoteControllerSwitchModeState </returns>
        Task<RheoGuideSwitchModeState> ConfirmModeAsync(RheoGuideControlMode expectedMode, int timeoutMs);


        /// <summary>
        /// Waits up to timeoutMs for the remote side to ask which mode is current.
        /// </summary>
        Task<ArGetSwitchModeInitiatorResultResponse> WaitForRemoteControlCheckModeRequest(int timeoutMs);

        /// <summary>
        /// The instanceId pairs this reply with the request it answers.
        /// </summary>
        Task ReplyToSwitchModeRequest(RheoGuideControlMode targetMode, Guid instanceId, RheoGuideModeSwitchResponseType responseType);

        /// <summary>
        /// The instanceId pairs this reply with the check-mode request it answers.
        /// </summary>
        Task ReplyToCheckModeRequest(RheoGuideControlMode currentMode, Guid instanceId);

        // Don't force with RheoGuideControlMode.Trios, switching may fail and we don't know
        Task<RheoGuideSwitchModeState> ForceRemoteControllerSwitchModeAsync(RheoGuideControlMode targetMode, int timeoutMs);

    }
    #endregion
}
