namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC autosampler settings response
    /// </summary>
    public class DscAutosamplerSettingsResponse
    {
        public bool Success { get; set; }
        public DscAutosamplerSettingsData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC autosampler settings data
    /// </summary>
    public class DscAutosamplerSettingsData
    {
        public bool Enabled { get; set; }

        // Parameterless constructor for deserialization
        public DscAutosamplerSettingsData()
        {
        }
    }

    /// <summary>
    /// DSC autosampler 202 Accepted response data
    /// </summary>
    public class DscAutosamplerAcceptedData
    {
        /// <summary>
        /// The defaults give a client the status endpoint to poll after a 202. Completion is
        /// signalled by isMoving turning false.
        /// </summary>
        public string StatusPollEndpoint { get; set; } = "autosampler/status";
        public string Message { get; set; } = "Poll GET autosampler/status until data.isMoving is false to confirm completion.";
    }
}
