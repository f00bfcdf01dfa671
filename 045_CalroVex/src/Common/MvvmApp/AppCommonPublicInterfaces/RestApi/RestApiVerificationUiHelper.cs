/*
 * Prepares the environment of a Python verification process and builds short notes telling the
 * user which procedure and sequence files will be used. ApplyLaunchEnvironment always writes the
 * app base and mode variables onto a ProcessStartInfo. It writes the instrument URL, procedure and
 * sequence only when both the variable name and the value are set and, for files, when the file
 * exists. A missing sequence path can be filled by RestApiVerificationSequencePathResolver, so
 * preparing a launch may trigger a disk scan.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Shared launch environment and description helpers for REST verification Python runners.
    /// </summary>
    public static class RestApiVerificationUiHelper
    {
        /// <summary>
        /// Carries the mode string to Python: an explicit VerificationMode, otherwise
        /// "configuration" or "full".
        /// </summary>
        public const string TriosRestVerificationModeEnvironmentVariable = "TRIOS_REST_VERIFICATION_MODE";

        public const string DmaProcedurePathEnvironmentVariable = "DMA_REST_VERIFICATION_EXPERIMENT_PATH";

        public const string HrProcedurePathEnvironmentVariable = "HR_REST_VERIFICATION_EXPERIMENT_PATH";

        public const string DscProcedurePathEnvironmentVariable = "TRIOS_DSC_PROCEDURE_PATH";

        public const string TgaProcedurePathEnvironmentVariable = "TRIOS_TGA_PROCEDURE_PATH";

        public const string TmaProcedurePathEnvironmentVariable = "TRIOS_TMA_PROCEDURE_PATH";

        public const string SdtProcedurePathEnvironmentVariable = "TRIOS_SDT_PROCEDURE_PATH";

        public const string X3DscProcedurePathEnvironmentVariable = "TRIOS_X3DSC_PROCEDURE_PATH";

        public const string TgaSequencePathEnvironmentVariable = "TRIOS_TGA_SEQUENCE_PATH";

        public const string TmaSequencePathEnvironmentVariable = "TRIOS_TMA_SEQUENCE_PATH";

        public const string SdtSequencePathEnvironmentVariable = "TRIOS_SDT_SEQUENCE_PATH";

        /// <summary>
        /// Applies the application base, instrument base URL, verification mode, procedure, and optional sequence path
        /// onto the Python start info.
        /// When <see cref="RestApiVerificationLaunchOptions.AutoResolveSequenceIfUnset"/> is true and no valid
        /// <see cref="RestApiVerificationLaunchOptions.SequencePath"/> is present, runs
        /// <see cref="RestApiVerificationSequencePathResolver.TryResolveSequencePath"/> with
        /// <see cref="RestApiVerificationLaunchOptions.SequencePathFallbackVariables"/> so Python receives an explicit
        /// <see cref="RestApiVerificationLaunchOptions.SequencePathVariable"/> when a .tseq file is discovered.
        /// </summary>
        public static void ApplyLaunchEnvironment(ProcessStartInfo candidate, RestApiVerificationLaunchOptions options)
        {
            // A null argument leaves the start info untouched.
            if (candidate == null || options == null)
            {
                return;
            }

            // Always overwritten, replacing any value inherited from the parent environment.
            candidate.EnvironmentVariables["TRIOS_APP_BASE"] = AppDomain.CurrentDomain.BaseDirectory;

            if (!string.IsNullOrWhiteSpace(options.InstrumentBaseUrlVariable)
                && !string.IsNullOrWhiteSpace(options.InstrumentBaseUrl))
            {
                candidate.EnvironmentVariables[options.InstrumentBaseUrlVariable] = options.InstrumentBaseUrl;
            }

            // An explicit VerificationMode wins, even an empty string. Only when it is null does
            // ConfigurationOnly pick between "configuration" and "full".
            candidate.EnvironmentVariables[TriosRestVerificationModeEnvironmentVariable] =
                options.VerificationMode ?? (options.ConfigurationOnly ? "configuration" : "full");

            if (!string.IsNullOrWhiteSpace(options.ProcedurePathVariable)
                && !string.IsNullOrWhiteSpace(options.ProcedurePath)
                && File.Exists(options.ProcedurePath))
            {
                candidate.EnvironmentVariables[options.ProcedurePathVariable] = options.ProcedurePath;
            }

            // An existing SequencePath is exported as is. A blank or missing one triggers
            // discovery when AutoResolveSequenceIfUnset allows it, and is otherwise left
            // unexported.
            string sequenceToExport = options.SequencePath;
            if (string.IsNullOrWhiteSpace(sequenceToExport) || !File.Exists(sequenceToExport))
            {
                if (options.AutoResolveSequenceIfUnset)
                {
                    // Null fallback names become an empty list, so discovery goes straight to the
                    // folder scan for the newest .tseq.
                    if (RestApiVerificationSequencePathResolver.TryResolveSequencePath(
                            options.SequencePathFallbackVariables ?? Array.Empty<string>(),
                            out string discovered))
                    {
                        sequenceToExport = discovered;
                    }
                }
            }

            // Without a SequencePathVariable name nothing is exported, even when a file was
            // discovered.
            if (!string.IsNullOrWhiteSpace(options.SequencePathVariable)
                && !string.IsNullOrWhiteSpace(sequenceToExport)
                && File.Exists(sequenceToExport))
            {
                candidate.EnvironmentVariables[options.SequencePathVariable] = sequenceToExport;
            }
        }

        /// <summary>
        /// Three outcomes. A blank path reports the step as skipped until a file is chosen; an
        /// existing file is named by file name only; a missing file is reported with its full path.
        /// </summary>
        public static string DescribeProcedurePathNote(string procedurePath, string loadEndpointDescription)
        {
            if (string.IsNullOrWhiteSpace(procedurePath))
            {
                return loadEndpointDescription + " is skipped until you choose a procedure file (Browse…).";
            }

            if (File.Exists(procedurePath))
            {
                return loadEndpointDescription + " uses \"" + Path.GetFileName(procedurePath) + "\".";
            }

            return loadEndpointDescription + " is skipped (procedure file not found: " + procedurePath + ").";
        }

        /// <summary>
        /// Unlike the procedure note, a blank path is described as auto-discovery rather than
        /// skipped. This matches ApplyLaunchEnvironment, which searches for a .tseq when no path is
        /// set.
        /// </summary>
        public static string DescribeSequencePathNote(string sequencePath)
        {
            if (string.IsNullOrWhiteSpace(sequencePath))
            {
                return
                    "POST /queue/experiments/from-sequence uses auto-discovered .tseq under Documents or TRIOS install when available.";
            }

            if (File.Exists(sequencePath))
            {
                return
                    "POST /queue/experiments/from-sequence uses \"" + Path.GetFileName(sequencePath) + "\".";
            }

            return
                "POST /queue/experiments/from-sequence is skipped (sequence file not found: " + sequencePath + ").";
        }
    }
}
