using System;

namespace CalroVex.Rheology.AR.InstrumentAR
{
    /// <summary>
    /// This interface is used to provide ArInstrument with the variant-specific information it needs in order
    /// to work with a touchscreen that supports variant-specific properties.
    /// </summary>
    internal interface ITouchscreenArVariant
    {
        /// <summary>
        /// The minimum version of the touchscreen software needed for all communication to be handled.
        /// </summary>
        Version MinimumTouchscreenVersion { get; }
        /// <summary>
        /// The version of the Touchscreen Software that should be installed in order for new features to work properly.
        /// </summary>
        Version DesiredTouchscreenVersion { get; }
    }
}
