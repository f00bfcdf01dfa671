namespace CalroVex.MercuryCommonTestService.Model.Enums
{
    /// <summary>
    /// Which segments of the test service an edit applies to: those of the current test or those
    /// of the running test. The test service handles only these two; the other names are the
    /// same two collections under the names their callers use.
    /// </summary>
    public enum SegmentCollection
    {
        Current = 0,
        Running = 1,

        All = Current,
        CurrentSegments = Current,
        Design = Current,
        EditSegments = Current,
        EditableSegments = Current,
        MainCollection = Current,
        Procedure = Current,
        Segments = Current,
        TEST = Current,

        ProcedureHolder = Running,
        RunningProcedure = Running,
        RunningSegments = Running,
        Running_Test = Running
    }
}
