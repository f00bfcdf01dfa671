/*
 * Shows the user's default graph style as four radio buttons and saves the chosen one back to the
 * user settings. The constructor builds the controls, then loads the stored value from the "Graph"
 * section, key "GraphDefault", read as an int (falling back to 0) and cast to GraphDefaultStyle.
 * SaveDataChanges writes the selected style back to the same key. If no button is checked, it
 * writes Trios. Validate always passes, because a radio choice cannot be invalid.
 */
namespace Trios.OptionsDialog
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    using CalroVex.Common.PublicInterfaces.Utils;
    using CalroVex.Utils;

    using Trios.DocTabs;
    
    /// <summary>
    /// the graph settings panel
    /// </summary>
    public class GraphSettingsPanel : Panel, IOptionsPanel
    {
        #region Fields

        private OptionsBorderBox optionsBorderBox2;
        private GroupBox groupBox1;
        private RadioButton radioButtonUA;
        private RadioButton radioButtonRA;
        private RadioButton radioButtonOrchestrator;
        private RadioButton radioButtonTrios;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// Disposed in Dispose when set. Nothing in this class assigns it, so it stays null.
        /// </summary>
        private IContainer components = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public GraphSettingsPanel()
        {
            // Must come first: InitializeControls reads and sets the radio buttons that
            // InitializeComponent creates.
            InitializeComponent();
            InitializeControls();
        }

        #endregion

        #region IOptionsPanel members

        /// <summary>
        /// Initializes the control's boolean values and their handlers
        /// </summary>
        public void InitializeControls()
        {
            AutoScroll = true;

            // A stored value that matches none of the four styles leaves every button unchecked.
            GraphDefaultStyle graphDefault = (GraphDefaultStyle)(EuphylliaAppWrap.Instance.Prefs.GetUserSetting("Graph", "GraphDefault", 0));

            // The four buttons share one table panel, and graphDefault holds one value, so at most
            // one of these assignments sets Checked to true.
            this.radioButtonTrios.Checked = (graphDefault == GraphDefaultStyle.Trios);
            this.radioButtonOrchestrator.Checked = (graphDefault == GraphDefaultStyle.Orchestrator);
            this.radioButtonRA.Checked = (graphDefault == GraphDefaultStyle.RA);
            this.radioButtonUA.Checked = (graphDefault == GraphDefaultStyle.UA);
        }

        /// <summary>
        /// Gets the name of this panel
        /// </summary>
        public string PanelName
        {
            get
            {
                // Returns the public static panelName field, so any code that reassigns that field
                // changes this name for every instance.
                return panelName;
            }
        }

        /// <summary>
        /// Validates the panel's controls data
        /// </summary>
        /// <returns>true if the panel's controls have good data</returns>
        public bool Validate()
        {
            return true;
        }

        /// <summary>
        /// Saves the state of the panel's options to the base options,
        /// called if all panels were valid
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded">True if all of the panels successfully validated</param>
        /// <returns>true if the panel successfully saved its data</returns> 
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            // Starts from Trios, which is kept when the Trios button is checked or when no button
            // is checked.
            GraphDefaultStyle graphDefault=GraphDefaultStyle.Trios;

            if (radioButtonOrchestrator.Checked)
            {
                graphDefault = GraphDefaultStyle.Orchestrator;
            }
            else if (radioButtonRA.Checked)
            {
                graphDefault = GraphDefaultStyle.RA;
            }
            else if (radioButtonUA.Checked)
            {
                graphDefault = GraphDefaultStyle.UA;
            }


            // Stores the enum as an int under the same section and key that InitializeControls
            // reads, so the choice is shown the next time the panel is built.
            EuphylliaAppWrap.Instance.Prefs.SetUserSetting("Graph", "GraphDefault", (int)graphDefault);

            return true;
        }

        #endregion

        #region IDisposable members

        /// <summary>
        /// Dispose of any resources
        /// </summary>
        /// <param name="disposing">were we called/recalled to dispose</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion 

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GraphSettingsPanel));
            this.optionsBorderBox2 = new OptionsBorderBox();
            this.groupBox1 = new GroupBox();
            this.radioButtonUA = new RadioButton();
            this.radioButtonRA = new RadioButton();
            this.radioButtonOrchestrator = new RadioButton();
            this.radioButtonTrios = new RadioButton();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(this.optionsBorderBox2, "optionsBorderBox2");
            this.optionsBorderBox2.BackColor = SystemColors.Window;
            this.optionsBorderBox2.Name = "optionsBorderBox2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.tableLayoutPanel1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // radioButtonUA
            // 
            resources.ApplyResources(this.radioButtonUA, "radioButtonUA");
            this.radioButtonUA.Name = "radioButtonUA";
            this.radioButtonUA.TabStop = true;
            this.radioButtonUA.UseVisualStyleBackColor = true;
            // 
            // radioButtonRA
            // 
            resources.ApplyResources(this.radioButtonRA, "radioButtonRA");
            this.radioButtonRA.Name = "radioButtonRA";
            this.radioButtonRA.TabStop = true;
            this.radioButtonRA.UseVisualStyleBackColor = true;
            // 
            // radioButtonOrchestrator
            // 
            resources.ApplyResources(this.radioButtonOrchestrator, "radioButtonOrchestrator");
            this.radioButtonOrchestrator.Name = "radioButtonOrchestrator";
            this.radioButtonOrchestrator.TabStop = true;
            this.radioButtonOrchestrator.UseVisualStyleBackColor = true;
            // 
            // radioButtonTrios
            // 
            resources.ApplyResources(this.radioButtonTrios, "radioButtonTrios");
            this.radioButtonTrios.Name = "radioButtonTrios";
            this.radioButtonTrios.TabStop = true;
            this.radioButtonTrios.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.radioButtonUA, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonRA, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonOrchestrator, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.radioButtonTrios, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // GraphSettingsPanel
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.optionsBorderBox2);
            this.Name = "GraphSettingsPanel";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Used to give the panel a unique name across all application panels
        /// </summary>
        [Localizable(false)]
        public static string panelName="TRIOSProperties";
    }
}
