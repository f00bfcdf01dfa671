/*
 * Provides a settings panel whose text boxes, check boxes and radio buttons are tied to scalars
 * through a WinFormScalarFormControlHelper, with temperature range and sample settings handled by
 * an embedded TemperatureRangeAndSampleConfigure. InitializeForm must run first: until it creates
 * the helper, error checks and validation return false and control updates do nothing.
 * InitializeForm joins the error messages from the helper and the child control, and ValidateForm
 * joins their error flags. A change to the scalar pool re-runs UpdateControls on the UI thread,
 * which enables or disables some edit boxes based on three boolean scalars. Disposing detaches
 * that handler and releases the helper.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using static CalroVex.Utils.MainApp;
using CalroVex.Utils;

using Control=System.Windows.Forms.Control;
using AsphaltAdd;

#endregion

namespace CalroVex.Asphalt.Tests.OriginalBinder
{
    #region OriginalBinderConfigure class

    /// <summary>
    /// A windows forms user control that lets the user configure scalars to Asphalt.  
    /// </summary>
    public class OriginalBinderConfigure : UserControl, IAsphaltForm
    {
        #region Local variables

        /// <summary>
        /// Stays null until InitializeForm runs, and goes back to null once disposed, so every
        /// member that uses it checks for null first.
        /// </summary>
        private WinFormScalarFormControlHelper _helper = null;

        #endregion

        #region Constructors

        public OriginalBinderConfigure()
        {
            // Must run before the colour call below, because it creates the group boxes and the
            // child control that get coloured.
            InitializeComponent();

            // In VS2005 we cannot set the BackColor of this control to Transparent in the InitializeComponent method (otherwise we get the error message "Property BackColor is not availaible at design time". I think this is a bug in the Form designer.
            BackColor = Color.Transparent;

            AsphaltUtilities.SetGroupBoxForeColor(this, MainAsphaltForm.PrimaryButtonColor);
        }

        #endregion

        #region IAsphaltForm methods

        // -----------------------------------------------------------------------
        /// <summary>
        /// True if any controls are in error. 
        /// </summary>
        public bool HasControlsInError
        {
            get
            {
                // The null check comes first, so before InitializeForm this returns false even if
                // the child control reports errors.
                return ((_helper != null) && (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError));
            }
        }
        // -----------------------------------------------------------------------
        /// <summary>
        /// Initialize the form by tying controls to scalars.
        /// </summary>
        /// <param name="scalarObject">The object that provides our scalars</param>
        /// <returns>Any error messages that should be displayed to describe unresolved problems.</returns>
        public string InitializeForm(IHasScalars scalarObject)
        {
            IVariablesHandler variablesHandler = ApplicationHelper.VariablesHandler;

            // The limits list holds only the application's limits pool. The editable argument is
            // null when the scalar object does not implement IScalarsEditable.
            WinFormScalarFormControlHelper winFormScalarFormControlHelper = new WinFormScalarFormControlHelper(
                scalarObject.ScalarPool,
                variablesHandler,
                variablesHandler.VariablePreferences,
                new List<ILimitsPool>() { AsphaltApp.Instance.Limits },
                scalarObject as IScalarsEditable,
                1,
                this);
            winFormScalarFormControlHelper.IsEnabled = true;
            // mainPanel contains every edit control, including the child control.
            winFormScalarFormControlHelper.Form = mainPanel; // Set it to the overall panel.
            winFormScalarFormControlHelper.ErrorProvider = errorProvider1;
            // Stored before the change handler is attached, because ScalarsChanged and
            // UpdateControls read _helper.
            _helper = winFormScalarFormControlHelper;

            // watch for future scalar changes
            scalarObject.ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>( ScalarsChanged );

            // The returned message may be null. It is combined with the child's message at the
            // end.
            string errorMessage = _helper.InitializeForm(mainPanel); // initialize ourself

            // Setup our TemperatureRange and Sample stuff
            temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
            // The limits and both temperature range scalar ids are assigned before the child's
            // InitializeForm call below.
            temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
            temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;

            // The child binds to the same scalar object, so both parts edit one scalar pool.
            string errorMessageSample = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

            // one or both of them might be null.
            return AsphaltUtilities.CombineErrorMessages(errorMessage, errorMessageSample);
        }
        // -----------------------------------------------------------------------
        /// <summary>
        /// Give each control the opportunity to indicate its error.
        /// </summary>
        public bool ValidateForm()
        {
            // Before InitializeForm, nothing is validated and the form counts as error-free.
            if (_helper != null)
            {
                // Both parts are validated before either flag is read. This lets each control show
                // its own error even when the helper has already found one.
                _helper.ValidateForm(mainPanel);

                temperatureRangeAndSampleConfigure.ValidateForm();

                return (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError);
            }

            return false;
        }
        // -----------------------------------------------------------------------

        public void SetGroupBoxForeColor(Color newColor)
        {
            // Recolours this control's group boxes first, then passes the colour on, because the
            // child has its own group boxes.
            AsphaltUtilities.SetGroupBoxForeColor(this , newColor);

            temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
        }

        #endregion

        #region Form event handlers

        /// <summary>
        /// Brings the enabled states in line with the current scalar values when the control first
        /// loads. If InitializeForm has not run yet, this does nothing.
        /// </summary>
        private void OriginalBinderConfigure_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }

        private void UpdateControls()
        {
            if (_helper != null)
            {
                // For example, if the NumberOfTestsType scalar is true, both the number-of-tests
                // box and its prompt check box are disabled. If it is false, both are enabled.
                bool useNumberOfTestsType = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltNumberOfTestsType].GetBool();
                Link_AsphaltNumberOfTests_E.Enabled = !useNumberOfTestsType;
                Link_AsphaltPromptNumberOfTests_E.Enabled = !useNumberOfTestsType;

                // When the common equilibration time is in use, the control's own equilibration
                // time box is greyed out. The trim gap offset below follows the same rule.
                bool useCommonEquilibrationTime = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon].GetBool();
                Link_AsphaltEquilibrationTime_E.Enabled = !useCommonEquilibrationTime;

                bool useCommonTrimGapOffset = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon].GetBool();
                Link_AsphaltTrimGapOffset_E.Enabled = !useCommonTrimGapOffset;
            }
        }

        #endregion

        // -----------------------------------------------------------------------
        /// <summary>
        /// This would normally be in the Dispose() method, but we want to custom manage our rendering when 'disposing' is true.
        /// </summary>
        private void DisposeMain(bool disposing)
        {
            // Managed objects are only touched on an explicit Dispose, not on the finalizer path.
            if (disposing)
            {
                if (_helper != null)
                {
                    if (_helper.Scalars != null)
                    {
                        // Removing a newly created delegate still detaches the handler, because
                        // delegates compare equal when their target and method match.
                        _helper.Scalars.Events.OnChanged -= new EventHandler<MultipleEventArgs>(ScalarsChanged);
                    }
                    _helper.Dispose();
                    // Nulling the field makes later error checks, validation and UpdateControls do
                    // nothing.
                    _helper = null;
                }
            }
        }
        // -----------------------------------------------------------------------
        #region Event handlers

        /// <summary>
        /// Handle any scalar changed during a buildup session.
        /// </summary>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Change events may arrive on a worker thread. Enabled must be set on the UI thread,
            // so UpdateControls is queued there without waiting for it to finish.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[] { });
            }
            else
            {
                UpdateControls();
            }
        }
        #endregion


        #region Overrides

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Runs the designer components' cleanup, then this control's own cleanup, then the
            // base class cleanup.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);

            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OriginalBinderConfigure));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.Link_AsphaltTrimGapOffsetUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTrimGapOffset_U = new System.Windows.Forms.Label();
            this.Link_AsphaltTrimGapOffset_E = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTimeUseCommon_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltEquilibrationTime_U = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTime_E = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltTemperatureStep_U = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltResetTemperature_E = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Link_AsphaltPromptForLinearityCheck_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltPromptForAdditionalTemperatures_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTemperatureStep_E = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperatureShow_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_AsphaltPromptNumberOfTests_E = new System.Windows.Forms.CheckBox();
            this.Link_AsphaltNumberOfTests_E = new System.Windows.Forms.TextBox();
            this.numberOfTestsTypePanel = new System.Windows.Forms.Panel();
            this.Link_AsphaltNumberOfTestsType_1 = new System.Windows.Forms.RadioButton();
            this.Link_AsphaltNumberOfTestsType_0 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.temperatureRangeAndSampleConfigure = new AsphaltAdd.TemperatureRangeAndSampleConfigure();
            this.mainPanel.SuspendLayout();
            this.numberOfTestsTypePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.temperatureRangeAndSampleConfigure);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffsetUseCommon_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_E);
            this.mainPanel.Controls.Add(this.label10);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTimeUseCommon_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_E);
            this.mainPanel.Controls.Add(this.label8);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_E);
            this.mainPanel.Controls.Add(this.label4);
            this.mainPanel.Controls.Add(this.Link_AsphaltPromptForLinearityCheck_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltPromptForAdditionalTemperatures_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_E);
            this.mainPanel.Controls.Add(this.label3);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperatureShow_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_E);
            this.mainPanel.Controls.Add(this.label2);
            this.mainPanel.Controls.Add(this.Link_AsphaltPromptNumberOfTests_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltNumberOfTests_E);
            this.mainPanel.Controls.Add(this.numberOfTestsTypePanel);
            this.mainPanel.Controls.Add(this.label1);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // Link_AsphaltTrimGapOffsetUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffsetUseCommon_E, "Link_AsphaltTrimGapOffsetUseCommon_E");
            this.Link_AsphaltTrimGapOffsetUseCommon_E.Name = "Link_AsphaltTrimGapOffsetUseCommon_E";
            this.Link_AsphaltTrimGapOffsetUseCommon_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltTrimGapOffset_U
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_U, "Link_AsphaltTrimGapOffset_U");
            this.Link_AsphaltTrimGapOffset_U.Name = "Link_AsphaltTrimGapOffset_U";
            // 
            // Link_AsphaltTrimGapOffset_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_E, "Link_AsphaltTrimGapOffset_E");
            this.Link_AsphaltTrimGapOffset_E.Name = "Link_AsphaltTrimGapOffset_E";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Link_AsphaltEquilibrationTimeUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTimeUseCommon_E, "Link_AsphaltEquilibrationTimeUseCommon_E");
            this.Link_AsphaltEquilibrationTimeUseCommon_E.Name = "Link_AsphaltEquilibrationTimeUseCommon_E";
            this.Link_AsphaltEquilibrationTimeUseCommon_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltEquilibrationTime_U
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_U, "Link_AsphaltEquilibrationTime_U");
            this.Link_AsphaltEquilibrationTime_U.Name = "Link_AsphaltEquilibrationTime_U";
            // 
            // Link_AsphaltEquilibrationTime_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_E, "Link_AsphaltEquilibrationTime_E");
            this.Link_AsphaltEquilibrationTime_E.Name = "Link_AsphaltEquilibrationTime_E";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Link_AsphaltResetTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_U, "Link_AsphaltResetTemperature_U");
            this.Link_AsphaltResetTemperature_U.Name = "Link_AsphaltResetTemperature_U";
            // 
            // Link_AsphaltTemperatureStep_U
            // 
            resources.ApplyResources(this.Link_AsphaltTemperatureStep_U, "Link_AsphaltTemperatureStep_U");
            this.Link_AsphaltTemperatureStep_U.Name = "Link_AsphaltTemperatureStep_U";
            // 
            // Link_AsphaltInitialTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_U, "Link_AsphaltInitialTemperature_U");
            this.Link_AsphaltInitialTemperature_U.Name = "Link_AsphaltInitialTemperature_U";
            // 
            // Link_AsphaltResetTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperatureShow_E, "Link_AsphaltResetTemperatureShow_E");
            this.Link_AsphaltResetTemperatureShow_E.Name = "Link_AsphaltResetTemperatureShow_E";
            this.Link_AsphaltResetTemperatureShow_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltResetTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_E, "Link_AsphaltResetTemperature_E");
            this.Link_AsphaltResetTemperature_E.Name = "Link_AsphaltResetTemperature_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // Link_AsphaltPromptForLinearityCheck_E
            // 
            resources.ApplyResources(this.Link_AsphaltPromptForLinearityCheck_E, "Link_AsphaltPromptForLinearityCheck_E");
            this.Link_AsphaltPromptForLinearityCheck_E.Name = "Link_AsphaltPromptForLinearityCheck_E";
            this.Link_AsphaltPromptForLinearityCheck_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltPromptForAdditionalTemperatures_E
            // 
            resources.ApplyResources(this.Link_AsphaltPromptForAdditionalTemperatures_E, "Link_AsphaltPromptForAdditionalTemperatures_E");
            this.Link_AsphaltPromptForAdditionalTemperatures_E.Name = "Link_AsphaltPromptForAdditionalTemperatures_E";
            this.Link_AsphaltPromptForAdditionalTemperatures_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltTemperatureStep_E
            // 
            resources.ApplyResources(this.Link_AsphaltTemperatureStep_E, "Link_AsphaltTemperatureStep_E");
            this.Link_AsphaltTemperatureStep_E.Name = "Link_AsphaltTemperatureStep_E";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_AsphaltInitialTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperatureShow_E, "Link_AsphaltInitialTemperatureShow_E");
            this.Link_AsphaltInitialTemperatureShow_E.Name = "Link_AsphaltInitialTemperatureShow_E";
            this.Link_AsphaltInitialTemperatureShow_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltInitialTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_E, "Link_AsphaltInitialTemperature_E");
            this.Link_AsphaltInitialTemperature_E.Name = "Link_AsphaltInitialTemperature_E";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_AsphaltPromptNumberOfTests_E
            // 
            resources.ApplyResources(this.Link_AsphaltPromptNumberOfTests_E, "Link_AsphaltPromptNumberOfTests_E");
            this.Link_AsphaltPromptNumberOfTests_E.Name = "Link_AsphaltPromptNumberOfTests_E";
            this.Link_AsphaltPromptNumberOfTests_E.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltNumberOfTests_E
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTests_E, "Link_AsphaltNumberOfTests_E");
            this.Link_AsphaltNumberOfTests_E.Name = "Link_AsphaltNumberOfTests_E";
            // 
            // numberOfTestsTypePanel
            // 
            this.numberOfTestsTypePanel.Controls.Add(this.Link_AsphaltNumberOfTestsType_1);
            this.numberOfTestsTypePanel.Controls.Add(this.Link_AsphaltNumberOfTestsType_0);
            resources.ApplyResources(this.numberOfTestsTypePanel, "numberOfTestsTypePanel");
            this.numberOfTestsTypePanel.Name = "numberOfTestsTypePanel";
            // 
            // Link_AsphaltNumberOfTestsType_1
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTestsType_1, "Link_AsphaltNumberOfTestsType_1");
            this.Link_AsphaltNumberOfTestsType_1.Name = "Link_AsphaltNumberOfTestsType_1";
            this.Link_AsphaltNumberOfTestsType_1.TabStop = true;
            this.Link_AsphaltNumberOfTestsType_1.UseVisualStyleBackColor = true;
            // 
            // Link_AsphaltNumberOfTestsType_0
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTestsType_0, "Link_AsphaltNumberOfTestsType_0");
            this.Link_AsphaltNumberOfTestsType_0.Name = "Link_AsphaltNumberOfTestsType_0";
            this.Link_AsphaltNumberOfTestsType_0.TabStop = true;
            this.Link_AsphaltNumberOfTestsType_0.UseVisualStyleBackColor = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // temperatureRangeAndSampleConfigure
            // 
            resources.ApplyResources(this.temperatureRangeAndSampleConfigure, "temperatureRangeAndSampleConfigure");
            this.temperatureRangeAndSampleConfigure.Name = "temperatureRangeAndSampleConfigure";
            // 
            // OriginalBinderConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "OriginalBinderConfigure";
            this.Load += new System.EventHandler(this.OriginalBinderConfigure_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.numberOfTestsTypePanel.ResumeLayout(false);
            this.numberOfTestsTypePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Holds errorProvider1, which is created with this container, so disposing the container
        /// disposes the error provider as well.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private Panel mainPanel;
        private CheckBox Link_AsphaltTrimGapOffsetUseCommon_E;
        private Label Link_AsphaltTrimGapOffset_U;
        private TextBox Link_AsphaltTrimGapOffset_E;
        private Label label10;
        private CheckBox Link_AsphaltEquilibrationTimeUseCommon_E;
        private Label Link_AsphaltEquilibrationTime_U;
        private TextBox Link_AsphaltEquilibrationTime_E;
        private Label label8;
        private Label Link_AsphaltResetTemperature_U;
        private Label Link_AsphaltTemperatureStep_U;
        private Label Link_AsphaltInitialTemperature_U;
        private CheckBox Link_AsphaltResetTemperatureShow_E;
        private TextBox Link_AsphaltResetTemperature_E;
        private Label label4;
        private CheckBox Link_AsphaltPromptForLinearityCheck_E;
        private CheckBox Link_AsphaltPromptForAdditionalTemperatures_E;
        private TextBox Link_AsphaltTemperatureStep_E;
        private Label label3;
        private CheckBox Link_AsphaltInitialTemperatureShow_E;
        private TextBox Link_AsphaltInitialTemperature_E;
        private Label label2;
        private CheckBox Link_AsphaltPromptNumberOfTests_E;
        private TextBox Link_AsphaltNumberOfTests_E;
        /// <summary>
        /// Putting the two radio buttons in their own panel makes them one exclusive choice,
        /// separate from any other radio buttons on mainPanel.
        /// </summary>
        private System.Windows.Forms.Panel numberOfTestsTypePanel;
        private RadioButton Link_AsphaltNumberOfTestsType_1;
        private RadioButton Link_AsphaltNumberOfTestsType_0;
        private Label label1;

        private ErrorProvider errorProvider1;

        /// <summary>
        /// Edits the two temperature range scalars and the sample settings. Its errors are merged
        /// into this control's results.
        /// </summary>
        private TemperatureRangeAndSampleConfigure temperatureRangeAndSampleConfigure;

        /// <summary>
        /// Lets UpdateControls, which takes no parameters, be marshalled to the UI thread.
        /// </summary>
        private delegate void NoParametersDelegate();
    }
    #endregion
}
