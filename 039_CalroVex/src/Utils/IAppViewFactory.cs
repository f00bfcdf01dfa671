namespace CalroVex.Utils
{
    /// <summary>
    /// Defines the specific types of views.
    /// If you add view type below please increment the assigned value.
    /// </summary>
    public enum AppViewType
    {
        /// <summary>
        /// Explicit numbers fix each view type's identity. Per the summary, a new type takes the
        /// next number (127). Existing values must not change.
        /// </summary>
        Base = 0,
        Sample = 1,
        Geometry = 2,
        Procedure = 3,
        Graph = 4,
        Sheet = 5,
        Vmb = 6,
        IseSrc = 7,
        DeComp = 8,
        ScalarPool = 9,
        Splits = 10,
        PointGraph = 11,
        PointImage = 12,
        ExperimentDetails = 13,
        GeometryCalibration = 14,
        InstrumentCalibration = 15,
        InstrumentDiagnostic = 16,
        TemperatureSystemCalibration = 17,
        AccessoryCalibration = 18,
        Service = 19,
        SyteRobleView = 20,
        ThermalHistoryView = 21,
        ThermalExperimentDetails = 22,
        ThermalCalExperiment = 23,
        Verification = 24,
        PhaseCalibration = 25,
        FilterCalibration = 26,
        TZeroCalibration = 27,
        TempCellConst = 28,
        HeatCapCalibration = 29,
        TempCellConstSet = 30,
        OrcheTestView = 31,
        ThermalCalHistoryView = 32,
        TGAWeightCalibration = 33,
        TGATare = 34,
        TGAPreWeigh = 35,
        TGAAutoWeight = 36,
        TGACycleTest = 37,
        ADGainCalibration = 38,
        TGATempCalibration = 39,
        ResultsLog = 40,
        SAWeightCalibration = 41,
        SATare = 42,
        SAPreWeigh = 43,
        SAAutoWeight = 44,
        SACycleTest = 45,
        SATempCalibration = 46,
        SDTWtCalibration = 47,
        /// <summary>
        /// A retired slot keeps its number, so the values after it stay the same.
        /// </summary>
        Deprecated = 48,
        SplinePhaseCalibration = 49,
        OspPhaseCalibration = 50,
        OspForcePosCalibration = 51,
        DMAForcePosCalibration = 52,
        SimpleStep = 53,
        ThermalSchedule = 54,
        DMAForcePosAnalysis = 55,
        DMAInertiaPhaseAnalysis = 56,
        MercuryExperiments = 57,
        MercuryHistory = 58,
        MercuryCalibration = 59,
        T1Calibration = 60,
        DMAInertiaMassCalibration = 61,
        SDTBaselineCalibration = 62,
        SDTHeatFlowCalibration = 63,
        DMAEncoderCorrCalibration = 64,
        TGAMagnetCalibration = 65,
        DMAThermocoupleCalibration = 66,
        LegacyExperimentDetails = 67,
        TGADTACalibration = 68,
        Report = 69,
        Blockly = 70,
        Python = 71,
        Force = 72,
        TMATempCalibration = 73,
        TMACTECalibration = 74, 
        TMAProbe = 75,
        TMAPhase = 76,
        TMACompliance = 77,
        TMAMTMACTECalibration = 78, 
        SAHumidityVerification = 79,
        DebugView = 80,
        BqrMethod = 81,
        IsothermalKCellCalibration = 82,
        AnalyticsProperties = 83,
        CALIBRATION = 84,
        CALIBRATION_CURIE = 85,
        CALIBRATION_DIFFERENTIAL_THERMAL_ANALYSIS = 86,
        CALIBRATION_MAGNET = 87,
        CAL_BASELINE = 88,
        CAL_HEAT_CAPACITY = 89,
        CAL_T1 = 90,
        CAL_TEMP_KCELL = 91,
        CAL_TZERO = 92,
        CHART = 93,
        CalStdCalibration = 94,
        CellConstant = 95,
        DATA = 96,
        DirectCpAnalysis = 97,
        Doc_CalVsTemp = 98,
        Doc_ExperimentView = 99,
        DscCalibration = 100,
        EXPERIMENT = 101,
        ExperimentView = 102,
        HOME = 103,
        HistoricalSummaryView = 104,
        InstrumentViewCalibrateApplication = 105,
        InstrumentViewCurieCalibrateApplication = 106,
        InstrumentViewResults = 107,
        InstrumentViewResultsAnalysisPlots = 108,
        InstrumentViewResultsClearBaseline = 109,
        InstrumentViewResultsData = 110,
        InstrumentViewResultsPlotBaseline = 111,
        IsothermalKcell = 112,
        MercuryCalibrationSetResultsView = 113,
        MercuryDscHeatCapCal = 114,
        PROCEDURE = 115,
        PreslidSeriesSetup = 116,
        RESULTS = 117,
        RESULTS_FILE = 118,
        SNAP_SHOT = 119,
        STRESS_VS_STRAIN = 120,
        TZeroCalibrationAnalysis = 121,
        TempCalAnalysis = 122,
        ThermalCalibration = 123,
        Preweigh = 124,
        PunchCycleTest = 125,
        ExperimentCalibrationTab = 126,
        AutoCalibrationTest = 127,
        ExperimentResults = 128,
        ExportToOriginView = 129,
        ExportToResultsFileView = 130,
        ExportToResultsFileViewDefaultMask = 131,
        FileSubtractionGraphView = 132,
        GetInstrumentDataGraphView = 133,
        GetInstrumentDataXYView = 134,
        HeatCapacity = 135,
        HeatFlow = 136,
        HumidityCalibrationSummary = 137,
        InstrumentView = 138,
        LoadDotFitView = 139,
        MercuryBaselineCurveView = 140,
        MercuryCTECalibrationGraph = 141,
        MercuryCalibrationAnalysis = 142,
        MercuryCalibrationService = 143,
        MercurySDTCalibrationSet = 144,
        MercurySDTExperiment = 145,
        MercurySDTResultsExperiment = 146,
        PerformStaticTest = 147,
        PreweighSet = 148,
        ProcedureWizardView = 149,
        QSeriesResultsView = 150,
        RHPropGraphView = 151,
        SaHumidityCalView = 152,
        SaveForensicsExcelView = 153,
        SummaryView = 154,
        TempCalCurveNormHeatCapSn = 155,
        TemperatureEventsPlot = 156,
        TemperatureKCell = 157,
        Tma4000LoadForceCalibView = 158,
        Tma7000LoadForceCalibView = 159,
        UaCalibration = 160,
        UaExperiment = 161,
        WeightCalibrationHighForce = 162,
        WeightCalibrationLowForce = 163,
        LineGraph = Graph,
        MethodEditor = SyteRobleView,
        Table = SyteRobleView,
        Experiment = ThermalExperimentDetails,
        InLineGraphEditor = ThermalSchedule,
        TitleSchedule = ThermalSchedule,
        SignalDisplayWTC = SDTWtCalibration,
        DSC_Cp_Calibration = HeatCapCalibration,
        TempCalSetViewType = TempCellConstSet,
        TZeroPanChartViewType = TZeroCalibration,
        ThermalTempCalWizardPage = TGATempCalibration,
        Calibration = ThermalCalibration
    }

    /// <summary>
    /// The factory interface to create the views and settings.
    /// </summary>
    public interface IAppViewFactory
    {
        /// <summary>
        /// Create an appropriate doc tab for the given document and settings
        /// </summary>
        /// <param name="document"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        IDocTab CreateView(IAppDoc document, IAppViewSettings settings);

        /// <summary>
        /// Create the appropriate settings object for a view.
        /// </summary>
        /// <param name="type">The type of view whose </param>
        /// <returns></returns>
        IAppViewSettings CreateViewSettings(AppViewType type);

        /// <summary>
        /// Overload that looks up the settings type from a numeric object type id instead of
        /// AppViewType.
        /// </summary>
        IAppViewSettings CreateViewSettings(short objectTypeId);
    }
}
