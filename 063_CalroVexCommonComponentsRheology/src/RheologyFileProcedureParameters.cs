/*
 * Builds the export parameter list for a procedure. It adds the procedure name, then a Steps
 * section and a collection with one element per enabled step, holding that step's summary text and
 * its id. Each step's text is cut out of the procedure's single Summary string using markers taken
 * from resource template strings. With step numbers, the code finds the step prefix followed by
 * the running enabled-step number, then reads up to the next step, disabled-step or footer marker.
 * Without them, it splits the summary into blocks separated by blank lines and takes the block at
 * the step's raw index.
 */
using Immutable2;
using System;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;
using Procedure = CalroVex.Common.DataExportSchema.Procedure;

namespace CalroVex.CommonComponents.RheologyGeneral
{
    public static class RheologyFileProcedureParameters
    {
        public static IParameterInformationList GetProcedureParameters(IProcedure procedure,
                                                                       ParameterInformationExportMode exportModes,
                                                                       bool parseStepNumbers = true)
        {
            var parameterInformationList = new ParameterInformationList(exportModes);

            // A null procedure or one with no steps gives a list with no entries.
            if (procedure != null && procedure.StepCount > 0)
            {
                parameterInformationList.Add(ParameterInformation.CreateString(procedure.Name,
                                                                               Procedure.Name,
                                                                               Properties.Resources.ProcedureName,
                                                                               ScalarIds.Name,
                                                                               exportModes: ParameterInformationExportMode.Csv));
                parameterInformationList.Add(ParameterInformation.CreateSection(Properties.Resources.Steps,
                                                                                exportModes: ParameterInformationExportMode.NoCsv));

                parameterInformationList.Add(ParameterInformation.CreateCollectionStart(Procedure.Steps));

                // Counts enabled steps only. With four steps where step 1 is disabled, steps 0, 2
                // and 3 get numbers 1, 2 and 3; that number feeds both the search text and the
                // StepNumber name.
                int stepNumber = 0;

                // Computed once for the loop; an empty format means the template has no "{0}", and
                // every step text then stays empty.
                var stepSummaryText = GetStepSummaryText(out string stepSummaryTextFormat);
                var summary = procedure.Summary;

                for (int i = 0; i < procedure.StepCount; i++)
                {
                    if (!procedure.GetStepDisabledState(i))
                    {
                        parameterInformationList.Add(ParameterInformation.CreateCollectionElementStart());

                        stepNumber++;

                        var parsedSummaryText = string.Empty;
                        if (!string.IsNullOrEmpty(stepSummaryTextFormat))
                        {
                            if (parseStepNumbers)
                            {
                                var thisStepText = string.Format(stepSummaryTextFormat, stepNumber);
                                parsedSummaryText = GetStepTextWithStepNumbers(summary, 
                                                                               thisStepText, 
                                                                               stepSummaryText);
                            }
                            else
                            {
                                // Uses the raw step index i, so disabled steps still count as
                                // blocks in the summary.
                                parsedSummaryText = GetStepTextWithoutStepNumbers(i,
                                                                                  summary, 
                                                                                  procedure.StepCount);
                            }
                        }

                        parameterInformationList.Add(ParameterInformation.CreateString(parsedSummaryText,
                                                                                       ProcedureStep.Name,
                                                                                       exportModes: ParameterInformationExportMode.Csv,
                                                                                       name: string.Format(Properties.Resources.StepNumber, stepNumber)));

                        // The step id goes to CSV only, while the step text is exported to CSV as
                        // well.
                        parameterInformationList.Add(ParameterInformation.CreateGuid(procedure.GetStepId(i),
                                                                                     ProcedureStep.Id,
                                                                                     exportModes: ParameterInformationExportMode.CsvOnly));
                    }
                }

                parameterInformationList.Add(ParameterInformation.CreateCollectionEnd(Procedure.Steps));
            }

            return parameterInformationList;
        }


        /// <summary>
        /// Trimmed from the start of a step's text, so ") - Shear" becomes "Shear".
        /// </summary>
        static readonly char[] s_charactersToRemoveForSkipToContent = { ')', ' ', '-' };

