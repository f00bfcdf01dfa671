/*
 * A Windows Forms user control that draws its own scrollable grid on an inner panel. It supports
 * an optional title band, column headers that can be sorted, resized and dragged, tree-style group
 * rows, in-place cell editors, tooltips and multi-page printing. Rows are IObjectList objects in
 * LightData, and columns are LightListViewHeader objects in LightHeaders; each header names the
 * data column it shows, the comparer that sorts it and the formatter that turns a cell into text.
 * Selection, hover and keyboard moves count only visible rows, which VisibleRowNumber,
 * ActualFromVisualCell and a VisibleEnumerator map back to LightData indexes. Painting runs from
 * the panel's Paint event through PaintElements. Changes such as AddColumn, AddRowItem or a resize
 * end in AdjustAndUpdate, which recomputes the scroll bars and repaints on the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// The control is its own IComparer, so LightData.Sort(this) orders rows by the header chosen
    /// in ColumnSorted. See Compare.
    /// </summary>
    public class LightListViewControl : UserControl, IComparer
    {
        /// <summary>
        /// Data positions of a name/value list: the name in position 0, the value in position 1.
        /// </summary>
        public enum ColumnDescription
        {
            NameDescription = 0,
            /// <summary>
            /// EditRowItem uses the literal column 1 to allow edits under
            /// RowEditPermissions.EditValue, and that literal equals this value.
            /// </summary>
            NameValue = 1,
        }

        /// <summary>
        /// Shared comparer instances meant to be passed to AddColumn. A header's comparer gets the
        /// raw cell objects from GetColumnObjectData, not the formatted text.
        /// </summary>
        public static IComparer DoubleComparer = new CompareDouble();
        public static IComparer IntComparer = new CompareInt();
        public static IComparer TimeComparer = new CompareTime();
        public static IComparer TimeSpanComparer = new CompareTimeSpan();
        public static IComparer StringComparer = new CompareString();
        public static IComparer IPComparer = new CompareIP();
        public static IComparer GUIDComparer = new CompareGUID();

        /// <summary>
        /// Shared formatter instances for AddColumn. Each turns a cell object into the text used
        /// for painting, tooltips, size-to-fit, printing, searching and editor seeding.
        /// </summary>
        public static IStringFormatter StringFormat = new FormatString();
        public static IStringFormatter TimeFormat = new FormatTime();
        public static IStringFormatter TimeFormatMilliseconds = new FormatTimeMilliseconds();
        public static IStringFormatter TimeSpanFormat = new FormatTimeSpan();
        public static IStringFormatter DoubleFormat = new FormatDouble();
        public static IStringFormatter IntFormat = new FormatInt();
        public static IStringFormatter IPFormat = new FormatIP();
        public static IStringFormatter GUIDFormat = new FormatGUID();
        /// <summary>
        /// Static, so it is shared by every instance of the control. SelectRowColumn2 overwrites it
        /// on each double-click that lands on a data row.
        /// </summary>
        private static IObjectList _objectSelected = null;
        /// <summary>
        /// True while an in-place editor is shown. While it is set, arrow, page and Delete keys do
        /// not move the selection, so typing stays in the editor.
        /// </summary>
        private bool _editorVisible;

        /// <summary>
        /// Called on a double-click edit with the visible-row number that was under the mouse, not
        /// the LightData index.
        /// </summary>
        public INotifiableRowDoubleClicked NotifyDoubleClickedRow;
        /// <summary>
        /// Guards adds, clears and the VisibleRowCount count of LightData. Some paths still touch
        /// LightData without this lock, such as AddRowItemScrollToAndEdit and the sort inside
        /// CopyDataFrom.
        /// </summary>
        protected object dataLock = new object();

        /// <summary>
        /// Used with BeginInvoke to re-run AdjustAndUpdate and SetScrollBars on the UI thread when
        /// a worker thread calls them.
        /// </summary>
        private delegate void AdjustAndUpdateCallback();

        private delegate void SetScrollBarsCallback();

        /// <summary>
        /// columnChanged is the header's DataColumnNumber, or 0 on the column-0 path, and itemIndex
        /// is the LightData index of the edited row.
        /// </summary>
        public delegate void LightListViewEditCompleteEventHandler(IObjectList item, int columnChanged, int itemIndex);

        public delegate void LightListViewEditStartEventHandler(IObjectList item, int columnChanged, int itemIndex);

        #region Fields

        /// <summary>
        /// Created lazily in PaintMasterTitle as a bold copy of Font when null. DisposeMain
        /// disposes whatever font is held here, including one assigned from outside.
        /// </summary>
        public Font MasterTitleFont;
        /// <summary>
        /// Replaced by the MasterTitleColor setter and disposed in DisposeMain. It is only used
        /// when the control is enabled.
        /// </summary>
        private Brush _masterTitleTextBrush;
        /// <summary>
        /// _regularFont and _underlineFont are built once from Font by GetCellFont and reused
        /// afterwards.
        /// </summary>
        private Font _regularFont;
        private Font _underlineFont;
        /// <summary>
        /// Bold font two points larger than Font, created on first need by PrintCell for printed
        /// group rows.
        /// </summary>
        private Font _collapsibleHeaderFont;

        public Color BorderColor = SystemColors.ControlLight;
        public Color MasterTitleBackgroundColor1 = Color.FromArgb(225, 237, 255);
        public Color MasterTitleBackgroundColor2 = Color.FromArgb(180, 213, 255);
        private Color _masterTitleColor = Color.FromArgb(21, 66, 139);

        private bool _columnsSizable = false;
        private bool _columnsRearrangable = false;
        /// <summary>
        /// Pixel margin for border hit-testing and the smallest width a column can be dragged to.
        /// It also keeps a dragged column at least this far short of the control width.
        /// </summary>
        private const int MinHeaderWidth = 5;
        /// <summary>
        /// Cache of semi-transparent brushes keyed by row background colour. GetCellBrush50 fills
        /// it and DisposeMain disposes every entry.
        /// </summary>
        private readonly List<ColorAndBrush> _brushes50 = new List<ColorAndBrush>();
        /// <summary>
        /// Three shared formats returned by GetStringFormat. All share vertical centring, ellipsis
        /// trimming and no wrap, and they are disposed with the control, so callers must not
        /// dispose or change them.
        /// </summary>
        private readonly StringFormat _centerStringFormat = new StringFormat
        {
            Alignment = StringAlignment.Center,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        private readonly StringFormat _nearStringFormat = new StringFormat
        {
            Alignment = StringAlignment.Near,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        private readonly StringFormat _farStringFormat = new StringFormat
        {
            Alignment = StringAlignment.Far,
            LineAlignment = StringAlignment.Center,
            Trimming = StringTrimming.EllipsisCharacter,
            FormatFlags = StringFormatFlags.NoWrap
        };

        /// <summary>
        /// Row numbers stored by DenyRowAdd. The list holds each number at most once.
        /// </summary>
        private ArrayList _denyEditInRowList;
        private bool _stretchLast = true;
        private bool _showIcons = true;
        private int _cellHeight = 20;
        private ArrayList _lightHeaders;
        private ArrayList _lightData;
        /// <summary>
        /// X is a LightHeaders index and Y counts visible rows. (-1,-1) means nothing is selected,
        /// and Y equal to LightData.Count is the blank row after the data.
        /// </summary>
        private Point _cellSelected = new Point(-1, -1);
        /// <summary>
        /// Snapshot that PaintControl draws while painting is frozen. It is rebuilt only after
        /// being disposed on unfreeze.
        /// </summary>
        private Image _frozenView;
        /// <summary>
        /// Picture of the pressed header, made in PaintHeaders when a drag can start. OnMouseUp
        /// disposes it.
        /// </summary>
        private Bitmap _columnHeaderDragBitmap;
        /// <summary>
        /// Keyed by the LightData index of the row, so sorting or moving rows changes which object
        /// an entry applies to.
        /// </summary>
        private readonly Dictionary<int, RowEditPermissions> _rowPermissionsDictionary = new Dictionary<int, RowEditPermissions>();

        /// <summary>
        /// Hovered cell in the same coordinates as _cellSelected: a header index and a visible-row
        /// number. (-1,-1) when the pointer is not over a cell.
        /// </summary>
        private Point _cellMouseOver = new Point(-1, -1);
        /// <summary>
        /// Header index under the pointer while it is in the header row, otherwise -1. OnMouseDown
        /// reads it to tell a header press from a cell click.
        /// </summary>
        private int _columnMouseOver = -1;
        /// <summary>
        /// Header pressed but not yet dragged. PaintHeaders turns it into _columnDragging and
        /// resets it to -1 once the drag bitmap exists.
        /// </summary>
        private int _columnMouseDown = -1;
        /// <summary>
        /// Header index being dragged. OnMouseUp moves it after the drop column or sorts it when
        /// dropped on itself.
        /// </summary>
        private int _columnDragging = -1;
        /// <summary>
        /// Top-left position at which the semi-transparent drag picture is drawn.
        /// </summary>
        private Point _dragPoint;
        /// <summary>
        /// Holds the mouse x of the press until PaintHeaders subtracts the header's left edge. From
        /// then on it is the grab offset inside the header, keeping that point under the cursor.
        /// </summary>
        private int _dragOffset;
        private bool _dragging;
        /// <summary>
        /// Header whose width follows the mouse while the left button is held on a border,
        /// otherwise -1.
        /// </summary>
        private int _columnSizing = -1;
        private ImageList _smallImageList;
        private bool _alternateDataColor;

        /// <summary>
        /// X is the header index and Y the LightData index where the next printed page starts.
        /// (-1,-1) after the last page.
        /// </summary>
        private Point _printIndex = new Point(-1, -1);
        /// <summary>
        /// Becomes true once any page leaves columns for a later page. From then on page labels
        /// carry a letter suffix.
        /// </summary>
        private bool _pageWiderThanPrintGc;
        /// <summary>
        /// Y is the page-row number and X the zero-based letter for horizontal slices of that page
        /// row.
        /// </summary>
        private Point _pageNumber = new Point(1, 1);

        /// <summary>
        /// Cell last opened in an editor. The CellSelected setter clears it, and ProcessCmdKey
        /// compares it before moving so that Tab keeps editing.
        /// </summary>
        private Point _lastEditPosition = new Point(-1, -1);
        /// <summary>
        /// LightData index and header index captured by EditRowItem. EditStart and EditComplete
        /// read them later because the editor events carry no cell.
        /// </summary>
        private int rowEditingIndex;
        private int columnEditing;
        /// <summary>
        /// Set by this class's SuspendLayout and cleared by ResumeLayout. While set, PaintControl
        /// paints the cached bitmap instead of live contents.
        /// </summary>
        private bool _freezePainting = false;

        #endregion Fields

        #region Properties

        public string Title { get; set; }

        public bool MasterTitle { get; set; }

        public ICellDrawFilter CustomDrawFilter { get; set; }

        /// <summary>
        /// One slot per image in SmallImageList, filled lazily by GetCachedImage. Setting
        /// SmallImageList resets it to null.
        /// </summary>
        private IList<Image> CachedImages { get; set; }
        /// <summary>
        /// Replaced at the start of every PaintElements call with the pen for grid lines and a text
        /// brush that greys out when disabled.
        /// </summary>
        private CellDisplayHelper DisplayHelper { get; set; }

        #endregion Properties

        #region Item Handling

        /// <summary>
        /// Data columns are shared across headers, if there are multiple headers with the same datacolumnnumber, then only the first one is returned.
        /// </summary>
        /// <param name="columnNumber"></param>
        /// <returns></returns>
        public int ColumnWidth(int columnNumber)
        {
            int retVal = -1;
            // Fast path: when the header at the same position already shows that data column, it
            // is returned without a scan. Only numbers smaller than the header count get past this
            // guard, so a data column numbered at or above LightHeaders.Count gives -1.
            if ((columnNumber >= 0) && (LightHeaders.Count > columnNumber))
            {
                LightListViewHeader firstHeader = _lightHeaders[columnNumber] as LightListViewHeader;
                if (firstHeader != null && firstHeader.DataColumnNumber == columnNumber)
                {
                    LightListViewHeader header = _lightHeaders[columnNumber] as LightListViewHeader;
                    if (header != null)
                        retVal = header.Width;
                    return retVal;
                }

                // Slow path: the first header in list order with a matching DataColumnNumber wins.
                // Example: headers showing data columns [2,0,1] and columnNumber 1 skip the fast
                // path, because position 1 shows 0, and find the header at position 2.
                foreach (LightListViewHeader header in _lightHeaders)
                {
                    if (header.DataColumnNumber == columnNumber)
                    {
                        retVal = header.Width;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Swaps two LightData entries by index. Nothing happens for out-of-range indexes or when
        /// both indexes are equal.
        /// </summary>
        private void ExchangeRows(int row1, int row2)
        {
            if ((row1 >= 0) && (row1 < LightData.Count) && (row2 >= 0) && (row2 < LightData.Count) && (row2 != row1))
            {
                IObjectList row1Object = LightData[row1] as IObjectList;

                LightData[row1] = LightData[row2];
                LightData[row2] = row1Object;

                IObjectList oL1 = LightData[row1] as IObjectList;
                IObjectList oL2 = LightData[row2] as IObjectList;
                // The background colours are swapped back after the rows change places, so the
                // alternating bands stay with the positions instead of travelling with the rows.
                if ((oL2 != null) && (oL1 != null))
                {
                    if (oL1.BackgroundColor != oL2.BackgroundColor)
                    {
                        Color cSwap = oL1.BackgroundColor;
                        oL1.BackgroundColor = oL2.BackgroundColor;
                        oL2.BackgroundColor = cSwap;
                    }
                }
                panelSpreadSheet.Refresh();
            }
        }

        /// <summary>
        /// Swaps the selected row with the nearest visible row above it, skipping hidden rows
        /// between them.
        /// </summary>
        public void MoveFirstSelectedItemUp()
        {
            IObjectList oL1 = SelectedRowObject();
            if (oL1 != null)
            {
                int thisSelected = LightData.IndexOf(SelectedRowObject());
                if (thisSelected > 0)
                {
                    int foundVisible = -1;
                    for (int i = thisSelected - 1; i >= 0; i--)
                    {
                        IObjectList oL2 = LightData[i] as IObjectList;
                        if (oL2 != null && oL2.Visible)
                        {
                            foundVisible = i;
                            break;
                        }
                    }

                    if (foundVisible != -1)
                    {
                        // The selection is moved before the swap because ExchangeRows repaints.
                        // The selected row becomes exactly one visible row higher, so the
                        // visible-row number drops by one.
                        CellSelected = new Point(CellSelected.X, CellSelected.Y - 1);
                        ExchangeRows(thisSelected, foundVisible);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when no row is selected or when no visible row follows the selected one in
        /// LightData.
        /// </summary>
        public bool IsBottomVisibleItemSelected()
        {
            bool retVal = true;
            IObjectList oL1 = SelectedRowObject();
            if (oL1 != null)
            {
                int thisSelected = LightData.IndexOf(oL1);
                if (thisSelected < LightData.Count - 1)
                {
                    for (int i = thisSelected + 1; i < LightData.Count; i++)
                    {
                        if (LightData[i] is IObjectList oL2)
                        {
                            if (oL2.Visible)
                            {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Mirror of IsBottomVisibleItemSelected: true when nothing is selected or no visible row
        /// precedes the selected row.
        /// </summary>
        public bool IsTopVisibleItemSelected()
        {
            bool retVal = true;
            IObjectList oL1 = SelectedRowObject();
            if (oL1 != null)
            {
                int thisSelected = LightData.IndexOf(oL1);
                if (thisSelected > 0)
                {
                    for (int i = thisSelected - 1; i >= 0; i--)
                    {
                        if (LightData[i] is IObjectList oL2)
                        {
                            if (oL2.Visible)
                            {
                                retVal = false;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Swaps the selected row with the nearest visible row below it and moves the selection
        /// down by one visible row first.
        /// </summary>
        public void MoveLastSelectedItemDown()
        {
            IObjectList oL1 = SelectedRowObject();
            if (oL1 != null)
            {
                int thisSelected = LightData.IndexOf(SelectedRowObject());
                if (thisSelected < LightData.Count - 1)
                {
                    int foundVisible = -1;
                    for (int i = thisSelected + 1; i < LightData.Count; i++)
                    {
                        if (LightData[i] is IObjectList oL2)
                        {
                            if (oL2.Visible)
                            {
                                foundVisible = i;
                                break;
                            }
                        }
                    }

                    if (foundVisible != -1)
                    {
                        CellSelected = new Point(CellSelected.X, CellSelected.Y + 1);
                        ExchangeRows(thisSelected, foundVisible);
                    }
                }
            }
        }

        /// <summary>
        /// Turns the visible-row number in CellSelected.Y into the row object by counting visible
        /// rows. Example: visibility [T,F,T] and Y=1 returns the row at LightData index 2.
        /// </summary>
        public IObjectList SelectedRowObject()
        {
            IObjectList retVal = null;
            if ((CellSelected.Y >= 0) && (CellSelected.Y < _lightData.Count))
            {
                int visCount = 0;
                for (int i = 0; i < _lightData.Count; i++)
                {
                    retVal = LightData[i] as IObjectList;
                    if (retVal != null && retVal.Visible)
                    {
                        // The count goes up only on visible rows. retVal is reset to null below so
                        // that running past the end returns null instead of the last row seen.
                        if (CellSelected.Y == visCount++)
                            break;
                    }
                    retVal = null;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Cell text equal to this marker is shown as blank in tooltips and editors. A row whose
        /// ToString() equals it only lets column 0 be edited.
        /// </summary>
        public string EmptyRowMarker { get; set; }

        public bool StretchLast
        {
            get => _stretchLast;
            set => _stretchLast = value;
        }
        public bool ShowIcons
        {
            get => _showIcons;
            set => _showIcons = value;
        }
        public bool ColumnsSizable
        {
            get => _columnsSizable;
            set => _columnsSizable = value;
        }
        public bool ColumnsRearrangable
        {
            get => _columnsRearrangable;
            set => _columnsRearrangable = value;
        }
        public bool ColumnsSortable { get; set; }
        public bool HotTracking { get; set; }

        [DefaultValue(20)]
        [Category("Behavior")]
        [Description("Cell height can be changed, but should not be changed dynamically..")]
        [RefreshProperties(RefreshProperties.All)]
        public int CellHeight
        {
            get => _cellHeight;
            set
            {
                // Zero or negative heights are ignored, because many computations divide by
                // CellHeight.
                if (value > 0)
                {
                    _cellHeight = value;
                }
            }
        }

        /// <summary>
        /// Note using ColumnSorted to actually sort the LightListData will not work.
        /// It may cause an application to hang eventually.
        /// The reason for this is that the Sort method uses the Compare
        /// implementation of the type being sorted and this Compare implementation
        /// cannot handle comparing elements that have no corresponding column.
        /// Use SortData before adding the objectlists, or add some logic in your compare method
        /// to handle empty cells.
        /// </summary>
        public int ColumnSorted { get; set; }
        public bool HideSelection { get; set; }
        /// <summary>
        /// Enables in-cell editing on double-click and F2, and the special column-0 commit path in
        /// EditComplete.
        /// </summary>
        public bool ICE_enabled { get; set; }
        public bool PromptClickInFirstBlankRow { get; set; }

        /// <summary>
        /// Same count as VisibleRowCount but without taking dataLock. Entries that are not
        /// IObjectList are skipped here instead of going through Cast.
        /// </summary>
        public int ViewCount => LightData.Cast<object>().Select(t => t as IObjectList).Count(item => item is { Visible: true });

        public Point CellSelected
        {
            get => _cellSelected;
            set
            {
                // The stored point is not clamped, but the event reports X and Y as -1 when they
                // are past the header or row count. Example: Y equal to LightData.Count, the blank
                // row, is reported as -1.
                _cellSelected = value;
                // Any selection change ends the Tab-to-edit chain that ProcessCmdKey keeps through
                // _lastEditPosition.
                _lastEditPosition = new Point(-1, -1);
                if (SelectionChangedEvent != null)
                {
                    Point p = value;
                    if (LightHeaders == null || p.X >= LightHeaders.Count)
                        p.X = -1;
                    if (LightData == null || p.Y >= LightData.Count)
                        p.Y = -1;
                    EventArgs e = new SelectionEventArgs(p);
                    SelectionChangedEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Created on first read, so DenyRowAdd and DenyRowRemove never see null.
        /// </summary>
        protected ArrayList DenyEditInRowList
        {
            get => _denyEditInRowList ?? (_denyEditInRowList = new ArrayList());
            set => _denyEditInRowList = value;
        }

        public ArrayList LightHeaders
        {
            // The lists are created on first read. Many members use _lightHeaders and _lightData
            // directly, so they depend on these getters having run at least once, as they do when
            // SetScrollBars runs in the constructor.
            get => _lightHeaders ?? (_lightHeaders = new ArrayList());
            set => _lightHeaders = value;
        }

        public ArrayList LightData
        {
            get => _lightData ?? (_lightData = new ArrayList());
            set => _lightData = value;
        }

        /// <summary>
        /// PaintControl disposes the image held here when painting unfreezes, so a caller that
        /// reads it must not keep the reference past that point.
        /// </summary>
        public Image FrozenView
        {
            get => _frozenView;
            set => _frozenView = value;
        }

        #endregion Properties

        #region Scrolling

        /// <summary>
        /// True when the selection is on a real data cell: a header index in range and a
        /// visible-row number below the row count.
        /// </summary>
        private bool CellSelectedInPopulatedGrid => CellSelected.X >= 0 && CellSelected.X < _lightHeaders.Count && CellSelected.Y >= 0 && CellSelected.Y < _lightData.Count;

        /// <summary>
        /// True when the selection sits on the blank row just after the data, whose visible-row
        /// number equals LightData.Count.
        /// </summary>
        private bool CellSelectedInFirstEmptyRow => CellSelected.X >= 0 && CellSelected.X < _lightHeaders.Count && CellSelected.Y == _lightData.Count;

        /// <summary>
        /// Total pixel width of visible headers, i.e. the scrollable content width SetScrollBars
        /// compares with the control width.
        /// </summary>
        private int HeaderWidth => ((LightHeaders.Cast<LightListViewHeader>()
            .Where(lightHeader => lightHeader.Visible)
            .Select(lightHeader => lightHeader.Width)).Sum());

        #endregion Scrolling

        #region Selection

        public int VisibleRowCount
        {
            get
            {
                // Cast requires every entry to be an IObjectList or null. Null entries are not
                // counted.
                lock (dataLock)
                {
                    return LightData.Cast<IObjectList>().Count(item => (item != null) && item.Visible);
                }
            }
        }

        /// <summary>
        /// Resets the selection through the property, so SelectionChangedEvent fires with (-1,-1),
        /// then repaints.
        /// </summary>
        public void ClearSelection()
        {
            CellSelected = new Point(-1, -1);
            Refresh();
        }

        #endregion

        #region Editing

        /// <summary>
        /// Deny edit in a row.
        /// </summary>
        /// <param name="row">row to deny edit in</param>
        public void DenyRowAdd(int row)
        {
            // Adds a row number once. Duplicates are ignored.
            if (!DenyEditInRowList.Contains(row))
                DenyEditInRowList.Add(row);
        }

        /// <summary>
        /// Allow edit in a row.
        /// </summary>
        /// <param name="row">row to allow edit in</param>
        public void DenyRowRemove(int row)
        {
            if (DenyEditInRowList.Contains(row))
                DenyEditInRowList.Remove(row);
        }

        /// <summary>
        /// Adds or replaces the permission for a LightData index. EditRowItem reads it through
        /// GetRowEditPermissions.
        /// </summary>
        public void RowEditPermissionsAddOrModify(int row, RowEditPermissions permission)
        {
            if (!_rowPermissionsDictionary.ContainsKey(row))
            {
                _rowPermissionsDictionary.Add(row, permission);
            }
            else
            {
                _rowPermissionsDictionary[row] = permission;
            }
        }

        public void RowEditPermissionsRemove(int row)
        {
            _rowPermissionsDictionary.Remove(row);
        }

        /// <summary>
        /// Rows without an entry report NotSet, which EditRowItem treats as editable.
        /// </summary>
        public RowEditPermissions GetRowEditPermissions(int row)
        {
            if (_rowPermissionsDictionary.ContainsKey(row))
            {
                return _rowPermissionsDictionary[row];
            }

            return RowEditPermissions.NotSet;
        }

        public void RowEditPermissionsClearAll()
        {
            _rowPermissionsDictionary.Clear();
        }
        #endregion Editing

        #region Columns

        protected int VisibleColumnCount__UNUSED() =>
            LightHeaders.Cast<object>().Select((_, i) => _lightHeaders[i] as LightListViewHeader)
                .Count(lvh => lvh is { Visible: true });

        /// <summary>
        /// Returns the index of the first visible header, or -1 when none is visible.
        /// </summary>
        protected int FirstVisibleColumn()
        {
            int retVal = -1;
            for (int i = 0; i < LightHeaders.Count; i++)
            {
                if (_lightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns columnStart itself when no visible header lies to its right, so Right-arrow
        /// stays put at the last visible column.
        /// </summary>
        private int NextVisibleColumn(int columnStart)
        {
            int retVal = columnStart;
            for (int i = columnStart + 1; i < LightHeaders.Count; i++)
            {
                if (_lightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns columnStart when nothing visible lies to its left.
        /// </summary>
        private int PreviousVisibleColumn(int columnStart)
        {
            int retVal = columnStart;
            for (int i = columnStart - 1; i >= 0; i--)
            {
                if (_lightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the index of the last visible header, or -1 when none is visible. Painting uses
        /// it to stretch that column to the right edge.
        /// </summary>
        protected int LastVisibleColumn()
        {
            int retVal = -1;
            for (int i = LightHeaders.Count - 1; i >= 0; i--)
            {
                if (_lightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }

        #endregion

        #region Rows

        /// <summary>
        /// Maps a visible-row number to a LightData index, returning the number unchanged when no
        /// row is hidden. Example: visibility [T,F,T,T] and rowNumber 2 give index 3; a number past
        /// the last visible row gives 0.
        /// </summary>
        private int VisibleRowNumber(int rowNumber)
        {
            int retVal = 0;
            if (AllRowsVisible())
            {
                retVal = rowNumber;
            }
            else
            {
                int visCount = 0;
                for (int i = 0; i < _lightData.Count; i++)
                {
                    if (LightData[i] is IObjectList oL1)
                    {
                        if (oL1.Visible)
                        {
                            if (visCount++ == rowNumber)
                            {
                                retVal = i;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// True only when every entry is a visible IObjectList. An empty list gives true.
        /// </summary>
        private bool AllRowsVisible()
        {
            return LightData.Cast<IObjectList>().All(item => (item != null) && item.Visible);
        }

        #endregion

        #region Hyperlink

        /// <summary>
        /// SelectionChangedEvent carries SelectionEventArgs. ObjectSelectedEvent carries
        /// SelectedLightListObjectEventArgs from SelectRowColumn2.
        /// </summary>
        public event EventHandler SelectionChangedEvent;
        public event EventHandler ObjectSelectedEvent;
        public event EventHandler VisibleRowCountChanged;
        /// <summary>
        /// Raised by a double-click on the blank row after the data. Subscribing also makes
        /// SetScrollBars reserve one more row of height for that blank row.
        /// </summary>
        public event EventHandler RequestNewRow;
        /// <summary>
        /// Raised by Delete when a data row is selected. The control removes nothing itself; the
        /// handler must.
        /// </summary>
        public event EventHandler RequestDeleteRow;

        /// <summary>
        /// Turns on underlined painting and the hand cursor for the header whose DataColumnNumber
        /// equals HyperLinkColumnID.
        /// </summary>
        public bool HasHyperLinkColumn { get; set; }

        /// <summary>
        /// Compared with header DataColumnNumber values, not header positions.
        /// </summary>
        public int HyperLinkColumnID { get; set; }

        /// <summary>
        /// Write-only. The handler is attached to the panel's MouseClick only if HasHyperLinkColumn
        /// is already true when it is assigned, and is never detached.
        /// </summary>
        public MouseEventHandler HyperLinkClick
        {
            set
            {
                if (HasHyperLinkColumn)
                {
                    panelSpreadSheet.MouseClick += value;
                }
            }
        }

        #endregion Hyperlink

        /// <summary>
        /// Returns the hovered cell as a header index and visible-row number, or (-1,-1).
        /// </summary>
        public Point GetMouseOverCoord()
        {
            return _cellMouseOver;
        }

        public ImageList SmallImageList
        {
            get => _smallImageList;
            set
            {
                // Clearing CachedImages makes GetCachedImage rebuild its slots from the new list
                // on next use.
                _smallImageList = value;
                CachedImages = null;
            }
        }

        public Color MasterTitleColor
        {
            get => _masterTitleColor;

            set
            {
                // A new brush is made only when the colour changes, and the old one is disposed
                // first.
                if (_masterTitleColor != value)
                {
                    _masterTitleTextBrush?.Dispose();
                    _masterTitleColor = value;
                    _masterTitleTextBrush = new SolidBrush(value);
                }
            }
        }

        /// <summary>
        /// When set, PrintHeaders scales the column widths down to the page width before printing.
        /// </summary>
        protected bool FitToWidthForPrint { get; set; }

        /// <summary>
        /// When set, a printed group-row icon does not switch the row text to the larger bold font.
        /// </summary>
        protected bool IconIsNotCollapsible { get; set; }

        #region Construction

        /// <summary>
        /// The order matters: property defaults come first, then InitializeComponent creates the
        /// panel and scroll bars that SetScrollBars positions.
        /// </summary>
        public LightListViewControl()
        {
            LockPaintingToImage = false;
            UseTreeExpanders = false;
            SmallImageList = null;
            HotTracking = false;
            ColumnsSortable = false;
            ColumnsRearrangable = false;
            ICE_enabled = false;
            // The initial brush is made here because the MasterTitleColor setter only builds one
            // when the colour changes.
            _masterTitleTextBrush = new SolidBrush(MasterTitleColor);
            InitializeComponent();
            panelSpreadSheet.MouseWheel += LightListViewMouseWheel;
            // Besides sizing the scroll bars, this reads LightHeaders and LightData through their
            // properties, which creates both lists.
            SetScrollBars();
            EmptyRowMarker = "DO NOT TRANSLATE";
        }

        /// <summary>
        /// Needed for all cells to be refreshed at the end
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LightListViewMouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0 && vScrollBar1.Visible)
            {
                // Each wheel notch of 120 scrolls four rows in the opposite direction, clamped to
                // [0, Maximum]. Example: Delta 120 and CellHeight 20 give -4×20 = -80 pixels, so
                // from Value 100 the bar moves to 20.
                vScrollBar1.Value = Math.Max(0, Math.Min(((-1 * e.Delta / 30) * CellHeight) + vScrollBar1.Value, vScrollBar1.Maximum));
            }
            panelSpreadSheet.Refresh();
        }

        /// <summary>
        /// Copies in a fixed order. Settings come first so that ColumnsSortable and ColumnSorted
        /// are set before rows arrive; columns come next because sorting rows in CopyDataFrom calls
        /// Compare on the new headers.
        /// </summary>
        public void CopyFrom(LightListViewControl source)
        {
            if (source != null)
            {
                // Each step is virtual so a subclass can extend or replace one part of the copy.
                CopySettingsFrom(source);
                CopyColumnsFrom(source);
                CopyDataFrom(source);
                CopyImagesFrom(source);
            }
        }

        /// <summary>
        /// The order within matters only where setters have side effects. AlternateDataColor
        /// recolours rows when it changes, and MasterTitleColor rebuilds its brush.
        /// </summary>
        protected virtual void CopySettingsFrom(LightListViewControl source)
        {
            ColumnsRearrangable = source.ColumnsRearrangable;
            ColumnsSortable = source.ColumnsSortable;
            ColumnsSizable = source.ColumnsSizable;
            StretchLast = source.StretchLast;
            ShowIcons = source.ShowIcons;
            CellHeight = source.CellHeight;
            ColumnSorted = source.ColumnSorted;
            HideSelection = source.HideSelection;
            AlternateDataColor = source.AlternateDataColor;
            MasterTitle = source.MasterTitle;
            MasterTitleBackgroundColor1 = source.MasterTitleBackgroundColor1;
            MasterTitleBackgroundColor2 = source.MasterTitleBackgroundColor2;
            MasterTitleColor = source.MasterTitleColor;
            // The title font is cloned because DisposeMain disposes MasterTitleFont, and two
            // controls must not dispose one font.
            MasterTitleFont = source.MasterTitleFont != null ? (Font)source.MasterTitleFont.Clone() : null;
            UseTreeExpanders = source.UseTreeExpanders;
            Font = source.Font;
        }

        /// <summary>
        /// Headers are recreated through the AddColumn overload without an editor, so in-place
        /// editors are not carried over.
        /// </summary>
        protected virtual void CopyColumnsFrom(LightListViewControl source)
        {
            for (int i = 0; i < source.LightHeaders.Count; i++)
            {
                if (source.LightHeaders[i] is LightListViewHeader header)
                {
                    AddColumn(header.Title, header.Width, header.Visible, header.DataColumnNumber, header.Compare, header.StringFormatter, header.ColumnAlignment, header.HeaderTextAlignment);
                }
            }
        }

        /// <summary>
        /// Rows are added under dataLock, then sorted only if the copied settings call for it. Rows
        /// are then recoloured, the scroll bars resized and the row-count event raised.
        /// </summary>
        protected virtual void CopyDataFrom(LightListViewControl source)
        {
            foreach (object o in source.LightData)
            {
                if (o is IObjectList oL)
                {
                    lock (dataLock)
                    {
                        LightData.Add(oL);
                    }
                }
            }
            // Sorting needs |ColumnSorted| between 1 and the header count, because Compare indexes
            // LightHeaders with it.
            if (ColumnsSortable)
            {
                if ((Math.Abs(ColumnSorted) > 0) && (Math.Abs(ColumnSorted) <= _lightHeaders.Count))
                {
                    LightData.Sort(this);
                }
            }
            UpdateRowColoring(false);
            AdjustAndUpdate();
            OnVisibleRowCountChanged();
        }

        protected virtual void CopyImagesFrom(LightListViewControl source)
        {
            SmallImageList = source.SmallImageList;
        }

        #endregion Construction

        #region Sort

        /// <summary>
        /// Always sorts ascending on the given header: ColumnSorted becomes columnSortBy + 1, e.g.
        /// 2 becomes 3.
        /// </summary>
        public void UpdateSort(int columnSortBy)
        {
            if (ColumnsSortable)
            {
                if ((columnSortBy >= 0) && (columnSortBy < _lightHeaders.Count))
                {
                    ColumnSorted = columnSortBy + 1;
                    LightData.Sort(this);
                    UpdateRowColoring(true);   
                }
            }
        }

        /// <summary>
        /// Implements the header-click sort toggle. Example: with ColumnSorted 3, a click on header
        /// 2 reverses LightData and sets -3. A click on header 0 instead sorts ascending and sets
        /// 1.
        /// </summary>
        public void SortData(int columnSortBy)
        {
            // Same header as the current sort: the list is reversed instead of sorted again, and
            // the method returns early without recolouring rows.
            if (columnSortBy == Math.Abs(ColumnSorted) - 1)
            {
                if (ColumnsSortable)
                {
                    LightData.Reverse();
                }
                // The sign flips even when ColumnsSortable is false, so the header's arrow can
                // change while the data keeps its order.
                ColumnSorted *= -1;
                return;
            }
            else
            {
                if (ColumnsSortable)
                {
                    if ((columnSortBy >= 0) && (columnSortBy < _lightHeaders.Count))
                    {
                        ColumnSorted = columnSortBy + 1;
                        LightData.Sort(this);
                    }
                }
            }

            UpdateRowColoring(true);
        }

        /// <summary>
        /// Recolours only on a real change. SearchTreeForTextMatch and SelectRowColumn set it false
        /// then true to force a recolour after visibility changes.
        /// </summary>
        public bool AlternateDataColor
        {
            get => _alternateDataColor;

            set
            {
                if (_alternateDataColor != value)
                {
                    _alternateDataColor = value;
                    UpdateRowColoring(true);
                }
            }
        }

        /// <summary>
        /// Sorts whenever a sort column is set, without checking ColumnsSortable or the header
        /// range. ColumnSorted must therefore point at an existing header.
        /// </summary>
        public void ForceSortUpdate()
        {
            if (ColumnSorted != 0)
            {
                LightData.Sort(this);
                UpdateRowColoring();
            }
        }

        /// <summary>
        /// Gives every row either Window or Highlight as its background. Both are painted at low
        /// alpha by GetCellBrush50. Does nothing while LockPaintingToImage is set.
        /// </summary>
        public void UpdateRowColoring(bool doRefresh = true)
        {
            if (!LockPaintingToImage)
            {
                bool useColor = false;
                foreach (IObjectList oL in LightData)
                {
                    if (oL != null)
                    {
                        // Example with alternation on and visibility [T,F,T]: row 0 gets Window,
                        // row 1 gets Highlight, row 2 gets Highlight. Visible rows still alternate
                        // because only visible rows flip the flag.
                        oL.BackgroundColor = useColor ? SystemColors.Highlight : SystemColors.Window;
                        if (_alternateDataColor)
                        {
                            if (oL.Visible)
                            {
                                useColor = !useColor;
                            }
                        }
                    }
                }

                if (doRefresh)
                {
                    panelSpreadSheet.Refresh();
                }
            }
        }

        /// <summary>
        /// Colours rows in six bands of count/6 rows, each band moving one colour component between
        /// 0 and 255 while the others hold. Lists of fewer than six rows are left unchanged.
        /// </summary>
        public void Rainbowify()
        {
            int listCount = LightData.Count;
            int setLength = listCount / 6;
            if (setLength == 0)
            {
                return;
            }

            // Per-row step inside a band. Example: 60 rows give setLength 10 and step 25.5, so row
            // 13 (band 1, position 3) sets green to 255 − 76 = 179.
            float colorStep = (float)255 / setLength;
            int green = 0, red = 0, blue = 0;
            for (int i = 0; i < listCount; i++)
            {
                if (LightData[i] is IObjectList oL)
                {
                    // When the count is not a multiple of six, trailing rows have i/setLength of 6
                    // or more, match no case and reuse the last computed colour. Example: 65 rows
                    // give setLength 10, and rows 60–64 repeat row 59's colour.
                    switch (i / setLength)
                    {
                        case 0:
                            if (i % setLength == 0)
                            {
                                green = 255;
                                blue = 0;
                            }
                            red = (int)(colorStep * (i % setLength));
                            break;

                        case 1:
                            if (i % setLength == 0)
                            {
                                red = 255;
                                blue = 0;
                            }
                            green = 255 - (int)(colorStep * (i % setLength));
                            break;

                        case 2:
                            if (i % setLength == 0)
                            {
                                red = 255;
                                green = 0;
                            }
                            blue = (int)(colorStep * (i % setLength));
                            break;

                        case 3:
                            if (i % setLength == 0)
                            {
                                blue = 255;
                                green = 0;
                            }
                            red = 255 - (int)(colorStep * (i % setLength));
                            break;

                        case 4:
                            if (i % setLength == 0)
                            {
                                blue = 255;
                                red = 0;
                            }
                            green = (int)(colorStep * (i % setLength));
                            break;

                        case 5:
                            if (i % setLength == 0)
                            {
                                green = 255;
                                red = 0;
                            }
                            blue = 255 - (int)(colorStep * (i % setLength));
                            break;
                    }
                    // Alpha 100 out of 255. PaintCell still draws these colours through
                    // GetCellBrush50, which replaces the alpha with 50.
                    oL.BackgroundColor = Color.FromArgb(100, green, red, blue);
                }
            }
            panelSpreadSheet.Refresh();
        }

        /// <summary>
        /// Called by ArrayList.Sort. Requires ColumnSorted to be non-zero and within the header
        /// count. Pairs where either side is not an IObjectList compare as equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            int retVal = 0;
            // ColumnSorted is one-based and signed. Example: -3 selects header index 2, sorted
            // descending.
            var id = Math.Abs(ColumnSorted) - 1;
            var header = LightHeaders[id] as LightListViewHeader;
            if (header != null)
            {
                var compare = header.Compare; // Cache the property

                if (x is IObjectList oL1 && y is IObjectList oL2)
                {
                    retVal = compare.Compare(oL1.GetColumnObjectData(header.DataColumnNumber), oL2.GetColumnObjectData(header.DataColumnNumber));
                    // Descending order reuses the header's comparer and negates its result.
                    if (ColumnSorted < 0)
                    {
                        retVal *= -1;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Makes the row at position carry value in data column objectDataPos. If it does not, the
        /// first later row whose cell text matches is swapped into place. Returns false when no
        /// later row matches. Cells are compared by ToString text.
        /// </summary>
        public bool MoveRowItemToPosition(int position, int objectDataPos, object value)
        {
            bool retVal = true;
            // The last position and anything beyond it return true without any check.
            if (position < (LightData.Count - 1))
            {
                if (LightData[position] is IObjectList oL1)
                {
                    if (oL1.GetColumnObjectData(objectDataPos).ToString() != value.ToString())
                    {
                        retVal = false;
                        for (int i = position + 1; i < LightData.Count; i++)
                        {
                            if ((LightData[i] is IObjectList oL2) && (oL2.GetColumnObjectData(objectDataPos).ToString() == value.ToString()))
                            {
                                object swap = LightData[position];
                                LightData[position] = LightData[i];
                                LightData[i] = swap;
                                retVal = true;
                                break;
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Filters a tree of group rows (ImageIndex not -1) and their child rows (ImageIndex -1).
        /// Empty or blank text restores the expand state; other text hides all group rows and shows
        /// children with a matching cell.
        /// </summary>
        public void SearchTreeForTextMatch(string text)
        {
            // Alternation is switched off during the change and on afterwards so that rows are
            // recoloured once the new visibility is known.
            AlternateDataColor = false;
            if (string.IsNullOrWhiteSpace(text))
            {
                bool isTrue = false;
                foreach (object o in LightData)
                {
                    if (o is IObjectList oL)
                    {
                        // Group rows always stay visible. A group with ImageIndex 1 counts as
                        // expanded, and its following children are shown.
                        if (oL.ImageIndex != -1)
                        {
                            oL.Visible = true;
                            isTrue = oL.ImageIndex == 1;
                        }
                        else
                        {
                            // Child rows before the first group row are hidden, because isTrue
                            // starts false.
                            oL.Visible = isTrue;
                        }
                    }
                }
            }
            else
            {
                foreach (object o in LightData)
                {
                    if (o is IObjectList oL)
                    {
                        oL.Visible = false;
                        // Group rows are hidden in search mode. Only child rows are tested.
                        if (oL.ImageIndex == -1)
                        {
                            for (int i = 0; i < LightHeaders.Count; i++)
                            {
                                LightListViewHeader lvH = _lightHeaders[i] as LightListViewHeader;
                                // Case-insensitive substring test on every header's formatted
                                // text, hidden headers included. The first matching column makes
                                // the row visible.
                                if ((lvH != null) && lvH.StringFormatter.GetString(oL.GetColumnObjectData(lvH.DataColumnNumber)).ToLower().Contains(text.ToLower()))
                                {
                                    oL.Visible = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            AdjustAndUpdate();
            AlternateDataColor = true;
        }

        /// <summary>
        /// When set, rows with an ImageIndex other than -1 act as group rows. They are painted
        /// across the full width with a gradient, and clicking them expands or collapses the
        /// following children.
        /// </summary>
        public bool UseTreeExpanders { get; set; }

        #endregion

        #region Columns

        /// <summary>
        /// Makes all rows in the list after endOfVisible not visible.
        /// </summary>
        /// <param name="endOfVisible"></param>
        public void MakeAllRowsAfterNotVisible(int endOfVisible)
        {
            // endOfVisible is a LightData index, not a visible-row number. Rows keep their
            // colours; only the scroll bars and painting update.
            for(int i=endOfVisible;i<LightData.Count;i++)
            {
                if(LightData[i] is IObjectList oL)
                {
                    oL.Visible=false;
                }
            }
            AdjustAndUpdate();
        }

        /// <summary>
        /// sets all rows in the list to be visible.
        /// </summary>
        public void MakeAllRowsVisible()
        {
            // Shows every row, then resizes the scroll bars and repaints. Row colours are not
            // recomputed here.
            foreach (object o in LightData)
            {
                if (o is IObjectList oL)
                {
                    oL.Visible = true;
                }
            }
            AdjustAndUpdate();
        }

        /// <summary>
        /// Replaces the visible header with the hidden one in the same place and at the same width.
        /// The hidden header is moved next to the visible one first if they are not already
        /// neighbours.
        /// </summary>
        public void ToggleHeaders(LightListViewHeader headerVisible, LightListViewHeader headerNotVisible)
        {
            // Only a distance of exactly one counts as adjacent, in either direction. Otherwise
            // headerNotVisible is moved to just after headerVisible.
            if (Math.Abs(LightHeaders.IndexOf(headerVisible) - _lightHeaders.IndexOf(headerNotVisible)) != 1)
            {
                SwapColumns(_lightHeaders.IndexOf(headerNotVisible), LightHeaders.IndexOf(headerVisible));
            }
            // The incoming column takes the outgoing width so the layout does not shift.
            headerNotVisible.Width = headerVisible.Width;
            // Positions are looked up again after SwapColumns, because the move can change the
            // index of headerVisible. A selection on the outgoing column follows to the incoming
            // one.
            if (CellSelected.X == LightHeaders.IndexOf(headerVisible))
            {
                CellSelected = new Point(LightHeaders.IndexOf(headerNotVisible), CellSelected.Y);
            }
            headerNotVisible.Visible = true;
            headerVisible.Visible = false;
        }

        /// <summary>
        /// Whichever of the two headers is visible is swapped out for the other. Passing a null
        /// header does nothing.
        /// </summary>
        public void ToggleViewedColumn(LightListViewHeader header1, LightListViewHeader header2)
        {
            if (header1 != null && header2 != null)
            {
                if (header1.Visible)
                {
                    ToggleHeaders(header1, header2);
                }
                else
                {
                    ToggleHeaders(header2, header1);
                }
                panelSpreadSheet.Refresh();
            }
        }

        /// <summary>
        /// The base overload that all others call. Each call recomputes the scroll bars and
        /// repaints, so adding many columns repaints once per column.
        /// </summary>
        public LightListViewHeader AddColumn(string titleIn, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter, StringAlignment columnAlignment = StringAlignment.Near, StringAlignment headerTextAlignment = StringAlignment.Near)
        {
            LightListViewHeader newHeader = new LightListViewHeader(titleIn, width, visible, dataColumnNumber, compare, stringFormatter)
            {
                ColumnAlignment = columnAlignment,
                HeaderTextAlignment = headerTextAlignment
            };
            LightHeaders.Add(newHeader);
            AdjustAndUpdate();
            return newHeader;
        }

        /// <summary>
        /// editorIn must not be null, because its Control is read directly. The editor control is
        /// parented to this control and hidden until EditRowItem shows it.
        /// </summary>
        public LightListViewHeader AddColumn(string titleIn, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter, IInplaceEditor editorIn)
        {
            var newHeader = AddColumn(titleIn, width, visible, dataColumnNumber, compare, stringFormatter, StringAlignment.Near, StringAlignment.Near);
            newHeader.Editor = editorIn;
            // On first use EditRowItem moves the editor control into the panel.
            if (newHeader.Editor.Control != null)
            {
                newHeader.Editor.Control.Parent = this;
                newHeader.Editor.Control.Visible = false;
            }
            return newHeader;
        }

        /// <summary>
        /// Like the previous overload but with a column alignment, and a null editor or editor
        /// control is tolerated here.
        /// </summary>
        public LightListViewHeader AddColumn(string titleIn, int width, bool visible, int dataColumnNumber, IComparer compare, IStringFormatter stringFormatter, IInplaceEditor editorIn, StringAlignment alignment)
        {
            var newHeader = AddColumn(titleIn, width, visible, dataColumnNumber, compare, stringFormatter, StringAlignment.Near, StringAlignment.Near);
            newHeader.Editor = editorIn;
            newHeader.ColumnAlignment = alignment;
            if (newHeader.Editor?.Control != null)
            {
                newHeader.Editor.Control.Parent = this;
                newHeader.Editor.Control.Visible = false;
            }
            return newHeader;
        }

        /// <summary>
        /// Central refresh after layout or data changes: recomputes the scroll bars and repaints.
        /// It does nothing while LockPaintingToImage is set.
        /// </summary>
        public void AdjustAndUpdate()
        {
            if (!LockPaintingToImage)
            {
                // From another thread the call is queued with BeginInvoke and returns at once. The
                // work runs later on the UI thread, so the caller cannot rely on it having
                // finished.
                if (InvokeRequired)
                {
                    AdjustAndUpdateCallback textboxDel = AdjustAndUpdate;
                    BeginInvoke(textboxDel);
                }
                else
                {
                    SetScrollBars();
                    panelSpreadSheet.Refresh();
                }
            }
        }

        /// <summary>
        /// Scrolls so that the cell (header index, row number) is in view. cell.X must be a valid
        /// header index.
        /// </summary>
        public void ScrollToView(Point cell, bool keepTop)
        {
            // Clears the hover cell because, after scrolling, it would point at whatever cell now
            // lies under the old position.
            _cellMouseOver = new Point(-1, -1);
            Point scrollPoint = CellToScreenCoordinates(cell);
            if (LightHeaders[cell.X] is LightListViewHeader lightHeader)
            {
                if (hScrollBar1.Visible)
                {
                    // Scroll offsets are in pixels. A cell left of the view is aligned to the left
                    // edge; one that ends past the right edge is aligned to the right edge.
                    if ((scrollPoint.X < hScrollBar1.Value) || ((scrollPoint.X + lightHeader.Width) > (hScrollBar1.Value + Width)))
                    {
                        if (scrollPoint.X < hScrollBar1.Value)
                        {
                            hScrollBar1.Value = scrollPoint.X;
                        }
                        else
                        {
                            hScrollBar1.Value = scrollPoint.X + lightHeader.Width - Width;
                        }
                    }
                }
            }

            if (vScrollBar1.Visible)
            {
                // Twice CellHeight is kept free below the row, which covers the header row.
                // keepTop puts the row at the top of the scroll range instead.
                if ((scrollPoint.Y < vScrollBar1.Value) || (scrollPoint.Y + (CellHeight * 2) > vScrollBar1.Value + Height))
                {
                    if ((scrollPoint.Y < vScrollBar1.Value) || keepTop)
                    {
                        vScrollBar1.Value = Math.Min(scrollPoint.Y, vScrollBar1.Maximum);
                    }
                    else
                    {
                        // Example: CellHeight 20, cell.Y 30 (600 px), Value 0 and Height 400: 600
                        // + 40 > 400, so without keepTop the value becomes 600 + 40 − 400 = 240.
                        vScrollBar1.Value = scrollPoint.Y + (CellHeight * 2) - Height;
                    }
                }
            }

            panelSpreadSheet.Refresh();
        }

        #endregion

        /// <summary>
        /// Height that shows every visible row without a vertical bar. Example: 10 rows, title band
        /// on, CellHeight 20: (10 + 1 + 1) × 20 = 240, plus the horizontal bar's height if shown.
        /// </summary>
        public int OptimalHeight => ((VisibleRowCount + 1 + (MasterTitle ? 1 : 0)) * CellHeight) + (hScrollBar1.Visible ? hScrollBar1.Height : 0);

        /// <summary>
        /// Fits every column to its content, then shrinks the first visible column by the overflow
        /// if a horizontal bar still appears. It shrinks only when the overflow is less than that
        /// column's width plus 10. Example: content 820 wide in an 800 control gives diff 20, so a
        /// 100-wide first column becomes 80.
        /// </summary>
        public void ForceSizeToFitAllColumns()
        {
            SizeToFitAllColumns();
            if (hScrollBar1.Visible)
            {
                // The scroll bars were already recomputed by SizeToFit through AdjustAndUpdate,
                // which runs synchronously on the UI thread, so hScrollBar1.Visible reflects the
                // new widths here.
                int diff = HeaderWidth - Width;
                if (LightHeaders[FirstVisibleColumn()] is LightListViewHeader firstVis)
                    if (diff < firstVis.Width + 10)
                        firstVis.Width -= diff;
            }
        }

        /// <summary>
        /// Fits only visible columns. The scroll bars and painting are refreshed once per fitted
        /// column.
        /// </summary>
        public void SizeToFitAllColumns()
        {
            foreach (LightListViewHeader lightHeader in LightHeaders)
            {
                if (lightHeader.Visible)
                {
                    SizeToFit(LightHeaders.IndexOf(lightHeader));
                }
            }
        }

        /// <summary>
        /// One width per header in list order, hidden headers included. Returns null when there are
        /// no headers.
        /// </summary>
        public int[] ColumnWidths
        {
            get
            {
                int[] returnArray = null;
                if (LightHeaders.Count > 0)
                {
                    int i = 0;
                    returnArray = new int[LightHeaders.Count];
                    foreach (LightListViewHeader lvh in LightHeaders)
                    {
                        returnArray[i++] = lvh.Width;
                    }
                }
                return returnArray;
            }
            set
            {
                int i = 0;
                foreach (LightListViewHeader lvh in LightHeaders)
                {
                    // Values are assigned in order. Extra values are ignored, and headers beyond
                    // the array keep their width.
                    if (value.Length > i)
                    {
                        lvh.Width = value[i++];
                    }
                }
            }
        }

        /// <summary>
        /// Sets a column's width to the widest of its title and the formatted text of every visible
        /// row, then adds 10 pixels.
        /// </summary>
        private void SizeToFit(int column)
        {
            if (LightHeaders[column] is LightListViewHeader lightHeader)
            {
                Graphics graphicsGc = CreateGraphics();
                SizeF sizeGc = graphicsGc.MeasureString(lightHeader.Title, Font);
                // Only the title gets one CellHeight of extra room; data text is measured as is.
                sizeGc.Width += CellHeight;

                IStringFormatter stringFormatter = lightHeader.StringFormatter;

                foreach (IObjectList data in LightData)
                {
                    if ((data != null) && data.Visible)
                    {
                        string dataString = stringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));

                        SizeF widthNeededGc = graphicsGc.MeasureString(dataString, Font);
                        if (widthNeededGc.Width > sizeGc.Width)
                        {
                            sizeGc.Width = widthNeededGc.Width;
                        }
                    }
                }
                graphicsGc.Dispose();
                // Example: a title measuring 60 becomes 80. If the widest data text is 120, the
                // width is 120. As column 0 it becomes 140, and the final width is 150.
                if (column == 0)
                {
                    sizeGc.Width += CellHeight; // leave a bit more room if this is the first column.
                }
                lightHeader.Width = ((int)sizeGc.Width) + 10;
            }
            AdjustAndUpdate();
        }

        /// <summary>
        /// Moves the header at columnToMove to sit right after insertColumnAfter, which may be -1
        /// to move it to the front. ColumnSorted follows the header it pointed to.
        /// </summary>
        private void SwapColumns(int columnToMove, int insertColumnAfter)
        {
            // The sorted header object is remembered before the list changes, so its new index can
            // be found afterwards.
            LightListViewHeader headerGc = ColumnSorted != 0 ? LightHeaders[Math.Abs(ColumnSorted) - 1] as LightListViewHeader : null;
            LightListViewHeader lvh = LightHeaders[columnToMove] as LightListViewHeader;

            // Remove-then-insert when moving left, insert-then-remove when moving right, so the
            // index being used is never shifted first. Example: [A,B,C,D] moving 3 after 0 gives
            // [A,D,B,C]; moving 0 after 2 gives [B,C,A,D].
            if (columnToMove > insertColumnAfter)
            {
                LightHeaders.RemoveAt(columnToMove);
            }
            if (lvh != null)
                LightHeaders.Insert(insertColumnAfter + 1, lvh);
            if (columnToMove < insertColumnAfter)
            {
                LightHeaders.RemoveAt(columnToMove);
            }

            // The sign is kept, so a descending sort stays descending after the move.
            if (headerGc != null)
            {
                int index = LightHeaders.IndexOf(headerGc);
                ColumnSorted = (index + 1) * (ColumnSorted < 0 ? -1 : 1);
            }
        }

        /// <summary>
        /// Decides which scroll bars are needed, sets their ranges, and places them at the panel's
        /// right and bottom edges. Called from the constructor, AdjustAndUpdate and related paths.
        /// </summary>
        private void SetScrollBars()
        {
            // Rerun on the scroll bar's thread when called from elsewhere. The queued call
            // finishes later.
            if (hScrollBar1.InvokeRequired)
            {
                SetScrollBarsCallback textboxDel = SetScrollBars;
                hScrollBar1.BeginInvoke(textboxDel);
            }
            else
            {
                // Both bars are hidden first, so the two locals read below start out false, and
                // every pass decides from the current sizes alone.
                hScrollBar1.Visible = false;
                vScrollBar1.Visible = false;
                int width = HeaderWidth;
                int rowCount = VisibleRowCount;

                bool hScrollBarVisible = hScrollBar1.Visible;
                bool vScrollBarVisible = vScrollBar1.Visible;

                // Content height in pixels: visible rows, the header row, one further row, the
                // title band if shown, and the blank new-row slot when RequestNewRow has
                // subscribers. Example: 30 rows, CellHeight 20, no extras: 32 × 20 = 640.
                var rowHeight = (rowCount + 2 + (MasterTitle ? 1 : 0) + (RequestNewRow != null ? 1 : 0)) * CellHeight;
                if (Height < rowHeight)
                {
                    vScrollBarVisible = true;
                }

                if (Width < width)
                {
                    hScrollBarVisible = true;
                }

                // Each bar takes space from the other direction, so a second check decides whether
                // one bar makes the other necessary.
                if (vScrollBarVisible && (!hScrollBarVisible))
                {
                    hScrollBarVisible = Width < width + vScrollBar1.Width;
                }

                if (hScrollBarVisible && (!vScrollBarVisible))
                {
                    vScrollBarVisible = Height < rowHeight + hScrollBar1.Height;
                }

                if (vScrollBarVisible)
                {
                    int spreadHeight = Height - (hScrollBarVisible ? hScrollBar1.Height : 0);
                    // Maximum is rounded to whole rows. Example: content 640 and spread height 400
                    // give ceil(240 / 20) + 1 = 13 rows, 260 px, so Maximum is 259. With
                    // LargeChange set to CellHeight, the highest reachable Value is 259 − 20 + 1 =
                    // 240.
                    double value = ((Math.Ceiling((double)(rowHeight - spreadHeight) / CellHeight) + 1) * CellHeight);
                    vScrollBar1.Maximum = ((int)value) - 1;
                }

                if (hScrollBarVisible)
                {
                    // The horizontal range is the content overflow in pixels, widened by the
                    // vertical bar when it is shown. Example: 900 wide content, 800 control, 17 px
                    // bar: Maximum 117.
                    hScrollBar1.Maximum = width + (vScrollBarVisible ? vScrollBar1.Width : 0) - Width;
                }

                // The vertical bar starts below the header row and title band, so it spans only
                // the data area.
                vScrollBar1.Location = new Point(Width - vScrollBar1.Width - 1, CellHeight + (MasterTitle ? CellHeight : 0));
                hScrollBar1.Location = new Point(1, Height - hScrollBar1.Height - 1);

                vScrollBar1.Size = new Size(vScrollBar1.Width, Height - (hScrollBarVisible ? hScrollBar1.Height : 1) - CellHeight - (MasterTitle ? CellHeight : 0));
                hScrollBar1.Size = new Size(Width - (vScrollBarVisible ? vScrollBar1.Width : 2), hScrollBar1.Height);

                vScrollBar1.Visible = vScrollBarVisible;
                vScrollBar1.LargeChange = vScrollBar1.SmallChange = CellHeight;
                hScrollBar1.Visible = hScrollBarVisible;
                // With LargeChange 1, the highest reachable horizontal Value equals Maximum.
                hScrollBar1.LargeChange = hScrollBar1.SmallChange = 1;
            }
        }

        /// <summary>
        /// Removes the row found through the visible-row selection and repaints. The selection
        /// point, row colours, scroll bars and the row-count event are not updated here.
        /// </summary>
        public void RemoveSelectedRow()
        {
            var row = SelectedRowObject();
            if (row != null && LightData.Contains(row))
                LightData.Remove(row);
            Refresh();
        }

        /// <summary>
        /// Adds a row, sorting when needed, then recolours the rows, recomputes the scroll bars and
        /// raises VisibleRowCountChanged.
        /// </summary>
        public void AddRowItem(object o)
        {
            AddRowItemWithSort(o);
            UpdateRowColoring(false);
            AdjustAndUpdate();
            OnVisibleRowCountChanged();
        }

        /// <summary>
        /// The add and the sort happen under one lock, so a reader holding dataLock never sees the
        /// new row before it is sorted.
        /// </summary>
        protected virtual void AddRowItemWithSort(object o)
        {
            lock (dataLock)
            {
                LightData.Add(o);

                if (ColumnsSortable)
                {
                    if ((Math.Abs(ColumnSorted) > 0) && (Math.Abs(ColumnSorted) <= _lightHeaders.Count))
                    {
                        LightData.Sort(this);
                    }
                }
            }
        }

        /// <summary>
        /// Appends without sorting, then scrolls so the new last row is at the top.
        /// </summary>
        public void AddRowItemScrollTo(object o)
        {
            lock (dataLock)
            {
                LightData.Add(o);
            }
            UpdateRowColoring(false);
            AdjustAndUpdate();
            // Count − 1 is the LightData index, used as a row number for scrolling. It matches the
            // visible-row number only when no rows are hidden.
            ScrollToView(new Point(0, _lightData.Count - 1), true);
            OnVisibleRowCountChanged();
        }

        /// <summary>
        /// Appends without dataLock or sorting, scrolls to the new row and opens an editor on its
        /// first column.
        /// </summary>
        public void AddRowItemScrollToAndEdit(object o)
        {
            LightData.Add(o);
            UpdateRowColoring(false);
            AdjustAndUpdate();
            ScrollToView(new Point(0, _lightData.Count - 1), true);
            OnVisibleRowCountChanged();
            // EditRowItem returns early when no cell is selected, so the editor opens only if
            // something was selected beforehand.
            EditRowItem(0, _lightData.Count - 1);
        }

        /// <summary>
        /// Empties the rows under lock and raises VisibleRowCountChanged. The selection, scroll
        /// bars and painting are not touched here.
        /// </summary>
        public void ClearList()
        {
            lock (dataLock)
            {
                LightData.Clear();
            }
            OnVisibleRowCountChanged();
        }

        /// <summary>
        /// Indexes LightData directly, ignoring visibility. An index at or past the end gives null.
        /// </summary>
        public object GetRecord(int i)
        {
            object retObject = null;
            if (i < LightData.Count)
            {
                retObject = LightData[i];
            }
            return retObject;
        }

        public int RowCount => LightData.Count;
            
        /// <summary>
        /// Each entry pairs a visible header's title with its position in LightHeaders, hidden
        /// headers counted. Example: headers [A hidden, B visible] give (B, 1).
        /// </summary>
        public List<LightListColumnDefinition> GetVisibleColumns()
        {
            var returnList = new List<LightListColumnDefinition>();
            var headers = LightHeaders;
            if (headers != null)
            {
                int index = 0;
                foreach (object item in headers)
                {
                    if (item is LightListViewHeader lightHeader && lightHeader.Visible)
                    {
                        returnList.Add(new LightListColumnDefinition(lightHeader.Title, index));
                    }
                    index++;
                }
            }
            return returnList;
        }

        #region Print

        /// <summary>
        /// Call once before printing. This reset variables used to track progress when multiple pages are printed.
        /// </summary>
        protected void PrepareToPrint()
        {
            // The row index starts at 0 and the page row at 1. _pageWiderThanPrintGc is not reset
            // here.
            _printIndex = new Point(FirstVisibleColumn(), 0);
            _pageNumber = new Point(0, 1);
        }

        /// <summary>
        /// Prints what will fit on one printable page.
        /// </summary>
        /// <param name="g"></param>
        /// <returns>true if another page is needed to print the entire record.</returns>
        protected bool PrintLightList(Graphics g)
        {
            // Per page: the title across the top, the header row, as many rows and columns as fit,
            // and the page label at the bottom. _printIndex then records where the next page
            // starts.
            RectangleF bounds = g.VisibleClipBounds;
            Rectangle rectangle = new Rectangle(0, 0, (int)bounds.Width, CellHeight);

            // The title takes the first CellHeight band, so headers go at y = CellHeight and rows
            // start at 2 × CellHeight.
            g.DrawString(Title, Font, Brushes.Black, rectangle, _centerStringFormat);

            // The widths returned here, fitted to the page when FitToWidthForPrint is set, are
            // used again for the rows so that cells line up with their headers.
            List<int> columnWidths = PrintHeaders(g, bounds);

            PrintRows(g, bounds, columnWidths);

            // Checked after PrintRows has moved _printIndex. X above 0 means columns were left for
            // another page, so all labels from now on get a letter.
            if (!_pageWiderThanPrintGc && _printIndex.X > 0)
            {
                _pageWiderThanPrintGc = true;
            }

            // Example: after the first page of a too-wide table, the label is "1a" and X goes to
            // 1. The page with the remaining columns is "1b"; once all columns are done, Y goes to
            // 2 and X back to 0.
            string pageNumber = _pageNumber.Y + (_pageWiderThanPrintGc ? ((char)('a' + _pageNumber.X)).ToString(CultureInfo.CurrentCulture) : "");

            // An X of 0 means the next page starts a new page row with the first column. An X of
            // -1 at the end also falls to the letter branch, but no further page follows.
            if (_printIndex.X == 0)
            {
                _pageNumber.Y++;
                _pageNumber.X = 0;
            }
            else
            {
                _pageNumber.X++;
            }

            rectangle = new Rectangle(0, (int)bounds.Height - CellHeight, (int)bounds.Width, CellHeight);
            g.DrawString(pageNumber, Font, Brushes.Black, rectangle, _centerStringFormat);

            // True while another page is needed. Callers keep printing pages until this is false.
            return _printIndex.X != -1 && _printIndex.Y != -1;
        }

        /// <summary>
        /// Draws grey header boxes from _printIndex.X until the next one no longer fits the page
        /// width. The first header on a page is always drawn, even when too wide.
        /// </summary>
        private List<int> PrintHeaders(Graphics g, RectangleF bounds)
        {
            int headersWidthGc = 0;
            Pen penGc = new Pen(Color.Black, 1f);
            Brush backgroundBrushGc = Brushes.LightGray;
            Brush textBrushGc = Brushes.Black;

            List<int> columnWidths = GetColumnWidthsForPrinting();

            if (FitToWidthForPrint)
            {
                FitToWidth(columnWidths, bounds);
            }

            for (int i = _printIndex.X; i < LightHeaders.Count; i++)
            {
                if (LightHeaders[i] is LightListViewHeader lightHeaderGc && lightHeaderGc.Visible)
                {
                    int headerWidthGc = columnWidths[i];
                    // A header wider than the whole page still prints as the first on its page, so
                    // the loop always makes progress.
                    if ((headerWidthGc + headersWidthGc) <= bounds.Width || headersWidthGc == 0)
                    {
                        // An over-wide first header and the last header both fill the rest of the
                        // page width.
                        if ((headersWidthGc == 0 && lightHeaderGc.Width > bounds.Width) || i == LightHeaders.Count - 1)
                        {
                            headerWidthGc = (int)bounds.Width - headersWidthGc;
                        }

                        Rectangle rectangleGc = new Rectangle(headersWidthGc, CellHeight, headerWidthGc, CellHeight);

                        g.FillRectangle(backgroundBrushGc, rectangleGc);
                        g.DrawRectangle(penGc, rectangleGc);
                        g.DrawString(lightHeaderGc.Title, Font, textBrushGc, rectangleGc, _centerStringFormat);

                        headersWidthGc += headerWidthGc;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            penGc.Dispose();
            return columnWidths;
        }

        /// <summary>
        /// One entry per header so it can be indexed by header position. Hidden headers get width
        /// 0.
        /// </summary>
        private List<int> GetColumnWidthsForPrinting()
        {
            List<int> columnWidths = new List<int>(LightHeaders.Count);
            for (int i = 0; i < LightHeaders.Count; i++)
            {
                int width = 0;
                if (LightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    width = header.Width;
                }
                columnWidths.Add(width);
            }
            return columnWidths;
        }

        /// <summary>
        /// Scales all widths by the same factor when their sum exceeds the page. Example: total
        /// 1000 on an 800-wide page gives factor 0.8, so 123 becomes floor(98.4) = 98. Narrower
        /// tables are left unchanged.
        /// </summary>
        private void FitToWidth(List<int> columnWidths, RectangleF bounds)
        {
            var totalWidth = columnWidths.Sum();
            if (totalWidth > bounds.Width)
            {
                var multiple = bounds.Width / totalWidth;
                for (var i = 0; i < columnWidths.Count; i++)
                {
                    var original = columnWidths[i];
                    columnWidths[i] = (int)Math.Floor(original * multiple);
                }
            }
        }

        /// <summary>
        /// Estimates the page count as vertical pages times horizontal slices and returns it as
        /// text. Row heights are taken as CellHeight, so rows that wrap taller on paper are not
        /// accounted for.
        /// </summary>
        public string PrintPageCount(Graphics g)
        {
            RectangleF bounds = g.VisibleClipBounds;

            // Three CellHeight bands are set aside for the title, headers and page number.
            // Example: a 1000-high page and CellHeight 20 give (1000 − 60) / 20 = 47 rows.
            int yRows = ((int)bounds.Height - (3 * CellHeight)) / CellHeight;
            VisibleEnumerator visEnum = new VisibleEnumerator(LightData);
            // Always adds one page. Example: 100 visible rows at 47 per page give 100 / 47 + 1 =
            // 3.
            int yPages = (visEnum.CountItems / yRows) + 1;

            int xPages = 1;

            List<int> columnWidths = GetColumnWidthsForPrinting();

            int currentWidth = 0;
            for (int i = 0; i < LightHeaders.Count; i++)
            {
                if (LightHeaders[i] is LightListViewHeader header && header.Visible)
                {
                    int width = columnWidths[i];
                    // Headers are packed greedily into slices the way PrintHeaders does. A header
                    // that does not fit starts a new slice, capped at the page width.
                    if ((width + currentWidth) <= bounds.Width || currentWidth == 0)
                    {
                        if (currentWidth == 0 && width > bounds.Width)
                        {
                            width = (int)bounds.Width;
                        }
                        currentWidth += width;
                    }
                    else
                    {
                        xPages++;
                        currentWidth = width > bounds.Width ? (int)bounds.Width : width;
                    }
                }
            }

            int result = xPages * yPages;
            return result.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Prints rows from _printIndex.Y and columns from _printIndex.X until the page is full. It
        /// then sets _printIndex to the next page's start, or to (-1,-1) when nothing is left.
        /// </summary>
        private void PrintRows(Graphics g, RectangleF bounds, List<int> columnWidths)
        {
            // The settings object owns the pen, format and per-row background brush, and the using
            // block disposes them when the page is done.
            using (RowPrintSettings rowPrintSettings = new RowPrintSettings() { Y = 2 * CellHeight, FirstVisibleColumn = FirstVisibleColumn(), LastVisibleColumn = LastVisibleColumn() })
            {
                // Starts out as "everything printed": past the last visible column and past the
                // last row. Hitting the page bottom or the right edge overwrites one of the two.
                Point thePrintIndex = new Point(rowPrintSettings.LastVisibleColumn + 1, LightData.Count);
                // The first row on a page is always printed, even if taller than the page, so
                // printing cannot stall on one tall row.
                bool firstCell = true;
                for (int dataIndex = _printIndex.Y; dataIndex < LightData.Count; dataIndex++)
                {
                    if (LightData[dataIndex] is IObjectList data)
                    {
                        if (data.Visible)
                        {
                            // Each row's height comes from its tallest wrapped cell, so rows with
                            // long text take several screen-row heights on paper.
                            rowPrintSettings.CurrentCellHeight = GetCellHeight(g, bounds, columnWidths, rowPrintSettings.LastVisibleColumn, data, rowPrintSettings.Format);

                            // If we are past the end of the page
                            if (firstCell == false && (rowPrintSettings.Y + rowPrintSettings.CurrentCellHeight + 2) > bounds.Height - (CellHeight * 3))
                            {
                                // set the next row index to start printing here and we are done.
                                thePrintIndex.Y = dataIndex;
                                break;
                            }

                            // The assigned brush replaces, and disposes, the one from the previous
                            // row.
                            rowPrintSettings.CellBackgroundBrush = LightenBackgroundColor(data.BackgroundColor);
                            rowPrintSettings.X = 0;
                            for (int columnIndex = _printIndex.X; columnIndex <= rowPrintSettings.LastVisibleColumn; columnIndex++)
                            {
                                if (LightHeaders[columnIndex] is LightListViewHeader lightHeader && lightHeader.Visible)
                                {
                                    int headerWidthGc = columnWidths[columnIndex];

                                    // Same fit rule as PrintHeaders, so columns break at the same
                                    // place as their headers.
                                    if ((headerWidthGc + rowPrintSettings.X) <= bounds.Width || rowPrintSettings.X == 0)
                                    {
                                        // The last visible column, or an over-wide first column,
                                        // fills the remaining page width.
                                        headerWidthGc = ExpandLastColumnWidth(bounds, rowPrintSettings.LastVisibleColumn, rowPrintSettings.X, headerWidthGc, columnIndex);

                                        PrintCell(g, rowPrintSettings, headerWidthGc, columnIndex, data, lightHeader);

                                        rowPrintSettings.X += headerWidthGc;
                                    }
                                    else // else the column is off of the page, make a note of it.
                                    {
                                        thePrintIndex.X = columnIndex;
                                        break;
                                    }
                                }
                            }

                            rowPrintSettings.Y += rowPrintSettings.CurrentCellHeight;
                            firstCell = false;
                        }
                    }
                }

                // If we reached the end of the rows and the last column, no more pages to print
                if (thePrintIndex.X > rowPrintSettings.LastVisibleColumn && thePrintIndex.Y >= LightData.Count)
                {
                    // Every column and every row was printed, so PrintLightList returns false.
                    _printIndex = new Point(-1, -1);
                }
                // else we have a row to start printing with a column to start printing with
                else if (thePrintIndex.X > rowPrintSettings.LastVisibleColumn)
                {
                    // All columns of this band of rows are done, so the next page starts at the
                    // first undone row with column 0.
                    _printIndex.Y = thePrintIndex.Y;
                    _printIndex.X = 0;
                }
                // else there are columns left to print, but no more rows.
                else
                {
                    // The row start stays the same and the next page prints the same rows from the
                    // first column that did not fit.
                    _printIndex.X = thePrintIndex.X;
                }
            }
        }

        /// <summary>
        /// Fills and outlines one printed cell, prints the first column's icon, then draws the
        /// formatted text wrapped in what room the icon leaves.
        /// </summary>
        private void PrintCell(Graphics g, RowPrintSettings rowPrintSettings, int headerWidth, int columnIndex, IObjectList data, LightListViewHeader lightHeader)
        {
            Rectangle rectangleGp = new Rectangle(rowPrintSettings.X, rowPrintSettings.Y, headerWidth, rowPrintSettings.CurrentCellHeight);
            if (rowPrintSettings.CellBackgroundBrush != null)
            {
                g.FillRectangle(rowPrintSettings.CellBackgroundBrush, rectangleGp);
            }
            g.DrawRectangle(rowPrintSettings.Pen, rectangleGp);
            // The rectangle is passed by reference so that the icon's room is taken from the text
            // area.
            bool useBigFont = PrintIconIfRequired(g, rowPrintSettings, columnIndex, data, ref rectangleGp);
            string dataString = lightHeader.StringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));
            // The shared print format is realigned for each cell, so the alignment of the previous
            // cell never carries over.
            rowPrintSettings.Format.Alignment = lightHeader.ColumnAlignment;
            if (useBigFont && _collapsibleHeaderFont == null)
            {
                _collapsibleHeaderFont = new Font(Font.Name, Font.Size + 2, FontStyle.Bold);
            }
            g.DrawString(dataString, useBigFont ? _collapsibleHeaderFont : Font, rowPrintSettings.TextBrush, rectangleGp, rowPrintSettings.Format);
        }

        /// <summary>
        /// Prints an icon if a row with an icon is showing.  THe icons for tree like expansion controls are always shown in the first column.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rowPrintSettings"></param>
        /// <param name="columnIndex"></param>
        /// <param name="data"></param>
        /// <param name="rec"></param>
        /// <returns></returns>
        private bool PrintIconIfRequired(Graphics g, RowPrintSettings rowPrintSettings, int columnIndex, IObjectList data, ref Rectangle rec)
        {
            bool expandCell = false;
            // The icon slot is one CellHeight wide and is removed from the first visible column
            // whenever ShowIcons is set, even when the row has no icon.
            if (ShowIcons && rowPrintSettings.FirstVisibleColumn == columnIndex)
            {
                if (SmallImageList != null)
                {
                    if ((data.ImageIndex >= 0) && (data.ImageIndex < SmallImageList.Images.Count))
                    {
                        Size sizeImage = GetCachedImage(data.ImageIndex).Size;

                        // Take into account the difference between how tall the print cell is
                        // and how tall the on-screen cell is.
                        int iAdj = (rowPrintSettings.CurrentCellHeight - CellHeight) / 2;
                        // Centres the screen-sized icon vertically in a taller printed row.
                        // Example: a 40-high printed row with CellHeight 20 moves the icon down by
                        // 10.
                        int adjust = iAdj > 0 ? iAdj : 0;

                        g.DrawImage(SmallImageList.Images[data.ImageIndex], new Rectangle(rec.Left + 2, rec.Top + adjust, CellHeight - 4, CellHeight - 4));
                        // Returns true when an icon was drawn and IconIsNotCollapsible is off,
                        // which makes PrintCell use the larger bold font.
                        expandCell = !IconIsNotCollapsible;
                    }
                }

                rec.Width -= CellHeight;
                rec.X += CellHeight;
            }
            return expandCell;
        }

        private int GetCellHeight(Graphics g, RectangleF bounds, List<int> columnWidths, int lastVisibleColumn, IObjectList data, StringFormat format)
        {
            int result = CellHeight;
            int headersWidth = 0; // to keep track of the width before printing.

            // Every header up to the last visible one is measured, hidden ones included. Each is
            // measured at the width it would print with, so the height of the wrapped text decides
            // the row height.
            for (int j = 0; j <= lastVisibleColumn; j++)
            {
                if (LightHeaders[j] is LightListViewHeader lightHeader)
                {
                    string dataString = lightHeader.StringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));
                    format.Alignment = lightHeader.ColumnAlignment;

                    int headerWidth = columnWidths[j];
                    headerWidth = ExpandLastColumnWidth(bounds, lastVisibleColumn, headersWidth, headerWidth, j);

                    var max = g.MeasureString(dataString, Font, headerWidth, format);
                    // Five pixels of padding are added to the measured height, and the result is
                    // never less than CellHeight.
                    if (max.Height + 5 > result)
                    {
                        result = (int)max.Height + 5;
                    }

                    headersWidth += headerWidth;
                }
            }
            return result;
        }

        /// <summary>
        /// Example: page width 800, last visible column at x 600: the width becomes 200. An
        /// over-wide first column at x 0 becomes 800.
        /// </summary>
        private static int ExpandLastColumnWidth(RectangleF bounds, int lastVisibleColumn, int xPosition, int headerWidth, int columnIndex)
        {
            if ((xPosition == 0 && headerWidth > bounds.Width) || columnIndex == lastVisibleColumn)
            {
                headerWidth = (int)bounds.Width - xPosition;
            }

            return headerWidth;
        }

        /// <summary>
        /// Printed backgrounds are a lighter shade of the row colour. Rows with no colour get null,
        /// and PrintCell then skips the fill.
        /// </summary>
        private static Brush LightenBackgroundColor(Color backgroundColor)
        {
            Brush retVal = null;
            if (backgroundColor != Color.Empty)
            {
                retVal = new SolidBrush(ControlPaint.Light(backgroundColor, 1.5F));
            }
            return retVal;
        }

        #endregion

        /// <summary>
        /// Draws one full frame on the given Graphics. Used both for the live panel and for the
        /// frozen bitmap, so it must draw everything itself.
        /// </summary>
        protected void PaintElements(Graphics g)
        {
            // Rebuilt on every paint so that the text brush follows the current Enabled state.
            DisplayHelper = new CellDisplayHelper
            {
                LinePen = SystemPens.Control,
                TextBrush = Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText
            };

            // In the designer there is no data, so placeholder rows and a single full-width header
            // are drawn instead.
            if (DesignMode)
            {
                LightListViewHeader lightHeader = new LightListViewHeader(0) { Title = "Lightlistview Header" };
                for (int i = CellHeight; i < Height + CellHeight; i += CellHeight)
                {
                    PaintCell(g, new Point(0, 0), new Point(0, i), Width, "Lightlistview Row", -1, SystemColors.Window, StringAlignment.Center, -1);
                }
                PaintHeader(g, lightHeader, 0, MasterTitle ? CellHeight : 0, Width);
                if (MasterTitle)
                {
                    PaintMasterTitle(g);
                }
            }
            else
            {
                // Paint in this order so that borders look right
                PaintRows(g);
                PaintHeaders(g); // must be done after PaintRows
                if (MasterTitle)
                {
                    PaintMasterTitle(g); //must be done before vertical scroll bar
                }
                // Fills the corner square where both scroll bars meet, which neither bar covers.
                if (vScrollBar1.Visible && hScrollBar1.Visible)
                {
                    g.FillRectangle(SystemBrushes.Control, new Rectangle(vScrollBar1.Location.X, hScrollBar1.Location.Y, vScrollBar1.Size.Width, hScrollBar1.Size.Height));
                }
                if (_dragging && (_columnHeaderDragBitmap != null))
                {
                    PaintColumnBeingDragged(g);
                }
            }

            // The border is drawn last so that no cell or header paints over it.
            using (Pen borderPen = new Pen(BorderColor))
            {
                g.DrawRectangle(borderPen, 0, 0, Width - 1, Height - 1);
            }
        }

        /// <summary>
        /// Draws the header of the column being dragged semi-transparently.
        /// </summary>
        /// <param name="g"></param>
        private void PaintColumnBeingDragged(Graphics g)
        {
            // Identity colour matrix except alpha scaled by 0.5, so the dragged header appears
            // half transparent over the grid.
            ColorMatrix cmGc = new ColorMatrix(
                new[]
                {
                    new[]{1f, 0, 0, 0, 0},
                    new[]{0, 1f, 0, 0, 0},
                    new[]{0, 0, 1f, 0, 0},
                    new[]{0, 0, 0, 0.5f, 0},
                    new float[] {0, 0, 0, 0, 1}
                });

            using (ImageAttributes ias = new ImageAttributes())
            {
                ias.SetColorMatrix(cmGc, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                g.DrawImage(_columnHeaderDragBitmap, new Rectangle(_dragPoint.X, 0, _columnHeaderDragBitmap.Width, _columnHeaderDragBitmap.Height),
                    0, 0, _columnHeaderDragBitmap.Width, _columnHeaderDragBitmap.Height, GraphicsUnit.Pixel, ias);
            }
        }

        /// <summary>
        /// Routes the painting calls as needed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PaintControl(object sender, PaintEventArgs e)
        {
            // While frozen, the first paint renders a full frame into a bitmap, and later paints
            // only copy it. The control then shows a still image while changes are made
            // underneath.
            if (_freezePainting || LockPaintingToImage)
            {
                if (_frozenView == null)
                {
                    _frozenView = new Bitmap(Width, Height);
                    using (Graphics frozenGraphics = Graphics.FromImage(_frozenView))
                    {
                        PaintElements(frozenGraphics);
                    }
                }
                e.Graphics.DrawImage(_frozenView, new Point(0, 0));
                return;
            }

            // The snapshot is thrown away on the first live paint, so the next freeze captures
            // fresh contents.
            if (_frozenView != null)
            {
                _frozenView.Dispose();
                _frozenView = null;
            }
            PaintElements(e.Graphics);
        }

        /// <summary>
        /// Paints every data cell in view, one screen row at a time, mapping visible rows to
        /// LightData indexes. The selected and hovered cells are drawn last by PaintSpecialCell.
        /// </summary>
        private void PaintRows(Graphics g)
        {
            // First visible-row number shown. Example: Value 30 and CellHeight 20 give row 1.
            int visibleRow = (vScrollBar1.Visible ? vScrollBar1.Value : 0) / CellHeight;
            // One past the last row that can appear on screen. The loop below also keeps going
            // while there is panel height left.
            int bottomRowPlus1 = ((vScrollBar1.Visible ? vScrollBar1.Value : 0) + Height) / CellHeight + 1;
            VisibleEnumerator visEnum = null;
            // The enumerator is created only when some rows are hidden; otherwise visible-row
            // numbers equal LightData indexes.
            if (AllRowsVisible() == false)
            {
                visEnum = new VisibleEnumerator(LightData);
            }
            // Starting y: the part of the first row scrolled away, shifted below the header row
            // and title band. Example: Value 30, CellHeight 20: −10 + 20 = 10, so the first row is
            // half hidden under the header drawn later.
            Point spreadSheetLocation = new Point(0, ((vScrollBar1.Visible ? vScrollBar1.Value : 0) % CellHeight) * -1 + CellHeight + (MasterTitle ? CellHeight : 0));

            Point cellSelectedGc = new Point(-1, -1);
            Point cellSelectedPointGc = new Point(-1, -1);
            Point cellMouseOverGc = new Point(-1, -1);
            Point cellMouseOverPointGc = new Point(-1, -1);

            if (visEnum != null) visEnum.SetStart(visibleRow);

            int firstVisCol = FirstVisibleColumn();
            // -1 when the horizontal bar shows, so no column is stretched to the right edge in
            // that case.
            int lastVisCol = hScrollBar1.Visible ? -1 : LastVisibleColumn();
            // Rows past the data are still painted, empty, so grid lines and cell backgrounds fill
            // the whole panel.
            for (int actualRow = visibleRow; actualRow < bottomRowPlus1 || spreadSheetLocation.Y < Height; actualRow++)
            {
                // actualRow is the visible-row number used for selection and hover, and
                // actualVisibleRow is the LightData index used for the data.
                int actualVisibleRow = visEnum != null ? visEnum.GetNext() : actualRow;

                // Columns start left of 0 by the horizontal scroll offset, and columns wholly left
                // of the view are skipped.
                spreadSheetLocation.X = 0 - (hScrollBar1.Visible ? hScrollBar1.Value : 0);
                for (int j = 0; j < LightHeaders.Count && spreadSheetLocation.X < Width; j++)
                {
                    LightListViewHeader lightHeader = LightHeaders[j] as LightListViewHeader;
                    if (lightHeader != null)
                    {
                        if ((lightHeader.Visible) && (lightHeader.Width > 0) && ((spreadSheetLocation.X + lightHeader.Width) > 0))
                        {
                            int columnWidth = lightHeader.Width;
                            StringAlignment columnAl = lightHeader.ColumnAlignment;
                            // With StretchLast and no horizontal bar, the last visible column
                            // reaches the right edge, less the vertical bar.
                            if (StretchLast && !hScrollBar1.Visible && lastVisCol == j)
                            {
                                columnWidth = Width - spreadSheetLocation.X -
                                                (vScrollBar1.Visible ? vScrollBar1.Width : 0);
                            }

                            // Hover takes priority over selection when both fall on the same cell,
                            // and only the hover frame is drawn for it.
                            if ((_cellMouseOver.X == j) && (_cellMouseOver.Y == actualRow) && HotTracking)
                            {
                                cellMouseOverPointGc = spreadSheetLocation;
                                cellMouseOverGc = new Point(_cellMouseOver.X, actualVisibleRow);
                            }
                            else
                            {
                                if (!HideSelection && CellSelected.X == j && CellSelected.Y == actualRow)
                                {
                                    cellSelectedPointGc = spreadSheetLocation;
                                    cellSelectedGc = new Point(_cellSelected.X, actualVisibleRow);
                                }
                                else
                                {
                                    // Defaults used for cells with no data row behind them: empty
                                    // text, no icon and an empty background colour.
                                    string dataString = "";
                                    Color backgroundColor = Color.Empty;
                                    int imageIndex = -1;
                                    if ((actualVisibleRow < LightData.Count) && (actualVisibleRow > -1))
                                    {
                                        if (LightData[actualVisibleRow] is IObjectList data)
                                        {
                                            dataString = lightHeader.StringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));
                                            if (firstVisCol == j)
                                            {
                                                imageIndex = data.ImageIndex;
                                            }
                                            backgroundColor = data.BackgroundColor;

                                            // Group rows paint only in the first visible column,
                                            // stretched across the whole width, so their title
                                            // spans the row; their other cells are not drawn.
                                            if (UseTreeExpanders && data.ImageIndex != -1)
                                            {
                                                if (firstVisCol == j)
                                                {
                                                    columnWidth = Width - spreadSheetLocation.X -( vScrollBar1.Visible ? vScrollBar1.Width : 0);
                                                    PaintCell(g, new Point(j, actualRow), spreadSheetLocation, columnWidth, dataString, imageIndex, backgroundColor, columnAl);
                                                }
                                            }
                                            else if (HasHyperLinkColumn)
                                            {
                                                // Passing the data column number lets GetCellFont
                                                // underline the hyperlink column.
                                                PaintCell(g, new Point(j, actualRow), spreadSheetLocation, columnWidth, dataString, imageIndex, backgroundColor, columnAl, lightHeader.DataColumnNumber);
                                            }
                                            else
                                            {
                                                PaintCell(g, new Point(j, actualRow), spreadSheetLocation, columnWidth, dataString, imageIndex, backgroundColor, columnAl);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Screen rows past the data get an empty cell, which
                                        // GetCellBrush fills by selection or sort column.
                                        PaintCell(g, new Point(j, actualRow), spreadSheetLocation, columnWidth, dataString, imageIndex, backgroundColor, columnAl);
                                    }
                                }
                            }
                        }
                    }
                    // The x position advances for every visible header, including ones skipped
                    // because they are off screen or zero wide, so later columns keep their
                    // places.
                    if (lightHeader != null && lightHeader.Visible)
                    {
                        spreadSheetLocation.X += lightHeader.Width;
                    }
                }
                spreadSheetLocation.Y += CellHeight;
            }
            // Drawn after all plain cells so the frame is not overdrawn by a neighbour cell's grid
            // lines.
            if (cellSelectedGc.X != -1)
            {
                PaintSpecialCell(g, cellSelectedGc, cellSelectedPointGc, true);
            }
            if (cellMouseOverGc.X != -1)
            {
                PaintSpecialCell(g, cellMouseOverGc, cellMouseOverPointGc, false);
            }
        }

        /// <summary>
        /// cell is a header index plus a LightData index. The cell is painted normally, then framed
        /// in a dotted dark pen for the selection or a HotTrack pen for hover.
        /// </summary>
        private void PaintSpecialCell(Graphics g, Point cell, Point startingPoint, bool selectionBorder)
        {
            // A custom draw filter that returns true takes over this cell entirely.
            if (CustomDrawFilter == null || !CustomDrawFilter.PaintSpecialCell(g, cell, startingPoint, selectionBorder))
            {
                IObjectList data = null;
                if (LightData.Count > cell.Y && cell.Y > -1)
                {
                    data = LightData[cell.Y] as IObjectList;
                }
                var lightHeader = LightHeaders[cell.X] as LightListViewHeader;
                var firstVisibleColumn = FirstVisibleColumn();
                if (lightHeader != null)
                {
                    int width = lightHeader.Width;
                    StringAlignment columnAl = lightHeader.ColumnAlignment;
                    if (StretchLast && !hScrollBar1.Visible && LastVisibleColumn() == cell.X)
                    {
                        width = Width - startingPoint.X - (vScrollBar1.Visible ? vScrollBar1.Width : 0);
                    }

                    string dataString = "";
                    int imageIndex = -1;
                    Color backgroundColor = Color.Empty;
                    if (data != null)
                    {
                        dataString = lightHeader.StringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));
                        if (firstVisibleColumn == cell.X)
                        {
                            imageIndex = data.ImageIndex;
                        }
                        backgroundColor = data.BackgroundColor;
                    }

                    PaintCell(g, cell, startingPoint, width, dataString, imageIndex, backgroundColor, columnAl);

                    // The frame is inset by one pixel so it sits inside the grid lines.
                    using (Pen selectionPen = new Pen(selectionBorder ? SystemColors.ControlDarkDark : SystemColors.HotTrack, 1))
                    {
                        if (selectionBorder)
                        {
                            selectionPen.DashStyle = DashStyle.Dot;
                        }
                        Rectangle cellRect = new Rectangle(startingPoint.X + 1, startingPoint.Y + 1, width - 2, CellHeight - 2);
                        // In the first visible column the frame skips the icon slot.
                        if (ShowIcons && firstVisibleColumn == cell.X)
                        {
                            cellRect.X += CellHeight;
                            cellRect.Width -= CellHeight;
                        }
                        g.DrawRectangle(selectionPen, cellRect);
                    }

                }
            }
        }

        /// <summary>
        /// Paints one cell: background, grid lines, optional icon, and text in the column
        /// alignment. Group rows get a gradient style instead. dataColumnId selects the hyperlink
        /// font.
        /// </summary>
        private void PaintCell(Graphics g, Point cell, Point startingPoint, int width, string dataString, int imageIndex, Color backgroundColor, StringAlignment columnAlignment, int dataColumnId = -1)
        {
            // The custom filter is offered the cell first. A false return means it did not handle
            // it and the default drawing runs.
            if (CustomDrawFilter == null || !CustomDrawFilter.PaintCell(g, cell, startingPoint, width, dataString, imageIndex, backgroundColor, columnAlignment))
            {
                Rectangle textRect = new Rectangle(startingPoint, new Size(width, CellHeight));
                // Group rows get a two-tone gradient fill inset by the ButtonFace pen width. The
                // icon and text are drawn only in the first visible column.
                if (UseTreeExpanders && imageIndex != -1)
                {
                    using (Brush backBrush = new LinearGradientBrush(textRect, SystemColors.Window, SystemColors.Control, 90))
                    {
                        using (Brush backBrush2 = new LinearGradientBrush(textRect, SystemColors.ControlLight, SystemColors.ButtonShadow, 90))
                        {
                            Rectangle backRect = Rectangle.Inflate(textRect, (int)SystemPens.ButtonFace.Width * -1, (int)SystemPens.ButtonFace.Width * -1);
                            g.FillRectangle(backBrush2, backRect);
                            g.FillRectangle(backBrush, Rectangle.Inflate(backRect, -1, -1));
                        }
                    }

                    // The icon slot is one CellHeight wide, so the text starts one CellHeight to
                    // the right.
                    if (FirstVisibleColumn() == cell.X)
                    {
                        if (UseTreeExpanders && imageIndex < SmallImageList.Images.Count)
                        {
                            DrawImage(g, startingPoint, imageIndex);
                        }
                        
                        textRect.X += CellHeight;
                        textRect.Width -= CellHeight;

                        g.DrawString(dataString, Font, Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, textRect, GetStringFormat(columnAlignment));
                    }
                }
                else
                {
                    Brush backBrush;
                    // Row colour first, unless this is the selected cell with selection shown,
                    // which gets ControlDark. Cells with no row colour fall back to GetCellBrush.
                    if (backgroundColor != Color.Empty && !(cell.X == CellSelected.X && cell.Y == CellSelected.Y && !HideSelection))
                    {
                        backBrush = GetCellBrush50(backgroundColor);
                        g.FillRectangle(backBrush, textRect);
                    }
                    else if (!HideSelection && cell.X == CellSelected.X && cell.Y == CellSelected.Y)
                    {
                        g.FillRectangle(SystemBrushes.ControlDark, textRect);
                    }
                    else
                    {
                        backBrush = GetCellBrush(cell);
                        g.FillRectangle(backBrush, textRect);
                    }

                    // Only the bottom and left lines are drawn per cell. The right edge comes from
                    // the next cell's left line, and the bottom row from the border.
                    int bottomY = startingPoint.Y + CellHeight - 1;
                    g.DrawLine(DisplayHelper.LinePen, startingPoint.X, bottomY, startingPoint.X + width, bottomY);
                    g.DrawLine(DisplayHelper.LinePen, startingPoint.X + 1, startingPoint.Y, startingPoint.X + 1, startingPoint.Y + CellHeight);

                    // The icon slot is reserved in the first visible column whenever ShowIcons is
                    // set, even when the row has no image, so text lines up.
                    if (ShowIcons && FirstVisibleColumn() == cell.X)
                    {
                        if (SmallImageList != null)
                        {
                            if ((imageIndex >= 0) && (imageIndex < SmallImageList.Images.Count))
                            {
                                DrawImage(g, startingPoint, imageIndex);
                            }
                        }

                        textRect.X += CellHeight;
                        textRect.Width -= CellHeight;
                    }

                    var font = GetCellFont(dataColumnId);
                    StringFormat format = GetStringFormat(columnAlignment);

                    if (dataString != null)
                    {
                        try
                        {
                            // Very long text is cut to 8000 characters before drawing, and any
                            // exception from DrawString is swallowed so one bad cell does not
                            // abort the paint.
                            if (dataString.Length > 8000)
                            {
                                dataString = dataString.Substring(0, 8000);
                            }
                            g.DrawString(dataString, font, DisplayHelper.TextBrush, textRect, format);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws the icon inset by two pixels on every side. Example: CellHeight 20 gives a 16×16
        /// image at (x+2, y+2).
        /// </summary>
        private void DrawImage(Graphics g, Point startingPoint, int imageIndex)
        {
            var image = GetCachedImage(imageIndex);
            if (image != null)
            {
                g.DrawImage(image, startingPoint.X + 2, startingPoint.Y + 2, CellHeight - 4, CellHeight - 4);
            }
        }

        /// <summary>
        /// Each image is fetched from SmallImageList once and kept for later paints. An index at or
        /// past the list size gives null.
        /// </summary>
        public Image GetCachedImage(int imageIndex)
        {
            Image cachedImage = null;
            // The cache is sized to the current image list and filled with null slots on first
            // call, and rebuilt only after SmallImageList is set again.
            if (CachedImages == null)
            {
                var countInAList = _smallImageList.Images.Count;
                CachedImages = new List<Image>(_smallImageList.Images.Count);
                for (var i = 0; i < countInAList; i++)
                {
                    CachedImages.Add(null);
                }
            }
            // Only the upper bound is checked here. Callers pass -1 only where they have already
            // skipped drawing.
            if (imageIndex < CachedImages.Count)
            {
                cachedImage = CachedImages[imageIndex];
                if (cachedImage == null)
                {
                    CachedImages[imageIndex] = SmallImageList.Images[imageIndex];
                    cachedImage = CachedImages[imageIndex];
                }
            }
            return cachedImage;
        }

        /// <summary>
        /// Cells whose data column equals HyperLinkColumnID get an underlined font; every other
        /// cell gets the regular one. Cells painted without a column id pass -1.
        /// </summary>
        private Font GetCellFont(int dataColumnId)
        {
            Font theFont;
            if (dataColumnId != HyperLinkColumnID)
            {
                if (_regularFont == null)
                {
                    _regularFont = new Font(Font, FontStyle.Regular);
                }
                theFont = _regularFont;
            }
            else
            {
                if (_underlineFont == null)
                {
                    _underlineFont = new Font(Font, FontStyle.Underline);
                }
                theFont = _underlineFont;
            }

            return theFont;
        }

        /// <summary>
        /// Fallback background for cells without a row colour: the selected row in Control, the
        /// sorted column in ControlLight, else Window. Stock system brushes that must not be
        /// disposed.
        /// </summary>
        private Brush GetCellBrush(Point cell)
        {
            Brush result;
            if (!HideSelection && cell.Y == CellSelected.Y)
            {
                result = SystemBrushes.Control;
            }
            else if (cell.X == Math.Abs(ColumnSorted) - 1)
            {
                result = SystemBrushes.ControlLight;
            }
            else
            {
                result = SystemBrushes.Window;
            }
            return result;
        }

        /// <summary>
        /// 50% of the brush color
        /// </summary>
        /// <param name="backgroundColor"></param>
        /// <returns></returns>
        private Brush GetCellBrush50(Color backgroundColor)
        {
            Brush brush = null;
            // Linear search by colour. The cache holds only the few distinct row colours in use.
            foreach (ColorAndBrush item in _brushes50)
            {
                if (item.Color == backgroundColor)
                {
                    brush = item.Brush;
                    break;
                }
            }
            if (brush == null)
            {
                // Alpha 50 out of 255 with the row's RGB, so the colour shows at about one fifth
                // strength over the panel.
                brush = new SolidBrush(
                    Color.FromArgb(50, backgroundColor.R, backgroundColor.G, backgroundColor.B));
                _brushes50.Add(new ColorAndBrush { Color = backgroundColor, Brush = brush });
            }
            return brush;
        }

        /// <summary>
        /// Maps a column alignment to one of the three shared formats, with Near as the fallback.
        /// </summary>
        private StringFormat GetStringFormat(StringAlignment columnAlignment)
        {
            StringFormat stringFormat;
            switch (columnAlignment)
            {
                case StringAlignment.Center:
                    stringFormat = _centerStringFormat;
                    break;

                case StringAlignment.Far:
                    stringFormat = _farStringFormat;
                    break;

                default:
                    stringFormat = _nearStringFormat;
                    break;
            }

            return stringFormat;
        }

        /// <summary>
        /// Draws one header cell: gradient, borders, sort triangle and title. col is the header
        /// index, and it decides the pressed, hovered and sorted states.
        /// </summary>
        private void PaintHeader(Graphics g, LightListViewHeader headerToDraw, int startLocation, int col, int forcedWidth)
        {
            int columnWidth = GetColumnWidth(headerToDraw, startLocation, col, forcedWidth);

            // Headers sit below the title band when one is shown.
            Rectangle boundsGc = new Rectangle(startLocation, MasterTitle ? CellHeight : 0, columnWidth, CellHeight);

            DrawHeaderBackground(g, col, boundsGc);

            DrawHeaderBorders(g, startLocation, col, columnWidth);

            using (Pen pen = new Pen(SystemColors.InactiveBorder, 1))
            {
                g.DrawLine(pen, startLocation, CellHeight - 1, startLocation + columnWidth, CellHeight - 1);
            }

            StringFormat stringFormat = GetStringFormat(headerToDraw.HeaderTextAlignment);

            Rectangle textRect = boundsGc;
            // Four pixels are trimmed top and bottom so that the title does not touch the borders.
            textRect.Inflate(0, -4);

            // textRect is a struct, so DrawSortIndicator's changes to its copy leave the title
            // rectangle here unchanged.
            if (ColumnsSortable && (col == Math.Abs(ColumnSorted) - 1))
            {
                DrawSortIndicator(g, headerToDraw, boundsGc, textRect, stringFormat);
            }

            if (textRect.Width > 0)
            {
                g.DrawString(headerToDraw.Title, Font, Enabled ? SystemBrushes.WindowText : SystemBrushes.GrayText, textRect, stringFormat);
            }
        }

        /// <summary>
        /// Window-to-ButtonFace top to bottom, with the two colours swapped while the header is
        /// pressed, which gives it a pushed-in look.
        /// </summary>
        private void DrawHeaderBackground(Graphics g, int col, Rectangle rec)
        {
            using (LinearGradientBrush brush = new LinearGradientBrush(rec,
                (col == _columnMouseDown) ? SystemColors.ButtonFace : SystemColors.Window,
                (col == _columnMouseDown) ? SystemColors.Window : SystemColors.ButtonFace,
                LinearGradientMode.Vertical))
            {

                g.FillRectangle(brush, rec);
            }
        }

        /// <summary>
        /// Hovered headers get 3 px borders, in ButtonShadow on three sides while pressed or in
        /// HotTrack for the bottom line only. Other headers get thin top and left lines.
        /// </summary>
        private void DrawHeaderBorders(Graphics g, int startLocation, int col, int columnWidth)
        {
            Pen penGc = new Pen(SystemColors.Control, 1);

            // DisableMouseInteraction turns off every hover and press effect.
            if ((col == _columnMouseOver) && (DisableMouseInteraction == false))
            {
                penGc.Dispose();
                if (col == _columnMouseDown)
                {
                    penGc = new Pen(SystemColors.ButtonShadow, 3);
                    g.DrawLine(penGc, startLocation, MasterTitle ? CellHeight : 0, startLocation + columnWidth, MasterTitle ? CellHeight : 0);
                    g.DrawLine(penGc, startLocation, MasterTitle ? CellHeight : 0, startLocation, CellHeight + (MasterTitle ? CellHeight : 0));
                    g.DrawLine(penGc, startLocation + columnWidth, MasterTitle ? CellHeight : 0, startLocation + columnWidth, CellHeight + (MasterTitle ? CellHeight : 0));
                }
                else
                {
                    // This pen is used only for the bottom line drawn after the if.
                    penGc = new Pen(SystemColors.HotTrack, 3);
                }
            }
            else
            {
                g.DrawLine(penGc, startLocation, MasterTitle ? CellHeight : 0, startLocation + columnWidth, MasterTitle ? CellHeight : 0);
                g.DrawLine(penGc, startLocation + 1, MasterTitle ? CellHeight : 0, startLocation + 1, CellHeight + (MasterTitle ? CellHeight : 0));
            }

            // The bottom line of the last visible header stops short of the vertical scroll bar.
            g.DrawLine(penGc, startLocation, CellHeight + (MasterTitle ? CellHeight : 0), startLocation + columnWidth - ((LastVisibleColumn() == col && vScrollBar1.Visible) ? vScrollBar1.Width : 0), CellHeight + (MasterTitle ? CellHeight : 0));
            penGc.Dispose();
        }

        /// <summary>
        /// Places the sort triangle just after the title text, or centred when there is no room for
        /// text. Example: CellHeight 20 and no title band give a triangle 11 wide and 6 high, with
        /// its top at y 7.
        /// </summary>
        private void DrawSortIndicator(Graphics g, LightListViewHeader headerToDraw, Rectangle rec, Rectangle textRect, StringFormat format)
        {
            // Sort Indicator -  draw an upside down triangle for desending and right side up for ascending.
            Rectangle triRect = new Rectangle(0, (rec.Y + (rec.Height / 2)) - (rec.Height / 3 / 2), (rec.Height / 2) + 1, rec.Height / 3);
            // Inflate with a negative amount narrows both sides, so the text area loses twice the
            // triangle width.
            textRect.Inflate(-triRect.Width, 0);
            if (rec.Width >= triRect.Width)
            {
                // Measuring both the narrowed and the unlimited width shows whether the title was
                // cut to make room.
                SizeF szText = g.MeasureString(headerToDraw.Title, Font, textRect.Width, format);
                SizeF szFullText = g.MeasureString(headerToDraw.Title, Font, int.MaxValue, format);

                // if shortening the text made any difference
                if (Math.Abs(szText.Width - szFullText.Width) > 0.00001)
                {
                    // position based upon the used width
                    textRect.Width = (int)Math.Ceiling(szText.Width);

                    // Title cut: the triangle goes one triangle width past the used text width.
                    triRect.X = rec.X + textRect.Width + triRect.Width;
                }
                else
                {
                    // position based upon the desired width, but don't run off the end of the text.
                    if (textRect.Width > 0)
                    {
                        // Title not cut: the text is taken as centred, so the triangle starts at
                        // the centre plus half the text width.
                        triRect.X = (int)(rec.X + (rec.Width / 2) + (szText.Width / 2));
                    }
                    else
                    {
                        triRect.X = rec.X + (rec.Width / 2) - (triRect.Width / 2);
                    }
                }

                // The default points make a downward triangle with its base on top. An ascending
                // sort (ColumnSorted > 0) flips it below.
                Point[] pointsGc = new[] { new Point(triRect.X, triRect.Y), new Point(triRect.X + triRect.Width, triRect.Y), new Point(triRect.X + (triRect.Width / 2), triRect.Y + triRect.Height) };

                if (ColumnSorted > 0)
                {
                    pointsGc[0].Y += triRect.Height;
                    pointsGc[1].Y += triRect.Height;
                    pointsGc[2].Y -= triRect.Height + 1;
                }

                g.FillPolygon(SystemBrushes.ControlDarkDark, pointsGc);
            }
        }

        /// <summary>
        /// A positive forcedWidth wins. Otherwise the last visible header always reaches the
        /// control's right edge, even without StretchLast.
        /// </summary>
        private int GetColumnWidth(LightListViewHeader headerToDraw, int startLocation, int col, int forcedWidth)
        {
            int columnWidth = headerToDraw.Width;

            if (forcedWidth > 0)
            {
                columnWidth = forcedWidth;
            }
            else if (LastVisibleColumn() == col)
            {
                columnWidth = Width - startLocation;
            }

            return columnWidth;
        }

        /// <summary>
        /// Above the column headers
        /// </summary>
        /// <param name="g"></param>
        private void PaintMasterTitle(Graphics g)
        {
            // The title band is one CellHeight high across the full width, painted with the two
            // master-title colours top to bottom.
            Rectangle masterRect = new Rectangle(0, 0, Width, CellHeight);
            LinearGradientBrush masterBack = new LinearGradientBrush(masterRect, MasterTitleBackgroundColor1, MasterTitleBackgroundColor2, LinearGradientMode.Vertical);
            g.FillRectangle(masterBack, masterRect);
            masterBack.Dispose();

            Pen pen = new Pen(BorderColor);

            g.DrawRectangle(
                pen,
                new Rectangle(
                    0,
                    0,
                    Width - (int)SystemPens.Control.Width,
                    CellHeight
                    )
                );

            pen.Dispose();

            // Two Window-coloured lines along the top and left edges give the band a raised look.
            g.DrawLine(
                SystemPens.Window,
                new Point(1, 1),
                new Point(1, CellHeight - 1)
                );
            g.DrawLine(
                SystemPens.Window,
                new Point(1, 1),
                new Point(Width - (int)SystemPens.Control.Width - 2, 1)
                );

            if (!string.IsNullOrEmpty(Title))
            {
                // The bold title font is created on first use and kept in the public
                // MasterTitleFont, so a caller-supplied font takes precedence.
                if (MasterTitleFont == null)
                {
                    MasterTitleFont = new Font(Font.FontFamily, Font.Size, FontStyle.Bold);
                }
                StringFormat format = new StringFormat
                {
                    Alignment = StringAlignment.Near,
                    LineAlignment = StringAlignment.Center
                };

                // The title is indented 5 px from each side.
                masterRect.Inflate(-5, 0);

                g.DrawString(Title, MasterTitleFont, Enabled ? _masterTitleTextBrush : SystemBrushes.GrayText, masterRect, format);

                format.Dispose();
            }
        }

        /// <summary>
        /// Draws all visible headers from the scrolled x position until past the right edge. It
        /// also starts a column drag when the pressed header can be rearranged.
        /// </summary>
        private void PaintHeaders(Graphics g)
        {
            // Attributes set in the headers
            for (int j = 0 - (hScrollBar1.Visible ? hScrollBar1.Value : 0), i = 0; i < LightHeaders.Count && j < Width; i++)
            {
                if (LightHeaders[i] is LightListViewHeader lightHeader)
                {
                    if (lightHeader.Visible)
                    {
                        if (lightHeader.Width > 0 && ((j + lightHeader.Width) > 0))
                        {
                            PaintHeader(g, lightHeader, j, i, 0);

                            // Starting the drag here, during the repaint that OnMouseDown
                            // requests, lets the drag picture reuse the header's exact screen
                            // width.
                            if (i == _columnMouseDown)
                            {
                                if (ColumnsRearrangable)
                                {
                                    int columnWidth = lightHeader.Width;
                                    if (StretchLast && !hScrollBar1.Visible && (LastVisibleColumn() == i))
                                    {
                                        columnWidth = Width - j - (vScrollBar1.Visible ? vScrollBar1.Width : 0);
                                    }
                                    // The header is drawn again into its own bitmap at forced
                                    // width. PaintColumnBeingDragged then draws it half
                                    // transparent.
                                    _columnHeaderDragBitmap = new Bitmap(columnWidth, CellHeight);
                                    using (Graphics gHeader = Graphics.FromImage(_columnHeaderDragBitmap))
                                    {
                                        PaintHeader(gHeader, lightHeader, 0, i, columnWidth);
                                    }
                                    // Turns the press x into an offset inside the header. Example:
                                    // press at 130 on a header starting at 100 gives offset 30 and
                                    // a drag picture at x 100, so the grab point stays under the
                                    // cursor.
                                    _dragOffset -= j;
                                    _dragPoint = new Point(_dragPoint.X - _dragOffset, _dragPoint.Y);
                                    _columnDragging = _columnMouseDown;
                                    _columnMouseDown = -1;
                                }
                            }
                        }
                        j += lightHeader.Width;
                    }
                }
            }
        }

        /// <summary>
        /// Position in content pixels, before scrolling and without the header row. Y is cell.Y ×
        /// CellHeight and X sums the visible header widths left of cell.X.
        /// </summary>
        private Point CellToScreenCoordinates(Point cell)
        {
            Point retPoint = new Point(0, 0);

            retPoint.Y = cell.Y * CellHeight;
            int width = 0;
            for (int i = 0; i < cell.X; i++)
            {
                LightListViewHeader header = LightHeaders[i] as LightListViewHeader;
                if ((header != null) && header.Visible)
                {
                    width += header.Width;
                }
            }
            retPoint.X = width;

            return retPoint;
        }

        /// <summary>
        /// Converts a panel y to a visible-row number. The header row gives -1 and the title band
        /// -2. Example: y 45, CellHeight 20, no scroll, no title band gives 45/20 − 1 = 1.
        /// </summary>
        private int MouseHitTestRow(int y)
        {
            int retVal;
            // With scrolling, whole rows scrolled plus the pixel remainder are added back.
            // Example: Value 30 gives row 1 and offset 10, so y 45 maps to 1 + (55/20) − 1 = 2.
            if (vScrollBar1.Visible && (vScrollBar1.Value != 0))
            {
                int spreadSheetRow = vScrollBar1.Value / CellHeight;
                int spreadSheetRowOffset = vScrollBar1.Value % CellHeight;
                // The -1 takes the header into account.  Using one more -1 if MasterTitle is true.
                retVal = spreadSheetRow + (y + spreadSheetRowOffset) / CellHeight - 1 - (MasterTitle ? 1 : 0);
            }
            else
            {
                retVal = (y / CellHeight) - 1 - (MasterTitle ? 1 : 0);
            }
            return retVal;
        }

        /// <summary>
        /// Overload for callers that do not need to know whether the pointer is on a border.
        /// </summary>
        private int MouseHitTestColumn(int x)
        {
            bool borderHit;
            return MouseHitTestColumn(x, out borderHit);
        }

        /// <summary>
        /// Returns the header index under x and sets onBorder when x is within MinHeaderWidth of a
        /// column edge. A negative x gives -1.
        /// </summary>
        private int MouseHitTestColumn(int x, out bool onBorder)
        {
            onBorder = false;
            int colIndex = -1;
            int linePosition = 0 - (hScrollBar1.Visible ? hScrollBar1.Value : 0);
            // An x past the right edge is treated as the edge itself, so dragging beyond the
            // control still hits the last column.
            if (x > Width)
            {
                x = Width;
            }
            if (x >= 0)
            {
                for (int i = 0; (i < LightHeaders.Count) && (linePosition < Width); i++)
                {
                    // Reset on every pass, so an x beyond all columns ends as the last header
                    // index instead of -1.
                    colIndex = LightHeaders.Count - 1;
                    LightListViewHeader lightHeader = LightHeaders[i] as LightListViewHeader;
                    if (lightHeader != null)
                    {
                        int lineX = linePosition + lightHeader.Width;
                        if ((lightHeader.Visible) && (lightHeader.Width > 0) && (lineX > 0) && (linePosition <= x) && (lineX > x))
                        {
                            colIndex = i;
                            // Inside the column with at least MinHeaderWidth to spare on each
                            // side; the left edge of column 0 never counts as a border. Example: a
                            // column spanning 100–200 reports border at x 103 or 197 but not at
                            // 150.
                            if ((i == 0 || (x - linePosition >= MinHeaderWidth)) && (lineX - x >= MinHeaderWidth))
                            {
                                break;
                            }
                            // The strip just before the vertical bar, or the right edge, is never
                            // a border, so the last column cannot be grabbed there.
                            if (x >= Width - ((vScrollBar1.Visible ? vScrollBar1.Width : 0) + MinHeaderWidth))
                            {
                                break;
                            }
                            onBorder = true;
                            break;
                        }
                    }

                    if (lightHeader != null)
                    {
                        if (lightHeader.Visible)
                        {
                            linePosition += lightHeader.Width;
                        }
                    }
                }
            }
            return colIndex;
        }

        /// <summary>
        /// Clean location when scrolling
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Scrolling(object sender, EventArgs e)
        {
            // Taking focus back keeps the keyboard on the grid after the bar is clicked.
            // Invalidate queues a repaint.
            panelSpreadSheet.Focus();
            panelSpreadSheet.Invalidate();
        }

        /// <summary>
        /// Override to supply tooltip text for a cell whose content already fits. The default empty
        /// string shows no tooltip.
        /// </summary>
        protected virtual string GetToolTip(LightListViewHeader lightHeader, IObjectList data, int x, int y)
        {
            return string.Empty;
        }

        /// <summary>
        /// Turns off header hover and press effects, header drags and header-click sorting in
        /// OnMouseUp.
        /// </summary>
        protected virtual bool DisableMouseInteraction { get; set; }

        /// <summary>
        /// When set, clicks no longer move the selection, but clicking a group row still expands or
        /// collapses it.
        /// </summary>
        public bool DisableMouseSelection { get; set; }

        /// <summary>
        /// Dispatches a press: start resizing when the cursor is the resize shape, press a header
        /// when one is hovered, otherwise select a cell.
        /// </summary>
        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            bool doubleClickGc = e.Clicks == 2;
            panelSpreadSheet.Focus();
            // OnMouseOver sets SizeWE only when the pointer is on a border of a sizable column.
            if (Cursor == Cursors.SizeWE)
            {
                _columnSizing = MouseHitTestColumn(e.X);

                Point point = new Point(_columnSizing, 0);
                point = CellToScreenCoordinates(point);
                // A press within MinHeaderWidth of the hit column's left edge resizes the previous
                // visible column instead. Example: columns at 0–100 and 100–200 and a press at x
                // 102 size column 0.
                if (((point.X - hScrollBar1.Value) + MinHeaderWidth) > e.X)
                {
                    for (int i = _columnSizing - 1; i >= 0; i--)
                    {
                        if (LightHeaders[i] is LightListViewHeader header && header.Visible)
                        {
                            _columnSizing = i;
                            break;
                        }
                    }
                }
            }
            else if (DisableMouseSelection == false)
            {
                // The refresh after recording the press lets PaintHeaders draw the pressed look
                // and, when allowed, start the drag.
                if (_columnMouseOver != -1)
                {
                    if (DisableMouseInteraction == false)
                    {
                        _dragPoint = new Point(e.X, e.Y);
                        _columnMouseDown = _columnMouseOver;
                        _dragOffset = e.X;
                        panelSpreadSheet.Refresh();
                    }
                }
                else // clicked on a cell.
                {
                    // A right-click selects only below the first CellHeight band, so right-clicks
                    // on the header row do not move the selection.
                    if ((e.Button == MouseButtons.Right) && (e.Y >= CellHeight))
                    {
                        SelectRowColumn(new Point(e.X, e.Y));
                    }
                    else if (doubleClickGc && (e.Button == MouseButtons.Left))
                    {
                        SelectRowColumn2(new Point(e.X, e.Y));
                    }
                    else if (e.Button != MouseButtons.Right)
                    {
                        SelectRowColumn(new Point(e.X, e.Y));
                    }
                }
            }
            else
            {
                // With mouse selection disabled, non-right clicks still go through SelectRowColumn
                // so that group rows can toggle.
                if (e.Button != MouseButtons.Right)
                {
                    SelectRowColumn(new Point(e.X, e.Y));
                }
            }
        }

        /// <summary>
        /// Finishes whichever gesture is active: a column drag, a resize, or a plain header click
        /// that sorts.
        /// </summary>
        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // The drag picture is released on every mouse-up, whether or not the pointer moved.
            if (_columnHeaderDragBitmap != null)
            {
                _columnHeaderDragBitmap.Dispose();
                _columnHeaderDragBitmap = null;
            }
            // _dragging is set only once the mouse has moved with a drag picture, so a press
            // without movement counts as a click.
            if ((ColumnsRearrangable) && _dragging)
            {
                _dragging = false;
                _columnMouseDown = -1;
                _dragOffset = 0;
                _dragPoint = new Point(0, 0);

                int newColumn = MouseHitTestColumn(e.X);
                if (newColumn == -1 && e.X > 0)
                {
                    newColumn = LightData.Count - 1;
                }
                // Dropping a column on itself counts as a click on it and toggles the sort.
                if (_columnDragging == newColumn)
                {
                    SortData(newColumn);
                }
                else
                {
                    // Otherwise the dragged header is placed just after the header under the drop
                    // point.
                    SwapColumns(_columnDragging, newColumn);
                }
                panelSpreadSheet.Refresh();
            }
            else if (_columnSizing != -1)
            {
                Cursor = Cursors.Arrow;
                _columnSizing = -1;
            }
            else if (DisableMouseInteraction == false)
            {
                // Only releases inside the header row sort: the first band without a title band,
                // the second band with one.
                if ((!MasterTitle && e.Y < CellHeight) || (MasterTitle && e.Y >= CellHeight && e.Y < CellHeight * 2))
                {
                    SortData(MouseHitTestColumn(e.X));
                    panelSpreadSheet.Refresh();
                }
            }
        }

        /// <summary>
        /// A double-click on a sizable header fits its width to content. A double-click on the
        /// blank row requests a new row, and one on a data row opens the editor when in-cell
        /// editing is on.
        /// </summary>
        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            if ((_columnMouseOver != -1) && _columnsSizable)
            {
                SizeToFit(_columnMouseOver);
            }
            else
            {
                // Used only to decide which case applies; EditRowItem does its own mapping from
                // visible-row numbers.
                Point p = ActualFromVisualCell(_cellMouseOver);

                // The blank row after the data has index LightData.Count.
                if (p.Y == _lightData.Count)
                {
                    RequestNewRow?.Invoke(this, EventArgs.Empty);
                }
                else if (ICE_enabled && (p.X >= 0) && (p.X < _lightHeaders.Count) && (p.Y >= 0) && (p.Y < _lightData.Count))
                {
                    // Passes the hovered cell's visible-row number both to the editor and to
                    // NotifyDoubleClickedRow.
                    EditRowItem(_cellMouseOver.X, _cellMouseOver.Y);
                    NotifyDoubleClickedRow?.RowDoubleClicked(_cellMouseOver.Y);
                }
            }
        }

        /// <summary>
        /// Tracks the pointer: moves a drag picture or resizes a column when one is active,
        /// otherwise updates the cursor, hover state and tooltip.
        /// </summary>
        private void OnMouseOver(object sender, MouseEventArgs e)
        {
            // No hover effects while the view is locked to a still picture.
            if (LockPaintingToImage)
            {
                return;
            }

            int columnOver = -1;
            Point cellOver = new Point(-1, -1);

            bool borderHitGc;
            int columnHit = MouseHitTestColumn(e.X, out borderHitGc);

            if (ColumnsRearrangable)
            {
                // A drag picture exists only between a header press and release, so movement now
                // is a drag. Every other hover update is skipped.
                if (_columnHeaderDragBitmap != null)
                {
                    _dragging = true;
                    _dragPoint = new Point(e.X - _dragOffset, e.Y);
                    panelSpreadSheet.Refresh();

                    // Pushing past either side scrolls horizontally by the overshoot, clamped to
                    // the bar range.
                    if (e.X > Width)
                    {
                        hScrollBar1.Value = Math.Min(hScrollBar1.Maximum, hScrollBar1.Value + e.X - Width);
                    }
                    if (e.X < 0 && hScrollBar1.Value > 0)
                    {
                        hScrollBar1.Value = Math.Max(0, hScrollBar1.Value + e.X);
                    }
                    return;
                }
            }
            // Resizing: the right edge follows the cursor. Example: header left 100 and width 80
            // with the cursor at 200 give width 100. The width stays between MinHeaderWidth and
            // Width − MinHeaderWidth.
            if (-1 != _columnSizing)
            {
                var lightHeader = LightHeaders[_columnSizing] as LightListViewHeader;
                var point = new Point(_columnSizing, 0);
                var headerLocation = CellToScreenCoordinates(point);
                int leftEdge = headerLocation.X - hScrollBar1.Value;
                if (lightHeader != null && e.X > leftEdge + lightHeader.Width)
                {
                    // If we move the cursor to the right the column must be wider
                    lightHeader.Width = Math.Min(lightHeader.Width + e.X - (leftEdge + lightHeader.Width), Width - MinHeaderWidth);
                }
                else if (lightHeader != null && e.X < leftEdge + lightHeader.Width)
                {
                    // else the cursor is to the left, the column must be made smaller
                    lightHeader.Width = Math.Max(lightHeader.Width - (leftEdge + lightHeader.Width - e.X), MinHeaderWidth);
                }

                // The scroll bars and stretched last column change with every width, so all are
                // recomputed on each move.
                AdjustAndUpdate();
                return;
            }

            // The resize cursor appears only on borders of sizable columns, and OnMouseDown reads
            // it to start a resize.
            if (borderHitGc && ColumnsSizable)
            {
                Cursor = Cursors.SizeWE;
            }
            else
            {
                Cursor = Cursors.Arrow;
            }

            // In the header row only the hovered header changes. If no header is hit, the previous
            // hovered header is kept.
            if (((!MasterTitle && e.Y < CellHeight) || (MasterTitle && (e.Y > CellHeight) && e.Y < CellHeight * 2)))
            {
                columnOver = _columnMouseOver;
                if (columnHit != -1)
                {
                    columnOver = columnHit;
                }
            }
            else
            {
                // Below the headers the hovered cell is recorded as a visible-row number and
                // header index.
                cellOver.Y = MouseHitTestRow(e.Y);
                cellOver.X = columnHit;
                LightListViewHeader columnOverHeader = columnHit < 0 || columnHit >= LightHeaders.Count
                    ? null
                    : LightHeaders[columnHit] as LightListViewHeader;
                // The hand cursor shows only over hyperlink cells of real rows.
                if ((HasHyperLinkColumn) && (columnOverHeader != null) && (columnOverHeader.DataColumnNumber ==  HyperLinkColumnID) && cellOver.Y < VisibleRowCount)
                    Cursor = Cursors.Hand;
                else
                    Cursor = Cursors.Default;
            }

            // The tooltip is rebuilt only when the hovered cell changes, which spares the text
            // measuring on every small move.
            if (cellOver.X != _cellMouseOver.X || cellOver.Y != _cellMouseOver.Y)
            {
                // Makes the hovering showing
                toolTip1.RemoveAll();
                if (cellOver.X >= 0 && cellOver.X < LightHeaders.Count)
                {
                    if (cellOver.Y >= 0 && cellOver.Y < LightData.Count)
                    {
                        string dataString = "";
                        LightListViewHeader lightHeader = LightHeaders[cellOver.X] as LightListViewHeader;
                        // The hovered visible-row number is mapped to its LightData index before
                        // the text is read.
                        IObjectList data = LightData[VisibleRowNumber(cellOver.Y)] as IObjectList;
                        if (lightHeader != null && data != null)
                        {
                            dataString = lightHeader.StringFormatter.GetString(data.GetColumnObjectData(lightHeader.DataColumnNumber));

                            // Cells holding the empty-row marker get a blank tooltip.
                            if (dataString != null && dataString.Equals(EmptyRowMarker))
                                dataString = "";
                        }
                        SetTooltipIfTextTooWide(dataString, lightHeader, data, cellOver.X, cellOver.Y);
                    }
                }
            }

            // Repaints only when hover changed. Cell hover changes repaint only with HotTracking;
            // a change of hovered header always repaints.
            if ((columnOver != _columnMouseOver) || (_cellMouseOver.X != cellOver.X) || (_cellMouseOver.Y != cellOver.Y))
            {
                // A change of hovered header forces a repaint so the header highlight follows even
                // with hot tracking off.
                bool forceRefresh = !(columnOver == _columnMouseOver);
                _columnMouseOver = columnOver;
                _cellMouseOver = cellOver;
                if (HotTracking | forceRefresh)
                {
                    panelSpreadSheet.Refresh();
                }
            }
        }

        /// <summary>
        /// Shows the full cell text as the tooltip when it is wider than its column. Otherwise it
        /// asks GetToolTip and shows that text if not empty.
        /// </summary>
        private void SetTooltipIfTextTooWide(string dataString, LightListViewHeader lightHeader, IObjectList data, int x, int y)
        {
            using (Graphics gGc = CreateGraphics())
            {
                if (dataString != null)
                {
                    // MeasureString is CPU intensive. Applied to huge strings together with long headers,
                    // painting slows down badly, so just truncate the string to something reasonable.
                    if (dataString.Length > 8000)
                    {
                        dataString = dataString.Substring(0, 8000);
                    }
                }
                SizeF dataSize = gGc.MeasureString(dataString, Font);

                // Compared with the header's own width, not a stretched last-column width.
                if (lightHeader != null && dataSize.Width > lightHeader.Width)
                {
                    toolTip1.SetToolTip(panelSpreadSheet, dataString);
                }
                else
                {
                    // Cells whose text fits may still get a tooltip from a subclass.
                    dataString = GetToolTip(lightHeader, data, x, y);
                    if (!string.IsNullOrEmpty(dataString))
                    {
                        toolTip1.SetToolTip(panelSpreadSheet, dataString);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the hover state and repaints once, only when something was hovered.
        /// </summary>
        private void OnMouseLeaving(object sender, EventArgs e)
        {
            if ((_columnMouseOver != -1) || (_cellMouseOver.X != -1) || (_cellMouseOver.Y != -1))
            {
                _columnMouseOver = -1;
                _cellMouseOver = new Point(-1, -1);
                panelSpreadSheet.Refresh();
                Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// Handles a left double-click on a cell: finds the row object under the point and raises
        /// ObjectSelectedEvent with it. The selection point is not changed.
        /// </summary>
        public void SelectRowColumn2(Point point)
        {
            Point cellSelected = CellSelected;

            // A press on the header row gives -1, and the current selected row is used instead.
            int row = MouseHitTestRow(point.Y);
            if (row != -1)
            {
                cellSelected.Y = row;
            }

            Point realCellSelected = new Point(point.X, point.Y);
            // Only the row is mapped. X keeps the pixel position and is not used.
            realCellSelected.Y = VisibleRowNumber(cellSelected.Y);

            if (realCellSelected.Y >= 0 && realCellSelected.Y < _lightData.Count)
            {
                // The row object is stored in the static field shared by all instances before the
                // event fires.
                _objectSelected = LightData[realCellSelected.Y] as IObjectList;
                if (ObjectSelectedEvent != null)
                {
                    EventArgs e = new SelectedLightListObjectEventArgs(_objectSelected);
                    ObjectSelectedEvent(this, e);
                }
            }
        }

        /// <summary>
        /// Handles a click on a cell: toggles a group row when tree expanders are on, or else moves
        /// the selection to the clicked cell.
        /// </summary>
        public void SelectRowColumn(Point point)
        {
            Point cellSelected = CellSelected;

            int row = MouseHitTestRow(point.Y);
            bool borderHit;
            int column = MouseHitTestColumn(point.X, out borderHit);
            if (row != -1)
            {
                cellSelected.Y = row;
            }

            // Maps the visible-row number under the click to its LightData index.
            Point realCellSelected = ActualFromVisualCell(cellSelected);

            IObjectList selectedObject = null;

            if (realCellSelected.Y >= 0 && realCellSelected.Y < _lightData.Count)
            {
                selectedObject = LightData[realCellSelected.Y] as IObjectList;
            }

            // A click on a group row toggles it. Its children are the rows after it up to the next
            // group row or non-IObjectList entry.
            if (UseTreeExpanders && selectedObject != null && selectedObject.ImageIndex != -1)
            {
                ClearSelection();
                IObjectList data = LightData[realCellSelected.Y] as IObjectList;
                // ImageIndex 0 means collapsed: its children are shown and the row is marked 1.
                // Any other group index collapses the children and marks the row 0.
                if (data != null && data.ImageIndex == 0)
                {
                    for (int j = realCellSelected.Y + 1; j < _lightData.Count; j++)
                    {
                        IObjectList data2 = LightData[j] as IObjectList;
                        if (data2 == null || data2.ImageIndex != -1)
                        {
                            break;
                        }
                        data2.Visible = true;
                    }
                    IObjectList itemToUpdate = LightData[realCellSelected.Y] as IObjectList;
                    if (itemToUpdate != null)
                    {
                        itemToUpdate.ImageIndex = 1;
                    }
                }
                else
                {
                    for (int j = realCellSelected.Y + 1; j < _lightData.Count; j++)
                    {
                        IObjectList data2 = LightData[j] as IObjectList;
                        if (data2 == null || data2.ImageIndex != -1)
                        {
                            break;
                        }
                        data2.Visible = false;
                    }
                    IObjectList itemToUpdate = LightData[realCellSelected.Y] as IObjectList;
                    if (itemToUpdate != null)
                    {
                        itemToUpdate.ImageIndex = 0;
                    }
                }
                // The false-then-true toggle forces a recolour so that visible rows alternate
                // again after children appear or vanish.
                AlternateDataColor = false;
                AdjustAndUpdate();
                AlternateDataColor = true;
                OnVisibleRowCountChanged();
            }
            else if (DisableMouseSelection == false)
            {
                // The new selection uses the hit row, not the fallback. A click below the header
                // row always gives a row of at least 0.
                if (((cellSelected.Y != CellSelected.Y) || (column != CellSelected.X)))
                {
                    CellSelected = new Point(column, row);
                    panelSpreadSheet.Refresh();
                }
            }
        }

        /// <summary>
        /// Finds where an editor should sit for a LightData cell, in panel pixels after scrolling.
        /// Hidden rows and hidden columns before the cell are skipped.
        /// </summary>
        private Point LocationOfCell(Point cellToLocate)
        {
            // Starts one CellHeight down to pass the header row. A title band is not added here.
            Point retVal = new Point(0, CellHeight);

            // Counts only visible rows before the target. Example: CellHeight 20 and rows 0–4 with
            // row 1 hidden: three visible rows precede index 4, so y is 20 + 60 = 80.
            for (int i = 0; i < Math.Min(_lightData.Count, cellToLocate.Y); i++)
            {
                if (LightData[i] is IObjectList oL1)
                {
                    if (oL1.Visible)
                    {
                        retVal.Y += CellHeight;
                    }
                }
            }

            if (vScrollBar1.Visible)
            {
                retVal.Y -= vScrollBar1.Value;
            }

            for (int i = 0; i < Math.Min(_lightHeaders.Count, cellToLocate.X); i++)
            {
                if (LightHeaders[i] is LightListViewHeader lightHeader)
                {
                    if (lightHeader.Visible)
                    {
                        retVal.X += lightHeader.Width;
                    }
                }
            }

            if (hScrollBar1.Visible)
            {
                retVal.X -= hScrollBar1.Value;
            }

            // In the first visible column the editor starts after the icon slot.
            if (ShowIcons && FirstVisibleColumn() == cellToLocate.X)
            {
                retVal.X += CellHeight;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the cell with Y changed from a visible-row number to a LightData index. X is
        /// left as is.
        /// </summary>
        private Point ActualFromVisualCell(Point visualCell)
        {
            Point realCellSelected = visualCell;
            if (!AllRowsVisible())
            {
                VisibleEnumerator visEnum = new VisibleEnumerator(LightData);
                realCellSelected.Y = visEnum.SetStart(visualCell.Y);
            }
            return realCellSelected;
        }

        /// <summary>
        /// Opens the editor on the selected cell when it is a data cell. The blank row after the
        /// data qualifies only when allowEditInFirstBlankRow is true.
        /// </summary>
        public void StartEdit(bool allowEditInFirstBlankRow = false)
        {
            Point p = CellSelected;
            if ((CellSelected.X < _lightHeaders.Count) && ((p.Y < _lightData.Count) || ((p.Y <= _lightData.Count) && allowEditInFirstBlankRow)) && (p.Y >= 0))
            {
                EditRowItem(CellSelected.X, CellSelected.Y);
            }
        }

        /// <summary>
        /// Shows the header's in-place editor over a cell given as header index and visible-row
        /// number, after checking row permissions and the empty-row rule.
        /// </summary>
        protected void EditRowItem(int column, int row)
        {
            // No editing without a selection, even when an explicit cell is passed.
            if (CellSelected.Y == -1)
            {
                return;
            }

            // The visible-row number becomes a LightData index, which the permission lookups, data
            // access and placement all use from here on.
            Point realCellSelected = ActualFromVisualCell(new Point(column, row));

            row = realCellSelected.Y;
            // Kept for EditStart and EditComplete, which learn nothing about the cell from the
            // editor's events.
            rowEditingIndex = row;
            columnEditing = realCellSelected.X;

            IObjectList data = row < LightData.Count ? LightData[row] as IObjectList : null;
            LightListViewHeader lightHeader = LightHeaders[column] as LightListViewHeader;

            {
                // Permissions are looked up by LightData index. NotSet and any other value not
                // handled below allow editing.
                var permissions = GetRowEditPermissions(row);
                if (permissions == RowEditPermissions.NoEdit)
                {
                    return;
                }

                // EditValue rows allow only column 1, the value of a name/value pair.
                if (permissions == RowEditPermissions.EditValue && column != 1)
                {
                    return;
                }

                // On rows marked empty only column 0 can be edited.
                if (data != null && data.ToString() == EmptyRowMarker && column != 0)
                {
                    return;
                }

                if (lightHeader?.Editor != null)
                {
                    // The first use of an editor moves its control into the panel, hooks its start
                    // and complete events once, and marks it initialized.
                    if (!lightHeader.Editor.Initialized)
                    {
                        lightHeader.Editor.Control.TabIndex = 0;
                        lightHeader.Editor.Control.Location = new Point(100, 100);
                        lightHeader.Editor.Control.Size = new Size(400, 100);
                        panelSpreadSheet.Controls.Add(lightHeader.Editor.Control);
                        lightHeader.Editor.Control.BringToFront();
                        lightHeader.Editor.Visible = false;
                        lightHeader.Editor.EditStart += EditStart;
                        lightHeader.Editor.EditComplete += EditComplete;
                        lightHeader.Editor.Initialized = true;
                    }

                    // Cleared first so that a blank row or missing data does not show the value
                    // from the last edit.
                    lightHeader.Editor.Value = "";

                    IStringFormatter stringFormatter = lightHeader.StringFormatter;
                    IObjectList getData = row < LightData.Count ? LightData[row] as IObjectList : null;
                    // Editors that want text receive the column's formatted string; others receive
                    // the raw cell object. The empty-row marker becomes "" in both cases.
                    if (lightHeader.Editor.UsesColumnTextFormat)
                    {
                        if (getData != null)
                        {
                            string dataString = stringFormatter.GetString(getData.GetColumnObjectData(lightHeader.DataColumnNumber));
                            lightHeader.Editor.Value = dataString == EmptyRowMarker ? "" : dataString;
                        }
                    }
                    else
                    {
                        if (getData != null)
                        {
                            object getObject = getData.GetColumnObjectData(lightHeader.DataColumnNumber);
                            if (getObject is string s && (s == EmptyRowMarker))
                            {
                                lightHeader.Editor.Value = "";
                            }
                            else
                            {
                                lightHeader.Editor.Value = getObject;
                            }
                        }
                    }

                    // An editor that refuses editing is seeded with the value but never shown.
                    if (lightHeader.Editor.CanEdit)
                    {
                        lightHeader.Editor.Location = LocationOfCell(realCellSelected);
                        _lastEditPosition = realCellSelected;

                        // The editor covers the column minus the icon slot in the first column,
                        // one CellHeight high.
                        int editorWidth = lightHeader.Width;
                        if (ShowIcons && FirstVisibleColumn() == column)
                        {
                            editorWidth -= CellHeight;

                        }
                        lightHeader.Editor.Size = new Size(editorWidth, CellHeight);
                        lightHeader.Editor.Visible = true;
                        _editorVisible = true;

                        var loc = lightHeader.Editor as Control;
                        loc?.BringToFront();

                        // Get around a problem with the editor not granting the full width
                        // after it has been set the first time.
                        // Width issue/bug occurs when one tabs through the cells
                        // in the last column.
                        if ((LastVisibleColumn() == realCellSelected.X) && !hScrollBar1.Visible && StretchLast)
                        {
                            editorWidth = Width - lightHeader.Editor.Location.X - (vScrollBar1.Visible ? vScrollBar1.Width : 0);
                            if (ShowIcons && FirstVisibleColumn() == column)
                            {
                                editorWidth -= CellHeight;
                            }
                            lightHeader.Editor.Size = new Size(editorWidth, CellHeight);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles navigation keys from PreviewKeyDown in visible-row numbers. Returns true when
        /// the key was used, which marks it as an input key.
        /// </summary>
        private bool KeyPressHandler(Keys keyCode)
        {
            bool retVal = false;
            Point cellSelected = CellSelected;

            // No column selected yet: column 0 is chosen before any move, and this raises
            // SelectionChangedEvent.
            if (cellSelected.X < 0)
            {
                cellSelected = new Point(0, cellSelected.Y);
                CellSelected = cellSelected;
            }

            // One page is the number of rows in the control height minus the header row. Example:
            // Height 400, CellHeight 20 give 19.
            int pageSize = Height / CellHeight - 1;
            switch (keyCode)
            {
                case Keys.Return:
                    // Enter edits on a data row, or on the blank row after the data only in column
                    // 0.
                    if ((CellSelected.Y < LightData.Count) || ((CellSelected.Y == LightData.Count) && (CellSelected.X == 0)))
                    {
                        EditRowItem(CellSelected.X, CellSelected.Y);
                        retVal = true;
                    }
                    break;

                case Keys.Up:
                case Keys.Prior:
                    if (_editorVisible == false)
                    {
                        cellSelected.Y = Math.Max(0, keyCode == Keys.Up ? CellSelected.Y - 1 : CellSelected.Y - pageSize);
                    }
                    break;

                case Keys.Down:
                case Keys.Next:
                    if (_editorVisible == false)
                    {
                        // Moving down stops at the last visible row, even though the blank row
                        // after the data can be selected in other ways.
                        cellSelected.Y = Math.Min(VisibleRowCount - 1, keyCode == Keys.Down ? CellSelected.Y + 1 : CellSelected.Y + pageSize);
                    }
                    break;

                case Keys.Left:
                    if (_editorVisible == false)
                    {
                        cellSelected.X = Math.Max(0, PreviousVisibleColumn(CellSelected.X));
                    }
                    break;

                case Keys.Right:
                    if (_editorVisible == false)
                    {
                        cellSelected.X = Math.Min(LightHeaders.Count - 1, NextVisibleColumn(CellSelected.X));
                    }
                    break;

                case Keys.Escape:
                    // Escape clears the sort column and the selection but leaves the rows in their
                    // current order.
                    ColumnSorted = 0;
                    CellSelected = new Point(-1, -1);
                    cellSelected = CellSelected;
                    panelSpreadSheet.Refresh();
                    retVal = true;
                    break;

                case Keys.Delete:
                    if (_editorVisible == false)
                    {
                        // Delete only asks for removal. The handler must remove the selected row
                        // itself.
                        if (RequestDeleteRow != null)
                        {
                            if (CellSelected.Y >= 0 && CellSelected.Y < LightData.Count)
                                RequestDeleteRow(this, EventArgs.Empty);
                        }
                    }
                    break;
            }

            // Compared against the property, which may already have been set by Escape, so any
            // real change scrolls the cell into view and repaints.
            if (cellSelected != CellSelected)
            {
                CellSelected = cellSelected;
                // Page Down keeps the new row at the top of the view; other keys scroll just
                // enough.
                ScrollToView(_cellSelected, keyCode == Keys.Next);
                panelSpreadSheet.Refresh();
                retVal = true;
            }

            return retVal;
        }


        /// <summary>
        /// Handles Tab, Shift+Tab, arrows and F2 before the base key handling. Tab works even while
        /// an editor is open, so it commits and moves on.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!_editorVisible)
            {
                // Moves left within columns 0–2 only. From column 0 it wraps to column 2 of the
                // previous row, but only when that row is above row 1.
                if ((keyData == (Keys.Tab | Keys.Shift)) || (keyData == Keys.Left))
                {
                    if (CellSelected.X == 1 || CellSelected.X == 2)
                    {
                        CellSelected = new Point(CellSelected.X - 1, CellSelected.Y);
                    }
                    else if (CellSelected.X == 0)
                    {
                        if (CellSelected.Y > 1)
                        {
                            CellSelected = new Point(2, CellSelected.Y - 1);
                        }
                    }
                    panelSpreadSheet.Refresh();
                    return true;
                }
            }

            // Tab moves right and wraps to column 0 of the next row after the last header.
            if (keyData == Keys.Tab || (!_editorVisible && keyData == Keys.Right))
            {
                Point realPoint = ActualFromVisualCell(CellSelected);

                if ((CellSelected.Y < _lightData.Count) && (CellSelected.X >= 0) && (CellSelected.X < (LightHeaders.Count - 1)))
                {
                    // Read before the selection changes, because the CellSelected setter clears
                    // _lastEditPosition. When the current cell was the one being edited, editing
                    // continues in the next cell.
                    bool lastIdle = _lastEditPosition == CellSelected;
                    CellSelected = new Point(CellSelected.X + 1, CellSelected.Y);
                    if (lastIdle)
                    {
                        EditRowItem(CellSelected.X, CellSelected.Y);
                    }
                }
                else if ((realPoint.Y <= _lightData.Count) && CellSelected.X == (LightHeaders.Count - 1))
                {
                    // Wrapping can reach the blank row after the data.
                    CellSelected = new Point(0, CellSelected.Y + 1);
                }
                ScrollToView(CellSelected, true);
                panelSpreadSheet.Refresh();
                return true;
            }
            if (!_editorVisible && keyData == Keys.Up)
            {
                if (CellSelected.Y > 0)
                {
                    CellSelected = new Point(CellSelected.X, CellSelected.Y - 1);
                }
                panelSpreadSheet.Refresh();
                return true;
            }
            if (!_editorVisible && keyData == Keys.Down)
            {
                // Down may select up to the blank row after the data, at index Count.
                if (CellSelected.Y < _lightData.Count)
                {
                    CellSelected = new Point(CellSelected.X, CellSelected.Y + 1);
                }
                panelSpreadSheet.Refresh();
                return true;
            }
            // F2 edits only with in-cell editing enabled and a data cell selected. On the last
            // data row it edits column 0 and moves the selection there.
            if (keyData == Keys.F2)
            {
                if (ICE_enabled)
                {
                    if (CellSelected.X >= 0 && CellSelected.X < LightHeaders.Count && CellSelected.Y >= 0 && CellSelected.Y < LightData.Count)
                    {
                        if (CellSelected.Y == LightData.Count - 1)
                        {
                            if (CellSelected.X != 0)
                            {
                                CellSelected = new Point(0, CellSelected.Y);
                                panelSpreadSheet.Refresh();
                            }
                            EditRowItem(0, CellSelected.Y);
                        }
                        else
                        {
                            EditRowItem(CellSelected.X, CellSelected.Y);
                        }
                        return true;
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Focus passes to the panel, which receives the key and mouse events.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            panelSpreadSheet.Focus();
        }

        /// <summary>
        /// Marking handled keys as input keys keeps them from being used for focus movement.
        /// </summary>
        private void OnPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (KeyPressHandler(e.KeyCode))
            {
                e.IsInputKey = true;
            }
        }

        /// <summary>
        /// Wired to the panel's size change. A resize can add or remove scroll bars and changes how
        /// much the last column stretches.
        /// </summary>
        private void OnSizeChanged(object sender, EventArgs e)
        {
            AdjustAndUpdate();
        }

        /// <summary>
        /// While set, painting shows a stored picture, and AdjustAndUpdate, UpdateRowColoring and
        /// hover tracking do nothing.
        /// </summary>
        public bool LockPaintingToImage { get; set; }

        /// <summary>
        /// Hides the base method, which is not virtual. Only calls through this class's type freeze
        /// painting; calls through a Control reference run only the base version.
        /// </summary>
        public void SuspendLayout()
        {
            base.SuspendLayout();
            _freezePainting = true;
            // The immediate refresh renders the frozen picture now, before any changes are made
            // under it.
            panelSpreadSheet.Refresh();
        }

        /// <summary>
        /// Unfreezing and then AdjustAndUpdate make the next paint drop the picture and draw fresh
        /// contents with current scroll bars.
        /// </summary>
        public void ResumeLayout(bool performLayout)
        {
            _freezePainting = false;
            base.ResumeLayout(performLayout);
            AdjustAndUpdate();
        }

        public void ResumeLayout()
        {
            _freezePainting = false;
            base.ResumeLayout();
            AdjustAndUpdate();
        }

        /// <summary>
        /// Raised after an edit is stored in the row. It gets the row, the data column number and
        /// the LightData index.
        /// </summary>
        public event LightListViewEditCompleteEventHandler EditCompleted;

        /// <summary>
        /// Lets subclasses raise EditCompleted with the same arguments the control uses.
        /// </summary>
        protected void RaiseEditCompleted(IObjectList item, int columnChanged, int itemIndex)
        {
            var handler = EditCompleted;
            if (handler != null) handler(item, columnChanged, itemIndex);
        }

        /// <summary>
        /// Runs when an editor finishes: hides it, then stores the value in the row unless Escape
        /// ended the edit.
        /// </summary>
        private void EditComplete(object sender, KeyEventArgs e)
        {
            var editor = sender as IInplaceEditor;
            if (editor != null)
            {
                editor.Visible = false;
                _editorVisible = false;
                // A null argument counts as a commit. Only an Escape key cancels.
                if ((e == null) || (e.KeyCode != Keys.Escape))
                {
                    string textValue = editor.Value as string;

                    // With in-cell editing, header 0 takes a separate path. Non-blank text is
                    // written to data column 0 of the item from GetColumn0Item, and only when
                    // someone listens to EditCompleted.
                    if (ICE_enabled && (columnEditing == 0) && (rowEditingIndex >= 0) &&
                        (rowEditingIndex < LightData.Count))
                    {
                        if (!string.IsNullOrWhiteSpace(textValue) && (EditCompleted != null))
                        {
                            IObjectList oL1 = LightData[rowEditingIndex] as IObjectList;
                            // Subclasses may redirect the write to another object. The default
                            // returns the row itself.
                            IObjectList oL2 = GetColumn0Item(oL1);
                            oL2.SetColumnObjectData(0, textValue);
                            EditCompleted(oL2, 0, rowEditingIndex);

                            Trace.WriteLine("Move cursor here...");
                        }
                    }
                    else if (columnEditing < LightHeaders.Count && (rowEditingIndex < LightData.Count) && (rowEditingIndex >= 0))
                    {
                        IObjectList oL1 = LightData[rowEditingIndex] as IObjectList;

                        LightListViewHeader lightHeader = LightHeaders[columnEditing] as LightListViewHeader;
                        if ((oL1 != null) && (lightHeader != null))
                        {
                            // A false return means the row rejected the value. A warning from the
                            // resources is shown and EditCompleted is not raised.
                            if (!oL1.SetColumnObjectData(lightHeader.DataColumnNumber, editor.Value))
                            {
                                TAMessageBox.Show(Common.LightListView.Properties.Resources.LightListView_EditComplete_Data_was_not_valid__reverted_to_original_value, LightListView.Properties.Resources.LightListView_EditComplete_Data_Input_Error, MessageBoxIcon.Warning, "");
                                return;
                            }
                            if (EditCompleted != null)
                            {
                                EditCompleted(oL1, lightHeader.DataColumnNumber, rowEditingIndex);

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs when an editor begins: shows it and raises EditStarted with the row, data column
        /// and LightData index, unless Escape triggered it.
        /// </summary>
        private void EditStart(object sender, KeyEventArgs e)
        {
            if (sender is IInplaceEditor editor)
            {
                editor.Visible = true;
                _editorVisible = true;
                // The escape key works funny - goes into this region when escape is pressed before editing.
                if ((e == null) || (e.KeyCode != Keys.Escape))
                {
                    if (columnEditing < LightHeaders.Count && rowEditingIndex < LightData.Count && rowEditingIndex >= 0)
                    {
                        IObjectList oL1 = LightData[rowEditingIndex] as IObjectList;
                        LightListViewHeader lightHeader = LightHeaders[columnEditing] as LightListViewHeader;

                        if ((oL1 != null) && (lightHeader != null))
                        {
                            EditStarted?.Invoke(oL1, lightHeader.DataColumnNumber, rowEditingIndex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Raised when the editor reports a start, with the same arguments as EditCompleted.
        /// </summary>
        public event LightListViewEditStartEventHandler EditStarted;

        /// <summary>
        /// Override to choose the object that receives the column-0 text in EditComplete. The
        /// default is the edited row.
        /// </summary>
        protected virtual IObjectList GetColumn0Item(IObjectList data)
        {
            return data;
        }

        /// <summary>
        /// Shows the same invalid-value warning as EditComplete, for subclasses that check values
        /// themselves.
        /// </summary>
        protected void InformUserRevertingToOriginal()
        {
            TAMessageBox.Show(Common.LightListView.Properties.Resources.LightListView_EditComplete_Data_was_not_valid__reverted_to_original_value, LightListView.Properties.Resources.LightListView_EditComplete_Data_Input_Error, MessageBoxIcon.Warning, "");
        }

        protected void RefreshSpreadsheet()
        {
            panelSpreadSheet.Refresh();
        }

        /// <summary>
        /// Releases the control's own GDI objects and editor subscriptions. Virtual so subclasses
        /// can release theirs too; it does nothing when not disposing.
        /// </summary>
        protected virtual void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Only editors that EditRowItem initialized were subscribed, so only those are
                // unhooked.
                foreach (var item in LightHeaders)
                {
                    var lightHeader = item as LightListViewHeader;
                    if (lightHeader?.Editor is { Initialized: true })
                    {
                        lightHeader.Editor.EditComplete -= EditComplete;
                    }
                }
                // The title font is disposed even if a caller assigned it, which is why
                // CopySettingsFrom clones it.
                DisposeObject(MasterTitleFont);
                DisposeObject(_masterTitleTextBrush);
                DisposeObject(_collapsibleHeaderFont);
                DisposeObject(_regularFont);
                DisposeObject(_underlineFont);
                DisposeObject(_centerStringFormat);
                DisposeObject(_nearStringFormat);
                DisposeObject(_farStringFormat);
                if (_brushes50 != null)
                {
                    foreach (ColorAndBrush colorAndBrush in _brushes50)
                    {
                        colorAndBrush.Brush.Dispose();
                    }
                    _brushes50.Clear();
                }
            }
        }

        private void DisposeObject(IDisposable objectToDispose)
        {
            objectToDispose?.Dispose();
        }

        private void OnVisibleRowCountChanged()
        {
            EventHandler handler = VisibleRowCountChanged;
            handler?.Invoke(this, EventArgs.Empty);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The designer components go first, then the control's own resources, then the base
            // control.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LightListViewControl));
            this.toolTip1 = new ToolTip(components);
            this.panelSpreadSheet = new TAPanel();
            this.vScrollBar1 = new VScrollBar();
            this.hScrollBar1 = new HScrollBar();
            this.panelSpreadSheet.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSpreadSheet
            // 
            this.panelSpreadSheet.BackColor = SystemColors.Window;
            this.panelSpreadSheet.Controls.Add(this.vScrollBar1);
            this.panelSpreadSheet.Controls.Add(this.hScrollBar1);
            resources.ApplyResources(this.panelSpreadSheet, "panelSpreadSheet");
            this.panelSpreadSheet.Name = "panelSpreadSheet";
            this.panelSpreadSheet.TabStop = true;
            this.panelSpreadSheet.SizeChanged += new EventHandler(this.OnSizeChanged);
            this.panelSpreadSheet.Paint += new PaintEventHandler(this.PaintControl);
            this.panelSpreadSheet.MouseDoubleClick += new MouseEventHandler(this.OnMouseDoubleClick);
            this.panelSpreadSheet.MouseDown += new MouseEventHandler(this.OnMouseDown);
            this.panelSpreadSheet.MouseLeave += new EventHandler(this.OnMouseLeaving);
            this.panelSpreadSheet.MouseMove += new MouseEventHandler(this.OnMouseOver);
            this.panelSpreadSheet.MouseUp += new MouseEventHandler(this.OnMouseUp);
            this.panelSpreadSheet.PreviewKeyDown += new PreviewKeyDownEventHandler(this.OnPreviewKeyDown);
            // 
            // vScrollBar1
            // 
            resources.ApplyResources(this.vScrollBar1, "vScrollBar1");
            this.vScrollBar1.LargeChange = 1;
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.ValueChanged += new EventHandler(this.Scrolling);
            // 
            // hScrollBar1
            // 
            resources.ApplyResources(this.hScrollBar1, "hScrollBar1");
            this.hScrollBar1.LargeChange = 1;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.ValueChanged += new EventHandler(this.Scrolling);
            // 
            // LightListViewControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelSpreadSheet);
            this.DoubleBuffered = true;
            this.Name = "LightListView";
            this.panelSpreadSheet.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        private IContainer components;
        private ToolTip toolTip1;
        private HScrollBar hScrollBar1;
        private VScrollBar vScrollBar1;
        /// <summary>
        /// Inner panel that receives all painting, mouse and key events, so every coordinate
        /// handled above is relative to it. The scroll bars are its children.
        /// </summary>
        private TAPanel panelSpreadSheet;

        #endregion

        /// <summary>
        /// One cache entry pairing a row colour with its low-alpha brush.
        /// </summary>
        private class ColorAndBrush
        {
            public Color Color { get; set; }

            public Brush Brush { get; set; }
        }

        /// <summary>
        /// The per-paint pen and text brush used by PaintCell. Both are system objects and are
        /// never disposed.
        /// </summary>
        private class CellDisplayHelper
        {
            public Pen LinePen { get; set; }

            public Brush TextBrush { get; set; }
        }

        /// <summary>
        /// Per-page print state shared by PrintRows, PrintCell and PrintIconIfRequired: position,
        /// column range, row height and drawing objects. It owns the pen, format and background
        /// brush and releases them on Dispose.
        /// </summary>
        private class RowPrintSettings : IDisposable
        {
            private Brush _cellBackgroundBrush;

            public RowPrintSettings()
            {
                TextBrush = Brushes.Black;
                Pen = new Pen(Color.Black, 1);
                Format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            }

            public Brush TextBrush { get; private set; }

            public Brush CellBackgroundBrush
            {
                get => _cellBackgroundBrush;

                set
                {
                    // Assigning a new brush disposes the previous one, so each row's brush lives
                    // only until the next row is printed.
                    _cellBackgroundBrush?.Dispose();
                    _cellBackgroundBrush = value;
                }
            }

            public Pen Pen { get; private set; }

            public StringFormat Format { get; private set; }

            public int X { get; set; }

            public int Y { get; set; }

            public int FirstVisibleColumn { get; set; }

            public int LastVisibleColumn { get; set; }

            public int CurrentCellHeight { get; set; }

            /// <summary>
            /// Setting the brush to null disposes the last row's brush through the setter. The
            /// stock black text brush is not disposed.
            /// </summary>
            public void Dispose()
            {
                Pen.Dispose();
                Format.Dispose();
                CellBackgroundBrush = null;
            }
        }
    }
    // Column numbers for ColumnSorted, HyperLinkColumnID and MoveRowItemToPosition of scalar lists (name 0, id 3, as ScalarWrapper lays them out).
    public static class LightListViewEnums { public static class Identifier { public const int Title = 0, VariableId = 3; } public static class ListColumnTypes { public const int coCategory = 0; } }
}
