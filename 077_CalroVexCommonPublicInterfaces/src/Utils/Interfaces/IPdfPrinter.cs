namespace CalroVex.Common.PublicInterfaces.Utils.Interfaces
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Printing;
    using System.Windows.Documents;

    /// <summary>
    /// Printer that prints to PDF file.
    /// </summary>
    public interface IPdfPrinter
    {
        /// <summary>
        /// Prints the specified view to PDF.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="viewToPrint">The view to print.</param>
        /// <param name="documentToPrint">Page size information.</param>
        /// <returns>True if the print was successful.</returns>
        [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", MessageId = "System.Drawing.Printing.PrintDocument", Justification = "Part of generic interface of the printer.")]
        bool PrintToPDF(string fileName, IPrintableView viewToPrint, PrintDocument documentToPrint = null);

        /// <summary>
        /// Prints a fixed document to PDF using XpsToPdf library.
        /// </summary>
        /// <param name="fileName">Name of the file to print into.</param>
        /// <param name="documentToPrint">Document to print.</param>
        /// <param name="printStage">Print stage where an error occurred, if there was an error.</param>
        /// <param name="errorMessage">The error message, if there was an error.</param>
        /// <returns><c>true</c> if the print was successful, <c>false</c> if not.</returns>
        bool PrintToPDF(string fileName, FixedDocument documentToPrint, out NovaPdfPrintStage printStage, out string errorMessage);
    }
}

namespace CalroVex.Common.PublicInterfaces.Utils
{
    /// <summary>
    /// Identifies different stages of printing to PDF using NovaPDF.
    /// </summary>
    public enum NovaPdfPrintStage
    {
        /// <summary>
        /// Deleting an existing printer, in case it's there from a previous print failure.
        /// </summary>
        DeletePrinter,

        /// <summary>
        /// Initializing an XpsToPdf printer.
        /// </summary>
        InitializePrinter,

        /// <summary>
        /// Printing doc to the XpsToPdf printer.
        /// </summary>
        Print,

        /// <summary>
        /// Completing the print.
        /// </summary>
        CompletePrinting,

        /// <summary>
        /// Print completed.
        /// </summary>
        Completed,

        /// <summary>
        /// NovaPDF printer's name for <see cref="DeletePrinter"/>.
        /// </summary>
        CheckForExistingPrinter = DeletePrinter,

        /// <summary>
        /// NovaPDF printer's name for <see cref="InitializePrinter"/>.
        /// </summary>
        InitializeToPdfSettings = InitializePrinter,

        /// <summary>
        /// NovaPDF printer's name for <see cref="Print"/>.
        /// </summary>
        PdfPrint = Print,

        /// <summary>
        /// NovaPDF printer's name for <see cref="CompletePrinting"/>.
        /// </summary>
        FinishingAfterPdfPrint = CompletePrinting,

        /// <summary>
        /// NovaPDF printer's name for <see cref="Completed"/>.
        /// </summary>
        PrintComplete = Completed
    }
}
