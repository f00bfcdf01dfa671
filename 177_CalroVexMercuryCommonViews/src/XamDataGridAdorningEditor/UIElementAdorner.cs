/*
 * Hosts one element in the adorner layer above another element. The child is added as both logical
 * and visual child, so it is measured, arranged and rendered with the adorner. SetOffsets stores a
 * shift and asks the layer to update, and GetDesiredTransform appends that shift to the layer's
 * transform.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace XamDataGridAdorningEditor
{
    /// <summary>
    /// Shows one element over the adorned element, moved by the offsets last set; the element
    /// takes the adorner's size.
    /// </summary>
    public class UIElementAdorner<T> : Adorner where T : UIElement
    {
        private readonly T _child;
        /// <summary>
        /// Both offsets start at zero, so the child sits at the adorned element's top-left until
        /// SetOffsets is called.
        /// </summary>
        private double _offsetLeft;
        private double _offsetTop;

        public UIElementAdorner(UIElement adornedElement, T child)
            : base(adornedElement)
        {
            _child = child;
            AddLogicalChild(child);
            AddVisualChild(child);
        }

        /// <summary>
        /// Places the element at left, top of the adorned element.
        /// </summary>
        public void SetOffsets(double left, double top)
        {
            // Outside an adorner layer, the offsets are only stored and take effect the next time
            // the transform is asked for.
            _offsetLeft = left;
            _offsetTop = top;
            (Parent as AdornerLayer)?.Update(AdornedElement);
        }

        /// <summary>
        /// Exactly one visual child, so GetVisualChild ignores its index.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return _child;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            _child.Measure(constraint);
            return _child.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _child.Arrange(new Rect(finalSize));
            return finalSize;
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // Added after the base transform, so the shift is applied on top of the position the
            // layer computes.
            result.Children.Add(new TranslateTransform(_offsetLeft, _offsetTop));
            return result;
        }
    }
}
