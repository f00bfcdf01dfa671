/*
 * Result of deserializing request arguments: an Ok flag, the arguments on success or an error
 * message, with IEquatable comparison.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface IDeserializeRequestArgumentResponse : IEquatable<IDeserializeRequestArgumentResponse>
    {
        bool Ok { get; }
        ICommandArguments Arguments { get; }
        string ErrorMessage { get; }
    }
}
