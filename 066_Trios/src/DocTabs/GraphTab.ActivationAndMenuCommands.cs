using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Divelements.SandRibbon;
using Immutable2;
using Infragistics.Win.UltraWinGrid;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables.Graph;
using Trios.Analysis;
using Trios.DocumentManagers;
using Trios.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;
using CalroVex.Utils;
using System.Diagnostics.CodeAnalysis;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.RenmeDor.PyThunk;

namespace Trios.DocTabs
{
    public partial class GraphTab : ResultsTabBase, IViewPreferences, IPropertiesView, IHasPointData, IGraphAxisDefaults, IAnalyseableView,
        IAppView, ICmdConsumer, IEditableView, CalroVex.Common.PublicInterfaces.Utils.Interfaces.IPrintableView, ISelectableView,
        Trios.Analysis.TTS.IHasTTSView, IImageExportSupport, IViewSelectionText, CalroVex.RibbonSupport.ICmdConsumerExtended,
        IViewInitialized, IAnalyseVariables, IGraphTabHelper, IGraphCommandAllowedHandler
    {
        /// <summary>Resets all graph axis and curve attributes to the factory defaults.</summary>
        public void ResetAxisVariablesToDefaults()
        {
            if (graphPanel.Results != null && DataProcedureSettings != null)
            {
                // The axis settings are replaced with the matrix defaults before they are copied
                // to the graph.
                DataProcedureSettings.AxisSettings = graphPanel.Results.Matrix.GetDefaultGraphVariables();
                // Copy the gv object default settings to the graph, suppressing the
                // updating of the selection since we are about to do a full update in in CopyAxisSettingsToGraph.
                List<Guid> missingArchitectedVariablesSet = CopyAxisSettingsToGraph(true);
                // CopyAxisSettingsToGraph returns the variables it could not place; derivatives
                // are checked only when that list has entries.
                if (missingArchitectedVariablesSet.Count > 0)
                {
                    _derivativeHelper.CheckIfNeedToAddDerivatives(missingArchitectedVariablesSet, false);
                }
            }

            // Also reset the properties bag. This property bag has settings that override the graph's settings.
            // It is just a way of saving the settings without putting them on the graph so that they can be used
            // later when the graph has been clicked.
            // This was done because if we changed the graph settings without clicking the graph it would
            // cause the graph to make a settings button click the next time it save settings.
            if (_hostDocument != null && _hostDocument.PreferencesWrapper != null)
                _hostDocument.PreferencesWrapper.ResetToDefaults();
        }
        /// <summary>Resets the currently selected graph item to the factory default settings. If an axis is selected, 
        /// computes default axis ranges and reset axis.</summary>
        public void ResetCurrentObjectToDefaults()
        {
            // When a local object is selected, only the preferences wrapper can be reset; any
            // other local selection is left as is, and the graph selection is ignored.
            if (_localSelectedObject != null)
            {
                if (_hostDocument != null)
                {
                    if (_localSelectedObject == _hostDocument.PreferencesWrapper)
                        _hostDocument.PreferencesWrapper.ResetToDefaults();
                }
            }
            else if (this.Graph != null)
            {
                // Lock the graph
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                    if (graphLock != null)
                    {
                        IGraphSelectionCollection selection = this.Graph.Selection;
                        if (selection.Count > 0)
                        {
                            // Only an axis at the first selection position is reset here; other
                            // selected items are left to graphPanel below.
                            IAxis axis = selection[0] as IAxis;
                            if (axis != null)
                            {
                                GraphAxisDefaultsCollection defaults = this.graphPanel.Results.Matrix.GetDefaultGraphVariables();
                                // The axis Index is used to look up its defaults, so it must be a
                                // valid index into the defaults collection.
                                axis.SetToDefaults(defaults[axis.Index]);
                                // The reset axis is written back to the stored data procedure
                                // settings so it survives the next save.
                                UpdateSettings(GraphPartsToStore.DataProcSettings);
                            }
                        }

                        // Also reset the properties bag. This property bag has settings that override the graph's settings.
                        // It is just a way of saving the settings without putting them on the graph so that they can be used
                        // later when the graph has been clicked.
                        // This was done because if we changed the graph settings without clicking the graph it would
                        // cause the graph to make a settings button click the next time it save settings.
                        this.graphPanel.ResetCurrentObjectToDefaults();
                    }
                }
                finally
                {
                    // The graph is unlocked in every case, including when LockGraph returns null
                    // or a step throws.
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Tells if a single point of a single curve is selected
        /// </summary>
        /// <returns></returns>
        private bool IsSinglePointSelected(IGraphCurveSelection curveSelection)
        {
            // A selected point counts only when the curve is defined and exactly one point is
            // selected.
            return ((curveSelection.Curve.IsDefined) && (curveSelection.AnyPointsSelected) && (curveSelection.SelectedPoints.Count == 1));
        }

        /// <summary>
        /// Gives the ranges of currently selected points.
        /// The ranges returned are exactly the ones that are selected.
        /// </summary>
        /// <returns>ranges of currently selected point I,e multiple points</returns>
        public bool GetSelectedPointRanges(out PointRangeCollection pointRanges, bool dontSuppressIfOnlyOnePoint = false)
        {
            // check if we have multiple selected points
            pointRanges = null;
            if (this.Graph != null)
            {
                IGraphCurveSelection curveSelection = (IGraphCurveSelection)this.Graph.CurveSelection;
                if (curveSelection != null)
                {
                    //If only one point selected, suppress
                    if (curveSelection.SelectedPoints.Count > 1 || (dontSuppressIfOnlyOnePoint && curveSelection.SelectedPoints.Count == 1))
                    {
                        pointRanges = new PointRangeCollection();
                        foreach (PointSelection item in curveSelection.SelectedPointRanges)
                            pointRanges.Add(new PointRange(item.Start, (item.End - item.Start + 1)));
                    }
                }
            }

            // The return value is true exactly when ranges were built, even if the collection
            // ended up empty.
            return pointRanges != null;
        }
        /// <summary>
        /// Gives the ranges of currently selected points.
        /// The ranges returned are exactly the ones that are selected.
        /// </summary>
        /// <returns>ranges of currently selected point I,e multiple points</returns>
        public PointRangeCollection GetSelectedPointRanges()
        {
            PointRangeCollection pointRanges = null;
            if (this.Graph != null)
            {
                IGraphCurveSelection curveSelection = (IGraphCurveSelection)this.Graph.CurveSelection;
                if (curveSelection != null)
                {
                    // Unlike the overload above, this one always returns a collection when there
                    // is a curve selection, including an empty one or a single point, and returns
                    // null only without a graph or selection.
                    pointRanges = new PointRangeCollection();
                    foreach (PointSelection item in curveSelection.SelectedPointRanges)
                        pointRanges.Add(new PointRange(item.Start, (item.End - item.Start + 1)));
                }
            }

            return pointRanges;
        }
        public event EventHandler<SelectedPointEventArgs> SelectedPointChanged;

        private void OnSelectedPointChanged()
        {
            var handler = SelectedPointChanged;
            if (handler != null)
                handler(this, new SelectedPointEventArgs());

            // Update the cache
            CacheSelection();
        }
        /// <returns>true if successful, false if not.
        /// Note that the only time that this method will return value is if an IO error occurrs.</returns>
        /// <remarks>Exceptions for any other reason will be thrown.</remarks>
        public bool SaveToImageFile(string fileName, ImageFormat format, int width = -1, int height = -1)
        {
            // With no graph this returns false without trying to write the file.
            return Graph != null ? this.Graph.SaveToImageFile(fileName, format, width, height) : false;
        }

        public Bitmap GetBitmap(int width = -1, int height = -1)
        {
            Bitmap bitmap = null;
            // A disposed tab or one without a graph returns null rather than trying to render.
            if (!IsDisposed && Graph != null)
            {

                try
                {
                    bitmap = Graph.GraphToBitmap(width, height);
                }
                catch (Exception e)
                {
                    // The file name falls back to an empty string when there is no host document,
                    // so the message can still be formatted.
                    string msg = String.Format(Trios.Properties.Resources.FailedCreateImageMetadata, this._hostDocument != null ? this._hostDocument.FileName : string.Empty ,e.Message);
                    // An image failure is reported without a dialog and the method returns null
                    // instead of throwing.
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10315, msg, e);
                }
            }
            return bitmap;
        }

        private bool firstActive = true;
        /// <summary>
        /// Overridden to do conditional refresh at activation time
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2000:DisposeObjectsBeforeLosingScope")]
        public override void MakeActiveView(IDocTab oldTab = null)
        {
            if (this.firstActive)
            {
                if (_viewSettingsHandler != null && _hostDocument != null)
                {
                    // The flag is cleared before any of the setup below runs, so a throw part way
                    // through still leaves the one-time initialization marked as done and it is
                    // not retried on the next activation.
                    this.firstActive = false;
                    using (new WaitCursor())
                    {
                        // These subscriptions are made only on the first activation; because
                        // firstActive is never set back to true in this file, they are not added
                        // twice.
                        _hostDocument.Events.OnChanged += new EventHandler<MultipleEventArgs>(Results_Changed);
                        _viewSettingsHandler.ViewSettings.ConnectView(this, null);
                        _viewSettingsHandler.ViewSettings.Events.OnChanged += new EventHandler<MultipleEventArgs>(viewSettings_Changed);
                        Initialize();

                        if (graphPanel != null && graphPanel.Graph != null)
                        {
                            // SettingActiveView stays true after this point, since nothing in this
                            // method clears it.
                            graphPanel.SettingActiveView = true;
                            IGraphLock graphLock = null;
                            try
                            {
                                // Redraw is suspended for the whole setup so the title, settings,
                                // cascade, zones and analyses are applied before the graph
                                // repaints.
                                graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                                if (graphLock != null)
                                {
                                    try
                                    {
                                        // The inner finally makes sure AllowResumeRedraw is set
                                        // even if any setup step throws, so later recache calls
                                        // can still reach the graph.
                                        graphPanel.GraphTitle = _hostDocument.DisplayFileName();
                                        graphPanel.ResultsDoc = _hostDocument;

                                        SetViewSettings();

                                        graphPanel.Graph.GraphNotDefinedString = Resources.ResultsGraphNotDefined;

                                        InitializeCascade();
                                        ConnectEvents();
                                        LoadAutoCurveSettings();

                                        // Sizing to Parent assumes the tab already has a parent at
                                        // first activation; a null Parent here would throw.
                                        graphPanel.Size = Parent.Size;

                                        _analysisHelper.Initialize(_viewSettingsHandler.ViewSettings.AnalysisViewSettings);

                                        AnalysisManager.Instance.ModelFinished += Instance_ModelFinished;
                                        AnalysisManager.Instance.AdditionalDataRemoved += Instance_AdditionalDataRemoved;
                                        AnalysisManager.Instance.AdditionalDataAdded += Instance_AdditionalDataAdded;

                                        UpdateDelayedUpdateEnabled();
                                        if (_viewSettingsHandler.ViewSettings.HasZone)
                                        {
                                            OnZoneChanged(false, false);
                                        }

                                        graphPanel.ZonesLoaded = true;

                                        if (_tts.TTSActive)
                                        {
                                            _tts.TTSRestartSession();
                                        }

                                        EuphylliaAppWrap.Instance.ActiveDocumentChanged += Instance_ActiveDocumentChanged;
                                        // Reconciliation is attempted here and again in
                                        // PostMakeActiveView; whichever runs while
                                        // _reconsileSucceeded is still false does the work.
                                        if (!_reconsileSucceeded)
                                        {
                                            if (!AnalysisViewSettings.SuppressReconsileViewAnalyses)
                                            {
                                                ReconsileViewAnalyses();
                                            }
                                            else
                                            {
                                                ApplyReportAnalyses();
                                            }
                                        }

                                        this.Graph.CheckNormalizedVariables();
                                    }
                                    finally
                                    {
                                        // Enable redrawing for subsequent calls to recache.  This here so after making this doc active
                                        // that any changes in the doc will get to the graph.
                                        graphPanel.AllowResumeRedraw = true;
                                    }
                                }
                            }
                            finally
                            {
                                // UnlockGraph is given the lock even when LockGraph returned null
                                // or threw, so it has to accept a null lock.
                                this.Graph.UnlockGraph(graphLock);
                            }

                            graphPanel.CheckActiveViewLoaded();
                        }
                    }
                    // These run only on the first activation, after the graph setup and outside
                    // the wait cursor, so listeners see a view whose graph is already wired up.
                    OnViewInitialized();
                    if (HideAllAnalyses)
                    {
                        DoHideAllAnalyses();
                    }
                    else
                    {
                        DoShowAllAnalyses();
                    }
                }
            }
            // The base activation runs on every call, including those after the first one that
            // skip all the setup above.
            base.MakeActiveView(oldTab);
        }

        void Instance_AdditionalDataAdded(object sender, AdditionalDataAddedEventArgs e)
        {
            AnalysisModel model = e.Model;

            if (model.ShowAdditionalData)
            {
                for (int i = 0; i < e.VariablesAdded.Count; i++)
                {
                    Guid var = e.VariablesAdded[i];

                    // This flag is set for every variable in the list, even ones already
                    // displayed, before the axis is changed.
                    _dontCancelAnalysisOnVariableChange = true;

                    // 1.  if the new variable doeesn't exist
                    if(!IsYVariableDisplayed(var))
                    {
                        // The variable is added only when the model names a valid Y axis index;
                        // otherwise it is not displayed anywhere, which keeps it off more than one
                        // axis.
                        if (model.UseSpecificYAxisIndexForAdditionalData && model.YAxisIndexToUseForAdditionalData >= 0 && model.YAxisIndexToUseForAdditionalData < Graph.YAxes.Count)
                        {
                            // * show it - but only on the axis specified - this way it isn't on both axes
                            IAxis currentAxis = Graph.YAxes[model.YAxisIndexToUseForAdditionalData];
                            currentAxis.DisplayedVariables.Add(var);
                        }
                    }
                }
            }
        }

        void Instance_AdditionalDataRemoved(object sender, AdditionalDataRemovedEventArgs e)
        {
            AnalysisModel model = e.Model;

            if (model.ShowAdditionalData)
            {
                for (int i = 0; i < e.VariablesRemoved.Count; i++)
                {
                    Guid var = e.VariablesRemoved[i];

                    _dontCancelAnalysisOnVariableChange = true;
                    // 2. if the old variables exist
                    if (IsYVariableDisplayed(var))
                    {
                        // Removal is limited to the same Y axis the model names, so the same
                        // variable shown on another axis stays there.
                        if (model.UseSpecificYAxisIndexForAdditionalData && model.YAxisIndexToUseForAdditionalData >= 0 && model.YAxisIndexToUseForAdditionalData < Graph.YAxes.Count)
                        {
                            // * remove them but only on the axis that the variables were show on - this way we don't remove variables from different axes
                            IAxis currentAxis = Graph.YAxes[model.YAxisIndexToUseForAdditionalData];
                            currentAxis.DisplayedVariables.Remove(var);
                        }
                    }
                }
            }
        }

        public override void PostMakeActiveView()
        {
            // This repeats the reconciliation choice from MakeActiveView for activations where it
            // has not yet succeeded.
            if (!_reconsileSucceeded)
            {
                if (!AnalysisViewSettings.SuppressReconsileViewAnalyses)
                {
                    ReconsileViewAnalyses();
                }
                else
                {
                    ApplyReportAnalyses();
                }
            }
        }

        void Instance_ActiveDocumentChanged(object sender, DocumentEventArgs e)
        {
            // Any other document becoming active deactivates this view; a change to this document
            // only marks the view active again and does not reinitialize it.
            if (e.Document != _hostDocument)
                DeactivateView();

            else if (_hostDocument != null)
                _thisViewActive = true;
        }

        /// <summary>
        /// Sets/resets the graph options based on the current view settings.
        /// </summary>
        private void SetViewSettings()
        {
            try
            {
                // If applying the view settings throws, the error is reported and the panel falls
                // back to null settings, so activation goes on.
                graphPanel.ViewSettings = _viewSettingsHandler.ViewSettings;
            }
            catch (Exception exc)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, NotificationNumber.NotifyFailedLoadGraphViewSettings, Resources.NotifyFailedLoadGraphViewSettings, exc);
                graphPanel.ViewSettings = null;  
            }

        }
        /// <summary>
        /// Called when the view specified by this view provider is deactivated
        /// </summary>
        /// <param name="viewTypeChanged">
        /// If true, the view controlled by this provider is being deactived in favor of a view from a different provider.  
        /// If false, the view controlled by this provider is remaining active but it is being replaced by a different view from the same provider.
        /// </param>
        public override void OnViewDeactivated(bool viewTypeChanged)
        {
            DeactivateView();
            base.OnViewDeactivated(viewTypeChanged);
        }

