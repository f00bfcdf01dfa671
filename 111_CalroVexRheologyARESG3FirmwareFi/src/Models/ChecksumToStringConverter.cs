/*
 * Converts checksum byte lists to and from lower case hex text for Json.NET: WriteJson turns each
 * byte into two hex characters, and ReadJson parses the text pair by pair into an immutable byte
 * list.
 */
using System;
using System.Globalization;
using System.Text;
using Immutable2;
using Newtonsoft.Json;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink.Models
{
    /// <summary>
    /// Writes a checksum byte list as one lower case hex string, two characters per byte, the same
    /// text the manifest's sha1checksums section holds; reads such a string back into bytes.
    /// </summary>
    public sealed class ChecksumToStringConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Matches any type assignable to IImmutableList<byte>.
            return typeof(IImmutableList<byte>).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // A value that is not a byte list, null included, is written as JSON null.
            if (!(value is IImmutableList<byte> checksum))
            {
                writer.WriteNull();
                return;
            }

            StringBuilder text = new StringBuilder(checksum.Count * 2);
            foreach (byte checksumByte in checksum)
            {
                // "x2" pads every byte to two digits (10 becomes "0a"), so ReadJson can split the
                // text into fixed pairs.
                text.Append(checksumByte.ToString("x2", CultureInfo.InvariantCulture));
            }

            writer.WriteValue(text.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            string text = (string)reader.Value;
            // Integer division drops a trailing odd character: "abc" gives one byte, from "ab".
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = byte.Parse(text.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            }

            return ImmutableList<byte>.Create(bytes);
        }
    }
}
