namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum CalibrationRequiredState
    {
        /// <summary>
        /// None is -1, which makes NotDone equal to 0, Done equal to 1 and Required equal to 2.
        /// </summary>
        None = -1,
        NotDone,
        Done,
        Required
    };
}
