// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): the layout (bands,
// default look and behaviour), the scroll regions and the key-to-action mappings. The layout can
// be saved to and loaded from XML (column order, widths, captions, hidden state and sorting).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace Infragistics.Win.UltraWinGrid
{
    public enum LoadStyle
    {
        PreloadRows,
        LoadOnDemand
    }

    /// <summary>Default look and behaviour of a grid's rows, cells and headers.</summary>
    public class UltraGridOverride
    {
        private readonly UltraGridLayout _layout;
        private readonly Dictionary<string, Appearance> _appearances = new Dictionary<string, Appearance>();

        internal UltraGridOverride(UltraGridLayout layout)
        {
            _layout = layout;
            Reset();
        }

        private Appearance Get(string name)
        {
            Appearance appearance;
            if (!_appearances.TryGetValue(name, out appearance))
            {
                appearance = new Appearance();
                _appearances.Add(name, appearance);
            }
            return appearance;
        }

        private void Set(string name, Appearance value)
        {
            _appearances[name] = value ?? new Appearance();
            _layout.Grid?.Invalidate();
        }

        public Appearance ActiveCellAppearance { get { return Get("ActiveCell"); } set { Set("ActiveCell", value); } }
        public Appearance ActiveRowAppearance { get { return Get("ActiveRow"); } set { Set("ActiveRow", value); } }
        public Appearance CardAreaAppearance { get { return Get("CardArea"); } set { Set("CardArea", value); } }
        public Appearance CellAppearance { get { return Get("Cell"); } set { Set("Cell", value); } }
        public Appearance DataErrorCellAppearance { get { return Get("DataErrorCell"); } set { Set("DataErrorCell", value); } }
        public Appearance DataErrorRowAppearance { get { return Get("DataErrorRow"); } set { Set("DataErrorRow", value); } }
        public Appearance DataErrorRowSelectorAppearance { get { return Get("DataErrorRowSelector"); } set { Set("DataErrorRowSelector", value); } }
        public Appearance HeaderAppearance { get { return Get("Header"); } set { Set("Header", value); } }
        public Appearance RowAlternateAppearance { get { return Get("RowAlternate"); } set { Set("RowAlternate", value); } }
        public Appearance RowAppearance { get { return Get("Row"); } set { Set("Row", value); } }
        public Appearance RowSelectorAppearance { get { return Get("RowSelector"); } set { Set("RowSelector", value); } }
        public Appearance RowSelectorHeaderAppearance { get { return Get("RowSelectorHeader"); } set { Set("RowSelectorHeader", value); } }
        public Appearance SelectedCellAppearance { get { return Get("SelectedCell"); } set { Set("SelectedCell", value); } }
        public Appearance SelectedRowAppearance { get { return Get("SelectedRow"); } set { Set("SelectedRow", value); } }
        public Appearance SummaryFooterAppearance { get { return Get("SummaryFooter"); } set { Set("SummaryFooter", value); } }
        public Appearance TemplateAddRowAppearance { get { return Get("TemplateAddRow"); } set { Set("TemplateAddRow", value); } }

        public AllowAddNew AllowAddNew { get; set; }
        public AllowColMoving AllowColMoving { get; set; }
        public DefaultableBoolean AllowDelete { get; set; }
        public AllowMultiCellOperation AllowMultiCellOperations { get; set; }
        public DefaultableBoolean AllowRowFiltering { get; set; }
        public AllowRowSummaries AllowRowSummaries { get; set; }
        public DefaultableBoolean AllowUpdate { get; set; }
        public UIElementBorderStyle BorderStyleCell { get; set; }
        public CellClickAction CellClickAction { get; set; }
        public ColumnSizingArea ColumnSizingArea { get; set; }
        public int DefaultRowHeight { get; set; }
        public FilterUIType FilterUIType { get; set; }
        public FixedRowIndicator FixedRowIndicator { get; set; }
        public FixedRowSortOrder FixedRowSortOrder { get; set; }
        public HeaderClickAction HeaderClickAction { get; set; }
        public HeaderStyle HeaderStyle { get; set; }
        public MergedCellStyle MergedCellStyle { get; set; }
        public RowFilterAction RowFilterAction { get; set; }
        public RowSelectorHeaderStyle RowSelectorHeaderStyle { get; set; }
        public RowSelectorNumberStyle RowSelectorNumberStyle { get; set; }
        public HeaderStyle RowSelectorStyle { get; set; }
        public int RowSelectorWidth { get; set; }
        public DefaultableBoolean RowSelectors { get; set; }
        public RowSizing RowSizing { get; set; }
        public RowSizingArea RowSizingArea { get; set; }
        public int RowSpacingAfter { get; set; }
        public int RowSpacingBefore { get; set; }
        public SelectType SelectTypeCell { get; set; }
        public SelectType SelectTypeCol { get; set; }
        public SelectType SelectTypeRow { get; set; }
        public SupportDataErrorInfo SupportDataErrorInfo { get; set; }
        public TipStyle TipStyleHeader { get; set; }
        public TipStyle TipStyleScroll { get; set; }
        public DefaultableBoolean WrapHeaderText { get; set; }

        /// <summary>Puts every setting back to its default.</summary>
        public void Reset()
        {
            _appearances.Clear();
            AllowAddNew = AllowAddNew.Default;
            AllowColMoving = AllowColMoving.Default;
            AllowDelete = AllowRowFiltering = AllowUpdate = RowSelectors = WrapHeaderText = DefaultableBoolean.Default;
            AllowMultiCellOperations = AllowMultiCellOperation.Default;
            AllowRowSummaries = AllowRowSummaries.Default;
            BorderStyleCell = UIElementBorderStyle.Default;
            CellClickAction = CellClickAction.Default;
            ColumnSizingArea = ColumnSizingArea.Default;
            DefaultRowHeight = -1;
            FilterUIType = FilterUIType.Default;
            FixedRowIndicator = FixedRowIndicator.Default;
            FixedRowSortOrder = FixedRowSortOrder.Default;
            HeaderClickAction = HeaderClickAction.Default;
            HeaderStyle = RowSelectorStyle = HeaderStyle.Default;
            MergedCellStyle = MergedCellStyle.Default;
            RowFilterAction = RowFilterAction.Default;
            RowSelectorHeaderStyle = RowSelectorHeaderStyle.Default;
            RowSelectorNumberStyle = RowSelectorNumberStyle.Default;
            RowSelectorWidth = 0;
            RowSizing = RowSizing.Default;
            RowSizingArea = RowSizingArea.Default;
            RowSpacingAfter = RowSpacingBefore = -1;
            SelectTypeCell = SelectTypeCol = SelectTypeRow = SelectType.Default;
            SupportDataErrorInfo = SupportDataErrorInfo.Default;
            TipStyleHeader = TipStyleScroll = TipStyle.Default;
            _layout.Grid?.OnStructureChanged();
        }

        public void ResetAllowMultiCellOperations()
        {
            AllowMultiCellOperations = AllowMultiCellOperation.Default;
        }
    }

    public class EmptyRowSettings
    {
        private Appearance _emptyAreaAppearance;

        public bool ShowEmptyRows { get; set; }
        public EmptyRowStyle Style { get; set; }

        public Appearance EmptyAreaAppearance
        {
            get { return _emptyAreaAppearance ?? (_emptyAreaAppearance = new Appearance()); }
            set { _emptyAreaAppearance = value; }
        }
    }

    public class GroupByBox
    {
        public bool Hidden { get; set; }
    }

    /// <summary>Named appearances cells and rows can share.</summary>
    public class AppearancesCollection : IEnumerable<Appearance>
    {
        private readonly List<Appearance> _items = new List<Appearance>();

        public Appearance this[string key]
        {
            get { return _items.Find(a => a.Key == key); }
        }

        public bool Exists(string key)
        {
            return this[key] != null;
        }

        public Appearance Add(string key)
        {
            var appearance = new Appearance(key);
            _items.Add(appearance);
            return appearance;
        }

        public IEnumerator<Appearance> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>A row shown in a scroll region.</summary>
    public class VisibleRow
    {
        internal VisibleRow(UltraGridRow row)
        {
            Row = row;
        }

        public UltraGridRow Row { get; private set; }
    }

    public class VisibleRowsCollection : IEnumerable<VisibleRow>
    {
        private readonly List<VisibleRow> _rows;

        internal VisibleRowsCollection(IEnumerable<UltraGridRow> rows)
        {
            _rows = rows.Select(r => new VisibleRow(r)).ToList();
        }

        public int Count
        {
            get { return _rows.Count; }
        }

        public VisibleRow this[int index]
        {
            get { return _rows[index]; }
        }

        public IEnumerator<VisibleRow> GetEnumerator()
        {
            return _rows.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _rows.GetEnumerator();
        }
    }

    public enum RowScrollAction
    {
        LineUp,
        LineDown,
        PageUp,
        PageDown,
        Top,
        Bottom
    }

    /// <summary>The vertically scrolled area of the grid.</summary>
    public class RowScrollRegion
    {
        internal RowScrollRegion(UltraGrid grid)
        {
            Grid = grid;
        }

        internal UltraGrid Grid { get; private set; }

        /// <summary>The first row shown.</summary>
        public UltraGridRow FirstRow
        {
            get { return Grid.FirstDisplayedRow; }
            set { if (value != null) Grid.ScrollRowToTop(value); }
        }

        public VisibleRowsCollection VisibleRows
        {
            get { return new VisibleRowsCollection(Grid.DisplayedRows()); }
        }

        public void ScrollRowIntoView(UltraGridRow row)
        {
            Grid.ScrollRowIntoView(row);
        }

        public void Scroll(RowScrollAction action)
        {
            Grid.ScrollRows(action);
        }
    }

    /// <summary>
    /// Holds only the one region it is built with, so Count is always 1, while the library's grid
    /// can be split into several row scroll regions.
    /// </summary>
    public class RowScrollRegionsCollection : IEnumerable<RowScrollRegion>
    {
        private readonly RowScrollRegion[] _regions;

        internal RowScrollRegionsCollection(RowScrollRegion region)
        {
            _regions = new[] { region };
        }

        public int Count
        {
            get { return _regions.Length; }
        }

        public RowScrollRegion this[int index]
        {
            get { return _regions[index]; }
        }

        public IEnumerator<RowScrollRegion> GetEnumerator()
        {
            return ((IEnumerable<RowScrollRegion>)_regions).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _regions.GetEnumerator();
        }
    }

    /// <summary>The horizontally scrolled area of the grid.</summary>
    public class ColScrollRegion
    {
        internal ColScrollRegion(UltraGrid grid)
        {
            Grid = grid;
        }

        internal UltraGrid Grid { get; private set; }

        /// <summary>The horizontal scroll position in pixels.</summary>
        public int Position
        {
            get { return Grid.HorizontalScrollingOffset; }
            set { Grid.HorizontalScrollingOffset = Math.Max(0, value); }
        }

        public void ScrollColIntoView(UltraGridColumn column)
        {
            Grid.ScrollColumnIntoView(column);
        }
    }

    [Flags]
    public enum SpecialKeys
    {
        None = 0,
        Shift = 1,
        Ctrl = 2,
        Alt = 4
    }

    /// <summary>A key that performs a grid action in the states and with the modifier keys it names.</summary>
    public class KeyActionMappingBase
    {
        protected KeyActionMappingBase(Keys keyCode, UltraGridAction actionCode, long stateDisallowed, long stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
        {
            KeyCode = keyCode;
            ActionCode = actionCode;
            StateDisallowed = stateDisallowed;
            StateRequired = stateRequired;
            SpecialKeysDisallowed = specialKeysDisallowed;
            SpecialKeysRequired = specialKeysRequired;
        }

        public Keys KeyCode { get; private set; }
        public UltraGridAction ActionCode { get; set; }
        internal long StateDisallowed { get; private set; }
        internal long StateRequired { get; private set; }
        internal SpecialKeys SpecialKeysDisallowed { get; private set; }
        internal SpecialKeys SpecialKeysRequired { get; private set; }

        internal bool Applies(long state, SpecialKeys specialKeys)
        {
            return (state & StateRequired) == StateRequired && (state & StateDisallowed) == 0
                && (specialKeys & SpecialKeysRequired) == SpecialKeysRequired && (specialKeys & SpecialKeysDisallowed) == 0;
        }
    }

    public class GridKeyActionMapping : KeyActionMappingBase
    {
        public GridKeyActionMapping(Keys keyCode, UltraGridAction actionCode, UltraGridState stateDisallowed, UltraGridState stateRequired, SpecialKeys specialKeysDisallowed, SpecialKeys specialKeysRequired)
            : base(keyCode, actionCode, (long)stateDisallowed, (long)stateRequired, specialKeysDisallowed, specialKeysRequired)
        {
        }
    }

    /// <summary>The keys the grid acts on, searched in order.</summary>
    public class GridKeyActionMappings : IEnumerable<GridKeyActionMapping>
    {
        private readonly List<GridKeyActionMapping> _mappings = new List<GridKeyActionMapping>();

        /// <summary>
        /// Sets up only a few default keys; the library's defaults cover more, such as moving
        /// between cells with the Left and Right arrow keys.
        /// </summary>
        internal GridKeyActionMappings()
        {
            const UltraGridState none = UltraGridState.None;
            Add(new GridKeyActionMapping(Keys.Up, UltraGridAction.AboveCell, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.Down, UltraGridAction.BelowCell, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.Tab, UltraGridAction.NextCellByTab, none, none, SpecialKeys.Shift | SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.Tab, UltraGridAction.PrevCellByTab, none, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.Shift));
            Add(new GridKeyActionMapping(Keys.Home, UltraGridAction.SelectFirstCellInRow, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.End, UltraGridAction.SelectLastCellInRow, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.Home, UltraGridAction.FirstRowInGrid, UltraGridState.InEdit, none, SpecialKeys.Alt, SpecialKeys.Ctrl));
            Add(new GridKeyActionMapping(Keys.End, UltraGridAction.LastRowInGrid, UltraGridState.InEdit, none, SpecialKeys.Alt, SpecialKeys.Ctrl));
            Add(new GridKeyActionMapping(Keys.F2, UltraGridAction.EnterEditMode, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
            Add(new GridKeyActionMapping(Keys.C, UltraGridAction.Copy, UltraGridState.InEdit, none, SpecialKeys.Alt, SpecialKeys.Ctrl));
            Add(new GridKeyActionMapping(Keys.X, UltraGridAction.CutCells, UltraGridState.InEdit, none, SpecialKeys.Alt, SpecialKeys.Ctrl));
            Add(new GridKeyActionMapping(Keys.Delete, UltraGridAction.DeleteCells, UltraGridState.InEdit, none, SpecialKeys.Ctrl | SpecialKeys.Alt, SpecialKeys.None));
        }

        public void Add(GridKeyActionMapping mapping)
        {
            _mappings.Add(mapping);
        }

        /// <summary>The mappings of <paramref name="key"/> that apply in <paramref name="state"/>, or null when none does.</summary>
        public KeyActionMappingBase[] GetActionMappings(Keys key, long state, SpecialKeys specialKeys)
        {
            KeyActionMappingBase[] found = _mappings.Where(m => m.KeyCode == key && m.Applies(state, specialKeys)).ToArray<KeyActionMappingBase>();
            return found.Length > 0 ? found : null;
        }

        /// <summary>False when a mapping performs <paramref name="action"/> but none of them may in <paramref name="state"/>.</summary>
        public bool IsActionAllowed(UltraGridAction action, long state)
        {
            List<GridKeyActionMapping> mappings = _mappings.Where(m => m.ActionCode == action).ToList();
            return mappings.Count == 0 || mappings.Any(m => (state & m.StateRequired) == m.StateRequired && (state & m.StateDisallowed) == 0);
        }

        public IEnumerator<GridKeyActionMapping> GetEnumerator()
        {
            return _mappings.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _mappings.GetEnumerator();
        }
    }

    /// <summary>Settings of a column kept by a loaded layout until the column exists.</summary>
    internal class ColumnSettings
    {
        public string Key;
        public string Caption;
        public bool Hidden;
        public int Width;
        public int VisiblePosition;
        public SortIndicator SortIndicator;
    }

    /// <summary>Everything about how a grid looks and behaves.</summary>
    public class UltraGridLayout
    {
        private readonly Dictionary<string, ColumnSettings> _pendingSettings = new Dictionary<string, ColumnSettings>();
        private Appearance _appearance;
        private UltraGridUIElement _uiElement;

        internal UltraGridLayout(UltraGrid grid)
        {
            Grid = grid;
            Override = new UltraGridOverride(this);
            Bands = new BandsCollection(this);
            ValueLists = new ValueListsCollection { Owner = grid };
        }

        public UltraGrid Grid { get; private set; }
        public UltraGridOverride Override { get; private set; }
        public BandsCollection Bands { get; private set; }
        public AppearancesCollection Appearances { get; } = new AppearancesCollection();
        public EmptyRowSettings EmptyRowSettings { get; } = new EmptyRowSettings();
        public GroupByBox GroupByBox { get; } = new GroupByBox();
        public ValueListsCollection ValueLists { get; private set; }
        public AutoFitStyle AutoFitStyle { get; set; }
        public UIElementBorderStyle BorderStyle { get; set; }
        public DefaultableBoolean CaptionVisible { get; set; }
        public int InterBandSpacing { get; set; }
        public LoadStyle LoadStyle { get; set; }
        public Color RowConnectorColor { get; set; }
        public RowConnectorStyle RowConnectorStyle { get; set; }
        public ScrollBounds ScrollBounds { get; set; }
        public ScrollStyle ScrollStyle { get; set; }
        public bool UseFixedHeaders { get; set; }
        public ViewStyle ViewStyle { get; set; }
        public ViewStyleBand ViewStyleBand { get; set; }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; Grid?.Invalidate(); }
        }

        public RowsCollection Rows
        {
            get { return Grid.Rows; }
        }

        public RowScrollRegionsCollection RowScrollRegions
        {
            get { return new RowScrollRegionsCollection(Grid.ActiveRowScrollRegion); }
        }

        /// <summary>The element of the whole grid.</summary>
        public UltraGridUIElement UIElement
        {
            get { return _uiElement ?? (_uiElement = new UltraGridUIElement(Grid)); }
        }

        /// <summary>Fills in what is still unset from the layout's and the control's look.</summary>
        internal void ResolveDefaults(ref AppearanceData appearance, AppearancePropFlags flags, bool header)
        {
            if (_appearance != null) appearance.Merge(_appearance, flags);
            if ((flags & AppearancePropFlags.BackColor) != 0 && appearance.BackColor.IsEmpty)
            {
                appearance.BackColor = header ? SystemColors.Control : (Grid != null ? Grid.DefaultCellStyle.BackColor : SystemColors.Window);
            }
            if ((flags & AppearancePropFlags.ForeColor) != 0 && appearance.ForeColor.IsEmpty)
            {
                appearance.ForeColor = header ? SystemColors.ControlText : (Grid != null ? Grid.DefaultCellStyle.ForeColor : SystemColors.WindowText);
            }
        }

        /// <summary>
        /// Ignores categories, which in the library choose the parts of the layout to save. It
        /// writes only the first band's columns, with key, caption, hidden state, width, visible
        /// position and sort indicator, in this stub's own element format rather than the library's
        /// layout format.
        /// </summary>
        public void SaveAsXml(Stream stream, PropertyCategories categories)
        {
            var settings = new XmlWriterSettings { Indent = true, CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("GridLayout");
                foreach (UltraGridColumn column in Bands[0].Columns)
                {
                    writer.WriteStartElement("Column");
                    writer.WriteAttributeString("Key", column.Key);
                    if (column.Header.Caption != null) writer.WriteAttributeString("Caption", column.Header.Caption);
                    writer.WriteAttributeString("Hidden", XmlConvert.ToString(column.Hidden));
                    writer.WriteAttributeString("Width", XmlConvert.ToString(column.Width));
                    writer.WriteAttributeString("VisiblePosition", XmlConvert.ToString(column.Header.VisiblePosition));
                    writer.WriteAttributeString("SortIndicator", column.SortIndicator.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void SaveAsXml(string fileName, PropertyCategories categories)
        {
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                SaveAsXml(stream, categories);
            }
        }

        /// <summary>Applies a saved layout: to the columns there are, and to columns added later.</summary>
        public void LoadFromXml(Stream stream, PropertyCategories categories)
        {
            // Categories is ignored here too, unlike in the library, and only the element format
            // written by SaveAsXml above can be read.
            var document = new XmlDocument();
            document.Load(stream);
            _pendingSettings.Clear();
            foreach (XmlElement element in document.DocumentElement.SelectNodes("Column"))
            {
                var settings = new ColumnSettings
                {
                    Key = element.GetAttribute("Key"),
                    Caption = element.HasAttribute("Caption") ? element.GetAttribute("Caption") : null,
                    Hidden = XmlConvert.ToBoolean(element.GetAttribute("Hidden")),
                    Width = XmlConvert.ToInt32(element.GetAttribute("Width")),
                    VisiblePosition = XmlConvert.ToInt32(element.GetAttribute("VisiblePosition")),
                    SortIndicator = (SortIndicator)Enum.Parse(typeof(SortIndicator), element.GetAttribute("SortIndicator"))
                };
                _pendingSettings[settings.Key] = settings;
            }
            foreach (UltraGridColumn column in Bands[0].Columns.ToList())
            {
                ApplyPendingSettings(column);
            }
            Grid?.OnStructureChanged();
        }

        public void LoadFromXml(Stream stream)
        {
            LoadFromXml(stream, PropertyCategories.All);
        }

        public void LoadFromXml(string fileName)
        {
            using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                LoadFromXml(stream, PropertyCategories.All);
            }
        }

        internal void ApplyPendingSettings(UltraGridColumn column)
        {
            ColumnSettings settings;
            if (!_pendingSettings.TryGetValue(column.Key, out settings)) return;
            if (settings.Caption != null) column.Header.Caption = settings.Caption;
            column.Hidden = settings.Hidden;
            column.Width = settings.Width;
            column.Header.VisiblePositionValue = settings.VisiblePosition;
            column.SortIndicator = settings.SortIndicator;
        }
    }
}
