/*
 * Provides the shared behaviour of wizard-style analysis steps that work on a two-column (x, y)
 * input matrix with two cursors. Each cursor's x limit sits in LimitParameters at its slot and its
 * y limit sits XCursorCount slots later. UpdateXCursorIndices re-sorts the slot mapping by x
 * whenever a limit changes, so logical end point 0 and 1 keep a stable order. The row-range,
 * interpolation and tangent helpers (two-point, windowed single-point, steepest-slope inflection)
 * read the cached matrix, which InitializeMatrixPointers sets from the step's input data during
 * BespokeInitializationEpilogue. The CheckForAndAdd methods append extra columns pulled from the
 * results zone by point number. CopyClippedInputMatrixToOutput trims the matrix and point numbers
 * to the cursor span after backing them up, and ReinstateInputMatrixAfterClipping restores them,
 * so the two must be called as a pair.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using TANotificationCenter;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.Analysis.Models
{
    /// <summary>
    /// Base for two-cursor wizards; subclasses call the tangent and column helpers below and may
    /// override OrderLimitsByIncreasingIndex to change how cursors are ordered on data whose x
    /// decreases.
    /// </summary>
    public class WizardStep : AnalysisStep
    {
        #region Protected fields

        /// <summary>
        /// Containes a reference to the main input.
        /// 
        /// NOTE: _matrix is the only member allowed to access 
        /// data using linear indexing.  Since this is the only data that
        /// can be worked on at any one time, all of the other loops
        /// progress over the index in _matrix instead of over the 
        /// elements of a scalar or vector being analyzed if an AnalysisStep
        /// is applied to multiple channels or vectors
        /// </summary>
        /// <see cref="AnalysisStep#_inputMatrices"/>
        protected AnalysisMatrix matrix;

        /// <summary>
        /// Contains a cache reference to the output matrix.
        /// </summary>
        /// <see cref="AnalysisStep#_outputMatrices"/>
        protected AnalysisMatrix outputMatrix;

        /// <summary>
        /// Used to determine if the csope of over the initial curve is negative.
        /// </summary>
        protected bool isNegative;

        /// <summary>
        /// Used to decide if the initial inflection point is known.
        /// </summary>
        protected bool inflectionKnown;

        /// <summary>
        /// Used when an initial inflection point is known.
        /// </summary>
        protected double inflectionX;

        /// <summary>
        /// Used to determine if clipping has been performed. 
        /// </summary>
        bool _clipped;

        /// <summary>
        /// Used to maintain a reference to the complete input
        /// matrix during cliping. 
        /// </summary>
        protected TAMatrix _backupInputMatrix;

        /// <summary>
        /// Used to maintain a reference to the complete point numbers input
        /// matrix during clipping.
        /// </summary>
        protected List<int> _backupInputPointNumbers;

        #endregion Protected fields

        #region Private fields

        /// <summary>
        /// The temperature variable used on the x-axis.
        /// </summary>
        protected Guid _temperatureVariableOnX;

        /// <summary>
        /// The x and y columns of the step's two-column matrix.
        /// </summary>
        protected const int ColumnX = 0;
        /// <summary>
        /// The tangent, interpolation and window helpers also index columns 0 and 1 directly, so
        /// these values must stay in step with them.
        /// </summary>
        protected const int ColumnY = 1;
        /// <summary>
        /// The limit parameters of the low and high x cursors.
        /// </summary>
        protected const int FixedLowLimit = 0;
        protected const int FixedHighLimit = 1;
        /// <summary>
        /// SampleSizeId searches the y variable's description for these substrings to pick the B or
        /// C sample-size id; if neither is found, the A id is used.
        /// </summary>
        private const string SampleBMarker = "SampleB";
        private const string SampleCMarker = "SampleC";

        /// <summary>
        /// Sample-size scalar ids for samples A, B and C; the SampleSizeId property chooses one per
        /// call.
        /// </summary>
        private Guid SampleSizeAId = new Guid(" 2C4B6EB9-FDA7-4FAA-802E-465430223DA1");
        private Guid SampleSizeBId = new Guid(" 214448f6-ca62-41eb-bfa7-1b00541f56aa");
        private Guid SampleSizeCId = new Guid(" ae03fc5c-6076-42c6-bbf7-62235a91dcf4");
        /// <summary>
        /// Sample-name scalar ids for samples A, B and C; SampleNameId chooses one from the
        /// weight-type scalar of the input zone.
        /// </summary>
        private Guid SampleNameAId = new Guid(" D467ABCA-26C2-4afa-8CE7-23E95909709D");
        private Guid SampleNameBId = new Guid(" ec33c316-033a-4f7f-89e7-9d9dbc10bf16");
        private Guid SampleNameCId = new Guid(" c512b3dd-88b0-4204-b295-157889d19912");

        #region Chosen Conventions

        /// <summary>
        /// The five weight-percent ids pair by list position with the five weight ids below;
        /// CheckForAndAddWeightAndWeightPercent relies on both lists keeping the same order so
        /// IndexOf in one list finds the partner in the other.
        /// </summary>
        private static Guid WeightPercentId = new Guid("c0b36bba-eefd-47ab-935c-906a39544545");
        private static Guid WeightAPercentId = new Guid("721F53F7-E018-4A7B-A0BF-F3BB515236CF");
        private static Guid WeightBPercentId = new Guid("0FE0FF4D-533C-4F73-B24F-E50A0FD16BA7");
        private static Guid WeightPercentBuoyancyId = new Guid("ebcc6130-47a2-44da-bddc-43bcf5ac7b0a");
        private static Guid WeightPercentBuoyancyAndVolumeId = new Guid("9B6AE38F-8433-422B-825C-20A02FBDFBD6");
        /// <summary>
        /// Weight ids, listed in the same order as their percent partners above.
        /// </summary>
        private static Guid WeightId = new Guid("dfa25aa2-994f-4a55-a124-ee48d589d382");
        private static Guid WeightAId = new Guid("cfd0bf9d-0f0e-44b9-84fb-0c8ae1f07a4b");
        private static Guid WeightBId = new Guid("6958a058-32ac-4534-b451-b6e93453f6e1");
        private static Guid WeightBuoyancyId = new Guid("60450db4-dd8d-4d19-80ea-624549685636");
        private static Guid WeightBuoyancyAndVolumeId = new Guid("3EDD8FEB-C8DE-4405-9C41-FA29945D8CA5");

        #endregion Chosen Conventions

        #endregion Private fields


        #region Properties and Methods to Support Consistent Usage of Pairs of Cursors

        /// <summary>
        /// Get the data for the provided reference point
        /// </summary>
        /// <param name="index">The zero-based index of the reference point to use to retieve data</param>
        /// <returns>The data for the provided reference point</returns>
        internal double GetEndPointX(int index)
        {
            // XCursorIndices maps a logical end point to the stored cursor slot, so after
            // UpdateXCursorIndices has sorted, index 0 reads whichever visible cursor has the
            // smallest x (or the largest when the order is reversed).
            return LimitParameters[XCursorIndices[index]].Value;
        }

        /// <summary>
        /// Get the data for the provided reference point
        /// </summary>
        /// <param name="index">The zero-based index of the reference point to use to retieve data</param>
        /// <returns>The data for the provided reference point</returns>
        internal double GetEndPointY(int index)
        {
            // Y limits follow all x limits in LimitParameters; with XCursorCount of 2, a cursor
            // stored in slot 1 keeps its y at parameter 3.
            return LimitParameters[XCursorIndices[index] + XCursorCount].Value;
        }

        /// <summary>
        /// Set the data for the provided reference point
        /// </summary>
        /// <param name="index">The zero-based index of the reference point to set</param>
        internal void SetEndPointX(int index, double value)
        {
           // Goes through the same slot mapping as GetEndPointX, so writing logical point 0
           // changes whichever stored cursor currently sorts first.
           LimitParameters[XCursorIndices[index]].Value = value;
        }

        /// <summary>
        /// Set the data for the provided reference point
        /// </summary>
        /// <param name="index">The zero-based index of the reference point to set</param>
        internal void SetEndPointY(int index, double value)
        {
             // Same offset rule as GetEndPointY: the y value is stored XCursorCount slots after
             // the cursor's x slot.
             LimitParameters[XCursorIndices[index] + XCursorCount].Value = value;
        }

        /// <summary>
        /// Set the data for the provided reference point from the curve
        /// </summary>
        /// <param name="index">The zero-based index of the reference point to set</param>
        internal void SetEndPointY(int index)
        {
            // Snaps the y limit onto the curve by interpolating column 1 at the end point's
            // current x; matrix must already be set by InitializeMatrixPointers.
            SetEndPointY(index, GetInterpolatedValue(GetEndPointX(index), 1));
        }
        #endregion Properties and Methods to Support Consistent Usage of Pairs of Cursors

        #region Properties and Methods for Specific Types of Wizards

        /// <summary>
        /// Stays NaN until BespokeInitializationEpilogue finds the factor scalar in the file's
        /// pool, so NaN means no factor was read.
        /// </summary>
        protected double NormalizingDimensionChangeFactor { get; set; } = double.NaN;
        #endregion Properties and Methods for Specific Types of Wizards

        #region Properties and Methods for Input and Output of Parameters

        /// <summary>
        /// Picks the id from the y variable's description: text with the B marker gives B, else
        /// text with the C marker gives C, else A. B is tested first, so a description holding both
        /// markers yields B.
        /// </summary>
        private Guid SampleSizeId
        {
            get
            {
                var id = SampleSizeAId;
                
                // The y axis variable is Variables[1]; the lookup result is used directly, so the
                // variable must be known to VariablesManager.
                var variable = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[1]);

                if (variable.Description.Contains(SampleBMarker))
                {
                    id = SampleSizeBId;
                }
                else if (variable.Description.Contains(SampleCMarker))
                {
                    id = SampleSizeCId;
                }

                return id;
            }
        }

        /// <summary>
        /// Reads the integer weight-type scalar from the input zone's pool: 1 selects the B name
        /// id, 2 selects C, and any other value or a missing scalar leaves A.
        /// </summary>
        private Guid SampleNameId
        {
            get
            {
                var weightTypeId = new Guid(" f1f7aaab-8f94-4123-baa1-4ed46d195893");
                var id = SampleNameAId;

                if (MatrixInputData.InputZone.ScalarPool.ContainsScalar(weightTypeId))
                {
                    // GetInt is read only after ContainsScalar confirms the scalar exists, so the
                    // indexer never sees an absent id.
                    var typeType = MatrixInputData.InputZone.ScalarPool[weightTypeId].GetInt();

                    if (typeType == 1)
                    {
                        id = SampleNameBId;
                    }
                    else if (typeType == 2)
                    {
                        id = SampleNameCId;
                    }
                }

                return id;
            }
        }

        /// <summary>
        /// Looks first in the file's sample scalar pool, then falls back to the zone's own pool;
        /// the result is NaN when the zone is null or neither pool holds the id. SampleSizeId is
        /// evaluated again for each check and read.
        /// </summary>
        protected double SampleSize
        {
            get
            {
                IResultsZone resultsZone = MatrixInputData.InputZone;
                double result = double.NaN;

                if (resultsZone != null )
                {
                    // Each link in the chain is null-checked in order, so a zone with no file or
                    // no sample drops through to the zone pool instead of failing.
                    if (resultsZone.File != null && resultsZone.File.Sample != null && resultsZone.File.Sample.ScalarPool.ContainsScalar(SampleSizeId))
                    {
                        result = resultsZone.File.Sample.ScalarPool[SampleSizeId].GetDouble();
                    }
                    else if (resultsZone.ScalarPool.ContainsScalar(SampleSizeId))
                    {
                        result = resultsZone.ScalarPool[SampleSizeId].GetDouble();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Only the file's sample pool is consulted here, with no zone-level fallback as SampleSize
        /// has; the result is an empty string when any link is null or the id is absent.
        /// </summary>
        protected string SampleName
        {
            get
            {
                IResultsZone resultsZone = MatrixInputData.InputZone;
                var result = string.Empty;

                if (resultsZone != null && resultsZone.File != null && resultsZone.File.Sample != null && resultsZone.File.Sample.ScalarPool.ContainsScalar(SampleNameId))
                {
                    result = resultsZone.File.Sample.ScalarPool[SampleNameId].GetString();
                }

                return result;
            }
        }

        /// <summary>
        /// Overwrites the Name scalar, when the bucket has one, with SampleName, so an empty string
        /// is written when no sample name is found.
        /// </summary>
        protected override void UpdateInputResultsScalars(ScalarBucket scalars)
        {
            if (scalars.Contains(ScalarIds.Name))
            {
                scalars[ScalarIds.Name].SetValue(SampleName);
            }
        }
        #endregion Properties and Methods for Input and Output of Parameters

        #region Constructors and All Things Tagged to Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public WizardStep(AnalysisModel model, AnalysisStepDefinition definition) : base(model, definition) { }

        internal WizardStep(AnalysisModel model) : base(model) { }

        #endregion Constructors and All Things Tagged to Constructor

        #region Methods Tied to Overridable Methods in Parent

        /// <summary>
        /// Converts the cursor row range into point numbers of the results zone in two hops:
        /// GetOriginalIndex maps rows of the current matrix back to rows of the input data, then
        /// InputDataPointNumbers[0] maps those rows to point numbers. When no range is found, the
        /// array from GetXIndexRange is returned as it came.
        /// </summary>
        public int[] GetXIndexRangeOriginalPointNumbers(int endPoint1, int endPoint2, bool useYAlso = true)
        {
            var indexRange = GetXIndexRange(endPoint1, endPoint2, useYAlso);
            if (RangeFound(indexRange)) {
                // Both ends are converted on their own, so the order of the two entries from
                // GetXIndexRange is kept.
                indexRange[0] = matrix.GetOriginalIndex(indexRange[0]);
                indexRange[1] = matrix.GetOriginalIndex(indexRange[1]);
                indexRange[0] = MatrixInputData.InputDataPointNumbers[0][indexRange[0]];
                indexRange[1] = MatrixInputData.InputDataPointNumbers[0][indexRange[1]];
            }
            return indexRange;
        }

        /// <summary>
        /// Asks the matrix for the row range between two logical end points on column 0, passing
        /// each end point's y along for the y variables named by YVariableIndexLimitsApplyTo, or
        /// NaN in place of y when useYAlso is false.
        /// </summary>
        public int[] GetXIndexRange(int endPoint1, int endPoint2, bool useYAlso = true)
        {
            return matrix.IndexOf(0, 
                                  MatrixInputData.YVariableIndexLimitsApplyTo,
                                  GetEndPointX(endPoint1), useYAlso ? GetEndPointY(endPoint1) : double.NaN, 
                                  GetEndPointX(endPoint2), useYAlso ? GetEndPointY(endPoint2) : double.NaN);
        }

        /// <summary>
        /// Callers treat any length other than two as no range found and skip the work that needs
        /// one.
        /// </summary>
        protected bool RangeFound(int[] indices)
        {
            return indices.Length == 2;
        }

        /// <summary>
        /// Row of a single end point looked up by its x and y; DoSinglePointTangent treats -1 as
        /// not found.
        /// </summary>
        protected int GetXIndex(int endPoint)
        {
            return matrix.IndexOf(0, 
                                  MatrixInputData.YVariableIndexLimitsApplyTo,
                                  GetEndPointX(endPoint), GetEndPointY(endPoint));
        }

        /// <summary>
        /// Grows a row range outward from centerPoint while each next row's x stays within
        /// acceptableRange of a reference x. Example with rows at x 0,1,2,3,4, centre row 2,
        /// xWindow 3 and Both: the downward pass accepts x 1 (1 &lt; 1.5) and stops at x 0; the
        /// upward pass, measured from x 1 with the full window, accepts x 2 and 3 and stops at x 4
        /// (3 is not &lt; 3), giving rows 1 to 3.
        /// </summary>
        private int[] GetWindowRangeOnX(int centerPoint, TangentWindowDirection windowDirection, double xWindow)
        {
            // A one-sided window uses the full xWindow; Both starts with half of it for the
            // downward pass.
            double acceptableRange = windowDirection == TangentWindowDirection.Both ? xWindow / 2 : xWindow;
            double last = matrix[centerPoint, 0];
            int[] indexRange = new int[] { centerPoint, centerPoint };

            // IncreasingIndex skips the downward pass and DecreasingIndex skips the upward pass,
            // so that side of the range stays at centerPoint.
            int startIdx = windowDirection == TangentWindowDirection.IncreasingIndex ? 1 : 0;
            // First time through (idx=0) we'll decrease the range until we move more than xWindow
            // Second time through (idx=1) we'll increase the range until we move more than xWindow (if doing this direction)
            int endIdx = windowDirection == TangentWindowDirection.DecreasingIndex ? 0 : 1;
            for (int idx = startIdx; idx <= endIdx; idx++)
            {
                // The first time through, if we're doing both, we keep acceptableRange at xWindow/2 to
                // allow for checking positive index against start index from above.
                if (windowDirection == TangentWindowDirection.Both && 1 == idx)
                {
                    // Measuring the upward pass from the lowest accepted x keeps the whole span
                    // below xWindow instead of up to xWindow on each side.
                    last = matrix[indexRange[0], 0];
                    // Since the last X value is from the min X, and we're going in the max X direction,
                    // we extend this acceptable range to the full.
                    acceptableRange = xWindow;
                }

                // Pass 0 steps toward lower rows and pass 1 toward higher rows.
                int adjustment = 0 == idx ? -1 : 1;
                bool inspectPrev = true;
                while (inspectPrev)
                {
                    inspectPrev = false;
                    // The walk stops at either matrix edge or at the first row outside the window;
                    // no row is skipped, so the range is contiguous.
                    int curIdx = indexRange[idx] + adjustment;
                    if (curIdx >= 0 && curIdx < matrix.RowCount)
                    {
                        double thisX = matrix[curIdx, 0];
                        if (Math.Abs(thisX - last) < acceptableRange)
                        {
                            indexRange[idx] = curIdx;
                            inspectPrev = true;
                        }
                    }
                }
            }

            return indexRange;
        }

        /// <summary>
        /// Returns only the first index IndexOf reports for x on column 0; GetXIndices returns the
        /// whole array.
        /// </summary>
        protected int GetXIndex(double x)
        {
            int[] result;
            matrix.IndexOf(0, x, false, out result);
            return result[0];
        }

        protected int[] GetXIndices(double x)
        {
            int[] result;
            matrix.IndexOf(0, x, false, out result);
            return result;
        }


        /// <summary>
        /// Linearly interpolates yColumn at x between the bracketing rows IndexOf returns. When
        /// both indices are the same row, the pair is widened to the previous row, or at row 0 to
        /// the next row, so two distinct rows are used whenever there is more than one. Example:
        /// rows (10, 2) and (20, 6) at x 15 give 2 + 4 * 5 / 10 = 4.
        /// </summary>
        protected double GetInterpolatedValue(double x, int xColumn, int yColumn)
        {
            // An empty matrix returns NaN before any row is read.
            if (matrix.RowCount == 0)
            {
                return double.NaN;
            }

            int[] indices;
            matrix.IndexOf(xColumn, x, false, out indices);
            if (indices[0] == indices[1])
            {
                if (indices[0] != 0)
                {
                    indices[0]--;
                }
                else if (indices[1] != matrix.RowCount - 1)
                {
                    indices[1]++;
                }
            }

            double x1 = matrix[indices[0], xColumn];
            double x2 = matrix[indices[1], xColumn];
            double y1 = matrix[indices[0], yColumn];
            double y2 = matrix[indices[1], yColumn];
            // Equal x values give the average of the two y values instead of dividing by zero;
            // with a single row both indices stay 0 and that row's y is returned.
            double result = (x1 == x2) ? (y1 + y2) / 2 : y1 + ((y2 - y1) * (x - x1) / (x2 - x1));
            return result;
        }

        /// <summary>
        /// Uses column 0 as x, the layout of the step's two-column matrix.
        /// </summary>
        protected double GetInterpolatedValue(double x, int yColumn)
        {
            return GetInterpolatedValue(x, 0, yColumn);
        }

        protected void SetInitialEndPointXValues(List<int> indices)
        {
        }

        #endregion Methods Tied to Overridable Methods in Parent

        #region Locally Defined Methods Related to Aynthesizing Correct Output

        /// <summary>
        /// Length of the segment from row index to index + 1 after dividing dx by xRange and dy by
        /// yRange, so x and y weigh alike whatever their units. Example: a step of (1, 2) with
        /// ranges 4 and 8 gives sqrt(0.0625 + 0.0625), about 0.354. Row index + 1 must exist.
        /// </summary>
        protected double GetVectorLengthWinUA(int index, double xRange, double yRange)
        {
            double x1 = matrix[index, 0];
            double y1 = matrix[index, 1];
            double x2 = matrix[index + 1, 0];
            double y2 = matrix[index + 1, 1];
            double dX = (x2 - x1) / xRange;
            double dY = (y2 - y1) / yRange;
            double length = Math.Sqrt((dX * dX) + (dY * dY));
            return length;
        }

        /// <summary>
        /// Builds Statistics over every row between the two end points inclusive, column 0 as x and
        /// 1 as y, starting at the first row with a count of last - first + 1; null when no range
        /// is found.
        /// </summary>
        protected Statistics DoTwoPointTangent(int endPoint1, int endPoint2)
        {
            Statistics result = null;
            var indexRange = GetXIndexRange(endPoint1, endPoint2);
            if (RangeFound(indexRange))
            {
                result = new Statistics(matrix, 0, 1, indexRange[1] - indexRange[0] + 1, indexRange[0]);
            }
            return result;
        }

        /// <summary>
        /// Method to provide the Tangent Parameters around a single end point.
        /// 
        /// Note that the fitted window is contrained to one eighth of the provided x-axis range.
        /// </summary>
        protected Statistics DoSinglePointTangent(int endPoint, TangentWindowDirection windowDirection, double fullXRange)
        {
            Statistics result = null;

            // Row of the end point; -1 leaves the result null.
            int pointIndex = GetXIndex(endPoint);

            if (pointIndex != -1)
            {
                // The window is one eighth of fullXRange; e.g. fullXRange 400 gives a 50-wide
                // window, which Both splits as 25 below the centre and the rest above.
                int[] indexRange = GetWindowRangeOnX(pointIndex, windowDirection, fullXRange / 8);
                result = new Statistics(matrix, 0, 1, indexRange[1] - indexRange[0] + 1, indexRange[0]);
            }

            return result;
        }

        /// <summary>
        /// used in selecting the segment.
        /// </summary>
        protected enum InflectionSlopeSign
        {
            /// <summary>
            /// The any type
            /// </summary>
            Any = 0,

            /// <summary>
            /// The positive type
            /// </summary>
            Positive = 1,

            /// <summary>
            /// The negative type
            /// </summary>
            Negative = 2
        };


        /// <summary>
        /// Method to provide the Tangent Parameters at the inflection.
        /// 
        /// Uses all of the data enclosed within the endpoint areas and finds the tangent
        /// of the range subset of that portion of the curve with the steepest slope
        /// </summary>
        protected Statistics DoInflectionTangent(double x1, double y1, double x2, double y2, InflectionSlopeSign sign = InflectionSlopeSign.Any)
        {
            // Starts as an empty Statistics, which is returned unchanged when the coordinates
            // enclose no range.
            Statistics result = new Statistics(null);
            // Looks up rows from the given coordinates with y on column 1, not from cursor slots
            // as GetXIndexRange does.
            int[] indices = matrix.IndexOf(0, 1, x1, y1, x2, y2);
            if (RangeFound(indices))
            {
                int minIdx = indices[0];
                int maxIdx = indices[1];

                double denom = 0;
                // Both ranges come from the span's first and last rows, so segment lengths are
                // scaled against its end-to-end extent.
                double xRange = Math.Abs(matrix[maxIdx, 0] - matrix[minIdx, 0]);
                double yRange = Math.Abs(matrix[maxIdx, 1] - matrix[minIdx, 1]);
                // Sums the scaled length of every segment in the span to get the total curve
                // length.
                for (int idx = minIdx; idx < maxIdx; idx++)
                {
                    double length = GetVectorLengthWinUA(idx, xRange, yRange);
                    denom += length;
                }
                // The reach is one sixteenth of the total scaled length (an eighth, halved): e.g.
                // a total of 2.0 gives 0.125. It bounds the curve kept both behind and ahead of
                // each row, so each window spans about an eighth of the curve.
                denom *= (1.0 / 8.0) / 2;

                Statistics slope = new Statistics();

                int addIdx = minIdx;
                double subLen = 0;
                double origX = matrix[minIdx, 0];
                double origY = matrix[minIdx, 1];
                // The first row seeds the sliding window; origX and origY track the oldest point
                // still in it, which is row addIdx.
                slope.AddPoint(origX, origY);

                // incIdx is the newest row in the window and incDist the scaled length from the
                // current row ahead to it.
                int incIdx = minIdx;
                double incDist = 0;
                bool first = true;
                for (int idx = minIdx; idx <= maxIdx; idx++)
                {
                    if (idx > minIdx)
                    {
                        // Moving the centre forward by one segment adds that length to the part
                        // behind it and takes it off the part ahead.
                        double length = GetVectorLengthWinUA(idx - 1, xRange, yRange);
                        subLen += length;
                        incDist -= length;
                    }

                    // Drops the oldest points until no more than the reach lies behind the current
                    // row.
                    while (subLen > denom)
                    {
                        slope.RemovePoint(origX, origY);
                        subLen -= GetVectorLengthWinUA(addIdx, xRange, yRange);
                        addIdx++;
                        origX = matrix[addIdx, 0];
                        origY = matrix[addIdx, 1];
                    }

                    bool adding;
                    do
                    {
                        adding = false;
                        // The leading edge stops at maxIdx, the last row of the range.
                        if (incIdx < maxIdx)
                        {
                            double nextX = matrix[incIdx + 1, 0];
                            double length = GetVectorLengthWinUA(incIdx, xRange, yRange);
                            // Extends ahead while the next segment keeps the lead under the reach;
                            // the incIdx == idx test forces at least one point past the current
                            // row, except at maxIdx where no row remains.
                            if (incDist + length < denom || incIdx == idx)
                            {
                                incIdx++;
                                incDist += length;
                                double nx = nextX;
                                double ny = matrix[incIdx, 1];
                                slope.AddPoint(nx, ny);
                                adding = true;
                            }
                        }
                    } while (adding);

                    bool newSlopeValid;
                    // The first window is accepted as is; later ones replace the best only if
                    // steeper in absolute value (Any), more negative (Negative) or more positive
                    // (Positive).
                    if (first)
                    {
                        newSlopeValid = true;
                    }
                    else
                    {
                        newSlopeValid = (InflectionSlopeSign.Any == sign && Math.Abs(slope.Slope) > Math.Abs(result.Slope)) ||
                            (InflectionSlopeSign.Negative == sign && slope.Slope < result.Slope) ||
                            (InflectionSlopeSign.Positive == sign && slope.Slope > result.Slope);
                    }

                    if (newSlopeValid)
                    {
                        // CopyFrom refills result with the best window's contents while result
                        // stays the same object; inflectionX keeps the x of that window's centre
                        // row.
                        result.CopyFrom(slope);
                        first = false;
                        inflectionX = matrix[idx, 0];
                    }
                }
                // Set only when a range was found, after the scan has left inflectionX at the
                // centre of the chosen window.
                inflectionKnown = true;
            }

            return result;
        }

        #region WizardTypesCalculatingTAVectors
        // May be used to support calculating from inflection
        protected void AddVariableAndValuesToInputZone(Guid variable, TAVector values)
        {
            // The input zone must be an IResultsZoneMain for this cast to give the results matrix.
            ResultsMatrix resultsMatrix = ((IResultsZoneMain)MatrixInputData.InputZone).Matrix;

            // Column creation, value writes and the change event all happen inside one transaction
            // on the results matrix. Values are written to the point numbers in
            // InputDataPointNumbers[0] for matrix.RowCount rows, so values must be in the same row
            // order as matrix.
            using (Transaction t = Transaction.On(resultsMatrix))
            {
                // The column is created only when absent, so a second call overwrites the values
                // of the existing variable.
                if (!resultsMatrix.ContainsVariable(variable))
                {
                    resultsMatrix.AddVariable(variable, ValueStorageType.Double, ResultsColumn.IsCalculated.No,
                        ResultsColumn.DefaultValueType.Zero, false);
                }

                // Add wizard values to zone
                resultsMatrix.SetValues(resultsMatrix.GetVariableIndex(variable),
                    MatrixInputData.InputDataPointNumbers[0].ToArray(),
                    matrix.RowCount, values.ToArray(), FromExperiment.Yes);

                //Update displayed table widgets
                resultsMatrix.Events.Changed(new ModifiedPointValuesEventArgs(new PointRange(0, resultsMatrix.PointCount)));
            }
        }

        /// <summary>
        /// Defaults to the standard temperature variable but switches to the x variable when its
        /// unit converter type is Temperature, so an x axis measured in temperature is read
        /// directly.
        /// </summary>
        protected void InitializeTemperatureVariable()
        {
            // default to temperature
            _temperatureVariableOnX = VariableConstants.Temperature;

            // override if x-axis is not temperature but still temperature -- e.g. ramped isotherm
            Variable variable = VariablesManager.Instance.FindVariable(MatrixInputData.Variables[0]);
            // An unknown x variable keeps the default.
            if (null != variable && variable.UnitType.ConverterType == "Temperature")
            {
                _temperatureVariableOnX = MatrixInputData.Variables[0];
            }
        }

        /// <summary>
        /// Appends two columns, time then temperature, after the existing ones, filled row by row
        /// through the row's point number. If either is missing it logs an error and returns false,
        /// unless addNaNColumnIfNotPresent is set, in which case the missing one is filled with
        /// NaN. With a null zone nothing is added and true is returned.
        /// </summary>
        protected bool CheckForAndAddTimeAndTemperature(bool addNaNColumnIfNotPresent = false)
        {
            bool result = true;

            // Guid.Empty means InitializeTemperatureVariable has not run yet for this step.
            if (_temperatureVariableOnX == Guid.Empty)
            {
                InitializeTemperatureVariable();
            }

            IResultsZone resultsZone = MatrixInputData.InputZone;
            if (null != resultsZone)
            {
                bool hasTime = resultsZone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds);
                bool hasTemp = resultsZone.Matrix.ContainsVariable(_temperatureVariableOnX);

                if ((!hasTemp || !hasTime) && !addNaNColumnIfNotPresent)
                {
                    _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorTemperatureOrTimeMissing);
                    return false;
                }

                // Add Time and Temperature
                matrix.ColumnCount += 2;
                // For a two-column matrix these become columns 2 and 3.
                int timeColumn = matrix.ColumnCount - 2;
                int tempColumn = matrix.ColumnCount - 1;
                for (int row = 0; row < matrix.RowCount; row++)
                {
                    // Row r of matrix stands for point number InputDataPointNumbers[0][r], so the
                    // list and the matrix must stay aligned; clipping trims both together for this
                    // reason.
                    int pointNumber = MatrixInputData.InputDataPointNumbers[0][row];
                    matrix[row, timeColumn] = hasTime ? resultsZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber) : Double.NaN;
                    matrix[row, tempColumn] = hasTemp ? resultsZone.Matrix.GetDouble(_temperatureVariableOnX, pointNumber) : Double.NaN;
                }
            }

            return result;
        }

        /// <summary>
        /// When y is a weight, weightColumn is 1 and its paired percent is appended as the last
        /// column; when y is a weight percent, the roles swap. If y is in neither list, both
        /// outputs stay -1 and true is returned. checkOnly sets the y-side column and reports a
        /// missing partner without adding data.
        /// </summary>
        protected bool CheckForAndAddWeightAndWeightPercent(out int weightColumn, out int weightPercentColumn, bool checkOnly)
        {
            bool result = true;
            weightColumn = -1;
            weightPercentColumn = -1;

            IResultsZone resultsZone = MatrixInputData.InputZone;
            Guid y = MatrixInputData.Variables[1];
            List<Guid> weights = new List<Guid> { WeightId, WeightAId, WeightBId, WeightBuoyancyId, WeightBuoyancyAndVolumeId };
            List<Guid> weightPercents = new List<Guid> { WeightPercentId, WeightAPercentId, WeightBPercentId, WeightPercentBuoyancyId, WeightPercentBuoyancyAndVolumeId };
            // When _deserialized is set, no data is copied; the partner column is taken to be
            // present already as the last column of matrix.
            if (!_deserialized)
            {
                if (weights.Contains(y))
                {
                    // Same position in both lists pairs a weight with its percent; e.g. the second
                    // weight id maps to the second percent id.
                    Guid weightPercentVariable = weightPercents[weights.IndexOf(y)];

                    weightColumn = 1;

                    if (resultsZone.Matrix.ContainsVariable(weightPercentVariable))
                    {
                        if (!checkOnly)
                        {
                            // Add Weight Percent data
                            matrix.ColumnCount += 1;
                            // The partner is appended last, the position the deserialized branch
                            // later assumes.
                            weightPercentColumn = matrix.ColumnCount - 1;
                            for (int row = 0; row < matrix.RowCount; row++)
                            {
                                int pointNumber = MatrixInputData.InputDataPointNumbers[0][row];
                                matrix[row, weightPercentColumn] = resultsZone.Matrix.GetDouble(weightPercentVariable, pointNumber);
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }

                if (weightPercents.Contains(y))
                {
                    Guid weightVariable = weights[weightPercents.IndexOf(y)];
                    weightPercentColumn = 1;

                    if (resultsZone.Matrix.ContainsVariable(weightVariable))
                    {
                        if (!checkOnly)
                        {
                            // Add Weight data
                            matrix.ColumnCount += 1;
                            weightColumn = matrix.ColumnCount - 1;
                            for (int row = 0; row < matrix.RowCount; row++)
                            {
                                int pointNumber = MatrixInputData.InputDataPointNumbers[0][row];
                                matrix[row, weightColumn] = resultsZone.Matrix.GetDouble(weightVariable, pointNumber);
                            }
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                // A missing partner variable is reported with one error entry for the call.
                if (!result)
                {
                    _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorWeightOrWeightPercentMissing);
                }
            }
            else
            {
                if (!checkOnly)
                {
                    if (weights.Contains(y))
                    {
                        Guid weightPercentVariable = weightPercents[weights.IndexOf(y)];

                        weightColumn = 1;

                        if (resultsZone.Matrix.ContainsVariable(weightPercentVariable))
                        {
                            // Points at the last column, where the non-deserialized branch appends
                            // the partner.
                            weightPercentColumn = matrix.ColumnCount - 1;
                        }
                    }
                    if (weightPercents.Contains(y))
                    {
                        Guid weightVariable = weights[weightPercents.IndexOf(y)];
                        weightPercentColumn = 1;

                        if (resultsZone.Matrix.ContainsVariable(weightVariable))
                        {
                            weightColumn = matrix.ColumnCount - 1;
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Check for storage modulus, loss modulus, and tan delta.
        /// Added the values as columns in the result and return
        /// the ID's for the variables chosen.
        /// </summary>
        protected bool CheckForAndAddStorageModulusLossModulusAndTanDelta(out Guid storageModulusVariableId, out Guid lossModulusVariableId)
        {
            // Both ids start empty, so callers get Guid.Empty when there is no results matrix.
            storageModulusVariableId = Guid.Empty;
            lossModulusVariableId = Guid.Empty;

            // A null input zone gives a null matrix here, and the method then returns true with
            // nothing added.
            ResultsMatrix resultsMatrix = ((IResultsZoneMain)MatrixInputData.InputZone)?.Matrix;
            if (resultsMatrix is not null)
            {
                List<Guid> variableIds = resultsMatrix.GetVariables();
                // The ids found among the matrix's own variables are the ones used for the columns
                // and returned through the out parameters.
                storageModulusVariableId = VariablesManager.Instance.GetEquivalent(VariableConstants.GPrime, variableIds);
                bool hasStorageModulus = resultsMatrix.ContainsVariable(storageModulusVariableId);

                lossModulusVariableId = VariablesManager.Instance.GetEquivalent(VariableConstants.GDoublePrime, variableIds);
                bool hasLossModulus = resultsMatrix.ContainsVariable(lossModulusVariableId);

                bool hasTanDelta = resultsMatrix.ContainsVariable(VariableConstants.TanDelta);

                // Storage Modulus, Loss Modulus, and Tan Delta are all required since we don't know which will 
                // be used in the actual analysis implementation.
                if (!hasStorageModulus || !hasLossModulus || !hasTanDelta)
                {
                    _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorStorageModulusLossModulusOrTanDeltaMissing);
                    return false;
                }

                // Add Storage Modulus, Loss Modulus, and Tan Delta
                matrix.ColumnCount += 3;
                // The three new columns follow the existing ones in the order storage, loss, tan
                // delta.
                int storageModulusColumn = matrix.ColumnCount - 3;
                int lossModulusColumn = matrix.ColumnCount - 2;
                int tanDeltaColumn = matrix.ColumnCount - 1;
                IReadOnlyList<int> pointNumbers = MatrixInputData.InputDataPointNumbers[0];
                // The row count is read once, before any writes, since the loop only fills
                // existing rows.
                for (int row = 0, size = matrix.RowCount; row < size; row++)
                {
                    int pointNumber = pointNumbers[row];
                    matrix[row, storageModulusColumn] = resultsMatrix.GetDouble(storageModulusVariableId, pointNumber);
                    matrix[row, lossModulusColumn] = resultsMatrix.GetDouble(lossModulusVariableId, pointNumber);
                    matrix[row, tanDeltaColumn] = resultsMatrix.GetDouble(VariableConstants.TanDelta, pointNumber);
                }
            }
            return true;
        }

        /// <summary>
        /// Appends a single time column filled through the point numbers; when time is missing it
        /// logs an error and returns false without touching the matrix. A null zone returns true.
        /// </summary>
        protected bool CheckForAndAddTime()
        {
            bool result = true;

            IResultsZone resultsZone = MatrixInputData.InputZone;
            if (null != resultsZone)
            {
                bool hasTime = resultsZone.Matrix.ContainsVariable(VariableConstants.ExperimentTimeSeconds);
                if (!hasTime)
                {
                    _model.Errors.Add(AnalysisErrorType.StepError, Properties.Resources.AnalysisErrorTimeMissing);
                    result = false;
                }
                else
                {
                    // Add Time
                    matrix.ColumnCount += 1;
                    int timeColumn = matrix.ColumnCount - 1;
                    for (int row = 0; row < matrix.RowCount; row++)
                    {
                        int pointNumber = MatrixInputData.InputDataPointNumbers[0][row];
                        matrix[row, timeColumn] = resultsZone.Matrix.GetDouble(VariableConstants.ExperimentTimeSeconds, pointNumber);
                    }
                }
            }

            return result;
        }
        #endregion WizardTypesCalculatingTAVectors
        #endregion Locally Defined Methods Related to Aynthesizing Correct Output

        #region Methods Override in Child Classes

        /// <summary>
        /// Calls the base with overrideInput forced to true. When copying from another WizardStep
        /// that holds a clipping backup, this step's matrix and point numbers are replaced by that
        /// unclipped backup, so it starts from the full curve rather than the other step's clipped
        /// rows. The prologue and epilogue then rerun; any failure returns false.
        /// </summary>
        internal override bool CopyInputDataFrom(AnalysisStep step, bool ignoreLimits = false, bool overrideInput = true)
        {
            bool result = base.CopyInputDataFrom(step, ignoreLimits, true);
            if (result)
            {
                if (step is WizardStep wizard)
                {
                    // Need to clear output and redo input using tangent step output (from earlier Step) to initialize first tangent step.
                    if (overrideInput && wizard._backupInputMatrix != null && wizard._backupInputPointNumbers != null)
                    {
                        // matrix is still the reference cached by an earlier
                        // InitializeMatrixPointers call, so the backup is copied into that object.
                        matrix.CopyFrom(wizard._backupInputMatrix);
                        // Clearing and refilling in place keeps the list that MatrixInputData
                        // holds as the same object, aligned with the restored rows.
                        MatrixInputData.InputDataPointNumbers[0].Clear();
                        MatrixInputData.InputDataPointNumbers[0].AddRange(wizard._backupInputPointNumbers);
                    }
                }

                result = BespokeInitializationPrologue(MatrixInputData.InputZone, MatrixInputData.Variables);
                if (result)
                {
                    result = BespokeInitializationEpilogue();
                }
            }
            return result;
        }

        /// <summary>
        /// Refreshes matrix and outputMatrix first, then reads the normalizing factor when the
        /// zone, its file and the scalar all exist; otherwise the factor keeps its previous value.
        /// Returns true in every case.
        /// </summary>
        protected override bool BespokeInitializationEpilogue()
        {
            InitializeMatrixPointers();

            var resultsZone = MatrixInputData.InputZone;
            if (resultsZone is not null)
            {
                var id = new Guid(" 1709c28c-a94e-4c1f-b522-c56cc756e85c");
                
                if (resultsZone.File is not null && resultsZone.File.ScalarPool.ContainsScalar(id))
                {
                    NormalizingDimensionChangeFactor = resultsZone.File.ScalarPool[id].GetDouble();
                }
            }
            
            return true;
        }

        /// <summary>
        /// Setting the state also tells the model the cursor list changed, since
        /// XCursorParametersVisible and XCursorParametersEnabled depend on State.
        /// </summary>
        public override AnalysisStepState State
        {
            get
            {
                return base.State;
            }
            set
            {
                base.State = value;
                _model.OnCursorListChanged();
            }
        }

        public override bool SupportsPointValues => false;

        public override bool IsWizard => true;

        /// <summary>
        /// A subclass returning true has UpdateXCursorIndices reverse the sorted cursor order when
        /// x decreases along the data.
        /// </summary>
        public virtual bool OrderLimitsByIncreasingIndex => false;

        /// <summary>
        /// Any limit value change re-sorts the cursor mapping, so the logical end points follow the
        /// cursors' new x order.
        /// </summary>
        internal override void SetParameter(AnalysisParameterType type, int index, double value)
        {
            base.SetParameter(type, index, value);
            if (type == AnalysisParameterType.LimitValue)
            {
                UpdateXCursorIndices();
            }
        }

        /// <summary>
        /// UpdateXCursorIndices
        /// 
        /// Ensures that the appropriate indexing of the parameters persists across all uses of 
        /// LimitParameters. This allows the GUI to organize as needed to return the 
        /// 0 and 1 point values. 
        /// </summary>
        protected override void UpdateXCursorIndices()
        {
            // Created on first use with one identity entry per cursor.
            if (xCursorIndices == null)
            {
                xCursorIndices = new List<int>(XCursorCount);
                for (int i = 0; i < XCursorCount; i++)
                {
                    xCursorIndices.Add(i);
                }
            }

            // Reset to identity before sorting so every cursor, including hidden ones, starts at
            // its own slot.
            for (int i = 0; i < XCursorCount; i++)
            {
                xCursorIndices[i] = i;
            }

            var visibleIndices = XCursorParametersVisible;
            int count = visibleIndices.Count;
            double[] xs = new double[count];
            int[] sortWrapper = new int[count];
            for (int i = 0; i < count; i++)
            {
                // GetEndPointX goes through xCursorIndices, which is identity at this point, so
                // each value is the cursor's own stored x.
                xs[i] = GetEndPointX(visibleIndices[i]);
                sortWrapper[i] = visibleIndices[i];
            }
            // Here we sort by X location, to be followed by optional re-sort for decreasing X.
            Array.Sort(xs, sortWrapper);
            // Reversal happens only when both the data's x decreases and the subclass asks for
            // ordering by increasing index.
            if (MatrixInputData.DecreasingX && OrderLimitsByIncreasingIndex)
            {
                Array.Reverse(sortWrapper);
            }

            // Visible positions receive the sorted slots in order while hidden ones keep identity;
            // with no visible cursors, during data selection, the mapping stays identity.
            int sortedIdx = 0;
            count = XCursorCount;
            for (int i = 0; i < count; i++)
            {
                if (visibleIndices.Contains(i))
                {
                    xCursorIndices[i] = sortWrapper[sortedIdx++];
                }
                else
                {
                    xCursorIndices[i] = i;
                }
            }
        }

        /// <summary>
        /// Get XCursorParametersTooltip
        /// </summary>
        public override string[] XCursorParametersTooltip
        {
            get
            {
                // One entry per cursor, each formatted from the Cursor resource with the model
                // name, so every entry has the same text.
                var result = new string[XCursorCount];
                string name = _model.Name;
                for (int idx = 0; idx < XCursorCount; ++idx)
                {
                    result[idx] = String.Format(Properties.Resources.Cursor, name);
                }
                return result;
            }
        }

        /// <summary>
        /// Get the secondary XCursorParametersTooltip
        /// </summary>
        public override string[] SecondaryXCursorParametersTooltip
        {
            get
            {
                // Same text as the primary tooltips, sized by SecondaryXCursorCount.
                var result = new string[SecondaryXCursorCount];
                string name = _model.Name;
                for (int idx = 0; idx < SecondaryXCursorCount; ++idx)
                {
                    result[idx] = String.Format(Properties.Resources.Cursor, name);
                }
                return result;
            }
        }

        /// <summary>
        /// Get the tertiary XCursorParametersTooltip
        /// </summary>
        public override string[] TertiaryXCursorParametersTooltip
        {
            get
            {
                // Same text again, sized by TertiaryXCursorCount.
                var result = new string[TertiaryXCursorCount];
                string name = _model.Name;
                for (int idx = 0; idx < TertiaryXCursorCount; ++idx)
                {
                    result[idx] = String.Format(Properties.Resources.Cursor, name);
                }
                return result;
            }
        }

        /// <summary>
        /// XCursorParametersVisible
        /// </summary>
        public override List<int> XCursorParametersVisible
        {
            get
            {
                // A new list on every get; cursors 0 and 1 are listed in every state except
                // SelectingData.
                var result = new List<int>();

                // Both cursors are hidden while data is being selected.
                if (State != AnalysisStepState.SelectingData)
                {
                    result.Add(0);
                    result.Add(1);
                }

                return result;
            }
        }

        /// <summary>
        /// XCursorParametersEnabled
        /// </summary>
        public override List<int> XCursorParametersEnabled
        {
            get
            {
                // Editable only while input parameters are chosen, or after finishing when
                // SupportsLimitAdjust is true, which this class returns.
                var result = new List<int>();

                if (State == AnalysisStepState.SelectingInputParameters
                    || (State == AnalysisStepState.FinishedAndAdjusting && SupportsLimitAdjust))
                {
                    result.Add(0);
                    result.Add(1);
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the number of Cursors supported for this AnalysisStep
        /// </summary>
        public override int XCursorCount
        {
            // Fixed at two, which puts the y limits at parameters 2 and 3 for GetEndPointY.
            get { return 2; }
        }

        /// <summary>
        /// Method to provide a Control to display the cursors in the chart and text boxes
        /// </summary>
        public override Control InputLimitsForm
        {
            get
            {
                // Created on first access and cached in inputLimitsForm for later gets.
                return inputLimitsForm ?? (inputLimitsForm = new WizardLimitsForm(_model));
            }
        }

        protected override void CreateLimitParameterLabelVisibility()
        {
            // Registers the four keys that IsLabelVisible, LimitValueXVisible and
            // LimitValueYVisible look up by name, so those lookups depend on these entries.
            LabelVisibility.Add("CursorPoints", Properties.Resources.LabelVisibilityCursorPoints, false);
            LabelVisibility.Add("CursorPointsNoText", Properties.Resources.LabelVisibilityCursorPointsNoText, false);
            LabelVisibility.Add("CursorPointsX", Properties.Resources.LabelVisibilityCursorPointsX, false);
            LabelVisibility.Add("CursorPointsY", Properties.Resources.LabelVisibilityCursorPointsY, false);
        }

        /// <summary>
        /// For content of versions 7 through 15 that already has the CursorPoints key, adds the X
        /// and Y keys so the lookups in LimitValueXVisible and LimitValueYVisible can find them.
        /// </summary>
        protected override void FastReadContentRestoreLabelVisibility(byte thisVersion)
        {
            // check if a version issue in case e.g. from version 6 V-Wizard opened in 7
            if (thisVersion < 16 && thisVersion > 6 && LabelVisibility.Any(x => x.Key == "CursorPoints"))
            {
                LabelVisibility.Add("CursorPointsX", Properties.Resources.LabelVisibilityCursorPointsX, false);
                LabelVisibility.Add("CursorPointsY", Properties.Resources.LabelVisibilityCursorPointsY, false);
            }
        }

        /// <summary>
        /// Non-limit parameters go to the base. For LimitValue, either CursorPoints or
        /// CursorPointsNoText turns labels on, and NoText suppresses the text. labelIndex is 1 for
        /// the first cursor of each group of XCursorCount and 2 otherwise; e.g. with two cursors,
        /// index 3 gives 3 % 2 = 1, so labelIndex 2 and visibility of cursor 1.
        /// </summary>
        protected override bool IsLabelVisible(AnalysisParameterType type, int index, out int labelIndex, out bool suppressText, AnalysisStepLabelVisibility labelVisibility)
        {
            suppressText = false;
            labelIndex = 0;

            if (type != AnalysisParameterType.LimitValue && type != AnalysisParameterType.LimitValueX && type != AnalysisParameterType.LimitValueY)
            {
                return base.IsLabelVisible(type, index, out labelIndex, out suppressText, labelVisibility);
            }
            
            bool result = false;
            if (type == AnalysisParameterType.LimitValue && (labelVisibility["CursorPoints"].Visible || labelVisibility["CursorPointsNoText"].Visible))
            {
                suppressText = labelVisibility["CursorPointsNoText"].Visible;
                // index % XCursorCount maps a y limit, stored after the x limits, back to its
                // cursor before the visibility check.
                if (XCursorParametersVisible.Contains(index % XCursorCount))
                {
                    result = true;
                }

                if (index == 0 || index % XCursorCount == 0)
                {
                    labelIndex = 1;
                }
                else
                {
                    labelIndex = 2;
                }
            }
            // must allow for the case when LimitValue does not have a label but either LimitValueX
            // or LimitValueY does.  In this case, the values will not match the cursor count that's okay.
            else if (type == AnalysisParameterType.LimitValueX && LimitValueXVisible(labelVisibility) 
                    || (type == AnalysisParameterType.LimitValueY && LimitValueYVisible(labelVisibility)))
            {
                // Separate X or Y limit labels follow the same visibility and label index rules as
                // combined cursor labels.
                suppressText = labelVisibility["CursorPointsNoText"].Visible;
                result = XCursorParametersVisible.Contains(index % XCursorCount);
                labelIndex = (index == 0 || index % XCursorCount == 0) ? 1 : 2;
            }

            return result;
        }

        /// <summary>
        /// X labels show when CursorPointsX is on, or when a combined option is on and
        /// CursorPointsY is off, so choosing Y alone hides the X labels.
        /// </summary>
        private bool LimitValueXVisible(AnalysisStepLabelVisibility labelVisibility)
        {
            return labelVisibility["CursorPointsX"].Visible
                   || labelVisibility["CursorPoints"].Visible && !labelVisibility["CursorPointsY"].Visible
                   || labelVisibility["CursorPointsNoText"].Visible && !labelVisibility["CursorPointsY"].Visible;
        }

        /// <summary>
        /// Mirror of LimitValueXVisible: choosing X alone hides the Y labels.
        /// </summary>
        private bool LimitValueYVisible(AnalysisStepLabelVisibility labelVisibility)
        {
            return labelVisibility["CursorPointsY"].Visible
                   || labelVisibility["CursorPoints"].Visible && !labelVisibility["CursorPointsX"].Visible
                   || labelVisibility["CursorPointsNoText"].Visible && !labelVisibility["CursorPointsX"].Visible;
        }

        internal override int LabelCount
        {
            get
            {
                // IsLabelVisible sets labelIndex to 1 or 2, with 0 as its default.
                return 3;
            }
        }

        /// <summary>
        /// Makes XCursorParametersEnabled keep the cursors editable in FinishedAndAdjusting.
        /// </summary>
        internal override bool SupportsLimitAdjust => true;

        protected override bool SupportsForceFit => false;

        /// <summary>
        /// AddLimitCurves
        /// 
        /// This creates the output for the state where the limit cursors are adjusted
        /// </summary>
        protected override void AddLimitCurves()
        {
            // Output slots 1 and 2 each hold a one-row, two-column matrix with an end point's x
            // and y, created on first use and overwritten afterwards. They use logical end points,
            // so slot 1 holds the point that the mapping orders first.
            var mid = MatrixInputData;
            int index = 1;
            // OutputData must already hold slot 0 for the added matrix to land at index 1.
            if (!(mid.OutputData.Count > index))
            {
                mid.OutputData.Add(new AnalysisMatrix(1, 2));
            }
            var point1 = mid.OutputData[index++];
            point1[0, 0] = GetEndPointX(0);
            point1[0, 1] = GetEndPointY(0);

            if (!(mid.OutputData.Count > index))
            {
                mid.OutputData.Add(new AnalysisMatrix(1, 2));
            }
            var point2 = mid.OutputData[index];
            point2[0, 0] = GetEndPointX(1);
            point2[0, 1] = GetEndPointY(1);
        }

        /// <summary>
        /// Saves full copies of the input matrix and point numbers, then trims the matrix,
        /// outputMatrix and the point-number list to the rows between the first and last cursors.
        /// With no range, both matrices become empty with one column per axis. Too few rows
        /// afterwards records an error and marks the step as a fatal error.
        /// ReinstateInputMatrixAfterClipping undoes the trim.
        /// </summary>
        protected override void CopyClippedInputMatrixToOutput()
        {
            _clipped = true;

            // A new TAMatrix built from matrix, so trimming matrix in place below leaves the
            // backup whole.
            _backupInputMatrix = new TAMatrix(matrix);
            _backupInputPointNumbers = new List<int>(MatrixInputData.InputDataPointNumbers[0]);
            // The y limits take part in the lookup only when graph axes are set.
            int[] indices = GetXIndexRange(0, XCursorCount - 1, MatrixInputData.GraphAxes != null);
            if (!RangeFound(indices))
            {
                // Need to clear inputs
                TAMatrix m = new TAMatrix(0, MatrixInputData.Variables.AxisCount);
                matrix.CopyFrom(m);
                outputMatrix.CopyFrom(m);
            }
            else
            {
                TAMatrix m = new TAMatrix();
                // m takes rows indices[0] through indices[1]; copying it back keeps matrix the
                // same object that MatrixInputData holds.
                m.CopyFrom(matrix, indices[0], indices[1]);
                matrix.CopyFrom(m);
                outputMatrix.CopyFrom(m);

                List<int> numbers = MatrixInputData.InputDataPointNumbers[0];
                // The tail is removed before the head so the head removal's offsets are still
                // right; e.g. 10 numbers and rows 3 to 6 remove items 7 to 9, then 0 to 2, leaving
                // 4 numbers for 4 rows.
                if (indices[1] < numbers.Count - 1)
                {
                    numbers.RemoveRange(indices[1] + 1, numbers.Count - 1 - indices[1]);
                }
                if (indices[0] > 0)
                {
                    numbers.RemoveRange(0, indices[0]);
                }
            }

            // Runs also after the empty no-range case, so no cursor span reaches this error path.
            if (matrix.RowCount < MinPointsAllowed)
            {
                // Library definitions report their fixed limits description; other models report
                // MinPointsAllowed.
                if (_model.IsLibraryDefinition)
                {
                    _model.Errors.Add(AnalysisErrorType.InsufficientPointsInCurveToRunLibraryModel, AnalysisLibraryManager.Instance.FixedLimitsDescription(_model.TypeId));
                }
                else
                {
                    _model.Errors.Add(AnalysisErrorType.InsufficientPointsInCurveToRun, MinPointsAllowed);
                }
                TerminationReason = AnalysisStepTerminationReason.FatalError;
            }
        }

        /// <summary>
        /// Acts only after a clip; it restores the saved rows into the same matrix object and the
        /// point numbers in place, then drops the backups so RangeActiveDuringClipping reads false
        /// and CopyInputDataFrom in a later step finds no backup to use.
        /// </summary>
        protected override void ReinstateInputMatrixAfterClipping()
        {
            // Restore input regardless of suppression of output
            if (_clipped)
            {
                matrix.CopyFrom(_backupInputMatrix);
                MatrixInputData.InputDataPointNumbers[0].Clear();
                MatrixInputData.InputDataPointNumbers[0].AddRange(_backupInputPointNumbers);
                _backupInputMatrix = null;
                _backupInputPointNumbers = null;
                _clipped = false;
            }
        }

        /// <summary>
        /// True while clipped and the clip removed rows; equal row counts mean the cursors spanned
        /// the whole curve.
        /// </summary>
        protected bool RangeActiveDuringClipping => _clipped && !(_backupInputMatrix.RowCount == matrix.RowCount);

        /// <summary>
        /// Writes one output row from the middle of the clipped matrix, or of the saved full matrix
        /// when clipping left no rows; e.g. 7 rows and 6 rows both give row 3.
        /// </summary>
        protected void SetOutputToSingleCentralPoint()
        {
            TAMatrix source = matrix.RowCount > 0 ? matrix : _backupInputMatrix;

            int idx = source.RowCount / 2;
            outputMatrix.RowCount = 1;
            outputMatrix[0, 0] = source[idx, 0];
            outputMatrix[0, 1] = source[idx, 1];
        }

        /// <summary>
        /// Sets references to commonly used objects from the AnalysisStep with no reference removal occurs.
        /// </summary>
        public override void InitializeMatrixPointers()
        {
            // Access InputData and OutputData in case they have been reconfigured
            if (MatrixInputData.InputData.Count > 0)
            {
                // An empty list leaves the earlier reference in place rather than clearing it.
                matrix = MatrixInputData.InputData[0];
            }
            if (MatrixInputData.OutputData.Count > 0)
            {
                outputMatrix = MatrixInputData.OutputData[0];
            }
        }
        #endregion Methods Override in Child Classes
    }
}
