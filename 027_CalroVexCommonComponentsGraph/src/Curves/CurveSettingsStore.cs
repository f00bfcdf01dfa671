/*
 * Holds one named set of curve style settings (automatic settings, color, symbol, extra symbol and
 * line style schemes, manual settings, content type, overall symbol settings and a line thickness
 * multiplier) and stores it in a versioned binary format. Read has
 * FastSerializationReadHelper2.PreRead check the header and return the file's version.
 * FastReadContent then reads the fields in a fixed order and stops at the first sub-read that
 * fails. Write passes FastWriteContent to FastSerializationWriteHelperV2, which writes the same
 * fields in the same order, so the two methods must change together. The copy constructor builds
 * new scheme, automatic and manual settings objects from the source.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Symbols;

using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.Graph.Curves
{
  /// <summary>
  /// This class store all curve predefined colors and format.
  ///
  /// Note: Do not make this class fixed size. This class holds settings for all curves and should be able to grow.
  /// </summary>
  public class CurveSettingsStore : IVersionable,
                                    IWritable,
                                    ILegacyFormatReadable
  {
    /// <summary>
    /// Built here because FastReadContent reads into this existing instance rather than replacing
    /// it; files of version 3 or lower leave these values as they are.
    /// </summary>
    private SymbolSettings _overallSymbolSettings = new SymbolSettings(GraphSymbol.DefaultSymbolSize, SymbolDensity.Fine, 3);

    /// <summary>
    /// Constructor.
    /// </summary>
    public CurveSettingsStore()
    {
      this.Name = string.Empty;
      this.AutomaticCurveSettings = new AutomaticCurveSettings();
      // New stores start with empty schemes, each named with a single space, so no scheme field is
      // ever null after construction.
      this.ColorScheme = new StyleScheme<Color>(" ", new Color[0]);
      this.SymbolScheme = new StyleScheme<int>(" ", new int[0]);
      this.ExtraSymbolScheme = new StyleScheme<int>(" ", new int[0]);
      this.LineStyleScheme = new StyleScheme<LineSettings>(" ", new LineSettings[0]);

      // CurveContentType is not set here and keeps the enum's default value.
      this.IsDefault = false;

      this.AutoGenerateStyle = true;
      this.ManualSettings = new ManualSettings();
      this.LineThicknessMultiplier = 1;
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="name">Settings name.</param>
    /// <param name="autoCurveSettings">Automatic curve settings.</param>
    /// <param name="colorScheme">Color scheme.</param>
    /// <param name="symbolScheme">Symbol scheme.</param>
    /// <param name="extraSymbolScheme">Extra symbol scheme.</param>
    /// <param name="lineStyleScheme">Line style scheme.</param>
    /// <param name="isDefault">Whether this is a default settings.</param>
    public CurveSettingsStore(
        string name,
        AutomaticCurveSettings autoCurveSettings,
        StyleScheme<Color> colorScheme,
        StyleScheme<int> symbolScheme,
        StyleScheme<int> extraSymbolScheme,
        StyleScheme<LineSettings> lineStyleScheme,
        bool isDefault = false)
    {
      this.Name = name;
      // Stored as passed rather than copied, unlike the schemes below, so the caller and this
      // store share the instance and FastReadContent reads into it.
      this.AutomaticCurveSettings = autoCurveSettings;
      // Each scheme is rebuilt under its own name; passing a null scheme throws here when its Name
      // is read.
      this.ColorScheme = new StyleScheme<Color>(colorScheme.Name, colorScheme);
      this.SymbolScheme = new StyleScheme<int>(symbolScheme.Name, symbolScheme);
      this.ExtraSymbolScheme = new StyleScheme<int>(extraSymbolScheme.Name, extraSymbolScheme);
      this.LineStyleScheme = new StyleScheme<LineSettings>(lineStyleScheme.Name, lineStyleScheme);

      this.IsDefault = isDefault;

      this.AutoGenerateStyle = true;
      this.ManualSettings = new ManualSettings();
      this.LineThicknessMultiplier = 1;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">Source object to copy.</param>
    public CurveSettingsStore(CurveSettingsStore source)
    {
      this.Name = source.Name;
      // Rebuilt like the schemes and ManualSettings, so reading into or editing the copy leaves
      // the source as it is.
      this.AutomaticCurveSettings = new AutomaticCurveSettings(source.AutomaticCurveSettings);
      this.ColorScheme = new StyleScheme<Color>(source.ColorScheme.Name, source.ColorScheme);
      this.SymbolScheme = new StyleScheme<int>(source.SymbolScheme.Name, source.SymbolScheme);
      this.ExtraSymbolScheme = new StyleScheme<int>(source.ExtraSymbolScheme.Name, source.ExtraSymbolScheme);
      this.LineStyleScheme = new StyleScheme<LineSettings>(source.LineStyleScheme.Name, source.LineStyleScheme);

      this.IsDefault = source.IsDefault;

      this.AutoGenerateStyle = source.AutoGenerateStyle;
      this.ManualSettings = new ManualSettings(source.ManualSettings);

      // Taken from the source as is, not rebuilt like the other members.
      this._overallSymbolSettings = source._overallSymbolSettings;
      this.LineThicknessMultiplier = source.LineThicknessMultiplier;
    }

    /// <summary>
    /// Settings collection name.
    /// </summary>
    public string Name
    { get; set; }

    /// <summary>
    /// Automatic curve settings.
    /// </summary>
    public AutomaticCurveSettings AutomaticCurveSettings
    {
      get
      {
        return _autoCurveSettings;
      }
      set
      {
        _autoCurveSettings = value;
      }
    }

    /// <summary>
    /// Color scheme.
    /// </summary>
    public StyleScheme<Color> ColorScheme
    {
      get
      {
        return _colorScheme;
      }
      set
      {
        _colorScheme = value;
      }
    }

    /// <summary>
    /// Symbol scheme.
    /// </summary>
    public StyleScheme<int> SymbolScheme
    {
      get
      {
        return _symbolScheme;
      }
      set
      {
        _symbolScheme = value;
      }
    }

    /// <summary>
    /// ExtraSymbol scheme.
    /// </summary>
    public StyleScheme<int> ExtraSymbolScheme
    {
      get
      {
        return _extraSymbolScheme;
      }
      set
      {
        _extraSymbolScheme = value;
      }
    }

    /// <summary>
    /// Line style scheme.
    /// </summary>
    public StyleScheme<LineSettings> LineStyleScheme
    {
      get
      {
        return _lineStyleScheme;
      }
      set
      {
        _lineStyleScheme = value;
      }
    }

    /// <summary>
    /// Automatically generate style scheme, or use all defined schemes.
    /// </summary>
    public bool AutoGenerateStyle { get; set; }

    /// <summary>
    /// Manual settings.
    /// </summary>
    internal ManualSettings ManualSettings { get; set; }

    /// <summary>
    /// Whether this is a default curve settings.
    /// </summary>
    public bool IsDefault { get; set; }

    /// <summary>
    /// Type of curve style.
    /// </summary>
    public GraphCurveContentType CurveContentType { get; set; }

    /// <summary>
    /// Curve settings used in manual mode.
    /// </summary>
    public CurveStyleSettings ManualUsingStyles
    {
      // Reads through ManualSettings, so it reflects whatever ManualSettings.Read last loaded.
      get { return this.ManualSettings.ManualUsingStyles; }
    }

    /// <summary>
    /// Multiplier to apply to line thickness (1-#).
    /// </summary>
    public int LineThicknessMultiplier { get; set; }

    /// <summary>
    /// Overall symbol settings.
    /// </summary>
    public SymbolSettings OverallSymbolSettings
    {
      get
      {
        return this._overallSymbolSettings;
      }

      set
      {
        this._overallSymbolSettings = value;
      }
    }

    /// <summary>
    /// Written into each stream header; on read, the file's own version decides which trailing
    /// fields FastReadContent expects.
    /// </summary>
    public byte Version
    { get { return SerializationVersion; } }

    /// <summary>
    /// Each read result is kept in readStatus, and every later block runs only while it is true.
    /// Schemes are read into fresh wrappers, and a field is replaced only when its read succeeds.
    /// </summary>
    bool FastReadContent(System.IO.BinaryReader reader,
              byte thisVersion, Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
    {
      CheckParameter.ForNull(reader, null);
      this.Name = reader.ReadString();
      // A second string is read and discarded; it lines up with the empty legacy-only string that
      // FastWriteContent writes after the name.
      string obsoleteXmlString = reader.ReadString();

      /// Auto curve settings
      bool readStatus = this._autoCurveSettings.Read(reader, log, o);

      /// Color scheme
      if (readStatus)
      {
        ColorSchemeWrapper colors = new ColorSchemeWrapper();
        readStatus = colors.Read(reader, log, o);
        if (readStatus)
        {
          // If the wrapper read fails, the existing color scheme is kept and the blocks after this
          // one are skipped.
          this._colorScheme = colors.Scheme;
        }
      }

      /// Symbol scheme
      if (readStatus)
      {
        SymbolSchemeWrapper symbols = new SymbolSchemeWrapper();
        readStatus = symbols.Read(reader, log, o);
        if (readStatus)
        {
          this._symbolScheme = symbols.Scheme;
        }
      }

      // The extra symbol scheme uses the same wrapper type and layout as the symbol scheme.
      if (readStatus)
      {
        SymbolSchemeWrapper symbols = new SymbolSchemeWrapper();
        readStatus = symbols.Read(reader, log, o);
        if (readStatus)
        {
          this._extraSymbolScheme = symbols.Scheme;
        }
      }

      /// Line style scheme
      if (readStatus)
      {
        LineStyleSchemeWrapper lines = new LineStyleSchemeWrapper();
        readStatus = lines.Read(reader, log, o);
        if (readStatus)
        {
          this._lineStyleScheme = lines.Scheme;
        }
      }

      /// Manual setting
      if (readStatus)
      {
        /// Read auto/manual setting.
        this.AutoGenerateStyle = reader.ReadBoolean();
        // ManualSettings is read in place, after the AutoGenerateStyle flag that comes just before
        // it in the stream.
        readStatus = this.ManualSettings.Read(reader, log, o);
        // Only files above version 2 carry the content type; older files leave the current value
        // unchanged.
        if (readStatus && (thisVersion > 2))
        {
          this.CurveContentType = (GraphCurveContentType)reader.ReadInt32();
        }

        // Only version 4 and later files carry the overall symbol settings, the multiplier and one
        // trailing boolean. Older streams end before these fields, so they are not read.
        if (readStatus && (thisVersion > 3))
        {
          readStatus = this._overallSymbolSettings.Read(reader, log, o);
          if (readStatus)
          {
            // The boolean read after this is discarded; it matches the obsolete value that
            // FastWriteContent writes last.
            this.LineThicknessMultiplier = reader.ReadInt32();

            /// For legacy files we need to read this value here.
            bool obsoleteValBefore = reader.ReadBoolean();
          }
        }
      }

      // A false result can leave the store partly updated. For example, if the symbol scheme read
      // fails, the name, automatic settings and colors are already replaced, while the symbol,
      // extra symbol and line schemes keep their old values.
      return readStatus;
    }

    /// <summary>
    /// The field order must match FastReadContent. Each child object writes itself first, and its
    /// returned id is then recorded as a field of this entity.
    /// </summary>
    void FastWriteContent(IWriter writer, EntityId entityId, object context)
    {
      // A null name is written as an empty string, so reading back never yields null.
      writer.WriteField(entityId, Fields.Name, (this.Name ?? string.Empty), TargetFormatFlags.LegacyBinaryAndNewBinary);
      // Placeholder for the string that FastReadContent reads and discards after the name.
      writer.WriteLegacyFormatOnly(string.Empty);

      EntityId? autoCurveSettingsEntity = _autoCurveSettings.Write(writer, context);
      writer.WriteField(entityId, Fields.AutoCurveSettings, autoCurveSettingsEntity);

      EntityId? colors = new ColorSchemeWrapper(this._colorScheme).Write(writer, context);
      writer.WriteField(entityId, Fields.ColorScheme, colors);

      EntityId? symbols = new SymbolSchemeWrapper(this._symbolScheme).Write(writer, context);
      writer.WriteField(entityId, Fields.SymbolSchemeEntity, symbols);

      EntityId? extraSymbols = new SymbolSchemeWrapper(this._extraSymbolScheme).Write(writer, context);
      writer.WriteField(entityId, Fields.ExtraSymbolSchemeEntity, extraSymbols);

      EntityId? lines = new LineStyleSchemeWrapper(this._lineStyleScheme).Write(writer, context);
      writer.WriteField(entityId, Fields.LineStyleScheme, lines);

      /// Write manual setting
      writer.WriteField(entityId, Fields.AutoGenerateStyle, this.AutoGenerateStyle, TargetFormatFlags.LegacyBinaryAndNewBinary);
      EntityId? manualSettings = this.ManualSettings.Write(writer, context);
      writer.WriteField(entityId, Fields.ManualSettings, manualSettings);

      // The content type is written through a mapping between this library's enum and the
      // legacy-format enum of the same name.
      writer.WriteEnumField(entityId, Fields.CurveContentType, typeof(GraphCurveContentType), typeof(Common.LegacyTriFileFormat.GraphCurveContentType), (int)this.CurveContentType, TargetFormatFlags.LegacyBinaryAndNewBinary);

      /// Write overall symbol settings.
      EntityId? symbolSettings = this._overallSymbolSettings.Write(writer, context);
      writer.WriteField(entityId, Fields.SymbolSettings, symbolSettings);
      // After the multiplier, a legacy-only true value is written; FastReadContent reads and drops
      // it for version 4 files.
      writer.WriteField(entityId, Fields.LineThicknessMultiplier, this.LineThicknessMultiplier, TargetFormatFlags.LegacyBinaryAndNewBinary);

      // Obsolete value
      writer.WriteLegacyFormatOnly(true);
    }

    /// <summary>
    /// Passed with Version to both the read and write helpers to tag this object's data.
    /// </summary>
    public short ObjectTypeId { get { return 8714; } }

    /// <summary>
    /// FastReadContent receives the version found in the stream rather than this.Version, so older
    /// files take its shorter paths.
    /// </summary>
    public bool Read(
      System.IO.BinaryReader reader,
      Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
    {
      CheckParameter.ForNull(reader, null);
      var readHelper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(this.ObjectTypeId, Version, reader, log, this);

      byte readFileVersion;
      int unusedLength;
      bool readStatus = readHelper.PreRead(out readFileVersion, out unusedLength);
      if (readStatus)
      {
        readStatus = FastReadContent(reader, readFileVersion, log, o);
        // PostRead runs whenever PreRead succeeded, even if the content read failed; the length
        // reported by PreRead is not used.
        readHelper.PostRead();
      }

      return readStatus;
    }

    public EntityId? Write(
      IWriter writer,
      object context,
      EntityId? entityIdToUse = null,
      Keyword elementKeyword = null)
    {
      // entityIdToUse is handed to the writer to choose the id; elementKeyword is not used.
      EntityId entityId = writer.GetNextEntityId(entityIdToUse);

      CalroVex.CommonComponents.General.FastSerialization.FastSerializationWriteHelperV2.Write(
        writer, entityId, this.ObjectTypeId, Version, FastWriteContent, context);

      // The id is returned so a parent can store it as a field, the same way this class records
      // its children's ids.
      return entityId;
    }

    /// <summary>
    /// Formatted current object to usable string
    /// </summary>
    /// <returns>string</returns>
    [Localizable(false)]
    public override string ToString()
    {
      // Only the automatic settings, IsDefault and AutoGenerateStyle appear, e.g. "<auto
      // settings>, IsDefault= False, AutoGenerateStyle = True"; the name and schemes are left out.
      System.Text.StringBuilder toReturnString = new System.Text.StringBuilder();
      toReturnString.Append(this.AutomaticCurveSettings);
      toReturnString.Append(", IsDefault= ");
      toReturnString.Append(this.IsDefault);
      toReturnString.Append(", AutoGenerateStyle = ");
      toReturnString.Append(this.AutoGenerateStyle);
      return toReturnString.ToString();
    }

    /// <summary>
    /// Version 4 streams include the content type (gated above 2) and the overall symbol settings
    /// block (gated above 3).
    /// </summary>
    private const int SerializationVersion = 4;

    private StyleScheme<Color> _colorScheme;
    private StyleScheme<int> _symbolScheme;
    private StyleScheme<int> _extraSymbolScheme;

    private StyleScheme<LineSettings> _lineStyleScheme;

    private AutomaticCurveSettings _autoCurveSettings;
  }
}
