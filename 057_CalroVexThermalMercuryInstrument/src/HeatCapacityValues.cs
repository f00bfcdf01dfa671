using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// A temperature with a single heat-capacity result.
    /// </summary>
    public class HeatCapacityValues : ICloneable, IDeepCopyableFrom
    {
        public float Temp { get; set; }
        public float Cp { get; set; }

        /// <summary>
        /// ctor
        /// </summary>
        public HeatCapacityValues() { }

        public HeatCapacityValues(float temp, float cp)
        {
            Temp = temp;
            Cp = cp;
        }

        /// <summary>
        /// Returns true if the models are close numeric values
        /// Purpose is to prevent anomolous data from being calibrated against.  Numbers are determined empirically
        /// </summary>
        public bool IsValid
        {
            get
            {
                var diff = Math.Abs(1f - Cp);
                // Valid from 0.5 to 1.5 inclusive, so 0.4 fails; a NaN value is never valid.
                return (diff <= 0.5);
            }
        }

        #region IDeepCopyableFrom Members

        public void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);
            var srcAsHeatCapacityValues = o as HeatCapacityValues;
            // A source of another type is rejected before any value is copied.
            CheckParameter.ForAsFailure(srcAsHeatCapacityValues, null);
            Temp = srcAsHeatCapacityValues.Temp;
            Cp = srcAsHeatCapacityValues.Cp;
        }

        #endregion
        
        #region ICloneable Members

        public object Clone()
        {
            var cloneInstance = new HeatCapacityValues();
            cloneInstance.CopyFrom(this);
            return cloneInstance;
        }

        #endregion

    }
}
