/*
 * Computes the mean, standard deviation, relative standard deviation and variance of one numeric
 * spreadsheet column for the grid's custom summary. BeginCustomSummary starts a timer, and
 * AggregateCustomSummary has an empty body. EndCustomSummary reads values straight from the
 * results matrix, over either every point or a row range fixed at construction, and returns the
 * four figures as formatted text. An untagged or non-numeric column, fewer than two usable values,
 * or a range wholly past the data yields an empty string.
 */
using System;
using System.Diagnostics;
using System.Text;
using Infragistics.Win.UltraWinGrid;
using Trios.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using IResultsDoc = CalroVex.CommonComponents.ResultsHandler.IResultsDoc;

namespace Trios.Spreadsheet
{
    internal class StatisticsSummary : ICustomSummaryCalculator
    {
        /// <summary>
        /// A value of -1 means no range was given, so the summary covers every result point.
        /// </summary>
        private readonly int _endRow = -1;
        private readonly int _startRow = -1;

        private readonly ResultsMatrix _results;
        private readonly IResultsDoc _resultsDoc;

        /// <summary>
        /// Set in BeginCustomSummary and read by EndCustomSummary, so the grid must call Begin
        /// first.
        /// </summary>
        private Stopwatch _timer;

        public StatisticsSummary(ResultsMatrix results, IResultsDoc resultsDoc)
        {
            _results = results;
            _resultsDoc = resultsDoc;
        }

        public StatisticsSummary(ResultsMatrix results, IResultsDoc resultsDoc, int startRow, int endRow)
        {
            _results = results;
            _resultsDoc = resultsDoc;
            _startRow = startRow;
            _endRow = endRow;
        }

        public int StartRow
        {
            get { return _startRow; }
        }

        public int EndRow
        {
            get { return _endRow; }
        }

        public void AggregateCustomSummary(SummarySettings summarySettings, UltraGridRow row)
        {
        }

        public void BeginCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            _timer = new Stopwatch();
            _timer.Start();
        }

        public object EndCustomSummary(SummarySettings summarySettings, RowsCollection rows)
        {
            // The column's Tag links the grid column to its results variable; columns without one
            // get no summary.
            SpreadsheetColumn spreadsheetColumn = summarySettings.SourceColumn.Tag as SpreadsheetColumn;
            if (spreadsheetColumn == null)
                return string.Empty;
            if (!_results.IsColumnNumeric(spreadsheetColumn.VariableIndex))
                return string.Empty;

            Trace.WriteLine("up to EndCustomSummary start took " + _timer.ElapsedMilliseconds);

            double sum = 0;
            double count = 0;
            int startingRow = _startRow;
            int endingRow = _endRow;
            var totalRows = _results.PointCount;

            var doubleArray = new System.Collections.Generic.List<double> { };

            if(_startRow < 0) // then calculate over full range of rows.
            {
                startingRow = 0;
                endingRow = totalRows - 1;
            }
            else // adjust rows as needed
            {
                // Range clamping: with 100 points, a range of 90..120 becomes 90..99, while
                // 120..130 lies wholly past the data and returns empty. With zero points and no
                // range, endingRow is -1 and neither loop runs.
                if(startingRow >= totalRows && endingRow >= totalRows) // not visible, do nothing
                    return string.Empty;
                if (startingRow >= totalRows)
                    startingRow = totalRows - 1;
                if (endingRow >= totalRows)
                    endingRow = totalRows - 1;
            }
            
