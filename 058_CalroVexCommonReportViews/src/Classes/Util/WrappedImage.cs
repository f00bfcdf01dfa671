/*
 * Presents a text-control image through the report interfaces. Its size and location are converted
 * to the integer interface types, and its insertion flags are mapped to a three-way mode. The
 * height and location of the character the image is anchored to are read from the named Front text
 * surface, so Front must also implement IFormattedText for those members.
 */
using System;
using System.Drawing;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using Unity;

    using CalroVex.Common.PublicInterfaces.Core.Interfaces;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
    using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
    using CalroVex.Common.ReportViews.Interfaces;

    using TXTextControl;

    class WrappedImage : IWrappedImage
    {
        /// <summary>
        /// Each mode is an exact flag combination; the switch compares whole values, so any extra
        /// flag gives Other.
        /// </summary>
        const ImageInsertionMode TopAndBottomAnchored = ImageInsertionMode.MoveWithText | ImageInsertionMode.DisplaceCompleteLines;
        const ImageInsertionMode SquareAnchored = ImageInsertionMode.MoveWithText | ImageInsertionMode.DisplaceText;

        IUnityContainer Container { get; }
        TXTextControl.Image Image { get; }
        IConverter<IPoint<int>, Point> PointConverter { get; }
        IConverter<ISize<int>, Size> SizeConverter { get; }
        ICommonText Front { get; }
        IFormattedText FormattedText { get; }

        public WrappedImage(IUnityContainer container, TXTextControl.Image image)
        {
            Container = container ?? throw new ArgumentNullException();
            Image = image ?? throw new ArgumentNullException();
            PointConverter = container.Resolve<IConverter<IPoint<int>, Point>>();
            SizeConverter = container.Resolve<IConverter<ISize<int>, Size>>();
            Front = container.Resolve<ICommonText>(nameof(Front));
            // CharHeight and AnchorLocation read through this cast, so they need Front to
            // implement IFormattedText.
            FormattedText = Front as IFormattedText;
        }

        public ISize<int> Size => SizeConverter.ConvertBack(Image.Size);

        public int HorizontalScaling => Image.HorizontalScaling;

        public int VerticalScaling => Image.VerticalScaling;

        public IPoint<int> Location => PointConverter.ConvertBack(Image.Location);

        public int TextPosition => Image.TextPosition;

        /// <summary>
        /// Height of the bounds of the character at the image's text position.
        /// </summary>
        public int CharHeight => FormattedText.TextChars[TextPosition].Bounds.Height;

        public IPoint<int> AnchorLocation => PointConverter.ConvertBack(FormattedText.TextChars[TextPosition].Bounds.Location);

        public InsertionMode InsertionMode
        {
            get
            {
                // Example: MoveWithText on its own matches neither constant and yields Other.
                switch (Image.InsertionMode)
                {
                    case TopAndBottomAnchored:
                        return InsertionMode.TopAndBottomAnchored;
                    case SquareAnchored:
                        return InsertionMode.SquareAnchored;
                    default:
                        return InsertionMode.Other;
                }
            }
        }
    }
}
