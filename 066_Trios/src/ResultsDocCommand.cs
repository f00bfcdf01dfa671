/*
 * Undo/redo entry that restores an object from serialized snapshots. A caller fills PreviousValue
 * and NewValue with snapshot bytes and sets UndoableObject. Undo reads the previous bytes back
 * into the object and Redo reads the new ones, each through the object's own Read. Do, Undo and
 * Redo also add a command record to the owning results document's log when the matching command
 * text is set.
 */
using System;
using System.IO;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using ResultsLog = CalroVex.CommonComponents.ResultsHandler.ResultsLog;

namespace Trios
{
	/// <summary>
	/// Represents a command to undo/redo for document changes
	/// </summary>
	public class ResultsDocCommand : IUndoRedoCommand
	{
		#region Fields

		private readonly ResultsDocUndoableAction _action;

		private readonly string _actionName;

		private byte[] _previousValue;

		private byte[] _newValue;

		private ILegacyFormatReadable _undoableObject;

		#endregion // Fields

		#region Properties

		public ResultsDocUndoableAction Action
		{
			get { return _action; }
		}

		public byte[] PreviousValue
		{
			get { return _previousValue; }
			set { _previousValue = value; }
		}

		public byte[] NewValue
		{
			get { return _newValue; }
			set { _newValue = value; }
		}

		public ILegacyFormatReadable UndoableObject
		{
			get { return _undoableObject; }
			set { _undoableObject = value; }
		}

		public string ResultsLogDoCommand { get; set; }

		public ushort ResultsLogDoCommandId { get; set; }

		public string ResultsLogUndoCommand { get; set; }

		public ushort ResultsLogUndoCommandId { get; set; }

		public string ResultsLogAnalysisId { get; set; }

		#endregion

		#region IUndoRedoCommand

		/// <summary>
		/// Constructor
		/// </summary>
		public ResultsDocCommand( ResultsDocUndoableAction action, string actionName )
		{
			_action = action;
			_actionName = actionName;
		}

		#endregion

		#region ICommand Members

		/// <summary>
		/// Executes the command
		/// </summary>
		public bool Do()
		{
			// Only logs the do command and reports false; no object state is changed here.
			AddResultsLogRecord( false );
			return false;
		}

		public bool Undo()
		{
			return UndoOrRedo( _previousValue, false );
		}

		public bool Redo()
		{
			return UndoOrRedo( _newValue, true );
		}

		public string Name()
		{
			return string.IsNullOrEmpty( _actionName ) ? "Document command" : _actionName;
		}

		public void Execute()
		{
		}

		#endregion

		private bool UndoOrRedo( byte[] streamData, bool isRedo )
		{
			// Without a target object, nothing is read or logged and the call reports failure.
			if ( _undoableObject == null )
				return false;

			bool success;
			// The stream is opened read-only over the snapshot, and a null snapshot makes the
			// MemoryStream constructor throw.
			using ( var stream = new MemoryStream( streamData, false ) )
			using ( var reader = new BinaryReader( stream ) )
			{
				success = _undoableObject.Read( reader, new CalroVex.CommonComponents.General.FastSerialization.FastSerializationLog(), null );
			}

			// Logged after reading, whether or not Read succeeded; Undo logs the undo command, and
			// Redo logs the do command again.
			this.AddResultsLogRecord( !isRedo );

			return success;
		}

		protected void AddResultsLogRecord( bool isUndo )
		{
			IResultsZone resultsZone = null;
			IResultsFile resultsFile = null;
			object obj = this._undoableObject;

			// Intentional case fall-through to zone and files cases below
			if ( obj is ResultsScalars )
				obj = ( obj as ResultsScalars ).Owner;

			// Scalars were replaced by their owner above, so an owner that is a matrix, zone or
			// file is handled here like a direct target, and a matrix resolves to its zone.
			if ( obj is ResultsMatrix )
				resultsZone = ( obj as ResultsMatrix ).Zone;
			else if ( obj is IResultsZone )
				resultsZone = obj as IResultsZone;
			else if ( obj is IResultsFile )
				resultsFile = obj as IResultsFile;

			// A zone leads to its file, so matrix and zone targets both end at a file and its
			// document.
			if ( resultsZone != null )
				resultsFile = ( (IResultsZoneMain)resultsZone ).File;

			if ( resultsFile != null )
			{
			  var doc = ( (IResultsFileMain)resultsFile ).Doc as ResultsDoc;
				// Nothing is logged unless the file's document is a ResultsDoc and the command
				// text for this direction is non-empty; the zone name is passed only when a zone
				// was found.
				if ( doc != null )
					if ( ( isUndo && !string.IsNullOrEmpty(this.ResultsLogUndoCommand) ) ||
						( !isUndo && !string.IsNullOrEmpty(this.ResultsLogDoCommand) ) )
					{
						var command = isUndo ? this.ResultsLogUndoCommand : this.ResultsLogDoCommand;
						var commandId = isUndo ? this.ResultsLogUndoCommandId : this.ResultsLogDoCommandId;

						doc.AddResultsLogRecord( ResultsLog.ResultsLogItemType.Command, commandId, command,
							resultsZone != null ? ( (IResultsZoneMain)resultsZone ).Name : string.Empty, null, this.ResultsLogAnalysisId );
					}
			}
		}
	}
}
