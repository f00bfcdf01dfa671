/*
 * Decodes a Data_Acq_Setup_Block_Wave block into a DataAcqSetupBlockWave. Read validates the block
 * and reads four ints: the acquisition type, wave data points, acquisition time override and block
 * setup count. It then branches on the type and reads one of three setup layouts from the same
 * BinaryReader, continuing where those ints left off. Each helper asserts that its fixed bytes
 * remain before reading. The level-crossing helper also bounds its channel count by the bytes
 * left.
 */
using System;
using System.IO;

using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers;

/// <summary>
/// Contains methods that read the <see cref="DataAcqSetupBlockWave"/> from a valid
/// block.
/// </summary>
public static class DataAcqSetupBlockWaveReader
{
    /// <summary>
    /// 16 bytes in total: the four ints read before the type-specific setup.
    /// </summary>
    public const uint MinimumSize = sizeof(int) + // Type
                                    sizeof(int) + // WaveDataPoints
                                    sizeof(int) + // AcqTimeOverride
                                    sizeof(int); // BlockSetupCount

    public static DataAcqSetupBlockWave Read(EsgDataBlock block)
    {
        DataReadHelper.ValidateBlock(block, EsgBlockType.Data_Acq_Setup_Block_Wave, MinimumSize);

        using var stream = new MemoryStream(block.Data);
        using var reader = new BinaryReader(stream);

        var typeId = reader.ReadInt32();
        // This check runs before the other header ints are read, so an undefined type id stops
        // parsing early and the cast below only ever sees defined values.
        DataReadHelper.AssertEnumDefined(typeof(DataAcqType), typeId);

        var waveDataPoints = reader.ReadInt32();
        var acqTimeOverride = reader.ReadInt32();
        var blockSetupCount = reader.ReadInt32();

        var type = (DataAcqType)typeId;

        switch (type)
        {
            case DataAcqType.TimeData:

                return new DataAcqSetupBlockWave(waveDataPoints, acqTimeOverride, blockSetupCount, ReadTimeSetup(reader));

            case DataAcqType.PeakValley:

                return new DataAcqSetupBlockWave(waveDataPoints, acqTimeOverride, blockSetupCount, ReadPeakValleySetup(reader));

            case DataAcqType.LevelCrossing:

                return new DataAcqSetupBlockWave(waveDataPoints, acqTimeOverride, blockSetupCount, ReadLevelCrossingChannels(reader));

            // Reached by any defined DataAcqType value that has no case above.
            default:
                throw new InvalidOperationException($"Failed to handle unexpected {nameof(DataAcqType)} value {type}.");
        }
    }

    private static TimeDataBlockSetup ReadTimeSetup(BinaryReader reader)
    {
        // Needs 24 bytes, read in this order: an int frequency, a double duration, an int
        // smoothing method and a double smoothing value.
        DataReadHelper.AssertMinimumBytes(2 * sizeof(int) + 2 * sizeof(double), "TimeDataBlockSetup", reader);

        var frequency = reader.ReadInt32();
        var duration = reader.ReadDouble();

        var smoothingMethod = reader.ReadInt32();
        var smoothingValue = reader.ReadDouble();

        return new TimeDataBlockSetup(frequency, duration, smoothingMethod, smoothingValue);
    }

    private static PeakValleyBlockSetup ReadPeakValleySetup(BinaryReader reader)
    {
        // Needs 24 bytes: four ints (channel, measure interval and two output switch conditions)
        // followed by a double output level.
        DataReadHelper.AssertMinimumBytes(4 * sizeof(int) + sizeof(double), "PeakValleyBlockSetup", reader);

        var channel = reader.ReadInt32();
        var measureInterval = reader.ReadInt32();
        var out1SwitchCondition = reader.ReadInt32();
        var out2SwitchCondition = reader.ReadInt32();
        var out2Level = reader.ReadDouble();

        return new PeakValleyBlockSetup(channel, measureInterval, out1SwitchCondition, out2SwitchCondition, out2Level);
    }

    private static LevelCrossingChannelSetup ReadLevelCrossingChannels(BinaryReader reader)
    {
        DataReadHelper.AssertMinimumBytes(sizeof(int), "LevelCrossingChannelSetup", reader);

        var count = reader.ReadInt32();
        // The count must be non-negative and must fit the remaining bytes at 12 bytes per channel.
        // For example, with 40 bytes left after the count, at most 3 channels pass. Dividing the
        // remaining length, instead of multiplying the count, keeps this check free of int
        // overflow.
        if (count < 0 || count > (reader.BaseStream.Length - reader.BaseStream.Position) / (sizeof(int) + sizeof(double)))
        {
            throw new InvalidDataException($"Invalid LevelCrossingChannelSetup channel count {count}.");
        }

        // Sizes of the two per-channel arrays. With a count of 3 they are 12 and 24 bytes.
        var outputModeSize = count * sizeof(int);
        var enabledThresholdSize = count * sizeof(double);
        DataReadHelper.AssertMinimumBytes(outputModeSize + enabledThresholdSize, "LevelCrossingChannelSetup", reader);

        var outputModes = new int[count];
        var enabledThresholds = new double[count];

        // The values are interleaved in the data, an int mode then a double threshold for each
        // channel. They are split here into two parallel arrays indexed by channel.
        for (var i = 0; i < count; i++)
        {
            outputModes[i] = reader.ReadInt32();
            enabledThresholds[i] = reader.ReadDouble();
        }

        return new LevelCrossingChannelSetup(count, outputModes, enabledThresholds);
    }
}
