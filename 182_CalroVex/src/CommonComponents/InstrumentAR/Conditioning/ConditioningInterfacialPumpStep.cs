/*
 * Conditioning step that sets up the selected interfacial syringe pump. It clears and stops the
 * pump, then sets the direction and flow rate, and then either a run time or a target volume.
 * CheckContinue gates each command on the previous result. The pump is started at once only when
 * it is neither synchronized to the motor nor delayed. A ConditioningInterfacialPumpTrailItem is
 * then recorded to handle a delayed or motor-synchronized start and an optional wait for the pump
 * to finish before motor commands.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.InterfacialPump;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Class for interfacial pump step
    /// </summary>
    internal class ConditioningInterfacialPumpStep : ProcedureNoDataStep
    {
        #region Data tags of the procedures for which this class is used

        /// <summary>
        /// InitializeParameters adds these scalar ids so that every parameter getter below has a
        /// value.
        /// </summary>
        private static readonly List<Guid> StepScalars = new List<Guid>{ARScalarIds.ARProcedureEventSynchronize,
                                                           ARScalarIds.ARProcedureEventDelayTime,
                                                           ARScalarIds.ARProcedureEventDuration,
                                                           ARScalarIds.ArProcedurePumpDurationOrVolume,
                                                           ARScalarIds.ArProcedurePumpTargetVolume,
                                                           ARScalarIds.ArProcedurePumpFlowRate,
                                                           ARScalarIds.ArProcedurePumpFlowDirection,
                                                           ARScalarIds.ArProcedureCompleteCycleBeforeCommand};

        #endregion

        #region Step Properties

        private double FlowRate
        {
            get { return GetParameter(ARScalarIds.ArProcedurePumpFlowRate); }
        }

        private PumpFlowDirection FlowDirection
        {
            // The integer parameter is cast to PumpFlowDirection without a check.
            get { return (PumpFlowDirection)GetIntParameter(ARScalarIds.ArProcedurePumpFlowDirection); }
        }

        /// <summary>
        /// Gets the event synchronize value from the procedure
        /// </summary>
        protected int EventSynchronize
        {
            // Any non-zero value tells the trail item to start the pump on the motor command
            // instead of now.
            get { return GetIntParameter(ARScalarIds.ARProcedureEventSynchronize); }
        }

        /// <summary>
        /// Gets the delay time before the event actually occurs
        /// </summary>
        protected double DelayTime
        {
            // This is the delay before the pump starts, in seconds according to the trail item.
            // The step starts the pump now only when it is roughly zero.
            get { return GetParameter(ARScalarIds.ARProcedureEventDelayTime); }
        }

        /// <summary>
        /// Gets the duration of the event
        /// </summary>
        protected double EventDuration
        {
            // This is sent to the pump as its run time, but only when SettingDuration is true.
            get { return GetParameter(ARScalarIds.ARProcedureEventDuration); }
        }

        /// <summary>
        /// Target volume to send
        /// </summary>
        protected double TargetVolume
        {
            // This is sent as the pump's target volume only when SettingDuration is false.
            get { return GetParameter(ARScalarIds.ArProcedurePumpTargetVolume); }
        }

        /// <summary>
        /// If true then setting duration else setting volume
        /// </summary>
        private bool SettingDuration
        {
            // A value of 0 selects duration, and any other value selects volume.
            get { return (GetIntParameter(ARScalarIds.ArProcedurePumpDurationOrVolume) == 0); }
        }

        /// <summary>
        /// When true, the trail item holds each motor command until the pump reports that its
        /// target has been reached.
        /// </summary>
        private bool CompleteCycleBeforeMotorCommand
        {
            get { return GetBoolParameter(ARScalarIds.ArProcedureCompleteCycleBeforeCommand); }
        }

        /// <summary>
        /// PerformStep reassigns this from the selected accessory on every run, and it is null if
        /// that accessory is not an ISyringePump.
        /// </summary>
        private ISyringePump Pump
        {
            get;
            set;
        }

        #endregion

        #region Constructors

        public ConditioningInterfacialPumpStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            // This checks against ArProcedureType.Conditioning, unlike the humidity step, which
            // checks ProcedureType.ConditioningStep.
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ArProcedureType.Conditioning);
        } 

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConditioningInterfacialPumpStep()
        { }

        public ConditioningInterfacialPumpStep(IProcedure stepToRun)
            : base(stepToRun)
        { }
        #endregion

        #region IProcedureStep Members

        /// <summary>
        /// The procedure type of the step
        /// </summary>
        public override ProcedureType ProcedureType
        {
            // ConditioningInterfacialPumpTrailItem reports this same ProcedureType and RampType.
            get { return ProcedureType.ConditioningStep; }
        }


        public override int RampType
        {
            get { return (int)ConditioningTypes.InterfacialPumpConditioning; }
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
                IArAccessory accessory = Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.InterfacialPump);
                Pump = accessory as ISyringePump;

                if (Pump != null)
                {
                    // A pump whose accessory is not Enabled skips configuration and leaves no
                    // trail item. The code then reaches the Pump null test, which is false, and
                    // returns NoError.
                    if (accessory.Status == ArAccessoryState.Enabled)
                    {
                        ActualCommsError commsError;
                        // The pump is cleared and stopped before any new settings are applied.
                        commsError = Pump.Clear();
                        if (CheckContinue(commsError))
                        {
                            commsError = Pump.Stop();
                        }
                        if (CheckContinue(commsError))
                        {
                            // Direction is set as a property and returns no error. SetFlowRate
                            // then carries the result forward.
                            Pump.Direction = FlowDirection;
                            commsError = Pump.SetFlowRate(FlowRate);
                        }
                        if (CheckContinue(commsError))
                        {
                            if (SettingDuration)
                            {
                                commsError = Pump.SetTime(EventDuration);
                            }
                            else
                            {
                                commsError = Pump.SetTargetVolume(TargetVolume);
                            }
                        }
                        if (CheckContinue(commsError))
                        {
                            // if start now, start pump now else use trail item to perform on motor command send
                            if (EventSynchronize == 0 && DelayTime.EqualishTo(0.0))
                            {
                                commsError = Pump.Start();
                            }
                        }

                        if (CheckContinue(commsError))
                        {
                            if (RunTrail != null)
                            {
                                // The trail item is added even when the pump has already started,
                                // so CompleteCycleBeforeMotorCommand can still hold later motor
                                // commands.
                                RunTrail.AddTrailItem(new ConditioningInterfacialPumpTrailItem((EventSynchronize != 0), DelayTime, CompleteCycleBeforeMotorCommand, Pump, Instrument) { Enabled = true });
                            }
                        }

                        return commsError;
                    }
                }

                if (Pump == null)
                {
                    // A missing pump, or an accessory that is not an ISyringePump, gives error
                    // 35050.
                    return new ActualCommsError(35050, Resources.InterfacialPumpNotFound, string.Empty);
                }
            }

            return ActualCommsError.NoError;
        }

        #endregion
    }
}
