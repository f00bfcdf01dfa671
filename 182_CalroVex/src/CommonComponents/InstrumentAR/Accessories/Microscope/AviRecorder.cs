using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using SharpAvi;
using SharpAvi.Codecs;
using SharpAvi.KnownFourCCs;
using SharpAvi.Output;
using AviCodec = SharpAvi.KnownFourCCs.Codecs;
using DrawingImage = System.Drawing.Image;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    //---------------------------------------------------------------------

    /// <summary>
	/// Handles AVI video recording.
	/// </summary>
    /// <remarks>
	/// Accessed via a VideoFileRecorder object.
	/// </remarks>
    internal class AviRecorder : VideoFileRecorderBase
    {
        //-----------------------------------------------------------------
        #region Members and events

        readonly AutoResetEvent _videoFrameWritten = new AutoResetEvent(false);

        // Create writer and define video stream
        AviWriter _writer;
        IAviVideoStream _videoStream;
        // Task writing the last video frame
        Task _videoWriteTask;

        #endregion Members and events

        //-----------------------------------------------------------------
        #region Construction and disposal

        /// <summary>
		/// Initializes a new instance of the AviRecorder class
		/// </summary>
        /// <param name="codec">Codec to use when storing images</param>
        /// <param name="quality">Quality of storage 0 - 100</param>
        /// <param name="width">Width of images</param>
        /// <param name="height">Height of images</param>
        /// <param name="frameRate">Frames per second of the recording</param>
        /// <param name="scalarsOut">Transpose data access</param>
		public AviRecorder(FourCC codec, int quality, int width, int height, int frameRate, IScalarAccessor scalarsOut)
            : base(scalarsOut)
        {
            Width = width;
            Height = height;
            Codec = codec;
            Quality = quality;
            FrameRate = frameRate;
        }

        #endregion Construction and disposal

        //-----------------------------------------------------------------
        #region Properties

        /// <summary>
        /// Gets/sets the width of the images
        /// </summary>
        private int Width { get; set; }

        /// <summary>
        /// Gets/sets the height of the images
        /// </summary>
        private int Height { get; set; }

        /// <summary>
        /// Gets/sets the codec used when storing images
        /// </summary>
        private FourCC Codec { get; set; }

        /// <summary>
        /// Gets/sets the quality of storage
        /// </summary>
        private int Quality { get; set; }

        /// <summary>
        /// Gets/sets the frames per second of the recording
        /// </summary>
        private int FrameRate { get; set; }

        /// <summary>
		/// Gets/sets the name of the video stream that will be recorded
		/// </summary>
		public string VideoStreamName { get; set; }

		#endregion Properties

		//-----------------------------------------------------------------
		#region Methods

        /// <summary>
		/// Creates files for recording avi file
		/// </summary>
		/// <param name="fileName">name to use for recording</param>
        public override void CreateRecordingFile(string fileName)
        {
            // Open the AVI file for writing, and create one video stream with the given FrameRate
            // BitsPerPixel is only of interest for non-compressed formats

            _writer = new AviWriter(fileName)
            {
                FramesPerSecond = FrameRate,
                EmitIndex1 = true          // Index makes reading the resulting file faster, but take extra space
            };

            // The writer has to exist first, because the stream is added to it and the MPEG-4
            // branch reads its FramesPerSecond.
            _videoStream = CreateVideoStream(Codec, Quality);

            _videoStream.Name = VideoStreamName;

            // The thread starts only after the writer and stream are ready, so the first stored
            // image finds both set.
            CreateRecordingThread("AVI recorder");
        }

        /// <summary>
		/// Copies the given image to the output buffer
		/// </summary>
		/// <param name="bitmap">the image to be copied</param>
        /// <param name="originalFrameId">the framId at the moment it was received</param>
        /// <param name="frameCount">the number of frames which this copy will be if stored</param>
        /// <returns>the dimensions of the image held in the output buffer</returns>
        public override VideoImage CopyImageToBuffer(Bitmap bitmap, ulong originalFrameId, int frameCount)
        {
            byte[] buffer;

            // Single byte format
            if (Codec == Codecs.Uncompressed)
            {
                // The lock keeps the bitmap's own pixel format. The copy below treats each pixel
                // as one byte and does no format conversion.
                var bitmapData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.ReadWrite, bitmap.PixelFormat);

                // One byte per pixel, matching the 8 bits per pixel stream made for uncompressed
                // output. The bitmap has to be Width by Height with at least Width bytes per row,
                // or the copy reads past its rows.
                buffer = new byte[Width * Height];
                for (int i = 0; i < Height; i++)
                {
                    // Rows are copied bottom-up so the first buffer row is the last bitmap row,
                    // which suits AVI's bottom-up frame order for uncompressed frames. Each copy
                    // takes Width bytes from a row start found by Stride, so padding at the end of
                    // a row is left out.
                    System.Runtime.InteropServices.Marshal.Copy(new IntPtr(bitmapData.Scan0.ToInt64() + (Height - 1 - i) * bitmapData.Stride), buffer, i * Width, Width);
                }

                bitmap.UnlockBits(bitmapData);
            }
            else
            {
                // Four byte format
                buffer = new byte[Width * Height * 4];
                // The Bitmap(Image) copy gives a 32 bits per pixel bitmap, so the four-byte buffer
                // can be filled in a single copy.
                using(var outputBitmap = new Bitmap(bitmap))
                {
                    var bitmapData = outputBitmap.LockBits(new Rectangle(0, 0, outputBitmap.Width, outputBitmap.Height), ImageLockMode.ReadWrite, outputBitmap.PixelFormat);
                    // This copy runs straight through and ignores Stride. That holds only while
                    // each row is exactly Width * 4 bytes, which is always so for 32 bits per
                    // pixel.
                    System.Runtime.InteropServices.Marshal.Copy(bitmapData.Scan0, buffer, 0, Width * Height * 4);               
                    outputBitmap.UnlockBits(bitmapData);                    
                }
            }

            // Only the buffer is kept and the bitmap is not attached. HasBitmap is therefore
            // false, and that is what CanStoreImage and StoreNextImage require.
            return new VideoImage(buffer, originalFrameId, frameCount);
        }

        /// <summary>
		/// Indicates whether the given image can be stored in the video stream
		/// </summary>
        protected override bool CanStoreImage(VideoImage image)
        {
            // Images still holding a bitmap are refused, because only the byte buffer is written
            // to the stream.
            return (_videoStream != null) && (_writer != null) && (!image.HasBitmap);
        }

        /// <summary>
		/// Closes all associated files
		/// </summary>
        protected override void CompleteFile()
        {
            // A write task exists only once at least one frame has been started.
            if (!IsFirstImage)
            {
                // ensure the last frame is written
                if ((_videoWriteTask != null) && (!_videoWriteTask.IsFaulted))
                {
                    // The writer must not close while a frame write is still running, so this
                    // waits for the last write to finish.
                    _videoWriteTask.Wait();
                }
            }

            if (_writer != null)
            {
                _writer.Close();
                // The fields are cleared so later store attempts see no writer and give up.
                _writer = null;
                _videoStream = null;
            }
        }

        /// <summary>
		/// Creates video stream for the given codec
		/// </summary>
        IAviVideoStream CreateVideoStream(FourCC codec, int quality)
        {
            // Select codec and parameters
            if (codec == AviCodec.Uncompressed)
            {
                // This is 8 bits per pixel to match the one-byte-per-pixel buffer built in
                // CopyImageToBuffer.
                return _writer.AddVideoStream((Width), (Height), BitsPerPixel.Bpp8);
            }

            if (codec == AviCodec.MotionJpeg)
            {
                // Grayscale is a particular case of JPEG encoding
                return EncodingStreamFactory.AddMotionJpegVideoStream(_writer, Width, Height, quality);
            }

            // Mpeg4
            return EncodingStreamFactory.AddMpeg4VideoStream(_writer, Width, Height, (double)_writer.FramesPerSecond,
                0, quality, codec, true);

        }

        /// <summary>
		/// Stores the latest image in the video format
		/// </summary>
        protected override void StoreNextImage()
        {
            var image = PopImage();
            if (image == null)
            {
                return;
            }

            var sw = new Stopwatch();
            sw.Start();

            string exceptionMessage = string.Empty;
            
            // A frame is written FrameCount times so dropped frames are filled with copies of this
            // image. A count of zero or less writes nothing.
            for (int i = 0; i < image.FrameCount; ++i)
            {
                // Store the image
                if (!Closing && (_videoStream != null) && (_writer != null) && (!image.HasBitmap))
                {
                    if (!IsFirstImage)
                    {
                        // Wait until the last write has completed
                        if (_videoWriteTask.IsFaulted)
                        {
                            exceptionMessage = _videoWriteTask.Exception != null
                                ? ("Next frame : " + (_videoWriteTask.Exception).ToString())
                                : "WriteFrameAsync failed on next frame";
                        }
                        else
                        {
                            // Only one frame write may be in flight at a time, so this waits for
                            // the previous one before starting the next.
                            _videoWriteTask.Wait();
                            _videoFrameWritten.Set();                          
                        }
                    }

                    // Start storing this current one
                    Task currentFileTask =
                        _videoStream.WriteFrameAsync(true, image.Buffer, 0, image.Buffer.Length);

                    // Save the current one
                    if (currentFileTask.IsFaulted)
                    {
                        exceptionMessage = currentFileTask.Exception != null
                            ? currentFileTask.Exception.ToString()
                            : "WriteFrameAsync failed";
                    }
                    else
                    {
                        // Only a write that has not faulted becomes the task waited on next and
                        // counts toward StoredFrameCount.
                        _videoWriteTask = currentFileTask;
                        IsFirstImage = false;
                        ++StoredFrameCount;
                    }                        
                }
                else
                {
                    break;
                }
            }

            if(!string.IsNullOrEmpty(exceptionMessage))
                Trace.WriteLine(exceptionMessage);
            
            // The image is disposed after every attempt, including early exits and failed ones.
            image.Dispose();                   
        }
        #endregion Methods
    }
}
