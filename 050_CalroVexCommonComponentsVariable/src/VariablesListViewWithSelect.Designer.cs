using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Variables
{
    partial class VariablesListViewWithSelect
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariablesListViewWithSelect));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.selectedListView = new CalroVex.CommonComponents.Variables.VariablesListView();
            this.availableListView = new CalroVex.CommonComponents.Variables.VariablesListView();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.selectedListView);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.availableListView);
            // 
            // selectedListView
            // 
            this.selectedListView.CheckBoxes = true;
            resources.ApplyResources(this.selectedListView, "selectedListView");
            this.selectedListView.FullRowSelect = true;
            this.selectedListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.selectedListView.IncludeUnits = true;
            this.selectedListView.Name = "selectedListView";
            this.selectedListView.OwnerDraw = true;
            this.selectedListView.SelectSingleVariable = false;
            this.selectedListView.UseCompatibleStateImageBehavior = false;
            this.selectedListView.View = System.Windows.Forms.View.Details;
            this.selectedListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.SelectedListViewItemChecked);
            // 
            // availableListView
            // 
            this.availableListView.CheckBoxes = true;
            resources.ApplyResources(this.availableListView, "availableListView");
            this.availableListView.FullRowSelect = true;
            this.availableListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.availableListView.IncludeUnits = true;
            this.availableListView.Name = "availableListView";
            this.availableListView.OwnerDraw = true;
            this.availableListView.SelectSingleVariable = false;
            this.availableListView.UseCompatibleStateImageBehavior = false;
            this.availableListView.View = System.Windows.Forms.View.Details;
            this.availableListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.AvailableListViewItemChecked);
            // 
            // VariablesListViewWithSelect
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "VariablesListViewWithSelect";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private SplitContainer splitContainer1;
        private VariablesListView selectedListView;
        private VariablesListView availableListView;

        #endregion
    }
}
