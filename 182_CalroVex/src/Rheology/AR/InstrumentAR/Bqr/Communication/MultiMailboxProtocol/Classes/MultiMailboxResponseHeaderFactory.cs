/*
 * Adapts the shared header factory for response headers. It mirrors the message header factory but
 * produces MultiMailboxResponseHeader objects and response-specific error codes. The mailbox size
 * is fixed when the object is built and must be at least 1. Each call forwards to the shared
 * factory, then either copies the header fields into a new response header or maps the error code
 * through a static table, keeping the detail text. Serialize returns the shared factory's bytes
 * unchanged.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public class MultiMailboxResponseHeaderFactory
        : IMultiMailboxResponseHeaderFactory
    {
        private const int MIN_MAILBOX_SIZE = 1;
        /// <summary>
        /// Passed to every Calculate call. The shared factory divides by it to count mailboxes.
        /// </summary>
        private readonly int _mailboxSize;
        private readonly IMultiMailboxHeaderFactory _multiMailboxHeaderFactory;

        public MultiMailboxResponseHeaderFactory(int mailboxSize, IMultiMailboxHeaderFactory multiMailboxHeaderFactory)
        {
            _mailboxSize = mailboxSize;
            // Zero and negative sizes are rejected when the object is built, so Calculate cannot
            // reach a division by zero.
            if (_mailboxSize < MIN_MAILBOX_SIZE)
            {
                throw new ArgumentOutOfRangeException(nameof(mailboxSize), $"Must be at least {MIN_MAILBOX_SIZE}, was {mailboxSize}");
            }
            _multiMailboxHeaderFactory = multiMailboxHeaderFactory.ThrowIfNull(nameof(multiMailboxHeaderFactory));
        }

        /// <summary>
        /// Reads the header constant directly instead of asking the shared factory. The shared
        /// factory shown returns the same MultiMailboxHeader.SizeInBytes.
        /// </summary>
        public int HeaderSize => MultiMailboxHeader.SizeInBytes;

        public MultiMailboxResponseHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer)
        {
            // For example, a 100-byte buffer with a mailbox size of 32 gives 4 mailboxes and a
            // byte count of 100, which are then copied into a response header below.
            MultiMailboxHeaderFactoryCalculateResponse response = _multiMailboxHeaderFactory.Calculate(buffer, _mailboxSize);
            if (!response.Ok)
            {
                return new MultiMailboxResponseHeaderFactoryCalculateResponse(
                    _calculateErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            // Re-creating the header gives callers a MultiMailboxResponseHeader whatever concrete
            // type the shared factory returned.
            var header = new MultiMailboxResponseHeader(
                response.Data.ProtocolVersion,
                response.Data.MailboxCount,
                response.Data.Checksum,
                response.Data.TotalByteCount,
                response.Data.StatusCode);

            return new MultiMailboxResponseHeaderFactoryCalculateResponse(header);
        }

        public MultiMailboxResponseHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer)
        {
            // The shared factory checks only the buffer length. The checksum and status code come
            // back as read, for the caller to verify.
            MultiMailboxHeaderFactoryDeserializeResponse response = _multiMailboxHeaderFactory.Deserialize(buffer);
            if (!response.Ok)
            {
                return new MultiMailboxResponseHeaderFactoryDeserializeResponse(
                    _deserializeErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            var header = new MultiMailboxResponseHeader(
                response.Data.ProtocolVersion,
                response.Data.MailboxCount,
                response.Data.Checksum,
                response.Data.TotalByteCount,
                response.Data.StatusCode);

            return new MultiMailboxResponseHeaderFactoryDeserializeResponse(header);
        }

        public MultiMailboxResponseHeaderFactorySerializeResponse Serialize(MultiMailboxResponseHeader header)
        {
            // A null header is reported by the shared factory as MessageHeaderIsNull and then
            // mapped to this factory's matching code.
            MultiMailboxHeaderFactorySerializeResponse response = _multiMailboxHeaderFactory.Serialize(header);
            if (!response.Ok)
            {
                return new MultiMailboxResponseHeaderFactorySerializeResponse(
                    _serializeErrorCodesMap.Get(response.Error.Code),
                    response.Error.Detail);
            }

            return new MultiMailboxResponseHeaderFactorySerializeResponse(response.Data);
        }
        #region Private Read-Only Fields

        /// <summary>
        /// Each array pairs a shared-factory code with its response-factory counterpart. The three
        /// maps cover every code the shared factory's methods return, so any new code there needs
        /// an entry here.
        /// </summary>
        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactoryCalculateErrorCodes, MultiMailboxResponseHeaderFactoryCalculateErrorCodes> _calculateErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactoryCalculateErrorCodes, MultiMailboxResponseHeaderFactoryCalculateErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactoryCalculateErrorCodes.BufferTooLong, MultiMailboxResponseHeaderFactoryCalculateErrorCodes.BufferTooLong,
            MultiMailboxHeaderFactoryCalculateErrorCodes.MailboxCountTooBig, MultiMailboxResponseHeaderFactoryCalculateErrorCodes.MailboxCountTooBig,
        });

        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactoryDeserializeErrorCodes, MultiMailboxResponseHeaderFactoryDeserializeErrorCodes> _deserializeErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactoryDeserializeErrorCodes, MultiMailboxResponseHeaderFactoryDeserializeErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactoryDeserializeErrorCodes.BufferTooShort, MultiMailboxResponseHeaderFactoryDeserializeErrorCodes.BufferTooShort,
        });

        private static readonly Immutable2.IImmutableDictionary<MultiMailboxHeaderFactorySerializeErrorCodes, MultiMailboxResponseHeaderFactorySerializeErrorCodes> _serializeErrorCodesMap = Immutable2.ImmutableDictionary<MultiMailboxHeaderFactorySerializeErrorCodes, MultiMailboxResponseHeaderFactorySerializeErrorCodes>.Create(new object[]
        {
            MultiMailboxHeaderFactorySerializeErrorCodes.MessageHeaderIsNull, MultiMailboxResponseHeaderFactorySerializeErrorCodes.MessageHeaderIsNull,
        });
        #endregion Private Read-Only Fields
    }
}
