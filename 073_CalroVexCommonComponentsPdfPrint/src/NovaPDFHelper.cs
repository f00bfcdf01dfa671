/*
 * Drives a COM-controlled virtual PDF printer to turn a print job into a PDF file. A leftover
 * printer of the same name is first removed through WMI. A printer and a save profile pointing at
 * the target file are then created, and the printer is made the system default. The caller's
 * content is printed to the default printer, after which the code waits for the file-saved event,
 * puts back the previous default printer and deletes the virtual printer. A stage value advances
 * through these steps so a failure can be reported by where it happened, and the static steps are
 * shared with NovaPdfMultiHelper.
 */
using System;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Management;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Xps;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.PdfPrinting.Properties;
using CalroVex.Utils;
using FixedDocument = System.Windows.Documents.FixedDocument;
using IPdfPrinter = CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPdfPrinter;
using NovaPdfPrintStage = CalroVex.Common.PublicInterfaces.Utils.NovaPdfPrintStage;
using PrintDialog = System.Windows.Controls.PrintDialog;

namespace CalroVex.CommonComponents.PdfPrinting
{
    /// <summary>
    /// The static steps must run in order: AssurePdfPrinterDoesNotExist, InitializePdfOptions,
    /// printing, then CompletePdfPrint on success or AbortPdfPrint on failure.
    /// </summary>
    public class NovaPDFHelper : IPdfPrinter
    {
        #region Properties

        /// <summary>
        /// Name under which the virtual printer is added, searched for in WMI and deleted, so all
        /// three steps must use this same string.
        /// </summary>
        public const string PdfPrinterName = "TRIOS PDF1";
        protected const string TRIOS_PDF_PROFILE = "TRIOS Save Profile";
        /// <summary>
        /// Passed as the profile-type argument to the profile and printer calls so they all address
        /// the same profile.
        /// </summary>
        protected const int PROFILE_IS_PUBLIC = 0;

        // Property defines
        protected static string NOVAPDF_SAVE_FOLDER = Resources.NovaPDFHelper_NOVAPDF_SAVE_FOLDER_Save_Folder;
        protected static string NOVAPDF_SAVE_FILE = Resources.NovaPDFHelper_NOVAPDF_SAVE_FILE_Save_File;
        protected static string NOVAPDF_SAVE_CONFLICT_STRATEGY = Resources.NovaPDFHelper_NOVAPDF_SAVE_CONFLICT_STRATEGY_File_Conflict_Strategy;
        /// <summary>
        /// SetPdfProfile writes APPEND when doAppend is true and OVERWRITE otherwise;
        /// NovaPdfMultiHelper.SetToAppend can switch to APPEND later.
        /// </summary>
        protected static int FILE_CONFLICT_STRATEGY_OVERWRITE = 3;
        protected static int FILE_CONFLICT_STRATEGY_APPEND = 5;
        protected static string NOVAPDF_SAVE_ADVANCED_STRATEGY = Resources.NovaPDFHelper_NOVAPDF_SAVE_ADVANCED_STRATEGY_Save_Advanced_Strategy;
        protected static int FILE_ADVANCED_STRATEGY = 5;
        protected static string NOVAPDF_URL_ANALIZE = "AnalyzeUrl";
        protected static string NOVAPDF_USE_TEXT_COMPRESSION = Resources.NovaPDFHelper_NOVAPDF_USE_TEXT_COMPRESSION_Use_Text_Compression;
        protected static string NOVAPDF_TEXT_COMPRESSION_LEVEL = Resources.NovaPDFHelper_NOVAPDF_TEXT_COMPRESSION_LEVEL_Text_Compression_Level;
        protected static string NOVAPDF_EMBED_ALL_FONTS = Resources.NovaPDFHelper_NOVAPDF_EMBED_ALL_FONTS_Embed_All_Fonts;
        protected static string NOVAPDF_SAVE_PROMPT = Resources.NovaPDFHelper_NOVAPDF_SAVE_PROMPT_Prompt_Save_Dialog;
        protected static string NOVAPDF_POST_SAVE_OPEN = Resources.NovaPDFHelper_NOVAPDF_POST_SAVE_OPEN_Post_Save_Open;
        protected static string NOVAPDF_USE_DEFAULT_VIEWER = Resources.NovaPDFHelper_NOVAPDF_USE_DEFAULT_VIEWER_Use_Default_Viewer;
        /// <summary>
        /// COM error code that SetPdfProfile treats as the profile already existing; it is cast to
        /// int before comparing with COMException.ErrorCode, because the value is larger than
        /// int.MaxValue.
        /// </summary>
        protected static uint NV_PROFILE_EXISTS = 0xD5C70006;

