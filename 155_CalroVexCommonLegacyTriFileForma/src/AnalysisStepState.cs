/*
 * Lists seven keyword values, each built by Keyword.Intern from the shared Namespace constant and
 * a literal name. Nothing here orders them or limits moves between them.
 */
using Immutable2;
using JetBrains.Annotations;
namespace CalroVex.Common.LegacyTriFileFormat
{
    public static class AnalysisStepState
    {
        [UsedImplicitly]
        public const string Namespace = "CalroVex.CalroVex.Common.LegacyTriFileFormat.Contracts.AnalysisStepState";
        [UsedImplicitly]
        public static readonly Keyword SelectingData = Keyword.Intern(Namespace, "SelectingData");
        [UsedImplicitly]
        public static readonly Keyword SelectingInputParameters = Keyword.Intern(Namespace, "SelectingInputParameters");
        [UsedImplicitly]
        public static readonly Keyword Running = Keyword.Intern(Namespace, "Running");
        [UsedImplicitly]
        public static readonly Keyword Finished = Keyword.Intern(Namespace, "Finished");
        /// <summary>
        /// Finished, FinishedAndAdjusting, FinishedAndSecondaryAdjusting and
        /// FinishedAndTertiaryAdjusting share a prefix, but each passes a different full string, so
        /// they are four separate keywords.
        /// </summary>
        [UsedImplicitly]
        public static readonly Keyword FinishedAndAdjusting = Keyword.Intern(Namespace, "FinishedAndAdjusting");
        [UsedImplicitly]
        public static readonly Keyword FinishedAndSecondaryAdjusting = Keyword.Intern(Namespace, "FinishedAndSecondaryAdjusting");
        [UsedImplicitly]
        public static readonly Keyword FinishedAndTertiaryAdjusting = Keyword.Intern(Namespace, "FinishedAndTertiaryAdjusting");
    }
}
