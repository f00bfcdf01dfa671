/*
 * Holds one graph point, an X in ticks plus two Y values, and moves it to and from bytes in three
 * ways: a new byte array, a BinaryWriter or BinaryReader, or a raw copy of the packed struct into
 * or out of a span. Each way handles X, then Y, then Y2. Time and SecondsX are never stored, so
 * each read recomputes them from X.
 */
namespace CalroVex.Common.CachedDataGraph;

using CalroVex.Common.CachedDataSource;

using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

public struct GraphDataPoint : IGraphDataPoint, ISerializableObject
{
    /// <summary>
    /// Equals the packed size of Data: 8 bytes for the long and 8 for each double.
    /// </summary>
    private const int WRITE_SIZE = 24;  // bytes → matches Serialize below

    private double _secondsX;
    private DateTime _time;
    private int _writeSize;
    private Data _data;

    public long X { get => _data.x; private set { } }
    public double SecondsX { get => _secondsX; private set => _secondsX = value; }
    public double Y { get => _data.y; private set { } }
    public double Y2 { get => _data.y2; private set { } }
    public DateTime Time { get => _time; private set => _time = value; }
    public int WriteSize { get => _writeSize; private set => _writeSize = value; }

    /// <summary>
    /// SecondsX is the tick count divided by 1e7, so 15,000,000 ticks gives 1.5; a negative tick
    /// count makes the DateTime constructor throw.
    /// </summary>
    public GraphDataPoint(long ticksX, double y, double y2 = Double.MinValue)
    {
        _data = new Data(ticksX, y, y2);
        Time = new DateTime(_data.x);
        SecondsX = new TimeSpan(ticksX).TotalSeconds;
        WriteSize = WRITE_SIZE;
    }

    public GraphDataPoint(double secondsX, double y, double y2 = Double.MinValue)
    {
        // One tick is 100 ns, so 1.5 seconds becomes 15,000,000 ticks; the cast truncates toward
        // zero, dropping fractions of a tick.
        var ticksX = (long)(secondsX * 1e7);
        Time = new DateTime(ticksX);
        SecondsX = secondsX;
        _data = new Data(ticksX, y, y2);
        WriteSize = WRITE_SIZE;
    }

    public byte[] Serialize()
    {
        byte[] arr = null;

        using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter bw = new BinaryWriter(ms))
            {
                bw.Write(X);
                bw.Write(Y);
                bw.Write(Y2);
                arr = ms.ToArray();
            }

        return arr;
    }

    public void Deserialize(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
            using (BinaryReader reader = new BinaryReader(ms))
            {
                _data.x = reader.ReadInt64();
                _data.y = reader.ReadDouble();
                _data.y2 = reader.ReadDouble();

                ConvertTicksToTimeAndSeconds();
            }
    }

    public void Serialize(BinaryWriter bw)
    {
        bw.Write(X);
        bw.Write(Y);
        bw.Write(Y2);
    }

    public void Deserialize(BinaryReader br)
    {
        _data.x = br.ReadInt64();
        _data.y = br.ReadDouble();
        _data.y2 = br.ReadDouble();

        ConvertTicksToTimeAndSeconds();
    }

    /// <summary>
    /// Shared by every Deserialize overload, because the readers fill only _data.
    /// </summary>
    private void ConvertTicksToTimeAndSeconds()
    {
        Time = new DateTime(X);
        SecondsX = new TimeSpan(X).TotalSeconds;
    }

    /// <summary>
    /// Copies the struct's bytes in machine byte order, so span needs at least 24 bytes or CopyTo
    /// throws.
    /// </summary>
    public unsafe void Serialize(Span<byte> span)
    {
        fixed (Data* d = &_data)
        {
            var dataPtr = new ReadOnlySpan<Data>(d, 1);

            MemoryMarshal.Cast<Data, byte>(dataPtr).CopyTo(span);
        }

        ConvertTicksToTimeAndSeconds();
        WriteSize = WRITE_SIZE;
    }

    public unsafe void Deserialize(ReadOnlySpan<byte> data)
    {
        fixed (Data* ptr = &_data)
        {
            var s = new Span<Data>(ptr, 1);
            var bytes = MemoryMarshal.Cast<Data, byte>(s);

            // Input shorter than 24 bytes overwrites only the leading fields and leaves the rest
            // unchanged; bytes past 24 are ignored.
            data.Slice(0, Math.Min(data.Length, Unsafe.SizeOf<Data>())).CopyTo(bytes);
        }

        ConvertTicksToTimeAndSeconds();
        WriteSize = WRITE_SIZE;
    }

    /// <summary>
    /// Sequential layout with Pack = 1 keeps the fields in declared order with no padding, so the
    /// raw bytes follow the writer's order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    private struct Data
    {
        public long x;
        public double y;
        public double y2;

        public Data(long x, double y, double y2)
        {
            this.x = x;
            this.y = y;
            this.y2 = y2;
        }
    }
}
