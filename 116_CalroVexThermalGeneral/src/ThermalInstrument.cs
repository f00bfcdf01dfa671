/*
 * Implements the shared base for thermal instruments. The base class delegates device-specific
 * work (connections, remote object creation, tool windows, calibration panels) to abstract
 * members, and itself supplies state queries, run commands and pane and document rules on top of a
 * single InstStartupInfo held in Startup. Run, stop and resume go to the remote instrument as
 * named XML-RPC calls built from Startup, while RunState, UserLevel and the state checks read and
 * write the same Startup fields. Server log notes arrive through a static callback event that each
 * instance subscribes to in its constructor. CreateExperimentDocuments must run after Accessor and
 * Startup are set, because it reads the offline flag from them.
 */
using System;
using System.Collections.ObjectModel;
using System.Xml.XPath;
using ActiproSoftware.UIStudio.Dock;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.XmlRpc.BaseInterface;
using CalroVex.Utils;
using CalroVex.XmlRpc;
using ThermalResources = CalroVex.ThermalResources.Properties.Resources;
using Resources = CalroVex.ThermalResources.Properties.Resources;

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Net;
using CalroVex.ThermalGeneral.Analysis;
using CalroVex.ThermalGeneral.Scheduling;
using CalroVex.ThermalGeneral.ExperimentHistory;
using CalroVex.Common.QuadaRio;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using static CalroVex.Utils.MainApp;
using NotifyRecord = CalroVex.XmlRpc.Notify.NotifyRecord;

