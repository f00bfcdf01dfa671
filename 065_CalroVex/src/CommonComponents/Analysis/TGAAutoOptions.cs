/*
 * Holds automatic TGA display options: a threshold, two flags, four colour banks and the index of
 * the current bank. The constructor fills ColorBanks in red, blue, green, inferred order, matching
 * ColorBankIndex, and CurrentColorBank indexes that list with SelectedBankIndex.
 * UpdateInferredBank and CopyFrom replace bank contents in place rather than swapping lists, so
 * ColorBanks keeps holding the same list objects the private bank properties return. Write and
 * Read go through the fast serialization helpers with a fixed type id and version.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Analysis
{
  public class TGAAutoOptions : IWritable, ILegacyFormatReadable, IDeepCopyableFrom
  {
    public double Threshold { get; set; } = 0.05;

    public bool IndividualColors { get; set; } = true;

    public bool Arrows { get; set; } = false;

    private List<TAColor> BlueColorBank { get; } = new List<TAColor>()
    {
      new TAColor(Color.Blue),
      new TAColor(Color.LightSteelBlue),
      new TAColor(Color.RoyalBlue),
      new TAColor(Color.SkyBlue),
      new TAColor(Color.SteelBlue),
      new TAColor(Color.DeepSkyBlue),
      new TAColor(Color.DodgerBlue),
      new TAColor(Color.DarkBlue)
    };

    private List<TAColor> RedColorBank { get; } = new List<TAColor>()
    {
      new TAColor(Color.Red),
      new TAColor(Color.LightSalmon),
      new TAColor(Color.DarkRed),
      new TAColor(Color.Salmon),
      new TAColor(Color.Firebrick),
      new TAColor(Color.DarkSalmon),
      new TAColor(Color.Crimson),
      new TAColor(Color.LightCoral)
    };

    private List<TAColor> GreenColorBank { get; } = new List<TAColor>()
    {
      new TAColor(Color.Green),
      new TAColor(Color.YellowGreen),
      new TAColor(Color.SeaGreen),
      new TAColor(Color.LimeGreen),
      new TAColor(Color.MediumSeaGreen),
      new TAColor(Color.OliveDrab),
      new TAColor(Color.LightGreen),
      new TAColor(Color.ForestGreen)
    };

    /// <summary>
    /// Starts with the same entries as the red bank, but UpdateInferredBank overwrites its
    /// contents.
    /// </summary>
    private List<TAColor> InferredColorBank { get; } = new List<TAColor>()
    {
      new TAColor(Color.Red),
      new TAColor(Color.LightSalmon),
      new TAColor(Color.DarkRed),
      new TAColor(Color.Salmon),
      new TAColor(Color.Firebrick),
      new TAColor(Color.DarkSalmon),
      new TAColor(Color.Crimson),
      new TAColor(Color.LightCoral)
    };

    /// <summary>
    /// The setter does no range check, so a value outside the ColorBanks range makes
    /// CurrentColorBank throw.
    /// </summary>
    public int SelectedBankIndex { get; set; } = 0;

    public TGAAutoOptions()
    {
      // The order of these Add calls defines the bank indices used by SelectedBankIndex,
      // UpdateInferredBank, ColorBankIndex and serialization.
      this.ColorBanks = new List<List<TAColor>>();
      this.ColorBanks.Add(this.RedColorBank);
      this.ColorBanks.Add(this.BlueColorBank);
      this.ColorBanks.Add(this.GreenColorBank);
      this.ColorBanks.Add(this.InferredColorBank);
    }

    public List<List<TAColor>> ColorBanks { get; protected set; }

    public List<TAColor> CurrentColorBank
    {
      get
      {
        return this.ColorBanks[this.SelectedBankIndex];
      }
    }

    /// <summary>
    /// Any colour other than exactly Blue or Green falls back to the red bank. Replaces the
    /// inferred bank's entries with the source bank's, whatever its length.
    /// </summary>
    public void UpdateInferredBank(Color color)
    {
      TGAAutoOptions.ColorBankIndex index = TGAAutoOptions.ColorBankIndex.Red;
      // System.Drawing colour equality also compares how the colour was created, so an ARGB value
      // equal to blue that was not created as Color.Blue still maps to red.
      if (color == Color.Blue)
        index = TGAAutoOptions.ColorBankIndex.Blue;
      else if (color == Color.Green)
        index = TGAAutoOptions.ColorBankIndex.Green;
      // The snapshot is taken before the inferred bank is cleared, and the inferred bank then
      // holds the same TAColor objects as the source. Example: Color.Green copies the eight green
      // entries.
      List<TAColor> sourceBank = new List<TAColor>(this.ColorBanks[(int) index]);
      this.InferredColorBank.Clear();
      for (int index1 = 0; index1 < sourceBank.Count; ++index1)
        this.InferredColorBank.Add(sourceBank[index1]);
    }

    public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      // Passes entityIdToUse to the writer to get this object's id, which is returned so a caller
      // can refer to the written entity.
      EntityId nextEntityId = writer.GetNextEntityId(entityIdToUse);
      FastSerializationWriteHelperV2.Write(writer, nextEntityId, this.ObjectTypeId, this.Version, new WriteContentHandler(this.FastWriteContent), context);
      return new EntityId?(nextEntityId);
    }

    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      FastSerializationReadHelper2 serializationReadHelper2 = new FastSerializationReadHelper2(this.ObjectTypeId, this.Version, reader, log, this);
      byte thisVersion;
      int count;
      // When PreRead reports false, no content is read and Read returns false.
      bool flag = serializationReadHelper2.PreRead(out thisVersion, out count);
      if (flag)
      {
        this.FastReadContent(reader, log, o, thisVersion);
        serializationReadHelper2.PostRead();
      }
      return flag;
    }

    private void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      writer.WriteField(entityId, Fields.ThresholdDouble, this.Threshold, TargetFormatFlags.LegacyAndModern);
      writer.WriteField(entityId, Fields.IndividualColors, this.IndividualColors, TargetFormatFlags.LegacyAndModern);
      writer.WriteField(entityId, Fields.Arrows, this.Arrows, TargetFormatFlags.LegacyAndModern);
      writer.WriteField(entityId, Fields.IndexInt32, this.SelectedBankIndex, TargetFormatFlags.LegacyAndModern);
      // Each bank becomes its own entity, linked from this object through a ColorBank field, and
      // each colour becomes its own entity, linked from its bank through ColorEntity. Counts go
      // only to the legacy format and positions only to CSV.
      List<List<TAColor>> colorBanks = this.ColorBanks;
      int count1 = colorBanks.Count;
      writer.WriteLegacyFormatOnly(count1);
      for (int index = 0; index < count1; ++index)
      {
        EntityId nextEntityId = writer.GetNextEntityId();
        writer.WriteField(nextEntityId, Fields.PositionInParent, index, TargetFormatFlags.Csv);
        writer.WriteField(entityId, Fields.ColorBank, new EntityId?(nextEntityId));
        List<TAColor> taColorList = colorBanks[index];
        int count2 = taColorList.Count;
        writer.WriteLegacyFormatOnly(count2);
        for (int index1 = 0; index1 < count2; ++index1)
        {
          EntityId? nullable = taColorList[index1].Write(writer, (object) null, new EntityId?(), (Keyword) null);
          writer.WriteField(nullable.Value, Fields.PositionInParent, index1, TargetFormatFlags.Csv);
          writer.WriteField(nextEntityId, Fields.ColorEntity, nullable);
        }
      }
    }

    private void FastReadContent(BinaryReader reader, IFastSerializationLog log, object o, byte thisVersion)
    {
      // Fields are read in the order FastWriteContent writes them: threshold, two flags, bank
      // index, bank count, and then for each bank a colour count followed by its colours.
      this.Threshold = reader.ReadDouble();
      this.IndividualColors = reader.ReadBoolean();
      this.Arrows = reader.ReadBoolean();
      int selectedBankIndex = reader.ReadInt32();
      // Checked against the banks built by the constructor, so a bad value fails here instead of
      // later in CurrentColorBank.
      if (selectedBankIndex < 0 || selectedBankIndex >= this.ColorBanks.Count)
        throw new InvalidDataException("Selected color bank index is out of range.");
      this.SelectedBankIndex = selectedBankIndex;
      int bankCount = reader.ReadInt32();
      // A count below ColorBanks.Count leaves the later banks with their current entries, and a
      // higher count throws.
      if (bankCount < 0 || bankCount > this.ColorBanks.Count)
        throw new InvalidDataException("Color bank count is out of range.");
      for (int bankIndex = 0; bankIndex < bankCount; ++bankIndex)
      {
        // Existing entries are discarded before the stream's colours are appended, so the bank
        // ends up with exactly colorCount entries.
        this.ColorBanks[bankIndex].Clear();
        int colorCount = reader.ReadInt32();
        if (colorCount < 0)
          throw new InvalidDataException("Color count is out of range.");
        for (int colorIndex = 0; colorIndex < colorCount; ++colorIndex)
        {
          TAColor taColor;
          taColor = new TAColor();
          taColor.Read(reader, log, (object) null);
          this.ColorBanks[bankIndex].Add(taColor);
        }
      }
    }

    private byte Version
    {
      get
      {
        return 1;
      }
    }

    private short ObjectTypeId
    {
      get
      {
        return 12081;
      }
    }

    /// <summary>
    /// Throws if o is null or not a TGAAutoOptions. Each target bank's entries are replaced by the
    /// source bank's, whatever its length; the TAColor references are shared, not copied.
    /// </summary>
    public void CopyFrom(object o)
    {
      // The source's banks are copied by index into this object's banks, which relies on this
      // object having at least as many banks as the source.
      CheckParameter.ForNull(o, (string) null);
      TGAAutoOptions tgaAutoOptions = o as TGAAutoOptions;
      CheckParameter.ForAsFailure(tgaAutoOptions, (string) null);
      this.Threshold = tgaAutoOptions.Threshold;
      this.IndividualColors = tgaAutoOptions.IndividualColors;
      this.Arrows = tgaAutoOptions.Arrows;
      this.SelectedBankIndex = tgaAutoOptions.SelectedBankIndex;
      for (int index = 0; index < tgaAutoOptions.ColorBanks.Count; ++index)
      {
        // Copying the source list before Clear keeps the entries when o is this object, because
        // the source and target bank are then the same list.
        List<TAColor> colorBank = new List<TAColor>(tgaAutoOptions.ColorBanks[index]);
        this.ColorBanks[index].Clear();
        for (int bankIndex = 0; bankIndex < colorBank.Count; ++bankIndex)
          this.ColorBanks[index].Add(colorBank[bankIndex]);
      }
    }

    /// <summary>
    /// Each value equals the bank's position in ColorBanks as added by the constructor, so
    /// reordering either one breaks the mapping.
    /// </summary>
    public enum ColorBankIndex
    {
      Red,
      Blue,
      Green,
      InferFromCurve,
    }
  }
}
