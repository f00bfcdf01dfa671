// ----------------------------------------------------------
// APPLIES TO: ARES G1, ARES G2
//
// This class contains code which is common among the UI code which
// controls the geometry and temperature calibrations. The class using
// AresCalibrationSectionBase must subclass it and implement any missing
// functionality as well as overriding / inheriting anything required.
// ----------------------------------------------------------

using System;
using System.Diagnostics;
using System.Globalization;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Misc.CustomControls;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.Panels
{
	public class AresCalibrationSectionBase : UserControl
	{
		#region ' Class Data '
		protected TartGeometryCalWrapper calWrapper;
		protected TartPanel calTartPanel;
		protected IAppDoc calDoc = null;
		protected IGeometry calGeom = null;
		private ControlExpander _expander;
		private bool _showCalibration = false;
		private CalibrationSectionHeader header;
		#endregion

		#region ' Class

		public AresCalibrationSectionBase()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Order matters here: the fields must be set before the header and state are read, and
		/// Connect runs last because it needs calWrapper and Geometry. Calling this twice
		/// subscribes the handlers twice.
		/// </summary>
		public void SetGeomDoc(TartGeometryCalWrapper calWrap, IAppDoc doc, IGeometry geom)
		{
			calWrapper = calWrap;
			calDoc = doc;
			calGeom = geom;
			calTartPanel.SetInstrDoc(calWrap, calDoc as IGeometryDoc);
			ShowCurrentValueInHeader();
			State = GetCalibrationRequiredState(calGeom);
			Connect();
		}

		public virtual bool ShowSection(IGeometry geom)
		{
			// default behavior is to always show the section
			return true;
		}

		protected void UpdateControls()
		{
			Expander.Visible = true;
		}
		#endregion

		#region ' Virtuals '
		public virtual CalibrationRequiredState GetCalibrationRequiredState(IGeometry g)
		{
			return CalibrationRequiredState.UserCanChoose;
		}
		#endregion
		#region ' Public Properties '

		/// <summary>
		/// Derived classes must set this id; GetCalDate and SetCalDate both look up the date scalar
		/// by it.
		/// </summary>
		public Guid CalDateScalarId { get; protected set; }

		public GeomCalMode CalMode { get; protected set; }

		[System.ComponentModel.Localizable(true)]
		public string HeaderText
		{
			get { return header.HeaderText; }
			set { header.HeaderText = value; }
		}
		#endregion

		#region ' Helper Routines '

		protected string GetCalDate()
		{
			string dateStr = "None";  // not calibrated

			ScalarBucket misc = Geometry.MiscellaneousBucket;
			if (misc.Contains(CalDateScalarId))
			{
				DateTime calDate = ((SuperValue)misc[CalDateScalarId]).GetDateTime();

				// A stored date of the year 2000 or earlier is shown as "None", the same as a
				// missing scalar.
				if (calDate.Year > 2000)
				{
					dateStr = calDate.ToShortDateString();
				}
			}
			return dateStr;
		}

		protected void SetCalDate()
		{
			// This uses GetMiscellaneous rather than MiscellaneousBucket, and it casts the entry
			// without a Contains check, so CalDateScalarId must already exist in the bucket.
			ScalarBucket misc = Geometry.GetMiscellaneous();
			((SuperValue)misc[CalDateScalarId]).SetValue(DateTime.Now);
		}
		#endregion

		#region ' Private Properties'

		protected RheologyGeometry Geometry
		{
			get { return calWrapper.InstrGeom; }
		}

		protected IInstrument Instrument
		{
			get { return calWrapper.Ares; }
		}

		public CalibrationRequiredState State
		{
			get { return header.State; }
			set { header.State = value; }
		}
		#endregion

		#region ' Header Utilities '
		/// <summary>
		/// headerText is a format string: {0} receives the value after it is multiplied by factor
		/// and formatted, and {1} receives the current units. With a value of 2.5 and a factor of
		/// 1000, {0} shows 2500.
		/// </summary>
		protected void ShowCurrentValueInHeader(double value, Guid variableId, string headerText, double factor)
		{
			IVariableDisplay varDisplay = VariablesManager.Instance.FindVariable(variableId);
			IVariablesHandler vh = (MainApp.App as IVariablesApp).VariablesHandler;
			string valStr = varDisplay.Format(value * factor, vh.VariablePreferences, null, true, 0, false);
			string units = varDisplay.GetCurrentUnits(vh.VariablePreferences, null);

			HeaderText = string.Format(System.Globalization.CultureInfo.CurrentCulture, headerText, valStr, units);
		}

		protected virtual void ShowCurrentValueInHeader()
		{
			// derived classes should override this routine
			HeaderText = "AresCalibrationSectionBase.ShowCurrentValueInHeader()";
		}
		#endregion

		#region ' Expander Utilities '
		protected ControlExpander Expander
		{
			get { return _expander; }
			// Each assignment adds another handler, so the expander must be set only once, and it
			// must not be null.
			set
			{
				_expander = value;
				_expander.ExpandedStateChanged += ExpanderExpandedStateChanged;
			}
		}


		private void ExpanderExpandedStateChanged(object sender, EventArgs e)
		{
			if ((Expander != null) && (!Expander.IsDisposed))
			{
				// Only opening triggers ownership; closing the expander does nothing here.
				if (Expander.ExpandedState == true)
					OnExpanderOpened();
			}
		}

        protected virtual void OnExpanderOpened()
        {
            TakeOwnership();
        }

		protected bool TakeOwnership()
		{
            
			Trace.WriteLine(" ============== TakeOwnership: " + CalMode.ToString() + " State: " + calWrapper.GeomState.ToString() + " ==============");            
			// Can only take ownership from no one, from self or once the calibration is complete
			if (((calWrapper.GeomState == GeomCalState.NoOwnership) || (calWrapper.GeomState == GeomCalState.WaitForStart))  ||  calWrapper.GeomState == GeomCalState.Complete)
			{
				calWrapper.ActiveCalMode = CalMode;
				calWrapper.GeomState = GeomCalState.WaitForStart;
				return true;
			}
			else
			{
				return false;
			}
		}
		protected virtual void OnShowCalibrationChanged()
		{
			// sync the expander's state
			if ((Expander != null) && (!Expander.IsDisposed))
				Expander.ExpandedState = ShowCalibration;
		}
		#endregion

		#region ' Calibration Prompt Utilities '

		protected bool PromptDisplayedToUser { get; set; }
		protected string LastPromptDisplayedToUser { get; set; }

		protected void InformCalibrationFailed(string title = null)
		{
			string msg = MessageFromErrorState(calWrapper.LastError);
			// When no title is given, the current header text is used as the prefix for both the
			// notification and the prompt.
			string notifyStr = (title == null ? HeaderText : title) + " - " + msg;
			MainAppNotify.NotifyNoDialog(NotificationLevel.Error, calWrapper.ErrorCodeFromErrorState, notifyStr, null, false);
			DisplayMessageToUser(title == null ? HeaderText : title, msg);
		}

		public static string MessageFromErrorState(LastErrorState errorState)
		{
			return errorState.ToString();
		}

		public static string BeforeCalibrationText(GeomCalMode calMode)
		{
			return "BeforeCalibrationText: " + calMode.ToString();
		}
		#endregion

		#region ' Event Handlers '
		private void OnScalarsChanged(object sender, MultipleEventArgs e)
		{
			ScalarPool pool = sender as ScalarPool;
			if (pool != null)
			{
				// The whole batch of changed scalars is handled inside one transaction on the pool
				// that raised the event.
				using (Transaction t = Transaction.On(pool))
				{
					for (int i = 0; i < e.Count; i++)
					{
                        Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[i]);
						// Ids that cannot be resolved come back as Guid.Empty and are skipped.
						if (id != Guid.Empty)
							OnScalarChanged(id);
					}
				}
			}
		}
		#endregion

		#region ' Methods to Override or Use'
		/// <summary>
		/// Called for each scalar of the geometry that has changed
		/// </summary>
		protected virtual void OnScalarChanged(Guid scalarId)
		{
		}

		/// <summary>
		/// Request the section show the given value (by control expansion)
		/// Overriders should call the base class function to make sure the expansion is happening
		/// </summary>
		public bool ShowCalibration
		{
			get { return _showCalibration; }
			set
			{
				_showCalibration = value;
				OnShowCalibrationChanged();
			}
		}
		protected void DisplayMessageToUser(string title, string message)
		{
			// Only a new message, or the first one, updates the stored prompt, so the same failure
			// is not recorded twice in a row.
			if (PromptDisplayedToUser == false || (string.CompareOrdinal(LastPromptDisplayedToUser, message) != 0))
			{
				LastPromptDisplayedToUser = message;
				PromptDisplayedToUser = true;
			}
		}

		/// <summary>
		/// Connect the events here
		/// Overriders should call the base class function near the top of their Connect function
		/// </summary>
		protected virtual void Connect()
		{
			Trace.WriteLine(" Connect: " + this.GetType().ToString() + " Geom: " + Geometry.Name);
			calWrapper.OnCalStateChanged += new TartGeometryCalWrapper.CalStateChanged(calWrapper_OnCalStateChanged);
			Geometry.ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(OnScalarsChanged);
		}

		/// <summary>
		/// Disconnect the events here
		/// </summary>
		protected void Disconnect()
		{
			// Before SetGeomDoc has run there is nothing to unsubscribe, so the method returns at
			// once.
			if (calWrapper == null)
				return;
			Trace.WriteLine(" Disconnect: " + this.GetType().ToString() + " Geom: " + Geometry.Name);
			if (calWrapper != null)
				calWrapper.OnCalStateChanged -= new TartGeometryCalWrapper.CalStateChanged(calWrapper_OnCalStateChanged);
			if (Geometry != null)
				Geometry.ScalarPool.Events.OnChanged -= new EventHandler<MultipleEventArgs>(OnScalarsChanged);
		}
		#endregion
		#region ' Event Handlers '
		private void calWrapper_OnCalStateChanged(GeomCalState cs)
		{
			Trace.WriteLine("calWrapper_OnCalStateChanged(" + cs.ToString() + " )");
			OnCalStateChanged();
		}
		#endregion

		#region '	Methods to Override '


		/// <summary>
		/// Called when the calibration state has changed.
		/// This is incharge of shutting the expander if this ARES panel
		/// did not gain ownership, ie. the active section stays open
		/// until the calibration is complete.
		/// </summary>
		protected virtual void OnCalStateChanged()
		{
			Trace.WriteLine("AresCalibrationSectionBase.OnCalStateChanged()");

			// close the calibration section and prevent
			// the user from re-opening it while another
			// section is active
            if (calWrapper.ActiveCalMode != CalMode)
			{
				// another section has gained ownership
				if (Expander.ExpandedState)
				{
					Trace.WriteLine(" CloseExpander: " + CalMode.ToString() + " ActiveCalMode: " +
						calWrapper.ActiveCalMode.ToString() + " ==============");
					Expander.ExpandedState = false;
				}
				// A non-active section stays locked only while the calibration is Waiting, Active
				// or JigExtended; in any other state it is re-enabled, so it can be reopened and
				// take ownership.
				if ((calWrapper.GeomState == GeomCalState.Waiting) ||
					(calWrapper.GeomState == GeomCalState.Active) || (calWrapper.GeomState == GeomCalState.JigExtended))
				{
					// calibration is in progress in another section
					// prevent this section from interrupting it
					Expander.Enabled = false;
				}
				else
				{
					Expander.Enabled = true;
				}
			}
			else if (calWrapper.GeomState == GeomCalState.Complete)
			{
				State = CalibrationRequiredState.UserAccepted;
				SetCalDate();
			}
		}
		#endregion

		#region ' Framework Supplied Special UserControl Overrides'
		#region ' User Control Overrides '
		protected override void Dispose(bool disposing)
		{
			// Events are detached on disposal so the wrapper and the scalar pool stop holding
			// references to this control.
			if (disposing)
				Disconnect();

			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
        private void InitializeComponent()
        {
            this.header = new CalroVex.CommonComponents.RheologyGeneralUI.CalibrationSectionHeader();
            this.SuspendLayout();
            // 
            // header
            // 
            this.header.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.header.AutoSize = true;
            this.header.BackColor = System.Drawing.SystemColors.MenuBar;
            this.header.HeaderText = "<<heading>>";
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(669, 34);
            this.header.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.UserCanChoose;
            this.header.TabIndex = 1;
            // 
            // AresCalibrationSectionBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.header);
            this.MinimumSize = new System.Drawing.Size(671, 37);
            this.Name = "AresCalibrationSectionBase";
            this.Size = new System.Drawing.Size(671, 557);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        private System.ComponentModel.IContainer components = null;
		#endregion
	}
}
