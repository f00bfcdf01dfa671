/*
 * SpreadsheetColumn binds one spreadsheet column to a variable, found by Guid through
 * SpreadsheetData, and holds the column's own overrides of header name, units, number format and
 * precision. Each override has a "not set" value: null for name and units, Automatic for format
 * and -1 for precision. The property-grid setters do not write these fields; they queue a
 * ColumnCommand through UndoHelper. The Overridden* setters store the value, rebuild the
 * variable's local VariableOverride through MakeVariableOverride, and tell SpreadsheetData to
 * refresh cached points, redraw the column and record the settings change.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using Infragistics.Win.UltraWinGrid;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General.RichText;

using CalroVex.Utils.PropertyHandling;

using Trios.PropertyConverters;
using Trios.Properties;
using Trios.Spreadsheet.Properties;
using CalroVex.Utils;

namespace Trios.Spreadsheet {
  [TypeConverter(typeof(EuphylliaPropertiesTypeConverter))]
  public class SpreadsheetColumn : SpreadsheetPropertyBase, CalroVex.Utils.IPropertiesEdit {

    #region Constants

    /// <summary>
    /// -1 marks "no precision override". IsPrecisionOverridden tests for &gt;= 0, and
    /// SpreadsheetColumnPrecision falls back to the variable's precision when the value is
    /// negative.
    /// </summary>
    private const int DefaultPrecision = -1;
    /// <summary>
    /// Automatic marks "no format override". SpreadsheetColumnFormat then shows the variable's own
    /// output style.
    /// </summary>
    private const DoubleFormatter.DoubleFormat DefaultFormat = DoubleFormatter.DoubleFormat.Automatic;

    #endregion

    #region Member Variables

    /// <summary>
    /// Resolved from _variableId by SpreadsheetData.GetVariable. The code allows it to be null, and
    /// HeaderName, Units and the format and precision lookups then fall back to empty or default
    /// values.
    /// </summary>
    private IVariableDisplay _variable;
    /// <summary>
    /// The same object as _variable, cast to the override interface. It is null when the variable
    /// lacks that interface, and MakeVariableOverride then does nothing.
    /// </summary>
    private IVariableWithOverride _variableWithOverride;

    private Guid _variableId;
    private int _variableIndex;
    private string _columnCharacters;

    private string _overriddenHeaderName;
    private AlternativeUnit _overriddenUnits;
    private DoubleFormatter.DoubleFormat _overriddenFormat = DefaultFormat;
    private int _overriddenPrecision = DefaultPrecision;

    /// <summary>
    /// Rich text records kept for the header. They are only replaced through SetCachedText or
    /// dropped through ClearCachedText.
    /// </summary>
    private RichTextRecordCollection _cachedText;

    #endregion

    #region Constructor

    public SpreadsheetColumn(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, TASpreadsheetTextData spreadsheetData)
      : base(undoHelperIn, ultraGridIn, spreadsheetData) {}

    [Browsable(false)]
    public IVariablesHandler VariablesHandler {
      get { return SpreadsheetData.VariablesHandler; }
    }

    [Browsable(false)]
    public int ColumnIndex {
      // The index is looked up on each read rather than stored, so it follows the column if it
      // moves.
      get { return SpreadsheetData.GetColumnIndex(this); }
    }

    [Browsable(false)]
    public IVariableDisplay Variable {
      get { return _variable; }
    }

    [Browsable(false)]
    public Guid VariableId {
      get { return _variableId; }
      // The setter only acts on a real change. It resolves the variable, its override interface
      // and its index, then calls ColumnContentChanged, which applies the current override fields
      // to the new variable.
      set {
        if (_variableId != value) {
          _variableId = value;
          _variable = SpreadsheetData.GetVariable(_variableId);
          _variableWithOverride = _variable as IVariableWithOverride;

          // When no variable is found, _variableIndex keeps its previous value.
          if (_variable != null) {
            _variableIndex = SpreadsheetData.GetVariableIndex(_variableId);
          }

          ColumnContentChanged();
        }
      }
    }

    [Browsable(false)]
    public int VariableIndex {
      get { return _variableIndex; }
      set { _variableIndex = value; }
    }

    [Browsable(false)]
    public string ColumnCharacters {
      get { return _columnCharacters; }
      set { _columnCharacters = value; }
    }

    [Browsable(false)]
    public string OverriddenHeaderName {
      get { return _overriddenHeaderName; }
      set {
        // ReferenceEquals compares identity, so an equal string held in a different instance still
        // counts as a change and runs the notifications below.
        if (!ReferenceEquals(_overriddenHeaderName, value)) {
          _overriddenHeaderName = value;
          // overridden headername can be set to null. In that case, remove the override so
          // the variable can still decide its name
          MakeVariableOverride();
          // The override is rebuilt before the notifications, so listeners already see the new
          // name through the variable.
          SpreadsheetData.OnColumnVariableChanged(this);
          SpreadsheetData.OnSettingsChanged();
        }
      }
    }

    [Browsable(false)]
    public AlternativeUnit OverriddenUnits {
      get { return _overriddenUnits; }
      set {
        // Units change how values are shown, so beyond the name setter's steps, cached points are
        // reset and the column is redrawn.
        if (!ReferenceEquals(_overriddenUnits, value)) {
          _overriddenUnits = value;
          // Overriden units can be set to null
          // if no units are overridden, remove the override so that
          // the variable will again be called with a null VariableOverride objecs
          MakeVariableOverride();
          SpreadsheetData.OnColumnVariableChanged(this);
          SpreadsheetData.ResetCachedPoints();
          SpreadsheetData.InvalidateColumn(this);
          SpreadsheetData.OnSettingsChanged();
        }
      }
    }

    [Browsable(false)]
    public int OverriddenPrecision {
      get { return _overriddenPrecision; }
      set {
        // This setter accepts -1 through 15. Here -1 clears the override.
        CheckPrecision(value, DefaultPrecision, "OveriddenPrecision");

        if (_overriddenPrecision != value) {
          // A value equal to the variable's own precision is stored as -1, so no override is kept.
          // For example, with a variable precision of 4, setting 4 leaves IsPrecisionOverridden
          // false.
          if ((_variable != null) && (value == GetVariablePrecision())) {
            _overriddenPrecision = DefaultPrecision;
          }
          else
            _overriddenPrecision = value;

          // Cached points are reset before the override is rebuilt and the column invalidated, so
          // the redraw recomputes values with the new precision.
          SpreadsheetData.ResetCachedPoints();
          MakeVariableOverride();
          SpreadsheetData.InvalidateColumn(this);
          SpreadsheetData.OnSettingsChanged();
        }
      }
    }

    [Browsable(false)]
    public DoubleFormatter.DoubleFormat OverriddenFormat {
      get { return _overriddenFormat; }
      set {
        CheckNumberFormat(value);
        if (_overriddenFormat != value) {
          // As with precision, choosing the variable's own format stores Automatic instead of an
          // override.
          if ((_variable != null) && (value == GetVariableFormat())) {
            _overriddenFormat = DefaultFormat;
          }
          else
            _overriddenFormat = value;

          SpreadsheetData.ResetCachedPoints();
          MakeVariableOverride();
          SpreadsheetData.InvalidateColumn(this);
          SpreadsheetData.OnSettingsChanged();
        }
      }
    }

    [Browsable(false)]
    public bool IsNameOverridden {
      get { return _overriddenHeaderName != null; }
    }

    [Browsable(false)]
    public bool IsUnitsOverridden {
      get { return _overriddenUnits != null; }
    }

    [Browsable(false)]
    public bool IsFormatOverridden {
      get { return _overriddenFormat != DoubleFormatter.DoubleFormat.Automatic; }
    }

    [Browsable(false)]
    public bool IsPrecisionOverridden {
      get { return _overriddenPrecision >= 0; }
    }

    [Browsable(false)]
    public ResultsColumnFlags Flags { get; set; }

    [Browsable(false)]
    public RichTextRecordCollection CachedText {
      get { return _cachedText; }
    }

    [Browsable(false)]
    public bool CanEditPrecision {
      get {
        // The getter may call GetVariableFormat, so the effective format already includes the
        // variable's fallback.
        DoubleFormatter.DoubleFormatForDisplay format = SpreadsheetColumnFormat;

        if (!CanEditFormat) {
          return false;
        }

        // Precision is only editable for FourPlaces, FivePlaces, SixPlaces and Exponential.
        // SignificantDigits, TwoPlaces, ThreePlaces and the angle and time forms hide it.
        switch (format) {
          case DoubleFormatter.DoubleFormatForDisplay.FourPlaces:
          case DoubleFormatter.DoubleFormatForDisplay.FivePlaces:
          case DoubleFormatter.DoubleFormatForDisplay.SixPlaces:
          case DoubleFormatter.DoubleFormatForDisplay.Exponential:
            return true;
          default:
            return false;
        }
      }
    }

    [Browsable(false)]
    public bool CanEditFormat {
      // Format is editable only for a numeric column with a resolved variable. HasUnits uses the
      // same test.
      get { return SpreadsheetData.IsColumnNumeric(this) && _variable != null; }
    }

    [Browsable(false)]
    public bool HasUnits {
      get { return SpreadsheetData.IsColumnNumeric(this) && _variable != null; }
    }

    [Browsable(false)]
    public string TextHeaderName {
      get { return _variable.ToString(); }
    }

    [Browsable(false)]
    public string HeaderName {
      get {
        // With no name override, the name comes from the variable under the handler's preferences,
        // or is empty when there is no variable.
        if (IsNameOverridden == false) {
          if (_variable != null) {
            return _variable.GetCurrentName(VariablesHandler.VariablePreferences, null, null);
          }
          else
            return string.Empty;
        }
        else
          return _overriddenHeaderName;
      }
      set {
        CheckParameter.ForNullOrEmpty(value);

        if (_overriddenHeaderName != value) {
          // Typing the default name resource text becomes null, so the command removes the
          // override rather than storing that text.
          if (value == Resources.SpreadsheetColumn_DefaultName) {
            value = null;
          }

          // The field is not set here. The undoable command carries the old and new values, so the
          // change can be undone.
          AddSingleValueCommand(Resources.SpreadsheetColumnHeaderName_Undo, ColumnCommand.CommandId.Name,
                                _overriddenHeaderName, value);
        }

      }
    }

    [Browsable(false)]
    public string Units {
      get {
        if (IsUnitsOverridden == false) {
          if (_variable != null) {
            return _variable.GetCurrentUnits(VariablesHandler.VariablePreferences, null);
          }
          else
            return string.Empty;
        }
        else {
          return _overriddenUnits.Units;
        }
      }
      set {
        CheckParameter.ForNullOrEmpty(value);

      }
    }

    #endregion

    #region Attributes Providers

    [LocalizedCategory("SpreadsheetColumnContents_Category", CategoryOrder = 0)]
    [TypeConverter(typeof(EuphylliaLocalizedEnumConverter))]
    [DynamicAttributesProvider("FormatAttributesProvider")]
    [PropertyOrder(3)]
    [RefreshProperties(RefreshProperties.All)]
    public DoubleFormatter.DoubleFormatForDisplay SpreadsheetColumnFormat {
      get {
        // Automatic defers to the variable. Either way, the stored DoubleFormat is mapped to its
        // display form.
        if (_overriddenFormat == DoubleFormatter.DoubleFormat.Automatic) {
          return DoubleFormatter.FormatToDisplay(GetVariableFormat());
        }
        else
          return DoubleFormatter.FormatToDisplay(_overriddenFormat);
      }
      set {
        CheckNumberFormat(value);
        // The display value is mapped back to the stored enum before comparing, so choosing the
        // form already in effect adds no command.
        DoubleFormatter.DoubleFormat newFormat = DoubleFormatter.FormatFromDisplay(value);

        if (_overriddenFormat != newFormat) {
          AddSingleValueCommand(Resources.SpreadsheetColumnFormat_Undo, ColumnCommand.CommandId.Format,
                                _overriddenFormat, newFormat);
        }
      }
    }

    [LocalizedCategory("SpreadsheetColumnContents_Category", CategoryOrder = 0)]
    [DynamicAttributesProvider("PrecisionAttributesProvider")]
    [PropertyOrder(4)]
    [IntValueRange(0, 15)]
    public int SpreadsheetColumnPrecision {
      get {
        // A negative value means no override, so the variable's precision is reported instead.
        if (_overriddenPrecision < 0) {
          return GetVariablePrecision();
        }
        else
          return _overriddenPrecision;
      }
      set {
        // The minimum is 0 here, matching IntValueRange(0, 15). The -1 "clear" value can only come
        // through OverriddenPrecision or ResetToDefaults.
        CheckPrecision(value, 0, "Precision");

        // The comparison is against the raw field. With no override (-1), any valid value creates
        // a command, even one equal to the variable's precision.
        if (_overriddenPrecision != value) {
          AddSingleValueCommand(Resources.SpreadsheetColumnPrecision_Undo, ColumnCommand.CommandId.Precision,
                                _overriddenPrecision, value);
        }
      }
    }

    [Browsable(false)]
    public string ObjectName {
      // Builds the name shown in the property grid from a resource format and the column's
      // characters.
      get { return string.Format(CultureInfo.CurrentCulture, Resources.SpreadsheetColumn_PropertyGridName, _columnCharacters); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// All four resets go into one SpreadsheetCommand, so a single undo restores every override.
    /// Each command runs from the current field to its "not set" value.
    /// </summary>
    public override void ResetToDefaults() {
      SpreadsheetCommand commands = new SpreadsheetCommand(UltraGrid, SpreadsheetData,
                                                             Resources.SpreadsheetColumn_ResetToDefaults_Undo);

      commands.IndividualCommandList.Add(new ColumnCommand(ColumnIndex, _overriddenPrecision, DefaultPrecision,
                                                            ColumnCommand.CommandId.Precision));
      commands.IndividualCommandList.Add(new ColumnCommand(ColumnIndex, _overriddenFormat, DefaultFormat,
                                                            ColumnCommand.CommandId.Format));
      commands.IndividualCommandList.Add(new ColumnCommand(ColumnIndex, _overriddenHeaderName, null,
                                                            ColumnCommand.CommandId.Name));
      commands.IndividualCommandList.Add(new ColumnCommand(ColumnIndex, _overriddenUnits, null,
                                                            ColumnCommand.CommandId.Units));

      UndoHelper.Do(commands);
    }

    /// <summary>
    /// Fields are assigned before VariableId so the override built by the VariableId setter already
    /// sees the new settings. If the id is unchanged, the column's content is refreshed here.
    /// </summary>
    public void ChangeVariable(ColumnDataPersist newSettings) {
      _overriddenHeaderName = newSettings.OverriddenHeaderName;
      _overriddenUnits = newSettings.OverriddenUnits;
      _overriddenFormat = newSettings.OverriddenFormat;
      _overriddenPrecision = newSettings.OverriddenPrecision;

      if (_variableId == newSettings.Variable)
        ColumnContentChanged();
      VariableId = newSettings.Variable;
    }

    public void ClearCachedText() {
      _cachedText = null;
    }

    /// <summary>
    /// Store the rich text records given to the column so they don't have to be processed each time the points get re-blocked 
    /// or the variables in the result refreshed
    /// </summary>
    /// <param name="richTextRecords">The rich text records to cache.</param>
    public void SetCachedText(RichTextRecordCollection richTextRecords) {
      // Stores the given collection as is. A null here simply means no cached header text.
      _cachedText = richTextRecords;
    }

    /// <summary>
    /// This order runs on every content change. The override is rebuilt first, then cached points
    /// are reset so that the notify, autosize and invalidate steps all use fresh values.
    /// </summary>
    public void ColumnContentChanged() {

      // Notify the column of any changes in name/unit/format which change the units/format

      MakeVariableOverride();

      SpreadsheetData.ResetCachedPoints();

      SpreadsheetData.OnColumnVariableChanged(this);
      SpreadsheetData.AutoSizeColumn(this);
      SpreadsheetData.InvalidateColumn(this);
      SpreadsheetData.OnSettingsChanged();
    }

    /// <summary>
    /// Shows the property only when the column is numeric and has a variable, the same condition as
    /// HasUnits.
    /// </summary>
    public void VariableAttributesProvider(CalroVex.Utils.PropertyHandling.PropertyDescriptionAttributes attributes) {
      CheckParameter.ForNull(attributes);
      attributes.IsBrowsable = HasUnits;
    }

    /// <summary>
    /// Named in the DynamicAttributesProvider attribute on SpreadsheetColumnPrecision. It hides
    /// precision for formats that don't use it.
    /// </summary>
    public void PrecisionAttributesProvider(CalroVex.Utils.PropertyHandling.PropertyDescriptionAttributes attributes) {
      CheckParameter.ForNull(attributes);
      attributes.IsBrowsable = CanEditPrecision;
    }

    /// <summary>
    /// Named in the DynamicAttributesProvider attribute on SpreadsheetColumnFormat.
    /// </summary>
    public void FormatAttributesProvider(CalroVex.Utils.PropertyHandling.PropertyDescriptionAttributes attributes) {
      CheckParameter.ForNull(attributes);
      attributes.IsBrowsable = CanEditFormat;
    }

    /// <summary>
    /// Builds a new local override only when at least one setting is overridden. Otherwise it
    /// leaves the variable's existing override in place, unlike the private overload, which clears
    /// it. The result is the same object cast to IVariableDisplay, or null if it lacks that
    /// interface.
    /// </summary>
    public static IVariableDisplay MakeVariableOverride(ColumnDataPersist persist, IVariablesHandler variablesHandler,
                                                        IVariableWithOverride variableWithOverride) {
      // Create a new override if the column has settings overriden
      if (persist.IsNameOverridden || persist.IsUnitsOverridden || persist.IsFormatOverridden ||
          persist.IsPrecisionOverridden) {
        // Only the settings flagged as overridden are added, so the variable keeps its own values
        // for the others.
        VariableOverride o = new VariableOverride();

        if (persist.IsNameOverridden) {
          o.AddSetting(OverrideSetting.Name, persist.OverriddenHeaderName);
        }

        // the angle unit overrides here are not correct, but the variable must not think that there are
        // overriden units, otherwise it cannot be put into a column

        if (persist.IsUnitsOverridden) {
          // The units text and the preference index are each stored with a fresh
          // VariablePreferences instance.
          o.AddSetting(OverrideSetting.Unit, new VariablePreferences(), persist.OverriddenUnits.Units);
          o.AddSetting(OverrideSetting.UnitsIndex, new VariablePreferences(), persist.OverriddenUnits.Preference);

          for (int i = 0; i < persist.OverriddenUnits.MultiplierTypes.Length; i++) {
            // Each multiplier type goes into consecutive settings starting at UnitsMultiplier, so their
            // order in the array matters.
            o.AddSetting(OverrideSetting.UnitsMultiplier + i, (int)persist.OverriddenUnits.MultiplierTypes[i]);
          }
        }

        if (persist.IsFormatOverridden) {
          // The format enum is stored as its integer value.
          o.AddSetting(OverrideSetting.OutputStyle, new VariablePreferences(), Convert.ToInt32(persist.OverriddenFormat));
        }

        if (persist.IsPrecisionOverridden) {
          o.AddSetting(OverrideSetting.Precision, new VariablePreferences(), persist.OverriddenPrecision);
        }

        // Replaces any local override the variable already had.
        variableWithOverride.SetOverride(VariableOverrideType.Local, o);
      }

      return variableWithOverride as IVariableDisplay;
    }

    #endregion

    #region Private  Methods

    /// <summary>
    /// Copies the current override fields into a ColumnDataPersist and reuses the static builder.
    /// When nothing is overridden it sets a null local override, so the variable returns to its own
    /// settings.
    /// </summary>
    private void MakeVariableOverride() {
      if (_variableWithOverride != null) {
        if (IsNameOverridden || IsUnitsOverridden || IsFormatOverridden || IsPrecisionOverridden) {
          ColumnDataPersist persist = new ColumnDataPersist {
            OverriddenFormat = this.OverriddenFormat,
            OverriddenPrecision = this.OverriddenPrecision,
            OverriddenHeaderName = this.OverriddenHeaderName,
            OverriddenUnits = this.OverriddenUnits
          };

          MakeVariableOverride(persist, VariablesHandler, _variableWithOverride);
        }
        else {
          _variableWithOverride.SetOverride(VariableOverrideType.Local, null);
        }
      }
    }

    /// <summary>
    /// Validates stored formats. Any value not listed throws PropertyValueOutOfRangeException
    /// before any field changes.
    /// </summary>
    private void CheckNumberFormat(DoubleFormatter.DoubleFormat value) {
      switch (value) {
        case DoubleFormatter.DoubleFormat.Automatic:
        case DoubleFormatter.DoubleFormat.SignificantDigits:
        // The fixed-place forms and Integer all share TwoPlaces' value (Decimal).
        case DoubleFormatter.DoubleFormat.TwoPlaces:
        case DoubleFormatter.DoubleFormat.Exponential:
        case DoubleFormatter.DoubleFormat.DegreesMinutesSeconds:
        case DoubleFormatter.DoubleFormat.Degrees:
        case DoubleFormatter.DoubleFormat.Radians:
        case DoubleFormatter.DoubleFormat.Time:
          break;
        default:
          throw new PropertyValueOutOfRangeException("OveriddenFormat", value, Resources.SpreadsheetColumn_Format_InvalidValue, Resources.SpreadsheetColumn_Title);
      }
    }

    /// <summary>
    /// The display enum lists each fixed-place form separately, so this check names more cases than
    /// the stored-format check above.
    /// </summary>
    private void CheckNumberFormat(DoubleFormatter.DoubleFormatForDisplay value) {
      switch (value) {
        case DoubleFormatter.DoubleFormatForDisplay.SignificantDigits:
        case DoubleFormatter.DoubleFormatForDisplay.TwoPlaces:
        case DoubleFormatter.DoubleFormatForDisplay.FourPlaces:
        case DoubleFormatter.DoubleFormatForDisplay.SixPlaces:
        case DoubleFormatter.DoubleFormatForDisplay.Exponential:
        case DoubleFormatter.DoubleFormatForDisplay.ThreePlaces:
        case DoubleFormatter.DoubleFormatForDisplay.FivePlaces:
        case DoubleFormatter.DoubleFormatForDisplay.DegreesMinutesSeconds:
        case DoubleFormatter.DoubleFormatForDisplay.Degrees:
        case DoubleFormatter.DoubleFormatForDisplay.Radians:
        case DoubleFormatter.DoubleFormatForDisplay.Time:
          break;
        default:
          throw new PropertyValueOutOfRangeException("OveriddenFormat", value, Resources.SpreadsheetColumn_Format_InvalidValue, Resources.SpreadsheetColumn_Title);
      }
    }

    /// <summary>
    /// The upper bound is fixed at 15, and only the minimum varies: -1 for OverriddenPrecision and
    /// 0 for the grid property.
    /// </summary>
    private void CheckPrecision(int value, int minValue, string name) {
      if ((value < minValue) || (value > 15)) {
        string errorMessage = string.Format(CultureInfo.CurrentCulture, Resources.SpreadsheetColumn_Precision_OutOfRange, minValue, 15);
        throw new PropertyValueOutOfRangeException(name, value, errorMessage, Resources.SpreadsheetColumn_Title);
      }
    }

    /// <summary>
    /// Returns 0 when there is no variable or when it does not implement IVariableSettings.
    /// </summary>
    private int GetVariablePrecision() {
      if (_variable != null) {
        IVariableSettings settings = _variable as IVariableSettings;

        CheckParameter.ForAsFailure(settings);
        if (settings != null) {
          return settings.GetPrecision(SpreadsheetData.VariablesHandler.VariablePreferences, null);
        }
      }

      return 0;
    }

    /// <summary>
    /// Falls back to SignificantDigits, so a column without a variable and without a format
    /// override shows SignificantDigits.
    /// </summary>
    private DoubleFormatter.DoubleFormat GetVariableFormat() {
      if (_variable != null) {
        IVariableSettings settings = _variable as IVariableSettings;

        CheckParameter.ForAsFailure(settings);
        if (settings != null) {
          return settings.GetOutputStyle(SpreadsheetData.VariablesHandler.VariablePreferences, null);
        }
      }

      return DoubleFormatter.DoubleFormat.SignificantDigits;
    }

    /// <summary>
    /// Wraps one ColumnCommand in a SpreadsheetCommand and runs it through UndoHelper. The column
    /// index is read at call time.
    /// </summary>
    private void AddSingleValueCommand(string undoText, ColumnCommand.CommandId commandId, object oldValue,
                                       object newValue) {
      SpreadsheetCommand commands = new SpreadsheetCommand(UltraGrid, SpreadsheetData, undoText);

      commands.IndividualCommandList.Add(new ColumnCommand(SpreadsheetData.GetColumnIndex(this), oldValue, newValue,
                                                            commandId));

      UndoHelper.Do(commands);
    }

    #endregion

    #region Events

    public event EventHandler VariableChanged;
    public event EventHandler UnitsChanged;

    /// <summary>
    /// The handler is copied to a local variable first, so an unsubscribe between the null check
    /// and the call cannot leave a null delegate to invoke.
    /// </summary>
    private void OnVariableChanged() {
      EventHandler handler = VariableChanged;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Same pattern as OnVariableChanged, for the UnitsChanged event.
    /// </summary>
    private void OnUnitsChanged() {
      EventHandler handler = UnitsChanged;
      if (handler != null) {
        handler(this, EventArgs.Empty);
      }
    }

    #endregion

  }
}
