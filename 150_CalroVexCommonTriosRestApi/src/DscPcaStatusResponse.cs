namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC PCA status response
    /// </summary>
    public class DscPcaStatusResponse
    {
        public bool Success { get; set; }
        public DscPcaStatusData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC PCA status data.
    /// IsReadyForExperiment: Primary readiness signal — true when PCA is enabled, online, and
    /// the shutter reports open (air flow confirmed; Unknown is treated as open).
    /// </summary>
    public class DscPcaStatusData
    {
        /// <summary>
        /// IsReadyForExperiment is set separately from these three flags and is not computed from
        /// them in this class.
        /// </summary>
        public bool IsEnabled { get; set; }
        public bool IsOnline { get; set; }
        public bool IsShutterOpen { get; set; }
        /// <summary>True when PCA is enabled, online, and the shutter is open (dry air flowing; Unknown counts as open).</summary>
        public bool IsReadyForExperiment { get; set; }
        /// <summary>
        /// True while a background thread is executing the PCA_SmartEnable sequence.
        /// </summary>
        public bool IsPcaEnableInProgress { get; set; }

        // Parameterless constructor for deserialization
        public DscPcaStatusData()
        {
        }
    }
}
