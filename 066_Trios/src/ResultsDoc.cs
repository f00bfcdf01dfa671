/*
 * Holds one results file together with its view settings (experiment details, graphs,
 * spreadsheets, reports, results log) and keeps those views consistent with the file as they are
 * created, changed, reconciled, removed, saved and exported. CreateDefaultViews builds the first
 * set of views per zone from a ResultsDocDefaultViewType. View add and change events feed
 * OnGraphVariablesChanged and OnSpreadsheetViewAddedOrChanged, which copy graph variables into
 * spreadsheet columns when that preference is on. On save, BeforeWrite clones foreign result files
 * used by overlay graphs and remaps zone, file and matrix ids through paired id lists held in
 * fields, and AfterWrite must follow to remove the clones and map the ids back. Text, XML and
 * image exports read zones either through the spreadsheet views or through explicit step indices,
 * and many public members take the base class lock on key first.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Divelements.SandRibbon;

using CalroVex.Utils;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsIcon;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.VideoCapture;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;

using Trios.DocumentManagers;
using Trios.DocTabs;
using CalroVex.RibbonSupport;

using Trios.Analysis;
using Trios.Spreadsheet;
using Trios.Graph;
using Trios.ResultsLogView;
using Trios.Properties;
using Trios.Reports.Classes.Settings;
using ModalDialogSentinel = CalroVex.Common.General.ModalDialogSentinel;

namespace Trios
{
    /// <summary>
    /// Container class for results files and responsible for the views into the results.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Commands on this class:
    /// <note type="caller">UI code should only access data using the indexer and the Count property.
    /// All other interactions should be through the external command interfaces described below.</note>
    /// <list type="bullet">
    /// <item><description>Data (ICmdConsumerExtended)</description></item>
    /// <item><description>Graph (ICmdConsumerExtended)</description></item>
    /// <item><description>Spreadsheet (ICmdConsumerExtended)</description></item>
    /// </list>
    /// </para>
    /// <para>
    /// Other command interfaces supported in results file implementation code:
    /// <list type="bullet">
    /// <item><description>Analysis commands (inherited from base)</description></item>
    /// </list>
    /// </para>
    /// </remarks>
    public class ResultsDoc : ResultsDocBase, IAnalysisDoc, ICmdConsumerExtended, IResultsDocOverlay,
                              IResultsDocSpreadsheet, IDocumentViewReconsiler, IResultsDocAnalysisModelsContainer
    {
        #region Members
        /// <summary>
        /// Created only by the InstrumentType constructor, which the parameterless one chains to;
        /// documents built from a results file and instrument, or from a ResultsDocType, leave it
        /// null. Dispose sets it back to null, and PreferencesWrapper reads it under the lock.
        /// </summary>
        private ResultsDocPreferences _preferencesWrapper;
        /// <summary>
        /// Clones of foreign result files that BeforeWrite adds to base.ForeignResults for the
        /// duration of an overlay save; AfterWrite removes exactly these instances again, and the
        /// list is cleared at the start of the next overlay BeforeWrite.
        /// </summary>
        private readonly List<IResultsFile> _foreignResultsImportedForWrite = new List<IResultsFile>();
        /// <summary>
        /// Zone id pairs for the save-time remapping: entry i of the From list is an original zone
        /// id and entry i of the To list is the id of the same zone in the clone. BeforeWrite maps
        /// From to To, AfterWrite maps To back to From, so both lists must stay the same length and
        /// order.
        /// </summary>
        private readonly List<Guid> _adjustedZoneFromIds = new List<Guid>();
        private readonly List<Guid> _adjustedZoneToIds = new List<Guid>();
        /// <summary>
        /// Result file id pairs, filled once per cloned foreign file and used in the same From/To
        /// direction as the zone lists.
        /// </summary>
        private readonly List<Guid> _adjustedFileFromIds = new List<Guid>();
        private readonly List<Guid> _adjustedFileToIds = new List<Guid>();
        /// <summary>
        /// Matrix id pairs, filled alongside the zone pairs so that index i refers to the same zone
        /// in both the zone and matrix lists.
        /// </summary>
        private readonly List<Guid> _adjustedMatrixFromIds = new List<Guid>();
        private readonly List<Guid> _adjustedMatrixToIds = new List<Guid>();
        /// <summary>
        /// At most one running view per AppViewType; SetRunningView keeps each view's IsRunning
        /// flag in step with its entry here, and ClearAllRunningViews resets every flag before
        /// emptying the map.
        /// </summary>
        private readonly Dictionary<AppViewType, IAppViewSettings> _runningViews = new Dictionary<AppViewType, IAppViewSettings>();
        /// <summary>
        /// Re-entry guard for UpdateSpreadsheetVariables: while it is true, a nested call made
        /// during a column update does nothing, and the finally block always resets it.
        /// </summary>
        private bool _inUpdateSpreadsheetVariables = false;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsDoc() : this(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Unknown)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrumentType"></param>
        public ResultsDoc(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrumentType) : base(instrumentType)
        {
            // The wrapper receives this document as its owner.
            _preferencesWrapper = new ResultsDocPreferences(this);
        }

        /// <summary>
        ///  Constructor to prevent the auto generation of preferences from the results.
        /// The Constraints will be loaded from xml
        /// </summary>
        /// <param name="results"></param>
        public ResultsDoc(IResultsFile results, IInstrument instrument) : base(results, instrument)
        {
        }

        /// <summary>
        /// Passes the document type to the base only; no preferences wrapper is created on this
        /// path.
        /// </summary>
        public ResultsDoc(ResultsDocType type) : base(type)
        { }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Exposes the preferences wrapper, which is null when the document came from a constructor
        /// that does not build one or after Dispose.
        /// </summary>
        public ResultsDocPreferences PreferencesWrapper
        {
            get
            {
                // Read under the base class lock so a concurrent Dispose cannot clear the field
                // halfway through another locked operation.
                lock(key)
                {
                    return _preferencesWrapper;
                }
            }
        }

        /// <summary>
        /// Get the StateIced
        /// </summary>
        public IStateIcons StateIcons
        {
            // Picks the icon set by document kind: overlay and report documents get
            // OverlayStateIcons, analysis documents AnalysisStateIcons, and other documents the
            // icons of their results file.
            get
            {
                IStateIcons icon;
                // The overlay/report check comes first, so a document that is both an analysis and
                // an overlay document gets the overlay icons.
                if ((!this.IsOverlayDoc) && (!this.IsReportDoc))
                {
                    if (this.IsAnalysisDoc)
                    {
                        IStateIcons im = new AnalysisStateIcons();
                        icon = im;
                    }
                    else
                    {
                        // With no results file, the cast yields null and the null-conditional
                        // access yields null, which falls through to DefaultStateIcons below; the
                        // same happens when the file has no icons of its own.
                        icon = ((IResultsFileMain)this.Results)?.StateIcons;
                        if (icon == null)
                        {
                            icon = new DefaultStateIcons();
                        }
                    }
                }
                else
                {
                    IStateIcons im = new OverlayStateIcons();
                    icon = im;
                }
                return icon;
            }
        }

        /// <summary>
        /// Per-document switch that turns off graph-to-spreadsheet variable copying regardless of
        /// the application-wide preference.
        /// </summary>
        public bool PreventAddingGraphVariablesToSpreadsheet { get; set; }
        /// <summary>
        /// Gate used by ReconsileViews, OnGraphVariablesChanged, UpdateSpreadsheetVariables and
        /// OnSpreadsheetViewAddedOrChanged; true only when this document does not prevent it and
        /// the results manager's GraphVariablesToSpreadsheet preference is on.
        /// </summary>
        private bool AddGraphVariablesToSpreadsheet
        {
            get
            {
                if (this.PreventAddingGraphVariablesToSpreadsheet)
                {
                    return false;
                }
                else
                {
                    return EuphylliaAppWrap.Instance.ResultsManager.GraphVariablesToSpreadsheet;
                }
            }
        }

        /// <summary>
        /// Every default-view and export path in this class creates view settings through this
        /// method, so it never returns the null the base may hold.
        /// </summary>
        protected override IAppViewFactory GetOrCreateAppViewFactory()
        {
            IAppViewFactory viewFactory = base.GetOrCreateAppViewFactory();

            if(viewFactory == null)
            {
                //So we don't have to guarantee that the view factory is set on all paths to this class, we will set it up here
                //This fix is a little heavy handed, but that's ok since this should be very rare.
                base.SetAppViewFactory(new TriosAppViewFactory());
                // After installing a TriosAppViewFactory, the factory is read back from the base
                // so callers get the instance the base now stores.
                return base.GetOrCreateAppViewFactory();
            }
            else
            { 
                return viewFactory;
            }
        }

        /// <summary>
        /// Where should we save our files?
        /// </summary>
        protected override string SavePath
        {
            get
            {
                // An instrument that implements IOverriddenApplicationPropertyProvider may supply
                // its own results folder; when it does not, or TryGetResultsSavePath returns
                // false, the application-wide SavePath preference is used.
                IOverriddenApplicationPropertyProvider overriddenInstrument = EuphylliaAppWrap.Instance.Instrument as IOverriddenApplicationPropertyProvider;
                string savePath;
                if (overriddenInstrument != null
                    && overriddenInstrument.TryGetResultsSavePath(out savePath))
                {
                    return savePath;
                }

                // The preference value is cast straight to string, so a non-string preference
                // value throws here.
                return (string)((IApplicationPropertiesEdit)EuphylliaAppWrap.Instance.ResultsManager.Settings).GetPreferenceValue("SavePath");
            }
        }

        /// <summary>
        /// How should our default filename look?
        /// </summary>
        protected override string SaveFileNameTemplate
        {
            get
            {
                // Read from the same application preference store as SavePath, under the key
                // SaveFileNameTemplate.
                return (string)((IApplicationPropertiesEdit)EuphylliaAppWrap.Instance.ResultsManager.Settings).GetPreferenceValue("SaveFileNameTemplate");
            }
        }

        /// <summary>
        /// Get the current value of the Run Number preference
        /// </summary>
        public override object RunNumberPreference
        {
            get
            {
                // Returned as an untyped object straight from the runNumber preference; callers
                // decide how to interpret it.
                return ((IApplicationPropertiesEdit)EuphylliaAppWrap.Instance.ResultsManager.Settings).GetPreferenceValue("runNumber");
            }
        }
        #endregion Properties

        /// <summary>
        /// Virtual constructor
        /// </summary>
        /// <returns></returns>
        public ResultsDoc CloneAsNewExperiment()
        {
            // The whole copy runs under the lock of the source document, so this document cannot
            // change while it is being copied.
            lock(key)
            {
            ResultsDoc rd = new ResultsDoc();

            // CopyFrom takes over the content of this document, including views, through the base
            // class copy.
            rd.CopyFrom(this);

            // The copy is then reset to its pre-run state, which is what makes it a new experiment
            // rather than a duplicate like Clone.
            rd.ResetToPreRun();

            return rd;
            }
        }

        /// <summary>
        /// Copy, but will check if the current user can clone the result
        /// </summary>
        /// <returns></returns>
        public ResultsDoc CloneAsNewExperimentOverrideCheck()
        {
            // Same steps as CloneAsNewExperiment, but the copy goes through
            // CopyFromOverrideCloneCheck instead of CopyFrom.
            lock (key)
            {
                ResultsDoc rd = new ResultsDoc();

                rd.CopyFromOverrideCloneCheck(this);

                rd.ResetToPreRun();

                return rd;
            }
        }

        /// <summary>
        /// Runs three passes over the given views in a fixed order: graph variables into
        /// spreadsheets, analyses on each graph tab, then deferred report loading, and finally
        /// marks the document clean.
        /// </summary>
        public void ReconsileViews(List<IAppViewSettings> views)
        {
            try
            {
                // The results log is suspended for all three passes and resumed in the finally
                // block even when a pass throws, so no log entries are recorded for the
                // reconciliation itself.
                ResultsLog.Suspend();

                //Reconsile all graph variables to spreadsheets
                if (this.AddGraphVariablesToSpreadsheet)
                {
                    // Only spreadsheets with a physical view and data procedure settings are
                    // updated; others are left for when they get those settings.
                    foreach (IAppViewSettings spreadsheetTabSetting in views)
                    {
                        if (spreadsheetTabSetting.Type == (int)AppViewType.Sheet && spreadsheetTabSetting.HasPhysicalView)
                        {
                            SpreadsheetDataSettings spreadsheetDataSettings = spreadsheetTabSetting.DataSettings as SpreadsheetDataSettings;
                            if (spreadsheetDataSettings != null && spreadsheetTabSetting.HasDataProcedureSettings)
                            {
                                // With firstGraphOnly false this is the union, in first-seen
                                // order, of the variables of every graph that shows the
                                // spreadsheet's zone.
                                Collection<Guid> displayedVariableIds = this.GetGraphVariables(spreadsheetDataSettings.ZoneId, false);
                                UpdateSpreadsheetVariables(displayedVariableIds, spreadsheetTabSetting);
                            }
                        }
                    }
                }

                // remember if the physical view is the active view, we will need to remember to set it again
                IAppView oldActiveView = this.ActivePhysicalView;
                // Records whether any graph tab had to be activated, so the original active view
                // is restored only when it was actually changed.
                bool setActiveView = false;
                //Now for each graph view
                foreach (IAppViewSettings view in views)
                {
                    // Only graph settings whose physical view is a GraphTab are reconciled; other
                    // physical views of graph type are skipped.
                    if ((view.Type == (int)AppViewType.Graph) && (view.HasPhysicalView))
                    {
                        GraphTab graphTab = view.PhysicalView as GraphTab;
                        if (graphTab != null)
                        {
                            // can't reconsile analyses unless the graph tab is selected, so set it selected first
                            if (oldActiveView != graphTab)
                            {
                                // Each inactive graph tab becomes the active view before its
                                // analyses are reconciled, so with several graphs the active view
                                // moves through them in list order until it is restored below.
                                graphTab.MakeActiveView(null); // no caller context needed
                                setActiveView = true;
                                graphTab.ReconsileViewAnalyses();
                            }
                            else
                            {
                                // The graph that was already active needs no switch and is
                                // reconciled in place.
                                graphTab.ReconsileViewAnalyses();
                            }
                        }
                    }
                }

                // reset the acvie view back to the original.  we delayed doing this for the graph reconsile
                if (setActiveView)
                {
                    (oldActiveView as IDocTab)?.MakeActiveView(null); // no caller context needed
                }

                // Report tabs are released from deferred loading only after all graph analyses
                // have been reconciled, so reports load against reconciled graphs.
                foreach (IAppViewSettings view in views)
                {
                    if ((view.Type == (int)AppViewType.Report) && (view.HasPhysicalView))
                    {
                        ReportTab reportTab = view.PhysicalView as ReportTab;
                        if (reportTab != null)
                        {
                            reportTab.ClearDeferLoad();
                        }
                    }
                }

                // The document is marked clean at the end, so the changes made by the passes above
                // do not leave it flagged as modified.
                this.Dirty = false;
            }
            finally
            {
                ResultsLog.Resume();
            }
        }

        /// <summary>
        /// Like ReconsileViews but narrower: graph tabs apply report analyses and report tabs stop
        /// deferring their load; spreadsheets, the active view and the Dirty flag are not touched.
        /// </summary>
        public void ApplyReportAnalyses(List<IAppViewSettings> views)
        {
            try
            {
                ResultsLog.Suspend();

                // Every graph tab is handled before any report tab, in the same order as in
                // ReconsileViews.
                foreach (IAppViewSettings view in views)
                {
                    if ((view.Type == (int)AppViewType.Graph) && (view.HasPhysicalView))
                    {
                        GraphTab graphTab = view.PhysicalView as GraphTab;
                        if (graphTab != null)
                        {
                            graphTab.ApplyReportAnalyses();
                        }
                    }
                }

                foreach (IAppViewSettings view in views)
                {
                    if ((view.Type == (int)AppViewType.Report) && (view.HasPhysicalView))
                    {
                        ReportTab reportTab = view.PhysicalView as ReportTab;
                        if (reportTab != null)
                        {
                            reportTab.ClearDeferLoad();
                        }
                    }
                }
            }
            finally
            {
                ResultsLog.Resume();
            }
        }
        /// <summary>
        /// Reconciles all of this document's views, and only afterwards removes analysis models
        /// that depend on zones no longer present, so reconciliation still sees them.
        /// </summary>
        public void ReconsileViews()
        {
            this.ReconsileViews(Views);

            //remove any analysis models that are dependant
            // on zones no longer part of our results.
            RemoveOrphanedAnalysisModels();
        }

        /// <summary>
        /// Looks up a zone in this document first and, failing that, asks the results manager which
        /// open document holds it; this lets overlay graphs resolve zones from other documents.
        /// </summary>
        public override IResultsZone GetZone(Guid zoneId)
        {
            lock(key) { 
            IResultsZone zone = base.GetZone(zoneId);

            // The document returned by Find is not used; only the zone it writes into the out
            // parameter is returned, which stays null when neither lookup finds the zone.
            if (zone == null)
            {
                // this zone might not be in our doc, but the manager can tell
                // us where it is.
                ResultsDoc doc = EuphylliaAppWrap.Instance.ResultsManager.Find(zoneId, out zone);
            }

            return zone;
            }

        }
        #region IResultsDoc
        /// <summary>
        /// Saves the document under a new name and, for analysis documents,
        /// registers the new document id.
        /// </summary>
        /// <param name="saveAsFilename"></param>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool SaveAs(string saveAsFilename, object o = null)
        {
            // The id is captured before base.SaveAs because the saved document may carry a
            // different id afterwards; an analysis document registers the old and current ids as a
            // pair.
            Guid oldId = this.Id;

            // Returns false without registering anything when the base save fails.
            if (base.SaveAs(saveAsFilename, o))
            {
                if (IsAnalysisDoc)
                {
                    AnalysisUIManager.Instance.RegisterAnalysisDocId(oldId, this.Id);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Used to synchronize the selection of all the views
        /// </summary>
        ///
        /// <param name="selection"></param>
        public override void NotifyViewsSelectionChange(ArrayList selection)
        {
            // The same ArrayList instance is handed to every physical view that implements
            // ISelectableView; views that do not are skipped.
            lock(key) {
            // synchronize the selection of all the views
            List<IAppView> views = this.PhysicalViews;

            foreach (IAppView view in views)
            {
                ISelectableView vp = view as ISelectableView;

                if (vp != null)
                {
                    // All views share one selection object, so a later change to that list is seen
                    // by every view that holds it.
                    vp.Selection = selection;
                }
            }
            }
        }


        /// <summary>
        /// A null zone is ignored; any other zone raises a SelectedZoneChangedEventArgs change
        /// through this document's Events.
        /// </summary>
        public void OnSelectedZoneChanged(IResultsZone zone)
        {
            lock (key)
            {
                // The event is raised while the lock is held, so handlers run inside it.
                if (zone != null)
                {
                    Events.Changed(new SelectedZoneChangedEventArgs(zone));
                }
            }
        }
        #endregion IResultsDoc

        /// <summary>
        /// Decides the drop effect shown while dragging over a view; only drags started by the
        /// results manager are handled, and for any other drag e.Effect is left as it was.
        /// </summary>
        public override void OnDragEnter(IAppView view, object sender, DragEventArgs e)
        {
            lock(key) {
            // if we are playing with our own dragdrop data, then we'll need to take some
            // action here, but not nearly the amount we need to take in OnDragDrop
            if (EuphylliaAppWrap.Instance.ResultsManager.InitiatedDragDrop(e))
            {
                List<SelectedItem> dragDrop = EuphylliaAppWrap.Instance.ResultsManager.GetDragDropItems(e,false);

                // Move is allowed onto a GraphTab that accepts zones when at least one item is
                // dragged, or onto a SpreadTab when exactly one item is dragged and it belongs to
                // this document; every other case gets None.
                e.Effect = (((view is GraphTab && ((GraphTab)view).CanAddZones && dragDrop.Count > 0) ||

                             (view is SpreadTab && dragDrop.Count == 1 && dragDrop[0].Document == this)) ? DragDropEffects.Move : DragDropEffects.None);                            
            }
            }

        }


        /// <summary>
        /// Adds the dropped zones to the target view's data settings, for drags started by the
        /// results manager only.
        /// </summary>
        public override void OnDragDrop(IAppView view, object sender, DragEventArgs e)
        {
            lock(key) {
            // if we initiated our own drag or drop data, we'll need to take some action.
            if (EuphylliaAppWrap.Instance.ResultsManager.InitiatedDragDrop(e))
            {
                // the zones being dragged belong to a different DOCUMENT...
                List<SelectedItem> dragDrop = EuphylliaAppWrap.Instance.ResultsManager.GetDragDropItems(e,false);

                // this is a bit ugly, but we need to start transactions on these documents
                // since we don't know when a graph update during the drag drop will occur
                List<ResultsDoc> transDocs = new List<ResultsDoc>();

                // Transactions are opened on each other document that owns a dragged zone, once
                // per document, and all of them are closed in the finally block even if adding
                // zones throws.
                try
                {
                    // This document is excluded from the list, so only foreign owners get a
                    // transaction here.
                    foreach (SelectedItem item in dragDrop)
                    {
                        ResultsDoc doc = item.Document;

                        if (doc != this && !transDocs.Contains(doc))
                        {
                            doc.StartTransaction();
                            transDocs.Add(doc);
                        }
                    }

                    // Views that are not graph tabs always accept the drop; graph tabs only when
                    // CanAddZones is true.
                    bool isGraphTab = view is GraphTab;
                    if (!isGraphTab || ((GraphTab)view).CanAddZones)
                    {
                        if (isGraphTab)
                        {
                            ((GraphTab)view).UpdateDelayedUpdateEnabled();
                        }

                        // Views whose data settings do not implement IAppViewZoneSettings cannot
                        // take zones, so the drop does nothing for them.
                        IAppViewZoneSettings zonedata = view.Settings.DataSettings as IAppViewZoneSettings;
                        if (zonedata != null)
                        {
                            // When the settings also implement the multi-zone interface, the zones
                            // are collected and added in one AddZones call below.
                            IAppViewMultiZoneSettings multiZoneData = view.Settings.DataSettings as IAppViewMultiZoneSettings;

                            // multi zone settings take all zones in one call instead of
                            // adding them one at a time.
                            List<Guid> Ids = new List<Guid>(dragDrop.Count);

                            foreach (SelectedItem item in dragDrop)
                            {
                                // Without multi-zone settings each zone is added on its own, with
                                // no procedure type filter.
                                if (multiZoneData == null)
                                {
                                    zonedata.AddZone(((IResultsZoneMain)item.Zone).Id);
                                }
                                else if (!isGraphTab || ((IResultsZoneMain)item.Zone).ProcedureType != ProcedureType.Undefined)
                                {
                                    Ids.Add(((IResultsZoneMain)item.Zone).Id);
                                }
                            }

                            if (multiZoneData != null)
                            {
                                // AddZones returns only the ids it actually added; of those, only
                                // zones of this document get a results log record. Example:
                                // dropping zone A of this document and zone B of another onto a
                                // graph logs a StepAddedToGraph entry for A only.
                                List<Guid> addedToGraph = multiZoneData.AddZones(Ids);

                                // remember, this doc is our current doc, so display a log message..
                                foreach (Guid guid in addedToGraph)
                                {
                                    // Zones from other documents are checked here and skipped,
                                    // since their log belongs to their own document.
                                    if (this.ContainsZone(guid))
                                    {
                                        this.AddResultsLogRecord(ResultsLogItemType.Config, (ushort)ResultsLogMessages.StepAddedToGraph, Trios.Properties.Resources.ResultsLogAddStepToGraph,
                                            ((IResultsZoneMain)GetZone(guid)).Name);
                                    }
                                }
                            }
                        }
                   }
                }
                finally
                {
                    // Transactions are ended in the order they were started.
                    for (int i = 0; i < transDocs.Count; ++i)
                    {
                        transDocs[i].EndTransaction();
                    }
                }
            }
            }
        }



        /// <summary>
        /// The prompt text comes from the analysis models through ResultsDocAnalysisModelsHelper.
        /// </summary>
        public override string GetPromptBeforeSave()
        {
            return ResultsDocAnalysisModelsHelper.GetPromptBeforeFileSave(AnalysisModels);
        }

        /// <summary>
        /// Wraps the view type in a ResultsDocDefaultViews built with true as its first argument
        /// and runs the full overload.
        /// </summary>
        public override void CreateDefaultViews(ResultsDocDefaultViewType viewType)
        {
            CreateDefaultViews(new ResultsDocDefaultViews(true, viewType));
        }

        /// <summary>
        /// Defaults to ResultsDocDefaultViewType.ExperimentView.
        /// </summary>
        public override void CreateDefaultViews()
        {
            CreateDefaultViews(ResultsDocDefaultViewType.ExperimentView);
        }

        /// <summary>
        /// Builds the default views in this order: an experiment-type view, per-zone graphs and
        /// spreadsheets chosen by SpreadsheetAndGraphViewsType, requested additional view types,
        /// analysis-specific view settings, a fallback view if nothing was added, and finally makes
        /// the last view active.
        /// </summary>
        public void CreateDefaultViews(ResultsDocDefaultViews defaultViews)
        {
            lock(key) { 

            // The experiment-type view is added first, so it sits before every per-zone view.
            if (defaultViews.DisplayExperimentView)
            {
                IAppViewSettings exViewSettings;

                // Owner-draw instruments create the ExperimentDetails view through the
                // instrument's own view factory, and only when the results file agrees through
                // ShouldAddExperimentView.
                if (this.Instrument is IOwnerDrawInstrument && ((IResultsFileEx)this.Results).ShouldAddExperimentView())
                {
                    exViewSettings = this.Instrument.AppViewFactory.CreateViewSettings(AppViewType.ExperimentDetails);
                    this.AddView(exViewSettings);
                }
                else if (!(this.Geometry == null && this.Procedure == null && this.Sample == null))
                {
                    // For other instruments an experiment-type view is added only when at least
                    // one of geometry, procedure or sample is set, and ExperimentDetails is the
                    // default type.
                    AppViewType viewType = AppViewType.ExperimentDetails;
                    // Simple-step instruments get ExpressSpectrum for an express procedure,
                    // otherwise SimpleStep when the main scalar bucket holds QSParameters,
                    // otherwise they keep ExperimentDetails.
                    if(this.Instrument is ISimpleStepInstrument)
                    {
                        if (this.Procedure != null && this.Procedure.IsExpress)
                        {
                            viewType = AppViewType.ExpressSpectrum;
                        }
                        else if (((IHasScalars)this.Results).ScalarPool.MainBucket.Contains(ScalarIds.QSParameters))
                        {
                            viewType = AppViewType.SimpleStep;
                        }
                    }
                    // Here the document's own factory is used rather than the instrument's.
                    exViewSettings = this.GetOrCreateAppViewFactory().CreateViewSettings(viewType);
                    this.AddView(exViewSettings);
                }
            }

            // The remaining steps choose which zones get graphs and spreadsheets based on this
            // value.
            ResultsDocDefaultViewType viewTypeForCreatingViews = defaultViews.SpreadsheetAndGraphViewsType;

            // A document without results counts as zero steps, which skips the whole per-zone
            // block.
            int stepCount = this.HasResults ? ((IResultsFileMain)this.Results).Count : 0;

            // add steps
            if (stepCount > 0)
            {
                // One graph overlays every zone that ShouldAddView accepts; the graph is added
                // even when no zone was accepted.
                if (viewTypeForCreatingViews == ResultsDocDefaultViewType.AllZonesOverlayGraph)
                {
                    GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);

                    GraphDataSettings gSettings = gView.DataSettings as GraphDataSettings;

                    if (gSettings != null)
                    {
                        for (int i = 0; i < stepCount; i++)
                        {
                            IResultsZone zoneAdded = ((IResultsFileMain)this.Results)[i];
                            // The results file decides per zone whether it gets a view.
                            if (((IResultsFileEx)this.Results).ShouldAddView(zoneAdded))
                            {
                                gSettings.AddZone(((IResultsFileMain)this.Results)[i].Id);
                            }
                        }
                    }

                    this.AddView(gView);
                }
                else if (viewTypeForCreatingViews == ResultsDocDefaultViewType.SecondFourthSixthZoneGraphOverlay)
                {
                    // One graph overlays zone indices 1, 3 and 5 only, the second, fourth and
                    // sixth zones; with four zones only indices 1 and 3 are considered, each still
                    // subject to ShouldAddView.
                    GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);

                    GraphDataSettings gSettings = gView.DataSettings as GraphDataSettings;

                    if (gSettings != null)
                    {
                        for (int i = 0; i < stepCount; ++i)
                        {
                            // Indices outside 1, 3 and 5 fall to the default branch and are
                            // ignored.
                            switch(i)
                            {
                                case 1:
                                case 3:
                                case 5:
                                    {
                                        IResultsZone zoneAdded = ((IResultsFileMain)this.Results)[i];
                                        if (((IResultsFileEx)this.Results).ShouldAddView(zoneAdded))
                                        {
                                            gSettings.AddZone(((IResultsFileMain)this.Results)[i].Id);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    this.AddView(gView);
                }
                else if (viewTypeForCreatingViews == ResultsDocDefaultViewType.ModSixOverlay)
                {
                    // Creates min(6, stepCount) graphs, and graph k gets zones k, k+6, k+12 and so
                    // on. Example: 8 zones give six graphs, graph 0 with zones 0 and 6, graph 1
                    // with zones 1 and 7, and graphs 2 to 5 with one zone each.
                    int maxViewCount = 6;
                    int viewCount = Math.Min(maxViewCount, stepCount);

                    // This layout adds every zone without asking ShouldAddView.
                    for (int viewCountIterator = 0; viewCountIterator < viewCount; viewCountIterator++)
                    {
                        GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);

                        GraphDataSettings gSettings = gView.DataSettings as GraphDataSettings;

                        if (gSettings != null)
                        {
                            // Place a set of graphs in each view...
                            for (int stepIterator = viewCountIterator; stepIterator < stepCount; stepIterator += maxViewCount)
                            {
                                // The step index advances by maxViewCount, which spreads the zones
                                // round-robin across the graphs.
                                gSettings.AddZone(((IResultsFileMain)this.Results)[stepIterator].Id);
                            }
                        }

                        this.AddView(gView);
                    }
                }
                else if (viewTypeForCreatingViews == ResultsDocDefaultViewType.SameZonesOverlayGraphs)
                {
                    // Create a new graph for each zone is this case... we will later
                    // decide if there is any reason for this particular view... since we
                    // are guaranteed not to have any compatibility issues (units) because
                    // they are of the same procedure type.  The end user is most likely
                    // going to say "I really don't want six of these graphs.." but we may
                    // have items in the future that DO require this view.

                    // start with the first step procedure type
                    ProcedureType procedureType = ((IResultsZoneMain)((IResultsFileMain)this.Results)[0]).ProcedureType;
                    // Groups consecutive accepted zones by procedure type, one graph per run.
                    // Example: accepted zones of types A, A, B, A give three graphs holding zones
                    // 0 and 1, zone 2, and zone 3; both trackers start at the type of zone 0.
                    ProcedureType subProcedureType = ((IResultsZoneMain)((IResultsFileMain)this.Results)[0]).ProcedureType;
                    GraphViewSettings newGraphView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);
                    GraphDataSettings newGraphDataView = newGraphView.DataSettings as GraphDataSettings;

                    // Zones rejected by ShouldAddView are skipped entirely and do not break a run.
                    for (int i = 0; i < stepCount && newGraphDataView != null; ++i)
                    {
                        IResultsZone zone = ((IResultsFileMain)this.Results)[i];

                        if (((IResultsFileEx)this.Results).ShouldAddView(zone))
                        {
                            // Both trackers are always set to the same ProcedureType, so a new
                            // graph is started whenever the zone's type differs from the type
                            // being collected; the current graph is added first.
                            if ((procedureType != ((IResultsZoneMain)zone).ProcedureType) || !(subProcedureType == ((IResultsZoneMain)zone).ProcedureType))
                            {
                                this.AddView(newGraphView);

                                newGraphView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);
                                newGraphDataView = newGraphView.DataSettings as GraphDataSettings;
                                procedureType = ((IResultsZoneMain)zone).ProcedureType;
                                subProcedureType = ((IResultsZoneMain)zone).ProcedureType;
                            }

                            newGraphDataView.AddZone(((IResultsZoneMain)zone).Id);
                        }
                    }

                    // The last graph is added only when it received at least one zone.
                    if (newGraphDataView.ZoneCount > 0)
                    {
                        this.AddView(newGraphView);
                    }
                }
                else if (viewTypeForCreatingViews == ResultsDocDefaultViewType.AnalysisZonesSpreadsheetsAndGraphs)
                {
                    // express procedure type special case examines
                    // step stepEnabled for files containing a single sub
                    // step that has had FG turned on.
                    for (int selZoneCount = 0; selZoneCount < stepCount; ++selZoneCount)
                    {
                        // Only zones whose procedure type is ExpressSpectrum, and which
                        // ShouldAddView accepts, get views in this layout.
                        IResultsZone zone = ((IResultsFileMain)this.Results)[selZoneCount];

                        // Each such zone gets a spreadsheet followed by a graph showing only that
                        // zone.
                        if (((IResultsZoneMain)zone).ProcedureType == ProcedureType.ExpressSpectrum && ((IResultsFileEx)this.Results).ShouldAddView(zone))
                        {
                            //sub step is created by constructor...
                            SpreadsheetViewSettings sViewSettings = (SpreadsheetViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Sheet);
                            sViewSettings.ZoneId = ((IResultsZoneMain)zone).Id;
                            this.AddView(sViewSettings);

                            //graph view with only one step
                            GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);
                            GraphDataSettings gSettings = gView.DataSettings as GraphDataSettings;

                            if (gSettings != null)
                            {
                                gSettings.AddZone(((IResultsZoneMain)zone).Id);
                            }

                            this.AddView(gView);
                        }
                    }
                }
                else if (viewTypeForCreatingViews != ResultsDocDefaultViewType.NoSpreadsheetsAndGraphs
                      && viewTypeForCreatingViews != ResultsDocDefaultViewType.NoViews)
                {
                    // All remaining layouts, except NoSpreadsheetsAndGraphs and NoViews, give each
                    // selected zone a spreadsheet followed by a single-zone graph;
                    // LastZoneSpreadsheetAndGraph starts at the last index, every other layout at
                    // index 0.
                    int firstStep = viewTypeForCreatingViews == ResultsDocDefaultViewType.LastZoneSpreadsheetAndGraph ? stepCount - 1 : 0;

                    // FirstZoneSpreadsheetAndGraph stops at index 0; the others run to the last
                    // zone.
                    int lastStep = viewTypeForCreatingViews == ResultsDocDefaultViewType.FirstZoneSpreadsheetAndGraph ? 0 : stepCount - 1;
                    // FirstAndLastZoneSpreadsheetAndGraph steps by count minus one, clamped to at
                    // least 1. Example: 5 zones visit indices 0 and 4; 2 zones visit 0 and 1; 1
                    // zone visits only 0.
                    int stepinc = viewTypeForCreatingViews == ResultsDocDefaultViewType.FirstAndLastZoneSpreadsheetAndGraph ? Math.Max(1, ((IResultsFileMain)this.Results).Count - 1) : 1;

                    // Layouts not named above step through every zone from 0 to stepCount - 1.
                    for (int stepIndex = firstStep; stepIndex <= lastStep; stepIndex += stepinc)
                    {
                        IResultsZone zone = ((IResultsFileMain)this.Results)[stepIndex];
                        if (((IResultsFileEx)this.Results).ShouldAddView(zone))
                        {
                            SpreadsheetViewSettings sViewSettings = (SpreadsheetViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Sheet);
                            sViewSettings.ZoneId = ((IResultsFileMain)this.Results)[stepIndex].Id;
                            this.AddView(sViewSettings);

                            GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);
                            GraphDataSettings gSettings = gView.DataSettings as GraphDataSettings;

                            if (gSettings != null)
                            {
                                gSettings.AddZone(((IResultsFileMain)this.Results)[stepIndex].Id);
                            }

                            this.AddView(gView);
                        }
                    }
                }
            }

            // add requested additional views
            for (int i = 0; i < defaultViews.AdditionalViews.Count; i++)
            {
                // Requested extra view types are appended after the per-zone views, in the order
                // given.
                AppViewType type = defaultViews.AdditionalViews[i];
                IAppViewSettings viewSettings = CreateViewSettings(type);
                this.AddView(viewSettings);
            }

            // add additional analysis-specific views
            if( Results != null)
            {
                // The analysis-specific settings are keyed by results file, so only those
                // registered for this document's own results file are added.
                if (defaultViews.AdditionalViewSettings.ContainsKey(Results))
                {
                    foreach (IAppViewSettings viewSettings in defaultViews.AdditionalViewSettings[Results])
                    {
                        this.AddView(viewSettings);
                    }
                }
            }

            // show experiement view by default
            if (this.Views.Count == 0)
            {
                // This branch runs only when no view was added above: report documents get a
                // Report view, others one empty graph, so the final activation of the last view
                // always has a view to pick.
                if (this.IsReportDoc)
                {
                    ReportViewSettings reportViewSettings = (ReportViewSettings)GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Report);
                    AddView(reportViewSettings);
                }
                else
                {
                    GraphViewSettings gView = (GraphViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Graph);
                    this.AddView(gView);
                }
            }

            // Activate the last view added.
            this.ActiveView = this.Views[this.Views.Count - 1];
            }
        }

        /// <summary>
        /// Determines the types of views we allow the user to add to this document based
        /// on some stuff going on inside
        /// </summary>
        /// <returns></returns>
        public override List<int> AllowedNewViewTypes()
        {
            // Returns the view types a user may add: nothing without results or for experiment
            // documents; otherwise Report always, Graph unless this is a report document, and
            // Sheet only when it is neither an overlay nor a report document. Example: an overlay
            // document allows Graph and Report.
            lock(key) {
            List<int> newViewTypes = new List<int>();

            if (this.Results != null && !this.IsExperimentDoc)
            {
                if (!IsReportDoc)
                {
                    newViewTypes.Add((int)AppViewType.Graph);
                }

                if (!IsOverlayDoc && !IsReportDoc)
                {
                    newViewTypes.Add((int)AppViewType.Sheet);
                }

                newViewTypes.Add((int)AppViewType.Report);
            }

            return newViewTypes;
            }
        }

        /// <summary>
        /// Determine if we're allowed to remove this view
        /// </summary>
        /// <returns></returns>
        public override bool CanRemoveView(IAppViewSettings view)
        {
                // Adds per-kind rules on top of the base check: report documents keep their Report
                // views, overlay documents keep their last view, and other documents keep
                // experiment-type views and any view that is running.
                lock (key)
                {
                    if (IsReportDoc)
                    {
                        return base.CanRemoveView(view) && !(view.Type == (int)AppViewType.Report);
                    }
                    else if (IsOverlayDoc)
                    {
                        return base.CanRemoveView(view) && Views.Count > 1;
                    }
                    else
                    {
                        // These three types are the experiment-type views; AddMissingRequiredViews
                        // also treats them as the required first view.
                        bool excludedView = view.Type == (int)AppViewType.ExperimentDetails || view.Type == (int)AppViewType.ExpressSpectrum || view.Type == (int)AppViewType.SimpleStep;
                        return base.CanRemoveView(view) && !excludedView && !view.IsRunning;
                    }
                }
        }

        /// <summary>
        /// Ask if we really want to add a view for this item.
        /// The primary excuse to have this is the detection error zones.
        /// We also don't allow the addition if we are doing analysis on this document.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool ShouldAddView(object o)
        {
            // False for anything that is not a zone and for a document without results; otherwise
            // the results file decides.
            lock(key)              
            {
                bool shouldAddView = false;

                if (o is IResultsZone && Results != null)
                {
                    shouldAddView = ((IResultsFileEx)Results).ShouldAddView(o as IResultsZone);
                }

                return shouldAddView;
            }
        }

        /// <summary>
        /// Remove a view from the model.  For Postexpressed result files, remove
        /// a specific zone first.  This is a View-Model cross cutting action since
        /// we have no such thing as a physical graph model or spreadsheet model.
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        public override bool RemoveView(IAppViewSettings view)
        {
                // Removes a view only after AllowRemoveView agrees; a report removal is logged,
                // and when the base removal succeeds the views associated with it are removed as
                // well.
                if (!AllowRemoveView(view))
                {
                    return false;
                }

                if (view is ReportViewSettings)
                {
                    // The logged title is empty when the report has no physical view.
                    string eventLogMsg = String.Format(Trios.Properties.Resources.NotifyReportTabRemoved, (view.PhysicalView != null ? view.PhysicalView.Title : String.Empty));

                    // Add a new record to the results log
                    AddResultsLogRecord(ResultsLogItemType.Event, (ushort)ResultsLogMessages.ReportTabRemoved, eventLogMsg, String.Empty);
                }

                // The log record is written before this call, so it is recorded even if the base
                // then refuses the removal.
                bool removedView = base.RemoveView(view);

                if (removedView)
                {
                    RemoveRelatedViews(view);
                }

                return removedView;
            }

        /// <summary>
        /// Confirm we want to remove the view
        /// </summary>
        /// <param name="view"></param>
        /// <returns></returns>
        private bool AllowRemoveView(IAppViewSettings view)
        {
            // Non-report views are always allowed. A dirty report tab that asks to be prompted
            // shows Yes/No/Cancel: Cancel keeps the view, Yes issues the SaveReportTemplate
            // command and then allows removal, No allows removal without saving.
            bool result = true;
            ReportViewSettings reportSettings = view as ReportViewSettings;
            if (reportSettings != null)
            {
                IReportTab reportTab = view.PhysicalView as IReportTab;

                if (reportTab.IsDirty && reportTab.PromptOnCloseDirty)
                {
                    DialogResult dialogResult = TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Trios.Properties.Resources.CloseReportViewTitle, Trios.Properties.Resources.PromptSaveTemplateForReport, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
                                                    () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_OptionsDialog_ResultsDoc_PromptSaveTemplateForReport());
                    if (dialogResult == DialogResult.Cancel)
                    {
                        result = false;
                    }
                    else if (dialogResult == DialogResult.Yes)
                    {
                        // This will kick off the save command
                        ICmdConsumer cmdConsumer = CalroVex.Utils.MainApp.App as ICmdConsumer;
                        if (cmdConsumer != null)
                        {
                            cmdConsumer.HandleCmd(new MenuItemWrapper("SaveReportTemplate"));
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Remove the related views
        /// </summary>
        /// <param name="view"></param>
        private void RemoveRelatedViews(IAppViewSettings view)
        {
            // Related views are gathered from both visible and hidden views and removed through
            // base.RemoveView, so they get no prompt, no log record and no search for views
            // related to them in turn.
            List<IAppViewSettings> relatedViews = new List<IAppViewSettings>();

            FindRelatedViews(view, relatedViews, this.Views);
            FindRelatedViews(view, relatedViews, this.HiddenViews);

            for (int i = relatedViews.Count - 1; i >= 0; --i)
            {
                base.RemoveView(relatedViews[i]);
            }
        }

        /// <summary>
        /// Find related ViewSettings
        /// </summary>
        /// <param name="view"></param>
        /// <param name="relatedViews"></param>
        /// <param name="viewList"></param>
        private static void FindRelatedViews(IAppViewSettings view, List<IAppViewSettings> relatedViews, List<IAppViewSettings> viewList)
        {
            // A view counts as related when it implements IAppViewSettingsState and its non-empty
            // AssociatedViewId equals the removed view's id; matches are appended to the caller's
            // list without clearing it.
            foreach (IAppViewSettings viewSetting in viewList)
            {
                IAppViewSettingsState hasAssociatedView = viewSetting as IAppViewSettingsState;
                if (hasAssociatedView != null)
                {
                    if (hasAssociatedView.AssociatedViewId != Guid.Empty && hasAssociatedView.AssociatedViewId == view.Id)
                    {
                        relatedViews.Add(viewSetting);
                    }
                }
            }
        }

        #region AppDocBase

        #region ICloneable
        /// <summary>
        /// An override of the base class has been added to handle the extended functionality that includes
        /// the Doc's Analyses ResultsDoc's CopyFrom.  No Graphic updates are required in when calling this version so
        /// we simply handle the extended functionality needed and pass the rest off to base class to handle.
        /// </summary>
        /// <param name="o"></param>
        public override void CopyFrom(object o)
        {
            // Rejects a null source through CheckParameter before the base copy, under this
            // document's lock.
            lock(key) {
            CheckParameter.ForNull(o, null);

            base.CopyFrom(o);
            }
        }

        /// <summary>
        /// An override of the base class has been added to handle the extended functionality that includes
        /// the Doc's Analyses ResultsDoc's CopyFrom.
        /// </summary>
        /// <param name="o"></param>
        /// <param name="newResults"></param>        
        public override void CopyFrom(object o, IResultsFile newResults)
        {
            // Same as the single-argument CopyFrom, with the new results file passed on to the
            // base.
            lock(key)
            {
                CheckParameter.ForNull( o, null );

                base.CopyFrom(o, newResults);
            }
        }

        /// <summary>
        /// Clone the doc
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // Copies into a new document built by the parameterless constructor; unlike
            // CloneAsNewExperiment, the copy is not reset to its pre-run state.
            lock(key) {
            ResultsDoc model = new ResultsDoc();
            model.CopyFrom(this);
            return model;
            }
        }
        #endregion ICloneable

        /// <summary>
        /// Text representation of the results, either per spreadsheet view or per requested step.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="formatProvider"></param>
        /// <returns></returns>
        public override string ToString(string format, IFormatProvider formatProvider)
        {
            // The format is a list of fields split on '#': fields 0 and 1 go to the base text, 2
            // is the US-format flag, 3 chooses spreadsheet mode, 4 and 5 are parsed, 6 chooses all
            // LIMS export variables, and fields from 7 on are zone indices; missing fields default
            // to true, and a null format returns an empty string.
            if (format == null)
                return "";

            // c is the number of fields, one more than the upper bound of the split array.
            string[] s = format.Split(new char[] { '#' });
            int c = s.GetUpperBound(0) + 1;

            // A comma separator is used when the format contains the text of
            // TextColumnSeparator.Comma anywhere; otherwise columns are separated by tabs.
            char sep = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';

            StringBuilder sb = new StringBuilder(base.ToString(format, formatProvider));

            if (Results != null)
            {
                // Boolean.Parse throws on any field that is not True or False text, so malformed
                // flags fail the whole call.
                bool usFormat = c > 2 ? Boolean.Parse(s[2]) : true;

                bool spreadsheet = c > 3 ? Boolean.Parse(s[3]) : true;
                bool allTableVariables = c > 4 ? Boolean.Parse(s[4]) : true;
                bool VisibleVariablesOnly = c > 5 ? Boolean.Parse(s[5]) : true;
                bool UseAllVariables = c > 6 ? Boolean.Parse(s[6]) : true;

                if (spreadsheet)
                {
                    for (int i = 0; i < Views.Count; i++)
                    {
                        if (Views[i].Type == (int)AppViewType.Sheet)
                        {
                            SpreadsheetViewSettings sViewSettings = Views[i] as SpreadsheetViewSettings;

                            if (sViewSettings != null)
                            {
                                // In spreadsheet mode each spreadsheet view contributes the text
                                // of its own zone, in view order.
                                int zoneIndex = ((IResultsFileMain)this.Results).IndexOf(sViewSettings.ZoneId);

                                // A spreadsheet without procedure settings gets default column
                                // settings written into the view itself, so this export changes
                                // the view settings.
                                if (sViewSettings.DataProcedureSettings == null)
                                {
                                    sViewSettings.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(((IResultsFileMain)this.Results)[zoneIndex]);
                                }

                                // With UseAllVariables the LIMS export columns of the zone are
                                // used; otherwise the spreadsheet's own columns, including name
                                // and unit overrides.
                                List<IVariableDisplay> variables = UseAllVariables ? GetAllVisibleVariablesForZone(zoneIndex) : GetVariablesFromView(sViewSettings);

                                sb.Append(((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).GetText(base.VariablePreferences, variables, sep, usFormat, UseAllVariables));
                            }
                        }
                    }
                }
                else
                {
                    // Zone mode reads indices from field 7 onwards. Example:
                    // x#y#True#False#True#True#False#0#2 writes zones 0 and 2 with their displayed
                    // variables in US format.
                    for (int i = 7; i < c; ++i)
                    {
                        int zoneIndex;
                        // A field that does not parse leaves zoneIndex at 0, so it writes zone 0.
                        Int32.TryParse(s[i], out zoneIndex);

                        List<IVariableDisplay> variables = UseAllVariables ? GetAllVisibleVariablesForZone(zoneIndex) : GetDisplayedVariablesForZone(zoneIndex);

                        sb.Append(((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).GetText(base.VariablePreferences, variables, sep, usFormat, UseAllVariables));
                    }
                }
            }

            return sb.ToString();
        }
        /// <summary>
        /// Parses the format exactly as ToString does, but each zone is written to the given writer
        /// through WriteText instead of being collected into one string.
        /// </summary>
        public override void ExportToText(string format, IFormatProvider formatProvider, StreamWriter writer)
        {
            if (format == null)
                return;

            // The field layout is the same as in ToString: flags at 2 to 6, zone indices from 7.
            string[] s = format.Split(new char[] { '#' });
            int c = s.GetUpperBound(0) + 1;

            char sep = format.Contains(TextColumnSeparator.Comma.ToString()) ? ',' : '\t';
            StringBuilder sb = new StringBuilder(base.ToString(format, formatProvider));
            if (Results != null)
            {
                bool usFormat = c > 2 ? Boolean.Parse(s[2]) : true;

                bool spreadsheet = c > 3 ? Boolean.Parse(s[3]) : true;
                bool allTableVariables = c > 4 ? Boolean.Parse(s[4]) : true;
                bool VisibleVariablesOnly = c > 5 ? Boolean.Parse(s[5]) : true;
                bool UseAllVariables = c > 6 ? Boolean.Parse(s[6]) : true;
                if (spreadsheet)
                {
                    for (int i = 0; i < Views.Count; i++)
                    {
                        if (Views[i].Type == (int)AppViewType.Sheet)
                        {
                            SpreadsheetViewSettings sViewSettings = Views[i] as SpreadsheetViewSettings;

                            if (sViewSettings != null)
                            {
                                int zoneIndex = ((IResultsFileMain)this.Results).IndexOf(sViewSettings.ZoneId);

                                if (sViewSettings.DataProcedureSettings == null)
                                {
                                    sViewSettings.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(((IResultsFileMain)this.Results)[zoneIndex]);
                                }

                                List<IVariableDisplay> variables = UseAllVariables ? GetAllVisibleVariablesForZone(zoneIndex) : GetVariablesFromView(sViewSettings);

                                ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).WriteText(base.VariablePreferences, variables, sep, usFormat, UseAllVariables, writer);
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 7; i < c; ++i)
                    {
                        int zoneIndex;
                        Int32.TryParse(s[i], out zoneIndex);

                        List<IVariableDisplay> variables = UseAllVariables ? GetAllVisibleVariablesForZone(zoneIndex) : GetDisplayedVariablesForZone(zoneIndex);

                        ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).WriteText(base.VariablePreferences, variables, sep, usFormat, UseAllVariables, writer);
                    }
                }
            }
        }

        /// <summary>
        /// One entry per persisted column, in column order; a column with an empty variable id
        /// yields a null entry.
        /// </summary>
        private List<IVariableDisplay> GetVariablesFromView(SpreadsheetViewSettings settings)
        {
            List<IVariableDisplay> variables = new List<IVariableDisplay>();
            // Settings that are not SpreadsheetDataProcedureSettings give an empty list.
            SpreadsheetDataProcedureSettings sheetProcedureSettings = settings.DataProcedureSettings as SpreadsheetDataProcedureSettings;
            if (sheetProcedureSettings != null)
            {
                foreach (ColumnDataPersist columnData in sheetProcedureSettings.ColumnSettings)
                {
                    variables.Add(MakeVariableOverride(columnData));
                }
            }

            return variables;
        }


        /// <summary>
        /// Uses the first spreadsheet showing the zone; when there is none, temporary spreadsheet
        /// settings with default columns are built, never added to the document, and their
        /// displayed variables are used, so no column overrides apply.
        /// </summary>
        private List<IVariableDisplay> GetDisplayedVariablesForZone(int zoneIndex)
        {
            IResultsZone zone = ((IResultsFileMain)this.Results)[zoneIndex];

            List<IVariableDisplay> variables;

            SpreadsheetViewSettings sheetData = FindSpreadsheetForZone(zone);
            if (sheetData == null)
            {
                // create a temporary view data
                sheetData = (SpreadsheetViewSettings)this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Sheet);
                sheetData.ZoneId = ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).Id;
                sheetData.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(zone);

                variables = GetVariablesFromDefaults(sheetData);
            }
            else
            {
                // An existing spreadsheet lacking procedure settings gets default columns stored
                // into it before its columns are read.
                if (sheetData.DataProcedureSettings == null)
                    sheetData.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(zone);

                variables = GetVariablesFromView(sheetData);
            }

            return variables;
        }
        /// <summary>
        /// Selects the zone matrix variables that meet the LimsExportColumn criterion and resolves
        /// each id through VariablesHandler, in matrix order.
        /// </summary>
        private List<IVariableDisplay> GetAllVisibleVariablesForZone(int zoneIndex)
        {
            IResultsZone zone = ((IResultsFileMain)this.Results)[zoneIndex];

            List<IVariableDisplay> variables = new List<IVariableDisplay>();
            List<Guid> variableIds = ((IResultsZoneMain)zone).Matrix.GetVariables(ResultsVariableCriteria.LimsExportColumn, false);

            for (int i = 0; i < variableIds.Count; i++)
            {
                variables.Add(VariablesHandler.GetVariable(variableIds[i]));
            }

            return variables;
        }

        /// <summary>
        /// Resolves the DisplayedVariables ids of default spreadsheet settings; no column overrides
        /// are applied here.
        /// </summary>
        private List<IVariableDisplay> GetVariablesFromDefaults(SpreadsheetViewSettings settings)
        {
            List<IVariableDisplay> variables = new List<IVariableDisplay>();
            SpreadsheetDataProcedureSettings sheetProcedureSettings = settings.DataProcedureSettings as SpreadsheetDataProcedureSettings;

            if (sheetProcedureSettings != null)
            {
                List<Guid> variableIDs = sheetProcedureSettings.DisplayedVariables;

                for (int i = 0; i < variableIDs.Count; i++)
                {
                    variables.Add(VariablesHandler.GetVariable(variableIDs[i]));
                }
            }

            return variables;
        }

        /// <summary>
        /// Returns the first spreadsheet view in view order whose ZoneId matches the zone, or null
        /// when none does.
        /// </summary>
        private SpreadsheetViewSettings FindSpreadsheetForZone(IResultsZone zone)
        {
            SpreadsheetViewSettings sheetData = null;

            for (int i = 0; i < Views.Count; i++)
            {
                if (Views[i].Type == (int)AppViewType.Sheet)
                {
                    SpreadsheetViewSettings cur = Views[i] as SpreadsheetViewSettings;

                    if (cur != null)
                    {
                        if (cur.ZoneId == ((IResultsZoneMain)zone).Id)
                        {
                            sheetData = cur;
                            break;
                        }
                    }
                }
            }

            return sheetData;
        }
        #endregion

        #region Procedure Support
        /// <summary>
        /// Loads a procedure file and attaches it to the experiment view.
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns>An error message, or empty on success</returns>
        public string LoadProcedureDocument(string fullFileName)
        {
            // Loads a procedure file and attaches it to this document's experiment view; the
            // result is an error message, or whatever AttachProcedure returns when loading
            // succeeds.
            string message;
            try
            {
                if (File.Exists(fullFileName))
                {
                    ProcedureDoc newProcedureDoc = new ProcedureDoc();
                    ((AppDocBase)newProcedureDoc).FileName = fullFileName;
                    // The loaded procedure document is disposed when this block ends, after
                    // AttachProcedure has returned.
                    using (ProcedureDoc procedureDoc = newProcedureDoc)
                    {
                        FastSerializationLog log = new FastSerializationLog();
                        // Load reports failure through its return value; a failed load gives the
                        // FailedToLoad message.
                        if (((AppDocBase)procedureDoc).Load(log))
                        {
                            message = AttachProcedure(procedureDoc);
                        }
                        else
                        {
                            message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileFailedToLoad, fullFileName);
                        }
                    }
                }
                else
                {
                    message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileNotExist, fullFileName);
                }
            }
            catch (ArgumentException)
            {
                // Only ArgumentException, raised for invalid file names, is turned into a message;
                // any other exception reaches the caller.
                message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileNameInvalid, fullFileName);
            }
            return message;
        }

        /// <summary>
        /// Attaches the procedure to the experiment view of this document.
        /// </summary>
        /// <param name="procedureDoc"></param>
        /// <returns>An error message, or empty on success</returns>
        public string AttachProcedure(ProcedureDocBase procedureDoc)
        {
            // Attaches through the physical tab of the experiment view: ExperimentTab for
            // ExperimentDetailsViewSettings, SimpleStepTab for SimpleStepViewSettings, and a
            // no-tab message when the view has no such tab.
            string message = string.Empty;
            // ExperimentView searches only ExperimentDetails and ExpressSpectrum view types.
            IAppViewSettings experimentView = ExperimentView;
            if (experimentView is ExperimentDetailsViewSettings)
            {
                ExperimentTab experimentTab = experimentView.PhysicalView as ExperimentTab;
                if (experimentTab != null)
                {
                    message = experimentTab.AttachProcedure(procedureDoc);
                }
                else
                {
                    message = Trios.Properties.Resources.AttachProcedureFailedNoTab;
                }
            }
            else if (experimentView is SimpleStepViewSettings)
            {
                SimpleStepTab simpleStepTab = experimentView.PhysicalView as SimpleStepTab;
                if (simpleStepTab != null)
                {
                    message = simpleStepTab.AttachProcedure(procedureDoc);
                }
                else
                {
                    message = Trios.Properties.Resources.AttachProcedureFailedNoTab;
                }
            }
            // With no experiment view, or settings of another kind, nothing is attached and the
            // empty string is returned.
            return message;
        }

        /// <summary>
        /// Checks that a procedure file exists, loads and fits the current instrument.
        /// </summary>
        /// <param name="fullFileName"></param>
        /// <returns>An error message, or empty if the procedure is valid</returns>
        public static string ValidateProcedureDocument(string fullFileName)
        {
            // Checks that the file exists, loads and that the current instrument can load its
            // instrument type, returning the first failing message or an empty string.
            string message = string.Empty;
            try
            {
                if (File.Exists(fullFileName))
                {
                    ProcedureDoc newProcedureDoc = new ProcedureDoc();
                    ((AppDocBase)newProcedureDoc).FileName = fullFileName;
                    using (ProcedureDoc procedureDoc = newProcedureDoc)
                    {
                        FastSerializationLog log = new FastSerializationLog();
                        if (((AppDocBase)procedureDoc).Load(log))
                        {
                            IHasInstrument hasInstrument = EuphylliaAppWrap.Instance;
                            // When no application instance is available, the instrument check is
                            // skipped and a file that loads is reported as valid.
                            if (hasInstrument != null)
                            {
                                if (!hasInstrument.CanLoadProcedure(procedureDoc.InstrumentType))
                                {
                                    message = string.Format(Trios.Properties.Resources.CommandLineProcedureInvalidInstrumentType, fullFileName);
                                }
                            }
                        }
                        else
                        {
                            message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileFailedToLoad, fullFileName);
                        }
                    }
                }
                else
                {
                    message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileNotExist, fullFileName);
                }
            }
            catch (ArgumentException)
            {
                message = string.Format(Trios.Properties.Resources.CommandLineProcedureFileNameInvalid, fullFileName);
            }
            return message;
        }
        #endregion Procedure Support

        /// <summary>
        /// Report documents never allow removing all views but one; every other document allows it,
        /// whatever view is given.
        /// </summary>
        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            lock (key)
            {
                return !IsReportDoc;
            }
        }

        #region ICmdConsumer
        /// <summary>
        /// The ICmdConsumer methods here do nothing and return false or null under the lock; they
        /// are virtual so a subclass can handle these commands.
        /// </summary>
        public virtual bool SelectedItemChanged(MenuItemWrapper mi)
        {
            lock(key) {
            return false;
            }
        }

        public virtual bool ValueEdited(MenuItemWrapper mi)
        {
            lock(key) {
            return false;
            }
        }

        public virtual bool BeforeDropDown(MenuItemWrapper mi)
        {
            lock(key) {
            return false;
            }
        }

        public virtual bool ColorPicked(MenuItemWrapper mi, System.Drawing.Color color)
        {
            lock(key) {
            return false;
            }
        }

        public virtual LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            lock(key) {
            return null;
            }
        }
                #region Data, Graph, Spreadsheet Commands
        /// <summary>
        /// Remove the zone from the graph data settings.
        /// </summary>
        /// <param name="zoneId"></param>
        /// <param name="graphDataSettings"></param>
        internal void RemoveZoneFromGraph(Guid zoneId, GraphDataSettings graphDataSettings)
        {
            // A null graph settings object is ignored by this and the two methods below.
            if(graphDataSettings != null)
            {
                graphDataSettings.RemoveZone(zoneId);
            }

        }
        /// <summary>
        /// Remove all zones from the graph data settings
        /// </summary>
        internal void RemoveAllZonesFromGraph(GraphDataSettings graphDataSettings)
        {
            if (graphDataSettings != null)
            {
                graphDataSettings.RemoveAllZones();
            }
        }

        internal void RemoveAllZonesFromGraphExceptThis(GraphDataSettings graphDataSettings)
        {
            if (graphDataSettings != null)
            {
                // Passes this document to RemoveAllZones; which zones stay is decided inside
                // GraphDataSettings.
                graphDataSettings.RemoveAllZones( this ); 
            }
        }
        /// <summary>
        /// Remove all data from the file that contains the zone.
        /// For instruments with multiple zones that potentially have
        /// a single geometry, remove all of those
        /// sweeps from all of the graphs.
        /// </summary>
        /// <param name="zoneId"></param>
        /// <param name="graphDataSettings"></param>
        internal void RemoveFileFromGraph(Guid zoneId, GraphDataSettings graphDataSettings)
        {
            // Removes every zone of the results file that owns zoneId. Example: if the zone
            // belongs to a three-step file, all three zone ids are passed to RemoveZones, even
            // those not on the graph.
            if(graphDataSettings != null)
            { 
                IResultsZone zone;
                // The owning document may be this one or any other open document known to the
                // results manager; when none is found nothing is removed.
                ResultsDoc doc = EuphylliaAppWrap.Instance.ResultsManager.Find(zoneId, out zone);

                if (doc != null)
                {
                    // remove any succession of zone ids from the doc
                    List<Guid> ids = new List<Guid>(((IResultsFileMain)doc.Results).Count);

                    for (int i = 0; i < ((IResultsFileMain)doc.Results).Count; ++i)
                    {
                        ids.Add(((IResultsZoneMain)((IResultsFileMain)doc.Results)[i]).Id);
                    }

                    // RemoveZones returns only the ids that were actually on the graph.
                    List<Guid> removed = graphDataSettings.RemoveZones(ids);

                    // Log records are written only when the removed zones belong to this document,
                    // one per removed zone, named after the zone.
                    if (doc == this)
                    {
                        // remember, this doc is our current doc, so display a log message..
                        foreach (Guid guid in removed)
                        {
                            AddResultsLogRecord(ResultsLogItemType.Config, (ushort)ResultsLogMessages.StepDeletedFromGraph, Trios.Properties.Resources.ResultsLogDeleteStepFromGraph,
                                ((IResultsZoneMain)GetZone(guid)).Name);
                        }
                    }
                }
            }
        }
        #endregion Data, Graph, Spreadsheet Commands
        #endregion ICmdConsumer

        #region Base Class Overrides
        /// <summary>
        /// Decides whether a modified step may still run: the experiment tab validates the step,
        /// and only if it passes and asks for an instrument check does the application instrument
        /// run CheckCanRun on the results.
        /// </summary>
        protected override void CheckCanRunStepIfModifiedMethod(IProcedure step, CheckCanRunStepResult result)
        {
            // A document without an instrument is rejected by CheckParameter before anything else.
            CheckParameter.ForNull(Instrument, null);
            string message = "";
            bool checkInstrument = false;
            IInstrumentRunExtended instrumentRun = EuphylliaAppWrap.Instance.Instrument as IInstrumentRunExtended;
            bool canRun = true;
            // Without an IExperimentTab the step is allowed with an empty message, and no
            // instrument check is made.
            IExperimentTab experimentTab = ExperimentView.PhysicalView as IExperimentTab;
            if (experimentTab != null)
            {
                canRun = experimentTab.ValidateProcedureIfModified(step, true, out message, out checkInstrument);
            }
            if (canRun && checkInstrument && instrumentRun != null)
            {
                canRun = instrumentRun.CheckCanRun(Results, false, out message);
            }
            // The message comes from the last check that ran, so an instrument failure replaces
            // any message from the tab.
            result.CanRun = canRun;
            result.Message = message;
        }

        /// <summary>
        /// Returns the first ExperimentDetails view, or the first ExpressSpectrum view when there
        /// is none, or null when neither exists.
        /// </summary>
        protected CalroVex.Utils.IAppViewSettings ExperimentView
        {
            get
            {
                CalroVex.Utils.IAppViewSettings viewSetting = FindFirstView((int)AppViewType.ExperimentDetails);

                return viewSetting != null ? viewSetting : FindFirstView((int)AppViewType.ExpressSpectrum);
            }
        }

        #endregion

        #region ISerializable Members
        /// <summary>
        /// Dispose our copy of our preferences
        /// </summary>
        /// <param name="isDisposing"></param>
        protected override void Dispose(bool isDisposing)
        {
            // A second Dispose returns at once, so the base is disposed only once through this
            // override.
            if (alreadyDisposed)
            { // do nothing if we've already gotten rid of the good stuff
                return;
            }

            // The preferences wrapper is dropped only on an explicit dispose, not from a finalizer
            // call.
            if (isDisposing)
            {
                _preferencesWrapper = null;
            }

            base.Dispose(isDisposing);
        }
        #endregion ISerializable Members

        #region Event Handler Overrides
        protected override void OnViewChanged(SingleEventArgs e)
        {
            // Only data-part changes are handled: a changed spreadsheet pulls graph variables for
            // its zone, a changed graph pushes its variables to the spreadsheets showing its
            // zones; the base handler runs afterwards in every case.
            AppViewSettingsEventArgs viewSettingsEventArgs = e as AppViewSettingsEventArgs;

            if (viewSettingsEventArgs != null)
            {
                if (viewSettingsEventArgs.Part == AppViewSettingsPart.Data)
                {
                    SpreadsheetViewSettings spreadsheetViewSettings = viewSettingsEventArgs.ViewSettings as SpreadsheetViewSettings;
                    if (spreadsheetViewSettings != null)
                    {
                        OnSpreadsheetViewAddedOrChanged(spreadsheetViewSettings);
                    }
                    else
                    {
                        GraphViewSettings graphViewSettings = viewSettingsEventArgs.ViewSettings as GraphViewSettings;
                        if (graphViewSettings != null)
                        {
                            OnGraphVariablesChanged(graphViewSettings);
                        }
                    }
                }
                else if (viewSettingsEventArgs.Part == AppViewSettingsPart.Data)
                {
                    SpreadsheetViewSettings spreadsheetViewSettings = viewSettingsEventArgs.ViewSettings as SpreadsheetViewSettings;
                    if (spreadsheetViewSettings != null)
                    {
                        OnSpreadsheetViewAddedOrChanged(spreadsheetViewSettings);
                    }
                }
            }

            // The base notification runs after the spreadsheet updates, so its listeners see the
            // updated columns.
            base.OnViewChanged(e);
        }

        /// <summary>
        /// Newly added views go through the same dispatch as data changes: a spreadsheet pulls
        /// graph variables and a graph pushes its own.
        /// </summary>
        protected override void OnViewAdded(IAppViewSettings viewAdded)
        {

            SpreadsheetViewSettings spreadsheetViewSettings = viewAdded as SpreadsheetViewSettings;
            if (spreadsheetViewSettings != null)
            {
                OnSpreadsheetViewAddedOrChanged(spreadsheetViewSettings);
            }
            else
            {
                GraphViewSettings graphViewSettings = viewAdded as GraphViewSettings;
                if (graphViewSettings != null)
                {
                    OnGraphVariablesChanged(graphViewSettings);
                }
            }
        }
        #endregion Event Handler Overrides
        #region Some Backup related functions
        /// <summary>
        /// A sample flagged with SampleResetRunNumber makes the results manager adjust the counter
        /// with true and clears the flag, so the reset applies once; otherwise, or without a
        /// sample, false is passed.
        /// </summary>
        protected override void AdjustFileCounter()
        {
            if (((IHasSample)Results).Sample != null && ((IHasSample)Results).Sample.SampleResetRunNumber)
            {
                EuphylliaAppWrap.Instance.ResultsManager.AdjustFileCounter(true);
                ((IHasSample)Results).Sample.SampleResetRunNumber = false;
            }
            else
            {
                EuphylliaAppWrap.Instance.ResultsManager.AdjustFileCounter(false);
            }
        }


        #endregion Some Backup related functions
        #region ResultsDocBase overrides
        /// <summary>
        /// Do anything necessary for dealing with overlay imports.  Basically,
        /// we need to make a copy of the result file so we can trick it into
        /// thinking the real one will always be around durring the write.
        /// </summary>
        protected override void BeforeWrite()
        {
            // foreign results must still exist when writing an overlay file
            // so we copy them into this overlay file temporarily
            if (this.IsOverlayDoc)
            {
                // Foreign zones are zones shown on graph views that belong neither to this
                // document nor to its existing foreign results.
                List<SelectedItem> items = GetForeignZones();

                // safety measure here to clear the import results just in case the
                // afterwrite didn't get called for some reason
                _foreignResultsImportedForWrite.Clear();
                // All six id lists are emptied together so their indices stay paired.
                _adjustedZoneFromIds.Clear();
                _adjustedZoneToIds.Clear();
                _adjustedFileFromIds.Clear();
                _adjustedFileToIds.Clear();
                _adjustedMatrixFromIds.Clear();
                _adjustedMatrixToIds.Clear();

                // The overlay takes the instrument type of the first foreign file whose type is
                // known. Example: foreign files of types Unknown, then X, give X.
                CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType fInstType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Unknown;

                // unique result files are detected by the first occurrence of all the zones
                // from those result files, to match the capability of ReconsileViews.
                List<IResultsFile> foreignFiles = new List<IResultsFile>();
                // Items whose owning document was not found are skipped.
                foreach (SelectedItem item in items)
                {
                    if (item.Document != null)
                    {
                        IResultsFile fr = item.Document.Results;
                        // Each foreign file is cloned once even when several of its zones are on
                        // the graphs.
                        if (!foreignFiles.Contains(fr))
                        {
                            if (fInstType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.Unknown)
                            {
                                fInstType = ((IResultsFileEx)fr).InstrumentType;
                            }
                            foreignFiles.Add(fr);

                            ICloneable c = fr as ICloneable;
                            // The clone is what gets stored in the overlay; when it is not an
                            // IResultsFile, no ids are recorded for that file.
                            IResultsFile frc = c.Clone() as IResultsFile;
                            if (frc != null)
                            {
                                base.ForeignResults.Add(frc);
                                _foreignResultsImportedForWrite.Add(frc);

                                // matrix ids for mapping.
                                for (int matrixIndex = ((IResultsFileMain)fr).Count, i = 0; i < matrixIndex; i++)
                                {
                                    // Zone i of the original is paired with zone i of the clone
                                    // for both zone and matrix ids, over the zone count of the
                                    // original.
                                    _adjustedZoneFromIds.Add(((IResultsZoneMain)((IResultsFileMain)fr)[i]).Id);
                                    _adjustedZoneToIds.Add(((IResultsZoneMain)((IResultsFileMain)frc)[i]).Id);
                                    _adjustedMatrixFromIds.Add(((IResultsZoneMain)((IResultsFileMain)fr)[i]).Matrix.Id);
                                    _adjustedMatrixToIds.Add(((IResultsZoneMain)((IResultsFileMain)frc)[i]).Matrix.Id);
                                }

                                // file ids for mapping
                                _adjustedFileFromIds.Add(((IResultsFileMain)fr).Id);
                                // The file id pair is recorded after the zone pairs, one pair per
                                // cloned file.
                                _adjustedFileToIds.Add(((IResultsFileMain)frc).Id);
                            }
                        }
                    }
                }

                ((IResultsFileEx)this.Results).InstrumentType = fInstType;
                // Metadata is refreshed after the instrument type has been set.
                this.RefreshMetadata();

                // maps all items with ids within the view settings
                List<IAppViewSettings> graphViews = GetViewsOfType((int)AppViewType.Graph);
                // Every graph view is remapped from original to cloned ids before the base writes,
                // so the saved graphs refer to the results stored inside this file.
                foreach (GraphViewSettings graphSettings in graphViews)
                {
                    // This direction passes true as the third argument; AfterWrite passes false.
                    graphSettings.AdjustZoneIds(_adjustedZoneFromIds, _adjustedZoneToIds, true);
                    graphSettings.AdjustFileIds(_adjustedFileFromIds, _adjustedFileToIds);
                    graphSettings.AdjustMatrixIds(_adjustedMatrixFromIds, _adjustedMatrixToIds);
                }

                // map references in the analysis model
                AnalysisModels.AdjustZoneIds(_adjustedZoneFromIds, _adjustedZoneToIds);
            }
            else
            {
                // For non-overlay documents, a graph that refers to any zone found neither in this
                // document nor in its analysis zones is excluded from saving, and added to
                // ExcludedViews only once.
                List<IAppViewSettings> graphViews = GetViewsOfType((int)AppViewType.Graph);
                foreach (GraphViewSettings view in graphViews)
                {
                    GraphDataSettings gs = view.DataSettings as GraphDataSettings;

                    if (gs != null)
                    {
                        // Counts down from ZoneCount - 1 to 0.
                        for (int i = gs.ZoneCount; i-- != 0; )
                        {
                            Guid zone = gs.GetZone(i);

                            if (!ContainsZone(zone) && !ContainsAnalysisZone(zone)) // being in an analysed model is OK (they are already filtered out when created)
                            {
                                if (!DocumentSaveSettings.ExcludedViews.Contains(view))
                                {
                                    DocumentSaveSettings.ExcludedViews.Add(view);
                                }
                            }
                        }
                    }

                    // Every graph gets its associated-view offset recomputed, whether or not it is
                    // excluded.
                    FixAssociatedViewForGraph(view);
                }

            }

            // Ids to ignore are set for both overlay and normal saves.
            DocumentSaveSettings.IdsToIgnore = ResultsDocAnalysisModelsHelper.GetIdsToIgnoreForSave(AnalysisModels);

            // The base write preparation runs last, after all id remapping and exclusions are in
            // place.
            base.BeforeWrite();
        }

        private void FixAssociatedViewForGraph(GraphViewSettings graphSettings)
        {
            // The offset is reset to 0 first, so graphs that are not temporary, or have no
            // associated view, always save 0.
            graphSettings.AssociatedViewOffset = 0;

            // Both the graph and its associated view must be found among the views for an offset
            // to be stored.
            if (graphSettings.IsTemporary && graphSettings.AssociatedViewId != Guid.Empty)
            {
                int index = this.GetIndexOfView(graphSettings);
                int assocIndex = this.GetIndexOfView(graphSettings.AssociatedViewId);

                if (index >= 0 && assocIndex >= 0)
                {
                    // Stored as the graph's index minus the associated view's index. Example: a
                    // graph at index 5 associated with a view at index 3 gets offset 2.
                    graphSettings.AssociatedViewOffset = index - assocIndex;
                }
            }
        }

        /// <summary>
        /// Do anything necessary for dealing with possible overlay imports.  We
        /// remove the copied results files we added earlier.
        /// </summary>
        protected override void AfterWrite()
        {
            // remove the results needed by the graph for save.
            foreach (IResultsFile rf in _foreignResultsImportedForWrite)
            {
                // The clones added by BeforeWrite are taken out of ForeignResults again; the id
                // lists are left in place until the next overlay BeforeWrite clears them.
                base.ForeignResults.Remove(rf);
            }

            // restore our ids so that our views are correct once again..
            List<IAppViewSettings> graphViews = GetViewsOfType((int)AppViewType.Graph);
            foreach (GraphViewSettings graphSettings in graphViews)
            {
                // The same lists are applied in reverse, clone ids back to original ids, with
                // false as the third argument.
                graphSettings.AdjustZoneIds(_adjustedZoneToIds, _adjustedZoneFromIds, false);
                graphSettings.AdjustFileIds(_adjustedFileToIds, _adjustedFileFromIds);
                graphSettings.AdjustMatrixIds(_adjustedMatrixToIds, _adjustedMatrixFromIds);
            }

            // restore references in the analysis model
            AnalysisModels.AdjustZoneIds(_adjustedZoneToIds, _adjustedZoneFromIds);
        }
        
        /// <summary>
        /// Removes a graph whose first zone cannot be resolved, even through the results manager,
        /// or whose procedure type is Undefined; graphs with no zones are kept.
        /// </summary>
        protected override void RemoveProhibitedLegacyViews()
        {
            List<IAppViewSettings> graphViewSettings = GetViewsOfType((int)AppViewType.Graph);
            foreach (GraphViewSettings gViewSettings in graphViewSettings)
            {
                GraphDataSettings gDataSettings = gViewSettings.DataSettings as GraphDataSettings;

                if (gDataSettings != null)
                {
                    // Only the first zone is checked; later zones do not affect the decision.
                    if (gDataSettings.ZoneCount > 0)
                    {
                        // GetZone also searches other open documents, so a graph of foreign zones
                        // survives as long as they are open.
                        IResultsZone zone = GetZone(gDataSettings.GetZone(0));
                        if (zone == null || ((IResultsZoneMain)zone).ProcedureType == ProcedureType.Undefined)
                        {
                            // RemoveView applies the usual confirmation, logging and related-view
                            // removal.
                            RemoveView(gViewSettings);
                        }
                    }
                }
            }
        }

        protected override void RemoveUnsupportedViews()
        {
            List<IAppViewSettings> resultsLogViewSettings = GetViewsOfType((int)AppViewType.ResultsLog);

            // Results log views are removed only when Guardian is active and the current user
            // lacks the ResultsLogEnabledSetting.
            if (resultsLogViewSettings.Count > 0)
            {
                // results log views are removed when the current user may not see the results log
                if (((IGuardianOverrides)EuphylliaAppWrap.Instance.Guardian).Active && !EuphylliaAppWrap.Instance.Guardian.CurrentUser.IsEnabled(SettingConstants.ResultsLogEnabledSetting))
                {
                    foreach (IAppViewSettings viewSettings in resultsLogViewSettings)
                    {
                        ResultsLogViewSettings view = viewSettings as ResultsLogViewSettings;
                        if (view != null)
                        {
                            RemoveView(view);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ensures that documents other than overlay and analysis documents start with an
        /// experiment-type view.
        /// </summary>
        protected override void AddMissingRequiredViews()
        {
            // Do not do this for overlay documents, which might not have almost any params
            // at all don't alwasy have to have GeometryParameter, for instance in submerge
            // cap itself is being treated as a geometry parameter.
            if (!this.IsOverlayDoc && !this.IsAnalysisDoc)
            {
                // Only index 0 is checked, so an experiment-type view at a later position still
                // leads to a new ExperimentDetails view being inserted in front.
                bool missingView = true;

                // insert experiment view if it isn't there already
                if (Views.Count > 0)
                {
                    if (Views[0].Type == (int)AppViewType.ExperimentDetails ||
                        Views[0].Type == (int)AppViewType.SimpleStep ||
                        Views[0].Type == (int)AppViewType.ExpressSpectrum)
                    {
                        missingView = false;
                    }
                }
                if (missingView)
                {
                    this.InsertView(CreateViewSettings(AppViewType.ExperimentDetails), 0);
                }
            }
        }

        /// <summary>
        /// Delegates to the application object, passing this document.
        /// </summary>
        protected override void FixUnusedVariables()
        {
             EuphylliaAppWrap.Instance.FixUnusedVariables(this);
        }
        /// <summary>
        /// Every tracked running view is marked not running before the map is emptied.
        /// </summary>
        protected override void ClearAllRunningViews()
        {
            foreach (IAppViewSettings curViewSettings in _runningViews.Values)
            {
                curViewSettings.IsRunning = false;
            }
            _runningViews.Clear();
        }
        #endregion ResultsDocBase overrides
        #region Validation for running
        /// <summary>
        /// Without an experiment tab the run is refused; otherwise the tab's validation result is
        /// returned.
        /// </summary>
        protected override bool ValidateParametersForRun() 
        {
            IExperimentTab experimentTab = this.ExperimentView.PhysicalView as IExperimentTab;
            if (experimentTab != null)
            {
                ushort messageId;
                string message;
                // The first argument is true only when the application is not automated.
                bool isValid = experimentTab.ValidateTab(!EuphylliaAppWrap.Instance.IsAutomated, out message, out messageId);
                // In automated mode an invalid tab is reported through a warning notification
                // without a dialog, using the tab's message and message id.
                if(!isValid && EuphylliaAppWrap.Instance.IsAutomated)
                {
                    EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Warning, messageId, message, null, false);
                }
                return isValid;
            }

            return false;
        }

        #endregion Validation for running

        #region IResultsDocOverlay
        /// <summary>
        /// Lists the distinct documents that own foreign zones on this overlay's graphs, in
        /// first-seen order; non-overlay documents and unresolved zones contribute nothing.
        /// </summary>
        public List<IResultsDoc> GetForeignResultsDocs()
        {
            List<IResultsDoc> resultsDocs = new List<IResultsDoc>();

            // safety check
            if (this.IsOverlayDoc)
            {
                List<SelectedItem> items = GetForeignZones();
                foreach(SelectedItem item in items)
                {
                    if (item.Document != null)
                    {
                        if (!resultsDocs.Contains(item.Document))
                        {
                            resultsDocs.Add(item.Document);
                        }
                    }
                }
            }

            return resultsDocs;
        }

        /// <summary>
        /// Collects one item per graph zone that is neither this document's nor already among its
        /// foreign results, resolving owner and zone through the results manager; a zone shown on
        /// two graphs appears twice.
        /// </summary>
        private List<SelectedItem> GetForeignZones()
        {
            List<SelectedItem> items = new List<SelectedItem>();

            // iterate over all zones contained in this doc or its variants
            // and find out which ones aren't ours
            List<IAppViewSettings> graphViews = GetViewsOfType((int)AppViewType.Graph);
            foreach(GraphViewSettings view in graphViews)
            {
                GraphDataSettings gs = view.DataSettings as GraphDataSettings;

                if(gs != null)
                {
                    for(int zoneCount = gs.ZoneCount, i = 0; i < zoneCount; i++)
                    {
                        Guid zone = gs.GetZone(i);

                        if(!ContainsZone(zone) && !ContainsForeignZone(zone))
                        {
                            IResultsZone resultsZone;
                            // The document may come back null when no open document holds the
                            // zone; callers check item.Document before using it.
                            ResultsDoc doc = EuphylliaAppWrap.Instance.ResultsManager.Find(zone, out resultsZone);
                            items.Add(new SelectedItem(doc, resultsZone));
                        }
                    }
                }
            }

            return items;
        }

        #endregion IResultsDocOverlay
        #region IResultsDocSpreadsheet

        /// <summary>
        /// Returns null for an empty variable id, a fresh VariableWithOverride with the persisted
        /// name, units, format or precision applied when any of those is overridden, and otherwise
        /// the handler's own variable.
        /// </summary>
        private CalroVex.CommonComponents.Variables.IVariableDisplay MakeVariableOverride(ColumnDataPersist persist)
        {
            if (persist.Variable == Guid.Empty)
            {
                return null;
            }

            if (persist.IsNameOverridden || persist.IsUnitsOverridden || persist.IsFormatOverridden || persist.IsPrecisionOverridden)
            {
                // The override starts as a copy built from the handler's variable, so the shared
                // variable is not changed.
                VariableWithOverride origVariable = VariablesHandler.GetVariable(persist.Variable) as VariableWithOverride;
                VariableWithOverride vo = new VariableWithOverride(origVariable);

                SpreadsheetColumn.MakeVariableOverride(persist, VariablesHandler, vo);

                return vo;
            }

            // If preferences have been cloned, we may well have variables in this collection that don't exist in QSP
            // in which case, we don't want to display them in Spreadsheet.
            else
                return VariablesHandler.GetVariable(persist.Variable);
        }

        /// <summary>
        /// Pushes a graph's variable list to every spreadsheet with a physical view and procedure
        /// settings whose zone the graph contains, only when graph-to-spreadsheet copying is
        /// enabled.
        /// </summary>
        private void OnGraphVariablesChanged(GraphViewSettings graphViewSettings)
        {
            if (this.AddGraphVariablesToSpreadsheet)
            {
                GraphDataSettings graphDataSettings = graphViewSettings.DataSettings as GraphDataSettings;
                GraphDataProcedureSettings graphDataProcedureSettings = graphViewSettings.DataProcedureSettings as GraphDataProcedureSettings;
                // Both the graph data settings and procedure settings must be of the graph types,
                // or nothing is updated.
                if ((graphDataSettings != null) && (graphDataProcedureSettings != null))
                {
                    List<IAppViewSettings> views = this.Views;
                    foreach (IAppViewSettings spreadsheetViewSettings in views)
                    {
                        if (spreadsheetViewSettings.Type == (int)AppViewType.Sheet && spreadsheetViewSettings.HasPhysicalView)
                        {
                            SpreadsheetDataSettings spreadsheetDataSettings = spreadsheetViewSettings.DataSettings as SpreadsheetDataSettings;
                            if (spreadsheetDataSettings != null && spreadsheetViewSettings.HasDataProcedureSettings)
                            {
                                //Update spreadsheets containing this zone
                                if (graphDataSettings.ContainsZone(spreadsheetDataSettings.ZoneId))
                                {
                                    // The variables of this one graph are used, not the union over
                                    // all graphs.
                                    Collection<Guid> displayedVariableIds = graphDataProcedureSettings.GetVariableList();
                                    UpdateSpreadsheetVariables(displayedVariableIds, spreadsheetViewSettings);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds the given variables as spreadsheet columns inside a transaction on the spreadsheet
        /// view, writing the column settings back only when columns were inserted.
        /// </summary>
        private void UpdateSpreadsheetVariables(Collection<Guid> displayedVariableIds, IAppViewSettings spreadsheetView)
        {
            using (Transaction updateSpreadsheetTransaction = Transaction.On(spreadsheetView))
            {
                // The preference is checked again inside the transaction, so a call that reaches
                // here after copying was switched off does nothing.
                if (this.AddGraphVariablesToSpreadsheet)
                {
                    // ^-- These checks need to be done within transaction to prevent the event to get executed
                    // after this object is disposed. Two different transaction for UpdateSpreadSheetVariables
                    // will merge inside EuphylliaDocument. But two diferent event handlers will not be merged
                    // and stays singular
                    if (!_inUpdateSpreadsheetVariables)
                    {
                        try
                        {
                            // Set before any column change, so a nested call caused by the change
                            // returns without doing anything.
                            _inUpdateSpreadsheetVariables = true;
                            SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings = spreadsheetView.DataProcedureSettings as SpreadsheetDataProcedureSettings;
                            if (spreadsheetDataProcedureSettings != null)
                            {
                                List<ColumnDataPersist> columnSettings = spreadsheetDataProcedureSettings.ColumnSettings;
                                // AddVariablesToColumns reports whether it inserted any column
                                // into the list.
                                bool columnsInserted = SpreadTab.AddVariablesToColumns(displayedVariableIds, columnSettings);
                                if (columnsInserted)
                                {
                                    // Assigning the list back is what stores the new columns in
                                    // the settings; it is skipped when nothing changed.
                                    spreadsheetDataProcedureSettings.ColumnSettings = columnSettings;
                                }
                            }
                        }
                        finally
                        {
                            _inUpdateSpreadsheetVariables = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes a spreadsheet from every graph showing its zone, inside a transaction on the
        /// spreadsheet view.
        /// </summary>
        private void OnSpreadsheetViewAddedOrChanged(SpreadsheetViewSettings spreadsheetView)
        {
            // ^-- These checks need to be done within transaction to prevent the event to get executed
            // after this object is disposed. Two different transaction for UpdateSpreadSheetVariables
            // will merge inside EuphylliaDocument. But two diferent event handlers will not be merged
            // and stays singular
            using (Transaction updateSpreadsheetTransaction = Transaction.On(spreadsheetView))
            {
                // Spreadsheets without a zone are skipped.
                if (this.AddGraphVariablesToSpreadsheet && spreadsheetView.ZoneId != Guid.Empty)
                {
                    Collection<Guid> displayedVariableIds = this.GetGraphVariables(spreadsheetView.ZoneId, false);
                    UpdateSpreadsheetVariables(displayedVariableIds, spreadsheetView);
                }
            }
        }
        #endregion IResultsDocSpreadsheet

        /// <summary>
        /// Returns the variables of the graphs with physical views that contain the zone, without
        /// duplicates and in first-seen order. Example: graphs listing T, H and H, V give T, H, V;
        /// with firstGraphOnly only the first matching graph's T, H.
        /// </summary>
        public Collection<Guid> GetGraphVariables(Guid zoneId, bool firstGraphOnly)
        {
            List<Guid> variableIds = new List<Guid>();

            List<IAppViewSettings> views = this.Views;
            foreach (IAppViewSettings graphTabSetting in views)
            {
                if ((graphTabSetting.Type == (int)AppViewType.Graph) && graphTabSetting.HasPhysicalView)
                {
                    GraphViewSettings graphViewSettings = graphTabSetting as GraphViewSettings;
                    GraphDataSettings graphDataSettings = graphTabSetting.DataSettings as GraphDataSettings;
                    GraphDataProcedureSettings graphDataProcedureSettings = graphTabSetting.DataProcedureSettings as GraphDataProcedureSettings;
                    if ((graphViewSettings != null) && (graphDataSettings != null) && (graphDataProcedureSettings != null))
                    {
                        // Graphs that do not contain the zone never stop the search, even with
                        // firstGraphOnly.
                        if (graphDataSettings.ContainsZone(zoneId))
                        {
                            Collection<Guid> displayedVariableIds = graphDataProcedureSettings.GetVariableList();
                            foreach (Guid displayedVariableId in displayedVariableIds)
                            {
                                if (!variableIds.Contains(displayedVariableId))
                                {
                                    variableIds.Add(displayedVariableId);
                                }
                            }
                            // The loop stops only after a graph that contained the zone has been
                            // merged.
                            if (firstGraphOnly)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            return new Collection<Guid>(variableIds);
        }

        #region Utility
        #region Running View Management

        /// <summary>
        /// Keeps one running view per type: the previous one is marked not running, then either the
        /// new view is stored and marked running, or a null view removes the entry.
        /// </summary>
        public override void SetRunningView(AppViewType viewType, IAppViewSettings view)
        {
            // A type with no entry has no previous view to reset.
            IAppViewSettings currentView = _runningViews.ContainsKey(viewType) ? _runningViews[viewType] : null;

            if (currentView != null)
            {
                currentView.IsRunning = false;
            }

            if (view == null)
            {
                _runningViews.Remove(viewType);

            }
            else
            {
                // Assigning through the indexer replaces any existing entry for the type.
                _runningViews[viewType] = view;
                view.IsRunning = true;
            }
        }

        /// <summary>
        /// Null when no view is running for the type.
        /// </summary>
        public override CalroVex.Utils.IAppViewSettings GetRunningView(CalroVex.Utils.AppViewType viewType)
        {
            return _runningViews.ContainsKey(viewType) ? _runningViews[viewType] : null;
        }

        #endregion Running View Management

        /// <summary>
        /// Exporting image in a series format. Option 1. Each image export to a file with different names 2. Export all images out to an animated Gif format
        /// This section handles exporting each image attachment to a graph, to a .tiff format.
        /// We are working off the assumption that all images are of the same type and size.
        /// </summary>
        /// <param name="pointImageList"></param>
        public void ExportImages(AttachmentList pointImageList)
        {
            // Nothing happens for a null or empty list; otherwise a save dialog is shown and each
            // image is written as its own file, or all of them as one animated GIF.
            if (pointImageList != null && pointImageList.Count > 0)  
            {
                string allFiles = Trios.Properties.Resources.Export_Filters;

                // The default name comes from a resource template filled with this document's file
                // name without extension; the dialog starts in the directory part of that name.
                string defaultName = string.Format(Trios.Properties.Resources.Export_DefaultFileName, Path.GetFileNameWithoutExtension(FileName));

                string initialDirectory = Path.GetDirectoryName(defaultName);

                int filterIndex = 0;
                int animatedGifIndex = -1;  //We default in the case of 1 image to be invalid (no animated GIF). If more than one, then this gets set to a valid number.

                // A filter string alternates description and pattern separated by '|', so half the
                // part count, rounded up, is the number of filters. Example: twelve parts give six
                // filters.
                int rawExportIndex = (int)Math.Ceiling(allFiles.Split(new char[] { '|' }).Length / 2d);

                bool grayScale = AnyGrayScaleImages(pointImageList);

                if (grayScale)
                {
                    // When any image is grayscale, filter 4 is preselected, which is also the
                    // filter that writes grayscale bitmaps below.
                    filterIndex = 4;
                }

                // The animated GIF filter is offered only for more than one image; with one image
                // its index stays -1 and never matches.
                if (pointImageList.Count > 1)
                {
                    allFiles += Trios.Properties.Resources.Export_AnimatedGIFFilter;

                    rawExportIndex++;  //We added new filter in (eg. not *.*)
                    // The animated GIF filter gets the 1-based position after the existing
                    // filters. Example: six filters give index 7.
                    animatedGifIndex = rawExportIndex;
                }

                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = defaultName;
                saveFileDialog.InitialDirectory = initialDirectory;
                saveFileDialog.RestoreDirectory = false;
                saveFileDialog.Filter = allFiles;
                saveFileDialog.FilterIndex = filterIndex;

                using (ModalDialogSentinel.WinForms.DialogWrapper<SaveFileDialog> saveDialog = ModalDialogSentinel.WinForms.DialogWrapper.CreateFromCommonDialog(saveFileDialog))
                {
                    (DialogResult result, (string fileName, int index) selection) res = saveDialog.ShowDialog((r, dlg) => (fileName: dlg.FileName, index: dlg.FilterIndex),
                      () => ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().ResultsDoc_PromptExportImages(initialDirectory, filterIndex));
                    // The result, file name and chosen filter index come from the dialog wrapper;
                    // the second delegate supplies a default answer through
                    // ITriosModalDialogDefaultResultProvider.
                    DialogResult dialogResult = res.result;
                    string fileName = res.selection.fileName;
                    int index = res.selection.index;
                    if (dialogResult == DialogResult.OK)
                    {
                        // Index 2 means PNG, 3 GIF, 4 BMP, 5 TIFF and 6 WMF; every other index,
                        // including 1 and the animated GIF index, keeps JPEG.
                        ImageFormat imgFormat = ImageFormat.Jpeg;

                        //Note the filter index is starting at 1 instead of 0
                        switch (index)
                        {
                            case 2:
                                imgFormat = ImageFormat.Png;
                                break;
                            case 3:
                                imgFormat = ImageFormat.Gif;
                                break;
                            case 4:
                                imgFormat = ImageFormat.Bmp;
                                break;
                            case 5:
                                imgFormat = ImageFormat.Tiff;
                                break;
                            case 6:
                                imgFormat = ImageFormat.Wmf;
                                break;
                        }

                        bool exported = false;

                        try
                        {
                            // The animated GIF path writes all images to one file instead of one
                            // file per image.
                            if (index == animatedGifIndex)
                            {
                                ExportAnimatedGif(pointImageList, fileName);
                            }
                            else
                            {
                                for (int i = 0; i < pointImageList.Count; ++i)
                                {
                                    // A '#' in the chosen name is replaced by the 1-based image
                                    // number, otherwise several images use a resource template
                                    // built from directory, base name, number and extension; a
                                    // single image keeps the name as chosen. Example: img#.png
                                    // with three images gives img1.png, img2.png and img3.png.
                                    string newFileName = fileName;

                                    // Only the case of exporting 2 or more in this case...
                                    if (newFileName.Contains("#"))
                                        newFileName = newFileName.Replace("#", (i + 1).ToString());
                                    else if (pointImageList.Count > 1)
                                        newFileName = string.Format(Trios.Properties.Resources.SSIMageExportDefaultFileNameReplace, Path.GetDirectoryName(fileName) + "\\" + Path.GetFileNameWithoutExtension(fileName), (i + 1).ToString(), Path.GetExtension(fileName));

                                    bool isGrayScale;
                                    // Attachments that are not image wrappers, or have no image,
                                    // produce no file and are skipped without notice.
                                    Image image = GetImage(pointImageList[i].TheAttachment, out isGrayScale);

                                    if (image != null)
                                    {
                                        // Grayscale images saved with filter 4 go through
                                        // BitmapManipulator.WriteGrayScaleBitmap instead of
                                        // Image.Save.
                                        if (index == 4 && isGrayScale)
                                        {
                                            BitmapManipulator.WriteGrayScaleBitmap(image, newFileName);
                                        }
                                        else
                                        {
                                            image.Save(newFileName, imgFormat);
                                        }
                                    }
                                }
                            }
                            // Reached only when every image was written; any exception skips it,
                            // and files already written stay on disk.
                            exported = true;
                        }
                        catch
                        {
                        }

                        // A failed export shows one error message box, whatever the cause.
                        if (!exported) // If a file name is not specified, dialogResult==OK, but the file is not saved.  Show a message indicating that the save failed.
                        {
                            TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Trios.Properties.Resources.CSVFailedToSave, Trios.Properties.Resources.Export_FailedToSave, MessageBoxIcon.Stop);
                        }
                    }
                }
            }
        }//ExportImages

        /// <summary>
        /// Collects, for every zone and every point, the image attachment of points that carry
        /// exactly one image; points with none or several are skipped.
        /// </summary>
        public AttachmentList GetAllImages()
        {
            AttachmentList allAttachments = new AttachmentList();

            for (int i = 0; i < ((IResultsFileMain)Results).Count; ++i)
            {
                for (int j = 0; j < ((IResultsZoneMain)((IResultsFileMain)Results)[i]).Matrix.PointCount; ++j)
                {
                    AttachmentList images = ((IResultsZoneMain)((IResultsFileMain)Results)[i]).Matrix.GetPointAttachments((int)j, AttachmentType.Image);

                    // A point with two or more image attachments contributes nothing.
                    if (images != null && images.Count == 1)
                    {
                        allAttachments.Add(images[0]);
                    }
                }
            }

            return allAttachments;
        }

        /// <summary>
        /// Same rule as the parameterless overload, over the given zones only and in their order.
        /// </summary>
        public AttachmentList GetAllImages(List<IResultsZone> zones)
        {
            AttachmentList allAttachments = new AttachmentList();

            foreach (IResultsZone zone in zones)
            {
                for (int j = 0; j < ((IResultsZoneMain)zone).Matrix.PointCount; ++j)
                {
                    AttachmentList images = ((IResultsZoneMain)zone).Matrix.GetPointAttachments((int)j, AttachmentType.Image);

                    if (images != null && images.Count == 1)
                    {
                        allAttachments.Add(images[0]);
                    }
                }
            }

            return allAttachments;
        }

        /// <summary>
        /// Builds an XML export dataset through the instrument's exporter; returns null with
        /// FileXmlExportNotSupported when the instrument has no exporter, or
        /// FileXmlExportIncompatibleData when any selected zone cannot be exported.
        /// </summary>
        public object GetXmlExportObject(bool useIupacSchema, XmlExportVariableType whatToInclude, List<int> stepIndices, bool includeHiddenValues, out string styleSheetName, out string errorMessage)
        {
            IResultsXmlExporter xmlExporter = null;

            // The exporter is configured with this document's results, instrument, options and
            // hidden-value flag before any zone is chosen.
            IInstrumentXmlExport instWithXmlExport = Instrument as IInstrumentXmlExport;
            if (instWithXmlExport != null)
            {
                xmlExporter = instWithXmlExport.GetResultsExporter();
                if (xmlExporter != null)
                {
                    xmlExporter.Results = this.Results;
                    xmlExporter.Instrument = this.Instrument;
                    xmlExporter.Options = this.Options;
                    xmlExporter.IncludeHiddenValues = includeHiddenValues;
                }
            }

            if (xmlExporter == null)
            {
                styleSheetName = string.Empty;
                errorMessage = Trios.Properties.Resources.FileXmlExportNotSupported;
                return null;
            }

            // The schema name is IUPAC or TA, and it selects both the style sheet and what
            // CanExport and CreateDataset accept.
            string schema = useIupacSchema ? "IUPAC" : "TA";
            styleSheetName = xmlExporter.GetStyleSheetName(schema);

            bool success = true;
            Dictionary<int, List<Guid>> zonesToExport = new Dictionary<int, List<Guid>>();

            // GraphVariables takes zones and variables from the spreadsheet views; every other
            // option takes them from the given step indices.
            if (whatToInclude == XmlExportVariableType.GraphVariables)
            {
                success = GetExportDetailsFromViews(useIupacSchema, xmlExporter, schema, zonesToExport);
            }
            else
            {
                success = GetExportDetailsFromZones(useIupacSchema, whatToInclude, stepIndices, xmlExporter, schema, zonesToExport);
            }

            // ZonesToExport is set only on success, just before the dataset is created.
            if (success)
            {
                xmlExporter.ZonesToExport = zonesToExport;
                errorMessage = string.Empty;
                return xmlExporter.CreateDataset(schema);
            }

            errorMessage = Trios.Properties.Resources.FileXmlExportIncompatibleData;
            return null;
        }

        /// <summary>
        /// Builds the zone-to-variables map from step indices; a zone the exporter rejects, or an
        /// option with no variable source, sets success to false, but the loop goes on and later
        /// zones are still recorded.
        /// </summary>
        private bool GetExportDetailsFromZones(bool useIupacSchema, XmlExportVariableType whatToInclude, List<int> stepIndices, IResultsXmlExporter xmlExporter, string schema, Dictionary<int, List<Guid>> zonesToExport)
        {
            bool success = true;
            for (int i = 0; i < stepIndices.Count; i++)
            {
                int zoneIndex = stepIndices[i];
                List<Guid> variables = null;
                // DefaultSpreadsheetVariables uses the displayed variables of temporary default
                // spreadsheet settings, never added to the document, so user column changes do not
                // apply.
                if (whatToInclude == XmlExportVariableType.DefaultSpreadsheetVariables)
                {
                    //What is displayed in the spreadsheet is what is returned
                    SpreadsheetViewSettings sViewSettings = GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.Sheet) as SpreadsheetViewSettings;

                    if (sViewSettings != null)
                    {
                        sViewSettings.ZoneId = ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).Id;
                        sViewSettings.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(((IResultsFileMain)this.Results)[zoneIndex]);

                        SpreadsheetDataProcedureSettings spreadsheetDataProcedureSettings = (sViewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings);
                        if (spreadsheetDataProcedureSettings != (SpreadsheetDataProcedureSettings)null)
                        {   
                            variables = spreadsheetDataProcedureSettings.DisplayedVariables;
                        }
                    }
                }
                else if (whatToInclude == XmlExportVariableType.AllResults)
                {
                    // AllResults takes the matrix variables selected by the numeric criterion
                    // given to GetVariables.
                    ResultsMatrix matrix = ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).Matrix;
                    variables = matrix.GetVariables(107, false);
                }

                // Any other option leaves variables null, which fails the export.
                if (variables != null)
                {
                    ProcedureType procedureType = ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).ProcedureType;
                    if (xmlExporter.CanExport(schema, procedureType, ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).RampType))
                    {
                        if (useIupacSchema)
                        {
                            // For the IUPAC schema the list is cut down to the schema's variables
                            // through LimitVariablesToSchema.
                            variables = LimitVariablesToSchema(variables, ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).Matrix, xmlExporter.GetIUPACVariables(procedureType));
                        }
                        // Keyed by zone index, so a repeated step index overwrites its earlier
                        // entry.
                        zonesToExport[zoneIndex] = variables;
                    }
                    else
                    {
                        success = false;
                    }
                }
                else
                {
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Builds the map from the spreadsheet views in view order and stops at the first
        /// spreadsheet whose zone the exporter cannot export.
        /// </summary>
        private bool GetExportDetailsFromViews(bool useIupacSchema, IResultsXmlExporter xmlExporter, string schema, Dictionary<int, List<Guid>> zonesToExport)
        {
            bool success = true;
            for (int i = 0; i < Views.Count && success; i++)
            {
                if (Views[i].Type == (int)AppViewType.Sheet)
                {
                    SpreadsheetViewSettings sViewSettings = Views[i] as SpreadsheetViewSettings;

                    if (sViewSettings != null)
                    {
                        // The zone index comes from the spreadsheet's ZoneId.
                        int zoneIndex = ((IResultsFileMain)this.Results).IndexOf(sViewSettings.ZoneId);
                        //Needed, because when we open a profile, 
                        //SpreadaheetViewSetting does not have DataProedureSetting, still need to refactor
                        if (sViewSettings.DataProcedureSettings == null)
                        {
                            // A spreadsheet without procedure settings gets default columns stored
                            // into the view before its variables are read.
                            sViewSettings.ColumnSettings = SpreadTab.CreateDefaultDataProcedureSettings(((IResultsFileMain)this.Results)[zoneIndex]);
                        }

                        // The spreadsheet's displayed variables are exported, not its column
                        // overrides.
                        List<Guid> variables = (sViewSettings.DataProcedureSettings as SpreadsheetDataProcedureSettings).DisplayedVariables;

                        ProcedureType procedureType = ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).ProcedureType;
                        // Two spreadsheets showing the same zone leave the later one's variables
                        // in the map.
                        if (xmlExporter.CanExport(schema, procedureType, ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).RampType))
                        {
                            if (useIupacSchema)
                            {
                                variables = LimitVariablesToSchema(variables, ((IResultsZoneMain)((IResultsFileMain)this.Results)[zoneIndex]).Matrix, xmlExporter.GetIUPACVariables(procedureType));
                            }

                            zonesToExport[zoneIndex] = variables;
                        }
                        else
                        {
                            success = false;
                        }
                    }
                    else
                    {
                        success = false;
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Stops at the first image wrapper that reports grayscale; other attachment types are
        /// ignored.
        /// </summary>
        private bool AnyGrayScaleImages(AttachmentList pointImageList)
        {
            bool found = false;
            for (int i = 0; i < pointImageList.Count; ++i)
            {
                ImageWrapper wrapper = pointImageList[i].TheAttachment as ImageWrapper;
                if (wrapper != null)
                {
                    if (wrapper.IsGrayScale)
                    {
                        found = true;
                        break;
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Non-wrapper attachments give a null image and isGrayScale false.
        /// </summary>
        private Image GetImage(object attachment, out bool isGrayScale)
        {
            Image image = null;

            ImageWrapper wrapper = attachment as ImageWrapper;
            if (wrapper != null)
            {
                image = wrapper.GetImage();
                isGrayScale = wrapper.IsGrayScale;
            }
            else
            {
                isGrayScale = false;
            }

            return image;
        }

        /// <summary>
        /// One huge stream is created that contains all the animated frame information.
        /// GIF defines a Netscape-2.0 specific animated GIF extension block.
        /// This block shoudl follow the Netscape loop.  This section creats that block
        /// with hardcoded values.
        /// </summary>
        /// <param name="pointImageList"></param>
        /// <param name="fileName"></param>
        private void ExportAnimatedGif(AttachmentList pointImageList, string fileName)
        {
            // Builds an animated GIF by saving each image as a GIF into memory and copying byte
            // ranges of those encodings into one file between the fixed blocks defined below.
            if (pointImageList != null && pointImageList.Count > 0)
            {
                // Every '#' is stripped from the chosen name, since one file holds all frames.
                fileName = fileName.Replace("#", string.Empty);

                //.Net cannot handle animated gifs as load or save.  We are going to build byte by byte.
                FileStream dstFile = new FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                // One memory stream is reused for every frame and emptied after each.
                MemoryStream memStream = new MemoryStream();

                //Begin Looping Extension (11 bytes after GIF89a)
                byte[] loop = new byte[19];
                loop[0] = 0x21;
                loop[1] = 0xFF;
                loop[2] = 0x0B;
                loop[3] = 0x4E; //N
                loop[4] = 0x45; //E
                loop[5] = 0x54; //T
                loop[6] = 0x53; //S
                loop[7] = 0x43; //C
                loop[8] = 0x41; //A
                loop[9] = 0x50; //P
                loop[10] = 0x45; //E
                loop[11] = 0x32; //2
                loop[12] = 0x2E; // .
                loop[13] = 0x30; //0
                loop[14] = 0x03;
                loop[15] = 0x01;
                loop[16] = 0x00;
                loop[17] = 0x00; //start byte (infinite - 1 byte makes it 0)
                loop[18] = 0x00; //end byte

                //Graphic Control Extension (like a header before each image header)
                byte[] control = new byte[8];
                control[0] = 0x21;
                control[1] = 0xF9;
                control[2] = 0x04;
                control[3] = 0x09; //animated gif disposed to background upon next frame draw
                control[4] = 0x0A; //10 milliseconds between each frame
                control[5] = 0x01;
                control[6] = 0xFF; //transparent color index
                control[7] = 0x00; //header block termination

                // The writer and the file stream are both closed in the finally block, also when a
                // frame fails.
                BinaryWriter write = new BinaryWriter(dstFile);
                try
                {

                // Create the bits we need to pad it all in between.
                int frame = 0;
                for (int i = 0; i < pointImageList.Count; ++i)
                {
                    // Attachments without an image are skipped and do not count as frames.
                    if (pointImageList[i].TheAttachment is ImageWrapper && ((pointImageList[i].TheAttachment as ImageWrapper).GetImage() != null))
                    {
                        (pointImageList[i].TheAttachment as ImageWrapper).GetImage().Save(memStream, ImageFormat.Gif);
                        byte[] outputBits = memStream.ToArray();

                        // For the first frame only, the first 781 bytes of its GIF encoding are
                        // written, followed by the 19-byte loop block.
                        if (frame++ == 0)
                        {
                            //Copy first n characters from curImage into dstFile
                            write.Write(outputBits, 0, 781);    //header GIF87a
                            write.Write(loop, 0, 19); //writes it after first frame (WIC pads this first)
                        }

                        // Every frame, the first included, is preceded by the 8-byte control
                        // block.
                        write.Write(control, 0, 8); //copy header between each frame
                        // The frame body is copied from offset 789 up to, but not including, the
                        // last byte of its encoding; the count is Length - 790.
                        write.Write(outputBits, 789, outputBits.Length - 790);//copies frame as long as 3 bytes extra at the end

                        // After the frame for the last list entry, a single ';' byte ends the
                        // file.
                        if (i == pointImageList.Count - 1) //end (only occurs once for last frame)
                        {
                            write.Write((byte)';');
                        }

                        // Emptied so the next frame's encoding starts at offset 0 of the stream.
                        memStream.SetLength(0);
                    }
                }

                }
                finally
                {
                    //all done writing
                    write.Close();
                    dstFile.Close();
                }
            }
        }//ExportAnimatedGif(

        /// <summary>
        /// Returns variables in schema order: mandatory ones that the matrix contains regardless of
        /// the request, and optional ones only when requested and present. Example: schema A
        /// mandatory, B and C optional, request C and D, all present in the matrix, gives A and C.
        /// </summary>
        private List<Guid> LimitVariablesToSchema(List<Guid> variables, ResultsMatrix matrix, List<VariableExportDefinition> schemaVariables)
        {
            // Works on a copy so the caller's list is not changed.
            List<Guid> workVariables = new List<Guid>(variables);

            // Need to limit schema to mandatory inclusion plus whatever is requested
            List<Guid> resultIds = new List<Guid>();
            foreach (VariableExportDefinition variable in schemaVariables)
            {
                // A mandatory variable is added even when it was not requested.
                if (variable.IsMandatory)
                {
                    if (matrix.ContainsVariable(variable.Id))
                    {
                        resultIds.Add(variable.Id);
                        workVariables.Remove(variable.Id);
                    }
                }
                else
                {
                    // An optional variable needs to be both requested and in the matrix.
                    if (workVariables.Contains(variable.Id) && matrix.ContainsVariable(variable.Id))
                    {
                        resultIds.Add(variable.Id);
                    }

                    // Removing the id means a second schema entry for the same optional variable
                    // no longer matches, so it appears at most once.
                    workVariables.Remove(variable.Id);
                }
            }

            // Requested variables that the schema does not list are dropped.
            return resultIds;
        }
        #endregion Utility

        #region IAnalysisDoc members
        /// <summary>
        /// The IAnalysisDoc members are implemented explicitly and forward to the base class, so
        /// they are reachable only through an IAnalysisDoc reference.
        /// </summary>
        int IAnalysisDoc.AnalysisModelCount
        {
            get { return base.AnalysisModelCount; }
        }
        AnalysisModel IAnalysisDoc.GetAnalysis(Guid modelId)
        {
            return base.GetAnalysis(modelId);
        }
        List<Guid> IAnalysisDoc.GetAnalysisIdsFromAnalysedZone(Guid zoneId)
        {
            return base.GetAnalysisIdsFromAnalysedZone(zoneId);
        }
        Guid IAnalysisDoc.GetAnalysisIdFromOutputZone(Guid zoneId)
        {
            return base.GetAnalysisIdFromOutputZone(zoneId);
        }
        List<IAppViewSettings> IAnalysisDoc.FindViewsWithAnalysisModelOfSpecificType(Guid typeId)
        {
            return base.FindViewsWithAnalysisModelOfSpecificType(typeId);
        }
        void IAnalysisDoc.EnsureModelsOfSpecificTypeReconsiled(Guid typeId)
        {
            base.EnsureModelsOfSpecificTypeReconsiled(typeId);
        }
        void IAnalysisDoc.RemoveAllAnalyses()
        {
            base.RemoveAllAnalyses();
        }
        #endregion IAnalysisDoc members
    }
}
