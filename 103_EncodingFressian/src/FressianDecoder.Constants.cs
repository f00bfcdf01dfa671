/*
 * Default limits for the decoder: nesting depth, character and byte buffer chunk sizes, and
 * maximum array and string lengths.
 */
namespace Fressian
{
    public static partial class FressianDecoder
    {
        public const int DefaultMaximumElementDepth = 10;
        public const int DefaultCharacterBufferChunkSize = 128;
        public const int DefaultByteBufferChunkSize = 128;
        public const int DefaultMaximumByteArrayLength = 83968;
        /// <summary>
        /// Some limits reuse others: boolean arrays share the byte limit, object and double arrays
        /// the Int64 limit, and single arrays the Int32 limit.
        /// </summary>
        public const int DefaultMaximumBooleanArrayLength = DefaultMaximumByteArrayLength;
        public const int DefaultMaximumInt32ArrayLength = 20992;
        public const int DefaultMaximumInt64ArrayLength = 10496;
        public const int DefaultMaximumObjectArrayLength = DefaultMaximumInt64ArrayLength;
        public const int DefaultMaximumSingleArrayLength = DefaultMaximumInt32ArrayLength;
        public const int DefaultMaximumDoubleArrayLength = DefaultMaximumInt64ArrayLength;
        public const int DefaultMaximumStringLength = 41984;
    }
}
