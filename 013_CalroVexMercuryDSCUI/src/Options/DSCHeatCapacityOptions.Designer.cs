using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using Label = System.Windows.Forms.Label;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    ///   Method specific control to capture various method parameters.  
    ///   This control is intended to be displayed as an option in the Methods Dialog Options menu.
    /// </summary>
    public partial class DSCHeatCapacityOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(DSCHeatCapacityOptions));
            loadFileDlg = new System.Windows.Forms.OpenFileDialog();
            mainPanel = new MainStandardsPanelCp();
            fillPanel = new Panel();
            flowLayoutPanel7 = new FlowLayoutPanel();
            addRowButton = new Button();
            removeButton = new Button();
            loadBtn = new Button();
            cpGrid = new CpTableGrid();
            topPanel = new Panel();
            removeStdBtn = new Button();
            label6 = new Label();
            label5 = new Label();
            tempHighBox = new TextBox();
            label4 = new Label();
            label3 = new Label();
            tempLoBox = new TextBox();
            cpStdCombo = new ComboBox();
            label1 = new Label();
            addStdBtn = new Button();
            optionsBorderBox2 = new OptionsBorderBox();
            flowLayoutPanel8 = new FlowLayoutPanel();
            button2 = new Button();
            button3 = new Button();
            mainPanel.SuspendLayout();
            fillPanel.SuspendLayout();
            flowLayoutPanel7.SuspendLayout();
            topPanel.SuspendLayout();
            flowLayoutPanel8.SuspendLayout();
            SuspendLayout();
            // 
            // loadFileDlg
            // 
            loadFileDlg.AddExtension = false;
            loadFileDlg.FileName = "HeatCapFile";
            resources.ApplyResources(loadFileDlg, "loadFileDlg");
            loadFileDlg.RestoreDirectory = true;
            loadFileDlg.FileOk += openFileDialog1_FileOk;
            // 
            // mainPanel
            // 
            mainPanel.Controls.Add(fillPanel);
            mainPanel.Controls.Add(topPanel);
            resources.ApplyResources(mainPanel, "mainPanel");
            mainPanel.Name = "mainPanel";
            mainPanel.TriosMercuryDsc = null;
            // 
            // fillPanel
            // 
            fillPanel.Controls.Add(flowLayoutPanel8);
            fillPanel.Controls.Add(flowLayoutPanel7);
            fillPanel.Controls.Add(cpGrid);
            resources.ApplyResources(fillPanel, "fillPanel");
            fillPanel.Name = "fillPanel";
            // 
            // flowLayoutPanel7
            // 
            resources.ApplyResources(flowLayoutPanel7, "flowLayoutPanel7");
            flowLayoutPanel7.Controls.Add(addRowButton);
            flowLayoutPanel7.Controls.Add(removeButton);
            flowLayoutPanel7.Controls.Add(loadBtn);
            flowLayoutPanel7.Name = "flowLayoutPanel7";
            // 
            // addRowButton
            // 
            resources.ApplyResources(addRowButton, "addRowButton");
            addRowButton.Name = "addRowButton";
            addRowButton.UseVisualStyleBackColor = true;
            addRowButton.Click += AddRowButton_Click;
            // 
            // removeButton
            // 
            resources.ApplyResources(removeButton, "removeButton");
            removeButton.Name = "removeButton";
            removeButton.UseVisualStyleBackColor = true;
            removeButton.Click += RemoveButton_Click;
            // 
            // loadBtn
            // 
            resources.ApplyResources(loadBtn, "loadBtn");
            loadBtn.Name = "loadBtn";
            loadBtn.UseVisualStyleBackColor = true;
            loadBtn.Click += onLoad;
            // 
            // cpGrid
            // 
            cpGrid.AllowEdit = true;
            resources.ApplyResources(cpGrid, "cpGrid");
            cpGrid.Name = "cpGrid";
            cpGrid.Standard = null;
            // 
            // topPanel
            // 
            topPanel.Controls.Add(removeStdBtn);
            topPanel.Controls.Add(label6);
            topPanel.Controls.Add(label5);
            topPanel.Controls.Add(tempHighBox);
            topPanel.Controls.Add(label4);
            topPanel.Controls.Add(label3);
            topPanel.Controls.Add(tempLoBox);
            topPanel.Controls.Add(cpStdCombo);
            topPanel.Controls.Add(label1);
            topPanel.Controls.Add(addStdBtn);
            topPanel.Controls.Add(optionsBorderBox2);
            resources.ApplyResources(topPanel, "topPanel");
            topPanel.Name = "topPanel";
            // 
            // removeStdBtn
            // 
            resources.ApplyResources(removeStdBtn, "removeStdBtn");
            removeStdBtn.Name = "removeStdBtn";
            removeStdBtn.UseVisualStyleBackColor = true;
            removeStdBtn.Click += OnRemoveStandard;
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(label5, "label5");
            label5.Name = "label5";
            // 
            // tempHighBox
            // 
            resources.ApplyResources(tempHighBox, "tempHighBox");
            tempHighBox.Name = "tempHighBox";
            tempHighBox.Leave += OnLeaveHigh;
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // tempLoBox
            // 
            resources.ApplyResources(tempLoBox, "tempLoBox");
            tempLoBox.Name = "tempLoBox";
            tempLoBox.Leave += OnLeaveLow;
            // 
            // cpStdCombo
            // 
            cpStdCombo.FormattingEnabled = true;
            cpStdCombo.Items.AddRange(new object[] {
            resources.GetString("cpStdCombo.Items"),
            resources.GetString("cpStdCombo.Items1")});
            resources.ApplyResources(cpStdCombo, "cpStdCombo");
            cpStdCombo.Name = "cpStdCombo";
            cpStdCombo.SelectedIndexChanged += OnStandardChange;
            cpStdCombo.Leave += onLeave;
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // addStdBtn
            // 
            resources.ApplyResources(addStdBtn, "addStdBtn");
            addStdBtn.Name = "addStdBtn";
            addStdBtn.UseVisualStyleBackColor = true;
            addStdBtn.Click += OnAddStandard;
            // 
            // optionsBorderBox2
            // 
            resources.ApplyResources(optionsBorderBox2, "optionsBorderBox2");
            optionsBorderBox2.BackColor = System.Drawing.SystemColors.Window;
            optionsBorderBox2.Name = "optionsBorderBox2";
            optionsBorderBox2.TabStop = false;
            // 
            // flowLayoutPanel8
            // 
            resources.ApplyResources(flowLayoutPanel8, "flowLayoutPanel8");
            flowLayoutPanel8.Controls.Add(button2);
            flowLayoutPanel8.Controls.Add(button3);
            flowLayoutPanel8.Name = "flowLayoutPanel8";
            // 
            // button2
            // 
            resources.ApplyResources(button2, "button2");
            button2.Name = "button2";
            button2.UseVisualStyleBackColor = true;
            button2.Click += Button2_Click;
            // 
            // button3
            // 
            resources.ApplyResources(button3, "button3");
            button3.Name = "button3";
            button3.UseVisualStyleBackColor = true;
            button3.Click += Button3_Click;
            // 
            // DSCHeatCapacityOptions
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(mainPanel);
            Name = "DSCHeatCapacityOptions";
            mainPanel.ResumeLayout(false);
            fillPanel.ResumeLayout(false);
            fillPanel.PerformLayout();
            flowLayoutPanel7.ResumeLayout(false);
            flowLayoutPanel7.PerformLayout();
            topPanel.ResumeLayout(false);
            topPanel.PerformLayout();
            flowLayoutPanel8.ResumeLayout(false);
            flowLayoutPanel8.PerformLayout();
            ResumeLayout(false);
        }
        #endregion

        OptionsBorderBox optionsBorderBox2;
        private Panel topPanel;
        private Panel fillPanel;
        private MainStandardsPanelCp mainPanel;
        private Button addStdBtn;
        private Label label1;
        private ComboBox cpStdCombo;
        private Label label3;
        private TextBox tempLoBox;
        private Label label4;
        private TextBox tempHighBox;
        private Label label6;
        private Label label5;
        private Button removeStdBtn;
        private CpTableGrid cpGrid;
        private Button loadBtn;
        private OpenFileDialog loadFileDlg;
        private FlowLayoutPanel flowLayoutPanel7;
        private Button addRowButton;
        private Button removeButton;
        private FlowLayoutPanel flowLayoutPanel8;
        private Button button2;
        private Button button3;
    }
}
