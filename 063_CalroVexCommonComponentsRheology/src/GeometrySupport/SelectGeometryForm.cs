/*
 * Shows a dialog listing the geometries of an assigned GeometryManager and lets the user make one
 * of them the selected geometry. GeometryManager must be set before the form loads, because the
 * Load handler fills the list from it. The OK button is enabled only while the list has a
 * selection. OK and double-click both go through ActivateSelectedGeometry, which hands the chosen
 * geometry to the manager, sets DialogResult to OK and closes the form. Cancel closes through the
 * button's Cancel result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    public class SelectGeometryForm : Form
    {
        private Button okButton;
        private GeometryListView geometriesListView;
        private Button cancelButton;
        private Panel panelHeader;
        private PictureBox pictureHeader;
        private Label labelHeader;
        private FlowLayoutPanel flowLayoutPanel1;
        private System.ComponentModel.IContainer components = null;

        #region Constructors

        public SelectGeometryForm(string title = null)
        {
            InitializeComponent();

            // A null or empty title keeps the header text loaded from the form's resources.
            if (!string.IsNullOrEmpty(title))
            {
                labelHeader.Text = title;
            }
        }
        #endregion

        public GeometryManager GeometryManager { get; set; }

        private void SelectGeometryFormLoad(object sender, EventArgs e)
        {
            CheckParameter.ForNull(GeometryManager, null);

            geometriesListView.FillList(GeometryManager);

            EnableControls();
        }

        private void GeometriesListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        private void EnableControls()
        {
            // Runs on load and on every selection change, so OK is disabled whenever nothing is
            // selected.
            okButton.Enabled = geometriesListView.AnySelected;
        }

        private void OkButtonClick(object sender, EventArgs e)
        {
            ActivateSelectedGeometry();
        }

        private void GeometriesListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            ActivateSelectedGeometry();
        }

        private void ActivateSelectedGeometry()
        {
            // A double-click reaches here without the OK button, so the selection is checked
            // again. An empty selection, or an item that carries no geometry, does nothing.
            if (geometriesListView.AnySelected)
            {
                var doc = geometriesListView.SelectedGeometry;
                if (doc != null)
                {
                    // Disabling the form first stops a second click or double-click from repeating
                    // the selection before the form closes.
                    Enabled = false;
                    GeometryManager.SelectGeometry(doc);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectGeometryForm));
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.panelHeader = new Panel();
            this.pictureHeader = new PictureBox();
            this.labelHeader = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.geometriesListView = new GeometryListView();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureHeader).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.DialogResult = DialogResult.OK;
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.OkButtonClick);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // panelHeader
            // 
            resources.ApplyResources(this.panelHeader, "panelHeader");
            this.panelHeader.BackColor = SystemColors.Window;
            this.panelHeader.Controls.Add(this.pictureHeader);
            this.panelHeader.Controls.Add(this.labelHeader);
            this.panelHeader.Name = "panelHeader";
            // 
            // pictureHeader
            // 
            this.pictureHeader.BackColor = Color.Transparent;
            this.pictureHeader.Image = Resources.GeometryView;
            resources.ApplyResources(this.pictureHeader, "pictureHeader");
            this.pictureHeader.Name = "pictureHeader";
            this.pictureHeader.TabStop = false;
            // 
            // labelHeader
            // 
            resources.ApplyResources(this.labelHeader, "labelHeader");
            this.labelHeader.BackColor = Color.Transparent;
            this.labelHeader.ForeColor = SystemColors.HotTrack;
            this.labelHeader.Name = "labelHeader";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.cancelButton);
            this.flowLayoutPanel1.Controls.Add(this.okButton);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // geometriesListView
            // 
            resources.ApplyResources(this.geometriesListView, "geometriesListView");
            this.geometriesListView.Name = "geometriesListView";
            this.geometriesListView.ShowItemToolTips = true;
            this.geometriesListView.SelectedIndexChanged += new EventHandler(this.GeometriesListViewSelectedIndexChanged);
            this.geometriesListView.MouseDoubleClick += new MouseEventHandler(this.GeometriesListViewMouseDoubleClick);
            // 
            // SelectGeometryForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.CancelButton = this.cancelButton;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.geometriesListView);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectGeometryForm";
            this.Load += new EventHandler(this.SelectGeometryFormLoad);
            this.panelHeader.ResumeLayout(false);
            this.panelHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.pictureHeader).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
