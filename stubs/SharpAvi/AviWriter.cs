// Stand-in for SharpAvi (AVI file writer library): a minimal AVI (RIFF) writer with the members
// the callers use. Uncompressed streams store the frames as given (8 bpp with a grey palette,
// rows padded to 4 bytes); Motion JPEG streams encode each 32 bpp frame with the framework's
// JPEG encoder. There is no MPEG-4 encoder here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using SharpAvi.Output;

namespace SharpAvi
{
    /// <summary>A four-character code as stored in AVI files.</summary>
    public struct FourCC : IEquatable<FourCC>
    {
        private readonly uint _value;

        public FourCC(uint value)
        {
            _value = value;
        }

        public FourCC(string value)
        {
            if (value == null || value.Length > 4)
                throw new ArgumentException("A four-character code has at most four characters.", nameof(value));
            value = value.PadRight(4);
            _value = (uint)(value[0] | value[1] << 8 | value[2] << 16 | value[3] << 24);
        }

        public static explicit operator uint(FourCC value) => value._value;
        public static bool operator ==(FourCC a, FourCC b) => a._value == b._value;
        public static bool operator !=(FourCC a, FourCC b) => a._value != b._value;
        public bool Equals(FourCC other) => _value == other._value;
        public override bool Equals(object obj) => obj is FourCC other && Equals(other);
        public override int GetHashCode() => (int)_value;

        public override string ToString()
        {
            var chars = new char[4];
            for (int i = 0; i < 4; i++)
                chars[i] = (char)((_value >> (8 * i)) & 0xFF);
            return new string(chars);
        }
    }

    /// <summary>
    /// This stub defines only 8 bits per pixel, whereas SharpAvi's BitsPerPixel also offers 1, 4,
    /// 16, 24 and 32 bits, and its AddVideoStream defaults to 32.
    /// </summary>
    public enum BitsPerPixel
    {
        Bpp8 = 8,
    }
}

namespace SharpAvi.KnownFourCCs
{
    public static class Codecs
    {
        /// <summary>Frames stored as device-independent bitmaps, with no compression.</summary>
        public static readonly FourCC Uncompressed = new FourCC(0u);
        public static readonly FourCC MotionJpeg = new FourCC("MJPG");
    }
}

namespace SharpAvi.Output
{
    /// <summary>
    /// This interface offers only Name and WriteFrameAsync, whereas SharpAvi's stream interface
    /// also exposes the width, height, bit depth, codec, frames written and a synchronous
    /// WriteFrame.
    /// </summary>
    public interface IAviVideoStream
    {
        string Name { get; set; }
        Task WriteFrameAsync(bool isKeyFrame, byte[] frameData, int startIndex, int count);
    }

    /// <summary>Writes an AVI file: headers on the first frame (or on Close), frames as they come,
    /// and the index and the final sizes on Close.</summary>
    public class AviWriter
    {
        private const uint AvifHasIndex = 0x10;
        private const uint AviifKeyFrame = 0x10;

        private readonly FileStream _file;
        private readonly BinaryWriter _out;
        private readonly List<AviVideoStream> _streams = new List<AviVideoStream>();
        private readonly List<IndexEntry> _index = new List<IndexEntry>();
        private readonly object _sync = new object();
        private bool _headerWritten;
        private bool _closed;
        private long _riffSizePos, _totalFramesPos, _moviSizePos, _moviStart, _suggestedBufferPos;
        private int _maxFrameSize;

        public AviWriter(string fileName)
        {
            _file = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
            _out = new BinaryWriter(_file, Encoding.ASCII);
        }

        public decimal FramesPerSecond { get; set; } = 1;

        /// <summary>Whether Close writes the 'idx1' index.</summary>
        public bool EmitIndex1 { get; set; }

        public IAviVideoStream AddVideoStream(int width, int height, BitsPerPixel bitsPerPixel)
        {
            return AddStream(width, height, (int)bitsPerPixel, KnownFourCCs.Codecs.Uncompressed, null);
        }

        internal AviVideoStream AddStream(int width, int height, int bitCount, FourCC codec, Func<byte[], int, int, byte[]> encoder)
        {
            if (width <= 0 || height <= 0)
                throw new ArgumentOutOfRangeException(width <= 0 ? nameof(width) : nameof(height));
            lock (_sync)
            {
                if (_headerWritten)
                    throw new InvalidOperationException("Streams are added before the first frame is written.");
                var stream = new AviVideoStream(this, _streams.Count, width, height, bitCount, codec, encoder);
                _streams.Add(stream);
                return stream;
            }
        }

