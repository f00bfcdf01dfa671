using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <devdoc>
    ///    <para>Summary description for ClampedBendingDimensionsPage.</para>
    /// </devdoc>
    public class ClampedBendingDimensionsPage : UserControl, IGeometryPage
    {
        #region Fields

        private bool initializing = false;
        private ErrorProvider errorProvider;
        private FlowLayoutPanel panel3;
        private RadioButton radioButtonDual;
        private RadioButton radioButtonSingle;
        private TableLayoutPanel tableLayoutPanelMain;
        private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
        private SolidSampleDimensionsPage solidSampleDimensions;
        private Panel panel1;
        private ComboBox comboBoxFrame;
        private Label labelFrame;
        private ComboBox comboBoxClamp;
        private Label labelClamp;
        private TableLayoutPanel tableLayoutPanel1;
        private System.ComponentModel.IContainer components = null;

        #endregion

        public ClampedBendingDimensionsPage()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary>
        /// Gets, sets the IGeometry instance to use.
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                return pageSettings.Geometry as IGeometry;
            }

            set
            {
                // Only geometries that also implement IGeometryScalars are accepted. Any other
                // value becomes null here.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, null);
                pageSettings.Geometry = geometry;
                // The child page receives the same geometry object, so both pages read and write
                // one set of dimensions.
                solidSampleDimensions.Geometry = value;
            }
        }

        /// <summary>
        /// Gets, sets the <see cref="CalroVex.CommonComponents.Variables.VariablesHandler"/> to use.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return pageSettings.VariablesHandler;
            }

            set
            {
                pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        /// <summary>
        /// Gets, sets the preferences to use.
        /// </summary>
        public IVariablePreferences Preferences
        {
            get
            {
                return pageSettings.Preferences;
            }

            set
            {
                pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            }
        }

        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.ClampedBending;
            }
        }

        /// <summary>
        /// Deprecated method to update the geometry dimension values.
        /// </summary>
        public void CopyFromGeometry()
        {
            this.CopyValuesFromGeometry();
        }

        /// <summary>
        /// Copies the values from the geometry to the controls.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // Geometry, VariablesHandler and Preferences must all be assigned before values can be
            // copied to the controls.
            CheckParameter.ForNull(this.Geometry, null);
            CheckParameter.ForNull(this.VariablesHandler, null);
            CheckParameter.ForNull(this.Preferences, null);

            // While this flag is set, the radio button and combo box handlers skip writing back to
            // the geometry, so loading values into the controls does not echo them back as edits.
            // It must be cleared at the end, or later user changes are ignored.
            initializing = true;
            solidSampleDimensions.CopyValuesFromGeometry();
            // The geometry stores single cantilever as 0 and dual as 1.
            radioButtonSingle.Checked = this.IsSingleCantilever;
            radioButtonDual.Checked = !this.IsSingleCantilever;
            // The stored dimension is used directly as the list index, so the order of the combo
            // box items must match the enum values. A value outside the item range makes
            // SelectedIndex throw.
            comboBoxFrame.SelectedIndex = (int)this.pageSettings.Geometry.GetDimension(ClampedBendingFixture.FrameTypeDimension.ScalarId);
            comboBoxClamp.SelectedIndex = (int)this.pageSettings.Geometry.GetDimension(ClampedBendingFixture.ClampTypeDimension.ScalarId);
            ShowOrHideControls();
            initializing = false;
        }

        /// <summary>
        /// Checks if the page is valid.
        /// </summary>
        /// <returns>True if the page is valid, false if not.</returns>
        public bool CheckPageIsValid()
        {
            // Hidden and non-selectable fields are excluded, so fields not used by the current
            // frame type do not block validation.
            return this.ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        /// <summary>
        /// Gets the ConnectedGeometry
        /// </summary>
        public ClampedBendingFixture ConnectedGeometry
        {
            get
            {
                // Returns null when the assigned geometry is not a ClampedBendingFixture.
                return pageSettings.Geometry as ClampedBendingFixture;
            }
        }

        private bool IsSingleCantilever
        {
            get
            {
                return RheologyGeometry.ValueZero(pageSettings.Geometry.GetDimension(ClampedBendingFixture.BendingTypeDimension.ScalarId));
            }
            set
            {
                // 0 marks single cantilever and 1 marks dual, matching the ValueZero test in the
                // getter.
                pageSettings.Geometry.SetDimension(ClampedBendingFixture.BendingTypeDimension.ScalarId,
                                                   value ? 0 : 1);
            }
        }

        private ClampedBendingFrameType FrameType
        {
            get
            {
                return (ClampedBendingFrameType)pageSettings.Geometry.GetDimension(ClampedBendingFixture.FrameTypeDimension.ScalarId);
            }
            set
            {
                pageSettings.Geometry.SetDimension(ClampedBendingFixture.FrameTypeDimension.ScalarId,
                                                    (int)value);
            }
        }

        private ClampedBendingClampType ClampType
        {
            get
            {
                return (ClampedBendingClampType)pageSettings.Geometry.GetDimension(ClampedBendingFixture.ClampTypeDimension.ScalarId);
            }
            set
            {
                pageSettings.Geometry.SetDimension(ClampedBendingFixture.ClampTypeDimension.ScalarId,
                                                    (int)value);
            }
        }

        /// <summary>
        /// CheckedChanged fires on both radio buttons when the selection moves, once on the button
        /// losing the check and once on the button gaining it. Only the newly checked button acts,
        /// so the bending type is written once.
        /// </summary>
        private void radioButtonSingle_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonSingle.Checked)
            {
                OnBendingTypeChanged(true);
            }
        }

        private void OnBendingTypeChanged(bool isSingleCantilever)
        {
            if (!initializing)
            {
                this.IsSingleCantilever = isSingleCantilever;
                // The sample dimension page is reloaded after the dimension is written, so its
                // fields show the updated geometry before visibility is recomputed.
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void radioButtonDual_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonDual.Checked)
            {
                OnBendingTypeChanged(false);
            }
        }

        private void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                this.FrameType = (ClampedBendingFrameType)comboBoxFrame.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void comboBoxClamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                this.ClampType = (ClampedBendingClampType)comboBoxClamp.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void ShowOrHideControls()
        {
            // Layout is suspended so that all visibility changes in the child page are applied in
            // a single layout pass.
            this.tableLayoutPanelMain.SuspendLayout();

            // The SolidSampleDimensions control shown differs depending on the current sample type only
            bool isFull = (FrameType == ClampedBendingFrameType.Other);
            solidSampleDimensions.ShowOrHideControls(isFull);

            this.tableLayoutPanelMain.ResumeLayout();
            this.tableLayoutPanelMain.PerformLayout();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClampedBendingDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonDual = new System.Windows.Forms.RadioButton();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelFrame = new System.Windows.Forms.Label();
            this.comboBoxClamp = new System.Windows.Forms.ComboBox();
            this.labelClamp = new System.Windows.Forms.Label();
            this.comboBoxFrame = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.panel3, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.panel1, 0, 1);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Controls.Add(this.radioButtonDual);
            this.panel3.Controls.Add(this.radioButtonSingle);
            this.panel3.Name = "panel3";
            // 
            // radioButtonDual
            // 
            resources.ApplyResources(this.radioButtonDual, "radioButtonDual");
            this.radioButtonDual.Name = "radioButtonDual";
            this.radioButtonDual.TabStop = true;
            this.radioButtonDual.UseVisualStyleBackColor = true;
            this.radioButtonDual.CheckedChanged += new System.EventHandler(this.radioButtonDual_CheckedChanged);
            // 
            // radioButtonSingle
            // 
            resources.ApplyResources(this.radioButtonSingle, "radioButtonSingle");
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.TabStop = true;
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.radioButtonSingle_CheckedChanged);
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelFrame, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxClamp, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelClamp, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFrame, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelFrame
            // 
            resources.ApplyResources(this.labelFrame, "labelFrame");
            this.labelFrame.Name = "labelFrame";
            // 
            // comboBoxClamp
            // 
            resources.ApplyResources(this.comboBoxClamp, "comboBoxClamp");
            this.comboBoxClamp.FormattingEnabled = true;
            this.comboBoxClamp.Items.AddRange(new object[] {
            resources.GetString("comboBoxClamp.Items")});
            this.comboBoxClamp.Name = "comboBoxClamp";
            this.comboBoxClamp.SelectedIndexChanged += new System.EventHandler(this.comboBoxClamp_SelectedIndexChanged);
            // 
            // labelClamp
            // 
            resources.ApplyResources(this.labelClamp, "labelClamp");
            this.labelClamp.Name = "labelClamp";
            // 
            // comboBoxFrame
            // 
            resources.ApplyResources(this.comboBoxFrame, "comboBoxFrame");
            this.comboBoxFrame.FormattingEnabled = true;
            this.comboBoxFrame.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrame.Items"),
            resources.GetString("comboBoxFrame.Items1"),
            resources.GetString("comboBoxFrame.Items2")});
            this.comboBoxFrame.Name = "comboBoxFrame";
            this.comboBoxFrame.SelectedIndexChanged += new System.EventHandler(this.comboBoxFrame_SelectedIndexChanged);
            // 
            // ClampedBendingDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "ClampedBendingDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
