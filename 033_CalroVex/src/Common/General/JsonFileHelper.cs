/*
 * Reads and writes one JSON value per file with Newtonsoft.Json, opening streams through
 * IFileProvider. Each call builds a fresh JsonSerializer carrying the given extra converters. Both
 * methods report failure through a false return and the caught exception instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Newtonsoft.Json;

namespace CalroVex.Common.General
{
    public static class JsonFileHelper
    {
        /// <summary>
        /// A null converters sequence fails inside the try and comes back as the error; on any
        /// failure value is default(T).
        /// </summary>
        public static bool TryReadFromFile<T>(IFileProvider fileProvider, string fileName, IEnumerable<JsonConverter> additionalConverters, out T value, out Exception error)
        {
            try
            {
                var serializer = new JsonSerializer();
                foreach(var converter in additionalConverters)
                {
                    serializer.Converters.Add(converter);
                }

                // FileShare.Read lets other readers open the file at the same time; the using
                // chain disposes the JSON reader, stream reader and stream in reverse order.
                using(Stream stream = fileProvider.CreateFileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, FileOptions.SequentialScan))
                using(StreamReader streamReader = new StreamReader(stream))
                using(JsonTextReader reader = new JsonTextReader(streamReader))
                {
                    value = serializer.Deserialize<T>(reader);
                    error = null;
                    return true;
                }
            }
            catch(Exception ex)
            {
                value = default;
                error = ex;
                return false;
            }
        }

        public static bool TryWriteToFile<T>(IFileProvider fileProvider, T value, string fileName, IEnumerable<JsonConverter> additionalConverters, out Exception error)
        {
            try
            {
                var serializer = new JsonSerializer();
                foreach(var converter in additionalConverters)
                {
                    serializer.Converters.Add(converter);
                }

                // FileMode.Create creates the file or truncates an existing one, and
                // FileShare.None keeps others from opening it while it is written.
                using(Stream stream = fileProvider.CreateFileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, FileOptions.None))
                using(StreamWriter streamWriter = new StreamWriter(stream))
                using(JsonTextWriter writer = new JsonTextWriter(streamWriter))
                {
                    serializer.Serialize(writer, value);
                }
                // Success is reported only after the using block has disposed the writers, so an
                // error while flushing buffered text on dispose is caught and returned as false.
                error = null;
                return true;
            }
            catch(Exception ex)
            {
                error = ex;
                return false;
            }
        }
    }
}
