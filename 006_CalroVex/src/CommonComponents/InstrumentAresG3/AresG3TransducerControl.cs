using BaseOp = CalroVex.ISLCode.BaseOp;
namespace CalroVex.CommonComponents.InstrumentAresG3
{
    #region References
    using System;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.CommonComponents.RheologyGeneral;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.ISLCode;
    using CalroVex.Rheology.ARES.TartDBWrapperG3;
    #endregion // Using Directives

    /// <summary>
    /// AresG3TransducerControl class is the connection between the TartBoy generated Items and the Realworld Objects.
    /// This class specifies an object (based off a base class) that is created/instantiated in the AresBaseInstrument.cs.
    /// </summary>
    public sealed class AresG3TransducerControl
        :
        TransducerControlBase,
        ITartInstrControlBase
    {
        #region G3 Tart
        private readonly ISuperTartDB tart;
        #endregion // G3 Tart

        #region Data members

        private readonly Guid CntrlXducerDSPTorqueG = TartScalar.toGuid(TocDef.BTD_TqWalked);
        private readonly Guid CntrlXducerDSPNormalG = TartScalar.toGuid(TocDef.BTD_TrnsNormWalked);
        private readonly Guid CntrlXducerRSANormalG = TartScalar.toGuid(TocDef.TqStat_Norm_Wk);
        private readonly Guid BitFlagsId = TartScalar.toGuid(TocDef.BitFlags2);

        /// <summary>
        /// read only holder for current options
        /// </summary>
        private TartValueScalarDictionary tvsd;

        /// <summary>
        /// minimum tare value that sets tare bit
        /// </summary>
        private const double minTareOffset = .001;

        /// <summary>
        /// transducer tare torque index to send along with transducer command
        /// from ActIntf.h in C\Engineering\Main\Main source tree
        /// #define GRP_Xdcr_TQ_TARE 0x01
        /// </summary>
        public const int tareTqBit = 0x01;

        /// <summary>
        /// transducer tare normal index to send along with transducer command
        /// from ActIntf.h in C\Engineering\Main\Main source tree
        /// #define GRP_Xdcr_NORM_TARE 0x02
        /// </summary>
        public const int tareNormBit = 0x02;

        /// <summary>
        /// index for setting low range
        /// from tbcOptionCommon.asl
        /// set __XDRNG_LO 0
        /// </summary>
        public const int xdRangeLow = 0;

        /// <summary>
        /// index for setting mid range
        /// from tbcOptionCommon.asl
        /// set __XDRNG_MD 1
        /// </summary>
        public const int xdRangeMid = 1;

        /// <summary>
        /// index for setting hi range
        /// from tbcOptionCommon.asl
        /// set __XDRNG_HI 2
        /// </summary>
        public const int xdRangeHi = 2;

        /// <summary>
        /// index for setting auto range
        /// from tbcOptionCommon.asl
        /// set __XDRNG_AUTO 4
        /// </summary>
        public const int xdAutoRange = 4;

        #endregion // Data Members

        #region Constructor and Destructor Methods

        /// <summary>
        /// constructor with only paramaters to the instrument
        /// </summary>
        /// <param name="instr">instrument that control will reside on</param>
        public AresG3TransducerControl(AresG3Instrument instr)
            :
            base(instr)
        {
            tart = instr.SuperTart;
            initScalars();
        }

        /// <summary>
        /// initializing call so we can control order things get packed into the dictionary and bucket for G3
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();
            tvsd = new TartValueScalarDictionary(this);
            tvsd.AddTartScalar(TocDef.BTD_XdcrTrans, TartScalarIds.CntrlXducerTorqueMeasG); //2780
            tvsd.AddTartScalar(TocDef.BTD_AwalkDSPValue, TartScalarIds.CntrlDSPTorqueMeasG); // 120
            tvsd.AddTartScalar(TocDef.BTD_XdcrNrmTQ, TartScalarIds.CntrlXducerNormalMeaseG); //2781

            // Only a real instrument reports transducer power through BIT_Active_Norm; with
            // InstrumentType.None there is no such signal, so power is forced on for simulation.
            if (InstrType != InstrumentType.None)
                tvsd.AppendScalar(TocDef.BIT_Active_Norm, onXducerPowerChanged);//5520
            else
                XducerPower = true; //simulation values

            // These ids are added to the bucket directly, without tart mapping, and the add order
            // sets their place in the packed bucket.
            Bucket.Add(TartScalarIds.CntrlXducerTqMode);
            Bucket.Add(TartScalarIds.CntrlXducerNormalMode);
            Bucket.Add(TartScalarIds.TransducerTareBits);
            Bucket.Add(TartScalarIds.CntrlXducerTqModeCmd);
            Bucket.Add(TartScalarIds.CntrlXducerNormalModeCmd);
            Bucket.Add(TartScalarIds.TransducerPanelStatus);
            Bucket.Add(TartScalarIds.TransducerPanelStatus2);
            Bucket.Add(RheologyScalarIds.ControlTorqueState); //new state for g3
            Bucket.Add(RheologyScalarIds.ControlTorqueAutoRange); //new state for g3

            //G3 specific, or channged order, or new stuff added
            //part two of pack ordering
            tvsd.AppendScalar(TocDef.ControlTorqueState);//5111 - cntrl_trqAutoRange
            // BTD_AwalkDSPValue was already added above with its own scalar id; this second entry
            // is kept as it stands, and its place in the order matters for packing.
            tvsd.AppendScalar(TocDef.BTD_AwalkDSPValue);//120 - DSPTorque
            tvsd.AppendScalar(TocDef.BTD_DSPStat);//2783 - DSPStat
            tvsd.AppendScalar(TocDef.BTD_TqWalked);//155 - CurrentTorque
            tvsd.AppendScalar(TocDef.BTD_TrnsNormWalked);//221 - CurrentNormal
            tvsd.AppendScalar(TocDef.TqStat_Norm_Wk);//374 - CurrentRSANormal
            tvsd.AppendScalar(TocDef.TransducerTare);//3015 - XducerTareTrans
            tvsd.AppendScalar(TocDef.BIT_TransOpDone);//3200 - TransducerOpCode
            tvsd.AppendScalar(TocDef.BTD_NrmXdcrTareVal, onTareChange);//2721
            tvsd.AppendScalar(TocDef.BTD_TqXdcrTareVal, onTareChange);//2724
            tvsd.AppendScalar(TocDef.BTD_XDCRCMD, onAcqOpChng);//3201 - TransducerOpCodeChange
            tvsd.AppendScalar(TocDef.CntrlMotorAngle); //5037 - MotorAngVal
            // 2KN instruments map compliance onto the linear ids, all other types onto the shear
            // ids.
            tvsd.AddTartScalar(TocDef.CntrlMotRawDispCompl, Instr.InstrumentType == InstrumentType.TWOKN ? RheologyScalarIds.SPFrtLinearCompliance : RheologyScalarIds.SPFrtShearCompliance);//5070 - MotorDispComp
            tvsd.AddTartScalar(TocDef.CntrlMotRawDisp, Instr.InstrumentType == InstrumentType.TWOKN ? RheologyScalarIds.SPMotorLinearCompliance : RheologyScalarIds.SPMotorShearCompliance);//5069 - MotRawDisp
            tvsd.AppendScalar(TocDef.CntrlMotorPosition);//5039 - MotorPosition
            tvsd.AppendScalar(TocDef.BTD_TqTrnsTrqFrict);//2768 - TransTqJigFriction
            tvsd.AppendScalar(TocDef.DirectDriveFreqSent);//3291 - DentalFreqSent
            tvsd.AppendScalar(TocDef.BTD_DriveDriveFreqCmdRead);//3290 - DentalDriveFreqCmd
            tvsd.AppendScalar(TocDef.DynFreq, TartScalarIds.DynFreqData101);//101
            tvsd.AppendScalar(TocDef.BTD_TrnsDltaLngthDt, TartScalarIds.DeltaLengthData109);//109
            tvsd.AppendScalar(TocDef.BTD_RHGYBasic_Cmd_DynStrain, TartScalarIds.DynStrainCmdData144);//144
            tvsd.AppendScalar(TocDef.DynTorqueMag, TartScalarIds.DynTorqueMagData146);//146
            tvsd.AppendScalar(TocDef.DynTorquePhase, TartScalarIds.DynTorquePhaseData147);//147
            tvsd.AppendScalar(TocDef.DynStrainMag, TartScalarIds.DynStrainMagData148);//148
            tvsd.AppendScalar(TocDef.DynStrainPhase, TartScalarIds.DynStrainPhaseData149);//149
            (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).Add(default(Double));
            (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).Add(default(Double));
            (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).Add(default(Double));

            //we need to map the callback to these ranges
            TocDef[] rangesTdef = {
                TocDef.XDCRRange0,
                TocDef.XDCRRange1,
                TocDef.XDCRRange2,
                TocDef.XDCCRNormRange};
            // Each range scalar gets the same callback, which uses the changed code to choose the
            // list slot.
            foreach (var tdef in rangesTdef)
                tvsd.AppendScalar(tdef, OnXDucerRangeChanged);
            // BitFlags2 is appended last and backs the BitFlags property through BitFlagsId.
            tvsd.AppendScalar(TocDef.BitFlags2); //138 - bitfalgs2
        }

