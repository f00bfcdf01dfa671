using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    ///     Class that handles the Dimensions page of an interfacial bob, for the Ares-G2 instrument.
    /// </summary>
    public class AresG3InterfacialDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        ///     Set while the page is being filled from the geometry, so the control events are ignored.
        /// </summary>
        private bool _initializing;

        private FlowLayoutPanel panelSerialNumber;
        private Label label1;
        private Label labelSerialNumber;
        private TableLayoutPanel dimensionsPanel;
        private Label unitsInsideCupDiameter;
        private TextBox textBoxInsideCupDiameter;
        private TextBox textBoxBackoffDistance;
        private Label unitsBackoffDistance;
        private TextBox textBoxOutsideBobDiameter;
        private Label unitsOutsideBobDiameter;
        private TextBox textBoxInsideBobDiameter;
        private Label unitsInsideBobDiameter;
        private TextBox textBoxGap;
        private Label unitsGap;
        private TextBox textBoxOutsideCupDiameter;
        private Label unitsOutsideCupDiameter;
        private ToolTip toolTip1;
        private ErrorProvider errorProvider;
        private Label label2;
        private Label labelOutsideCupDiameter;
        private Label labelOutsideBobDiameter;
        private Label labelInsideBobDiameter;
        private Label labelInsideCupDiameer;
        private Label labelGap;
        private Label labelBackoffDistance;
        private Panel panel2;
        private FlowLayoutPanel flowLayoutPanel1;
        private RadioButton radioButtonBicone;
        private RadioButton radioButtonDWR;
        private RadioButton radioButtonDuNoüyRing;

        /// <summary>
        ///     Holds a reference to the object that contains the shared data between this page and other parts of the smart panel.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Constructors

        /// <summary>
        ///     Default constructor. Initializes components.
        /// </summary>
        public AresG3InterfacialDimensionsPage()
        {
            InitializeComponent();
        }

        #endregion

        #region IGeometryPage Members

        /// <summary>
        ///     Property to set/get the geometry the tool will handle.
        /// </summary>
        public IGeometry Geometry
        {
            get
            {
                // Null when no geometry is set or the stored one does not implement IGeometry.
                return _pageSettings.Geometry as IGeometry;
            }
            set
            {
                // Only IGeometryScalars is accepted. Any other value becomes null through the cast
                // and is passed to CheckParameter.ForNull.
                var geometryScalars = value as IGeometryScalars;
                CheckParameter.ForNull(geometryScalars, null);
                _pageSettings.Geometry = geometryScalars;
            }
        }

        /// <summary>
        ///     Property to set/get the Variables Handler for this session.
        /// </summary>
        public Variables.IVariablesHandler VariablesHandler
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
        ///     Property to set/get the Preferences object for the session
        /// </summary>
        public Variables.IVariablePreferences Preferences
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
        ///     Obtain the type of this page
        /// </summary>
        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.Dimensions;
            }
        }

        /// <summary>
        ///     Copy the values from the geometry into the tools page.
        /// </summary>
        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        #endregion

        #region Copy to the Page Functions

        /// <summary>
        ///     Copy values from the geometry to the page
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            // Setting the radio buttons below raises their CheckedChanged events. While this flag
            // is set, those handlers and the Validating handlers return at once, so BobTypeChanged
            // cannot call back into this method.
            _initializing = true;
            labelSerialNumber.Text = "ConnectedGeometry.SerialNumber";
            // The geometry must be an InterfacialGeometry. Otherwise ConnectedGeometry is null and
            // reading ShowSerialNumber throws.
            panelSerialNumber.Visible = ((RheologyGeometry)ConnectedGeometry).ShowSerialNumber;

            // Determine what bob type the geometry is, which will determine what controls are shown
            int bobType = (int)_pageSettings.Geometry.GetDimension(ConnectedGeometry.BobTypeDimension.ScalarId);
            // At most one button ends up checked. A stored value that matches no bob type leaves
            // all three unchecked, and the dimensions panel is then shown because the type is not
            // the bicone.
            radioButtonBicone.Checked = (bobType == (int)InterfacialGeometry.InterfacialBobType.Bicone);
            radioButtonDWR.Checked = (bobType == (int)InterfacialGeometry.InterfacialBobType.DoubleWallRing);
            radioButtonDuNoüyRing.Checked = (bobType == (int)InterfacialGeometry.InterfacialBobType.DuNouyRing);

            // If the geometry is not the biconical plate, copy all the dimensions from geometry
            if (!radioButtonBicone.Checked)
                CopyDimensionsFromGeometry();

            // Show the dimensions panel with all the fields, only if not the biconical type
            dimensionsPanel.Visible = (bobType != (int)InterfacialGeometry.InterfacialBobType.Bicone);
            // Cleared only after the buttons and panel are set, so later clicks by the user are
            // stored in the geometry again.
            _initializing = false;
        }

        /// <summary>
        ///     Copy the dimension values from the geometry into the tool.
        /// </summary>
        public void CopyDimensionsFromGeometry()
        {
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxInsideBobDiameter, unitsInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxOutsideBobDiameter, unitsOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxInsideCupDiameter, unitsInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxOutsideCupDiameter, unitsOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, toolTip1);

            // When the geometry hides the gap, the gap value is not copied and its controls are
            // hidden. A hidden gap box is then skipped by CheckPageIsValid.
            bool showGap = ConnectedGeometry.ShowGap;
            ShowGapControls(showGap);
            if (showGap)
                GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, InterfacialGeometry.GapDimension, _pageSettings, toolTip1);

            // Back-off distance is not a geometry dimension, so it goes through the miscellaneous
            // helper with its own definition.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
        }

        /// <summary>
        ///     Show/hide the controls for the Gap field
        /// </summary>
        /// <param name="show"></param>
        private void ShowGapControls(bool show)
        {
            // Label, box and units are toggled together so the row is shown or hidden as a whole.
            labelGap.Visible = textBoxGap.Visible = unitsGap.Visible = show;
        }

        #endregion

        #region Page Validity Method


        /// <summary>
        ///     Function that checks that the page is valid.
        /// </summary>
        public bool CheckPageIsValid()
        {
            // Only controls that are both visible and selectable are validated. The hidden
            // dimensions panel for the bicone and a hidden gap box therefore never fail the page.
            // Returns false if any Validating handler cancels.
            return ValidateChildren(ValidationConstraints.Visible | ValidationConstraints.Selectable);
        }

        /// <summary>
        ///     Property that returns the connected geometry, note that is the original geometry in the system, so changes done to this class are reflected in the rest of the system
        /// </summary>
        public InterfacialGeometry ConnectedGeometry
        {
            // Null when the stored geometry is not an InterfacialGeometry. CopyValuesFromGeometry
            // and the Validated handlers dereference it without a check.
            get
            {
                return _pageSettings.Geometry as InterfacialGeometry;
            }
        }

        #endregion

        #region Control events

        private void radioButtonBicone_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            // CheckedChanged fires both for the button being cleared and for the one being
            // checked. Acting only on the checked one stores the new type once per switch.
            if (radioButtonBicone.Checked)
            {
                BobTypeChanged(InterfacialGeometry.InterfacialBobType.Bicone);
            }
        }

        private void radioButtonDWR_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            if (radioButtonDWR.Checked)
            {
                BobTypeChanged(InterfacialGeometry.InterfacialBobType.DoubleWallRing);
            }
        }

        private void radioButtonDuNoüyRing_CheckedChanged(object sender, EventArgs e)
        {
            if (_initializing)
                return;
            if (radioButtonDuNoüyRing.Checked)
            {
                BobTypeChanged(InterfacialGeometry.InterfacialBobType.DuNouyRing);
            }
        }

        /// <summary>
        ///     Called when the bob type changes; stores the new bob type in the geometry and refreshes the page.
        /// </summary>
        /// <param name="newBobType"></param>
        private void BobTypeChanged(InterfacialGeometry.InterfacialBobType newBobType)
        {
            // Store first, then refresh: CopyValuesFromGeometry reads the bob type back from the
            // geometry to set the buttons and the panel visibility.
            _pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (double)newBobType);
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// No check is made while the page is being filled from the geometry.
        /// </summary>
        private void textBoxInsideBobDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Saves this diameter, then re-checks the related diameters, because their limits depend
        /// on the value just saved.
        /// </summary>
        private void textBoxInsideBobDiameter_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings);

            // A fresh CancelEventArgs is used, so re-checking the related diameters only refreshes
            // their error marks. Its Cancel result is discarded and cannot block the focus change
            // of the box that just passed. This box is passed as the sender of each check.
            var ce = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxInsideBobDiameter, ce, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxInsideBobDiameter, ce, errorProvider);
            // The outside cup diameter is re-checked from here only when the geometry shows it.
            if (ConnectedGeometry.ShowOutsideCupDiameter)
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxInsideBobDiameter, ce, errorProvider);
        }


        private void textBoxOutsideBobDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, sender, e, errorProvider);
        }
        private void textBoxOutsideBobDiameter_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings);

            var ce = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, ce, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, ce, errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxOutsideBobDiameter, ce, errorProvider);
        }


        private void textBoxInsideCupDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }
        private void textBoxInsideCupDiameter_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings);

            var ce = new CancelEventArgs();
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxInsideCupDiameter, ce, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxInsideCupDiameter, ce, errorProvider);
            if (ConnectedGeometry.ShowOutsideCupDiameter)
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, textBoxInsideCupDiameter, ce, errorProvider);
        }


        private void textBoxOutsideCupDiameter_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings, sender, e, errorProvider);
        }
        private void textBoxOutsideCupDiameter_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxOutsideCupDiameter, InterfacialGeometry.OutsideCupDiameterDimension, _pageSettings);

            var ce = new CancelEventArgs();
            // Re-checks the other three diameters against the saved outside cup diameter. None of
            // these three has a visibility condition here.
            GeometryPageHelper.ValidatingDimension(textBoxInsideBobDiameter, InterfacialGeometry.InsideBobDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, ce, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxOutsideBobDiameter, InterfacialGeometry.OutsideBobDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, ce, errorProvider);
            GeometryPageHelper.ValidatingDimension(textBoxInsideCupDiameter, InterfacialGeometry.InsideCupDiameterDimension, _pageSettings, textBoxOutsideCupDiameter, ce, errorProvider);
        }


        private void textBoxGap_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingDimension(textBoxGap, InterfacialGeometry.GapDimension, _pageSettings, sender, e, errorProvider);
        }

        private void textBoxGap_Validated(object sender, EventArgs e)
        {
            // Gap and back-off distance are saved without re-checking any other field.
            GeometryPageHelper.ValidatedDimension(textBoxGap, InterfacialGeometry.GapDimension, _pageSettings);
        }

        private void textBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
        {
            if (!_initializing)
                GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
        }
        private void textBoxBackoffDistance_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///     Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AresG3InterfacialDimensionsPage));
            panelSerialNumber = new FlowLayoutPanel();
            label1 = new Label();
            labelSerialNumber = new Label();
            dimensionsPanel = new TableLayoutPanel();
            labelOutsideCupDiameter = new Label();
            labelOutsideBobDiameter = new Label();
            labelInsideBobDiameter = new Label();
            labelInsideCupDiameer = new Label();
            unitsGap = new Label();
            unitsBackoffDistance = new Label();
            textBoxBackoffDistance = new TextBox();
            unitsOutsideCupDiameter = new Label();
            unitsOutsideBobDiameter = new Label();
            unitsInsideBobDiameter = new Label();
            unitsInsideCupDiameter = new Label();
            textBoxGap = new TextBox();
            textBoxOutsideCupDiameter = new TextBox();
            textBoxOutsideBobDiameter = new TextBox();
            textBoxInsideBobDiameter = new TextBox();
            textBoxInsideCupDiameter = new TextBox();
            labelGap = new Label();
            labelBackoffDistance = new Label();
            panel2 = new Panel();
            label2 = new Label();
            flowLayoutPanel1 = new FlowLayoutPanel();
            radioButtonBicone = new RadioButton();
            radioButtonDWR = new RadioButton();
            radioButtonDuNoüyRing = new RadioButton();
            toolTip1 = new ToolTip(components);
            errorProvider = new ErrorProvider(components);
            panelSerialNumber.SuspendLayout();
            dimensionsPanel.SuspendLayout();
            panel2.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)errorProvider).BeginInit();
            SuspendLayout();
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
            dimensionsPanel.Controls.Add(labelOutsideCupDiameter, 0, 4);
            dimensionsPanel.Controls.Add(labelOutsideBobDiameter, 0, 3);
            dimensionsPanel.Controls.Add(labelInsideBobDiameter, 0, 2);
            dimensionsPanel.Controls.Add(labelInsideCupDiameer, 0, 1);
            dimensionsPanel.Controls.Add(unitsGap, 2, 5);
            dimensionsPanel.Controls.Add(unitsBackoffDistance, 2, 6);
            dimensionsPanel.Controls.Add(textBoxBackoffDistance, 1, 6);
            dimensionsPanel.Controls.Add(unitsOutsideCupDiameter, 2, 4);
            dimensionsPanel.Controls.Add(unitsOutsideBobDiameter, 2, 3);
            dimensionsPanel.Controls.Add(unitsInsideBobDiameter, 2, 2);
            dimensionsPanel.Controls.Add(unitsInsideCupDiameter, 2, 1);
            dimensionsPanel.Controls.Add(textBoxGap, 1, 5);
            dimensionsPanel.Controls.Add(textBoxOutsideCupDiameter, 1, 4);
            dimensionsPanel.Controls.Add(textBoxOutsideBobDiameter, 1, 3);
            dimensionsPanel.Controls.Add(textBoxInsideBobDiameter, 1, 2);
            dimensionsPanel.Controls.Add(textBoxInsideCupDiameter, 1, 1);
            dimensionsPanel.Controls.Add(labelGap, 0, 5);
            dimensionsPanel.Controls.Add(labelBackoffDistance, 0, 6);
            dimensionsPanel.Controls.Add(panel2, 0, 0);
            dimensionsPanel.Name = "dimensionsPanel";
            //
            // labelOutsideCupDiameter
            //
            resources.ApplyResources(labelOutsideCupDiameter, "labelOutsideCupDiameter");
            labelOutsideCupDiameter.Name = "labelOutsideCupDiameter";
            //
            // labelOutsideBobDiameter
            //
            resources.ApplyResources(labelOutsideBobDiameter, "labelOutsideBobDiameter");
            labelOutsideBobDiameter.Name = "labelOutsideBobDiameter";
            //
            // labelInsideBobDiameter
            //
            resources.ApplyResources(labelInsideBobDiameter, "labelInsideBobDiameter");
            labelInsideBobDiameter.Name = "labelInsideBobDiameter";
            //
            // labelInsideCupDiameer
            //
            resources.ApplyResources(labelInsideCupDiameer, "labelInsideCupDiameer");
            labelInsideCupDiameer.Name = "labelInsideCupDiameer";
            //
            // unitsGap
            //
            resources.ApplyResources(unitsGap, "unitsGap");
            unitsGap.Name = "unitsGap";
            //
            // unitsBackoffDistance
            //
            resources.ApplyResources(unitsBackoffDistance, "unitsBackoffDistance");
            unitsBackoffDistance.Name = "unitsBackoffDistance";
            //
            // textBoxBackoffDistance
            //
            resources.ApplyResources(textBoxBackoffDistance, "textBoxBackoffDistance");
            textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            textBoxBackoffDistance.Validating += new CancelEventHandler(textBoxBackoffDistance_Validating);
            textBoxBackoffDistance.Validated += new EventHandler(textBoxBackoffDistance_Validated);
            //
            // unitsOutsideCupDiameter
            //
            resources.ApplyResources(unitsOutsideCupDiameter, "unitsOutsideCupDiameter");
            unitsOutsideCupDiameter.Name = "unitsOutsideCupDiameter";
            //
            // unitsOutsideBobDiameter
            //
            resources.ApplyResources(unitsOutsideBobDiameter, "unitsOutsideBobDiameter");
            unitsOutsideBobDiameter.Name = "unitsOutsideBobDiameter";
            //
            // unitsInsideBobDiameter
            //
            resources.ApplyResources(unitsInsideBobDiameter, "unitsInsideBobDiameter");
            unitsInsideBobDiameter.Name = "unitsInsideBobDiameter";
            //
            // unitsInsideCupDiameter
            //
            resources.ApplyResources(unitsInsideCupDiameter, "unitsInsideCupDiameter");
            unitsInsideCupDiameter.Name = "unitsInsideCupDiameter";
            //
            // textBoxGap
            //
            resources.ApplyResources(textBoxGap, "textBoxGap");
            textBoxGap.Name = "textBoxGap";
            textBoxGap.Validating += new CancelEventHandler(textBoxGap_Validating);
            textBoxGap.Validated += new EventHandler(textBoxGap_Validated);
            //
            // textBoxOutsideCupDiameter
            //
            resources.ApplyResources(textBoxOutsideCupDiameter, "textBoxOutsideCupDiameter");
            textBoxOutsideCupDiameter.Name = "textBoxOutsideCupDiameter";
            textBoxOutsideCupDiameter.Validating += new CancelEventHandler(textBoxOutsideCupDiameter_Validating);
            textBoxOutsideCupDiameter.Validated += new EventHandler(textBoxOutsideCupDiameter_Validated);
            //
            // textBoxOutsideBobDiameter
            //
            resources.ApplyResources(textBoxOutsideBobDiameter, "textBoxOutsideBobDiameter");
            textBoxOutsideBobDiameter.Name = "textBoxOutsideBobDiameter";
            textBoxOutsideBobDiameter.Validating += new CancelEventHandler(textBoxOutsideBobDiameter_Validating);
            textBoxOutsideBobDiameter.Validated += new EventHandler(textBoxOutsideBobDiameter_Validated);
            //
            // textBoxInsideBobDiameter
            //
            resources.ApplyResources(textBoxInsideBobDiameter, "textBoxInsideBobDiameter");
            textBoxInsideBobDiameter.Name = "textBoxInsideBobDiameter";
            textBoxInsideBobDiameter.Validating += new CancelEventHandler(textBoxInsideBobDiameter_Validating);
            textBoxInsideBobDiameter.Validated += new EventHandler(textBoxInsideBobDiameter_Validated);
            //
            // textBoxInsideCupDiameter
            //
            resources.ApplyResources(textBoxInsideCupDiameter, "textBoxInsideCupDiameter");
            textBoxInsideCupDiameter.Name = "textBoxInsideCupDiameter";
            textBoxInsideCupDiameter.Validating += new CancelEventHandler(textBoxInsideCupDiameter_Validating);
            textBoxInsideCupDiameter.Validated += new EventHandler(textBoxInsideCupDiameter_Validated);
            //
            // labelGap
            //
            resources.ApplyResources(labelGap, "labelGap");
            labelGap.Name = "labelGap";
            //
            // labelBackoffDistance
            //
            resources.ApplyResources(labelBackoffDistance, "labelBackoffDistance");
            labelBackoffDistance.Name = "labelBackoffDistance";
            //
            // panel2
            //
            resources.ApplyResources(panel2, "panel2");
            panel2.BackColor = SystemColors.Control;
            dimensionsPanel.SetColumnSpan(panel2, 3);
            panel2.Controls.Add(label2);
            panel2.Controls.Add(flowLayoutPanel1);
            panel2.Name = "panel2";
            //
            // label2
            //
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            //
            // flowLayoutPanel1
            //
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            flowLayoutPanel1.Controls.Add(radioButtonBicone);
            flowLayoutPanel1.Controls.Add(radioButtonDWR);
            flowLayoutPanel1.Controls.Add(radioButtonDuNoüyRing);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            //
            // radioButtonBicone
            //
            resources.ApplyResources(radioButtonBicone, "radioButtonBicone");
            radioButtonBicone.Name = "radioButtonBicone";
            radioButtonBicone.TabStop = true;
            radioButtonBicone.UseVisualStyleBackColor = true;
            radioButtonBicone.CheckedChanged += new EventHandler(radioButtonBicone_CheckedChanged);
            //
            // radioButtonDWR
            //
            resources.ApplyResources(radioButtonDWR, "radioButtonDWR");
            radioButtonDWR.Name = "radioButtonDWR";
            radioButtonDWR.TabStop = true;
            radioButtonDWR.UseVisualStyleBackColor = true;
            radioButtonDWR.CheckedChanged += new EventHandler(radioButtonDWR_CheckedChanged);
            //
            // radioButtonDuNoüyRing
            //
            resources.ApplyResources(radioButtonDuNoüyRing, "radioButtonDuNoüyRing");
            radioButtonDuNoüyRing.Name = "radioButtonDuNoüyRing";
            radioButtonDuNoüyRing.TabStop = true;
            radioButtonDuNoüyRing.UseVisualStyleBackColor = true;
            radioButtonDuNoüyRing.CheckedChanged += new EventHandler(radioButtonDuNoüyRing_CheckedChanged);
            //
            // errorProvider
            //
            errorProvider.ContainerControl = this;
            //
            // AresG3InterfacialDimensionsPage
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(dimensionsPanel);
            Controls.Add(panelSerialNumber);
            Name = "AresG2InterfacialDimensionsPage";
            panelSerialNumber.ResumeLayout(false);
            panelSerialNumber.PerformLayout();
            dimensionsPanel.ResumeLayout(false);
            dimensionsPanel.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)errorProvider).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
