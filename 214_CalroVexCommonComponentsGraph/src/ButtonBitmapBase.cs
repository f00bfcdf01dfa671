using System;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Base for button images: holds the caller's original picture and a current Bitmap that
    /// derived classes build from it.
    /// </summary>
    internal class ButtonBitmapBase : IDisposable
    {
        #region Private Fields

        private readonly Bitmap _originalBitmap;
        private bool _alreadyDisposed = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructs this button bitmap class, saving away a reference to the original master
        /// bitmap for this button, from which all derivatives are made.
        /// </summary>
        /// <param name="originalBitmap">bitmap to save</param>
        public ButtonBitmapBase(Bitmap originalBitmap)
        {
            // A null original is rejected here, so both Create methods can use it without checks.
            CheckParameter.ForNull(originalBitmap, null);
            // Only the reference is kept. The original is not copied and is not disposed by this
            // class, so it stays owned by the caller.
            _originalBitmap = originalBitmap;
        }

        #endregion

        #region Properties

        /// <summary>
        /// OriginalBitmap - returns the original bitmap that was used to create this button.
        /// </summary>
        public Bitmap OriginalBitmap
        {
            get
            {
                return _originalBitmap;
            }
        }

        /// <summary>
        /// Bitmap -- returns the bitmap that is currently being used to represent
        /// the current button state.
        /// </summary>
        public Bitmap Bitmap
        {
            get;
            protected set;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// CreateBitmapBasedOnOriginal - allocates a new Bitmap and saves it away as the 'current' bitmap
        /// for this button.
        /// </summary>
        protected void CreateBitmapBasedOnOriginal()
        {
            // new Bitmap(Image) makes an independent copy at the original size, so drawing on it
            // leaves the original unchanged.
            Bitmap = new Bitmap(_originalBitmap);  // create a copy of the original bitmap
        }

        /// <summary>
        /// CreateBitmapSameSizeAsOriginal - allocates a Bitmap of the same size as the original, but blank
        /// </summary>
        protected void CreateBitmapSameSizeAsOriginal()
        {
            // A bitmap made from a width and height is 32 bpp ARGB and starts fully transparent.
            Bitmap = new Bitmap(_originalBitmap.Width, _originalBitmap.Height);  // create a blank bitmap of the original's size
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Dispose - disposes of this object.
        /// </summary>
        public void Dispose()
        {
            // Dispose of any managed resources we created that should be released when destructing.
            Dispose(true);

            // Don't bother the garbage collector in the future.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Generalized Dispose method.  Called by any code that wants to dispose of things
        /// that this object may have created.
        /// </summary>
        /// <param name="isDisposing">Set to true if we're releasing this object's resources</param>
        public virtual void Dispose(bool isDisposing)
        {
            // Don't dispose more than once.
            if (_alreadyDisposed)
            {
                // The base only records the disposal. Neither the original nor the current Bitmap
                // is released here, so derived classes that create bitmaps override this.
                return;
            }

            // Flag that we've destructed.
            _alreadyDisposed = true;
        }
        #endregion
    }
}
