/*
 * Turns a report handler's pages into a WPF FixedDocument and sends it to a printer chosen in a
 * print dialog, to a PDF file, or to both. Print is the entry point: it moves the call onto the UI
 * thread when needed and runs PrintReport on a fresh instance. PrintReport counts the shown pages,
 * asks SelectPrinter for page size, range and queue, builds the document through
 * GenerateDocumentToPrint and GeneratePageContent, then hands it to PrintToPdf and PrintDocument.
 * A stage value records how far the job got, so a failure is reported with the message for that
 * step. The static PrintDialog property holds the dialog only while it is open.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Printing;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using CalroVex.Asphalt.Properties;
using PrintDialog = System.Windows.Controls.PrintDialog;
using MainAppNotify = CalroVex.Utils.MainAppNotify;
using NovaPdfPrintStage = CalroVex.Common.PublicInterfaces.Utils.NovaPdfPrintStage;

namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    ///     Hands handling of printing reports for either on screen or PDF viewing.
    /// </summary>
    /// <remarks>
    ///     Should not need to instantiate any instances of this class.
    /// </remarks>
    internal class ReportPrint
    {
        #region -- Public Properties -------------
        /// <summary>
        ///     Returns the current instance of the print dialog or NULL if none.
        /// </summary>
        /// <remarks></remarks>
        public static PrintDialog PrintDialog { get; private set; }

        #endregion

        #region -- Public Methods ---------------
        /// <summary>
        ///     Prints a set of report pages based on the specified report handler and returns control buffer
        ///     when completed.
        /// </summary>
        /// <param name="handler">Passes reference object in charge of building up report pages.</param>
        /// <param name="doPrintReport">Boolean True if you want to print; Else False</param>
        /// <param name="pdfFileName">In not NULL or Empty prints to the PDF file name</param>
        /// <remarks></remarks>
        public static void Print(IReportHandler handler, bool doPrintReport, string pdfFileName = null) {

            if (AsphaltApp.Instance.InvokeRequiredForUI)
            {
                // The delegate calls Print again with the same arguments on the UI thread, where
                // the dialog and the WPF page controls must be created; this call then returns
                // without printing anything itself.
                AsphaltApp.Instance.InvokeForUI(new PrintDelegate(Print), handler, doPrintReport, pdfFileName);
                return;
            }

            try
            {
                // The class keeps no per-job fields, so nothing carries over from one report to
                // the next.
                var instance = new ReportPrint();
                instance.PrintReport(handler, doPrintReport, pdfFileName);
            }
            catch (Exception ex)
            {
                // PrintReport reports and swallows its own exceptions except OutOfMemoryException,
                // so that is the main case arriving here; it is logged without a dialog and then
                // rethrown to the caller.
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34027, Resources.FailedGenerateReport, ex, false);
                throw;
            }
        }

        #endregion

        #region -- Local Variables ----------
        /// <summary>
        /// Default page size used when no dialog supplies a printable area, and the fixed size of
        /// every FixedPage built in GeneratePageContent.
        /// </summary>
        private const double PageWidth = 816.0;
        private const double PageHeight = 1056.0;
        /// <summary>
        /// Matches Print's signature so InvokeForUI can call Print back on the UI thread.
        /// </summary>
        private delegate void PrintDelegate(IReportHandler handler, bool doPrintReport, string pdfFileName);
        #endregion

        #region -- Public Methods ---------------
        /// <summary>
        ///     Gets the updated print dialog from the user for the report.
        /// </summary>
        /// <param name="pageCount">Total number of report selectable pages</param>
        /// <remarks></remarks>
        public static PrintDialog GetPrintDialog(int pageCount)
        {
            UglyHackPrintDialog rc = null;
            // MinPage 0 and MaxPage pageCount - 1 number the pages from zero, which matches the
            // produced-page index that GenerateDocumentToPrint compares against the range; range
            // selection is offered only for two or more pages. pageCount must be at least 1, and
            // PrintReport only calls this with a positive count.
            var print = new UglyHackPrintDialog
            {
                // Setup output printer and ranges
                MinPage = 0,
                MaxPage = (uint)(pageCount - 1),
                UserPageRangeEnabled = (pageCount > 1)
            };

            try
            {
                // Published only while ShowDialog runs so other code can reach the open dialog;
                // the finally block clears it even if the dialog throws.
                PrintDialog = print;

                // ShowDialog returns a nullable bool, so both cancel (false) and null leave rc
                // null, which SelectPrinter reads as "do not print".
                if (print.ShowDialog() == true) rc = print;
            }
            finally
            {
                PrintDialog = null;
            }
            return rc;
        }
        /// <summary>
        ///     Instructs a document to be printed at the specified printer.
        /// </summary>
        /// <remarks></remarks>
        public static void PrintDocument(PrintQueue printQueue, DocumentPaginator document)
        {
            // Make report to print
            var writer = PrintQueue.CreateXpsDocumentWriter(printQueue);
            writer.Write(document);
        }

        /// <summary>
        /// Runs one report job: doPrintReport asks for a printer through the dialog and pdfFileName
        /// asks for a PDF, and either or both may be set. Errors other than OutOfMemoryException
        /// are shown to the user here and not rethrown.
        /// </summary>
        public void PrintReport(IReportHandler reportHandler, bool doPrintReport, string pdfFileName = null)
        {
            // Records the step most recently started, so the catch block can choose the matching
            // message and event id.
            var stage = ReportPrintStage.GetPageCount;

            try
            {
                // Counts only pages the handler marks as shown; with 0 the job ends quietly, with
                // no dialog and no output.
                var pageCount = GetPrintPageCount(reportHandler);
                if (pageCount > 0)
                {
                    stage = ReportPrintStage.SelectPrinter;
                    // doPrintReport is passed by ref because a cancelled dialog turns it off; a
                    // requested PDF is still produced afterwards, using the default page size.
                    var printQueue = SelectPrinter(ref doPrintReport, pageCount, out var pageWidth, out var pageHeight,
                        out var pageRangeSelection, out var pageRange, out var dpiX, out var dpiY);

                    if (doPrintReport || !string.IsNullOrEmpty(pdfFileName))
                    {
                        stage = ReportPrintStage.GenerateDocument;
                        var doc = GenerateDocumentToPrint(reportHandler, pageHeight, pageWidth, pageRangeSelection, pageRange, dpiX,
                            dpiY);
                        // When range filtering or build failures leave no pages, no output is
                        // attempted and no error is raised.
                        if (doc.Pages.Count > 0)
                        {
                            // PDF and print failures are gathered as text so that one failing does
                            // not stop the other; they are thrown together further down.
                            var failedOutputs = string.Empty;

                            if (!string.IsNullOrEmpty(pdfFileName))
                            {
                                stage = ReportPrintStage.GeneratePdf;
                                try
                                {
                                    PrintToPdf(pdfFileName, doc, AsphaltApp.Instance);
                                }
                                catch (Exception ex)
                                {
                                    failedOutputs = "There was a problem creating the PDF file " + pdfFileName +
                                                    ".\r\nException = " + ex + ".  ";
                                }
                            }

                            // printQueue is null whenever no dialog was confirmed, so printing
                            // needs both the flag and a queue.
                            if (doPrintReport && printQueue != null)
                            {
                                stage = ReportPrintStage.PrintReport;
                                try
                                {
                                    PrintDocument(printQueue, doc.DocumentPaginator);
                                    // If printing succeeded but the PDF step failed, stage moves
                                    // back to GeneratePdf so the combined exception is reported
                                    // with the PDF message; if printing also fails, stage stays at
                                    // PrintReport.
                                    if (failedOutputs != string.Empty)
                                        stage = ReportPrintStage.GeneratePdf;
                                }
                                catch (Exception ex)
                                {
                                    failedOutputs += "There was a problem printing the report.\r\nException = " + ex +
                                                     ".  ";
                                }
                            }

                            // This single exception is caught below and reported under the current
                            // stage.
                            if (failedOutputs != string.Empty)
                                throw new Exception(failedOutputs);
                        }
                    }
                }

                // Also reached when there are no pages or no output was requested.
                stage = ReportPrintStage.Completed;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Completed never reaches this switch, since it is set as the try block's final
                // step.
                switch (stage)
                {
                    case ReportPrintStage.GetPageCount:
                    case ReportPrintStage.SelectPrinter:
                    case ReportPrintStage.GenerateDocument:
                        MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            34027, string.Format(Resources.FailedGenerateReport, (int)stage), ex, false, true);
                        break;

                    case ReportPrintStage.GeneratePdf:
                        MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34032, Resources.FailedGenerateReportPdf, ex, false, true);
                        break;

                    case ReportPrintStage.PrintReport:
                        MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            34031, Resources.FailedGenerateReportPrint, ex, false, true);
                        break;
                }
            }
        }

        #endregion

        #region -- Private Methods ---------------

        /// <summary>
        /// Every out value gets a default first, so all are set even when no dialog is shown or it
        /// is cancelled; only a confirmed dialog replaces them with its printable area, range and
        /// queue.
        /// </summary>
        private static PrintQueue SelectPrinter(ref bool doPrintReport, int pageCount, out double pageWidth,
            out double pageHeight, out PageRangeSelection pageRangeSelection, out PageRange pageRange, out int dpiX,
            out int dpiY)
        {
            PrintQueue printQueue = null;

            // Set defaults.
            pageWidth = PageWidth;
            pageHeight = PageHeight;
            pageRangeSelection = PageRangeSelection.AllPages;
            // Ignored while pageRangeSelection is AllPages, because GenerateDocumentToPrint tests
            // the selection before the range.
            pageRange = new PageRange(0);

            if (doPrintReport)
            {
                var dialog = GetPrintDialog(pageCount);
                if (dialog == null)
                {
                    // Reports the cancel back to PrintReport through the ref parameter.
                    doPrintReport = false;
                }
                else
                {
                    pageHeight = dialog.PrintableAreaHeight;
                    pageWidth = dialog.PrintableAreaWidth;

                    pageRangeSelection = dialog.PageRangeSelection;
                    pageRange = dialog.PageRange;

                    printQueue = dialog.PrintQueue;
                }
            }

            // To help readability of instrument values on print
            dpiX = 360;
            dpiY = 360;

            return printQueue;
        }
        /// <summary>
        /// Parameters are height then width, and PrintReport passes them in that order.
        /// </summary>
        public FixedDocument GenerateDocumentToPrint(IReportHandler reportHandler, double pageHeight, double pageWidth, PageRangeSelection pageRangeSelection, PageRange pageRange, int dpiX, int dpiY)
        {
            // Error texts from pages that could not be built, shown together in one dialog after
            // the loop.
            var failed = new List<string>();
            var doc = new FixedDocument();
            // The arguments arrive height first, and Size takes width first; this size is passed
            // to the handler for every page.
            doc.DocumentPaginator.PageSize = new Size(pageWidth, pageHeight);

            // Counts produced pages rather than handler indexes, and drives both the page number
            // given to the handler and the range check. Example: handler pages 0 to 3 with page 1
            // hidden and range 1 to 2 selected give pages 0, 2 and 3 the indexes 0, 1 and 2, so
            // handler pages 2 and 3 are printed.
            var failedTotalPageIndex = 0;
            // GetReportPageCount is called on each pass, so the loop follows the handler's current
            // count.
            for (var index = 0; index < reportHandler.GetReportPageCount(); index++)
            {
                string errorMessage;

                // Same visibility test as GetPrintPageCount, with null scalars in both places.
                var doShow = reportHandler.GetDoShowReportPage(index, null);
                if (doShow)
                {
                    string heading;
                    // Every shown page is built, even outside the selected range, so the produced
                    // count stays right for the pages after it.
                    var panel = reportHandler.GetReportPage(index, failedTotalPageIndex,
                        doc.DocumentPaginator.PageSize, null, dpiX, dpiY, out heading, out errorMessage);
                    if (panel != null)
                    {
                        // Range filtering uses the produced page count, so hidden pages do not
                        // shift the range.
                        if (pageRangeSelection == PageRangeSelection.AllPages ||
                            (failedTotalPageIndex >= pageRange.PageFrom && failedTotalPageIndex <= pageRange.PageTo))
                        {
                            var pageContent = GeneratePageContent(panel);
                            doc.Pages.Add(pageContent);
                        }

                        // Only a page that was built advances the count; a failed page gets no
                        // number.
                        failedTotalPageIndex++;
                    }
                    else if (!string.IsNullOrEmpty(errorMessage))
                    {
                        // A null panel with an empty message is dropped silently; only pages that
                        // return a message are reported.
                        failed.Add(errorMessage);
                    }
                }
            }

            if (failed.Count > 0)
            {
                // Each failure is appended after a blank line, beneath the heading text from
                // resources.
                var message = new StringBuilder(Resources.FailedFindReportPages);
                foreach (var failure in failed)
                {
                    message.Append("\n");
                    message.Append("\n");
                    message.Append(failure);
                }

                // Shown to the user instead of thrown, so the document is still returned with the
                // pages that were built.
                MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 34024, message.ToString(), null, true, false);
            }

            return doc;
        }

        private static PageContent GeneratePageContent(UIElement reportPanel)
        {
            // Each FixedPage uses the PageWidth and PageHeight constants, with the panel placed 90
            // units down and 50 units in from the top-left corner.
            var content = new PageContent();
            var filePage = new FixedPage
            {
                Background = Brushes.White,
                Width = PageWidth,
                Height = PageHeight
            };

            FixedPage.SetTop(reportPanel, 90.0);
            FixedPage.SetLeft(reportPanel, 50.0);
            filePage.Children.Add(reportPanel);

            var size = new Size(PageWidth, PageHeight);
            // The page is never shown on screen, so layout is run here at the full page size
            // before the page joins the document.
            filePage.Measure(size);
            filePage.Arrange(new Rect(new Point(), size));
            filePage.UpdateLayout();

            ((IAddChild) content).AddChild(filePage);
            return content;
        }

        /// <summary>
        /// Picks a file name that does not exist yet, prints the document to it through the PDF
        /// printing helper, and then shows either a saved message or a notification for the stage
        /// that failed.
        /// </summary>
        private static void PrintToPdf(string pdfFileName, FixedDocument doc, CalroVex.Utils.INotifyable2 logger)
        {
            // Generate unique name
            var rootFileName = Path.GetFileNameWithoutExtension(pdfFileName);

            var dir = Path.GetDirectoryName(pdfFileName);
            // GetFileNameWithoutExtension gives null for a null name and GetDirectoryName gives
            // null for a root path; in those cases nothing is written and no message appears.
            if (rootFileName != null && dir != null)
            {
                var baseFile = Path.Combine(dir, rootFileName);
                var newFile = baseFile + ".pdf";
                // Any given extension is replaced by .pdf. Example: if report.pdf and
                // report(1).pdf both exist, the loop stops at report(2).pdf.
                var i = 1;
                while (File.Exists(newFile))
                {
                    newFile = baseFile + "(" + i.ToString(CultureInfo.CurrentCulture) + ").pdf";
                    i++;
                }

                // The chosen name is split again so the helper receives the path without an
                // extension; the success message adds .pdf back for display.
                rootFileName = Path.GetFileNameWithoutExtension(newFile);
                dir = Path.GetDirectoryName(newFile);
                if (dir != null)
                {
                    pdfFileName = Path.Combine(dir, rootFileName);

                    var helper = new CommonComponents.PdfPrinting.NovaPDFHelper(logger);
                    NovaPdfPrintStage stage;
                    string infoMessage;
                    // stage and infoMessage are read only on failure, to pick the event id and
                    // fill in the message.
                    if (helper.PrintToPDF(pdfFileName, doc, out stage, out infoMessage))
                    {
                        var stringBuilder = new StringBuilder();
                        stringBuilder.AppendFormat(Resources.PDFFileSavedMsg, pdfFileName + ".pdf");

                        CalroVex.Utils.TAMessageBox.ShowWithRequest(CalroVex.Utils.MainApp.App.MainForm, Resources.PDFFileSavedTitle, stringBuilder.ToString(),
                            System.Windows.Forms.MessageBoxIcon.Information);

                    }
                    else
                    {
                        // Stays 0 for any stage not listed below, and then the failure is not
                        // reported.
                        ushort eventId = 0;
                        var message = string.Empty;
                        switch (stage)
                        {
                            case NovaPdfPrintStage.DeletePrinter:
                                eventId = 34033;
                                message = Resources.FailedGenerateReportPdfDeletePrinter;
                                break;

                            case NovaPdfPrintStage.InitializePrinter:
                                eventId = 34034;
                                message = Resources.FailedGenerateReportPdfInitializePrinter;
                                break;

                            case NovaPdfPrintStage.Print:
                                eventId = 34035;
                                message = Resources.FailedGenerateReportPdfPrint;
                                break;

                            case NovaPdfPrintStage.CompletePrinting:
                                eventId = 34036;
                                message = Resources.FailedGenerateReportPdfCompletePrinting;
                                break;
                        }

                        if (eventId != 0)
                            MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, eventId, string.Format(message, infoMessage), null,
                                true, true);
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the maximum number of pages to be printed.
        /// </summary>
        /// <param name="reportHandler">Reference instrument report handler</param>
        /// <returns>0 if none; Else Some page count</returns>
        /// <remarks></remarks>
        private static int GetPrintPageCount(IReportHandler reportHandler)
        {
            var pageCount = 0;

            // Pages that later fail to build are still counted here, so this count can exceed the
            // pages GenerateDocumentToPrint produces.
            for (var index = 0; index < reportHandler.GetReportPageCount(); index++)
            {
                var doShow = reportHandler.GetDoShowReportPage(index, null);

                if (doShow) pageCount++;
            }

            return pageCount;
        }

        #endregion
    }
}
