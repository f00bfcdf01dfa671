/*
 * Returns the single double stored in the first eight bytes of a Constant block, after validating
 * the block type and an eight-byte minimum length.
 */
using System;

using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

public static class ConstantReader
{
    public const uint MinimumSize = sizeof(double);

    public static double Read(EsgDataBlock block)
    {
        DataReadHelper.ValidateBlock(block, EsgBlockType.Constant, sizeof(double));

        return BitConverter.ToDouble(block.Data, 0);
    }
}
