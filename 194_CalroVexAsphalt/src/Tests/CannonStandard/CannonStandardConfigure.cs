/*
 * Edits a test's scalar settings in a Windows Forms user control. InitializeForm creates a helper
 * that links the main panel's controls to the object's scalar pool, sets up an embedded
 * temperature-range control, and merges the messages both return. Scalar change events and the
 * Load event both call UpdateControls, which enables or disables inputs from boolean scalars.
 * Until InitializeForm runs, the helper is null, so validation, refresh and the error check do
 * nothing. Disposal unhooks the change handler and releases the helper.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Asphalt;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.Asphalt.Tests.CannonStandard
{
	public class CannonStandardConfigure : System.Windows.Forms.UserControl, AsphaltAdd.IAsphaltForm
	{
		#region -------------------- Fields ------------------
		/// <summary>
		/// Stays null until InitializeForm and is set back to null by DisposeMain. Every member
		/// that uses it checks for null first.
		/// </summary>
		private WinFormScalarFormControlHelper _helper;

		// Required designer variable.
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel mainPanel;
		private System.Windows.Forms.CheckBox Link_AsphaltTrimGapOffsetUseCommon_E;
		private System.Windows.Forms.Label Link_AsphaltTrimGapOffset_U;
		private System.Windows.Forms.TextBox Link_AsphaltTrimGapOffset_E;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.CheckBox Link_AsphaltEquilibrationTimeUseCommon_E;
		private System.Windows.Forms.Label Link_AsphaltEquilibrationTime_U;
		private System.Windows.Forms.TextBox Link_AsphaltEquilibrationTime_E;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label Link_AsphaltResetTemperature_U;
		private System.Windows.Forms.Label Link_AsphaltTemperatureStep_U;
		private System.Windows.Forms.Label Link_AsphaltInitialTemperature_U;
		private System.Windows.Forms.CheckBox Link_AsphaltResetTemperatureShow_E;
		private System.Windows.Forms.TextBox Link_AsphaltResetTemperature_E;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox Link_AsphaltTemperatureStep_E;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.CheckBox Link_AsphaltInitialTemperatureShow_E;
		private System.Windows.Forms.TextBox Link_AsphaltInitialTemperature_E;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox Link_AsphaltPromptNumberOfTests_E;
		private System.Windows.Forms.TextBox Link_AsphaltNumberOfTests_E;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ErrorProvider errorProvider1;
		private AsphaltAdd.TemperatureRangeAndSampleConfigure temperatureRangeAndSampleConfigure;
		#endregion

		#region -------------------- Properties --------------
		public bool HasControlsInError
		{
			get
			{
				// Short-circuits to false before initialization, so the embedded control is not
				// queried then.
				return _helper !=null && (_helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError);
			}
		}
		#endregion

		#region -------------------- Methods -----------------

		public CannonStandardConfigure()
		{
			InitializeComponent();
		}

		public string InitializeForm(IHasScalars scalarObject)
		{
			IVariablesHandler variablesHandler=ApplicationHelper.VariablesHandler;

			// The as-cast passes null when the object does not implement IScalarsEditable. The
			// limits list holds exactly one pool.
			_helper = new WinFormScalarFormControlHelper(scalarObject.ScalarPool, variablesHandler, variablesHandler.VariablePreferences, 
				new System.Collections.Generic.List<ILimitsPool>(){AsphaltApp.Instance.Limits}, scalarObject as IScalarsEditable, 
				1, this);
			_helper.IsEnabled=true;
			_helper.Form=mainPanel;
			_helper.ErrorProvider=errorProvider1;
			// The handler is subscribed before the helper's own InitializeForm call, so changes
			// raised during that call also run UpdateControls.
			scalarObject.ScalarPool.Events.OnChanged += ScalarsChanged;

			string message1 = _helper.InitializeForm(this.mainPanel);

			// The limits and both range scalar IDs are assigned before the child's InitializeForm
			// call below.
			temperatureRangeAndSampleConfigure.Limits = AsphaltApp.Instance.Limits;
			temperatureRangeAndSampleConfigure.TemperatureRange1ScalarId = AsphaltScalarIds.AsphaltTemperatureRange1;
			temperatureRangeAndSampleConfigure.TemperatureRange2ScalarId = AsphaltScalarIds.AsphaltTemperatureRange2;
			string message2 = temperatureRangeAndSampleConfigure.InitializeForm(scalarObject);

			// Returns the panel helper's message and the embedded control's message as one
			// combined result.
			return AsphaltUtilities.CombineErrorMessages(message1, message2);
		}
		
		/// <summary>
		/// Returns true when errors exist, not when the form is valid.
		/// </summary>
		public bool ValidateForm()
		{
			if (_helper!=null)
			{
				// Both parts are validated before the result is combined, so each one shows its
				// own errors even when the other already failed.
				_helper.ValidateForm(this.mainPanel);
				temperatureRangeAndSampleConfigure.ValidateForm();

				return _helper.HasControlsInError || temperatureRangeAndSampleConfigure.HasControlsInError;
			}
			// Before initialization there is nothing to validate, so no errors are reported.
			return false;
		}

		public void SetGroupBoxForeColor(Color newColor)
		{
			AsphaltUtilities.SetGroupBoxForeColor(this, newColor);
			temperatureRangeAndSampleConfigure.SetGroupBoxForeColor(newColor);
		}

		/// <summary>
		/// Brings the enabled state in line with the stored scalars when the control first loads.
		/// If InitializeForm has not run yet, this does nothing.
		/// </summary>
		private void CannonStandardConfigure_Load(object sender, EventArgs e)
		{
			UpdateControls();
		}

		private void UpdateControls()
		{
			if (_helper!=null)
			{
				// Each scalar is cast to SuperValue and read as a bool. For example, if
				// AsphaltNumberOfTestsType is true, both the number-of-tests box and its prompt
				// checkbox are disabled.
				bool useNumberOfTestSelector = ((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltNumberOfTestsType]).GetBool();

				Link_AsphaltNumberOfTests_E.Enabled=!useNumberOfTestSelector;
				Link_AsphaltPromptNumberOfTests_E.Enabled=!useNumberOfTestSelector;

				// Each input is disabled while its matching use-common flag is true, and enabled
				// again when the flag turns false.
				Link_AsphaltEquilibrationTime_E.Enabled = !((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltEquilibrationTimeUseCommon]).GetBool();
				Link_AsphaltTrimGapOffset_E.Enabled = !((SuperValue)_helper.Scalars.MainBucket[AsphaltScalarIds.AsphaltTrimGapOffsetUseCommon]).GetBool();
			}
		}
		#endregion

		#region -------------------- Dispose -----------------

		private void DisposeMain(bool disposing)
		{
			if (disposing)
			{
				// Unsubscribes while the helper still holds the scalar reference, because the
				// helper is released and nulled right after.
				if (_helper != null && _helper.Scalars != null)
				{
					_helper.Scalars.Events.OnChanged -= ScalarsChanged;
				}

				if (_helper != null)
				{
					_helper.Dispose();
					_helper = null;
				}
			}
		}

		private delegate void NoParametersDelegate();
		/// <summary>
		/// Ignores both sender and event arguments. Any change rebuilds the whole enabled state.
		/// </summary>
		private void ScalarsChanged(object sender, MultipleEventArgs e)
		{
			if (App.InvokeRequiredForUI)
			{
				// Marshals the refresh onto the UI thread, because scalar change events can arrive
				// on other threads and control properties must only be set on the thread that owns
				// them. No arguments are passed, because UpdateControls takes no parameters.
				App.BeginInvokeForUI(new NoParametersDelegate(UpdateControls), new object[0]);
			}
			else
			{
				UpdateControls();
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// Designer components are disposed first, then the scalar handler and helper, and
			// finally the base control.
			DisposeMain(disposing);
			base.Dispose( disposing );
		}
		#endregion

		#region -------------------- Designer generated code -------------------

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CannonStandardConfigure));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.Link_AsphaltTrimGapOffsetUseCommon_E = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltTrimGapOffset_U = new System.Windows.Forms.Label();
			this.Link_AsphaltTrimGapOffset_E = new System.Windows.Forms.TextBox();
			this.label10 = new System.Windows.Forms.Label();
			this.Link_AsphaltEquilibrationTimeUseCommon_E = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltEquilibrationTime_U = new System.Windows.Forms.Label();
			this.Link_AsphaltEquilibrationTime_E = new System.Windows.Forms.TextBox();
			this.label8 = new System.Windows.Forms.Label();
			this.Link_AsphaltResetTemperature_U = new System.Windows.Forms.Label();
			this.Link_AsphaltTemperatureStep_U = new System.Windows.Forms.Label();
			this.Link_AsphaltInitialTemperature_U = new System.Windows.Forms.Label();
			this.Link_AsphaltResetTemperatureShow_E = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltResetTemperature_E = new System.Windows.Forms.TextBox();
			this.label4 = new System.Windows.Forms.Label();
			this.Link_AsphaltTemperatureStep_E = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.Link_AsphaltInitialTemperatureShow_E = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltInitialTemperature_E = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.Link_AsphaltPromptNumberOfTests_E = new System.Windows.Forms.CheckBox();
			this.Link_AsphaltNumberOfTests_E = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
			this.temperatureRangeAndSampleConfigure = new AsphaltAdd.TemperatureRangeAndSampleConfigure();
			this.mainPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Controls.Add(this.temperatureRangeAndSampleConfigure);
			this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffsetUseCommon_E);
			this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_U);
			this.mainPanel.Controls.Add(this.Link_AsphaltTrimGapOffset_E);
			this.mainPanel.Controls.Add(this.label10);
			this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTimeUseCommon_E);
			this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_U);
			this.mainPanel.Controls.Add(this.Link_AsphaltEquilibrationTime_E);
			this.mainPanel.Controls.Add(this.label8);
			this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_U);
			this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_U);
			this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_U);
			this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperatureShow_E);
			this.mainPanel.Controls.Add(this.Link_AsphaltResetTemperature_E);
			this.mainPanel.Controls.Add(this.label4);
			this.mainPanel.Controls.Add(this.Link_AsphaltTemperatureStep_E);
			this.mainPanel.Controls.Add(this.label3);
			this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperatureShow_E);
			this.mainPanel.Controls.Add(this.Link_AsphaltInitialTemperature_E);
			this.mainPanel.Controls.Add(this.label2);
			this.mainPanel.Controls.Add(this.Link_AsphaltPromptNumberOfTests_E);
			this.mainPanel.Controls.Add(this.Link_AsphaltNumberOfTests_E);
			this.mainPanel.Controls.Add(this.label1);
			resources.ApplyResources(this.mainPanel, "mainPanel");
			this.mainPanel.Name = "mainPanel";
			// 
			// Link_AsphaltTrimGapOffsetUseCommon_E
			// 
			resources.ApplyResources(this.Link_AsphaltTrimGapOffsetUseCommon_E, "Link_AsphaltTrimGapOffsetUseCommon_E");
			this.Link_AsphaltTrimGapOffsetUseCommon_E.Name = "Link_AsphaltTrimGapOffsetUseCommon_E";
			this.Link_AsphaltTrimGapOffsetUseCommon_E.UseVisualStyleBackColor = true;
			// 
			// Link_AsphaltTrimGapOffset_U
			// 
			resources.ApplyResources(this.Link_AsphaltTrimGapOffset_U, "Link_AsphaltTrimGapOffset_U");
			this.Link_AsphaltTrimGapOffset_U.Name = "Link_AsphaltTrimGapOffset_U";
			// 
			// Link_AsphaltTrimGapOffset_E
			// 
			resources.ApplyResources(this.Link_AsphaltTrimGapOffset_E, "Link_AsphaltTrimGapOffset_E");
			this.Link_AsphaltTrimGapOffset_E.Name = "Link_AsphaltTrimGapOffset_E";
			// 
			// label10
			// 
			resources.ApplyResources(this.label10, "label10");
			this.label10.Name = "label10";
			// 
			// Link_AsphaltEquilibrationTimeUseCommon_E
			// 
			resources.ApplyResources(this.Link_AsphaltEquilibrationTimeUseCommon_E, "Link_AsphaltEquilibrationTimeUseCommon_E");
			this.Link_AsphaltEquilibrationTimeUseCommon_E.Name = "Link_AsphaltEquilibrationTimeUseCommon_E";
			this.Link_AsphaltEquilibrationTimeUseCommon_E.UseVisualStyleBackColor = true;
			// 
			// Link_AsphaltEquilibrationTime_U
			// 
			resources.ApplyResources(this.Link_AsphaltEquilibrationTime_U, "Link_AsphaltEquilibrationTime_U");
			this.Link_AsphaltEquilibrationTime_U.Name = "Link_AsphaltEquilibrationTime_U";
			// 
			// Link_AsphaltEquilibrationTime_E
			// 
			resources.ApplyResources(this.Link_AsphaltEquilibrationTime_E, "Link_AsphaltEquilibrationTime_E");
			this.Link_AsphaltEquilibrationTime_E.Name = "Link_AsphaltEquilibrationTime_E";
			// 
			// label8
			// 
			resources.ApplyResources(this.label8, "label8");
			this.label8.Name = "label8";
			// 
			// Link_AsphaltResetTemperature_U
			// 
			resources.ApplyResources(this.Link_AsphaltResetTemperature_U, "Link_AsphaltResetTemperature_U");
			this.Link_AsphaltResetTemperature_U.Name = "Link_AsphaltResetTemperature_U";
			// 
			// Link_AsphaltTemperatureStep_U
			// 
			resources.ApplyResources(this.Link_AsphaltTemperatureStep_U, "Link_AsphaltTemperatureStep_U");
			this.Link_AsphaltTemperatureStep_U.Name = "Link_AsphaltTemperatureStep_U";
			// 
			// Link_AsphaltInitialTemperature_U
			// 
			resources.ApplyResources(this.Link_AsphaltInitialTemperature_U, "Link_AsphaltInitialTemperature_U");
			this.Link_AsphaltInitialTemperature_U.Name = "Link_AsphaltInitialTemperature_U";
			// 
			// Link_AsphaltResetTemperatureShow_E
			// 
			resources.ApplyResources(this.Link_AsphaltResetTemperatureShow_E, "Link_AsphaltResetTemperatureShow_E");
			this.Link_AsphaltResetTemperatureShow_E.Name = "Link_AsphaltResetTemperatureShow_E";
			this.Link_AsphaltResetTemperatureShow_E.UseVisualStyleBackColor = true;
			// 
			// Link_AsphaltResetTemperature_E
			// 
			resources.ApplyResources(this.Link_AsphaltResetTemperature_E, "Link_AsphaltResetTemperature_E");
			this.Link_AsphaltResetTemperature_E.Name = "Link_AsphaltResetTemperature_E";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// Link_AsphaltTemperatureStep_E
			// 
			resources.ApplyResources(this.Link_AsphaltTemperatureStep_E, "Link_AsphaltTemperatureStep_E");
			this.Link_AsphaltTemperatureStep_E.Name = "Link_AsphaltTemperatureStep_E";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// Link_AsphaltInitialTemperatureShow_E
			// 
			resources.ApplyResources(this.Link_AsphaltInitialTemperatureShow_E, "Link_AsphaltInitialTemperatureShow_E");
			this.Link_AsphaltInitialTemperatureShow_E.Name = "Link_AsphaltInitialTemperatureShow_E";
			this.Link_AsphaltInitialTemperatureShow_E.UseVisualStyleBackColor = true;
			// 
			// Link_AsphaltInitialTemperature_E
			// 
			resources.ApplyResources(this.Link_AsphaltInitialTemperature_E, "Link_AsphaltInitialTemperature_E");
			this.Link_AsphaltInitialTemperature_E.Name = "Link_AsphaltInitialTemperature_E";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// Link_AsphaltPromptNumberOfTests_E
			// 
			resources.ApplyResources(this.Link_AsphaltPromptNumberOfTests_E, "Link_AsphaltPromptNumberOfTests_E");
			this.Link_AsphaltPromptNumberOfTests_E.Name = "Link_AsphaltPromptNumberOfTests_E";
			this.Link_AsphaltPromptNumberOfTests_E.UseVisualStyleBackColor = true;
			// 
			// Link_AsphaltNumberOfTests_E
			// 
			resources.ApplyResources(this.Link_AsphaltNumberOfTests_E, "Link_AsphaltNumberOfTests_E");
			this.Link_AsphaltNumberOfTests_E.Name = "Link_AsphaltNumberOfTests_E";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// errorProvider1
			// 
			this.errorProvider1.ContainerControl = this;
			// 
			// temperatureRangeAndSampleConfigure
			// 
			resources.ApplyResources(this.temperatureRangeAndSampleConfigure, "temperatureRangeAndSampleConfigure");
			this.temperatureRangeAndSampleConfigure.Name = "temperatureRangeAndSampleConfigure";
			// 
			// CannonStandardConfigure
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mainPanel);
			this.Name = "CannonStandardConfigure";
			this.Load += new System.EventHandler(this.CannonStandardConfigure_Load);
			this.mainPanel.ResumeLayout(false);
			this.mainPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
	}
}
