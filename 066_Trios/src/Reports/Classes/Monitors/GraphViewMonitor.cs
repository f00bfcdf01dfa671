/*
 * Tracks the analysis models shown on a graph view and keeps the report in step with them. On
 * construction it hooks ModelAdded and ModelRemoved on the graph's analysis view settings, then
 * connects every analysis already listed there. A model that passes AddModel's filter gets an
 * analysis element built under the view's report element. A removed model has its element removed
 * through the report service. Edits to connected models surface as "Model:<id>" PropertyChanged
 * notifications, and add/remove events on temporary views are ignored.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using Trios.Reports.Services;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;
using Trios.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using Trios.Graph;

namespace Trios.Reports.Classes.Monitors
{
    internal class GraphViewMonitor : ReportViewMonitor
    {
        /// <summary>
        /// Notification code that goes with the warning raised when adding or removing a model's
        /// report element throws.
        /// </summary>
        private const ushort ReportModelAddRemoveFailedCode = 12623;

        /// <summary>
        /// ResultsDoc is assigned before ConnectGraphEvents, because AddModel looks models up in
        /// it.
        /// </summary>
        public GraphViewMonitor(IAppViewSettings view, IResultsDocReportService reportService, IElementBuilder<ElementType> elementBuilder, IResultsAnalysisDoc resultsDoc)
            : base(view, reportService, elementBuilder)
        {
            ResultsDoc = resultsDoc;

            ConnectGraphEvents();
        }

        public IResultsAnalysisDoc ResultsDoc { get; private set; }
        
        /// <summary>
        /// Models currently subscribed to by ConnectModel; only AddModel adds to it, so Dispose
        /// detaches just these.
        /// </summary>
        private readonly List<AnalysisModel> _models = new List<AnalysisModel>();

        public override void Dispose()
        {
            DisconnectGraphEvents();

            foreach (AnalysisModel model in _models)
            {
                DisconnectModel(model);
            }

            base.Dispose();
        }

        private void ConnectGraphEvents()
        {
            // Only graph views that have analysis settings carry models; for any other view this
            // monitor behaves like the plain base monitor.
            GraphViewSettings graphViewSettings = this.View as GraphViewSettings;
            if (graphViewSettings != null)
            {
                if (graphViewSettings.HasAnalysisViewSettings)
                {
                    graphViewSettings.AnalysisViewSettings.ModelAdded += AnalysisViewSettings_ModelAdded;
                    graphViewSettings.AnalysisViewSettings.ModelRemoved += AnalysisViewSettings_ModelRemoved;

                    // Existing analyses are only subscribed to here; no report elements are built
                    // for them at this point.
                    foreach (Guid analyisModelId in graphViewSettings.AnalysisViewSettings.Analyses)
                    {
                        AddModel(analyisModelId);
                    }
                }
            }
        }

        private void DisconnectGraphEvents()
        {
            GraphViewSettings graphViewSettings = this.View as GraphViewSettings;
            if (graphViewSettings != null)
            {
                if (graphViewSettings.HasAnalysisViewSettings)
                {
                    graphViewSettings.AnalysisViewSettings.ModelAdded -= AnalysisViewSettings_ModelAdded;
                    graphViewSettings.AnalysisViewSettings.ModelRemoved -= AnalysisViewSettings_ModelRemoved;
                }
            }
        }

        private void AnalysisViewSettings_ModelRemoved(object sender, AnalysisViewSettingsModelRemovedEventArgs e)
        {
            // Temporary views do not change the report.
            if (IsTemporaryView == false)
            {
                try
                {
                    try
                    {
                        // GetElementId returns -1 when no element exists, which skips the removal
                        // and the ModelRemoved notification.
                        long analysisId = GetElementId(e.ModelId);
                        if (analysisId > 0)
                        {
                            ReportService.RemoveAnalysis(analysisId);

                            RaisePropertyChanged("ModelRemoved:" + e.ModelId.ToString());
                        }
                    }
                    catch (KeyNotFoundException)
                    {
                        // maybe the analysis id was already removed
                    }

                    // Runs even when element removal was skipped or the KeyNotFoundException was
                    // swallowed, so the model's subscriptions are dropped either way.
                    RemoveModel(e.ModelId);
                }
                catch (Exception ex)
                {
                    // Any other failure becomes a non-dialog warning instead of propagating back
                    // into the code that raised ModelRemoved.
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, ReportModelAddRemoveFailedCode, Properties.Resources.NotifyReportModelAddRemoveFailed, ex, true);
                }
            }
        }

        private void AnalysisViewSettings_ModelAdded(object sender, AnalysisViewSettingsModelAddedEventArgs e)
        {
            if (IsTemporaryView == false)
            {
                try
                {
                    // Looked up before AddModel and passed as the parent element id; it is -1 if
                    // the view has no element in the report tree.
                    long viewId = GetElementIdForView();

                    // Only models accepted by AddModel get a report element.
                    if (AddModel(e.ModelId))
                    {
                        bool isScreencapturedAnalysis;
                        // The helper returns the node definition and reports through the out
                        // parameter whether the analysis is screen-captured; both go to the
                        // element builder.
                        INodeDefinition<ElementType> analysis = new AnalysisReportHelper().GetAnalysis(ReportService.Report.Utility, e.ModelId, this.ResultsDoc, this.View.PhysicalView as IAnalyseVariables, out isScreencapturedAnalysis);

                        ElementBuilder.AddAnalysis(ReportService.Report, viewId, analysis, isScreencapturedAnalysis);
                    }

                    // Raised whether or not the model passed the filter.
                    RaisePropertyChanged("ModelAdded:" + e.ModelId.ToString());
                }
                catch (Exception ex)
                {
                    CalroVex.Utils.MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning, ReportModelAddRemoveFailedCode, Properties.Resources.NotifyReportModelAddRemoveFailed, ex, true);
                }
            }
        }

        /// <summary>
        /// True only when the view implements IAppViewSettingsState and reports itself temporary;
        /// any other view counts as not temporary.
        /// </summary>
        private bool IsTemporaryView
        {
            get
            {
                IAppViewSettingsState state = this.View as IAppViewSettingsState;
                return state != null ? state.IsTemporary : false;
            }
        }

        /// <summary>
        /// Accepts a model only if it is found in ResultsDoc, is not a CurveManipulator and has no
        /// associated auto-analysis. An accepted model is stored and subscribed, and the method
        /// returns true; otherwise it returns false and nothing changes.
        /// </summary>
        private bool AddModel(Guid modelId)
        {
            AnalysisModel model = new AnalysisReportHelper().GetAnalysisModel(modelId, this.ResultsDoc);

            if (model != null && !(model is CurveManipulator) && !model.HasAssociatedAutoAnalysis)
            {
                _models.Add(model);

                ConnectModel(model);

                return true;
            }

            return false;
        }

        private void RemoveModel(Guid modelId)
        {
            // The model is looked up again by id, and List.Remove matches by equality, so it is
            // dropped only if the lookup yields the instance that AddModel stored.
            AnalysisModel model = new AnalysisReportHelper().GetAnalysisModel(modelId, this.ResultsDoc);

            _models.Remove(model);

            DisconnectModel(model);
        }

        private void ConnectModel(AnalysisModel model)
        {
            // Every event wired here must also be unwired in DisconnectModel, or the model keeps a
            // reference to this monitor.
            model.ParameterChanged += model_ParameterChanged;
            model.LabelVisibility.Changed += model_Changed;
            model.Appearance.Changed += model_Changed;
            
            model.PointCalculations.Changed += model_Changed;
            model.PassFailDefinitions.Changed += model_Changed;
        }

        private void DisconnectModel(AnalysisModel model)
        {
            model.ParameterChanged -= model_ParameterChanged;
            model.LabelVisibility.Changed -= model_Changed;
            model.Appearance.Changed -= model_Changed;

            model.PointCalculations.Changed -= model_Changed;
            model.PassFailDefinitions.Changed -= model_Changed;
        }

        private void model_ParameterChanged(object sender, AnalysisModelParameterChangedEventArgs e)
        {
            OnModelChanged(sender);
        }

        private void OnModelChanged(object sender)
        {
            // Only senders that are AnalysisModel instances produce a notification; for a model
            // with Id g the property name is "Model:g".
            AnalysisModel model = sender as AnalysisModel;
            if (model != null)
            {
                RaisePropertyChanged("Model:" + model.Id.ToString());
            }
        }

        private void model_Changed(object sender, EventArgs e)
        {
            OnModelChanged(sender);
        }
    }
}
