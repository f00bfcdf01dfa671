/*
 * Inserts images, fields and tables into a given buffer. Field overloads cover the special enum S
 * and any other enum T. The generic overloads also take the dictionary of field blocks for that
 * enum.
 */
using System;
using System.Collections.Generic;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
namespace CalroVex.Common.ReportViews.Interfaces
{
    interface ISpecialCreator<TEnum, S>
        where TEnum : struct, IComparable, IFormattable, IConvertible
        where           S : struct, IComparable, IFormattable, IConvertible
    {
        void Create(IImageBlockDefinition<TEnum> imageBlockDefinition, ICommonText buffer);
        void CreateImages(IList<string> imageFileNames);

        void Create(IFieldAdapter<S> adapter);
        void Create(IFieldBlock<S> block, ICommonText buffer);
        
        void Create<T>(IFieldBlock<T> block, IDictionary<int, IFieldBlock<T>> dictionary, ICommonText buffer) where T : struct, IComparable, IFormattable, IConvertible;
        void Create<T>(IFieldAdapter<T> adapter, IDictionary<int, IFieldBlock<T>> dictionary, ICommonText buffer) where T : struct, IComparable, IFormattable, IConvertible;
        
        /// <summary>
        /// Returns an int and hands back the new sub-text part through the out parameter. A header
        /// row and a sub-text part are added unless the flags are passed as false.
        /// </summary>
        int CreateTable(ITableAdapter<TEnum> source, out TXTextControl.SubTextPart subTextPart, ICommonText buffer, bool bAddHeaderRow = true, bool addSubTextPart = true);
    }
}
