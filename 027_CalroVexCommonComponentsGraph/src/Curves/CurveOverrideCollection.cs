using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using System.IO;
using Immutable2;
using IWriter = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Holds the settings for an IGraphCurve that are specific to this Graph - basically, its presence in the dictionary (i.e. is it a member of this graph),
    /// its axis settings (units, range, log/linear) and its style settings (color, symbol, line)
    /// </summary>
    public class CurveOverrideCollection : IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
    {
		#region Constructors
        public CurveOverrideCollection(MainGraph mainGraph)
		{
            CheckParameter.ForNull(mainGraph);
            _mainGraph = mainGraph;
		}

		#endregion Constructors

        #region Public -

		#region Public Properties -

        public int Count
        {
            get { return _collection.Count; }
        }

        public CurveOverride this[int index]
        {
            get { return _collection[index]; }
        }

		#endregion Public Properties

        #region Events

        public event EventHandler CurveSettingsChanged;
        private void OnCurveSettingsChanged()
        {
            EventHandler handler = CurveSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        #endregion Events

        #region Public Methods -
        
        public CurveOverride Add(IGraphCurve curve)
        {
            // Does a curve override already exist for this curve? If not, add one.   Default values will be used if it is created.
            CurveOverride curveOverride = new CurveOverride(curve, _mainGraph);
            // Goes through AddCurveOverride so the collection subscribes to the override's
            // CurveSettingsChanged and re-raises it.
            AddCurveOverride(curveOverride);
            return curveOverride;
        }

        public CurveOverride Add(Guid fileOrZoneId)
        {
            // Does a curve override already exist for this curve? If not, add one.   Default values will be used if it is created.
            CurveOverride curveOverride = new CurveOverride(fileOrZoneId, _mainGraph);
            AddCurveOverride(curveOverride);
            return curveOverride;
        }

        public void Remove(IGraphCurve curve)
        {
            // Removes only the first matching override; duplicates added by Add stay in the list.
            for (int index = 0; index < _collection.Count; index++)
            {
                CurveOverride curveOverride = _collection[index];
                if (curveOverride.Matches(curve))
                {
                    RemoveCurve(curveOverride, index);
                    break;
                }
            }
        }

        public void Remove(IGraphResultsMatrix resultsMatrix)
        {
            // Fillout removes curve overrides in a strange way where it removes all the tables at once (ATS files) but removes individual curve overrides per curve (UTS)
            // So I have to look for all curve overrides with the same Zone for it in order to remove the entire table
            for (int index = _collection.Count - 1; index >= 0; index--)
            {
                CurveOverride curveOverride = _collection[index];
                if (curveOverride.MatchesZoneOnly(resultsMatrix))
                {
                    RemoveCurve(curveOverride, index);
                }
            }
        }

        public void Remove(Guid fileOrZoneId)
        {
            for (int index = 0; index < _collection.Count; index++)
            {
                CurveOverride curveOverride = _collection[index];
                // An id match alone is not enough: an override that carries a curve definition
                // shares the id but belongs to a single curve inside the zone and must be left
                // alone.
                if (curveOverride.FileOrZoneId == fileOrZoneId)
                {
                    // Must explicitly match the zone as well
                    if (!curveOverride.HasCurveDefinition)
                    {
                        RemoveCurve(curveOverride, index);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// If no override matches, nothing is replaced or added. The replacement takes over the
        /// change notification subscription from the old entry.
        /// </summary>
        public void Replace(IGraphCurve curve, CurveOverride replacement)
        {
            for (int index = 0; index < _collection.Count; index++)
            {
                CurveOverride curveOverride = _collection[index];
                if (curveOverride.Matches(curve))
                {
                    curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
                    _collection[index] = replacement;
                    replacement.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
                    break;
                }
            }
        }

        /// <summary>
        /// Like the curve overload, only an override without a curve definition is replaced, so a
        /// curve-level entry sharing the id is never overwritten.
        /// </summary>
        public void Replace(Guid fileOrZoneId, CurveOverride replacement)
        {
            for (int index = 0; index < _collection.Count; index++)
            {
                CurveOverride curveOverride = _collection[index];
                if (curveOverride.FileOrZoneId == fileOrZoneId)
                {
                    if (!curveOverride.HasCurveDefinition)
                    {
                        curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
                        _collection[index] = replacement;
                        replacement.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears curve overrides, except for the special curves.
        /// For spacial curves, the order and style are remembered.
        /// </summary>
        public void ClearExceptSpecial()
        {
            // Walks backwards because RemoveCurve removes by index during the loop.
            for (int index = _collection.Count - 1; index >= 0; index --)
            {
                CurveOverride curveOverride = _collection[index];
                if (!IsSpecialCurve(curveOverride))
                {
                    RemoveCurve(curveOverride, index);
                }
            }
        }

        public int CountExcludingSpecial()
        {
            int count = 0;
            for (int index = _collection.Count - 1; index >= 0; index--)
            {
                CurveOverride curveOverride = _collection[index];
                if (!IsSpecialCurve(curveOverride))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// An override is special only if it has a curve definition whose results matrix id is
        /// non-empty and a matrix with that id is in the main graph's curves; otherwise, including
        /// when no matrix matches, it is not special.
        /// </summary>
        private bool IsSpecialCurve(CurveOverride curveOverride)
        {
            bool isSpecialCurve = false;
            if (curveOverride.HasCurveDefinition)
            {
                if (curveOverride.CurveDefinition.ResultsMatrixId != Guid.Empty)
                {
                    // The cast in foreach throws if the graph's curves hold anything other than
                    // GraphResultsMatrix.
                    foreach (GraphResultsMatrix resultsMatrix in _mainGraph.Curves)
                    {
                        if (resultsMatrix.MatrixId == curveOverride.CurveDefinition.ResultsMatrixId)
                        {
                            isSpecialCurve = resultsMatrix.IsSpecialCurve;
                            break;
                        }
                    }
                }
            }
            return isSpecialCurve;
        }

        public CurveOverride Find(IGraphCurve curve)
        {
            foreach (CurveOverride curveOverride in _collection)
            {
                if (curveOverride.Matches(curve))
                {
                    return curveOverride;
                }
            }
            return null;
        }

        public List<CurveOverride> Find(IGraphResultsMatrix resultsMatrix)
        {
            List<CurveOverride> curveOverrides = new List<CurveOverride>();
            foreach (CurveOverride curveOverride in _collection)
            {
                if (curveOverride.MatchesZoneOnly(resultsMatrix))
                {
                    curveOverrides.Add(curveOverride);
                }
            }
            return curveOverrides;
        }

        /// <summary>
        /// Uses Matches(Guid), not the id and HasCurveDefinition test that Remove and Replace use,
        /// so the entry found may differ from the one those methods act on.
        /// </summary>
        public CurveOverride Find(Guid fileOrZoneId)
        {
            foreach (CurveOverride curveOverride in _collection)
            {
                if (curveOverride.Matches(fileOrZoneId))
                {
                    return curveOverride;
                }
            }
            return null;
        }

        /// <summary>
        /// Tests to see if the specified Curve has a CurveOverride.  If so, it's a member of this graph
        /// </summary>
        public bool Contains(GraphCurve curve)
        {
            return Find(curve) != null;
        }

        /// <summary>
        /// Tests to see if the specified FileOrZoneId has a CurveOverride.  If so, it's a member of this graph
        /// </summary>
        public bool Contains(Guid fileOrZoneId)
        {
            return Find(fileOrZoneId) != null;
        }

        #endregion

		#region IGraphObjectUndo Members

        /// <summary>
        /// Returns null when the main graph is not recording undo; callers pass that null on to
        /// CompleteChangeCurveOverride, which then only raises the change.
        /// </summary>
        public GraphCommand StartChangeCurveOverride([Localizable(false)] string propertyName)
        {
            if (_mainGraph.AddCommandToUndo)
            {
                return new GraphCommandAutoStore(this, GraphAction.CurveOverrideChanged, GraphStringPool.Instance.GetUndoString(propertyName));
            }
            else return null;
        }

        /// <summary>
        /// Completes a change to curve override, with undo.  Always initiate the change with 
        /// StartChangeCurveOverride().  Can be called multiple times if there are multipe properties
        /// to change.
        /// </summary>
        /// <param name="command"></param>
        public void CompleteChangeCurveOverride(GraphCommand command)
        {
            // A null command means no undo is recorded, but the action is still posted below so
            // listeners still refresh.
            if (command != null)
            {
                command.StoreMementoNew(this, null);
            }

            // Post the action occurrence, notifying all parties of the change and registering the change in the undo stack
            ObjectSettingsEventArgs eventArgs = new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command);
            if (_mainGraph != null)
            {
                _mainGraph.OnActionOccurred(eventArgs);
            }
        }


		#endregion

        #region IFastSerialization

        public Int16 ObjectTypeId
        {
            // Type id written into the stream header and checked on read; changing it makes
            // existing files unreadable.
            get { return 8754; }
        }

        #region Read

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
			int count = reader.ReadInt32();
            bool success = true;
            // Unsubscribes the old entries before replacing the list, so they no longer raise
            // this collection's change event.
            foreach (CurveOverride oldOverride in _collection)
            {
                oldOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
            }
            _collection = new List<CurveOverride>();

            for (int i = 0; i < count; i++)
            {
                CurveOverride curveOverride = new CurveOverride(_mainGraph);
                if (!curveOverride.Read(reader, log, o))
                {
                    // Stops at the first override that fails to read; the ones already read stay
                    // in the collection and false is returned.
                    success = false;
                    break;
                }
                AddCurveOverride(curveOverride);
            }
            return success;
        }

        #endregion //Read

        #region Write

        /// <summary>
        /// Writes the curve overrides of this collection.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        public void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            List<CurveOverride> curveOverrides = _collection;
            int count = curveOverrides.Count;
            // The count goes only into the legacy format; the entity/attribute/value format uses
            // PositionInParent on each child to keep the order.
            writer.WriteLegacyFormatOnly(count);

            for (int i = 0; i < count; i++)
            {
                // Write always returns an id here, so .Value does not throw.
                EntityId? curveOverrideEntityId = curveOverrides[i].Write(writer, context);
                writer.WriteField(curveOverrideEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                writer.WriteField(entityId, Fields.CurveOverride, curveOverrideEntityId);
            }
        }

		/// <summary>
		/// Reads the specified reader.
		/// </summary>
		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 readHelper = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte version;
			int length;
			// PreRead checks the header against ObjectTypeId and Version and gives the content
			// length; PostRead runs only when the header was accepted.
			bool success = readHelper.PreRead(out version, out length);
			if (success)
			{
				success = FastReadContent(reader, log, o);
				readHelper.PostRead();
			}
			return success;
		}

		/// <summary>
		/// elementKeyword is not used; entityIdToUse, when given, is passed to GetNextEntityId.
		/// </summary>
		public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			EntityId entityId = writer.GetNextEntityId(entityIdToUse);
			FastSerializationWriteHelperV2.Write(writer, entityId, ObjectTypeId, Version, FastWriteContent, context);
			return entityId;
		}

		public byte Version
		{
			get { return 1; }
		}

        #endregion //Write
        #endregion //IFastSerialization

        #region Undo

        public bool Undoing
        {
            get
            {
                return _mainGraph.Undoing;
            }
            set
            {
                _mainGraph.Undoing = value;
            }
        }

        public void LoadMemento(Stream stream)
        {
            // Restores the whole override list at once, so the legend and properties are refreshed
            // afterwards rather than per property.
            GraphCommand.LoadMemento(stream, this, null);
            // Since we are reloading the memento for the entire curve override list, need to broadcast a change to the properties
            _mainGraph.OnLegendContentsChanged(true);
            _mainGraph.OnPropertiesChanged();
        }

        public void OnPropertiesChanged()
        {
            if (_mainGraph != null)
            {
                _mainGraph.OnPropertiesChanged();
            }
        }

        public bool CanUndo
        {
            get { return (_mainGraph != null) && _mainGraph.CanUndo; }
        }


        #endregion //Undo
        #endregion Public

        #region Private Methods

        /// <summary>
        /// Adds the curve override and hooks up change notifications from it.
        /// </summary>
        /// <param name="curveOverride">The curve override.</param>
        private void AddCurveOverride(CurveOverride curveOverride)
        {
            _collection.Add(curveOverride);
            curveOverride.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
        }

        void CurveOverrideCurveSettingsChanged(object sender, EventArgs e)
        {
            OnCurveSettingsChanged();
        }

        /// <summary>
        /// Remove the curve and removes change notifications.
        /// </summary>
        /// <param name="curveOverride">The curve override.</param>
        /// <param name="index">The index.</param>
        private void RemoveCurve(CurveOverride curveOverride, int index)
        {
            // Unsubscribes before removing so a removed override no longer raises this
            // collection's change event.
            curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
            _collection.RemoveAt(index);
        }
        #endregion

        #region Instance Fields -

        //-----------------------------------------------------------------------------Private Fields

        private List<CurveOverride> _collection = new List<CurveOverride>();
        private readonly MainGraph _mainGraph;
        /// <summary>
        /// Not used; Version returns the literal 1 and must stay in step with what old files hold.
        /// </summary>
        private const int SerializationVersion = 1;                         // Used to read/write FastSerialization objects

        #endregion Instance Fields

    }
}
