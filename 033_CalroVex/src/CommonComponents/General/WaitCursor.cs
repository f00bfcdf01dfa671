/*
 * Shows the Windows Forms wait cursor for the life of a using block: the constructor saves the
 * current cursor and swaps in the wait cursor, and Dispose restores the saved one.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.General
{

    public class WaitCursor : IDisposable
    {
        private readonly Cursor _originalCursor;

        public WaitCursor()
        {
            _originalCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool disposing)
        {
            if (disposing)
            {
                Cursor.Current = _originalCursor;
            }
        }

    }
}
