using System;
using System.Linq;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using System.ComponentModel;

namespace CalroVex.CommonComponents.Graph.Curves
{
  /// <summary>
  /// A class that contains properties that describe how to automatically select curve settings,
  /// such as line style, color, and symbol.
  /// </summary>
  public class AutomaticCurveSettings : IVersionable, IWritable, ILegacyFormatReadable
  {
    public const Int32 AutoFile = 0; // automatically differentiate files
    public const Int32 AutoVariable = 1; // automatically differentiate variables
    public const Int32 AutoZone = 2; // automatically differentiate zones
    public const Int32 AutoSettingsCount = 3; // number of automatic curve settings

    /// <summary>
    /// Default setting for curve style setting with only one variable in a single step.
    /// </summary>
    public const CurveStyleSettings DefaultSingleStepStyleSetting = CurveStyleSettings.Color | CurveStyleSettings.LineStyle;
    
    private CurveStyleSettings[] _autoSelection;

    // contains which of File, Variable or Zone should be included when calculating curve style
    // even though there is only 1 type of that value.
    private IgnoreAutomaticSettings _ignoreSelectionForSingleFile;
    private CurveStyleSettings _singleStepStyle;
    
    // Serialization version of the current parameter block.  Increment this value when the serialization
    // format changes and update the parameter block in the CurveDefinitionSubEntitySerialization file.
    const int SerializationVersion = 2;
    
    #region Constructors
    /// <summary>
    /// Default constructor.
    /// </summary>
    public AutomaticCurveSettings()
    {
      // Slots are indexed by AutoFile, AutoVariable and AutoZone; the array length must stay
      // AutoSettingsCount because reading and writing loop over its length.
      _autoSelection = new CurveStyleSettings[AutoSettingsCount];
      // The defaults use three different single flags, so they already satisfy the no-shared-bit
      // rule the setters enforce.
      _autoSelection[AutoFile] = CurveStyleSettings.Symbol;
      _autoSelection[AutoVariable] = CurveStyleSettings.Color;
      _autoSelection[AutoZone] = CurveStyleSettings.ExtraSymbol;

      _ignoreSelectionForSingleFile = IgnoreAutomaticSettings.NoKeyValues;
      _singleStepStyle = CurveStyleSettings.Color | CurveStyleSettings.LineStyle;
    }

