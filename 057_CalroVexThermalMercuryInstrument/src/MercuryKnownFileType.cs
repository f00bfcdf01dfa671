/*
 * Numbers the files the instrument support code can ask for. Values 0 to 23 form the base set, and
 * later members either reuse one of those values under another name or add 24 to 31.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryKnownFileType
    {
        ProcedureData = 0,
        ProcedurePreamble = 1,
        ProcedureEpilogue = 2,
        Settings = 3,
        ReferenceTable = 4,
        CalibrationSummaries = 5,
        LastUsedAutoCalSeq = 6,
        TrayConfiguration = 7,
        MercuryLog0 = 8,
        MercuryLog1 = 9,
        MercuryLog2 = 10,
        MercuryLog3 = 11,
        MercuryLog4 = 12,
        MercuryLog5 = 13,
        TouchScreen0 = 14,
        TouchScreen1 = 15,
        TouchScreen2 = 16,
        TouchScreen3 = 17,
        DefaultCalibrations = 18,
        CalibrationSets = 19,
        /// <summary>
        /// The log slots are not contiguous: MercuryLog0 to MercuryLog5 take 8 to 13, and the touch
        /// screen and calibration files sit between, so MercuryLog6 is 20, not 14.
        /// </summary>
        MercuryLog6 = 20,
        MercuryLog7 = 21,
        MercuryLog8 = 22,
        MercuryLog9 = 23,
        // Names other parts use for the same files
        TrggerRecords = ProcedureData,
        Preamble = ProcedurePreamble,
        PreambleOutput = ProcedurePreamble,
        Epilogue = ProcedureEpilogue,
        _caldata = CalibrationSummaries,
        SampleTray = TrayConfiguration,
        DefaultCalSet = DefaultCalibrations,
        UserCalSet = CalibrationSets,
        /// <summary>
        /// Value 6 carries five names, so ToString on 6 may return any of them, and a switch may
        /// hold only one case label for it.
        /// </summary>
        LastUsedCalSequence = LastUsedAutoCalSeq,
        MercuryKnownFileType_LastUsedCalSeq = LastUsedAutoCalSeq,
        RecentCfgStates = LastUsedAutoCalSeq,
        Protocol = ProcedureData,
        UiBeginProtocol = ProcedurePreamble,
        UiEndProtocol = ProcedureEpilogue,
        EpilogueOutput = ProcedureEpilogue,
        AppDefaultValues = LastUsedAutoCalSeq,
        LogFile = MercuryLog0,
        LogFile2 = MercuryLog1,
        LogFile3 = MercuryLog2,
        LogFile4 = MercuryLog3,
        LogFile5 = MercuryLog4,
        LogFile6 = MercuryLog5,
        StatsFile = MercuryLog6,
        StatsFile2 = MercuryLog7,
        VoltageActivity = MercuryLog8,
        VoltageActivity2 = MercuryLog9,
        /// <summary>
        /// New numbers resume at 24, after the last base value of 23, and run through 31 for
        /// Baseline.
        /// </summary>
        HumidityLog = 24,
        HumidityLog2 = 25,
        HumidityLog3 = 26,
        HumidityLog4 = 27,
        Tray = TrayConfiguration,
        Temperature = 28,
        RoomTemperature = 29,
        Weight = 30,
        Baseline = 31,
    };
}
