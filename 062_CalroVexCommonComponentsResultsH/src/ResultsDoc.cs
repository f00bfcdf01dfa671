/*
 * Declares the event kinds for a results document and the choices of default view for one, all
 * numbered explicitly.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum ResultsDocEventType
    {
        /// <summary>
        /// Values run from 12288 to 12292, apart from the 8192–8194 of ResultsFileEventType and the
        /// 8208 of SelectedZoneEventType.
        /// </summary>
        RunningStateChanged = 12288,
        OnlineStateChanged = 12289,
        NewResults = 12290,
        NameChanged = 12291,
        Closed = 12292,
    }

    public enum ResultsDocDefaultViewType
    {
        AllZonesSpreadsheetAndGraph = 0,
        LastZoneSpreadsheetAndGraph = 1,
        AllZonesOverlayGraph = 2,
        NoSpreadsheetsAndGraphs = 3,
        NoViews = 4,
        FirstZoneSpreadsheetAndGraph = 5,
        FirstAndLastZoneSpreadsheetAndGraph = 6,
        SecondFourthSixthZoneGraphOverlay = 7,
        ModSixOverlay = 8,
        SameZonesOverlayGraphs = 9,
        AnalysisZonesSpreadsheetsAndGraphs = 10,
        Table = 11,
        AnalysisResultsView = 12,
        BlankScalarView = 13,
        GraphView = 14,
        /// <summary>
        /// The numbering skips 15, 24, 25 and 39 to 47, so an int cast from those gaps has no name
        /// and Enum.IsDefined returns false for it.
        /// </summary>
        PlotHidden = 16,
        Report = 17,
        ResultsAndPossibleAnalysis = 18,
        SmartView = 19,
        StabilityVerificationManufacturing = 20,
        Standard = 21,
        TimeSeries = 22,
        /// <summary>
        /// Undefined is 23, not 0; a default-initialised value is AllZonesSpreadsheetAndGraph.
        /// </summary>
        Undefined = 23,
        ExistingOnly = 26,
        New = 27,
        OneOverTemperatureVsHeatingRate = 28,
        NewFile = 29,
        ZoneOptionsSolo = 30,
        RheologyTransient = 31,
        Props = 32,
        UserDefinedMaybeOSC = 33,
        /// <summary>
        /// Graph2d and XyPlot alias GraphView (14), and ReportView aliases Report (17), so each
        /// pair compares equal.
        /// </summary>
        Graph2d = GraphView,
        XyPlot = GraphView,
        Experiments = 34,
        Recalc = 35,
        Experiment = 36,
        ReportView = Report,
        CalibrationManualTemperature = 37,
        ExperimentView = 38,
        TestRun = 48,
        Equivalent = 49,
        Hidden = 50,
        OscillationVsFrequency = 51,
        RealTime = 52,
        // View types the thermal calibration transforms ask for; values of our own choosing
        Tga = 53,
        ThermalGeneric = 54,
        Mercury = 55,
        DiscontinuousXYDotted = 56,
    }
}
