/*
 * Builds block definition collections for tables, table lists, text fields and images, and finds
 * the block for a table adapter, returning the table id through an out parameter. Text field
 * definitions use their own enum T, separate from TEnum.
 */
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using System;
using System.Collections.Generic;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IBlockMaker<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {

        IBlock<TEnum> FindBlockForAdapter(ITableAdapter<TEnum> adapter, out int tableId);

        IBlockDefinitions<TEnum> GetTableBlockDefinitions(ICommonText txCommon);

        /// <summary>
        /// Table list definitions take already built table definitions as input, so those must
        /// exist first.
        /// </summary>
        IBlockDefinitions<TEnum> GetTableListBlockDefinitions(IBlockDefinitions<TEnum> tableBlockDefinitions, ICommonText txCommon);
        IBlockDefinitions<T> GetTextFieldBlockDefinitions<T>(IDictionary<int, IFieldBlock<T>> dictionary) where T : struct, IComparable, IFormattable, IConvertible;

        IBlockDefinitions<TEnum> GetImageDefinitions();
    }
}
