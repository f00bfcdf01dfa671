using CalroVex.Rheology.AR.InstrumentARUI.Options;

namespace CalroVex.InstrumentARUI.Options
{
    partial class BqrListManagerOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ArOptionsPanel optionsPanel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private Utils.OptionsBorderBox operatorsHeader;
        private Utils.OptionsBorderBox projectsHeader;
        private DataGridEditor operatorsEditor;
        private DataGridEditor projectsEditor;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BqrListManagerOptions));
            optionsPanel = new ArOptionsPanel();
            tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            operatorsHeader = new Utils.OptionsBorderBox();
            operatorsEditor = new DataGridEditor();
            projectsHeader = new Utils.OptionsBorderBox();
            projectsEditor = new DataGridEditor();
            optionsPanel.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            SuspendLayout();
            // 
            // optionsPanel
            // 
            resources.ApplyResources(optionsPanel, "optionsPanel");
            optionsPanel.Controls.Add(tableLayoutPanel3);
            optionsPanel.Name = "optionsPanel";
            optionsPanel.PanelName = null;
            optionsPanel.ParentPanel = null;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(operatorsHeader, 0, 0);
            tableLayoutPanel3.Controls.Add(operatorsEditor, 0, 1);
            tableLayoutPanel3.Controls.Add(projectsHeader, 0, 2);
            tableLayoutPanel3.Controls.Add(projectsEditor, 0, 3);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // operatorsHeader
            // 
            resources.ApplyResources(operatorsHeader, "operatorsHeader");
            operatorsHeader.BackColor = System.Drawing.SystemColors.Window;
            operatorsHeader.Name = "operatorsHeader";
            operatorsHeader.TabStop = false;
            // 
            // operatorsEditor
            // 
            resources.ApplyResources(operatorsEditor, "operatorsEditor");
            operatorsEditor.Name = "operatorsEditor";
            // 
            // projectsHeader
            // 
            resources.ApplyResources(projectsHeader, "projectsHeader");
            projectsHeader.BackColor = System.Drawing.SystemColors.Window;
            projectsHeader.Name = "projectsHeader";
            projectsHeader.TabStop = false;
            // 
            // projectsEditor
            // 
            resources.ApplyResources(projectsEditor, "projectsEditor");
            projectsEditor.Name = "projectsEditor";
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(optionsPanel);
            optionsPanel.ResumeLayout(false);
            optionsPanel.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
