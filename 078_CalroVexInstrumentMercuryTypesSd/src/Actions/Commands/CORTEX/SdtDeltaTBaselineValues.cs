using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// One row of the temperature difference baseline table: a temperature and the baseline at it.
    /// </summary>
    public class SdtDeltaTBaselineValues : ICloneable, IDeepCopyableFrom
    {
        public float Temp { get; set; }
        public float Baseline { get; set; }

        #region ICloneable Members

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as SdtDeltaTBaselineValues;
            CheckParameter.ForAsFailure(from, null);

            Temp = from.Temp;
            Baseline = from.Baseline;
        }

        public object Clone()
        {
            var copy = new SdtDeltaTBaselineValues();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion
    }
}
