/*
 * Edits a starch cell geometry: gap, calibration factor, backoff distance, material, environmental
 * system, surface finish and the disposable flag. CopyValuesFromGeometry pushes geometry values
 * into the controls while _initializing is set, which keeps the change and validating handlers
 * from writing back. User edits flow back in two ways. Text boxes use Validating/Validated pairs
 * delegated to GeometryPageHelper with the error provider. Combo boxes use SelectedIndexChanged
 * handlers that store the index on ConnectedGeometry. Geometry, VariablesHandler and Preferences
 * must all be set before CopyValuesFromGeometry, which checks each for null.
 */
using System;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Geometries;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
	public class StarchCellDimensionsPage : UserControl, IGeometryPageAutoFill, IGeometryPage
	{
		/// <summary>
		/// Holds the geometry, variables handler and preferences, and is passed to every
		/// GeometryPageHelper call so the helpers read and write the same geometry.
		/// </summary>
		readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

		/// <summary>
		/// True only while CopyValuesFromGeometry fills the controls. The handlers test it so that
		/// programmatic changes are neither validated nor written back.
		/// </summary>
		bool _initializing;
		private Label labelMaterial;
		private ComboBox comboBoxMaterial;


		private ErrorProvider errorProvider;
		private System.ComponentModel.IContainer components = null;
		private ToolTip toolTip1;
		private Label labelGap;
		private TextBox textBoxGap;
		private Label unitsGap;
		private TextBox textBoxBackoffDistance;
		private Label unitsBackoffDistance;
		private Label labelBackoffDistance;
		private Label labelCalibrationFactor;
		private TextBox textBoxCalibrationFactor;
		private Label unitsCalibrationFactor;
		private ComboBox comboBoxEnvironmentalSystem;
		private Label labelEnvironmentalSystem;
		private FlowLayoutPanel panelSerialNumber;
		private Label label1;
		private Label labelSerialNumber;
		private TableLayoutPanel tableLayoutPanel1;
		private Label labelSurfaceFinish;
		private ComboBox comboBoxSurfaceFinish;
		private CheckBox checkBoxDisposable;
		
		public StarchCellDimensionsPage()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		public IGeometry Geometry
		{ get { return _pageSettings.Geometry as IGeometry; }
			// A value that is not IGeometryScalars becomes null through the cast before it reaches
			// the null check.
			set { IGeometryScalars geometry = value as IGeometryScalars;
				CheckParameter.ForNull(geometry, null);
				_pageSettings.Geometry = geometry; } }
		public CommonComponents.Variables.IVariablesHandler VariablesHandler
		{ get { return _pageSettings.VariablesHandler; }
			set { _pageSettings.VariablesHandler = value; } }
		public CommonComponents.Variables.IVariablePreferences Preferences
		{ get { return _pageSettings.Preferences; }
			set { _pageSettings.Preferences = value; } }
		
		public GeometryPageType PageType
		{ get { return GeometryPageType.StarchCell; } }
		
		public void CopyFromGeometry()
		{
			CopyValuesFromGeometry();
		}
		
		public void CopyValuesFromGeometry()
		{
			CheckParameter.ForNull(Geometry, null);
			CheckParameter.ForNull(VariablesHandler, null);
			CheckParameter.ForNull(Preferences, null);
			// Set before any control is filled, because filling the combo boxes raises
			// SelectedIndexChanged.
			_initializing = true;
			
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, StarchCellHelper.GapDimension, _pageSettings, toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxCalibrationFactor, unitsCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings, toolTip1);

			GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);

			// The environmental row is shown and filled only when the geometry asks for it.
			labelEnvironmentalSystem.Visible = comboBoxEnvironmentalSystem.Visible = ConnectedGeometry.ShowEnvironmentalSystem;
			if(comboBoxEnvironmentalSystem.Visible)
			{ GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxEnvironmentalSystem, ConnectedGeometry.GeometryEnvironmentalSystemDefinition, _pageSettings, false); }
			
			GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance,
			                                                 RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);

			// The serial number is formatted with the current culture.
			labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(System.Globalization.CultureInfo.CurrentCulture);
			panelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

			labelSurfaceFinish.Visible = comboBoxSurfaceFinish.Visible = ConnectedGeometry.ShowSurfaceFinish;
			// Unlike the environmental combo, the surface finish combo is filled even when it is
			// hidden.
			GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxSurfaceFinish, ConnectedGeometry.SurfaceFinishDefinition, _pageSettings, false);

			checkBoxDisposable.Visible = ConnectedGeometry.ShowDisposable;
			checkBoxDisposable.Checked = ConnectedGeometry.Disposable;

			this._initializing = false;
		}
		
		/// <summary>
		/// Only visible, selectable children are validated, so hidden combos are skipped. The
		/// result is false if any Validating handler cancels.
		/// </summary>
		public bool CheckPageIsValid()
		{
			return this.ValidateChildren(ValidationConstraints.Selectable|ValidationConstraints.Visible);
		}
		
		/// <summary>
		/// _initializing is not set here, so setting SelectedIndex runs the change handlers, which
		/// write material and surface finish straight into ConnectedGeometry.
		/// </summary>
		public void AutoFill(GeometryCodingEntry codingEntry)
		{
			int materialIndex = codingEntry.GetMaterialIndex();
			// An index outside the combo's item range falls back to item 5.
			if(materialIndex >= 0 && materialIndex < this.comboBoxMaterial.Items.Count)
			{ this.comboBoxMaterial.SelectedIndex = materialIndex; }
			else
			{ this.comboBoxMaterial.SelectedIndex = 5; }

			// Surface is one-based while combo indices are zero-based: a Surface of 1 selects
			// index 0. Out-of-range results fall back to item 4.
			int surfaceFinish = (int)codingEntry.Surface - 1;
			if (surfaceFinish >= 0 && surfaceFinish < this.comboBoxSurfaceFinish.Items.Count)
			{ this.comboBoxSurfaceFinish.SelectedIndex = surfaceFinish; }
			else
			{ this.comboBoxSurfaceFinish.SelectedIndex = 4; }

			this.checkBoxDisposable.Checked = codingEntry.Disposable;
		}

		/// <summary>
		/// Null when the stored geometry is not an ArStarchCell.
		/// </summary>
		public ArStarchCell ConnectedGeometry
		{ get { return _pageSettings.Geometry as ArStarchCell; } }

		void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
		{
			// The combo's selected index is stored directly as the material value.
			if(!_initializing)
			{ ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex; }
		}

		void TextBoxGapValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_initializing) return;
			GeometryPageHelper.ValidatingDimension(textBoxGap, StarchCellHelper.GapDimension, _pageSettings, sender, e, errorProvider);
		}

		/// <summary>
		/// WinForms raises Validated only when Validating was not cancelled, so this runs only for
		/// text that passed the check.
		/// </summary>
		void TextBoxGapValidated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(textBoxGap, StarchCellHelper.GapDimension, _pageSettings);
		}

		void TextBoxBackoffDistanceValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_initializing) return;
			GeometryPageHelper.ValidatingMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition,
			                                           _pageSettings, sender, e, errorProvider);
		}

		void TextBoxBackoffDistanceValidated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedMiscellaneous(textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
		}

		void TextBoxCalibrationFactorValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(_initializing) return;
			GeometryPageHelper.ValidatingDimension(textBoxCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings, sender, e, errorProvider);
		}

		void TextBoxCalibrationFactorValidated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(textBoxCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings);
		}

		void ComboBoxEnvironmentalSystemSelectedIndexChanged(object sender, EventArgs e)
		{
			if(!_initializing)
			{ ConnectedGeometry.GeometryEnvironmentalSystem = comboBoxEnvironmentalSystem.SelectedIndex; }
		}

		/// <summary>
		/// components owns errorProvider and toolTip1, which were created with it, so disposing it
		/// disposes both.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}


		/// <summary>
		/// Builds the table layout. Rows run from 0 to 6: gap, calibration factor, backoff
		/// distance, material, environmental system, surface finish and disposable. Column 0 holds
		/// labels, column 1 holds inputs, and column 2 holds units. Texts and sizes come from the
		/// resources.
		/// </summary>
		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StarchCellDimensionsPage));
			this.labelMaterial = new System.Windows.Forms.Label();
			this.comboBoxMaterial = new System.Windows.Forms.ComboBox();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.labelGap = new System.Windows.Forms.Label();
			this.textBoxGap = new System.Windows.Forms.TextBox();
			this.unitsGap = new System.Windows.Forms.Label();
			this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
			this.unitsBackoffDistance = new System.Windows.Forms.Label();
			this.labelBackoffDistance = new System.Windows.Forms.Label();
			this.labelCalibrationFactor = new System.Windows.Forms.Label();
			this.textBoxCalibrationFactor = new System.Windows.Forms.TextBox();
			this.unitsCalibrationFactor = new System.Windows.Forms.Label();
			this.comboBoxEnvironmentalSystem = new System.Windows.Forms.ComboBox();
			this.labelEnvironmentalSystem = new System.Windows.Forms.Label();
			this.panelSerialNumber = new System.Windows.Forms.FlowLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.labelSerialNumber = new System.Windows.Forms.Label();
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.labelSurfaceFinish = new System.Windows.Forms.Label();
			this.comboBoxSurfaceFinish = new System.Windows.Forms.ComboBox();
			this.checkBoxDisposable = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.panelSerialNumber.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelMaterial
			// 
			resources.ApplyResources(this.labelMaterial, "labelMaterial");
			this.labelMaterial.Name = "labelMaterial";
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
			// labelCalibrationFactor
			// 
			resources.ApplyResources(this.labelCalibrationFactor, "labelCalibrationFactor");
			this.labelCalibrationFactor.Name = "labelCalibrationFactor";
			// 
			// textBoxCalibrationFactor
			// 
			resources.ApplyResources(this.textBoxCalibrationFactor, "textBoxCalibrationFactor");
			this.textBoxCalibrationFactor.Name = "textBoxCalibrationFactor";
			this.textBoxCalibrationFactor.Validating += new System.ComponentModel.CancelEventHandler(this.TextBoxCalibrationFactorValidating);
			this.textBoxCalibrationFactor.Validated += new System.EventHandler(this.TextBoxCalibrationFactorValidated);
			// 
			// unitsCalibrationFactor
			// 
			resources.ApplyResources(this.unitsCalibrationFactor, "unitsCalibrationFactor");
			this.unitsCalibrationFactor.Name = "unitsCalibrationFactor";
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
			this.tableLayoutPanel1.Controls.Add(this.comboBoxEnvironmentalSystem, 1, 4);
			this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 0);
			this.tableLayoutPanel1.Controls.Add(this.labelEnvironmentalSystem, 0, 4);
			this.tableLayoutPanel1.Controls.Add(this.unitsCalibrationFactor, 2, 1);
			this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 2);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxMaterial, 1, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelMaterial, 0, 3);
			this.tableLayoutPanel1.Controls.Add(this.labelCalibrationFactor, 0, 1);
			this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 2);
			this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.textBoxCalibrationFactor, 1, 1);
			this.tableLayoutPanel1.Controls.Add(this.labelSurfaceFinish, 0, 5);
			this.tableLayoutPanel1.Controls.Add(this.comboBoxSurfaceFinish, 1, 5);
			this.tableLayoutPanel1.Controls.Add(this.checkBoxDisposable, 1, 6);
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
			// checkBoxDisposable
			// 
			resources.ApplyResources(this.checkBoxDisposable, "checkBoxDisposable");
			this.checkBoxDisposable.Name = "checkBoxDisposable";
			this.checkBoxDisposable.UseVisualStyleBackColor = true;
			// 
			// StarchCellDimensionsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Controls.Add(this.panelSerialNumber);
			this.Name = "StarchCellDimensionsPage";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.panelSerialNumber.ResumeLayout(false);
			this.panelSerialNumber.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Also runs during AutoFill, which does not set _initializing.
			if (!_initializing)
			{ this.ConnectedGeometry.SurfaceFinish = this.comboBoxSurfaceFinish.SelectedIndex; }
		}
	}
}
