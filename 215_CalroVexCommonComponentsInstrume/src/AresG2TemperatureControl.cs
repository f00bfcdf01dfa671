/*
 * Connects the ARES-G2 instrument's temperature control to the shared temperature-control base.
 * Construction registers TOC definitions in a TartValueScalarDictionary, and change handlers on
 * the status, standby set point and operation-mode definitions turn the raw words into TempDevice,
 * TempStat, SetPtCmd and TempCmdOp. Commands pack the current option word, set point and rates
 * into UV arrays and send them through tart.SetCmdOp. Property getters decode bit fields straight
 * from the shared Bucket. The initFlag field keeps handlers idle until initScalars has appended
 * every definition.
 */
using System;
using System.Collections.Generic;

using CalroVex.AresLink.TartDBWrapper;

using UV = CalroVex.ISLCode.UVar;
using SV = CalroVex.CommonComponents.General.SuperValue;
using SB = CalroVex.CommonComponents.General.ScalarBucket;

using CalroVex.ISLCode;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Analysis;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	/// <summary>
	/// Implements the base temperature control for this instrument and also serves the TART control
	/// and oven-camera interfaces through the same scalar dictionary.
	/// </summary>
	public sealed class AresG2TemperatureControl : TempControlBase,
		ITartInstrControlBase, IOvenCameraControl
	{
		#region enums

		/// <summary>
		/// Each member other than None is a distinct single bit, so values can be OR-ed together.
		/// </summary>
		public enum AresTempDevice
		{
			None        = 00,
			Oven        = 0x1,
			OvenLN2     = 0x2,
			Bath        = 0x4,
			Peltier     = 0x8,
			EHPLow      = 0x10,
			ELPHi       = 0x20,
			PeltierCou  = 0x40,            // Peltier Cryo heat dump'r equip'd.
		}

		public enum TempCamFocus
		{
			Stop = 0,
			In = 0x1,
			Out = 0x2,
		}

		public enum TempFlagBits
		{
			LN2					= 0x1,
			GasOn               = 0x2,
			RapidCool			= 4,
			LN2AirSwith			= 0x8,
			TempCorrOn			= 0x10,
		}

		/// <summary>
		/// SourceMask 0x1009F covers 0x1, 0x2, 0x4, 0x8, 0x10, 0x80 and 0x10000. Clearing it
		/// removes Disable and DisableEnv but keeps LN2Fill (0x20) and LN2RapidCool (0x40), so
		/// those two survive every command that rebuilds the option word.
		/// </summary>
		public enum TempOptBits
		{
			Disable             = 0x1,
			SourceMask			= 0x1009F,
			LN2Fill				= 0x20,
			LN2RapidCool		= 0x40,
			DisableEnv			= 0x80,
		}

		/// <summary>
		/// Sequential indices from 0 to 8, not bit flags.
		/// </summary>
		public enum TempSet
		{
			TempSample = 0,
			ToolUpper = 0x1,
			ToolLower = 0x2,
			FCOUpper = 0x3,
			FCOLower = 0x4,
			FCOMid = 0x5,
			OptLower1 = 0x6,
			OptLower2 = 0x7,
			OptUpper = 0x8,
		}

		#endregion

		#region fields

		/// <summary>
		/// The SuperTart of the owning AresG2Instrument; every command in this class is sent
		/// through it.
		/// </summary>
		private readonly ISuperTartDB tart;

		/// <summary>
		/// Maps each registered TocDef to its scalar id. It is rebuilt on each initScalars call,
		/// and mergeTocDefOptions reads it.
		/// </summary>
		private TartValueScalarDictionary tvsd;

		/// <summary>
		/// onTempOpChng and updateTempStatus return early while this is false, so they act only
		/// after every scalar below has been appended.
		/// </summary>
		private bool initFlag;

		// not used here; but rather by public interface - but just mirror them here anyway:
		private readonly List<Guid> optionScalarSet = new List<Guid>();

		// defs pulled from AresG2Instrument
		private readonly TocDef[] tdStat = new TocDef[] {
			TocDef.StatBitsLower,			//TOC_ByteStatBitsLower	2800
			TocDef.StatBitsLowerExt,		//TOC_ByteStatBitsLowerExt	5514
			TocDef.TempOLoopSourceID,       //TOC_ByteTempOLoopSourceID 2869
			TocDef.OvenLN2ID				//TOC_ByteOvenLN2ID			5552
		};

		/// <summary>
		/// Appended without a change handler, so changes here do not recompute status.
		/// </summary>
		private readonly TocDef[] tds = new TocDef[] {
			TocDef.eConnPerfOptionType,		// 2835 TOC_ByteEConnPerfOptionType
			TocDef.UserHiTempLim,			// 2858
			TocDef.PeltierCtrlMode,			// 2855
			TocDef.UseSampleTempLim,		// 2856 TOC_ByteUseSampleTempLim
			TocDef.SampleTempHiLim,			// 2857 TOC_ByteSampleTempHiLim
			TocDef.ThermocoupleGrp0,		// 2815 TOC_FloatThermocoupleGrp0
			TocDef.ThermocoupleGrp1			// 2816 TOC_FloatThermocoupleGrp1 Env Temp
		};

		private readonly TocDef[] tdHWOpts = new TocDef[] {
			TocDef.EXSetTempOptID,			// 5513 TOC_ByteEXSetTempOptID
			TocDef.EHPLowID,				// 2830 EHPLowID
			TocDef.TempStatBitsFCOID,		// 5543 TempStatBitsFCOID
			TocDef.TempCan140ID,			// 6600 TempCan140ID
			TocDef.LightID,					// 4138 TOC_ByteLightID
			TocDef.EnvUpperElevatorPosn,	// 2871 EnvUpperElevatorPosn
			TocDef.EnvLowerElevatorPosn,	// 2872 EnvLowerElevatorPosn
			TocDef.ExLN2SetPt,				// 5535 ExLN2SetPt
			TocDef.ExLN2SamTempPeriod,		// 5530 ExLN2SamTempPeriod
			TocDef.ExLN2BaselineTemp,		// 5542 ExLN2BaselineTemp
			TocDef.ExLN2MinAirFlowStep,		// 5561 ExLN2MinAirFlowStep
			TocDef.ExLN2MinGasFlowStep		// 5562 ExLN2MinGasFlowStep
		};

		/// <summary>
		/// Order is sample, upper tool, lower tool, FCO upper and FCO lower temperature.
		/// </summary>
		public TocDef[] tdTemps = new TocDef[] {	// get for ValueTableSource
			TocDef.SampleTemp, TocDef.ToolUpperTemp, TocDef.ToolLowerTemp,
			TocDef.FCOUpperTemp, TocDef.FCOLowerTemp
		};

		/// <summary>
		/// Only entries that tvsd holds reach optionScalarSet, and each entry is added once per
		/// occurrence in this array.
		/// </summary>
		private readonly TocDef[] tdOptions = new TocDef[] {
			TocDef.StatBitsLowerExt,		// 5514 TOC_ByteStatBitsLowerExt
			TocDef.TempOLoopSourceID,       // 2869 TOC_ByteTempOLoopSourceID
			TocDef.UserHiTempLim,			// 2858
			TocDef.StatBitsLowerExt,		// 5514 TOC_ByteStatBitsLowerExt
			TocDef.EXSetTempOptID,			// 5513 TOC_ByteEXSetTempOptID
			TocDef.EHPLowID,				// 2830 EHPLowID
			TocDef.TempStatBitsFCOID		// 5543 TempStatBitsFCOID
		};

		/// <summary>
		/// Bucket keys used by the getters below. Each key comes from a definition that initScalars
		/// appends, and the getters cast the entry to SV or ValueList without a null check.
		/// </summary>
		private readonly Guid tempStatbitsLower = TartScalar.toGuid(TocDef.StatBitsLowerExt);//5514
		private readonly Guid tempOLoopSourceID = TartScalar.toGuid(TocDef.TempOLoopSourceID);//2869
		private readonly Guid tempOvenLN2ID = TartScalar.toGuid(TocDef.OvenLN2ID);//5552
		private readonly Guid tempOptID = TartScalar.toGuid(TocDef.EHPLowID);//2830
		private readonly Guid tempCan140ID = TartScalar.toGuid(TocDef.LightID);//4138
		private readonly Guid tempStatID = TartScalar.toGuid(TocDef.StatBitsLower);//2800
		private readonly Guid tempOpID = TartScalar.toGuid(TocDef.SetTempOpMode);//2801
		private readonly Guid tempStatBitsFCOID = TartScalar.toGuid(TocDef.TempStatBitsFCOID);//5543

		/// <summary>
		/// Command sets that IsTempCmdEnabled picks by device; fcoLN2Cmds is fcoCmds plus five LN2
		/// commands.
		/// </summary>
		private readonly TempControlCmd[] fcoCmds = new TempControlCmd[] {
			TempControlCmd.TempOn, TempControlCmd.TempOff, TempControlCmd.FCOAir,
			TempControlCmd.FCOGas, TempControlCmd.FCOLightToggle
		};

		private readonly TempControlCmd[] fcoLN2Cmds = new TempControlCmd[] {
			TempControlCmd.TempOn, TempControlCmd.TempOff, TempControlCmd.FCOAir,
			TempControlCmd.FCOGas, TempControlCmd.FCOLightToggle, TempControlCmd.FCOLN2,
			TempControlCmd.FCOLN2Air, TempControlCmd.FCOLN2Gas, TempControlCmd.LN2FillToggle,
			TempControlCmd.LN2RapidToggle
		};

		/// <summary>
		/// circCmds and peltierCmds hold the same three commands.
		/// </summary>
		private readonly TempControlCmd[] circCmds = new TempControlCmd[] {
			TempControlCmd.TempOn, TempControlCmd.TempOff, TempControlCmd.CircToggle
		};

		private readonly TempControlCmd[] peltierCmds = new TempControlCmd[] {
			TempControlCmd.TempOn, TempControlCmd.TempOff, TempControlCmd.CircToggle
		};

		#endregion

		#region ctor/init

		/// <summary>
		/// instr must be an AresG2Instrument. Any other type makes the as-cast yield null, and the
		/// member access then throws. prefs is set before initScalars runs.
		/// </summary>
		public AresG2TemperatureControl(IInstrument instr) : base(instr)
		{
			this.tart = (instr as AresG2Instrument).SuperTart;
			this.prefs = (instr as AresG2Instrument).Prefs;
			initScalars();
            
		}

		/// <summary>
		/// Order matters here. base.initScalars runs first, then scalars and handlers are appended,
		/// then mergeTocDefOptions runs, because it only takes definitions already in tvsd.
		/// initFlag is set last so handlers fired during registration do nothing.
		/// </summary>
		protected override void initScalars()
		{
			base.initScalars();

			tvsd = new TartValueScalarDictionary(this);

			AddBucket(TartScalarIds.TemperaturePanelStatus);
			AddBucket(TartScalarIds.TemperaturePanelStatus2);

			tvsd.AppendScalar(TocDef.SetSamTempPt,            // 2804 SetSamTempPt
				TartScalarIds.TempCntrlSampleTempG, null, false);

			tvsd.AppendScalar(TocDef.TotalSetPt,              // 2802 TotalSetPt
				TartScalarIds.TempCntrlSetPtTempG, null, false);

			tvsd.AppendScalar(TocDef.UserHiTempLim,			// 2858
				RheologyScalarIds.ControlUserTempLimit, null, true);

			tvsd.AppendScalar(TocDef.EnvUpperElevatorPosn,	// 2871
				Guid.Empty, null, true);

			tvsd.AppendScalar(TocDef.EnvLowerElevatorPosn,	// 2872
				Guid.Empty, null, true);

			tvsd.AppendScalar(TocDef.SetTempPos,			// 2870
				Guid.Empty, null, true);

			tvsd.AppendScalar(TocDef.CameraLightID,			// 2794
				ScalarIds.TempCntrlCameraLightG, null, false);

			// for Quartz Keys
			tvsd.AppendScalar(TocDef.RunID);

			// do registered handlers
			tvsd.AppendScalar(TocDef.STSetPt, this.onTempStandByChng);//2859
			// STSetPt changes copy the new value into SetPtCmd, and SetTempOpMode changes are
			// mapped to TempCmdOp.
			tvsd.AppendScalar(TocDef.SetTempOpMode, this.onTempOpChng);//2801

			// The power bits updateTempStatus reads with the status.
			Tart.TartDic.Add(TocDef.StatBitsHighR, true);
			// The temperature correction mode the offsets' options read (TempOffsetHelper.IsRev2), where the firmware has it.
			if (Tart.HasTocDef(TocDef.toc_TempCorrAutoMode))
				Tart.TartDic.Add(TocDef.toc_TempCorrAutoMode, true);
			// The legacy tables' PRT status and start bits the offsets' migration reads (TempOffsetHelper.getEnablePRT), where the firmware has them.
			foreach (TocDef td in new[] { TocDef.toc_PRTStat1, TocDef.toc_PRTStat2, TocDef.toc_PRTStat3, TocDef.toc_PRTStat4, TocDef.toc_PRTStat5, TocDef.toc_EnableSlaveMeasure })
				if (Tart.HasTocDef(td))
					Tart.TartDic.Add(td, true);
			// All four status definitions share one handler, so a change in any of them recomputes
			// the whole status.
			foreach (TocDef td in tdStat)
				tvsd.AppendScalar(td, this.onTempStatusChng);

			foreach (TocDef td in tdHWOpts)
				tvsd.AppendScalar(td);

			foreach (TocDef td in tds)
				tvsd.AppendScalar(td);

			foreach (TocDef td in tdTemps)
				tvsd.AppendScalar(td);

			mergeTocDefOptions(tdOptions);

			initFlag = true;
		}

		public override List<Guid> OptionScalarSet
		{
			get { return this.optionScalarSet; }
		}

		#region util

		/// <summary>
		/// Adds the scalar id that tvsd maps for each definition, silently skipping definitions
		/// that were never appended.
		/// </summary>
		private void mergeTocDefOptions(TocDef[] tdsIn)
		{
			foreach (TocDef td in tdsIn)
				if (tvsd.ContainsKey(td))
					optionScalarSet.Add(tvsd[td]);
		}

		#endregion

		#endregion

		#region registered-event handlers

		// watch trigger for TempStatus
		private void onTempStatusChng(ITartWrap tw, TocDef tdChng)
		{
			updateTempStatus();
		}

		// watch for TempStandBy trigger
		private void onTempStandByChng(ITartWrap tw, TocDef tdChng)
		{
			// The value is read as a double from tart.TartDic. It becomes SetPtCmd, the default
			// set point for DoTempOn, DoFCOOpt, DoIsoTherm and DoRamp.
			Double newSp = tart.TartDic[tdChng].GetDouble();
			SetPtCmd = newSp;
		}

		/// <summary>
		/// Reads the op id from the Bucket, not from the trigger. Own and TempOff map to Off,
		/// TempStandBy and TempUpdate both map to StandBy, and any other id maps to Unknown.
		/// </summary>
		private void onTempOpChng(ITartWrap tw, TocDef tdChng)
		{
			if (initFlag == false)
				return;

			TempControlOp tgtOp;

			switch (TempOp)
			{
				case BaseOp.OpId.Own:
				case BaseOp.OpId.TempOff:
				{
					tgtOp = TempControlOp.Off;

					break;
				}

				case BaseOp.OpId.TempStandBy:
				{
					tgtOp = TempControlOp.StandBy;

					break;
				}

				case BaseOp.OpId.TempUpdate:
				{
					tgtOp = TempControlOp.StandBy;

					break;
				}

				case BaseOp.OpId.Isotherm:
				{
					tgtOp = TempControlOp.IsoTherm;

					break;
				}

				case BaseOp.OpId.Ramp:
				{
					tgtOp = TempControlOp.Ramp;
	
					break;
				}

				default:
				{
					tgtOp = TempControlOp.Unknown;

					break;
				}
			}

			TempCmdOp = tgtOp;
		}
		#endregion

		/// <summary>
		/// Bath, Peltier, PeltierCou and EHP map one to one. Oven is refined by the FCO option.
		/// NoChng and any other id or option give Unknown.
		/// </summary>
		private TempDeviceType getTempDeviceType(TempDeviceID id, TempFCOOpt fcoOpt)
		{
			TempDeviceType retVal;

			switch (id)
			{
				case TempDeviceID.Bath:
				{
					retVal = TempDeviceType.Bath;

					break;
				}

				case TempDeviceID.Peltier:
				{
					retVal = TempDeviceType.Peltier;

					break;
				}

				case TempDeviceID.PeltierCou:
				{
					retVal = TempDeviceType.PeltierCou;

					break;
				}

				case TempDeviceID.EHP:
				{
					retVal = TempDeviceType.EHP;

					break;
				}

				case TempDeviceID.Oven:
				{
					switch (fcoOpt)
					{
						case TempFCOOpt.Disable:
						{
							retVal = TempDeviceType.OvenOff;

							break;
						}

						case TempFCOOpt.AirOn:
						{
							retVal = TempDeviceType.OvenAir;

							break;
						}

						case TempFCOOpt.GasOn:
						{
							retVal = TempDeviceType.OvenGas;

							break;
						}

						case TempFCOOpt.LN2On:
						{
							retVal = TempDeviceType.OvenLN2;

							break;
						}

						case TempFCOOpt.LN2Air:
						{
							retVal = TempDeviceType.OvenLN2Air;

							break;
						}

						case TempFCOOpt.LN2Gas:
						{
							retVal = TempDeviceType.OvenLN2Gas;

							break;
						}

						case TempFCOOpt.NoChng:
						{
							retVal = TempDeviceType.Unknown;

							break;
						}

						default:
						{
							retVal = TempDeviceType.Unknown;

							break;
						}
					}
					break;
				}

				default:
				{
					retVal = TempDeviceType.Unknown;

					break;
				}
			}

			return retVal;
		}

		public TempDeviceID TempDeviceBase
		{
			// The whole StatBitsLowerExt word is cast to TempDeviceID with no masking.
			get { return (TempDeviceID)((SV)Bucket[tempStatbitsLower]).GetInt(); }
		}

		/// <summary>
		/// The setter writes the local scalar first, then calls DoTempFlag(0), which reads this
		/// property back into bits 8 to 15. For example, value 3 sends 0x10000 | 0x300 = 0x10300,
		/// so the order of these two steps matters.
		/// </summary>
		public TempOuterLoopCntrl OuterLoopCntrl
		{
			get
			{
				SV sv = Bucket[tempOLoopSourceID] as SV;
				Int32 iVal = sv.GetInt();
				return (TempOuterLoopCntrl)iVal;
			}
			set
			{
				SuperValue sv = Bucket[tempOLoopSourceID] as SuperValue;
				sv.SetValue((Int32)value);
				DoTempFlag(0);
			}
		}

		/// <summary>
		/// When true, IsTempCmdEnabled offers the LN2 commands for an oven.
		/// </summary>
		public bool LN2Enabled
		{
			get
			{
				switch (this.LN2Opt)
				{
					case OvenLN2Opt.AresG2LN2:
					case OvenLN2Opt.AresLN2:
					case OvenLN2Opt.AresChiller:
					{
						return true;
					}

					default:
					{
						return false;
					}
				}
			}
		}

		/// <summary>
		/// Keeps only the low three bits of the OvenLN2ID word; for example, 0x4A &amp; 7 = 2.
		/// </summary>
		public override OvenLN2Opt LN2Opt
		{
			get
			{
				Int32 ilo = (Bucket[tempOvenLN2ID] as SV).GetInt();
				return (OvenLN2Opt)(ilo & 7);
			}
		}

		private Int32 TempOpt
		{
			get { return ((SV)Bucket[tempOptID]).GetInt(); }
		}

		/// <summary>
		/// Bits 8 to 12 of the status word; for example, 0x0300 gives option 3.
		/// </summary>
		public TempFCOOpt TempFCOOption
		{
			get
			{
				Int32 iVal = TempStatusBits;
				Int32 fcoSel = (iVal & 0x1F00) >> 8;
				return (TempFCOOpt)fcoSel;
			}
		}

		/// <summary>
		/// Returns false for any non-FCO device, whatever the OvenClosed bit says.
		/// </summary>
		public bool IsFCOClosed
		{
			get
			{
				if (this.IsFCO)
					return isStat(TempStatusBits, TempStatBitDef.OvenClosed);
					else return (false);
			}
		}

		/// <summary>
		/// Only JWSphere instruments can report immersion, and only when the upper tool temperature
		/// reads above -300.0.
		/// </summary>
		public override bool IsFCOImmersion
		{
			get
			{
				bool retVal = false;

				if (this.InstrType == InstrumentType.JWSphere)
				{
					double d = ((SV)Tart.TartDic.GetTV(TocDef.ToolUpperTemp)).GetDouble();
					if (d > -300.0)
						retVal = true;
				}

				return retVal;
			}
		}

		/// <summary>
		/// Only an exact 1 in element 0 counts as on.
		/// </summary>
		public bool OvenLightOn
		{
			get { return (Bucket[tempCan140ID] as ValueList).GetInt(0) == 1; }
		}

		/// <summary>
		/// Checks run in this order: a None option gives Disabled before any error bits are read;
		/// then either bit of 0x60 gives Error; then bits 14 and 15 select the state, with bit 0x80
		/// picking the rapid-cool variant. For example, 0x8081 has option bits 1; if that is not
		/// None, (0x8081 &amp; 0xC000) &gt;&gt; 14 = 2 and bit 0x80 is set, giving AirRapidCool.
		/// </summary>
		public override LN2Status LN2Stat
		{
			get
			{
				Int32 ilo = (Bucket[tempOvenLN2ID] as SV).GetInt(); 
				OvenLN2Opt opt = (OvenLN2Opt)(ilo & 7);
				if (opt == OvenLN2Opt.None)
					return LN2Status.Disabled;
					
					else if ((ilo & 0x60) != 0)
						return LN2Status.Error;                             

				Int32 lnStat = (ilo & 0xC000) >> 14;

				switch (lnStat)
				{
					case 0:
					{
						return LN2Status.Off;
					}

					case 0x1:
					{
						return (ilo & 0x80) == 0x80 ?
							LN2Status.RapidCool : LN2Status.FillOn;                                  
					}

					case 0x2:
					{
						return (ilo & 0x80) == 0x80 ? LN2Status.AirRapidCool : LN2Status.FillOn;
					}

					case 0x3:
					{
						return (ilo & 0x80) == 0x80 ? LN2Status.GasRapidCool : LN2Status.FillOn;
					}

					default:
					{
						return (LN2Status.Error);
					}
				}
			}
		}

		/// <summary>
		/// PPSample instruments use status bits 8 to 12 directly as a TempDeviceType; other
		/// instruments go through getTempDeviceType.
		/// </summary>
		private void updateTempStatus()
		{
			if (initFlag == false)
				return;

			Int32 iVal = TempStatusBits;

            if (InstrType == InstrumentType.PPSample)
                TempDevice = (TempDeviceType)((iVal & 0x1F00) >> 8);
            else
                TempDevice = getTempDeviceType(TempDeviceBase, TempFCOOption);

			// StatBitsHighR is read from Tart.TartDic, which is why initScalars adds it there.
			Int32 iVal2 = ((SV)Tart.TartDic.GetTV(TocDef.StatBitsHighR)).GetInt();
			bool pwrOff = (iVal2 & 4096) == 4096;

			// Priority runs power off (bit 4096), then the error bit, then an open FCO oven, then
			// no or unknown device or OvenOff, then op Own. Only after all of those do OnTemp,
			// TempHi and TempLow apply, checked in that order.
			if (pwrOff)
				TempStat = TempControlStat.TempPwrOff;
				else if (isStat(iVal, TempStatBitDef.Error))                                     
					TempStat = TempControlStat.Error;
				else if ((isStat(iVal, TempStatBitDef.OvenClosed) == false) && IsFCO)                  
					TempStat = TempControlStat.OvenOpened;
				else if (TempDevice == TempDeviceType.None ||
					TempDevice == TempDeviceType.Unknown ||
					TempDevice == TempDeviceType.OvenOff)
					TempStat = TempControlStat.TempOff;
				else if (TempOp == BaseOp.OpId.Own)
					TempStat = TempControlStat.TempOff;
				else
				{
					if (isStat(iVal, TempStatBitDef.OnTemp))
						TempStat = TempControlStat.OnTemp;
					else if (isStat(iVal, TempStatBitDef.TempHi))
						TempStat = TempControlStat.TempHi;
					else if (isStat(iVal, TempStatBitDef.TempLow))
						TempStat = TempControlStat.TempLow;
					else
						TempStat = TempControlStat.Unknown;
				}
		}

		/// <summary>
		/// True when any bit of the definition is set in the word.
		/// </summary>
		private bool isStat(Int32 tsb, TempStatBitDef tsbd)
		{
			return ((tsb & (Int32)tsbd) != 0);
		}

		private int TempStatusBits
		{
			get { return ((SV)Bucket[tempStatID]).GetInt(); }
		}

		private BaseOp.OpId TempOp
		{
			get { return (BaseOp.OpId)((SV)Bucket[tempOpID]).GetInt(); }
		}

		/// <summary>
		/// Bit 0x80 of the FCO status word.
		/// </summary>
		public bool IsFCOInverted
		{
			get { return (((SV)Bucket[tempStatBitsFCOID]).GetInt() & 0x80) != 0; }
		}

		/// <summary>
		/// Unknown and unlisted commands return false without sending anything.
		/// </summary>
		public override bool DoCmd(TempControlCmd cmd)
		{
			switch (cmd)
			{
				case TempControlCmd.TempOff:                       			return DoTempOff();
				case TempControlCmd.TempOn:                        			return DoTempOn();
				case TempControlCmd.IsoTherm:                      			return DoIsoTherm();
				case TempControlCmd.Ramp:                          			return DoRamp();
				case TempControlCmd.FCOAir:                        			return DoFCOOpt(TempFCOOpt.AirOn);
				case TempControlCmd.FCOGas:                        			return DoFCOOpt(TempFCOOpt.GasOn);
				case TempControlCmd.FCOLN2:                        			return DoFCOOpt(TempFCOOpt.LN2On);
				case TempControlCmd.FCOLN2Air:                     			return DoFCOOpt(TempFCOOpt.LN2Air);
				case TempControlCmd.FCOLN2Gas:                     			return DoFCOOpt(TempFCOOpt.LN2Gas);
				case TempControlCmd.FCOLightToggle:                			return DoOvenLightToggle();
				case TempControlCmd.LN2FillToggle:                 		   	return DoLN2FillToggle();
				case TempControlCmd.LN2RapidToggle:                		   	return DoLN2RapidCoolToggle();
				case TempControlCmd.CircToggle:                    			return DoCirculatorToggle();

				case TempControlCmd.Unknown:                                break;
				default: break;
			}

			return false;
		}

		/// <summary>
		/// ToggleLight sends the base class's CameraLightCmd value as is.
		/// </summary>
		public bool DoCmd(TempCameraCmd cmd)
		{
			switch(cmd)
			{
				case TempCameraCmd.FocusIn:                                 return DoTempAccy(TempAccyDevice.FCOCamFocus, 0x1);
				case TempCameraCmd.FocusOut:                                return DoTempAccy(TempAccyDevice.FCOCamFocus, 0x2);
				case TempCameraCmd.FocusStop:                               return DoTempAccy(TempAccyDevice.FCOCamFocus, 0x0);
				case TempCameraCmd.ToggleLight:                             	return DoTempAccy(TempAccyDevice.FCOCamLight, this.CameraLightCmd);
				case TempCameraCmd.OvenLightOn:                      	return DoTempAccy(TempAccyDevice.FCOLight, 0x1);
				case TempCameraCmd.OvenLightOff:                     	return DoTempAccy(TempAccyDevice.FCOLight, 0x0);

				default: break;
			}
			return false;
		}

		/// <summary>
		/// Replaces the source bits with fcoOpt and adds LN2Fill for the three LN2 options. For
		/// example, a TempOpt of 0xE1 with SourceMask cleared leaves 0x60 before fcoOpt is OR-ed
		/// in.
		/// </summary>
		public bool DoFCOOpt(TempFCOOpt fcoOpt)
		{
			Int32 newOpt = TempOpt;                             
			newOpt &= ~(Int32)TempOptBits.SourceMask;
			newOpt |= (Int32)fcoOpt;

			if (fcoOpt == TempFCOOpt.LN2On ||
				fcoOpt == TempFCOOpt.LN2Air ||
				fcoOpt == TempFCOOpt.LN2Gas)
				newOpt |= (Int32)TempOptBits.LN2Fill;

			return DoTempOn(newOpt, SetPtCmd);
		}

		/// <summary>
		/// Sends flag 0x2 with the current SetPtCmd.
		/// </summary>
		public bool DoTempOn()
		{
			return DoTempOn(0x2, SetPtCmd);
		}

		/// <summary>
		/// The caller's flags are OR-ed with the current option bits outside SourceMask, so LN2Fill
		/// and LN2RapidCool persist. The set point is narrowed to Single, and the whole command is
		/// sent as a TempStandBy op.
		/// </summary>
		public bool DoTempOn(Int32 flags, Double tempCmd)
		{
			int newOpt = TempOpt;
			newOpt &= ~(Int32)TempOptBits.SourceMask;

			flags |= newOpt;

			UV[] paramArray = new UV[] { new UV((object)flags), new UV((UInt32)0x1 << 24), new UV((object)(Single)tempCmd) };

			return tart.SetCmdOp(BaseOp.OpId.TempStandBy, paramArray);
		}

		/// <summary>
		/// Sets Disable and DisableEnv, and re-adds LN2Fill when LN2Stat ranks above FillWaitStable
		/// in the LN2Status declaration order.
		/// </summary>
		public bool DoTempOff()
		{
			Int32 newOpt = TempOpt;
			newOpt &= ~(Int32)TempOptBits.SourceMask;
			newOpt |= (Int32)(TempOptBits.Disable | TempOptBits.DisableEnv);

			if ((int)LN2Stat > (int)LN2Status.FillWaitStable)
				newOpt |= (Int32)TempOptBits.LN2Fill;

			return DoTempOff((UInt32)newOpt);
		}

		/// <summary>
		/// Sends flags unchanged, with no merging of the current options.
		/// </summary>
		public bool DoTempOff(UInt32 flags)                       
		{
			UV[] paramArray = new UV[] { new UV(flags) };

			return tart.SetCmdOp(BaseOp.OpId.TempOff, paramArray);
		}

		public bool DoOvenLightToggle()
		{
			return DoCmd(this.OvenLightOn == false ? TempCameraCmd.OvenLightOn : TempCameraCmd.OvenLightOff);
		}

		/// <summary>
		/// Decides from LN2Stat rather than the LN2Fill bit. It then sends the whole TempOpt word,
		/// with that bit set or cleared, through DoTempFlag.
		/// </summary>
		public bool DoLN2FillToggle()
		{
			bool fillOn = ((int)this.LN2Stat > (int)LN2Status.FillWaitStable);
			int flags = TempOpt;
			if (fillOn)
				flags &= ~((int)TempOptBits.LN2Fill);
			else
				flags |= (int)TempOptBits.LN2Fill;
			
			return DoTempFlag((Int32)flags);
		}

		/// <summary>
		/// XOR flips only the rapid-cool bit.
		/// </summary>
		public bool DoLN2RapidCoolToggle()
		{
			Int32 flags = TempOpt;
			flags ^= (Int32)TempOptBits.LN2RapidCool;

			return DoTempFlag(flags);
		}

		public bool DoIsoTherm()
		{
			return DoIsoTherm(SetPtCmd, 0.0);
		}

		/// <summary>
		/// isoTime 0.0 is what the shorter overloads pass. Both temperature and time are narrowed
		/// to Single.
		/// </summary>
		public bool DoIsoTherm(Double tempCmd, Double isoTime)
		{
			UV[] paramArray = new UV[] { new UV((UInt32)0x1010000), new UV((object)(Single)tempCmd), new UV((object)(Single)isoTime) };

			return tart.SetCmdOp(BaseOp.OpId.Isotherm, paramArray);
		}

		public bool DoIsoTherm(Double tempCmd)
		{
			return DoIsoTherm(tempCmd, 0.0);
		}

		public bool DoRamp()
		{
		    // Ramps to SetPtCmd at RampCmd with no time limit, the same set point the isotherm
		    // default uses.
		    return DoRamp(SetPtCmd, 0.0, RampCmd);
		}

		/// <summary>
		/// All three values are narrowed to Single before sending.
		/// </summary>
		public bool DoRamp(Double endTemp, Double maxTime, Double rampRate)
		{
			UV[] paramArray = new UV[] { new UV((UInt32)0x1010100), new UV((object)(Single)endTemp), new UV((object)(Single)maxTime), new UV((object)(Single)rampRate) };

			return tart.SetCmdOp(BaseOp.OpId.Ramp, paramArray);
		}

		/// <summary>
		/// Places the stored outer-loop source in bits 8 to 15 and adds 0x10000. For example, flags
		/// 0x40 with source 2 gives 0x10240. Bits the caller already set in 8 to 15 are OR-ed with
		/// the source, not replaced.
		/// </summary>
		public bool DoTempFlag(Int32 flags)
		{
			Int32 overrideFlagByte = ((Int32)OuterLoopCntrl << 0x8);
			flags = flags | 0x10000 | overrideFlagByte;

			UV[] paramArray = new UV[] { new UV((object)flags) };

			return tart.SetCmdOp(BaseOp.OpId.TempUpdate, paramArray);
		}

		public bool DoTempAccy(TempAccyDevice dev, Int32 ival)
		{
			UV[] paramArray = new UV[] { new UV((object)(Int32)dev), new UV((object)ival) };

			return tart.SetCmdOp(BaseOp.OpId.TempAccy, paramArray);
		}

		/// <summary>
		/// Uses the same layout as DoTempFlag, but carries no option bits and takes the given
		/// source instead of the stored one.
		/// </summary>
		public bool DoTempSrc(TempOuterLoopCntrl tempSrc)
		{
			Int32 flags = ((Int32)tempSrc << 0x8);
			flags |= 0x10000;

			UV[] paramArray = new UV[] { new UV((object)flags) };

			return tart.SetCmdOp(BaseOp.OpId.TempUpdate, paramArray);
		}

		/// <summary>
		/// 0xB00 lands in the same byte as the outer-loop source bits that DoTempFlag OR-s in.
		/// </summary>
		public bool DoCirculatorToggle()                                  
		{
			return DoTempFlag(0xB00);
		}

		/// <summary>
		/// TempOn is checked whenever TempCmdOp is not Off. The FCO commands compare against status
		/// bits 8 to 12. The LN2 toggles read TempOpt bits.
		/// </summary>
		public override bool IsTempCmdChecked(TempControlCmd cmd)
		{
			switch (cmd)
			{
				case TempControlCmd.TempOn:
				{
					return TempCmdOp != TempControlOp.Off;
				}

				case TempControlCmd.TempOff:
				{    
					return TempFCOOption == TempFCOOpt.Disable;
				}

				case TempControlCmd.FCOAir:
				{
					return TempFCOOption == TempFCOOpt.AirOn;
				}

				case TempControlCmd.FCOGas:
				{
					return TempFCOOption == TempFCOOpt.GasOn;
				}

				case TempControlCmd.FCOLN2:
				{
					return TempFCOOption == TempFCOOpt.LN2On;
				}

				case TempControlCmd.FCOLN2Air:
				{
					return TempFCOOption == TempFCOOpt.LN2Air;
				}

				case TempControlCmd.FCOLN2Gas:
				{
					return TempFCOOption == TempFCOOpt.LN2Gas;
				}

				case TempControlCmd.LN2FillToggle:
				{
					return (TempOpt & (int)TempOptBits.LN2Fill) != 0;
				}

                case TempControlCmd.LN2RapidToggle:
                {

					return (TempOpt & (int)TempOptBits.LN2RapidCool) != 0;                            
				}

                case TempControlCmd.CircToggle:
				{
					return TempDeviceBase == TempDeviceID.Bath;
				}

                case TempControlCmd.FCOLightToggle:
				{
					return OvenLightOn;
				}

					default:
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Oven picks fcoLN2Cmds or fcoCmds depending on LN2Enabled, and Bath picks circCmds.
		/// Peltier, EHP and every other id fall through to peltierCmds, which is then searched
		/// linearly.
		/// </summary>
		public bool IsTempCmdEnabled(TempControlCmd cmdCheck)
		{
			TempControlCmd[] cmdList;

			switch (TempDeviceBase)
			{
				case TempDeviceID.Oven:     		{ cmdList = this.LN2Enabled ? this.fcoLN2Cmds : this.fcoCmds; break; }       // oven can have IC option as well
				case TempDeviceID.Bath:     		{ cmdList = this.circCmds; break; }  // circ
				case TempDeviceID.Peltier:                                           // peltier and\or EHP
				case TempDeviceID.EHP:
				default:                    		{ cmdList = this.peltierCmds; break; }
			}

			foreach (TempControlCmd cmd in cmdList)
				if (cmd == cmdCheck)
					return true;

			return false;
		}

		#region properties

		public ISuperTartDB Tart
		{
			get { return this.tart; }
		}

		public TartValueScalarDictionary TartScalarDic
		{
			get { return this.tvsd; }
		}

		/// <summary>
		/// These explicit interface members forward to the base implementation unchanged.
		/// </summary>
		InstrumentType ITartInstrControlBase.InstrType
		{
			get { return base.InstrType; }
		}

		void ITartInstrControlBase.MergeOptions(SB destBucket)
		{
			base.MergeOptions(destBucket);
		}

		bool ITartInstrControlBase.IsOptionScalar(Guid id)
		{
			return base.IsOptionScalar(id);
		}
		#endregion
	}
}
