/*
 * Decodes little-endian IEEE values from the start of a byte span by reading the raw bits as an
 * unsigned integer and reinterpreting them, so the result is the same on any host byte order.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class SpanFunctions
    {
        #region Static Methods

        public static double ReadDoubleFromSpan(ReadOnlySpan<byte> span)
        {
            ulong luVal = BinaryPrimitives.ReadUInt64LittleEndian(span);
            return Unsafe.As<ulong, double>(ref luVal);
        }

        public static float ReadSingleFromSpan(ReadOnlySpan<byte> span)
        {
            uint luVal = BinaryPrimitives.ReadUInt32LittleEndian(span);
            return Unsafe.As<uint, float>(ref luVal);
        }

        #endregion Static Methods
    }
}
