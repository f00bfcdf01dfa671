/*
 * Base for procedure steps that gather no data: they publish no real-time variables, count zero
 * points, send no initial values or parameters, and report NaN for required and maximum
 * temperature, so derived steps only supply their own action.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    abstract class ProcedureNoDataStep : ProcedureStep
    {
        protected ProcedureNoDataStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
        }

        protected ProcedureNoDataStep()
        {
        }

        protected ProcedureNoDataStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        public override Guid[] RealTimeVariables
        {
            get
            {
                return new Guid[] { };
            }
        }

        public override int GetActualPointCount(FullDecade fullDecades)
        {
            return 0;
        }

        /// <summary>
        /// The only setup work is the run trail's before-step hook when a trail is attached;
        /// without one the step starts with NoError.
        /// </summary>
        override protected ActualCommsError InitializeForPerform()
        {
            return RunTrail is not null ? RunTrail.BeforeStep(this) : ActualCommsError.NoError;
        }

        override protected ActualCommsError InitializeParametersForRun()
        {
            return ActualCommsError.NoError;
        }

        override protected ActualCommsError SendInitialValues()
        {
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// NaN with NoError tells callers there is no temperature to reach while the step still
        /// succeeds.
        /// </summary>
        override protected CommsReply<double> GetRequiredTemperature()
        {
            return new CommsReply<double>(double.NaN, ActualCommsError.NoError);
        }

        override public double GetMaxTemperature()
        {
            return double.NaN;
        }
    }
}
