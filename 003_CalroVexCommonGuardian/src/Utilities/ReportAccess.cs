using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.CommonComponents.General;



namespace CalroVex.Common.Guardian.Utilities

{
    /// <summary>
    /// Implementation of the UI access to restrict or enable the use of a certain piece of the UI
    /// based in Report specific Tiered access.
    /// </summary>
    public class ReportAccess : BaseTieredAccess, ITieredAccess

    {

        /// <summary>
        /// Report generation from a template is the partial level; the general report setting is
        /// the full level.
        /// </summary>
        public ReportAccess(IGuardian guardian)
            : base(
                    guardian,
                    SettingConstants.GenerateReportFromTemplateSettingGuid,
                    SettingConstants.GenerateReportsSettingGuid)
        { }
    }

}
