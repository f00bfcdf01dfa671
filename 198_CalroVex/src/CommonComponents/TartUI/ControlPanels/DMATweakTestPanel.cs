/*
 * Hosts an editable list of jam scalars for the instrument inside an expandable section, with
 * apply and reset buttons and a read-only step summary. Edits in the list only raise a change
 * flag. The polled UpdateControlsState rebuilds the button states, the step label and the summary
 * when that flag is set, then clears it, so idle polls do no work. Apply calls ModifyTempRamp and
 * then runs the same reset path as the reset button, which reloads the scalars, drops pending
 * edits and forces an immediate refresh.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.TartUI.ControlPanels
    {
    public class DMATweakTestPanel : ARESControlPanelBase
        {
        public const string KeyStr = "TweakTestPanel";
        /// <summary>
        /// Its ChangeFlag is the dirty flag that links edit events to the polled refresh.
        /// </summary>
        private readonly DmaJamScalarListView slv;

        public DMATweakTestPanel(AresG2Instrument instrument) : base(KeyStr, instrument)
            {
            InitializeComponent();

            // InitializeComponent here never assigns components, so a container is created before
            // InitializePanelHelper receives it. Dispose later disposes whatever was placed in it.
            if (components == null)
            {
                components = new System.ComponentModel.Container();
            }
            controlExpanderModProc.ExpandedState = true;

            InitializePanelHelper(instrument, components);

            // JamScalarListView
            slv = new DmaJamScalarListView(instrument); 
            slv.InitializeControl();

            slv.ColumnWidths = new int[] { 120, 55, 1 };
            slv.StretchLast = true;
            slv.Dock = DockStyle.Fill;
            slv.Enabled = true;
            // A finished edit only marks the list dirty; the visible refresh waits for the next
            // UpdateControlsState.
            slv.EditCompleted += Slv_EditCompleted;
            jamScalars.Controls.Add(slv);
        }

        private void Slv_EditCompleted(CalroVex.Common.LightListView.IObjectList item, int columnChanged, int itemIndex)
        {
            slv.ChangeFlag = true;
        }

        private void updateJamScalars()
        {
            // Everything below runs once per batch of changes, and the flag is cleared afterwards
            // so the next poll skips it.
            if (slv.ChangeFlag)
            {
                slv.SetVis();
                bool bEnabled = slv.EnabledFlag;
                bool bScalarChange = slv.JamScalars.EditedScalars.Count > 0;
                
                resetJamBtn.Enabled = bEnabled;
                // Apply needs both an enabled list and at least one edited scalar, while reset
                // only needs the list enabled.
                applyJamBtn.Enabled = bEnabled & bScalarChange;

                // A ZoneIndex of 3 shows "Step:3"; zero or a negative value leaves the bare
                // "Step:".
                if (slv.JamScalars.ZoneIndex > 0)
                    stepLbl.Text = "Step:" +slv.JamScalars.ZoneIndex.ToString();
                else
                    stepLbl.Text = "Step:";

                slv.ChangeFlag = false;

                stepBox.Text = buildStepString();
            }
        }

        protected override void UpdateControlsState()
            {
            // Refreshes the jam controls before calling Tick.
            updateJamScalars();
            Tick();
            }
        #region key functional methods
        //-----------------------------------------------------------------------
        private string buildStepString()
            {
            string summary = slv.StepString;
            // The result depends only on EnabledFlag: "Temperature Ramp" when enabled, otherwise
            // "Disabled".
            if (slv.EnabledFlag)
                return "Temperature Ramp";
            else
                return "Disabled";
            }
        #endregion key functional methods

        protected override System.Windows.Forms.Control MasterForm
            {
            get { return mainPanel;  }
            }
       
        void onApplyJam(object sender, EventArgs e)
            {
            slv.JamScalars.ModifyTempRamp();

            // Resetting after applying reloads the scalars and empties the edit list, which leaves
            // Apply disabled until a new edit.
            resetJam();
            }

        void onResetJam(object sender, EventArgs e)
            {
            resetJam();
            }

        void resetJam()
            {
            slv.JamScalars.Refresh();
            slv.JamScalars.EditedScalars.Clear();
            // Setting the flag before calling updateJamScalars makes the refresh run right away
            // instead of waiting for the next poll.
            slv.ChangeFlag = true;
            updateJamScalars();

            }

        #region Designer

        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.Panel mainPanel;
        private CalroVex.Misc.CustomControls.ControlExpander controlExpanderModProc;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button applyJamBtn;
        private System.Windows.Forms.Panel jamScalars;
        private System.Windows.Forms.TextBox stepBox;
        private System.Windows.Forms.Label stepLbl;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button resetJamBtn;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DMATweakTestPanel));
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.stepLbl = new System.Windows.Forms.Label();
            this.stepBox = new System.Windows.Forms.TextBox();
            this.controlExpanderModProc = new CalroVex.Misc.CustomControls.ControlExpander();
            this.panel2 = new System.Windows.Forms.Panel();
            this.resetJamBtn = new System.Windows.Forms.Button();
            this.jamScalars = new System.Windows.Forms.Panel();
            this.applyJamBtn = new System.Windows.Forms.Button();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panel2.SuspendLayout();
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
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.stepLbl);
            this.flowLayoutPanel1.Controls.Add(this.stepBox);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // stepLbl
            // 
            resources.ApplyResources(this.stepLbl, "stepLbl");
            this.stepLbl.Name = "stepLbl";
            // 
            // stepBox
            // 
            resources.ApplyResources(this.stepBox, "stepBox");
            this.stepBox.Name = "stepBox";
            this.stepBox.ReadOnly = true;
            this.stepBox.TabStop = false;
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
            this.panel2.Controls.Add(this.resetJamBtn);
            this.panel2.Controls.Add(this.jamScalars);
            this.panel2.Controls.Add(this.applyJamBtn);
            this.panel2.Name = "panel2";
            // 
            // resetJamBtn
            // 
            resources.ApplyResources(this.resetJamBtn, "resetJamBtn");
            this.resetJamBtn.BackColor = System.Drawing.SystemColors.Control;
            this.resetJamBtn.Image = CalroVex.CommonComponents.TartUI.Properties.Resources.refresh;
            this.resetJamBtn.Name = "resetJamBtn";
            this.resetJamBtn.Tag = "";
            this.resetJamBtn.UseVisualStyleBackColor = true;
            this.resetJamBtn.Click += new System.EventHandler(this.onResetJam);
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
            this.applyJamBtn.Click += new System.EventHandler(this.onApplyJam);
            // 
            // DMATweakTestPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer);
            this.Name = "DMATweakTestPanel";
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

            }

        #endregion Designer

        }// end class --------------------------------------------------------
    }
