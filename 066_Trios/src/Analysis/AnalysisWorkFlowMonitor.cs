/*
 * Watches one view's settings and runs a follow-up powder analysis after certain analysis models
 * are added or removed. An add or remove records at most one pending transformation, chosen from
 * the last zone's ramp type and the model's original type. The next OnChanged event from the view
 * clears that pending action and runs it through PerformTaskProgressView with a
 * PowderAnalysisHelper for the view's document. A model adjustment runs the model's
 * OnAdjustedCommand at once. The constructor subscribes to these events and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.ResultsHandler.Properties;
using CalroVex.Utils;
using Trios.Graph;
using CalroVex.Common.Analysis.Transformations;
using Trios.Reports.Classes.Helpers;

namespace Trios.Analysis
{
    public class AnalysisWorkFlowMonitor : IDisposable
    {
        public IAppViewSettings View { get; private set; }
        /// <summary>
        /// Pending transformation type string; null means nothing is pending, and while one is
        /// pending later adds or removes do not replace it.
        /// </summary>
        string _consequentialAction = null;

        public AnalysisWorkFlowMonitor(IAppViewSettings view)
        {
            View = view;
            ConnectGraphEvents();
        }

        public void Dispose()
        {
            DisconnectGraphEvents();
        }

        #region Event Wiring

        /// <summary>
        /// Model events are wired only when the view is a GraphViewSettings that has analysis view
        /// settings; any view still gets OnChanged.
        /// </summary>
        void ConnectGraphEvents()
        {
            View.Events.OnChanged += new EventHandler<MultipleEventArgs>(OnViewSettingsChanged);
            GraphViewSettings gvs = View as GraphViewSettings;
            if (gvs != null)
            {
                if (gvs.HasAnalysisViewSettings)
                {
                    gvs.AnalysisViewSettings.ModelAdded += new EventHandler<AnalysisViewSettingsModelAddedEventArgs>(AnalysisViewSettings_ModelAdded);
                    gvs.AnalysisViewSettings.ModelRemoved += new EventHandler<AnalysisViewSettingsModelRemovedEventArgs>(AnalysisViewSettings_ModelRemoved);
                    gvs.AnalysisViewSettings.ModelAdjusted += new EventHandler<AnalysisViewSettingsModelAdjustedEventArgs>(AnalysisViewSettings_ModelAdjusted);
                }
            }
        }

        private void AnalysisViewSettings_ModelAdjusted(object sender, AnalysisViewSettingsModelAdjustedEventArgs e)
        {
            // A null command means nothing runs for this adjustment.
            string onAdjusted = e.Model.OnAdjustedCommand;
            if (onAdjusted != null)
            {
                new PerformTaskProgressView(new PowderAnalysisHelper(new List<IAppDoc>() { View.PhysicalView.Doc }, onAdjusted), true);
            }

        }

        void DisconnectGraphEvents()
        {
            // Unsubscribing with a newly built delegate works because C# delegates compare equal
            // when target and method match.
            View.Events.OnChanged -= new EventHandler<MultipleEventArgs>(OnViewSettingsChanged);
            GraphViewSettings gvs = View as GraphViewSettings;
            if (gvs != null)
            {
                if (gvs.HasAnalysisViewSettings)
                {
                    gvs.AnalysisViewSettings.ModelAdded -= new EventHandler<AnalysisViewSettingsModelAddedEventArgs>(AnalysisViewSettings_ModelAdded);
                    gvs.AnalysisViewSettings.ModelRemoved -= new EventHandler<AnalysisViewSettingsModelRemovedEventArgs>(AnalysisViewSettings_ModelRemoved);
                    gvs.AnalysisViewSettings.ModelAdjusted -= new EventHandler<AnalysisViewSettingsModelAdjustedEventArgs>(AnalysisViewSettings_ModelAdjusted);
                }
            }
        }
        #endregion
        private void OnViewSettingsChanged(object sender, MultipleEventArgs e)
        {
            if (_consequentialAction != null)
            {
                // The action is copied and cleared before the task starts, so a change event
                // raised during the run finds nothing pending and does not start it again.
                var consequentialAction = _consequentialAction;
                _consequentialAction = null;
                new PerformTaskProgressView(new PowderAnalysisHelper(new List<IAppDoc>() { View.PhysicalView.Doc }, consequentialAction), true);
            }
        }

        private void AnalysisViewSettings_ModelRemoved(object sender, AnalysisViewSettingsModelRemovedEventArgs e)
        {
            SetConsequentialAnalysis(e.ModelId);
        }

        private void AnalysisViewSettings_ModelAdded(object sender, AnalysisViewSettingsModelAddedEventArgs e)
        {
            SetConsequentialAnalysis(e.ModelId);
        }

        /// <summary>
        /// Nothing is scheduled while an action is already pending, or unless the last zone is a
        /// powder procedure. Rules by ramp: Flowability with FlowEnergy gives flowability; Shear or
        /// PShear with ShearPeakStress or PreshearSteadyStateStress gives shear; WallFriction with
        /// PreshearSteadyStateStress gives wall friction. For example, adding a FlowEnergy model on
        /// a Shear ramp schedules nothing.
        /// </summary>
        void SetConsequentialAnalysis(Guid modelId)
        {
            if (_consequentialAction == null)
            {
                // The view's document is cast to ResultsDoc; a document of another type makes the
                // cast throw.
                ResultsDoc view = (ResultsDoc)View.PhysicalView.Doc;
                var lz = view.Results.LastZone();
                if (lz != null && lz.ProcedureType == ProcedureType.Powder)
                {
                    switch (lz.RampType) 
                    {
                        case (int)PowderRampType.Flowability:
                            if (GetModelTypeId(modelId, view) == AnalysisModels.FlowEnergy)
                            {
                                // Flow energy added, schedule flowability analysis.
                                _consequentialAction = PowderFlowabilityAnalysisTransformation.TypeString;
                            }
                            break;
                        case (int)PowderRampType.Shear:
                        case (int)PowderRampType.PShear:
                            {
                                Guid mtg = GetModelTypeId(modelId, view);
                                if (mtg == AnalysisModels.ShearPeakStress || mtg == AnalysisModels.PreshearSteadyStateStress)
                                {
                                    // Shear peak or shear preshear added, schedule shear cell analysis.
                                    _consequentialAction = PowderShearAnalysisTransformation.TypeString;
                                }
                            }
                            break;
                        case (int)PowderRampType.WallFriction:
                            if (GetModelTypeId(modelId, view) == AnalysisModels.PreshearSteadyStateStress)
                            {
                                // Preshear SS added, run wall friction analysis
                                _consequentialAction = PowderWallFrictionAnalysisTransformation.TypeString;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns Guid.Empty when the model is not found, and that value matches none of the model
        /// types tested above.
        /// </summary>
        Guid GetModelTypeId(Guid modelId, ResultsDoc resultsDoc)
        {
            var am = new AnalysisReportHelper().GetAnalysisModel(modelId, resultsDoc);
            return am == null ? Guid.Empty : am.OriginalTypeId;
        }
    }
}
