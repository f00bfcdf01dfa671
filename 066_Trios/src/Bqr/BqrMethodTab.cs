/*
 * Provides an editing tab for a method document. The tab hosts a WPF dialog tree inside a WinForms
 * ElementHost, and the tree has four top-level sections: method settings, geometry, procedure
 * steps and workflow. The tab is also the tree control's consumer, so the tree calls back into it
 * to confirm deletes, moves, copies, stage changes and combo selections, and each of these is
 * applied to the document's shared IProcedure. Child nodes of the procedure master node mirror the
 * procedure's steps in order, and one batching node may follow them; that node has no step of its
 * own and is tracked only through HasBatching, so several methods detect it by comparing the
 * child-node count with StepCount. Method scalars drive the limits geometry, which is rebuilt
 * whenever a geometry dimension changes, and procedure scalar changes are forwarded to a local
 * instrument instance. DisposeMain undoes the event subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.VelroLio.Controls.BatchProcessing;
using CalroVex.VelroLio.SupportClasses.ViewModels;
using CalroVex.Utils;
using Trios.Bqr;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.Properties;
using MessageBox = System.Windows.MessageBox;
using ScalarBucketViewModel = CalroVex.Common.VelroLio.SupportClasses.ViewModels.ScalarBucketViewModel;

namespace Trios.Bqr
{
    /// <summary>
    /// Passed to CDialogTreeControl as its consumer in the constructor, so the interface members
    /// below run in response to user actions on the tree rather than being called from this class.
    /// </summary>
    public class BqrMethodTab : DocTabBase, IDialogTreeConsumer, IToggleFileExpressMode
    {
        private readonly ScrollViewer _viewer;
        private readonly CDialogTreeControl _dialogTreeControl;
        /// <summary>
        /// The application instrument. The code casts it to IInstrumentProcedure,
        /// IInstrumentProcedureLimitsSupport, IXAMLFormLoader and IInstrumentRunExtended, so it
        /// must implement all of these or the casts throw.
        /// </summary>
        private readonly IInstrument _instrument;
        /// <summary>
        /// Created by InstrumentFactory from the same instrument type as _instrument. Its Limits
        /// supply _limits, and it receives the procedure scalar change notifications.
        /// </summary>
        private readonly IInstrumentDataSupport _localInstrument;
        private readonly IProcedureFactory _procedureFactory;
        /// <summary>
        /// The document's procedure. Every step add, remove, move or replace below edits this
        /// object directly, and the tree nodes are kept in step with it.
        /// </summary>
        private readonly IProcedure _procedure;

        /// <summary>
        /// Its children are one node per procedure step, in step order, optionally followed by a
        /// single batching node that has no matching step.
        /// </summary>
        private readonly CDialogNode _procedureMasterNode;
        private readonly CDialogNode _geometryNode;
        private readonly CDialogNode _methodNode;
        private readonly CDialogNode _workflowNode;
        

        /// <summary>
        /// Must equal the number of buttons filled in the constructor and the number of handlers
        /// rebuilt in DisposeProcedureMasterNode; both fill indices 0 to 3.
        /// </summary>
        private const int NumberOfProcedureMasterNodeButtons = 4;
        /// <summary>
        /// Upper bound on StepCount. It is checked before a step is added or copied, and it is
        /// formatted into the limit-exceeded messages.
        /// </summary>
        public const int Maxsteps = 200;
        private readonly ScalarBucketViewModel _viewModel;
        /// <summary>
        /// The local instrument's limits. UpdateLimitsGeometry replaces its CurrentGeometry, and
        /// MakeLimitsList appends it last to every step's limits list.
        /// </summary>
        private readonly IGeneralLimits _limits;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent. The constructor later sets its Child to the scroll
        /// viewer that holds the dialog tree.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost _elementHost;

        private readonly System.Drawing.Color _methodBarColor = System.Drawing.Color.Lavender;
        private readonly System.Drawing.Color _geometryBarColor = System.Drawing.Color.LightSteelBlue;
        private readonly System.Drawing.Color _procedureBarColor = System.Drawing.Color.SteelBlue;
        private readonly System.Drawing.Color _workflowBarColor = System.Drawing.Color.SteelBlue;
        private readonly System.Drawing.Color _barFontColor = System.Drawing.Color.Black;

        private readonly System.Windows.Media.FontFamily _barFontFamily = new System.Windows.Media.FontFamily(System.Drawing.SystemFonts.DialogFont.FontFamily.Name);
        /// <summary>
        /// Four points above the system dialog font, so a 9-point dialog font gives 13-point bar
        /// text.
        /// </summary>
        private readonly float _barFontSize = System.Drawing.SystemFonts.DialogFont.Size + 4;

        /// <summary>
        /// The constructor replaces this initial bucket with the document's method scalars, so
        /// geometry updates read the document's values.
        /// </summary>
        private readonly ScalarBucket _scalars = new ScalarBucket();

        // The dimension ids that make up the geometry of the Method
        private static readonly HashSet<Guid> _geometryDimensionIds = new HashSet<Guid>()
        {
            ARScalarIds.BqrMethodGeometryValidationCylinderType,
            ARScalarIds.BqrMethodGeometryValidationGeometryType,
            ARScalarIds.BqrMethodGeometryValidationConeDiameter,
            ARScalarIds.BqrMethodGeometryValidationPlateDiameter,
            ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter,
            ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter,
            ARScalarIds.BqrMethodGeometryValidationConeAngle,
            ARScalarIds.BqrMethodVerifyLoadingScreenGap,
        };

        /// <summary>
        /// Maps the integer value of the geometry-type scalar to a builder for the limits geometry.
        /// Four keys share the concentric-cylinder builder. A value with no entry leaves the
        /// current limits geometry unchanged.
        /// </summary>
        private static readonly IReadOnlyDictionary<int, Func<IGeometryFactory, ScalarBucket, IGeometry>> s_CreateLimitGeometry = new Dictionary<int, Func<IGeometryFactory, ScalarBucket, IGeometry>>()
        {
            { 2, CreateParallelPlateLimitGeometry  },
            { 1, CreateConeAndPlateLimitGeometry  },
            { 12, CreateDoubleWallLimitGeometry },
            { 7, CreateConcentricCylinderLimitGeometry  },
            { 8, CreateConcentricCylinderLimitGeometry  },
            { 10, CreateConcentricCylinderLimitGeometry  },
            { 9, CreateConcentricCylinderLimitGeometry  },
        };

        /// <summary>
        /// The order of steps matters. InitializeComponent must run first so _elementHost exists
        /// before its Child is set. The limits geometry is computed before any step editor loads
        /// limits. The master node's combos and buttons are configured before AddStepsToTree adds
        /// children under it.
        /// </summary>
        public BqrMethodTab(IAppDoc document, IAppViewSettings settings, IInstrument appInstrument)
            : base(document, settings)
        {
            this.InitializeComponent();

            // The document must implement IBqrMethodDocument, or this cast throws
            // InvalidCastException before any state is set up.
            var procedureDoc = (IBqrMethodDocument)document;

            this._procedure = procedureDoc.Procedure;
            this._instrument = appInstrument;
            // Removed again in DisposeMain; without that, the procedure's scalar pool would keep
            // calling back into a disposed tab.
            this._procedure.ScalarPool.Events.OnChangedUntransacted += this.ProcedureScalarChangedUntransacted;
            
            this._localInstrument = (IInstrumentDataSupport)CalroVex.CommonComponents.ApplicationSupport.Instrument.InstrumentFactory.CreateInstrument(this._instrument.InstrumentType);
            this._procedureFactory = ((IInstrumentProcedure)this._instrument).ProcedureFactory;

            // _scalars and the view model wrap the same MethodScalars bucket, so edits made in the
            // section dialogs raise the OnChanged event subscribed at the end of the constructor.
            this._scalars = (ScalarBucket)procedureDoc.MethodScalars;
            // The section view model gets an empty limits list, so method-level values are not
            // range-checked against the instrument limits here.
            this._viewModel = new ScalarBucketViewModel(procedureDoc.MethodScalars, new List<ILimitsPool>());

            this._limits = (IGeneralLimits)this._localInstrument.Limits;
            // Sets the initial limits geometry from the stored method scalars, before any step
            // editor is built with _limits.
            UpdateLimitsGeometry(this._limits, this._scalars);

            this.Title = Resources.BqrMethodTabTitle;
            this.ToolTipText = Resources.BqrMethodTabTitle;
            this.Image = Resources.experiment16;

            this._dialogTreeControl = new CDialogTreeControl(this);
            this._dialogTreeControl.Procedure = this._procedure;

            var topLevelParent = this._dialogTreeControl.TopLevelParentNode;

            // Method, geometry, procedure master and workflow nodes are added under the top-level
            // parent in this order.
            this._methodNode = (CDialogNode)this._dialogTreeControl.AddNode(topLevelParent, false);
            this._dialogTreeControl.SetNodeDialog(this._methodNode, new BqrMethodTabMethodSection(this._viewModel));
            ExperimentTab.ApplyControlStyle(this._methodNode.DialogNodeElement, true);
            this._dialogTreeControl.SetNodeTextLabel(this._methodNode, Resources.BqrMethodTabTitle);
            this._dialogTreeControl.SetNodeBarColorBrush(this._methodNode, GetColorBrush(_methodBarColor));

            this._geometryNode = (CDialogNode)this._dialogTreeControl.AddNode(topLevelParent, false);
            this._dialogTreeControl.SetNodeDialog(this._geometryNode, new BqrMethodTabGeometrySection(this._viewModel));
            ExperimentTab.ApplyControlStyle(this._geometryNode.DialogNodeElement, true);
            this._dialogTreeControl.SetNodeTextLabel(this._geometryNode, Resources.GeometryTitle);
            this._dialogTreeControl.SetNodeBarColorBrush(this._geometryNode, GetColorBrush(_geometryBarColor));

            this._procedureMasterNode = (CDialogNode)this._dialogTreeControl.AddNode(topLevelParent, false);
            // Registers OnProcedureNameChanged, so renaming in the bar writes into
            // _procedure.Name; DisposeMain disconnects it with the same handler.
            this._dialogTreeControl.SetProcedureName(this._procedureMasterNode, this._procedure.Name, this.OnProcedureNameChanged);
            this._dialogTreeControl.SetNodeTextLabel(this._procedureMasterNode, Resources.ProcedureTitle);
            this._dialogTreeControl.SetNodeBarColorBrush(this._procedureMasterNode, GetColorBrush(_procedureBarColor));

            this._workflowNode = (CDialogNode)this._dialogTreeControl.AddNode(topLevelParent, false);
            this._dialogTreeControl.SetNodeDialog(this._workflowNode, new BqrMethodTabWorkflowSection(this._viewModel));
            ExperimentTab.ApplyControlStyle(this._workflowNode.DialogNodeElement, true);
            this._dialogTreeControl.SetNodeTextLabel(this._workflowNode, Resources.WorkflowTitle);
            this._dialogTreeControl.SetNodeBarColorBrush(this._workflowNode, GetColorBrush(_workflowBarColor));

            // Three parallel arrays indexed by button slot: icon, click handler and label for each
            // of the four master-node buttons.
            var procedureMasterNodeButtonIconSources = new System.Uri[NumberOfProcedureMasterNodeButtons];
            var procedureMasterNodeButtonHandlers = new RoutedEventHandler[NumberOfProcedureMasterNodeButtons];
            var procedureMasterNodeButtonLabels = new string[NumberOfProcedureMasterNodeButtons];

            string applicationAssemblyName = CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Constants.ThisAssemblyName;

            // Advanced after each icon assignment. The fourth assignment does not advance it, so
            // it ends at 3, the last valid index of the four-element arrays.
            int currentButtonOnMasterNode = 0;

            procedureMasterNodeButtonLabels[currentButtonOnMasterNode] = Resources.ProcedureBarOpenTemplate;
            procedureMasterNodeButtonHandlers[currentButtonOnMasterNode] =
                new RoutedEventHandler(this.ButtonOpenTemplateClick);
            procedureMasterNodeButtonIconSources[currentButtonOnMasterNode++] =
                new System.Uri("pack://application:,,,/" + applicationAssemblyName + ";component/Resources/folder_Templates.png");
                
            procedureMasterNodeButtonLabels[currentButtonOnMasterNode] = Resources.ProcedureBarOpenProcedure;
            procedureMasterNodeButtonHandlers[currentButtonOnMasterNode] =
                new RoutedEventHandler(this.ButtonLoadProcedureClick);
            procedureMasterNodeButtonIconSources[currentButtonOnMasterNode++] =
                new System.Uri("pack://application:,,,/" + applicationAssemblyName + ";component/Resources/open.png");

            procedureMasterNodeButtonLabels[currentButtonOnMasterNode] = Resources.ProcedureBarAddStep;
            procedureMasterNodeButtonHandlers[currentButtonOnMasterNode] =
                new RoutedEventHandler(this.ButtonAddStepToProcedureClick);
            procedureMasterNodeButtonIconSources[currentButtonOnMasterNode++] =
                new System.Uri("pack://application:,,,/" + applicationAssemblyName + ";component/Resources/step_add.png");

            procedureMasterNodeButtonLabels[currentButtonOnMasterNode] = Resources.ProcedureBarRemoveSteps;
            procedureMasterNodeButtonHandlers[currentButtonOnMasterNode] =
                new RoutedEventHandler(this.ButtonDeleteStepsInProcedureClick);
            procedureMasterNodeButtonIconSources[currentButtonOnMasterNode] =
                new System.Uri("pack://application:,,,/" + applicationAssemblyName + ";component/Resources/step_delete.png");

            // The master node's first-combo choices are the names of the permitted procedure
            // types, together with the four buttons built above.
            this._dialogTreeControl.SetParentNodeMisc(
                this._procedureMasterNode,
                this._procedureFactory.GetProcedureTypeNames(this._procedureFactory.GetPermittedProcedureTypes()),
                procedureMasterNodeButtonIconSources,
                procedureMasterNodeButtonHandlers,
                procedureMasterNodeButtonLabels);

            this._dialogTreeControl.SetFont(this._barFontFamily, this._barFontSize, GetColorBrush(_barFontColor));

            // Builds one node per existing step, plus the batching node if the procedure has
            // batching.
            this.AddStepsToTree();

            this._viewer = new ScrollViewer()
            {
                Content = this._dialogTreeControl,
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto,
                Padding = new Thickness(0, 5, 0, 0),
            };

            // The ScrollViewer wraps the dialog tree so long procedures scroll inside the hosted
            // WPF content.
            this._elementHost.Child = this._viewer;
            // Both subscriptions are made after the tree is fully built and are removed in
            // DisposeMain.
            this._scalars.Events.OnChanged += this.MethodScalarValueChanged;
            this._procedureFactory.OnValidProcedureChanged += this.ProcedureFactory_OnValidProcedureChanged;
        }

        /// <summary>
        /// Uses the application-wide instrument from ApplicationHelper.
        /// </summary>
        public BqrMethodTab(IAppDoc document, IAppViewSettings settings)
            : this(document, settings, ApplicationHelper.Instrument)
        {
        }

        private System.Windows.Media.SolidColorBrush GetColorBrush(System.Drawing.Color color)
        {
            // Alpha is forced to 255, so any transparency in the source color is dropped; only R,
            // G and B carry over.
            return new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, color.R, color.G, color.B));
        }

        /// <summary>
        /// Reads the ProcedureExpressMode scalar. When the scalar is missing, the getter also calls
        /// SetProcedureMode(false) before returning false, so reading the property can change the
        /// procedure.
        /// </summary>
        public bool ExpressMode
        {
            get
            {
                var procedureScalars = this._procedure.ScalarPool;
                Scalar expressModescalar;
                if (procedureScalars.TryGetScalar(ScalarIds.ProcedureExpressMode, out expressModescalar))
                {
                    return expressModescalar.GetBool();
                }
                else
                {
                    this._procedure.SetProcedureMode(false);
                    return false;
                }
            }
        }

        /// <summary>
        /// Sets the factory's ExpressMode first so IsAllowed judges each step under the new mode.
        /// It then removes disallowed steps, reloads express settings for the kept steps when
        /// express mode is on, signals the option change and rebuilds the tree. The notice appears
        /// only if at least one step was removed.
        /// </summary>
        public void ToggleFileSetup(bool expressMode)
        {
            // The factory must be a ProcedureFactoryGeneral; any other factory type makes this
            // cast throw.
            var factoryGeneral = (ProcedureFactoryGeneral)this._procedureFactory;
            factoryGeneral.ExpressMode = expressMode;

            this._procedure.SetProcedureMode(expressMode);
            bool actionTaken = false;
            // Walks from the last step to the first so RemoveStep only shifts indices already
            // visited. For example, with four steps, removing index 2 moves the old step 3 into
            // slot 2, which has already been checked.
            for (int i = this._procedure.StepCount - 1; i >= 0; --i)
            {
                var step = this._procedure.GetStep(i);
                if (!this._procedureFactory.IsAllowed(step))
                {
                    this._procedure.RemoveStep(i);
                    actionTaken = true;
                }
                else if (expressMode)
                {
                    factoryGeneral.LoadExpressFromResource(step);
                }
            }
            factoryGeneral.SignalOptionChange(this._instrument);
            this.RefreshProcedureTree();

            if (actionTaken)
            {
                TAMessageBox.Show(Resources.NotificationRemoveUnSupportedStep, "CalroVex TRIOS", System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Always allows a mode change; the check happens step by step inside ToggleFileSetup.
        /// </summary>
        public bool CanSetProcedureMode(bool expressMode)
        {
            return true;
        }

        /// <summary>
        /// Runs both on the factory's valid-procedure event and when a step's first combo drop-down
        /// opens. For every child node, including a batching node, it checks the node's first combo
        /// text against the currently permitted type names. A match gets that type's permitted
        /// sub-type names; a non-match gets an empty sub-type list.
        /// </summary>
        private void ProcedureFactory_OnValidProcedureChanged(object sender, EventArgs e)
        {
            // Guards against the tree not being set up yet.
            if (this._dialogTreeControl != null)
            {
                var allValidProcedureTypes = this._procedureFactory.GetProcedureTypeNames(this._procedureFactory.GetPermittedProcedureTypes());
                var countOfNodes = this._dialogTreeControl.CountOfChildNodes(this._procedureMasterNode);


                for (int i = 0; i < countOfNodes; i++)
                {
                    bool isValidProcedure = false;
                    var node = this._dialogTreeControl.NodeFromParentByNumber(this._procedureMasterNode, i);
                    var currentProcedureName = this._dialogTreeControl.GetNodeFirstComboText(node);
                    List<string> newNodeOptions;

                    if (allValidProcedureTypes.Contains(currentProcedureName))
                    {
                        isValidProcedure = true;
                        var procedureType = this._procedureFactory.GetProcedureType(currentProcedureName);
                        var validRampTypes = this._procedureFactory.GetPermittedSubTypes(procedureType, true);
                        newNodeOptions = this._procedureFactory.GetSubTypeNames(procedureType, validRampTypes);
                    }
                    else
                    {
                        newNodeOptions = new List<string>();
                    }
                    // Keeps the master node's categories equal to the current permitted list; the
                    // same array value is assigned on every pass of the loop.
                    this._procedureMasterNode.PrimaryCategories = allValidProcedureTypes.ToArray();
                    this._dialogTreeControl.RefreshDualCombo((CDialogNode)node, allValidProcedureTypes, newNodeOptions);
                    // Passes isValidProcedure, so nodes whose type is no longer permitted are
                    // shown in the invalid state.
                    CDialogTreeControl.SetInvalidNodeState(node, isValidProcedure);
                }
            }
        }

        /// <summary>
        /// Appends nodes for all current steps, bracketed by HoldAllNodesOpen(true/false) during
        /// the bulk add. The batching node, when present, is added last and enabled, which keeps it
        /// after every step node.
        /// </summary>
        private void AddStepsToTree()
        {
            this._dialogTreeControl.HoldAllNodesOpen(true);
            for (int i = 0, count = this._procedure.StepCount; i < count; i++)
            {
                var step = this._procedure.GetStep(i);
                this.AddStepToTree(step);
            }
            if (this._procedure.HasBatching)
            {
                this.AddBatchingNode(true);
            }
            this._dialogTreeControl.HoldAllNodesOpen(false);
            this._dialogTreeControl.UpdateChildrenUI(this._procedureMasterNode);
        }

        /// <summary>
        /// Builds a step's editor from the instrument's XAML form loader, using that step's limits
        /// list. It sets both combo texts from the step's procedure type and ramp type, hides
        /// action button 0, and enables the editor unless the step is disabled. Returns the new
        /// node.
        /// </summary>
        private object AddStepToTree(IProcedure step)
        {
            var additionalLimits = ((IInstrumentProcedureLimitsSupport)this._instrument).GetProcedureLimits(step);
            var stepLimits = this.MakeLimitsList(additionalLimits);
            var stepEditor = ((IXAMLFormLoader)this._instrument).LoadXAMLFormFromProcedure(null, step, stepLimits);
            var stepType = step.ProcedureType;
            var firstComboText = this._procedureFactory.GetProcedureTypeName(stepType);
            var secondComboText = this._procedureFactory.GetSubTypeName(stepType, step.RampType);
            var node = (CDialogNode)this.AddStepToProcedure(firstComboText, secondComboText, stepEditor, step, this._instrument);

            this._dialogTreeControl.ShowNodeActionButton(node, 0, false);

            if (step.Disabled)
            {
                this._dialogTreeControl.EnableNodeDialog(node, false);
            }
            else
            {
                this._dialogTreeControl.EnableNodeDialog(node, true);
            }

            return node;
        }

        /// <summary>
        /// Orders the list as the step-specific limits first, then the general instrument limits. A
        /// null additional pool yields a one-element list with only _limits.
        /// </summary>
        private List<ILimitsPool> MakeLimitsList(ILimitsPool additionalLimits)
        {
            List<ILimitsPool> stepLimits = new List<ILimitsPool>();
            if (additionalLimits != null)
            {
                stepLimits.Add(additionalLimits);
            }
            stepLimits.Add(this._limits);
            return stepLimits;
        }


        /// <summary>
        /// Undoes the constructor's setup. It detaches and disposes the hosting XAML wrapper,
        /// removes all three event subscriptions, disconnects the name callback, disposes the step
        /// dialogs, and finally clears the tree's consumer and procedure.
        /// </summary>
        protected void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                // Looks up the wrapper the application keeps for this tab; when there is none, the
                // detach and free steps are skipped.
                var ourXCwrapper = (LifetimeProvidingElementHost)EuphylliaAppWrap.Instance.XAMLControlIfContains(this);
                if (ourXCwrapper != null)
                {
                    if (this.Controls.Contains(ourXCwrapper))
                    {
                        
                        // Clears Child only when the wrapper still holds the dialog tree, so other
                        // content is left in place.
                        if (ourXCwrapper.Child == this._dialogTreeControl)
                        {
                            ourXCwrapper.Child = null;
                        }
                        this.Controls.Remove(ourXCwrapper);
                    }
                    var ourFreeControl = EuphylliaAppWrap.Instance.XAMLFreeControl(this) as LifetimeProvidingElementHost;
                    ourFreeControl?.Dispose();
                }

                // Mirrors the three subscriptions made in the constructor.
                this._procedureFactory.OnValidProcedureChanged -= this.ProcedureFactory_OnValidProcedureChanged;

                this._scalars.Events.OnChanged -= this.MethodScalarValueChanged;

                this._procedure.ScalarPool.Events.OnChangedUntransacted -= this.ProcedureScalarChangedUntransacted;
                this._dialogTreeControl.DisconnectProcedureName(this._procedureMasterNode, OnProcedureNameChanged);

                // Runs while the tree still has its procedure and consumer, because it walks the
                // tree's child nodes.
                this.DisposeProcedureMasterNode();

                if (this._dialogTreeControl != null)
                {
                    this._dialogTreeControl.Consumer = null;
                    this._dialogTreeControl.Procedure = null;
                }
            }
        }

        /// <summary>
        /// Forwards procedure scalar changes to the local instrument. It returns at once if the
        /// sender is not a ScalarPool or the local instrument does not implement
        /// IInstrumentProcedureScalars. A single value change calls ProcedureScalarChanged. An
        /// array that grows or shrinks first gets ProcedureScalarListChanged, then
        /// ProcedureScalarChanged at the affected index.
        /// </summary>
        private void ProcedureScalarChangedUntransacted(object sender, SingleEventArgs e)
        {
            if ((sender as ScalarPool) is not ScalarPool scalarPool || (_localInstrument as IInstrumentProcedureScalars) is not IInstrumentProcedureScalars procedureScalarsLocalInstr)
                return;

            using (Transaction.On(scalarPool)) // we hold a transaction while we change values in response, so any change events happens at once and consolidated.
            {
                if (e is ScalarChangedEventArgs scalarChangedEventArgs)
                {
                    _localInstrument.ProcedureScalarChanged(scalarPool.GetBucket(scalarChangedEventArgs.Location), scalarChangedEventArgs.ScalarId, scalarChangedEventArgs.ScalarIndex);
                }
                else if (e is ScalarArrayAugmentedEventArgs scalarArrayAugmentedEventArgs)
                {
                    var index = scalarArrayAugmentedEventArgs.Index;
                    var procscalarsLocation = scalarArrayAugmentedEventArgs.Location;
                    var scalarId = scalarArrayAugmentedEventArgs.ScalarId;

                    procedureScalarsLocalInstr.ProcedureScalarListChanged(scalarPool.GetBucket(procscalarsLocation), scalarId);
                    _localInstrument.ProcedureScalarChanged(scalarPool.GetBucket(procscalarsLocation), scalarId, index);
                }
                else if (e is ScalarArrayDiminishedEventArgs scalarArrayDiminishedEventArgs)
                {
                    int index = scalarArrayDiminishedEventArgs.Index;
                    ScalarBucketLocation procscalarsLocation = scalarArrayDiminishedEventArgs.Location;
                    var scalarId = scalarArrayDiminishedEventArgs.ScalarId;

                    procedureScalarsLocalInstr.ProcedureScalarListChanged(scalarPool.GetBucket(procscalarsLocation), scalarId);

                    _localInstrument.ProcedureScalarChanged(scalarPool.GetBucket(procscalarsLocation), scalarId, index);
                }
            }
        }

        /// <summary>
        /// Rebuilds delegates in the same order and for the same methods used in the constructor,
        /// so DisposeParentNodeMisc can detach them. Delegates for the same target and method
        /// compare equal, so new instances match the originals.
        /// </summary>
        private void DisposeProcedureMasterNode()
        {
            if(this._procedureMasterNode != null)
            {
                var procedureMasterNodeButtonHandlers = new RoutedEventHandler[NumberOfProcedureMasterNodeButtons];

                int i = 0;
                procedureMasterNodeButtonHandlers[i++] = new RoutedEventHandler(this.ButtonOpenTemplateClick);
                procedureMasterNodeButtonHandlers[i++] = new RoutedEventHandler(this.ButtonLoadProcedureClick);
                procedureMasterNodeButtonHandlers[i++] = new RoutedEventHandler(this.ButtonAddStepToProcedureClick);
                procedureMasterNodeButtonHandlers[i] = new RoutedEventHandler(this.ButtonDeleteStepsInProcedureClick);
                this._dialogTreeControl.DisposeParentNodeMisc(this._procedureMasterNode, procedureMasterNodeButtonHandlers);
            }

            // Then disposes the dialogs of the master node and of every step and batching node
            // beneath it.
            this.DisposeNodeDialogs(this._procedureMasterNode, true);
        }

        /// <summary>
        /// Disposes the node's dialog element if it is IDisposable, then, when includeChildren is
        /// true, repeats this for each child in turn. A parent that is not a CDialogNode skips its
        /// own disposal but still has its children visited.
        /// </summary>
        private void DisposeNodeDialogs(object parentNode, bool includeChildren)
        {
            if (parentNode != null)
            {
                CDialogNode dialogNode;
                dialogNode = parentNode as CDialogNode;

                if (dialogNode?.DialogNodeElement is IDisposable disposableControl)
                {
                    disposableControl.Dispose();
                }

                if (includeChildren)
                {
                    int countOfChildren = this._dialogTreeControl.CountOfChildNodes(parentNode);
                    for (int i = 0; i < countOfChildren; i++)
                    {
                        var nextNode = this._dialogTreeControl.NodeFromParentByNumber(parentNode, i);
                        if (nextNode != null)
                        {
                            this.DisposeNodeDialogs(nextNode, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only ScalarChangedInBucketEventArgs entries are inspected. If any changed id is one of
        /// the geometry dimension ids, the limits geometry is rebuilt and the procedure scalars are
        /// recalculated; other changes do nothing.
        /// </summary>
        private void MethodScalarValueChanged(object sender, MultipleEventArgs e)
        {
            if (e.Where(x => x is ScalarChangedInBucketEventArgs).Select(x => ((ScalarChangedInBucketEventArgs)x).Id).Any(x => _geometryDimensionIds.Contains(x)))
            {
                // Recalculate limit geometry from current scalars
                UpdateLimitsGeometry(this._limits, this._scalars);

                // Force a recalculate of the current procedure scalars
                if (this._localInstrument is IInstrumentProcedure localProcedureInstrument)
                {
                    ResultsDocBase.ForceProcedureScalarRecalculate(localProcedureInstrument, this._procedure);
                }
            }
        }

        /// <summary>
        /// Takes its geometry factory from ApplicationHelper.Instrument rather than from the local
        /// instrument. It reads the geometry-type scalar as an int, and only types with a builder
        /// in s_CreateLimitGeometry replace limits.CurrentGeometry.
        /// </summary>
        private static void UpdateLimitsGeometry(IGeneralLimits limits, ScalarBucket scalars)
        {
            var geometryFactory = ((IInstrumentGeometry)ApplicationHelper.Instrument).GeometryFactory;

            if (s_CreateLimitGeometry.TryGetValue(scalars[ARScalarIds.BqrMethodGeometryValidationGeometryType].GetInt(), out var factoryMethod))
            {
                limits.CurrentGeometry = factoryMethod(geometryFactory, scalars);
            }
        }

        /// <summary>
        /// Bob, cup and barrel height come from the nominal table keyed by the bob diameter scalar.
        /// The local bob type is the cylinder-type scalar minus 8, so a stored 9 becomes 1 before
        /// the cast to ArBobType.
        /// </summary>
        private static IGeometry CreateConcentricCylinderLimitGeometry(IGeometryFactory geometryFactory, ScalarBucket scalars)
        {
            var (bobDiameter, cupDiameter, barrelHeigth) = BqrMethodGeometryValues.GetNominalCylinderDimension(scalars[ARScalarIds.BqrMethodGeometryValidationCylinderBobDiameter].GetDouble());
            var localbobType = scalars[ARScalarIds.BqrMethodGeometryValidationCylinderType].GetInt() - 8;
            var limitGeometry = (ArConcentricCylinders)geometryFactory.Create(GeometryType.Couette);
            limitGeometry.BobLength = barrelHeigth;
            limitGeometry.BobDiameter = bobDiameter;
            limitGeometry.CupDiameter = cupDiameter;
            limitGeometry.LocalBobType = (ArConcentricCylinders.ArBobType)localbobType;

            return limitGeometry;
        }

        /// <summary>
        /// All five dimensions come from the nominal table keyed by the outside bob diameter. The
        /// tuple's first element is assigned as the inside cup diameter, so the order of the
        /// deconstruction must match what GetNominalDoubleCylinderDimensions returns.
        /// </summary>
        private static IGeometry CreateDoubleWallLimitGeometry(IGeometryFactory geometryFactory, ScalarBucket scalars)
        {
            var (cupDiameter, insideBob, outsideBob, outsideCup, barrelHeigth) = BqrMethodGeometryValues.GetNominalDoubleCylinderDimensions(scalars[ARScalarIds.BqrMethodGeometryValidationDoubleWallOutsideBobDiameter].GetDouble());
            var limitGeometry = (DoubleConcentricCylinders)geometryFactory.Create(GeometryType.DoubleWallCouette);
            limitGeometry.InsideBobDiameter = insideBob;
            limitGeometry.OutsideBobDiameter = outsideBob;
            limitGeometry.InsideCupDiameter = cupDiameter;
            limitGeometry.OutsideCupDiameter = outsideCup;
            limitGeometry.BobLength = barrelHeigth;
            return limitGeometry;
        }

        /// <summary>
        /// The diameter is divided by 1000 (40 becomes 0.04). The angle is multiplied by π/180, the
        /// degree-to-radian factor, so 2 becomes about 0.0349.
        /// </summary>
        private static IGeometry CreateConeAndPlateLimitGeometry(IGeometryFactory geometryFactory, ScalarBucket scalars)
        {
            var limitGeometry = (ConeAndPlate)geometryFactory.Create(GeometryType.ConeAndPlate);
            limitGeometry.Diameter = scalars[ARScalarIds.BqrMethodGeometryValidationConeDiameter].GetDouble() * 0.001;
            limitGeometry.Angle = scalars[ARScalarIds.BqrMethodGeometryValidationConeAngle].GetDouble() * 0.017453292519943295;

            return limitGeometry;
        }

        private static IGeometry CreateParallelPlateLimitGeometry(IGeometryFactory geometryFactory, ScalarBucket scalars)
        {
            var limitGeometry = (ParallelPlate)geometryFactory.Create(GeometryType.ParallelPlate);
            // Divided by 1000 like the cone diameter, so 25 becomes 0.025.
            limitGeometry.Diameter = scalars[ARScalarIds.BqrMethodGeometryValidationPlateDiameter].GetDouble() * 0.001;

            // The gap is passed through without scaling.
            limitGeometry.Gap = scalars[ARScalarIds.BqrMethodVerifyLoadingScreenGap].GetDouble();

            return limitGeometry;
        }

        /// <summary>
        /// Does nothing when the procedure has no steps. Otherwise, after OK, it removes each step
        /// from last to first through ConfirmDeleteNode with indices below StepCount, so every call
        /// removes a step. It then clears HasBatching and deletes all child nodes, including a
        /// batching node.
        /// </summary>
        private void ButtonDeleteStepsInProcedureClick(object sender, RoutedEventArgs e)
        {
            if (this._procedure.StepCount > 0)
            {
                if (TAMessageBox.Show(EuphylliaAppWrap.Instance.MainForm,
                                        Resources.ProcedureDeleteAllStepsDiscriptionTitle,
                                        Resources.ProcedureDeleteAllStepsDiscriptionText,
                                        System.Windows.Forms.MessageBoxButtons.OKCancel,
                                        System.Windows.Forms.MessageBoxIcon.Question,
                                        Resources.ProcedureDeleteAllStepsDescription,
                                        () => System.Windows.Forms.DialogResult.Cancel) == System.Windows.Forms.DialogResult.OK)
                {
                    for (int i = this._procedure.StepCount - 1; i >= 0; --i)
                    {
                        this.ConfirmDeleteNode(null, i);
                    }
                    this._procedure.HasBatching = false;
                    this._dialogTreeControl.DeleteAllSubNodes(this._procedureMasterNode);
                }
            }
        }

        /// <summary>
        /// Appends a default step at the end, provided StepCount is below Maxsteps and the
        /// procedure allows a step at that position. A batching node is recognised when there are
        /// more children than steps, e.g. 3 steps and 4 children. Its control is removed before the
        /// new node is added and re-created afterwards with its previous enabled state, so it stays
        /// last.
        /// </summary>
        private void ButtonAddStepToProcedureClick(object sender, RoutedEventArgs e)
        {
            int position = this._procedure.StepCount;

            if (this._procedure.StepCount < Maxsteps)
            {
                if (this._procedure.CanAddStep(position))
                {
                    var hadBatchingNode = this._procedure.HasBatching;
                    var hasBatchingNode = this._dialogTreeControl.CountOfChildNodes(this._procedureMasterNode) > this._procedure.StepCount;

                    if (hasBatchingNode)
                    {
                        var children = this._procedureMasterNode.MasterGrid?.Children;
                        this._procedureMasterNode.DeleteNode((CDialogNode)children[children.Count - 1], false, true); // delete the Batch Node control, but don't remove it from the list
                    }

                    var newStep = this._procedureFactory.CreateDefaultStep();
                    this._procedure.AddStep(newStep);
                    // The node is built from the step as stored at the last index of the
                    // procedure.
                    var addedStep = this._procedure.GetStep(this._procedure.StepCount - 1);
                    this.AddStepToTree(addedStep);

                    if (hasBatchingNode)
                    {
                        this.AddBatchingNode(hadBatchingNode);
                    }
                }
            }
            else
            {
                TAMessageBox.Show(
                    this,
                    Resources.ErrorProcedureAddLimitExceededTitle,
                    string.Format(Resources.ErrorProcedureAddLimitExceededDescription, Maxsteps),
                    System.Windows.Forms.MessageBoxIcon.Error,
                    string.Format(Resources.ErrorProcedureAddLimitExceededExtendedDescription, Maxsteps));
            }
        }

        /// <summary>
        /// Discards every node under the master node and rebuilds them from the procedure, then
        /// re-applies the procedure name, e.g. after CopyFrom has replaced the steps.
        /// </summary>
        private void RefreshProcedureTree()
        {
            this._dialogTreeControl.DeleteAllSubNodes(this._procedureMasterNode);
            this.AddStepsToTree();
            this._dialogTreeControl.UpdateChildrenUI(this._procedureMasterNode);
            this._dialogTreeControl.SetProcedureName(this._procedureMasterNode, this._procedure.Name, null);
        }

        /// <summary>
        /// Opens one procedure file, names its procedure after the file name without extension, and
        /// replaces the current steps with it. The single-step/multi-step mismatch message is
        /// routed to the ToSimpleStep command with the file name; any other error message is shown
        /// and also logged as an error notification.
        /// </summary>
        private void ButtonLoadProcedureClick(object sender, RoutedEventArgs e)
        {
            var docsToOpen = EuphylliaAppWrap.Instance.DocumentsManager.OpenSynchronous(DocumentType.Procedure, Documents.Multiselect.No, false);
            if (docsToOpen.Count > 0)
            {
                var opdoc = (ProcedureDoc)docsToOpen[0];
                if (opdoc != null)
                {
                    opdoc.Procedure.Name = Path.GetFileNameWithoutExtension(opdoc.FileName);
                    var errString = this.ReplaceProcedure(opdoc);
                    if (!string.IsNullOrEmpty(errString))
                    {
                        if (errString == Resources.FailureMessageSingleStepMultiStepMismatch)
                        {
                            var cmd = new MenuItemWrapper("ToSimpleStep");
                            cmd.Parameter = opdoc.FileName;
                            ((ICmdConsumer)MainApp.App).HandleCmd(cmd);
                        }
                        else
                        {
                            TAMessageBox.Show(MainApp.App.MainForm, Resources.FailureTitleLoadSteps, errString, System.Windows.Forms.MessageBoxIcon.Error);
                            EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10117, errString);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Works like ButtonLoadProcedureClick but passes true to OpenSynchronous. Every non-empty
        /// error is shown and notified, with no ToSimpleStep routing.
        /// </summary>
        private void ButtonOpenTemplateClick(object sender, RoutedEventArgs e)
        {
            var docsToOpen = EuphylliaAppWrap.Instance.DocumentsManager.OpenSynchronous(DocumentType.Procedure, Documents.Multiselect.No, true);
            if (docsToOpen.Count > 0)
            {
                var opdoc = (ProcedureDoc)docsToOpen[0];
                opdoc.Procedure.Name = Path.GetFileNameWithoutExtension(opdoc.FileName);
                var errString = this.ReplaceProcedure(opdoc);
                if (!string.IsNullOrEmpty(errString))
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.FailureTitleLoadSteps, errString, System.Windows.Forms.MessageBoxIcon.Error);
                    EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 10117, errString);
                }
            }
        }

        /// <summary>
        /// Returns an empty string on success and an error message otherwise. The document's
        /// instrument type must be valid for this instrument and the factory must be a
        /// ProcedureFactoryGeneral, or the instrument-type failure message is returned. A non-null
        /// loadable procedure with a status message is logged at debug level before its steps are
        /// copied in. The using block disposes the loaded copy after CopyFrom.
        /// </summary>
        private string ReplaceProcedure(ProcedureDoc procedureDoc)
        {
            if (procedureDoc != null)
            {
                if (((IInstrumentRunExtended)this._instrument).IsProcedureInstrumentTypeValid(procedureDoc.InstrumentType) && this._procedureFactory is ProcedureFactoryGeneral factoryGeneral)
                {
                    string statusmsg;
                    using (var srcProcedure = factoryGeneral.TryGetLoadableProcedure(procedureDoc.Procedure, out statusmsg))
                    {
                        if (srcProcedure == null)
                        {
                            return statusmsg;
                        }

                        if (!string.IsNullOrEmpty(statusmsg))
                        {
                            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, 10133, statusmsg);
                        }
                        ((IDeepCopyableFrom)this._procedure).CopyFrom(srcProcedure);
                        this.RefreshProcedureTree();
                        EuphylliaAppWrap.Instance.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Debug, 10116, string.Format(Resources.NotifyLoadSteps, procedureDoc.SaveAsFileName));

                        return string.Empty;
                    }
                }
                else
                {
                    return string.Format(Resources.FailureMessageLoadSteps, procedureDoc.InstrumentType);
                }
            }
            else
            {
                return Resources.ReplaceProcedureNullDocument;
            }
        }

        /// <summary>
        /// Registered through SetProcedureName, so a rename in the tree bar updates the procedure
        /// name.
        /// </summary>
        private void OnProcedureNameChanged(string newName)
        {
            this._procedure.Name = newName;
        }

        /// <summary>
        /// Adds a step-style child node at the end of the master node, sets its two combo texts,
        /// font and an empty dual-combo label, and refreshes the children. Opening the first combo
        /// then re-runs ProcedureFactory_OnValidProcedureChanged, so the lists reflect the
        /// currently permitted types.
        /// </summary>
        private CDialogNode AddStepToProcedure(string firstComboText, string secondComboText, object dialogNode, IProcedure procedure, IInstrument instrument)
        {
            var newNode = (CDialogNode)this._dialogTreeControl.AddNode(this._procedureMasterNode, true, procedure, instrument);

            this._dialogTreeControl.InitalizeStepNode(newNode, this._procedureMasterNode, firstComboText, secondComboText, dialogNode);

            this._dialogTreeControl.SetNodeBarFont(newNode, this._barFontFamily, this._barFontSize, GetColorBrush(_barFontColor), System.Windows.FontStyles.Normal);
            this._dialogTreeControl.SetNodeDualComboTextLabel(newNode, "");

            this._dialogTreeControl.UpdateChildrenUI(this._procedureMasterNode);
            newNode.DialogNodeBar.NodeTitleControl.AddFirstComboDropDownOpenEventHandler(this.ProcedureFactory_OnValidProcedureChanged);

            return newNode;
        }

        /// <summary>
        /// A node counts as the batching node when its dialog element is a BatchApplyControl; a
        /// null or non-CDialogNode argument gives false.
        /// </summary>
        private static bool IsBatchingNode(object node)
        {
            var dialogNode = node as CDialogNode;
            return dialogNode != null && dialogNode.DialogNodeElement is BatchApplyControl;
        }

        /// <summary>
        /// Creates the batching editor and appends it as the last child. Report and analysis
        /// directories fall back to the shared settings directory when no last directory is
        /// recorded. Action buttons 2, 3, 4 and 0 are hidden and 5 is shown. The node becomes
        /// read-only for users without the save-procedures permission. HasBatching is set to
        /// enabled, and the method always returns true.
        /// </summary>
        private bool AddBatchingNode(bool enabled)
        {
            var batchNodeDialog = new BatchApplyControl(withSelectAll: true);
            var lastReportDir = string.IsNullOrEmpty(Reports.Classes.Helpers.ReportTemplateDirectory.LastDirectory) ? ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments() : Reports.Classes.Helpers.ReportTemplateDirectory.LastDirectory;
            var lastAnalysisDir = string.IsNullOrEmpty(Reports.Classes.Helpers.AnalysisTemplateDirectory.LastDirectory) ? ResultsDocTemplateLoadHelperBase.GetSettingsDirectoryAllInstruments() : Reports.Classes.Helpers.AnalysisTemplateDirectory.LastDirectory;
            var lastSaveDir = (string)EuphylliaAppWrap.Instance.Settings.GetPreferenceValue("SavePath");
            var batchViewModel = new ProcedureBatchingViewModel(this._procedure, MainApp.App.Guardian, lastAnalysisDir, lastReportDir, lastSaveDir);
            batchNodeDialog.DataContext = batchViewModel;

            var procedureTypeTestBatching = this._procedureFactory.GetProcedureTypeName(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.testBatching);
            var subTypeTestBatching = this._procedureFactory.GetSubTypeName(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.testBatching, (int)BatchApplyControl.BatchModeTypes.BatchSubmit);

            var newNode = this.AddStepToProcedure(procedureTypeTestBatching, subTypeTestBatching, batchNodeDialog, this._procedure, null);
            this._dialogTreeControl.EnableNodeActionButton(newNode, 1, true);
            this._dialogTreeControl.ShowNodeActionButton(newNode, 2, false);
            this._dialogTreeControl.ShowNodeActionButton(newNode, 3, false);
            this._dialogTreeControl.ShowNodeActionButton(newNode, 4, false);
            this._dialogTreeControl.ShowNodeActionButton(newNode, 5, true);
            this._dialogTreeControl.ShowNodeActionButton(newNode, 0, false);

            this._dialogTreeControl.EnableNodeDialog(newNode, enabled);

            this._procedureMasterNode.UpdateChildernUI();

            if (!MainApp.App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.Modify_SaveProceduresSettingGuid))
                this._dialogTreeControl.ReadOnlyNode(newNode, true);
            
            this._procedure.HasBatching = enabled;
            
            return true;
        }

        /// <summary>
        /// Deletes the chosen step node together with its step, then appends an enabled batching
        /// node in its place at the end.
        /// </summary>
        private bool ChangeToBatchingStep(object node)
        {
            this._procedureMasterNode.DeleteNode((CDialogNode)node, true, true);
            return this.AddBatchingNode(true);
        }

        /// <summary>
        /// Replaces the batching node with a real step. The step is inserted at the batching node's
        /// position, which is StepCount because that node is last, and then gets a regular step
        /// node. Returns false without changes when the factory produced no step.
        /// </summary>
        private bool ChangeFromBatchingStep(object node, IProcedure step, int index)
        {
            if (step != null)
            {
                this._procedure.HasBatching = false;
                this._procedureMasterNode.DeleteNode((CDialogNode)node, false, true);      // So Delete the node but not the corresponding procedure step at index

                this._procedure.InsertStep(index, step);
                step = this._procedure.GetStep(index);
                this.AddStepToTree(step);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the step at index with the new one and forces it enabled. It loads a fresh
        /// editor with that step's limits and swaps it into the existing node, disposing only that
        /// node's old dialog. A null step returns false and leaves everything unchanged.
        /// </summary>
        private bool ChangeRegularStep(object node, IProcedure step, int index)
        {
            if (step == null)
            {
                return false;
            }
            else
            {
                this._procedure.RemoveStep(index);
                this._procedure.InsertStep(index, step);
                step = this._procedure.GetStep(index);
                step.Disabled = false;
                var additionalLimits = ((IInstrumentProcedureLimitsSupport)this._instrument).GetProcedureLimits(step);
                var stepLimits = this.MakeLimitsList(additionalLimits);
                var stepEditor = ((IXAMLFormLoader)this._instrument).LoadXAMLFormFromProcedure(null, step, stepLimits);
                this.DisposeNodeDialogs(node, false);   // don't dispose the dialog from its parent or its entire branch
                this._dialogTreeControl.SetNodeDialog(node, stepEditor);

                this._dialogTreeControl.ChangeVisibilityOfThisNode(node, true);

                return true;
            }
        }

        /// <summary>
        /// indexOne and indexTwo index the permitted type list and that type's permitted sub-type
        /// list, so both lists must be in the same order as the combos. Choosing BatchSubmit
        /// succeeds only while no batching node exists; for example, 3 steps with 4 children
        /// already have one. Any failed replacement shows a warning.
        /// </summary>
        public void OnDualComboSelectionChanged(object node, int indexOne, int indexTwo)
        {
            var position = this._dialogTreeControl.PositionNumberFromNode(node);
            var procedureType = this._procedureFactory.GetPermittedProcedureTypes()[indexOne];
            var rampType = this._procedureFactory.GetPermittedSubTypes(procedureType, true)[indexTwo];

            bool isReplacementStepValid;

            // if selected nodes are test batching
            if (procedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.testBatching && rampType == (int)BatchApplyControl.BatchModeTypes.BatchSubmit)
            {
                // check if there is room in table for a test batching child node
                bool hasRoomForExtra = this._dialogTreeControl.CountOfChildNodes(this._procedureMasterNode) <= this._procedure.StepCount;
                if (hasRoomForExtra)
                {
                    isReplacementStepValid = this.ChangeToBatchingStep(node);   // Create a Batching Editor Node instead
                }
                else
                {
                    isReplacementStepValid = false;
                }
            }
            else // not batching procedure
            {
                // May yield null. The helpers then return false, and the warning below is shown.
                var newStep = this._procedureFactory.CreateProcedure(_instrument.InstrumentType, procedureType, rampType, true);

                if (((CDialogNode)node).DialogNodeElement is BatchApplyControl)
                {
                    isReplacementStepValid = this.ChangeFromBatchingStep(node, newStep, position);
                }
                else
                {
                    isReplacementStepValid = this.ChangeRegularStep(node, newStep, position);
                }
            }

            if (!isReplacementStepValid)
            {
                TAMessageBox.Show(MainApp.App.MainForm,
                    DocumentManagerResources.ExperimentTab_OnDualComboSelectionChanged_Failed_to_Create,
                    string.Format(DocumentManagerResources.ExperimentTab_OnDualComboSelectionChanged_Failed_to_create_a_step_of_type__0__ramp_type__1_, procedureType, indexTwo),
                    System.Windows.Forms.MessageBoxIcon.Warning,
                    "");
            }
        }

        /// <summary>
        /// Lists the permitted sub-types for the chosen type. BatchSubmit is dropped once the
        /// procedure has batching, so a second batching node cannot be chosen.
        /// </summary>
        public string[] GetSecondComboStringsFromFirstComboSelection(string selectedString)
        {
            var procedureType = this._procedureFactory.GetProcedureType(selectedString);
            var rampTypes = this._procedureFactory.GetPermittedSubTypes(procedureType, true);

            if (procedureType == CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType.testBatching && this._procedure.HasBatching)
            {
                rampTypes.Remove((int)BatchApplyControl.BatchModeTypes.BatchSubmit);
            }

            return this._procedureFactory.GetSubTypeNames(procedureType, rampTypes).ToArray();
        }

        /// <summary>
        /// Never disables a node button.
        /// </summary>
        public bool CanEnableButton(object node, int buttonType, int position)
        {
            return true;
        }

        /// <summary>
        /// A position at or past StepCount can only be the batching node, so only HasBatching is
        /// cleared; any other position removes that step. Both paths return true.
        /// </summary>
        public bool ConfirmDeleteNode(object node, int position)
        {
            if(position >= this._procedure.StepCount)
            {
                this._procedure.HasBatching = false;
                return true;
            }
            else
            {
                this._procedure.RemoveStep(position);
                return true;
            }
        }

        /// <summary>
        /// For the batching node this flips HasBatching. For a step it toggles the disabled state
        /// only when the procedure allows it, returning false otherwise.
        /// </summary>
        public bool ConfirmChangeNodeStage(object node, int position)
        {
            if (IsBatchingNode(node))
            {
                this._procedure.HasBatching = !this._procedure.HasBatching;
                return true;
            }
            else if (this._procedure.CanChangeStepDisabledState(position))
            {
                this._procedure.ChangeStepDisabledState(position);
                return true;
            }
            else 
                return false;
        }

        /// <summary>
        /// Clones the step at position and appends it, with the batching node detached and re-added
        /// as in ButtonAddStepToProcedureClick. The new node is then moved to sit right after the
        /// source; copying step 1 of 4 appends it at index 4 and moves it to index 2. Returns false
        /// when the procedure refuses the add or Maxsteps is reached.
        /// </summary>
        public bool ConfirmCopyNode(object node, int position)
        {
            if (this._procedure.StepCount < Maxsteps)
            {
                if (this._procedure.CanAddStep(position))
                {
                    var hadBatchingNode = this._procedure.HasBatching;

                    // Check before adding a node that any batching node is not in the way
                    var hasBatchingNode = this._dialogTreeControl.CountOfChildNodes(this._procedureMasterNode) > this._procedure.StepCount;

                    if (hasBatchingNode)
                    {
                        var children = this._procedureMasterNode.MasterGrid?.Children;
                        this._procedureMasterNode.DeleteNode((CDialogNode)children[children.Count - 1], false, true); // delete the Batch Node control, but don't remove it from the list
                    }

                    // Create the new step and add it as last
                    var stepToCopy = this._procedure.GetStep(position);
                    var newStep = (IProcedure)stepToCopy.Clone();
                    this._procedure.AddStep(newStep);
                    this.AddStepToTree(newStep);

                    // Move it up to the correct position
                    this._dialogTreeControl.MoveChildNodeUpToPosition(this._procedureMasterNode, this._procedure.StepCount - 1, position + 1);

                    if (hasBatchingNode)
                    {
                        this.AddBatchingNode(hadBatchingNode);
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                TAMessageBox.Show(
                    this,
                    Resources.ErrorProcedureAddLimitExceededTitle,
                    string.Format(Resources.ErrorProcedureAddLimitExceededDescription, Maxsteps),
                    System.Windows.Forms.MessageBoxIcon.Error,
                    string.Format(Resources.ErrorProcedureAddLimitExceededExtendedDescription, Maxsteps));
                return false;
            }
        }

        /// <summary>
        /// Moves the step by one place in the direction of positionTo, however far away that is.
        /// Equal positions are accepted with no change. Returns false when the procedure refuses
        /// the move.
        /// </summary>
        public bool ConfirmMoveNode(object node, int position, int positionTo)
        {
            if (positionTo > position)
            {
                if (this._procedure.CanMoveStepDown(position))
                {
                    this._procedure.MoveStepDown(position);
                }
                else
                {
                    return false;
                }
            }
            else if (positionTo < position)
            {
                if (this._procedure.CanMoveStepUp(position))
                {
                    this._procedure.MoveStepUp(position);
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Throws NotSupportedException whenever it is called.
        /// </summary>
        public string GetLanguage()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException whenever it is called.
        /// </summary>
        public string GetXAMLDataFilePath()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throws NotSupportedException whenever it is called.
        /// </summary>
        public void OnSingleComboSelectionChanged(object node, object objectSelected)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The format string passes the summary text through unchanged.
        /// </summary>
        public string GetSummaryFormatString()
        {
            return "{0}";
        }

        /// <summary>
        /// Disposes designer components first, then the tab's own subscriptions and dialogs through
        /// DisposeMain, and finally the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();

            this._elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this._elementHost.Location = new System.Drawing.Point(0, 0);
            this._elementHost.Name = "_elementHost";
            this._elementHost.Size = new System.Drawing.Size(150, 150);
            this._elementHost.TabIndex = 0;
            this._elementHost.Text = "elementHost1";

            this._elementHost.Child = null;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.BackColor = System.Drawing.SystemColors.Window;

            this.Controls.Add(this._elementHost);
            this.Name = "BqrMethodTab";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
