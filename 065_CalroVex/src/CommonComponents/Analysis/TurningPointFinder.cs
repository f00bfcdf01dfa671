/*
 * Finds local peaks and valleys in one column of a matrix, taking x values from another column;
 * the constructor runs the whole search and leaves the hits in TurningPoints in row order. A row
 * becomes a candidate when its neighbours within a window lie only on one side of it, and is kept
 * once the mean of a symmetric outer pair differs from it by more than the sensitivity.
 */
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Analysis
{
    public class TurningPointFinder
    {
        // Inspired by https://www.codeproject.com/Articles/13817/%2FArticles%2F13817%2FFinding-Turning-Points-in-Time-Series-Data

        public List<TurningPoint> TurningPoints = new List<TurningPoint>();

        public TurningPointFinder(TAMatrix matrix, int xAxis, int yAxis, double sensitivity, int eitherSideCount = 2)
        {
            Calculate(matrix, xAxis, yAxis, sensitivity, eitherSideCount);
        }

        private void Calculate(TAMatrix matrix, int xAxis, int yAxis, double sensitivity, int eitherSideCount)
        {
            int rowCount = matrix.RowCount;

            Statistics stats = new Statistics(matrix, xAxis, yAxis);
            double minY = stats.MinY;
            double maxY = stats.MaxY;
            double minmaxYRange = maxY - minY;
            if (minmaxYRange < 1e-35)
            {
                minmaxYRange = 1;
            }

            // Rows closer to either end than eitherSideCount are skipped: with 10 rows and the
            // default 2, x runs from 2 to 7.
            for (int x = eitherSideCount; x < (rowCount - eitherSideCount); x++)
            {
                double valY = matrix[x, yAxis];
                double totalCohorti = 0.0;

                minY = valY;
                maxY = valY;

                bool sensitivityTest = false;
                bool peakOrValley = false;
                bool peak = false;
                bool beyondExtent = false;
                bool valleyMatched = false;
                bool peakMatched = false;

                for (int i = (x - eitherSideCount); i <= (x + eitherSideCount); i++)
                {
                    double current = matrix[i, yAxis];

                    if (i != x)
                        totalCohorti += current;

                    // A neighbour above valY sets peakMatched, one below sets valleyMatched, and
                    // equal ones set neither; once both are set the row cannot be a turning point,
                    // so the scan stops.
                    if (current > valY)
                    {
                        peakMatched = true;
                        if (valleyMatched)
                            break;
                    }

                    if (current < valY)
                    {
                        valleyMatched = true;
                        if (peakMatched)
                            break;
                    }
                }

                // Only higher neighbours mark a valley (peak false), and only lower ones mark a
                // peak; all-equal neighbours give no candidate.
                if (peakMatched && !valleyMatched)
                {
                    peakOrValley = true;
                    peak = false;
                }
                else if (valleyMatched && !peakMatched)
                {
                    peakOrValley = true;
                    peak = true;
                }

                if (peakOrValley)
                {
                    int mI = eitherSideCount;

                    do
                    {
                        // For half-width 2, sensitivity 1 and rows 1,2,5,2,1, the outer mean is 1
                        // and |5 - 1| = 4 > 1, so the row is recorded as a peak.
                        double cohortMeanDataPoints = (matrix[x - mI, yAxis] + matrix[x + mI, yAxis]) / 2;

                        if (System.Math.Abs(valY - cohortMeanDataPoints) > sensitivity)
                            sensitivityTest = true;
                        else if (((x - mI) <= 0) || ((x + mI) >= rowCount - 1))
                            beyondExtent = true;
                        else
                        {
                            // Still too shallow, so the window widens by one row each side; a new
                            // outer value above a peak or below a valley drops the candidate, and
                            // widening stops once the pair reaches the first or last row.
                            mI++;
                            totalCohorti += matrix[x - mI, yAxis];
                            totalCohorti += matrix[x + mI, yAxis];

                            if (peak)
                            {
                                if (matrix[x - mI, yAxis] > valY || matrix[x + mI, yAxis] > valY)
                                    peakOrValley = false;
                            }
                            else
                            {
                                if (matrix[x - mI, yAxis] < valY || matrix[x + mI, yAxis] < valY)
                                    peakOrValley = false;
                            }
                        }
                    }
                    while (!sensitivityTest && peakOrValley && !beyondExtent);
                }

                if (sensitivityTest)
                {
                    TurningPoints.Add(new TurningPoint(x, peak, matrix[x, xAxis], matrix[x, yAxis]));
                }
            }
        }

    }
}
