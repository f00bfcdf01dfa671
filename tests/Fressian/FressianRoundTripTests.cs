/*
 * Round-trips values through the Fressian encoder and decoder in memory streams, using an empty
 * options dictionary. Each case encodes one object, rewinds the stream and decodes the object as
 * the same type, then checks that decoding succeeded and the value matches. A string and a double
 * array go through the reference-type path, and a long goes through the value-type path.
 */
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Fressian;
using Xunit;

namespace CalroVex.Tests.Fressian
{
    public class FressianRoundTripTests
    {
        [Fact]
        public async Task EncodedValuesDecodeToTheSameValues()
        {
            var options = global::Immutable2.ImmutableDictionary.Empty;

            var text = new MemoryStream();
            await FressianEncoder.EncodeSingleObjectAsReferenceTypeAsync(text, "Onset 156.6 °C", options, CancellationToken.None);
            // Rewinding is needed because encoding leaves the position after the written bytes,
            // where the decoder would find nothing.
            text.Position = 0;
            var (textResult, decodedText, _) = await FressianDecoder.TryDecodeSingleObjectAsReferenceTypeAsync<string>(text, options, CancellationToken.None);
            Assert.Equal(DecodeResult.Succeeded, textResult);
            Assert.Equal("Onset 156.6 °C", decodedText);

            var number = new MemoryStream();
            await FressianEncoder.EncodeSingleObjectAsValueTypeAsync(number, -1234567890123L, options, CancellationToken.None);
            number.Position = 0;
            var (numberResult, decodedNumber, _) = await FressianDecoder.TryDecodeSingleObjectAsValueTypeAsync<long>(number, options, CancellationToken.None);
            Assert.Equal(DecodeResult.Succeeded, numberResult);
            Assert.Equal(-1234567890123L, decodedNumber);
        }

        [Fact]
        public async Task ADoubleArrayWhoseZeroFollowsAFullBufferRoundTrips()
        {
            var options = global::Immutable2.ImmutableDictionary.Empty;
            // 113 nine-byte values and seven one-byte 1.0 values fill the 1024-byte work buffer
            // exactly, so the closing 0.0 starts the next chunk.
            var values = new double[121];
            // These 113 values run from 20.5 to 132.5, so none of them is 0.0 or 1.0.
            for (int i = 0; i < 113; i++)
            {
                values[i] = 20.5 + i;
            }
            for (int i = 113; i < 120; i++)
            {
                values[i] = 1.0;
            }

            var stream = new MemoryStream();
            await FressianEncoder.EncodeSingleObjectAsReferenceTypeAsync(stream, values, options, CancellationToken.None);
            stream.Position = 0;
            var (result, decoded, _) = await FressianDecoder.TryDecodeSingleObjectAsReferenceTypeAsync<double[]>(stream, options, CancellationToken.None);
            Assert.Equal(DecodeResult.Succeeded, result);
            // Assert.Equal compares the arrays element by element, so a lost or altered trailing
            // 0.0 fails the test.
            Assert.Equal(values, decoded);
        }
    }
}
