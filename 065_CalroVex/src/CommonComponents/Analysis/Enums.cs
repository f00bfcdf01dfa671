namespace CalroVex.CommonComponents.Analysis
{
    public enum AnalysisAxesType
    {
        None,
        SingleY,
        DoubleY,
        Arbitrary,
        // Other names that callers use: X with one Y, or (XAxis, whose callers fill Y1 and Y2) with two.
        Standard = SingleY,
        XAxis = DoubleY,
        XY = SingleY,
        Default = SingleY,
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
 // Members the main program's callers use.
 Set = 1000, }
}
