namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// This enumeration provides the different modes by which the 
    /// Gap can be set to zero.
    /// This is preset in the instrument by the Instrument Type.
    /// </summary>
    public enum GapZeroSettingMode
    {
        /// <summary>
        /// Zero Gap defined by the point of deceleration of the 
        /// head: used on the AR range of instruments.
        /// </summary>
        ArDeceleration = 0,
        /// <summary>
        /// The Normal Force is brought to zero using a standard ramp and time and applied
        /// to the recent defined gap. DHR standard, DMA and some AR instruments.
        /// </summary>
        NormalForce = 1,
        /// <summary>
        /// Changed for DHR to work out zero gap when the decelleration starts.
        /// but found it wasn't very respectful of the other instruments so retained separate value
        /// </summary>
        DhrDeceleration = 2,
        /// <summary>
        /// Zero Gap defined by the gap which is thought to be zero: DHR 
        /// instruments.
        /// </summary>
        DhrStandard = 0,
    }
}
