namespace CalroVex.CommonComponents.Graph.Other
{
    using System;
    using System.Drawing;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Graph.Axis;
    using CalroVex.CommonComponents.Graph.Curves;

    /// <summary>
    /// Helper methods for finding where lines intersect each other and the bounds of a rectangle
    /// </summary>
    internal static class IntersectionHelper
    {
        #region Constants

        /// <summary>
        /// The number of edges on a rectangle
        /// </summary>
        private const int CountEdges = 4;

        #endregion

        /// <summary>
        /// Find the intersection of a line with the rectangle bounds
        /// </summary>
        /// <param name="position1">The first position of the line</param>
        /// <param name="position2">The second position of the line</param>
        /// <param name="rectangle">The bounding rectangle</param>
        /// <param name="intersection1">The first intersection</param>
        /// <param name="intersection2">The second intersection</param>
        /// <returns>The number of intersections. Zero if there is not an intersection</returns>
        public static int FindIntersectionWithBounds(PointF position1, PointF position2, RectangleF rectangle, out Point intersection1, out Point intersection2)
        {
            // All four overloads share this pattern: test each rectangle edge, then report the
            // first two edges hit in edge order.
            int result = 0;
            // Edges are, in order: left, top, right and bottom; each start and end pair runs left
            // to right or top to bottom.
            PointF[] frameStarts = new PointF[CountEdges]
            {
                rectangle.Location,
                rectangle.Location,
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Left, rectangle.Bottom)
            };
            PointF[] frameEnds = new PointF[CountEdges]
            {
                new PointF(rectangle.Left, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Bottom)
            };

            bool[] intersected = new bool[CountEdges];
            Point[] intersections = new Point[CountEdges];

            intersection1 = Point.Empty;
            intersection2 = Point.Empty;

            for (int i = 0; i < CountEdges; i++)
            {
                // Every edge is tested before choosing, so a line through a corner can hit two
                // edges at the same point and be counted twice.
                intersected[i] = LineSegmentsIntersect(position1, position2, frameStarts[i], frameEnds[i], out intersections[i]);
            }

