/*
 * Hosts an analysis model's settings forms in an eight-tab container, tracks the model's state to
 * enable or disable those tabs, and routes accept, cancel and save buttons either to an analysable
 * view or to a hosting dialog. One of the SetModel overloads supplies the model. DisplayModel then
 * subscribes to StateChanged, places each form the model supports on its tab and hides the tabs it
 * does not support. It then picks the starting tab and applies the current state once. Width
 * bookkeeping in _widths, FormResize and FormResized keeps this control and its parent as wide as
 * the form on the selected tab. ClearModel or a new SetModel call detaches the forms and
 * unsubscribes from the model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Utils;

using CalroVex.Common.General.ModalDialogSentinel;

namespace Trios.Analysis
{
    public partial class AnalysisSettingsContent2 : UserControl, IAnalysisContainingToolWindow, ITARoundedFormContent
    {
        /// <summary>
        /// When set, Accept and Cancel are routed to this view; when null, Accept closes a hosting
        /// Form with OK instead.
        /// </summary>
        IAnalyseableView _view = null;
        AnalysisModel _model = null;
        /// <summary>
        /// Taken from the view's Doc with an "as" cast, so it is null when the view has no document
        /// or the document is not a ResultsDoc; in that case no model is shown.
        /// </summary>
        ResultsDoc _doc = null;

        /// <summary>
        /// These indices must match the order of the tabs added in InitializeComponent (Cursors
        /// first, PassFail last). The two public ones let callers pick the preferred initial tab.
        /// </summary>
        public const int CursorsTabIndex = 0;
        public const int ParameterTabIndex = 1;
        private const int MoreParametersTabIndex = 2;
        private const int AppearanceTabIndex = 3;
        private const int LabelsTabIndex = 4;
        private const int OutputParametersTabIndex = 5;
        private const int PointValuesTabIndex = 6;
        private const int PassFailTabIndex = 7;

        /// <summary>
        /// Unlike the other forms, which belong to the model, this labels form is created here and
        /// disposed by DisconnectFromModel.
        /// </summary>
        private AnalysisLabelsForm _labelsForm;

        /// <summary>
        /// One entry per tab index, filled by AddFormToTab and FormResized. It stays null until
        /// DisplayModel runs, so FormResized needs a model to have been displayed first.
        /// </summary>
        private List<int> _widths;
        private const int MinWidth = 360;
        public const int MaxWidth = 720;

        public AnalysisSettingsContent2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// There are some conditions where the view may close before the model view tool window is closed.
        /// We need a way to be able to get rid of the model/forms, otherwise resources are held by the
        /// model views controls and the Views.
        /// </summary>
        public void ClearModel()
        {
            _view = null;
            _doc = null;

            // Clearing the pages first takes the model's forms out of this control's tree, so
            // disposing this control later will not dispose them with it.
            RemoveFormsFromTabs();

            if (_model != null)
            {
                DisconnectFromModel();
            }

            _model = null;
        }

        public void SetModel(AnalysisModel model, int preferredInitialTab)
        {
            // Clearing the view and document here means Accept will close a hosting Form with OK
            // instead of finishing through a view, and Cancel does nothing.
            _view = null;
            _doc = null;

            // Unsubscribes from the previous model before _model is overwritten, otherwise the old
            // model would keep raising StateChanged into this control.
            DisconnectFromModel();

            _model = model;

            if (_model != null)
            {
                DisplayModel(preferredInitialTab);
            }
        }

        public void SetModel(IAnalyseableView view, Guid modelId, int preferredInitialTab)
        {
            _view = view;
            _doc = _view?.Doc as ResultsDoc;

            DisconnectFromModel();

            if (_view != null && _doc != null && modelId != Guid.Empty)
            {
                // The document is searched first. The view's own model is used only when its Id
                // equals the requested one; otherwise the tabs are hidden.
                _model = _doc.GetAnalysis(modelId);

                if (_model == null)
                {
                    if (_view.AnalysisModel.Id == modelId)
                    {
                        _model = _view.AnalysisModel;
                    }
                }

                if (_model != null)
                {
                    DisplayModel(preferredInitialTab);
                }
                else
                {
                    tabControlModel.Visible = false;
                }
            }
            else
            {
                tabControlModel.Visible = false;
            }
        }

        private void DisplayModel(int preferredInitialTab)
        {
            // Requires this control to sit two levels below the window whose caption shows the
            // model name; without that parent chain this line throws.
            Parent.Parent.Text = _model.Name;
            // Eight zeros, one per tab index 0 to 7, so AddFormToTab and FormResized can index any
            // tab.
            _widths = new List<int>() { 0, 0, 0, 0, 0, 0, 0, 0 };

            tabControlModel.Visible = true;

            ConnectToModel();

            // to add new forms, need to add a new tab index

            if (_model.InputParametersForm != null)
            {
                this.tabControlModel.Tabs[ParameterTabIndex].Visible = true;
                // The tab title is the form's own Text when the model asks for it, otherwise the
                // default title from resources.
                this.tabControlModel.Tabs[ParameterTabIndex].Text = _model.UseInputParametersFormTextAsTitle ? (_model.InputParametersForm as Control).Text :
                    Trios.Properties.Resources.AnalysisSettingsContent2_ParametersTabTitleDefault;
                AddFormToTab(tabPageInputParameters, _model.InputParametersForm as Control, ParameterTabIndex);
                _model.InputParametersForm.RefreshContents();

                if (_model.InputParametersForm is IAnalysisResizingForm)
                    (_model.InputParametersForm as IAnalysisResizingForm).OwningToolWindow = this;
            }
            else
            {
                this.tabControlModel.Tabs[ParameterTabIndex].Visible = false;
            }

            if ((_model.AdditionalInputParametersForms != null) && (_model.AdditionalInputParametersForms.Count > 0))
            {
                this.tabControlModel.Tabs[MoreParametersTabIndex].Visible = true;
                this.tabControlModel.Tabs[MoreParametersTabIndex].Text = (_model.AdditionalInputParametersForms[0] as Control).Text;
                // Only the first additional form is shown; any further entries in the list get no
                // tab.
                AddFormToTab(tabPageInputParameters2, _model.AdditionalInputParametersForms[0] as Control, MoreParametersTabIndex);
                _model.AdditionalInputParametersForms[0].RefreshContents();

                if (_model.AdditionalInputParametersForms[0] is IAnalysisResizingForm)
                    (_model.AdditionalInputParametersForms[0] as IAnalysisResizingForm).OwningToolWindow = this;
            }
            else
            {
                this.tabControlModel.Tabs[MoreParametersTabIndex].Visible = false;
            }

            // The limits form is placed even when limit adjustment is not supported, but its tab
            // is then hidden.
            AddFormToTab(tabPageCursors, _model.InputLimitsForm, CursorsTabIndex);

            if (_model.SupportsLimitAdjust)
            {
                this.tabControlModel.Tabs[CursorsTabIndex].Visible = true;
                if (_model.InputLimitsForm is IAnalysisResizingForm)
                    (_model.InputLimitsForm as IAnalysisResizingForm).OwningToolWindow = this;

                if (_model.InputLimitsForm is IAnalysisLimitParametersForm)
                {
                    (_model.InputLimitsForm as IAnalysisLimitParametersForm).RefreshContents();
                }
            }
            else
            {
                this.tabControlModel.Tabs[CursorsTabIndex].Visible = false;
            }


            // parameter values
            if (_model.SupportsParameterAdjust)
            {
                tabControlModel.Tabs[OutputParametersTabIndex].Visible = true;
                AddFormToTab(tabPageOutputParameters, _model.OutputParametersForm as Control, OutputParametersTabIndex);
                _model.OutputParametersForm.OwningToolWindow = this;
                if (_model.OutputParametersForm is IAnalysisLimitParametersForm)
                {
                    (_model.OutputParametersForm as IAnalysisLimitParametersForm).RefreshContents();
                }
            }
            else
            {
                tabControlModel.Tabs[OutputParametersTabIndex].Visible = false;
            }


            // appearance
            AddFormToTab(tabPageAppearance, _model.AppearanceForm, AppearanceTabIndex);
            _model.AppearanceForm.UpdateFromStep();
            if (_model.AppearanceForm is IAnalysisResizingForm)
                (_model.AppearanceForm as IAnalysisResizingForm).OwningToolWindow = this;


            // labels
            if (_labelsForm == null)
            {
                _labelsForm = new AnalysisLabelsForm();
            }

            // Attaching is repeated on every display, so a reused labels form always shows the
            // current model.
            _labelsForm.AttachModel(_model);

            // Shrinks the labels form to fit its page, e.g. a 500-wide form on a 420-wide page
            // becomes 420 wide before it is added.
            if (_labelsForm.Width > tabPageLabels.Width)
            {
                _labelsForm.Width = tabPageLabels.Width;
            }

            AddFormToTab(tabPageLabels, _labelsForm, LabelsTabIndex);
            _labelsForm.OwningToolWindow = this;


            // points values
            if (_model.SupportsPointCalculations)
            {
                tabControlModel.Tabs[PointValuesTabIndex].Visible = true;
                AddFormToTab(tabPagePointValues, _model.PointCalculationsForm, PointValuesTabIndex);
                _model.PointCalculationsForm.FillPointValuesList(true);
                if (_model.PointCalculationsForm is IAnalysisResizingForm)
                    (_model.PointCalculationsForm as IAnalysisResizingForm).OwningToolWindow = this;
            }
            else
            {
                tabControlModel.Tabs[PointValuesTabIndex].Visible = false;
            }


            // pass/fail definitions
            if (_model.SupportsPassFail)
            {
                tabControlModel.Tabs[PassFailTabIndex].Visible = true;
                AddFormToTab(tabPagePassFail, _model.PassFailForm, PassFailTabIndex);
                _model.PassFailForm.FillPointValuesList(true);
                if (_model.PassFailForm is IAnalysisResizingForm)
                    (_model.PassFailForm as IAnalysisResizingForm).OwningToolWindow = this;
            }
            else
            {
                tabControlModel.Tabs[PassFailTabIndex].Visible = false;
            }


            // select the initial tab that we want
            if (tabControlModel.Tabs[preferredInitialTab].Visible)
            {
                tabControlModel.SelectedTab = tabControlModel.Tabs[preferredInitialTab];
            }
            else
            {
                for (int i = 0; i < tabControlModel.Tabs.Count; i++)
                {
                    if (tabControlModel.Tabs[i].Visible)
                    {
                        tabControlModel.SelectedTab = tabControlModel.Tabs[i];
                        break;
                    }
                }
            }

            // set the form properties based on the state of the database
            model_StateChanged(_model, null);

            // make sure that the form is the selected one
            tabControlModel_SelectedTabChanged(null, null);
        }

        private void AddFormToTab(UltraTabPageControl tabPage, Control form, int index)
        {
            // Each page holds at most one control, the form, which FormResize and FormResized read
            // as Controls[0]. A null form leaves the page empty and leaves its recorded width
            // unchanged.
            tabPage.Controls.Clear();

            if (form != null)
            {
                // Records the form's width at the time it is added, e.g. a 400-wide appearance
                // form sets _widths[3] to 400.
                _widths[index] = form.Width;
                form.Visible = true;
                tabPage.Controls.Add(form);
            }
        }

        private void ConnectToModel()
        {
            if (_model != null)
            {
                _model.StateChanged += model_StateChanged;
            }
        }

        /// <summary>
        /// Always detaches, disposes and drops the labels form, even when there is no model to unsubscribe from.
        /// </summary>
        private void DisconnectFromModel()
        {
            if (_model != null)
            {
                _model.StateChanged -= model_StateChanged;
            }

            _labelsForm?.AttachModel(null);
            _labelsForm?.Dispose();
            _labelsForm = null;
        }

        private void RemoveFormsFromTabs()
        {
            tabPageAppearance.Controls.Clear();
            tabPageLabels.Controls.Clear();
            tabPageInputParameters.Controls.Clear();
            tabPageInputParameters2.Controls.Clear();
            tabPageOutputParameters.Controls.Clear();
            tabPageCursors.Controls.Clear();
            tabPagePointValues.Controls.Clear();
            tabPagePassFail.Controls.Clear();
        }


        //
        // Events
        //

        private delegate void StepStateChangedDelegate(object sender, AnalysisModelStateChangedEventArgs e);

        private void model_StateChanged(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // StateChanged may be raised off the UI thread. BeginInvoke queues the update on the
            // control's thread without blocking the thread that raised it.
            if (InvokeRequired)
            {
                BeginInvoke(new StepStateChangedDelegate(StateChanged), sender, e);
            }
            else
            {
                StateChanged(sender, e);
            }
        }

        private void StateChanged(object sender, AnalysisModelStateChangedEventArgs e)
        {
            // Ignores events from any other model and from one replaced before a queued call ran,
            // by comparing against the current _model's Id.
            if ((sender is AnalysisModel model) && (_model != null) && (model.Id == _model.Id))
            {
                AnalysisStepState state = model.State;
                // While calculating, every tab is disabled. While closing or closed, every tab
                // except the first parameters tab is disabled; e.g. a Closing state leaves only
                // tabPageInputParameters enabled.
                bool parameterSensititiveUIEnabled = state != AnalysisStepState.Calculating;
                bool limitParameterStateEnabled = state != AnalysisStepState.Closing && state != AnalysisStepState.Closed;

                tabPageInputParameters.Enabled = parameterSensititiveUIEnabled;
                tabPageInputParameters2.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPageCursors.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPageLabels.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPageAppearance.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPagePointValues.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPagePassFail.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
                tabPageOutputParameters.Enabled = parameterSensititiveUIEnabled && limitParameterStateEnabled;
            }
        }

        private void buttonAccept_Click(object sender, EventArgs e)
        {
            if (_view != null && _model != null)
            {
                _view.SelectedAnalysisId = _model.Id;
                _view.FinishAdjustAnalysis(false);
            }
            else if (_view == null && Parent.Parent is Form)
            {
                Hide();
                (Parent.Parent as Form).DialogResult = DialogResult.OK;
            }
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // Without a view this does nothing, so a hosting dialog must be closed some other way.
            if (_view != null)
            {
                if (_model != null)
                {
                    _view.SelectedAnalysisId = _model.Id;
                }
                _view.CancelAnalysis();
            }
        }

        private void buttonSaveAsDefaults_Click(object sender, System.EventArgs e)
        {
            // The Cursors tab has no branch because the Save As Defaults button is hidden while
            // that tab is selected. The output parameters tab saves through the same input
            // parameter defaults as both parameter tabs.
            int tabIndex = tabControlModel.SelectedTab.Index;

            if (tabIndex == LabelsTabIndex)
            {
                _model.LabelVisibility.SaveDefaults();
            }
            else if (tabIndex == ParameterTabIndex || tabIndex == MoreParametersTabIndex || tabIndex == OutputParametersTabIndex)
            {
                _model.SaveDefaultInputParameters();
            }
            else if (tabIndex == AppearanceTabIndex)
            {
                _model.Appearance.SaveDefaults();
            }
            else if (tabIndex == PointValuesTabIndex)
            {
                _model.PointCalculations.SaveAsDefault();
            }
            else if (tabIndex == PassFailTabIndex)
            {
                _model.PassFailDefinitions.SaveAsDefault();
            }
        }

        private void buttonSaveAs_Click(object sender, System.EventArgs e)
        {
            AnalysisModel saveModel = _model;

            // The user is only asked when a view is present, since the view is needed to look up
            // the associated analysis; answering Yes saves that analysis instead of the current
            // one.
            if (saveModel.HasAssociatedAutoAnalysis && _view != null)
            {
                if (TAMessageBox.Show(
                              MainApp.App.MainForm 
                              , Trios.Properties.Resources.CalroVexTRIOS
                              , Trios.Properties.Resources.AnalysisLibrarySwitchToIntelligentAnalysis, MessageBoxButtons.YesNo
                              , MessageBoxIcon.Question
                              , () => 
                                  ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_Analysis_AnalysisSettingsContent2_PromptAnalysisLibrarySwitchToIntelligentAnalysis()
                              ) == DialogResult.Yes)
                {
                    saveModel = _view.GetAnalysis(saveModel.AssociatedAutoAnalysis);
                }
            }

            AnalysisLibraryManager.Instance.SaveAs(saveModel);
        }

        private void tabControlModel_SelectedTabChanged(object sender, SelectedTabChangedEventArgs e)
        {
            int tabIndex = tabControlModel.SelectedTab.Index;

            buttonSaveAsDefaults.Visible = (tabIndex != CursorsTabIndex);

            FormResize();
        }

        public void FormResize()
        {
            // Sizes this control to the selected page's form, with the parent 3 wider; e.g. a
            // 400-wide form gives this control 400 and the parent 403. An empty page leaves both
            // widths unchanged.
            if (tabControlModel.SelectedTab.TabPage.Controls.Count > 0)
            {
                Control form = tabControlModel.SelectedTab.TabPage.Controls[0];
                this.Width = form.Width;
                this.Parent.Width = this.Width + 3;
            }
        }

        /// <summary>
        /// Forwards unchanged to the shared AnalysisUIManager, passing the model, the value and the
        /// parameter index as given.
        /// </summary>
        public void AnalysisModelParameterCopyToInput(AnalysisModel model, double value, int parameterIndex)
        {
            AnalysisUIManager.Instance.AnalysisModelParameterCopyToInput(model, value, parameterIndex);
        }

        public void FormResized(Control form, int newWidth)
        {
            // find the tab index by form
            int tabIndex = -1;
            // Finds the tab whose page holds the form as its first control. The search stops at
            // the first match or after the eight tabs covered by _widths.
            for (int i = 0; i < _widths.Count && tabIndex == -1; i++)
            {
                UltraTabPageControl tabPage = tabControlModel.Tabs[i].TabPage;
                if ((tabPage.Controls.Count > 0) && (tabPage.Controls[0] == form))
                {
                    tabIndex = i;
                }
            }

            // set width and resize form if needed
            if (tabIndex != -1)
            {
                _widths[tabIndex] = newWidth;

                // Only a resize of the form on the selected tab changes this control's width;
                // widths for other tabs are just recorded.
                if (tabControlModel.SelectedTab != null && tabIndex == tabControlModel.SelectedTab.Index)
                {
                    tabControlModel_SelectedTabChanged(null, null);
                }
            }
            else
            {
                // there may be forms like the labels form.  We don't have to recalculate sizes for those.
            }
        }

        public void CancelPressed()
        {
            // Keyboard shortcuts go through the same handlers as the buttons, so their rules about
            // view and dialog hosting apply unchanged.
            buttonCancel_Click(null, null);
        }

        public void EnterPressed(bool forceClose = false)
        {
            // The forceClose argument is not read; Enter always behaves like the Accept button.
            buttonAccept_Click(null, null);
        }
    }
}
