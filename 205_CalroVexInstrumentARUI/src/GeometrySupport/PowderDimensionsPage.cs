/*
 * A Windows Forms page for viewing and editing the dimensions of a powder geometry: gap, diameter,
 * an optional helix angle, backoff distance, an optional surface, and material, plus a read-only
 * serial number. All state sits in one GeometryPageSettings object, which the Geometry,
 * VariablesHandler and Preferences properties write into and ConnectedGeometry reads back as a
 * PowderGeometryBase. The caller sets those three properties first, then calls
 * CopyValuesFromGeometry to fill the controls while the _initializing flag silences the edit
 * handlers. User edits flow back through Validating and Validated handlers that hand each control
 * and its definition to GeometryPageHelper. AutoFill pushes tag-read values through the same
 * Validated handlers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.GeometryPageHelper;
	
namespace CalroVex.InstrumentARUI.GeometrySupport {
    public class PowderDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage {
        public PowderDimensionsPage() {
            InitializeComponent();
        }

        /// <summary>
        /// The setter casts explicitly, so a non-null value that does not implement
        /// IGeometryScalars throws InvalidCastException. The getter uses "as", so a stored object
        /// that is not an IGeometry reads back as null.
        /// </summary>
        public IGeometry Geometry {
            get {
                return _pageSettings.Geometry as IGeometry;
            }
            set {
                IGeometryScalars iGeometryScalars = (IGeometryScalars) value;
                _pageSettings.Geometry = iGeometryScalars;
            }
        }

        public IVariablesHandler VariablesHandler {
            get {
                return _pageSettings.VariablesHandler;
            }
            set {
                _pageSettings.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences {
            get {
                return _pageSettings.Preferences;
            }
            set {
                _pageSettings.Preferences = value;
            }
        }

        /// <summary>
        /// Always reports the same page type, whatever geometry is attached.
        /// </summary>
        public GeometryPageType PageType {
            get {
                return GeometryPageType.PowderDimensions;
            }
        }

        /// <summary>
        /// Interface entry point; it only forwards to CopyValuesFromGeometry.
        /// </summary>
        public void CopyFromGeometry() {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Copies values from the current Geometry object (and its GeometryDefinition) into the dialog's components.
        /// </summary>
        public void CopyValuesFromGeometry() {
            // Check for null pointers and throw an exception if we find one.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Set the initializing flag to true. Certain events, should they occur due to changing
            // the user interface, will know not copy data back into the object until this method
            // completes execution.
            _initializing = true;

            // Copy the values from the geometry object to the dialog components.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConnectedGeometry.GapDimensionDefinition, _pageSettings, toolTip1);
            // Gap and diameter are always copied. The helix angle row is shown or hidden as a unit
            // from ShowHelixAngle before its value is copied.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxDiameter, unitsDiameter, ConnectedGeometry.DiameterDimensionDefinition, _pageSettings, toolTip1);
            labelHelixAngle.Visible = textBoxHelixAngle.Visible = unitsHelixAngle.Visible = ConnectedGeometry.ShowHelixAngle;
            if (labelHelixAngle.Visible) {
                GeometryPageHelper.CopyDimensionFromGeometry(textBoxHelixAngle, unitsHelixAngle, ConnectedGeometry.HelixAngleDimensionDefinition, _pageSettings, toolTip1);
            }

            // Backoff distance takes its definition from the static RheologyGeometry member rather
            // than from the connected geometry, and uses the Miscellaneous helper rather than the
            // Dimension one.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
            labelSurface.Visible = comboBoxSurface.Visible = ConnectedGeometry.ShowSurface;
            if (ConnectedGeometry.ShowSurface) {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurface, ConnectedGeometry.SurfaceDefinition, _pageSettings,false);
            }
            // The connected geometry must also be a GeometryWithMaterial, or this cast throws
            // InvalidCastException.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ((GeometryWithMaterial) ConnectedGeometry).MaterialDefinition, _pageSettings,false);
            // The serial number is formatted with the current UI culture and is display only; no
            // handler writes it back.
            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;
            // Clear the initializing flag to allow the events to occur that copy data back to the object
            // from the dialog components.
            _initializing = false;
        }

        /// <summary>
        /// ValidateChildren raises Validating on visible, selectable children only, so hidden helix
        /// angle or surface controls are skipped. It returns false if any handler cancels.
        /// _initializing is false here, so the handlers really run.
        /// </summary>
        public bool CheckPageIsValid() {
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        /// <summary>
        /// Used to copy the geometry coding entry into the dialog. This transfers information obtained via an rfid tag (from a coded geometry) that was read
        /// in prior to this dialog being created and then used to create the geometry object.
        /// </summary>
        /// <param name="codingEntry">Object that was built from the rfid read, containing geometry information.</param>
        public void AutoFill(GeometryCodingEntry codingEntry) {
            // A null entry, an entry for another geometry type, or a disposable entry leaves the
            // page and geometry unchanged.
            if ( ( codingEntry == null ) || ( codingEntry.GetFormGeometryType() != ConnectedGeometry.Type ) || ( codingEntry.Disposable ) ) {
                return;
            }

            // DimensionA is read as the diameter, and NaN means no value. The value is formatted
            // through the diameter definition and written into the box. The Validated handler is
            // then called directly to store it, so the Validating check and its errorProvider
            // message are bypassed.
            double diameter = codingEntry.DimensionA;
            if (!double.IsNaN(diameter)) {
                string diameterString = null;
                GeometryPageHelper.ConvertValueToText(diameter, ConnectedGeometry.DiameterDimensionDefinition, _pageSettings, out diameterString);
                this.textBoxDiameter.Text = diameterString;
                this.textBoxDiameter_Validated(null,null);
            }

            // DimensionB arrives in degrees and is stored in radians, e.g. 45 * π/180 ≈ 0.7854. A
            // NaN input stays NaN after the multiplication, so the NaN test on the product still
            // catches it.
            const double degToRad = Math.PI/180;
            double angleInRad = codingEntry.DimensionB * degToRad;
            if ( (ConnectedGeometry.ShowHelixAngle) && ( !double.IsNaN(angleInRad) ) ) {

                string angleString = null;
                GeometryPageHelper.ConvertValueToText(angleInRad, ConnectedGeometry.HelixAngleDimensionDefinition, _pageSettings, out angleString);
                this.textBoxHelixAngle.Text = angleString;
                this.textBoxHelixAngle_Validated(null,null);
            }

            // look up the material index from the rfid and use it as the position in the materials dropdown
            int materialIndex = codingEntry.GetMaterialIndex();
            // The material index is used directly as the dropdown position, so -1 or anything past
            // the item count leaves the selection alone. Setting SelectedIndex raises
            // SelectedIndexChanged, which writes the material into the geometry.
            if ((materialIndex >= 0) && (materialIndex < comboBoxMaterial.Items.Count) ) {
                comboBoxMaterial.SelectedIndex = materialIndex;
            }
        }

        /// <summary>
        /// Single shared holder for geometry, variables handler and preferences. Every helper call
        /// receives it, so it is created once with the page and never replaced.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// Explicit cast: a stored geometry that is not a PowderGeometryBase throws here, and every
        /// handler below goes through this property.
        /// </summary>
        public PowderGeometryBase ConnectedGeometry {
            get {
                return (PowderGeometryBase) _pageSettings.Geometry;
            }
        }

        /// <summary>
        /// While CopyValuesFromGeometry is filling the controls, validation is skipped. Otherwise
        /// the helper checks the text against the diameter definition and may cancel the event and
        /// set an errorProvider message.
        /// </summary>
        private void textBoxDiameter_Validating(object sender, CancelEventArgs e) {
            if ( _initializing ) {
                return;
            }
            ValidatingDimension(textBoxDiameter, ConnectedGeometry.DiameterDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Runs only after Validating succeeded, or when AutoFill calls it directly. It is not
        /// gated by _initializing and writes the box value back into the geometry.
        /// </summary>
        private void textBoxDiameter_Validated(object sender, EventArgs e) {
            ValidatedDimension(textBoxDiameter, ConnectedGeometry.DiameterDimensionDefinition, _pageSettings);
        }

        private void TextBoxGapValidating(object sender, CancelEventArgs e) {
            if ( _initializing ) {
                return;
            }
            ValidatingDimension(textBoxGap, ConnectedGeometry.GapDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxGapValidated(object sender, EventArgs e) {
            ValidatedDimension(textBoxGap, ConnectedGeometry.GapDimensionDefinition, _pageSettings);
        }

        /// <summary>
        /// Backoff distance is validated and stored through the Miscellaneous helpers, matching how
        /// CopyValuesFromGeometry filled it.
        /// </summary>
        private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e) {
            if ( _initializing ) {
                return;
            }
            ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e) {
            ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void textBoxHelixAngle_Validating(object sender, CancelEventArgs e) {
            if ( _initializing ) {
                return;
            }
            ValidatingDimension(textBoxHelixAngle, ConnectedGeometry.HelixAngleDimensionDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void textBoxHelixAngle_Validated(object sender, EventArgs e) {
            ValidatedDimension(textBoxHelixAngle, ConnectedGeometry.HelixAngleDimensionDefinition, _pageSettings);
        }

        /// <summary>
        /// The surface is stored as the raw dropdown index, so item order must match the geometry's
        /// surface numbering. Changes during initialization are ignored.
        /// </summary>
        private void comboBoxSurface_SelectedIndexChanged(object sender, EventArgs e) {
            if ( _initializing ) {
                return;
            }
            ConnectedGeometry.Surface = comboBoxSurface.SelectedIndex;
        }

        /// <summary>
        /// Same pattern as surface: the raw material index goes into the geometry, which is also
        /// the index AutoFill selects from the coding entry.
        /// </summary>
        private void comboBoxMaterial_SelectedIndexChanged(object sender, EventArgs e) {
            if ( _initializing ) {
                return;
            }
            ((GeometryWithMaterial) (ConnectedGeometry)).Material = comboBoxMaterial.SelectedIndex;
        }
        #region Private members
        /// <summary>
        /// Indicates whether the data is initializing.
        /// </summary>
        private bool _initializing;
        #endregion Private members
        #region Dispose
        /// <summary>
        /// components owns errorProvider and toolTip1, so disposing it releases them. The base call
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion Dispose

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowderDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelGap = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.unitsGap = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.textBoxDiameter = new System.Windows.Forms.TextBox();
            this.unitsDiameter = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.labelHelixAngle = new System.Windows.Forms.Label();
            this.textBoxHelixAngle = new System.Windows.Forms.TextBox();
            this.labelSurface = new System.Windows.Forms.Label();
            this.comboBoxSurface = new System.Windows.Forms.ComboBox();
            this.unitsHelixAngle = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelSerialNumber.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelGap
            // 
            resources.ApplyResources(this.labelGap, "labelGap");
            this.labelGap.Name = "labelGap";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxGapValidating);
            this.textBoxGap.Validated += new System.EventHandler(this.TextBoxGapValidated);
            // 
            // unitsGap
            // 
            resources.ApplyResources(this.unitsGap, "unitsGap");
            this.unitsGap.Name = "unitsGap";
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxBackoffDistanceValidating);
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.TextBoxBackoffDistanceValidated);
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // labelDiameter
            // 
            resources.ApplyResources(this.labelDiameter, "labelDiameter");
            this.labelDiameter.Name = "labelDiameter";
            // 
            // textBoxDiameter
            // 
            resources.ApplyResources(this.textBoxDiameter, "textBoxDiameter");
            this.textBoxDiameter.Name = "textBoxDiameter";
            this.textBoxDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxDiameter_Validating);
            this.textBoxDiameter.Validated += new System.EventHandler(this.textBoxDiameter_Validated);
            // 
            // unitsDiameter
            // 
            resources.ApplyResources(this.unitsDiameter, "unitsDiameter");
            this.unitsDiameter.Name = "unitsDiameter";
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
            this.tableLayoutPanel1.SetColumnSpan(this.panelSerialNumber, 3);
            this.panelSerialNumber.Controls.Add(this.label1);
            this.panelSerialNumber.Controls.Add(this.labelSerialNumber);
            this.panelSerialNumber.Name = "panelSerialNumber";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(this.labelSerialNumber, "labelSerialNumber");
            this.labelSerialNumber.Name = "labelSerialNumber";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelDiameter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDiameter, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.unitsDiameter, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelHelixAngle, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxHelixAngle, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelSurface, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurface, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsHelixAngle, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.panelSerialNumber, 0, 8);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // comboBoxMaterial
            // 
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.comboBoxMaterial_SelectedIndexChanged);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // labelHelixAngle
            // 
            resources.ApplyResources(this.labelHelixAngle, "labelHelixAngle");
            this.labelHelixAngle.Name = "labelHelixAngle";
            // 
            // textBoxHelixAngle
            // 
            resources.ApplyResources(this.textBoxHelixAngle, "textBoxHelixAngle");
            this.textBoxHelixAngle.Name = "textBoxHelixAngle";
            this.textBoxHelixAngle.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxHelixAngle_Validating);
            this.textBoxHelixAngle.Validated += new System.EventHandler(this.textBoxHelixAngle_Validated);
            // 
            // labelSurface
            // 
            resources.ApplyResources(this.labelSurface, "labelSurface");
            this.labelSurface.Name = "labelSurface";
            // 
            // comboBoxSurface
            // 
            resources.ApplyResources(this.comboBoxSurface, "comboBoxSurface");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurface, 2);
            this.comboBoxSurface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurface.FormattingEnabled = true;
            this.comboBoxSurface.Name = "comboBoxSurface";
            this.comboBoxSurface.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurface_SelectedIndexChanged);
            // 
            // unitsHelixAngle
            // 
            resources.ApplyResources(this.unitsHelixAngle, "unitsHelixAngle");
            this.unitsHelixAngle.Name = "unitsHelixAngle";
            // 
            // PowderDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PowderDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
	
        }
        #endregion Component Designer generated code

        /// <summary>
        /// Receives the messages set by the Validating helpers for the text box that failed.
        /// </summary>
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        /// <summary>
        /// Container created in InitializeComponent; it is what Dispose releases.
        /// </summary>
        private IContainer components = null;
        private Label labelGap;
        private TextBox textBoxGap;
        private Label unitsGap;
        private TextBox textBoxBackoffDistance;
        private Label unitsBackoffDistance;
        private Label labelBackoffDistance;
        private Label labelDiameter;
        private TextBox textBoxDiameter;
        private Label unitsDiameter;
        private FlowLayoutPanel panelSerialNumber;
        private Label label1;
        private Label labelSerialNumber;
        private TableLayoutPanel tableLayoutPanel1;
        private Label labelSurface;
        private ComboBox comboBoxSurface;
        private Label labelHelixAngle;
        private TextBox textBoxHelixAngle;
        private Label unitsHelixAngle;
        private ComboBox comboBoxMaterial;
        private Label labelMaterial;
    }
}
