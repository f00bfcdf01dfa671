/*
 * Edits a high sensitivity pressure cell geometry as a geometry page. The geometry, variables
 * handler and preferences are kept in one GeometryPageSettings, which every GeometryPageHelper
 * call uses to fill a field or write a validated entry back. CopyValuesFromGeometry loads all
 * fields under the _initializing guard, then sets row visibility and the radio buttons from the
 * stored bob type. Choosing another bob type writes it back, applies that bob's defaults and
 * reloads the page. Each text box carries its parameter definition in Tag for the shared
 * validation handlers; the loading-gap box is handled as a miscellaneous parameter instead.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
	/// <summary>
	/// Dimensions page for the high sensitivity pressure cell. The bob type (standard, vane or
	/// starch) is stored as a dimension of the geometry; the cylinder sizes are shown for the
	/// standard and vane bobs and the calibration factor for the starch bob.
	/// </summary>
	public class ArHspcDimensionsPage : UserControl, IGeometryPage
	{
		/// <summary>
		/// Shared by every helper call, which reads the geometry, variables handler and preferences
		/// from here.
		/// </summary>
		private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

		/// <summary>
		/// True while the fields are filled from the geometry, so the handlers write nothing back.
		/// </summary>
		private bool _initializing;

		private System.ComponentModel.IContainer components = null;
		private ErrorProvider errorProvider;
		private ToolTip toolTip1;
		private TableLayoutPanel tableLayoutPanel1;
		private FlowLayoutPanel panelBobType;
		private RadioButton radioButtonStandard;
		private RadioButton radioButtonVane;
		private RadioButton radioButtonStarch;
		private Label labelBobDiameter;
		private TextBox textBoxBobDiameter;
		private Label unitsBobDiameter;
		private Label labelLength;
		private TextBox textBoxLength;
		private Label unitsLength;
		private Label labelCupDiameter;
		private TextBox textBoxCupDiameter;
		private Label unitsCupDiameter;
		private Label labelGap;
		private TextBox textBoxGap;
		private Label unitsGap;
		private Label labelCalibrationFactor;
		private TextBox textBoxCalibrationFactor;
		private Label unitsCalibrationFactor;
		private Label labelBackoffDistance;
		private TextBox textBoxBackoffDistance;
		private Label unitsBackoffDistance;
		private Label labelMaterial;
		private ComboBox comboBoxMaterial;
		private Label labelSerialNumberText;
		private Label labelSerialNumber;

		public ArHspcDimensionsPage()
		{
			InitializeComponent();
		}

		#region IGeometryPage
		public IGeometry Geometry
		{
			// Null when the stored geometry is not an IGeometry.
			get { return _pageSettings.Geometry as IGeometry; }
			set
			{
				// The as-cast turns any value that is not IGeometryScalars into null, so such a
				// value reaches the null check just like null does.
				IGeometryScalars geometryScalars = value as IGeometryScalars;
				CheckParameter.ForNull(geometryScalars, null);
				_pageSettings.Geometry = geometryScalars;
			}
		}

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

		public GeometryPageType PageType
		{
			get { return GeometryPageType.DimensionalPage; }
		}

		public void CopyFromGeometry()
		{
			CopyValuesFromGeometry();
		}

		/// <summary>
		/// Reloads every field from the geometry and shows the fields of the stored bob type.
		/// Geometry, VariablesHandler and Preferences must be set first.
		/// </summary>
		public void CopyValuesFromGeometry()
		{
			CheckParameter.ForNull(Geometry, null);
			CheckParameter.ForNull(VariablesHandler, null);
			CheckParameter.ForNull(Preferences, null);

			// Setting Checked and the combo selection below raises the change handlers; this flag
			// stops them from writing back or reloading recursively.
			_initializing = true;
			ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType bobType = ConnectedGeometry.HighSensitivityPressureCellBobType;
			bool isStarch = bobType == ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Starch;

			GeometryPageHelper.CopyDimensionFromGeometry(textBoxBobDiameter, unitsBobDiameter, ConcentricCylinders.BobDiameterDimension, _pageSettings, toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxLength, unitsLength, ConcentricCylinders.BobLengthDimension, _pageSettings, toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxCupDiameter, unitsCupDiameter, ConcentricCylinders.CupDiameterDimension, _pageSettings, toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxGap, unitsGap, ConcentricCylinders.GapDimension, _pageSettings, toolTip1);
			// Every field is filled, including hidden ones, so a bob-type change only has to alter
			// visibility.
			GeometryPageHelper.CopyDimensionFromGeometry(textBoxCalibrationFactor, unitsCalibrationFactor, StarchCellHelper.CalibrationFactorDimension, _pageSettings, toolTip1);
			GeometryPageHelper.CopyMiscellaneousFromGeometry(textBoxBackoffDistance, unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, toolTip1);
			GeometryPageHelper.CopyMiscellaneousFromGeometry(comboBoxMaterial, ConnectedGeometry.MaterialDefinition, _pageSettings, false);

			SetRowVisible(labelBobDiameter, textBoxBobDiameter, unitsBobDiameter, !isStarch);
			SetRowVisible(labelLength, textBoxLength, unitsLength, !isStarch);
			SetRowVisible(labelCupDiameter, textBoxCupDiameter, unitsCupDiameter, !isStarch);
			SetRowVisible(labelCalibrationFactor, textBoxCalibrationFactor, unitsCalibrationFactor, isStarch);
			// The gap row is disabled rather than hidden, as the geometry's EnableGap decides.
			textBoxGap.Enabled = unitsGap.Enabled = labelGap.Enabled = ConnectedGeometry.EnableGap;

			labelSerialNumber.Text = ConnectedGeometry.SerialNumber.ToString(CultureInfo.CurrentCulture);
			labelSerialNumberText.Visible = labelSerialNumber.Visible = ConnectedGeometry.ShowSerialNumber;

			// For example, a stored Vane checks only Vane, shows the bob diameter, length and cup
			// diameter rows, and hides the calibration factor.
			radioButtonStandard.Checked = bobType == ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Standard;
			radioButtonVane.Checked = bobType == ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Vane;
			radioButtonStarch.Checked = isStarch;

			_initializing = false;
		}

		public bool CheckPageIsValid()
		{
			// Hidden fields of the other bob types do not block the page.
			return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
		}
		#endregion IGeometryPage

		/// <summary>
		/// Null when the geometry is not a high sensitivity pressure cell.
		/// </summary>
		public ArHighSensitivityPressureCell ConnectedGeometry
		{
			get { return Geometry as ArHighSensitivityPressureCell; }
		}

		private static void SetRowVisible(Label label, TextBox textBox, Label units, bool show)
		{
			label.Visible = textBox.Visible = units.Visible = show;
		}

		/// <summary>
		/// Stores the new bob type, sets the inertia and calibration factor defaults of that bob
		/// and reloads the page.
		/// </summary>
		private void BobTypeChanged(ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType newBobType)
		{
			// The bob type is stored as the numeric value of the enum.
			_pageSettings.Geometry.SetDimension(ConnectedGeometry.BobTypeDimension.ScalarId, (double)newBobType);
			// The defaults are applied after the new type is stored; the reload then shows them
			// along with the new row visibility.
			ConnectedGeometry.SetDefaultInertiaByBobType(newBobType);
			ConnectedGeometry.SetCalibrationFactorDimensionDefaultByBobType(newBobType);
			// The reload sets the radio buttons again under the guard, so it does not call back
			// into this method.
			CopyValuesFromGeometry();
		}

		private void RadioButtonStandardCheckedChanged(object sender, EventArgs e)
		{
			// CheckedChanged fires on both the button being unchecked and the one being checked.
			// Only the newly checked one acts, so one selection leads to one BobTypeChanged.
			if (!_initializing && radioButtonStandard.Checked)
			{
				BobTypeChanged(ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Standard);
			}
		}

		private void RadioButtonVaneCheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing && radioButtonVane.Checked)
			{
				BobTypeChanged(ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Vane);
			}
		}

		private void RadioButtonStarchCheckedChanged(object sender, EventArgs e)
		{
			if (!_initializing && radioButtonStarch.Checked)
			{
				BobTypeChanged(ArHighSensitivityPressureCell.ArHighSensitivityPressureCellBobType.Starch);
			}
		}

		private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_initializing)
			{
				// The material is stored as the combo's selected index, so the order of the combo
				// items decides which material is stored.
				ConnectedGeometry.Material = comboBoxMaterial.SelectedIndex;
			}
		}

		private void DimensionValidating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (_initializing)
			{
				return;
			}
			TextBox textBox = (TextBox)sender;
			// The loading-gap box is a miscellaneous parameter rather than a dimension, so it goes
			// through a different helper.
			if (textBox == textBoxBackoffDistance)
			{
				GeometryPageHelper.ValidatingMiscellaneous(textBox, RheologyGeometry.BackoffDistanceDefinition, _pageSettings, sender, e, errorProvider);
			}
			else
			{
				// The cast relies on AddRow having put the definition in Tag.
				GeometryPageHelper.ValidatingDimension(textBox, (GeometryParameterDefinition)textBox.Tag, _pageSettings, sender, e, errorProvider);
			}
		}

		private void DimensionValidated(object sender, EventArgs e)
		{
			TextBox textBox = (TextBox)sender;
			if (textBox == textBoxBackoffDistance)
			{
				GeometryPageHelper.ValidatedMiscellaneous(textBox, RheologyGeometry.BackoffDistanceDefinition, _pageSettings);
			}
			else
			{
				// WinForms raises Validated only when Validating was not cancelled, so only
				// accepted entries are written back.
				GeometryPageHelper.ValidatedDimension(textBox, (GeometryParameterDefinition)textBox.Tag, _pageSettings);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds one label, text box and units row at the given table row and attaches both
		/// validation handlers to the text box.
		/// </summary>
		private TextBox AddRow(int row, string text, out Label label, out Label units, GeometryParameterDefinition dimension)
		{
			label = new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
			units = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
			var textBox = new TextBox { Tag = dimension, Anchor = AnchorStyles.Left | AnchorStyles.Right };
			textBox.Validating += DimensionValidating;
			textBox.Validated += DimensionValidated;
			tableLayoutPanel1.Controls.Add(label, 0, row);
			tableLayoutPanel1.Controls.Add(textBox, 1, row);
			tableLayoutPanel1.Controls.Add(units, 2, row);
			return textBox;
		}

		/// <summary>
		/// Row 0 holds the bob-type radio buttons across all three columns; rows 1 to 5 hold the
		/// dimensions, row 6 the loading gap, row 7 the material and row 8 the serial number.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			errorProvider = new ErrorProvider(components) { ContainerControl = this };
			toolTip1 = new ToolTip(components);
			tableLayoutPanel1 = new TableLayoutPanel { ColumnCount = 3, Dock = DockStyle.Fill, AutoSize = true };
			panelBobType = new FlowLayoutPanel { AutoSize = true };
			radioButtonStandard = new RadioButton { Text = "Standard", AutoSize = true };
			radioButtonVane = new RadioButton { Text = "Vane", AutoSize = true };
			radioButtonStarch = new RadioButton { Text = "Starch", AutoSize = true };
			comboBoxMaterial = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Anchor = AnchorStyles.Left | AnchorStyles.Right };
			labelMaterial = new Label { Text = "Material", AutoSize = true, Anchor = AnchorStyles.Left };
			labelSerialNumberText = new Label { Text = "Serial number", AutoSize = true, Anchor = AnchorStyles.Left };
			labelSerialNumber = new Label { AutoSize = true, Anchor = AnchorStyles.Left };

			SuspendLayout();
			tableLayoutPanel1.SuspendLayout();

			radioButtonStandard.CheckedChanged += RadioButtonStandardCheckedChanged;
			radioButtonVane.CheckedChanged += RadioButtonVaneCheckedChanged;
			radioButtonStarch.CheckedChanged += RadioButtonStarchCheckedChanged;
			panelBobType.Controls.Add(radioButtonStandard);
			panelBobType.Controls.Add(radioButtonVane);
			panelBobType.Controls.Add(radioButtonStarch);
			tableLayoutPanel1.Controls.Add(panelBobType, 0, 0);
			tableLayoutPanel1.SetColumnSpan(panelBobType, 3);

			textBoxBobDiameter = AddRow(1, "Bob diameter", out labelBobDiameter, out unitsBobDiameter, ConcentricCylinders.BobDiameterDimension);
			textBoxLength = AddRow(2, "Bob length", out labelLength, out unitsLength, ConcentricCylinders.BobLengthDimension);
			textBoxCupDiameter = AddRow(3, "Cup diameter", out labelCupDiameter, out unitsCupDiameter, ConcentricCylinders.CupDiameterDimension);
			textBoxGap = AddRow(4, "Gap", out labelGap, out unitsGap, ConcentricCylinders.GapDimension);
			textBoxCalibrationFactor = AddRow(5, "Calibration factor", out labelCalibrationFactor, out unitsCalibrationFactor, StarchCellHelper.CalibrationFactorDimension);
			textBoxBackoffDistance = AddRow(6, "Loading gap", out labelBackoffDistance, out unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition);

			comboBoxMaterial.SelectedIndexChanged += ComboBoxMaterialSelectedIndexChanged;
			tableLayoutPanel1.Controls.Add(labelMaterial, 0, 7);
			tableLayoutPanel1.Controls.Add(comboBoxMaterial, 1, 7);
			tableLayoutPanel1.SetColumnSpan(comboBoxMaterial, 2);
			tableLayoutPanel1.Controls.Add(labelSerialNumberText, 0, 8);
			tableLayoutPanel1.Controls.Add(labelSerialNumber, 1, 8);

			Controls.Add(tableLayoutPanel1);
			Name = "ArHspcDimensionsPage";
			AutoScaleMode = AutoScaleMode.Font;
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
