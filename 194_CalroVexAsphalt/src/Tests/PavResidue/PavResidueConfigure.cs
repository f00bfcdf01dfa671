/*
 * Binds the designer-built edit controls in mainPanel to a scalar pool through a
 * WinFormScalarFormControlHelper, and hands the temperature range fields to a nested
 * TemperatureRangeAndSampleConfigure control. InitializeForm must run first; until then _helper is
 * null, so HasControlsInError reports false and ValidateForm returns false without checking
 * anything. InitializeForm subscribes to the pool's OnChanged event, and each change re-runs
 * UpdateControls, which enables or disables dependent inputs from boolean scalars. Dispose removes
 * that subscription and disposes the helper.
 */
namespace CalroVex.Asphalt.Tests.PavResidue
{
    using CommonComponents.ApplicationSupport;
    using CommonComponents.FormHelper;
    using CommonComponents.General;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Utils;

    /// <summary>
    /// Meets the IAsphaltForm contract: callers initialize it with a scalar object, validate it,
    /// query errors and recolor its group boxes, and each call is passed on to the nested
    /// temperature control as well.
    /// </summary>
    public class PavResidueConfigure : UserControl, AsphaltAdd.IAsphaltForm
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PavResidueConfigure"/> class.
        /// </summary>
        public PavResidueConfigure()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Null until InitializeForm and null again after DisposeMain; every member checks it
        /// before use.
        /// </summary>
        private WinFormScalarFormControlHelper _helper;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether this instance has controls in error.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has controls in error; otherwise, <c>false</c>.
        /// </value>
        public bool HasControlsInError => _helper != null && (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError);

        #endregion

        #region Initialization

        /// <summary>
        /// Initializes the form.
        /// </summary>
        /// <returns>Error message.</returns>
        public string InitializeForm(IHasScalars scalarObject)
        {
            //Created the Scalar Helper for this Winform control.
            var variableHandler = ApplicationHelper.VariablesHandler;
            // The scalarObject as IScalarsEditable cast yields null when the object does not
            // implement that interface, and the helper then receives null. Limits come from a
            // single pool, the application-wide AsphaltApp limits.
            _helper = new WinFormScalarFormControlHelper(
                scalarObject.ScalarPool,
                variableHandler,
                variableHandler.VariablePreferences,
                new List<ILimitsPool> { AsphaltApp.Instance.Limits },
                scalarObject as IScalarsEditable,
                1,
                this)
            {
                // Form and ErrorProvider tie the helper to mainPanel's controls and to
                // errorProvider1, which marks fields that are in error.
                IsEnabled = true,
                Form = this.mainPanel,
                ErrorProvider = this.errorProvider1
            };

            //Hook up a DataChanged event handler.  This is used to decide whether certain controls are
            //enabled or not.

            scalarObject.ScalarPool.Events.OnChanged += this.ScalarsChanged;

            // Initialize Scalar Helper data.
            string errorMessage1 = _helper.InitializeForm(this.mainPanel);

            // Limits and both scalar ids are assigned before the nested InitializeForm call, so
            // they are in place when it runs.
            temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
            temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
            temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;
            string errorMessage2 = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

            // The outer helper's message comes first, then the nested control's, joined by the
            // shared utility.
            return AsphaltUtilities.CombineErrorMessages(errorMessage1, errorMessage2);
        }

        /// <summary>
        /// Validates the form.  Moves to near the place in error.
        /// </summary>
        public bool ValidateForm()
        {
            // Without a helper, validation is skipped and the form reports no errors.
            if (_helper == null)
            {
                return false;
            }

            // Do the normal form validation processing.  All this does is make the errors red and
            // move to the first error.  There is no logging or other nice things.
            _helper.ValidateForm(this.mainPanel);

            // The nested control is validated even when the outer panel already has errors, so
            // both parts show their error marks.
            temperatureRangeAndSampleConfigure.ValidateForm();

            // A true result means errors remain, for example when one field is outside its limits
            // in either part.
            return _helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError;
        }

        /// <summary>
        /// Sets the group box fore color.
        /// </summary>
        /// <param name="newColor">The new color.</param>
        public void SetGroupBoxForeColor(Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
            // The nested control recolors its own group boxes, so it is called separately from the
            // utility that walks this control.
            temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
        }

        #endregion

        // *****************************************************************************
        //                           Event Handlers
        // *****************************************************************************

        private void PavResidueConfigure_Load(object sender, EventArgs e)
        {
            // Sets the initial enabled state on Load. If InitializeForm has not run yet,
            // UpdateControls does nothing, and the state is set at the next scalar change instead.
            this.UpdateControls();
        }

        /// <summary>
        /// Updates the controls enabled state.
        /// Reads the settings from the scalars and enables or disables the dependent controls.
        /// </summary>
        private void UpdateControls()
        {
            if (_helper != null)
            {
                // Example: when the NumberOfTestsType scalar reads true, the number-of-tests box
                // and its prompt check box are disabled; when it reads false, both can be edited.
                bool isAuto = _helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltNumberOfTestsType].GetBool();
                Link_AsphaltNumberOfTests_E.Enabled = !isAuto;
                Link_AsphaltPromptNumberOfTests_E.Enabled = !isAuto;

                // A true use-common flag disables the matching per-test edit box; the same rule
                // applies to the trim gap offset below.
                Link_AsphaltEquilibrationTime_E.Enabled =
                    !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon].GetBool();

