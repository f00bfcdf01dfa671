/*
 * A WinForms user control that edits the dimensions of a concentric-cylinder geometry: bob
 * diameter and length, cup diameter, operating gap, loading gap, bob material, environmental
 * system, and a DIN or Vane bob choice. Callers set Geometry, VariablesHandler and Preferences,
 * which are all held in one shared GeometryPageSettings, and then call CopyValuesFromGeometry to
 * fill the controls. Text edits go back to the geometry through Validating and Validated handlers
 * that hand the work to GeometryPageHelper. The combo box and radio button handlers write to the
 * AresG2Couette directly. The initializing flag keeps these handlers from writing back while the
 * page fills itself.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.ComponentModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

// ReSharper disable RedundantAssignment
namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public class AresG2HSDPCDimensionsPage : UserControl, IGeometryPage
    {
        #region Fields
        /// <summary>
        /// True only while CopyValuesFromGeometry is filling the controls. The Validating,
        /// SelectedIndexChanged and CheckedChanged handlers check it so that programmatic changes
        /// neither raise validation errors nor write to the geometry.
        /// </summary>
        private bool initializing;
        private Label labelSerialNumber;
        private FlowLayoutPanel panelSerialNumber;
        private Label label1;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelBobDiameter;
        private Label labelLength;
        private Label LabelCupDiameter;
        private Label labelGap;
        private Label LabelBackoffDistance;
        private Label LabelMaterial;
        private ComboBox ComboBoxEnvironmentalSystem;
        private ComboBox ComboBoxMaterial;
        private TextBox TextBoxBackoffDistance;
        private Label unitsBackoffDistance;
        private Label unitsGap;
        private TextBox textBoxGap;
        private Label unitsCupDiameter;
        private TextBox textBoxCupDiameter;
        private TextBox textBoxLength;
        private Label unitsLength;
        private TextBox TextBoxBobDiameter;
        private Label unitsBobDiameter;
        private Label LabelEnvironmentalSystem;
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton radioButtonDIN;
        private RadioButton radioButtonVane;
        /// <summary>
        /// Holds the geometry, variables handler and preferences that the public properties forward
        /// to. It is passed to every GeometryPageHelper call, so it is the one shared state between
        /// this page and the helper.
        /// </summary>
        readonly RheologyGeneral.Geometries.GeometryPageSettings pageSettings = new RheologyGeneral.Geometries.GeometryPageSettings();
        private IContainer components = null;
        #endregion Fields

        #region Constructors
        /// <summary>
        /// Creates an initialized instance.
        /// </summary>
        public AresG2HSDPCDimensionsPage()
        {
            InitializeComponent();
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the geometry of this page.
        /// </summary>
        public IGeometry Geometry
        {
            // Returns null when the stored scalars object does not also implement IGeometry.
            get { return pageSettings.Geometry as IGeometry; }
            set 
            {
                // A value that does not implement IGeometryScalars becomes null here, and that
                // null is what CheckParameter.ForNull is given.
                IGeometryScalars scalars = value as IGeometryScalars;
                CheckParameter.ForNull(scalars, null);
                pageSettings.Geometry = scalars;
            }
        }

        /// <summary>
        /// Gets or sets the settings' variables handler.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get { return pageSettings.VariablesHandler; }
            set { pageSettings.VariablesHandler = value; }
        }

        /// <summary>
        /// Gets or sets the preferences for the variables.
        /// </summary>
        public IVariablePreferences Preferences
        {
            get { return pageSettings.Preferences; }
            set { pageSettings.Preferences = value; }
        }

        /// <summary>
        /// Gets the page type associated with the page.
        /// </summary>
        public GeometryPageType PageType
        {
            get { return GeometryPageType.ConcentricCylinderDimensions; }
        }

        /// <summary>
        /// Gets the connected geometry.
        /// </summary>
        public AresG2Couette ConnectedGeometry
        {
            // Null unless the geometry is an AresG2Couette. CopyValuesFromGeometry and the
            // selection and bob-type handlers use it without a null test, so the page needs that
            // type.
            get { return pageSettings.Geometry as AresG2Couette; }
        }

        #endregion Properties

        #region Methods

        // Public Methods

        /// <summary>
        /// Check whether the page is valid.
        /// </summary>
        /// <returns>True if the page is valid.</returns>
        public bool CheckPageIsValid()
        {
           // Raises Validating on each selectable, visible child and returns false if any handler
           // cancels. Gap or environmental controls that have been hidden are skipped.
           return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Copies values from the Geometry object into the fields on this page.
        /// </summary>
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Copies values from the Geometry object into the fields on this page.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // All three settings must be assigned before the controls can be filled from the
            // geometry.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Set before any control changes so that the event handlers the copies trigger do
            // nothing; it is cleared at the end of the method.
            initializing = true;

            GeometryPageHelper.CopyDimensionFromGeometry(TextBoxBobDiameter, unitsBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, ConcentricCylinders.BobLengthDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter, unitsCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, toolTip1);
            // Copies the gap value and also applies the geometry's ShowGap and EnableGap flags to
            // the gap controls.
            CopyGapValue();

            GeometryPageHelper.CopyMiscellaneousFromGeometry(TextBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings, toolTip1);

            GeometryPageHelper.CopyMiscellaneousFromGeometry(ComboBoxMaterial, ConnectedGeometry.MaterialDefinition, pageSettings);
            // When the geometry's material selects no entry, the second entry is used as the
            // default when at least two exist.
            const int defaultSelection = 1;
            // For example, if the geometry's material matches no entry, SelectedIndex is -1. With
            // 3 items, index 1 is selected. Because initializing is true, the SelectedIndexChanged
            // handler will not store it, so the next line writes it to the geometry itself.
            if (ComboBoxMaterial.SelectedIndex < 0 && ComboBoxMaterial.Items.Count > defaultSelection) 
            {
                ComboBoxMaterial.SelectedIndex = defaultSelection;
                ConnectedGeometry.Material = ComboBoxMaterial.SelectedIndex;
            }
            
            // Visibility is always set, but the list is filled only when the controls are shown.
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);
            if (ConnectedGeometry.ShowEnvironmentalSystem)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(ComboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, pageSettings);
            }

            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString();
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

            // Any bob type other than PressureCellDin checks the Vane button. Both buttons are set
            // while initializing is true, so their handlers do not call SetDimension.
            bool isPressureCellDin = ConnectedGeometry.LocalBobType == AresG2Couette.AresG2BobType.PressureCellDin;
            radioButtonDIN.Checked = isPressureCellDin;
            radioButtonVane.Checked = !isPressureCellDin;
            initializing = false;
        }

        // Private Methods

        /// <summary>
        /// Displays or hides the environmental system controls.
        /// </summary>
        /// <param name="show">True to show the environmental system controls.</param>
        private void PanelEnvironmentalSystemVisible(bool show)
        {
            // The chained assignment gives the combo box and its label the same visibility.
            ComboBoxEnvironmentalSystem.Visible = LabelEnvironmentalSystem.Visible = show;
        }

        /// <summary>
        /// Displays or hides the gap controls.
        /// </summary>
        /// <param name="show">True to show the gap controls.</param>
        private void PanelGapVisible(bool show)
        {
            textBoxGap.Visible = unitsGap.Visible = labelGap.Visible = show;
        }

        /// <summary>
        /// Enables the gap controls.
        /// </summary>
        /// <param name="enable">True to enable the gap controls.</param>
        private void PanelGapEnabled(bool enable)
        {
            textBoxGap.Enabled = unitsGap.Enabled = labelGap.Enabled = enable;
        }

        /// <summary>
        /// Copies the gap specific information from the geometry
        /// object to the display on this page.
        /// </summary>
        private void CopyGapValue()
        {
            // Re-reads the gap from the geometry, then shows or enables the gap row according to
            // the geometry's current flags.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConcentricCylinders.GapDimension, pageSettings, toolTip1);
            PanelGapVisible(ConnectedGeometry.ShowGap);
            PanelGapEnabled(ConnectedGeometry.EnableGap);
        }

        private void TextBoxBobDiameter_Validating(object sender, CancelEventArgs e)
        {
            // Validation is skipped while the page is filling itself.
            if (initializing) { return; }

            GeometryPageHelper.ValidatingDimension(TextBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBobDiameter_Validated(object sender, EventArgs e)
        {
            // Commits the bob diameter, then revalidates the cup diameter against it. The fresh
            // CancelEventArgs is discarded, so any problem only appears through errorProvider and
            // does not block focus. Last, the gap display and its visibility and enabled state are
            // refreshed from the geometry.
            GeometryPageHelper.ValidatedDimension(TextBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings);
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, TextBoxBobDiameter, cancelEventArgs, errorProvider);
            CopyGapValue();
        }

        private void textBoxLength_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { return; }

            // Bob length has no cross-checks, unlike the two diameters.
            GeometryPageHelper.ValidatingDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLength_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLength, ConcentricCylinders.BobLengthDimension, pageSettings);
        }

        private void textBoxCupDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { return; }

            GeometryPageHelper.ValidatingDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxCupDiameter_Validated(object sender, EventArgs e)
        {
            // Commits the cup diameter, then revalidates the bob diameter the same way the bob
            // handler revalidates the cup. This handler does not refresh the gap display.
            GeometryPageHelper.ValidatedDimension(textBoxCupDiameter, ConcentricCylinders.CupDiameterDimension, pageSettings);
            CancelEventArgs cancelEventArgs = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(TextBoxBobDiameter, ConcentricCylinders.BobDiameterDimension, pageSettings, textBoxCupDiameter, cancelEventArgs, errorProvider);
        }

        private void textBoxGap_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { return; }

            // The gap is validated only when its controls are visible, because ValidateChildren
            // skips hidden children.
            GeometryPageHelper.ValidatingDimension(textBoxGap, ConcentricCylinders.GapDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxGap_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, ConcentricCylinders.GapDimension, pageSettings);
        }

        private void TextBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { return; }

            // The loading gap is defined as a miscellaneous definition rather than a dimension, so
            // the Miscellaneous helper pair is used.
            GeometryPageHelper.ValidatingMiscellaneous(TextBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistance_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(TextBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings);
        }

        private void ComboBoxMaterial_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                // The selected index is stored as the material value as it is, with no mapping.
                ConnectedGeometry.Material = ComboBoxMaterial.SelectedIndex;
            }
        }

        private void ComboBoxEnvironmentalSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!initializing)
            {
                // As with material, the combo box index is the value stored in the geometry.
                ConnectedGeometry.GeometryEnvironmentalSystem = ComboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        private void vaneBobButtonCheckedChanged(object sender, EventArgs e)
        {
            // Moving the selection raises CheckedChanged on both buttons. Only the button that has
            // just become checked gets past this test, so SetDimension runs once per change.
            if (initializing || !radioButtonVane.Checked) { return; }

            Trace.WriteLine("Vane bob radio button checked.");
            // Writes 4d to the bob type scalar; the DIN handler writes 3d. CopyValuesFromGeometry
            // reads these back through LocalBobType.
            ConnectedGeometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, 4d);
        }

        private void dinBobButtonCheckedChanged(object sender, EventArgs e)
        {
            if (initializing || !radioButtonDIN.Checked) { return; }

            Trace.WriteLine("DIN bob radio button checked.");
            ConnectedGeometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, 3d);
        }
        
        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns errorProvider and toolTip1, so disposing it releases both.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            labelSerialNumber = new Label();
            panelSerialNumber = new FlowLayoutPanel();
            label1 = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            labelBobDiameter = new Label();
            labelLength = new Label();
            LabelCupDiameter = new Label();
            labelGap = new Label();
            LabelBackoffDistance = new Label();
            LabelMaterial = new Label();
            ComboBoxEnvironmentalSystem = new ComboBox();
            ComboBoxMaterial = new ComboBox();
            TextBoxBackoffDistance = new TextBox();
            unitsBackoffDistance = new Label();
            unitsGap = new Label();
            textBoxGap = new TextBox();
            unitsCupDiameter = new Label();
            textBoxCupDiameter = new TextBox();
            textBoxLength = new TextBox();
            unitsLength = new Label();
            TextBoxBobDiameter = new TextBox();
            unitsBobDiameter = new Label();
            LabelEnvironmentalSystem = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            radioButtonDIN = new RadioButton();
            radioButtonVane = new RadioButton();
            errorProvider = new ErrorProvider(components);
            toolTip1 = new ToolTip(components);
            panelSerialNumber.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)(errorProvider)).BeginInit();
            SuspendLayout();
            // 
            // labelSerialNumber
            // 
            labelSerialNumber.AutoSize = true;
            labelSerialNumber.ImeMode = ImeMode.NoControl;
            labelSerialNumber.Location = new Point(90, 0);
            labelSerialNumber.Name = "labelSerialNumber";
            labelSerialNumber.Size = new Size(35, 13);
            labelSerialNumber.TabIndex = 1;
            labelSerialNumber.Text = "label2";
            // 
            // panelSerialNumber
            // 
            panelSerialNumber.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            panelSerialNumber.AutoSize = true;
            panelSerialNumber.Controls.Add(label1);
            panelSerialNumber.Controls.Add(labelSerialNumber);
            panelSerialNumber.Location = new Point(3, 236);
            panelSerialNumber.Name = "panelSerialNumber";
            panelSerialNumber.Size = new Size(377, 20);
            panelSerialNumber.TabIndex = 4;
            panelSerialNumber.WrapContents = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.ImeMode = ImeMode.NoControl;
            label1.Location = new Point(3, 0);
            label1.Name = "label1";
            label1.Size = new Size(81, 13);
            label1.TabIndex = 0;
            label1.Text = "Serial number is";
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.AutoSize = true;
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(labelBobDiameter, 0, 1);
            tableLayoutPanel1.Controls.Add(labelLength, 0, 2);
            tableLayoutPanel1.Controls.Add(LabelCupDiameter, 0, 3);
            tableLayoutPanel1.Controls.Add(labelGap, 0, 4);
            tableLayoutPanel1.Controls.Add(LabelBackoffDistance, 0, 5);
            tableLayoutPanel1.Controls.Add(LabelMaterial, 0, 6);
            tableLayoutPanel1.Controls.Add(ComboBoxEnvironmentalSystem, 1, 7);
            tableLayoutPanel1.Controls.Add(ComboBoxMaterial, 1, 6);
            tableLayoutPanel1.Controls.Add(TextBoxBackoffDistance, 1, 5);
            tableLayoutPanel1.Controls.Add(unitsBackoffDistance, 2, 5);
            tableLayoutPanel1.Controls.Add(unitsGap, 2, 4);
            tableLayoutPanel1.Controls.Add(textBoxGap, 1, 4);
            tableLayoutPanel1.Controls.Add(unitsCupDiameter, 2, 3);
            tableLayoutPanel1.Controls.Add(textBoxCupDiameter, 1, 3);
            tableLayoutPanel1.Controls.Add(textBoxLength, 1, 2);
            tableLayoutPanel1.Controls.Add(unitsLength, 2, 2);
            tableLayoutPanel1.Controls.Add(TextBoxBobDiameter, 1, 1);
            tableLayoutPanel1.Controls.Add(unitsBobDiameter, 2, 1);
            tableLayoutPanel1.Controls.Add(LabelEnvironmentalSystem, 0, 7);
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Location = new Point(3, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 8;
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(275, 214);
            tableLayoutPanel1.TabIndex = 3;
            // 
            // labelBobDiameter
            // 
            labelBobDiameter.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            labelBobDiameter.AutoSize = true;
            labelBobDiameter.ImeMode = ImeMode.NoControl;
            labelBobDiameter.Location = new Point(3, 36);
            labelBobDiameter.Name = "labelBobDiameter";
            labelBobDiameter.Size = new Size(69, 13);
            labelBobDiameter.TabIndex = 1;
            labelBobDiameter.Text = "&Bob diameter";
            // 
            // labelLength
            // 
            labelLength.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            labelLength.AutoSize = true;
            labelLength.ImeMode = ImeMode.NoControl;
            labelLength.Location = new Point(3, 62);
            labelLength.Name = "labelLength";
            labelLength.Size = new Size(58, 13);
            labelLength.TabIndex = 4;
            labelLength.Text = "Bob &length";
            // 
            // LabelCupDiameter
            // 
            LabelCupDiameter.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            LabelCupDiameter.AutoSize = true;
            LabelCupDiameter.ImeMode = ImeMode.NoControl;
            LabelCupDiameter.Location = new Point(3, 88);
            LabelCupDiameter.Name = "LabelCupDiameter";
            LabelCupDiameter.Size = new Size(69, 13);
            LabelCupDiameter.TabIndex = 7;
            LabelCupDiameter.Text = "&Cup diameter";
            // 
            // labelGap
            // 
            labelGap.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            labelGap.AutoSize = true;
            labelGap.ImeMode = ImeMode.NoControl;
            labelGap.Location = new Point(3, 114);
            labelGap.Name = "labelGap";
            labelGap.Size = new Size(74, 13);
            labelGap.TabIndex = 10;
            labelGap.Text = "Operating &gap";
            // 
            // LabelBackoffDistance
            // 
            LabelBackoffDistance.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            LabelBackoffDistance.AutoSize = true;
            LabelBackoffDistance.ImeMode = ImeMode.NoControl;
            LabelBackoffDistance.Location = new Point(3, 140);
            LabelBackoffDistance.Name = "LabelBackoffDistance";
            LabelBackoffDistance.Size = new Size(66, 13);
            LabelBackoffDistance.TabIndex = 13;
            LabelBackoffDistance.Text = "Loading ga&p";
            // 
            // LabelMaterial
            // 
            LabelMaterial.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            LabelMaterial.AutoSize = true;
            LabelMaterial.ImeMode = ImeMode.NoControl;
            LabelMaterial.Location = new Point(3, 167);
            LabelMaterial.Name = "LabelMaterial";
            LabelMaterial.Size = new Size(65, 13);
            LabelMaterial.TabIndex = 16;
            LabelMaterial.Text = "Bob &material";
            // 
            // ComboBoxEnvironmentalSystem
            // 
            tableLayoutPanel1.SetColumnSpan(ComboBoxEnvironmentalSystem, 2);
            ComboBoxEnvironmentalSystem.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboBoxEnvironmentalSystem.FormattingEnabled = true;
            ComboBoxEnvironmentalSystem.ItemHeight = 13;
            ComboBoxEnvironmentalSystem.Location = new Point(118, 190);
            ComboBoxEnvironmentalSystem.Name = "ComboBoxEnvironmentalSystem";
            ComboBoxEnvironmentalSystem.Size = new Size(154, 21);
            ComboBoxEnvironmentalSystem.TabIndex = 19;
            ComboBoxEnvironmentalSystem.SelectedIndexChanged += new EventHandler(ComboBoxEnvironmentalSystem_SelectedIndexChanged);
            // 
            // ComboBoxMaterial
            // 
            tableLayoutPanel1.SetColumnSpan(ComboBoxMaterial, 2);
            ComboBoxMaterial.DropDownStyle = ComboBoxStyle.DropDownList;
            ComboBoxMaterial.FormattingEnabled = true;
            ComboBoxMaterial.ItemHeight = 13;
            ComboBoxMaterial.Location = new Point(118, 163);
            ComboBoxMaterial.Name = "ComboBoxMaterial";
            ComboBoxMaterial.Size = new Size(154, 21);
            ComboBoxMaterial.TabIndex = 17;
            ComboBoxMaterial.SelectedIndexChanged += new EventHandler(ComboBoxMaterial_SelectedIndexChanged);
            // 
            // TextBoxBackoffDistance
            // 
            TextBoxBackoffDistance.Location = new Point(118, 137);
            TextBoxBackoffDistance.Name = "TextBoxBackoffDistance";
            TextBoxBackoffDistance.Size = new Size(94, 20);
            TextBoxBackoffDistance.TabIndex = 14;
            TextBoxBackoffDistance.Validating += new CancelEventHandler(TextBoxBackoffDistance_Validating);
            TextBoxBackoffDistance.Validated += new EventHandler(TextBoxBackoffDistance_Validated);
            // 
            // unitsBackoffDistance
            // 
            unitsBackoffDistance.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            unitsBackoffDistance.AutoSize = true;
            unitsBackoffDistance.ImeMode = ImeMode.NoControl;
            unitsBackoffDistance.Location = new Point(218, 140);
            unitsBackoffDistance.Name = "unitsBackoffDistance";
            unitsBackoffDistance.Size = new Size(53, 13);
            unitsBackoffDistance.TabIndex = 15;
            unitsBackoffDistance.Text = "<<units>>";
            // 
            // unitsGap
            // 
            unitsGap.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            unitsGap.AutoSize = true;
            unitsGap.ImeMode = ImeMode.NoControl;
            unitsGap.Location = new Point(218, 114);
            unitsGap.Name = "unitsGap";
            unitsGap.Size = new Size(53, 13);
            unitsGap.TabIndex = 12;
            unitsGap.Text = "<<units>>";
            // 
            // textBoxGap
            // 
            textBoxGap.Location = new Point(118, 111);
            textBoxGap.Name = "textBoxGap";
            textBoxGap.Size = new Size(94, 20);
            textBoxGap.TabIndex = 11;
            textBoxGap.Validating += new CancelEventHandler(textBoxGap_Validating);
            textBoxGap.Validated += new EventHandler(textBoxGap_Validated);
            // 
            // unitsCupDiameter
            // 
            unitsCupDiameter.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            unitsCupDiameter.AutoSize = true;
            unitsCupDiameter.ImeMode = ImeMode.NoControl;
            unitsCupDiameter.Location = new Point(218, 88);
            unitsCupDiameter.Name = "unitsCupDiameter";
            unitsCupDiameter.Size = new Size(53, 13);
            unitsCupDiameter.TabIndex = 9;
            unitsCupDiameter.Text = "<<units>>";
            // 
            // textBoxCupDiameter
            // 
            textBoxCupDiameter.Location = new Point(118, 85);
            textBoxCupDiameter.Name = "textBoxCupDiameter";
            textBoxCupDiameter.Size = new Size(94, 20);
            textBoxCupDiameter.TabIndex = 8;
            textBoxCupDiameter.Validating += new CancelEventHandler(textBoxCupDiameter_Validating);
            textBoxCupDiameter.Validated += new EventHandler(textBoxCupDiameter_Validated);
            // 
            // textBoxLength
            // 
            textBoxLength.Location = new Point(118, 59);
            textBoxLength.Name = "textBoxLength";
            textBoxLength.Size = new Size(94, 20);
            textBoxLength.TabIndex = 5;
            textBoxLength.Validating += new CancelEventHandler(textBoxLength_Validating);
            textBoxLength.Validated += new EventHandler(textBoxLength_Validated);
            // 
            // unitsLength
            // 
            unitsLength.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            unitsLength.AutoSize = true;
            unitsLength.ImeMode = ImeMode.NoControl;
            unitsLength.Location = new Point(218, 62);
            unitsLength.Name = "unitsLength";
            unitsLength.Size = new Size(53, 13);
            unitsLength.TabIndex = 6;
            unitsLength.Text = "<<units>>";
            // 
            // TextBoxBobDiameter
            // 
            TextBoxBobDiameter.Location = new Point(118, 33);
            TextBoxBobDiameter.Name = "TextBoxBobDiameter";
            TextBoxBobDiameter.Size = new Size(94, 20);
            TextBoxBobDiameter.TabIndex = 2;
            TextBoxBobDiameter.Validating += new CancelEventHandler(TextBoxBobDiameter_Validating);
            TextBoxBobDiameter.Validated += new EventHandler(TextBoxBobDiameter_Validated);
            // 
            // unitsBobDiameter
            // 
            unitsBobDiameter.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            unitsBobDiameter.AutoSize = true;
            unitsBobDiameter.ImeMode = ImeMode.NoControl;
            unitsBobDiameter.Location = new Point(218, 36);
            unitsBobDiameter.Name = "unitsBobDiameter";
            unitsBobDiameter.Size = new Size(53, 13);
            unitsBobDiameter.TabIndex = 3;
            unitsBobDiameter.Text = "<<units>>";
            // 
            // LabelEnvironmentalSystem
            // 
            LabelEnvironmentalSystem.Anchor = ((AnchorStyles)((AnchorStyles.Left)));
            LabelEnvironmentalSystem.AutoSize = true;
            LabelEnvironmentalSystem.ImeMode = ImeMode.NoControl;
            LabelEnvironmentalSystem.Location = new Point(3, 194);
            LabelEnvironmentalSystem.Name = "LabelEnvironmentalSystem";
            LabelEnvironmentalSystem.Size = new Size(109, 13);
            LabelEnvironmentalSystem.TabIndex = 18;
            LabelEnvironmentalSystem.Text = "Environmental &system";
            // 
            // flowLayoutPanel1
            // 
            tableLayoutPanel1.SetColumnSpan(flowLayoutPanel1, 3);
            flowLayoutPanel1.Controls.Add(radioButtonDIN);
            flowLayoutPanel1.Controls.Add(radioButtonVane);
            flowLayoutPanel1.Location = new Point(3, 3);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(200, 24);
            flowLayoutPanel1.TabIndex = 20;
            // 
            // radioButtonDIN
            // 
            radioButtonDIN.AutoSize = true;
            radioButtonDIN.Location = new Point(3, 3);
            radioButtonDIN.Name = "radioButtonDIN";
            radioButtonDIN.Size = new Size(44, 17);
            radioButtonDIN.TabIndex = 0;
            radioButtonDIN.TabStop = true;
            radioButtonDIN.Text = "&DIN";
            radioButtonDIN.UseVisualStyleBackColor = true;
            radioButtonDIN.CheckedChanged += new EventHandler(dinBobButtonCheckedChanged);
            // 
            // radioButtonVane
            // 
            radioButtonVane.AutoSize = true;
            radioButtonVane.Location = new Point(53, 3);
            radioButtonVane.Name = "radioButtonVane";
            radioButtonVane.Size = new Size(50, 17);
            radioButtonVane.TabIndex = 1;
            radioButtonVane.TabStop = true;
            radioButtonVane.Text = "&Vane";
            radioButtonVane.UseVisualStyleBackColor = true;
            radioButtonVane.CheckedChanged += new EventHandler(vaneBobButtonCheckedChanged);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // AresG2HSDPCDimensionsPage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelSerialNumber);
            Controls.Add(tableLayoutPanel1);
            Name = "AresG2HSDPCDimensionsPage";
            Size = new Size(388, 266);
            panelSerialNumber.ResumeLayout(false);
            panelSerialNumber.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)(errorProvider)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Methods
    }
}
// ReSharper restore RedundantAssignment
