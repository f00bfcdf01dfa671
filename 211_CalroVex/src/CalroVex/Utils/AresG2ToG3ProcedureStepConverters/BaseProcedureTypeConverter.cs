/*
 * Base class for converters that turn one G2 procedure step's scalar bucket into its G3 form.
 * Subclasses supply a ramp type name and override Convert, which by default succeeds without
 * touching the bucket. AddAndSetCommonG3Scalars holds the shared stamping of instrument type and
 * script version that the subclasses' Convert methods call first.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Utils.AresG2ProcToG3;


namespace CalroVex.Utils.AresG2ToG3ProcedureStepConverters
{
    public abstract class BaseProcedureTypeConverter : IProcedureTypeConverter
    {
        public abstract string GetRampType();
        /// <summary>
        /// Non-oscillation steps get oscillation ramp value 0, so their own ramp code is never
        /// reinterpreted as an oscillation ramp.
        /// </summary>
        protected OscillationRampType GetOscRamp(IProcedure step)
        {
           if(step.ProcedureType == ProcedureType.Oscillation)
            {
                return (OscillationRampType)step.RampType;
            }
            else
            {
                return (OscillationRampType)0;
            }
        }
        public virtual bool Convert(ScalarBucket sb)
        {
            return true;
        }
        /// <summary>
        /// The scalar is added only when absent, so an existing value is left unchanged.
        /// </summary>
        protected void AddScalar(ScalarBucket sb, Guid scalarId)
        {
            if (!sb.Contains(scalarId))
            {
                sb.Add(scalarId);
            }
        }
        /// <summary>
        /// InstrumentType and ProcedureCreatedVersion are added first if missing. ScriptVersionId
        /// and ProcedureInstrumentType are written without that step, so they must already be in
        /// the bucket.
        /// </summary>
        protected void AddAndSetCommonG3Scalars(ScalarBucket sb)
        {
            AddScalar(sb, ScalarIds.InstrumentType);
            ((SuperValue)sb[ScalarIds.InstrumentType]).SetValue((int)InstrumentType.AresG3);
            AddScalar(sb, RheologyScalarIds.ProcedureCreatedVersion);
            ((SuperValue)sb[RheologyScalarIds.ProcedureCreatedVersion]).SetValue((int)ScriptVersionGenioId.Ares_G3);
            ((SuperValue)sb[TartScalarIds.ScriptVersionId]).SetValue((int)ScriptVersionGenioId.Ares_G3);
            ((SuperValue)sb[RheologyScalarIds.ProcedureInstrumentType]).SetValue((int)InstrumentType.AresG3);
        }
    }
}
