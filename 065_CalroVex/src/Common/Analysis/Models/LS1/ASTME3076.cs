/*
 * Finds the most linear stretch of a two-column curve (column 0 as x, column 1 as y) from a given
 * row and grades it with three quality checks. FindLinearRegion copies rows from the start index
 * to a limit chosen by FindUpperLimit and rescales the copy to run from (0,0) to (1,1). It
 * measures the copy's noise and lets LinearFinder keep the sliding window that CompareRegression
 * scores highest. While that window reaches the copy's last row, the limit rises five percentage
 * points and the search repeats. The window is then checked for bending in its outer quarters and
 * for its share of the y span.
 */
using System;
using System.Linq;
using CalroVex.CommonComponents.Analysis;

namespace CalroVex.Common.Analysis.Models.LS1
{
    public static class ASTME3076
    {
        #region First Fit Definitions
        /// <summary>
        /// Fewest rows a LinearFinder window may hold; window widths that give fewer rows are
        /// skipped.
        /// </summary>
        private const int MinimumLineLength = 10;
        /// <summary>
        /// Smallest and largest window widths LinearFinder tries, as whole percentages of the
        /// searched rows; every value from 20 through 100 is tried in turn.
        /// </summary>
        private const int MinimumPointPercentage = 20;
        /// <summary>
        /// Also the divisor that turns a percentage into a row count inside LinearFinder.
        /// </summary>
        private const int MaximumPointPercentage = 100;
        /// <summary>
        /// Starting height of the upper limit above the 5% lower limit, as a percentage of the rise
        /// from the start value to the maximum; FindLinearRegion raises it by
        /// UpperLimitPercentageStep on each retry.
        /// </summary>
        private const double UpperLimitPercentage = 15.0;
        private const double UpperLimitPercentageStep = 5.0;

        /// <summary>
        /// Matrices with more rows than this are reduced to this many before LinearFinder slides
        /// windows over them, and the found rows are mapped back through the returned index map.
        /// </summary>
        private const int MaxLinearFinderPointCount = 10000;
        #endregion

        /// <summary>
        /// Finds the Linear Region of a test that meeets the criteria of ASTM E3076
        /// </summary>
        public static (int startIndex, int endIndex, Statistics stats, ASTME3076OverallQualityMetric qualityMetric) FindLinearRegion(TAMatrix matrix, int startIndex, ASTME3076QualityCriteria criteria)
        {
            // Set true when the best window ends on the copy's last row and the limit is still
            // below 100 percent; while it is true the loop repeats with a higher limit.
            bool testQualityCriteriaMet;
            double upperLimitPercentage = UpperLimitPercentage;
            int startOfLinearRegion, endOfLinearRegion;
            TAMatrix reducedMatrix;
            ASTME3076FirstDataQualityMetric firstDataQualityMetric;
            ASTME3076FirstFitQualityMetric firstFitQualityMetric;
            ASTME3076SecondFitQualityMetric secondFitQualityMetric;
            // The limit percentage runs 15, 20, ... 100; it is tested before being raised, so the
            // last pass can use 100 but never more, giving at most 18 passes.
            do
            {
                int upperLimitIndex = FindUpperLimit(matrix, startIndex, upperLimitPercentage);
                // The copy starts at startIndex, which is why every row number taken from it gets
                // startIndex added before it is returned.
                reducedMatrix = CreateReducedMatrix(matrix, startIndex, upperLimitIndex);
                // Rescaling comes before the noise check and the search, so the noise limit and
                // all fits work in units where the copied range spans 0 to 1 on both axes.
                NormalizeData(reducedMatrix);

                firstDataQualityMetric = CalculateFirstDataQualityMetric(reducedMatrix, criteria.FirstDataQualityMaximumNormalizedNoise);

                // The search covers the whole copy with window widths from 20% to 100% of its
                // rows, each at least 10 rows.
                var linearResult = LinearFinder(reducedMatrix, CompareRegression, MinimumLineLength, MinimumPointPercentage, MaximumPointPercentage);
                double bestResult = linearResult.bestResult;
                startOfLinearRegion = linearResult.startIndex;
                endOfLinearRegion = linearResult.endIndex;

                testQualityCriteriaMet = endOfLinearRegion == reducedMatrix.RowCount - 1 && upperLimitPercentage < 100;
                upperLimitPercentage += UpperLimitPercentageStep;
            } while (testQualityCriteriaMet);

            // Both fit checks run on the rescaled copy with copy-relative row numbers, so their
            // slopes and ranges are in normalized units.
            firstFitQualityMetric = CalculateFirstFitQualityMetric(reducedMatrix, startOfLinearRegion, endOfLinearRegion, criteria.FirstFitQualityMaximumQuartileResidualSlopeCoefficient);
            secondFitQualityMetric = CalculateSecondFitQualityMetric(reducedMatrix, startOfLinearRegion, endOfLinearRegion, criteria.SecondFitQualityMinimumYRangePercentage);

            // Unlike the checks, the returned statistics are fitted on the caller's unscaled
            // matrix over the same rows, shifted by startIndex.
            var stats = new Statistics(matrix, 0, 1, endOfLinearRegion - startOfLinearRegion + 1, startOfLinearRegion + startIndex);
            // The region passes only if all three checks pass; each check's own result is still
            // returned for reporting.
            bool passed = firstDataQualityMetric.Passed && firstFitQualityMetric.Passed && secondFitQualityMetric.Passed;

            var qualityMetric = new ASTME3076OverallQualityMetric(passed, firstDataQualityMetric, firstFitQualityMetric, secondFitQualityMetric);

            return (startOfLinearRegion + startIndex, endOfLinearRegion + startIndex, stats, qualityMetric);
        }

