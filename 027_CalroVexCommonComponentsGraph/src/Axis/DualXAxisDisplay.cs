/*
 * Draws a secondary horizontal axis whose tick labels are values of a second variable, placed at
 * the primary-axis positions where that variable takes those values in the plotted curve data.
 * Draw builds a temporary AxisDefinition on the side opposite the main axis labels, asks
 * GetAlternativeTickValues for label pairs, and hands the ticks and the axis name to the owning
 * AxisDisplay for rendering. Candidate values are spaced at half the dual axis tick interval.
 * Consecutive curve points are walked and each candidate's primary position is interpolated, then
 * the point-range ends and the extreme values found are added. Spacing limits from
 * GetMaxTickLabelWidth are shared through properties, and the finished list is cached per scale
 * range and axis width.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    internal class DualXAxisDisplay : IDisposable
    {
        #region Construction and Destruction

        /// <summary>
        /// Keeps the owning display and the main axis, and resolves the two variables once:
        /// override slot 0 supplies the primary (positioning) variable and slot 1 the alternative
        /// (labelled) variable.
        /// </summary>
        public DualXAxisDisplay(AxisDisplay axisDisplay, AxisDefinition axis)
        {
            MainAxisDisplay = axisDisplay;

            Axis = axis;

            PrimaryVariable = Axis.GetDisplayedVariableWithOverride(0);
            AlternativeVariable = Axis.GetDisplayedVariableWithOverride(1);
        }

        #endregion

        #region Private Classes

        /// <summary>
        /// One tick label: PrimaryValue is where the tick sits on the main axis, in display units,
        /// and AlternativeValue is the number shown in the label.
        /// </summary>
        private class LabelValuePair
        {
            public LabelValuePair(double primaryValue, double alternativeValue)
            {
                PrimaryValue = primaryValue;
                AlternativeValue = alternativeValue;
            }

            public double PrimaryValue { get; private set; }
            public double AlternativeValue { get; private set; }

            public override String ToString()
            {
                return "Alternative=" + AlternativeValue.ToString() + ", Primary=" + PrimaryValue.ToString();
            }
        }

        /// <summary>
        /// Orders pairs by AlternativeValue only. A null on either side, or equal values, compares
        /// as 0, and because List.Sort is not stable, pairs with equal alternative values can end
        /// up in any order relative to each other.
        /// </summary>
        private class LabelValuePairComparer : IComparer<LabelValuePair>
        {
            public int Compare(LabelValuePair pair1, LabelValuePair pair2)
            {
                if (pair1 != null && pair2 != null)
                {
                    if (pair1.AlternativeValue < pair2.AlternativeValue)
                        return -1;
                    else if (pair1.AlternativeValue > pair2.AlternativeValue)
                        return 1;
                }

                return 0;
            }
        }

        #endregion

        #region Member Variables

        /// <summary>
        /// Caps both the number of candidate values generated and the number of labels accepted by
        /// AddLabel.
        /// </summary>
        private const int MaxAlternativeTickLabels = 30;
        #endregion

        #region Properties

        private AxisDisplay MainAxisDisplay { get; set; }
        private AxisDefinition Axis { get; set; }
        private IVariableDisplay PrimaryVariable { get; set; }
        private IVariableDisplay AlternativeVariable { get; set; }
        /// <summary>
        /// Smallest and largest alternative values met while scanning curve points, with the
        /// primary positions where they occur. AddLabelsAtValues resets them to NaN before each
        /// scan.
        /// </summary>
        private Double MinAlternativeValue { get; set; }
        private Double MaxAlternativeValue { get; set; }
        private Double PrimaryValueAtMin { get; set; }
        private Double PrimaryValueAtMax { get; set; }
        /// <summary>
        /// Primary-axis limits for a label's centre and the minimum primary distance between two
        /// labels. They are set by GetMaxTickLabelWidth and must be ready before any AddLabel call.
        /// </summary>
        private double LabelPrimaryXMin { get; set; }
        private double LabelPrimaryXMax { get; set; }
        private double MaxTickLabelWidth { get; set; }
        /// <summary>
        /// Cache key and result for GetAlternativeTickValues. A width of 0 means nothing has been
        /// cached yet.
        /// </summary>
        private CalroVex.CommonComponents.General.DoubleRange CachedScaleRange { get; set; }
        private float CachedAxisWidth { get; set; }
        private List<LabelValuePair> CachedTickLabels { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// The dual axis is rebuilt on every call and disposed at the end. Only the tick list
        /// persists between calls, through the cache.
        /// </summary>
        public void Draw(Graphics graphics, RectangleF location, PointF startLine, PointF endLine, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            // Works on a copy of the drawing flags so that turning gridlines off for the dual axis
            // leaves the caller's settings untouched.
            GraphObjectsEnabled drawSettings = new GraphObjectsEnabled(whatToDraw);
            drawSettings.Set(DrawingPart.Gridlines, false);
            // Same size as the given rectangle, moved up by its own height, so its top edge sits
            // at location.Top - location.Height.
            RectangleF normalLocation = new RectangleF(location.Left, location.Top - location.Height, location.Width, location.Height);

            using (AxisDefinition dualAxis = new AxisDefinition(Axis.Orientation, Axis.Index))
            {
                dualAxis.TickMarkStyle = TickMarkStyle.Inside;
                dualAxis.AxesCommonSettings = Axis.AxesCommonSettings;
                dualAxis.IgnoreVariablesChanged = true;
                // The dual axis shows only the alternative variable, so its own scaling and tick
                // label text come from that variable's values.
                IVariableDisplay variable = Axis.GetDisplayedVariableWithOverride(1);
                dualAxis.DisplayedVariables.Add(variable, ChangeSource.External);

                dualAxis.AlternativeScalingPointRange = Axis.AlternativeScalingPointRange;
                dualAxis.Preferences = Axis.Preferences;

                // Puts the dual axis on the side opposite the main axis labels: top when the main
                // labels are at the bottom, bottom otherwise.
                if (Axis.LabelLocation == TickLabelLocation.LeftOrBottom)
                {
                    dualAxis.SetTopXAxis();
                }
                else
                {
                    dualAxis.SetBottomXAxis();
                }

                dualAxis.CopyAlternativeScaling(Axis);
                dualAxis.Parent = Axis.Parent;

                // The LabelPosition from the tick pass also carries the label font and placement
                // used for the axis name, so the name is drawn inside the same using block.
                using (LabelPosition labelPosition = DrawDualXTickMarks(graphics, dualAxis, normalLocation, startLine, drawSettings, mainGraph))
                {
                    DrawDualXAxisLabel(graphics, normalLocation, labelPosition, drawSettings, mainGraph);
                }
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Centres the alternative axis name inside the bounds from LabelPosition and draws it with
        /// a halo margin. It returns early when axis labels are switched off or the name text is
        /// empty.
        /// </summary>
        private void DrawDualXAxisLabel(Graphics graphics, RectangleF location, LabelPosition labelPosition, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (AxisDefinition.GetDoDrawAxisLabel(whatToDraw) == false)
                return;

            AxisLabelForDisplay axisName = Axis.GetAlternativeAxisLabel(MainAxisDisplay.CachedColors, labelPosition.AxisLabelFont, whatToDraw);

            if (axisName.Text.Length <= 0)
                return;

            SizeF labelSizeAtHorizontal;

            RectangleF axisNameBounds = labelPosition.GetAxisLabelBounds(location, Axis.Parent, MainAxisDisplay.GetAxisLabelSize(graphics, axisName, out labelSizeAtHorizontal));
            SizeF displayedLabelSize = CalroVex.CommonComponents.General.RichText.RichTextHandler.Measure(graphics, axisName.Text, 0, axisNameBounds, CalroVex.CommonComponents.General.RichText.RichTextProcessingStates.None, labelPosition.AxisLabelFont).RotatedSize;
            // Centres the measured, rotated text size horizontally in the label bounds. Example:
            // bounds X 100 and width 200 with text width 60 gives newLeft = 100 + 100 - 30 = 170.
            float newLeft = (float)(axisNameBounds.X + axisNameBounds.Width / 2.0 - displayedLabelSize.Width / 2.0);

            // The halo margin scales with the control's font ratio. With a ratio of 1.5 it is 3
            // pixels on every side.
            float haloSeparation = 2.0f * mainGraph.ParentControl.FontRatio;
            // newTop is the vertically centred top raised by the halo, so locationForLabel (newTop
            // + halo) lands back on the centred top. labelBounds grows the text box by the halo on
            // all four sides.
            float newTop = axisNameBounds.Top + (axisNameBounds.Height - displayedLabelSize.Height) / 2.0f - haloSeparation;
            PointF locationForLabel = new PointF(newLeft - haloSeparation, newTop + haloSeparation);
            RectangleF labelBounds = new RectangleF(newLeft - haloSeparation, newTop, displayedLabelSize.Width + haloSeparation * 2.0f, displayedLabelSize.Height + haloSeparation * 2.0f);

            MainAxisDisplay.DrawAxisLabel(graphics, locationForLabel, locationForLabel, axisNameBounds, 0, labelPosition, axisName, labelBounds, 0);
        }

        /// <summary>
        /// Returns a LabelPosition that the caller must dispose. When nothing tick-related is
        /// enabled, or the dual axis scale has not been calculated, it returns one with no tick
        /// values and draws nothing.
        /// </summary>
        private LabelPosition DrawDualXTickMarks(Graphics graphics, AxisDefinition dualAxis, RectangleF location, PointF startLine, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            LabelPosition labelPosition;
            // Three conditions must all hold: the scale exists, at least one tick feature is
            // enabled on the main axis, and the main axis is allowed to draw tick labels, tick
            // marks or gridlines.
            bool drawTicksAndNumbers =
                dualAxis.Scaling.ScaleCalculated &&
                (Axis.GetDoDrawTickMarks(whatToDraw) ||
                Axis.GetDoDrawTickLabels(whatToDraw) ||
                Axis.TickMarkPresentation.LabelStyle != TickLabelStyle.None) &&
                (Axis.ShouldDraw(whatToDraw, DrawingPart.TickLabels) ||
                Axis.ShouldDraw(whatToDraw, DrawingPart.TickMarks) ||
                Axis.ShouldDraw(whatToDraw, DrawingPart.Gridlines));

            if (drawTicksAndNumbers)
            {
                // The alternative values become the tick values of the dual axis, so the label
                // text shows the alternative variable while positions come later from the paired
                // primary values.
                List<LabelValuePair> tickLabels = GetAlternativeTickValues(graphics, dualAxis, location.Width);
                List<Double> desiredTickValues = new List<Double>();

                for (int index = 0; index < tickLabels.Count; index++)
                {
                    desiredTickValues.Add(tickLabels[index].AlternativeValue);
                }

                labelPosition = new LabelPosition(dualAxis, graphics, MainAxisDisplay.GetTickSize(), desiredTickValues.ToArray());

                // Label text is built only when tick labels are enabled on the dual axis itself.
                // It is built before positioning, which works on the same LabelPosition.
                if (dualAxis.GetDoDrawTickLabels(whatToDraw))
                {
                    TickLabelHandler tickLabelHandler = new TickLabelHandler(dualAxis);
                    tickLabelHandler.MakeTickLabels(graphics, labelPosition, MainAxisDisplay.CachedColors.TickLabelColor, false);
                }

                if (tickLabels.Count > 0)
                {
                    if (Axis.TickMarkPresentation.LabelAllTicks &&
                        Axis.ShouldDraw(whatToDraw, DrawingPart.TickLabels))
                    {
                        MainAxisDisplay.PositionHorizontalTickLabels(location, labelPosition);
                    }

                    // Tick marks are drawn only for a linear main axis. On a log scale, labels may
                    // still be positioned but no ticks are drawn.
                    if (Axis.TickMarkPresentation.Style != TickMarkStyle.None)
                    {
                        if (!Axis.LogScale)
                        {
                            DrawDualXTickMarksLinear(graphics, dualAxis, startLine, labelPosition, tickLabels, whatToDraw, mainGraph);
                        }
                    }
                }
            }
            else
            {
                labelPosition = new LabelPosition(dualAxis, graphics, MainAxisDisplay.GetTickSize(), null);
            }

            return labelPosition;
        }

        /// <summary>
        /// Draws the tick with the highest index first, then every other tick from index 0 upward.
        /// Each tick is placed by mapping its PrimaryValue through the main axis, because the dual
        /// axis scale does not match the primary positions.
        /// </summary>
        private void DrawDualXTickMarksLinear(Graphics graphics, AxisDefinition dualAxis, PointF startLine, LabelPosition labelPosition, List<LabelValuePair> tickLabels, IGraphObjectsEnabled whatToDraw, MainGraph mainGraph)
        {
            if (labelPosition.TickCount < 1)
                return;

            bool lastLabelOnSameLine = false;

            // last tick - 1
            PointF location = new PointF(Axis.DisplayValueToDisplayPositionNoConvert(tickLabels[0].PrimaryValue), startLine.Y);
            // Positions index into tickLabels with the LabelPosition tick count, so the two lists
            // are expected to have the same length and order.
            PointF lastLocation = new PointF(Axis.DisplayValueToDisplayPositionNoConvert(tickLabels[labelPosition.TickCount - 1].PrimaryValue), startLine.Y);

            // The tolerance is far below a pixel, so this is true only when the first tick falls
            // exactly on the axis start point. That flag is then passed with the last tick and
            // with tick 0.
            if (Math.Abs(location.X - startLine.X) < 1e-20)
            {
                lastLabelOnSameLine = true;
            }

            MainAxisDisplay.DrawTickLinear(graphics,
                                           lastLocation,
                                           labelPosition.GetTickValue(labelPosition.TickCount - 1),
                                           labelPosition.TickCount - 1,
                                           Axis.TickMarkPresentation.NoTickLabeling == false,
                                           labelPosition,
                                           lastLabelOnSameLine,
                                           whatToDraw,
                                           mainGraph,
                                           dualAxis);

            // Do the rest of ticks.
            for (int labelIndex = 0; labelIndex < labelPosition.TickCount - 1; labelIndex++)
            {
                // Tick 0 is labelled whenever labelling is on. Later ticks are labelled only when
                // LabelAllTicks is set, and the last tick above follows only the NoTickLabeling
                // setting.
                Boolean drawTickLabel = Axis.TickMarkPresentation.NoTickLabeling == false;

                if (labelIndex > 0 && drawTickLabel)
                {
                    drawTickLabel = Axis.TickMarkPresentation.LabelAllTicks;
                }

                PointF newLocation = new PointF(Axis.DisplayValueToDisplayPositionNoConvert(tickLabels[labelIndex].PrimaryValue), startLine.Y);

                MainAxisDisplay.DrawTickLinear(graphics,
                                               newLocation,
                                               labelPosition.GetTickValue(labelIndex),
                                               labelIndex,
                                               drawTickLabel,
                                               labelPosition,
                                               (labelIndex == 0 && lastLabelOnSameLine),
                                               whatToDraw,
                                               mainGraph,
                                               dualAxis);
            }
        }

        /// <summary>
        /// The cached list is reused only while the dual axis scale range and the axis width
        /// (compared approximately) are unchanged. Otherwise the list is regenerated and both keys
        /// are stored.
        /// </summary>
        private List<LabelValuePair> GetAlternativeTickValues(Graphics graphics, AxisDefinition dualAxis, float axisWidth)
        {
            if (CachedAxisWidth > 0)
            {
                if (CachedScaleRange == dualAxis.Scaling.CalculatedScaling.ScaleRange &&
                    axisWidth.EqualishTo(CachedAxisWidth) == true)
                {
                    return CachedTickLabels;
                }
            }

            CachedAxisWidth = axisWidth;
            CachedScaleRange = dualAxis.Scaling.CalculatedScaling.ScaleRange;
            CachedTickLabels = GenerateAlternativeTickValues(graphics, dualAxis);

            return CachedTickLabels;
        }

        /// <summary>
        /// Builds the label pairs in a fixed order: interpolated candidates first, then the first
        /// and last points of the alternative point range, then the minimum and maximum alternative
        /// values. Because AddLabel rejects crowded positions, earlier sources take priority over
        /// later ones.
        /// </summary>
        private List<LabelValuePair> GenerateAlternativeTickValues(Graphics graphics, AxisDefinition dualAxis)
        {
            List<Double> desiredTickValues = new List<Double>();
            // Candidates start half a tick interval above Min and stop a tenth of an interval
            // below Max. Example: Min 0, Max 10, interval 2 gives a step of 1 and the values 1 to
            // 9 (10 is not below 9.8), with an offset of 0 - 2 = -2.
            Double desiredTickInterval = dualAxis.Scaling.CalculatedScaling.TickInterval / 2.0;
            Double alternativeTickOffset = dualAxis.Scaling.CalculatedScaling.Min - dualAxis.Scaling.CalculatedScaling.TickInterval;
            Double value = dualAxis.Scaling.CalculatedScaling.Min + desiredTickInterval;

            while (desiredTickValues.Count < MaxAlternativeTickLabels && value < dualAxis.Scaling.CalculatedScaling.Max - dualAxis.Scaling.CalculatedScaling.TickInterval / 10.0)
            {
                desiredTickValues.Add(value);
                value += desiredTickInterval;
            }

            // Must run before any AddLabel call because it sets the width and primary limits that
            // AddLabel checks.
            GetMaxTickLabelWidth(graphics, dualAxis, desiredTickValues);
            List<LabelValuePair> tickLabels = new List<LabelValuePair>();

            if (desiredTickValues.Count > 0)
            {
                AddLabelsAtValues(dualAxis, desiredTickValues, tickLabels);
            }

            if (tickLabels.Count == 0)
            {
                AddEqualSpaceLabels(dualAxis, tickLabels);
            }

            // Endpoint and extreme values are rounded against the offset (Min minus one tick
            // interval) before they are added, so they read as short numbers.
            AddLabel(dualAxis.AlternativeScalingPointRange.FirstMatrix, dualAxis.AlternativeScalingPointRange.FirstPointIndex, alternativeTickOffset, tickLabels);
            AddLabel(dualAxis.AlternativeScalingPointRange.LastMatrix, dualAxis.AlternativeScalingPointRange.LastPointIndex, alternativeTickOffset, tickLabels);

            // MinAlternativeValue is still NaN when the scan found no usable point, so the extreme
            // labels are skipped.
            if (!Double.IsNaN(MinAlternativeValue))
            {
                AddLabel(PrimaryValueAtMin, RoundLabel(MinAlternativeValue, alternativeTickOffset), tickLabels);
                AddLabel(PrimaryValueAtMax, RoundLabel(MaxAlternativeValue, alternativeTickOffset), tickLabels);
            }

            tickLabels.Sort(new LabelValuePairComparer());

            // Remove duplicates from list since previous tickLabels generation could be duplicates 
            // because tick interval had to be adjusted to display points with readable tick spacing.
            // List is sorted in AlternativeValue order
            for (int pairCount = 0; pairCount < tickLabels.Count - 2; )
            {
                // A run of three or more equal alternative values is cut down to two, keeping the
                // first and last of the run. Example: 5, 5, 5, 7 becomes 5, 5, 7; the index
                // advances only when nothing is removed, so longer runs shrink one at a time.
                if (tickLabels[pairCount].AlternativeValue.EqualishTo(tickLabels[pairCount + 1].AlternativeValue) &&
                    tickLabels[pairCount].AlternativeValue.EqualishTo(tickLabels[pairCount + 2].AlternativeValue))
                {
                    tickLabels.RemoveAt(pairCount + 1);
                }
                else
                {
                    ++pairCount;
                }
            }

            return tickLabels;
        }

        /// <summary>
        /// Measures the widest label the candidate values would produce, in pixels, and converts
        /// that width to a primary-axis distance. Converting pixel 0 and pixel width and taking the
        /// absolute difference makes it work regardless of axis direction.
        /// </summary>
        private void GetMaxTickLabelWidth(Graphics graphics, AxisDefinition dualAxis, List<Double> desiredTickValues)
        {
            using (LabelPosition tempLabelPosition = new LabelPosition(dualAxis, graphics, MainAxisDisplay.GetTickSize(), desiredTickValues.ToArray()))
            {
                TickLabelHandler tickLabelHandler = new TickLabelHandler(dualAxis);
                SizeF maxTickLabelSize = tickLabelHandler.GetMaxTickLabelSize(graphics, tempLabelPosition, MainAxisDisplay.CachedColors.TickLabelColor);
                Double originalOffset = Axis.DisplayPositionToDisplayValue(maxTickLabelSize.Width, AxisValueType.ActualValue);
                MaxTickLabelWidth = Math.Abs(originalOffset - Axis.DisplayPositionToDisplayValue(0, AxisValueType.ActualValue));
                // The extra 10% keeps a gap between neighbouring labels. Example: a 50-pixel label
                // spanning 2.0 primary units gives 2.2.
                MaxTickLabelWidth *= 1.1;
            }

            // Insets the allowed label centres by half a label width from each axis end, ignoring
            // offset. Example: axis 0 to 100 with width 2.2 allows centres from 1.1 to 98.9.
            LabelPrimaryXMin = Axis.Scaling.CalculatedScaling.GetCachedMin(IncludeOffset.No) + MaxTickLabelWidth / 2.0;
            LabelPrimaryXMax = Axis.Scaling.CalculatedScaling.GetCachedMax(IncludeOffset.No) - MaxTickLabelWidth / 2.0;
        }

        /// <summary>
        /// Reads both variables at one point of the matrix, converts them to display units with the
        /// main axis preferences, rounds the alternative value, and adds the pair.
        /// </summary>
        private void AddLabel(Curves.GraphResultsMatrix graphResultsMatrix, int pointIndex, double labelOffset, List<LabelValuePair> tickLabels)
        {
            Double primaryDisplayValue = graphResultsMatrix.GetValue(
                                                            pointIndex,
                                                            new Curves.CurveAxis(Axis, PrimaryVariable, graphResultsMatrix),
                                                            0);
            primaryDisplayValue = PrimaryVariable.ConvertToDisplay(primaryDisplayValue, Axis.Preferences, null);

            Double alternativeDisplayVariable = graphResultsMatrix.GetValue(
                                                                    pointIndex,
                                                                    new Curves.CurveAxis(Axis, AlternativeVariable, graphResultsMatrix),
                                                                    0);
            alternativeDisplayVariable = AlternativeVariable.ConvertToDisplay(alternativeDisplayVariable, Axis.Preferences, null);
            AddLabel(primaryDisplayValue, RoundLabel(alternativeDisplayVariable, labelOffset), tickLabels);
        }
        /// <summary>
        /// Rounds a value, measured from labelOffset, to its leading digit when that distance is
        /// below 1, or to a whole number otherwise. Values within 1e-5 of zero return 0, and values
        /// approximately equal to the offset are returned unchanged.
        /// </summary>
        private double RoundLabel(double labelValue, double labelOffset)
        {
            if (Math.Abs(labelValue) < 0.00001)
            {
                return 0.0;
            }
            else if (labelValue.EqualishTo(labelOffset))
            {
                return labelValue;
            }

            double multiplier;

            // The sign is taken off before the offset is subtracted and put back at the end.
            if (labelValue < 0.0)
            {
                multiplier = -1.0;
                labelValue = -labelValue;
            }
            else
            {
                multiplier = 1.0;
            }

            // Example with offset -2: 3.7 becomes 5.7, whose log10 is not negative, so it rounds
            // to 6 and returns 6 + (-2) = 4.
            labelValue -= labelOffset;
            double log = Math.Log10(Math.Abs(labelValue));
            double scale = 1.0;

            // Shifts the decimal point right until at least one digit is left of it. Example with
            // offset 0: 0.0437 goes to 0.437 and then 4.37, with scale 100; rounding gives 4, and
            // 4 / 100 returns 0.04.
            while (log < 0.0)
            {
                labelValue *= 10;
                ++log;
                scale *= 10.0;
            }

            labelValue = Math.Round(labelValue);

            return ((labelValue / scale) + labelOffset) * multiplier;
        }

        /// <summary>
        /// Scans the curve points inside the alternative scaling point range. Each step between two
        /// consecutive usable points forms a segment, and every candidate value inside a segment's
        /// alternative range gets a label at the interpolated primary position. The same scan
        /// records the extreme alternative values.
        /// </summary>
        private void AddLabelsAtValues(AxisDefinition dualAxis, List<Double> desiredTickValues, List<LabelValuePair> tickLabels)
        {
            Curves.GraphCurvesCollection graphCurves = Axis.Parent.Curves as Curves.GraphCurvesCollection;
            MinAlternativeValue = MaxAlternativeValue = Double.NaN;
            PrimaryValueAtMin = PrimaryValueAtMax = Double.NaN;

            if (graphCurves != null)
            {
                // Zone indexes select curves in the collection. The point range is clipped to
                // FirstPointIndex in the first zone and LastPointIndex in the last, and inner
                // zones use all their points.
                Int32 start = dualAxis.AlternativeScalingPointRange.FirstZoneIndex;
                Int32 end = dualAxis.AlternativeScalingPointRange.LastZoneIndex;

                for (int indexMatrix = start; indexMatrix <= end; indexMatrix++)
                {
                    Curves.GraphResultsMatrix graphResultsMatrix = graphCurves[indexMatrix] as Curves.GraphResultsMatrix;

                    if (graphResultsMatrix != null)
                    {
                        Int32 alternativeIndex;
                        Int32 primaryIndex;

                        if (MatrixContainsVariables(graphResultsMatrix, out primaryIndex, out alternativeIndex))
                        {
                            Int32 start2 = indexMatrix == start ? dualAxis.AlternativeScalingPointRange.FirstPointIndex : 0;
                            Int32 end2 = indexMatrix == end ? dualAxis.AlternativeScalingPointRange.LastPointIndex : graphResultsMatrix.NumberOfPoints - 1;
                            Int32 bufferSize = Curves.GraphResultsMatrix.GetBufferSize(end2 - start2 + 1);
                            Int32 index = start2;
                            // Reset for each matrix, so a segment never joins the last point of
                            // one curve to the first point of the next.
                            Double lastPrimaryValue = Double.NaN;
                            Double lastAlternativeValue = Double.NaN;

                            while (index <= end2)
                            {
                                // Points are read in chunks of the buffer size. numberOfPoints is
                                // the count in the current chunk, and index moves by that count at
                                // the end of each pass.
                                Int32 numberOfPoints = Curves.GraphResultsMatrix.GetBufferNumberOfPoints(index, bufferSize, end2 + 1);
                                Curves.ValueAccessHelper valuesFromSource = graphResultsMatrix.GetValuesToTest(
                                                                                                    primaryIndex,
                                                                                                    new Curves.CurveAxis(dualAxis, AlternativeVariable, graphResultsMatrix),
                                                                                                    Axis.Preferences,
                                                                                                    0,
                                                                                                    index,
                                                                                                    primaryIndex,
                                                                                                    alternativeIndex,
                                                                                                    Axis);

                                for (Int32 indexPoint = 0; indexPoint < numberOfPoints; indexPoint++)
                                {
                                    if (valuesFromSource.IsPointDefined(indexPoint))
                                    {
                                        Double alternativeValue = valuesFromSource.GetYValue(indexPoint);
                                        Double primaryValue = valuesFromSource.GetXValue(indexPoint);

                                        // A point is used only if its alternative value is finite
                                        // and its primary value is a number. Undefined or rejected
                                        // points do not reset the previous point, so the segment
                                        // bridges them.
                                        if (!Double.IsInfinity(alternativeValue) && !Double.IsNaN(primaryValue))
                                        {
                                            if (!Double.IsNaN(lastAlternativeValue))
                                            {
                                                CalroVex.CommonComponents.General.DoubleRange workingRange = new CalroVex.CommonComponents.General.DoubleRange(lastAlternativeValue, alternativeValue);
                                                // Ordering the range lets a candidate be found
                                                // whether the alternative variable rises or falls
                                                // between the two points. The interpolation itself
                                                // still uses the unordered pair.
                                                workingRange.Order();

                                                for (int tickValueIndex = 0; tickValueIndex < desiredTickValues.Count; tickValueIndex++)
                                                {
                                                    Double desiredValue = desiredTickValues[tickValueIndex];

                                                    if (workingRange.InRange(desiredValue))
                                                    {
                                                        Double valueAtDesiredAlternativeValue = InterpolateValue(desiredValue, lastAlternativeValue, alternativeValue, lastPrimaryValue, primaryValue);
                                                        AddLabel(valueAtDesiredAlternativeValue, desiredValue, tickLabels);
                                                    }
                                                }
                                            }

                                            lastAlternativeValue = alternativeValue;
                                            lastPrimaryValue = primaryValue;

                                            if (Double.IsNaN(MinAlternativeValue) || alternativeValue < MinAlternativeValue)
                                            {
                                                PrimaryValueAtMin = primaryValue;
                                                MinAlternativeValue = alternativeValue;
                                            }

                                            if (Double.IsNaN(MaxAlternativeValue) || alternativeValue > MaxAlternativeValue)
                                            {
                                                PrimaryValueAtMax = primaryValue;
                                                MaxAlternativeValue = alternativeValue;
                                            }
                                        }
                                    }
                                }

                                index += numberOfPoints;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Succeeds only when the matrix holds both variables. The alternative variable is looked
        /// up first, and the primary lookup happens only if it is found. The out indices start at
        /// -1 and are otherwise whatever ContainsVariable returns.
        /// </summary>
        private bool MatrixContainsVariables(Curves.GraphResultsMatrix matrix, out Int32 columnIndexPrimary, out Int32 columnIndexAlternative)
        {
            bool containsPrimaryVariable = false;
            columnIndexPrimary = -1;
            columnIndexAlternative = -1;

            if (matrix != null)
            {
                if (matrix.ContainsVariable(AlternativeVariable.Id, out columnIndexAlternative))
                {
                    if (matrix.ContainsVariable(PrimaryVariable.Id, out columnIndexPrimary))
                    {
                        containsPrimaryVariable = true;
                    }
                }
            }

            return containsPrimaryVariable;
        }

        private void AddEqualSpaceLabels(AxisDefinition dualAxis, List<LabelValuePair> tickLabels)
        {
        }

        /// <summary>
        /// Linear interpolation of the primary position at an alternative value between min
        /// (previous point) and max (current point). Example: value 5 between 4 and 6, with primary
        /// 10 and 20, gives 1 * 10 / 2 + 10 = 15. A near-zero step returns the midpoint of the two
        /// primary values.
        /// </summary>
        private Double InterpolateValue(double value, double min, double max, double lastPrimaryValue, double primaryValue)
        {
            Double delta = max - min;

            if (Math.Abs(delta) < 0.000001)
            {
                return (lastPrimaryValue + primaryValue) / 2.0;
            }
            else
            {
                return ((value - min) * (primaryValue - lastPrimaryValue) / (delta)) + lastPrimaryValue;
            }
        }

        /// <summary>
        /// Accepts a pair only while fewer than 30 labels exist, when its primary position lies
        /// within the label limits, and when it is at least MaxTickLabelWidth away from every
        /// accepted label. Example: with width 2.2 and a label at 10, 11.5 is rejected and 12.3 is
        /// accepted.
        /// </summary>
        private void AddLabel(double primaryTickValue, double alternativeTickValue, List<LabelValuePair> tickLabels)
        {
            if (tickLabels.Count >= MaxAlternativeTickLabels)
                return;

            if (primaryTickValue < LabelPrimaryXMin || primaryTickValue > LabelPrimaryXMax)
            {
                return;
            }

            bool tooClose = false;

            for (int index = 0; index < tickLabels.Count; index++)
            {
                if (primaryTickValue > tickLabels[index].PrimaryValue - MaxTickLabelWidth && primaryTickValue < tickLabels[index].PrimaryValue + MaxTickLabelWidth)
                {
                    tooClose = true;
                    break;
                }
            }

            if (!tooClose)
            {
                tickLabels.Add(new LabelValuePair(primaryTickValue, alternativeTickValue));
            }
        }
        #endregion

        #region IDisposable members

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only drops the references to the axis and the owning display without disposing them.
        /// Draw needs Axis, so the object cannot draw after this.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Axis = null;
                MainAxisDisplay = null;
            }
        }

        #endregion
    }
}
