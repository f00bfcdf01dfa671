/*
 * Manages the graph images of a report document through its GraphBlocks list. Create builds an
 * image either from a graph adapter or from a stored definition with its image and source graph
 * sizes. ViewRemoved takes the same Guid that IGraphBlocks.Find searches by, and the MakeGraph
 * methods resize graphs to full size or width.
 */
using System;
using System.Drawing;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using TXTextControl;

namespace CalroVex.Common.ReportViews.Interfaces
{
    interface IReportDocumentImages<TEnum> where TEnum : struct, IComparable, IFormattable, IConvertible
    {
        IGraphBlocks<TEnum> GraphBlocks { get; }

        void Create(IGraphAdapter<TEnum> adapter);
        void Create(IGraphBlock<TEnum> definition, ISize<float> imageSize, ISize<int> sourceGraphSize);

        void ClearBlocks();

        void CheckForUpdatesRequired();

        void ViewRemoved(Guid viewId);

        IGraphBlock<TEnum> FindGraphForImage(TXTextControl.Image image);
        IBlockDefinitions<TEnum> GetBlockDefinitions();

        void MakeGraphFullSize();
        void MakeGraphFullWidth();
        void MakeGraphFullWidth(TXTextControl.Image image);
    }
}
