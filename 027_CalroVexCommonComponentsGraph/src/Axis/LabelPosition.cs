using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General.RichText;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// The tick labels of one axis while it is drawn or measured: the tick values, the parsed
    /// labels, the fonts, the label angle and the rectangles of the labels drawn so far, from
    /// which the offsets of the tick labels and the bounds of the axis label are worked out.
    /// Owns the fonts it makes; dispose it after use.
    /// </summary>
    public sealed class LabelPosition : IDisposable
    {
        private readonly AxisDefinition _axis;
        private readonly Graphics _graphics;
        private readonly double[] _tickValues;
        private readonly List<RichTextRecordCollection> _tickLabels = new List<RichTextRecordCollection>();
        private readonly List<RichTextRecordCollection> _tickLabelsNoSuperscript = new List<RichTextRecordCollection>();
        private Font _outerTickFont;
        private Font _innerTickFont;
        private Font _axisLabelFont;
        private RectangleF _tickLabelBounds = RectangleF.Empty;

        public LabelPosition(AxisDefinition axis, Graphics graphics, Size tickSize, double[] tickValues)
        {
            _axis = axis;
            _graphics = graphics;
            TickSize = tickSize;
            _tickValues = tickValues ?? new double[0];
        }

        public Size TickSize { get; private set; }

        public int TickCount
        {
            get { return _tickValues.Length; }
        }

        /// <summary>
        /// The rotation of the tick labels in degrees.
        /// </summary>
        public int Angle { get; set; }

        /// <summary>
        /// Horizontal tick labels placed on two rows, every other label on the second.
        /// </summary>
        public bool AlternateLabelPositions { get; set; }

        public bool GridlineDrawnAtZero { get; set; }

        public Rectangle RectangleLastTickLabelOnAxis { get; set; }

        public Rectangle RectanglePreviousTickLabelDrawn { get; set; }

        public Font AxisLabelFont
        {
            get { return _axisLabelFont ?? (_axisLabelFont = _axis.GetAxisLabelFont()); }
        }

        public double GetTickValue(int index)
        {
            return _tickValues[index];
        }

        public Font GetFont(bool isOuterTick)
        {
            if (isOuterTick)
            {
                return _outerTickFont ?? (_outerTickFont = _axis.GetAxisTickFont(true));
            }
            return _innerTickFont ?? (_innerTickFont = _axis.GetAxisTickFont(false));
        }

        /// <summary>
        /// The size of one line of digits in the tick label font.
        /// </summary>
        public SizeF GetFontSize(bool isOuterTick)
        {
            return _graphics.MeasureString("0", GetFont(isOuterTick));
        }

        /// <summary>
        /// Adds the next tick's label, and the same label without its superscript (exponent).
        /// </summary>
        public void AddTickLabel(RichTextRecordCollection tickLabel, RichTextRecordCollection tickLabelNoSuperscript)
        {
            _tickLabels.Add(tickLabel);
            _tickLabelsNoSuperscript.Add(tickLabelNoSuperscript);
        }

        public RichTextRecordCollection GetTickLabel(int index)
        {
            return index >= 0 && index < _tickLabels.Count ? _tickLabels[index] : new RichTextRecordCollection();
        }

        public RichTextRecordCollection GetTickLabelNoSuperscript(int index)
        {
            return index >= 0 && index < _tickLabelsNoSuperscript.Count ? _tickLabelsNoSuperscript[index] : new RichTextRecordCollection();
        }

        /// <summary>
        /// Where a tick label is drawn relative to its tick's position on the axis line: beyond
        /// the tick and one tick length of space, on the side the labels stand. Horizontal labels
        /// are centred by the caller when unrotated; vertical labels are centred on the tick by
        /// the text without its superscript.
        /// </summary>
        public SizeF GetTickLabelOffset(int tickMarkIndex, bool isOuterTick, RichTextSizes labelSizes, RichTextSizes labelNoSuperscriptSizes)
        {
            bool leftOrBottom = LabelsOnLeftOrBottom;
            if (_axis.Horizontal)
            {
                float distance = TickSize.Height * 2;
                if (AlternateLabelPositions && (tickMarkIndex % 2) == 1)
                {
                    distance += GetFontSize(isOuterTick).Height;
                }
                float width = Angle > 0 ? -labelSizes.RotatedSize.Width : 0f;
                return leftOrBottom ? new SizeF(width, distance) : new SizeF(width, -distance - labelSizes.RotatedSize.Height);
            }

            float superscriptHeight = labelSizes.NonRotatedSize.Height - labelNoSuperscriptSizes.NonRotatedSize.Height;
            float height = -(superscriptHeight + (labelNoSuperscriptSizes.NonRotatedSize.Height / 2));
            float gap = TickSize.Width * 2;
            return leftOrBottom ? new SizeF(-gap - labelSizes.NonRotatedSize.Width, height) : new SizeF(gap, height);
        }

        /// <summary>
        /// Records the rectangle of a tick label just drawn.
        /// </summary>
        public void UpdateTickMarkBoundingRectangle(Rectangle bounds)
        {
            _tickLabelBounds = _tickLabelBounds.IsEmpty ? bounds : RectangleF.Union(_tickLabelBounds, bounds);
        }

        /// <summary>
        /// The rectangle of the axis label of the given size: along the outer edge of the axis
        /// location, on the side the labels stand, and across the whole length of the axis.
        /// </summary>
        public RectangleF GetAxisLabelBounds(RectangleF location, MainGraph parent, SizeF size)
        {
            bool leftOrBottom = LabelsOnLeftOrBottom;
            if (_axis.Horizontal)
            {
                float gap = TickSize.Height * 2;
                float top = leftOrBottom ? location.Bottom - gap - size.Height : location.Top + gap;
                // Never over the tick labels drawn.
                if (!_tickLabelBounds.IsEmpty)
                {
                    top = leftOrBottom ? Math.Max(top, _tickLabelBounds.Bottom) : Math.Min(top, _tickLabelBounds.Top - size.Height);
                }
                return new RectangleF(location.X, top, location.Width, size.Height);
            }

            float left = leftOrBottom ? location.X : location.Right - size.Width;
            return new RectangleF(left, location.Y, size.Width, location.Height);
        }

        public void Dispose()
        {
            if (_outerTickFont != null)
            {
                _outerTickFont.Dispose();
                _outerTickFont = null;
            }
            if (_innerTickFont != null)
            {
                _innerTickFont.Dispose();
                _innerTickFont = null;
            }
            if (_axisLabelFont != null)
            {
                _axisLabelFont.Dispose();
                _axisLabelFont = null;
            }
        }

        /// <summary>
        /// Labels stand on the left of a vertical axis or below a horizontal one when they are
        /// placed there on the outer side, or on the right/top and turned inward.
        /// </summary>
        private bool LabelsOnLeftOrBottom
        {
            get
            {
                return (_axis.LabelLocation == TickLabelLocation.LeftOrBottom) == (_axis.AxisPosition == AxisPosition.Outer);
            }
        }
    }
}
