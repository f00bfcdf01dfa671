/*
 * Builds, encodes and decodes the fixed-layout header that goes before each block of a
 * guaranteed-delivery message. CalculateBlockCount splits a payload into blocks that fit a maximum
 * message size. Create fills in the header for one block: it computes the buffer checksum first,
 * then a header checksum over every other field, both through the shared checksum calculator.
 * Serialize and Deserialize convert between a header and bytes using the same field order and
 * offsets, so they must be changed together. Failures are logged and returned as response objects
 * with a status code and message instead of being thrown.
 */
using Immutable2;
using System;
using System.Collections.Generic;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;


namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    /// <summary>
    /// Guaranteed delivery header factory.
    /// </summary>
    public sealed class GuaranteedDeliveryHeaderFactory : IGuaranteedDeliveryHeaderFactory
    {
        /// <summary>
        /// The checksum calculator to use when serializing.
        /// </summary>
        private readonly IGuaranteedDeliveryChecksumCalculator _checksumCalculator;


        /// <summary>
        /// Log.
        /// </summary>
        private readonly IDcrLogger _dcrLogger;


        /// <summary>
        /// Instantiate the object.
        /// </summary>
        /// <param name="checksumCalculator">To use when serializing.</param>
        /// <param name="dcrLogger">DCR logger.</param>
        public GuaranteedDeliveryHeaderFactory(IGuaranteedDeliveryChecksumCalculator checksumCalculator, IDcrLogger dcrLogger)
        {
            _checksumCalculator = checksumCalculator;
            _dcrLogger = dcrLogger;
        }


        /// <summary>
        /// Implement IGuaranteedDeliveryHeaderSerializer.
        /// </summary>
        public int HeaderSize => GuaranteedDeliveryHeader.SIZE_IN_BYTES;


        /// <summary>
        /// Implement IGuaranteedDeliveryHeaderSerializer.
        /// </summary>
        /// <param name="buffer">The buffer to calculate the block count for.</param>
        /// <param name="headerSize">The desired header size.</param>
        /// <param name="maxMessageSize">The max message size, including the header.</param>
        /// <returns>The calculated block count.</returns>
        public GuaranteedDeliveryValueResponse<int> CalculateBlockCount(IImmutableList<byte> buffer, int headerSize, int maxMessageSize)
        {
            // Any exception in the arithmetic is turned into an Exception status by the catch
            // below instead of propagating. Examples are a null buffer, or a maximum message size
            // equal to HeaderSize, which makes the divisor zero.
            try
            {
                // Note: the header.BufferSize will be an int, so need to keep the math within the bounds of one,
                // especially for the special case if the buffer size is zero.

                long bufferSize = buffer.Count;
                // The payload space per block is the maximum message size minus this factory's own
                // HeaderSize.
                long availableBytesInMessage = maxMessageSize - HeaderSize;
                long remainder = bufferSize % availableBytesInMessage;
                // This is ceiling division done in long arithmetic. With 256 payload bytes per
                // block, 1000 bytes gives 3 full blocks and a remainder of 232, so 4 blocks. 512
                // bytes gives exactly 2 blocks with no extra one.
                long blockCount = bufferSize / availableBytesInMessage + (remainder == 0 ? 0 : 1);

                // An empty payload gives 0 from the division, but one block is still needed to
                // carry the header, so 0 is raised to 1.
                blockCount = blockCount == 0 ? 1 : blockCount;

                // The count stays a long until this check, so a result too large for the header's
                // int field is reported as InvalidBlockCount instead of wrapping on the cast
                // below.
                if (blockCount > int.MaxValue)
                {
                    GuaranteedDeliveryValueResponse<int> errorResponse = new GuaranteedDeliveryValueResponse<int>
                    (
                        GuaranteedDeliveryStatusCodes.InvalidBlockCount,
                        $"The calculated number of blocks is {blockCount}, but must be less than or equal to {byte.MaxValue}."
                    );
                    // The message is passed as a lambda, so the text is built only when the logger
                    // invokes it.
                    _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                    return errorResponse;
                }

                // The narrowing cast cannot lose value here, because the count was bounded by
                // int.MaxValue above.
                int blockCountAsInteger = (int)blockCount;

                GuaranteedDeliveryValueResponse<int> response = new GuaranteedDeliveryValueResponse<int>(blockCountAsInteger);

                return response;
            }
            catch (Exception e)
            {
                GuaranteedDeliveryValueResponse<int> errorResponse = new GuaranteedDeliveryValueResponse<int>
                (
                    GuaranteedDeliveryStatusCodes.Exception,
                    ExceptionFormatHelper.Format(e)
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }
        }


        /// <summary>
        /// Implement IGuaranteedDeliveryHeaderFactory.
        /// </summary>
        /// <param name="messageType">The message type to use when creating the header.</param>
        /// <param name="buffer">The buffer to calculate the checksum for.</param>
        /// <param name="blockCount">The number of blocks to use when creating the header.</param>
        /// <param name="blockIndex">The block index to use when creating the header.</param>
        /// <param name="statusCode">The status code to use when creating the header.</param>
        /// <returns>The GuaranteedDeliverHeader.</returns>
        public GuaranteedDeliveryHeaderResponse Create
        (
            GuaranteedDeliveryMessageTypes messageType,
            IImmutableList<byte> buffer,
            int blockCount,
            int blockIndex,
            GuaranteedDeliveryStatusCodes statusCode
        )
        {
            // Version 1 is written into every header, and it is the only version
            // GuaranteedDeliveryValidator accepts.
            byte protocolVersion = 1;
            long bufferSizeInBytesAsLong = buffer.Count;

            if (bufferSizeInBytesAsLong > int.MaxValue)
            {
                GuaranteedDeliveryHeaderResponse errorResponse = new GuaranteedDeliveryHeaderResponse
                (
                    GuaranteedDeliveryStatusCodes.PayloadTooBig,
                    $"The calculated buffer size, including a {GuaranteedDeliveryHeader.SIZE_IN_BYTES} byte header, is {bufferSizeInBytesAsLong}, but must be less than or equal to."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            int bufferSizeInBytesAsInteger = (int)bufferSizeInBytesAsLong;

            // The buffer checksum has to exist before the header checksum, because it is one of
            // the inputs the header checksum covers. This means header validation also detects a
            // changed buffer checksum field.
            int bufferChecksum = _checksumCalculator.CalculateBufferChecksum(buffer);

            // The validator recomputes this value from the decoded header with the same arguments.
            // Any field added to the header must therefore be added to both calls, or every header
            // will fail with ChecksumMismatch.
            int headerChecksum = _checksumCalculator.CalculateHeaderChecksum
            (
                protocolVersion,
                (byte)messageType,
                blockCount,
                blockIndex,
                bufferSizeInBytesAsInteger,
                (byte)statusCode,
                bufferChecksum
            );

            GuaranteedDeliveryHeader header = new GuaranteedDeliveryHeader
            (
                protocolVersion,
                (byte)messageType,
                blockCount,
                blockIndex,
                bufferSizeInBytesAsInteger,
                (byte)statusCode,
                bufferChecksum,
                headerChecksum
            );

            return new GuaranteedDeliveryHeaderResponse(header);
        }


        /// <summary>
        /// Implement IGuaranteedDeliverSerializer.
        /// </summary>
        /// <param name="buffer">The buffer to deserialize.</param>
        /// <returns>The response.</returns>
        public GuaranteedDeliveryHeaderResponse Deserialize(IImmutableList<byte> buffer)
        {
            // A buffer shorter than the header is rejected before any indexing. Only the first 23
            // bytes are read below, so any trailing bytes are ignored here.
            if (buffer.Count < GuaranteedDeliveryHeader.SIZE_IN_BYTES)
            {
                GuaranteedDeliveryHeaderResponse errorResponse = new GuaranteedDeliveryHeaderResponse
                (
                    GuaranteedDeliveryStatusCodes.BufferTooShort,
                    $"The specified buffer size is {buffer.Count} bytes, but must be at least {GuaranteedDeliveryHeader.SIZE_IN_BYTES} bytes."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Offsets: version [0], message type [1], block count [2-5], block index [6-9], buffer
            // size [10-13], status [14], buffer checksum [15-18], header checksum [19-22]. Each
            // int is decoded by BitConverter in the machine's byte order, matching Serialize.
            byte protocolVersion = buffer[0];
            byte messageType = buffer[1];
            int blockCount = BitConverter.ToInt32(new byte[] { buffer[2], buffer[3], buffer[4], buffer[5] }, 0);
            int blockIndex = BitConverter.ToInt32(new byte[] { buffer[6], buffer[7], buffer[8], buffer[9] }, 0);
            int bufferSize = BitConverter.ToInt32(new byte[] { buffer[10], buffer[11], buffer[12], buffer[13] }, 0);
            byte statusCode = buffer[14];
            int bufferChecksum = BitConverter.ToInt32(new byte[] { buffer[15], buffer[16], buffer[17], buffer[18] }, 0);
            int headerChecksum = BitConverter.ToInt32(new byte[] { buffer[19], buffer[20], buffer[21], buffer[22] }, 0);

            // The decoded values are not checked here; the checksum and range checks are done by
            // GuaranteedDeliveryValidator.ValidateHeader.
            GuaranteedDeliveryHeader header = new GuaranteedDeliveryHeader
            (
                protocolVersion,
                messageType,
                blockCount,
                blockIndex,
                bufferSize,
                statusCode,
                bufferChecksum,
                headerChecksum
            );

            return new GuaranteedDeliveryHeaderResponse(header);
        }


        /// <summary>
        /// Implement IGuaranteedDeliverSerializer.
        /// </summary>
        /// <param name="header">The header to serialize.</param>
        /// <returns>The serialized response.</returns>
        public GuaranteedDeliveryBufferResponse Serialize(GuaranteedDeliveryHeader header)
        {
            // A null header gives a successful response holding an empty buffer, not an error.
            if (header == null)
            {
                return new GuaranteedDeliveryBufferResponse(ImmutableList<byte>.Empty);
            }

            // Fields are appended in the order and widths Deserialize reads, for 23 bytes in
            // total: two single bytes, three four-byte ints, the status byte and two four-byte
            // checksums.
            List<byte> bytes = new List<byte>
            {
                header.ProtocolVersion,
                header.MessageType
            };

            // GetBytes uses the same machine byte order as ToInt32 in Deserialize, so values
            // round-trip only between ends with the same endianness.
            bytes.AddRange(BitConverter.GetBytes(header.BlockCount));
            bytes.AddRange(BitConverter.GetBytes(header.BlockIndex));
            bytes.AddRange(BitConverter.GetBytes(header.BufferSize));
            bytes.Add(header.StatusCode);
            bytes.AddRange(BitConverter.GetBytes(header.BufferChecksum));
            bytes.AddRange(BitConverter.GetBytes(header.HeaderChecksum));

            IImmutableList<byte> buffer = ImmutableList<byte>.Create(bytes);

            return new GuaranteedDeliveryBufferResponse(buffer);
        }
    }
}
