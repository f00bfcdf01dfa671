/*
 * Returns the first two bytes of a Security block's data as a UInt16 in the machine's byte order,
 * after the block is validated.
 */
using System;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public static class SecurityReader
  {
    public const uint MinimumSize = 2;

    public static ushort Read(EsgDataBlock block)
    {
      DataReadHelper.ValidateBlock(block, EsgBlockType.Security, MinimumSize);
      return BitConverter.ToUInt16(block.Data, 0);
    }
  }
}
