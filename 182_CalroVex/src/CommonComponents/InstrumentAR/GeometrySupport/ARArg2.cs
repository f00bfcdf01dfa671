namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// ARArg2 ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ARArg2
    {
        CannotRunStepUsingGeometry = 0,
        GeometryNoneSelected = 1,
        GeometryWrongInstrument = 2,
        GeometryInvalid = 3,
        GeometryCheckFailed = 4,
        GeometryMismatchGeometeryAndSmartSwapFromInstrument = 5,
        GeometryFailReadSmartSwap = 6,
        SubmersionClamps = 7,
        OvenFixtures = 8,
        OvenPlateFixtures = 9,
        GeometryMismatchTemperatureSystem = 10,
        NoTemperatureSystem = 11,
        MsgReplyNeeded = 12,
        FailReadUVType = 13,
    }
}
