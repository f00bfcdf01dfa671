namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DMA success response wrapper
    /// </summary>
    public class DmaSuccessResponse
    {
        /// <summary>
        /// Always true for DMA success responses.
        /// </summary>
        public bool Success { get; set; } = true;

        /// <summary>
        /// Response data (can be any object type or null)
        /// </summary>
        public object? Data { get; set; }

        /// <summary>
        /// Always null for DMA success responses.
        /// </summary>
        public object? Error { get; set; }
    }
}
