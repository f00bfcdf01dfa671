using System;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Puts an enhanced metafile on the clipboard. The clipboard is given its own copy of the
    /// metafile, so the caller's metafile stays the caller's to dispose.
    /// </summary>
    internal static class ClipboardMetafileHelper
    {
        private const uint CF_ENHMETAFILE = 14;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool EmptyClipboard();

        [DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool CloseClipboard();

        [DllImport("gdi32.dll")]
        private static extern IntPtr CopyEnhMetaFile(IntPtr hemfSrc, IntPtr hNULL);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteEnhMetaFile(IntPtr hemf);

        /// <summary>
        /// Returns true when the metafile is on the clipboard; false when the clipboard could not
        /// be opened or refused the data.
        /// </summary>
        public static bool PutEnhMetafileOnClipboard(IntPtr hWnd, Metafile metafile)
        {
            bool result = false;
            IntPtr hEmf = metafile.GetHenhmetafile();
            if (hEmf != IntPtr.Zero)
            {
                IntPtr hEmfCopy = CopyEnhMetaFile(hEmf, IntPtr.Zero);
                if (hEmfCopy != IntPtr.Zero)
                {
                    if (OpenClipboard(hWnd))
                    {
                        if (EmptyClipboard())
                        {
                            // On success the clipboard owns the copy.
                            result = SetClipboardData(CF_ENHMETAFILE, hEmfCopy) == hEmfCopy;
                        }
                        CloseClipboard();
                    }
                    if (!result)
                    {
                        DeleteEnhMetaFile(hEmfCopy);
                    }
                }
                // GetHenhmetafile leaves the Metafile object unusable; the handle is released here.
                DeleteEnhMetaFile(hEmf);
            }
            return result;
        }
    }
}
