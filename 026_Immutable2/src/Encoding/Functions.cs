/*
 * Decodes a known number of UTF-8 bytes from a stream directly into a preallocated string of a
 * known character length. The async method reads chunks of at most bufferLength bytes and passes
 * each one to the unsafe helper. The helper writes the decoded characters into the string's memory
 * at the running character offset. A single Decoder is shared across all chunks so it can carry
 * partial multi-byte sequences from one read to the next.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Immutable2.Encoding
{
    public static class Functions
    {
        public static async ValueTask<string> CreateStringFromUtf8StreamAsync
        (
            Stream stream,
            int utf8ByteCountInStream,
            int characterCountInStream,
            int bufferLength,
            CancellationToken cancellationToken
        )
        {
            // The result is allocated at its final length and then overwritten in place, so any
            // characters the decoder never writes stay '\0'.
            string destination = new string('\0', characterCountInStream);
            byte[] buffer = new byte[bufferLength];
            Decoder decoder = UTF8Encoding.UTF8.GetDecoder();
            int bytesRemaining = utf8ByteCountInStream;
            int charsRemaining = characterCountInStream;
            // The loop ends only when the declared byte count is consumed; if the stream ends
            // early, ReadAsync returns 0 and an EndOfStreamException is thrown.
            while (bytesRemaining > 0)
            {
                // Each read asks for no more than the bytes still owed, so the stream is never
                // read past the declared payload; for example, 10 bytes with bufferLength 4 are
                // read as 4, 4, then 2.
                int bufferCount = await stream.ReadAsync(buffer, 0, Math.Min(bufferLength, bytesRemaining), cancellationToken).ConfigureAwait(false);
                if (bufferCount == 0)
                {
                    throw new EndOfStreamException();
                }
                // The character offset equals the number of characters already written, and
                // charsRemaining limits how far this chunk may write.
                ConvertBytesToUtf8Chars(destination, buffer, bufferCount, decoder, characterCountInStream - charsRemaining, charsRemaining, out int bytesUsed, out int charsUsed);
                bytesRemaining -= bytesUsed;
                charsRemaining -= charsUsed;
            }
            return destination;
        }
        /// <summary>
        /// Pins the byte buffer and the destination string so the pointer overload of
        /// Decoder.Convert can write characters straight into the string's storage.
        /// </summary>
        private static unsafe void ConvertBytesToUtf8Chars(string destination, byte[] buffer, int bufferCount, Decoder decoder, int charOffset, int charsRemaining, out int bytesUsed, out int charsUsed)
        {
            fixed (byte* buf = buffer)
            {
                fixed (char* dst = destination)
                {
                    // flush is false, so a multi-byte sequence split across two reads stays in the
                    // decoder's state and is completed by the next chunk.
                    decoder.Convert(buf, bufferCount, dst + charOffset, charsRemaining, false, out bytesUsed, out charsUsed, out _);
                }
            }
        }
    }
}
