/*
 * Warning settings written to JSON by member name; the Show names are aliases with the same values
 * as the Display members.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum BqrWarningSettings
    {
        DisplayInitialTemperatureWarning = 0,
        DisplayCleaningTemperatureWarning = 1,
        ShowInitialTempWarning = DisplayInitialTemperatureWarning,
        ShowCleaningTempWarning = DisplayCleaningTemperatureWarning,
    }
}
