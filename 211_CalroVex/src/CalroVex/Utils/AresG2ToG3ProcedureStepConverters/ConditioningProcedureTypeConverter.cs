/*
 * Converts a conditioning step's scalar bucket to G3 form. It applies the shared G3 stamping, sets
 * the flow controlled variable to constant displacement, and then adds or fills scalars for the
 * one section chosen by the constructor's control type. Any other control type gets only the
 * common changes. Any exception is turned into a false return, and scalars written before the
 * failure stay in place.
 */
using AresG2ToG3ProcedureConverter.XmlObjects;
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils.AresG2ProcToG3;

namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    public class ConditioningProcedureTypeConverter : BaseProcedureTypeConverter 
    {
        /// <summary>
        /// Fixed at construction, this selects the section handler Convert runs and also serves as
        /// the reported ramp type name.
        /// </summary>
        private ConditioningCntrlType _rampType; 
        public ConditioningProcedureTypeConverter(ConditioningCntrlType rampType)
        {
            _rampType = rampType;
        }
        public override string GetRampType()
        {
            return _rampType.ToString();
        }
        public override bool Convert(ScalarBucket sb)
        {
            try
            {
                AddAndSetCommonG3Scalars(sb);
                // Unlike the other scalars here, this one is added with sb.Add directly, without
                // the Contains check that AddScalar makes.
                sb.Add(RheologyScalarIds.ProcedureFlowControlledVariable);
                ((SuperValue)sb[RheologyScalarIds.ProcedureFlowControlledVariable]).SetValue((int)ProcedureControlledVariable.ConstantDisplacement);

                switch (_rampType)
                {
                    case ConditioningCntrlType.Dielectric:
                        HandleDiElectricScalars(sb);
                        break;
                    case ConditioningCntrlType.Sample:
                        HandleSamplecalars(sb);
                        break;
                    case ConditioningCntrlType.Options:
                        HandleOptionsScalars(sb);
                        break;
                    case ConditioningCntrlType.HighVoltage:
                        HandleHighVoltageScalars(sb);
                        break;
                    default:
                        break;
                }
                return true;
            }
            catch (System.Exception ex)
            {
                return false;
            }
        }

        private void HandleOptionsScalars(ScalarBucket sb)
        {
            AddScalar(sb, TartScalarIds.ProcedureControlledStrainVariable);
            ((SuperValue)sb[TartScalarIds.ProcedureControlledStrainVariable]).SetValue((int)ControlledStrainVariable.Cartesian);
            AddScalar(sb, TartScalarIds.ProcedureControlledStressVariable);
            ((SuperValue)sb[TartScalarIds.ProcedureControlledStressVariable]).SetValue((int)ControlledStressVariable.Cartesian);

            // ProcedureMinStrain is read as a double and stored back through SetValue. It is not
            // added first, so it must already be in the bucket. The percent scalar added above
            // gets no value.
            AddScalar(sb, RheologyScalarIds.ProcedureMinStrainPercent);
            double minStrain  = ((SuperValue)sb[RheologyScalarIds.ProcedureMinStrain]).GetDouble();
            ((SuperValue)sb[RheologyScalarIds.ProcedureMinStrain]).SetValue(minStrain);

            // The max strain follows the same pattern as the min strain: its percent scalar is
            // added, and the existing strain is read and written back.
            AddScalar(sb, RheologyScalarIds.ProcedureMaxStrainPercent);
            double maxStrain = ((SuperValue)sb[RheologyScalarIds.ProcedureMaxStrain]).GetDouble();
            ((SuperValue)sb[RheologyScalarIds.ProcedureMaxStrain]).SetValue(maxStrain);

            // These limit scalars for shear stress, angular displacement, stress and displacement
            // are only made sure to exist. No values are set for them.
            AddScalar(sb, TartScalarIds.ProcedureMinShearStress);
            AddScalar(sb, TartScalarIds.ProcedureMaxShearStress);
            AddScalar(sb, TartScalarIds.ProcedureMinAngDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureMaxAngDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureMinStress);
            AddScalar(sb, TartScalarIds.ProcedureMaxStress);
            AddScalar(sb, TartScalarIds.ProcedureMinDisplacement);
            AddScalar(sb, TartScalarIds.ProcedureMaxDisplacement);
        }
        /// <summary>
        /// Makes sure the preshear and normal-force scalars exist. Only wait-for-normal-force is
        /// given a value, false, and the others keep whatever the bucket holds.
        /// </summary>
        private void HandleSamplecalars(ScalarBucket sb)
        {
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearVelocity);
            AddScalar(sb, RheologyScalarIds.ProcedurePreshearTorque);
            AddScalar(sb, RheologyScalarIds.ProcedureWaitForNormalForceEnabled);
            ((SuperValue)sb[RheologyScalarIds.ProcedureWaitForNormalForceEnabled]).SetValue(false);
            AddScalar(sb, RheologyScalarIds.ProcedureNormalForceVariable);
            AddScalar(sb,RheologyScalarIds.ProcedureNormalForce);
            AddScalar(sb, RheologyScalarIds.ProcedureNormalStress);
        }
        /// <summary>
        /// The boolean DETA flag is mirrored into the integer scalar as DielectricActive Active or
        /// Inactive. The boolean is read without being added, so it must already be present.
        /// </summary>
        private void HandleDiElectricScalars(ScalarBucket sb)
        {
            AddScalar(sb, RheologyScalarIds.ProcedureDETAActiveAsInt);
            if (((SuperValue)sb[RheologyScalarIds.ProcedureDETAActive]).GetBool())
            {
                ((SuperValue)sb[RheologyScalarIds.ProcedureDETAActiveAsInt]).SetValue((int)DielectricActive.Active);
            }
            else
            {
                 ((SuperValue)sb[RheologyScalarIds.ProcedureDETAActiveAsInt]).SetValue((int)DielectricActive.Inactive);
            }
        }
        /// <summary>
        /// Uses the same boolean-to-integer mapping as the dielectric case, done separately for the
        /// ER and ER AC flags. Each boolean sets only its own integer scalar.
        /// </summary>
        private void HandleHighVoltageScalars(ScalarBucket sb)
        {
            AddScalar(sb, RheologyScalarIds.ProcedureERActiveInt);
            AddScalar(sb, RheologyScalarIds.ProcedureERACActiveInt);
            if (((SuperValue)sb[RheologyScalarIds.ProcedureERActive]).GetBool())
            {
                ((SuperValue)sb[RheologyScalarIds.ProcedureERActiveInt]).SetValue((int)DielectricActive.Active);
            }
            else
            {
                 ((SuperValue)sb[RheologyScalarIds.ProcedureERActiveInt]).SetValue((int)DielectricActive.Inactive);
            }
            if (((SuperValue)sb[RheologyScalarIds.ProcedureERACActive]).GetBool())
            {
                ((SuperValue)sb[RheologyScalarIds.ProcedureERACActiveInt]).SetValue((int)DielectricActive.Active);
            }
            else
            {
                 ((SuperValue)sb[RheologyScalarIds.ProcedureERACActiveInt]).SetValue((int)DielectricActive.Inactive);
            }
        }
    }
}
