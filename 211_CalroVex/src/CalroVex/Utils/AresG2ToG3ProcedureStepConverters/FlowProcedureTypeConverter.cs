/*
 * Adapts one flow procedure step's scalar bucket to the newer scalar layout, adding extra scalars
 * chosen by the flow ramp type given at construction. Convert reads the steady-state window time,
 * applies the base class's common scalars, adds an integer copy of that window time, and then
 * dispatches to one handler per ramp type. GetRampType reports that type as text. This Convert has
 * no exception handling, so a failed cast or lookup reaches the caller.
 */
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    internal class FlowProcedureTypeConverter : BaseProcedureTypeConverter
    {
        private readonly FlowRampType _rampType;

        public FlowProcedureTypeConverter(FlowRampType rampType)
        {
            _rampType = rampType;
        }

        public override string GetRampType()
        {
            return _rampType.ToString();
        }

        public override bool Convert(ScalarBucket sb)
        {
            // The window time is read before AddAndSetCommonG3Scalars runs, so the integer copy
            // below comes from the value as it stood on entry. The cast throws
            // InvalidCastException if the entry is not a SuperValue.
            var stdyStateWindowTime = ((SuperValue) sb[RheologyScalarIds.ProcedureStdyStateWindowTime])
                .GetNumericValue();

            AddAndSetCommonG3Scalars(sb);

            // An existing integer window time is left untouched. System.Convert.ToInt32 rounds to
            // nearest with ties to even, so 2.5 becomes 2 and 3.5 becomes 4, and values outside
            // the Int32 range throw OverflowException.
            if (!sb.Contains(RheologyScalarIds.ProcedureStdyStateWindowTimeInt))
            {
                sb.Add(RheologyScalarIds.ProcedureStdyStateWindowTimeInt);
                ((SuperValue) sb[RheologyScalarIds.ProcedureStdyStateWindowTimeInt])
                    .SetValue(System.Convert.ToInt32(stdyStateWindowTime));
            }

            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);

            // Ramp types other than these three get no extra scalars, and Convert still returns
            // true.
            switch (_rampType)
            {
                case FlowRampType.Ramp:
                    HandleRampTypeScalars(sb);
                    break;
                case FlowRampType.Sweep:
                    HandleSweepRampType(sb);
                    break;
                case FlowRampType.TemperatureRamp:
                    HandleTemperatureRampType(sb);
                    break;
            }
            return true;
        }

        private void HandleTemperatureRampType(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureTemperatureRampTimeType);
            AddScalar(sb, RheologyScalarIds.ProcedureTotalTime);
        }

        private void HandleSweepRampType(ScalarBucket sb)
        {
            AddScalar(sb, RheologyScalarIds.ProcedureTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureEndTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteTorques);
            AddScalar(sb, RheologyScalarIds.ProcedureTorqueIncrement);
            AddScalar(sb, RheologyScalarIds.ProcedureStress);
            AddScalar(sb, RheologyScalarIds.ProcedureEndStress);
            AddScalar(sb, RheologyScalarIds.ProcedureDiscreteStresses);
            AddScalar(sb, RheologyScalarIds.ProcedureStressIncrement);

            var controlledVariable = ((SuperValue) sb[RheologyScalarIds.ProcedureFlowControlledVariable]).GetInt();

            // Replace torque sweep ctrl var with ProcedureFlowControlledVariableSweepRate
            if (controlledVariable == (int)FlowControlledVariableOptions.Stress)
            {
                ((SuperValue) sb[RheologyScalarIds.ProcedureFlowControlledVariable])
                    .SetValue((int) FlowControlledVariableOptions.SweepRate);

                // The linear point count type index is copied into its rate counterpart only when
                // the variable is switched from stress to sweep rate, so both settings agree after
                // conversion.
                var linearPointCntTypeIdx = ((SuperValue) sb[RheologyScalarIds.ProcedureLinearPointCountType]).GetInt();

                ((SuperValue) sb[RheologyScalarIds.ProcedureRateLinearPointCountType]).SetValue(linearPointCntTypeIdx);
            }
        }

        private void HandleRampTypeScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
        }
    }
}
