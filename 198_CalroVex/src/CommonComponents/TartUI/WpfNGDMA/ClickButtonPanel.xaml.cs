/*
 * A WPF panel whose two buttons open a modal WinForms test-settings dialog. ButtonOne opens the
 * pre-test form, or the transient form when IsTransient is set, and ButtonTwo opens the post-test
 * form. On a click, GetTestSettingsForm picks the form type and refreshes Doc from the enclosing
 * dialog node's view model. It also decides whether the form is editable from the current user's
 * permissions and the document's running state. CopySettingsToForm then pushes the Show* flags
 * into the form, and InitializeForm hands it a scalar pool and limits taken from the overrides,
 * the enclosing dialog node or Doc. GetPrintHelper follows the same post-test and transient split.
 */
namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using CommonComponents.ApplicationSupport;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.TartUI.DMAProcedures;
    using static General.Scalar;
    using Common.PublicInterfaces;
    using Common.PublicInterfaces.Guardian;
    using Common.PublicInterfaces.Utils.Enums;
    using Misc.CustomControls.XAMLDialogTreeControl;
    using Utils;
    using static CalroVex.Utils.MainApp;
    using Form = System.Windows.Forms.Form;
    using static global::Trios.ResultsDoc;
    using System.Windows.Media;

    /// <summary>
    /// Interaction logic for ClickButtonPanel.xaml
    /// </summary>
    public partial class ClickButtonPanel : UserControl, ITestSettings, ITestSettingsMeasure, ITestSettingsPrintAccess
    {
        /// <summary>
        /// Registered as a dependency property so XAML and bindings can set it; it defaults to
        /// false.
        /// </summary>
        public static readonly DependencyProperty ShowMeasureProperty = DependencyProperty.Register("ShowMeasure",
            typeof(bool), typeof(ClickButtonPanel), new PropertyMetadata(false));

        /// <summary>
        /// These flags are only forwarded to the dialog in CopySettingsToForm; apart from
        /// ShowTestButton they do not change this panel.
        /// </summary>
        private bool _showStress = true;
        private bool _showStrain = true;
        private bool _showAutoRangeMode = true;
        private bool _showDataSamplingMode = false;
        private bool _showEnableAutoStrain = true;
        private bool _showTestButton = true;

        public ClickButtonPanel()
        {
            // Required to initialize variables
            this.InitializeComponent();

            // The button style is looked up only outside the designer, so in design mode the
            // buttons keep their default style.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this.ButtonOne.Style = ((Style)(this.FindResource("DmaButtonStyle")));
                this.ButtonTwo.Style = ((Style)(this.FindResource("DmaButtonStyle")));
            }
        }

        public IResultsDoc Doc { get; set; }

        public ScalarPool OverrideScalars { get; set; }

        public ILimitsPool OverrideLimits { get; set; }

        public bool IsTransient { get; set; }

        public bool ShowDataSamplingMode
        {
            get => _showDataSamplingMode;
            set => _showDataSamplingMode = value;
        }

        public bool ShowStress
        {
            get => this._showStress;
            set => this._showStress = value;
        }

        public bool ShowStrain
        {
            get => this._showStrain;
            set => this._showStrain = value;
        }

        public bool ShowAutoRangeMode
        {
            get => this._showAutoRangeMode;
            set => this._showAutoRangeMode = value;
        }

        public bool ShowEnableDirectStrain
        {
            get => this._showEnableAutoStrain;
            set => this._showEnableAutoStrain = value;
        }

        public bool ShowTestButton
        {
            get => this._showTestButton;
            set
            {
                this._showTestButton = value;
                // Collapsed rather than hidden, so the button also gives up its layout space.
                this.ButtonOne.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public bool ShowMeasure
        {
            get => (bool) base.GetValue(ShowMeasureProperty);
            set => base.SetValue(ShowMeasureProperty, value);
        }

        public ITestSettingsPrintHelper GetPrintHelper(bool isPostTest, ScalarPool scalarPool)
        {
            // Post-test takes precedence over the transient setting, matching the form chosen in
            // GetTestSettingsForm.
            if (isPostTest)
            {
                return new PostTestSettingsPrintHelper(scalarPool);
            }
            else if (this.IsTransient)
            {
                return new TransientTestSettingsPrintHelper();
            }
            return new TestSettingsPrintHelper(scalarPool);
        }

        private void ButtonOne_Click(object sender, RoutedEventArgs e)
        {
            this.ShowTestSettingsForm(false);
        }

        private void ButtonTwo_Click(object sender, RoutedEventArgs e)
        {
            this.ShowTestSettingsForm(true);
        }

        private void ShowTestSettingsForm(bool isPostTest)
        {
            // The form is disposed when ShowDialog returns. The flags are copied before
            // InitializeForm runs, and the dialog is owned by the main application form.
            using (Form dlg = this.GetTestSettingsForm(isPostTest))
            {
                this.CopySettingsToForm(dlg);
                this.InitializeForm(dlg);
                dlg.ShowDialog(MainApp.App.MainForm);
            }
        }

        /// <summary>
        /// Chooses the scalar pool in this order: OverrideScalars, then step 0 of the enclosing
        /// dialog node's procedure, then step 0 of Doc.Procedure. Limits are OverrideLimits when
        /// set, otherwise the instrument's Limits, which are null without a node or an instrument
        /// implementing IInstrumentDataSupport. Forms with the master variant also receive
        /// Doc.Procedure, so Doc must be set on those paths.
        /// </summary>
        private void InitializeForm(Form dlg)
        {
            ITestSettingsInitialize initForm = dlg as ITestSettingsInitialize;

            if (initForm != null)
            {
                if (this.OverrideScalars != null)
                {
                    if (initForm is ITestSettingsInitializeWithMaster)
                    {
                        ((ITestSettingsInitializeWithMaster)initForm).InitializeForm(this.OverrideScalars, this.OverrideLimits, this.Doc.Procedure);
                    }
                    else
                    {
                        initForm.InitializeForm(this.OverrideScalars, this.OverrideLimits);
                    }
                }
                else
                {
                    CDialogNode cDialogNode = FindVisualParent<CDialogNode>(this);
                    // The node is used only when it has both a procedure and an instrument.
                    if (cDialogNode != null && cDialogNode.Procedure != null && cDialogNode.Instrument != null)
                    {
                        if (initForm is ITestSettingsInitializeWithMaster)
                        {
                            ((ITestSettingsInitializeWithMaster)initForm).InitializeForm(cDialogNode.Procedure.GetStep(0).ScalarPool,
                                this.OverrideLimits ?? (cDialogNode.Instrument as IInstrumentDataSupport)?.Limits, this.Doc.Procedure);
                        }
                        else
                        {
                            initForm.InitializeForm(cDialogNode.Procedure.GetStep(0).ScalarPool, this.OverrideLimits ?? (cDialogNode.Instrument as IInstrumentDataSupport)?.Limits);
                        }
                    }
                    else
                    {
                        // Reached with no node, or with a node missing its procedure or
                        // instrument. In the second case, the node's instrument can still supply
                        // limits.
                        if (initForm is ITestSettingsInitializeWithMaster)
                        {
                            ((ITestSettingsInitializeWithMaster)initForm).InitializeForm(this.Doc.Procedure.GetStep(0).ScalarPool, this.OverrideLimits ?? (cDialogNode?.Instrument as IInstrumentDataSupport)?.Limits,
                                this.Doc.Procedure);
                        }
                        else
                        {
                            initForm.InitializeForm(this.Doc.Procedure.GetStep(0).ScalarPool, this.OverrideLimits ?? (cDialogNode?.Instrument as IInstrumentDataSupport)?.Limits);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Checks the element itself first, then walks up the visual tree and returns the nearest
        /// match, or null once the root is passed.
        /// </summary>
        private T FindVisualParent<T>(DependencyObject element)
            where T : DependencyObject
        {
            DependencyObject parent = element;

            while (parent != null)
            {
                T correctlyTyped = parent as T;

                if (correctlyTyped != null)
                {
                    return correctlyTyped;
                }

                parent = VisualTreeHelper.GetParent(parent);
            }

            return null;
        }

        private void CopySettingsToForm(Form dlg)
        {
            ITestSettings testSettings = dlg as ITestSettings;

            if (testSettings != null)
            {
                testSettings.ShowAutoRangeMode = this.ShowAutoRangeMode;
                testSettings.ShowDataSamplingMode = this.ShowDataSamplingMode;
                testSettings.ShowStress = this.ShowStress;
                testSettings.ShowStrain = this.ShowStrain;

                // The direct cast requires Doc to be set and its Geometry to implement IDmaClamp;
                // otherwise this throws.
                SimpleStep.SimpleStepGeometry.IDmaClamp tempDmaClamp = (SimpleStep.SimpleStepGeometry.IDmaClamp)this.Doc.Geometry;
                // Example: with GeomSet equal to OneClamp, hasCompressionClamp is false, so the
                // direct-strain option is hidden even when ShowEnableDirectStrain is true.
                bool hasCompressionClamp = (tempDmaClamp.GeomSet != SimpleStep.SimpleStepGeometry.SimpleStepGeomSet.OneClamp);
                testSettings.ShowEnableDirectStrain = this.ShowEnableDirectStrain && hasCompressionClamp;
            }

            ITestSettingsMeasure testSettingsMeasure = dlg as ITestSettingsMeasure;

            if (testSettingsMeasure != null)
            {
                testSettingsMeasure.ShowMeasure = this.ShowMeasure;
            }
        }

        private Form GetTestSettingsForm(bool isPostTest)
        {
            // When the panel sits under a dialog node whose element is a BaseView, Doc is replaced
            // by that view model's document. Otherwise the Doc set from outside is kept.
            if (FindVisualParent<CDialogNode>(this) is CDialogNode dialogRootControl)
            {
                if (dialogRootControl.DialogNodeElement is CalroVex.VelroLio.Controls.BaseView baseElement)
                    this.Doc                      = baseElement.ViewModel.Doc;
            }


            if (isPostTest)
            {
                PostTestForm postTestForm = new PostTestForm();
                postTestForm.IsTransient = this.IsTransient;

                if (Doc != null)
                {
                    // Without the save-procedures permission the form is read-only. Otherwise it
                    // is editable unless the document is in the Run state.
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                        postTestForm.DoEnable = false;
                    else
                        postTestForm.DoEnable = Doc.RunningState != RunningState.Run;
                    postTestForm.IsRunningTest = (Doc.RunningState == RunningState.Running);
                    
                    // Example: a user with the save permission but without the running-method
                    // permission, while the document is Running, first gets DoEnable true (the
                    // state is not Run), then false here.
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting))
                    {
                        if (postTestForm.IsRunningTest)
                            postTestForm.DoEnable = false;
                    }
                }

                return postTestForm;
            }
            else if (this.IsTransient)
            {
                TransientTestSettingsForm transientForm = new TransientTestSettingsForm();

                // When Doc is null, DoEnable keeps the form's own default.
                if (Doc != null)
                {
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                        transientForm.DoEnable = false;
                    else
                    {
                        // Unlike the post-test form, the pre-test and transient forms are locked
                        // in both the Run and Running states, whatever the running-method
                        // permission.
                        if (Doc.RunningState == RunningState.Run || Doc.RunningState == RunningState.Running)
                        {
                            transientForm.DoEnable = false;
                        }
                    }
                }
                return transientForm;
            }
            else
            {
                TestSettingsForm tsf = new TestSettingsForm();

                if (Doc != null)
                {
                    if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                        tsf.DoEnable = false;
                    else
                    {
                        if (Doc.RunningState == RunningState.Run || Doc.RunningState == RunningState.Running)
                        {
                            tsf.DoEnable = false;
                        }
                    }
                }
                return tsf;
            }
        }

        public override string ToString()
        {
            // Returns an empty string, so anything that shows this control through ToString shows
            // no text.
            return "";
        }
    }
}