        /// <summary>
        /// Picks the row that ends the fit range by steepest climb from a fixed anchor. With start
        /// value 0, maximum 100 and 15 percent, the lower limit is 5 and the upper limit 20. Among
        /// rows after the first row above 5, up to the maximum's row, each row at or above 20 gets
        /// the slope of the line from (x of the lower-limit row, 20) to it, and the steepest wins.
        /// </summary>
        private static int FindUpperLimit(TAMatrix matrix, int minIndex, double upperLimitPercentage)
        {
            double max = matrix.GetMax(1, out int maxIndex);
            double start = matrix[minIndex, 1];

            // The lower limit sits 5% of the rise above the start value; the search for its row is
            // bounded by the row of the maximum.
            double lowerLimit = (start + (max - start) * 0.05);
            //find lowerLimit index
            int lowerLimitIndex = matrix.FindFirstIndexExceeding(1, lowerLimit, minIndex, maxIndex);
            double lowerLimitX = matrix[lowerLimitIndex, 0];

            //find upper limit
            double upperLimit = lowerLimit + ((max - start) * (upperLimitPercentage / 100.0));

            //1. determine the slope of all points above the upper limit, measured from lowerLimitX
            //2. return the index where the slope is maximum
            int maxSlopeIndex = -1;
            double maxSlopeValue = double.NegativeInfinity;


            for (int i = lowerLimitIndex + 1; i <= maxIndex; i++)
            {
                double pointX = matrix[i, 0];
                double pointY = matrix[i, 1];
                // A row below the upper limit or left of the anchor clears the candidate, so only
                // the final unbroken run of qualifying rows that ends at the maximum's row can
                // supply the answer.
                if (pointX < lowerLimitX || pointY < upperLimit)
                {
                    maxSlopeIndex = -1;
                    maxSlopeValue = double.NegativeInfinity;
                    continue;
                }
                double slope = (pointY - upperLimit) / (pointX - lowerLimitX);
                if (slope > maxSlopeValue)
                {
                    maxSlopeIndex = i;
                    maxSlopeValue = slope;
                }
            }

            // When no row qualifies, the rest of the matrix is used. At 100 percent on a rising
            // curve this is always the case, since the upper limit is then 5% of the rise above
            // the maximum.
            return maxSlopeIndex != -1 ? maxSlopeIndex : matrix.RowCount - 1;
        }

        /// <summary>
        /// Builds a new matrix from the rows startIndex to endIndex; NormalizeData later rescales
        /// this new matrix in place rather than the caller's.
        /// </summary>
        private static TAMatrix CreateReducedMatrix(TAMatrix matrix, int startIndex, int endIndex)
        {
            TAMatrix reducedMatrix = new TAMatrix();
            reducedMatrix.CopyFrom(matrix, startIndex, endIndex);
            return reducedMatrix;
        }

