using System;
using System.Collections.Generic;
using System.IO;

using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Readers.V2;

/// <summary>
/// <para>
/// Generator-based ESG block reader. Each call to <see cref="Read"/> returns an
/// <see cref="IEnumerable{T}"/> of <see cref="BlockStreamResult"/> items. The enumerable
/// yields a sequence of <see cref="BlockStreamResult.Block"/> items followed by exactly
/// one trailing <see cref="BlockStreamResult.Halt"/> which tells the caller why the read
/// ended (for example <see cref="HaltReason.NeedMoreBytesForHeader"/>) and the absolute
/// stream position at which the next read should resume.
/// </para>
/// <para>
/// This reader follows the partial-block logic of <see cref="EsgFileReader"/>. The
/// partial-block tracking state lives on this instance so multiple readers can
/// run independently. Data blocks split across reads are forwarded as a
/// <see cref="EsgBlockType.Data_Block_Begin"/> block followed by
/// <see cref="EsgBlockType.Data_Block_Partial"/> blocks.
/// </para>
/// </summary>
/// <remarks>
/// <para>
/// An instance holds a small amount of state (an in-flight partial block) and is not
/// thread-safe. Create one instance per stream you intend to read.
/// </para>
/// <para>
/// The reader seeks backwards only to the start of an incomplete non-data block and never
/// modifies the input stream's position outside the documented behavior. This means it is safe to call repeatedly on a
/// stream as new bytes arrive.
/// </para>
/// </remarks>
public sealed class EsgBlockStreamReader
{
    /// <summary>
    /// This is the size of the 16-bit id plus the 16-bit length.
    /// </summary>
    private const int HeaderLength = 4;
    /// <summary>
    /// A non-null value means the previous call ended inside a splittable block, and the next call
    /// must continue it before reading any header.
    /// </summary>
    private PartialBlockState? _partial;

    /// <summary>
    /// Resets any internal partial-block tracking. Use this if you are rereading the same
    /// stream from the start with a new enumeration.
    /// </summary>
    public void Reset()
    {
        _partial = null;
    }

    /// <summary>
    /// Static overload that lets callers produce an enumerable directly from a file path
    /// without managing disposal. 
    /// </summary>
    public static IEnumerable<BlockStreamResult> ReadFromFile(string path)
    {
        // Disposal happens only when the enumeration finishes or is disposed, so callers should
        // enumerate fully or use foreach.
        if (path is null) throw new ArgumentNullException(nameof(path));

        using var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

        foreach (var result in new EsgBlockStreamReader().Read(fs))
        {
            yield return result;
        }
    }

    /// <summary>
    /// Each enumeration ends with exactly one halt item. ResumeAt is startPosition plus the stream
    /// position at that moment.
    /// </summary>
    public IEnumerable<BlockStreamResult> Read(Stream stream, long startPosition = 0)
    {
        if (stream is null) throw new ArgumentNullException(nameof(stream));
        if (!stream.CanRead) throw new ArgumentException("Stream must be readable.", nameof(stream));
        // Seeking is required because the code reads Length to decide whether a header or block is
        // complete.
        if (!stream.CanSeek) throw new ArgumentException("Stream must be seekable (Length is required).", nameof(stream));

        while (true)
        {
            // ----- Continuation of a partial block left over from a previous call. -----
            if (_partial is not null)
            {
                // After a partial block completes, ContinuePartial yields no halt, and the loop
                // goes on to read the next header.
                foreach (var result in ContinuePartial(stream, startPosition))
                {
                    yield return result;
                    if (result.IsHalt)
                    {
                        yield break;
                    }
                }
                continue;
            }

            // ----- Nothing left to read. -----
            if (stream.Position >= stream.Length)
            {
                yield return BlockStreamResult.ForHalt(HaltReason.EndOfStream, startPosition + stream.Position);
                yield break;
            }

            // ----- Read the absolute position of the block about to be processed. -----
            var absoluteBlockStart = stream.Position;
            var absolutePosition = startPosition + absoluteBlockStart;

            // ----- Do we have enough for a 4-byte header? -----
            var remainingAfterPosition = stream.Length - stream.Position;
            // No bytes are consumed in this case, so the resume position stays at the block start.
            if (remainingAfterPosition < HeaderLength)
            {
                yield return BlockStreamResult.ForHalt(HaltReason.NeedMoreBytesForHeader, absolutePosition);
                yield break;
            }

            // The id and length are read as 16-bit values; after the adjustment the length ranges
            // from 1 to 65536.
            var (blockId, dataLength) = ReadHeader(stream);
            var blockType = BlockIdentifier.IdentifyBlock(blockId);

            // ----- Block header read, but the declared data length exceeds what we have. -----
            var remainingAfterHeader = stream.Length - stream.Position;
            if (remainingAfterHeader < dataLength)
            {
                if (CanForwardPartialData(blockType))
                {
                    // The cast is safe because remainingAfterHeader is less than dataLength, which
                    // is at most 65536.
                    var partialData = ReadExact(stream, (int)remainingAfterHeader);

                    _partial = new PartialBlockState
                    {
                        BlockType = blockType,
                        TotalDataLength = dataLength,
                        BytesProcessed = partialData.Length,
                    };

                    yield return BlockStreamResult.ForBlock(
                        new EsgDataBlock(EsgBlockType.Data_Block_Begin, partialData, absolutePosition, dataLength));

                    // The resume position points past the bytes already handed out, not at the
                    // header, because the partial state continues from there.
                    yield return BlockStreamResult.ForHalt(
                        HaltReason.NeedMoreBytesForBlock,
                        startPosition + stream.Position);
                }
                else
                {
                    // Non-data blocks can't be forwarded piecemeal. Rewind to and report the start
                    // of this block so the consumer can resume there.
                    stream.Position = absoluteBlockStart;
                    yield return BlockStreamResult.ForHalt(HaltReason.NeedMoreBytesForBlock, absolutePosition);
                }

                yield break;
            }

            // ----- Common case: a complete block is available. -----
            var data = ReadExact(stream, dataLength);
            yield return BlockStreamResult.ForBlock(
                new EsgDataBlock(blockType, data, absolutePosition, dataLength));
        }
    }

