/*
 * Holds supporting pieces of the results manager view: fixed settings key strings, a tooltip
 * provider for the results tree, delegate types for marshalling calls to the UI thread, a batch
 * JSON export routine, a selection holder, a set of fixed default settings, a localized string
 * lookup class, and the tree item classes that wrap results data. The tree items form a hierarchy:
 * a RootItem at the top, ResultsDocItem nodes wrapping a ResultsDoc, and ResultsZoneItem nodes
 * whose Parent is expected to hold that document. Every item carries the same ResultsManagerModel,
 * which document items use to decide whether they are the active document. The export routine
 * walks a list of documents, writes each as JSON through JsonWriter with callbacks run on the
 * manager's thread, and then reports success or failure per document.
 */
using Aga.Controls.Tree;
using Aga.Controls.Tree.NodeControls;
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsIcon;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios;
using CalroVex.Common.JsonExport;
using CalroVex.Common.Variables;
using RequestCenter;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios.DocumentManagers
{
    /// <summary>
    /// This control acts as a view of the results handler data model.
    /// </summary>
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, RequestCenter.IRequestHandler
    {
        /// <summary>
        /// Fixed key string; the Localizable(false) attribute tells resource tooling not to offer
        /// it for translation, since it names stored data rather than user-visible text.
        /// </summary>
        [Localizable(false)]
        public static string ResultsKey = "Results";

        /// <summary>
        /// Sub-key for a stored height value, also kept out of localization.
        /// </summary>
        [Localizable(false)]
        public static string SizeHeightSubKey = "height";

        /// <summary>
        /// Sub-key for a stored width value, also kept out of localization.
        /// </summary>
        [Localizable(false)]
        public static string SizeWidthSubKey = "width";

        #region Helper classes

        /// <summary>
        /// Provide tool tips for tree nodes.
        /// </summary>
        private class ToolTipProvider : IToolTipProvider
        {
            /// <summary>
            /// Gets its result in two steps: it first extracts the wrapped Data from a TreeItem
            /// tag, then returns a display name only if that data is a ResultsDoc. The name uses
            /// the full-name form with the session-modified indicator, so a tooltip shows more than
            /// the shorter signed name the node itself displays.
            /// </summary>
            public string GetToolTip(TreeNodeAdv node, NodeControl nodeControl)
            {
                // Stays null for a null node, a node with no tag, or a tag that is not a TreeItem,
                // which sends all of those cases to the empty-string result.
                object data = null;
                if ((node != null) && (node.Tag != null) && node.Tag is TreeItem)
                {
                    data = (node.Tag as TreeItem).Data;
                }
                // Only a ResultsDoc gets a tooltip; zone data, the root's null data and anything
                // else yield an empty string rather than null.
                return (data is ResultsDoc) ? (data as ResultsDoc).DisplayFileName(DisplayFileNameType.FullNameWithSessionModifiedIndicator) : string.Empty;
            }
        }
        #endregion
        /// <summary>
        /// Named delegate type for a method taking a pane name and a title; a concrete delegate
        /// type like this is what lets a method group be passed where a Delegate is expected, as
        /// with Control.Invoke.
        /// </summary>
        private delegate void DSetNavigationPaneTitle(string paneName, string title);

        /// <summary>
        /// Parameterless delegate type, usable the same way to pass a no-argument method where a
        /// Delegate is required.
        /// </summary>
        private delegate void NoArgumentDelgate();

        /// <summary>
        /// A delegate for dealing with the document changed event in the UI thread, if necessary
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">The event data</param>
        private delegate void ProcessDocumentChangedCallback(object sender, MultipleEventArgs e);

        /// <summary>
        /// Processes the documents one after another; a failed export for one document shows a
        /// dialog and the loop carries on with the next one, so a batch never stops part way on a
        /// failed write. With useOriginalFolder true each document goes next to its own file,
        /// otherwise every document goes into the same folder.
        /// </summary>
        private static async void AttemptBatchJsonExport(IReadOnlyList<IResultsDoc> resultsDocuments, ResultsManager manager, bool useOriginalFolder, string folder)
        {
            // Handed to JsonWriter as its way to run work on the thread that owns manager;
            // Control.Invoke runs the action there and waits for it to finish before returning.
            void OnMainThreadInvoked(Action action) => manager.Invoke(action);

            foreach (var resultsDocument in resultsDocuments)
            {
                // Re-read for each document; the cast throws if the manager's settings are not a
                // ResultsManagerSettings, and only its gzip flag is used here.
                var appSettings = (ResultsManagerSettings)manager.Settings;
                // The output directory is chosen per document: for a document at X:\runs\a.tri
                // with useOriginalFolder true, Path.GetDirectoryName gives X:\runs; with it false,
                // folder is used unchanged. The cast to IAppDocMain throws for a document that
                // does not implement it.
                var (exportResult, outFiles) = JsonWriter.TryWrite(useOriginalFolder ? Path.GetDirectoryName(((IAppDocMain)resultsDocument).FileName) : folder, resultsDocument, VariablesManager.Instance, ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences, OnMainThreadInvoked, appSettings.DoCompressJsonExportAsGzip);
                if (exportResult == JsonExportResult.Succeeded)
                {
                    // Only the first reported output file is named in the messages; if the list is
                    // empty, string.Format renders the null argument as an empty string.
                    var exportFile = outFiles.FirstOrDefault();
                    // Success is shown as a notification without a dialog; when the document is a
                    // ResultsDoc an entry also goes into its results log, while other IResultsDoc
                    // types skip logging through the null-conditional call on the next line.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.ConfigurationShowFirst, 10431, string.Format(Trios.Properties.Resources.SuccessfullyExportedDocumentAsJsonFile, exportFile), null);
                    (resultsDocument as ResultsDoc)?.AddResultsLogRecord(ResultsLog.ResultsLogItemType.EventAdded, 12192, string.Format(Trios.Properties.Resources.ResultsLogExportToJson, exportFile), string.Empty);

                }
                else
                {
                    // Failure uses a dialog and names the source document's file, not the target
                    // folder, so the user knows which document to check.
                    MainAppNotify.NotifyDialog(NotificationLevel.PleaseCheckYourConfigurationBeforeContinuing, 10430, string.Format(Trios.Properties.Resources.FailedToExportDocumentAsJsonFile, ((IAppDocMain) resultsDocument).FileName));
                }
            }
        }
    }

    /// <summary>
    /// Container class for the current selected document, grouping or zone
    /// </summary>
    public class SelectedItem
    {
        /// <summary>
        /// Both fields are readonly and set once, so a SelectedItem is a fixed snapshot of one
        /// selection.
        /// </summary>
        private readonly ResultsDoc document;
        private readonly IResultsZone zone;

        /// <summary>
        /// Stores the two values as given with no checks, so either may be null, for example a
        /// document selection that has no zone.
        /// </summary>
        public SelectedItem(ResultsDoc document, IResultsZone zone)
        {
            this.document = document;
            this.zone = zone;
        }

        public ResultsDoc Document => document;

        public IResultsZone Zone => zone;

    }

    
    /// <summary>
    /// Default Settings for storing in the settings file for use at system level
    /// </summary>
    public class ResultsManagerDefaultSettings : IResultsManagerDefaultSettings
    {
        /// <summary>
        /// Each property returns a constant and the class holds no state, so every instance reports
        /// the same defaults.
        /// </summary>
        public bool DefaultShowLines
        {
            get { return false; }
        }

        public GroupBy DefaultGroupBy
        {
            get { return GroupBy.Users; }
        }

        public ToolTipBehaviour DefaultToolTipBehaviour
        {
            get { return ToolTipBehaviour.ReactivateForNewMessages; }
        }

        public OnFileOpen DefaultOnFileOpen
        {
            get { return OnFileOpen.SwitchToResultsManager; }
        }

        public bool DefaultLoadViewSettingsOnOpen
        {
            get { return true; }
        }

        public bool DefaultGraphVariablesToSpreadsheet
        {
            get { return true; }
        }

        public bool DefaultSaveNotificationsToXml
        {
            get { return false; }
        }

        public bool DefaultPromptBeforeSave
        {
            get { return true; }
        }

        /// <summary>
        /// The JSON-related defaults are all off, so neither end-of-run nor post-save JSON export,
        /// nor gzip compression, happens unless a user turns them on.
        /// </summary>
        public bool DefaultDoSaveFileAsJsonAtEndOfRun
        {
            get { return false; }
        }

        public bool DefaultDoSaveFileAsJsonAfterManualSave
        {
            get { return false; }
        }

        public bool DefaultDoCompressJsonExportAsGzip
        {
            get { return false; }
        }

        public bool DefaultDoCloseFileAtEndOfRun
        {
            get { return false; }
        }
        public bool DefaultAskToAddTriosDirectories
        {
            get { return true; }
        }

        public RemovePreviousGraphsDuringRun DefaultRemovePreviousGraphsDuringRun
        {
            get { return RemovePreviousGraphsDuringRun.ForAnalysisRecalculation; }
        }

        public GraphViewsDuringRun DefaultGraphViewsDuringRun
        {
            get { return GraphViewsDuringRun.ViewsCreatedByUser; }
        }

        public RemovePreviousSpreadsheetsDuringRun DefaultRemovePreviousSpreadsheetsDuringRun
        {
            get { return RemovePreviousSpreadsheetsDuringRun.ForAnalysisRecalculation; }
        }

        public bool DefaultIncludePresentationSettings
        {
            get { return false; }
        }

        public string DefaultSaveNameTemplate
        {
            // Returned as the literal template text; this class performs no substitution of the
            // token.
            get { return "<SAMPLENAME>"; }
        }

        /// <summary>
        /// Run numbering starts at 1, not 0.
        /// </summary>
        public int DefaultRunNumber
        {
            get { return 1; }
        }

        public bool DefaultIsWysiwigDisabled
        {
            get { return true; }
        }

        /// <summary>
        /// Together with the height below this gives 1024 by 768 pixels, a 4:3 ratio (1024 / 768 =
        /// 1.333).
        /// </summary>
        public int DefaultExportImageWidth
        {
            get { return 1024; }
        }

        public int DefaultExportImageHeight
        {
            get { return 768; }
        }

        public bool DefaultGraphPrintMatchAspectRatio
        {
            get { return true; }
        }
        public bool DefaultConnectedBalanceEnabled
        {
            get { return true; }
        }
        /// <summary>
        /// The unit is in the name: the pan threshold is twice the sample threshold (1.0 against
        /// 0.5 mg), and a weight held in grams must be converted first, for example 0.001 g equals
        /// this 1.0.
        /// </summary>
        public double DefaultConnectedBalancePanWeightThresholdInMilligrams
        {
            get { return 1.0; } // 1 mg
        }
        public double DefaultConnectedBalanceSampleWeightThresholdInMilligrams
        {
            get { return 0.5; } // 0.5 mg
        }
    }

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class DocumentManagerResources {

        /// <summary>
        /// Cached manager, created on first access to ResourceManager and reused for every lookup
        /// after that.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// Culture passed to every lookup; while it is null, ResourceManager.GetString falls back
        /// to the current UI culture of the calling thread.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Empty internal constructor; every member is static, so no instance is needed to read a
        /// string.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal DocumentManagerResources() {
        }

        /// <summary>
        /// Builds the manager lazily from the resources named by the full type path in the assembly
        /// that defines this class; the base name must match the embedded resource name or lookups
        /// fail.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Trios.DocumentManagers.DocumentManagerResources", typeof(DocumentManagerResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Setting this changes the language of every string property below from then on, for all
        /// callers, since the field is static.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property looks up the key equal to its own name; ResourceManager.GetString returns
        /// null when the key has no entry in the resources.
        /// </summary>
        internal static string AnalysisMacroStep_Edit_Analysis_Macro_Step_Edit {
            get {
                return ResourceManager.GetString("AnalysisMacroStep_Edit_Analysis_Macro_Step_Edit", resourceCulture);
            }
        }

        internal static string AnalysisMacroStep_Edit_place_holder_content {
            get {
                return ResourceManager.GetString("AnalysisMacroStep_Edit_place_holder_content", resourceCulture);
            }
        }

        internal static string AnalysisMacroStep_Edit_place_holder_main_instructions {
            get {
                return ResourceManager.GetString("AnalysisMacroStep_Edit_place_holder_main_instructions", resourceCulture);
            }
        }

        internal static string AnalysisMacroStep_ToString_Analysis__ {
            get {
                return ResourceManager.GetString("AnalysisMacroStep_ToString_Analysis__", resourceCulture);
            }
        }

        internal static string AnalysisSettings_ObjectName_Analysis_Settings {
            get {
                return ResourceManager.GetString("AnalysisSettings_ObjectName_Analysis_Settings", resourceCulture);
            }
        }

        internal static string AnalysisToolWindow_AnalysisToolWindow_Analysis {
            get {
                return ResourceManager.GetString("AnalysisToolWindow_AnalysisToolWindow_Analysis", resourceCulture);
            }
        }

        internal static string AnalysisUIManager_BeforeDropDown_Create_New {
            get {
                return ResourceManager.GetString("AnalysisUIManager_BeforeDropDown_Create_New", resourceCulture);
            }
        }

        internal static string AnalysisUIManager_BeforeDropDown_None {
            get {
                return ResourceManager.GetString("AnalysisUIManager_BeforeDropDown_None", resourceCulture);
            }
        }

        internal static string CurveManipulatorCommand_Name_Manipulator_command {
            get {
                return ResourceManager.GetString("CurveManipulatorCommand_Name_Manipulator_command", resourceCulture);
            }
        }

        internal static string CurveManipulators_LoadDefinition_Exception {
            get {
                return ResourceManager.GetString("CurveManipulators_LoadDefinition_Exception", resourceCulture);
            }
        }

        /// <summary>
        /// Keys are used exactly as written, including trailing underscores, so renaming a property
        /// without renaming its key breaks the lookup.
        /// </summary>
        internal static string EuphylliaAppWrap_CreateInstrument_ {
            get {
                return ResourceManager.GetString("EuphylliaAppWrap_CreateInstrument_", resourceCulture);
            }
        }

        internal static string EuphylliaAppWrap_HandleCmd_ {
            get {
                return ResourceManager.GetString("EuphylliaAppWrap_HandleCmd_", resourceCulture);
            }
        }

        internal static string EuphylliaAppWrap_HandleCmd_Singleton_violation {
            get {
                return ResourceManager.GetString("EuphylliaAppWrap_HandleCmd_Singleton_violation", resourceCulture);
            }
        }

        internal static string EuphylliaAppWrap_PerformEndRunActions_OK {
            get {
                return ResourceManager.GetString("EuphylliaAppWrap_PerformEndRunActions_OK", resourceCulture);
            }
        }

        internal static string EuphylliaAppWrap_StoreToErrorFile_Error {
            get {
                return ResourceManager.GetString("EuphylliaAppWrap_StoreToErrorFile_Error", resourceCulture);
            }
        }

        internal static string ExperimentManagerShortTitle {
            get {
                return ResourceManager.GetString("ExperimentManagerShortTitle", resourceCulture);
            }
        }

        internal static string ExperimentManagerTitle {
            get {
                return ResourceManager.GetString("ExperimentManagerTitle", resourceCulture);
            }
        }

        internal static string ExperimentTab_InitializeForm_ {
            get {
                return ResourceManager.GetString("ExperimentTab_InitializeForm_", resourceCulture);
            }
        }

        internal static string ExperimentTab_LoadXamlFormFromName_Failed_to_load_form__0_ {
            get {
                return ResourceManager.GetString("ExperimentTab_LoadXamlFormFromName_Failed_to_load_form__0_", resourceCulture);
            }
        }

        internal static string ExperimentTab_OnDualComboSelectionChanged_Failed_to_Create {
            get {
                return ResourceManager.GetString("ExperimentTab_OnDualComboSelectionChanged_Failed_to_Create", resourceCulture);
            }
        }

        /// <summary>
        /// Keys ending in parts like _0_ and _1_ point at text meant for string.Format with that
        /// many arguments; the caller must supply them.
        /// </summary>
        internal static string ExperimentTab_OnDualComboSelectionChanged_Failed_to_create_a_step_of_type__0__ramp_type__1_ {
            get {
                return ResourceManager.GetString("ExperimentTab_OnDualComboSelectionChanged_Failed_to_create_a_step_of_type__0__ramp_type__1_", resourceCulture);
            }
        }

        internal static string GeometryDocWrapper_GeometryDocWrapper_The_content_type_is_invalid_ {
            get {
                return ResourceManager.GetString("GeometryDocWrapper_GeometryDocWrapper_The_content_type_is_invalid_", resourceCulture);
            }
        }

        internal static string GraphDataSettings_CheckZoneId_The_zone_id_cannot_be_null {
            get {
                return ResourceManager.GetString("GraphDataSettings_CheckZoneId_The_zone_id_cannot_be_null", resourceCulture);
            }
        }

        internal static string GraphTab_Initialize_Failed_to_create_the_graph_control {
            get {
                return ResourceManager.GetString("GraphTab_Initialize_Failed_to_create_the_graph_control", resourceCulture);
            }
        }

        internal static string GraphTab_Initialize_Failed_to_create_the_graph_panel {
            get {
                return ResourceManager.GetString("GraphTab_Initialize_Failed_to_create_the_graph_panel", resourceCulture);
            }
        }

        internal static string GraphTab_MakeRangeStringForTrim_ {
            get {
                return ResourceManager.GetString("GraphTab_MakeRangeStringForTrim_", resourceCulture);
            }
        }

        internal static string GraphTab_MakeRangeStringForTrim_All_data {
            get {
                return ResourceManager.GetString("GraphTab_MakeRangeStringForTrim_All_data", resourceCulture);
            }
        }

        internal static string GraphTab_MakeRangeStringForTrim_range__0_____1___2_ {
            get {
                return ResourceManager.GetString("GraphTab_MakeRangeStringForTrim_range__0_____1___2_", resourceCulture);
            }
        }

        internal static string GraphTab_MakeRangeStringForTrim2_ {
            get {
                return ResourceManager.GetString("GraphTab_MakeRangeStringForTrim2_", resourceCulture);
            }
        }

        internal static string GraphTab_Selection_The_selection_cannot_be_set_to_null_ {
            get {
                return ResourceManager.GetString("GraphTab_Selection_The_selection_cannot_be_set_to_null_", resourceCulture);
            }
        }

        internal static string GraphTab_SelectObject_Cannot_select_a_non_graph_object_on_the_graph_ {
            get {
                return ResourceManager.GetString("GraphTab_SelectObject_Cannot_select_a_non_graph_object_on_the_graph_", resourceCulture);
            }
        }

        internal static string GraphTab_SetSpecialCurveSettings_Analysis_ {
            get {
                return ResourceManager.GetString("GraphTab_SetSpecialCurveSettings_Analysis_", resourceCulture);
            }
        }

        internal static string GraphTab_TweakMenuItem_The_menuItem_cannot_be_null_ {
            get {
                return ResourceManager.GetString("GraphTab_TweakMenuItem_The_menuItem_cannot_be_null_", resourceCulture);
            }
        }

        internal static string MacroEditor_onToggleCapture_Capture_Off {
            get {
                return ResourceManager.GetString("MacroEditor_onToggleCapture_Capture_Off", resourceCulture);
            }
        }

        internal static string MacroEditor_onToggleCapture_Capture_On {
            get {
                return ResourceManager.GetString("MacroEditor_onToggleCapture_Capture_On", resourceCulture);
            }
        }

        internal static string OverlayManagerShortTitle {
            get {
                return ResourceManager.GetString("OverlayManagerShortTitle", resourceCulture);
            }
        }

        internal static string OverlayManagerTitle {
            get {
                return ResourceManager.GetString("OverlayManagerTitle", resourceCulture);
            }
        }

        internal static string PropertyObjectItem_PropertyObjectItem_The_object_to_display_must_not_be_null_ {
            get {
                return ResourceManager.GetString("PropertyObjectItem_PropertyObjectItem_The_object_to_display_must_not_be_null_", resourceCulture);
            }
        }

        internal static string RealTimePanel_SwitchRealtimeVariableView_The_instance_is_not_an_owner_draw_instrument_type {
            get {
                // The key is split across two literals that the compiler joins into one string,
                // which matches the property name in full.
                return ResourceManager.GetString("RealTimePanel_SwitchRealtimeVariableView_The_instance_is_not_an_owner_draw_instrument" +
                        "_type", resourceCulture);
            }
        }

        /// <summary>
        /// Short and long titles are separate keys, so each can be translated independently.
        /// </summary>
        internal static string ResultsManagerShortTitle {
            get {
                return ResourceManager.GetString("ResultsManagerShortTitle", resourceCulture);
            }
        }

        internal static string ResultsManagerTitle {
            get {
                return ResourceManager.GetString("ResultsManagerTitle", resourceCulture);
            }
        }

        internal static string ResultsScalarListView_Add__Name_ {
            get {
                return ResourceManager.GetString("ResultsScalarListView_Add__Name_", resourceCulture);
            }
        }

        internal static string ResultsScalarListView_Add__Units_ {
            get {
                return ResourceManager.GetString("ResultsScalarListView_Add__Units_", resourceCulture);
            }
        }

        internal static string SimpleStepTab_InitializeForm_ {
            get {
                return ResourceManager.GetString("SimpleStepTab_InitializeForm_", resourceCulture);
            }
        }

        internal static string SpreadsheetDataSettings_GetZone_Index_out_of_range_ {
            get {
                return ResourceManager.GetString("SpreadsheetDataSettings_GetZone_Index_out_of_range_", resourceCulture);
            }
        }

        internal static string UserVarForm_FindFunctionDescription_Missing_function_ {
            get {
                return ResourceManager.GetString("UserVarForm_FindFunctionDescription_Missing_function_", resourceCulture);
            }
        }

        internal static string UserVariablesForm_FindFunctionDescription_Missing_function_ {
            get {
                return ResourceManager.GetString("UserVariablesForm_FindFunctionDescription_Missing_function_", resourceCulture);
            }
        }

        internal static string VariableListItem_VariableListItem_No_short_name_ {
            get {
                return ResourceManager.GetString("VariableListItem_VariableListItem_No_short_name_", resourceCulture);
            }
        }
    }

    #region Tree nodes containing wrapped results handler data (doc, grouping or zone)

    /// <summary>
    /// Wrap the various nodes of a doc
    /// </summary>
    public abstract class TreeItem
    {
        /// <summary>
        /// Backing fields for the public properties below; each has a public setter, so any holder
        /// of an item can replace them after construction.
        /// </summary>
        private bool _isGroup;
        private object _data;
        private TreeItem _parent;
        private ResultsManagerModel _model;

        /// <summary>
        /// Abstract display text; ToString returns it, so views that show items through ToString
        /// display this value.
        /// </summary>
        public abstract string Name { get; }
        /// <summary>
        /// Plain flag; none of the constructors in this file set it, so it stays false unless a
        /// caller assigns it.
        /// </summary>
        public bool IsGroup { get { return _isGroup; } set { _isGroup = value; } }
        public object Data { get { return _data; } set { _data = value; } }
        /// <summary>
        /// ResultsZoneItem reads its document from Parent.Data, so a zone item needs a parent whose
        /// data is the ResultsDoc.
        /// </summary>
        public TreeItem Parent { get { return _parent; } set { _parent = value; } }
        /// <summary>
        /// Shared model; ResultsDocItem compares its data against the model's active document, so
        /// Model must be set before StateIcon is read.
        /// </summary>
        public ResultsManagerModel Model { get { return _model; } set { _model = value; } }
        /// <summary>
        /// Icon showing save state; the root returns null here.
        /// </summary>
        public abstract System.Drawing.Image SaveIcon { get; }
        /// <summary>
        /// Icon showing active or running state; the root returns null here.
        /// </summary>
        public abstract System.Drawing.Image StateIcon { get; }

        /// <summary>
        /// Returns Name directly, so it can be null for an item whose data yields no name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
    /// <summary>
    /// A document node
    /// </summary>
    public class ResultsDocItem : TreeItem
    {
        /// <summary>
        /// Data has a public setter, so the null-conditional covers data replaced with a
        /// non-document after construction and returns null for it.
        /// </summary>
        public override string Name
        {
            get
            {
                var doc = Data as ResultsDoc;
                return doc?.DisplaySignedFileName;
            }
        }
        /// <summary>
        /// Shows the save icon only while the document is dirty; a clean document shows the dots
        /// icon.
        /// </summary>
        public override System.Drawing.Image SaveIcon
        {
            get
            {
                var doc = Data as ResultsDoc;
                return doc != null && doc.Dirty ? Properties.Resources.save16 : Properties.Resources.dots16;
            }
        }
        /// <summary>
        /// Picks one of four icons from two flags: active and running gives ActiveAndRunning,
        /// running alone gives Running, active alone gives Active, neither gives Inactive.
        /// </summary>
        public override System.Drawing.Image StateIcon
        {
            get
            {
                var doc = Data as ResultsDoc;
                var stateIcons = doc.StateIcons;
                bool active = DocumentIsActive();
                bool running = DocumentIsRunning();
                return active && running ? stateIcons.ActiveAndRunning : running ? stateIcons.Running : active ? stateIcons.Active : stateIcons.Inactive;
            }
        }

        /// <summary>
        /// Data and RunningDoc are compared as object, so == is reference equality; the result is
        /// false when the application does not implement IDocViewApp.
        /// </summary>
        private bool DocumentIsRunning()
        {
            var docViewApp = MainApp.App as IDocViewApp;
            return docViewApp != null && Data == docViewApp.RunningDoc;
        }

        /// <summary>
        /// Reference comparison against the model's active document; only the very same document
        /// instance counts as active.
        /// </summary>
        private bool DocumentIsActive()
        {
            return Data == Model.ActiveDocument;
        }

        /// <summary>
        /// The as-cast yields null for both a null argument and a non-document, so either case
        /// throws ArgumentException and no item is built.
        /// </summary>
        public ResultsDocItem(object data, TreeItem parent, ResultsManagerModel model)
        {
            Data = (data as ResultsDoc) ?? throw new ArgumentException("Cannot construct ResultsDocItem from non-ResultsDoc type.");
            Parent = parent;
            Model = model;
        }
    }

    /// <summary>
    /// A node representing a zone within a document
    /// </summary>
    public class ResultsZoneItem : TreeItem
    {
        /// <summary>
        /// Null when the parent's data is not a ResultsDoc; reading it with no Parent set throws,
        /// since Parent is dereferenced directly.
        /// </summary>
        public ResultsDoc Document => Parent.Data as ResultsDoc;

        /// <summary>
        /// Null when the data is not an IResultsZone.
        /// </summary>
        public override string Name
        {
            get
            {
                var zone = Data as IResultsZone;
                return zone?.Name;
            }
        }

        /// <summary>
        /// Zones always show the dots icon; only document items reflect a dirty state.
        /// </summary>
        public override System.Drawing.Image SaveIcon => Properties.Resources.dots16;

        /// <summary>
        /// Shows the active icon only when there is an active view, its data settings implement
        /// IAppViewZoneSettings, the data is a zone, and those settings contain that zone's Id;
        /// every other case gives the dots icon.
        /// </summary>
        public override System.Drawing.Image StateIcon
        {
            get
            {
                // Read on each access, so the icon follows whichever view is active at the moment
                // the tree draws the node.
                var view = EuphylliaAppWrap.Instance.ActiveView;
                if (view != null)
                {
                    var zoneSettings = view.Settings.DataSettings as IAppViewZoneSettings;
                    if (Data is IResultsZone && zoneSettings != null && zoneSettings.ContainsZone(((IResultsZone)Data).Id))
                    {
                        return Properties.Resources.active16;
                    }
                }
                return Properties.Resources.dots16;
            }
        }

        /// <summary>
        /// True only for zones that report CanDelete; a null or non-zone data value gives false.
        /// </summary>
        public bool UseItalics
        {
            get
            {
                var zone = Data as IResultsZone;
                return zone != null && zone.CanDelete;
            }
        }

        /// <summary>
        /// Unlike ResultsDocItem, stores data without a type check, so a non-zone value is accepted
        /// and later gives a null Name.
        /// </summary>
        public ResultsZoneItem(object data, TreeItem parent, ResultsManagerModel model)
        {
            Data = data;
            Parent = parent;
            Model = model;
        }
    }

    /// <summary>
    /// Top node of the tree: empty name, no icons, and no Parent or Data; only Model is set, from
    /// the constructor.
    /// </summary>
    public class RootItem : TreeItem
    {
        #region Overridden properties

        public override string Name
        {
            get { return string.Empty; }
        }

        public override Image SaveIcon
        {
            get { return null; }
        }

        public override Image StateIcon
        {
            get { return null; }
        }

        #endregion

        public RootItem(ResultsManagerModel model)
        {
            Model = model;
        }

    }
    #endregion
}
