/*
 * Keeps the graph blocks of a report view in one list, and finds them either by the ID of a
 * TXTextControl Image or by the view ID of the adapter each block uses as its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;

using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Interfaces;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Classes.Blocks
{
    internal class GraphBlocks<TEnum> : List<IGraphBlock<TEnum>>, IGraphBlocks<TEnum>  where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        public void RemoveImage(IGraphBlock<TEnum> graph)
        {
            // A null graph is ignored; otherwise the block is disposed before it is taken out of
            // the list.
            if (graph != null)
            {
                (graph as IDisposable).Dispose();
                Remove(graph);
            }
        }

        public IGraphBlock<TEnum> FindGraphForImage(Image image)
        {
            // FirstOrDefault gives null when no block carries this image ID, and if several match,
            // the first in list order wins.
            IGraphBlock<TEnum> GraphSource = (from entry in this
                                              where entry.Id == image.ID
                                              select entry).FirstOrDefault();
            return GraphSource;
        }

        public IList<IGraphBlock<TEnum>> Find(Guid viewId)
        {
            // The result is a new list, possibly empty.
            IList<IGraphBlock<TEnum>> graphs = (from entry in this
                                                where entry.Source.ViewId == viewId
                                                select entry).ToList();
            return graphs;
        }
    }
}