        /// <summary>
        /// Read when the profile is built: true selects the append conflict strategy instead of
        /// overwrite for an existing target file.
        /// </summary>
        public bool DoAppend { get; set; }

        private readonly INotifyable2 _loggingObject;

        #endregion

        public NovaPDFHelper(INotifyable2 loggingObject)
        {
            _loggingObject = loggingObject;
        }

        /// <summary>
        /// Prints the WinForms PrintDocument when one is given, otherwise the view; both go to the
        /// default printer, which InitializePdfOptions has just set to the virtual PDF printer.
        /// Exceptions are traced and passed to HandlePrintException according to the stage reached,
        /// not rethrown.
        /// </summary>
        public bool PrintToPDF(string fileName, IPrintableView viewToPrint, PrintDocument documentToPrint = null)
        {
            var printStage = NovaPdfPrintStage.CheckForExistingPrinter;
            AssurePdfPrinterDoesNotExist(_loggingObject);

            // Create PDF options object
            printStage = NovaPdfPrintStage.InitializeToPdfSettings;
            try
            {
                // If this throws, printStage is still InitializeToPdfSettings, so
                // HandlePrintException reports the driver as not installed.
                var pdfOptions = InitializePdfOptions(fileName, DoAppend, out var lastDefaultPrinter);

                // print to PDF
                printStage = NovaPdfPrintStage.PdfPrint;
                try
                {
                    if (documentToPrint != null)
                    {
                        documentToPrint.Print();
                    }
                    else
                    {
                        viewToPrint.Print(false);
                    }
                }
                catch
                {
                    // Undo the default-printer switch and remove the virtual printer before
                    // rethrowing, so a failed print does not leave the PDF printer as the system
                    // default.
                    AbortPdfPrint(pdfOptions, lastDefaultPrinter);
                    throw;
                }

                // printStage is passed by reference, so an error inside CompletePdfPrint is seen
                // with a finishing stage and reported as a warning without a dialog.
                CompletePdfPrint(pdfOptions, lastDefaultPrinter, _loggingObject, out printStage);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);

                HandlePrintException(printStage, ex);
            }

            return true;
        }

        /// <summary>
        /// Shows no dialogs: on failure it returns false, puts the exception message in
        /// errorMessage and leaves printStage at the stage reached. OutOfMemoryException is traced
        /// and rethrown instead. A null document skips printing but still runs CompletePdfPrint.
        /// </summary>
        public bool PrintToPDF(string fileName, FixedDocument documentToPrint, out NovaPdfPrintStage printStage, out string errorMessage)
        {
            var retVal = false;
            errorMessage = string.Empty;
            printStage = NovaPdfPrintStage.CheckForExistingPrinter;
            try
            {
                AssurePdfPrinterDoesNotExist(_loggingObject);

                // Create PDF options object
                printStage = NovaPdfPrintStage.InitializeToPdfSettings;
                var pdfOptions = InitializePdfOptions(fileName, DoAppend, out var lastDefaultPrinter);

                // print to PDF
                if (documentToPrint != null)
                {
                    printStage = NovaPdfPrintStage.PdfPrint;
                    try
                    {
                        // The document is written as XPS to the default queue, which at this point
                        // is the virtual PDF printer.
                        using (var localPrintServer = new System.Printing.LocalPrintServer())
                        using (var printQueue = localPrintServer.DefaultPrintQueue)
                        {
                            PrintFlowDocument(printQueue, documentToPrint.DocumentPaginator);
                        }
                    }
                    catch
                    {
                        AbortPdfPrint(pdfOptions, lastDefaultPrinter);
                        throw;
                    }
                }

                CompletePdfPrint(pdfOptions, lastDefaultPrinter, _loggingObject, out printStage);

                retVal = true;
            }
            catch (OutOfMemoryException ofe)
            {
                Trace.WriteLine(ofe.Message);
                throw;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                errorMessage = ex.Message;
            }

            return retVal;
        }

