/*
 * Tracks and commands an instrument's temperature controller through a tart database wrapper. At
 * construction, initScalars registers status, option and temperature scalars in a
 * TartValueScalarDictionary and attaches callbacks. Those callbacks refresh the status, copy the
 * standby setpoint and map the current opcode onto the base state. Read-only properties decode bit
 * fields of the bucket's integer scalars into device type, FCO option, LN2 status and light state.
 * Command methods build a flag word from the current options scalar and send it with an opcode
 * through SetCmdOp. IsTempCmdEnabled and IsTempCmdChecked report which commands fit the current
 * device and which are active.
 */
using System;
using System.Collections.Generic;

using CalroVex.ISLCode;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.CommonComponents.General;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// The ITartInstrControlBase members are implemented explicitly near the end and only forward
    /// to the base class.
    /// </summary>
    public sealed class AresG3TemperatureControl : TempControlBase, ITartInstrControlBase, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrControlBase, IOvenCameraControl
    {
        public enum TempSet
        {
            TempSample,
            ToolUpper,
            ToolLower,
            FCOUpper,
            FCOLower,
            FCOMid,
            OptLower1,
            OptLower2,
            OptUpper,
        }

        public enum AresTempDevice
        {
            None = 0,
            Oven = 1,
            OvenLN2 = 2,
            Bath = 4,
            Peltier = 8,
            /// <summary>
            /// Values are distinct powers of two, so they can be combined as flags.
            /// </summary>
            EHPLow = 16,
            ELPHi = 32,
            PeltierCou = 64
        }

        public enum TempCamFocus
        {
            Stop,
            In,
            Out,
        }

        public enum TempFlagBits
        {
            LN2 = 0x01,   //cf SharedTypesDefs::TempControlFlags
            GasOn = 0x02,
            RapidCool = 0x04,
            LN2AirSwith = 0x08,
            TempCorrOn = 0x10,
        }

        /// <summary>
        /// Names the masks that the command methods apply to the options word as literals.
        /// SourceMask (0x1009F) is the set of bits cleared before a new FCO option or on/off flags
        /// are ORed in, and LN2Fill (0x20) and LN2RapidCool (0x40) are the bits the LN2 toggles
        /// flip.
        /// </summary>
        public enum TempOptBits
        {
            Disable = 0x01,
            SourceMask = 0x1009F,
            LN2Fill = 0x20,
            LN2RapidCool = 0x40,
            DisableEnv = 0x80,
        }

        /// <summary>
        /// Assigned once in the constructor from the instrument's SuperTart. Every command in this
        /// class is sent through its SetCmdOp.
        /// </summary>
        private readonly ISuperTartDB tart;
        private TartValueScalarDictionary tvsd;
        /// <summary>
        /// Set only at the end of initScalars. updateTempStatus and onTempOpChng return early while
        /// it is false, so changes reported during registration are ignored.
        /// </summary>
        private bool initFlag = false;

        /// <summary>
        /// Holds the dictionary ids of tdOptions entries that were registered. It is returned by
        /// OptionScalarSet.
        /// </summary>
        private readonly List<Guid> optionScalarSet = new List<Guid>();

        /// <summary>
        /// Each entry is registered with onTempStatusChng, so a change to any of them recomputes
        /// TempStat and TempDevice.
        /// </summary>
        private readonly TocDef[] tdStat = {
                                         TocDef.TEMP_STATUS,
                                         TocDef.TEMP_STATUS_BITS,
                                         TocDef.TEMP_OLOOP_SOURCE,
                                         TocDef.TEMP_OVEN_LN2_STATUS,
                                  };

        private readonly TocDef[] tds = {
                                    TocDef.TEMP_MODE,
                                    TocDef.TEMP_USER_TEMP_LIMIT,
                                    TocDef.TEMP_OVEN_LN2_MODE,
                                    TocDef.TEMP_OVEN_LN2_TYPE,
                                    TocDef.TEMP_OVEN_LN2_MAXTEMP,
                                    TocDef.TEMP_UPPER_LIMIT,
                                    TocDef.TEMP_LOWER_LIMIT,
                                 };

        private readonly TocDef[] tdHWOpts = {
                                         TocDef.TEMP_STATUS_BITS2,
                                         TocDef.TEMP_OPTIONS,
                                         TocDef.TEMP_STATUS_BITS2_FCO,
                                         TocDef.TEMP_DOUBLE_CHECK_PWR,
                                         TocDef.TEMP_CAN_1_40,
                                         TocDef.TEMP_OVEN_LN2_UPPER_TEMP,
                                         TocDef.TEMP_OVEN_LN2_LOWER_TEMP,
                                         TocDef.TEMP_CRC_OPT,
                                         TocDef.TEMP_SMART_SWAP,
                                         TocDef.TEMP_INTERNATIONAL_POWER,
                                         TocDef.TEMP_UNIVERSITY_POWER,
                                         TocDef.TEMP_POWER_OPT,
                                    };

        /// <summary>
        /// Registration happens once in initScalars, so changing this public array afterwards does
        /// not register new scalars.
        /// </summary>
        public TocDef[] tdTemps = {
                                 TocDef.TEMP_SAMPLE_TEMP,
                                 TocDef.TEMP_TOP_TEMP,
                                 TocDef.TEMP_BOTTOM_TEMP,
                                 TocDef.TEMP_FCOUPPER,
                                 TocDef.TEMP_FCOLOWER,
                             };

        /// <summary>
        /// Only entries that tvsd already contains when mergeTocDefOptions runs end up in
        /// optionScalarSet.
        /// </summary>
        private readonly TocDef[] tdOptions =  {
                                          TocDef.TEMP_STATUS_BITS,
                                          TocDef.TEMP_OLOOP_SOURCE,
                                          TocDef.TEMP_USER_TEMP_LIMIT,
                                          TocDef.TEMP_STATUS_BITS,
                                          TocDef.TEMP_STATUS_BITS2,
                                          TocDef.TEMP_OPTIONS,
                                          TocDef.TEMP_STATUS_BITS2_FCO,
                                };

        #region IOvenCameraControl Members

        #region canned scalars

        /// <summary>
        /// Guid keys are derived once from the TocDefs, so the properties below can index Bucket
        /// directly.
        /// </summary>
        private readonly Guid tempStatbitsLower = TartScalar.toGuid(TocDef.TEMP_STATUS_BITS);
        private readonly Guid tempOLoopSourceID = TartScalar.toGuid(TocDef.TEMP_OLOOP_SOURCE);
        private readonly Guid tempOvenLN2ID = TartScalar.toGuid(TocDef.TEMP_OVEN_LN2_STATUS);
        private readonly Guid tempOptID = TartScalar.toGuid(TocDef.TEMP_OPTIONS);
        private readonly Guid tempCan140ID = TartScalar.toGuid(TocDef.TEMP_CAN_1_40);

        private readonly Guid tempStatID = TartScalar.toGuid(TocDef.TEMP_STATUS);
        private readonly Guid tempOpID = TartScalar.toGuid(TocDef.TEMP_OPCODE);

        private readonly Guid tempStatBitsFCOID = TartScalar.toGuid(TocDef.TEMP_STATUS_BITS2_FCO);

        /// <summary>
        /// Command set IsTempCmdEnabled allows for an oven when LN2Enabled is false.
        /// </summary>
        private readonly TempControlCmd[] fcoCmds =
            {
                TempControlCmd.TempOn,
                TempControlCmd.TempOff,
                TempControlCmd.FCOAir,
                TempControlCmd.FCOGas,
                TempControlCmd.FCOLightToggle
            };

        /// <summary>
        /// Oven command set used when LN2Enabled is true. It is fcoCmds plus the LN2 mode commands
        /// and the fill and rapid-cool toggles.
        /// </summary>
        private readonly TempControlCmd[] fcoLN2Cmds =
            {
                TempControlCmd.TempOn,
                TempControlCmd.TempOff,
                TempControlCmd.FCOAir,
                TempControlCmd.FCOGas,
                TempControlCmd.FCOLightToggle,
                TempControlCmd.FCOLN2,
                TempControlCmd.FCOLN2Air,
                TempControlCmd.FCOLN2Gas,
                TempControlCmd.LN2FillToggle,
                TempControlCmd.LN2RapidToggle
            };
        /// <summary>
        /// Bath command set. It has the same contents as peltierCmds, but that set is the one
        /// chosen for Peltier, EHP and any unlisted device.
        /// </summary>
        private readonly TempControlCmd[] circCmds =
            {
                TempControlCmd.TempOn,
                TempControlCmd.TempOff,
                TempControlCmd.CircToggle,
            };
        private readonly TempControlCmd[] peltierCmds =
            {
                TempControlCmd.TempOn,
                TempControlCmd.TempOff,
                TempControlCmd.CircToggle,
            };

        #endregion
        #endregion

        /// <summary>
        /// instr must be an AresG3Instrument. With the as cast, any other type yields null and
        /// reading SuperTart throws NullReferenceException. tart must be assigned before
        /// initScalars runs, because registration calls Tart.TartDic.Add.
        /// </summary>
        public AresG3TemperatureControl(IInstrument instr)
            : base(instr)
        {
            this.tart = (instr as AresG3Instrument).SuperTart;
            this.prefs = (instr as AresG3Instrument).Prefs;
            initScalars();
        }


        /// <summary>
        /// The order matters. The base registration comes first, then tvsd is created and filled.
        /// Options are merged only after every AppendScalar, and initFlag is raised last so
        /// callbacks start acting only once all scalars exist.
        /// </summary>
        protected override void initScalars()
        {
            base.initScalars();

            this.tvsd = new TartValueScalarDictionary(this);

            AddBucket(TartScalarIds.TemperaturePanelStatus);
            AddBucket(TartScalarIds.TemperaturePanelStatus2);   //inefficient - will cause calc scalar refresh for any change in 2nd list

            tvsd.AppendScalar(TocDef.TEMP_CONTROL_TEMP, TartScalarIds.TempCntrlSampleTempG, null, false);
            tvsd.AppendScalar(TocDef.TEMP_SETPT, TartScalarIds.TempCntrlSetPtTempG, null, false);
         
            tvsd.AppendScalar(TocDef.TEMP_USER_TEMP_LIMIT, RheologyScalarIds.ControlUserTempLimit);
            tvsd.AppendScalar(TocDef.TEMP_OVEN_LN2_UPPER_TEMP, TartScalarIds.TempControlLN2UpTemp);
            tvsd.AppendScalar(TocDef.TEMP_OVEN_LN2_LOWER_TEMP, TartScalarIds.TempControlLN2DnTemp);
            tvsd.AppendScalar(TocDef.TEMP_OLOOP_OPT, Guid.Empty);
            tvsd.AppendScalar(TocDef.TEMP_OVEN_LIGHT, CommonComponents.General.ScalarIds.TempCntrlCameraLightG, null, false);
            tvsd.AppendScalar(TocDef.SYS_OPTIONS);

            // The standby setpoint and opcode get their own callbacks instead of the status
            // callback, because they feed SetPtCmd and TempCmdOp.
            tvsd.AppendScalar(TocDef.TEMP_STANDBY_SETPT, onTempStandByChng);
            tvsd.AppendScalar(TocDef.TEMP_OPCODE, onTempOpChng);

            // The power button updateTempStatus reads with the status.
            Tart.TartDic.Add(TocDef.BUTTON_MASK, true);

            // Only the tdStat scalars trigger updateTempStatus. The hardware-option, mode and
            // temperature scalars are registered without a callback.
            foreach (var td in tdStat)
                tvsd.AppendScalar(td, onTempStatusChng);
            foreach (var td in tdHWOpts)
                tvsd.AppendScalar(td);
            foreach (var td in tds)
                tvsd.AppendScalar(td);
            foreach (var td in tdTemps)
                tvsd.AppendScalar(td);
            // Must follow every AppendScalar call, since mergeTocDefOptions skips any TocDef that
            // tvsd does not yet contain.
            mergeTocDefOptions(tdOptions);

            initFlag = true;
        }

        public override List<Guid> OptionScalarSet
        {
            get
            {
                return optionScalarSet;
            }
        }

        /// <summary>
        /// Adds the registered id of each TocDef in tdsIn to optionScalarSet and silently skips
        /// unregistered ones. Entries are appended, so each call adds to the list.
        /// </summary>
        private void mergeTocDefOptions(TocDef[] tdsIn)
        {
            foreach (TocDef td in tdsIn)
            {
                if (tvsd.ContainsKey(td))
                    optionScalarSet.Add(tvsd[td]);
            }
        }

        private void onTempStatusChng(ITartWrap tw, TocDef tdChng)
        {
            updateTempStatus();
        }

        /// <summary>
        /// Copies the new standby setpoint into SetPtCmd. That value is the default target of
        /// DoTempOn, DoFCOOpt, DoIsoTherm and DoRamp. Unlike the other callbacks, it is not gated
        /// by initFlag.
        /// </summary>
        private void onTempStandByChng(ITartWrap tw, TocDef tdChng)
        {
            double setPt = tart.TartDic[tdChng].GetDouble();
            SetPtCmd = setPt;
        }

        /// <summary>
        /// Maps the opcode last reported by the instrument onto TempCmdOp. TEMP_SOAK_COND_OFF (sent
        /// by DoTempOff) counts as Off. TEMP_EXT_CMD (sent by DoTempFlag and DoTempSrc) counts as
        /// StandBy, the same as TEMP_STANDBY. Any other opcode gives Unknown.
        /// </summary>
        private void onTempOpChng(ITartWrap tw, TocDef tdChng)
        {
            if (!initFlag)
                return;

            switch (TempOp)
            {
                case BaseOp.OpId.TEMP_OFF:
                case BaseOp.OpId.TEMP_SOAK_COND_OFF:
                    TempCmdOp = TempControlOp.Off;
                    break;
                case BaseOp.OpId.TEMP_STANDBY:
                    TempCmdOp = TempControlOp.StandBy;
                    break;
                case BaseOp.OpId.TEMP_EXT_CMD:
                    TempCmdOp = TempControlOp.StandBy;
                    break;
                case BaseOp.OpId.ISOTHERM:
                    TempCmdOp = TempControlOp.IsoTherm;
                    break;
                case BaseOp.OpId.RAMP_TEMP:
                    TempCmdOp = TempControlOp.Ramp;
                    break;
                default:
                    TempCmdOp = TempControlOp.Unknown;
                    break;
            }
        }

        /// <summary>
        /// Device ids other than Oven map one to one. An oven is further split by its FCO option,
        /// so an oven with option GasOn becomes OvenGas. Any unlisted id, or an oven with an
        /// unlisted option, gives Unknown.
        /// </summary>
        private TempDeviceType getTempDeviceType(TempDeviceID id, TempFCOOpt fcoOpt)
        {
            switch (id)
            {
                case TempDeviceID.Bath:
                    return TempDeviceType.Bath;
                case TempDeviceID.Peltier:
                    return TempDeviceType.Peltier;
                case TempDeviceID.PeltierCou:
                    return TempDeviceType.PeltierCou;
                case TempDeviceID.EHP:
                    return TempDeviceType.EHP;
                case TempDeviceID.Oven:
                    switch (fcoOpt)
                    {
                        case TempFCOOpt.Disable:
                            return TempDeviceType.OvenOff;
                        case TempFCOOpt.AirOn:
                            return TempDeviceType.OvenAir;
                        case TempFCOOpt.GasOn:
                            return TempDeviceType.OvenGas;
                        case TempFCOOpt.LN2On:
                            return TempDeviceType.OvenLN2;
                        case TempFCOOpt.LN2Air:
                            return TempDeviceType.OvenLN2Air;
                        case TempFCOOpt.LN2Gas:
                            return TempDeviceType.OvenLN2Gas;
                        default:
                            return TempDeviceType.Unknown;
                    }
            }
            return TempDeviceType.Unknown;
        }

        /// <summary>
        /// Casts the whole TEMP_STATUS_BITS integer with no masking, so any extra bits set in that
        /// word make it match none of the TempDeviceID cases.
        /// </summary>
        public TempDeviceID TempDeviceBase
        {
            get
            {
                return (TempDeviceID)Bucket[tempStatbitsLower].GetInt();
            }
        }

        public TempOuterLoopCntrl OuterLoopCntrl
        {
            get
            {
                return (TempOuterLoopCntrl)Bucket[tempOLoopSourceID].GetInt();
            }

            // DoTempFlag(0) reads OuterLoopCntrl back and shifts it into bits 8 and up. The value
            // just stored is therefore sent on its own, with no other option bits.
            set
            {
                Bucket[tempOLoopSourceID].SetValue((int)value);
                DoTempFlag(0);
            }
        }
        /// <summary>
        /// Three of the LN2 option values count as enabled. IsTempCmdEnabled uses this to choose
        /// between the oven command sets.
        /// </summary>
        public bool LN2Enabled
        {
            get
            {
                return LN2Opt == OvenLN2Opt.AresG2LN2 || LN2Opt == OvenLN2Opt.AresLN2 || LN2Opt == OvenLN2Opt.AresChiller;
            }
        }
        /// <summary>
        /// Only the low three bits of TEMP_OVEN_LN2_STATUS carry the option, so the cast yields
        /// values 0 to 7.
        /// </summary>
        public override OvenLN2Opt LN2Opt
        {
            get
            {
                return (OvenLN2Opt)(this.Bucket[tempOvenLN2ID].GetInt() & 0x7);
            }
        }

        /// <summary>
        /// Raw options word. Every command flag word in this class starts from it.
        /// </summary>
        private int TempOpt
        {
            get
            {
                return Bucket[tempOptID].GetInt();
            }
        }

        /// <summary>
        /// The FCO option sits in bits 8 to 12 of the status word. For example, a status of 0x0342
        /// gives (0x0342 &amp; 0x1F00) &gt;&gt; 8 = 3.
        /// </summary>
        public TempFCOOpt TempFCOOption
        {
            get
            {
                int fcoOpt = (TempStatusBits & 0x1F00) >> 8;
                return (TempFCOOpt)fcoOpt;
            }
        }
        /// <summary>
        /// A non-FCO device always reports not closed, whatever its status bits hold.
        /// </summary>
        public bool IsFCOClosed
        {
            get
            {
                if (IsFCO)
                    return isStat(TempStatusBits, TempStatBitDef.OvenClosed);
                else
                    return false;
            }
        }
        /// <summary>
        /// Only a value of exactly 1 counts as on, so any other value reads as off.
        /// </summary>
        public bool OvenLightOn
        {
            get
            {
                return Bucket[tempCan140ID].GetInt(0) == 1;
            }
        }

        /// <summary>
        /// Checks are made in order: no LN2 option gives Disabled, either of bits 0x60 gives Error,
        /// and otherwise bits 14 and 15 choose the mode. Bit 0x80 then decides between the active
        /// state and LN2Idle. For example, with a non-None option in the low bits and no error
        /// bits, 0x8000 | 0x80 gives mode 2 and RapidCoolLN2, while 0x8000 alone gives LN2Idle.
        /// </summary>
        public override LN2Status LN2Stat
        {
            get
            {
                int val = Bucket[TartScalar.toGuid(TocDef.TEMP_OVEN_LN2_STATUS)].GetInt();

                OvenLN2Opt ovenLN2Opt = (OvenLN2Opt)(val & 0x07);
                if (ovenLN2Opt == OvenLN2Opt.None)
                    return LN2Status.Disabled;
                else if ((val & 0x60) != 0)
                    return LN2Status.Error;
                else
                {
                    int bits = (val & 0xC000) >> 14;
                    switch (bits)
                    {
                        case 0:
                            return LN2Status.Off;
                        case 1:
                            return (val & 0x80) == 0x80 ? LN2Status.FillLN2 : LN2Status.LN2Idle;
                        case 2:
                            return (val & 0x80) == 0x80 ? LN2Status.RapidCoolLN2 : LN2Status.LN2Idle;
                        case 3:
                            return (val & 0x80) == 0x80 ? LN2Status.PulsedFill : LN2Status.LN2Idle;
                    }

                    return LN2Status.Error;
                }
            }
        }

        /// <summary>
        /// Recomputes TempDevice and then TempStat. ARG2 instruments take bits 8 to 12 of the
        /// status word directly as the device type. Others combine TempDeviceBase with the FCO
        /// option. TempStat follows a fixed priority: power button, error bit, open FCO door,
        /// device off, TEMP_OFF opcode, then the on-temp, high and low bits.
        /// </summary>
        private void updateTempStatus()
        {
            if (!initFlag)
                return;

            int ts = TempStatusBits;

            if (InstrType == InstrumentType.ARG2)
                TempDevice = (TempDeviceType)((ts & 0x1F00) >> 8);
            else
                TempDevice = getTempDeviceType(TempDeviceBase, TempFCOOption);

            // BUTTON_MASK was added to TartDic in initScalars so its value can be read here. Bit
            // 0x0800 marks the power button.
            int buttons = Tart.TartDic.GetTV(TocDef.BUTTON_MASK).GetInt();
            bool pwrButtonPressed = (buttons & 0x0800) != 0;

            if (pwrButtonPressed)
                TempStat = TempControlStat.TempPwrOff;
            else if (isStat(ts, TempStatBitDef.Error))
                TempStat = TempControlStat.Error;
            else if (!isStat(ts, TempStatBitDef.OvenClosed) && IsFCO)
                //If oven door unlocked(open) - reguardless of oven on/off - NONE=-1(I think this means its up or un-intialized)
                //If oven door unlocked(open) - OVEN_OFF=0,  show as opened(regardless of Closed status bit)
                TempStat = TempControlStat.OvenOpened;
            else if (TempDevice == TempDeviceType.None || (int)TempDevice == 0
                  || TempDevice == TempDeviceType.OvenOff)
                TempStat = TempControlStat.TempOff;   //covers all off states
            else if (TempOp == BaseOp.OpId.TEMP_OFF)
                TempStat = TempControlStat.TempOff;
            else
            {
                // When several range bits are set, OnTemp wins over TempHi, and TempHi wins over
                // TempLow.
                if (isStat(ts, TempStatBitDef.OnTemp))
                    TempStat = TempControlStat.OnTemp;
                else if (isStat(ts, TempStatBitDef.TempHi))
                    TempStat = TempControlStat.TempHi;
                else if (isStat(ts, TempStatBitDef.TempLow))
                    TempStat = TempControlStat.TempLow;
                else
                    TempStat = TempControlStat.Unknown;     //covers uninitalized cases never seen?
            }
        }

        /// <summary>
        /// True when any bit of the mask is set in tsb.
        /// </summary>
        private bool isStat(int tsb, TempStatBitDef tsbd)
        {
            return (tsb & (int)tsbd) != 0;
        }

        private int TempStatusBits
        {
            get
            {
                return this.Bucket[tempStatID].GetInt();
            }
        }

        private BaseOp.OpId TempOp
        {
            get
            {
                return (BaseOp.OpId)Bucket[tempOpID].GetInt();
            }
        }

        //
        //Commands
        //
        #region IOvenCameraControl Members

        public bool IsFCOInverted
        {
            get
            {
                // Bit 0x80 of the FCO status word marks the inverted state.
                return (Bucket[tempStatBitsFCOID].GetInt() & 0x80) != 0;
            }
        }

        /// <summary>
        /// Dispatches a command to the matching method. Any command not listed returns false
        /// without sending anything.
        /// </summary>
        public override bool DoCmd(TempControlCmd cmd)
        {
            switch (cmd)
            {
                case TempControlCmd.TempOff:
                    return DoTempOff();
                case TempControlCmd.TempOn:
                    return DoTempOn();
                case TempControlCmd.IsoTherm:
                    return DoIsoTherm();
                case TempControlCmd.Ramp:
                    return DoRamp();
                case TempControlCmd.FCOAir:
                    return DoFCOOpt(TempFCOOpt.AirOn);
                case TempControlCmd.FCOGas:
                    return DoFCOOpt(TempFCOOpt.GasOn);
                case TempControlCmd.FCOLN2:
                    return DoFCOOpt(TempFCOOpt.LN2On);
                case TempControlCmd.FCOLN2Air:
                    return DoFCOOpt(TempFCOOpt.LN2Air);
                case TempControlCmd.FCOLN2Gas:
                    return DoFCOOpt(TempFCOOpt.LN2Gas);
                case TempControlCmd.FCOLightToggle:
                    return DoOvenLightToggle();
                case TempControlCmd.LN2FillToggle:
                    return DoLN2FillToggle();
                case TempControlCmd.LN2RapidToggle:
                    return DoLN2RapidCoolToggle();
                case TempControlCmd.CircToggle:
                    return DoCirculatorToggle();
            }

            return false;
        }

        /// <summary>
        /// Focus direction and light state travel as the integer argument of TEMP_ACCY. Focus uses
        /// 1, 2 and 0 for stop. The camera light passes CameraLightCmd from the base class.
        /// </summary>
        public bool DoCmd(TempCameraCmd cmd)
        {
            switch (cmd)
            {
                case TempCameraCmd.FocC:
                    return DoTempAccy(TempAccyDevice.FCOCamFocus, 1);
                case TempCameraCmd.FocW:
                    return DoTempAccy(TempAccyDevice.FCOCamFocus, 2);
                case TempCameraCmd.FocStop:
                    return DoTempAccy(TempAccyDevice.FCOCamFocus, 0);
                case TempCameraCmd.LightCam:
                    return DoTempAccy(TempAccyDevice.FCOCamLight, CameraLightCmd);
                case TempCameraCmd.LightOn:
                    return DoTempAccy(TempAccyDevice.FCOLight, 1);
                case TempCameraCmd.LightOff:
                    return DoTempAccy(TempAccyDevice.FCOLight, 0);
            }
            return false;
        }

        /// <summary>
        /// Replaces the FCO option in the options word. For example, TempOpt 0x10060 &amp; ~0x1009F
        /// leaves 0x60, and the option value is then ORed in. DoTempOn clears the same mask from
        /// TempOpt and ORs the rest in again, so the new option is what remains in the masked bits.
        /// </summary>
        public bool DoFCOOpt(TempFCOOpt fcoOpt)
        {
            int flags = TempOpt;
            flags &= ~0x1009F;   //clear FCO_OPTIONS bits, cfault condenser off/disable
            flags |= (int)fcoOpt;

            // The three LN2 modes also set the fill bit 0x20.
            if (fcoOpt == TempFCOOpt.LN2On || fcoOpt == TempFCOOpt.LN2Air || fcoOpt == TempFCOOpt.LN2Gas)
                flags |= 0x20;

            return DoTempOn(flags, SetPtCmd);
        }

        public bool DoTempOn()
        {
            // Sends flag value 2 at the current SetPtCmd. The overload adds the current options
            // outside the cleared mask.
            return DoTempOn(2, SetPtCmd);
        }

        /// <summary>
        /// Sends TEMP_STANDBY with the merged flags, 1u &lt;&lt; 24 and the setpoint narrowed to
        /// float. For example, TempOpt 0x10060 with flags 2 becomes 0x60 | 2 = 0x62.
        /// </summary>
        public bool DoTempOn(int flags, double tempCmd)
        {
            int extFlags = TempOpt;
            extFlags &= ~0x1009F;   //clear FCO_OPTIONS bits, cfault condenser off/disable
            flags |= extFlags;

            return tart.SetCmdOp(BaseOp.OpId.TEMP_STANDBY, new UVar(flags),
                                    new UVar(1u << 24), new UVar((float)tempCmd));
        }

        /// <summary>
        /// The fill bit is kept only when LN2Stat comes after Off in the LN2Status declaration
        /// order. The decision therefore depends on that enum's order.
        /// </summary>
        public bool DoTempOff()
        {
            int flags = TempOpt;
            flags &= ~0x1009F;   //clear FCO_OPTIONS bits, cfault condenser off/disable
            flags |= 0x81;                      //disablecond and just turn off
            if ((int)LN2Stat > (int)LN2Status.Off)
                flags |= 0x20;                  //fill flag

            return DoTempOff((uint)flags);
        }

        public bool DoTempOff(uint flags)
        {
            // onTempOpChng maps this opcode to TempControlOp.Off once the instrument reports it.
            return tart.SetCmdOp(BaseOp.OpId.TEMP_SOAK_COND_OFF, new UVar(flags));
        }

        public bool DoOvenLightToggle()
        {
            // Reads the current light state and sends the opposite camera command, LightOn or
            // LightOff.
            return DoCmd(OvenLightOn ? TempCameraCmd.LightOff : TempCameraCmd.LightOn);
        }

        /// <summary>
        /// Whether to clear or set bit 0x20 depends on LN2Stat, not on bit 0x20 of TempOpt, which
        /// is the bit IsTempCmdChecked reports for this command.
        /// </summary>
        public bool DoLN2FillToggle()
        {
            bool filling = (int)LN2Stat > (int)LN2Status.Off;
            int flags = TempOpt;
            if (filling)
                flags &= ~0x20;
            else
                flags |= 0x20;

            return DoTempFlag(flags);
        }

        /// <summary>
        /// Flips bit 0x40 of the current options word. All other option bits are kept.
        /// </summary>
        public bool DoLN2RapidCoolToggle()
        {
            int flags = TempOpt;
            if ((flags & 0x40) != 0)
                flags &= ~0x40;
            else
                flags |= 0x40;

            return DoTempFlag(flags);
        }

        public bool DoIsoTherm()
        {
            return DoIsoTherm(SetPtCmd, 0);
        }

        /// <summary>
        /// Sends ISOTHERM with the constant 0x01010000u, and the setpoint and hold time narrowed to
        /// float. The single-argument and parameterless overloads pass a hold time of 0.
        /// </summary>
        public bool DoIsoTherm(double tempCmd, double isoTime)
        {
            return tart.SetCmdOp(BaseOp.OpId.ISOTHERM, new UVar(0x01010000u),
                new UVar((float)tempCmd), new UVar((float)isoTime));
        }

        public bool DoIsoTherm(double tempCmd)
        {
            return DoIsoTherm(tempCmd, 0);
        }

        public bool DoRamp()
        {
            // Ramps toward SetPtCmd with max time 0 and the current RampCmd rate.
            return DoRamp(SetPtCmd, 0, RampCmd);
        }

        public bool DoRamp(double endTemp, double maxTime, double rampRate)
        {
            // Same shape as DoIsoTherm, but with constant 0x01010100u and a rate argument added.
            return tart.SetCmdOp(BaseOp.OpId.RAMP_TEMP, new UVar(0x01010100u), new UVar((float)endTemp),
                        new UVar((float)maxTime), new UVar((float)rampRate));
        }

        /// <summary>
        /// Adds 0x010000 and the outer-loop source shifted left by 8 to the given flags. For
        /// example, flags 0x20 with OuterLoopCntrl reading 3 gives 0x20 | 0x10000 | 0x300 =
        /// 0x10320.
        /// </summary>
        public bool DoTempFlag(int flags)
        {
            int liqHtr = (int)OuterLoopCntrl << 8;
            flags |= 0x010000 | liqHtr;      //flag to turnon control loop + outerloopbits

            return tart.SetCmdOp(BaseOp.OpId.TEMP_EXT_CMD, new UVar(flags));
        }

        public bool DoTempAccy(TempAccyDevice dev, int ival)
        {
            return tart.SetCmdOp(BaseOp.OpId.TEMP_ACCY, new UVar((int)dev), new UVar(ival));
        }

        /// <summary>
        /// Like DoTempFlag(0), but it sends the given source instead of the stored one and does not
        /// write it to the bucket. For example, a source of 2 sends 0x10200.
        /// </summary>
        public bool DoTempSrc(TempOuterLoopCntrl tempSrc)
        {
            int liqHtr = (int)tempSrc << 8;
            liqHtr |= 0x010000;      //flag to turnon control loop

            return tart.SetCmdOp(BaseOp.OpId.TEMP_EXT_CMD, new UVar(liqHtr));
        }

        public bool DoCirculatorToggle()
        {
            // DoTempFlag ORs the current loop source into bits 8 and up, so with a source of 0 the
            // word sent is 0x10B00.
            return DoTempFlag(0x0b00);
        }

        /// <summary>
        /// Reports whether a command should show as active. TempOn counts as checked whenever
        /// TempCmdOp is anything but Off, Unknown included. The LN2 toggles read bits 0x20 and 0x40
        /// of the options word.
        /// </summary>
        public override bool IsTempCmdChecked(TempControlCmd cmd)
        {
            switch (cmd)
            {
                case TempControlCmd.TempOn:
                    return TempCmdOp != TempControlOp.Off;
                case TempControlCmd.TempOff:
                    return TempFCOOption == TempFCOOpt.Disable;
                case TempControlCmd.FCOAir:
                    return TempFCOOption == TempFCOOpt.AirOn;
                case TempControlCmd.FCOGas:
                    return TempFCOOption == TempFCOOpt.GasOn;
                case TempControlCmd.FCOLN2:
                    return TempFCOOption == TempFCOOpt.LN2On;
                case TempControlCmd.FCOLN2Air:
                    return TempFCOOption == TempFCOOpt.LN2Air;
                case TempControlCmd.FCOLN2Gas:
                    return TempFCOOption == TempFCOOpt.LN2Gas;
                case TempControlCmd.LN2FillToggle:
                    return (TempOpt & 0x20) != 0;
                case TempControlCmd.LN2RapidToggle:
                    return (TempOpt & 0x40) != 0;
                case TempControlCmd.CircToggle:
                    return TempDeviceBase == TempDeviceID.Bath;
                case TempControlCmd.FCOLightToggle:
                    return OvenLightOn;
            }
            return false;
        }

        /// <summary>
        /// Chooses a command set from the device id, then searches it linearly. TempOn and TempOff
        /// are in every set, so they are enabled for any device.
        /// </summary>
        public bool IsTempCmdEnabled(TempControlCmd cmdCheck)
        {
            TempControlCmd[] allowedCmds;

            switch (TempDeviceBase)
            {
                case TempDeviceID.Oven:
                    allowedCmds = LN2Enabled ? fcoLN2Cmds : fcoCmds;
                    break;
                case TempDeviceID.Bath:
                    allowedCmds = circCmds;
                    break;
                case TempDeviceID.Peltier:
                case TempDeviceID.EHP:
                default:
                    allowedCmds = peltierCmds;
                    break;
            }

            foreach (TempControlCmd cmd in allowedCmds)
            {
                if (cmd == cmdCheck)
                    return true;
            }

            return false;
        }

        #endregion

        #region ITartInstrControlBase Members

        /// <summary>
        /// Explicit implementations that only forward to the base class, so these interface members
        /// are reached through an ITartInstrControlBase reference.
        /// </summary>
        void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket)
        {
            base.MergeOptions(destBucket);
        }

        InstrumentType ITartInstrControlBase.InstrType
        {
            get
            {
                return base.InstrType;
            }
        }
        bool ITartInstrControlBase.IsOptionScalar(Guid id)
        {
            return base.IsOptionScalar(id);
        }

        #endregion

        /// <summary>
        /// Exposes the dictionary built in initScalars. It is null until initScalars has run.
        /// </summary>
        public TartValueScalarDictionary TartScalarDic
        {
            get
            {
                return tvsd;
            }
        }
        
        public ISuperTartDB Tart { get { return tart; } }
    }
}
