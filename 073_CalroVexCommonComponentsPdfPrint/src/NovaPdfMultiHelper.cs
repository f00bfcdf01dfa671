/*
 * Splits the PDF print cycle into separate calls around a print the caller performs itself.
 * BeforePrint removes any leftover printer and sets up the virtual printer and profile,
 * SetToAppend can switch the profile to appending, and AfterPrint waits and tears down. The
 * options object and the previous default printer are kept between calls, so BeforePrint must come
 * first.
 */
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Utils;
using NovaPdfPrintStage = CalroVex.Common.PublicInterfaces.Utils.NovaPdfPrintStage;

namespace CalroVex.CommonComponents.PdfPrinting
{
    public class NovaPdfMultiHelper : NovaPDFHelper, IPdfMultiPrinting
    {
        public NovaPdfPrintStage PrintStage { get; private set; }

        private Interop.novapiLib.NovaPdfOptions PdfOptions { get; set; }
        private string _lastDefaultPrinter;
        /// <summary>
        /// Kept here because the base class's logger field is private.
        /// </summary>
        private INotifyable2 _logger;

        public NovaPdfMultiHelper(INotifyable2 logger) : base(logger)
        {
            _logger = logger;
        }

        public void BeforePrint(string fileName)
        {
            PrintStage = NovaPdfPrintStage.CheckForExistingPrinter;
            AssurePdfPrinterDoesNotExist(_logger);

            // Create PDF options object
            PrintStage = NovaPdfPrintStage.InitializeToPdfSettings;

            PdfOptions = InitializePdfOptions(fileName, DoAppend, out _lastDefaultPrinter);
            PrintStage = NovaPdfPrintStage.PdfPrint;
        }

        public void SetToAppend()
        {
            PdfOptions.SetOptionLong2(NOVAPDF_SAVE_CONFLICT_STRATEGY, FILE_CONFLICT_STRATEGY_APPEND, TRIOS_PDF_PROFILE, PROFILE_IS_PUBLIC);
        }

        public void AfterPrint()
        {
            PrintStage = NovaPdfPrintStage.FinishingAfterPdfPrint;
            CompletePdfPrint(PdfOptions, _lastDefaultPrinter, _logger, out var endingPrintStage);
            PrintStage = endingPrintStage;
        }

        /// <summary>
        /// Reports using the stage stored by the last call; for example, after BeforePrint succeeds
        /// it is PdfPrint.
        /// </summary>
        public void HandlePrintException(System.Exception e)
        {
            HandlePrintException(PrintStage, e);
        }
    }
}
