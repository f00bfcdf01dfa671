/*
 * Edits a linear manual rheology geometry through a user control: three dimension boxes, a backoff
 * distance, and, where the geometry shows them, material, surface finish and a disposable flag.
 * The geometry, variables handler and preferences all live in one GeometryPageSettings that is
 * handed to every GeometryPageHelper call, so all three must be set before CopyValuesFromGeometry
 * fills the controls. Each text box is checked in its Validating handler, which reports problems
 * through the error provider, and is written back to the geometry in its Validated handler. The
 * combo boxes and check box write straight to the geometry when they change. CheckPageIsValid runs
 * that validation over the visible, selectable children.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentARUI.GeometrySupport
{
	public partial class LinearManualGeometryDimensionsPage : UserControl, IGeometryPage
	{
		public LinearManualGeometryDimensionsPage()
		{
			InitializeComponent();
		}

		#region IGeometryPage Members
		public IGeometry Geometry
		{
			get
			{
				return this._pageSettings.Geometry as IGeometry;
			}
			set
			{
				// A value that is not an IGeometryScalars becomes null here, so it meets the same
				// null check as a missing geometry.
				IGeometryScalars g = value as IGeometryScalars;
				CheckParameter.ForNull(g, null);
				this._pageSettings.Geometry = g;
			}
		}

		public IVariablesHandler VariablesHandler
		{
			get
			{
				return this._pageSettings.VariablesHandler;
			}
			set
			{
				this._pageSettings.VariablesHandler = value;
			}
		}

		public IVariablePreferences Preferences
		{
			get
			{
				return this._pageSettings.Preferences;
			}
			set
			{
				this._pageSettings.Preferences = value;
			}
		}

		public GeometryPageType PageType
		{
			get
			{
				return GeometryPageType.ManualGeometryType;
			}
		}

		public void CopyFromGeometry()
		{
			this.CopyValuesFromGeometry();
		}

		public void CopyValuesFromGeometry()
		{
			CheckParameter.ForNull(this.Geometry, null);
			CheckParameter.ForNull(this.VariablesHandler, null);
			CheckParameter.ForNull(this.Preferences, null);

			// While this flag is set, the Validating handlers and the combo box handlers do
			// nothing. Loading values into the controls therefore neither marks errors nor writes
			// the loaded values back to the geometry.
			this._initializing = true;

			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxLinearStressConstant, this.unitsLinearStressConstant, DhrLinearManualGeometry.LinearStressConstantDimension, this._pageSettings, this.toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxLinearStrainConstant, this.unitsLinearStrainConstant, DhrLinearManualGeometry.LinearStrainConstantDimension, this._pageSettings, this.toolTip1);
			GeometryPageHelper.CopyDimensionFromGeometry(this.textBoxGap, this.unitsGap, DhrLinearManualGeometry.GapDimension, this._pageSettings, this.toolTip1);
			GeometryPageHelper.CopyMiscellaneousFromGeometry(this.textBoxBackoffDistance, this.unitsBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, this._pageSettings, this.toolTip1);
			// The label and its combo box share one visibility, taken from the geometry, and a
			// hidden combo box is left unfilled. CheckPageIsValid skips it because it validates
			// only visible children.
			this.labelMaterial.Visible = this.comboBoxMaterial.Visible = ((GeometryWithMaterial)this.ConnectedGeometry).ShowMaterial;
			if (this.labelMaterial.Visible)
			{
				GeometryPageHelper.CopyMiscellaneousFromGeometry(this.comboBoxMaterial, ((GeometryWithMaterial)this.ConnectedGeometry).MaterialDefinition, this._pageSettings, false);
			}
			this.labelSurfaceFinish.Visible = this.comboBoxSurfaceFinish.Visible = ((GeometryWithMaterialFinish)this.ConnectedGeometry).ShowSurfaceFinish;
			if (this.labelSurfaceFinish.Visible)
			{
				GeometryPageHelper.CopyMiscellaneousFromGeometry(this.comboBoxSurfaceFinish, ((GeometryWithMaterialFinish)this.ConnectedGeometry).SurfaceFinishDefinition, this._pageSettings, false);
			}
			this.checkBoxDisposable.Visible = ((RheologyGeometry)this.ConnectedGeometry).ShowDisposable;
			if (this.checkBoxDisposable.Visible)
			{
				this.checkBoxDisposable.Checked = ((RheologyGeometry)this.ConnectedGeometry).Disposable;
			}

			this._initializing = false;
		}

		public bool CheckPageIsValid()
		{
			// ValidateChildren raises Validating on each matching child and returns false if any
			// handler cancels. Children that pass then raise Validated, which is where their
			// values are stored.
			return this.ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
		}
		#endregion

		#region implementation details
		/// <summary>
		/// Holds the geometry, variables handler and preferences behind the IGeometryPage
		/// properties, and is the state every helper call reads and writes.
		/// </summary>
		private readonly GeometryPageSettings _pageSettings = new GeometryPageSettings();

		/// <summary>
		/// The as-cast makes this null when the held geometry is not a DhrLinearManualGeometry.
		/// </summary>
		public DhrLinearManualGeometry ConnectedGeometry
		{
			get
			{
				return this._pageSettings.Geometry as DhrLinearManualGeometry;
			}
		}
		#endregion

		#region Event handlers
		private bool _initializing;

		/// <summary>
		/// Skipping the check while loading means a Validating raised during CopyValuesFromGeometry
		/// leaves both the error provider and e.Cancel untouched.
		/// </summary>
		private void textBoxLinearStressConstant_Validating(object sender, CancelEventArgs e)
		{
			if (this._initializing)
			{
				return;
			}
			GeometryPageHelper.ValidatingDimension(this.textBoxLinearStressConstant, DhrLinearManualGeometry.LinearStressConstantDimension, this._pageSettings, sender, e, this.errorProvider);
		}

		/// <summary>
		/// WinForms raises Validated only when Validating was not cancelled, so only text that
		/// passed the check reaches the geometry.
		/// </summary>
		private void textBoxLinearStressConstant_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxLinearStressConstant, DhrLinearManualGeometry.LinearStressConstantDimension, this._pageSettings);
		}

		private void textBoxLinearStrainConstant_Validating(object sender, CancelEventArgs e)
		{
			if (this._initializing)
			{
				return;
			}
			GeometryPageHelper.ValidatingDimension(this.textBoxLinearStrainConstant, DhrLinearManualGeometry.LinearStrainConstantDimension, this._pageSettings, sender, e, this.errorProvider);
		}

		private void textBoxLinearStrainConstant_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxLinearStrainConstant, DhrLinearManualGeometry.LinearStrainConstantDimension, this._pageSettings);
		}

		private void textBoxBackoffDistance_Validating(object sender, CancelEventArgs e)
		{
			if (this._initializing)
			{
				return;
			}
			GeometryPageHelper.ValidatingMiscellaneous(this.textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, this._pageSettings, sender, e, this.errorProvider);
		}

		private void textBoxBackoffDistance_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedMiscellaneous(this.textBoxBackoffDistance, RheologyGeometry.BackoffDistanceDefinition, this._pageSettings);
		}

		void textBoxGap_Validated(object sender, EventArgs e)
		{
			GeometryPageHelper.ValidatedDimension(this.textBoxGap, DhrLinearManualGeometry.GapDimension, this._pageSettings);
		}

		private void textBoxGap_Validating(object sender, CancelEventArgs e)
		{
			if (this._initializing)
			{
				return;
			}
			GeometryPageHelper.ValidatingDimension(this.textBoxGap, DhrLinearManualGeometry.GapDimension, this._pageSettings, sender, e, this.errorProvider);
		}

		/// <summary>
		/// The selected position, not the item itself, is stored as the material. The order in
		/// which the items were loaded is what gives each index its meaning.
		/// </summary>
		private void ComboBoxMaterialSelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this._initializing)
			{
				((GeometryWithMaterial)this.ConnectedGeometry).Material = this.comboBoxMaterial.SelectedIndex;
			}
		}

		private void comboBoxSurfaceFinish_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!this._initializing)
			{
				((GeometryWithMaterialFinish)this.ConnectedGeometry).SurfaceFinish = this.comboBoxSurfaceFinish.SelectedIndex;
			}
		}

		private void checkBoxDisposable_CheckedChanged(object sender, EventArgs e)
		{
			((RheologyGeometry)this.ConnectedGeometry).Disposable = this.checkBoxDisposable.Checked;
		}
		#endregion
	}
}
