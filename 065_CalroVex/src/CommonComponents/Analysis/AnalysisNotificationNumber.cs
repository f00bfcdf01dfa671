/*
 * Holds the notification codes the analysis component reports, as ushort constants numbered from
 * 40000 through 40015 with no gaps. Because they are const, each caller's compiled code holds the
 * number itself, so a changed value reaches a caller only after that caller is rebuilt.
 */
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    public sealed class AnalysisNotificationNumber
    {
        /// <summary>
        /// Unable to find running analysis models or adjust running analysis models
        /// </summary>
        public const ushort FailedToFindOrAdjustRunningModelsButton = 40000;
        
        /// <summary>
        /// A new code should take the next free number after 40015, so that existing numbers keep
        /// the meaning users and logs already attach to them.
        /// </summary>
        public const ushort AnalysisModelFailed = 40001;
        
        /// <summary>
        /// Failed to run isokinetics
        /// </summary>
        public const ushort AnalysisIsoKineticsException = 40002;
        
        public const ushort AnalysisIsoKineticsDone = 40003;
        
        public const ushort AnalysisIsoKineticsStarted = 40004;

        public const ushort AnalysisUserModelsFailedToSave = 40005;

        public const ushort AnalysisUserModelsFailedToLoad = 40006;

        public const ushort AnalysisUserModelsFailedToCreateDirectory = 40007;
        
        public const ushort AnalysisUserModelsFailedToLoadAll = 40008;

        public const ushort AnalysisUserModelsGenericLoadError = 40009;

        public const ushort AnalysisLibraryModelFailedToSave = 40010;

        public const ushort FailedToCreateAnalysisLibraryDirectory = 40011;

        public const ushort FailedToDeleteAnalysisLibraryFiles = 40012;

        public const ushort AnalysisLibraryModelFailedToLoad = 40013;

        public const ushort AnalysisErrorTimeOrTemperatureMissing = 40014;

        public const ushort AnalsisMWDException = 40015;
    }
}
