/*
 * Numbers motion states. Base movements take 10 to 15, and the same movements are offset by 10 for
 * rotate, 20 for extend and 30 for punch; the instrument's auto-motion codes follow, then the
 * autosampler codes from 100.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MovingStatuses
    {
        NotMoving = 0,
        Opening = 10,
        Closing = 11,
        Homing = 12,
        FurnaceLoading = 13,
        FurnaceUnloading = 14,
        FurnacePunching = 15,

        // Rotate
        RotateOpening = Opening + 10, 
        RotateClosing = Closing + 10, 
        RotateHoming = Homing + 10, 
        RotateLoading = FurnaceLoading + 10, 
        /// <summary>
        /// Punching follows loading by one, giving 24 rather than FurnacePunching's 15 + 10 = 25.
        /// </summary>
        RotatePunching = RotateLoading + 1, 

        // Extend
        ExtendOpening = Opening + 20,
        ExtendClosing = Closing + 20,
        ExtendHoming = Homing + 20,
        ExtendLoading = FurnaceLoading + 20,
        /// <summary>
        /// ExtendLoading is 13 + 20 = 33, so ExtendPunching is 34.
        /// </summary>
        ExtendPunching = ExtendLoading + 1,

        // Punch
        PunchOpening = Opening + 30,
        PunchClosing = Closing + 30,
        PunchHoming = Homing + 30,
        /// <summary>
        /// Punch has no loading step, so PunchPunching follows PunchHoming (42) and is 43.
        /// </summary>
        PunchPunching = PunchHoming + 1,
        // The auto-motion states the PCU node reads from the motion status, numbered as the instrument sends them
        None = NotMoving,
        /// <summary>
        /// This block reuses 10 to 43. Close is 11 like Closing, 20 is both AutoMotionOpenHome1 and
        /// RotateOpening, and 40 is both CurieMagnetSelect and PunchOpening, so a raw number alone
        /// does not tell which set it came from.
        /// </summary>
        AutoMotionSupportCheck = 10,
        Close = 11,
        Open = 12,
        AutoMotionCloseHome = 13,
        AutoMotionLowTempTest = 14,
        AutoMotionMicroComp = 15,
        AutoMotionMidTempTest = 16,
        AutoMotionMove = 17,
        AutoMotionOpenFinalSpeed = 18,
        AutoMotionOpenHome = 19,
        AutoMotionOpenHome1 = 20,
        AutoMotionPause1 = 21,
        Pause2 = 22,
        Pause3 = 23,
        Pause4 = 24,
        Pause5 = 25,
        AutoMotionPause6 = 26,
        AutoMotionSupport1 = 27,
        AutoMotionSupport2 = 28,
        AutoMotionSupport3 = 29,
        AutoMotionSupport4 = 30,
        AutoMotionSupportCLose = 31,
        AutoMotionSupportOpen = 32,
        AutoMotionSupportWrite = 33,
        AutoMotionHighTempTest = 34,
        AutoMotionHomeLifter = 35,
        AutoMotionFindZero = 36,
        AutoMotionSupport5 = 37,
        AutoMotionLidHome = 38,
        AutoMotionToXYPosition = 39,
        CurieMagnetSelect = 40,
        AutoMotionToFractionOpen = 41,
        HallSensorRead = 42,
        CurieMagneticPosition = 43,
        // The SA autosampler motion codes; values of our own choosing, numbered from 100.
        Error_Invalid_Pan = 100,
        Error_Move_Timeout = 101,
        Error_Trigger_Proces_Error = 102,
        Error_Move_Not_Safe = 103,
        Error_Close_Not_Safe = 104,
        Error_Punch_Not_Safe = 105,
        Error_Motion_NotDone = 106,
        Error_Open_Not_Safe = 107,
        Error_Sample_Load_Not_Done = 108,
        Error_Sample_Unload_Not_Done = 109,
        Error_Sample_Unload_Not_Safe = 110,
        Error_Move_Not_Safe_DeviceTemperature = 111,
        Error_Move_Not_Safe_FurnaceTemperature = 112,
        Error_Load_Not_Safe_DeviceTemperature = 113,
        Error_Load_Not_Safe_FurnaceTemperature = 114,
        Error_Unload_Not_Safe_DeviceTemperature = 115,
        Error_Unload_Not_Safe_FurnaceTemperature = 116,
        Error_IncorrectPans_Wait = 117,
        Error_IncorrectPans_Asked = 118,
        Error_Movement_Aborted = 119,
        Error_Sense_Not_Found = 120,
        Error_Validation_Failed = 121,
        ASMode_MotorsPartialHomed = 122,
        ASMode_MotorsNotHomed = 123,
        ASMode_MotorsHomed = 124,
        ASMode_MotorsAborting = 125,
        ASMode_MotorsMoving = 126,
        ASMode_SingleMotorMotionStart = 127,
        FurnaceAction_Started = 128,
        FurnaceAction_Done = 129,
        FurnaceAction_Busy = 130,
        FurnaceAction_Request = 131,
        FurnaceAction_Aborted = 132,
        FurnaceAction_Error = 133,
        FurnaceAction_NoAction = 134,
        LoadSample_Started = 135,
        LoadSample_Done = 136,
        LoadSample_Error = 137,
        UnloadSample_Started = 138,
        UnloadSample_Done = 139,
        UnloadSample_Error = 140,
        UnloadSample_NoMoveNecessary = 141,
        PanToFront_Started = 142,
        PanToFront_Done = 143,
        PanToFront_Error = 144,
        PanToFront_NoMoveNecessary = 145,
        ASMode_Ready = 146,
        DoorStatus_Open = 147,
        DoorStatus_Moving_Open = 148,
        DoorStatus_Moving_Close = 149,
        DoorStatus_NotDone = 150,
    }
}
