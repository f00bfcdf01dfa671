/*
 * Decodes an auto-tune block's payload into an AutoTuneData object. Read hands the block, both
 * accepted auto-tune block types and MinimumSize to DataReadHelper for validation. It then reads
 * fields in a fixed order through a little-endian BinaryReader over the block's bytes: seven ints,
 * eight reserve doubles, two status ints, three doubles and a sweep count, followed by that many
 * doubles. The trailing sweep array is the only variable-length part, so it gets its own bounds
 * check.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

/// <summary>
/// Contains methods that read the <see cref="AutoTuneData"/> from a valid
/// block.
/// </summary>
public static class AutoTuneReader
{
    /// <summary>
    /// The four parts sum to 40 + 64 + 24 + 4 = 132 bytes.
    /// </summary>
    public const uint MinimumSize = AutoTunePropertySize +
                                    FeedbackFullScaleSize +
                                    WavePropertySize +
                                    FrequencySweepCountTermSize;

    private const uint AutoTunePropertySize = 10 * sizeof(int);

    private const uint FeedbackFullScaleSize = sizeof(double) * 8;

    private const uint WavePropertySize = sizeof(double) * 3;

    private const uint FrequencySweepCountTermSize = sizeof(int);

    /// <summary>
    /// Retrieves information about the automatic tuning procedure.
    /// </summary>
    /// <param name="block">The block returned by <see cref="EsgFileReader.ReadFile(string)"/>.</param>
    /// <returns></returns>
    public static AutoTuneData Read(EsgDataBlock block)
    {
        DataReadHelper.ValidateBlock(block, EsgBlockType.Auto_Tune, EsgBlockType.Auto_Tune_1, MinimumSize);

        // The reader starts at offset 0 of the block data, and each Read call advances it. The
        // order of the reads below is therefore the byte layout of the block.
        using var dataStream = new MemoryStream(block.Data);
        using var reader = new BinaryReader(dataStream);

        var maximumAttempts = reader.ReadInt32();
        var iterativeTuneCycles = reader.ReadInt32();
        var exitBackTolerance = reader.ReadInt32();
        var exitBalanceTolerance = reader.ReadInt32();
        var insideBackTolerance = reader.ReadInt32();
        var insideBalanceTolerance = reader.ReadInt32();
        var defaultLenghtUnits = reader.ReadInt32();

        // Eight reserve doubles (64 bytes) are read and kept in their original order.
        var reserveParameters = new double[8];
        for (var i = 0; i < reserveParameters.Length; i++)
        {
            reserveParameters[i] = reader.ReadDouble();
        }

        var beforeFreqSweepStatus = reader.ReadInt32();
        var afterFreqSweepStatus = reader.ReadInt32();

        var maximumForce = reader.ReadDouble();
        var maximumDisplacement = reader.ReadDouble();
        var waveDuration = reader.ReadDouble();

        // Number of sweep values that follow. It is read as a signed int, so a corrupt value can
        // be negative.
        var freqSweepCount = reader.ReadInt32();

        var size = reader.BaseStream.Position;
        var expectedSize = reader.BaseStream.Length;

        var remainingBytes = expectedSize - size;
        // The count is cast to long before multiplying so that a large count cannot overflow int.
        // For example, a count of 3 needs 24 bytes, and if only 20 bytes remain the check below
        // throws.
        var requiredBytes = (long)freqSweepCount * sizeof(double);
        // Both a negative count and a count that needs more bytes than remain throw
        // ArgumentException, before any array is allocated.
        if (freqSweepCount < 0 || remainingBytes < requiredBytes)
        {
            throw new ArgumentException($"Failed to read frequency sweep data. Expected {requiredBytes}b, found {remainingBytes}b.", nameof(block.Data));
        }

        // Any bytes left after the sweep values are not read.
        var freqSweeps = new double[freqSweepCount];
        for (var i = 0; i < freqSweeps.Length; i++)
        {
            freqSweeps[i] = reader.ReadDouble();
        }

        return new AutoTuneData(
            maximumAttempts,
            iterativeTuneCycles,
            exitBackTolerance,
            exitBalanceTolerance,
            insideBackTolerance,
            insideBalanceTolerance,
            defaultLenghtUnits,
            reserveParameters,
            beforeFreqSweepStatus,
            afterFreqSweepStatus,
            maximumForce,
            maximumDisplacement,
            waveDuration,
            freqSweepCount,
            freqSweeps);
    }
}
