/*
 * A Json.NET converter that reads a JSON array into an Immutable2 list whose element type it
 * learns at run time, and leaves writing to Json.NET's default handling.
 */
using Immutable2;
using Newtonsoft.Json;
using System;
using System.Reflection;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public sealed class ImmutableListJsonConverter : JsonConverter
    {
        /// <summary>
        /// Looked up by name with NonPublic and Static, so it binds the private generic ReadJson,
        /// not the public override.
        /// </summary>
        private static readonly MethodInfo s_readJson = typeof(ImmutableListJsonConverter).GetMethod("ReadJson", BindingFlags.NonPublic | BindingFlags.Static);

        public override bool CanConvert(Type objectType)
        {
            if (objectType.IsGenericType)
            {
                var genericTypeDefinition = objectType.GetGenericTypeDefinition();

                return genericTypeDefinition == typeof(IImmutableList<>) ||
                       genericTypeDefinition == typeof(ImmutableList<>);
            }

            return false;
        }

        /// <summary>
        /// Closes the generic reader over the list's element type, e.g. T = int for
        /// IImmutableList&lt;int&gt;; errors thrown inside come back wrapped by Invoke.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return s_readJson
                .MakeGenericMethod(objectType.GetGenericArguments()[0])
                .Invoke(null, new object[] { reader, serializer });
        }

        private static object ReadJson<T>(JsonReader reader, JsonSerializer serializer)
        {
            var transientList = ImmutableList<T>.Empty.CreateTransientCollection();

            if (reader.TokenType == JsonToken.StartArray)
            {
                // The first Read moves past StartArray; each element is then deserialized from its
                // own token until EndArray.
                while (reader.Read() && (reader.TokenType != JsonToken.EndArray))
                {
                    transientList = transientList.Add(serializer.Deserialize<T>(reader));
                }

                return transientList.CreatePersistentCollection();
            }

            // Any other starting token, a JSON null included, fails here.
            throw new Exception("Unsupported JsonToken Type for ImmutableList");
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// False makes Json.NET skip this converter when writing, so serialization does not reach
        /// WriteJson.
        /// </summary>
        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }
    }
}
