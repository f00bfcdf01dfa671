using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;

namespace CalroVex.Common.LegacyTriFileFormat
{
    /// <summary>
    /// The fields the main program's views and documents write: their settings chunks, the
    /// spreadsheet columns and grid, the graph curve definitions, the report settings and the
    /// analysis view settings. Entity references are Field&lt;long&gt;, enum values Field&lt;Keyword&gt;.
    /// </summary>
    public static partial class Fields
    {
        public static readonly Field<long> AlternateColor = new Field<long>(Keyword.Intern(Namespace, "AlternateColor"));
        public static readonly Field<long> AnalysisLimits = new Field<long>(Keyword.Intern(Namespace, "AnalysisLimits"));
        public static readonly Field<long> AnalysisViewSettings = new Field<long>(Keyword.Intern(Namespace, "AnalysisViewSettings"));
        public static readonly Field<long> AxisSettings = new Field<long>(Keyword.Intern(Namespace, "AxisSettings"));
        public static readonly Field<long> BarFont = new Field<long>(Keyword.Intern(Namespace, "BarFont"));
        public static readonly Field<long> BarFontColor = new Field<long>(Keyword.Intern(Namespace, "BarFontColor"));
        public static readonly Field<long> Blocks = new Field<long>(Keyword.Intern(Namespace, "Blocks"));
        public static readonly Field<long> CellBackgroundColor = new Field<long>(Keyword.Intern(Namespace, "CellBackgroundColor"));
        public static readonly Field<long> CellFont = new Field<long>(Keyword.Intern(Namespace, "CellFont"));
        public static readonly Field<long> CellTextColor = new Field<long>(Keyword.Intern(Namespace, "CellTextColor"));
        public static readonly Field<long> ColumnData = new Field<long>(Keyword.Intern(Namespace, "ColumnData"));
        public static readonly Field<long> DataProcedureSettings = new Field<long>(Keyword.Intern(Namespace, "DataProcedureSettings"));
        public static readonly Field<long> DataSettings = new Field<long>(Keyword.Intern(Namespace, "DataSettings"));
        public static readonly Field<long> DataTableDefinition = new Field<long>(Keyword.Intern(Namespace, "DataTableDefinition"));
        public static readonly Field<long> EventsSettings = new Field<long>(Keyword.Intern(Namespace, "EventsSettings"));
        public static readonly Field<long> GeometryBarColor = new Field<long>(Keyword.Intern(Namespace, "GeometryBarColor"));
        public static readonly Field<long> GraphCurveDefinition = new Field<long>(Keyword.Intern(Namespace, "GraphCurveDefinition"));
        public static readonly Field<long> GraphObjects = new Field<long>(Keyword.Intern(Namespace, "GraphObjects"));
        public static readonly Field<long> GraphSettings = new Field<long>(Keyword.Intern(Namespace, "GraphSettings"));
        public static readonly Field<long> GridSettings = new Field<long>(Keyword.Intern(Namespace, "GridSettings"));
        public static readonly Field<long> HeaderFont = new Field<long>(Keyword.Intern(Namespace, "HeaderFont"));
        public static readonly Field<long> HeaderTextColor = new Field<long>(Keyword.Intern(Namespace, "HeaderTextColor"));
        public static readonly Field<long> ModifiedFlashColor = new Field<long>(Keyword.Intern(Namespace, "ModifiedFlashColor"));
        public static readonly Field<long> PresentationSettings = new Field<long>(Keyword.Intern(Namespace, "PresentationSettings"));
        public static readonly Field<long> ProcedureBarColor = new Field<long>(Keyword.Intern(Namespace, "ProcedureBarColor"));
        public static readonly Field<long> ReportViewsOnly = new Field<long>(Keyword.Intern(Namespace, "ReportViewsOnly"));
        public static readonly Field<long> ResultsDocAnalysisModels = new Field<long>(Keyword.Intern(Namespace, "ResultsDocAnalysisModels"));
        public static readonly Field<long> SampleBarColor = new Field<long>(Keyword.Intern(Namespace, "SampleBarColor"));
        public static readonly Field<long> SelectionBackgroundColor = new Field<long>(Keyword.Intern(Namespace, "SelectionBackgroundColor"));
        public static readonly Field<long> SelectionTextColor = new Field<long>(Keyword.Intern(Namespace, "SelectionTextColor"));
        public static readonly Field<long> TTSOptions = new Field<long>(Keyword.Intern(Namespace, "TTSOptions"));
        public static readonly Field<long> ViewAndTypeEntity = new Field<long>(Keyword.Intern(Namespace, "ViewAndTypeEntity"));
        public static readonly Field<long> ViewLibraryModelIdEntity = new Field<long>(Keyword.Intern(Namespace, "ViewLibraryModelIdEntity"));
        public static readonly Field<long> ViewLibraryModelIdsEntity = new Field<long>(Keyword.Intern(Namespace, "ViewLibraryModelIdsEntity"));
        public static readonly Field<long> ZoneReferenceEntity = new Field<long>(Keyword.Intern(Namespace, "ZoneReferenceEntity"));
        public static readonly Field<Keyword> GraphCurveMoveType = new Field<Keyword>(Keyword.Intern(Namespace, "GraphCurveMoveType"));
        public static readonly Field<Keyword> GraphCurveSelectionType = new Field<Keyword>(Keyword.Intern(Namespace, "GraphCurveSelectionType"));
        public static readonly Field<Keyword> InstrumentType = new Field<Keyword>(Keyword.Intern(Namespace, "InstrumentType"));
        public static readonly Field<Keyword> ProcedureType = new Field<Keyword>(Keyword.Intern(Namespace, "ProcedureType"));
        public static readonly Field<Keyword> ScalarPoolType = new Field<Keyword>(Keyword.Intern(Namespace, "ScalarPoolType"));
        public static readonly Field<Keyword> ViewType = new Field<Keyword>(Keyword.Intern(Namespace, "ViewType"));
        public static readonly Field<Guid> AnalysisModelId = new Field<Guid>(Keyword.Intern(Namespace, "AnalysisModelId"));
        public static readonly Field<Guid> AnalysisModelIdToDeleteOnInitialization = new Field<Guid>(Keyword.Intern(Namespace, "AnalysisModelIdToDeleteOnInitialization"));
        public static readonly Field<Guid> ModelId = new Field<Guid>(Keyword.Intern(Namespace, "ModelId"));
        public static readonly Field<Guid> ViewId = new Field<Guid>(Keyword.Intern(Namespace, "ViewId"));
        public static readonly Field<Guid> ZoneId = new Field<Guid>(Keyword.Intern(Namespace, "ZoneId"));
        public static readonly Field<bool> HasStatistics = new Field<bool>(Keyword.Intern(Namespace, "HasStatistics"));
        public static readonly Field<bool> Hidden = new Field<bool>(Keyword.Intern(Namespace, "Hidden"));
        public static readonly Field<bool> HideAllAnalyses = new Field<bool>(Keyword.Intern(Namespace, "HideAllAnalyses"));
        public static readonly Field<bool> IsAnalysisTemplate = new Field<bool>(Keyword.Intern(Namespace, "IsAnalysisTemplate"));
        public static readonly Field<bool> IsNameOverridden = new Field<bool>(Keyword.Intern(Namespace, "IsNameOverridden"));
        public static readonly Field<bool> IsTemporary = new Field<bool>(Keyword.Intern(Namespace, "IsTemporary"));
        public static readonly Field<bool> IsUnitsOverridden = new Field<bool>(Keyword.Intern(Namespace, "IsUnitsOverridden"));
        public static readonly Field<bool> LimitsDisplayed = new Field<bool>(Keyword.Intern(Namespace, "LimitsDisplayed"));
        public static readonly Field<bool> ShowBlankRowsAndColumns = new Field<bool>(Keyword.Intern(Namespace, "ShowBlankRowsAndColumns"));
        public static readonly Field<bool> ShowEvents = new Field<bool>(Keyword.Intern(Namespace, "ShowEvents"));
        public static readonly Field<bool> ShowScalars = new Field<bool>(Keyword.Intern(Namespace, "ShowScalars"));
        public static readonly Field<bool> TTSActive = new Field<bool>(Keyword.Intern(Namespace, "TTSActive"));
        public static readonly Field<bool> TTSHorizontal = new Field<bool>(Keyword.Intern(Namespace, "TTSHorizontal"));
        public static readonly Field<int> ColumnIndex = new Field<int>(Keyword.Intern(Namespace, "ColumnIndex"));
        public static readonly Field<int> FirstColumnDisplayed = new Field<int>(Keyword.Intern(Namespace, "FirstColumnDisplayed"));
        public static readonly Field<int> FirstRowDisplayed = new Field<int>(Keyword.Intern(Namespace, "FirstRowDisplayed"));
        public static readonly Field<int> Height = new Field<int>(Keyword.Intern(Namespace, "Height"));
        public static readonly Field<int> OffsetInt32 = new Field<int>(Keyword.Intern(Namespace, "OffsetInt32"));
        public static readonly Field<int> OverriddenFormat = new Field<int>(Keyword.Intern(Namespace, "OverriddenFormat"));
        public static readonly Field<int> OverriddenPrecision = new Field<int>(Keyword.Intern(Namespace, "OverriddenPrecision"));
        public static readonly Field<int> ReportNumber = new Field<int>(Keyword.Intern(Namespace, "ReportNumber"));
        public static readonly Field<int> SerializedTextControlContentLength = new Field<int>(Keyword.Intern(Namespace, "SerializedTextControlContentLength"));
        public static readonly Field<int> SplitterDistance = new Field<int>(Keyword.Intern(Namespace, "SplitterDistance"));
        public static readonly Field<int> SplitterDistance2 = new Field<int>(Keyword.Intern(Namespace, "SplitterDistance2"));
        public static readonly Field<int> StatisticsEndRow = new Field<int>(Keyword.Intern(Namespace, "StatisticsEndRow"));
        public static readonly Field<int> StatisticsStartRow = new Field<int>(Keyword.Intern(Namespace, "StatisticsStartRow"));
        public static readonly Field<int> UnitsPreference = new Field<int>(Keyword.Intern(Namespace, "UnitsPreference"));
        public static readonly Field<int> VisiblePosition = new Field<int>(Keyword.Intern(Namespace, "VisiblePosition"));
        public static readonly Field<int> Width = new Field<int>(Keyword.Intern(Namespace, "Width"));
        public static readonly Field<double> TokenWindowSplit = new Field<double>(Keyword.Intern(Namespace, "TokenWindowSplit"));
        public static readonly Field<string> ColumnCharacters = new Field<string>(Keyword.Intern(Namespace, "ColumnCharacters"));
        public static readonly Field<string> HeaderText = new Field<string>(Keyword.Intern(Namespace, "HeaderText"));
        public static readonly Field<string> OverriddenHeaderName = new Field<string>(Keyword.Intern(Namespace, "OverriddenHeaderName"));
        public static readonly Field<string> Units = new Field<string>(Keyword.Intern(Namespace, "Units"));
        public static readonly Field<object> SerializedTextControlContent = new Field<object>(Keyword.Intern(Namespace, "SerializedTextControlContent"));
    }
}
