using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    internal class StepRepeat
    {
        private ProcedureStep Step { get; set; }

        private Guid ScalarId { get; set; }

        private IVariableDisplay Variable { get; set; }

        public StepRepeat(ProcedureStep step)
        {
            CheckParameter.ForNull(step);
            Step = step;
        }

        /// <summary>
        /// Returns true if the value to update is within limits
        /// </summary>
        /// <param name="instrument">Instrument</param>
        /// <param name="valueToUpdate">Value that needs to be updated using step and repeat value</param>
        /// <param name="errorMessage">Error message, checks value updated is with in range</param>
        /// <returns>Outcome result</returns>
        public bool UpdateStepRepeatParameters(ArInstrument instrument, ref double valueToUpdate, out string errorMessage)
        {
            // With no operator, no variable, or a scalar not in the step, the value is left as is
            // and true is returned.
            var outcome = true;
            errorMessage = string.Empty;

            // If StepRepeatOperator is None, we shouldnt do anything
            if (Step.StepRepeatOperatorType != StepRepeatOperator.None)
            {
                // get the value which has to be increased or multiplied
                var valueToApply = GetRepeatValueToApply();

                // One time there will be no variable to increment so make sure there really is one and that it is present in current Step before doing the arithmetic
                if (ScalarId != Guid.Empty)
                {
                    if (Step.ContainsScalar(ScalarId))
                    {
                        // Now update the value
                        valueToUpdate = UpdateValue(valueToUpdate, valueToApply);

                        // Check for errors before sending properties to the instrument as the instrument may throw off errors which will conflict with the error showing current Step execution.
                        outcome = CheckValueInRange(instrument, valueToUpdate, out errorMessage);

                        // The step is updated only with a value inside limits; otherwise it keeps
                        // its old parameter.
                        if (outcome)
                        {
                            Step.SetParameter(ScalarId, valueToUpdate);
                        }
                    }
                }
            }

            return outcome;
        }

        public double UpdateValue(double valueToUpdate, double valueToApply)
        {
            // NOTE: Value to apply becomes zero when
            //  - if operator type is None,
            //  - if variable type is not supported
            if (Step.StepRepeatOperatorType == StepRepeatOperator.Add)
            {
                // Example: 10 with an increment of 2.5 gives 12.5.
                valueToUpdate = valueToUpdate + valueToApply;
            }
            else if (Step.StepRepeatOperatorType == StepRepeatOperator.Multiply)
            {
                // Example: 10 with a factor of 2 gives 20; a factor of 0 from an unknown variable
                // sets the value to 0.
                valueToUpdate = valueToUpdate * valueToApply;
            }

            return valueToUpdate;
        }

        // Gets the value to add or multiply by, converted from display units
        public double GetRepeatValueToApply()
        {
            var valueToApply = 0.0;

            // Reset on each call so a stale variable from an earlier call is never used.
            Variable = null;

            // Check some conditions before going further.
            if (Step.StepRepeatOperatorType != StepRepeatOperator.None)
            {
                // get the value which has to be increased or multiplied
                var repeatValue = Step.StepRepeatOperatorValue;

                // get the actual variable id
                ScalarId = Step.StepRepeatVariableId;

                // One time there will be no variable to increment so make sure there really is one.
                if (ScalarId != Guid.Empty)
                {
                    // Get a reference to the supported variable
                    Variable = ApplicationHelper.VariablesHandler.GetVariable(ScalarId);

                    if (Variable != null)
                    {
                        // Get adjusted increment/multiply that could be any unsupported unit and convert to a supported one
                        // Also remove any offsets as they apply only to non relative values.
                        valueToApply = Variable.ConvertFromDisplay(repeatValue, ApplicationHelper.VariablePreferences);
                    }
                }
            }
            else
            {
                ScalarId = Guid.Empty;
            }
            // NOTE: If there is no variable or the variable is not supported this function returns 0 so nothing will change.

            return valueToApply;
        }

        public double GetStepRepeatInitialValue()
        {
            // NaN indicates that no repeat operator is set.
            var result = double.NaN;

            if (Step.StepRepeatOperatorType != StepRepeatOperator.None)
            {
                result = Step.GetStepRepeatInitialValue();
            }

            return result;
        }

        // Get primary value in Si units within the instrument's supported range.
        private bool CheckValueInRange(ArInstrument instrument, double valueToCheck, out string errorMessage)
        {
            var outcome = true;
            errorMessage = string.Empty;

            // Check the limits
            var scalar = Step.GetScalar(ScalarId);

            // A scalar with no range is always accepted.
            if (scalar.HasRange)
            {
                // The value is checked against the scalar's range and the instrument's limits; any
                // returned message means it is out of range.
                errorMessage = InstrumentGeneral.LimitsPool.CheckValueInRange(valueToCheck, scalar, Variable, ApplicationHelper.VariablePreferences,
                                                                              new List<InstrumentGeneral.ILimitsPool> { instrument.Limits }, Resources.StepRepeatValueOutOfRange, out _);
                // If any message is in the ErrorMessage it is invalid, but we send it back as a warning
                outcome = string.IsNullOrEmpty(errorMessage);
            }

            return outcome;
        }
    }
}
