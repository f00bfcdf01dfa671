/*
 * Turns each stage of a clean-up handler into screen output. On Load it subscribes to
 * StageChanged, and each stage change re-runs ShowPrompt. ShowPrompt splits the prompt text, sends
 * the first part to the main form, toggles the prompt label and lets a PanelControlsHelper update
 * the step image and the buttons. The helper is registered with the request center in the handler
 * constructor and removed in Dispose. The parameterless constructor builds only the layout and
 * leaves the helper null, so the prompt, layout and size handlers do nothing.
 */
using System;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.Asphalt.Panels {
	/// <summary>
	/// Shows the prompts of the clean-up stage of a run (AsphaltRunCleanup) with its
	/// Continue/Cancel/Yes/No buttons and the image of the current step. The panel owns the
	/// clean-up handler and disposes it along with itself.
	/// </summary>
	public class RunCleanUpPanel : UserControl {
		/// <summary>
		/// This is null when the panel is made with the parameterless constructor, and every use
		/// checks for that.
		/// </summary>
		private readonly PanelControlsHelper _buttons;
		private AsphaltAdd.TableLayoutPanelNoFlicker tableLayoutPanel1;
		private Panel promptPanel;
		private Label promptLabel;
		private Panel imagePanel;
		private AnimatedPNGBox animatedPNGBox;
		private Panel buttonsPanel;
		private AsphaltAdd.CustomButton yesButton;
		private AsphaltAdd.CustomButton noButton;
		private AsphaltAdd.CustomButton continueButton;
		private AsphaltAdd.CustomButton cancelButton;

		public RunCleanUpPanel() {
			InitializeComponent();
		}

		public RunCleanUpPanel(AsphaltRunCleanup handler) {
			InitializeComponent();
			Handler = handler;
			// Built after InitializeComponent because it needs the four buttons, which exist only
			// from that point.
			_buttons = new PanelControlsHelper(Handler, continueButton, cancelButton, yesButton, noButton, this);
			RequestCenter.RequestCenter.Manager.RegisterHandler(_buttons);
			promptLabel.Text = string.Empty;
		}

		public AsphaltRunCleanup Handler { get; set; }

		protected override void OnLayout(LayoutEventArgs e) {
			base.OnLayout(e);
			// Recentres the buttons whenever layout runs, since ShowHideButtons can change which
			// of them are visible.
			if (_buttons != null) {
				_buttons.CenterActiveButtons();
			}
		}

		private void RunCleanUpPanelLoad(object sender, EventArgs e) {
			ForeColor = MainAsphaltForm.PrimaryButtonColor;
			if (Handler != null) {
				Handler.StageChanged += HandlerStageChanged;
			}
			ShowPrompt();
		}

		private void HandlerStageChanged(object sender, EventArgs e) {
			ShowPrompt();
		}

		private void ShowPrompt() {
			// StageChanged may be raised off the UI thread, so the call is re-posted to the
			// control's thread and this call returns at once.
			if (InvokeRequired) {
				BeginInvoke(new Action(ShowPrompt));
				return;
			}
			if ((Handler == null) || (_buttons == null)) {
				return;
			}
			// As on the load panel, the text before the first CRLF is the main form's message and
			// the rest is shown in the prompt label.
			string inputText = Handler.CurrentPrompt ?? string.Empty;
			// Example: "Remove sample\r\nWipe the plate" gives the message "Remove sample" and the
			// label "Wipe the plate"; with no CRLF the whole text is the message and the label is
			// cleared.
			int splitIndex = inputText.IndexOf("\r\n", StringComparison.Ordinal);
			string promptMessage;
			if (splitIndex < 0) {
				promptMessage = inputText;
				promptLabel.Text = string.Empty;
			} else {
				promptMessage = inputText.Substring(0, splitIndex).Trim();
				promptLabel.Text = inputText.Substring(splitIndex).Trim();
			}
			AsphaltApp.Instance.MainAsphaltForm.Message = promptMessage;
			// Hiding the empty prompt row, which is auto-sized, lets the image row take the freed
			// space.
			promptPanel.Visible = !string.IsNullOrEmpty(promptLabel.Text);
			_buttons.UpdateImage(animatedPNGBox, imagePanel);
			// The buttons are updated before their visible and enabled states are read for the
			// display mapper.
			_buttons.ShowHideButtons(false);
			DisplayMapper.Instance.MapDisplay(promptMessage, promptLabel.Text, _buttons.GetButtonsVisible(), _buttons.GetButtonsEnabled(), AsphaltRun.AsphaltRunWhatToDisplay.Prompt);
		}

		private void PanelSizeChanged(object sender, EventArgs e) {
			if (_buttons != null) {
				_buttons.UpdateImage(animatedPNGBox, imagePanel);
				_buttons.CenterActiveButtons();
			}
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (_buttons != null) {
					RequestCenter.RequestCenter.Manager.RemoveHandler(_buttons);
				}
				if (Handler != null) {
					// Unsubscribing stops later stage changes from reaching this panel, and
					// nulling Handler makes any queued ShowPrompt return early.
					Handler.StageChanged -= HandlerStageChanged;
					Handler.Dispose();
					Handler = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Buttons start hidden, and ShowHideButtons decides which ones appear.
		/// </summary>
		private static AsphaltAdd.CustomButton CreateButton(string name, string text) {
			return new AsphaltAdd.CustomButton {
				Name = name,
				Text = text,
				BackColor = System.Drawing.Color.Transparent,
				Image = global::CalroVex.Asphalt.Properties.Resources.ButtonBackground,
				UseVisualStyleBackColor = false,
				Visible = false
			};
		}

		/// <summary>
		/// There are three rows: the prompt at automatic height, the image filling the remaining
		/// space, and the buttons at a fixed 60 pixels.
		/// </summary>
		private void InitializeComponent() {
			tableLayoutPanel1 = new AsphaltAdd.TableLayoutPanelNoFlicker();
			promptPanel = new Panel();
			promptLabel = new Label();
			imagePanel = new Panel();
			animatedPNGBox = new AnimatedPNGBox();
			buttonsPanel = new Panel();
			yesButton = CreateButton("yesButton", "Yes");
			noButton = CreateButton("noButton", "No");
			continueButton = CreateButton("continueButton", "Continue");
			cancelButton = CreateButton("cancelButton", "Cancel");
			SuspendLayout();

			tableLayoutPanel1.Dock = DockStyle.Fill;
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.RowCount = 3;
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 60F));
			tableLayoutPanel1.Controls.Add(promptPanel, 0, 0);
			tableLayoutPanel1.Controls.Add(imagePanel, 0, 1);
			tableLayoutPanel1.Controls.Add(buttonsPanel, 0, 2);

			promptPanel.Dock = DockStyle.Fill;
			promptPanel.AutoSize = true;
			promptPanel.Controls.Add(promptLabel);
			promptLabel.AutoSize = true;
			promptLabel.Name = "promptLabel";

			imagePanel.Dock = DockStyle.Fill;
			imagePanel.Controls.Add(animatedPNGBox);
			animatedPNGBox.Name = "animatedPNGBox";

			buttonsPanel.Dock = DockStyle.Fill;
			buttonsPanel.Controls.Add(yesButton);
			buttonsPanel.Controls.Add(noButton);
			buttonsPanel.Controls.Add(continueButton);
			buttonsPanel.Controls.Add(cancelButton);

			Controls.Add(tableLayoutPanel1);
			DoubleBuffered = true;
			Name = "RunCleanUpPanel";
			Load += RunCleanUpPanelLoad;
			SizeChanged += PanelSizeChanged;
			ResumeLayout(false);
		}
	}
}
