using System;
using System.ComponentModel;
using System.IO;


using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Describes a graph command for undo/redo.
    /// </summary>
    public class GraphCommand : IUndoRedoCommand, ICommand
    {
        #region Members & Constructors/Destructors

        /// <summary>
        /// The action which created this command.
        /// </summary>
        private readonly GraphAction _action;

        /// <summary>
        /// Which property to set.
        /// </summary>
        private readonly int _propertyId;

        /// <summary>
        /// The graph object this command applies to
        /// </summary>
        private readonly IGraphObjectUndo _graphObject;

        /// <summary>
        /// Name describing the action.  
        /// NB: this needs to be localized.
        /// </summary>
        private string _actionName;

        /// <summary>
        /// The previous value or memento.
        /// </summary>
        private object _previousValue;

        /// <summary>
        /// The new value or memento.
        /// </summary>
        private object _newValue;

        /// <summary>
        /// What should happen to the current selection on the undo operation.
        /// </summary>
        private CommandSelectionType _undoSelectionType;

        /// <summary>
        /// What should happen to the current selection on the redo operation.
        /// </summary>
        private CommandSelectionType _redoSelectionType;

        /// <summary>
        /// Constructor which specifies everything needed for undo/redo, this version is all values storage, no memento.
        /// </summary>
        /// <param name="action">Add or delete operation</param>
        /// <param name="propertyId">The ID of the property being saved</param>
        /// <param name="previousValue">Previous property value</param>
        /// <param name="newValue">New property value</param>
        public GraphCommand(GraphAction action, int propertyId, object previousValue, object newValue)
        {
            // This value-only form leaves the graph object null, so Undo and Redo on it return
            // false without doing anything.
            _action = action;
            _propertyId = propertyId;
            _previousValue = previousValue;
            _newValue = newValue;
        }

        /// <summary>
        /// Specify the basic info, this constructor does not support undo/redo.
        /// </summary>
        /// <param name="action">Add or delete operation</param>
        protected GraphCommand(GraphAction action)
        {
            _action = action;
        }

        /// <summary>
        /// Specify the basic info, this constructor does not support undo/redo.
        /// </summary>
        /// <param name="action">Add or delete operation</param>
        /// <param name="actionName">Name of the action</param>
        protected GraphCommand(GraphAction action, string actionName)
        {
            // A null name is rejected because Name() and ToString() rely on it.
            CheckParameter.ForNull(actionName, "actionName");
               _action = action;
            _actionName = actionName;
        }

        /// <summary>
        /// Constructs a graph object undo/redo, all the details are stored in the memento.
        /// </summary>
        /// <param name="graphObject">The graph object to undo/redo</param>
        /// <param name="action">Add or delete operation</param>
        /// <param name="actionName">Name of the action</param>
        protected GraphCommand(IGraphObjectUndo graphObject, GraphAction action, string actionName)
        {
            CheckParameter.ForNull(graphObject, "graphObject");
            CheckParameter.ForNull(actionName, "actionName");
            _graphObject = graphObject;
            _action = action;
            _actionName = actionName;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the action type of the command
        /// </summary>
        public GraphAction Action
        {
            get
            {
                return _action;
            }
        }

        /// <summary>
        /// Gets the property Id which corresponds with the action
        /// </summary>
        public int PropertyId
        {
            get
            {
                return _propertyId;
            }
        }

        /// <summary>
        /// Gets/sets the previous value of the command
        /// </summary>
        public object PreviousValue
        {
            get
            {
                return _previousValue;
            }

            protected set
            {
                _previousValue = value;
            }
        }

        /// <summary>
        /// Gets/sets the new value of the command
        /// </summary>
        public object NewValue
        {
            get
            {
                return _newValue;
            }

            protected set
            {
                _newValue = value;
            }
        }

        /// <summary>
        /// Gets the graph item that the command is pertaining to.
        /// </summary>
        public IGraphObjectUndo GraphObject
        {
            get
            {
                return _graphObject;
            }
        }

        /// <summary>
        /// Determines the selection behavior of the undo. This value defaults
        /// to None.  It's up to undo/redo handlers to handle this property
        /// </summary>
        public CommandSelectionType UndoSelectionType
        {
            get
            {
                return _undoSelectionType;
            }

            set
            {
                // Only the range 0 to 2 is accepted, which matches the number of
                // CommandSelectionType members this class relies on.
                CheckParameter.ForOutOfRange((int)value, 0, 2, "UndoSelectionType");
                _undoSelectionType = value;
            }
        }

        /// <summary>
        /// Determines the selection behavior of the redo. This value defaults
        /// to None.  It's up to undo/redo handlers to handle this property
        /// </summary>
        public CommandSelectionType RedoSelectionType
        {
            get
            {
                return _redoSelectionType;
            }

            set
            {
                CheckParameter.ForOutOfRange((int)value, 0, 2, "RedoSelectionType");
                _redoSelectionType = value;
            }
        }

        /// <summary>
        /// Gets/sets the name of the action being Undone or Redone in this command.
        /// </summary>
        public string ActionName
        {
            get
            {
                return _actionName;
            }

            set
            {
                CheckParameter.ForNull(value, "ActionName");
                _actionName = value;
            }
        }

        /// <summary>
        /// Gets/sets a value used for comparison
        /// </summary>
        public object ComparisonValue
        {
            get;
            set;
        }

        #endregion

        #region API - static methods

        /// <summary>
        /// Store a memento of this item, the string is specific to the implementation.
        /// </summary>
#pragma warning disable CA1822
        public static MemoryStream StoreMemento(IWritable objectToStore, object whatToStore)
        {
            // This passes the result of the null comparison, a bool, rather than the object
            // itself.
            CheckParameter.ForNull(objectToStore == null, "objectToStore");

            // The stream is left positioned at its end after serializing; LoadMemento rewinds it
            // before reading.
            MemoryStream stream = new MemoryStream();
            FastBinaryFormatter formatter = new FastBinaryFormatter();
            formatter.FastSerialize(stream, objectToStore, whatToStore);
            return stream;
        }
#pragma warning restore CA1822


        /// <summary>
        /// Load object from the memento, no action happens if the memento is invalid (or null).
        /// </summary>
        public static bool LoadMemento(Stream stream, ILegacyFormatReadable objectToLoadInto, object whatToLoad = null)
        {
            CheckParameter.ForNull(stream, "memento");
            CheckParameter.ForNull(objectToLoadInto, "objectToLoad");

            // Rewinding lets the same memento be reloaded on every undo or redo, not just the
            // first.
            stream.Seek(0, SeekOrigin.Begin);

            FastBinaryFormatter formatter = new FastBinaryFormatter();
            return formatter.FastDeserialize(stream, objectToLoadInto, whatToLoad);
        }

        /// <summary>
        /// Load the memento into the supplied object (without resetting the stream position).
        /// </summary>
        public static bool LoadMementoNoRewind(Stream stream, ILegacyFormatReadable objectToLoadInto)
        {
            CheckParameter.ForNull(stream, "Memento");
            CheckParameter.ForNull(objectToLoadInto, "objectToLoadInto");

            // No rewind, so several objects can be read one after another from a single stream.
            FastBinaryFormatter formatter = new FastBinaryFormatter();
            return formatter.FastDeserialize(stream, objectToLoadInto, null);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Store the previous value memento.
        /// </summary>
        public void StoreMementoPrevious(IWritable objectToStore, object whatToStore = null)
        {
            _previousValue = StoreMemento(objectToStore, whatToStore);
        }

        /// <summary>
        /// Store the new value memento.
        /// </summary>
        public void StoreMementoNew(IWritable objectToStore, object whatToStore = null)
        {
            _newValue = StoreMemento(objectToStore, whatToStore);
        }

        /// <summary>
        /// Load the previous value memento.
        /// </summary>
        /// <param name="objectToLoadInto">The object to load</param>
        public bool LoadPreviousMemento(ILegacyFormatReadable objectToLoadInto)
        {
            // A memento that is not a Stream becomes null here, and LoadMemento then rejects it.
            return LoadMemento(_previousValue as Stream, objectToLoadInto, null);
        }

        /// <summary>
        /// Load the new value memento.
        /// </summary>
        /// <param name="objectToLoadInto">The object to load</param>
        public bool LoadNewMemento(ILegacyFormatReadable objectToLoadInto)
        {
            return LoadMemento(_newValue as Stream, objectToLoadInto, null);
        }

        #endregion

        #region API IUndoRedoCommand methods

        /// <summary>
        /// This API call is a no-op - GraphCommand is generally the base for an inherited undo/redo command which has implementation for Execute.
        /// </summary>
        /// <returns>False</returns>
        public bool Do()
        {
            // The command is expected to be already applied when it is pushed, so Do performs
            // nothing and reports false.
            return false;
        }

        /// <summary>
        /// Name of the command
        /// </summary>
        /// <returns>Name of the command</returns>
        [Localizable(false)]
        public virtual string Name()
        {
            if (_actionName != null)
            {
                return ActionName;
            }
            return "Graph command";
        }

        /// <summary>
        /// Redo the command
        /// </summary>
        /// <returns>True if succesfull</returns>
        public virtual bool Redo()
        {
            if (_graphObject == null)
            {
                return false;
            }

            // Checked before Undoing is set, so a missing memento throws without leaving the flag
            // on.
            CheckParameter.ForNull(this.NewValue, "NewValue");

            // Undoing stays true only while the memento loads, so the object can tell restores
            // apart from user edits; finally clears it even when loading throws.
            _graphObject.Undoing = true;
            try
            {
                ActionRedo();
            }
            finally
            {
                _graphObject.Undoing = false;
            }

            // Property-change notification and reselection happen after Undoing is cleared, so
            // listeners see a normal state.
            CompleteUndoRedo(RedoSelectionType);

            return true;
        }

        /// <summary>
        /// Undo the command.
        /// </summary>
        /// <returns>True if successful</returns>
        public virtual bool Undo()
        {
            if (_graphObject == null)
            {
                return false;
            }

            CheckParameter.ForNull(this.PreviousValue, "PreviousValue");

            _graphObject.Undoing = true;
            try
            {
                ActionUndo();
            }
            finally
            {
                _graphObject.Undoing = false;
            }

            CompleteUndoRedo(UndoSelectionType);

            return true;
        }

        /// <summary>
        /// Merge the new value on the source into the new value of this object
        /// </summary>
        public void MergeNewValue(GraphCommand source)
        {
            // Only the after-state is taken over, so undoing the merged command returns to this
            // command's original before-state.
            this.NewValue = source.NewValue;
        }
        #endregion

        #region API ICommand methods
        public void Execute()
        {
            // ICommand.Execute is not supported; callers go through Do, Undo and Redo instead.
            throw new Exception(MainGraph.MakeGraphFailureString("The method or operation is not implemented."));
        }
        #endregion

        #region Helper methods

        /// <summary>
        /// Derived classes can override this for the first redo of their action.
        /// </summary>
        protected virtual void ActionRedo()
        {
            CheckParameter.ForNull(this.NewValue, "this.NewValue");

            // Derived classes override this to restore more than the single graph object's
            // memento.
            _graphObject.LoadMemento(this.NewValue as Stream);
        }

        /// <summary>
        /// Derived classes can override this for the first undo of their action.
        /// </summary>
        protected virtual void ActionUndo()
        {
            CheckParameter.ForNull(this.PreviousValue, "this.OldValue");

            _graphObject.LoadMemento(this.PreviousValue as Stream);
        }

        /// <summary>
        /// Complete this undo/redo operation.
        /// </summary>
        protected virtual void CompleteUndoRedo(CommandSelectionType selectionType)
        {
            if (_graphObject != null)
            {
                _graphObject.OnPropertiesChanged();

                // Reselection only applies to GraphBaseObject instances; other undo targets are
                // only notified.
                GraphBaseObject graphBase = _graphObject as GraphBaseObject;
                if ((selectionType != CommandSelectionType.None) && (graphBase != null))
                {
                    GraphBaseObject obj = graphBase.GetObjectToSelect();
                    // The object returned by GetObjectToSelect, which may differ from the
                    // command's own object, is selected.
                    obj.SelectObject(obj);
                }
            }
        }

        /// <summary>
        /// A string representation of the command
        /// </summary>
        /// <returns>String representation</returns>
        [Localizable(false)]
        public override string ToString()
        {
            // Meant for diagnostics, so the text is not localized.
            return "GraphCommand " + this.ActionName + "action " + this.Action.ToString();
        }
        #endregion
    }
}
