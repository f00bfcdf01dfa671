/*
 * Carries the state of a conditioning repeat loop. Each time BeforeStep sees the step whose id
 * equals RepeatFromStepId, it counts RemainingRepeatCount down. For temperature-control steps with
 * entered values, it also shifts the start temperature (and the end temperature for ramps) by the
 * accumulated increment and adds SoakTime. Any temperature that falls out of range becomes an
 * ActualCommsError. Unlike the other members, which report nothing or return empty lists, this
 * instance keeps changing state between calls.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Manages the repeat loop which goes from one step back to another step and continues until a repeat count has been reached meaning the loop has repeated enough times.
    /// This special operation in the procedure list processor since it stores states (Remaining repeat count) unlike other CoProcedures.
    /// </summary>
    internal class ConditioningRepeatTrailItem : IRunTrailItem, IDisposable
    {
        private readonly int _totalRepeatCount;
        public Guid StepId { get; }
        public Guid RepeatFromStepId { get; set; }
        public int RemainingRepeatCount { get; set; }
        public int RepeatFromStepIndex { get; }
        public double TemperatureIncrement { get; }
        /// <summary>
        /// Grows as the count falls. For example, an increment of 5 with a total of 3 gives 5, then
        /// 10, then 15 after the first, second and third countdown.
        /// </summary>
        public double AccumulatedTemperatureIncrement => TemperatureIncrement * (_totalRepeatCount - RemainingRepeatCount);
        public int SoakTime { get; }

        public ConditioningRepeatTrailItem(ConditioningRepeatStep step)
        {
            StepId = step.StepId;
            RepeatFromStepId = Guid.Empty;
            // The total stays fixed while the remaining count falls, and
            // AccumulatedTemperatureIncrement is built from the gap between them.
            RemainingRepeatCount = _totalRepeatCount = step.RepeatCount;
            RepeatFromStepIndex = step.RepeatFromStepIndex;
            TemperatureIncrement = step.TemperatureIncrement;
            SoakTime = step.SoakTime;
        }

        public ProcedureType ProcedureType => ProcedureType.Conditioning;
        public int RampType => (int)ArRampType.ProcedureConditioningRepeat30;
        public int AccessoryType => 0;
        public bool Enabled { get; set; }

        public bool AddVariablesIfRequired(IResultsZone zone, ProcedureStep procedureStep)
        {
            return false;
        }

        public List<Accessories.DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ProcedureStep step)
        {
            return new List<Accessories.DataConfigurationToVariable>();
        }

        public ActualCommsError BeforeStep(ProcedureStep step)
        {
            ActualCommsError error = ActualCommsError.NoError;
            // Only the repeat-from step is touched; every other step passes straight through with
            // NoError.
            if (step.StepId == RepeatFromStepId)
            {
                // Count down
                if (RemainingRepeatCount > 0)
                {
                    // The decrement happens only while the count is positive, so it stops at zero.
                    // Later matches then keep applying the full increment times the total.
                    RemainingRepeatCount--;
                }

                // Steps that inherit their temperature are left unchanged; only steps with entered
                // values are shifted.
                if (RemainingRepeatCount >= 0 && step is ITemperatureControlStep tempStep && tempStep.TemperatureInherit == TemperatureInherit.EnterValue)
                {
                    // Temperature increment
                    step.StartTemperature += AccumulatedTemperatureIncrement;
                    string message = StepParameterChecker.CheckParameterValueInRange(step.StartTemperature, RheologyGeneral.RheologyScalarIds.ProcedureTemperature, RheologyGeneral.RheologyScalarIds.ProcedureTemperature, step);
                    // The end temperature is shifted and checked only if the start passed its
                    // check and the step is a ramp. A failed start leaves the end unchanged.
                    if (message == string.Empty && tempStep.IsTemperatureRampStep)
                    {
                        step.EndTemperature += AccumulatedTemperatureIncrement;
                        message = StepParameterChecker.CheckParameterValueInRange(step.EndTemperature, RheologyGeneral.RheologyScalarIds.ProcedureEndTemperature, RheologyGeneral.RheologyScalarIds.ProcedureEndTemperature, step);
                    }

                    // Soak time increment
                    step.SoakTime += SoakTime;

                    // By this point the temperature and soak changes have already been applied to
                    // the step, even if a range check failed.
                    if (message != string.Empty)
                    {
                        string errorMessage = string.Format(Resources.RunStoppedAfterStepRepeatFailure, message);
                        error = new ActualCommsError((ushort)ErrorLevel.System_ConditioningStepRepeatTemperature, errorMessage, "");
                    }
                }
            }

            return error;
        }

        public ActualCommsError AfterStep(ProcedureStep step)
        {
            return ActualCommsError.NoError;
        }

        public ActualCommsError AfterExperiement(IProcedure procedure)
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// No resources are held, so Dispose has nothing to release.
        /// </summary>
        public void Dispose() { }
    }
}
