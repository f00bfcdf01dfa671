/*
 * Shows the prompt, countdown, image and buttons for one run-load step driven by an AsphaltRunLoad
 * handler. On Load the panel subscribes to the handler's stage changes and to the rotational
 * mapping handler's calibration state changes. Those events, and changes to the status "what to
 * display" scalar, all lead to ShowPrompt, which rebuilds the visible state. Events from other
 * threads are queued onto the control's thread with BeginInvoke. Dispose unhooks every
 * subscription, removes the button helper from the request center and disposes the handler.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CalroVex.Asphalt.Properties;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Asphalt.Panels {
	public class RunLoadPanel : UserControl {
		/// <summary>
		/// Null when the parameterless constructor is used; every method that touches it checks for
		/// null first.
		/// </summary>
		private readonly PanelControlsHelper _buttons;
		private System.ComponentModel.IContainer components = null;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private Utils.AnimatedPNGBox animatedPNGBox;
		private Panel rotationalMappingPanel;
		private Label label3;
		private ProgressBar Link_ARProgress_P;
		private Panel buttonsPanel;
		private Panel imagePanel;
		private Panel promptPanel;
		private Panel panelStatus;
		private ProgressBar Link_StatusTimeTaken_P;
		private Label label1;
		private Label Link_StatusTimeLeft_E;
		private FlowLayoutPanel flowLayoutPanel1;
		private Label Link_StatusTimeLeft_U;
		private AsphaltAdd.CustomButton yesButton;
		private AsphaltAdd.CustomButton noButton;
		private AsphaltAdd.CustomButton continueButton;
		private AsphaltAdd.CustomButton cancelButton;
		private Label promptLabel;
		private Misc.CustomControls.LabViewControl labViewControl1;


		protected CommonComponents.FormHelper.WinFormScalarFormControlHelper ScalarPanelHelperPrompt { get; private set; }
		protected CommonComponents.FormHelper.WinFormScalarFormControlHelper ScalarPanelHelperMapping { get; private set; }

		/// <summary>
		/// Kept so DisposeMain can unsubscribe from its CalibrationStateChanged event.
		/// </summary>
		private ICalibrationBase RotationalMappingHandler { get; set; }

		public RunLoadPanel() {
			InitializeComponent();
		}

		/// <summary>
		/// Cancel is switched off on the handler before the button helper is built from it, and the
		/// helper is registered with the request center until DisposeMain removes it.
		/// </summary>
		public RunLoadPanel(AsphaltRunLoad handler) {
			InitializeComponent();
			Handler = handler;
			Handler.DoAllowCancel = false;
			_buttons = new PanelControlsHelper(Handler, continueButton, cancelButton, yesButton, noButton, this);
			RequestCenter.RequestCenter.Manager.RegisterHandler(_buttons);
			promptLabel.Text = string.Empty;
		}

		public AsphaltRunLoad Handler { get; set; }

		/// <summary>
		/// Recentres the active buttons on every layout pass, so they stay centred when buttons are
		/// shown or hidden.
		/// </summary>
		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			CenterButtons();
		}

		/// <summary>
		/// The status-pool unsubscribe must happen before Handler.Dispose, because the pool is
		/// reached through Handler. It is tied to ScalarPanelHelperPrompt because that helper
		/// exists only once InitializeStatus has subscribed.
		/// </summary>
		private void DisposeMain(bool disposing) {
			if (disposing) {
				if (_buttons != null) {
					RequestCenter.RequestCenter.Manager.RemoveHandler(_buttons);
				}

				if (RotationalMappingHandler != null) {
					RotationalMappingHandler.CalibrationStateChanged -= CalibrationHandlerCalibrationStateChanged;
					RotationalMappingHandler = null;
				}

				if (Handler != null) {
					Handler.StageChanged -= HandlerStageChanged;
					if ((ScalarPanelHelperPrompt != null) && (Handler.InstrumentAr != null)) {
						Handler.InstrumentAr.StatusScalarPool.Events.OnChanged -= StatusScalarsChanged;
					}
					Handler.Dispose();
					Handler = null;
				}

				if (ScalarPanelHelperPrompt != null) {
					ScalarPanelHelperPrompt.Dispose();
					ScalarPanelHelperPrompt = null;
				}
				if (ScalarPanelHelperMapping != null) {
					ScalarPanelHelperMapping.Dispose();
					ScalarPanelHelperMapping = null;
				}
			}
		}

		private void HandlerStageChanged(object sender, EventArgs e) {
			ShowPrompt();
		}

		/// <summary>
		/// Splits the handler's prompt at its first CRLF. For "Load sample\r\nE1\r\nE2", "Load
		/// sample" goes to the main form's message and "E1\r\nE2" goes to promptLabel. Trim removes
		/// the leading CRLF that Substring(splitIndex) keeps. A prompt without CRLF clears the
		/// label.
		/// </summary>
		private void ShowPrompt() {
			if (InvokeRequired) {
				BeginInvoke(new NoParametersDelegate(ShowPrompt));
				return;
			}
			SuspendAllLayout();
			try {
				// ReSharper disable once AssignNullToNotNullAttribute
				if ((Handler != null) && (_buttons != null)) {
					InitializeStatus();
					string inputText = Handler.CurrentPrompt;
					int splitIndex = inputText.IndexOf("\r\n", StringComparison.Ordinal);
					string promptMessage;
					string listOfPossibleErrors;
					if (splitIndex < 0) {
						AsphaltApp.Instance.MainAsphaltForm.Message = promptMessage = inputText;
						this.promptLabel.Text = listOfPossibleErrors = string.Empty;
					} else {
						AsphaltApp.Instance.MainAsphaltForm.Message = promptMessage = inputText.Substring(0, splitIndex).Trim();
						this.promptLabel.Text = listOfPossibleErrors = inputText.Substring(splitIndex).Trim();
						promptLabel.Left = (promptPanel.Width - promptLabel.Width) / 2;
					}

					tableLayoutPanel1.Visible = true;
					// The prompt panel is shown only outside rotational mapping and only when
					// there is error text to show.
					promptPanel.Visible = !Handler.IsRotationalMapping && !string.IsNullOrEmpty(this.promptLabel.Text);
					rotationalMappingPanel.Visible = Handler.IsRotationalMapping; 

                    ShoworHideStatus();
					_buttons.UpdateImage(animatedPNGBox, imagePanel);
					_buttons.ShowHideButtons(false);
					DisplayMapper.Instance.MapDisplay(promptMessage, listOfPossibleErrors, _buttons.GetButtonsVisible(), _buttons.GetButtonsEnabled(), global::CalroVex.Asphalt.AsphaltRun.AsphaltRunWhatToDisplay.Prompt);
				}
			} finally {
				ResumeAllLayout();
			}
		}

		private void SuspendAllLayout() {

		}
		private void ResumeAllLayout() {

		}

		/// <summary>
		/// Does nothing unless the status pool holds StatusWhatToDisplay. When the TimeEstimate bit
		/// is set, the countdown's starting value is seeded from element 1 of StatusTimeTaken. It
		/// falls back to 0 when that list has one entry or fewer. This seeding happens only while
		/// panelStatus is hidden, so it happens on each appearance.
		/// </summary>
		private void ShoworHideStatus() {
			InstrumentGeneral.StatusControlDisplayItems whatToDisplay = 0;
			bool scalarFound = false;
			if ((Handler != null) && (Handler.InstrumentAr != null)) {
				ScalarPool scalarPool = Handler.InstrumentAr.StatusScalarPool;
				using (Transaction.On(scalarPool)) {
					if (PanelControlsHelper.ScalarPresent(ScalarIds.StatusWhatToDisplay, scalarPool)) {
						scalarFound = true;
						whatToDisplay = (InstrumentGeneral.StatusControlDisplayItems)((SuperValue)scalarPool[ScalarIds.StatusWhatToDisplay]).GetInt();
					}
				}

				if (scalarFound) {
					tableLayoutPanel1.SuspendLayout();

					if ((whatToDisplay & InstrumentGeneral.StatusControlDisplayItems.TimeEstimate) != 0) {
						if (!panelStatus.Visible) {
							labViewControl1.InitialTime = (uint)(((ValueList)scalarPool[ScalarIds.StatusTimeTaken]).Count > 1 ? ((ValueList)scalarPool[ScalarIds.StatusTimeTaken]).GetInt(1) : 0);
							labViewControl1.Left = (panelStatus.Parent.Width - labViewControl1.Width) / 2;
						}
						int newTime = ((SuperValue)scalarPool[ScalarIds.StatusTimeLeft]).GetInt();
						// A time-left value above the starting value is ignored, so the countdown
						// never shows more time than it started with; with a starting value of 0
						// only a time-left of 0 gets through.
						if (newTime >= 0 && newTime <= labViewControl1.InitialTime) {
							labViewControl1.RemainingTime = (uint)newTime;
						}
					}

					// Clearing the TimeEstimate bit hides the panel, so the next time the bit is
					// set the starting value is seeded again.
					panelStatus.Visible = (whatToDisplay & InstrumentGeneral.StatusControlDisplayItems.TimeEstimate) != 0;
					Link_StatusTimeTaken_P.Visible = (whatToDisplay & InstrumentGeneral.StatusControlDisplayItems.TimeEstimate) != 0;
					tableLayoutPanel1.ResumeLayout();
				}
			}
		}

		/// <summary>
		/// Runs only once, because ScalarPanelHelperPrompt is null only until this sets it. It
		/// subscribes to the status pool and binds the panelStatus controls to that pool.
		/// </summary>
		private void InitializeStatus() {
			if ((ScalarPanelHelperPrompt == null) && (Handler != null) && (Handler.InstrumentAr != null)) {
				ScalarPool scalarPool = Handler.InstrumentAr.StatusScalarPool;
				scalarPool.Events.OnChanged += StatusScalarsChanged;
				ScalarPanelHelperPrompt = PanelHelper.InitializePanelHelper(panelStatus, scalarPool, this, null, false, true);
			}
		}

		// ReSharper disable once UnusedMember.Local
		// ReSharper disable once UnusedParameter.Local
		private void RunLoadPanelLoad(object sender, EventArgs e) {
			ForeColor = MainAsphaltForm.PrimaryButtonColor;
			InitializeRotationalMapping();
			CenterButtons();
			// Subscribing before the first ShowPrompt means no stage change is missed; one that
			// arrives meanwhile is queued onto this control's thread.
			Handler.StageChanged += HandlerStageChanged;
			ShowPrompt();
		}

		/// <summary>
		/// When the handler provides a rotational mapping handler, the panel listens for its state
		/// changes and binds rotationalMappingPanel's controls to that handler's scalar pool.
		/// </summary>
		private void InitializeRotationalMapping() {
			if (Handler != null) {
				RotationalMappingHandler = Handler.GetRotationalMappingHandler();
				CheckParameter.ForAsFailure(RotationalMappingHandler, "CalibrationHandler as ICalibrationBase");
				if (RotationalMappingHandler != null) {
					RotationalMappingHandler.CalibrationStateChanged += CalibrationHandlerCalibrationStateChanged;
					this.ScalarPanelHelperMapping = PanelHelper.InitializePanelHelper(
						this.rotationalMappingPanel,
						RotationalMappingHandler.ScalarPool,
						this,
						/* freeze scalars */ null,
						/* bold */ false,
						/* enable context menu */ true);
				}
			}
		}

		/// <summary>
		/// A notification whose old and new states are equal is dropped, so ShowPrompt runs only on
		/// a real state change.
		/// </summary>
		private void CalibrationHandlerCalibrationStateChanged(object sender, CalibrationStateChangedEventArgs e) {
			if (e.OldState != e.NewState) {
				if (InvokeRequired) {
					BeginInvoke(new CalibrationStateChangedDelegate(ProcessCalibrationStateChanged), e.OldState, e.NewState);
				} else {
					ProcessCalibrationStateChanged(e.OldState, e.NewState);
				}
			}
		}
		private void ProcessCalibrationStateChanged(CalibratingState oldState, CalibratingState newState) {
			ShowPrompt();
		}
		// ReSharper disable once UnusedMember.Local
		// ReSharper disable once UnusedParameter.Local
		private void PanelSizeChanged(object sender, EventArgs e) {
			if (_buttons != null) {
				_buttons.UpdateImage(animatedPNGBox, imagePanel);
				CenterButtons();
			}
		}

		private void CenterButtons() {
			if (_buttons != null) {
				_buttons.CenterActiveButtons();
			}
		}

		// ReSharper disable once UnusedParameter.Local
		private void StatusScalarsChanged(object sender, MultipleEventArgs e) {
			if (InvokeRequired) {
				BeginInvoke(new ScalarsChangedDelegate(ProcessScalarsChanged), sender, e);
			} else {
				ProcessScalarsChanged(sender, e);
			}
		}

		/// <summary>
		/// Events from any pool other than the handler's status pool are ignored. A
		/// StatusWhatToDisplay change reruns all of ShowPrompt. A StatusTimeLeft change updates
		/// only the countdown, and only while the status panel is visible. Negatives are clamped to
		/// 0, so -5 shows as 0. No upper bound against InitialTime is applied here.
		/// </summary>
		private void ProcessScalarsChanged(object sender, MultipleEventArgs e) {
			ScalarPool scalarPool = sender as ScalarPool;
			if (scalarPool != null && Handler!= null && Handler.InstrumentAr != null && scalarPool == Handler.InstrumentAr.StatusScalarPool) {
				for (int j = 0; j < e.Count; j++) {
					Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[j]);
					if (scalarId == ScalarIds.StatusWhatToDisplay) {
						ShowPrompt();
					} else if (scalarId == ScalarIds.StatusTimeLeft && this.panelStatus.Visible)	{
						ScalarPool scalars = Handler.InstrumentAr.StatusScalarPool;
						using (Transaction.On(scalars)) {
							labViewControl1.RemainingTime = (uint)Math.Max(0, ((SuperValue)scalars[ScalarIds.StatusTimeLeft]).GetInt());
						}
					}
				}
			}
		}

		/// <summary>
		/// Designer components are released first, then this panel's subscriptions and owned
		/// objects, then the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			DisposeMain(disposing);
			base.Dispose(disposing);
		}
		/// <summary>
		/// The table rows are prompt 0, status 1, rotational mapping 2, image 3 and buttons 4. The
		/// countdown's 60/45 values are replaced when the status panel is first shown.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RunLoadPanel));
            this.tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
            this.buttonsPanel = new System.Windows.Forms.Panel();
            this.noButton = new AsphaltAdd.CustomButton();
            this.continueButton = new AsphaltAdd.CustomButton();
            this.cancelButton = new AsphaltAdd.CustomButton();
            this.yesButton = new AsphaltAdd.CustomButton();
            this.imagePanel = new System.Windows.Forms.Panel();
            this.animatedPNGBox = new CalroVex.Utils.AnimatedPNGBox();
            this.promptPanel = new System.Windows.Forms.Panel();
            this.promptLabel = new System.Windows.Forms.Label();
            this.rotationalMappingPanel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.Link_ARProgress_P = new System.Windows.Forms.ProgressBar();
            this.panelStatus = new System.Windows.Forms.Panel();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.Link_StatusTimeLeft_E = new System.Windows.Forms.Label();
            this.Link_StatusTimeLeft_U = new System.Windows.Forms.Label();
            this.Link_StatusTimeTaken_P = new System.Windows.Forms.ProgressBar();
            this.labViewControl1 = new CalroVex.Misc.CustomControls.LabViewControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.buttonsPanel.SuspendLayout();
            this.imagePanel.SuspendLayout();
            this.promptPanel.SuspendLayout();
            this.rotationalMappingPanel.SuspendLayout();
            this.panelStatus.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.imagePanel, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.promptPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rotationalMappingPanel, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.panelStatus, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // buttonsPanel
            // 
            this.buttonsPanel.Controls.Add(this.noButton);
            this.buttonsPanel.Controls.Add(this.continueButton);
            this.buttonsPanel.Controls.Add(this.cancelButton);
            this.buttonsPanel.Controls.Add(this.yesButton);
            resources.ApplyResources(this.buttonsPanel, "buttonsPanel");
            this.buttonsPanel.Name = "buttonsPanel";
            // 
            // noButton
            // 
            resources.ApplyResources(this.noButton, "noButton");
            this.noButton.BackColor = System.Drawing.Color.Transparent;
            this.noButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.noButton.FlatAppearance.BorderSize = 0;
            this.noButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.noButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.noButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.noButton.Name = "noButton";
            this.noButton.UseVisualStyleBackColor = false;
            // 
            // continueButton
            // 
            resources.ApplyResources(this.continueButton, "continueButton");
            this.continueButton.BackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.continueButton.FlatAppearance.BorderSize = 0;
            this.continueButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.continueButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.continueButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.continueButton.Name = "continueButton";
            this.continueButton.UseVisualStyleBackColor = false;
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.BackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.cancelButton.FlatAppearance.BorderSize = 0;
            this.cancelButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.cancelButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = false;
            // 
            // yesButton
            // 
            resources.ApplyResources(this.yesButton, "yesButton");
            this.yesButton.BackColor = System.Drawing.Color.Transparent;
            this.yesButton.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.yesButton.FlatAppearance.BorderSize = 0;
            this.yesButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.yesButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.yesButton.Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground;
            this.yesButton.Name = "yesButton";
            this.yesButton.UseVisualStyleBackColor = false;
            // 
            // imagePanel
            // 
            resources.ApplyResources(this.imagePanel, "imagePanel");
            this.imagePanel.Controls.Add(this.animatedPNGBox);
            this.imagePanel.Name = "imagePanel";
            // 
            // animatedPNGBox
            // 
            resources.ApplyResources(this.animatedPNGBox, "animatedPNGBox");
            this.animatedPNGBox.Name = "animatedPNGBox";
            // 
            // promptPanel
            // 
            resources.ApplyResources(this.promptPanel, "promptPanel");
            this.promptPanel.Controls.Add(this.promptLabel);
            this.promptPanel.Name = "promptPanel";
            // 
            // promptLabel
            // 
            resources.ApplyResources(this.promptLabel, "promptLabel");
            this.promptLabel.Name = "promptLabel";
            // 
            // rotationalMappingPanel
            // 
            resources.ApplyResources(this.rotationalMappingPanel, "rotationalMappingPanel");
            this.rotationalMappingPanel.Controls.Add(this.label3);
            this.rotationalMappingPanel.Controls.Add(this.Link_ARProgress_P);
            this.rotationalMappingPanel.Name = "rotationalMappingPanel";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // Link_ARProgress_P
            // 
            resources.ApplyResources(this.Link_ARProgress_P, "Link_ARProgress_P");
            this.Link_ARProgress_P.Name = "Link_ARProgress_P";
            this.Link_ARProgress_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // panelStatus
            // 
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Controls.Add(this.flowLayoutPanel1);
            this.panelStatus.Controls.Add(this.labViewControl1);
            this.panelStatus.Name = "panelStatus";
            // 
            // flowLayoutPanel1
            // 
            resources.ApplyResources(this.flowLayoutPanel1, "flowLayoutPanel1");
            this.flowLayoutPanel1.Controls.Add(this.label1);
            this.flowLayoutPanel1.Controls.Add(this.Link_StatusTimeLeft_E);
            this.flowLayoutPanel1.Controls.Add(this.Link_StatusTimeLeft_U);
            this.flowLayoutPanel1.Controls.Add(this.Link_StatusTimeTaken_P);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // Link_StatusTimeLeft_E
            // 
            resources.ApplyResources(this.Link_StatusTimeLeft_E, "Link_StatusTimeLeft_E");
            this.Link_StatusTimeLeft_E.Name = "Link_StatusTimeLeft_E";
            // 
            // Link_StatusTimeLeft_U
            // 
            resources.ApplyResources(this.Link_StatusTimeLeft_U, "Link_StatusTimeLeft_U");
            this.Link_StatusTimeLeft_U.Name = "Link_StatusTimeLeft_U";
            // 
            // Link_StatusTimeTaken_P
            // 
            resources.ApplyResources(this.Link_StatusTimeTaken_P, "Link_StatusTimeTaken_P");
            this.Link_StatusTimeTaken_P.Name = "Link_StatusTimeTaken_P";
            this.Link_StatusTimeTaken_P.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            // 
            // labViewControl1
            // 
            resources.ApplyResources(this.labViewControl1, "labViewControl1");
            this.labViewControl1.DoFlash = false;
            this.labViewControl1.InitialTime = ((uint)(60u));
            this.labViewControl1.Minimized = false;
            this.labViewControl1.Name = "labViewControl1";
            this.labViewControl1.PromptUser = false;
            this.labViewControl1.RemainingTime = ((uint)(45u));
            // 
            // RunLoadPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.Name = "RunLoadPanel";
            this.Load += new System.EventHandler(this.RunLoadPanelLoad);
            this.SizeChanged += new System.EventHandler(this.PanelSizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.buttonsPanel.ResumeLayout(false);
            this.imagePanel.ResumeLayout(false);
            this.promptPanel.ResumeLayout(false);
            this.promptPanel.PerformLayout();
            this.rotationalMappingPanel.ResumeLayout(false);
            this.rotationalMappingPanel.PerformLayout();
            this.panelStatus.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#region Delegate Declarations
		/// <summary>
		/// Used with BeginInvoke to move event handling from the raising thread onto the control's
		/// thread.
		/// </summary>
		private delegate void NoParametersDelegate();
		private delegate void CalibrationStateChangedDelegate(CalibratingState oldState, CalibratingState newState);
		private delegate void ScalarsChangedDelegate(object sender, MultipleEventArgs e);
		#endregion
	}
}
