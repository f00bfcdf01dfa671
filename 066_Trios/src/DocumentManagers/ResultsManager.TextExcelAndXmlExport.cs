/*
 * Exports results documents to delimited text, to an Excel workbook and to XML. Each entry method
 * puts documents into an export form: the active document, the documents of the selected items, or
 * selected zones of one document. The shared export method then loads the saved options into that
 * form and shows it. On OK it stores the options back and runs the per-document export once per
 * form.ResultsDocs entry, pairing each by index with the form's StepIndices and IncludeViewsOnly
 * lists. Text and Excel export both encode the chosen options as a '#'-separated string that the
 * document turns into tab- or comma-separated text. The text path writes that text to a file; the
 * Excel path splits it back into lines and cells and fills a workbook through Excel COM
 * automation, using [step] and [analysis] marker lines and blank lines to find header and data
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Globalization;
using System.IO.Packaging;
using System.Data.SqlClient;
using System.Runtime;
using System.Runtime.CompilerServices;

using Infragistics.Win.UltraWinGrid;

using CalroVex.Utils;
using CalroVex.CommonComponents;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.RibbonSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using RequestCenter;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using System.Diagnostics.CodeAnalysis;
using Trios.Dialogs;
using Microsoft.Office.Interop.Excel;

namespace Trios.DocumentManagers
{
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, IRequestHandler
    {

        #region General File Export

        #region Text File Export

        /// <summary>
        /// Text export for the active document. When CanFileExportJelly(false) passes, the active
        /// document alone goes to the text dialog. Failing that, when CanFileExportJelly3 passes,
        /// the work goes to FileExportMSWordJelly under the command name
        /// "FileExportReportTextJelly". When neither passes, nothing happens.
        /// </summary>
        private void FileExportTextJelly(TextColumnSeparator separator)
        {
            if (CanFileExportJelly(false))
            {
                List<ResultsDoc> docs = new();
                // The cast uses 'as', so an active document that is not a ResultsDoc puts a null
                // entry in the list.
                docs.Add(EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc);

                FileExportTextForm form = new(docs);
                // The dialog starts from this separator, and FileExportText uses whatever
                // ColumnSeparator holds after OK.
                form.ColumnSeparator = separator;
                FileExportText(form);
            }
            else if (CanFileExportJelly3())
            {
                FileExportMSWordJelly(new MenuItemWrapper("FileExportReportTextJelly"));
            }
        }

        /// <summary>
        /// Shared text-export driver. Options saved from the last export are loaded before the
        /// dialog so it opens with them. They are written back only on OK, and Cancel exports
        /// nothing.
        /// </summary>
        private void FileExportText(FileExportTextForm form)
        {
            // Each saved option is cast straight to bool and falls back to false when no setting
            // exists yet.
            form.IncludeHiddenPoints = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportTextIncludeHiddenPointsSubKey, false);
            form.IncludeParameters = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportTextIncludeParametersSubKey, false);
            form.IncludeAnalyses = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportTextIncludeAnalysesSubKey, false);

            if (form.ShowDialog(EuphylliaAppWrap.Instance.MainForm) == DialogResult.OK)
            {
                // These values are read once and used for every document in the loop below.
                bool   useOriginalDirectory = form.UseOriginalDirectory;
                string directory            = form.Directory;

                FileExportDetails         detailsType = form.DetailsType;
                // StepIndices and IncludeViewsOnly hold one entry per document, in the same order
                // as form.ResultsDocs, so index i selects that document's own choices.
                List<List<int>>           stepIndices = form.StepIndices;
                List<bool>                viewsOnly   = form.IncludeViewsOnly;
                TextColumnSeparator       separator   = form.ColumnSeparator;
                

                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportTextIncludeHiddenPointsSubKey, form.IncludeHiddenPoints);
                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportTextIncludeParametersSubKey, form.IncludeParameters);
                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportTextIncludeAnalysesSubKey, form.IncludeAnalyses);

                for (int i = 0; i < form.ResultsDocs.Count; i++)
                {
                    ResultsDoc document = form.ResultsDocs[i];

                    // Each document is exported inside its own Transaction.On scope, which is
                    // disposed as soon as that document's export call returns.
                    using (Transaction.On(document))
                    {
                        bool thisIncludeViewsOnly = viewsOnly[i];
                        List<int> thisStepIndices = stepIndices[i];

                        // The streaming variant is used here, with allSignalsFullPrecision fixed
                        // to false.
                        this.ExportFileToTextEx(useOriginalDirectory, directory, separator, document, thisIncludeViewsOnly, thisStepIndices, detailsType, form.IncludeHiddenPoints, form.IncludeParameters, form.IncludeAnalyses, false);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the whole export text in memory and then writes it to a uniquely named file. Text
        /// generation runs before the try block, so its exceptions reach the caller. Write failures
        /// are caught and reported by a message box plus a notification. On success a notification
        /// and a results-log record are added.
        /// </summary>
        public void ExportFileToText(bool useOriginalDirectory, string directory, TextColumnSeparator columnSeparator, ResultsDoc document, bool thisIncludeViewsOnly, IEnumerable<int> stepIndices, FileExportDetails thisDetailsType, bool includeHidden, bool includeParameters, bool includeAnalyses, bool allSignalsFullPrecision)
        {
            MakeTextForExport(columnSeparator, document, thisIncludeViewsOnly, stepIndices, thisDetailsType, includeHidden, includeParameters, includeAnalyses, allSignalsFullPrecision, out StringBuilder builder, out string text);

            // Comma gives a "csv" extension; tab or any other separator gives "txt".
            string extn = (columnSeparator == TextColumnSeparator.Comma) ? "csv" : "txt";
            string tryName = MakeUniqueFileName(useOriginalDirectory, directory, document, extn);

            try
            {
                CreateDirectory(tryName);

                using (StreamWriter writer = new StreamWriter(tryName))
                {
                    writer.Write(text);
                }

                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToTextSucceeded, String.Format(Properties.Resources.NotifyExportToTextFileSucceeded, tryName));
                bool isCsv = (columnSeparator == TextColumnSeparator.Comma);
                // The log code is the view domain plus the CSV or text constant, cast to ushort,
                // and the message resource is chosen the same way.
                document.AddResultsLogRecord(ResultsLogItemType.Information, (ushort)(isCsv ? ErrorConstants.ErrorDomain_View + ErrorConstants.ResultsLogExportedToCsv : ErrorConstants.ErrorDomain_View + ErrorConstants.ResultsLogExportedToText), String.Format(isCsv ? Properties.Resources.ResultsLogExportToCsv : Properties.Resources.ResultsLogExportToText, tryName), "");


            }
            catch (Exception e)
            {
                // The failure is shown to the user and also sent as a notification that carries
                // the exception.
                TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailedToSaveExportedFile, e.Message, MessageBoxIcon.Error);
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToTextFailed, string.Format(Properties.Resources.NotifyExportToTextFileFailed, tryName), e);
            }
            // CompactOnce makes the next blocking full garbage collection also compact the large
            // object heap, where a large export string can sit; the setting then reverts by
            // itself.
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
        }

        /// <summary>
        /// Streaming text export. The file name is chosen, its folder created and the file opened
        /// on the calling thread, so failures there reach the caller. Generating and writing the
        /// text runs inside a PerformTaskProgressView task created with LongRunning, with progress
        /// reported through the FileExportData callback. No results-log record is added on this
        /// path.
        /// </summary>
        public void ExportFileToTextEx(
            bool               useOriginalDirectory,
            string             directory,
            TextColumnSeparator columnSeparator,
            ResultsDoc         document,
            bool               thisIncludeViewsOnly,
            IEnumerable<int>   stepIndices,
            FileExportDetails  thisDetailsType,
            bool               includeHidden,
            bool               includeParameters,
            bool               includeAnalyses,
            bool               allSignalsFullPrecision = false)
        {

            string extn = (columnSeparator == TextColumnSeparator.Comma) ? "csv" : "txt";
            string tryName = MakeUniqueFileName(useOriginalDirectory, directory, document, extn);
            CreateDirectory(tryName);

            // Opening the writer creates the file at tryName, or overwrites a file already at that
            // path.
            var writer = new StreamWriter(tryName);
            var fileInfo = new FileInfo(tryName);

            // FileExportData is built from the target file's FileInfo and path, and its
            // ReportProgressCallback is handed to the progress view below.
            FileExportData fileExportData = new FileExportData(fileInfo, tryName);

            new PerformTaskProgressView(() =>
            {
                try
                {
                    // The document writes its text straight into the writer, so the full text
                    // never has to exist as one string.
                    MakeTextForExportEx(columnSeparator, document, thisIncludeViewsOnly, stepIndices, thisDetailsType, includeHidden, includeParameters, includeAnalyses, allSignalsFullPrecision, out StringBuilder builder, writer);
                    // The file is only complete on disk after the writer has been flushed and
                    // closed, so the success notification comes after this.
                    writer.Flush();
                    writer.Close();
                    writer.Dispose();
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToTextSucceeded, String.Format(Properties.Resources.NotifyExportToTextFileSucceeded, tryName));

                    GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                }
                catch (Exception e)
                {
                    // Errors raised inside the task are reported here with a message box and a
                    // notification. The writer is then disposed so the file handle is released.
                    TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailedToSaveExportedFile, e.Message, MessageBoxIcon.Error);
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToTextFailed, string.Format(Properties.Resources.NotifyExportToTextFileFailed, tryName), e);
                    writer.Dispose();
                }
            }, true, true, TaskCreationOptions.LongRunning, fileExportData.ReportProgressCallback);
        }

        /// <summary>
        /// Encodes the export options as one '#'-separated string and passes it as the format
        /// argument of ResultsDoc.ToString, together with the current culture, to get the full
        /// export text. The fields go in a fixed order: details type, separator, hidden,
        /// views-only, parameters, analyses and full precision. Step indices are appended only when
        /// the export is not views-only. MakeTextForExportEx builds the same string, so the two
        /// must change together.
        /// </summary>
        internal static void MakeTextForExport(TextColumnSeparator columnSeparator, ResultsDoc document, bool thisIncludeViewsOnly, IEnumerable<int> stepIndices, FileExportDetails thisDetailsType, bool includeHidden, bool includeParameters, bool includeAnalyses, bool allSignalsFullPrecision, out StringBuilder builder, out string text)
        {
            builder = new StringBuilder();

            // Enums append their member name and bools append "True" or "False". With Comma,
            // hidden true, views-only false, parameters false, analyses true, full precision false
            // and steps {0, 2}, everything after the details-type name reads
            // "#Comma#True#False#False#True#False#0#2".
            builder.Append(thisDetailsType);
            builder.Append((char)'#');
            builder.Append(columnSeparator);
            builder.Append((char)'#');
            builder.Append(includeHidden);
            builder.Append((char)'#');
            builder.Append(thisIncludeViewsOnly.ToString());
            builder.Append((char)'#');
            builder.Append(includeParameters);
            builder.Append((char)'#');
            builder.Append(includeAnalyses);
            builder.Append((char)'#');
            builder.Append(allSignalsFullPrecision);

            // For a views-only export the step indices are left out entirely, even when some were
            // passed in.
            if (!thisIncludeViewsOnly)
            {
                foreach (int index in stepIndices)
                {
                    builder.Append((char)'#');
                    builder.Append(index.ToString());
                }
            }

            // The builder is also handed back through the out parameter, so ExportFileToExcel can
            // produce the text again under a different culture without rebuilding the options.
            text = document.ToString(builder.ToString(), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Streaming twin of MakeTextForExport. It builds the identical option string but has the
        /// document write its text into the caller's writer. The writer is neither flushed nor
        /// closed here; that is left to the caller.
        /// </summary>
        internal static void MakeTextForExportEx(
            TextColumnSeparator      columnSeparator,
            ResultsDoc               document,
            bool                     thisIncludeViewsOnly,
            IEnumerable<int>         stepIndices,
            FileExportDetails        thisDetailsType,
            bool                     includeHidden,
            bool                     includeParameters,
            bool                     includeAnalyses,
            bool                     allSignalsFullPrecision,
            out StringBuilder        builder,
            StreamWriter writer)
        {
            builder = new StringBuilder();

            builder.Append(thisDetailsType);
            builder.Append((char)'#');
            builder.Append(columnSeparator);
            builder.Append((char)'#');
            builder.Append(includeHidden);
            builder.Append((char)'#');
            builder.Append(thisIncludeViewsOnly.ToString());
            builder.Append((char)'#');
            builder.Append(includeParameters);
            builder.Append((char)'#');
            builder.Append(includeAnalyses);
            builder.Append((char)'#');
            builder.Append(allSignalsFullPrecision);

            if (!thisIncludeViewsOnly)
            {
                foreach (int index in stepIndices)
                {
                    builder.Append((char)'#');
                    builder.Append(index.ToString());
                }
            }

            // The current culture controls how the document formats its values.
            document.ExportToText(builder.ToString(), CultureInfo.CurrentCulture, writer);
        }

        #endregion

        #region Excel File Export

        /// <summary>
        /// Opens Excel export for the selected items. When zones are selected, every item adds the
        /// index of its zone within its own document's Results. The form gets only the document of
        /// the last item, plus the collected zone indices. Otherwise every item adds its document,
        /// so a document reached through several selected items appears that many times. An empty
        /// selection gives a null document or an empty list.
        /// </summary>
        private void FileExportExcelFileManager()
        {
            FileExportExcelForm form;

            if (_zonesSelected)
            {
                ResultsDoc zonesResultsDoc = null;
                List<int> zoneNums = new List<int>();
                foreach (SelectedItem item in _selectedItemsData)
                {
                    zonesResultsDoc = item.Document;
                    zoneNums.Add(item.Document.Results.IndexOf(item.Zone));
                }
                form = new FileExportExcelForm(zonesResultsDoc, zoneNums);
            }
            else
            {
                List<ResultsDoc> docs = new List<ResultsDoc>();
                foreach (SelectedItem item in _selectedItemsData)
                {
                    docs.Add(item.Document);
                }
                form = new FileExportExcelForm(docs);
            }
            FileExportExcel(form);

        }

        /// <summary>
        /// Runs the given menu command through a new AppPrintingHelper, using a fresh
        /// ModalFormCounter on every call.
        /// </summary>
        private void FileExportMSWordJelly(MenuItemWrapper mi)
        {
            ModalFormCounter modalFormCounter = new();
            AppPrintingHelper appPrintingHelper = new(EuphylliaAppWrap.Instance, modalFormCounter);
            appPrintingHelper.HandleCmd(mi);
        }

        /// <summary>
        /// Excel export for the active document only. Unlike the text entry point, it has no
        /// fallback when CanFileExportJelly(false) fails.
        /// </summary>
        private void FileExportExcelJelly()
        {
            if (CanFileExportJelly(false))
            {
                List<ResultsDoc> docs = new();
                docs.Add(EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc);

                FileExportExcelForm form = new FileExportExcelForm(docs);
                FileExportExcel(form);
            }
        }

        /// <summary>
        /// Shared Excel-export driver. It loads and stores its own preference keys, separate from
        /// the text export's. The separator is always tab. It also passes the worksheet-splitting
        /// and show-Excel choices. A success box appears only when Excel stays hidden and no
        /// document reported failure.
        /// </summary>
        private void FileExportExcel(FileExportExcelForm form)
        {
            form.IncludeHiddenPoints = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportExcelIncludeHiddenPointsSubKey, false);
            form.IncludeParameters = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportExcelIncludeParametersSubKey, false);
            form.IncludeAnalyses = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportExcelIncludeAnalysesSubKey, false);

            if (form.ShowDialog(EuphylliaAppWrap.Instance.MainForm) == DialogResult.OK)
            {
                bool   useOriginalDirectory = form.UseOriginalDirectory;
                string directory = form.Directory;

                FileExportDetails         detailsType      = form.DetailsType;
                List<List<int>>           stepIndices      = form.StepIndices;
                List<bool>                viewsOnly        = form.IncludeViewsOnly;
                bool                      separateSteps    = form.SeparateStepsIntoWorksheets;
                

                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportExcelIncludeHiddenPointsSubKey, form.IncludeHiddenPoints);
                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportExcelIncludeParametersSubKey, form.IncludeParameters);
                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportExcelIncludeAnalysesSubKey, form.IncludeAnalyses);

                // This goes false as soon as any document's export returns false, and it is not
                // set back.
                bool doneAllFiles = true;
                for (int i = 0; i < form.ResultsDocs.Count; i++)
                {
                    ResultsDoc document = form.ResultsDocs[i];

                    using (Transaction.On(document))
                    {
                        bool thisIncludeViewsOnly = viewsOnly[i];
                        List<int> thisStepIndices = stepIndices[i];

                        // Tab is passed here, so the generated text is tab-separated and
                        // FileExportToExcel splits its cells on '\t'.
                        if (!this.ExportFileToExcel(
                            useOriginalDirectory,
                            directory,
                            TextColumnSeparator.tab,
                            separateSteps,
                            document,
                            thisIncludeViewsOnly,
                            thisStepIndices,
                            detailsType,
                            form.IncludeHiddenPoints,
                            form.ShowExcel,
                            form.IncludeParameters,
                            form.IncludeAnalyses
                            ))
                        {
                            doneAllFiles = false;
                        } 
                    }
                }
                // Both operands are always evaluated with '&', but the result matches '&&' for
                // these bools.
                if (!form.ShowExcel & doneAllFiles)
                {
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Properties.Resources.ExcelFileExportTitle, Properties.Resources.ExcelFileExportSuccess, MessageBoxIcon.Information);
                }
            }
        }

        /// <summary>
        /// Builds the export text and tries to fill and save a workbook from it. The first attempt
        /// uses the current culture. If that attempt throws, the exception is dropped and the text
        /// is regenerated with the thread culture switched to en-US, and then the attempt is
        /// repeated. A false result without an exception is returned as is, with no retry. The
        /// original culture is restored after the retry, whether it succeeds or fails.
        /// </summary>
        public bool ExportFileToExcel(bool useOriginalDirectory, string directory, TextColumnSeparator columnSeparator, bool separateStepsIntoWorksheets, ResultsDoc document, bool thisIncludeViewsOnly, List<int> thisStepIndices, FileExportDetails thisDetailsType, bool includeHidden, bool showExcel, bool includeParameters, bool includeAnalyses)
        {
            bool success = false;

            MakeTextForExport(columnSeparator, document, thisIncludeViewsOnly, thisStepIndices, thisDetailsType, includeHidden, includeParameters, includeAnalyses, false, out StringBuilder builder, out string text);

            bool done = false;
            try
            {
                // FileExportToExcel catches its own save errors and returns false for them, so an
                // exception reaching here comes from starting Excel or from filling the sheets.
                success = FileExportToExcel(text, columnSeparator, separateStepsIntoWorksheets, useOriginalDirectory, directory, document, showExcel);
                done = true;
            }
            catch (Exception)
            {

            }

            if (!done)
            {
                // The culture is switched on the thread itself, so double.TryParse in
                // FileExportToExcel also parses numbers as en-US while the retry runs.
                CultureInfo currentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // CultureInfo.CurrentCulture now returns the en-US culture just set, so the
                // document formats its numbers to match.
                string newText = document.ToString(builder.ToString(), CultureInfo.CurrentCulture);
                try
                {
                    success = FileExportToExcel(newText, columnSeparator, separateStepsIntoWorksheets, useOriginalDirectory, directory, document, showExcel);
                    System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                }
                catch (Exception ex)
                {
                    System.Threading.Thread.CurrentThread.CurrentCulture = currentCulture;
                    // Only a failure of the retry is shown to the user, as a warning.
                    TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailedToWriteToExcel, ex.Message, MessageBoxIcon.Warning);
                }
            }

            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            return success;
        }

        /// <summary>
        /// Starts Excel through COM, builds one workbook from the export text and saves it as .xlsx
        /// with a unique name. If Excel cannot be created, an error dialog is shown and false is
        /// returned. Lines are read as a state machine. A "[step]" line opens a block of three
        /// header lines followed by data rows, which are buffered and written to the sheet in one
        /// call. Blank lines end a data block. With separateStepsIntoWorksheets, each step and the
        /// analysis section get worksheets of their own. The result is true only when SaveAs
        /// succeeds.
        /// </summary>
        private bool FileExportToExcel(string text, TextColumnSeparator columnSeparator, bool separateStepsIntoWorksheets, bool useOriginalDirectory, string directory, ResultsDoc document, bool showExcel)
        {
            bool success = false;
            // Create Excel object.
            Microsoft.Office.Interop.Excel.Application xlApp;
            try
            {
                xlApp = new ApplicationClass();
            }
            catch (Exception ex)
            {
                EuphylliaAppWrap.Instance.NotifyDialog(NotificationLevel.Error, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyOpenExcelFailed, Properties.Resources.NotifyOpenExcelFailed, ex);
                return false;
            }
            // When Excel is shown, the user sees the workbook being filled and Excel stays open
            // afterwards with it.
            xlApp.Visible = showExcel;
            try
            {

            // Create a new workbook.
            Workbook wb = xlApp.Workbooks.Add(XlWBATemplate.xlWBATWorksheet);

            // Excel worksheet collections are 1-based, so index 1 is the workbook's single initial
            // sheet.
            Worksheet worksheet = wb.Worksheets[1] as Worksheet;
            worksheet.Name = Properties.Resources.Details;
            Range range = worksheet.get_Range("A1");

            // Lines are split only on "\r\n", and StringSplitOptions.None keeps empty lines
            // because they mark the end of data blocks.
            string[] lines = text.Split(new string[] { "\r\n" }, StringSplitOptions.None);
            // index is the 0-based row on the current worksheet. count counts down the remaining
            // header lines and then the remaining data rows. startY and startX give the data
            // block's size, and dataStart is the line index of its first data row.
            int index = 0;

            bool makeNewSheet = false;
            bool makeNewAnalysisSheet = false;
            object[,] dataset = null;
            int startX = 0;
            int startY = 0;
            int count = 0;
            bool isHeader = true;
            int indexBreak = 0;
            int dataStart = 0;

            // Comma text is split on ',' and any other separator on tab.
            char[] cellSeparators = { (columnSeparator == TextColumnSeparator.Comma) ? ',' : '\t' };
            for (int i = 0; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(cellSeparators);

                // The first "[analysis]" marker adds a single analysis worksheet after the current
                // one and restarts the row count; later markers stay on that sheet. The marker
                // line itself then gets the same handling as any other non-step line below.
                if (cells[0] == "[analysis]")
                {
                    if (separateStepsIntoWorksheets)
                    {
                        if (!makeNewAnalysisSheet)
                        {
                            object wkSheet = wb.Worksheets.Add(Type.Missing, worksheet, Type.Missing, Type.Missing);
                            worksheet = wkSheet as Worksheet;
                            worksheet.Name = Properties.Resources.ExcelExportAnalysisWorksheetName;
                            index = 0;
                            makeNewAnalysisSheet = true;
                        }
                    }
                }

                // A "[step]" line is not written to the sheet and does not advance index. The next
                // three lines are headers on rows index+1 to index+3, and the data range is
                // anchored at column A on row index+4, directly below them.
                if (cells[0] == "[step]")
                {
                    isHeader = true;
                    count = 3;
                    if (separateStepsIntoWorksheets)
                    {
                        // Each step gets a new worksheet inserted after the current one. Its name
                        // is set from the first line that follows.
                        object wkSheet = wb.Worksheets.Add(Type.Missing, worksheet, Type.Missing, Type.Missing);
                        worksheet = wkSheet as Worksheet;
                        index = 0;
                        makeNewSheet = true;
                    }

                    string cellAddress = "A" + (index + 4);
                    range = worksheet.get_Range(cellAddress);

                    indexBreak = FindNextBreak(lines, cellSeparators, i + 4);

                    startY = indexBreak - i - 4;
                    // The column count comes from the second line after the marker, and it sets
                    // the width of the data buffer and of the target range.
                    startX = lines[i + 2].Split(cellSeparators).Length;

                    // Without data rows the buffer and range are left as they were. Header mode is
                    // also left on, so the following lines are written cell by cell as text.
                    if (startY > 0)
                    {
                        dataset = new object[startY, startX];
                        range = range.get_Resize(startY, startX);
                        dataStart = i + 4;
                    }

                }
                else
                {
                    // The first line after a step marker names the new sheet after its first cell.
                    // Characters that are invalid in paths are removed, and the name keeps its
                    // last 31 characters, the length Excel allows.
                    if (makeNewSheet)
                    {
                        string sheetName = cells[0];
                        sheetName = FileUtils.RemoveInvalidPathChars(sheetName);
                        sheetName = (sheetName.Length <= 31) ? sheetName : sheetName.Substring(sheetName.Length - 31);
                        int j = 2;
                        var names = new List<string>();
                        for (int k = 0; k < wb.Worksheets.Count - 1; k++) //because for some reason sheets added coming up before index -1 for the original sheet...
                        {
                            names.Add(((((wb.Worksheets[k + 1] as Worksheet)) as Worksheet).Name).ToLower());
                        }
                        // Names are compared case-insensitively. A clash adds "-2", "-3" and so on
                        // until the name is free, again keeping the last 31 characters, so "Sweep"
                        // becomes "Sweep-2" when a sheet called "sweep" exists.
                        string check = sheetName;
                        while (names.Contains(check.ToLower()))
                        {
                            check = string.Format("{0}-{1}", sheetName, j++);
                            check = (check.Length <= 31) ? check : check.Substring(check.Length - 31);
                        }
                        worksheet.Name = check;
                        makeNewSheet = false;
                    }

                    if (isHeader)
                    {
                        for (int j = 0; j < cells.Length; j++)
                        {
                            if (cells[j].StartsWith("=")) continue;  // do not want to export formulas to excel

                            // Header cells are written one at a time as strings at 1-based row
                            // index+1 and column j+1.
                            worksheet.Cells[index + 1, j + 1] = cells[j];
                        }
                        // After the third header line, count switches to the number of data rows,
                        // and data mode starts only when that number is positive.
                        if (count > 0)
                        {
                            count--;
                            if (count == 0)
                            {
                                count = startY;
                                if (count > 0)
                                {
                                    isHeader = false;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Each data line fills row i - dataStart of the buffer. Text that parses
                        // as a double under the current culture is stored as a number, and any
                        // other text as a string.
                        for (int j = 0; j < cells.Length; j++)
                        {
                            if (double.TryParse(cells[j], out double cellValue))
                            {
                                dataset[i - dataStart, j] = cellValue;
                            }
                            else
                            {
                                dataset[i - dataStart, j] = cells[j];
                            }
                        }
                        if (count > 0)
                        {
                            count--;
                            if (count == 0)
                            {
                                // The whole block goes to Excel in one set_Value call rather than
                                // one COM call per cell.
                                range.set_Value(Type.Missing, dataset);
                                // Looks ahead past the finished block. Empty lines are consumed,
                                // and each one advances the row so sheet rows stay in line with
                                // text lines. A "[step]" line stops the lookahead so the outer
                                // loop can handle it, and rows with some or all blank cells are
                                // handled one by one. A fully filled row starts a new data block
                                // of the same width.
                                while (i < lines.Length - 1)
                                {
                                    if (string.IsNullOrEmpty(lines[i + 1]))
                                    {
                                        i++;
                                        index++;
                                        continue;
                                    }

                                    string[] nextCells = lines[i + 1].Split(cellSeparators);

                                    if (nextCells[0] == "[step]")
                                    {
                                        isHeader = true;
                                        break;
                                    }
                                    else
                                    {
                                        // The current line sits on row index+1, so the next line
                                        // belongs on row index+2.
                                        string cellAddress = "A" + (index + 2);
                                        range = worksheet.get_Range(cellAddress);

                                        CheckBlankCells(nextCells, out bool anyBlankCells, out bool allBlankCells);

                                        if (allBlankCells)
                                        {
                                            i++;
                                            index++;
                                            continue;
                                        }

                                        else if (anyBlankCells)
                                        {
                                            // In a row that is partly blank, blank cells stay
                                            // empty and non-numeric text is written as NaN, not as
                                            // the text itself.
                                            range = OutputRowWithBlankCells(range, nextCells);

                                            i++;
                                            index++;
                                        }
                                        else
                                        {
                                            // The new block starts at line i+1. The break search
                                            // begins after it, and the outer loop resumes at i+1
                                            // in data mode with count set to the new row total.
                                            indexBreak = FindNextBreak(lines, cellSeparators, i + 1);

                                            startY = indexBreak - i - 1;
                                            if (startY > 0)
                                            {
                                                dataset = new object[startY, startX];
                                                range = range.get_Resize(startY, startX);
                                                dataStart = i + 1;
                                                count = startY;
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // index advances once for every line handled here, keeping it equal to the
                    // number of sheet rows used.
                    index++;
                }
            }

            // save excel file
            string fullPath = MakeUniqueFileName(useOriginalDirectory, directory, document, "xlsx");
            try
            {
                // '[' and ']' are removed from the whole path, including its folder part, before
                // the folder is created and the file saved.
                fullPath = fullPath.Replace("[", null);
                fullPath = fullPath.Replace("]", null);
                CreateDirectory(fullPath);
                // xlOpenXMLWorkbook saves in the .xlsx format. The two false arguments are the
                // read-only-recommended and create-backup flags.
                wb.SaveAs(fullPath, XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, false, false, XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // The notification and the results-log record are added only after SaveAs returns.
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Info, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToExcelSucceeded, String.Format(Properties.Resources.NotifyExportToExcelSucceeded, fullPath));
                document.AddResultsLogRecord(ResultsLogItemType.Information, ErrorConstants.ErrorDomain_View + ErrorConstants.ResultsLogExportedToExcel, String.Format(Properties.Resources.ResultsLogExportToExcel, fullPath), "");
                success = true;
            }
            catch (Exception ex)
            {
                TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailedToSaveExportedFile, ex.Message, MessageBoxIcon.Error);
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, ErrorConstants.ErrorDomain_TriosDataAccess + ErrorConstants.NotifyExportToExcelFailed, string.Format(Properties.Resources.NotifyExportToExcelFailed, fullPath), ex);
            }
            }
            finally
            {
            // This runs even when filling the sheets threw. Hidden Excel is then ended by finding
            // the process that owns Excel's main window through GetWindowThreadProcessId and
            // killing it, which discards the unsaved workbook. A visible Excel is left running for
            // the user.
            if (!showExcel)
            {
                GetWindowThreadProcessId(new IntPtr(xlApp.Hwnd), out int pid);
                Process proc = Process.GetProcessById(pid);
                proc.Kill();
            }
            }

            return success;
        }

        /// <summary>
        /// anyBlankCells is true when at least one cell is null or empty, and allBlankCells is true
        /// when none has text. An empty array gives false and true.
        /// </summary>
        private static void CheckBlankCells(string[] nextCells, out bool anyBlankCells, out bool allBlankCells)
        {
            anyBlankCells = false;
            allBlankCells = true;
            foreach (string nextCell in nextCells)
            {
                if (string.IsNullOrEmpty(nextCell))
                {
                    anyBlankCells = true;
                }
                else
                {
                    allBlankCells = false;
                }
            }

        }

        /// <summary>
        /// Writes one partly blank row from its starting cell. Blank entries are skipped, numbers
        /// are written as values and other text as NaN. Range.Next moves one cell to the right for
        /// every entry. The range returned is positioned after the row's last cell.
        /// </summary>
        private static Range OutputRowWithBlankCells(Range range, string[] nextCells)
        {
            for (int k = 0; k < nextCells.Length; k++)
            {
                if (!string.IsNullOrEmpty(nextCells[k]))
                {
                    if (double.TryParse(nextCells[k], out double cellValue))
                    {
                        range.set_Value(Type.Missing, cellValue);
                    }
                    else
                    {
                        range.set_Value(Type.Missing, Double.NaN);
                    }

                }
                range = range.Next;
            }

            return range;
        }

        /// <summary>
        /// Returns the first line after lineIndex that equals "[step]" as a whole line, or whose
        /// cells are all empty, whichever comes first. An empty line counts as all-empty. If
        /// neither is found it returns the last line index, lines.Length - 1.
        /// </summary>
        private static int FindNextBreak(string[] lines, char[] cellSeparators, int lineIndex)
        {
            int indexStep = -1;
            int indexLine = -1;
            for (int i = lineIndex + 1; i < lines.Length; i++)
            {
                if (lines[i] == "[step]")
                {
                    indexStep = i;
                    break;
                }

                // A line of separators only, such as "\t\t", splits into empty cells and counts as
                // a break.
                string[] cells = lines[i].Split(cellSeparators);

                bool isLine = true;
                foreach (string cell in cells)
                {
                    if (!string.IsNullOrEmpty(cell))
                    {
                        isLine = false;
                        break;
                    }
                }

                if (isLine)
                {
                    indexLine = i;
                    break;
                }
            }

            // The loop stops at the first match, so at most one of indexStep and indexLine is set,
            // and this only picks whichever one that was.
            int indexBreak = -1;
            if (indexLine >= 0)
            {
                indexBreak = indexLine;
            }
            else
            {
                if (indexStep == -1)
                {
                    indexStep = lines.Length - 1;
                }
                indexBreak = indexStep;
            }

            return indexBreak;
        }

        #endregion

        #region XML File Export

        /// <summary>
        /// Opens XML export for the selected items, building the form the same way as the Excel
        /// file manager. Zone indices come from each item's own document, but only the last item's
        /// document is passed to the form.
        /// </summary>
        private void FileExportXmlFileManager()
        {
            FileExportXmlForm form;

            if (_zonesSelected)
            {
                ResultsDoc zonesResultsDoc = null;
                List<int> zoneNums = new List<int>();
                foreach (SelectedItem item in _selectedItemsData)
                {
                    zonesResultsDoc = item.Document;
                    zoneNums.Add(item.Document.Results.IndexOf(item.Zone));
                }
                form = new FileExportXmlForm(zonesResultsDoc, zoneNums);
            }
            else
            {
                List<ResultsDoc> docs = new List<ResultsDoc>();
                foreach (SelectedItem item in _selectedItemsData)
                {
                    docs.Add(item.Document);
                }
                form = new FileExportXmlForm(docs);
            }
            FileExportXml(form);

        }

        /// <summary>
        /// XML export for the active document, checked with CanFileExportJelly(true).
        /// </summary>
        private void FileExportXmlJelly()
        {
            if (CanFileExportJelly(true))
            {
                List<ResultsDoc> docs = new();
                docs.Add(EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc);

                FileExportXmlForm form = new FileExportXmlForm(docs);
                FileExportXml(form);
            }
        }

        /// <summary>
        /// Shared XML-export driver. The saved include-hidden choice defaults to false and the
        /// IUPAC-schema choice to true. Both are stored back on OK. A wait cursor is shown while
        /// every document is exported, and the earlier cursor is restored in the finally block even
        /// when an export throws.
        /// </summary>
        private void FileExportXml(FileExportXmlForm form)
        {
            form.IncludeHiddenPoints = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportXmlIncludeHiddenPointsSubKey, false);
            form.UseIUPACSchema = (bool)MainApp.App.Prefs.GetUserSetting(FileExportKey, FileExportXmlSchemaSubKey, true);

            if (form.ShowDialog(EuphylliaAppWrap.Instance.MainForm) == DialogResult.OK)
            {
                bool   useIUPACSchema        = form.UseIUPACSchema;
                bool   useOriginalDirectory  = form.UseOriginalDirectory;
                string directory             = form.Directory;

                List<List<int>> stepIndices  = form.StepIndices;
                List<bool>      viewsOnly    = form.IncludeViewsOnly;

                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportXmlIncludeHiddenPointsSubKey, form.IncludeHiddenPoints);
                MainApp.App.Prefs.SetUserSetting(FileExportKey, FileExportXmlSchemaSubKey, useIUPACSchema);

                // With no documents the cursor is left alone and nothing is exported.
                if (form.ResultsDocs.Count > 0)
                {
                    Cursor cursor = MainApp.App.MainForm.Cursor;
                    try
                    {
                        MainApp.App.MainForm.Cursor = Cursors.WaitCursor;
                        for (int i = 0; i < form.ResultsDocs.Count; i++)
                        {
                            ResultsDoc document = form.ResultsDocs[i];

                            // A views-only document exports view variables. Any other exports its
                            // standard variables.
                            XmlExportVariableType type = viewsOnly[i] ? XmlExportVariableType.Views : XmlExportVariableType.AllStandardVariables;

                            // Like the views-only flag, the step list is taken at the same index
                            // as the document.
                            List<int> thisStepIndices = stepIndices[i];

                            this.ExportFileToXml(useIUPACSchema, useOriginalDirectory, directory, document, type, thisStepIndices, form.IncludeHiddenPoints);
                        }

                    }
                    finally
                    {
                        MainApp.App.MainForm.Cursor = cursor;
                    }
                }
            }
        }

        #endregion

        #endregion

    }
}
