using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;

namespace CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph
{
    /// <summary>
    /// 1. Used to provide image size, scaling
    /// 2. Used to provide image location: The location is available, because outside code has to found if image is at the target position when do the
    ///                                    check: is Graph area seen in Report.
    ///    PS. The location is not necessarily to be the actual location see in both Word and PDF
    /// 3. Used to find the relationship between image and text positions, for reference sake. It may not be used for same accurately, but for 
    /// code to determine to use mouse pointer position as parent position, or other methods.
    /// 4. Used to determine the TWAIN image's DPI. 
    ///    Though DPI is not determined by this interface, but the info it provides is enough to determine DPI. 
    ///    And the information provider, report view does help to determine DPI, since view is very close to 
    ///    the code requesting DPI, and report view is in reference to all the needed info for DPI.
    /// </summary>
    public interface IWrappedImage {
        /// <summary>
        /// wrapped image size, in points.
        /// </summary>
        ISize<int> Size { get; }
        /// <summary>
        /// horizontal scaling, in percentage, in range of 0-100, it is used to scale the image size into actual image size.
        /// </summary>
        int HorizontalScaling { get; }
        /// <summary>
        /// vertical scaling, in percentage, in range of 0-100, it is used to scale the image size into actual image size.
        /// </summary>
        int VerticalScaling { get; }
        /// <summary>
        /// image top-left location, it is in points. 
        /// The image top-left location may not be the actual image top-left location, but is determined in logics for the Report view.
        /// </summary>
        IPoint<int> Location { get; }
        /// <summary>
        /// the text position for the parent paragraph in the UTF-16 string return from DevExpress RichTextBox(Document.Text).
        /// It shows the relationship between the top-left location and the text position, for finding the image. e.g. text position 1, 2, 3 may reflect
        /// x=0y=0, x=0y=1, and x=0y=2 respectively. Or text position 1, 2, 3 may reflect position3, position2, position1.
        /// The relationship is only reference sake, and the editor positions of text position and the relationship of that with the image are hided by the 
        /// tool used in the project: DevExpress. 
        /// Also it should be noted that the position is not within the Document.Text(this position is within clipboard !!!) when the Document.ActivePart is not Editor Area(e.g. Header/Footer).
        /// </summary>
        int TextPosition { get; }
        /// <summary>
        /// Character height, it is in points. 
        /// The Character height of the Text which parent text of this image is positioned at.
        /// </summary>
        int CharHeight { get; }
        /// <summary>
        /// Top-Left of the wrapped image, which is same as the parent text character top-left. It is an additional information helping to determine image position.
        /// </summary>
        IPoint<int> AnchorLocation { get; }
        ///<summary>
        /// Insertion mode.
        ///</summary>
        InsertionMode InsertionMode { get; }
    }
}
