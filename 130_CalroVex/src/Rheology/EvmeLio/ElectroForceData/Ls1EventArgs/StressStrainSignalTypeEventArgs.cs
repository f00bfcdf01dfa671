using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs
{
    /// <summary>
    /// Stress strain signal type event args.  Provides an args to raise the stress/strain signal type constant value
    /// </summary>
    public class StressStrainSignalTypeEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for the stress/strain signal type args
        /// </summary>
        public StressStrainSignalTypeEventArgs(StressStrainSignalType stressStrainSignalType)
        {
            // Unlike the constant args, this property has a public setter, so handlers can change
            // it.
            StressStrainSignalType = stressStrainSignalType;
        }

        /// <summary>
        /// The stress / strain signal type 
        /// </summary>
        public StressStrainSignalType StressStrainSignalType { get; set; }
    }
}
