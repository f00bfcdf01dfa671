/*
 * Holds one row of a dual weight table as three floats and copies it by value through CopyFrom and
 * Clone.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// One row of the dual weight table: a temperature and the sample and reference weights at it.
    /// </summary>
    public class SDTDualWeightPoints : ICloneable, IDeepCopyableFrom
    {
        public float Temperature { get; set; }
        public float SampleWeight { get; set; }
        public float ReferenceWeight { get; set; }

        #region ICloneable Members

        /// <summary>
        /// Null or a different type goes to the CheckParameter checks before any value is set. All
        /// three floats are then copied.
        /// </summary>
        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var from = o as SDTDualWeightPoints;
            CheckParameter.ForAsFailure(from, null);

            Temperature = from.Temperature;
            SampleWeight = from.SampleWeight;
            ReferenceWeight = from.ReferenceWeight;
        }

        public object Clone()
        {
            var copy = new SDTDualWeightPoints();
            copy.CopyFrom(this);
            return copy;
        }

        #endregion
    }
}
