/*
 * Decodes the binary payload of a Dacq block into a DataAcqSetup, picking one of four layouts
 * (time, peak-valley, level-crossing, scope) from a leading int32 type code. All private readers
 * share one BinaryReader, so the stream position is the only state passed between them, and their
 * calls must run in the same order as the fields in the block. The time and peak-valley layouts
 * end with a scan configuration whose two type codes decide which first-scan and subsequent-scan
 * payloads follow. Before each group of fields a reader asks DataReadHelper to check the bytes it
 * needs, and each enum value read is checked before it is cast.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.CommonComponents.ElectroForceData.Readers;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
  public static class DataAcqSetupReader
  {
    /// <summary>
    /// Four bytes cover the leading int32 acquisition type, the only field every variant shares;
    /// each variant's own fields are size-checked when its reader reaches them.
    /// </summary>
    public const uint MinimumSize = 4;

    public static DataAcqSetup Read(EsgDataBlock block)
    {
      DataReadHelper.ValidateBlock(block, EsgBlockType.Dacq, MinimumSize);

      using (MemoryStream stream = new MemoryStream(block.Data))
      using (BinaryReader reader = new BinaryReader(stream))
      {
        // The raw value goes through AssertEnumDefined before the cast, because a C# cast from int
        // to an enum succeeds for any value, even one that matches no member.
        int readType = reader.ReadInt32();
        DataReadHelper.AssertEnumDefined(typeof(DataAcqType), readType);
        DataAcqType type = (DataAcqType)readType;

        // Each case passes the same reader, now positioned just after the type field, to a variant
        // reader; the default branch covers any member the switch does not list.
        switch (type)
        {
          case DataAcqType.TimeData:
            return new DataAcqSetup(ReadTimeSetup(reader));

          case DataAcqType.PeakValley:
            return new DataAcqSetup(ReadPeakValleySetup(reader));

          case DataAcqType.LevelCrossing:
            return new DataAcqSetup(ReadLevelCrossingSetup(reader));

          case DataAcqType.Scope:
            return new DataAcqSetup(ReadScopeSetup(reader));

          default:
            throw new InvalidOperationException(
              $"Failed to handle unexpected {nameof(DataAcqType)} value {type}.");
        }
      }
    }

    /// <summary>
    /// The time layout is a double sample rate, an int32 points per scan, an int32 high-res
    /// setting, then a scan configuration. The 24 checked up front is 8 + 4 + 4 for these fields
    /// plus the 8 bytes of the two type codes that ReadScanConfiguration reads next; the payloads
    /// after those are checked by their own readers.
    /// </summary>
    private static TimedAcqSetup ReadTimeSetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(24, nameof(TimedAcqSetup), reader);

      double sampleRate = reader.ReadDouble();
      int pointsPerScan = reader.ReadInt32();

      int tempHighResSetting = reader.ReadInt32();
      ScanConfiguration scanConfig = ReadScanConfiguration(reader);

      return new TimedAcqSetup(sampleRate, pointsPerScan, tempHighResSetting, scanConfig);
    }

    /// <summary>
    /// The peak-valley layout is an int32 dwell count and an int32 filter count, which are the 8
    /// checked bytes, followed by a scan configuration that checks its own size.
    /// </summary>
    private static PeakValleyAcqSetup ReadPeakValleySetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(8, nameof(PeakValleyAcqSetup), reader);

      int channelDwellCount = reader.ReadInt32();
      int filterCount = reader.ReadInt32();
      ScanConfiguration scanConfig = ReadScanConfiguration(reader);

      return new PeakValleyAcqSetup(channelDwellCount, filterCount, scanConfig);
    }

    /// <summary>
    /// The level-crossing layout is an int32 first-scan type, an int32 channel count, then the
    /// first-scan setup for Mover or Trigger, and only after that the per-channel records. The 8
    /// checked bytes are the two leading ints.
    /// </summary>
    private static LevelCrossingAcqSetup ReadLevelCrossingSetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(8, nameof(LevelCrossingAcqSetup), reader);

      int rawFirstScanType = reader.ReadInt32();
      DataReadHelper.AssertEnumDefined(typeof(FirstScanStartType), rawFirstScanType);
      FirstScanStartType firstScanType = (FirstScanStartType)rawFirstScanType;

      int channelCount = reader.ReadInt32();
      // ReadChannels is a local function, so the channel records are read where it is called, not
      // here; in the Mover and Trigger cases the setup is read first because its bytes come before
      // the channels.
      LevelCrossingChannelSetup ReadChannels() => ReadLevelCrossingChannels(channelCount, reader);

      switch (firstScanType)
      {
        case FirstScanStartType.Immediate:
          return new LevelCrossingAcqSetup(ReadChannels());

        case FirstScanStartType.Mover:
          MoverFirstScanSetup moverScanSetup = ReadMoverScanSetup(reader);
          return new LevelCrossingAcqSetup(ReadChannels(), moverScanSetup);

        case FirstScanStartType.Trigger:
          TriggerScanSetup triggerSetup = ReadTriggerSetup(reader);
          return new LevelCrossingAcqSetup(ReadChannels(), triggerSetup);

        default:
          throw new InvalidOperationException(
            $"Failed to handle unexpected {nameof(FirstScanStartType)} value {firstScanType}.");
      }
    }

    /// <summary>
    /// The scope layout is only a double sample rate and an int32 point count, 8 + 4 = 12 bytes,
    /// with no scan configuration.
    /// </summary>
    private static ScopeAcqSetup ReadScopeSetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(12, nameof(ScopeAcqSetup), reader);

      double sampleRate = reader.ReadDouble();
      int pointsPerScan = reader.ReadInt32();

      return new ScopeAcqSetup(sampleRate, pointsPerScan);
    }

    private static LevelCrossingChannelSetup ReadLevelCrossingChannels(int channelCount, BinaryReader reader)
    {
      // The cap of int.MaxValue / 12 keeps channelCount * 12, the byte total checked below, from
      // overflowing int; a count of zero passes and yields empty arrays.
      if (channelCount < 0 || channelCount > int.MaxValue / 12)
      {
        throw new InvalidDataException(
          $"Invalid {nameof(LevelCrossingChannelSetup)} channel count {channelCount}.");
      }

      // For 3 channels this is 12 bytes of dwell counts plus 24 bytes of doubles, so 36 bytes must
      // remain.
      int channelDwellCountsLength = channelCount * 4; // count is an int32
      int channelIshyLength = channelCount * 8; // ishy is a double
      DataReadHelper.AssertMinimumBytes(
        channelDwellCountsLength + channelIshyLength, nameof(LevelCrossingChannelSetup), reader);

      int[] dwellCounts = new int[channelCount];
      double[] ishyPercentages = new double[channelCount];

      // The records are interleaved per channel, an int32 dwell count followed by its double,
      // rather than stored as two separate arrays in the block.
      for (int i = 0; i < channelCount; i++)
      {
        dwellCounts[i] = reader.ReadInt32();
        ishyPercentages[i] = reader.ReadDouble();
      }

      return new LevelCrossingChannelSetup(channelCount, dwellCounts, ishyPercentages);
    }

    /// <summary>
    /// Both int32 type codes are read before either is checked, so the layout is first-scan type,
    /// then subsequent type, then their payloads.
    /// </summary>
    private static ScanConfiguration ReadScanConfiguration(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(8, nameof(ScanConfiguration), reader);

      int rawFirstScanType = reader.ReadInt32();
      int rawSubsequentType = reader.ReadInt32();

      DataReadHelper.AssertEnumDefined(typeof(FirstScanStartType), rawFirstScanType);
      DataReadHelper.AssertEnumDefined(typeof(SubsequentScanStart), rawSubsequentType);

      FirstScanStartType firstScanType = (FirstScanStartType)rawFirstScanType;
      SubsequentScanStart subsequentScanType = (SubsequentScanStart)rawSubsequentType;

      return ReadScanConfiguration(firstScanType, subsequentScanType, reader);
    }

    /// <summary>
    /// Dispatches on the first-scan type; each helper reads the first-scan setup (none for
    /// Immediate) and then the subsequent-scan payload, in that byte order.
    /// </summary>
    private static ScanConfiguration ReadScanConfiguration(
      FirstScanStartType firstScanType,
      SubsequentScanStart subsequentScanType,
      BinaryReader reader)
    {
      switch (firstScanType)
      {
        case FirstScanStartType.Immediate:
          return ReadImmediateConfig(subsequentScanType, reader);

        case FirstScanStartType.Mover:
          return ReadMoverConfig(subsequentScanType, reader);

        case FirstScanStartType.Trigger:
          return ReadTriggerConfig(subsequentScanType, reader);

        default:
          throw new InvalidOperationException(
            $"Failed to handle unexpected {nameof(FirstScanStartType)} value {firstScanType}.");
      }
    }

    /// <summary>
    /// An immediate start has no first-scan bytes, so only the subsequent payload follows: an
    /// 8-byte double time, a 4-byte int32 count or a 24-byte trigger setup.
    /// </summary>
    private static ScanConfiguration ReadImmediateConfig(
      SubsequentScanStart subsequentScanType, BinaryReader reader)
    {
      switch (subsequentScanType)
      {
        case SubsequentScanStart.Time:
          return new ScanConfiguration(ReadTimeBetweenScans(reader));

        case SubsequentScanStart.Mover:
          return new ScanConfiguration(ReadCountsBetweenScans(reader));

        case SubsequentScanStart.Trigger:
          return new ScanConfiguration(ReadTriggerSetup(reader));

        default:
          throw new InvalidOperationException(
            $"Failed to handle unexpected {nameof(SubsequentScanStart)} value {subsequentScanType}.");
      }
    }

    /// <summary>
    /// The 8-byte mover setup comes before the subsequent payload in the block, so it is read
    /// before the switch.
    /// </summary>
    private static ScanConfiguration ReadMoverConfig(
      SubsequentScanStart subsequentScanType, BinaryReader reader)
    {
      MoverFirstScanSetup firstSetup = ReadMoverScanSetup(reader);
      switch (subsequentScanType)
      {
        case SubsequentScanStart.Time:
          return new ScanConfiguration(firstSetup, ReadTimeBetweenScans(reader));

        case SubsequentScanStart.Mover:
          return new ScanConfiguration(firstSetup, ReadCountsBetweenScans(reader));

        case SubsequentScanStart.Trigger:
          return new ScanConfiguration(firstSetup, ReadTriggerSetup(reader));

        default:
          throw new InvalidOperationException(
            $"Failed to handle unexpected {nameof(SubsequentScanStart)} value {subsequentScanType}.");
      }
    }

    /// <summary>
    /// The 24-byte first-scan trigger setup is read before the subsequent payload; for Trigger
    /// followed by Trigger, two trigger setups (48 bytes) follow the type codes.
    /// </summary>
    private static ScanConfiguration ReadTriggerConfig(
      SubsequentScanStart subsequentScanType, BinaryReader reader)
    {
      TriggerScanSetup firstSetup = ReadTriggerSetup(reader);
      switch (subsequentScanType)
      {
        case SubsequentScanStart.Time:
          return new ScanConfiguration(firstSetup, ReadTimeBetweenScans(reader));

        case SubsequentScanStart.Mover:
          return new ScanConfiguration(firstSetup, ReadCountsBetweenScans(reader));

        case SubsequentScanStart.Trigger:
          return new ScanConfiguration(firstSetup, ReadTriggerSetup(reader));

        default:
          throw new InvalidOperationException(
            $"Failed to handle unexpected {nameof(SubsequentScanStart)} value {subsequentScanType}.");
      }
    }

    /// <summary>
    /// Two int32 values, the mover id first and then the position.
    /// </summary>
    private static MoverFirstScanSetup ReadMoverScanSetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(8, nameof(MoverFirstScanSetup), reader);

      int moverId = reader.ReadInt32();
      int position = reader.ReadInt32();

      return new MoverFirstScanSetup(moverId, position);
    }

    private static double ReadTimeBetweenScans(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(8, "Double", reader);
      return reader.ReadDouble();
    }

    private static int ReadCountsBetweenScans(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(4, "Int32", reader);
      return reader.ReadInt32();
    }

    /// <summary>
    /// 24 bytes: an int32 channel, a double level, a double hysteresis and an int32 direction (4 +
    /// 8 + 8 + 4).
    /// </summary>
    private static TriggerScanSetup ReadTriggerSetup(BinaryReader reader)
    {
      DataReadHelper.AssertMinimumBytes(24, nameof(TriggerScanSetup), reader);

      int channel = reader.ReadInt32();
      double levelCounts = reader.ReadDouble();
      double hysteresisCounts = reader.ReadDouble();
      int direction = reader.ReadInt32();

      return new TriggerScanSetup(channel, levelCounts, hysteresisCounts, direction);
    }
  }
}
