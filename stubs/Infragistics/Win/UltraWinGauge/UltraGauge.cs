// Stand-in for the Infragistics WinForms gauge (Infragistics.Win.UltraWinGauge.UltraGauge and the
// element model of Infragistics.UltraGauge.Resources): a control that paints its gauges and
// annotations. A linear gauge draws its scale (axis range, tick marks, labels) and a needle at
// each marker's value; a digital gauge shows its text; an annotation shows its label text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Infragistics.UltraGauge.Resources;

namespace Infragistics.UltraGauge.Resources
{
    public enum Measure
    {
        Pixels,
        Percent
    }

    public enum LinearTickmarkZPosition
    {
        AboveTickmarks,
        Below
    }

    /// <summary>How an element is filled.</summary>
    public abstract class BrushElement
    {
        internal abstract Brush CreateBrush(RectangleF bounds);

        internal abstract Color MainColor { get; }
    }

    public class SolidFillBrushElement : BrushElement
    {
        public Color Color { get; set; }

        internal override Brush CreateBrush(RectangleF bounds)
        {
            return new SolidBrush(Color);
        }

        internal override Color MainColor
        {
            get { return Color; }
        }
    }

    public class SimpleGradientBrushElement : BrushElement
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }

        internal override Brush CreateBrush(RectangleF bounds)
        {
            if (bounds.Width <= 0 || bounds.Height <= 0) return new SolidBrush(StartColor);
            return new LinearGradientBrush(bounds, StartColor, EndColor, LinearGradientMode.Vertical);
        }

        internal override Color MainColor
        {
            get { return StartColor; }
        }
    }

    public class BrushElementCollection : IEnumerable<BrushElement>
    {
        private readonly List<BrushElement> _items = new List<BrushElement>();

        public int Count
        {
            get { return _items.Count; }
        }

        public BrushElement this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(BrushElement element)
        {
            _items.Add(element);
        }

        internal void Fill(Graphics g, RectangleF bounds)
        {
            if (_items.Count == 0) return;
            using (Brush brush = _items[0].CreateBrush(bounds))
            {
                g.FillRectangle(brush, bounds);
            }
        }

        internal Color MainColor(Color fallback)
        {
            return _items.Count > 0 ? _items[0].MainColor : fallback;
        }

        public IEnumerator<BrushElement> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>How an element's outline is drawn.</summary>
    public class StrokeElement
    {
        public double Thickness { get; set; } = 1;
        public Color Color { get; set; }
        public PenAlignment Alignment { get; set; }
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();

        internal void Draw(Graphics g, RectangleF bounds)
        {
            if (Thickness <= 0) return;
            Color color = !Color.IsEmpty ? Color : BrushElements.MainColor(Color.Empty);
            if (color.IsEmpty || color.A == 0) return;
            using (var pen = new Pen(color, (float)Thickness))
            {
                g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
            }
        }
    }

    /// <summary>
    /// This stub never draws a shadow, so Depth and the brushes have no visible effect. The
    /// Infragistics gauge paints the shadow offset by its depth.
    /// </summary>
    public class Shadow
    {
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        public int Depth { get; set; }
        public StrokeElement StrokeElement { get; set; } = new StrokeElement();
    }

    /// <summary>The text of an annotation.</summary>
    public class AnnotationLabel
    {
        private Font _font = Control.DefaultFont;
        private string _formatString;

        internal Action Changed { get; set; }

        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();

        public Font Font
        {
            get { return _font; }
            set { _font = value; Changed?.Invoke(); }
        }

        public string FormatString
        {
            get { return _formatString; }
            set { _formatString = value; Changed?.Invoke(); }
        }
    }

    public abstract class Annotation
    {
        /// <summary>Tells the owning control to repaint.</summary>
        internal virtual Action Changed { get; set; }

        internal abstract void Paint(Graphics g, Rectangle client);
    }

    /// <summary>A box with a text, placed in pixels.</summary>
    public class BoxAnnotation : Annotation
    {
        public Rectangle Bounds { get; set; }
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        public AnnotationLabel Label { get; } = new AnnotationLabel();
        public StrokeElement StrokeElement { get; } = new StrokeElement();

        internal override Action Changed
        {
            get { return Label.Changed; }
            set { Label.Changed = value; }
        }

        internal override void Paint(Graphics g, Rectangle client)
        {
            RectangleF bounds = Bounds;
            BrushElements.Fill(g, bounds);
            StrokeElement.Draw(g, bounds);
            string text = Label.FormatString ?? string.Empty;
            using (var brush = new SolidBrush(Label.BrushElements.MainColor(Color.Black)))
            using (var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
            {
                SizeF size = g.MeasureString(text, Label.Font);
                RectangleF area = bounds.Width > 0 && bounds.Height > 0 ? bounds : new RectangleF(bounds.X - size.Width / 2, bounds.Y - size.Height / 2, size.Width, size.Height);
                g.DrawString(text, Label.Font, brush, area, format);
            }
        }
    }

    /// <summary>A gauge placed in the control, in pixels or in percent of the control.</summary>
    public abstract class Gauge
    {
        public Rectangle Bounds { get; set; }
        public Measure BoundsMeasure { get; set; }
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        /// <summary>
        /// CornerExtent is ignored in this stub, so the frame is always a square-cornered
        /// rectangle. In Infragistics it rounds the gauge's corners.
        /// </summary>
        public double CornerExtent { get; set; }
        public StrokeElement StrokeElement { get; set; } = new StrokeElement();

        /// <summary>Tells the owning control to repaint.</summary>
        internal Action Changed { get; set; }

        internal RectangleF Resolve(Rectangle client)
        {
            if (BoundsMeasure != Measure.Percent) return Bounds;
            return new RectangleF(client.Left + client.Width * Bounds.X / 100f, client.Top + client.Height * Bounds.Y / 100f,
                client.Width * Bounds.Width / 100f, client.Height * Bounds.Height / 100f);
        }

        internal void PaintFrame(Graphics g, RectangleF bounds)
        {
            BrushElements.Fill(g, bounds);
            StrokeElement.Draw(g, RectangleF.Inflate(bounds, -(float)StrokeElement.Thickness / 2, -(float)StrokeElement.Thickness / 2));
        }

        internal abstract void Paint(Graphics g, Rectangle client);
    }

    public class NumericAxis
    {
        public double StartValue { get; set; }
        public double EndValue { get; set; } = 100;
    }

    public class GaugeScaleLabels
    {
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        public double Extent { get; set; }
        public Font Font { get; set; } = Control.DefaultFont;
        public Shadow Shadow { get; } = new Shadow();
        /// <summary>
        /// ZPosition is ignored in this stub. Labels are always painted after both sets of tick
        /// marks, whereas in Infragistics this setting chooses whether they go above or below them.
        /// </summary>
        public LinearTickmarkZPosition ZPosition { get; set; }
    }

    public class GaugeTickmarks
    {
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        public double StartExtent { get; set; }
        public double EndExtent { get; set; }
        public double StartWidth { get; set; } = 1;
        /// <summary>
        /// EndWidth is ignored in this stub. Each tick is a straight line as wide as StartWidth,
        /// and never thinner than one pixel, so ticks never taper as they can in Infragistics.
        /// </summary>
        public double EndWidth { get; set; } = 1;
        public double Frequency { get; set; } = 1;
        public StrokeElement StrokeElement { get; } = new StrokeElement();
    }

    /// <summary>A mark on a scale at a value (a number, or text holding one).</summary>
    public class GaugeMarker
    {
        private object _value = 0D;

        internal Action Changed { get; set; }

        public object Value
        {
            get { return _value; }
            set { _value = value; Changed?.Invoke(); }
        }

        /// <summary>
        /// Precision is stored but never applied in this stub, so a needle is drawn at the exact
        /// value. In Infragistics the marker's value is snapped to multiples of Precision.
        /// </summary>
        public double Precision { get; set; }
        public BrushElementCollection BrushElements { get; } = new BrushElementCollection();
        public Shadow Shadow { get; } = new Shadow();
        public StrokeElement StrokeElement { get; } = new StrokeElement();

        /// <summary>The first of the marker's brush elements.</summary>
        public BrushElement BrushElement
        {
            get { return BrushElements.Count > 0 ? BrushElements[0] : null; }
        }

        internal double NumericValue
        {
            get
            {
                double value;
                if (Value is IConvertible && double.TryParse(Convert.ToString(Value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out value)) return value;
                return 0;
            }
        }
    }

    /// <summary>
    /// In this stub a needle is a filled triangle. Its point sits at StartExtent, its base sits at
    /// EndExtent, and its base is MidWidth wide, never less than 4. MidExtent, StartWidth and
    /// EndWidth are ignored, whereas Infragistics shapes the needle from all three extents and
    /// widths.
    /// </summary>
    public class LinearGaugeNeedle : GaugeMarker
    {
        public double StartExtent { get; set; }
        public double MidExtent { get; set; }
        public double EndExtent { get; set; }
        public double StartWidth { get; set; }
        public double MidWidth { get; set; }
        public double EndWidth { get; set; }
    }

    public class GaugeMarkerCollection : IEnumerable<GaugeMarker>
    {
        private readonly List<GaugeMarker> _items = new List<GaugeMarker>();
        private readonly LinearGaugeScale _owner;

        internal GaugeMarkerCollection(LinearGaugeScale owner)
        {
            _owner = owner;
        }

        public GaugeMarker this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(GaugeMarker marker)
        {
            marker.Changed = () => _owner.Changed?.Invoke();
            _items.Add(marker);
        }

        public IEnumerator<GaugeMarker> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class NumericAxisCollection : IEnumerable<NumericAxis>
    {
        private readonly List<NumericAxis> _items = new List<NumericAxis>();

        public void Add(NumericAxis axis)
        {
            _items.Add(axis);
        }

        public IEnumerator<NumericAxis> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    /// <summary>A horizontal scale: an axis laid over part of the gauge's width, with tick marks, labels and markers.</summary>
    public class LinearGaugeScale
    {
        public LinearGaugeScale()
        {
            Markers = new GaugeMarkerCollection(this);
        }

        internal Action Changed { get; set; }

        public NumericAxisCollection Axes { get; } = new NumericAxisCollection();
        public double StartExtent { get; set; }
        public double EndExtent { get; set; } = 100;
        public GaugeScaleLabels Labels { get; } = new GaugeScaleLabels();
        public GaugeTickmarks MajorTickmarks { get; } = new GaugeTickmarks();
        public GaugeTickmarks MinorTickmarks { get; } = new GaugeTickmarks();
        public GaugeMarkerCollection Markers { get; private set; }

        internal void Paint(Graphics g, RectangleF bounds)
        {
            NumericAxis axis = Axes.FirstOrDefault() ?? new NumericAxis();
            double span = axis.EndValue - axis.StartValue;
            if (span == 0) return;
            float left = bounds.Left + bounds.Width * (float)StartExtent / 100f;
            float right = bounds.Left + bounds.Width * (float)EndExtent / 100f;
            Func<double, float> x = v => left + (float)((v - axis.StartValue) / span) * (right - left);
            Func<double, float> y = p => bounds.Top + bounds.Height * (float)p / 100f;

            DrawTicks(g, MinorTickmarks, axis, x, y);
            DrawTicks(g, MajorTickmarks, axis, x, y);

            double step = MajorTickmarks.Frequency > 0 ? MajorTickmarks.Frequency : 1;
            using (var brush = new SolidBrush(Labels.BrushElements.MainColor(Color.Black)))
            using (var format = new StringFormat { Alignment = StringAlignment.Center })
            {
                for (double v = axis.StartValue; v <= axis.EndValue + step / 1000; v += step)
                {
                    g.DrawString(v.ToString(CultureInfo.CurrentCulture), Labels.Font, brush, x(v), y(Labels.Extent), format);
                }
            }

            foreach (GaugeMarker marker in Markers)
            {
                double value = Math.Max(axis.StartValue, Math.Min(axis.EndValue, marker.NumericValue));
                float mx = x(value);
                var needle = marker as LinearGaugeNeedle;
                float top = y(needle != null ? needle.StartExtent : 30);
                float bottom = y(needle != null ? needle.EndExtent : 50);
                float half = (float)(needle != null ? Math.Max(needle.MidWidth, 4) : 8) / 2;
                var points = new[] { new PointF(mx, top), new PointF(mx + half, bottom), new PointF(mx - half, bottom) };
                var area = new RectangleF(mx - half, Math.Min(top, bottom), 2 * half, Math.Max(1, Math.Abs(bottom - top)));
                using (Brush brush = marker.BrushElement != null ? marker.BrushElement.CreateBrush(area) : new SolidBrush(Color.SteelBlue))
                {
                    g.FillPolygon(brush, points);
                }
                if (!marker.StrokeElement.Color.IsEmpty)
                {
                    using (var pen = new Pen(marker.StrokeElement.Color))
                    {
                        g.DrawPolygon(pen, points);
                    }
                }
            }
        }

        private static void DrawTicks(Graphics g, GaugeTickmarks ticks, NumericAxis axis, Func<double, float> x, Func<double, float> y)
        {
            double step = ticks.Frequency > 0 ? ticks.Frequency : 1;
            Color color = !ticks.StrokeElement.Color.IsEmpty ? ticks.StrokeElement.Color : ticks.BrushElements.MainColor(Color.Black);
            using (var pen = new Pen(color, (float)Math.Max(1, ticks.StartWidth)))
            {
                for (double v = axis.StartValue; v <= axis.EndValue + step / 1000; v += step)
                {
                    g.DrawLine(pen, x(v), y(ticks.StartExtent), x(v), y(ticks.EndExtent));
                }
            }
        }
    }

    public class LinearGaugeScaleCollection : IEnumerable<LinearGaugeScale>
    {
        private readonly List<LinearGaugeScale> _items = new List<LinearGaugeScale>();
        private readonly LinearGauge _owner;

        internal LinearGaugeScaleCollection(LinearGauge owner)
        {
            _owner = owner;
        }

        public LinearGaugeScale this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(LinearGaugeScale scale)
        {
            scale.Changed = () => _owner.Changed?.Invoke();
            _items.Add(scale);
        }

        public IEnumerator<LinearGaugeScale> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public class LinearGauge : Gauge
    {
        public LinearGauge()
        {
            Scales = new LinearGaugeScaleCollection(this);
        }

        public LinearGaugeScaleCollection Scales { get; private set; }

        internal override void Paint(Graphics g, Rectangle client)
        {
            RectangleF bounds = Resolve(client);
            PaintFrame(g, bounds);
            foreach (LinearGaugeScale scale in Scales)
            {
                scale.Paint(g, bounds);
            }
        }
    }

    /// <summary>A gauge that shows a text as digits.</summary>
    public class SegmentedDigitalGauge : Gauge
    {
        /// <summary>
        /// Digits is ignored in this stub. Text is drawn right-aligned in a bold monospace font at
        /// 60% of the gauge height, not as lit segments the way the Infragistics digital gauge
        /// draws it.
        /// </summary>
        public int Digits { get; set; } = 8;
        public BrushElementCollection FontBrushElements { get; } = new BrushElementCollection();

        private string _text;

        public string Text
        {
            get { return _text; }
            set { _text = value; Changed?.Invoke(); }
        }

        internal override void Paint(Graphics g, Rectangle client)
        {
            RectangleF bounds = Resolve(client);
            PaintFrame(g, bounds);
            if (bounds.Height < 4) return;
            using (var font = new Font(FontFamily.GenericMonospace, Math.Max(1f, bounds.Height * 0.6f), FontStyle.Bold, GraphicsUnit.Pixel))
            using (var brush = new SolidBrush(FontBrushElements.MainColor(Color.Black)))
            using (var format = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center })
            {
                g.DrawString(Text ?? string.Empty, font, brush, bounds, format);
            }
        }
    }
}

namespace Infragistics.Win.UltraWinGauge
{
    public class UltraGauge : Control
    {
        private SmoothingMode _smoothingMode;

        public UltraGauge()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            Annotations = new ElementCollection<Annotation>(a => a.Changed = Invalidate);
            Gauges = new ElementCollection<Gauge>(g => g.Changed = Invalidate);
        }

        public ElementCollection<Annotation> Annotations { get; private set; }
        public ElementCollection<Gauge> Gauges { get; private set; }

        public SmoothingMode SmoothingMode
        {
            get { return _smoothingMode; }
            set { _smoothingMode = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_smoothingMode != SmoothingMode.Invalid) e.Graphics.SmoothingMode = _smoothingMode;
            foreach (Gauge gauge in Gauges)
            {
                gauge.Paint(e.Graphics, ClientRectangle);
            }
            foreach (Annotation annotation in Annotations)
            {
                annotation.Paint(e.Graphics, ClientRectangle);
            }
        }

        public class ElementCollection<T> : IEnumerable<T>
        {
            private readonly List<T> _items = new List<T>();
            private readonly Action<T> _attach;

            internal ElementCollection(Action<T> attach)
            {
                _attach = attach;
            }

            public int Count
            {
                get { return _items.Count; }
            }

            public T this[int index]
            {
                get { return _items[index]; }
            }

            public void Add(T item)
            {
                _attach(item);
                _items.Add(item);
            }

            public IEnumerator<T> GetEnumerator()
            {
                return _items.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return _items.GetEnumerator();
            }
        }
    }
}
