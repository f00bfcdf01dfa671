using System;
using System.Drawing;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Contains an image suitable for storing into a video sequence.
    /// </summary>
    /// <remarks>
    /// This image is stored until it can be composed into a video stream.
    /// </remarks>
    internal class VideoImage : IDisposable
    {
        #region Contruction and Disposal

        /// <summary>
        /// Initialises an instance
        /// </summary>
        /// <param name="bitmap">the image to be stored</param>
        /// <param name="originalFrameId">the framId at the moment it was received</param>
        /// <param name="frameCount">the number of frames which this copy will be if stored</param>
        public VideoImage(Bitmap bitmap, ulong originalFrameId, int frameCount)
        {
            // Images made this way count as having a bitmap until ClearBitmap or Dispose clears
            // it.
            Bitmap = bitmap;
            OriginalFrameId = originalFrameId;
            FrameCount = frameCount;          
        }

        /// <summary>
        /// Initialises an instance
        /// </summary>
        /// <param name="buffer">the image buffer to be stored</param>
        /// <param name="originalFrameId">the framId at the moment it was received</param>
        /// <param name="frameCount">the number of frames which this copy will be if stored</param>
        public VideoImage(byte[] buffer, ulong originalFrameId, int frameCount)
        {
            // Images made from a buffer have no bitmap, so HasBitmap is false from the start.
            Buffer = buffer;
            OriginalFrameId = originalFrameId;
            FrameCount = frameCount;
        }
        #endregion Construction and Disposal

        #region Properties

        /// <summary>
        /// Indicates whether this image still has its bitmap
        /// </summary>
        public bool HasBitmap { get { return Bitmap != null; } }

        /// <summary>
        /// The bitmap image
        /// </summary>
        public Bitmap Bitmap { get; private set; }

        /// <summary>
        /// The storage buffer
        /// </summary>
        public byte[] Buffer { get; private set; }

        /// <summary>
        /// The frame identifier at which the image was captured
        /// </summary>
        public ulong OriginalFrameId { get; set; }

        /// <summary>
        /// The number of frames of the video which this image represents in case the camera skipped or duplicated frames
        /// </summary>
        public int FrameCount { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Removes the bitmap from this object if it still has one
        /// </summary>
        public void ClearBitmap()
        {
            // The reference is dropped without disposing it, so whoever holds the bitmap still
            // owns it.
            Bitmap = null;
        }

        #endregion Methods
        #region IDisposable members

        private bool AlreadyDisposed { get; set; }

        /// <summary>
        /// Disposes any images held
        /// </summary>
        public void Dispose()
        {
            // Only the bitmap is released. The byte buffer is left to the garbage collector.
            if (Bitmap != null)
            {
                Bitmap.Dispose();
                Bitmap = null;
            }
            // This flag is set but nothing shown reads it, and calling Dispose twice does no harm.
            AlreadyDisposed = true;
        }
        /// <summary>
        /// Returns a displayable string
        /// </summary>
        /// <returns>a description of the image</returns>
        public override string ToString()
        {
            return "Video Image - Original frame Id " + OriginalFrameId + " count " + FrameCount;
        }
        #endregion IDisposable members
    }
}
