/*
 * Draws one graph axis and measures the space it needs. The axis has a line, major and minor tick
 * marks, tick labels, gridlines, one or more axis labels, selection or active-axis handles and, on
 * some linear scales, a dual X axis. Draw recalculates the scale when needed and caches colors and
 * axis-label rectangles through CacheSettings. It then builds a LabelPosition in DrawTickMarks and
 * passes it to the tick and label code, which reads it and also records drawn label rectangles in
 * it to avoid overlaps. Linear and log scales follow separate tick paths. Cached colors, label
 * rectangles and the recorded axis-label bounds are shared state guarded by one lock object, and
 * those bounds later drive mouse hit tests and selection handles.
 */
namespace CalroVex.CommonComponents.Graph.Axis
{
    using Curves;
    using General;
    using General.RichText;
    using Interfaces;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Display object for a single AxisDefinition. Several methods lock _key and then call other
    /// methods that lock it again; this is allowed because C# monitor locks are reentrant on the
    /// same thread.
    /// </summary>
    internal class AxisDisplay : GraphDisplayObject
    {
        /// <summary>
        /// Number of steps through LogTable for one decade on a log axis. DrawTickMarksLog draws
        /// minor ticks for indices 1 to 8, then resets to index 0 and moves on to the next decade.
        /// </summary>
        public const int LogSubTickCount = 9;
        /// <summary>
        /// Largest log10 range, in decades, for which DrawTickMarksLog still draws minor ticks
        /// between decades. Wider ranges get only the major tick at each decade.
        /// </summary>
        private const double MinLogScaleRange = 10;
        /// <summary>
        /// Factor applied to the integer decade in DrawTickMarksLog before it is compared with
        /// logDisplayValue and logValueToDisplay. For example, decade 3 is compared as 300.
        /// </summary>
        private const int DecadeMultiplier = 100;
        private const int Angle90 = 90;
        private const int AngleMinus90 = -90;
        /// <summary>
        /// Padding unit around axis-label text. It is always multiplied by FontRatio, and usually
        /// doubled, so the padding grows with the font scaling.
        /// </summary>
        public const float LabelExtraSpace = 2;
        /// <summary>
        /// Offsets within one decade, indexed by LogSubTickCount steps. Entry 0 is 0 and entry 9 is
        /// 1, a whole decade. DrawTickMarksLog adds LogTable[decade] to the decade's log value to
        /// place minor ticks, and uses it in the loop bound.
        /// </summary>
        private static readonly double[] LogTable = { 0, 0.30103, 0.4771213, 0.60206,
                                                      0.69897, 0.7781513, 0.845098,
                                                      0.90309, 0.9542425, 1 };

        /// <summary>
        /// Lock object guarding the cached colors, the label layout lists and the drawing that
        /// reads them.
        /// </summary>
        private readonly object _key = new object();
        private readonly AxisDefinition _axis;
        /// <summary>
        /// Colors used for the line, ticks and labels. CacheColors rebuilds them, ClearCache and
        /// Dispose release them, and they stay null until a parent exists.
        /// </summary>
        private AxisColors _cachedColors;
        /// <summary>
        /// Area that must be repainted when this axis changes. It is computed in
        /// CalculateRedrawBounds whenever Location is set.
        /// </summary>
        private RectangleF _redrawBounds;
        /// <summary>
        /// Screen rectangle of the axis label(s) as last drawn. It is empty until the first draw,
        /// and both hit testing and the selection-handle layout read it.
        /// </summary>
        private RectangleF _axisLabelBounds;

        /// <summary>
        /// Created lazily on the first dual-axis draw. It is disposed and cleared when the
        /// displayed variables change, so the next draw creates a fresh one.
        /// </summary>
        private DualXAxisDisplay DualDisplay { get; set; }

        public AxisDisplay(MainGraph parent, AxisDefinition axis)
            : base(parent, axis)
        {
            this._axis = axis;
        }

        /// <summary>
        /// Parameterless constructor for derived types. It leaves _axis null, which the
        /// CheckParameter.ForNull calls on _axis guard against.
        /// </summary>
        protected AxisDisplay()
        {
        }

        public override RectangleF Location
        {
            get => base.Location;
            // Setting the location also recalculates the redraw bounds. Those bounds are merged
            // with the previous ones, so both the old and the new area get repainted.
            set
            {
                base.Location = value;
                this.CalculateRedrawBounds();
            }
        }

        public override RectangleF RedrawBounds => this._redrawBounds;

        public bool IsLabelSelected => this.LabelSelected != null;

        public AxisLabelSelected LabelSelected { get; private set; }

        /// <summary>
        /// Index of the axis label picked by the mouse. It falls back to 0 when nothing is
        /// selected, or when the stored index is negative or greater than the number of cached
        /// label positions.
        /// </summary>
        public int SelectedLabelIndex
        {
            get
            {
                int selectedLabelbox = this.LabelSelected != null ?
                                       this.LabelSelected.LabelIndex : 0;
                if ((selectedLabelbox >= 0) && (selectedLabelbox <= this.CachedLabelPositions.Count))
                    return selectedLabelbox;
                return 0;
            }
        }

        public AxisColors CachedColors => this._cachedColors;

        /// <summary>
        /// One rectangle per axis label, given as offsets relative to the axis location.
        /// GetLabelLocation turns them into screen rectangles. They are rebuilt only when the
        /// layout height changes.
        /// </summary>
        private List<RectangleF> CachedLabelPositions { get; set; }
        private List<SizeF> CachedTextSizes { get; set; }
        /// <summary>
        /// Bounds height the cached label layout was built for. NaN forces a rebuild because NaN
        /// never compares equal.
        /// </summary>
        private float CachedPositionsHeight { get; set; }
        /// <summary>
        /// How many labels each column holds in the multi-label layout. It is saved before printing
        /// so the printed layout splits columns the same way as the screen.
        /// </summary>
        private List<int> CachedRowLabelCounts { get; set; }
        private List<int> CachedRowLabelCountsBeforePrint { get; set; }

        /// <summary>
        /// Tallest label column found by the last layout pass, including the per-label padding
        /// added in CacheMultipleLabelPositions.
        /// </summary>
        public float MaxLabelHeight { get; private set; }

        private bool IsActiveAxis => this._axis.IsActiveAxis;

        /// <summary>
        /// True when vertical labels are drawn at +90 degrees. This flag switches how label offsets
        /// are anchored: from the left and bottom when true, from the right and top when false.
        /// </summary>
        private bool DoRotateLabelUp => this.GetAxisLabelAngle() > 0f;

        /// <summary>
        /// Returns false only when drawing is stopped, the axis is hidden, or the axis is not
        /// enabled in whatToDraw. Otherwise it returns true, even when the clip rectangle missed
        /// everything and nothing was painted.
        /// </summary>
        public override bool Draw(Graphics graphics, RectangleF clipRectangle,
                                  RectangleF location, IGraphObjectsEnabled whatToDraw,
                                  MainGraph mainGraph)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(mainGraph, null);
            CheckParameter.ForNull(this._axis, null);

            lock (this._key)
            {
                if (mainGraph.StopDraw != StopDrawState.No || !this._axis.IsVisible ||
                    !AxisDefinition.GetDoDrawAxis(whatToDraw))
                    return false;

                // The scale must be current before tick values, label sizes or display positions
                // are read below.
                if (!this._axis.ScaleCalculated || this._axis.RecalculateScaleRequired)
                    this._axis.CalculateScale();

                // Gridlines span the whole plot area, so the axis is also drawn when only the
                // graph rectangle intersects the clip, provided gridlines are shown.
                if (clipRectangle.IntersectsWith(this.RedrawBounds) ||
                    (this._axis.AnyGridlines && this._axis.GetDoDrawGridlines(whatToDraw) &&
                     clipRectangle.IntersectsWith(mainGraph.GraphRectangle)))
                {
                    if (GetDoDrawObjectContents(whatToDraw))
                    {
                        // The line endpoints found here anchor every tick mark and the dual axis.
                        // On a vertical axis the start is the bottom and the end is the top.
                        this.GetLinePosition(location, out PointF startLine, out PointF endLine);

                        // Colors and label rectangles must be cached before the line, ticks and
                        // labels that use them are drawn.
                        this.CacheSettings(graphics, whatToDraw, this.Location);

                        this.DrawAxisLine(graphics, this._cachedColors.LineColor, startLine, endLine);

                        // The LabelPosition returned here carries tick labels and overlap state
                        // from tick drawing into axis-label drawing, and is disposed once both are
                        // done.
                        using (var labelPosition = this.DrawTickMarks(graphics, location, startLine,
                                                                      endLine, whatToDraw, mainGraph))
                        {
                            this.DrawAxisLabel(graphics, location, labelPosition, whatToDraw);

                            // The dual X axis is drawn only on a linear scale that is neither
                            // absolute nor inverted.
                            if (this._axis.IsDualXAxis && !this._axis.LogScale && !this._axis.AbsoluteScale && !this._axis.InvertedScale)
                                this.DrawDualXAxis(graphics, location, startLine, endLine, whatToDraw,
                                                   mainGraph);
                        }
                    }

                    // Handles are drawn even when object contents are disabled, so a selected axis
                    // still shows them.
                    this.DrawSelectionHandles(graphics, whatToDraw);

                    // In a reduced-color pass the cached colors are dropped, so the next
                    // full-color draw rebuilds them instead of reusing the plain set.
                    if (!whatToDraw.Enabled(DrawingPart.FullColor))
                        this.ClearCache();
                }
            }

            return true;
        }

