/*
 * Runs a humidity conditioning step. First it works out the target: the humidity parameter itself
 * for Set and Sweep, or the current reading plus that parameter for Increment. It sends that
 * target to the instrument, may wait for the reading to settle, and soaks for the equilibration
 * time. For a sweep it then creates a HumiditySweep on the selected humidity accessory. Each stage
 * runs only while CheckContinue accepts the previous result, so the first failing result is
 * returned. On success a trail item carrying the sweep, which may be null, is added so that later
 * steps can start the sweep.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Humidity;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Class for humidity step
    /// </summary>
    internal class ConditioningHumidityStep : ProcedureNoDataStep
    {
        #region Data tags of the procedures for which this class is used

        /// <summary>
        /// InitializeParameters adds each of these scalar ids to the procedure, so every parameter
        /// getter below has a value to read even when the procedure did not set it.
        /// </summary>
        private static readonly List<Guid> StepScalars = new List<Guid>{RheologyScalarIds.ProcedureHumidityCmd,
                                                           RheologyScalarIds.ProcedureEndHumidityCmd,
                                                           ARScalarIds.ArProcedureHumidityControlType,
                                                           ARScalarIds.ArProcedureHumidityEquilibrationTime,
                                                           ARScalarIds.ArProcedureWaitForHumidity,
                                                           ARScalarIds.ArProcedureHumidityStep,
                                                           ARScalarIds.ArProcedureHumidityStepTime,
                                                           ARScalarIds.ArProcedureHumidityBeginAtMotorStart };
        #endregion

        /// <summary>
        /// How the humidity is controlled by the step
        /// </summary>
        public enum HumidityControlType
        {
            /// <summary>
            /// These values come from the integer control-type parameter through the cast in
            /// ControlType. Set and Sweep use Humidity as an absolute value, while Increment adds
            /// it to the current reading.
            /// </summary>
            Set = 0,
            Increment = 1,
            Sweep = 2
        }

        #region Step Properties

        /// <summary>
        /// Gets the humidity
        /// </summary>
        private double Humidity
        {
            // This is the absolute target for Set and the start value for Sweep. For Increment it
            // is an offset, so the current reading 40 plus Humidity 5 gives a target of 45.
            get { return GetParameter(RheologyScalarIds.ProcedureHumidityCmd); }
        }

        /// <summary>
        /// Gets the soak time
        /// </summary>
        private int HumiditySoakTime
        {
            // HumiditySoak skips the soak when this value is zero or negative.
            get { return GetIntParameter(ARScalarIds.ArProcedureHumidityEquilibrationTime); }
        }

        /// <summary>
        /// This is read only when a sweep is built in StartHumiditySweep.
        /// </summary>
        private double EndHumidity
        {
            get { return GetParameter(RheologyScalarIds.ProcedureEndHumidityCmd); }
        }

        private double HumidityStep
        {
            get { return GetParameter(ARScalarIds.ArProcedureHumidityStep); }
        }

        private double HumidityStepTime
        {
            get { return GetParameter(ARScalarIds.ArProcedureHumidityStepTime); }
        }

        private bool BeginAtMotorStart
        {
            get { return GetBoolParameter(ARScalarIds.ArProcedureHumidityBeginAtMotorStart); }
        }

        private HumidityControlType ControlType
        {
            // The cast is unchecked. An integer outside 0 to 2 matches no named value, and
            // GetHumidityToSet then takes its else branch, the same as Increment.
            get { return (HumidityControlType)GetIntParameter(ARScalarIds.ArProcedureHumidityControlType); }
        }

        private bool DoWaitForHumidity
        {
            get { return GetBoolParameter(ARScalarIds.ArProcedureWaitForHumidity); }
        }
        #endregion

        #region Constructors

        public ConditioningHumidityStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // The procedure passed in must be a conditioning step.
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.ConditioningStep);
        }

        public ConditioningHumidityStep()
        { }

        public ConditioningHumidityStep(IProcedure stepToRun)
            : base(stepToRun)
        { }
        #endregion

        #region IProcedureStep Members

        /// <summary>
        /// The procedure type of the step
        /// </summary>
        public override ProcedureType ProcedureType
        {
            // This pair of ProcedureType and RampType is the same one reported by
            // ConditioningHumidityTrailItem.
            get { return ProcedureType.ConditioningStep; }
        }


        public override int RampType
        {
            get { return (int)ConditioningTypes.HumidityConditioning; }
        }

        public override bool IsConditioningStep
        {
            get { return true; }
        }

        #endregion

        /// <summary>
        /// Initialize the parameters that are not set by the procedure
        /// </summary>
        /// <param name="procedure"></param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Each scalar id in StepScalars is registered on the procedure.
            foreach (Guid step in StepScalars)
            {
                AddScalar(procedure, step);
            }
        }

        #region Perform the step

        /// <summary>
        /// Same as Perform Step
        /// </summary>
        /// <returns></returns>
        protected override ActualCommsError PerformStep()
        {
            CheckParameter.ForNull(Instrument);

            if (Instrument != null)
            {
                ActualCommsError result;
                // The target comes back as NaN whenever no value could be found, and result then
                // holds the reason.
                double humidityToSet = GetHumidityToSet(out result);

                // A NaN target is never sent. With an Increment read failure, result already
                // carries the error, so CheckContinue stops the step here.
                if (CheckContinue(result) && !double.IsNaN(humidityToSet))
                {
                    result = Instrument.SendNewValue("SET HUMIDITY", humidityToSet, CommsRequestFlags.Scaling);
                }
                
                HumiditySweep humiditySweep;
                if (CheckContinue(result) && DoWaitForHumidity)
                {
                    // The wait duration is taken from the temperature options and truncated by the
                    // int cast at the call, so 90.7 becomes 90. The tolerance 0.1 is in the units
                    // of the humidity reading.
                    double waitDuration = Instrument.ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitDuration;

                    result = WaitForHumidity(humidityToSet, (int)waitDuration, 0.1);
                }
                if (CheckContinue(result))
                {
                    // The soak starts only after the optional wait, so the equilibration time
                    // counts from when the humidity was reached.
                    result = HumiditySoak();
                }
                // The sweep stays null for Set and Increment, and the trail item still receives
                // that null.
                humiditySweep = null;
                if (CheckContinue(result) && ControlType == HumidityControlType.Sweep)
                {
                    // The sweep is only built and attached here. ConditioningHumidityTrailItem
                    // starts it before a later data step or forwards motor commands to it.
                    humiditySweep = StartHumiditySweep();
                }
                if (CheckContinue(result))
                {
                    if (RunTrail != null)
                    {
                        // The trail item is recorded only when every earlier stage succeeded.
                        RunTrail.AddTrailItem(new ConditioningHumidityTrailItem { Enabled = true, HumiditySweep = humiditySweep });
                    }
                }

                return result;
            }

            // Without an instrument the step does nothing and reports no error.
            return ActualCommsError.NoError;
        }

        private double GetHumidityToSet(out ActualCommsError failReason)
        {
            double result = double.NaN;
            failReason = ActualCommsError.NoError;

            // Set and Sweep need no read from the device.
            if (ControlType == HumidityControlType.Set || ControlType == HumidityControlType.Sweep)
            {
                result = Humidity;
            }
            else
            {
                // For Increment, the current humidity is read from the instrument first.
                CommsValueRequest valueRequest = new CommsValueRequest("READ HUMIDITY", CommsRequestFlags.Scaling, Instrument);
                failReason = valueRequest.Request();
                if (CheckContinue(failReason))
                {
                    double currentHumidity = valueRequest.DoubleValue;

                    if (!double.IsNaN(currentHumidity))
                    {
                        result = currentHumidity + Humidity;

                        // The summed value is still returned when it is out of range. failReason
                        // carries error 33110 from CheckValueInRange, and the caller's
                        // CheckContinue decides whether to go on.
                        failReason = CheckValueInRange(result, RheologyScalarIds.ProcedureHumidityCmd);
                    }
                    else
                    {
                        // A reading of NaN becomes error 35242, and the result stays NaN.
                        failReason = new ActualCommsError(35242, Resources.HumidityValueUnknown, valueRequest.Command);
                    }
                }
            }

            return result;
        }
        
        private ActualCommsError WaitForHumidity(double humidityToWaitFor, int duration, double tolerance)
        {
            ActualCommsError result;

            // Each poll reads the humidity into the current-value scalar of the status pool's main
            // bucket. The wait compares that value with the target.
            ScalarCommsRequest request = new ScalarCommsRequest("READ HUMIDITY", CommsRequestFlags.Scaling, Instrument)
                                             {
                                                 ScalarId = ScalarIds.StatusCurrentValue,
                                                 Scalars = Instrument.StatusScalarPool.MainBucket
                                             };

            WaitValueRequiredFixed WaitRequired = new WaitValueRequiredFixed(request, humidityToWaitFor)
            {
                Tolerance = tolerance
            };

            // The user may override the wait, the time left is shown, and WaitEvenIfInTolerance is
            // set on the handler.
            using (WaitValueHandler stepTimer = new WaitValueHandler(WaitRequired, Resources.WaitingForHumidity, AllowUserOverride.Yes, Instrument)
                                            {
                                                TimeToWait = duration,
                                                ShowTimeToGo = true,
                                                WaitEvenIfInTolerance = true
                                            })
            {
                int oldSetting = 0;
                try
                {

                    // Background work is forced on for the length of the wait. The previous
                    // setting is restored in finally, even if Wait throws.
                    oldSetting = Instrument.ForceBackgroundEnabled(true);

                    result = stepTimer.Wait();
                }
                finally
                {
                    Instrument.ForceBackgroundEnabled(oldSetting);
                }
                System.Diagnostics.Trace.WriteLine(
                    "Humidity wait " + result + " termination " + stepTimer.TerminationReason + " user aborted " + Instrument.UserAborted + " at " + DateTime.Now.ToShortTimeString());


            }
            // The running-at-condition display flag is cleared once the wait ends, whatever its
            // result.
            StatusDisplay &= ~StatusControlDisplayItems.RunningAtConditionDisplayed;

            return result;
        }


        private ActualCommsError HumiditySoak()
        {
            ActualCommsError result = ActualCommsError.NoError;

            int duration = HumiditySoakTime;

            // A soak time of zero or less skips the soak and returns NoError.
            if (duration > 0)
            {
                using (var stepTimer = new WaitTimeHandler(duration, Resources.HumiditySoak, AllowUserOverride.Yes, Instrument))
                using (var guiTimeDisplay = new TimeLeftDisplayHandler(this, DateTime.UtcNow, duration))
                {
                    // The time-left display is set up and started before the blocking Wait. Both
                    // handlers are disposed when the using block exits.
                    InitializeTimeLeftDisplay(duration);

                    guiTimeDisplay.Start();

                    result = stepTimer.Wait();
                }
            }
            return result;
        }

        private HumiditySweep StartHumiditySweep()
        {
            HumiditySweep result = null;
            // If the selected humidity accessory is not a HumidityAccessory, this returns null and
            // PerformStep records a trail item with no sweep.
            HumidityAccessory humidityAccessory = Accessories.GetSelectedAccessory(ArAccessoryType.Humidity) as HumidityAccessory;

            if (humidityAccessory != null)
            {
                // The sweep takes its start value, end value, step size, step time and motor-start
                // flag from this step's parameters.
                result = new HumiditySweep(Humidity, EndHumidity, HumidityStep, HumidityStepTime, BeginAtMotorStart, Instrument, humidityAccessory);

                // The accessory keeps a reference to the sweep it will run.
                humidityAccessory.HumiditySweep = result;
            }
            return result;
        }
        
        #endregion

        /// <summary>
        /// The value is checked against the scalar's own limits and the instrument's limits. A
        /// non-empty failure message becomes error 33110 with that message, and an empty one means
        /// NoError.
        /// </summary>
        protected ActualCommsError CheckValueInRange(double value, Guid scalarId)
        {
            ActualCommsError result = ActualCommsError.NoError;

            double adjustedValue;
            Scalar scalar = GetScalar(scalarId);
            string failedReason = LimitsPool.CheckValueInRange(value, scalar, ArControlBase.GetVariable(scalar), ApplicationHelper.VariablePreferences,
                                            new List<ILimitsPool>() { Instrument.Limits },
                                            Resources.PleaseEnterValueInRange, out adjustedValue);

            if (!string.IsNullOrEmpty(failedReason))
            {
                result = new ActualCommsError(33110, failedReason, string.Empty);
            }

            return result;
        }

    }
}