        /// <summary>
        /// call back to do auto range after setting cntrl_typeAutoRange from execpanel
        /// </summary>
        private void transducerAutoRangeChng(object sender, SuperValueChangedEventArgs e)
        {
            DoCmd(XDucerCommand.autoRangetoggle);
        }

        /// <summary>
        /// sets the transducer status from the current transducer operation
        /// </summary>
        private void onAcqOpChng(ITartWrap tw, TocDef tdChng)
        {
            // Any op not listed, including those started by range or tare commands, maps to
            // GenericSubState.
            switch ((BaseOp.OpId)XducerOp)
            {
                case BaseOp.OpId.OP_ACQ_CORR:
                    XducerStatus = XDucerStatusDef.Initializing;
                    break;
                case BaseOp.OpId.OP_XDCR_PWR_ON:
                    XducerStatus = XDucerStatusDef.Activating;
                    break;
                case BaseOp.OpId.OP_XDCR_PWR_OFF:
                    XducerStatus = XDucerStatusDef.DeActivating;
                    break;
                case BaseOp.OpId.OP_STITCH:
                    XducerStatus = XDucerStatusDef.Stitch;
                    break;
                case BaseOp.OpId.OP_ACQ_ZERO:
                    XducerStatus = XDucerStatusDef.OnSubState;
                    break;
                case BaseOp.OpId.OP_NULL:
                    XducerStatus = XDucerStatusDef.Off;
                    break;
                default:
                    XducerStatus = XDucerStatusDef.GenericSubState;
                    break;
            }
        }