        /// <summary>
        /// The spacing between major ticks comes from the first two tick values, so ticks are
        /// stepped along the line at an equal interval. The last tick is drawn first, then ticks 0
        /// to n-2 are drawn while stepping, then sub ticks are added before the first tick and
        /// after the last.
        /// </summary>
        private void DrawTickMarksLinear(Graphics graphics, PointF startLine, PointF endLine,
                                         LabelPosition labelPosition, IGraphObjectsEnabled whatToDraw,
                                         MainGraph mainGraph)
        {
            var distancePerTick = new SizeF(0, 0);

            // With no ticks there is nothing to place. GetTickValue(0) below would have no value
            // to read.
            if (labelPosition.TickCount < 1)
                return;

            if (this._axis.Horizontal)
            {
                // With a single tick, distancePerTick stays zero, so sub ticks collapse onto that
                // tick and DrawSubTicks skips them.
                if (labelPosition.TickCount > 1)
                    distancePerTick =
                        new SizeF(
                        this._axis.DisplayValueToDisplayPositionNoConvert(
                            labelPosition.GetTickValue(1)) - this._axis.DisplayValueToDisplayPositionNoConvert(
                                labelPosition.GetTickValue(0)), 0f);

                PointF tickPosition = new PointF(this._axis.DisplayValueToDisplayPositionNoConvert(
                    labelPosition.GetTickValue(0)), startLine.Y);

                PointF endPosition = new PointF(this._axis.DisplayValueToDisplayPositionNoConvert(
                                        labelPosition.GetTickValue(labelPosition.TickCount - 1)),
                                    startLine.Y);
                bool isPosZero = false;
                // The tolerance is far below float precision, so this is effectively an exact test
                // that the first tick lies on the line start.
                if (Math.Abs(tickPosition.X - startLine.X) < 1e-20)
                {
                    isPosZero = true;
                }
                // The last tick is labeled first. When the first tick starts exactly at the line,
                // the last label is passed as an outer tick, so DoLabelTickMark records its
                // rectangle before the inner labels are tested against it.
                this.DrawTickLinear(graphics, endPosition,
                    labelPosition.GetTickValue(labelPosition.TickCount - 1),
                        labelPosition.TickCount - 1, !this._axis.TickMarkPresentation.NoTickLabeling,
                          labelPosition, isPosZero, whatToDraw, mainGraph, this._axis);

                bool first = true;
                PointF position = tickPosition;
                for (int i = 0; i < (labelPosition.TickCount - 1); i++)
                {
                    // The first tick is labeled whenever labeling is on. Later ticks are labeled
                    // only when LabelAllTicks is set.
                    bool doLabel = !this._axis.TickMarkPresentation.NoTickLabeling;
                    if (!first && doLabel)
                        doLabel = this._axis.TickMarkPresentation.LabelAllTicks;

                    this.DrawTickLinear(graphics, position, labelPosition.GetTickValue(i), i,
                        doLabel, labelPosition, first && isPosZero, whatToDraw, mainGraph, this._axis);
                    this.DrawSubTicks(graphics, position, distancePerTick, labelPosition.TickSize, startLine,
                                      endLine, whatToDraw, mainGraph, this._axis);
                    position.X += distancePerTick.Width;
                    position.Y += distancePerTick.Height;
                    first = false;
                }

                // Starting one interval before the first tick lets DrawSubTicks fill the gap
                // between the line start and the first major tick. Sub ticks outside the line are
                // dropped by its bounds test.
                position = new PointF(tickPosition.X - distancePerTick.Width,
                                      tickPosition.Y - distancePerTick.Height);
                this.DrawSubTicks(graphics, position, distancePerTick, labelPosition.TickSize, startLine,
                                  endLine, whatToDraw, mainGraph, this._axis);
                // Sub ticks after the last major tick fill the gap up to the line end.
                this.DrawSubTicks(graphics, endPosition, distancePerTick, labelPosition.TickSize,
                                  startLine, endLine, whatToDraw, mainGraph, this._axis);
            }
            else
            {
                // A vertical axis steps in Y only. Screen Y grows downward, so the step is usually
                // negative.
                if (labelPosition.TickCount > 1)
                    distancePerTick =
                        new SizeF(0f, this._axis.DisplayValueToDisplayPositionNoConvert(
                                         labelPosition.GetTickValue(1)) -
                                      this._axis.DisplayValueToDisplayPositionNoConvert(
                                         labelPosition.GetTickValue(0)));

                PointF tickPosition = new PointF(startLine.X,
                                        this._axis.DisplayValueToDisplayPositionNoConvert(
                                           labelPosition.GetTickValue(0)));

                PointF endPosition = new PointF(startLine.X,
                                        this._axis.DisplayValueToDisplayPositionNoConvert(
                                           labelPosition.GetTickValue(labelPosition.TickCount - 1)));
                bool isPosZero = false;
                if (Math.Abs(tickPosition.Y - startLine.Y) < 1e-20)
                {
                    isPosZero = true;
                }

                this.DrawTickLinear(graphics, endPosition,
                                    labelPosition.GetTickValue(labelPosition.TickCount - 1),
                                    labelPosition.TickCount - 1,
                                    !this._axis.TickMarkPresentation.NoTickLabeling,
                                    labelPosition, isPosZero, whatToDraw, mainGraph, this._axis);

                PointF position = tickPosition;
                bool first = true;
                for (int i = 0; i < labelPosition.TickCount - 1; i++)
                {
                    bool doLabel = !this._axis.TickMarkPresentation.NoTickLabeling;
                    if ((!first) && (doLabel))
                        doLabel = this._axis.TickMarkPresentation.LabelAllTicks;
                    this.DrawTickLinear(graphics, position, labelPosition.GetTickValue(i), i, doLabel,
                        labelPosition, first && isPosZero, whatToDraw, mainGraph, this._axis);
                    this.DrawSubTicks(graphics, position, distancePerTick, labelPosition.TickSize,
                                      startLine, endLine, whatToDraw, mainGraph, this._axis);
                    position.X += distancePerTick.Width;
                    position.Y += distancePerTick.Height;
                    first = false;
                }

                position = new PointF(tickPosition.X - distancePerTick.Width,
                                      tickPosition.Y - distancePerTick.Height);
                this.DrawSubTicks(graphics, position, distancePerTick, labelPosition.TickSize, startLine,
                                  endLine, whatToDraw, mainGraph, this._axis);
                this.DrawSubTicks(graphics, endPosition, distancePerTick, labelPosition.TickSize,
                                  startLine, endLine, whatToDraw, mainGraph, this._axis);
            }
        }