    private IEnumerable<BlockStreamResult> ContinuePartial(Stream stream, long startPosition)
    {
        // This is never zero here, because _partial is cleared as soon as the block completes.
        var remainingInBlock = _partial!.TotalDataLength - _partial.BytesProcessed;

        // No bytes available yet, ask for more
        var available = stream.Length - stream.Position;
        if (available <= 0)
        {
            yield return BlockStreamResult.ForHalt(
                HaltReason.NeedMoreBytesForBlock,
                startPosition + stream.Position);
            yield break;
        }

        // Example: 400 bytes left in the block with 1000 available reads 400, and the remaining
        // 600 bytes are read as the next blocks.
        var bytesToRead = (int)Math.Min(remainingInBlock, available);
        var absolutePosition = startPosition + stream.Position;
        var data = ReadExact(stream, bytesToRead);
        // The running count includes the bytes from the Data_Block_Begin block.
        _partial.BytesProcessed += data.Length;

        yield return BlockStreamResult.ForBlock(new EsgDataBlock(
            EsgBlockType.Data_Block_Partial,
            data,
            absolutePosition,
            _partial.TotalDataLength));

        if (_partial.BytesProcessed == _partial.TotalDataLength)
        {
            // Clearing the state here lets Read continue with the next header in the same
            // enumeration.
            _partial = null;
            yield break;
        }

        yield return BlockStreamResult.ForHalt(HaltReason.NeedMoreBytesForBlock, startPosition + stream.Position);
    }

    private static (short blockId, int dataLength) ReadHeader(Stream stream)
    {
        var header = ReadExact(stream, HeaderLength);
        var blockId = BitConverter.ToInt16(header, 0);

        // The data length is read as unsigned, so values above 32767 stay positive.
        int dataLength = BitConverter.ToUInt16(header, 2);
        if (dataLength == 0)
        {
            // MC writes a data length of 65536 as 0.
            dataLength = 65536;
        }

        return (blockId, dataLength);
    }

    /// <summary>
    /// Reads exactly <paramref name="count"/> bytes and throws if the stream is exhausted
    /// before that many bytes are available. Callers must have already verified that the
    /// bytes are in the stream.
    /// </summary>
    private static byte[] ReadExact(Stream stream, int count)
    {
        var buffer = new byte[count];
        var read = 0;

        // Stream.Read may return fewer bytes than requested, so the read loops until the count is
        // reached.
        while (read < count)
        {
            var chunk = stream.Read(buffer, read, count - read);
            if (chunk <= 0)
            {
                throw new EndOfStreamException($"Expected {count} bytes from stream but only {read} were available.");
            }

            read += chunk;
        }

        return buffer;
    }

    private static bool CanForwardPartialData(EsgBlockType type)
    {
        // This must match CanReadPartialBlock in EsgFileReader so that both readers split the same
        // block types.
        return type == EsgBlockType.Timed_Dacq ||
               type == EsgBlockType.Data ||
               type == EsgBlockType.Level_Dacq;
    }

    /// <summary>
    /// BlockType is recorded but the continuation blocks are always reported as Data_Block_Partial.
    /// </summary>
    private sealed class PartialBlockState
    {
        public EsgBlockType BlockType;
        public int TotalDataLength;
        public int BytesProcessed;
    }
}
