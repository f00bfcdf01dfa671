/*
 * Provides a WinForms page for editing a solid sample's length, width, thickness, diameter and
 * backoff distance. Geometry, variables handler and preferences live in one settings object that
 * every page-helper call receives, and all three must be set before CopyValuesFromGeometry fills
 * the boxes. Each box is checked through the helper on Validating and handed to the helper again
 * on Validated. The _initializing flag suppresses checking while values are being loaded.
 * ShowOrHideControls picks diameter or width by shape, and length and thickness by the sample's
 * show flags.
 */
namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    using System;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.Variables;
    using CalroVex.CommonComponents.General;
    using System.ComponentModel;
    using System.Windows;

    public class SolidSampleDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// This one settings object is passed to every helper call. The Geometry property stores
        /// its value as IGeometryScalars and reads it back as IGeometry, so an object that
        /// implements only one of these reads as null the other way.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// True only while CopyValuesFromGeometry is loading values into the boxes.
        /// </summary>
        private bool _initializing;
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        private Label labelLength;
        private Label unitsLength;
        private Label labelThickness;
        private TextBox textBoxThickness;
        private Label unitsThickness;
        private TextBox textBoxWidth;
        private Label labelWidth;
        private Label unitsWidth;
        private TextBox textBoxLength;
        private TextBox textBoxDiameter;
        private Label labelDiameter;
        private Label unitsDiameter;
        private TextBox textBoxBackoffDistance;
        private Label labelBackoffDistance;
        private Label unitsBackoffDistance;
        private TableLayoutPanel tableLayoutPanelDimensions;
        private System.ComponentModel.IContainer components = null;

        public SolidSampleDimensionsPage()
        {
            InitializeComponent();
        }

        [Browsable(false)]
        public IGeometry Geometry
        {
            get { return _pageSettings.Geometry as IGeometry; }
            set { _pageSettings.Geometry = value as IGeometryScalars; }
        }

        [Browsable(false)]
        public IVariablesHandler VariablesHandler
        {
            get { return _pageSettings.VariablesHandler; }
            set { _pageSettings.VariablesHandler = value; }
        }

        [Browsable(false)]
        public IVariablePreferences Preferences
        {
            get { return _pageSettings.Preferences; }
            set { _pageSettings.Preferences = value; }
        }

        public GeometryPageType PageType
        {
            get { return GeometryPageType.Dimensions; }
        }

        /// <summary>
        /// This IGeometryPage entry point delegates to the copy routine.
        /// </summary>
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {
            // All three settings are checked before any box is touched.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Set before copying so the Validating handlers return early while the boxes are being
            // filled.
            _initializing = true;

            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, SolidSample.LengthDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxWidth, unitsWidth, SolidSample.WidthDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxThickness, unitsThickness, SolidSample.ThicknessDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxDiameter, unitsDiameter, SolidSample.DiameterDimension, _pageSettings, toolTip1);

            // Backoff distance is a miscellaneous scalar, not a dimension, so it goes through the
            // miscellaneous helpers.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);

            // Visibility is applied after the values so it reflects the shape just loaded.
            ShowOrHideControls();

            _initializing = false;
        }

        /// <summary>
        /// Only visible, selectable children are validated, so a hidden box, such as width on a
        /// cylinder, cannot block the page.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Reads the shape scalar directly, with 0 meaning rectangular, the same encoding
        /// SolidSample.IsRectangular uses.
        /// </summary>
        private bool IsRectangular
        {
            get { return RheologyGeometry.ValueZero(_pageSettings.Geometry.GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId)); }
        }

        /// <summary>
        /// This is null when the geometry is not a SolidSample. ShowOrHideControls reads its show
        /// flags, so it requires a SolidSample geometry.
        /// </summary>
        private SolidSample SolidSampleGeometry
        {
            get { return _pageSettings.Geometry as SolidSample; }
        }

        /// <summary>
        /// Lets a host replace the length and thickness captions. Localizable marks them for
        /// designer resource localization.
        /// </summary>
        [Localizable(true)]
        public string LengthText
        {
            get { return labelLength.Text; }
            set { labelLength.Text = value; }
        }

        [Localizable(true)]
        public string ThicknessText
        {
            get { return labelThickness.Text; }
            set { labelThickness.Text = value; }
        }

        /// <summary>
        /// Does nothing during loading. Otherwise the helper checks the text against the length
        /// definition and reports through errorProvider, with e available for cancelling.
        /// </summary>
        private void TextBoxLengthValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxLength, SolidSample.LengthDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Unlike its Validating partner, this handler does not check _initializing.
        /// </summary>
        private void TextBoxLengthValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLength, SolidSample.LengthDimension, _pageSettings);
        }

        private void TextBoxWidthValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxWidth, SolidSample.WidthDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxWidthValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxWidth, SolidSample.WidthDimension, _pageSettings);
        }

        private void TextBoxThicknessValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxThickness, SolidSample.ThicknessDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxThicknessValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxThickness, SolidSample.ThicknessDimension, _pageSettings);
        }

        private void TextBoxDiameterValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            GeometryPageHelper.ValidatingDimension(textBoxDiameter, SolidSample.DiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxDiameter, SolidSample.DiameterDimension, _pageSettings);
        }

        private void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_initializing)
                return;

            // Backoff distance is checked against the backoff definition through the miscellaneous
            // helper.
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        public void ShowOrHideControls()
        {
            ShowOrHideControls(true);
        }

        /// <summary>
        /// The parameterless overload passes true. Thickness follows the geometry's ShowThickness
        /// rather than the shape, and enablelength only changes Enabled, never Visible. For
        /// example, on a cylinder with default show flags, diameter and length are shown while
        /// width and thickness are hidden.
        /// </summary>
        public void ShowOrHideControls(bool enablelength)
        {
            bool rectangular = IsRectangular;

            // The visibility changes are batched so the table lays out once, in the PerformLayout
            // after ResumeLayout.
            tableLayoutPanelDimensions.SuspendLayout();

            panelDiameterVisible(!rectangular);
            panelThicknessVisible(SolidSampleGeometry.ShowThickness);
            panelWidthVisible(rectangular);
            panelLengthVisible(SolidSampleGeometry.ShowLength);
            panelLengthEnabled(enablelength);

            tableLayoutPanelDimensions.ResumeLayout();
            tableLayoutPanelDimensions.PerformLayout();
        }

        /// <summary>
        /// The chained assignment gives the box, caption and units label the same visibility.
        /// </summary>
        private void panelDiameterVisible(bool show)
        {
            textBoxDiameter.Visible = labelDiameter.Visible = unitsDiameter.Visible = show;
        }

        private void panelThicknessVisible(bool show)
        {
            textBoxThickness.Visible = labelThickness.Visible = unitsThickness.Visible = show;
        }

        private void panelWidthVisible(bool show)
        {
            textBoxWidth.Visible = unitsWidth.Visible = labelWidth.Visible = show;
        }

        private void panelLengthVisible(bool show)
        {
            textBoxLength.Visible = unitsLength.Visible = labelLength.Visible = show;
        }

        private void panelLengthEnabled(bool enable)
        {
            textBoxLength.Enabled = unitsLength.Enabled = labelLength.Enabled = enable;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container holds the error provider and the tooltip, so disposing it
            // releases both. The child controls are disposed by the base call.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SolidSampleDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelThickness = new System.Windows.Forms.Label();
            this.unitsThickness = new System.Windows.Forms.Label();
            this.textBoxThickness = new System.Windows.Forms.TextBox();
            this.unitsLength = new System.Windows.Forms.Label();
            this.labelLength = new System.Windows.Forms.Label();
            this.textBoxLength = new System.Windows.Forms.TextBox();
            this.textBoxWidth = new System.Windows.Forms.TextBox();
            this.labelWidth = new System.Windows.Forms.Label();
            this.unitsWidth = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.textBoxDiameter = new System.Windows.Forms.TextBox();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.unitsDiameter = new System.Windows.Forms.Label();
            this.tableLayoutPanelDimensions = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanelDimensions.SuspendLayout();
            this.SuspendLayout();
            //
            // errorProvider
            //
            this.errorProvider.ContainerControl = this;
            //
            // labelThickness
            //
            resources.ApplyResources(this.labelThickness, "labelThickness");
            this.labelThickness.Name = "labelThickness";
            //
            // unitsThickness
            //
            resources.ApplyResources(this.unitsThickness, "unitsThickness");
            this.unitsThickness.Name = "unitsThickness";
            //
            // textBoxThickness
            //
            resources.ApplyResources(this.textBoxThickness, "textBoxThickness");
            this.textBoxThickness.Name = "textBoxThickness";
            this.textBoxThickness.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxThicknessValidating);
            this.textBoxThickness.Validated += new System.EventHandler(this.TextBoxThicknessValidated);
            //
            // unitsLength
            //
            resources.ApplyResources(this.unitsLength, "unitsLength");
            this.unitsLength.Name = "unitsLength";
            //
            // labelLength
            //
            resources.ApplyResources(this.labelLength, "labelLength");
            this.labelLength.Name = "labelLength";
            //
            // textBoxLength
            //
            resources.ApplyResources(this.textBoxLength, "textBoxLength");
            this.textBoxLength.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxLength.Name = "textBoxLength";
            this.textBoxLength.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxLengthValidating);
            this.textBoxLength.Validated += new System.EventHandler(this.TextBoxLengthValidated);
            //
            // textBoxWidth
            //
            resources.ApplyResources(this.textBoxWidth, "textBoxWidth");
            this.textBoxWidth.Name = "textBoxWidth";
            this.textBoxWidth.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxWidthValidating);
            this.textBoxWidth.Validated += new System.EventHandler(this.TextBoxWidthValidated);
            //
            // labelWidth
            //
            resources.ApplyResources(this.labelWidth, "labelWidth");
            this.labelWidth.Name = "labelWidth";
            //
            // unitsWidth
            //
            resources.ApplyResources(this.unitsWidth, "unitsWidth");
            this.unitsWidth.Name = "unitsWidth";
            //
            // textBoxBackoffDistance
            //
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
            //
            // labelBackoffDistance
            //
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            //
            // unitsBackoffDistance
            //
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            //
            // textBoxDiameter
            //
            resources.ApplyResources(this.textBoxDiameter, "textBoxDiameter");
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxDiameterValidating);
            this.textBoxDiameter.Validated += new System.EventHandler(this.TextBoxDiameterValidated);
            //
            // labelDiameter
            //
            resources.ApplyResources(this.labelDiameter, "labelDiameter");
            this.labelDiameter.Name = "labelDiameter";
            //
            // unitsDiameter
            //
            resources.ApplyResources(this.unitsDiameter, "unitsDiameter");
            this.unitsDiameter.Name = "unitsDiameter";
            //
            // tableLayoutPanelDimensions
            //
            resources.ApplyResources(this.tableLayoutPanelDimensions, "tableLayoutPanelDimensions");
            this.tableLayoutPanelDimensions.Controls.Add(this.unitsBackoffDistance, 2, 4);
            this.tableLayoutPanelDimensions.Controls.Add(this.unitsThickness, 2, 3);
            this.tableLayoutPanelDimensions.Controls.Add(this.unitsDiameter, 2, 2);
            this.tableLayoutPanelDimensions.Controls.Add(this.unitsWidth, 2, 1);
            this.tableLayoutPanelDimensions.Controls.Add(this.textBoxBackoffDistance, 1, 4);
            this.tableLayoutPanelDimensions.Controls.Add(this.textBoxDiameter, 1, 2);
            this.tableLayoutPanelDimensions.Controls.Add(this.textBoxWidth, 1, 1);
            this.tableLayoutPanelDimensions.Controls.Add(this.unitsLength, 2, 0);
            this.tableLayoutPanelDimensions.Controls.Add(this.labelBackoffDistance, 0, 4);
            this.tableLayoutPanelDimensions.Controls.Add(this.labelThickness, 0, 3);
            this.tableLayoutPanelDimensions.Controls.Add(this.labelLength, 0, 0);
            this.tableLayoutPanelDimensions.Controls.Add(this.labelDiameter, 0, 2);
            this.tableLayoutPanelDimensions.Controls.Add(this.labelWidth, 0, 1);
            this.tableLayoutPanelDimensions.Controls.Add(this.textBoxLength, 1, 0);
            this.tableLayoutPanelDimensions.Controls.Add(this.textBoxThickness, 1, 3);
            this.tableLayoutPanelDimensions.Name = "tableLayoutPanelDimensions";
            //
            // SolidSampleDimensionsPage
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelDimensions);
            this.Name = "SolidSampleDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanelDimensions.ResumeLayout(false);
            this.tableLayoutPanelDimensions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
