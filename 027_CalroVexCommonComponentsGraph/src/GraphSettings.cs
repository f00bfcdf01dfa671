/*
 * Keeps two graph-wide flags for a MainGraph, whether to hide invalid points and whether to break
 * curves at hidden points, and passes every change through the graph's undo and layout refresh. A
 * setter that sees a new value first calls StartChangeSettings, which makes an undo command only
 * while the graph is recording, then assigns the field, then calls CompleteChangeSettings to store
 * the new memento, clear cached positions and raise a layout change carrying that command. Reading
 * loads both flags and repaints with no command, and writing emits the same two fields.
 */
using System;
using System.ComponentModel;
using System.IO;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Settings which affect the whole graph
	/// </summary>
	public class GraphSettings : IGraphSettings, IWritable, ILegacyFormatReadable, IVersionable, IGraphObjectUndo
	{
		#region DEFAULTS

		private const bool DefaultHideInvalidPoints = true;
		private const bool DefaultBreakCurveAtHiddenPoints = true;

		#endregion

		/// <summary>Construct an instance for a specific parents.
		/// </summary>
		public GraphSettings(MainGraph mainGraph)
		{
			_mainGraph = mainGraph;
            // The field initializers already hold the defaults, so here the
            // BreakCurveAtHiddenPoints setter sees no change and makes no undo or layout call on
            // the graph.
            ResetToDefaults();
        }

		#region DATA

		private readonly MainGraph _mainGraph;
		private const int SerializationVersion = 1;
		private bool _hideInvalidPoints = DefaultHideInvalidPoints;
		private bool _breakCurveAtHiddenPoints = DefaultBreakCurveAtHiddenPoints;

		#endregion

		#region INTERACTIONASPECTS INTERFACES

		public bool HideInvalidPoints
		{
			get => _hideInvalidPoints;
            set
			{
				// Assigning the current value is a no-op, so it creates no undo entry and no
				// repaint.
				if (_hideInvalidPoints != value)
				{
					var command = StartChangeSettings(nameof(HideInvalidPoints));
					_hideInvalidPoints = value;
					// True asks the graph to clear cached ranges as well as positions;
					// BreakCurveAtHiddenPoints passes false.
					CompleteChangeSettings(command, true);
				}
			}
		}

		public bool BreakCurveAtHiddenPoints
		{
			get => _breakCurveAtHiddenPoints;
            set
			{
				if (_breakCurveAtHiddenPoints != value)
				{
					var command = StartChangeSettings(nameof(BreakCurveAtHiddenPoints));
					_breakCurveAtHiddenPoints = value;
					CompleteChangeSettings(command, false);
				}
			}
		}


		/// <summary>Reset all of the interaction aspects to their default state.
		/// </summary>
		public void ResetToDefaults()
		{
			// The field is set directly, bypassing undo and repaint, while the next line goes
			// through the property and so records undo and repaints when the value differs.
			_hideInvalidPoints = DefaultHideInvalidPoints;
			BreakCurveAtHiddenPoints = DefaultBreakCurveAtHiddenPoints;
		}

		#endregion

		#region SERIALIZATION

		private bool FastReadContent(BinaryReader reader)
		{
			// The two booleans are consumed in the same order FastWriteContent writes them.
			_hideInvalidPoints = reader.ReadBoolean();
			_breakCurveAtHiddenPoints = reader.ReadBoolean();

			// Repaint all.
			_mainGraph.ClearCachedPositions();
			// No command is passed, so a load is not recorded as an undoable change.
			_mainGraph.OnGraphLayoutChanged(false, null);

			return true;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, // ReSharper disable once UnusedParameter.Local
			object context)
		{
			writer.WriteField(entityId, Fields.HideInvalidPoints, _hideInvalidPoints, Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.InCurrentFormatVersion | Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.InLegacyTriFile);
			writer.WriteField(entityId, Fields.BreakCurveAtHiddenPoints, _breakCurveAtHiddenPoints, Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.InCurrentFormatVersion | Common.PublicInterfaces.CommonComponents.General.FastSerialization.TargetFormatFlags.InLegacyTriFile);
		}

		public short ObjectTypeId => 8743;

		public virtual bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			var helper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			// The reported format version and length are not used here, and content is read only
			// when the header check succeeds.
			bool success = helper.PreRead(out var formatVersionRead, out var objectTotalLength);
			if (success)
			{
				success = FastReadContent(reader);
				// PostRead runs even if FastReadContent returned false.
				helper.PostRead();
			}
			return success;
		}

        /// <summary>
        /// Data (object's properties) save into Guid (Tri) format.
        /// </summary>
        /// <param name="writer">Write context for saving data.</param>
        /// <param name="context">Custom data passed to be saved.</param>
        /// <param name="elementKeyword">Optional element keyword to save data.</param>
        /// <param name="entityIdToUse">Optional entity id to assign to newly saved data.</param>
        /// <returns>Entity id of saved data.</returns>
        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}

		public byte Version => SerializationVersion;

		#endregion
		#region UNDO

		public bool Undoing { get => _mainGraph.Undoing;
            set=>_mainGraph.Undoing = value; }

		public void LoadMemento(Stream stream)
		{
			GraphCommand.LoadMemento(stream, this, null);
		}

		public void OnPropertiesChanged()
		{
			_mainGraph?.OnPropertiesChanged();
		}

		/// <summary>
		/// False when there is no main graph, otherwise the graph decides.
		/// </summary>
		public bool CanUndo => _mainGraph != null && _mainGraph.CanUndo;

        #region UTILITY_METHODS
		// start storing to undo stack
		private GraphCommand StartChangeSettings([Localizable(false)] string propertyName)
		{
			// When the graph is not recording undo this returns null, and CompleteChangeSettings
			// then skips the memento but still refreshes the layout.
			if (_mainGraph.AddCommandToUndo)
				return new GraphCommandAutoStore(this, GraphAction.TextSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));

			return null;
		}

		private void CompleteChangeSettings(GraphCommand command, bool clearRanges)
		{
			if(command != null)
			{
				command.StoreMementoNew(this, null);	// store new data only
			}

			_mainGraph.ClearCachedPositions(clearRanges);
			// True together with the command lets the graph tie this layout change to the undo
			// entry.
			_mainGraph.OnGraphLayoutChanged(true, command);
		}
		#endregion
		#endregion
	}
}
