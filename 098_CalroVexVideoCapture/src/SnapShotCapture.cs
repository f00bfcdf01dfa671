using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using nint = System.IntPtr;

namespace CalroVex.VideoCapture
{
        /// <summary>
        /// Sample grabber callback that keeps one frame at a time and converts it to a bitmap.
        /// </summary>
        public class SnapShotCapture : ISampleGrabberCB
        {
                protected readonly byte[] _savedArray;

                /// <summary>
                /// Buffered image size, in bytes
                /// </summary>
                protected int _bufferedSize;

                /// <summary>
                /// Number of bytes in one line of image.
                /// </summary>
                protected int _stride;

                private readonly VideoInfoHeader _videoInfoHeader;
                private ISampleGrabber _sampleGrabber;

                /// <summary>
                /// Keeps _savedArray pinned while bitmaps point into it; freed by the finalizer.
                /// </summary>
                private GCHandle _pinnedHandle;

                /// <summary>
                /// Last captured frame
                /// </summary>
                public Bitmap LastCapturedImage { get; private set; }

                public event EventHandler CaptureDone;

                public SnapShotCapture(ISampleGrabber sampleGrabberIn, VideoInfoHeader videoInfoHeaderIn)
                {
                        // Without a header the buffer stays null and _captured stays true, so
                        // every callback is ignored.
                        if (videoInfoHeaderIn == null) return;
                        _videoInfoHeader = videoInfoHeaderIn;
                        _sampleGrabber = sampleGrabberIn;
                        var bufferedSize = _videoInfoHeader.BmiHeader.ImageSize;

                        // Bytes per row from total size, e.g. 921600 / 480 = 1920 for 640x480 at
                        // 24 bits.
                        _stride = bufferedSize / _videoInfoHeader.BmiHeader.Height;
                        _savedArray = new byte[bufferedSize];

                        // Arms capture only after the buffer exists.
                        _captured = false;
                }

                ~SnapShotCapture()
                {
                        if (_pinnedHandle.IsAllocated)
                                _pinnedHandle.Free();
                }

                /// <summary>
                /// If captured, ignore all buffered frames.
                /// </summary>
                protected bool _captured = true;

                public int SampleCB(double sampleTime, IMediaSample pSample)
                {
                        return 0;
                }

                /// <summary>
                /// Takes one frame per ResetCapture; later frames are dropped until it is called
                /// again.
                /// </summary>
                public virtual int BufferCB(double sampleTime, nint pBuffer, int bufferLen)
                {
                        if (_captured || _savedArray == null)
                        {
                                return 0;
                        }
                        _captured = true;
                        _bufferedSize = bufferLen;
                        // Frames that are null, tiny or larger than the buffer are not copied, but
                        // the event still fires with the previous bytes.
                        if (pBuffer != nint.Zero && bufferLen > 1000 && bufferLen <= _savedArray.Length)
                                Marshal.Copy(pBuffer, _savedArray, 0, bufferLen);
                        OnCaptureDone();
                        return 0;
                }

                /// <summary>
                /// This method will enable capture of new frame buffered. Call this method when you need to capture
                /// new frame.
                /// </summary>
                public void ResetCapture()
                {
                        _captured = false;
                }

                protected void OnCaptureDone()
                {
                        try
                        {
                                // Get the image from the buffer
                                var width = _videoInfoHeader.BmiHeader.Width;
                                var hight = _videoInfoHeader.BmiHeader.Height;

                                // Width must be a multiple of 4 and both sides within 32..4096,
                                // else no bitmap is made.
                                if (((width & 3) != 0) || (width < 32) || (width > 4096) ||
                                     (hight < 32) || (hight > 4096))
                                        return;

                                // Rows are padded to 4 bytes, e.g. 640 * 24 = 15360 bits, giving
                                // 1920 bytes.
                                var stride = (width * _videoInfoHeader.BmiHeader.BitCount + 31) / 32 * 4;
                                if (!_pinnedHandle.IsAllocated)
                                        _pinnedHandle = GCHandle.Alloc(_savedArray, GCHandleType.Pinned);
                                var gcHandle = _pinnedHandle;

                                var handle = (gcHandle.AddrOfPinnedObject()).ToInt64();
                                // DIB rows are stored bottom-up, so start at the last row and use
                                // a negative stride to get an upright image.
                                handle = handle + ((hight - 1) * stride); //这句可以解决上传到云端的图片上下颠倒的问题0
                                var bmp = new Bitmap(width, hight, -stride, PixelFormat.Format24bppRgb,
                                    new nint(handle));

                                // The bitmap keeps pointing into _savedArray, so the next copied
                                // frame changes its pixels. The array therefore stays pinned.

                                // Swap before disposing so readers never see a disposed image.
                                var old = LastCapturedImage;
                                LastCapturedImage = bmp;
                                old?.Dispose();

                                CaptureDone?.Invoke(this, null);
                        }
                        catch
                        {
                        }
                }
        }
}
