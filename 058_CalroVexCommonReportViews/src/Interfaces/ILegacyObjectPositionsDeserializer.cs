#nullable enable

using System;

namespace CalroVex.Common.ReportViews.Interfaces
{
    /// <summary>
    /// This interface exists to avoid leaking a dependency intto Common.UICommon.Views.Services,
    /// either of the header file or the legacy binary object positions deserializer
    /// (which belongs in the DXApp.Application).
    /// </summary>
    /// <typeparam name="TLoadContext">The load context is generic since different DXApps have
    /// differing definitions on where legacy objects should be lodaded from.</typeparam>
    public interface ILegacyObjectPositionsDeserializer<TLoadContext>
    {
        /// <summary>
        /// initializeLoadContext lets each caller prepare its own context type before the positions
        /// are read into it.
        /// </summary>
        TLoadContext Deserialize(byte[] serializedObjectPositions, Func<TLoadContext, TLoadContext> initializeLoadContext);
    }
}
