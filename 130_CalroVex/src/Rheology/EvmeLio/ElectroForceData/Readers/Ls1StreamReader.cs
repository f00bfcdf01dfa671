using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Readers
{


    /// <summary>
    /// Reads LS1 files in a streamable fashion, enabling usage on arbitrariy sized files (<i>e.g.</i> gigabytes in size).
    /// </summary>
    public class Ls1StreamReader
    {
        /// <summary>
        /// Holds a header that arrived split across calls. Its bytes and count are instance state,
        /// so the next ReadBlocks call finishes the same header instead of starting a new one.
        /// </summary>
        private readonly byte[] _headerBuffer = new byte[MinHeaderLength];
        private int _headerBufferCount = 0;

        /// <summary>
        /// The parse position is kept between calls. An instance can therefore be fed a stream that
        /// grows over time, and each call picks up where the last one stopped.
        /// </summary>
        private enum Ls1StreamState
        {
            OutsideBlock,
            ProcessingHeader,
            EnterDataSection,
            InsidePartialData,
            BufferingBlock
        }

        /// <summary>
        /// Like the fields below it, this carries over between ReadBlocks calls. Use one reader
        /// instance per file, and never share an instance between two files.
        /// </summary>
        private Ls1StreamState _state = Ls1StreamState.OutsideBlock;
        /// <summary>
        /// Absolute file offset of the current block's header, which is startPosition plus the
        /// stream position. It is null whenever no block is in progress.
        /// </summary>
        private long? _currentBlockOffset = null;
        private short? _currentBlockId = null;
        private int? _currentBlockLength = null;

        /// <summary>
        /// Counts bytes of the current block already read or buffered. ClearHeaderBuffer sets it to
        /// zero and ClearBlockState sets it back to null.
        /// </summary>
        private int? _currentBlockBytesRead = null;
        private byte[] _dataBuffer = null;

        /// <summary>
        /// Minimum header length used during formatting
        /// </summary>
        public const int MinHeaderLength = 4;

        /// <summary>
        /// Enumerates over the blocks of the specified Stream.  Intended usage for multiple calls to ensure
        /// the specified stream contains valid blocks of data.
        /// </summary>
        /// <remarks>
        /// The given Stream must support seeking.  Furthermore, the read-pointer of the given stream
        /// must be positioned at the beginning of a block or within block data.
        /// </remarks>
        /// <param name="stream">Stream to process</param>
        /// <param name="startPosition">The absolute position in the file representing the beginning of the stream</param>
        /// <returns>Each fully read block of the file</returns>
        public IEnumerable<EsgDataBlock> ReadBlocks(Stream stream, long startPosition = 0)
        {
            // leaveOpen is true, so disposing the reader at the end of enumeration leaves the
            // caller's stream open. The caller owns the stream and can append to it and call
            // again.
            using (BinaryReader reader = new BinaryReader(stream, Encoding.UTF8, true)) {
                // Stream.Length is checked on every pass, so the stream must support seeking. An
                // empty stream, or one already at its end, yields nothing.
                while (stream.Position < stream.Length) {
                    if (_state == Ls1StreamState.OutsideBlock) {
                        // Recorded before any header bytes are read, so the offset points at the
                        // start of the header rather than at the data.
                        _currentBlockOffset = startPosition + stream.Position;
                        _state = Ls1StreamState.ProcessingHeader;
                        continue;
                    }

                    else if (_state == Ls1StreamState.ProcessingHeader) {
                        //Buffer up to l _headerBuffer.Length bytes of the stream into a local buffer
                        BufferBlockHeader(reader);
                        //If there isn't enough data in the stream and there is header data buffered, yield back to wait for more data until there is enough to process the full header.
                        if (_headerBufferCount != _headerBuffer.Length) {
                            // Exits with the partial header still buffered and the state still set
                            // to ProcessingHeader. The next call appends the remaining bytes.
                            yield break;
                        }

                        //Parse and cache our block information before emptying our buffer to process the next header.
                        (short blockId, int blockLength) = ParseBlockHeader(_headerBuffer);
                        _currentBlockId = blockId;
                        _currentBlockLength = blockLength;

                        // Also sets the bytes-read count to zero. The partial and buffering paths
                        // below depend on that value being non-null.
                        ClearHeaderBuffer();

                        _state = Ls1StreamState.EnterDataSection;

                    }

                    else if (_state == Ls1StreamState.EnterDataSection) {
                        //We can determine the block type without reading the data.
                        EsgBlockType blockType = BlockIdentifier.IdentifyBlock(_currentBlockId.Value);

                        //Check stream to see if there is enough data in-stream to read the entire data block
                        long bytesRemainingInStream = stream.Length - stream.Position;
                        int bytesToRead = _currentBlockLength.Value;
                        // Length is at most 0x10000, so this int comparison against the long
                        // remaining count cannot overflow.
                        if (bytesToRead <= bytesRemainingInStream) {
                            //The block's data is entirely in the current stream; retrieve the data and return it to the consumer.
                            byte[] data = reader.ReadBytes(bytesToRead);
                            // Whole block in one piece. The last argument is the block's declared
                            // data length.
                            EsgDataBlock wholeBlock = new EsgDataBlock(blockType, data, _currentBlockOffset.Value, bytesToRead);

                            // The block is complete, so the per-block fields are reset before the
                            // next header is read.
                            _state = Ls1StreamState.OutsideBlock;
                            _currentBlockId = null;
                            _currentBlockLength = null;
                            _currentBlockOffset = null;
                            yield return wholeBlock;
                        }
                        else if (CanForwardPartialData(blockType)) {
                            //The block's data length exceeds the current stream, see if we can retrieve and return partial data
                            byte[] data = reader.ReadBytes((int)bytesRemainingInStream);
                            EsgDataBlock beginBlock = new EsgDataBlock(EsgBlockType.Data_Block_Begin, data, _currentBlockOffset.Value, _currentBlockLength.Value);

                            _currentBlockBytesRead = _currentBlockBytesRead.Value + data.Length;
                            _state = Ls1StreamState.InsidePartialData;
                            yield return beginBlock;
                        }
                        else {
                            //If we can't forward the output block as partial data, we need to build up
                            //a local data buffer and return one unified data block when we have it all
                            _currentBlockBytesRead = 0;
                            // The buffer is sized to the full declared length, up to 65,536 bytes,
                            // and is filled across as many calls as needed.
                            _dataBuffer = new byte[bytesToRead];
                            _state = Ls1StreamState.BufferingBlock;
                        }
                    }

                    else if (_state == Ls1StreamState.BufferingBlock) {
                        //Continue buffering until we gather all the block data, since the consumer doesn't accept
                        //partial data blocks from this block type
                        int bytesAlreadyBuffered = _currentBlockBytesRead.Value;
                        // Example: a 1000-byte block with 300 bytes already buffered leaves 700
                        // still to read.
                        int bytesRemainingToRead = _currentBlockLength.Value - bytesAlreadyBuffered;
                        long bytesRemainingInStream = stream.Length - stream.Position;
                        // When the rest of the block is available now, read it and emit the block.
                        // Otherwise take only what is there and wait for more data.
                        if (bytesRemainingToRead <= bytesRemainingInStream) {
                            //Read the remaining block data from the stream and into the local buffer
                            //at the appropriate offset for the bytes we previously buffered.
                            int bytesReadFromStream = reader.Read(_dataBuffer, bytesAlreadyBuffered, bytesRemainingToRead);
                            // BinaryReader.Read may return fewer bytes than requested. The actual
                            // count is what gets added.
                            _currentBlockBytesRead = bytesAlreadyBuffered + bytesReadFromStream;

                            //If we were unable to read the complete set of block data due to e.g. I/O issues,
                            //halt processing; the stream is unable to process the blocks.  We do not attempt
                            //to distinguish between different cases where we cannot process data, e.g. an I/O
                            //error vs perhaps trying to read a network stream with no I/O (though perhaps unlikely
                            //this could happen; today we use this stream class to parse an LS1 file.
                            if (bytesReadFromStream < bytesRemainingToRead) {
                                // Stops enumeration with the state still BufferingBlock, so a
                                // later call retries from the recorded count.
                                yield break;
                            }

                            //Send the fully read block to the consumer
                            EsgBlockType blockType = BlockIdentifier.IdentifyBlock(_currentBlockId.Value);
                            // The emitted block takes the buffer array itself. The field is then
                            // set to null, so the next block gets a new array rather than
                            // overwriting this one.
                            EsgDataBlock bufferedBlock = new EsgDataBlock(blockType, _dataBuffer, _currentBlockOffset.Value, _currentBlockLength.Value);

                            //Reset the stream state to processing the next block
                            ClearBlockState();
                            _dataBuffer = null;
                            _state = Ls1StreamState.OutsideBlock;
                            yield return bufferedBlock;
                        }
                        else {
                            //We have enough stream data to continue buffering, but we've not yet buffered enough to satisfy
                            //the entire block data.  Buffer what we can.
                            long bytesToRead = stream.Length - stream.Position;
                            // Reads to the current end of the stream. The loop condition then ends
                            // this call until more data is appended.
                            int bytesReadFromStream = reader.Read(_dataBuffer, bytesAlreadyBuffered, (int)bytesToRead);
                            _currentBlockBytesRead = _currentBlockBytesRead.Value + bytesReadFromStream;
                        }

                    }

                    else if (_state == Ls1StreamState.InsidePartialData) {
                        //The total length of the remaining block data is greater than the stream -- only process that which we can
                        long totalBytesToRead = Math.Min(_currentBlockLength.Value - _currentBlockBytesRead.Value, stream.Length - stream.Position);
                        // Each partial chunk reports its own absolute offset, not the offset of
                        // the block header.
                        long currentBlockOffset = startPosition + stream.Position;

                        //Retrieve a data block from the stream and return it
                        byte[] partialData = reader.ReadBytes((int)totalBytesToRead);
                        // Every partial chunk carries the full declared block length, so the
                        // consumer can tell when the block is complete.
                        EsgDataBlock partialBlock = new EsgDataBlock(EsgBlockType.Data_Block_Partial, partialData, currentBlockOffset, _currentBlockLength.Value);

                        //Increment the bytes read for the current block
                        _currentBlockBytesRead = _currentBlockBytesRead.Value + partialData.Length;

                        //When we've returned all the data for the current block, move on to reading the next block
                        if (_currentBlockBytesRead.Value == _currentBlockLength.Value) {
                            // The state only resets once the running count exactly matches the
                            // declared length.
                            ClearBlockState();
                            _state = Ls1StreamState.OutsideBlock;
                        }
                        yield return partialBlock;
                    }

                }

            }
        }

        /// <summary>
        /// Reads bytes from the stream into the block header buffer.  Does not
        /// verify that the declared block length is within valid range.  Does not
        /// verify that whole or partial data is supported by the block type.
        /// </summary>
        /// <param name="reader">Reader over the stream to buffer from</param>
        private void BufferBlockHeader(BinaryReader reader)
        {
            //Read enough bytes to fill our header buffer or until we hit the end of the stream.
            Stream stream = reader.BaseStream;
            // Takes no more than the space left in the header and no more than the stream holds.
            // Example: with 1 byte buffered and 10 bytes left in the stream, 3 bytes are read.
            long bytesRemainingToRead = Math.Min(_headerBuffer.Length - _headerBufferCount, stream.Length - stream.Position);
            int bytesReadFromStream = reader.Read(_headerBuffer, _headerBufferCount, (int)bytesRemainingToRead);
            _headerBufferCount += bytesReadFromStream;
        }

        private void ClearHeaderBuffer()
        {
            _headerBufferCount = 0;
            _currentBlockBytesRead = 0;
        }

        private void ClearBlockState()
        {
            _currentBlockId = null;
            _currentBlockLength = null;
            _currentBlockOffset = null;
            _currentBlockBytesRead = null;
        }

        /// <summary>
        /// Header layout is bytes 0-1 for the signed block id and bytes 2-3 for the unsigned data
        /// length. BitConverter reads them in the machine's byte order.
        /// </summary>
        private static (short, int) ParseBlockHeader(byte[] headerBuffer)
        {
            //The command value is two bytes in size and is in the first two bytes
            short command = BitConverter.ToInt16(headerBuffer, 0);

            //The length value is in bytes 2 & 3 and is an unsigned 16 bit int.
            //When block length is zero, the admover is honoring a request to read the Enum_Type::MAXDWORD (65,536 decimal) byte length.
            int length = BitConverter.ToUInt16(headerBuffer, 2);
            // A stored length of zero means 0x10000 (65,536) bytes. Because of this the data
            // length is never zero, and a header can describe at most 65,536 data bytes.
            if (length == 0)
                length = 0x10000; //Hex value is more properly equivalent to Enum_Type::MAXDWORD than decimal value

            return (command, length);
        }

        /// <summary>
        /// Determines if the given block type supports forwarding of partial block data.
        /// </summary>
        /// <param name="type">The block type to check</param>
        /// <returns><c>true</c> if partial block data can be forwarded; otherwise, <c>false</c>.</returns>
        private bool CanForwardPartialData(EsgBlockType type)
        {
            // Returns false for every type, so the partial-data branch is never taken and
            // oversized blocks always go through BufferingBlock.
            return false;
        }
    }
}
