/*
 * Fixed table of numeric notification codes for report view operations. Each property is an
 * expression-bodied getter returning a constant, so every instance reports the same codes and none
 * can change at run time.
 */
namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;

    class DefaultReportNotificationIds : IReportNotificationIds
    {
        /// <summary>
        /// This code stands apart from the others, which start at 12620.
        /// </summary>
        public ushort NotifyHandleCommandFailed => 12501;
        /// <summary>
        /// From here the codes rise by one per property in declaration order, so a new entry can
        /// continue after the last one.
        /// </summary>
        public ushort NotifyReportInsertFailed => 12620;

        public ushort NotifyReportInsertTableFailed => 12621;

        public ushort NotifyReportUpdateFailed => 12622;

        public ushort NotifyReportModelAddRemoveFailed => 12623;

        public ushort NotifyReportTitleUpdateFailed => 12624;

        public ushort NotifyReportFileNameUpdateFailed => 12625;

        public ushort NotifyReportDocumentClosedFailed => 12626;

        public ushort NotifyReportActivateGraphFailed => 12627;

        public ushort NotifyReportKeyDownFailed => 12628;

        public ushort NotifyReportImageSizedFailed => 12629;

        public ushort NotifyReportTablePropertyChangedFailed => 12630;

        public ushort NotifyReportViewSettingsChangedFailed => 12631;

        public ushort NotifyReportSaveTemplateFailed => 12632;

        public ushort NotifyReportGenerateNewFailed => 12633;

        public ushort NotifyReportGenerateNewFromTemplateFailed => 12634;

        public ushort NotifyReportNewTabFailed => 12635;

        public ushort NotifyReportNewTabFromViewFailed => 12636;

        public ushort NotifyReportDragDropFailed => 12637;

        public ushort NotifyReportDragEnterFailed => 12638;

        public ushort NotifyReportCreateBlockDefinitionFailed => 12639;

        public ushort NotifyReportNewTabFromView => 12640;

        /// <summary>
        /// The sequence skips 12641: the previous property returns 12640 and this one returns
        /// 12642.
        /// </summary>
        public ushort NotifyReportLoadTextFile => 12642;

        public ushort NotifyReportNewTab => 12643;

        public ushort NotifyReportNewDocFromOverlay => 12644;

        public ushort NotifyReportNewDocFromFiles => 12645;

        public ushort NotifyReportNewTabFromTemplate => 12646;

        public ushort NotifyReportSaveTemplate => 12647;

        public ushort NotifySaveDocumentTemplateFailed => 12648;

        public ushort NotifySaveDocumentTemplate => 12649;

        /// <summary>
        /// This one sits inside the report sequence even though its name lacks the Report prefix.
        /// </summary>
        public ushort NotifyFailGetPrintQueue => 12650;

        public ushort NotifyReportExportFailed => 12651;

        public ushort NotifyReportExport => 12652;

        public ushort NotifyReportAddColumnFailed => 12653;

        public ushort NotifyReportRemoveColumnFailed => 12654;

        public ushort NotifyReportAddSubTextPartFailed => 12655;

        public ushort NotifyReportRemoveSubTextPartFailed => 12656;

        public ushort NotifyReportGraphMissingForUpdate => 12657;

        public ushort NotifyReportAnalysisModelMissing => 12658;

        public ushort NotifyReportAnalysisColumnMissing => 12659;

        public ushort NotifyReportLoadFailed => 12660;

        /// <summary>
        /// 12661 is the highest code in the table.
        /// </summary>
        public ushort NotifyReportSaveFailed => 12661;
    }
}
