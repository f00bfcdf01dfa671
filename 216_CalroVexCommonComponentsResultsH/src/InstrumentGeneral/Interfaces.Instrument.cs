using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using CalroVex;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.BatchProcessing;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Core contract every instrument implements; NewResults and RunStateChanged are how callers
    /// learn of data and state changes during a run.
    /// </summary>
    public interface IInstrument
    {
        event EventHandler<NewResultsEventArgs> NewResults;

        event EventHandler<RunStateEventArgs> RunStateChanged;

        /// <summary>
        /// The results file the instrument is currently working with.
        /// </summary>
        ResultsFile Results { get; }

        InstrumentType InstrumentType { get; }

        string InstrumentTypeName { get; }

        string Name { get; }

        string SerialNumber { get; }

        /// <summary>For ethernet communication - instruments only</summary>
        string ConnectionPoint { get; }

        /// <summary>
        /// When false, CreateExperiment is not expected to be offered for this instrument.
        /// </summary>
        bool CanCreateExperiments { get; }

        IAppViewFactory AppViewFactory { get; }

        //-------------------------------------------------------------------
        // If this instrument instance can run a test, true.
        //
        bool CanRun { get; }

        //-------------------------------------------------------------------
        // \returns True if a test is being performed.
        //
        bool IsRunning { get; }

        //-------------------------------------------------------------------
        // \returns True if the instrument is communicating with its hardware.
        //
        bool IsOnline { get; }

        //-------------------------------------------------------------------
        // \returns True if this instance is the master instance of the hardware.
        //
        bool IsMaster { get; }

        //-------------------------------------------------------------------
        // Gets and sets the requested UI activity.
        //
        UserLevels UserLevel { get; set; }

        // \returns True if the instrument is performing a test.
        RunState RunState { get; }

        // Sets or indicates if instrument is busy
        //
        bool IsBusy { set; get; }

        //-------------------------------------------------------------------
        // Gets the ui request values and returns them in a user defined object.
        // \returns The user request.
        //
        object GetUIRequest();

        /// <summary>
        /// Builds a new results file for an experiment on this instrument.
        /// </summary>
        ResultsFile CreateExperiment();

        /// <summary>
        /// Ends the connection to the hardware; further calls that need the device should expect
        /// IsOnline to be false.
        /// </summary>
        void CloseConnection();

        //True if this test is only single instance
        bool SingleInstanceOnly { get; }

        /// <summary>
        /// Runs the currently defined procedure. May show UI dialogs.
        /// </summary>
        /// <returns>True if the test was run.</returns>
        /// <remarks>
        /// If true this assumes that some event processing is possible and that it is safe to 
        /// execute UI activities on the application user interface thread.
        /// </remarks>
        bool RunTest(IAppDoc runDoc);

        /// <summary> Stops an on going run, if any. Does not show UI dialogs.</summary>
        /// <returns>True if the test was stopped.</returns>
        bool StopTest(bool stopOnError = false);
    }

    /// <summary>
    /// Raised so a last-point scalar view can refresh when its variable set or the current zone
    /// changes.
    /// </summary>
    public interface ILastPointScalarViewProvider
    {
        event EventHandler DisplayedVariablesChanged;
        event EventHandler CurrentZoneChanged;
    }

    /// <summary>
    /// Supplies the text shown for the most recent data point; callers check DoShowLastPointText
    /// before displaying LastPointText.
    /// </summary>
    public interface ILastPointTextProvider
    {
        bool DoShowLastPointText { get; }
        string LastPointText { get; }

        event EventHandler LastPointTextChanged;
    }

    /// <summary>
    /// Gives access to the point the user selected and to the attachment data behind it.
    /// </summary>
    public interface IHasPointData
    {
        /// <summary>
        /// The instrument that owns the point data is returned through the out parameter along with
        /// the attachments.
        /// </summary>
        AttachmentList GetSelectedPointData(out IInstrumentPointData instrument);
        int GetSelectedPointNumber();

        event EventHandler<SelectedPointEventArgs> SelectedPointChanged;
    }

    public interface IInstrumentPointData
    {
        // The point graph type will be the data typeID of the attachment
        // of points that are plotted. I need a way to know which data
        // type is plotted then I can get the plotParms from the recipe that was used to plot that graph.
        // from that I can get the pointIndexByType for that graph.

        Guid LastPointGraphType { get; set; }		// Type of graph on which to display last result point data.

        /// <summary>
        /// Resolves how points of the given data type are defined for the given results matrix.
        /// </summary>
        PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix);

        event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        // Keep the last waveform matrix.
        ResultsMatrix LastWaveformMatrix { get; set; }

        /// <summary>
        /// Sets the last waveform matrix together with the point data definition it belongs to,
        /// unlike the plain property setter.
        /// </summary>
        void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef);
    }

    /// <summary>
    /// Marker interface with no members; implementing it is itself the signal.
    /// </summary>
    public interface IResponsibleInstrument
    {
    }

    /// <summary>
    /// Returns the limits that apply to one procedure step.
    /// </summary>
    public interface IInstrumentProcedureLimitsSupport
    {
        ILimitsPool GetProcedureLimits(Procedure step);
    }

    public interface IOwnerDrawInstrument
    {
        //-------------------------------------------------------------------
        // Called to create an instrument UI object.
        // Parameters:
        //		parentControl - the control that the new UI should be added to
        //		nameOfObject - the name of the UI object required
        //		arguments - arguments if the object being required needs them
        //
        object CreateInstrumentObject(Control parentControl, [Localizable(false)]string nameOfObject, out Type retType, Object[] arguments);
        //
        object GetObjectProperty(Object obj, Type objType, string propertyName, out Type propertyType);
    }
    /// <summary>
    /// Exposes the instrument and whether a procedure of the given instrument type may be loaded.
    /// </summary>
    public interface IHasInstrument
    {
        IInstrument Instrument { get; }
        bool CanLoadProcedure(InstrumentType instrumentType);
    }
    /// <summary>
    /// Gives access to the procedure held by the implementer.
    /// </summary>
    public interface IHasProcedure
    {
        Procedure Procedure { get; }
    }
    /// <summary>
    /// Gives access to the procedure factory and the real-time parameters.
    /// </summary>
    public interface IHasProcedureFactory
    {
        IProcedureFactory ProcedureFactory { get; }
        IRealTimeParameters RealTimeParameters { get; }
    }
    /// <summary>
    /// Gives access to the sample record.
    /// </summary>
    public interface IHasSample
    {
        Sample Sample { get; }
    }
    /// <summary>
    /// Gives access to the options record.
    /// </summary>
    public interface IHasOptions
    {
        Options Options { get; }
    }
    /// <summary>
    /// Check InstrumentEventsPresent before relying on InstrumentEvents.
    /// </summary>
    public interface IHasInstrumentEvents
    {
        bool InstrumentEventsPresent { get; }
        ResultsMatrix InstrumentEvents { get; set; }
    }
    /// <summary>
    /// Builds an instrument for the given access descriptor.
    /// </summary>
    public interface IInstrumentFactory
    {
        IInstrument CreateInstrument(INST_ACCESS instAccess);
    }
    /// <summary>
    /// Receives a Windows device-change message; the message is passed by reference so the handler
    /// can alter it.
    /// </summary>
    public interface IDeviceChangeHandler
    {
        void OnDeviceChange(ref Message message);
    }
    /// <summary>
    /// Loads a procedure file into the experiment tab.
    /// </summary>
    public interface IExperimentTabLoader
    {
        void LoadProcedureFile(string procFile);
    }
    /// <summary>
    /// Live status strings and whether a run may start now.
    /// </summary>
    public interface IInstrumentActivity
    {
        string RealTimeStatus { get; }
        bool CanStartRun { get; }
        string TempReading { get; }
    }
    /// <summary>
    /// Drives the experiment status display; ExperimentStatusTimeLeft holds the remaining time
    /// shown.
    /// </summary>
    public interface IInstrumentExperimentStatus
    {
        void ClearExperimentStatusDisplay();
        void ShowExperimentStatusTextOnly(string text);
        string ExperimentStatusText { get; set; }
        StatusControlDisplayItems ExperimentStatusDisplay { get; set; }
        int ExperimentStatusTimeLeft { get; set; }
    }
    /// <summary>
    /// Gap handling for instruments whose geometry needs a set gap between fixtures.
    /// </summary>
    public interface IInstrumentGap
    {
        /// <summary>
        /// Checks the gap against the given geometry.
        /// </summary>
        bool CheckGap(IGeometry geometry);


        /// <summary>
        /// Current gap reported by the instrument.
        /// </summary>
        double InstrumentGap
        {
            get;
        }

        /// <summary>
        /// Allowed deviation from the target gap.
        /// </summary>
        double GapTolerance
        {
            get;
        }

        /// <summary>
        /// How long the gap must stay within tolerance before it counts as reached.
        /// </summary>
        int GapTimeInTolerance
        {
            get;
        }

        /// <summary>
        /// When true, callers wait for the gap to settle before going on.
        /// </summary>
        bool DoWaitForGap
        {
            get;
        }



        /// <summary>
        /// Moves to the gap required by the given geometry; returns whether that succeeded.
        /// </summary>
        bool SetGap(IGeometry geometry);


        /// <summary>
        /// NaN is the default and means no specific gap was requested.
        /// </summary>
        bool CanMoveHeadUp(double requiredGap = double.NaN);

        /// <summary>
        /// When true, the user is asked before the instrument goes to the gap.
        /// </summary>
        bool DoPromptGoToGap
        {
            get;
        }

        /// <summary>
        /// Whether a warning is shown when the gap is tared.
        /// </summary>
        bool ShowWarningWhenTaringGap { get; set; }

    }
    /// <summary>
    /// Where the instrument is located.
    /// </summary>
    public interface IInstrumentLocation
    {
        string Location { get; }
    }
    /// <summary>
    /// XML export of results; SupportsIUPACSchema tells whether that schema is offered.
    /// </summary>
    public interface IInstrumentXmlExport
    {
        bool SupportsIUPACSchema { get; }

        IResultsXmlExporter GetResultsExporter();
    }
    /// <summary>
    /// Sends notifications that were held back for later.
    /// </summary>
    public interface IInstrumentNotifications
    {
        void PostDeferredNotifications();
    }
    /// <summary>
    /// Handles and validates automation commands against the active document.
    /// </summary>
    public interface IInstrumentAutomation
    {
        bool LastRunSucceeded { get; }
        /// <summary>
        /// Returns a result string; the out flag tells the caller whether to reset the suspended
        /// state of automation.
        /// </summary>
        string HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended);
        /// <summary>
        /// Returns false and fills errorMessage when the command is rejected.
        /// </summary>
        bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc, out string errorMessage);
    }
    /// <summary>
    /// OnInitializationComplete is the hook after setup; InitializationComplete reports whether it
    /// has run.
    /// </summary>
    public interface IInstrumentInitialization
    {
        void OnInitializationComplete();
        bool InitializationComplete { get;}
    }
    /// <summary>
    /// Hooks around saving and closing documents; the bool results let the instrument block a close
    /// or an application exit.
    /// </summary>
    public interface IInstrumentDocumentSupport
    {
        void BeforeSaveDocument(IAppDoc document);
        void AfterSaveDocument(IAppDoc document);
        bool BeforeCloseDocument(IAppDoc document);
        bool AllowCloseDocument(IAppDoc document);
        bool CanCloseApp();
    }
    /// <summary>
    /// Data-side hooks: variable preferences, limits, scalar changes and file load.
    /// </summary>
    public interface IInstrumentDataSupport
    {
        void SetInstrumentVariablePreferences(IVariablePreferences preferences);
        ILimitsPool Limits { get; }
        void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex);
        void OnFileLoaded(IResultsDoc document);
    }
    /// <summary>
    /// Support for importing data into a results file the instrument creates.
    /// </summary>
    public interface IInstrumentDataImportSupport
    {
        List<Guid> AllowedVariablesForImport { get; }
        ResultsFile CreateResultsFileForImport();
        /// <summary>
        /// Sets the procedure and ramp type of an imported step from the variables it holds.
        /// </summary>
        void SetProcedureAndRampTypeForImport(ResultsZone step, List<Guid> variables);
    }


    /// <summary>
    /// Loads or saves instrument settings, either from the default location or from a named file.
    /// </summary>
    public interface IInstrumentSettings
    {
        bool LoadInstrument();
        bool LoadInstrument(string fileName);
        bool SaveInstrument();
    }

    /// <summary>
    /// Scalars used for instrument control.
    /// </summary>
    public interface IInstrumentScalars
    {
        ScalarPool ControlScalars { get; }
    }

    /// <summary>
    /// Interface to update scalars and porobe code flags in the instrument when 
    /// there are procedure changes.
    /// </summary>
    public interface IInstrumentProcedureScalars
    {
        /// <summary>
        /// Called when the scalar list of a procedure bucket changes.
        /// </summary>
        void ProcedureScalarListChanged(ScalarBucket scalarBucket, Guid scalarId);
    }

    /// <summary>
    /// Procedure hooks: geometry change, creation and the factory used.
    /// </summary>
    public interface IInstrumentProcedure
    {
        void ProcedureGeometryChanged(Procedure procedure);
        IProcedureFactory ProcedureFactory { get; }
        void ProcedureCreated(Procedure procedure);
    }

    /// <summary>
    /// Checks a procedure, resets it to its pre-run state, and checks the procedures of a loaded
    /// file.
    /// </summary>
    public interface IInstrumentProcedureCheck
    {
        void CheckProcedure(Procedure procedure);
        void ResetToPreRun(Procedure procedure);
        void OnFileLoadedProcedureCheck(IResultsDoc document);
    }

    /// <summary>
    /// Extended run control; CheckCanRun returns false with a message when the test cannot run,
    /// either at run start or before it.
    /// </summary>
    public interface IInstrumentRunExtended
    {
        event EventHandler<StepRunEventArgs> StepRunStarted;
        bool CheckCanRun(ResultsFile testDefinition, bool atRunStart, out string message);
        bool IsProcedureInstrumentTypeValid(InstrumentType instrumentType);
        IRunnableProc GetRunnableProcedure(Procedure step);
        void RemoteRunStarted();
        void RemoteRunEnded();
    }

    /// <summary>
    /// Geometry support on the instrument: factory, manager and sending a geometry to the hardware.
    /// </summary>
    public interface IInstrumentGeometry
    {
        IGeometryFactory GeometryFactory { get; }
        void SendGeometry(IGeometry geometry);
        IGeometryManager GeometryManager { get; }
        void InitializeGeometrySupport();
        void ProcedureGeometryChanged(Procedure procedure);
    }


    /// <summary>
    /// Moves scalar values between a WPF form and the form processor; arguments are untyped
    /// objects.
    /// </summary>
    public interface IWpfFormScalarExtracter
    {
        void SetForm(object mainForm);
        void WriteScalars(object xmlFormProcessor);
        /// <summary>
        /// Returns whether reading the scalars succeeded.
        /// </summary>
        bool ReadScalars(object xmlFormProcessor);
        Scalar[] GetScalarsUsed(object xmlFormProcessor);
    }


    /// <summary>
    /// Creates a scalar extracter bound to the given scalars and variables handler.
    /// </summary>
    public interface IInstrumentWpfFormScalarExtracter
    {
        IWpfFormScalarExtracter GetScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler);
    }

    /// <summary>
    /// Host for real-time panels; ActivePanel names the panel shown.
    /// </summary>
    public interface IRealTimeHost
    {
        string ActivePanel
        {
            get;
            set;
        }
        void OnStateChanged();
        Control FindPanel(string id);
        /// <summary>
        /// visibleOnly limits the update to panels that are shown; the overload without arguments
        /// leaves that choice to the host.
        /// </summary>
        void ForceDataUpdate(bool visibleOnly);
        void ForceDataUpdate();


    }


    /// <summary>
    /// Indexed list of history documents an instrument can show; indexes run from 0 to Count - 1.
    /// </summary>
    public interface IHistoryDocuments
    {
        int Count { get; }
        IHistoryDocumentSettings this[int index] { get; }
        IInstrument Instrument { get; }
        /// <summary>
        /// Shows the document whose settings Type matches the value passed.
        /// </summary>
        void ShowDocument(int type);
    }

    /// <summary>
    /// Display settings for one history document.
    /// </summary>
    public interface IHistoryDocumentSettings
    {
        int Type { get; }
        string Title { get; }
        string Description { get; }
        System.Drawing.Image Image { get; }
    }

    /// <summary>
    /// Connects the history view to a tab and remembers the open section.
    /// </summary>
    public interface IHistoryViewSettings
    {
        string OpenSection { get; set; }
        void ConnectView(IAppView tab);
        void DisconnectView();
    }

    /// ############################################################
    //Shear rheo type interfaces
    /// ############################################################

    public interface IInstrControlBase
    {
        /// <summary>
        /// Scalars, their bucket and the bucket id used for instrument control.
        /// </summary>
        ScalarPool Scalars { get; }
        ScalarBucket Bucket { get; }
        Guid BucketID { get; }

        //Methods to setup the bucket
        bool MergeBucket(ScalarPool s);
        bool AddBucket(Guid g);  //Only works if the scalar is of a type that doesn't contain a value
        bool AddBucket(Guid g, double d);
        bool AddBucket(Guid g, int i);
        // Can also append Setpoint Scalars now -- but only use for setpoints!
        bool AppendScalar(string scalarName, Guid g, ValueStorageType vst);
        //  VSTYPE_STEP,
        //  VSTYPE_CUM_NONE
        //  CUM_USER_ONLY
        //  CUM_USER_REMAINDER
        //  CUM_ACTUAL

        bool InitForTest();
        /// <summary>
        /// Refreshes the online state of the control.
        /// </summary>
        void RefreshOnline();
        /// <summary>
        /// Ids of the scalars saved with the set.
        /// </summary>
        List<Guid> SaveScalarSet { get; }
    }

    /// <summary>
    /// Oven camera control; CameraLightCmd is the light level requested and CameraLight the level
    /// reported back.
    /// </summary>
    public interface IOvenCameraControl : IInstrControlBase
    {
        /// <summary>
        /// Sends one camera command; returns whether it succeeded.
        /// </summary>
        bool DoCmd(TempCameraCmd cmd);
        int CameraLight { get; }
        int CameraLightCmd { get; set; }
    }


    /// <summary>
    /// A panel that can capture an image when CaptureEnabled is set.
    /// </summary>
    public interface ICameraPanel
    {
        /// <summary>
        /// Returns the captured image.
        /// </summary>
        Image CaptureImage();
        bool CaptureEnabled { get; set; }
    }

    /// <summary>
    /// Interface that defines instrument camera behavior.
    /// </summary>
    public interface IInstrumentCamera
    {
        /// <summary>
        /// Determines if camera has related setting.
        /// </summary>
        /// <param name="setting">Setting to verify.</param>
        /// <returns>Returns true if setting is supported.</returns>
        bool SupportsSetting(CameraSetting setting);

        /// <summary>
        /// Starts setting's auto-focus process.
        /// </summary>
        /// <param name="setting"></param>
        void StartFocus(CameraSetting setting);

        /// <summary>
        /// Stops setting's auto-focus process.
        /// </summary>
        /// <param name="setting"></param>
        void StopFocus(CameraSetting setting);

        /// <summary>
        /// Gets setting's value.
        /// </summary>
        /// <param name="setting">Setting to get its value.</param>
        /// <returns>Returns setting's value.</returns>
        double GetCameraSetting(CameraSetting setting);

        /// <summary>
        /// Sets setting's value.
        /// </summary>
        /// <param name="setting">Setting to set its value.</param>
        /// <param name="value">Setting value.</param>
        void SetCameraSetting(CameraSetting setting, double value);

        /// <summary>
        /// Fires when a camera setting value is changed.
        /// </summary>
        event EventHandler<CameraSettingChangedEventArgs> SettingChanged;
    }
}
