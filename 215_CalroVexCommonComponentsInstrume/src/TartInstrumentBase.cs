using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AresLink;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.PublicInterfaces.Utils;
using CalroVex.Utils;
using CalroVex.ISLCode;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BinOp;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

#pragma warning disable 1591, 67, 169
namespace CalroVex.CommonComponents.InstrumentAresG2
{

  #region Public Classes

  /// <summary>
  /// Shared base for online, offline and server instrument connections. The constructor picks the
  /// database link by instrument type, and RunState drives what the control methods may do.
  /// </summary>
  public class TartInstrumentBase
  {
    private readonly TartInstrType instrType;
    private readonly ISuperTartDB superTart;
    protected IPreferences prefs;
    protected IRealTimeResultFactory resultsFactory;
    private readonly string connectionPoint;

    /// <summary>
    /// Online types connect, wait, set the file path and run the login check. Offline types use a
    /// stub rooted at the user path. Server types open a link with no address.
    /// </summary>
    public TartInstrumentBase( string ipAddress, IPreferences prefs, TartInstrType tartType )
    {
      instrType = tartType;
      InstrScriptState = new ScriptState( 0 );

      // The length is checked before the separator and instrument folder are appended, so the
      // final path can run past 240 characters by that suffix.
      if( prefs.UserPath.Length > 240 )
        throw new ApplicationException( Resources.TartInstrumentBase_TartInstrumentBase_User_directory_pathname_too_long );

      string userPath = prefs.UserPath;
      if( ! userPath.EndsWith( "\\" ) ) // that's a \ followed by \\...in that order
        userPath += "\\";
      // For example, "C:\Data" becomes "C:\Data\" and then "C:\Data\Ares\" for an AresG2 type, or
      // "C:\Data\DMA850\" for an NGDMA type.
      userPath = userPath + InstrumentTypeName + "\\";
      ExitApplication = false;

      switch( tartType )
      {
        case TartInstrType.AresG2:
        case TartInstrType.RSAG2:
        case TartInstrType.NGDMA:
        {
          connectionPoint = ipAddress;
          try
          {
            superTart = new SuperTartDB( ipAddress );
          }
          catch( Exception ex )
          {
            // Wrapped so the caller's message names the address that failed, with the cause kept
            // as the inner exception.
            throw new ApplicationException( string.Format( Resources.FailedToConnectToTartDatabase, ipAddress ), ex );
          }

          // Blocks the constructing thread for two seconds on every online connection, before the
          // first calls to the new link.
          System.Threading.Thread.Sleep( 2000 );

          superTart.SetFilePath( userPath );
          // handleUserLogin only returns true; the non-master operator case leaves by exception,
          // so the constructor never completes for it.
          ExitApplication = handleUserLogin();
          break;
        }

        case TartInstrType.AresG2Offline:
        case TartInstrType.RSAG2Offline:
        case TartInstrType.NGDMAOffline:
        {
          connectionPoint = "Offline";
          superTart = new SuperTartStub( userPath );
          break;
        }

        case TartInstrType.AresG2Server:
        case TartInstrType.RSAG2Server:
        case TartInstrType.NGDMAServer:
        {
          // connectionPoint is left null for server types, so ConnectionPoint returns null for
          // them.
          superTart = new SuperTartDB();
          superTart.SetFilePath( userPath );
          break;
        }

        default:
          throw new ApplicationException( "Invalid TartInstrType: " + tartType );
      }
    }

