/*
 * Connects the host application to one TGA instrument and adapts its status, commands and views to
 * the host's interfaces. The constructor builds the startup info, opens the connection through
 * iiAccessor, loads sample standards and, when online, subscribes to run-state changes. The host
 * then calls GetUIRequest repeatedly; that call sets up experiment documents, options and
 * status-bar panels, and hands out queued UI objects one per call until it returns null.
 * Status-block and real-time-signal changes reach the panels through the
 * OnInstrumentStatusValueChanged overloads and SetStatusValue, which also derives the base
 * RunState from ProcedureStatus. Menu commands go through HandleCmd, which mostly makes remote
 * calls, and through TweakMenuItem, which sets enabled and visible state. Views come from
 * CreateInstrumentObject, and sequence selection changes re-target the table and run documents.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;
using System.Data;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentGeneralUI;
using CalroVex.ThermalGeneral;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.XmlRpc;
using CalroVex.ElsaFen.NGTGA.Calibrations;
using CalroVex.ElsaFen.NGTGA.ControlPanels;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.ThermalCommon;
using CalroVex.ThermalGeneral.ExperimentHistory;
using threadTask = System.Threading.Tasks;
using CalroVex.ElsaFen.NGTGA.Options;
using CalroVex.ThermalGeneral.ThermalControls;
using Resources = CalroVex.ThermalResources.Properties.Resources;

using CalroVex.ThermalGeneral.TAMethodEditor;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Thermal.Discovery.NGTGA;
using RealTimeSignal = CalroVex.XmlRpc.BaseInterface.RealTimeSignal;
using NotifyRecord = CalroVex.XmlRpc.Notify.NotifyRecord;
using static CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton;
using static CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper;
using static CalroVex.Thermal.Discovery.NGTGA.IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider;


namespace CalroVex.ElsaFen.NGTGA
{
    /// <summary>
    /// Represent the Class for TGA instrument
    /// </summary>
    public sealed class TGAInstrument : CalroVex.ThermalGeneral.ThermalInstrument,
        IDiagnosticsProvider,
        IExperimentTokens
    {

        #region private and protected members
        /// <summary>
        /// Set in the constructor once the connection succeeds, and exposed through Accessor.
        /// CreateInstrumentObject looks it up again from the accessor dictionary if it is still
        /// null, so most members assume it is non-null.
        /// </summary>
        private iiAccessor accessor = null;

        /// <summary>
        /// Assigned only by CreateInstrumentObject for "SequenceView". InstrumentRunStateChanged
        /// uses it when a procedure list form exists for the selected sequence.
        /// </summary>
        private TASequenceViewForm sequenceViewForm = null;

        /// <summary>
        /// Gets the Standards property.
        /// </summary>
        public TGASampleStandards Standards
        {
            // Returns the standards object created in the constructor from the per-serial .std
            // file. StandardsItems exposes its dictionary.
            get { return this.standards; }
        }
        /// <summary>
        /// Members for managing instrument options
        /// </summary>
        private NGTGAOptionsParameters options = null;

        /// <summary>
        /// Invisible ribbon host created on the first GetUIRequest call. Its ribbon is queued for
        /// the host, and GetUIRequest closes and disposes the form once the queue is empty.
        /// </summary>
        private RibbonForm dialogWithRibbonInst;
        /// <summary>
        /// A null value means GetUIRequest has not run yet, so the field also serves as the
        /// first-call flag that triggers the one-time ribbon and navigation setup.
        /// </summary>
        List<Object> uiRequestQueue = null; // controls and forms that will be requested to be added, in sequence.  Needed when there is only one method of adding to the main window.


        /// <summary>
        /// Created by CreateInstrumentObject("RunningMethod"), which GetPanes calls. Every
        /// run-state change asks it to refresh its running state.
        /// </summary>
        private TARunningMethodForm runningmethodForm = null;
        /// <summary>
        /// A hidden zero-size instance is kept ready by StatusBarAdditions and CanCloseToolWindow.
        /// CreateInstrumentObject("RealtimeView") closes whatever instance exists and replaces it
        /// with a visible one.
        /// </summary>
        private RealTimeSignalsForm realTimeSignalsForm = null;

        /// <summary>
        /// Holds the ready label and the eight status panels, in the order they were added.
        /// StatusBarAdditions builds it only while it is empty, and SetStatusValue and
        /// SetSignalStatusValue search it by StatusItemText, stopping at the first match.
        /// </summary>
        ArrayList statusBarItems = new ArrayList();

        /// <summary>
        /// Calibration, diagnostics and history managers are created at the end of the constructor
        /// and shared by every panel and view built from them afterwards.
        /// </summary>
        private readonly Calibrations.CalibrationDocumentsManager calibrationManager;
        private readonly DiagnosticsDocumentManager diagnosticsManager;
        private readonly HistoryDocumentManager historyManager;
        /// <summary>
        /// Assigned only on the successful-connection path of the constructor. A failed connection
        /// throws before this point.
        /// </summary>
        private readonly TGASampleStandards standards;

        /// <summary>
        /// Results file that timer_Tick builds on its first tick while a procedure is active, then
        /// extends on later ticks.
        /// </summary>
        IResultsFile runResults = null;
        #endregion

        #region BaseUI required Overrides
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instAccess">The InstrumentConnect object specify the connection information to instrument</param>
        public TGAInstrument(INST_ACCESS instAccess)
        {
            // Variable definitions must be loaded before RegisterTransformations and before any
            // results file is created.
            ThermalVariablesLoader.Instance.EnsureLoaded();
            // The shared instrument version is filled in only for an online connection and only
            // while it is still empty, so a value set earlier is kept.
            if (!instAccess.offline && String.IsNullOrEmpty(iiAccessor.InstVersion))
                iiAccessor.InstVersion = instAccess.instVersion;            

            // save the info from the main app for use later
            iiAccessor.ConnectInfoFromMainApp = instAccess;

            // Copies every connection field into the startup record. EnableCallback is always true
            // here, whatever the host passed.
            InstStartupInfo info = new InstStartupInfo
            {
                BeMaster = instAccess.beMaster,
                Connected = instAccess.connected,
                InstAccy = instAccess.nAccy,
                InstDotIP = instAccess.dotIP,
                InstLanguage = instAccess.language,
                InstLocation = instAccess.location,
                InstName = instAccess.name,
                InstOffline = instAccess.offline,
                InstPortNo = instAccess.portNo,
                InstSerial = instAccess.instSerialNo,
                InstType = instAccess.type,
                MyFavorite = instAccess.myFavorite,
                UserLevel = instAccess.userLevel,
                EnableCallback = true,
                InstVersion = instAccess.instVersion,
                CabinetSerialNumber = instAccess.CabinetSerialNumber
            };
            // When the connection cannot be made, the constructor throws with the QUITINGAPP
            // message, so no half-built instrument object is ever returned.
            if (iiAccessor.ConnectToInstrument(info))
            {
                // The accessor comes from the dictionary entry for this startup info. Later code
                // reads the accessor's own Startup as well as base.Startup.
                this.accessor = iiAccessor.GetAccessorFromDictionary(info);

                // Startup has to be set here, because the standards path below reads InstSerial
                // from it.
                base.Startup = info;  // need to do this before doing LoadDisplayOptions.  Wants the serial number.
                // Example: if LocalMiscPath is D:\Misc and the serial is A1, the path is
                // D:\Misc\TgaStandards_A1.std, so each instrument serial has its own standards
                // file.
                var stdFileNamePath = String.Format(@"{0}\TgaStandards_{1}.std", iiAccessor.LocalMiscPath, base.Startup.InstSerial);
                this.standards = new TGASampleStandards(stdFileNamePath);

                // Offline instruments skip the user-level setup and never subscribe to
                // RunStateChanged, so InstrumentRunStateChanged only ever runs for online
                // instruments.
                if (!info.InstOffline)
                {
                    iiAccessor.SetInstrumentUserLevel(base.Startup);
                    base.RunStateChanged += InstrumentRunStateChanged;
                }

                // Runs after the standards object exists, because it fills that object.
                this.LoadUserStandards();

                // Transformations are registered for this instrument type only after a successful
                // connection.
                ThermalVariablesLoader.Instance.RegisterTransformations(InstrumentType);
            }
            else
                throw new Exception(TAXmlRpcProxyBase.QUITINGAPP);

            // Reached only when the connection succeeded, because the else branch throws first.
            this.calibrationManager = new CalibrationDocumentsManager();
            this.diagnosticsManager = new DiagnosticsDocumentManager();
            this.historyManager = new HistoryDocumentManager();
        }


        /// <summary>
        /// Runs on every base run-state change. It refreshes the procedure list buttons and images,
        /// the running method form and the active experiment form, in that order.
        /// </summary>
        void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
        {
            TAProcedureListForm uiSequenceForm;
            // The procedure list form is looked up by the accessor's selected sequence guid. When
            // no form is registered for that guid, the button update and the later repaint are
            // both skipped.
            if (TASequenceViewForm.DicSequenceForms.TryGetValue(this.accessor.SelectedSequenceGuid, out uiSequenceForm) && uiSequenceForm != null)
                this.sequenceViewForm.UpdateButtonStates(uiSequenceForm.LvProcedures);

            // The procedure list is repainted on both entering and leaving a terminal state
            // (Complete, Failed or Discarded). That way the run images change when a run ends
            // and again when the next one starts.
            if (e.NewRunState == RunState.Complete ||
                e.NewRunState == RunState.Failed ||
                e.NewRunState == RunState.Discarded ||
                e.OldRunState == RunState.Complete ||
                e.OldRunState == RunState.Failed ||
                e.OldRunState == RunState.Discarded)
                if (uiSequenceForm != null)
                {
                    uiSequenceForm.LvProcedures.Refresh();
                }
            // The running method form exists only once GetPanes or CreateInstrumentObject has
            // built it.
            if (runningmethodForm != null)
                runningmethodForm.UpdateRunningState();
            // Depends on the numeric order of RunState: any state whose value lies from Started to
            // Failed, inclusive, is passed on.
            if (e.NewRunState >= RunState.Started && e.NewRunState <= RunState.Failed)
                HandleDataFileReceiver(sender, e);

            // Only an NGExperimentForm hosted in a ThermalRunTab as the active view of the run
            // document is told about the change.
            if (this.runDoc.ActivePhysicalView is ThermalRunTab && (this.runDoc.ActivePhysicalView as ThermalRunTab).ViewObject is NGExperimentForm)
            {
                NGExperimentForm form = (this.runDoc.ActivePhysicalView as ThermalRunTab).ViewObject as NGExperimentForm;
                if (form != null)
                {
                    form.RunStateChanged();
                }
            }
        }

        /// <summary>
        /// Called on every GetUIRequest. The empty-list check makes the panels get built once, and
        /// nothing is built when the host does not implement IStatusBarHost.
        /// </summary>
        private void StatusBarAdditions()
        {
            if (MainApp.App is IStatusBarHost && statusBarItems.Count == 0)
            {
                // The ready label is the first entry in statusBarItems. If the host returns no
                // label, the list stays empty until the panels below are added.
                this.StatusbarStatusLabel = (MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel;
                if (this.StatusbarStatusLabel != null)
                {
                    this.StatusbarStatusLabel.Text = Resources.TGAInstrument_StatusBarAdditions_Ready_;
                    statusBarItems.Add(this.StatusbarStatusLabel);
                }
                // The progress bar is placed on the left but is not stored in statusBarItems, so
                // the panel loops never touch it.
                this.StatusbarProgress = (MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Progress) as IStatusBarProgress;
                if (this.StatusbarProgress != null)
                {
                    this.StatusbarProgress.Add(StatusBarPosition.Left);

                    // This line of code turns off the default display of the progress
					// bar.  The rest of the application doesn't look as good with it.
					// Because those other places need the default display, we just 
					// turn it off in this area
                    Type progressBar = this.StatusbarProgress.GetType();
                    // Reads a non-public BaseUIItem field by reflection. If the field is absent or
                    // is not a SandRibbon ProgressBar, the bar keeps its default display.
                    System.Reflection.FieldInfo baseUiItem = progressBar.GetField("BaseUIItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (baseUiItem != null)
                    {
                        object obj = baseUiItem.GetValue(this.StatusbarProgress);
                        Divelements.SandRibbon.ProgressBar progress = obj as Divelements.SandRibbon.ProgressBar;
                        if (progress != null)
                        {
                            progress.ShowText = false;
                            progress.Visible = false;
                        }
                    }
                }

                // Each panel wraps a new host label. The order of the Add calls below decides the
                // order of the panels on the left of the bar.
                StatusPanelString statePanel = new StatusPanelString((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                StatusPanelString gasChannel3Panel = new StatusPanelString((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                StatusPanelString gasChannel2Panel = new StatusPanelString((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                StatusPanelString modePanel = new StatusPanelString((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                StatusPanelString samplePanPanel = new StatusPanelString((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                StatusPanelInt segmentsPanel = new StatusPanelInt((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                TempStatPanel temperaturePanel = new TempStatPanel((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);
                ClockStatPanel clockPanel = new ClockStatPanel((MainApp.App as IStatusBarHost).CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel);

                statePanel.StatusDescText = Resources.StringStatus;
                // gasChannel3Panel has no description and watches gas channel 3. Its text is driven through
                // the shared gas handler, which always refreshes channel 2 (see
                // OnInstrumentStatusValueChanged for strings).
                gasChannel3Panel.StatusDescText = "";
                // Only the channel 2 panel gets a description. Gas changes on either channel are
                // shown through this panel.
                gasChannel2Panel.StatusDescText = Resources.StringGas;
                modePanel.StatusDescText = Resources.StringMode;
                samplePanPanel.StatusDescText = Resources.StringSample_Pan_;
                segmentsPanel.StatusDescText = Resources.StringNumberOfSegments;
                temperaturePanel.StatusDescText = Resources.StringTemperature;

                // StatusItemText is the key for the status block field or real-time signal name.
                // The value-change handlers match panels by this exact string, so two panels with
                // the same key would only refresh the first one.
                statePanel.StatusItemText = "InstrumentState";
                gasChannel3Panel.StatusItemText = "GasSelectChannel3";
                gasChannel2Panel.StatusItemText = "GasSelectChannel2";
                modePanel.StatusItemText = "InstrumentMode";
                samplePanPanel.StatusItemText = "SamplePanNumber";
                segmentsPanel.StatusItemText = "NumberOfSegments";
                temperaturePanel.StatusItemText = "Signal.Common.Temperature";
                clockPanel.StatusItemText = "Signal.Common.ClockTime";

                // Every panel reads its values through the same accessor as the instrument.
                statePanel.Accessor = accessor;
                gasChannel3Panel.Accessor = accessor;
                gasChannel2Panel.Accessor = accessor;
                modePanel.Accessor = accessor;
                samplePanPanel.Accessor = accessor;
                segmentsPanel.Accessor = accessor;
                temperaturePanel.Accessor = accessor;
                clockPanel.Accessor = accessor;

                statusBarItems.Add(statePanel);
                statusBarItems.Add(gasChannel3Panel);
                statusBarItems.Add(gasChannel2Panel);
                statusBarItems.Add(modePanel);
                statusBarItems.Add(samplePanPanel);
                statusBarItems.Add(segmentsPanel);
                statusBarItems.Add(temperaturePanel);
                statusBarItems.Add(clockPanel);

                // When offline, the panels stay in the list but are never placed on the bar or
                // hooked to instrument data.
                if (!iiAccessor.ConnectInfoFromMainApp.offline)
                {
                    // Thermal panels are placed on the left and wired to data. Any other entry
                    // that implements IStatusBarItem, such as the ready label, is placed on the
                    // right.
                    foreach (object o in statusBarItems)
                    {
                        if (o is ThermalStatPanelBase)
                        {
                            (o as ThermalStatPanelBase).TheLabel.Add(StatusBarPosition.Left);
                            StatusPanelBase statusPanelBase = o as StatusPanelBase;
                            if (statusPanelBase != null)
                            {
                                // Builds a change event around a new dataset named after the panel
                                // key. The signal handlers read only e.DataSet.Name and
                                // e.NewValue, so this event can drive their first paint before any
                                // real data arrives.
                                TADataSet<double>.DataSetValueChangedEventArgs e = new TADataSet<double>.DataSetValueChangedEventArgs(
                                    changTypes.value,
                                    1,
                                    0,
                                    new TADataSet<double>() { Name = statusPanelBase.StatusItemText });
                                //NOTE: There has to be one specific method per each state variable to avoid following errors
                                //*Shape* must be type *TADataSet<double>.DataSetValueChangedHandler*

                                if (statusPanelBase.StatusItemText == "Signal.TGA.AutoSamplerStatus")
                                {
                                    // Each known status signal gets its own handler. The handler
                                    // is called once right away so the icon shows before the first
                                    // real change.
                                    HookupRealtimeSignalEvent(statusPanelBase.StatusItemText, OnAutoSamplerStatus);
                                    OnAutoSamplerStatus(null, e);
                                }
                                else if (statusPanelBase.StatusItemText == "Signal.TGA.GDMStatus")
                                {
                                    HookupRealtimeSignalEvent(statusPanelBase.StatusItemText, OnGDMStatus);
                                    OnGDMStatus(null, e);
                                }
                                else if (statusPanelBase.StatusItemText == "Signal.TGA.TransducerStatus")
                                {
                                    HookupRealtimeSignalEvent(statusPanelBase.StatusItemText, OnTransducerStatus);
                                    OnTransducerStatus(null, e);
                                }
                                else if (statusPanelBase.StatusItemText == "Signal.Common.PowerSupplyStatus")
                                {
                                    HookupRealtimeSignalEvent(statusPanelBase.StatusItemText, OnPowerSupplyStatus);
                                    OnPowerSupplyStatus(null, e);
                                }
                                else
                                    HookupStatusValueChangedEvent(statusPanelBase.StatusItemText);
                            }
                        }
                        else if (o is IStatusBarItem)
                        {
                            (o as IStatusBarItem).Add(StatusBarPosition.Right);
                        }
                    }
                }

                // These two fields have no panel of their own. UserMode changes wire the clock and
                // temperature signals, and ResumeButton changes can start the resume prompt. Both
                // calls return at once when offline.
                this.HookupStatusValueChangedEvent("UserMode");
                this.HookupStatusValueChangedEvent("ResumeButton");

                if (realTimeSignalsForm == null)
                {
                    // A hidden zero-size real-time form is created once, if none exists yet.
                    realTimeSignalsForm = new RealTimeSignalsForm(null, this.accessor) { Size = new Size(0, 0), Visible = false };
                }
            }
        }

        /// <summary>
        /// HookupRealtimeSignalEvent sets the dataset Name to the signal name, so here the name
        /// "Signal.Common.ClockTime" matches the clock panel key.
        /// </summary>
        void InstrumentClockChanged(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            TADataSet<double> dataset = sender as TADataSet<double>;
            if (dataset != null)
            {
                string itemName = dataset.Name;
                this.SetStatusValue(itemName);
            }
        }
        /// <summary>
        /// Same path as the clock handler, used for the temperature signal so the
        /// "Signal.Common.Temperature" panel refreshes.
        /// </summary>
        void InstrumentSignalChanged(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            TADataSet<double> dataset = sender as TADataSet<double>;
            if (dataset != null)
            {
                string itemName = dataset.Name;
                this.SetStatusValue(itemName);
            }
        }

        /// <summary>
        /// Converts a status code into an icon on the first panel whose key matches. The loop stops
        /// after that panel.
        /// </summary>
        void SetSignalStatusValue(string itemName, double value)
        {
            foreach (object o in statusBarItems)
            {
                ThermalStatPanelBase statusPanelBase = o as ThermalStatPanelBase;
                if (statusPanelBase != null)
                {
                    if (statusPanelBase.StatusItemText == itemName)
                    {
                        try
                        {
                            ThermalStatPanelBase panel = o as ThermalStatPanelBase;
                            // Convert.ToInt32 rounds to the nearest integer, with halves going to
                            // the even neighbour. Example: 0.5 gives 0 (green), 1.4 gives 1
                            // (warning), 2.6 gives 3, which is out of range and returns with the
                            // icon unchanged.
                            int statusReal = Convert.ToInt32(value);
                            if (statusReal < 0 || statusReal > 2) return;

                            // 0 is green, 1 is a warning and 2 is red. Values outside 0 to 2 never
                            // get here.
                            Image image = statusReal == 0 ?
                                Resources.nav_plain_green :
                                statusReal == 1 ?
                                    Resources.warning1 :
                                    Resources.nav_plain_red;

                            // The label keeps its description text. Only the image follows the
                            // code.
                            panel.OnUpdateLabelText(null, new StatusLabelArgs(panel.StatusDescText, image));
                        }
                        catch
                        {
                        }
                        // Any conversion or update failure, such as a NaN value that
                        // Convert.ToInt32 cannot convert, leaves the label as it was and still
                        // ends the search.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each of the four signal handlers forwards the dataset name and new value to
        /// SetSignalStatusValue, which maps codes 0 to 2 to icons. A code of 3 from the list below
        /// falls outside that range and leaves the icon as it was.
        /// </summary>
        void OnAutoSamplerStatus(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            //  0: Normal, 1: Out of range Warn, 2:  Reached the end position, 3: Out all positions Error
            SetSignalStatusValue(e.DataSet.Name, e.NewValue);
        }
        /// <summary>
        /// Uses the same mapping as the auto-sampler handler: drift warning shows the warning icon,
        /// and error shows red.
        /// </summary>
        void OnGDMStatus(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            // 0: Normal, 1:  Drift Warn, 2:  Error
            SetSignalStatusValue(e.DataSet.Name, e.NewValue);
        }
        /// <summary>
        /// Transducer codes 0 to 2 map to icons the same way. Code 3 leaves the icon unchanged.
        /// </summary>
        void OnTransducerStatus(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            // 0: Normal, 1:  Miss Cal Warning?, 2:  Transducer Read Error, 3:  Transducer Miscal
            SetSignalStatusValue(e.DataSet.Name, e.NewValue);
        }
        /// <summary>
        /// Power supply codes 0 to 2 map to icons the same way. Code 3, both temperature warnings,
        /// leaves the icon unchanged.
        /// </summary>
        void OnPowerSupplyStatus(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            // 0: Normal, 1:  Casing Temp Warning, 2:  BaseBoard Temp Warning, 3:  Casing and BaseBoard Temp Warning
            SetSignalStatusValue(e.DataSet.Name, e.NewValue);
        }

        /// <summary>
        /// Represent the wrapper function to do bindings with base UI DataSet.ValueChanged event 
        /// </summary>
        /// <param name="statusName">Name string of status object</param>
        public void HookupStatusValueChangedEvent(string statusName)
        {
            // Offline instruments have no live status block to bind to, so the method returns at
            // once.
            if (this.accessor.Startup.InstOffline) return;

            // Reads the public StatusParameters field of the shared status block by reflection,
            // then finds the named field inside it.
            System.Reflection.FieldInfo fi = iiAccessor.StatusBlock.GetType().GetField("StatusParameters");
            object statusObj = fi.GetValue(iiAccessor.StatusBlock);

            object item = iiAccessor.GetObjectField(statusName, statusObj);
            if (item == null)
            {
                // We don't know the name - must be a mis-spelling in code?
                // probably best not to crash the application over something
                // that is likely to be cosmetic...
                return;
            }
            else if (item is TADataSet<int>)
                (item as TADataSet<int>).ValueChanged += OnInstrumentStatusValueChanged;
            else if (item is TADataSet<double>)
                (item as TADataSet<double>).ValueChanged += OnInstrumentStatusValueChanged;
            else if (item is TADataSet<string>)
                (item as TADataSet<string>).ValueChanged += OnInstrumentStatusValueChanged;
            else if (item is TADataSet<bool>)
                (item as TADataSet<bool>).ValueChanged += OnInstrumentStatusValueChanged;
            else
                throw new NotImplementedException(Resources.TGAInstrument_HookupStatusValueChangedEvent_Unimplemented_data_type_encounted);
        }
        /// <summary>
        /// The double overload only refreshes the panel whose key equals the dataset name.
        /// </summary>
        void OnInstrumentStatusValueChanged(object sender, TADataSet<double>.DataSetValueChangedEventArgs e)
        {
            TADataSet<double> dataset = sender as TADataSet<double>;
            if (dataset != null)
            {
                string itemName = dataset.Name;
                this.SetStatusValue(itemName);
            }
        }

        /// <summary>
        /// OnInstrumentStatusValueChanged method of TGAInstrument
        /// </summary>
        protected override void OnInstrumentStatusValueChanged(object sender, TADataSet<int>.DataSetValueChangedEventArgs e)
        {
            // The int overload handles ResumeButton specially. Any other name, or a ResumeButton
            // value other than 1, only refreshes a matching panel.
            TADataSet<int> dataset = sender as TADataSet<int>;

            if (dataset != null)
            {                
                string itemName = dataset.Name;                
                // A ResumeButton value of 1 means a run is waiting to be resumed. The user is
                // warned, then RunTest is called.
                if (itemName == "ResumeButton" && 1 == dataset.value)
                {
                    TAMessageBox.Show(MainApp.App.MainForm,
                                          Resources.ResumeWarning,
                                          Resources.ExperimentNeedToResume,
                                          MessageBoxIcon.Warning);

                    this.RunTest(null);
                }
                else
                    this.SetStatusValue(itemName);
            }
        }

        /// <summary>
        /// The string overload handles UserMode, ProcedureStatus, InstrumentState and the two gas
        /// channels. Other string fields are ignored.
        /// </summary>
        void OnInstrumentStatusValueChanged(object sender, TADataSet<string>.DataSetValueChangedEventArgs e)
        {
            TADataSet<string> dataset = sender as TADataSet<string>;
            if (dataset != null)
            {
                string itemName = dataset.Name;
                if (itemName == "UserMode") // run mode.  When "Common_UI", have available user level...
                {
                    // Each UserMode change wires the clock and temperature signals again.
                    // HookupRealtimeSignalEvent removes a handler before adding it, so repeated
                    // mode changes do not stack subscriptions.
                    this.HookupRealtimeSignalEvents();
                }
                else
                {
                    // ProcedureStatus has no panel. It is passed on because SetStatusValue derives
                    // the base RunState from it.
                    if (itemName == "ProcedureStatus")
                        this.SetStatusValue(itemName);

                    if (itemName == "InstrumentState") // On or standby.  Instrument sets it.
                        this.SetStatusValue(itemName);

                    if (itemName == "GasSelectChannel2" ||   // Argon,dry,wet...
                        itemName == "GasSelectChannel3")
                    {
                        // Both gas channels refresh the channel 2 panel, whose status text is
                        // expected to cover both.
                        this.SetStatusValue("GasSelectChannel2");
                    }
                }
            }
        }

        /// <summary>
        /// The bool overload refreshes the matching panel. A DataStorageState change while the
        /// procedure is running is also passed to HandleDataFileReceiver.
        /// </summary>
        void OnInstrumentStatusValueChanged(object sender, TADataSet<bool>.DataSetValueChangedEventArgs e)
        {
            TADataSet<bool> dataset = sender as TADataSet<bool>;
            if (dataset != null)
            {
                string itemName = dataset.Name;
                this.SetStatusValue(itemName);

                if (itemName == "DataStorageState" && base.Startup.InstrumentState == ProcedureState.Common_Procdeure_State_Running)
                {
                    this.HandleDataFileReceiver(sender, e);
                }
            }
        }

        #region Pass the dataFileReceiver event from StandardUI to LiveDataProcessor

        private void HandleDataFileReceiver(object sender, EventArgs e)
        {
            var dataStorageState = e as TADataSet<bool>.DataSetValueChangedEventArgs;
            var runState = e as RunStateEventArgs;
            if (dataStorageState != null)
            {
            }
            else if (runState != null)
            {
            }
        }

        #endregion

        /// <summary>
        /// Refreshes the first panel keyed by itemName, using the panel's own GetStatusText and no
        /// image. For ProcedureStatus it then copies the derived run state into the base class.
        /// </summary>
        protected override void SetStatusValue(string itemName)
        {
            foreach (object o in statusBarItems)
            {
                ThermalStatPanelBase statusPanelBase = o as ThermalStatPanelBase;

                if (statusPanelBase != null)
                {
                    if (statusPanelBase.StatusItemText == itemName)
                    {
                        ThermalStatPanelBase panel = o as ThermalStatPanelBase;
                        panel.OnUpdateLabelText(null, new StatusLabelArgs(panel.GetStatusText(), null));
                        break;
                    }
                }
            }

            if (itemName == "ProcedureStatus")
            {
                // The run state is derived only when the accessor, the shared status block and the
                // accessor's real-time block all exist.
                if (this.Accessor != null && iiAccessor.StatusBlock != null && this.Accessor.RealTimeBlock != null)
                {
                    base.RunState = iiAccessor.GetTrioRunState();
                }
            }
        }
        #endregion

        #region base virtual overrides for StandardUI
        /// <summary>
        /// The options Dialog additions.
        /// </summary>
        private void OptionsDialogAdditions()
        {
            // Runs on every GetUIRequest, but the options page is added once, and only when the
            // host implements IOptionsHost.
            if (MainApp.App is IOptionsHost && options == null)
            {
                options = new NGTGAOptionsParameters(this);

                (MainApp.App as IOptionsHost).AddOptionItem(options);
            }
        }

        /// <summary>
        /// AppViewFactory property  
        /// </summary>
        public override IAppViewFactory AppViewFactory
        {
            // Every read returns a new factory instance.
            get { return new TgaAppViewFactory(); }

        }

        /// <summary>
        /// CanCreateExperiments property
        /// </summary>
        public override bool CanCreateExperiments
        {
            get { return true; }
        }

        /// <summary>
        /// CanRun property. For all instruments, this is True..
        /// </summary>
        public override bool CanRun
        {
            get { return true; }
        }

        /// <summary>
        /// Called when the instrument connector (in the engineering console) wants to close the connection to the instrument
        /// </summary>
        public override void CloseConnection()
        {
            // The RPC object cache is saved only while recording is on and the instrument is
            // online. InstrumentRestart relies on this by calling CloseConnection before marking
            // the instrument offline.
            if (TAXmlRpcProxyBase.RecordXmlRpcMethodCalls && !base.Startup.InstOffline)
                TAXmlRpcProxyBase.SaveRpcObjectsCache(base.Startup);
            // Stop subscriber thread
            if (NGDataFileInfo.DataReceiver != null)
                NGDataFileInfo.DataReceiver.StopThread = true;
            // Waits up to one second for the receiver thread to finish. The reference is cleared
            // whether or not the thread has stopped.
            if (NGDataFileInfo.LvThread != null && NGDataFileInfo.LvThread.IsAlive)
                NGDataFileInfo.LvThread.Join(1000);
            NGDataFileInfo.LvThread = null;

            // Logs out after the receiver thread has been told to stop.
            TAXmlRpcProxyBase.LogoutFromInstrument(base.Startup.GetUrl());

            if (this.standards != null)
            {
                this.standards.Dispose();
            }

            // If the real-time cycling data is available from Subscriber data receiver, delete it
            if (iiAccessor.LiveData != null)
            {
                // The temporary cycling-data file name is derived from the live data's resolved
                // file name. A failed delete is ignored, so closing still completes.
                string cycleTmpFileName = iiAccessor.GetGuardianTmpFileName(iiAccessor.LiveData.ResulvedDataFileName);


                try
                {
                    System.IO.File.Delete(cycleTmpFileName);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Called when the instrument connector (in the engineering console) wants to get the address of the instrument
        /// To eventually display it in the browser window - and so it can be displayed for operations who need to connect to an instrument
        /// </summary>
        public override string ConnectionPoint
        {
            // Produces the dotted IP, a colon and the port number, for example an IP followed by
            // ":8080".
            get
            {
                // Use InvariantCulture to avoid string conflicts that were loading the ip://... Url wrongly
                return base.Startup.InstDotIP + ":" + base.Startup.InstPortNo.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Called to return a new file object for this instrument type
        /// </summary>
        /// <returns></returns>
        public override IResultsFile CreateExperiment()
        {
            // Creates a TGA results file and fills it with its default objects before returning
            // it.
            IResultsFile ret = new ResultsFileThermalNG(InstrumentType.TGA);
            (ret as ResultsFile).CreateDefaultObjects();
            return ret;
        }
        /// <summary>
        /// Overridable method to get a request from the instrument for the app to handle.
        /// For example, the dialog with the ribbon control.
        /// Called by the UI until it returns null
        /// </summary>
        /// <returns>The Request.  Open to being expanded in the future</returns>
        public override object GetUIRequest()
        {
            // The host calls this until it returns null. Example trace: the first call seeds the
            // queue with the ribbon and returns it, leaving the queue empty. The second call finds
            // the queue empty, closes and disposes the ribbon form, and returns null. Later calls
            // also return null.
            Object o = null;

            // Document creation, the options page and the status bar are attempted on every call.
            // The options page and status bar check their own state so they are built only once.
            CreateExperimentDocuments();
            OptionsDialogAdditions();

            if (uiRequestQueue == null)  // first time through.
            {
                // Showing and then hiding a fully transparent form forces the form and its ribbon
                // to be created without ever being visible.
                dialogWithRibbonInst = new RibbonForm { Opacity = 0 };
                dialogWithRibbonInst.Show();
                dialogWithRibbonInst.Hide();
                uiRequestQueue = new List<object> { dialogWithRibbonInst.ribbon1 };

                // One-time setup: navigation-bar selection tracking, and an embedded firmware
                // upgrade check started on a background task that this call does not wait for.
                accessor.HookAppNavigationBarSelectionChangeEvent();
                threadTask::Task.Factory.StartNew(() => EmbeddedUpgrade.UpgradeEmbeddedIfNecessary(base.Startup));
            }

            StatusBarAdditions();

            if (uiRequestQueue.Count == 0 && dialogWithRibbonInst != null)
            {
                dialogWithRibbonInst.Close();
                dialogWithRibbonInst.Dispose();
                dialogWithRibbonInst = null;
            }

            if (uiRequestQueue.Count > 0)
            {
                o = uiRequestQueue[0];
                uiRequestQueue.RemoveAt(0);
            }

            return o;
        }

        /// <summary>
        /// Binds the clock and temperature signals to their panel handlers. This runs on every
        /// UserMode change.
        /// </summary>
        void HookupRealtimeSignalEvents()
        {
            HookupRealtimeSignalEvent("Signal.Common.ClockTime", InstrumentClockChanged);
            HookupRealtimeSignalEvent("Signal.Common.Temperature", InstrumentSignalChanged);
        }

        /// <summary>
        /// Returns true only when the named signal was found and its handler attached. It returns
        /// false when the accessor is not an iiAccessor, the signal list is null, or the name is
        /// not in the list.
        /// </summary>
        bool HookupRealtimeSignalEvent([Localizable(false)] string signalName, TADataSet<double>.DataSetValueChangedHandler handler)
        {            
            if (this.accessor is iiAccessor)
            {
                TAList<RealTimeSignal> signalList = (this.accessor as iiAccessor).RealTimeBlock.SignalList;
                if (signalList == null)
                {
                    return false;
                }

                // Contains here returns an index, with a negative value meaning the name is
                // absent.
                int idx = signalList.Contains(signalName);
                if (idx >= 0)
                {
                    TADataSet<double> data = (TADataSet<double>)signalList[idx].Data;
                    // Naming the dataset after the signal lets the handlers find the panel through
                    // dataset.Name.
                    data.Name = signalList[idx].signalName;
                    // Removing the handler before adding it keeps exactly one subscription,
                    // however many times the signal is hooked.
                    data.ValueChanged -= handler;
                    data.ValueChanged += handler;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Property for the instrument type of this object
        /// </summary>
        public override string InstrumentTypeName
        {
            get
            {
                // FileCopyExperiment compares data files against this same literal, so both must
                // stay identical.
                return "Discovery TGA";
            }
        }

        /// <summary>
        /// Fills a results file with generated points while a procedure is active. Once the
        /// instrument reports NotRunning, the timer that raised the tick is disabled.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {

            if (base.Startup.InstrumentState == ProcedureState.NotRunning)
            {
                Timer localTimer = sender as Timer;
                if (localTimer != null)
                {
                    localTimer.Enabled = false;                    
                }
                    
            }
            else if (runResults == null) // Create the file
            {
                // The first active tick only builds the file: one TempCal zone holding time and
                // sample-pan temperature variables, which then becomes the current Results.
                runResults = new ResultsFileThermalNG(InstrumentType.TGA);
                runResults.AddZone(ProcedureType.TempCal, false, false, false, false);   
                runResults[0].Matrix.AddVariable(VariableConstants.TimeSeconds);
                runResults[0].Matrix.AddVariable(ThermalVariableConstants.SamplePanTC);            
                Results = runResults;
            }
            else
            {
                // Later ticks add ten points inside one transaction on Results. Example: with 20
                // existing points, points 20 to 29 get times 21 to 30 and sample-pan values 40 to
                // 58.
                using (Transaction transaction = Transaction.On(Results))
                {
                    int startPoint = Results[0].Matrix.PointCount;
                    // Add another point
                    
                    for(int i=0; i<10; i++)
                    {
                        runResults[0].Matrix.AddPoint();
                        runResults[0].Matrix.SetValue(VariableConstants.TimeSeconds, startPoint, startPoint+1, FromExperiment.No);
                        runResults[0].Matrix.SetValue(ThermalVariableConstants.SamplePanTC, startPoint, startPoint * 2, FromExperiment.No);                        
                        
                        // Each new point is backed up right after both of its values are set.
                        runResults[0].BackupPoint(startPoint);
                        startPoint++;
                    }                                        
                    
                }
            }
        }
        
        /// <summary>
        /// Accessor Property, for a specific ThermalInstrumentTheory  
        /// </summary>
        public override iiAccessor Accessor
        {
            // Returns the field the constructor or CreateInstrumentObject filled. The setter
            // replaces it for every member that reads accessor.
            get
            {
                return accessor;
            }
            set
            {
                accessor = value;
            }
        }
        /// <summary>
        /// Method Form Property, for a specific ThermalInstrument.
        /// </summary>
        public override TAMethodForm MethodForm
        {
            // Walks from the run document to its active ThermalRunTab and then to its
            // NGExperimentForm. It returns null when any step is missing.
            get
            {
                if (this.runDoc != null)
                {
                    ThermalRunTab viewClass = this.runDoc.ActivePhysicalView as ThermalRunTab;
                    if (viewClass != null)
                    {
                        NGExperimentForm expform = viewClass.ViewObject as NGExperimentForm;
                        if (expform != null)
                        {
                            return expform.MethodForm;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Comes straight from the standards loaded for this instrument's serial number.
        /// </summary>
        public override DictionarySr<String, SampleStandardItem> StandardsItems
        {
            get { return this.Standards.StandardsDic; }
        }

        /// <summary>
        /// The Method to load the related post advanced UI to the panel in already defined size(the post advanced UI will fill up the whole panel automatically)
        /// </summary>
        /// <param name="container"></param>
        public override void LoadPostAdvancedForm(Panel container)
        {
            // The four post-advanced members below pass straight through to the static
            // PostAdvancedForm helpers, with no state kept on this class.
            PostAdvancedForm.LoadPostAdvancedForm(container);
        }

        /// <summary>
        /// The Method to capture all the post advanced data from UI
        /// </summary>
        /// <param name="accessorIn"></param>
        public override void GetAllPostAdvancedData(iiAccessor accessorIn)
        {
            PostAdvancedForm.GetAllData(accessorIn);
        }

        /// <summary>
        /// The Method to clear all hte post advanced data from UI
        /// </summary>
        public override void ClearAllPostAdvancedData()
        {
            PostAdvancedForm.ClearAllData();
        }

        /// <summary>
        /// The Method to trigger all the validatin and necessary data capture process for all post advanced input controlss
        /// </summary>
        public override void ValidateAndSaveAllPostAdvancedControls()
        {
            PostAdvancedForm.ValidateAndSaveAllControls();
        }

        /// <summary>
        /// No string-based commands are handled by this instrument, so callers fall back to other
        /// handlers.
        /// </summary>
        public override bool HandleCmd(string command, string optionsIn)
        {
            return false;
        }

        /// <summary>
        /// HandleCmd method of the TGA instrument
        /// It is the official function to be called in MainForm and all UNM components to trigger an action  
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            // Pending procedure edits are applied before every command is dispatched, including
            // commands this method does not handle. The result is true for commands it claims.
            iiAccessor.ApplyProcedureChanges();  // May be a better way to do this...

            bool hr = false;
            var hostToolWindow = MainApp.App as IToolWindowHost;
            switch (mi.MenuCmd)
            {
                        case "ResetAutoSampler":
                            // Most instrument actions are single remote calls on base.Startup,
                            // whose result is not checked before the command is marked handled.
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.AutoSampler.Cmd.ResetHome", base.Startup);
                            hr = true;
                            break;

                        case "ParkAutoSampler":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.AutoSampler.Cmd.Park", base.Startup);
                            hr = true;
                            break;

                        case "FurnaceAction":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Transducer.Cmd.TGAFurnaceToggle", base.Startup);
                            hr = true;
                            break;

                        case "TouchScreenInterface":
                            LaunchTouchScreenApp();
                            hr = true;
                            break;

                        case "ExampleButton":
                            IToolWindowHost toolWindowHost = MainApp.App as IToolWindowHost;
                            if (toolWindowHost != null)
                            {
                                toolWindowHost.ToggleToolWindowViewState("ThermalExample");
                            }

                            hr = true;
                            break;

                        case "TGAEvent":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Hub.Cmd.EventOneToggle", base.Startup);
                            hr = true;
                            break;

                        case "TGAAirCool":
                            // Sends the opposite of the current air-cool state: 0 when it is on
                            // and 1 when it is off. If the status value is not a bool, nothing is
                            // sent, but the command still counts as handled.
                            object airCool = iiAccessor.GetActualStatusValue("AirCoolState");
                            if (airCool is Boolean)
                            {
                                TAIntSet aircoolCode = new TAIntSet((bool)airCool ? 0 : 1);
                                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Transducer.Cmd.ToggleAirCool", typeof(TAIntSet), base.Startup, TACommandType.Direct, aircoolCode);
                            }
                            hr = true;
                            break;

                        case "TGAGas":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.GDM.Cmd.GasToggle", base.Startup);
                            hr = true;
                            break;

                        case "TGAHeatExchanger":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Hub.Cmd.Toggle24Volts", base.Startup);
                            hr = true;
                            break;

                        case "InstrumentReset":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.PowerSupply.Cmd.Reset", base.Startup);
                            hr = true;
                            break;

                        case "InstrumentRestart":
                            // The restart goes ahead only on Yes. The lambda supplies the answer
                            // the modal-dialog result provider gives for this prompt.
                            if (TAMessageBox.Show(MainApp.App.MainForm,
                                                  Resources.RestartTitle,
                                                  Resources.RestartVerification,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question,
                                                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_TGAInstrument_ComfirmRestart()
                                                 ) == DialogResult.Yes)
                            {
                                // Order matters: restart remotely, close the connection while
                                // still marked online so the RPC cache can be saved, then mark the
                                // instrument offline and reset the callback.
                                TAXmlRpcProxyBase.CallRemoteMethod("system.InstrumentRestart", base.Startup);
                                CloseConnection();

                                this.accessor.Startup.InstOffline = true;

                                TAXmlRpcProxyBase.ImplementCallback(false, string.Empty, 0);

                                // Waits for the instrument to come back. On OK the connection is
                                // restored and the host is asked to exit.
                                using (var waitInstRestartForm = CreateFromForm(new WaitForInstrumentRestart(base.Startup, true)))
                                {
                                    if (waitInstRestartForm.ShowDialog(() =>  ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_DSCInstruments_PromptInstrumentRestart(base.Startup)) == DialogResult.OK)
                                    {
                                        TAXmlRpcProxyBase.GoBackOnline(base.Startup);

                                        ICmdConsumer ict = MainApp.App as ICmdConsumer;
                                        if (ict != null)
                                        {
                                            ict.HandleCmd(new MenuItemWrapper("Exit"));
                                        }
                                    }
                                }
                            }

                            hr = true;
                            break;

                        case "StopAfterRun":
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.StopAfterRun", base.Startup);
							break;
							
						case "StopAndContinueNext":
                            // The auto-calibration procedure list is cleared before the queue is
                            // told to move to the next run.
                            iiAccessor.autoCalProcList.Clear();
                            TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Sequences.ExperimentQueue.StopAndContinueNextRun", base.Startup);
							break;

                        case "InstrumentShutdown":                            
                            if (TAMessageBox.Show(MainApp.App.MainForm,
                                                  CalroVex.ThermalResources.Properties.Resources.ShutdownTitle,
                                                  CalroVex.ThermalResources.Properties.Resources.ShutdownVerification,
                                                  MessageBoxButtons.YesNo,
                                                  MessageBoxIcon.Question,
                                                  () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_NGTGA_ModalDialogDefaultResultProvider>().ElsaFen_NGTGA_TGAInstrument_ComfirmShutdown()
                                                 ) == DialogResult.Yes)
                            {
                                // Shutdown turns off instrument sharing, shuts down and logs out.
                                // Then both Startup and the proxy's connection record are marked
                                // offline before the host is asked to exit.
                                TAXmlRpcProxyBase.UseInstrumentShare = false;
                                TAXmlRpcProxyBase.CallRemoteMethod("system.InstrumentShutDown", base.Startup);

                                TAXmlRpcProxyBase.LogoutFromInstrument(base.Startup.GetUrl());

                                base.Startup.InstOffline = true;

                                Uri url = base.Startup.GetUrl();
                                if (url != null)
                                {
                                    // The proxy's connection record is found by the instrument
                                    // URL, and is marked offline only if both the record and its
                                    // proxy exist.
                                    TAXmlRpcProxyBase.ConnInfo.TryGetValue(url, out ConnectionInfo connInfo);
                                    if (connInfo != null && connInfo.Proxy != null)
                                        connInfo.Proxy.InstOffline = true;
                                }
                                ICmdConsumer ict = MainApp.App as ICmdConsumer;
                                if (ict != null)
                                {
                                    ict.HandleCmd(new MenuItemWrapper("Exit"));
                                }
                            }

                            hr = true;
                            break;

                case "ShowDMC":
                    // Opens the tool through ShowDMC, which needs a main form to be open.
                    ShowDMC();

                    break;

                        case "TableViewProperties":  //  TableViewProperties.Segments or TableViewProperties-.Signals
                            // The Segments and Signals subwindows are hidden first, so toggling
                            // shows only the parent TableViewProperties window.
                            if (hostToolWindow != null)
                            {
                                if (hostToolWindow.ToolWindowPresent("TableViewProperties.Segments"))
                                    hostToolWindow.HideToolWindow("TableViewProperties.Segments");

                                if (hostToolWindow.ToolWindowPresent("TableViewProperties.Signals"))
                                    hostToolWindow.HideToolWindow("TableViewProperties.Signals");

                                hostToolWindow.ToggleToolWindowViewState("TableViewProperties");
                            }

                            hr = true;
                            break;

                        case "HistoryTableProperties":
                            if (hostToolWindow != null)
                            {
                                hostToolWindow.ToggleToolWindowViewState("HistoryTableProperties");
                            }

                            hr = true;
                            break;

                        // The run document is made active before editing. EditSequence is called
                        // only when its active view is a ThermalRunTab holding an
                        // NGExperimentForm.
                        case "ThermalOpenEditor":
                            if (MainApp.App is IDocViewApp)
                            {
                                (MainApp.App as IDocViewApp).ActiveDoc = this.runDoc;
                            }
                            if (this.runDoc != null && this.runDoc.ActivePhysicalView != null &&
                                (this.runDoc.ActivePhysicalView is ThermalRunTab &&
                                (this.runDoc.ActivePhysicalView as ThermalRunTab).ViewObject != null &&
                                (this.runDoc.ActivePhysicalView as ThermalRunTab).ViewObject is NGExperimentForm))
                            {
                                NGExperimentForm form = (this.runDoc.ActivePhysicalView as ThermalRunTab).ViewObject as NGExperimentForm;
                                if (form != null)
                                {
                                    form.EditSequence();
                                }
                            }

                            hr = true;
                            break;

                        case "ThermalGotoNextSegment":
                            // The remote path embeds the scheduled procedure guid, for example
                            // "Instrument.Sequences.ExperimentQueue.Procedures.{guid}.Test.Segments.GoToNext".
                            string execCmdString1 = String.Format("Instrument.Sequences.ExperimentQueue.Procedures.{0}.Test.Segments.GoToNext", accessor.ScheduledProcGuid);
                            TAXmlRpcProxyBase.CallRemoteMethod(execCmdString1, base.Startup);
                            hr = true;
                            break;

                        case "ThermalGotoSegmentNumber":
                            // tag is already an object containing a guid
                            if (mi.Tag != null)
                            {
                                // The Tag already holds the segment guid and is sent as a queued
                                // command. A null Tag sends nothing, but the command still counts
                                // as handled.
                                string execCmdString2 = String.Format("Instrument.Sequences.ExperimentQueue.Procedures.{0}.Test.Segments.Select", accessor.ScheduledProcGuid);
                                TAXmlRpcProxyBase.CallRemoteMethod(execCmdString2, typeof(Guid), base.Startup, TACommandType.Queued, mi.Tag);
                            }
                            hr = true;
                            break;

                        case "ControlStart":
                            // Starting needs the linked table view's grid table. When it is null
                            // nothing happens, though the command still counts as handled.
                            DataTable dt = accessor.LinkedTableView.GridTable;
                            if (dt != null)
                            {
                                bool hasErrors = dt.HasErrors;

                                if (!hasErrors)
                                {
                                    // A ResumeButton status of 1 resumes the paused test.
                                    // Otherwise a new run sequence starts, and its result is
                                    // stored in LastRunSucceeded.
                                    bool resumeFlag = ((int)iiAccessor.GetActualStatusValue("ResumeButton") == 1);
                                    if (resumeFlag)
                                    {
                                        ResumeTest();
                                    }
                                    else
                                    {
                                        LastRunSucceeded = accessor.StartRunSequence(accessor.Startup);
                                    }
                                }
                                else
                                {
                                    // Grid rows with errors block the start, and the user is told
                                    // to correct the running queue first.
                                    TAMessageBox.Show(accessor.LinkedTableView,
                                                       CalroVex.ThermalResources.Properties.Resources.DataError,
                                                       CalroVex.ThermalResources.Properties.Resources.CorrectRunningQueueErrorFirst,
                                                       MessageBoxIcon.Error
                                                      );
                                }
                            }

                            hr = true;
                            break;

                        case "FileCopyExperiment":

                            // Collects the procedures of all selected data files. A single non-TGA
                            // file stops the whole copy with a warning before anything is sent.
                            if (MainApp.App is IDocViewApp)
                            {
                                List<IAppDoc> selectedDoc = (MainApp.App as IDocViewApp).GetSelectedDocuments();
                                if (selectedDoc != null)
                                {
                                    if (selectedDoc.Count > 0)
                                    {
                                        List<object> proceduresToCopy = new List<object>();
                                        foreach (IAppDoc iteratedDoc in selectedDoc)
                                        {
                                            ResultsFileThermalNG resultsFile = iiAccessor.GetObjectProperty("Results", iteratedDoc) as ResultsFileThermalNG;
                                            if (resultsFile != null && resultsFile.DatafileInfo != null)
                                            {
                                                if (resultsFile.InstrumentTypeName != "Discovery TGA")
                                                {
                                                    TAMessageBox.Show(MainApp.App.MainForm,
                                                                      CalroVex.ThermalResources.Properties.Resources.Warning,
                                                                      string.Format(
                                                                          CalroVex.ThermalResources.Properties.Resources.IncorrectInstrumentType,
                                                                          resultsFile.InstrumentTypeName,
                                                                          CalroVex.ThermalResources.Properties.Resources.DiscoveryTGA),
                                                                      MessageBoxIcon.Warning);
                                                    hr = true;
                                                    return hr;
                                                }

                                                object newExperiment = resultsFile.DatafileInfo.Procedure;
                                                if (newExperiment != null)
                                                {
                                                    proceduresToCopy.Add(newExperiment);
                                                }
                                            }
                                        }
                                        // Procedures are sent to the running queue, and the view
                                        // switches to Experiments, only when at least one
                                        // procedure was collected.
                                        if (proceduresToCopy.Count > 0)
                                        {
                                            iiAccessor.SendProceduresToRunningQueue(proceduresToCopy, true);
                                            iiAccessor.ShowNavigationContext("Experiments");
                                        }
                                    }
                                }
                            }

                            hr = true;
                            break;

                        default:
                            // NOTE: Some of ElsaFen data file based calibration activities are synthesized as ResultsManager commands.
                            //       Unrelated calibration activities will return false for hr.
                            if (mi.MenuCmd.StartsWith("ResultsManager") && mi.MenuCmd.EndsWith("Transformation"))
                            {
                                // Strips the "ResultsManager" prefix. For example,
                                // "ResultsManagerTGATempCalSetTransformation" becomes
                                // "TGATempCalSetTransformation" before the history-view
                                // transformation runs.
                                ImplementCalibrationFromFilesInHistoryView(mi.MenuCmd.Substring("ResultsManager".Length));
                            }
                            break;
					}

            return hr;
        }

        private void ShowDMC()
        {
            // Prefers the form named EuphylliaMainForm and falls back to MainForm. When neither is
            // open, nothing happens.
            Form form = Application.OpenForms["EuphylliaMainForm"] ?? Application.OpenForms["MainForm"];

            if (form != null)
            {
                // The wait cursor stays on the host form while RunVellaLor runs on the calling
                // thread.
                form.Cursor = Cursors.WaitCursor;
                iiAccessor.RunVellaLor(form, base.Startup);
                form.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns true when this instrument decided the item's state. Returning false leaves the
        /// item for other handlers.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool hr = false;
            switch (mi.MenuCmd)
            {
                case "FileNewExperiment":
                    mi.Enabled = false;
                    hr = true;
                    break;

                case "FileCopyExperiment":
                    // Copying stays enabled when the host is not an IDocViewApp or no documents
                    // are selected. It is disabled without the copy permission, or when any
                    // selected document lacks a TGA results file with a procedure.
                    bool enable = true;
                    if (MainApp.App is IDocViewApp)
                    {
                        if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CopyProcedureFromDataFileSetting))
                            enable = false;
                        else
                        {
                            List<IAppDoc> selectedDoc = (MainApp.App as IDocViewApp).GetSelectedDocuments();
                            if (selectedDoc != null)
                            {
                                foreach (IAppDoc iteratedDoc in selectedDoc)
                                {
                                    ResultsFileThermalNG resultsFile = iiAccessor.GetObjectProperty("Results", iteratedDoc) as ResultsFileThermalNG;
                                    if (resultsFile == null || resultsFile.Procedure == null)
                                    {
                                        enable = false;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    mi.Enabled = enable;
                    hr = true;
                    break;

                case "ecal":
                    mi.Enabled = true;
                    hr = true;
                    break;

                case "InstrumentReset":
                    mi.Enabled = !base.Startup.InstOffline;
                    hr = true;
                    break;

				case "Calibrate":
                    // Calibrate is claimed as handled without any change to its state.
                    hr = true;
                    break;

				// Results manager calibration stuff.
				case "ResultsManagerTGATempCalSetTransformation":
					// Both enabled and visible come from the base check on whether the
					// history-view files can take this transformation.
					mi.Enabled = mi.Visible = base.CanbeTransformedFromFilesInHistoryView(mi.MenuCmd);
					hr = true;
					break;

				case "ThermalGotoNextSegment":
                    // Without a Guardian the item is always enabled. With one, it needs the
                    // modify-running-method permission.
                    mi.Enabled = MainApp.App.Guardian == null
                                     ? true
                                     : MainApp.App.Guardian != null &&
                                       MainApp.App.Guardian.CurrentUser.IsEnabled(
                                           SettingConstants.ModifyRunningMethodSetting);
                    hr = true;
                    break;


                case "ResetAutoSampler":
                case "ParkAutoSampler":
                case "TGAEvent":
                case "TGAAirCool":
                case "TGAGas":
                case "ShowDMC":
                case "InstrumentShutdown":
                case "FurnaceAction":
                case "InstrumentRestart":
                case "TGAHeatExchanger":
                    // These instrument actions are enabled exactly when the instrument is online.
                    mi.Enabled = !base.Startup.InstOffline;
                    hr = true;
                    break;

                case "TouchScreenInterface":
                    // Enabled state is still computed, but the item is always hidden.
                    mi.Enabled = (!base.Startup.InstOffline &&
                                  !String.IsNullOrEmpty(ThermalProperties.TouchScreenAirPath));
                    mi.Visible = false;
                    hr = true;

                    break;

                case "TableViewProperties":
                case "HistoryTableProperties":
                    // Enabled when either the instrument accessor's or the design accessor's
                    // linked table view is visible.
                    iiAccessor designAccessor = iiAccessor.GetDesignAccessor(this.Accessor.Startup);
                    mi.Enabled = (this.Accessor.LinkedTableView != null && this.Accessor.LinkedTableView.Visible) ||
                                 (designAccessor != null && designAccessor.LinkedTableView != null &&
                                  designAccessor.LinkedTableView.Visible);
                    hr = true;
                    break;

                case "ControlStart":
                    iiAccessor ssccInstAccessor = iiAccessor.GetInstAccessor(null);
                    // With no Guardian, the execute permission is not required.
                    if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting))
                        mi.Enabled = false;
                    else
                        mi.Enabled = ssccInstAccessor != null && ssccInstAccessor.procedureGUIDs.Length > 0 &&
                                     ssccInstAccessor.SelectedSequenceGuid == "ExperimentQueue" &&
                                            ((int)iiAccessor.GetActualStatusValue("StartButton") == 1 || ssccInstAccessor.Startup.InstrumentState == ProcedureState.NotRunning);
                    hr = true;
                    break;

                case "CloseTab":
                case "CloseAllTabsButThis":
                    mi.Enabled = false;
                    hr = true;


                    break;

                //
                // Note: The following three items got their states by trial-and-error with I1K.
                //
                case "StopAndContinueNext":
                    // These three items are claimed only when they are enabled. Otherwise the
                    // method returns false and leaves their state to other handlers.
                    if (!base.Startup.InstOffline && base.IsRunning && !iiAccessor.IsLiveProcedureLastGuid)
                    {
                        mi.Enabled = true;
                        hr = true;
                    }
                    break;

                case "StopAfterRun":
                    if (!base.Startup.InstOffline && base.IsRunning)
                    {
                        mi.Enabled = true;
                        hr = true;
                    }
                    break;

                case "ControlStop":
                    if (!base.Startup.InstOffline)
                    {
                        mi.Enabled = true;
                        hr = true;
                    }
                    break;

                        case "GeometryChunk":
                            mi.Enabled = false;
                            mi.Visible = false;
                            hr = true;
                            break;
					}

            return hr;

        }

        /// <summary>
        /// Does nothing when no touch-screen path is configured. Otherwise it passes the
        /// instrument's IP and port on the command line after "--instrument tga".
        /// </summary>
        public void LaunchTouchScreenApp()
        {
            if (!String.IsNullOrEmpty(ThermalProperties.TouchScreenAirPath))
                SingleInstanceLaunch.ShowApplication(ThermalProperties.TouchScreenAirPath, "--instrument tga " + base.Startup.InstDotIP + " " + base.Startup.InstPortNo);
        }

        /// <summary>
        /// CanCloseToolWindow method of TGAInstrument  
        /// </summary>
        public override bool CanCloseToolWindow(IDockCntrl control)
        {
            // Closing the real-time panel leaves a fresh hidden zero-size form in its place. Every
            // tool window is allowed to close.
            if (control.Key == "RealTimePanel")
            {
                realTimeSignalsForm = new RealTimeSignalsForm(null, this.accessor) { Size = new Size(0, 0), Visible = false };
            }

            return true;
        }

        /// <summary>
        /// HandlesToolWindow method of TGAInstrument  
        /// </summary>
        public override bool HandlesToolWindow(string key)
        {
            // Looks like the key is EuphylliaMainForm::DiscoveryTable View.TableViewProperties:1, DiscoveryHistory:1
            // At least that is the result when the panel is hidden.  No such token when it is shown or new instrument setup file is opened.

            var returnValue = false;

            // Matching is an ordinal, case-sensitive substring test, so decorated keys such as
            // "...TableViewProperties:1" still match.
            if (key.IndexOf("TableViewProperties", StringComparison.Ordinal) >= 0)
                returnValue = true;
            else if (key.IndexOf("HistoryTableProperties", StringComparison.Ordinal) >= 0)
                returnValue = true;

            return returnValue;
        }

        /// <summary>
        /// CreateToolWindow method of TGAInstrument  
        /// </summary>
        public override IDockCntrl CreateToolWindow(string key)
        {
            // The history key is checked first. An existing history window has its events removed
            // before a new one replaces it.
            if (key.IndexOf("HistoryTableProperties", StringComparison.Ordinal) >= 0)
            {
                if (base.HistoryToolWindow != null)
                {
                    base.HistoryToolWindow.RemoveEvent();
                }

                base.HistoryToolWindow = new HistoryInfoToolWindow(key);

                return base.HistoryToolWindow;
            }

            if (key.IndexOf("TableViewProperties", StringComparison.Ordinal) >= 0)
            {
                // Uses whichever accessor currently has an active table view, not necessarily this
                // instrument's own accessor. With none, no window is created.
                iiAccessor accessor = iiAccessor.GetAccessorWithActiveTableView();

                if (accessor == null)
                    return null;

                var procedureInfoWindow = new ProcedureInfoToolWindow(accessor, key);
                return procedureInfoWindow;
            }

            return null;
        }

        /// <summary>
        /// At InitializeComponent time in SingleExperimentForm, TableView is created.  It will be preferred to
        /// restore it with the application state from the previous run.
        /// </summary>
        /// <returns>All the tool windows that want to be automatically restored</returns>
        public override bool ShouldRestoreToolWindow(string key)
        {
            // Only table-view property windows are restored automatically.
            return key.IndexOf("TableViewProperties", StringComparison.Ordinal) >= 0;
        }

        /// <summary>
        /// Called when a request is made to create an owner drawn object
        /// Here, the main eyepoint window is to be created.  parentControl is the window to own the window, if required.
        /// Class names can be through the UNMAxInPlace class factory.
        /// </summary>
        /// <param name="parentControl"></param>
        /// <param name="nameOfObject"></param>
        /// <param name="retType">The object type of the created object</param>
        /// <param name="arguments"></param>
        /// <returns></returns>
        public override object CreateInstrumentObject(Control parentControl, string nameOfObject, out Type retType, object[] arguments)
        {
            // The accessor is fetched again from the dictionary if needed. The method throws when
            // none can be found, so every branch below has an accessor.
            retType = null;

            if (accessor == null)
            {
                if ((accessor = iiAccessor.GetAccessorFromDictionary(base.Startup)) == null)
                    throw new Exception(Resources.TGAInstrument_CreateInstrumentObject_Instrument_accessor_could_not_be_found_);
            }

            if (nameOfObject == "SequenceView")
            {
                // The sequence view is subscribed to ProcFormChanged, and its run images are
                // refreshed for the selected sequence before it is returned.
                sequenceViewForm = new TASequenceViewForm(parentControl, accessor);

                if (sequenceViewForm == null)
                    throw new Exception(Resources.TGAInstrument_CreateInstrumentObject_Failed_to_create_the_sequence_view);

                retType = sequenceViewForm.GetType();

                sequenceViewForm.ProcFormChanged += sequenceViewForm_ProcFormChanged;
                
                sequenceViewForm.Visible = true;
                TASequenceViewForm.UpdateProcedureListRunImages(accessor.SelectedSequenceGuid);
                return sequenceViewForm;
            }
            else if (nameOfObject == "HistoryView")
            {
                HistoryNaviForm navigatorForm = new HistoryNaviForm(parentControl, this.accessor, this.historyManager);
                retType = navigatorForm.GetType();
                 return navigatorForm;
            }
            else if (nameOfObject == "RealtimeView")
            {
                // Any earlier real-time form is closed first. The new visible one is parented to
                // the given control, and the method returns null for it.
                if (realTimeSignalsForm != null)
                {
                    realTimeSignalsForm.Close();
                    realTimeSignalsForm = null;
                }
                realTimeSignalsForm = new RealTimeSignalsForm(parentControl, this.accessor) { Visible = true };
            }
            else if (nameOfObject == "RunningMethod")
            {
                // Like the real-time view, the running method form is attached to the parent and
                // not returned. GetPanes relies on this to fill its panel.
                runningmethodForm = new TARunningMethodForm(parentControl, null, this.accessor) { Visible = true };
            }
			else if (nameOfObject == "CalibrationTable")
            {
                // The line below instantiates CalibrationTablesForm as AppViewTab.Control needed by the 'showCalibrateDialog()' in 'EuphylliaMainForm.cs'
                Activator.CreateInstance(typeof(CalibrationTablesForm), parentControl, this.accessor);				
            }
            else if (nameOfObject == "NGExperimentForm")
            {
                NGExperimentForm form = null;
                // With at least two arguments, a form is built only for a data-file accessor plus
                // its results file, and any other accessor yields null. Without arguments, the
                // live accessor is used.
                if (arguments != null && arguments.Length > 1)
                {
                    iiAccessor testaccessor = arguments[0] as iiAccessor;
                    IResultsFile dataFile = arguments[1] as IResultsFile;
                    if (testaccessor != null && testaccessor.IsDataFileAccessor())
                    {
                        form = new NGExperimentForm(parentControl, testaccessor, dataFile,typeof(SampleInfoForm));
                    }

                }
                else
                    form = new NGExperimentForm(parentControl, this.accessor, null, typeof(SampleInfoForm));

                if (form != null)
                {
                    retType = form.GetType();
                    return form;
                }

            }

            return null;
        }

        private void LiveData_ThermalRunningResultsReady(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Re-targets views when the selected sequence changes. ExperimentQueue and IncompleteView
        /// use the running table document, and any other guid uses the design table document. It
        /// then retitles windows, rebinds the open experiment form, updates toolbars and refreshes
        /// run images.
        /// </summary>
        void sequenceViewForm_ProcFormChanged(object sender, GUIDChangedEventArgs e)
        {
            iiAccessor currentAccessor = sender as iiAccessor;

            if (currentAccessor == null)
                return;
            if (MainApp.App is IDocViewApp && this.runningTableDoc != null && e.currentGuid == "ExperimentQueue")
            {
                // When the active document is a SyteRobleDoc, the target table document becomes
                // active before its view is linked to the accessor.
                if ((MainApp.App as IDocViewApp).ActiveDoc is SyteRobleDoc)
                    (MainApp.App as IDocViewApp).ActiveDoc = this.runningTableDoc;
                SyteRobleTab thermalView = this.runningTableDoc.ActivePhysicalView as SyteRobleTab;
                if (thermalView != null)
                {
                    currentAccessor.LinkedTableView = thermalView.ViewObject as TATableViewForm;
                }
                // Rows are reloaded from the accessor's procedure guids only when the linked table
                // shows a different sequence, which avoids needless grid rebuilds.
                if (currentAccessor.LinkedTableView != null && currentAccessor.LinkedTableView.SequenceGuid != e.currentGuid)
                {
                    currentAccessor.LinkedTableView.SequenceGuid = e.currentGuid;
                    currentAccessor.LinkedTableView.UpdateDataRows(iiAccessor.GetObjectProperty("UltraGrid1", currentAccessor.LinkedTableView),
                        currentAccessor.procedureGUIDs);
                }

                Control window1 = iiAccessor.FindDocumentWindow(this.runningTableDoc) as Control;
                if (window1 != null)
                {
                    window1.Text = Resources.RunningQueue; // "Running Queue"
                }
            }
            else if (MainApp.App is IDocViewApp && this.runningTableDoc != null && e.currentGuid == "IncompleteView")
            {
                if ((MainApp.App as IDocViewApp).ActiveDoc is SyteRobleDoc)
                    (MainApp.App as IDocViewApp).ActiveDoc = this.runningTableDoc;
                SyteRobleTab thermalView = this.runningTableDoc.ActivePhysicalView as SyteRobleTab;
                if (thermalView != null)
                {
                    currentAccessor.LinkedTableView = thermalView.ViewObject as TATableViewForm;
                }
                if (currentAccessor.LinkedTableView != null && currentAccessor.LinkedTableView.SequenceGuid != e.currentGuid)
                {
                    currentAccessor.LinkedTableView.SequenceGuid = e.currentGuid;
                    currentAccessor.LinkedTableView.UpdateDataRows(iiAccessor.GetObjectProperty("UltraGrid1", currentAccessor.LinkedTableView),
                       currentAccessor.procedureGUIDs);
                }
                Control window1 = iiAccessor.FindDocumentWindow(this.runningTableDoc) as Control;
                if (window1 != null)
                {
                    window1.Text = Resources.Incomplete; // "Incomplete"
                }
            }
            else if (MainApp.App is IDocViewApp && this.designTableDoc != null)
            {
                if ((MainApp.App as IDocViewApp).ActiveDoc is SyteRobleDoc)
                    (MainApp.App as IDocViewApp).ActiveDoc = this.designTableDoc;
                SyteRobleTab thermalView = this.designTableDoc.ActivePhysicalView as SyteRobleTab;
                if (thermalView != null)
                {
                    currentAccessor.LinkedTableView = thermalView.ViewObject as TATableViewForm;
                }
                if (currentAccessor.LinkedTableView != null && currentAccessor.LinkedTableView.SequenceGuid != e.currentGuid)
                {
                    currentAccessor.LinkedTableView.SequenceGuid = e.currentGuid;
                    currentAccessor.LinkedTableView.UpdateDataRows(iiAccessor.GetObjectProperty("UltraGrid1", currentAccessor.LinkedTableView),
                                currentAccessor.procedureGUIDs);
                }
            }

            if (this.runDoc != null)
            {
                IAppDocWindow runWindow = iiAccessor.FindDocumentWindow(this.runDoc);
                string runTitle = Resources.Run;
                // The run window title follows the accessor kind. For example, an instrument
                // accessor on ExperimentQueue gives the queued-run title, and one on any other
                // sequence gives the incomplete-run title.
                if (currentAccessor.IsDataFileAccessor())
                    runTitle = Resources.StringFileRun;
                else if (currentAccessor.IsDesignAccessor())
                    runTitle = Resources.StringDesignRun;
                else if (currentAccessor.IsInstAccessor())
                    runTitle = e.currentGuid == "ExperimentQueue" ? Resources.StringQueuedRun : Resources.StringIncompleteRun;

                Control runControl = runWindow as Control;
                if (runControl != null)
                {
                    runControl.Text = runTitle;
                }
            }

            // The open NGExperimentForm, found by its form name, switches to the accessor that
            // raised the change.
            NGExperimentForm pform = Application.OpenForms["NGExperimentForm"] as NGExperimentForm;
            if (pform != null)
            {
                pform.Accessor = currentAccessor;
            }

            iiAccessor.ShowHideProcedureToolbarButtons(this.sequenceViewForm, e.currentGuid);
            // Toolbar buttons are updated on the sequence view and on whichever table view matches
            // the guid.
            if (this.runningTableDoc != null && (e.currentGuid == "IncompleteView" || e.currentGuid == "ExperimentQueue"))
            {
                SyteRobleTab phview = this.runningTableDoc.ActivePhysicalView as SyteRobleTab;
                if (phview != null)
                {
                    iiAccessor.ShowHideProcedureToolbarButtons(phview.ViewObject as TATableViewForm, e.currentGuid);
                }
            }
            else if (this.designTableDoc != null)
            {
                SyteRobleTab phview = this.designTableDoc.ActivePhysicalView as SyteRobleTab;
                if (phview != null)
                {
                    iiAccessor.ShowHideProcedureToolbarButtons(phview.ViewObject as TATableViewForm, e.currentGuid);
                }
            }

            string sequenceGuid = e.currentGuid;

            TASequenceViewForm.UpdateProcedureListRunImages(sequenceGuid);
        }

        /// <summary>
        /// This is a general wrapper to get/set different type of TADataSet and TADataStructure values in the Instrument
        /// </summary>
        /// <returns>Return a boject the corresponding the value of targeted property identified by objName</returns>
        public override object GetObjectProperty(object obj, Type objType, string propertyName, out Type propertyType)
        {
            // The object must be exactly objType, not a derived type, or ArgumentException is
            // thrown. propertyType stays null when the lookup returns null.
            propertyType = null;

            if (obj.GetType() != objType)
                throw new ArgumentException(Resources.TGAInstrument_GetObjectProperty_object_is_not_the_type_as_specified_, "objType");

            object retobj = iiAccessor.GetObjectProperty(propertyName, obj);

            if (retobj != null)
                propertyType = retobj.GetType();

            return retobj;
        }

        /// <summary>
        /// Called to send events to the Live Tracking UI, from the QueryNotifications call.
        ///  start time and end time specify a range.
        /// filter is a number 
        /// </summary>
        /// <returns></returns>
        public override List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit, string filter)
        {
            // The start and end times are passed by reference, but any values the accessor writes
            // back are not returned to the caller.
            List<NotifyRecord> retRecords = accessor.QueryNotifications(ref timeStart, ref timeEnd, limit, filter);
            return retRecords;
        }

        /// <summary>
        /// return the collection of pane contents to drop into the frm_Panels.
        /// Tab Text string, Image for page control, images for the multi-pane window when status bar is unwrapped.
        /// </summary>
        /// <returns></returns>
        public override ReadOnlyCollection<PaneContents> GetPanes()
        {
            // The general and auto-sampler panes are built first, then the running-method pane is
            // built through the owner-draw interface.
            List<PaneContents> retList = new List<PaneContents>
            {
                new PaneContents(new TGAGeneralForm(accessor) as Control, "TGAGeneral", Resources.TGAGeneral, Resources.General16, Resources.General24),
                new PaneContents(new AutoSampler(accessor) as Control, "AutoSampler", Resources.AutoSampler, Resources.AutoSampler16, Resources.auto_24)
            };

            var instrumentOriented = this as IOwnerDrawInstrument;
            if (instrumentOriented == null)
                throw new Exception(Resources.TGAInstrument_GetPanes_The_type_of_instance_is_not_for_a_thermal_instrument_);

            var thermalRunningForm = new Panel { Dock = DockStyle.Fill };
            Type pp;
            // CreateInstrumentObject attaches the running method form to this fill panel and
            // returns null, so the panel becomes the pane content.
            instrumentOriented.CreateInstrumentObject(thermalRunningForm, "RunningMethod", out pp, null);
            retList.Add(new PaneContents(thermalRunningForm,
                "RunningMethod",
                Resources.RunningMethod,  // Running Method
                Resources.RunningMethodSmallImage,
                Resources.RunningMethodLargeImage));
            
            // Needed for the RMF Generated post advanced form dropsite 
            accessor.GetStatusBlockFromInstrument(base.Startup);

            return new ReadOnlyCollection<PaneContents>(retList);
        }

        public override RealTimePanes GetVisiblePanes()
        {
            List<string> vPanes = new List<string>();
            string sKeyName = base.InstrumentType.ToString() + "RealTime";
            RealTimePanes _realTimePanes = null;
            // Standby shows three panes under the "RealTime" key. Every other run state adds
            // RunningMethod first and uses the "RunTime" key.
            if (base.RunState == RunState.Standby)
            {
                vPanes.Add("TGAGeneral");
                vPanes.Add("AutoSampler");
                vPanes.Add("CalibrationTable");
                _realTimePanes =
                    new RealTimePanes(vPanes, sKeyName, "NotRunningVisiblePanes", "NotRunningActivePane");
            }
            else
            {
                vPanes.Add("RunningMethod");
                vPanes.Add("TGAGeneral");
                vPanes.Add("AutoSampler");
                vPanes.Add("CalibrationTable");

                sKeyName = base.InstrumentType.ToString() + "RunTime";
                _realTimePanes =
                    new RealTimePanes(vPanes, sKeyName, "RunningVisiblePanes", "RunningActivePane");
            }

            return _realTimePanes;
        }

        /// <summary>
        /// Implements an interface for calibrating...
        /// </summary>
        public override Panel CalibrationFilePanel
        {
            get
            {
                // Every read builds a new panel over the same calibration manager. The diagnostics
                // panel does the same with its own manager.
                return new CalibrationsListPanel(this.calibrationManager);
            }
        }

        /// <summary>
        /// Implements an interface for diagnosis calibration...
        /// </summary>
        public Panel DiagnosticsFilePanel
        {
            get
            {
                return new CalibrationsListPanel(this.diagnosticsManager);
            }
        }

        public override void SetInstrumentVariablePreferences(IVariablePreferences preferences)
        {
            // Throws on null preferences, then sets time display to minutes.
            CheckParameter.ForNull(preferences, null);
            preferences["Time"] = "minutes";
        }

        #region ILimitEnforcer Members

        public override ILimitsPool Limits
        {
            get
            {
                // Every read returns a new limits pool.
                return new LimitsPool();
            }
        }

        /// <summary>
        /// The right time for instrument to react the procedure scalar change. Instrument can decide if it should re-positioning all the data based on 
        /// the new scalar value.
        /// </summary>
        /// <param name="scalarBucket">It specifies what is the type of the changed scalar. (e.g. SampleMass, FinalSpclValue etc.)</param>
        /// <param name="scalarId">It specifies if the changed scalar is on procedure level or script level. If not Guid.empty, it points to which scalar the change is based on</param>
        /// <param name="scalarIndex">It specifies if the changed scalar is on an evaluated function. it Int32.maxvalue, it represents top level scalar.</param>
        /// <remarks>
        /// Currently, this function will not be invoked for Instrument acession from field Procedure.
        /// </remarks>
        public override void ProcedureScalarChanged(ScalarBucket scalarBucket, System.Guid scalarId, int scalarIndex)
        {
        }
        #endregion

        public override void OnFileLoaded(IResultsDoc document)
        {
        }

        public override IResultsXmlExporter GetResultsExporter()
        {
            return new TGAXmlExporter();
        }

        public override bool SupportsIUPACSchema
        {
            get { return false; }
        }

        public override List<Guid> AllowedVariablesForImport
        {
            get
            {
                return new List<Guid>()
                           {
                               VariableConstants.ExperimentTimeSeconds
                               , VariableConstants.Temperature
                               , ThermalVariableConstants.Weight
                               , ThermalVariableConstants.WeightPercent
                           };
            }
        }

        public override IResultsFile CreateResultsFileForImport()
        {
            return new ResultsFileDataImport(InstrumentRange.NG, InstrumentType.TGA, 12554);
        }

        /// <summary>
        /// Every imported step gets the basic TGA method procedure type and the same ramp type. The
        /// variables list is not consulted.
        /// </summary>
        public override void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            ProcedureType procType;
            int ramptype;
            procType = ProcedureType.TGAMethodBasic;
            ramptype = 100;

            step.ProcedureType = procType;
            step.RampType = ramptype;
        }

        protected override void AutomationLoadAndRunSequence(string fileName)
        {
            // Makes sure at least one sequence exists, because the file is always loaded into the
            // first sequence.
            if (this.accessor.sequenceGUIDs.Length == 0)
            {
                object newseq = this.accessor.CreateTypedExperimentObject("Sequence", new object[] { this.accessor.Startup.InstOffline, null });
                this.accessor.AddSequence(newseq);
            }

            this.accessor.refreshOfflineSequenceGuid();
            // A null result means the load failed, and nothing further happens.
            string[] result = this.accessor.LoadFromASequenceFile(fileName, this.accessor.sequenceGUIDs[0], true);
            if (result != null)
            {
                this.accessor.refreshOfflineProcedureGuid();
                // The first procedure is selected when any were loaded. The run starts only when a
                // current sequence exists, after its calibration set has been applied.
                if (this.accessor.procedureGUIDs != null && this.accessor.procedureGUIDs.Length != 0)
                    this.accessor.SelectedProcedureGuid = this.accessor.procedureGUIDs[0];
                if (this.accessor.CurrentSequence != null)
                {
                    // Set calibration set in the sequence node
                    iiAccessor.SetCalibrationSetInSequence(this.accessor.CurrentSequence, this.accessor);

                    // Start the automation run of sequence by clicking the start button
                    this.HandleCmd(new MenuItemWrapper("ControlStart"));
                }
            }
        }

        #region explicit interface implementation of IExperimentTokens
        public IExperimentTokensHelper GetExperimentTokensHelper(IResultsFile resultsFile)
        {
            // Each call returns a new token helper for the given results file.
            return new TGAExperimentTokens(resultsFile);
        }
        #endregion
        #endregion
    }
}
