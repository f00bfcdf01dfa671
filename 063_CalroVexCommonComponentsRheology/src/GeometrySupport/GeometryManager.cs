using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General.DataExport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Wizard;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.Rheology.Common.RheologyGeneral;
using CalroVex.Rheology.Common.RheologyGeneral.GeometrySupport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.RheologyGeneral.GeometrySupport
{
    /// <summary>
    /// Class managing geometries for Rheology related applications.
    /// </summary>
    public partial class GeometryManager : DockCntrlBase, IGeometryManager, ICmdConsumer, ITransactionable
    {
        #region Fields

        /// <summary>
        /// Key string of the geometry manager window
        /// </summary>
        public const string KeyStr = "Geometries";

        /// <summary>
        /// Sub directory holding the geometries
        /// </summary>
        public const string GeometrySubDirectory = "Geometry";

        /// <summary>
        /// Settings sub key holding the last selected geometry
        /// </summary>
        public const string LastGeometrySubKey = "LastGeometry";

        /// <summary>
        /// Maximum number of entries in the recent list
        /// </summary>
        protected const int MaxRecentListCount = 10;

        private const string DefaultSubDirectory = "Default";

        private const long GeometryDirectoryOptionKey = 32768L;

        private readonly TransactedEventsManager _events;
        private bool _isActiveGeometryCalibrating;
        private bool _addingNewGeometry;
        private bool _ignoreSelectionChange;
        private bool _contextMenuInitialized;
        private ITransactionManager _transactionManager;
        private GeometryCodingTable _geometryCodingTable;
        private readonly FileSystemWatcher _directoryWatcher;
        private readonly IGeometryDocLoader _geometryDocLoader;
        private readonly List<IGeometryDoc> _geometries = new List<IGeometryDoc>();
        private int _activeGeometryIndex = -1;
        private int _localSelectedGeometryIndex = -1;
        private bool _doRaiseEvents = true;
        private object _key = new object();

        #endregion

        #region Initialization
        /// <summary>
        /// Constructor
        /// </summary>
        public GeometryManager() : this(new GeometryDocLoader())
        {
        }
        #endregion

        Boolean _restApiFillListPending;
        System.Windows.Forms.Timer _restApiFillListDebounceTimer;

        #region Constructors
        /// <summary>
        /// Parameterized Constructor intended to be used by sub classes intended to provide
        /// a subclass-specific geometry document loader.
        /// </summary>
        /// <param name="geometryDocLoader">Subclass loader.</param>
        public GeometryManager(IGeometryDocLoader geometryDocLoader)
            : base(KeyStr)
        {
            // A null loader is accepted here. Any later load call goes through it.
            _geometryDocLoader = geometryDocLoader; // Don't check for null, null is valid

            // While set, selection is not expected to open transactions. It is cleared at the end
            // of the constructor on every path.
            Initializing = true; // suppress transactions until selection has occurred

            DisposeOnToolWindowClosed = false;

            Title = Resources.GeometryManagerTitle;
            DockSize = new Size(180, 240); // Go wide enough for our standard sample clips
            DockPref = ActiproSoftware.UIStudio.Dock.DockOperationType.DockToRightOfTargetOrPane;
            ImageName = nameof(GeometryManager);

            InitializeComponent();

            _events = new TransactedEventsManager(this);
            TransactionManager = new TransactionManager();

            // Watch for deleted files in the exported geometry directory
            if (MainApp.App is IHasInstrument && (MainApp.App as IHasInstrument)?.Instrument is IInstrumentGeometry app)
            {
                var geometryDirectory = app.GetGeometryDirectory();
                if (!Directory.Exists(geometryDirectory))
                {
                    try
                    {
                        Directory.CreateDirectory(geometryDirectory);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 39007, ex.Message, ex);

                        // Allow the app to continue to load even if we will be unable to export geometries
                        _directoryWatcher = new FileSystemWatcher
                        {
                            Filter = "*" + GeometryDoc.FileExtension
                        };

                        Initializing = false;
                        if (DesignMode == false)
                        {
                            // The idle handler polls every 500 ms and updates the toolbar buttons.
                            // It is registered on both paths so the buttons work even without a
                            // directory.
                            MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), ApplicationIdle);
                        }

                        // Returns before the directory is watched or any file is loaded, so the
                        // list starts empty.
                        return;
                    }
                }

                // This keeps track of the geometry directory
                _directoryWatcher = new FileSystemWatcher(geometryDirectory, "*" + GeometryDoc.FileExtension);
                // Only deletions are watched. Files added outside the application show up only
                // after Reload or an options change.
                _directoryWatcher.Deleted += DirectoryWatcherDeleted;
                _directoryWatcher.EnableRaisingEvents = true;

                // Initialize the auxiliary lists
                InitializeFileList();

                // Load the files that are in each list
                LoadFiles(new DirectoryInfo(_directoryWatcher.Path));
                FillList();

                if (DesignMode == false)
                {
                    MainApp.App.IdleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 0, 0, 500), ApplicationIdle);
                }
            }

            // Start geometry selection
            Initializing = false;
        }
        #endregion

        #region Events

        /// <summary>
        /// A new geometry was added
        /// </summary>
        public event EventHandler<AppDocEventArgs> GeometryAdded;

        /// <summary>
        /// An existing geometry was deleted
        /// </summary>
        public event EventHandler<AppDocEventArgs> GeometryRemoved;

        /// <summary>
        /// An existing geometry was modified
        /// </summary>
        public event EventHandler<AppDocEventArgs> GeometryChanged;

        /// <summary>
        /// The selected geometry has changed
        /// </summary>
        public event EventHandler<AppDocEventArgs> SelectedGeometryChanged;

        #endregion

        #region Properties

        /// <summary>
        /// Gets the currently selected Geometry, or null if no selection or geometry
        /// exists.
        /// </summary>
        public IGeometryDoc SelectedGeometryDoc
        {
            get
            {
                if ((_activeGeometryIndex >= 0) && (_activeGeometryIndex < _geometries.Count))
                {
                    return _geometries[_activeGeometryIndex];
                }

                return null;
            }
            set
            {
                SelectGeometryDoc(value, 0);
            }
        }

        /// <summary>
        /// Gets the currently selected Geometry, or null if no selection or geometry
        /// exists.
        /// </summary>
        public IGeometry SelectedGeometry
        {
            get
            {
                if (SelectedGeometryDoc != null)
                {
                    return SelectedGeometryDoc.Geometry;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the number of geometries available
        /// </summary>
        public int Count
        {
            get
            {
                return _geometries.Count;
            }
        }

        /// <summary>
        /// Gets or sets directory where user geometries are exported.
        /// </summary>
        public string UserGeometryDirectory
        {
            get
            {
                return this._directoryWatcher.Path;
            }
            private set
            {
                // Make sure the directory exists
                if (Directory.Exists(value) == false)
                {
                    try
                    {
                        Directory.CreateDirectory(value);
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 39007, ex.Message, ex);
                        return;
                    }
                }

                // The first assignment after a failed constructor start: the watcher was built
                // without a path, so it is given one here. Its delete handler is hooked and
                // watching starts. No views are open yet, so none are closed.
                if (_directoryWatcher.Path == string.Empty)
                {
                    _directoryWatcher.Path = value;
                    _directoryWatcher.Deleted += DirectoryWatcherDeleted;
                    _directoryWatcher.EnableRaisingEvents = true;

                    Reload();
                    FillRecentList();
                    SelectGeometryDoc(SelectedGeometryDoc, 0);
                }
                else if (value != _directoryWatcher.Path)
                {
                    _directoryWatcher.Path = value;
                    CloseAllViews();
                    Reload();
                    FillRecentList();
                    SelectGeometryDoc(SelectedGeometryDoc, 0);
                }
            }
        }

        private void CloseAllViews()
        {
            CheckParameter.ForAsFailure(MainApp.App as IDocViewApp);

            if (MainApp.App is IDocViewApp docViewApp)
            {
                _geometries.ForEach(doc => docViewApp.CloseDocumentWindow(doc));
            }
        }

        /// <summary>
        /// Gets whether the user can create a new geometry or not.
        /// </summary>
        public bool AllowCreateNewGeometry
        {
            get
            {
                // This check also passes in RheoGuide mode, which GetCanCreateNewGeometry does not
                // consider.
                return !IsInstrumentBusy && ((MainApp.App.Guardian == null) ||
                                             MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSettingGuid) ||
                                             InstrumentGeometry.InstrumentIsInRheoGuideMode);
            }
        }

        /// <summary>
        /// Gets the panel containing the geometry file list.
        /// </summary>
        public Panel FileListPanel
        {
            get
            {
                InitializeContextMenu();
                return this.filesListPanel;
            }
        }

        /// <summary>
        /// Gets the toolstip for the Geometry Manager
        /// </summary>
        public ToolStrip ToolStrip
        {
            get
            {
                return toolStrip1;
            }
        }

        /// <summary>
        /// Gets the transaction event manager
        /// </summary>
        public TransactedEventsManager TransactionEvents
        {
            get { return _events; }
        }

        /// <summary>
        /// Get/set a transaction manger, instruments and geometry should always have one set.
        /// </summary>
        public ITransactionManager TransactionManager
        {
            get
            {
                lock (_key)
                {
                    return ((ITransactionManager)_transactionManager);
                }
            }

            set
            {
                lock (_key)
                {
                    // Also re-runs when no manager is set yet, so the first assignment always
                    // subscribes. Assigning the same manager again skips the re-subscription but
                    // still pushes it to the selected geometry below.
                    if ((value != _transactionManager) || (_transactionManager == null))
                    {
                        if (null != _transactionManager)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

                        // Switching TM
                        _transactionManager = value ?? new TransactionManager();
                        // The lock object is swapped for the new manager's key while the old key
                        // is still held. Later callers lock on the new key, so both managers share
                        // one lock identity.
                        _key = _transactionManager.Key;

                        // BT 23649 - propagate the current transaction state to the new manager
                        if (_transactionManager.TransactionActive && !_events.TransactionActive)
                        {
                            _events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                        {
                            _events.EndTransaction();
                        }

                        // Pass through the new transaction to the local events
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }

                    // Runs even when the manager did not change, so the selected geometry always
                    // points at the current manager.
                    SetTransactionManagerSubObjects(_transactionManager);
                }
            }
        }

        /// <summary>
        ///  Gets the currently selected local Geometry, or null if no selection or
        ///  geometry exists.
        /// </summary>
        protected IGeometryDoc LocalSelectedGeometryDoc
        {
            get
            {
                if ((_localSelectedGeometryIndex >= 0) && (_localSelectedGeometryIndex < _geometries.Count))
                {
                    return _geometries[_localSelectedGeometryIndex];
                }

                return null;
            }
        }

        /// <summary>
        /// Gets or sets the Geometry type previously active before the current
        /// active geometry was selected.
        /// </summary>
        protected GeometryType LastActiveGeometryType { get; set; }

        /// <summary>
        /// Gets the Geometry factory, if one is available.
        /// </summary>
        protected IGeometryFactory GeometryFactory
        {
            get
            {
                if (InstrumentGeometry != null)
                {
                    return InstrumentGeometry.GeometryFactory;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the IInstrumentGeometry interface, if one is available.
        /// </summary>
        protected IInstrumentGeometry InstrumentGeometry
        {
            get
            {
                if (InstrumentApp != null)
                {
                    return InstrumentApp.Instrument as IInstrumentGeometry;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the IInstrument interface, if one is available.
        /// </summary>
        protected IInstrument ActiveInstrument
        {
            get
            {
                if (InstrumentApp != null)
                {
                    return InstrumentApp.Instrument;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the IHasInstrument interface, if one is available.
        /// </summary>
        protected IHasInstrument InstrumentApp
        {
            get
            {
                return MainApp.App as IHasInstrument;
            }
        }

        /// <summary>
        /// Gets the Key string used for the geometry manager recent list
        /// </summary>
        protected string GeometryManagerKey { get; private set; }

        /// <summary>
        /// Gets whether the instrument is in a run or busy state or not.
        /// </summary>
        protected bool IsInstrumentBusy
        {
            get
            {
                IInstrument instrument = ActiveInstrument;
                if (instrument != null)
                {
                    // Any run state other than Stopped or Unknown counts as busy, as does the busy
                    // flag.
                    return ((instrument.RunState != RunState.Stopped) && (instrument.RunState != RunState.Unknown) ||
                    instrument.IsBusy);
                }

                return false;
            }
        }

        /// <summary>
        /// Gets whether the UI may be enabled, which is when the instrument is
        /// offline or this is the master.
        /// </summary>
        protected bool AllowEnableUi
        {
            get
            {
                // Assumes the application provides an instrument. The UI is enabled when offline
                // or when this station is the master.
                var instrument = InstrumentApp.Instrument;
                return !instrument.IsOnline || instrument.IsMaster;
            }
        }

        /// <summary>
        /// Gets or sets whether or not the manager is initializing.
        /// </summary>
        protected bool Initializing { get; set; }

        /// <summary>
        /// Gets if the active geometry calibrating flag is true or false.
        /// </summary>
        protected bool IsActiveGeometryCalibrating
        {
            get
            {
                return _isActiveGeometryCalibrating;
            }
            set
            {
                _isActiveGeometryCalibrating = value;
                OnCalibratingChanged();
            }
        }

        /// <summary>
        /// Gets the CalibrationTabSupported property from derived class. Set to
        /// false by default, do not support calibration tabs on geometry views.
        /// </summary>
        protected virtual bool CalibrationTabSupported
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance can select geometry;
        /// default is true. Overridable by derived classes to force selection not to
        /// happen.
        /// </summary>
        protected virtual bool CanSelectGeometry
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the geometry document at [index]
        /// </summary>
        /// <param name="index">Index of the geometry document to get.</param>
        public IGeometryDoc this[int index]
        {
            get
            {
                CheckParameter.ForOutOfRange(index, 0, _geometries.Count - 1);
                return _geometries[index];
            }
        }

        /// <summary>
        /// Gets or sets the Recent list used to set/get the most recently
        /// selected geometries in the list
        /// </summary>
        protected virtual MRUListNameOnly RecentList { get; private set; }

        /// <summary>
        /// Gets the Key for use with locking code of the Geometry Manager
        /// </summary>
        protected object LockKey
        {
            get { return _key; }
        }

        /// <summary>
        /// Gets the title for the Active Geometry select dialog
        /// </summary>
        protected virtual string SelectGeometryTitle
        {
            get
            {
                return Resources.SelectGeometryTitle;
            }
        }

        /// <summary>
        /// Gets the Active Geometry toolbutton tooltip title
        /// </summary>
        protected virtual string SelectGeometryToolTipTitle
        {
            get
            {
                return Resources.SelectGeometryToolTipTitle;
            }
        }

        /// <summary>
        /// Gets the Active Geometry toolbutton tooltip long text string
        /// </summary>
        protected virtual string SelectGeometryToolTipText
        {
            get
            {
                return Resources.SelectGeometryToolTipText;
            }
        }

        /// <summary>
        /// Gets tooltip text to select an (existing) geometry or create a new one
        /// </summary>
        public virtual string PromptSelectOrCreateGeometry
        {
            get
            {
                return Resources.PromptSelectOrCreateGeometry;
            }
        }
        #endregion

        /// <summary>
        /// Returns the names of the currently loaded geometries
        /// </summary>
        /// <returns></returns>
        public String[] GetGeometryNames()
        {
            String[] names = new String[this.Count];
            int i = 0;
            foreach (IGeometryDoc doc in this._geometries)
            {
                names[i++] = doc.Geometry.Name;
            }

            return names;
        }

        /// <summary>
        /// Returns the currently loaded geometries
        /// </summary>
        /// <returns>List of geometry docs</returns>
        public virtual IGeometryDoc[] GetGeometries()
        {
            List<IGeometryDoc> geometryDocs = new List<IGeometryDoc>();

            foreach (IGeometryDoc doc in this._geometries)
            {
                geometryDocs.Add(doc);
            }

            // sort entries by name
            geometryDocs.Sort(new GeometryDocComparer());

            IGeometryDoc[] copy = new IGeometryDoc[geometryDocs.Count];

            for (int i = 0; i < geometryDocs.Count; i++)
            {
                copy[i] = geometryDocs[i];
            }

            return copy;
        }


        /// <summary>
        /// Find a geometry by its primary id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public IGeometryDoc FindGeometry(Guid id)
        {
            IGeometryDoc doc = null;

            foreach (var item in _geometries)
            {
                if (item.Id == id)
                {
                    doc = item;
                    break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Find a geometry by Name.  Leading and trailing spaces of the geometry
        /// names are trimmed off.
        /// </summary>
        /// <param name="geometryName"></param>
        /// <returns>The geometry doc if a match is found, otherwise null</returns>
        public IGeometryDoc FindGeometry(string geometryName)
        {
            IGeometryDoc doc = null;

            foreach (var item in _geometries)
            {
                // Only the stored name is trimmed. The argument is compared as given, ignoring
                // case.
                if (String.Equals(item.Geometry.Name.Trim(), geometryName, StringComparison.InvariantCultureIgnoreCase))
                {
                    doc = item;
                    break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Find a geometry by Geometry object
        /// </summary>
        /// <param name="geometry"></param>
        /// <returns>The geometry doc if a match is found, otherwise null</returns>
        public IGeometryDoc FindGeometry(IGeometry geometry)
        {
            IGeometryDoc doc = null;

            foreach (var item in _geometries)
            {
                if (item.Geometry == geometry)
                {
                    doc = item;
                    break;
                }
            }
            return doc;
        }

        /// <summary>
        /// Find Geometries by serial number; multiple entries can exist for
        /// the same geometry in memory.
        /// </summary>
        /// <param name="serialNumber"></param>
        public IGeometryDoc[] FindGeometries(long serialNumber)
        {
            List<IGeometryDoc> docs = new List<IGeometryDoc>();

            foreach (var item in _geometries)
            {
                // Several loaded files may describe the same physical geometry, so every match is
                // returned.
                if (item.Geometry.SerialNumber == serialNumber)
                {
                    docs.Add(item);
                }
            }

            IGeometryDoc[] copy = new IGeometryDoc[docs.Count];

            for (int i = 0; i < docs.Count; i++)
            {
                copy[i] = docs[i];
            }

            return copy;
        }

        /// <summary>
        /// Create a new geometry document for the input geometry
        /// </summary>
        /// <param name="geometry">Geometry.</param>
        /// <param name="id">Id.</param>
        /// <returns>A GeometryDoc.</returns>
        public IGeometryDoc CreateNewDocument(IGeometry geometry, Guid id)
        {
            return new GeometryDoc(geometry, id);
        }

        /// <summary>
        /// Create a new Geometry by having the user go through the New Geometry wizard.
        /// </summary>
        /// <param name="serialNumber">Serial number of the instrument.</param>
        /// <param name="parentForm">The parent form used to display the modal wizard dialog.</param>
        /// <param name="title">Optional title of the wizard dialog.</param>
        public IGeometryDoc NewGeometry(long serialNumber, IWin32Window parentForm, string title)
        {
            IGeometryDoc doc = null;

            // A re-entrancy guard. A second request while the wizard is open returns null instead
            // of stacking dialogs. The flag is reset in finally even if the dialog throws.
            if (!_addingNewGeometry)
            {
                try
                {
                    _addingNewGeometry = true;

                    using (var dlgWrapper = DialogWrapper.CreateFromForm(new NewGeometryWizardForm(GeometryFactory, serialNumber)))
                    {
                        (DialogResult result, IGeometryDoc documentResult) = dlgWrapper.ShowDialog(parentForm ?? MainApp.App.MainForm, frm =>
                        {
                            if (!string.IsNullOrEmpty(title))
                            {
                                frm.Text = title;
                            }
                        },
                        (res, dlg) => dlg.NewGeometryDoc,
                        () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>()
                        .CommonComponents_RheologyGeneral_GeometrySupport_GetDefaultGeomtryDocToUse(GeometryFactory, serialNumber, new WizardControl()));

                        // Null when the wizard was cancelled. Only an accepted wizard selects the
                        // new file, stores it as the last geometry and runs the created hook.
                        if ((doc = documentResult) != null) // valid only if user accepted the "New geometry" wizard; otherwise, for example it's null if cancelled
                        {
                            // Select this geometry
                            SelectGeometry(doc.FileName);
                            MainApp.App.Prefs.SetUserSetting(GeometryManagerKey, LastGeometrySubKey, doc.FileName);

                            OnNewGeometryCreated();
                        }
                    }

                }
                finally
                {
                    _addingNewGeometry = false;
                }
            }

            return doc;
        }

        /// <summary>
        /// Create a new Geometry by having the user go through the New Geometry wizard.
        /// The Instrument field is assumed to be fixed and does not need specification.
        /// </summary>
        public IGeometryDoc NewGeometry()
        {
            // Serial number 0 together with null parent and title takes the defaults above.
            return NewGeometry(0, null, null);
        }

        /// <summary>
        /// Create a new Geometry by having the user go through the New Geometry wizard.
        /// The Instrument field is assumed to be fixed and does not need specification.
        /// </summary>
        /// <param name="parentForm">The parent form used to display the modal wizard dialog.</param>
        public IGeometryDoc NewGeometry(IWin32Window parentForm)
        {
            return NewGeometry(0, parentForm, null);
        }

        /// <summary>
        /// Deletes the currently selected Geometry after asking the user for confirmation.  It
        /// also removes it from the local disk geometry directory.
        /// </summary>
        public void DeleteGeometry()
        {
            // Acts on the row the user clicked, which may differ from the active geometry.
            if (LocalSelectedGeometryDoc != null)
            {
                if (TAMessageBox.Show(
                    this,
                    Resources.GeometryDeleteFileDialogTitle,
                    string.Format(Resources.GeometryDeleteFileDialogText, LocalSelectedGeometryDoc.FileName),
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question,
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                    .Get<IRheology_Common_RheologyGeneral_ModalDialogDefaultResultProvider>()
                    .CommonComponents_RheologyGeneral_GeometrySupport_GeometryManager_PromptDeleteGeometry()) == DialogResult.Yes)
                {
                    // Make the Geometry go away
                    this.DeleteGeometry(this.LocalSelectedGeometryDoc);
                }
            }
        }

        /// <summary>
        /// Adds the specified Geometry to the list of stored geometries.
        /// </summary>
        /// <param name="document">The geometry document to add to the geometry collection</param>
        public void AddGeometry(IGeometryDoc document)
        {
            IGeometryDoc geometryDoc = document;
            CheckParameter.ForNull(geometryDoc); // Geometry cannot be null!

            if (geometryDoc != null)
            {
                this._geometries.Add(geometryDoc);

                IHasScalars scalars = geometryDoc.Geometry as IHasScalars;
                CheckParameter.ForNull(scalars);
                if (scalars != null)
                {
                    scalars.ScalarPool.Events.OnChanged += GeometryScalarChanged;
                }

                // let others know a new geometry was added
                OnGeometryAdded(geometryDoc);

                // Position this into the proper location in the list's sort order
                FillList();
            }
        }

        /// <summary>
        /// Adds the specified Geometry (make and add a new doc)
        /// </summary>
        /// <param name="fileName"></param>
        public void AddGeometry(string fileName)
        {
            IGeometryDoc document = _geometryDocLoader.Load(fileName, GeometryFactory);

            if (document != null)
            {
                this._geometries.Add(document);

                IHasScalars scalars = document.Geometry as IHasScalars;
                CheckParameter.ForNull(scalars);
                if (scalars != null)
                {
                    scalars.ScalarPool.Events.OnChanged += GeometryScalarChanged;
                }

                // let others know a new geometry was added
                OnGeometryAdded(document);

                // Position this into the proper location in the list's sort order
                FillList();
            }
        }

        /// <summary>
        /// Removes the specified GeometryDoc and deletes it from the geometry collection
        /// </summary>
        /// <param name="document">GeometryDoc to remove</param>
        public void DeleteGeometry(IGeometryDoc document)
        {
            IGeometryDoc geometryDoc = document;
            CheckParameter.ForNull(geometryDoc); // Geometry cannot be null!

            if (geometryDoc != null)
            {
                // The active geometry is disconnected before the list shrinks. Removal shifts
                // indices, so the stored active index could otherwise point at another document.
                IGeometryDoc currentGeometry = DisconnectActiveGeometry();

                IHasScalars scalars = geometryDoc.Geometry as IHasScalars;
                CheckParameter.ForNull(scalars);
                if (scalars != null)
                {
                    scalars.ScalarPool.Events.OnChanged -= GeometryScalarChanged;
                }

                // Removal happens before the file is deleted. The watcher's Deleted event for this
                // file then finds no document, so the delete does not recurse.
                this._geometries.Remove(geometryDoc);

                CloseDocumentWindow(geometryDoc);

                // Remove from file list
                if (File.Exists(document.FileName))
                {
                    File.Delete(document.FileName);
                }

                // Reestablish the active geometry, if any
                MakeActiveGeometry(currentGeometry);

                // let others know a new geometry was deleted
                OnGeometryRemoved(geometryDoc);

                // Disposal comes after the removed event, so handlers can still read the
                // document's Id.
                if (geometryDoc is IDisposable)
                {
                    (geometryDoc as IDisposable).Dispose();
                }

                // Rebuild list, if we are not on the main thread, we need to do this on the main thread
                if (filesListView.InvokeRequired)
                {
                    BeginInvoke(new FillListCallback(FillListAndSelectActive));
                }
                else
                {
                    FillListAndSelectActive();
                }
            }
        }

        /// <summary>
        /// Called by instrument when calibration is requested.
        /// </summary>
        /// <param name="geometry">The geometry having the given instrument's geometry involved.</param>
        public void OnCalibrationStarted(RheologyGeometry geometry)
        {
            IGeometryDoc doc = this.FindGeometry(geometry);

            // Calibration is tracked only for the active geometry. Calls for any other geometry
            // are ignored.
            if (doc != null && doc == this.SelectedGeometryDoc)
            {
                doc.IsCalibrating = true;
                SetIsCalibrating(true);
            }
        }

        /// <summary>
        /// Called by instrument when calibration successfully completes
        /// </summary>
        /// <param name="geometry">The geometry having the given instrument's geometry involved.</param>
        public virtual void OnCalibrationCompleted(RheologyGeometry geometry)
        {
            IGeometryDoc doc = this.FindGeometry(geometry);

            if (doc != null && doc == this.SelectedGeometryDoc)
            {
                doc.IsCalibrating = false;
                SetIsCalibrating(false);
            }
        }

        /// <summary>
        /// Selects the geometry by document
        /// </summary>
        /// <param name="document">Document to select</param>
        /// <param name="flags">flags</param>
        public virtual void SelectGeometryDoc(IGeometryDoc document, int flags)
        {
            // Documents are matched by file name, not reference. A separately loaded copy of the
            // same file selects the stored entry.
            int index = FindGeometryDocIndex(document);

            if (index >= 0)
            {
                MakeActiveGeometry(index);
                CheckParameter.ForNull(MainApp.App);
                MainApp.App.Prefs.SetUserSetting(GeometryManagerKey, LastGeometrySubKey, _geometries[index].FileName);

            }
            else
            {
                // the document was not found, so clear the current selection of the list view
                filesListView.ClearSelection();
            }

            // Let everyone know the geometry doc may have changed
            OnSelectedGeometryChanged();
        }

        /// <summary>
        /// Selects the Geometry given an Geometry object
        /// </summary>
        /// <param name="geometry">Geometry to select</param>
        public void SelectGeometry(IGeometry geometry)
        {
            // Cleared first, so a geometry that is not found leaves no geometry active.
            _activeGeometryIndex = -1;

            // A null geometry means nothing is selected, and the user is offered the New Geometry
            // wizard. If that is cancelled, the list selection is cleared.
            if (geometry == null)
            {
                // no geometry, allow creation of a new one
                if (!_ignoreSelectionChange)
                {
                    if (NewGeometry(this) == null)
                    {
                        filesListView.ClearSelection();
                    }
                }
            }
            else
            {
                // Select the item in our internal list
                for (int count = 0; count < _geometries.Count; count++)
                {
                    if (geometry == _geometries[count].Geometry)
                    {
                        MakeActiveGeometry(count);
                        MainApp.App.Prefs.SetUserSetting(GeometryManagerKey, LastGeometrySubKey, _geometries[count].FileName);
                        break;
                    }
                }

                // Let everyone know the geometry may have changed
                OnSelectedGeometryChanged();
            }
        }

        /// <summary>
        /// Selects the Geometry just for the sake of UI view only given an Geometry object
        /// </summary>
        /// <param name="geometry">Geometry to select</param>
        public void SelectLocalGeometry(IGeometry geometry)
        {
            // Local selection only tracks which row the user clicked for view and delete. It does
            // not change the active geometry or raise events.
            _localSelectedGeometryIndex = -1;

            if (geometry == null)
            {
                // no geometry
                if (!_ignoreSelectionChange)
                {
                    if (NewGeometry(this) == null)
                    {
                        filesListView.ClearSelection();
                    }
                }
            }
            else
            {
                // Just select the item in our internal list only, no other steps to take
                for (int count = 0; count < _geometries.Count; count++)
                {
                    if (geometry == _geometries[count].Geometry)
                    {
                        _localSelectedGeometryIndex = count;
                        break;
                    }
                }

                // Should not be raising events or anything else
            }
        }

        /// <summary>
        /// Tweaks a menu item or toolbar button based on the conditions before presenting
        /// it to the user.
        /// </summary>
        /// <param name="menuItem">Wrapper object for the menu item.</param>
        /// <returns>Returns whether the item should be handled by us or not.</returns>
        public override bool TweakMenuItem(MenuItemWrapper menuItem)
        {
            bool isHandled = false;
            bool enabled = menuItem.Enabled;

            // Commands are matched by their strings. Toolbar buttons and context items share tags
            // with the ribbon commands.
            switch (menuItem.MenuCmd) // Compare command strings instead of menu item references
            {
                case "GeometryNew":
                    {
                        enabled = GetCanCreateNewGeometry();
                        isHandled = true;
                    }
                    break;

                case "GeometryDelete":
                    {
                        enabled = GetCanDeleteSelectedGeometry();
                        isHandled = true;
                    }
                    break;

                case "GeometryView":
                    {
                        enabled = GetCanViewSelectedGeometry();
                        isHandled = true;
                    }
                    break;

                case "RibbonGeometryView":
                    {
                        enabled = TweakRibbonGeometryView(menuItem);
                        isHandled = true;
                    }
                    break;

                case "RibbonGeometryNew":
                    {
                        TweakRibbonGeometryNew(menuItem);
                        // The ribbon New item sets its own Enabled state. It is read back so the
                        // common assignment below does not overwrite it.
                        enabled = menuItem.Enabled;
                        isHandled = true;
                        break;
                    }

                case "GeometryShowCalibrations":
                    {
                        // The ribbon item only
                        enabled = TweakShowCalibrations(menuItem);
                        isHandled = true;
                    }
                    break;

                case "ActivateGeometryFromList": //Geometry dropdown in Applications ribbon
                    enabled = TweakActiveGeometryFromList(menuItem);
                    isHandled = true;
                    break;

                // Any unlisted command is tried as a numbered recent-list entry.
                default:

                    // call this without changing the menu item since it uses the entry number
                    // to figure out what to show via text changes, and enabling state.
                    int entryNumber;
                    if (IsActiveGeometryCommand(menuItem.MenuCmd, out entryNumber))
                    {
                        enabled = TweakActiveGeometryMenu(menuItem, entryNumber);
                        isHandled = true;
                    }
                    break;
            }

            // Change the function enabled status if handled
            if (isHandled)
            {
                menuItem.Enabled = enabled;
            }

            return isHandled;
        }

        /// <summary>
        /// Overridable Executes the command method. This method is called when a command is issued. Override this method to handle your own commands.
        /// </summary>
        /// <param name="mi">Menu item associated with the command.</param>
        /// <returns>True if the command is handled, false if not.</returns>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            return HandleCmd(mi.MenuCmd, mi.Parameter);
        }

        /// <summary>
        /// Execute the command method.
        /// </summary>
        /// <param name="command">Menu command</param>
        /// <param name="parameter">Parameter if any</param>
        /// <returns>True if the command should be handled, false if not</returns>
        public override bool HandleCmd(string command, string parameter)
        {
            switch (command)
            {
                case "GeometryNew":
                case "RibbonGeometryNew":
                    NewGeometry(this);
                    return true;

                case "GeometryDelete":
                    DeleteGeometry();
                    return true;

                case "GeometryView":
                    ViewSelectedGeometry();
                    return true;

                case "RibbonGeometryView":
                    ViewActiveGeometry();
                    return true;

                case "GeometryShowCalibrations":
                    ShowCalibrations();
                    return true;

                case "ActivateGeometryFromList":
                    ShowActiveGeometryList();
                    return true;

                // The parameter is taken as the new directory path. The setter creates the
                // directory when it is missing.
                case "ChangeGeometryDirectory":
                    this.UserGeometryDirectory = parameter;
                    return true;

                // Returning false lets the command router offer the command to other consumers.
                default:
                    // Need to get the last number and see if this is a history request
                    // The history number is always at the end, and the menu command needs
                    // to be at the beginning.
                    int entryNumber;
                    if (IsActiveGeometryCommand(command, out entryNumber))
                    {
                        ActivateGeometry(entryNumber);
                        return true;
                    }
                    else
                    {
                        // Not a valid command for us, so bail
                        return false;
                    }
            }
        }

        private void ShowActiveGeometryList()
        {
            using (SelectGeometryForm selectGeometryForm = new SelectGeometryForm(SelectGeometryTitle))
            {
                selectGeometryForm.GeometryManager = this;
                selectGeometryForm.ShowDialog(MainApp.App.MainForm);
            }
        }

        private void ActivateGeometry(int geometryEntryNumber)
        {
            // Entry numbers come from menu tags, so they are range-checked against the current
            // recent list.
            if (geometryEntryNumber >= 0 && geometryEntryNumber < this.RecentList.Count)
            {
                IGeometryDoc geometryDocument = FindGeometryDoc(this.RecentList[geometryEntryNumber].FileName);

                if (geometryDocument != null)
                {
                    this.SelectGeometryDoc(geometryDocument, 0);
                }
            }
        }

        /// <summary>
        /// Reload the list of geometries, to be called only if the geometries
        /// need to be discarded and reloaded, otherwise entries are automatically
        /// added as they are created.
        /// </summary>
        public void Reload()
        {
            // The file name is captured before the list is cleared. Derived classes can then
            // restore a geometry that no longer exists on disk.
            string currentGeometryFileName = SelectedGeometryDoc?.FileName;

            // Disconnects before clearing, because the stored index refers to the list being
            // cleared.
            DisconnectActiveGeometry();

            this._geometries.Clear();

            LoadFiles(new DirectoryInfo(_directoryWatcher.Path));
            FillList();

            // Runs after the list is refilled and before the last geometry is selected, so a
            // substituted entry can be the one selected.
            EnsureLastSelectedGeometryAvailable(currentGeometryFileName);

            SelectLastGeometry();
        }

        /// <summary>
        /// Overridable method that verifies the selected geoemtry is in the file list
        /// if it is not it allows the derived classes to put in a manufactured "selected"
        /// geometry.
        /// </summary>
        /// <param name="lastGeometryFileName">String containing the last file name selected.</param>
        protected virtual void EnsureLastSelectedGeometryAvailable(string lastGeometryFileName)
        {
        }

        /// <summary>
        /// Start a transaction through the geometry manager, you should be using this as preference
        /// to attempting to start a transaction directly on the transaction manager
        /// </summary>
        /// <returns>
        /// Transaction Count (same as TransactionManager.StartTransaction())
        /// </returns>
        public int StartTransaction()
        {
            return _transactionManager.StartTransaction();
        }

        /// <summary>
        /// Start a transaction through the geometry manager, you should be using this as preference
        /// to attempting to start a transaction directly on the transaction manager
        /// This function is overloaded to include a time out. An ActionFailedException will be thrown
        /// if the time expires and exceptionOnTimeout is true. If exceptionOnTimeout is false the return
        /// code will show the status of the transaction.
        /// </summary>
        /// <returns>
        /// Transaction Count (same as TransactionManager.StartTransaction())
        /// </returns>
        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds)
        {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }

        /// <summary>
        /// End a transaction through the geometry manager, you should be using this as preference
        /// to attempting to complete a transaction directly on the transaction manager
        /// </summary>
        /// <returns>
        ///  Transaction Count (same as TransactionManager.EndTransaction())
        /// </returns>
        public int EndTransaction()
        {
            return _transactionManager.EndTransaction();
        }

        /// <summary>
        /// Decodes a geometry serial number encoded by GeometryCodingTable.
        /// </summary>
        /// <param name="serialNumber">Serial number encoded by GeometryCodingTable</param>
        /// <returns>A compact decoded version of the table entry it was encoded from.</returns>
        public GeometryCodingEntry DecodeGeomSerialNumber(long serialNumber)
        {
            // The coding table is built on the first decode and reused after that.
            if (_geometryCodingTable == null)
            {
                _geometryCodingTable = new GeometryCodingTable();
            }

            return _geometryCodingTable.GetEntry(serialNumber);
        }

        /// <summary>
        /// Invoked when a new geometry has been successfully created.
        /// </summary>
        protected virtual void OnNewGeometryCreated()
        {
            ShowCalibrations();
        }

        #region Protected Methods

        /// <summary>
        /// Gets the standard context menu provided by the Geometry Manager class
        /// </summary>
        /// <returns>The context menu for the Geometry Manager</returns>
        protected virtual ContextMenuStrip GetContextMenuStrip()
        {
            return this.contextMenuStrip;
        }

        /// <summary>
        /// Copies source menu items from the source to the destintion menu strip.
        /// </summary>
        /// <param name="source">Source context menu strip</param>
        /// <param name="destination">Destination context menu strip</param>
        protected void AppendToolStripMenuItems(ContextMenuStrip source, ContextMenuStrip destination)
        {
            foreach (ToolStripMenuItem item in source.Items)
            {
                ToolStripMenuItem newItem = new ToolStripMenuItem(item.Text) { Tag = item.Tag, Image = item.Image };
                destination.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Gets whether the user can view the selected geometry or not.
        /// </summary>
        /// <returns>whether the user can view the selected geometry or not.</returns>
        protected virtual bool GetCanViewSelectedGeometry()
        {
            bool ret = false;

            // Viewing needs a row selected and an instrument present. While the instrument runs or
            // is busy, the active geometry cannot be viewed, while other rows still can.
            if (filesListView.AnySelected)
            {
                bool activeSelected = this.IsActiveGeometrySelected();

                IInstrument instrument = this.ActiveInstrument;
                if (instrument != null)
                {
                    // cannot allow edit to occur on active geometry for the instrument during run/busy state
                    ret = !activeSelected || (!instrument.IsRunning && !instrument.IsBusy);
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets whether the user selected the active geometry for the instrument.
        /// </summary>
        /// <returns>whether the userselected the active geometry for the instrument.</returns>
        protected bool IsActiveGeometrySelected()
        {
            bool ret = false;

            if (filesListView.AnySelected)
            {
                IGeometry geometry = filesListView.SelectedGeometry;
                if (geometry != null)
                {
                    IInstrumentGeometry instrumentGeometry = this.InstrumentGeometry;
                    if (instrumentGeometry != null)
                    {
                        if (geometry == instrumentGeometry.GeometryManager.SelectedGeometry)
                        {
                            ret = true;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets whether the user selected a geometry to show in the UI or not
        /// </summary>
        /// <returns>Bool if a geometry is selected</returns>
        protected bool GetIsGeometrySelectedForTweak()
        {
            bool ret = false;

            if (filesListView.AnySelected)
            {
                IGeometry geometry = filesListView.SelectedGeometry;
                if (geometry != null)
                {
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets whether the user can delete the currently selected geometry
        /// or not.
        /// </summary>
        /// <returns>Whether the user can delete the currently selected geometry or not. </returns>
        protected virtual bool GetCanDeleteSelectedGeometry()
        {
            bool ret = false;

            if ((MainApp.App.Guardian == null) ||
                MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting))
            {
                if (filesListView.AnySelected)
                {
                    IGeometry geometry = filesListView.SelectedGeometry;
                    if (geometry != null)
                    {
                        // The active geometry can never be deleted from the list, only other rows.
                        ret = geometry != this.SelectedGeometry;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Gets whether the user can create a new geometry or not.
        /// </summary>
        public virtual bool GetCanCreateNewGeometry()
        {
            return (!IsInstrumentBusy && ((MainApp.App.Guardian == null) ||
                MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting)));
        }

        /// <summary>
        /// Initialize the RecentList, if one doesn't already exist. Protected so sub
        /// classes can take control of when this is invoked. This needs to be called
        /// as early on in the sub class' constructor as possible.
        /// </summary>
        /// <param name="key">Registry key where the recent list of geometries are stored.</param>
        protected void InitializeRecentList(string key)
        {
            // The key is stored even when the list already exists, but the list keeps its original
            // key.
            CheckParameter.ForNullOrEmpty(key, "The key name must be specified");

            GeometryManagerKey = key;

            // Created once. Selecting the last geometry comes before filling, so the recent list
            // ends with that geometry on top.
            if (this.RecentList == null)
            {
                RecentList = new MRUListNameOnly(GeometryManagerKey, "MRU", MaxRecentListCount);

                SelectLastGeometry();
                FillRecentList();
            }
        }

        /// <summary>
        /// Tweak the Ribbon's GeometryView item
        /// </summary>
        /// <param name="mi">MenuItem wrapper holding the instrument.</param>
        /// <returns>True if the instrument is not busy, otherwise false.</returns>
        protected bool TweakRibbonGeometryView(MenuItemWrapper mi)
        {
            return TweakRibbonGeometryView(mi, Resources.ViewAndEditGeometry);
        }

        /// <summary>
        /// Tweak the Ribbon's GeometryView item with toolTipText and text selected by the active geometry.
        /// </summary>
        /// <param name="mi">MenuItem wrapper holding the instrument.</param>
        /// <param name="toolTipText">Tooltip text for button.</param>
        /// <returns>True if the instrument is not busy, otherwise false.</returns>
        protected bool TweakRibbonGeometryView(MenuItemWrapper mi, string toolTipText)
        {
            // Despite its name, this holds true when the instrument is not busy, and it is the
            // returned enabled state.
            bool busy = !IsInstrumentBusy;

            // if geometry exists

            RheologyGeometry geometry = this.SelectedGeometry as RheologyGeometry;
            if (geometry != null)
            {
                // add a tooltip to it
                string currentToolTip;
                string currentText;
                bool hadToolTip = mi.GetToolTip(out currentToolTip, out currentText);
                // The tooltip is rewritten when the tooltip text differs from the one requested or
                // the title differs from the geometry name. Unchanged tooltips are left alone.
                bool newToolTip = !(hadToolTip && string.CompareOrdinal(currentText, toolTipText) == 0) ||
                    string.CompareOrdinal(currentToolTip, geometry.Name) != 0;

                // only change it if it differs since some components respond to tooltip changes
                // by issuing notifications and react in turn
                if (newToolTip)
                {
                    mi.Image = geometry.TypeImage.ToBitmap();
                    mi.SetToolTip(geometry.Name, toolTipText);
                    // A single space, not an empty string, so the button shows only the geometry
                    // image.
                    mi.Text = " "; // One space is intentional
                }
            }
            else
            {
                mi.SetToolTip(SelectGeometryToolTipTitle, SelectGeometryToolTipText);
                mi.Text = Resources.SelectGeometryButtonText;
            }

            // Show the button only when a geometry exists to view (BT 12823)
            mi.Visible = _geometries.Count > 0;

            return busy;
        }

        /// <summary>
        /// Called when options keyed option has changed.
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">Event arguments.</param>
        protected void OnKeyedOptionsChanged(object sender, EventArgs e)
        {
            // Check if user geometry directory feature is supported and set?
            string geometryDirectory = this.UserGeometryDirectory;
            if ((MainApp.App is IKeyedOptionsApp) &&
                ((MainApp.App as IKeyedOptionsApp).IsOptionKeysEnabled(GeometryDirectoryOptionKey)) &&
                (string.IsNullOrEmpty(geometryDirectory) == false))
            {
                LoadFiles(new DirectoryInfo(geometryDirectory));
                FillList();

                SelectLastGeometry();
            }
        }

        /// <summary>
        /// This will force the creation of the "Calibrations" tab (for controlling
        /// and monitoring instrument calibration) on the main geometry view. It will
        /// only work when the instrument is "online", and the selected instrument in
        /// application is the active one.
        /// </summary>
        protected void ShowCalibrations()
        {
            // Does nothing unless a derived class enables calibration tabs, the instrument is
            // online and a geometry is active.
            if (this.CalibrationTabSupported)
            {
                var selectedGeometry = SelectedGeometryDoc;
                var instrument = ActiveInstrument;

                if (selectedGeometry != null && instrument != null && instrument.IsOnline)
                {
                    // The tab is added before the document is shown. The first calibration view is
                    // activated both before and after display, since showing the document may
                    // reset its active view.
                    AddCalibrationView(selectedGeometry);

                    // Get the views of the right type
                    var viewableDoc = (IViewableDoc)selectedGeometry;
                    var targetViews = viewableDoc.GetViewsOfType((int)AppViewType.GeometryCalibration);

                    // Select the first one if it exists
                    if (targetViews.Count > 0)
                    {
                        viewableDoc.ActiveView = targetViews[0];
                    }

                    ViewGeometry(selectedGeometry);

                    // Get the views of the right type
                    targetViews = viewableDoc.GetViewsOfType((int)AppViewType.GeometryCalibration);

                    // Select the first one if it exists
                    if (targetViews.Count > 0)
                    {
                        viewableDoc.ActiveView = targetViews[0];
                    }
                }
            }
        }

        /// <summary>
        /// Adds 'Calibrations' tab to the selected geometry of the application
        /// </summary>
        /// <param name="selectedGeometry">The selected geometry.</param>
        protected void AddCalibrationView(IGeometryDoc selectedGeometry)
        {
            // Is the tab type supported, is there a valid geometry, and is the correct instrument selected?
            if (this.CalibrationTabSupported && selectedGeometry != null)
            {
                IInstrument instrument = ActiveInstrument;

                if (instrument != null)
                {
                    IAppViewSettings settings = instrument.AppViewFactory.CreateViewSettings(AppViewType.GeometryCalibration);
                    if (settings != null)
                    {
                        selectedGeometry.AddCalibrationView(settings);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the calibration tab for the instrument only for the current active
        /// geometry only.
        /// </summary>
        protected void ShowCalibrationTabActiveGeometryOnly()
        {
            IInstrument instrument = ActiveInstrument;

            if (instrument != null)
            {
                for (int count = 0; count < this.Count; count++)
                {
                    IGeometryDoc geometryDoc = this[count];
                    if (geometryDoc != null)
                    {
                        // A calibration tab survives only on the active geometry while the
                        // instrument is online. Offline, every geometry loses it.
                        if (geometryDoc.Geometry != SelectedGeometry || !instrument.IsOnline)
                        {
                            var geometryViews = ((IViewableDoc)geometryDoc).GetViewsOfType((int)AppViewType.GeometryCalibration);

                            foreach (var view in geometryViews)
                            {
                                ((IViewableDoc)geometryDoc).RemoveView(view);
                            }
                        }
                    }
                }

                if (instrument.IsOnline)
                {
                    AddCalibrationView(SelectedGeometryDoc);
                }
            }
        }

        /// <summary>
        /// Virtual method called when number of scalars or their contents are changed
        /// </summary>
        /// <param name="scalarsChanged">The IDs of the scalars that were added or changed</param>
        protected virtual void OnActiveGeometryContentsChanged(List<Guid> scalarsChanged)
        {
        }

        /// <summary>
        /// Raise an event when the selected geometry changes
        /// </summary>
        protected virtual void OnSelectedGeometryChanged()
        {
            // Calibration tabs are tidied before the recent list and event are updated. Handlers
            // then see the tabs of the new active geometry only.
            this.ShowCalibrationTabActiveGeometryOnly();

            var geom = this.SelectedGeometryDoc;
            if (this.RecentList != null && geom != null)
            {
                // Only added when a recent list exists. Before InitializeRecentList runs,
                // selections are not recorded.
                this.RecentList.Add(geom.FileName);
            }

            // Did we raise the event
            if (_doRaiseEvents)
            {
                // raise event, guarding against empty geometry doc
                var handler = SelectedGeometryChanged;
                // No event is raised when the selection became empty, because the event argument
                // needs a document Id.
                if (handler != null && this.SelectedGeometryDoc != null)
                {
                    handler(this, new AppDocEventArgs(this.SelectedGeometryDoc.Id));
                }
            }
        }

        /// <summary>
        /// Finds the index of a given geometry document, returning -1 if it doesn't
        /// exist.
        /// </summary>
        /// <param name="document">GeometryDoc to find</param>
        /// <returns>The index of the GeometryDoc, or -1 if it doesn't exist</returns>
        protected int FindGeometryDocIndex(IGeometryDoc document)
        {
            // Find the index in our list that matches; we cannot rely on the
            // the index of the view (which is what we are getting when a tab
            // is changed by the user) being the same as where it is in our list

            int index = -1;

            if (document != null)
            {
                for (int count = 0; count < _geometries.Count; count++)
                {
                    if (String.Equals(document.FileName, _geometries[count].FileName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        index = count;
                        break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Makes the given geometry the active document of the application and
        /// updates the calibration tabs.
        /// </summary>
        /// <param name="selectedGeometry">The geometry to view.</param>
        protected void ViewGeometry(IGeometryDoc selectedGeometry)
        {
            CheckParameter.ForAsFailure(MainApp.App as IDocViewApp);

            IDocViewApp app = MainApp.App as IDocViewApp;
            if (app != null)
            {
                app.ActiveDoc = selectedGeometry;
            }

            ShowCalibrationTabActiveGeometryOnly();
        }

        /// <summary>
        /// Passes the transaction manager on to the selected geometry.
        /// </summary>
        /// <param name="manager">The transaction manager.</param>
        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            var rheologyGeometry = this.SelectedGeometry as RheologyGeometry;
            if (rheologyGeometry != null)
            {
                rheologyGeometry.TransactionManager = TransactionManager;
            }
        }
        #endregion

        /// <summary>
        /// Displays the active geometry, activating its window if it is already shown
        /// </summary>
        protected void ViewActiveGeometry()
        {
            var document = SelectedGeometryDoc;

            if (document != null)
            {
                // See if this document is already visible
                IDocViewApp app = MainApp.App as IDocViewApp;

                if (app != null)
                {
                    if (app.IsDocumentDisplayed(document))
                    {
                        app.ActiveDoc = document;
                    }
                    else
                    {
                        // View the geometry again
                        ViewGeometry(document);
                    }
                }
            }
        }
        #region Private methods

        private void SetIsCalibrating(bool isCalibrating)
        {
            // Calibration callbacks come from the instrument and may arrive off the UI thread. The
            // flag change, which touches the list view, is posted to the UI thread.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new SetIsCalibratingDelegate(SetIsCalibratingMethod), new object[] { isCalibrating });
            }
            else
            {
                SetIsCalibratingMethod(isCalibrating);
            }
        }

        private void SetIsCalibratingMethod(bool isCalibrating)
        {
            this.IsActiveGeometryCalibrating = isCalibrating;
        }

        private void FillListAndSelectActive()
        {
            FillList();

            if ((this._activeGeometryIndex >= 0) && (this._activeGeometryIndex < this._geometries.Count))
                MakeActiveGeometryView(this._activeGeometryIndex);
        }

        private void InitializeFileList()
        {
        }

        /// <summary>
        /// Called when a geometry has been added to the collection
        /// </summary>
        /// <param name="document">GeometryDoc that was added</param>
        private void OnGeometryAdded(IGeometryDoc document)
        {
            if (_doRaiseEvents)
            {
                if (document != null)
                {
                    // raise the add event if anyone is "tuned in" to record the transaction
                    var handler = this.GeometryAdded;
                    if (handler != null)
                    {
                        handler(this, new AppDocEventArgs(document.Id));
                    }
                }
            }
        }

        /// <summary>
        /// Called when a geometry has been removed from the collection
        /// </summary>
        /// <param name="document">GeometryDoc that was removed</param>
        private void OnGeometryRemoved(IGeometryDoc document)
        {
            if (_doRaiseEvents)
            {
                // raise the remove event if anyone is "tuned in" to record the transaction
                var handler = this.GeometryRemoved;
                if (handler != null)
                {
                    handler(this, new AppDocEventArgs(document.Id));
                }
            }
        }

        /// <summary>
        /// Called when a geometry has been changed
        /// </summary>
        /// <param name="document">GeometryDoc that was changed</param>
        private void OnGeometryChanged(IGeometryDoc document)
        {
            if (_doRaiseEvents)
            {
                // raise the change event if anyone is "tuned in" to record the transaction
                var handler = this.GeometryChanged;
                if (handler != null && document != null)
                {
                    handler(this, new AppDocEventArgs(document.Id));
                }
            }
        }

        private void FillList()
        {
            // In automated REST context, list refills are debounced. Each call restarts a
            // one-second timer. For example, five adds within half a second produce one
            // lightweight refill about one second after the last add. Outside that context the
            // list is refilled at once.
            if (RestApiAutomatedContext.IsActive)
            {
                _restApiFillListPending = true;
                EnsureRestApiFillListDebounceTimer();
                // Stop before Start resets the interval. Start on an already running timer does
                // not restart the countdown.
                _restApiFillListDebounceTimer.Stop();
                _restApiFillListDebounceTimer.Start();
            }
            else
            {
                ExecuteFillListCore();
            }
        }

        void EnsureRestApiFillListDebounceTimer()
        {
            if (_restApiFillListDebounceTimer != null)
                return;

            _restApiFillListDebounceTimer = new System.Windows.Forms.Timer
            {
                Interval = 1000
            };
            _restApiFillListDebounceTimer.Tick += RestApiFillListDebounceTimerTick;
        }

        void RestApiFillListDebounceTimerTick(Object sender, EventArgs e)
        {
            // Stops first so the timer fires once per burst of calls. It starts again only on the
            // next FillList.
            _restApiFillListDebounceTimer?.Stop();

            // The pending flag is cleared only when a refill actually runs. A tick after disposal
            // does nothing.
            if (!_restApiFillListPending || IsDisposed)
                return;

            _restApiFillListPending = false;
            // The debounced path always asks the list view for a lightweight fill.
            ExecuteFillListCore(true);
        }

        void ExecuteFillListCore(Boolean lightweight = false)
        {
            // Guards against a refill after disposal or before the designer has created the list
            // view.
            if (this.filesListView == null || IsDisposed)
                return;

            this.filesListView.FillList(this, lightweight);
        }

        /// <summary>
        /// Selects the active geometry for the instrument using the last active geometry
        /// for the user stored in the registery settings.  If no previous state is
        /// found, the last value in the list is selected.
        /// </summary>
        protected virtual void SelectLastGeometry()
        {
            // The stored value is a full file name. When nothing is stored, or the file is no
            // longer loaded, the last list entry becomes active.
            string lastGeometry = (string)MainApp.App.Prefs.GetUserSetting(GeometryManagerKey, LastGeometrySubKey, String.Empty);

            // Try and find this as the currently active geometry
            if ((lastGeometry.Length <= 0) || (SelectGeometry(lastGeometry) == false))
            {
                // Could not find it, so try to select the last one in the list
                if (filesListView.Count > 0)
                {
                    // The list view entry and the internal list entry at the same last index are
                    // assumed to be the same geometry.
                    filesListView.Select(filesListView.Count - 1);
                    MakeActiveGeometry(_geometries.Count - 1);
                }
            }
        }

        /// <summary>
        /// Selects the specified file name.
        /// </summary>
        /// <param name="fileName">Name of the file to select.</param>
        /// <returns>Was a Geometry found?</returns>
        private bool SelectGeometry(string fileName)
        {
            bool selected = false;

            // Push selection preventers
            try
            {
                // While this flag is set, a null selection from the list view does not open the
                // New Geometry wizard.
                _ignoreSelectionChange = true;

                if (fileName.Length > 0)
                {
                    // Try to locate the item
                    for (int count = 0; count < _geometries.Count; count++)
                    {
                        // Try to find the matching document
                        if (String.Equals(fileName, _geometries[count].FileName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            // Select the item in our internal list
                            filesListView.SelectGeometry(_geometries[count].Geometry);
                            MakeActiveGeometry(count);

                            OnSelectedGeometryChanged();

                            // Return it was selected
                            selected = true;
                            break;
                        }
                    }
                }
            }
            finally
            {
                // Pop selection preventers
                _ignoreSelectionChange = false;
            }

            return selected;
        }

        /// <summary>
        /// Make the document at the given index the active one and mark it
        /// in the list view.
        /// </summary>
        /// <param name="index">Index for the geometry to make active.</param>
        private void MakeActiveGeometry(int index)
        {
            MakeActiveGeometryNoView(index);
            MakeActiveGeometryView(index);
        }

        /// <summary>
        /// Marks the geometry at the given index as active in the list view.
        /// </summary>
        /// <param name="index">Index of the geometry doc to make active.</param>
        private void MakeActiveGeometryView(int index)
        {
            // The index must be valid. Callers check it first or take it from a successful search.
            filesListView.MakeActiveGeometry(_geometries[index].Geometry, IsActiveGeometryCalibrating);
        }

        /// <summary>
        /// Make the document at the given index the active one, without
        /// updating the list view.
        /// </summary>
        /// <param name="index">Index for the geometry to make active.</param>
        private void MakeActiveGeometryNoView(int index)
        {
            // Any previous geometry gets a private transaction manager before the new index is
            // stored. Only one geometry is ever connected to the shared manager.
            DisconnectActiveGeometry();

            _activeGeometryIndex = index;

            // Connect the transaction manager if the index is valid
            if (this._activeGeometryIndex >= 0)
            {
                // Only RheologyGeometry instances take part in transactions. Other geometry types
                // are made active without one.
                RheologyGeometry geometry = _geometries[_activeGeometryIndex].Geometry as RheologyGeometry;
                if (geometry != null)
                {
                    geometry.TransactionManager = TransactionManager;
                }
            }
        }

        /// <summary>
        /// Unlike the index overload, this does not update the list view. DeleteGeometry refreshes
        /// the view later.
        /// </summary>
        private void MakeActiveGeometry(IGeometryDoc activeGeometryDoc)
        {
            int index = FindGeometryDocIndex(activeGeometryDoc);

            if (index >= 0)
            {
                MakeActiveGeometryNoView(index);
            }
            else
            {
                _activeGeometryIndex = -1;
            }
        }

        /// <summary>
        /// Disconnect active geometry if one is already selected
        /// </summary>
        /// <returns>The geometry doc for the geometry that was active.</returns>
        private IGeometryDoc DisconnectActiveGeometry()
        {
            if (_activeGeometryIndex >= 0)
            {
                IGeometryDoc oldGeometry = _geometries[_activeGeometryIndex];

                RheologyGeometry geometry = oldGeometry.Geometry as RheologyGeometry;
                if (geometry != null)
                {
                    geometry.TransactionManager = new TransactionManager();
                }

                // The type is recorded on every disconnect, so LastActiveGeometryType follows the
                // most recent change.
                this.LastActiveGeometryType = oldGeometry.Geometry.Type;

                _activeGeometryIndex = -1;

                return oldGeometry;
            }

            return null;
        }

        /// <summary>
        /// Called when calbration status has changed
        /// </summary>
        private void OnCalibratingChanged()
        {
            // Only the list marker is updated. With no active geometry a calibration change is not
            // shown.
            if (_activeGeometryIndex >= 0)
            {
                this.filesListView.MakeActiveGeometry(_geometries[_activeGeometryIndex].Geometry, IsActiveGeometryCalibrating);
            }
        }

        /// <summary>
        /// Load any geometry files in a directory
        /// </summary>
        /// <param name="directoryInfo">Info about directory where files are located</param>
        private void LoadFiles(DirectoryInfo directoryInfo)
        {
            CheckParameter.ForNull(directoryInfo);

            // The count before loading decides whether anything was added.
            int oldCount = this.Count;

            try
            {
                // Events are suppressed during the bulk load, so no per-file add event is raised.
                // The flag is restored in the finally block even if a load throws.
                _doRaiseEvents = false;

                // Analyze this directory
                string searchPattern = "*" + GeometryDoc.FileExtension;
                FileInfo[] mainFiles = directoryInfo.GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

                // Add any files found
                List<FileInfo> allFiles = mainFiles.ToList();

                // add any files in the default directory whose names are not already in the main directory
                // this is 'special case' handling to support packaging geometries that came with instruments in the main distribution,
                // while letting users override them if they choose
                string defaultPath = directoryInfo.FullName + @"\" + DefaultSubDirectory;
                if (Directory.Exists(defaultPath))
                {
                    FileInfo[] defaultFiles = new DirectoryInfo(defaultPath).GetFiles(searchPattern, SearchOption.TopDirectoryOnly);

                    foreach (var file in defaultFiles)
                    {
                        if (!allFiles.Any(x => x.Name == file.Name)) // we'll treat the name as the unique identifier
                            allFiles.Add(file); // no match for this file's name, so we use the default directory copy
                    }
                }

                // filter out already loaded files to save needless work
                allFiles.RemoveAll(x => _geometries.Any(y => y.FileName == x.FullName));

                // Load the geometry
                foreach (FileInfo fileInfo in allFiles)
                {
                    // The loader may return null for a file it cannot read. Such files are
                    // skipped.
                    IGeometryDoc geometryDoc = _geometryDocLoader.Load(fileInfo.FullName, this.GeometryFactory);

                    if (geometryDoc != null)
                    {
                        this._geometries.Add(geometryDoc);

                        var scalars = geometryDoc.Geometry as IHasScalars;

                        CheckParameter.ForNull(scalars);
                        if (scalars != null)
                        {
                            // Every loaded geometry is subscribed to its scalar pool.
                            // DeleteGeometry and DisposeMain remove the same handler, so each add
                            // must be matched by one of those.
                            scalars.ScalarPool.Events.OnChanged += GeometryScalarChanged;
                        }
                    }
                }
            }
            finally
            {
                _doRaiseEvents = true;
            }

            if (this.Count != oldCount)
            {
                OnGeometryAdded(null);
            }
        }

        private void FilesListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            if (filesListView.AnySelected)
            {
                IGeometry geometry = filesListView.SelectedGeometry;
                SelectLocalGeometry(geometry);
            }
        }

        private void FilesListViewMouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.ViewSelectedGeometry();
        }

        private void ViewSelectedGeometry()
        {
            IGeometryDoc geometry = this.LocalSelectedGeometryDoc;
            if (geometry != null && this.GetCanViewSelectedGeometry())
            {
                this.ViewGeometry(geometry);
            }
        }

        private void CloseDocumentWindow(IGeometryDoc geometryDoc)
        {
            if (MainApp.App is IDocViewApp docViewApp)
            {
                if (docViewApp.IsDocumentDisplayed(geometryDoc))
                {
                    if (docViewApp.CloseDocumentWindow(geometryDoc) is IDisposable closedDoc)
                    {
                        closedDoc.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Handler for when a geometry has had its scalars modified
        /// </summary>
        /// <param name="sender">object the changes occurred in</param>
        /// <param name="e">Details about the change</param>
        private void GeometryScalarChanged(object sender, MultipleEventArgs e)
        {
            // find what is being changed from the IHasScalars
            ScalarPool scalarPool = sender as ScalarPool;
            CheckParameter.ForNull(scalarPool);

            // Collect a list of changed scalars
            List<Guid> scalarsChanged = new List<Guid>();

            // See what parameters changed so the geometry knows what it needs to update
            foreach (SingleEventArgs singleEvent in e)
            {
                // Each change in a batch is collected. A rename also refreshes the list and
                // repaints the control.
                Guid id = ScalarEventHelper.GetScalarIdFromEventArgs(singleEvent);

                if (id == ScalarIds.Name)
                {
                    // This will result in the geometry list changing
                    OnGeometryChanged(_geometries.FirstOrDefault(d => (d.Geometry as IHasScalars)?.ScalarPool == scalarPool));

                    // Invalidate the control so it draws the geometry name changes
                    this.Invalidate();
                }

                // Summary of all changes
                scalarsChanged.Add(id);
            }

            // Let the active geometry know its contents changed
            if (this.SelectedGeometry != null)
            {
                IHasScalars hasScalars = SelectedGeometry as IHasScalars;
                if (hasScalars != null)
                {
                    // Only changes from the active geometry's own pool reach
                    // OnActiveGeometryContentsChanged. Edits to other geometries are reported only
                    // as renames.
                    if (scalarPool == hasScalars.ScalarPool)
                    {
                        OnActiveGeometryContentsChanged(scalarsChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Handle when a geometry file is deleted from the directory
        /// </summary>
        /// <param name="sender">Sending object.</param>
        /// <param name="e">File event.</param>
        private void DirectoryWatcherDeleted(object sender, FileSystemEventArgs e)
        {
            // Raised on a watcher thread, so the work is moved to the UI thread. The loop stops
            // after the first match because DeleteGeometry removes from the collection being
            // enumerated.
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => DirectoryWatcherDeleted(sender, e)));
                return;
            }

            foreach (IGeometryDoc geometryDoc in _geometries)
            {
                // The path comparison ignores case, as file names on Windows do.
                if (String.Equals(e.FullPath, geometryDoc.FileName, StringComparison.InvariantCultureIgnoreCase))
                {
                    DeleteGeometry(geometryDoc);
                    break;
                }
            }

            // The Active geometry might have been deleted and needs updating file wise
            FillRecentList();
        }

        /// <summary>
        /// Tweak the show calibrations tab menu item
        /// </summary>
        /// <param name="mi">The menu being tweaked.</param>
        /// <returns>Whether menu is enabled or not.</returns>
        private bool TweakShowCalibrations(MenuItemWrapper mi)
        {
            bool enabled;

            // Show calibrations
            IInstrument instrument = ActiveInstrument;
            if (instrument != null)
            {
                enabled = (SelectedGeometry != null && instrument.IsOnline && this.CalibrationTabSupported && !IsInstrumentBusy);
                mi.Visible = instrument.IsOnline && this.CalibrationTabSupported;
            }
            else
            {
                enabled = false;
                mi.Visible = false;
            }

            return enabled;
        }

        /// <summary>
        /// Tests if the command is a valid active geometry command and what
        /// entry number, if any, it contains
        /// </summary>
        /// <param name="command">The command string.</param>
        /// <param name="entryNumber">The history entry number</param>
        /// <returns>
        /// True if the command is an active geometry command, false otherwise
        /// </returns>
        private bool IsActiveGeometryCommand(string command, out int entryNumber)
        {
            bool ret = false;

            entryNumber = -1;

            // Accepts "GeometryActivate" followed by a non-negative integer, with surrounding
            // spaces trimmed. "GeometryActivate3" gives entry 3. "GeometryActivate-1" and
            // "GeometryActivateX" are traced and rejected. The bare prefix is not treated as a
            // command.
            if (command.StartsWith("GeometryActivate") &&
                (command.Length > "GeometryActivate".Length))
            {
                // Check if the last bit is a number
                string num = command.Substring("GeometryActivate".Length);
                num = num.Trim();

                int tmp;
                if (int.TryParse(num, NumberStyles.Integer, CultureInfo.InvariantCulture, out tmp))
                {
                    // Geometry Entry numbers are always positive values in the recent list
                    if (tmp >= 0)
                    {
                        entryNumber = tmp;
                        ret = true;
                    }
                    else
                    {
                        Trace.WriteLine("Invalid active geometry menu item tag " + command);
                    }
                }
                else
                {
                    Trace.WriteLine("Invalid active geometry menu item tag " + command);
                }
            }

            return ret;
        }

        /// <summary>
        /// Tweaks the geometry activate menu
        /// </summary>
        /// <param name="menuItem">The menu item.</param>
        /// <param name="geometryEntryNumber">The geometry recent index being edited.</param>
        /// <returns>If the item should be enabled or not.</returns>
        protected virtual bool TweakActiveGeometryMenu(MenuItemWrapper menuItem, int geometryEntryNumber)
        {
            bool enabled = this.AllowEnableUi && !IsInstrumentBusy;
            bool allow = enabled, visible = false;

            // A menu slot with no matching loaded geometry is hidden rather than disabled.
            if (!(geometryEntryNumber < 0) && this.RecentList != null)
            {
                if (geometryEntryNumber < this.RecentList.Count)
                {
                    IGeometryDoc geometryDocument = FindGeometryDoc(RecentList[geometryEntryNumber].FileName);

                    if (geometryDocument != null)
                    {
                        menuItem.Text = geometryDocument.Geometry.Name;
                        menuItem.Checked = (this.SelectedGeometryDoc == geometryDocument);
                        // The slot may be selected only when derived classes allow selection and
                        // the UI is enabled and idle.
                        enabled = this.CanSelectGeometry && allow;
                        visible = true;
                    }
                }
            }

            menuItem.Visible = visible;

            return enabled;
        }

        private bool TweakActiveGeometryFromList(MenuItemWrapper menuItem)
        {
            bool visible = Count > 0 && this.CanSelectGeometry && !IsInstrumentBusy && SelectedGeometry != null;
            menuItem.Visible = visible;
            return visible;
        }

        /// <summary>
        /// Tweaks the ribbon's new geometry item
        /// </summary>
        /// <param name="mi">Menu item.</param>
        private void TweakRibbonGeometryNew(MenuItemWrapper mi)
        {
            // Like GetCanCreateNewGeometry, a missing guardian allows creation.
            if (MainApp.App.Guardian != null && !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting))
                mi.Enabled = false;
            else
                mi.Enabled = !IsInstrumentBusy;

            // Show the button only when no geometry exists to view (BT 12823)
            mi.Visible = _geometries.Count == 0;
        }

        /// <summary>
        /// A handler for when the geometry manager loads.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Event.</param>
        private void GeometryManagerLoad(object sender, EventArgs e)
        {
            InitializeContextMenu();
        }

        /// <summary>
        /// Populates the recent list of geometries (selected geometries to revert to via drop down list)
        /// </summary>
        protected virtual void FillRecentList()
        {
            CheckParameter.ForNull(this.RecentList);

            // go backwards through the recent list and remove geometries we can't find
            if (this.RecentList != null)
            {
                // Walks backwards so RemoveAt does not shift entries still to be checked. Entries
                // whose files are no longer loaded are dropped.
                for (int count = this.RecentList.Count - 1; count >= 0; count--)
                {
                    IGeometryDoc entry = FindGeometryDoc(this.RecentList[count].FileName);

                    if (entry == null)
                    {
                        this.RecentList.RemoveAt(count);
                    }
                }

                // Now go forwards in order to prepopulate it to the max count
                // just in case the recent file list was disabled
                for (int i = 0; i < this.Count && this.RecentList.Count < MaxRecentListCount; i++)
                {
                    IGeometryDoc doc = this[i];

                    if (doc != null)
                    {
                        RecentList.Add(doc.FileName);
                    }
                }

                // Ensure the active geometry is at the top of the recent list
                if (this.SelectedGeometry != null) this.RecentList.Add(SelectedGeometryDoc.FileName);
            }
        }

        /// <summary>
        /// Initializes the geometry list context menu
        /// </summary>
        private void InitializeContextMenu()
        {
            // Attached once, and only when the application routes commands. Otherwise a later call
            // tries again.
            if (!_contextMenuInitialized)
            {
                ICommandRouter router = MainApp.App as ICommandRouter;
                if (router != null)
                {
                    ContextMenuStrip menu = this.GetContextMenuStrip();

                    // Attach to the context menu
                    this.filesListView.ContextMenuStrip = menu;

                    router.AttachContextMenu(menu);

                    _contextMenuInitialized = true;
                }
            }
        }

        /// <summary>
        /// A toolstrip's button click handler
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Stuff.</param>
        private void GeometryButtonClick(object sender, EventArgs e)
        {
            ToolStripButton button = sender as ToolStripButton;
            if (button != null)
            {
                // Test if it has a tag and use that to execute its command
                string tag = button.Tag as string;
                if (tag != null)
                {
                    // Call the menu handler
                    this.HandleCmd(tag, string.Empty);
                }
            }
        }

        /// <summary>
        /// An application idle callback that updates the main toolstrip's
        /// state based on instrument availability.
        /// </summary>
        /// <param name="sender">Object.</param>
        /// <param name="e">Time stamp.</param>
        private void ApplicationIdle(object sender, EventArgs e)
        {
            newGeometryButton.Enabled = GetCanCreateNewGeometry();
            deleteGeometryButton.Enabled = GetCanDeleteSelectedGeometry();
            viewGeometryButton.Enabled = GetCanViewSelectedGeometry();
        }

        /// <summary>
        /// Handle closing down of objects that need to be closed on disposal.
        /// </summary>
        /// <param name="disposing">true if disposing managed and unmanaged resources; false for unmanaged resources only.</param>
        private void DisposeMain(bool disposing)
        {
            if (disposing)
            {

                // The debounce timer is released first so a pending tick cannot refill a list
                // being torn down.
                if (_restApiFillListDebounceTimer != null)
                {
                    _restApiFillListDebounceTimer.Tick -= RestApiFillListDebounceTimerTick;
                    _restApiFillListDebounceTimer.Dispose();
                    _restApiFillListDebounceTimer = null;
                }

                if (_directoryWatcher != null)
                {
                    _directoryWatcher.Dispose();
                }

                // Restore the no transactions for the currently selected geometry
                RheologyGeometry geom = this.SelectedGeometry as RheologyGeometry;
                if (geom != null)
                {
                    // The selected geometry is given a private transaction manager so it no longer
                    // uses the one being released.
                    geom.TransactionManager = new TransactionManager();
                }

                // Destroy all geometry and remove from scalar pool subscription
                foreach (IGeometryDoc geometryDoc in _geometries)
                {
                    var scalars = geometryDoc.Geometry as IHasScalars;
                    CheckParameter.ForNull(scalars);
                    if (scalars != null)
                    {
                        scalars.ScalarPool.Events.OnChanged -= GeometryScalarChanged;
                    }

                    if (geometryDoc is IDisposable)
                    {
                        (geometryDoc as IDisposable).Dispose();
                    }
                }

                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }

                _transactionManager = null;

                // Removes the idle callback registered in the constructor. Otherwise it would keep
                // reading disposed buttons.
                MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(ApplicationIdle);
            }
        }

        /// <summary>
        /// Pass through handler for when a transaction starts. It will propagate the event to its
        /// local transaction event manager
        /// </summary>
        /// <param name="sender">object raising event</param>
        /// <param name="args">event args</param>
        private void OnStartTransaction(object sender, EventArgs args)
        {
            this.TransactionEvents.StartTransaction();
        }

        /// <summary>
        /// Pass through handler for when a transaction ends. It will propagate the event to its
        /// local transaction event manager
        /// </summary>
        /// <param name="sender">object raising event</param>
        /// <param name="args">event args</param>
        private void OnEndTransaction(object sender, EventArgs args)
        {
            this.TransactionEvents.EndTransaction();
        }

        /// <summary>
        /// Locates the first geometry according to the given file name.
        /// </summary>
        /// <param name="fileName">Full path to a real disk geometry file</param>
        protected IGeometryDoc FindGeometryDoc(string fileName)
        {
            IGeometryDoc geometryDoc = null;

            foreach (IGeometryDoc doc in _geometries)
            {
                // Comparison ignores case in the invariant culture, matching how selections are
                // stored.
                if (String.Compare(doc.FileName, fileName, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                {
                    geometryDoc = doc;
                    break;
                }
            }

            return geometryDoc;
        }

        /// <summary>
        /// Retrieve a list of geometries of the given type. Created to support the Method Editor.
        /// </summary>
        public IReadOnlyCollection<AvailableGeometry> GetAvailableGeometries(GeometryListType allOrAvailable)
        {
            return GeometryFactory.GetAvailableGeometries(allOrAvailable);
        }

        /// <summary>
        /// Obtain the set of parameters that can be initialized when creating a geometry of the given type.
        /// </summary>
        public IParameterInformationList GetAvailableGeometryParameters(GeometryType type, ParameterInformationExportMode exportModes, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByBucketIdContainer)
        {
            // When the factory gives no parameter support for the type, an empty list with the
            // same modes is returned instead of null.
            var ret = (GeometryFactory.Create(type) as IGeometryParameters)?.GetGeometryParameters(GetOrCreateParametersHelper(), exportModes, dataExportFieldByScalarIdByBucketIdContainer);

            if (ret == null)
            {
                ret = new ParameterInformationList(exportModes);
            }

            return ret;
        }

        /// <summary>
        /// Obtain the set of parameters that can be used to perform a geometry measurement. For numeric values only.
        /// </summary>
        public IParameterInformationList GetAvailableNumericGeometryDimensionParameters(GeometryType type, ParameterInformationExportMode exportModes)
        {
            var ret = (GeometryFactory.Create(type) as IGeometryParameters)?.GetNumericGeometryDimensionParameters(exportModes);

            if (ret == null)
            {
                ret = new ParameterInformationList(exportModes);
            }

            return ret;
        }

        /// <summary>
        /// Get the value of a dimension of the given geometry.
        /// </summary>
        public String GetGeometryParameterValueText(IGeometry geometry, Guid parameterId)
        {
            var geometryParameters = geometry as IGeometryParameters;

            // Returns an empty string when the geometry has no parameter support or the id is not
            // among its exported parameters.
            var ret = geometry is IGeometryParameters ? geometryParameters.GetGeometryParameters(GetOrCreateParametersHelper(), ParameterInformationExportMode.Export, EmptyDataExportFieldByScalarIdByBucketIdContainer.Instance).Where(p => p.Id == parameterId).FirstOrDefault().Value : null;

            if (ret == null)
            {
                ret = string.Empty;
            }

            return ret;
        }

        /// <summary>
        /// Sets the value of a dimension of the given geometry.
        /// </summary>
        public void SetGeometryParameterValue(IGeometry geometry, Guid parameterId, Double value)
        {
            ((IGeometryScalars)geometry).SetDimensionIfAlreadyPresent(parameterId, value);
        }

        IGeometryParametersHelperBase GetOrCreateParametersHelper()
        {
            // Created once and kept in a static field, so all instances share one helper.
            if (_parametersHelper == null)
            {
                _parametersHelper = CreateParametersHelper();
            }

            return _parametersHelper;
        }

        static IGeometryParametersHelperBase _parametersHelper;

        /// <summary>
        /// Creates the helper the geometries use to build their parameter lists. Instruments
        /// override this to supply their own helper.
        /// </summary>
        protected virtual IGeometryParametersHelperBase CreateParametersHelper()
        {
            return new GeometryParametersHelperBase();
        }

        /// <summary>
        /// A user geometry whose name contains this marker is treated as external.
        /// </summary>
        const String externalToken = "(External)";

        public IGeometryDoc LoadExternalGeometry(String fileName)
        {
            // Only a real geometry is cached. Loading several external files in a row keeps the
            // first real selection for ClearExternalGeometry.
            if (!isExternalGeom(this.SelectedGeometryDoc))
                this.cachedGeom = this.SelectedGeometryDoc;

            var doc = _geometryDocLoader.Load(fileName, GeometryFactory);

            if (doc != null)
            {
                // The marker in the name is the only thing that identifies an external geometry. A
                // user geometry whose name contains the marker is treated the same way.
                doc.Geometry.Name += externalToken; //To indicate this is temporary
                //We don't select cal tab because, just like externally loaded samples, this geom has no calibration details
                this.AddGeometry(doc);
            }

            return doc;
        }

        public Boolean ClearExternalGeometry()
        {
            List<IGeometryDoc> toBeRemoved = new List<IGeometryDoc>();
            foreach (IGeometryDoc d in this._geometries)
            {
                if (this.isExternalGeom(d))
                    toBeRemoved.Add(d);
            }

            Boolean hadToSelectReal = false;
            // Switches back to the cached geometry before removal, and only when something is
            // being removed. Removing the active external document then does not leave the
            // selection empty.
            if (this.cachedGeom != null && toBeRemoved.Count > 0)
            {
                this.SelectGeometryDoc(this.cachedGeom, 0); //For app code, this informs of geom change
                                                            //For UI code, ensures that the real Geometry tab is selected
                hadToSelectReal = true;
            }

            foreach (IGeometryDoc c in toBeRemoved)
            {
                //Avoid invoking anything that would trigger an attempt to delete any file associated with the geom doc
                c.FileName = null;
                this.DeleteGeometry(c);
            }

            return hadToSelectReal;
        }

        private Boolean isExternalGeom(IGeometryDoc doc)
        {
            if (doc == null)
                return false;

            return doc.Geometry.Name.Contains(externalToken);
        }

        /// <summary>
        /// Holds the last real selection made before an external load. It is not cleared after
        /// being restored.
        /// </summary>
        IGeometryDoc cachedGeom { get; set; }

        #endregion

        #region Component Designer generated code

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem newGeometryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private GeometryListView filesListView;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton newGeometryButton;
        private System.Windows.Forms.ToolStripButton deleteGeometryButton;
        private System.Windows.Forms.ToolStripButton viewGeometryButton;
        private System.Windows.Forms.Panel filesListPanel;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Designer components are released first, then the manager's own resources, then the
            // base class.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GeometryManager));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.filesListPanel = new System.Windows.Forms.Panel();
            this.filesListView = new GeometryListView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.newGeometryButton = new System.Windows.Forms.ToolStripButton();
            this.deleteGeometryButton = new System.Windows.Forms.ToolStripButton();
            this.viewGeometryButton = new System.Windows.Forms.ToolStripButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.newGeometryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.filesListPanel.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStripContainer1
            //
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            //
            // toolStripContainer1.ContentPanel
            //
            this.toolStripContainer1.ContentPanel.Controls.Add(this.filesListPanel);
            resources.ApplyResources(this.toolStripContainer1.ContentPanel, "toolStripContainer1.ContentPanel");
            resources.ApplyResources(this.toolStripContainer1, "toolStripContainer1");
            this.toolStripContainer1.LeftToolStripPanelVisible = false;
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            //
            // toolStripContainer1.TopToolStripPanel
            //
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            //
            // filesListPanel
            //
            this.filesListPanel.Controls.Add(this.filesListView);
            resources.ApplyResources(this.filesListPanel, "filesListPanel");
            this.filesListPanel.Name = "filesListPanel";
            //
            // filesListView
            //
            resources.ApplyResources(this.filesListView, "filesListView");
            this.filesListView.Name = "filesListView";
            this.filesListView.ShowItemToolTips = true;
            this.filesListView.SelectedIndexChanged += new System.EventHandler(this.FilesListViewSelectedIndexChanged);
            this.filesListView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.FilesListViewMouseDoubleClick);
            //
            // toolStrip1
            //
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGeometryButton,
            this.deleteGeometryButton,
            this.viewGeometryButton});
            this.toolStrip1.Name = "toolStrip1";
            //
            // newGeometryButton
            //
            this.newGeometryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.newGeometryButton.Image = Resources.GeometryNew;
            resources.ApplyResources(this.newGeometryButton, "newGeometryButton");
            this.newGeometryButton.Name = "newGeometryButton";
            this.newGeometryButton.Tag = "GeometryNew";
            this.newGeometryButton.Click += new System.EventHandler(this.GeometryButtonClick);
            //
            // deleteGeometryButton
            //
            this.deleteGeometryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.deleteGeometryButton.Image = Resources.GeometryDelete;
            resources.ApplyResources(this.deleteGeometryButton, "deleteGeometryButton");
            this.deleteGeometryButton.Name = "deleteGeometryButton";
            this.deleteGeometryButton.Tag = "GeometryDelete";
            this.deleteGeometryButton.Click += new System.EventHandler(this.GeometryButtonClick);
            //
            // viewGeometryButton
            //
            this.viewGeometryButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.viewGeometryButton.Image = Resources.GeometryView;
            resources.ApplyResources(this.viewGeometryButton, "viewGeometryButton");
            this.viewGeometryButton.Name = "viewGeometryButton";
            this.viewGeometryButton.Tag = "GeometryView";
            this.viewGeometryButton.Click += new System.EventHandler(this.GeometryButtonClick);
            //
            // imageList
            //
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            //
            // contextMenuStrip
            //
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newGeometryToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.viewToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            //
            // newGeometryToolStripMenuItem
            //
            this.newGeometryToolStripMenuItem.Image = Resources.GeometryNew;
            this.newGeometryToolStripMenuItem.Name = "newGeometryToolStripMenuItem";
            resources.ApplyResources(this.newGeometryToolStripMenuItem, "newGeometryToolStripMenuItem");
            this.newGeometryToolStripMenuItem.Tag = "GeometryNew";
            //
            // deleteToolStripMenuItem
            //
            this.deleteToolStripMenuItem.Image = Resources.GeometryDelete;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Tag = "GeometryDelete";
            //
            // viewToolStripMenuItem
            //
            this.viewToolStripMenuItem.Image = Resources.GeometryView;
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            this.viewToolStripMenuItem.Tag = "GeometryView";
            //
            // GeometryManager
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "GeometryManager";
            this.Load += new System.EventHandler(this.GeometryManagerLoad);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.filesListPanel.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Class to sort geometry docs by name
        /// </summary>
        class GeometryDocComparer : IComparer<IGeometryDoc>
        {
            /// <summary>
            /// Compares geometry docs 
            /// </summary>
            /// <param name="document1">Geometry doc 1</param>
            /// <param name="document2">Geometry doc 2</param>
            /// <returns>0 if they are equal</returns>
            public int Compare(IGeometryDoc document1, IGeometryDoc document2)
            {
                // compare only when both parms are valid
                if ((document1 != null) && (document2 != null))
                {
                    IGeometry parameter1 = document1.Geometry;
                    IGeometry parameter2 = document2.Geometry;

                    if ((parameter1 != null) && (parameter2 != null))
                    {
                        // Names are ordered case-sensitively in the current culture. Null
                        // documents or geometries compare equal and keep no defined order.
                        return string.Compare(parameter1.Name, parameter2.Name, false, CultureInfo.CurrentCulture);
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// Delegate for fill list invocation
        /// </summary>
        private delegate void FillListCallback();

        /// <summary>
        /// Delegate for setting the IsCalibration
        /// </summary>
        /// <param name="isCalibrating">bool representing isCalibrating.</param>
        private delegate void SetIsCalibratingDelegate(bool isCalibrating);
    }
}
