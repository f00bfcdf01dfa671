namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Each axis group uses its own band of ten above the furnace values: Rotate 20s, Extend 30s,
    /// Punch 40s.
    /// </summary>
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
        /// This is RotateLoading + 1 = 24, not FurnacePunching + 10 (25).
        /// </summary>
        RotatePunching = RotateLoading + 1, 

        // Extend
        ExtendOpening = Opening + 20,
        ExtendClosing = Closing + 20,
        ExtendHoming = Homing + 20,
        ExtendLoading = FurnaceLoading + 20,
        /// <summary>
        /// The value is 34.
        /// </summary>
        ExtendPunching = ExtendLoading + 1,

        // Punch
        PunchOpening = Opening + 30,
        PunchClosing = Closing + 30,
        PunchHoming = Homing + 30,
        /// <summary>
        /// The value is PunchHoming + 1 = 43.
        /// </summary>
        PunchPunching = PunchHoming + 1,
        // The auto-motion states the PCU node reads from the motion status, numbered as the instrument sends them
        None = NotMoving,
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
    }
}