        /// <summary>
        /// Tick values are checked against the cached scale limits including offset, with a 1e-10
        /// tolerance. Values just outside the range, for example from a discontinuous scale,
        /// produce no tick, gridline or label.
        /// </summary>
        public void DrawTickLinear(Graphics graphics, PointF tickPosition,
                                   double tickValue, int tickMarkIndex, bool doLabel,
                                   LabelPosition labelPosition, bool isOuterTick,
                                   IGraphObjectsEnabled whatToDraw,
                                   MainGraph mainGraph, AxisDefinition axis)
        {
            //check if outside of limit (for discontinuous scales)
            if ((tickValue - axis.Scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes) >= (-1e-10)) &&
                (axis.Scaling.CalculatedScaling.GetCachedMax(IncludeOffset.Yes) - tickValue >= (-1e-10)))
            {
                this.DrawMajorTickAndGridline(graphics, tickValue, labelPosition, tickPosition,
                                              labelPosition.TickSize, whatToDraw,
                                              mainGraph, axis);
                // The label also needs tick labels enabled for this draw, not just doLabel from
                // the caller.
                if (doLabel && this._axis.GetDoDrawTickLabels(whatToDraw))
                    this.DrawTickLabel(graphics, tickPosition,
                                  labelPosition.GetTickLabel(tickMarkIndex),
                                  labelPosition.GetTickLabelNoSuperscript(tickMarkIndex),
                                  tickMarkIndex, labelPosition, isOuterTick, whatToDraw, axis);
            }
        }

        /// <summary>
        /// Walks the log range one decade at a time from the start values returned by
        /// CalculateLogScaleValues. Each decade gets a major tick at index 0 and, when sub ticks
        /// are shown, minor ticks at indices 1 to 8. The labels at both ends are handled separately
        /// before and after the loop.
        /// </summary>
        private void DrawTickMarksLog(Graphics graphics, RectangleF location,
                                      PointF startLine, LabelPosition labelPosition,
                                      IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            var tickValues = this.GetTickValues();

            var graphPoint = new GraphPoint(startLine, this._axis.Orientation);
            int numberOfTickMarksDrawn = 0;
            // CalculateLogScaleValues returns the starting LogTable index and fills the ranges,
            // the starting log value, the display span of one decade and the two values that
            // select the label passed as an outer tick.
            int decade  = ((CalculatedScaling)this._axis.Scaling.CalculatedScaling).CalculateLogScaleValues(out DoubleRange range, out DoubleRange log10Range, out double logValue, out double rangeForOneDecade,
                                                            out int logDisplayValue, out int logValueToDisplay);

            // Minor ticks need at most MinLogScaleRange decades and the sub-tick option. With 12
            // decades only the decade ticks are drawn.
            bool displaySubTick = (log10Range.Range <= MinLogScaleRange &&
                                   this._axis.TickMarkCalculation.LogSubTicksDisplayed);
            if (this._axis.Horizontal)
            {
                if (this._axis.TickMarkPresentation.LabelAllTicks)
                {
                    this.PositionHorizontalTickLabels(graphics, location, tickValues, labelPosition);
                }
            }

            // The label at the range minimum is drawn first as outer tick 0. This raises the
            // counter to 1, so the numberOfTickMarksDrawn == 0 branch in the loop is then never
            // taken.
            if ((rangeForOneDecade > 0.0001) && (!this._axis.TickMarkPresentation.NoTickLabeling))
            {
                double position = this.ConvertLogToDisplay(log10Range.Min, log10Range);
                this.DrawTickLabelLog(graphics, graphPoint.UpdatePoint((float)position),
                                      numberOfTickMarksDrawn, labelPosition, true, whatToDraw);
                numberOfTickMarksDrawn++;
            }

            // Tracks the highest decade whose label was drawn. After the loop it decides whether
            // the maximum still needs its own label.
            double lastTickLabelDrawn = log10Range.Min;
            bool    doLabelLeft = false, doLabelRight = false;
            // Automatic scales label both ends. A manual scale labels the left end only when one
            // decade spans no display distance, and the right end only when the last tick value
            // matches the range maximum.
            if (!this._axis.Scaling.IsManualScale)
            {
                doLabelLeft  = true;
                doLabelRight = true;
            }
            else
            {
                if (Math.Abs(rangeForOneDecade) < 1e-35)
                {
                    doLabelLeft = true;
                }
                if (Math.Abs(tickValues[tickValues.Length - 1] - log10Range.Max) < 1e-35)
                {
                    doLabelRight = true;
                }
            }
            int labelIndex = numberOfTickMarksDrawn;
            var handler = new TickLabelHandler(this._axis);
            // The widths of the first and last labels set the margins that inner labels on a
            // horizontal axis must keep clear of the ends.
            float leftLabelWidth = handler.GetTickLabelSize(graphics, tickValues[0], true, 0).Width;
            float rightLabelWidth = handler.GetTickLabelSize(graphics, tickValues[tickValues.Length - 1], true, 0).Width;
            // The 0.0001 slack keeps the last decade or minor tick when rounding leaves it a hair
            // above the maximum.
            while (logValue + LogTable[decade] - 0.0001 <= log10Range.Max)
            {
                if (decade == 0)
                {
                    double position = this.ConvertLogToDisplay(logValue, log10Range);
                    this.DrawMajorTickAndGridline(graphics, logValue, labelPosition,
                                                  graphPoint.UpdatePoint((float)position),
                                                  labelPosition.TickSize, whatToDraw, mainGraph, this._axis);
                    if (!this._axis.TickMarkPresentation.NoTickLabeling)
                    {
                        int logValueInt = 0;
                        // The 0.0001 bias pushes the value away from zero before truncation, so
                        // 2.99995 becomes 3 and -2.99995 becomes -3 rather than 2 and -2.
                        if (logValue >= 0)
                            logValueInt = (int)(logValue + 0.0001);
                        else
                        if (logValue < 0)
                            logValueInt = (int)(logValue - 0.0001);
                        bool doLabel = false;
                        bool labelWasDrawn = true;
                        // Order of the tests matters: the first tick, then outer-ticks-only mode,
                        // then the final tick, then overlap with the end labels on horizontal
                        // axes, then closeness to the ends on vertical axes.
                        if (((numberOfTickMarksDrawn == 0) && doLabelLeft))
                        {
                            doLabel = true;
                        }
                        else
                        if (this._axis.TickMarkPresentation.LabelOuterTicksOnly)
                        {
                            // In outer-only mode only the tick at the range maximum is labeled.
                            // Any other tick does not advance labelIndex.
                            if (DoubleRange.AreValuesEqual(logValue, log10Range.Max))
                            {
                                doLabel = true;
                            }
                            else
                            {
                                labelWasDrawn = false;
                            }
                        }
                        else
                        if (numberOfTickMarksDrawn == (tickValues.Length - 1))
                        {
                            doLabel = doLabelRight;
                        }
                        else
                        if (this._axis.Horizontal)
                        {
                            // Half the label width, since labels are centered on the tick. Near
                            // the left end, a label at 150 that is 40 wide spans 130 to 170, so
                            // with Left 100 and a left label 25 wide it is drawn because 130 is
                            // greater than 125.
                            float labelWidth = handler.GetTickLabelSize(graphics, tickValues[labelIndex], true, 0).Width / 2;
                            if ((position - this.Location.Left) < (this.Location.Right - position))
                            {
                                doLabel = (position - labelWidth) > (this.Location.Left + leftLabelWidth);
                            }
                            else
                            {
                                doLabel = (position + labelWidth) < (this.Location.Right - rightLabelWidth);
                            }
                        }
                        else
                        {
                            // Vertical axes skip labels within one label-font height of either
                            // end, where they would collide with the end labels.
                            if (!this.NearTopOrBottom(position, labelPosition.GetFontSize(true).Height))
                            {
                                doLabel = true;
                            }
                        }

                        if (doLabel)
                        {
                            // When this decade matches logDisplayValue or logValueToDisplay,
                            // scaled by DecadeMultiplier, the label is passed as an outer tick.
                            // DoLabelTickMark then draws it without an overlap test.
                            this.DrawTickLabelLog(graphics, graphPoint.Point, labelIndex,  labelPosition,
                                ((logValueInt * DecadeMultiplier) == logDisplayValue) ||
                                  ((logValueInt * DecadeMultiplier) == logValueToDisplay),
                                whatToDraw);
                            lastTickLabelDrawn = logValue;
                        }

                        numberOfTickMarksDrawn++;

                        if (labelWasDrawn)
                        {
                            labelIndex++;
                        }
                    }
                }
                else
                {
                    // Minor tick at the decade value plus the LogTable offset. For example, decade
                    // 2 with index 3 sits at 2 plus LogTable[3] in log units.
                    double position = this.ConvertLogToDisplay(logValue + LogTable[decade], log10Range);
                    this.DrawMinorTickAndGridline(graphics, graphPoint.UpdatePoint((float) position),
                                                  labelPosition.TickSize,
                                                  whatToDraw, mainGraph);
                }

                // Advancing past index 8, or drawing no sub ticks at all, moves to the next whole
                // decade at index 0.
                bool done = ((decade = decade + 1) >= LogSubTickCount) || (!displaySubTick);
                if (done)
                {
                    decade = 0;
                    logValue = logValue + 1;
                }
            }

            // The maximum gets its own outer-tick label when only one tick was labeled or the last
            // drawn label is more than 0.0001 below the maximum.
            if (((numberOfTickMarksDrawn == 1) || ((lastTickLabelDrawn + 0.0001) < log10Range.Max)) &&
                !this._axis.TickMarkPresentation.NoTickLabeling)
            {
                double position = this.ConvertLogToDisplay(log10Range.Max, log10Range);
                this.DrawTickLabelLog(graphics, graphPoint.UpdatePoint((float) position),
                                      labelIndex, labelPosition, true, whatToDraw);
            }
        }

        /// <summary>
        /// Labels are skipped once the index runs past the labels held in labelPosition, because on
        /// log axes the counters above can exceed the number of prepared labels.
        /// </summary>
        private void DrawTickLabelLog(Graphics graphics,
                                         PointF tickPosition, int tickMarkIndex,
                                         LabelPosition labelPosition, bool isOuterTick,
                                         IGraphObjectsEnabled whatToDraw)
        {
            if (tickMarkIndex < labelPosition.TickCount)
                this.DrawTickLabel(graphics, tickPosition,
                              labelPosition.GetTickLabel(tickMarkIndex),
                              labelPosition.GetTickLabelNoSuperscript(tickMarkIndex),
                              tickMarkIndex, labelPosition, isOuterTick, whatToDraw, this._axis);
        }

        /// <summary>
        /// Measures the label with and without superscript so LabelPosition can compute its offset.
        /// It then applies the overlap test, except for rotated labels on a horizontal axis, and
        /// records every drawn rectangle in labelPosition.
        /// </summary>
        private void DrawTickLabel(Graphics graphics,
                                      PointF tickPosition,
                                      RichTextRecordCollection tickLabel,
                                      RichTextRecordCollection tickLabelNoSuperscript,
                                      int tickMarkIndex, LabelPosition labelPosition,
                                      bool isOuterTick, IGraphObjectsEnabled whatToDraw,
                                      AxisDefinition axis)
        {
            if (axis.GetDoDrawTickLabels(whatToDraw))
            {
                var labelSizes = RichTextHandler.Measure(tickLabel,
                    labelPosition.Angle);
                var labelNoSuperscriptSizes = RichTextHandler.Measure(tickLabelNoSuperscript,
                    labelPosition.Angle);
                var offset = labelPosition.GetTickLabelOffset(tickMarkIndex, isOuterTick,
                    labelSizes, labelNoSuperscriptSizes);
                PointF position = new PointF(tickPosition.X + offset.Width,
                                             tickPosition.Y + offset.Height);

                if (axis.Horizontal)
                {
                    // Rotated labels on a horizontal axis are drawn without an overlap test.
                    // Rotation is chosen in DetermineAngleHorizontal because they would not fit
                    // flat.
                    if (labelPosition.Angle != 0d)
                    {
                        RichTextHandler.Draw(graphics, position, tickLabel,
                            labelPosition.Angle, ColorOverride.None, this.Location);

                        labelPosition.UpdateTickMarkBoundingRectangle(new Rectangle((int)position.X,
                            (int)position.Y, (int)Math.Abs(labelSizes.RotatedSize.Width),
                            (int)Math.Abs(labelSizes.RotatedSize.Height)));
                    }
                    else
                    {
                        // Unrotated horizontal labels are centered on the tick by moving back half
                        // their width. A 40-wide label at X 200 starts at 180.
                        var drawPoint = new PointF(position.X - (labelSizes.NonRotatedSize.Width / 2), position.Y);
                        var boundsRectangle = new Rectangle((int)drawPoint.X, (int)drawPoint.Y,
                                                   (int)Math.Abs(labelSizes.NonRotatedSize.Width),
                                                   (int)Math.Abs(labelSizes.NonRotatedSize.Height));

                        bool doLabel = DoLabelTickMark(tickMarkIndex, labelPosition, isOuterTick,
                                                       ref boundsRectangle);
                        if (doLabel)
                        {
                            RichTextHandler.Draw(graphics,
                               drawPoint, tickLabel,
                               labelPosition.Angle, ColorOverride.None, this.Location);
                            labelPosition.UpdateTickMarkBoundingRectangle(new Rectangle((int)drawPoint.X, (int)drawPoint.Y,
                               (int)Math.Abs(labelSizes.NonRotatedSize.Width),
                               (int)Math.Abs(labelSizes.NonRotatedSize.Height)));
                        }
                    }
                }
                else
                {
                    // Vertical-axis labels are placed at the offset position without centering.
                    // Their rectangle feeds the same overlap test.
                    var boundsRectangle = new Rectangle((int)position.X, (int)position.Y,
                                                   (int)Math.Abs(labelSizes.NonRotatedSize.Width),
                                                   (int)Math.Abs(labelSizes.NonRotatedSize.Height));
                    bool doLabel = DoLabelTickMark(tickMarkIndex, labelPosition, isOuterTick,
                                                   ref boundsRectangle);
                    if (doLabel)
                    {
                        RichTextHandler.Draw(graphics,
                            position, tickLabel,
                            labelPosition.Angle, ColorOverride.None, this.Location);
                        labelPosition.UpdateTickMarkBoundingRectangle(new Rectangle((int)position.X, (int)position.Y,
                            (int)labelSizes.NonRotatedSize.Width,
                            (int)labelSizes.NonRotatedSize.Height));
                    }
                }
            }
        }

        /// <summary>
        /// A minor tick is half the major tick size with integer truncation, so 6 becomes 3 and 7
        /// also becomes 3. A minor gridline is drawn only when the axis enables minor gridlines.
        /// </summary>
        private void DrawMinorTickAndGridline(Graphics graphics, PointF tickPosition,
                                              Size tickSize, IGraphObjectsEnabled whatToDraw,
                                              MainGraph mainGraph)
        {
            lock (this._key)
            {
                if (this._axis.GetDoDrawTickMarks(whatToDraw))
                {
                    var minorTickSize = new Size((int)(tickSize.Width / 2),(int)(tickSize.Height / 2));
                    var startEndPoints = new TickStartEnd(this._axis.TickMarkPresentation.Style,
                        this._axis, tickPosition, minorTickSize);

                    using (var tickPen = new Pen(this._cachedColors.TickColor))
                    {
                        graphics.DrawLine(tickPen, startEndPoints.Start, startEndPoints.End);
                        if (this._axis.TickMarkPresentation is TickPresentation tp)
                        {
                            //now draw tick on main graph on the opposite side;
                            if ((this._axis.Horizontal) && (tp.DisplayTicksAtOtherSide))
                            {
                                PointF tickPositionOtherSide;
                                TickStartEnd startEndOtherSide;
                                // X axis 0 mirrors its tick onto the top edge of the graph using
                                // the geometry of X axis 1. Any other X axis mirrors onto the
                                // bottom edge using X axis 0.
                                if (this._axis.Index == 0)
                                {
                                    tickPositionOtherSide = new PointF(tickPosition.X, this.Parent.GraphRectangle.Top);
                                    startEndOtherSide = new TickStartEnd(this._axis.TickMarkPresentation.Style,
                                    mainGraph.GetXAxis(1), tickPositionOtherSide, minorTickSize);
                                }
                                else
                                {
                                    tickPositionOtherSide = new PointF(tickPosition.X, this.Parent.GraphRectangle.Bottom);
                                    startEndOtherSide = new TickStartEnd(this._axis.TickMarkPresentation.Style,
                                    mainGraph.GetXAxis(0), tickPositionOtherSide, minorTickSize);
                                }
                                graphics.DrawLine(tickPen, startEndOtherSide.Start, startEndOtherSide.End);
                            }
                        }
                    }
                }

                if (this._axis.MinorGridLine)
                    this.DrawGridline(graphics, tickPosition, whatToDraw, this._axis);
            }
        }

        /// <summary>
        /// Adds minor ticks between two major ticks. It needs more than 2 pixels per sub interval:
        /// with 5 intervals, a 12-pixel gap draws them but an 8-pixel gap does not. Outer-only
        /// labeling suppresses sub ticks entirely.
        /// </summary>
        private void DrawSubTicks(Graphics graphics,
                                     PointF tickPosition, SizeF distancePerTick, Size tickSize,
                                     PointF startLine, PointF endLine, IGraphObjectsEnabled whatToDraw,
                                     MainGraph mainGraph, AxisDefinition axis)
        {
            var subTickSettings = axis.CurrentSubTickSettings;
            if ((!subTickSettings.Displayed) ||
                axis.TickMarkPresentation.LabelOuterTicksOnly)
                return;

            float distanceBetweenTicks = axis.Horizontal ?
                                         distancePerTick.Width : distancePerTick.Height;

            // The absolute value is used because vertical distances are usually negative.
            if (subTickSettings.SubTickIntervalCount * 2 < Math.Abs(distanceBetweenTicks))
            {
                CheckParameter.ForMinimum(subTickSettings.SubTickIntervalCount, 1,
                                          "sub-tick interval");

                float distancePerSubTick =
                    distanceBetweenTicks / subTickSettings.SubTickIntervalCount;

                var position = tickPosition;
                bool withinBounds;
                // On a log scale with real values shown, sub ticks sit at uneven positions derived
                // from axis.Log. On a log-index scale or a linear scale they are evenly spaced.
                if (axis.Scaling.LogScale && axis.TickMarkPresentation.LogLabelStyle !=
                    LogTickLabelStyle.DisplayLogIndex)
                {
                    CheckParameter.ForMinimum(subTickSettings.SubTickIntervalCount, 2,
                                              "sub-tick interval");
                    // Integer division picks the step through 1 to 9. With 10 intervals the step
                    // is 1 and positions 1 to 9 are used; with 3 the step is 5 and only 5 is used;
                    // with 2 the step is 10 and none are drawn.
                    int multiplier = 10 / (subTickSettings.SubTickIntervalCount - 1);
                    for (int decimalPlace = multiplier; decimalPlace < 10;
                         decimalPlace += multiplier)
                    {
                        position = tickPosition;
                        if (axis.Horizontal)
                        {
                            // Each position is measured from the major tick, not from the previous
                            // sub tick, so position is reset on every pass.
                            position.X += (float)axis.Log(decimalPlace) * distanceBetweenTicks;
                            withinBounds = ((position.X >= startLine.X) &&
                                            (position.X <= endLine.X));
                        }
                        else
                        {
                            position.Y += (float)axis.Log(decimalPlace) * distanceBetweenTicks;
                            withinBounds = ((position.Y >= startLine.Y) &&
                                            (position.Y <= endLine.Y));
                        }

                        if (withinBounds)
                            this.DrawMinorTickAndGridline(graphics, position, tickSize, whatToDraw,
                                                          mainGraph);
                    }
                }
                else
                {
                    // Draws count minus 1 interior ticks. With 5 intervals over 40 pixels, ticks
                    // fall at +8, +16, +24 and +32.
                    for (int i = 0; i < subTickSettings.SubTickIntervalCount - 1; i++)
                    {
                        if (axis.Horizontal)
                        {
                            position.X += distancePerSubTick;
                            withinBounds = ((position.X >= startLine.X) &&
                                            (position.X <= endLine.X));
                        }
                        else
                        {
                            position.Y += distancePerSubTick;
                            // The Y range is put in order because a vertical line runs from the
                            // bottom (larger Y) to the top.
                            var range = new FloatRange(startLine.Y, endLine.Y);
                            range.Order();
                            withinBounds = ((position.Y >= range.Min) &&
                                            (position.Y <= range.Max));
                        }

                        if (withinBounds)
                            this.DrawMinorTickAndGridline(graphics, position, tickSize, whatToDraw,
                                                          mainGraph);
                    }
                }
            }
        }

        /// <summary>
        /// A horizontal axis has one label. A vertical axis with a label override has one label.
        /// Otherwise a vertical axis stacks one label per displayed variable, using the cached
        /// rectangles.
        /// </summary>
        private void DrawAxisLabel(Graphics graphics, RectangleF location,
                                   LabelPosition labelPosition, IGraphObjectsEnabled whatToDraw)
        {
            if (!AxisDefinition.GetDoDrawAxisLabel(whatToDraw))
                return;
            lock (this._key)
            {
                if (this._axis.Horizontal)
                {
                    var label = this._axis.GetAxisLabel(0, this._cachedColors,
                        labelPosition.AxisLabelFont, whatToDraw);

                    if (label.Text.Length > 0)
                        this.DrawAxisLabelHorizontal(graphics, location, labelPosition, label);
                }
                else
                {
                    if (!string.IsNullOrEmpty(this._axis.LabelOverride))
                    {
                        var label = this._axis.GetAxisLabel(0, this._cachedColors,
                            labelPosition.AxisLabelFont, whatToDraw);
                        if (label.Text.Length > 0)
                        {
                            // The measured size only feeds the bounds recorded for hit testing.
                            // Drawing uses the full axis location.
                            var size = this.GetAxisLabelSize(graphics, label, out SizeF textSize);

                            this.DrawAxisLabelVertical(graphics, location, labelPosition, label, 0);

                            this._axisLabelBounds = labelPosition.GetAxisLabelBounds(location,
                                                        this.Parent, size);
                        }
                    }
                    else
                    {
                        this.DrawAxisLabelsVertical(graphics, location, labelPosition, whatToDraw);
                    }
                }
            }
        }

        /// <summary>
        /// Centers the label horizontally in the label band from LabelPosition, pads the background
        /// by LabelExtraSpace times FontRatio on each side, and records the band as the axis-label
        /// bounds.
        /// </summary>
        private void DrawAxisLabelHorizontal(Graphics graphics, RectangleF location,
                                             LabelPosition labelPosition, AxisLabelForDisplay label)
        {
            var size = this.GetAxisLabelSize(graphics, label, out SizeF textSize);

            var bounds = labelPosition.GetAxisLabelBounds(location, this.Parent, size);

            var measuredSize =
                RichTextHandler.Measure(graphics, label.Text, 0, bounds, RichTextProcessingStates.None,
                    labelPosition.AxisLabelFont).RotatedSize;

            // Horizontal centering: a 400-wide band at X 100 holding 120-wide text gives 100 + 200
            // - 60 = 240.
            float xPosition = (float)(bounds.X + (bounds.Width / 2) - (measuredSize.Width / 2));

            float adjustment = LabelExtraSpace * FontRatio;
            float yPosition = bounds.Top + ((bounds.Height - measuredSize.Height)/2) - adjustment;

            var position = new PointF(xPosition - adjustment, yPosition + adjustment);
            var backgroundPosition = new RectangleF(xPosition - adjustment, yPosition,
                measuredSize.Width + (adjustment * 2), measuredSize.Height + (adjustment * 2 ));

            this.DrawAxisLabel(graphics, position, position, bounds, 0, labelPosition, label, backgroundPosition);

            this._axisLabelBounds = bounds;
        }

        /// <summary>
        /// Draws one label per displayed variable at its cached rectangle. The horizontal span of
        /// all of them becomes the axis-label bounds, using the full location height.
        /// </summary>
        private void DrawAxisLabelsVertical(Graphics graphics, RectangleF location,
                                            LabelPosition labelPosition, IGraphObjectsEnabled whatToDraw)
        {
            float left = 0f;
            float right = 0f;

            for (int i = 0; i < this._axis.DisplayedVariables.Count; i++)
            {
                var label = this._axis.GetAxisLabel(i, this._cachedColors, labelPosition.AxisLabelFont, whatToDraw);
                // CachedLabelPositions must already hold an entry for every displayed variable.
                // CacheSettings builds the list before drawing.
                var labelOffset = this.CachedLabelPositions[i];

                var labelBounds = this.GetLabelLocation(location, labelOffset);

                this.DrawAxisLabelVertical(graphics, labelBounds, labelPosition,
                          label, i);

                if (i == 0)
                {
                    left = labelBounds.Left;
                    right = labelBounds.Right;
                }
                else
                {
                    left = Math.Min(left, labelBounds.Left);
                    right = Math.Max(right, labelBounds.Right);
                }
            }

            this._axisLabelBounds = labelPosition.GetAxisLabelBounds(location, this.Parent,
                                                                     new SizeF(right - left, location.Height));
        }

        /// <summary>
        /// Converts a cached offset into screen space. Labels rotated up are measured from the left
        /// and bottom edges. Otherwise X is measured back from the right edge and Y down from the
        /// top. For example, offset X 6 on a location whose right edge is 80 gives left 74.
        /// </summary>
        private RectangleF GetLabelLocation(RectangleF location, RectangleF labelOffset)
        {
            RectangleF labelBounds;
            if (this.DoRotateLabelUp)
                labelBounds = new RectangleF(location.X + labelOffset.X,
                                             location.Bottom - labelOffset.Y - labelOffset.Height,
                                             labelOffset.Width, labelOffset.Height);
            else
                labelBounds = new RectangleF(location.Right - labelOffset.X, location.Y + labelOffset.Y,
                                             labelOffset.Width, labelOffset.Height);

            return labelBounds;
        }

        private void DrawAxisLabelVertical(Graphics graphics,
                                           RectangleF location, LabelPosition labelPosition,
                                           AxisLabelForDisplay label, int foregroundColorIndex)
        {
            var bounds = new Rectangle((int)location.X, (int)location.Y,
                                       (int)location.Width, (int)location.Height);

            // Rotated text is measured, so the width and height below are already swapped for a
            // 90-degree label.
            int angle = this.GetAxisLabelAngle();

            PointF position, positionSymbol;
            SizeF symbolSize = SizeF.Empty;
            var labelTextSize =
                RichTextHandler.Measure(graphics, label.Text, angle, bounds,
                    RichTextProcessingStates.None, labelPosition.AxisLabelFont).RotatedSize;

            var size = labelTextSize;
            // A symbol widens the label by its bitmap width and sets the height to the taller of
            // text and symbol.
            if (label.Symbol != null && label.Symbol.Bitmap != null)
            {
                symbolSize = label.Symbol.Bitmap.Size;
                float width = size.Width + symbolSize.Width;
                float height = Math.Max(size.Height, symbolSize.Height);
                size = new SizeF(width, height);
            }

            var axisLocation = location;
            if (this.DoRotateLabelUp)
            {
                // Text rotated up is drawn with its anchor at the lower edge of the centered
                // block, so Y adds half the height. The symbol is placed relative to that point.
                position = new PointF((float)Math.Floor(bounds.X + ((bounds.Width - size.Width) / 2.0f)),
                                      (float)Math.Floor(bounds.Top + (bounds.Height / 2.0f) + ( size.Height / 2.0f)));
                positionSymbol = new PointF(position.X,
                                            position.Y - labelTextSize.Height + (symbolSize.Width));
            }
            else
            {
                // Text rotated down is anchored at the right of the centered block and the top
                // edge, so X adds half the width and Y subtracts half the height.
                position = new PointF((float)Math.Floor((bounds.X + (bounds.Width + size.Width) / 2.0f)),
                                      (float)Math.Floor(bounds.Top + (bounds.Height / 2.0f) - ( size.Height / 2.0f)));
                positionSymbol = new PointF(position.X,
                                            position.Y + labelTextSize.Height);
            }

            this.DrawAxisLabel(graphics, position, positionSymbol,
                          location, angle, labelPosition, label, axisLocation, foregroundColorIndex);
        }

        /// <summary>
        /// Returns how far the first and last tick labels reach past the ends of a horizontal axis,
        /// which is half of each width because labels are centered. A vertical axis gets zeros.
        /// </summary>
        public float[] GetLabelOverlapsX(Graphics graphics)
        {
            CheckParameter.ForNull(this._axis, "axis");
            CheckParameter.ForNull(graphics, null);

            var overlaps = new float[2];
            if (this._axis.Horizontal)
            {
                var tickValues = this.GetTickValues();
                if (tickValues.Length > 0)
                {
                    var handler = new TickLabelHandler(this._axis);
                    overlaps[0] = handler.GetTickLabelSize(graphics, tickValues[0], true, 0).Width / 2f;
                    overlaps[1] = handler.GetTickLabelSize(graphics, tickValues[tickValues.Length - 1],
                                                              true, 0).Width / 2f;
                }
            }

            return overlaps;
        }

        /// <summary>
        /// For a vertical axis, the end labels reach half a font height above and below. Both
        /// entries are the same. A horizontal axis gets zeros.
        /// </summary>
        public float[] GetLabelOverlapsY(Graphics graphics)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(this._axis, null);

            var overlaps = new float[2];
            if (this._axis.Vertical)
                using (var font = this._axis.GetAxisLabelFont())
                {
                    overlaps[0] = font.GetHeight(graphics) / 2f;
                    overlaps[1] = overlaps[0];
                }

            return overlaps;
        }

        private void DrawDualXAxis(Graphics graphics, RectangleF location,
                                   PointF startLine, PointF endLine,
                                   IGraphObjectsEnabled whatToDraw,
                                   MainGraph mainGraph)
        {
            if (this.DualDisplay == null)
                this.DualDisplay = new DualXAxisDisplay(this, this._axis);
            this.DualDisplay.Draw(graphics, location, startLine, endLine, whatToDraw, mainGraph);
        }

        public override SizeF GetRequiredSize(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);

            var size = (SizeF)Size.Empty;
 
            return size;
        }

        /// <summary>
        /// Besides forcing a new layout, the dual display is cleared before it is disposed, so a
        /// draw that reads the property gets null and builds a new one.
        /// </summary>
        public void OnDisplayedVariablesChanged()
        {
            // NaN matches no height, so the next sizing or draw lays the labels out again.
            lock (this._key) {
                this.CachedPositionsHeight = float.NaN;
            }

            var display = this.DualDisplay;
            if (display != null) {
                this.DualDisplay = null;
                display.Dispose();
            }
        }

        /// <summary>
        /// Keeps the screen's per-column label counts so a layout built while printing splits
        /// columns the same way. AfterPrint puts them back.
        /// </summary>
        internal override void BeforePrint(RectangleUnits rectangleUnits)
        {
            this.CachedRowLabelCountsBeforePrint = this.CachedRowLabelCounts;
        }

        internal override void AfterPrint()
        {
            this.CachedRowLabelCounts = this.CachedRowLabelCountsBeforePrint;
        }

        /// <summary>
        /// The next CacheSettings call rebuilds colors because the reference is null.
        /// </summary>
        public override void ClearCache()
        {
            lock (this._key) {
                this._cachedColors?.Dispose();
                this._cachedColors = null;
            }
        }

        /// <summary>
        /// Horizontal axes report a height and vertical axes a width. The other dimension stays
        /// zero.
        /// </summary>
        public AxisSizes GetSize(Graphics graphics, RectangleF graphRect,
                                 IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(this._axis, null);

            lock (this._key)
                if (this._axis.Horizontal)
                    return this.GetXAxisSize(graphics, graphRect, whatToDraw);
                else
                    return this.GetYAxisSize(graphics, graphRect, whatToDraw);
        }

        /// <summary>
        /// Adds up the axis thickness: two tick heights for tick marks, then the tallest tick label
        /// plus one tick height (twice the label when alternating), then the axis label, two more
        /// tick heights and the extra line width. With ticks of 6, labels of 14, an axis label of
        /// 18 and a line width of 3, this is 12 + 20 + 18 + 12 + 2 = 64.
        /// </summary>
        private AxisSizes GetXAxisSize(Graphics graphics, RectangleF graphRect,
                                      IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(this._axis, null);

            lock (this._key)
            {
                var tickSize = this.GetTickSize();

                // Caching here fills _cachedColors and the label rectangles that the measuring
                // below relies on.
                this.CacheSettings(graphics, whatToDraw, graphRect);

                var axisLabelSize = SizeF.Empty;
                if (AxisDefinition.GetDoDrawAxisLabel(whatToDraw))
                {
                    using (var font = this._axis.GetAxisLabelFont())
                    {
                        var label = this._axis.GetAxisLabel(0, this._cachedColors, font, whatToDraw);
                        axisLabelSize = this.GetAxisLabelSize(graphics, label, out SizeF textSize);
                    }
                }

                int tickHeight = 0;
                if (this._axis.GetDoDrawTickMarks(whatToDraw))
                {
                    tickHeight += tickSize.Height * 2;
                }

                if (this._axis.GetDoDrawTickLabels(whatToDraw))
                {
                    var tickValues = this.GetTickValues();

                    using (var labelPosition = new LabelPosition(this._axis, graphics, tickSize,
                               tickValues))
                    {
                        // Labels may be switched to alternate rows or rotated here, which changes
                        // the measured label height.
                        this.PositionHorizontalTickLabels(graphics, graphRect, tickValues,
                                                          labelPosition);

                        var maxSizeTickLabel = (int)this.GetMaxTickLabelSize(graphics, labelPosition).Height;

                        tickHeight += maxSizeTickLabel +
                                      tickSize.Height; // 1 tick since there are ticks also at the end of the line.

                        if (labelPosition.AlternateLabelPositions)
                            tickHeight += maxSizeTickLabel; // double the size if the number are on alternate rows.
                    }
                }

                tickHeight += (int)axisLabelSize.Height;
                tickHeight += (tickSize.Height * 2);

                if (this._axis.LineWidth > 1) tickHeight += this._axis.LineWidth - 1;

                return new AxisSizes(new Size(0, tickHeight), RectangleF.Empty, RectangleF.Empty);
            }
        }

        public AxisSizes GetYAxisSize(Graphics graphics, RectangleF graphRect,
                                      IGraphObjectsEnabled whatToDraw)
        {
            CheckParameter.ForNull(graphics, null);
            CheckParameter.ForNull(this._axis, null);

            lock (this._key)
            {
                var tickSize = this.GetTickSize();

                this.CacheSettings(graphics, whatToDraw, graphRect);


                // The axis-label width is the horizontal union of all cached label rectangles.
                // Labels in side-by-side columns add up, while stacked labels count only once.
                float axisLabelWidth = 0;
                if (AxisDefinition.GetDoDrawAxisLabel(whatToDraw))
                {
                    float left = 0f;
                    float right = 0f;
                    bool first = true;
                    foreach (var labelOffset in this.CachedLabelPositions)
                        if (first)
                        {
                            left = labelOffset.Left;
                            right = labelOffset.Right;
                            first = false;
                        }
                        else
                        {
                            left = Math.Min(left, labelOffset.Left);
                            right = Math.Max(right, labelOffset.Right);
                        }

                    axisLabelWidth = right - left;
                }

                int tickWidth = 0;
                // Mirrors GetXAxisSize across the axis: two tick widths for tick marks, the widest
                // tick label plus one tick width, the extra line width, and the axis labels with
                // two tick widths of padding. The padding is added only when there is a label.
                if (this._axis.GetDoDrawTickMarks(whatToDraw)) tickWidth += 2 * tickSize.Width;

                if (this._axis.GetDoDrawTickLabels(whatToDraw))
                    tickWidth += (int)this.GetMaxTickLabelSize(graphics).Width + tickSize.Width;

                if (this._axis.LineWidth > 1) tickWidth += this._axis.LineWidth - 1;

                if (axisLabelWidth > 0)
                {
                    tickWidth += (int)axisLabelWidth;
                    tickWidth += (2 * tickSize.Width);
                }

                return new AxisSizes(new Size(tickWidth, 0), RectangleF.Empty, RectangleF.Empty);
            }
        }

        /// <summary>
        /// Maps a log value linearly onto the axis location. With Left 100, width 400 and a range
        /// of 0 to 4, a value of 1 gives 200. Inverted, it gives 500 - 100 = 400. Vertical axes
        /// grow upward from Bottom unless inverted.
        /// </summary>
        public double ConvertLogToDisplay(double logValue, DoubleRange logDoubleRange)
        {
            CheckParameter.ForNull(this._axis, null);

            return this._axis.Horizontal ?
                       (this._axis.InvertedScale
                       ?    this.Location.Right - (this.Location.Width *
                           (logValue - logDoubleRange.Min) / logDoubleRange.Range)

                       : this.Location.Left + (this.Location.Width *
                           (logValue - logDoubleRange.Min) / logDoubleRange.Range))
                       : this._axis.InvertedScale ?

                       this.Location.Top + (this.Location.Height *
                           (logValue - logDoubleRange.Min) / logDoubleRange.Range)

                       :    this.Location.Bottom - (this.Location.Height *
                           (logValue - logDoubleRange.Min) / logDoubleRange.Range);
        }

        /// <summary>
        /// Clamps a display position to the axis span along its own direction. For example, X 50 on
        /// an axis spanning 100 to 500 returns 100.
        /// </summary>
        public float LimitWithin(float displayPosition)
        {
            CheckParameter.ForNull(this._axis, null);

            if (this._axis.Horizontal)
            {
                if (displayPosition < this.Location.X)
                    return this.Location.X;
                if (displayPosition > (this.Location.X + this.Location.Width))
                    return (this.Location.X + this.Location.Width);
            }
            else
            {
                if (displayPosition < this.Location.Y)
                    return this.Location.Y;
                if (displayPosition > (this.Location.Y + this.Location.Height))
                    return (this.Location.Y + this.Location.Height);
            }

            return displayPosition;
        }

        /// <summary>
        /// A selected axis gets four corner handles, inset by the handle size, around either the
        /// label band (when a label is selected) or the tick area without the label band. An active
        /// but unselected axis gets two cross marks at its ends instead.
        /// </summary>
        protected override void DrawSelectionHandles(Graphics graphics,
                                                     IGraphObjectsEnabled whatToDraw)
        {
            var handleSize = this.GetHandleSize();

            if (GetDoDrawSelectionHandles(whatToDraw))
            {
                if (this.IsSelected)
                {
                    RectangleF adjustedLocation;
                    // The label band spans the full axis length, but only the label's depth across
                    // the axis.
                    if (this.IsLabelSelected)
                        adjustedLocation = this._axis.Horizontal ?
                                               new RectangleF(this.Location.X, this._axisLabelBounds.Y,
                                                   this.Location.Width, this._axisLabelBounds.Height)
                                               : new RectangleF(this._axisLabelBounds.X, this.Location.Y,
                                                   this._axisLabelBounds.Width, this.Location.Height);
                    else
                    if (this._axis.Horizontal)
                    {
                        // If the label band lies below the top of the location, the tick area
                        // starts at the top. Otherwise it starts just under the label. In both
                        // cases its height shrinks by the label height.
                        float y = FloatRange.ValueGreaterThan(this._axisLabelBounds.Y, this.Location.Y) ?
                                      this.Location.Y :
                                      this.Location.Y + this._axisLabelBounds.Height;
                        adjustedLocation = new RectangleF(this.Location.X, y, this.Location.Width,
                                                          this.Location.Height -
                                                          this._axisLabelBounds.Height);
                    }
                    else
                    {
                        // Same rule across a vertical axis. If the label lies to the right, the
                        // tick area keeps the left edge; otherwise it starts at the label's right
                        // edge.
                        float x = FloatRange.ValueGreaterThan(this._axisLabelBounds.X, this.Location.X) ?
                                      this.Location.X :
                                      this._axisLabelBounds.Right;
                        adjustedLocation = new RectangleF(x, this.Location.Y,
                                                          this.Location.Width -
                                                          this._axisLabelBounds.Width,
                                                          this.Location.Height);
                    }

                    this.DrawSelectionHandle(graphics, new PointF(adjustedLocation.X + handleSize.Width,
                                                      adjustedLocation.Y + handleSize.Height));
                    this.DrawSelectionHandle(graphics,
                                                  new PointF(adjustedLocation.X + handleSize.Width,
                                                      adjustedLocation.Y + adjustedLocation.Height -
                                                      handleSize.Height));
                    this.DrawSelectionHandle(graphics,
                                                  new PointF(
                                                      adjustedLocation.X + adjustedLocation.Width -
                                                      handleSize.Width,
                                                      adjustedLocation.Y + handleSize.Height));
                    this.DrawSelectionHandle(graphics,
                                                  new PointF(
                                                      adjustedLocation.X + adjustedLocation.Width -
                                                      handleSize.Width,
                                                      adjustedLocation.Y + adjustedLocation.Height -
                                                      handleSize.Height));
                }
            }
            else
            {
                if (this.IsActiveAxis && AxisDefinition.GetDoDrawActiveAxisIndicators(whatToDraw))
                {
                    // The active-axis marks go on the side where the tick labels sit, one at each
                    // end of the axis.
                    var tickLabelLocation = this._axis.LabelLocation;

                    if (this._axis.Horizontal)
                    {
                        float yPosition;
                        if (tickLabelLocation == TickLabelLocation.LeftOrBottom)
                            yPosition = this.Location.Y + this.Location.Height - handleSize.Height;
                        else
                            yPosition = this.Location.Y + handleSize.Height;

                        this.DrawActiveHandle(graphics, new PointF(this.Location.X + handleSize.Width, yPosition));
                        this.DrawActiveHandle(graphics,
                                                   new PointF(
                                                       this.Location.X + this.Location.Width -
                                                       handleSize.Width, yPosition));
                    }
                    else
                    {
                        float xPosition;
                        if (tickLabelLocation == TickLabelLocation.LeftOrBottom)
                            xPosition = this.Location.X + handleSize.Width;
                        else
                            xPosition = this.Location.X + this.Location.Width - handleSize.Width;

                        this.DrawActiveHandle(graphics, new PointF(xPosition, this.Location.Y + handleSize.Height));
                        this.DrawActiveHandle(graphics,
                                                   new PointF(xPosition,
                                                       this.Location.Y + this.Location.Height - handleSize.Height));
                    }
                }
            }
        }

        /// <summary>
        /// Draws a star of four black lines (two diagonals, one vertical, one horizontal) in a
        /// square twice the handle size, centered on the point.
        /// </summary>
        protected void DrawActiveHandle(Graphics graphics, PointF point)
        {
            var handleSize = this.GetHandleSize();

            var rectangle = new RectangleF(point.X - handleSize.Width,
                                           point.Y - handleSize.Height,
                                           handleSize.Width * 2, handleSize.Height * 2);
            graphics.DrawLine(Pens.Black, rectangle.Location,
                                   new PointF(rectangle.Right, rectangle.Bottom));
            graphics.DrawLine(Pens.Black, new PointF(rectangle.Left, rectangle.Bottom),
                                   new PointF(rectangle.Right, rectangle.Top));
            graphics.DrawLine(Pens.Black, new PointF(point.X, rectangle.Top),
                                   new PointF(point.X, rectangle.Bottom));
            graphics.DrawLine(Pens.Black, new PointF(rectangle.Left, point.Y),
                                   new PointF(rectangle.Right, point.Y));
        }

        #region Label Utils

        /// <summary>
        /// Outer ticks are always labeled and record their rectangle: as the last label when the
        /// index is above 0, otherwise as the previous one. An inner label is drawn only if it
        /// misses both recorded rectangles, and it then becomes the previous one. Labels that
        /// collide are dropped.
        /// </summary>
        private static bool DoLabelTickMark(int tickMarkIndex, LabelPosition labelPosition,
                                            bool isOuterTick, ref Rectangle bounds)
        {
            bool doLabel = false;

            if (isOuterTick)
            {
                doLabel = true;
                if (tickMarkIndex > 0)
                    labelPosition.RectangleLastTickLabelOnAxis = bounds;
                else
                    labelPosition.RectanglePreviousTickLabelDrawn = bounds;
            }
            else
            {
                if (!labelPosition.RectangleLastTickLabelOnAxis.IntersectsWith(bounds) &&
                    !labelPosition.RectanglePreviousTickLabelDrawn.IntersectsWith(bounds))
                {
                    doLabel = true;
                    labelPosition.RectanglePreviousTickLabelDrawn = bounds;
                }
            }

            return doLabel;
        }

        /// <summary>
        /// True when the position is closer than distance to the top or bottom edge of the axis
        /// location.
        /// </summary>
        private bool NearTopOrBottom(double displayPosition, float distance)
        {
            return (Math.Abs(displayPosition - this.Location.Bottom) < distance) ||
                   (Math.Abs(displayPosition - this.Location.Top) < distance);
        }

        #endregion

        /// <summary>
        /// Half the line width, truncated (3 becomes 1), keeps a thick line inside the location.
        /// When the line is tied to a value, its position comes from the first defined axis of the
        /// other direction and the default edge placement is skipped.
        /// </summary>
        private void GetLinePosition(RectangleF location, out PointF startLine, out PointF endLine)
        {
            int lineWidthSubtract = (int)Math.Truncate((double)this._axis.LineWidth / 2);

            if (this._axis.Horizontal) // get x axis line position
            {
                float yPosition = 0f;
                bool useDefaults = false;
                if (this._axis.AxisDisplayLineAtValue)
                {
                    var yAxis = this.Parent.FindFirstDefinedYAxis();
                    if (yAxis != null)
                    {
                        yPosition = yAxis.GetAxisLineDisplayPositionNoConvert(this._axis.AxisLineAtValue);
                        useDefaults = true;
                    }
                }

                if (!useDefaults)
                {
                    if (this._axis.LinePosition == AxisLinePosition.BottomOrLeft)
                        yPosition = location.Bottom - lineWidthSubtract - 1;
                    else
                        yPosition = location.Top + lineWidthSubtract;
                }

                startLine = new PointF(location.Left, yPosition);
                endLine = new PointF(location.Right, yPosition);
            }
            else // get y axis line position
            {
                float xPosition = 0f;
                bool useDefaults = false;
                if (this._axis.AxisDisplayLineAtValue)
                {
                    var xAxis = this.Parent.FindFirstDefinedXAxis();
                    if (xAxis != null)
                    {
                        xPosition = xAxis.GetAxisLineDisplayPositionNoConvert(this._axis.AxisLineAtValue);
                        useDefaults = true;
                    }
                }

                if (!useDefaults)
                {
                    if (this._axis.LinePosition == AxisLinePosition.TopOrRight)
                        xPosition = (float)Math.Round(location.Right) - lineWidthSubtract;
                    else
                        xPosition = location.Left + lineWidthSubtract;
                }

                // Vertical lines run from bottom to top. The tick code depends on this order for
                // its bounds tests.
                startLine = new PointF(xPosition, location.Bottom);
                endLine = new PointF(xPosition, location.Top);
            }
        }

        /// <summary>
        /// Always returns a LabelPosition that the caller must dispose. When ticks, labels and
        /// gridlines are all off, it holds no tick values. Labels are made before any horizontal
        /// fitting because the fitting measures the made labels.
        /// </summary>
        private LabelPosition DrawTickMarks(Graphics graphics, RectangleF location, PointF startLine,
                                            PointF endLine, IGraphObjectsEnabled whatToDraw,
                                            MainGraph mainGraph)
        {
            if ((this._axis.GetDoDrawTickMarks(whatToDraw)
                || this._axis.GetDoDrawTickLabels(whatToDraw)
                || (this._axis.TickMarkPresentation.LabelStyle != TickLabelStyle.None))
                && (this._axis.ShouldDraw(whatToDraw, DrawingPart.TickLabels) || this._axis.ShouldDraw(whatToDraw, DrawingPart.TickMarks)
                || this._axis.ShouldDraw(whatToDraw, DrawingPart.Gridlines)))
            {
                var tickValues = this.GetTickValues();
                var tickSize = this.GetTickSize();
                var labelPosition = new LabelPosition(this._axis, graphics, tickSize, tickValues);

                if (this._axis.GetDoDrawTickLabels(whatToDraw))
                    this.MakeTickLabels(graphics, labelPosition);

                if (tickValues.Length != 0)
                {
                    if (this._axis.Horizontal)
                    {
                        if (this._axis.TickMarkPresentation.LabelAllTicks && this._axis.ShouldDraw(whatToDraw, DrawingPart.TickLabels))
                        {
                            this.PositionHorizontalTickLabels(location, labelPosition);
                        }
                    }

                    // TickMarkStyle.None skips the tick walk entirely, and with it any tick labels
                    // and tick gridlines.
                    if (this._axis.TickMarkPresentation.Style != TickMarkStyle.None)
                        if (this._axis.LogScale)
                            this.DrawTickMarksLog(graphics, location, startLine, labelPosition, whatToDraw,
                             mainGraph);
                        else
                            this.DrawTickMarksLinear(graphics, startLine, endLine, labelPosition,
                                                      whatToDraw, mainGraph);

                    // Runs after the tick walk because a major gridline drawn at zero sets
                    // GridlineDrawnAtZero, which prevents a second line here.
                    this.DrawGridlineAtZero(graphics, startLine, labelPosition, whatToDraw, this._axis);
                }

                return labelPosition;
            }

            var ts = this.GetTickSize();
            return new LabelPosition(this._axis, graphics, ts, null);
        }

        /// <summary>
        /// Draws the tick (and its mirror on the other side for horizontal axes when enabled) and
        /// the major gridline. A gridline at a value within 1e-35 of zero is flagged so the zero
        /// line is not drawn twice.
        /// </summary>
        private void DrawMajorTickAndGridline(Graphics graphics, double tickValue,
                                              LabelPosition labelPosition, PointF tickPosition,
                                              Size tickSize, IGraphObjectsEnabled whatToDraw,
                                              MainGraph mainGraph, AxisDefinition axis)
        {
            lock (this._key)
            {
                if (axis.GetDoDrawTickMarks(whatToDraw))
                {
                    var startEndPoints = new TickStartEnd(axis.TickMarkPresentation.Style, axis,
                                                          tickPosition, tickSize);
                    using (var tickPen = new Pen(this._cachedColors.TickColor))
                    {
                        graphics.DrawLine(tickPen, startEndPoints.Start, startEndPoints.End);
                        if (axis.TickMarkPresentation is TickPresentation tp)
                        {
                            if ((axis.Horizontal) && (tp.DisplayTicksAtOtherSide))
                            {
                                //now draw tick on other graph, other side, if there is one
                                PointF tickPositionOtherSide;
                                TickStartEnd startEndOtherSide;
                                if (axis.Index == 0)
                                {
                                    tickPositionOtherSide = new PointF(tickPosition.X, this.Parent.GraphRectangle.Top);
                                    startEndOtherSide = new TickStartEnd(axis.TickMarkPresentation.Style,
                                        mainGraph.GetXAxis(1), tickPositionOtherSide, tickSize);
                                }
                                else
                                {
                                    tickPositionOtherSide = new PointF(tickPosition.X, this.Parent.GraphRectangle.Bottom);
                                    startEndOtherSide = new TickStartEnd(axis.TickMarkPresentation.Style,
                                        mainGraph.GetXAxis(0), tickPositionOtherSide, tickSize);
                                }
                                graphics.DrawLine(tickPen, startEndOtherSide.Start, startEndOtherSide.End);
                            }
                        }
                    }
                }

                if (axis.MajorGridLine)
                {
                    this.DrawGridline(graphics, tickPosition, whatToDraw, axis);
                    if (Math.Abs(tickValue) < 1e-35)
                        labelPosition.GridlineDrawnAtZero = true;
                }
            }
        }

        /// <summary>
        /// Gridlines are drawn only strictly inside the graph rectangle, so a tick lying exactly on
        /// the frame draws no gridline over it.
        /// </summary>
        private void DrawGridline(Graphics graphics, PointF tickPosition,
                                  IGraphObjectsEnabled whatToDraw, AxisDefinition axis)
        {
            if (axis.GetDoDrawGridlines(whatToDraw))
                using (var p = axis.GridPen)
                {
                    var graphRect = this.Parent.GraphRectangle;
                    if (axis.Horizontal)
                    {
                        if ((tickPosition.X > graphRect.Left) && (tickPosition.X < graphRect.Right))
                            graphics.DrawLine(p, tickPosition.X, graphRect.Top, tickPosition.X, graphRect.Bottom);
                    }
                    else if ((tickPosition.Y > graphRect.Top) && (tickPosition.Y < graphRect.Bottom))
                        graphics.DrawLine(p, graphRect.Left, tickPosition.Y, graphRect.Right, tickPosition.Y);
                }
        }

        /// <summary>
        /// Draws a zero line only when the scale crosses zero strictly (min below 0, max above 0),
        /// zero lines are enabled, and no major gridline already fell on zero.
        /// </summary>
        private void DrawGridlineAtZero(Graphics graphics, PointF startLine, LabelPosition labelPosition,
                                        IGraphObjectsEnabled whatToDraw, AxisDefinition axis)
        {
            if (axis.GetDoDrawGridlines(whatToDraw) && (this._axis.ZeroGridLine) && (!labelPosition.GridlineDrawnAtZero))
                if ((axis.Scaling.CalculatedScaling.Min < 0) && (this._axis.Scaling.CalculatedScaling.Max > 0))
                {
                    float tickLocation = axis.DisplayValueToDisplayPositionNoConvert(0);
                    this.DrawGridline(graphics,
                                      axis.Horizontal
                                          ? new PointF(tickLocation, startLine.Y)
                                          : new PointF(startLine.X, tickLocation),
                                      whatToDraw, axis);
                }
        }

        /// <summary>
        /// Background first, then the text in the color for foregroundColorIndex, then the optional
        /// symbol. The symbol is rotated on a copy, so the label's own bitmap is left unchanged.
        /// </summary>
        public void DrawAxisLabel(Graphics graphics, PointF position, PointF positionSymbol,
                                  RectangleF bounds, int angle,
                                  LabelPosition labelPosition,
                                  AxisLabelForDisplay label, RectangleF textBounds, int foregroundColorIndex = 0)
        {
            lock (this._key)
            {
                this.DrawAxisLabelBackground(graphics, textBounds);

                RichTextHandler.Draw(graphics,
                    position, label.Text,
                    angle, new ColorOverride(this._cachedColors.GetAxisLabelColor(foregroundColorIndex)), ColorOverride.None, bounds,
                    RichTextProcessingStates.None, labelPosition.AxisLabelFont);

                if (label.Symbol != null && label.Symbol.Bitmap != null)
                    using (var copy = new Bitmap(label.Symbol.Bitmap))
                    {
                        // A +90 degree label turns the symbol 270 degrees. Any other angle turns
                        // it 90 degrees.
                        copy.RotateFlip(angle == Angle90 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.Rotate90FlipNone);

                        graphics.DrawImage(copy, positionSymbol);
                    }
            }
        }

        /// <summary>
        /// The background strip always spans the whole axis length, with only its depth taken from
        /// rect. Transparent skips the fill.
        /// </summary>
        private void DrawAxisLabelBackground(Graphics graphics, RectangleF rect)
        {
            if (this._axis.BackgroundColor != System.Drawing.Color.Transparent)
            {
                using (Brush b = new SolidBrush(this._axis.BackgroundColor))
                {
                    RectangleF backgroundRect = this._axis.Horizontal
                      ? new RectangleF(Location.X, rect.Y, Location.Width, rect.Height)
                      : new RectangleF(rect.X, Location.Y, rect.Width, Location.Height);
                    graphics.FillRectangle(b, backgroundRect);
                }
            }
        }

        /// <summary>
        /// Horizontal labels are flat. A vertical label reads upward (+90) when it sits at
        /// left/bottom on an outer axis or at right/top on an inner axis, and downward (-90)
        /// otherwise.
        /// </summary>
        private int GetAxisLabelAngle()
        {
            if (this._axis.Horizontal)
                return 0;

            if (((this._axis.LabelLocation == TickLabelLocation.LeftOrBottom) &&
                 (this._axis.AxisPosition == AxisPosition.Outer)) ||
                ((this._axis.LabelLocation == TickLabelLocation.RightOrTop) &&
                 (this._axis.AxisPosition == AxisPosition.Inner)))
                return Angle90;
            return AngleMinus90;
        }

        /// <summary>
        /// Checks whether all tick labels fit side by side. Half of the first and last labels may
        /// overhang the ends, so those halves are subtracted. With a total of 420 and end labels of
        /// 20 and 30, 395 fits in a 400-wide location and nothing changes.
        /// </summary>
        private void PositionHorizontalTickLabels(Graphics graphics, RectangleF location,
                                                  double[] tickValues, LabelPosition labelPosition)
        {
            CheckParameter.ForNull(this._axis, "axis");
            CheckParameter.ForNull(this._axis.TickMarkPresentation, "axis.TickMarkPresentation");
            CheckParameter.ForNull(labelPosition, "labelPosition");

            if (this._axis.TickMarkPresentation.LabelAllTicks)
            {
                if (tickValues.Length != 0)
                {
                    var handler = new TickLabelHandler(this._axis);
                    var size = handler.GetTotalLabelSize(graphics, tickValues);
                    size.Width = size.Width - (handler.GetTickLabelSize(graphics, tickValues[0], true, 0).Width /
                                               2);
                    size.Width = size.Width - (handler.GetTickLabelSize(graphics, tickValues[tickValues.Length - 1],
                                                                          true, 0).Width / 2);

                    if (size.Width > location.Width)
                        this.DetermineAngleHorizontal(labelPosition);
                }
            }
        }

        /// <summary>
        /// Same fit test as above, but it measures the labels already made in labelPosition instead
        /// of measuring the tick values again.
        /// </summary>
        public void PositionHorizontalTickLabels(RectangleF location, LabelPosition labelPosition)
        {
            CheckParameter.ForNull(this._axis, "axis");
            CheckParameter.ForNull(this._axis.TickMarkPresentation, "axis.TickMarkPresentation");
            CheckParameter.ForNull(labelPosition, "labelPosition");

            if (this._axis.TickMarkPresentation.LabelAllTicks)
            {
                if (labelPosition.TickCount > 0)
                {
                    var handler = new TickLabelHandler(this._axis);
                    var size = handler.GetTotalLabelSize(labelPosition);
                    size.Width = size.Width - (handler.GetTickLabelSize(labelPosition.GetTickLabel(0), 0).Width / 2);
                    size.Width = size.Width -
                                 (handler.GetTickLabelSize(labelPosition.GetTickLabel(labelPosition.TickCount - 1), 0).Width /
                                  2);

                    if (size.Width > location.Width)
                        this.DetermineAngleHorizontal(labelPosition);
                }
            }
        }

        /// <summary>
        /// Resets alternation and angle, then applies the overlap style. Hide keeps flat labels and
        /// leaves it to DoLabelTickMark to drop the ones that collide. Angled and vertical labels
        /// tilt one way under a bottom line and the other way above a top line.
        /// </summary>
        private void DetermineAngleHorizontal(LabelPosition labelPosition)
        {
            CheckParameter.ForOutOfRange((int)this._axis.TickMarkPresentation.LabelOverlapStyle,
                0, 3, null);
            CheckParameter.ForNull(this._axis, "axis");
            CheckParameter.ForNull(this._axis.TickMarkPresentation, "axis.TickMarkPresentation");
            CheckParameter.ForNull(labelPosition, "labelPosition");

            labelPosition.AlternateLabelPositions = false;
            labelPosition.Angle = 0;
            switch (this._axis.TickMarkPresentation.LabelOverlapStyle)
            {
                case TickLabelOverlapStyle.Hide: //already at 0
                    break;

                case TickLabelOverlapStyle.AlternateAboveBelow:
                    labelPosition.AlternateLabelPositions = true;
                    break;

                case TickLabelOverlapStyle.Angle45:
                    if (this._axis.LinePosition == AxisLinePosition.BottomOrLeft)
                        labelPosition.Angle = 45;
                    else
                        labelPosition.Angle = -45;
                    break;

                case TickLabelOverlapStyle.Vertical:
                    if (this._axis.LinePosition == AxisLinePosition.BottomOrLeft)
                        labelPosition.Angle = +Angle90;
                    else
                        labelPosition.Angle = AngleMinus90;
                    break;
            }
        }

        /// <summary>
        /// Builds a temporary LabelPosition from the current tick values just to measure, and
        /// disposes it afterwards.
        /// </summary>
        private SizeF GetMaxTickLabelSize(Graphics graphics)
        {
            var tickValues = this.GetTickValues();
            var tickSize = this.GetTickSize();

            using (var labelPosition = new LabelPosition(this._axis, graphics, tickSize, tickValues))
            {
                return this.GetMaxTickLabelSize(graphics, labelPosition);
            }
        }

        public SizeF GetMaxTickLabelSize(Graphics graphics, LabelPosition labelPosition)
        {
            var handler = new TickLabelHandler(this._axis);
            // Uses _cachedColors, so CacheSettings or CacheColors must have run first.
            return handler.GetMaxTickLabelSize(graphics, labelPosition, this._cachedColors.TickLabelColor);
        }

        /// <summary>
        /// Tick length is 6 scaled by FontRatio and rounded, placed across the axis: a height for
        /// horizontal axes and a width for vertical ones. A FontRatio of 1.5 gives 9.
        /// </summary>
        public Size GetTickSize()
        {
            return this._axis.Horizontal ? new Size(0, (int)Math.Round(6f * FontRatio)) :
                       new Size((int)Math.Round(6f * FontRatio), 0);
        }

        /// <summary>
        /// No ticks without a calculated scale or on a normalized scale. Outer-only mode uses just
        /// the minimum and maximum including offset. Otherwise the scaling supplies the ticks, told
        /// whether log labels show exponential values.
        /// </summary>
        private double[] GetTickValues()
        {
            return (this._axis.Scaling.CalculatedScaling != null) && (!this._axis.NormalizedScale) ?
                       this._axis.TickMarkPresentation.LabelOuterTicksOnly ?
                           new[]
                           {
                               this._axis.Scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes),
                               this._axis.Scaling.CalculatedScaling.GetCachedMax(IncludeOffset.Yes)
                           } :
                           this._axis.Scaling.CalculatedScaling.GetTickValues((this._axis.TickMarkPresentation.LogLabelStyle == LogTickLabelStyle.DisplayExponentialValues))
                       :
                           new double[0];
        }

        public void MakeTickLabels(Graphics graphics, LabelPosition labelPosition)
        {
            CheckParameter.ForNull(labelPosition, "labelPosition");

            lock (this._key)
            {
                var handler = new TickLabelHandler(this._axis);
                handler.MakeTickLabels(graphics, labelPosition, this._cachedColors.TickLabelColor, true);
            }
        }

        /// <summary>
        /// Colors are rebuilt when missing or during a reduced-color pass, so a plain pass never
        /// reuses full colors. Label positions are cached per layout height.
        /// </summary>
        private void CacheSettings(Graphics graphics, IGraphObjectsEnabled whatToDraw,
                                   RectangleF bounds)
        {
            CheckParameter.ForNull(graphics, "graphics");

            lock (this._key)
            {
                if ((this._cachedColors == null) || (!whatToDraw.Enabled(DrawingPart.FullColor)))
                    this.CacheColors(graphics, whatToDraw);
                this.CacheLabelPositions(graphics, whatToDraw, bounds);
            }
        }

        /// <summary>
        /// Old colors are disposed before being replaced. Without a parent, the cache stays null. A
        /// reduced-color pass, or a parent that disables axis drawing, gets a default AxisColors.
        /// </summary>
        private void CacheColors(Graphics graphics, IGraphObjectsEnabled whatToDraw)
        {
            if (this._cachedColors != null)
            {
                this._cachedColors.Dispose();
                this._cachedColors = null;
            }

            if (this.Parent != null)
            {
                if (!whatToDraw.Enabled(DrawingPart.FullColor))
                {
                    this._cachedColors = new AxisColors();
                }
                else
                {
                    var colors = this.Parent.GetAxisDisplaySettings(this._axis, graphics,
                        this._axis.GetAxisLabelFont(), out bool isAxisDrawingDisabled);
                    if (isAxisDrawingDisabled)
                    {
                        this._cachedColors = new AxisColors();
                    }
                    else
                    {
                        this._cachedColors = colors;
                    }
                }
            }
        }

        private void CacheLabelPositions(Graphics graphics, IGraphObjectsEnabled whatToDraw,
                                         RectangleF bounds)
        {
            // Reuses the layout when the height is about the same as before. Width changes alone
            // do not trigger a rebuild.
            if ((this.CachedLabelPositions != null) &&
                (bounds.Height.EqualishTo(this.CachedPositionsHeight))) return;

            // When axis labels are off, the previous layout is kept as it is rather than cleared.
            if (!AxisDefinition.GetDoDrawAxisLabel(whatToDraw)) return;

            lock (this._key)
            {
                this.MaxLabelHeight = 0;

                this.CachedLabelPositions = new List<RectangleF>();
                this.CachedTextSizes = new List<SizeF>();
                this.CachedPositionsHeight = bounds.Height;
                this.CachedRowLabelCounts = new List<int>();
                using (var font = this._axis.GetAxisLabelFont())
                {
                    // Several labels are used only when there is no label override and more than
                    // one displayed variable. While printing, the saved screen column counts are
                    // reused if present.
                    if ((string.IsNullOrEmpty(this._axis.LabelOverride)) && (this._axis.DisplayedVariables.Count > 1))
                    {
                        if ((this.Parent != null) && (this.Parent.ParentControl != null) && (this.Parent.ParentControl.IsPrinting) &&
                            (this.CachedRowLabelCountsBeforePrint != null))
                            this.CacheMultipleLabelPositionsPrinting(graphics, whatToDraw, bounds, font);
                        else
                            this.CacheMultipleLabelPositions(graphics, whatToDraw, bounds,
                                                             font);
                    }
                    else
                    {
                        var label = this._axis.GetAxisLabel(0, this._cachedColors, font, whatToDraw);

                        var size = this.GetAxisLabelSize(graphics, label, out SizeF textSize);
                        if (this._axis.Horizontal)
                        {
                            // A single horizontal label takes a full-width strip at the bottom of
                            // the bounds, as tall as the label.
                            this.CachedLabelPositions.Add(new RectangleF(bounds.Left, bounds.Bottom - size.Height, bounds.Width,
                                                                   size.Height));
                            this.CachedTextSizes.Add(textSize);
                            this.MaxLabelHeight = size.Height;
                        }
                        else
                        {
                            // A single vertical label takes one column spanning the full bounds
                            // height.
                            this.AddCachedLabelPosition(0.0f, 0.0f, size.Width, bounds.Height,  textSize);
                            this.MaxLabelHeight = size.Height;
                        }

                        this.CachedRowLabelCounts.Add(1);
                    }
                }
            }
        }

        /// <summary>
        /// Packs labels into columns. Each label counts 20 times FontRatio taller than measured,
        /// and a new column starts when the next label would not fit. With bounds of 300 and padded
        /// heights of 120, two labels share column one (240) and the third starts column two, so
        /// the counts are 2 and 1.
        /// </summary>
        private void CacheMultipleLabelPositions(Graphics graphics,
                                                 IGraphObjectsEnabled whatToDraw, RectangleF bounds,
                                                 Font font)
        {
            float columnHeight = 0;
            float columnOffset = 0;
            var labelSizes = new List<SizeF>();
            var textSizes = new List<SizeF>();

            for (int variable = 0; variable < this._axis.DisplayedVariables.Count; variable++)
            {
                var label = this._axis.GetAxisLabel(variable, this._cachedColors, font, whatToDraw);

                var size = this.GetAxisLabelSize(graphics, label, out SizeF textSize);

                var sizeForCalculations = size + new SizeF(0, 20 * FontRatio);

                // A zero height means a new column. A label taller than the bounds is emitted at
                // once as a column of its own, and the next label starts another column.
                if (columnHeight.IsZeroish())
                {
                    columnHeight = sizeForCalculations.Height;
                    if (columnHeight > bounds.Height)
                    {
                        labelSizes.Add(sizeForCalculations);
                        textSizes.Add(textSize);
                        columnOffset += this.AddCachedLabelPositions(columnOffset, labelSizes, textSizes,
                                                                     bounds);
                        columnHeight = 0;
                        labelSizes = new List<SizeF>();
                        textSizes = new List<SizeF>();
                    }  
                    else
                    {
                        labelSizes.Add(sizeForCalculations);
                        textSizes.Add(textSize);
                    }
                    this.CachedRowLabelCounts.Add(1);
                }
                else
                {
                    bool allFit = CheckAllLabelsFit(bounds, labelSizes, sizeForCalculations);
                    if (!allFit)
                    {
                        this.MaxLabelHeight = Math.Max(this.MaxLabelHeight, columnHeight);
                        columnHeight = sizeForCalculations.Height;
                        columnOffset += this.AddCachedLabelPositions(columnOffset, labelSizes, textSizes, bounds);
                        labelSizes = new List<SizeF> { sizeForCalculations };
                        textSizes = new List<SizeF> { textSize };
                        this.CachedRowLabelCounts.Add(1);
                    }
                    else
                    {
                        columnHeight += sizeForCalculations.Height;
                        labelSizes.Add(sizeForCalculations);
                        textSizes.Add(textSize);
                        this.CachedRowLabelCounts[this.CachedRowLabelCounts.Count - 1] += 1;
                    }
                }
            }

            // Emits the last open column. The width it returns is not needed since no further
            // column follows.
            if ((!columnHeight.IsZeroish()) && (labelSizes.Count > 0))
            {
                this.MaxLabelHeight = Math.Max(this.MaxLabelHeight, columnHeight);
                this.AddCachedLabelPositions(columnOffset, labelSizes, textSizes, bounds);
            }
        }

        /// <summary>
        /// Cuts columns where the saved per-column counts say instead of testing heights, so the
        /// printed labels group the same way as on screen.
        /// </summary>
        private void CacheMultipleLabelPositionsPrinting(Graphics graphics,
                                                 IGraphObjectsEnabled whatToDraw, RectangleF bounds,
                                                 Font font)
        {
            float columnHeight = 0;
            float columnOffset = 0;
            var labelSizes = new List<SizeF>();
            var textSizes = new List<SizeF>();

            int currentColumn = 0;
            int labelInColumn = 0;
            for (int variable = 0; variable < this._axis.DisplayedVariables.Count; variable++)
            {
                var label = this._axis.GetAxisLabel(variable, this._cachedColors, font, whatToDraw);

                var size = this.GetAxisLabelSize(graphics, label, out SizeF textSize);

                var sizeForCalculations = size + new SizeF(0, 20 * FontRatio);

                if (labelInColumn < this.CachedRowLabelCountsBeforePrint[currentColumn])
                {
                    columnHeight += sizeForCalculations.Height;
                    labelSizes.Add(sizeForCalculations);
                    textSizes.Add(textSize);
                }
                else
                {
                    this.MaxLabelHeight = Math.Max(this.MaxLabelHeight, columnHeight);
                    columnOffset += this.AddCachedLabelPositions(columnOffset, labelSizes, textSizes, bounds);
                    labelSizes = new List<SizeF> { sizeForCalculations };
                    textSizes = new List<SizeF> { textSize };
                    labelInColumn = 0;
                    currentColumn++;
                    columnHeight = sizeForCalculations.Height;
                }

                labelInColumn++;
            }
            if (labelSizes.Count > 0)
            {
                this.MaxLabelHeight = Math.Max(this.MaxLabelHeight, columnHeight);
                this.AddCachedLabelPositions(columnOffset, labelSizes, textSizes, bounds);
            }
        }

        /// <summary>
        /// Strict comparison: a column whose height would exactly equal the bounds is treated as
        /// not fitting.
        /// </summary>
        private static bool CheckAllLabelsFit(RectangleF bounds,
                                              List<SizeF> labelSizes, SizeF singleLabelSize)
        {
            var requiredColumnHeight = singleLabelSize.Height + labelSizes.Sum(size => size.Height);
            return requiredColumnHeight < bounds.Height;
        }

        /// <summary>
        /// Splits the full bounds height evenly among the column's labels, so two labels in 300 get
        /// 150 each at Y 0 and 150. Returns the widest label plus twice the padding as the X
        /// advance to the next column.
        /// </summary>
        private float AddCachedLabelPositions(float xPosition,
                                              List<SizeF> labelSizes, List<SizeF> textSizes, RectangleF bounds)
        {
            if (labelSizes.Count > 0)
            {
                float maxWidth = 0;
                float yPosition = 0;
                float labelHeight = bounds.Height / labelSizes.Count;
                for (int index = 0; index < labelSizes.Count; index++)
                {
                    this.AddCachedLabelPosition(xPosition, yPosition, labelSizes[index].Width,
                                                labelHeight, textSizes[index]);
                    yPosition += labelHeight;
                    maxWidth = Math.Max(maxWidth, labelSizes[index].Width);
                }

                return maxWidth + (LabelExtraSpace * FontRatio * 2);
            }

            return 0;
        }

        /// <summary>
        /// Offsets each label past the tick length. For labels not rotated up, X also includes the
        /// label width, because GetLabelLocation measures it back from the right edge.
        /// </summary>
        private void AddCachedLabelPosition(float xPosition, float yPosition, float axisLabelWidth,
                                            float height, SizeF textSize)
        {
            RectangleF region;
            var tickSize = (SizeF)this.GetTickSize();
            if (this.DoRotateLabelUp)
                region = new RectangleF(xPosition + tickSize.Width, yPosition,
                                        axisLabelWidth + LabelExtraSpace * FontRatio * 2, height);
            else
                region = new RectangleF(xPosition + tickSize.Width + axisLabelWidth, yPosition,
                                        axisLabelWidth + LabelExtraSpace * FontRatio * 2, height);

            this.CachedLabelPositions.Add(region);
            this.CachedTextSizes.Add(textSize);
        }

        /// <summary>
        /// Measures the text at the axis-label angle and rounds it up, adds twice the padding to
        /// both dimensions, and returns that as textSize. The returned size also includes the
        /// symbol. Text of 50.2 by 13.4 at FontRatio 1 gives 55 by 18, and a 16 by 16 symbol makes
        /// 71 by 18.
        /// </summary>
        public SizeF GetAxisLabelSize(Graphics graphics, AxisLabelForDisplay axisLabel, out SizeF textSize)
        {
            var textRectangle = SizeF.Empty;
            var symbolSize = SizeF.Empty;

            if (axisLabel.Text.Length > 0)
                using (var font =  this._axis.GetAxisLabelFont())
                {
                    var textSizes = RichTextHandler.Measure(graphics, axisLabel.Text,
                        this.GetAxisLabelAngle(), Rectangle.Empty, RichTextProcessingStates.None, font);
                    textRectangle = new SizeF((float)Math.Ceiling(textSizes.RotatedSize.Width),
                        (float)Math.Ceiling(textSizes.RotatedSize.Height));
                }

            if (axisLabel.Symbol != null && axisLabel.Symbol.Bitmap != null)
            {
                symbolSize = axisLabel.Symbol.Bitmap.Size;
            }

            textRectangle += new SizeF(LabelExtraSpace * FontRatio * 2, LabelExtraSpace * FontRatio * 2);

            textSize = textRectangle;

            if (!symbolSize.IsEmpty)
            {
                float width = textRectangle.Width + symbolSize.Width;
                float height = Math.Max(textRectangle.Height, symbolSize.Height);

                textRectangle = new SizeF(width, height);
            }

            return textRectangle;
        }

        #region AxisMethods

        private void DrawAxisLine(Graphics graphics, Color color, PointF startLine,
                                  PointF endLine)
        {
            // The line is drawn only when the axis requires it and either the line is tied to a
            // value or the axis is an outer vertical axis with index above 1.
            if ((this._axis.LineRequired) && ((this._axis.AxisDisplayLineAtValue) || (this._axis.Vertical && this._axis.Index > 1 && this._axis.AxisPosition == AxisPosition.Outer)))
            {
                using (var p = new Pen(color))
                {
                    if (this._axis.DrawArrow)
                    {
                        p.EndCap = LineCap.Custom;
                        p.CustomEndCap = new AdjustableArrowCap(3, 3, false);
                    }

                    p.Width = this._axis.LineWidth;
                    p.DashStyle =  GraphLineStyleConverter.ToDashStyle(this._axis.LineStyle);
                    graphics.DrawLine(p, startLine, endLine);
                }
            }
        }

        /// <summary>
        /// Starts from the location grown by 1, adds any inside or through tick that sticks out on
        /// the line's side and the overhang of end tick labels, adds 1 more, then merges with the
        /// previous bounds so the area vacated by a move is repainted too.
        /// </summary>
        private void CalculateRedrawBounds()
        {
            var oldBounds = base.RedrawBounds;

            float left = this.Location.Left;
            float right = this.Location.Right + 1;
            float top = this.Location.Top;
            float bottom = this.Location.Bottom + 1;
            if (this.Parent.ParentControl != null)
                using (var graphics = this.Parent.ParentControl.CreateGraphics())
                {
                    if (this._axis.GetDoDrawTickMarks(this.Parent.WhatToDraw)
                        && ((this._axis.TickMarkPresentation.Style == TickMarkStyle.Through)
                        || (this._axis.TickMarkPresentation.Style == TickMarkStyle.Inside)))
                    {
                        var tickSize = this.GetTickSize();
                        // A tick at the origin gives the tick's reach relative to the line
                        // directly. Only a negative offset toward the top or left, or a positive
                        // one toward the bottom or right, widens the bounds.
                        var tickStartEnd = new TickStartEnd(this._axis.TickMarkPresentation.Style, this._axis,
                                                            new PointF(0, 0), tickSize);

                        if (this._axis.Horizontal)
                        {
                            if (this._axis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                if (tickStartEnd.Start.Y < 0)
                                    top += tickStartEnd.Start.Y;
                                else
                                if (tickStartEnd.End.Y < 0)
                                    top += tickStartEnd.End.Y;
                            }
                            else
                            {
                                if (tickStartEnd.End.Y > 0)
                                    bottom += tickStartEnd.End.Y;
                                else
                                if (tickStartEnd.Start.Y > 0)
                                    bottom += tickStartEnd.Start.Y;
                            }
                        }
                        else
                        {
                            if (this._axis.LinePosition == AxisLinePosition.TopOrRight)
                            {
                                if (tickStartEnd.End.X > 0)
                                    right += tickStartEnd.End.X;
                                else
                                if (tickStartEnd.Start.X > 0)
                                    right += tickStartEnd.Start.X;
                            }
                            else
                            {
                                if (tickStartEnd.End.X < 0)
                                    left += tickStartEnd.End.X;
                                else
                                if (tickStartEnd.Start.X < 0)
                                    left += tickStartEnd.Start.X;
                            }
                        }
                    }

                    if (this._axis.GetDoDrawTickLabels(this.Parent.WhatToDraw))
                    {
                        if (this._axis.Horizontal)
                        {
                            var overlap = this.GetLabelOverlapsX(graphics);
                            left -= overlap[0];
                            right += overlap[1];
                        }
                        else
                        {
                            var overlap = this.GetLabelOverlapsY(graphics);
                            top -= overlap[0];
                            bottom += overlap[1];
                        }
                    }
                }

            bottom += 1;
            right += 1;
            if (oldBounds.Top < top)
                top = oldBounds.Top;
            if (oldBounds.Bottom > bottom)
                bottom = oldBounds.Bottom;
            if (oldBounds.Left < left)
                left = oldBounds.Left;
            if (oldBounds.Right > right)
                right = oldBounds.Right;

            this._redrawBounds = new RectangleF(left, top, right - left, bottom - top);
        }

        #endregion

        #region GraphDisplayObject Overrides

        public override HitTestResult TestMouseOver(Point point, MainGraph mainGraph,
                                                    SizingAction lastSizingAction)
        {
            CheckParameter.ForNull(mainGraph, null);

            // Label detection runs only when the base hit test already found this object. It then
            // picks the cached label rectangle under the point, defaulting to 0.
            var baseResult = base.TestMouseOver(point, mainGraph, lastSizingAction);

            if (baseResult.DisplayObject != null)
            {
                if (this.IsPointInAxisLabel(point))
                {
                    int labelSelected = 0;
                    if (this.CachedLabelPositions.Count > 0)
                        for (int i = 0; i < this.CachedLabelPositions.Count; i++)
                        {
                            var labelOffset = this.CachedLabelPositions[i];
                            var labelBounds = this.GetLabelLocation(this.Location, labelOffset);
                            if ((!labelBounds.IsEmpty) && (labelBounds.Contains(point)))
                            {
                                labelSelected = i;
                                break;
                            }
                        }

                    baseResult = new HitTestResult(this, SizingAction.None,
                                                   new AxisLabelSelected(this._axis, labelSelected));
                }
            }

            return baseResult;
        }

        /// <summary>
        /// Returns true and invalidates the axis (grown by the handle size) only when the label
        /// selection changes: a label picked for the first time, a different label, or a label
        /// deselected.
        /// </summary>
        public override bool OnMouseDown(MouseEventArgs e, MainGraphDisplay mainGraphDisplay,
                                         HitTestResult hitTestResult)
        {
            CheckParameter.ForNull(e, null);
            CheckParameter.ForNull(mainGraphDisplay, null);
            CheckParameter.ForNull(mainGraphDisplay.MainGraph, null);

            var mouseDownSelection = hitTestResult.SubSelection as AxisLabelSelected;
            if (
                (this.IsLabelSelected &&
                 ((mouseDownSelection == null) || (mouseDownSelection.LabelIndex != this.LabelSelected.LabelIndex)))
                ||
                ((!this.IsLabelSelected) && (mouseDownSelection != null)))
            {
                this.LabelSelected = mouseDownSelection;
                var bounds = this.Location;
                var handleSize = this.GetHandleSize();
                bounds.Inflate(handleSize);

                mainGraphDisplay.MainGraph.Invalidate(bounds, ForceUpdate.No);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Double-click is split into two steps: this method only decides the action (the scaling
        /// form outside the label, the variables form on the label), and ActionMouseDoubleClick
        /// carries it out.
        /// </summary>
        public override void OnMouseDoubleClick(MouseEventArgs e, MainGraphDisplay mainGraphDisplay,
                                                out object actionRequired)
        {
            actionRequired = null;

            if (this.Parent != null)
                if (!this.IsPointInAxisLabel(e.Location))
                    actionRequired = new MouseDoubleClickAction { ShowScaling = true };
                else
                    actionRequired = new MouseDoubleClickAction { ShowVariablesEditForm = true };
        }

        public override void ActionMouseDoubleClick(object actionRequired)
        {
            var action = actionRequired as MouseDoubleClickAction;
            if (this.Parent != null && action != null)
            {
                if (action.ShowScaling)
                {
                    this.Parent.ShowScalingForm();
                }
                else if (action.ShowVariablesEditForm)
                {
                    this.Parent.VariablesSetup();
                }
            }
        }

        /// <summary>
        /// Always false before the first draw records label bounds, or when the axis has no parent.
        /// </summary>
        private bool IsPointInAxisLabel(Point point)
        {
            return !this._axisLabelBounds.IsEmpty && this.Parent != null ?
                       this._axisLabelBounds.Contains(point) : false;
        }
        #endregion

        private class MouseDoubleClickAction
        {
            public bool ShowScaling { get; set; }

            public bool ShowVariablesEditForm { get; set; }
        }

        /// <summary>
        /// Fills the color cache on demand using a default GraphObjectsEnabled and a graphics
        /// object from the parent control. Returns Transparent when there is still no cache or the
        /// index is beyond the cached label colors.
        /// </summary>
        public Color GetAxisLabelColor(int labelIndex)
        {
            if (this._cachedColors == null)
            {
                if (this.Parent.ParentControl != null)
                {
                    using (var graphics = this.Parent.ParentControl.CreateGraphics())
                    {
                        this.CacheColors(graphics, new GraphObjectsEnabled());
                    }
                }
            }
            if (this._cachedColors != null && labelIndex < this._cachedColors.AxisLabelCount)
            {
                return this._cachedColors.GetAxisLabelColor(labelIndex);
            }

            return Color.Transparent;
        }

        /// <summary>
        /// Releases the dual display and cached colors, then the base resources.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (this.DualDisplay != null)
                this.DualDisplay.Dispose();
            if (this._cachedColors != null)
                this._cachedColors.Dispose();

            base.Dispose(isDisposing);
        }
    }
}
