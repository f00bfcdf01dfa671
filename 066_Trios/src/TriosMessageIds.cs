namespace Trios
{
   // Message numbers the program passes with its notifications and results log records. Each
   // group numbers its messages from 1; the numbers only tell the messages apart in the log.

   /// <summary>
   /// Notification numbers: a domain plus a message within it.
   /// </summary>
   internal static class ErrorConstants
   {
      public const ushort ErrorDomain_TriosDataAccess = 0x0100;
      public const ushort ErrorDomain_View = 0x0200;

      public const ushort NotifyExportToTextSucceeded = 1;
      public const ushort NotifyExportToTextFailed = 2;
      public const ushort NotifyExportToExcelSucceeded = 3;
      public const ushort NotifyExportToExcelFailed = 4;
      public const ushort NotifyOpenExcelFailed = 5;
      public const ushort ResultsLogExportedToText = 6;
      public const ushort ResultsLogExportedToCsv = 7;
      public const ushort ResultsLogExportedToExcel = 8;
   }

   /// <summary>
   /// Start-up failure numbers carried by TriosInitializationException.
   /// </summary>
   internal static class RheoErr
   {
      public const ushort InstrumentInitializationFailedException = 1;
      public const ushort InstrumentCreationFailedException = 2;
      public const ushort GeometryInitializationFailed = 3;
      public const ushort ScalarPoolInitFailed = 4;
      public const ushort VariableFrameworkInitFailed = 5;
   }

   /// <summary>
   /// Results log numbers of spreadsheet row edits.
   /// </summary>
   internal static class ResultsLogMessageCodes
   {
      public const ushort HideRow = 1;
      public const ushort UnhideRow = 2;
      public const ushort UnhideAll = 3;
      public const ushort AddRow = 4;
      public const ushort AppendRow = 5;
      public const ushort DeleteRow = 6;
   }

   /// <summary>
   /// Results log numbers of rows hidden or shown from a graph.
   /// </summary>
   internal static class ResultsLogMessageId
   {
      public const ushort GraphHideRows = 1;
      public const ushort GraphUnhideRows = 2;
   }

   /// <summary>
   /// Results log numbers of annotation and geometry changes.
   /// </summary>
   internal static class ResultsLogMessageType
   {
      public const ushort GraphAnnotation_Added = 1;
      public const ushort GraphAnnotation_Modified = 2;
      public const ushort GraphAnnotation_Deleted = 3;
      public const ushort AnalysisAnnotationModified = 4;
      public const ushort AnalysisAnnotationDeleted = 5;
      public const ushort UIMessage_GeometryReloaded = 6;
   }

   /// <summary>
   /// Numbers of the simple step tab's notifications and log records.
   /// </summary>
   internal static class MessageCodes
   {
      public const ushort FormLoadFailure = 1;
      public const ushort LoadProcedureStepsSuccess = 2;
      public const ushort LoadProcedureStepsFailure = 3;
      public const ushort ResultsLogSampleChanged = 4;
      public const ushort ResultsLogSampleReloaded = 5;
      public const ushort ResultsLogClampChanged = 6;
   }

   /// <summary>
   /// Results log numbers of data edits made from a graph.
   /// </summary>
   internal static class TAEventId
   {
      public const ushort ResultsLogDataReloaded = 1;
      public const ushort AnalysisReduceExecuted = 2;
      public const ushort AnalysisRemoveDataExecuted = 3;
      public const ushort AnalysisRetainDataExecuted = 4;
   }

   /// <summary>
   /// Notification numbers of instrument connection messages.
   /// </summary>
   internal static class EventIDsMessageUI
   {
      public const ushort EVENT_USER_TERMINATED = Properties.NotificationNumber.NotifyInstrumentConnectionLost;
      public const ushort EVENT_INST_CONN_LOST_RESUMED = Properties.NotificationNumber.NotifyInstrumentConnectionRegained;
      public const ushort EVENT_INST_CONN_USER_TERMINATED = Properties.NotificationNumber.NotifyInstrumentConnectionUserTerminated;
   }

   /// <summary>
   /// Notification numbers of option key messages.
   /// </summary>
   internal static class GuardianLogMessages
   {
      public const ushort GUARDIAN_KEY_EXPIRED = Properties.NotificationNumber.NotifyGuardianKeyExpire;
   }

   /// <summary>
   /// Names of the notifications the script host posts.
   /// </summary>
   internal static class ScriptRunEvents
   {
      public const string SH_ABOUTTOTERMINATE = "SH_ABOUTTOTERMINATE";
   }

   internal static class LogContent
   {
      public const ushort DataReloaded = 1;
   }

   internal static class StringId
   {
      public const ushort ApplicationReady = 1;
      public const ushort ResultsLogTemplateLoad = 2;
      public const ushort ErrorErrorByIdMessageByKey = 3;
   }

   internal static class TADiagCodes
   {
      public const ushort InvalidArgument_ReportData = 1;
   }

   internal static class EventCode
   {
      public const ushort FailtToSaveGlobalUserVariablesEventCode = 1;
      public const ushort FailtToImportUserVariablesEventCode = 2;
   }

   internal static class ResultsLogMessages
   {
      public const ushort StepAddedToGraph = 1;
      public const ushort StepDeletedFromGraph = 2;
      public const ushort ReportTabRemoved = 3;
   }

   internal static class ResultsLogParameterChangeCode
   {
      public const ushort CurveChange = 1;
   }

   internal static class TriosMessages
   {
      public const ushort NonAnalysisAnnotations_LogAnnotationChange_UnableToLogAnnotationChange = 1;
   }
}
