/*
 * Mutable state of one async JSON export job, which TriJsonExportJobStore moves from Pending
 * through Running to Completed or Failed.
 */
using System;
using CalroVex.Common.PublicInterfaces.RestApi;

namespace CalroVex.Common.TriosRestApi.Helpers
{
    internal sealed class TriJsonExportJob
    {
        public Guid JobId { get; set; }
        public string RequestedPath { get; set; }
        public TriJsonExportJobStatus Status { get; set; }
        public DateTime CreatedUtc { get; set; }
        /// <summary>
        /// Set only when the job completes or fails; expiry is measured from it.
        /// </summary>
        public DateTime? CompletedUtc { get; set; }
        public RestApiTriJsonExportResult Result { get; set; }
        public string ErrorCode { get; set; }
        public string ErrorMessage { get; set; }
    }
}
