/*
 * Records one undoable change to a graph object as a before value and an after value, which are
 * either plain objects or MemoryStream mementos made by the static FastBinaryFormatter helpers.
 * The usual order is StoreMementoPrevious before the change, StoreMementoNew after it, then Undo
 * or Redo as needed. Undo and Redo act only when a graph object was given. They raise its Undoing
 * flag while ActionUndo or ActionRedo reloads the stored value, then CompleteUndoRedo sends
 * property-change notice and may select an object. Subclasses override those three steps to handle
 * values other than streams.
 */
using System;
using System.ComponentModel;

using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.Data;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    public class GraphCommand : IUndoRedoCommand
    {
        private readonly GraphAction _action;
        private readonly Int32 _propertyId;
        private readonly IGraphObjectUndo _graphObject;
        private string _actionName;
        private object _previousValue;
        private object _newValue;
        private CommandSelectionType _undoSelectionType;
        private CommandSelectionType _redoSelectionType;

        /// <summary>
        /// This constructor leaves the graph object null, so Undo and Redo on such a command return
        /// false and do nothing. The two values are then only data for whoever reads PreviousValue
        /// and NewValue.
        /// </summary>
        public GraphCommand(GraphAction action, Int32 propertyId,
            object previousValue, object newValue)
        {
            _action = action;
            _propertyId = propertyId;
            _previousValue = previousValue;
            _newValue = newValue;
        }

        protected GraphCommand(GraphAction action)
        {
            _action = action;
        }

        protected GraphCommand(GraphAction action, string actionName)
          :this(action)
        {
            CheckParameter.ForNull(actionName, "actionName");
            _actionName = actionName;
        }

        /// <summary>
        /// This is the only constructor that sets the graph object, and it rejects null, so
        /// commands built this way can actually undo and redo.
        /// </summary>
        protected GraphCommand(IGraphObjectUndo graphObject, GraphAction action, string actionName)
          :this(action, actionName)
        {
            CheckParameter.ForNull(graphObject, "graphObject");
            _graphObject = graphObject;
        }

        public GraphAction Action { get { return _action; } }

        public Int32 PropertyId { get { return _propertyId; } }

        public object PreviousValue { get { return _previousValue; } protected set { _previousValue = value; } }

        public object NewValue { get { return _newValue; } protected set { _newValue = value; } }

        public IGraphObjectUndo GraphObject { get { return _graphObject; } }

        public CommandSelectionType UndoSelectionType
        {
            get { return _undoSelectionType; }
            set 
            {
                // The enum is cast to int and checked against the range 0 to 2 before it is
                // stored.
                CheckParameter.ForOutOfRange((int)value, 0, 
                    2, "UndoSelectionType");
                _undoSelectionType = value; 
            }
        }
        public CommandSelectionType RedoSelectionType
        {
            get { return _redoSelectionType; }
            set
            {
                CheckParameter.ForOutOfRange((int)value, 0, 
                    2, "UndoSelectionType");

                _redoSelectionType = value;
            }
        }
        public string ActionName
        {
            get { return _actionName; }
            set
            {
                // Because null is rejected here, Name() returns this text once it has been set.
                CheckParameter.ForNull(value, "value");

                _actionName = value;
            }
        }
        public object ComparisonValue { get; set; }

        #region Memento support

        /// <summary>
        /// The formatter writes into a new MemoryStream, and the stream is returned at its write
        /// position, not at its start. That is why LoadMemento seeks back to 0 before reading.
        /// </summary>
        public static MemoryStream StoreMemento(IVeryFastSerializable objectToStore,  object whatToStore)
        {
            CheckParameter.ForNull(objectToStore == null, "objectToStore");

            MemoryStream memory = new MemoryStream();
            FastBinaryFormatter formatter = new FastBinaryFormatter();

            formatter.FastSerialize(memory, objectToStore, whatToStore);

            return memory;
        }

        public static bool LoadMemento(Stream stream, IVeryFastSerializable objectToLoadInto, object whatToLoad = null)
        {
            CheckParameter.ForNull(stream, "stream");
            CheckParameter.ForNull(objectToLoadInto, "objectToLoadInto");

            // Move the stream pointer to the start
            stream.Seek(0, SeekOrigin.Begin);
            FastBinaryFormatter formatter = new FastBinaryFormatter();

            return formatter.FastDeserialize(stream, objectToLoadInto, whatToLoad);
        }

        /// <summary>
        /// Reads from wherever the stream currently is, so the caller must position it first.
        /// </summary>
        public static bool LoadMementoNoRewind(Stream stream, IVeryFastSerializable objectToLoadInto)
        {
            CheckParameter.ForNull(stream, "stream");
            CheckParameter.ForNull(objectToLoadInto, "objectToLoadInto");

            FastBinaryFormatter formatter = new FastBinaryFormatter();

            return formatter.FastDeserialize(stream, objectToLoadInto, null);
        }

        /// <summary>
        /// Overwrites any earlier previous value with a fresh stream. Call it before the graph
        /// object is changed.
        /// </summary>
        public void StoreMementoPrevious(IVeryFastSerializable objectToStore, object whatToStore=null)
        {
            _previousValue = StoreMemento(objectToStore, whatToStore);
        }

        public void StoreMementoNew(IVeryFastSerializable objectToStore, object whatToStore = null)
        {
            _newValue = StoreMemento(objectToStore, whatToStore);
        }

        public bool LoadPreviousMemento(IVeryFastSerializable objectToLoadInto)
        {
            // If the previous value is not a Stream, the as cast gives null and the null check in
            // LoadMemento fails.
            return LoadMemento(_previousValue as Stream, objectToLoadInto);
        }

        public bool LoadNewMemento(IVeryFastSerializable objectToLoadInto)
        {
            return LoadMemento(_newValue as Stream, objectToLoadInto);
        }

        #endregion Memento support


        #region ICommand Members

        public bool Do() { return false; }

        [Localizable(false)]
        public virtual string Name()
        {
            // Falls back to a fixed label when no action name was ever given.
            return _actionName != null ? ActionName : "Graph command";
        }

        public virtual bool Redo()
        {
            if (_graphObject == null)
            {
                return false;
            }

            CheckParameter.ForNull(NewValue, "NewValue");

            // The flag is raised around the reload and cleared in finally, so it does not stay set
            // if ActionRedo throws. After an exception, CompleteUndoRedo is skipped.
            _graphObject.Undoing = true;

            try
            {
                ActionRedo();
            }
            finally
            {
                _graphObject.Undoing = false;
            }

            CompleteUndoRedo(RedoSelectionType);
            return true;
        }


        public virtual bool Undo()
        {
            if (_graphObject == null)
            {
                return false;
            }

            CheckParameter.ForNull(PreviousValue, "PreviousValue");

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
        /// Keeps this command's previous value and takes the source's new value, so two changes
        /// collapse into one undo step. For example, A to B followed by B to C becomes A to C.
        /// </summary>
        public void MergeNewValue(GraphCommand source)
        {
            NewValue = source.NewValue;
        }

        public void Execute()
        {
            throw new Exception(MainGraph.MakeGraphFailureString("The method or operation is not implemented."));
        }

        #endregion ICommand Members

        /// <summary>
        /// By default the new value is treated as a memento stream and handed to the graph object's
        /// LoadMemento. A subclass that stores plain values overrides this method.
        /// </summary>
        protected virtual void ActionRedo()
        {
            CheckParameter.ForNull(NewValue, "NewValue");

            _graphObject.LoadMemento(NewValue as Stream);
        }

        protected virtual void ActionUndo()
        {
            CheckParameter.ForNull(PreviousValue, "PreviousValue");

            _graphObject.LoadMemento(PreviousValue as Stream);
        }

        protected virtual void CompleteUndoRedo(CommandSelectionType selectionType)
        {
            if (_graphObject != null)
            {
                // Property-change notice is sent after every undo or redo on a graph object,
                // whatever selection type is given.
                _graphObject.OnPropertiesChanged();

                GraphBaseObject data = _graphObject as GraphBaseObject;

                // Select the object after an undo/redo operation
                if (selectionType != CommandSelectionType.None && data != null)
                {
                    GraphBaseObject objectToSelect = data.GetObjectToSelect();

                    // Select the object after the undo is done.
                    objectToSelect.SelectObject(objectToSelect);
                }
            }
        }

        [Localizable(false)]
        public override string ToString()
        {
            return "GraphCommand " + ActionName + "action " + Action.ToString();
        }

    }
}
