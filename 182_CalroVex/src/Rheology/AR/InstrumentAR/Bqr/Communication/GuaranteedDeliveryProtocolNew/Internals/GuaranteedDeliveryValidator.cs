/*
 * Checks a received header and its payload block before the payload is accepted. ValidateHeader
 * recomputes the header checksum through the shared calculator, then tests version, message type,
 * block count, block index, buffer size and status code in that order, and returns the first
 * failure. ValidateBuffer compares the payload's length and checksum with the header. Every
 * failure is logged and returned as an error response with a status code; a pass returns the
 * shared SUCCESS instance. Running ValidateHeader first means the BufferSize and BufferChecksum
 * that ValidateBuffer relies on have already passed the header checksum.
 */
using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;


namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    /// <summary>
    /// Guaranteed delivery validator.
    /// </summary>
    public sealed class GuaranteedDeliveryValidator : IGuaranteedDeliveryValidator
    {
        /// <summary>
        /// Supported protocol version.
        /// </summary>
        private static readonly byte PROTOCOL_VERSION = 1;


        /// <summary>
        /// Checksum calculator.
        /// </summary>
        private readonly IGuaranteedDeliveryChecksumCalculator _checksumCalculator;


        /// <summary>
        /// Log.
        /// </summary>
        private readonly IDcrLogger _dcrLogger;


        /// <summary>
        /// Instantiate the object.
        /// </summary>
        /// <param name="checksumCalculator">The checksum calculator to use.</param>
        /// <param name="dcrLogger">DCR logger.</param>
        public GuaranteedDeliveryValidator(IGuaranteedDeliveryChecksumCalculator checksumCalculator, IDcrLogger dcrLogger)
        {
            _checksumCalculator = checksumCalculator;
            _dcrLogger = dcrLogger;
        }


        /// <summary>
        /// Implement IGuaranteeedDeliveryValidator.
        /// Check that the header is self consistent and valid.
        /// </summary>
        /// <param name="header">The header to verify.</param>
        /// <param name="validMessageTypes">Valid message type.</param>
        /// <param name="validStatusCodes">Valid status codes.</param>
        /// <returns>Success, or a response with error messages.</returns>
        public GuaranteedDeliveryErrorResponse ValidateHeader(GuaranteedDeliveryHeader header, IImmutableList<byte> validMessageTypes, IImmutableList<byte> validStatusCodes)
        {
            // The checksum is recomputed from every decoded field except HeaderChecksum itself,
            // with the same arguments Create in the header factory uses. A field altered in
            // transit will therefore normally produce a mismatch.
            int calculatedHeaderChecksum = _checksumCalculator.CalculateHeaderChecksum
            (
                header.ProtocolVersion,
                header.MessageType,
                header.BlockCount,
                header.BlockIndex,
                header.BufferSize,
                header.StatusCode,
                header.BufferChecksum
            );

            // This is checked before any field rule, so corruption is reported as ChecksumMismatch
            // rather than as whichever invalid field it happened to produce.
            if (calculatedHeaderChecksum != header.HeaderChecksum)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.ChecksumMismatch,
                    $"Calculated header checksum of {calculatedHeaderChecksum}, but the received header contained the header checksum value of {header.HeaderChecksum}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Only version 1 passes, the value the header factory writes into every header.
            if (header.ProtocolVersion != PROTOCOL_VERSION)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.UnsupportedProtocolVersion,
                    $"Was expecting protocol version {PROTOCOL_VERSION}, received {header.ProtocolVersion}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Message types are checked against the caller-supplied validMessageTypes, so the
            // accepted set is decided per call rather than fixed here.
            if (!validMessageTypes.ContainsKey(header.MessageType))
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidMessageType,
                    $"Header contained the invalid message type of {header.MessageType}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Together with the two index checks below, this requires BlockCount of at least 1 and
            // 0 <= BlockIndex < BlockCount. For BlockCount 4, indices 0 to 3 pass and index 4
            // fails. Both index failures return the InvalidBlockIndex code.
            if (header.BlockCount < 1)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidBlockCount,
                    $"Block count must be > 0, received {header.BlockCount}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            if (header.BlockIndex < 0)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidBlockIndex,
                    $"Block index must be non-negative, received {header.BlockIndex}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            if (header.BlockIndex >= header.BlockCount)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidBlockIndex,
                    $"Block index must be < {header.BlockCount}, received {header.BlockIndex}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // A BufferSize of zero passes, as the single block of an empty payload needs; only
            // negative sizes are rejected.
            if (header.BufferSize < 0)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidBufferSize,
                    $"Buffer size must be > 0, received {header.BufferSize}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // The status code is checked last, so reaching this check means every other header
            // field has already passed.
            if (!validStatusCodes.ContainsKey(header.StatusCode))
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.InvalidStatusCode,
                    $"Header contained the invalid status code of {header.StatusCode}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Success returns the shared static instance rather than a new object.
            return GuaranteedDeliveryErrorResponse.SUCCESS;
        }


        /// <summary>
        /// Implement IGuaranteeedDeliveryValidator.
        /// Check that this buffer matches the header in size and that it has the correct checksum.
        /// </summary>
        /// <param name="header">The header to verify with.</param>
        /// <param name="buffer">The buffer to verify.</param>
        /// <returns>Success, or a response with error messages.</returns>
        public GuaranteedDeliveryErrorResponse ValidateBuffer(GuaranteedDeliveryHeader header, IImmutableList<byte> buffer)
        {
            // Length is compared before the checksum, so a truncated or padded block gets its own
            // status code and no checksum is computed. If the header says 100 bytes and 90 arrive,
            // the result is BufferTooShort, 10 bytes short; if 110 arrive, it is BufferTooLong, 10
            // too many.
            if (header.BufferSize > buffer.Count)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.BufferTooShort,
                    $"Buffer received was too short. Header contained a buffer size of {header.BufferSize} bytes, but the buffer received contained {buffer.Count} bytes, {header.BufferSize - buffer.Count} bytes too short."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            if (header.BufferSize < buffer.Count)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.BufferTooLong,
                    $"Buffer received was too long. Header contained a buffer size of {header.BufferSize} bytes, but the buffer received contained {buffer.Count} bytes, {buffer.Count - header.BufferSize} bytes too many."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            // Only when the length matches exactly is the checksum computed over the whole
            // received buffer and compared with the value the sender stored in the header.
            int calculatedBufferChecksum = _checksumCalculator.CalculateBufferChecksum(buffer);
            if (calculatedBufferChecksum != header.BufferChecksum)
            {
                GuaranteedDeliveryErrorResponse errorResponse = new GuaranteedDeliveryErrorResponse
                (
                    GuaranteedDeliveryStatusCodes.ChecksumMismatch,
                    $"Calculated buffer checksum of {calculatedBufferChecksum}, but the received header contained the buffer checksum value of {header.BufferChecksum}."
                );
                _dcrLogger.Error(() => $"{nameof(errorResponse)}: {errorResponse}");

                return errorResponse;
            }

            return GuaranteedDeliveryErrorResponse.SUCCESS;
        }
    }
}
