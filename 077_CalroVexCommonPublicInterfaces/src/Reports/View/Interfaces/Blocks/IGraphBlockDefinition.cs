using System;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks {
    /// <summary>
    /// interface for a block that is a graph... special handling for sizing, images
    /// and edit support
    /// </summary>
    public interface IGraphBlockDefinition<TEnum> : IBlockBaseDefinition<TEnum> where TEnum : struct, System.IConvertible, System.IComparable, System.IFormattable {
        /// <summary>
        /// size of image to use for rendering. This is a special case that has additional
        /// support throughout the application.
        /// </summary>
        ISize<float> ImageSize { get; set; }

        /// <summary>
        /// initial image size is the size that the image was selected at. The editor always
        /// starts with this size, but allows it to be increased up to the size of the window.
        /// the user can override this, and the new image size is stored as the initial image
        /// size so it is always properly reset.
        /// </summary>
        ISize<float> InitialImageSize { get; set; }

        /// <summary>
        /// initial source image size is the size in points that the image was selected at.
        /// </summary>
        ISize<int> InitialSourceImageSize { get; set; }

        /// <summary>
        /// Calculate the source image size based on the image size and the dpi value required
        /// </summary>
        /// <param name="imageSize">required size</param>
        /// <param name="requiredDpiX">required dpi in x</param>
        /// <param name="requiredDpiY">required dpi in y</param>
        /// <returns>size to request from the source</returns>
        ISize<int> GetSourceSize(ISize<float> imageSize, float requiredDpiX, float requiredDpiY);

        /// <summary>
        /// dpi x
        /// </summary>
        float DpiX { get; set; }

        /// <summary>
        /// dpi y
        /// </summary>
        float DpiY { get; set; }

        /// <summary>
        /// Serialized object positions for the graph, set from
        /// ITwinGraphAdapter.GetObjectPositions.
        /// </summary>
        byte[] ObjectPositions { get; set; }
    }
}
