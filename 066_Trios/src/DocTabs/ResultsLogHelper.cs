/*
 * Builds and records results-log entries for a results document. The overloads funnel into two
 * writers: one that walks from a ResultsMatrix to its zone, file and document before logging, and
 * one that logs straight to a ResultsDoc. Data-change messages for point ranges get a row
 * description from MakeRangeString, and scalar changes get the variable's display name plus its
 * formatted new and previous values. The message texts are composite format strings whose
 * placeholders are filled here.
 */
using System;
using System.Text;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
namespace Trios.DocTabs
{
    static class ResultsLogHelper
    {
        public static void AddResultsLogRecordDataChange(ResultsMatrix resultsMatrix, ushort messageId, string message, PointRangeCollection pointRange, string stringVariable)
        {
            // Passes an empty value range, so a {2} placeholder in the message comes out empty.
            AddResultsLogRecordDataChange(resultsMatrix, messageId, message, pointRange, stringVariable, string.Empty);
        }

        public static void AddResultsLogRecordDataChange(ResultsMatrix resultsMatrix, ushort messageId, string message, PointRangeCollection pointRange, string stringVariable, string valueRange)
        {
            string rowString = MakeRangeString(pointRange);
            // The message's {0} gets the variable text, {1} the row description and {2} the value
            // range.
            string item = string.Format(message, stringVariable, rowString, valueRange);
            AddResultsLogRecordDataChange(resultsMatrix, messageId, item);
        }

        public static string MakeRangeString(PointRangeCollection pointRange)
        {
            StringBuilder rangeString = new StringBuilder();
            int totalPointsFormatted = 0;

            // Example: a one-point range starting at 3 and a three-point range from 5 to 7 give
            // "3" and the RangeValues text for 5 and 7, joined by the culture's list separator,
            // for a total of 4 points, which picks the multi-row resource below.
            foreach (var v in pointRange)
            {
                string formattedRange;
                if (v.Count == 1)
                {
                    formattedRange = v.Start.ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    formattedRange = string.Format(Properties.Resources.RangeValues, v.Start, v.End);
                }

                // The separator goes only between entries, never before the first one.
                if (rangeString.Length > 0)
                {
                    rangeString.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                }

                rangeString.Append(formattedRange);
                totalPointsFormatted += v.Count;
            }

            // The single-row text is chosen only when exactly one point was counted; an empty
            // collection counts zero and gets the range text wrapped around an empty string.
            return totalPointsFormatted == 1 ?
                string.Format(Properties.Resources.ResultsLogSingleRow, rangeString) :
                string.Format(Properties.Resources.ResultsLogRowRangeSingle, rangeString);
        }

        public static void AddResultsLogRecordDataChange(ResultsMatrix resultsMatrix, ushort messageId, string message)
        {
            AddResultsLogRecordDataChange(resultsMatrix, messageId, message, null);
        }

        public static void AddResultsLogRecordDataChange(ResultsMatrix resultsMatrix, ushort messageId, string message, string additionalData)
        {
            AddResultsLogRecord(resultsMatrix, ResultsLogItemType.DataChange, messageId, message, additionalData, Guid.Empty);
        }

        public static void AddResultsLogRecordAnalysis(ResultsMatrix resultsMatrix, ushort messageId, string message, Guid analysisId)
        {
            AddResultsLogRecordAnalysis(resultsMatrix, messageId, message, null, analysisId);
        }

        public static void AddResultsLogRecordAnalysis(ResultsMatrix resultsMatrix, ushort messageId, string message, string additionalData, Guid analysisId)
        {
            AddResultsLogRecord(resultsMatrix, ResultsLogItemType.AnalysisChange, messageId, message, additionalData, analysisId);
        }

        public static void AddResultsLogRecord(ResultsMatrix resultsMatrix, ResultsLogItemType recordType, ushort messageId, string message, string additionalData, Guid analysisId)
        {
            // Each step must match the expected interface; if the zone, file or document does not,
            // the record is dropped without any error.
            if (resultsMatrix.Zone is IResultsZoneMain resultsZone)
            {
                if (resultsZone.File is IResultsFileMain resultsFile)
                {

                    if (resultsFile.Doc is IResultsDoc resultsDoc)
                    {
                        // Guid.Empty marks a record with no analysis and is logged as a null id
                        // rather than as text.
                        var analysisIdString = analysisId == Guid.Empty ? null : analysisId.ToString();
                        // The zone's name is logged with each record so entries can be told apart
                        // by zone.
                        resultsDoc.AddResultsLogRecord(recordType, messageId, message, resultsZone.Name, additionalData, analysisIdString);
                    }
                }
            }
        }



        public static void AddResultsLogRecord(ResultsDoc resultsDoc, ResultsLogItemType itemType, ushort messageCode, string message)
        {
            // A null document means nothing is logged.
            if (resultsDoc != null)
            {
                resultsDoc.AddResultsLogRecord(itemType, messageCode, message, string.Empty);
            }
        }

        public static void AddResultsLogScalarChanged(ResultsDoc resultsDoc, Guid scalarId, ScalarPool scalarPool, ScalarPool previousValue, string messageLayout, ushort messageId)
        {
            CheckParameter.ForNull(scalarPool, null);

            ScalarDefinition def = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            // Only scalars whose definition links to a variable are logged; with no definition, no
            // variable id or no variable found, the method returns without logging.
            if ((def != null) && (def.VariableId != Guid.Empty))
            {
                IVariableDisplay variableDefinition = VariablesManager.Instance.FindVariable(def.VariableId);

                if (variableDefinition != null)
                {
                    var variableDisplayName = variableDefinition.GetCurrentName(resultsDoc.VariablesHandler.VariablePreferences, "{0}", null);

                    string newValue, previousValString;

                    if (def.StorageType == ValueStorageType.String)
                    {
                        newValue = scalarPool[scalarId].GetString();
                        previousValString = previousValue[scalarId].GetString();

                        var replacing = CultureInfo.CurrentCulture.TextInfo.ListSeparator + " "; // replace with list separator and space

                        // Multi-line strings become one line: "a\r\nb" with a comma as list
                        // separator becomes "a, b".
                        newValue = newValue.Replace("\r\n", replacing);
                        previousValString = previousValString.Replace("\r\n", replacing);
                    }
                    else
                    {
                        double newValueD = scalarPool[scalarId].GetDouble();
                        double previousVal = previousValue[scalarId].GetDouble();

                        // Numbers are formatted with the document's variable preferences, so the
                        // log matches how the variable is currently displayed.
                        newValue = variableDefinition.Format(newValueD, resultsDoc.VariablesHandler.VariablePreferences, null, false, 0, false);
                        previousValString = variableDefinition.Format(previousVal, resultsDoc.VariablesHandler.VariablePreferences, null, false, 0, false);

                        var currentUnits = variableDefinition.GetCurrentUnits(resultsDoc.VariablesHandler.VariablePreferences, null);
                        // Trim drops the trailing space when the unit text is empty, so "5.2" with
                        // units "mm" gives "5.2 mm" but with no units just "5.2".
                        newValue = string.Format("{0} {1}", newValue, currentUnits).Trim();
                        previousValString = string.Format("{0} {1}", previousValString, currentUnits).Trim();
                    }

                    // The layout gets the variable name as {0}, the new value as {1} and the
                    // previous value as {2}.
                    var item = string.Format(messageLayout, variableDisplayName, newValue, previousValString);
                    AddResultsLogRecord(resultsDoc, ResultsLogItemType.DataChange, messageId, item);
                }
            }
        }
    }
}