        public void Close()
        {
            lock (_sync)
            {
                if (_closed)
                    return;
                _closed = true;
                WriteHeaderIfNeeded();
                long moviEnd = _file.Position;
                Patch(_moviSizePos, (uint)(moviEnd - _moviSizePos - 4));
                if (EmitIndex1)
                {
                    WriteFourCC("idx1");
                    _out.Write((uint)(_index.Count * 16));
                    foreach (var entry in _index)
                    {
                        WriteFourCC(entry.ChunkId);
                        _out.Write(entry.KeyFrame ? AviifKeyFrame : 0u);
                        _out.Write((uint)(entry.Offset - _moviStart));
                        _out.Write((uint)entry.Size);
                    }
                }
                long end = _file.Position;
                // This stub writes a single RIFF chunk with 32-bit sizes. SharpAvi instead writes
                // an OpenDML index and continues in extra 'AVIX' RIFF chunks, so its files can
                // grow past these sizes.
                Patch(_riffSizePos, (uint)(end - 8));
                int frames = _streams.Count > 0 ? _streams.Max(s => s.FrameCount) : 0;
                Patch(_totalFramesPos, (uint)frames);
                Patch(_suggestedBufferPos, (uint)_maxFrameSize);
                foreach (var stream in _streams)
                {
                    Patch(stream.LengthPos, (uint)stream.FrameCount);
                    Patch(stream.LengthPos + 4, (uint)_maxFrameSize);
                }
                _out.Flush();
                _file.Dispose();
            }
        }

        internal void WriteFrame(AviVideoStream stream, bool isKeyFrame, byte[] data, int start, int count)
        {
            lock (_sync)
            {
                if (_closed)
                    throw new ObjectDisposedException(nameof(AviWriter));
                WriteHeaderIfNeeded();
                string chunkId = stream.Index.ToString("00") + (stream.Codec == KnownFourCCs.Codecs.Uncompressed ? "db" : "dc");
                long offset = _file.Position;
                WriteFourCC(chunkId);
                _out.Write((uint)count);
                _out.Write(data, start, count);
                if ((count & 1) != 0)
                    _out.Write((byte)0);
                _index.Add(new IndexEntry { ChunkId = chunkId, KeyFrame = isKeyFrame, Offset = offset, Size = count });
                _maxFrameSize = Math.Max(_maxFrameSize, count);
                stream.FrameCount++;
            }
        }

        private void WriteHeaderIfNeeded()
        {
            if (_headerWritten)
                return;
            _headerWritten = true;
            double fps = (double)FramesPerSecond;
            if (fps <= 0)
                throw new InvalidOperationException("FramesPerSecond must be positive.");
            int maxWidth = _streams.Count > 0 ? _streams.Max(s => s.Width) : 0;
            int maxHeight = _streams.Count > 0 ? _streams.Max(s => s.Height) : 0;

            WriteFourCC("RIFF");
            _riffSizePos = _file.Position;
            _out.Write(0u);
            WriteFourCC("AVI ");

            long hdrlSize = BeginList("hdrl");
            WriteFourCC("avih");
            _out.Write(56u);
            _out.Write((uint)Math.Round(1000000.0 / fps));   // microseconds per frame
            _out.Write(0u);                                    // max bytes per second
            _out.Write(0u);                                    // padding granularity
            _out.Write(EmitIndex1 ? AvifHasIndex : 0u);
            _totalFramesPos = _file.Position;
            _out.Write(0u);                                    // total frames, set on Close
            _out.Write(0u);                                    // initial frames
            _out.Write((uint)_streams.Count);
            _suggestedBufferPos = _file.Position;
            _out.Write(0u);                                    // suggested buffer size, set on Close
            _out.Write((uint)maxWidth);
            _out.Write((uint)maxHeight);
            for (int i = 0; i < 4; i++)
                _out.Write(0u);

            foreach (var stream in _streams)
            {
                long strlSize = BeginList("strl");
                WriteFourCC("strh");
                _out.Write(56u);
                WriteFourCC("vids");
                _out.Write((uint)stream.Codec);
                _out.Write(0u);                                // flags
                _out.Write((ushort)0);                         // priority
                _out.Write((ushort)0);                         // language
                _out.Write(0u);                                // initial frames
                _out.Write(1000u);                             // scale
                _out.Write((uint)Math.Round(fps * 1000));      // rate: rate / scale = frames per second
                _out.Write(0u);                                // start
                stream.LengthPos = _file.Position;
                _out.Write(0u);                                // length in frames, set on Close
                _out.Write(0u);                                // suggested buffer size, set on Close
                _out.Write(uint.MaxValue);                     // quality: default
                _out.Write(0u);                                // sample size
                _out.Write((short)0);
                _out.Write((short)0);
                _out.Write((short)stream.Width);
                _out.Write((short)stream.Height);

                bool palette = stream.BitCount == 8;
                WriteFourCC("strf");
                _out.Write((uint)(40 + (palette ? 1024 : 0)));
                _out.Write(40u);                               // BITMAPINFOHEADER size
                _out.Write(stream.Width);
                _out.Write(stream.Height);                     // positive: bottom-up rows
                _out.Write((ushort)1);                         // planes
                _out.Write((ushort)stream.BitCount);
                _out.Write((uint)stream.Codec);                // compression: 0 for uncompressed
                _out.Write((uint)(stream.Stride * stream.Height));
                _out.Write(0);
                _out.Write(0);
                _out.Write(palette ? 256u : 0u);
                _out.Write(0u);
                if (palette)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        _out.Write((byte)i);
                        _out.Write((byte)i);
                        _out.Write((byte)i);
                        _out.Write((byte)0);
                    }
                }

