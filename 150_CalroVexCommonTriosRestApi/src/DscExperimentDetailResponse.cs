namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC experiment detail response
    /// </summary>
    public class DscExperimentDetailResponse
    {
        /// <summary>
        /// Data is untyped, so the detail shape is whatever object the handler assigns.
        /// </summary>
        public bool Success { get; set; }
        public object? Data { get; set; }
        public object? Error { get; set; }
    }
}
