/*
 * State enums for requesting and handling RheoGuide mode switches, plus the contract for handling
 * a switch-mode request with a given response type.
 */
using Immutable2;
using System;
using System.Threading.Tasks;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    #region RheoGuide switch mode handling
    /// <summary>
    /// Values are assigned implicitly from 0, so WaitingForAuthorization is the default and
    /// Complete is 9.
    /// </summary>
    public enum RheoGuideSwitchModeState
    {
        WaitingForAuthorization,
        Accepted,
        RequestRejected,
        FailedToSwitchMode,
        RequestTimeout,
        RequestUnpairedReply,
        CheckModeTimeout,
        CheckModeUnpairedReply,
        CheckModeMismatch,
        Complete,
        /// <summary>
        /// Alias of Complete, so a success check on either name matches the same value.
        /// </summary>
        ModeSwitchSucceeded = Complete,
    }

    /// <summary>
    /// Values run implicitly from 0 to 4, so inserting a member before the end renumbers every
    /// member after it.
    /// </summary>
    public enum RheoGuideHandleSwitchModeRequestState
    {
        WaitingForLocalDecision,
        WaitingForRemoteConfirmation,
        Complete,
        WaitingForRemoteConfirmationTimeout,
        WaitingForRemoteConfirmationModeMismatch
    }

    public interface IRheoGuideModeSwitchRequestHandler
    {
        int ConfirmModeTimeoutSec { get; }

        RheoGuideControlMode TargetMode { get; }

        event EventHandler<RheoGuideHandleSwitchModeRequestState> HandleSwitchModeRequestStateChanged;

        void RevertLocalControlMode();

        // Throw to handle exceptions better
        Task HandleSwitchModeRequestAsync(RheoGuideModeSwitchResponseType responseType);
    }
    #endregion

}
