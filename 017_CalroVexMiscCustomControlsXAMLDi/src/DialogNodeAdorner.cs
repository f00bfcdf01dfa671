/*
 * Draws a slightly see-through bitmap snapshot of a node bar in an adorner layer and moves it by
 * offsets the caller supplies. The constructor renders the bar into a bitmap, wraps it in an Image
 * inside a ContentPresenter and adds itself to the layer. MeasureOverride and ArrangeOverride size
 * the adorner to that presenter. UpdatePosition stores new offsets and asks the layer to refresh,
 * which makes the layer call GetDesiredTransform again and apply them. Destroy takes the adorner
 * back out of the layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// The adorner is attached to the grid element passed in, not to the bar, so its offsets are
    /// measured from that element's position.
    /// </summary>
    internal class DialogNodeAdorner : Adorner
    {
        /// <summary>
        /// Stays null when the layer or the bar was null; measuring then falls back to the base
        /// Adorner.
        /// </summary>
        private ContentPresenter contentPresenter;
        private readonly AdornerLayer adornerLayer;
        /// <summary>
        /// Both offsets start at zero, so the snapshot sits at the adorned element's origin until
        /// UpdatePosition is first called.
        /// </summary>
        private double leftOffset;
        private double topOffset;

        public DialogNodeAdorner(CDialogNodeBarNaked bar, 
            UIElement masterGridElement, 
            AdornerLayer adornerLayerIn)
            : base(masterGridElement)
        {
            adornerLayer = adornerLayerIn;

            // If either argument is null the adorner gets no content and is never added to the
            // layer.
            if (adornerLayer != null && bar != null)
            {
                // The snapshot uses 96 dpi in both directions, matching the bar's layout size;
                // a bar whose size is zero gives an empty bitmap.
                var target = new RenderTargetBitmap((int) bar.RenderSize.Width, (int) bar.RenderSize.Height, 96,
                    96, PixelFormats.Pbgra32);
                // The bitmap holds the bar as it looks at this moment; later changes to the bar do
                // not show in the snapshot.
                target.Render(bar);

                var image = new Image();
                image.Source = target;
                image.Width = bar.RenderSize.Width;
                image.Height = bar.RenderSize.Height;

                contentPresenter = new ContentPresenter
                                       {
                                           Content = image,
                                           ContentTemplate = null,
                                           Opacity = 0.95
                                       };

                // Adding to the layer is what makes the snapshot appear; nothing else in the
                // constructor puts it on screen.
                adornerLayer.Add(this);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            Size size = Size.Empty;
            if (contentPresenter != null)
            {
                contentPresenter.Measure(constraint);
                size = contentPresenter.DesiredSize;
            }
            else
            {
                size = base.MeasureOverride(constraint);
            }

            return size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (contentPresenter != null)
                contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index) { return contentPresenter; }
        protected override int VisualChildrenCount { get { return 1; } }

        public void UpdatePosition(double left, double top)
        {
            leftOffset = left;
            topOffset = top;
            if (adornerLayer != null)
            {
                // Update makes the layer ask this adorner for its transform again, so new offsets
                // take effect. For example, UpdatePosition(10, -5) moves the snapshot 10 units
                // right and 5 up from its origin.
                adornerLayer.Update(AdornedElement);
            }
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The translation is added after the base transform, so the offsets shift the snapshot
            // from wherever the layer would normally place it.
            result.Children.Add(new TranslateTransform(leftOffset, topOffset));
            return result;
        }

        public void Destroy()
        {
            adornerLayer.Remove(this);
        }
    }
}
