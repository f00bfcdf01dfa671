/*
 * Removes block items from a buffer on load, given block definitions and the document's report
 * images.
 */
using System;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IBlockRemover<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        void RemoveBlockItemsOnLoad(ICommonText buffer, IBlockDefinitions<TEnum> definitions, IReportDocumentImages<TEnum> reportImages);
    }
}
