using System.Collections.Generic;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Optional values exported to the Python verification process after
    /// <see cref="RestApiVerificationUiHelper.ApplyLaunchEnvironment"/> seeds defaults (app base + mode).
    /// </summary>
    public sealed class RestApiVerificationLaunchOptions
    {
        /// <summary>
        /// Both the variable name and the URL must be non-blank for the URL to be exported.
        /// </summary>
        public string InstrumentBaseUrlVariable { get; set; }

        public string InstrumentBaseUrl { get; set; }

        /// <summary>
        /// Used only when VerificationMode is null: true gives "configuration", false gives "full".
        /// </summary>
        public bool ConfigurationOnly { get; set; }

        /// <summary>
        /// Exported exactly as given when set; no value check is made.
        /// </summary>
        public string VerificationMode { get; set; }

        /// <summary>
        /// The procedure path is exported under this name only if it is non-blank and the file
        /// exists.
        /// </summary>
        public string ProcedurePathVariable { get; set; }

        public string ProcedurePath { get; set; }

        /// <summary>
        /// Blank disables sequence export even when discovery finds a file.
        /// </summary>
        public string SequencePathVariable { get; set; }

        public string SequencePath { get; set; }

        /// <summary>
        /// Environment variable names consulted when discovering an instrument <c>.tseq</c> path after explicit
        /// <see cref="SequencePath"/> is empty or missing on disk.
        /// </summary>
        public IEnumerable<string> SequencePathFallbackVariables { get; set; }

        /// <summary>
        /// When <c>true</c>, <see cref="RestApiVerificationUiHelper.ApplyLaunchEnvironment"/> sets
        /// <see cref="SequencePathVariable"/> from <see cref="RestApiVerificationSequencePathResolver"/> when
        /// <see cref="SequencePath"/> is empty or missing on disk.
        /// </summary>
        public bool AutoResolveSequenceIfUnset { get; set; } = true;
    }
}