        /// <summary>
        /// Code to actually deactive the back end of the view.
        /// </summary>
        private void DeactivateView()
        {
            // Variable adjust mode, a running analysis or a running auto analysis is ended before
            // the view is given up, so none of them carry over to another document.
            if (IsVariableAdjustMode)
                _variablesHelper.IsVariableAdjustMode = false;

            if (IsAnalysisActive)
            {
                CancelAnalysis();
            }
            else if (IsAutoAnalysisActive)
            {
                _autoAnalysisHelper.Finish(true);
            }

            // The active state is read before ViewDeactivated is called, because that call may
            // change it; the ribbon is refreshed only when this view was the active one.
            bool updateR = AnalysisUIManager.Instance.IsActiveView(this);
            AnalysisUIManager.Instance.ViewDeactivated(this);

            if (updateR)
                TriggerUpdateRibbonStates();

            // Prepare the image metadata for write when leaving this page
            if (_thisViewActive)
                UpdateImageMetadata();

            this._thisViewActive = false;
        }

        /// <summary>
        /// Asks the main form (via cast) to update ribbon states.
        /// </summary>
        private void TriggerUpdateRibbonStates()
        {
            // Ribbon states are refreshed only when the main form is an EuphylliaMainForm; any
            // other form is ignored.
            EuphylliaMainForm emf = MainApp.App.MainForm as EuphylliaMainForm;
            if (emf != null)
                emf.TriggerUpdateRibbonStates();
        }

