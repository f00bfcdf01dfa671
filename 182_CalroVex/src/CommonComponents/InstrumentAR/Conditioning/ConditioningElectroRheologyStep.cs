using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.ElectroRheology;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// ElectroRheology step.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class ConditioningElectroRheologyStep : ProcedureNoDataStep
    {
        /// <summary>
        /// Electro-Rheology burst types.
        /// </summary>
        public enum ElectroRheologyBurstType
        {
            /// <summary>
            /// Use continuous bursting mode when running the ER accessory.
            /// </summary>
            Continuous = 0,

            /// <summary>
            /// Use a set number of bursts when running the ER accessory.
            /// </summary>
            SpecifyCount = 1,
        }

        /// <summary>
        /// Electro-Rheology test types.
        /// </summary>
        public enum ElectroRheologyTestType
        {
            /// <summary>
            /// Basic test mode.
            /// </summary>
            Basic = 0,

            /// <summary>
            /// Advanced test mode.
            /// </summary>
            Advanced = 1,
        }

        #region public properties

        /// <summary>
        /// Gets a list of scalars for the ElectroRheologyStep.
        /// </summary>
        private static readonly List<Guid> StepScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureERVoltage,
            RheologyScalarIds.ProcedureEREndVoltage,
            RheologyScalarIds.ProcedureERACVoltage,
            RheologyScalarIds.ProcedureEREndACVoltage,
            RheologyScalarIds.ProcedureERFrequency,
            RheologyScalarIds.ProcedureEREndFrequency,
            RheologyScalarIds.ProcedureHVDelayTime,
            RheologyScalarIds.ProcedureHVOnTime,
            RheologyScalarIds.ProcedureERBurstDelay,
            RheologyScalarIds.ProcedureERWaitForMotorTrigger,
            RheologyScalarIds.ProcedureERTestType,
            RheologyScalarIds.ProcedureERBurstType,
            RheologyScalarIds.ProcedureERBurstCount,
            RheologyScalarIds.ProcedureERBurstEndVoltage,
            RheologyScalarIds.ProcedureERDutyCycle,
            RheologyScalarIds.ProcedureERWaveType
        };

        /// <summary>
        /// Gets a value indicating the DC voltage.
        /// </summary>
        private double DcVoltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureERVoltage); }
        }

        /// <summary>
        /// Gets a value indicating the ending DC voltage.
        /// </summary>
        private double EndDcVoltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureEREndVoltage); }
        }
        
        /// <summary>
        /// Gets a value indicating the AC voltage.
        /// </summary>
        private double AcVoltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureERACVoltage); }
        }

        /// <summary>
        /// Gets a value indicating the ending AC voltage.
        /// </summary>
        private double EndAcVoltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureEREndACVoltage); }
        }

        /// <summary>
        /// Gets a value indicating the ending voltage.
        /// </summary>
        private double BurstEndVoltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureERBurstEndVoltage); }
        }

        /// <summary>
        /// Gets a value indicating the frequency.
        /// </summary>
        private double Frequency
        {
            get { return GetParameter(RheologyScalarIds.ProcedureERFrequency); }
        }

        /// <summary>
        /// Gets a value indicating the ending frequency.
        /// </summary>
        private double EndFrequency
        {
            get { return GetParameter(RheologyScalarIds.ProcedureEREndFrequency); }
        }

        /// <summary>
        /// Gets a value indicating the initial delay in ms.
        /// </summary>
        private int InitialDelay
        {
            get { return GetIntParameter(RheologyScalarIds.ProcedureHVDelayTime); }
        }

        /// <summary>
        /// Gets a value indicating the burst time in ms.
        /// </summary>
        private int BurstTime
        {
            get { return GetIntParameter(RheologyScalarIds.ProcedureHVOnTime); }
        }

        /// <summary>
        /// Gets a value indicating the burst delay in ms.
        /// </summary>
        private int BurstDelay
        {
            get { return GetIntParameter(RheologyScalarIds.ProcedureERBurstDelay); }
        }

        /// <summary>
        /// Gets a value indicating the burst mode type.
        /// </summary>
        private ElectroRheologyBurstType BurstType
        {
            get { return (ElectroRheologyBurstType)GetIntParameter(RheologyScalarIds.ProcedureERBurstType); }
        }

        /// <summary>
        /// Gets a value indicating the number of bursts to perform.
        /// </summary>
        private int BurstCount
        {
            get { return GetIntParameter(RheologyScalarIds.ProcedureERBurstCount); }
        }

        /// <summary>
        /// Gets a value indicating the duty cycle percentage.
        /// </summary>
        private double DutyCycle
        {
            get { return GetParameter(RheologyScalarIds.ProcedureERDutyCycle); }
        }

        /// <summary>
        /// Gets a value indicating true if the ER accessory should wait for a trigger command from the motor, false to ignore any motor trigger commands.
        /// </summary>
        private bool WaitForMotorCommandTrigger
        {
            get { return GetBoolParameter(RheologyScalarIds.ProcedureERWaitForMotorTrigger); }
        }

        /// <summary>
        /// Gets a value indicating the ER accessory's voltage wave type.
        /// </summary>
        private ElectroRheologyWaveType WaveType
        {
            get { return (ElectroRheologyWaveType)GetIntParameter(RheologyScalarIds.ProcedureERWaveType); }
        }

        /// <summary>
        /// Gets a value indicating the ER accessory's test type.
        /// </summary>
        private ElectroRheologyTestType TestType
        {
            get { return (ElectroRheologyTestType)GetIntParameter(RheologyScalarIds.ProcedureERTestType); }
        }
        #endregion

        #region public methods

        /// <summary>
        /// Create a ConditioningElectroRheologyStep.
        /// </summary>
        /// <param name="stepToRun">The stepToRun.</param>
        /// <param name="instrumentToUse">Procedure to run.</param>
        public ConditioningElectroRheologyStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Conditioning, Resources.ExceptionWrongProcedureRunnning);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditioningElectroRheologyStep" /> class.
        /// </summary>
        public ConditioningElectroRheologyStep()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditioningElectroRheologyStep" /> class.
        /// </summary>
        /// <param name="stepToRun">The Procedure to Run.</param>
        public ConditioningElectroRheologyStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }
        /// <summary>
        /// Gets the procedure type for ElectroRheology.
        /// </summary>
        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.Conditioning; }
        }

        /// <summary>
        /// Gets the ramp type for ElectroRheology.
        /// </summary>
        public override int RampType
        {
            get
            {
                return (int)ControlRampType.ElectroRheology;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this procedure step is a conditioning procedure step.
        /// </summary>
        public override bool IsConditioningStep
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Initialize parameters for this step from the specified procedure.
        /// </summary>
        /// <param name="procedure">Procedure that owns this step.</param>
        /// <param name="instrument">The active instrument.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Checked any sub-call/dependents")]
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // All scalars are added whatever the test and burst type, because each request builder
            // reads a different subset of them.
            foreach (var scalar in StepScalars)
            {
                AddScalar(procedure, scalar, null);
            }
        }

        #endregion public methods

        #region protected methods

        /// <summary>
        /// Performs the ElectroRheology Step.
        /// </summary>
        /// <returns>References, Errors, and Exceptions from the Accessory.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "None")]
        protected override ActualCommsError PerformStep()
        {
            // The null check on Instrument below only matters if ForNull does not throw.
            CheckParameter.ForNull(Instrument, nameof(Instrument));

            if (this.Instrument != null)
            {
                /* Create the ElectroRheologyRequest for the run */
                var request = TestType == ElectroRheologyTestType.Basic ? MakeBasicRequest() : MakeAdvancedRequest();
                var err = request.Request();
                if (CheckContinue(err))
                {
                    if (this.RunTrail != null)
                    {
                        // The trail item is always enabled, since it is only added after a
                        // successful request; a failed request adds no electro-rheology columns.
                        this.RunTrail.AddTrailItem(new ConditioningElectroRheologyTrailItem()
                        {
                            Enabled = true
                        });
                    }
                }

                return err;
            }

            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Make a basic mode ElectroRheologyRequest.
        /// </summary>
        /// <returns>The ElectroRheologyRequest.</returns>
        private ElectroRheologyRequest MakeBasicRequest()
        {
            // Basic mode always uses a sine wave and exactly one burst; the wave type, duty cycle
            // and end values are ignored.
            var request = new ElectroRheologyRequest(ElectroRheologyWaveType.Sine, CommsRequestFlags.RequestInstrumentReply, this.Instrument)
            {
                InitialDelay = this.InitialDelay,
                BurstDuration = this.BurstTime,
                BurstCount = 1,
                BurstDcVoltage = this.DcVoltage,
                BurstAcVoltage = this.AcVoltage,
                Frequency = this.Frequency,
                WaitForMotorCommandTrigger = this.WaitForMotorCommandTrigger,
            };
            return request;
        }

        /// <summary>
        /// Make an advanced mode ElectroRheologyRequest.
        /// </summary>
        /// <returns>The ElectroRheologyRequest.</returns>
        private ElectroRheologyRequest MakeAdvancedRequest()
        {
            // Any burst type other than Continuous, including an unknown stored value, takes the
            // counted branch.
            if (this.BurstType == ElectroRheologyBurstType.Continuous)
            {
                // A burst count of 0 marks continuous bursting; delay, duration and end values are
                // not sent in this mode.
                var request = new ElectroRheologyRequest(this.WaveType, CommsRequestFlags.RequestInstrumentReply, this.Instrument)
                {
                    BurstCount = 0,
                    BurstDcVoltage = this.DcVoltage,
                    BurstAcVoltage = this.AcVoltage,
                    Frequency = this.Frequency,
                    DutyCycle = this.DutyCycle,
                };
                return request;
            }
            else
            {
                // Counted bursts send the start and end voltages and frequencies, the delays and
                // the duty cycle; the user's burst count is passed on unchanged.
                var request = new ElectroRheologyRequest(this.WaveType, CommsRequestFlags.RequestInstrumentReply, this.Instrument)
                {
                    InitialDelay = this.InitialDelay,
                    BurstDuration = this.BurstTime,
                    BurstCount = this.BurstCount,
                    BurstDcVoltage = this.DcVoltage,
                    BurstEndDcVoltage = this.EndDcVoltage,
                    BurstAcVoltage = this.AcVoltage,
                    BurstEndAcVoltage = this.EndAcVoltage,
                    Frequency = this.Frequency,
                    EndFrequency = this.EndFrequency,
                    WaitForMotorCommandTrigger = this.WaitForMotorCommandTrigger,
                    BurstDelay = this.BurstDelay,
                    DutyCycle = this.DutyCycle,
                    BurstEndVoltage = this.BurstEndVoltage
                };
                return request;
            }
        }

        #endregion protected methods
    }
}
