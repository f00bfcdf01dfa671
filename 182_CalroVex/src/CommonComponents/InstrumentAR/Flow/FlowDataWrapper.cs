/*
 * Declares the per-point data record that flow steps read, combining the measured channels (time,
 * temperature, torque, velocity, displacement, normal force, gap and four heat-sink and circulator
 * temperatures) with block-level queries. Subclasses choose how values are stored; GetValue reads
 * by position, and Count and StandardValuesCount say how many positions exist.
 */
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.Rheology.AR.InstrumentAR.Flow;

namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// Provides the data needed by the flow steps.  
    /// </summary>
    internal abstract class FlowDataWrapper : IArBlockData, IFlowData
    {
        #region IFlowData Members

        public abstract double Time { get; }

        public abstract double Temperature { get; }

        public abstract double Torque { get; }

        public abstract double Velocity { get; }

        public abstract double Displacement { get; }

        public abstract double NormalForce { get; }
        
        public abstract double UppHeatSinkTemperature { get; }

        public abstract double LppHeatSinkTemperature { get; }

        public abstract double CirculatorSetTemperature { get; }

        public abstract double CirculatorTemperature { get; }

        public abstract double Gap { get; }
        #endregion

        #region IBlockData Members

        public abstract bool ContainsData { get; }

        public abstract int StandardValuesCount { get; }

        public abstract int Count { get; }

        public abstract DataConfigureSettings DataFlags { get; }

        public virtual PointTerminationReason PointTerminationReason
        {
            // A subclass that does not override this reports every point as ending normally.
            get { return PointTerminationReason.Normal; }
        }

        public abstract double GetValue(int index);

        #endregion
    }
}
