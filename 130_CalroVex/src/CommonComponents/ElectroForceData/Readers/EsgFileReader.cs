using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Readers;

/// <summary>
/// Holds partial-block state between calls to the BinaryReader overload of ReadFile, so an instance
/// must not be shared between streams.
/// </summary>
public class EsgFileReader
{
    bool _inPartialBlock;
    int? _totalDataLength;
    int? _bytesProcessed;

    /// <summary>
    /// Loads an ESG file and reads the complete blocks it contains.
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public IEnumerable<EsgDataBlock> ReadFile(string path)
    {
        // The whole file is copied into memory first, so this method sees a snapshot and stops at
        // a block cut off mid-write rather than waiting for it.
        using var loadedFile = LoadFile(path);
        using var reader = new BinaryReader(loadedFile);

        // Each pass reads one whole block. The loop ends at end of file or at the first block
        // whose data is not fully present yet.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            var blockStart = reader.BaseStream.Position;
            var (blockId, dataLength) = reader.ReadEsgBlockHeader();

            // ReadEsgBlockHeader never returns a negative length, so this only guards against
            // changes to that method.
            if (dataLength < 0)
            {
                throw new InvalidBlockException($"Invalid data length {dataLength} in block at offset {blockStart}. Cannot process negative data length.");
            }

            // We reached a point where we would read more data than is available in the file, we may be recording, let the caller know that we are done for the moment.
            if (reader.BaseStream.Position + dataLength > reader.BaseStream.Length)
            {
                // Rewind to the start of the incomplete block and let the caller know that we are done for now.
                reader.BaseStream.Position = blockStart;

                // This overload never hands out partial blocks. A block cut off by a write in
                // progress is skipped until a later call sees it complete.
                yield break;
            }

            // The bounds check above guarantees ReadBytes returns exactly dataLength bytes here.
            var data = reader.ReadBytes(dataLength);

            yield return new EsgDataBlock(BlockIdentifier.IdentifyBlock(blockId), data, blockStart, dataLength);
        }
    }

    /// <summary>
    /// startPosition is added to every reported offset, so it must be the file offset that this
    /// reader's stream position 0 corresponds to.
    /// </summary>
    public IEnumerable<EsgDataBlock> ReadFile(BinaryReader reader, long startPosition)
    {
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            // CHECK: Did we find a partial block of data from the last time?
            if (_inPartialBlock)
            {
                // This is the number of bytes of the split block that callers have not received
                // yet. For example, a 1000-byte block with 600 already handed out leaves 400.
                var remainingBytes = _totalDataLength!.Value - _bytesProcessed!.Value;

                var unprocessedBytes = reader.BaseStream.Length - reader.BaseStream.Position;

                // Reads no more than the rest of the block, so the bytes that follow are still
                // read as the next header.
                var bytesToRead = unprocessedBytes >= remainingBytes ? remainingBytes : unprocessedBytes;

                var absolutePosition = reader.BaseStream.Position;
                // The cast is safe because bytesToRead never exceeds remainingBytes, which is an
                // int.
                var pointData = reader.ReadBytes((int)bytesToRead);

                yield return new EsgDataBlock(EsgBlockType.Data_Block_Partial,
                                              pointData, 
                                              startPosition + absolutePosition,
                                              _totalDataLength!.Value);

                // A shorter read means the stream ended inside the block, and the counter keeps
                // track of the gap for the next call.
                if (pointData.Length == remainingBytes)
                {
                    ClearPartialBlockState();
                }
                else
                {
                    // Handle the case where we still processed a partial block, but we are not finished.
                    _bytesProcessed += pointData.Length;
                }
            }

            // If the stream ended inside a partial block, the header check below fails and the
            // method stops here with its state unchanged.
            var absoluteBlockStart = reader.BaseStream.Position;

            if (!reader.TryReadEsgBlockHeader(out var blockId, out var dataLength))
            {
                // The position is restored because TryReadEsgBlockHeader may have left it
                // unchanged or advanced it, and the next call must start at this header.
                reader.BaseStream.Position = absoluteBlockStart;
                yield break;
            }

            if (dataLength < 0)
            {
                throw new InvalidBlockException($"Invalid data length {dataLength} in block at offset {absoluteBlockStart}. Cannot process negative data length.");
            }

            // We reached a point where we would read more data than is available in the file, we may be recording, let the caller know that we are done for the moment.
            if (reader.BaseStream.Position + dataLength > reader.BaseStream.Length)
            {
                // The header has already been consumed at this point, so for block types that
                // cannot be split the position is rewound below.
                var blockType = BlockIdentifier.IdentifyBlock(blockId);

                //Since we are at the end of a file, we can read partial data.
                //So we read the remaining data, and create a 'Data_Block_Begin' for the caller. Now, the caller will have this data, and will 
                //be responsive to the fact that the next read will start with a partial block.
                if (CanReadPartialBlock(blockType))
                {
                    // This can be zero, in which case a Data_Block_Begin block with no bytes is
                    // returned.
                    var remainingUnprocessedBytes = reader.BaseStream.Length - reader.BaseStream.Position;

                    var data = reader.ReadBytes((int)remainingUnprocessedBytes);

                    // The file's position will be at the remainder of the partial block. Clamp the state of this reader until the consumer can 
                    // give us enough data to complete the block.
                    InitPartialBlockState(dataLength, data.Length);

                    // Give the caller the data block with the type, and data length specified directly in the header. 
                    // This will be an accurate count of how much that block said it had, but we may have given them any amount of 0 to (dataLength - 1) bytes.
                    yield return new EsgDataBlock(EsgBlockType.Data_Block_Begin, data, startPosition + absoluteBlockStart, dataLength);
                }
                else
                {
                    // Restores the position to the header so the whole block is read again once
                    // its data has arrived.
                    reader.BaseStream.Position = absoluteBlockStart;
                }

                yield break;
            }

            // Reached only when the whole declared data is present.
            var blockData = reader.ReadBytes(dataLength);

            var identifiedBlock = BlockIdentifier.IdentifyBlock(blockId);

            yield return new EsgDataBlock(identifiedBlock, blockData, startPosition + absoluteBlockStart, dataLength);
        }
    }

    /// <summary>
    /// Resets the reader to it's initial state assuming no partial block data.
    /// </summary>
    private void ClearPartialBlockState()
    {
        _inPartialBlock = false;
        _bytesProcessed = null;
        _totalDataLength = null;
    }

    private void InitPartialBlockState(int totalDataLength, int bytesProcessed)
    {
        _inPartialBlock = true;

        // Set the total data length, and how much of the data we actually processed.
        _totalDataLength = totalDataLength;
        _bytesProcessed = bytesProcessed;
    }

    /// <summary>
    /// Determines if a particular block type will be followed by 'Partial' data blocks.
    /// </summary>
    /// <param name="type">The block type to check.</param>
    /// <returns>True if partial data blocks follow this type, false otherwise.</returns>
    private bool CanReadPartialBlock(EsgBlockType type)
    {
        // Only these three types are forwarded in pieces. Every other type is held back until it
        // is complete.
        return type == EsgBlockType.Timed_Dacq || 
               type == EsgBlockType.Data       || 
               type == EsgBlockType.Level_Dacq;
    }

    /// <summary>
    /// FileShare.ReadWrite lets the file be opened while another process still has it open for
    /// writing.
    /// </summary>
    private MemoryStream LoadFile(string path)
    {
        // Multiple locations perform recording tasks while archiving. We need to assume that our file is open while we are recording.
        // By reading the file into memory, we can avoid PermissionDenied errors from the OS.
        using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            // The caller owns and disposes the returned stream. The FileStream is closed before
            // returning.
            var newStream = new MemoryStream();
            stream.CopyTo(newStream);
            // Rewinds to the start so reading begins at the first block rather than at the end of
            // the copy.
            newStream.Position = 0;

            return newStream;
        }
    }
}
