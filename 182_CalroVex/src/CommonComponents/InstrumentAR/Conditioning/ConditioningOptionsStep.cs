/*
 * Runs the conditioning options procedure step. It reads normal force, force tracking and auto
 * strain/stress settings from the procedure's scalars, sends them to the instrument and registers
 * run trail items. InitializeParameters declares each scalar with a default or null, then asks the
 * instrument to update geometry-dependent values. PerformStep first picks a force tracking handler
 * and records the gap. It then sends the compression configuration value, runs normal force
 * control (waiting for the target force when a new force with an initial value is set) and adds
 * trail items for force tracking, axial force and auto strain/stress adjust. Most branches depend
 * on whether the instrument has a normal force transducer and allows normal force control.
 */
#region

using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Conditioning;

#endregion //Using

#region RestSharper

#pragma warning disable 168

#endregion //RestSharper

namespace CalroVex.CommonComponents.InstrumentAR.Conditioning
{
    /// <summary>
    /// Conditioning step that applies the normal force control, force tracking
    /// and auto strain/stress adjust options of a procedure.
    /// </summary>
    internal class ConditioningOptionsStep : ProcedureNoDataStep
    {
        #region Constructors

        /// <summary>
        /// The procedure types are compared as ints, and only a ConditioningOptions procedure is
        /// accepted by this constructor.
        /// </summary>
        public ConditioningOptionsStep(IProcedure stepToRun, ArInstrument instrumentToUse)
            : base(stepToRun, instrumentToUse)
        {
            CheckParameter.ForEquality((int)stepToRun.ProcedureType, (int)ProcedureType.ConditioningOptions, nameof(stepToRun));
        }

        public ConditioningOptionsStep() { }

        public ConditioningOptionsStep(IProcedure stepToRun) : base(stepToRun) { }
        #endregion Constructors

        #region Overrides of BaseConditioningStep

        public override ProcedureType ProcedureType => ProcedureType.ConditioningOptions;

        public override int RampType => (int)RampTypeId.Conditioning;

        public override bool IsConditioningStep => true;

        #endregion Overrides of BaseConditioningStep

        /// <summary>
        /// PerformStep sends this as the value of the compression configuration parameter.
        /// </summary>
        protected int PurgeGasOnly => GetIntParameter(ARScalarIds.ARProcedurePurgeGasOnly);

        public AutoTensionMode ControlNormalForceMode
            => (AutoTensionMode)GetIntParameter(ARScalarIds.ARProcedureAutoTensionMode);

        /// <summary>
        /// True only when the instrument has a normal force transducer, allows normal force control
        /// and the mode is SetNewForce or HoldCurrentForce; Disabled or any other mode gives false.
        /// </summary>
        public bool ControllingNormalForce
        {
            get
            {
                if (Instrument.HasNormalForceTransducer)
                {
                    if (Instrument.AllowControlNormalForce)
                    {
                        if (ControlNormalForceMode == AutoTensionMode.SetNewForce)
                        {
                            return true;
                        }
                        if (ControlNormalForceMode
                            == AutoTensionMode.HoldCurrentForce)
                        {
                            return (true);
                        }
                    }
                }
                return false;
            }
        }

        public TensionOrCompression TensionOrCompression
            => (TensionOrCompression)GetIntParameter(RheologyScalarIds.ProcedureAutoTensionStateType);


        public double NormalForce => GetParameter(ARScalarIds.ARProcedureAutoTensionCommandedForce);
        public double Tolerance => GetParameter(RheologyScalarIds.ProcedureAutoTensionSensitivity);
        public double AutoTensionTimeout => GetParameter(RheologyScalarIds.ProcedureAutoTensTimeOut);

        /// <summary>
        /// SetInitialValue is passed to MakeControlNormalForceOptions as an int, and PerformStep
        /// stores the gap a second time whenever it is non-zero.
        /// </summary>
        public int SetInitialValue => GetIntParameter(RheologyScalarIds.ProcedureAutoTensionCommandedForceSetInitialValue);
        public double GapChangeLimitDown => GetParameter(ARScalarIds.ARProcedureGapChangeLimitDown);
        public double GapChangeLimitUp => GetParameter(ARScalarIds.ARProcedureGapChangeLimitUp);
        public int ReturnType => GetIntParameter(RheologyScalarIds.ProcedureAutoTensionCommandedForceReturnType);

        public bool ForceTrackingEnabled => GetBoolParameter(RheologyScalarIds.ProcedureAutoTensRSAMode);

        protected bool AutoStrainAdjustEnabled => GetBoolParameter(ARScalarIds.ArProcedureAutoStrainMode);