        /// <summary>
        /// Returns an empty string when thisStepText is not found in the summary.
        /// </summary>
        static string GetStepTextWithStepNumbers(string fullSummary, string thisStepText, string stepSummaryText)
        {
            string parsedSummaryText = string.Empty;
            int offset = fullSummary.IndexOf(thisStepText, StringComparison.CurrentCulture);
            if (offset >= 0)
            {
                // Only text after this step's own marker is searched, so the next-marker search
                // cannot find this step again.
                var remainingSummary = fullSummary.Substring(offset + thisStepText.Length);
                int nextOffset = GetNextStepPosition(remainingSummary, stepSummaryText);
                if (nextOffset >= 0)
                {
                    parsedSummaryText = remainingSummary.Substring(0, nextOffset);
                }
                else
                {
                    parsedSummaryText = remainingSummary;
                }

                parsedSummaryText = SkipToContent(parsedSummaryText);
            }

            return parsedSummaryText;
        }

        /// <summary>
        /// Drops the footer and splits the summary on '\n'. It skips the first block, then skips
        /// stepIndex further blocks. The chosen block's lines are joined with "\n" and trimmed at
        /// the end, with any step number removed from its first line. Only empty strings count as
        /// blank, so a line holding spaces or '\r' stays inside a block. Too few blocks gives an
        /// empty result.
        /// </summary>
        static string GetStepTextWithoutStepNumbers(int stepIndex, 
                                                    string fullSummary, 
                                                    int stepCount)
        {
            var summaryWithoutFooter = RemoveFooter(fullSummary);
            
            var lines = summaryWithoutFooter.Split('\n');

            // The first block, up to the first blank line, is skipped and never matched to a step.
            var lineIx = FindNextBlankLine(lines, 0);
            lineIx = SkipBlankLines(lines, lineIx);

            int currentStep = 0;
            while (currentStep < stepIndex)
            {
                if (lineIx >= lines.Length)
                {
                    break;
                }

                var nextLineIx = FindNextBlankLine(lines, lineIx);

                // When the current block has no blank line after it, no later block exists, so
                // lineIx goes to the end and the result is empty.
                if (nextLineIx >= lines.Length)
                {
                    lineIx = lines.Length;
                    break;
                }

                lineIx = SkipBlankLines(lines, nextLineIx);
                
                currentStep++;
            }

            var nextStep = FindNextBlankLine(lines, lineIx);

            var stepLines = new StringBuilder();
            while ((lineIx < lines.Length) && 
                   (lineIx < nextStep))
            {
                var line = lines[lineIx];

                if (stepLines.Length > 0)
                {
                    stepLines.Append("\n");
                }
                else
                {
                    // Only the block's first line has its step number stripped; later lines keep
                    // their text.
                    line = RemoveAnyStepNumber(line, stepCount);
                }
                stepLines.Append(line.TrimEnd());

                lineIx++;
            }

            return stepLines.ToString();
        }

        static string RemoveFooter(string fullSummary)
        {
            var footer = GetFooterSummaryText();

            int pos = fullSummary.IndexOf(footer, StringComparison.CurrentCulture);

            // Requires pos > 0, so a footer at the very start is not cut. An empty footer text
            // also leaves the summary whole, because IndexOf of an empty string returns 0.
            if (pos > 0)
            {
                return fullSummary.Substring(0, pos);
            }

            return fullSummary;
        }

        static string RemoveAnyStepNumber(string line, int stepCount)
        {
            var updatedLine = line;
            var stepText = GetStepSummaryText(out string stepTextFormat);

            if (line.Contains(stepText))
            {
                // Tries higher numbers first. With stepCount 12, prefix+12 is matched before
                // prefix+1, so the line is not cut after the 1 with a stray 2 left behind.
                for (int i = stepCount-1; i >= 0; i--)
                {
                    var testStr = string.Format(stepTextFormat, i + 1);

                    int offset = updatedLine.IndexOf(testStr);
                    if (offset >= 0)
                    {
                        // Keeps only the text after the matched marker; later, lower numbers are
                        // searched in this shorter remainder.
                        updatedLine = updatedLine.Substring(offset + testStr.Length);
                    }
                }
            }

            return SkipToContent(updatedLine);
        }