            try
            {
                // First calculate the average
                for (int i = startingRow; i <= endingRow; i++)
                {
                    ResultsValueFlags vFlags = _results.GetValueFlags(spreadsheetColumn.VariableIndex, i);

                    // Rows flagged as an error, insufficient data or invalid are skipped entirely
                    // and add nothing to doubleArray.
                    if (!vFlags.ErrorDuringCalculation && !vFlags.InsufficientDataToCalculate && !vFlags.Invalid)
                    {
                        double currentValue;

                        try
                        {
                            var newValue =
                                _results.GetDouble(spreadsheetColumn.VariableIndex, i);
                            // The value is run through the variable's Format with the document
                            // preferences and then parsed back, so the statistics use the value as
                            // Format renders it rather than the stored double; a parse failure
                            // becomes NaN.
                            currentValue = double.Parse(spreadsheetColumn.Variable.Format(newValue,
                                _resultsDoc.VariablePreferences, null, false, 0, false));
                        }
                        catch (Exception)
                        {
                            currentValue = double.NaN;
                        }

                        if(!double.IsNaN(currentValue))
                        {
                            sum += currentValue;
                            ++count;
                        }

                        // NaN values are stored too, so doubleArray keeps one entry per unflagged
                        // row and the second pass can walk it in step.
                        doubleArray.Add(currentValue); 
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // Errors from the results matrix, such as a row beyond its data, are reported as
                // notification 11001 and leave the summary blank. ArgumentOutOfRangeException has
                // to be caught before its base ArgumentException.
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11001, Resources.NotifySpreadsheetStatsMissingRows);
                return string.Empty;
            }
            catch (ArgumentException)
            {
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 11001, Resources.NotifySpreadsheetStatsMissingRows);
                return string.Empty;
            }
            
            // At least two values are needed because the variance divides by count - 1.
            if (count > 1)
            {
                double mean = sum/count;
                // Now for the standard deviation and variance
                sum = 0;
                int valueIndex = 0;

                for (var i = startingRow; i <= endingRow; i++)
                {
                    // The same flag test as in the first pass decides whether to consume the next
                    // stored value, which keeps valueIndex aligned with doubleArray.
                    ResultsValueFlags vFlags = _results.GetValueFlags(spreadsheetColumn.VariableIndex, i);

                    if (!vFlags.ErrorDuringCalculation && !vFlags.InsufficientDataToCalculate && !vFlags.Invalid)
                    {
                        double currentValue = doubleArray[valueIndex++];

                        if (!double.IsNaN(currentValue))
                        {
                            double val = currentValue - mean;
                            sum += val*val;
                        }
                    }
                }

                // Sample variance. For example, values 2, 4 and 6 give a mean of 4, squared
                // deviations of 4 + 0 + 4 = 8, a variance of 8 / 2 = 4, a standard deviation of 2
                // and a relative deviation of 0.5.
                double variance = sum/(count - 1);
                double stddev = 0;

                // A near-zero sum of squares leaves the standard deviation at exactly 0.
                if (Math.Abs(sum) > 1e-35)
                {
                    stddev = Math.Sqrt(variance);
                }

                var retVal = new StringBuilder();

                retVal.Append(string.Format(Resources.StatisticsMean,
                    spreadsheetColumn.Variable.FormatWithoutConvert(
                        mean,
                        _resultsDoc.VariablePreferences, null, false, 0, false)));
                retVal.Append("\r\n");
                retVal.Append(
                    string.Format(Resources.StatisticsStandardDeviation,
                        spreadsheetColumn.Variable.FormatWithoutConvert(
                            stddev,
                            _resultsDoc.VariablePreferences, null, false, 0, false)));
                retVal.Append("\r\n");
                // The relative deviation divides by the mean, so a mean within 1e-35 of zero
                // prints NaN instead.
                if (Math.Abs(mean) > 1e-35)
                {
                    retVal.Append(
                        string.Format(Resources.StatisticsRelativeStandardDeviation,
                            spreadsheetColumn.Variable.FormatWithoutConvert(
                                stddev/mean, _resultsDoc.VariablePreferences,
                                null, false, 0, false)));
                }
                else
                {
                    retVal.Append(
                        string.Format(Resources.StatisticsRelativeStandardDeviation,
                            Double.NaN.ToString(System.Globalization.CultureInfo.CurrentCulture)));
                }
                retVal.Append("\r\n");
                retVal.Append(string.Format(Resources.StatisticsVariance,
                    spreadsheetColumn.Variable.FormatWithoutConvert(variance, _resultsDoc.VariablePreferences,
                        null, false, 0, false)));

                // Only an explicit range adds a rows line, and the rows are shown one-based: rows
                // 0 to 9 are reported as 1 to 10.
                if (_startRow >= 0)
                {
                    retVal.Append("\n");
                    retVal.Append(string.Format(Resources.StatisticsRows, (startingRow + 1), (endingRow + 1)));
                }

                Trace.WriteLine("Total Summary took " + _timer.ElapsedMilliseconds);

                return retVal.ToString();
            }
            return string.Empty;
        }
    }
}
