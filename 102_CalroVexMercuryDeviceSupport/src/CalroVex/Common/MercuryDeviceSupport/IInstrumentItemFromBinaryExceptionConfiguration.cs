using System;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// The support for need object for errorconstruction.
    /// </summary>
    public interface IInstrumentItemFromBinaryExceptionConfiguration
    {
        /// <summary>
        /// Value indicating whether or not read exceptions to the instrument are to be thrown.
        /// </summary>
        Boolean ThrowExceptions { get; }
    }
}
