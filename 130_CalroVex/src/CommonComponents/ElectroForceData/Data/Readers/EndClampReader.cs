/*
 * Returns the first eight bytes of a Clamp block's data as an Int64 in the machine's byte order,
 * after the block is validated.
 */
using System;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public static class EndClampReader
  {
    public const uint MinimumSize = 8;

    public static long Read(EsgDataBlock block)
    {
      DataReadHelper.ValidateBlock(block, EsgBlockType.Clamp, MinimumSize);
      return BitConverter.ToInt64(block.Data, 0);
    }
  }
}
