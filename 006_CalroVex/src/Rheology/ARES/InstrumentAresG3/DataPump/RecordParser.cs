/*
 * Turns a byte stream from an ITartDataStreamReader into Record values. Create returns a lazy
 * enumerator. For each record it reads the fixed-size header and decodes the type, header size,
 * record size and time. It then reads the rest of the record, which ConstructRecord splits into
 * remaining header and payload. ReadBytes serves bytes from one reused buffer, moving leftovers to
 * the front and asking ReadDataFromDataStream for more when short. That method polls the reader
 * with a timeout on each read, sleeping and retrying until enough bytes arrive or the caller
 * cancels. Buffer position and file offset pass between calls as an immutable BufferState.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using D = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static partial class RecordParser
    {
        #region Constants and Read-only Fields

        /// <summary>
        /// Size of the fixed header struct: the length of each record's first read, and the amount
        /// subtracted from the record and header sizes.
        /// </summary>
        private static readonly int RecordHeaderSizeInBytes = Unsafe.SizeOf<D.TdbRecordHeader>();

        #endregion Constants and Read-only Fields

        #region Structures

        /// <summary>
        /// Bytes 0 to TotalBytesUsed hold data already read from the stream. CurrentReadOffset
        /// marks the first byte not yet handed out, and FileOffset is the stream position where the
        /// next read starts.
        /// </summary>
        private struct BufferState
        {
            #region Constructor(s)

            public BufferState(byte[] buffer,
                               int currentReadOffset,
                               int totalbytesUsed,
                               long fileOffset)
            {
                Buffer = buffer;
                CurrentReadOffset = currentReadOffset;
                TotalBytesUsed = totalbytesUsed;
                FileOffset = fileOffset;
            }

            #endregion Constructor(s)

            #region Fields

            public readonly byte[] Buffer;
            public readonly int CurrentReadOffset;
            public readonly long FileOffset;
            public readonly int TotalBytesUsed;

            #endregion Fields
        }

        #endregion Structures

        #region Static Methods

        /// <summary>
        /// Nothing runs until the first MoveNext. Each Succeeded item's memory points into the one
        /// shared buffer, so it must be used before the next MoveNext. The sequence ends after a
        /// Cancelled item or after the EOF record, and a record type that ConstructRecord rejects
        /// throws out of MoveNext.
        /// </summary>
        public static IEnumerator<(RecordParsingResult, Record)> Create(int bufferSize,
                                                                        D.ITartDataStreamReader tartDataStreamReader,
                                                                        int maxWaitTimeInMs,
                                                                        CancellationToken cancellationToken,
                                                                        Action noDataToReadCallback)
        {
            // allocated only once for each parser instance
            var bufferState = new BufferState(new byte[bufferSize],
                                              0,
                                              0,
                                              0);

            while (true)
            {
                RecordParsingResult readResult;
                ReadOnlyMemory<byte> requestedBytes;
                (readResult, requestedBytes, bufferState) = ReadBytes(tartDataStreamReader,
                                                                      bufferState,
                                                                      RecordHeaderSizeInBytes,
                                                                      maxWaitTimeInMs,
                                                                      cancellationToken,
                                                                      noDataToReadCallback);

                if (readResult == RecordParsingResult.Cancelled)
                {
                    yield return (RecordParsingResult.Cancelled, default(Record));
                    yield break;
                }

                // The header fields are copied out here, before the next ReadBytes call, because
                // that call may shift or overwrite the bytes requestedBytes points at.
                ReadRecordHeaderData(requestedBytes,
                                     out var recordType,
                                     out var headerSizeInBytes,
                                     out int recordSizeInBytes,
                                     out double time);

                (readResult, requestedBytes, bufferState) = ReadBytes(tartDataStreamReader,
                                                                      bufferState,
                                                                      recordSizeInBytes - RecordHeaderSizeInBytes,
                                                                      maxWaitTimeInMs,
                                                                      cancellationToken,
                                                                      noDataToReadCallback);

                if (readResult == RecordParsingResult.Cancelled)
                {
                    yield return (RecordParsingResult.Cancelled, default(Record));
                    yield break;
                }

                // The second read returned recordSizeInBytes minus the fixed header. Example, with
                // a 16-byte fixed header, HdrSize 6 and DataSize 20: it fetches 80 - 16 = 64
                // bytes, of which the first 24 - 16 = 8 are remaining header and the last 56 are
                // payload.
                yield return (RecordParsingResult.Succeeded, ConstructRecord(requestedBytes,
                                                                             recordType,
                                                                             headerSizeInBytes,
                                                                             time));

                // not very appealing, but it works and we want to get OUT of here
                if (recordType == D.IdentType.EOF)
                {
                    yield break;
                }
            }
        }

        /// <summary>
        /// Reads the fixed record header: the record type is the low 4 bits of Ident, and HdrSize
        /// and DataSize count 4-byte words (header and whole record).
        /// </summary>
        private static void ReadRecordHeaderData(ReadOnlyMemory<byte> headerBytes, out D.IdentType recordType, out int headerSizeInBytes, out int recordSizeInBytes, out double time)
        {
            // MemoryMarshal.Read throws if the span is shorter than the header struct; ReadBytes
            // supplies exactly RecordHeaderSizeInBytes bytes here.
            D.TdbRecordHeader header = MemoryMarshal.Read<D.TdbRecordHeader>(headerBytes.Span);
            recordType = (D.IdentType)(header.Ident & 0x0f);
            headerSizeInBytes = header.HdrSize * 4;
            recordSizeInBytes = header.DataSize * 4;
            time = header.Time;
        }

        private static Record ConstructRecord(ReadOnlyMemory<byte> requestedBytes, D.IdentType recordType, int headerSizeInBytes, double time)
        {
            // Only these five record types are accepted; any other type ends parsing with a
            // DataStreamException.
            switch(recordType)
            {
                case D.IdentType.InstrumentSend: // intentional fall-through
                case D.IdentType.PointWave:
                case D.IdentType.OPT:
                case D.IdentType.EOT:
                case D.IdentType.EOF:
                {
                    // Slice throws if HdrSize gives a header shorter than the fixed part or longer
                    // than the bytes read.
                    int remainingHeaderSizeInBytes = headerSizeInBytes - RecordHeaderSizeInBytes;

                    return new Record(recordType,
                                      time,
                                      requestedBytes.Slice(0, remainingHeaderSizeInBytes),
                                      requestedBytes.Slice(remainingHeaderSizeInBytes));
                }
                default:
                    throw new D.DataStreamException("Unknown or unexpected record type found: " + recordType);
            }
        }

        private static (RecordParsingResult, ReadOnlyMemory<byte>, BufferState)
            ReadBytes(D.ITartDataStreamReader tartDataStreamReader,
                      BufferState bufferState,
                      int numberOfBytesNeeded,
                      int maxWaitTimeInMs,
                      CancellationToken cancellationToken,
                      Action noDataToReadCallback)
        {
            var buffer = bufferState.Buffer;
            var currentReadOffset = bufferState.CurrentReadOffset;
            var totalBytesUsed = bufferState.TotalBytesUsed;
            var fileOffset = bufferState.FileOffset;

            int availableBytes = totalBytesUsed - currentReadOffset;

            // Fast path: the request is served from the buffer without calling the reader, and the
            // read offset moves past it.
            if (availableBytes >= numberOfBytesNeeded)
            {
                return (RecordParsingResult.Succeeded,
                        buffer.AsMemory(currentReadOffset, numberOfBytesNeeded),
                        new BufferState(buffer,
                                        currentReadOffset + numberOfBytesNeeded,
                                        totalBytesUsed,
                                        fileOffset));
            }

            // Slow path. Example: with 100 bytes used, offset 90 and 16 needed, the 10 leftover
            // bytes move to positions 0 to 9, and the stream read fills from position 10 until at
            // least 16 bytes are present.
            MoveRemainingDataIfNecessary(buffer,
                                         currentReadOffset,
                                         availableBytes);

            // availableBytes is passed as the used count because, after the move, the leftover
            // bytes start at zero.
            return ReadDataFromDataStream(tartDataStreamReader,
                                          numberOfBytesNeeded,
                                          maxWaitTimeInMs,
                                          buffer,
                                          availableBytes,
                                          fileOffset,
                                          availableBytes,
                                          cancellationToken,
                                          noDataToReadCallback);
        }

        private static void MoveRemainingDataIfNecessary(byte[] buffer,
                                                         int currentReadOffset,
                                                         int availableBytes)
        {
            // Nothing moves when the data already starts at zero or nothing is left over.
            // Array.Copy handles the overlapping source and target ranges within one array
            // correctly.
            if (currentReadOffset > 0 &&
                availableBytes > 0)
            {
                Array.Copy(buffer, currentReadOffset, buffer, 0, availableBytes);
            }
        }

        private static (RecordParsingResult, ReadOnlyMemory<byte>, BufferState)
            ReadDataFromDataStream(D.ITartDataStreamReader tartDataStreamReader,
                                   int numberOfBytesNeeded,
                                   int maxWaitTimeInMs,
                                   byte[] buffer,
                                   int totalBytesUsed,
                                   long fileOffset,
                                   int availableBytes,
                                   CancellationToken cancellationToken,
                                   Action noDataToReadCallback)
        {
            // A pass may append more bytes than requested; the surplus stays in the buffer for the
            // next ReadBytes call. The final AsMemory(0, numberOfBytesNeeded) throws if the
            // request is longer than the buffer, so bufferSize must cover the largest single read.
            while (totalBytesUsed < numberOfBytesNeeded)
            {
                using (var cancellationTokenSourceWithTimeoutInMs =
                    CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // Each read attempt gets its own timeout, and the caller's token can still
                    // cancel it at once.
                    cancellationTokenSourceWithTimeoutInMs.CancelAfter(maxWaitTimeInMs);

                    ulong fileSize = tartDataStreamReader.GetFileSize();

                    // Reaching the end of what the instrument has written so far triggers the
                    // callback. The read is still attempted, so data that arrives later is picked
                    // up.
                    if ((ulong)fileOffset >= fileSize)
                    {
                        noDataToReadCallback?.Invoke();
                    }

                    (bool readWaitTimedout, int actualBytesReadCount) =
                        tartDataStreamReader.Read(fileOffset,
                                                  buffer,
                                                  totalBytesUsed,
                                                  cancellationTokenSourceWithTimeoutInMs.Token);

                    // A timed-out read not caused by the caller's cancellation is retried after
                    // half a second.
                    if (readWaitTimedout)
                    {
                        // only support timeouts due to cancellation for now
                        if (cancellationToken.IsCancellationRequested)
                        {
                            // The default BufferState carries no buffer, but Create stops after a
                            // Cancelled result, so that state is never used.
                            return (RecordParsingResult.Cancelled,
                                    default,
                                    default);
                        }

                        System.Threading.Thread.Sleep(500);
                        continue;
                    }

                    if (actualBytesReadCount > 0)
                    {
                        totalBytesUsed += actualBytesReadCount;
                        fileOffset += actualBytesReadCount;
                    }
                    else
                    {
                        // When no bytes arrive and there is no timeout, the loop waits briefly
                        // before asking again, without advancing the file offset.
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }

            // returned data may include data from a previous read,
            // but it is OK because offset always starts at zero
            return (RecordParsingResult.Succeeded,
                    buffer.AsMemory(0, numberOfBytesNeeded),
                    new BufferState(buffer,
                                    numberOfBytesNeeded,
                                    totalBytesUsed,
                                    fileOffset));
        }

        #endregion Static Methods
    }
}
