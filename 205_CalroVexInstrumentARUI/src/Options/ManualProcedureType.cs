namespace CalroVex.InstrumentARUI.Options
{
    /// <summary>
    /// Ramp types of the manual procedure, asked of the instrument with ProcedureType.Manual
    /// (values of our own choosing; 0 is the undefined ramp type).
    /// </summary>
    internal enum ManualProcedureType
    {
        Oscillation = 1,
    }
}