        /// <summary>
        /// Check all scalars from step original values
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="instrument">machine to use or null</param>
        public override void InitializeParameters(IProcedure procedure, ArInstrument instrument)
        {
            // Defaults are SetNewForce mode, compression, the SetInitialValue option and medium
            // sensitivity. Scalars added with null take their values elsewhere.
            AddScalar(procedure, ARScalarIds.ARProcedureAutoTensionMode,
                      (int)AutoTensionMode.SetNewForce);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionStateType,
                      (int)TensionOrCompression.Compression);

            AddScalar(procedure, ARScalarIds.ARProcedureAutoTensionCommandedForce, null); // See new ProcedureAutoTensionCommandedForceSetInitialValue

            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionCommandedForceSetInitialValue,
                      (int)ControlNormalForceOptions.SetInitialValue);

            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionSensitivity,
                      (int)AutoTensionSensitivity.Medium);
            AddScalar(procedure, ARScalarIds.ARProcedureGapChangeLimitDown, null); //Default value set later
            AddScalar(procedure, ARScalarIds.ARProcedureGapChangeLimitUp, null); //Default value set later
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensionCommandedForceReturnType, null);

            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensRSAMode, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureMinAutoTensionFactor, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureMinForceAutoTension, null);   //Default value set later
            AddScalar(procedure, ARScalarIds.ARProcedureSupportsNormalForce, null);
            AddScalar(procedure, RheologyScalarIds.ProcedureAutoTensTimeOut, null);

            //AutoStrain
            AddScalar(procedure, ARScalarIds.ArProcedureAutoStrainMode, null);
            AddScalar(procedure, ARScalarIds.ARProcedureControlledStrainVariable,
                      (int)ControlledStrainVariable.ControlledPercentStrain);
            AddScalar(procedure, ARScalarIds.ArProcedureAutoStrainAdjust, null);
            AddScalar(procedure, ARScalarIds.ArProcedureMinDisplacement, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMaxDisplacement, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMinStrain, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMaxStrain, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMinStrainPercent, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMaxStrainPercent, null);//Default value set later

            //AutoStress
            AddScalar(procedure, ARScalarIds.ARProcedureControlledStressVariable,
                      (int)ControlledStressVariable.ControlledStress);
            AddScalar(procedure, RheologyScalarIds.ProcedureMinTorque, null);    //Default value set later
            AddScalar(procedure, RheologyScalarIds.ProcedureMaxTorque, null);    //Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMinStress, null);//Default value set later
            AddScalar(procedure, ARScalarIds.ArProcedureMaxStress, null);//Default value set later

            // Skipped when no instrument is given. It runs after the gap limit, torque, strain and
            // stress scalars are declared; the purge gas scalar is added after it.
            instrument?.ProcedureGeometryChanged(procedure);  //Fails if geometry is not set
            AddScalar(procedure, ARScalarIds.ARProcedurePurgeGasOnly, null);
            
        }

        protected override ActualCommsError PerformStep()
        {
            // This NoError is what gets returned when the instrument has no normal force
            // transducer.
            InstrumentARComms.ActualCommsError error = InstrumentARComms.ActualCommsError.NoError;
                
            // The handler is chosen and the gap stored before any command is sent, so the first
            // stored gap is the one before normal force control can move it.
            ForceTrackingHandler handler = GetForceTrackingHandler();
            handler?.StoreInitialGap();

            if (Instrument.HasNormalForceTransducer)
            {
                // Normal force control is requested only if CheckContinue accepts the error
                // returned by this configuration send.
                error = Instrument.SendNewCnfValue(ConfigurationParameterConstant.CNFCompression, PurgeGasOnly,
                                                   CommsRequestFlags.Background);
                if (CheckContinue(error))
                {
                    if (Instrument.AllowControlNormalForce)
                    {
                        error = ControlNormalForce();
                    }
                }
            }

            if (handler != null)
            {
                //Save off the value so it can be restored in trail cleanup
                if (SetInitialValue != 0)
                {
                    // Called again, now after ControlNormalForce has run, whenever SetInitialValue
                    // is non-zero.
                    handler.StoreInitialGap();
                }

                RunTrail?.AddTrailItem(handler);    // Cleanup action to reset value to oringinal
            }
            
            // The axial force trail item depends only on the mode and on a run trail existing, not
            // on the instrument's transducer or control permission.
            if (ControlNormalForceMode == AutoTensionMode.SetNewForce
                && RunTrail != null)
                RunTrail.AddTrailItem(
                    new AxialForceTrailItem(this));

            // Runs even when an earlier send returned an error; that error is still returned
            // below.
            AddAutoStrainHandler();

            return error;
        }

        #region Normal Force Methods

        /// <summary>
        /// Builds option flags from SetInitialValue and ReturnType and sends the whole control
        /// request in the background. It waits for the force only if the SetInitialValue flag is
        /// set in the built options and the mode is SetNewForce, so HoldCurrentForce never waits
        /// here.
        /// </summary>
        private ActualCommsError ControlNormalForce()
        {
            ControlNormalForceOptions options =
                ArGapControl.MakeControlNormalForceOptions(SetInitialValue, ReturnType,
                                                           false, false);

            ActualCommsError err = Instrument.GapControlBackground.SendNormalForceControl(
                ControlNormalForceMode, TensionOrCompression, NormalForce, Tolerance, GapChangeLimitDown,
                GapChangeLimitUp, options, CommsRequestFlags.Background);

            if (CheckContinue(err))
            {
                if ((options & ControlNormalForceOptions.SetInitialValue) != 0 &&
                    ControlNormalForceMode == AutoTensionMode.SetNewForce)
                {
                    err = WaitNormalForce();
                }
            }

            return err;
        }

        /// <summary>
        /// Sets the status text and display before waiting. The wait is created with
        /// AllowUserOverride.No.
        /// </summary>
        private ActualCommsError WaitNormalForce()
        {
            CheckParameter.ForNull(Instrument, nameof(Instrument));
            
            StatusText1 = Properties.Resources.WaitingForNormalForce;
            StatusDisplay = StatusControlDisplayItems.Text1;

            // Tension targets are negated before waiting: a NormalForce of 5 in tension waits for
            // -5, while 5 in compression waits for +5.
            double value = TensionOrCompression == TensionOrCompression.Tension
                               ? -NormalForce
                               : NormalForce;
            WaitValueRequesterBase waitValue = new WaitValueNormalForce(Instrument, value, Tolerance);
            using (WaitValueHandler handler = new WaitValueHandler(waitValue,
                                                                   Properties.Resources.WaitingForNormalForce,
                                                                   AllowUserOverride.No, Instrument))
            {
                ActualCommsError err = handler.Wait();
                // Refresh runs whatever the wait returned, before that error is passed back.
                Instrument.GapControlInternal.RefreshAfterWaitNormalForce();
                return (err);
            }
        }

        #endregion Normal Force Methods

        #region Force Tracking

        /// <summary>
        /// Returns a handler only for linear geometry with a normal force transducer and control
        /// allowed. The mode must then be SetNewForce, or Disabled with an existing run trail on
        /// which FindLastItem(-1) finds an item. Every other case, including HoldCurrentForce,
        /// returns null.
        /// </summary>
        private ForceTrackingHandler GetForceTrackingHandler()
        {
            bool addForceTracking = false;
            //To determine if we want to use the Force tracking handler
            if (Instrument.IsLinearGeometry && Instrument.HasNormalForceTransducer
                && Instrument.AllowControlNormalForce)
                switch (ControlNormalForceMode)
                {
                    case AutoTensionMode.SetNewForce:
                        addForceTracking = true;
                        break;
                    case AutoTensionMode.Disabled:
                        if (RunTrail != null)
                        {
                            IRunTrailItem forceControl =
                                RunTrail.FindLastItem(-1);
                            if (forceControl != null)
                            {
                                addForceTracking = true;
                            }
                        }
                        break;
                }
            return addForceTracking ? new ForceTrackingHandler(this) : null;
        }

        #endregion Force Tracking

    #region AutoStrainAdjust

        /// <summary>
        /// Without a run trail nothing is added. With one, both handlers are added when auto strain
        /// adjust is enabled, or when it is disabled but FindLastItem(-2) returns an item.
        /// </summary>
        private void AddAutoStrainHandler() {
            bool addAutoStrain = true;
            if (RunTrail != null)
            {
                
                if (!AutoStrainAdjustEnabled)
                {
                    IRunTrailItem autoStrainControl =
                        RunTrail.FindLastItem(-2);
                    if (autoStrainControl == null)
                    {
                        // No need to restore if not activated after prior sweep
                        addAutoStrain = false;
                    }
                }

                if (addAutoStrain)
                {
                    AutoStrainAdjustHandler handler = 
                    new AutoStrainAdjustHandler(((IHasScalars)Step).ScalarPool)
                                                      {
                                                          Enabled = AutoStrainAdjustEnabled,
                                                          Instrument = Instrument
                                                      };
                    RunTrail.AddTrailItem(handler);
                    // The stress handler uses the same AutoStrainAdjustEnabled flag and the same
                    // scalar pool, so strain and stress adjust are always switched on or off
                    // together.
                    RunTrail.AddTrailItem(new AutoStressAdjustHandler(((IHasScalars)Step).ScalarPool)
                    {
                        Enabled = AutoStrainAdjustEnabled,
                        Instrument = Instrument
                    });
                }
            }
        }

    #endregion //AutoStrainAdjust

    }
}
