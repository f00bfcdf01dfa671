/*
 * Partial class of the results manager that keeps the navigation bar, the document tabs, the two
 * result trees and the menu commands consistent with each other. A navigation pane change re-shows
 * only the document windows that belong to that pane. Tree selection events rebuild the
 * selected-item lists for data and for experiments. Those lists drive the Can... checks, which
 * TweakMenuItem reads to set each command's enabled and visible state; HandleCmd then runs the
 * command. Shared flags (_ignoreDocChange, _dontRegisterLastSelectedDoc) suppress document-change
 * handling while tabs are switched in code, and a list of at most five document ids records recent
 * activity.
 */
using ActiproSoftware.UIStudio.NavigationBar;
using Aga.Controls.Tree;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.UI;
using CalroVex.Common.JsonExport;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.RenmeDor;
using CalroVex.Rheology;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using Trios.BatchProcessing;
using Trios.Dialogs;
using Trios.LimsExport;
using Trios.Properties;

namespace Trios.DocumentManagers
{
    public partial class ResultsManager : DockCntrlBase, IDocumentManager, ICmdConsumerExtended, ICmdConsumer, RequestCenter.IRequestHandler
    {

        /// <summary>
        /// Runs when the user picks a navigation pane, and only once Initialized is set. It first
        /// makes every document tab active. It then sets each tab active only if its document
        /// belongs to the chosen pane. Next it brings forward the pane's last selected document, or
        /// else its first matching one. If the Experiments pane ends up with no windows, it may
        /// clone the last experiment.
        /// </summary>
        private void OnNavbarSelectionChange(object sender, EventArgs e)
        {
            if (Initialized)
            {


                // The early return comes before the bar is disabled, so it needs no matching
                // re-enable.
                if (EuphylliaAppWrap.Instance.DockManager == null)
                    return;
                // The bar stays disabled while tabs are rearranged, so another pane choice cannot
                // start part-way through. The finally block re-enables it even if an exception is
                // thrown.
                navigationBar.Enabled = false;
                try
                {
                    bool none = true;
                    NavigationPane pane;
                    IAppDoc doc;
                    IAppDoc firstVisibleDoc = null;
                    bool needToShowLastSelected = false;
                    // First pass: every inactive tab page is made active. The second pass below
                    // therefore starts from a known state and only needs to switch off the tabs
                    // that don't belong to the pane.
                    foreach (AppDocWindow window in EuphylliaAppWrap.Instance.DockManager.DocumentWindows)
                    {
                        if (window.Parent != null && !((window.Parent as ActiproSoftware.UIStudio.TabStrip.TabStripPage).Active))
                        {
                            // The current flag is saved, and both flags are raised, so activating
                            // a tab in code is not treated as a user document change or recorded
                            // as a last selection. The saved value is put back afterwards, so an
                            // outer caller's suppression survives.
                            bool ignoreDocChange = _ignoreDocChange;
                            _ignoreDocChange = true;
                            _dontRegisterLastSelectedDoc = true;
                            (window.Parent as ActiproSoftware.UIStudio.TabStrip.TabStripPage).Active = true;
                            _dontRegisterLastSelectedDoc = false;
                            _ignoreDocChange = ignoreDocChange;
                        }
                    }
                    // Layout is suspended and all tool strips hidden here. Only the chosen pane's
                    // strip is shown again before layout resumes at the end, so intermediate
                    // states are not laid out.
                    SuspendNavigationToolStripLayout();
                    HideAllNavigationToolStrips();
                    pane = navigationBar.SelectedPane;
                    // The document last selected while this pane was shown. It is brought back
                    // only if it still belongs to the pane; otherwise firstVisibleDoc is used.
                    doc = GetLastSelectedDocument(pane.Key);
                    firstVisibleDoc = null;
                    needToShowLastSelected = false;
                    // An empty pane that the instrument draws itself gets its pane content and
                    // tool strip added on demand, before any windows are matched to it.
                    if (IsNavigationPaneEmpty(pane) && InstrumentNavigation != null && InstrumentNavigation.IsPaneOwnerDrawn(pane.Key))
                    {
                        AddOwnerDrawnNavigationPaneAndToolStrip(pane);
                    }

                    // The currently selected document window is not toggled inside the loop. It is
                    // remembered here and handled after the loop, once the other tabs are settled.
                    AppDocWindow modelDoc = null;
                    foreach (AppDocWindow window2 in EuphylliaAppWrap.Instance.DockManager.DocumentWindows)
                    {
                        bool tabActive = false;
                        IAppDoc docOfWindow = window2.Doc;
                        if (docOfWindow is ResultsDoc)
                        {
                            // Experiment result documents belong to the "Experiments" pane; all
                            // other result documents belong to the pane whose key equals this
                            // manager's Key. For example, a non-experiment result with pane
                            // "Experiments" gives false, so its tab is deactivated.
                            tabActive = ((docOfWindow as ResultsDoc).IsExperimentDoc && pane.Key == "Experiments") || (!(docOfWindow as ResultsDoc).IsExperimentDoc && pane.Key == Key);
                        }
                        else if (docOfWindow is ScriptDocBase)
                        {
                            // Script documents belong to the "Script" pane, whatever their type.
                            tabActive = pane.Key == "Script";
                        }
                        else if (docOfWindow != null)
                        {
                            // Any other document type matches when the pane's Tag text equals the
                            // document's Type text. A window with no document stays false and is
                            // deactivated.
                            tabActive = (pane.Tag).ToString() == ((docOfWindow).Type).ToString();
                        }
                        if (window2.Parent is ActiproSoftware.UIStudio.TabStrip.TabStripPage)
                        {
                            // Tab state is only written when it differs from the wanted state,
                            // avoiding needless activation events.
                            if (((window2.Parent as ActiproSoftware.UIStudio.TabStrip.TabStripPage).Active != tabActive))
                            {
                                // The selected document's tab is left for the deferred step after
                                // the loop; every other mismatched tab is switched right away.
                                if (EuphylliaAppWrap.Instance.DockManager.SelectedDocument == window2)
                                    modelDoc = window2;
                                else
                                    (window2.Parent as ActiproSoftware.UIStudio.TabStrip.TabStripPage).Active = tabActive;
                            }
                        }
                        // none stays true only while no window so far belongs to the pane; the
                        // first match clears it for good.
                        if (tabActive && none)
                            none = false;
                        if (tabActive)
                        {
                            // Only the first matching window in DocumentWindows order is kept, as
                            // the fallback to display.
                            if (firstVisibleDoc == null)
                            {
                                firstVisibleDoc = window2.Doc;
                            }
                            // A match here means the pane's last selected document is still open
                            // in this pane, so it is preferred over the fallback.
                            if (window2.Doc == doc)
                            {
                                needToShowLastSelected = true;
                            }
                        }
                    }
                    // The deferred selected window's tab is deactivated with _ignoreDocChange
                    // raised, so the change does not run the active-document handler. The flag is
                    // then reset to false rather than to a saved value.
                    if (modelDoc != null)
                    {
                        if (modelDoc.Parent is ActiproSoftware.UIStudio.TabStrip.TabStripPage)
                        {
                            _ignoreDocChange = true;
                            (modelDoc.Parent as ActiproSoftware.UIStudio.TabStrip.TabStripPage).Active = false;
                            _ignoreDocChange = false;
                        }
                    }
                    // Nothing is displayed when no window belongs to the pane. Otherwise the last
                    // selected document wins if it was found among the pane's windows, else the
                    // first matching one.
                    if (!none)
                    {
                        EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(needToShowLastSelected ? doc : firstVisibleDoc);
                    }
                    // An empty "Experiments" pane gets a new experiment cloned from the last one.
                    // Every condition must hold: initialized; not removing not-run experiments;
                    // not shutting down; navigation changes not suppressed; the pane not owner
                    // drawn; and the instrument reporting its initialization complete.
                    if ((pane.Key == "Experiments") && none && Initialized && !InRemoveNotRunExperiments && !EuphylliaAppWrap.Instance.IsShuttingDown && !_ignoreNavBarChange && InstrumentNavigation != null && !InstrumentNavigation.IsPaneOwnerDrawn("Experiments") && EuphylliaAppWrap.Instance.Instrument is IInstrumentInitialization && (EuphylliaAppWrap.Instance.Instrument as IInstrumentInitialization).InitializationComplete)
                    {
                        EuphylliaAppWrap.Instance.CloneLastExperiment(false);
                    }
                    // The strip for the chosen pane is shown before layout resumes, matching the
                    // suspend and hide done earlier.
                    ShowNavigationToolStrip(pane.Key);
                    ResumeNavigationToolStripLayout();
                }
                finally
                {
                    navigationBar.Enabled = true;
                }
            }
        }

