using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SharpAvi.Codecs;
using SharpAvi.Output;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// The video capture control as the camera panel hosts it: opened on a named camera and video
    /// format, and laid out in place of the panel's placeholder.
    /// </summary>
    public class VideoCaptureControlEx : VideoCaptureControl
    {
        /// <summary>
        /// The most frames kept while buffering, the oldest dropped first (one minute at the
        /// default snapshot interval of one second).
        /// </summary>
        private const int BufferedFrameLimit = 60;

        private readonly object _videoLock = new object();
        private FixedSizedQueue<Bitmap> _bufferedFrames = new FixedSizedQueue<Bitmap> { Limit = BufferedFrameLimit };
        private bool _bufferFrames;
        private bool _savingVideo;
        private string _videoFileName;
        private AviWriter _videoWriter;
        private IAviVideoStream _videoStream;
        private int _videoWidth;
        private int _videoHeight;

        public VideoCaptureControlEx()
        {
        }

        /// <summary>
        /// The camera is opened when the control loads; a format index of -1 keeps the default
        /// format.
        /// </summary>
        public VideoCaptureControlEx(string cameraName, int videoFormatIndex)
        {
            _cameraName = cameraName;
            _currentVideoFormatIndex = videoFormatIndex;
        }

        /// <summary>
        /// Takes the placeholder's place: its dock, location, size, tab index and anchor.
        /// </summary>
        public void SetupLivePanel(Control placeholder)
        {
            BorderStyle = BorderStyle.None;
            Dock = placeholder.Dock;
            Location = placeholder.Location;
            Name = "videoControl";
            Size = placeholder.Size;
            TabIndex = placeholder.TabIndex;
            Anchor = placeholder.Anchor;
        }

        /// <summary>
        /// While set, captured frames are kept (up to BufferedFrameLimit) so that a dynamic video
        /// started later begins with them. Clearing it discards the kept frames.
        /// </summary>
        public bool BufferFrames
        {
            get
            {
                lock (_videoLock)
                {
                    return _bufferFrames;
                }
            }
            set
            {
                lock (_videoLock)
                {
                    _bufferFrames = value;
                    if (!value)
                    {
                        DisposeFrames(_bufferedFrames.Dump());
                        _bufferedFrames = new FixedSizedQueue<Bitmap> { Limit = BufferedFrameLimit };
                    }
                }
            }
        }

        /// <summary>
        /// Starts (or resumes) saving the captured frames to the video file of the given results
        /// file: the same path with the extension .avi, Motion JPEG at the snapshot rate. The
        /// buffered frames are written first.
        /// </summary>
        public void StartDynVideo(string resultsFileName)
        {
            string videoFileName = Path.ChangeExtension(resultsFileName, ".avi");
            lock (_videoLock)
            {
                if (_videoWriter != null && !string.Equals(_videoFileName, videoFileName, StringComparison.OrdinalIgnoreCase))
                {
                    CloseVideoFile();
                }
                if (_videoWriter == null)
                {
                    _videoWriter = new AviWriter(videoFileName)
                    {
                        FramesPerSecond = 1000m / Math.Max(1, _snapShotTimerInterval),
                        EmitIndex1 = true
                    };
                    _videoFileName = videoFileName;
                }
                Bitmap[] buffered = _bufferedFrames.Dump();
                _bufferedFrames = new FixedSizedQueue<Bitmap> { Limit = BufferedFrameLimit };
                foreach (Bitmap frame in buffered)
                {
                    WriteVideoFrame(frame);
                }
                DisposeFrames(buffered);
                _savingVideo = true;
            }
        }

        /// <summary>
        /// Stops saving frames; the video file stays open so StartDynVideo can resume it.
        /// </summary>
        public void PauseCapture()
        {
            lock (_videoLock)
            {
                _savingVideo = false;
            }
        }

        /// <summary>
        /// Stops saving frames and closes the video file.
        /// </summary>
        public void StopVideoCapture()
        {
            lock (_videoLock)
            {
                _savingVideo = false;
                CloseVideoFile();
            }
        }

        protected override void SnapShotCapture_CaptureDone(object sender, EventArgs e)
        {
            base.SnapShotCapture_CaptureDone(sender, e);
            lock (_videoLock)
            {
                if (!_savingVideo && !_bufferFrames)
                {
                    return;
                }
                Bitmap frame = CreateCopyOfLastCapturedImage();
                if (frame == null)
                {
                    return;
                }
                if (_savingVideo)
                {
                    WriteVideoFrame(frame);
                    frame.Dispose();
                }
                else
                {
                    _bufferedFrames.Enqueue(frame);
                }
            }
        }

        protected override void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                StopVideoCapture();
                BufferFrames = false;
            }
            base.DisposeMain(disposing);
        }

        /// <summary>
        /// Writes one frame; the stream takes the size of the first frame, and frames of another
        /// size are drawn to that size.
        /// </summary>
        private void WriteVideoFrame(Bitmap frame)
        {
            if (_videoWriter == null)
            {
                return;
            }
            if (_videoStream == null)
            {
                _videoWidth = frame.Width;
                _videoHeight = frame.Height;
                _videoStream = EncodingStreamFactory.AddMotionJpegVideoStream(_videoWriter, _videoWidth, _videoHeight);
            }
            using (var bgra = new Bitmap(_videoWidth, _videoHeight, PixelFormat.Format32bppRgb))
            {
                using (Graphics graphics = Graphics.FromImage(bgra))
                {
                    graphics.DrawImage(frame, 0, 0, _videoWidth, _videoHeight);
                }
                var data = new byte[_videoWidth * _videoHeight * 4];
                BitmapData bits = bgra.LockBits(new Rectangle(0, 0, _videoWidth, _videoHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppRgb);
                try
                {
                    for (int y = 0; y < _videoHeight; y++)
                    {
                        Marshal.Copy(bits.Scan0 + y * bits.Stride, data, y * _videoWidth * 4, _videoWidth * 4);
                    }
                }
                finally
                {
                    bgra.UnlockBits(bits);
                }
                _videoStream.WriteFrameAsync(true, data, 0, data.Length).Wait();
            }
        }

        private void CloseVideoFile()
        {
            if (_videoWriter != null)
            {
                _videoWriter.Close();
            }
            _videoWriter = null;
            _videoStream = null;
            _videoFileName = null;
        }

        private static void DisposeFrames(Bitmap[] frames)
        {
            foreach (Bitmap frame in frames)
            {
                frame.Dispose();
            }
        }
    }
}
