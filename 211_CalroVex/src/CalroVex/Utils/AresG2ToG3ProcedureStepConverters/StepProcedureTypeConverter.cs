/*
 * Adds the G3 scalars that a step procedure of one fixed ramp type needs to a step's scalar
 * bucket. Convert adds the common G3 scalars and a flow-controlled variable, then runs the handler
 * for the ramp type given at construction. All of this runs inside one try, so any exception turns
 * into false. RCE and the fully qualified TartScalarIds name the same class.
 */
using RCE = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using RGE = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static AresG2ToG3ProcedureConverter.ProcedureTypeConverters.ScalarConverters;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    public class StepProcedureTypeConverter : BaseProcedureTypeConverter
    {
        private StepRampType _rampType;

        public StepProcedureTypeConverter(StepRampType rampType)
        {
            _rampType = rampType;
        }

        public override bool Convert(ScalarBucket sb)
        {
            try
            {
                AddAndSetCommonG3Scalars(sb);
                // Only a missing flow-controlled variable is added and set to 1; an existing one
                // keeps its value.
                if (!sb.Contains(RGE.ProcedureFlowControlledVariable))
                {
                    sb.Add(RGE.ProcedureFlowControlledVariable);
                    sb[RGE.ProcedureFlowControlledVariable].SetValue(1);
                }
                switch (_rampType)
                {
                    case StepRampType.Creep:
                        HandleCreepScalars(sb);
                        break;
                    case StepRampType.SineStrain:
                        HandleSineStrainScalars(sb);
                        break;
                    case StepRampType.StressGrowth:
                        HandleStressGrowthScalars(sb);
                        break;
                    case StepRampType.StressRelaxation:
                        HandleStressRelaxationScalars(sb);
                        break;
                    // Ramp types without a case get only the common scalars and the
                    // flow-controlled variable, and still return true.
                    default:
                        break;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public override string GetRampType()
        {
            return _rampType.ToString();
        }

        private void HandleStressRelaxationScalars(ScalarBucket sb)
        {
            AddScalar(sb, RGE.ProcedureSteadyStateSensing);
            // Steady-state sensing is always set to false for relaxation steps, replacing any
            // value the step had.
            sb[RGE.ProcedureSteadyStateSensing].SetValue(false);
            AddScalar(sb, RGE.ProcedurePercentTolerance);
            AddScalar(sb, RGE.ProcedureStdyStateWindowCount);
            AddScalar(sb, RGE.ProcedureStdyStateWindowTimeInt);
            // Convert has already made sure this scalar exists before dispatching here.
            AddScalar(sb, RGE.ProcedureFlowControlledVariable);
            AddScalar(sb, RCE.ProcedureStepTimeEstimate);
            AddScalar(sb, RCE.ProcedureStepPointEstimate);
            AddScalar(sb, RGE.ProcedureDisplacement);

            // Passes SineStrain rather than StressRelaxation, so relaxation steps get the
            // oscillation defaults for the axial controlled variable.
            HandleOscillationAxialControlledVariable(StepRampType.SineStrain, sb);
        }

        private void HandleStressGrowthScalars(ScalarBucket sb)
        {
            AddScalar(sb, RGE.ProcedureStdyStateWindowTimeInt);
            AddScalar(sb, RCE.ProcedureStepTimeEstimate);
            AddScalar(sb, RCE.ProcedureStepPointEstimate);
            // Creep and stress growth share the window-time helper, each passing its own ramp
            // type.
            HandleStdyStateWindowTimeInt(StepRampType.StressGrowth, sb);
        }

        private void HandleSineStrainScalars(ScalarBucket sb)
        {
            AddScalar(sb, RCE.ProcedureStepTimeEstimate);
            AddScalar(sb, RCE.ProcedureStepPointEstimate);
            AddScalar(sb, CalroVex.CommonComponents.InstrumentAres.TartScalarIds.ProcedureDelayCyclesFloat);
            // Copies the integer delay cycles into the float scalar, so 3 becomes 3.0; this reads
            // ProcedureDelayCycles, which this method does not add.
            double delayIntVal = sb[RCE.ProcedureDelayCycles].GetInt();
            sb[RCE.ProcedureDelayCyclesFloat].SetValue(delayIntVal);

            AddScalar(sb, RGE.ProcedureOscillatoryDisplacement);
            AddScalar(sb, RGE.ProcedureOscillatoryStress);
            AddScalar(sb, RGE.ProcedureOscillatoryTorque);
            AddScalar(sb, RGE.ProcedureDiscreteAngularOspFreqs);
            AddScalar(sb, RGE.ProcedureDiscreteOspFreqs);

            AddScalar(sb, RGE.ProcedureOscillatoryStrainRate);
            HandleOscillationAxialControlledVariable(StepRampType.SineStrain, sb);
        }

        private void HandleCreepScalars(ScalarBucket sb)
        {
            AddScalar(sb, RGE.ProcedureStdyStateWindowTimeInt);
            AddScalar(sb, RCE.ProcedureStepTimeEstimate);
            AddScalar(sb, RCE.ProcedureStepPointEstimate);
            // The torque scalar is the only one creep adds that stress growth does not.
            AddScalar(sb, RGE.ProcedureTorque);
            HandleStdyStateWindowTimeInt(StepRampType.Creep, sb);
        }
    }
}
