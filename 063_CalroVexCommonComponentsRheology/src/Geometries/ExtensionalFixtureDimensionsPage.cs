/*
 * A WinForms page that shows and edits the width, thickness and drum diameter of an extensional
 * fixture geometry, plus its environmental system, surface finish and serial number. The caller
 * sets Geometry, VariablesHandler and Preferences, which all live in one shared settings object,
 * and then calls CopyFromGeometry to fill the controls through GeometryPageHelper. While filling,
 * a flag stops the Validating and combo handlers from treating the changes as user edits. After
 * that, each text box is checked on Validating and passed on again on Validated. Each combo writes
 * its selected index straight to the fixture.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
    public class ExtensionalFixtureDimensionsPage : UserControl, IGeometryPage
    {
        #region Constructor

        public ExtensionalFixtureDimensionsPage()
        {
            InitializeComponent();
        }

        #endregion /constructor

        #region Attributes
        /// <summary>
        /// Set to true only for the span of CopyValuesFromGeometry. If a call there throws, the
        /// flag stays true, and the Validating and combo handlers keep returning early.
        /// </summary>
        bool _initializing = false;
        private ErrorProvider errorProvider;
        private ToolTip toolTip1;
        Label labelThickness;
        TextBox textBoxThickness;
        Label unitsThickness;
        TextBox textBoxWidth;
        Label labelWidth;
        Label unitsWidth;
        Label labelDrumDiameter;
        TextBox textBoxDrumDiameter;
        Label unitsDrumDiameter;
        ComboBox comboBoxEnvironmentalSystem;
        Label labelEnvironmentalSystem;

        /// <summary>
        /// One settings object holds the geometry, handler and preferences, and every
        /// GeometryPageHelper call receives it.
        /// </summary>
        private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

        #endregion /attributes

        #region Properties

        public IGeometry Geometry
        {
            get
            {
                return _pageSettings.Geometry as IGeometry;
            }

            set
            {
                // A value that does not implement IGeometryScalars becomes null here, so it
                // reaches ForNull the same way a null value does.
                IGeometryScalars geometry = value as IGeometryScalars;
                CheckParameter.ForNull(geometry);
                _pageSettings.Geometry = geometry;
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
            }
        }

        public GeometryPageType PageType
        {
            get
            {
                return GeometryPageType.Dimensions;
            }
        }
        #endregion

        #region IGeometryPage

        public void CopyFromGeometry()
        {
            CopyValuesFromGeometry();
        }

        /// <summary>
        /// Geometry, VariablesHandler and Preferences must all be set before this runs.
        /// ConnectedGeometry is then read repeatedly, and it is null unless the stored geometry is
        /// an ExtensionalFixture.
        /// </summary>
        public void CopyValuesFromGeometry()
        {
            CheckParameter.ForNull(Geometry);
            CheckParameter.ForNull(VariablesHandler);
            CheckParameter.ForNull(Preferences);

            _initializing = true;

            GeometryPageHelper.CopyDimensionFromGeometry(textBoxWidth, unitsWidth, ExtensionalFixture.WidthDimension, _pageSettings, toolTip1);
            GeometryPageHelper.CopyDimensionFromGeometry(textBoxThickness, unitsThickness, ExtensionalFixture.ThicknessDimension, _pageSettings, toolTip1);

            GeometryPageHelper.CopyDimensionFromGeometry(textBoxDrumDiameter, unitsDrumDiameter, ExtensionalFixture.DrumDiameterDimension, _pageSettings, toolTip1);
            // The drum diameter box is filled even when its row is then hidden.
            PanelDrumDiameterVisible(ConnectedGeometry.ShowDrumDiameter);

            PanelEnvironmentalSystemVisible( ConnectedGeometry.ShowEnvironmentalSystem );
            // The environmental combo is filled only when it is shown, so a hidden combo keeps
            // whatever items it had before.
            if ( ConnectedGeometry.ShowEnvironmentalSystem )
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, true);
            }

			// The serial number is formatted with the current UI culture.
			labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString( System.Globalization.CultureInfo.CurrentCulture );
			panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;
            // Label and combo share one visibility flag, and the same flag decides whether the
            // combo is filled below.
            labelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
            if (ConnectedGeometry.ShowSurfaceFinish)
            {
                GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);
            }
            _initializing = false;
        }

        void PanelDrumDiameterVisible(bool show)
        {
            labelDrumDiameter.Visible = textBoxDrumDiameter.Visible = unitsDrumDiameter.Visible = show;
        }

        void PanelEnvironmentalSystemVisible(bool show)
        {
            labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = show;
        }

        /// <summary>
        /// Only visible, selectable children raise Validating here, so a hidden drum diameter box
        /// never blocks the page. The result is false if any handler cancels.
        /// </summary>
        public bool CheckPageIsValid()
        {
            return this.ValidateChildren( ValidationConstraints.Visible | ValidationConstraints.Selectable );
        }

        /// <summary>
        /// Returns null when the stored geometry is some other IGeometryScalars type. The handlers
        /// below would then fail on member access.
        /// </summary>
        public ExtensionalFixture ConnectedGeometry {
            get {
                return _pageSettings.Geometry as ExtensionalFixture;
            }
        }

        private void TextBoxWidthValidating(object sender, CancelEventArgs e)
        {
            // Skipped during filling so that text set by the code is not checked or flagged by
            // errorProvider.
            if ( _initializing ) return;
            GeometryPageHelper.ValidatingDimension(textBoxWidth, ExtensionalFixture.WidthDimension, _pageSettings, sender, e, errorProvider);
        }

        /// <summary>
        /// Has no _initializing guard. WinForms raises Validated only after Validating finishes
        /// without cancel.
        /// </summary>
        private void TextBoxWidthValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxWidth, ExtensionalFixture.WidthDimension, _pageSettings);
        }

        private void TextBoxThicknessValidating(object sender, CancelEventArgs e)
        {
            if ( _initializing ) return;
            GeometryPageHelper.ValidatingDimension(textBoxThickness, ExtensionalFixture.ThicknessDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxThicknessValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxThickness, ExtensionalFixture.ThicknessDimension, _pageSettings);
        }

        private void TextBoxDrumDiameterValidating(object sender, CancelEventArgs e)
        {
            if ( _initializing ) return;
            GeometryPageHelper.ValidatingDimension(textBoxDrumDiameter, ExtensionalFixture.DrumDiameterDimension, _pageSettings, sender, e, errorProvider);
        }

        private void TextBoxDrumDiameterValidated(object sender, EventArgs e)
        {
            GeometryPageHelper.ValidatedDimension(textBoxDrumDiameter, ExtensionalFixture.DrumDiameterDimension, _pageSettings);
        }

        private void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
        {
            if ( !_initializing ) {
                // Stores the raw index, which is -1 when the list has no selection.
                ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex;
            }
        }

        private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ( !_initializing ) {
                // Same pattern as the environmental combo: the index is written only outside
                // filling.
                ConnectedGeometry.SurfaceFinish = comboBoxSurfaceFinish.SelectedIndex;
            }
        }

		#endregion /IGeometryPage

		#region Dispose

		/// <summary>
		/// The components container owns errorProvider and toolTip1, so disposing it releases both.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion /dispose

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtensionalFixtureDimensionsPage));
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
            this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
            this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
            this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.labelSerialNumber = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelSurfaceFinish = new System.Windows.Forms.Label();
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
            // labelDrumDiameter
            // 
            resources.ApplyResources(this.labelDrumDiameter, "labelDrumDiameter");
            this.labelDrumDiameter.Name = "labelDrumDiameter";
            // 
            // textBoxDrumDiameter
            // 
            resources.ApplyResources(this.textBoxDrumDiameter, "textBoxDrumDiameter");
            this.textBoxDrumDiameter.Name = "textBoxDrumDiameter";
            this.textBoxDrumDiameter.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxDrumDiameterValidating);
            this.textBoxDrumDiameter.Validated += new System.EventHandler(this.TextBoxDrumDiameterValidated);
            // 
            // unitsDrumDiameter
            // 
            resources.ApplyResources(this.unitsDrumDiameter, "unitsDrumDiameter");
            this.unitsDrumDiameter.Name = "unitsDrumDiameter";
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
            this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsDrumDiameter, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxDrumDiameter, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsThickness, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxThickness, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelDrumDiameter, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsWidth, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxWidth, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelThickness, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelWidth, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 4);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelSurfaceFinish
            // 
            resources.ApplyResources(this.labelSurfaceFinish, "labelSurfaceFinish");
            this.labelSurfaceFinish.Name = "labelSurfaceFinish";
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
            // ExtensionalFixtureDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.panelSerialNumber);
            this.Name = "ExtensionalFixtureDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.panelSerialNumber.ResumeLayout(false);
            this.panelSerialNumber.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These fields are created in InitializeComponent. The serial panel and the surface finish
        /// label and combo have their visibility toggled in CopyValuesFromGeometry.
        /// </summary>
        FlowLayoutPanel panelSerialNumber;
        Label label1;
        Label labelSerialNumber;
        TableLayoutPanel tableLayoutPanel1;
        Label labelSurfaceFinish;
        ComboBox comboBoxSurfaceFinish;
        /// <summary>
        /// Stays null only if InitializeComponent never ran, which is why Dispose checks it first.
        /// </summary>
        System.ComponentModel.IContainer components = null;
        #endregion /Designer
    }
}