        private void UpdateImageMetadata()
        {
            Bitmap gTab = GetMetadataImage();
            // The stored preview is kept as it was when no image could be made.
            if (gTab != null && _hostDocument != null)
                _hostDocument.ImageMetadata = gTab;
        }

        /// <summary>
        /// Copies exiting graph or reconstructs it based on smaller size
        /// </summary>
        /// <returns></returns>
        private Bitmap GetMetadataImage()
        {
            Bitmap rval;
            ElteVan tgc = Graph;
            if (tgc != null)
            {
                bool shouldPlotHaveData;
                Bitmap graph;
                (shouldPlotHaveData, graph) = tgc.CopyExistingGraph();

                if (shouldPlotHaveData)
                {
                    System.Drawing.Size sz = tgc.Size;
                    double aspectRatio = (double)sz.Width / sz.Height;
                    // The ratio is rounded to three places before it is used to derive the height,
                    // so a 1840 x 1120 graph gives 1.643 and a scaled height of round(920 / 1.643)
                    // = 560.
                    aspectRatio = Math.Round(aspectRatio, 3);
                    // The copied bitmap is disposed here once the scaled or cloned result has been
                    // made from it, so the returned image never shares it.
                    using (graph)
                    {
                        // Widths above 920 are scaled down to 920 keeping the aspect ratio;
                        // narrower graphs are copied at their own size and never enlarged.
                        if (sz.Width > 920)
                        {
                            int w = 920;
                            int h = (int)Math.Round(w / aspectRatio);
                            Bitmap scaled = new Bitmap(graph, w, h);
                            rval = scaled;
                        }
                        else
                        {
                            rval = new Bitmap(graph);
                        }
                    }
                }
                else
                    rval = GetBitmap(920, 560);
            }
            else
                rval = GetBitmap(920, 560);

            return rval;
        }

