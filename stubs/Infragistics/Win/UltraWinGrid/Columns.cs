// Stand-in for the Infragistics WinForms grid (Infragistics.Win.UltraWinGrid): bands, columns,
// their headers, sorting and summaries. A band's columns come from the data source's item
// properties. Any change that affects the view asks the grid to show it again.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>
    /// Models one layout's bands, columns, headers, sort order and summaries. The bands collection
    /// holds exactly one band, index 0, which its constructor creates and nothing adds to, unlike
    /// Infragistics, where a hierarchical data source gives one band per child level.
    /// </summary>
    public class BandsCollection : IEnumerable<UltraGridBand>
    {
        private readonly List<UltraGridBand> _bands = new List<UltraGridBand>();

        internal BandsCollection(UltraGridLayout layout)
        {
            _bands.Add(new UltraGridBand(layout, 0));
        }

        public int Count
        {
            get { return _bands.Count; }
        }

        public UltraGridBand this[int index]
        {
            get { return _bands[index]; }
        }

        public IEnumerator<UltraGridBand> GetEnumerator()
        {
            return _bands.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _bands.GetEnumerator();
        }
    }

    /// <summary>One level of the grid's rows: its columns, sorting, filters and summaries.</summary>
    public class UltraGridBand
    {
        private UltraGridOverride _override;

        internal UltraGridBand(UltraGridLayout layout, int index)
        {
            Layout = layout;
            Index = index;
            Columns = new ColumnsCollection(this);
            ColumnFilters = new ColumnFiltersCollection(this);
            SortedColumns = new SortedColumnsCollection(this);
            Summaries = new SummarySettingsCollection(this);
        }

        public UltraGridLayout Layout { get; private set; }
        public int Index { get; private set; }
        public string Key { get; internal set; }
        public ColumnsCollection Columns { get; private set; }
        public ColumnFiltersCollection ColumnFilters { get; private set; }
        public SortedColumnsCollection SortedColumns { get; private set; }
        public SummarySettingsCollection Summaries { get; private set; }
        public string SummaryFooterCaption { get; set; }
        public string ScrollTipField { get; set; }

        private bool _cardView;

        public bool CardView
        {
            get { return _cardView; }
            set { _cardView = value; Layout.Grid?.OnStructureChanged(); }
        }

        public UltraGridOverride Override
        {
            get { return _override ?? (_override = new UltraGridOverride(Layout)); }
        }

        internal bool HasOverride
        {
            get { return _override != null; }
        }
    }

    public class ColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _columns = new List<UltraGridColumn>();

        internal ColumnsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count
        {
            get { return _columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return _columns[index]; }
        }

        public UltraGridColumn this[string key]
        {
            get
            {
                int index = IndexOf(key);
                if (index < 0) throw new ArgumentException("No column with key '" + key + "'.", nameof(key));
                return _columns[index];
            }
        }

        public int IndexOf(string key)
        {
            int index = _columns.FindIndex(c => c.Key == key);
            return index >= 0 ? index : _columns.FindIndex(c => string.Equals(c.Key, key, StringComparison.OrdinalIgnoreCase));
        }

        internal int IndexOfColumn(UltraGridColumn column)
        {
            return _columns.IndexOf(column);
        }

        public bool Contains(string key)
        {
            return IndexOf(key) >= 0;
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        /// <summary>Makes the columns those of <paramref name="properties"/>, keeping the settings of columns that stay.</summary>
        internal void SetBoundColumns(PropertyDescriptorCollection properties)
        {
            var keep = new List<UltraGridColumn>();
            foreach (PropertyDescriptor property in properties)
            {
                UltraGridColumn column = _columns.Find(c => c.Key == property.Name);
                if (column == null)
                {
                    column = new UltraGridColumn(Band, property.Name, property);
                    column.Header.VisiblePositionValue = keep.Count;
                    Band.Layout.ApplyPendingSettings(column);
                }
                else
                {
                    column.Bind(property);
                }
                keep.Add(column);
            }
            foreach (UltraGridColumn gone in _columns.Where(c => !keep.Contains(c)))
            {
                Band.SortedColumns.Forget(gone);
            }
            _columns.Clear();
            _columns.AddRange(keep);
            Changed();
        }

        private void Changed()
        {
            Band.Layout.Grid?.OnStructureChanged();
        }
    }

    /// <summary>One column of a band: its key, header, look and editing rules.</summary>
    public class UltraGridColumn : ISelectableItem
    {
        private Appearance _cellAppearance;
        private bool _hidden;
        private int _width = 100;
        private Activation _cellActivation = Activation.AllowEdit;
        private IValueList _valueList;
        private ColumnStyle _style;
        private SortIndicator _sortIndicator;
        private string _format;

        internal UltraGridColumn(UltraGridBand band, string key, PropertyDescriptor property)
        {
            Band = band;
            Key = key;
            Header = new ColumnHeader(this);
            Bind(property);
        }

        public UltraGridBand Band { get; private set; }
        public string Key { get; set; }
        public ColumnHeader Header { get; private set; }
        public object Tag { get; set; }
        public string MaskInput { get; set; }
        public CellDisplayStyle CellDisplayStyle { get; set; }
        public DefaultableBoolean SupportDataErrorInfo { get; set; }
        public RowLayoutColumnInfo RowLayoutColumnInfo { get; } = new RowLayoutColumnInfo();

        /// <summary>The value a new row's cell gets.</summary>
        public object DefaultCellValue { get; set; }

        internal PropertyDescriptor Property { get; private set; }

        public int Index
        {
            get { return Band.Columns.IndexOfColumn(this); }
        }

        public Type DataType
        {
            get { return Property != null ? Property.PropertyType : typeof(object); }
        }

        public bool Hidden
        {
            get { return _hidden; }
            set { if (_hidden != value) { _hidden = value; Changed(); } }
        }

        public bool IsVisibleInLayout
        {
            get { return !_hidden; }
        }

        public int Width
        {
            get { return _width; }
            set { if (_width != value) { _width = Math.Max(1, value); Band.Layout.Grid?.OnColumnWidthChanged(this); } }
        }

        public Activation CellActivation
        {
            get { return _cellActivation; }
            set { _cellActivation = value; Changed(); }
        }

        public Appearance CellAppearance
        {
            get { return _cellAppearance ?? (_cellAppearance = new Appearance()); }
            set { _cellAppearance = value; Band.Layout.Grid?.Invalidate(); }
        }

        internal bool HasCellAppearance
        {
            get { return _cellAppearance != null; }
        }

        /// <summary>The .NET format string the cells' values are shown with.</summary>
        public string Format
        {
            get { return _format; }
            set { _format = value; Band.Layout.Grid?.Invalidate(); }
        }

        public IValueList ValueList
        {
            get { return _valueList; }
            set { _valueList = value; Changed(); }
        }

        public ColumnStyle Style
        {
            get { return _style; }
            set { _style = value; Changed(); }
        }

        public SortIndicator SortIndicator
        {
            get { return _sortIndicator; }
            set
            {
                if (_sortIndicator == value) return;
                _sortIndicator = value;
                Band.SortedColumns.OnSortIndicatorChanged(this);
            }
        }

        public bool Selected
        {
            get { return Header.Selected; }
            set { Header.Selected = value; }
        }

        /// <summary>The shown column next to this one (or the first/last shown column), or null.</summary>
        public UltraGridColumn GetRelatedVisibleColumn(VisibleRelation relation)
        {
            List<UltraGridColumn> shown = Band.Columns.Where(c => !c.Hidden).OrderBy(c => c.Header.VisiblePositionValue).ThenBy(c => c.Index).ToList();
            if (shown.Count == 0) return null;
            int index = shown.IndexOf(this);
            switch (relation)
            {
                case VisibleRelation.First: return shown[0];
                case VisibleRelation.Last: return shown[shown.Count - 1];
                case VisibleRelation.Next: return index >= 0 && index + 1 < shown.Count ? shown[index + 1] : null;
                default: return index > 0 ? shown[index - 1] : null;
            }
        }

        /// <summary>The width that fits the header and/or the cells of <paramref name="type"/>.</summary>
        public int CalculateAutoResizeWidth(PerformAutoSizeType type, AutoResizeColumnWidthOptions options)
        {
            UltraGrid grid = Band.Layout.Grid;
            if (grid == null) return _width;
            using (Graphics g = grid.CreateGraphics())
            {
                int width = 0;
                if ((options & AutoResizeColumnWidthOptions.IncludeHeader) != 0 || options == AutoResizeColumnWidthOptions.None)
                {
                    width = System.Windows.Forms.TextRenderer.MeasureText(g, Header.Caption ?? string.Empty, grid.Font).Width;
                }
                if (type != PerformAutoSizeType.None)
                {
                    IEnumerable<UltraGridRow> rows = grid.Rows;
                    if (type == PerformAutoSizeType.VisibleRows) rows = grid.DisplayedRows();
                    foreach (UltraGridRow row in rows)
                    {
                        string text = row.Cells[this].Text;
                        width = Math.Max(width, System.Windows.Forms.TextRenderer.MeasureText(g, text ?? string.Empty, grid.Font).Width);
                    }
                }
                return width + 8;
            }
        }

        public void PerformAutoResize(PerformAutoSizeType type, bool includeHeader)
        {
            Width = CalculateAutoResizeWidth(type, includeHeader ? AutoResizeColumnWidthOptions.IncludeHeader | AutoResizeColumnWidthOptions.IncludeCells : AutoResizeColumnWidthOptions.IncludeCells);
        }

        public void PerformAutoResize(PerformAutoSizeType type)
        {
            PerformAutoResize(type, true);
        }

        internal void Bind(PropertyDescriptor property)
        {
            Property = property;
            if (property != null && Header.Caption == null)
            {
                Header.Caption = string.IsNullOrEmpty(property.DisplayName) ? property.Name : property.DisplayName;
            }
        }

        private void Changed()
        {
            Band.Layout.Grid?.OnStructureChanged();
        }

        public override string ToString()
        {
            return Key;
        }
    }

    /// <summary>How a column's cells may be sized in a row layout.</summary>
    public class RowLayoutColumnInfo
    {
        public RowLayoutSizing AllowCellSizing { get; set; }
        public RowLayoutSizing AllowLabelSizing { get; set; }
        public int SpanY { get; set; }
    }

    /// <summary>A header of the grid (base of column headers).</summary>
    public abstract class HeaderBase : ISelectableItem
    {
        private Appearance _appearance;
        private string _caption;
        private bool _selected;

        /// <summary>The column the header is over.</summary>
        public abstract UltraGridColumn Column { get; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; OnChanged(); }
        }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
            set { _appearance = value; OnChanged(); }
        }

        internal bool HasAppearance
        {
            get { return _appearance != null; }
        }

        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected == value) return;
                _selected = value;
                OnSelectedChanged();
            }
        }

        internal void SetSelectedValue(bool value)
        {
            _selected = value;
        }

        internal virtual void OnSelectedChanged()
        {
        }

        internal virtual void OnChanged()
        {
        }
    }

    public class ColumnHeader : HeaderBase
    {
        private readonly UltraGridColumn _column;

        internal ColumnHeader(UltraGridColumn column)
        {
            _column = column;
        }

        public override UltraGridColumn Column
        {
            get { return _column; }
        }

        internal int VisiblePositionValue { get; set; }

        /// <summary>The position of the column among the band's columns as shown.</summary>
        public int VisiblePosition
        {
            get
            {
                int position = 0;
                foreach (UltraGridColumn other in Column.Band.Columns)
                {
                    if (other != Column && (other.Header.VisiblePositionValue < VisiblePositionValue
                        || (other.Header.VisiblePositionValue == VisiblePositionValue && other.Index < Column.Index)))
                    {
                        position++;
                    }
                }
                return position;
            }
            set
            {
                List<UltraGridColumn> ordered = Column.Band.Columns.OrderBy(c => c.Header.VisiblePositionValue).ThenBy(c => c.Index).ToList();
                ordered.Remove(Column);
                ordered.Insert(Math.Max(0, Math.Min(value, ordered.Count)), Column);
                for (int i = 0; i < ordered.Count; i++)
                {
                    ordered[i].Header.VisiblePositionValue = i;
                }
                Column.Band.Layout.Grid?.OnStructureChanged();
            }
        }

        public int Height
        {
            get
            {
                UltraGrid grid = Column.Band.Layout.Grid;
                return grid != null ? grid.ColumnHeadersHeight : 20;
            }
        }

        public Size SizeResolved
        {
            get { return new Size(Column.Width, Height); }
        }

        public void ResolveAppearance(ref AppearanceData appearance, AppearancePropFlags flags)
        {
            UltraGridLayout layout = Column.Band.Layout;
            if (HasAppearance) appearance.Merge(Appearance, flags);
            if (Column.Band.HasOverride) appearance.Merge(Column.Band.Override.HeaderAppearance, flags);
            appearance.Merge(layout.Override.HeaderAppearance, flags);
            layout.ResolveDefaults(ref appearance, flags, true);
        }

        /// <summary>The element of the header as shown, or null when it is not on screen.</summary>
        public UIElement GetUIElement()
        {
            UltraGrid grid = Column.Band.Layout.Grid;
            return grid?.CreateHeaderElement(Column);
        }

        internal override void OnChanged()
        {
            Column.Band.Layout.Grid?.OnStructureChanged();
        }

        internal override void OnSelectedChanged()
        {
            Column.Band.Layout.Grid?.OnItemSelectedChanged(this);
        }
    }

    /// <summary>The columns the band's rows are sorted by, in order.</summary>
    public class SortedColumnsCollection : IEnumerable<UltraGridColumn>
    {
        private readonly List<UltraGridColumn> _columns = new List<UltraGridColumn>();

        internal SortedColumnsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count
        {
            get { return _columns.Count; }
        }

        public UltraGridColumn this[int index]
        {
            get { return _columns[index]; }
        }

        public void Add(UltraGridColumn column, bool descending)
        {
            column.SortIndicator = descending ? SortIndicator.Descending : SortIndicator.Ascending;
        }

        public void Clear()
        {
            foreach (UltraGridColumn column in _columns.ToArray())
            {
                column.SortIndicator = SortIndicator.None;
            }
        }

        /// <summary>Drops a column that left the band.</summary>
        internal void Forget(UltraGridColumn column)
        {
            _columns.Remove(column);
        }

        internal void OnSortIndicatorChanged(UltraGridColumn column)
        {
            bool sorted = column.SortIndicator == SortIndicator.Ascending || column.SortIndicator == SortIndicator.Descending;
            if (!sorted) _columns.Remove(column);
            else if (!_columns.Contains(column)) _columns.Add(column);
            Band.Layout.Grid?.OnSortChanged();
        }

        internal void SetSingle(UltraGridColumn column, SortIndicator indicator)
        {
            foreach (UltraGridColumn other in _columns.ToArray())
            {
                if (other != column) other.SortIndicator = SortIndicator.None;
            }
            column.SortIndicator = indicator;
        }

        public IEnumerator<UltraGridColumn> GetEnumerator()
        {
            return _columns.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _columns.GetEnumerator();
        }
    }

    /// <summary>The band's row filters. The stand-in offers no filter UI, so no filter is ever set.</summary>
    public class ColumnFiltersCollection
    {
        internal ColumnFiltersCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        /// <summary>
        /// Does nothing in this stub. In Infragistics, this removes the filter conditions of all
        /// the band's columns.
        /// </summary>
        public void ClearAllFilters()
        {
        }
    }

    /// <summary>Works out a summary value from the rows.</summary>
    public interface ICustomSummaryCalculator
    {
        void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows);
        void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row);
        object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows);
    }

    /// <summary>A summary of a column's cells, worked out by its calculator over the rows.</summary>
    public class SummarySettings
    {
        private Appearance _appearance;

        internal SummarySettings(UltraGridBand band, ICustomSummaryCalculator calculator, UltraGridColumn sourceColumn)
        {
            Band = band;
            CustomSummaryCalculator = calculator;
            SourceColumn = sourceColumn;
            DisplayFormat = "{0}";
            Lines = 1;
        }

        public UltraGridBand Band { get; private set; }
        public ICustomSummaryCalculator CustomSummaryCalculator { get; private set; }
        public UltraGridColumn SourceColumn { get; private set; }
        public string DisplayFormat { get; set; }
        public int Lines { get; set; }
        public SummaryDisplayAreas SummaryDisplayArea { get; set; }

        public Appearance Appearance
        {
            get { return _appearance ?? (_appearance = new Appearance()); }
        }

        /// <summary>Works the summary out again and shows it.</summary>
        public void Refresh()
        {
            Band.Layout.Grid?.Invalidate();
        }

        /// <summary>The summary value over <paramref name="rows"/>.</summary>
        internal object Calculate(RowsCollection rows)
        {
            if (CustomSummaryCalculator == null) return null;
            CustomSummaryCalculator.BeginCustomSummary(this, rows);
            foreach (UltraGridRow row in rows)
            {
                if (!row.IsFilteredOut) CustomSummaryCalculator.AggregateCustomSummary(this, row);
            }
            return CustomSummaryCalculator.EndCustomSummary(this, rows);
        }
    }

    public class SummarySettingsCollection : IEnumerable<SummarySettings>
    {
        private readonly List<SummarySettings> _items = new List<SummarySettings>();

        internal SummarySettingsCollection(UltraGridBand band)
        {
            Band = band;
        }

        public UltraGridBand Band { get; private set; }

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>Adds a summary of <paramref name="sourceColumn"/> (the stand-in works out custom summaries only).</summary>
        public SummarySettings Add(SummaryType type, ICustomSummaryCalculator calculator, UltraGridColumn sourceColumn, SummaryPosition position, UltraGridColumn positionColumn)
        {
            // Here type, position and positionColumn are neither stored nor used. Infragistics
            // computes built-in summary types such as Sum or Count itself and uses the position
            // arguments to place the summary.
            var summary = new SummarySettings(Band, calculator, sourceColumn);
            _items.Add(summary);
            Band.Layout.Grid?.Invalidate();
            return summary;
        }

        public void Remove(SummarySettings summary)
        {
            _items.Remove(summary);
            Band.Layout.Grid?.Invalidate();
        }

        public void Clear()
        {
            _items.Clear();
            Band.Layout.Grid?.Invalidate();
        }

        public IEnumerator<SummarySettings> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>A worked-out summary of a rows collection.</summary>
    public class SummaryValue
    {
        internal SummaryValue(SummarySettings settings, object value)
        {
            SummarySettings = settings;
            Value = value;
        }

        public SummarySettings SummarySettings { get; private set; }
        public object Value { get; private set; }

        public string SummaryText
        {
            get { return string.Format(SummarySettings.DisplayFormat ?? "{0}", Value); }
        }
    }
}
