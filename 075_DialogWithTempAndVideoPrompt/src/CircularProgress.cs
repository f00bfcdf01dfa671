/*
 * Draws a ring-shaped progress arc as a WPF Shape, with the swept angle following a 0–100 Value.
 * The static constructor registers Value with render-affecting metadata and a clamping coercion
 * callback, and changes this type's stroke, fill and thickness defaults. DefiningGeometry then
 * rebuilds an open elliptical arc from the current Value and RenderSize whenever the shape
 * renders.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DialogWithTempAndVideoPrompt
{
    public class CircularProgress : Shape
    {
        private static FrameworkPropertyMetadata valueMetadata;
        public static readonly DependencyProperty ValueProperty;

        static CircularProgress()
        {
            // AffectsRender makes any change of Value re-render the shape and so rebuild
            // DefiningGeometry; the coercion callback runs on every set.
            valueMetadata = new FrameworkPropertyMetadata(0.0d, FrameworkPropertyMetadataOptions.AffectsRender, null, new CoerceValueCallback(CircularProgress.CoerceValue));
            ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(CircularProgress), valueMetadata);
            Brush d = new SolidColorBrush(Color.FromArgb(byte.MaxValue, 6, 176, 37));
            // Frozen so the one static brush can be shared by every instance as a default value.
            d.Freeze();
            // These overrides change defaults only for CircularProgress, so the stroke brush,
            // transparent fill and 60-unit thickness apply unless a style or local value sets
            // them.
            Shape.StrokeProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(d));
            Shape.FillProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(Brushes.Transparent));
            Shape.StrokeThicknessProperty.OverrideMetadata(typeof(CircularProgress), new FrameworkPropertyMetadata(60.0));
        }

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        private static object CoerceValue(DependencyObject depObj, object baseVal)
        {
            // Clamps to 0..99.999, so 150 becomes 99.999 and -5 becomes 0; at exactly 100 the arc
            // would end on its own start point and an arc between equal points draws nothing.
            return Math.Max(Math.Min((double)baseVal, 99.999), 0.0);
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                double startAngle = 90.0;
                // Starts at 90 degrees, the top, because y is subtracted below, and moves back by
                // Value percent of a turn; Value 25 gives endAngle 0, the right side.
                double endAngle = 90.0 - Value / 100.0 * 360.0;
                // Stroke thickness is removed because the stroke is centered on the path, keeping
                // the ring inside the render bounds; clamped at 0 when the size is smaller than
                // the stroke.
                double ringWidth = Math.Max(0.0, RenderSize.Width - StrokeThickness);
                double ringHeight = Math.Max(0.0, RenderSize.Height - StrokeThickness);
                double x = ringWidth / 2.0 * Math.Cos(startAngle * Math.PI / 180.0);
                double y = ringHeight / 2.0 * Math.Sin(startAngle * Math.PI / 180.0);
                double x2 = ringWidth / 2.0 * Math.Cos(endAngle * Math.PI / 180.0);
                double y2 = ringHeight / 2.0 * Math.Sin(endAngle * Math.PI / 180.0);
                StreamGeometry streamGeometry = new StreamGeometry();
                using (StreamGeometryContext streamGeometryContext = streamGeometry.Open())
                {
                    streamGeometryContext.BeginFigure(new Point(RenderSize.Width / 2.0 + x, RenderSize.Height / 2.0 - y), true, false);
                    // The large-arc flag is set once the sweep passes 180 degrees, e.g. Value 75
                    // sweeps 270; clockwise on screen runs from the top toward the right.
                    streamGeometryContext.ArcTo(new Point(RenderSize.Width / 2.0 + x2, RenderSize.Height / 2.0 - y2), new Size(ringWidth / 2.0, ringHeight / 2.0), 0.0, startAngle - endAngle > 180.0, SweepDirection.Clockwise, true, false);
                }
                return streamGeometry;
            }
        }
    }
}
