/*
 * A WinForms panel that hosts a test's run-definition form between Continue and Cancel buttons and
 * passes the user's choice to an AsphaltRun handler. On Load it asks TestHelper for the run form,
 * initializes it from the run-definition scalars and docks it in hostPanel. Continue validates the
 * hosted form; if no control is in error, it saves the settings and advances the handler. It also
 * listens to the scalar pool so that any scalar change recomputes the file name scalar, and
 * Dispose stops listening.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Asphalt;
using AsphaltAdd;
using CalroVex.CommonComponents.General;
using CalroVex.Asphalt.Properties;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels
{
	/// <summary>
	/// DefineRunTestPanel
	/// </summary>
	public class DefineRunTestPanel : UserControl
	{
		#region fields

		private AsphaltRun _handler;
		private IContainer components;
		private TableLayoutPanelNoFlicker tableLayoutPanel1;
		private Panel definitionPanel;
		private Panel hostPanel;
		private CustomButton continueButton;
		private CustomButton cancelButton;

		#endregion fields

		public DefineRunTestPanel(AsphaltRun handler, TestHelper testHelper)
		{
			// Int32.MaxValue is a sentinel: the first call to CheckSpaceBetweenButtons replaces it
			// with the gap measured from the designer layout.
			SpaceBetweenButtons = Int32.MaxValue; // Indicates not set
			InitializeComponent();

			// Save handler, process panel
			_handler = handler;
			TestHelper = testHelper;
		}

		public DefineRunTestPanel()
		{
			SpaceBetweenButtons = Int32.MaxValue; // Indicates not set
			InitializeComponent();
			// Only this constructor hooks SizeChanged; both constructors recenter the buttons
			// through OnLayout.
			SizeChanged += PanelSizeChanged;
		}

        #region properties

		/// <summary>
		/// Set only when the run form implements IAsphaltForm; while it is null, Continue does
		/// nothing.
		/// </summary>
		private IAsphaltForm Form { get; set; }
		private TestHelper TestHelper { get; set; }
		
		/// <summary>
		/// Pixel gap kept between the two buttons, e.g. Continue.Right 180 and Cancel.Left 200 give
		/// 20.
		/// </summary>
		private int SpaceBetweenButtons { get; set; }
		
		#endregion properties
		
		#region event handlers
		
		protected override void OnLayout(LayoutEventArgs e)
		{
			base.OnLayout(e);
			//adjust positions of buttons accordingly: check positions of buttons relative to each other as well as to panel that's hosting these buttons
			CenterButtons();
		}
		
		private void PanelSizeChanged(object sender, EventArgs e)
		{
			CenterButtons();
		}
		
		private void CenterButtons()
		{
			CheckSpaceBetweenButtons();
			PanelHelper.CenterControlsInX(continueButton, cancelButton, this, SpaceBetweenButtons);
		}
		
		void CancelButtonClick(object sender, EventArgs e)
		{
			//Go to cancel stage
			if (_handler != null)
			{
				_handler.Cancel();
			}
		}

		void ContinueButtonClick(object sender, EventArgs e)
		{
			// Without a handler or a hosted form, the click is ignored, so no settings are saved.
			if (_handler != null && Form != null)
			{
				Form.ValidateForm();

				// Check for errors
				if (Form.HasControlsInError)
				{
					TAMessageBox.Show(this,
							Resources.Error_Title,
							Resources.InvalidValuesPrompt,
							MessageBoxIcon.Exclamation);
				}
				else
				{
					if (TestHelper != null)
					{
						// Settings are saved only after validation passes, and before the handler
						// moves to the next stage.
						TestHelper.SaveRunDefinitionSettings();
					}

					//Go to next stage
					_handler.NextStage();
				}
			}
		}

		void DefineRunTestPanelLoad(object sender, EventArgs e)
		{
			//For the draw of the buttons
			definitionPanel.ForeColor = MainAsphaltForm.PrimaryButtonColor;
			hostPanel.ForeColor = MainAsphaltForm.PrimaryButtonColor;
			ForeColor = MainAsphaltForm.PrimaryButtonColor;

			// The form is loaded before centering so the buttons are placed against the final
			// layout.
			LoadTestForm();
			CenterButtons();
		}
		
		private void LoadTestForm()
		{
			Trace.WriteLine("LoadTestForm");

			//Instantiate Run form
			Control frm = TestHelper.GetRunForm(TestHelper.Test);

			if (frm != null)
			{
				// Validate form
				IAsphaltForm form = frm as IAsphaltForm;
				// A control that is not an IAsphaltForm cannot be validated, so it is disposed
				// instead of hosted.
				if (form != null)
				{
					//Save form for validation
					Form = form;

					// listen to the scalarpool to know if a scalar has changed
					TestHelper.RunDefinitionScalars.ScalarPool.Events.OnChanged += ScalarChanged;

					string msg = form.InitializeForm(TestHelper.RunDefinitionScalars);

					// A non-empty message means initialization failed; it is traced and reported,
					// but the form is still hosted.
					if (msg.Length > 0)
					{
						Trace.WriteLine("DefineRunTestPanel InitializeFormFailed " +
							TestHelper.Test.Name + " : " + msg);

						string notifyMsg = string.Format(Resources.InitializeForm_Failed_to_initialize_form_0_1,
							TestHelper.Test.Name, msg);

						MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
							(ushort)EventTypeFatal.EXCEPTION_UNSPECIFIED, notifyMsg,
							null, true, false);
					}

					// Set GroupBox foreground color
					form.SetGroupBoxForeColor(MainAsphaltForm.PrimaryButtonColor);

					//Update message
					MainAsphaltForm m = MainApp.App.MainForm as MainAsphaltForm;
					if (m != null)
					{
						//Run form dialog inform user to populate test conditions
						m.Message = Resources.PopulateForm;
					}

					// Set test definition form container
					frm.Dock = DockStyle.Fill;
					// Setting Parent adds the form to hostPanel, where the Fill dock set above
					// takes effect.
					frm.Parent = hostPanel;

				}
				else
				{
					frm.Dispose();
				}
			}
		}
		
		private void DisposeMain(bool disposing)
		{
			if (disposing)
			{
				if (TestHelper != null)
				{
					// The handler is removed only while TestHelper is still usable, since its
					// scalars are reached through it.
					if (!TestHelper.IsDisposed)
					{
						// stop counting scalar changes
						TestHelper.RunDefinitionScalars.ScalarPool.Events.OnChanged -= ScalarChanged;
					}

					TestHelper = null;
				}
				_handler = null;
			}			
		}

		private void CheckSpaceBetweenButtons()
		{
			if (SpaceBetweenButtons == Int32.MaxValue) // Indicates not set
			{
				// Measured once; later layouts reuse this gap even if the buttons have moved.
				SpaceBetweenButtons = cancelButton.Left - continueButton.Right;
			}
		}

		/// <summary>
		/// Scalar changed
		/// </summary>
		private void ScalarChanged(object sender, MultipleEventArgs e)
		{
			// The loop returns at the first ScalarChangedEventArgs, so one batch of changes
			// triggers SetFileNameScalar at most once.
			if (TestHelper != null)
			{
				//get all the scalars that have changed
				for (int i = 0; i < e.Count; i++)
				{
					ScalarChangedEventArgs s = e[i] as ScalarChangedEventArgs;

					if (s != null)
					{
						// file name is dependent on a scalar, and computed properties
						TestHelper.SetFileNameScalar();
						// no need to check other scalars
						return;
					}
				}
			}
		}

        #endregion event handlers
		
		#region Base class overrides
				
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			// Runs after the designer components are released and before the base class disposes
			// the control.
			DisposeMain(disposing);
			base.Dispose(disposing);
		}
		#endregion Base class overrides

		#region Component Designer generated code

		/// <summary>
		/// ApplyResources loads sizes, positions and texts from the resource file, so the button
		/// gap comes from there.
		/// </summary>
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(DefineRunTestPanel));
			tableLayoutPanel1 = new TableLayoutPanelNoFlicker();
			definitionPanel = new Panel();
			continueButton = new CustomButton();
			cancelButton = new CustomButton();
			hostPanel = new Panel();
			tableLayoutPanel1.SuspendLayout();
			definitionPanel.SuspendLayout();
			SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
			tableLayoutPanel1.Controls.Add(definitionPanel, 0, 0);
			tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// definitionPanel
			// 
			definitionPanel.Controls.Add(continueButton);
			definitionPanel.Controls.Add(cancelButton);
			definitionPanel.Controls.Add(hostPanel);
			resources.ApplyResources(definitionPanel, "definitionPanel");
			definitionPanel.Name = "definitionPanel";
			// 
			// continueButton
			// 
			resources.ApplyResources(continueButton, "continueButton");
			continueButton.BackColor = Color.Transparent;
			continueButton.FlatAppearance.BorderColor = Color.Black;
			continueButton.FlatAppearance.BorderSize = 0;
			continueButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			continueButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			continueButton.Image = Resources.ButtonBackground;
			continueButton.Name = "continueButton";
			continueButton.UseVisualStyleBackColor = false;
			continueButton.Click += ContinueButtonClick;
			// 
			// cancelButton
			// 
			resources.ApplyResources(cancelButton, "cancelButton");
			cancelButton.BackColor = Color.Transparent;
			cancelButton.FlatAppearance.BorderColor = Color.Black;
			cancelButton.FlatAppearance.BorderSize = 0;
			cancelButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
			cancelButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
			cancelButton.Image = Resources.ButtonBackground;
			cancelButton.Name = "cancelButton";
			cancelButton.UseVisualStyleBackColor = false;
			cancelButton.Click += CancelButtonClick;
			// 
			// hostPanel
			// 
			resources.ApplyResources(hostPanel, "hostPanel");
			hostPanel.Name = "hostPanel";
			// 
			// DefineRunTestPanel
			// 
			AutoScaleMode = AutoScaleMode.None;
			BackColor = Color.Transparent;
			Controls.Add(tableLayoutPanel1);
			DoubleBuffered = true;
			resources.ApplyResources(this, "$this");
			Name = "DefineRunTestPanel";
			Load += DefineRunTestPanelLoad;
			tableLayoutPanel1.ResumeLayout(false);
			definitionPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		#endregion Component Designer generated code
	}
}
