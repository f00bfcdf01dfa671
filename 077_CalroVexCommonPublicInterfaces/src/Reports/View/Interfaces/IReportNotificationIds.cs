/*
 * Report code reads its notification codes from this interface instead of fixed numbers, so each
 * application supplies its own values. The codes are UInt16, matching the ushort code that
 * INotificationService log methods take, and IGraphEditRequestArgs passes the same set to graph
 * editors. The grouping comments give the intended ranges, but values come from the implementer
 * and nothing here checks them.
 */
using System;

namespace CalroVex.Common.PublicInterfaces.Reports.View.Interfaces
{
   public interface IReportNotificationIds
   {
      //Failure notification IDs (1-1000)
      UInt16 NotifyHandleCommandFailed { get; }
      /// <summary>
      /// Insert, update and model failures each get their own code, so a logged notice identifies
      /// which step failed.
      /// </summary>
      UInt16 NotifyReportInsertFailed { get; }
      UInt16 NotifyReportInsertTableFailed { get; }
      UInt16 NotifyReportUpdateFailed { get; }
      UInt16 NotifyReportModelAddRemoveFailed { get; }
      UInt16 NotifyReportTitleUpdateFailed { get; }
      UInt16 NotifyReportFileNameUpdateFailed { get; }
      UInt16 NotifyReportDocumentClosedFailed { get; }
      UInt16 NotifyReportActivateGraphFailed { get; }
      UInt16 NotifyReportKeyDownFailed { get; }
      UInt16 NotifyReportImageSizedFailed { get; }
      UInt16 NotifyReportTablePropertyChangedFailed { get; }
      UInt16 NotifyReportViewSettingsChangedFailed { get; }
      UInt16 NotifyReportSaveTemplateFailed { get; }
      UInt16 NotifyReportGenerateNewFailed { get; }
      UInt16 NotifyReportGenerateNewFromTemplateFailed { get; }
      UInt16 NotifyReportNewTabFailed { get; }
      UInt16 NotifyReportNewTabFromViewFailed { get; }
      UInt16 NotifyReportDragDropFailed { get; }
      UInt16 NotifyReportDragEnterFailed { get; }
      UInt16 NotifyReportCreateBlockDefinitionFailed { get; }

      //Info/Debug notification IDs (1001-2000)
      UInt16 NotifyReportNewTabFromView { get; }
      /// <summary>
      /// Members in this group are grouped by range, not by name, so some with Failed in their name
      /// sit here too.
      /// </summary>
      UInt16 NotifyReportLoadTextFile { get; }
      UInt16 NotifyReportNewTab { get; }
      UInt16 NotifyReportNewDocFromOverlay { get; }
      UInt16 NotifyReportNewDocFromFiles { get; }
      UInt16 NotifyReportNewTabFromTemplate { get; }
      UInt16 NotifyReportSaveTemplate { get; }
      UInt16 NotifySaveDocumentTemplateFailed { get; }
      UInt16 NotifySaveDocumentTemplate { get; }
      UInt16 NotifyFailGetPrintQueue { get; }
      UInt16 NotifyReportExportFailed { get; }
      UInt16 NotifyReportExport { get; }
      UInt16 NotifyReportAddColumnFailed { get; }
      UInt16 NotifyReportRemoveColumnFailed { get; }
      UInt16 NotifyReportAddSubTextPartFailed { get; }
      UInt16 NotifyReportRemoveSubTextPartFailed { get; }
      UInt16 NotifyReportGraphMissingForUpdate { get; }

      //Failure notification IDs (2001-2050)
      UInt16 NotifyReportAnalysisModelMissing { get; }
      /// <summary>
      /// Raised when an analysis model or column a report depends on cannot be found.
      /// </summary>
      UInt16 NotifyReportAnalysisColumnMissing { get; }

      //Failure Notification IDs (2051-3000)
      UInt16 NotifyReportLoadFailed { get; }
      /// <summary>
      /// Load and save failures share the last range, kept apart from the per-action failures
      /// above.
      /// </summary>
      UInt16 NotifyReportSaveFailed { get; }
   }
}
