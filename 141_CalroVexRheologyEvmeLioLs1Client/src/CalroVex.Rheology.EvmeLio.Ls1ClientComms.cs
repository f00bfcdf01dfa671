/*
 * Holds a required instrument/test pair for JSON, and a disposable experiment-data result that
 * groups a status, a stream and an optional offset and length.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace CalroVex.Rheology.EvmeLio.Ls1ClientComms
{
    /// <summary>
    /// Every property must be present in the JSON, and the get-only properties are set through the
    /// constructor.
    /// </summary>
    [JsonObject(ItemRequired = Required.Always)]
    public class ActiveExperiment
    {
        public int Instrument
        {
            get;
        }
        public System.Guid ActiveTest
        {
            get;
        }

        public ActiveExperiment(int instrument, System.Guid activeTest)
        {
            Instrument = instrument;
            ActiveTest = activeTest;
        }

    }

    public class ExperimentDataResult : System.IDisposable
    {
        public ExperimentDataStatus Status { get; set; }
        public Stream Data { get; set; }
        public long? StartOffset { get; set; }
        public long? TotalLength { get; set; }

        /// <summary>
        /// Closes Data if one was set and does nothing when it is null.
        /// </summary>
        public void Dispose()
        {
            Data?.Dispose();
        }
    }
}
