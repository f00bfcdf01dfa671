using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;

using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using CalroVex.ISLCode;
using CalroVex.Utils;
using System.Windows.Forms;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using SimpleStepGeometry = CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.ResultsHandler;
using OpId = CalroVex.ISLCode.BaseOp.OpId;

namespace CalroVex.CommonComponents.InstrumentAresG2.DMACommand
{
    public class DMAMainControl : InstrControlBase, ITartInstrControlBase, IDMAControl
    {
        // member variables
        /// <summary>
        /// Temperature Tart scalars
        /// </summary>
        private TartValueScalarDictionary tvsd = null;

        /// <summary>
        /// List scalars to handle dropdowns
        /// </summary>
        private TartValueScalarList tvsl = null;

        /// <summary>
        /// The Tart database of the instrument
        /// </summary>
        private readonly ISuperTartDB tart;
        /// <summary>
        /// Handles the DMA zero process.
        /// </summary>
        private DMAZeroDaemon zeroDaemon;

        /// <summary>
        /// Guid of the DMA Main control bucket.
        /// </summary>
        public static Guid DMAMainBucketGuid = new Guid("185E4157-11BC-4D93-9E0D-281FD0EB297F");

        /// <summary>
        /// Returns the 'standard' position to use for manual oscillation.  It is half of the maximum motor stroke length (currently 25mm).
        /// </summary>
        public static double MotorMidPointPosn = 00.0125;


        /// <summary>
        /// Manual DMA (oscillation) Scalar Manager.
        /// </summary>
        private DMAManualScalar dmaManual;

        /// <summary>
        /// Jam vector used for the equilibration skip handling.
        /// </summary>
        private IJamVector jamVector;

        /// <summary>
        /// First and last of the float and int spare TDs
        /// </summary>
        private const TocDef tdFltSpareStart = TocDef.TOC_TEST_CAL_CORR_FRC_FLT_0;
        private const TocDef tdFltSpareEnd = TocDef.TOC_TEST_CAL_CORR_FRC_FLT_14;
        private const TocDef tdIntSpareStart = TocDef.TOC_TEST_CAL_CORR_FRC_INT_0;
        private const TocDef tdIntSpareEnd = TocDef.TOC_TEST_CAL_CORR_FRC_INT_14;

        /// <summary>
        /// Scalars managed locally and saved with the control.
        /// </summary>
        protected static readonly Guid[] scalarIDS =
        {
            TartScalarIds.ControlDMAForceTrackMode,
            TartScalarIds.ControlDMAAxialForce,
            TartScalarIds.ControlDMAForceTrack,
            TartScalarIds.ControlDMADisplMode,
            TartScalarIds.ControlDMADataLog,
            TartScalarIds.ControlDMAOscMode,
            TartScalarIds.ControlDMAFreqMode,
            TartScalarIds.ControlDMAFreqHz,
            TartScalarIds.ControlDMAFreqRadSec,
            TartScalarIds.ControlDMAAmplitude,
            TartScalarIds.ControlDMAStrain,
            TartScalarIds.ControlDMAForce,
            TartScalarIds.ControlDMAStress,
            TartScalarIds.ControlPositGapSwitch,
            RheologyScalarIds.ControlHumidityCmd,
            TartScalarIds.DMABearingGas,
            TartScalarIds.DMACollectWhenStable
        };

        /// <summary>
        /// Handles the various event happening in DMA (not hooked up to an UI).
        /// </summary>
        /// <param name="instr"></param>
        public DMAMainControl(IInstrument instr, IJamVector jamVector)
            : base(instr, DMAMainBucketGuid)
        {
            ChillerMode = DMAChillerMode.Furnace; // default chiller mode
            ChillerDevice = DMAChillerAccessory.None; // assume no chiller on and nothing connected
            this.jamVector = jamVector;

            // The instrument must be an AresG2Instrument; any other type makes the cast null and
            // this line throws.
            tart = (this.Instr as AresG2Instrument).SuperTart;

            prefs = (this.Instr as AresG2Instrument).Prefs;

            // The zero handler and manual oscillation manager are created before initScalars
            // because later handlers use both.
            zeroDaemon = new DMAZeroDaemon(tart); // zero tool handler
            dmaManual = new DMAManualScalar(this); // manual oscillation
            HandleLCDButtons = true;  // respond to front panel LCD button presses.
            initScalars();
            // Subscribing last means run state changes are seen only once every scalar has been
            // registered.
            instr.RunStateChanged += Instr_RunStateChanged;
        }

