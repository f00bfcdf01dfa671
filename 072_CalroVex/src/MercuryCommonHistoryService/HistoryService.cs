using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.ServiceProcess;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using System.Data.OleDb;

using Microsoft.Win32;
using Microsoft.Search.Interop;


using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.CppDlls.HistoryListen.Interop;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonApplicationService;

using CalroVex.ThermalResources.Properties;
using CalroVex.ThermalResources;
using CalroVex.Utils;
using System.Windows.Data;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.MercuryCommonHistoryService
{
    /// <summary>
    /// Provides access and controls for the System History, a list of all procedures/experiments run on the instrument..
    /// </summary>
    internal class HistoryService : SelfService<IHistoryService>, IHistoryService, IInstrumentTypeCheck, _IListenerEvents
    {
        /// <summary>
        /// Notification codes passed to the notification service and logger; callers outside this
        /// class may rely on these numbers.
        /// </summary>
        private const ushort HistoryWarningCode = 1180;
        private const ushort HistoryStartFailedCode = 2048;
        private const ushort HistoryUnavailableCode = 1039;

        protected INotificationService NotificationService { get; set; }

        protected IMercuryInstrument InstrumentService { get; set; }


        protected IApplicationService ApplicationService { get; set; }

        protected bool HasAttributeErrors { get; set; }

        private int _cookie;
        private IListener _listener;
        /// <summary>
        /// Bound to the UI and filled from the worker thread and from COM callbacks; every change
        /// is synchronized on _lock.
        /// </summary>
        private readonly ObservableCollection<Record> _collection = new ObservableCollection<Record>();
        private List<string> PropertyList { get; set; }
        public MercuryInstrumentTypes _instrumentType;

        // Internally track instrument type names, the database is case sensitive and we need to let the user search for "old" instrument type names 
        private readonly List<List<string>> _instrumentTypeNames = new List<List<string>>
        {
            new List<string>() { "DSC3500", "DSC2500", "DSC250", "DSC25", "DSC25P", "DSC2500M", "DSC250M", "DSC25M", "Mercury DSC", "MercuryDSC", "MercuryDSCMultiSample" , "X3DSC", "X3 DSC"},
            new List<string>() { "TGA5500", "TGA550", "TGA55", "Mercury TGA", "MercuryTGA" },
            new List<string>() { "SDT650", "Mercury SDT", "MercurySDT" },
            new List<string>() { "HP-TGA750", "HP-TGA75", "HPTGA", "Rubo TGA","RuboTga" ,"RuboTGA", "Mercury Nano"},
            new List<string>() { "TMA450", "TMA450EM",  "Mercury TMA" },
            new List<string>() { "AR1500EX", "AR2000EX" , "ARG2", "Discovery HR-1", "Discovery HR-2", "Discovery HR-3", },
            new List<string>() { "AresG2" , "RSAG2", "NGDMA"},
        };

        private readonly object _lock = new object();

        #region Public events

        /// <summary>
        /// The history event.
        /// </summary>
        public event HistoryEventHandler HistoryEvent;

        #endregion

        #region Constructor


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="notificationService">The notification service object</param>
        /// <param name="instrumentService">The IMercuryInstrument object.</param>
        /// <param name="applicationService">The IApplicationService object for handling DLL's as streams.</param>
        public HistoryService(INotificationService notificationService, IMercuryInstrument instrumentService, IApplicationService applicationService)
        {
            // All three services are required; a null argument throws before the data folder is
            // touched.
            NotificationService = notificationService ?? throw new ArgumentNullException("notificationService");
            InstrumentService = instrumentService ?? throw new ArgumentNullException("instrumentService");
            ApplicationService = applicationService ?? throw new ArgumentNullException("applicationService");
            var root = @"C:\ProgramData\CalroVex\TRIOS\Data";
            if (!Directory.Exists(root))
            {
                Directory.CreateDirectory(root);
            }

            // Clears NotContentIndexed on the data folder and everything below it so Windows
            // Search indexes the result files; without this the history query can miss them.
            AttributeAssistant.Update(root,
                                      FileAttributes.NotContentIndexed,
                                      AttributeAssistant.Action.CLEAR,
                                      true,
                                      HandleError);
            // HandleError sets this flag during the update above, so checking it here tells
            // whether any entry failed.
            if(HasAttributeErrors)
            {
                NotificationService.LogWarningMessage(HistoryWarningCode,
                                                      thermalString.WarningHistoryIndexingUnableToSetIndexing,
                                                      true,
                                                      null);            
            }
            // Lets WPF bindings read Collection while other threads change it, provided those
            // threads lock on _lock.
            BindingOperations.EnableCollectionSynchronization(Collection, _lock);
            PropertyList = BuildProperyList();
        }

        #endregion

        #region AttributeAssistant Handling

        /// <summary>
        /// Records that the indexing attributes could not be updated and logs the reason.
        /// </summary>
        /// <param name="e">The exception raised while updating the attributes.</param>
        protected void HandleError(Exception e)
        {
            // Sets a sticky flag that stays true for the life of the service once any entry fails.
            HasAttributeErrors = true;
            if (e is UnauthorizedAccessException)
            {
                NotificationService.LogWarningMessage(HistoryWarningCode,
                                                      thermalString.WarningHistoryIndexingPermissionException,
                                                      false,
                                                      e);
            }
            else
            {   // Log any other failure and move on
                NotificationService.LogWarningMessage(HistoryWarningCode,
                                                      thermalString.WarningHistoryIndexingException,
                                                      false,
                                                      e);
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// This object allows us to have a single collection that can be bound to a data source, e.g. our ListView's.ItemSource
        /// </summary>
        public ObservableCollection<Record> Collection => _collection;

        /// <summary>
        /// Returns true if the instrument connection state is Connected or PermanentlyDisconnected
        /// </summary>
        /// <returns>True if the instrument connection state is Connected or PermanentlyDisconnected</returns>
        protected bool IsOnline => InstrumentService.ConnectionState == InstrumentConnectionState.CONNECTED || InstrumentService.ConnectionState == InstrumentConnectionState.PERMANENTLY_DISCONNECTED;

        /// <summary>
        /// Gets or sets the logger delegate.
        /// </summary>
        public IMercuryInstrumentLogDelegate LoggerDelegate { get; set; }

        #endregion

        #region Private and Protected Methods

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="lr">A list of records to add.</param>
        protected void AddRecords(List<Record> lr)
        {
            if (null == lr)
            {
                return;
            }
            foreach (var r in lr)
            {
                // Each Add raises a separate CollectionChanged notification.
                lock (_lock) Collection.Add(r);
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="workid">The work id of the new item to add based.</param>
        public void Add(uint workid)
        {
            // Fetches just the one indexed item with this workid and appends whatever the query
            // returns, possibly nothing.
            var lr = CalroVex.MercuryCommonHistoryService.Search.ExecuteQuery(CalroVex.MercuryCommonHistoryService.Search.BuildQuery(workid, PropertyList));
            AddRecords(lr);
        }

        /// <summary>
        /// Removes an item to the collection based on the workid.
        /// </summary>
        /// <param name="workid">The work id of the new item to remove.</param>
        public void Remove(uint workid)
        {
            Console.WriteLine(workid);

            // Walks backwards so RemoveAt does not shift items that are still to be checked;
            // removes every entry with a matching workid.
            lock (_lock)
            for (int i = Collection.Count - 1; i >= 0; i--)
            {
                if (Collection[i].WorkId == workid)
                {
                    Collection.RemoveAt(i);
                }
            }
        }

        #endregion

        #region Public Methods.

        /// <summary>
        /// Disposes this object and endlistens the history service based on the instrument type provided by the instrument service.
        /// </summary>
        public override void Dispose()
        {
            // Stops the COM callbacks before sync is disabled, so no more indexing events touch
            // the collection.
            EndListen(ref _listener, ref _cookie);
            BindingOperations.DisableCollectionSynchronization(Collection);
        }

        /// <summary>
        /// Initializes an this instance of a HistoryService object based on the instrument type and begins listening to potential call-backs from the COM object listener.
        /// </summary>
        /// <param name="instrumentType">The instrument type to display based on the methods "InstrumentTypeNames" function.</param>
        public void Initialize(MercuryInstrumentTypes instrumentType)
        {
            _instrumentType = instrumentType;
            // Search and listener setup run off the calling thread because the service wait and
            // the index query can block.
            var t = new Thread(InitWorker);
            try
            {
                t.Start();
            }
            catch (Exception e)
            {
                // Failures to start the thread are not reported while a debugger is attached.
                if (Debugger.IsAttached)
                {
                    return;
                }
                NotificationService.LogErrorMessage(HistoryStartFailedCode,
                                                    thermalString.HistoryStartFailed,
                                                    false,
                                                    e);
            }
        }

        /// <summary>
        /// Returns a list of strings of instrument types.
        /// </summary>
        /// <param name="type">Which instrument type the user has selected.</param>
        /// <returns>The instrument type's string names.</returns>
        public IList<string> InstrumentTypeNames(MercuryInstrumentTypes type) => _instrumentTypeNames[(int)type];

        /// <summary>
        /// Applies an action to the given records by raising the history event for supported actions.
        /// </summary>
        /// <param name="action">The action to apply.</param>
        /// <param name="records">The records the action applies to.</param>
        public void ApplyAction(Actions action, List<Record> records)
        {
            // Pass it to master view model, and x3 master view model
            switch (action)
            {
                // Only these actions are forwarded to HistoryEvent subscribers; any other action
                // is ignored without a signal.
                case Actions.CreateExperimentWithSameSample:
                case Actions.CreateSemExperimentWithSameSample:
                case Actions.LoadProcedure:
                case Actions.LoadSemProcedure:
                case Actions.LoadResults:
                case Actions.LoadSemResults:
                case Actions.CopyProcedureToNewExperiment:
                    {
                        HistoryEvent?.Invoke(action, records);
                    }
                    break;
            }
        }

        /// <summary>
        /// Determines if the user is an admin; returning true if they are, or false otherwise. 
        /// </summary>
        /// <returns>True if user is an Admin, otherwise false.</returns>
        public bool IsUserAdministrator()
        {
            // Any failure while reading the identity counts as not an administrator.
            var isAdmin = false;
            WindowsIdentity user = null;
            try
            {
                user = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(user);
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (UnauthorizedAccessException)
            {
                isAdmin = false;
            }
            catch (Exception)
            {
                isAdmin = false;
            }
            finally
            {
                // The identity holds a token handle, so it is disposed even when the role check
                // throws.
                if (null != user)
                {
                    user.Dispose();
                }
            }

            return isAdmin;
        }

        /// <summary>
        /// Displays a warning to the user that the History feature is unavailable because the
        /// search service could not be used.
        /// </summary>
        protected void NotifyUnavailable()
        {
            // Requires LoggerDelegate to be assigned; a null value throws NullReferenceException
            // here.
            LoggerDelegate.Warning(HistoryUnavailableCode,
                                   Resources.HistoryUnavailableSearchService,
                                   true,
                                   null);
        }

        /// <summary>
        /// Makes sure the Windows Search service (WSearch) is running, starting it if needed and
        /// waiting at most 15 seconds; throws if it is still not running after that.
        /// </summary>
        protected void TryWSS()
        {
                // ensure service is up and running
                using (var wsearch = new ServiceController("WSearch"))
                {
                    if (wsearch.Status != ServiceControllerStatus.Running)
                    {
                        NotificationService.LogDebugMessage("History: WSearch Service not seen as running.  Attempting to start the service", false, null);
                        wsearch.Start();
                        // WaitForStatus throws System.ServiceProcess.TimeoutException when the 15
                        // seconds pass, so in that case the check below is not reached.
                        wsearch.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, 15));  // This could be a problem if user is slow to respond to a system level dialog asking if it is ok to proceed
                    }
                    if (wsearch.Status != ServiceControllerStatus.Running)
                    {
                        NotificationService.LogDebugMessage("History: WSearch Service still not seen as running after starting and waiting 15 seconds.  Throwing exception", false, null);
                        throw new Exception();
                    }

                }

        }
        /// <summary>
        /// Loads every indexed file whose name ends in .tri; any failure is logged and turned into
        /// a plain Exception, so the original cause is dropped.
        /// </summary>
        protected void TryQuery()
        {
            try 
            {   
                NotificationService.LogDebugMessage("History: Query Windows Search for .tri files and custom column properties", false, null);
                var lr = CalroVex.MercuryCommonHistoryService.Search.ExecuteQuery(CalroVex.MercuryCommonHistoryService.Search.BuildQuery(".tri", PropertyList));
                AddRecords(lr);
            }
            catch
            {
                NotificationService.LogDebugMessage("History: Exception thrown when querying Windows Search for .tri files and custom column properties", false, null);
                throw(new Exception());
            }

        }
        /// <summary>
        /// Searches for .TRI files and displays based on the properties defined in the PropertyList.
        /// </summary>
        protected void Search()
        {
            // A stopped search service throws out of Search before any query runs.
            TryWSS();
            // With a debugger attached the full index query is skipped, so the initial list stays
            // empty.
            if (Debugger.IsAttached)
            {
                return;
            }
            try
            {
                TryQuery();
            }
            catch (Exception e)
            {
                if (Debugger.IsAttached)
                {
                    throw;
                }
                // The registration message below is shown only on 64-bit Windows version 6 or
                // later; elsewhere the exception passes on unchanged.
                if (false == Environment.Is64BitOperatingSystem || Environment.OSVersion.Version.Major < 6)
                {
                    throw;
                }
                // The search components are not registered, notify the user how to fix the problem
                if (ApplicationService.AppMainWindowHandle == IntPtr.Zero)
                {
                    // Happens when ran by the perf tool
                    return;
                }                NotificationService.LogDebugMessage("History: TryQuery threw exception, notifying user to reinstall trios", false, e);
                TAMessageBox.Show(Resources.HistoryNotRegisteredContent, Resources.HistoryNotRegistered, MessageBoxIcon.Hand, "");
                throw;
            }
        }



        /// <summary>
        /// If the string matches any instrument type name, it will return it's equivalent enum type.
        /// </summary>
        /// <param name="name">The instrument type string.</param>
        /// <returns>Null if the string is not a valid instrument type name, otherwise the corresponding instrument type.</returns>
        public MercuryInstrumentTypes? FromInstrumentTypeName(string name)
        {
            MercuryInstrumentTypes? type = null;

            // Returns the first enum value whose name list contains name exactly, case included,
            // so the same string in two lists maps to the earlier value.
            foreach (MercuryInstrumentTypes t in Enum.GetValues(typeof(MercuryInstrumentTypes)).Cast<MercuryInstrumentTypes>())
            {
                if (InstrumentTypeNames(t).Contains(name))
                {
                    type = t;
                    break;
                }
            }

            return type;
        }

        /// <summary>
        /// Returns true if the instrument type is a thermal type.
        /// </summary>
        /// <param name="type">The instrment type to query</param>
        /// <returns>True if thermal, else false.</returns>
        public bool IsThermal(MercuryInstrumentTypes? type)
        {
            // Relies on every thermal type having a lower enum value than AR_RHEOMETER; the enum
            // order defines the split.
            return null != type && type < MercuryInstrumentTypes.AR_RHEOMETER;
        }

        /// <summary>
        /// Returns true if the instrument type is a rheometer.
        /// </summary>
        /// <param name="type">The instrument type to query.</param>
        /// <returns>True of rheometer, else false.</returns>
        public bool IsRheology(MercuryInstrumentTypes? type)
        {
            // Every value from AR_RHEOMETER upward counts as rheology; null counts as neither
            // thermal nor rheology.
            return null != type && type >= MercuryInstrumentTypes.AR_RHEOMETER;
        }

        /// <summary>
        /// Returns true if the instrument type is a tma.
        /// </summary>
        /// <param name="type">The instrument type to query.</param>
        /// <returns>True of TMA, else false.</returns>
        public bool IsTma(MercuryInstrumentTypes? type)
        {
            return null != type && MercuryInstrumentTypes.TMA == type;
        }

        /// <summary>
        /// Returns true if the instrument models is an x3.
        /// </summary>
        /// <param name="type">The instrument model to query.</param>
        /// <returns>True if X3, else false.</returns>
        public bool IsX3(MercuryInstrumentModels? type)
        {
            return (null != type && MercuryInstrumentModels.X3DSC == type);
        }

        /// <summary>
        /// Takes the string representation of an instrument type and if it matches, returns true.
        /// </summary>
        /// <param name="s">The instrument type string.</param>
        /// <param name="type">The instrument type string to evaluate.</param>
        /// <returns>True if the instrument type string matches the type.</returns>
        public bool StringMatchesRheoType(string s, InstrumentGeneral.InstrumentType type)
        {
            // Comparisons are case-insensitive: for example, "ARES_G2" matches a type whose
            // ToString is "ares_g2".
            if (string.IsNullOrEmpty(s))
            {
                return false;
            }

            // Case insensitive
            var c = s.ToLower();

            if (c == type.ToString().ToLower())
            {
                return true;
            }

            // A model also matches the names of lower models in its range; for example,
            // DISCOVERY_HR3 accepts "discovery hr-1", "hr-2" and "hr-3".
            if (InstrumentGeneral.InstrumentType.DiscoveryHR1 == type)
            {
                if (c == "Discovery HR-1".ToLower())
                {
                    return true;
                }
            }

            if (InstrumentGeneral.InstrumentType.DiscoveryHR2 == type)
            {
                if (c == "Discovery HR-1".ToLower() || c == "Discovery HR-2".ToLower())
                {
                    return true;
                }
            }

            if (InstrumentGeneral.InstrumentType.DiscoveryHR3 == type)
            {
                if (c == "Discovery HR-1".ToLower() || c == "Discovery HR-2".ToLower() || c == "Discovery HR-3".ToLower())
                {
                    return true;
                }
            }

            if (InstrumentGeneral.InstrumentType.DiscoveryHR10 == type)
            {
                if (c == "Discovery HR10".ToLower())
                {
                    return true;

                }
            }

            if (InstrumentGeneral.InstrumentType.DiscoveryHR20 == type)
            {
                if (c == "Discovery HR10".ToLower() || c == "Discovery HR20".ToLower())
                {
                    return true;
                }
            }

            if (InstrumentGeneral.InstrumentType.DiscoveryHR30 == type)
            {
                if (c == "Discovery HR10".ToLower() || c == "Discovery HR20".ToLower() || c == "Discovery HR30".ToLower())
                {
                    return true;
                }
            }

            // For AR_DMA, any string that contains "dma" matches.
            if (InstrumentGeneral.InstrumentType.AR_DMA == type)
            {
                if (c.Contains("dma"))
                {
                    return true;
                }
            }

            if (InstrumentGeneral.InstrumentType.DISCOVERY_HR_DMA == type)
            {
                if (c == "Discovery Core".ToLower())
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles the initial update of the system history, as well as instantiating this object as a listener for when new items are added to the history.
        /// </summary>
        private void InitWorker()
        {
            // Clearing first means a second Initialize starts from an empty list rather than
            // adding duplicates.
            lock (_lock) Collection.Clear();

            try
            {
                Search();

                // The listener is set up only after the initial query, so items indexed between
                // the two steps are not picked up until a later event for them arrives.
                if (!BeginListen(out _listener, out _cookie))
                {
                    HandleBeginListenFailure();
                }

            }
            catch
            {
                HandleBeginListenFailure();
            }

        }

        /// <summary>
        /// The user is warned only when no debugger is attached.
        /// </summary>
        private void HandleBeginListenFailure()
        {
            if (Debugger.IsAttached)
            {
                return;
            }
            NotifyUnavailable();
        }

        // Builds the list of Windows Search properties queried for each history record
        protected List<string> BuildProperyList()
        {
            return new List<string>() 
            {
                "workid",
                "System.Filename",
                "CalroVex.TRIOS.Datetime",
                "CalroVex.TRIOS.InstrumentType",
                "CalroVex.TRIOS.ProjectName",
                "CalroVex.TRIOS.Comments",
                "CalroVex.TRIOS.Operator",
                "CalroVex.TRIOS.SampleName",
                "CalroVex.TRIOS.ProcedureName",
                "CalroVex.TRIOS.Mode",
                "CalroVex.TRIOS.TestType",
                "CalroVex.TRIOS.PanType",
                "CalroVex.TRIOS.SamplePanNumber",
                "CalroVex.TRIOS.InstrumentSerial",
                "CalroVex.TRIOS.InstrumentName",
                "CalroVex.TRIOS.Segments",
                "CalroVex.TRIOS.RheologyGeometery",
                "CalroVex.TRIOS.Ticks",
                "CalroVex.TRIOS.Probe",
                "CalroVex.TRIOS.SamplePanNumberB",
                "CalroVex.TRIOS.SamplePanNumberC",
            };
        }


        /// <summary>
        /// Instantiates the HistoryListenClass COM object, connects the IIstener object to this instance, and begins listening for property change events.
        /// </summary>
        /// <param name="listener">The IListener object outparam that represenst the COM object call-back.</param>
        /// <param name="cookie">The cookie of the connection point (used to release the connection point).</param>
        /// <returns>Returns true if the IListener was able to BeginListening, false otherwise.</returns>
        protected bool BeginListen(out IListener listener, out int cookie)
        {
            NotificationService.LogDebugMessage("History: Begin listening for windows search changes for updating on new entries.", false, null);
            listener = null;
            cookie = -1;
            try
            {

                // Checking the registry first turns an unregistered listener into a false return
                // and not a COM activation exception.
                if (CheckIfComClassIsRegistered(new Guid("76C1C533-01F6-45AC-9F4E-B22A77566F02")))
                {

                    listener = (Listener)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("76C1C533-01F6-45AC-9F4E-B22A77566F02")));
                    // grab connection point and advise the callback object
                    GetConnectionPoint(listener).Advise(this, out cookie);
                    // begin listening for indexing events
                    listener.BeginListen();
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch(Exception eg)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    throw;
                }

                // With no main window, as in headless runs, the failure returns false, so
                // InitWorker still shows the unavailable warning.
                if (ApplicationService.AppMainWindowHandle == IntPtr.Zero)
                {
                    // ran by perf tool
                    return false;
                }NotificationService.LogDebugMessage("History: BeginListening threw exception, notifying user to reinstall trios", false, eg);
                TAMessageBox.Show(Resources.HistoryNotRegisteredContent, Resources.HistoryNotRegistered, MessageBoxIcon.Hand, "");
                throw;
            }



        }


        private static bool CheckIfComClassIsRegistered(Guid comClassId)
        {
            // Looks under HKEY_CLASSES_ROOT\CLSID\{guid} in braced "B" form; the key only has to
            // exist for the class to count as registered.
            using (var comClassIdKey = Registry
                                       .ClassesRoot
                                       .OpenSubKey(@"CLSID\" + comClassId.ToString("B", CultureInfo.InvariantCulture),
                                                   RegistryKeyPermissionCheck.ReadSubTree))
            {
                return comClassIdKey != null;
            }
        }

        /// <summary>
        /// Ends listening to COM objects and sets the cookie to invalid.
        /// </summary>
        /// <param name="listener">The listener object in the call-back table.</param>
        /// <param name="cookie">The cookie associated with the connection point unadvise.</param>
        protected void EndListen(ref IListener listener, ref int cookie)
        {
            // Does nothing when listening never started, so Dispose can be called safely in that
            // case.
            if (null == listener)
            {
                return;
            }
            // Stops the listener and unadvises before releasing the COM object, since both calls
            // still need the live object.
            listener.EndListen();
            GetConnectionPoint(listener).Unadvise(cookie);
            Marshal.ReleaseComObject(listener);
            listener = null;
            cookie = -1;
        }

        /// <summary>
        /// Gets the connection point.
        /// </summary>
        /// <param name="listener"> The listener interface being pointed to.</param>
        /// <returns> The IConnectionPoint object.</returns>
        protected System.Runtime.InteropServices.ComTypes.IConnectionPoint GetConnectionPoint(IListener listener)
        {
            // Interface ID of the _IListenerEvents callback interface that this service
            // implements.
            var iid_IListenerEvents = new Guid("FB1ED24B-67A2-4EC0-B8EB-6E3B5D4CF4ED");
            System.Runtime.InteropServices.ComTypes.IConnectionPoint inst;
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)_listener).FindConnectionPoint(ref iid_IListenerEvents, out inst);
            return inst;
        }

        private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            return attributes & ~attributesToRemove;
        }

        #endregion

    }
}
