/*
 * Enums for calibration status, type and schedule, each written to JSON by member name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrGeometry.Calibration
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum CalibrationStatus
    {
        /// <summary>
        /// NotStarted is 0, the value of an unset status.
        /// </summary>
        NotStarted = 0,
        Processing = 1,
        Completed = 2,
        Errored = 3,
        Paused = 4,
        Skipped = 5,
        Unknown = 6,
        NoValidCalibration = 7
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum CalibrationType
    {
        Inertia = 0,
        Friction = 1,
        RotationalMapping = 2,
        ZeroGap = 3,
        Temperature = 4
    }

    [JsonConverter(typeof(StringEnumConverter))]
    public enum Schedule
    {
        Daily = 1,
        Weekly = 7,
        Monthly = 30,
        /// <summary>
        /// Never is 0 and therefore the default Schedule, even though it is listed last.
        /// </summary>
        Never = 0
    }
}