        /// <summary>
        /// A double-click on a tree node runs the same action as the FileView command.
        /// </summary>
        void tree_DoubleClick(object sender, EventArgs e)
        {
            FileView();
        }

        /// <summary>
        /// Keeps a most-recent-first list of document ids, capped at five entries. For example,
        /// updating [A,B,C,D,E] with C gives [C,A,B,D,E]. Updating it with F inserts to give
        /// [F,A,B,C,D,E], and the trim drops E.
        /// </summary>
        public void UpdateLastSeenList(Guid documentId)
        {
            // Removing an existing entry first keeps each id in the list at most once, so a repeat
            // only moves it to the front.
            if (_docIdListOfActive.Contains(documentId))
                _docIdListOfActive.Remove(documentId);
            _docIdListOfActive.Insert(0, documentId);
            // A loop rather than a single removal, so the cap still holds whatever length the list
            // had before.
            while (_docIdListOfActive.Count > 5)
                _docIdListOfActive.RemoveAt(_docIdListOfActive.Count - 1);
        }

        /// <summary>
        /// Drops one id and leaves the order of the rest unchanged; an id that is not present is
        /// ignored.
        /// </summary>
        private void RemoveFromLastSeenList(Guid documentId)
        {
            if (_docIdListOfActive.Contains(documentId))
                _docIdListOfActive.Remove(documentId);
        }

