/*
 * Wraps one instrument connection backed by an ISuperTartDB. The constructor turns the
 * TartInstrType into a connection point, and the static helpers sort every type into a family
 * (Ares, RSA or DMA) and a variant (live, Offline or Server). RunState is the shared state at the
 * centre: its setter raises RunStateChanged, posts a status notice, and signals the Python side on
 * Error, while CanRun, IsOnline, IsRunning and IsBusy read or force it. Test control sends
 * commands through SuperTart, and Reset runs its command sequence on a background task. The fields
 * prefs and resultsFactory are not assigned here, but DefaultExperimentName, saveBinOps, StopTest
 * and Reset dereference them.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using PyThunk = CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Common.Util;
using CalroVex.Common.PublicInterfaces.Common.Enums;
using System.Threading.Tasks;

namespace CalroVex.CommonComponents.InstrumentAresG2 {
    /// <summary>
    /// Base for the instrument controllers; the virtual test-control methods below return false
    /// here and are meant to be overridden.
    /// </summary>
    public class TartInstrumentBase {
        readonly private TartInstrType instrType;
        readonly ISuperTartDB superTart;
        protected IPreferences prefs;
        protected IRealTimeResultFactory resultsFactory;
        private readonly IMainApp mainApp;
        private readonly string connectionPoint;
        private ITartUI tartUI;
        /// <summary>
        /// InstrScriptState starts as ScriptState(0). GetConnectionPoint throws for an unlisted
        /// type, so an unknown TartInstrType fails construction before mainApp is stored.
        /// </summary>
        public TartInstrumentBase( ISuperTartDB tartDb, string ipAddress, TartInstrType tartType, IMainApp theMainApp ) {
            this.instrType = tartType;
            InstrScriptState = new ScriptState( 0 );
            this.superTart = tartDb;
            connectionPoint = GetConnectionPoint( tartType, ipAddress );
            this.mainApp = theMainApp;
        }

        /// <summary>
        /// Live types connect to the given IP address, Offline types get the literal "Offline", and
        /// Server types get null; any other value throws ApplicationException.
        /// </summary>
        private static string GetConnectionPoint( TartInstrType tartType, string ipAddress ) {
            switch ( tartType ) {
                case TartInstrType.AresG2:
                case TartInstrType.RSAG2:
                case TartInstrType.NGDMA:
                    return ipAddress;

                case TartInstrType.AresG2Offline:
                case TartInstrType.RSAG2Offline:
                case TartInstrType.NGDMAOffline:
                    return "Offline";

                case TartInstrType.AresG2Server:
                case TartInstrType.RSAG2Server:
                case TartInstrType.NGDMAServer:
                    return null;

                default:
                    throw new ApplicationException( "Invalid TartInstrType: " + tartType.ToString() );
            }
        }

        /// <summary>
        /// Each family test accepts the live, Offline and Server variant of one family; e.g.
        /// IsAres(AresG2Server) is true and IsAres(RSAG2) is false.
        /// </summary>
        public static bool IsAres( TartInstrType tartType ) {
            switch ( tartType ) {
                case TartInstrType.AresG2:
                case TartInstrType.AresG2Offline:
                case TartInstrType.AresG2Server:
                    return true;
            }
            return false;
        }

        public static bool IsRSA( TartInstrType tartType ) {
            switch ( tartType ) {
                case TartInstrType.RSAG2:
                case TartInstrType.RSAG2Offline:
                case TartInstrType.RSAG2Server:
                    return true;
            }
            return false;
        }

        public static bool IsDMA( TartInstrType tartType ) {
            switch ( tartType ) {
                case TartInstrType.NGDMA:
                case TartInstrType.NGDMAOffline:
                case TartInstrType.NGDMAServer:
                    return true;
            }
            return false;
        }

        public bool InitFlag { get; protected set; }
        public bool SuppressData { set; get; } = false;

        /// <summary>
        /// convical place to determine whether we're dealing with a new motor type
        /// </summary>
        public static bool IsRSADMAType( TartInstrType tartType ) {
            return IsRSA( tartType ) || IsDMA( tartType );
        }

        /// <summary>
        /// Works through the mapped InstrumentType rather than InstrType, and gives the same answer
        /// as IsRSADMAType(InstrType) because GetInstrumentType groups the same variants.
        /// </summary>
        public bool IsRSADMA {
            get {
                return InstrumentType == InstrumentType.RSAG2 || InstrumentType == InstrumentType.DMA;
            }
        }

        public TartInstrType InstrType { get { return instrType; } }

        public ISuperTartDB SuperTart { get { return superTart; } }
        public string ConnectionPoint { get { return connectionPoint; } }

        bool simpleStepFlag = false;
        public virtual bool IsSimpleStep {
            get { return this.simpleStepFlag; }
            set { this.simpleStepFlag = value; }
        }

        /// <summary>
        /// Returns a name with a leading backslash: "\LastStep.tri" when IsSimpleStep is set,
        /// otherwise "\LastRun.tri"; only the simple-step branch touches prefs and the file system.
        /// </summary>
        public string DefaultExperimentName {
            get {
                if ( IsSimpleStep ) {
                    // Per-user application data folder keyed by InstrumentTypeName, e.g. "DMA850"
                    // for any NGDMA type.
                    string path = prefs.GetApplicationDataPath( ApplicationDataScope.User, new string[] { InstrumentTypeName } );
                    DateTime lastRun = DateTime.MinValue;
                    string sLastRun = Path.Combine( path, "LastRun.tri" );
                    if ( File.Exists( sLastRun ) ) lastRun = File.GetLastWriteTime( sLastRun );
                    DateTime lastStep = DateTime.MinValue;
                    string sLastStep = Path.Combine( path, "LastStep.tri" );
                    if ( File.Exists( sLastStep ) ) lastStep = File.GetLastWriteTime( sLastStep );

                    return ( IsSimpleStep ) ? @"\LastStep.tri" : @"\LastRun.tri";
                }
                else {
                    return @"\LastRun.tri";
                }
            }
        }
        public CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType InstrumentType {
            get => GetInstrumentType( InstrType );
        }

        /// <summary>
        /// DMA types are reported as "DMA850"; every other type uses the enum name, e.g. "RSAG2" or
        /// "AresG2".
        /// </summary>
        public static string GetInstrumentTypeName( TartInstrType tartType ) {
            CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType insType = GetInstrumentType( tartType );

            return insType == InstrumentType.DMA ? "DMA850" : insType.ToString();
        }
        /// <summary>
        /// Any type that is not RSA or DMA maps to AresG2, including values outside the enum, so
        /// this never throws, unlike GetConnectionPoint.
        /// </summary>
        private static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType GetInstrumentType( TartInstrType tartType ) {
            switch ( tartType ) {
                case TartInstrType.RSAG2:
                case TartInstrType.RSAG2Offline:
                case TartInstrType.RSAG2Server:
                    return InstrumentType.RSAG2;

                case TartInstrType.NGDMA:
                case TartInstrType.NGDMAOffline:
                case TartInstrType.NGDMAServer:
                    return InstrumentType.DMA;
            }
            return InstrumentType.AresG2;
        }
        public ScriptState InstrScriptState { get; set; }

        public string InstrumentTypeName {
            get => GetInstrumentTypeName( InstrType );
        }

        public string SerialNumber { get; set; }

        public string Name { get; set; }



        /// <summary>
        /// Disconnects before killing the tart; both steps are skipped when SuperTart is null.
        /// </summary>
        public virtual void CloseConnection() {
            if ( SuperTart != null ) SuperTart.Disconnect();
            if ( SuperTart != null ) SuperTart.KillTart();
        }

        /// <summary>
        /// Value-change handler: looks up the changed entry in TartDic, ignores entries that are
        /// not a TartValue, and handles only the serial number and name. An empty string leaves the
        /// earlier value in place.
        /// </summary>
        protected void AresG2Instrument_OnValueChanged( ITartWrap tw, TocDef tdChng ) {
            TartValue tartVal = SuperTart.TartDic[tdChng] as TartValue;
            if ( tartVal != null ) {
                string val = tartVal.GetString();
                switch ( tdChng ) {
                    case TocDef.instr_serial_number:
                        if ( val.Length > 0 ) SerialNumber = tartVal.GetString();
                        break;

                    case TocDef.name_string:
                        if ( val.Length > 0 ) Name = val;
                        break;
                }
            }
        }

        public ITartUI TartUI { get { return tartUI; } set { tartUI = value; } }

        /// <summary>
        /// All Notify and InfoMsg overloads forward to TartUI and drop the message silently when no
        /// UI has been assigned.
        /// </summary>
        public void Notify( int aresError, EvtSeverity sev, string msgStr, bool bForceModal ) {
            if ( TartUI != null ) tartUI.Notify( aresError, sev, msgStr, bForceModal );
        }
        public void Notify( NotificationLevel noteType, TartInstrError errorCode ) {
            if ( TartUI != null ) tartUI.Notify( noteType, errorCode );
        }
        public void Notify( NotificationLevel noteType, TartInstrError errorCode, string str ) {
            if ( TartUI != null ) tartUI.Notify( noteType, errorCode, str );
        }
        public void InfoMsg( AresInfoMsg msg ) {
            if ( tartUI != null )
                this.TartUI.InfoMsg( msg );
        }
        public void InfoMsg( AresInfoMsg msg, string s ) {
            if ( tartUI != null )
                this.TartUI.InfoMsg( msg, s );
        }

        public IRealTimeResultFactory ResultsFactory {
            get {
                return this.resultsFactory;
            }
        }

        /// <summary>
        /// Running is allowed only from InstrumentReady; Paused, Running, Error, Offline and None
        /// all give false.
        /// </summary>
        public virtual bool CanRun { get { return RunState == RunState.InstrumentReady; } }

        /// <summary>
        /// Any state other than Offline counts as online, including None and Error.
        /// </summary>
        public bool IsOnline { get { return ( RunState != RunState.Offline ); } }

        /// <summary>
        /// With user level None the instance is always master; otherwise it is master only when the
        /// tart's UID is 1.
        /// </summary>
        public bool IsMaster {
            get {
                if ( this.UserLevel == UserLevels.None ) return true;
                return ( SuperTart.UID == 1 );
            }
        }

        /// <summary>
        /// The level is read from the main application; assignments are ignored.
        /// </summary>
        public UserLevels UserLevel {
            get {
                return mainApp.UserLevel;
            }
            set {
            }
        }
        bool busyFlag = false;
        /// <summary>
        /// The setter always forces RunState to InstrumentReady, and the RunState setter raises its
        /// own event when the state was different. The extra event here fires only when the busy
        /// flag changed and the state was already InstrumentReady. E.g. busy true→false while Ready
        /// raises one (Ready, Ready) event; while Running, only the setter's (Running, Ready) event
        /// is raised.
        /// </summary>
        public bool IsBusy {
            get { return busyFlag; }
            set {
                bool oldVal = ( this.busyFlag != value );
                this.busyFlag = value;
                bool bNotInstrReady = ( RunState != RunState.InstrumentReady );
                RunState = RunState.InstrumentReady;
                if ( oldVal && !bNotInstrReady ) RunStateChanged?.Invoke( this, new RunStateEventArgs( RunState, RunState ) );
            }
        }

        public bool IsRunning {
            get { return ( RunState == RunState.Running ); }
        }



        public event EventHandler<RunStateEventArgs> RunStateChanged;
        public event EventHandler<EventArgs> MasterChanged {
            add {
            }
            remove {
            }
        }

        /// <summary>
        /// volatile, so reads on other threads see the latest state without locking.
        /// </summary>
        volatile RunState runState = RunState.None;
        public RunState RunState {
            get => runState;
            // Assigning the current value returns early, with no event and no notice. The field is
            // updated before the handlers run, so handlers that read RunState see the new state,
            // and the Python error signal follows the handlers.
            set {
                if ( value == runState ) return;
                RunState oldVal = this.runState;
                this.runState = value;
                if ( this.runState == RunState.Error ||
                    this.runState == RunState.Offline ||
                    this.runState == RunState.None
                    ) {
                    Notify( NotificationLevel.Status, TartInstrError.RunState, String.Format( "RunState Transition : {0}", runState ) );
                }
                RunStateChanged?.Invoke( this, new RunStateEventArgs( oldVal, this.runState ) );
                // notify the PyThunk side (.NET->C++->Python)
                if ( this.runState == RunState.Error ) {
                    PyThunk.InstrControlNotify.NotifyError();
                }
            }
        }

        /// <summary>
        /// The file is written only for user levels at or below SuperUser in enum order, and
        /// FileMode.Create replaces any earlier BinOps.isi. LastCodeImage is updated for every
        /// caller whatever the level.
        /// </summary>
        protected void saveBinOps( BinOpList ops ) {
            if ( UserLevel <= UserLevels.SuperUser ) {
                string path = System.IO.Path.Combine( prefs.UserPath, "BinOps.isi" );
                using ( FileStream fs = new FileStream( path, FileMode.Create ) ) {
                    BinaryWriter bw = new BinaryWriter( fs );
                    byte[] bytes = ops.ToBytes();
                    bw.Write( bytes );
                    bw.Close();
                }
            }

            LastCodeImage = ops; // save over the top
        }

        public BinOpList LastCodeImage { get; set; }
        public string Location { get; set; }

        /// <summary>
        /// Stop Test
        /// </summary>
        /// <returns></returns>
        public virtual bool StopTest( bool stopOnError = false ) {
            if ( IsOnline && !stopOnError) {
                InfoMsg( AresInfoMsg.SendAbort );
                if ( resultsFactory.ResultsFileOnline != null ) ResultsFactory.ResultsFileOnline.SetOffline();
                return SuperTart.SetCmdOpRemote( OpId.TESTABORT, new UVar( 0 ) );
            }
            return false;
        }

        /// <summary>
        /// Pause test
        /// </summary>
        /// <returns></returns>
        public virtual bool PauseTest() {
            InfoMsg( AresInfoMsg.SendPause );

            return false;
        }

        /// <summary>
        /// Resume after explicit pause
        /// </summary>
        /// <returns></returns>
        public virtual bool ResumeTest() {
            return false;
        }

        /// <summary>
        /// Go on to next step in script
        /// </summary>
        /// <returns></returns>
        public virtual bool GoToNext() {
            return false;
        }

        /// <summary>
        /// Hmmmm, no good usage ... and confusion with GotoNext????
        /// </summary>
        /// <returns></returns>
        public virtual bool Override() {
            return false;
        }


        /// <summary>
        /// resetTask is queued on the thread pool and not awaited, so Reset returns true before the
        /// commands reach the instrument. Meanwhile the calling thread takes the results file
        /// offline and clears IsBusy, which also forces RunState to InstrumentReady.
        /// </summary>
        public virtual bool Reset() {
            Task.Run( () => resetTask() );

            if ( IsOnline ) {
                if ( ResultsFactory.ResultsFileOnline != null ) {
                    ResultsFactory.ResultsFileOnline.SetOffline();
                    killTheGreenBall();
                }
            }
            IsBusy = false;
            return true;
        }

        /// <summary>
        /// Moves the results document from Running to Offline; a document in any other state is
        /// left as it is.
        /// </summary>
        private void killTheGreenBall() {
            if ( ResultsFactory.ResultsFileOnline != null && ResultsFactory.ResultsFileOnline.Results != null ) {
                var doc = ResultsFactory.ResultsFileOnline.Results.Doc;
                if ( doc != null && doc.RunningState == RunningState.Running )
                    doc.RunningState = RunningState.Offline;
            }
        }

        /// <summary>
        /// Runs on a background thread, so the one-second sleeps do not block the caller. It aborts
        /// the test, zeroes testControl locally and then pushes it to the server. DMA instruments
        /// also get an error-clear op and a Clear_Errors user request, each after a one-second
        /// wait.
        /// </summary>
        private void resetTask() {
            InfoMsg( CalroVex.CommonComponents.InstrumentAresG2.AresInfoMsg.SendReset );

            SuperTart.SetCmdOpRemote( OpId.TESTABORT, new UVar( 0 ) );
            SuperTart.SetObject( TocDef.testControl, (uint)0 );
            SuperTart.PushObjectToServer( TocDef.testControl );
            if ( InstrumentType == InstrumentType.DMA ) {
                System.Threading.Thread.Sleep( 1000 );
                SuperTart.SetCmdOpRemote( OpId.STPCLRERROR, new UVar( 0 ) );
                System.Threading.Thread.Sleep( 1000 );
                SuperTart.PushIntObject( TocDef.userRequest, (int)UserRequest.Clear_Errors );
                InfoMsg( AresInfoMsg.SendClearErrors );
            }
        }

        /// <summary>
        /// Only from Paused: reads the current test id from aresCode and restarts that test with
        /// BEGTEST. The cast throws InvalidCastException when SuperTart is another ISuperTartDB
        /// implementation; in any other state the method returns false.
        /// </summary>
        public bool IseResume() {
            if ( RunState == RunState.Paused ) {
                int testId = ( (SuperTartDB)SuperTart ).PullIntObject( TocDef.aresCode );
                return SuperTart.SetCmdOpRemote( OpId.BEGTEST, new UVar( testId ) );
            }
            return false;
        }

        public bool Disconnect() {
            Trace.WriteLine( " ********** issue disconnect ************" );
            return true;
        }
    }
}
