/*
 * Immutable record of one block's type, offset, declared content length and a byte payload that
 * must not be null. NextBlockOffset skips the 4-byte header plus that length, so offset 100 with
 * length 20 gives 124.
 */
using System;

namespace CalroVex.CommonComponents.ElectroForceData.Blocks
{
    /// <summary>
    /// Class holding the data within an ESG/TDF file block.
    /// </summary>
    public class EsgDataBlock
    {
        public const short BlockHeaderSize = 4;

        public EsgBlockType BlockType { get; }
        public long Offset { get; }
        public int TotalContentLength { get; }
        public byte[] Data { get; }

        public long NextBlockOffset => Offset + BlockHeaderSize + TotalContentLength;

        public EsgDataBlock(EsgBlockType blockType, byte[] data, long offset = 0, int totalContentLength = 0)
        {
            BlockType = blockType;
            Data = data ?? throw new ArgumentNullException(nameof(data));
            Offset = offset;
            TotalContentLength = totalContentLength;
        }
    }

}
