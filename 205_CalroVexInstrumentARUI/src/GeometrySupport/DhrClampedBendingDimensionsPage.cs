/*
 * A Windows Forms control that edits a clamped bending geometry. It offers a single or dual
 * choice, a frame type and a clamp type, with an embedded solid sample dimensions page and an
 * optional environmental system list. The geometry, variables handler and preferences live in one
 * settings object and are passed on to the embedded page as each is set. CopyValuesFromGeometry
 * fills the controls from the geometry. After that, each user change writes one dimension back,
 * reloads the embedded page and reruns ShowOrHideControls. Geometry, VariablesHandler and
 * Preferences must all be set before values are copied.
 */
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Geometries;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
    public class DhrClampedBendingDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
    {
        /// <summary>
        /// True only while CopyValuesFromGeometry sets controls. Every change handler checks it and
        /// skips writing, so loading values never writes them straight back into the geometry.
        /// </summary>
        private bool _initializing;
        private ErrorProvider errorProvider;
        private RadioButton radioButtonDual;
        private RadioButton radioButtonSingle;
        private TableLayoutPanel tableLayoutPanelMain;
        private SolidSampleDimensionsPage solidSampleDimensions;
        private ComboBox comboBoxClamp;
        private Label labelClamp;
        private ComboBox comboBoxFrame;
        private Label labelFrame;
        private FlowLayoutPanel flowLayoutPanel1;
        private ComboBox comboBoxEnvironmentalSystem;
        private Label labelEnvironmentalSystem;
        /// <summary>
        /// The single store for the geometry, handler and preferences. ConnectedGeometry and the
        /// private dimension properties all read the geometry held here.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();
        private System.ComponentModel.IContainer components = null;

        public DhrClampedBendingDimensionsPage()
        {
            InitializeComponent();
        }

        #region Public Properties
        public IGeometry Geometry
        {
            set
            {
                // A null value, or one without IGeometryScalars, reaches CheckParameter.ForNull as
                // null before anything is stored.
                IGeometryScalars setIGeometryScalars = value as IGeometryScalars;
                CheckParameter.ForNull(setIGeometryScalars, null);
                _pageSettings.Geometry = setIGeometryScalars;
                solidSampleDimensions.Geometry = value;
            }

            get
            {
                return _pageSettings.Geometry as IGeometry;
            }
        }

        public IVariablesHandler VariablesHandler
        {
            get
            {
                return _pageSettings.VariablesHandler;
            }
            set
            {
                _pageSettings.VariablesHandler = value;
                solidSampleDimensions.VariablesHandler = value;
            }
        }

        public IVariablePreferences Preferences
        {
            get
            {
                return _pageSettings.Preferences;
            }
            set
            {
                _pageSettings.Preferences = value;
                solidSampleDimensions.Preferences = value;
            }
        }

        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.DHRClampedBending;
            }
        }

        /// <summary>
        /// Null when the geometry is not a DhrClampedBendingFixture, yet CopyValuesFromGeometry and
        /// the environmental system handler dereference it.
        /// </summary>
        public DhrClampedBendingFixture ConnectedGeometry
        {
            get
            {
                return _pageSettings.Geometry as DhrClampedBendingFixture;
            }
        }
        #endregion

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);

            _initializing = true;

            solidSampleDimensions.CopyValuesFromGeometry();
            // Both buttons are set explicitly; with _initializing set, their CheckedChanged
            // handlers leave the geometry alone.
            radioButtonSingle.Checked = IsSingleCantilever;
            radioButtonDual.Checked = !IsSingleCantilever;
            // The stored dimension is cast straight to a list index. For example, a frame
            // dimension of 1 selects the second of the two frame items.
            comboBoxFrame.SelectedIndex = (int)_pageSettings.Geometry.GetDimension(DhrClampedBendingFixture.FrameTypeDimension.ScalarId);
            comboBoxClamp.SelectedIndex = (int)_pageSettings.Geometry.GetDimension(DhrClampedBendingFixture.ClampTypeDimension.ScalarId);

            // The chained assignment shows or hides the label and list together, and the label's
            // visibility then decides whether the list is filled.
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
            if(labelEnvironmentalSystem.Visible)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false);
            }

            // Runs after the frame index is set, reading the frame type back from the geometry.
            ShowOrHideControls();

            _initializing = false;
        }

        /// <summary>
        /// Only visible, selectable children are validated, so a hidden environmental system list
        /// is skipped.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
        }

        #region IGeometryPageAutoFill Members
        public void AutoFill(GeometryCodingEntry codingEntry)
        {
            // Acts only on a coding entry whose form geometry type is SingleCantilever; any other
            // GeomType leaves the page unchanged. Checking a button fires its handler, which
            // writes the bending type unless initializing.
            if (codingEntry == null || codingEntry.GetFormGeometryType() != GeometryType.SingleCantilever)
                return;

            switch (codingEntry.GeomType)
            {
                case CTGeometryTypeEnum.ClampedBendingSingle:
                    radioButtonSingle.Checked = true;
                    break;
                case CTGeometryTypeEnum.ClampedBendingDual:
                    radioButtonDual.Checked = true;
                    break;
            }
        }
        #endregion

        #region Private Properties
        private bool IsSingleCantilever
        {
            get
            {
                // A bending type of zero means single and any other value means dual; the setter
                // writes 0 for single and 1 for dual.
                return RheologyGeometry.ValueZero(_pageSettings.Geometry.GetDimension(DhrClampedBendingFixture.BendingTypeDimension.ScalarId));
            }
            set
            {
                _pageSettings.Geometry.SetDimension(DhrClampedBendingFixture.BendingTypeDimension.ScalarId, value ? 0 : 1);
            }
        }

        private ClampedBendingFrameType FrameType
        {
            get
            {
                return (ClampedBendingFrameType)_pageSettings.Geometry.GetDimension(DhrClampedBendingFixture.FrameTypeDimension.ScalarId);
            }
            set
            {
                _pageSettings.Geometry.SetDimension(DhrClampedBendingFixture.FrameTypeDimension.ScalarId, (int)value);
            }
        }

        /// <summary>
        /// Write-only; CopyValuesFromGeometry reads the clamp dimension directly.
        /// </summary>
        private ClampedBendingClampType ClampType
        {
            set
            {
                _pageSettings.Geometry.SetDimension(DhrClampedBendingFixture.ClampTypeDimension.ScalarId, (int)value);
            }
        }
        #endregion

        /// <summary>
        /// CheckedChanged fires on both the button being checked and the one being cleared, so
        /// acting only when checked writes the geometry once per switch.
        /// </summary>
        private void radioButtonSingle_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonSingle.Checked)
            {
                OnBendingTypeChanged(true);
            }
        }

        private void OnBendingTypeChanged(bool isSingleCantilever)
        {
            if (!_initializing)
            {
                IsSingleCantilever = isSingleCantilever;
                // The embedded page is reloaded from the geometry so its fields reflect the new
                // bending type.
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void radioButtonDual_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonDual.Checked)
            {
                OnBendingTypeChanged(false);
            }
        }

        private void comboBoxFrame_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                // The selected index is cast directly, so the list's item order is taken as the
                // enum's value order.
                FrameType = (ClampedBendingFrameType)comboBoxFrame.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void comboBoxClamp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (!_initializing)
            {
                ClampType = (ClampedBendingClampType)comboBoxClamp.SelectedIndex;
                solidSampleDimensions.CopyValuesFromGeometry();
                ShowOrHideControls();
            }
        }

        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, System.EventArgs e)
        {
            if(!_initializing)
            {
                // Stores the raw index, which is -1 when nothing is selected.
                ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        private void ShowOrHideControls()
        {
            tableLayoutPanelMain.SuspendLayout(); // don't show shrink/grow changes when changing which controls are enabled
            // True only for the Material frame; the embedded page decides which of its fields to
            // show from this flag.
            var geom = FrameType == ClampedBendingFrameType.Material;
            solidSampleDimensions.ShowOrHideControls(geom);
            
            tableLayoutPanelMain.ResumeLayout();
            // Forces one layout pass once all visibility changes are in place.
            tableLayoutPanelMain.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // The container owns the error provider created in InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a two-column table. Row 0 holds the radio buttons across both columns, rows 1
        /// and 2 hold frame and clamp, row 3 holds the embedded page across both columns, and row 4
        /// holds the environmental system. That list is DropDownList and gets its items at run
        /// time.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DhrClampedBendingDimensionsPage));
            errorProvider = new ErrorProvider(components);
            tableLayoutPanelMain = new TableLayoutPanel();
            flowLayoutPanel1 = new FlowLayoutPanel();
            radioButtonSingle = new RadioButton();
            radioButtonDual = new RadioButton();
            comboBoxClamp = new ComboBox();
            solidSampleDimensions = new SolidSampleDimensionsPage();
            comboBoxFrame = new ComboBox();
            labelClamp = new Label();
            labelFrame = new Label();
            comboBoxEnvironmentalSystem = new ComboBox();
            labelEnvironmentalSystem = new Label();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            tableLayoutPanelMain.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // tableLayoutPanelMain
            // 
            resources.ApplyResources(tableLayoutPanelMain, "tableLayoutPanelMain");
            tableLayoutPanelMain.Controls.Add(labelEnvironmentalSystem, 0, 4);
            tableLayoutPanelMain.Controls.Add(comboBoxEnvironmentalSystem, 1, 4);
            tableLayoutPanelMain.Controls.Add(flowLayoutPanel1, 0, 0);
            tableLayoutPanelMain.Controls.Add(comboBoxClamp, 1, 2);
            tableLayoutPanelMain.Controls.Add(solidSampleDimensions, 0, 3);
            tableLayoutPanelMain.Controls.Add(comboBoxFrame, 1, 1);
            tableLayoutPanelMain.Controls.Add(labelClamp, 0, 2);
            tableLayoutPanelMain.Controls.Add(labelFrame, 0, 1);
            tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(flowLayoutPanel1, "flowLayoutPanel1");
            tableLayoutPanelMain.SetColumnSpan(flowLayoutPanel1, 2);
            flowLayoutPanel1.Controls.Add(radioButtonSingle);
            flowLayoutPanel1.Controls.Add(radioButtonDual);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // radioButtonSingle
            // 
            resources.ApplyResources(radioButtonSingle, "radioButtonSingle");
            radioButtonSingle.Name = "radioButtonSingle";
            radioButtonSingle.TabStop = true;
            radioButtonSingle.UseVisualStyleBackColor = true;
            radioButtonSingle.CheckedChanged += new System.EventHandler(radioButtonSingle_CheckedChanged);
            // 
            // radioButtonDual
            // 
            resources.ApplyResources(radioButtonDual, "radioButtonDual");
            radioButtonDual.Name = "radioButtonDual";
            radioButtonDual.TabStop = true;
            radioButtonDual.UseVisualStyleBackColor = true;
            radioButtonDual.CheckedChanged += new System.EventHandler(radioButtonDual_CheckedChanged);
            // 
            // comboBoxClamp
            // 
            resources.ApplyResources(comboBoxClamp, "comboBoxClamp");
            comboBoxClamp.FormattingEnabled = true;
            comboBoxClamp.Items.AddRange(new object[] {
                resources.GetString("comboBoxClamp.Items")});
            comboBoxClamp.Name = "comboBoxClamp";
            comboBoxClamp.SelectedIndexChanged += new System.EventHandler(comboBoxClamp_SelectedIndexChanged);
            // 
            // solidSampleDimensions
            // 
            resources.ApplyResources(solidSampleDimensions, "solidSampleDimensions");
            tableLayoutPanelMain.SetColumnSpan(solidSampleDimensions, 2);
            solidSampleDimensions.Geometry = null;
            solidSampleDimensions.Name = "solidSampleDimensions";
            solidSampleDimensions.Preferences = null;
            solidSampleDimensions.VariablesHandler = null;
            // 
            // comboBoxFrame
            // 
            resources.ApplyResources(comboBoxFrame, "comboBoxFrame");
            comboBoxFrame.FormattingEnabled = true;
            comboBoxFrame.Items.AddRange(new object[] {
                resources.GetString("comboBoxFrame.Items"),
                resources.GetString("comboBoxFrame.Items1")});
            comboBoxFrame.Name = "comboBoxFrame";
            comboBoxFrame.SelectedIndexChanged += new System.EventHandler(comboBoxFrame_SelectedIndexChanged);
            // 
            // labelClamp
            // 
            resources.ApplyResources(labelClamp, "labelClamp");
            labelClamp.Name = "labelClamp";
            // 
            // labelFrame
            // 
            resources.ApplyResources(labelFrame, "labelFrame");
            labelFrame.Name = "labelFrame";
            // 
            // comboBoxEnvironmentalSystem
            // 
            resources.ApplyResources(comboBoxEnvironmentalSystem, "comboBoxEnvironmentalSystem");
            comboBoxEnvironmentalSystem.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxEnvironmentalSystem.FormattingEnabled = true;
            comboBoxEnvironmentalSystem.Name = "comboBoxEnvironmentalSystem";
            comboBoxEnvironmentalSystem.SelectedIndexChanged += new System.EventHandler(ComboBoxEnvironmentalSystemSelectedIndexChanged);
            // 
            // labelEnvironmentalSystem
            // 
            resources.ApplyResources(labelEnvironmentalSystem, "labelEnvironmentalSystem");
            labelEnvironmentalSystem.Name = "labelEnvironmentalSystem";
            // 
            // DhrClampedBendingDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanelMain);
            Name = "DhrClampedBendingDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            tableLayoutPanelMain.ResumeLayout(false);
            tableLayoutPanelMain.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
