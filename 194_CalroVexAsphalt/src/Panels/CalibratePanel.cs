/*
 * Hosts calibration screens one at a time, keeping a stack of earlier screens for back navigation.
 * SetPanel swaps the shown control, PushPanel saves the current one before showing a new one, and
 * PopPanel brings back the latest saved one and disposes the one it leaves. Each swap updates the
 * handler's marquee, watermark and top-level state. The constructor registers this control with
 * the handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.Asphalt.Panels
{
	public class CalibratePanel : UserControl
	{
		private readonly Stack<Control> _panelStack;
		private IContainer components;

		public CalibratePanel(UserControl parent, AsphaltCalibrate handler)
		{
			HostPanel = parent;
			handler.CalibrationHostPanel = this;
			Handler = handler;
			InitializeComponent();
			_panelStack = new Stack<Control>();
		}

		public AsphaltCalibrate Handler { get; private set; }
		public void SetPanel(UserControl panel, bool dispose)
		{
			if (panel != null && !panel.IsDisposed)
			{
				if (CurrentPanel != null)
				{
					// RemoveByKey finds the control by its Name, so the outgoing panel is removed
					// through that key.
					Controls.RemoveByKey(CurrentPanel.Name);

					if (dispose)
					{
						CurrentPanel.Dispose();
					}
				}

				CurrentPanel = panel;
				ShowPanelEnvironment();
				Controls.Add(panel);
			}
		}

		public void PushPanel(UserControl newPanel)
		{
			if (newPanel != null && !newPanel.IsDisposed)
			{
				if (CurrentPanel != null)
				{
					// The current panel goes onto the stack without being disposed, so it can be
					// shown again later.
					_panelStack.Push(CurrentPanel);
				}

				SetPanel(newPanel, false);
			}
		}

		public void PopPanel()
		{
			if(_panelStack.Any())
			{
				Control newPanel = _panelStack.Pop();
				if(newPanel != null && !newPanel.IsDisposed)
				{
					// Passing true disposes the panel that is being left.
					SetPanel(newPanel as UserControl, true);

					ICalMenuInterface calUserControlPanel = newPanel as ICalMenuInterface;
					if(calUserControlPanel != null)
					{
						// Restores the calibration type of the panel returned to, when it has one.
						Handler.CalibrationType = calUserControlPanel.CalibrationType;
					}
 				}
			}
			// The top level is reached once the stack is empty.
			Handler.ShowingTopLevelPanel(_panelStack.Count == 0);
		}

		public void ClearPanelStack()
		{
			// With three panels stacked, two are popped and disposed and PopPanel restores the
			// last, leaving the stack empty.
			while (_panelStack.Count > 1)
			{
				_panelStack.Pop().Dispose();
			}

			PopPanel();
		}

		public UserControl HostPanel { get; set; }
		public UserControl CurrentPanel { get; set; }
		#region Event Handlers
		public void AboutToShow()
		{
			ClearPanelStack();
			Handler.ShowingTopLevelPanel(true);
			// The main menu replaces and disposes whatever PopPanel restored.
			SetPanel(new CalibrateMainMenuPanel(AsphaltCalibrationType.Select, Handler), true);
			Handler.SetMarquee();
			Handler.SetWatermark();
		}

		public void ShowPanelEnvironment()
		{
			ICalMenuInterface calMenuInterface = CurrentPanel as ICalMenuInterface;
			if (calMenuInterface != null)
			{
				calMenuInterface.AboutToShow();
				Handler.SetMarquee(calMenuInterface.Marquee);
				Handler.SetWatermark(calMenuInterface.WatermarkBitmap, calMenuInterface.WatermarkText);
			}

			// Called from SetPanel before the new control is added, so the top-level flag reflects
			// the stack as it is at that moment.
			Handler.ShowingTopLevelPanel( _panelStack.Any() == false);
		}
		#endregion

		#region IDisposable override
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// CalibratePanel
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Name = "CalibratePanel";
			this.Size = new System.Drawing.Size(870, 518);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