    public static bool IsAres( TartInstrType tartType )
    {
      switch (tartType)
      {
        case TartInstrType.AresG2:
        case TartInstrType.AresG2Offline:
        case TartInstrType.AresG2Server:
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Unit factors the limits use: newtons to grams-force (ARES and RSA), rad/s to mrad/s.
    /// </summary>
    public const double F_GRAMS_PER_NEWTON = AresScaling.GramsPerNewton;
    public const double F_GRAMS_PER_NEWTON_RSA = AresScaling.GramsPerNewton;
    public const double F_MILLIRADS_PER_SEC = 1000.0;

    public static bool IsRSA( TartInstrType tartType )
    {
      switch (tartType)
      {
        case TartInstrType.RSAG2:
        case TartInstrType.RSAG2Offline:
        case TartInstrType.RSAG2Server:
        {
          return true;
        }
      }
      return false;
    }

    public static bool IsDMA(TartInstrType tartType)
    {
      switch (tartType)
      {
        case TartInstrType.NGDMA:
        case TartInstrType.NGDMAOffline:
        case TartInstrType.NGDMAServer:
        {
          return true;
        }
      }
      return false;
    }

    public bool InitFlag { get; protected set; } = false;

    public bool ExitApplication { get; set; }

    public bool SuppressData { get; set; }

    public static bool IsRSADMAType(TartInstrType tartType)
    {
      return (IsRSA(tartType) || IsDMA(tartType));
    }

    public bool IsRSADMA
    {
      get
      {
        return InstrumentType == InstrumentType.RSAG2 || InstrumentType == InstrumentType.DMA;
      }
    }

    public TartInstrType InstrType
    {
      get { return instrType; }
    }

    public ISuperTartDB SuperTart
    {
      get { return superTart; }
    }

    public string ConnectionPoint
    {
      get { return connectionPoint; }
    }

    #region Simple Step Mode

    private bool simpleStepFlag = false;

    public virtual bool IsSimpleStep
    {
      get { return simpleStepFlag; }
      set { simpleStepFlag = value; }
    }

    public string DefaultExperimentName
    {
      get
      {
        if (IsSimpleStep)
        {
          string dataPath = prefs.GetApplicationDataPath(ApplicationDataScope.Local, InstrumentTypeName);

          // determine data from last run scenario
          DateTime dtRun = DateTime.MinValue;
          string lastRunPath = Path.Combine(dataPath,"LastRun.tri");
          if (File.Exists(lastRunPath))
          {
            dtRun = File.GetLastWriteTime(lastRunPath);
          }

          // determine data from last step scenario
          DateTime dtStep = DateTime.MinValue;
          string stepRunPath = Path.Combine(dataPath, "LastStep.tri");
          if (File.Exists(stepRunPath))
          {
            dtStep = File.GetLastWriteTime(stepRunPath);
          }

          return IsSimpleStep ? "\\LastStep.tri" : "\\LastRun.tri";
        }
        else
          return "\\LastRun.tri";
      }
    }

    #endregion

    public InstrumentType InstrumentType
    {
      get { return GetInstrumentType( InstrType ); }
    }

    /// <summary>
    /// Every type not listed here, including all AresG2 variants, maps to Ares.
    /// </summary>
    public static InstrumentType GetInstrumentType( TartInstrType tartType )
    {
        switch( tartType )
        {
          case TartInstrType.RSAG2:
          case TartInstrType.RSAG2Offline: 
          case TartInstrType.RSAG2Server: 
              return InstrumentType.RSAG2;

          case TartInstrType.NGDMA: 
          case TartInstrType.NGDMAOffline:
          case TartInstrType.NGDMAServer: 
              return InstrumentType.DMA;

          default:
              return InstrumentType.AresG2;
        }
    }

    public ScriptState InstrScriptState { get; set; }

    public string InstrumentTypeName
    {
      get { return GetInstrumentTypeName( InstrType ); }
    }

    public static string GetInstrumentTypeName( TartInstrType tartType )
    {
      InstrumentType instrumentType = GetInstrumentType( tartType );
      // DMA850, RSA3 and Ares are spelled out here; the name also names the user sub-folder built
      // in the constructor.
      if (instrumentType == InstrumentType.DMA)
        return "DMA850";
      else
        return instrumentType == InstrumentType.RSAG2 ? "RSA3" : "Ares";
    }

    public string SerialNumber { get; set; }

    public string Name { get; set; }

    public virtual void CloseConnection()
    {
      SuperTart.Disconnect();
      if( SuperTart != null )
        SuperTart.KillTart();
    }

    /// <summary>
    /// Copies the instrument serial number and name from database value changes. Values that are
    /// not TartValue are ignored.
    /// </summary>
    protected void AresG2Instrument_OnValueChanged( ITartWrap tw, TocDef tdChng )
    {
      TartValue tartValue = SuperTart.TartDic[tdChng] as TartValue;

      if( tartValue != null )
      {
        string tempString = tartValue.GetString();

        // when we switch between Ares and RSA, I found that right at the moment
        // of the switch we may get the value changed for InstrSerNo and InstrName 
        // with empty strings...which seems to cause these values to disappear from
        // the display. So, for some go-around its necessary to not fiddle around
        // with these values unless they actually have something there to set them to.

        switch( tdChng )
        {
          case TocDef.toc_PO_InstrSerNo:
            // Empty strings are skipped so a momentary blank during an instrument switch does not
            // wipe the shown values.
            if( tempString.Length > 0 )
              SerialNumber = tartValue.GetString();
            break;

          case TocDef.toc_PO_InstrName:
            if( tempString.Length > 0 )
              Name = tempString;
            break;
        }
      }
    }

    #region UI Handling

    private ITartUI tartUI;

    public ITartUI TartUI
    {
      get { return tartUI; }
      set { tartUI = value; }
    }

    public void Notify( int aresError, EvtSeverity sev, string msgStr, bool bForceModal )
    {
      TartUI?.Notify(aresError, sev, msgStr, bForceModal);
    }

    public void Notify( NotificationLevel noteType, TartInstrError errorCode )
    {
      TartUI?.Notify(noteType, errorCode);
    }

    public void Notify( NotificationLevel noteType, TartInstrError errorCode, string str )
    {
      TartUI?.Notify(noteType, errorCode, str);
    }

      /// <summary>
      /// Used to issue information messages to a higher level of the application.
      /// </summary>
      /// <param name="msg">The message type.</param>
      public void InfoMsg(AresInfoMsg msg)
      {
          if (tartUI != null)
          {
              TartUI.InfoMsg(msg, null);
          }
      }

      /// <summary>
      /// Used to issue information messages to a higher level of the application.
      /// </summary>
      /// <param name="msg">The message type.</param>
      /// <param name="s">The string to communicate.</param>
      public void InfoMsg(AresInfoMsg msg, string s)
      {
          if (tartUI != null)
          {
              TartUI.InfoMsg(msg, s);
          }
      }

    public IRealTimeResultFactory ResultsFactory
    {
        get { return resultsFactory; }
    }

    #endregion

    public virtual bool CanRun
    {
      get { return RunState == RunState.Idle; }
    }

    public bool IsOnline
    {
      get { return RunState != RunState.Offline; }
    }

    private const int masterID = 1;

    public bool IsMaster
    {
      get
      {
        // Administrators count as master whatever UID the server gave them.
        if( UserLevel == UserLevels.Administrator )
          return true; // always true for local

        return SuperTart.UID == masterID;
      }
    }

    public UserLevels UserLevel
    {
      get { return MainApp.App.UserLevel; }
      set { }
    }

    private bool busyFlag = false;

    public bool IsBusy
    {
      get
      {
        return busyFlag;
      }
      set
      {
        // The setter always forces RunState to Idle, and the RunState setter raises its own event
        // if that changes the state. This extra event fires only when the busy flag flips while
        // RunState was already Idle, and then it reports Idle to Idle.
        bool change = (busyFlag != value);
        busyFlag = value;

        bool wasBusy = (RunState != RunState.Idle);
        RunState = RunState.Idle;

        // Tell anyone what happened
        if( change && !wasBusy )
          RunStateChanged?.Invoke(this, new RunStateEventArgs( RunState, RunState ) );
      }
    }

    public bool IsRunning
    {
      get
      {
        return RunState == RunState.Running;
      }
    }

    private RunState runState;

    public event EventHandler<RunStateEventArgs> RunStateChanged;
    /// <summary>
    /// Setting the same value does nothing and raises no event. Failed, Offline and Resetting also
    /// send a debug notification. Listeners hear of the change before the Failed error notice goes
    /// out.
    /// </summary>
    public RunState RunState
    {
      get { return runState; }
      protected set
      {
        // if there is no change, nothing to do
        if( value == runState )
          return;

        // log it
        RunState old = runState;
        runState = value;

        if( runState == RunState.Failed ||
            runState == RunState.Offline ||
            runState == RunState.Resetting )
        {
            Notify(NotificationLevel.Debug, TartInstrError.RunState, string.Format("RunState Transition : {0}", runState));
        }

        // Tell anyone what happened
        RunStateChanged?.Invoke(this, new RunStateEventArgs(old, runState));

        // stop the PyGrunt if we've entered a failed state
        if (runState == RunState.Failed )
          RheologyGeneral.PyThunk.InstrControlNotify.NotifyError();
      }
    }

    protected void saveBinOps( BinOpList ops )
    {
      // The image file is written only below Operator level, but the cache below is updated for
      // every level.
      if( UserLevel < UserLevels.Operator )
      {
        // Save the image.. use the 'old' BinOps.isi for now
        string filename = Path.Combine( prefs.UserPath, "BinOps.isi" );
        // FileMode.Create overwrites any earlier BinOps.isi in the user path.
        using( FileStream stream = new FileStream( filename, FileMode.Create ) )
        using( BinaryWriter writer = new BinaryWriter( stream ) )
        {
          byte[] bytes = ops.ToBytes();
          writer.Write( bytes );
          writer.Close();
          stream.Close();
        }
      }

      LastCodeImage = ops; // Cache it for our own use
    }


    public BinOpList LastCodeImage { get; set; }

    public string Location { get; set; }

    // Control interface:
    // StopTest() - Stop run
    // PauseTest() - Pause run
    // ResumeTest() - Cancel pause
    // GoToNext() - Go to next thermal step
    // Override() - Cancel hold
    // Reset() - Reset unit

    public virtual bool StopTest( bool stopOnError = false )
    {
      // When offline, or when stopping on error, nothing is sent and false is returned.
      if( IsOnline && (! stopOnError) )
      {
        // if we are NOT stopping due to error, push the abort op
        InfoMsg(AresInfoMsg.SendAbort);

        // set data offline here to ensure if we start a new run without resetting that we get a new file.
        if (resultsFactory.ResultsFileOnline != null)
            ResultsFactory.ResultsFileOnline.SetOffline();

        // The return value is whatever the remote abort command returns.
        return SuperTart.SetCmdOpRemote(OpId.abort, new UVar(0));
      }
      return false;
    }

    public virtual bool PauseTest()
    {
      InfoMsg(AresInfoMsg.SendPause);
      return false;
    }

    public virtual bool ResumeTest()
    {
      return false;
    }

    public virtual bool GoToNext()
    {
      return false;
    }

    public virtual bool Override()
    {
      return false;
    }

    public virtual bool Reset()
    {
        // The reset commands run on the thread pool. The steps below and the return of true do not
        // wait for them, so RunState goes Idle before the instrument has handled the abort.
        Task.Run(() => resetTask());

        if( IsOnline )
        {
          if( ResultsFactory.ResultsFileOnline != null )
          {
            ResultsFactory.ResultsFileOnline.SetOffline();
            killTheGreenBall();
          }
        }

        // Setting IsBusy also forces RunState to Idle, as described at the IsBusy setter.
        IsBusy = false;

          return true;
    }

    /// <summary>
    /// Polls every 100 ms for up to about 5 seconds. The result is the state after the wait, so it
    /// can be false on timeout.
    /// </summary>
    public bool WaitForRunStateIdle()
    {
        if ( RunState != RunState.Idle)
        {
            var p = new Stopwatch();
            p.Start();

            // wait for it to get to Idle for a period
            while (this.RunState != RunState.Idle && p.ElapsedMilliseconds < 5000)
            {
                System.Threading.Thread.Sleep(100);
            }
        }

        return this.RunState == RunState.Idle;
    }

    private void killTheGreenBall()
    {
      if( ResultsFactory.ResultsFileOnline != null && ResultsFactory.ResultsFileOnline.Results != null )
      {
        IResultsDoc resultsDoc = ResultsFactory.ResultsFileOnline.Results.Doc;
        if( resultsDoc != null )
        {
          // Only a pending validation is moved to stopped; other running states are left alone.
          if( resultsDoc.RunningState == RunningState.ValidatePending )
          {
            resultsDoc.RunningState = RunningState.ValidateStop;
          }
        }
      }
    }

    private void resetTask()
    {
      InfoMsg(AresInfoMsg.SendReset);

      // Abort first, then set the breakpoint index to zero locally and push it, so the next run
      // does not stop at an old breakpoint.
      SuperTart.SetCmdOpRemote(OpId.abort, new UVar(0));
      SuperTart.SetObject(TocDef.toc_PO_BPIndex, 0U);    // breakpoint needs to be cleared on Ares or Ares-based active
      SuperTart.PushObjectToServer(TocDef.toc_PO_BPIndex);
      
      // On DMA850 only: send the load-arm home command, then clear the error sent to the DMA, with
      // a one-second pause before each step.
      if( InstrumentType == InstrumentType.DMA )
      {
        // this is a hack for DMA - when re-opening the coil case, the load arm seems to still be out and HasErrors
        // is still asserted. I am trying this command to cure it
        System.Threading.Thread.Sleep(1000);

        // do this :...
        SuperTart.SetCmdOpRemote( OpId.doLAHome, new UVar( 0 ) );

        // wait...
        System.Threading.Thread.Sleep( 1000 );

        // ... clear the error sent to DMA
        SuperTart.PushIntObject(TocDef.toc_SCA_ErrorSendDMA, 0);

        // tell us what we did
        InfoMsg(AresInfoMsg.SendClearErrors);
      }
    }

    public bool IseResume()
    {
      // Acts only while RunState is Resuming and passes the instrument's own pause reason back
      // with the resume command.
      if( RunState == RunState.Resuming )
      {
        // The cast requires the link to be a SuperTartDB; an offline stub here would throw
        // InvalidCastException.
        int ureason = ((SuperTartDB)SuperTart).PullIntObject(TocDef.toc_PO_Pausereason);
        return SuperTart.SetCmdOpRemote(OpId.resumeRun, new UVar(ureason));
      }
      else return false;
    }

    // methods that never got to be used at our connection level, so never got implemented!
    // check if present when you convert a project to TartInstrumentBase
    public bool Disconnect()
    {
      Trace.WriteLine( " ********** issue disconnect ************" );
      return true;
    }

    #region UserLogin

    private bool handleUserLogin()
    {
      bool ret = true;
      int newUID = superTart.UID;

      // this is the case that immediately shows us the yellow login
      // screen and allows masteship takover
      if( ( newUID != masterID ) && ( MainApp.App.UserLevel == UserLevels.Operator ) )
      {
        string uname;
        string uip;
        string upc;

        superTart.GetUserId( masterID, out uname, out uip, out upc );

        superTart.Disconnect();
        throw new NonMasterConnectException( uname, uip, upc );
      }

      // walk common path: set our user id with the server so that we don't have to
      // pass it to the server every time we send a command:
      superTart.SetUserId(newUID, GetMyIPAddress(), Environment.UserName, Environment.MachineName );

      return ret;
    }

    /// <summary>
    /// Gets the IP address of the local machine.
    /// </summary>
    /// <returns>The IP address of the machine the code is running on.</returns>
    private string GetMyIPAddress()
    {
      try
      {
        string strHostName = Dns.GetHostName();
        IPAddress[] ipEntry = Dns.GetHostAddresses( strHostName );

        if( ipEntry.Length > 0 )
        {
          foreach( IPAddress addr in ipEntry )
          {
            // Returns the first IPv4 address. With none found, or on any DNS error, it returns the
            // localized "unknown" text.
            if( addr.AddressFamily == AddressFamily.InterNetwork )
            {
              return addr.ToString();
            }
          }
        }
      }
      catch( Exception )
      {
        // leave this situation at "unknown" for UI spoilage.
      }

      return Resources.ProcFacExceptionType_Unknown; // something bad happened
    }


    #endregion
    }

  #endregion

}


#pragma warning restore 1591, 67, 169
