/*
 * Shows the thermal experiment view, usually as a borderless child filling a given control. It
 * stacks a sample panel and a procedure panel, filling them with a sample form built from a
 * supplied type and a TAMethodForm. The constructor wires the results file's header and sample
 * change events, creates both child forms and applies offline and permission read-only states.
 * Run-state and visibility changes lock or unlock the procedure panel, going through the UI thread
 * when needed. Showing restores the saved layout, closing saves it and ends the instrument
 * session, and Dispose unhooks events.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Diagnostics;

using CalroVex.Utils;
using CalroVex.UIComponents;
using CalroVex.XmlRpc;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalGeneral.TAMethodEditor;
using static CalroVex.XmlRpc.BaseInterface.Helpers;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;


namespace CalroVex.ThermalGeneral {
    public sealed class NGExperimentForm : Form, IAccessorEvents {
        /// <summary>
        /// Raised by the Accessor setter, with the new accessor as sender, only when the value
        /// actually changes.
        /// </summary>
        public event AccessorChanged InstAccessorChanged;

        #region Constructor / Destructor
        /// <summary>
        /// Order matters here: styles go before InitializeComponent, the panels must exist before
        /// the results-file hooks and child forms, and the child forms must be watched before
        /// read-only states are set. A null resultsFile means design-only mode: the sample bar
        /// loses its action buttons, no events are hooked and the instrument comes from the app
        /// instead of the results document.
        /// </summary>
        public NGExperimentForm (Control       parentControl,
                                 iiAccessor accessor,
                                 IResultsFile  resultsFile,
                                 Type          SampleInfoType) {
            this.accessor     = accessor;
            this.resultsFile  = resultsFile;
			this.parentControl = parentControl;

			// setup the parent control before we call InitializeComponent
			if (parentControl != null) {
				// these lines are required for this window to properly be embedded as a child form
				TopLevel   = false;
				FormBorderStyle = FormBorderStyle.None;
				this.Dock = DockStyle.Fill;
			}

			// these must be set before the InitializeComponent () or else they wont get set
			this.SetStyle (ControlStyles.DoubleBuffer, true);
			this.SetStyle (ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle (ControlStyles.ResizeRedraw, true);
			this.SetStyle (ControlStyles.UserPaint, true);
			this.SetStyle (ControlStyles.SupportsTransparentBackColor, true);

            InitializeComponent ();

            if (resultsFile == null) {
                // In design only mode, allow save / save as only.
                pnlSample.ActionButtons = null;
            }
            else {
                SetSampleBarText ();

                // Only a ResultsFileThermalNG raises HeaderChanged, so other results files get no
                // header refresh; Dispose removes this handler again.
                var thermalResultsFile = resultsFile as ResultsFileThermalNG;
                if (thermalResultsFile != null) {
                    thermalResultsFile.HeaderChanged += thermalResultsFile_HeaderChanged;
                }
                
                if (resultsFile.Sample != null) {
					// Any scalar change in the sample refreshes the bar text so it can show the
					// modified label; Dispose removes this handler.
					resultsFile.Sample.ScalarPool.Events.OnChanged += new EventHandler<CommonComponents.General.MultipleEventArgs> (sample_Changed);
                }
            }

            // VisibleChanged can lock the forms when the shown procedure is running; see
            // NGExperimentForm_VisibleChanged.
            VisibleChanged += NGExperimentForm_VisibleChanged;

			this.Padding = new System.Windows.Forms.Padding (10);

            // This reassigns only the parameter. The field keeps the accessor passed in, while the
            // child forms and the offline check below use the one looked up for the same Startup,
            // unless it was already a data-file accessor.
            if (!accessor.IsDataFileAccessor ()) 
				accessor = iiAccessor.GetAccessorFromDictionary (accessor.Startup);

			IHasInstrument i = MainApp.App as IHasInstrument;;
			// The caller supplies the sample form type, created with (panel, this form, accessor,
			// instrument). If the app has no instrument or the object is not a Form, sampleForm
			// stays null.
			if (i != null)
				sampleForm = Activator.CreateInstance (SampleInfoType, pnlSample, this, accessor, resultsFile == null 
								? i.Instrument as IThermalInstrument 
								: ((IResultsFileMain)resultsFile).Doc.Instrument as IThermalInstrument) as Form;

			if (sampleForm != null) {
				// WatchSize hands the form to the panel as its watched form; later read-only and
				// enable changes go through the panel.
				pnlSample.WatchSize (sampleForm);
				sampleForm.Visible = true;
			}

			IHasInstrument i2 = MainApp.App as IHasInstrument;
			if (i2 != null) {
				methodForm = new TAMethodForm (pnlMethod, 
                                               this, 
                                               accessor, 
                                               resultsFile == null 
                                                    ? i2.Instrument as IThermalInstrument 
                                                    : ((IResultsFileMain)this.resultsFile).Doc.Instrument as IThermalInstrument);
			}

			// The method form is watched and shown only when it was built (the app has an
			// instrument).
			if (methodForm != null)
				pnlMethod.WatchSize (methodForm);
			// Changing the height by one pixel raises a resize, which with ResizeRedraw set
			// repaints the newly watched forms.
			Height += 1;
			if (methodForm != null)
				methodForm.Visible = true;

			// Together these leave only splitContainer's second panel showing, which holds the
			// sample, procedure and steps panels; splitRightVContainer in splitBase's second panel
			// is hidden.
			splitContainer.Panel1Collapsed = true;
            splitBase.Panel2Collapsed = true;
			
			// here we set the guardian permissions on the method form; now that it is watched
            if (accessor.Startup.InstOffline) {
                // For an offline instrument the procedure panel gets read-only index 2 and no
                // permission check runs.
                pnlMethod.SetReadOnly(2, true);
            }
            else if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSettingGuid)) {
                // With a Guardian whose current user lacks the save-procedures right, the watched
                // form is disabled and index 1 set; without a Guardian nothing is restricted.
                if (pnlMethod.WatchedForm != null)
                    pnlMethod.WatchedForm.Enabled = false;
                pnlMethod.SetReadOnly(1, true);
            }
        }
        #endregion

        /// <summary>
        /// A header change reruns the run-state check, which may lock or unlock the procedure
        /// panel.
        /// </summary>
        private void thermalResultsFile_HeaderChanged (object sender, EventArgs e) {
            /* Update the procedure segments header data grid when the result file header
             * changes.
             */
            RunStateChanged ();
        }

        #region Form & Application Event Handles
        /// <summary>
        /// Hides first, then saves layout before the other steps. Dispose may also call this for an
        /// embedded form, which is why the logout step below resets its marker.
        /// </summary>
        private void OnFormClosing (object sender, FormClosingEventArgs e) {
			Visible = false;

            // Save user changes
            Properties.Settings.Default.MainFormLocation        = Location;
            Properties.Settings.Default.MainFormSize            = Size;

            Properties.Settings.Default.ExpFormRightSpliterDistance = splitBase.SplitterDistance;
            Properties.Settings.Default.ExpFormLeftSplitterDistance = splitContainer.SplitterDistance;
            Properties.Settings.Default.rightSplitterDistance = splitRightVContainer.SplitterDistance;
            
            Properties.Settings.Default.Save ();

			// make sure to close the segment selection form if it is open
			Form f = Application.OpenForms ["TASegmentSelectionForm"];
			// Application.OpenForms looks forms up by Name, so this finds the segment selection
			// window wherever it was opened and closes it with this form.
			if (f != null) {
				f.Visible = false;
				f.Close ();
			}

			// write string table to file
			if ((accessor.IsDesignAccessor () && accessor.Startup.InstOffline == true)
				|| accessor.IsInstAccessor ())
				TAXmlRpcProxyBase.SaveStringToStringTableFile ();

            // Child forms are closed after the string table is written; the null checks cover an
            // app without an instrument.
            if (sampleForm != null) {
				sampleForm.Close ();
            }

            if (methodForm != null) {
				methodForm.Close ();
            }

			// Logs out only from an instrument accessor with a connection time. Resetting
			// Connected to DateTime(0) makes a second run of this handler, such as from Dispose,
			// skip the logout.
			if (accessor.IsInstAccessor () && accessor.Startup != null && accessor.Startup.Connected != new DateTime (0)) {
				TAXmlRpcProxyBase.LogoutFromInstrument (accessor.Startup.GetUrl ());
				accessor.Startup.Connected = new DateTime (0);
			}
        }

        /// <summary>
        /// Kept hidden here; with Opacity 0 from InitializeComponent the form stays invisible until
        /// OnFormShown has applied the saved layout.
        /// </summary>
        private void OnFormLoad (object sender, EventArgs e) {
			Visible = false;
        }

        private void OnFormShown (object sender, EventArgs e) {
			// Update handles pending paints before the saved settings move and resize the form.
			Update ();

			// Load user settings
			if (Properties.Settings.Default.MainFormLocation != new Point (0, 0))
				Location = Properties.Settings.Default.MainFormLocation;

			// A zero point or size counts as never saved and keeps the resource values; a first
			// run with default settings keeps the designed location and size.
			if (Properties.Settings.Default.MainFormSize != new Size (0, 0))
				Size = Properties.Settings.Default.MainFormSize;

			// These keys are the ones written in OnFormClosing.
			splitBase.SplitterDistance = Properties.Settings.Default.ExpFormRightSpliterDistance;
			splitContainer.SplitterDistance = Properties.Settings.Default.ExpFormLeftSplitterDistance;
			splitRightVContainer.SplitterDistance = Properties.Settings.Default.rightSplitterDistance;

			Visible = true;
			Opacity = 1D;

			// store the orginal bounds of the watched controls
			this.OrgSampleBounds = pnlSample.Bounds;
			// Recorded only after layout and visibility are final; until the form is shown these
			// bounds are empty rectangles.
			this.OrgProcedrueBounds = pnlMethod.Bounds;
			this.OrgStepsBounds = pnlSteps.Bounds;

			// set the parent control
			this.Parent = parentControl;
			// Parent is set only now, after the saved bounds were applied; with a null
			// parentControl the form stays unparented.
			this.BringToFront ();
        }

        /// <summary>
        /// Runs only for instrument or design accessors. The design accessor for this Startup is
        /// disposed. An online instrument accessor synchronizes files unless the app is closing on
        /// a connection error, and any non-blank error text is reported trimmed without a dialog.
        /// </summary>
        private void OnFormClosed (object sender, FormClosedEventArgs e) {
			if (!accessor.IsDataFileAccessor ()) {
				iiAccessor dAccessor = iiAccessor.GetDesignAccessor (accessor.Startup);
				if (dAccessor != null) dAccessor.Dispose ();

				iiAccessor iAccessor = iiAccessor.GetInstAccessor (accessor.Startup);
				if (iAccessor != null && !iAccessor.Startup.InstOffline && !TAXmlRpcProxyBase.ConnectErrorCloseApp) {
					string error = iiAccessor.SynchronizeInstrumentAndLocalFiles (iAccessor.Startup);
					if (!string.IsNullOrWhiteSpace (error))
						MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 1047, error.Trim ());
				}

                // Cleared after the synchronization step, for every non-data-file accessor.
                accessor.ClearInstrumentCache();

				if (!TopLevel) DialogResult = DialogResult.None;
			}
        }

		private void PnlContainerOnMouseEnter ( object sender, EventArgs eventArgs ) {
			Focus ();
		}

        #endregion

        #region Methods
        /// <summary>
        /// Edit sequence segment.
        /// </summary>
        public void EditSequence () {
			// Change to procedure tab and process edit events
			if (!pnlMethod.Expanded) 
				pnlMethod.Expanded = true;

			// The panel is expanded first so the segment editor has room; nothing more happens if
			// no method form was built.
			if (methodForm != null)
				methodForm.OpenEditOfSegment ();
        }

		/// <summary>
		/// Both targets are found by Name among open forms, not through this form's fields. A
		/// missing method form, or a sample form that does not implement ITATableViewEvents, breaks
		/// into an attached debugger and is otherwise skipped.
		/// </summary>
		public void HookupTableViewEvent (TATableViewForm tableView) {
			TAMethodForm mf = Application.OpenForms ["TAMethodForm"] as TAMethodForm;
			if (mf != null) {
				((ITATableViewEvents)mf).HookTableViewEvent (tableView);
			}
			else if (Debugger.IsAttached) {
				Debugger.Break ();
			}

			Form sif = Application.OpenForms ["SampleInfoForm"];
			if ( sif as ITATableViewEvents != null ) {
				(sif as ITATableViewEvents).HookTableViewEvent (tableView);
			}
			else if (Debugger.IsAttached) {
				Debugger.Break ();
			}
		}

		/// <summary>
		/// Mirrors HookupTableViewEvent without the debugger breaks; Dispose calls it with the
		/// accessor's linked table view.
		/// </summary>
		public void UnhookTableViewEvent ( TATableViewForm tableView) {
			TAMethodForm mf = Application.OpenForms ["TAMethodForm"] as TAMethodForm;
			if (mf != null) {
				((ITATableViewEvents)mf).UnhookTableViewEvent (tableView);
			}

			Form sif = Application.OpenForms ["SampleInfoForm"];
			if (sif as ITATableViewEvents != null) {
				(sif as ITATableViewEvents).UnhookTableViewEvent (tableView);
			}
		}

		/// <summary>
		/// A Bars value other than these two cases leaves both bars unchanged.
		/// </summary>
		public void SetBarColor ( ThermalRunTab.Bars barToSet, Color barColor ) {
			switch (barToSet) {
				case ThermalRunTab.Bars.Sample:
					pnlSample.BarHue = barColor;
					break;

				case ThermalRunTab.Bars.Procedure:
					pnlMethod.BarHue = barColor;
					break;
			}
		}

		/// <summary>
		/// bar1 is the sample bar and bar2 the procedure bar, the same order as the Bars cases.
		/// </summary>
		public void GetBarColors (out Color bar1, out Color bar2) {
			bar1 = pnlSample.BarHue;
			bar2 = pnlMethod.BarHue;
		}

		public void SetBarFont ( string fontName, double fontSize, Color fontColor) {
			// Both panels share one Font instance, and the double size is narrowed to float, so
			// 8.25 becomes 8.25F.
			pnlSample.BarFont = pnlMethod.BarFont = new Font (fontName, (float)fontSize);
			pnlMethod.BarFontColor = pnlSample.BarFontColor = fontColor;
		}

		public void GetBarFont (out string fontName, out double fontSize, out Color fontColor) {
			// Reads only the sample panel, which matches the procedure panel after SetBarFont.
			fontColor = pnlSample.BarFontColor;
			fontName = pnlSample.BarFont.Name;
			fontSize = pnlSample.BarFont.Size;
		}

		/// <summary>
		/// These three are set in OnFormShown and stay empty rectangles until the form has been
		/// shown.
		/// </summary>
		public Rectangle OrgSampleBounds { get; set; }

		public Rectangle OrgProcedrueBounds { get; set; }

		public Rectangle OrgStepsBounds { get; set; }

		/// <summary>
		/// Lets SetFormsReadOnly be queued through BeginInvokeForUI with its bool argument.
		/// </summary>
		private delegate void SetFormsReadOnlyDelegate(bool readOnly);


        /// <summary>
        /// Sets indexes 0 and 2 on the procedure panel. Index 1, set by the constructor's
        /// permission check, is never touched here, so unlocking leaves it in place.
        /// </summary>
        private void SetFormsReadOnly(bool readOnly) {
            pnlMethod.SetReadOnly(0, readOnly);
            pnlMethod.SetReadOnly(2, readOnly);
        }

        /// <summary>
        /// Locks when a sample form exists, the selected procedure is the scheduled one and the
        /// instrument is not idle. Selected equal to scheduled while running locks, while the same
        /// pair in IdleState unlocks. On the unlock path the sample form's RunStateChanged is
        /// called first, and both paths marshal to the UI thread when required.
        /// </summary>
        public void RunStateChanged() {
            if (sampleForm != null && accessor.SelectedProcedureGuid == accessor.ScheduledProcGuid
                && accessor.Startup.InstrumentState != CalroVex.XmlRpc.BaseInterface.ProcedureState.IdleState) {
                // The lock, like the unlock, goes through BeginInvokeForUI when needed.
                if (MainApp.App.InvokeRequiredForUI) {
                    MainApp.App.BeginInvokeForUI(new SetFormsReadOnlyDelegate(SetFormsReadOnly), true);
                }
                else {
                    SetFormsReadOnly(true);
                }
            }
            else {
                if (sampleForm != null) {
                    // Called by name because sampleForm is typed only as Form; its concrete type
                    // is the SampleInfoType given to the constructor.
                    iiAccessor.CallObjectMethod("RunStateChanged", sampleForm);
                }

                if (MainApp.App.InvokeRequiredForUI) {
                    MainApp.App.BeginInvokeForUI(new SetFormsReadOnlyDelegate(SetFormsReadOnly), false);
                }
                else {
                    SetFormsReadOnly(false);
                }
            }
        }

		public TAMethodForm MethodForm
		{
			get { return methodForm; }
		}

        #endregion

        #region Properties
        // Make sure Accessor events are working.
        public iiAccessor Accessor {
            get { return accessor; }

            set {
                // The event fires only on a real change, so setting the same accessor again raises
                // nothing.
                if (accessor != value) {
                    accessor = value;

                    if (InstAccessorChanged != null)
                        InstAccessorChanged (accessor, EventArgs.Empty);
                }
            }
        }

        public Control ParentControl {
            get { return parentControl; }
        }

        #endregion

		#region Members

		/// <summary>
		/// Set only in the constructor; sampleForm and methodForm stay null when the app exposes no
		/// instrument, and most uses check for that.
		/// </summary>
		private readonly Form sampleForm = null;
        private readonly TAMethodForm methodForm = null;
        private readonly Control parentControl = null;
        private iiAccessor accessor = null;
        /// <summary>
        /// Set to null in Dispose once its events are unhooked.
        /// </summary>
        private IResultsFile resultsFile = null;
        public RealTimeSignalsForm realtimeSignalForm = null;

		#endregion

        #region Event Handlers

        /// <summary>
        /// Makes the forms read only when the shown procedure is the one currently running.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NGExperimentForm_VisibleChanged (object sender, EventArgs e) {
            // Fires on both show and hide and only ever locks; unlocking is left to
            // RunStateChanged. The sample form's procedureGuid is read by name and compared with
            // the accessor's selected procedure.
            IHasInstrument hasInstrument = MainApp.App as IHasInstrument;
            if (hasInstrument != null && sampleForm != null
                && (iiAccessor.GetObjectProperty("procedureGuid", sampleForm) as string) == accessor.SelectedProcedureGuid
                && hasInstrument.Instrument.IsRunning) {
                SetFormsReadOnly(true);
            }
        }
        
        /// <summary>
        /// pnlMethod_ButtonClicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlMethod_ButtonClicked (object sender, FormButtonClickEventArgs e) {
			// Forwards the bar button index to the method form, which decides what the button
			// does.
			MethodForm.BarButtonClicked (e.ButtonClicked);
        }

		/// <summary>
		/// pnlMethod_ButtonHover
		/// 
		/// Change the tooltip for the action button based on if in segment edit mode or not
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pnlMethod_ButtonHover ( object sender, FormButtonClickEventArgs e ) {
			// Passes the panel itself along with the hovered button index.
			MethodForm.BarButtonTip (sender, e.ButtonClicked);
		}

        /// <summary>
        /// pnlSample_ButtonClicked
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pnlSample_ButtonClicked(object sender, FormButtonClickEventArgs e) {
            // Without the modify-experiment right, every sample-bar button is ignored, including
            // refresh. Like the constructor, no Guardian means no restriction.
            if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.FileModifyExperimentParamsSetting)) {
                return;
            }

            // Index 0 is the refresh button, the only image in imageListSampleButtons. After the
            // reload the same index still goes to the sample form below.
            if (e.ButtonClicked == 0) {
                // Refresh
                if (resultsFile != null && resultsFile.Doc != null) {
                    // A results-log entry records the reload when the results file has a document.
                    resultsFile.Doc.AddResultsLogRecord(ResultsLogItemType.UserAction, 12039, ThermalResources.Properties.Resources.ResultsLogSampleReloaded, String.Empty);
                }
                resultsFile.ReloadSample();
            }

			// Every index is forwarded by name to the sample form, including 0 after a refresh.
			iiAccessor.CallObjectMethod ("BarButtonClicked", sampleForm, e.ButtonClicked);
        }

        public void SetSampleBarText() {
            // The plain label shows in design-only mode or for an unchanged sample; the modified
            // label shows otherwise.
            if (resultsFile == null || !resultsFile.SampleChanged) {
                pnlSample.BarText = ThermalResources.Properties.Resources.NGExperimentForm_SetSampleBarText_Sample;
            }
            else {
                pnlSample.BarText = ThermalResources.Properties.Resources.NGExperimentForm_SetSampleBarText_Sample__modified_;
            }
        }

        private void sample_Changed(object sender, CommonComponents.General.MultipleEventArgs e) {
            SetSampleBarText();
        }

        #endregion

        #region Disposal
        /// <summary>
        /// PnlOnSizeChanged
        /// 
        /// sender : Delegate
        /// eventArgs : OS Events
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void PnlOnSizeChanged ( object sender, EventArgs eventArgs ) {
			// Keeps the width and sets the height to the sum of the sample and procedure panels,
			// so 200 and 300 give 500; pnlSteps is not counted.
			this.pnlContainer.Size = new System.Drawing.Size (pnlContainer.Size.Width, this.pnlSample.Size.Height +  this.pnlMethod.Size.Height);
		}

        /// <summary>
        /// Unhooks table view events first. Inside a ThermalRunTab, it then runs the closing and
        /// closed handlers directly, so settings, child forms, logout and synchronization are still
        /// handled on disposal.
        /// </summary>
        protected override void Dispose(bool disposing) {
            this.UnhookTableViewEvent(accessor.LinkedTableView);

            if (ParentControl != null && ParentControl.Name == "ThermalRunTab") {
                this.OnFormClosing(this, new FormClosingEventArgs(CloseReason.FormOwnerClosing, false));
                this.OnFormClosed(this, new FormClosedEventArgs(CloseReason.FormOwnerClosing));
            }

            if (resultsFile != null) {
                var thermalResultsFile = resultsFile as ResultsFileThermalNG;
                if (thermalResultsFile != null) {
                    // Removed here so the results file no longer calls into a disposed form.
                    thermalResultsFile.HeaderChanged -= thermalResultsFile_HeaderChanged;
                }

                if (resultsFile.Sample != null) {
                    // A new delegate for the same method and target compares equal to the one
                    // added in the constructor, so this removes it.
                    resultsFile.Sample.ScalarPool.Events.OnChanged -= new EventHandler<CommonComponents.General.MultipleEventArgs>(sample_Changed);
                }

                // Clearing the field makes a repeated Dispose skip this block.
                resultsFile = null;
            }

			if (disposing && (components != null)) {
				components.Dispose ();
			}
			base.Dispose (disposing);
        }

        #endregion

        #region Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

		private void InitializeComponent () {
            // components owns the two image lists created with it and is disposed in Dispose.
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NGExperimentForm));
            // The nesting built below: the form holds splitBase, whose first panel holds
            // splitContainer. splitContainer's second panel holds pnlContainer with pnlSteps,
            // pnlMethod and pnlSample, and splitBase's second panel holds splitRightVContainer.
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.pnlSteps = new CalroVex.UIComponents.TACollapsiblePanel();
            this.pnlMethod = new CalroVex.UIComponents.TACollapsiblePanel();
            this.imageListActionButtons = new System.Windows.Forms.ImageList(this.components);
            this.pnlSample = new CalroVex.UIComponents.TACollapsiblePanel();
            this.lblNamespace = new System.Windows.Forms.Label();
            this.imageListSampleButtons = new System.Windows.Forms.ImageList(this.components);
            this.splitBase = new System.Windows.Forms.SplitContainer();
            this.splitRightVContainer = new System.Windows.Forms.SplitContainer();
            this.lnkCalibrationTable = new System.Windows.Forms.LinkLabel();
            this.linkInstrumentPreferences = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            // Layout is suspended on each container before properties are set and resumed at the
            // end, so layout runs once instead of after each change.
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.pnlContainer.SuspendLayout();
            this.pnlSample.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitBase)).BeginInit();
            this.splitBase.Panel1.SuspendLayout();
            this.splitBase.Panel2.SuspendLayout();
            this.splitBase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitRightVContainer)).BeginInit();
            this.splitRightVContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer
            // 
            resources.ApplyResources(this.splitContainer, "splitContainer");
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel2
            // 
            resources.ApplyResources(this.splitContainer.Panel2, "splitContainer.Panel2");
            this.splitContainer.Panel2.Controls.Add(this.pnlContainer);
            // 
            // pnlContainer
            // 
            resources.ApplyResources(this.pnlContainer, "pnlContainer");
            this.pnlContainer.BackColor = System.Drawing.Color.Transparent;
            this.pnlContainer.Controls.Add(this.pnlSteps);
            this.pnlContainer.Controls.Add(this.pnlMethod);
            this.pnlContainer.Controls.Add(this.pnlSample);
            this.pnlContainer.Name = "pnlContainer";
            // 
            // pnlSteps control
            // 
            this.pnlSteps.Accelerator = 6;
            this.pnlSteps.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlSteps.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.pnlSteps.BarHue = System.Drawing.Color.Empty;
            // ApplyResources loads this control's localized size, location and text from the
            // form's resources, matched by name.
            resources.ApplyResources(this.pnlSteps, "pnlSteps");
            this.pnlSteps.CollapsedHeight = 40;
            this.pnlSteps.Expanded = true;
            this.pnlSteps.HideEmbededExpandButton = true;
            this.pnlSteps.Name = "pnlSteps";
            this.pnlSteps.SizingBar = null;
            this.pnlSteps.TitleBarBackgroundImageActive = null;
            this.pnlSteps.TitleBarBackgroundImageInactive = null;
            this.pnlSteps.TitleBarCloseButtonImage = null;
            this.pnlSteps.TitleBarOpenButtonImage = null;
            // 
            // pnlMethod control
            // 
            this.pnlMethod.Accelerator = 6;
            // Procedure bar buttons come from imageListActionButtons, and their click and hover
            // events go to the handlers above.
            this.pnlMethod.ActionButtons = this.imageListActionButtons;
            resources.ApplyResources(this.pnlMethod, "pnlMethod");
            this.pnlMethod.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlMethod.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.pnlMethod.BarHue = System.Drawing.Color.DodgerBlue;
            this.pnlMethod.CollapsedHeight = 40;
            this.pnlMethod.Expanded = true;
            this.pnlMethod.Name = "pnlMethod";
            this.pnlMethod.SizingBar = null;
            this.pnlMethod.TitleBarBackgroundImageActive = null;
            this.pnlMethod.TitleBarBackgroundImageInactive = null;
            this.pnlMethod.TitleBarCloseButtonImage = null;
            this.pnlMethod.TitleBarOpenButtonImage = null;
            this.pnlMethod.ButtonClicked += new System.EventHandler<CalroVex.UIComponents.FormButtonClickEventArgs>(this.pnlMethod_ButtonClicked);
            this.pnlMethod.ButtonHover += new System.EventHandler<CalroVex.UIComponents.FormButtonClickEventArgs>(this.pnlMethod_ButtonHover);
            // 
            // imageListActionButtons
            // 
            this.imageListActionButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListActionButtons.ImageStream")));
            this.imageListActionButtons.TransparentColor = System.Drawing.Color.Transparent;
            // Key names for the three action images, at indexes 0 to 2.
            this.imageListActionButtons.Images.SetKeyName(0, "folder_out.png");
            this.imageListActionButtons.Images.SetKeyName(1, "disk_blue.png");
            this.imageListActionButtons.Images.SetKeyName(2, "harddisk_network.png");
            // 
            // pnlSample control
            // 
            this.pnlSample.Accelerator = 6;
            // Sample bar buttons come from imageListSampleButtons; the constructor removes them in
            // design-only mode.
            this.pnlSample.ActionButtons = this.imageListSampleButtons;
            resources.ApplyResources(this.pnlSample, "pnlSample");
            this.pnlSample.BarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.pnlSample.BarFontColor = System.Drawing.SystemColors.ControlText;
            this.pnlSample.BarHue = System.Drawing.Color.DodgerBlue;
            this.pnlSample.CollapsedHeight = 40;
            this.pnlSample.Controls.Add(this.lblNamespace);
            this.pnlSample.Expanded = true;
            this.pnlSample.Name = "pnlSample";
            // The sample panel gets this form as its parent control.
            this.pnlSample.ParentControl = this;
            this.pnlSample.SizingBar = null;
            this.pnlSample.TitleBarBackgroundImageActive = null;
            this.pnlSample.TitleBarBackgroundImageInactive = null;
            this.pnlSample.TitleBarCloseButtonImage = null;
            this.pnlSample.TitleBarOpenButtonImage = null;
            this.pnlSample.ButtonClicked += new System.EventHandler<CalroVex.UIComponents.FormButtonClickEventArgs>(this.pnlSample_ButtonClicked);
            // 
            // imageListSampleButtons
            // 
            this.imageListSampleButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListSampleButtons.ImageStream")));
            this.imageListSampleButtons.TransparentColor = System.Drawing.Color.Transparent;
            // Index 0 here is the refresh button handled in pnlSample_ButtonClicked.
            this.imageListSampleButtons.Images.SetKeyName(0, "refresh.png");
            // 
            // lblNamespace
            // 
            resources.ApplyResources(this.lblNamespace, "lblNamespace");
            this.lblNamespace.Name = "lblNamespace";
            // 
            // splitBase
            // 
            resources.ApplyResources(this.splitBase, "splitBase");
            this.splitBase.Name = "splitBase";
            // 
            // splitBase.Panel1
            // 
            this.splitBase.Panel1.Controls.Add(this.splitContainer);
            // 
            // splitBase.Panel2
            // 
            this.splitBase.Panel2.Controls.Add(this.splitRightVContainer);
            // 
            // splitRightVContainer
            // 
            resources.ApplyResources(this.splitRightVContainer, "splitRightVContainer");
            this.splitRightVContainer.Name = "splitRightVContainer";
            // The right container starts with its second panel collapsed.
            this.splitRightVContainer.Panel2Collapsed = true;

            // 
            // lnkCalibrationTable
            // 
            resources.ApplyResources(this.lnkCalibrationTable, "lnkCalibrationTable");
            this.lnkCalibrationTable.Name = "lnkCalibrationTable";
            this.lnkCalibrationTable.TabStop = true;
            // 
            // linkInstrumentPreferences
            // 
            resources.ApplyResources(this.linkInstrumentPreferences, "linkInstrumentPreferences");
            this.linkInstrumentPreferences.Name = "linkInstrumentPreferences";
            this.linkInstrumentPreferences.TabStop = true;
            // 
            // NGExperimentForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ControlBox = false;
            this.Controls.Add(this.splitBase);
            this.DoubleBuffered = true;
            this.Name = "NGExperimentForm";
            // The form starts fully transparent; OnFormShown sets Opacity to 1 once the layout is
            // restored.
            this.Opacity = 0D;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            // These four handlers carry the settings, child form and instrument session lifecycle
            // described above.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Shown += new System.EventHandler(this.OnFormShown);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.pnlContainer.ResumeLayout(false);
            this.pnlSample.ResumeLayout(false);
            this.pnlSample.PerformLayout();
            this.splitBase.Panel1.ResumeLayout(false);
            this.splitBase.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitBase)).EndInit();
            this.splitBase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitRightVContainer)).EndInit();
            this.splitRightVContainer.ResumeLayout(false);
            this.ResumeLayout(false);

		}

        #endregion

        #region Events
        //***********************************
        private void OnMouseClick (Object sender, MouseEventArgs mouseEventArgs) {
			// A click takes focus only when the form does not already have it.
			if (!Focused)
				Focus ();
        }

        #endregion

        private SplitContainer splitContainer;
        private Panel pnlContainer;
        private TACollapsiblePanel pnlSample;
        private TACollapsiblePanel pnlSteps;
        private TACollapsiblePanel pnlMethod;
        private SplitContainer splitBase;
        private LinkLabel lnkCalibrationTable;
        /// <summary>
        /// Public fields that outside code can reach directly.
        /// </summary>
        public SplitContainer splitRightVContainer;
        private LinkLabel linkInstrumentPreferences;
        private ImageList imageListActionButtons;
        public Label lblNamespace;
		private ImageList imageListSampleButtons;
    }
}
