namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    /// <summary>
    /// Marks a command protocol test controller; it has no members.
    /// </summary>
    public interface ICommandProtocolTestController
    {
    }
}
