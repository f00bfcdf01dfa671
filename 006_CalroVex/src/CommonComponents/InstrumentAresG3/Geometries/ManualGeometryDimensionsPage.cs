/*
 * Shows a manually defined geometry's seven values as text boxes, each with a unit label: stress,
 * strain, linear stress, linear strain, normal stress, gap and backoff distance. The geometry,
 * variables handler and preferences share one GeometryPageSettings object, and every
 * GeometryPageHelper call receives it. A caller sets those three properties first, then calls
 * CopyFromGeometry to fill the boxes and unit labels. After that, an edited box runs its
 * Validating handler, which may mark an error and cancel. If it is accepted, its Validated handler
 * passes the box and its dimension or definition to the matching helper. CheckPageIsValid runs
 * that same path for every visible, selectable box at once.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Settings page for the constants of a manually defined geometry: each text box shows a value
    /// with its unit label and is checked on Validating, then passed on in Validated.
    /// </summary>
    public class ManualGeometryDimensionsPage : UserControl, IGeometryPage
    {
        /// <summary>
        /// True only while CopyValuesFromGeometry fills the text boxes; the Validating handlers
        /// then skip their checks, but the Validated handlers do not look at it.
        /// </summary>
        private bool initializing;
        /// <summary>
        /// Passed to every Validating helper call. It is created in components, and its
        /// ContainerControl is this page.
        /// </summary>
        private ErrorProvider errorProvider;
        /// <summary>
        /// Passed, together with each text box, to every copy helper call in
        /// CopyValuesFromGeometry.
        /// </summary>
        private ToolTip toolTip1;
        private Label labelStressConstant;
        private Label unitsStressConstant;
        private TextBox textBoxStrainConstant;
        private Label labelStrainConstant;
        private Label unitsStrainConstant;
        private TextBox textBoxStressConstant;
        private TextBox textBoxLinearStrainConstant;
        private Label labelLinearStrainConstant;
        private Label unitsLinearStrainConstant;
        private TextBox textBoxLinearStressConstant;
        private Label labelLinearStressConstant;
        private Label unitsLinearStressConstant;
        private Label labelNormalStressConstant;
        /// <summary>
        /// This box is paired with NormalStressConstantDimension and unitsNormalStressConstant,
        /// despite its "Factor" name.
        /// </summary>
        private TextBox textBoxNormalStressFactor;
        private Label unitsNormalStressConstant;
        private TextBox textBoxGap;
        private Label unitsGap;
        private Label labelGap;
        private TextBox textBoxBackoffDistance;
        private Label labelBackoffDistance;
        private Label unitsBackoffDistance;
        private TableLayoutPanel tableLayoutPanel1;
        /// <summary>
        /// This one instance is shared by every helper call. The three properties below only
        /// replace its members, so each call sees the latest values.
        /// </summary>
        private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();
        private IContainer components = null;

        /// <summary>
        /// Only builds the controls. The settings stay empty until the caller assigns them, so
        /// CopyValuesFromGeometry fails its null checks if it is called before then.
        /// </summary>
        public ManualGeometryDimensionsPage()
        {
            InitializeComponent();
        }

        public IGeometry Geometry
        {
            // Null when the stored geometry is not an IGeometry.
            get { return pageSettings.Geometry as IGeometry; }
            set
            {
                // A value that is not IGeometryScalars becomes null here, so it reaches the null
                // check the same as a null argument.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry, null);
                pageSettings.Geometry = geometry;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            // The setter stores null without a check. A missing handler is only caught later, in
            // CopyValuesFromGeometry.
            get { return pageSettings.VariablesHandler; }
            set { pageSettings.VariablesHandler = value; }
        }

        public IVariablePreferences Preferences
        {
            get { return pageSettings.Preferences; }
            set { pageSettings.Preferences = value; }
        }

        public GeometryPageType PageType
        {
            // Fixed, whatever geometry has been assigned.
            get { return GeometryPageType.ManualGeometry; }
        }

        public void CopyFromGeometry()
        {
            // Same as CopyValuesFromGeometry; both entry points run the same code.
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Requires Geometry, VariablesHandler and Preferences to be set first; each is checked for
        /// null before any text box is touched.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            // Set before the copies so that the Validating handlers skip their checks while the
            // boxes are being filled.
            initializing = true;
            // The copies run in table order, rows 0 to 5 of tableLayoutPanel1, with backoff
            // distance in row 6.
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStressConstant, unitsStressConstant, AresG3ManualGeometry.StressConstantDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxStrainConstant, unitsStrainConstant, AresG3ManualGeometry.StrainConstantDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLinearStressConstant, unitsLinearStressConstant, AresG3ManualGeometry.LinearStressConstantDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxLinearStrainConstant, unitsLinearStrainConstant, AresG3ManualGeometry.LinearStrainConstantDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxNormalStressFactor, unitsNormalStressConstant, AresG3ManualGeometry.NormalStressConstantDimension, pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, AresG3ManualGeometry.GapDimension, pageSettings, toolTip1);
            // Backoff distance goes through the miscellaneous helper with the definition from
            // RheologyGeometry rather than a dimension from AresG3ManualGeometry, so it is copied
            // and checked differently from the six rows above.
            GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings, toolTip1);        
            // Cleared only after the last copy, so boxes the user edits later are checked again.
            initializing = false;
        }

        /// <summary>
        /// Only visible, selectable children are validated, so a hidden or disabled row never makes
        /// the page invalid. Returns false when any Validating handler cancels.
        /// </summary>
        public bool CheckPageIsValid()
        {
            // For each box that qualifies, ValidateChildren raises Validating and then, if that
            // was not cancelled, Validated. Accepted boxes are therefore handed on even during
            // this check.
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        /// <summary>
        /// Null when the page holds a geometry of another type.
        /// </summary>
        public AresG3ManualGeometry ManualGeometryGeometry
        {
            get { return pageSettings.Geometry as AresG3ManualGeometry; }
        }       

        /// <summary>
        /// Windows Forms raises Validated only when this handler has not set e.Cancel, so a
        /// rejected entry never reaches textBoxStressConstant_Validated.
        /// </summary>
        private void textBoxStressConstant_Validating(object sender, CancelEventArgs e)
        {
            // While loading, e.Cancel is left untouched. Focus can therefore move, and Validated
            // still runs for the loaded text.
            if (initializing) { }
            else GeometryPageHelper.ValidatingDimension(textBoxStressConstant, AresG3ManualGeometry.StressConstantDimension, pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Runs only after textBoxStressConstant_Validating has accepted the text.
        /// </summary>
        private void textBoxStressConstant_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxStressConstant, AresG3ManualGeometry.StressConstantDimension, pageSettings);
        }

        /// <summary>
        /// Same pattern as the stress constant, using StrainConstantDimension.
        /// </summary>
        private void textBoxStrainConstant_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { }
            else GeometryPageHelper.ValidatingDimension(textBoxStrainConstant, AresG3ManualGeometry.StrainConstantDimension, pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Reached only when the strain Validating handler did not cancel, or was skipped during
        /// loading.
        /// </summary>
        private void textBoxStrainConstant_Validated(object sender, EventArgs e)
        {
           GeometryPageHelper.ValidatedDimension(textBoxStrainConstant, AresG3ManualGeometry.StrainConstantDimension, pageSettings);
        }

        /// <summary>
        /// The linear constants on this page use AresG3ManualGeometry's dimensions, not
        /// LinearManualGeometry's.
        /// </summary>
        private void textBoxLinearStressConstant_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) {}
            else GeometryPageHelper.ValidatingDimension(textBoxLinearStressConstant, AresG3ManualGeometry.LinearStressConstantDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLinearStressConstant_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLinearStressConstant, AresG3ManualGeometry.LinearStressConstantDimension, pageSettings);
        }

        /// <summary>
        /// Same skip rule during loading; otherwise the helper may set e.Cancel and show an error
        /// on this box.
        /// </summary>
        private void textBoxLinearStrainConstant_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { }
            else GeometryPageHelper.ValidatingDimension(textBoxLinearStrainConstant, AresG3ManualGeometry.LinearStrainConstantDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxLinearStrainConstant_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxLinearStrainConstant, AresG3ManualGeometry.LinearStrainConstantDimension, pageSettings);
        }

        /// <summary>
        /// Checks the box against NormalStressConstantDimension. Its label and units fields are
        /// named "Constant", while the box itself is named "Factor".
        /// </summary>
        private void textBoxNormalStressFactor_Validating(object sender, CancelEventArgs e)
        {
            if (initializing) { }
            else GeometryPageHelper.ValidatingDimension(textBoxNormalStressFactor, AresG3ManualGeometry.NormalStressConstantDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxNormalStressFactor_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxNormalStressFactor, AresG3ManualGeometry.NormalStressConstantDimension, pageSettings);
        }

        /// <summary>
        /// Registered after textBoxGap_Validating in InitializeComponent. Windows Forms still
        /// raises Validated only after Validating has finished without cancelling.
        /// </summary>
        private void textBoxGap_Validated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxGap, AresG3ManualGeometry.GapDimension, pageSettings);
        }

        private void textBoxGap_Validating(object sender, CancelEventArgs e)
        {
            // Early return has the same effect as the empty if-branch in the other Validating
            // handlers.
            if (initializing) return;
            GeometryPageHelper.ValidatingDimension(textBoxGap, AresG3ManualGeometry.GapDimension, pageSettings, sender, e, errorProvider);
        }

        private void textBoxBackoffDistance_Validated(object sender, EventArgs e)
        {
            // Uses the miscellaneous helper, matching how the backoff distance is copied in.
            GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings);
        }

        private void textBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
        {
            // Skipping here leaves the loaded backoff value unchecked, the same as the other rows.
            if (initializing) return;
            GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, pageSettings, sender, e, errorProvider);
        }		

        protected override void Dispose(bool disposing)
        {
            // components owns errorProvider and toolTip1. Controls added to the page are disposed
            // by base.Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and applies text, size and placement from the resource file. It
        /// wires Validating and Validated for each of the seven text boxes. tableLayoutPanel1 has
        /// seven rows, with the label in column 0, the box in column 1 and the units in column 2.
        /// errorProvider's BeginInit/EndInit and the layout suspend/resume calls bracket the setup,
        /// so layout runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ManualGeometryDimensionsPage));
            errorProvider = new ErrorProvider(components);
            toolTip1 = new ToolTip(components);
            unitsStressConstant = new Label();
            labelStressConstant = new Label();
            textBoxStressConstant = new TextBox();
            textBoxStrainConstant = new TextBox();
            labelStrainConstant = new Label();
            unitsStrainConstant = new Label();
            textBoxLinearStrainConstant = new TextBox();
            labelLinearStrainConstant = new Label();
            unitsLinearStrainConstant = new Label();
            textBoxLinearStressConstant = new TextBox();
            labelLinearStressConstant = new Label();
            unitsLinearStressConstant = new Label();
            labelNormalStressConstant = new Label();
            textBoxNormalStressFactor = new TextBox();
            unitsNormalStressConstant = new Label();
            textBoxGap = new TextBox();
            unitsGap = new Label();
            labelGap = new Label();
            textBoxBackoffDistance = new TextBox();
            labelBackoffDistance = new Label();
            unitsBackoffDistance = new Label();
            tableLayoutPanel1 = new TableLayoutPanel();
            ((ISupportInitialize)errorProvider).BeginInit();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // unitsStressConstant
            // 
            resources.ApplyResources(unitsStressConstant, "unitsStressConstant");
            unitsStressConstant.Name = "unitsStressConstant";
            // 
            // labelStressConstant
            // 
            resources.ApplyResources(labelStressConstant, "labelStressConstant");
            labelStressConstant.Name = "labelStressConstant";
            // 
            // textBoxStressConstant
            // 
            resources.ApplyResources(textBoxStressConstant, "textBoxStressConstant");
            textBoxStressConstant.Name = "textBoxStressConstant";
            textBoxStressConstant.Validating += new CancelEventHandler(textBoxStressConstant_Validating);
            textBoxStressConstant.Validated += new EventHandler(textBoxStressConstant_Validated);
            // 
            // textBoxStrainConstant
            // 
            resources.ApplyResources(textBoxStrainConstant, "textBoxStrainConstant");
            textBoxStrainConstant.Name = "textBoxStrainConstant";
            textBoxStrainConstant.Validating += new CancelEventHandler(textBoxStrainConstant_Validating);
            textBoxStrainConstant.Validated += new EventHandler(textBoxStrainConstant_Validated);
            // 
            // labelStrainConstant
            // 
            resources.ApplyResources(labelStrainConstant, "labelStrainConstant");
            labelStrainConstant.Name = "labelStrainConstant";
            // 
            // unitsStrainConstant
            // 
            resources.ApplyResources(unitsStrainConstant, "unitsStrainConstant");
            unitsStrainConstant.Name = "unitsStrainConstant";
            // 
            // textBoxLinearStrainConstant
            // 
            resources.ApplyResources(textBoxLinearStrainConstant, "textBoxLinearStrainConstant");
            textBoxLinearStrainConstant.Name = "textBoxLinearStrainConstant";
            textBoxLinearStrainConstant.Validating += new CancelEventHandler(textBoxLinearStrainConstant_Validating);
            textBoxLinearStrainConstant.Validated += new EventHandler(textBoxLinearStrainConstant_Validated);
            // 
            // labelLinearStrainConstant
            // 
            resources.ApplyResources(labelLinearStrainConstant, "labelLinearStrainConstant");
            labelLinearStrainConstant.Name = "labelLinearStrainConstant";
            // 
            // unitsLinearStrainConstant
            // 
            resources.ApplyResources(unitsLinearStrainConstant, "unitsLinearStrainConstant");
            unitsLinearStrainConstant.Name = "unitsLinearStrainConstant";
            // 
            // textBoxLinearStressConstant
            // 
            resources.ApplyResources(textBoxLinearStressConstant, "textBoxLinearStressConstant");
            textBoxLinearStressConstant.Name = "textBoxLinearStressConstant";
            textBoxLinearStressConstant.Validating += new CancelEventHandler(textBoxLinearStressConstant_Validating);
            textBoxLinearStressConstant.Validated += new EventHandler(textBoxLinearStressConstant_Validated);
            // 
            // labelLinearStressConstant
            // 
            resources.ApplyResources(labelLinearStressConstant, "labelLinearStressConstant");
            labelLinearStressConstant.Name = "labelLinearStressConstant";
            // 
            // unitsLinearStressConstant
            // 
            resources.ApplyResources(unitsLinearStressConstant, "unitsLinearStressConstant");
            unitsLinearStressConstant.Name = "unitsLinearStressConstant";
            // 
            // labelNormalStressConstant
            // 
            resources.ApplyResources(labelNormalStressConstant, "labelNormalStressConstant");
            labelNormalStressConstant.Name = "labelNormalStressConstant";
            // 
            // textBoxNormalStressFactor
            // 
            resources.ApplyResources(textBoxNormalStressFactor, "textBoxNormalStressFactor");
            textBoxNormalStressFactor.Name = "textBoxNormalStressFactor";
            textBoxNormalStressFactor.Validating += new CancelEventHandler(textBoxNormalStressFactor_Validating);
            textBoxNormalStressFactor.Validated += new EventHandler(textBoxNormalStressFactor_Validated);
            // 
            // unitsNormalStressConstant
            // 
            resources.ApplyResources(unitsNormalStressConstant, "unitsNormalStressConstant");
            unitsNormalStressConstant.Name = "unitsNormalStressConstant";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(textBoxGap, "textBoxGap");
            textBoxGap.Name = "textBoxGap";
            textBoxGap.Validating += new CancelEventHandler(textBoxGap_Validating);
            textBoxGap.Validated += new EventHandler(textBoxGap_Validated);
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
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(textBoxBackoffDistance, "textBoxBackoffDistance");
            textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            textBoxBackoffDistance.Validating += new CancelEventHandler(textBoxBackoffDistance_Validating);
            textBoxBackoffDistance.Validated += new EventHandler(textBoxBackoffDistance_Validated);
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
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(labelStressConstant, 0, 0);
            tableLayoutPanel1.Controls.Add(unitsBackoffDistance, 2, 6);
            tableLayoutPanel1.Controls.Add(textBoxBackoffDistance, 1, 6);
            tableLayoutPanel1.Controls.Add(unitsGap, 2, 5);
            tableLayoutPanel1.Controls.Add(labelBackoffDistance, 0, 6);
            tableLayoutPanel1.Controls.Add(unitsNormalStressConstant, 2, 4);
            tableLayoutPanel1.Controls.Add(unitsLinearStrainConstant, 2, 3);
            tableLayoutPanel1.Controls.Add(unitsStressConstant, 2, 0);
            tableLayoutPanel1.Controls.Add(unitsLinearStressConstant, 2, 2);
            tableLayoutPanel1.Controls.Add(textBoxStressConstant, 1, 0);
            tableLayoutPanel1.Controls.Add(labelStrainConstant, 0, 1);
            tableLayoutPanel1.Controls.Add(unitsStrainConstant, 2, 1);
            tableLayoutPanel1.Controls.Add(textBoxLinearStrainConstant, 1, 3);
            tableLayoutPanel1.Controls.Add(labelGap, 0, 5);
            tableLayoutPanel1.Controls.Add(textBoxNormalStressFactor, 1, 4);
            tableLayoutPanel1.Controls.Add(labelLinearStressConstant, 0, 2);
            tableLayoutPanel1.Controls.Add(textBoxLinearStressConstant, 1, 2);
            tableLayoutPanel1.Controls.Add(labelLinearStrainConstant, 0, 3);
            tableLayoutPanel1.Controls.Add(labelNormalStressConstant, 0, 4);
            tableLayoutPanel1.Controls.Add(textBoxStrainConstant, 1, 1);
            tableLayoutPanel1.Controls.Add(textBoxGap, 1, 5);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // ManualGeometryDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Name = "ManualGeometryDimensionsPage";
            ((ISupportInitialize)errorProvider).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