        /// <summary>
        /// Reacts to the application's active document. A result document is moved to the front of
        /// the recent list and set as active in whichever tree model holds it: the data model if it
        /// contains it, otherwise the experiments model. Any non-null document is then selected in
        /// the tree. A null document clears the data model's active document and triggers a full
        /// Refresh.
        /// </summary>
        private void theApp_ActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            bool refreshNeeded = true;
            if (e.Document != null)
            {
                ResultsDoc doc = e.Document as ResultsDoc;
                if (doc != null)
                {
                    UpdateLastSeenList(doc.Id);
                    if (_modelData.Contains(doc))
                    {
                        _modelData.ActiveDocument = doc;
                    }
                    else
                    {
                        _modelExperiments.ActiveDocument = doc;
                    }
                }


                // Select is called for every non-null document, not only result documents. In that
                // case refreshNeeded is cleared and Refresh does not run.
                Select(e.Document);
                refreshNeeded = false;
            }
            else
            {
                _modelData.ActiveDocument = null;
            }

            if (refreshNeeded)
            {
                Refresh();
            }
            if (e.Document != null)
            {
                // Stores the document as last selected for its Context. OnNavbarSelectionChange
                // reads this back through GetLastSelectedDocument with a pane key.
                SetLastSelectedDocument(e.Document.Context, e.Document);
            }
        }

        private void theApp_PropertiesChanged(object sender, EventArgs e)
        {
            SetTreeProperties();
        }

        /// <summary>
        /// Copies the settings font to the trees and turns on node tooltips. The chained assignment
        /// sets treeData's font only when treeExperiments exists, while the tooltip setting on
        /// treeData always applies.
        /// </summary>
        private void SetTreeProperties()
        {
            if (treeExperiments != null)
                treeExperiments.Font = treeData.Font = _settings.Font;
            treeData.ShowNodeToolTips = true;
            if (treeExperiments != null)
            {
                treeExperiments.ShowNodeToolTips = true;
            }
        }

