using System;
using System.Collections.Generic;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;



namespace CalroVex.CommonComponents.TartUI.G3.ControlPanels
    {
    /// <summary>
    /// Tweak panel that writes edited scalars back to the instrument's jam vector and can reset it.
    /// </summary>
    public class TweakTestPanel : ARESControlPanelBase
        {
        #region Private Fields

        private readonly JamScalarListView slv;
        private readonly IMotorControl motorCntrl;
        public const string KeyStr = "TweakTestPanel";

        #endregion Private Fields

        public TweakTestPanel(AresG3Instrument instrument) : base(KeyStr, instrument)
            {
            motorCntrl = instrument.MotorControl;
            InitializeComponent();

            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            controlExpanderModProc.ExpandedState = true;

            InitializePanelHelper(instrument, components);

            // JamScalarListView
            slv = new JamScalarListView(instrument); 
            slv.InitializeControl();

            slv.ColumnWidths = new int[] { 120, 55, 1 };
            slv.StretchLast = true;
            slv.Dock = DockStyle.Fill;
            slv.Enabled = true;
            jamScalars.Controls.Add(slv);
            }

        protected override void UpdateControlsState()
            {
            IJamVector jv = Instrument.JamVector;
            
            // Refreshes the step text and icons only when ToScalars returns true.
            if (jv.ToScalars())
                {
                string summary = "none";
                // Without a running results document the step text stays "none".
                if (((CalroVex.Utils.MainApp.App) as IDocViewApp).RunningDoc is IResultsDoc)
                    {
                    // A negative ProcIndex means the test has not reached its first step.
                    if (jv.ProcIndex < 0)
                        summary = " Initialization";
                    else
                        summary = buildStepString();
                    }
                stepBox.Text = summary;
                slv.SetVis();
                }


            // Apply and reset are only enabled while the jam vector is overridden.
            bool isOverridden = slv.JamVector.State == JamState.Override;


            applyJamBtn.Enabled = isOverridden;
            applyBtn.Enabled = isOverridden;

            resetJamBtn.Enabled = isOverridden;

            Tick();
            }

        #region key functional methods
        //-----------------------------------------------------------------------
        private string buildStepString()
            {
            IJamVector jv = Instrument.JamVector;

            // ProcIndex is zero based; step numbers shown are one based, e.g. index 0 shows "1
            // Test: ...".
            int stepNumber = jv.ProcIndex+1;

            AresTestID atid = jv.TestType;
            string stepName = AresTartTest.GetStepName(atid);
            return String.Format("{0} Test: {1}", stepNumber, stepName);
            }
        #endregion key functional methods


        protected override System.Windows.Forms.Control MasterForm
            {
            get { return mainPanel;  }
            }
       
        /// <summary>
        /// Shared by the panel button and the toolbar apply button.
        /// </summary>
        void ApplyClick(object sender, EventArgs e)
            {
            IJamVector jv = Instrument.JamVector;
            
            // Icons are refreshed only when FromScalars returns true.
            if (jv.FromScalars())
                slv.SetVis();
            }

        /// <summary>
        /// The view updates on later timer ticks, not here.
        /// </summary>
        private void onResetJamVector(object sender, EventArgs e)
            {
            IJamVector jv = Instrument.JamVector;
            jv.Reset();
            }

        #region Designer

        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.Panel mainPanel;
        private CalroVex.Utils.ToolStripNoDrag toolStrip;
        private System.Windows.Forms.ToolStripButton resetJamBtn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton applyBtn;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpanderModProc;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button applyJamBtn;
        private System.Windows.Forms.Panel jamScalars;
        private System.Windows.Forms.TextBox stepBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TweakTestPanel));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.controlExpanderModProc = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panel2 = new System.Windows.Forms.Panel();
            this.jamScalars = new System.Windows.Forms.Panel();
            this.applyJamBtn = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.stepBox = new System.Windows.Forms.TextBox();
            this.toolStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.resetJamBtn = new System.Windows.Forms.ToolStripButton();
            this.applyBtn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            this.toolStripContainer.ContentPanel.Controls.Add(this.mainPanel);
            resources.ApplyResources(this.toolStripContainer.ContentPanel, "toolStripContainer.ContentPanel");
            resources.ApplyResources(this.toolStripContainer, "toolStripContainer");
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.toolStrip);
            // 
            // mainPanel
            // 
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.BackColor = System.Drawing.SystemColors.Window;
            this.mainPanel.Controls.Add(this.flowLayoutPanel1);
            this.mainPanel.Controls.Add(this.controlExpanderModProc);
            this.mainPanel.Controls.Add(this.panel2);
            this.mainPanel.Name = "mainPanel";
            // 
            // controlExpanderModProc
            // 
            resources.ApplyResources(this.controlExpanderModProc, "controlExpanderModProc");
            this.controlExpanderModProc.AttachedPanel = this.panel2;
            this.controlExpanderModProc.BackColor = System.Drawing.Color.Transparent;
            this.controlExpanderModProc.ExclusiveOpen = true;
            this.controlExpanderModProc.ExpandedState = true;
            this.controlExpanderModProc.ForeColor = System.Drawing.Color.FromArgb(21, 66, 139);
            this.controlExpanderModProc.ForwardFocus = false;
            this.controlExpanderModProc.Name = "controlExpanderModProc";
            this.controlExpanderModProc.SimpleExpander = false;
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.jamScalars);
            this.panel2.Controls.Add(this.applyJamBtn);
            this.panel2.Name = "panel2";
            // 
            // jamScalars
            // 
            resources.ApplyResources(this.jamScalars, "jamScalars");
            this.jamScalars.BackColor = System.Drawing.SystemColors.Control;
            this.jamScalars.Name = "jamScalars";
            // 
            // applyJamBtn
            // 
            resources.ApplyResources(this.applyJamBtn, "applyJamBtn");
            this.applyJamBtn.BackColor = System.Drawing.SystemColors.Control;
            this.applyJamBtn.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            this.applyJamBtn.Name = "applyJamBtn";
            this.applyJamBtn.Tag = "";
            this.applyJamBtn.UseVisualStyleBackColor = true;
            this.applyJamBtn.Click += new System.EventHandler(this.ApplyClick);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // stepBox
            // 
            resources.ApplyResources(this.stepBox, "stepBox");
            this.stepBox.Name = "stepBox";
            this.stepBox.ReadOnly = true;
            this.stepBox.TabStop = false;
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetJamBtn,
            this.applyBtn,
            this.toolStripSeparator1});
            this.toolStrip.Name = "toolStrip";
            // 
            // resetJamBtn
            // 
            this.resetJamBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.resetJamBtn.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.refresh;
            resources.ApplyResources(this.resetJamBtn, "resetJamBtn");
            this.resetJamBtn.Name = "resetJamBtn";
            this.resetJamBtn.Tag = "";
            this.resetJamBtn.Click += new System.EventHandler(this.onResetJamVector);
            // 
            // applyBtn
            // 
            this.applyBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.applyBtn.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.Enter;
            resources.ApplyResources(this.applyBtn, "applyBtn");
            this.applyBtn.Name = "applyBtn";
            this.applyBtn.Tag = "";
            this.applyBtn.Click += new System.EventHandler(this.ApplyClick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.stepBox);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // TweakTestPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = KeyStr;
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

            }

        #endregion Designer

        }// end class --------------------------------------------------------
    }
