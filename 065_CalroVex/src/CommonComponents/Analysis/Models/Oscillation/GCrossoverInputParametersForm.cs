/*
 * Shows and edits the technique of a GCrossoverModel's step through one drop-down list. Attach
 * selects the list index equal to the step's Technique as an integer, and a user choice casts the
 * index back to GCrossoverTechnique and stores it, so list position n stands for enum value n.
 * _writeChangesToStep is cleared while Attach sets the index, so that programmatic change is not
 * written back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace CalroVex.CommonComponents.Analysis.Models.Oscillation
{
    public class GCrossoverInputParametersForm : UserControl, IAnalysisInputParametersForm
    {
        #region Fields
        private GCrossoverStep _step;
        private Label label1;
        private ComboBox comboBoxTechnique;
        private FlowLayoutPanel flowLayoutPanel1;
        private bool _writeChangesToStep = true;
        private IContainer components = null;
        #endregion

        #region Constructors
        public GCrossoverInputParametersForm(GCrossoverModel model)
        {
            InitializeComponent();

            Attach(model);
        }
        #endregion

        #region Methods
        private void Attach(GCrossoverModel model)
        {
            if (model != null)
            {
                _step = model.Step as GCrossoverStep;
            }

            if (_step != null)
            {
                // Setting SelectedIndex raises SelectedIndexChanged, and with the flag false the
                // handler skips writing back the value the step already has.
                _writeChangesToStep = false;

                this.comboBoxTechnique.SelectedIndex = (int)_step.Technique;

                _writeChangesToStep = true;
            }
        }

        private void comboBoxTechnique_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_writeChangesToStep)
            {
                _step.Technique = (GCrossoverTechnique)this.comboBoxTechnique.SelectedIndex;
            }
        }

        #region IAnalysisInputParametersForm Members
        public void RefreshContents()
        {
            // Passing null keeps the step already held, so this only re-reads its Technique into
            // the list.
            Attach(null);
        }
        #endregion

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(GCrossoverInputParametersForm));
            this.label1 = new Label();
            this.comboBoxTechnique = new ComboBox();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // label1
            //
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            //
            // comboBoxTechnique
            //
            resources.ApplyResources(this.comboBoxTechnique, "comboBoxTechnique");
            this.comboBoxTechnique.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxTechnique.FormattingEnabled = true;
            this.comboBoxTechnique.Items.AddRange(new object[] {
                resources.GetString("comboBoxTechnique.Items"),
                resources.GetString("comboBoxTechnique.Items1"),
                resources.GetString("comboBoxTechnique.Items2")});
            this.comboBoxTechnique.Name = "comboBoxTechnique";
            this.comboBoxTechnique.SelectedIndexChanged += new EventHandler(this.comboBoxTechnique_SelectedIndexChanged);
            //
            // flowLayoutPanel1
            //
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.comboBoxTechnique);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // GCrossoverInputParametersForm
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "GCrossoverInputParametersForm";
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
