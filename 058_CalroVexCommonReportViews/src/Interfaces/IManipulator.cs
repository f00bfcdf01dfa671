/*
 * Gathers the operations the report view applies to TX Text Control tables and fields. These cover
 * clearing and formatting header and body cells, and filling header names and data rows from an
 * ITableAdapter. They also fix row and column counts against a block, place the input after a
 * table, and measure and scale images. The Image alias picks TXTextControl.Image over
 * System.Drawing.Image, since both namespaces are imported.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Enums;
using TXTextControl;
using Image = TXTextControl.Image;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IManipulator<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {

        void Clear(ICommonText txCommon, Table table);
        void FormatBody(Table table, TableCellFormat cellFormat, int? lastRow = null);
        void PopulateFields(ICommonText txCommon, Table table, IList<string> columnNames);

        TableCellFormat GetTableCellFormat(Table table);

        TableCellFormat GetDefaultCellFormat(int padding, Color background);

        /// <summary>
        /// Both methods are generic over the field adapter's own enum T, so they accept adapters
        /// whose enum differs from TEnum.
        /// </summary>
        string GetFieldName<T>(IFieldAdapter<T> adapter) where T : struct, IComparable, IFormattable, IConvertible;

        string GetFieldValue<T>(IFieldAdapter<T> adapter) where T : struct, IComparable, IFormattable, IConvertible;

        void PopulateHeader(Table table, IList<string> columnNames);

        int? PopulateData(Table table, IList<string> columnNames, ITableAdapter<TEnum> data, int timeoutSecs = 0);

        bool AutoSizeIfNoHeader(ICommonText txCommon, Table table);

        void DeselectFieldsAndResetScroll(ICommonText txCommon);

        void ClearTable(Table table);

        /// <summary>
        /// FixTableRowCount and FixColumnCount report their outcome as a bool. FixColumnCount also
        /// takes doAdjustWidth to decide about column widths.
        /// </summary>
        bool FixTableRowCount(IBlock<TEnum> definition, ICommonText txCommon, Table table);

        void UpdateTableHeader(IBlock<TEnum> definition,
               IFormattedText txFormatted,
                     Table table,
                       int start);

        void PositionAfterTable(ICommonText txCommon, Table table);

        bool FixColumnCount(ICommonText txCommon, int newColumnCount, Table table, bool doAdjustWidth);

        bool IsTextFieldInSelection(Selection selection, TextField field);

        void AppendRows(Table table, int rows);
        /// <summary>
        /// The header row is kept unless clearHeader is passed as true.
        /// </summary>
        void ClearRows(Table table, bool clearHeader = false);

        void CheckPositionBeforeInsertFieldOrGraph(ICommonText txCommon, IFormattedText txFormatted);

        string GetTableName(ITableAdapter<TEnum> source);

        int FindSafePosition(ICommonText txCommon, IFormattedText txFormatted);

        void FormatHeader(ICommonText txCommon, Table table, int padding, Color background);

        int GetTableId(Table table);

        int CalcImageScaleFactor(Image image);

        ISize<float> GetImageSize(Image image);

        /// <summary>
        /// Read-only classification of the present selection.
        /// </summary>
        ReportSelectionType CurrentSelectionType { get; }

        void DeleteTableAndHeader();

        bool AllowAllTableDeleteOptions();
    }
}
