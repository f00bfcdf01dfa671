using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries {
    /// <summary>
    /// This page can edit the dimensions of the Mixed Mode Clamp Fixture, Single mode / Dual mode.
    /// </summary>
    public class MixedClampBendingDimensionsPage : System.Windows.Forms.UserControl, IGeometryPage {
        #region Constructor
        /// <summary>
        /// Creates a new page. 
        /// </summary>
        public MixedClampBendingDimensionsPage() {
            InitializeComponent();
        }
        #endregion
        #region IGeometryPage
        /// <summary>
        /// The geometry set on this page.
        /// </summary>
        public IGeometry Geometry {
            get { return pageSettings.Geometry as IGeometry; }
            set {
                // The value must also carry scalars. A geometry that is not an IGeometryScalars
                // becomes null here and goes to the null check just like a null value.
                var geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, "value");
                pageSettings.Geometry = geometry;
                // pass the whole thing to the solid dimension page, handles all enabling/disabling of controls and validation for frame/length
                solidSampleDimensions.Geometry = value;
            }
        }

        /// <summary>
        /// The variables handler used when copying to and from the geometry.
        /// </summary>
        public IVariablesHandler VariablesHandler {
            get { return pageSettings.VariablesHandler; }
            set {
                pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        /// <summary>
        /// The preferences that determine how/what values are shown on this page.
        /// </summary>
        public IVariablePreferences Preferences {
            get { return pageSettings.Preferences; }
            set {
                pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            }
        }
        /// <summary>
        /// The type of page, this page is Dimensions.
        /// </summary>
        public GeometryPageType PageType {
            get { return GeometryPageType.Dimensions; }
        }

        /// <summary>
        /// Should be named CopyValuesFromGeometry, left now for backward compatibility...
        /// </summary>
        public void CopyFromGeometry() {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Sets the scalars from the geometry object to the controls on the page.
        /// </summary>
        public void CopyValuesFromGeometry() {
            // All three must be set before copying, since Geometry is read directly below and the
            // child page is filled from the same geometry.
            CheckParameter.ForNull(Geometry, nameof(Geometry));
            CheckParameter.ForNull(VariablesHandler, nameof(VariablesHandler));
            CheckParameter.ForNull(Preferences, nameof(Preferences));
            // Set before touching any control, so the CheckedChanged and SelectedIndexChanged
            // handlers skip writing back into the geometry while it is only being shown. It is
            // cleared only after ShowOrHideControls has run.
            initializing = true;
            solidSampleDimensions.CopyValuesFromGeometry();
            // Both buttons are set explicitly. A stored mode that is neither Single nor Dual
            // leaves both unchecked.
            radioButtonSingle.Checked = IsOnePoint;
            radioButtonDual.Checked = BendingType == MixedClampBendingType.Dual;
            // The dimension is stored as a double and truncated to an index, so 2.0 selects item
            // 2. It must be -1 or within the four frame items, otherwise SelectedIndex throws
            // ArgumentOutOfRangeException.
            comboBoxFrame.SelectedIndex = (int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            // The clamp list holds a single item, so only 0 or -1 can be shown here.
            comboBoxClamp.SelectedIndex = (int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.ClampTypeDimension.ScalarId);
            ShowOrHideControls();
            initializing = false;
        }

        /// <summary>
        /// Verifies the scalars on this page are valid.
        /// </summary>
        /// <returns>True if the scalars in the controls are valid.</returns>
        public bool CheckPageIsValid() {
            // Only visible, selectable children are validated, so fields hidden by
            // ShowOrHideControls, such as the clamp box in Single mode, cannot fail the page.
            return ValidateChildren(System.Windows.Forms.ValidationConstraints.Selectable |
                System.Windows.Forms.ValidationConstraints.Visible);
        }
        #endregion


        /// <summary>
        /// Returns the geometry set as a MixedClampBendingFixture. May be null.
        /// </summary>
        public MixedClampBendingFixture ConnectedGeometry {
            get { return pageSettings.Geometry as MixedClampBendingFixture; }
        }

        bool IsOnePoint {
            get { return BendingType == MixedClampBendingType.Single; }
        }

        MixedClampBendingType BendingType {
            // The mode is kept in the geometry as a double. A stored 1.0 is read as enum value 1,
            // and the setter writes value 1 back as 1.0.
            get { return (MixedClampBendingType)(int)pageSettings.Geometry.GetDimension(MixedClampBendingFixture.BendingTypeDimension.ScalarId); }
            set { pageSettings.Geometry.SetDimension(MixedClampBendingFixture.BendingTypeDimension.ScalarId, (double)((int)value)); }
        }

        FreeBendingFrameType FrameType {
            get { return (FreeBendingFrameType)(int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId); }
            set { pageSettings.Geometry.SetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId, (double)((int)value)); }
        }

        FreeBendingClampType ClampType {
            get { return (FreeBendingClampType)(int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.ClampTypeDimension.ScalarId); }
            set { pageSettings.Geometry.SetDimension(FreeBendingFixtureBase.ClampTypeDimension.ScalarId, (double)((int)value)); }
        }

        /// <summary>
        /// CheckedChanged fires on the button being unchecked as well as the one being checked.
        /// Acting only on the checked one writes the mode once per switch.
        /// </summary>
        void radioButtonSingle_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonSingle.Checked) OnBendingTypeChanged(MixedClampBendingType.Single);
        }

        /// <summary>
        /// The mode is written first because the child page and CanEditLength read it back from the
        /// geometry.
        /// </summary>
        void OnBendingTypeChanged(MixedClampBendingType bendingType) {
            if (!initializing) {
                BendingType = bendingType;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        void radioButtonDual_CheckedChanged(object sender, EventArgs e) {
            if (radioButtonDual.Checked) OnBendingTypeChanged(MixedClampBendingType.Dual);
        }

        void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e) {
            if (!initializing) {
                // The combo index is stored directly as the frame enum value, so item order must
                // match FreeBendingFrameType.
                FrameType = (FreeBendingFrameType)comboBoxFrame.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void comboBoxClamp_SelectedIndexChanged(object sender, EventArgs e) {
            if (!initializing) {
                // The combo index is stored directly as the clamp enum value, so item order must
                // match FreeBendingClampType.
                ClampType = (FreeBendingClampType)comboBoxClamp.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        /// <summary>
        /// Layout is suspended so the visibility changes are applied in one pass.
        /// </summary>
        void ShowOrHideControls() {
            tableLayoutPanelMain.SuspendLayout();
            // Length is editable only for the mode and frame pairs that CanEditLength allows.
            var lengthCanBeEdited = MixedClampBendingFixture.CanEditLength(BendingType, FrameType);
            solidSampleDimensions.ShowOrHideControls(lengthCanBeEdited);
            // The clamp choice applies only to Dual mode and is hidden for Single.
            labelClamp.Visible = BendingType == MixedClampBendingType.Dual;
            comboBoxClamp.Visible = BendingType == MixedClampBendingType.Dual;
            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }

        /// <summary>
        /// True while the page is being filled from the geometry, so the event handlers leave the
        /// geometry unchanged.
        /// </summary>
        bool initializing;
        private System.Windows.Forms.ErrorProvider errorProvider;
        System.Windows.Forms.RadioButton radioButtonDual;
        System.Windows.Forms.RadioButton radioButtonSingle;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage solidSampleDimensions;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        System.Windows.Forms.Panel panel2;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        System.Windows.Forms.ComboBox comboBoxClamp;
        System.Windows.Forms.Label labelFrame;
        System.Windows.Forms.Label labelClamp;
        System.Windows.Forms.ComboBox comboBoxFrame;
        readonly RheologyGeneral.Geometries.GeometryPageSettings pageSettings = new RheologyGeneral.Geometries.GeometryPageSettings();

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MixedClampBendingDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.radioButtonSingle = new System.Windows.Forms.RadioButton();
            this.radioButtonDual = new System.Windows.Forms.RadioButton();
            this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxClamp = new System.Windows.Forms.ComboBox();
            this.labelFrame = new System.Windows.Forms.Label();
            this.labelClamp = new System.Windows.Forms.Label();
            this.comboBoxFrame = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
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
            this.tableLayoutPanelMain.Controls.Add(this.panel2, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 3);
            this.tableLayoutPanelMain.Controls.Add(this.panel1, 0, 2);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.tableLayoutPanel3);
            this.panel2.Name = "panel2";
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.radioButtonSingle, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.radioButtonDual, 1, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // radioButtonSingle
            // 
            resources.ApplyResources(this.radioButtonSingle, "radioButtonSingle");
            this.radioButtonSingle.Name = "radioButtonSingle";
            this.radioButtonSingle.TabStop = true;
            this.radioButtonSingle.UseVisualStyleBackColor = true;
            this.radioButtonSingle.CheckedChanged += new System.EventHandler(this.radioButtonSingle_CheckedChanged);
            // 
            // radioButtonDual
            // 
            resources.ApplyResources(this.radioButtonDual, "radioButtonDual");
            this.radioButtonDual.Name = "radioButtonDual";
            this.radioButtonDual.TabStop = true;
            this.radioButtonDual.UseVisualStyleBackColor = true;
            this.radioButtonDual.CheckedChanged += new System.EventHandler(this.radioButtonDual_CheckedChanged);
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
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Name = "panel1";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxClamp, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelFrame, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelClamp, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxFrame, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxClamp
            // 
            this.comboBoxClamp.FormattingEnabled = true;
            this.comboBoxClamp.Items.AddRange(new object[] {
            resources.GetString("comboBoxClamp.Items")});
            resources.ApplyResources(this.comboBoxClamp, "comboBoxClamp");
            this.comboBoxClamp.Name = "comboBoxClamp";
            this.comboBoxClamp.SelectedIndexChanged += new System.EventHandler(this.comboBoxClamp_SelectedIndexChanged);
            // 
            // labelFrame
            // 
            resources.ApplyResources(this.labelFrame, "labelFrame");
            this.labelFrame.Name = "labelFrame";
            // 
            // labelClamp
            // 
            resources.ApplyResources(this.labelClamp, "labelClamp");
            this.labelClamp.Name = "labelClamp";
            // 
            // comboBoxFrame
            // 
            this.comboBoxFrame.FormattingEnabled = true;
            this.comboBoxFrame.Items.AddRange(new object[] {
            resources.GetString("comboBoxFrame.Items"),
            resources.GetString("comboBoxFrame.Items1"),
            resources.GetString("comboBoxFrame.Items2"),
            resources.GetString("comboBoxFrame.Items3")});
            resources.ApplyResources(this.comboBoxFrame, "comboBoxFrame");
            this.comboBoxFrame.Name = "comboBoxFrame";
            this.comboBoxFrame.SelectedIndexChanged += new System.EventHandler(this.comboBoxFrame_SelectedIndexChanged);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // MixedClampBendingDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "MixedClampBendingDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        System.ComponentModel.IContainer components = null;
        #endregion
    }
}
