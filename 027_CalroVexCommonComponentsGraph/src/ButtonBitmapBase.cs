using System;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Holds the source image that derived classes build Bitmap from. Dispose(bool) is virtual so
    /// that subclasses can release what they create. The base class itself releases neither bitmap.
    /// </summary>
    internal class ButtonBitmapBase : IDisposable
    {
        readonly Bitmap _originalBitmap;

        public ButtonBitmapBase(Bitmap originalBitmap)
        {
            CheckParameter.ForNull(originalBitmap);
            _originalBitmap = originalBitmap;
        }

        public Bitmap OriginalBitmap
        {
            get { return _originalBitmap; }
        }

        public Bitmap Bitmap { get; protected set; }

        protected void CreateBitmapBasedOnOriginal()
        {
            // Makes an independent copy, so drawing on Bitmap never changes OriginalBitmap.
            Bitmap = new Bitmap(_originalBitmap);
        }

        protected void CreateBitmapSameSizeAsOriginal()
        {
            // The new bitmap is 32bpp ARGB and starts fully transparent.
            Bitmap = new Bitmap(_originalBitmap.Width, _originalBitmap.Height);
        }

        #region IDisposable

        bool _alreadyDisposed;

        /// <summary>
        ///   Uses the Dispose pattern for safe disposal:
        ///   http://msdn.microsoft.com/en-us/library/b1yfkh5e(VS.71).aspx
        /// </summary>
        /// <remarks>
        ///   This method calls Dispose(true)  in order to free managed and unmanaged resources then calls GC.SuppressFinalize to
        ///   take this object off the finalization queue and prevent the finalization code for this object from executing a
        ///   second
        ///   time.
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);

            // Take this object off the finalization queue and prevent finalization code for this object
            // from executing a second time
            GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                // Dispose of managed resources here
            }

            _alreadyDisposed = true;
        }

        #endregion
    }
}
