/*
 * Keeps a graph's list of curve overrides and offers lookup, removal and replacement by curve,
 * results matrix or file or zone id. Each override in the list is subscribed to through its
 * CurveSettingsChanged event, and the collection re-raises it as its own event. Adding, removing
 * and replacing all go through steps that keep those subscriptions in step with list membership.
 * The whole list can be recorded for undo and serialized as a count followed by each override's
 * own record. Overrides on special curves can be kept when the rest are cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph.Curves
{
    internal class CurveOverrideCollection : IVeryFastSerializable, IGraphObjectUndo
    {
        private readonly MainGraph _mainGraph;

        public CurveOverrideCollection(MainGraph mainGraph)
        {
            CheckParameter.ForNull(mainGraph, "mainGraph");
            _mainGraph = mainGraph;
        }

        /// <summary>
        /// The field is not readonly because FastReadContent replaces the whole list.
        /// </summary>
        private List<CurveOverride> _collection = new List<CurveOverride>();

        public int Count
        {
            get { return _collection.Count; }
        }

        public CurveOverride this[int index]
        {
            get { return _collection[index]; }
        }

        public event EventHandler CurveSettingsChanged;

        private void OnCurveSettingsChanged()
        {
            EventHandler handler = CurveSettingsChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds a new override for the curve and adds it without checking for an existing match,
        /// so a caller wanting one per curve checks Find or Contains first.
        /// </summary>
        public CurveOverride Add(IGraphCurve curve)
        {
            CurveOverride curveOverride = new CurveOverride(curve, _mainGraph);
            AddCurveOverride(curveOverride);
            return curveOverride;
        }

        public CurveOverride Add(Guid fileOrZoneId)
        {
            CurveOverride curveOverride = new CurveOverride(fileOrZoneId, _mainGraph);
            AddCurveOverride(curveOverride);
            return curveOverride;
        }

        public void Remove(IGraphCurve curve)
        {
            // Only the first matching override is removed; the loop stops after one removal.
            for (int i = 0; i < _collection.Count; i++)
            {
                CurveOverride curveOverride = _collection[i];
                if (curveOverride.Matches(curve))
                {
                    RemoveCurve(curveOverride, i);
                    break;
                }
            }
        }

        public void Remove(IGraphResultsMatrix resultsMatrix)
        {
            // The loop runs backwards because it can remove several entries, and RemoveAt shifts
            // the later indices down.
            for (int i = _collection.Count - 1; i >= 0; i--)
            {
                CurveOverride curveOverride = _collection[i];
                if (curveOverride.MatchesZoneOnly(resultsMatrix))
                {
                    RemoveCurve(curveOverride, i);
                }
            }
        }

        public void Remove(Guid fileOrZoneId)
        {
            for (int i = 0; i < _collection.Count; i++)
            {
                CurveOverride curveOverride = _collection[i];
                // Only a file or zone override without a curve definition is removed, so a curve
                // override sharing the same id stays.
                if (curveOverride.FileOrZoneId == fileOrZoneId && !curveOverride.HasCurveDefinition)
                {
                    RemoveCurve(curveOverride, i);
                    break;
                }
            }
        }

        /// <summary>
        /// The replacement takes over the event handler from the replaced entry.
        /// </summary>
        public void Replace(IGraphCurve curve, CurveOverride replacement)
        {
            // If no entry matches, the replacement is not added and nothing changes.
            for (int i = 0; i < _collection.Count; i++)
            {
                CurveOverride curveOverride = _collection[i];
                if (curveOverride.Matches(curve))
                {
                    curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
                    _collection[i] = replacement;
                    replacement.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
                    break;
                }
            }
        }

        public void Replace(Guid fileOrZoneId, CurveOverride replacement)
        {
            for (int i = 0; i < _collection.Count; i++)
            {
                CurveOverride curveOverride = _collection[i];
                // Matches only overrides without a curve definition, the same rule as
                // Remove(Guid).
                if (curveOverride.FileOrZoneId == fileOrZoneId && !curveOverride.HasCurveDefinition)
                {
                    curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
                    _collection[i] = replacement;
                    replacement.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
                    break;
                }
            }
        }

        public void ClearExceptSpecial()
        {
            // Walks backwards so each removal leaves the indices still to be visited unchanged.
            for (int i = _collection.Count - 1; i >= 0; i--)
            {
                CurveOverride curveOverride = _collection[i];
                if (!IsSpecialCurve(curveOverride))
                {
                    RemoveCurve(curveOverride, i);
                }
            }
        }

        /// <summary>
        /// The curve overrides count excluding the special curves.
        /// </summary>
        public int CountExcludingSpecial()
        {
            // Nothing is removed here; the backward walk simply counts the entries that are not
            // special.
            int numberOfCurveOverrides = 0;
            for (int i = _collection.Count - 1; i >= 0; i--)
            {
                CurveOverride curveOverride = _collection[i];
                if (!IsSpecialCurve(curveOverride))
                {
                    numberOfCurveOverrides++;
                }
            }

            return numberOfCurveOverrides;
        }

        private bool IsSpecialCurve(CurveOverride curveOverride)
        {
            bool specialCurve = false;
            if(curveOverride.HasCurveDefinition)
            {
                // An override is special only if its curve definition names a non-empty matrix id
                // that is found among the graph's curves with IsSpecialCurve set. A missing
                // definition, an empty id or a matrix not found all count as not special.
                if(curveOverride.CurveDefinition.ResultsMatrixId != Guid.Empty)
                {
                    // Each element of the graph's curve list is cast to GraphResultsMatrix as the
                    // loop goes.
                    foreach(GraphResultsMatrix resultsMatrix in _mainGraph.Curves)
                    {
                        if(resultsMatrix.MatrixId == curveOverride.CurveDefinition.ResultsMatrixId)
                        {
                            specialCurve = resultsMatrix.IsSpecialCurve;
                            break;
                        }
                    }
                }
            }

            return specialCurve;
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

        /// <summary>
        /// Returns a new list, empty when nothing matches, with every override that matches the
        /// matrix's zone or matrix id; file ids are not considered.
        /// </summary>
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

        public CurveOverride Find(Guid fileOrZoneId)
        {
            foreach (CurveOverride curveOverride in _collection)
            {
                // Unlike Remove(Guid) and Replace(Guid), this returns the first entry with the id
                // whether or not it has a curve definition.
                if (curveOverride.Matches(fileOrZoneId))
                {
                    return curveOverride;
                }
            }

            return null;
        }

        public bool Contains(GraphCurve curve)
        {
            return Find(curve) != null;
        }

        public bool Contains(Guid fileOrZoneId)
        {
            return Find(fileOrZoneId) != null;
        }

        public GraphCommand StartChangeCurveOverride([Localizable(false)] string propertyName)
        {
            // Unlike the single override's version, this does not check IgnoreSettingsChanged. A
            // caller brackets a change to the list between this and CompleteChangeCurveOverride.
            if (_mainGraph.AddCommandToUndo)
            {
                return new GraphCommandAutoStore(this, GraphAction.CurveOverrideChanged,
                                                         GraphStringPool.Instance.GetUndoString(propertyName));
            }
            return null;
        }

        public void CompleteChangeCurveOverride(GraphCommand command)
        {
            if (command != null)
            {
                command.StoreMementoNew(this);
            }

            ObjectSettingsEventArgs e = new ObjectSettingsEventArgs(ObjectNeedsResizing.No, command);

            // The action is raised even when no command was made, so the graph always learns of
            // the change.
            if (_mainGraph != null)
            {
                _mainGraph.OnActionOccurred(e);
            }
        }

        #region IVeryFastSerializable Members

        public short ObjectTypeId
        {
            get { return 8754; }
        }

        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, object o)
        {
            // The count comes first, as FastWriteContent writes it.
            int count = reader.ReadInt32();
            bool success = true;
            // A fresh list is built, so entries read before a failure stay in it while the rest
            // are dropped.
            _collection = new List<CurveOverride>();
            for (int i = 0; i < count; i++)
            {
                // Each override is built with the graph-only constructor, so defaults such as
                // symbol -1 apply to fields that an older stream lacks.
                CurveOverride curveOverride = new CurveOverride(_mainGraph);
                if (!curveOverride.FastRead(reader, log, o))
                {
                    success = false;
                    break;
                }
                // Adding through AddCurveOverride subscribes each override read back from the
                // stream.
                AddCurveOverride(curveOverride);
            }
            return success;
        }

        public void FastWriteContent(BinaryWriter writer, object o)
        {
            writer.Write(_collection.Count);
            foreach (CurveOverride curveOverride in _collection)
            {
                curveOverride.FastWrite(writer, o);
            }
        }

        public virtual bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            byte thisVersion;
            int contentSize;
            bool success = helper.PreRead(out thisVersion, out contentSize);
            if (success)
            {
                success = FastReadContent(reader, log, o);
                helper.PostRead();
            }
            return success;
        }

        public virtual void FastWrite(BinaryWriter writer, object o)
        {
            FastSerializationWriteHelper2 helper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
            helper.PreWrite();

            FastWriteContent(writer, o);

            helper.PostWrite();
        }
        #endregion

        #region IGraphObjectUndo Members

        /// <summary>
        /// One version number serves both the serialization header and the IVersionable Version
        /// property.
        /// </summary>
        private const int SerializationVersion = 1;
        public byte Version
        {
            get { return SerializationVersion; }
        }

        public bool Undoing
        {
            get { return _mainGraph.Undoing; }
            set { _mainGraph.Undoing = value; }
        }

        public void LoadMemento(Stream stream)
        {
            // Restoring the list can change which legend entries are shown, so the legend and the
            // graph properties are both refreshed after the load.
            GraphCommand.LoadMemento(stream, this, null);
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
            get { return _mainGraph != null && _mainGraph.CanUndo; }
        }

        #endregion

        /// <summary>
        /// Every entry goes into the list through here so that its settings event is always
        /// subscribed.
        /// </summary>
        private void AddCurveOverride(CurveOverride curveOverride)
        {
            _collection.Add(curveOverride);
            curveOverride.CurveSettingsChanged += CurveOverrideCurveSettingsChanged;
        }

        private void CurveOverrideCurveSettingsChanged(object sender, EventArgs e)
        {
            OnCurveSettingsChanged();
        }

        private void RemoveCurve(CurveOverride curveOverride, int index)
        {
            // The handler is removed before the entry leaves the list, so a removed override no
            // longer raises the collection's event.
            curveOverride.CurveSettingsChanged -= CurveOverrideCurveSettingsChanged;
            _collection.RemoveAt(index);
        }
    }
}
