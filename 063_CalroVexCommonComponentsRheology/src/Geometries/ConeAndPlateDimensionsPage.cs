/*
 * Edits the dimensions of a cone-and-plate geometry in a Windows Forms control: diameter, cone
 * angle, gap, trim gap, backoff distance, material, environmental system, surface finish, solvent
 * trap and disposable flags. The geometry, variables handler and preferences are all kept in one
 * GeometryPageSettings object, and that object is handed to every GeometryPageHelper call.
 * CopyValuesFromGeometry fills the controls while _initializing is set, so that most change
 * handlers do not write back. Later edits reach the geometry through the Validating/Validated and
 * change handlers. AutoFill sets controls from a GeometryCodingEntry and then calls the Validated
 * handlers directly.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using CalroVex.Utils;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    /// <summary>
    /// User interface for Cone-n-Plate dimensions
    /// </summary>
    public class ConeAndPlateDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
    {
        /// <summary>
        /// Diameter choices offered in the diameter combo, each written as a whole number over 1000
        /// (8/1000 = 0.008); used unless the current instrument is a BoundaryForceRheometer.
        /// </summary>
        private static readonly double[] AvailableDiameters = new[] { 8.0 / 1000.0, 20.0 / 1000.0, 25.0 / 1000.0, 40.0 / 1000.0, 50.0 / 1000.0, 60.0 / 1000.0 };
        /// <summary>
        /// Same list without the 60/1000 entry, offered when the instrument type is
        /// BoundaryForceRheometer.
        /// </summary>
        private static readonly double[] AvailableDiametersBqr = new[] { 8.0 / 1000.0, 20.0 / 1000.0, 25.0 / 1000.0, 40.0 / 1000.0, 50.0 / 1000.0 };

        /// <summary>
        /// Three angle choices, each passed through RheologyGeometry.RadiansToSeconds; used when
        /// the "Angle" preference is anything other than "degreesminutesseconds".
        /// </summary>
        private static readonly double[] AvailableAnglesRadians = new double[] { RheologyGeometry.RadiansToSeconds(0.02), RheologyGeometry.RadiansToSeconds(0.04), RheologyGeometry.RadiansToSeconds(0.1) };
        /// <summary>
        /// Four angle choices used as-is when the "Angle" preference equals
        /// "degreesminutesseconds".
        /// </summary>
        private static readonly double[] AvailableAnglesDegrees = new double[] { 1800d, 3600d, 7200d, 14400d };

        /// <summary>
        /// Holds Geometry, VariablesHandler and Preferences; the properties below read and write
        /// it, and every helper call receives it.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// True only while CopyValuesFromGeometry fills the controls; the SelectedIndexChanged,
        /// Validating, surface-finish and solvent-trap handlers test it and do nothing while it is
        /// set.
        /// </summary>
        private bool _initializing;
        private IContainer components = null;
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        private Label labelDiameter;
        private ComboBox comboBoxDiameter;
        private Label unitsDiameter;
        private Label labelAngle;
        private Label labelMaterial;
        private Label unitsAngle;
        private ComboBox comboBoxMaterial;
        private ComboBox comboBoxAngle;
        private Label labelGap;
        private TextBox textBoxGap;
        private Label unitsGap;
        private TextBox textBoxBackoffDistance;
        private Label unitsBackoffDistance;
        private Label labelBackoffDistance;
        private FlowLayoutPanel panelSerialNumber;
        private Label label1;
        private Label labelSerialNumber;
        private ComboBox comboBoxEnvironmentalSystem;
        private Label labelEnvironmentalSystem;
        private TextBox textBoxTrimGap;
        private Label unitsTrimGap;
        private Label labelTrimGap;
        private TableLayoutPanel tableLayoutPanel1;
        private CheckBox checkBoxDisposable;
        private CheckBox checkBoxSolventTrap;
        private Label labelSurfaceFinish;
        private ComboBox comboBoxSurfaceFinish;


        /// <summary>
        /// Initializes a new instance of the <see cref="ConeAndPlateDimensionsPage" /> class.
        /// </summary>
        public ConeAndPlateDimensionsPage()
        {
            // Creates the controls and wires their events; the controls stay empty until the three
            // settings are assigned and CopyValuesFromGeometry runs.
            InitializeComponent();
        }

        #region From the IGeometryPage interface

        /// <summary>
        /// Gets or sets the IGeometry that is connected to this page.
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                // Yields null when no geometry is stored or the stored object does not implement
                // IGeometry.
                return _pageSettings.Geometry as IGeometry;
            }

            set
            {
                // A value that does not implement IGeometryScalars becomes null here and goes to
                // CheckParameter.ForNull before anything is stored.
                var geom = value as IGeometryScalars;
                CheckParameter.ForNull(geom, null);
                _pageSettings.Geometry = geom;
            }
        }

        /// <summary>
        /// Gets or sets the VariablesHandler that is used for connected to this page.
        /// </summary>
        /// <value>
        /// Represents the IVariablesHandler that is used for connected to this page.
        /// </value>
        public IVariablesHandler VariablesHandler
        {
            get
            {
                return _pageSettings.VariablesHandler;
            }

            set
            {
                _pageSettings.VariablesHandler = value;
            }
        }

        /// <summary>
        /// Gets or sets the preferences.
        /// </summary>
        /// <value>
        /// Represents the IVariablePreferences that is connected to this page.
        /// </value>
        public IVariablePreferences Preferences
        {
            get
            {
                return _pageSettings.Preferences;
            }

            set
            {
                _pageSettings.Preferences = value;
            }
        }

        /// <summary>
        /// Gets the type of the page.
        /// </summary>
        /// <value>
        /// The page type.
        /// </value>
        public GeometryPageType PageType
        {
            get
            {
                // Always Dimensions for this page.
                return GeometryPageType.Dimensions;
            }
        }

        /// <summary>
        /// Copies the values from geometry.
        /// </summary>
        public void CopyFromGeometry()
        {
            // Interface entry point; all the work is in CopyValuesFromGeometry.
            CopyValuesFromGeometry();
        }

        #endregion

        #region IPageHandling

        /// <summary>
        /// Copies the values from geometry.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // Geometry, VariablesHandler and Preferences must all be assigned before this call;
            // each is passed to CheckParameter.ForNull in turn.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // Example: Preferences["Angle"] of "degreesminutesseconds" selects the four-entry
            // list; any other string selects the three-entry converted list.
            double[] availableAngles = Preferences["Angle"] == "degreesminutesseconds"
                ? AvailableAnglesDegrees
                : AvailableAnglesRadians;

            // Set before any control is filled so that the change handlers guarded by this flag do
            // not push the values being loaded back into the geometry.
            _initializing = true;

            // If MainApp.App does not implement IHasInstrument, app is null and the instrument is
            // treated as not BoundaryForceRheometer, so the full diameter list is used.
            var app = MainApp.App as IHasInstrument;
            var isInstrumentBqr = app != null && app.Instrument.InstrumentType == InstrumentType.BoundaryForceRheometer;
            var availableDiameters = isInstrumentBqr ? AvailableDiametersBqr : AvailableDiameters;

            // Fills the diameter combo from the chosen list and sets its units label and tooltip
            // through the shared page settings.
            GeometryPageHelper.CopyDimensionFromGeometry(comboBoxDiameter,
                unitsDiameter, availableDiameters, ConeAndPlate.DiameterDimension,
                _pageSettings, toolTip1);

            GeometryPageHelper.CopyDimensionFromGeometry(comboBoxAngle,
                unitsAngle, availableAngles, ConeAndPlate.AngleDimension,
                _pageSettings, toolTip1);

            // The gap uses the text-box overload, with no list of choices.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap,
                unitsGap, ConeAndPlate.GapDimension,
                _pageSettings, toolTip1);

            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial,
                ConnectedGeometry.MaterialDefinition,
                _pageSettings, false);

            // Shows or hides the environmental system label and combo before deciding whether to
            // fill them.
            PanelEnvironmentalSystemVisible(ConnectedGeometry.ShowEnvironmentalSystem);

            if (ConnectedGeometry.ShowEnvironmentalSystem)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem,
                    ConnectedGeometry.GeometryEnvironmentalSystemDefinition,
                    _pageSettings, false);
                // On a BoundaryForceRheometer the environmental system is shown but cannot be
                // changed.
                comboBoxEnvironmentalSystem.Enabled = !isInstrumentBqr;
            }

            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish,
                ConnectedGeometry.SurfaceFinishDefinition,
                _pageSettings, false);
            // Setting Checked raises CheckedChanged; the solvent-trap handler skips because
            // _initializing is set, but the disposable handler does not test the flag and writes
            // the same value back to the geometry.
            checkBoxSolventTrap.Checked = ConnectedGeometry.SolventTrap;
            checkBoxDisposable.Checked = ConnectedGeometry.Disposable;

            // Applies the geometry's Show flags to the disposable, solvent trap and surface finish
            // controls.
            SetPanelVisibility();

            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance,
                RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);

            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxTrimGap, unitsTrimGap,
                RheologyGeometry.TrimGapDefinition, _pageSettings, toolTip1);

            // Invariant culture keeps the serial number text the same regardless of the user's
            // locale settings.
            labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(CultureInfo.InvariantCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

            // From here on, user edits and AutoFill changes flow back into the geometry through
            // the handlers.
            _initializing = false;
        }

        /// <summary>
        /// Panel and Environmental System visibility
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private void PanelEnvironmentalSystemVisible(bool show)
        {
            // Label and combo are always toggled together.
            comboBoxEnvironmentalSystem.Visible = labelEnvironmentalSystem.Visible = show;
        }

        /// <summary>
        /// Set Panel Visibility
        /// </summary>
        private void SetPanelVisibility()
        {
            // Also re-run by the environmental system handler after the geometry's environmental
            // system changes.
            checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;
            checkBoxSolventTrap.Visible = ConnectedGeometry.ShowSolventTrap;
            comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            labelSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
        }

        /// <summary>
        /// Checks the page is valid.
        /// </summary>
        /// <returns>True if page is valid, false otherwise</returns>
        public bool CheckPageIsValid()
        {
            // Raises Validating on visible, selectable children only, so hidden controls such as
            // an environmental system combo with ShowEnvironmentalSystem false are not checked;
            // the result is false when any validation fails.
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        /// <summary>
        /// Automatically fills the page using the geometry coding entry.
        /// </summary>
        /// <param name="codingEntry">The <see cref="GeometryCodingEntry" />.</param>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // If the filled value is not of this type, just ignore it
            if (codingEntry == null || codingEntry.GetFormGeometryType() != GeometryType.ConeAndPlate)
            {
                // The page keeps its current values when the entry is null or describes another
                // geometry type.
                return;
            }

            // Diameter
            var diameter = codingEntry.DimensionA;
            // NaN marks a dimension the coding entry does not supply; that control is left as it
            // is.
            if (!double.IsNaN(diameter))
            {
                // Selecting an index programmatically does not raise Validated, so the Validated
                // handler is called directly; those handlers ignore sender and e, so null
                // arguments are accepted.
                GeometryPageHelper.ComboBoxSelectIndex(diameter, comboBoxDiameter, ConeAndPlate.DiameterDimension, _pageSettings);
                ComboBoxDiameterValidated(null, null);
            }

            // Angle
            var angle = codingEntry.DimensionB;
            if (!double.IsNaN(angle))
            {
                // Angle follows the same select-then-validate path as the diameter, using
                // DimensionB.
                GeometryPageHelper.ComboBoxSelectIndex(angle, comboBoxAngle, ConeAndPlate.AngleDimension, _pageSettings);
                ComboBoxAngleValidated(null, null);
            }

            // Gap
            var gap = codingEntry.DimensionC;
            if (!double.IsNaN(gap))
            {
                string gapText;
                // The raw gap is turned into display text in the page's units, placed in the text
                // box and then passed through the Validated path.
                GeometryPageHelper.ConvertValueToText(gap, ConeAndPlate.GapDimension, _pageSettings, out gapText);
                textBoxGap.Text = gapText;
                TextBoxGapValidated(null, null);
            }

            // An in-range material index is selected directly; anything else, for example -1,
            // falls back to index 5. AutoFill does not set _initializing, so the material handler
            // writes the index to the geometry and updates its constants.
            var materialIndex = codingEntry.GetMaterialIndex();
            if (materialIndex >= 0 && materialIndex < comboBoxMaterial.Items.Count)
            {
                comboBoxMaterial.SelectedIndex = materialIndex;
            }
            else
            {
                comboBoxMaterial.SelectedIndex = 5;
            }

            // Surface values are one higher than combo indexes: Surface 1 selects index 0, Surface
            // 3 selects index 2, and Surface 0 gives -1, which falls back to index 4.
            const int surfaceDiff = 1;
            var selectedIndex = (int)codingEntry.Surface - surfaceDiff;
            if (selectedIndex >= 0 && selectedIndex < comboBoxSurfaceFinish.Items.Count)
            {
                comboBoxSurfaceFinish.SelectedIndex = selectedIndex;
            }
            else
            {
                comboBoxSurfaceFinish.SelectedIndex = 4;
            }

            // Each check box changes only when the entry marks that value as set; otherwise the
            // current state is kept.
            if (codingEntry.SolventTrapSet)
            {
                checkBoxSolventTrap.Checked = codingEntry.SolvTrap;
            }

            if (codingEntry.DisposableSet)
            {
                checkBoxDisposable.Checked = codingEntry.Disposable;
            }
        }

        #endregion

        /// <summary>
        /// Gets the connected geometry.
        /// </summary>
        /// <value>
        /// The connected geometry.
        /// </value>
        public ConeAndPlate ConnectedGeometry
        {
            get
            {
                // Null when the stored geometry is not a ConeAndPlate; the event handlers below
                // read and write through this property.
                return _pageSettings.Geometry as ConeAndPlate;
            }
        }

        #region Control Event handler code.

        /// <summary>
        /// Handles the SelectedIndexChanged event of <see cref="comboBoxDiameter" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxDiameterSelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignored while the page is being filled; otherwise the newly selected entry is passed
            // to the helper for the diameter dimension.
            if (!_initializing)
            {
                GeometryPageHelper.NumericComboBoxSelectedIndexChanged(comboBoxDiameter,
                    ConeAndPlate.DiameterDimension, _pageSettings);
                errorProvider.SetError((Control)sender, null); // Clears out any error
            }
        }

        /// <summary>
        /// Handles the Validating event of <see cref="comboBoxDiameter" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void ComboBoxDiameterValidating(object sender, CancelEventArgs e)
        {
            // Logs the text being validated to the trace output before any check runs.
            Trace.WriteLine("comboBoxDiameter_Validating " + comboBoxDiameter.Text);

            if (!_initializing)
            {
                // The helper receives the CancelEventArgs and the errorProvider along with the
                // dimension, so it can report a bad value on this control.
                GeometryPageHelper.ValidatingDimension(comboBoxDiameter,
                    ConeAndPlate.DiameterDimension, _pageSettings, sender, e, errorProvider);
            }
        }

        /// <summary>
        /// Handles the Validated event of <see cref="comboBoxDiameter" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxDiameterValidated(object sender, EventArgs e)
        {
            Trace.WriteLine("comboBoxDiameter_Validated " + comboBoxDiameter.Text);

            // Not guarded by _initializing; AutoFill also calls this with null sender and
            // arguments.
            GeometryPageHelper.ValidatedDimension(comboBoxDiameter,
                ConeAndPlate.DiameterDimension, _pageSettings);
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of <see cref="comboBoxMaterial" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // The combo's index is stored as the material value, then the geometry's default
                // constants are recomputed for it.
                ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
                ConnectedGeometry.UpdateDefaultConstants();
            }
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of <see cref="comboBoxAngle" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxAngleSelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Same handling as the diameter combo, applied to the angle dimension.
                GeometryPageHelper.NumericComboBoxSelectedIndexChanged(comboBoxAngle, ConeAndPlate.AngleDimension, _pageSettings);
                errorProvider.SetError((Control)sender, null); // Clears out any error
            }
        }

        /// <summary>
        /// Handles the Validating event of <see cref="comboBoxAngle" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void ComboBoxAngleValidating(object sender, CancelEventArgs e)
        {
            Trace.WriteLine("comboBoxAngle_Validating " + comboBoxAngle.Text);

            if (!_initializing)
            {
                // Angle text is checked against the angle dimension; the result is reported
                // through errorProvider.
                GeometryPageHelper.ValidatingDimension(comboBoxAngle, ConeAndPlate.AngleDimension, _pageSettings, sender, e, errorProvider);
            }
        }

        /// <summary>
        /// Handles the Validated event of <see cref="comboBoxAngle" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxAngleValidated(object sender, EventArgs e)
        {
            Trace.WriteLine("comboBoxAngle_Validated " + comboBoxAngle.Text);

            // Called from the Validated event and from AutoFill with null arguments.
            GeometryPageHelper.ValidatedDimension(comboBoxAngle, ConeAndPlate.AngleDimension, _pageSettings);
        }

        /// <summary>
        /// Handles the Validating event of <see cref="textBoxGap" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void TextBoxGapValidating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
            {
                // Gap text is checked against the gap dimension unless the page is being filled.
                GeometryPageHelper.ValidatingDimension(textBoxGap, ConeAndPlate.GapDimension, _pageSettings, sender, e, errorProvider);
            }
        }

        /// <summary>
        /// Handles the Validated event of <see cref="textBoxGap" />.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            // Called both after user validation and from AutoFill once the gap text has been set.
            GeometryPageHelper.ValidatedDimension(textBoxGap, ConeAndPlate.GapDimension, _pageSettings);
        }

        /// <summary>
        /// Handles the Validating event of the textBoxBackoffDistance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
            {
                // Backoff distance is checked through the miscellaneous-value path with
                // BackoffDistanceDefinition, not the dimension path.
                GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
            }
        }

        /// <summary>
        /// Handles the Validated event of the textBoxBackoffDistance control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            // Hands the backoff text to the helper for BackoffDistanceDefinition after validation
            // succeeds.
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        /// <summary>
        /// Handles the Validating event of the textBoxTrimGap control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        private void TextBoxTrimGapValidating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
            {
                // Trim gap uses the same miscellaneous-value checks as the backoff distance, with
                // TrimGapDefinition.
                GeometryPageHelper.ValidatingMiscellaneous(textBoxTrimGap, RheologyGeometry.TrimGapDefinition, _pageSettings, sender, e, errorProvider);
            }
        }

        /// <summary>
        /// Handles the Validated event of the textBoxTrimGap control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void TextBoxTrimGapValidated(object sender, EventArgs e)
        {
            // Hands the trim gap text to the helper for TrimGapDefinition after validation
            // succeeds.
            GeometryPageHelper.ValidatedMiscellaneous(textBoxTrimGap, RheologyGeometry.TrimGapDefinition, _pageSettings);
        }

        /// <summary>
        /// Handles the CheckedChanged event of the checkBoxDisposable control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void CheckBoxDisposableCheckedChanged(object sender, EventArgs e)
        {
            // Not guarded by _initializing, so it also runs when CopyValuesFromGeometry or
            // AutoFill sets the box.
            ConnectedGeometry.Disposable = checkBoxDisposable.Checked;
        }

        /// <summary>
        /// Handles the SelectedIndexChanged event of the comboBoxEnvironmentalSystem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            // Not guarded by _initializing; the environmental system is stored first, so the
            // material combo refresh, the constant update and the visibility pass all see the new
            // value.
            ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            GeometryPageHelper.CopyMiscellaneousFromGeometryNoFill(comboBoxMaterial,
                                    ConnectedGeometry.MaterialDefinition, _pageSettings);
            ConnectedGeometry.UpdateDefaultConstants();
            SetPanelVisibility();
        }

        /// <summary>
        /// comboBoxSurfaceFinish control SelectedIndexChanged event Handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // The combo index is stored directly as the surface finish value, matching the
                // index offset used in AutoFill.
                ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

        /// <summary>
        /// checkBoxSolventTrap Checked event Handler.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        private void checkBoxSolventTrap_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Writes the solvent trap state only for user changes, not while the page is
                // filled.
                ConnectedGeometry.SolventTrap = checkBoxSolventTrap.Checked;
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // On an explicit Dispose, the container is disposed, and with it errorProvider and
            // toolTip1, which were created with it.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Lets the base UserControl release the child controls and window handle.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConeAndPlateDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.labelAngle = new System.Windows.Forms.Label();
            this.unitsAngle = new System.Windows.Forms.Label();
            this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
            this.labelMaterial = new System.Windows.Forms.Label();
            this.unitsDiameter = new System.Windows.Forms.Label();
            this.comboBoxDiameter = new System.Windows.Forms.ComboBox();
            this.labelDiameter = new System.Windows.Forms.Label();
            this.comboBoxAngle = new System.Windows.Forms.ComboBox();
            this.labelGap = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.unitsGap = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.textBoxTrimGap = new System.Windows.Forms.TextBox();
            this.unitsTrimGap = new System.Windows.Forms.Label();
            this.labelTrimGap = new System.Windows.Forms.Label();
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBoxSolventTrap = new System.Windows.Forms.CheckBox();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
            this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
            this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.panelSerialNumber.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // labelAngle
            // 
            resources.ApplyResources(this.labelAngle, "labelAngle");
            this.labelAngle.Name = "labelAngle";
            // 
            // unitsAngle
            // 
            resources.ApplyResources(this.unitsAngle, "unitsAngle");
            this.unitsAngle.Name = "unitsAngle";
            // 
            // comboBoxMaterial
            // 
            resources.ApplyResources(this.comboBoxMaterial, "comboBoxMaterial");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxMaterial, 2);
            this.comboBoxMaterial.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMaterial.FormattingEnabled = true;
            this.comboBoxMaterial.Name = "comboBoxMaterial";
            this.comboBoxMaterial.SelectedIndexChanged += new System.EventHandler(this.ComboBoxMaterialSelectedIndexChanged);
            // 
            // labelMaterial
            // 
            resources.ApplyResources(this.labelMaterial, "labelMaterial");
            this.labelMaterial.Name = "labelMaterial";
            // 
            // unitsDiameter
            // 
            resources.ApplyResources(this.unitsDiameter, "unitsDiameter");
            this.unitsDiameter.Name = "unitsDiameter";
            // 
            // comboBoxDiameter
            // 
            resources.ApplyResources(this.comboBoxDiameter, "comboBoxDiameter");
            this.comboBoxDiameter.FormattingEnabled = true;
            this.comboBoxDiameter.Name = "comboBoxDiameter";
            this.comboBoxDiameter.SelectedIndexChanged += new System.EventHandler(this.ComboBoxDiameterSelectedIndexChanged);
            this.comboBoxDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.ComboBoxDiameterValidating);
            this.comboBoxDiameter.Validated += new System.EventHandler(this.ComboBoxDiameterValidated);
            // 
            // labelDiameter
            // 
            resources.ApplyResources(this.labelDiameter, "labelDiameter");
            this.labelDiameter.Name = "labelDiameter";
            // 
            // comboBoxAngle
            // 
            resources.ApplyResources(this.comboBoxAngle, "comboBoxAngle");
            this.comboBoxAngle.FormattingEnabled = true;
            this.comboBoxAngle.Name = "comboBoxAngle";
            this.comboBoxAngle.SelectedIndexChanged += new System.EventHandler(this.ComboBoxAngleSelectedIndexChanged);
            this.comboBoxAngle.Validating += new System.ComponentModel.CancelEventHandler(this.ComboBoxAngleValidating);
            this.comboBoxAngle.Validated += new System.EventHandler(this.ComboBoxAngleValidated);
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
            // textBoxTrimGap
            // 
            resources.ApplyResources(this.textBoxTrimGap, "textBoxTrimGap");
            this.textBoxTrimGap.Name = "textBoxTrimGap";
            this.textBoxTrimGap.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxTrimGapValidating);
            this.textBoxTrimGap.Validated += new System.EventHandler(this.TextBoxTrimGapValidated);
            // 
            // unitsTrimGap
            // 
            resources.ApplyResources(this.unitsTrimGap, "unitsTrimGap");
            this.unitsTrimGap.Name = "unitsTrimGap";
            // 
            // labelTrimGap
            // 
            resources.ApplyResources(this.labelTrimGap, "labelTrimGap");
            this.labelTrimGap.Name = "labelTrimGap";
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(this.comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxEnvironmentalSystem, 2);
            this.comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxEnvironmentalSystem.FormattingEnabled = true;
            this.comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            this.comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(this.ComboBoxEnvironmentalSystemSelectedIndexChanged);
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(this.labelEnvironmentalSystem, "labelEnvironmentalSystem");
            this.labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(this.panelSerialNumber, "panelSerialNumber");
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
            this.tableLayoutPanel1.Controls.Add(this.checkBoxSolventTrap, 1, 7);
            this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 10);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 6);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 9);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 8);
            this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 9);
            this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 8);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.unitsTrimGap, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.textBoxTrimGap, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsAngle, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelTrimGap, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxAngle, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsDiameter, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxDiameter, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelAngle, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDiameter, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // checkBoxSolventTrap
            // 
            resources.ApplyResources(this.checkBoxSolventTrap, "checkBoxSolventTrap");
            this.checkBoxSolventTrap.Name = "checkBoxSolventTrap";
            this.checkBoxSolventTrap.UseVisualStyleBackColor = true;
            this.checkBoxSolventTrap.CheckedChanged += new System.EventHandler(this.checkBoxSolventTrap_CheckedChanged);
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
            // 
            // checkBoxDisposable
            // 
            resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
            this.checkBoxDisposable.Name = "checkBoxDisposable";
            this.checkBoxDisposable.UseVisualStyleBackColor = true;
            this.checkBoxDisposable.CheckedChanged += new System.EventHandler(this.CheckBoxDisposableCheckedChanged);
            // 
            // comboBoxSurfaceFinish
            // 
            resources.ApplyResources(this.comboBoxSurfaceFinish, "comboBoxSurfaceFinish");
            this.tableLayoutPanel1.SetColumnSpan(this.comboBoxSurfaceFinish, 2);
            this.comboBoxSurfaceFinish.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSurfaceFinish.FormattingEnabled = true;
            this.comboBoxSurfaceFinish.Name = "comboBoxSurfaceFinish";
            this.comboBoxSurfaceFinish.SelectedIndexChanged += new System.EventHandler(this.comboBoxSurfaceFinish_SelectedIndexChanged);
            // 
            // ConeAndPlateDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelSerialNumber);
            this.Name = "ConeAndPlateDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
