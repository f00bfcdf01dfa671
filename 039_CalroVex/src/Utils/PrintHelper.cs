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
        /// The largest rectangle with the proportions of <paramref name="source"/> that fits in
        /// <paramref name="bounds"/>, placed at the top left of bounds. An empty source gives
        /// bounds unchanged.
        /// </summary>
        public static System.Drawing.RectangleF MatchAspectRatio(System.Drawing.Size source, System.Drawing.RectangleF bounds)
        {
            if (source.Width <= 0 || source.Height <= 0)
                return bounds;
            float scale = System.Math.Min(bounds.Width / source.Width, bounds.Height / source.Height);
            return new System.Drawing.RectangleF(bounds.X, bounds.Y, source.Width * scale, source.Height * scale);
        }

        /// <summary>
        /// Whole-pixel form of MatchAspectRatio for integer bounds.
        /// </summary>
        public static System.Drawing.Rectangle MatchAspectRatio(System.Drawing.Size source, System.Drawing.Rectangle bounds)
        {
            return System.Drawing.Rectangle.Truncate(MatchAspectRatio(source, (System.Drawing.RectangleF)bounds));
        }

        /// <summary>
        /// The largest rectangle with the proportions of the graphics' visible area that fits in
        /// bounds.
        /// </summary>
        public static System.Drawing.Rectangle MatchAspectRatio(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            System.Drawing.RectangleF visible = graphics.VisibleClipBounds;
            return MatchAspectRatio(new System.Drawing.Size((int)visible.Width, (int)visible.Height), bounds);
        }

        /// <summary>
        /// The page's margin bounds in the coordinates the page is drawn in. A printer's graphics
        /// start at the printable area, so its hard margins are taken off; a preview draws from
        /// the paper edge and needs no shift.
        /// </summary>
        public static System.Drawing.Rectangle GetRealMarginBounds(PrintPageEventArgs e, bool previewing)
        {
            System.Drawing.Rectangle bounds = e.MarginBounds;
            if (!previewing)
            {
                bounds.Offset(-(int)e.PageSettings.HardMarginX, -(int)e.PageSettings.HardMarginY);
            }
            return bounds;
        }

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
