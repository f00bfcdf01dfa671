/*
 * Tracks which graph objects are selected on one MainGraphDisplay, keeping each object's
 * IsSelected flag, its redraw and the SelectionChanged event in step with a list that is null
 * whenever nothing has been selected. Requests enter through AddObjectToSelection, which drops
 * duplicates and objects the display does not own. It then either forwards curve selections to the
 * display or passes the object to AddObjectToSelectionInternal, which can clear the list first. A
 * single secondary selection sits beside the primary list and is cleared along with it. Batch
 * additions set _ignoreSelectionChanged so listeners get one event at the end instead of one per
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.Graph
{
    internal class SelectionCollection : IGraphSelectionCollection
    {
        /// <summary>
        /// Null means nothing is selected; the list is created lazily on the first add and set back
        /// to null by ClearSelectedObjects, so every reader checks for null before use.
        /// </summary>
        List<IGraphObject> _selectedObjects;
        readonly MainGraphDisplay _mainGraphDisplay;
        /// <summary>
        /// While true, OnSelectionChanged swallows events; AddObjectsToSelection sets it for the
        /// length of a batch and resets it in a finally block.
        /// </summary>
        bool _ignoreSelectionChanged;

        public SelectionCollection(MainGraphDisplay mainGraphDisplay)
        {
            _mainGraphDisplay = mainGraphDisplay;
        }

        /// <summary>
        /// Returns false without changing anything when the object is already selected under
        /// Append, or is the only selection under Clear. For example, with [A, B] selected,
        /// AddObjectToSelection(A, Clear) falls through, clears both and re-adds A, whereas with
        /// only [A] it returns false.
        /// </summary>
        public bool AddObjectToSelection(IGraphObject objectToSelect, ObjectSelectionType selectionType = ObjectSelectionType.Append)
        {
            CheckParameter.ForNull(objectToSelect, "A null object cannot be selected.");

            // If we are asked to select something already selected and that's all we do, don't bother doing anything more.
            if (_selectedObjects != null)
            {
                // Membership here uses SameGraphObject, not reference equality, so a distinct
                // instance describing the same object also counts as already selected.
                if (Contains(objectToSelect))
                {
                    if (selectionType == ObjectSelectionType.Clear)
                    {
                        // This is the a deselect all except symbol on this object
                        if (_selectedObjects.Count == 1)
                        {
                            return false;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
            }

            // Don't add items from graphs other than the one we're on
            if (_mainGraphDisplay.IsGraphObject(objectToSelect))
            {
                // Curve selections skip AddObjectToSelectionInternal: they are appended even under
                // Clear, and neither CanSelect nor IsSelected is checked or set. The display is
                // told to select the curve before the entry is added and the event is raised.
                if (objectToSelect is GraphCurveSelection graphCurveSelection)
                {
                    SelectCurve(graphCurveSelection);
                    _selectedObjects ??= new List<IGraphObject>();
                    _selectedObjects.Add(objectToSelect);
                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                }
                else
                {
                    AddObjectToSelectionInternal(objectToSelect, selectionType);
                }

                return true;
            }

            // Objects the display does not recognise as its own are rejected here with false.
            return false;
        }

        /// <summary>
        /// Identifies the curve by its Y axis variable Id and the original results matrix rather
        /// than the graph's own copy; by default only part of the curve is selected, not the entire
        /// curve.
        /// </summary>
        private void SelectCurve(GraphCurveSelection graphCurveSelection, bool doSelectEntireCurve = false)
        {
            _mainGraphDisplay.SelectCurve(graphCurveSelection.Curve.YAxis.Variable.Id, graphCurveSelection.Curve.GraphResultsMatrix.OriginalResultsMatrix, doSelectEntireCurve);
        }

        /// <summary>
        /// Always returns true, even when some items were rejected by AddObjectToSelection.
        /// </summary>
        public bool AddObjectsToSelection(List<IGraphObject> objectsToSelect, ObjectSelectionType selectionType)
        {
            CheckParameter.ForNull(objectsToSelect);

            // Suppression starts before the optional clear so that neither the clear nor the
            // per-object adds notify listeners; exactly one ObjectChanged event follows once the
            // flag is reset.
            _ignoreSelectionChanged = true;
            try
            {
                if (selectionType == ObjectSelectionType.Clear)
                {
                    ClearSelectedObjects(false);
                }

                foreach (IGraphObject graphObject in objectsToSelect)
                {
                    // Each item is appended, so a Clear request empties the list only once before
                    // the batch rather than before every item.
                    AddObjectToSelection(graphObject, ObjectSelectionType.Append);
                }
            }
            finally
            {
                _ignoreSelectionChanged = false;
            }

            OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));

            return true;
        }

        /// <summary>
        /// Acts only when zero or one object is selected; with several selected nothing happens.
        /// With one selected, the display picks the object after it and that object replaces the
        /// selection; with none, the first non-hidden available object is selected.
        /// </summary>
        public void SelectNextObject()
        {
            if (Count == 1)
            {
                IGraphObject graphObjectToSelect = _mainGraphDisplay.GetNextSelectableObject(this[0]);
                if (graphObjectToSelect != null)
                {
                    AddObjectToSelection(graphObjectToSelect, ObjectSelectionType.Clear);
                }
            }
            else if (Count == 0)
            {
                IGraphObject[] availableObjects = _mainGraphDisplay.GetAvailableObjects(IncludeHiddenObjects.No);
                if (availableObjects != null && availableObjects.Length > 0)
                {
                    AddObjectToSelection(availableObjects[0], ObjectSelectionType.Clear);
                }
            }
        }

        /// <summary>
        /// Mirrors SelectNextObject but asks the display for the preceding object; when nothing is
        /// selected it still starts from the first available object.
        /// </summary>
        public void SelectPreviousObject()
        {
            if (Count == 1)
            {
                IGraphObject graphObjectToSelect = _mainGraphDisplay.GetPreviousSelectableObject(this[0]);
                if (graphObjectToSelect != null)
                {
                    AddObjectToSelection(graphObjectToSelect, ObjectSelectionType.Clear);
                }
            }
            else if (Count == 0)
            {
                IGraphObject[] availableObjects = _mainGraphDisplay.GetAvailableObjects(IncludeHiddenObjects.No);
                if (availableObjects != null && availableObjects.Length > 0)
                {
                    AddObjectToSelection(availableObjects[0], ObjectSelectionType.Clear);
                }
            }
        }

        public bool Contains(IGraphObject graphObject)
        {
            if (_selectedObjects == null)
            {
                return false;
            }
            
            for (int i = 0; i < _selectedObjects.Count; i++)
            {
                if (graphObject.SameGraphObject(_selectedObjects[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// False both when the list has never been created and when it is empty.
        /// </summary>
        public bool AnySelected => (_selectedObjects != null) && (_selectedObjects.Count > 0);

        /// <summary>
        /// Stops at the first selected object that can move; false when nothing is selected.
        /// </summary>
        public bool AnyCanMove
        {
            get
            {
                bool result = false;
                if (_selectedObjects != null)
                {
                    for (int i = 0; i < _selectedObjects.Count; i++)
                    {
                        if (_selectedObjects[i].CanMove)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Needs a single object that can both dock and move; one that only docks paired with
        /// another that only moves gives false.
        /// </summary>
        public bool AnyCanMoveAndDock
        {
            get
            {
                bool result = false;
                if (_selectedObjects != null)
                {
                    for (int i = 0; i < _selectedObjects.Count; i++)
                    {
                        if (_selectedObjects[i].CanDock && _selectedObjects[i].CanMove)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        public bool AnyInlineEditing
        {
            get
            {
                bool result = false;
                if (_selectedObjects != null)
                {
                    for (int i = 0; i < _selectedObjects.Count; i++)
                    {
                        if (_selectedObjects[i].IsInlineEditing)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        public int Count => _selectedObjects == null ? 0 : _selectedObjects.Count;

        /// <summary>
        /// Yields null instead of throwing when there is no list or the index is at or past Count.
        /// </summary>
        public IGraphObject this[int index] => _selectedObjects == null || index >= Count ? null : _selectedObjects[index];

        /// <summary>
        /// Compares every entry's runtime type with the first entry's, so an empty or never-created
        /// selection counts as all the same type and returns true.
        /// </summary>
        public bool AllSameType
        {
            get
            {
                bool result = true;
                if (_selectedObjects != null)
                {
                    for (int i = 0; i < _selectedObjects.Count; i++)
                    {
                        if (_selectedObjects[0].GetType() != _selectedObjects[i].GetType())
                        {
                            result = false;
                            break;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Returns false only for a null argument or when there is no list. Otherwise IsSelected is
        /// cleared and an event is raised even if the object was not in the list. Membership here
        /// uses the list's own equality, not SameGraphObject.
        /// </summary>
        public bool RemoveObjectFromSelection(IGraphObject graphObjectToRemove)
        {
            if (graphObjectToRemove != null)
            {
                if (_selectedObjects != null)
                {
                    graphObjectToRemove.IsSelected = false;

                    // Don't remove it if it's not there
                    if (_selectedObjects.Contains(graphObjectToRemove))
                    {
                        // The object is redrawn only after IsSelected has been cleared, so the
                        // redraw shows it unselected.
                        graphObjectToRemove.Redraw(ForceUpdate.No);
                        _selectedObjects.Remove(graphObjectToRemove);
                    }

                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only forceUpdate invalidates the main graph and raises SelectionChanged; with false the
        /// list is simply dropped, which lets callers clear quietly before adding again. The
        /// secondary selection is cleared in both cases without an event of its own.
        /// </summary>
        public void ClearSelectedObjects(bool forceUpdate, bool ignoreSelectionRectangle = false)
        {
            if (_selectedObjects != null)
            {
                foreach (IGraphObject graphObject in _selectedObjects)
                {
                    DeselectObject(ignoreSelectionRectangle, graphObject);
                }

                if (forceUpdate)
                {
                    _mainGraphDisplay.MainGraph.Invalidate(ForceUpdate.Yes);
                    _selectedObjects = null;
                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                }
                else
                {
                    _selectedObjects = null;
                }
            }

            if (SecondarySelection != null)
            {
                DeselectObject(ignoreSelectionRectangle, SecondarySelection);
                SecondarySelection = null;
            }
        }

        /// <summary>
        /// A SelectionRectangle is not redrawn or unflagged; it is removed from the graph unless
        /// the caller asks to keep it. Every other object is redrawn, marked unselected and
        /// reported to the main graph.
        /// </summary>
        private void DeselectObject(bool ignoreSelectionRectangle, IGraphObject graphObject)
        {
            if (graphObject is SelectionRectangle)
            {
                if (!ignoreSelectionRectangle)
                {
                    _mainGraphDisplay.MainGraph.RemoveSelectionRectangle();
                }
            }
            else
            {
                graphObject.Redraw(ForceUpdate.No);
                graphObject.IsSelected = false;
                _mainGraphDisplay.MainGraph.OnObjectRemovedFromSelection(graphObject);
            }
        }

        /// <summary>
        /// Curve and point selection are delegated straight to the display, which decides the
        /// result; this collection's list is not touched by these calls.
        /// </summary>
        public bool SelectCurve(System.Guid variableId, ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false)
        {
            return _mainGraphDisplay.SelectCurve(variableId, resultsMatrix, doSelectEntireCurve);
        }

        public bool SelectFirstCurve(ResultsMatrix resultsMatrix, bool doSelectEntireCurve = false)
        {
            return _mainGraphDisplay.SelectFirstCurve(resultsMatrix, doSelectEntireCurve);
        }

        public bool SelectPoint(int pointIndex, ResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay.SelectPoint(pointIndex, resultsMatrix);
        }

        public bool SelectPoint(int pointIndex, System.Guid variableId, ResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay.SelectPoint(pointIndex, variableId, resultsMatrix);
        }
        public bool SelectPoints(int pointStart, int pointEnd, System.Guid variableId, ResultsMatrix resultsMatrix)
        {
            return _mainGraphDisplay.SelectPoints(pointStart, pointEnd, variableId, resultsMatrix);
        }
        public void ClearSelectedPoints(ResultsMatrix resultsMatrix)
        {
        }



        /// <summary>
        /// Replaces the selection with the display's selectable text objects but keeps only the
        /// first axis. For example, [Title, AxisX, AxisY] selects Title and AxisX. Each add goes
        /// through AddObjectToSelectionInternal and so raises its own event.
        /// </summary>
        public void SelectAllAvailableTextObjects()
        {
            ClearSelectedObjects(false);

            bool axesAlreadySelected = false;

            foreach (IGraphObject graphObject in _mainGraphDisplay.SelectableTextObjects)
            {
                bool addToSelection = true;

                // Don't select more than one axis
                if (graphObject.ObjectType == GraphObjectType.Axis)
                {
                    addToSelection = !axesAlreadySelected;
                    axesAlreadySelected = true;
                }

                if (addToSelection)
                {
                    AddObjectToSelectionInternal(graphObject, ObjectSelectionType.Append);
                }
            }
        }

        /// <summary>
        /// Title and Header are added to the first extra list only when the parent control's
        /// InformationAllowed flags include them. The information text is always passed in the
        /// second list. Hidden objects are excluded.
        /// </summary>
        public IGraphObject[] GetAvailableObjects()
        {
            MainGraph mainGraph = _mainGraphDisplay.MainGraph;
            List<IGraphObject> objectsIgnoreForBackground = new List<IGraphObject>();

            if (mainGraph.ParentControl != null)
            {
                if ((mainGraph.ParentControl.InformationAllowed & GraphInformationDisplay.Title) != 0)
                {
                    objectsIgnoreForBackground.Add(mainGraph.Title);
                }
                if ((mainGraph.ParentControl.InformationAllowed & GraphInformationDisplay.Header) != 0)
                {
                    objectsIgnoreForBackground.Add(mainGraph.Header);
                }
            }

            return _mainGraphDisplay.GetAvailableObjects(IncludeHiddenObjects.No, objectsIgnoreForBackground, new List<IGraphObject> { _mainGraphDisplay.MainGraph.InformationText });
        }

        public string SelectionMenuName { get; set; }

        /// <summary>
        /// Forwards the context menu change to each selected object; the secondary selection is not
        /// included.
        /// </summary>
        public void OnContextMenuChanged()
        {
            if (_selectedObjects != null)
            {
                foreach(IGraphObject graphObject in _selectedObjects)
                {
                    graphObject.OnContextMenuChanged();
                }
            }
        }

        public void CopyTo(IGraphObject[] array)
        {
            _selectedObjects.CopyTo(array);
        }

        /// <summary>
        /// Returns true even when the object cannot be selected, in which case only the optional
        /// clear and list creation take place and no event is raised.
        /// </summary>
        internal bool AddObjectToSelectionInternal(IGraphObject objectToSelect, ObjectSelectionType selectionType, IGraphObject secondarySelectionObject = null)
        {
            if (selectionType == ObjectSelectionType.Clear)
            {
                ClearSelectedObjects(false);
            }

            _selectedObjects ??= new List<IGraphObject>();
            
            if (objectToSelect.CanSelect)
            {
                objectToSelect.IsSelected = true;
                // Reference-based membership check keeps the same instance from being listed
                // twice; IsSelected and the redraw still run for an object already present.
                if (!_selectedObjects.Contains(objectToSelect))
                {
                    _selectedObjects.Add(objectToSelect);
                }
                // Foreground objects and objects still being created are redrawn without
                // regenerating the bitmap; all others request a regenerated bitmap.
                objectToSelect.Redraw(ForceUpdate.No, objectToSelect.IsForegroundObject || objectToSelect.IsBeingCreated ? RequireRegenerateBitmap.No : RequireRegenerateBitmap.Yes);
                
                if (objectToSelect is IGraphBaseObject graphBase)
                {
                    if (graphBase.Group != null)
                    {
                        // The group receives the live list, not a copy, so whatever it adds
                        // becomes part of this selection.
                        graphBase.Group.AddObjectsToSelection(_selectedObjects);
                    }
                }

                // The secondary object is set only after the primary is in the list, because
                // SelectSecondaryObject ignores requests while nothing is selected.
                if (secondarySelectionObject != null)
                {
                    SelectSecondaryObject(secondarySelectionObject);
                }

                OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
            }

            return true;
        }

        public IGraphObject SecondarySelection { get; private set; }
        /// <summary>
        /// A non-null object is accepted only if it can be selected and a primary selection exists;
        /// otherwise the call is ignored. Passing null clears any secondary selection and raises an
        /// event only if one was set.
        /// </summary>
        public void SelectSecondaryObject(IGraphObject objectToSelect)
        {
            if (objectToSelect != null)
            {
                if (objectToSelect.CanSelect && AnySelected)
                {
                    if (SecondarySelection != null && SecondarySelection != objectToSelect)
                    {
                        SecondarySelection.Redraw(ForceUpdate.No);
                        SecondarySelection.IsSelected = false;
                    }
                    objectToSelect.IsSelected = true;
                    // Replaces any earlier secondary object, clearing its IsSelected and
                    // redrawing it first.
                    SecondarySelection = objectToSelect;
                    objectToSelect.Redraw(ForceUpdate.No, objectToSelect.IsForegroundObject || objectToSelect.IsBeingCreated ? RequireRegenerateBitmap.No : RequireRegenerateBitmap.Yes);
                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                }
            }
            else
            {
                if (SecondarySelection != null)
                {
                    SecondarySelection.Redraw(ForceUpdate.No);
                    SecondarySelection.IsSelected = false;
                    SecondarySelection = null;
                    OnSelectionChanged(new GraphSelectionEventArgs(GraphSelectionChangeType.ObjectChanged));
                }
            }
        }


        public event System.EventHandler<GraphSelectionEventArgs> SelectionChanged;

        /// <summary>
        /// Raises SelectionChanged with this collection as sender unless a batch has suppressed it;
        /// suppressed events are dropped, not queued.
        /// </summary>
        public void OnSelectionChanged(GraphSelectionEventArgs e)
        {
            if (!_ignoreSelectionChanged)
            {
                SelectionChanged?.Invoke(this, e);
            }
        }

        public IEnumerator<IGraphObject> GetEnumerator()
        {
            return new SelectedObjectEnumerator(_selectedObjects);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SelectedObjectEnumerator(_selectedObjects);
        }

        /// <summary>
        /// Walks the live list by index rather than a snapshot, re-reading Count on every MoveNext.
        /// A null list therefore yields no items, and changes made during enumeration are not
        /// detected.
        /// </summary>
        private class SelectedObjectEnumerator : IEnumerator<IGraphObject>
        {
            private int _position = -1;
            private readonly List<IGraphObject> _objects;

            public SelectedObjectEnumerator(List<IGraphObject> objects)
            {
                _objects = objects;
            }

            public IGraphObject Current
            {
                get
                {
                    try
                    {
                        return _objects == null ? null : _objects[_position];
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
            }

            object IEnumerator.Current
            {
                get
                {
                    try
                    {
                        return _objects == null ? null : _objects[_position];
                    }
                    catch (System.IndexOutOfRangeException)
                    {
                        throw new System.InvalidOperationException();
                    }
                }
            }

            public bool MoveNext()
            {
                _position++;
                // The position keeps advancing past the end, so Current read after MoveNext
                // returns false is out of range.
                return _objects != null && _position < _objects.Count;
            }

            public void Reset()
            {
                _position = -1;
            }

            public void Dispose()
            {
                System.GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Gives one of three forms: no selection, the first primary object with no secondary, or
        /// the first primary object together with the secondary.
        /// </summary>
        public override string ToString()
        {
            return AnySelected
                ? SecondarySelection != null
                    ? $"SelColl Anysel: {AnySelected} first {_selectedObjects[0]} secondary {SecondarySelection}"
                    : $"SelColl Anysel: {AnySelected} first {_selectedObjects[0]} no secondary"
                : $"SelColl Nosel";
        }
    }
}
