using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    /// <summary>
    /// Image placed in the document, together with its pixel size, scaling factors and layout
    /// position.
    /// </summary>
    public interface IWrappedImage
    {
        /// <summary>
        /// Pixel size of the image.
        /// </summary>
        ISize<int> Size { get; }

        /// <summary>
        /// Horizontal scaling of the image. If set to 1, then the horizontal size of the image is displayed unaltered on the page.
        /// If the factor is 2, then the image is expected to look sharper on a hi-res output device.
        /// 
        /// To correct this, simply set the expanded DisplaySize to be the visible part of the image.
        /// </summary>
        int HorizontalScaling { get; }

        /// <summary>
        /// Vertical scaling of the image. If set to 1, then the vertical size of the image is displayed unaltered on the page.
        /// If the factor is 2, then the image is expected to look sharper on a hi-res output device.
        /// </summary>
        int VerticalScaling { get; }

        /// <summary>
        /// Location of the top-left corner of the image. In a layout situation when not anchored to a point, this represents a bounding width and height.
        /// </summary>
        IPoint<int> Location { get; }

        /// <summary>
        /// Position of the text wrapping. For right it is the width and for bottom it is the height.
        /// 
        /// Setting to zero puts the text into top-bottom mode.
        /// </summary>
        int TextPosition { get; }

        /// <summary>
        /// CharHeight and AnchorLocation are layout values used together with InsertionMode.
        /// </summary>
        int CharHeight { get; }

        IPoint<int> AnchorLocation { get; }

        /// <summary>
        /// Describes position mode of the image.
        /// </summary>
        InsertionMode InsertionMode { get; }
    }
}
