/*
 * Keeps the list of curve definitions for a graph view, one per zone id, and each definition also
 * records how curves in that zone are selected and moved. Zone edits run under the Key lock,
 * reject Guid.Empty, skip zones that are already present, and raise a Data change through
 * OnZoneChanged when the list changes. Writing stores each definition as its own child entity
 * linked to the parent, and can leave out zones named by a save context. Reading rebuilds the list
 * from the legacy binary layout: a count followed by fixed-size records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using CalroVex.Utils;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Variables;

using CalroVex.Common.General.EAVDataFormat;
using CommonGeneralFastSerialization = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using GeneralFastSerialization = CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;
using GraphCurveSelectionType = CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType;
using GraphCurveMoveType = CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType;

namespace Trios.Graph
{
  /// <summary>
  /// A collection of related graph curve identification settings.
  /// <para/>
  /// This implementation allows multiple graph curves.
  /// <para/>
  /// This object supports transactions.
  /// </summary>
  public class GraphDataSettings : AppViewSettingsChunkBase, IAppViewMultiZoneSettings
  {
    // We make this list private so that we can lock it here,
    // so that all users have to access it via the lock.
    private readonly List<GraphCurveDefinition> _curveDefinitions = new List<GraphCurveDefinition>();

    #region Constructor

    /// <summary>
    /// Starts with no zones.
    /// </summary>
    public GraphDataSettings()
    {
    }

    /// <summary>
    /// Constructs a single-zone object for the specified zone.
    /// </summary>
    public GraphDataSettings(Guid zoneId)
    {
      // Goes through AddZone, so an empty id throws and a change event is raised.
      this.AddZone(zoneId);
    }
    #endregion

    #region private mothods

    /// <summary>
    /// When the zone list is changed, call this.
    /// </summary>
    private void OnZoneChanged()
    {
      // Zone adds and removes report here, and the batch methods call it once per call, not once
      // per zone.
      this.Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Data, this.ViewSettings));
    }
    #endregion

    /// <summary>
    /// A linear scan that takes no lock itself; the zone methods call it while they already hold
    /// Key.
    /// </summary>
    public bool ContainsZone(Guid zoneId)
    {
      bool ret = false;
      foreach (GraphCurveDefinition curveDefinition in this._curveDefinitions)
      {
        if (zoneId == curveDefinition.ZoneId)
        {
          ret = true;
          break;
        }
      }

      return ret;
    }

    #region IAppViewMultiZoneSettings Members

    public bool SupportsMultipleZones
    {
      get
      {
        lock (Key)
        {
          return true;
        }
      }
    }

    public int ZoneCount
    {
      get
      {
        lock (Key)
        {
          return this._curveDefinitions.Count;
        }
      }
    }

    public void AddZone(Guid zoneId)
    {
      lock (Key)
      {
        CheckZoneId(zoneId);
        // A zone that is already present is ignored silently, with no event.
        if (!this.ContainsZone(zoneId))
        {
          this._curveDefinitions.Add(new GraphCurveDefinition(zoneId));
          this.OnZoneChanged();
        }
      }
    }

    public List<Guid> AddZones(List<Guid> zoneIds)
    {
      lock (Key)
      {
        List<Guid> added = new List<Guid>();

        foreach (Guid zoneId in zoneIds)
        {
          // An empty id throws partway through the loop. Zones added before it stay in the list,
          // and no change event is raised.
          CheckZoneId(zoneId);
          if (!this.ContainsZone(zoneId))
          {
            this._curveDefinitions.Add(new GraphCurveDefinition(zoneId));
            added.Add(zoneId);
          }
        }

        // Only ids actually added are returned. This skips zones already present and ids repeated
        // within zoneIds, and one event covers all the additions.
        if (added.Count != 0)
        {
          this.OnZoneChanged();
        }

        return added;
      }
    }

    public void RemoveZone(Guid zoneId)
    {
      lock (Key)
      {
        // The break right after Remove matters, because continuing the foreach after the list
        // changes would throw.
        foreach (GraphCurveDefinition curveDefinition in this._curveDefinitions)
        {
          if (zoneId == curveDefinition.ZoneId)
          {
            this._curveDefinitions.Remove(curveDefinition);
            this.OnZoneChanged();
            break;
          }
        }
      }
    }

    public List<Guid> RemoveZones(List<Guid> zoneIds)
    {
      lock (Key)
      {
        List<Guid> removed = new List<Guid>();

        // Walks backward so that RemoveAt does not shift entries not yet checked. Removed ids come
        // out in reverse list order.
        for (int index = this._curveDefinitions.Count - 1; index >= 0; --index)
        {
          Guid curveDefinitionZoneId = this._curveDefinitions[index].ZoneId;
          if (zoneIds.Contains(curveDefinitionZoneId))
          {
            this._curveDefinitions.RemoveAt(index);
            removed.Add(curveDefinitionZoneId);
          }
        }

        if (removed.Count != 0)
        {
          this.OnZoneChanged();
        }

        return removed;
      }
    }

    public void RemoveAllZones()
    {
      lock (Key)
      {
        // Raises a change even when the list was already empty.
        this._curveDefinitions.Clear();
        this.OnZoneChanged();
      }
    }

    /// <summary>
    /// Removes all zones which are not defined in the passed document.
    /// </summary>
    public void RemoveAllZones(ResultsDoc ignoreDocument)
    {
      CheckParameter.ForNull(ignoreDocument, null);

      lock (Key)
      {
        for (int index = this._curveDefinitions.Count - 1; index >= 0; --index)
        {
          var curveDefinition = this._curveDefinitions[index];
          // Keeps only zones the document contains. A change event follows even if nothing was
          // removed.
          if (!ignoreDocument.ContainsZone(curveDefinition.ZoneId))
          {
            this._curveDefinitions.RemoveAt(index);
          }
        }

        this.OnZoneChanged();
      }

    }

    public Guid GetZone(int index)
    {
      lock (Key)
      {
        // An index past the end returns Guid.Empty instead of throwing.
        return index < this._curveDefinitions.Count ? this._curveDefinitions[index].ZoneId : Guid.Empty;
      }
    }

    public List<Guid> ZoneIds
    {
      get
      {
        lock (Key)
        {
          List<Guid> zoneIds = new List<Guid>();
          // ZoneCount and GetZone take Key again, which does not block because a lock is reentrant
          // on the same thread.
          for (int index = 0; index < this.ZoneCount; ++index)
          {
            zoneIds.Add(this.GetZone(index));
          }

          return zoneIds;
        }
      }
    }

    public void AdjustZoneIds(List<Guid> fromIds, List<Guid> toIds)
    {
      lock (Key)
      {
        int curveDefCount = this._curveDefinitions.Count;
        for (int curveDefIndex = 0; curveDefIndex < curveDefCount; ++curveDefIndex)
        {
          // only interested in ones we care about
          Guid curveDefinitionZoneId = this._curveDefinitions[curveDefIndex].ZoneId;
          if (fromIds.Contains(curveDefinitionZoneId))
          {
            // toIds is read at the id's position in fromIds, so the two lists must be parallel.
            // With fromIds [A, B] and toIds [C, D], a definition on B moves to D. No change event
            // is raised here.
            int i = fromIds.IndexOf(curveDefinitionZoneId);

            // Gotchya: we have to copy the value type, update it, and then set it back.
            GraphCurveDefinition gcd = this._curveDefinitions[curveDefIndex];
            gcd.ZoneId = toIds[i];
            this._curveDefinitions[curveDefIndex] = gcd;
          }
        }
      }
    }

    public void AddZone(Guid zoneId, GraphCurveSelectionType selectionType)
    {
      lock (Key)
      {
        CheckZoneId(zoneId);
        if (!this.ContainsZone(zoneId))
        {
          this._curveDefinitions.Add(new GraphCurveDefinition(zoneId, selectionType));
          this.OnZoneChanged();
        }
      }
    }

    public void AddZone(Guid zoneId, GraphCurveSelectionType selectionType, GraphCurveMoveType moveType)
    {
      lock (Key)
      {
        CheckZoneId(zoneId);
        if (!this.ContainsZone(zoneId))
        {
          this._curveDefinitions.Add(new GraphCurveDefinition(zoneId, selectionType, moveType));
          this.OnZoneChanged();
        }
      }
    }

    public GraphCurveDefinition GetZoneDefinition(int index)
    {
      lock (Key)
      {
        // Unlike GetZone, an out-of-range index throws here.
        return this._curveDefinitions[index];
      }
    }
    #endregion

    #region IWritable Members

    public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
    {
      bool completedSuccessfully = false;

      lock (Key)
      {
        GeneralFastSerialization.FastSerializationReadHelper2 helper = new GeneralFastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

        byte formatVersion;
        int nestedPosition;
        bool preReadCompletedSuccessfully = helper.PreRead(out formatVersion, out nestedPosition);

        if (preReadCompletedSuccessfully)
        {
          // Content is read only after a valid header, and PostRead runs only on that path.
          completedSuccessfully = this.FastReadContent(reader);
          
          helper.PostRead();
        }

        return completedSuccessfully;
      }
    }

    public override EntityId? Write(
      CommonGeneralFastSerialization.IWriter writer,
      object context,
      EntityId? entityIdToUse = null,
      Keyword elementKeyword = null)
    {
      lock (Key)
      {
        return EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse,
          ObjectTypeId, Version, FastWriteContent);
      }
    }

    #region private properties

    /// <summary>
    /// The type tag and version go to both the read helper and WriteObject, so reading and writing
    /// must agree on them.
    /// </summary>
    private short ObjectTypeId => 8745;

    private byte Version => 1;

    #endregion

    private void FastWriteContent(
      CommonGeneralFastSerialization.IWriter writer,
      EntityId entityId,
      object context)
    {
      // if our caller told us to ignore certain zone ids, we obey that
      AppViewSettingsBase.AppViewSave saveContext = context as AppViewSettingsBase.AppViewSave;
      IEnumerable<GraphCurveDefinition> definitionsToWrite;
      int definitionCount;
      if (saveContext == null)
      {
        definitionsToWrite = this._curveDefinitions;
        definitionCount = this._curveDefinitions.Count;
      }
      else
      {
        // With no ignore ids nothing is filtered. The lazy Where query is enumerated twice, once
        // for the count and once for writing, both under the Write lock.
        IEnumerable<Guid> idsToIgnore = (saveContext.IdsToIgnore ?? Array.Empty<Guid>());
        definitionsToWrite = this._curveDefinitions.Where(cd => !idsToIgnore.Contains(cd.ZoneId));
        definitionCount = definitionsToWrite.Count();
      }

      // The count is written only in the legacy format, where FastReadContent expects it ahead of
      // the records.
      writer.WriteLegacyFormatOnly(definitionCount);

      // Each written definition is paired with its position among the written ones, so skipped
      // zones leave no gaps in PositionInParent.
      foreach (var(definition, index) in definitionsToWrite.Select((definition, index) => (definition, index)))
      {
        // Each definition gets a fresh entity id for its own fields, and that id is linked to the
        // parent through the GraphCurveDefinition field.
        EntityId curveDefinitionEntityId = writer.GetNextEntityId();

        writer.WriteField(curveDefinitionEntityId,
          Fields.ZoneId,
          definition.ZoneId,
          TargetFormatFlags.LegacyWrite | TargetFormatFlags.EavNoWrite);

        // Both the in-memory and the legacy enum types are passed with the integer value, so the
        // writer can map between them.
        writer.WriteEnumField(curveDefinitionEntityId,
          Fields.GraphCurveSelectionType,
          typeof(GraphCurveSelectionType),
          typeof(CalroVex.Common.LegacyTriFileFormat.GraphCurveSelectionType),
          (int)definition.SelectionType,
          TargetFormatFlags.LegacyWrite | TargetFormatFlags.EavNoWrite);

        writer.WriteEnumField(curveDefinitionEntityId,
          Fields.GraphCurveMoveType,
          typeof(GraphCurveMoveType),
          typeof(CalroVex.Common.LegacyTriFileFormat.GraphCurveMoveType),
          (int)definition.MoveType,
          TargetFormatFlags.LegacyWrite | TargetFormatFlags.EavNoWrite);

        writer.WriteField(curveDefinitionEntityId,
          Fields.PositionInParent,
          index,
          TargetFormatFlags.EavNoWrite);

        writer.WriteField(entityId, Fields.GraphCurveDefinition, curveDefinitionEntityId);
      }
    }

    private bool FastReadContent(BinaryReader reader)
    {

      // Each record is a 16-byte zone id followed by selection type and move type as 32-bit
      // integers, the same order the writer emits those legacy fields.
      int count = reader.ReadInt32();
      // Replaces any existing zones. This path raises no change event and does not check for empty
      // ids.
      _curveDefinitions.Clear();
      for (int j = 0; j < count; ++j)
      {
        Guid zoneId = new Guid(reader.ReadBytes(16));
        CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType selectionType = (CalroVex.CommonComponents.Graph.Curves.GraphCurveSelectionType)reader.ReadInt32();
        CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType moveType = (CalroVex.CommonComponents.Graph.Curves.GraphCurveMoveType)reader.ReadInt32();
        _curveDefinitions.Add(new GraphCurveDefinition(zoneId, selectionType, moveType));
      }

      // Returns true once the loop finishes; a stream that ends early makes the reader throw
      // instead.
      return true;
    }
    #endregion
    #region Private Members

    private void CheckZoneId(Guid zoneId)
    {
      // Every add path calls this first, so Guid.Empty never enters the list through AddZone or
      // AddZones.
      if (zoneId == Guid.Empty)
      {
        throw new ArgumentException(Trios.DocumentManagers.DocumentManagerResources.GraphDataSettings_CheckZoneId_The_zone_id_cannot_be_null, nameof(zoneId));
      }
    }
    #endregion
  }
}
