/*
 * Keeps the axis defaults for a graph or table procedure, where each axis holds a list of variable
 * ids, and keeps those lists in step as variables are renamed, removed or swapped for equivalents.
 * Edits raise change events through Events, and batch them into one MultipleEventArgs where many
 * variables change at once. The displayed-variable queries treat the first two axis entries as X
 * and the rest as Y, pairing each unique id with an AxisValues built from its axis. Serialization
 * writes the axis collection as a nested entity and reads it back into the existing collection,
 * both under the Key lock.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using CalroVex.Utils;

using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.CommonComponents.General;

using CalroVex.Common.General.EAVDataFormat;
using CommonGeneralFastSerialization = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using GeneralFastSerialization = CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;

namespace Trios.Graph
{
  /// <summary>
  /// Settings for graph and table procedures.
  /// <para/>
  /// This object supports transactions.
  /// </summary>
  public sealed class GraphDataProcedureSettings : AppViewSettingsChunkBase, IAppViewVariableDataProcedureSettings
  {
    #region Axis Settings

    /// <summary>
    /// Get or set the axis defaults collection.
    /// <para/>
    /// Notifies of a change to the view settings data, and only if the variables changed.
    /// </summary>
    public GraphAxisDefaultsCollection AxisSettings
    {
      get
      {
        return _axisSettings;
      }

      set
      {
        lock (Key)
        {
          // Null is rejected before anything is replaced, so _axisSettings stays non-null for the
          // other members, which index into it without checks.
          CheckParameter.ForNull(value, null);

          // Important: we get variables from the entire collection here.
          List<Guid> oldVariableIds = GetVariables(_axisSettings);
          List<Guid> newVariableIds = GetVariables(value);

          // The old ids are gathered before the swap, because after it the old collection is no
          // longer held here.
          _axisSettings = value;

          // Only notify if the variable lists have any differences in content.
          bool same = true;
          // The comparison ignores order. It tests that each old id appears somewhere in the
          // new list, and each new id appears somewhere in the old list.
          if (oldVariableIds.Count == newVariableIds.Count)
          {
            // Example: old [A, B] and new [B, A] count as the same and raise nothing, while old
            // [A, B] and new [A, C] differ at B and raise a Data change.
            for (int i = 0; i < oldVariableIds.Count; ++i)
            {
              Guid guid = oldVariableIds[i];
              if (!newVariableIds.Contains(guid) || !oldVariableIds.Contains(newVariableIds[i]))
              {
                same = false;
                break;
              }
            }
          }
          else
          {
            same = false;
          }

          if (!same)
          {
            // Raised while Key is still held, so handlers run before the setter returns.
            Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.Data, ViewSettings));
          }
        }
      }
    }

    /// <summary>
    /// Get all of the variables in the specified collection.
    /// </summary>
    private static List<Guid> GetVariables(GraphAxisDefaultsCollection settings)
    {
      // A null collection yields an empty list, so an unset old value still compares. Ids repeated
      // across axes are kept, and the setter's count check sees them.
      List<Guid> guids = new List<Guid>();
      if (settings != null)
      {
        for (int i = 0; i < settings.Count; ++i)
        {
          GraphAxisDefaults axisDefaults = settings[i];
          guids.AddRange(axisDefaults.Variables);
        }
      }

      return guids;
    }

    #endregion

    public void ReplaceVariable( Guid oldVariableId, Guid newVariableId )
    {
      // Only the first matching slot in each axis is replaced before moving to the next axis. The
      // event is raised even when no slot matched.
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        for( int j = 0; j < _axisSettings[i].Variables.Count; ++j )
        {
          if( _axisSettings[i].Variables[j] == oldVariableId )
          {
            _axisSettings[i].Variables[j] = newVariableId;
            break;
          }
        }
      }

      Events.Changed( new VariableModifiedEventArgs( oldVariableId,
                                                     newVariableId,
                                                     VariableModifiedParts.NamesUnitsConstants ) );
    }
    public void RemoveVariable( Guid variableId )
    {
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        // Each axis loses the id if it has it. The removal event is raised once, whether or not
        // any axis held the id.
        if( _axisSettings[i].Variables.Contains( variableId ) )
        {
          _axisSettings[i].Variables.Remove( variableId );
        }
      }

      Events.Changed( new VariableRemovedEventArgs( variableId ) );
    }
    public void RemoveVariables( List<Guid> variableIds )
    {
      // Very important: send out one multiple notification event.  Otherwise
      // each individual notification could trigger an application event
      // which queries a modified test template, which queries the viewsettings,
      // which queries the TestVariableList([the default of] which calls SyncAssociatedVariables),
      // STOMPING THE CHANGES we just made!  We can't let that happen.
      MultipleEventArgs events = new MultipleEventArgs();
      // One VariableRemovedEventArgs is queued per axis that held the id, so an id on two axes
      // gives two entries in the batch.
      foreach( Guid variableId in variableIds )
      {
        for( int i = 0; i < _axisSettings.Count; ++i )
        {
          if( _axisSettings[i].Variables.Contains( variableId ) )
          {
            _axisSettings[i].Variables.Remove( variableId );
            events.Add( new VariableRemovedEventArgs( variableId ) );
          }
        }
      }

      // The batch goes straight to OnChanged, and it is raised even when nothing was removed.
      if( Events.OnChanged != null )
      {
        Events.OnChanged( this, events );
      }
    }
    public bool UsingVariable( Guid variableId )
    {
      bool usingIt = false;
      // Stops at the first axis that holds the id. Guid.Empty is treated like any other id.
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        if( _axisSettings[i].Variables.Contains( variableId ) )
        {
          usingIt = true;
          break;
        }
      }

      return usingIt;
    }
    public Collection<Guid> GetVariableList()
    {
      var ret = new List<Guid>();
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        foreach( var guid in _axisSettings[i].Variables )
        {
          // Keeps first-seen order and drops ids repeated across axes. Guid.Empty slots are kept
          // here, unlike in DisplayedVariables.
          if( ! ret.Contains( guid ) )
          {
            ret.Add( guid );
          }
        }
      }
      return new Collection<Guid>( ret );
    }
    /// <summary>
    /// Replaces all of the ids with their suitable equivalents from the available list.
    /// </summary>
    /// <param name="availableVariables"></param>
    public void ReplaceVariablesWithEquivalents( List<Guid> availableVariables )
    {
      bool someChange = false;
      MultipleEventArgs multi = new MultipleEventArgs();
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        for( int v = 0; v < _axisSettings[i].Variables.Count; ++v )
        {
          Guid variableId = _axisSettings[i].Variables[v];
          // Empty slots and ids that are already available stay as they are; only the remaining
          // ids are sent to VariablesManager for an equivalent.
          if( variableId == Guid.Empty )
          {
            continue;
          }

          if( availableVariables.Contains( variableId ) )
          {
            continue;
          }

          Guid newId = VariablesManager.Instance.GetEquivalent( variableId, availableVariables );
          // When the same id comes back, the slot is left alone and no event is queued. The batch
          // is raised only if some slot changed.
          if( newId != variableId )
          {
            _axisSettings[i].Variables[v] = newId;
            someChange = true;

            multi.Add( new VariableModifiedEventArgs( variableId, newId, VariableModifiedParts.NamesUnitsConstants ) );
          }
        }
      }
      if( someChange && Events.OnChanged != null )
      {
        Events.OnChanged( this, multi );
      }

      return;
    }
    public void ReplaceVariablesWithEquivalentUnits( List<Guid> availableVariables )
    {
      bool processRemovalOfDups = true;
      bool someChange = false;
      MultipleEventArgs multi = new MultipleEventArgs();

      // foundVars covers all axes, so one available variable can fill at most one slot in the
      // whole collection.
      List<Guid> foundVars = new List<Guid>();
      for( int i = 0; i < _axisSettings.Count; ++i )
      {
        // Walks each axis backward so that RemoveAt below only shifts slots that were already
        // visited.
        for( int v = _axisSettings[i].Variables.Count - 1; v >= 0; --v )
        {
          Guid variableId = _axisSettings[i].Variables[v];
          if( variableId == Guid.Empty )
          {
            continue;
          }

          if( availableVariables.Contains( variableId ) )
          {
            continue;
          }

          // Find this variable and check for a unit match on the available variables.
          Variable keyVariable = VariablesManager.Instance.FindVariable( variableId );
          // Ids the manager cannot find are left untouched.
          if( keyVariable != null )
          {
            // The candidate is the first available variable whose unit type matches, taken in the
            // order of availableVariables.
            Guid keyUnitTypeId = keyVariable.UnitType.Id;
            // Look through the matching unit type list
            foreach( Guid aVar in availableVariables )
            {
              Variable availVariable = VariablesManager.Instance.FindVariable( aVar );
              // Example: two slots hold unavailable ids X and Y, both of the same unit type, and T
              // is the only available variable of that type. The first slot visited becomes T. The
              // second finds T already used, so it is removed rather than matched to some other
              // variable.
              if( availVariable != null && availVariable.UnitType.Id == keyUnitTypeId )
              {
                // If this variable is already found, then we don't want any duplicates.
                if( processRemovalOfDups && foundVars.Contains( aVar ) )
                {
                  // bingo!  remove this one..
                  _axisSettings[i].Variables.RemoveAt( v );
                  someChange = true;
                  multi.Add( new VariableRemovedEventArgs( variableId ) );
                  break;
                }

                foundVars.Add( aVar );

                // Replace it with this variable.
                _axisSettings[i].Variables[v] = aVar;
                someChange = true;
                multi.Add( new VariableModifiedEventArgs( variableId, aVar, VariableModifiedParts.NamesUnitsConstants ) );
                break;
              }
            }
          }
        }
      }

      if( someChange && Events.OnChanged != null )
      {
        Events.OnChanged( this, multi );
      }

      return;
    }

    public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
    {
      bool completedSuccessfully = false;

      lock (Key)
      {
        var helper = new GeneralFastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);

        byte formatVersion;
        int nestedPosition;
        // PostRead runs only after a successful PreRead. A failed header leaves the content
        // unread, and Read returns false.
        bool preReadCompletedSuccessfully = helper.PreRead(out formatVersion, out nestedPosition);

        if (preReadCompletedSuccessfully)
        {
          // The axis collection reads itself from the same stream, in place into the existing
          // instance.
          completedSuccessfully = FastReadContent(reader, log, o);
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
        // WriteObject writes the entity wrapper tagged with ObjectTypeId and Version, and calls
        // FastWriteContent for the body.
        return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
      }
    }

    #region private properties

    /// <summary>
    /// The type tag and version go to both the read helper and WriteObject, so reading and writing
    /// must agree on them.
    /// </summary>
    private short ObjectTypeId => 8746;

    private byte Version => 1;

    #endregion

    private void FastWriteContent(
      CommonGeneralFastSerialization.IWriter writer,
      EntityId entityId,
      object context)
    {
      // The collection is written as its own entity first, and its returned id is then stored in
      // the AxisSettings field, which links parent to child.
      EntityId? axisSettingsId = _axisSettings.Write(writer, context);

      writer.WriteField(entityId, Fields.AxisSettings, axisSettingsId);
    }

    private bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
    {
      bool axisSettingsSuccess = _axisSettings.Read(reader, log, o);

      return axisSettingsSuccess;
    }

    /// <summary>
    /// Starts as an empty collection, so the variable methods work before any read or assignment.
    /// </summary>
    private GraphAxisDefaultsCollection _axisSettings = new GraphAxisDefaultsCollection();

    public List<Guid> DisplayedVariables
    {
      get
      {
        // Built on GetVariableList, so the result is unique across axes and in first-seen order;
        // this loop then drops Guid.Empty.
        Collection<Guid> declaredVariables = this.GetVariableList();
        List<Guid> ret = new List<Guid>();
        
        for (int i = 0; i < declaredVariables.Count; ++i)
        {
          if (declaredVariables[i] != Guid.Empty)
          {
            ret.Add(declaredVariables[i]);
          }
        }
        return ret;
      }
    }

    public List<Guid> GetDisplayedXVariables(out List< IAxisValues> valueHelpers)
    {
      // Axis entries 0 and 1 are the X axes, so the collection is expected to hold at least two
      // entries.
      return this.GetDisplayedVariables(0, 1, out valueHelpers);
    }

    public List<Guid> GetDisplayedYVariables(out List<IAxisValues> valueHelpers)
    {
      // Y axes are entry 2 through the last entry. With five entries that is 2, 3 and 4; with two
      // or fewer entries the loop does not run.
      return this.GetDisplayedVariables(2, this._axisSettings.Count - 1, out valueHelpers);
    }

    public List<Guid> GetDisplayedVariables(int startIndex, int endIndex, out List<IAxisValues> valueHelpers)
    {
      var ret = new List<Guid>();
      valueHelpers = new List<IAxisValues>();

      for (int i = startIndex; i <= endIndex; ++i)
      {
        // One AxisValues per axis is shared by every variable listed from that axis, so
        // valueHelpers lines up index for index with the returned ids.
        AxisValues axisValues = new AxisValues(this._axisSettings[i]);
        foreach (Guid variableId in this._axisSettings[i].Variables)
        {
          // An id that appears on several axes is listed once, with the scaling of the first axis
          // that holds it.
          if (variableId != Guid.Empty && ret.Contains(variableId) == false)
          {
            ret.Add(variableId);
            valueHelpers.Add(axisValues);
          }
        }
      }

      return ret;
    }
  }
}
