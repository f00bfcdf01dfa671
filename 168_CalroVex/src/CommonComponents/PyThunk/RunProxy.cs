using System;

using CalroVex.Utils;

using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Common.Variables;
using CalroVex.Common.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Threading;
using RequestCenter;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// This class is an interface to allow scripting to control an instrument.
   /// 
   /// </summary>
   public class RunProxy
   {      
      /// <summary>
      /// All run queries go through _runState, which is fixed below, so no instance state is kept.
      /// </summary>
      public RunProxy()
      {
      }

      #region private data fields

      private const string DefaultFileExtension = ".tri";
      private const string procFileExtension = ".tprc";
      #endregion

      #region public properties

      /// <summary>
      /// This property allows the current 'run state' to be determined
      /// </summary>
      public int AppRunState
      {
         get { return (int)_runState; }
      }

      /// <summary>
      /// This property allows the current 'run state' to be determined
      /// </summary>
      public RunState RunState
      {
         get { return _runState; }
      }
      #endregion

      #region public methods

      /// <summary>
      /// This will do a clear of the Experiment Queue
      /// </summary>
      /// <returns>True if cleared, otherwise false </returns>
      public bool ClearExperimentQueue()
      {
         IRequest request = new Request
         {
            Facility = "TestService",
            Command = "ClearExperimentQueue"
         };
         // The request is sent with no check of the outcome, so the true returned is
         // unconditional.
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         return true;
      }

      /// <summary>
      /// This will select and queue calibration if apppliable
      /// </summary>
      /// <returns>True when the requests have been sent</returns>
      public bool QueueCalibration(string which)
      {
         // Checks the named calibration, queues all checked ones, then unchecks it again; the
         // order matters because queue-all acts on the checked set at that moment.
         IRequest request = new Request
         {
            Facility = "CalibrationService",
            Command = which,
            Info = new Dictionary<string, string>() { { "checked", "true" } }
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);
         request = new Request
         {
            Facility = "CalibrationService",
            Command = "OnQueueAllCommand"
         };
         // Only calibrations still checked at this point are queued; the uncheck that follows does
         // not remove them from the queue.
         RequestCenter.RequestCenter.Manager.HandleRequest(request);
         request = new Request
         {
            Facility = "CalibrationService",
            Command = which,
            Info = new Dictionary<string, string>() { { "checked", "false" } }
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         return true;
      }

      /// <summary>
      /// This will directly stop an experiment.
      /// 
      /// The script must explicitly wait for idle.
      /// 
      /// </summary>
      /// <returns>True if the command succeeded</returns>
      public bool Stop()
      {
         IRequest request = new Request
         {
            Facility = "ExecutionService",
            Command = "Stop"
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         // Always true; it only means the request went out.
         return true;
      }

      /// <summary>
      /// This will gracefully stop an experiment.  The script must explicitly wait for idle.
      /// </summary>
      /// <returns>True if the command succeeded</returns>
      public bool StopAfterCurrent()
      {
         IRequest request = new Request
         {
            Facility = "ExecutionService",
            Command = "StopAfterCurrent"
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         return true;
      }

      /// <summary>
      ///  This method will stop an expriment after the current temperature thread and continue with the next thread.
      /// </summary>
      /// <returns>True if succeeded</returns>
      public bool StopCurrentContinueNext()
      {
         IRequest request = new Request
         {
            Facility = "ExecutionService",
            Command = "StopCurrentContinueNext"
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         return true;
      }

      public bool GotoNextSegment()
      {
         IRequest request = new Request
         {
            Facility = "ExecutionService",
            Command = "GotoNextSegment"
         };
         RequestCenter.RequestCenter.Manager.HandleRequest(request);

         return true;
      }

      /// <summary>
      /// This method will wait for the application to go into an idle state.  No timeout is implemented.
      /// </summary>
      /// <returns>True if application reached idle state</returns>
      public bool WaitForIdle()
      {
         // The body runs once before the test, so this always sleeps at least 2 seconds.
         do
         {
            Thread.Sleep(2000);
         } while (_runState == RunState.Running || _runState == RunState.Paused);

         // With _runState fixed at NoInstrument this returns false after one sleep.
         return (_runState == RunState.Idle);
      }

      /// <summary>
      /// This method will wait while the application is running or paused.  No timeout is implemented.
      /// </summary>
      /// <returns>True if the application reached idle state</returns>
      public bool WaitForPause()
      {
         // Unlike WaitForIdle, the test comes first, so this returns at once when not running or
         // paused.
         while (_runState == RunState.Running ||
                _runState == RunState.Paused)
         {
            Thread.Sleep(2000);
         }

         return (_runState == RunState.Idle);
      }

      /// <summary>
      /// Loading a procedure is not supported here.
      /// </summary>
      /// <param name="procFileName">Name of the file containing the procedure to be loaded</param>
      /// <returns>Always false</returns>
      public bool LoadProcedure(string procFileName)
      {
         return false;
      }



      /// <summary>
      /// This method will check if an instrument is online
      /// </summary>
      /// <returns>Returns true if the instrument is connected</returns>
      public bool IsOnline
      {
         get
         {
            // Neither Disconnected nor NoInstrument counts as online.
            return _runState != RunState.Disconnected &&
                   _runState != RunState.NoInstrument;
         }
      }

      /// <summary>
      /// Assigning information about the run is not supported here.
      /// </summary>
      /// <returns>Always false</returns>
      public bool SetSampleInformation(string name,
                                       string operatorName,
                                       string notes)
      {
         return false;
      }

      /// <summary>
      /// Saving and closing the active document is not supported here.
      /// </summary>
      /// <param name="fileName">Name of file to use (optional)</param>
      /// <param name="path">Directory path to use for saving (optional)</param>
      /// <returns>An empty string.</returns>
      public string SaveAndCloseDocument(string fileName, string path = null)
      {
         return String.Empty;
      }
      #endregion

      #region private methods

      /// <summary>
      /// This method is used to retrieve the current run state for
      /// the application.
      /// </summary>
      private RunState _runState
      {
         // A constant: every state query in this class sees NoInstrument.
         get { return RunState.NoInstrument; }
      }
      #endregion
   }
}
