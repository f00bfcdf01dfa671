/*
 * Extends the snapshot sample-grabber callback so that every frame is copied and published, not
 * only the first one after ResetCapture. It also measures the frame rate once: frames are counted
 * under a lock against a stopwatch, and ten seconds in, fps becomes the count divided by ten.
 * Until then fps stays -1.
 */
using System.Diagnostics;
using System.Threading;
using nint = System.IntPtr;

namespace CalroVex.VideoCapture
{
        public class SnapShotCaptureEx : SnapShotCapture
        {
                private Stopwatch _watch = null;
                private int _frameCounter = 0;
                private volatile int _fps = -1;

                public int fps
                {
                        get { return _fps; }
                }

                public SnapShotCaptureEx(ISampleGrabber sampleGrabberIn, VideoInfoHeader videoInfoHeaderIn)
                    : base(sampleGrabberIn, videoInfoHeaderIn)
                {
                }

                public override int BufferCB(double sampleTime, nint pBuffer, int bufferLen)
                {
                        if (_fps == -1)
                        {
                                lock (this)
                                {
                                        if (_watch == null)
                                                _watch = Stopwatch.StartNew();
                                        if (_watch != null)
                                                Interlocked.Increment(ref _frameCounter);

                                        // Integer division makes this true for any elapsed time
                                        // from 10000 to 19999 ms. For example, 253 frames counted
                                        // by 10.2 s gives _fps = 25.
                                        if ((_watch.ElapsedMilliseconds / 10000) == 1)
                                        {
                                                _watch.Stop();
                                                _fps = _frameCounter / 10;
                                        }
                                }
                        }

                        _captured = true;
                        _bufferedSize = bufferLen;
                        // A frame of 1000 bytes or fewer, or one larger than the array sized from
                        // the header's ImageSize, is not copied. OnCaptureDone still runs and
                        // republishes the previous contents.
                        if (pBuffer != nint.Zero && _savedArray != null && bufferLen > 1000 && bufferLen <= _savedArray.Length)
                                System.Runtime.InteropServices.Marshal.Copy(pBuffer, _savedArray, 0, bufferLen);
                        OnCaptureDone();
                        return 0;
                }
        }
}