                if (!string.IsNullOrEmpty(stream.Name))
                {
                    byte[] name = Encoding.ASCII.GetBytes(stream.Name + "\0");
                    WriteFourCC("strn");
                    _out.Write((uint)name.Length);
                    _out.Write(name);
                    if ((name.Length & 1) != 0)
                        _out.Write((byte)0);
                }
                EndList(strlSize);
            }
            EndList(hdrlSize);

            WriteFourCC("LIST");
            _moviSizePos = _file.Position;
            _out.Write(0u);
            _moviStart = _file.Position;
            WriteFourCC("movi");
        }

        private long BeginList(string type)
        {
            WriteFourCC("LIST");
            long sizePos = _file.Position;
            _out.Write(0u);
            WriteFourCC(type);
            return sizePos;
        }

        private void EndList(long sizePos)
        {
            Patch(sizePos, (uint)(_file.Position - sizePos - 4));
        }

        private void Patch(long position, uint value)
        {
            long here = _file.Position;
            _file.Position = position;
            _out.Write(value);
            _file.Position = here;
        }

        private void WriteFourCC(string code)
        {
            _out.Write(Encoding.ASCII.GetBytes(code));
        }

        private struct IndexEntry
        {
            public string ChunkId;
            public bool KeyFrame;
            public long Offset;
            public int Size;
        }
    }

    internal sealed class AviVideoStream : IAviVideoStream
    {
        private readonly AviWriter _writer;
        private readonly Func<byte[], int, int, byte[]> _encoder;

        internal AviVideoStream(AviWriter writer, int index, int width, int height, int bitCount, FourCC codec, Func<byte[], int, int, byte[]> encoder)
        {
            _writer = writer;
            _encoder = encoder;
            Index = index;
            Width = width;
            Height = height;
            BitCount = bitCount;
            Codec = codec;
        }

        public string Name { get; set; }
        public int Width { get; }
        public int Height { get; }
        internal int Index { get; }
        internal int BitCount { get; }
        internal FourCC Codec { get; }
        internal int Stride => (Width * BitCount / 8 + 3) & ~3;
        internal int FrameCount { get; set; }
        internal long LengthPos { get; set; }

        public Task WriteFrameAsync(bool isKeyFrame, byte[] frameData, int startIndex, int count)
        {
            try
            {
                byte[] data;
                if (_encoder != null)
                {
                    data = _encoder(frameData, startIndex, count);
                    startIndex = 0;
                    count = data.Length;
                }
                else
                {
                    data = PadRows(frameData, ref startIndex, ref count);
                }
                _writer.WriteFrame(this, isKeyFrame, data, startIndex, count);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                var failed = new TaskCompletionSource<bool>();
                failed.SetException(e);
                return failed.Task;
            }
        }

        /// <summary>Rows given without the 4-byte padding of bitmaps get it here.</summary>
        private byte[] PadRows(byte[] data, ref int start, ref int count)
        {
            int row = Width * BitCount / 8;
            if (row == Stride || count != row * Height)
                return data;
            var padded = new byte[Stride * Height];
            for (int y = 0; y < Height; y++)
                Buffer.BlockCopy(data, start + y * row, padded, y * Stride, row);
            start = 0;
            count = padded.Length;
            return padded;
        }
    }
}

namespace SharpAvi.Codecs
{
    public static class EncodingStreamFactory
    {
        /// <summary>Frames are 32 bpp BGRA, top-down; each is stored as a JPEG image.</summary>
        public static IAviVideoStream AddMotionJpegVideoStream(AviWriter writer, int width, int height, int quality = 70)
        {
            var jpegCodec = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid);
            return writer.AddStream(width, height, 24, KnownFourCCs.Codecs.MotionJpeg, (data, start, count) =>
            {
                if (count < width * height * 4)
                    throw new ArgumentException("A frame holds width * height * 4 bytes.");
                using (var bitmap = new Bitmap(width, height, PixelFormat.Format32bppRgb))
                using (var parameters = new EncoderParameters(1))
                using (var jpeg = new MemoryStream())
                {
                    var bits = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppRgb);
                    try
                    {
                        for (int y = 0; y < height; y++)
                            Marshal.Copy(data, start + y * width * 4, bits.Scan0 + y * bits.Stride, width * 4);
                    }
                    finally
                    {
                        bitmap.UnlockBits(bits);
                    }
                    parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                    bitmap.Save(jpeg, jpegCodec, parameters);
                    return jpeg.ToArray();
                }
            });
        }

        /// <summary>There is no MPEG-4 encoder in this stand-in.</summary>
        public static IAviVideoStream AddMpeg4VideoStream(AviWriter writer, int width, int height, double fps, int frameCount = 0, int quality = 70, FourCC? codec = null, bool forceSingleThreadedAccess = false)
        {
            // This stub always throws here, whereas SharpAvi encodes MPEG-4 frames through a Video
            // for Windows codec installed on the machine.
            throw new NotSupportedException("MPEG-4 video encoding is not available; use an uncompressed or Motion JPEG stream.");
        }
    }
}
