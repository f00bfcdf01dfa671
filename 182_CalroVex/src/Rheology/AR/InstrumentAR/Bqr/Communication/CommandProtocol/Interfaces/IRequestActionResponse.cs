/*
 * Outcome of a request action: Ok with model data, or an IRequestActionError; comparable through
 * IEquatable.
 */
using System;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface IRequestActionResponse : IEquatable<IRequestActionResponse>
    {
        bool Ok { get; }
        IRequestActionModel Data { get; }
        IRequestActionError Error { get; }
    }
}
