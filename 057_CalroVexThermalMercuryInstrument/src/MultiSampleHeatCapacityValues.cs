/*
 * Holds one temperature with three heat capacity values, CpA to CpC, and offers a validity check
 * and copying; Clone and CopyFrom share one copy routine.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// ver 1.0
    /// </summary>
    public class MultiSampleHeatCapacityValues : ICloneable, IDeepCopyableFrom
    {
        #region Constructors (2) 

        /// <summary>
        /// ctor
        /// </summary>
        public MultiSampleHeatCapacityValues() { }

        public MultiSampleHeatCapacityValues(float temp, float cpA, float cpB, float cpC)
        {
            Temp = temp;
            CpA = cpA;
            CpB = cpB;
            CpC = cpC;
        }

        #endregion Constructors 

        #region Properties (5) 

        public float Temp { get; set; }
        public float CpA { get; set; }
        public float CpB { get; set; }
        public float CpC { get; set; }

        /// <summary>
        /// Returns true if the models are close numeric values
        /// Purpose is to prevent anomolous data from being calibrated against.  Numbers are determined empirically
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Each value must lie within 0.5 of 1, inclusive, for the set to be valid. CpA
                // 1.4, CpB 0.6 and CpC 1.5 give diffs of about 0.4, 0.4 and 0.5 and pass, while
                // any value of 0.45 gives 0.55 and fails. A NaN value makes its comparison false,
                // so the set is invalid.
                var diffA = Math.Abs(1f - CpA);
                var diffB = Math.Abs(1f - CpB);
                var diffC = Math.Abs(1f - CpC);
                return (diffA <= 0.5) && (diffB <= 0.5) && (diffC <= 0.5);
            }
        }

        #endregion Properties 

        #region Methods (3) 

        #region IDeepCopyableFrom Members 

        public void CopyFrom(object o)
        {
            // Runs both CheckParameter checks before assigning anything, then copies the four
            // floats by value.
            CheckParameter.ForNull(o, null);
            var srcAsHeatCapacityValues = o as MultiSampleHeatCapacityValues;
            CheckParameter.ForAsFailure(srcAsHeatCapacityValues, null);
            Temp = srcAsHeatCapacityValues.Temp;
            CpA = srcAsHeatCapacityValues.CpA;
            CpB = srcAsHeatCapacityValues.CpB;
            CpC = srcAsHeatCapacityValues.CpC;
        }

        #endregion IDeepCopyableFrom Members 

        #region ICloneable Members 

        public object Clone()
        {
            // Starts from the parameterless constructor, so every field value comes from CopyFrom.
            var cloneInstance = new MultiSampleHeatCapacityValues();
            cloneInstance.CopyFrom(this);
            return cloneInstance;
        }

        #endregion ICloneable Members 

        #endregion Methods 
    }
}
