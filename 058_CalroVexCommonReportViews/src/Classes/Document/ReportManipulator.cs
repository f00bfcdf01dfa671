/*
 * Edits TX Text Control documents for report views: it clears, sizes, formats and fills tables,
 * inserts merge fields, moves the input position around tables and fields, scales images and
 * reports what the cursor is in. The constructor resolves the dependencies, the colors and the
 * shared "Front" text once from the Unity container and keeps them for the object's lifetime. Most
 * table methods treat row 1 as a header when its IsHeader is set, and then start body work at row
 * 2 instead of row 1. Several steps act wherever the cursor is, so helpers such as
 * PositionInLastTableCell or PositionAfterTable set the input position or selection before rows,
 * columns or fields are added or removed. Column-related failures are sent to the notifier as
 * error notifications rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Unity;
using TXTextControl;
using TXTextControl.DocumentServer.Fields;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Classes.Extenders;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Enums;

using Image = TXTextControl.Image;

namespace CalroVex.Common.ReportViews.Classes.Document
{

    /// <summary>
    /// TEnum types the block definitions and table adapters these methods receive; S is only passed
    /// through to the resolved report context.
    /// </summary>
    internal class ReportManipulator<TEnum,S> : IManipulator<TEnum>
    where TEnum : struct, IComparable, IFormattable, IConvertible
    where S : struct, IComparable, IFormattable, IConvertible
    {

        /// <summary>
        /// Kept after construction because GetImageSize resolves a new ISize from it on each call.
        /// </summary>
        private IUnityContainer Container { get; }

        private INotifyable2 Notifier { get; }

        /// <summary>
        /// One instance shared by every PopulateData call: it is restarted at the start of a timed
        /// call and stopped when that call gives up.
        /// </summary>
        private IStopWatch Stopwatch { get; }

        /// <summary>
        /// FindSafePosition uses this both for GetStart/GetEnd and, through a cast to
        /// IComparer&lt;object&gt;, to sort tables and fields together.
        /// </summary>
        private IPositionComparer PositionComparer { get; }

        private Color HeaderRowBackgroundColor { get; set; }

        /// <summary>
        /// Background of the default body cell format that FormatBody uses when no format is
        /// passed.
        /// </summary>
        private Color FieldRowBackgroundColor { get; set; }

        private IReportNotificationIds ReportNotificationIds { get; }

        /// <summary>
        /// The document resolved under the name "Front". Page size for image scaling, the current
        /// selection type and the table-delete checks are all read from it, and it is the lock
        /// object for the two members that lock.
        /// </summary>
        private ICommonText Front { get; }

        private ISubTextManipulator SubTextManipulator { get; }

        private IReportContext<TEnum,S> ReportContext { get; }


        public ReportManipulator(IUnityContainer container)
        {
            // All later resolves depend on the container, so a null container fails here before
            // anything else is resolved.
            this.Container = container ?? throw new System.ArgumentNullException();
            this.HeaderRowBackgroundColor = this.Container.Resolve<Color>("HeaderRowBackgroundColor");
            this.FieldRowBackgroundColor = this.Container.Resolve<Color>("FieldRowBackgroundColor");
            this.Notifier = this.Container.Resolve<INotifyable2>();
            this.Stopwatch = this.Container.Resolve<IStopWatch>();
            this.ReportNotificationIds = this.Container.Resolve<IReportNotificationIds>();
            this.PositionComparer = this.Container.Resolve<IPositionComparer>();
            this.Front = this.Container.Resolve<ICommonText>("Front");
            this.SubTextManipulator = this.Container.Resolve<ISubTextManipulator>();
            this.ReportContext = this.Container.Resolve<IReportContext<TEnum, S>>();
        }


        public virtual void Clear(ICommonText txCommon, Table table)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            IFormattedText txFormatted = txCommon as IFormattedText;
            if (null == txFormatted) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            if (table.Rows.Count <= 0)
            {
                return;
            }
            // Row numbers are 1-based. With a header plus 4 data rows, start is 2 and finish is 5.
            int start = table.Rows.GetItem(1).IsHeader ? 2 : 1, finish = table.Rows.Count;
            // A table that holds only a header row leaves nothing to clear.
            if (start > finish)
            {
                return;
            }
            // Every body row after the first is removed as one cell block (rows start+1 to finish
            // across all columns). In the example above, rows 3 to 5 go and row 2 stays as an
            // emptied template row.
            if (finish > start)
            {
                table.Select(start + 1, 1, finish, table.Columns.Count);
                table.Cells.Remove();
            }

            // The one remaining body row keeps its cells but loses its text, so the table keeps
            // its column layout.
            for (int column = table.Columns.Count; column >= 1; column--)
            {
                table.Cells.GetItem(start, column).Text = string.Empty;
            }
            // Collapses the selection that the block removal left behind.
            txFormatted.Selection.Length = 0;
        }


        public virtual void FormatBody(Table table, TableCellFormat cellFormat, int? lastRow = null)
        {
            // Defaults to padding 50 on the field-row background color.
            if (null == cellFormat) { cellFormat = GetDefaultCellFormat(50, this.FieldRowBackgroundColor); }

            foreach (object o in table.Rows)
            {
                TableRow row = (TableRow)o;
                if (row.IsHeader) continue;
                // With lastRow set, body rows past that number keep their own format. A row number
                // returned by PopulateData fits here, so only the rows that were filled get
                // formatted.
                if (lastRow != null && row.Row > lastRow)
                    break;
                else
                    row.CellFormat = cellFormat;
            }
        }


        public virtual void PopulateFields(ICommonText txCommon, Table table, IList<string> columnNames)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            IFormattedText txFormatted = txCommon as IFormattedText;
            if (null == txFormatted) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            // Fields go into the first body row: row 2 with a header, row 1 without.
            int start = table.Rows.Count > 0 && table.Rows.GetItem(1).IsHeader ? 2 : 1;
            if (table.Rows.Count < start)
            {
                return;
            }
            // columnNames needs at least one entry per table column, because column k reads entry
            // k-1.
            for (int k = 1; k <= table.Columns.Count; k++)
            {
                TableCell cell = table.Cells.GetItem(start, k);
                // select the cell
                cell.Select();

                // set cursor to start of cell
                txFormatted.Selection.Length = 0;
                // The cell is given a single space, and the input position is then put one
                // character after the collapsed selection start, where InsertMergeField adds the
                // field.
                cell.Text = " ";
                txCommon.InputPosition = new InputPosition(txFormatted.Selection.Start + 1);
                // insert an application field:
                InsertMergeField(txCommon, columnNames[k - 1]);
            }
        }

        public virtual TableCellFormat GetTableCellFormat(Table table)
        {
            if (table.Rows.Count > 0 && table.Columns.Count > 0)
            {
                // Returns the format of the first body cell: cell (2,1) under a header, cell (1,1)
                // otherwise. A header-only table or an empty table gives null.
                return table.Rows.GetItem(1).IsHeader
                    ? table.Rows.Count > 1 ? table.Cells.GetItem(2, 1).CellFormat : null
                    : table.Cells.GetItem(1, 1).CellFormat;
            }

            return null;
        }

        private MergeField InsertMergeField(ICommonText txCommon, string strName)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            IFormattedText txFormatted = txCommon as IFormattedText;
            if (null == txFormatted) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            // ApplicationFields.Add inserts at the current input position, so callers place the
            // cursor first, as PopulateFields does.
            MergeField field = CreateMergeField(strName);
            txFormatted.ApplicationFields.Add(field.ApplicationField);

            return field;
        }


        protected virtual MergeField CreateMergeField(string strName)
        {
            // The field cannot be edited and is always highlighted. DoubledInputPosition is set on
            // every field created here.
            MergeField field = new MergeField
            {
                ApplicationField =
                {
                    DoubledInputPosition = true,
                    Editable = false,
                    HighlightMode = HighlightMode.Always
                }
            };

            // An empty name returns an unnamed field with no text. A null name is not treated as
            // empty: it sets the name to null and the text to "«»".
            if (strName == string.Empty)
            {
                return field;
            }

            // Example: "Amount" gets the name Amount and shows «Amount» in the document.
            field.Name = strName;
            field.Text = "«" + strName + "»";

            return field;
        }



        public virtual string GetFieldName<T>(IFieldAdapter<T> adapter)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // An empty field name becomes a single space rather than an empty string.
            return adapter.FieldName.Length > 0 ? string.Format("«{0}»", adapter.FieldName) : " ";
        }

        public virtual string GetFieldValue<T>(IFieldAdapter<T> adapter)
            where T : struct, IComparable, IFormattable, IConvertible
        {
            // A null or empty value also becomes a single space.
            return adapter.Value != null && adapter.Value.Length > 0 ? string.Format("{0}", adapter.Value) : " ";
        }

        public virtual TableCellFormat GetDefaultCellFormat(int padding, Color background)
        {
            // Left and right text distances are always 50, top and bottom use padding, and all
            // four borders are black with width 15.
            return new TableCellFormat
            {
                BackColor = background,
                LeftTextDistance = 50,
                RightTextDistance = 50,
                TopTextDistance = padding,
                BottomTextDistance = padding,
                LeftBorderWidth = 15,
                TopBorderWidth = 15,
                RightBorderWidth = 15,
                BottomBorderWidth = 15,
                LeftBorderColor = Color.Black,
                TopBorderColor = Color.Black,
                RightBorderColor = Color.Black,
                BottomBorderColor = Color.Black
            };
        }


        public virtual void PopulateHeader(Table table, IList<string> columnNames)
        {
            // The table must have at least one row. Without a header row nothing is written.
            if (!(table.Rows.GetItem(1).IsHeader))
            {
                return;
            }

            for (int j = 0; j < table.Columns.Count; j++)
            {
                table.Cells.GetItem(1, j + 1).Text = columnNames[j];
            }
        }


        /// <summary>
        /// Fills every body cell from the adapter and returns the table row number of the last cell
        /// written. It returns null when the loop reaches no body cell.
        /// </summary>
        public virtual int? PopulateData(Table table, IList<string> columnNames, ITableAdapter<TEnum> data, int timeoutSecs = 0)
        {
            // The offset that turns table rows into zero-based data rows. With a header, row 2
            // maps to data row 0. Without one, row 1 maps to data row 0.
            int start = table.Rows.Count > 0 && table.Rows.GetItem(1).IsHeader ? 1 : 0;
            if (timeoutSecs > 0)
            {
                Stopwatch.Restart();
            }
            TableCell lastCell = null;
            foreach (object o in table.Cells)
            {
                TableCell cell = (TableCell)o;
                if (table.Rows.GetItem(cell.Row).IsHeader) continue;
                int iRow = cell.Row - start - 1;
                // Data columns are matched by name, not by position. A table column whose name is
                // not in data.ColumnNames gets -1 and sends one error notification for each body
                // cell in that column.
                int iCol = data.ColumnNames.IndexOf(columnNames[cell.Column - 1]);
                if (iCol >= 0 && iRow >= 0)
                {
                    cell.Text = data.Cell(iRow, iCol);
                }
                else
                {
                    Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportAnalysisColumnMissing,
                        string.Format(CalroVex.Common.ReportViews.Properties.Resources.NotifyReportAnalysisColumnMissing,
                            (cell.Column - 1), columnNames[cell.Column - 1]), null, false);
                }
                lastCell = cell;
                // Time is checked only at the last column, so a row that was started is always
                // finished before the loop stops. The returned row then marks the last complete
                // row.
                if (timeoutSecs > 0 && Stopwatch.ElapsedTime > timeoutSecs && cell.Column == table.Columns.Count)
                {
                    Stopwatch.Stop();
                    break;
                }
            }
            return (lastCell == null) ? null : (int?)lastCell.Row;
        }


        public bool AutoSizeIfNoHeader(ICommonText txCommon, Table table)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            if (!(txCommon is IFormattedText txFormatted)) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            // Row 1 is read before the null check's result matters, so the table must have rows. A
            // null table or a table with a header returns false without resizing.
            if (table != null && (!(table.Rows.GetItem(1).IsHeader)))
            {
                table.AutoSizeColumn(0, txCommon);

                return true;
            }
            return false;
        }


        public void DeselectFieldsAndResetScroll(ICommonText txCommon)
        {
            // Each text part has its own input position, so the main text, every footer and every
            // header are activated in turn and set to position 0 outside any text field.
            txCommon.TextParts.Activate(txCommon.TextParts.GetMainText());
            txCommon.InputPosition = new InputPosition(0, TextFieldPosition.OutsideTextField);
            foreach (object item in txCommon.TextParts)
            {
                if (!(item is HeaderFooter hf) || hf.Type != HeaderFooterType.Footer) continue;
                txCommon.TextParts.Activate(hf);
                txCommon.InputPosition = new InputPosition(0, TextFieldPosition.OutsideTextField);
            }
            foreach (object item in txCommon.TextParts)
            {
                if (!(item is HeaderFooter hf) || hf.Type != HeaderFooterType.Header) continue;
                txCommon.TextParts.Activate(hf);
                txCommon.InputPosition = new InputPosition(0, TextFieldPosition.OutsideTextField);
                // The scroll location is reset only inside the header loop, so it changes only
                // when the document has a header part.
                txCommon.ScrollLocation = new Point(0, 0);
            }

            // Leaves the main text active so later edits go to the body.
            txCommon.TextParts.Activate(txCommon.TextParts.GetMainText());
        }

        public virtual void ClearTable(Table table)
        {
            int start = table.Rows.GetItem(1).IsHeader ? 2 : 1;
            // Rows are removed from the bottom up, one at a time, so the row numbers still to be
            // visited do not shift.
            for (int i = table.Rows.Count; i > start; i--)
            {
                table.Rows.GetItem(i).Select();
                table.Rows.Remove();
            }
            // A table that was already header-only or empty has no body row left to clear.
            if (table.Rows.Count < start)
            {
                return;
            }
            // Cells are cleared from right to left, so cell (start, 1) is the one left selected.
            for (int j = table.Columns.Count; j >= 1; j--)
            {
                TableCell c = table.Cells.GetItem(start, j);
                c.Text = string.Empty;
                c.Select();
            }
        }


        public bool FixTableRowCount(
            IBlock<TEnum> definition,
            ICommonText txCommon,
            Table table)
        {
            bool tooBig = false;
            // Rows.Add and Rows.Remove act where the input position is, so the cursor goes into
            // the last cell first.
            PositionInLastTableCell(txCommon, table);
            int max = definition.Source.NumRows;
            int diff = max - table.Rows.Count;
            // An included header takes one row, so the table needs NumRows + 1 rows.
            if (((ITableBlockDefinition<TEnum>)definition).IncludeTableHeader)
                ++diff;

            if (diff > 0)
            {
                const int reallyBig = 15000;
                // The total cell count is capped at 15000. Example: 10 columns, 2000 source rows,
                // a header and a 2-row table give 10 * 2001 = 20010 cells. max then becomes 1500
                // and diff becomes 1499, so the table ends with 1501 rows.
                tooBig = (table.Columns.Count * (table.Rows.Count + diff)) > reallyBig;
                if (tooBig)
                {
                    max = reallyBig / table.Columns.Count;
                }
                diff = max - table.Rows.Count;
                if (((ITableBlockDefinition<TEnum>)definition).IncludeTableHeader)
                    ++diff;
                // diff is recomputed from the possibly capped max before any rows are added.
                table.Rows.Add(TableAddPosition.After, diff);
            }
            else
            {
                // Extra rows are removed one at a time, and the cursor is moved back into the new
                // last cell after each removal so the next removal also takes the last row.
                while (diff < 0)
                {
                    table.Rows.Remove();
                    if (table.Rows.Count > 0)
                        PositionInLastTableCell(txCommon, table);
                    ++diff;
                }
            }
            // True only when the 15000-cell cap cut the row count.
            return tooBig;
        }


        public void UpdateTableHeader(
            IBlock<TEnum> definition,
            IFormattedText txFormatted,
            Table table,
            int start)
        {
            // Replaces the text between position start and the first table cell with the source
            // name in bold, followed by a line break. Example: start 10 with the first cell at 25
            // selects from 9 with length 14.
            if (table.Columns.Count > 0 && table.Rows.Count > 0)
            {
                TableCell cell = table.Cells.GetItem(1, 1);
                int tablestart = cell.Start;
                // Nothing is written unless there is text space between start and the table.
                if (tablestart > start)
                {
                    Selection sel = new Selection(start - 1, tablestart - start - 1)
                    {
                        Text = definition.Source.Name + "\r\n", Bold = true
                    };
                    txFormatted.Selection = sel;
                }
            }
        }


        public void PositionAfterTable(ICommonText txCommon, Table table)
        {

            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            IFormattedText txFormatted = txCommon as IFormattedText;
            if (null == txFormatted) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            int r = table.Rows.Count;
            int c = table.Columns.Count;
            if (r > 0 && c > 0)
            {
                TableCell lastCell = table.Cells.GetItem(r, c);
                // The collapsed selection lands just past the last cell's text. Example: a cell at
                // 120 with length 5 gives 125, while PositionInLastTableCell gives 124 and stays
                // inside the cell.
                txFormatted.Selection.Start = lastCell.Start + lastCell.Length;
                txFormatted.Selection.Length = 0;
            }
        }


        public bool FixColumnCount(ICommonText txCommon, int newColumnCount, Table table, bool doAdjustWidth)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            if (!(txCommon is IFormattedText)) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");

            bool result = false;
            // Growing adds one column per pass after the current last column, with the cursor just
            // before that column's first-row cell. The loop stops at the first refused add and
            // notifies.
            if (newColumnCount > table.Columns.Count)
            {
                while (table.Columns.Count < newColumnCount)
                {
                    int last = table.Columns.Count;
                    TableColumn column = table.Columns.GetItem(last);
                    TableCell cell = table.Cells.GetItem(1, last);
                    column.Width = 0;
                    txCommon.InputPosition = new InputPosition(cell.Start - 1);
                    if (table.Columns.CanAdd)
                    {
                        table.Columns.Add(TableAddPosition.After);
                        result = true;
                    }
                    else
                    {
                        Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportAddColumnFailed,
                            CalroVex.Common.ReportViews.Properties.Resources.NotifyReportAddColumnFailed, null, false); break;
                    }
                }
            }
            else if (newColumnCount < table.Columns.Count)
            {
                // Shrinking attempts each removal with the cursor at cell (1,1), and stops at the
                // first failed removal with a notification.
                while (table.Columns.Count > newColumnCount)
                {
                    txCommon.InputPosition = new InputPosition(table.Cells.GetItem(1, 1).Start);
                    if (table.Columns.Remove())
                    {
                        result = true;
                    }
                    else
                    {
                        Notifier.NotifyNoDialog(NotificationLevel.Error, ReportNotificationIds.NotifyReportRemoveColumnFailed,
                            CalroVex.Common.ReportViews.Properties.Resources.NotifyReportRemoveColumnFailed, null, false);
                        break;
                    }
                }
            }

            // Widths are spread to the page only when at least one column was added or removed and
            // doAdjustWidth is set.
            if (result & doAdjustWidth)
                table.SpreadToPage(txCommon);

            return result;
        }

        protected void PositionInLastTableCell(ICommonText txCommon, Table table)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            if (!(txCommon is IFormattedText txFormatted)) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            // The table must have at least one row and one column. The -1 keeps the cursor inside
            // the last cell rather than after it.
            int r = table.Rows.Count;
            int c = table.Columns.Count;
            TableCell lastCell = table.Cells.GetItem(r, c);
            txFormatted.Selection.Start = lastCell.Start + lastCell.Length - 1;
            txFormatted.Selection.Length = 0;
        }

        public bool IsTextFieldInSelection(Selection selection, TextField field)
        {
            // True when the field's start lies in [Start, Start+Length], or when its end does.
            // Example: a selection at 10 with length 5 gives [10,15]. A field at 8 with length 4
            // ends at 12 and gives true. A field at 5 with length 20 starts and ends outside and
            // gives false.
            int selEnd = selection.Start + selection.Length;
            return !(field.Start < selection.Start)
                   && !(field.Start > selEnd)
                   || field.Start + field.Length >= selection.Start
                   && !(field.Start + field.Length > selEnd);
        }

        public void AppendRows(Table table, int rows)
        {
            // Rows are added after the current row, so callers position the cursor first.
            if (!table.Rows.CanAdd) return;
            table.Rows.Add(TableAddPosition.After, rows);
        }

        public void ClearRows(Table table, bool clearHeader = false)
        {
            // Without clearHeader, removal starts at row 2 whether or not row 1 is a header.
            int firstRow = clearHeader ? 1 : 2;
            table.Select(firstRow, 1, table.Rows.Count, table.Columns.Count);
            // If removal is not allowed, the rows stay selected and the method returns.
            if (!table.Rows.CanRemove) return;
            table.Rows.Remove();
            table.Select();
        }



        /// <summary>
        /// Moves the input position past the first table or text field, in position order, that
        /// surrounds it. Example: a field with GetStart 20 and GetEnd 30 and the cursor at 25 gives
        /// 31. A cursor at 19 or 31 is left unchanged.
        /// </summary>
        public virtual int FindSafePosition(ICommonText txCommon, IFormattedText txFormatted)
        {
            List<object> collection = new List<object>();
            foreach (object table in (TableBaseCollection)txFormatted.Tables)
                collection.Add(table);
            foreach (object field in (TextFieldCollectionBase)txFormatted.TextFields)
                collection.Add(field);
            collection.Sort(this.PositionComparer as IComparer<object>);
            int index = txCommon.InputPosition.TextPosition;
            foreach (object o in collection)
            {
                float start = this.PositionComparer.GetStart(o) - 1f;
                float end = this.PositionComparer.GetEnd(o);
                // Only a position strictly between GetStart-1 and GetEnd+1 counts as inside an
                // object.
                if (index <= start || index >= end + 1f)
                    continue;
                if (o is TextField)
                {
                    // The end is rounded half up and then stepped one place past. Only this first
                    // match moves the position, and the result is not checked again against later
                    // objects.
                    index = (int)(end + 0.5f) + 1;
                    break;
                }
                if (!(o is Table))
                    break;
                index = (int)(end + 0.5f) + 1;
                break;
            }
            return index;
        }

        public void CheckPositionBeforeInsertFieldOrGraph(ICommonText txCommon, IFormattedText txFormatted)
        {
            // A table with an ID of 0 or less leaves the cursor where it is, and text fields are
            // then not checked.
            Table table = txFormatted.Tables.GetItem(); 
            if (table != null)
            {
                if (table.ID > 0) this.PositionAfterTable(txCommon, table);
            }
            else
            {
                TextField field = txFormatted.TextFields.GetItem();
                if (field != null)
                    this.PositionAfterField(txCommon, txFormatted, field);
            }
        }

        protected void PositionAfterField(ICommonText txCommon, IFormattedText txFormatted, TextField field)
        {
            if (txCommon == null)
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            if (txFormatted == null)
                throw new ArgumentNullException("Caller passed null parameter for txFormatted");
            // The cursor goes one place past the field's end, and a space is written there through
            // the selection.
            txCommon.InputPosition = new InputPosition(field.Start + field.Length + 1);
            txFormatted.Selection.Text = " ";
        }

        /// <summary>
        /// A null or empty name both give string.Empty.
        /// </summary>
        public string GetTableName(ITableAdapter<TEnum> source) => !string.IsNullOrEmpty(source.Name) ? source.Name : string.Empty;

        public virtual void FormatHeader(ICommonText txCommon, Table table, int padding, Color background)
        {
            if (txCommon == null) throw new System.ArgumentNullException("Caller passed null parameter for txCommon");
            if (!(txCommon is IFormattedText txFormatted)) throw new System.InvalidCastException("cannot cast txCommon to IFormattedText");
            // The table must have at least one row. Only a header row gets formatted.
            TableRow row = table.Rows.GetItem(1);
            if (!row.IsHeader)
            {
                return;
            }
            row.CellFormat = GetDefaultCellFormat(padding, background);
            // Each header cell is selected in turn to make its text bold and white, so the last
            // header cell stays selected afterwards.
            for (int i = 1; i <= table.Columns.Count; i++)
            {
                table.Cells.GetItem(row.Row, i).Select();
                txFormatted.Selection.Bold = true;
                txFormatted.Selection.ForeColor = Color.White;
            }
        }

        /// <summary>
        /// Gives -1 for a null table, and also when reading ID throws a NullReferenceException.
        /// </summary>
        public int GetTableId(Table table)
        {
            int result = -1;
            if (table != null)
            {
                try
                {
                    result = table.ID;
                }
                catch (System.NullReferenceException)
                {
                    result = -1;
                }
            }
            return result;
        }

        public virtual int CalcImageScaleFactor(Image image)
        {
            ICommonText refText = this.Front;
            // Page width and height minus margins of the Front text's section, multiplied by 14.4,
            // are the limits the image is compared with.
            double maxW = 14.4 * (refText.Sections.GetItem().Format.PageSize.Width -
                                  refText.Sections.GetItem().Format.PageMargins.Left -
                                  refText.Sections.GetItem().Format.PageMargins.Right);
            double maxH = 14.4 * (refText.Sections.GetItem().Format.PageSize.Height -
                                  refText.Sections.GetItem().Format.PageMargins.Top -
                                  refText.Sections.GetItem().Format.PageMargins.Bottom);

            // Each side gives the percentage that fits it, capped at 100. The smaller of the two
            // is floored, so the image keeps its aspect ratio. Example: maxW 9000 and an image
            // width of 18000 give 50; if the height fits, the result is 50.
            double d1 = image.Size.Width > maxW ? maxW / image.Size.Width * 100.0 : 100.0;
            double d2 = image.Size.Height > maxH ? maxH / image.Size.Height * 100.0 : 100.0;
            return System.Convert.ToInt32(System.Math.Floor(System.Math.Min(d1, d2)));
        }


        public ISize<float> GetImageSize(Image image)
        {
            // A new ISize is resolved from the container on each call.
            ISize<float> result = Container.Resolve<ISize<float>>();
            // Twips times the scaling percentage, divided by 1440, gives hundredths of an inch.
            result.Width = image.Size.Width * image.HorizontalScaling / 1440;
            result.Height = image.Size.Height * image.VerticalScaling / 1440;
            return result;
        }


        public ReportSelectionType CurrentSelectionType
        {
            get
            {
                ReportSelectionType t = ReportSelectionType.Other;
                ICommonText x = Front;
                // Reads the Front document's sub text parts, images and fields while holding a
                // lock on Front.
                lock (x)
                {
                    IFormattedText txFormatted = Front as IFormattedText;
                    if (txFormatted.SubTextParts.GetItem() is SubTextPart subTextPart)
                    {
                        // cursor is in a block:
                        t = SubTextManipulator.IsSubTextPartForTableList(subTextPart) ?
                            ReportSelectionType.AppBlocks :
                            ReportSelectionType.SubText;
                    }
                    else
                    {
                        // An image counts only when the report context maps it to a graph.
                        if (txFormatted.Images.GetItem() is Image image && ReportContext.Images.FindGraphForImage(image) != null)
                        {
                            // cursor is in a graph:
                            t = ReportSelectionType.AppImage;
                        }
                        // Checked after the image, so a known field overrides AppImage. Anything
                        // else stays Other.
                        if ((txFormatted.TextFields.GetItem() is TextField f) && (ReportContext.FieldDictionary.Keys.Contains(f.ID)))
                        {
                            // cursor is in a field
                            t = ReportSelectionType.AppField;
                        }
                    }
                }
                return t;
            }
        }

        public void DeleteTableAndHeader()
        {
            ICommonText x = Front;
            IFormattedText txFormatted  = Front as IFormattedText;
            lock (x)
            {
                // Removes only the sub text part at the current position, if there is one, while
                // holding the same lock on Front as CurrentSelectionType.
                if (txFormatted.SubTextParts.GetItem() is SubTextPart subTextPart)
                {
                    txFormatted.SubTextParts.Remove(subTextPart, false, false);
                }
            }
        }

        public bool AllowAllTableDeleteOptions()
        {
            bool result = false;
            Table t = (Front as IFormattedText).Tables.GetItem();
            if (t != null)
            {
                // True only for a table at the cursor whose ID is not a key in the block
                // dictionary. With no table at the cursor the result is false.
                result = (!ReportContext.Dictionary.TryGetValue(t.ID, out IBlock<TEnum> definition));
            }
            return result;
        }

    }
    
}
