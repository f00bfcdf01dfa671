/*
 * Adapts the IEAVFileFormatEncoder contract to the Fressian encoder: each Encode overload forwards
 * its value to the matching typed method on one FressianEncoder built from the options dictionary.
 * Tuple begin and end markers produce no bytes, so in this format a tuple is just its encoded
 * values one after another. Scalar types return a single buffer, while strings and keywords return
 * a sequence of buffers that belong together in order.
 */
using System;
using System.Collections.Generic;

using Fressian;

using Immutable2;

namespace CalroVex.Common.General.EAVDataFormat
{
    public sealed class FressianEAVFileFormatEncoder : IEAVFileFormatEncoder
    {
        private readonly FressianEncoder m_encoder;

        /// <summary>
        /// The options dictionary is passed unchanged to FressianEncoder; this class reads nothing
        /// from it.
        /// </summary>
        public FressianEAVFileFormatEncoder(IImmutableDictionary options)
        {
            m_encoder = new FressianEncoder(options);
        }

        /// <summary>
        /// An empty array rather than null, so callers can iterate the result of either tuple
        /// marker without a check.
        /// </summary>
        public IEnumerable<ReadOnlyMemory<byte>> EncodeTupleBegin()
        {
            return Array.Empty<ReadOnlyMemory<byte>>();
        }

        public IEnumerable<ReadOnlyMemory<byte>> EncodeTupleEnd()
        {
            return Array.Empty<ReadOnlyMemory<byte>>();
        }

        public ReadOnlyMemory<byte> Encode(byte value)
        {
            return m_encoder.EncodeByte(value);
        }

        public ReadOnlyMemory<byte> Encode(short value)
        {
            return m_encoder.EncodeInt16(value);
        }

        public ReadOnlyMemory<byte> Encode(ushort value)
        {
            return m_encoder.EncodeUInt16(value);
        }

        public ReadOnlyMemory<byte> Encode(int value)
        {
            return m_encoder.EncodeInt32(value);
        }

        public ReadOnlyMemory<byte> Encode(uint value)
        {
            return m_encoder.EncodeUInt32(value);
        }

        public ReadOnlyMemory<byte> Encode(long value)
        {
            return m_encoder.EncodeInt64(value);
        }

        /// <summary>
        /// The string is handed over as ReadOnlyMemory&lt;char&gt; through AsMemory, which wraps
        /// the string without copying its characters.
        /// </summary>
        public IEnumerable<ReadOnlyMemory<byte>> Encode(string value)
        {
            return m_encoder.EncodeString(value.AsMemory());
        }

        public IEnumerable<ReadOnlyMemory<byte>> Encode(Keyword value)
        {
            return m_encoder.EncodeKeyword(value);
        }

        public ReadOnlyMemory<byte> Encode(Guid value)
        {
            return m_encoder.EncodeGuid(value);
        }

        public ReadOnlyMemory<byte> Encode(bool value)
        {
            return m_encoder.EncodeBoolean(value);
        }

        public ReadOnlyMemory<byte> Encode(DateTime value)
        {
            return m_encoder.EncodeDateTime(value);
        }

        public ReadOnlyMemory<byte> Encode(double value)
        {
            return m_encoder.EncodeDouble(value);
        }

        public ReadOnlyMemory<byte> Encode(float value)
        {
            return m_encoder.EncodeSingle(value);
        }
    }
}
