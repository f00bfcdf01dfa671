using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters {
    /// <summary>
    /// Supplies graph images at sizes the report asks for, and raises GraphContentsChanged when the
    /// image must be fetched again.
    /// </summary>
    public interface IGraphAdapter<TEnum> : IReportAdapter
        where TEnum : struct, IConvertible, IComparable, IFormattable {

        /// <summary>
        /// the AdditionalId
        /// </summary>
        Guid AdditionalId { get; set; }

        /// <summary>
        /// get the image for this graph block, with the size given by the report. Also,
        /// get the dpi and size for the returned image back from the client.
        /// </summary>
        /// <param name="maxImageSize">max size for the image, which may not grow beyond this size</param>
        /// <param name="sourceGraphSize">original graph size</param>
        /// <param name="targetImageSize">optimized size for report, smaller then maxSize if possible.</param>
        /// <param name="imageScaling">scale factor for the scaled image
        /// if the value is 0, use actual graph size, it may be smaller than the requested size</param>
        /// <param name="actualSourceSize">actual source size used</param>
        byte[] GetImage(ISize<float> maxImageSize, ISize<int> sourceGraphSize, out ISize<float> targetImageSize, out int imageScaling, out ISize<int> actualSourceSize);

        /// <summary>
        /// gets the raw source image, such as EMF instead of PNG, for changes when
        /// being changed by the TWAIN driver.
        /// </summary>
        byte[] GetImage(ISize<float> imageSize, ISize<int> sourceGraphSize, out int imageScaling, out ISize<int> actualSourceSize);

        /// <summary>
        /// the width of the graph in points.
        /// </summary>
        ISize<int> GraphSize { get; }

        /// <summary>
        /// gets the actual size that will be used for a target string, passed as a size
        /// in centimeters, from the adapter at a specific level of graph detail passed in
        /// this allows the report doc to determine the proper target for the adapter at
        /// the current zoom level.
        /// </summary>
        ISize<float> GetActualTargetSize(ISize<int> graphSize, ISize<float> pageSize, out ISize<int> actualSourceSize);

        /// <summary>
        /// event fired by the implementer when the contents need to be updated
        /// </summary>
        event EventHandler<IGraphContentsChangedEvent> GraphContentsChanged;

        /// <summary>
        /// graph name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// to force an update to rendering even if the passed sizes are the same.
        /// </summary>
        void ForceContentsChangedEvent();

        /// <summary>
        /// element type, defined by the implementer
        /// </summary>
        TEnum ElementType { get; }

        /// <summary>
        /// Reports the resolution of the returned image in both axes; X and Y may differ.
        /// </summary>
        void GetDpi(out float dpiX, out float dpiY);
    }

    /// <summary>
    /// Event data for GraphContentsChanged; the handler may set SyncRequired to widen the refresh
    /// to all graphs.
    /// </summary>
    public interface IGraphContentsChangedEvent {
        /// <summary>
        /// when set to true, the report doc will sync all its
        /// graphs rather than just updating the contents
        /// </summary>
        bool SyncRequired { get; set; }
    }
}