        /// <summary>
        /// update tarebits on xducer tare torque or normal indication
        /// </summary>
        void onTareChange(ITartWrap tw, TocDef tdChng)
        {
            double tareValue = ((TartScalar.GetScalar(tdChng, Bucket)) as SuperValue).GetDouble();
            // The tare bits are read, modified and written back, so the bit of the other channel
            // is kept as it was.
            int tareBits =(Bucket[TartScalarIds.TransducerTareBits] as SuperValue).GetInt();
            if (tdChng == TocDef.BTD_TqXdcrTareVal)
            {
                // Tare values below 0.001 in magnitude clear the torque tare bit and larger ones
                // set it, so a tare of 0.0005 reads as untared.
                if(Math.Abs(tareValue)<minTareOffset)
                    tareBits &= ~tareTqBit;
                else
                    tareBits |= tareTqBit;
            }
            // This is a separate if, not else-if; only one of the two tare codes can match a given
            // change, and only its own bit is touched.
            if (tdChng == TocDef.BTD_NrmXdcrTareVal)
            {
                if (Math.Abs(tareValue) < minTareOffset)
                    tareBits &= ~tareNormBit;
                else
                    tareBits |= tareNormBit;
            }
            (Bucket[TartScalarIds.TransducerTareBits] as SuperValue).SetValue(tareBits);
        }

