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
    }
}
