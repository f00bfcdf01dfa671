using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt.Tests.LAS
{
    public class LasTestConfigure : UserControl, AsphaltAdd.IAsphaltForm
    {
        #region Constructor
        public LasTestConfigure()
        {
            InitializeComponent();
        }
        #endregion



        #region Public Methods
        public bool HasControlsInError
        {
            get
            {
                return (_helper != null) ? (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError) : false;
            }
        }

        public string InitializeForm(IHasScalars scalarObject)
        {
            IVariablesHandler variablesHandler = CalroVex.CommonComponents.ApplicationSupport.ApplicationHelper.VariablesHandler;
            List<ILimitsPool> poolsList = new List<ILimitsPool>
            {
                AsphaltApp.Instance.Limits
            };

            _helper = new WinFormScalarFormControlHelper(scalarObject.ScalarPool, variablesHandler, variablesHandler.VariablePreferences, poolsList, scalarObject as IScalarsEditable, 1, this);
            _helper.IsEnabled = true;
            _helper.Form = mainPanel;
            _helper.ErrorProvider = errorProvider1;

            // Register for Changed events so that we can refresh the text boxes
            scalarObject.ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(ScalarsChanged);
            string message = _helper.InitializeForm(mainPanel);

            temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
            temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
            temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;
            string message2 = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

            return AsphaltUtilities.CombineErrorMessages(message, message2);
        }

        public bool ValidateForm()
        {
            bool inError = false;

            if (_helper != null)
            {
                _helper.ValidateForm(mainPanel);
                temperatureRangeAndSampleConfigure.ValidateForm();

                inError = _helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError;
            }

            return inError;
        }

        public void SetGroupBoxForeColor(Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
            temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
        }
        #endregion

        #region Event handlers

        private void TP101_14Configure_Load(object sender, EventArgs e)
        {
            UpdateControls();
        }
        #endregion

        private void UpdateControls()
        {
            if (_helper != null)
            {
                Link_AsphaltEquilibrationTime_E.Enabled = (!_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon].GetBool());
                Link_AsphaltTrimGapOffset_E.Enabled = (!_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon].GetBool());                
            }
        }
        private void DisposeMain(bool disposing)
        {
            if (disposing && this._helper != null)
            {
                if (this._helper.Scalars != null)
                {
                    this._helper.Scalars.Events.OnChanged -= ScalarsChanged;
                }
                this._helper.Dispose();
                this._helper = null;
            }
        }
        private void ScalarsChanged(object sender, MultipleEventArgs e)
        {
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[] { });
            }
            else
            {
                UpdateControls();
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        private delegate void NoParametersDelegate();


        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components =
                new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(LasTestConfigure));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.temperatureRangeAndSampleConfigure =
                new AsphaltAdd.TemperatureRangeAndSampleConfigure();
            this.Link_AsphaltLoadingTemperature_U =
                new System.Windows.Forms.Label();
            this.Link_AsphaltLoadingTemperature_E =
                new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Link_AsphaltTrimGapOffsetUseCommon_E =
                new System.Windows.Forms.CheckBox();
            this.Link_AsphaltTrimGapOffset_U =
                new System.Windows.Forms.Label();
            this.Link_AsphaltTrimGapOffset_E =
                new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTimeUseCommon_E =
                new System.Windows.Forms.CheckBox();
            this.Link_AsphaltEquilibrationTime_U =
                new System.Windows.Forms.Label();
            this.Link_AsphaltEquilibrationTime_E =
                new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_U =
                new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperatureShow_E =
                new System.Windows.Forms.CheckBox();
            this.Link_AsphaltInitialTemperature_E =
                new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.errorProvider1 =
                new System.Windows.Forms.ErrorProvider(this.components);
            this.Link_AsphaltResetTemperature_U =
                new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperatureShow_E =
                new System.Windows.Forms.CheckBox();
            this.Link_AsphaltResetTemperature_E =
                new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_U);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltResetTemperatureShow_E);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltResetTemperature_E);
            this.mainPanel.Controls.Add(this.label4);
            this.mainPanel.Controls.Add(
                this.temperatureRangeAndSampleConfigure);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltLoadingTemperature_U);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltLoadingTemperature_E);
            this.mainPanel.Controls.Add(this.label6);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltTrimGapOffsetUseCommon_E);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_U);
            this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_E);
            this.mainPanel.Controls.Add(this.label10);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltEquilibrationTimeUseCommon_E);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltEquilibrationTime_U);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltEquilibrationTime_E);
            this.mainPanel.Controls.Add(this.label8);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltInitialTemperature_U);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltInitialTemperatureShow_E);
            this.mainPanel.Controls.Add(
                this.Link_AsphaltInitialTemperature_E);
            this.mainPanel.Controls.Add(this.label2);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // temperatureRangeAndSampleConfigure
            // 
            resources.ApplyResources(this.temperatureRangeAndSampleConfigure,
                                     "temperatureRangeAndSampleConfigure");
            this.temperatureRangeAndSampleConfigure.Limits = null;
            this.temperatureRangeAndSampleConfigure.Name =
                "temperatureRangeAndSampleConfigure";
            this.temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId =
                new System.Guid("00000000-0000-0000-0000-000000000000");
            this.temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId =
                new System.Guid("00000000-0000-0000-0000-000000000000");
            // 
            // Link_AsphaltLoadingTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltLoadingTemperature_U,
                                     "Link_AsphaltLoadingTemperature_U");
            this.Link_AsphaltLoadingTemperature_U.Name =
                "Link_AsphaltLoadingTemperature_U";
            // 
            // Link_AsphaltLoadingTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltLoadingTemperature_E,
                                     "Link_AsphaltLoadingTemperature_E");
            this.Link_AsphaltLoadingTemperature_E.Name =
                "Link_AsphaltLoadingTemperature_E";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // Link_AsphaltTrimGapOffsetUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffsetUseCommon_E,
                                     "Link_AsphaltTrimGapOffsetUseCommon_E");
            this.Link_AsphaltTrimGapOffsetUseCommon_E.Name =
                "Link_AsphaltTrimGapOffsetUseCommon_E";
            this.Link_AsphaltTrimGapOffsetUseCommon_E.UseVisualStyleBackColor =
                true;
            // 
            // Link_AsphaltTrimGapOffset_U
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_U,
                                     "Link_AsphaltTrimGapOffset_U");
            this.Link_AsphaltTrimGapOffset_U.Name =
                "Link_AsphaltTrimGapOffset_U";
            // 
            // Link_AsphaltTrimGapOffset_E
            // 
            resources.ApplyResources(this.Link_AsphaltTrimGapOffset_E,
                                     "Link_AsphaltTrimGapOffset_E");
            this.Link_AsphaltTrimGapOffset_E.Name =
                "Link_AsphaltTrimGapOffset_E";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // Link_AsphaltEquilibrationTimeUseCommon_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTimeUseCommon_E,
                                     "Link_AsphaltEquilibrationTimeUseCommon_E");
            this.Link_AsphaltEquilibrationTimeUseCommon_E.Name =
                "Link_AsphaltEquilibrationTimeUseCommon_E";
            this.Link_AsphaltEquilibrationTimeUseCommon_E.UseVisualStyleBackColor
                = true;
            // 
            // Link_AsphaltEquilibrationTime_U
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_U,
                                     "Link_AsphaltEquilibrationTime_U");
            this.Link_AsphaltEquilibrationTime_U.Name =
                "Link_AsphaltEquilibrationTime_U";
            // 
            // Link_AsphaltEquilibrationTime_E
            // 
            resources.ApplyResources(this.Link_AsphaltEquilibrationTime_E,
                                     "Link_AsphaltEquilibrationTime_E");
            this.Link_AsphaltEquilibrationTime_E.Name =
                "Link_AsphaltEquilibrationTime_E";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // Link_AsphaltInitialTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_U,
                                     "Link_AsphaltInitialTemperature_U");
            this.Link_AsphaltInitialTemperature_U.Name =
                "Link_AsphaltInitialTemperature_U";
            // 
            // Link_AsphaltInitialTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperatureShow_E,
                                     "Link_AsphaltInitialTemperatureShow_E");
            this.Link_AsphaltInitialTemperatureShow_E.Name =
                "Link_AsphaltInitialTemperatureShow_E";
            this.Link_AsphaltInitialTemperatureShow_E.UseVisualStyleBackColor =
                true;
            // 
            // Link_AsphaltInitialTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_E,
                                     "Link_AsphaltInitialTemperature_E");
            this.Link_AsphaltInitialTemperature_E.Name =
                "Link_AsphaltInitialTemperature_E";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // Link_AsphaltResetTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_U,
                                     "Link_AsphaltResetTemperature_U");
            this.Link_AsphaltResetTemperature_U.Name =
                "Link_AsphaltResetTemperature_U";
            // 
            // Link_AsphaltResetTemperatureShow_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperatureShow_E,
                                     "Link_AsphaltResetTemperatureShow_E");
            this.Link_AsphaltResetTemperatureShow_E.Name =
                "Link_AsphaltResetTemperatureShow_E";
            this.Link_AsphaltResetTemperatureShow_E.UseVisualStyleBackColor =
                true;
            // 
            // Link_AsphaltResetTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_E,
                                     "Link_AsphaltResetTemperature_E");
            this.Link_AsphaltResetTemperature_E.Name =
                "Link_AsphaltResetTemperature_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "LasTestConfigure";
            this.Load += new System.EventHandler(this.TP101_14Configure_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private CalroVex.CommonComponents.FormHelper.WinFormScalarFormControlHelper _helper;

        #region Windows Forms generated fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel mainPanel;
        private CheckBox Link_AsphaltTrimGapOffsetUseCommon_E;
        private Label Link_AsphaltTrimGapOffset_U;
        private TextBox Link_AsphaltTrimGapOffset_E;
        private Label label10;
        private CheckBox Link_AsphaltEquilibrationTimeUseCommon_E;
        private Label Link_AsphaltEquilibrationTime_U;
        private TextBox Link_AsphaltEquilibrationTime_E;
        private Label label8;
        private Label Link_AsphaltInitialTemperature_U;
        private CheckBox Link_AsphaltInitialTemperatureShow_E;
        private TextBox Link_AsphaltInitialTemperature_E;
        private Label label2;
        private ErrorProvider errorProvider1;
        private Label Link_AsphaltLoadingTemperature_U;
        private TextBox Link_AsphaltLoadingTemperature_E;
        private Label label6;
        private AsphaltAdd.TemperatureRangeAndSampleConfigure
            temperatureRangeAndSampleConfigure;
        private Label Link_AsphaltResetTemperature_U;
        private CheckBox Link_AsphaltResetTemperatureShow_E;
        private TextBox Link_AsphaltResetTemperature_E;
        private Label label4;
        #endregion
    }
}
