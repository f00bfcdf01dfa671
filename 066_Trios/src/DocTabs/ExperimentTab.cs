/*
 * Shows a results document's experiment as a dialog tree with three top-level nodes: sample,
 * geometry and procedure. The tree is built lazily on the first MakeActiveView call, so fields
 * such as _sampleNode stay null until then. Tree edits made by the user reach the procedure
 * through the IDialogTreeConsumer callbacks, which change _procedure by step index. When the
 * document starts running, the nodes are locked by DisableProcedureNodes. Dispose undoes the event
 * subscription and helpers only if the tree was built.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Media;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.ApplicationSupport.ProcedureSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;
using Panel = System.Windows.Controls.Panel;
using UserControl = System.Windows.Controls.UserControl;

namespace Trios.DocTabs
{
    /// <summary>
    /// The experiment view of a results document: the sample, geometry and procedure nodes of the
    /// experiment in a dialog tree. The geometry node is there only when the instrument has a
    /// geometry; each step of the procedure is a child node of the procedure node.
    /// </summary>
    public class ExperimentTab : DocTabBase, IDialogTreeConsumer, IExperimentTab, IExperimentTabProcedures
    {
        /// <summary>
        /// The coloured bars of the tab's nodes.
        /// </summary>
        public enum Bars
        {
            /// <summary>
            /// Values are mapped to nodes by SetBarColor.
            /// </summary>
            Sample,
            Geometry,
            Procedure
        }

        /// <summary>
        /// The constructor dereferences this straight away, so the tab only works when Doc is a
        /// ResultsDoc.
        /// </summary>
        private ResultsDoc _resultsDoc = null;
        private IInstrument _instrument = null;
        /// <summary>
        /// Null for instruments without procedure steps; code that builds or rebuilds step nodes
        /// checks it first.
        /// </summary>
        private IProcedureFactory _procedureFactory = null;
        /// <summary>
        /// This is the document's procedure. After AttachProcedure it is re-read from the document,
        /// so it must not be cached elsewhere.
        /// </summary>
        private IProcedure _procedure = null;
        private IGeometry _geometry = null;
        private readonly CDialogTreeControl _dialogTreeControl;
        private CDialogNode _sampleNode = null;
        private CDialogNode _procedureMasterNode = null;
        private ExperimentPropertiesWrap _barSettings = null;
        /// <summary>
        /// Started on the first activation with the three top-level nodes and disposed with the
        /// tab.
        /// </summary>
        private readonly ExperimentTabIdle _idleHandler = new ExperimentTabIdle();
        /// <summary>
        /// True until init has run. Dispose uses it to skip teardown of things that were never
        /// created.
        /// </summary>
        private bool firstActive = true;

        private ExperimentTabGeometry GeometryNodeHelper { get; set; }

        /// <summary>
        /// Null when the instrument has no geometry. EnablePanel and SetBarColor accept a null node
        /// and do nothing for it.
        /// </summary>
        private CDialogNode GeometryNode
        {
            get { return GeometryNodeHelper != null ? GeometryNodeHelper.GeometryNode : null; }
        }

        /// <summary>
        /// Helps control whether widgets can be modified
        /// </summary>
        public ExperimentTabEnableHelper TabHelper { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExperimentTab"/> class.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="settings">The view settings.</param>
        public ExperimentTab(IAppDoc document, IAppViewSettings settings)
            : base(document, settings)
        {
            Title = Properties.Resources.ExperimentPanelTitle;
            ToolTipText = Properties.Resources.ExperimentPanelToolTip;
            Image = Properties.Resources.experiment16;
            _resultsDoc = Doc as ResultsDoc;
            // The tree control gets this tab as its consumer, so node edits call back into the
            // IDialogTreeConsumer methods below.
            _dialogTreeControl = new CDialogTreeControl(this) { Procedure = _resultsDoc.Procedure };
        }

        /// <summary>
        /// Creates the default view settings.
        /// </summary>
        public static IAppViewSettings CreateDefaultViewSettings()
        {
            return new ExperimentDetailsViewSettings();
        }

        /// <summary>
        /// Gives a node's dialog the layout of the experiment tab's dialogs: when alignText is set,
        /// the text columns of the dialog's panel are aligned once it is laid out.
        /// </summary>
        public static void ApplyControlStyle(UIElement element, bool alignText)
        {
            // Does nothing unless the element is a Panel and alignment is requested.
            Panel panel = element as Panel;
            if (panel == null || !alignText)
            {
                return;
            }
            if (panel.IsLoaded)
            {
                new WpfTextAligner().UpdateTextWidths(panel);
            }
            else
            {
                // Text widths can only be measured after layout, so an unloaded panel is aligned
                // on its Loaded event. The handler is never removed, so alignment runs again on
                // each later Loaded event.
                panel.Loaded += (sender, e) => new WpfTextAligner().UpdateTextWidths(panel);
            }
        }

        private void init()
        {
            // Subscribes first so a running-state change is seen while the tree is built; Dispose
            // removes this handler.
            _resultsDoc.Events.OnChanged += ResultsDocChanged;
            TabHelper = new ExperimentTabEnableHelper(_resultsDoc);
            _instrument = _resultsDoc.Instrument;
            // Must be created before any AddNode call, which reads colours and fonts from it.
            _barSettings = new ExperimentPropertiesWrap(_resultsDoc, this);
            // Instruments whose experiments are not made from procedure steps (the thermal ones) have
            // no procedure factory, and their procedure node no step nodes.
            _procedureFactory = _instrument is IInstrumentProcedure ? ((IInstrumentProcedure)_instrument).ProcedureFactory : null;
            _procedure = _resultsDoc.Procedure;
            _geometry = _resultsDoc.Geometry;

            // The host control has to exist before nodes are added to the tree.
            AssureXAMLControl();

            // Top-level nodes appear in the order they are added: sample, then geometry, then
            // procedure.
            _sampleNode = AddNode(_barSettings.SampleBarColor.Color, string.Format(Properties.Resources.DialogTreeControlSampleName, _resultsDoc.Metadata["samplename"]));
            IXAMLFormLoader formLoader = GetFormLoader();
            if (formLoader != null)
            {
                // Limits come from the instrument only when it supports procedure limits;
                // MakeLimitsList then adds the instrument's general limits.
                var limits = _instrument is IInstrumentProcedureLimitsSupport ? ((IInstrumentProcedureLimitsSupport)_instrument).GetProcedureLimits(_procedure) : null;
                var form = formLoader.LoadXAMLFormFromProcedure(_resultsDoc, _procedure, MakeLimitsList(limits));
                _dialogTreeControl.SetNodeDialog(_sampleNode, form);
                if (form is UserControl)
                    ((UserControl)form).IsEnabled = TabHelper.DoEnableSampleForm;
            }

            // "Geometry" is AKA "Clamp" or "Sample Holder"; instruments without one get no node.
            if (_instrument is IInstrumentGeometry)
            {
                // Selects the clamp title instead of the geometry title; the geometry name, or
                // nothing when there is no geometry, is appended to the title.
                bool usesClamps = _instrument is IInstrumentClamps && ((IInstrumentClamps)_instrument).UsesClamps;
                GeometryNodeHelper = new ExperimentTabGeometry
                {
                    DialogTreeControl = _dialogTreeControl,
                    ResultsDoc = _resultsDoc,
                    DocTab = this,
                    ExperimentTab = this,
                    Geometry = _geometry,
                    UsesClamps = usesClamps,
                    GeometryNode = AddNode(_barSettings.GeometryBarColor.Color,
                        (usesClamps ? Properties.Resources.ExperimentPanelClampNodeTitle : Properties.Resources.ExperimentPanelGeometryNodeTitle) + (_geometry != null ? _geometry.Name : string.Empty))
                };
                // Runs after the helper holds the node, because the bar buttons are attached to
                // that node.
                GeometryNodeHelper.AddGeometryBarButtons(TabHelper);
                attachGeometryForm(formLoader);
            }

            _procedureMasterNode = AddNode(_barSettings.ProcedureBarColor.Color, Properties.Resources.DialogTreeControlProcedureName);
            if (_procedureFactory != null)
            {
                // A WPF pack URI into the tree control's assembly, where the bar button icons are
                // stored.
                string iconSource = "pack://application:,,,/" + CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Constants.ThisAssemblyName + ";component/Resources/";
                // The icon, handler and tooltip arrays are matched by index. Button 0 opens a
                // template, 1 loads a procedure, 2 adds a step and 3 removes all steps, so all
                // three arrays must be kept in the same order.
                _dialogTreeControl.SetParentNodeMisc(_procedureMasterNode, _procedureFactory.GetProcedureTypeNames(_procedureFactory.GetPermittedProcedureTypes()),
                    new[] { new Uri(iconSource + "folder_Templates.png"), new Uri(iconSource + "open.png"), new Uri(iconSource + "step_add.png"), new Uri(iconSource + "step_delete.png") },
                    new RoutedEventHandler[] { ButtonOpenTemplateClick, ButtonLoadProcedureClick, ButtonAddStepToProcedureClick, ButtonDeleteStepsInProcedureClick },
                    new[] { Properties.Resources.ProcedureBarOpenTemplate, Properties.Resources.ProcedureBarOpenProcedure, Properties.Resources.ProcedureBarAddStep, Properties.Resources.ProcedureBarRemoveSteps });
                // Step nodes are added only when a factory exists. Thermal-style instruments get
                // an empty procedure node.
                AddStepsToTree();
            }

            // If this tab is being recreated and an experiment is running...
            if (TabHelper.IsDocumentRun || TabHelper.IsDocumentRunning)
                DisableProcedureNodes();
        }

        private CDialogNode AddNode(System.Drawing.Color barColor, string title)
        {
            // Each node from here is added at the top level; step nodes go through AddStepToTree
            // instead.
            var node = (CDialogNode)_dialogTreeControl.AddNode(_dialogTreeControl.TopLevelParentNode, false);
            _dialogTreeControl.SetNodeBarColorBrush(node, GetColorBrush(barColor));
            _dialogTreeControl.SetNodeBarFont(node, new FontFamily(_barSettings.BarFont.FontName), _barSettings.BarFont.Size,
                GetColorBrush(_barSettings.BarFontColor.Color), FontStyles.Normal);
            _dialogTreeControl.SetNodeTextLabel(node, title);
            return node;
        }

        private static SolidColorBrush GetColorBrush(System.Drawing.Color color)
        {
            // Copies all four ARGB channels, so transparency in the setting is kept.
            return new SolidColorBrush(Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        private void attachGeometryForm(IXAMLFormLoader formLoader)
        {
            IHasScalars iHasScalars = _geometry as IHasScalars;
            if (iHasScalars != null && formLoader != null)
            {
                string strFormPath = _geometry.XAMLFileNameExperiment;
                // Only a name without any extension gets ".taf"; for example "GeometryForm"
                // becomes "GeometryForm.taf", while "GeometryForm.xaml" is left as is.
                if (!System.IO.Path.HasExtension(strFormPath))
                    strFormPath += ".taf";
                object form = formLoader.LoadXAMLFormFromName(strFormPath);
                if (form != null)
                {
                    // A document that has not run yet opens its geometry form in add mode; once it
                    // has run or is running, the form opens in edit mode.
                    InitializeForm(form as Panel, strFormPath, iHasScalars.ScalarPool, _geometry as IScalarsEditable, _geometry.Limits, TabHelper.DoEnableGeometryForm,
                        (_resultsDoc.RunningState == RunningState.NotRun) ? DocumentViewType.DialogPanelAdd : DocumentViewType.DialogPanelEdit);
                }
                _dialogTreeControl.SetNodeDialog(GeometryNode, form);
            }
        }

        private void AddStepsToTree()
        {
            // Nodes are held open during the bulk add, then released, and the procedure node's
            // children are refreshed once instead of after every step.
            _dialogTreeControl.HoldAllNodesOpen(true);
            for (int i = 0; i < _procedure.StepCount; i++)
            {
                AddStepToTree(_procedure.GetStep(i));
            }
            _dialogTreeControl.HoldAllNodesOpen(false);
            _dialogTreeControl.UpdateChildrenUI(_procedureMasterNode);
        }

        private void AddStepToTree(IProcedure step)
        {
            var node = (CDialogNode)_dialogTreeControl.AddNode(_procedureMasterNode, true, step, _instrument);
            _dialogTreeControl.InitalizeStepNode(node, _procedureMasterNode, _procedureFactory.GetProcedureTypeName(step.ProcedureType),
                _procedureFactory.GetSubTypeName(step.ProcedureType, step.RampType), LoadStepForm(step));
            // A step marked disabled keeps its node but has its dialog turned off.
            _dialogTreeControl.EnableNodeDialog(node, !step.Disabled);
        }

        /// <summary>
        /// Returns null when the instrument offers no usable loader; the step node then gets no
        /// form.
        /// </summary>
        private object LoadStepForm(IProcedure step)
        {
            IXAMLFormLoader formLoader = GetFormLoader();
            if (formLoader == null)
                return null;
            var limits = _instrument is IInstrumentProcedureLimitsSupport ? ((IInstrumentProcedureLimitsSupport)_instrument).GetProcedureLimits(step) : null;
            return formLoader.LoadXAMLFormFromProcedure(_resultsDoc, step, MakeLimitsList(limits));
        }

        private void RefreshProcedureTree()
        {
            // Nothing to rebuild before init has run or when there is no factory.
            if (_procedureMasterNode == null || _procedureFactory == null)
                return;
            // The tree is fully cleared and rebuilt from _procedure, so after a procedure is
            // replaced the tree matches the step list index for index.
            _dialogTreeControl.DeleteAllSubNodes(_procedureMasterNode);
            AddStepsToTree();
        }

        private IXAMLFormLoader GetFormLoader()
        {
            IXAMLFormLoader formLoader = _instrument as IXAMLFormLoader;
            // An instrument that implements the loader but turns it off is treated the same as
            // having no loader.
            if (formLoader != null && !formLoader.UseFormLoader)
                formLoader = null;
            return formLoader;
        }

        private List<ILimitsPool> MakeLimitsList(ILimitsPool additionalLimits)
        {
            // Order is the caller's limits first, then the instrument's. With neither, the list is
            // empty but never null.
            List<ILimitsPool> limits = new List<ILimitsPool>();
            if (additionalLimits != null)
                limits.Add(additionalLimits);
            if (_instrument is IInstrumentDataSupport && ((IInstrumentDataSupport)_instrument).Limits != null)
                limits.Add(((IInstrumentDataSupport)_instrument).Limits);
            return limits;
        }

        private void InitializeForm(Panel form, string formName, ScalarPool scalarPool, IScalarsEditable scalarsEditable, ILimitsPool additionalLimits, bool isEnabled, DocumentViewType viewType)
        {
            // The helper binds the form's editors to the scalar pool and the document's variables.
            // The view type is passed as its int value.
            WPFScalarFormControlHelper helper = new WPFScalarFormControlHelper(scalarPool, _resultsDoc.VariablesHandler, _resultsDoc.VariablesHandler.VariablePreferences,
                MakeLimitsList(additionalLimits), scalarsEditable, (int)viewType, this);
            helper.IsEnabled = isEnabled;
            helper.Form = form;
            // GetPanelAndHelper finds the helper in form.Tag.
            form.Tag = helper;
            var sResults = helper.InitializeForm(form, false);
            // A non-empty result string means part of the form failed to initialise. It is
            // reported as a notification with the form's name, and the form is still used.
            if (sResults.Length > 0)
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, (ushort)MessageCodes.FormLoadFailure, string.Format(DocumentManagers.DocumentManagerResources.SimpleStepTab_InitializeForm_, formName, sResults), null);
        }

        private void ResultsDocChanged(object sender, MultipleEventArgs e)
        {
            // 12288 is the event code of the running-state-changed args; the nodes are locked when
            // the document starts to run.
            var guidOccur = e.GetLastOccurrence(12288) as ResultsDocRunningStateChangedEventArgs;
            // Only the move from NotRun to Running locks the tree; other transitions are ignored.
            if (guidOccur != null && guidOccur.OldRunningState == RunningState.NotRun && guidOccur.NewRunningState == RunningState.Running)
            {
                // Document events may arrive on another thread, so the tree is updated on the
                // control's thread through BeginInvoke.
                if (InvokeRequired)
                    BeginInvoke(new Action(DisableProcedureNodes));
                else
                    DisableProcedureNodes();
            }
        }

        /// <summary>
        /// Disables the procedure nodes in the experiment tree; the sample and geometry nodes follow
        /// TabHelper.
        /// </summary>
        public void DisableProcedureNodes()
        {
            // The last argument true makes each call recurse into child nodes. The procedure node
            // and all its steps are always disabled.
            EnablePanel(TabHelper.DoEnableSampleForm, _sampleNode, true);
            EnablePanel(TabHelper.DoEnableGeometryForm, GeometryNode, true);
            EnablePanel(false, _procedureMasterNode, true);
        }

        /// <summary>
        /// Sets the colour of one of the node bars.
        /// </summary>
        public void SetBarColor(Bars bar, System.Drawing.Color color)
        {
            CDialogNode node = null;
            // A value outside the three cases leaves node null, and nothing is changed.
            switch (bar)
            {
                case Bars.Sample:
                    node = _sampleNode;
                    break;
                case Bars.Geometry:
                    node = GeometryNode;
                    break;
                case Bars.Procedure:
                    node = _procedureMasterNode;
                    break;
            }
            if (node != null)
            {
                _dialogTreeControl.SetNodeBarColorBrush(node, GetColorBrush(color));
            }
        }

        /// <summary>
        /// Sets the font of the node bars' titles.
        /// </summary>
        public void SetBarFont(FontFamily font, double fontSize, System.Drawing.Color color)
        {
            // Alpha is forced to 255, so the bar font colour is always fully opaque, whatever the
            // passed colour's alpha.
            _dialogTreeControl.SetFont(font, fontSize, new SolidColorBrush(Color.FromArgb(255, color.R, color.G, color.B)));
        }

        /// <summary>
        /// Shows or hides the XAML forms of the experiment.
        /// </summary>
        public void ToggleXamlTaf()
        {
            // Collapsed, not Hidden, so the tree takes no layout space while it is hidden.
            _dialogTreeControl.Visibility = _dialogTreeControl.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Attaches the procedure of the procedure document to the experiment.
        /// </summary>
        /// <returns>An error message, or empty on success</returns>
        public string AttachProcedure(ProcedureDocBase procedureDoc)
        {
            if (procedureDoc == null)
                return Properties.Resources.ReplaceProcedureNullDocument;
            // The application must accept the procedure's instrument type; otherwise the message
            // names that type.
            if (!((IHasInstrument)EuphylliaAppWrap.Instance).CanLoadProcedure(procedureDoc.InstrumentType))
                return string.Format(Properties.Resources.FailureMessageLoadSteps, procedureDoc.InstrumentType);
            // The copy runs inside a transaction on the document. The steps are copied into the
            // existing procedure object rather than replacing it.
            using (Transaction.On(_resultsDoc))
            {
                _resultsDoc.Procedure.CopyFrom(procedureDoc.Procedure);
            }
            // Re-read after the copy, then the step nodes are rebuilt to match.
            _procedure = _resultsDoc.Procedure;
            RefreshProcedureTree();
            return string.Empty;
        }

        private void ButtonOpenTemplateClick(object sender, RoutedEventArgs e)
        {
            LoadProcedureFile(true);
        }

        private void ButtonLoadProcedureClick(object sender, RoutedEventArgs e)
        {
            LoadProcedureFile(false);
        }

        /// <summary>
        /// Attaches a procedure file or procedure template the user picks; a failure is shown and
        /// logged.
        /// </summary>
        private void LoadProcedureFile(bool fromTemplate)
        {
            var docs = EuphylliaAppWrap.Instance.DocumentsManager.OpenSynchronous(DocumentType.Procedure, Documents.Multiselect.No, fromTemplate);
            // Only the first opened document is attached. When nothing is opened, the error string
            // is empty, so no message is shown.
            string errString = docs.Count > 0 ? AttachProcedure(docs[0] as ProcedureDocBase) : string.Empty;
            if (!string.IsNullOrEmpty(errString))
            {
                TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.FailureTitleLoadSteps, errString, System.Windows.Forms.MessageBoxIcon.Error);
                EuphylliaAppWrap.Instance.NotifyNoDialog(NotificationLevel.Error, 10117, errString, null);
            }
        }

        private void ButtonAddStepToProcedureClick(object sender, RoutedEventArgs e)
        {
            // The new default step is always appended, so its node is added at the end of the
            // procedure node's children.
            if (_procedure.CanAddStep(_procedure.StepCount))
            {
                _procedure.AddStep(_procedureFactory.CreateDefaultStep());
                AddStepToTree(_procedure.GetStep(_procedure.StepCount - 1));
            }
        }

        private void ButtonDeleteStepsInProcedureClick(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation only when there are steps. A result other than OK leaves the
            // procedure untouched.
            if (_procedure.StepCount > 0 && TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm, Properties.Resources.ProcedureDeleteAllStepsDiscriptionTitle,
                    Properties.Resources.ProcedureDeleteAllStepsDiscriptionText, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question,
                    Properties.Resources.ProcedureDeleteAllStepsDescription, () => System.Windows.Forms.DialogResult.Cancel) == System.Windows.Forms.DialogResult.OK)
            {
                // Steps are removed from the end, so the indexes still to be visited stay valid.
                for (int i = _procedure.StepCount - 1; i >= 0; --i)
                    ConfirmDeleteNode(null, i);
                // Steps are removed from the procedure one by one; the tree's step nodes are then
                // cleared in a single call.
                _dialogTreeControl.DeleteAllSubNodes(_procedureMasterNode);
            }
        }

        #region IExperimentTab

        public Panel GetPanelAndHelper(CDialogNode parentNode, out WPFScalarFormControlHelper helper)
        {
            helper = null;
            var panel = _dialogTreeControl.GetNodeDialog(parentNode) as Panel;
            if (panel != null)
            {
                // The helper stored in Tag by InitializeForm; null for dialogs not built through
                // it.
                helper = panel.Tag as WPFScalarFormControlHelper;
            }
            return panel;
        }

        /// <summary>
        /// Collaspes/Expands all nodes on the panel and sets the enable state of all editors in the
        /// node.
        /// </summary>
        public void EnablePanel(bool enable, CDialogNode parentNode, bool includeChildren)
        {
            // A missing node, such as the geometry node of an instrument without geometry, is
            // skipped.
            if (parentNode == null)
                return;

            _dialogTreeControl.EnableNodeAllActionButtons(parentNode, enable);
            _dialogTreeControl.EnableNodeTitleDisplay(parentNode, enable);
            WPFScalarFormControlHelper wpfHelper;
            Panel panel = GetPanelAndHelper(parentNode, out wpfHelper);
            // Forms with a scalar helper are enabled through it. Other dialogs get the node's
            // element flag, and nodes with no dialog only have their buttons and title changed.
            if (wpfHelper != null)
            {
                wpfHelper.IsEnabled = enable;
                wpfHelper.UpdateFormEnable(panel);
            }
            else if (_dialogTreeControl.GetNodeDialog(parentNode) != null)
            {
                parentNode.IsDialogNodeElementEnabled = enable;
            }
            if (includeChildren)
            {
                // Recurses depth-first, so with includeChildren every step node under the
                // procedure node follows the same state.
                for (int i = 0; i < _dialogTreeControl.CountOfChildNodes(parentNode); i++)
                    EnablePanel(enable, (CDialogNode)_dialogTreeControl.NodeFromParentByNumber(parentNode, i), true);
            }
        }

        public bool ValidateTab(bool doInformUser, out string message, out ushort errorCode)
        {
            // A new validator is made on each call from the current nodes, so it reflects the
            // current tree.
            var validator = new ExperimentTabValidator(_sampleNode, GeometryNode, _procedureMasterNode, this, _dialogTreeControl);
            return validator.ValidateTab(doInformUser, out message, out errorCode);
        }

        public bool ValidateProcedureIfModified(IProcedure step, bool doInformUser, out string message, out bool isStepModified)
        {
            var instrumentRun = _instrument as IInstrumentRunExtended;
            // Null when the instrument lacks the extended run interface or has no runnable copy of
            // the step.
            var runnableProcedure = instrumentRun != null ? instrumentRun.GetRunnableProcedure(step) : null;
            // A step of the running procedure is checked by the instrument too.
            isStepModified = runnableProcedure != null;
            var validator = new ExperimentTabValidator(_sampleNode, GeometryNode, _procedureMasterNode, this, _dialogTreeControl);
            return validator.ValidateProcedureIfModified(step, _procedure, runnableProcedure, doInformUser, out message);
        }

        #endregion IExperimentTab

        #region IDialogTreeConsumer

        public void OnDualComboSelectionChanged(object node, int indexOne, int indexTwo)
        {
            // The node's position in the tree equals the step's index in _procedure, because tree
            // and procedure are kept in the same order.
            var position = _dialogTreeControl.PositionNumberFromNode(node);
            // indexOne indexes the permitted procedure types and indexTwo indexes that type's
            // permitted subtypes; both lists must be in the same order as the combo entries.
            var procedureType = _procedureFactory.GetPermittedProcedureTypes()[indexOne];
            var step = _procedureFactory.CreateProcedure(_instrument.InstrumentType, procedureType, _procedureFactory.GetPermittedSubTypes(procedureType, true)[indexTwo], true);
            // When creation fails, a warning is shown and the old step and form stay in place.
            if (step == null)
            {
                TAMessageBox.Show(MainApp.App.MainForm,
                    Trios.DocumentManagers.DocumentManagerResources.ExperimentTab_OnDualComboSelectionChanged_Failed_to_Create,
                    string.Format(Trios.DocumentManagers.DocumentManagerResources.ExperimentTab_OnDualComboSelectionChanged_Failed_to_create_a_step_of_type__0__ramp_type__1_, procedureType, indexTwo),
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    "");
                return;
            }
            // The old step at this index is replaced by removing it and inserting the new one,
            // which keeps every other index the same.
            _procedure.RemoveStep(position);
            _procedure.InsertStep(position, step);
            _dialogTreeControl.SetNodeDialog(node, LoadStepForm(_procedure.GetStep(position)));
        }

        public string[] GetSecondComboStringsFromFirstComboSelection(string selectedString)
        {
            var procedureType = _procedureFactory.GetProcedureType(selectedString);
            // The subtype names are built from the permitted subtypes of the type named in the
            // first combo, in the same order OnDualComboSelectionChanged indexes them.
            return _procedureFactory.GetSubTypeNames(procedureType, _procedureFactory.GetPermittedSubTypes(procedureType, true)).ToArray();
        }

        public bool ConfirmChangeNodeStage(object node, int position)
        {
            // Returning false tells the tree control not to change the node.
            if (!_procedure.CanChangeStepDisabledState(position))
                return false;
            _procedure.ChangeStepDisabledState(position);
            return true;
        }

        public bool ConfirmDeleteNode(object node, int position)
        {
            // Returns true in every case, so the tree always removes the node.
            _procedure.RemoveStep(position);
            return true;
        }

        public bool ConfirmMoveNode(object node, int position, int positionTo)
        {
            // For example, a drag from 2 to 3 calls MoveStepDown(2). A refused move returns false,
            // unless the node was dropped at its own position, which counts as success.
            if (positionTo > position && _procedure.CanMoveStepDown(position))
                _procedure.MoveStepDown(position);
            else if (positionTo < position && _procedure.CanMoveStepUp(position))
                _procedure.MoveStepUp(position);
            else
                return positionTo == position;
            return true;
        }

        public bool ConfirmCopyNode(object node, int position)
        {
            if (!_procedure.CanAddStep(position))
                return false;
            // The copy is appended at the end first, because the procedure is only extended here
            // with AddStep.
            _procedure.AddStep((IProcedure)_procedure.GetStep(position).Clone());
            AddStepToTree(_procedure.GetStep(_procedure.StepCount - 1));
            // The new last node is then moved to just after the source; copying step 1 of four
            // puts the copy at index 2, and the steps after it shift down by one.
            _dialogTreeControl.MoveChildNodeUpToPosition(_procedureMasterNode, _procedure.StepCount - 1, position + 1);
            return true;
        }

        public bool CanEnableButton(object node, int buttonType, int position)
        {
            // Every button is allowed for every node here; locking is done through EnablePanel.
            return true;
        }

        public string GetXAMLDataFilePath()
        {
            // The tree control is not expected to call these members for this tab; calling one
            // throws NotSupportedException.
            throw new NotSupportedException();
        }

        public string GetLanguage()
        {
            throw new NotSupportedException();
        }

        public void OnSingleComboSelectionChanged(object node, object objectSelected)
        {
            throw new NotSupportedException();
        }

        public string GetSummaryFormatString()
        {
            // The summary is the text itself, with nothing added.
            return "{0}";
        }

        #endregion IDialogTreeConsumer

        public override void MakeActiveView(IDocTab oldTab = null)
        {
            // The tree is built only on the first activation. WaitCursor shows a busy cursor while
            // it is built.
            if (firstActive)
            {
                using (new WaitCursor())
                {
                    firstActive = false;
                    init();
                    // The idle handler is started only after init, because it needs the three
                    // top-level nodes.
                    _idleHandler.ExperimentProcedures = this;
                    _idleHandler.Start(_sampleNode, GeometryNode, _procedureMasterNode);
                }
            }
            // Called on every activation so the tab has a host control again, including when it
            // was released after the first build.
            AssureXAMLControl();

            base.MakeActiveView(oldTab);
        }

        protected override void SetXAMLControlChild(ElementHost xamlControl)
        {
            // Puts the WPF tree into the Windows Forms host supplied by the base class.
            xamlControl.Child = _dialogTreeControl;
        }

        public override void Print(bool showPrintDialog)
        {
            // A new print helper is made for each call and disposed after printing.
            using (var helper = GetPrintHelper())
            {
                helper.Print(showPrintDialog);
            }
        }

        public override void PrintPreview()
        {
            using (var helper = GetPrintHelper())
            {
                helper.PrintPreview();
            }
        }

        /// <summary>
        /// Displays the page setup dialog.
        /// </summary>
        public override void PageSetup()
        {
            using (var helper = new ExperimentTabPageSetup())
            {
                helper.PageSetup();
            }
        }

        public override bool CanPrint
        {
            get { return true; }
        }

        private ExperimentTabPrinting GetPrintHelper()
        {
            WPFScalarFormControlHelper wpfHelper;
            // Only the panels are used; the helper from each out argument is thrown away. A null
            // panel is passed for a missing geometry node.
            var extractor = new ExperimentTabDataExtractor(_resultsDoc.Sample, _geometry, _procedure, GetPanelAndHelper(_sampleNode, out wpfHelper),
                GetPanelAndHelper(GeometryNode, out wpfHelper), GetPanelAndHelper(_procedureMasterNode, out wpfHelper), _resultsDoc);
            return new ExperimentTabPrinting(extractor);
        }

        protected override void Dispose(bool disposing)
        {
            // Teardown runs only if init ran; before that, nothing was subscribed or created.
            if (disposing && !firstActive)
            {
                if (_resultsDoc != null)
                    _resultsDoc.Events.OnChanged -= ResultsDocChanged;
                if (GeometryNodeHelper != null)
                    GeometryNodeHelper.Dispose();
                _idleHandler.Dispose();
                // Clears the consumer so the tree control makes no more calls into this tab after
                // disposal.
                _dialogTreeControl.Consumer = null;
                // Releases the host control held for this tab and disposes it when it is one of
                // the lifetime-providing hosts.
                var elementHost = EuphylliaAppWrap.Instance.XAMLFreeControl(this) as LifetimeProvidingElementHost;
                if (elementHost != null)
                    elementHost.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
