using System;
using System.Collections.Generic;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// One video format a capture pin offers: its media type and video header. The media type is
    /// owned by this object and freed when it is disposed or finalized.
    /// </summary>
    public sealed class VideoFormatInfo : IDisposable
    {
        private AMMediaType _mediaType;

        public VideoFormatInfo(AMMediaType mediaType, VideoInfoHeader videoInfoHeader)
        {
            _mediaType = mediaType;
            VideoInfoHeader = videoInfoHeader;
        }

        ~VideoFormatInfo()
        {
            VideoCaptureControl.FreeMediaType(ref _mediaType);
        }

        public AMMediaType MediaType
        {
            get { return _mediaType; }
        }

        public VideoInfoHeader VideoInfoHeader { get; private set; }

        public int Width
        {
            get { return VideoInfoHeader.BmiHeader.Width; }
        }

        public int Height
        {
            get { return VideoInfoHeader.BmiHeader.Height; }
        }

        public void Dispose()
        {
            VideoCaptureControl.FreeMediaType(ref _mediaType);
            GC.SuppressFinalize(this);
        }
    }
}
