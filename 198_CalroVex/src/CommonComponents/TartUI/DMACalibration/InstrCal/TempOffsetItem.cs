/*
 * Holds one observed temperature and its corrected value; the offset is derived as their
 * difference, and items sort ascending by observed temperature. NullTemp in both fields marks an
 * empty item.
 */
using System;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal {
  internal class TempOffsetItem : ICloneable, IComparable {
    internal const double NullTemp = -999;

    internal TempOffsetItem(float tempMeas, float tempOffset) {
      TObs = tempMeas;
      // Stores the corrected value, e.g. 25 with offset 0.5 gives TCorr 25.5.
      TCorr = TObs + tempOffset;
    }

    internal TempOffsetItem() {
      TObs = NullTemp;
      TCorr = NullTemp;
    }

    internal double TObs { get; set; }

    internal double TCorr { get; set; }

    internal double TOff { get { return TCorr - TObs; } }

    public object Clone() {
      return new TempOffsetItem((float)TObs, (float)TOff);
    }

    public int CompareTo(object obj) {
      TempOffsetItem item = obj as TempOffsetItem;
      if (item.TObs > TObs)
        return -1;
      if (item.TObs < TObs)
        return 1;
      return 0;
    }
  }
}
