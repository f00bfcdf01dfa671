/*
 * Shows and edits an RSA G3 geometry's constant factors (gap temperature compensation, upper and
 * lower compliance, mass and orientation angle) plus a thermal compensation mode check box. The
 * caller first sets Geometry, VariablesHandler and Preferences, all kept in one
 * GeometryPageSettings object, and then calls CopyValuesFromGeometry. That call fills each text
 * box through GeometryPageHelper and sets each row's visibility from flags read off the geometry.
 * Edits go back one field at a time as focus leaves a box, while the check box writes the mode
 * straight into the geometry on every change. CheckPageIsValid reruns validation over whatever is
 * visible and selectable.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
	/// <summary>
	/// Constants page for the geometry editor. Each field has a Validating/Validated pair, and rows
	/// not used by the fixture are hidden.
	/// </summary>
	public class RSAG3ConstantsPage : UserControl, IGeometryPage
	{
		#region Private

		/// <summary>
		/// Each factor row is a caption label, a text box and a units label. label1 is the
		/// orientation angle row's caption, since OrientationAngleVisible switches it together with
		/// that row's box and units.
		/// </summary>
		private System.Windows.Forms.TextBox textBoxGapTracking;
		private System.Windows.Forms.Label labelGapTrackingUnits;
		private System.Windows.Forms.Label labelGapTracking;
		private System.Windows.Forms.TextBox textBoxCompliance;
		private System.Windows.Forms.Label labelComplianceUnits;
		private System.Windows.Forms.Label labelCompliance;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ToolTip toolTip1;
		/// <summary>
		/// Stands for the geometry's thermal compensation mode. Checked maps to the active mode and
		/// unchecked to Passive, so no other mode can be written from this page.
		/// </summary>
		private CheckBox checkBoxThermalCompensationMode;
		private System.Windows.Forms.Label labelLowerCompliance;
		private System.Windows.Forms.Label labelLowerComplianceUnits;
		private System.Windows.Forms.TextBox textBoxLowerCompliance;
		private System.Windows.Forms.TextBox textBoxMass;
		private System.Windows.Forms.Label labelMass;
		private System.Windows.Forms.Label labelMassUnits;
		private System.Windows.Forms.TextBox textBoxOrientationAngle;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label labelOrientationAngleUnits;
		/// <summary>
		/// Six rows of caption, box and units columns: gap tracking in row 0, the check box in row
		/// 1 across all three columns, then upper compliance, lower compliance, mass and
		/// orientation angle in rows 2 to 5.
		/// </summary>
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

		/// <summary>
		/// Holds the geometry, variables handler and preferences that the shared helper methods
		/// read and write.
		/// </summary>
		private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();

		/// <summary>
		/// Owns errorProvider and toolTip1, which are created with it, so disposing it releases
		/// both.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion
		#region Constructor

		public RSAG3ConstantsPage()
		{
			InitializeComponent();
			// Set after InitializeComponent so it overrides the size applied from resources.
			Size = new Size(586, 200);
		}

		#endregion

		#region IGeometryPage Implementation

		/// <summary>
		/// Setting this only stores the geometry; the controls keep their old values until
		/// CopyValuesFromGeometry runs.
		/// </summary>
		public IGeometry Geometry
		{
			get
			{
				return (pageSettings.Geometry as IGeometry);
			}
			set
			{
				IGeometryScalars geometryScalar = value as IGeometryScalars;
				// A value that is not IGeometryScalars becomes null through the cast, so the null
				// check rejects it the same way as a null.
				CheckParameter.ForNull(geometryScalar, null);
				pageSettings.Geometry = geometryScalar;
			}
		}

		/// <summary>
		/// Kept in pageSettings so the helper calls that copy and validate values can reach it; the
		/// page itself never reads it except in the null check.
		/// </summary>
		public IVariablesHandler VariablesHandler
		{
			get 
			{ 
				return pageSettings.VariablesHandler;
			}
			set
			{
				pageSettings.VariablesHandler = value;
			}
		}

        public IVariablePreferences Preferences
        {
            get
            {
                return pageSettings.Preferences;
            }
            set
            {
                pageSettings.Preferences = value;
            }   
        }

		/// <summary>
		/// Always Constants, whichever geometry is set.
		/// </summary>
		public GeometryPageType PageType
		{
			get
			{
                return GeometryPageType.Constants;
			}
		}

		/// <summary>
		/// Same as CopyValuesFromGeometry. Needs Geometry, VariablesHandler and Preferences set
		/// first.
		/// </summary>
		public void CopyFromGeometry()
		{
            this.CopyValuesFromGeometry();
		}

		
		/// <summary>
		/// Fills each row and then sets its visibility, so a row hidden by its show flag still
		/// holds the geometry's current value. The orientation row is the exception when its bucket
		/// entries are missing.
		/// </summary>
		public void CopyValuesFromGeometry()
		{
            CheckParameter.ForNull(Geometry, null);
            CheckParameter.ForNull(VariablesHandler, null);
            CheckParameter.ForNull(Preferences, null);
            // Geometry must be a RheologyGeometry. For any other IGeometry this cast yields null
            // and the Show* reads below throw.
            RheologyGeometry geometry = this.Geometry as RheologyGeometry;

			// Every factor row uses this same call shape. The definition passed here must match
			// the one its Validating and Validated handlers use, or the box would show one scalar
			// and store into another.
			GeometryPageHelper.CopyFactorFromGeometry(textBoxGapTracking, labelGapTrackingUnits, RheologyGeometry.GapTemperatureCompensationDefinition, pageSettings, toolTip1);
			GapTrackingVisible(geometry.ShowGapTemperatureCompensation);
            // Setting Checked raises CheckedChanged when the value changes, and that handler
            // writes the mode back into the geometry. Any stored mode other than the active one
            // shows as unchecked.
            checkBoxThermalCompensationMode.Checked = (geometry.GeometryThermalCompMode == (int)ThermalCompMode.RSAG2ActiveThermalComp);
            checkBoxThermalCompensationMode.Visible = geometry.ShowGeometryThermalCompMode;

			GeometryPageHelper.CopyFactorFromGeometry(textBoxCompliance, labelComplianceUnits, GeometryAresG3Helper.UpperLinearComplianceDefinition, pageSettings, toolTip1);
			// Upper and lower compliance share one show flag, so they always appear or hide
			// together.
			ComplianceVisible(geometry.ShowCompliance);
			GeometryPageHelper.CopyFactorFromGeometry(textBoxLowerCompliance, labelLowerComplianceUnits, GeometryAresG3Helper.LowerLinearComplianceDefinition, pageSettings, toolTip1);
			LowerComplianceVisible(geometry.ShowCompliance);
			GeometryPageHelper.CopyFactorFromGeometry(textBoxMass, labelMassUnits, RheologyGeometry.MassDefinition, pageSettings, toolTip1);
			MassVisible(geometry.ShowMass);

            // The orientation row is filled and shown only when both bucket entries exist.
            // Otherwise the row is hidden and its text box keeps whatever it held before.
            if (geometry.MiscellaneousBucket.Contains(RheologyScalarIds.ShowGeometryOrientationAngle) &&
                geometry.FactorsBucket.Contains(RheologyScalarIds.GeometryOrientationAngle))
            {
                // isShow and shut feed only the trace line below; the visibility call reads the
                // flag from the bucket again.
                bool isShow = ((SuperValue)geometry.MiscellaneousBucket[RheologyScalarIds.ShowGeometryOrientationAngle]).GetBool();
                double shut = ((SuperValue)geometry.FactorsBucket[RheologyScalarIds.GeometryOrientationAngle]).GetDouble();

                // Trace output goes to the configured trace listeners and is compiled in only when
                // TRACE is defined.
                Trace.WriteLine( "ShowGeometryOrientationAngle: " + isShow.ToString() + " GeometryOrientationAngle: " + shut.ToString());
                // A false flag hides the row, but the box below is still filled from the geometry.
                OrientationAngleVisible(((SuperValue)geometry.MiscellaneousBucket[RheologyScalarIds.ShowGeometryOrientationAngle]).GetBool());
                GeometryPageHelper.CopyFactorFromGeometry(textBoxOrientationAngle, labelOrientationAngleUnits, AresG3SolidSample.OrientationAngleDefinition,
                                                          pageSettings, toolTip1);
            }
            else
            {
                OrientationAngleVisible(false);
            }
		}

		/// <summary>
		/// Each visibility helper switches caption, box and units together, so a row is never
		/// partly shown. Hiding the box also removes it from the visible-only validation in
		/// CheckPageIsValid.
		/// </summary>
		private void GapTrackingVisible(bool show)
		{
			labelGapTracking.Visible = labelGapTrackingUnits.Visible = textBoxGapTracking.Visible = show;
		}

		private void ComplianceVisible(bool show)
		{
			labelCompliance.Visible = labelComplianceUnits.Visible = textBoxCompliance.Visible = show;
		}

		private void LowerComplianceVisible(bool show)
		{
			labelLowerCompliance.Visible = labelLowerComplianceUnits.Visible = textBoxLowerCompliance.Visible = show;
		}

		private void MassVisible(bool show)
		{			
			labelMass.Visible = labelMassUnits.Visible = textBoxMass.Visible = show;
		}

        private void OrientationAngleVisible(bool show)
        {
            label1.Visible = labelOrientationAngleUnits.Visible = textBoxOrientationAngle.Visible = show;
        }

		public bool CheckPageIsValid()
		{
			// Hidden or unselectable fields are skipped, so a fixture that hides a field is never
			// blocked by that field's text. Returns false if any Validating handler cancels.
			return (ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible));
		}

		#endregion

		#region Event Handlers

		private void textBoxGapTracking_Validating(object sender, CancelEventArgs e)
		{
			// Cancelling here keeps focus in the box. The matching Validated handler, which stores
			// the value, then does not run.
			GeometryPageHelper.ValidatingFactor(textBoxGapTracking, RheologyGeometry.GapTemperatureCompensationDefinition, pageSettings, sender, e, errorProvider);
		}

		/// <summary>
		/// Runs only after textBoxGapTracking_Validating lets the value through.
		/// </summary>
		private void textBoxGapTracking_Validated(object sender, EventArgs e)
		{
			FactorValidated(RheologyGeometry.GapTemperatureCompensationDefinition, textBoxGapTracking);
		}

		/// <summary>
		/// Shared by every field: stores the validated text into the geometry through the page
		/// settings.
		/// </summary>
		void FactorValidated(GeometryParameterDefinition parameterDefinition, TextBox valueControl)
		{
			GeometryPageHelper.ValidatedFactor(valueControl, parameterDefinition, pageSettings);
		}

		private void textBoxCompliance_Validating(object sender, CancelEventArgs e)
		{
			GeometryPageHelper.ValidatingFactor(textBoxCompliance, GeometryAresG3Helper.UpperLinearComplianceDefinition, pageSettings, sender, e, errorProvider);
		}

		private void textBoxCompliance_Validated(object sender, EventArgs e)
		{
			FactorValidated(GeometryAresG3Helper.UpperLinearComplianceDefinition, textBoxCompliance);
		}
		/// <summary>
		/// Only two modes are produced: checked gives active compensation, unchecked gives Passive.
		/// Runs on every change, including the one made while loading.
		/// </summary>
		private void checkBoxThermalCompensationMode_CheckedChanged(object sender, EventArgs e)
		{
			(Geometry as RheologyGeometry).GeometryThermalCompMode = (checkBoxThermalCompensationMode.Checked == true ?
																	(int)ThermalCompMode.RSAG2ActiveThermalComp : (int)ThermalCompMode.Passive);
		}

		/// <summary>
		/// Runs on Load, after the designer text has been applied, so a derived page's text
		/// replaces it.
		/// </summary>
		private void ConstantsPage_Load(object sender, EventArgs e)
		{
			// The base hook does nothing, so the check box keeps its resource text unless a
			// derived page overrides it.
			UpdateThermalCompensationModeCheckBoxText(this.checkBoxThermalCompensationMode);
		}

		// Override this for different text.
		protected virtual void UpdateThermalCompensationModeCheckBoxText(CheckBox checkBox)
		{
		}

		private void textBoxLowerCompliance_Validating(object sender, CancelEventArgs e)
		{
			GeometryPageHelper.ValidatingFactor(textBoxLowerCompliance, GeometryAresG3Helper.LowerLinearComplianceDefinition, pageSettings, sender, e, errorProvider);
		}

		private void textBoxLowerCompliance_Validated(object sender, EventArgs e)
		{
			FactorValidated(GeometryAresG3Helper.LowerLinearComplianceDefinition, textBoxLowerCompliance);
		}

		private void textBoxMass_Validating(object sender, CancelEventArgs e)
		{
			GeometryPageHelper.ValidatingFactor(textBoxMass, RheologyGeometry.MassDefinition, pageSettings, sender, e, errorProvider);
		}

		private void textBoxMass_Validated(object sender, EventArgs e)
		{
			FactorValidated(RheologyGeometry.MassDefinition, textBoxMass);
		}
		#endregion

        /// <summary>
        /// Placed outside the event region but follows the same Validating and Validated pattern.
        /// It uses AresG3SolidSample.OrientationAngleDefinition, the same definition
        /// CopyValuesFromGeometry uses to fill this box.
        /// </summary>
        private void textBoxOrientationAngle_Validated(object sender, EventArgs e)
        {
            FactorValidated(AresG3SolidSample.OrientationAngleDefinition, textBoxOrientationAngle);
        }

        private void textBoxOrientationAngle_Validating(object sender, CancelEventArgs e)
        {
            GeometryPageHelper.ValidatingFactor(textBoxOrientationAngle, AresG3SolidSample.OrientationAngleDefinition, pageSettings, sender, e, errorProvider);
        }

        #region Dispose & InitializeComponent

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only managed disposal releases the components container; child controls are disposed
            // by the base Control through its Controls collection.
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            // Runs whether or not disposing is true, so the control's own handle and children are
            // always released.
            base.Dispose( disposing );
        }
		
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RSAG3ConstantsPage));
            this.textBoxGapTracking = new System.Windows.Forms.TextBox();
            this.labelGapTrackingUnits = new System.Windows.Forms.Label();
            this.labelGapTracking = new System.Windows.Forms.Label();
            this.textBoxCompliance = new System.Windows.Forms.TextBox();
            this.labelComplianceUnits = new System.Windows.Forms.Label();
            this.labelCompliance = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxOrientationAngle = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelOrientationAngleUnits = new System.Windows.Forms.Label();
            this.textBoxMass = new System.Windows.Forms.TextBox();
            this.labelMass = new System.Windows.Forms.Label();
            this.labelMassUnits = new System.Windows.Forms.Label();
            this.labelLowerCompliance = new System.Windows.Forms.Label();
            this.labelLowerComplianceUnits = new System.Windows.Forms.Label();
            this.textBoxLowerCompliance = new System.Windows.Forms.TextBox();
            this.checkBoxThermalCompensationMode = new System.Windows.Forms.CheckBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxGapTracking
            // 
            resources.ApplyResources(this.textBoxGapTracking, "textBoxGapTracking");
            this.textBoxGapTracking.Name = "textBoxGapTracking";
            this.textBoxGapTracking.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGapTracking_Validating);
            this.textBoxGapTracking.Validated += new System.EventHandler(this.textBoxGapTracking_Validated);
            // 
            // labelGapTrackingUnits
            // 
            resources.ApplyResources(this.labelGapTrackingUnits, "labelGapTrackingUnits");
            this.labelGapTrackingUnits.Name = "labelGapTrackingUnits";
            // 
            // labelGapTracking
            // 
            resources.ApplyResources(this.labelGapTracking, "labelGapTracking");
            this.labelGapTracking.Name = "labelGapTracking";
            // 
            // textBoxCompliance
            // 
            resources.ApplyResources(this.textBoxCompliance, "textBoxCompliance");
            this.textBoxCompliance.Name = "textBoxCompliance";
            this.textBoxCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxCompliance_Validating);
            this.textBoxCompliance.Validated += new System.EventHandler(this.textBoxCompliance_Validated);
            // 
            // labelComplianceUnits
            // 
            resources.ApplyResources(this.labelComplianceUnits, "labelComplianceUnits");
            this.labelComplianceUnits.Name = "labelComplianceUnits";
            // 
            // labelCompliance
            // 
            resources.ApplyResources(this.labelCompliance, "labelCompliance");
            this.labelCompliance.Name = "labelCompliance";
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxOrientationAngle
            // 
            resources.ApplyResources(this.textBoxOrientationAngle, "textBoxOrientationAngle");
            this.textBoxOrientationAngle.Name = "textBoxOrientationAngle";
            this.textBoxOrientationAngle.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxOrientationAngle_Validating);
            this.textBoxOrientationAngle.Validated += new System.EventHandler(this.textBoxOrientationAngle_Validated);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelOrientationAngleUnits
            // 
            resources.ApplyResources(this.labelOrientationAngleUnits, "labelOrientationAngleUnits");
            this.labelOrientationAngleUnits.Name = "labelOrientationAngleUnits";
            // 
            // textBoxMass
            // 
            resources.ApplyResources(this.textBoxMass, "textBoxMass");
            this.textBoxMass.Name = "textBoxMass";
            this.textBoxMass.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxMass_Validating);
            this.textBoxMass.Validated += new System.EventHandler(this.textBoxMass_Validated);
            // 
            // labelMass
            // 
            resources.ApplyResources(this.labelMass, "labelMass");
            this.labelMass.Name = "labelMass";
            // 
            // labelMassUnits
            // 
            resources.ApplyResources(this.labelMassUnits, "labelMassUnits");
            this.labelMassUnits.Name = "labelMassUnits";
            // 
            // labelLowerCompliance
            // 
            resources.ApplyResources(this.labelLowerCompliance, "labelLowerCompliance");
            this.labelLowerCompliance.Name = "labelLowerCompliance";
            // 
            // labelLowerComplianceUnits
            // 
            resources.ApplyResources(this.labelLowerComplianceUnits, "labelLowerComplianceUnits");
            this.labelLowerComplianceUnits.Name = "labelLowerComplianceUnits";
            // 
            // textBoxLowerCompliance
            // 
            resources.ApplyResources(this.textBoxLowerCompliance, "textBoxLowerCompliance");
            this.textBoxLowerCompliance.Name = "textBoxLowerCompliance";
            this.textBoxLowerCompliance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLowerCompliance_Validating);
            this.textBoxLowerCompliance.Validated += new System.EventHandler(this.textBoxLowerCompliance_Validated);
            // 
            // checkBoxThermalCompensationMode
            // 
            resources.ApplyResources(this.checkBoxThermalCompensationMode, "checkBoxThermalCompensationMode");
            this.tableLayoutPanel1.SetColumnSpan(this.checkBoxThermalCompensationMode, 3);
            this.checkBoxThermalCompensationMode.Name = "checkBoxThermalCompensationMode";
            this.checkBoxThermalCompensationMode.UseVisualStyleBackColor = true;
            this.checkBoxThermalCompensationMode.CheckedChanged += new System.EventHandler(this.checkBoxThermalCompensationMode_CheckedChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelOrientationAngleUnits, 2, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxOrientationAngle, 1, 5);
            this.tableLayoutPanel1.Controls.Add(this.labelMassUnits, 2, 4);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.textBoxMass, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelLowerComplianceUnits, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelMass, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.labelLowerCompliance, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLowerCompliance, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelComplianceUnits, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelCompliance, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxCompliance, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxThermalCompensationMode, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelGapTrackingUnits, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGapTracking, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelGapTracking, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // RSAG3ConstantsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "RSAG2ConstantsPage";
            this.Load += new System.EventHandler(this.ConstantsPage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		#endregion
	}
}