    /// <summary>
    /// Constructor using given values.
    /// </summary>
    /// <param name="automaticFileSelection"><see cref="CurveStyleSettings"/> value for automatic
    /// selection when multiple files are plotted.</param>
    /// <param name="automaticVariableSelection"><see cref="CurveStyleSettings"/> value for automatic
    /// selection when multiple variables are plotted.</param>
    /// <param name="automaticZoneSelection"><see cref="CurveStyleSettings"/> value for automatic selection
    /// when multiple zones are plotted.</param>
    public AutomaticCurveSettings(CurveStyleSettings automaticFileSelection,
      CurveStyleSettings automaticVariableSelection,
      CurveStyleSettings automaticZoneSelection,
      IgnoreAutomaticSettings ignoreSelectionForSingleFile = IgnoreAutomaticSettings.NoKeyValues,
      CurveStyleSettings singleStepStyle = DefaultSingleStepStyleSetting)
    {
      // Unlike the property setters, this constructor neither validates nor removes shared bits,
      // so it can hold overlapping or out-of-range values, and the copy constructor keeps them
      // exactly.
      _autoSelection = new CurveStyleSettings[AutoSettingsCount];
      _autoSelection[AutoFile] = automaticFileSelection;
      _autoSelection[AutoVariable] = automaticVariableSelection;
      _autoSelection[AutoZone] = automaticZoneSelection;
      _ignoreSelectionForSingleFile = ignoreSelectionForSingleFile;
      _singleStepStyle = singleStepStyle;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="source">Rhs of assignment</param>
    public AutomaticCurveSettings(AutomaticCurveSettings source) :
      this(source.AutomaticFileSelection, source.AutomaticVariableSelection,
        source.AutomaticZoneSelection, source.IgnoreSelectionForSingleFile, source.SingleStepStyle)
    {
    }
    #endregion // Constructors
    
    #region Public Functions
    /// <summary>
    /// The automatic curve settings for file selection.
    /// </summary>
    public CurveStyleSettings AutomaticFileSelection
    {
      get { return _autoSelection[AutoFile]; }
      set
      {
        CheckValidCurveStyleSetting(value);
        _autoSelection[AutoFile] = value;

        // prevent duplicated settings in automatic for more than 1 value
        _autoSelection[AutoVariable] &= ~value;
        _autoSelection[AutoZone] &= ~value;
      }
    }

    /// <summary>
    /// Whether or not to ignore this automatic setting when there is only one file being graphed.
    /// </summary>
    public IgnoreAutomaticSettings IgnoreSelectionForSingleFile
    {
      get { return _ignoreSelectionForSingleFile; }
      set
      {
        _ignoreSelectionForSingleFile = value;
      }
    }

    /// <summary>
    /// The automatic curve settings for variable selection.
    /// </summary>
    public CurveStyleSettings AutomaticVariableSelection
    {
      get { return _autoSelection[AutoVariable]; }
      set
      {
        CheckValidCurveStyleSetting(value);
        _autoSelection[AutoVariable] = value;

        // prevent duplicated settings in automatic for more than 1 value
        _autoSelection[AutoFile] &= ~value;
        _autoSelection[AutoZone] &= ~value;
      }
    }

    /// <summary>
    /// Gets/Sets whether the variable selection, Variable should be ignored in the curve style 
    /// selection when there is only one file selected for viewing.
    /// </summary>
    public bool IgnoreVariableSelectionForSingleFile
    {
      // True only if the Variable flag is set, whatever other ignore flags are present.
      get { return (_ignoreSelectionForSingleFile & IgnoreAutomaticSettings.Variable) == IgnoreAutomaticSettings.Variable; }
      set
      {
        // Only the Variable flag changes; other ignore flags are kept.
        if (value)
          _ignoreSelectionForSingleFile |= IgnoreAutomaticSettings.Variable;
        else
          _ignoreSelectionForSingleFile &= ~IgnoreAutomaticSettings.Variable;
      }
    }

    /// <summary>
    /// The automatic curve settings for zone selection.
    /// </summary>
    /// <exception cref="ArgumentOutOfRangeException">Invalid property value.</exception>
    public CurveStyleSettings AutomaticZoneSelection
    {
      get { return _autoSelection[AutoZone]; }
      set
      {
        CheckValidCurveStyleSetting(value);
        _autoSelection[AutoZone] = value;

        // prevent duplicated settings in automatic for more than 1 value
        _autoSelection[AutoVariable] &= ~value;
        _autoSelection[AutoFile] &= ~value;
      }
    }

    /// <summary>
    /// Gets the number of automatic curve style settings.
    /// </summary>
    public Int32 Count
    {
      get { return _autoSelection.Length; }
    }

    /// <summary>
    /// Indexer.
    /// </summary>
    /// <param name="index">The index to the collection where index, where index is one
    /// of AutoFile, AutoVariable or AutoZone.</param>
    /// <returns>Returns the curve settings for the given index.</returns>
    public CurveStyleSettings this[Int32 index]
    {
      // There is no setter here, so writes through an index skip the validation and duplicate
      // stripping of the named properties; an index outside 0 to 2 throws from the array.
      get { return _autoSelection[index]; }
    }

    public CurveStyleSettings SingleStepStyle
    {
      get { return _singleStepStyle; }
      // Unlike the slot setters, this value is neither range-checked nor stripped against the
      // three slots.
      set { _singleStepStyle = value; }
    }

    #endregion // Public Functions

    #region Private Functions
    /// <summary>
    /// Returns whether the given value is a valid <see cref="CurveStyleSettings"/> value.
    /// </summary>
    /// <param name="value">The value being tested.</param>
    /// <returns>Returns true if value is between <see cref="CurveStyleSettings.None"/> and <see cref="CurveStyleSettings.All"/>,
    /// false otherwise.</returns>
    static bool IsValidCurveStyleSetting(CurveStyleSettings value)
    {
      // This is a numeric range check, not a flag check, so any value between None and All passes,
      // including combinations of flags.
      return ((value >= CurveStyleSettings.None) && (value <= CurveStyleSettings.All));
    }

    /// <summary>
    /// Checks if the given value is a valid <see cref="CurveStyleSettings"/> value and if not true
    /// it throws an exception.
    /// </summary>
    /// <param name="value">The value being tested.</param>
    /// <exception cref="ArgumentOutOfRangeException">Value is out of range of valid 
    /// <see cref="CurveStyleSettings"/> values.</exception>
    static void CheckValidCurveStyleSetting(CurveStyleSettings value)
    {
      if (!IsValidCurveStyleSetting(value))
      {
        string message = String.Format(Properties.Resources.CurveFailure, "Invalid curve style settings parameter.");
        throw new ArgumentOutOfRangeException("value", value, message);
      }
    }

    #endregion // Private Functions

    #region IVersionable Members
    /// <summary>
    /// Gets the version of the serialized object.
    /// </summary>
    public Byte Version
    {
      get { return SerializationVersion; }
    }
    #endregion

    #region IWritable Members
    private Boolean FastReadContent(BinaryReader reader, Byte thisVersion)
    {
      CheckParameter.ForNull(reader, "reader");
      // A fresh array is allocated so a failed or partial read never leaves values from a previous
      // content mixed with the new ones.
      _autoSelection = new CurveStyleSettings[AutoSettingsCount];

      // The ignore flags come first in every version, ahead of the three style values, matching
      // the order FastWriteContent writes them; reordering either side misaligns every later
      // field.
      _ignoreSelectionForSingleFile = (IgnoreAutomaticSettings)reader.ReadInt32();
      
      for (Int32 i = 0; i < _autoSelection.Length; i++)
      {
        switch (thisVersion)
        {
          // Version 1 stored each slot as a plain enumeration value rather than flags, so it is
          // mapped to a single flag; any unknown number becomes None instead of failing the read.
          case 1:
            Int32 oldStyle = reader.ReadInt32(); // was an enum
            _autoSelection[i] = ConvertVersion1StyleSetting(oldStyle);
            break;

          default:
            _autoSelection[i] = (CurveStyleSettings)reader.ReadInt32();
            break;
        }
      }

      // Only version 2 and later carry the single-step style; older data gets the default Color |
      // LineStyle, so a version 1 read never consumes a fifth integer.
      if (thisVersion > 1)
        _singleStepStyle = (CurveStyleSettings)reader.ReadInt32(); 
      else
        _singleStepStyle = DefaultSingleStepStyleSetting;

      return true;
    }

    private CurveStyleSettings ConvertVersion1StyleSetting(int setting)
    {
      // Example: an old stored value of 3 becomes ExtraSymbol, while 0 or 7 both become None.
      switch (setting)
      {
        case 1:
          return CurveStyleSettings.Color;

        case 2:
          return CurveStyleSettings.Symbol;

        case 3:
          return CurveStyleSettings.ExtraSymbol;

        case 4:
          return CurveStyleSettings.LineStyle;

        default:
          return CurveStyleSettings.None;
      }
    }
    
    private void FastWriteContent(IWriter writer, EntityId entityId, Object context)
    {
      writer.WriteField(entityId, Fields.AutomaticCurveSettingsIgnoreSelectionForSingleFile, (int)_ignoreSelectionForSingleFile, TargetFormatFlags.V2Tri);
      // Each slot is written as its own child entity holding the style and its position, linked
      // back to this entity; the position lets a reader restore slot order.
      for (int position = 0; position < _autoSelection.Length; position++)
      {
        EntityId element = writer.GetNextEntityId();
        writer.WriteField(element, Fields.CurveStyleSettings, (int)_autoSelection[position], TargetFormatFlags.V2Tri);
        // The position is written only for the V2 target, while the style value goes to both V2
        // and the legacy format.
        writer.WriteField(element, Fields.PositionInParent, position, TargetFormatFlags.V2);
        writer.WriteField<Field<long>>(entityId, Fields.AutomaticCurveStyleSettings, element);
      }
      writer.WriteField(entityId, Fields.AutomaticCurveSettingsSingleStepStyle, (int)_singleStepStyle, TargetFormatFlags.V2Tri);
    }

    public Int16 ObjectTypeId
    {
      // This type id is what the read helper checks in the header; changing it makes previously
      // saved data unreadable as this type.
      get { return 8714; }
    }

    public bool Read(BinaryReader reader, IFastSerializationLog log, object o)
    {
      CheckParameter.ForNull(reader, "reader");
      var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

      byte headerBlockVersion;
      int headerBlockId;
      // Content is read only when the header is accepted; the block version from the header, not
      // this class's Version, selects the legacy layout.
      bool result = helper.PreRead(out headerBlockVersion, out headerBlockId);
      if (result)
      {
        result = FastReadContent(reader, headerBlockVersion);
        // PostRead runs only after a successful header; a failed header returns false without
        // touching the current values.
        helper.PostRead();
      }

      return result;
    }
    
    public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
    {
      // A supplied entity id is used when given, so a parent can reserve the id it refers to
      // before this object is written.
      EntityId thisDataId = writer.GetNextEntityId(entityIdToUse);
      FastSerializationWriteHelperV2.Write(       
        writer, thisDataId, this.ObjectTypeId, this.Version, FastWriteContent, context);
      return thisDataId;
    }
    #endregion

    #region Object Overrides
    /// <summary>
    /// Returns a string of the current property values.
    /// </summary>
    /// <returns>Returns a string of the current property values.</returns>
    [Localizable(false)]
    public override string ToString()
    {
      // The text includes the file, ignore and variable/zone selections but not SingleStepStyle,
      // so two instances that differ only in single-step style print the same.
      return "AutoFile=" + _autoSelection[AutoFile] + ",IgnoreFileFor1File=" + _ignoreSelectionForSingleFile + ",AutoVariable=" + _autoSelection[AutoVariable]
        + ",AutoZone=" + _autoSelection[AutoZone];
    }

    /// <summary>
    /// Equality operator overload.
    /// </summary>
    /// <param name="left">Lhs of ==</param>
    /// <param name="right">Rhs of ==</param>
    /// <returns>True if equal, false otherwise.</returns>
    public static bool operator ==(AutomaticCurveSettings left, AutomaticCurveSettings right)
    {
      // Two null references compare equal; a null on just one side compares unequal without
      // calling Equals.
      return (ReferenceEquals(left, null) ? ReferenceEquals(right, null) : left.Equals(right));
    }

    /// <summary>
    /// NotEquals operator overload.
    /// </summary>
    /// <param name="left">Lhs of !=</param>
    /// <param name="right">Rhs of !=</param>
    /// <returns>True if not equal, false otherwise.</returns>
    public static bool operator !=(AutomaticCurveSettings left, AutomaticCurveSettings right)
    {
      return (ReferenceEquals(left, null) ? !ReferenceEquals(right, null) : !left.Equals(right));
    }

    /// <summary>
    /// Equals override.
    /// </summary>
    /// <param name="obj">Rhs of ==</param>
    /// <returns>True if equal, false otherwise.</returns>
    public override bool Equals(object obj)
    {
      AutomaticCurveSettings other = obj as AutomaticCurveSettings;
      if (other != null)
      {
        // Equality compares all five values, including SingleStepStyle and the ignore flags.
        return other.AutomaticFileSelection == AutomaticFileSelection &&
          other.AutomaticVariableSelection == AutomaticVariableSelection &&
          other.AutomaticZoneSelection == AutomaticZoneSelection &&
          other.IgnoreSelectionForSingleFile == IgnoreSelectionForSingleFile && 
          other.SingleStepStyle == SingleStepStyle;
      }

      return false;
    }

    /// <summary>
    /// GetHashCode override.
    /// </summary>
    /// <returns>GetHashCode override.</returns>
    public override int GetHashCode()
    {
      // Combines the same values that Equals compares, so equal instances give equal hash codes.
      unchecked
      {
        int hash = 17;
        hash = (hash * 31) + (int)AutomaticFileSelection;
        hash = (hash * 31) + (int)AutomaticVariableSelection;
        hash = (hash * 31) + (int)AutomaticZoneSelection;
        hash = (hash * 31) + (int)IgnoreSelectionForSingleFile;
        hash = (hash * 31) + (int)SingleStepStyle;
        return hash;
      }
    }

    #endregion // Object Overrides
  }


}
