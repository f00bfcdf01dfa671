using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    /// <summary>
    /// Serialized as names. Selects where the gap value comes from, or None.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BqrWorkFlowGapAction
    {
        None = 0,
        ApplyGeometryFileValue = 1,
        ApplyWorkflowScreenValue = 2
    }
}