        /// <summary>
        /// Any item drag starts a copy drag of the data tree's selected nodes, whichever tree
        /// raised the event.
        /// </summary>
        void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            treeData.DoDragDropSelectedNodes(System.Windows.Forms.DragDropEffects.Copy);
        }



        /// <summary>
        /// Rebuilds _selectedItemsData from the data tree's current selection. The current context
        /// switches to this manager's Key unless the change came from an internal file open or
        /// close. Those two flags are cleared on every call, so each suppresses only one selection
        /// change.
        /// </summary>
        void treeExisting_SelectionChanged(object sender, EventArgs e)
        {
            _selectedItemsData.Clear();

            if (CurrentContext != Key)
            {
                if (!InternalFileClose && !InternalFileOpen)
                    CurrentContext = Key;
            }
            InternalFileOpen = false;
            InternalFileClose = false;
            ReadOnlyCollection<TreeNodeAdv> coll = treeData.SelectedNodes;
            bool first = true;
            foreach (TreeNodeAdv node in coll)
            {
                IResultsZone zone;
                // Maps the tree path of a node to its document. zone comes back non-null when the
                // node is a zone under a document rather than the document itself.
                var doc = _modelData.GetDocument(treeData.GetPath(node), out zone);
                // _zonesSelected is taken from the first selected node only, so a mixed selection
                // is judged by whichever node comes first. EditSelectAll reads this flag.
                if (first)
                {
                    first = false;
                    _zonesSelected = zone != null;
                }
                _selectedItemsData.Add(new SelectedItem((doc as ResultsDoc),zone));
                // Each selected document is pushed to the front of the recent list in turn. With
                // more than five nodes selected, only the last five visited remain, and the last
                // one comes first.
                UpdateLastSeenList(doc.Id);
                ResultsDoc rdoc = doc as ResultsDoc;
                if (rdoc != null)
                {
                    if (rdoc.Results != null)
                    {
                        // Selecting a document marks its results as no longer unloaded; documents
                        // without Results are skipped.
                        rdoc.Results.DataUnloaded = false;
                    }
                }
            }
            // The expanded list is rebuilt from the raw selection every time, so both lists always
            // describe the same tree selection.
            ExpandSelectionToIncludeZones(_expandedSelectedItemsData, _selectedItemsData);
        }

        /// <summary>
        /// Experiments counterpart of the data-tree handler. It always switches the context to
        /// "Experiments", with no internal open/close check. It does not touch the recent list or
        /// the DataUnloaded flag.
        /// </summary>
        private void treeNew_SelectionChanged(object sender, System.EventArgs e)
        {
            _selectedItemsExperiments.Clear();
            if (CurrentContext != "Experiments")
                CurrentContext = "Experiments";

            ReadOnlyCollection<TreeNodeAdv> coll = treeExperiments.SelectedNodes;
            bool first = true;
            foreach (TreeNodeAdv node in coll)
            {
                IResultsZone zone;
                var doc = _modelExperiments.GetDocument(treeExperiments.GetPath(node), out zone);
                if (first)
                {
                    first = false;
                    // Shares _zonesSelected with the data tree, so the flag reflects whichever
                    // tree changed selection last.
                    _zonesSelected = zone != null;
                }
                _selectedItemsExperiments.Add(new SelectedItem(doc as ResultsDoc,zone));
            }
            ExpandSelectionToIncludeZones(_expandedSelectedItemsExperiments, _selectedItemsExperiments);
        }

        /// <summary>
        /// Picks the label of one context menu entry before it opens. Owner-drawn instruments get
        /// the running-queue text. When IsMercury is set, the label is chosen by the instrument's
        /// online state and overrides the earlier choice.
        /// </summary>
        void OnContextMenuOpening(object sender, CancelEventArgs e)
        {
            if (EuphylliaAppWrap.Instance.Instrument is IOwnerDrawInstrument)
                toolStripMenuItem17.Text = Resources.CopyProcedureToRunningQueue;
            if (EuphylliaAppWrap.Instance.IsMercury)
            {
                toolStripMenuItem17.Text = EuphylliaAppWrap.Instance.Instrument.IsOnline ? Resources.CopyProcedureToRunningQueue : Resources.CopyProcedureToDesignQueue;
            }
        }

        // ReSharper disable once InconsistentNaming
        private bool CanCleanData
        {
            // True only for a non-empty selection in which every document exists and is not
            // running. Each must also be neither an overlay nor a report document and have a
            // clean-data source file on disk. The first failing item returns false.
            get
            {
                if (_selectedItemsData.Count == 0)
                    return false;
                foreach (SelectedItem item in _selectedItemsData)
                {
                    ResultsDoc doc = item.Document;
                    if (doc == null || doc.RunningState == RunningState.Running || item.Document.IsOverlayDoc || item.Document.IsReportDoc || !HasCleanDataFileSourceOnDisk(doc))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Needs the analyze-data permission and a non-empty data selection. Each selected document
        /// must then be neither running nor an overlay or report document.
        /// </summary>
        private bool CanReduceData
        {
            get
            {
                bool val = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) && _selectedItemsData.Count > 0;
                if (val)
                {
                    foreach (var item in _selectedItemsData)
                    {
                        var doc = (item.Document as IResultsDoc);
                        // && binds tighter than ||, so this reads as (doc exists and is running)
                        // or overlay or report. The loop does not stop at the first failure, but
                        // val cannot become true again.
                        if (doc != null && doc.RunningState == RunningState.Running || item.Document.IsOverlayDoc || item.Document.IsReportDoc)
                        {
                            val = false;
                        }
                    }
                }
                return val;
            }
        }

        #region Menu Commands
        /// <summary>
        /// Called to refresh a menu item's state. Returns true when this manager owns the command,
        /// and then writes the computed Enabled back and Checked unchanged. Cases that also set
        /// Visible hide the item instead of only greying it. Unlisted commands fall through to the
        /// default branch and the helper objects.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper menuItem)
        {
            bool handled = false;
            // Starting from the item's current values means an unhandled item is left exactly as
            // it was.
            bool enabled = menuItem.Enabled;
            bool val = menuItem.Checked;
            switch (menuItem.MenuCmd)
            {
                case "EditSelectAll":
                    enabled = CanEditSelectAll();
                    handled = true;
                    break;
                case "FileView":
                    enabled = CanFileView();
                    handled = true;
                    break;
                case "FileClose":
                    enabled = CanFileClose();
                    handled = true;
                    break;
                case "FileCloseJelly":
                    enabled = CanFileCloseJelly();
                    handled = true;
                    break;
                case "FileCloseAll":
                    enabled = CanFileCloseAll();
                    handled = true;
                    break;
                case "FileOpenLocation":
                    enabled = CanFileOpenLocation();
                    handled = true;
                    break;
                case "FileSave":
                    enabled = CanFileSave();
                    handled = true;
                    break;
                case "FileSaveJelly":
                    enabled = CanFileSaveJelly();
                    handled = true;
                    break;
                case "FileSaveAs":
                    enabled = CanFileSaveAs();
                    handled = true;
                    break;
                case "FileSaveAsJelly":
                    enabled = CanFileSaveAsJelly();
                    handled = true;
                    break;
                case "FileSaveAsJellyTrios":
                    enabled = CanFileSaveAsJellyTrios();
                    handled = true;
                    break;
                case "FileSaveAll":
                    enabled = CanFileSaveAll();
                    handled = true;
                    break;
                case FileExportKey:
                    enabled = CanFileExportFileManager(false);
                    // For the export key the item is shown only when export is possible, not
                    // merely disabled.
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileExportText":
                case "FileExportFullText":
                case "FileExportExcel":
                case "FileExportCSV":
                case "ParameterExportText":
                    // These export formats share one check; only the XML case below passes true
                    // and also hides the item when disabled.
                    enabled = CanFileExportFileManager(false);
                    handled = true;
                    break;
                case "FileExportXml":
                    enabled = CanFileExportFileManager(true);
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileExportExcelJelly":
                case "FileExportCSVJelly":
                    enabled = CanFileExportJelly(false);
                    handled = true;
                    break;
                case "FileExportTextJelly":
                case "FileExportFullTextJelly":
                case "ParameterExportTextJelly":
                    enabled = CanFileExportJelly2();
                    handled = true;
                    break;
                case "FileExportLimsJelly":
                    // LIMS export looks at the application's active document, not the tree
                    // selection. It is enabled only for a result document that
                    // ResultsDocLimsExport accepts.
                    IResultsDoc doc = EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc;
                    enabled = doc != null && ResultsDocLimsExport.CanExport(doc);
                    handled = true;
                    break;
                case "FileExportJson":
                case "FileExportJsonJelly":
                    // Both JSON commands need a non-empty data selection in which JsonWriter
                    // accepts every document.
                    enabled = CheckIfCanExportSelectedDocumentsToJson();
                    handled = true;
                    break;
                case "FileExportMSWordJelly":
                    enabled = CanFileExportJelly3();
                    handled = true;
                    break;
                case "FileExportXmlJelly":
                    enabled = CanFileExportJelly(true);
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "ExportAllImages":
                    enabled = CanExportAllImages();
                    handled = true;
                    break;
                case "FileViewExperimentDetails":
                    enabled = CanViewExperimentDetails();
                    handled = true;
                    break;
                case "FileViewSpreadsheet":
                    enabled = CanViewNextSpreadsheet();
                    handled = true;
                    break;
                case "FileViewGraph":
                    enabled = CanViewNextGraph();
                    handled = true;
                    break;
                case "FileSaveAsOther":
                    enabled = CanFileSaveAsOther();
                    handled = true;
                    break;
                case "FileSaveAsOtherJelly":
                    enabled = CanFileSaveAsOtherJelly();
                    handled = true;
                    break;
                case "FileToGraph":
                    enabled = CanToGraph();
                    handled = true;
                    break;
                case "FileToNewGraph":
                    enabled = CanToNewGraph();
                    handled = true;
                    break;
                case "FileOffGraph":
                    enabled = CanOffGraph();
                    handled = true;
                    break;
                case "FileToSpreadsheet":
                    enabled = CanToSpreadsheet();
                    handled = true;
                    break;
                case "FileToNewSpreadsheet":
                    enabled = CanToNewSpreadsheet();
                    handled = true;
                    break;
                case "FileOffSpreadsheet":
                    enabled = CanOffSpreadsheet();
                    handled = true;
                    break;
                case "FileShowOptions":
                    enabled = CanShowOptions();
                    handled = true;
                    break;
                case "FileShowScalars":
                    enabled = CanShowScalars();
                    handled = true;
                    break;
                case "FileShowResultsLog":
                    enabled = CanShowResultsLog();
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileCopyExperiment":
                    // Copying a procedure is first gated by user permission. The instrument then
                    // gets the first chance to decide if it implements ICmdConsumer. Only if it
                    // declines does this manager require CanCopyExperiment and exactly one
                    // selected document.
                    if (!EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.CopyProcedureFromDataFileSetting))
                    {
                        enabled = false;
                        handled = true;
                    }
                    else
                    {
                        if (EuphylliaAppWrap.Instance.Instrument as ICmdConsumer != null)
                        {
                            handled = (EuphylliaAppWrap.Instance.Instrument as ICmdConsumer).TweakMenuItem(menuItem);
                        }
                        if (!handled)
                        {
                            enabled = CanCopyExperiment() && GetSelectedDocuments().Count == 1;
                            handled = true;
                        }
                        else
                        {
                            // Reads back the instrument's choice so the write-back at the end
                            // keeps it rather than overwriting it.
                            enabled = menuItem.Enabled;
                        }
                    }
                    break;
                case "FileBatchAnalysis":
                    // Batch analysis is always enabled; the documents it uses are chosen when the
                    // command runs.
                    handled = true;
                    enabled = true;
                    break;
                case "FileTransformationSplitFrequencyCycles":
                    enabled = CanSplitFrequencyCycles();
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileTransformationRoot":
                    // The transformation root menu is enabled whenever at least one result is
                    // selected.
                    var items = GetSelectedResults();
                    enabled = items.Count > 0;
                    handled = true;
                    break;
                case "FileTransformationSplitTemperatureCycles":
                    // Temperature-cycle splitting is enabled and shown by the same check as
                    // frequency-cycle splitting.
                    enabled = CanSplitFrequencyCycles();
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileDeleteStep":
                    enabled = CanDeleteStep;
                    menuItem.Visible = enabled;
                    handled = true;
                    break;
                case "FileReduceData":
                    enabled = CanReduceData;
                    handled = true;
                    break;
                case "FileCleanData":
                    enabled = CanCleanData;
                    handled = true;
                    break;
                case "FileListOpen":
                    enabled = EuphylliaAppWrap.Instance.DocumentsManager.CanFileOpen;
                    handled = true;
                    break;
                case "FileListSave":
                    enabled = EuphylliaAppWrap.Instance.DocumentsManager.CanFileSave && GetSelectedDocuments().Count > 0;
                    handled = true;
                    break;
                case "FileListOpenLast":
                    enabled = EuphylliaAppWrap.Instance.DocumentsManager.CanFileOpen && _activeResultsListDoc != null && _activeResultsListDoc.ActiveFileAvailable;
                    handled = true;
                    break;
                case "FileManagerCollapseAll":
                    // Collapse and expand are enabled whenever the data model holds any document.
                    enabled = _modelData.DocumentCount > 0;
                    handled = true;
                    break;
                case "FileManagerExpandAll":
                    enabled = _modelData.DocumentCount > 0;
                    handled = true;
                    break;
                case "FileManagerCalibrations":
                    // The calibrations submenu is shown only for users with the calibrate
                    // permission. At least one dropdown item must have a string Tag that
                    // CanTransform accepts once the marker-length prefix is cut off. The scan
                    // stops at the first match.
                    bool anyEnabled = false;
                    if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting))
                    {
                        var parent = calibrationsToolStripMenuItem;
                        for (int i = 0; i < parent.DropDownItems.Count; i++)
                        {
                            ToolStripItem item = parent.DropDownItems[i];
                            if (item.Tag is string)
                            {
                                bool isDefaultService;
                                if (CanTransform((item.Tag as string).Substring(ResultsManagerMenuMarker.Length), out isDefaultService))
                                {
                                    anyEnabled = true;
                                    break;
                                }
                            }
                        }
                    }
                    enabled = anyEnabled;
                    menuItem.Visible = anyEnabled;
                    handled = true;
                    break;
                case "FileDebugOnlyReopen":
                    // Debug-only commands are claimed and always hidden; their enabled state is
                    // written back unchanged.
                    handled = true;
                    menuItem.Visible = false;
                    break;
                case "FileAutoDSCAllDebugOnly":
                    handled = true;
                    menuItem.Visible = false;
                    break;
                default:
                    // Runs for every command not listed above. It re-evaluates the method pane's
                    // enabled state from user permission on each such call. The navigation bar is
                    // repainted only when the state differs from _previousEnabledState. A newly
                    // disabled pane moves the selection to the first pane.
                    var pane = GetNavigationPane("BqrMethod");
                    if (pane != null)
                    {
                        bool enable = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AccessMethodViewSettingGuid);
                        pane.Enabled = enable;
                        if (pane.Enabled != _previousEnabledState)
                        {
                            this.navigationBar.Refresh();
                            _previousEnabledState = pane.Enabled;
                            if (!pane.Enabled)
                            {
                                navigationBar.SelectedIndex = 0;
                            }
                        }
                    }
                    // Transformation commands carrying the manager marker are claimed only while
                    // the TAHistoryView form is closed or hidden. In that case the item is visible
                    // only if it is both the default service and enabled. While the form is
                    // visible, handled stays false and the item is left untouched.
                    if (menuItem.MenuCmd.Contains(ResultsManagerMenuMarker) && menuItem.MenuCmd.Contains("Transformation"))
                    {
                        Form form = Application.OpenForms["TAHistoryView"];
                        if (form == null || !form.Visible)
                        {
                            bool isDefaultService;
                            enabled = CanTransform(menuItem.MenuCmd.Substring(ResultsManagerMenuMarker.Length), out isDefaultService);
                            menuItem.Visible = isDefaultService && enabled;
                            handled = true;
                        }
                    }
                    else
                    {
                        // Other commands go to the template helper, then the report helper. A true
                        // result returns at once, so the Enabled and Checked write-back below does
                        // not run for them.
                        if(_documentTemplateHelper.TweakMenuItem(menuItem,this))
                            return true;
                        if (_reportMenuHelper.TweakMenuItem(menuItem, this))
                            return true;
                    }
                    break;
            }

            // Only handled items get their state written, so commands owned by other consumers
            // keep theirs.
            if (handled)
            {
                menuItem.Enabled = enabled;
                menuItem.Checked = val;
            }

            return handled;
        }

        /// <summary>
        /// Runs a menu command. handled starts true, so every listed case reports success without
        /// setting it. Only the copy-experiment case and the default branch can return false.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            bool handled = true;
            string cmd = mi.MenuCmd;
            switch (cmd)
            {
                case "EditSelectAll":
                    EditSelectAll();
                    break;
                case "FileView":
                    FileView();
                    break;
                case "FileClose":
                    FileClose();
                    break;
                case "FileCloseJelly":
                    FileCloseJelly();
                    break;
                case "FileCloseAll":
                    FileCloseAll();
                    break;
                case "FileOpenLocation":
                    FileOpenLocation();
                    break;
                case "FileSave":
                    FileSave();
                    break;
                case "FileSaveJelly":
                    FileSaveJelly();
                    break;
                case "FileSaveAs":
                    FileSaveAs();
                    break;
                case "FileSaveAsJellyTrios":
                    // The "FileSaveAsJellyTrios" command runs FileSaveAsJelly.
                    FileSaveAsJelly();
                    break;
                case "FileSaveAll":
                    FileSaveAll();
                    break;
                case "FileExportText":
                    FileExportTextFileManager(TextColumnSeparator.Tab);
                    break;
                case "FileExportFullText":
                    FileExportFullTextFileManager();
                    break;
                case "FileExportCSV":
                    FileExportTextFileManager(TextColumnSeparator.Comma);
                    break;
                case "FileExportExcel":
                    FileExportExcelFileManager();
                    break;
                case "FileExportXml":
                    FileExportXmlFileManager();
                    break;
                case "FileExportTextJelly":
                    FileExportTextJelly(TextColumnSeparator.Tab);
                    break;
                case "FileExportFullTextJelly":
                    // The Jelly variant of full-text export runs the same file-manager routine as
                    // "FileExportFullText".
                    FileExportFullTextFileManager();
                    break;
                case "FileExportCSVJelly":
                    FileExportTextJelly(TextColumnSeparator.Comma);
                    break;
                case "FileExportMSWordJelly":
                    FileExportMSWordJelly(mi);
                    break;
                case "FileExportExcelJelly":
                    FileExportExcelJelly();
                    break;
                case "FileExportXmlJelly":
                    FileExportXmlJelly();
                    break;
                case "ExportAllImages":
                    ExportAllImages();
                    break;
                case "ParameterExportText":
                    ParameterExportText(ParameterInformationExportMode.All);
                    break;
                case "ParameterExportTextJelly":
                    ParameterExportTextJelly(ParameterInformationExportMode.All);
                    break;
                case "FileExportLimsJelly":
                    // Works on the application's active document and is passed this manager; the
                    // helper saves it if needed before queuing it for LIMS export.
                    ResultsDocLimsExport.SaveIfNecessaryAndExportToLimsQueue(EuphylliaAppWrap.Instance.ActiveDoc as IResultsDoc, this, true);
                    break;
                case "FileExportJson":
                case "FileExportJsonJelly":
                    ExportSelectedResultsDocumentsAsJson();
                    break;
                case "FileViewExperimentDetails":
                    ViewExperimentDetails();
                    break;
                case "FileViewGraph":
                    ViewNextGraph();
                    break;
                case "FileViewSpreadsheet":
                    ViewNextSpreadsheet();
                    break;
                case "FileToGraph":
                    ToGraph();
                    break;
                case "FileToNewGraph":
                    ToNewGraph();
                    break;
                case "FileOffGraph":
                    OffGraph();
                    break;
                case "FileToSpreadsheet":
                    ToSpreadsheet();
                    break;
                case "FileToNewSpreadsheet":
                    ToNewSpreadsheet();
                    break;
                case "FileOffSpreadsheet":
                    OffSpreadsheet();
                    break;
                case "FileShowOptions":
                    ShowOptions();
                    break;
                case "FileShowScalars":
                    ShowFileScalars();
                    break;
                case "FileShowResultsLog":
                    ShowFileResultsLog();
                    break;
                case "FileCopyExperiment":
                    // The instrument gets the command first. Because handled starts true, the
                    // local copy runs only when the instrument implements ICmdConsumer and returns
                    // false. In that case the first selected document is copied and its result
                    // returned directly.
                    if (EuphylliaAppWrap.Instance.Instrument is ICmdConsumer)
                    {
                        handled = (EuphylliaAppWrap.Instance.Instrument as ICmdConsumer).HandleCmd(mi);
                    }
                    if (!handled)
                    {
                        ResultsDoc resultsDoc = GetSelectedDocuments().FirstOrDefault() as ResultsDoc;
                        return FileCopyExperiment(resultsDoc);
                    }
                    break;
                case "FileTransformationSplitFrequencyCycles":
                    SplitFrequencyCycles();
                    break;
                case "FileBatchAnalysis":
                    handled = true;
                    var batch = new RunBatchProcessing();
                    // Batch processing gets the selected documents only when the data tree's
                    // context is current; from the Experiments context it gets an empty list.
                    List<IAppDoc> documents = CurrentContext == Key ? GetSelectedDocuments() : new List<IAppDoc>();
                    batch.RunBatch(Settings, documents);
                    break;
                case "FileTransformationSplitTemperatureCycles":
                    SplitTemperatureCycles();
                    break;
                case "FileSaveAsOther":
                    FileSaveAsOther(false);
                    break;
                case "FileSaveAsOtherJelly":
                    FileSaveAsOtherJelly();
                    break;
                case "FileDeleteStep":
                    DeleteStep();
                    break;
                case "FileReduceData":
                    ReduceData();
                    break;
                case "FileCleanData":
                    CleanDataFile();
                    break;
                case "FileListOpen":
                    OpenFileList();
                    break;
                case "FileListSave":
                    SaveFileList();
                    break;
                case "FileListOpenLast":
                    OpenLastActiveFileList();
                    break;
                case "FileManagerCollapseAll":
                    CollapseAll();
                    break;
                case "FileManagerExpandAll":
                    ExpandAll();
                    break;
                case "FileDebugOnlyReopen":
                    FileDebugOnlyReopen();
                    break;
                case "FileAutoDSCAllDebugOnly":
                    FileAutoDSCAllDebugOnly();
                    break;
                default:
                    // Marker transformations run with the marker prefix cut off, but are left
                    // unhandled while TAHistoryView is visible. KineticsSet transformations have
                    // that prefix cut off instead. Anything else tries the template helper, then
                    // the report helper, then the method document manager if present. A missing
                    // manager counts as unhandled.
                    if (cmd.Contains(ResultsManagerMenuMarker) && cmd.Contains("Transformation"))
                    {
                        Form form = Application.OpenForms["TAHistoryView"];
                        if (form != null && form.Visible)
                            handled = false;
                        else
                            Transform(cmd.Substring(ResultsManagerMenuMarker.Length));
                    }
                    else if (cmd.Contains("KineticsSet") && cmd.Contains("Transformation"))
                    {
                        Transform(cmd.Substring("KineticsSet".Length));
                    }
                    else
                    {
                        handled = _documentTemplateHelper.HandleCmd(mi, this);
                        if (!handled)
                        {
                            handled = _reportMenuHelper.HandleCmd(mi, this) || (bqrMethodDocumentManager?.HandleCmd(mi) ?? false);
                        }
                    }
                    break;
            }
            return handled;
        }

        /// <summary>
        /// Shows the full-text export dialog, seeded from user preferences. The folder defaults to
        /// the Personal special folder and the use-original-folder option defaults to true. On OK
        /// both choices are saved back and returned with the result. Any other result returns false
        /// and a null folder. The form is disposed on return.
        /// </summary>
        private static ValueTuple<DialogResult, bool, string> ShowFileExportFullTextForm(string headerMessage, Image headerImage)
        {
            using (FileExportFullTextForm form = new FileExportFullTextForm(headerMessage, headerImage, (string)MainApp.App.Prefs.GetUserSetting(PreferencesText.ResultsDocuments, PreferencesText.FullTextExportFolder, System.Environment.GetFolderPath(Environment.SpecialFolder.Personal)),
                            (bool)MainApp.App.Prefs.GetUserSetting(PreferencesText.ResultsDocuments, PreferencesText.FullTextExportUseOriginalFolder, true)))
            {
                var ret = form.ShowDialog();
                if (ret == DialogResult.OK)
                {
                    var folder = form.Folder;
                    var orgFol = form.UseOriginalFolder;
                    MainApp.App.Prefs.SetUserSetting(PreferencesText.ResultsDocuments, PreferencesText.FullTextExportFolder, folder);
                    MainApp.App.Prefs.SetUserSetting(PreferencesText.ResultsDocuments, PreferencesText.FullTextExportUseOriginalFolder, orgFol);
                    return new ValueTuple<DialogResult, bool, string>(ret, orgFol, folder);
                }
                return new ValueTuple<DialogResult, bool, string>(ret, false, null);
            }
        }

        /// <summary>
        /// All on an empty list is true, so the Count check is what makes an empty selection
        /// disable JSON export.
        /// </summary>
        private bool CheckIfCanExportSelectedDocumentsToJson() =>
            _selectedItemsData.Count > 0 && _selectedItemsData.All(item => JsonWriter.CanExport(item.Document));

        /// <summary>
        /// The document list is captured before the dialog opens. After OK, the export runs as a
        /// long-running task inside a progress view that reports through JsonWriter.ReportProgress.
        /// Cancelling the dialog exports nothing.
        /// </summary>
        private void ExportSelectedResultsDocumentsAsJson()
        {
            var resultsDocuments = CreateSelectedResultsDocumentsList();
            var (result, useOriginalFolder, folder) = ShowFileExportFullTextForm(Resources.FileExportToJson, Resources.FileExportJSON32);
            if (result == DialogResult.OK)
            {
                new PerformTaskProgressView(() => AttemptBatchJsonExport(resultsDocuments, this, useOriginalFolder, folder), true, true, System.Threading.Tasks.TaskCreationOptions.LongRunning, JsonWriter.ReportProgress, 1000);
            }
        }

        /// <summary>
        /// Select-all is available whenever the data model contains at least one document.
        /// </summary>
        private bool CanEditSelectAll()
        {
            var val = _modelData.DocumentCount > 0;
            return val;
        }
       
        /// <summary>
        /// When the first selected node was a zone, this selects every result of the first selected
        /// document. Otherwise it selects every document in the data model. The choice relies on
        /// _zonesSelected, which the selection handlers set from the first node only.
        /// </summary>
        private void EditSelectAll()
        {
            if (_selectedItemsData.Count > 0 && _zonesSelected)
            {
                ResultsDoc parent = _selectedItemsData[0].Document;
                int count = parent.Results.Count;

                for (int i = 0; i < count; i++)
                {
                    SelectTreeNode(parent.Results[i],  treeData, _modelData, false);
                }
            }
            else
            {
                List<ResultsDoc> data = _modelData.GetDocuments();
                foreach (ResultsDoc item in data)
                {
                    SelectTreeNode(item, treeData, _modelData, false);
                }
            }
        }
        
        #endregion

    }
}