        /// <summary>
        /// Point to next line with content
        /// </summary>
        static int SkipBlankLines(string[] lines, int i)
        {
            for (; i < lines.Length; ++i)
            {
                if (!string.IsNullOrEmpty(lines[i])) break;
            }
            return i;
        }

        /// <summary>
        /// Returns i itself if lines[i] is already blank, or lines.Length when no blank line
        /// follows.
        /// </summary>
        static int FindNextBlankLine(string[] lines, int i)
        {
            for (; i < lines.Length; ++i)
            {
                if (string.IsNullOrEmpty(lines[i])) break;
            }
            return i;//points to next blank line
        }

        static string SkipToContent(string text)
        {
            var parsedText = text.TrimStart(s_charactersToRemoveForSkipToContent);
            return parsedText;
        }

        /// <summary>
        /// Returns the earliest position of the next step, disabled-step or footer marker, or -1 if
        /// none occurs.
        /// </summary>
        static int GetNextStepPosition(string text, string stepSummaryText)
        {
            var disabledStepSummaryText = GetDisabledStepSummaryText();
            var footerSummaryText = GetFooterSummaryText();

            int nextPos = text.IndexOf(stepSummaryText, StringComparison.CurrentCulture);
            int disabledNextPos = text.IndexOf(disabledStepSummaryText, StringComparison.CurrentCulture);
            int footerNextPos = text.IndexOf(footerSummaryText, StringComparison.CurrentCulture);

            int minPos = -1;
            UpdateMinPosition(nextPos, ref minPos);
            UpdateMinPosition(disabledNextPos, ref minPos);
            UpdateMinPosition(footerNextPos, ref minPos);

            return minPos;
        }

        private static void UpdateMinPosition(int position, ref int minPosition)
        {
            if (position >= 0)
            {
                // Ignores -1; for positions 40, -1 and 25 the result is 25.
                minPosition = minPosition < 0 ? position : Math.Min(minPosition, position);
            }
        }

        /// <summary>
        /// The step prefix is the template text before "{0}", with a literal backslash-t turned
        /// into a tab. The format is that prefix plus "{0}". Without "{0}", both the prefix and the
        /// format are empty.
        /// </summary>
        static string GetStepSummaryText(out string stepSummaryTextFormat)
        {
            var summaryText = string.Empty;
            var summaryTemplateString = Properties.Resources.SummaryTemplateString;
            int pos = summaryTemplateString.IndexOf("{0}", StringComparison.CurrentCulture);
            if (pos >= 0)
            {
                summaryText = summaryTemplateString.Substring(0, pos);
                summaryText = summaryText.Replace("\\t", "\t");

                stepSummaryTextFormat = summaryText + "{0}";
            }
            else
            {
                stepSummaryTextFormat = string.Empty;
            }

            return summaryText;
        }

        static string GetDisabledStepSummaryText()
        {
            var summaryText = string.Empty;
            var summaryTemplateString = Properties.Resources.SummaryDisabledTemplatedString;
            int pos = summaryTemplateString.IndexOf("{0}", StringComparison.CurrentCulture);
            if (pos >= 0)
            {
                summaryText = summaryTemplateString.Substring(0, pos);
                summaryText = summaryText.Replace("\\t", "\t");
            }

            return summaryText;
        }

        /// <summary>
        /// The footer marker is the template text after "{0}" and before the next '&lt;', with a
        /// literal backslash-n turned into a newline. If either is missing, the marker is empty.
        /// </summary>
        static string GetFooterSummaryText()
        {
            var summaryText = string.Empty;
            var summaryTemplateString = Properties.Resources.SummaryFooterFormatString;
            int pos = summaryTemplateString.IndexOf("{0}", StringComparison.CurrentCulture);
            if (pos >= 0)
            {
                summaryTemplateString = summaryTemplateString.Substring(pos + 3);
                pos = summaryTemplateString.IndexOf("<", StringComparison.CurrentCulture);
                if (pos >= 0)
                {
                    summaryText = summaryTemplateString.Substring(0, pos);
                    summaryText = summaryText.Replace("\\n", "\n");
                }
            }

            return summaryText;
        }
    }
}
