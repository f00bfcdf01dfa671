/*
 * A WinForms user control that edits an extensional fixture geometry: width, thickness, drum
 * diameter and the fixture type (EVF or SER2). The caller sets Geometry, VariablesHandler and
 * Preferences, all of which are null-checked, and then calls CopyValuesFromGeometry (or
 * CopyFromGeometry) to fill the text boxes, unit labels and radio buttons. User edits go back
 * through the Validating/Validated handlers and the radio CheckedChanged handlers, which pass the
 * shared pageSettings to GeometryPageHelper or write the type dimension directly. The initializing
 * flag blocks these write-backs while values are being loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public class AresG2ExtensionalFixtureDimensionsPage : UserControl, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometryPage
    {
        /// <summary>
        /// Holds the geometry, variables handler and preferences that every GeometryPageHelper call
        /// on this page receives.
        /// </summary>
        private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
        /// <summary>
        /// True only during CopyValuesFromGeometry, so the Validating and radio handlers skip their
        /// work. The Validated handlers do not check it.
        /// </summary>
        private bool initializing = false;
        
        private System.ComponentModel.IContainer components = null;
        public AresG2ExtensionalFixtureDimensionsPage()
        {
            this.InitializeComponent();
        }
        
        public IGeometry Geometry
        {
            get
            {
                return this.pageSettings.Geometry as IGeometry;
            }
            set
            {
                // The setter takes only an IGeometryScalars. Any other value becomes null through
                // "as" and is then passed to the null check.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, null);
                this.pageSettings.Geometry = geometry;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get
            {
                return this.pageSettings.VariablesHandler;
            }
            set
            {
                this.pageSettings.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get
            {
                return this.pageSettings.Preferences;
            }
            set
            {
                this.pageSettings.Preferences = value;
            }
        }
        
        /// <summary>
        /// Always Dimensions, whatever geometry is loaded.
        /// </summary>
        public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryPageType PageType
        {
            get
            {
                return CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryPageType.Dimensions;
            }
        }

        public void CopyFromGeometry()
        {
            this.CopyValuesFromGeometry();
        }

        /// <summary>
        /// Needs Geometry, VariablesHandler and Preferences set first. The flag is raised before
        /// anything changes because setting Checked on the radio buttons raises CheckedChanged.
        /// Without the flag, that event would write the type back into the geometry it was just
        /// read from.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            this.initializing = true;
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxWidth, this.unitsWidth, ExtensionalFixture.WidthDimension, this.pageSettings, this.toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxThickness, this.unitsThickness, ExtensionalFixture.ThicknessDimension, this.pageSettings, this.toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxDrumDiameter, this.unitsDrumDiameter, ExtensionalFixture.DrumDiameterDimension, this.pageSettings, this.toolTip1);
            // Reads ShowDrumDiameter through ExtensionalFixtureGeometry, so the geometry must be
            // an AresG2ExtensionalFixture. For any other geometry that property is null.
            this.DrumDiameterVisible(this.ExtensionalFixtureGeometry.ShowDrumDiameter);
            // The type is stored as a double dimension and cast to the enum. For example, a value
            // that casts to SER2 leaves EVF unchecked and SER2 checked. A value matching neither
            // leaves both unchecked.
            this.radioButtonEVF.Checked = (AresG2ExtensionalFixture.ExtensionalFixtureType)this.pageSettings.Geometry.GetDimension(AresG2ExtensionalFixture.FixtureTypeDimension.ScalarId) == AresG2ExtensionalFixture.ExtensionalFixtureType.EVF;
            this.radioButtonSER2.Checked = (AresG2ExtensionalFixture.ExtensionalFixtureType)this.pageSettings.Geometry.GetDimension(AresG2ExtensionalFixture.FixtureTypeDimension.ScalarId) == AresG2ExtensionalFixture.ExtensionalFixtureType.SER2;
            this.initializing = false;
        }

        /// <summary>
        /// Shows or hides the label, text box and units together. Because CheckPageIsValid uses the
        /// Visible constraint, a hidden drum diameter box is not validated.
        /// </summary>
        private void DrumDiameterVisible(bool visible)
        {
            this.labelDrumDiameter.Visible = this.textBoxDrumDiameter.Visible = this.unitsDrumDiameter.Visible = visible;
        }

        public bool CheckPageIsValid()
        {
            // Raises Validating on each visible, selectable child and returns false if any handler
            // cancels.
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        public AresG2ExtensionalFixture ExtensionalFixtureGeometry
        {
            get
            {
                return pageSettings.Geometry as AresG2ExtensionalFixture;
            }
        }
        
        #region Event Handlers

        /// <summary>
        /// Skipped during loading. Otherwise the helper checks the entry and can cancel the event
        /// and report through errorProvider.
        /// </summary>
        private void textBoxWidth_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.initializing) return;
            GeometryPageHelper.ValidatingDimension(this.textBoxWidth, ExtensionalFixture.WidthDimension, this.pageSettings, sender, e, this.errorProvider);
        }

        /// <summary>
        /// WinForms raises Validated only when Validating was not cancelled, so the helper here
        /// only receives accepted text.
        /// </summary>
        private void textBoxWidth_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxWidth, ExtensionalFixture.WidthDimension, this.pageSettings);
        }

        private void textBoxThickness_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.initializing) return;
            GeometryPageHelper.ValidatingDimension(this.textBoxThickness, ExtensionalFixture.ThicknessDimension, this.pageSettings, sender, e, this.errorProvider);
        }

        private void textBoxThickness_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxThickness, ExtensionalFixture.ThicknessDimension, this.pageSettings);
        }

        private void textBoxDrumDiameter_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.initializing) return;
            GeometryPageHelper.ValidatingDimension(this.textBoxDrumDiameter, ExtensionalFixture.DrumDiameterDimension, this.pageSettings, sender, e, this.errorProvider);
        }

        private void textBoxDrumDiameter_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(this.textBoxDrumDiameter, ExtensionalFixture.DrumDiameterDimension, this.pageSettings);
        }

        /// <summary>
        /// Switching the selection raises CheckedChanged on both buttons. Only the button that
        /// became checked writes, so the type is set once per change. The enum is cast to double
        /// because dimensions are stored as doubles.
        /// </summary>
        private void radioButtonEVF_CheckedChanged(object sender, EventArgs e)
        {
            if (!initializing && radioButtonEVF.Checked)
            {
                pageSettings.Geometry.SetDimension(AresG2ExtensionalFixture.FixtureTypeDimension.ScalarId, (double)AresG2ExtensionalFixture.ExtensionalFixtureType.EVF);
            }
        }

        private void radioButtonSER2_CheckedChanged(object sender, EventArgs e)
        {
            if (!initializing && radioButtonSER2.Checked)
            {
                pageSettings.Geometry.SetDimension(AresG2ExtensionalFixture.FixtureTypeDimension.ScalarId, (double)AresG2ExtensionalFixture.ExtensionalFixtureType.SER2);
            }
        }

        #endregion

        
        protected override void Dispose(bool disposing)
        {
            // The components container owns errorProvider and toolTip1, so disposing it releases
            // both.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Designer generated code
        
        /// <summary>
        /// Builds a three-column grid: label, text box, units. The type group spans all three
        /// columns in row 0. Width, thickness and drum diameter sit in rows 1 to 3. Text, sizes and
        /// positions come from the resource file.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AresG2ExtensionalFixtureDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelThickness = new System.Windows.Forms.Label();
            this.unitsThickness = new System.Windows.Forms.Label();
            this.textBoxThickness = new System.Windows.Forms.TextBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.labelWidth = new System.Windows.Forms.Label();
            this.unitsWidth = new System.Windows.Forms.Label();
            this.labelDrumDiameter = new System.Windows.Forms.Label();
            this.textBoxDrumDiameter = new System.Windows.Forms.TextBox();
            this.unitsDrumDiameter = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxType = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanelFixtureType = new System.Windows.Forms.FlowLayoutPanel();
            this.radioButtonEVF = new System.Windows.Forms.RadioButton();
            this.radioButtonSER2 = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBoxType.SuspendLayout();
            this.flowLayoutPanelFixtureType.SuspendLayout();
            this.SuspendLayout();
            // errorProvider
            this.errorProvider.ContainerControl = this;
            // labelThickness
            resources.ApplyResources(this.labelThickness, "labelThickness");
            this.labelThickness.Name = "labelThickness";
            // unitsThickness
            resources.ApplyResources(this.unitsThickness, "unitsThickness");
            this.unitsThickness.Name = "unitsThickness";
            // textBoxThickness
            resources.ApplyResources(this.textBoxThickness, "textBoxThickness");
            this.textBoxThickness.Name = "textBoxThickness";
            this.textBoxThickness.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxThickness_Validating);
            this.textBoxThickness.Validated += new System.EventHandler(this.textBoxThickness_Validated);
            // textBoxWidth
            resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxWidth_Validating);
            this.textBoxWidth.Validated += new System.EventHandler(this.textBoxWidth_Validated);
            // labelWidth
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            // unitsWidth
            resources.ApplyResources(this.unitsWidth, "unitsWidth");
            this.unitsWidth.Name = "unitsWidth";
            // labelDrumDiameter
            resources.ApplyResources(this.labelDrumDiameter, "labelDrumDiameter");
            this.labelDrumDiameter.Name = "labelDrumDiameter";
            // textBoxDrumDiameter
            resources.ApplyResources(this.textBoxDrumDiameter, "textBoxDrumDiameter");
            this.textBoxDrumDiameter.Name = "textBoxDrumDiameter";
            this.textBoxDrumDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDrumDiameter_Validating);
            this.textBoxDrumDiameter.Validated += new System.EventHandler(this.textBoxDrumDiameter_Validated);
            // unitsDrumDiameter
            resources.ApplyResources(this.unitsDrumDiameter, "unitsDrumDiameter");
            this.unitsDrumDiameter.Name = "unitsDrumDiameter";
            // tableLayoutPanel2
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.tableLayoutPanel2.Controls.Add(this.groupBoxType, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelDrumDiameter, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelThickness, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.unitsDrumDiameter, 2, 3);
            this.tableLayoutPanel2.Controls.Add(this.unitsThickness, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.unitsWidth, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.textBoxDrumDiameter, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.textBoxThickness, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.textBoxWidth, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelWidth, 0, 1);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // groupBoxType
            resources.ApplyResources(this.groupBoxType, "groupBoxType");
            this.tableLayoutPanel2.SetColumnSpan(this.groupBoxType, 3);
            this.groupBoxType.Controls.Add(this.flowLayoutPanelFixtureType);
            this.groupBoxType.Name = "groupBoxType";
            this.groupBoxType.TabStop = false;
            // flowLayoutPanelFixtureType
            resources.ApplyResources(this.flowLayoutPanelFixtureType, "flowLayoutPanelFixtureType");
            this.flowLayoutPanelFixtureType.Controls.Add(this.radioButtonEVF);
            this.flowLayoutPanelFixtureType.Controls.Add(this.radioButtonSER2);
            this.flowLayoutPanelFixtureType.Name = "flowLayoutPanelFixtureType";
            // radioButtonEVF
            resources.ApplyResources(this.radioButtonEVF, "radioButtonEVF");
            this.radioButtonEVF.Name = "radioButtonEVF";
            this.radioButtonEVF.TabStop = true;
            this.radioButtonEVF.Tag = "Link_AresG2ExtensionalFixtureType_0";
            this.radioButtonEVF.UseVisualStyleBackColor = true;
            this.radioButtonEVF.CheckedChanged += new System.EventHandler(this.radioButtonEVF_CheckedChanged);
            // radioButtonSER2
            resources.ApplyResources(this.radioButtonSER2, "radioButtonSER2");
            this.radioButtonSER2.Name = "radioButtonSER2";
            this.radioButtonSER2.TabStop = true;
            this.radioButtonSER2.Tag = "Link_AresG2ExtensionalFixtureType_1";
            this.radioButtonSER2.UseVisualStyleBackColor = true;
            this.radioButtonSER2.CheckedChanged += new System.EventHandler(this.radioButtonSER2_CheckedChanged);
            // AresG2ExtensionalFixtureDimensionsPage
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel2);
            this.Name = "AresG2ExtensionalFixtureDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.groupBoxType.ResumeLayout(false);
            this.groupBoxType.PerformLayout();
            this.flowLayoutPanelFixtureType.ResumeLayout(false);
            this.flowLayoutPanelFixtureType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        
        #endregion
        
        /// <summary>
        /// Shows validation messages beside the text boxes and is passed to each
        /// ValidatingDimension call.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;

        /// <summary>
        /// Passed to CopyDimensionFromGeometry for each of the three dimensions.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label labelThickness;
        private System.Windows.Forms.TextBox textBoxThickness;
        private System.Windows.Forms.Label unitsThickness;
        private System.Windows.Forms.TextBox textBoxWidth;
        private System.Windows.Forms.Label labelWidth;
        private System.Windows.Forms.Label unitsWidth;
        private System.Windows.Forms.Label labelDrumDiameter;
        private System.Windows.Forms.TextBox textBoxDrumDiameter;
        private System.Windows.Forms.Label unitsDrumDiameter;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBoxType;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelFixtureType;
        private System.Windows.Forms.RadioButton radioButtonEVF;
        private System.Windows.Forms.RadioButton radioButtonSER2;
    }
}