        /// <summary>
        /// Initilize all Scalars and Tart Scalars used by the DMA
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            // temperature controller variables
            tvsd = new TartValueScalarDictionary(this);
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_SPL_TEMP_C, TartScalarIds.TempCntrlSampleTempG); // sample temp
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_SP_TEMP_C, TartScalarIds.TempCntrlSetPtTempG); // SP temp
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_USER_LIMIT_P, RheologyScalarIds.ControlUserTempLimit, null, true); // user temperature limit

            // Humidity setpoint.  This is the Humidity setpoint that can be changed.
            tvsd.AppendScalar(TocDef.TOC_RH_CNTRL_SET_PT_P, RheologyScalarIds.HumiditySetPoint);

            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_MAX_TMP_TIME_ON_EQ_C, TartScalarIds.TempCntrlTimeOnEquil);
            tvsd.AppendScalar(TocDef.TOC_DMA_AUTO_FRC_CMD_P);
            tvsd.AppendScalar(TocDef.TOC_BEARING_STATUS_P);

            // The set point command is a plain bucket value starting at 20.0 with no change
            // handler.
            base.AddBucket(TartScalarIds.TempCntrlSetPtCmdG, 20.0);  // set point temp, we dont watch for changes here


            // chiller & temp watch variables
            // The switch status first: the motor handler reads it.
            tvsd.AppendScalar(TocDef.TOC_SWITCH_STATUS_P, onMotorStatusChng);
            tvsd.AppendScalar(TocDef.TOC_MOTOR_STATUS_P, onMotorStatusChng);
            // The chiller handler reads both of its objects, so the second is in the dictionary before the first is read.
            Tart.TartDic.Add(TocDef.TOC_TEMP_CNTRL_MOD_P);
            tvsd.AppendScalar(TocDef.TOC_CHILLER_ACTIVE_P, onChillerChng);
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_MOD_P, onChillerChng);
            tvsd.AppendScalar(TocDef.TOC_TEST_MISC);
            // The real-time parameters read the test configuration on every refresh, and the oscillation, leveling and step objects.
            Tart.TartDic.Add(TocDef.TestConfig);
            foreach (TocDef td in new[] { TocDef.CpCntrlDynamicFreq, TocDef.SampleForce, TocDef.SamplePhase, TocDef.SampleDispl, TocDef.LastDrivePhase, TocDef.SampleNormForce, TocDef.TtsStepLinearDispl, TocDef.ExecTtsStep })
                Tart.TartDic.Add(td);
            tvsd.AppendScalar(TocDef.TOC_XDCR_ERR_P);
            tvsd.AppendScalar(TocDef.TOC_OPT_DSP_STAT_P);
            tvsd.AppendScalar(TocDef.TOC_DMA_STAT_P, onDmaStatusChng);
            tvsd.AppendScalar(TocDef.TOC_DMA_STAT_UI_P, onDmaStatusLocalChng);

            tvsd.AppendScalar(TocDef.TOC_MOTOR_ABS_POSN_P, TartScalarIds.CntrlMotorCurrPosG);

            base.AddBucket(TartScalarIds.LinearEnteredOsc, DMAMainControl.MotorMidPointPosn);

            // The commanded gap starts at 0.002.
            base.AddBucket(RheologyScalarIds.ControlCommandedGap, 0.002);

            tvsd.AppendScalar(TocDef.TOC_DMA_STRAIN_CMD_P); // DMA input; strain max
            tvsd.AppendScalar(TocDef.TOC_DMA_STRESS_CMD_P); // DMA input; stress max
            tvsd.AppendScalar(TocDef.TOC_FIXTURE_BP_CUR_SP_P); // clamp preload direction
            tvsd.AppendScalar(TocDef.TOC_DMA_AXIAL_FORCE_CMD_P); // manual DMA - axial force input
            tvsd.AppendScalar(TocDef.TOC_DMA_CNTRL_STAT_P);
            tvsd.AppendScalar(TocDef.TOC_BEARING_GAS_P);
            tvsd.AppendScalar(TocDef.TOC_MOTOR_OP_P);

            // Encoder Validation and Target Positions.
            tvsd.AppendScalar(TocDef.TOC_MOTOR_POSN_TGT_P);
            tvsd.AppendScalar(TocDef.TOC_MOTOR_POSN_PERT_TGT_P);

            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_DL_P);       // DMA data logging flag
            tvsd.AppendScalar(TocDef.TOC_DMA_OPTION_FLAGS_P);
            tvsd.AppendScalar(TocDef.TOC_DMA_OPTION_STAT_P);
            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_MOTOR_MOD_P); // DMA calibration displacement mode
            tvsd.AppendScalar(TocDef.TOC_DMA_REBOOT_P);
            tvsd.AppendScalar(TocDef.TOC_DMA_CNTRL_FLAG_P, onDMARebootEncoderChng);
            tvsd.AppendScalar(TocDef.TOC_DMA_NOT_READY_P);
            tvsd.AppendScalar(TocDef.TOC_DMA_FAULT_P);

            // DMA Calibration wizard - these are all in SendTestParameters
            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_CNTRL_MOD_P);// DMA calibration control mode (force, stress, strain)
            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_FRQ_MOD_P);  // DMA calibration frequency mode (Hz, rad/s)
            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_AMP_P);      // DMA calibration amplitude
            tvsd.AppendScalar(TocDef.TOC_DMA_TEST_FRQ_P);      // DMA calibration frequency

            // chiller and temperature controller parameters
            tvsd.AppendScalar(TocDef.TOC_CHILLER_TEMP_P);
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_TEMP_P);
            tvsd.AppendScalar(TocDef.TOC_CHILLER_STAT_P);
            tvsd.AppendScalar(TocDef.TOC_TEMP_CNTRL_STAT_P);
            tvsd.AppendScalar(TocDef.TOC_CHILLER_OPT_LO_P);
            tvsd.AppendScalar(TocDef.TOC_CHILLER_OPT_HI_P);

            // RT Measure
            tvsd.AppendScalar(TocDef.TOC_TEST_HTR_PWR_P, TartScalarIds.RTSHeaterPower);
            tvsd.AppendScalar(TocDef.TOC_TEST_GAL_FILL_LEVEL_P, TartScalarIds.RTSGCALn2FillLevel);
            tvsd.AppendScalar(TocDef.TOC_TEST_GAL_PRESSURE_P, TartScalarIds.RTSGCALn2Pressure);
            tvsd.AppendScalar(TocDef.TOC_RH_CNTRL_RH_P,RheologyScalarIds.HumidityMeasured);

            // axial force and position used for the gap setting
            tvsd.AppendScalar(TocDef.TOC_AXIAL_NORM_FRC_P);
            tvsd.AppendScalar(TocDef.TOC_AXIAL_CURR_POSN_REF_P);

            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_0_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_1_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_2_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_3_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_4_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_OPT_5_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_MODEL_P);
            tvsd.AppendScalar(TocDef.TOC_CHILLER_OPT_P);
            tvsd.AppendScalar(TocDef.TOC_INSTR_CFG_P);
            tvsd.AppendScalar(TocDef.TOC_MOTOR_CFG_P);
            tvsd.AppendScalar(TocDef.TOC_MOTOR_LIMIT_P);
            tvsd.AppendScalar(TocDef.TOC_AXIAL_CURR_GAP_P);
            tvsd.AppendScalar(TocDef.TOC_AXIAL_ZERO_GAP_P);

            // front panel LCD button presses
            tvsd.AppendScalar(TocDef.TOC_DMA_UI, onDMAStartChng);

            // spares
            for (int tdV = (int)tdFltSpareStart; tdV <= (int)tdFltSpareEnd; tdV++)
                tvsd.AppendScalar((TocDef)tdV);
            for (int tdV = (int)tdIntSpareStart; tdV <= (int)tdIntSpareEnd; tdV++)
                tvsd.AppendScalar((TocDef)tdV);

            // scalars managed locally and sent to the server when START measurement happens.
            foreach (Guid id in scalarIDS)
            {
                // Locally managed scalars mark the control as changed on any edit, so updates can
                // be sent when a measurement starts.
                Bucket.Add(new Scalar(id));
                //subscribe to see change in this scalar
                Bucket[id].SuperValueChanged += DMAMainControl_SuperValueChanged;
            }
            Bucket.Add(TartScalarIds.ControlDMAUpdateFlag);

            tvsl = new TartValueScalarList(this);

            // chiller params & trigger
            tvsl.AddTartListScalar(TocDef.TOC_BP_CHILLER_CMD);
            tvsl.AddTartListScalar(TocDef.TOC_CHILLER_CMD);
            tvsl.AddTartListScalar(TocDef.TOC_TEMP_CNTRL_MOD_CMD_P);
            tvsl.AddTartListScalar(TocDef.TOC_GENERAL_DEV_SW_CMD);
            tvsl.AddTartListScalar(TocDef.TOC_DEV_PRESENT_P);
            // Options can be merged only after both the scalar dictionary and the list are filled,
            // because each option is looked up in them.
            mergeTocDefOptions(tdOptions);

        }

        /// <summary>
        /// Do something when one of the bucket scalars change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DMAMainControl_SuperValueChanged(object sender, SuperValueChangedEventArgs e)
        {
            // Any change to a locally managed scalar raises the update flag; the flag is not
            // cleared here.
            ControlDMAUpdateFlag = true;
        }




        /// <summary>
        /// Save scalar set public 
        /// </summary>
        public override List<Guid> SaveScalarSet
        {
            get
            {
                List<Guid> savScalars = base.SaveScalarSet;
                // The base list is extended in place, so the locally managed ids are appended to
                // whatever the base returns on each read.
                savScalars.AddRange(scalarIDS);

                return savScalars;
            }
        }

        /// <summary>
        /// Option scalar ids
        /// </summary>
        public override List<Guid> OptionScalarSet
        {
            get
            {
                return optionScalarSet;
            }
        }

        /// <summary>
        /// Option scalar ids member
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();

        /// <summary>
        /// List of TDs to look for in the remote board's objects
        /// </summary>
        private readonly TocDef[] tdOptions =
        {
            TocDef.TOC_CHILLER_ACTIVE_P,
            TocDef.TOC_TEMP_CNTRL_MOD_P,
            TocDef.TOC_BP_CHILLER_CMD,
            TocDef.TOC_CHILLER_CMD,
            TocDef.TOC_TEMP_CNTRL_MOD_CMD_P,
            TocDef.TOC_GENERAL_DEV_SW_CMD,
            TocDef.TOC_DEV_PRESENT_P,
            TocDef.TOC_DMA_OPTION_STAT_P,
            TocDef.TOC_DMA_OPTION_FLAGS_P,
            TocDef.TOC_CHILLER_OPT_P
        };

        /// <summary>
        /// Merges the options from <paramref name="tdsIn"/> into this (DMA) instrument
        /// </summary>
        /// <param name="tdsIn">Array of <c>TocDef</c> to check for inclusion</param>
        private void mergeTocDefOptions(TocDef[] tdsIn)
        {
            // Option values that are in neither collection are skipped without error.
            foreach (TocDef td in tdsIn)

            {
                // add supported params
                if (tvsd.ContainsKey(td))
                    optionScalarSet.Add(tvsd[td]);
                else if (tvsl.ContainsKey(td))
                    optionScalarSet.Add(tvsl[td]);
            }

            for (int tdV = (int)tdFltSpareStart;
                tdV <= (int)tdFltSpareEnd;
                tdV++)
            {
                // Spares are looked up directly; they are always present because initScalars
                // registered the same ranges.
                optionScalarSet.Add(tvsd[(TocDef)tdV]);
            }
            for (int tdV = (int)tdIntSpareStart;
                tdV <= (int)tdIntSpareEnd;
                tdV++)
            {
                optionScalarSet.Add(tvsd[(TocDef)tdV]);
            }
        }


        // METHODS

        /// <summary>
        /// Handle a command from the UI.  This is the primary method of controlling the DMA instrument with external controls.
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool DoCmd(DMAControlCmd cmd)
        {
            DMAChillerMode cm = ChillerModeFromAccessory(ChillerDevice);

            switch (cmd)
            {
                case DMAControlCmd.TempOn:
                    // The mode comes from the connected accessory rather than from ChillerMode, so
                    // turning on always matches the hardware that is fitted.
                    return DoTempStby((int)cm, SetPtCmd);
                case DMAControlCmd.TempOff:
                    return DoTempOff();
                case DMAControlCmd.TempToggle:
                    // The toggle resolves to TempOn or TempOff and runs through this switch again.
                    return DoCmd(IsTempOn ? DMAControlCmd.TempOff : DMAControlCmd.TempOn);
                case DMAControlCmd.SetTemp:
                    // SetTemp keeps the current chiller mode and changes only the set point.
                    return DoTempStby(TempModeCmd, SetPtCmd);
                case DMAControlCmd.EnableChiller:
                    return enableChiller();
                case DMAControlCmd.DisableChiller:
                    return disableChiller();
                case DMAControlCmd.SetHumidity:
                    // command the new humidifier value and then turn on the mode
                    DoHumidityStby(HumidityCmd);
                    // The humidity set point command has to be sent before the temperature mode is
                    // switched to the humidity mode value 19, so that mode is started with the new
                    // value in place.
                    tart.WaitTx(TocDef.TOC_RH_CNTRL_SET_PT_CMD_P, 0, 0);

                    // asynchronously tells dma to start temperature and humidity equilibration
                    // this is set to HUMID equilibration from the humidity wizard
                    // tell server to turn on humidity after waiting for the value to set properly
                    return DoTempStby(19, SetPtCmd);

                case DMAControlCmd.GCAFillToggle:
                    return ToggleGCAFill();
                case DMAControlCmd.NPCTogglePurge:
                    return ToggleNPCFill();
                case DMAControlCmd.MotorFloat:
                    return DoMotorStop(0x02);
                case DMAControlCmd.MotorSoft:
                    return DoMotorStop(0x00);
                case DMAControlCmd.MotorStop:
                    return DoMotorStop(0x01);
                case DMAControlCmd.MotorLock:
                    return DoMotorStop(0x80);
                case DMAControlCmd.MotorOff:
                    return DoMotorStop(0x04);
                case DMAControlCmd.MotorUnTare:
                    return DoMotorStop(0x10);
                case DMAControlCmd.StepPosn:
                    return DoAbsPos(0x1000, PosCmd);
                case DMAControlCmd.MidPointPosn:
                    // The stored position command is overwritten with the midpoint so later
                    // StepPosn commands start from it.
                    PosCmd = MotorMidPointPosn;
                    return DoAbsPos(0x1000, PosCmd);
                case DMAControlCmd.ZeroGap:
                    // Option 0 zeroes the gap and option 1 removes the zero, in both cases with a
                    // tare value of 0.
                    return DoTareGap(0, 0);
                case DMAControlCmd.UnZeroGap:
                    return DoTareGap(1, 0);
                case DMAControlCmd.ZeroTool:
                    return DoZeroFixtureForm();
                case DMAControlCmd.SetGap:
                    return DoSetGap(GapCmd);
                case DMAControlCmd.TareForce:
                    return DoAcqZero(512);
                case DMAControlCmd.UnTareForce:
                    return DoAcqZero(0x2000);
                case DMAControlCmd.ManualOscillation:
                    return DoManualOsc();
                case DMAControlCmd.StopManualOsc:
                    return StopManualOsc();
                case DMAControlCmd.SendTestParameters:
                    return SendTestParameters();
                case DMAControlCmd.UpdateManualOsc:
                    return UpdateProcedure();

                case DMAControlCmd.ApplyPreload:
                    return DoApplyPreload();

                case DMAControlCmd.BandWidthHigh:
                    return DoMotorBandwidth(DMABandwidthMode.High);
                case DMAControlCmd.BandWidthLow:
                    return DoMotorBandwidth(DMABandwidthMode.Low);
                case DMAControlCmd.EncoderValidation:
                    return DoEncoderValidation();
                default:
                    return false;
            }
        }

        /// <summary>
        /// Maps the instrument control accessory type into the temperature/accessory mode.
        /// </summary>
        /// <param name="accy"></param>
        /// <returns></returns>
        private DMAChillerMode ChillerModeFromAccessory(DMAChillerAccessory accy)
        {
            DMAChillerMode cm = DMAChillerMode.Disabled;
            // A furnace maps to FurnacePurge when purge is on or the submersion clamp is fitted,
            // and to Furnace otherwise.
            if (accy == DMAChillerAccessory.Furnace) // default to furnace control mode on
                cm = (this.IsPurgeOn || this.isSubmersionClamp) ? DMAChillerMode.FurnacePurge : DMAChillerMode.Furnace;
            else
                cm = (DMAChillerMode)((int)accy + 12);
            return cm;
        }


        /// <summary>
        /// Handle accesories needed on power-up
        /// </summary>
        public bool HandleStartUp()
        {
            // calState is read but not used; the encoder state is checked through
            // DMAEncoderCalState below.
            int calState = tart.PullIntObject(TocDef.TOC_DMA_CNTRL_FLAG_P);
            int oscCntrl = tart.PullIntObject(TocDef.TOC_DMA_REBOOT_P);
            // A reboot request value of 255 opens the reboot dialog, and what the dialog command
            // returns is what this method returns.
            bool bDoReboot = (oscCntrl == 255);
            DMAStatus dmaStatInit = (DMAStatus)tart.PullIntObject(TocDef.TOC_DMA_STAT_P);
            if (bDoReboot)  // 0xff
            {
                MenuItemWrapper mw = new MenuItemWrapper("ShowDmaReboot");
                return (MainApp.App as ICmdConsumer).HandleCmd(mw);
            }
            else
            {
                // With encoder calibration clear and the status still at NoPosnCal, the status is
                // pushed to Idle so the instrument is not held waiting for a position calibration.
                if (DMAEncoderCalState == 0 && dmaStatInit == DMAStatus.NoPosnCal)
                    PokeDMAStatus(DMAStatus.Idle);
            }

            return bDoReboot;
        }

        /// <summary>
        /// Sample temperature
        /// </summary>
        public double SampleTemp
        {
            get { return Bucket[TartScalarIds.TempCntrlSampleTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSampleTempG].SetValue(value); }
        }

        /// <summary>
        /// Set point temperature
        /// </summary>
        public double SetPtTemp
        {
            get { return Bucket[TartScalarIds.TempCntrlSetPtTempG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtTempG].SetValue(value); }
        }

        /// <summary>
        /// Set point command
        /// </summary>
        public double SetPtCmd
        {
            get { return Bucket[TartScalarIds.TempCntrlSetPtCmdG].GetDouble(); }
            set { Bucket[TartScalarIds.TempCntrlSetPtCmdG].SetValue(value); }
        }

        public double HumiditySetPt
        {
            get { return Bucket[RheologyScalarIds.HumiditySetPoint].GetDouble(); }
            set { Bucket[RheologyScalarIds.HumiditySetPoint].SetValue(value); }
        }

        public double HumidityCmd
        {
            get { return Bucket[RheologyScalarIds.ControlHumidityCmd].GetDouble(); }
            set { Bucket[RheologyScalarIds.ControlHumidityCmd].SetValue(value); }
        }

        /// <summary>
        /// Gets or sets the current position which is ultimatly the gap.
        /// </summary>
        public double CurrPos
        {
            get { return Bucket[TartScalarIds.CntrlMotorCurrPosG].GetDouble(); }
            private set { Bucket[TartScalarIds.CntrlMotorCurrPosG].SetValue(value); }
        }

        /// <summary>
        /// Gets the "center" position which is an offset used for Oscillation puts the sample at 0
        /// </summary>
        public double MotorMidPoint
        {
            get { return DMAMainControl.MotorMidPointPosn;  }
        }

        /// <summary>
        /// Checks the DMA status value for the return code (0 means no error messages)
        /// </summary>
        public int DMAEncoderCalState
        {
            get { return tart.TartDic.GetTV(TocDef.TOC_DMA_CNTRL_FLAG_P).GetInt(); }
        }

        /// <summary>
        /// Gets or sets the subject of a DMA position command.
        /// </summary>
        public double PosCmd
        {
            get { return base.Bucket[TartScalarIds.LinearEnteredOsc].GetDouble(); }
            set { base.Bucket[TartScalarIds.LinearEnteredOsc].SetNumericValue(value); }
        }

        /// <summary>
        /// Gets or sets the subject of a DMA gap command.
        /// </summary>
        public double GapCmd
        {
            get { return base.Bucket[RheologyScalarIds.ControlCommandedGap].GetDouble(); }
            set { base.Bucket[RheologyScalarIds.ControlCommandedGap].SetNumericValue(value); }
        }

        /// <summary>
        /// Returns the current motor bandwidth mode.
        /// </summary>
        public DMABandwidthMode BandWidth
        {
            get
            {
                // Any motor operation value other than 1 is reported as low bandwidth.
                int mopt = ((tart.TartDic[TocDef.TOC_MOTOR_OP_P] as TartValue).GetInt());
                return (mopt == 0x1 ? DMABandwidthMode.High : DMABandwidthMode.Low);
            }
        }

        /// <summary>
        /// Returns whether the motor is at its "Center position".
        /// </summary>
        public bool IsMotorMidPoint
        {
            get
            {
                double diff = 0.0;
                // CurrPos is compared against MotorMidPoint scaled by 1e3, so CurrPos is in the
                // instrument's units a thousand times the metre value; e.g. 0.0125 becomes 12.5,
                // and the motor counts as centred within 0.001 of that.
                diff = Math.Abs(CurrPos - (1e3 * MotorMidPoint));
                // also, watch for the motor operation to change to idle -> means done with move
                OpId op = (OpId)tart.GetObject(TocDef.TOC_MOTOR_OP_STATUS_P);
                // Position alone is not enough; the motor must also report an idle operation, so a
                // move that passes through the midpoint does not count as arrived.
                return (diff < 0.001 && (op == OpId.SWITCH_STATUS_OP_IDLE ));
            }
        }

        /// <summary>
        /// Returns whether the bearing is locked
        /// </summary>
        public bool IsBearingLock
        {
            get
            {
                int status = ((tart.TartDic[TocDef.TOC_BEARING_STATUS_P] as TartValue).GetInt());
                // Bit 0x4 set means unlocked, so the bearing counts as locked when the bit is
                // clear.
                return ((status & 0x4) == 0);  // on means unlocked
            }
        }

        /// <summary>
        /// Returns the bearing's gas state.
        /// </summary>
        public int BearingGas
        {
            get
            {
                return Bucket[TartScalarIds.DMABearingGas].GetInt();
            }
        }

        /// <summary>
        /// Gets the DMA status value last updated.  This is the tart tocDef that indicates start and end of the measurement briefly.
        /// </summary>
        public DMAStatus LCDStatus { get; set; }

        /// <summary>
        /// Gets the DMA local Cal status value last updated
        /// </summary>
        public DMAStatus LCDStatusLocal { get; set; }

        /// <summary>
        /// Sends a DMA status value to the UI
        /// </summary>
        /// <param name="dmaStat"></param>
        public void PokeDMAStatus(DMAStatus dmaStat)
        {
            tart.PushIntObject(TocDef.TOC_DMA_STAT_P, (int)dmaStat);
        }

        public bool IsDMAReady
        {
            get { int flag = Tart.TartDic.GetTV(TocDef.TOC_DMA_NOT_READY_P).GetInt();
                return (flag == 0);
                }
        }
        public bool IsDMAFaultReady
        {
            get
            {
                int flag = Tart.TartDic.GetTV(TocDef.TOC_DMA_FAULT_P).GetInt();
                return (flag == 0);
            }
        }


        public bool IsDMAReboot
        {
            get { int flag = Tart.TartDic.GetTV(TocDef.TOC_DMA_REBOOT_P).GetInt();
                return (flag != 0);
                }
        }
        public bool HandleLCDButtons { get; set; } // yes, to bond to change events


        /// <summary>
        /// 'Control scalars' are the scalars shared between DMAControl and the 
        /// DMA Procedure forms
        /// </summary>
        public double ControlDMAAxialForce
        {
            get { return Bucket[TartScalarIds.ControlDMAAxialForce].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAAxialForce].SetNumericValue(value); }
        }
        public double ControlDMAForceTrack
        {
            get { return Bucket[TartScalarIds.ControlDMAForceTrack].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAForceTrack].SetNumericValue(value); }
        }

        public DMAForceTrackMode ForceTrackMode
        {
            get { return (DMAForceTrackMode)Bucket[TartScalarIds.ControlDMAForceTrackMode].GetInt(); }
            set { Bucket[TartScalarIds.ControlDMAForceTrackMode].SetValue((int)value); }
        }

        public bool ForceTrackEnabled
        {
            get { return Bucket[RheologyScalarIds.ProcedureAutoTensRSAMode].GetBool(); }
            set { Bucket[RheologyScalarIds.ProcedureAutoTensRSAMode].SetValue(value); }
        }

        /// <summary>
        /// Tells you whether the clamp is set to Pull or Push mode
        /// </summary>
        public SimpleStepGeometry.Preload InstrPreload
        {
            get
            {
                int pl = (tart.TartDic[TocDef.TOC_FIXTURE_BP_CUR_SP_P] as TartValue).GetInt();
                // A value of 1 means compressed; every other value is taken as stretch.
                return (pl == 1 ? SimpleStepGeometry.Preload.PreloadCompressed : SimpleStepGeometry.Preload.PreloadStretch);
            }
        }

        /// <summary>
        /// This is a hack to allow the screen manager to force a manual method of 
        /// specifying the clamp direction?  At least temporarily...
        /// </summary>
        public bool ManualFlag
        {
            get { return ((this.Instr as ITartInstrument).MotorControl.ManualFlag); }
            set { (this.Instr as ITartInstrument).MotorControl.ManualFlag = value; }
        }
        public DMAOscCntrlParam ControlDMAOscMode
        {
            get { return (DMAOscCntrlParam)Bucket[TartScalarIds.ControlDMAOscMode].GetInt(); }
            set { Bucket[TartScalarIds.ControlDMAOscMode].SetValue((int)value); }
        }
        public int ControlDMAFreqMode
        {
            get { return (int)Bucket[TartScalarIds.ControlDMAFreqMode].GetInt(); }
            set { Bucket[TartScalarIds.ControlDMAFreqMode].SetValue(value); }
        }
        public double ControlDMAFreqHz
        {
            get { return Bucket[TartScalarIds.ControlDMAFreqHz].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAFreqHz].SetValue(value); }
        }
        public double ControlDMAFreqRadSec
        {
            get { return Bucket[TartScalarIds.ControlDMAFreqRadSec].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAFreqRadSec].SetValue(value); }
        }
        public double ControlDMAAmplitude
        {
            get { return Bucket[TartScalarIds.ControlDMAAmplitude].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAAmplitude].SetValue(value); }
        }
        public double ControlDMAStrain
        {
            get { return Bucket[TartScalarIds.ControlDMAStrain].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAStrain].SetValue(value); }
        }
        public double ControlDMAForce
        {
            get { return Bucket[TartScalarIds.ControlDMAForce].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAForce].SetValue(value); }
        }
        public double ControlDMAStress
        {
            get { return Bucket[TartScalarIds.ControlDMAStress].GetDouble(); }
            set { Bucket[TartScalarIds.ControlDMAStress].SetValue(value); }
        }
        public bool ControlDMADataLog
        {
            get { return Bucket[TartScalarIds.ControlDMADataLog].GetBool(); }
            set { Bucket[TartScalarIds.ControlDMADataLog].SetValue(value); }
        }
        public bool ControlDMAUpdateFlag
        {
            get { return Bucket[TartScalarIds.ControlDMAUpdateFlag].GetBool(); }
            set { Bucket[TartScalarIds.ControlDMAUpdateFlag].SetValue(value); }
        }
        public bool ControlDMADisplMode
        {
            get { return Bucket[TartScalarIds.ControlDMADisplMode].GetBool(); }
            set { Bucket[TartScalarIds.ControlDMADisplMode].SetValue(value); }
        }

        /// <summary>
        /// Handles manual oscillation from DMA controls
        /// </summary>
        public DMAManualScalar DMAManual { get { return dmaManual; } }

        /// <summary>
        /// The chiller mode set upon construction
        /// </summary>
        public DMAChillerMode ChillerMode { get; set; }

        /// <summary>
        /// The currently connected accessory in the DMA
        /// </summary>
        public DMAChillerAccessory ChillerDevice { get; set; } // None

        /// <summary>
        /// Gets the uint mode to command the DMA chiller variables
        /// </summary>
        public int TempModeCmd
        {
            get
            {
                return (int)ChillerMode;
            }
        }

        /// <summary>
        /// A raw mode of 0 also counts as off, in addition to Disabled.
        /// </summary>
        public bool IsTempOn { get { return (int)ChillerMode != 0 && ChillerMode != DMAChillerMode.Disabled; } }

        public bool IsPurgeOn { get { return ChillerMode == DMAChillerMode.FurnacePurge || ChillerMode == DMAChillerMode.PurgeFurnaceOff; } }

        public bool IsNPCOn { get { return ChillerMode == DMAChillerMode.FurnaceNPC; } }

        /// <summary>
        /// Accessory values 2 to 6 inclusive count as a connected chiller.
        /// </summary>
        public bool IsChillerConnected { get { return (int)ChillerDevice >= 2 && (int)ChillerDevice <= 6; } }

        public bool IsHumidityConnected { get { return ChillerDevice == DMAChillerAccessory.RH; } }

        public bool IsHumidityOn { get { return ChillerMode == DMAChillerMode.RHWithHumid; } }

        /// <summary>
        /// Tells you whether the furnace is in the Closed State. This is defined based on whether the Furnace Location Door is closed; when the operator closes the furnace, it is closed,
        /// this bit is set to 1. When the furnace is open, it is 0.
        /// </summary>
        public bool IsFurnaceClosed { get { return (TempStat & 0x40) != 0; } }

        /// <summary>
        /// Tells you whether the furnace is currently in GCA Fill mode
        /// </summary>
        public bool IsGCAFill { get { return (TempStat & 0x2000) != 0; } }

        private int TempStat
        {
            get { return (tart.TartDic[TocDef.TOC_TEST_MISC] as TartValue).GetInt(); }
        }

        /// <summary>
        /// Returns the DMA motor mode.
        /// </summary>
        public DMAMotorMode MotorMode { get; private set; }

        /// <summary>
        /// Turns the temperature controller on and goes to standby
        /// </summary>
        /// <param name="optBits"></param>
        /// <param name="temp"></param>
        /// <returns></returns>
        private bool DoTempStby(int optBits, double temp)  // byte tempController
        {
            UVar[] args = new UVar[3];
            // This bit is always set on top of whatever mode bits the caller passes.
            optBits |= 0x04000000;
            args[0] = new UVar(optBits);
            // The tolerance is sent as a fixed raw value, the same one used by the other motion
            // and equilibration commands.
            args[1] = new UVar((UInt32)0x01000000); // tolerence to control within, +/-1 degrees C
            args[2] = new UVar((float)temp);

            return tart.SetCmdOp(OpId.OP_TEMP_EQ, args);
        }


        /// <summary>
        /// Turns the humidity controller on and goes to standby
        /// </summary>
        /// <param name="humidity"></param>
        /// <returns></returns>
        private bool DoHumidityStby(double humidity)  // byte tempController
        {
            UVar[] args = new UVar[3];
            args[0] = new UVar((UInt32)0x0);
            args[1] = new UVar((UInt32)0x01000000); // tolerence to control within, +/-1 degrees C
            args[2] = new UVar((float)humidity);

            return tart.SetCmdOp(OpId.OP_HUMIDITY_EQ, args);
        }

        /// <summary>
        /// Turns the temperature controller off
        /// </summary>
        /// <returns></returns>
        private bool DoTempOff()
        {
            UVar arg = new UVar((UInt32)129);
            return tart.SetCmdOp(OpId.OP_TEMP_NO_CONTROL, arg);
        }


        /// <summary>
        /// Triggers the gauge state/command switch from flow to fill and back
        /// </summary>
        public bool ToggleGCAFill()
        {
            int flag = 0x0;
            // When GCA fill is active, flag 0xf is sent; otherwise 0x21 is sent; the current state
            // is read from bit 0x2000 of the misc status.
            if (IsGCAFill) // flow on
                flag = 0xf;
            else // flow off
                flag = 0x21;

            return DoTempFlag(flag);
        }

        public bool ToggleNPCFill()
        {
            int flag = 0x0;
            // The flag sent depends only on whether the mode is currently FurnaceNPC.
            if (IsNPCOn) // both off
                flag = 0xC;
            else // furnace / npc purge on
                flag = 0xE;

            return DoTempFlag(flag);
        }

        /// <summary>
        /// Sets the temp mode flag and updates the bit mask. This sets TOC_CHILLER_CMD
        /// </summary>
        /// <param name="flags"></param>
        public bool DoTempFlag(int flags)
        {
            UVar[] args = new UVar[1];
            args[0] = new UVar(flags);
            return tart.SetCmdOp(OpId.OP_TEMP_SET_MODE, args);  //   BP_TEMP_CNTRL_MOD - setTmpMod cmd
        }

        /// <summary>
        /// Stops the motor with the given option bits
        /// </summary>
        /// <param name="ioptBits"></param>
        /// <returns></returns>
        private bool DoMotorStop(int ioptBits)
        {
            UVar arg = new UVar(ioptBits);

            return tart.SetCmdOp(OpId.OP_MOTOR_STOP, arg);  // MotorStop
        }

        /// <summary>
        /// OP_MOTOR_GO where PC/lua is DMA_GO
        /// </summary>
        /// <param name="optBits"></param>
        /// <param name="pos"></param>
        /// <returns></returns>
        public bool DoAbsPos(int optBits, double pos)
        {
            UVar[] args = new UVar[3];
            args[0] = new UVar(optBits);    // motor option
            args[1] = new UVar((UInt32)0x01000000); // tolerance
            // The position is scaled by 1000 before it is sent, the same factor used in
            // IsMotorMidPoint; MotorMidPointPosn 0.0125 goes out as 12.5.
            args[2] = new UVar((float)(1000 * pos));      // target position

            return tart.SetCmdOp(OpId.OP_MOTOR_GO, args);
        }

        public bool DoTareGap(int optBits, double tareGap)
        {
            UVar[] args = new UVar[3];
            args[0] = new UVar(optBits);
            args[1] = new UVar((UInt32)0x01000000);
            args[2] = new UVar((float)tareGap);
            return tart.SetCmdOp(OpId.OP_DMA_ZERO_NORMAL_FORCE, args);
        }

        /// <summary>
        /// Another version of DoMotorGo (DmaGo) specifically for setting the gap. This is
        /// mostly for compatibility with DMA Oscillation utilities. iOption = 0x1002 (supress grvty comp).
        /// </summary>
        // The gap sign is applied so that clamps with a reversed gap direction are handled as well.
        public bool DoSetGap(double gap)
        {
            // gapSign is -1 or 1, taken from the selected clamp, so the same entered gap moves the
            // stage the opposite way on clamps whose gap grows downwards.
            double gapInSign = gap * gapSign; // this is -1.0 for the Submersion Clamp, and 1.0 for all others.
            // The reference position is scaled by 1e-3 here, the inverse of the factor applied
            // when a position is commanded.
            double pos = (Tart.TartDic.GetTV(TocDef.TOC_AXIAL_CURR_POSN_REF_P).GetDouble() * 1.0e-3);
            // The normal force is multiplied by 9.80665e-3, standard gravity over 1000, so a
            // gram-force value becomes newtons; 100 gf gives 0.980665 N.
            double frc = (Tart.TartDic.GetTV(TocDef.TOC_AXIAL_NORM_FRC_P).GetDouble() * 9.80665e-3);
            return tart.SetCmdOp(OpId.OP_GO_GAP, AresG2StageCntrl.gapGotoPos(gapInSign, 0x1002, frc, pos));
        }

        /// <summary>
        /// Zeroes the fixture form the DMA system.  Puts up the DMA clamp compliance user interface.
        /// </summary>
        /// <returns></returns>
        private bool DoZeroFixtureForm()
        {
            // if zero is in progress, abort it
            if (zeroDaemon.ZeroState != GapZeroState.Idle)
            {
                return zeroDaemon.AbortZero();
            }

            MenuItemWrapper mw = new MenuItemWrapper("DMAClampCompliance");
            return (MainApp.App as ICmdConsumer).HandleCmd(mw);
        }

        /// <summary>
        /// Zeroes/Unzeroes axial force
        /// </summary>
        /// <param name="bClear"></param>
        /// <returns></returns>
        private bool DoTareForce(bool bClear)
        {
            int flag = bClear ? 0 : 1;
            return tart.SetCmdOp(OpId.OP_DMA_ZERO_FORCE, new UVar(flag));
        }

        /// <summary>
        /// Zeroes or unzeroes force(s).
        /// </summary>
        /// <param name="iOpts">The force options to use to zero the force channels.</param>
        /// <returns>True if command was successful.</returns>
        public bool DoAcqZero(uint iOpts)
        {
            UVar[] args = new UVar[2];
            args[0] = new UVar((UInt32)0); // time to zero from now
            args[1] = new UVar(iOpts);

            return tart.SetCmdOp(OpId.OP_ZERO_FRC_CHN, args);
        }

        /// <summary>
        /// Sets the motor bandwidth mode.
        /// </summary>
        /// <param name="bwm"></param>
        /// <returns></returns>
        private bool DoMotorBandwidth(DMABandwidthMode bwm)
        {
            // High and low bandwidth are separate flag bits in a single config command with no
            // reset.
            UInt32 flags = (uint)(bwm == DMABandwidthMode.High ? 0x40000 : 0x20000);
            int reset = 0;

            UVar[] args = new UVar[2];
            args[0] = new UVar(flags);
            args[1] = new UVar(reset);

            return tart.SetCmdOp(OpId.OP_MOTOR_CONFIG, args);
        }

        /// <summary>
        /// Locks/unlocks bearing
        /// </summary>
        /// <param name="bLock"></param>
        /// <returns></returns>
        private bool DoBearingLock(bool bLock)
        {
            // Lock and unlock are likewise separate config bits sent through the same command.
            UInt32 flags = (uint)(bLock ? 0x100000 : 0x80000);
            int reset = 0;

            UVar[] args = new UVar[2];
            args[0] = new UVar(flags);
            args[1] = new UVar(reset);

            return tart.SetCmdOp(OpId.OP_MOTOR_CONFIG, args);
        }

        /// <summary>
        /// Takes the locally entered force value and immediately applies a preload to the sample in the DMA
        /// </summary>
        /// <returns></returns>
        private bool DoApplyPreload()
        {
            IGeometryManager geomMgr = (Instr as IInstrumentGeometry).GeometryManager;

            // Only a clamp geometry carries a preload direction; any other geometry keeps the
            // positive (compressed) direction.
            int LCDdir = 1;
            if (geomMgr.SelectedGeometry is IDmaClamp)
                LCDdir = (geomMgr.SelectedGeometry as IDmaClamp).PreloadDir == Preload.PreloadStretch ? -1 : 1;

            // convert to grams-force
            double frcN = ControlDMAAxialForce * LCDdir * 101.9716213;

            int flg = 0;

            UVar[] args = new UVar[3];
            args[0] = new UVar(flg);    // flags
            args[1] = new UVar((UInt32)0x01000000); // tol
            args[2] = new UVar((float)frcN);

            // The result of the force move command is discarded; success is judged only by the
            // wait on the force command value that follows.
            tart.SetCmdOp(OpId.OP_MOTOR_FRC_GO, args);
            return tart.WaitTx(TocDef.TOC_MOTOR_FRC_CMD_P);
        }


        private bool DoEncoderValidation()
        {
            return Tart.SetCmdOpRemote(OpId.OP_DMA_CALIBRATION, new UVar((uint)2));  // 2 for encoder validation
        }
        /// <summary>
        /// Begins manual oscillation, via the DMA main control screen.
        /// </summary>
        /// <returns></returns>
        private bool DoManualOsc()
        {
            // always start this off as being in measuring state (manual scalar is going to 
            //    attach to the status value coming back from the instrument).
            LCDStatus = DMAStatus.Measuring;
            return dmaManual.DoManualOscillation(); // this pokes the semaphore to "Preload" or "Go to measurement"
        }


        private bool StopManualOsc()
        {
            return (dmaManual.StopManualOscillation());
        }


        private bool SendTestParameters()
        {
            return (dmaManual.DoSendTestParameters());
        }

        private bool UpdateProcedure()
        {
            return (dmaManual.UpdateManualOscillation());
        }

        /// <summary>
        /// This is used for submersion clamps to allow negative gap values to be entered and this is then applied to the gap setting
        /// Without it all DMAGo calls which use a gap will go out of the Z axis limits or offset by the full gap (not only the delta)
        /// This is only based on the geometry being smaller at the bottom and so gap distance increased with a movement downwards
        /// </summary>
        private int gapSign
        {
            get {
                IGeometryManager geomMgr = (Instr as IInstrumentGeometry).GeometryManager;

                // this changes the gap reference if using the followin geometries where the lowest point of the geometry is on the top or moving the down distance will distance the gap
                int g = (geomMgr.SelectedGeometry is IDmaClamp) ? DMAClampHelpers.GapDirection(geomMgr.SelectedGeometry as IDmaClamp) : 1;
                return g;
            }
        }
        /// <summary>
        /// Tells you whether the submersion clamp is selected so that it applies code for it
        /// </summary>
        private bool isSubmersionClamp
        {
            get
            {
                IGeometryManager geomMgr = (Instr as IInstrumentGeometry).GeometryManager;
                IDmaClamp clmpGeom = geomMgr.SelectedGeometry as IDmaClamp;
                // No clamp selected means not submersion.
                return (clmpGeom == null) ? false : clmpGeom.GeomSet == SimpleStepGeomSet.Immersion;
            }
        }

        /// <summary>
        /// Tart Object
        /// </summary>
        public ISuperTartDB Tart { get { return tart; } }

        /// <summary>
        /// Gives me the temperature tart scalars
        /// </summary>
        public TartValueScalarDictionary TartScalarDic { get { return tvsd; } }


        #region Private Events
        private void onDMANotReadyChng(ITartWrap tw, TocDef tdChng)
        {
            int flag = Tart.TartDic.GetTV(TocDef.TOC_DMA_NOT_READY_P).GetInt();
        }

        private void onDMARebootEncoderChng(ITartWrap tw, TocDef tdChng)
        {
            try
            {
                DMAStatus dmaStat = (DMAStatus)tart.PullIntObject(TocDef.TOC_DMA_STAT_P);
                // The status is pushed to Idle when it is in one of the start-up states and the
                // encoder calibration flag reads 0.
                bool doIC = (dmaStat == DMAStatus.NoPosnCal || dmaStat == DMAStatus.Initializing || dmaStat == DMAStatus.WarmUp);
                if (DMAEncoderCalState == 0 && doIC)
                {
                    PokeDMAStatus(DMAStatus.Idle);
                }
            }
            catch (TartDBExeception)
            {
            }
        }


        private void onChillerChng(ITartWrap tw, TocDef tdChng)
        {
            int devPresent = Tart.TartDic.GetTV(TocDef.TOC_CHILLER_ACTIVE_P).GetInt();
            ChillerDevice = (DMAChillerAccessory)devPresent;
            int chillMod = Tart.TartDic.GetTV(TocDef.TOC_TEMP_CNTRL_MOD_P).GetInt();
            // Only the low five bits of the mode value hold the chiller mode; higher bits are
            // dropped before the cast.
            ChillerMode = (DMAChillerMode)(chillMod & 0x1f);
        }


        private void onMotorStatusChng(ITartWrap tw, TocDef tdChng)
        {
            // Motor status and switch status both route here, but the mode is always read from the
            // switch status; codes other than 1, 2, 3 and 5 give Unknown.
            int motorStat = Tart.TartDic.GetTV(TocDef.TOC_SWITCH_STATUS_P).GetInt() & 0x7; // operation is in the lower 3 bits
            if (motorStat == 1) MotorMode = DMAMotorMode.Lock;
            else if (motorStat == 2) MotorMode = DMAMotorMode.Float;
            else if (motorStat == 3) MotorMode = DMAMotorMode.Soft;
            else if (motorStat == 5) MotorMode = DMAMotorMode.HardLock;
            else MotorMode = DMAMotorMode.Unknown;
        }

        private void onDMAStartChng(ITartWrap tw, TocDef tdChng)
        {
            DMAStartSemaphore dss = (DMAStartSemaphore)Tart.TartDic.GetTV(TocDef.TOC_DMA_UI).GetInt();

            // Front panel presses are acted on only when handling is enabled, this instrument is
            // master and a request is pending.
            if (HandleLCDButtons && Instr.IsMaster && dss != DMAStartSemaphore.None)
            {
                // Before the instrument has finished initialising, a pending request is turned
                // into None so that nothing is run.
                if (!(Instr as ITartInstrument).InitFlag)
                {
                    dss = DMAStartSemaphore.None;
                }

                // A pending request starts out reported as an invalid sequence and is replaced
                // only when one of the branches below succeeds.
                AresInfoMsg aim = dss == DMAStartSemaphore.None ? AresInfoMsg.Unknown : AresInfoMsg.DMALcdSequenceInvalid;
                try
                {

                    // The bits are tested in a fixed order, Stop before Measure before Start
                    // before Preload, so when several bits are set only the first of them is acted
                    // on.
                    if ((dss & DMAStartSemaphore.Stop) != 0)
                    {
                        aim = AresInfoMsg.DMALcdStop;
                    }

                    else if ((dss & DMAStartSemaphore.Measure) != 0)
                    {
                        if (HandleCmd("ToggleDMAManual"))
                            aim = AresInfoMsg.DMALcdMeasure;
                    }

                    else if ((dss & DMAStartSemaphore.Start) != 0)
                    {
                        if (HandleCmd("ControlStartRemote"))
                            aim = AresInfoMsg.DMALcdStart;
                    }

                    else if ((dss & DMAStartSemaphore.Preload) != 0)
                    {
                        if (DoCmd(DMAControlCmd.ApplyPreload))
                            aim = AresInfoMsg.DMALcdPreload;
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    // The request value is cleared after each press, whether or not the command
                    // succeeded or threw, so the same press is never handled twice.
                    if (dss != DMAStartSemaphore.None)
                    {
                        //clear DMA_UI
                        Tart.PushIntObject(TocDef.TOC_DMA_UI, (int)DMAStartSemaphore.None); // clear
                        //write to UTM
                        if (aim != AresInfoMsg.Unknown && dss != DMAStartSemaphore.None)
                            (Instr as ITartInstrument).TartUI.InfoMsg(aim);
                    }
                }
            }
        }

        private void onDmaStatusChng(ITartWrap tw, TocDef tdChng)
        {
            DMAStatus stat = (DMAStatus)(tart.TartDic[TocDef.TOC_DMA_STAT_P] as TartValue).GetInt();
            this.LCDStatus = stat;
        }

        private void onDmaStatusLocalChng(ITartWrap tw, TocDef tdChng)
        {
            DMAStatus stat = (DMAStatus)(tart.TartDic[TocDef.TOC_DMA_STAT_UI_P] as TartValue).GetInt();
            LCDStatusLocal = stat;
        }

        #endregion Private Events

        /// <summary>
        /// Handles all the "button picks" on the clamp
        /// </summary>
        /// <returns></returns>
        private bool enableChiller()
        {
            DMAChillerMode dcm = DMAChillerMode.Invalid;
            bool bOn = ChillerMode != DMAChillerMode.Disabled;
            // Only a furnace or NPC accessory gives a valid mode; any other device sends Invalid
            // to the instrument.
            if (ChillerDevice == DMAChillerAccessory.Furnace)
                dcm = bOn ? DMAChillerMode.FurnacePurge : DMAChillerMode.PurgeFurnaceOff;
            else if (ChillerDevice == DMAChillerAccessory.NPC)
                dcm = bOn ? DMAChillerMode.FurnaceNPC : DMAChillerMode.NPCOff;

            return DoTempFlag((int)dcm);
        }


        /// <summary>
        /// Handles all the "button picks" on the clamp
        /// </summary>
        /// <returns></returns>
        private bool disableChiller()
        {
            DMAChillerMode dcm = DMAChillerMode.Invalid;
            // Outside purge modes, disabling sends Disabled; in a purge mode the furnace stays on
            // and the purge or NPC is turned off.
            bool bPurge = ChillerMode == DMAChillerMode.FurnacePurge || ChillerMode == DMAChillerMode.FurnaceNPC;
            if (!bPurge)
                dcm = DMAChillerMode.Disabled;
            else if (ChillerDevice == DMAChillerAccessory.Furnace)
                dcm = DMAChillerMode.Furnace;
            else if (ChillerDevice == DMAChillerAccessory.NPC)
                dcm = DMAChillerMode.Furnace;

            return DoTempFlag((int)dcm);
        }

        /// <summary>
        /// Handles commands coming from the front panel buttons. 
        /// </summary>
        /// <param name="cmdString"></param>
        /// <returns>true if it was able to handle, it will post the command even though it may not do anything with it.</returns>
        private bool HandleCmd(string cmdString)
        {

            MenuItemWrapper mi;
            ICmdConsumer cmdHandlr = MainApp.App as ICmdConsumer;
            bool bDidHandle = false;
            if (Instr.CanRun)
            {
                mi = new CalroVex.Utils.MenuItemWrapper(cmdString);
                if (MainApp.App.InvokeRequiredForUI)
                {
                    MainApp.App.InvokeForUI(new Action(() =>
                    {
                        // bDidHandle is only written on the UI thread path, and the method returns
                        // true either way once the instrument can run.
                        bDidHandle = cmdHandlr.HandleCmd(mi);
                    }));
                }
                else
                    cmdHandlr.HandleCmd(mi);

                // A return of true means the command was posted to the handler, not that it did
                // anything.
                return true;
            }
            else
                return false;
        }

        private void Instr_RunStateChanged(object sender, RunStateEventArgs e)
        {
            // Overlapping test causes the instrument to enter idleFromSP via RetCondLoc08.lua.
            // This idle is state is a predicate status that changes
            if ((e.OldRunState == RunState.Running) && e.NewRunState == RunState.IdleFromSP)
            {
                // check for a value in DMAStatus that indicates DMA is NOT idle
                DMAStatus stat = (DMAStatus)tart.PullIntObject(TocDef.TOC_DMA_STAT_P);
                // The status is forced back to Idle only when the last status seen through the
                // change event was Idle but the instrument still reports something else at end of
                // test.
                if (LCDStatus == DMAStatus.Idle && stat != DMAStatus.Idle)
                {
                    string dmaIdleFix = @"DMA not idle at EOT: Pushing idle status";
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Information, (ushort)1111, dmaIdleFix, null, false);
                    PokeDMAStatus(DMAStatus.Idle);
                }
            }
        }

        /// <summary>
        /// Tells you whether DMA equilibration skip is enabled and running so as to show dialog box
        /// </summary>
        public bool EquilibrationSkipEnabled
        {
            get
            {
                // The skip type is read only while this instrument is master and running;
                // otherwise it counts as 0, and skipping is off.
                int flag = Instr.IsMaster && Instr.IsRunning ? this.jamVector.GetJamInt(JamTestInt.JamSkipType) : 0;
                return (flag != 0);
            }
        }

        /// <summary>
        /// Applies the 'skip equilibration' mode
        /// </summary>
        public void DoEquilibrationSkip()
        {
            int skipMode = Instr.IsMaster && Instr.IsRunning ? this.jamVector.GetJamInt(JamTestInt.JamSkipType) : 0;
            // Skip types 1 and 2 set the matching skip flag; any other non-zero type advances to
            // the next step instead.
            if (skipMode == 1)
                jamVector.SetJamInt(JamTestInt.JamSkipFlag, 1); //first stage skip
            else if (skipMode == 2)
                jamVector.SetJamInt(JamTestInt.JamSkipFlag, 2); //second stage skip
            else if (skipMode != 0)
                (Instr as ITartInstrument).GoToNext();
        }
    }
}
