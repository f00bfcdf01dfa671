/*
 * Computes and caches the screen outline of each shaded region on a graph, then draws the shading
 * objects. DrawShading gathers the ShadingDisplay objects that have edges and, when any valid one
 * still needs caching, runs caching passes until none does. A pass finds where each pair of a
 * shading's edges cross, turning segment crossings found in axis values into pixel points. It then
 * builds candidate closed polygons from those crossings and the edge points between them, and
 * keeps the first polygon that contains the shading's start point. Displays with the same edges
 * share one set of crossings, and ReinstateShading rebinds loaded shadings to curves of the graph.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Other
{
    /// <summary>
    /// Holds no caching state of its own: the only stored value is the display, and caching results
    /// are written back to the ShadingDisplay objects through StartCaching and SetCachedPoints.
    /// </summary>
    internal class ShadingHandler : IDisposable
    {
        /// <summary>
        /// The display is checked with CheckParameter.ForNull before it is stored; all later
        /// lookups of display objects and of the graph go through it.
        /// </summary>
        public ShadingHandler(MainGraphDisplay mainGraphDisplay)
        {
            CheckParameter.ForNull(mainGraphDisplay, null);

            MainGraphDisplay = mainGraphDisplay;
        }
    
        private MainGraphDisplay MainGraphDisplay
        {
            get;
            set;
        }

        /// <summary>
        /// Read through the display on every access, so it follows whatever graph the display
        /// currently holds instead of a value taken at construction.
        /// </summary>
        private MainGraph MainGraph
        {
            get
            {
                return MainGraphDisplay.MainGraph;
            }
        }

        /// <summary>
        /// Reader friendly calling and naming of the paint method
        /// </summary>
        public void DrawShading(Graphics graphics, RectangleF clipRectangle, RectangleF bounds, IGraphObjectsEnabled whatToDraw,
                                 MainGraph mainGraph,GraphCurvesDisplay curvesDisplay)
        {
            // The shading list and the caching come from the stored display, while the passed
            // graph is handed only to each Draw call.
            CheckParameter.ForNull(mainGraph, null);
  
            List<ShadingDisplay> shadingDisplayObjects = GetShadingDisplayObjects();
            // With no shading that has an edge, nothing is cached or drawn.
            if (shadingDisplayObjects.Count > 0)
            {
                // Caching runs before any Draw call, so every valid object that needed points has
                // been processed by the time it is drawn in the loop below.
                if (GetAnyCachingRequired(shadingDisplayObjects))
                {
                    CacheShading(new CachingParameters(shadingDisplayObjects));
                }

                foreach (ShadingDisplay displayObject in shadingDisplayObjects)
                {
                    displayObject.Draw(graphics, clipRectangle, bounds, whatToDraw, mainGraph);
                }     
            }     
        }

        /// <summary>
        /// Scans the whole sequence without stopping early; the result is true when at least one
        /// object both reports CacheRequired and has a valid ShadingObject, and false for an empty
        /// sequence.
        /// </summary>
        private bool GetAnyCachingRequired(IEnumerable<ShadingDisplay> shadingObjects)
        {
            bool cachingNecessery = false;
            foreach (ShadingDisplay displayObject in shadingObjects)
            {
                if (displayObject.CacheRequired && displayObject.ShadingObject.IsValid)
                {
                    cachingNecessery = true;
                }     
            }
            return cachingNecessery;
        }

        /// <summary>
        /// Keeps the order of GetDisplayObjects and drops both non-shading objects and shading
        /// objects with no edges, since a region needs edges to be bounded.
        /// </summary>
        private List<ShadingDisplay> GetShadingDisplayObjects()
        {
            List<ShadingDisplay> shadingObjects = new List<ShadingDisplay>();
            List<GraphDisplayObject> displayObjects = MainGraphDisplay.GetDisplayObjects();
            for (int i = 0; i < displayObjects.Count; i++)
            {
                ShadingDisplay shadingObject = displayObjects[i] as ShadingDisplay;
                if (shadingObject != null && shadingObject.Edges.Count > 0)
                {
                    shadingObjects.Add(shadingObject);
                }  
            }     
            return shadingObjects;
        }

        /// <summary>
        /// Runs whole caching passes until GetAnyCachingRequired reports no work; the argument is
        /// typed object, and anything other than CachingParameters makes the call do nothing.
        /// </summary>
        private void CacheShading(object parameters)
        {
            CachingParameters cachingParameters = parameters as CachingParameters;
            if (cachingParameters != null)
            {
                List<ShadingDisplay> shadingDisplayObjects = cachingParameters.ShadingObjects;
                bool allCached = false;
                while (!allCached)
                {
                    // Ends up as the results matrix of the first curve edge of the last shading
                    // object in the list that has any curve edge; objects without curve edges
                    // leave the earlier choice in place.
                    IGraphResultsMatrix lockObject = null;
                    foreach (ShadingDisplay displayObject in shadingDisplayObjects)
                    {
                        foreach (ShadingEdge shadingEdge in displayObject.Edges)
                        {
                            if (shadingEdge.IsCurve)
                            {
                                lockObject = shadingEdge.Curve.GraphResultsMatrix;
                                break;
                            }
                        }
                    }

                    // When a curve edge exists, the pass runs inside a Transaction opened on that
                    // matrix's OriginalResultsMatrix and disposed by the using block when the pass
                    // ends; with only non-curve edges it runs with no transaction.
                    if (lockObject != null)
                    {
                        using (Transaction transaction = Transaction.On(lockObject.OriginalResultsMatrix))
                        {
                            CacheShading(shadingDisplayObjects);
                        }
                    }
                    else
                    {
                        CacheShading(shadingDisplayObjects);
                    }
                    // The loop repeats as long as any valid object still reports CacheRequired
                    // after the pass, so it stops only once the objects stop asking for caching.
                    allCached = GetAnyCachingRequired(shadingDisplayObjects) == false;
                }
            }
        }

        /// <summary>
        /// One caching pass. processedObjects marks entries already handled, so an object whose
        /// edges match an earlier one is not computed again when the outer loop reaches it.
        /// </summary>
        private void CacheShading(List<ShadingDisplay> shadingObjects)
        {
            bool[] processedObjects = new bool[shadingObjects.Count];

            for (int index0 = 0; index0 < shadingObjects.Count; index0++)
            {
                ShadingDisplay displayObject = shadingObjects[index0];
                if (!processedObjects[index0] && displayObject.CacheRequired && displayObject.ShadingObject.IsValid)
                {
                    displayObject.StartCaching();
                    List<EdgesIntersectionData> curvesIntersections = new List<EdgesIntersectionData>();
                    // Fills curvesIntersections with one entry per pair of this object's edges
                    // that cross at least once.
                    GetIntersections(displayObject, curvesIntersections);
                    int intersectionCount = CountIntersections(curvesIntersections);
                    // A closed region needs at least as many crossings as edges. Three edges
                    // meeting pairwise once give 3 >= 3 and are searched, while two edges crossing
                    // once give 1 < 2 and get an empty point list with false.
                    if (intersectionCount >= displayObject.Edges.Count)
                    {
                        List<Point> points = FindArea(displayObject.StartPoint, curvesIntersections, displayObject.Edges);
                        if (points != null)
                        {
                            // The flag is true only when FindArea returned a region containing the
                            // start point; a null result is stored as an empty list with false.
                            displayObject.SetCachedPoints(points, true);
                        }
                        else
                        {
                            displayObject.SetCachedPoints(new List<Point>(), false);
                        }
                    }
                    else
                    {
                        displayObject.SetCachedPoints(new List<Point>(), false);
                    }

                    processedObjects[index0] = true;

                    // Later unprocessed objects that need caching and whose SameEdges matches
                    // reuse this object's crossings and count, searched from their own StartPoint,
                    // so one set of crossings can yield different regions for different start
                    // points.
                    for (int index1 = index0 + 1; index1 < shadingObjects.Count; index1++ )
                    {
                        ShadingDisplay displayObject1 = shadingObjects[index1];
                        if (!processedObjects[index1] && displayObject1.CacheRequired && displayObject1.ShadingObject.IsValid)
                        {
                            displayObject1.StartCaching();

                            if (displayObject1.SameEdges(displayObject))
                            {
                                // Same threshold as above: points are set for the matching object
                                // only when it holds, but the object is marked processed either
                                // way.
                                if (intersectionCount >= displayObject.Edges.Count)
                                {
                                    List<Point> points = FindArea(displayObject1.StartPoint, curvesIntersections, displayObject1.Edges);
                                    if (points != null)
                                    {
                                        displayObject1.SetCachedPoints(points, true);
                                    }
                                    else
                                    {
                                        displayObject1.SetCachedPoints(new List<Point>(), false);
                                    }
                                }

                                processedObjects[index1] = true;
                            }
                        }
                    } 
                 }
            }
        }

        /// <summary>
        /// Sums the crossing points over all edge pairs; for pairs with 2, 1 and 1 points the total
        /// is 4.
        /// </summary>
        private int CountIntersections(IEnumerable<EdgesIntersectionData> curvesIntersections)
        {
            int intersectionCount = 0;
            foreach (EdgesIntersectionData edgeIntersectionForEdge1 in curvesIntersections)
            {
                intersectionCount += edgeIntersectionForEdge1.Count;
            }
            return intersectionCount;
        }

        /// <summary>
        /// With one edge-pair entry, the region lies between two edges and is found between
        /// consecutive crossings. With several entries, the edges must be arranged into a cycle,
        /// which ProcessEdges searches with the first edge fixed.
        /// </summary>
        private List<Point> FindArea(PointF point, List<EdgesIntersectionData> curvesIntersections, ReadOnlyCollection<ShadingEdge> edges)
        {
            if (curvesIntersections.Count == 1)
            {
               return FindArea(point, curvesIntersections[0]);
            }
            else
            {
                List<ShadingEdge> processedEdges = new List<ShadingEdge>() { edges[0] };
                return ProcessEdges(point, 1, edges, processedEdges, curvesIntersections);
            }
        }

        /// <summary>
        /// Finds a region bounded by just two edges. For each consecutive pair of crossings, it
        /// builds a polygon from the first crossing, the first edge's points up to the second
        /// crossing, and the second edge's points back to the first crossing. It returns the first
        /// polygon that contains the start point, or null if none does.
        /// </summary>
        private List<Point> FindArea(PointF point, EdgesIntersectionData data)
        {
            List<Point> area = null;
            EdgeWrapper edge1 = new EdgeWrapper(data.Edge1);
            EdgeWrapper edge2 = new EdgeWrapper(data.Edge2);

            // Crossings are in the order of the first edge's segments. With three crossings c0,
            // c1, c2, the candidates are the regions between c0 and c1 and between c1 and c2;
            // fewer than two crossings give no candidate and null.
            for(int i = 0; i < data.PointIntersections.Count - 1; i++)
            {
                int xPoint1 = data.PointIntersections[i].IntersectionPoint.X;
                int yPoint1 = data.PointIntersections[i].IntersectionPoint.Y;
                int xPoint2 = data.PointIntersections[i + 1].IntersectionPoint.X;
                int yPoint2 = data.PointIntersections[i + 1].IntersectionPoint.Y;
                // Sorting each coordinate pair gives the box spanned by the two crossings, which
                // FindPointRange uses to decide which neighbouring edge point lies between them.
                Order(ref xPoint1, ref xPoint2);
                Order(ref yPoint1, ref yPoint2);

                int startPoint1;
                int endPoint1;
                int pointCount1;
                // Search order 0 reads the first edge's segment indices from each crossing and 1
                // reads the second edge's, matching the order the edges have in data.
                FindPointRange(data.PointIntersections[i], data.PointIntersections[i + 1], edge1, xPoint1, xPoint2, yPoint1, yPoint2, 0, 0, out startPoint1, out endPoint1, out pointCount1);
                int startPoint2;
                int endPoint2;
                int pointCount2;
                FindPointRange(data.PointIntersections[i], data.PointIntersections[i + 1], edge2, xPoint1, xPoint2, yPoint1, yPoint2, 1, 1, out startPoint2, out endPoint2, out pointCount2);

                // Room for both crossings plus the counted points of each edge.
                Point[] points = new Point[pointCount1 + pointCount2 + 2];
                points[0] = data.PointIntersections[i].IntersectionPoint;
                int index = 1;

                index = CopyPoints(edge1, startPoint1, endPoint1, points, index);
                points[index] = data.PointIntersections[i + 1].IntersectionPoint;
                index++;
                // Passing end before start walks the second edge backwards, so the outline returns
                // from the second crossing to the first instead of crossing over itself.
                CopyPoints(edge2, endPoint2, startPoint2, points, index);

                // In GDI+ path types, 0 starts a figure and 1 draws a straight line to the point,
                // so the array describes one polyline that CloseFigure then closes.
                byte[] pointTypes = new byte[pointCount1 + pointCount2 + 2];
                pointTypes[0] = 0;
                for (int tyIndex = 1; tyIndex < pointTypes.Length; tyIndex++)
                {
                    pointTypes[tyIndex] = 1;
                }

                using (GraphicsPath path = new GraphicsPath(points, pointTypes, FillMode.Alternate))
                {
                    path.CloseFigure();
                    if (IsVisible(point, path))
                    {
                        area = new List<Point>(points);
                        break;
                    }
                }
            }
            return area;
        }

        /// <summary>
        /// Copies the valid edge points from fromPointIndex to toPointIndex inclusive into points,
        /// starting at arrayIndex, and returns the next free array index. It steps backwards when
        /// fromPointIndex is larger. A negative fromPointIndex copies nothing, and a step that
        /// returns a negative index stops the copy early.
        /// </summary>
        private static int CopyPoints(EdgeWrapper edge, int fromPointIndex, int toPointIndex, Point[] points, int arrayIndex)
        {
            if (fromPointIndex >= 0)
            {
                if (fromPointIndex > toPointIndex)
                {
                    for (int edgeIndex = fromPointIndex; edgeIndex >= toPointIndex; edgeIndex = edge.FindPreviousValidPoint(edgeIndex))
                    {
                        if (edgeIndex < 0)
                        {
                            break;
                        }
                        Point edgePoint = edge[edgeIndex];
                        points[arrayIndex] = edgePoint;
                        arrayIndex++;
                    }
                }
                else
                {
                    for (int edgeIndex = fromPointIndex; edgeIndex <= toPointIndex; edgeIndex = edge.FindNextValidPoint(edgeIndex))
                    {
                        if (edgeIndex < 0)
                        {
                            break;
                        }
                        Point edgePoint = edge[edgeIndex];
                        points[arrayIndex] = edgePoint;
                        arrayIndex++;
                    }
                }
            }
            return arrayIndex;
        }

        /// <summary>
        /// Builds one outline from edge-pair entries taken as a cycle, each entry sharing an edge
        /// with the next one. For each neighbouring pair, AddPoints appends the first crossing of
        /// the earlier entry and the shared edge's points up to the next entry's crossing. The
        /// outline is returned only when it contains the start point.
        /// </summary>
        private List<Point> FindArea(PointF point, List<EdgesIntersectionData> intersections)
        {
            List<Point> area = null;
            int index1 = 0;
            // With three entries, the pairs are 0-1, 1-2 and then 2-0, the last closing the cycle
            // back to the first entry.
            for (int index2 = 1; index2 <= intersections.Count; index2++)
            {
                if (index2 == intersections.Count)
                {
                    AddPoints(intersections[index1], intersections[0], ref area);
                }
                else
                {
                    AddPoints(intersections[index1], intersections[index2], ref area);
                }
                index1 = index2;
            }

            // An outline with no points is returned unchanged; otherwise it is closed and tested,
            // and a miss turns the result to null.
            if (area != null && area.Count > 0)
            {
                byte[] pointTypes = new byte[area.Count];
                pointTypes[0] = 0;
                for (int index = 1; index < area.Count; index++)
                {
                    pointTypes[index] = 1;
                }
                using (GraphicsPath path = new GraphicsPath(area.ToArray(), pointTypes, FillMode.Alternate))
                {
                    path.CloseFigure();
                    if (!IsVisible(point, path))
                    {
                        area = null;
                    }
                }
            }

            return area;
        }

        /// <summary>
        /// Tests the start point against the path, and on a miss retries with nearby whole-pixel
        /// points, so a point falling on or just beside the outline still counts. The candidates
        /// combine floor and ceiling of X with floor and ceiling of Y, then the rows one above and
        /// one below the ceiling of Y.
        /// </summary>
        private bool IsVisible(PointF point, GraphicsPath path)
        {
            bool isVisible = path.IsVisible(point);
            if (!isVisible)
            {
                // testedPoints stops repeats. For (10.0, 20.0), floor and ceiling match, so
                // (10,20), (10,21) and (10,19) are tested and the other five candidates are
                // skipped as duplicates. For a Y of 20.4, the row below the ceiling is 20, already
                // tested through the floor.
                List<Point> testedPoints = new List<Point>();
                Point testPoint = new Point((int)Math.Floor(point.X), (int)Math.Floor(point.Y));

                if (TestVisiblePoint(testPoint, path, testedPoints))
                {
                    isVisible = true;
                }
                else
                {
                    testPoint = new Point((int)Math.Floor(point.X), (int)Math.Ceiling(point.Y));
                    if (TestVisiblePoint(testPoint, path, testedPoints))
                    {
                        isVisible = true;
                    }
                    else
                    {
                        testPoint = new Point((int)Math.Ceiling(point.X), (int)Math.Floor(point.Y));
                        if (TestVisiblePoint(testPoint, path, testedPoints))
                        {
                            isVisible = true;
                        }
                        else
                        {
                            testPoint = new Point((int)Math.Ceiling(point.X), (int)Math.Ceiling(point.Y));
                            if (TestVisiblePoint(testPoint, path, testedPoints))
                            {
                                isVisible = true;
                            }
                            else
                            {
                                testPoint = new Point((int)Math.Floor(point.X), (int)Math.Ceiling(point.Y) + 1);
                                if (TestVisiblePoint(testPoint, path, testedPoints))
                                {
                                    isVisible = true;
                                }
                                else
                                {
                                    testPoint = new Point((int)Math.Floor(point.X), (int)Math.Ceiling(point.Y) - 1);
                                    if (TestVisiblePoint(testPoint, path, testedPoints))
                                    {
                                        isVisible = true;
                                    }
                                    else
                                    {
                                        testPoint = new Point((int)Math.Ceiling(point.X), (int)Math.Ceiling(point.Y) + 1);
                                        if (TestVisiblePoint(testPoint, path, testedPoints))
                                        {
                                            isVisible = true;
                                        }
                                        else
                                        {
                                            testPoint = new Point((int)Math.Ceiling(point.X), (int)Math.Ceiling(point.Y) - 1);
                                            if (TestVisiblePoint(testPoint, path, testedPoints))
                                            {
                                                isVisible = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return isVisible;
        }

        /// <summary>
        /// A point already in testedPoints returns false without asking the path again; otherwise
        /// it is recorded and its containment is returned.
        /// </summary>
        private bool TestVisiblePoint(Point point, GraphicsPath path, List<Point> testedPoints)
        {
            bool pointInShadingRange = false;
            if (!testedPoints.Contains(point))
            {
                testedPoints.Add(point);
                pointInShadingRange = path.IsVisible(point);
            }
            return pointInShadingRange;
        }


        /// <summary>
        /// Appends to surroundingPoints, creating it when null, the first crossing of intersection1
        /// followed by the points of the edge the two entries share that lie between their first
        /// crossings.
        /// </summary>
        private void AddPoints(EdgesIntersectionData intersection1, EdgesIntersectionData intersection2, ref List<Point> surroundingPoints)
        {
            ShadingEdge edge;
            int searchOrder = 0; ;
            // The shared edge is Edge1 of intersection1 when intersection2 also holds it,
            // otherwise Edge2. searchOrder and searchOrder2 give that edge's position in each
            // entry, so the right segment indices are read from each crossing.
            if (intersection1.Edge1 == intersection2.Edge1 || intersection1.Edge1 == intersection2.Edge2)
            {
                edge = intersection1.Edge1;
            }
            else
            {
                edge = intersection1.Edge2;
                searchOrder = 1;
            }
            int searchOrder2 = intersection2.Edge1 == edge ? 0 : 1;
            // Only the first crossing of each entry is used here, even when a pair of edges
            // crosses more than once.
            int xPoint1 = intersection1.PointIntersections[0].IntersectionPoint.X;
            int yPoint1 = intersection1.PointIntersections[0].IntersectionPoint.Y;
            int xPoint2 = intersection2.PointIntersections[0].IntersectionPoint.X;
            int yPoint2 = intersection2.PointIntersections[0].IntersectionPoint.Y;
            Order(ref xPoint1, ref xPoint2);
            Order(ref yPoint1, ref yPoint2);
            int startPoint;
            int endPoint;
            int totalPoints;
            FindPointRange(intersection1.PointIntersections[0], intersection2.PointIntersections[0], new EdgeWrapper(edge), xPoint1, xPoint2, yPoint1, yPoint2, searchOrder, searchOrder2,
                            out startPoint, out endPoint, out totalPoints);

            bool duplicated = false;
            int edgePointCount = totalPoints;

            if (surroundingPoints == null)
            {
                surroundingPoints = new List<Point>();
            }

            // A crossing equal to the last appended point is not added again, which keeps
            // neighbouring pieces from repeating the joint where they meet.
            if (surroundingPoints != null && surroundingPoints.Count > 0)
            {
                duplicated = surroundingPoints[surroundingPoints.Count - 1] == intersection1.PointIntersections[0].IntersectionPoint;
            }

            if (!duplicated)
            {
                surroundingPoints.Add(intersection1.PointIntersections[0].IntersectionPoint);
            }

            // Edge points are added only when FindPointRange counted some and found a non-negative
            // end index; GetUniquePoints supplies them between startPoint and endPoint.
            if (edgePointCount > 0)
            {
                if (endPoint >= 0)
                {
                    List<PositionWrapper> uniquePoints = edge.GetUniquePoints(startPoint, endPoint);

                    foreach (PositionWrapper uniquePoint in uniquePoints)
                    {
                        surroundingPoints.Add(uniquePoint.Point);
                    }
                }
            }
        }

        /// <summary>
        /// Searches orderings of the edges for a cycle that bounds a region containing the point.
        /// processedEdges grows by one unused edge per level until it holds every edge; each full
        /// ordering is then checked, and the first area found stops the search. Starting from
        /// edges[0] alone, the remaining edges are tried in every order, so n edges give (n-1)!
        /// orderings.
        /// </summary>
        private List<Point> ProcessEdges(PointF point, int startIndex, ReadOnlyCollection<ShadingEdge> edges, List<ShadingEdge> processedEdges, List<EdgesIntersectionData> curvesIntersections)
        {
            List<Point> area = null;
            if (processedEdges.Count < edges.Count)
            {
                // With edges A, B, C and A fixed, the orderings tried are A-B-C and then A-C-B.
                for (int index1 = startIndex; index1 < edges.Count; index1++)
                {
                    if (!processedEdges.Contains(edges[index1]))
                    {
                        // A new list per branch keeps the caller's processedEdges unchanged when a
                        // branch fails and the next edge is tried.
                        List<ShadingEdge> newItems = new List<ShadingEdge>(processedEdges) { edges[index1] };
                        area = ProcessEdges(point, startIndex, edges, newItems, curvesIntersections);
                        if (area != null)
                        {
                            break;
                        }
                    }
                }
            }
            else
            {
                // Looks up the crossing entry for each neighbouring pair of the ordering,
                // including last to first, so A-B-C looks up A-B, B-C and C-A.
                List<EdgesIntersectionData> tempCurveData = new List<EdgesIntersectionData>();
                int index1 = 0;
                for (int index2 = 1; index2 <= processedEdges.Count; index2++)
                {
                    EdgesIntersectionData curveData;
                    if (index2 == processedEdges.Count)
                    {
                        curveData = FindIntersectionData(new EdgeWrapper(processedEdges[index1]), new EdgeWrapper(processedEdges[0]), curvesIntersections);
                    }
                    else
                    {
                        curveData = FindIntersectionData(new EdgeWrapper(processedEdges[index1]), new EdgeWrapper(processedEdges[index2]), curvesIntersections);
                    }
                    if (curveData != null)
                    {
                        tempCurveData.Add(curveData);
                    }
                    index1 = index2;
                }

                // Only when every neighbouring pair in the ordering actually crosses can it form a
                // closed outline; otherwise the area stays null and the search continues.
                if (tempCurveData.Count == edges.Count)
                {
                    area = FindArea(point, tempCurveData);
                }
            }
            return area;
        }

        /// <summary>
        /// Swaps so that value1 is never greater than value2.
        /// </summary>
        private static void Order(ref int value1, ref int value2)
        {
            if (value1 > value2)
            {
                int tempValue = value1;
                value1 = value2;
                value2 = tempValue;
            }
        }

        /// <summary>
        /// Wraps every edge of the shading and chooses the axes that crossings are measured in,
        /// then fills curvesIntersections for every pair of edges. Both catch blocks rethrow, so
        /// any exception reaches the caller unchanged.
        /// </summary>
        private void GetIntersections(ShadingDisplay displayObject, List<EdgesIntersectionData> curvesIntersections)
        {
            try
            {
                List<EdgeWrapper> cachedEdges = new List<EdgeWrapper>();
                AxisDefinition xAxis = null;
                AxisDefinition yAxis = null;
                bool isCurve = false;
                foreach (ShadingEdge edge in displayObject.Edges)
                {
                    cachedEdges.Add(new EdgeWrapper(edge));
                    // When any edge is a curve, both axes come from the first curve edge, and
                    // every wrapper caches its point values against them.
                    if (edge.IsCurve)
                    {
                        isCurve = true;
                        if (xAxis == null)
                        {
                            xAxis = edge.GetXAxis();
                            yAxis = edge.GetYAxis();
                        }
                    }
                }

                // With no curve edge, the X and Y axes are taken independently from the first
                // edges that report one, and no point values are cached in the wrappers.
                if (!isCurve)
                {
                    foreach (ShadingEdge edge in displayObject.Edges)
                    {
                        AxisDefinition axis = edge.GetXAxis();
                        if (axis != null && xAxis == null)
                        {
                            xAxis = axis;
                        }
                        axis = edge.GetYAxis();
                        if (axis != null && yAxis == null)
                        {
                            yAxis = axis;
                        }
                    }
                }
                else
                {
                    foreach (EdgeWrapper wrapper in cachedEdges)
                    {
                        wrapper.CachePointValues(xAxis, yAxis);
                    }
                }
                GetIntersections(cachedEdges, 0, curvesIntersections, xAxis, yAxis);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
        }
      
        /// <summary>
        /// Records crossings for each pair of edges (i, j) with i &lt; j, adding an entry only when
        /// the pair crosses. The recursive call from edgeIndex2 revisits later pairs, and
        /// FindIntersectionData skips pairs already recorded. For three edges that all cross,
        /// entries are added in the order (0,1), (1,2), (0,2).
        /// </summary>
        private void GetIntersections(List<EdgeWrapper> edges, int startEdgeIndex, List<EdgesIntersectionData> curvesIntersections, AxisDefinition xAxis, AxisDefinition yAxis)
        {
            for (int edgeIndex1 = startEdgeIndex; edgeIndex1 < edges.Count; edgeIndex1++)
            {
                EdgeWrapper edge1 = edges[edgeIndex1];
                for (int edgeIndex2 = edgeIndex1 + 1; edgeIndex2 < edges.Count; edgeIndex2++)
                {
                    EdgeWrapper edge2 = edges[edgeIndex2];

                    // Pairs that were searched but had no crossing are not recorded, so this
                    // lookup does not skip them when the recursion reaches them again.
                    if (FindIntersectionData(edge1, edge2, curvesIntersections) == null)
                    {
                        ReadOnlyCollection<PointIntersectionData> pointIntersections = GetCurveIntersectionsSearch(edge1, edge2, xAxis, yAxis);
                        EdgesIntersectionData edgesIntersections = new EdgesIntersectionData(edge1.Edge, edge2.Edge, pointIntersections);

                        if (edgesIntersections.Count > 0)
                        {
                            curvesIntersections.Add(edgesIntersections);
                        }
                        GetIntersections(edges, edgeIndex2, curvesIntersections, xAxis, yAxis);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the entry for an unordered pair of edges, matching either order with ==, and
        /// returns null when the pair has none.
        /// </summary>
        private EdgesIntersectionData FindIntersectionData(EdgeWrapper edge1, EdgeWrapper edge2, IEnumerable<EdgesIntersectionData> curvesIntersections)
        {
            EdgesIntersectionData edgeIntersections = null;
            foreach (EdgesIntersectionData edgeIntersectionForEdge1 in curvesIntersections)
            {
                if (edgeIntersectionForEdge1.Edge1 == edge1.Edge && edgeIntersectionForEdge1.Edge2 == edge2.Edge ||
                    edgeIntersectionForEdge1.Edge1 == edge2.Edge && edgeIntersectionForEdge1.Edge2 == edge1.Edge)
                {
                    edgeIntersections = edgeIntersectionForEdge1;
                    break;
                }
            }
            return edgeIntersections;
        }


        /// <summary>
        /// Finds, on one edge, the point indices next to each of two crossings that lie inside
        /// their box, and counts the valid edge points between them. totalPoints is 0 when the
        /// second index is negative; otherwise the count runs from the smaller index to the larger,
        /// whichever way round the crossings are.
        /// </summary>
        private static void FindPointRange(PointIntersectionData intersectionData1,
                                    PointIntersectionData intersectionData2,
                                    EdgeWrapper edge,
                                    int x1, int x2, int y1, int y2,
                                    int pointIndex1, int pointIndex2,
                                    out int fromPointIndex, out int toPointIndex, out int totalPoints)
        {
            fromPointIndex = GetPointIndexWithinRange(intersectionData1, edge, x1, x2, y1, y2, pointIndex1);
            toPointIndex = GetPointIndexWithinRange(intersectionData2, edge, x1, x2, y1, y2, pointIndex2);

            if (toPointIndex < 0)
            {
                totalPoints = 0;
            }
            else if (toPointIndex >= fromPointIndex)
            {
                totalPoints = edge.CountValidPoints(fromPointIndex, toPointIndex);
            }
            else
            {
                totalPoints = edge.CountValidPoints(toPointIndex, fromPointIndex);
            }
        }

        /// <summary>
        /// Picks, for one crossing, which end of the crossed segment lies between the two
        /// crossings: the segment's previous point if it falls inside the box, or the next point if
        /// it falls outside. intersectionPointIndex 0 reads the segment indices stored for the
        /// first edge of the pair; any other value reads those for the second.
        /// </summary>
        private static int GetPointIndexWithinRange(PointIntersectionData intersectionData1, EdgeWrapper edge,
                                                    int x1, int x2, int y1, int y2, int intersectionPointIndex)
        {
            int startPoint;
            int preIntersection1 = intersectionData1.GetPreviousPointIndex(intersectionPointIndex);
            // A negative previous index, as stored for edges with only two points, gives -1, so no
            // edge points are taken.
            if (preIntersection1 < 0)
            {
                startPoint = -1;
            }
            else
            {
                Point pt = edge[preIntersection1];
                // When both crossings share an X, the box has no width, so the test is made on Y
                // instead.
                if (x1 == x2)
                {
                    if (pt.Y < y1 || pt.Y > y2)
                    {
                        startPoint = intersectionData1.GetNextPointIndex(intersectionPointIndex);
                    }
                    else
                    {
                        startPoint = preIntersection1;
                    }
                }
                else
                {
                    // With crossings at X 10 and 50 and a segment from X 8 to X 12, the previous
                    // point at 8 is outside and the next point at 12 is chosen.
                    if (pt.X < x1 || pt.X > x2)
                    {
                        startPoint = intersectionData1.GetNextPointIndex(intersectionPointIndex);
                    }
                    else
                    {
                        startPoint = preIntersection1;
                    }
                }
            }
            return startPoint;
        }

        /// <summary>
        /// Walks the first edge as segments between consecutive valid points, in axis value units,
        /// and collects every crossing with the second edge in segment order. An edge whose first
        /// valid index is out of range gives an empty collection.
        /// </summary>
        private ReadOnlyCollection<PointIntersectionData> GetCurveIntersectionsSearch(EdgeWrapper edge1, EdgeWrapper edge2, AxisDefinition xAxis, AxisDefinition yAxis)
        {
            List<PointIntersectionData> curveIntersections = new List<PointIntersectionData>();
            if (edge1.FirstValidIndex >= 0 && edge1.FirstValidIndex < edge1.PointCount)
            {
                int index1 = edge1.FirstValidIndex;
                double valueX1 = edge1.GetXValue(index1, xAxis);
                double valueY1 = edge1.GetYValue(index1, yAxis);
                while (index1 < edge1.PointCount)
                {
                    // The walk ends when no further valid point is found, so a lone valid point
                    // yields no segments.
                    int index2 = edge1.FindNextValidPoint(index1);
                    if (index2 >= 0)
                    {
                        double valueX2 = edge1.GetXValue(index2, xAxis);
                        double valueY2 = edge1.GetYValue(index2, yAxis);
                        if (edge1.PointCount == 2)
                        {
                            //no need to look for an intersection in this edge if the edge has only two points
                            GetCurveIntersectionsSearch(valueX1, valueY1, valueX2, valueY2, -1, -1, edge2, xAxis, yAxis, ref curveIntersections);
                        }
                        else
                        {
                            GetCurveIntersectionsSearch(valueX1, valueY1, valueX2, valueY2, index1, index2, edge2, xAxis, yAxis, ref curveIntersections);
                        }
                        index1 = index2;
                        valueX1 = valueX2;
                        valueY1 = valueY2;
                    }
                    else
                    {
                        break;
                    }
                }
            }
            return new ReadOnlyCollection<PointIntersectionData>(curveIntersections);
        }

        /// <summary>
        /// Tests one segment of the second edge against line1 and records the crossing when it
        /// falls on both segments. Positions are compared in axis values, but the stored point is
        /// the rounded pixel position, and a crossing that lands on a pixel already in
        /// intersections is not added twice.
        /// </summary>
        private void CheckIntersects(int pointIndex1, int nextValuePoint1, Line line1,
                                    double minX1, double maxX1, double minY1, double maxY1,
                                    EdgeWrapper edge2, AxisDefinition xAxis, AxisDefinition yAxis, List<PointIntersectionData> intersections,
                                    double xValue2First, double yValue2First, double xValue2Next, double yValue2Next, int pointIndex2, int nextValidIndex)
        {
            Line line2 = new Line(xValue2First, yValue2First, xValue2Next, yValue2Next);
            double xValue;
            double yValue;
            if (line1.Intersection(line2, out xValue, out yValue))
            {
                double minX2;
                double maxX2;
                double minY2;
                double maxY2;
                OrderPoints(xValue2First, yValue2First, xValue2Next, yValue2Next, out minX2, out maxX2, out minY2, out maxY2);
                // Values are turned into pixel positions; a NaN, which comes from an invalid value
                // on a logarithmic axis, drops the crossing.
                float xDisplayPosition = BaseValueToDisplayPositionNoLog(xAxis, xValue);
                float yDisplayPosition = BaseValueToDisplayPositionNoLog(yAxis, yValue);
                if (!float.IsNaN(xDisplayPosition) && !float.IsNaN(yDisplayPosition))
                {
                    double yBounds;
                    // The tolerance is the value width of one pixel at the crossing, so a crossing
                    // up to one pixel outside either segment's box is still accepted.
                    double xBounds = GetBounds(xAxis, yAxis, xDisplayPosition, yDisplayPosition, out yBounds);

                    if (xValue >= (minX1 - xBounds) && xValue <= (maxX1 + xBounds) &&
                                         yValue >= (minY1 - yBounds) && yValue <= (maxY1 + yBounds) &&
                        xValue >= (minX2 - xBounds) && xValue <= (maxX2 + xBounds) &&
                                         yValue >= (minY2 - yBounds) && yValue <= (maxY2 + yBounds))
                    {
                        Point intersection = 
                            new Point((int)Math.Round(xDisplayPosition), (int)Math.Round(yDisplayPosition));
                        bool add = true;
                        foreach (PointIntersectionData intersectionData in intersections)
                        {
                            if (intersection == intersectionData.IntersectionPoint)
                            {
                                add = false;
                                break;
                            }
                        }

                        if (add)
                        {
                            // As for the first edge, a second edge of only two points stores -1
                            // for its segment indices.
                            if (edge2.PointCount == 2)
                            {
                                intersections.Add(new PointIntersectionData(intersection, xValue, yValue, pointIndex1, (nextValuePoint1), -1, -1));
                            }
                            else
                            {
                                intersections.Add(new PointIntersectionData(intersection, xValue, yValue, pointIndex1, (nextValuePoint1), pointIndex2, nextValidIndex));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the value span of one pixel at the given X position and sets yBounds to the same
        /// for Y. It converts the rounded position and the position one less back to values. For a
        /// linear X axis where pixel 100 maps to 5.0 and pixel 99 to 4.9, the result is 0.1.
        /// </summary>
        private static double GetBounds(AxisDefinition xAxis, AxisDefinition yAxis, float xDisplayPosition, float yDisplayPosition, out double yBounds)
        {
            double xValue1 = xAxis.DisplayPositionToBaseValue((float)Math.Round(xDisplayPosition), AxisValueType.ActualValue);
            double xValue2 = xAxis.DisplayPositionToBaseValue((float)Math.Round(xDisplayPosition) - 1, AxisValueType.ActualValue);
            double yValue1 = yAxis.DisplayPositionToBaseValue((float)Math.Round(yDisplayPosition), AxisValueType.ActualValue);
            double yValue2 = yAxis.DisplayPositionToBaseValue((float)Math.Round(yDisplayPosition) - 1, AxisValueType.ActualValue);
            // On logarithmic axes the spans are taken in log units, the same space the crossing
            // values are in before BaseValueToDisplayPositionNoLog antilogs them.
            if (xAxis.LogScale)
            {
                xValue1 = xAxis.Log(xValue1);
                xValue2 = xAxis.Log(xValue2);
            }

            if (yAxis.LogScale)
            {
                yValue1 = yAxis.Log(yValue1);
                yValue2 = yAxis.Log(yValue2);
            }

            double xBounds = Math.Abs(xValue1 - xValue2);
            yBounds = Math.Abs(yValue1 - yValue2);
            return xBounds;
        }

        /// <summary>
        /// Checks one segment of the first edge against the part of the second edge whose X values
        /// cover either end of that segment. Segments of the second edge are taken by plain index
        /// from index1 to index2.
        /// </summary>
        private void GetCurveIntersectionsSearch(double startX, double startY, double endX, double endY, 
                                    int pointIndex1, int nextValuePoint1,
                                    EdgeWrapper edge2, AxisDefinition xAxis, AxisDefinition yAxis, ref List<PointIntersectionData> intersections)
        {
            if (edge2.PointCount > 1 && edge2.FirstValidIndex >= 0 && edge2.FirstValidIndex < edge2.PointCount)
            {
                int index1;
                int index2;
                // When neither end of the segment lies inside the X range of the second edge, no
                // part of it is searched and nothing is added.
                if (FindMatchingX(startX, endX, edge2, xAxis, out index1, out index2))
                {
                    double xValue1 = edge2.GetXValue(index1, xAxis);
                    double yValue1 = edge2.GetYValue(index1, yAxis);
                    for (int edgeIndex2 = index1 + 1; edgeIndex2 <= index2; edgeIndex2++)
                    {
                        double xValue2 = edge2.GetXValue(edgeIndex2, xAxis);
                        double yValue2 = edge2.GetYValue(edgeIndex2, yAxis);
                        Line line1 = new Line(startX, startY, endX, endY);

                        double minX1;
                        double maxX1;
                        double minY1;
                        double maxY1;
                        OrderPoints(startX, startY, endX, endY, out minX1, out maxX1, out minY1, out maxY1);
                        CheckIntersects(pointIndex1, nextValuePoint1, line1, minX1, maxX1, minY1, maxY1, edge2, xAxis, yAxis, intersections, xValue1, yValue1, xValue2, yValue2, edgeIndex2 - 1, edgeIndex2);
                        xValue1 = xValue2;
                        yValue1 = yValue2;
                    }
                }
            }
        }

        /// <summary>
        /// Combines the brackets around both X ends into one index range. With second-edge X values
        /// 0, 10, 20, 30, 40 and a segment from 12 to 33, the brackets are (1,2) and (3,4), giving
        /// 1 to 4. If only one end is bracketed, its pair is used alone.
        /// </summary>
        private bool FindMatchingX(double startX, double endX, EdgeWrapper edge2, AxisDefinition xAxis, out int firstIndex, out int lastIndex)
        {
            bool found = false;
            firstIndex = -1;
            lastIndex = -1;
            if (edge2.FirstValidIndex >= 0 && edge2.FirstValidIndex < edge2.PointCount && edge2.PointCount > 1)
            {
                int index1;
                int index2;
                bool found1 = Find(startX, edge2, xAxis, out index1, out index2);
                int index3;
                int index4;
                bool found2 = Find(endX, edge2, xAxis, out index3, out index4);
                if (found1 || found2)
                {
                    if (found1)
                    {
                        if (found2)
                        {
                            firstIndex = Math.Min(index1, index3);
                            lastIndex = Math.Max(index2, index4);
                        }
                        else
                        {
                            firstIndex = index1;
                            lastIndex = index2;
                        }
                    }
                    else
                    {
                        firstIndex = index3;
                        lastIndex = index4;
                    }
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Binary search for the pair of neighbouring indices whose X values enclose valueToFind.
        /// It treats the edge as sorted by X, rising or falling as its first valid point and last
        /// point show, and returns false when the value lies outside the values reached.
        /// </summary>
        private bool Find(double valueToFind, EdgeWrapper edge2, AxisDefinition xAxis, out int indexBefore, out int indexAfter)
        {
            bool found = false;
            indexBefore = -1;
            indexAfter = -1;
            // Direction is judged from the first valid point against the last point; an edge that
            // fails the check below keeps the rising default.
            bool increasing = true;

            if (edge2.PointCount > 1 && edge2.FirstValidIndex >= 0 && edge2.FirstValidIndex < edge2.PointCount)
            {
                double first = edge2.GetXValue(edge2.FirstValidIndex, xAxis);
                double end = edge2.GetXValue(edge2.PointCount - 1, xAxis);
                increasing = first <= end;
            }

            int currentMinIndex = 0;
            int currentMaxIndex = edge2.PointCount - 1;
            int currentDivider = edge2.PointCount / 2;

            do
            {
                double currentValue = edge2.GetXValue(currentDivider, xAxis);
                // For a falling edge the comparison is reversed, so the branches below read the
                // same in both directions.
                int comparison = increasing ? valueToFind.CompareTo(currentValue) : currentValue.CompareTo(valueToFind);
                if (comparison < 0)
                {
                    // A value before the first point has no bracket, so the search stops unfound.
                    if (currentDivider == 0)
                    {
                        break;
                    }
                    double previous = edge2.GetXValue(currentDivider - 1, xAxis);
                    // Trace with 0, 10, 20, 30, 40 and value 33: the middle index 2 holds 20, and
                    // the next value 30 is too small, so the search moves to index 4 holding 40.
                    // There the previous value 30 is not greater than 33, and (3,4) is returned.
                    if (increasing ? valueToFind >= previous : valueToFind <= previous)
                    {
                        found = true;
                        indexBefore = currentDivider - 1;
                        indexAfter = currentDivider;
                    }
                    else
                    {
                        currentMaxIndex = currentDivider - 1;
                        currentDivider = ((currentDivider - currentMinIndex) / 2) + currentMinIndex;
                    }
                }
                else if (comparison > 0)
                {
                    // A value beyond the last point has no bracket either.
                    if (currentDivider == edge2.PointCount - 1)
                    {
                        break;
                    }
                    double next = edge2.GetXValue(currentDivider + 1, xAxis);
                    if (increasing ? valueToFind <= next : valueToFind >= next)
                    {
                        found = true;
                        indexBefore = currentDivider;
                        indexAfter = currentDivider + 1;
                    }
                    else
                    {
                        currentMinIndex = currentDivider + 1;
                        currentDivider = ((currentMaxIndex - currentDivider) / 2) + currentMinIndex;
                    }
                }
                else
                {
                    // An exact hit returns the point with its predecessor, or with its successor
                    // when the hit is at index 0.
                    found = true;
                    if (currentDivider > 0)
                    {
                        indexBefore = currentDivider - 1;
                        indexAfter = currentDivider;
                    }
                    else
                    {
                        indexBefore = currentDivider;
                        indexAfter = currentDivider + 1;
                    }
                }
            } while (!found && currentMaxIndex > currentMinIndex);
            return found;
        }

      
        /// <summary>
        /// Converts a value to a pixel position, antilogging it first on a logarithmic axis and
        /// returning NaN when the antilogged value is not valid for the axis.
        /// </summary>
        private static float BaseValueToDisplayPositionNoLog(AxisDefinition axis, double value)
        {
            if (axis.LogScale)
            {
                value = axis.Antilog(value);
                if (!axis.IsValidValue(value))
                {
                    return float.NaN;
                }
            }
            float displayValue = axis.BaseValueToDisplayPosition(value);
            return displayValue;
        }

        /// <summary>
        /// Splits two points into the min and max of X and of Y, giving the box spanned by a
        /// segment.
        /// </summary>
        private void OrderPoints(double startX, double startY, double endX, double endY, out double minX, out double maxX, out double minY, out double maxY)
        {
            if (startX <= endX)
            {
                minX = startX;
                maxX = endX;
            }
            else
            {
                maxX = startX;
                minX = endX;
            }
            if (startY <= endY)
            {
                minY = startY;
                maxY = endY;
            }
            else
            {
                maxY = startY;
                minY = endY;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {        
            Dispose(true);
            GC.SuppressFinalize(this);
        } 

        protected void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
            }
        }
        #endregion

        /// <summary>
        /// Binds loaded shadings to the curves of the graph, then completes each one. A shading is
        /// reinstated once for every curve matrix its loaded data matches, and only when axes are
        /// found for both its X and Y variable ids.
        /// </summary>
        public void ReinstateShading(List<IShading> shadingObjects, bool makeShadingVisible)
        {
            foreach (IGraphResultsMatrix matrix in MainGraphDisplay.MainGraph.Curves)
            {
                foreach (IShading shading in shadingObjects)
                {
                    ShadingObject shadingObject = shading as ShadingObject;
                    if (shadingObject != null && shadingObject.LoadedObject != null)
                    {
                        if (shadingObject.LoadedObject.MatchesMatrixId(matrix.MatrixId))
                        {
                            AxisDefinition xAxis = MainGraph.FindXAxisDisplaying(shadingObject.LoadedObject.XVariableId);
                            AxisDefinition yAxis = MainGraph.FindYAxisDisplaying(shadingObject.LoadedObject.YVariableId);
                            if (xAxis != null && yAxis != null)
                            {
                                // The variable displays are looked up on the axes just found, and
                                // together with the matrix they form the GraphCurve handed to
                                // Reinstate.
                                IVariableDisplay xVariableDisplay = xAxis.FindVariable(shadingObject.LoadedObject.XVariableId);
                                IVariableDisplay yVariableDisplay = yAxis.FindVariable(shadingObject.LoadedObject.YVariableId);
                                shadingObject.Reinstate(new GraphCurve(matrix, xAxis, xVariableDisplay, yAxis, yVariableDisplay));      
                            }
                        }
                    }
                }   
            }

            // Runs after all matrices have been visited, and for every loaded shading, including
            // those that matched no matrix.
            foreach (IShading shading in shadingObjects)
            {
                ShadingObject shadingObject = shading as ShadingObject;
                if (shadingObject != null && shadingObject.LoadedObject != null)
                {
                    shadingObject.CompleteReinstate(makeShadingVisible);
                }
            }
        }

        /// <summary>
        /// One crossing between two edges: its rounded pixel point, its axis values, and the
        /// indices of the segment it lies on in each edge, which are -1 when that edge has only two
        /// points.
        /// </summary>
        private class PointIntersectionData
        {
            public PointIntersectionData(Point intersectionPoint, double x, double y, 
                                            int previousPointIndex1, int nextPointIndex1, 
                                            int previousPointIndex2, int nextPointIndex2)
            {
                IntersectionPoint = intersectionPoint;
                PreviousPointIndex1 = previousPointIndex1;
                NextPointIndex1 = nextPointIndex1;
                PreviousPointIndex2 = previousPointIndex2;
                NextPointIndex2 = nextPointIndex2;
                X = x;
                Y = y;
            }

            public Point IntersectionPoint 
            { 
                get; 
                private set;
            }

            private int PreviousPointIndex1
            { 
                get; 
                set;
            }

            private int NextPointIndex1
            {
                get; 
                set;
            }

            private int PreviousPointIndex2
            {
                get; 
                set;
            }

            private int NextPointIndex2
            {
                get;
                set;
            }

            public double X
            {
                get;
                private set;
            }

            public double Y
            {
                get;
                private set;
            }

            /// <summary>
            /// 0 selects the first edge's index; any other value selects the second edge's.
            /// </summary>
            public int GetPreviousPointIndex(int edgeIndex)
            {
                return edgeIndex == 0 ? PreviousPointIndex1 : PreviousPointIndex2;
            }

            public int GetNextPointIndex(int edgeIndex)
            {
                return edgeIndex == 0 ? NextPointIndex1 : NextPointIndex2;
            }

            public override string ToString()
            {
                return string.Format("Intersection {0} x {1} y {2}, edge1 points {3},{4} edge2 points {5},{6}", 
                                        IntersectionPoint, X, Y, PreviousPointIndex1, 
                                            NextPointIndex1, PreviousPointIndex2, NextPointIndex2);
            }
        }

        /// <summary>
        /// All crossings found between one pair of edges, in the order of the first edge's
        /// segments; Count is the number of crossings.
        /// </summary>
        private class EdgesIntersectionData
        {
            public EdgesIntersectionData(ShadingEdge edge1, ShadingEdge edge2, ReadOnlyCollection<PointIntersectionData> pointIntersections)
            {
                Edge1 = edge1;
                Edge2 = edge2;
                PointIntersections = pointIntersections;
            }

            public ShadingEdge Edge1
            {
                get;
                private set;
            }

            public ShadingEdge Edge2
            {
                get;
                private set;
            }

            public ReadOnlyCollection<PointIntersectionData> PointIntersections
            {
                get;
                private set;
            }

            public int Count
            {
                get
                {
                    return PointIntersections.Count;
                }
            }

            public override string ToString()
            {
                return string.Format("{0}, {1} - intersections {2}", Edge1, Edge2, Count);
            }
        }

        /// <summary>
        /// Carries the list of shading displays into CacheShading(object), whose parameter is typed
        /// object.
        /// </summary>
        private class CachingParameters
        {
            public CachingParameters(List<ShadingDisplay> shadingObjects)
            {
                ShadingObjects = shadingObjects;
            }

            public List<ShadingDisplay> ShadingObjects
            {
                get;
                private set;
            }
        }
    }

 }