        /// <summary>
        /// Shifts both columns so the first row becomes (0,0), then divides by the shifted last row
        /// so it becomes (1,1); for x running from 2 to 12, x = 7 becomes 0.5. The last row must
        /// differ from the first in both columns for the results to be finite.
        /// </summary>
        private static void NormalizeData(TAMatrix matrix)
        {
            double xStart = matrix[0, 0];
            double yStart = matrix[0, 1];

            matrix.SubtractFromColumn(0, xStart);
            matrix.SubtractFromColumn(1, yStart);

            int rowCount = matrix.RowCount;

            double xEnd = matrix[rowCount - 1, 0];
            double yEnd = matrix[rowCount - 1, 1];

            matrix.DivideColumnBy(0, xEnd);
            matrix.DivideColumnBy(1, yEnd);
        }

        /// <summary>
        /// Passes only when the step-to-step noise of both x and y is strictly below the limit,
        /// which is applied to the rescaled data.
        /// </summary>
        private static ASTME3076FirstDataQualityMetric CalculateFirstDataQualityMetric(TAMatrix matrix, double maximumNormalizedNoise)
        {
            var x = CalculateNormalizedAndRelativeNoise(matrix, 0, maximumNormalizedNoise);
            var noiseX = x.noise;
            var relativeNoiseX = x.relativeNoise;

            var y = CalculateNormalizedAndRelativeNoise(matrix, 1, maximumNormalizedNoise);
            var noiseY = y.noise;
            var relativeNoiseY = y.relativeNoise;

            bool passed = noiseX < maximumNormalizedNoise && noiseY < maximumNormalizedNoise;

            var result = new ASTME3076FirstDataQualityMetric(passed, maximumNormalizedNoise, noiseX, relativeNoiseX, noiseY, relativeNoiseY);

            return result;
        }

        /// <summary>
        /// Noise is the sample standard deviation of the steps between neighbouring rows along one
        /// axis, so a steady trend gives zero noise. For 0, 0.1, 0.3, 0.6 the steps are 0.1, 0.2
        /// and 0.3 with mean 0.2; squared deviations sum to 0.02, and dividing by count - 2 = 2
        /// gives 0.01, so the noise is 0.1. A relative noise of 1 or more fails. At least three
        /// rows are needed.
        /// </summary>
        private static (double noise, double relativeNoise) CalculateNormalizedAndRelativeNoise(TAMatrix matrix, int axis, double maximumNormalizedNoise)
        {
            int count = matrix.RowCount;
            var differences = new TAVector(count - 1);
            double last = matrix[0, axis];
            double total = 0;

            //calculate the differences
            for (int i = 0; i < count - 1; i++)
            {
                double next = matrix[i + 1, axis];
                differences[i] = next - last;
                total += differences[i];
                last = next;
            }

            double meanDifference = total / (count - 1);    //mean

            total = 0;
            for (int i = 0; i < count - 1; i++)
            {
                double difference = differences[i] - meanDifference;
                total += (difference * difference);
            }

            // count - 2 is the number of steps minus one, the usual sample divisor.
            double noise = Math.Sqrt(total / (count - 2));
            double relativeNoise = noise / maximumNormalizedNoise;

            return (noise, relativeNoise);
        }