namespace CalroVex.ThermalGeneral
{
    public abstract class ThermalInstrument : IThermalInstrument, IInstrument, IOwnerDrawInstrument, ICmdConsumer,
        IToolWindowProvider, IRealTimeProvider, IQueryNotifications, IInstrumentActivity, IInstrumentDataSupport,
        ICalibrationProvider, IInstrumentXmlExport, INavigationProvider, IInstrumentDocumentSupport,
        IInstrumentDataImportSupport, IInstrumentAutomation, ISupportUnitPrefOverrides, IDataSupportsIntelligentAnalysis
    {
        /// <summary>
        /// Backing field for Results; written only through the Results setter so that NewResults
        /// can fire when the reference changes.
        /// </summary>
        private IResultsFile results;

        #region IInstrument Members
        /// <summary>
        /// Child classes need to set this.  This assumes that both the TGA and DSC have only one calibration panel per instrument
        /// </summary>
        public abstract Panel CalibrationFilePanel { get; }

        public abstract bool SupportsIUPACSchema { get; }
        
        /// <summary>
        /// Stays null until CreateExperimentDocuments runs on the first instrument in the process;
        /// later instruments leave it null.
        /// </summary>
        public ThermalRunDoc runDoc = null;
        protected SyteRobleDoc designTableDoc = null;
        protected SyteRobleDoc runningTableDoc = null;
        protected ThermalScheduleDoc scheduleDoc = null;
        /// <summary>
        /// This is static and shared across every ThermalInstrument in the process.
        /// </summary>
        protected static bool initialized = false;

        /// <summary>
        /// Builds the Run, Design, RunningQueue and Schedule documents in that order and links the
        /// table views to the run form. The RunningQueue document is created only when the
        /// instrument is not offline. Each new document is made the active document right after it
        /// is created, and the physical views are then read back from ActivePhysicalView. The Run
        /// document is made active again at the end. Table row loading is switched on only after
        /// all views are linked, and the static flag is set last.
        /// </summary>
        protected void CreateExperimentDocuments()
        {
            // initialized is static, so the documents are created once per process, not once per
            // instrument object. A second instrument in the same process reuses nothing and
            // creates no documents.
            if (!initialized)
            {
                // Add the experiment documents
                this.runDoc = new ThermalRunDoc(this)
                {
                    FileName = Resources.Run  // "Run"
                };
                // Each document is made active only when the host app supports document views;
                // otherwise documents are created but not activated.
                if (MainApp.App is IDocViewApp)
                {
                    (MainApp.App as IDocViewApp).ActiveDoc = this.runDoc;
                }

                this.designTableDoc = new SyteRobleDoc(this, SyteRobleDoc.TableViewType.DesignView)
                {
                    FileName = Resources.Design, // "Design",
                    TabImage = Resources.designview1
                };
                if (MainApp.App is IDocViewApp)
                {
                    (MainApp.App as IDocViewApp).ActiveDoc = this.designTableDoc;
                }

                // The design view's table form is located through its tab; if the tab or form is
                // missing, no linking happens, and the running queue is not created either, since
                // that code sits inside this block.
                SyteRobleTab syteRobleTab = this.designTableDoc.ActivePhysicalView as SyteRobleTab;
                if (syteRobleTab != null)
                {
                    NGExperimentForm form = null;
                    TATableViewForm tableform = syteRobleTab.ViewObject as TATableViewForm;
                    if (tableform != null)
                    {
                        // Points the accessor back at the table form that owns it, so the accessor
                        // can reach its view.
                        tableform.Accessor.LinkedTableView = tableform;
                        // The experiment form is taken from the Run document's tab and kept in
                        // 'form' so the running-queue table below can be hooked to the same form.
                        ThermalRunTab thermalRunTab = this.runDoc.ActivePhysicalView as ThermalRunTab;
                        if (thermalRunTab != null)
                        {
                            if (thermalRunTab.ViewObject != null)
                            {
                                form = thermalRunTab.ViewObject as NGExperimentForm;
                                if (form != null)
                                {
                                    form.HookupTableViewEvent(tableform);
                                }

                            }
                        }
                    }

                    // Offline mode skips the running-queue document, leaving runningTableDoc null;
                    // the null check before AllowLoadTableRows relies on this.
                    if (!this.Accessor.Startup.InstOffline)
                    {
                        // Created only when online; shows the instrument's live queue rather than
                        // the design table.
                        this.runningTableDoc = new SyteRobleDoc(this, SyteRobleDoc.TableViewType.RunningQueue)
                                                   {
                                                       FileName = Resources.RunningQueue,  //// "RunningQueue",
                                                       TabImage = Resources.runningview
                                                   };
                        if (MainApp.App is IDocViewApp)
                        {
                            (MainApp.App as IDocViewApp).ActiveDoc = this.runningTableDoc;
                        }

                        // Connect to the TATableViewForm and make a link to iiAccessor.
                        SyteRobleTab syteRobleTab1 = this.runningTableDoc.ActivePhysicalView as SyteRobleTab;
                        if (syteRobleTab1 != null)
                        {
                            TATableViewForm theTableViewForm = syteRobleTab1.ViewObject as TATableViewForm;
                            if (theTableViewForm != null)
                            {
                                theTableViewForm.Accessor.LinkedTableView = theTableViewForm;
                                // The running table is hooked only if the run form was found
                                // earlier in the design branch; otherwise it is linked to its
                                // accessor but receives no form events.
                                if (form != null)
                                {
                                    form.HookupTableViewEvent(theTableViewForm);
                                }
                            }
                        }
                    }

                }

                this.scheduleDoc = new ThermalScheduleDoc(this) { FileName = Resources.Schedule };
                if (MainApp.App is IDocViewApp)
                {
                    (MainApp.App as IDocViewApp).ActiveDoc = this.scheduleDoc;
                }

                // Activating the Run document last leaves it as the visible tab after the others
                // have been added.
                if (MainApp.App is IDocViewApp)
                {
                    (MainApp.App as IDocViewApp).ActiveDoc = this.runDoc;
                }

                // Set only after every view is linked, so rows load into fully connected tables.
                this.designTableDoc.AllowLoadTableRows = true;
                if (!this.Accessor.Startup.InstOffline && this.runningTableDoc != null)
                    this.runningTableDoc.AllowLoadTableRows = true;
                // Set at the end, so a throw earlier in this method leaves it false and a later
                // call tries again.
                initialized = true;
            }
        }

        /// <summary>
        /// This will be the object used by all of the clients.
        /// </summary>
        public abstract ILimitsPool Limits { get; }

        public abstract iiAccessor Accessor { get; set; }

        public abstract TAMethodEditor.TAMethodForm MethodForm { get; }
        public abstract DictionarySr<string, SampleStandardItem> StandardsItems { get; }
        public abstract IAppViewFactory AppViewFactory { get; }

        public abstract bool CanRun { get; }


        public abstract string InstrumentTypeName { get; }

        public abstract bool CanCreateExperiments { get; }

        /// <summary>
        /// This will return eitherh hostname or IP address and port
        /// </summary>
        public abstract string ConnectionPoint { get; }

        /// <summary>
        /// This will get the UIrequest object from the remote instrument
        /// </summary>
        /// <returns>The UIRequest object</returns>
        public abstract object GetUIRequest();

        /// <summary>
        /// This will create the SequenceView
        /// </summary>
        public abstract IResultsFile CreateExperiment();

        /// <summary>
        /// This puts a call to remote procedure Instrument.Conn.Close
        /// </summary>
        public abstract void CloseConnection();

        /// <summary>
        /// This function create a dummy instrument object and set all of the fields to be uninitialized
        /// </summary>
        /// <param name="parentControl">The control that need to be set as the parent</param>
        /// <param name="nameOfObject">Object name to be created</param>
        /// <param name="retType">The class type of the object created</param>
        /// <param name="arguments">The parameters passing into the constructor of the object</param>
        /// <returns>Return the istrument object</returns>        
        public abstract object CreateInstrumentObject(Control parentControl, string nameOfObject, out Type retType, params object[] arguments);

        /// <summary>
        /// This function returns the specific object's property by calling the Istrument.GetUIRequest remote call.
        /// </summary>
        /// <param name="obj">The object requesting the property</param>
        /// <param name="objType">The type of the object</param>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="propertyType">Type of the property</param>
        /// <returns></returns>
        public abstract object GetObjectProperty(object obj, Type objType, [Localizable(false)]string propertyName, out Type propertyType);

        public abstract bool TweakMenuItem(MenuItemWrapper mi);

        public abstract bool HandleCmd(MenuItemWrapper mi);

        public abstract bool HandleCmd(string cmd, string parameter);

        public abstract bool HandlesToolWindow(string key);

        public abstract bool ShouldRestoreToolWindow(string key);

        public abstract IDockCntrl CreateToolWindow(string key);

        public abstract bool CanCloseToolWindow(IDockCntrl control);

        public abstract ReadOnlyCollection<PaneContents> GetPanes();

        public abstract RealTimePanes GetVisiblePanes();

        public abstract List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit, string filter);