        /// <summary>
        /// Called when the view specified by this view provider is made active
        /// </summary>
        /// <param name="viewTypeChanged">
        /// If true, the view controlled by this provider was activated from a different view provider.  
        /// If false, the view controlled by this provider replaced a different view from the same provider.
        /// </param>
        public override void OnViewActivated(bool viewTypeChanged)
        {
            // The context menus are pointed at this graph on every activation so zone selection
            // acts on the tab now shown.
            ContextMenus.Graph = Graph; // for zone selection

            AnalysisUIManager.Instance.ViewActivated(this);

            base.OnViewActivated(viewTypeChanged);
        }
        #region ICmdConsumer
        /// <summary>
        /// Returns true if there is a dialog or context menu active for all the results panels on this tab (graph editor)
        /// </summary>
        public override bool IsModalFormShown
        {
            get
            {
                // A dialog or context menu counts as shown if it belongs to this tab or to the
                // graph.
                return ActiveModalFormCount > 0 || (this.Graph != null && this.Graph.IsModalFormShown);
            }
        }
        /// <summary>
        /// Called when the current program settings may have changed (by the settings dialog).
        /// </summary>
        public override void RefreshFromSettings()
        {
            // First refresh ourselves.
            base.RefreshFromSettings();

            // Then refresh any subviews.
            Image = base.Settings.IsRunning ? Resources.graphTabRunning : Resources.graphTab;
            // The tab icon and title are rebuilt here so they follow a change in the running
            // state.
            Title = MakeTitleString();
        }
        public void RefreshZoneSettings()
        {
            // Pretty heavy handed - creates new pen objects and so on.
            // Can probably be done more efficiently if necessary.
            if (graphPanel != null && this.Graph != null)
            {
                // Lock the graph
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                    if (graphLock != null)
                    {
                        // This is done because if the legend items have not been created, the zon counts can be 
                        // incorrect, especially after deleting a zone, or showing a zone.
                        this.Graph.Legend.OnContentsChanged();

                        // Zone information is cached before the selection, so the selection cache
                        // is built on the current zones.
                        CacheZoneInformation();
                        CacheSelection();
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Perform an Cut operation with the active view
        /// </summary>
        public override void Cut()
        {
            if (this.Graph != null)
            {
                // Lock the graph
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                    if (graphLock != null)
                    {
                        this.Graph.Cut();
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Perform an Copy operation with the active view
        /// </summary>
        public override void Copy()
        {
            if (this.Graph != null)
            {
                int height = -1;
                int width = -1;
                var s = EuphylliaAppWrap.Instance.ResultsManager.Settings as ResultsManagerSettings;
                // The configured export size is used only when WYSIWYG is turned off; otherwise -1
                // for both sizes keeps the on-screen size.
                if (s != null && s.IsWYSIWIGDisabled)
                {
                    height = s.ExportImageHeight;
                    width = s.ExportImageWidth;
                }

                // Copy is not run under a graph lock, unlike Cut, Paste and Delete.
                this.Graph.Copy(width, height);
            }
        }
        /// <summary>
        /// Perform an Paste operation with the active view
        /// </summary>
        public override void Paste()
        {
            if (this.Graph != null)
            {
                // Lock the graph
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                    if (graphLock != null)
                    {
                        this.Graph.Paste();
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Perform an Delete operation with the active view
        /// </summary>
        public override void Delete()
        {
            if (this.Graph != null)
            {
                // Lock the graph
                IGraphLock graphLock = null;
                try
                {
                    graphLock = this.Graph.LockGraph(GraphSuspendRedraw.Content);
                    if (graphLock != null)
                    {
                        this.Graph.Delete();
                    }
                }
                finally
                {
                    this.Graph.UnlockGraph(graphLock);
                }
            }
        }
        /// <summary>
        /// Determines if a Can Cut operation may be performed with the active view
        /// </summary>
        public override bool CanCut { get { return this.Graph != null && this.Graph.CanCut; } }
        /// <summary>
        /// Determines if a Delete operation may be performed with the active view
        /// </summary>
        public override bool CanDelete { get { return this.Graph != null && this.Graph.CanDelete; } }
        /// <summary>
        /// Copy is always offered, even with no graph, in which case Copy does nothing.
        /// </summary>
        public override bool CanCopy { get { return true; } }
        /// <summary>
        /// Determines if a Paste operation may be performed with the active view
        /// </summary>
        /// <returns></returns>
        public override bool CanPaste { get { return this.Graph != null && this.Graph.CanPaste; } }
        /// <summary>
        /// Determines if the object can print itself.
        /// </summary>
        /// <returns>true if the object can print itself, false otherwise</returns>
        public override bool CanPrint { get { return true; } }
        /// <summary>
        /// Print the graph tab contents
        /// </summary>
        /// <param name="showPrintDialog">True to show the print dialog; false to bypass it.</param>
        public override void Print(bool showPrintDialog)
        {
            GraphTabPrintSupport.Print(Graph, showPrintDialog);
        }

        /// <summary>
        /// Print preview the graph tab contents
        /// </summary>
        public override void PrintPreview()
        {
            GraphTabPrintSupport.PrintPreview(Graph, this);
        }

        /// <summary>
        /// Runs the page setup dialog
        /// </summary>
        public override void PageSetup()
        {
            GraphTabPrintSupport.PageSetup(Graph);
        }


        /// <summary>
        /// Tweaks the menu item wrapper property based on the current state of the control
        /// </summary>
        /// <param name="mi">MenuItemWrapper to tweak</param>
        /// <returns>
        /// True if the menu item was tweaked successfully, otherwise false
        /// If true, the code path that called this method will stop looking for other TweakMenuItem implementors.
        /// If false, the code path that called this method will continue looking for other TweakMenuItem implementors.
        /// </returns>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool bReturn = true;

            // Until the first activation has run, or without a graph, no command is tweaked here
            // and every request goes to the base class.
            if (!firstActive && this.Graph != null)
            {
                // The null check is done only inside this branch, so a null item on the early path
                // reaches the base class.
                CheckParameter.ForNull(mi, DocumentManagerResources.GraphTab_TweakMenuItem_The_menuItem_cannot_be_null_);

                bool forwardToHandlers = false;

                switch (mi.MenuCmd)
                {
                    case "CloseTab":
                        mi.Enabled = Enabled;
                        break;
                    case "EditCut":
                    case "EditCopy":
                    case "EditPaste":
                    case "EditDelete":
                        // Edit commands are enabled only by the guardian annotation option,
                        // whatever Can Cut, Copy, Paste or Delete report.
                        mi.Enabled = AnnotationCommandAllowedByGuardianOption();
                        break;

                    case "GraphShowEvents":
                        TweakShowEvents(mi);
                        break;

                    case "RemoveZoneFromGraph":
                    case "RemoveFileFromGraph":
                        TweakRemoveFileOrZone(mi);
                        break;

                    case "RemoveAllZonesFromGraph":
                        TweakRemoveAllFiles(mi);
                        break;

                    // Data Table Stuff
                    case "DeleteRow":
                        TweakDeletePoints(mi);
                        break;
                    case "GraphMatchVariables": // graph sync - irrelevent to EU
                        mi.Enabled = true;
                        break;
                    case "GraphMatchVariablesItem":
                        mi.Enabled = true;  
                        break;
                    case "CreateDataTable":
                        mi.Visible = _dataTableUiHelper.IsVisible() && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);

                        if (mi.Visible)
                        {
                            mi.Enabled = _dataTableUiHelper.CanExecute();
                        }
                        break;
                    case "GraphCurveSaveAsDefaults":
                    case "GraphCurveResetToFactoryDefaults":
                    case "GraphCurveResetToUserDefaults":
                        mi.Enabled = this.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd);
                        break;
                    case "GraphCurveImportSettings":
                    case "GraphCurveExportSettings":
                        // Returning false leaves these commands to later tweakers, since this tab
                        // does not handle them.
                        bReturn = false;
                        break;
                    case "GraphVariablesSaveAsDefaults":
                    case "GraphVariablesResetToFactoryDefaults":
                    case "GraphVariablesResetToUserDefaults":
                        mi.Enabled = this.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd) && Results != null && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);
                        break;
                    case "Variable_LoadDropDown_RibbonButton":
                    case "Variable_DefaultsDropDown_RibbonButton":
                        mi.Enabled = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);
                        break;
                    case "GraphLoadVariables":
                    case "GraphSaveAsVariables":
                        mi.Enabled = this.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd) && Results != null && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);
                        break;
                    case "GraphLoadPresentation":
                    case "GraphSaveAsPresentation":
                        mi.Enabled = this.Graph.Capabilities.GetCommandAllowed(mi.MenuCmd);
                        break;
                    case "GraphVariablesImportSettings":
                    case "GraphVariablesExportSettings":
                    case "GraphVariablesApplySettingsToAllGraphs":
                        bReturn = false;
                        break;
                    case "ReloadData":
                        mi.Enabled = CanReloadData && CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid);
                        break;
                    case "GraphCurveStatistics":
                        mi.Enabled =
                            this.Graph.CurveSelection != null &&
                            this.Graph.CurveSelection.AnyPointsSelected &&
                            CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSetting);
                        break;
                    case "GraphDeleteAllAnnotations":
                        mi.Enabled = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting) &&
                            CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSetting);
                        break;

