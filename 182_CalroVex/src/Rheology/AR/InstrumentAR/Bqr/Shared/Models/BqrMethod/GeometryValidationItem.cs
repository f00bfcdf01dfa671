/*
 * Geometry properties a method's validation can check, written to JSON by member name; an unset
 * item reads as GeometryType, which is 0.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum GeometryValidationItem
    {
        GeometryType = 0,
        DimensionA = 1,
        DimensionB = 2,
        DimensionC = 3,
        Material = 4,
        SurfaceFinish = 5,
        InstallSolventTrap = 6,
        RequireDisposable = 7,
        GapValue = 8,
        InstrumentGap = 9,
        IsNST = 10
    }
}
