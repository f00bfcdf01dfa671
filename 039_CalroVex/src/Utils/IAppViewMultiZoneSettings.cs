using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Utils
{
    /// <summary>
    /// Interface supported by view settings that link to multiple zones, Overlay view setting for example.
    /// Analysis data procedures also link to multiple zones (over a root zone but we can
    /// think of analysis view settings behaving as multi-view link settings since their 
    /// function is to vend analysis models that can operate over multiple files
    /// rather than tracking results and scalar files.
    /// </summary>
    public interface IAppViewMultiZoneSettings : IAppViewZoneSettings, IAppViewSettingsChunk, IWritable, ILegacyFormatReadable, ITransactionable, IDisposable
    {
        /// <summary>
        /// Add a list of zone ids to the settings.
        /// </summary>
        /// <param name="zoneIds">List of zone ids to add</param>
        /// <returns>List of zone ids which were unsuccessful in the add</returns>
        List<Guid> AddZones(List<Guid> zoneIds);
        /// <summary>
        /// Remove a list of zone ids to the settings.
        /// </summary>
        /// <param name="zoneIds">List of zone ids to remove</param>
        /// <returns>List of zone ids which were unsuccessful in the remove</returns>
        List<Guid> RemoveZones(List<Guid> zoneIds);
    }
}
