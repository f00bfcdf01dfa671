/*
 * Provides a base panel section for AR instrument calibrations that derived sections fill by
 * assigning a calibration handler, which supplies the required-calibration state, a bitmask of
 * what to display, the fail reason and the Perform, Accept and Cancel actions. Instrument data is
 * re-read through ArInstrumentHelper from the current Instrument on each access. The start button
 * path runs StartCalibration, which either aborts a running calibration or checks
 * AllowCalibrationToStart before calling Perform. Failures go through InformCalibrationFailed,
 * which shows its message box at most once per message until the guard is reset. When the section
 * is disposed, the handler is released.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;


namespace CalroVex.InstrumentARUI.Panels
{
    public class ArCalibrationSectionBase : CalibrationSectionBase
    {
        /// <summary>
        /// Designer container; Dispose releases it before calling the base class.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Construction

        /// <summary>
        /// Constructor
        /// </summary>
        public ArCalibrationSectionBase()
        {
            InitializeComponent();
        }
        
        #endregion


        #region Properties

        /// <summary>
        /// Stays null until a derived class assigns it. CalibrationState, StartCalibration,
        /// CancelCalibration and DisposeMain check for null, but WhatToDisplay,
        /// UpdateOnCalibrationStateChanged, InformCalibrationFailed and AcceptCalibration
        /// dereference it directly, so it must be set before any of those run.
        /// </summary>
        protected ICalibrationBase CalibrationHandler { get; set; }

        /// <summary>
        /// Optional override to allow disposal of the calibration handler
        /// </summary>
        protected virtual bool DoDisposeCalibrationHandler
        {
            get
            {
                // When true, DisposeMain disposes the handler. An override returning false keeps
                // the handler alive, but DisposeMain still drops the reference.
                return true;
            }
        }

        /// <summary>
        /// The calibration type that this section controls
        /// </summary>
        protected virtual ArGeometryCalibrationState CalibrationType
        {
            get
            {
                // A section that does not override this reports None.
                return ArGeometryCalibrationState.None;
            }
        }

        /// <summary>
        /// The current calibration state
        /// </summary>
        protected override CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState CalibrationState
        {
            get
            {
                if (CalibrationHandler != null)
                {
                  return CalibrationHandler.CalibrationRequiredState;
                }

                // With no handler assigned, the state is reported as DontKnow rather than
                // throwing.
                return CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationRequiredState.DontKnow;
            }
        }

        /// <summary>
        /// A bitmask in which each Show property below tests one bit: 1 before-calibration info, 2
        /// settings, 4 zero gap, 8 progress bar, 16 graph, 32 information text, 64 status, 128
        /// values. For example, 72 (64 + 8) makes only ShowStatus and ShowProgressBar true.
        /// </summary>
        protected int WhatToDisplay
        {
            get
            {
                return CalibrationHandler.WhatToDisplay;
            }
        }

        protected bool ShowBeforeCalibrationInformation
        {
            get
            {
                return (WhatToDisplay & 1) != 0;
            }
        }

        protected bool ShowSettings
        {
            get
            {
                return (WhatToDisplay & 2) != 0;
            }
        }

        protected bool ShowZeroGap
        {
            get
            {
                return (WhatToDisplay & 4) != 0;
            }
        }

        protected bool ShowProgressBar
        {
            get
            {
                return (WhatToDisplay & 8) != 0;
            }
        }

        protected bool ShowGraph
        {
            get
            {
                return (WhatToDisplay & 16) != 0;
            }
        }

        protected bool ShowInformationText
        {
            get
            {
                return (WhatToDisplay & 32) != 0;
            }
        }

        protected bool ShowStatus
        {
            get
            {
                return (WhatToDisplay & 64) != 0;
            }
        }

        protected bool ShowValues
        {
            get
            {
                return (WhatToDisplay & 128) != 0;
            }
        }

        /// <summary>
        /// True only when an instrument exists, is running, and is busy with something other than
        /// Calibration. Browsable(false) keeps the property out of the designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override bool DoCloseExpander
        {
            get
            {
                return Instrument != null && Instrument.IsRunning && InstrumentActivity != RheologyInstrumentActivity.Calibration;
            }
        }

        protected IInstrumentAr ArInstrument
        {
            get
            {
                // Re-evaluated from the current Instrument on every read, with nothing cached, so
                // a changed Instrument is picked up at once; the three properties below behave the
                // same way.
                return ArInstrumentHelper.GetArInstrument(Instrument);
            }
        }

        protected RheologyInstrumentActivity InstrumentActivity
        {
            get
            {
                return ArInstrumentHelper.GetActivity(Instrument);
            }
        }

        protected IArInstrumentGeometry InstrumentGeometry
        {
            get
            {
                return ArInstrumentHelper.GetInstrumentGeometry(Instrument);
            }
        }

        protected IArInstrumentSettings InstrumentSettings
        {
            get
            {
                return ArInstrumentHelper.GetSettings(Instrument);
            }
        }

        protected RheologyGeometry RheologyGeometry
        {
            get
            {
                // An 'as' cast, so a Geometry that is not a RheologyGeometry gives null, which is
                // passed to CheckParameter.ForAsFailure before being returned.
                RheologyGeometry geo = Geometry as RheologyGeometry;
                CalroVex.CommonComponents.General.CheckParameter.ForAsFailure(geo, null);
                return geo;
            }
        }

        /// <summary>
        /// Display flag to stop calasher from displaying more than one dialog, asking for removal of a geometry etc.  This should be changed inside derived classes, when appropriate.
        /// </summary>
        protected bool PromptDisplayedToUser { get; set; }

        /// <summary>
        /// Last message that was displayed to the user, Prompt Displayed To User
        /// </summary>
        protected string LastPromptDisplayedToUser { get; set; }

        #endregion

        #region Functions

        /// <summary>
        /// Called from OnCalibrationStateChanged.
        /// </summary>
        protected void UpdateOnCalibrationStateChanged()
        {
            // Completed and Idle end a calibration, so the once-only message guard is cleared and
            // the next calibration can prompt again.
            if (CalibrationHandler.CalibratingState == CalibratingState.Completed || CalibrationHandler.CalibratingState == CalibratingState.Idle)
            {
                this.PromptDisplayedToUser = false;
                this.LastPromptDisplayedToUser = string.Empty;
            }
            else if (CalibrationHandler.CalibratingState == CalibratingState.Failed)
            {
                // close the calibration panel
                ShowCalibration = false;
            }
        }

        /// <summary>
        /// Reports the handler's FailReason twice: as an error notification without a dialog,
        /// carrying the error code and "title - text", then as a message box through
        /// DisplayMessageToUser, which may suppress a repeat. The title defaults to HeaderText;
        /// with HeaderText "Gap" and reason text "Timeout", the notification reads "Gap - Timeout".
        /// </summary>
        protected void InformCalibrationFailed(string title = null, bool taMessageWithRequest = false)
        {
            string abortMessage = CalibrationHandler.FailReason.DisplayText;
            string notificationString = (title ?? HeaderText) + " - " + CalibrationHandler.FailReason.DisplayText;

            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, CalibrationHandler.FailReason.ErrorCode, notificationString);
            DisplayMessageToUser(title ?? HeaderText, abortMessage, taMessageWithRequest);
        }

        /// <summary>
        /// Displays the message and sets 'PromptDisplayedToUser'. This method does nothing if 'PromptDisplayedToUser' has been set. To ensure it has not been set, derived classes should reset this variable occasionally, when appropriate
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="taMessageWithRequest"></param>
        protected void DisplayMessageToUser(string title, string message, bool taMessageWithRequest = false)
        {
            // Shows the box if no prompt is flagged yet or if the message differs ordinally
            // (case-sensitive) from the last one. A repeat of the same text stays hidden until
            // UpdateOnCalibrationStateChanged clears the flag on Completed or Idle.
            if (!PromptDisplayedToUser || string.CompareOrdinal(LastPromptDisplayedToUser, message) != 0)
            {
                // The guard state is recorded before the box is shown.
                LastPromptDisplayedToUser = message;
                PromptDisplayedToUser = true;
                if (taMessageWithRequest)
                {
                    TAMessageBox.ShowWithRequest(this, title, message);
                }
                else
                {
                    TAMessageBox.Show(this, title, message);
                }
            }
        }

        /// <summary>
        /// Perform acts as a toggle: while a calibration runs it aborts it, otherwise it starts
        /// one, but only after AllowCalibrationToStart agrees. With no handler, nothing happens.
        /// </summary>
        protected void StartCalibration(bool taMessageWithRequest=false)
        {
            if (CalibrationHandler != null)
            {
                if (CalibrationHandler.IsCalibrating)
                {
                    // abort
                    CalibrationHandler.Perform();
                }
                else
                {
                    if (AllowCalibrationToStart(taMessageWithRequest))
                    {
                        CalibrationHandler.Perform();
                    }
                }
            }
        }

        /// <summary>
        /// Blocks the start when the panel helper reports controls in error, showing a box owned by
        /// the main form that bypasses the once-only guard. Otherwise a handler implementing
        /// ITemperatureCheckHandler decides through CheckMaxTemperature, and any other handler is
        /// allowed. The method is virtual so derived sections can add conditions.
        /// </summary>
        protected virtual bool AllowCalibrationToStart(bool taMessageWithRequest = false)
        {
            bool isAllowed = true;
            if (PanelHelper != null && PanelHelper.HasControlsInError)
            {
                if (taMessageWithRequest)
                {
                    TAMessageBox.ShowWithRequest(MainApp.App.MainForm, HeaderText, Resources.PromptFixOutOfRangeValues);
                }
                else
                {
                    TAMessageBox.Show(MainApp.App.MainForm, HeaderText, Resources.PromptFixOutOfRangeValues);
                }
                isAllowed = false;
            }
            else
            {
                if (CalibrationHandler is ITemperatureCheckHandler)
                {
                    isAllowed = ((ITemperatureCheckHandler)CalibrationHandler).CheckMaxTemperature();
                }
            }
            return isAllowed;
        }

        /// <summary>
        /// Accepts the result, then closes the panel, then refreshes the controls so they show the
        /// newly applied settings. The handler must be non-null.
        /// </summary>
        protected void AcceptCalibration()
        {
            CalibrationHandler.Accept();
            ShowCalibration = false;

            // update the controls for the new settings
            UpdateControls();
        }

        /// <summary>
        /// The panel is closed even when no handler is assigned.
        /// </summary>
        protected void CancelCalibration()
        {
            if (CalibrationHandler != null)
            {
                CalibrationHandler.Cancel();
            }
            ShowCalibration = false;
        }

        /// <summary>
        /// Runs the base cleanup first. The handler reference is cleared whether or not it was
        /// disposed, so later null-checked members behave as if none were assigned.
        /// </summary>
        protected override void DisposeMain(bool disposing)
        {
            base.DisposeMain(disposing);
            if (disposing)
            {
                if (CalibrationHandler != null)
                {
                    if (DoDisposeCalibrationHandler)
                    {
                        CalibrationHandler.Dispose();
                    }
                    CalibrationHandler = null;
                }
            }
        }

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Releases the designer components before handing over to the base class.
        /// </summary>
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

        /// <summary>
        /// Sets the section's starting and minimum size to 671 by 37; GrowAndShrink lets it resize
        /// to its content.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.MinimumSize = new System.Drawing.Size(671, 37);
            this.Name = "ArCalibrationSectionBase";
            this.Size = new System.Drawing.Size(671, 37);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
