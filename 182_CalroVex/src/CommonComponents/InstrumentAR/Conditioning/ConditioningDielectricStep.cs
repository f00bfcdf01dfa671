using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Dielectric step.
    /// </summary>
    [ExcludeFromCodeCoverage]
    class ConditioningDielectricStep : ProcedureNoDataStep
    {
        #region public properties

        /// <summary>
        /// Gets a list of scalars for the ConditioningDielectricStep.
        /// </summary>
        private static readonly List<Guid> StepScalars = new List<Guid>
        {
            RheologyScalarIds.ProcedureDETAActive,
            RheologyScalarIds.ProcedureDETAVoltage,
            RheologyScalarIds.ProcedureDETAFrequency,
            RheologyScalarIds.ProcedureDETAMeter,
            RheologyScalarIds.ProcedureDETAAvgMode,
            RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter,
            RheologyScalarIds.ProcedureDETACircuitMode,
        };

        /// <summary>
        /// Gets the average mode.
        /// </summary>
        public DielectricAverageMode AverageMode
        {
            // Meter 0 reads the general averaging mode scalar; any other meter reads the
            // Hioki-specific one, so both scalars must exist in the procedure.
            get
            {
                return (DielectricAverageMode)((GetIntParameter(RheologyScalarIds.ProcedureDETAMeter) == 0)
                    ? GetIntParameter(RheologyScalarIds.ProcedureDETAAvgMode)
                    : GetIntParameter(RheologyScalarIds.ProcedureDETAAvgModeHiokiMeter));
            }
        }

        /// <summary>
        /// Gets the procedure type for the dielectric conditioning step.
        /// </summary>
        public override ProcedureType ProcedureType
        {
            get { return ProcedureType.Conditioning; }
        }

        /// <summary>
        /// Gets the ramp type for Dielectric.
        /// </summary>
        public override int RampType
        {
            get
            {
                return (int)ControlRampType.Dielectric;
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
        /// Gets a value indicating whether bridge is active or not.
        /// </summary>
        public bool IsDielectricActive
        {
            get { return GetBoolParameter(RheologyScalarIds.ProcedureDETAActive); }
        }

        /// <summary>
        /// Gets a value indicating the voltage.
        /// </summary>
        private double Voltage
        {
            get { return GetParameter(RheologyScalarIds.ProcedureDETAVoltage); }
        }

        /// <summary>
        /// Gets a value indicating the frequency.
        /// </summary>
        private double Frequency
        {
            get { return GetParameter(RheologyScalarIds.ProcedureDETAFrequency); }
        }

        /// <summary>
        /// Gets a value indicating which circuit will be used.
        /// </summary>
        private bool UseParallelCircuit
        {
            get { return GetBoolParameter(RheologyScalarIds.ProcedureDETACircuitMode); }
        }

        /// <summary>
        /// Gets or sets the Dielectric Meter connected to the instrument.
        /// </summary>
        private IDielectricBridgeControl Meter { get; set; }
        #endregion

        #region public methods

        /// <summary>
        /// Create a ConditioningDielectricStep.
        /// </summary>
        /// <param name="stepToRun">The stepToRun.</param>
        /// <param name="instrumentToUse">Procedure to run.</param>
        public ConditioningDielectricStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.Conditioning, Resources.ExceptionWrongProcedureRunnning);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditioningDielectricStep" /> class.
        /// </summary>
        public ConditioningDielectricStep()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConditioningDielectricStep" /> class.
        /// </summary>
        /// <param name="stepToRun">The Procedure to Run.</param>
        public ConditioningDielectricStep(IProcedure stepToRun)
            : base(stepToRun)
        {
        }

        /// <summary>
        /// Initialize parameters for this step from the specified procedure.
        /// </summary>
        /// <param name="procedure">Procedure that owns this step.</param>
        /// <param name="instrument">The active instrument.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "Checked any sub-call/dependents")]
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Every dielectric scalar is added even when the bridge is inactive, so the properties
            // below can always read them.
            foreach (var scalar in StepScalars)
            {
                AddScalar(procedure, scalar, null);
            }
        }

        #endregion public methods

        #region protected methods

        /// <summary>
        /// Performs the Dielectric Step.
        /// </summary>
        /// <returns>References, Errors, and Exceptions from the Accessory.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "None")]
        protected override ActualCommsError PerformStep()
        {
            // The null check on Instrument below only matters if ForNull does not throw.
            CheckParameter.ForNull(Instrument, nameof(Instrument));

            if (this.Instrument != null)
            {
                // The selected dielectric accessory is cast directly; a selected accessory of
                // another type would throw here.
                this.Meter = (IDielectricBridgeControl)this.Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric);

                if (this.Meter != null)
                {
                    // An inactive step still stops any running oscillation and releases the meter,
                    // and records a disabled trail item so no dielectric columns are added.
                    if (this.IsDielectricActive == false)
                    {
                        this.Meter.StopOscillation();
                        this.Meter.OnEndControlMeter();

                        if (RunTrail != null)
                        {
                            this.RunTrail.AddTrailItem(new ConditioningDielectricTrailItem()
                            {
                                Enabled = this.IsDielectricActive
                            });
                        }

                        return ActualCommsError.NoError;
                    }
                    else
                    {
                        // Background polling is switched off while the meter is commanded, so it
                        // must be restored on every path that reaches the return below.
                        this.Meter.BackgroundEnabled = false;

                        var err = this.Meter.OnStartControlMeter();
                        // A trail item is only recorded when both starting meter control and
                        // starting the oscillation succeed; on failure the first failing error is
                        // returned.
                        if (CheckContinue(err))
                        {
                            var onePoint = new DielectricOscillationPoint
                            {
                                Instrument = this.Instrument,
                                Voltage = this.Voltage,
                                UseParallelCircuit = this.UseParallelCircuit,
                                AverageMode = AverageMode,
                                SetFrequency = this.Frequency
                            };
                            err = this.Meter.StartNewOscillation(onePoint);
                            if (CheckContinue(err))
                            {
                                if (this.RunTrail != null)
                                {
                                    this.RunTrail.AddTrailItem(new ConditioningDielectricTrailItem()
                                    {
                                        Enabled = this.IsDielectricActive
                                    });
                                }
                            }
                        }

                        // Background polling resumes whatever the outcome of the commands above.
                        this.Meter.BackgroundEnabled = true;

                        return err;
                    }
                }
                else if (this.Meter == null)
                {
                    // The else branch below cannot be reached, since Meter is either null or not
                    // null.
                    return new ActualCommsError((ushort)ActualErrors.InstrumentMeterMissingError, Resources.DielectricBridgeNotFound, string.Empty);
                }
                else
                {
                    return new ActualCommsError((ushort)ActualErrors.InstrumentNotEnabledError, Resources.DielectricBridgeNotEnabled, string.Empty);
                }
            }

            return ActualCommsError.NoError;
        }
        #endregion protected methods
    }
}
