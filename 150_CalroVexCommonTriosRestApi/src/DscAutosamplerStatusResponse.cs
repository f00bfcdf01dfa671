namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC autosampler status response
    /// </summary>
    public class DscAutosamplerStatusResponse
    {
        public bool Success { get; set; }
        public DscAutosamplerStatusData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC autosampler status data
    /// </summary>
    public class DscAutosamplerStatusData
    {
        /// <summary>
        /// ArmPosition and LidState default to "Unknown", so a field that is never filled reads as
        /// Unknown rather than null.
        /// </summary>
        public string ArmPosition { get; set; } = "Unknown";
        public bool IsMoving { get; set; }
        public string LidState { get; set; } = "Unknown";
        public bool IsOnline { get; set; }
        public bool IsEnabled { get; set; }

        // Parameterless constructor for deserialization
        public DscAutosamplerStatusData()
        {
        }
    }
}
