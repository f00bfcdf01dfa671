using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.CommonComponents.General;



namespace CalroVex.Common.Guardian.Utilities

{
    /// <summary>
    /// Implementation of the UI access to restrict or enable the use of a certain piece of the UI
    /// based in Analysis specific Tiered access.
    /// </summary>
    public class AnalysisAccess : BaseTieredAccess, ITieredAccess

    {

        public AnalysisAccess(IGuardian guardian)
            : base(
                    guardian,
                    SettingConstants.ApplyAnalysisTemplateSettingGuid,
                    SettingConstants.AnalyzeDataSettingGuid)
        { }

        /// <summary>
        /// Static form of BaseTieredAccess.IsAuthorized using the analysis settings, for callers
        /// that have no instance.
        /// </summary>
        public static bool IsAuthorized(AccessLevel requiredAccessLevel, IGuardian guardian)
        {

            // The full setting adds 2 and the partial setting adds 1, so both give 3, full alone
            // gives 2 and partial alone gives 1.
            int providedAccessLevel = ((guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid)) ? 2 : 0) +
                                     ((guardian.CurrentUser.IsEnabled(SettingConstants.ApplyAnalysisTemplateSettingGuid)) ? 1 : 0);

            return providedAccessLevel >= (int)requiredAccessLevel;

        }
    }

}
