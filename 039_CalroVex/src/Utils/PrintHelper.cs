using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace CalroVex.Utils
{
    /// <summary>
    /// Reads and sets the Windows default printer.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Name of the current default printer, or an empty string when there is none.
        /// </summary>
        public static string GetDefaultPrinterName()
        {
            var settings = new PrinterSettings();
            return settings.IsValid ? settings.PrinterName : string.Empty;
        }

        /// <summary>
        /// Makes the named printer the default printer; returns false when Windows refuses.
        /// </summary>
        public static bool SetDefaultPrinter(string printerName)
        {
            return NativeMethods.SetDefaultPrinter(printerName);
        }

        private static class NativeMethods
        {
            [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true)]
            [return: MarshalAs(UnmanagedType.Bool)]
            internal static extern bool SetDefaultPrinter(string pszPrinter);
        }
    }
}
