namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC PCA settings response
    /// </summary>
    public class DscPcaSettingsResponse
    {
        public bool Success { get; set; }
        public DscPcaSettingsData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC PCA settings data
    /// </summary>
    public class DscPcaSettingsData
    {
        /// <summary>
        /// Both flags default to false when not supplied.
        /// </summary>
        public bool Enabled { get; set; }
        public bool UseThirdParty { get; set; }

        // Parameterless constructor for deserialization
        public DscPcaSettingsData()
        {
        }
    }
}
