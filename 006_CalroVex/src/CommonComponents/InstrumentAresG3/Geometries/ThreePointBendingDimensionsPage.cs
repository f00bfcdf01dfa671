using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries {
    /// <summary>
    /// This page can edit the dimensions of the Three-Point Bending Fixture.
    /// </summary>
    public class ThreePointBendingDimensionsPage : System.Windows.Forms.UserControl, IGeometryPage {
        #region Constructor
        /// <summary>
        /// Creates a new page. 
        /// </summary>
        public ThreePointBendingDimensionsPage() {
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
        public CalroVex.CommonComponents.Variables.IVariablesHandler VariablesHandler {
            get { return pageSettings.VariablesHandler; }
            set {
                pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        /// <summary>
        /// The preferences that determine how/what values are shown on this page.
        /// </summary>
        public CalroVex.CommonComponents.Variables.IVariablePreferences Preferences {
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
            // Set before touching the combo box, so its SelectedIndexChanged handler does not
            // write the shown frame back into the geometry. It is cleared only after
            // ShowOrHideControls has run.
            initializing = true;
            solidSampleDimensions.CopyValuesFromGeometry();
            // The stored double is truncated to an index, so 3.0 selects item 3. It must be -1 or
            // within the four frame items, otherwise SelectedIndex throws
            // ArgumentOutOfRangeException.
            comboBoxFrame.SelectedIndex = (int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId);
            ShowOrHideControls();
            initializing = false;
        }

        /// <summary>
        /// Verifies the scalars on this page are valid.
        /// </summary>
        /// <returns>True if the scalars in the controls are valid.</returns>
        public bool CheckPageIsValid() {
            // Only visible, selectable children are validated, so length fields hidden by
            // ShowOrHideControls cannot fail the page.
            return ValidateChildren(System.Windows.Forms.ValidationConstraints.Selectable |
                System.Windows.Forms.ValidationConstraints.Visible);
        }
        #endregion

        /// <summary>
        /// Returns the geometry set as a ThreePointBendingFixture. May be null.
        /// </summary>
        public ThreePointBendingFixture ConnectedGeometry {
            get { return pageSettings.Geometry as ThreePointBendingFixture; }
        }

        FreeBendingFrameType FrameType {
            // The frame is kept in the geometry as a double. A stored 2.0 is read as enum value 2,
            // and the setter writes value 2 back as 2.0.
            get { return (FreeBendingFrameType)(int)pageSettings.Geometry.GetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId); }
            set { pageSettings.Geometry.SetDimension(FreeBendingFixtureBase.FrameTypeDimension.ScalarId, (double)((int)value)); }
        }

        void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e) {
            if (!initializing) {
                // The combo index is stored directly as the frame enum value, so item order must
                // match FreeBendingFrameType. The frame is written before the child page is
                // refreshed, because that page and CanEditLength read it back from the geometry.
                FrameType = (FreeBendingFrameType)comboBoxFrame.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        /// <summary>
        /// Layout is suspended so the child page's visibility changes are applied in one pass.
        /// </summary>
        void ShowOrHideControls() {
            tableLayoutPanelMain.SuspendLayout();
            // Here only the frame decides whether length is editable.
            var lengthCanBeEdited = ThreePointBendingFixture.CanEditLength(FrameType);
            solidSampleDimensions.ShowOrHideControls(lengthCanBeEdited);
            tableLayoutPanelMain.ResumeLayout();
            tableLayoutPanelMain.PerformLayout();
        }

        /// <summary>
        /// True while the page is being filled from the geometry, so the combo handler leaves the
        /// geometry unchanged.
        /// </summary>
        bool initializing;
        private System.Windows.Forms.ErrorProvider errorProvider;
        System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage solidSampleDimensions;
        System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        System.Windows.Forms.ComboBox comboBoxFrame;
        System.Windows.Forms.Label labelFrame;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThreePointBendingDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.labelFrame = new System.Windows.Forms.Label();
            this.comboBoxFrame = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelMain.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
            this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 2);
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanel1, 0, 1);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
            this.solidSampleDimensions.Geometry = null;
            this.solidSampleDimensions.Name = "solidSampleDimensions";
            this.solidSampleDimensions.Preferences = null;
            this.solidSampleDimensions.VariablesHandler = null;
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.labelFrame);
            this.flowLayoutPanel1.Controls.Add(this.comboBoxFrame);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // labelFrame
            // 
            resources.ApplyResources(this.labelFrame, "labelFrame");
            this.labelFrame.Name = "labelFrame";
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
            // ThreePointBendingDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Name = "ThreePointBendingDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.tableLayoutPanelMain.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        System.ComponentModel.IContainer components = null;
        #endregion
    }
}
