/*
 * Buffers captured frames for a background writer thread. StoreImage, on the capture side, queues
 * frames under Key and sets ImageAvailableFlag. The thread started by CreateRecordingThread waits
 * for a stop or an image and calls the subclass's StoreNextImage, which takes frames through
 * PopImage. StopRecording sets Closing so new frames are refused, signals the thread, joins it
 * after it flushes the queue, and then calls CompleteFile. The frame count lives in the output
 * scalars.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal abstract class VideoFileRecorderBase : IVideoFileRecorder
    {
        private readonly List<VideoImage> _imagesToStore = new List<VideoImage>();
        private readonly object _key = new object();
        /// <summary>
        /// Both events are manual-reset. The stop event stays set until CreateRecordingThread
        /// resets it, and the image flag stays set until PopImage empties the queue.
        /// </summary>
        private readonly ManualResetEvent _stopRecordingRequested = new ManualResetEvent(false);
        private readonly ManualResetEvent _imageAvailableFlag = new ManualResetEvent(false);
        protected VideoFileRecorderBase(IScalarAccessor scalarsOut)
        {
            IsFirstImage = true;
            ScalarsOut = scalarsOut;
            StoredFrameCount = 0;
        }
        /// <summary>
        /// Kept in the output scalars rather than in a field, so the constructor must assign
        /// ScalarsOut before writing 0.
        /// </summary>
        public int StoredFrameCount
        {
            get
            {
               return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeFrameCount);
            }

            protected set
            {
                ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeFrameCount, value);
            }
        }

        /// <summary>
        /// When imageKept is true the recorder owns the image; when it is false (closing, refused
        /// by CanStoreImage, or failed before queueing) the caller still owns it. Returns an empty
        /// string unless an exception other than OutOfMemoryException was caught, in which case its
        /// text is returned; out-of-memory is rethrown.
        /// </summary>
        public string StoreImage(VideoImage image, int imageCount, out bool imageKept)
        {
            var exception = string.Empty;
            imageKept = false;
            if (!Closing && CanStoreImage(image))
            {
                try
                {
                    lock (Key)
                    {
                        var addToList = true;
                        // Only the most recently queued frame is compared. For example, a queued
                        // frame with id 7 and FrameCount 1 plus a new id-7 image with imageCount 2
                        // leaves one entry with FrameCount 3. Frames the writer has already taken
                        // are not merged.
                        if (ImageCount > 0)
                        {
                            var previousImage = _imagesToStore[ImageCount - 1];
                            if (previousImage.OriginalFrameId == image.OriginalFrameId)
                            {
                                addToList = false;
                                previousImage.FrameCount += imageCount;
                                // The queued frame itself (a gap fill) stays; only a separate copy
                                // of it is released.
                                if (previousImage != image)
                                {
                                    image.Dispose();
                                }
                            }
                        }
                        if (addToList)
                        {
                            _imagesToStore.Add(image);
                        }
                        imageKept = true;
                        ImageAvailableFlag.Set();
                    }
                }
                catch(OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    exception = ex.ToString();
                    System.Diagnostics.Trace.WriteLine("MultiPage TIFF StoreImage failed " + ex);
                }
            }
            return exception;
        }

        protected bool IsFirstImage
        {
            get;
            set;
        }

        protected bool Closing 
        { 
            get;
            set;
        }
        protected IScalarAccessor ScalarsOut
        {
            get; set;
        }

        protected int ImageCount
        {
            get { return _imagesToStore.Count; }
        }

        protected object Key
        {
            get { return _key; }
        }

        protected ManualResetEvent StopRecordingRequested
        {
            get { return _stopRecordingRequested; }
        }
        protected ManualResetEvent ImageAvailableFlag
        {
            get { return _imageAvailableFlag; }
        }
        protected Thread RecordingThread
        {
            get; set;
        }

        private bool RecordThreadHandlingException
        {
            get; set;
        }

        public abstract void CreateRecordingFile(string fileName);
        public event EventHandler<VideoFileFailEventArgs> RecordingFailed;

        /// <summary>
        /// The thread must finish writing queued frames before CompleteFile finalises the file.
        /// Closing is cleared in finally so the recorder can record again.
        /// </summary>
        public virtual void StopRecording()
        {
            Closing = true;
            try
            {
                StopThread();
                CompleteFile();
            }
            finally
            {
                Closing = false;
            }
        }

        /// <summary>
        /// Disposes any images still queued, which happens when the thread ended through an
        /// exception and skipped its flush.
        /// </summary>
        public virtual void Dispose()
        {
            StopRecording();
            lock (Key)
            {
                if (ImageCount > 0)
                {
                    while (ImageCount > 0)
                    {
                        var image = _imagesToStore[0];
                        _imagesToStore.RemoveAt(0);
                        if (image != null)
                        {
                            image.Dispose();
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// The stop event is reset before Start so that a stop signalled in a previous recording
        /// cannot end the new thread at once.
        /// </summary>
        protected void CreateRecordingThread(string threadName)
        {
            IsFirstImage = true;
            StoredFrameCount = 0;
            RecordingThread = new Thread(RecordBitmaps) {Name = threadName};
            StopRecordingRequested.Reset();
            RecordingThread.Start();
        }
        /// <summary>
        /// This function is the thread that is used to record the images to the video file.  It goes into a wait state while nothing is going on, and wakes up when either the StopRecordingRequested signal
        /// is on, or the ImageAvailableFlag signal has been set.
        /// </summary>
        void RecordBitmaps()
        {
            RecordThreadHandlingException = false;
            try
            {
                var handles = new WaitHandle[] { StopRecordingRequested, ImageAvailableFlag };
                while (true)
                {
                    // When both events are set, WaitAny returns the lowest index, so a stop
                    // request wins and the remaining frames are written by the flush.
                    var index = WaitHandle.WaitAny(handles);
                    if (index == 0) //I.e. Stop Requested
                    {
                        FlushRemainingBitmaps();
                        break; // break out from while
                    }
                    StoreNextImage();
                }
            }
            catch (Exception ex)
            {
                // While RecordingFailed handlers run on this thread, StopThread skips its Join, so
                // a handler that stops recording does not wait on its own thread. The loop does
                // not resume after a failure.
                RecordThreadHandlingException = true;
                System.Diagnostics.Trace.WriteLine("RecordBitmaps failed " + ex);
                OnRecordingFailed(ex);
                RecordThreadHandlingException = false;
            }
        }

        private void OnRecordingFailed(Exception exception)
        {
            var handler = RecordingFailed;
            if (handler != null)
            {
                handler(this, new VideoFileFailEventArgs{Exception = exception});
            }
        }

        /// <summary>
        /// Holds Key for the whole drain, so StoreImage callers block until it ends. Monitor locks
        /// are reentrant, so PopImage can take Key again. The loop ends only if each StoreNextImage
        /// call removes an image.
        /// </summary>
        void FlushRemainingBitmaps()
        {
            lock (Key)
            {
                while (ImageCount > 0)
                {
                    StoreNextImage();
                }
            }
        }
        protected abstract bool CanStoreImage(VideoImage image);
        protected abstract void CompleteFile();

        protected void StopThread()
        {
            if (!RecordThreadHandlingException)
            {
                StopRecordingRequested.Set();
                if (RecordingThread != null)
                {
                    RecordingThread.Join();
                }
            }
        }

        protected abstract void StoreNextImage();

        /// <summary>
        /// Returns null when the queue is empty. The flag stays set while frames remain, so the
        /// thread wakes again, and is reset when the queue empties so the thread sleeps.
        /// </summary>
        protected VideoImage PopImage()
        {
            VideoImage image = null;
            lock (Key)
            {
                if (ImageCount > 0)
                {
                    image = _imagesToStore[0];
                    _imagesToStore.RemoveAt(0);

                    if (ImageCount > 0)
                    {
                        ImageAvailableFlag.Set();
                    }
                    else
                    {
                        ImageAvailableFlag.Reset();
                    }
                }
            }
            return image;
        }

        public abstract VideoImage CopyImageToBuffer(System.Drawing.Bitmap bitmap, ulong originalFrameId, int frameCount);
    }
}
