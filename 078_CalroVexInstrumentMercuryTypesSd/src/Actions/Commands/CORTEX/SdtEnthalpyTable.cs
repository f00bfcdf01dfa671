/*
 * Holds one cell constant row, a temperature and the constant found there, as two floats that
 * CopyFrom and Clone copy by value.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// One row of the cell constant table: the cell constant found at a temperature.
    /// </summary>
    public class SdtEnthalpyTable : ICloneable, IDeepCopyableFrom
    {
        public float CellConstant { get; set; }
        public float Temperature { get; set; }

        #region ICloneable Members

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as SdtEnthalpyTable;
            CheckParameter.ForAsFailure(from, null);

            CellConstant = from.CellConstant;
            Temperature = from.Temperature;
        }

        /// <summary>
        /// A new row filled by CopyFrom, sharing no state with the original.
        /// </summary>
        public object Clone()
        {
            var copy = new SdtEnthalpyTable();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion
    }
}
