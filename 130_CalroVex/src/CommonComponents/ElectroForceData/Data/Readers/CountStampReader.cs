/*
 * Wraps a Count_Stamp block, whose type alone is checked in the constructor. It decodes a short
 * control mode at offset 0 and a uint count at offset 2, so the data needs at least six bytes.
 */
using System;

using CalroVex.CommonComponents.ElectroForceData.Blocks;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

public class CountStampReader
{
    private readonly EsgDataBlock _block;

    public CountStampReader(EsgDataBlock block)
    {
        if (block.BlockType is not EsgBlockType.Count_Stamp)
        {
            throw new ArgumentException($"Cannot construct count stamp reader from block type {block.BlockType}.");
        }

        _block = block;
    }

    public (short controlMode, uint count) ReadCountStamp()
    {
        var mode = BitConverter.ToInt16(_block.Data, 0);
        var count = BitConverter.ToUInt32(_block.Data, sizeof(short));

        return (mode, count);
    }
}
