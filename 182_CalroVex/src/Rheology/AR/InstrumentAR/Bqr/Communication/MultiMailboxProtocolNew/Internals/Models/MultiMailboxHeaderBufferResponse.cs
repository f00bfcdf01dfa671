/*
 * Response carrying a MultiMailboxHeaderBufferModel, a header plus a byte buffer, or a
 * DetailedError keyed by MultiMailboxStatusCodes. Unlike the other responses, two of its
 * constructors hand the base both a model and an error, so a failure can keep the header and any
 * bytes already read.
 */
using System;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using Immutable2;
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models
{
    public class MultiMailboxHeaderBufferResponse : DataResponse<MultiMailboxHeaderBufferModel, DetailedError<MultiMailboxStatusCodes, string>>, IEquatable<MultiMailboxHeaderBufferResponse?>
    {
        public MultiMailboxHeaderBufferResponse(MultiMailboxHeaderBufferModel data) : base(data) { }

        /// <summary>
        /// Error-only form: no model is supplied, and unlike the older factory responses the
        /// message here is required.
        /// </summary>
        public MultiMailboxHeaderBufferResponse(MultiMailboxStatusCodes errorCode, string errorMessage) : base(new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage))
        {
        }

        /// <summary>
        /// Hands the base false, a model built from the header and an empty
        /// ImmutableList&lt;byte&gt;, and the error, with allowBoth set. A caller that has a valid
        /// header but no buffer can then report the failure and still expose that header.
        /// </summary>
        public MultiMailboxHeaderBufferResponse(MultiMailboxHeader header, MultiMailboxStatusCodes errorCode, string errorMessage) : base(false, new MultiMailboxHeaderBufferModel(header, ImmutableList<byte>.Empty), new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage), allowBoth: true)
        {
        }

        /// <summary>
        /// Like the header-only error constructor, but it keeps the buffer the caller already holds
        /// instead of an empty one, so whatever bytes came with the header stay attached to the
        /// error.
        /// </summary>
        public MultiMailboxHeaderBufferResponse(MultiMailboxHeader header, IImmutableList<byte> buffer, MultiMailboxStatusCodes errorCode, string errorMessage) : base(false, new MultiMailboxHeaderBufferModel(header, buffer), new DetailedError<MultiMailboxStatusCodes, string>(errorCode, errorMessage), allowBoth: true)
        {
        }

        public bool Equals(MultiMailboxHeaderBufferResponse? other)
        {
            return base.Equals(other);
        }
    }
}
