namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    /// <summary>
    /// Data a request handler action returns; serialized into the response sent back.
    /// </summary>
    public interface IRequestActionModel : ICommandProtocolModel
    {
    }
}
