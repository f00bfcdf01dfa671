namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.RheologyGeneral;
	using CalroVex.CommonComponents.RheologyGeneral.Geometries;

	/// <summary>
	/// This user control class allows users to modify shear sandwich dimensions.
	/// </summary>
	public class ShearSandwichDimensionsPage : UserControl, IGeometryPage
	{
		private bool initializing;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.GroupBox groupBoxSpacer;
		private System.Windows.Forms.RadioButton radioButton1mm;
		private System.Windows.Forms.RadioButton radioButton2mm;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.RadioButton radioButtonCylindrical;
		private System.Windows.Forms.RadioButton radioButtonRectangular;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private SolidSampleDimensionsPage solidSampleDimensions;
		private System.Windows.Forms.RadioButton radioButtonHalfmm;
		private System.Windows.Forms.RadioButton radioButtonOther;
		private System.Windows.Forms.TableLayoutPanel shapeTableLayoutPanel;
		private System.Windows.Forms.TableLayoutPanel spacerTableLayoutPanel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// The designer wires the radio-button handlers, so Geometry, VariablesHandler and
		/// Preferences must all be assigned before CopyValuesFromGeometry is called.
		/// </summary>
		public ShearSandwichDimensionsPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region IGeometryPage Members

		/// <summary>
		/// The geometry that this parameter page acts on.  Must be an IGeometry object
		/// </summary>
		public IGeometry Geometry
		{
			get
			{
				// Returns null if the stored geometry is not an IGeometry.
				return pageSettings.Geometry as IGeometry;
			}

			set
			{
				IGeometryScalars newGeometry = value as IGeometryScalars;
				CheckParameter.ForNull(newGeometry, null);
				pageSettings.Geometry = newGeometry;
				// The inner page receives the same object, so both pages edit one set of
				// dimensions.
				solidSampleDimensions.Geometry = value;
				((RheologyGeometry)shearSandGeom).ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(scalars_Changed);
			}
		}

		public CalroVex.CommonComponents.Variables.IVariablesHandler VariablesHandler
		{
			get { return pageSettings.VariablesHandler; }
			set
			{
				pageSettings.VariablesHandler = value;
				solidSampleDimensions.VariablesHandler = value;
			}
		}

		public CalroVex.CommonComponents.Variables.IVariablePreferences Preferences
		{
			get { return pageSettings.Preferences; }
			set
			{
				pageSettings.Preferences = value;
				solidSampleDimensions.Preferences = value;
			}
		}

		public GeometryPageType PageType
		{
			get { return GeometryPageType.Dimensions; }
		}

		public void CopyFromGeometry()
		{
			CopyValuesFromGeometry();
		}

		public void CopyValuesFromGeometry()
		{
			// Throws unless Geometry, VariablesHandler and Preferences are all set.
			CheckParameter.ForNull(Geometry, null);
			CheckParameter.ForNull(VariablesHandler, null);
			CheckParameter.ForNull(Preferences, null);
			// The flag stops the radio-button handlers from writing back while the buttons are
			// being set from the geometry.
			initializing = true;
			solidSampleDimensions.CopyValuesFromGeometry();
			radioButtonRectangular.Checked = IsRectangular;
			radioButtonCylindrical.Checked = !IsRectangular;
			// Spacer codes map as 0 to the 2 mm button, 1 to 1 mm, 2 to half a millimetre and 3 to
			// other.
			radioButton2mm.Checked = RheologyGeometry.ValueZero(Spacer);
			radioButton1mm.Checked = RheologyGeometry.ValuesEqual(Spacer, 1);
			radioButtonHalfmm.Checked = RheologyGeometry.ValuesEqual(Spacer, 2);
			radioButtonOther.Checked = RheologyGeometry.ValuesEqual(Spacer, 3);
			ShowOrHideControls();
			initializing = false;
		}

		public bool CheckPageIsValid()
		{
			// Only visible, selectable child controls are validated, so hidden dimension fields
			// never block the page.
			return ValidateChildren(ValidationConstraints.Selectable | ValidationConstraints.Visible);
		}
		#endregion

		#region Private members
		private readonly GeometryPageSettings pageSettings = new GeometryPageSettings();

		/// <summary>
		/// Null when the geometry is not a shear sandwich; callers dereference it without a check.
		/// </summary>
		private ShearSandwich shearSandGeom { get { return pageSettings.Geometry as ShearSandwich; } }

		private bool IsRectangular
		{
			get
			{
				return RheologyGeometry.ValueZero(pageSettings.Geometry.GetDimension(CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.RectangularOrCylindricalDimension.ScalarId));
			}
			set
			{
				pageSettings.Geometry.SetDimension(CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.RectangularOrCylindricalDimension.ScalarId, value ? (int)RectCylinderType.Rectangular : (int)RectCylinderType.Cylindrical);
			}
		}
		private int Spacer
		{
			get
			{
				return shearSandGeom.Spacer;
			}
			set
			{
				shearSandGeom.Spacer = value;
			}
		}
		#endregion

		private void radioButton2mm_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				if (radioButton2mm.Checked)
				{
					Spacer = 0;
					// Reloads the page so dimensions that depend on the spacer are shown again.
					CopyValuesFromGeometry();
				}
			}
		}

		private void radioButton1mm_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				if (radioButton1mm.Checked)
				{
					Spacer = 1;
					CopyValuesFromGeometry();
				}
			}
		}

		private void radioButtonHalfmm_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				if (radioButtonHalfmm.Checked)
				{
					Spacer = 2;
					CopyValuesFromGeometry();
				}
			}
		}

		private void radioButtonOther_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				if (radioButtonOther.Checked)
				{
					// Choosing other only records the code and does not reload the page.
					Spacer = 3;
				}
			}
		}

		private void radioButtonRectangular_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				// Only the newly checked button acts, so the unchecked partner's event does not
				// undo the change.
				if (radioButtonRectangular.Checked)
				{
					IsRectangular = true;
					ShowOrHideControls();
				}
			}
		}

		private void radioButtonCylindrical_CheckedChanged(object sender, EventArgs e)
		{
			if (!initializing)
			{
				if (radioButtonCylindrical.Checked)
				{
					IsRectangular = false;
					ShowOrHideControls();
				}
			}
		}

		private void ShowOrHideControls()
		{
			tableLayoutPanelMain.SuspendLayout();
			solidSampleDimensions.ShowOrHideControls();
			tableLayoutPanelMain.ResumeLayout();
			tableLayoutPanelMain.PerformLayout();
		}

		#region strips Events
		private void scalars_Changed(object sender, MultipleEventArgs e)
		{
			ScalarPool pool = sender as ScalarPool;
			if (pool != null)
			{
				// The transaction groups any changes made while reloading the page into one update
				// of the pool.
				using (Transaction tr = Transaction.On(pool))
				{
					for (int index = 0; index < e.Count; index++)
					{
						ScalarChangedEventArgs arg = e[index] as ScalarChangedEventArgs;
						if (arg != null)
						{
							// Only thickness and spacer changes reload the page; other scalar
							// changes are ignored.
							if (arg.ScalarId == CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample.ThicknessDimension.ScalarId
								|| arg.ScalarId == ShearSandwich.SpacerDimension.ScalarId)
							{
								CopyValuesFromGeometry();
							}
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Removes the scalar-change handler so the geometry does not keep calling a disposed page.
		/// </summary>
		protected void DisposeMain(bool disposing)
		{
			if (pageSettings.Geometry != null && ((RheologyGeometry)shearSandGeom).ScalarPool != null)
				((RheologyGeometry)shearSandGeom).ScalarPool.Events.OnChanged -= new EventHandler<MultipleEventArgs>(scalars_Changed);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs whether or not disposing is true, so the handler is also removed on the
			// finalizer path.
			DisposeMain(disposing);
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShearSandwichDimensionsPage));
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.groupBoxSpacer = new System.Windows.Forms.GroupBox();
			this.spacerTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.radioButtonOther = new System.Windows.Forms.RadioButton();
			this.radioButton2mm = new System.Windows.Forms.RadioButton();
			this.radioButtonHalfmm = new System.Windows.Forms.RadioButton();
			this.radioButton1mm = new System.Windows.Forms.RadioButton();
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.shapeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.radioButtonRectangular = new System.Windows.Forms.RadioButton();
			this.radioButtonCylindrical = new System.Windows.Forms.RadioButton();
			this.solidSampleDimensions = new CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSampleDimensionsPage();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.groupBoxSpacer.SuspendLayout();
			this.spacerTableLayoutPanel.SuspendLayout();
			this.tableLayoutPanelMain.SuspendLayout();
			this.panel3.SuspendLayout();
			this.shapeTableLayoutPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// errorProvider
			// 
			this.errorProvider.ContainerControl = this;
			// 
			// groupBoxSpacer
			// 
			resources.ApplyResources(this.groupBoxSpacer, "groupBoxSpacer");
			this.groupBoxSpacer.Controls.Add(this.spacerTableLayoutPanel);
			this.groupBoxSpacer.Name = "groupBoxSpacer";
			this.groupBoxSpacer.TabStop = false;
			// 
			// spacerTableLayoutPanel
			// 
			resources.ApplyResources(this.spacerTableLayoutPanel, "spacerTableLayoutPanel");
			this.spacerTableLayoutPanel.Controls.Add(this.radioButtonOther, 3, 0);
			this.spacerTableLayoutPanel.Controls.Add(this.radioButton2mm, 0, 0);
			this.spacerTableLayoutPanel.Controls.Add(this.radioButtonHalfmm, 2, 0);
			this.spacerTableLayoutPanel.Controls.Add(this.radioButton1mm, 1, 0);
			this.spacerTableLayoutPanel.Name = "spacerTableLayoutPanel";
			// 
			// radioButtonOther
			// 
			resources.ApplyResources(this.radioButtonOther, "radioButtonOther");
			this.radioButtonOther.Name = "radioButtonOther";
			this.radioButtonOther.TabStop = true;
			this.radioButtonOther.UseVisualStyleBackColor = true;
			this.radioButtonOther.CheckedChanged += new System.EventHandler(this.radioButtonOther_CheckedChanged);
			// 
			// radioButton2mm
			// 
			resources.ApplyResources(this.radioButton2mm, "radioButton2mm");
			this.radioButton2mm.Name = "radioButton2mm";
			this.radioButton2mm.TabStop = true;
			this.radioButton2mm.UseVisualStyleBackColor = true;
			this.radioButton2mm.CheckedChanged += new System.EventHandler(this.radioButton2mm_CheckedChanged);
			// 
			// radioButtonHalfmm
			// 
			resources.ApplyResources(this.radioButtonHalfmm, "radioButtonHalfmm");
			this.radioButtonHalfmm.Name = "radioButtonHalfmm";
			this.radioButtonHalfmm.TabStop = true;
			this.radioButtonHalfmm.UseVisualStyleBackColor = true;
			this.radioButtonHalfmm.CheckedChanged += new System.EventHandler(this.radioButtonHalfmm_CheckedChanged);
			// 
			// radioButton1mm
			// 
			resources.ApplyResources(this.radioButton1mm, "radioButton1mm");
			this.radioButton1mm.Name = "radioButton1mm";
			this.radioButton1mm.TabStop = true;
			this.radioButton1mm.UseVisualStyleBackColor = true;
			this.radioButton1mm.CheckedChanged += new System.EventHandler(this.radioButton1mm_CheckedChanged);
			// 
			// tableLayoutPanelMain
			// 
			resources.ApplyResources(this.tableLayoutPanelMain, "tableLayoutPanelMain");
			this.tableLayoutPanelMain.Controls.Add(this.panel3, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.groupBoxSpacer, 0, 2);
			this.tableLayoutPanelMain.Controls.Add(this.solidSampleDimensions, 0, 1);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			// 
			// panel3
			// 
			resources.ApplyResources(this.panel3, "panel3");
			this.panel3.Controls.Add(this.shapeTableLayoutPanel);
			this.panel3.Name = "panel3";
			// 
			// shapeTableLayoutPanel
			// 
			resources.ApplyResources(this.shapeTableLayoutPanel, "shapeTableLayoutPanel");
			this.shapeTableLayoutPanel.Controls.Add(this.radioButtonRectangular, 0, 0);
			this.shapeTableLayoutPanel.Controls.Add(this.radioButtonCylindrical, 1, 0);
			this.shapeTableLayoutPanel.Name = "shapeTableLayoutPanel";
			// 
			// radioButtonRectangular
			// 
			resources.ApplyResources(this.radioButtonRectangular, "radioButtonRectangular");
			this.radioButtonRectangular.Name = "radioButtonRectangular";
			this.radioButtonRectangular.TabStop = true;
			this.radioButtonRectangular.UseVisualStyleBackColor = true;
			this.radioButtonRectangular.CheckedChanged += new System.EventHandler(this.radioButtonRectangular_CheckedChanged);
			// 
			// radioButtonCylindrical
			// 
			resources.ApplyResources(this.radioButtonCylindrical, "radioButtonCylindrical");
			this.radioButtonCylindrical.Name = "radioButtonCylindrical";
			this.radioButtonCylindrical.TabStop = true;
			this.radioButtonCylindrical.UseVisualStyleBackColor = true;
			this.radioButtonCylindrical.CheckedChanged += new System.EventHandler(this.radioButtonCylindrical_CheckedChanged);
			// 
			// solidSampleDimensions
			// 
			resources.ApplyResources(this.solidSampleDimensions, "solidSampleDimensions");
			this.solidSampleDimensions.Geometry = null;
			this.solidSampleDimensions.Name = "solidSampleDimensions";
			this.solidSampleDimensions.Preferences = null;
			this.solidSampleDimensions.VariablesHandler = null;
			// 
			// ShearSandwichDimensionsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Name = "ShearSandwichDimensionsPage";
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.groupBoxSpacer.ResumeLayout(false);
			this.groupBoxSpacer.PerformLayout();
			this.spacerTableLayoutPanel.ResumeLayout(false);
			this.spacerTableLayoutPanel.PerformLayout();
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanelMain.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.shapeTableLayoutPanel.ResumeLayout(false);
			this.shapeTableLayoutPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}

}
