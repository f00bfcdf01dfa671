/*
 * Run-trail entry that starts an interfacial pump at the requested time and can hold motor
 * commands until the pump reaches its target. When the start is delayed but not synchronized, a
 * background thread starts at construction. The thread waits DelayTime on a stop event and starts
 * the pump when the timeout expires. When the start is synchronized, the first motor command
 * starts the pump, either at once or through the same delayed thread. Dispose signals the thread,
 * joins it, and only then closes the wait handles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Properties = CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Accessories;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Interfacial pump condition
    /// Used to add to the Trail
    /// </summary>
    class ConditioningInterfacialPumpTrailItem: IRunTrailItem, IMotorTrailItem, IDisposable
    {
        #region Constructor

        public ConditioningInterfacialPumpTrailItem(bool startOnMotorCommand, double delayTime, bool completeCycleBeforeMotorCommand, ISyringePump pump, ArInstrument instrument)
        {
            StartOnMotorCommand = startOnMotorCommand;
            CompleteCycleBeforeMotorCommand = completeCycleBeforeMotorCommand;
            Pump = pump;
            Instrument = instrument;

            // A negative delay is clamped to zero.
            DelayTime = delayTime > 0 ? delayTime : 0;
            // A delayed start that does not wait for the motor begins timing as soon as the item
            // is created. With no delay and no synchronization, the step has already started the
            // pump.
            if (!StartOnMotorCommand && delayTime > 0)
            {
                DelayTime = delayTime;

                StartBackgroundThread();
            }
        }
        #endregion

        #region IRunTrailItem Members

        public ProcedureType ProcedureType
        {
            get { return ProcedureType.ConditioningStep; }
        }

        public int RampType
        {
            get { return (int)ConditioningTypes.InterfacialPumpConditioning; }
        }

        public int AccessoryType
        {
            get { return (int)ArAccessoryType.InterfacialPump; }
        }

        public bool Enabled
        {
            get;
            set;
        }

        /// <summary>
        /// Each accessory variable missing from the zone's matrix is added. The method returns true
        /// if at least one was added.
        /// </summary>
        public bool AddVariablesIfRequired(CommonComponents.ResultsHandler.IResultsZone zone, ProcedureStep procedureStep)
        {
            bool added = false;

            if (Enabled && procedureStep.AllowsAccessoryData(ArAccessoryType.InterfacialPump))
            {
                foreach (Guid varId in InterfacialPumpAccessory.AdditionalVariables)
                {
                    if (!zone.Matrix.ContainsVariable(varId))
                    {
                        zone.Matrix.AddVariable(varId);

                        added = true;
                    }
                }
            }

            return added;
        }

        /// <summary>
        /// No extra data-configuration variables are needed, so the list is always empty.
        /// </summary>
        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            List<DataConfigurationToVariable> result = new List<DataConfigurationToVariable>();

            return result;
        }


        /// <summary>
        /// The pump needs nothing at step boundaries or at the end of the experiment.
        /// </summary>
        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError AfterExperiement(IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }

        #endregion

        #region IMotorTrailItem Members

        public ActualCommsError BeforeMotorCommandSent(CommonComponents.ResultsHandler.IResultsZone zone)
        {
            // When CompleteCycleBeforeMotorCommand is set, this blocks before each motor command
            // until the pump reaches its target.
            return WaitTargetReachedIfRequired();
        }

        public ActualCommsError OnMotorCommandSent(CommonComponents.ResultsHandler.IResultsZone zone)
        {
            ActualCommsError commsError = ActualCommsError.NoError;
            //Start the pump if waiting for start
            if (StartOnMotorCommand && !Pump.StartCommandSent)
            {
                // A delayed synchronized start hands off to the background thread, so the motor
                // command is not held by the delay.
                if (DelayTime > 0)
                {
                    StartBackgroundThread();
                }
                else
                {
                    // An immediate start is followed by the optional target wait, and only if the
                    // start succeeded.
                    commsError = Pump.Start();

                    if (commsError.IsNoError)
                    {
                        commsError = WaitTargetReachedIfRequired();
                    }
                }
            }

            return commsError;
        }

        #endregion

        #region IDisposable Members
        /// <summary>
        /// Setting this event cancels a pending delayed start and ends the thread's wait early.
        /// </summary>
        private readonly ManualResetEvent _stopThread = new ManualResetEvent(false);
        /// <summary>
        /// The background thread sets this when it finishes without the item having been disposed.
        /// </summary>
        private readonly ManualResetEvent _threadComplete = new ManualResetEvent(false);
        /// <summary>
        /// At most one thread exists at a time, because StartBackgroundThread does nothing while
        /// this is non-null.
        /// </summary>
        private Thread _backgroundThread;
        private bool _alreadyDisposed;
       
        public void Dispose()
        {
            // A second call to Dispose does nothing.
            if (_alreadyDisposed)
                return;

            // The thread is stopped and joined first, so it is not waiting on an event handle when
            // the handle is closed.
            StopBackgroundThread();

            if (_stopThread != null)
            {
                _stopThread.Close();
            }

            if (_threadComplete != null)
            {
                _threadComplete.Close();
            }

            _alreadyDisposed = true;
        }

        #endregion

        #region Background Thread

        private void StartBackgroundThread()
        {
            if (_backgroundThread == null)
            {
                // The thread gets a name so it can be identified when debugging.
                _backgroundThread = new Thread(BackgroundMethod) { Name = "Interfacial pump run trail with delay" };

                // Both events are reset so that a stop left over from an earlier run does not
                // cancel this one.
                _stopThread.Reset();
                _threadComplete.Reset();

                _backgroundThread.Start();
            }
        }

        private void StopBackgroundThread()
        {
            if (_backgroundThread != null)
            {
                // Setting the stop event wakes the thread from its timed wait, and it exits
                // without starting the pump.
                _stopThread.Set();

                // Waits until the thread has finished, so it no longer uses the events when the
                // reference is cleared.
                _backgroundThread.Join();

                // The reference is cleared and the stop event reset, so a later
                // StartBackgroundThread can create a new thread.
                _backgroundThread = null;

                _stopThread.Reset();
            }
        }

        /// <summary>
        /// Wait for the event to occur then perform, or if aborted cancel.
        /// </summary>
        private void BackgroundMethod()
        {
            try
            {
                do
                {
                    //if the timeout occurred(event not set) perform
                    if (!_stopThread.WaitOne((int)(DelayTime * 1000)))
                    {
                        ActualCommsError startError = Pump.Start();
                        if (!startError.IsNoError)
                        {
                            // A failed start is reported as a notification, because nothing on
                            // this thread can return the error to the run.
                            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 35063, Properties.Resources.InterfacialPumpBackgroundFailed, new InvalidOperationException(startError.ToString()), true);
                        }
                        // Only one start attempt is made per thread.
                        break;
                    }

                } while (!_stopThread.WaitOne(0, false));

                if (!_alreadyDisposed)
                {
                    _threadComplete.Set();
                }
            }
            catch (Exception ex)
            {
                // An exception on the thread is reported as a notification instead of escaping the
                // thread.
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 35063, Properties.Resources.InterfacialPumpBackgroundFailed, ex, true);
            }
        }

        #endregion

        #region Local properties



        private bool StartOnMotorCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Delay time in seconds
        /// </summary>
        private double DelayTime
        {
            get;
            set;
        }

        /// <summary>
        /// Copy of the variable from the procedure step
        /// </summary>
        private bool CompleteCycleBeforeMotorCommand
        {
            get;
            set;
        }

        private ISyringePump Pump
        {
            get;
            set;
        }

        public ArInstrument Instrument
        {
            get;
            set;
        }

        #endregion

        #region Local methods

        public ActualCommsError WaitTargetReachedIfRequired()
        {
            if (CompleteCycleBeforeMotorCommand)
            {
                // The wait cannot be overridden by the user, and its result is returned to the
                // motor-command path.
                WaitPumpTargetReached wait = new WaitPumpTargetReached(AllowUserOverride.No, Instrument, Pump);
                return wait.Wait();
            }

            return ActualCommsError.NoError;
        }
        #endregion
    }
}
