namespace CalroVex.CommonComponents.ResultsHandler.ResultsLog
{
    /// <summary>
    /// Each code is stored in a log item's MessageCode and written to saved results files, so an
    /// existing value must never be renumbered or reused. A new code needs a number not already
    /// taken, within the ushort range of 0 to 65535.
    /// </summary>
    public class ResultsLogNotificationNumber
    {
        /// <summary>
        /// A new Results Log File has been created.
        /// </summary>
        public const ushort ResultsLogFileCreated = 12000;

        /// <summary>
        /// A new Results Log has been added to an existing results file.
        /// </summary>
        public const ushort ResultsLogAddedToExistingFile = 12001;

        /// <summary>
        /// A Results Log File has been saved Natively File As.
        /// </summary>
        public const ushort ResultsLogFileSaveAs = 12002;

        /// <summary>
        /// A Results Log File was created from a transformer
        /// </summary>
        public const ushort ResultsLogFileFromTransformation = 12003;

        /// <summary>
        /// Results File Authorship has been modified.
        /// </summary>
        public const ushort ResultsLogAuthorship = 12018;

        /// <summary>
        /// User Note added
        /// </summary>
        public const ushort ResultsLogUserNote = 12019;

        /// <summary>
        /// Value of an entry modified.
        /// </summary>
        public const ushort ResultsLogValueChanged = 12020;

        /// <summary>
        /// A new row has been added.
        /// </summary>
        public const ushort ResultsLogAddRow = 12021;

        /// <summary>
        /// A new column data has been acquired and appended.
        /// </summary>
        public const ushort ResultsLogAppendRow = 12022;

        /// <summary>
        /// An existing row has been deleted.
        /// </summary>
        public const ushort ResultsLogDeleteRow = 12023;

        /// <summary>
        /// Mark an invalid row.
        /// </summary>
        public const ushort ResultsLogMarkInvalid = 12024;

        /// <summary>
        /// Clear the invalid mark of a row.
        /// </summary>
        public const ushort ResultsLogClearMarkInvalid = 12025;

        /// <summary>
        /// Hide an entry to ignore in the data evaluation.
        /// </summary>
        public const ushort ResultsLogHide = 12026;

        /// <summary>
        /// Row is not hidden any longer.
        /// </summary>
        public const ushort ResultsLogUnhide = 12027;

        /// <summary>
        /// All rows are now not hidden any longer.
        /// </summary>
        public const ushort ResultsLogUnhideAll = 12028;

        /// <summary>
        /// Reduce Data.
        /// </summary>
        public const ushort ResultsLogReduceData = 12029;

        /// <summary>
        /// Remove Data.
        /// </summary>
        public const ushort ResultsLogRemoveData = 12030;

        /// <summary>
        /// Retain Data.
        /// </summary>
        public const ushort ResultsLogRetainData = 12031;

        /// <summary>
        /// Manipulate Data.
        /// </summary>
        public const ushort ResultsLogManipulate = 12032;

        /// <summary>
        /// Entire Results file data was reloaded.
        /// </summary>
        public const ushort ResultsLogReload = 12034;

        /// <summary>
        /// Force Physical Data to fit within Instrument limits.
        /// </summary>
        public const ushort ResultsLogForceToFit = 12035;

        /// <summary>
        /// Sample dimensions changed
        /// </summary>
        public const ushort ResultsLogSampleChanged = 12036;

        /// <summary>
        /// Geometry dimensions changed
        /// </summary>
        public const ushort ResultsLogGeometryChanged = 12037;

        /// <summary>
        /// Step deleted
        /// </summary>
        public const ushort ResultsLogDeleteStep = 12038;

        /// <summary>
        /// Sample was streamed in.
        /// </summary>
        public const ushort ResultsLogSampleReloaded = 12039;

        /// <summary>
        /// Geometry was streamed in.
        /// </summary>
        public const ushort ResultsLogGeometryReloaded = 12040;

        /// <summary>
        /// Data pasted from a different result file
        /// </summary>
        public const ushort ResultsLogPasteData = 12041;

        /// <summary>
        /// User scalar added
        /// </summary>
        public const ushort ResultsLogUserScalarAdd = 12042;

        /// <summary>
        /// User scalar deleted
        /// </summary>
        public const ushort ResultsLogUserScalarDelete = 12043;

        /// <summary>
        /// User scalar modified
        /// </summary>
        public const ushort ResultsLogUserScalarModified = 12044;

        /// <summary>
        /// All user defined scalars deleted
        /// </summary>
        public const ushort ResultsLogUserScalarDeleteAll = 12055;

        /// <summary>
        /// User defined scalars loaded
        /// </summary>
        public const ushort ResultsLogUserScalarLoad = 12056;

        /// <summary>
        /// Analysis performed and added as a transaction, single event
        /// </summary>
        public const ushort ResultsLogPerformAnalysis = 12100;

        /// <summary>
        /// Analysis deleted
        /// </summary>
        public const ushort ResultsLogDeleteAnalysis = 12101;

