/*
 * Loads a report template file into an open results document and merges it with what the document
 * already has. GenerateNewReportFromTemplate picks or adds the report view that receives the
 * template and stores it in AddedReportView before LoadDocumentTemplate runs. LoadOrReplaceViews
 * then sorts the template's views: experiment-type views are matched to the document's existing
 * views, other views are added as temporary views tied to the report, and the template's report
 * view is kept only as a source. Block view ids and analysis model ids are then remapped onto the
 * loaded views, and the template report's settings are copied into AddedReportView. Static checks
 * decide whether loading or adding a report is allowed for the selected documents.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using Trios.Reports.Classes.Settings;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Spreadsheet;
using Trios.DocTabs;
using CalroVex.CommonComponents.General.RichText;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Helpers
{
    internal class ReportTemplateLoadHelper : ResultsDocTemplateLoadHelperBase
    {
        #region Overrides

        protected override string FileExtension
        {
            get { return ".tarpt"; }
        }

        protected override string FileLoadTitle
        {
            get { return Properties.Resources.LoadReportTemplateTitle; }
        }

        protected override string FileLoadFilter
        {
            get { return Properties.Resources.ReportTemplateFilter; }
        }

        /// <summary>
        /// While false, FixReportReferences copies the template report's settings into
        /// AddedReportView; a subclass returning true turns that copy off.
        /// </summary>
        protected virtual bool DoLoadReportView
        {
            get { return false; }
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Report view that receives the template. It stays null unless
        /// GenerateNewReportFromTemplate set it, and then added views get an empty associated id
        /// and no settings are copied.
        /// </summary>
        private ReportViewSettings AddedReportView { get; set; }

        #endregion

        #region Overrides

        protected override bool RemoveAllDataTableViews
        {
            get { return true; }
        }

        /// <summary>
        /// Routed to ReportTemplateDirectory so the report template folder is remembered apart from
        /// the analysis template folder.
        /// </summary>
        protected override string LastLoadDirectory 
        { 
            get { return ReportTemplateDirectory.LastDirectory; }
            set { ReportTemplateDirectory.LastDirectory = value; }
        }
        #endregion

        #region Construction

        public ReportTemplateLoadHelper(MRUListNameOnly mruList)
            :base(mruList)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// True only when exactly one document is given, it is a ResultsDoc, and that document
        /// passes CanLoadReportTemplateForDocument; an empty list or two or more documents give
        /// false.
        /// </summary>
        public static bool CanLoadReportTemplate(List<IAppDoc> documents)
        {
            bool result = false;
            if(documents.Count == 1)
            {
                ResultsDoc document = documents[0] as ResultsDoc; 
                if(document != null)
                {
                    if(CanLoadReportTemplateForDocument(document))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Documents that are not IResultsDoc are ignored, and if none remain the result is false.
        /// A lone results document passes unless it is running, an experiment document or a report
        /// document. With two or more, each must also not be an overlay document, so a single
        /// overlay passes but an overlay among several fails the whole selection.
        /// </summary>
        public static bool CanAddReport(List<IAppDoc> documents)
        {
            bool result = false;
            var resultsDocuments = documents.OfType<IResultsDoc>().ToList();
            if(resultsDocuments.Count > 0)
            {
                if(resultsDocuments.Count == 1)
                {
                    IResultsDoc document = resultsDocuments[0];
                    result = !document.IsRunning && !document.IsExperimentDoc && !document.IsReportDoc;
                }
                else
                {
                    result = true;
                    foreach (var resultDocument in resultsDocuments)
                    {
                        bool docMatched = !resultDocument.IsRunning && !resultDocument.IsExperimentDoc && !resultDocument.IsOverlayDoc && !resultDocument.IsReportDoc;

                        if (!docMatched)
                        {
                            result = false;
                        }
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Needs a non-null active view of type ReportDisplay, and the document must be neither
        /// running nor an experiment document; a null active view gives false.
        /// </summary>
        public static bool CanLoadReportTemplateForDocument(IResultsDoc document)
        {
            IAppViewSettings activeView = document.ActiveView;
            if (activeView != null && activeView.Type == (int)AppViewType.ReportDisplay)
            {
                return !document.IsRunning && !document.IsExperimentDoc;
            }
            return false;
        }

        /// <summary>
        /// The text content is assigned directly. The data settings are copied by serializing the
        /// source into memory with the legacy writer and reading the bytes back into the target, so
        /// the target gets separately read settings instead of the source's objects. Model id lists
        /// and the remove-blocks flag are then assigned by reference, and change events follow.
        /// </summary>
        public static void CopySettings(ReportViewSettings reportViewSource, ReportViewSettings reportViewTarget)
        {
            ReportPresentationSettings presentationSettingsSource = reportViewSource.PresentationSettings as ReportPresentationSettings;
            ReportPresentationSettings presentationSettingsTarget = reportViewTarget.PresentationSettings as ReportPresentationSettings;
            if(presentationSettingsSource != null && presentationSettingsTarget != null)
            {
                presentationSettingsTarget.SerializedTextControlContent = presentationSettingsSource.SerializedTextControlContent;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                // The BinaryWriter is created with leaveOpen set, so disposing it leaves the
                // memory stream open for the rewind and read below.
                using(BinaryWriter writer = new BinaryWriter(stream, new System.Text.UTF8Encoding(), true))
                {
                    using(LegacyTriFileFormatWriter legacyWriter = new LegacyTriFileFormatWriter(writer, true))
                    {
                        (reportViewSource.DataSettings as IWritable).Write(legacyWriter, null, null, null);
                    }
                }
                // Without rewinding, the reader would start at the end of the written data and
                // find nothing to read.
                stream.Seek(0, SeekOrigin.Begin);
                using (BinaryReader reader = new BinaryReader(stream))
                {
                    (reportViewTarget.DataSettings as ILegacyFormatReadable).Read(reader, null, null);
                }
            }
            (reportViewTarget.DataSettings as ReportDataSettings).OriginalModelIds = (reportViewSource.DataSettings as ReportDataSettings).OriginalModelIds;
            (reportViewTarget.DataSettings as ReportDataSettings).NewModelIds = (reportViewSource.DataSettings as ReportDataSettings).NewModelIds;
            (reportViewTarget.DataSettings as ReportDataSettings).Blocks_DoRemoveFromReport = (reportViewSource.DataSettings as ReportDataSettings).Blocks_DoRemoveFromReport;

            // Raise the change only after all data settings are in place, so listeners see the
            // finished copy; the text changed too, and an open report tab reloads its content on
            // a Presentation change.
            reportViewTarget.Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Data, reportViewTarget));
            reportViewTarget.Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Presentation, reportViewTarget));
        }

        #endregion

        #region Overrides

        protected override bool CanLoadTemplate(IResultsDoc document)
        {
            return CanLoadReportTemplateForDocument(document);
        }

        protected override bool CanLoadTemplate(List<IAppDoc> documents)
        {
            return CanLoadReportTemplate(documents);
        }

        /// <summary>
        /// Each template view takes one of three paths: experiment or static data views are matched
        /// to the document's first view of that type, the ReportDisplay view becomes the copy
        /// source, and every other view is added to the document. Matched and added ids go into
        /// loadedViews in template order, which ReplaceViewIdsInBlocks uses to remap blocks by
        /// position within each view type; added views are also collected for title refresh and
        /// analysis application.
        /// </summary>
        protected override void LoadOrReplaceViews(IResultsDoc document, IEnumerable<IAppViewSettings> views, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            ReportViewSettings reportViewSource = null;
            List<ViewAndType> loadedViews = new List<ViewAndType>();
            List<IAppViewSettings> viewsToReconcile = new List<IAppViewSettings>();
            foreach(IAppViewSettings settingsView in views)
            {
                Guid viewId = Guid.Empty;
                AppViewType viewType = (AppViewType)settingsView.Type; 
                if(IsExperimentView(viewType))
                {
                    viewId = FindViewId(document, settingsView);
                }
                else if(viewType == AppViewType.ReportDisplay)
                {
                    reportViewSource = settingsView as ReportViewSettings;
                }
                else
                {
                    // Added views are linked to the receiving report through its id, or to
                    // Guid.Empty when no report view was set.
                    viewId = AddView(document, settingsView, AddedReportView == null ? Guid.Empty : AddedReportView.Id);
                    viewsToReconcile.Add(settingsView); //need to reconcile.
                }

                // A matched type the document lacks, and the report view itself, give Guid.Empty
                // and are not recorded, so blocks pointing at such views keep their old ids.
                if(viewId != Guid.Empty)
                {
                    loadedViews.Add(new ViewAndType()
                    {
                        ViewId = viewId,
                        ViewType = (AppViewType)settingsView.Type
                    });
                }

                // Once the graph view is added back in to the view model, we need to limit the permissions
                // on the doc.
                if (viewType == AppViewType.Graph && ((IAppView)settingsView.PhysicalView) is GraphTab)
                {
                    ((GraphTab)settingsView.PhysicalView).Enabled = EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.GenerateReportsSettingGuid);
                }
            }
            // The added report is numbered and titled first, then the added views are refreshed
            // and their graph titles set, and only then are block references fixed and the
            // settings copied.
            UpdateReportViewTitle(document);
            UpdateViewTitles(document, viewsToReconcile); //need to do for graph title updating.
            FixReportReferences(reportViewSource, AddedReportView, loadedViews, document, originalModelIds, newModelIds);
            ResultsDoc resultsDoc = document as ResultsDoc;
            if (resultsDoc != null)
            {
                // Report analyses are applied to the added views only when the document is a
                // concrete ResultsDoc; other IResultsDoc implementations skip this step.
                resultsDoc.ApplyReportAnalyses(viewsToReconcile);
            }
        }

        /// <summary>
        /// No-op override: loading a report template does no extra completion step here.
        /// </summary>
        protected override void CompleteLoadViews(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
        {
        }
        
        /// <summary>
        /// After the base replaces zone ids for the view itself, a report's table blocks also hold
        /// spreadsheet settings with zone ids of their own, so each table block is passed through
        /// the same spreadsheet fix.
        /// </summary>
        protected override void ReplaceZoneIdsInViewSettings(ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, List<int> viewsToRemove, int settingsIndex, IAppViewSettings settings)
        {
            base.ReplaceZoneIdsInViewSettings(wrapper, documentZones, addedZones, viewsToRemove, settingsIndex, settings);
            if(settings.HasDataSettings)
            {
                ReportDataSettings reportDataSettings = settings.DataSettings as ReportDataSettings;
                if(reportDataSettings != null)
                {
                    foreach(var block in reportDataSettings.Blocks)
                    {
                        ITableBlockDefinition<ElementType> tableBlock = block as ITableBlockDefinition<ElementType>;
                        if(tableBlock != null)
                        {
                            ReplaceZoneIdsInTableBlock(tableBlock, wrapper, documentZones, addedZones, viewsToRemove);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only table blocks whose view settings are spreadsheet settings with spreadsheet data
        /// settings are changed; any other block settings are left as loaded.
        /// </summary>
        private static void ReplaceZoneIdsInTableBlock(ITableBlockDefinition<ElementType> tableBlock, ResultsDocViewsWrapper wrapper, List<Guid> documentZones, List<ZoneIdPair> addedZones, List<int> viewsToRemove)
        {
            SpreadsheetViewSettings spreadsheetView = tableBlock.ViewSettings as SpreadsheetViewSettings;
            if(spreadsheetView != null)
            {
                SpreadsheetDataSettings spreadsheetData = spreadsheetView.DataSettings as SpreadsheetDataSettings;
                if(spreadsheetData != null)
                {
                    FixSpreadsheetSettings(wrapper, spreadsheetData, documentZones, addedZones, viewsToRemove, -1, null); //fixed view indexes -1 that's given in the sequential zone replacement
                }
            }
        }

        /// <summary>
        /// No-op override: the active view is not changed here; AddNewTab has already made a newly
        /// added report tab active.
        /// </summary>
        protected override void ActivateView(IResultsDoc document, int activeViewIndex, List<IAppViewSettings> views)
        {
        }

        /// <summary>
        /// No-op override: analysis settings in the template are left as loaded.
        /// </summary>
        protected override void FixAnalysisSettings(IAppViewSettings settings)
        {
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// These three types are treated as experiment views, which are matched to the document's
        /// existing views instead of being added from the template.
        /// </summary>
        protected bool IsExperimentView(AppViewType viewType)
        {
            return viewType == AppViewType.Experiment ||
                   viewType == AppViewType.StaticDslData ||
                   viewType == AppViewType.StaticXrdData;
        }

        /// <summary>
        /// The template view's own id is discarded; the result is the id of the document's first
        /// view of the same type, or Guid.Empty when the document has none.
        /// </summary>
        private Guid FindViewId(IResultsDoc document, IAppViewSettings viewSettings)
        {
            Guid viewId = Guid.Empty;
            IAppViewSettings view = FindViewOfType(document, (AppViewType)viewSettings.Type);
            if (view != null)
            {
                viewId = view.Id;
            }

            return viewId;
        }

        /// <summary>
        /// The template view keeps its own id. When its settings support state, it is marked
        /// temporary and associated with the given report view; otherwise it is added unmarked.
        /// </summary>
        private Guid AddView(IResultsDoc document, IAppViewSettings viewSettings, Guid reportViewId)
        {
            Guid viewId = viewSettings.Id;
            IAppViewSettingsState appViewSettingsState = viewSettings as IAppViewSettingsState;
            if(appViewSettingsState != null)
            {
                appViewSettingsState.IsTemporary = true;
                appViewSettingsState.AssociatedViewId = reportViewId;
            }
            document.AddView(viewSettings);
            return viewId;
        }

        private IAppViewSettings FindViewOfType(IResultsDoc document, AppViewType viewType)
        {
            // With several views of one type, the first in the document's view order wins.
            return document.Views.FirstOrDefault(view => view.Type == (int)viewType);
        }

        /// <summary>
        /// Gives the template report the model id lists. For overlay and report documents the
        /// blocks are flagged for removal instead of remapped; for other documents the block view
        /// and model ids are remapped. The finished settings are then copied into the receiving
        /// report.
        /// </summary>
        private void FixReportReferences(ReportViewSettings reportViewSource, ReportViewSettings reportViewTarget, List<ViewAndType> loadedViews, IResultsDoc document, List<Guid> originalModelIds, List<Guid> newModelIds)
        {
            ReportDataSettings reportDataSource = (reportViewSource.DataSettings as ReportDataSettings);
            if (reportDataSource != null)
            {
                reportDataSource.OriginalModelIds = originalModelIds;
                reportDataSource.NewModelIds = newModelIds;
                if (document.IsOverlayDoc || document.IsReportDoc)
                {
                    // When we are dealing with an overlay that we want to
                    // create a report from, we need to remove the blocks from the
                    // template file to prevent the views from being selected by default
                    // when we do not want them.  We also want the view ordering to be handled
                    // like it was before.  Therefore, we will not fix the report references.
                    // Pay careful attention to the following side-effects of this feature.
                    //
                    //  - Overlay Block selection in the Add Block dialog is only persisted after
                    //      resave of the template.  This is standard behavior of the blocks.
                    reportDataSource.Blocks_DoRemoveFromReport = true;
                }
                else
                {
                    ReplaceViewIdsInBlocks(loadedViews, originalModelIds, newModelIds, reportDataSource);
                }
            }
            // The copy is made only while DoLoadReportView is false and both the template report
            // and the receiving report exist; otherwise the receiving report keeps its settings.
            if (!DoLoadReportView && reportViewSource != null && reportViewTarget != null)
            {
                CopySettings(reportViewSource, reportViewTarget);
            }
        }

        /// <summary>
        /// A block's old view id becomes a type plus position in the template's report view list,
        /// and the new id is the loaded view at that same position among loaded views of that type.
        /// Example: template list Graph A, Spreadsheet B, Graph C; a block on C gives Graph
        /// position 1, so it takes the second Graph in loadedViews. Blocks with no view id, or no
        /// match, keep their id.
        /// </summary>
        private void ReplaceViewIdsInBlocks(List<ViewAndType> loadedViews, List<Guid> originalModelIds, List<Guid> newModelIds, ReportDataSettings reportDataSource)
        {
            foreach (var block in reportDataSource.Blocks)
            {   
                //replace view guids with appropriate new...
                if (block.ViewId != Guid.Empty)
                {
                    AppViewType viewType;
                    int viewInfoIndex = FindViewInSource(block.ViewId, reportDataSource, out viewType);
                    if(viewInfoIndex >= 0)
                    {
                        Guid newId = FindViewAtIndexOfType(viewInfoIndex, viewType, loadedViews);
                        if (newId != Guid.Empty)
                        {
                            block.ViewId = newId;
                        }
                    }
                }
                //replace model ids with new ones...
                if (block.ElementType == ElementType.Analysis)
                {
                    // Analysis block ids are swapped by position, so originalModelIds and
                    // newModelIds must be parallel lists; an id not found in originalModelIds is
                    // left as it is.
                    int index = originalModelIds.IndexOf(block.AdditionalId);
                    if (index < 0)
                    {
                        continue;
                    }
                    block.AdditionalId = newModelIds[index];
                }
            }
        }

        /// <summary>
        /// Empties the block list when the settings are report data settings; other data settings
        /// are left alone.
        /// </summary>
        private void RemoveReportBlocks(ReportViewSettings reportViewSource)
        {
            ReportDataSettings reportDataSource = reportViewSource.DataSettings as ReportDataSettings;
            if(reportDataSource != null)
            {
                reportDataSource.Blocks.Clear();
            }
        }

        /// <summary>
        /// Positions are zero-based and counted only over views of the given type; if fewer such
        /// views were loaded, Guid.Empty is returned.
        /// </summary>
        private Guid FindViewAtIndexOfType(int indexOfType, AppViewType viewType, List<ViewAndType> loadedViews)
        {
            Guid viewIdFound = Guid.Empty;
            int count = 0;
            foreach (ViewAndType viewAndType in loadedViews)
            {
                if (viewAndType.ViewType == viewType)
                {
                    if (count == indexOfType) //we have found the view at that index...
                    {
                        viewIdFound = viewAndType.ViewId;
                        break;
                    }
                    ++count;
                }
            }
            return viewIdFound;
        }

        /// <summary>
        /// Walks the template's report view list, counting views per type up to the match, and
        /// returns the zero-based position of the matched view among views of its type. Example:
        /// Graph, Table, Graph with the match on the third gives 1 and Graph. With no match the
        /// result is -1 and viewType stays (AppViewType)0.
        /// </summary>
        private int FindViewInSource(Guid viewId, ReportDataSettings reportDataSource, out AppViewType viewType)
        {
            int viewIndex = -1;
            Dictionary<AppViewType, int> typeCounter = new Dictionary<AppViewType, int>();
            viewType = (AppViewType)0;
            foreach (ViewAndType viewAndType in reportDataSource.ReportViewsOnly)
            {
                if(typeCounter.ContainsKey(viewAndType.ViewType))
                {
                    ++typeCounter[viewAndType.ViewType];
                }
                else
                {
                    typeCounter[viewAndType.ViewType] = 1;
                }
                if (viewAndType.ViewId == viewId)
                {
                    viewIndex = typeCounter[viewAndType.ViewType]-1;
                    viewType = viewAndType.ViewType;
                    break;
                }
            }
            return viewIndex;
        }
        #endregion

        #region New Report Creation

        /// <summary>
        /// Nothing happens for a null, experiment or running document. Otherwise the document
        /// window is shown, and the receiving report is either the given view or a newly added
        /// report tab.
        /// </summary>
        public void GenerateNewReportFromTemplate(IResultsDoc document, string fileName, ReportViewSettings reportView = null)
        {
            if (document != null && !document.IsExperimentDoc && !document.IsRunning)
            {
                EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(document);

                if (reportView == null)
                {
                    AddNewTab(AppViewType.ReportDisplay, document);
                    // The last view in the document is taken as the tab just added; the as-cast
                    // leaves AddedReportView null if that view is not ReportViewSettings.
                    int index = document.Views.Count - 1;
                    this.AddedReportView = document.Views[index] as ReportViewSettings;
                }
                else
                {
                    this.AddedReportView = reportView;
                }
                // AddedReportView is set before this call because the view-loading overrides read
                // it.
                LoadDocumentTemplate(document, fileName);
            }
        }

        /// <summary>
        /// The document must implement IAppViewFactory, or the cast throws; the new view is added
        /// and then made active.
        /// </summary>
        private void AddNewTab(AppViewType appViewType, IResultsDoc document)
        {
            var viewSettings = ((IAppViewFactory)document).CreateViewSettings(appViewType);
            document.AddView(viewSettings);
            document.ActiveView = viewSettings;
        }
        /// <summary>
        /// Views with no physical view are skipped; the others are refreshed from their settings
        /// before their graph title is set.
        /// </summary>
        private void UpdateViewTitles(IResultsDoc document, List<IAppViewSettings> viewsToReconcile)
        {
            foreach (IAppViewSettings viewSource in viewsToReconcile)
            {

                if (viewSource.PhysicalView != null)
                {
                    viewSource.PhysicalView.RefreshFromSettings();
                    UpdateGraphTitle(viewSource.PhysicalView, document);
                }
            }
        }

        /// <summary>
        /// The report number comes from ReportMenuHelper and the tab title is made from it; nothing
        /// changes when there is no receiving report or it has no physical view yet.
        /// </summary>
        private void UpdateReportViewTitle(IResultsDoc document)
        {
            if (AddedReportView != null && AddedReportView.PhysicalView != null)
            {
                int newReportNumber = ReportMenuHelper.GetNextReportNumber(document, AddedReportView);
                AddedReportView.ReportNumber = newReportNumber;
                AddedReportView.PhysicalView.Title = ReportTab.MakeReportTitle(newReportNumber);
            }
        }

        /// <summary>
        /// Only graph tabs with a graph are touched, and a title that is a rich text package is
        /// kept, while a plain title is replaced by the document's display file name.
        /// </summary>
        private void UpdateGraphTitle(IAppView physicalView, IResultsDoc document)
        {
            GraphTab graphView = physicalView as GraphTab;
            if (graphView != null && graphView.Graph != null)
            {
                if (!RichTextHandler.IsRichTextPackage(((IGraphTextObject)graphView.Graph.Title).Text))
                {
                    ((IGraphTextObject)graphView.Graph.Title).Text = document.DisplayFileName();
                }
            }
        }

        #endregion
    }
}
