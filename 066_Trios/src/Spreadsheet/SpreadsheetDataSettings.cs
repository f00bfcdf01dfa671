using System;
using System.IO;
using System.Collections.Generic;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Utils;

using Trios.DocumentManagers;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// Zone settings for a view that holds at most one data zone, along with its scroll position.
    /// </summary>
    public class SpreadsheetDataSettings : AppViewSettingsChunkBase, IAppViewZoneSettings
    {
        #region Private Members
        private Guid _zoneId;
        private int _firstRowDisplayed;
        private int _firstColumnDisplayed;
        #endregion // Private Members

        private const short ObjectTypeId = 8966;
        private const byte Version = 1;

        public SpreadsheetDataSettings() { }

        public SpreadsheetDataSettings(Guid zoneId)
        {
            this._zoneId = zoneId;
        }

        #region Public Properties

        /// <summary>
        /// Changed is raised only when the id actually differs.
        /// </summary>
        public Guid ZoneId { get { lock (Key) { return _zoneId; }} set { lock(Key){ if(this._zoneId != value) { this._zoneId = value; this.OnZoneChanged(); } } } }

        public int FirstRowDisplayed { get { lock (Key) { return _firstRowDisplayed; } } set { lock (Key) { this._firstRowDisplayed = value; } } }

        public int FirstColumnDisplayed { get { lock (Key) { return _firstColumnDisplayed; } } set { lock (Key) { this._firstColumnDisplayed = value; } } }

        #endregion Public Properties

        #region Protected Methods

        void OnZoneChanged()
        {
            Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Zone, ViewSettings));
        }

        #endregion Protected Methods



        #region IAppViewZoneSettings Members

        /// <summary>
        /// Determine if this window zone settings instance contains a specific zone.
        /// </summary>
        /// <param name="zoneIdToFind">Find this zone id.</param>
        /// <returns>True if the zone was found, else false.</returns>
        public bool ContainsZone(Guid zoneIdToFind)
        {
            return zoneIdToFind == ZoneId;
        }

        /// <summary>
        /// Returns a flag indicating whether this window zones instance can maintain multiple zones.
        /// </summary>
        public bool SupportsMultipleZones
        {
            get { lock (Key) { return false; } }
        }

        /// <summary>
        /// Gets the zone count.
        /// </summary>
        public int ZoneCount
        {
            // Guid.Empty means no zone, so the count is 0 or 1.
            get { lock (Key) { return _zoneId != Guid.Empty ? 1 : 0; } }
        }

        /// <summary>
        /// Adds a zone, if zones are supported.
        /// </summary>
        /// <param name="zoneIdToAdd">The zone id to add.</param>
        public void AddZone(Guid zoneIdToAdd)
        {
            // There is only one slot, so adding a zone replaces any existing one.
            lock (Key) { ZoneId = zoneIdToAdd; }
        }

        /// <summary>
        /// Removes a zone.
        /// </summary>
        /// <param name="zoneIdToRemove">The zone id to remove.</param>
        public void RemoveZone(Guid zoneIdToRemove)
        {
            // The held zone is cleared only when it matches the argument.
            lock (Key) { if (_zoneId == zoneIdToRemove) { ZoneId = Guid.Empty; } }
        }

        /// <summary>
        /// Removes all zones.
        /// </summary>
        public void RemoveAllZones()
        {
            lock (Key) { ZoneId = Guid.Empty; }
        }

        /// <summary>
        /// Returns the zone at the specified index.
        /// </summary>
        /// <param name="index">The index at which to query.</param>
        /// <returns>The zone at the specified index if there is one, else Guid.Empty.</returns>
        public Guid GetZone(int index)
        {
            lock (Key)
            {
                Guid result;
                if (index == 0)
                {
                    result = _zoneId;
                }
                else
                {
                    // Only index 0 is valid, even when no zone is set. In that case it returns
                    // Guid.Empty.
                    throw new ArgumentOutOfRangeException("index", index, DocumentManagerResources.SpreadsheetDataSettings_GetZone_Index_out_of_range_);
                }
                return result;
            }
        }

        /// <summary>
        /// Return the zone ids being controlled by this instance.
        /// </summary>
        public List<Guid> ZoneIds
        {
            get
            {
                lock (Key)
                {
                    var result = new List<Guid>();
                    // Always returns one element, which is Guid.Empty when no zone is set. This
                    // differs from ZoneCount, which reports 0 in that case.
                    result.Add(_zoneId);
                    return result;
                }
            }
        }

        /// <summary>
        /// Adjust the zone ids so the regenerated zone ids gets settings properly.
        /// </summary>
        /// <param name="oldZoneIds">The list of previous zone ids.</param>
        /// <param name="newZoneIds">The list of new zone ids.</param>
        public void AdjustZoneIds(List<Guid> oldZoneIds, List<Guid> newZoneIds)
        {
            // Maps the zone by its position in oldZoneIds, so newZoneIds must be at least as long.
            // This writes the field directly, so no Changed event is raised.
            lock (Key)
            {
                if (oldZoneIds.Contains(_zoneId))
                {
                    _zoneId = newZoneIds[oldZoneIds.IndexOf(_zoneId)];
                }
            }
        }

        #endregion IAppViewZoneSettings Members

        #region IAppViewSettingsChunk Methods

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var r = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                bool success = r.PreRead(out thisVersion, out thisByteCount);
                if (success)
                {
                    success = FastReadContent(reader);
                    r.PostRead();
                }
                return success;
            }
        }

        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }

        void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            // This order must match FastReadContent: a 16-byte zone id, then the first row, then
            // the first column.
            writer.WriteField(entityId, Fields.ZoneId, _zoneId, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
            writer.WriteField(entityId, Fields.FirstRowDisplayed, _firstRowDisplayed, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
            writer.WriteField(entityId, Fields.FirstColumnDisplayed, _firstColumnDisplayed, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);
        }

        bool FastReadContent(BinaryReader reader)
        {
            _zoneId = new Guid(reader.ReadBytes(16));
            _firstRowDisplayed = reader.ReadInt32();
            _firstColumnDisplayed = reader.ReadInt32();
            return true;
        }

        #endregion IAppViewSettingsChunk Methods

        public override string ToString()
        {
            return "ZoneId=" + ZoneId.ToString() + ", FirstRowDisplayed=" + FirstRowDisplayed.ToString() + ", FirstColumnDisplayed=" + FirstColumnDisplayed.ToString();
        }
    }
}
