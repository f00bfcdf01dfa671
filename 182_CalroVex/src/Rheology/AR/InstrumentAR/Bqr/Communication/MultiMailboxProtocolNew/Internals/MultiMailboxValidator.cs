/*
 * Checks a received header and payload, returning the first failure as a MultiMailboxErrorResponse
 * with a status code and message, or the shared SUCCESS instance. ValidateHeader recomputes the
 * header checksum, then checks the version, message type, mailbox count, buffer size and status
 * code against caller-supplied limits and sets. ValidateBuffer requires the payload length to
 * match the header exactly before it compares the buffer checksum. Each failure is also logged
 * through the IDcrLogger before it is returned.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public class MultiMailboxValidator : IMultiMailboxValidator
    {
        /// <summary>
        /// This is the only protocol version accepted, and it is the value
        /// MultiMailboxHeaderFactory.Create writes.
        /// </summary>
        private static readonly byte PROTOCOL_VERSION = 1;

        private readonly IMultiMailboxChecksumCalculator _checksumCalculator;
        private readonly IDcrLogger _dcrLogger;

        public MultiMailboxValidator(IMultiMailboxChecksumCalculator checksumCalculator, IDcrLogger dcrLogger)
        {
            _checksumCalculator = checksumCalculator;
            _dcrLogger = dcrLogger;
        }

        /// <summary>
        /// The header must not be null. The caller supplies the mailbox and buffer limits and the
        /// lists of accepted message type and status code bytes.
        /// </summary>
        public MultiMailboxErrorResponse ValidateHeader(MultiMailboxHeader header, int maximumMailboxCount,
                                                        int maximumBufferSize, IImmutableList<byte> validMessageTypes,
                                                        IImmutableList<byte> validStatusCodes)
        {
            // The checksum is checked first because it covers every other header field. If bytes
            // were corrupted in transit, the later field-specific errors would otherwise report
            // meaningless values.
            int calculatedChecksum = _checksumCalculator.CalculateHeaderChecksum(header.ProtocolVersion, header.MessageType,
                                                                                 header.MailboxCount, header.BufferSize,
                                                                                 header.StatusCode, header.BufferChecksum);

            if (calculatedChecksum != header.HeaderChecksum)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.ChecksumMismatch,
                                                                                        String.Format("Calculated header checksum of {0}, but the received header contained the header checksum value of {1}.", calculatedChecksum, header.HeaderChecksum));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // Because this runs after the checksum check, a version mismatch here reflects what
            // the sender actually wrote.
            if (header.ProtocolVersion != PROTOCOL_VERSION)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.UnsupportedProtocolVersion,
                                                                                        String.Format("Was expecting protocol version {0}, received {1}.", PROTOCOL_VERSION, header.ProtocolVersion));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // The message type byte must pass ContainsKey against the caller-supplied
            // validMessageTypes.
            if (!validMessageTypes.ContainsKey(header.MessageType))
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidMessageType,
                                                                                        String.Format("Header contained the invalid message type of {0}.", header.MessageType));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // MailboxCount is a byte, so this check rejects only zero. Together with the next
            // check, the accepted range is 1 to maximumMailboxCount inclusive.
            if (header.MailboxCount < 1)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidMailboxCount,
                                                                                        String.Format("Mailbox count must be > 0, received {0}.", header.MailboxCount));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            if (header.MailboxCount > maximumMailboxCount)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidMailboxCount,
                                                                                        String.Format("Mailbox count must be < {0}, received {1}.", maximumMailboxCount, header.MailboxCount));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // BufferSize is a signed short, so a negative value can come off the wire; for
            // example, bytes FF FF read as -1. Together with the next check, the accepted range is
            // 0 to maximumBufferSize inclusive.
            if (header.BufferSize < 0)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidBufferSize,
                                                                                        String.Format("Buffer size must be > 0, received {0}.", header.BufferSize));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            if (header.BufferSize > maximumBufferSize)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidBufferSize,
                                                                                        String.Format("Buffer size must be < {0}, received {1}.", maximumBufferSize, header.BufferSize));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // This is the same ContainsKey lookup used for the message type, but against
            // validStatusCodes.
            if (!validStatusCodes.ContainsKey(header.StatusCode))
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.InvalidStatusCode,
                                                                                        String.Format("Header contained the invalid status code of {0}.", header.StatusCode));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            return MultiMailboxErrorResponse.SUCCESS;
        }

        /// <summary>
        /// The length checks come before the checksum, so a length mismatch is reported as such
        /// rather than as a checksum mismatch. The header should already have passed
        /// ValidateHeader, because its BufferSize and BufferChecksum are taken as given here.
        /// </summary>
        public MultiMailboxErrorResponse ValidateBuffer(MultiMailboxHeader header, IImmutableList<byte> buffer)
        {
            // Example: a BufferSize of 10 with 8 received bytes returns BufferTooShort, reporting
            // 2 bytes too short. With 12 received bytes, the next check returns BufferTooLong with
            // 2 bytes too many.
            if (header.BufferSize > buffer.Count)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.BufferTooShort,
                                                                                        String.Format("Buffer received was too short. Header contained a buffer size of {0} bytes, but the buffer received contained {1} bytes, {2} bytes too short.", header.BufferSize, buffer.Count, header.BufferSize - buffer.Count));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            if (header.BufferSize < buffer.Count)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.BufferTooLong,
                                                                                        String.Format("Buffer received was too long. Header contained a buffer size of {0} bytes, but the buffer received contained {1} bytes, {2} bytes too many.", header.BufferSize, buffer.Count, buffer.Count - header.BufferSize));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            // This is reached only when the lengths match exactly. The checksum is taken over the
            // whole received buffer with the same calculator that MultiMailboxHeaderFactory.Create
            // uses.
            int calculatedChecksum = _checksumCalculator.CalculateBufferChecksum(buffer);
            if (calculatedChecksum != header.BufferChecksum)
            {
                MultiMailboxErrorResponse errorResponse = new MultiMailboxErrorResponse(MultiMailboxStatusCodes.ChecksumMismatch, String.Format("Calculated buffer checksum of {0}, but the received header contained the buffer checksum value of {1}.", calculatedChecksum, header.BufferChecksum));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            return MultiMailboxErrorResponse.SUCCESS;
        }
    }
}
