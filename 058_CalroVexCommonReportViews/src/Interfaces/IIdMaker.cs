/*
 * Produces unused table list ids and the sub-text part names that tie a table list to its tables.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IIdMaker<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        int GenerateUnusedTableListId();

        /// <summary>
        /// The tables are given as an id list, a preformatted string, or an adapter.
        /// </summary>
        string MakeSubTextPartNameTableList(string tableListName, int tableListId, List<int> tableIds);

        string MakeSubTextPartNameTableList(string tableListName, int tableListId, string subTableIds);


        string MakeSubTextPartNameTableList(ITableCollectionAdapter<TEnum> adapter, int tableListId);
    }
}
