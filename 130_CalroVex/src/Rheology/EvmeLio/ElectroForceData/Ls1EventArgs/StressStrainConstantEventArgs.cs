using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs
{
    /// <summary>
    /// Event Args to raise the stress/strain constant value 
    /// </summary>
    public class StressStrainConstantEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for the stress/strain constant args
        /// </summary>
        public StressStrainConstantEventArgs(double stress, double strain)
        {
            // Both values are fixed after construction through the private setters.
            Stress = stress;
            Strain = strain;
        }

        /// <summary>
        /// The stress constant value
        /// </summary>
        public double Stress { get; private set; }

        /// <summary>
        /// The strain constant value
        /// </summary>
        public double Strain { get; private set; }
    }
}
