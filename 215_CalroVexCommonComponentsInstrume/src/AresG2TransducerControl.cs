/*
 * Wraps the transducer side of an ARES-G2 family instrument around a live scalar database:
 * initScalars maps database entries into the shared Bucket and registers change handlers. Those
 * handlers keep derived state in step, such as transducer status, tare bits, power and the
 * per-direction maximum ranges. DoCmd and the public Do methods turn transducer commands into
 * operation calls on the database. Most commands are refused while a transducer operation is
 * running. Readers such as XdRange and IsAutoRangeOn decode the status integers the instrument
 * reports.
 */
using System;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.ISLCode;
using BaseOp = CalroVex.ISLCode.BaseOp;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public sealed class AresG2TransducerControl : TransducerControlBase, ITartInstrControlBase
	{
		private readonly ISuperTartDB tart = null;
		private TartValueScalarDictionary tvsd = null;
		/// <summary>
		/// Tare values smaller than this in magnitude count as "no tare", so tiny residual offsets do not set the tare
		/// bits.
		/// </summary>
		private const double minTareOffset = 1e-3;
		/// <summary>
		/// Bit masks within the TransducerTareBits scalar; onTareChange keeps each bit matching
		/// whether its tare value is non-negligible.
		/// </summary>
		public new const int tareTqBit = 1;
		public new const int tareNormBit = 2;

		/// <summary>
		/// Range codes written into ControlTransducerStatus by DoXducerRange; xdAutoRange is a
		/// separate bit that DoAutoRangeToggle flips in the same integer.
		/// </summary>
		public const int xdRangeLow = 0;
		public const int xdRangeMid = 1;
		public const int xdRangeHi = 2;
		public const int xdAutoRange = 4;

		private readonly Guid CntrlXducerDSPTorqueG =
			TartScalar.toGuid(TocDef.CntrlXducerDSPTorqueG);
		private readonly Guid CntrlXducerDSPNormalG =
			TartScalar.toGuid(TocDef.CntrlXducerDSPNormalG);
		private readonly Guid CntrlXducerRSANormalG =
			TartScalar.toGuid(TocDef.CntrlXducerRSANormalG);
		private readonly Guid BitFlagsId =
			TartScalar.toGuid(TocDef.CntrlXducerTrqBitFlagsG);

		/// <summary>
		/// tart is assigned before initScalars runs, because the handlers registered there read it.
		/// </summary>
		public AresG2TransducerControl(AresG2Instrument instr)
			: base(instr)
		{
			tart = instr.SuperTart;
			initScalars();
		}

		protected override void initScalars()
		{
			base.initScalars();
			tvsd = new TartValueScalarDictionary(this);

			tvsd.AddTartScalar(TocDef.CntrlXducerTorqueMeasG, TartScalarIds.CntrlXducerTorqueMeasG);
			tvsd.AddTartScalar(TocDef.CntrlDSPTorqueMeasG, TartScalarIds.CntrlDSPTorqueMeasG);
			tvsd.AddTartScalar(TocDef.CntrlXducerNormalMeaseG, TartScalarIds.CntrlXducerNormalMeaseG);

			// On types other than RSA_DMA, power is tracked from the ADC input scalar through
			// onXducerPowerChanged; RSA_DMA has no such feed, so power is simply taken as on.
			if (InstrType != InstrumentType.RSA_DMA)
				tvsd.AppendScalar(TocDef.CntrlAdcInputs1G, onXducerPowerChanged);
			else
				XducerPower = true;

			Bucket.Add(TartScalarIds.CntrlXducerTqMode);
			Bucket.Add(TartScalarIds.CntrlXducerNormalMode);
			Bucket.Add(TartScalarIds.TransducerTareBits);
			Bucket.Add(TartScalarIds.CntrlXducerTqModeCmd);
			Bucket.Add(TartScalarIds.CntrlXducerNormalModeCmd);
			Bucket.Add(TartScalarIds.TransducerPanelStatus);
			Bucket.Add(TartScalarIds.TransducerPanelStatus2);
			Bucket.Add(RheologyScalarIds.ControlTorqueState);
			Bucket.Add(RheologyScalarIds.ControlTorqueAutoRange);

			tvsd.AppendScalar(TocDef.ControlTransducerStatus);
			tvsd.AppendScalar(TocDef.CntrlDSPTorqueMeasG);
			tvsd.AppendScalar(TocDef.CntrlDSPStatus);
			tvsd.AppendScalar(TocDef.CntrlXducerDSPTorqueG);
			tvsd.AppendScalar(TocDef.CntrlXducerDSPNormalG);
			tvsd.AppendScalar(TocDef.CntrlXducerRSANormalG);
			tvsd.AppendScalar(TocDef.CntrlCalXducerTqZeroG);
			tvsd.AppendScalar(TocDef.CntrlCalXducerNormZeroG);
			tvsd.AppendScalar(TocDef.CntrlXducerNormModeG, onTareChange);
			tvsd.AppendScalar(TocDef.CntrlXducerTqModeG, onTareChange);
			tvsd.AppendScalar(TocDef.CntrlXducerOpG, onAcqOpChng);
			tvsd.AppendScalar(TocDef.CntrlXducerRangeCmdG);

			// RSAG2 maps the friction and motor compensation entries to the linear compliance ids;
			// every other type maps them to the shear ones.
			bool isNormalThermalCorrected = Instr.InstrumentType == InstrumentType.RSAG2;
			Guid frmId, motId;

			if (isNormalThermalCorrected)
			{
				frmId = RheologyScalarIds.SPFrtLinearCompliance;
				motId = RheologyScalarIds.SPMotorLinearCompliance;
			}
			else
			{
				frmId = RheologyScalarIds.SPFrtShearCompliance;
				motId = RheologyScalarIds.SPMotorShearCompliance;
			}

			tvsd.AddTartScalar(TocDef.CntrlSpFriCompA3G, frmId);
			tvsd.AddTartScalar(TocDef.CntrlSpMotorInertiaG, motId);

			tvsd.AppendScalar(TocDef.CntrlSpNormOffsetG);
			tvsd.AppendScalar(TocDef.CntrlSpTqOffsetG);
			tvsd.AppendScalar(TocDef.CntrlSpZeroCorrectionG);
			tvsd.AppendScalar(TocDef.CntrlSpZeroCorrection2G);
			
			tvsd.AppendScalar(TocDef.CntrlDynFreqG, TartScalarIds.DynFreqData101);
			tvsd.AppendScalar(TocDef.CntrlMotorPosG, TartScalarIds.DeltaLengthData109);
			tvsd.AppendScalar(TocDef.CntrlSpDynStrainCmdG, TartScalarIds.DynStrainCmdData144);
			tvsd.AppendScalar(TocDef.CntrlSpDynTqMagG, TartScalarIds.DynTorqueMagData146);
			tvsd.AppendScalar(TocDef.CntrlSpDynTqPhaseG, TartScalarIds.DynTorquePhaseData147);
			tvsd.AppendScalar(TocDef.CntrlSpDynStrainMagG, TartScalarIds.DynStrainMagData148);
			tvsd.AppendScalar(TocDef.CntrlSpDynStrainPhaseG, TartScalarIds.DynStrainPhaseData149);

			((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).Add(0d);
			((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).Add(0d);
			((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).Add(0d);

			// The three zeros added to CntrlXducerTqMaxG just above create slots 0, 1 and 2, which
			// OnXDucerRangeChanged then overwrites with the tension, compression and torque
			// maxima. Its SetValue calls rely on those slots existing.
			foreach (TocDef g in new TocDef[]
				{
					TocDef.CntrlXducerTqTensionMaxG,
					TocDef.CntrlXducerTqCompressMaxG,
					TocDef.CntrlXducerTqTorqueMaxG,
					TocDef.CntrlXducerNormMaxG
				})
				tvsd.AppendScalar(g, OnXDucerRangeChanged);

			tvsd.AppendScalar(TocDef.CntrlXducerTrqBitFlagsG);
		}

		private void transducerAutoRangeChng(object sender, SuperValueChangedEventArgs e)
		{
			DoCmd(XDucerCommand.DoAutoRangeToggle);
		}

		/// <summary>
		/// Maps the current transducer operation to a display status; no operation (Null) is
		/// reported as OUT_OF_RANGE, and any unlisted operation as UNDEFINED.
		/// </summary>
		private void onAcqOpChng(ITartWrap tw, TocDef tdChng)
		{
			switch (XducerOp)
			{
				case BaseOp.OpId.ctOrqOn:
					XducerStatus = XDucerStatusDef.ZERO;
					break;
				case BaseOp.OpId.ctOrqStop:
					XducerStatus = XDucerStatusDef.OFF;
					break;
				case BaseOp.OpId.ctOrqCal:
					XducerStatus = XDucerStatusDef.CALIB;
					break;
				case BaseOp.OpId.ctOrqTareHold:
					XducerStatus = XDucerStatusDef.TARE;
					break;
				case BaseOp.OpId.ctOrqSetZero:
					XducerStatus = XDucerStatusDef.TARE_GAP;
					break;
				case BaseOp.OpId.Null:
					XducerStatus = XDucerStatusDef.OUT_OF_RANGE;
					break;
				default:
					XducerStatus = XDucerStatusDef.UNDEFINED;
					break;
			}
		}


		/// <summary>
		/// Only one of the two branches matches a given change, so the other tare bit is kept.
		/// Example: the torque tare value changes to 0.0005, which is below 1e-3, so bit 1 is
		/// cleared; a value of 0.002 sets it instead.
		/// </summary>
		private void onTareChange(ITartWrap tw, TocDef tdChng)
		{
			double dVal = TartScalar.GetScalar(tdChng, Bucket).GetDouble();
			int iVal = Bucket[TartScalarIds.TransducerTareBits].GetInt();

			if (tdChng == TocDef.CntrlXducerTqModeG)
			{
				if (Math.Abs(dVal) < minTareOffset)
					iVal &= ~tareTqBit;
				else
					iVal |= tareTqBit;
			}

			if (tdChng == TocDef.CntrlXducerNormModeG)
			{
				if (Math.Abs(dVal) < minTareOffset)
					iVal &= ~tareNormBit;
				else
					iVal |= tareNormBit;
			}

			Bucket[TartScalarIds.TransducerTareBits].SetValue(iVal);
		}

		private void onXducerPowerChanged(ITartWrap tw, TocDef tdChng)
		{
			// The standard dictionary handler runs first so that Bucket holds the new ADC value
			// before it is read back below.
			tvsd.TartValueScalarDictionary_OnValueChanged(tw, tdChng);

			int iVal = TartScalar.GetScalar(TocDef.CntrlAdcInputs1G, Bucket).GetInt();
			// Power counts as on only when both bits of 0x600 are set: 0x6FF gives true, 0x200
			// gives false.
			XducerPower = (iVal & 0x600) == 0x600;
		}

		private void OnXDucerRangeChanged(ITartWrap tw, TocDef tdChng)
		{
			// The value is read straight from the database rather than from Bucket. The switch
			// then copies it into the matching slot of the max-range lists.
			var val = tart.TartDic.GetTV(tdChng).GetDouble();

			switch (tdChng)
			{
				case TocDef.CntrlXducerTqTensionMaxG:
					((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).SetValue(0, val);
					break;
				case TocDef.CntrlXducerTqCompressMaxG:
					((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).SetValue(1, val);
					break;
				case TocDef.CntrlXducerTqTorqueMaxG:
					((ValueList)Bucket[TransducerControlBase.CntrlXducerTqMaxG]).SetValue(2, val);
					break;
				case TocDef.CntrlXducerNormMaxG:
					((ValueList)Bucket[TransducerControlBase.CntrlXducerNormMaxG]).SetValue(0, val);
					break;
			}
		}

		public override bool DoCmd(XDucerCommand cmd)
		{
			// While any transducer operation is active, every command except InitXducer and
			// TurnOff is refused with false.
			if (XducerOp != BaseOp.OpId.Null && cmd != XDucerCommand.InitXducer && cmd != XDucerCommand.TurnOff)
				return false;

			switch (cmd)
			{
				case XDucerCommand.TurnOff:
					return tart.SetCmdOp(BaseOp.OpId.ctOrqOff, new UVar(0u));
				case XDucerCommand.InitXducer:
					return tart.SetCmdOp(BaseOp.OpId.ctOrqInit, new UVar(0xFFu));
				case XDucerCommand.DoTareTorque:
					// The literals 0 and 1 are ints, so these calls bind to the DoTareTorque(int)
					// overload, not the double one.
					return DoTareTorque(0);
				case XDucerCommand.DoRestoreTorque:
					return DoTareTorque(1);
				case XDucerCommand.DoNormalZero:
					return tart.SetCmdOp(BaseOp.OpId.ctOrqNormOff, new UVar(0u));
				case XDucerCommand.DoNormalAuto:
					return tart.SetCmdOp(BaseOp.OpId.ctOrqNormOff, new UVar(1u));
				case XDucerCommand.DoMeasure:
					// The commands from here on ignore the result of the method they call and fall
					// through to the final return false.
					DoMeasure();
					break;
				case XDucerCommand.DoXducerRangeHi:
					DoXducerRange(xdRangeHi);
					break;
				case XDucerCommand.DoXducerRangeMid:
					DoXducerRange(xdRangeMid);
					break;
				case XDucerCommand.DoXducerRangeLow:
					DoXducerRange(xdRangeLow);
					break;
				case XDucerCommand.DoAutoRangeToggle:
					DoAutoRangeToggle();
					break;
				case XDucerCommand.DoTorqueZero:
					DoAcqZero(0, 0x0705u);
					break;
				case XDucerCommand.DoNormalZeroX:
					DoAcqZero(0, 0x0703u);
					break;
				case XDucerCommand.DoZeroAll:
					DoAcqZero(0, 0x2000u);
					break;
			}

			return false;
		}

		void ITartInstrControlBase.MergeOptions(ScalarBucket destBucket)
		{
			MergeOptions(destBucket);
		}

		bool ITartInstrControlBase.IsOptionScalar(Guid id)
		{
			return IsOptionScalar(id);
		}

		InstrumentType ITartInstrControlBase.InstrType
		{
			get { return InstrType; }
		}

		public bool IsAutoRangeOn
		{
			// Example: a DSP status of 0x4002 reports auto-range on and range 2.
			get { return (DSPStat & 0x4000) == 0x4000; }
		}

		public int XdRange
		{
			get { return (int)(DSPStat & 0x03); }
		}

		private int DSPStat
		{
			get
			{
				return Tart.TartDic.GetTV(TocDef.CntrlDSPStatus).GetInt();
			}
		}

		public bool DoAutoRangeToggle()
		{
			// The current status is read from Bucket, the xdAutoRange bit is flipped, and the
			// result is written to the database. Example: 1 becomes 5, and 5 becomes 1.
			int val = TartScalar.GetScalar(TocDef.ControlTransducerStatus, Bucket).GetInt();
			if ((val & xdAutoRange) == xdAutoRange)
				val &= ~xdAutoRange;
			else
				val |= xdAutoRange;

			tart.TartDic[TocDef.ControlTransducerStatus].SetValue(val);
			return true;
		}

		/// <summary>
		/// The whole status integer is replaced by irange, so an auto-range bit set earlier does
		/// not survive. The status is pushed and its transmission awaited before the set-range
		/// operation is sent, and that call is awaited as well. This method always returns true.
		/// </summary>
		public bool DoXducerRange(int irange)
		{
			((ITartWrap)tart).
				SetObject(TocDef.ControlTransducerStatus, irange);
			((ITartWrap)tart).
				PushObjectToServer(TocDef.ControlTransducerStatus);
			((ITartWrap)tart).WaitTx(TocDef.ControlTransducerStatus);

			((ITartWrap)tart).SetCmdOpRemote(BaseOp.OpId.ctOrqSetRange);
			((ITartWrap)tart).WaitTx(TocDef.CntrlCmdCallOpG);
			return true;
		}

		/// <summary>
		/// iBits travels as the first operation argument, with the two remaining arguments zero;
		/// DoCmd uses 0 for tare and 1 for restore.
		/// </summary>
		public bool DoTareTorque(int iBits)
		{
			return tart.SetCmdOpRemote(BaseOp.OpId.ctOrqTare,
				new UVar(iBits), new UVar(0u), new UVar(0u));
		}

		/// <summary>
		/// Passes the explicit tare value as a float in the third argument, so precision beyond
		/// single float is lost.
		/// </summary>
		public bool DoTareTorque(double tareValue)
		{
			return tart.SetCmdOpRemote(BaseOp.OpId.ctOrqTare,
				new UVar(2u),
				new UVar(0x01000000u),
				new UVar((float)tareValue));
		}

		public bool DoTareNormal(double tareValue)
		{
			return tart.SetCmdOpRemote(BaseOp.OpId.ctOrqNormOff,
				new UVar((uint)tareNormBit),
				new UVar(0x01000000u),
				new UVar((float)tareValue));
		}

		public bool DoAcqZero(int ach, uint iOpts)
		{
			return tart.SetCmdOp(BaseOp.OpId.ctOrqSetZero,
				new UVar(ach),
				new UVar(iOpts));
		}

		public bool DoAcqSettings(uint optBits)
		{
			// Uses a default delay of 1000 ms.
			return DoAcqSettings(optBits, 1000);
		}

		public bool DoAcqSettings(uint optBits, int delayTimeMs)
		{
			return tart.SetCmdOp(BaseOp.OpId.ctOrqSetOpts,
				new UVar(optBits), new UVar(delayTimeMs));
		}

		public bool DoMeasure()
		{
			// The acquisition type is chosen from the motor operation currently running. When no
			// motor operation is active nothing is sent. Otherwise a new page is requested first,
			// and then the correction or transient acquisition is started. Motor operations other
			// than the four listed send only the new page. The method always returns false.
			BaseOp.OpId acqOp = (BaseOp.OpId)Scalars[MotorControlBase.CntrlMotorOpG].GetInt();
			if (acqOp != BaseOp.OpId.Null)
			{
				doNewPage();
				switch(acqOp)
				{
					case BaseOp.OpId.ctOrqDriveZRn:
						doAcqCorr();
						break;
					case BaseOp.OpId.ctOrqDriveZAbs:
					case BaseOp.OpId.ctOrqDriveZRel:
					case BaseOp.OpId.ctOrqDriveZVel:
						doAcqTrans();
						break;
				}
			}
			return false;
		}

		private bool doAcqCorr()
		{
			return tart.SetCmdOp(
				BaseOp.OpId.ctOrqOn,
				new UVar(0u),
				new UVar(0u),
				new UVar(0u),
				new UVar(2u),
				new UVar(1u),
				new UVar(1u),
				new UVar(0x00010001u));
		}

		private bool doAcqTrans()
		{
			return tart.SetCmdOp(
				BaseOp.OpId.ctOrqOn,
				new UVar(0u),
				new UVar(0u),
				new UVar(0u),
				new UVar(100u),
				new UVar(200u),
				new UVar(0u),
				new UVar(0x00010001u));
		}

		private bool doNewPage()
		{
			return Tart.SetCmdOp(BaseOp.OpId.srvMsg,
				new UVar(0x0208u),
				new UVar(0u));
		}

		public double CurrentDSPTq
		{
			get { return Bucket[CntrlXducerDSPTorqueG].GetDouble(); }
			set { Bucket[CntrlXducerDSPTorqueG].SetNumericValue(value); }
		}
		public double CurrentDSPNorm
		{
			get { return Bucket[CntrlXducerDSPNormalG].GetDouble(); }
			set { Bucket[CntrlXducerDSPNormalG].SetNumericValue(value); }
		}
		public double CurrentRSANorm
		{
			get { return Bucket[CntrlXducerRSANormalG].GetDouble(); }
			set { Bucket[CntrlXducerRSANormalG].SetNumericValue(value); }
		}
		public BaseOp.OpId XducerOp
		{
			// Read from Bucket through the TocDef mapping; onAcqOpChng and the guard in DoCmd both
			// depend on this value.
			get { return (BaseOp.OpId)TartScalar.GetScalar(TocDef.CntrlXducerOpG, Bucket).GetInt(); }
		}
		public int BitFlags
		{
			get { return Bucket[BitFlagsId].GetInt(); }
		}
		public ISuperTartDB Tart
		{
			get { return tart; }
		}
		public TartValueScalarDictionary TartScalarDic
		{
			get { return tvsd; }
		}
	}
}
