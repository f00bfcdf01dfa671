using System;
using System.Collections.Generic;
using Immutable2;

namespace CalroVex.Common.General.EAVDataFormat;

/// <summary>
/// We need to encode our data using the following methods. This helps prevent creating our own types of monoid (useful)
/// or groups (not really useful in this context because it just provides inverse). We want to avoid dependency inversion here.
/// </summary>
public interface IEAVFileFormatEncoder
{
    /// <summary>
    /// The begin and end markers enclose the encoded members of one tuple, so they must always be
    /// written as a pair.
    /// </summary>
    IEnumerable<ReadOnlyMemory<byte>> EncodeTupleBegin();
    IEnumerable<ReadOnlyMemory<byte>> EncodeTupleEnd();
    ReadOnlyMemory<byte> Encode(byte value);
    ReadOnlyMemory<byte> Encode(short value);
    ReadOnlyMemory<byte> Encode(ushort value);
    ReadOnlyMemory<byte> Encode(int value);
    ReadOnlyMemory<byte> Encode(uint value);
    ReadOnlyMemory<byte> Encode(long value);
    /// <summary>
    /// String and Keyword values can span several memory segments; the fixed-size types each return
    /// a single segment.
    /// </summary>
    IEnumerable<ReadOnlyMemory<byte>> Encode(string value);
    IEnumerable<ReadOnlyMemory<byte>> Encode(Keyword value);
    ReadOnlyMemory<byte> Encode(System.Guid value);
    ReadOnlyMemory<byte> Encode(bool value);
    ReadOnlyMemory<byte> Encode(System.DateTime value);
    ReadOnlyMemory<byte> Encode(double value);
    ReadOnlyMemory<byte> Encode(float value);
}
