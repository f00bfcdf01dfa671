/*
 * Reads and writes the instrument's temperature offset tables for the sample probe and for
 * immersion through the SuperTartDB object dictionary. Each table is a pair of 20-slot float
 * arrays, one of measured temperatures and one of offsets, pulled or pushed whole and waited on.
 * Loading, clearing and enabling a table are integer commands pushed to the same object.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  internal class DMATempOffsetHelper {
    private readonly ITartInstrument instr;
    private readonly SuperTartDB tart;
    /// <summary>
    /// Slot count of each array; a slot where both the measure and the offset are zero marks the
    /// end of the used slots.
    /// </summary>
    private const int tdLength = 20;

    internal DMATempOffsetHelper(ITartInstrument tartInstr) {
      instr = tartInstr;
      tart = instr.SuperTart as SuperTartDB;
    }

    public int TempOffsetStat {
      get {
        // Reads the value already held in TartDic; no pull from the server is made first.
        return (tart.TartDic[TocDef.tdTemperatureOffsetsStat] as TartValue).GetInt();
      }
    }

    internal bool LoadTable(ActiveTable tblActive) {
      // Table 0 uses the small command value, and any other table uses the same value shifted up
      // one byte, e.g. 6 becomes 0x600.
      int tblLoad = (int)tblActive == 0 ? 6 : 0x600;
      return tart.PushIntObject(TocDef.tdTemperatureOffsetsLoad, tblLoad);
    }

    internal bool ClearTable(ActiveTable tblActive) {
      int tblClear = (int)tblActive == 0 ? 10 : 0xA00;
      return tart.PushIntObject(TocDef.tdTemperatureOffsetsLoad, tblClear);
    }

    internal bool EnableTable(ActiveTable tblActive) {
      int tblEnable = (int)tblActive == 0 ? 1 : 0x100;
      return tart.PushIntObject(TocDef.tdTemperatureOffsetsLoad, tblEnable);
    }

    internal List<TempOffsetItem> GetSampleOffsets() {
      return getTempOffsetList(TocDef.tdTemperatureMeasurementsProbe, TocDef.tdTemperatureOffsetsProbe);
    }

    internal List<TempOffsetItem> GetImmersionOffsets() {
      return getTempOffsetList(TocDef.tdTemperatureMeasurementsImmersion, TocDef.tdTemperatureOffsetsImmersion);
    }

    internal bool SetSampleOffsets(List<TempOffsetItem> toiList) {
      return setTemperatureOffsetList(toiList, TocDef.tdTemperatureMeasurementsProbe, TocDef.tdTemperatureOffsetsProbe);
    }

    internal bool SetImmersionOffsets(List<TempOffsetItem> toiList) {
      return setTemperatureOffsetList(toiList, TocDef.tdTemperatureMeasurementsImmersion, TocDef.tdTemperatureOffsetsImmersion);
    }

    private List<TempOffsetItem> getTempOffsetList(TocDef tdMeas, TocDef tdOffset) {
      float[] fMeasures = getFloatTd(tdMeas);
      float[] fOffsets = getFloatTd(tdOffset);
      List<TempOffsetItem> toiList = new List<TempOffsetItem>();
      // Stops at the first slot where both values are zero, so entries after such a slot are never
      // read.
      for (int i = 0; i < tdLength; i++) {
        if (fMeasures[i] == 0 && fOffsets[i] == 0)
          break;
        toiList.Add(new TempOffsetItem(fMeasures[i], fOffsets[i]));
      }
      // Sorts ascending by observed temperature through TempOffsetItem.CompareTo.
      toiList.Sort();
      return toiList;
    }

    private bool setTemperatureOffsetList(List<TempOffsetItem> toiList, TocDef tdMeas, TocDef tdOffset) {
      // Over-long lists are rejected before anything is written.
      if (toiList.Count > tdLength)
        return false;
      float[] fMeasures = new float[tdLength];
      float[] fOffsets = new float[tdLength];
      int iIndex = 0;
      foreach (TempOffsetItem toi in toiList) {
        // Items still holding NullTemp are skipped and the rest are packed to the front. Unused
        // slots stay zero, which getTempOffsetList reads as the end. An item with TObs 25 and
        // TCorr 25.5 is stored as 25 and 0.5.
        if (toi.TObs != TempOffsetItem.NullTemp && toi.TCorr != TempOffsetItem.NullTemp) {
          fMeasures[iIndex] = (float)toi.TObs;
          fOffsets[iIndex] = (float)toi.TOff;
          iIndex++;
        }
      }
      putFloatTd(tdMeas, fMeasures);
      putFloatTd(tdOffset, fOffsets);
      return true;
    }

    private float[] getFloatTd(TocDef td) {
      int qty = tart.GetObjQty(td);
      // Pulls the full element count and waits for the transfer before reading the local copy; the
      // as cast yields null if the object is not a float array.
      tart.PullObjectFromServer(td, 0, qty);
      tart.WaitTx(td);
      Object fTd = tart.GetObject(td);
      float[] ftab = fTd as float[];
      return ftab;
    }

    private void putFloatTd(TocDef td, float[] f) {
      tart.SetObject(td, f);
      tart.PushObjectToServer(td, 0, f.Length);
      tart.WaitTx(td);
    }
  }
}
