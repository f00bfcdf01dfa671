namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// There are no explicit values, so reordering these members changes their numbers.
    /// </summary>
    public enum EndOfTestType
    {
        Instrument,
        Analysis,
        EnableEndOfTest,
    }
}
