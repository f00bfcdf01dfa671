/*
 * Variant of the selections object whose three enable flags are read live from the current user's
 * settings rather than from stored fields. The constructor subscribes to setting changes, and each
 * change raises the Enable property mapped to that setting id so bindings re-read it. Dispose
 * removes the subscription.
 */
using CalroVex.Common.PublicInterfaces.Guardian;

namespace CalroVex.VelroLio.Controls.BatchProcessing
{
    public class GuardianAnalysisAndReportingSelections : AnalysisAndReportingSelections
    {
        private IGuardian _guardian;

        public GuardianAnalysisAndReportingSelections(IGuardian guardian)
        {
            _guardian = guardian;
            // The guardian's user keeps a reference to this object through the handler until
            // Dispose removes it.
            _guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
        }

        private void CurrentUser_SettingChanged(object sender, ISettingChangedArgs e)
        {
            // Each setting id raises one property. AnalyzeDataSettingGuid maps to
            // EnableControlChart.
            if (e.NewSetting.ItemId == SettingConstants.ApplyAnalysisTemplateSettingGuid)
            {
                RaisePropertyChanged("EnableAnalysisTemplate");
            }

            if (e.NewSetting.ItemId == SettingConstants.AnalyzeDataSettingGuid)
            {
                RaisePropertyChanged("EnableControlChart");
            }

            if (e.NewSetting.ItemId == SettingConstants.GenerateReportFromTemplateSettingGuid)
            {
                RaisePropertyChanged("EnableReportTemplate");
            }
        }

        /// <summary>
        /// Getters query the user's settings on every read. The empty setters discard assignments
        /// and raise no notification.
        /// </summary>
        public override bool EnableAnalysisTemplate { get => _guardian.CurrentUser.IsEnabled(SettingConstants.ApplyAnalysisTemplateSetting); set {} }

        public override bool EnableControlChart { get => _guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting); set { } }

        public override bool EnableReportTemplate { get => _guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportFromTemplateSetting); set { } }

        public override void Dispose()
        {
            base.Dispose();
            _guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
        }
    }
}
