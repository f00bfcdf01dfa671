/*
 * Reads, writes and migrates temperature offset correction tables held in the instrument's tart
 * database. Enhanced (Rev2) mode is flagged by bit 0 of toc_TempCorrAutoMode; IsRev2 and
 * TempCorrMode read that bit, and GetTempPanel picks the matching panel. Each Rev2 table is
 * addressed as three consecutive TocDef ids (info, measured temperatures, offsets) computed from a
 * per-set base id. Every table read or write is a pull or push followed by WaitTx. CheckMigrate
 * copies the legacy tables into Rev2 slots before switching the mode, and AddOffsetsToOptions
 * turns the active device's enabled tables into text scalars.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.TartUI
{
	public class TempOffsetHelper
	{
		private readonly ITartInstrument instr;
		private readonly SuperTartDB tart;
		private const int tempCorrAutoBit = 1;
		private const int corrOnBit = 0x20000000;
		private const int corrOffBit = 0x10000000;
		/// <summary>
		/// Clears bits 28 and 29, the corrOffBit and corrOnBit positions, and keeps every other
		/// bit, so ToggleCorr can then set exactly one of them.
		/// </summary>
		private const int corrToggleMask = unchecked((int)0xCFFFFFFF);
		/// <summary>
		/// Tested in the legacy PRT status words, where a set bit means correction is off.
		/// </summary>
		private const int TempCorrOnBit = 128;
		private readonly TocDef[] setBaseTd = new TocDef[] {
			TocDef.toc_EHP0044TempInfo,
			TocDef.toc_EHP0050TempInfo,
			TocDef.toc_SaTempInfo,
			TocDef.toc_SbTempInfo };
		/// <summary>
		/// Index k describes table (TempTableRev2Type)k; GetTables returns the indices whose entry
		/// equals the requested device set.
		/// </summary>
		private readonly TempDeviceSet[] tblType = new TempDeviceSet[]{
			TempDeviceSet.FCO,	// Tbl01 - upper furnace
			TempDeviceSet.FCO,	// Tbl02 - lower furnace
			TempDeviceSet.FCO,	// Tbl03 - mid air
			TempDeviceSet.RSAImmersion,	// Tbl04 - Immersion
			TempDeviceSet.Bath,	// Tbl05 - Bath
			TempDeviceSet.Bath, // Tbl06 - PELT - may be Pelt or Bath
			TempDeviceSet.Peltier,	// Tbl07 - Oven2 - some will be may be Pelt or EHP
			TempDeviceSet.Peltier, // Tbl08 - Pelt
			TempDeviceSet.EHP, // Tbl09 - EHP
			TempDeviceSet.EHP, // Tbl10 - End-to-End MER
			TempDeviceSet.APS, // Tbl11 - CTC
			TempDeviceSet.APS,	// Tbl12 - ChillerBath
			TempDeviceSet.Spares, // Tbl13 - Spare
			TempDeviceSet.Spares,	// Tbl14 - Spare
			TempDeviceSet.Spares	// Tbl15 - Spare
			 	};

		/// <summary>
		/// Indexed by (int)tempTableType in migrate, so the order must follow that enum's values.
		/// </summary>
		private readonly TocDef[] tempTblTemp = new TocDef[] {
			TocDef.toc_TempOffsetTblUTemp, // Tbl01 - upper furnace
			TocDef.toc_TempOffsetTblLTemp, // Tbl02 - lower furnace
			TocDef.toc_TempOffsetTblATemp, // Tbl03 - mid air
			TocDef.toc_TempOffsetTblPELTTemp, // Tbl08 - pelt
			TocDef.toc_TempOffsetTblImmTemp // Tbl04 - Immersion
		};
		private readonly TocDef[] tempTblOffset = new TocDef[] {
			TocDef.toc_TempOffsetTblUOffset, // Tbl01 - upper furnace
			TocDef.toc_TempOffsetTblLOffset, // Tbl02 - lower furnace
			TocDef.toc_TempOffsetTblAOffset, // Tbl03 - mid air
			TocDef.toc_TempOffsetTblPELTOffset, // Tbl08 - pelt
			TocDef.toc_TempOffsetTblImmOffset // Tbl04 - immersion
		};
		/// <summary>
		/// Indexed by (int)tempTableType as well; the same index also selects bit k of
		/// toc_EnableSlaveMeasure.
		/// </summary>
		private readonly TocDef[] prtStatBits = new TocDef[] {
			TocDef.toc_PRTStat1, // Tbl01
			TocDef.toc_PRTStat2, // Tbl02
			TocDef.toc_PRTStat3, // Tbl03
			TocDef.toc_PRTStat4, // Tbl04
			TocDef.toc_PRTStat5, // Tbl05
		};

		public TempOffsetHelper(ITartInstrument instr)
		{
			this.instr = instr;
			// Stays null when SuperTart is not a SuperTartDB, and the instance members that use
			// tart then throw NullReferenceException.
			this.tart = instr.SuperTart as SuperTartDB;
		}
		public static bool IsRev2(ITartInstrument tartInstr)
		{
			if (tartInstr.SuperTart.HasTocDef(TocDef.toc_TempCorrAutoMode))
			{
				int i = tartInstr.SuperTart.TartDic.GetTV(TocDef.toc_TempCorrAutoMode).GetInt();
				return ((i & tempCorrAutoBit) == tempCorrAutoBit);
			}
			return false;
		}
		/// <summary>
		/// Reports Invalid when the key is missing. The setter writes 1 or 0, which clears any
		/// other bits in that word, and it changes only the dictionary entry; it does not itself
		/// call PushObjectToServer.
		/// </summary>
		public TempCorrModeType TempCorrMode
		{
			get
			{
				if (!tart.HasTocDef(TocDef.toc_TempCorrAutoMode))
					return TempCorrModeType.Invalid;
				int i = tart.TartDic.GetTV(TocDef.toc_TempCorrAutoMode).GetInt();
				return ((i & tempCorrAutoBit) == tempCorrAutoBit) ? TempCorrModeType.Enhanced : TempCorrModeType.Legacy;
			}
			set
			{
				int i = (value == TempCorrModeType.Enhanced) ? tempCorrAutoBit : 0;
				if (tart.HasTocDef(TocDef.toc_TempCorrAutoMode))
					tart.TartDic.GetTV(TocDef.toc_TempCorrAutoMode).SetValue(i);
			}
		}
		/// <summary>
		/// Prompts only for a move from Legacy to Enhanced; returns true when no prompt is needed
		/// or when the user picks OK.
		/// </summary>
		public bool WarnTempSwitch(TempCorrModeType newCorrTypeMode)
		{
			if ((TempCorrMode == TempCorrModeType.Legacy) &&
				(newCorrTypeMode == TempCorrModeType.Enhanced))
			{
				return (DialogResult.OK == TAMessageBox.Show(null,
					Resources.TempOffsetHelper_WarnTempSwitch_Switching_Temperature_Offset_Mode,
					Resources.TempOffsetHelper_WarnTempSwitch_Switching_to_enhanced_temperture_offset_table_will_cause_existing_information_to_be_lost,
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Warning,
					Resources.TempOffsetHelper_WarnTempSwitch_More_content_here,
					() => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<Common.General.ModalDialogSentinel.Common.IRheology_ARES_TartUI_ModalDialogDefaultResultProvider>().CommonComponents_TartUI_TempOffsetHelper_WarnTempSwitchPrompt()));
			}
			return true;
		}
		public static TartPanel GetTempPanel(ITartInstrument tartInstr, DocTabBase docTab)
		{
			if (TempOffsetHelper.IsRev2(tartInstr))
				return new TempOffsetRev2Panel(tartInstr, docTab);
			TartPanel panel = new TempOffsetPanel(tartInstr, docTab);
			return panel;
		}

		/// <summary>
		/// Info sits at base + 3*table, measured values at +1 and offsets at +2; for example, table
		/// value 2 uses base+6, +7 and +8. iSet picks one of the four bases, so a value outside 0
		/// to 3 throws IndexOutOfRangeException.
		/// </summary>
		private TocDef tdInfo(TempTableRev2Type ttt, int iSet = 0)
		{
			int n = (int)setBaseTd[iSet];
			int k = 3 * (int)ttt;
			TocDef td = (TocDef)(n + k);
			return td;
		}
		private TocDef tdMeas(TempTableRev2Type ttt, int iSet = 0)
		{
			int n = (int)setBaseTd[iSet];
			int k = 3 * (int)ttt;
			TocDef td = (TocDef)(n + k + 1);
			return td;
		}
		private TocDef tdOfst(TempTableRev2Type ttt, int iSet = 0)
		{
			int n = (int)setBaseTd[iSet];
			int k = 3 * (int)ttt;
			TocDef td = (TocDef)(n + k + 2);
			return td;
		}
		private int getInfo(TempTableRev2Type ttt, int iSet = 0)
		{
			return tart.PullIntObject(tdInfo(ttt, iSet));
		}
		public float[] GetOfst(TempTableRev2Type ttt, int iSet = 0)
		{
			return getFloatTd(tdOfst(ttt, iSet));
		}
		public float[] GetMeas(TempTableRev2Type ttt, int iSet = 0)
		{
			return getFloatTd(tdMeas(ttt, iSet));
		}
		public void ToggleCorr(TempTableRev2Type ttt, bool bCorrOn, int iSet = 0)
		{
			// Both correction bits are cleared before one is set, so on and off are never both
			// present. For example, info 0x30000005 with bCorrOn false becomes 0x10000005.
			int iInfo = getInfo(ttt, iSet) & corrToggleMask;
			iInfo |= (bCorrOn) ? corrOnBit : corrOffBit;
			putInfo(iInfo, ttt, iSet);
		}
		public bool IsCorrOn(TempTableRev2Type ttt, int iSet = 0)
		{
			int info = getInfo(ttt, iSet);
			// Only the on bit is tested, so an info word with neither bit set reads as off.
			return (info & corrOnBit) == corrOnBit;
		}
		private void putInfo(int iInfo, TempTableRev2Type ttt, int iSet = 0)
		{
			TocDef td = tdInfo(ttt, iSet);
			tart.SetObject(td, iInfo);
			tart.PushObjectToServer(td);
			// The WaitTx result is not checked, so a failed write goes unreported here.
			tart.WaitTx(td);
		}
		public void PutOfst(float[] f, TempTableRev2Type ttt, int iSet = 0)
		{
			putFloatTd(tdOfst(ttt, iSet), f);
		}
		public void PutMeas(float[] f, TempTableRev2Type ttt, int iSet = 0)
		{
			putFloatTd(tdMeas(ttt, iSet), f);
		}
		/// <summary>
		/// Pulls the whole vector (GetObjQty elements from index 0) and waits before reading the
		/// local copy. Returns null if the stored object is not a float[].
		/// </summary>
		private float[] getFloatTd(TocDef td)
		{
			int len = tart.GetObjQty(td);
			tart.PullObjectFromServer(td, 0, len);
			tart.WaitTx(td);
			object o = tart.GetObject(td);
			float[] f = o as float[];
			return f;
		}
		private void putFloatTd(TocDef td, float[] f)
		{
			tart.SetObject(td, f);
			tart.PushObjectToServer(td, 0, f.Length);
			tart.WaitTx(td);
		}

		/// <summary>
		/// Furnace-type devices count as RSAImmersion when the control reports immersion use. Any
		/// device not listed, including NoDevice, maps to Spares.
		/// </summary>
		public TempDeviceSet ActiveDevice
		{
			get
			{
				switch (instr.TempControl.TempDevice)
				{
					case TempDeviceType.Furnace1:
					case TempDeviceType.Furnace1Generic:
					case TempDeviceType.Furnace2:
					case TempDeviceType.Furnace2Generic:
					case TempDeviceType.FTC0014:
					case TempDeviceType.FCO0012:
					case TempDeviceType.FCO0012Generic:
						return instr.TempControl.IsFCOImmersion
							? TempDeviceSet.RSAImmersion : TempDeviceSet.FCO;
					case TempDeviceType.RSA3_Bath:
						return TempDeviceSet.Bath;
					case TempDeviceType.Pelt0016:
						return TempDeviceSet.Peltier;
					case TempDeviceType.EHP0044:
						return TempDeviceSet.EHP;
					case TempDeviceType.BTC0137:
						return TempDeviceSet.APS;
					case TempDeviceType.NoDevice:
					default:
						return TempDeviceSet.Spares;
				}
			}
		}
		/// <summary>
		/// Indices are returned in ascending order; for example FCO yields the first three tables
		/// and Spares yields indices 12 to 14.
		/// </summary>
		public List<TempTableRev2Type> GetTables(TempDeviceSet tds)
		{
			List<TempTableRev2Type> lt = new List<TempTableRev2Type>();
			int n = tblType.Length;
			for (int k = 0; k < n; k++)
			{
				if (tds == tblType[k])
					lt.Add((TempTableRev2Type)k);
			} // for(k
			return lt;
		}

		/// <summary>
		/// Migrates only when the key exists and the auto bit is clear. Returns true only after a
		/// migration, which also sends the TempOffsetMigrated info message.
		/// </summary>
		public static bool CheckMigrate(ITartInstrument tartInstr)
		{
			if (tartInstr.SuperTart.HasTocDef(TocDef.toc_TempCorrAutoMode))
			{
				int i = tartInstr.SuperTart.TartDic.GetTV(TocDef.toc_TempCorrAutoMode).GetInt();
				if ((i & tempCorrAutoBit) != tempCorrAutoBit)
				{
					TempOffsetHelper toh = new TempOffsetHelper(tartInstr);
					if (toh.migrate())
					{
                        (tartInstr as AresG2Instrument).InfoMsg(AresInfoMsg.TempOffsetMigrated);
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// The mode is switched to Enhanced only after all five tables are copied, so an exception
		/// partway through leaves the mode as Legacy.
		/// </summary>
		private bool migrate()
		{
			migrate(tempTableType.UpperTool, TempTableRev2Type.Tbl01);
			migrate(tempTableType.LowerTool, TempTableRev2Type.Tbl02);
			migrate(tempTableType.MidAir, TempTableRev2Type.Tbl03);
			migrate(tempTableType.Peltier, TempTableRev2Type.Tbl08);
			migrate(tempTableType.Immersion, TempTableRev2Type.Tbl04);
			this.TempCorrMode = TempCorrModeType.Enhanced;
			return true;
		}
		/// <summary>
		/// The legacy correction state is read before copying, and the measured vector is copied
		/// before the offsets; the new info word then receives that correction state.
		/// </summary>
		private void migrate(tempTableType tttOld, TempTableRev2Type tttNew)
		{
			bool bOn, bEnabled;
			getEnablePRT(tttOld, out bOn, out bEnabled);
			TocDef td = tdMeas(tttNew);
			TocDef tdOld = tempTblTemp[(int)tttOld];
			copyVector(td, tdOld);
			td = tdOfst(tttNew);
			tdOld = tempTblOffset[(int)tttOld];
			copyVector(td, tdOld);
			this.ToggleCorr(tttNew, bOn);
		}
		private void copyVector(TocDef tdDest, TocDef tdSrc)
		{
			float[] v = getFloatTd(tdSrc);
			putFloatTd(tdDest, v);
		}
		private void getEnablePRT(tempTableType ttt, out bool bCorrOn, out bool bStartOn)
		{
			int k = (int)ttt;
			TocDef tdBits = prtStatBits[k];
			int i = tart.TartDic.GetTV(tdBits).GetInt();
			// The legacy bit has inverted meaning: a status word of 0x80 means correction off, and
			// a clear bit means on.
			bCorrOn = ((i & TempCorrOnBit) != TempCorrOnBit);
			i = tart.TartDic.GetTV(TocDef.toc_EnableSlaveMeasure).GetInt();
			// For example, legacy index 3 tests bit 8 (1 << 3) of the slave-measure word.
			int b = 1 << k;
			bStartOn = (i & b) == b;
		}
		/// <summary>
		/// Does nothing unless the instrument is in Rev2 mode. A TartDBExeception stops the
		/// remaining tables but keeps the scalars already added, and other exception types
		/// propagate to the caller.
		/// </summary>
		public static void AddOffsetsToOptions(ITartInstrument instr, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Options opts)
		{
			if (IsRev2(instr))
			{
				TempOffsetHelper toh = new TempOffsetHelper(instr);
				ScalarBucket sb = opts.ScalarPool.MainBucket;
				try
				{
					List<TempTableRev2Type> lt = toh.GetTables(toh.ActiveDevice);
					foreach (TempTableRev2Type ttt in lt)
					{
						Scalar s;
						if (toh.addTempOffsetScalar(ttt, out s))
							sb.Add(s);
					}
				} // try
				catch (TartDBExeception e)
				{
					Trace.WriteLine("AddOffsetsToOptions(): " + e.Message);
				}
			}
		}
		private bool addTempOffsetScalar(TempTableRev2Type ttt, out Scalar offsetScalar)
		{
			if (this.IsCorrOn(ttt))
			{
				// The label comes from the variable registered under the guid of the table's info
				// TocDef.
				Guid guid = TartScalar.toGuid(tdInfo(ttt));
				Variable v = VariablesManager.Instance.FindVariable(guid);
				string s = v.Name + " " + buildOffsetString(ttt);
				offsetScalar = new Scalar(guid);
				offsetScalar.SetValue(s);
				return true;
			}
			offsetScalar = null;
			return false;
		}
		/// <summary>
		/// A measured value of zero ends the list; for example, measured values {25, 100, 0, 150}
		/// give only the first two temperature/offset pairs. The offsets are read with the same
		/// index, so that array must be at least as long up to the stop point.
		/// </summary>
		private string buildOffsetString(TempTableRev2Type ttt)
		{
			float[] fMeas = GetMeas(ttt);
			float[] fOfst = GetOfst(ttt);
			int len = fMeas.Length;
			StringBuilder sb = new StringBuilder();
			for (int k = 0; k < len; k++)
			{
				if (fMeas[k] != 0f)
				{
					string s = this.formatFlt(fMeas[k]) + " °C / "
					+ this.formatFlt(fOfst[k]) + " °C,   ";
					sb.Append(s);
				}
				else
				{
					break;
				}
			}
			return sb.ToString();
		}
		private string formatFlt(float f)
		{
			return DoubleFormatter.Format(f,
				DoubleFormatter.DoubleFormat.Fixed, 8, 3);
		}
	}
}
