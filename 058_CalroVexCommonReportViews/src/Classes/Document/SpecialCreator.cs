/*
 * Inserts and binds report content in a TX Text Control document: fields, images and data tables.
 * Each field or table is registered in a dictionary keyed by its document-side ID, so later code
 * can map a document object back to its report block. Collaborators are resolved once from the
 * Unity container in the constructor, some by registration name. Inserting a field or table
 * follows the same opening steps: lock the buffer, let the remove handler deal with the selection
 * or blank it, then settle the position. Tables are then wrapped in a sub text part, and in an
 * instrument buffer with tokens shown, labels and placeholders are written instead of data.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using CalroVex.Common.ReportViews.Properties;
using TXTextControl;
using Unity;
using ReportBufferType = CalroVex.Common.ReportViews.Enums.BufferType;

namespace CalroVex.Common.ReportViews.Classes.Document
{
    /// <summary>
    /// Both type parameters have the struct, IComparable, IFormattable and IConvertible constraints
    /// usual for enum arguments; TEnum types table and image blocks, while S types the special
    /// fields kept in ReportContext.SpecialFieldDictionary.
    /// </summary>
    internal class SpecialCreator<TEnum, S>
        : ISpecialCreator<TEnum, S>
        where TEnum : struct, IComparable,
            IFormattable, IConvertible
        where S : struct, IComparable,
            IFormattable, IConvertible
    {
        Color HeaderRowBackgroundColor
        {
            get;
        }

        Color HighlightColor
        {
            get;
        }

        IUnityContainer Container
        {
            get;
        }

        IReportContext<TEnum, S> ReportContext
        {
            get;
        }

        ICommonText Front
        {
            get;
        }

        IManipulator<TEnum> Manipulator
        {
            get;
        }

        IToggleable<bool> ShowTokens
        {
            get;
        }

        ISubTextManipulator SubTextManipulator
        {
            get;
        }

        IDeHydration<TEnum, S> DeHydrator
        {
            get;
        }

        IRemoveHandler RemoveHandler
        {
            get;
        }

        ITextControlFieldsHelper TextControlFieldsHelper
        {
            get;
        }

        ITextControlIdHelper TextControlTablesHelper
        {
            get;
        }

        public SpecialCreator(IUnityContainer container)
        {
            // Every collaborator is resolved here rather than on first use, so a failing
            // resolution shows up when the object is built. The named lookups
            // ("HeaderRowBackgroundColor", "HighlightColor", "Front", "Tables") must match the
            // names used when the container was configured.
            Container = container ?? throw new ArgumentNullException();
            HeaderRowBackgroundColor = container.Resolve<Color>("HeaderRowBackgroundColor");
            HighlightColor = container.Resolve<Color>("HighlightColor");
            ReportContext = container.Resolve<IReportContext<TEnum, S>>();
            Front = container.Resolve<ICommonText>("Front");
            Manipulator = container.Resolve<IManipulator<TEnum>>();
            ShowTokens = container.Resolve<IToggleable<bool>>();
            DeHydrator = container.Resolve<IDeHydration<TEnum, S>>();
            SubTextManipulator = container.Resolve<ISubTextManipulator>();
            RemoveHandler = container.Resolve<IRemoveHandler>();
            TextControlFieldsHelper = container.Resolve<ITextControlFieldsHelper>();
            TextControlTablesHelper = container.Resolve<ITextControlIdHelper>("Tables");
        }

        /// <summary>
        /// Updates an image already in the buffer rather than inserting one: it is found by the
        /// block's Id, given the block's scaling and marked sizeable. A missing image is silently
        /// skipped, and a buffer that is not IFormattedText throws InvalidCastException.
        /// </summary>
        public virtual void Create(IImageBlockDefinition<TEnum> block, ICommonText buffer)
        {
            if (block == null)
            {
                throw new ArgumentNullException();
            }

            if (!(block as IBlockDefinition<TEnum> is IBlockDefinition<TEnum> blockDefinition))
            {
                throw new InvalidCastException();
            }

            if (!(buffer is IFormattedText iFormattedText))
            {
                throw new InvalidCastException();
            }

            var image = iFormattedText.Images.GetItem(blockDefinition.Id);
            if (image == null)
            {
                return;
            }

            // Each scaling is assigned only when it differs, so matching values are not written
            // again.
            if (image.HorizontalScaling != block.HorizontalScaling)
            {
                image.HorizontalScaling = block.HorizontalScaling;
            }

            if (image.VerticalScaling != block.VerticalScaling)
            {
                image.VerticalScaling = block.VerticalScaling;
            }

            image.Sizeable = true;
        }

        /// <summary>
        /// Inserts a new special field into the Front buffer and records it in the report context's
        /// special field dictionary; the steps are those of the generic adapter overload.
        /// </summary>
        public void Create(IFieldAdapter<S> adapter)
        {
            Create(adapter, ReportContext.SpecialFieldDictionary, Front);
        }

        /// <summary>
        /// Rebinds an existing special field in the given buffer to its block, using the same
        /// dictionary as the adapter overload.
        /// </summary>
        public virtual void Create(IFieldBlock<S> block, ICommonText buffer)
        {
            Create(block, ReportContext.SpecialFieldDictionary, buffer);
        }

        /// <summary>
        /// Binds a field that is already in the document: the helper finds it by block Id and
        /// TextPartIndex, its text is refreshed from the block's Source and it becomes read-only.
        /// The entry is keyed by the field's document ID, so binding the same field twice makes Add
        /// throw ArgumentException; when no field is found, nothing changes.
        /// </summary>
        public virtual void Create<T>(IFieldBlock<T> block,
            IDictionary<int, IFieldBlock<T>> dictionary,
            ICommonText buffer) where T : struct, IComparable,
            IFormattable, IConvertible
        {
            if (block == null)
            {
                throw new ArgumentNullException();
            }

            // Locking the buffer serialises this with the other methods here that lock the same
            // buffer object.
            lock (buffer)
            {
                var field = TextControlFieldsHelper.GetField(
                    buffer as IFormattedText,
                    block.Id,
                    block.TextPartIndex);
                if (field != null)
                {
                    field.Text = Manipulator.GetFieldValue(block.Source);
                    field.Editable = false;
                    dictionary.Add(field.ID, block);
                }
            }
        }

        /// <summary>
        /// Inserts one image per file name into the Front buffer, in list order. Each is stored as
        /// embedded data, added at its original size and then scaled; an empty list inserts
        /// nothing, and a Front buffer that is not IFormattedText throws.
        /// </summary>
        public void CreateImages(IList<string> imageFileNames)
        {
            if (imageFileNames == null)
            {
                throw new ArgumentNullException();
            }

            if (!(Front is ICommonText objFront) || !(objFront is IFormattedText formattedText))
            {
                throw new Exception();
            }

            lock (formattedText)
            {
                foreach (var imageFileName in imageFileNames)
                {
                    var image = new TXTextControl.Image
                    {
                        FileName = imageFileName,
                        SaveMode = ImageSaveMode.SaveAsData
                    };
                    formattedText.Images.Add(image, TXTextControl.HorizontalAlignment.Left, -1,
                        ImageInsertionMode.KeepOriginalSize);

                    // The factor is computed from the image after it is in the document, and one
                    // value is applied to both axes, so the aspect ratio is kept.
                    var nScale = Manipulator.CalcImageScaleFactor(image);
                    image.VerticalScaling = image.HorizontalScaling = nScale;
                }
            }
        }

        /// <summary>
        /// Inserts a new read-only field for the adapter and registers a freshly resolved field
        /// block under the field's new ID. The block keeps the adapter as Source, along with its
        /// element type, additional ID and value index; the block overload later reads Source back
        /// to refresh the field's text.
        /// </summary>
        public virtual void Create<T>(IFieldAdapter<T> adapter,
            IDictionary<int, IFieldBlock<T>> dictionary,
            ICommonText buffer) where T : struct, IComparable,
            IFormattable, IConvertible
        {
            var tx = buffer;
            var iFormattedText = buffer as IFormattedText;

            if (buffer.BufferType == ReportBufferType.Instrument)
            {
                // Get cursor in position immediately to avoid visual delay
                tx.InputPosition.ScrollTo(); // Make sure cursor is visible
            }

            lock (tx)
            {
                // When the remove handler reports that it did not deal with the selection, the
                // selected text is cleared, so the field replaces it instead of sitting beside it.
                if (!RemoveHandler.HandleRemove(iFormattedText, tx, false))
                {
                    iFormattedText.Selection.Text = "";
                }

                // Ensures that a field won't accidentally be placed inside sub text part
                Manipulator.CheckPositionBeforeInsertFieldOrGraph(tx, iFormattedText);

                var textField = new TextField
                {
                    HighlightMode = HighlightMode.Always,
                    DoubledInputPosition = true
                };

                // Values are shown everywhere except in an instrument buffer with tokens switched
                // on; CreateTable uses the same test to choose between data and placeholders.
                if (buffer.BufferType != ReportBufferType.Instrument ||
                    !ShowTokens.Value)
                {
                    textField.Text = Manipulator.GetFieldValue(adapter);
                }
                else
                {
                    // Work-off: use the label
                    textField.Text = Manipulator.GetFieldName(adapter);
                }
                // The helper gets the document and a snapshot of the dictionary's keys; if it
                // still returned a key already present, the Add below would throw
                // ArgumentException.
                textField.ID =
                    TextControlFieldsHelper.GenerateUnusedId(
                        iFormattedText,
                        new List<int>(dictionary.Keys));

                var block = Container.Resolve<IFieldBlock<T>>();
                block.ElementType = adapter.ElementType;
                block.Source = adapter;
                block.AdditionalId = adapter.AdditionalId;
                block.OptionalIndex = (int)adapter.ValueIndex;
                dictionary.Add(textField.ID, block);

                textField.Editable = false;
                // Preserve font size so that field font size = paragraph font size
                int nFontSize = iFormattedText.Selection.FontSize;

                iFormattedText.TextFields.Add(textField);

                iFormattedText.Selection.FontSize = nFontSize;
                // Focus goes back to the control so the user can keep typing after the inserted
                // field.
                tx.Focus();
            }
        }

        /// <summary>
        /// Inserts a table for the source inside a single undo action and returns its new ID, or -1
        /// when nothing is inserted. A table is built only when it has at least one column and
        /// either data rows or a header row. For example, NumRows 0 with bAddHeaderRow false
        /// returns -1 and leaves subTextPart null. The created sub text part is returned through
        /// subTextPart but added to the document only when addSubTextPart is true, so a caller can
        /// add it later.
        /// </summary>
        public virtual int CreateTable(ITableAdapter<TEnum> source,
            out SubTextPart subTextPart,
            ICommonText buffer,
            bool bAddHeaderRow = true,
            bool addSubTextPart = true)
        {
            var txTableid = -1;

            subTextPart = null;

            if (source == null)
            {
                throw new ArgumentNullException();
            }

            var txCommon = buffer;
            var iFormattedText = buffer as IFormattedText;

            lock (txCommon)
            {
                if (!RemoveHandler.HandleRemove(iFormattedText, txCommon, false))
                {
                    iFormattedText.Selection.Text = "";
                }

                Cursor.Current = Cursors.WaitCursor;

                // The table name labels the undo action and, when IncludeTitle is set, is also
                // written as the title line above the table.
                var curLine = Manipulator.GetTableName(source);
                
                // The input position moves to the manipulator's chosen position before anything is
                // written, so the title and table land there rather than at the caret.
                int position = Manipulator.FindSafePosition(txCommon, iFormattedText);
                txCommon.InputPosition = new InputPosition(position);

                if (buffer.BufferType == ReportBufferType.Instrument)
                {
                    txCommon.InputPosition.ScrollTo(); // Make sure cursor is visible
                }

                // Add a new line, table name and new line for the new table
                if ((source.NumRows > 0 || bAddHeaderRow) && source.NumColumns > 0)
                {
                    // The undo action opened here is closed in the finally block, so the title,
                    // table and sub text part undo as one step, even when a later step throws.
                    txCommon.BeginUndoAction(string.Format("Insert {0}", curLine));

                    try
                    {
                        int nTitleStart = -1;

                        // With a title, a blank line and then the title line are written;
                        // nTitleStart marks where the title begins, and position moves past it so
                        // the table follows the title.
                        if (source.IncludeTitle)
                        {
                            iFormattedText.Selection.Text = "\r\n";
                            nTitleStart = iFormattedText.Selection.Start;
                            iFormattedText.Selection.Text = curLine + "\r\n";
                            position = iFormattedText.Selection.Start + iFormattedText.Selection.Length;

                        }

                        // ID generation and the Add below run under the same lock, so no other
                        // holder of the lock can take the same table ID in between.
                        lock (ReportContext.Dictionary)
                        {
                            txTableid =
                                TextControlTablesHelper.GenerateUnusedId(
                                    iFormattedText,
                                    new List<int>(ReportContext.Dictionary.Keys));

                            // The resolved block must also implement ITableBlockDefinition, or the
                            // cast throws InvalidCastException before any table is created.
                            var block = Container.Resolve<IBlock<TEnum>>();
                            block.Source = source;
                            var tableBlock = (ITableBlockDefinition<TEnum>)block;
                            tableBlock.Columns = source.ColumnNames;

                            var txTable = CreateTable(txCommon, txTableid,
                                source.NumRows,
                                source.NumColumns,
                                position,
                                bAddHeaderRow,
                                buffer.BufferType != ReportBufferType.Instrument ||
                                !ShowTokens.Value);
                            Manipulator.PopulateHeader(txTable, source.ColumnNames);
                            Manipulator.FormatHeader(txCommon, txTable,
                                200,
                                HeaderRowBackgroundColor);

                            // The table's block is registered before the body is filled, so the
                            // dictionary handed to the DeHydrator in the token branch already
                            // holds it.
                            ReportContext.Dictionary.Add(txTableid, block);

                            int? lastRow;
                            if (buffer.BufferType != ReportBufferType.Instrument ||
                                !ShowTokens.Value)
                            {
                                // Only an instrument buffer without tokens passes the
                                // "TimeoutSecs" value from the container; other buffers are
                                // populated without a timeout argument.
                                if (buffer.BufferType == ReportBufferType.Instrument &&
                                    !ShowTokens.Value)
                                {
                                    lastRow = Manipulator.PopulateData(txTable, source.ColumnNames, source,
                                        Container.Resolve<int>(name: "TimeoutSecs"));
                                }
                                else
                                {
                                    lastRow = Manipulator.PopulateData(txTable, source.ColumnNames, source);
                                }

                                Manipulator.FormatBody(txTable, null, lastRow);
                                // lastRow is the last row the manipulator filled; when rows remain
                                // below it, the first cell of the next row gets the omitted-data
                                // warning. With 11 rows and lastRow 6, row 7 column 1 gets the
                                // warning. A null lastRow makes the lifted comparison false, so no
                                // warning is written.
                                if (lastRow + 1 <= txTable.Rows.Count)
                                {
                                    txTable.Cells.GetItem(lastRow.Value + 1, 1).Text =
                                        Resources.WarningDataOmitted;
                                }
                            }
                            else
                            {
                                Manipulator.FormatBody(txTable, null);
                                DeHydrator.DeHydrate(txCommon, txTable, ReportContext.Dictionary);
                            }

                            // With a title, the part starts one past nTitleStart, matching the +1
                            // that CreateSubTextPart adds to the selection start when no header
                            // start is given; without one, -1 lets the part cover just the table.
                            subTextPart = SubTextManipulator.CreateSubTextPart(txCommon, txTable,
                                source.Name,
                                HighlightColor,
                                nTitleStart >= 0 ? nTitleStart + 1 : -1);

                            Manipulator.PositionAfterTable(txCommon, txTable);

                            if (Manipulator.AutoSizeIfNoHeader(txCommon, txTable))
                            {
                                if (ShowTokens.Value)
                                {
                                    source.RequiresAutoSize = true;
                                }
                            }

                            if (subTextPart != null &&    addSubTextPart)
                            {
                                SubTextManipulator.AddSubTextPart(txCommon, subTextPart);
                            }

                            // The input position is moved after the table again once the sub text
                            // part may have been added, so the final caret sits after the table.
                            Manipulator.PositionAfterTable(txCommon, txTable);
                        }
                    }
                    finally
                    {
                        // The cursor and the undo action are restored even when building the table
                        // throws.
                        Cursor.Current = Cursors.Default;
                        txCommon.EndUndoAction();
                    }
                }
            }

            return txTableid;
        }

        /// <summary>
        /// Writes a newline at inputPosition, adds a table of rows by cols under the given ID and
        /// fetches it back by that ID, returning null if the lookup fails. When a header is
        /// requested, row 1 is marked as the header.
        /// </summary>
        protected virtual Table CreateTable(ICommonText txCommon,
            int txTableid,
            int rows,
            int cols,
            int inputPosition,
            bool bAddHeaderRow = true,
            bool isDisplayingData = true)
        {
            if (txCommon == null)
            {
                throw new ArgumentNullException("Caller passed null parameter for txCommon");
            }

            if (!(txCommon is IFormattedText formattedText))
            {
                throw new InvalidCastException("cannot cast txCommon to IFormattedText");
            }

            // A placeholder body shrinks to one row before the header row is added. For 10 data
            // rows with a header this gives 11 rows when displaying data and 2 when not; without a
            // header it gives 10 and 1.
            rows = isDisplayingData ? rows : 1;
            rows = bAddHeaderRow ? rows + 1 : rows;

            formattedText.Selection.Start = inputPosition;
            formattedText.Selection.Text = "\n";

            formattedText.Tables.Add(rows, cols, txTableid);
            var txTable = formattedText.Tables.GetItem(txTableid);
            if (txTable == null)
            {
                return null;
            }

            if (bAddHeaderRow)
            {
                txTable.Rows.GetItem(1).IsHeader = true;
            }

            return txTable;
        }
    }
}
