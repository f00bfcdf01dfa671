#nullable enable

namespace CalroVex.Common.ReportViews.Interfaces
{
    /// <summary>
    /// This interface exists to avoid leaking a dependency intto Common.UICommon.Views.Services,
    /// either of the header file or the legacy binary object positions deserializer
    /// (which belongs in the DXApp.Application).
    /// </summary>
    public interface ILegacyObjectPositionsSerializer
    {
        /// <summary>
        /// Returns the legacy binary form of object positions.
        /// </summary>
        byte[] Serialize();
    }
}
