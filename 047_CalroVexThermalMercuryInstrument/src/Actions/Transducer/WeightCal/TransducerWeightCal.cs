namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal
{
    /// <summary>
    /// Sub-command ids of the transducer weight calibration commands. The transducer node's ids
    /// are the same on every Mercury instrument (the TGA sub-command list uses these values):
    /// set-style commands sit at 0x0301xxxx and get-style ones at 0x0300xxxx.
    /// </summary>
    public static class TransducerWeightCal
    {
        public static class UnitMap
        {
            public const uint TransducerStartWeightCal = 0x03011000;
            public const uint TransducerStopWeightCal = 0x03011002;
            public const uint TransducerSetReferenceWeights = 0x03011003;
        }
    }

    /// <summary>
    /// Sub-command ids of the other transducer weight calibration commands, numbered as in
    /// <see cref="TransducerWeightCal.UnitMap"/>.
    /// </summary>
    public static class Mercury_Command
    {
        public const uint MERCURY_COMMAND_TRANSDUCER_CONTINUE_WEIGHTCAL = 0x03011001;
        public const uint MERCURY_COMMAND_TRANSDUCER_GET_WEIGHTCAL = 0x03001004;
        public const uint MERCURY_COMMAND_TRANSDUCER_GET_PRE_WEIGH_DATA = 0x03001009;
    }
}
