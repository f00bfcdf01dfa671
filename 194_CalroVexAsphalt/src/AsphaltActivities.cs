namespace CalroVex.Asphalt
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Xml.Serialization;
    using Definitions;
    using Misc.CustomControls;
    using Panels;
    using Properties;
    using AsphaltAdd;
    using CalroVex.XmlRpc.BaseInterface;
    using static RequestCenter.Request;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using Utils;
    using static CalroVex.Utils.MainApp;

    /// <summary>
    /// This class controls the application's activities such as: startup, loading files, running tests.
    /// Its associated panel is <see cref="MainPanel"/>
    /// </summary>
    public class AsphaltActivities : IAsphaltActivities
    {
        #region File Scope Constants/Fields/Types

        /// <summary>
        /// The sub directory for storing the asphalt settings.
        /// </summary>
        private const string AsphaltSubDirectory = "FastTrack";

        /// <summary>
        /// Contains the information about test definitions.
        /// </summary>
        private static readonly List<TestDefinition> LocalTestDefinitions = new List<TestDefinition>();

        /// <summary>
        /// Holds which tests to show on the test drop down.
        /// </summary>
        private static DictionarySr<string, bool> _testsToShow = new DictionarySr<string, bool>();

        #endregion File Scope Constants/Fields/Types

        #region Dynamic Member Fields

        /// <summary>
        /// Holds the current activity type.
        /// </summary>
        private AsphaltActivityType _currentActivity;

        /// <summary>
        /// Holds the calibration handler.
        /// </summary>
        private AsphaltCalibrate _asphaltCalibrate;

        /// <summary>
        /// Handles the configuration for the application.
        /// </summary>
        private readonly AsphaltConfigure _configuration;

        /// <summary>
        /// Holds the last tab shown for the main panel.
        /// </summary>
        private string _lastTab = "Tests";

        #endregion Dynamic Member Fields

        #region Constructors and Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="T:AsphaltActivities"/> class.
        /// </summary>
        public AsphaltActivities()
        {
            // Set before any handler is created so that an AsphaltRun built while the form is
            // still coming up receives true; StartupCompleted clears it.
            ApplicationStartingUp = true;

            // The tests-to-show file must be loaded before the definitions, because
            // LoadTestDefinitions ends by adding every definition name missing from the loaded
            // dictionary as shown; swapping these two calls would let the file replace those
            // defaults.
            LoadTestsToShow();
            LoadTestDefinitions();
            _configuration = new AsphaltConfigure();
            // MainHandler is created with the last tab, which is "Tests" at this point, and it is
            // reused for every later switch back to the Main activity rather than rebuilt.
            MainHandler = new AsphaltMain(this,_lastTab);
            UtilitiesHandler = new AsphaltUtilities(MainHandler);
            // The utilities handler lives for the whole object, so this subscription is made once
            // here, unlike ActionCompleted, which is attached and detached with the activity.
            UtilitiesHandler.UtilityTypeChanged += UtilityTypeChanged;
        }

        #endregion Constructors and Destructor

        #region Events

        /// <summary>
        /// Occurs when the activity changes such as change from running a test to configuring the instrument.
        /// </summary>
        public event EventHandler ActivityChanged;

        /// <summary>
        /// Occurs when tests to show have changed.
        /// </summary>
        public event EventHandler TestsToShowChanged;

        /// <summary>
        /// Occurs when the sub panel changes.
        /// </summary>
        public event EventHandler SelectionChanged;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets a read only collection that represents all of the test definitions.
        /// </summary>
        public static ReadOnlyCollection<TestDefinition> TestDefinitions
        {
            get
            {
                // A new wrapper is returned on each call; it still views the same static list, so
                // definitions added later show up through an older wrapper too.
                return new ReadOnlyCollection<TestDefinition>(LocalTestDefinitions);
            }
        }

        /// <summary>
        /// Gets the path the all user's asphalt directory.
        /// </summary>
        /// <value>The directory that contains the local asphalt settings.</value>
        public static string AllUsersDirectory
        {
            get
            {
                // Reading this property creates the folder when it is missing, so even a read-only
                // use has that side effect.
                string localDirectory = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers, AsphaltSubDirectory);
                if (!Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }

                return localDirectory;
            }
        }

        /// <summary>
        /// Gets the path of the all user's trios directory.
        /// </summary>
        /// <value>The directory that contains the local asphalt settings.</value>
        public static string AllUsersTriosDirectory
        {
            get
            {
                // Same as AllUsersDirectory but without the asphalt sub directory, so this is the
                // shared data root one level up.
                string localDirectory = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.AllUsers);
                if (!Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }

                return localDirectory;
            }
        }

        /// <summary>
        /// Gets the path the user's asphalt directory.
        /// </summary>
        /// <value>The directory that contains the local asphalt settings.</value>
        public static string CurrentUserDirectory
        {
            get
            {
                // Per-user counterpart of AllUsersDirectory; it also creates the folder on first
                // read.
                string localDirectory = MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.CurrentUser, AsphaltSubDirectory);
                if (!Directory.Exists(localDirectory))
                {
                    Directory.CreateDirectory(localDirectory);
                }

                return localDirectory;
            }
        }

        /// <summary>
        /// Gets the file for storing the tests to show.
        /// </summary>
        private static string TestsToShowFileName
        {
            get
            {
                // The file sits in the all-users folder, so the show and hide choices are shared
                // by every user of the machine.
                return Path.Combine(AllUsersDirectory, "AsphaltTestsToShow.xml");
            }
        }

        /// <summary>
        /// Gets or sets the handler for the main activity.
        /// </summary>
        private AsphaltMain MainHandler { get; set; }

        /// <summary>
        /// Gets or sets the current activity type.
        /// </summary>
        /// <value>The current activity.</value>
        public AsphaltActivityType CurrentActivity
        {
            get
            {
                return _currentActivity;
            }

            set
            {
                // Assigning the current value again does nothing: the handler is not rebuilt and
                // no event is raised.
                if (_currentActivity != value)
                {
                    _currentActivity = value;
                    // The handler must be swapped before listeners are told, so that
                    // ActivityChanged subscribers already see the new ActivityHandler and panel.
                    CreateActivityHandler();
                    OnActivityChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the utility action.
        /// </summary>
        /// <value>The utility action.</value>
        public AsphaltUtilities UtilitiesHandler { get; set; }

        /// <summary>
        /// Gets the current activity handler.
        /// </summary>
        public IAsphaltActivityHandler ActivityHandler { get; private set; }

        /// <summary>
        /// Gets the current activity handler.
        /// </summary>
        public ActivityHandlerBase ActivityHandlerBase { get; set; }

        /// <summary>
        /// Gets the current online document. Only exist while running a test.
        /// </summary>
        /// <value>The online doc.</value>
        public AsphaltResultsDoc OnlineDoc
        {
            get
            {
                AsphaltRun runHandler = ActivityHandler as AsphaltRun;
                // Null whenever the current activity is not a run, including while ActivityHandler
                // is null.
                return runHandler == null ? null : runHandler.OnlineDoc;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the application is starting up.
        /// </summary>
        /// <value>A value indicating whether the application is starting up.</value>
        public bool ApplicationStartingUp { get; private set; }

        /// <summary>
        /// Gets the asphalt calibration.
        /// </summary>
        /// <value>The asphalt calibration.</value>
        public AsphaltCalibrate AsphaltCalibrate
        {
            get
            {
                // Created lazily on first use and then kept, so calibration state survives leaving
                // and re-entering the Calibrate activity.
                return _asphaltCalibrate ?? (_asphaltCalibrate = new AsphaltCalibrate(this));
            }
        }

        /// <summary>
        /// Gets an object that allows setting/getting configuration.
        /// </summary>
        /// <value>The configuration.</value>
        public AsphaltConfigure Configuration { get {return _configuration; } }

        /// <summary>
        /// Gets the total time for an activity such 600 seconds.
        /// </summary>
        public int TotalTime 
        {
            // The null test is on ActivityHandler, while the value comes from ActivityHandlerBase;
            // CreateActivityHandler sets both together, so they are expected to refer to the same
            // object.
            get { return ActivityHandler == null ? 0 : ActivityHandlerBase.TotalTime; }
        }

        /// <summary>
        /// Gets the remaining time for an activity such as 300 seconds for a total time of 600.
        /// </summary>
        public int RemainingTime
        {
            get { return ActivityHandler == null ? 0 : ActivityHandlerBase.RemainingTime; }
        }

        /// <summary>
        /// Gets a value indicating whether we should prompt the user with toast.
        /// </summary>
        /// <value>A value indicating whether the user should be prompted.</value>
        public bool DoPromptUser
        {
            get { return ActivityHandler != null && ActivityHandlerBase.DoPromptUser;}
        }

        /// <summary>
        /// Gets a value indicating whether we should flash the time remaining.
        /// </summary>
        /// <value>
        ///   <c>true</c> if should flash the time remaining; otherwise, <c>false</c>.
        /// </value>
        public bool DoFlashTime
        {
            get { return ActivityHandler != null && ActivityHandlerBase.DoFlashTime;}
        }

        /// <summary>
        /// Gets the state of the lab view display such as initial, temperature, test.
        /// </summary>
        /// <value>The state of the lab view display.</value>
        public AsphaltLabView.ViewState LabViewState
        {
            get
            {
                // With no handler the display falls back to the initial view.
                return ActivityHandler == null ? AsphaltLabView.ViewState.Initial : ActivityHandlerBase.LabViewState;
            }
        }

        #endregion Properties

        #region Static Methods

        /// <summary>
        /// Finds a test definition based on the test name passed in.
        /// </summary>
        /// <param name="testName">The test name.</param>
        /// <returns>
        /// The test definition with the matching name.
        /// If no matching test definition is found returns null.
        /// </returns>
        public static TestDefinition FindTestDefinition(string testName)
        {
            TestDefinition result = null;
            // Null or empty names return null without searching. Surrounding spaces are ignored
            // because the name is trimmed first.
            if (!string.IsNullOrEmpty(testName) && LocalTestDefinitions != null)
            {
                testName = testName.Trim();

                // Perform case insensitive search!
                foreach (TestDefinition testEntry in LocalTestDefinitions)
                {
                    // The first match wins; LoadTestDefinitions keeps names unique under this same
                    // comparison.
                    if (string.Compare(testName, testEntry.Name, StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        result = testEntry;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Gets a value indicating whether the specified test should be show.
        /// </summary>
        /// <param name="testName">Name of the test.</param>
        /// <returns>
        ///   <c>true</c> if the test should be shown; otherwise, <c>false</c>.
        /// </returns>
        public static bool GetShouldShowTest(string testName)
        {
            // Unknown names count as hidden, not shown.
            return _testsToShow.ContainsKey(testName) && _testsToShow[testName];
        }

        /// <summary>
        /// Gets the directory of the calibrations.
        /// </summary>
        public static string GetCalibrationsDirectory(IInstrument instrument)
        {
            // Calibrations are kept per instrument type, under the shared data root without the
            // asphalt sub directory, for example <root>\<InstrumentTypeName>.
            string localDirectory = Path.Combine(AllUsersTriosDirectory, instrument.InstrumentTypeName);

            if (!Directory.Exists(localDirectory))
            {
                Directory.CreateDirectory(localDirectory);
            }

            return localDirectory;
        }
        #endregion Static Methods

        #region Methods

        /// <summary>
        /// Sets the tests to show.
        /// </summary>
        /// <param name="testsToShow">The tests to show.</param>
        public void SetTestsToShow(Dictionary<string, bool> testsToShow)
        {
            bool anythingToSave = false;
            // Only names already known are updated; names not in the stored dictionary are
            // ignored, so this call cannot add new tests.
            foreach (string testName in testsToShow.Keys)
            {
                if (_testsToShow.ContainsKey(testName))
                {
                    bool value = testsToShow[testName];
                    if (_testsToShow[testName] != value)
                    {
                        _testsToShow[testName] = value;
                        anythingToSave = true;
                    }
                }
            }

            // The event fires only when a value actually changed. Nothing is written here;
            // persisting is left to SaveTestsToShow.
            if (anythingToSave && TestsToShowChanged != null)
            {
                TestsToShowChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Saves the tests to show.
        /// </summary>
        /// <returns>True is successfully saved.</returns>
        public static bool SaveTestsToShow()
        {
            bool result = false;
            string fileName = TestsToShowFileName;
            StreamWriter streamWriter = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DictionarySr<string, bool>));
                // false means the file is overwritten, not appended to.
                streamWriter = new StreamWriter(fileName, false, Encoding.UTF8);
                serializer.Serialize(streamWriter, _testsToShow);
                result = true;
            }
            catch (IOException exception)
            {
                // File access problems are shown to the user and reported as false. Any other
                // failure, such as a serialization error, is rethrown as an XmlException that
                // names the file.
                TAMessageBox.Show(MainApp.App.MainForm, Resources.AsphaltActivities_SaveTestsToShow_Exception, exception.ToString(), MessageBoxIcon.Hand);
            }
            catch (Exception exception)
            {
                throw new XmlException(string.Format(Resources.AsphaltActivities_SaveTestsToShow_The_file___0___may_have_been_corrupted_, fileName), exception);
            }
            finally
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Gets or sets the tab to select on the main panel the next time the activity panel is requested.
        /// </summary>
        /// <value>The tab to select, or null to keep the current tab.</value>
        public string SetPanelTab { get; set; }

        /// <summary>
        /// Gets the application to show, such as main panel or calibrating panel, etc.
        /// </summary>
        /// <returns>Returns the correct control based on the current activity.</returns>
        public Control GetActivityPanel()
        {
            // When the returned panel is the main panel, the pending tab is applied once and then
            // cleared, so the request only affects the next fetch.
            var panel = ActivityHandler == null ? null : ActivityHandlerBase.GetActivityPanel();
            var mainPanel = panel as MainPanel;
            if (SetPanelTab != null && mainPanel != null)
            {
                mainPanel.SetPanel(SetPanelTab);
                SetPanelTab = null;
            }
            return panel;
        }

        /// <summary>
        /// Prepares to close the application.
        /// </summary>
        internal void PreCloseApp()
        {
            if (ActivityHandler != null)
            {
                // Only the current handler is told; handlers that are cached but not active get no
                // notice here.
                ActivityHandlerBase.PreCloseApp();
            }
        }

        /// <summary>
        /// Triggered after the application is completely started.
        /// </summary>
        internal void StartupCompleted()
        {
            // Cleared before notifying the handler, so anything it starts already sees that
            // startup is over.
            ApplicationStartingUp = false;
            // This expects an activity to be set already; ActivityHandlerBase stays null until
            // CurrentActivity is first changed.
            ActivityHandlerBase.StartupCompleted();
            // The start shows the Utilities activity (its status) while the instrument starts; once started, the program
            // returns to Main, as it does after a utility action that shows its status, where MainPanel's tabs show.
            CurrentActivity = AsphaltActivityType.Main;
        }

        /// <summary>
        /// Returns a value indicating whether the specified type is enabled.
        /// </summary>
        /// <param name="activity">The type to query.</param>
        /// <returns>Returns a value indicating whether the specified type is enabled.</returns>
        internal bool IsEnabled(AsphaltActivityType activity)
        {
            bool result = true;
            // Switching to another activity is blocked while the current handler reports that it
            // is running; the current activity itself is always enabled.
            if (activity != _currentActivity && ActivityHandler != null)
            {
                result = !ActivityHandlerBase.IsRunning;
            }

            return result;
        }

        #endregion Methods

        #region File Scope Methods

        /// <summary>
        /// Loads the tests to show.
        /// </summary>
        private static void LoadTestsToShow()
        {
            string fileName = TestsToShowFileName;
            if (File.Exists(fileName))
            {
                StreamReader streamReader = null;
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(DictionarySr<string, bool>));
                    streamReader = new StreamReader(fileName, Encoding.UTF8);
                    // If the file holds some other type, the "as" cast makes the dictionary null,
                    // and later lookups on _testsToShow would then fail.
                    _testsToShow = serializer.Deserialize(streamReader) as DictionarySr<string, bool>;
                }
                catch (IOException exception)
                {
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.AsphaltActivities_SaveTestsToShow_Exception, exception.ToString(), MessageBoxIcon.Hand);
                }
                catch (Exception exception)
                {
                    // Any non-IO failure, including malformed XML, is raised as an XmlException
                    // naming the file; this can happen inside the constructor.
                    throw new XmlException(string.Format(Resources.AsphaltActivities_SaveTestsToShow_The_file___0___may_have_been_corrupted_, fileName), exception);
                }
                finally
                {
                    if (streamReader != null)
                    {
                        streamReader.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Creates an activity handler based on the current activity type.
        /// </summary>
        private void CreateActivityHandler()
        {
            // The old handler must be unhooked first; otherwise a cached handler such as Configure
            // or Calibrate would gain a second subscription each time it is re-entered.
            DisconnectActivityHandler();

            switch (_currentActivity)
            {
                case AsphaltActivityType.Main:
                    AsphaltApp.Instance.MainAsphaltForm.SetWaterMark(null, null);
                    // Called directly to restore the message for the remembered tab before the
                    // event is hooked.
                    mainHandler_TabChanged(this, new MainSelectionEventArgs { Tag = _lastTab });
                    MainHandler.SelectionChanged += mainHandler_SelectionChanged;
                    MainHandler.TabChanged += mainHandler_TabChanged;
                    ActivityHandler = MainHandler;
                    ActivityHandlerBase = MainHandler;
                    break;

                case AsphaltActivityType.Run:
                    // A fresh run handler is made each time; it is the only kind that
                    // DisconnectActivityHandler disposes.
                    AsphaltRun runHandler = new AsphaltRun(ApplicationStartingUp);
                    runHandler.RunStageChanged += RunHandlerRunStageChanged;
                    ActivityHandler = runHandler;
                    ActivityHandlerBase = runHandler;
                    break;

                case AsphaltActivityType.Calibrate:
                case AsphaltActivityType.CalibrationSelection:
                    // The cached calibrate instance is reused, so its subscription must be removed
                    // when leaving, or events would be handled twice.
                    AsphaltCalibrate calibrateHandler = AsphaltCalibrate;
                    calibrateHandler.CalibrationTypeChanged += CalibrationTypeChanged;
                    ActivityHandler = calibrateHandler;
                    ActivityHandlerBase = calibrateHandler;
                    break;

                case AsphaltActivityType.Configure:
                    AsphaltConfigure configureHandler = Configuration;
                    configureHandler.ConfigurationTypeChanged += ConfigurationTypeChanged;
                    configureHandler.BackRequested += OnBackRequested;
                    ActivityHandler = configureHandler;
                    ActivityHandlerBase = configureHandler;
                    break;

                case AsphaltActivityType.Utility:
                    UtilitiesHandler.ActionCompleted += UtilitiesHandler_ActionCompleted;
                    ActivityHandler = UtilitiesHandler;
                    ActivityHandlerBase = UtilitiesHandler;
                    break;
            }
        }

        private void mainHandler_TabChanged(object sender, EventArgs e)
        {
            // During shutdown tab changes are ignored, so neither the form message nor the
            // remembered tab is updated.
            if (!AsphaltApp.Instance.IsShuttingDown)
            {
                MainSelectionEventArgs selection = e as MainSelectionEventArgs;
                if (selection == null)
                {
                    return;
                }

                switch (selection.Tag)
                {
                    case "Tests":
                        AsphaltApp.Instance.MainAsphaltForm.Message = Resources.MessageTests;
                        break;

                    case "Utilities":
                        AsphaltApp.Instance.MainAsphaltForm.Message = Resources.MessageUtilities;
                        break;

                    case "Configure":
                        AsphaltApp.Instance.MainAsphaltForm.Message = Resources.MessageConfigure;
                        break;

                    case "Calibrate":
                        // Calibrate sets no message but still clears the watermark and is
                        // remembered.
                        break;

                    default:
                        // Unknown tags return before _lastTab is updated, so only the four tags
                        // listed here can be remembered and restored.
                        return;
                }

                // The watermark is cleared on any known tab change; a later selection may set it
                // again.
                AsphaltApp.Instance.MainAsphaltForm.SetWaterMark(null, null);
                _lastTab = selection.Tag;
            }
        }

        private void mainHandler_SelectionChanged(object sender, EventArgs e)
        {
            MainSelectionEventArgs args = e as MainSelectionEventArgs;
            if (args == null)
            {
                return;
            }

            // The tag is expected in the form "activity.item", for example "Configure.4". A tag
            // without a dot makes tmp[1] throw.
            string[] tmp = args.Tag.Split('.');
            if (SelectionChanged != null)
            {
                string tag = tmp[1];
                Bitmap bitMap = null;
                string type = null;
                string buttonTag = null;
                switch (tag)
                {
                    case "OriginalBinder":
                        buttonTag = "OriginalBinder";
                        type = "Original Binder";
                        break;
                    case "CannonStandard":
                        buttonTag = "CannonStandard";
                        type = "Cannon Standard";
                        break;
                    case "RTFOResidue":
                        buttonTag = "RTFOResidue";
                        type = "RTFO Residue";
                        break;
                    // The button image key does not always equal the selection tag; for example
                    // "MSCR" uses the "HighStress" image.
                    case "MSCR":
                        buttonTag = "HighStress";
                        type = "MSCR";
                        break;
                    case "PAVResidue":
                        buttonTag = "PAVResidue";
                        type = "PAV Residue";
                        break;
                    case "HighStressRepeatedCreep":
                        buttonTag = "HighStressRepeated";
                        type = "High Stress Repeated Creep";
                        break;
                    case "LASTest":
                        buttonTag = "LASTest";
                        type = "LAS test";
                        break;
                    // The configure items are selected by number strings; each one maps to its own
                    // button image and title.
                    case "1":
                        buttonTag = "ApplicationSettings";
                        type = "Application Settings";
                        break;
                    case "10":
                        buttonTag = "GeometrySettings";
                        type = "Geometry Settings";
                        break;
                    case "4":
                        buttonTag = "ConfigureTests";
                        type = "Test Settings";
                        break;
                    case "8":
                        buttonTag = "SelectTemplates";
                        type = "Tests to Display";
                        break;
                    case "2":
                        buttonTag = "ReportSettings";
                        type = "Report Settings";
                        break;
                    case "9":
                        buttonTag = "ConfigureCalendar";
                        type = "Calibration Intervals";
                        break;
                    case "7":
                        buttonTag = "CommonSettings";
                        type = "Common Settings";
                        break;
                    case "3":
                        buttonTag = "ConfigureTemp";
                        type = "Temperature Calibration";
                        break;
                    case "ZeroGap":
                        buttonTag = "ZeroGap";
                        type = "Zero Gap";
                        break;
                    case "StartUp":
                        buttonTag = "Startup";
                        type = Resources.AsphaltUtilities_StartUp_Title;
                        break;
                    case "ShutDown":
                        buttonTag = "Shutdown";
                        type = Resources.AsphaltUtilities_ShutDown_Title;
                        break;
                }

                if (!string.IsNullOrEmpty(buttonTag))
                {
                    bitMap = AsphaltButton.GetAsphaltButton(buttonTag, MainAsphaltForm.PrimaryButtonColor);
                }

                // Tags not in the list leave the current watermark as it is, but the event is
                // still raised.
                if (bitMap != null && type != null)
                {
                    AsphaltApp.Instance.MainAsphaltForm.SetWaterMark(bitMap, type);
                }

                // The part before the dot is passed on as the activity, and the part after it as
                // the tag.
                SelectionChanged(this, new ActivitySelectEventArgs{Activity = tmp[0], Tag = tag });
            }
        }

        /// <summary>
        /// Disconnects the activity handler.
        /// </summary>
        private void DisconnectActivityHandler()
        {
            if (ActivityHandler != null)
            {
                // Only handlers made per activity are disposed. Main, Configure, Calibrate and
                // Utilities are kept in fields and reused, so disposing them would break later
                // switches; a run handler, or any other type, gets disposed.
                bool disposeHandler = true;
                AsphaltRun runHandler = ActivityHandler as AsphaltRun;
                if (runHandler != null)
                {
                    runHandler.RunStageChanged -= RunHandlerRunStageChanged;
                }
                else
                {
                    AsphaltConfigure configureHandler = ActivityHandler as AsphaltConfigure;
                    if (configureHandler != null)
                    {
                        configureHandler.ConfigurationTypeChanged -= ConfigurationTypeChanged;
                        configureHandler.BackRequested -= OnBackRequested;
                        disposeHandler = false;
                    }
                    else
                    {
                        AsphaltCalibrate calibrationHandler = ActivityHandler as AsphaltCalibrate;
                        if (calibrationHandler != null)
                        {
                            calibrationHandler.CalibrationTypeChanged -= CalibrationTypeChanged;
                            disposeHandler = false;
                        }
                        else
                        {
                            AsphaltUtilities utilityHandler = ActivityHandler as AsphaltUtilities;
                            if (utilityHandler != null)
                            {
                                utilityHandler.ActionCompleted -= UtilitiesHandler_ActionCompleted;
                                disposeHandler = false;
                            }
                            else
                            {
                                AsphaltMain mainHandler = ActivityHandler as AsphaltMain;
                                if (mainHandler != null)
                                {
                                    mainHandler.SelectionChanged -= mainHandler_SelectionChanged;
                                    mainHandler.TabChanged -= mainHandler_TabChanged;
                                    disposeHandler = false;
                                }
                            }
                        }
                    }
                }

                if (disposeHandler)
                {
                    // Disposal goes through ActivityHandlerBase, which is not cleared here;
                    // CreateActivityHandler overwrites it right after.
                    ActivityHandlerBase.Dispose();
                }

                ActivityHandler = null;
            }
        }

        /// <summary>
        /// Called when the activity has changed so the controls can respond.
        /// </summary>
        private void OnActivityChanged()
        {
            // The delegate is copied so a handler that unsubscribes during the call cannot leave
            // the field null between the check and the invoke.
            EventHandler temp = ActivityChanged;
            if (temp != null)
            {
                temp(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the run hander stage changes.  For example during run when changing between run, pause, stop, ready.
        /// </summary>
        /// <param name="sender">The object triggering the event.</param>
        /// <param name="e">The empty event arguments.</param>
        private void RunHandlerRunStageChanged(object sender, EventArgs e)
        {
            OnActivityChanged();
            AsphaltRun handler = sender as AsphaltRun;
            if (handler != null && handler.RunStage == AsphaltRunStage.Finish)
            {
                // When a run finishes, the app returns to Main; through the setter this
                // disconnects and disposes the run handler.
                CurrentActivity = AsphaltActivityType.Main;
            }
        }

        /// <summary>
        /// Called when the configuration type in the configure activity has changed.
        /// </summary>
        /// <param name="sender">The object triggering the event.</param>
        /// <param name="e">The empty event arguments.</param>
        private void ConfigurationTypeChanged(object sender, EventArgs e)
        {
            OnActivityChanged();
        }

        /// <summary>
        /// Called when a back request is sent.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">The event arguments.</param>
        private void OnBackRequested(object sender, EventArgs e)
        {
            OnActivityChanged();
            AsphaltConfigure handler = sender as AsphaltConfigure;
            // Back only leaves Configure when no configuration page is open; otherwise it just
            // refreshes listeners.
            if (handler != null && handler.ConfigurationType == AsphaltConfigurationType.Select)
            {
                CurrentActivity = AsphaltActivityType.Main;
            }
        }

        /// <summary>
        /// Called when the calibration type in the calibration activity has changed.
        /// </summary>
        /// <param name="sender">The object triggering the event.</param>
        /// <param name="e">The empty event arguments.</param>
        private void CalibrationTypeChanged(object sender, EventArgs e)
        {
            OnActivityChanged();
        }

        /// <summary>
        /// Called when the utility type has changed.
        /// </summary>
        /// <param name="sender">The object triggering the event.</param>
        /// <param name="e">The empty event arguments.</param>
        private void UtilityTypeChanged(object sender, EventArgs e)
        {
            OnActivityChanged();
        }

        /// <summary>
        /// Called when the utility action completes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="UtilityActionCompletedEventArgs"/> instance containing the event data.</param>
        private void UtilitiesHandler_ActionCompleted(object sender, UtilityActionCompletedEventArgs e)
        {
            OnActivityChanged();
            // The app returns to Main only for actions that show a status, and only once no
            // utility is selected.
            if (UtilitiesHandler.GetActionShowsStatus(e.ActionType) && UtilitiesHandler.CurrentType == AsphaltUtilityType.None)
            {
                CurrentActivity = AsphaltActivityType.Main;
            }
        }

        /// <summary>
        /// Updates the tests to show.
        /// </summary>
        private static void UpdateTestsToShow()
        {
            foreach (TestDefinition test in LocalTestDefinitions)
            {
                if (!_testsToShow.ContainsKey(test.Name))
                {
                    // New tests default to shown; existing entries, including hidden ones and
                    // entries for tests no longer present, are left unchanged.
                    _testsToShow.Add(test.Name, true);
                }
            }
        }

        /// <summary>
        /// Loads the information from the tests.
        /// </summary>
        private static void LoadTestDefinitions()
        {
            // Definitions are read from the install folder, not the data folders, and only files
            // matching Asphalt*.xml are loaded.
            string path = Path.Combine(Application.StartupPath, "FastTrack\\Tests");
            if (Directory.Exists(path))
            {
                string[] files = Directory.GetFiles(path, "Asphalt*.xml");
                foreach (string file in files)
                {
                    try
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(TestDefinition));
                        // The reader is closed even if Deserialize throws and the catch swallows
                        // the error.
                        TestDefinition testDefinition;
                        using (TextReader textReader = new StreamReader(file))
                        {
                            testDefinition = (TestDefinition)serializer.Deserialize(textReader);
                            textReader.Close();
                        }
                        // When names clash ignoring case, the first file loaded wins; the file
                        // order comes from Directory.GetFiles.
                        if (FindTestDefinition(testDefinition.Name) == null)
                        {
                            LocalTestDefinitions.Add(testDefinition);
                        }
                        else
                        {
                            Trace.WriteLine("Duplicate test name found " + testDefinition.Name);
                        }
                    }
                    catch (Exception)
                    {
                        // Corrupt files are skipped.
                    }
                }
            }

            // Runs even when the folder is missing, in which case nothing is added.
            UpdateTestsToShow();
        }

        #endregion File Scope Methods
    }
}
