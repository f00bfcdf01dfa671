/*
 * Works on tables that belong to table lists. It tests membership, collects table ids and their
 * end positions from the formatted text, updates a table list within its sub-text part, and places
 * the input after the last table. GetTablePositionEnd takes an id list such as GetTableIds
 * returns.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ITableManipulator<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        bool IsTablePartOfTableList(ICommonText txCommon, TXTextControl.Table table);

        IList<int> GetTableIds(ITableCollectionAdapter<TEnum> adapter, TXTextControl.IFormattedText txFormatted);
        IList<int> GetTablePositionEnd(IList<int> tableIds, TXTextControl.IFormattedText txFormatted);
        void UpdateTableList(ITableListBlock<TEnum> tableListBlock, ICommonText txCommon, TXTextControl.IFormattedText txFormatted, TXTextControl.SubTextPart tableListSubTextPart);

        void PositionAfterLastTable(IEnumerable<ITableAdapter<TEnum>> adapter, TXTextControl.IFormattedText txFormatted);
    }
}
