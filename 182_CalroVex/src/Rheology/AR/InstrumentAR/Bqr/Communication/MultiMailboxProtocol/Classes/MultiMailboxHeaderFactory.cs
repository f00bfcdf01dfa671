/*
 * Builds, reads and writes the fixed header that goes in front of a payload split into mailboxes.
 * Calculate derives a header from a payload buffer and a mailbox size. It limits the byte count to
 * a short, rounds the mailbox count up, and asks the injected checksum calculator for a checksum
 * over the header fields and the payload. Deserialize and Serialize share one byte layout and both
 * use BitConverter, so a round trip keeps the machine's byte order. Failures come back as response
 * objects that carry an error code and a detail text, not as exceptions.
 */
using System;
using System.Collections.Generic;
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public class MultiMailboxHeaderFactory
        : IMultiMailboxHeaderFactory
    {
        private const int MIN_MAILBOX_SIZE = 1;
        /// <summary>
        /// Supplies the checksum for Calculate. It is required, so the constructor throws through
        /// ThrowIfNull when it is null.
        /// </summary>
        private readonly IMultiMailboxChecksumCalculator _checksumCalculator;

        public MultiMailboxHeaderFactory(IMultiMailboxChecksumCalculator checksumCalculator)
        {
            _checksumCalculator = checksumCalculator.ThrowIfNull(nameof(checksumCalculator));
        }

        public int HeaderSize => MultiMailboxHeader.SizeInBytes;

        /// <summary>
        /// mailboxSize is the divisor for the mailbox count and must be at least 1. The message and
        /// response header factories check this in their constructors before they pass it here.
        /// </summary>
        public MultiMailboxHeaderFactoryCalculateResponse Calculate(IImmutableList<byte> buffer, int mailboxSize)
        {
            byte protocolVersion = 1;
            // The length is held as a long so the limit check and the later mailbox count can
            // share one variable. For example, a 40000-byte buffer is above 32767 and returns
            // BufferTooLong.
            long messageLength = buffer.Count;
            if (messageLength > short.MaxValue)
            {
                return new MultiMailboxHeaderFactoryCalculateResponse(
                    MultiMailboxHeaderFactoryCalculateErrorCodes.BufferTooLong,
                    $"The calculated buffer size, including a {MultiMailboxHeader.SizeInBytes} byte header, is {messageLength}, but must be less than or equal to {short.MaxValue}.");
            }

            var totalByteCount = (short)messageLength;
            // This is ceiling division. With 100 bytes and a mailbox size of 32, the quotient is 3
            // and the remainder is 4, so the count is 4 mailboxes. An empty buffer gives 0
            // mailboxes.
            int remainder = totalByteCount % mailboxSize;
            int quotient = totalByteCount / mailboxSize;

            messageLength = quotient + (remainder == 0 ? 0 : 1);
            // The mailbox count must fit in one header byte. For example, 1000 bytes at a mailbox
            // size of 1 gives 1000 mailboxes and returns MailboxCountTooBig.
            if (messageLength > byte.MaxValue)
            {
                return new MultiMailboxHeaderFactoryCalculateResponse(
                    MultiMailboxHeaderFactoryCalculateErrorCodes.MailboxCountTooBig,
                    $"The calculated number of mailboxes is {messageLength}, but must be less than or equal to {byte.MaxValue}.");
            }

            var mailboxCount = (byte)messageLength;
            byte statusCode = 0;

            // The checksum covers the version, mailbox count, byte count and status code as well
            // as the payload, so a change to any of them gives a different checksum.
            int checksum = _checksumCalculator.CalculateChecksum(
                protocolVersion,
                mailboxCount,
                totalByteCount,
                statusCode,
                buffer);

            var header = new MultiMailboxMessageHeader(
                protocolVersion,
                mailboxCount,
                checksum,
                totalByteCount,
                statusCode);

            return new MultiMailboxHeaderFactoryCalculateResponse(header);
        }

        public MultiMailboxHeaderFactoryDeserializeResponse Deserialize(IImmutableList<byte> buffer)
        {
            if (buffer.Count < MultiMailboxHeader.SizeInBytes)
            {
                return new MultiMailboxHeaderFactoryDeserializeResponse(
                    MultiMailboxHeaderFactoryDeserializeErrorCodes.BufferTooShort,
                    $"The specified buffer size is {buffer.Count} bytes, but must be at least {MultiMailboxHeader.SizeInBytes} bytes.");
            }

            // The offsets are fixed: byte 0 is the version, byte 1 the mailbox count, bytes 2 to 5
            // the checksum, bytes 6 and 7 the total byte count, and byte 8 the status. Later bytes
            // are ignored, and the checksum is returned as read without being checked.
            byte protocolVersion = buffer[0];
            byte mailboxCount = buffer[1];

            var checksumBytes = new[] { buffer[2], buffer[3], buffer[4], buffer[5] };
            // BitConverter reads in the machine's byte order, which matches what Serialize writes
            // with GetBytes.
            int checksum = BitConverter.ToInt32(checksumBytes, 0);

            var totalByteCountBytes = new[] { buffer[6], buffer[7] };
            short totalByteCount = BitConverter.ToInt16(totalByteCountBytes, 0);

            byte statusCode = buffer[8];

            MultiMailboxHeader header = new MultiMailboxMessageHeader(
                protocolVersion,
                mailboxCount,
                checksum,
                totalByteCount,
                statusCode);

            return new MultiMailboxHeaderFactoryDeserializeResponse(header);
        }

        public MultiMailboxHeaderFactorySerializeResponse Serialize(MultiMailboxHeader header)
        {
            if (header == null)
            {
                return new MultiMailboxHeaderFactorySerializeResponse(
                    MultiMailboxHeaderFactorySerializeErrorCodes.MessageHeaderIsNull,
                    null);
            }
            
            // Fields are appended in the same order Deserialize reads them, so a change to one
            // order needs the same change to the other.
            var bytes = new List<byte>
            {
                header.ProtocolVersion,
                header.MailboxCount
            };

            bytes.AddRange(BitConverter.GetBytes(header.Checksum));
            bytes.AddRange(BitConverter.GetBytes(header.TotalByteCount));

            bytes.Add(header.StatusCode);

            return new MultiMailboxHeaderFactorySerializeResponse(ImmutableList<byte>.Create(bytes));
        }
    }
}