                    case "GraphCopyShapeToDefaults":
                    case "GraphDrawLine": // graph annotation
                    case "GraphDrawEllipse": // graph annotation
                    case "GraphDrawArrow": // graph annotation
                    case "GraphDrawRectangle": // graph annotation
                    case "GraphShapeFillAutomatic" : // graph annotation
                    case "GraphShapeFillStandardColors": // graph annotation
                    case "GraphShapeOutlineNone": // graph annotation
                    case "GraphShapeFillMoreColors": // graph annotation
                    case "GraphShapeOutlineLineStyles": // graph annotation
                    case "GraphShapeOutlineLineWidths": // graph annotation
                    case "GraphShapeOutlineAutomatic": // graph annotation
                    case "GraphShapeOutlineStandardColors": // graph annotation
                    case "GraphEditAnnotation": // graph annotation
                        // Annotation commands need the annotation editing permission first; once
                        // enabled, false is returned so the view settings, command handlers and
                        // graph below still get to tweak them.
                        if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EditGraphAnnotationsSetting))
                            mi.Enabled = false;
                        else
                            mi.Enabled = AnnotationCommandAllowedByGuardianOption();
                        if (mi.Enabled)
                        {
                            bReturn = false;
                        }
                        forwardToHandlers = true;
                        break;
                    case "GraphVariablesSetup": // graph settings - variables section
                    case "GraphUnhideAll": // graph sync - settings -> graph settings -> zone items section
                    case "AnalysisReduceData": // graph sync - settings -> graph settings -> analysis section
                    case "AnalysisTrimData": // graph sync - settings -> graph settings -> analysis section
                    case "AnalysisKeepData": // graph sync - settings -> graph settings -> analysis section
                    case "GraphHideSelectedSingleVariable": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideSelectedAllVariables": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideEnterRange": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideSelectedAllVariablesAllSteps": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideSelectedRange": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideSelectedSingleVariableAllSteps": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideSingleOrAllSteps": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideUnselectedAllVariables": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideUnselectedRange": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideUnselectedSingleVariable": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideUnselectedSingleVariableAllSteps": // graph sync - settings -> graph settings -> zone items section
                    case "GraphHideUnselectedAllVariablesAllSteps": // graph sync - settings -> graph settings -> zone items section
                    case "GraphPredefinedVariables": // graph sync - settings -> graph settings -> zone items section
                        // Without the analyze data permission these commands are disabled; with it
                        // they are left for the forwarded handlers.
                        if (!CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSettingGuid))
                            mi.Enabled = false;
                        else
                            bReturn = false;
                        forwardToHandlers = true;
                        break;
                    default:
                        forwardToHandlers = true;
                        break;
                }

                if (forwardToHandlers)
                {
                    // The view settings handler is asked first and its answer replaces any earlier
                    // result.
                    if (_viewSettingsHandler != null)
                        bReturn = _viewSettingsHandler.TweakMenuItem(mi);

                    // Handle some common menu commands that may be passed to us by forwarding
                    // them to our objects.
                    if (!bReturn && _commandHandlers != null)
                    {
                        foreach (ICmdConsumer cmdHandler in _commandHandlers)
                        {
                            // The first command handler that reports the item as handled stops the
                            // loop.
                            bReturn = cmdHandler.TweakMenuItem(mi);
                            if (bReturn)
                                break;
                        }
                    }

                    // Send the tweak menu item to the graph. We do this last so custom handlers always take priority.
                    if (!bReturn)
                        bReturn = this.Graph.TweakMenuItem(mi);
                }
            }

            // Send unhandled tweak requests to the base implementation.
            if (!bReturn)
                bReturn = base.TweakMenuItem(mi);

            return bReturn;
        }

        /// <summary>
        /// Main entry point for the document to handle the menu command.
        /// </summary>
        /// <param name="mi">MenuItemWrapper to process</param>
        /// <returns>
        /// True if the command was handled, otherwise false
        /// If true, the code path that called this method will stop looking for other HandleCmd implementors.
        /// If false, the code path that called this method will continue looking for other HandleCmd implementors.    
        /// </returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // Commands that reach a case without clearing this flag count as handled, which stops
            // the search.
            bool bReturn = true;

            // Without a graph no command is handled here and all go straight to the base class.
            if (this.Graph != null)
            {
                switch (mi.MenuCmd)
                {
                    case "GraphShowEvents":
                        ShowEvents();
                        break;

                    // Data Table Stuff
                    case "DeleteRow":
                        DeletePoints();
                        break;
                    case "CreateDataTable":
                        _dataTableUiHelper.Execute();
                        break;
                    case "RemoveAllZonesFromGraph":
                        RemoveAllZonesFromGraph();
                        break;
                    case "RemoveZoneFromGraph":
                        RemoveZoneFromGraph();
                        break;
                    case "RemoveFileFromGraph":
                        RemoveFileFromGraph();
                        break;
                    case "GraphMatchVariablesItem":
                        // This command is taken as handled with nothing done, which keeps it from
                        // reaching other handlers.
                        break;
                    case "GraphCurveSaveAsDefaults":
                        CurveSaveAsDefaults();
                        break;
                    case "GraphCurveResetToFactoryDefaults":
                        CurveResetToFactoryDefaults();
                        break;
                    case "GraphCurveResetToUserDefaults":
                        CurveResetToUserDefaults();
                        break;
                    case "GraphCurveImportSettings":
                        bReturn = false; // tell tweaker 
                        break;
                    case "GraphCurveExportSettings":
                        bReturn = false; // tell tweaker
                        break;
                    case "GraphVariablesSaveAsDefaults":
                        VariablesSaveAsDefaults();
                        break;
                    case "GraphVariablesResetToFactoryDefaults":
                        VariablesResetToFactoryDefaults();
                        break;
                    case "GraphVariablesResetToUserDefaults":
                        VariablesResetToUserDefaults();
                        break;
                    case "GraphLoadVariables":
                        VariablesLoad();
                        break;
                    case "GraphSaveAsVariables":
                        VariablesSaveAs();
                        break;

                    case "GraphVariablesImportSettings": // tell tweaker 
                    case "GraphVariablesExportSettings": // tell tweaker 
                    case "GraphVariablesApplySettingsToAllGraphs": // tell tweaker 
                        bReturn = false;
                        break;

                    case "ReloadData":
                        // A reload that is not allowed is still reported as handled.
                        if (CanReloadData)
                        {
                            ReloadData();
                        }
                        break;
                    case "InformationTextAction":
                        InformationTextAction(mi.MenuCmd);
                        break;
                    default:
                        // Let the view preferences object handle the command.
                        if (_viewSettingsHandler != null)
                            bReturn = _viewSettingsHandler.HandleCmd(mi, Results);

                        if (!bReturn && _commandHandlers != null)
                        {
                            // Handle some common menu commands that may be passed to us by forwarding
                            // them to our sub-objects.
                            foreach (ICmdConsumer cmdHandler in _commandHandlers)
                            {
                                bReturn = cmdHandler.HandleCmd(mi);
                                if (bReturn)
                                    break;
                            }
                        }
                        
                        if (!bReturn)
                            bReturn = this.Graph.HandleCmd(mi);
                        break;
                }
            }

            // Then forward to our superclass.
            if (!bReturn)
                bReturn = base.HandleCmd(mi);

            return bReturn;
        }
        /// <summary>
        /// Handles SelectedItemChanged for a combo box control 
        /// from a menu item.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>
        /// True if the event was handled, otherwise false
        /// If true, the code path that called this method will stop looking for other SelectedItemChanged implementors.
        /// If false, the code path that called this method will continue looking for other SelectedItemChanged implementors.
        /// </returns>
        public bool SelectedItemChanged(MenuItemWrapper mi)
        {
            if (this.Graph != null)
            {
                return this.Graph.SelectedItemChanged(mi);
            }
            return false;
        }
        /// <summary>
        /// Handles ValueEdited for a TextBox/NumberBox control 
        /// from a menu item.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>
        /// True if the event was handled, otherwise false
        /// If true, the code path that called this method will stop looking for other ValueEdited implementors.
        /// If false, the code path that called this method will continue looking for other ValueEdited implementors.
        /// </returns>
        public bool ValueEdited(MenuItemWrapper mi)
        {
            if (this.Graph != null)
            {
                return this.Graph.ValueEdited(mi);
            }
            return false;
        }
        /// <summary>
        /// Called when a drop down button control is clicked
        /// from a menu item.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>
        /// True if the event was handled, otherwise false
        /// If true, the code path that called this method will stop looking for other BeforeDropDown implementors.
        /// If false, the code path that called this method will continue looking for other BeforeDropDown implementors.
        /// </returns>
        public bool BeforeDropDown(MenuItemWrapper mi)
        {
            if (this.Graph != null)
            {
                return this.Graph.BeforeDropDown(mi);
            }
            return false;
        }
        /// <summary>
        /// Sets the tag for a control to the color that was picked in
        /// the control.
        /// </summary>
        /// <param name="mi"></param>
        /// <returns>
        /// True if the event was handled, otherwise false
        /// If true, the code path that called this method will stop looking for other ItemClicked implementors.
        /// If false, the code path that called this method will continue looking for other ItemClicked implementors.
        /// </returns>
        public bool ColorPicked(MenuItemWrapper mi, Color color)
        {
            if (this.Graph != null)
            {
                return this.Graph.ColorPicked(mi, color);
            }
            return false;
        }

        /// <summary>
        /// Starts the live preview for a control in a context menu.
        /// </summary>
        /// <param name="mi">the menu item wrapper</param>
        /// <returns>the live preview operation for this menu item wrapper (null if no operation or live preview not supported)</returns>
        /// LivePreviewOperation is provided by Divelements
        public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
        {
            if (this.Graph != null)
            {
                return this.Graph.StartLivePreview(mi);
            }
            return null;
        }
        #endregion

        #region IViewInitialized members

        /// <summary>
        /// Gets a value indicating whether the view has been initialized
        /// </summary>
        public bool IsViewInitialized => this.Graph != null;

        public event EventHandler ViewInitialized;

        protected void OnViewInitialized()
        {
            EventHandler handler = ViewInitialized;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        public void EnsureSettingsLoaded()
        {
            // graphPanel is used without a null check, so this must only be called once the panel
            // exists.
            graphPanel.EnsureSettingsLoaded();
        }

        public static void InitializeContextMenus()
        {

        }
    }
}
