namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// SDT sensor settings response
    /// </summary>
    public class DscSensorSettingsResponse
    {
        public bool Success { get; set; }
        public DscSensorSettingsData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// SDT sensor settings data
    /// </summary>
    public class DscSensorSettingsData
    {
        /// <summary>
        /// All three sensors default to enabled when a value is not supplied.
        /// </summary>
        public bool UseSensorA { get; set; } = true;
        public bool UseSensorB { get; set; } = true;
        public bool UseSensorC { get; set; } = true;

        // Parameterless constructor for deserialization
        public DscSensorSettingsData()
        {
        }
    }
}
