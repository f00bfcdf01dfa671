using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
	/// <summary>
	/// Summary description for LinearManualGeometryDimensionsPage.
	/// </summary>
	public class LinearManualGeometryDimensionsPage : UserControl, IGeometryPage
	{
		#region Private Members

		/// <summary>
		/// Holds the geometry, variables handler and preferences that every helper call reads.
		/// </summary>
		private GeometryPageSettings pageSettings = new GeometryPageSettings();

		private bool initializing;
		private ErrorProvider errorProvider;
		private ToolTip toolTip1;
		private TextBox textBoxLinearStrainConstant;
		private Label labelLinearStrainConstant;
		private Label unitsLinearStrainConstant;
		private TextBox textBoxLinearStressConstant;
		private Label labelLinearStressConstant;
		private Label unitsLinearStressConstant;
		private TextBox textBoxBackoffDistance;
		private Label labelBackoffDistance;
		private Label unitsBackoffDistance;
		private Label labelGap;
		private Label unitsGap;
		private TextBox textBoxGap;
		private TableLayoutPanel tableLayoutPanel1;
		private IContainer components = null;

		#endregion

		#region Constructor

		public LinearManualGeometryDimensionsPage()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		#endregion

		#region IGeometryPage Members

		/// <summary>
		/// Gets or sets the instrument geometry instance.
		/// </summary>
		public IGeometry Geometry
		{
			// Returns null if the stored geometry does not implement IGeometry.
			get { return pageSettings.Geometry as IGeometry; }
			set
			{
				// Any geometry that is not IGeometryScalars, including null, becomes null here and
				// fails the null check.
				IGeometryScalars geo = value as IGeometryScalars;

				CheckParameter.ForNull(geo);

				pageSettings.Geometry = geo;
			}
		}

		/// <summary>
		/// Gets or sets the variables handler instance.
		/// </summary>
		public IVariablesHandler VariablesHandler
		{
			get { return pageSettings.VariablesHandler; }
			set { pageSettings.VariablesHandler = value; }
		}

		/// <summary>
		/// Gets or sets the preferences.
		/// </summary>
		public IVariablePreferences Preferences
		{
			get { return pageSettings.Preferences; }
			set { pageSettings.Preferences = value; }
		}

		/// <summary>
		/// Gets the type of the page.
		/// </summary>
		public GeometryPageType PageType
		{
			get { return GeometryPageType.ManualLinear;}
		}

		public void CopyFromGeometry()
		{
			CopyValuesFromGeometry();
		}
		/// <summary>
		/// Copies the values from the instrument geometry into the user controls.
		/// </summary>
		public void CopyValuesFromGeometry()
		{
			// Make sure we have a geometry and handles.
			CheckParameter.ForNull(Geometry);
			CheckParameter.ForNull(VariablesHandler);
			CheckParameter.ForNull(Preferences);

			// Set while the controls are being filled so the Validating handlers skip their
			// checks; otherwise loading a stored value could flag an error before the user has
			// typed anything.
			initializing = true;

			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxLinearStressConstant, this.unitsLinearStressConstant,
						  LinearManualGeometry.LinearStressConstantDimension,
				pageSettings, toolTip1);

			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxLinearStrainConstant, this.unitsLinearStrainConstant,
						  LinearManualGeometry.LinearStrainConstantDimension,
				pageSettings, toolTip1);
			
			// The gap dimension comes from AresG3ManualGeometry, not LinearManualGeometry.
			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxGap, this.unitsGap,
						  AresG3ManualGeometry.GapDimension,
				pageSettings, toolTip1);

			// Backoff distance is a definition from RheologyGeometry, so it goes through the
			// miscellaneous helper rather than the dimension one.
			GeometryPageHelper.CopyMiscellaneousFromGeometry(this.textBoxBackoffDistance, this.unitsBackoffDistance,
                RheologyGeometry.BackoffDistanceDefinition, pageSettings, toolTip1);

			// Must be cleared after the last copy, or later user edits would never be checked.
			initializing = false;
		}

		/// <summary>
		/// This method checks is the user entries are valid.
		/// </summary>
		/// <returns>Boolean value indicating if the data entered is valid.</returns>
		public bool CheckPageIsValid()
		{
		    // Only visible, selectable children are validated, so hidden boxes never block the
		    // page. Returns false if any Validating handler cancels.
		    return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
		}
		#endregion

		#region Properties

		public LinearManualGeometry ManualGeometryGeometry
		{
			// Null when the stored geometry is not a LinearManualGeometry.
			get { return pageSettings.Geometry as LinearManualGeometry; }
		}


		#endregion

		#region Event Handlers

		private void textBoxLinearStressConstant_Validating(object sender, CancelEventArgs e)
		{
			// While loading, nothing is checked and e.Cancel is left alone, so focus can move
			// freely.
			if (initializing)
			{

			}
			else
			{
				GeometryPageHelper.ValidatingDimension(this.textBoxLinearStressConstant,
						   LinearManualGeometry.LinearStressConstantDimension, pageSettings, sender, e, this.errorProvider);
			}

		}

		/// <summary>
		/// Runs whenever Validating was not cancelled, whether or not the page is loading.
		/// </summary>
		private void textBoxLinearStressConstant_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxLinearStressConstant,
					   LinearManualGeometry.LinearStressConstantDimension, pageSettings);
		}

		private void textBoxLinearStrainConstant_Validating(object sender, CancelEventArgs e)
		{
			if (initializing)
			{

			}
			else
			{
				GeometryPageHelper.ValidatingDimension(this.textBoxLinearStrainConstant, 
						   LinearManualGeometry.LinearStrainConstantDimension, pageSettings, sender, e, this.errorProvider);
			}
		}

		private void textBoxLinearStrainConstant_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxLinearStrainConstant,
					   LinearManualGeometry.LinearStrainConstantDimension, pageSettings);
		}

		private void textBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
		{
			if (initializing)
			{

			}
			else
			{
				GeometryPageHelper.ValidatingMiscellaneous(this.textBoxBackoffDistance,
						   RheologyGeometry.BackoffDistanceDefinition, pageSettings, sender, e, this.errorProvider);
			}
		}

		private void textBoxBackoffDistance_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedMiscellaneous(this.textBoxBackoffDistance,
					   RheologyGeometry.BackoffDistanceDefinition, pageSettings);
		}

		private void textBoxGap_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxGap,
					   AresG3ManualGeometry.GapDimension, pageSettings);
		}

		private void textBoxGap_Validating(object sender, CancelEventArgs e)
		{
			if (initializing)
				return;

			GeometryPageHelper.ValidatingDimension(this.textBoxGap,
					   AresG3ManualGeometry.GapDimension, pageSettings, sender, e, this.errorProvider);
		}
		#endregion

		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					// The container owns errorProvider and toolTip1, so this disposes them too.
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code


		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LinearManualGeometryDimensionsPage));
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxLinearStrainConstant = new System.Windows.Forms.TextBox();
            this.labelLinearStrainConstant = new System.Windows.Forms.Label();
            this.unitsLinearStrainConstant = new System.Windows.Forms.Label();
            this.textBoxLinearStressConstant = new System.Windows.Forms.TextBox();
            this.labelLinearStressConstant = new System.Windows.Forms.Label();
            this.unitsLinearStressConstant = new System.Windows.Forms.Label();
            this.textBoxBackoffDistance = new System.Windows.Forms.TextBox();
            this.labelBackoffDistance = new System.Windows.Forms.Label();
            this.unitsBackoffDistance = new System.Windows.Forms.Label();
            this.labelGap = new System.Windows.Forms.Label();
            this.unitsGap = new System.Windows.Forms.Label();
            this.textBoxGap = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.ContainerControl = this;
            // 
            // textBoxLinearStrainConstant
            // 
            resources.ApplyResources(this.textBoxLinearStrainConstant, "textBoxLinearStrainConstant");
            this.textBoxLinearStrainConstant.Name = "textBoxLinearStrainConstant";
            this.textBoxLinearStrainConstant.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStrainConstant_Validating);
            this.textBoxLinearStrainConstant.Validated += new System.EventHandler(this.textBoxLinearStrainConstant_Validated);
            // 
            // labelLinearStrainConstant
            // 
            resources.ApplyResources(this.labelLinearStrainConstant, "labelLinearStrainConstant");
            this.labelLinearStrainConstant.Name = "labelLinearStrainConstant";
            // 
            // unitsLinearStrainConstant
            // 
            resources.ApplyResources(this.unitsLinearStrainConstant, "unitsLinearStrainConstant");
            this.unitsLinearStrainConstant.Name = "unitsLinearStrainConstant";
            // 
            // textBoxLinearStressConstant
            // 
            resources.ApplyResources(this.textBoxLinearStressConstant, "textBoxLinearStressConstant");
            this.textBoxLinearStressConstant.Name = "textBoxLinearStressConstant";
            this.textBoxLinearStressConstant.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxLinearStressConstant_Validating);
            this.textBoxLinearStressConstant.Validated += new System.EventHandler(this.textBoxLinearStressConstant_Validated);
            // 
            // labelLinearStressConstant
            // 
            resources.ApplyResources(this.labelLinearStressConstant, "labelLinearStressConstant");
            this.labelLinearStressConstant.Name = "labelLinearStressConstant";
            // 
            // unitsLinearStressConstant
            // 
            resources.ApplyResources(this.unitsLinearStressConstant, "unitsLinearStressConstant");
            this.unitsLinearStressConstant.Name = "unitsLinearStressConstant";
            // 
            // textBoxBackoffDistance
            // 
            resources.ApplyResources(this.textBoxBackoffDistance, "textBoxBackoffDistance");
            this.textBoxBackoffDistance.Name = "textBoxBackoffDistance";
            this.textBoxBackoffDistance.Validated += new System.EventHandler(this.textBoxBackoffDistance_Validated);
            this.textBoxBackoffDistance.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxBackoffDistance_Validating);
            // 
            // labelBackoffDistance
            // 
            resources.ApplyResources(this.labelBackoffDistance, "labelBackoffDistance");
            this.labelBackoffDistance.Name = "labelBackoffDistance";
            // 
            // unitsBackoffDistance
            // 
            resources.ApplyResources(this.unitsBackoffDistance, "unitsBackoffDistance");
            this.unitsBackoffDistance.Name = "unitsBackoffDistance";
            // 
            // labelGap
            // 
            resources.ApplyResources(this.labelGap, "labelGap");
            this.labelGap.Name = "labelGap";
            // 
            // unitsGap
            // 
            resources.ApplyResources(this.unitsGap, "unitsGap");
            this.unitsGap.Name = "unitsGap";
            // 
            // textBoxGap
            // 
            resources.ApplyResources(this.textBoxGap, "textBoxGap");
            this.textBoxGap.Name = "textBoxGap";
            this.textBoxGap.Validating += new System.ComponentModel.CancelEventHandler(this.textBoxGap_Validating);
            this.textBoxGap.Validated += new System.EventHandler(this.textBoxGap_Validated);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelLinearStressConstant, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.textBoxBackoffDistance, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxGap, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.unitsGap, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelGap, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLinearStrainConstant, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.unitsBackoffDistance, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxLinearStressConstant, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelLinearStrainConstant, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.labelBackoffDistance, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.unitsLinearStressConstant, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.unitsLinearStrainConstant, 2, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // LinearManualGeometryDimensionsPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "LinearManualGeometryDimensionsPage";
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