        /// <summary>
        /// Fits one line over rows start to end, then fits separate lines to the residuals of the
        /// rows in the lowest and the highest quarter of that x span. A residual slope near zero
        /// means the data does not bend away from the line at that end; rows in the middle half are
        /// not used.
        /// </summary>
        private static ASTME3076FirstFitQualityMetric CalculateFirstFitQualityMetric(TAMatrix matrix, int start, int end, double maximumQuartileResidualSlopeCoefficient)
        {
            //calculate initial best fit line on complete data segment
            Statistics kt = new Statistics(matrix, 0, 1, end - start + 1, start);

            //determine mid-quartile and fourth-quartile segments
            double xStart = kt.MinX;
            double xEnd = kt.MaxX;
            double quartileRange = xEnd - xStart;
            // With x running from 0 to 1 the thresholds are 0.25 and 0.75, and both bounds are
            // inclusive.
            double lowerThreshold = xStart + (quartileRange / 4);
            double higherThreshold = xEnd - (quartileRange / 4);

            Statistics first = new Statistics();
            Statistics fourth = new Statistics();

            //calculate residuals and sort them into their quartiles
            for (int i = start; i <= end; i++)
            {
                double temp_xLoc = (matrix[i, 0]);
                double temp_yLoc = (matrix[i, 1]);
                double corResidual = temp_yLoc - kt.GetYAt(temp_xLoc);

                if (temp_xLoc <= lowerThreshold)
                    first.AddPoint(temp_xLoc, corResidual);
                else if (temp_xLoc >= higherThreshold)
                    fourth.AddPoint(temp_xLoc, corResidual);
            }

            //calculate the metric for slopes in the first and fourth quartile
            double absoluteSlopeCoefficient = Math.Abs(maximumQuartileResidualSlopeCoefficient * kt.Slope);
            // The allowed residual slope is the coefficient times the fit's absolute slope; with
            // 0.05 and a fit slope of 2 the limit is 0.1, so a first-quarter residual slope of
            // 0.04 gives a relative metric of 0.4 and passes.
            double firstQuartileResidualSlope = Math.Abs(first.Slope);
            double fourthQuartileResidualSlope = Math.Abs(fourth.Slope);
            double firstSlopeMetric = firstQuartileResidualSlope / absoluteSlopeCoefficient;
            double fourthSlopeMetric = fourthQuartileResidualSlope / absoluteSlopeCoefficient;

            // Each quarter must be strictly under the limit, and both must pass.
            bool firstQuartileResidualsPassed = firstQuartileResidualSlope < absoluteSlopeCoefficient;
            bool fourthQuartileResidualsPassed = fourthQuartileResidualSlope < absoluteSlopeCoefficient;
            var result = new ASTME3076FirstFitQualityMetric(firstQuartileResidualsPassed && fourthQuartileResidualsPassed, maximumQuartileResidualSlopeCoefficient, firstQuartileResidualSlope, firstSlopeMetric, fourthQuartileResidualSlope, fourthSlopeMetric);
            return result;
        }

        /// <summary>
        /// Compares the y range of the chosen rows with the y range of the whole rescaled copy. If
        /// the rows span 0.1 to 0.6 and the copy spans 0 to 1, the share is 50 percent, which
        /// passes the default minimum of 40 because the test is strictly greater.
        /// </summary>
        private static ASTME3076SecondFitQualityMetric CalculateSecondFitQualityMetric(TAMatrix matrix, int start, int end, double minimumYRangePercentage)
        {
            Statistics ks = new Statistics(matrix);
            Statistics kt = new Statistics(matrix, 0, 1, end - start + 1, start);

            double ySpan = ks.MaxY - ks.MinY;
            double yLVDTRange = kt.MaxY - kt.MinY;
            double yRangePercentage = (yLVDTRange / ySpan) * 100.0;

            return new ASTME3076SecondFitQualityMetric(passed: yRangePercentage > minimumYRangePercentage, minimumYRangePercentage: minimumYRangePercentage, yRangePercentage: yRangePercentage);
        }

