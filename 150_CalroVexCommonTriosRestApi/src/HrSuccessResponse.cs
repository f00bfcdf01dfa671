using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// HR success response wrapper.
    /// </summary>
    public class HrSuccessResponse
    {
        /// <summary>
        /// Always true for HR success responses.
        /// </summary>
        public bool Success { get; set; } = true;

        /// <summary>
        /// Response data (can be any object type or null)
        /// </summary>
        public object? Data { get; set; }

        /// <summary>Always null on success.</summary>
        public object? Error { get; set; }

        /// <summary>
        /// Non-blocking compliance notices.
        /// </summary>
        public List<RestApiDialogWarningWire>? Warnings { get; set; }
    }
}
