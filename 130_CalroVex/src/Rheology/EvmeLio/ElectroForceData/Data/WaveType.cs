namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public enum WaveType
    {
        /// <summary>
        /// Values are set in order from 0, so inserting a member moves every value after it.
        /// </summary>
        None = 0,	// For External Only --- Not a FTT generated Wave.
        Sine,		// Wave Type index for Sine 
        Triangle,	// Wave Type index for Triangle
        Square,		// Wave Type index for Square
        FastSine,		// Wave Type index for FastSine
        Ramp,		// Wave Type index for Ramp
        Block,		// Wave Type index for Block

        CycleIndirect,	// Cycle Indirect

        Disk,           // Diskly loded into memory from WaveformData.tdf
        Dtl,            // Data capture wave derived from Data Table (DTL) input from user interface

        AD,
        MacSine,
        Noise,

        CyclicalDirect,

        /// <summary>
        /// The reader sends every type up to Stability to the WaveformSetup constructor, which
        /// accepts Sine, Constant, Triangle, Stability and Square while values below 7 need a
        /// section: so None (0) is the Constant wave and FastSine (4) the Stability wave.
        /// </summary>
        Constant = None,
        Stability = FastSine,
        Ad = AD,
        Yield = 14
    }
}
