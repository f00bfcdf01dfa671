using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Opens a recorded AVI file for reading (the counterpart of AviRecorder). It walks the RIFF
    /// chunks of the file (including the AVIX extensions of large OpenDML files) and gives the first
    /// video stream as a <see cref="VideoStream"/>.
    /// </summary>
    internal class AviManager : IDisposable
    {
        private FileStream _file;
        private VideoStream _videoStream;

        /// <summary>
        /// Opens the file. Only reading is supported, so <paramref name="open"/> must be true.
        /// </summary>
        public AviManager(string fileName, bool open)
        {
            if (!open)
            {
                throw new NotSupportedException("AviManager only opens existing files.");
            }
            _file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            try
            {
                _videoStream = ReadVideoStream();
            }
            catch
            {
                _file.Dispose();
                _file = null;
                throw;
            }
        }

        /// <summary>
        /// The first video stream of the file.
        /// </summary>
        public VideoStream GetVideoStream()
        {
            if (_videoStream == null)
            {
                throw new InvalidOperationException("The AVI file has no video stream.");
            }
            return _videoStream;
        }

        public void Dispose()
        {
            if (_file != null)
            {
                _file.Dispose();
                _file = null;
            }
        }

        private VideoStream ReadVideoStream()
        {
            var reader = new BinaryReader(_file, Encoding.ASCII);
            var header = new StreamHeader();
            var frames = new List<KeyValuePair<long, int>>();
            long length = _file.Length;
            long position = 0;
            // Top level: RIFF 'AVI ' followed by optional RIFF 'AVIX' extensions.
            while (position + 12 <= length)
            {
                _file.Position = position;
                string id = ReadFourCC(reader);
                long size = reader.ReadUInt32();
                string form = ReadFourCC(reader);
                if (id != "RIFF" || (form != "AVI " && form != "AVIX"))
                {
                    break;
                }
                ReadList(reader, position + 12, Math.Min(position + 8 + size, length), header, frames);
                position += 8 + size + (size & 1);
            }
            if (header.StreamIndex < 0)
            {
                return null;
            }
            return new VideoStream(_file, header.Width, header.Height, header.BitCount, header.Compression,
                header.Scale > 0 ? (double)header.Rate / header.Scale : 0.0, frames);
        }

        /// <summary>
        /// Reads the chunks between start and end: the stream headers of 'hdrl' and the frame chunks
        /// of 'movi' (directly or inside 'rec ' lists).
        /// </summary>
        private void ReadList(BinaryReader reader, long start, long end, StreamHeader header, List<KeyValuePair<long, int>> frames)
        {
            long position = start;
            int streamIndex = -1;
            while (position + 8 <= end)
            {
                _file.Position = position;
                string id = ReadFourCC(reader);
                long size = reader.ReadUInt32();
                long data = position + 8;
                if (id == "LIST")
                {
                    string listType = ReadFourCC(reader);
                    if (listType == "strl")
                    {
                        streamIndex++;
                        ReadStreamList(reader, data + 4, Math.Min(data + size, end), header, streamIndex);
                    }
                    else
                    {
                        ReadList(reader, data + 4, Math.Min(data + size, end), header, frames);
                    }
                }
                else if (header.StreamIndex >= 0 && id.Length == 4 && (id.EndsWith("db", StringComparison.Ordinal) || id.EndsWith("dc", StringComparison.Ordinal))
                         && id.Substring(0, 2) == header.StreamIndex.ToString("00", System.Globalization.CultureInfo.InvariantCulture))
                {
                    frames.Add(new KeyValuePair<long, int>(data, (int)size));
                }
                position = data + size + (size & 1);
            }
        }

        /// <summary>
        /// Reads 'strh' and 'strf' of one stream; the first video stream is kept.
        /// </summary>
        private void ReadStreamList(BinaryReader reader, long start, long end, StreamHeader header, int streamIndex)
        {
            long position = start;
            bool isVideo = false;
            while (position + 8 <= end)
            {
                _file.Position = position;
                string id = ReadFourCC(reader);
                long size = reader.ReadUInt32();
                if (id == "strh" && header.StreamIndex < 0)
                {
                    isVideo = ReadFourCC(reader) == "vids";
                    if (isVideo)
                    {
                        // fccHandler, dwFlags, wPriority + wLanguage, dwInitialFrames, then dwScale and dwRate.
                        _file.Position += 16;
                        header.Scale = reader.ReadUInt32();
                        header.Rate = reader.ReadUInt32();
                    }
                }
                else if (id == "strf" && isVideo && header.StreamIndex < 0)
                {
                    // BITMAPINFOHEADER: biSize, biWidth, biHeight, biPlanes, biBitCount, biCompression.
                    reader.ReadUInt32();
                    header.Width = reader.ReadInt32();
                    header.Height = Math.Abs(reader.ReadInt32());
                    reader.ReadUInt16();
                    header.BitCount = reader.ReadUInt16();
                    header.Compression = reader.ReadUInt32();
                    header.StreamIndex = streamIndex;
                }
                position += 8 + size + (size & 1);
            }
        }

        private static string ReadFourCC(BinaryReader reader)
        {
            return Encoding.ASCII.GetString(reader.ReadBytes(4));
        }

        private class StreamHeader
        {
            public int StreamIndex = -1;
            public int Width;
            public int Height;
            public int BitCount;
            public uint Compression;
            public uint Scale;
            public uint Rate;
        }
    }
}