                Link_AsphaltTrimGapOffset_E.Enabled =
                    !_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon].GetBool();
            }
        }

        /// <summary>
        /// Cleanup any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {
                if (_helper != null)
                {
                    if (_helper.Scalars != null)
                    {
                        // Detaches the handler so the scalar events no longer call UpdateControls
                        // on a disposed control.
                        _helper.Scalars.Events.OnChanged -= this.ScalarsChanged;
                    }
                    // The helper is disposed and cleared, so later calls see null and exit early.
                    _helper.Dispose();
                    _helper = null;
                }
            }
        }

        /// <summary>
        /// Event handler when all scalars have changed.
        /// </summary>
        /// <param name="sender">Object causing the event.</param>
        /// <param name="e">Event information.</param>
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Scalar changes may arrive off the UI thread; BeginInvokeForUI queues UpdateControls
            // on the UI thread without waiting for it.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[0]);
            }
            else
            {
                this.UpdateControls();
            }
        }

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed, otherwise false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed first, then the helper cleanup runs, and the base
            // control is disposed last.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            this.DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PavResidueConfigure));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.temperatureRangeAndSampleConfigure = new AsphaltAdd.TemperatureRangeAndSampleConfigure();
            this.Link_AsphaltLoadingTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltLoadingTemperature_E = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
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
            this.mainPanel.SuspendLayout();
            this.numberOfTestsTypePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.temperatureRangeAndSampleConfigure);
            this.mainPanel.Controls.Add(this.Link_AsphaltLoadingTemperature_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltLoadingTemperature_E);
            this.mainPanel.Controls.Add(this.label6);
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
            // temperatureRangeAndSampleConfigure
            // 
            resources.ApplyResources(this.temperatureRangeAndSampleConfigure, "temperatureRangeAndSampleConfigure");
            this.temperatureRangeAndSampleConfigure.Name = "temperatureRangeAndSampleConfigure";
            // 
            // Link_AsphaltLoadingTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltLoadingTemperature_U, "Link_AsphaltLoadingTemperature_U");
            this.Link_AsphaltLoadingTemperature_U.Name = "Link_AsphaltLoadingTemperature_U";
            // 
            // Link_AsphaltLoadingTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltLoadingTemperature_E, "Link_AsphaltLoadingTemperature_E");
            this.Link_AsphaltLoadingTemperature_E.Name = "Link_AsphaltLoadingTemperature_E";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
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
            // PavResidueConfigure
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "PavResidueConfigure";
            this.Load += new System.EventHandler(this.PavResidueConfigure_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.numberOfTestsTypePanel.ResumeLayout(false);
            this.numberOfTestsTypePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        #region Designer fields

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Container that the helper initializes and validates; the scalar-bound controls sit
        /// inside it.
        /// </summary>
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.CheckBox Link_AsphaltTrimGapOffsetUseCommon_E;
        private System.Windows.Forms.Label Link_AsphaltTrimGapOffset_U;
        private System.Windows.Forms.TextBox Link_AsphaltTrimGapOffset_E;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox Link_AsphaltEquilibrationTimeUseCommon_E;
        private System.Windows.Forms.Label Link_AsphaltEquilibrationTime_U;
        private System.Windows.Forms.TextBox Link_AsphaltEquilibrationTime_E;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label Link_AsphaltResetTemperature_U;
        private System.Windows.Forms.Label Link_AsphaltTemperatureStep_U;
        private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
        private System.Windows.Forms.CheckBox Link_AsphaltResetTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltResetTemperature_E;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox Link_AsphaltPromptForAdditionalTemperatures_E;
        private System.Windows.Forms.TextBox Link_AsphaltTemperatureStep_E;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox Link_AsphaltInitialTemperatureShow_E;
        private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox Link_AsphaltPromptNumberOfTests_E;
        private System.Windows.Forms.TextBox Link_AsphaltNumberOfTests_E;
        /// <summary>
        /// Groups the two number-of-tests type radio buttons, so checking one clears the other.
        /// </summary>
        private System.Windows.Forms.Panel numberOfTestsTypePanel;
        private System.Windows.Forms.RadioButton Link_AsphaltNumberOfTestsType_1;
        private System.Windows.Forms.RadioButton Link_AsphaltNumberOfTestsType_0;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label Link_AsphaltLoadingTemperature_U;
        private System.Windows.Forms.TextBox Link_AsphaltLoadingTemperature_E;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Nested control that handles the temperature range scalars; it is initialized, validated
        /// and recolored alongside this form.
        /// </summary>
        private AsphaltAdd.TemperatureRangeAndSampleConfigure temperatureRangeAndSampleConfigure;

        #endregion

        #region Delegates

        /// <summary>
        /// Lets UpdateControls be passed to BeginInvokeForUI with an empty argument array.
        /// </summary>
        private delegate void NoParametersDelegate();

        #endregion
    }
}
