/*
 * Runs a stepped humidity ramp on a background thread. The thread waits the step time, sends a
 * set-humidity command and waits for the reading to reach the target, repeating until the end
 * value. It finishes with one last set to the exact end value. Start launches the thread, either
 * directly or from OnMotorCommandSent when BeginAtMotorStart is set, and Stop and Dispose join it.
 * FailReason records the first failed wait and ends the loop; the owning accessory reads it after
 * stopping.
 */
using System;
using System.Diagnostics;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity
{
   ///<summary>
   /// Manages a humidity sweep
   ///</summary>
   internal class HumiditySweep : IDisposable
   {
      private bool _alreadyDisposed;
      /// <summary>
      /// Set to true by the sweep thread itself once it begins and not reset in this class, so
      /// later Start calls do nothing after that.
      /// </summary>
      private bool Started { get; set; }
      /// <summary>
      /// Keeps Stop from re-entering while it is joining the thread.
      /// </summary>
      private bool Stopping { get; set; }

      private Thread Thread { get; set; }
      private HumidityAccessory HumidityAccessory { get; set; }

      #region Constructor

      public HumiditySweep(double start, double end, double step, double stepTime, bool beginAtMotorStart, ArInstrument instrument, HumidityAccessory accessory)
      {
         StartHumidity = start;
         EndHumidity = end;
         HumidityStep = step;
         StepTime = stepTime;
         BeginAtMotorStart = beginAtMotorStart;
         Instrument = instrument;
         HumidityAccessory = accessory;
      }
      #endregion

      #region Properties

      public double StartHumidity { get; set; }
      public double EndHumidity { get; set; }
      public double HumidityStep { get; set; }
      public double StepTime { get; set; }
      public bool BeginAtMotorStart { get; set; }
      public ArInstrument Instrument { get; set; }
      public ActualCommsError FailReason { get; set; }
      #endregion

      #region methods
      public void Start()
      {
         if (!Started)
         {
            Stop();
            Thread = new Thread(PerformSweep) { Name = "AR humidity sweep" };
            Thread.Start();
         }
      }
      public void OnMotorCommandSent()
      {
         if (BeginAtMotorStart && !Started)
         {
            Start();
         }
      }
      /// <summary>
      /// Blocks the caller until PerformSweep returns; nothing happens if the sweep never started.
      /// </summary>
      public void Stop()
      {
         if (Started && !Stopping)
         {
            Stopping = true;
            if (Thread != null)
            {
               Thread.Join();
               Thread = null;
            }
            Stopping = false;
         }
      }
      #endregion

      #region Private methods
      /// <summary>
      /// The first target is one step past StartHumidity, so the start value itself is never sent.
      /// Trace with start 20, end 45, step 10: targets 30 and 40 are set and waited for. Then 50
      /// reaches the end and leaves the loop, and because 40 falls short of 45, a final step wait
      /// is followed by setting exactly 45.
      /// </summary>
      private void PerformSweep()
      {
         FailReason = ActualCommsError.NoError;
         Started = true;
         double lastHumidityDone = Double.NaN;
         // The direction comes from the order of start and end, so HumidityStep acts as a
         // magnitude: start 50, end 20, step 10 gives −10, and EndReached flips its comparison to
         // match.
         double humidityStep = (EndHumidity < StartHumidity) ? -HumidityStep : HumidityStep;
         double humidityToSet = StartHumidity + humidityStep;

         while (!EndReached(humidityToSet) && FailReason.IsNoError)
         {
            FailReason = WaitForStepTime();
            if (FailReason.IsNoError)
            {
               SetHumidity(humidityToSet);
               lastHumidityDone = humidityToSet;
            }
            if (FailReason.IsNoError)
            {
               // The next target is still computed after a failed wait, but the loop condition
               // then stops.
               FailReason = WaitForHumidity(humidityToSet, 1.0/100.0);
            }
            humidityToSet += humidityStep;
         }
         if (FailReason.IsNoError)
         {
            // The loop only accepts targets short of the end, so the end value is still sent here;
            // with start 20, end 50, step 10, the last loop target is 40 and 50 is set here.
            if (!EndReached(lastHumidityDone))
            {
               FailReason = WaitForStepTime();
               if (FailReason.IsNoError)
               {
                  SetHumidity(EndHumidity);
               }
            }
         }
         Thread = null;
      }
      private void SetHumidity(double humidity)
      {
         CommsRequest request = new CommsRequest("SET HUMIDITY " + CommsRequest.FormatValueForComms(humidity), CommsRequestFlags.None, Instrument);
         request.ExtendedWaitTime = 15000;
         Instrument.AddBackgroundCommand(request, true);
      }
      /// <summary>
      /// Reaching or passing EndHumidity in the sweep's direction counts as the end.
      /// </summary>
      private bool EndReached(double humidity)
      {
         if (EndHumidity < StartHumidity)
         {
            return DoubleRange.ValueLessThanOrEqual(humidity, EndHumidity);
         }
         return DoubleRange.ValueGreaterThanOrEqual(humidity, EndHumidity);
      }
      private ActualCommsError WaitForStepTime()
      {
         WaitTimeHandler waiter = new WaitTimeHandlerNoStatus(StepTime, AllowUserOverride.No, Instrument);
         return waiter.Wait();
      }
      private ActualCommsError WaitForHumidity(double humidityToWaitFor, double tolerance)
      {
         ActualCommsError status;
         // The waiter is disposed after each wait; its status, termination reason and the
         // user-abort flag are traced for diagnosis.
         using (var waiter = new WaitHumidityHandler(humidityToWaitFor, tolerance, HumidityAccessory, Instrument))
         {
            waiter.ShowTimeToGo = false;
            waiter.WaitEvenIfInTolerance = false;
            status = waiter.Wait();
            Trace.WriteLine("Humidity wait " + status + " termination " + waiter.TerminationReason + " user aborted " + Instrument.UserAborted + " at " + DateTime.Now.ToShortTimeString());
         }
         return status;
      }
      #endregion

      #region IDisposable

      public void Dispose()
      {
         // Calling the dispose method
         Dispose(true);
         GC.SuppressFinalize(this);
      }
      /// <summary>
      /// Joins the sweep thread on the first call only; later calls return at the guard.
      /// </summary>
      protected virtual void Dispose(bool isDisposing)
      {
         // Check to see if the dispose code has already run.
         if (_alreadyDisposed) return;

         if (isDisposing)
         {
            Stop();
         }

         _alreadyDisposed = true;
      }
      #endregion
   }
}
