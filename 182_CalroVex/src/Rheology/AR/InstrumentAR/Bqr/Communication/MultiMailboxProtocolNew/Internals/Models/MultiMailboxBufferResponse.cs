/*
 * Holds the result of producing a byte buffer. It is either the immutable bytes themselves or a
 * DetailedError that pairs a MultiMailboxStatusCodes value with a message.
 * MultiMailboxHeaderFactory.Serialize returns it.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models
{
    public sealed class MultiMailboxBufferResponse : DataResponse<IImmutableList<byte>, DetailedError<MultiMailboxStatusCodes, string>>, IEquatable<MultiMailboxBufferResponse>
    {
        public MultiMailboxBufferResponse(IImmutableList<byte> buffer)
            : base(buffer)
        {
        }

        /// <summary>
        /// This is the failure form: no bytes are stored, and the error carries the code and its
        /// text.
        /// </summary>
        public MultiMailboxBufferResponse(MultiMailboxStatusCodes errorCode, string errorMessage)
            : base(new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Equality is whatever the DataResponse base defines. This overload only gives a typed
        /// entry point for IEquatable.
        /// </summary>
        public bool Equals(MultiMailboxBufferResponse other)
        {
            return base.Equals(other);
        }
    }
}
