using System;

using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Readers.V2;

/// <summary>
/// Exactly one of Block and Halt is set, because only the two factory methods below can construct a
/// value.
/// </summary>
public readonly struct BlockStreamResult
{
    /// <summary>
    /// The block that was read, or <c>null</c> if this is the trailing halt entry.
    /// </summary>
    public EsgDataBlock? Block { get; }

    /// <summary>
    /// Information about why the read halted, or <c>null</c> if this entry is a block.
    /// At most one entry per call to <see cref="EsgBlockStreamReader.Read"/> will have
    /// this set, and it is always the final item.
    /// </summary>
    public BlockStreamHalt? Halt { get; }

    /// <summary>
    /// Private, so the factories control construction and neither or both fields can never be set
    /// through them.
    /// </summary>
    private BlockStreamResult(EsgDataBlock? block, BlockStreamHalt? halt)
    {
        Block = block;
        Halt = halt;
    }

    /// <summary>
    /// A default-constructed value has both fields null, so both IsBlock and IsHalt are false.
    /// </summary>
    public bool IsBlock => Block is not null;
    public bool IsHalt => Halt is not null;

    public static BlockStreamResult ForBlock(EsgDataBlock block)
    {
        if (block is null)
        {
            throw new ArgumentNullException(nameof(block));
        }

        return new BlockStreamResult(block, null);
    }

    public static BlockStreamResult ForHalt(BlockStreamHalt halt)
    {
        if (halt is null)
        {
            throw new ArgumentNullException(nameof(halt));
        }

        return new BlockStreamResult(null, halt);
    }

    public static BlockStreamResult ForHalt(HaltReason reason, long resumeAt)
        => ForHalt(new BlockStreamHalt(reason, resumeAt));
}
