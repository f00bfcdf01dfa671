using System;
using System.Drawing;
using System.Windows.Forms;
using Trios.Properties;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace Trios.ToolWindows
{
    /// <summary>
    /// Model based tool window
    /// </summary>
    public class UserModelToolWindow : DockCntrlBase
    {
        /// <summary>
        /// The key string for the dictionary
        /// </summary>
        public new const string KeyStr = "UserModelsToolWindow";

        /// <summary>
        /// Usermodel control panel.
        /// </summary>
        private readonly UserModelPanel _userModelPanel;

        /// <summary>
        /// Manages periodic updates to panel.
        /// </summary>
        private readonly System.Windows.Forms.Timer _timer=new System.Windows.Forms.Timer();

        /// <summary>
        /// Creates a new instance of UserModelToolWindow
        /// </summary>
        public UserModelToolWindow()
            : base(KeyStr)
        {
            InitializeComponent();

            ImageName = "scroll_information";
            Title = Resources.UserDefinedAnalysisModels;
            Dock = DockStyle.Fill;
            DisposeOnToolWindowClosed = false;//this will stop the form from being disposed when the dock is hidden
            //create the content panel.
            _userModelPanel = new UserModelPanel(UserModelManager.Instance.Models.UserModels)
            {
                Dock = DockStyle.Fill
            };

            tableLayoutPanel1.Controls.Add(_userModelPanel);

            //this is used to do saving and loading.
            _userModelPanel.Changed += userModelPanel_Changed;

            _timer.Interval = 500;//half sec

            _timer.Tick += TimerOnTick;

            _timer.Start();

        }
        //periodically ping the panel to determine whether data view is active.       
        private void TimerOnTick(object sender, EventArgs  eventArgs)
        {
            if (EuphylliaAppWrap.Instance.ActiveView is Trios.DocTabs.GraphTab)
               _userModelPanel.Enabled = true;
            else
            {
                _userModelPanel.Enabled = false;
            }
        }
        /// <summary>
        /// Displays the help for the model based analysis
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Args</param>
        private void toolStripButtonHelp_Click(object sender, EventArgs e)
        {
            TAMessageBox.Show(Resources.UserModelsHelpContent,Resources.UserModelsHelpTitle, MessageBoxIcon.Information, "");
        }

    
        /// <summary>
        /// This handles save and reload actions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void userModelPanel_Changed(object sender, EventArgs e)
        {
            //save the user defined models
            UserModelManager.Instance.SaveModelsToFile();
            //reload the models in the app
            AnalysisManager.Instance.ReloadUserDefinedModels();
        }

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStripButtonHelp = new System.Windows.Forms.ToolStripButton();
            this.actionButtonStrip = new CalroVex.Utils.ToolStripNoDrag();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.actionButtonStrip.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripButtonHelp
            // 
            this.toolStripButtonHelp.Image = Resources.help22;
            this.toolStripButtonHelp.ImageTransparentColor = System.Drawing.SystemColors.ControlLight;
            this.toolStripButtonHelp.Name = "toolStripButtonHelp";
            this.toolStripButtonHelp.Size = new System.Drawing.Size(23, 22);
            this.toolStripButtonHelp.Click += new System.EventHandler(this.toolStripButtonHelp_Click);
            // 
            // actionButtonStrip
            // 
            this.actionButtonStrip.BackColor = System.Drawing.SystemColors.Control;
            this.actionButtonStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.actionButtonStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonHelp});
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
            // UserModelToolWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DockSize = new System.Drawing.Size(150, 200);
            this.MinimumSize = new System.Drawing.Size(655, 50);
            this.Name = "UserModelToolWindow";
            this.Size = new System.Drawing.Size(655, 200);
            this.actionButtonStrip.ResumeLayout(false);
            this.actionButtonStrip.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        private ToolStripButton toolStripButtonHelp;
        private ToolStripNoDrag actionButtonStrip;
        private TableLayoutPanel tableLayoutPanel1;
        private System.ComponentModel.IContainer components = null;
        #endregion
    }
}
