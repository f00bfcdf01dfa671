/*
 * Edits an interfacial geometry through a WinForms page: a bob type chosen by radio buttons, four
 * bob and cup diameters, an optional gap, a backoff distance and an environmental system choice.
 * The geometry, variables handler and preferences live together in one GeometryPageSettings
 * object, and every GeometryPageHelper call receives it for conversion and storage. Data reaches
 * the widgets through CopyValuesFromGeometry, which raises the _initializing flag so that the
 * control events its own assignments fire do not write back. User edits return through each text
 * box's Validating handler, which checks the value and sets an error mark, and then its Validated
 * handler, which stores the value and rechecks the related diameters. Picking a bob type writes it
 * into the geometry and reruns the whole refresh, so what is visible always follows the stored
 * type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;


namespace CalroVex.InstrumentARUI.GeometrySupport
{
    /// <summary>
    ///   Code-level behind for <see cref="ArInterfacialDimensionsPage"/>.
    /// </summary>
    public class ArInterfacialDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
    {
        /// <summary>
        /// Shared state for the page: Geometry, VariablesHandler and Preferences all read and write
        /// this object, and it is the settings argument of every helper call below.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        /// True while CopyValuesFromGeometry is pushing values into controls; the CheckedChanged,
        /// Validating and SelectedIndexChanged handlers return early while it is set, so
        /// programmatic changes are not treated as user edits.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Container that owns toolTip1 and errorProvider, both created with it in
        /// InitializeComponent, so they are released by Dispose.
        /// </summary>
        private IContainer components = null;
        private FlowLayoutPanel panelSerialNumber;
        private Label label1;
        private Label labelSerialNumber;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton radioButtonBicone;
        private RadioButton radioButtonDWR;
        private RadioButton radioButtonDuNoüyRing;
        private TableLayoutPanel dimensionsPanel;
        private Panel panelInsideCupDiameter;
        private Label labelInsideCupDiameer;
        private Label unitsInsideCupDiameter;
        private TextBox textBoxInsideCupDiameter;
        private Panel panelBackoffDistance;
        private TextBox textBoxBackoffDistance;
        private Label labelBackoffDistance;
        private Label unitsBackoffDistance;
        private Panel panelOutsideBobDiameter;
        private TextBox textBoxOutsideBobDiameter;
        private Label labelOutsideBobDiameter;
        private Label unitsOutsideBobDiameter;
        private Panel panelInsideBobDiameter;
        private TextBox textBoxInsideBobDiameter;
        private Label labelInsideBobDiameter;
        private Label unitsInsideBobDiameter;
        private Panel panelGap;
        private TextBox textBoxGap;
        private Label unitsGap;
        private Label labelGap;
        private Panel panelOutsideCupDiameter;
        private TextBox textBoxOutsideCupDiameter;
        private Label labelOutsideCupDiameter;
        private Label unitsOutsideCupDiameter;
        private ToolTip toolTip1;
        private ErrorProvider errorProvider;
        private TableLayoutPanel dimensionsTableLayoutPanel;
        private TableLayoutPanel tableLayoutPanel1;
        private RadioButton radioButtonSurfaceDiffusion;
        private Label labelEnvironmentalSystem;
        private ComboBox comboBoxEnvironmentalSystem;

        #region Construction & Finalization
        /// <summary>
        /// The page holds no geometry after construction; Geometry, VariablesHandler and
        /// Preferences must be assigned before CopyFromGeometry or CopyValuesFromGeometry is
        /// called.
        /// </summary>
        public ArInterfacialDimensionsPage()
        {
            // required for VS designer support
            InitializeComponent();
        }
        #endregion

        #region Properties
        /// <summary>
        ///   The geometry being modified by this page.  It should be a <see cref="InterfacialGeometry"/>, but we
        ///   enforce through this interface.
        /// </summary>
        public IGeometry Geometry
        {
            // Returns null when the stored object does not implement IGeometry.
            get { return _pageSettings.Geometry as IGeometry; }
            set
            {
                // The value is cast to IGeometryScalars, so an object that lacks that interface
                // reaches the null check as null just as a real null would.
                var asGeometry = value as IGeometryScalars;
                CheckParameter.ForNull(asGeometry, null);

                _pageSettings.Geometry = asGeometry;
            }
        }

        /// <summary>
        /// Passed through to the shared page settings, which the helper calls use when converting
        /// and formatting values.
        /// </summary>
        public IVariablesHandler VariablesHandler
        {
            get { return _pageSettings.VariablesHandler; }
            set { _pageSettings.VariablesHandler = value; }
        }

        public IVariablePreferences Preferences
        {
            get { return _pageSettings.Preferences; }
            set { _pageSettings.Preferences = value; }
        }

        /// <summary>
        /// Fixed value; this page only ever reports itself as the interfacial page.
        /// </summary>
        public GeometryPageType PageType
        {
            get { return GeometryPageType.Interfacial; }
        }
        #endregion

        #region Public Methods
        /// <summary>
        ///   Refresh the values from the geometry.
        /// </summary>
        public void CopyFromGeometry()
        {
            // Same work as CopyValuesFromGeometry; this entry point is the one the page interface
            // exposes.
            CopyValuesFromGeometry();
        }

        /// <summary>
        ///  Update the values of the displayed geometry to the values from the geometry.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            // All three inputs are checked up front because the steps below read the geometry and
            // the helpers use the handler and preferences.
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            // we don't want to get called back when setting the values
            _initializing = true;

            // The cast to long makes the label show a whole number, formatted with the current
            // culture.
            labelSerialNumber.Text = ((long)ConnectedGeometry.SerialNumber).ToString(CultureInfo.CurrentCulture);
            panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

            // what geometry is being defined
            radioButtonBicone.Checked = (InterfacialGeometry.InterfacialBobType)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == InterfacialGeometry.InterfacialBobType.Bicone;
            radioButtonDWR.Checked = (InterfacialGeometry.InterfacialBobType)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == InterfacialGeometry.InterfacialBobType.DoubleWall;
            radioButtonDuNoüyRing.Checked = (InterfacialGeometry.InterfacialBobType)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == InterfacialGeometry.InterfacialBobType.DuNoüyRing;
            radioButtonSurfaceDiffusion.Checked = (InterfacialGeometry.InterfacialBobType)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId) == InterfacialGeometry.InterfacialBobType.SurfaceDiffusionMeasurement;

            // The buttons for types the active instrument does not report as supported are hidden
            // below.
            IInstrumentAr instrument = ArUiApplicationHelper.ActiveInstrument;
            CalroVex.CommonComponents.InstrumentAR.Interfaces.IArInstrumentGeometry insrumentGeometry = ArInstrumentHelper.GetInstrumentGeometry(instrument);
            // If the instrument does not support this geometry type, Bicone is checked and the
            // double wall button is disabled and hidden; because _initializing is set, checking
            // Bicone here only changes the display and does not write a new bob type into the
            // geometry.
            if (!insrumentGeometry.IsGeometryTypeSupported(GeometryType.SurfaceDilationForceMeasurement, false))
            {
                radioButtonBicone.Checked = true;
                radioButtonDWR.Enabled = false;
                radioButtonDWR.Visible = false;
            }

            if (!insrumentGeometry.IsGeometryTypeSupported(GeometryType.SurfaceDilationForceMeasurement, false))
            {
                radioButtonBicone.Checked = true;
                radioButtonDuNoüyRing.Enabled = false;
                radioButtonDuNoüyRing.Visible = false;
            }

            if (!insrumentGeometry.IsGeometryTypeSupported(GeometryType.SurfaceDilationForceMeasurement, false))
            {
                radioButtonBicone.Checked = true;
                radioButtonSurfaceDiffusion.Enabled = false;
                radioButtonSurfaceDiffusion.Visible = false;
            }

            // Dimension fields are loaded and shown only for non-Bicone types; with Bicone checked
            // the whole dimension table is hidden, and ValidateChildren then skips it.
            if (!radioButtonBicone.Checked)
            {
                // show the dimensions
                CopyDimensionsFromGeometry();
                dimensionsTableLayoutPanel.Visible = true;
            }
            else
            {
                // there are no known dimensions
                dimensionsTableLayoutPanel.Visible = false;
            }

            // Environmental System Heading & Combo Box
            comboBoxEnvironmentalSystem.Visible = radioButtonDWR.Checked;
            // The environmental system label and combo box are visible only for the double wall
            // type.
            labelEnvironmentalSystem.Visible = radioButtonDWR.Checked;
            // The combo box is filled while _initializing is still true, so the
            // SelectedIndexChanged it may raise does not write the index back into the geometry.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            // All done setting the initial state; we can now receive information about changes from the UI widgets.
            _initializing = false;
        }

        /// <summary>
        /// Loads each dimension text box and its units label from the geometry through the shared
        /// settings, and gives it a tooltip via toolTip1. The gap row is hidden and left
        /// unrefreshed when the geometry says no gap applies, and the backoff distance uses the
        /// miscellaneous variant with a definition taken from the general rheology geometry.
        /// </summary>
        public void CopyDimensionsFromGeometry()
        {
            // typical dimension values.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxInsideBobDiameter, unitsInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxOutsideBobDiameter, unitsOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxInsideCupDiameter, unitsInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxOutsideCupDiameter, unitsOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, toolTip1);
            bool showGap = ConnectedGeometry.ShowGap;
            panelGap.Visible = showGap;
            if (showGap)
            {
                GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, InterfacialGeometry.GapDimension, _pageSettings, toolTip1);
            }
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
        }

        /// <summary>
        /// Checks this geometry page is valid.
        /// We are redefining CheckPageIsValid because we want it contained into the interface and this way we do not have to implement it it in the class that implements the interface
        /// </summary>
        public bool CheckPageIsValid()
        {
            // Runs the Validating handlers of child controls that are both selectable and visible,
            // so hidden rows such as the gap or the whole dimension table are not checked; the
            // result is false when any handler cancels.
            return (ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible));
        }

        /// <summary>
        /// Nothing happens for a null entry or an entry whose form geometry type is not
        /// interfacial.
        /// </summary>
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            if (codingEntry == null ||
                codingEntry.GetFormGeometryType() != GeometryType.Interfacial)
            {
                return;
            }

            // Checking a button here raises CheckedChanged with _initializing false, so
            // BobTypeChanged stores the type and refreshes the page before the dimensions are
            // filled in; an unlisted geometry type leaves the current selection alone.
            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.Am_Bicone:
                    radioButtonBicone.Checked = true;
                    break;
                case CTGeometryTypeEnum.Am_DWR:
                    radioButtonDWR.Checked = true;
                    break;
                case CTGeometryTypeEnum.Am_DuNouy:
                    radioButtonDuNoüyRing.Checked = true;
                    break;
                case CTGeometryTypeEnum.Am_SurfaceDiffusion:
                    radioButtonSurfaceDiffusion.Checked = true;
                    break;
            }

            string sInsideBobDiameter = null;
            // NaN marks a dimension the entry does not supply. A present value is converted into
            // display text for that dimension, and the Validated handler is then called directly
            // with null arguments, which stores it and rechecks the related diameters.
            if (!double.IsNaN(codingEntry.DimensionA))
            {
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionA, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, out sInsideBobDiameter);
                textBoxInsideBobDiameter.Text = sInsideBobDiameter;
                this.TextBoxInsideBobDiameterValidated(null, null);
            }

            string sOutsideBobDiameter = null;
            if (!double.IsNaN(codingEntry.DimensionA))
            {
                GeometryPageHelper.ConvertValueToText(codingEntry.DimensionA, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, out sOutsideBobDiameter);
                textBoxOutsideBobDiameter.Text = sOutsideBobDiameter;

                this.TextBoxOutsideBobDiameterValidated(null, null);
            }
        }

        #region Geometry Dimension User Interfaces
        public InterfacialGeometry ConnectedGeometry
        {
            get { return _pageSettings.Geometry as InterfacialGeometry; }
        }
        #endregion



        #region Event Handlers
        /// <summary>
        ///   The user has picked a new geometry.
        /// </summary>
        /// <param name="sender">Button picked.</param>
        /// <param name="e">Event arguments.</param>
        private void RadioButtonBiconeCheckedChanged(object sender, EventArgs e)
        {
            RadioButtonCheckedChanged(radioButtonBicone, InterfacialGeometry.InterfacialBobType.Bicone);
        }

        private void RadioButtonDwrCheckedChanged(object sender, EventArgs e)
        {
            RadioButtonCheckedChanged(radioButtonDWR, InterfacialGeometry.InterfacialBobType.DoubleWall);
        }

        private void RadioButtonDuNoüyRingCheckedChanged(object sender, EventArgs e)
        {
            RadioButtonCheckedChanged(radioButtonDuNoüyRing, InterfacialGeometry.InterfacialBobType.DuNoüyRing);
        }

        private void radioButtonSurfaceDiffusion_CheckedChanged(object sender, EventArgs e)
        {
            RadioButtonCheckedChanged(radioButtonSurfaceDiffusion, InterfacialGeometry.InterfacialBobType.SurfaceDiffusionMeasurement);
        }

        /// <summary>
        /// CheckedChanged fires both on the button that turns off and on the one that turns on, so
        /// only the newly checked button goes on; a single switch therefore updates the geometry
        /// once.
        /// </summary>
        private void RadioButtonCheckedChanged(RadioButton radioButton, InterfacialGeometry.InterfacialBobType newBobType)
        {
            // don't trigger on an initialization AND the new button must be the one checked.
            if (!_initializing && radioButton.Checked)
            {
                BobTypeChanged(newBobType);
            }
        }

        private void BobTypeChanged(InterfacialGeometry.InterfacialBobType newBobType)
        {
            // The enum is stored as a double, for example choosing DoubleWall writes
            // (double)DoubleWall; the following full refresh then reads it back, shows the
            // dimension table and shows the environmental system controls.
            _pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (double)newBobType);
            CopyValuesFromGeometry();
        }
        #endregion Event Handlers. Geometry Dimension InstrumentUserInterfaces

        #region Event Handlers. Geometry Dimension GeometryUserInterfaces
        /// <summary>
        /// Skipped during initialization; otherwise sender and e go to the helper so that it can
        /// cancel the focus change and set the error mark on this box.
        /// </summary>
        private void TextBoxInsideBobDiameterValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// After this value is stored, the other diameters are validated again with this box as
        /// sender, so their error marks reflect the new value. The fresh CancelEventArgs is never
        /// read afterward, so these rechecks do not block focus. The outside cup diameter is
        /// rechecked only when the geometry shows that field.
        /// </summary>
        private void TextBoxInsideBobDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings);

            CancelEventArgs validEvent = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxInsideBobDiameter, validEvent, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxInsideBobDiameter, validEvent, errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxInsideBobDiameter, validEvent, errorProvider);
            }
        }

        private void TextBoxOutsideBobDiameterValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Same pattern as the inside bob diameter: store this value, then recheck the inside bob,
        /// the inside cup and, when shown, the outside cup diameters.
        /// </summary>
        private void TextBoxOutsideBobDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings);
            CancelEventArgs validEvent = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, validEvent, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, validEvent, errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, validEvent, errorProvider);
            }
        }

        private void TextBoxInsideCupDiameterValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Stores the inside cup diameter, then rechecks both bob diameters and, when the geometry
        /// shows it, the outside cup diameter.
        /// </summary>
        private void TextBoxInsideCupDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings);

            CancelEventArgs validEvent = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxInsideCupDiameter, validEvent, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxInsideCupDiameter, validEvent, errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
            {
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxInsideCupDiameter, validEvent, errorProvider);
            }
        }

        private void TextBoxOutsideCupDiameterValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxOutsideCupDiameterValidated(object sender, EventArgs e)
        {
            // Unlike the other diameter handlers, this one rechecks all three other diameters
            // without a visibility test, since the box being committed is the outside cup field
            // itself.
            GeometryPageHelper.ValidatedDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings);

            CancelEventArgs validEvent = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, validEvent, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, validEvent, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, validEvent, errorProvider);
        }

        private void TextBoxGapValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingDimension(textBoxGap, InterfacialGeometry.GapDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// The gap is stored on its own; no other dimension is rechecked after it changes.
        /// </summary>
        private void TextBoxGapValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, InterfacialGeometry.GapDimension, _pageSettings);
        }

        private void TextBoxBackoffDistanceValidating(object sender, CancelEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
        {
            // The backoff distance goes through the miscellaneous helpers, matching how
            // CopyDimensionsFromGeometry loads it.
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        private void comboBoxEnvironmentalSystem_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            // The geometry receives the combo's raw zero-based selected index, which is -1 when
            // nothing is selected.
            ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
        }
        #endregion Event Handlers. Geometry Dimension GeometryUserInterfaces
        #endregion

        #region Dispose & Main
        protected override void Dispose(bool disposing)
        {
            // Only a managed dispose releases the container, and with it the tooltip and error
            // provider; the base class then disposes the child controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///   Required method for VS designer support. DO NOT MODIFY!
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ArInterfacialDimensionsPage));
            flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            radioButtonBicone = new System.Windows.Forms.RadioButton();
            radioButtonDWR = new System.Windows.Forms.RadioButton();
            radioButtonDuNoüyRing = new System.Windows.Forms.RadioButton();
            radioButtonSurfaceDiffusion = new System.Windows.Forms.RadioButton();
            panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            label1 = new System.Windows.Forms.Label();
            labelSerialNumber = new System.Windows.Forms.Label();
            dimensionsPanel = new System.Windows.Forms.TableLayoutPanel();
            panelInsideCupDiameter = new System.Windows.Forms.Panel();
            panelBackoffDistance = new System.Windows.Forms.Panel();
            panelOutsideBobDiameter = new System.Windows.Forms.Panel();
            panelInsideBobDiameter = new System.Windows.Forms.Panel();
            panelGap = new System.Windows.Forms.Panel();
            panelOutsideCupDiameter = new System.Windows.Forms.Panel();
            labelInsideCupDiameer = new System.Windows.Forms.Label();
            unitsInsideCupDiameter = new System.Windows.Forms.Label();
            textBoxInsideCupDiameter = new System.Windows.Forms.TextBox();
            textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            labelBackoffDistance = new System.Windows.Forms.Label();
            unitsBackoffDistance = new System.Windows.Forms.Label();
            textBoxOutsideBobDiameter = new System.Windows.Forms.TextBox();
            labelOutsideBobDiameter = new System.Windows.Forms.Label();
            unitsOutsideBobDiameter = new System.Windows.Forms.Label();
            textBoxInsideBobDiameter = new System.Windows.Forms.TextBox();
            labelInsideBobDiameter = new System.Windows.Forms.Label();
            unitsInsideBobDiameter = new System.Windows.Forms.Label();
            textBoxGap = new System.Windows.Forms.TextBox();
            unitsGap = new System.Windows.Forms.Label();
            labelGap = new System.Windows.Forms.Label();
            textBoxOutsideCupDiameter = new System.Windows.Forms.TextBox();
            labelOutsideCupDiameter = new System.Windows.Forms.Label();
            unitsOutsideCupDiameter = new System.Windows.Forms.Label();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            dimensionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            labelEnvironmentalSystem = new System.Windows.Forms.Label();
            comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            flowLayoutPanel1.SuspendLayout();
            panelSerialNumber.SuspendLayout();
            dimensionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            dimensionsTableLayoutPanel.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(radioButtonBicone);
            flowLayoutPanel1.Controls.Add(radioButtonDWR);
            flowLayoutPanel1.Controls.Add(radioButtonDuNoüyRing);
            flowLayoutPanel1.Controls.Add(radioButtonSurfaceDiffusion);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioButtonBicone
            // 
            resources.ApplyResources(radioButtonBicone, "radioButtonBicone");
            radioButtonBicone.Name = "radioButtonBicone";
            radioButtonBicone.TabStop = true;
            radioButtonBicone.UseVisualStyleBackColor = true;
            radioButtonBicone.CheckedChanged += RadioButtonBiconeCheckedChanged;
            // 
            // radioButtonDWR
            // 
            resources.ApplyResources(radioButtonDWR, "radioButtonDWR");
            radioButtonDWR.Name = "radioButtonDWR";
            radioButtonDWR.TabStop = true;
            radioButtonDWR.UseVisualStyleBackColor = true;
            radioButtonDWR.CheckedChanged += RadioButtonDwrCheckedChanged;
            // 
            // radioButtonDuNoüyRing
            // 
            resources.ApplyResources(radioButtonDuNoüyRing, "radioButtonDuNoüyRing");
            radioButtonDuNoüyRing.Name = "radioButtonDuNoüyRing";
            radioButtonDuNoüyRing.TabStop = true;
            radioButtonDuNoüyRing.UseVisualStyleBackColor = true;
            radioButtonDuNoüyRing.CheckedChanged += RadioButtonDuNoüyRingCheckedChanged;
            // 
            // radioButtonSurfaceDiffusion
            // 
            resources.ApplyResources(radioButtonSurfaceDiffusion, "radioButtonSurfaceDiffusion");
            radioButtonSurfaceDiffusion.Name = "radioButtonSurfaceDiffusion";
            radioButtonSurfaceDiffusion.TabStop = true;
            radioButtonSurfaceDiffusion.UseVisualStyleBackColor = true;
            radioButtonSurfaceDiffusion.CheckedChanged += radioButtonSurfaceDiffusion_CheckedChanged;
            // 
            // panelSerialNumber
            // 
            resources.ApplyResources(panelSerialNumber, "panelSerialNumber");
            panelSerialNumber.Controls.Add(label1);
            panelSerialNumber.Controls.Add(labelSerialNumber);
            panelSerialNumber.Name = "panelSerialNumber";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // labelSerialNumber
            // 
            resources.ApplyResources(labelSerialNumber, "labelSerialNumber");
            labelSerialNumber.Name = "labelSerialNumber";
            // 
            // dimensionsPanel
            // 
            resources.ApplyResources(dimensionsPanel, "dimensionsPanel");
            dimensionsPanel.Controls.Add(panelInsideCupDiameter, 0, 0);
            dimensionsPanel.Controls.Add(panelBackoffDistance, 0, 7);
            dimensionsPanel.Controls.Add(panelOutsideBobDiameter, 0, 2);
            dimensionsPanel.Controls.Add(panelInsideBobDiameter, 0, 1);
            dimensionsPanel.Controls.Add(panelGap, 0, 6);
            dimensionsPanel.Controls.Add(panelOutsideCupDiameter, 0, 3);
            dimensionsPanel.Name = "dimensionsPanel";
            // 
            // panelInsideCupDiameter
            // 
            resources.ApplyResources(panelInsideCupDiameter, "panelInsideCupDiameter");
            panelInsideCupDiameter.Name = "panelInsideCupDiameter";
            // 
            // panelBackoffDistance
            // 
            resources.ApplyResources(panelBackoffDistance, "panelBackoffDistance");
            panelBackoffDistance.Name = "panelBackoffDistance";
            // 
            // panelOutsideBobDiameter
            // 
            resources.ApplyResources(panelOutsideBobDiameter, "panelOutsideBobDiameter");
            panelOutsideBobDiameter.Name = "panelOutsideBobDiameter";
            // 
            // panelInsideBobDiameter
            // 
            resources.ApplyResources(panelInsideBobDiameter, "panelInsideBobDiameter");
            panelInsideBobDiameter.Name = "panelInsideBobDiameter";
            // 
            // panelGap
            // 
            resources.ApplyResources(panelGap, "panelGap");
            panelGap.Name = "panelGap";
            // 
            // panelOutsideCupDiameter
            // 
            resources.ApplyResources(panelOutsideCupDiameter, "panelOutsideCupDiameter");
            panelOutsideCupDiameter.Name = "panelOutsideCupDiameter";
            // 
            // labelInsideCupDiameer
            // 
            resources.ApplyResources(labelInsideCupDiameer, "labelInsideCupDiameer");
            labelInsideCupDiameer.Name = "labelInsideCupDiameer";
            // 
            // unitsInsideCupDiameter
            // 
            resources.ApplyResources(unitsInsideCupDiameter, "unitsInsideCupDiameter");
            unitsInsideCupDiameter.Name = "unitsInsideCupDiameter";
            // 
            // textBoxInsideCupDiameter
            // 
            resources.ApplyResources(textBoxInsideCupDiameter, "textBoxInsideCupDiameter");
            textBoxInsideCupDiameter.Name = "textBoxInsideCupDiameter";
            textBoxInsideCupDiameter.Validating += TextBoxInsideCupDiameterValidating;
            textBoxInsideCupDiameter.Validated += TextBoxInsideCupDiameterValidated;
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(textBoxBackoffDistance, "textBoxBackoffDistance");
            textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            textBoxBackoffDistance.Validating += TextBoxBackoffDistanceValidating;
            textBoxBackoffDistance.Validated += TextBoxBackoffDistanceValidated;
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(labelBackoffDistance, "labelBackoffDistance");
            labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(unitsBackoffDistance, "unitsBackoffDistance");
            unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // textBoxOutsideBobDiameter
            // 
            resources.ApplyResources(textBoxOutsideBobDiameter, "textBoxOutsideBobDiameter");
            textBoxOutsideBobDiameter.Name = "textBoxOutsideBobDiameter";
            textBoxOutsideBobDiameter.Validating += TextBoxOutsideBobDiameterValidating;
            textBoxOutsideBobDiameter.Validated += TextBoxOutsideBobDiameterValidated;
            // 
            // labelOutsideBobDiameter
            // 
            resources.ApplyResources(labelOutsideBobDiameter, "labelOutsideBobDiameter");
            labelOutsideBobDiameter.Name = "labelOutsideBobDiameter";
            // 
            // unitsOutsideBobDiameter
            // 
            resources.ApplyResources(unitsOutsideBobDiameter, "unitsOutsideBobDiameter");
            unitsOutsideBobDiameter.Name = "unitsOutsideBobDiameter";
            // 
            // textBoxInsideBobDiameter
            // 
            resources.ApplyResources(textBoxInsideBobDiameter, "textBoxInsideBobDiameter");
            textBoxInsideBobDiameter.Name = "textBoxInsideBobDiameter";
            textBoxInsideBobDiameter.Validating += TextBoxInsideBobDiameterValidating;
            textBoxInsideBobDiameter.Validated += TextBoxInsideBobDiameterValidated;
            // 
            // labelInsideBobDiameter
            // 
            resources.ApplyResources(labelInsideBobDiameter, "labelInsideBobDiameter");
            labelInsideBobDiameter.Name = "labelInsideBobDiameter";
            // 
            // unitsInsideBobDiameter
            // 
            resources.ApplyResources(unitsInsideBobDiameter, "unitsInsideBobDiameter");
            unitsInsideBobDiameter.Name = "unitsInsideBobDiameter";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(textBoxGap, "textBoxGap");
            textBoxGap.Name = "textBoxGap";
            textBoxGap.Validating += TextBoxGapValidating;
            textBoxGap.Validated += TextBoxGapValidated;
            // 
            // unitsGap
            // 
            resources.ApplyResources(unitsGap, "unitsGap");
            unitsGap.Name = "unitsGap";
            // 
            // labelGap
            // 
            resources.ApplyResources(labelGap, "labelGap");
            labelGap.Name = "labelGap";
            // 
            // textBoxOutsideCupDiameter
            // 
            resources.ApplyResources(textBoxOutsideCupDiameter, "textBoxOutsideCupDiameter");
            textBoxOutsideCupDiameter.Name = "textBoxOutsideCupDiameter";
            textBoxOutsideCupDiameter.Validating += TextBoxOutsideCupDiameterValidating;
            textBoxOutsideCupDiameter.Validated += TextBoxOutsideCupDiameterValidated;
            // 
            // labelOutsideCupDiameter
            // 
            resources.ApplyResources(labelOutsideCupDiameter, "labelOutsideCupDiameter");
            labelOutsideCupDiameter.Name = "labelOutsideCupDiameter";
            // 
            // unitsOutsideCupDiameter
            // 
            resources.ApplyResources(unitsOutsideCupDiameter, "unitsOutsideCupDiameter");
            unitsOutsideCupDiameter.Name = "unitsOutsideCupDiameter";
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // dimensionsTableLayoutPanel
            // 
            resources.ApplyResources(dimensionsTableLayoutPanel, "dimensionsTableLayoutPanel");
            dimensionsTableLayoutPanel.Controls.Add(labelEnvironmentalSystem, 0, 6);
            dimensionsTableLayoutPanel.Controls.Add(comboBoxEnvironmentalSystem, 1, 6);
            dimensionsTableLayoutPanel.Controls.Add(unitsOutsideCupDiameter, 2, 3);
            dimensionsTableLayoutPanel.Controls.Add(unitsGap, 2, 4);
            dimensionsTableLayoutPanel.Controls.Add(unitsOutsideBobDiameter, 2, 2);
            dimensionsTableLayoutPanel.Controls.Add(unitsInsideBobDiameter, 2, 1);
            dimensionsTableLayoutPanel.Controls.Add(textBoxBackoffDistance, 1, 5);
            dimensionsTableLayoutPanel.Controls.Add(textBoxGap, 1, 4);
            dimensionsTableLayoutPanel.Controls.Add(textBoxOutsideCupDiameter, 1, 3);
            dimensionsTableLayoutPanel.Controls.Add(textBoxOutsideBobDiameter, 1, 2);
            dimensionsTableLayoutPanel.Controls.Add(textBoxInsideBobDiameter, 1, 1);
            dimensionsTableLayoutPanel.Controls.Add(textBoxInsideCupDiameter, 1, 0);
            dimensionsTableLayoutPanel.Controls.Add(labelBackoffDistance, 0, 5);
            dimensionsTableLayoutPanel.Controls.Add(labelOutsideCupDiameter, 0, 3);
            dimensionsTableLayoutPanel.Controls.Add(labelGap, 0, 4);
            dimensionsTableLayoutPanel.Controls.Add(labelOutsideBobDiameter, 0, 2);
            dimensionsTableLayoutPanel.Controls.Add(labelInsideBobDiameter, 0, 1);
            dimensionsTableLayoutPanel.Controls.Add(unitsInsideCupDiameter, 2, 0);
            dimensionsTableLayoutPanel.Controls.Add(labelInsideCupDiameer, 0, 0);
            dimensionsTableLayoutPanel.Controls.Add(unitsBackoffDistance, 2, 5);
            dimensionsTableLayoutPanel.Name = "dimensionsTableLayoutPanel";
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(labelEnvironmentalSystem, "labelEnvironmentalSystem");
            labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // comboBoxEnvironmentalSystem
            // 
            dimensionsTableLayoutPanel.SetColumnSpan(comboBoxEnvironmentalSystem, 2);
            comboBoxEnvironmentalSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxEnvironmentalSystem.FormattingEnabled = true;
            resources.ApplyResources(comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            comboBoxEnvironmentalSystem.SelectedIndexChanged += comboBoxEnvironmentalSystem_SelectedIndexChanged;
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanel1.Controls.Add(dimensionsTableLayoutPanel, 0, 1);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ArInterfacialDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Controls.Add(dimensionsPanel);
            Controls.Add(panelSerialNumber);
            Name = "ArInterfacialDimensionsPage";
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            panelSerialNumber.ResumeLayout(false);
            panelSerialNumber.PerformLayout();
            dimensionsPanel.ResumeLayout(false);
            dimensionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            dimensionsTableLayoutPanel.ResumeLayout(false);
            dimensionsTableLayoutPanel.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
