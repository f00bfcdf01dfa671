/*
 * Builds, parses and writes the 14-byte multi-mailbox header. Create sizes a payload into
 * mailboxes, gets the buffer checksum and then the header checksum that covers it, and wraps the
 * header in a MultiMailboxHeaderResponse; a limit violation is logged and returned as an error
 * response instead. Serialize and Deserialize convert between a MultiMailboxHeader and its byte
 * layout using BitConverter, so both use the host's byte order.
 */
using System;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public sealed class MultiMailboxHeaderFactory : IMultiMailboxHeaderFactory
    {
        private readonly IMultiMailboxChecksumCalculator _checksumCalculator;
        private readonly IDcrLogger _dcrLogger;

        public MultiMailboxHeaderFactory(IMultiMailboxChecksumCalculator checksumCalculator, IDcrLogger dcrLogger)
        {
            _checksumCalculator = checksumCalculator;
            _dcrLogger = dcrLogger;
        }

        public int HeaderSize
        {
            get { return MultiMailboxHeader.SIZE_IN_BYTES; }
        }

        /// <summary>
        /// The caller supplies headerSize and mailboxSize. mailboxSize must be non-zero, because
        /// the mailbox count is computed by dividing by it.
        /// </summary>
        public MultiMailboxHeaderResponse Create(MultiMailboxMessageTypes messageType, IImmutableList<byte> buffer, int headerSize, int mailboxSize, MultiMailboxStatusCodes statusCode)
        {
            // This is fixed at 1, the same version MultiMailboxValidator accepts.
            byte protocolVersion = 1;
            long bufferSize = buffer.Count;

            // The size field is a signed 16-bit short, so payloads above 32767 bytes cannot be
            // described. For example, a 40000-byte buffer returns BufferTooLong.
            if (bufferSize > Int16.MaxValue)
            {
                MultiMailboxHeaderResponse errorResponse = new MultiMailboxHeaderResponse(MultiMailboxStatusCodes.BufferTooLong,
                                                                                          String.Format("The calculated buffer size, including a {0} byte header, is {1}, but must be less than or equal to {2}.", MultiMailboxHeader.SIZE_IN_BYTES, bufferSize, Int16.MaxValue));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            short bufferByteCount = (short)bufferSize;
            long messageSize = bufferSize + headerSize;
            // This is ceiling division over the header plus payload. Example: 100 payload bytes, a
            // 14-byte header and 50-byte mailboxes give messageSize 114; 114/50 = 2 with remainder
            // 14, so 3 mailboxes.
            long mailboxCount = (messageSize / mailboxSize) + (((messageSize % mailboxSize) == 0) ? 0 : 1);

            // The count is stored in a single byte, so more than 255 mailboxes returns
            // MailboxCountTooBig.
            if (mailboxCount > Byte.MaxValue)
            {
                MultiMailboxHeaderResponse errorResponse = new MultiMailboxHeaderResponse(MultiMailboxStatusCodes.MailboxCountTooBig,
                                                                                          String.Format("The calculated number of mailboxes is {0}, but must be less than or equal to {1}.", mailboxCount, Byte.MaxValue));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            byte mailboxTotalCount = (byte)mailboxCount;

            // The buffer checksum must be computed before the header checksum, because it is one
            // of the header checksum's inputs.
            int bufferChecksum = _checksumCalculator.CalculateBufferChecksum(buffer);

            int headerChecksum = _checksumCalculator.CalculateHeaderChecksum(protocolVersion, (byte)messageType, mailboxTotalCount, bufferByteCount, (byte)statusCode, bufferChecksum);

            MultiMailboxHeader multiMailboxHeader = new MultiMailboxHeader(protocolVersion, (byte)messageType, mailboxTotalCount,
                                                                           bufferByteCount, (byte)statusCode, bufferChecksum,
                                                                           headerChecksum);

            return new MultiMailboxHeaderResponse(multiMailboxHeader);
        }

        /// <summary>
        /// Reads fields at fixed offsets: 0 version, 1 message type, 2 mailbox count, 3-4 buffer
        /// size, 5 status code, 6-9 buffer checksum and 10-13 header checksum. Bytes past offset 13
        /// are ignored. Field values and checksums are not checked here;
        /// MultiMailboxValidator.ValidateHeader performs those checks.
        /// </summary>
        public MultiMailboxHeaderResponse Deserialize(IImmutableList<byte> buffer)
        {
            if (buffer.Count < MultiMailboxHeader.SIZE_IN_BYTES)
            {
                MultiMailboxHeaderResponse errorResponse = new MultiMailboxHeaderResponse(MultiMailboxStatusCodes.BufferTooShort,
                                                                                          String.Format("The specified buffer size is {0} bytes, but must be at least {1} bytes.", buffer.Count, MultiMailboxHeader.SIZE_IN_BYTES));
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");
                return errorResponse;
            }

            byte protocolVersion = buffer[0];
            byte messageType = buffer[1];
            byte mailboxCount = buffer[2];
            // The bytes are copied into a fresh array because BitConverter reads from a byte
            // array, not from an IImmutableList.
            short bufferByteCount = BitConverter.ToInt16(new Byte[] { buffer[3], buffer[4] }, 0);
            byte statusCode = buffer[5];
            int bufferChecksum = BitConverter.ToInt32(new Byte[] { buffer[6], buffer[7], buffer[8], buffer[9] }, 0);
            int headerChecksum = BitConverter.ToInt32(new Byte[] { buffer[10], buffer[11], buffer[12], buffer[13] }, 0);

            MultiMailboxHeader multiMailboxHeader = new MultiMailboxHeader(protocolVersion, messageType, mailboxCount, bufferByteCount, statusCode, bufferChecksum, headerChecksum);
            return new MultiMailboxHeaderResponse(multiMailboxHeader);
        }

        public MultiMailboxBufferResponse Serialize(MultiMailboxHeader header)
        {
            // A null header yields a response with an empty buffer rather than an error.
            if (header == null)
            {
                return new MultiMailboxBufferResponse(ImmutableList<byte>.Empty);
            }

            // Bytes are appended in the same order Deserialize reads them, for 14 in total.
            // BitConverter.GetBytes emits 2 bytes for the short and 4 for each int.
            System.Collections.Generic.List<byte> buffer = new System.Collections.Generic.List<byte>()
                                                               {
                                                                   header.ProtocolVersion,
                                                                   header.MessageType,
                                                                   header.MailboxCount
                                                               };
            buffer.AddRange(BitConverter.GetBytes(header.BufferSize));
            buffer.Add(header.StatusCode);
            buffer.AddRange(BitConverter.GetBytes(header.BufferChecksum));
            buffer.AddRange(BitConverter.GetBytes(header.HeaderChecksum));

            return new MultiMailboxBufferResponse(ImmutableList<byte>.Create(buffer));
        }
    }
}