        public abstract void LoadPostAdvancedForm(Panel container);

        public abstract void GetAllPostAdvancedData(iiAccessor accessor);

        public abstract void ClearAllPostAdvancedData();

        public abstract void ValidateAndSaveAllPostAdvancedControls();

        public abstract void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex);

        public abstract void OnFileLoaded(IResultsDoc document);

        public abstract IResultsXmlExporter GetResultsExporter();

        protected abstract void SetStatusValue(string itemName);

        public abstract List<Guid> AllowedVariablesForImport { get; }

        /// <summary>
        /// Each constructed instance adds its own handler to the static server-note event, so every
        /// live instrument receives every note.
        /// </summary>
        protected ThermalInstrument()
        {
            CallbackService.ServerNoteReceived += ServerNoteHandler;
        }

        /// <summary>
        /// Handles only notes whose DataType is "LogResult" and whose NoteName starts with the Log
        /// callback prefix, with non-empty XML. Other notes are ignored.
        /// </summary>
        public void ServerNoteHandler(object sender, serverNoteArgs e)
        {
            if (e.DataType == "LogResult")
            {
                if(e.NoteName.StartsWith(CalroVex.XmlRpc.XmlRpcCallbackEvents.Log))
                {
                    if(!string.IsNullOrEmpty(e.XmlData))
                    {
                        // Deserializes the XML payload into a LogResult; the severity string is
                        // mapped to a NotificationLevel through NotifyRecord.
                        LogResult log = (LogResult)XMLHelper.FromXml(e.XmlData, typeof(LogResult));
                        NotificationLevel level = (NotificationLevel)NotifyRecord.NotifcationLevelFromString(log.severity);

                        // A messageNumber of 0 is replaced by 10000, so a log with number 0 is
                        // reported as 10000 while 42 stays 42. The last argument is true only for
                        // Error level and above.
                        MainAppNotify.NotifyNoDialog(level, (ushort)(log.messageNumber == 0 ? 
                                10000 : log.messageNumber), log.formattedString, null, level >= NotificationLevel.Error);
                    }
                }
            }
        }
        
        public ExperimentHistory.HistoryInfoToolWindow HistoryToolWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Sets and provides access the the StatusBar label 
        /// </summary>
        public IStatusBarLabel StatusbarStatusLabel
        {
            get;
            set;
        }

        /// <summary>
        /// Sets and provides access the the StatusBar scalar progress bar
        /// </summary>
        public IStatusBarProgress StatusbarProgress
        {
            get;
            set;
        }

        public event EventHandler<NewResultsEventArgs> NewResults;

        public event EventHandler<RunStateEventArgs> RunStateChanged;

        /// <summary>
        /// Add and remove do nothing, so subscribers are discarded and this event is never raised.
        /// </summary>
        public event EventHandler<EventArgs> MasterChanged
        {
            add { }
            remove { }
        }
        
        public IResultsFile Results
        {
            get
            {
                return results;
            }
            // Only derived classes can replace the results. NewResults fires only when the new
            // reference differs from the old one and at least one handler is attached.
            protected set
            {
                // Interfaces cannot overload ==, so this is a reference comparison; assigning the
                // same object again raises no event.
                bool valueHasChanged = (value != results);
                results = value;
                if (valueHasChanged && NewResults != null)
                {
                    NewResults(this, new NewResultsEventArgs(results, ResultsDocDefaultViewType.NewFile));
                }
            }
        }

        /// <summary>
        /// Should we be showing the otherwise invalid ViewFactory.TA416 status?
        /// </summary>
        public bool ShowStatus
        {
            get
            {
                // True only in the operator-paused state; any other state, including running or
                // holding, returns false.
                return ( Startup.InstrumentState == ProcedureState.stPausedOperator );
            }
        }

        /// <summary>
        /// Related to the startup dialog.
        /// </summary>
        public virtual void LoadUserStandards()
        {
        }

        public ScalarPool StatusScalars
        {
            // Always returns null; status scalars are not provided through this base.
            get { return null; }
        }

        /// <summary>
        /// The definition of the realtime scalars provider.
        /// </summary>
        public IScalarViewProvider RealTimeScalars
        {
            get;
            protected set;
        }

        public IRealTimeHost RealTimeHost { 
            get;
            set;
        }

        public ToolStrip MainToolStrip
        {
            get;
            protected set;
        }

        /// <summary>
        /// This function implements calibration from the files selected in the HistoryView
        /// </summary>
        /// <param name="type">The calibration type</param>
        /// <seealso cref="IResultsDoc"/>
        public void ImplementCalibrationFromFilesInHistoryView(String type)
        {
            // Looks up the open form by the name "TAHistoryView"; if that form is not open or is
            // hidden, the call does nothing and reports nothing.
            TAHistoryView historyView = System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;

            if (historyView != null && historyView.Visible)
            {
                historyView.ImplementCalibration(type);
            }
        }

        /// <summary>
        /// This function checks whether the files selected in the HistoryView can be transformed with the given type
        /// </summary>
        /// <returns>True if the files can be transformed</returns>
        public bool CanbeTransformedFromFilesInHistoryView([Localizable(false)]string type)
        {
            // Returns false rather than throwing when the history form is absent, hidden or has no
            // selected files.
            TAHistoryView historyView = System.Windows.Forms.Application.OpenForms["TAHistoryView"] as TAHistoryView;
            if (historyView == null || !historyView.Visible) return false;
            string[] fileList = historyView.GetSelectedDataFilePath();
            if (fileList.Length == 0) return false;
            // Copies the selected paths into a List because the CanBeTransformed helpers take a
            // list.
            List<String> filteredList = new List<string>();
            for (int i = 0; i < fileList.Length; i++)
                filteredList.Add(fileList[i]);
            // The type string picks the transform class whose CanBeTransformed check is used; the
            // multiformat result is discarded.
            if (type == "ResultsManagerTZeroCalibrationTransformation")
            {
                bool multiformat;
                return TZeroCalResultsFactory.CanBeTransformed(filteredList, out multiformat);
            }
            else if (type == "ResultsManagerTempCalSetTransformation")
            {
                return TempCalSetTransform.CanBeTransformed(filteredList);
            }
            else if (type == "ResultsManagerTempOnlyCalSetTransform")
            {
                // The temperature-only calibration set is always reported as not transformable.
                return false;
            }
            else if (type == "ResultsManagerTGATempCalSetTransformation")
            {
                return TGATempCalSetTransform.CanBeTransformed(filteredList);
            }
            else if (type == "ResultsManagerHeatCapCalTransformation")
            {
                // Any type string not matched above throws NotImplementedException, so callers
                // must pass one of these five names exactly (case-sensitive).
                return HeatCapCalTransformation.CanBeTransformed(filteredList);
            }
            else throw new NotImplementedException(ThermalResources.Properties.Resources.ThermalInstrument_CanbeTransformedFromFilesInHistoryView_The_transformation_type_is_not_implemented_);
        }

        /// <summary>
        /// Gets whether the instrument is running.
        /// </summary>
        public bool IsRunning
        {
            get
            {
                // Running means operator-paused, running or holding. Stopped and any other state
                // count as not running.
                bool running = (Startup.InstrumentState == ProcedureState.stPausedOperator) 
                    || (Startup.InstrumentState == ProcedureState.stRunning) 
                    || (Startup.InstrumentState == ProcedureState.stHolding);
                return running;
            }
        }
        
        public bool IsOnline
        {
            get
            {
                // Both conditions must hold: the proxy reports a connection for the Startup URL
                // and the offline flag is clear. IsConnected is evaluated first and is always
                // called.
                return TAXmlRpcProxyBase.IsConnected(Startup.GetUrl())
                    && !Startup.InstOffline;
            }
        }
        
        public bool IsMaster
        {
            get
            { 
                // Reflects the startup master flag directly; nothing here changes it.
                return Startup.BeMaster; 
            }
        }
               
        public UserLevels UserLevel
        {
            get
            {
                // Parses the stored text case-insensitively, so "Factory" and "factory" give the
                // same level. Enum.Parse throws if the text matches no UserLevels name.
                return (UserLevels)Enum.Parse(typeof(UserLevels), Startup.UserLevel,true);
            }
            set
            {
                // Stores the enum name, which the getter can parse back.
                Startup.UserLevel = value.ToString();
            }
        }

        /// <summary>
        /// sets/gets the running state.
        /// </summary>
        public RunState RunState
        {
            get
            {
                // RunState and ProcedureState are converted by value, so the two enums must share
                // numeric values for matching states.
                return (RunState)Startup.InstrumentState;
            }
            set
            {
                // Compared as integers; writing the current state does nothing and raises no
                // event.
                if ((int)Startup.InstrumentState != (int)value)
                {
                    // Captured before the write so the event carries the previous and new states,
                    // e.g. stopped to running.
                    RunState oldState = (RunState)Startup.InstrumentState;
                    Startup.InstrumentState = (ProcedureState)value;
                    if (RunStateChanged != null)
                    {
                        RunStateChanged(this, new RunStateEventArgs(oldState, value));
                    }
                }
            }
        }

        #endregion
        #region IInstrument Members specifically for combining functionality of TGA & DSC

        /// <summary>
        /// set/get the instrument busy state
        /// </summary>
        public bool IsBusy
        {
            get
            { 
                // Always false, and the setter discards its value, so busy state is never tracked
                // here.
                return false;
            }
            set
            {
            }
        }

        public string RealTimeStatus
        {
            get
            {
                // A status containing a dot is treated as a key and translated through
                // GetInstString; text without a dot is returned as is.
                string status = iiAccessor.GetStatusValue("InstrumentState");
                if (status.Contains("."))
                {
                    status = Accessor.GetInstString(status);
                }
                return status;
            }
        }

        public string TempReading
        {

            get
            {
                // Get the procedure status code first.
                string tempReading = iiAccessor.GetStatusValue("ProcedureStatus");
                // Read before the offline check; if the values are null, or the instrument is
                // offline, the procedure status text is returned unchanged.
                double[] timeMem = iiAccessor.GetRealTimeValues(Accessor.Startup);

                if (!Accessor.Startup.InstOffline)
                {
                    // The returned int is used directly as the index into the real-time value
                    // array for the temperature signal.
                    int signalIndex = Accessor.RealTimeBlock.SignalList.Contains("Signal.Common.Temperature");
                    if (timeMem != null)
                    {
                        // Readings above 5000 are shown as the not-available text; others are
                        // formatted with the "n" format (two decimals, group separators) and the
                        // degrees-C suffix.
                        if (timeMem[signalIndex] > 5000d)
                        {
                            tempReading = ThermalResources.Properties.Resources.NA + " " + ThermalResources.Properties.Resources.DegreesC;
                        }
                        else
                        {
                            tempReading = timeMem[signalIndex].ToString("n") + " " + ThermalResources.Properties.Resources.DegreesC;
                        }
                    }
                }
                return tempReading;
            }
        }

        public bool CanStartRun
        {
            get
            {
                // Only the stopped state allows a new run; paused or holding states do not.
                return (Startup.InstrumentState == ProcedureState.stStopped);
            }
        }
        
        #endregion
        
        #region IInstrument Read-Only General Member

        public InstrumentType InstrumentType
        {
            get
            {
                // Parses the startup type text case-insensitively; Enum.Parse throws if no
                // InstrumentType name matches.
                return (InstrumentType)Enum.Parse(typeof(InstrumentType), Startup.InstType, true);
            }
        }

        public string NameOnly
        {
            get
            {
                return Startup.InstName;
            }
        }

        public string Name
        {
            get
            {
                // Combines name, dotted IP and port as "Name(IP:Port)", while NameOnly gives just
                // the name.
                return string.Format("{0}({1}:{2})", Startup.InstName, Startup.InstDotIP, Startup.InstPortNo);
            }
        }

        public string SerialNumber
        {
            get
            {
                return Startup.InstSerial;
            }
        }

        public InstStartupInfo Startup
        {
            get;
            set;
        }

        public string Location
        {
            get
            {
                // Falls back to the unknown-location text when Startup is null or its location is
                // empty.
                return (Startup == null || string.IsNullOrEmpty(Startup.InstLocation)) ?
                    ThermalResources.Properties.Resources.ThermalInstrument_Location_Unknown_Location : Startup.InstLocation;
            }
        }

        public IPAddress IPAddress
        {
            get
            {
                // Change inst IP to point to locahost if instrument was found locally
                if (Startup != null && Startup.InstDotIP == "localhost")
                {
                    // The text "localhost" cannot be parsed as an IP, so it is mapped to the IPv4
                    // loopback address.
                    return IPAddress.Parse("127.0.0.1");
                }
                else
                    return (Startup == null || string.IsNullOrEmpty(Startup.InstDotIP)) ?
                        IPAddress.None : IPAddress.Parse(Startup.InstDotIP);
            }
        }
        #endregion

        /// <summary>
        /// The runDoc argument is not read; the run starts from whatever procedure the instrument
        /// holds.
        /// </summary>
        public bool RunTest(IAppDoc runDoc)
        {
            // Clear the autoCal process list if it was not cleared after last auto-cal proc.
            if (iiAccessor.autoCalProcList.Count != 0)
            {
                // Clears leftover auto-calibration steps and type before starting, so an earlier
                // auto-cal sequence cannot carry on into this run.
                iiAccessor.autoCalProcList.Clear();
                iiAccessor.autoCalCurrentType = "";
            }

            // The remote Start result is unboxed to bool; the cast fails if the call returns
            // anything else.
            var ret = (bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cmd.Start", typeof(bool), Startup);
            return ret;
        }
        
        public bool ResumeTest()
        {
            var ret = (bool)TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cmd.Resume", typeof(bool), Startup);
            return ret;
        }

        public bool StopTest(bool stopOnError = false)
        {
            // With stopOnError true nothing is sent and false is returned; with the default false
            // the auto-cal list is cleared, Stop is sent, and true is returned.
            bool proceed = !stopOnError;
            
            if (proceed)
            {
                // Clear the outstanding auto-cal process list so it won't proceed to next step in auto-cal sequence
                iiAccessor.autoCalProcList.Clear();
                TAXmlRpcProxyBase.CallRemoteMethod("Instrument.Cmd.Stop", Startup);
			}
            return proceed;
        }

        /// <summary>
        /// set the visible panes
        /// </summary>
        /// <param name="panes"></param>
        public void SetVisiblePanes(List<string> panes)
        {
        }

        /// <summary>
        /// set the active panes
        /// </summary>
        /// <param name="paneId"></param>
        public void SetActivePane(string paneId)
        {
        }

        /// <summary>
        /// Used for additional setup when the Reatime UI is displayed for the first time
        /// </summary>
        public void OnRealTimePanelDisplayed()
        {            
        }

        /// <summary>
        /// Called when the Realtime UI is closed
        /// </summary>
        public void OnRealTimePanelClosed()
        {
        }

        public virtual void SetInstrumentVariablePreferences(IVariablePreferences preferences)
        {
            // Checks preferences for null before any entries are written.
            CheckParameter.ForNull(preferences);

            // all variables should be converted to minutes
            preferences["Time"] = "minutes";

            // all variable should be converted to strings
            // enumerated variables will be displayed as text even without this but the visible bit
            // will not show up on the Interpreter passed back via the DES
            preferences["style"] = "text";
        }

        #region status notification Handler
        /// <summary>
        /// Reacts to integer status data sets by name. A ResumeButton value of 1 during an
        /// InitialTemperature segment warns and restarts the run. An UpgradeStatus value of 10
        /// closes the connection and marks the instrument offline. Every other change is passed to
        /// SetStatusValue.
        /// </summary>
        protected virtual void OnInstrumentStatusValueChanged(object sender, TADataSet<int>.DataSetValueChangedEventArgs e)
        {
            if (sender is TADataSet<int>)
            {
                TADataSet<int> tempDataSet = (TADataSet<int>)sender;

                string dataSetName = tempDataSet.Name;
                /// work around to display message for imcomplete run
                string programType = string.Empty;
                // The segment type is read only when a segment is running; otherwise programType
                // stays empty and the resume branch cannot match.
                if (Accessor.RunningSegment != null)
                    programType = iiAccessor.GetObjectField("type", Accessor.RunningSegment) as string;
                if ((string.Compare(dataSetName, "ResumeButton", StringComparison.OrdinalIgnoreCase) == 0)
                    && (tempDataSet.value == 1) && (programType == "InitialTemperature"))
                {
                    // The warning box is shown before RunTest, so the run restarts only after the
                    // user dismisses it.
                    TAMessageBox.Show(App.MainForm, ThermalResources.Properties.Resources.StatusChangeResumeTitle,
                        ThermalResources.Properties.Resources.StatusChangeResumeMessage, MessageBoxIcon.Warning);
                    this.RunTest(null);
                }
                /// When firmware downgrading, need to close reatime TCP connection before running /flashing firmware
                else if ((string.Compare(dataSetName, "UpgradeStatus", StringComparison.OrdinalIgnoreCase) == 0)
                   && (tempDataSet.value == 10))
                {
                    // The connection is closed before the offline flag is set, and the message is
                    // shown last.
                    CloseConnection();
                    Startup.InstOffline = true;
                    TAMessageBox.Show(App.MainForm, ThermalResources.Properties.Resources.StatusChangeFirmwareUpgradeTitle,
                        ThermalResources.Properties.Resources.StatusChangeFirmwareUpgradeText, MessageBoxIcon.Stop);
                }
                else
                {
                    // Any other data set name, or a matching name with a different value, is
                    // forwarded to the derived class.
                    SetStatusValue(dataSetName);
                }
            }
        }
        #endregion

        #region Cmdconsumer Interface

        /// <summary>
        /// An indication that this is an inherently a single instance only design
        /// </summary>
        public bool SingleInstanceOnly { get { return true; } }

        #endregion

        #region IToolWindowProvider Members

        /// <summary>
        /// Decides which context panes this instrument owns. Experiments is always shown;
        /// Calibration needs the instrument online and the calibrate setting enabled for the
        /// current user; History needs IsOnline true; Diagnostics needs this object to implement
        /// IDiagnosticsProvider and the app user level to be at or below factory. Script and any
        /// unlisted key return false.
        /// </summary>
        public bool ShouldShowContext(string contextKey)
        {
            bool ownsPane = false;
            switch (contextKey)
            {
                case "Experiments":
                    ownsPane = true;
                    break;
                case "Calibration": //show it when the instrument is online
                    ownsPane = 
                        this.IsOnline &&
                        App.Guardian.CurrentUser.IsEnabled(CalroVex.Common.PublicInterfaces.Guardian.SettingConstants.CalibrateInstrumentSetting);
                    break;
                case "History":
                    ownsPane = 
                        this.IsOnline &&
                        (this.IsOnline || iJeffHelper.IsWindow7OrGreater ||
                        ExperimentHistory.ProcedureHistoryAccessor.HasOfflineHistory(Accessor));
                    break;
                case "Diagnostics":
                    ownsPane = 
                        this is IDiagnosticsProvider &&
                        App.UserLevel <= UserLevels.factory;
                    break;
                case "Script":
                    ownsPane = false;
                    break;
            }
            return ownsPane;
        }

        public bool IsPaneOwnerDrawn(string contextKey)
        {
            // Every pane this instrument shows is also one it draws itself, so both questions
            // share one answer.
            return ShouldShowContext(contextKey);
        }

        /// <summary>
        /// Created an instrumnent object remotely
        /// </summary>
        /// <param name="container">The control that need to be set as the parent</param>
        /// <param name="contextKey">Object name to be created</param>
        /// <param name="addedByOwner"></param>
        /// <param name="toolStrip"></param>
        /// <returns>Reutrn the object</returns>
        public object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            // With a null container the method returns null with no tool strip and addedByOwner
            // false.
            object control = null;
            toolStrip = null;
            addedByOwner = false;
            if (container != null)
            {
                Type t, obj_type;
                switch (contextKey)
                {
                    case "Experiments":
                        // Experiments and History panes are created remotely by name, and their
                        // tool strips are fetched as named properties of the new object;
                        // addedByOwner is true only for these two.
                        control = CreateInstrumentObject(container as Control, "SequenceView", out t, null);
                        toolStrip = GetObjectProperty(control, t, "toolStripExperiments", out obj_type);
                        addedByOwner = true;
                        break;
                    case "History":
                        control = CreateInstrumentObject(container as Control, "HistoryView", out t, null);
                        toolStrip = GetObjectProperty(control, t, "toolStripHistory", out obj_type);
                        addedByOwner = true;
                        break;
                    case "Calibration":
                        // Calibration and Diagnostics return existing panels, so addedByOwner
                        // stays false and no tool strip is supplied; an unlisted key returns null.
                        control = (this as ICalibrationProvider).CalibrationFilePanel;
                        break;
                    case "Diagnostics":
                        if (this is IDiagnosticsProvider)
                        {
                            control = (this as IDiagnosticsProvider).DiagnosticsFilePanel;
                        }
                        break;
                }
            }
            return control;
        }

        #endregion

        #region IDocViewApp Members

        public bool BeforeCloseDocument(IAppDoc document)
        {
            // Defers entirely to AllowCloseDocument.
            return AllowCloseDocument(document);
        }

        public bool AllowCloseDocument(IAppDoc document)
        {
            // Every document may close except the Experiments context and the Calibration document
            // named "General", which return false.
            bool validClose = true;

            // don't ask user about resaving places we don't keep track of the state
            if (document.Context == "Experiments" || (document.Context == "Calibration" && document.FileName == "General"))
            {
                validClose = false;
            }

            return validClose;
        }

        public bool CanCloseApp()
        {
            return  true;
        }

        public void BeforeSaveDocument(IAppDoc document)
        {
        }
        
        public void AfterSaveDocument(IAppDoc document)
        {
        }

        #endregion

        #region IInstrumentAutomation Members

        /// <summary>
        /// Instrument specific implementations of automatic import
        /// </summary>
        /// <returns></returns>
        public virtual IResultsFile CreateResultsFileForImport()
        {
            // Throws unless a derived class overrides it.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the procedure and ramp types
        /// </summary>
        /// <param name="step"></param>
        /// <param name="variables"></param>
        public virtual void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            // Throws unless a derived class overrides it.
            throw new NotImplementedException();
        }

        #endregion
        
        #region INavigationProvider Members

        public bool LastRunSucceeded { get; set; }

        /// <summary>
        /// Only the ProcedureSequence command is acted on. It switches the app to the Experiments
        /// context, clears LastRunSucceeded, starts loading the sequence file named in the
        /// parameter, and leaves automation suspended by returning resetAutomationSuspended false.
        /// Every other command only sets resetAutomationSuspended true. The returned error text is
        /// always empty.
        /// </summary>
        public string HandleAutomation(AutomationCommand commandToProcess, 
            IAppDoc activeDoc, out bool resetAutomationSuspended)
        {
            string errorMessage = string.Empty;
            resetAutomationSuspended = true;
            
            if (commandToProcess.CommandMatch("ProcedureSequence"))
            {
                ((IDocViewApp)MainApp.App).CurrentContext = "Experiments";
                // Cleared before the sequence starts so a result from an earlier run is not read
                // as this run's outcome.
                LastRunSucceeded = false;
                AutomationLoadAndRunSequence(commandToProcess.Parameter);
                resetAutomationSuspended = false;
            }
            return errorMessage;
        }

        /// <summary>
        /// Returns true for ProcedureSequence even when validation fails, so callers must check
        /// errorMessage as well; other commands return false with an empty message.
        /// </summary>
        public bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc,
            out string errorMessage)
        {
            var handled = false;
            errorMessage = string.Empty;

            if (commandToValidate.CommandMatch("ProcedureSequence"))
            {
                // The online and idle check comes first, so an offline instrument reports that
                // error even when the file is also missing.
                if (!IsOnline || IsRunning)
                {
                    errorMessage = "Instrument must be online and idle to load and run sequence";
                }
                else if (!File.Exists(commandToValidate.Parameter))
                {
                    errorMessage = string.Format("The sequence file {0} does not exist.", commandToValidate.Parameter);
                }

                handled = true;
            }
            return handled;
        }

        /// <summary>
        /// Joins a non-empty message onto the existing text with a newline: ("b", "a") gives
        /// "a\nb", ("b", "") gives "b", and an empty message returns the existing text unchanged.
        /// </summary>
        private static string AppendErrorMessage(string message, string errorMessages)
        {
            string result = errorMessages;
            if (!string.IsNullOrEmpty(message))
            {
                if (result.Length > 0)
                {
                    result += "\n";
                }
                result += message;
            }
            return result;
        }

        /// <summary>
        /// Loads and runs a TA sequence file through the VDP InterpreterFactory
        /// </summary>
        /// <param name="fileName">full path of the file to load</param>
        protected virtual void AutomationLoadAndRunSequence(string fileName)
        {

        }
        #endregion
        #region ISupportUnitPrefOverrides Members

        /// <summary>
        /// Return a list of overrides as ConverterOverride objects.
        /// </summary>
        /// <returns></returns>
        public List<ConverterOverride> GetUnitsPrefOverride()
        {
            // Reads the override list from an embedded resource in this assembly, using the full
            // manifest name shown, and passes the stream to the converter manager to build the
            // list.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            Stream stream = assembly.GetManifestResourceStream("CalroVex.Thermal.Discovery.ThermalGeneral.ConverterOverrideList.xml");
            return ConverterManager.Instance.GetConverterOderList(stream);
        }

        #endregion
    }
}