            bool finished = false;
            // Only the first hit edge and the next hit edge after it are reported; with three or
            // four hits the rest are ignored.
            for (int i = 0; (i < CountEdges) && !finished; i++)
            {
                if (intersected[i])
                {
                    bool foundSecondIntersection = false;

                    for (int j = i + 1; j < CountEdges; j++)
                    {
                        if (intersected[j])
                        {
                            foundSecondIntersection = true;
                            result = 2;
                            intersection1 = intersections[i];
                            intersection2 = intersections[j];
                            finished = true;
                            break;
                        }
                    }

                    // With one hit only, intersection2 stays Point.Empty.
                    if (!foundSecondIntersection)
                    {
                        intersection1 = intersections[i];
                        result = 1;
                        finished = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Find the intersection of a line with the rectangle bounds
        /// </summary>
        /// <param name="position1">The first position of the line</param>
        /// <param name="position2">The second position of the line</param>
        /// <param name="rectangle">The bounding rectangle</param>
        /// <param name="intersection1">The first intersection</param>
        /// <param name="intersection2">The second intersection</param>
        /// <returns>The number of intersections. Zero if there is not an intersection</returns>
        public static int FindIntersectionWithBounds(PointF position1, PointF position2, RectangleF rectangle, out PointF intersection1, out PointF intersection2)
        {
            int result = 0;
            PointF[] frameStarts = new PointF[CountEdges]
            {
                rectangle.Location,
                rectangle.Location,
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Left, rectangle.Bottom)
            };

            PointF[] frameEnds = new PointF[CountEdges]
            {
                new PointF(rectangle.Left, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Bottom)
            };

            bool[] intersected = new bool[CountEdges];
            PointF[] intersections = new PointF[CountEdges];

            intersection1 = PointF.Empty;
            intersection2 = PointF.Empty;

            for (int i = 0; i < CountEdges; i++)
            {
                intersected[i] = LineSegmentsIntersect(position1, position2, frameStarts[i], frameEnds[i], out intersections[i]);
            }

            bool finished = false;
            for (int i = 0; (i < CountEdges) && !finished; i++)
            {
                if (intersected[i])
                {
                    bool foundSecondIntersection = false;

                    for (int j = i + 1; j < CountEdges; j++)
                    {
                        if (intersected[j])
                        {
                            foundSecondIntersection = true;
                            result = 2;
                            intersection1 = intersections[i];
                            intersection2 = intersections[j];
                            finished = true;
                            break;
                        }
                    }

                    if (!foundSecondIntersection)
                    {
                        intersection1 = intersections[i];
                        result = 1;
                        finished = true;
                    }
                }
            }

            return result;
        }

        #region FloatPoint

        /// <summary>
        /// Determines if 2 line segments intersect and where
        /// </summary>
        /// <param name="line1Start">The start of the first line</param>
        /// <param name="line1End">The end of the first line</param>
        /// <param name="line2Start">The start of the second line</param>
        /// <param name="line2End">The end of the second line</param>
        /// <param name="intersection">The point of intersection</param>
        /// <returns>True if the lines intersect</returns>
        private static bool LineSegmentsIntersect(PointF line1Start, PointF line1End, PointF line2Start, PointF line2End, out Point intersection)
        {
            Graph.Line line1 = new Graph.Line(new PointF(line1Start.X, line1Start.Y), new PointF(line1End.X, line1End.Y));
            Graph.Line line2 = new Graph.Line(line2Start, line2End);

            PointF line1Intersection;
            if (line1.Intersection(line2, out line1Intersection))
            {
                // Line segments intersect
                Point roundedLine1Intersection = new Point((int)Math.Round(line1Intersection.X), (int)Math.Round(line1Intersection.Y));

                int line2Rev = TestRange(roundedLine1Intersection.X, line2Start.X, line2End.X);
                int line2Tev = TestRange(roundedLine1Intersection.Y, line2Start.Y, line2End.Y);
                if ((line2Rev == 0) && (line2Tev == 0))
                {
                    int line1Rev = TestRange(roundedLine1Intersection.X, line1Start.X, line1End.X);
                    int line1Tev = TestRange(roundedLine1Intersection.Y, line1Start.Y, line1End.Y);
                    if ((line1Rev == 0) && (line1Tev == 0))
                    {
                        intersection = roundedLine1Intersection;
                        return true;
                    }
                }
            }

            // Lines do not intersect
            intersection = Point.Empty;
            return false;
        }

        /// <summary>
        /// Determines if 2 line segments intersect and where
        /// </summary>
        /// <param name="line1Start">The start of the first line</param>
        /// <param name="line1End">The end of the first line</param>
        /// <param name="line2Start">The start of the second line</param>
        /// <param name="line2End">The end of the second line</param>
        /// <param name="intersection">The point of intersection</param>
        /// <returns>True if the lines intersect</returns>
        private static bool LineSegmentsIntersect(PointF line1Start, PointF line1End, PointF line2Start, PointF line2End, out PointF intersection)
        {
            Graph.Line line1 = new Graph.Line(new PointF(line1Start.X, line1Start.Y), new PointF(line1End.X, line1End.Y));
            Graph.Line line2 = new Graph.Line(line2Start, line2End);

            PointF line1Intersection;
            if (line1.Intersection(line2, out line1Intersection))
            {
                // Line segments intersect
                PointF roundedLine1Intersection = line1Intersection;
                int line2Rev = TestRangeRounded(roundedLine1Intersection.X, line2Start.X, line2End.X);
                int line2Tev = TestRangeRounded(roundedLine1Intersection.Y, line2Start.Y, line2End.Y);
                if ((line2Rev == 0) && (line2Tev == 0))
                {
                    int line1Rev = TestRangeRounded(roundedLine1Intersection.X, line1Start.X, line1End.X);
                    int line1Tev = TestRangeRounded(roundedLine1Intersection.Y, line1Start.Y, line1End.Y);
                    if ((line1Rev == 0) && (line1Tev == 0))
                    {
                        intersection = roundedLine1Intersection;
                        return true;
                    }
                }
            }

            // Lines do not intersect
            intersection = PointF.Empty;
            return false;
        }

        #endregion

        #region Test overlap

        /// <summary>
        /// Tests the given range to see if the given number falls within it
        /// </summary>
        /// <param name="testValue">The number to test</param>
        /// <param name="value1">The first value in the range</param>
        /// <param name="value2">The second value in the range</param>
        /// <returns>-1 if less than the range, 1 if greater than the range, 0 if within the range</returns>
        private static int TestRange(float testValue, float value1, float value2)
        {
            // The ends may come in either order; swapping means value1 is always the lower bound.
            if (value1 > value2)
            {
                float temp = value1;
                value1 = value2;
                value2 = temp;
            }

            // The comparison goes through FloatRange rather than plain less-than and greater-than.
            if (FloatRange.ValueLessThan(testValue, value1))
            {
                return -1;
            }

            if (FloatRange.ValueGreaterThan(testValue, value2))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Tests the given range to see if the given number falls within it
        /// </summary>
        /// <param name="testValue">The number to test</param>
        /// <param name="value1">The first value in the range</param>
        /// <param name="value2">The second value in the range</param>
        /// <returns>-1 if less than the range, 1 if greater than the range, 0 if within the range</returns>
        private static int TestRangeRounded(float testValue, float value1, float value2)
        {
            int value1Exponent, value2Exponent;
            if (value1 > value2)
            {
                float temp = value1;
                value1 = value2;
                value2 = temp;
            }

            int value1Rounded = To6SignificantFigures(value1, out value1Exponent);
            int value2Rounded = To6SignificantFigures(value2, out value2Exponent);

            // When both ends agree to six significant figures, a test value that agrees too counts
            // as inside, even if float noise puts it just outside.
            if ((value1Exponent == value2Exponent) && (value1Rounded == value2Rounded))
            {
                int testValueExponent;
                int testValueRounded = To6SignificantFigures(testValue, out testValueExponent);

                if ((value1Exponent == testValueExponent) && (value1Rounded == testValueRounded))
                {
                    return 0;
                }
            }

            if (FloatRange.ValueLessThan(testValue, value1))
            {
                return -1;
            }

            if (FloatRange.ValueGreaterThan(testValue, value2))
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Convert the number to 6 significant figures
        /// </summary>
        /// <param name="value">The number requiring conversion</param>
        /// <param name="exponent">The extracted exponent</param>
        /// <returns>The new number with 6 significant figures</returns>
        private static int To6SignificantFigures(float value, out int exponent)
        {
            // The mantissa times 100000 keeps six digits as an integer; for example a mantissa of
            // 1.23456 gives 123456, with the exponent compared separately.
            SplitDouble splitRoundedValue = new SplitDouble(value);
            exponent = splitRoundedValue.Exponent;
            return (int)(splitRoundedValue.Mantissa * 100000);
        }
        #region double, double, RectangleF
        /// <summary>
        /// Find the intersection of a line with the rectangle bounds
        /// </summary>
        /// <param name="x1">The first position of the line X</param>
        /// <param name="y1">The first position of the line Y</param>
        /// <param name="x2">The second position of the line X</param>
        /// <param name="y2">The second position of the line Y</param>
        /// <param name="rectangle">The bounding rectangle</param>
        /// <param name="intersection1">The first intersection</param>
        /// <param name="intersection2">The second intersection</param>
        /// <returns>The number of intersections. Zero if there is not an intersection</returns>
        public static int FindIntersectionWithBounds(double x1, double y1, double x2, double y2, RectangleF rectangle, out Point intersection1, out Point intersection2)
        {
            int result = 0;
            PointF[] frameStarts = new PointF[CountEdges]
            {
                rectangle.Location,
                rectangle.Location,
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Left, rectangle.Bottom)
            };
            PointF[] frameEnds = new PointF[CountEdges]
            {
                new PointF(rectangle.Left, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Bottom)
            };

            bool[] intersected = new bool[CountEdges];
            Point[] intersections = new Point[CountEdges];

            intersection1 = Point.Empty;
            intersection2 = Point.Empty;

            for (int i = 0; i < CountEdges; i++)
            {
                intersected[i] = LineSegmentsIntersect(x1, y1, x2, y2, frameStarts[i], frameEnds[i], out intersections[i]);
            }

            bool finished = false;
            for (int i = 0; (i < CountEdges) && !finished; i++)
            {
                if (intersected[i])
                {
                    bool foundSecondIntersection = false;

                    for (int j = i + 1; j < CountEdges; j++)
                    {
                        if (intersected[j])
                        {
                            foundSecondIntersection = true;
                            result = 2;
                            intersection1 = intersections[i];
                            intersection2 = intersections[j];
                            finished = true;
                            break;
                        }
                    }

                    if (!foundSecondIntersection)
                    {
                        intersection1 = intersections[i];
                        result = 1;
                        finished = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Find the intersection of a line with the rectangle bounds
        /// </summary>
        /// <param name="x1">The first position of the line X</param>
        /// <param name="y1">The first position of the line Y</param>
        /// <param name="x2">The second position of the line X</param>
        /// <param name="y2">The second position of the line Y</param>
        /// <param name="rectangle">The bounding rectangle</param>
        /// <param name="intersection1">The first intersection</param>
        /// <param name="intersection2">The second intersection</param>
        /// <returns>The number of intersections. Zero if there is not an intersection</returns>
        public static int FindIntersectionWithBounds(double x1, double y1, double x2, double y2, RectangleF rectangle, out PointF intersection1, out PointF intersection2)
        {
            int result = 0;
            PointF[] frameStarts = new PointF[CountEdges]
            {
                rectangle.Location,
                rectangle.Location,
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Left, rectangle.Bottom)
            };

            PointF[] frameEnds = new PointF[CountEdges]
            {
                new PointF(rectangle.Left, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Top),
                new PointF(rectangle.Right, rectangle.Bottom),
                new PointF(rectangle.Right, rectangle.Bottom)
            };

            bool[] intersected = new bool[CountEdges];
            PointF[] intersections = new PointF[CountEdges];

            intersection1 = PointF.Empty;
            intersection2 = PointF.Empty;

            for (int i = 0; i < CountEdges; i++)
            {
                intersected[i] = LineSegmentsIntersect(x1, y1, x2, y2, frameStarts[i], frameEnds[i], out intersections[i]);
            }

            bool finished = false;
            for (int i = 0; (i < CountEdges) && !finished; i++)
            {
                if (intersected[i])
                {
                    bool foundSecondIntersection = false;

                    for (int j = i + 1; j < CountEdges; j++)
                    {
                        if (intersected[j])
                        {
                            foundSecondIntersection = true;
                            result = 2;
                            intersection1 = intersections[i];
                            intersection2 = intersections[j];
                            finished = true;
                            break;
                        }
                    }

                    if (!foundSecondIntersection)
                    {
                        intersection1 = intersections[i];
                        result = 1;
                        finished = true;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Determines if 2 line segments intersect and where
        /// </summary>
        /// <param name="x1">The first position of the line X</param>
        /// <param name="y1">The first position of the line Y</param>
        /// <param name="x2">The second position of the line X</param>
        /// <param name="y2">The second position of the line Y</param>
        /// <param name="line2Start">The start of the second line</param>
        /// <param name="line2End">The end of the second line</param>
        /// <param name="intersection">The point of intersection</param>
        /// <returns>True if the lines intersect</returns>
        private static bool LineSegmentsIntersect(double x1, double y1, double x2, double y2, PointF line2Start, PointF line2End, out Point intersection)
        {
            // The double overloads build the line from doubles and use TestRange2, which compares
            // exactly with no tolerance.
            Graph.Line line1 = new Graph.Line(x1, y1, x2, y2);
            Graph.Line line2 = new Graph.Line(line2Start, line2End);

            PointF line1Intersection;
            if (line1.Intersection(line2, out line1Intersection))
            {
                // Line segments intersect
                int line2Rev = TestRange2(line1Intersection.X, line2Start.X, line2End.X);
                int line2Tev = TestRange2(line1Intersection.Y, line2Start.Y, line2End.Y);
                if ((line2Rev == 0) && (line2Tev == 0))
                {
                    // line2Rev and line2Tev are reused here for the test against the first line's
                    // own span.
                    line2Rev = TestRange2(line1Intersection.X, x1, x2);
                    line2Tev = TestRange2(line1Intersection.Y, y1, y2);
                    if ((line2Rev == 0) && (line2Tev == 0))
                    {
                        // RoundValue clamps to the int range, so a far-off crossing does not
                        // overflow the Point.
                        intersection = new Point(RoundValue(line1Intersection.X), RoundValue(line1Intersection.Y));
                        return true;
                    }
                }
            }

            // Lines do not intersect
            intersection = Point.Empty;
            return false;
        }

        /// <summary>
        /// Determines if 2 line segments intersect and where
        /// </summary>
        /// <param name="x1">The first position of the line X</param>
        /// <param name="y1">The first position of the line Y</param>
        /// <param name="x2">The second position of the line X</param>
        /// <param name="y2">The second position of the line Y</param>
        /// <param name="line2Start">The start of the second line</param>
        /// <param name="line2End">The end of the second line</param>
        /// <param name="intersection">The point of intersection</param>
        /// <returns>True if the lines intersect</returns>
        private static bool LineSegmentsIntersect(double x1, double y1, double x2, double y2, PointF line2Start, PointF line2End, out PointF intersection)
        {
            Graph.Line line1 = new Graph.Line(x1, y1, x2, y2);
            Graph.Line line2 = new Graph.Line(line2Start, line2End);

            PointF line1Intersection;
            if (line1.Intersection(line2, out line1Intersection))
            {
                // Line segments intersect
                int line2Rev = TestRange2(line1Intersection.X, line2Start.X, line2End.X);
                int line2Tev = TestRange2(line1Intersection.Y, line2Start.Y, line2End.Y);
                if ((line2Rev == 0) && (line2Tev == 0))
                {
                    line2Rev = TestRange2(line1Intersection.X, x1, x2);
                    line2Tev = TestRange2(line1Intersection.Y, y1, y2);
                    if ((line2Rev == 0) && (line2Tev == 0))
                    {
                        intersection = line1Intersection;
                        return true;
                    }
                }
            }

            // Lines do not intersect
            intersection = PointF.Empty;
            return false;
        }

        /// <summary>
        /// Tests the given range to see if the given number falls within it
        /// </summary>
        /// <param name="testValue">The number to test</param>
        /// <param name="value1">The first value in the range</param>
        /// <param name="value2">The second value in the range</param>
        /// <returns>-1 if less than the range, 1 if greater than the range, 0 if within the range</returns>
        private static int TestRange2(double testValue, double value1, double value2)
        {
            if (value1 > value2)
            {
                double temp = value1;
                value1 = value2;
                value2 = temp;
            }

            if (testValue < value1)
            {
                return -1;
            }
            else if (testValue > value2)
            {
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Round a value into an integer, rounding to the nearest integer
        /// </summary>
        /// <param name="value">The number to round</param>
        /// <returns>The number as an integer</returns>
        private static int RoundValue(double value)
        {
            // Values beyond the int range clamp to its limits instead of wrapping in the cast.
            if (value > int.MaxValue)
            {
                return int.MaxValue;
            }

            if (value < int.MinValue)
            {
                return int.MinValue;
            }

            return (int)Math.Round(value);
        }
        #endregion
        #endregion
    }
}
