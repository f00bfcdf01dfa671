/*
 * Print job stages numbered from DeletePrinter at 0 to Completed at 4.
 */
namespace CalroVex.Utils
{
    public enum NovaPdfPrintStage
    {
        DeletePrinter = 0,
        InitializePrinter = 1,
        Print = 2,
        CompletePrinting = 3,
        Completed = 4
    }
}