        /// <summary>
        /// Analysis adjusted
        /// </summary>
        public const ushort ResultsLogAdjustAnalysis = 12102;

        /// <summary>
        /// Analysis applied
        /// </summary>
        public const ushort ResultsLogApplyAnalysis = 12103;

        /// <summary>
        /// Analysis graph item deleted
        /// </summary>
        public const ushort ResultsLogDeleteStepFromGraph = 12104;

        /// <summary>
        /// Analysis graph item added
        /// </summary>
        public const ushort ResultsLogAddStepToGraph = 12105;

        /// <summary>
        /// Analysis Added as Control Chart Data
        /// </summary>
        public const ushort ResultsLogAddAnalysisToControlChart = 12106;

        /// <summary>
        /// TTS Started
        /// </summary>
        public const ushort ResultsLogTTSStarted = 12150;

        /// <summary>
        /// TTS Ended
        /// </summary>
        public const ushort ResultsLogTTSEnded = 12151;

        /// <summary>
        /// Time Temperature Superposition Master Curve Created
        /// </summary>
        public const ushort ResultsLogTTSMasterCurveCreated = 12152;

        /// <summary>
        /// Time Temperature Superposition Shift Zone Created
        /// </summary>
        public const ushort ResultsLogTTSShiftZoneCreated = 12153;

        /// <summary>
        /// Time Temperature Superposition Master Curve Generated
        /// </summary>
        public const ushort ResultsLogTTSMasterCurveGenerated = 12154;

        /// <summary>
        /// Analysis annotation modified
        /// </summary>        
        public const ushort ResultsLogAnalysisAnnotationModified = 12155;

        /// <summary>
        /// Analysis annotation deleted
        /// </summary>
        public const ushort ResultsLogAnalysisAnnotationDeleted = 12156;

        /// <summary>
        /// Graph annotation added
        /// </summary>
        public const ushort ResultsLogAnnotationAdded = 12157;

        /// <summary>
        /// Graph annotation modified
        /// </summary>        
        public const ushort ResultsLogAnnotationModified = 12158;

        /// <summary>
        /// Graph annotation deleted
        /// </summary>
        public const ushort ResultsLogAnnotationDeleted = 12159;

        /// <summary>
        /// The legend codes 12160 to 12162 sit directly after the graph annotation codes. This one
        /// means the colour of a legend item was changed.
        /// </summary>
        public const ushort ResultsLogLegendItemColorChanged = 12160;

        /// <summary>
        /// The text of a legend item was changed.
        /// </summary>
        public const ushort ResultsLogLegendItemTextChanged = 12161;

        /// <summary>
        /// The set of items shown in a legend was changed.
        /// </summary>
        public const ushort ResultsLogLegendContentsChanged = 12162;

        /// <summary>
        /// A new report has been created
        /// </summary>
        public const ushort ResultsLogNewReportTab = 12180;

        /// <summary>
        /// A new report tab was created from a template.
        /// </summary>
        public const ushort ResultsLogNewReportTabFromTemplate = 12181;

        /// <summary>
        /// A new report tab was created from a view.
        /// </summary>
        public const ushort ResultsLogNewReportTabFromView = 12182;

        /// <summary>
        /// A report has been modified
        /// </summary>
        public const ushort ResultsLogReportChanged = 12183;

        /// <summary>
        /// A report tab has been removed
        /// </summary>
        public const ushort ResultsLogReportRemoved = 12184;

        // An invalid password has been entered for an e-signature
        public const ushort ResultsLogInvalidPasswordESignature = 12185;

        /// <summary>
        /// The codes 12186 to 12194 each stand for one export target. This one means the results
        /// were exported to Word.
        /// </summary>
        public const ushort ResultsLogExportToWord = 12186;

        /// <summary>
        /// The results were exported to PDF.
        /// </summary>
        public const ushort ResultsLogExportToPdf = 12187;

        /// <summary>
        /// The results were exported to text.
        /// </summary>
        public const ushort ResultsLogExportToText = 12188;

        /// <summary>
        /// The results were exported to CSV.
        /// </summary>
        public const ushort ResultsLogExportToCsv = 12189;

        /// <summary>
        /// The results were exported to Excel.
        /// </summary>
        public const ushort ResultsLogExportToExcel = 12190;

        /// <summary>
        /// The results were exported to XML.
        /// </summary>
        public const ushort ResultsLogExportToXml = 12191;

        /// <summary>
        /// The results were exported to JSON.
        /// </summary>
        public const ushort ResultsLogExportToJson = 12192;

        /// <summary>
        /// The results were exported to LIMS.
        /// </summary>
        public const ushort ResultsLogExportToLims = 12193;

        /// <summary>
        /// The results were exported to full text.
        /// </summary>
        public const ushort ResultsLogExportToFullText = 12194;

        /// <summary>
        /// The export parameters themselves were recorded.
        /// </summary>
        public const ushort ResultsLogExportParameters = 12195;
    }
}
