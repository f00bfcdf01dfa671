/*
 * Keeps the spreadsheet's column layout for one procedure and the current cell, row and column
 * selection. The layout is an ordered list of ColumnDataPersist entries plus a ProcedureType, and
 * it is the only state that Write stores and Read restores. Accessors for the list and the
 * procedure type, Clone/Set, Read and Write all hold the Key lock. The variable-maintenance
 * methods edit the list without that lock and then raise a VariableData changed event. On read,
 * the selection lists and the property-grid flag are reset to empty and false. Equality compares
 * the procedure type and the columns pair by pair, ignoring selection.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Drawing;
using System.Collections.Generic;

using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using ProcedureType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ProcedureType;

namespace Trios.Spreadsheet
{
    /// <summary>
    /// This persists the state of the spreadsheet between sessions.
    /// </summary>
    public class SpreadsheetDataProcedureSettings : AppViewSettingsChunkBase, IAppViewVariableDataProcedureSettings
    {
        /// <summary>
        /// Column entries in display order; Equals compares them by index and serialization writes
        /// each one's index as PositionInParent. It stays null until the second constructor, Set or
        /// Read assigns it, so the variable methods, Equals and DisplayedVariables need one of
        /// those to run first.
        /// </summary>
        private List<ColumnDataPersist> _settings;
        /// <summary>
        /// Only streams of version 2 or later carry this value; reading version 1 data leaves it at
        /// its current value.
        /// </summary>
        private ProcedureType _procedureType; // saved in version 2

        /// <summary>
        /// Selection state is neither serialized nor copied by Set, and every read resets it to
        /// empty lists.
        /// </summary>
        private List<Point> _selectedCells = new List<Point>();
        private List<int> _selectedColumns = new List<int>();
        private List<int> _selectedRows = new List<int>();

        // === Serialization ===
        private const short ObjectTypeId = 8964;
        /// <summary>
        /// FastReadContent reads the procedure type only when the stored version is greater than 1.
        /// </summary>
        private const byte Version = 2;       // Version 2: Saving of _procedureType

        # region Object Initialization

        /// <summary>
        /// Used by Clone, which fills the new instance through Set; until then the column list is
        /// null.
        /// </summary>
        public SpreadsheetDataProcedureSettings()
        {
            // no action
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SpreadsheetDataProcedureSettings"/> class.
        /// </summary>
        /// <param name="columnSettings">The column settings.</param>
        public SpreadsheetDataProcedureSettings(List<ColumnDataPersist> columnSettings, ProcedureType procedureType)
        {
            CheckParameter.ForNull(columnSettings, null);
            // The caller's list is kept by reference, so later edits to it change these settings
            // without raising a changed event.
            _settings = columnSettings;
            // Assigns through the property so that the store happens under the Key lock.
            ProcedureType = procedureType;
        }

        #endregion Object Initialization

        #region Protection

        /// <summary>
        /// Gets or sets the type of the procedure.
        /// </summary>
        /// <value>The type of the procedure.</value>
        public ProcedureType ProcedureType
        {
            get
            {
                lock (Key)
                {
                    return this._procedureType;
                }
            }
            set
            {
                lock (Key)
                {
                    _procedureType = value;
                }
            }
        }
        /// <summary>
        /// Gets or sets the column settings.
        /// </summary>
        /// <value>The column settings.</value>
        public List<ColumnDataPersist> ColumnSettings
        {
            get
            {
                lock (Key)
                {
                    // Returns the live list rather than a copy; callers that add or remove entries
                    // through it raise no changed event.
                    return _settings;
                }
            }
            set
            {
                lock (Key)
                {
                    _settings = value;
                    // The event is raised while Key is still held, so handlers run inside the
                    // lock.
                    Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected columns.
        /// </summary>
        /// <value>The selected columns.</value>
        public List<int> SelectedColumns
        {
            // Each getter returns a fresh copy and each setter stores a copy, turning null into an
            // empty list, so callers never share these lists; none of them lock Key.
            get { return new List<int>(_selectedColumns); }
            set { _selectedColumns = (value == null ? new List<int>() : new List<int>(value)); }
        }
        /// <summary>
        /// Gets or sets the selected rows.
        /// </summary>
        /// <value>The selected rows.</value>
        public List<int> SelectedRows
        {
            get { return new List<int>(_selectedRows); }
            set { _selectedRows = (value == null ? new List<int>() : new List<int>(value)); }
        }
        /// <summary>
        /// Gets or sets the selected cells.
        /// </summary>
        /// <value>The selected cells.</value>
        public List<Point> SelectedCells
        {
            get { return new List<Point>(_selectedCells); }
            set { _selectedCells = (value == null ? new List<Point>() : new List<Point>(value)); }
        }
        /// <summary>
        /// This flag is neither serialized nor copied by Set; Read resets it to false.
        /// </summary>
        private bool _showPropertyGrid;
        /// <summary>
        /// Gets or sets a value indicating whether [show property grid].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [show property grid]; otherwise, <c>false</c>.
        /// </value>
        public bool ShowPropertyGrid
        {
            get
            {
                return _showPropertyGrid;
            }
            set
            {
                _showPropertyGrid = value;
            }
        }

        #endregion Protection

        /// <summary>
        /// Builds an empty instance and fills it through Set, so columns are deep-cloned, selection
        /// and ShowPropertyGrid keep their defaults, and the copy raises its own changed event.
        /// </summary>
        public SpreadsheetDataProcedureSettings Clone()
        {
            lock (Key)
            {
                var copy = new SpreadsheetDataProcedureSettings();
                copy.Set(this);
                return copy;
            }
        }
        /// <summary>
        /// Copies the procedure type and a clone of each column; only this instance's Key is held,
        /// and source._settings must not be null.
        /// </summary>
        public void Set(SpreadsheetDataProcedureSettings source)
        {
            lock (Key)
            {
                _procedureType = source._procedureType;
                _settings = new List<ColumnDataPersist>(source._settings.Count);
                foreach (var col in source._settings)
                {
                    _settings.Add(col.Clone());
                }
                Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
            }
        }
        /// <summary>
        /// Replaces the variable.
        /// </summary>
        /// <param name="oldVariableId">The old variable id.</param>
        /// <param name="newVariableId">The new variable id.</param>
        public void ReplaceVariable(Guid oldVariableId, Guid newVariableId)
        {
            // Renames every column bound to the old variable in place; the changed event fires
            // even when no column matched.
            foreach (var col in _settings)
            {
                if (col.Variable == oldVariableId)
                {
                    col.Variable = newVariableId;
                }
            }
            Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
        }
        /// <summary>
        /// Removes the variable.
        /// </summary>
        /// <param name="variableId">The variable id.</param>
        public void RemoveVariable(Guid variableId)
        {
            // Works on a copy and swaps it in at the end, so the previous list object is left as
            // it was. It walks backward so RemoveAt does not shift entries that are still to be
            // checked.
            var l = new List<ColumnDataPersist>(_settings);

            for (int i = l.Count - 1; i >= 0; i--)
            {
                var col = l[i];
                if (col.Variable == variableId)
                {
                    l.RemoveAt(i);
                }
            }

            // Reset positions for all
            for (int i = 0; i < l.Count; i++)
            {
                ColumnDataPersist col = l[i];
                // Renumbers the columns that remain so positions run 0..n-1 with no gaps; for
                // example, removing the middle of three columns at 0,1,2 leaves 0,1.
                col.VisiblePosition = i;
            }
            _settings = l;

            Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
        }
        // this method removes the columns for any variables in this collection of variables
        public void RemoveVariables(List<Guid> variableIds)
        {
            // Unlike RemoveVariable, this edits _settings in place and does not renumber
            // VisiblePosition. Removing the column at position 1 of 0,1,2 leaves positions 0 and
            // 2. The inner backward loop removes every match for each id, and the event fires even
            // if nothing was removed.
            foreach (Guid id in variableIds)
            {
                for (int i = _settings.Count - 1; i >= 0; i--)
                {
                    var col = _settings[i];
                    if (col.Variable == id)
                    {
                        _settings.RemoveAt(i);
                    }
                }
            }
            Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
        }
        public bool UsingVariable(Guid variableId)
        {
            bool usingVariable = false;
            // Returns true at the first matching column; an empty list gives false.
            for (int i = _settings.Count - 1; i >= 0; i--)
            {
                var col = _settings[i];
                if (col.Variable == variableId)
                {
                    usingVariable = true;
                    break;
                }
            }
            return usingVariable;
        }
        /// <summary>
        /// Replaces the variables with equivalents.
        /// </summary>
        /// <param name="availableVariables">The available variables.</param>
        public void ReplaceVariablesWithEquivalents(List<Guid> availableVariables)
        {
            // Only columns whose variable is set but missing from availableVariables are touched.
            // VariablesManager picks the substitute, and the column changes only when the returned
            // id differs, so a single changed event fires at most once, after the loop.
            var changed = false;
            foreach (var c in ColumnSettings)
            {
                var varId = c.Variable;
                if (varId != Guid.Empty && !availableVariables.Contains(varId))
                {
                    // replace it with an equivalent
                    var equivalent = VariablesManager.Instance.GetEquivalent(varId, availableVariables);
                    if (equivalent != varId)
                    {
                        c.Variable = equivalent;
                        changed = true;
                    }
                }
            }
            if (changed)
            {
                Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
            }
        }
        /// <summary>
        /// Replaces the variables with equivalent units.
        /// </summary>
        /// <param name="availableVariables">The available variables.</param>
        public void ReplaceVariablesWithEquivalentUnits(List<Guid> availableVariables)
        {
            // For each bound column whose variable is not available, finds the first entry in
            // availableVariables, in list order, with the same UnitType id. Variables that
            // VariablesManager cannot resolve are skipped, and a column with no unit match keeps
            // its old id.
            var changed = false;
            foreach (var c in ColumnSettings)
            {
                var varId = c.Variable;
                if (varId != Guid.Empty && !availableVariables.Contains(varId))
                {
                    // replace it with an equivalent
                    var originalVariable = VariablesManager.Instance.FindVariable(varId);
                    if (originalVariable != null)
                    {
                        var originalUnitTypeId = originalVariable.UnitType.Id;
                        foreach (var vId in availableVariables)
                        {
                            var availableVariable = VariablesManager.Instance.FindVariable(vId);
                            if (availableVariable != null)
                            {
                                if (availableVariable.UnitType.Id == originalUnitTypeId)
                                {
                                    c.Variable = vId;
                                    changed = true;
                                    // Stops at the first match so later candidates with the same
                                    // unit type are ignored.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            if (changed)
            {
                Events.Changed(new AppViewSettingsEventArgs(AppViewSettingsPart.VariableData, ViewSettings));
            }
        }

        public override bool Read(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (Key)
            {
                var r = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int thisByteCount;
                // PreRead gives the stored version and byte count. The content is read only when
                // it reports success, and PostRead runs after the content whatever that content
                // read returned.
                bool success = r.PreRead(out thisVersion, out thisByteCount);
                if (success)
                {
                    success = FastReadContent(reader, log, thisVersion, o);
                    r.PostRead();
                }
                return success;
            }
        }
        public override EntityId? Write(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            lock (Key)
            {
                // WriteObject frames the object with ObjectTypeId and Version and calls
                // FastWriteContent to write the fields.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
            }
        }


        void FastWriteContent(CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWriter writer, EntityId entityId, object context)
        {
            var colDataValues = this._settings;
            var count = colDataValues.Count;

            // The count comes first, to match the ReadInt32 at the start of FastReadContent.
            writer.WriteLegacyFormatOnly(count);

            for (var i = 0; i < count; i++)
            {
                // column data can write itself as a separate object into this stream:
                EntityId? columnDataEntityId = colDataValues[i].Write(writer, context);

                // Each column is written as its own object. It is tagged with its index, and this
                // entity then records it as a child through ColumnData; .Value requires the
                // column's Write to return an id.
                writer.WriteField(columnDataEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.TaPortable);
                // this our child, we are their parent
                writer.WriteField(entityId, Fields.ColumnData, columnDataEntityId);
            }

            // Written after the columns, matching the read order, where the procedure type follows
            // the column entries.
            writer.WriteEnumField(entityId, Fields.ProcedureType, typeof(ProcedureType), typeof(CalroVex.Common.LegacyTriFileFormat.ProcedureType), (int)_procedureType, TargetFormatFlags.LegacyBinaryOnly | TargetFormatFlags.TaPortable);

        }

        bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            bool success = true;

            // The loop stops at the first column whose Read fails, and the procedure type is then
            // not read either.
            int settingsCount = reader.ReadInt32();
            _settings = new List<ColumnDataPersist>();
            for (int i = 0; i < settingsCount && success; i++)
            {
                var cds = new ColumnDataPersist();
                success = cds.Read(reader, log, o);
                // The entry is added even when its Read failed, so a failed column is still the
                // last item in the list.
                _settings.Add(cds);
            }
            if (success && thisVersion > 1)
            {
                _procedureType = (ProcedureType)reader.ReadInt32();
            }
            // Selection and the property-grid flag are not in the stream, so every read clears
            // them.
            _selectedColumns = new List<int>();
            _selectedRows = new List<int>();
            _selectedCells = new List<Point>();
            _showPropertyGrid = false;

            return success;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>The result of the operator.</returns>
        public static bool operator ==(SpreadsheetDataProcedureSettings left, SpreadsheetDataProcedureSettings right)
        {
            // Null-safe: two nulls are equal, one null is unequal, and otherwise the comparison
            // goes to Equals.
            return ((object)left == null) ? (object)right == null : left.Equals(right);
        }
        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(SpreadsheetDataProcedureSettings left, SpreadsheetDataProcedureSettings right)
        {
            return ((object)left == null) ? (object)right != null : !left.Equals(right);
        }
        public override bool Equals(object obj)
        {
            var right = obj as SpreadsheetDataProcedureSettings;
            if (right != null)
            {
                var settings = right;
                bool equal = true;
                // Equal only with the same procedure type, the same column count and
                // pairwise-equal columns in the same order; selection and ShowPropertyGrid do not
                // count.
                if (settings.ProcedureType == this.ProcedureType && settings.ColumnSettings.Count == this.ColumnSettings.Count)
                {
                    for (int i = 0; i < ColumnSettings.Count; i++)
                    {
                        ColumnDataPersist me = ColumnSettings[i];
                        ColumnDataPersist other = settings.ColumnSettings[i];
                        // Uses ColumnDataPersist's own != on the pair at each index; the first
                        // mismatch ends the loop.
                        if (me != other)
                        {
                            equal = false;
                            break;
                        }
                    }
                }
                else
                {
                    equal = false;
                }
                return equal;
            }
            else
            {
                return false;
            }
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        /// <summary>
        /// Gets the displayed variables.
        /// </summary>
        /// <value>The displayed variables.</value>
        public List<Guid> DisplayedVariables
        {
            // Yields the bound variable ids in column order, skipping Guid.Empty and keeping
            // duplicates; for example, columns bound to A, empty and A give [A, A].
            get
            {
                var list = new List<Guid>();
                foreach (var col in ColumnSettings)
                {
                    if (col.Variable != Guid.Empty)
                    {
                        list.Add(col.Variable);
                    }
                }
                return list;
            }
        }

        public override string ToString()
        {
            // Reads both values through their locked properties.
            return "ProcedureType=" + ProcedureType.ToString() + ", ColumnSettings.Count=" + ColumnSettings.Count;
        }
    }
}
