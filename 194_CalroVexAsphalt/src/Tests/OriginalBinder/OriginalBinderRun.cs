/*
 * A WinForms user control for editing the scalars of a run: number of tests, initial and reset
 * temperature, sample name, operator, project and notes. InitializeForm builds a
 * WinFormScalarFormControlHelper over the scalar pool, with mainPanel as its root. The helper is
 * kept in _helper. The Load handler then hides or shows each temperature/test row from a flag
 * scalar. ValidateForm and HasControlsInError report the helper's error state. InitializeForm must
 * run before Load and validation; until then, and after Dispose, every member quietly does nothing
 * or reports no errors.
 */
using AsphaltAdd;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt.Tests.OriginalBinder
{
    public class OriginalBinderRun : UserControl, IAsphaltForm
    {
        /// <summary>
        /// Null until InitializeForm runs and again after disposal; every member checks it before
        /// use.
        /// </summary>
        private WinFormScalarFormControlHelper _helper;

        public OriginalBinderRun()
        {
            InitializeComponent();
        }

        public bool HasControlsInError =>  _helper != null && _helper.HasControlsInError;

        public string InitializeForm(IHasScalars scalarObject)
        {
            var variablesHandler = ApplicationHelper.VariablesHandler;
            // The limits list holds only the application's shared limits pool. If the scalar
            // object is not IScalarsEditable, the as-cast passes null.
            _helper = new WinFormScalarFormControlHelper(scalarObject.ScalarPool,
                variablesHandler,
                variablesHandler.VariablePreferences,
                new List<ILimitsPool> { AsphaltApp.Instance.Limits },
                scalarObject as IScalarsEditable,
                1,
                this)
            {
                IsEnabled = true, Form = mainPanel, ErrorProvider = errorProvider1
            };
            // Returns whatever string the helper produces while binding the controls under
            // mainPanel.
            return _helper.InitializeForm(mainPanel);
        }

        /// <summary>
        /// Returns true when controls are in error, not when the form is valid. It returns false
        /// before InitializeForm or after disposal.
        /// </summary>
        public bool ValidateForm()
        {
            if (_helper == null)
                return false;
            _helper.ValidateForm(mainPanel);
            return _helper.HasControlsInError;
        }

        public void SetGroupBoxForeColor(Color newColor)
        {
            AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
        }

        private void OriginalBinderRun_Load(object sender, EventArgs e)
        {
            // Without a helper there are no scalars to read, so the designer's visibility stays as
            // it is.
            if (_helper == null) 
                return;

            bool visible;

            // Each show flag is cast to SuperValue and read as a bool. That bool sets all three
            // controls of one tableLayoutPanel1 row. For example, a false
            // AsphaltInitialTemperatureShow hides the whole second row.
            visible = ((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltNumberOfTestsShow]).GetBool();
            Link_AsphaltNumberOfTests_D.Visible = visible;
            Link_AsphaltNumberOfTests_E.Visible = visible;
            Link_AsphaltNumberOfTests_U.Visible = visible;

            visible = ((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltInitialTemperatureShow]).GetBool();
            Link_AsphaltInitialTemperature_D.Visible = visible;
            Link_AsphaltInitialTemperature_E.Visible = visible;
            Link_AsphaltInitialTemperature_U.Visible = visible;

            visible = ((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltResetTemperatureShow]).GetBool();
            Link_AsphaltResetTemperature_D.Visible = visible;
            Link_AsphaltResetTemperature_E.Visible = visible;
            Link_AsphaltResetTemperature_U.Visible = visible;
        }

        private void DisposeMain(bool disposing)
        {
            if (disposing && _helper != null)
            {
                _helper.Dispose();
                // Clearing the field makes later calls to HasControlsInError, ValidateForm and
                // Load take their null branches.
                _helper = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The designer container is disposed first, then the helper, then the base control.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is Auto-generated by designer")]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OriginalBinderRun));
            this.mainPanel = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.Link_AsphaltNumberOfTests_D = new System.Windows.Forms.Label();
            this.Link_AsphaltNumberOfTests_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltNumberOfTests_U = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_D = new System.Windows.Forms.Label();
            this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperature_D = new System.Windows.Forms.Label();
            this.Link_AsphaltResetTemperature_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltResetTemperature_U = new System.Windows.Forms.Label();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanel2 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.Link_AsphaltOperator_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltSampleName_E = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_AsphaltProject_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltNotes_E = new System.Windows.Forms.TextBox();
            this.Link_AsphaltFileName_E = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.mainPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.tableLayoutPanel2);
            this.mainPanel.Controls.Add(this.Link_AsphaltFileName_E);
            this.mainPanel.Controls.Add(this.label5);
            this.mainPanel.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Name = "mainPanel";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltNumberOfTests_D, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltNumberOfTests_E, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltNumberOfTests_U, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltInitialTemperature_D, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltInitialTemperature_E, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltInitialTemperature_U, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltResetTemperature_D, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltResetTemperature_E, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.Link_AsphaltResetTemperature_U, 2, 2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // Link_AsphaltNumberOfTests_D
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTests_D, "Link_AsphaltNumberOfTests_D");
            this.Link_AsphaltNumberOfTests_D.Name = "Link_AsphaltNumberOfTests_D";
            // 
            // Link_AsphaltNumberOfTests_E
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTests_E, "Link_AsphaltNumberOfTests_E");
            this.Link_AsphaltNumberOfTests_E.Name = "Link_AsphaltNumberOfTests_E";
            // 
            // Link_AsphaltNumberOfTests_U
            // 
            resources.ApplyResources(this.Link_AsphaltNumberOfTests_U, "Link_AsphaltNumberOfTests_U");
            this.Link_AsphaltNumberOfTests_U.Name = "Link_AsphaltNumberOfTests_U";
            // 
            // Link_AsphaltInitialTemperature_D
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_D, "Link_AsphaltInitialTemperature_D");
            this.Link_AsphaltInitialTemperature_D.Name = "Link_AsphaltInitialTemperature_D";
            // 
            // Link_AsphaltInitialTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_E, "Link_AsphaltInitialTemperature_E");
            this.Link_AsphaltInitialTemperature_E.Name = "Link_AsphaltInitialTemperature_E";
            // 
            // Link_AsphaltInitialTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltInitialTemperature_U, "Link_AsphaltInitialTemperature_U");
            this.Link_AsphaltInitialTemperature_U.Name = "Link_AsphaltInitialTemperature_U";
            // 
            // Link_AsphaltResetTemperature_D
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_D, "Link_AsphaltResetTemperature_D");
            this.Link_AsphaltResetTemperature_D.Name = "Link_AsphaltResetTemperature_D";
            // 
            // Link_AsphaltResetTemperature_E
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_E, "Link_AsphaltResetTemperature_E");
            this.Link_AsphaltResetTemperature_E.Name = "Link_AsphaltResetTemperature_E";
            // 
            // Link_AsphaltResetTemperature_U
            // 
            resources.ApplyResources(this.Link_AsphaltResetTemperature_U, "Link_AsphaltResetTemperature_U");
            this.Link_AsphaltResetTemperature_U.Name = "Link_AsphaltResetTemperature_U";
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltOperator_E, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltSampleName_E, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label4, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.label3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltProject_E, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.Link_AsphaltNotes_E, 1, 3);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // Link_AsphaltOperator_E
            // 
            resources.ApplyResources(this.Link_AsphaltOperator_E, "Link_AsphaltOperator_E");
            this.Link_AsphaltOperator_E.Name = "Link_AsphaltOperator_E";
            // 
            // Link_AsphaltSampleName_E
            // 
            resources.ApplyResources(this.Link_AsphaltSampleName_E, "Link_AsphaltSampleName_E");
            this.Link_AsphaltSampleName_E.Name = "Link_AsphaltSampleName_E";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_AsphaltProject_E
            // 
            resources.ApplyResources(this.Link_AsphaltProject_E, "Link_AsphaltProject_E");
            this.Link_AsphaltProject_E.Name = "Link_AsphaltProject_E";
            // 
            // Link_AsphaltNotes_E
            // 
            resources.ApplyResources(this.Link_AsphaltNotes_E, "Link_AsphaltNotes_E");
            this.Link_AsphaltNotes_E.Name = "Link_AsphaltNotes_E";
            // 
            // Link_AsphaltFileName_E
            // 
            resources.ApplyResources(this.Link_AsphaltFileName_E, "Link_AsphaltFileName_E");
            this.Link_AsphaltFileName_E.Name = "Link_AsphaltFileName_E";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // OriginalBinderRun
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "OriginalBinderRun";
            this.Load += new System.EventHandler(this.OriginalBinderRun_Load);
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Handed to the helper both as its Form and as the root for InitializeForm and
        /// ValidateForm.
        /// </summary>
        private System.Windows.Forms.Panel mainPanel;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
        private System.Windows.Forms.Label Link_AsphaltNumberOfTests_D;
        private System.Windows.Forms.TextBox Link_AsphaltNumberOfTests_E;
        private System.Windows.Forms.Label Link_AsphaltNumberOfTests_U;
        private System.Windows.Forms.Label Link_AsphaltInitialTemperature_D;
        private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
        private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
        private System.Windows.Forms.Label Link_AsphaltResetTemperature_D;
        private System.Windows.Forms.TextBox Link_AsphaltResetTemperature_E;
        private System.Windows.Forms.Label Link_AsphaltResetTemperature_U;
        /// <summary>
        /// Given to the helper in InitializeForm so it can flag invalid fields.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox Link_AsphaltOperator_E;
        private System.Windows.Forms.TextBox Link_AsphaltSampleName_E;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox Link_AsphaltProject_E;
        private System.Windows.Forms.TextBox Link_AsphaltNotes_E;
        private System.Windows.Forms.Label Link_AsphaltFileName_E;
        private System.Windows.Forms.Label label5;
    }
}
