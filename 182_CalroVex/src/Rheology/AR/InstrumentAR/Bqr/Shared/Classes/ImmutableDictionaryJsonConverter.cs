/*
 * Lets Json.NET read immutable dictionaries from a JSON array of key/value pair objects. Because
 * CanWrite is false, writing is left to the serializer's default handling.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Immutable2;
using Newtonsoft.Json;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public sealed class ImmutableDictionaryJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsGenericType)
            {
                var typeDef = objectType.GetGenericTypeDefinition();
                // Matches any instantiation of IImmutableDictionary<,> or ImmutableDictionary<,>,
                // but not other types that merely implement them.
                return typeDef == typeof(IImmutableDictionary<,>) || typeDef == typeof(ImmutableDictionary<,>);
            }
            return false;
        }

        /// <inheritdoc />
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            var typeArgs = objectType.GetGenericArguments();
            // Reflection binds the private generic ReadJson to the target's key and value types.
            // Any exception thrown inside it arrives wrapped in TargetInvocationException.
            return s_readJson.MakeGenericMethod(typeArgs[0], typeArgs[1]).Invoke(null, new object[] { reader, serializer });
        }

        private static object ReadJson<TKey, TValue>(JsonReader reader, JsonSerializer serializer)
        {
            var output =
                ImmutableDictionary<TKey, TValue>.Empty.CreateTransientCollection();

            // Expects the reader to be on StartArray. Each Read moves to the next element, which
            // is deserialized as one pair, until EndArray is reached; a JSON object or a null
            // token throws.
            if (reader.TokenType == JsonToken.StartArray)
            {
                while (reader.Read() && reader.TokenType != JsonToken.EndArray)
                {
                    var kvp = serializer.Deserialize<KeyValuePair<TKey, TValue>>(reader);
                    output = output.Associate(kvp.Key, kvp.Value);
                }
                return output.CreatePersistentCollection();
            }
            throw new Exception("Unsupported JsonToken Type for ImmutableDictionary");
        }

        /// <inheritdoc />
        public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public override bool CanWrite => false;

        /// <summary>
        /// BindingFlags.Static excludes the public instance override of the same name, so the
        /// lookup finds only the generic helper.
        /// </summary>
        private static readonly MethodInfo s_readJson = typeof(ImmutableDictionaryJsonConverter)
            .GetMethod(nameof(ReadJson), BindingFlags.Static | BindingFlags.NonPublic);
    }
}
