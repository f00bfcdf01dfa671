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
        PunchPunching = PunchHoming + 1
    }
}