        /* Comparison
         * 
         * Takes a matrix to search, an optional range within the matrix to search, a minimumPointCount, minimumPercentage and maximumPercentage
         * and a comparison function to determine which lines are better.
         * 
         * Based on the results of the comparison function, it returns the result of comparison (bestResult), the starting index
         * and the ending index of the line it found
         *
         */
        private static (double bestResult, int startIndex, int endIndex) LinearFinder(TAMatrix matrix, Func<TAMatrix, int, int, Statistics, double, (bool betterResult, double result)> Compare, int minimumPointCount, int minimumPercentage, int maximumPercentage, int startIndex = 0, int endIndex = -1)
        {
            // Above MaxLinearFinderPointCount rows the search runs on a reduced matrix, and
            // indexMap turns its row numbers back into rows of matrix at the return.
            TAMatrix activeMatrix = matrix;
            int[] indexMap = null;
            if (activeMatrix.RowCount > MaxLinearFinderPointCount)
            {
                activeMatrix = matrix.Reduce(MaxLinearFinderPointCount, out indexMap);
            }
            Statistics kt = null;
            // bestResult carries over between window widths, so the winner is the best window of
            // any width. If no width reaches minimumPointCount, no window is compared and both row
            // numbers stay -1.
            double bestResult = double.NaN;
            int best_fitStart = -1;
            int best_fitEnd = -1;
            if (endIndex == -1) endIndex = activeMatrix.RowCount - 1;
            int range = endIndex - startIndex + 1;
            for (int percentage = minimumPercentage; percentage <= maximumPercentage; percentage++)
            {
                // Integer arithmetic: for 200 rows at 20 percent the window is 40 rows and
                // halfPointCount is 20.
                int pointCount = range * percentage / MaximumPointPercentage;

                if (pointCount < minimumPointCount) continue;

                int halfPointCount = pointCount / 2;

                //define kt as the test line
                Statistics kt_start = new Statistics();

                int start = startIndex;
                double testStartX = activeMatrix[start, 0];
                double testStartY = activeMatrix[startIndex, 1];
                kt_start.AddPoint(testStartX, testStartY);

                int end = startIndex;
                // Each pass centres a window on startSearch. Rows before startSearch -
                // halfPointCount are dropped from the front and rows up to startSearch +
                // halfPointCount are added at the back, clipped to startIndex and endIndex, so the
                // window is shorter near the ends. The running Statistics is updated point by
                // point rather than refitted.
                for (int startSearch = startIndex; startSearch <= endIndex; startSearch++)
                {
                    while (startSearch - start > halfPointCount)
                    {
                        kt_start.RemovePoint(testStartX, testStartY);
                        start++;
                        testStartX = activeMatrix[start, 0];
                        testStartY = activeMatrix[start, 1];
                    }
                    bool incremented;
                    do
                    {
                        incremented = false;
                        if (end < endIndex && (end + 1 - startSearch <= halfPointCount))
                        {
                            end++;
                            double nextX = activeMatrix[end, 0];
                            double nextY = activeMatrix[end, 1];
                            kt_start.AddPoint(nextX, nextY);
                            incremented = true;
                        }

                    } while (incremented);
                    // The comparer sees the current window and the best score so far and decides
                    // whether the window replaces the best; a copy of the window's statistics is
                    // kept in kt.
                    var result = Compare(activeMatrix, start, end, kt_start, bestResult);
                    if (result.betterResult)
                    {
                        bestResult = result.result;
                        if (kt == null)
                            kt = new Statistics();
                        kt.CopyFrom(kt_start);
                        best_fitStart = start;
                        best_fitEnd = end;
                    }

                    //every 1000 iterations, recalculate kt_start exactly using AddPoint
                    if (startSearch % 1000 == 0 && startSearch > 0)
                    {
                        // Rebuilding from scratch every 1000 positions clears rounding error built
                        // up by many incremental add and remove updates.
                        kt_start = new Statistics();
                        for (int i = start; i <= end; i++)
                            kt_start.AddPoint(activeMatrix[i, 0], activeMatrix[i, 1]);
                    }

                }
            }
            return (bestResult, indexMap != null ? indexMap[best_fitStart] : best_fitStart, indexMap != null ? indexMap[best_fitEnd] : best_fitEnd);
        }

        /// <summary>
        /// Scores a window by its Regression value. The first window always wins and later ones win
        /// only when strictly higher, so ties keep the window found earlier.
        /// </summary>
        private static (bool betterResult, double result) CompareRegression(TAMatrix matrix, int startIndex, int endIndex, Statistics stats, double bestResult)
        {
            double x = stats.Regression;
            bool betterResult = double.IsNaN(bestResult) || x > bestResult;
            return (betterResult: betterResult, result: x);
        }
    }

    /// <summary>
    /// Outcome of the quarter residual-slope check: the absolute residual slope of each outer
    /// quarter and that slope divided by the allowed limit.
    /// </summary>
    public struct ASTME3076FirstFitQualityMetric
    {
        public bool Passed { get; }

        public double MaximumQuartileResidualSlopeCoefficient { get; }

        public double FirstQuartileResidualSlope { get; }
        public double RelativeFirstQuartileResidualSlope { get; }

        public double FourthQuartileResidualSlope { get; }
        public double RelativeFourthQuartileResidualSlope { get; }

        public ASTME3076FirstFitQualityMetric(bool passed, double maximumQuartileResidualSlopeCoefficient, double firstQuartileResidualSlope, double relativeFirstQuartileResidualSlope, double fourthQuartileResidualSlope, double relativeFourthQuartileResidualSlope)
        {
            this.Passed = passed;
            this.MaximumQuartileResidualSlopeCoefficient = maximumQuartileResidualSlopeCoefficient;
            this.FirstQuartileResidualSlope = firstQuartileResidualSlope;
            this.RelativeFirstQuartileResidualSlope = relativeFirstQuartileResidualSlope;
            this.FourthQuartileResidualSlope = fourthQuartileResidualSlope;
            this.RelativeFourthQuartileResidualSlope = relativeFourthQuartileResidualSlope;
        }
    }

