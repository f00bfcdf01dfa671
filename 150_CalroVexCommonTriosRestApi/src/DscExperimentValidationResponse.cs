using System.Collections.Generic;

namespace CalroVex.Common.TriosRestApi
{
    /// <summary>
    /// DSC experiment validation response
    /// </summary>
    public class DscExperimentValidationResponse
    {
        public bool Success { get; set; }
        public DscExperimentValidationData? Data { get; set; }
        public object? Error { get; set; }
    }

    /// <summary>
    /// DSC experiment validation data
    /// </summary>
    public class DscExperimentValidationData
    {
        /// <summary>
        /// Errors and Warnings start as empty lists, so clients can iterate them without null
        /// checks.
        /// </summary>
        public bool Valid { get; set; }
        public List<DscValidationErrorItem> Errors { get; set; } = new List<DscValidationErrorItem>();
        public List<DscValidationErrorItem> Warnings { get; set; } = new List<DscValidationErrorItem>();

        // Parameterless constructor for deserialization
        public DscExperimentValidationData()
        {
        }
    }

}
