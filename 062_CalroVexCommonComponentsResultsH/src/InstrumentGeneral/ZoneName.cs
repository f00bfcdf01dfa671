namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Procedure types of zones that transformations add to analysis files, by zone name.
    /// </summary>
    public static class ZoneName
    {
        public const ProcedureType AnalysisCurvesMercury = ProcedureType.AnalysisCurvesMercury;
    }
}
