namespace CalroVex.MercuryCommonTestService.Model.Enums
{
    /// <summary>
    /// Which segments of the test service an edit applies to.
    /// </summary>
    public enum SegmentCollection
    {
        All,
        Current,
        CurrentSegments,
        Design,
        EditSegments,
        EditableSegments,
        MainCollection,
        Procedure,
        ProcedureHolder,
        Running,
        RunningProcedure,
        RunningSegments,
        Running_Test,
        Segments,
        TEST
    }
}
