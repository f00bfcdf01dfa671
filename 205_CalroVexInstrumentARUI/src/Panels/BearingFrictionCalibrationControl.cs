/*
 * Shows a calibration handler's progress in one control. InitializeComponent builds a five-row
 * layout: instructions, calibration time, the calibrating bar, the completed label, and the
 * previous/new value table. The Load event and OnCalibrationHandlerChanged reset the progress bar.
 * UpdateControls chooses which rows are visible from the handler's IsIdle, IsWaitingForAccept and
 * IsCompletingCalibration flags, and OnIdleTick advances the bar from the handler's TimeStarted.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;

namespace CalroVex.InstrumentARUI.Panels
{
	/// <summary>
	/// Calibration part of the bearing friction section: the instructions before calibrating, the
	/// calibration time, a progress bar while calibrating, and the previous and new friction values
	/// (linked to the handler's scalars by name).
	/// </summary>
	public class BearingFrictionCalibrationControl : CalibrationControlBase
	{
		/// <summary>
		/// Owns the error provider, which is created with this container, so disposing it in
		/// Dispose disposes the provider too.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private Panel panelMain;
		private TableLayoutPanel tableLayoutPanel1;
		private GroupBox beforeCalibrationGroupBox;
		private Label labelInformationText;
		private FlowLayoutPanel calibrationInformationPanel;
		private Label labelCalibrationTime;
		private Label Link_ArCalibrationTime_V;
		private FlowLayoutPanel calibratingPanel;
		private Label labelCalibrating;
		private ProgressBar progressBar1;
		private Label labelCompleted;
		private TableLayoutPanel tableLayoutPanel2;
		private Label previousValueLabel;
		private Label Link_ArBearingFrictionPreviousValue_E;
		private Label Link_ArBearingFrictionPreviousValue_U;
		private Label newValueLabel;
		private Label Link_BearingFriction_E;
		private Label Link_BearingFriction_U;
		private ErrorProvider errorProvider;

		/// <summary>Constructor</summary>
		public BearingFrictionCalibrationControl()
		{
			InitializeComponent();
		}

		/// <summary>Error provider of the linked controls.</summary>
		protected override ErrorProvider ErrorProvider { get { return errorProvider; } }

		/// <summary>Panel holding the linked controls.</summary>
		protected override Panel MainPanel { get { return panelMain; } }

		/// <summary>
		/// Skipped in the designer and while no handler is set; setting a handler later resets the
		/// bar through OnCalibrationHandlerChanged.
		/// </summary>
		private void BearingFrictionCalibrationControlLoad(object sender, EventArgs e)
		{
			if (!DesignMode && CalibrationHandler != null)
			{
				InitializeProgressBar(progressBar1);
			}
		}

		/// <summary>Resets the progress bar and the instructions for the new handler.</summary>
		protected override void OnCalibrationHandlerChanged()
		{
			// The bar is reset even for a null handler, but the instructions are set only when one
			// exists, because SetBeforeCalibrationText reads the handler.
			InitializeProgressBar(progressBar1);
			if (CalibrationHandler != null)
			{
				SetBeforeCalibrationText();
			}
			base.OnCalibrationHandlerChanged();
		}

		/// <summary>
		/// Needs a non-null handler whenever this control's own BeforeCalibrationText is null or
		/// empty.
		/// </summary>
		private void SetBeforeCalibrationText()
		{
			// Text set on this control overrides the handler's instructions.
			labelInformationText.Text = String.IsNullOrEmpty(BeforeCalibrationText) ? CalibrationHandler.BeforeCalibrationText : BeforeCalibrationText;
		}

		/// <summary>Shows the parts that fit the handler's state; needs a handler.</summary>
		protected override void UpdateControls()
		{
			SetBeforeCalibrationText();

			// The instructions show only while the handler is idle and DoHideBeforeInformation is
			// false.
			beforeCalibrationGroupBox.Visible = CalibrationHandler.IsIdle && !DoHideBeforeInformation;
			// The calibration time row hides once a result is waiting for acceptance or completion
			// is running.
			calibrationInformationPanel.Visible = !CalibrationHandler.IsWaitingForAccept && !CalibrationHandler.IsCompletingCalibration;

			ShowOrHideCalibratingPanel(calibratingPanel, progressBar1);

			// With ShowCurrentValue true, the previous value row is visible until completion
			// starts and then hides.
			bool showPrevious = ShowCurrentValue && !CalibrationHandler.IsCompletingCalibration;
			previousValueLabel.Visible = showPrevious;
			Link_ArBearingFrictionPreviousValue_E.Visible = showPrevious;
			Link_ArBearingFrictionPreviousValue_U.Visible = showPrevious;

			// The new value row is visible only while the result waits for acceptance.
			newValueLabel.Visible = CalibrationHandler.IsWaitingForAccept;
			Link_BearingFriction_E.Visible = CalibrationHandler.IsWaitingForAccept;
			Link_BearingFriction_U.Visible = CalibrationHandler.IsWaitingForAccept;

			UpdateCompletedLabel(labelCompleted);
		}

		/// <summary>Moves the progress bar on.</summary>
		protected override void OnIdleTick()
		{
			// Ticks can arrive before a handler is assigned, so they are ignored until then.
			if (CalibrationHandler != null)
			{
				UpdateProgressBarTime(progressBar1, CalibrationHandler.TimeStarted);
			}
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// AutoSize plus a left anchor lets each label fit its text and sit at the left of its
		/// table cell.
		/// </summary>
		private static Label NewLabel(string name, string text)
		{
			return new Label { Name = name, Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
		}

		/// <summary>
		/// Layout is suspended on every container while children are added, then resumed from the
		/// innermost panels outward. The outer table stacks its rows in order 0 to 4, and the inner
		/// table puts caption, value and unit in columns 0 to 2.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			panelMain = new Panel();
			tableLayoutPanel1 = new TableLayoutPanel();
			beforeCalibrationGroupBox = new GroupBox();
			labelInformationText = NewLabel("labelInformationText", string.Empty);
			calibrationInformationPanel = new FlowLayoutPanel();
			labelCalibrationTime = NewLabel("labelCalibrationTime", "Calibration time:");
			Link_ArCalibrationTime_V = NewLabel("Link_ArCalibrationTime_V", string.Empty);
			calibratingPanel = new FlowLayoutPanel();
			labelCalibrating = NewLabel("labelCalibrating", Resources.Calibrating);
			progressBar1 = new ProgressBar();
			labelCompleted = NewLabel("labelCompleted", string.Empty);
			tableLayoutPanel2 = new TableLayoutPanel();
			previousValueLabel = NewLabel("previousValueLabel", "Previous value:");
			Link_ArBearingFrictionPreviousValue_E = NewLabel("Link_ArBearingFrictionPreviousValue_E", string.Empty);
			Link_ArBearingFrictionPreviousValue_U = NewLabel("Link_ArBearingFrictionPreviousValue_U", string.Empty);
			newValueLabel = NewLabel("newValueLabel", "New value:");
			Link_BearingFriction_E = NewLabel("Link_BearingFriction_E", string.Empty);
			Link_BearingFriction_U = NewLabel("Link_BearingFriction_U", string.Empty);
			errorProvider = new ErrorProvider(components);
			panelMain.SuspendLayout();
			tableLayoutPanel1.SuspendLayout();
			beforeCalibrationGroupBox.SuspendLayout();
			calibrationInformationPanel.SuspendLayout();
			calibratingPanel.SuspendLayout();
			tableLayoutPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
			SuspendLayout();

			labelInformationText.Dock = DockStyle.Fill;
			beforeCalibrationGroupBox.Name = "beforeCalibrationGroupBox";
			beforeCalibrationGroupBox.AutoSize = true;
			beforeCalibrationGroupBox.Dock = DockStyle.Fill;
			beforeCalibrationGroupBox.TabStop = false;
			beforeCalibrationGroupBox.Controls.Add(labelInformationText);

			calibrationInformationPanel.Name = "calibrationInformationPanel";
			calibrationInformationPanel.AutoSize = true;
			calibrationInformationPanel.Controls.Add(labelCalibrationTime);
			calibrationInformationPanel.Controls.Add(Link_ArCalibrationTime_V);

			progressBar1.Name = "progressBar1";
			progressBar1.Style = ProgressBarStyle.Continuous;
			progressBar1.Size = new Size(200, 16);
			calibratingPanel.Name = "calibratingPanel";
			calibratingPanel.AutoSize = true;
			calibratingPanel.Controls.Add(labelCalibrating);
			calibratingPanel.Controls.Add(progressBar1);

			tableLayoutPanel2.Name = "tableLayoutPanel2";
			tableLayoutPanel2.AutoSize = true;
			tableLayoutPanel2.ColumnCount = 3;
			tableLayoutPanel2.RowCount = 2;
			tableLayoutPanel2.Controls.Add(previousValueLabel, 0, 0);
			tableLayoutPanel2.Controls.Add(Link_ArBearingFrictionPreviousValue_E, 1, 0);
			tableLayoutPanel2.Controls.Add(Link_ArBearingFrictionPreviousValue_U, 2, 0);
			tableLayoutPanel2.Controls.Add(newValueLabel, 0, 1);
			tableLayoutPanel2.Controls.Add(Link_BearingFriction_E, 1, 1);
			tableLayoutPanel2.Controls.Add(Link_BearingFriction_U, 2, 1);

			tableLayoutPanel1.Name = "tableLayoutPanel1";
			tableLayoutPanel1.AutoSize = true;
			tableLayoutPanel1.Dock = DockStyle.Top;
			tableLayoutPanel1.ColumnCount = 1;
			tableLayoutPanel1.RowCount = 5;
			tableLayoutPanel1.Controls.Add(beforeCalibrationGroupBox, 0, 0);
			tableLayoutPanel1.Controls.Add(calibrationInformationPanel, 0, 1);
			tableLayoutPanel1.Controls.Add(calibratingPanel, 0, 2);
			tableLayoutPanel1.Controls.Add(labelCompleted, 0, 3);
			tableLayoutPanel1.Controls.Add(tableLayoutPanel2, 0, 4);

			panelMain.Name = "panelMain";
			panelMain.AutoSize = true;
			panelMain.Dock = DockStyle.Fill;
			panelMain.Controls.Add(tableLayoutPanel1);

			errorProvider.ContainerControl = this;

			AutoScaleMode = AutoScaleMode.Font;
			AutoSize = true;
			Controls.Add(panelMain);
			Name = "BearingFrictionCalibrationControl";
			Size = new Size(480, 200);
			Load += BearingFrictionCalibrationControlLoad;

			tableLayoutPanel2.ResumeLayout(false);
			tableLayoutPanel2.PerformLayout();
			calibratingPanel.ResumeLayout(false);
			calibratingPanel.PerformLayout();
			calibrationInformationPanel.ResumeLayout(false);
			calibrationInformationPanel.PerformLayout();
			beforeCalibrationGroupBox.ResumeLayout(false);
			tableLayoutPanel1.ResumeLayout(false);
			tableLayoutPanel1.PerformLayout();
			panelMain.ResumeLayout(false);
			panelMain.PerformLayout();
			((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
