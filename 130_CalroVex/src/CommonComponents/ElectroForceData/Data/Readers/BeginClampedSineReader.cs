/*
 * Decodes a Begin_Clamped_Sine block into a tuple: an 8-byte elapse count at offset 0 and a 4-byte
 * float frequency at offset 8. The block is validated against its type and a 12-byte minimum
 * length first.
 */
using System;

using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

/// <summary>
/// Contains methods that read the <see cref="BeginClampedSineData"/> from a valid
/// block.
/// </summary>
public static class BeginClampedSineReader
{
    public const uint MinimumSize = sizeof(long) + // ClampBeginElapseCount
                                    sizeof(float); // Freq

    public static (long clampBeginElapseCount, float freq) Read(EsgDataBlock block)
    {
        DataReadHelper.ValidateBlock(block, EsgBlockType.Begin_Clamped_Sine, MinimumSize);

        var clampBeginElapseCount = BitConverter.ToInt64(block.Data, 0);
        // The frequency starts immediately after the long, at byte 8.
        var freq = BitConverter.ToSingle(block.Data, sizeof(long));

        return (clampBeginElapseCount, freq);
    }
}
