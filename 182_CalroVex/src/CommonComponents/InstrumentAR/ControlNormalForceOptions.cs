using System;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Specialised options that help to manage applying a normal force settings
    /// </summary>
    [Flags]
    public enum ControlNormalForceOptions
    {
        /// <summary>
        /// Sets the normal force to some default value (on software).
        /// Also; ZeroDisplacement
        /// </summary>
        SetInitialValue = 1,
        /// <summary>
        /// Boolean set if the Instrument is coming out of the Gap and 
        /// the controlling process doesn't know exactly when this finishes.
        /// the contoling process will have to wait until the instrument exits
        /// before arming the control normal force button.
        /// </summary>
        ReturnToWindow = 2,
        /// <summary>
        /// Boolean; set if we are controlling the normal force in DMA mode but with 
        /// adjusting axial displacement.
        /// </summary>
        DmaMode = 4,
        /// <summary>
        /// Boolean; set if we are controlling the normal in DMA mode but with a 
        /// predefinted fixed limit.
        /// </summary>
        DmaModeAbsoluteLimits = 8,
        None = 0,
    }
}
