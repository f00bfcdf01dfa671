/*
 * Dockable tool window that hosts a UserVariablePanel listing global user variables, below a strip
 * holding a single help button. A 500 ms Windows Forms timer checks the active view on each tick
 * and enables the panel only while that view is a SpreadTab. The help button shows the help text
 * in a message box. Dispose stops the timer, detaches its handler and releases it.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using Trios.DocTabs;
using Trios.Properties;

namespace Trios.ToolWindows
{
    public class UserVariableToolWindow : DockCntrlBase
    {
        public const string KeyStr = "UserVariables";
        /// <summary>
        /// Created in the constructor and added after the strip, so TableLayoutPanel places it in
        /// the next free cell, row 1, which takes the remaining 100% of the height.
        /// </summary>
        private readonly UserVariablePanel _userVariablePanel;
        private ToolStripNoDrag actionButtonStrip;
        private ToolStripButton toolStripButtonHelp;
        /// <summary>
        /// A System.Windows.Forms.Timer, so ticks run on the UI thread and may touch the panel
        /// directly.
        /// </summary>
        private readonly Timer _timer = new Timer();
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        
        public UserVariableToolWindow() : base(KeyStr)
        {
            InitializeComponent();
            this.ImageName = "scroll_information";
            this.Title = Resources.UserDefinedVariables;
            Dock = DockStyle.Fill;
            this.DisposeOnToolWindowClosed = false;
                _userVariablePanel = new UserVariablePanel {Dock=DockStyle.Fill};
                this.tableLayoutPanel1.Controls.Add(_userVariablePanel);
                // Fills the panel once at construction; later updates are left to the panel
                // itself.
                _userVariablePanel.DisplayGlobalUserVariables();

            _timer.Interval = 500;
            _timer.Tick += TimerOnTick;
            _timer.Start();
        }

        /// <summary>
        /// Polls instead of handling view events: after a view switch, the enabled state can lag by
        /// up to one 500 ms interval.
        /// </summary>
        private void TimerOnTick(object sender, EventArgs eventArgs)
        {
            if (EuphylliaAppWrap.Instance.ActiveView is SpreadTab)
            {
                _userVariablePanel.Enabled = true;
            }
            else
            {
                _userVariablePanel.Enabled = false;
            }
        }

        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            TAMessageBox.Show(Resources.UserVariablesHelpContent, Resources.UserVariablesHelpTitle, MessageBoxIcon.Information, "");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Stopped and unhooked before disposal so no tick reaches a disposed panel.
                _timer.Stop();
                _timer.Tick -= TimerOnTick;
                _timer.Dispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.actionButtonStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.actionButtonStrip.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
             
                // toolStripButtonHelp
            this.toolStripButtonHelp.Image = Resources.help22;
            this.toolStripButtonHelp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // actionButtonStrip
            // 
            this.actionButtonStrip.BackColor = System.Drawing.SystemColors.Control;
            this.actionButtonStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.actionButtonStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {this.toolStripButtonHelp});
            this.actionButtonStrip.Location = new System.Drawing.Point(0, 0);
            this.actionButtonStrip.Name = "actionButtonStrip";
            this.actionButtonStrip.Size = new System.Drawing.Size(655, 25);
            this.actionButtonStrip.TabIndex = 4;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.actionButtonStrip, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(655, 200);
            this.tableLayoutPanel1.TabIndex = 5;
            // 
            // UserVariableToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DockPref = (ActiproSoftware.UIStudio.Dock.DockOperationType)9;
            this.DockSize = new System.Drawing.Size(150, 200);
            this.MinimumSize = new System.Drawing.Size(655, 50);
            this.Name = "UserVariableToolWindow";
            this.Size = new System.Drawing.Size(655, 200);
            this.actionButtonStrip.ResumeLayout(false);
            this.actionButtonStrip.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
