/*
 * Computes an axis scale for the alternative displayed variable from only the data that is
 * currently visible in the original variable. CalculateAlternativeScale uses FindIndexRange, which
 * has GetXRanges build one visible range per curve (a zone) and uses FindValue to locate the
 * points nearest the axis's cached min and max. Those two points, each with its matrix and zone
 * index, are held in a PointRangeAcrossZones. Order must run before GetRange, which walks the
 * zones from first to last and merges the alternative variable's ranges. Zone indexes serve both
 * as positions in the curves collection and as positions in the range list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph.Axis
{
    internal class DualXAxisScaling
    {
        // given an existing AxisDefinition, checks if it has a DisplayedVariable and an AlternativeDisplayedVariable
        // and if that is the case, it calculates scaling for the displayed variable as a function of the alternative variable
        public static AxisScaling CalculateAlternativeScale( AxisDefinition axis, out PointRangeAcrossZones alternativeScalingPointRange )
        {
            // Both results stay null unless both variables exist and GetRange returns a valid
            // range, so callers get null for the scale and for the point range together.
            AxisScaling calculatedScaling = null;
            alternativeScalingPointRange = null;

            IVariableDisplay variable = axis.GetDisplayedVariableWithOverride( ( int ) ZoneOrientation.Original );
            IVariableDisplay alternativeVariable = axis.GetDisplayedVariableWithOverride( ( int ) ZoneOrientation.Alternative );

            if ( variable != null && alternativeVariable != null )
            {
                PointRangeAcrossZones pointRangeAcrossZones = FindIndexRange( axis, variable );
                // GetRange loops from FirstZoneIndex up to LastZoneIndex and from FirstPointIndex
                // onward; without this call, a reversed pair would make that loop run zero times
                // or cover the wrong points.
                pointRangeAcrossZones.Order();

                DoubleRange range = GetRange( pointRangeAcrossZones, alternativeVariable, axis );
                if( range.Valid )
                {
                    calculatedScaling = new AxisScaling( axis );
                    // The last argument is true when the axis is zoomed or manually scaled.
                    calculatedScaling.CalculateScale( range, 1e-35, false, true, axis.Zoomed || axis.Scaling.IsManualScale );
                    alternativeScalingPointRange = pointRangeAcrossZones;
                }
            }

            return calculatedScaling;
        }

        private static DoubleRange GetRange(PointRangeAcrossZones rangeAcrossZones, IVariableDisplay alternativeVariable, AxisDefinition axis )
        {
            // If Curves is not a GraphCurvesCollection, the method returns DoubleRange.Undefined
            // unchanged.
            GraphCurvesCollection curves = axis.Parent.Curves as GraphCurvesCollection;
            DoubleRange range = DoubleRange.Undefined;

            if ( curves != null )
            {
                // FindIndexRange leaves a zone index at -1 when it finds no point for that end,
                // and GetRange then reads nothing.
                if ( rangeAcrossZones.FirstZoneIndex >= 0 && rangeAcrossZones.LastZoneIndex >= 0 )
                {
                    for ( int i = rangeAcrossZones.FirstZoneIndex; i <= rangeAcrossZones.LastZoneIndex; i++ )
                    {
                        // i indexes the same collection that GetXRanges enumerated, so zone
                        // numbers from FindIndexRange map directly to curves here.
                        GraphResultsMatrix matrix = curves[i] as GraphResultsMatrix;

                        if ( matrix != null )
                        {
                            using ( Transaction.On( matrix.ActiveResultsMatrix ) )
                            {
                                int index;

                                if ( matrix.ContainsVariable( alternativeVariable.Id, out index ) )
                                {
                                    // if the matrix is the firstCurve, retrieve points from firstCurvePointIndex to the end
                                    // if the matrix is the last curve, retrieve points from the first point to lastCurvePointIndex
                                    // and for the rest of all the points
                                    int startIndex = ( i == rangeAcrossZones.FirstZoneIndex ) ? rangeAcrossZones.FirstPointIndex : 0;
                                    // Example: first zone 1 at point 40, last zone 3 at point 12,
                                    // zone 2 holding 100 points gives zone 1 points 40..end, zone
                                    // 2 points 0..99 and zone 3 points 0..12; when both ends share
                                    // a zone, only FirstPointIndex..LastPointIndex is read.
                                    int endIndex = ( i == rangeAcrossZones.LastZoneIndex ) ? rangeAcrossZones.LastPointIndex : matrix.NumberOfPoints - 1;

                                    // An empty middle or last matrix yields endIndex -1, and a
                                    // missing point index yields -1, so those zones add nothing.
                                    if( startIndex >= 0 && endIndex >= 0 )
                                    {
                                        DoubleRange curveRange = matrix.GetRange( index, alternativeVariable, startIndex, endIndex, axis.Preferences );
                                        // Each zone's range is merged into the running range, so
                                        // the result spans the alternative variable over all
                                        // selected points.
                                        range.Update( curveRange );
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return range;
        }

        private static PointRangeAcrossZones FindIndexRange( AxisDefinition axis, IVariableDisplay variable )
        {
            // those graphs elements will contain the starting graphs for the Original and Alternative variables
            GraphResultsMatrix firstMatrix = null;
            // -1 marks a point that was not found; the constructor call keeps -1, and Order and
            // GetRange both test for it.
            int firstIndex = -1;

            GraphResultsMatrix lastMatrix = null;
            int lastIndex = -1;

            // to better explain the following variables, a new term was introduced: Zone!
            // a Zone is defined as an interval between a pair of start/end markers
            // the results plotted in-between these markers are a zone

            // firstZoneIndex : index of the first Zone
            // lastZoneIndex : index of the last Zone
            int firstZoneIndex = -1;
            // The local lastZoneIndex is paired with the min point and becomes the result's
            // FirstZoneIndex, and the local firstZoneIndex is paired with the max point and
            // becomes LastZoneIndex.
            int lastZoneIndex = -1;

            GraphCurvesCollection curves = axis.Parent.Curves as GraphCurvesCollection;

            if ( curves != null )
            {
                // get ranges, in X variable, for each zone
                List<DoubleRange> ranges = GetXRanges( variable, axis.Preferences, curves, axis );

                // These are the bounds of the axis's current scale in the original variable,
                // without offset; the goal is to find which stored points lie at those two values.
                double min = axis.Scaling.CalculatedScaling.GetCachedMin( IncludeOffset.No );
                double max = axis.Scaling.CalculatedScaling.GetCachedMax( IncludeOffset.No );

                double minCurveCrossing = double.NaN;
                double maxCurveCrossing = double.NaN;

                List<int> zonesToCheckFirstVariable = new List<int>();
                List<int> zonesToCheckLastVariable = new List<int>();

                // A zone is a candidate for an end only when its visible range contains that
                // bound; undefined ranges take no part in any of the tracking below.
                for ( int zoneIndex = 0; zoneIndex < ranges.Count; zoneIndex++ )
                {
                    DoubleRange curveRange = ranges[ zoneIndex ];

                    if ( curveRange.Valid )
                    {
                        if ( curveRange.InRange( min ) )
                        {
                            zonesToCheckFirstVariable.Add( zoneIndex );
                        }

                        if ( curveRange.InRange( max ) )
                        {
                            zonesToCheckLastVariable.Add( zoneIndex );
                        }

                        // The local lastZoneIndex tracks the zone with the lowest Min; the strict
                        // comparison keeps the earlier zone on ties, e.g. mins 2, 0, 0 select zone
                        // 1.
                        if ( lastZoneIndex < 0 || curveRange.Min < minCurveCrossing )
                        {
                            lastZoneIndex = zoneIndex;
                            minCurveCrossing = curveRange.Min;
                        }

                        // The local firstZoneIndex moves to any zone with a new highest Max.
                        if ( firstZoneIndex < 0 || curveRange.Max > maxCurveCrossing )
                        {
                            firstZoneIndex = zoneIndex;
                            maxCurveCrossing = curveRange.Max;
                        }
                        else
                        {
                            // Otherwise it still moves to this later zone when this zone's Max
                            // lies between minCurveCrossing and maxCurveCrossing inclusive, while
                            // maxCurveCrossing keeps its old value.
                            if( DoubleRange.ValueGreaterThanOrEqual( curveRange.Max, minCurveCrossing) && DoubleRange.ValueLessThanOrEqual( curveRange.Max, maxCurveCrossing))
                                firstZoneIndex = zoneIndex;
                        }
                    }
                }

                // If the first or last point in the Original and Alternative variable are not included in any zone,
                // then the point yielding nearest value within the range from the min and max will be chosen
                if ( zonesToCheckFirstVariable.Count == 0 )
                {
                    // When no zone contains min, the fallback is the zone with the lowest Min, and
                    // min is clamped into that zone's range before the search.
                    if ( lastZoneIndex >= 0 )
                    {
                        // for firstCurvePointIndex, the point with the lowest value greater than lastCurveMin
                        firstIndex = FindValue( curves[ lastZoneIndex ] as GraphResultsMatrix, variable, ranges[ lastZoneIndex ], min, axis );
                        firstMatrix = curves[ lastZoneIndex ] as GraphResultsMatrix;
                    }
                }
                else
                {
                    // This overwrites lastZoneIndex with the zone of the closest match, or with -1
                    // when no candidate matrix holds the variable.
                    firstIndex = FindValue( curves, variable, zonesToCheckFirstVariable, ranges, min, axis, out firstMatrix, out lastZoneIndex );
                }

                if ( zonesToCheckLastVariable.Count == 0 )
                {
                    // The fallback for max mirrors the one for min, using the zone with the
                    // highest tracked Max.
                    if ( firstZoneIndex >= 0 )
                    {
                        // for lastCurvePointIndex, the point with the highest value lower than firstCurveMax
                        lastIndex = FindValue( curves[ firstZoneIndex ] as GraphResultsMatrix, variable, ranges[ firstZoneIndex ], max, axis );
                        lastMatrix = curves[ firstZoneIndex ] as GraphResultsMatrix;
                    }
                }
                else
                {
                    // As above, firstZoneIndex is overwritten with the chosen zone or with -1.
                    lastIndex = FindValue( curves, variable, zonesToCheckLastVariable, ranges, max, axis, out lastMatrix, out firstZoneIndex );
                }
            }

            // returns a range between a firstCurvePointIndex and a lastCurvePointIndex
            return new PointRangeAcrossZones( firstMatrix, firstIndex, lastZoneIndex, lastMatrix, lastIndex, firstZoneIndex );
        }

        // get range for a certain variable of each zone
        private static List<DoubleRange> GetXRanges( IVariableDisplay variable, IVariablePreferences preferences, IEnumerable<IGraphResultsMatrix> curves, AxisDefinition axis )
        {
            // id records the FileId of the first curve that holds the variable, not the FileId of
            // the first curve in the collection.
            bool isTheFirstOne = true;
            Guid id = Guid.Empty;
            List<DoubleRange> ranges = new List<DoubleRange>();

            // Exactly one entry is added per curve in enumeration order, so list positions line up
            // with curves[i] in the callers.
            foreach ( IGraphResultsMatrix curve in curves )
            {
                DoubleRange range = DoubleRange.Undefined;

                if ( !curve.IsSpecialCurve )
                {
                    GraphResultsMatrix matrix = curve as GraphResultsMatrix;

                    if ( matrix != null && matrix.ActiveResultsMatrix != null )
                    {
                        using ( Transaction.On( matrix.ActiveResultsMatrix ) )
                        {
                            int index;

                            if ( matrix.ContainsVariable( variable.Id, out index ) )
                            {
                                bool isLastCurveRange;

                                if ( isTheFirstOne )
                                {
                                    isLastCurveRange = true;
                                    id = curve.FileId;
                                    isTheFirstOne = false;
                                }
                                else
                                {
                                    // Later curves get a range only when they share that FileId;
                                    // curves from other files keep Undefined.
                                    isLastCurveRange = id == curve.FileId;
                                }

                                if ( isLastCurveRange )
                                    range = matrix.GetVisibleXRange( index, new CurveAxis( axis, variable, matrix ), new CurveAxis( axis, variable, matrix ), preferences );
                            }
                        }
                    }
                }

                // Skipped curves (special, not a GraphResultsMatrix, no active matrix, or no
                // variable) still add an Undefined entry to keep the positions aligned.
                ranges.Add( range );
            }

            return ranges;
        }

        private static int FindValue( GraphResultsMatrix matrix, IVariableDisplay variable, DoubleRange range, double value, AxisDefinition axis )
        {
            // Clamping keeps the search inside this zone's visible values, e.g. a min of -5
            // against a range 0..10 searches for 0.
            value = range.LimitValue( value );

            // The same variable is passed for both CurveAxis arguments, so the lookup is made on
            // the variable itself.
            if ( matrix.ContainsVariable( variable.Id, out int variableIndex ) )
                return matrix.FindPointIndex( value, variableIndex, new CurveAxis( axis, variable, matrix ), new CurveAxis( axis, variable, matrix ), axis.Preferences, out _ );

            return -1;
        }

        private static int FindValue( GraphCurvesCollection curves, IVariableDisplay variable, IList<int> zonesToCheck,
                                      List<DoubleRange> valueRanges, double value, AxisDefinition axis,
                                      out GraphResultsMatrix resultsMatrix, out int zoneIndex )
        {
            // These defaults are returned when no zone in zonesToCheck yields a match, giving
            // index -1, zone -1 and a null matrix.
            int index = -1;
            zoneIndex = -1;
            double distance = double.NaN;
            resultsMatrix = null;

            for ( int i = 0; i < zonesToCheck.Count; i++ )
            {
                GraphResultsMatrix matrix = curves[ zonesToCheck[ i ] ] as GraphResultsMatrix;

                if ( matrix != null )
                {
                    if ( matrix.ContainsVariable( variable.Id, out int locIndex ) )
                    {
                        // for the Original variable, we want the point at this distance or equal: distanceVariable > originalVariableMin
                        // for the Second variable, we want the point at this distance or less: distanceVariable < secondVariableMax
                        double limitedValue = valueRanges[ zonesToCheck[ i ] ].LimitValue( value );
                        // Example: value 5 with zone 0 (range 0..10, distance 0.2) and zone 2
                        // (range 3..8, distance 0.05) picks zone 2 and its point.
                        int newIndex = matrix.FindPointIndex( limitedValue, locIndex, new CurveAxis( axis, variable, matrix ), new CurveAxis( axis, variable, matrix ), axis.Preferences, out double locDistance );

                        // The strict comparison keeps the earlier zone when two distances are
                        // equal.
                        if ( double.IsNaN( distance ) || locDistance < distance )
                        {
                            distance = locDistance;
                            index = newIndex;
                            resultsMatrix = matrix;
                            zoneIndex = zonesToCheck[ i ];
                        }
                    }
                }
            }

            return index;
        }
    }

    // This class describes different points of information that are used for the Alternative scale :
    // FirstMatrix, the first curve, its index can be returned with the FirstPointIndex property.
    // lastMatrix, the second curve, its index can be returned with the LastPointIndex property.
    internal class PointRangeAcrossZones
    {
        /// <summary>
        /// Each end of the range is stored as a matrix, a point index in that matrix and a zone
        /// index into the curves collection; -1 means not found.
        /// </summary>
        private GraphResultsMatrix _firstMatrix;
        private int _firstPointIndex;
        private int _firstZoneIndex;

        private GraphResultsMatrix _lastMatrix;
        private int _lastPointIndex;
        private int _lastZoneIndex;

        /// <summary>
        /// The argument order matters because FindIndexRange passes its locals in swapped roles.
        /// </summary>
        public PointRangeAcrossZones( GraphResultsMatrix firstMatrix, int firstPointIndex, int firstZoneIndex, GraphResultsMatrix lastMatrix, int lastPointIndex, int lastZoneIndex )
        {
            _firstMatrix = firstMatrix;
            _firstPointIndex = firstPointIndex;
            _firstZoneIndex = firstZoneIndex;

            _lastMatrix = lastMatrix;
            _lastPointIndex = lastPointIndex;
            _lastZoneIndex = lastZoneIndex;
        }

        /// <summary>
        /// Order normalizes the range so that the first end never comes after the last end; it does
        /// nothing when any index is -1.
        /// </summary>
        public void Order()
        {
            if ( _firstPointIndex >= 0 && _lastPointIndex >= 0 && _firstZoneIndex >= 0 && _lastZoneIndex >= 0 )
            {
                // Within one zone, only the point indexes are swapped, e.g. first 80 and last 20
                // become 20 and 80, while the matrices stay as they were.
                if ( _firstZoneIndex == _lastZoneIndex )
                {
                    if ( _lastPointIndex < _firstPointIndex )
                    {
                        // swap index
                        int locIndex = LastPointIndex;
                        _lastPointIndex = FirstPointIndex;
                        _firstPointIndex = locIndex;
                    }
                }
                else
                {
                    // Across zones, the whole ends are swapped, e.g. zone 3 point 10 and zone 1
                    // point 50 become first zone 1 point 50 and last zone 3 point 10; point order
                    // inside each zone is then left as is.
                    if ( LastZoneIndex < FirstZoneIndex )
                    {
                        // swap index
                        int locIndex = LastZoneIndex;

                        // swap zone
                        int locPointIndex = LastPointIndex;
                        GraphResultsMatrix locMatrix = LastMatrix;

                        _lastZoneIndex = FirstZoneIndex;
                        _lastPointIndex = FirstPointIndex;
                        _lastMatrix = FirstMatrix;

                        _firstZoneIndex = locIndex;
                        _firstPointIndex = locPointIndex;
                        _firstMatrix = locMatrix;
                    }
                }
            }
        }

        public GraphResultsMatrix FirstMatrix
        {
            get { return _firstMatrix; }
        }

        public int FirstPointIndex
        {
            get { return _firstPointIndex; }
        }
        public int FirstZoneIndex
        {
            get { return _firstZoneIndex; }
        }
        public GraphResultsMatrix LastMatrix
        {
            get { return _lastMatrix; }
        }
        public int LastPointIndex
        {
            get { return _lastPointIndex; }
        }
        public int LastZoneIndex
        {
            get { return _lastZoneIndex; }
        }

        /// <summary>
        /// The text lists the four indexes but not the matrices.
        /// </summary>
        public override string ToString() {
            return string.Format( "FirstZoneIndex={0},LastZoneIndex={1}, FirstPointIndex={2},LastPointIndex={3}", FirstZoneIndex, LastZoneIndex, FirstPointIndex, LastPointIndex );
        }
    }
}
