/*
 * Reports whether a status code byte is accepted.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IMultiMailboxStatusCodeValidator
    {
        bool Validate(byte statusCode);
    }
}