        /// <summary>
        /// Returns the options object that must later be passed to CompletePdfPrint or
        /// AbortPdfPrint. The previous default printer is read first, before SetDefaultPrinter
        /// replaces it, so it can be restored afterwards.
        /// </summary>
        public static Interop.novapiLib.NovaPdfOptions InitializePdfOptions(string fileName, bool doAppend, out string lastDefaultPrinter)
        {
            lastDefaultPrinter = PrintHelper.GetDefaultPrinterName();

            // Creates the options COM object from its class id; if this throws, callers report the
            // failure at the InitializePdfOptions stage.
            var mobjNovaOptios = (Interop.novapiLib.NovaPdfOptions)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0FAB2D9D-DC57-4C4F-939C-38C5382D71BA")));

            try
            {
                mobjNovaOptios.AddNovaPrinter(PdfPrinterName);
            }
            catch (Exception)
            {
                // we really don't need to do anything with it, it's to allow us to add the printer in case it wasn't installed previously
            }


            mobjNovaOptios.RegisterLicenseKey("<license-owner>", "<license-key>", "TRIOS");
            // The profile is set before the printer becomes the default, so the job is saved to
            // fileName.
            SetPdfProfile(mobjNovaOptios, fileName, doAppend);
            // Event notifications are routed to the main form's window handle, and
            // CompletePdfPrint later waits for the file-saved event registered next.
            mobjNovaOptios.RegisterEventWindow((Int32)(MainApp.App.MainForm.Handle));
            mobjNovaOptios.RegisterNovaEvent("NOVAPDF_EVENT_FILE_SAVED");
            // Makes the virtual printer the system default; every print path in these classes
            // prints to the default printer.
            mobjNovaOptios.SetDefaultPrinter();

            return mobjNovaOptios;
        }

