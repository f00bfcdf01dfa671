/*
 * Auto-sampler contract extended to load a reference from a given location, unload it, and report
 * ReferenceReturnLocation.
 */
#region using

using System;
using CalroVex.Common.MercuryDeviceSupport;
#endregion

namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public interface IMercuryReferenceAutoSampler : IMercuryAutoSampler
    {
        #region Properties
        int ReferenceReturnLocation { get; }

        #endregion Properties

        #region Methods
        /// <summary>
        /// closeLid defaults to true, so a caller must pass false to leave the lid open.
        /// </summary>
        bool UnloadReference(Action<bool> onCompletion = null, bool closeLid = true);
        bool LoadReference(int location, Action<bool> onCompletion = null);

        #endregion Methods
    }
}
