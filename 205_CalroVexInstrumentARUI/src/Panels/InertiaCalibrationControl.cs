/*
 * Panel for an inertia calibration that stacks an instruction box, the last calibration time, a
 * progress row, a completed label and a previous/new value grid in one table. It reacts through
 * overrides of OnCalibrationHandlerChanged, OnIdleTick and UpdateControls, and uses inherited
 * helpers to fill the progress bar and completed label. Each update rebuilds the instruction text
 * and chooses which rows are visible from the handler's idle, waiting-for-accept and completing
 * states.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Panels
{
	/// <summary>Inertiat Calibration Control</summary>
	public partial class InertiaCalibrationControl : CalibrationControlBase
	{
		#region constructor
		/// <summary>Constructor</summary>
		public InertiaCalibrationControl()
		{
			InitializeComponent();
		}
		#endregion

		#region property
		/// <summary> Error Provider</summary>
		protected override ErrorProvider ErrorProvider { get { return errorProvider; } }

		/// <summary> 设置Main Panel</summary>
		protected override Panel MainPanel { get { return panelMain; } }
		#endregion

		#region event
		private void InertiaCalibrationControlLoad(object sender, EventArgs e)
		{
			// The designer loads the control without a handler, so the progress bar is prepared
			// only at run time and only once a handler exists.
			if (this.DesignMode == false)
			{
				if (null != CalibrationHandler)
					InitializeProgressBar(progressBar1);
			}
		}

		/// <summary>当Calibration Handler 改变的时候，调用一些操作</summary>
		protected override void OnCalibrationHandlerChanged()
		{
			// The progress bar is reset even when the new handler is null; the text needs a
			// handler, so it is guarded.
			InitializeProgressBar(progressBar1);
			if (null != CalibrationHandler)
				SetBeforeCalibrationText();
			base.OnCalibrationHandlerChanged();
		}

		private void SetBeforeCalibrationText()
		{
			// A non-empty BeforeCalibrationText on this control wins over the handler's own text.
			labelInformationText.Text = String.IsNullOrEmpty(BeforeCalibrationText) ? CalibrationHandler.BeforeCalibrationText : BeforeCalibrationText;

			// Width is the parent's width minus both margin pairs, and height 0 leaves height
			// unbounded, so long text wraps. For example, a 400 px parent with 3 px margins gives
			// 400-3-3-3-3 = 388.
			labelInformationText.MaximumSize = new System.Drawing.Size(
				beforeCalibrationGroupBox.Parent.Width
				- beforeCalibrationGroupBox.Margin.Left - beforeCalibrationGroupBox.Margin.Right
				- labelInformationText.Margin.Left - labelInformationText.Margin.Right, 0
			);
		}
		#endregion

		#region update controls
		/// <summary>用于更新控件的状态</summary>
		protected override void UpdateControls()
		{
			// Expects CalibrationHandler to be set, since its states are read below without a null
			// check.
			SetBeforeCalibrationText();

			beforeCalibrationGroupBox.Visible = (CalibrationHandler.IsIdle && (!DoHideBeforeInformation));
			calibrationInformationPanel.Visible = ((!CalibrationHandler.IsWaitingForAccept) && (!CalibrationHandler.IsCompletingCalibration));

			ShowOrHideCalibratingPanel(calibratingPanel, progressBar1);

			// The previous value row is shown when ShowCurrentValue is true, except while the
			// calibration is completing.
			previousValueLabel.Visible = ((ShowCurrentValue) && (!CalibrationHandler.IsCompletingCalibration));
			Link_ArInertiaPreviousValue_E.Visible = ((ShowCurrentValue) && (!CalibrationHandler.IsCompletingCalibration));
			Link_ArInertiaPreviousValue_U.Visible = ((ShowCurrentValue) && (!CalibrationHandler.IsCompletingCalibration));

			// The new value row appears only while the result waits to be accepted.
			newValueLabel.Visible = CalibrationHandler.IsWaitingForAccept;
			Link_ArInertiaNewValue_E.Visible = CalibrationHandler.IsWaitingForAccept;
			Link_ArInertiaNewValue_U.Visible = CalibrationHandler.IsWaitingForAccept;

			UpdateCompletedLabel(labelCompleted);
		}

		/// <summary>每次计时到来的时候，调用一些操作</summary>
		protected override void OnIdleTick()
		{
			// Progress is measured from the handler's start time on each tick.
			if (null != CalibrationHandler)
				UpdateProgressBarTime(progressBar1, CalibrationHandler.TimeStarted);
		}

		/// <summary>强制控件进行更新</summary>
		public void ForceUpdateControls()
		{
			UpdateControls();
		}
		#endregion

		#region 长久运行内存释放
		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion inherit from base class
	}

}
