/*
 * Exposes a spreadsheet grid's look (selection, cell, alternating-row and header colours and
 * fonts, blank space display and the modified-flash colour) as editable properties, and stores the
 * same values in a binary stream. When a grid is attached, getters read the live value back from
 * the grid or tab into a private field, and most setters record the change as a SpreadsheetCommand
 * wrapping one GridCommand with old and new values, handed to UndoHelper.Do. Without a grid only
 * the field changes. Every setter that sees a real change ends with OnSettingsChanged. CopyToGrid
 * pushes all fields onto a grid and tab in one pass, and SetToDefaults, Set and Clone manage the
 * field set. FastWriteContent and FastReadContent must walk the fields in the same order, because
 * reading consumes them positionally.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Immutable2;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Trios.DocTabs;
using Trios.Properties;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace Trios.Spreadsheet.Properties
{
    /// <summary>
    /// The type converter attribute governs how a property grid presents the whole object.
    /// LocalizedCategory and PropertyOrder on each property group and order them. The implemented
    /// interfaces tie the object to property editing and to the versioned stream format at the end
    /// of the class.
    /// </summary>
    [TypeConverter(typeof(Trios.PropertyConverters.EuphylliaPropertiesTypeConverter))]
    public class SpreadsheetGridWrap : SpreadsheetPropertyBaseWithTab, IPropertiesEdit, IVersionable, IWritable, ILegacyFormatReadable
    {
        #region Constructors
        /// <summary>
        /// Attaches the settings to a live grid, tab and spreadsheet data without calling
        /// SetToDefaults, so the fields keep their initial values here. With a grid attached, most
        /// getters and Reload then fill them from the grid or tab, and setters record undoable
        /// commands against it.
        /// </summary>
        public SpreadsheetGridWrap(IUndoableHelper undoHelperIn, UltraGrid ultraGridIn, SpreadTab tabIn, TASpreadsheetTextData spreadsheetData)
            : base(undoHelperIn, ultraGridIn, spreadsheetData, tabIn)
        { }

        /// <summary>
        /// Builds a settings object through SetToDefaults with nothing passed for grid, tab or undo
        /// helper. Clone uses it as the target of Set, which then overwrites every field.
        /// </summary>
        public SpreadsheetGridWrap()
        {
            SetToDefaults();
        }
        #endregion Constructors

        #region Public Properties

        #region Selection
        /// <summary>
        /// Color of text in selected cells
        /// </summary>
        [LocalizedCategory("SpreadsheetSelection_Category", CategoryOrder = 0)]
        [PropertyOrder(1)]
        public TAColorProperty SpreadsheetSelectionTextColor
        {
            set
            {
                // Only the Color values are compared, so assigning an equal colour records no
                // command and raises no settings change. Every colour setter in this class opens
                // with the same guard.
                if (_selectionTextColor.Color != value.Color)
                {
                    _selectionTextColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetSelectionTextColor_Undo);
                        // The old value is read from SelectedCellAppearance.ForeColor while
                        // building the command, before the grid is changed below. Doing the
                        // assignment first would make the old and new colours in the command
                        // equal.
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            new TAColorProperty(UltraGrid.DisplayLayout.Override.SelectedCellAppearance.ForeColor),
                            value,
                            GridCommand.CommandId.SelectionTextColor));
                        UltraGrid.DisplayLayout.Override.SelectedCellAppearance.ForeColor = value.Color;
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                // With a grid attached the grid's current value wins and is copied into the field,
                // so the field mirrors the grid for Set, Clone and serialization. Without a grid
                // the field is returned as last set.
                if (UltraGrid != null)
                {
                    Color color = UltraGrid.DisplayLayout.Override.SelectedCellAppearance.ForeColor;
                    // An empty ForeColor is reported as SystemColors.HighlightText, so the
                    // property never shows Color.Empty while a grid is attached.
                    if (color.IsEmpty)
                    {
                        color = SystemColors.HighlightText;
                    }
                    _selectionTextColor = new TAColor(color);
                }
                // ColorToNamedColor swaps in an equal named Color so the property grid can match
                // the value to an entry in its colour list.
                return (new TAColorProperty(ColorToNamedColor(_selectionTextColor.Color)));
            }
        }

        /// <summary>
        /// Color of selected cells
        /// </summary>
        [LocalizedCategory("SpreadsheetSelection_Category", CategoryOrder = 0)]
        [PropertyOrder(2)]
        public TAColorProperty SpreadsheetSelectionBackgroundColor
        {
            set
            {
                if (_selectionBackgroundColor.Color != value.Color)
                {
                    _selectionBackgroundColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        // As in the text colour setter, the old value is the grid's
                        // SelectedCellAppearance value, here BackColor, captured when the command
                        // is built.
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetSelectionBackgroundColor_Undo);
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            new TAColorProperty(UltraGrid.DisplayLayout.Override.SelectedCellAppearance.BackColor),
                            value,
                            GridCommand.CommandId.SelectionBackgroundColor));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                if (UltraGrid != null)
                {
                    Color color = UltraGrid.DisplayLayout.Override.SelectedCellAppearance.BackColor;
                    // Empty is reported as SystemColors.Highlight, the background counterpart of
                    // HighlightText in the text colour getter.
                    if (color.IsEmpty)
                    {
                        color = SystemColors.Highlight;
                    }
                    _selectionBackgroundColor = new TAColor(color);
                }
                return (new TAColorProperty(ColorToNamedColor(_selectionBackgroundColor.Color)));
            }
        }
        #endregion

        #region Default
        /// <summary>
        /// Color of non-selected, non-alternating cells
        /// </summary>
        [LocalizedCategory("SpreadsheetDefault_Category", CategoryOrder = 0)]
        [PropertyOrder(3)]
        public TAColorProperty SpreadsheetCellBackgroundColor
        {
            set
            {
                if (_cellBackgroundColor.Color != value.Color)
                {
                    _cellBackgroundColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetCellBackgroundColor_Undo);
                        // For the two cell colours, the previous value comes from the tab's
                        // CellBackgroundColor and CellTextColor rather than from grid appearance
                        // objects. The matching getters read the same tab properties.
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            Tab.CellBackgroundColor,
                            value,
                            GridCommand.CommandId.CellBackgroundColor));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                // Tab is dereferenced whenever UltraGrid is set, so an instance with a grid also
                // needs a tab for this getter.
                if (UltraGrid != null)
                {
                    _cellBackgroundColor = new TAColor(Tab.CellBackgroundColor);
                }
                return (new TAColorProperty(ColorToNamedColor(_cellBackgroundColor.Color)));
            }
        }

        /// <summary>
        /// Foreground color of non-selected cells
        /// </summary>
        [LocalizedCategory("SpreadsheetDefault_Category", CategoryOrder = 0)]
        [PropertyOrder(2)]
        public TAColorProperty SpreadsheetCellTextColor
        {
            set
            {
                if (_cellTextColor.Color != value.Color)
                {
                    _cellTextColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetCellTextColor_Undo);
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            new TAColorProperty(Tab.CellTextColor),
                            value,
                            GridCommand.CommandId.CellForegroundColor));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                if (UltraGrid != null)
                {
                    _cellTextColor = new TAColor(Tab.CellTextColor);
                }
                return (new TAColorProperty(ColorToNamedColor(_cellTextColor.Color)));
            }
        }

        /// <summary>
        /// Font used for non-selected cells
        /// </summary>
        [LocalizedCategory("SpreadsheetDefault_Category", CategoryOrder = 0)]
        [PropertyOrder(1)]
        public FontProperty SpreadsheetCellFont
        {
            set 
            {
                // The value goes through CheckParameter.ForNull before it is compared or its
                // GetFont is called.
                CheckParameter.ForNull(value, null);
                if (_cellFont != value)
                {
                    _cellFont = value;
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetCellFont_Undo);
                        // previousFontData is a new FontData passed, together with the grid's
                        // current CellAppearance font data, to UndoAttribute.SetFontData. The
                        // command is therefore given its own object rather than the grid's
                        // FontData instance.
                        FontData oldValue = UltraGrid.DisplayLayout.Override.CellAppearance.FontData;
                        FontData previousFontData = new FontData();
                        UndoAttribute.SetFontData(previousFontData, oldValue);
                        FontData newFontData = new FontData();
                        // GetFont returns a Font that is disposed as soon as FontToFontData has
                        // converted it, so only newFontData outlives this block.
                        using (Font font = value.GetFont())
                        {
                            FontToFontData(font, ref newFontData);
                        }
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            previousFontData,
                            newFontData,
                            GridCommand.CommandId.CellFont));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                if (UltraGrid != null)
                {
                    FontData fontData = Tab.CellFont;
                    // Tab.CellFont can be null; then the cached _cellFont is returned unchanged.
                    if (fontData != null)
                    {
                        _cellFont = FontDataToFontProperty(fontData);
                    }
                }

                return _cellFont;
            }
        }
        #endregion

        #region Miscellaneous

        /// <summary>
        /// When true columns and rows beyond the current data are drawn with the active cell appearance.
        /// </summary>
        [LocalizedCategory("SpreadsheetMiscellaneous_Category", CategoryOrder = 5)]
        [PropertyOrder(0)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public Boolean SpreadsheetShowBlankRowsAndColumns
        {
            set
            {
                // The old value comes from the grid's EmptyRowSettings.ShowEmptyRows. CopyToGrid
                // applies the flag both there and, inverted, to tab.BlankColumns.
                if (_showBlankRowsAndColumns != value)
                {
                    _showBlankRowsAndColumns = value;
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetDefaultShowBlankRowsAndColumns_Undo);
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            UltraGrid.DisplayLayout.EmptyRowSettings.ShowEmptyRows,
                            value,
                            GridCommand.CommandId.ShowBlankSpace));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                // Unlike the colour getters this one never consults the grid. The field is the
                // only source, kept by the setter, Set, SetToDefaults and FastReadContent.
                return _showBlankRowsAndColumns;
            }
        }

        /// <summary>
        /// Color of flash effect on cell
        /// </summary>
        [LocalizedCategory("SpreadsheetMiscellaneous_Category", CategoryOrder = 5)]
        [PropertyOrder(1)]
        public TAColorProperty SpreadsheetModifiedFlashColor
        {
            set
            {
                if (_modifiedFlashColor.Color != value.Color)
                {
                    _modifiedFlashColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetModifiedFlashColor_Undo);
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            new TAColorProperty(Tab.ModifiedFlashColor),
                            value,
                            GridCommand.CommandId.ModifiedFlashColor));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                // The flash colour lives on the tab, not in the grid layout, so both the undo old
                // value and this getter use Tab.ModifiedFlashColor.
                if (UltraGrid != null)
                {
                    _modifiedFlashColor = new TAColor(Tab.ModifiedFlashColor);
                }

                return (new TAColorProperty(_modifiedFlashColor.Color));
            }
        }
        #endregion

        #region Alternating
        /// <summary>
        /// Color of alternating row cells
        /// </summary>
        [LocalizedCategory("SpreadsheetAlternating_Category", CategoryOrder = 1)]
        [PropertyOrder(1)]
        [DynamicAttributesProvider("AlternateColorAttributesProvider")]
        [RefreshProperties(RefreshProperties.All)]
        public TAColorProperty SpreadsheetAlternateColor
        {
            set
            {
                if (_alternateColor.Color != value.Color)
                {
                    // oldColor is taken before the field is replaced because here the undo old
                    // value comes from this field, not from the grid.
                    Color oldColor = _alternateColor.Color;
                    _alternateColor = new TAColor(value.Color);
                    
                    // While alternating colours are off no command is made and the colour is only
                    // stored. SpreadsheetUseAlternatingRowColors applies it when the feature is
                    // turned back on.
                    if (_useAlternatingColors)
                    {
                        AddAlternateColorUndo(Resources.SpreadsheetAlternateColor_Undo,
                            GridCommand.CommandId.AlternateColor, new TAColorProperty(oldColor), value);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                // Returns the stored colour even while alternating is off;
                // AlternateColorAttributesProvider makes the property read-only in that state.
                return (new TAColorProperty(_alternateColor));
            }
        }

        /// <summary>
        /// Indicates whether or not to draw odd rows with the alternate color
        /// </summary>
        [LocalizedCategory("SpreadsheetAlternating_Category", CategoryOrder = 1)]
        [PropertyOrder(0)]
        [RefreshProperties(RefreshProperties.All)]
        [TypeConverter(typeof(YesNoBooleanConverter))]
        public Boolean SpreadsheetUseAlternatingRowColors
        {
            set
            {
                if (_useAlternatingColors != value)
                {
                    _useAlternatingColors = value;
                    // Like the other setters, this one reads UltraGrid only when it is set. With
                    // no grid attached, the previous colour is taken as empty and no undo is added.
                    Color prevColor = (UltraGrid != null)
                        ? UltraGrid.DisplayLayout.Override.RowAlternateAppearance.BackColor
                        : Color.Empty;
                    // Worked cases: turning on while _alternateColor holds LightBlue sends
                    // LightBlue. If that field is empty, the colour saved in _lastAlternateColor
                    // at the last turn-off is used, and if that is empty too,
                    // SystemColors.ControlLight. Turning off sends Color.Empty, which Reload reads
                    // back as alternating off.
                    Color newColor = Color.Empty;
                    if (_useAlternatingColors)
                    {
                        newColor = _alternateColor.Color;
                        if (newColor == Color.Empty)
                        {
                            newColor = _lastAlternateColor;
                            if (newColor == Color.Empty)
                            {
                                newColor = SystemColors.ControlLight;
                            }
                        }
                    }
                    else
                    {
                        // Remembers the colour in use so a later turn-on can restore it;
                        // _alternateColor itself is not changed by this setter.
                        _lastAlternateColor = _alternateColor.Color;
                    }
                    // The toggle records a command in both directions, using the grid's
                    // RowAlternateAppearance.BackColor as the before value.
                    AddAlternateColorUndo(Resources.SpreadsheetUseAlternatingRowColors_Undo,
                        GridCommand.CommandId.AlternatingRow, new TAColorProperty(prevColor), new TAColorProperty(newColor));
                    OnSettingsChanged();
                }
            }
            get
            {
                return (_useAlternatingColors);
            }
        }
        #endregion

        #region Header
        [LocalizedCategory("SpreadsheetHeader_Category", CategoryOrder = 4)]
        [PropertyOrder(1)]
        public FontProperty SpreadsheetHeaderFont
        {
            set
            {
                CheckParameter.ForNull(value, null);
                if (_headerFont != value)
                {
                    _headerFont = value;
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetHeaderFont_Undo);
                        FontData oldValue = UltraGrid.DisplayLayout.Override.HeaderAppearance.FontData;
                        FontData previousFontData = new FontData();
                        UndoAttribute.SetFontData(previousFontData, oldValue);
                        FontData newFontData = new FontData();
                        using (Font font = value.GetFont())
                        {
                            FontToFontData(font, ref newFontData);
                        }
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            previousFontData,
                            newFontData,
                            GridCommand.CommandId.HeaderFont));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                if (UltraGrid != null)
                {
                    // AnyColumns requires at least two columns in the first band, so Columns[1]
                    // below exists. With fewer columns, the override-level HeaderAppearance is
                    // used instead.
                    if (AnyColumns)
                    {
                        var ad = new AppearanceData();
                        // ResolveAppearance merges the header's appearance chain for just the
                        // requested font flags. This gives the font actually in effect, not only
                        // what is set at one level.
                        UltraGrid.DisplayLayout.Bands[0].Columns[1].Header.ResolveAppearance(ref ad,
                            AppearancePropFlags.FontName
                          | AppearancePropFlags.FontSize
                          | AppearancePropFlags.FontBold
                          | AppearancePropFlags.FontItalic
                          | AppearancePropFlags.FontStrikeout
                          | AppearancePropFlags.FontUnderline);
                        _headerFont = FontDataToFontProperty(ad.FontData);
                    }
                    else
                    {
                        // Without columns, the override font is taken only if HasFontData;
                        // otherwise the cached _headerFont is kept.
                        if (UltraGrid.DisplayLayout.Override.HeaderAppearance.HasFontData)
                        {
                            _headerFont = FontDataToFontProperty(UltraGrid.DisplayLayout.Override.HeaderAppearance.FontData);
                        }
                    }
                }
                return _headerFont;
            }
        }
        [LocalizedCategory("SpreadsheetHeader_Category", CategoryOrder = 4)]
        [PropertyOrder(2)]
        public TAColorProperty SpreadsheetHeaderTextColor
        {
            set
            {
                if (_headerTextColor.Color != value.Color)
                {
                    _headerTextColor = new TAColor(value.Color);
                    if (UltraGrid != null)
                    {
                        var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, Resources.SpreadsheetHeaderTextColor_Undo);
                        command.IndividualCommandList.Add(
                            new GridCommand(
                            Tab,
                            new TAColorProperty(UltraGrid.DisplayLayout.Override.HeaderAppearance.ForeColor),
                            value,
                            GridCommand.CommandId.HeaderForegroundColor));
                        UndoHelper.Do(command);
                    }
                    OnSettingsChanged();
                }
            }
            get
            {
                if (UltraGrid != null)
                {
                    Color color;
                    // Resolved the same way as the header font: from Columns[1] when the first
                    // band has at least two columns, else from the override HeaderAppearance.
                    if (AnyColumns)
                    {
                        var ad = new AppearanceData();
                        UltraGrid.DisplayLayout.Bands[0].Columns[1].Header.ResolveAppearance(
                            ref ad, AppearancePropFlags.ForeColor);
                        color = ad.ForeColor;
                    }
                    else
                    {
                        color = UltraGrid.DisplayLayout.Override.HeaderAppearance.ForeColor;
                    }
                    // An unresolved colour is reported as SystemColors.WindowText.
                    if (color.IsEmpty)
                    {
                        color = SystemColors.WindowText;
                    }
                    _headerTextColor = new TAColor(color);
                }
                return (new TAColorProperty(ColorToNamedColor(_headerTextColor.Color)));
            }
        }
        #endregion

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Resyncs only the alternating-row state from the grid. A non-empty
        /// RowAlternateAppearance.BackColor becomes _alternateColor and switches
        /// _useAlternatingColors on. An empty one stores Color.Empty and switches it off.
        /// _lastAlternateColor is left alone, so a later turn-on can still fall back to it.
        /// </summary>
        internal override void Reload()
        {
            if (UltraGrid != null)
            {
                _alternateColor = new TAColor(UltraGrid.DisplayLayout.Override.RowAlternateAppearance.BackColor);
                _useAlternatingColors = (_alternateColor.Color != Color.Empty);
            }
        }

        /// <summary>
        /// Makes a deep copy of this object
        /// </summary>
        public SpreadsheetGridWrap Clone()
        {
            // Built with the parameterless constructor, so no grid, tab or undo helper is passed
            // to the copy; Set then gives it this object's field values.
            SpreadsheetGridWrap newWrap = new SpreadsheetGridWrap();
            newWrap.Set(this);
            return (newWrap);
        }

        /// <summary>
        /// Copies the supplied settings to this object
        /// </summary>
        public void Set(SpreadsheetGridWrap gridSettings)
        {
            CheckParameter.ForNull(gridSettings, null);
            // Assigns all twelve instance fields one by one, including _lastAlternateColor. No
            // grid change, undo command or settings notification happens here.
            _alternateColor = gridSettings._alternateColor;
            _lastAlternateColor = gridSettings._lastAlternateColor;
            _useAlternatingColors = gridSettings._useAlternatingColors;
            _selectionTextColor = gridSettings._selectionTextColor;
            _selectionBackgroundColor = gridSettings._selectionBackgroundColor;
            _cellBackgroundColor = gridSettings._cellBackgroundColor;
            _cellTextColor = gridSettings._cellTextColor;
            _showBlankRowsAndColumns = gridSettings._showBlankRowsAndColumns;
            _modifiedFlashColor = gridSettings._modifiedFlashColor;
            _cellFont = gridSettings._cellFont;
            _headerFont = gridSettings._headerFont;
            _headerTextColor = gridSettings._headerTextColor;
        }

        /// <summary>
        /// Applies the settings in this class to the supplied grid and tab
        /// </summary>
        public void CopyToGrid(UltraGrid grid, SpreadTab tab)
        {
            CheckParameter.ForNull(grid, null);
            CheckParameter.ForNull(tab, null);
            // The whole copy is skipped when _cellFont is null.
            if (_cellFont != null)
            {
                // Draw blank spaces odd rows.
                    grid.DisplayLayout.Override.RowAlternateAppearance.BackColor = _alternateColor.Color;

                // Blank cells on a non-active row are drawn unselected
                // with row appearance.  Make the blanks and non-active rows
                // the same.
                    grid.DisplayLayout.Override.RowAppearance.BackColor = _cellBackgroundColor.Color;
                    // The cell font goes into RowAppearance, the same appearance object that
                    // receives the cell background and text colours. The selection colours go to
                    // SelectedCellAppearance.
                    UndoAttribute.SetFontData(grid.DisplayLayout.Override.RowAppearance.FontData,
                        _cellFont);
                    grid.DisplayLayout.Override.RowAppearance.ForeColor = _cellTextColor.Color;
                    grid.DisplayLayout.Override.SelectedCellAppearance.BackColor
                        = _selectionBackgroundColor.Color;
                    grid.DisplayLayout.Override.SelectedCellAppearance.ForeColor =
                        _selectionTextColor.Color;
                    grid.DisplayLayout.EmptyRowSettings.ShowEmptyRows = _showBlankRowsAndColumns;
                    // BlankColumns receives the inverse of the show flag: with
                    // _showBlankRowsAndColumns false it is called with true.
                    tab.BlankColumns(_showBlankRowsAndColumns == false);
                    tab.ModifiedFlashColor = _modifiedFlashColor.Color;
                    UndoAttribute.SetFontData(grid.DisplayLayout.Override.HeaderAppearance.FontData,
                        _headerFont);
                    grid.DisplayLayout.Override.HeaderAppearance.ForeColor = _headerTextColor.Color;
                    // Headers are regenerated and the tab notified only after every appearance
                    // value, including header font and colour, has been set.
                    tab.RegenerateColumnHeaders(TASpreadsheetTextData.DoResetCache.No);
                    tab.OnGridSettingsChanged();
                }
            }
   
        #endregion Public Methods
        
        #region Private Member Variables

        private TAColor _alternateColor;
        /// <summary>
        /// Derived from the system highlight colour with a lighten amount of (1 - brightness) * 4 /
        /// 5. A highlight whose GetBrightness is 0.4 gives 0.6 * 4 / 5 = 0.48, and darker
        /// highlights give more, up to 0.8 at brightness 0. It is recomputed on every read, so it
        /// follows the current system colours.
        /// </summary>
        public static Color DefaultAlternateColor
        {
            get
            {
                Color highlightColor = SystemColors.Highlight;
                return TAColor.LightenColor(highlightColor, (1 - highlightColor.GetBrightness()) * 4 / 5, 255);
            }
        }
        /// <summary>
        /// Holds the alternate colour in use when alternating was last switched off. It starts as
        /// Color.Empty, so a first turn-on with no alternate colour falls through to ControlLight.
        /// </summary>
        private Color _lastAlternateColor = Color.Empty;
        private bool _useAlternatingColors;
        private TAColor _selectionTextColor;
        private TAColor _selectionBackgroundColor;
        private TAColor _cellBackgroundColor;
        private TAColor _cellTextColor;
        private bool _showBlankRowsAndColumns;
        /// <summary>
        /// Default for _showBlankRowsAndColumns, applied by SetToDefaults.
        /// </summary>
        public const bool DefaultShowBlankRowsAndColumns = false;
        private TAColor _modifiedFlashColor;

        private FontProperty _cellFont;
        private FontProperty _headerFont;
        private TAColor _headerTextColor;
        #endregion
        
        #region Private Properties

        /// <summary>
        /// UltraGrid is dereferenced without a null check, so callers test UltraGrid first, as both
        /// header getters do.
        /// </summary>
        private bool AnyColumns
        {
            get
            {
                return (UltraGrid.DisplayLayout.Bands.Count > 0
                    && UltraGrid.DisplayLayout.Bands[0].Columns.Count > 1);
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Forwards to the tab only when one is set, so an instance without a tab can still be
        /// edited.
        /// </summary>
        private void OnSettingsChanged()
        {
            if (Tab != null)
            {
                Tab.OnSettingsChanged();
            }
        }

        /// <summary>
        /// Changes arbitrary color to one of the named colors.  If you don't do this the colors
        /// are distinct and property grid can't figure out what color to highlight.
        /// </summary>
        private Color ColorToNamedColor(Color color)
        {
            // Scans every cached named colour for one with equal A, R, G and B, and the first
            // match in Hashtable enumeration order wins. Color.FromArgb(255, 0, 0, 255) comes back
            // as Color.Blue, while a value equal to both Aqua and Cyan may come back as either. A
            // colour with no match is returned unchanged.
            IDictionaryEnumerator e = CachedColors.GetEnumerator();
            while (e.MoveNext())
            {
                Color col2 = (Color)e.Value;
                if ((col2.R == color.R) && (col2.B == color.B) &&
                    (col2.G == color.G) && (col2.A == color.A))
                {
                    color = col2;
                    break;
                }
            }
            return (color);
        }
        /// <summary>
        /// Reflects over enumType's public properties and keeps those of type Color whose getter is
        /// both public and static, storing each value under the property name. For
        /// System.Drawing.Color these are the named colours. Instance properties such as R are
        /// excluded by type, and Color.Empty, being a field, is not included.
        /// </summary>
        private static void FillConstants(Hashtable hash, Type enumType)
        {
            foreach (System.Reflection.PropertyInfo property in enumType.GetProperties())
            {
                if (property.PropertyType == typeof(Color))
                {
                    System.Reflection.MethodInfo getmethod = property.GetGetMethod();
                    if ((getmethod != null) && ((getmethod.Attributes &
                        (System.Reflection.MethodAttributes.Public |
                        System.Reflection.MethodAttributes.Static))
                        == (System.Reflection.MethodAttributes.Public |
                        System.Reflection.MethodAttributes.Static)))
                    {
                        hash[property.Name]
                            = property.GetValue(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Built on first use and shared by all instances; keys compare ignoring case, though
        /// ColorToNamedColor only walks the values.
        /// </summary>
        private static Hashtable CachedColors
        {
            get
            {
                if (_colorConstants == null)
                {
                    if (_colorConstants == null)
                    {
                        Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
                        FillConstants(hash, typeof(Color));
                        _colorConstants = hash;
                    }
                }
                return (_colorConstants);
            }
        }

        /// <summary>
        /// Shared by both alternating-row setters. It does nothing without a grid, so the caller's
        /// field change and OnSettingsChanged still happen but no command is recorded.
        /// </summary>
        private void AddAlternateColorUndo(string undoText, GridCommand.CommandId commandId,
            TAColorProperty before, TAColorProperty after)
        {
            if (UltraGrid != null)
            {
                var command = new SpreadsheetCommand(UltraGrid, SpreadsheetData, 
                    undoText);
                command.IndividualCommandList.Add(
                    new GridCommand(
                    Tab,
                    before,
                    after,
                   commandId
                   ));
                UndoHelper.Do(command);
            }
        }

        /// <summary>
        /// Named by the DynamicAttributesProvider attribute on SpreadsheetAlternateColor; it marks
        /// that property read-only while alternating colours are off. RefreshProperties.All on the
        /// toggle makes the property grid re-query attributes after each change.
        /// </summary>
        public void AlternateColorAttributesProvider(PropertyDescriptionAttributes attributes)
        {
            CheckParameter.ForNull(attributes, null);
            attributes.IsReadOnly = !_useAlternatingColors;
        }

        #endregion

        /// <summary>
        /// Filled lazily by CachedColors; static, so one table serves every instance.
        /// </summary>
        private static Hashtable _colorConstants = null;

        /// <summary>
        /// Sets all instance variables to their defaults with no undo.
        /// </summary>
        private void SetToDefaults()
        {
            // Sets every field except _lastAlternateColor to a fixed default, with alternating on.
            // Fields are written directly rather than through the setters, so no undo command is
            // recorded.
            _cellFont = new FontProperty("Microsoft Sans Serif", 8.25f);
            _cellTextColor = new TAColor(Color.Black);
            _cellBackgroundColor = new TAColor(Color.White);
            _selectionTextColor = new TAColor(Color.White);
            _selectionBackgroundColor = new TAColor(Color.RoyalBlue);
            _alternateColor = new TAColor(DefaultAlternateColor);
            _useAlternatingColors = true;
            _headerFont = new FontProperty("Microsoft Sans Serif", 8.25f);
            _headerTextColor = new TAColor(Color.Black);
            _showBlankRowsAndColumns = DefaultShowBlankRowsAndColumns;
            _modifiedFlashColor = new TAColor(SpreadsheetImageCache.DefaultModifiedFlashColor);

            // With both a grid and a tab set, the defaults are pushed to them at once through
            // CopyToGrid; otherwise only the fields change.
            if (UltraGrid != null && Tab != null)
            {
                CopyToGrid(UltraGrid, Tab);
            }
        }

        #region IPropertyEdit

        [Browsable(false)]
        public string ObjectName
        {
            get
            {
                return (Trios.Properties.Resources.SpreadsheetGridWrap_ObjectName);
            }
        }        
        
        
        
        /// <summary>
        /// Calls SetToDefaults, so a reset made through the property editor goes around the undo
        /// helper.
        /// </summary>
        public override void ResetToDefaults()
        {
            SetToDefaults();
        }
        #endregion IPropertyEdit

        #region Private Const
        /// <summary>
        /// Stream version 2 adds the trailing boolean that FastReadContent skips only when the
        /// stored version is above 1.
        /// </summary>
        private const int SerializationVersion = 2;

        #endregion
        #region IVersionable Members

        [Browsable(false)]
        public byte Version
        {
            get
            {
                return (SerializationVersion);
            }
        }

        #endregion

        #region IWritable Members

        /// <summary>
        /// Write passes this id with every object, and Read hands it to FastSerializationReadHelper
        /// together with Version.
        /// </summary>
        [Browsable(false)]
        public virtual Int16 ObjectTypeId
        {
            get
            {
                return (8962);
            }
        }

        /// <summary>
        /// Delegates to writer.WriteObject with the type id, the version and FastWriteContent as
        /// the callback that writes the fields.
        /// </summary>
        public virtual EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return (writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent));
        }

        #endregion

        #region ILegacyFormatReadable Members

        /// <summary>
        /// Wraps FastReadContent in a FastSerializationReadHelper built with the same type id and
        /// version as Write, and reads into this instance.
        /// </summary>
        public virtual bool Read(BinaryReader reader, CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog log, object o)
        {
            var helper = new FastSerializationReadHelper(ObjectTypeId, Version, FastReadContent);
            return (helper.Read(reader, log, this));
        }
        #endregion

        #region Raw Reads and Writes
        /// <summary>
        /// The order here must match FastReadContent exactly: alternating flag, optional alternate
        /// colour, selection text, selection background, cell background, cell text, show-blank
        /// flag, flash colour, cell font, header font, header text, then a trailing flag. Each
        /// colour or font object writes itself and returns an EntityId, which WriteField links to
        /// this entity.
        /// </summary>
        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            bool haveAlternatingColors = _useAlternatingColors;
            // The alternate colour follows only when this flag is true, so a reader must read the
            // flag first to know whether a colour comes next.
            writer.WriteLegacyFormatOnly(haveAlternatingColors);
            if (haveAlternatingColors)
            {
                EntityId? alternateColorId = _alternateColor.Write(writer, context);
                writer.WriteField(entityId, Fields.AlternateColor, alternateColorId);
            }


            EntityId? selectionTextColorId = _selectionTextColor.Write(writer, context);
            writer.WriteField(entityId, Fields.SelectionTextColor, selectionTextColorId);

            EntityId? selectionBackgroundColorId = _selectionBackgroundColor.Write(writer, context);
            writer.WriteField(entityId, Fields.SelectionBackgroundColor, selectionBackgroundColorId);

            EntityId? cellBackgroundColorId = _cellBackgroundColor.Write(writer, context);
            writer.WriteField(entityId, Fields.CellBackgroundColor, cellBackgroundColorId);

            EntityId? cellTextColorId = _cellTextColor.Write(writer, context);
            writer.WriteField(entityId, Fields.CellTextColor, cellTextColorId);

            // The show-blank flag is written as a plain field value rather than as a separate
            // entity.
            writer.WriteField(entityId, Fields.ShowBlankRowsAndColumns,
                _showBlankRowsAndColumns);

            EntityId? modifiedFlashColorId = _modifiedFlashColor.Write(writer, context);
            writer.WriteField(entityId, Fields.ModifiedFlashColor, modifiedFlashColorId);

            EntityId? cellFontId = _cellFont.Write(writer, context);
            writer.WriteField(entityId, Fields.CellFont, cellFontId);

            EntityId? headerFontId = _headerFont.Write(writer, context);
            writer.WriteField(entityId, Fields.HeaderFont, headerFontId);

            EntityId? headerTextColorId = _headerTextColor.Write(writer, context);
            writer.WriteField(entityId, Fields.HeaderTextColor, headerTextColorId);
            
            // Trailing false that FastReadContent reads and discards for version 2 content.
            writer.WriteLegacyFormatOnly(false);
        }

        /// <summary>
        /// Reads positionally in the same order as FastWriteContent, into the objects the fields
        /// already hold. It stops at the first part whose Read returns false, leaving later fields
        /// with their previous values, and then returns false.
        /// </summary>
        public bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o)
        {
            bool contentValid = true;

            _useAlternatingColors = reader.ReadBoolean();
            // When the stored flag is false no colour follows in the stream, so _alternateColor
            // keeps whatever it held before the read.
            if (_useAlternatingColors)
            {
                // normal values.
                contentValid = _alternateColor.Read(reader, log, o);
            }
            if (contentValid)
            {
                contentValid = _selectionTextColor.Read(reader, log, o);
                if (contentValid)
                {
                    contentValid = _selectionBackgroundColor.Read(reader, log, o);
                    if (contentValid)
                    {
                        contentValid = _cellBackgroundColor.Read(reader,
                            log, o);
                        if (contentValid)
                        {
                            contentValid = _cellTextColor.Read(reader,
                                log, o);
                            if (contentValid)
                            {
                                // The show-blank flag is read raw between the cell text and flash
                                // colours, so it is consumed whenever the cell text colour read
                                // succeeds.
                                _showBlankRowsAndColumns = reader.ReadBoolean();
                                contentValid = _modifiedFlashColor.Read(reader, log, o);
                                if (contentValid)
                                {
                                    contentValid = _cellFont.Read(reader, log, o);
                                }
                                if (contentValid)
                                {
                                    contentValid = _headerFont.Read(reader, log, o);
                                }
                                if (contentValid)
                                {
                                    contentValid = _headerTextColor.Read(reader, log, o);
                                }
                                // Version 2 content ends with the boolean FastWriteContent writes
                                // last, and its value is discarded. For version 1 no such byte is
                                // read, since that content does not have it.
                                if (contentValid && thisVersion > 1)
                                {
                                    reader.ReadBoolean();
                                }
                            }
                        }
                    }
                }
            }
            // True only if every part that was read succeeded.
            return (contentValid);
        }
        #endregion

    }
}
