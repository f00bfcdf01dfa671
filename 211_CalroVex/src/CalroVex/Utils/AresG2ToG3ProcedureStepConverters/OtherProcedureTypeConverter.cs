/*
 * Adds the G3 scalars that a non-step procedure of one fixed ramp type needs to a step's scalar
 * bucket. The ramp type is given once at construction. Convert first adds the common G3 scalars,
 * then dispatches to the handler for that ramp type, which adds its scalar ids and, for some
 * types, calls a helper with the ramp type. RCE and Rht both alias TartScalarIds, which can also
 * be reached by its own name through the imported namespace, so all three prefixes name the same
 * ids.
 */
using RCE = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using RGE = CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds;
using Rht = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using static AresG2ToG3ProcedureConverter.ProcedureTypeConverters.ScalarConverters;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    public class OtherProcedureTypeConverter : BaseProcedureTypeConverter
    {
        /// <summary>
        /// Fixed for the life of the instance; it selects the handler and is what GetRampType
        /// reports.
        /// </summary>
        private OtherRampType _rampType;
        public OtherProcedureTypeConverter(OtherRampType rampType)
        {
            _rampType = rampType;
        }

        public override bool Convert(ScalarBucket sb)
        {
            bool conversionResult = false;
            // Called outside the try, so an exception here escapes Convert instead of becoming
            // false.
            AddAndSetCommonG3Scalars(sb);

            try
            {
                // A ramp type that has no case falls to default: it gets only the common scalars
                // and still returns true.
                switch (_rampType)
                {
                    case OtherRampType.ArbitraryWave:
                        HandleArbitraryWaveScalars(sb);
                        break;
                    case OtherRampType.Axial:
                        HandleAxialScalars(sb);
                        break;
                    case OtherRampType.Extensional:
                        HandleExtensionalScalars(sb);
                        break;
                    case OtherRampType.TMAForce:
                        HandleTMAForce(sb);
                        break;
                    case OtherRampType.TMAStrain:
                        HandleTMAStrain(sb);
                        break;
                    default:
                        break;
                }
                conversionResult = true;
            }
            catch (Exception)
            {
                conversionResult = false;
            }

            return conversionResult;
        }

        public override string GetRampType()
        {
            return _rampType.ToString();
        }

        private void HandleTMAStrain(ScalarBucket sb)
        {
            // TMA strain and TMA force add the same time, point, total-time and ramp-time-type
            // scalars and differ only in one id: ProcedureAxialDisplacement here and
            // TartProcIsoForceRepeatVars for force.
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedureTotalTime);
            AddScalar(sb, Rht.ProcedureTemperatureRampTimeType);
            AddScalar(sb, Rht.ProcedureAxialDisplacement);
            HandleTemperatureRampTimeType(OtherRampType.TMAStrain, sb);
        }

        private void HandleTMAForce(ScalarBucket sb)
        {
            AddScalar(sb, RCE.ProcedureStepTimeEstimate);
            AddScalar(sb, RCE.ProcedureStepPointEstimate);

            AddScalar(sb, RheologyScalarIds.ProcedureTotalTime);

            AddScalar(sb, RCE.ProcedureTemperatureRampTimeType);

            AddScalar(sb, RCE.TartProcIsoForceRepeatVars);

            HandleTemperatureRampTimeType(OtherRampType.TMAForce, sb);
        }

        /// <summary>
        /// Extensional steps get only the time and point estimate scalars and no helper call.
        /// </summary>
        private void HandleExtensionalScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
        }

        private void HandleAxialScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureStepTimeEstimate);
            AddScalar(sb, TartScalarIds.ProcedureStepPointEstimate);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearVariable);
            AddScalar(sb, TartScalarIds.ProcedureMotorLockState);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearVelocity);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearTorque);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearRate);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearStress);

            // Both helpers receive Axial and run only after every preshear scalar and the motor
            // lock state have been added.
            HandlePreshearVariable(OtherRampType.Axial, sb);
            HandleMotorLockState(OtherRampType.Axial, sb);
        }

        private void HandleArbitraryWaveScalars(ScalarBucket sb)
        {
            AddScalar(sb, Rht.ProcedureStepTimeEstimate);
            AddScalar(sb, Rht.ProcedureStepPointEstimate);

            AddScalar(sb, Rht.TartProcStepRepeatVars);

            AddScalar(sb, RheologyScalarIds.ProcedureWave5);
            AddScalar(sb, RheologyScalarIds.ProcedureWave5Equation);
            AddScalar(sb, RheologyScalarIds.ProcedureWave5Time);
            AddScalar(sb, Rht.ProcedureEndTempZone5);

            AddScalar(sb, RheologyScalarIds.ProcedureWave6);
            AddScalar(sb, RheologyScalarIds.ProcedureWave6Equation);
            AddScalar(sb, RheologyScalarIds.ProcedureWave6Time);
            AddScalar(sb, Rht.ProcedureEndTempZone6);

            AddScalar(sb, RheologyScalarIds.ProcedurePlaybackInterval);
            // Set to 0 right after being added, so the playback interval starts at zero whatever
            // value the scalar held before; the waiting time below is handled the same way.
            sb[RheologyScalarIds.ProcedurePlaybackInterval].SetValue(0);

            AddScalar(sb, RheologyScalarIds.ProcedureMultiwaveType);
            AddScalar(sb, RheologyScalarIds.ProcedureTotalTime);

            AddScalar(sb, RheologyScalarIds.ProcedureEstimatedTime);

            AddScalar(sb, RheologyScalarIds.ProcedureWaitingTime);
            sb[RheologyScalarIds.ProcedureWaitingTime].SetValue(0);

            AddScalar(sb, RheologyScalarIds.ProcedureTemperatureRampRate);

            AddScalar(sb, RheologyScalarIds.ProcedureEndTemperature);

            AddScalar(sb, RheologyScalarIds.ProcedureEquilibrationTimeAtEnd);

            AddScalar(sb, RheologyScalarIds.ProcedureTemperatureSteps);

            AddScalar(sb, RheologyScalarIds.ProcedureWaveConstantA);
            AddScalar(sb, RheologyScalarIds.ProcedureWaveConstantB);
            AddScalar(sb, RheologyScalarIds.ProcedureWaveConstantC);
            AddScalar(sb, RheologyScalarIds.ProcedureWaveConstantD);
            AddScalar(sb, RheologyScalarIds.ProcedureTotalLengthOfSignal);
            AddScalar(sb, Rht.ProcedureTemperatureRampTimeType);
            AddScalar(sb, RheologyScalarIds.ProcedureWave5EquationErrorText);
            AddScalar(sb, RheologyScalarIds.ProcedureWave6EquationErrorText);

            // Called last, after every wave 5, wave 6 and multiwave scalar has been added.
            HandleMultiwaveTypeInit2Single(sb);
        }
    }
}