    /// <summary>
    /// Bundles the three check results; FindLinearRegion sets Passed to true only when all three
    /// passed.
    /// </summary>
    public struct ASTME3076OverallQualityMetric
    {
        public bool Passed { get; }

        public ASTME3076FirstDataQualityMetric FirstDataQualityMetric { get; }

        public ASTME3076FirstFitQualityMetric FirstFitQualityMetric { get; }

        public ASTME3076SecondFitQualityMetric SecondFitQualityMetric { get; }

        public ASTME3076OverallQualityMetric(bool passed, ASTME3076FirstDataQualityMetric firstDataQualityMatric, ASTME3076FirstFitQualityMetric firstFitQualityMatric, ASTME3076SecondFitQualityMetric secondFitQualityMatric)
        {
            this.Passed = passed;
            this.FirstDataQualityMetric = firstDataQualityMatric;
            this.FirstFitQualityMetric = firstFitQualityMatric;
            this.SecondFitQualityMetric = secondFitQualityMatric;
        }
    }

    /// <summary>
    /// Outcome of the y-coverage check: the chosen rows' y range as a percentage of the whole
    /// searched range, and the minimum it had to exceed.
    /// </summary>
    public struct ASTME3076SecondFitQualityMetric
    {
        public bool Passed { get; }

        public double MinimumYRangePercentage { get; }

        public double YRangePercentage { get; }


        public ASTME3076SecondFitQualityMetric(bool passed, double minimumYRangePercentage, double yRangePercentage)
        {
            this.Passed = passed;
            this.MinimumYRangePercentage = minimumYRangePercentage;
            this.YRangePercentage = yRangePercentage;
        }
    }

    /// <summary>
    /// Outcome of the noise check for both axes; noise is in rescaled units, and relative noise is
    /// the noise divided by MaximumNormalizedNoise.
    /// </summary>
    public struct ASTME3076FirstDataQualityMetric
    {
        public bool Passed { get; }

        public double MaximumNormalizedNoise { get; }

        public double NormalizedNoiseX { get; }
        public double RelativeNoiseX { get; }

        public double NormalizedNoiseY { get; }
        public double RelativeNoiseY { get; }

        public ASTME3076FirstDataQualityMetric(bool passed, double maximumNormalizedNoise, double normalizedNoiseX, double relativeNoiseX, double normalizedNoiseY, double relativeNoiseY)
        {
            this.Passed = passed;
            this.MaximumNormalizedNoise = maximumNormalizedNoise;
            this.NormalizedNoiseX = normalizedNoiseX;
            this.RelativeNoiseX = relativeNoiseX;
            this.NormalizedNoiseY = normalizedNoiseY;
            this.RelativeNoiseY = relativeNoiseY;
        }
    }

    /// <summary>
    /// Limits for the three checks made by FindLinearRegion.
    /// </summary>
    public struct ASTME3076QualityCriteria
    {
        public double FirstDataQualityMaximumNormalizedNoise { get; }
        public double FirstFitQualityMaximumQuartileResidualSlopeCoefficient { get; }
        public double SecondFitQualityMinimumYRangePercentage { get; }

        public ASTME3076QualityCriteria(double firstDataQualityMaxiumumNormalizedNoise, double firstFitQualityMaximumQuartileResidualSlopeCoefficient, double secondfitQualityMinimumYRangePercentage)
        {
            this.FirstDataQualityMaximumNormalizedNoise = firstDataQualityMaxiumumNormalizedNoise;
            this.FirstFitQualityMaximumQuartileResidualSlopeCoefficient = firstFitQualityMaximumQuartileResidualSlopeCoefficient;
            this.SecondFitQualityMinimumYRangePercentage = secondfitQualityMinimumYRangePercentage;
        }

        /// <summary>
        /// Noise below 0.005 of the rescaled range, quarter residual slopes below 5% of the fit
        /// slope, and more than 40% of the y range covered.
        /// </summary>
        public static ASTME3076QualityCriteria Defaults
        {
            get
            {
                return new ASTME3076QualityCriteria(firstDataQualityMaxiumumNormalizedNoise: 0.005, firstFitQualityMaximumQuartileResidualSlopeCoefficient: 0.05, secondfitQualityMinimumYRangePercentage: 40.0);
            }
        }
    }
}
