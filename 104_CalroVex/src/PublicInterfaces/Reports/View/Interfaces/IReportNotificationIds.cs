/*
 * Exposes the ushort ids for report notifications, one read-only property each, reachable through
 * IReport2.NotificationIds and graph edit request args. Most ids name a failure. The rest name an
 * action, such as NotifyReportExport beside NotifyReportExportFailed, or an item found missing.
 */
namespace CalroVex.PublicInterfaces.Reports.View.Interfaces
{
    public interface IReportNotificationIds
    {
        /// <summary>
        /// Failures in command handling and in inserting, updating, renaming, closing and
        /// activating report content.
        /// </summary>
        ushort NotifyHandleCommandFailed { get; }
        ushort NotifyReportInsertFailed { get; }
        ushort NotifyReportInsertTableFailed { get; }
        ushort NotifyReportUpdateFailed { get; }
        ushort NotifyReportModelAddRemoveFailed { get; }
        ushort NotifyReportTitleUpdateFailed { get; }
        ushort NotifyReportFileNameUpdateFailed { get; }
        ushort NotifyReportDocumentClosedFailed { get; }
        ushort NotifyReportActivateGraphFailed { get; }
        
        ushort NotifyReportKeyDownFailed { get; }
        ushort NotifyReportImageSizedFailed { get; }

        ushort NotifyReportTablePropertyChangedFailed { get; }
        ushort NotifyReportViewSettingsChangedFailed { get; }

        /// <summary>
        /// Failures while saving templates and creating new documents or tabs.
        /// </summary>
        ushort NotifyReportSaveTemplateFailed { get; }
        ushort NotifyReportGenerateNewFailed { get; }
        ushort NotifyReportGenerateNewFromTemplateFailed { get; }

        ushort NotifyReportNewTabFailed { get; }
        
        ushort NotifyReportNewTabFromViewFailed { get; }
        
        ushort NotifyReportDragDropFailed { get; }
        ushort NotifyReportDragEnterFailed { get; }

        ushort NotifyReportCreateBlockDefinitionFailed { get; }
        /// <summary>
        /// Ids without the Failed suffix name the action itself. Some pair with a Failed id
        /// declared above, such as NotifyReportNewTab with NotifyReportNewTabFailed.
        /// </summary>
        ushort NotifyReportNewTabFromView { get; }
        ushort NotifyReportLoadTextFile { get; }
        ushort NotifyReportNewTab { get; }
        ushort NotifyReportNewDocFromOverlay { get; }
        ushort NotifyReportNewDocFromFiles { get; }
        ushort NotifyReportNewTabFromTemplate { get; }
        ushort NotifyReportSaveTemplate { get; }
        ushort NotifySaveDocumentTemplateFailed { get; }
        ushort NotifySaveDocumentTemplate { get; }

        ushort NotifyFailGetPrintQueue { get; }
        ushort NotifyReportExportFailed { get; }
        ushort NotifyReportExport { get; }
        ushort NotifyReportAddColumnFailed { get; }
        ushort NotifyReportRemoveColumnFailed { get; }

        ushort NotifyReportAddSubTextPartFailed { get; }

        ushort NotifyReportRemoveSubTextPartFailed { get; }

        /// <summary>
        /// Ids for something missing when needed: a graph to update, an analysis model or an
        /// analysis column.
        /// </summary>
        ushort NotifyReportGraphMissingForUpdate { get; }
        ushort NotifyReportAnalysisModelMissing { get; }
        ushort NotifyReportAnalysisColumnMissing { get; }
        ushort NotifyReportLoadFailed { get; }
        ushort NotifyReportSaveFailed { get; }
    }
}
