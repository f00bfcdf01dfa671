/*
 * Returns the single long stored in the first eight bytes of a ClampedSine block, after validating
 * the block type and an eight-byte minimum length.
 */
using System;

using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

public static class ClampedSineReader
{
    public const uint MinimumSize = sizeof(long);

    public static long Read(EsgDataBlock block)
    {
        DataReadHelper.ValidateBlock(block, EsgBlockType.ClampedSine, sizeof(long));

        return BitConverter.ToInt64(block.Data, 0);
    }
}
