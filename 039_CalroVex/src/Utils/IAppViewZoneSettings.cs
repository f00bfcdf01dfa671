/*
 * Contract for view settings linked to one or more zones, tracked as Guid ids.
 * IAppViewMultiZoneSettings builds on it with bulk add and remove that return the ids that failed.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Utils
{
    /// <summary>
    /// Interface supported by view settings that link to one or more zones.
    /// </summary>
    public interface IAppViewZoneSettings : IAppViewSettingsChunk, IWritable, ILegacyFormatReadable, ITransactionable, IDisposable
    {
        bool ContainsZone(Guid zoneId);
        bool SupportsMultipleZones { get; }
        int ZoneCount { get; }
        void AddZone(Guid zoneId);
        void RemoveZone(Guid zoneId);
        void RemoveAllZones();
        Guid GetZone(int index);
        List<Guid> ZoneIds { get; }
        void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds);
    }
}
