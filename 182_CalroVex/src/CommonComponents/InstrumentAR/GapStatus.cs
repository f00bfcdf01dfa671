namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary> These constants identify Gap Movement Status values </summary>
    public enum GapStatus
    {
        /// <summary> Gap not moving </summary>
        Idle = 0,
        /// <summary> Gap is moving due to a setup or calibration command </summary>
        UserMovement = 6,
        /// <summary> Gap is moving due to set up gap command </summary>
        GapZeroInProgress = 7,
        /// <summary> Gap is not moving, but the Instrument has stopped and is prompting <br/>
        /// onscreen that the user should raise the lower head. </summary>
        PromptRaiseHead = 100,
        /// <summary> Gap is not moving and zeroing or calibrating is over </summary>
        Complete = 101,
        /// <summary> Readbox is not moving and setting temperature of the TSC Peltier </summary>
        SetTemperature = 102,
        /// <summary> Gap is not moving, but the Instrument has stopped and is prompting <br/>
        /// onscreen that the user should raise the lower head. but it can't.</summary>
        PromptCannotRaiseHead=103,
        InstrumentActive = UserMovement,
        SettingTemperature = SetTemperature,
        Undefined = 106,
        Settled = UserMovement,
        ZeroGapping = GapZeroInProgress,
        AwaitingFirstButton = 109,
        CalibratingZeroGapInProgress = 110,
        CalibratingZeroGapSuccessfully = 111,
        CannotRaiseHead = PromptCannotRaiseHead,
        ControllerActive = PromptCannotRaiseHead,
        ErrorWaiting = 114,
        ForceZero = 115,
        GapIsSetToZero_UserHasNotRaisedHead = 116,
        GapIsSetToZero_UserPromptedToMoveHeadUp = 117,
        GapIsSetToZero_WaitingForReplyFromInstrument = 118,
        GapNotSet_WaitingForGapUpdateFromInstrument = 119,
        GapPositioned = UserMovement,
        PromptUserRaiseHead = PromptRaiseHead,
        ReadyForUserChange = 122,
        Standby = 123,
        Success = Complete,
        WaitTempLimit = 125,
        WaitingForRaiseHeadPermission = PromptRaiseHead,
        ZeroGapLowerHeadComplete = 127,
        ZeroGapRaiseHeadError = 128,
        Zeroing = 129,
        ZeroingGapCompleted = Complete,
    }
}
