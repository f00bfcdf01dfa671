namespace CalroVex.Common.MvvmApp.AppCommonPublicInterfaces.RestApi
{
    /// <summary>
    /// Python entrypoint exit codes for instrument REST verification reports.
    /// </summary>
    public static class RestApiVerificationExitCodes
    {
        /// <summary>
        /// Exit code 0 from the Python entrypoint; every executed step passed and no required
        /// scenario was skipped.
        /// </summary>
        public const int Success = 0;

        /// <summary>
        /// Exit code 1; at least one executed step failed.
        /// </summary>
        public const int Failed = 1;

        /// <summary>
        /// All executed steps passed, but required scenarios were skipped.
        /// </summary>
        public const int Partial = 2;

        public static string FormatCompletionStatusMessage(int exitCode, string reportPath)
        {
            // Any code other than 0 or 2, including 1 and the -1 the runner reports on timeout or
            // an unreadable exit code, falls to the generic message.
            switch (exitCode)
            {
                case Success:
                    return "Verification finished successfully. Report saved to:\n" + reportPath;
                case Partial:
                    return "Verification finished with skipped required scenarios (partial). See the HTML report and console for details. Report saved to:\n" + reportPath;
                default:
                    return "Verification finished with exit code " + exitCode + ". See the console window for Python output. Report (may be partial): " + reportPath;
            }
        }
    }
}
