/*
 * Outcome of a method run, written to JSON by name; Pass is 0, so an unset status reads as Pass.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod.MethodResults
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MethodRunStatus
    {
        Pass = 0,
        Fail = 1,
        Completed = 2,
        Canceled = 3,
        Errored = 4,
        Eliminated = 5,
        Invalid = 6
    }
}
