using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.InstrumentAresG3;

using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.G3;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using System.Globalization;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;

using CalroVex.Misc.CustomControls;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Derivatives for the base will implement the common control flow.
    /// </summary>
    /// <remarks>
    /// Derivatives will use CalibrationSectionHeader object.
    /// </remarks>
    public class AresCalibrationSectionBase : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Calibration wrapper
        /// </summary>
        protected TartGeometryCalWrapper calWrapper;

        /// <summary>
        /// Calibration panel of the derivative
        /// </summary>
        protected TartPanel calTartPanel;

        /// <summary>
        /// Calibration document
        /// </summary>
        protected IAppDoc calDoc;

        /// <summary>
        /// Geometry being calibrated
        /// </summary>
        protected IGeometry calGeom;

        private Misc.CustomControls.ControlExpander _expander;
        bool _showCalibration;
        private CalibrationSectionHeader header;
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Initializes a new instance of the AresCalibrationSectionBase class.
        /// </summary>
        public AresCalibrationSectionBase()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();                                    
        }
        /// <summary>
        /// Set the calibration wrapper and geometry
        /// </summary>
        /// <param name="calWrap"></param>
        /// <param name="doc"></param>
        /// <param name="geom"></param>
        public void SetGeomDoc(TartGeometryCalWrapper calWrap, IAppDoc doc, IGeometry geom)
        {            
            // The fields are set first because Geometry, SetInstrDoc and Connect all reach through
            // calWrapper.
            calWrapper = calWrap;
            calDoc = doc;
            calGeom = geom;
            // If doc is not an IGeometryDoc, the panel receives null as its document.
            calTartPanel.SetInstrDoc(calWrap, calDoc as IGeometryDoc);

            ShowCurrentValueInHeader();
            // The base returns Undefined; derivatives supply the real state for the geometry.
            State = GetCalibrationRequiredState(calGeom);
            // Every call subscribes the handlers again.
            Connect();
        }

        /// <summary>
        /// Setup the visibility of the control
        /// </summary>
        /// <param name="geom"></param>
        /// <returns></returns>
        public virtual bool ShowSection(IGeometry geom)
        {
            return true;
        }

        /// <summary>
        /// Show panel control when the control's button is selected
        /// </summary>
        protected void UpdateControls()
        {
            // Expander must already be assigned.
            Expander.Visible = true;            
        }

        /// <summary>
        /// Find calibration required state.
        /// </summary>
        /// <param name="g"></param>
        /// <returns></returns>
        public virtual CalibrationRequiredState GetCalibrationRequiredState(IGeometry g)
        {
            return CalibrationRequiredState.Undefined;
        }        
        #region properties
        /// <summary>
        /// Calibration date - derivatives are to find date
        /// </summary>
        public Guid CalDateScalarId { get; protected set; }

        /// <summary>
        /// Identify the cal mode - derivatives to set mode
        /// </summary>
        public GeomCalMode CalMode { get; protected set; }

        /// <summary>
        /// Title
        /// </summary>
        [Localizable(true)]
        public string HeaderText
        {
            get { return (header.HeaderText); }
            set { header.HeaderText = value; }
        }

        /// <summary>
        /// Retrieve the calibration date from scalar for display purposes.
        /// </summary>
        /// <returns></returns>
        protected string GetCalDate()
        {
            // "None" is shown when the scalar is absent or its year is 2000 or earlier. For
            // example, a default DateTime (year 1) also shows "None".
            string date = "None";
            ScalarBucket miscBucket = this.Geometry.MiscellaneousBucket;
            if (miscBucket.Contains(this.CalDateScalarId))
            {
                DateTime dt = miscBucket[this.CalDateScalarId].GetDateTime();
                if (dt.Year > 2000)
                    date = dt.ToShortDateString();
            }
            return date;
        }

        /// <summary>
        /// Just set the calibration date when an operation is complete, not when loaded
        /// </summary>
        protected void SetCalDate()
        {
            // Pull up the miscellaneous scalar bucket.
            ScalarBucket miscBucket = this.Geometry.GetMiscellaneous();
            // Local time is stored. OnCalStateChanged calls this only when this section's own mode
            // reaches Calibrated.
            miscBucket[this.CalDateScalarId].SetValue(DateTime.Now);
        }

        /// <summary>
        /// Geometry - shortcut to get Geometry from wrapper
        /// </summary>
        protected RheologyGeometry Geometry
        {
            // Valid only after SetGeomDoc has set calWrapper.
            get { return (calWrapper.InstrGeom); }
        }

        /// <summary>
        /// Instrument - shortcut to get instrument from wrapper
        /// </summary>
        protected IInstrument Instrument
        {
            get { return (calWrapper.Ares); }
        }

        /// <summary>
        /// State of control.
        /// </summary>
        public CalibrationRequiredState State
        {
            get
            {
                // The header is the only store of this state.
                return header.State;
            }
            set
            {
                header.State = value;
            }
        }
        #endregion
        #region helper functions
        /// <summary>
        /// Format and display a value in the header
        /// </summary>
        /// <param name="value"></param>
        /// <param name="variableId"></param>
        /// <param name="headerText"></param>
        /// <param name="factor"></param>
        protected void ShowCurrentValueInHeader(double value, Guid variableId, string headerText, double factor)
        {
            IVariableDisplay vd = VariablesManager.Instance.FindVariable(variableId);
            IVariablesHandler vh = (MainApp.App as IVariablesApp).VariablesHandler;
            string unitValue = vd.Format(value * factor, vh.VariablePreferences, null, true, 0, false);
            string unit = vd.GetCurrentUnits(vh.VariablePreferences, null);
            HeaderText = string.Format(CultureInfo.CurrentCulture, headerText, unitValue, unit);
        }
        /// <summary>
        /// Derivatives show and format value in header
        /// </summary>
        protected virtual void ShowCurrentValueInHeader()
        {
            HeaderText = "AresCalibrationSectionBase.ShowCurrentValueInHeader()";
        }
        /// <summary>
        /// Control expander for derivatives
        /// </summary>
        protected ControlExpander Expander
        {
            get
            {
                return _expander;
            }
            set
            {
                _expander = value;
                // Each assignment adds a handler to the new expander; the previous expander keeps
                // its handler.
                _expander.ExpandedStateChanged += new EventHandler(ExpanderExpandedStateChanged);
            }
        }

        private void ExpanderExpandedStateChanged(object sender, EventArgs e)
        {
            // The expander may raise the event while it is being torn down. Collapsing triggers
            // nothing here.
            if (Expander != null && !Expander.IsDisposed)
            {
                if (Expander.ExpandedState) OnExpanderOpened();
            }
        }
        /// <summary>
        /// Expander opened, take ownership
        /// </summary>
        protected virtual void OnExpanderOpened()
        {
            TakeOwnership();
        }
        /// <summary>
        /// claim ownership of the calibration wrapper
        /// </summary>
        /// <returns></returns>
        protected bool TakeOwnership()
        {
            Trace.WriteLine(" ============== TakeOwnership: " + CalMode.ToString() + " State: " + calWrapper.GeomState.ToString() + " ==============");
			// Note: We also consider calState Calibrated, which represents the false condition that a geometry is "in progress".
			//		 For unit test purposes, however, we do allow in progress (false) calibration state.
            if (calWrapper.GeomState == GeomCalState.NotInProgress ||
                calWrapper.GeomState == GeomCalState.InProgress || 
                calWrapper.GeomState == GeomCalState.Calibrated)
            {
                // ActiveCalMode is assigned before GeomState. Each section's OnCalStateChanged
                // compares it with its own CalMode, so the other sections treat this one as active
                // and collapse.
                calWrapper.ActiveCalMode = CalMode;
                calWrapper.GeomState = GeomCalState.InProgress;               
                return (true);
            }
            else
            {
                return (false);
            }
        }
        /// <summary>
        /// Show calibration
        /// </summary>
        protected virtual void OnShowCalibrationChanged()
        {
            // Expanding through this property raises ExpandedStateChanged and so also claims
            // ownership.
            if (Expander != null && !Expander.IsDisposed) Expander.ExpandedState = this.ShowCalibration;
        }

        /// <summary>
        /// Info controls to display a prompting question to user
        /// </summary>
        protected bool PromptDisplayedToUser { get; set; }

        /// <summary>
        /// Last message displayed to the user
        /// </summary>
        protected string LastPromptDisplayedToUser { get; set; }

        /// <summary>
        /// A calibration failed
        /// </summary>
        /// <param name="title"></param>
        /// 
        protected void InformCalibrationFailed(string title = null)
        {
            string message = MessageFromErrorState(calWrapper.LastError);
            // A null title falls back to the section's header text.
            string errorNotificationString = (title ?? HeaderText) + " - " + message;
            // The notification is sent on every failure. Only the recorded prompt below is
            // deduplicated.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Danger, calWrapper.ErrorCodeFromErrorState, errorNotificationString);
            DisplayMessageToUser(title ?? HeaderText, message);
        }

        /// <summary>
        /// Calibration error state information message to user
        /// </summary>
        /// <param name="errorState"></param>
        /// <returns></returns>
        public static string MessageFromErrorState(LastErrorState errorState)
        {
            // The message is just the enum member name.
            return errorState.ToString();
        }

        /// <summary>
        /// Start calibration text message to user
        /// </summary>
        /// <param name="calMode"></param>
        /// <returns></returns>
        public static string BeforeCalibrationText(GeomCalMode calMode)
        {
            return "BeforeCalibrationText: " + calMode.ToString();
        }
        #endregion

        private void OnScalarsChanged(object sender, MultipleEventArgs e)
        {
            // Events from any sender other than a ScalarPool are ignored.
            ScalarPool scalarPool = sender as ScalarPool;

            if (scalarPool != null)
            {
                // The whole batch is handled inside one transaction on the pool.
                using (Transaction.On(scalarPool))
                {
                    for (int n = 0; n < e.Count; n++)
                    {
                        Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(e[n]);

                        // Entries without a scalar id are skipped.
                        if (id != Guid.Empty)
                            OnScalarChanged(id);
                    }
                }
            }
        }
        /// <summary>
        /// Scalar changed in RheologyGeometry, update UI as needed
        /// </summary>
        /// <param name="scalarId"></param>
        protected virtual void OnScalarChanged(Guid scalarId)
        {
        }
        /// <summary>
        /// Show the calibration
        /// </summary>
        public bool ShowCalibration
        {
            get
            {
                return (_showCalibration);
            }
            set
            {
                // OnShowCalibrationChanged runs even when the value is unchanged.
                _showCalibration = value;
                OnShowCalibrationChanged();
            }
        }

        /// <summary>
        /// Record the message displayed to user.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        protected void DisplayMessageToUser(string title, string message)

        {
            // Don't continuously prompt.  When messages are the same, once is annoying enough.
            if (!PromptDisplayedToUser || string.CompareOrdinal(LastPromptDisplayedToUser, message) != 0)
            {
                // A repeat of the same message leaves the record as it is; a different message
                // replaces it.
                LastPromptDisplayedToUser = message;
                PromptDisplayedToUser = true;
            }
        }

        /// <summary>
        /// Attach events to cal wrapper and scalar pool
        /// </summary>
        protected virtual void Connect()
        {
            // calWrapper and Geometry must be set, so this runs only from SetGeomDoc.
            Trace.WriteLine(" Connect: " + this.GetType().ToString() + " Geom: " + Geometry.Name);
            calWrapper.OnCalStateChanged += new TartGeometryCalWrapper.CalStateChanged(calWrapper_OnCalStateChanged);
            Geometry.ScalarPool.Events.OnChanged += new EventHandler<MultipleEventArgs>(OnScalarsChanged);
        }
        /// <summary>
        /// Detach events from cal wrapper and scalar pool
        /// </summary>
        protected void Disconnect()
        {
            if (calWrapper == null)
                return;
            Trace.WriteLine(" Disconnect: " + this.GetType().ToString() + " Geom: " + Geometry.Name);
            if (calWrapper !=null)
                calWrapper.OnCalStateChanged -= new TartGeometryCalWrapper.CalStateChanged(calWrapper_OnCalStateChanged);
            if (Geometry != null)
                Geometry.ScalarPool.Events.OnChanged -= new EventHandler<MultipleEventArgs>(OnScalarsChanged);
        }
        /// <summary>
        /// Handle calibration state changes
        /// </summary>
        /// <param name="cs"></param>
        private void calWrapper_OnCalStateChanged(GeomCalState cs)
        {
            Trace.WriteLine("calWrapper_OnCalStateChanged(" + cs.ToString() + " )");
            OnCalStateChanged();
        }

        /// <summary>
        /// Handle calibration changes from dialogs, events, geometry activation, changing geom profile, shutting down
        /// </summary>
        protected virtual void OnCalStateChanged()
        {
            Trace.WriteLine("AresCalibrationSectionBase.OnCalStateChanged()");
            // Another section owns the wrapper. This one collapses, and it is disabled while the
            // geometry is changed, in use or cancelled.
            if (calWrapper.ActiveCalMode != CalMode)
            {
                // Expander must be assigned before the wrapper raises state changes.
                if (Expander.ExpandedState)
                {
                    Trace.WriteLine(" CloseExpander: " + CalMode.ToString() + " ActiveCalMode: " + calWrapper.ActiveCalMode.ToString() + " ==============");
                    Expander.ExpandedState = false;
                }

                // disable control while the geometry is changed, in use or cancelled
                if (calWrapper.GeomState == GeomCalState.GeometryChanged ||
                    calWrapper.GeomState == GeomCalState.UsingGeometry ||
                    calWrapper.GeomState == GeomCalState.CancelGeometry)
                    Expander.Enabled = false;
                else
                    Expander.Enabled = true;
            }
            else 
            {
                // our calibration completed
                if (calWrapper.GeomState == GeomCalState.Calibrated)
                {                   
                    // State and date are updated only for the mode that owns the wrapper.
                    State = CalibrationRequiredState.Calibrated;
                    SetCalDate();
                }
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Disconnect();

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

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
            this.header.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.header.AutoSize = true;
            this.header.BackColor = System.Drawing.SystemColors.MenuBar;
            this.header.HeaderText = "<<heading>>";
            this.header.Location = new System.Drawing.Point(0, 0);
            this.header.Name = "header";
            this.header.Size = new System.Drawing.Size(669, 34);
            this.header.State = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.Undefined;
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
    }
}
