/*
 * Adapts the shared header factory for message headers by fixing the mailbox size when the object
 * is built. Each method forwards to the injected factory. On success it copies the returned fields
 * into a new MultiMailboxMessageHeader. On failure it translates the error code through one of
 * three static maps and keeps the detail text. Serialize passes the message header straight to the
 * shared factory and returns its bytes unchanged.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public class MultiMailboxMessageHeaderFactory
        : IMultiMailboxMessageHeaderFactory
    {
        private const int MIN_MAILBOX_SIZE = 1;
        /// <summary>
        /// Set once per instance and passed to every Calculate call. The shared factory divides by
        /// it to count mailboxes.
        /// </summary>
        private readonly int _mailboxSize;
        private readonly IMultiMailboxHeaderFactory _multiMailboxHeaderFactory;

        public MultiMailboxMessageHeaderFactory(int mailboxSize, IMultiMailboxHeaderFactory multiMailboxHeaderFactory)
        {
            _mailboxSize = mailboxSize;
            // Zero and negative sizes are rejected here, so Calculate cannot reach a division by
            // zero.
            if (_mailboxSize < MIN_MAILBOX_SIZE)
            {
                throw new ArgumentOutOfRangeException(nameof(mailboxSize), $"Must be at least {MIN_MAILBOX_SIZE}, was {mailboxSize}");
            }
            _multiMailboxHeaderFactory = multiMailboxHeaderFactory.ThrowIfNull(nameof(multiMailboxHeaderFactory));
        }

        /// <summary>
        /// Taken from the shared factory, so a parser that slices this many bytes hands Deserialize
        /// exactly the bytes it reads.
        /// </summary>
        public int HeaderSize => _multiMailboxHeaderFactory.HeaderSize;

        public MultiMailboxMessageHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer)
        {
            // For example, a 100-byte buffer with a mailbox size of 32 gives a header with 4
            // mailboxes and a byte count of 100. On failure the code is mapped one to one and the
            // limit text passes through as it is.
            MultiMailboxHeaderFactoryCalculateResponse response = _multiMailboxHeaderFactory.Calculate(buffer, _mailboxSize);
            if (!response.Ok)
            {
                return new MultiMailboxMessageHeaderFactoryCalculateResponse(
                    _calculateErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            // Copying the fields gives callers a MultiMailboxMessageHeader whatever concrete type
            // the shared factory returned.
            var header = new MultiMailboxMessageHeader(
                response.Data.ProtocolVersion,
                response.Data.MailboxCount,
                response.Data.Checksum,
                response.Data.TotalByteCount,
                response.Data.StatusCode);

            return new MultiMailboxMessageHeaderFactoryCalculateResponse(header);
        }

        public MultiMailboxMessageHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer)
        {
            // The shared factory checks only the buffer length. The checksum and status come back
            // as read, for the caller to verify.
            MultiMailboxHeaderFactoryDeserializeResponse response = _multiMailboxHeaderFactory.Deserialize(buffer);
            if (!response.Ok)
            {
                return new MultiMailboxMessageHeaderFactoryDeserializeResponse(
                    _deserializeErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            var header = new MultiMailboxMessageHeader(
                response.Data.ProtocolVersion,
                response.Data.MailboxCount,
                response.Data.Checksum,
                response.Data.TotalByteCount,
                response.Data.StatusCode);

            return new MultiMailboxMessageHeaderFactoryDeserializeResponse(header);
        }

        public MultiMailboxMessageHeaderFactorySerializeResponse Serialize(MultiMailboxMessageHeader header)
        {
            // A null header is not checked here. The shared factory reports it as
            // MessageHeaderIsNull, and that code is mapped through the table below.
            MultiMailboxHeaderFactorySerializeResponse response = _multiMailboxHeaderFactory.Serialize(header);
            if (!response.Ok)
            {
                return new MultiMailboxMessageHeaderFactorySerializeResponse(
                    _serializeErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            return new MultiMailboxMessageHeaderFactorySerializeResponse(response.Data);
        }
        #region Private Read-Only Fields

        /// <summary>
        /// Each array lists a shared-factory code followed by its message-factory counterpart.
        /// Together the three maps cover every code the shared factory's methods return, so any new
        /// code there needs an entry here. These static fields are set before any instance exists,
        /// so placing them after the methods is harmless.
        /// </summary>
        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactoryCalculateErrorCodes, MultiMailboxMessageHeaderFactoryCalculateErrorCodes> _calculateErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactoryCalculateErrorCodes, MultiMailboxMessageHeaderFactoryCalculateErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactoryCalculateErrorCodes.BufferTooLong, MultiMailboxMessageHeaderFactoryCalculateErrorCodes.BufferTooLong,
            MultiMailboxHeaderFactoryCalculateErrorCodes.MailboxCountTooBig, MultiMailboxMessageHeaderFactoryCalculateErrorCodes.MailboxCountTooBig,
        });

        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactoryDeserializeErrorCodes, MultiMailboxMessageHeaderFactoryDeserializeErrorCodes> _deserializeErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactoryDeserializeErrorCodes, MultiMailboxMessageHeaderFactoryDeserializeErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactoryDeserializeErrorCodes.BufferTooShort, MultiMailboxMessageHeaderFactoryDeserializeErrorCodes.BufferTooShort,
        });

        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactorySerializeErrorCodes, MultiMailboxMessageHeaderFactorySerializeErrorCodes> _serializeErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactorySerializeErrorCodes, MultiMailboxMessageHeaderFactorySerializeErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactorySerializeErrorCodes.MessageHeaderIsNull, MultiMailboxMessageHeaderFactorySerializeErrorCodes.MessageHeaderIsNull,
        });
        #endregion Private Read-Only Fields
    }
}
