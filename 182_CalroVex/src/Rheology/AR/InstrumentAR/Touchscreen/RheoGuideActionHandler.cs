/*
 * Drives RheoGuide control-mode switches between the local controller and a remote controller.
 * RheoGuideModeSwitchHandler runs a switch started locally: it asks the remote side for
 * authorization, switches the local mode only if that is accepted, then waits for remote
 * confirmation, raising a state event at each stage. RheoGuideModeSwitchRequestHandler answers a
 * switch requested by the remote side: it switches locally on acceptance, replies, then waits for
 * the remote check-mode request and reports whether the two modes agree. Both keep the mode in
 * force before the switch so RevertLocalControlMode can restore it, and their timeouts come from
 * user preferences when the application provides them.
 */
using System;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.Utils;

namespace CalroVex.Rheology.AR.InstrumentAR.Touchscreen
{
    public sealed class RheoGuideModeSwitchHandler : IRheoGuideModeSwitchHandler
    {
        private const string RheoGuideModeSwitchWaitForAuthorizationTimeoutSecKey = "RheoGuideModeSwitchWaitForAuthorizationTimeoutSec";
        private const string RheoGuideModeSwitchWaitForConfirmationSecKey = "RheoGuideModeSwitchWaitForConfirmationSec";
        private const int DefaultRheoGuideModeSwitchWaitForAuthorizationTimeoutSec = 50;
        private const int DefaultRheoGuideModeSwitchWaitForConfirmationSec = 5;

        private readonly int _swtithModeTimeoutMs;
        private readonly int _confirmModeTimeoutMs;
        private readonly int _totalTimeoutSec;

        private readonly IRheoGuideLocalController _localController;
        private readonly IRheoGuideRemoteController _remoteController;
        private readonly Commands.RheoGuideControlMode _targetMode;
        private readonly Commands.RheoGuideControlMode _modeBeforeSwitch;

        /// <summary>
        /// Takes both timeouts from user settings, read once when the handler is constructed.
        /// </summary>
        public RheoGuideModeSwitchHandler(IRheoGuideRemoteController remoteController, IRheoGuideLocalController localController,
            Commands.RheoGuideControlMode targetMode, Commands.RheoGuideControlMode modeBeforeSwitch) :
            this(remoteController, localController, targetMode, modeBeforeSwitch, WaitforAuthorizationTimeoutSec, WaitForConfirmationSec)
        {
        }

        public RheoGuideModeSwitchHandler(IRheoGuideRemoteController remoteController, IRheoGuideLocalController localController,
             Commands.RheoGuideControlMode targetMode, Commands.RheoGuideControlMode modeBeforeSwitch, int switchModeTimeoutSec, int confirmModeTimeoutSec)
        {
            _remoteController = remoteController;
            _localController = localController;
            _targetMode = targetMode;
            _modeBeforeSwitch = modeBeforeSwitch;
            // Seconds become milliseconds for the controller calls. Example: 50 s and 5 s give
            // 50000 ms and 5000 ms, and TotalTimeSec becomes 55.
            _swtithModeTimeoutMs = switchModeTimeoutSec * 1000;
            _confirmModeTimeoutMs = confirmModeTimeoutSec * 1000;
            _totalTimeoutSec = switchModeTimeoutSec + confirmModeTimeoutSec;
        }

        public int TotalTimeSec { get { return _totalTimeoutSec; } }
        public event EventHandler<RheoGuideSwitchModeState> SwitchModeStateChanged;
        public Commands.RheoGuideControlMode TargetMode { get { return _targetMode; } }

        public void RevertLocalControlMode()
        {
            _localController.SwitchToMode(_modeBeforeSwitch);
        }

        /// <summary>
        /// Raises WaitingForAuthorization first, then the authorization result. Only on Accepted
        /// does it change the local mode and then await confirmation, so the local mode never
        /// changes before the remote side accepts. Any other result ends the method after the
        /// second event.
        /// </summary>
        public async Task SwitchModeAsync()
        {
            UpdateState(RheoGuideSwitchModeState.WaitingForAuthorization);

            var state =
                await _remoteController.RequestRemoteControllerAuthorizationAsync(_targetMode, _swtithModeTimeoutMs);
            UpdateState(state);

            if (state == RheoGuideSwitchModeState.Accepted)
            {
                _localController.SwitchToMode(_targetMode);
                state = await _remoteController.ConfirmModeAsync(_targetMode, _confirmModeTimeoutMs);
                UpdateState(state);
            }
        }

        /// <summary>
        /// Forced variant: it raises no events and leaves the local mode alone. It returns the
        /// final state, which is the confirmation result if the force was accepted and the force
        /// result otherwise.
        /// </summary>
        public async Task<RheoGuideSwitchModeState> ForceSwitchRemoteControllerModeAsync()
        {
            var state =
                await _remoteController.ForceRemoteControllerSwitchModeAsync(_targetMode, _swtithModeTimeoutMs)
                    .ConfigureAwait(false);
            if (state == RheoGuideSwitchModeState.Accepted)
            {
                state = await _remoteController.ConfirmModeAsync(_targetMode, _confirmModeTimeoutMs).ConfigureAwait(false);
            }
            return state;
        }