        /// <summary>
        /// call back to properly handle xducer power changed and send a value change
        /// </summary>
        /// <param name="tw">wrapper</param>
        /// <param name="tdChng">code of value that has changed</param>
        void onXducerPowerChanged(ITartWrap tw, TocDef tdChng)
        {
            // The dictionary's own change handler is called first so the bucket holds the new
            // BIT_Active_Norm value before it is read on the next line.
            tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng); //also update this scalar
            int bitFlags2 = ((TartScalar.GetScalar(TocDef.BIT_Active_Norm, Bucket)) as SuperValue).GetInt();
            // Power counts as on only when both bits 0x200 and 0x400 are set; a value with just
            // one of them, such as 0x200, reads as off.
            const int bothChangedBits = 0x600;
            XducerPower = (bitFlags2 & bothChangedBits) == bothChangedBits;
        }

        /// <summary>
        /// xdcr range changed
        /// </summary>
        /// <param name="tw"></param>
        /// <param name="tdChng"></param>
        void OnXDucerRangeChanged(ITartWrap tw, TocDef tdChng)
        {
            // The value is read from the tart dictionary rather than the bucket; slots 0 to 2 of
            // the torque max list follow XDCRRange0 to XDCRRange2, and normal range goes to slot 0
            // of the normal max list.
            Double val = (tart.TartDic.GetTV(tdChng) as SuperValue).GetDouble();
            switch (tdChng)
            {
                case TocDef.XDCRRange0:
                    (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).SetValue(0, val);
                    break;
                case TocDef.XDCRRange1:
                    (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).SetValue(1, val);
                    break;
                case TocDef.XDCRRange2:
                    (Bucket[TransducerControlBase.CntrlXducerTqMaxG] as ValueList).SetValue(2, val);
                    break;
                case TocDef.XDCCRNormRange:
                    (Bucket[TransducerControlBase.CntrlXducerNormMaxG] as ValueList).SetValue(0, val);
                    break;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// call to do specified transducer command on instrument
        /// </summary>
        /// <param name="cmd">command specifier</param>
        /// <returns>true for success indication</returns>
        public override Boolean DoCmd(XDucerCommand cmd)
        {
            //verify state
            if (XducerOp != BaseOp.OpId.OP_NULL)
            {
                // While any transducer operation is running, only power on and power off are
                // accepted; every other command returns false without being sent.
                if (cmd != XDucerCommand.xdOn && cmd != XDucerCommand.xdOff)
                    return false;
            }
            switch (cmd)
            {
                case XDucerCommand.xdOff:
                    return tart.SetCmdOp(BaseOp.OpId.OP_XDCR_OFF, new UVar(0));
                case XDucerCommand.xdOn:
                    // Power off is sent with argument 0 and power on with 255.
                    return tart.SetCmdOp(BaseOp.OpId.OP_XDCR_ON, new UVar(255));
                case XDucerCommand.tareTqZero:
                    return DoTareTorque(0);
                case XDucerCommand.tareTqKeepOffset:
                    return DoTareTorque(1);
                case XDucerCommand.tareNormZero:
                    return DoTareNormal(0);
                case XDucerCommand.tareNormKeepOffset:
                    return DoTareNormal(1);
                case XDucerCommand.dataOn:
                    DoMeasure();
                    break;
                case XDucerCommand.rangeHi:
                    DoXducerRange(xdRangeHi);
                    break;
                case XDucerCommand.rangeMd:
                    DoXducerRange(xdRangeMid);
                    break;
                case XDucerCommand.rangeLo:
                    DoXducerRange(xdRangeLow);
                    break;
                case XDucerCommand.autoRangetoggle:
                    DoAutoRangeToggle();
                    break;
                case XDucerCommand.zeroTq:
                    DoAcqZero(0, 0x0705);
                    break;
                case XDucerCommand.zeroTqDc:
                    DoAcqZero(0, 0x0703);
                    break;
                case XDucerCommand.zeroTqNormal:
                    DoAcqZero(0, 0x2000);
                    break;
                default:
                    break;
            }
            // Range, auto-range, zero and measure commands return false here even when their sends
            // succeed, so false from this method does not mean failure for those commands.
            return false;
        }

        public bool IsAutoRangeOn
        {
            // Bit 0x4000 of DSPStat signals auto-range on; for example 0x4001 means auto-range on
            // in mid range.
            get { return ((DSPStat & 0x4000) == 0x4000); }
        }

        public int XdRange
        {
            // The low two bits give the current range index: 0 low, 1 mid, 2 high, matching
            // xdRangeLow to xdRangeHi.
            get { return (DSPStat & 3); }
        }

        /// <summary>
        /// helper to get DSPStat .. because it's shared code in the methods here
        /// </summary>
        int DSPStat
        {
            get { return (Tart.TartDic.GetTV(TocDef.BTD_DSPStat) as SuperValue).GetInt(); }
        }

        /// <summary>
        /// toggles autorange bit
        /// </summary>
        /// <returns>success indication</returns>
        public Boolean DoAutoRangeToggle()
        {
            // Only the auto-range bit 4 is flipped; the range index in the low bits is kept, so 1
            // becomes 5 and 5 becomes 1.
            int atype = ((TartScalar.GetScalar(TocDef.ControlTorqueState, Bucket)) as SuperValue).GetInt();//5111
            if ((atype & xdAutoRange) == xdAutoRange)
                atype &= ~xdAutoRange;
            else
                atype |= xdAutoRange;
            // The new state is written without waiting; success is reported by the instrument
            // through DSPStat, not by this return value.
            tart.TartDic[TocDef.ControlTorqueState].SetValue(atype);
            //we don't wait here as we depend on the instrument to tell us if we are successful with wait.
            return true;
        }

        /// <summary>
        /// setting modes on the transducer, selection for 1 of 3 sensors, auto scaling etc...
        /// </summary>
        /// <param name="irange">the mode to set</param>
        /// <returns>success indication</returns>
        public Boolean DoXducerRange(int irange)
        {
           // The state is set, pushed and confirmed before the range update op is sent, so the
           // instrument acts on the new range and not the old one.
           tart.SetObject(TocDef.ControlTorqueState, irange); //5111
           tart.PushObjectToServer(TocDef.ControlTorqueState);
           tart.WaitTx(TocDef.ControlTorqueState);
            tart.SetCmdOpRemote(BaseOp.OpId.OP_TORQUE_RANGE_UPDATE/*37*/);
            // The wait after the op is on CntrlMotorType, not on ControlTorqueState.
            tart.WaitTx(TocDef.CntrlMotorType);
            return true;
        }

        /// <summary>
        /// do tare command for torque using a value in a float in the 2nd argument
        /// </summary>
        /// <param name="iBits">bit settings for tare command</param>
        /// <returns>success indication</returns>
        public Boolean DoTareTorque(int iBits)
        {
            // The low-level tare takes three arguments; with bits 0 or 1 the trailing two are
            // unused and sent as 0.
            UVar[] opts = { new UVar(iBits), new UVar(0), new UVar(0) };
            return tart.SetCmdOpRemote(BaseOp.OpId.OP_TARE_XDCR/*48*/, opts);
        }

        /// <summary>
        /// taere torque using a value
        /// </summary>
        /// <param name="tareValue"></param>
        /// <returns></returns>
        public Boolean DoTareTorque(Double tareValue)
        {
            // Mode 2 with flag 0x1000000 sends an explicit tare value; the value is narrowed to
            // float, so precision beyond about seven significant digits is lost.
            UVar[] opts = { new UVar(2), new UVar(0x1000000), new UVar((float)tareValue) };
            return tart.SetCmdOpRemote(BaseOp.OpId.OP_TARE_XDCR/*48*/, opts);
        }

        /// <summary>
        /// do tare command for normal
        /// </summary>
        /// <param name="iBits"></param>
        /// <returns></returns>
        public Boolean DoTareNormal(int iBits)
        {
            UVar[] opts = { new UVar(iBits), new UVar(0), new UVar(0) };
            return tart.SetCmdOpRemote(BaseOp.OpId.OP_SET_CMD_A/*524*/, opts);
        }

        /// <summary>
        /// tare normal using a value
        /// </summary>
        /// <param name="tareValue"></param>
        /// <returns></returns>
        public Boolean DoTareNormal(Double tareValue)
        {
            // Same three-argument layout as the valued torque tare, but sent on the normal force
            // op.
            UVar[] opts = { new UVar(2), new UVar(0x1000000), new UVar((float)tareValue) };
            return tart.SetCmdOpRemote(BaseOp.OpId.OP_SET_CMD_A/*524*/, opts);
        }

        /// <summary>
        /// The option word picks what is zeroed; DoCmd uses 0x0705 for torque, 0x0703 for torque DC
        /// and 0x2000 for torque with normal, always on channel 0.
        /// </summary>
        public Boolean DoAcqZero(int ach, uint iOpts)
        {
            UVar[] opts = { new UVar(ach), new UVar(iOpts) };
            return tart.SetCmdOp(BaseOp.OpId.OP_ACQ_ZERO, opts);
        }

        public Boolean DoAcqSettings(uint optBits)
        {
            // Default delay is 1000 ms.
            return DoAcqSettings(optBits, 1000);
        }

        public Boolean DoAcqSettings(uint optBits, int delayTimeMs)
        {
            UVar[] opts = { new UVar(optBits), new UVar(delayTimeMs) };
            return tart.SetCmdOp(BaseOp.OpId.OP_DRAG_TEST, opts);
        }

        public Boolean DoMeasure()
        {
            // The measurement type comes from the motor's current op, not the transducer op; with
            // no motor op running nothing is sent.
            var op = (BaseOp.OpId)((Scalars[MotorControlBase.CntrlMotorOpG]) as SuperValue).GetInt();

            if (op != BaseOp.OpId.OP_NULL)
            {
                // A new data page is requested before acquisition starts, so new samples do not
                // land on the previous page.
                doNewPage();
                // Motor ops other than the four listed still get a new page but no acquisition.
                switch (op)
                {
                    case BaseOp.OpId.OP_OSC_FREQ_RESPONSE:
                        doAcqCorr();
                        break;
                    case BaseOp.OpId.OP_FLOW_CURVE:
                    case BaseOp.OpId.OP_STEADY_STATE_FLOW:
                    case BaseOp.OpId.OP_ROTATIONAL_TEST:
                        doAcqTrans();
                        break;
                }
            }
            // Always returns false, whatever was sent.
            return false;
        }

        /// <summary>
        /// helper func for OSC
        /// </summary>
        private bool doAcqCorr()
        {
            // Oscillation uses arguments 2, 1, 1 in positions four to six, while flow uses 100,
            // 200, 0; both end with 0x10001 and use the same op.
            UVar[] opts = { new UVar(0), new UVar(0), new UVar(0), new UVar(2), new UVar(1), new UVar(1), new UVar(0x10001) };
            return tart.SetCmdOp(BaseOp.OpId.OP_ACQ_CORR, opts);

        }

        /// <summary>
        /// helper func for Flow ramp/steady state.
        /// </summary>
        private Boolean doAcqTrans()
        {
            //variable number of arguments to pass to the instrument, let's accumulate them up
            UVar[] opts = { new UVar(0), new UVar(0), new UVar(0), new UVar(100), new UVar(200), new UVar(0), new UVar(0x10001) };
            //pack the stuff into the op to execute:
            return tart.SetCmdOp(BaseOp.OpId.OP_ACQ_CORR, opts);
        }

        /// <summary>
        /// help function to put on a new page because it's good manners to do so :)
        /// </summary>
        private Boolean doNewPage()
        {
            // 0x208 is the single-command code sent for the new page.
            UVar[] opts = { new UVar(0x208), new UVar(0) };
            return Tart.SetCmdOp(BaseOp.OpId.OP_SINGLE_COMMAND, opts);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// The DSP's opinion of measured Torque
        /// </summary>
        public Double CurrentDSPTq
        {
            // These accessors go through the bucket by guid, so they hold whatever the tart
            // scalars last wrote there.
            get { return ((Double)(Bucket[CntrlXducerDSPTorqueG] as SuperValue).GetDouble()); }
            set { (Bucket[CntrlXducerDSPTorqueG] as SuperValue).SetNumericValue(value); }
        }

        /// <summary>
        /// The DSP's opinion of the normal force
        /// </summary>
        public Double CurrentDSPNorm
        {
            get { return ((Double)(Bucket[CntrlXducerDSPNormalG] as SuperValue).GetDouble()); }
            set { (Bucket[CntrlXducerDSPNormalG] as SuperValue).SetNumericValue(value); }
        }

        /// <summary>
        /// The RSA's opinion of the normal force
        /// </summary>
        public Double CurrentRSANorm
        {
            get { return ((Double)(Bucket[CntrlXducerRSANormalG] as SuperValue).GetDouble()); }
            set { (Bucket[CntrlXducerRSANormalG] as SuperValue).SetNumericValue(value); }
        }

        /// <summary>
        /// Accessor for the XducerOp
        /// </summary>
        public BaseOp.OpId XducerOp
        { get { return (BaseOp.OpId)((TartScalar.GetScalar(TocDef.BTD_XDCRCMD, Bucket)) as SuperValue).GetInt(); } }//3201

        public int BitFlags
        { get { return (Bucket[BitFlagsId] as SuperValue).GetInt(); } }

        public ISuperTartDB Tart
        {
            get { return tart; }
        }

        /// <summary>
        /// Another accessor for the scalars used in this class
        /// </summary>
        public TartValueScalarDictionary TartScalarDic
        {
            get { return tvsd; }
        }
        #endregion
    }
}
