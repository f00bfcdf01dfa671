/*
 * Runs intelligent (auto) analysis on a graph tab. The constructor makes one template model for
 * each of four auto types. PerformIntelligentAnalysis first reuses an auto model already tied to
 * the selected analysis, or to the active zone and selected variables. If none is found it tries
 * the templates in the order TGA, DSC, rheology Tg, pull test, and creates the first the tab can
 * start, running it through a progress view that calls PerformTask. Unless UI is suppressed, an
 * options form for the model type is shown in a static window shared by all instances. The form's
 * callback hides the window, on cancel of a new model deletes the model and its associated
 * analyses, and clears ActiveForm. Finish and Cancel forward to the open form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.Common.Analysis.Models;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.Common.Analysis.Properties;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;

namespace Trios.Analysis
{
    public class AutoAnalysisGraphHelper : AnalysisGraphHelperBase, IPerformTaskWithProgressUI
    {
        /// <summary>
        /// Template models: they are passed to GetCanStartAnalysis and CreateAndInitializeAnalysis,
        /// which produce the model actually analysed.
        /// </summary>
        private AnalysisModel _autoTGAModel;
        private AnalysisModel _autoDSCModel;
        private AnalysisModel _autoRheologyTgModel;
        private AnalysisModel _autoPullTestModel;
        /// <summary>
        /// Static and shared by every instance; created by CheckUIInitialized on the first shown
        /// form.
        /// </summary>
        private static TARoundedForm _settingsWindow;
        private IAutoAnalysisOptionsForm ActiveForm { get; set; }
        /// <summary>
        /// True while an options form is open; the form's callback, Finish and Cancel clear it.
        /// </summary>
        public bool Active => ActiveForm != null;

        public AutoAnalysisGraphHelper(DocTabs.GraphTab tab)
            : base(tab)
        {
            _autoDSCModel = AnalysisManager.Instance.Create(AnalysisModels.DSCAuto);
            _autoTGAModel = AnalysisManager.Instance.Create(AnalysisModels.TGAAuto);
            _autoRheologyTgModel = AnalysisManager.Instance.Create(AnalysisModels.RheologyTgAuto);
            _autoPullTestModel = AnalysisManager.Instance.Create(AnalysisModels.PullTestAuto);
        }


        #region Click On Analysis Curve detection
        /// <summary>
        /// Flags when the graph control was clicked on the analysis line.
        /// Should be set to false at the end of the mouse left button down event
        /// after it has been referenced for relevant logic.
        /// </summary>
        public bool ClickedOnCurveIsAnalysis { get; set; }
        #endregion

        /// <summary>
        /// True when the selected analysis has an associated auto model, or when any template can
        /// start; the rheology Tg check passes an extra true argument.
        /// </summary>
        public bool CanIntelligentAnalysis
        {
            // Returns true if an intelligent analysis model can be created within our context of what is selected. 
            get
            {
                bool canAnalyze = false;
                AnalysisModel dependent = AssociatedAutoAnalysisModelFromModel(Tab.SelectedAnalysis);
                if (dependent != null)
                {
                    canAnalyze = true;
                }
                else
                {
                    canAnalyze = Tab.GetCanStartAnalysis(_autoDSCModel) || Tab.GetCanStartAnalysis(_autoTGAModel) ||
                        Tab.GetCanStartAnalysis(_autoRheologyTgModel, true) ||
                        Tab.GetCanStartAnalysis(_autoPullTestModel);
                }
                return canAnalyze;
            }
        }
        /// <summary>
        /// Checks only the DSC template, although PerformIntelligentAnalysis may still create a TGA
        /// model first.
        /// </summary>
        public bool CanAnalysisAutoDSCBaselines
        {
            // Returns true if an intelligent analysis model can be created within our context of what is selected. 
            get
            {
                bool canAnalyze = false;
                canAnalyze = Tab.GetCanStartAnalysis(_autoDSCModel);
                return canAnalyze;
            }
        }
        /// <summary>
        /// The baselines flag only marks a DSC model created here as BaselinesOnly; a reused model,
        /// or a TGA model whose template can start first, is used as is.
        /// </summary>
        public void AnalysisAutoDSCBaselines()
        {
            PerformIntelligentAnalysis(true);
        }

        #region Analysis creation / Editing
        public AnalysisModel PerformIntelligentAnalysis( bool baselines=false, bool suppressUI=false)
        {
            // Starts true; each model created by AnalyseIfOk sets the field to false. So when an
            // existing model is reused, cancelling reverts instead of deleting analyses.
            _revertOnCancel = true;
            Guid activeZoneId = Tab.GetActiveZoneId(); 
            Guid selectedXVariable = Tab.SelectedXVariableId;
            // First selected Y variable, or Guid.Empty when none is selected.
            Guid selectedYVariable = Tab.SelectedYVariablesId.Count > 0 ? Tab.SelectedYVariablesId[0] : Guid.Empty;
            AnalysisModel model = AssociatedAutoAnalysisModelFromModel(Tab.SelectedAnalysis);
            
            if (model == null)
            {
                // The zone and variable search runs only when a Y variable is selected.
                if (Tab.SelectedYVariablesId.Count > 0)
                {
                    model = AssociatedAutoAnalysisModelFromZoneAndVariable(activeZoneId, selectedXVariable, selectedYVariable);
                }
            }
            if (model == null)
            {
                model = AnalyseIfOk(_autoTGAModel, activeZoneId, selectedYVariable, ref this._revertOnCancel, baselines, suppressUI);
                if (model == null)
                {
                    model = AnalyseIfOk(_autoDSCModel, activeZoneId, selectedYVariable, ref this._revertOnCancel, baselines, suppressUI);
                }
                if (model == null)
                {
                    model = AnalyseIfOk(_autoRheologyTgModel, activeZoneId, selectedYVariable, ref this._revertOnCancel, baselines, suppressUI);
                }
                if (model == null)
                {
                    model = AnalyseIfOk(_autoPullTestModel, activeZoneId, selectedYVariable, ref this._revertOnCancel, baselines, suppressUI);
                }
            }
            else
            {
                // A reused model is not re-run; it only gets this tab as its view.
                RegisterViewWithModel(model);
            }
            if (model != null && !suppressUI)
            {
                CheckUIInitialized();
                if (model is TGAAutoModel)
                {
                    // On cancel of a newly created model, the backward loop drops from the list
                    // every id that is neither the model nor associated with it. The rest are
                    // deleted. For example, ids [model, associated, other] end as [model,
                    // associated], and both are deleted. Going backwards keeps RemoveAt from
                    // skipping entries.
                    ActiveForm = new TGAAutoForm(model as ITGAAutoOptionsHandler, _revertOnCancel, (bool cancelledOut) =>
                    {
                        _settingsWindow.Hide();
                        if (cancelledOut && !this._revertOnCancel)
                        {
                            List<Guid> models = Tab.AnalysisModelIds;
                            for (int i = models.Count - 1; i >= 0; i--)
                            {
                                if (models[i] != model.Id)
                                {
                                    // Check if it is an associated analysis, don't delete it
                                    var m = Tab.GetAnalysis(models[i]);
                                    if (m.AssociatedAutoAnalysis != model.Id)
                                    {
                                        models.RemoveAt(i);
                                    }
                                }
                            }
                            Tab.DeleteAnalyses(models);
                        }
                        GraphAnalysisEditModeOff();
                        ActiveForm = null;
                        Tab.InitializeCascade();
                    });
                    // Edit mode is turned on before the window shows and turned off in the form's
                    // callback.
                    GraphAnalysisEditModeOn(model, false);
                    _settingsWindow.Content = ActiveForm as Control;
                    _settingsWindow.IgnoreSizeChanges = true;
                    _settingsWindow.Show(MainApp.App.MainForm);
                }
                else if (model is DSCAutoModel)
                {
                    ActiveForm = new DSCAutoForm(model as IDSCAutoOptionsHandler, _revertOnCancel, (bool cancelledOut) =>
                    {
                        // Unlike the TGA form, the DSC callback first calls FinishAdjust on the
                        // model.
                        model.FinishAdjust();
                        _settingsWindow.Hide();
                        if (cancelledOut && !this._revertOnCancel)
                        {
                            List<Guid> models = Tab.AnalysisModelIds;
                            for (int i = models.Count - 1; i >= 0; i--)
                            {
                                if (models[i] != model.Id)
                                {
                                    // Check if it is an associated analysis, don't delete it
                                    var m = Tab.GetAnalysis(models[i]);
                                    if (m.AssociatedAutoAnalysis != model.Id)
                                    {
                                        models.RemoveAt(i);
                                    }
                                }
                            }
                            Tab.DeleteAnalyses(models);
                        }
                        GraphAnalysisEditModeOff();
                        ActiveForm = null;
                        Tab.InitializeCascade();

                    });
                    GraphAnalysisEditModeOn(model, false);
                    _settingsWindow.Content = ActiveForm as Control;
                    _settingsWindow.IgnoreSizeChanges = true;
                    _settingsWindow.Show(MainApp.App.MainForm);
                }
                else if (model is RheologyTgAutoModel)
                {

                }
                else if (model is IMonotonicAutoOptionsHandler monotonicHandler)
                {
                    // Matched by interface, so any model implementing IMonotonicAutoOptionsHandler
                    // gets this form, together with the application's variable preferences.
                    ActiveForm = new MonotonicAutoForm(monotonicHandler,
                        _revertOnCancel, 
                        ((IVariablesApp)MainApp.App).VariablesHandler.VariablePreferences,
                        canceled =>
                        {
                            _settingsWindow.Hide();
                            if (canceled && !_revertOnCancel)
                            {
                                List<Guid> models = Tab.AnalysisModelIds;
                                for (int i = models.Count - 1; i >= 0; i--)
                                {
                                    if (models[i] != model.Id)
                                    {
                                        // Check if it is an associated analysis, don't delete it
                                        var m = Tab.GetAnalysis(models[i]);
                                        if (m.AssociatedAutoAnalysis != model.Id)
                                        {
                                            models.RemoveAt(i);
                                        }
                                    }
                                }
                                Tab.DeleteAnalyses(models);
                            }
                            GraphAnalysisEditModeOff();
                            ActiveForm = null;
                            Tab.InitializeCascade();
                        });
                    GraphAnalysisEditModeOn(model, false);
                    _settingsWindow.Content = ActiveForm as Control;
                    _settingsWindow.IgnoreSizeChanges = true;
                    _settingsWindow.Show(MainApp.App.MainForm);
                }
            }
            return model;
        }

        /// <summary>
        /// Passes forceClose to the form's EnterPressed, then clears ActiveForm even if the form's
        /// callback already did.
        /// </summary>
        public void Finish(bool forceClose)
        {
            if (ActiveForm != null)
            {
                ActiveForm.EnterPressed(forceClose);
                ActiveForm = default;
            }
        }
        public void Cancel()
        {
            if (ActiveForm != null)
            {
                ActiveForm.CancelPressed();
                ActiveForm = default;
            }
        }

        /// <summary>
        /// Returns null when the tab cannot start this template. Otherwise it selects the zone and
        /// Y variable, creates the model, and attaches this tab as its view with type-specific
        /// options. It then switches the ribbon and runs PerformTask under a progress view. The TGA
        /// input line colour is taken from the first graph selection, read as a curve selection.
        /// </summary>
        private AnalysisModel AnalyseIfOk(AnalysisModel model, Guid activeZoneId, Guid selectedYVariable, ref bool revertOnCancel, bool baselines, bool suppressUI)
        {
            AnalysisModel newModel = null;
            if (Tab.GetCanStartAnalysis(model))
            {
                Tab.SelectZoneAndVariable(activeZoneId, selectedYVariable);
                newModel = Tab.CreateAndInitializeAnalysis(model);

                if (newModel != null)
                {
                    if (newModel is TGAAutoModel)
                    {
                        (newModel as TGAAutoModel).View = Tab;
                        (newModel as TGAAutoModel).InputLineColor = ((Tab.Graph.Selection[0] as IGraphCurveSelection).Curve).CurveColor;
                    }
                    if (newModel is DSCAutoModel)
                    {
                        (newModel as DSCAutoModel).View = Tab;
                        if (baselines)
                        {
                            (newModel as DSCAutoModel).BaselinesOnly = true;
                        }
                    }
                    if (newModel is RheologyTgAutoModel)
                    {
                        (newModel as RheologyTgAutoModel).View = Tab;
                    }
                    if (newModel is MonotonicAutoModel)
                    {
                        (newModel as MonotonicAutoModel).View = Tab;
                    }
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    Tab.SwitchToRibbonTabForModel(newModel.OriginalTypeId);
                    new PerformTaskProgressView(this, true);
                    this._revertOnCancel = false;
                }
            }
            return newModel;
        }

        /// <summary>
        /// Null when no model is given or the model has no associated auto analysis.
        /// </summary>
        private AnalysisModel AssociatedAutoAnalysisModelFromModel(AnalysisModel model)
        {
            return ((model != null && model.HasAssociatedAutoAnalysis) ? Tab.GetAnalysis(model.AssociatedAutoAnalysis) : null);
        }
        /// <summary>
        /// Searches for an intelligent analysis model within the current view and specified conditions.
        /// </summary>
        /// <remarks>
        /// Returns the found intelligent analysis model, or null if nothing is found.
        /// </remarks>
        private AnalysisModel AssociatedAutoAnalysisModelFromZoneAndVariable(Guid zoneId, Guid xVariable, Guid yVariable)
        {
            AnalysisModel intelligentAnalysisModel = null;
            // When several analyses in the zone match, the last one in the list decides the
            // result.
            List<Guid> availableAnalysis = Tab.GetAnalysesAssociatedWithZone(zoneId, true);
            foreach (Guid analysisId in availableAnalysis)
            {
                AnalysisModel analysis = Tab.GetAnalysis(analysisId);
                // Only analyses on the same X and Y variables that carry an association are
                // considered.
                if (((analysis.AnalysedXVariable == xVariable) &&
                    (analysis.AnalysedYVariable == yVariable) &&
                    (analysis.AssociatedAutoAnalysis != Guid.Empty)))
                {
                    intelligentAnalysisModel = AssociatedAutoAnalysisModelFromModel(analysis);
                }
            }
            return intelligentAnalysisModel;
        }
        private void CheckUIInitialized()
        {
            if (_settingsWindow == null)
            {
                _settingsWindow = new TARoundedForm();
                _settingsWindow.Text = Trios.Properties.Resources.IntelligentAnalysis;
            }
        }
        /// <summary>
        /// Attaches this tab as the view through the first handler type the model implements, in
        /// the order DSC, TGA, rheology Tg, monotonic; any other model is left untouched.
        /// </summary>
        public void RegisterViewWithModel(AnalysisModel model)
        {
            IDSCAutoOptionsHandler dscautoHandler = model as IDSCAutoOptionsHandler;
            if (dscautoHandler != null)
            {
                dscautoHandler.View = Tab;
            }
            else
            {
                ITGAAutoOptionsHandler tgaautoHandler = model as ITGAAutoOptionsHandler;
                if (tgaautoHandler != null)
                {
                    tgaautoHandler.View = Tab;          
                }
                else
                {
                    IRheologyTgAutoOptionsHandler rheotgaautoHandler = model as IRheologyTgAutoOptionsHandler;
                    if (rheotgaautoHandler != null)
                    {
                        rheotgaautoHandler.View = Tab;
                    }
                    else if (model is MonotonicAutoModel monotonicModel)
                    {
                        monotonicModel.View = Tab;
                    }
                }
            }
        }
        #endregion

        #region IPerformTaskWithProgressUI Members
        /// <summary>
        /// Accepts the analyses, then loops without sleeping until AnalysesRunning turns false, so
        /// the progress task ends only when no analysis is running.
        /// </summary>
        public void PerformTask(IPerformTaskProgressUI view)
        {
            // Activate the analyses.
            Tab.AcceptAnalysis();
            // Wait for all analyses to complete.
            while (Tab.AnalysesRunning) { }
        }

        #endregion
    }
}
