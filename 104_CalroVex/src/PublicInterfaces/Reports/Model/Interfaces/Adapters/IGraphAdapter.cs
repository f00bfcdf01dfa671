/*
 * Defines a graph source for a report. It renders its graph as image bytes for a requested size
 * and reports its own graph size and DPI. It raises GraphContentsChanged, whose args carry a
 * settable SyncRequired flag, and ForceContentsChangedEvent asks for that event on demand.
 */
using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Adapters
{
    public interface IGraphAdapter<TEnum> : IReportAdapter where TEnum: struct, IComparable, IFormattable, IConvertible
    {
        Guid AdditionalId { get; set; }

        /// <summary>
        /// This overload chooses the target size and returns it through targetImageSize. The next
        /// overload takes the image size as given. Both return the scaling and the source size
        /// actually used through out parameters.
        /// </summary>
        byte[] GetImage(ISize<float> maxImageSize, ISize<int> sourceGraphSize, 
            out ISize<float> targetImageSize, out int imageScaling, out ISize<int> actualSourceSize);
        byte[] GetImage(ISize<float> imageSize, ISize<int> sourceGraphSize,
            out int imageScaling, out ISize<int> actualSourceSize);

        ISize<int> GraphSize { get; }

        ISize<float> GetActualTargetSize(ISize<int> graphSize, ISize<float> pageSize, out ISize<int> actualSourceSize);

        event EventHandler<IGraphContentsChangedEvent> GraphContentsChanged;

        string Name { get; }

        void ForceContentsChangedEvent();
        TEnum ElementType { get; }

        void GetDpi(out float dpiX, out float dpiY);
    }

    public interface IGraphContentsChangedEvent
    {
        bool SyncRequired { get; set; }
    }
}
