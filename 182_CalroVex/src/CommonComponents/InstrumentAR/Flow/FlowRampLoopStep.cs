/*
 * Runs a flow ramp as a loop of two stages over one procedure. The first stage runs with the
 * step's own parameters and continues at its end. When a stage ends, OnStepEnded switches the step
 * to the second stage. The IsFirstStage setter then turns on duration and rate inheritance, sets
 * each end value to the step's configured start value, and drops the temperature wait and
 * equilibration time. The next InitializeForPerform resets the step before running that stage,
 * which stops at its end.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;



namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    internal class FlowRampLoopStep : FlowRampStep, IMultiStageStep
    {
        /// <summary>
        /// Both RampType and DataRampType report this value, and the full constructor requires the
        /// procedure's ramp type to equal it.
        /// </summary>
        private const Int32 FlowRampLoopRampType = 9;

        public FlowRampLoopStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse, skipSanityCheck: true)
        {
            CheckParameter.ForEquality(stepToRun.RampType, RampType);
            // Setting the flag to true runs the setter body and writes the first-stage parameters.
            // The initialized flag is raised only afterwards, so later sets write parameters only
            // when the stage actually changes.
            IsFirstStage = true;
            _stepParamInitialized = true;
        }

        public FlowRampLoopStep()
        {
        }

        public FlowRampLoopStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Explicit ramp type
        /// </summary>
        //-------------------------------------------------------------------------
        public override Int32 RampType 
        { 
            get { return FlowRampLoopRampType; } 
        }

        public override Int32 DataRampType
        {
            get { return FlowRampLoopRampType; }
        }
        protected override ActualCommsError InitializeForPerform()
        {
            // Only the second and later runs reset the step, so the parameters written by the
            // setter for the second stage are in place before the base initialization.
            if (IsFirstStage == false)
                ResetStep();

            return base.InitializeForPerform();
        }
       
        protected override void OnStepEnded()
        {
            base.OnStepEnded();
            // Runs after the base end handling, so the switch to second-stage parameters affects
            // only the next perform.
            IsFirstStage = false;
        }

        protected override void InheritFromLastStepOrRepeat()
        {
            // Inherits from the zone of this step's own StepId rather than from a previous step,
            // so the second stage picks up where the first stage of this loop stopped.
            InheritFromZone(StepId);
        }

        public bool IsFirstStage
        {
            get { return _isFirstStage; }
            private set
            {
                // The initialized flag forces the write when the step is first set up, even if the
                // value has not changed.
                if (_isFirstStage != value || _stepParamInitialized == false)
                {
                    _isFirstStage = value;

                    SetBoolParameter(RheologyScalarIds.ProcedureInheritDuration, value == false);
                    SetBoolParameter(RheologyScalarIds.ProcedureInheritRate, value == false);
                    // The first stage continues into the next one; the second stage stops at its
                    // end.
                    SetIntParameter(ARScalarIds.ArProcedureFlowEndOfStep, (Int32) (value == true
                                                                                       ? FlowEndOfStep.Continue
                                                                                       : FlowEndOfStep.Stop));
                     
                    // Copies each start setting into its end counterpart, so the second stage
                    // ramps toward the values the first stage began from. Later stages skip the
                    // temperature wait and equilibration.
                    if (value == false)// second stage only
                    {
                        SetParameter(RheologyScalarIds.ProcedureEndShearRate, GetParameter(RheologyScalarIds.ProcedureShearRate));
                        SetParameter(RheologyScalarIds.ProcedureEndAngularVelocity, GetParameter(RheologyScalarIds.ProcedureAngularVelocity));
                        SetParameter(RheologyScalarIds.ProcedureEndStress, GetParameter(RheologyScalarIds.ProcedureStress));
                        SetParameter(RheologyScalarIds.ProcedureEndTorque, GetParameter(RheologyScalarIds.ProcedureTorque));
                        SetBoolParameter(RheologyScalarIds.ProcedureWaitForTemperature, false);
                        SetParameter(RheologyScalarIds.ProcedureEquilibrationTime, 0);
                    }
                }
            }
        }
        private bool _stepParamInitialized = false;
        private bool _isFirstStage;

        public int MaxStageCount
        {
            // 第一步 和 第二步
            get { return 2; }
        }

        /// <summary>
        /// Always true, so the caller is told a further stage is needed whatever stage has run.
        /// </summary>
        public bool NextStageRequired
        {
            get { return true; }
        }
    }
}