        private void UpdateState(RheoGuideSwitchModeState state)
        {
            if (SwitchModeStateChanged != null)
            {
                // The sender is null, so subscribers receive only the state value.
                SwitchModeStateChanged(null, state);
            }
        }

        private static int WaitforAuthorizationTimeoutSec
        {
            get
            {
                var pref = MainApp.App?.Prefs;
                // Uses 50 seconds when there is no application or preferences object; otherwise it
                // reads the user setting, with 50 as its default, and casts it to int.
                return pref == null ? DefaultRheoGuideModeSwitchWaitForAuthorizationTimeoutSec : (int)pref.GetUserSetting(RheoGuideModeSwitchWaitForAuthorizationTimeoutSecKey, DefaultRheoGuideModeSwitchWaitForAuthorizationTimeoutSec);
            }
        }

        private static int WaitForConfirmationSec
        {
            get
            {
                var pref = MainApp.App?.Prefs;
                // Same lookup as above, with a default of 5 seconds.
                return pref == null ? DefaultRheoGuideModeSwitchWaitForConfirmationSec : (int)pref.GetUserSetting(RheoGuideModeSwitchWaitForConfirmationSecKey, DefaultRheoGuideModeSwitchWaitForConfirmationSec);
            }
        }
    }

    public sealed class RheoGuideModeSwitchRequestHandler : IRheoGuideModeSwitchRequestHandler
    {
        private const string RheoGuideModeSwitchWaitForRemoteControlUserActionTimeSecKey = "RheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec";
        private const int DefaultRheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec = 45;

        private readonly int _confirmModeTimeoutSec;
        private readonly IRheoGuideLocalController _localController;
        private readonly IRheoGuideRemoteController _remoteController;
        private readonly Commands.RheoGuideControlMode _targetMode;
        private readonly Commands.RheoGuideControlMode _modeBeforeSwitch;
        private readonly Guid _requestInstanceId;

        public RheoGuideModeSwitchRequestHandler(IRheoGuideRemoteController remoteController, IRheoGuideLocalController localController,
            Commands.RheoGuideControlMode targetMode, Guid requestInstanceId, Commands.RheoGuideControlMode modeBeforeSwitch, int confirmModeTimeoutSec)
        {
            _remoteController = remoteController;
            _localController = localController;
            _targetMode = targetMode;
            _modeBeforeSwitch = modeBeforeSwitch;
            // Kept in seconds and converted to milliseconds only at the wait call.
            _confirmModeTimeoutSec = confirmModeTimeoutSec;
            _requestInstanceId = requestInstanceId;
        }
        
        public int ConfirmModeTimeoutSec { get { return _confirmModeTimeoutSec; } }
        public Commands.RheoGuideControlMode TargetMode { get { return _targetMode; } }

        public void RevertLocalControlMode()
        {
            _localController.SwitchToMode(_modeBeforeSwitch);
        }

        public event EventHandler<RheoGuideHandleSwitchModeRequestState> HandleSwitchModeRequestStateChanged;

        public async Task HandleSwitchModeRequestAsync(Commands.RheoGuideModeSwitchResponseType responseType)
        {
            // The local mode is switched before the reply goes out. For any other response type
            // the local mode is left unchanged, but the reply is still sent and confirmation is
            // still awaited.
            if (responseType == Commands.RheoGuideModeSwitchResponseType.Accepted)
            {
                _localController.SwitchToMode(_targetMode);
            }

            await _remoteController.ReplyToSwitchModeRequest(_targetMode, _requestInstanceId, responseType).ConfigureAwait(false);

            UpdateState(RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmation);
            var response =
                await _remoteController.WaitForRemoteControlCheckModeRequest(_confirmModeTimeoutSec * 1000).ConfigureAwait(false);
            // A null result means no check-mode request arrived within the timeout. No reply is
            // sent in that case.
            if (response == null)
            {
                UpdateState(RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmationTimeout);
                return;
            }

            // Replies with the actual local mode, not the target. Example: after a rejected
            // request the local mode stays as it was, so a remote check for the target mode ends
            // in the mismatch state.
            var localMode = _localController.CurrentRheoGuideControlMode;
            await _remoteController.ReplyToCheckModeRequest(localMode, response.InstanceId).ConfigureAwait(false);
            UpdateState(response.Mode == localMode
                ? RheoGuideHandleSwitchModeRequestState.Complete
                : RheoGuideHandleSwitchModeRequestState.WaitingForRemoteConfirmationModeMismatch);
        }

        private void UpdateState(RheoGuideHandleSwitchModeRequestState state)
        {
            if (HandleSwitchModeRequestStateChanged != null)
            {
                HandleSwitchModeRequestStateChanged(null, state);
            }
        }

        public static int GetRheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec()
        {
            // Falls back to 45 seconds when no preferences are available; otherwise it returns the
            // user setting cast to int.
            var pref = MainApp.App?.Prefs;
            return pref == null ? DefaultRheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec : (int)pref.GetUserSetting(RheoGuideModeSwitchWaitForRemoteControlUserActionTimeSecKey, DefaultRheoGuideModeSwitchWaitForRemoteControlUserActionTimeSec);
        }
    }
}
