/*
 * Gap actions a workflow step can take, written to JSON by name; None is 0, the default.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BqrWorkFlowGapAction
    {
        None = 0,
        ApplyGeometryFileValue = 1,
        ApplyWorkflowScreenValue = 2,
        Zero = 3,
        Max = 4,
        Gap = 5,
        Home = 6,
        Expand = 7,
        Derived = 8,
        Absolute = 9
    }
}