        /// <summary>
        /// Waits for the file-saved event, then restores the default printer in two ways. It first
        /// goes through the options object, and then, if the default still differs from
        /// lastDefaultPrinter, through PrintHelper, posting error 10464 if that fails. An empty
        /// lastDefaultPrinter skips the second check. printStage ends at PrintComplete when no
        /// exception escapes.
        /// </summary>
        public static void CompletePdfPrint(Interop.novapiLib.NovaPdfOptions pdfOptions, string lastDefaultPrinter, INotifyable2 logger, out NovaPdfPrintStage printStage)
        {
            printStage = NovaPdfPrintStage.FinishingAfterPdfPrint;
            int nEventReceived;
            pdfOptions.WaitForNovaEvent(10000, out nEventReceived);
            pdfOptions.RestoreDefaultPrinter();

            var currentDefaultPrinter = PrintHelper.GetDefaultPrinterName();
            if (!string.IsNullOrEmpty(lastDefaultPrinter) && string.CompareOrdinal(currentDefaultPrinter, lastDefaultPrinter) != 0)
            {
                if (!PrintHelper.SetDefaultPrinter(lastDefaultPrinter))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                        10464,
                        Resources.ErrorPdfFailedReinstatePrinter);
                }
            }

            // A zero wait result leads to deleting the virtual printer; any other value is logged
            // as a timeout and the printer stays installed until AssurePdfPrinterDoesNotExist runs
            // on the next print.
            if (nEventReceived == 0)
            {
                try
                {
                    printStage = NovaPdfPrintStage.CheckForExistingPrinter;
                    pdfOptions.DeleteNovaPrinter(PdfPrinterName, PROFILE_IS_PUBLIC);
                }
                catch (Exception e)
                {
                    // A failed delete is only logged, not rethrown.
                    logger.NotifyNoDialogDebug("PDF PrintFailed to remove the printer after completion. Exception: " + (e.InnerException ?? e));
                }
            }
            else
            {
                logger.NotifyNoDialogDebug("PDF Print timed out! Took longer than 10 seconds.");
            }
            printStage = NovaPdfPrintStage.PrintComplete;
        }

        /// <summary>
        /// Maps the stage at failure to the report. InitializeToPdfSettings shows the
        /// driver-not-installed dialog (10460), PdfPrint shows the print-failed dialog (10461), and
        /// any other stage only posts a warning (10463) with no dialog.
        /// </summary>
        protected static void HandlePrintException(NovaPdfPrintStage printStage, Exception e)
        {
            if (printStage == NovaPdfPrintStage.InitializeToPdfSettings)
            {
                // nova pdf profile creation problem.
                TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, Resources.ErrorNovaPdfNotInstalled, MessageBoxIcon.Error);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    10460,
                    Resources.ErrorNovaPdfNotInstalled, e);
            }
            else if (printStage == NovaPdfPrintStage.PdfPrint)
            {
                // error printing to PDF
                TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, Resources.ErrorPdfPrintFailed, MessageBoxIcon.Error);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error,
                    10461,
                    Resources.ErrorPdfPrintFailed, e);
            }
            else
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Warning,
                    10463,
                    Resources.ErrorPdfCompleteFailed, e);
            }
        }

        /// <summary>
        /// Looks through installed printers in WMI for one whose name equals PdfPrinterName,
        /// ignoring case, and deletes it. Any exception is logged and swallowed, so printing goes
        /// ahead even if this cleanup fails.
        /// </summary>
        public static void AssurePdfPrinterDoesNotExist(INotifyable2 logger)
        {
            try
            {
                var scope = new ManagementScope(ManagementPath.DefaultPath);
                scope.Connect();

                //Query system for installed printers
                var query = new SelectQuery("select * from Win32_Printer");
                using (var searcher = new ManagementObjectSearcher(scope, query))
                using (var items = searcher.Get())
                {
                    foreach (var item in items)
                    {
                        // Each returned object is disposed as the loop moves on, whether it
                        // matched or not.
                        using (item)
                        {
                            if (item is ManagementObject printer)
                            {
                                if (printer["Name"].ToString().Equals(PdfPrinterName, StringComparison.OrdinalIgnoreCase))
                                {
                                    // Found existing printer of same name!
                                    logger.NotifyNoDialogDebug("PDF Printer already found (not expected) removing");
                                    printer.Delete();

                                    // Stops after the first match, so any further printer with the
                                    // same name is left in place.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                logger.NotifyNoDialogDebug("Exception occured when trying to remove existing printer before starting print to pdf: " + (e.InnerException ?? e));
            }
        }

        /// <summary>
        /// Sets up the helper's own profile between StartUpdateProfiles and EndUpdateProfiles. It
        /// is copied from the active profile when one exists, or created fresh, and an
        /// already-exists COM error from that step is ignored so repeated prints reuse the profile.
        /// Other COM errors show a dialog and are not rethrown, while non-COM exceptions propagate
        /// to the caller.
        /// </summary>
        public static void SetPdfProfile(Interop.novapiLib.NovaPdfOptions mobjNovaOptios, string fileName, bool doAppend)
        {
            try
            {
                mobjNovaOptios.StartUpdateProfiles();
                mobjNovaOptios.GetActiveProfile(out var profileName, out var profileType);

                try
                {
                    if (profileName.Length > 0)
                    {
                        mobjNovaOptios.CopyProfile(profileName, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                    }
                    else
                    {
                        mobjNovaOptios.AddProfile(TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                    }
                }
                catch (COMException pe)
                {
                    // if we already previously added
                    if ((int)NV_PROFILE_EXISTS == pe.ErrorCode)
                    {
                        Console.WriteLine("Profile Test C# already exists");
                    }
                    else
                    {
                        throw;
                    }
                }

                // The profile is made active so print jobs use it, and every following option is
                // written to it.
                mobjNovaOptios.SetActiveProfile(TRIOS_PDF_PROFILE, 0);
                // Splits the target path: for C:\out\report.pdf the folder becomes C:\out and the
                // file name report.pdf.
                mobjNovaOptios.SetOptionString2(NOVAPDF_SAVE_FOLDER, Directory.GetParent(fileName).ToString(), TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionString2(NOVAPDF_SAVE_FILE, Path.GetFileName(fileName), TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);

                // Turns off the save prompt so the file is written to the given path without user
                // input.
                mobjNovaOptios.SetOptionLong2(NOVAPDF_SAVE_PROMPT, 0, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_SAVE_CONFLICT_STRATEGY, doAppend ? FILE_CONFLICT_STRATEGY_APPEND : FILE_CONFLICT_STRATEGY_OVERWRITE, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_SAVE_ADVANCED_STRATEGY, FILE_ADVANCED_STRATEGY, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);

                // Opening the file after saving is switched off for both the post-save action and
                // the default viewer.
                mobjNovaOptios.SetOptionLong2(NOVAPDF_POST_SAVE_OPEN, 0, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_USE_DEFAULT_VIEWER, 0, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);

                mobjNovaOptios.SetOptionLong2("SilentPrint", 1, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_URL_ANALIZE, 0, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_USE_TEXT_COMPRESSION, 1, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_TEXT_COMPRESSION_LEVEL, 9, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.SetOptionLong2(NOVAPDF_EMBED_ALL_FONTS, 0, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
                mobjNovaOptios.EndUpdateProfiles();
            }
            catch (COMException e)
            {
                // if we already previously added
                if (e.ErrorCode != (int)NV_PROFILE_EXISTS)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.ErrorTitle, Resources.ErrorNovaPdfCreatingProfile + "\r\n" + e.Message, MessageBoxIcon.Error);
                }
            }
        }


        /// <summary>
        /// Writes the paginated document to the queue through an XpsDocumentWriter created for that
        /// queue; the write completes before this returns.
        /// </summary>
        private static void PrintFlowDocument(System.Printing.PrintQueue printQueue, DocumentPaginator document)
        {
            var xpsDocumentWriter = GetPrintXpsDocumentWriter(printQueue);
            PrintDocumentPaginator(xpsDocumentWriter, document);
        }

        private static XpsDocumentWriter GetPrintXpsDocumentWriter(System.Printing.PrintQueue printQueue)
        {
            return System.Printing.PrintQueue.CreateXpsDocumentWriter(printQueue);
        }

        private static void PrintDocumentPaginator(XpsDocumentWriter xpsDocumentWriter, DocumentPaginator document)
        {
            xpsDocumentWriter.Write(document);
        }

        /// <summary>
        /// Cleanup after a failed print: restores the default printer the same way CompletePdfPrint
        /// does and deletes the virtual printer without waiting for any event. Errors are only
        /// traced, so the caller's rethrow carries the original print exception.
        /// </summary>
        private static void AbortPdfPrint(Interop.novapiLib.NovaPdfOptions pdfOptions, string lastDefaultPrinter)
        {
            try
            {
                pdfOptions.RestoreDefaultPrinter();
                if (!string.IsNullOrEmpty(lastDefaultPrinter) && string.CompareOrdinal(PrintHelper.GetDefaultPrinterName(), lastDefaultPrinter) != 0)
                {
                    PrintHelper.SetDefaultPrinter(lastDefaultPrinter);
                }
                pdfOptions.DeleteNovaPrinter(PdfPrinterName, PROFILE_IS_PUBLIC);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Carries the print stage reached, set when the exception is constructed.
    /// </summary>
    public class NovaPdfHelperException : Exception
    {
        public NovaPdfPrintStage PrintStage { get; set; }

        public NovaPdfHelperException(NovaPdfPrintStage printStage)
        {
            PrintStage = printStage;
        }

    }
}

namespace CalroVex.Common.PdfPrinting
{
    /// <summary>
    /// Returns the DialogResult to use for the driver-installation confirmation question.
    /// </summary>
    public interface ICommon_PdfPrinting_ModalDialogDefaultResultProvider
    {
        DialogResult CommonComponents_PdfPrinting_NovaPDFHelper_GetNovaPDFDriverInstallationConfirmation();
    }
}
