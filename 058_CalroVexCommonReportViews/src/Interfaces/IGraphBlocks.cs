/*
 * A list of graph blocks with lookups by TX image and by view id; Find returns a list, so one view
 * id can match several graphs.
 */
using System;
using System.Collections.Generic;
using TXTextControl;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IGraphBlocks<TEnum> : IList<IGraphBlock<TEnum>> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        void RemoveImage(IGraphBlock<TEnum> graph);

        IGraphBlock<TEnum> FindGraphForImage(Image image);

        IList<IGraphBlock<TEnum>> Find(Guid viewId);
    }
}
