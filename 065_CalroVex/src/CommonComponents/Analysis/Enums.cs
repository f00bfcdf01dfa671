namespace CalroVex.CommonComponents.Analysis
{
    public enum AnalysisAxesType
    {
        None,
        SingleY,
        DoubleY,
        Arbitrary,
        Standard,
        XAxis,
        XY,
        Default,
        XYAxes = XY,
        XYY = DoubleY
    }

    /// <summary>
    /// Default is separate from Yes and No, which lets the caller fall back to its own setting.
    /// </summary>
    public enum AnalysisApplyLogs
    {
        No = 0,
        Yes,
        Default
    }

    public enum AnalysisApplyFactors
    {
        No = 0,
        Yes,
        Default
    }

    public enum AnalysisCalculatedParameterInputStatus { Free, Guess, Locked,
 // Members the main program's callers use (issue 33).
 Set = 1000, }
}
