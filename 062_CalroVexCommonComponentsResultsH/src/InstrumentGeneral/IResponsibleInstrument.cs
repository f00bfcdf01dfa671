namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Marker interface with no members; implementing it is itself the signal.
    /// </summary>
    public interface IResponsibleInstrument
    {
    }
}
