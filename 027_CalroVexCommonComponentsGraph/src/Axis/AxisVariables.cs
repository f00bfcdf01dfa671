using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.Graph.Axis
{
    /// <summary>
    /// Holds the variables plotted on one axis. Add, Remove and Set replace the held collection
    /// with another instance instead of editing it, so an enumerator already handed out keeps
    /// walking the collection it started on. Clear is the exception and empties the collection in
    /// place. Disposing drops the axis reference, after which the id-based Add and Set do nothing.
    /// </summary>
    public class AxisVariables : IAxisVariables
    {
        //-------------------------------------------------------------------------------
        #region Constructors

        /// <summary>
        /// Construct the class with the given parent axis.
        /// </summary>
        public AxisVariables(AxisDefinition axis)
        {
            // The axis is needed for id lookups and cache clearing. The reference is kept until
            // Dispose.
            CheckParameter.ForNull(axis, "The axis must not be null.");
            _axis = axis;
        }

        #endregion

        //-------------------------------------------------------------------------------
        #region Public properties

        public AxisDefinition Axis
        {
            get 
            {
                return _axis;
            }
        }

        /// <summary>
        /// Returns true if there are any variables.
        /// </summary>
        public bool AnyVariables
        {
            get 
            {
                CheckParameter.ForNull(_variables, null);
                return _variables.Count > 0;
            }
        }

        /// <summary>
        /// Gets the variable in the collection with the given index.
        /// </summary>
        public IVariableDisplay this[int index]
        {
            get
            {
                CheckParameter.ForNull(_variables, null);
                return _variables[index];
            }
        }

        /// <summary>
        /// Gets the number of variables in the collection.
        /// </summary>
        public int Count
        {
            get 
            {
                CheckParameter.ForNull(_variables, null);
                return _variables.Count;
            }
        }

        /// <summary>
        /// Gets the variables ids.
        /// </summary>
        public List<Guid> Ids
        {
            // While ids are remembered for an axis without a parent, they win over the held
            // variables. Either way a fresh list is returned, so callers can change it freely.
            get
            {
                List<Guid> ids = new List<Guid>();
                if (_localIds != null)
                {
                    for (int i = 0; i < _localIds.Count; i++)
                    {
                        ids.Add(_localIds[i]);
                    }
                }
                else
                {
                    CheckParameter.ForNull(_variables, null);
                    for (int i = 0; i < _variables.Count; i++)
                    {
                        ids.Add(_variables[i].Id);
                    }
                }
                return ids;
            }
        }


        /// <summary>
        /// Null until Set(List&lt;Guid&gt;) runs on an axis without a parent. It then holds the
        /// caller's own list, not a copy.
        /// </summary>
        List<Guid> _localIds;

        #endregion

        //-------------------------------------------------------------------------------
        #region Public methods

        /// <summary>
        /// Adds a variable to the collection.
        /// </summary>
        public void Add(IVariableDisplay variable, ChangeSource changeMadeBy = ChangeSource.External)
        {
            CheckParameter.ForNull(variable, "A null variable cannot be added to the collection.");
            CheckParameter.ForNull(_variables, null);
            // Adding a variable that is already present does nothing and raises no notifications.
            if (!_variables.Contains(variable))
            {
                // Changing sees the proposed collection while the old one is still held. Changed
                // sees it after the swap, and the per-variable notice comes last.
                VariableDisplayCollection variables = CloneVariables();
                variables.Add(variable);
                OnVariablesChanging(variables, changeMadeBy);
                _variables = variables;
                _localIds = null;
                OnVariablesChanged(variables, changeMadeBy);
                OnVariableAdded(variable);
            }
        }

        /// <summary>
        /// Adds a variable to the collection.
        /// </summary>
        public void Add(Guid variableId)
        {
            // After Dispose this does nothing.
            if (!_alreadyDisposed)
            {
                CheckParameter.ForNull(_axis, "The axis must not be null.");
                CheckParameter.ForNull(_axis.Parent, "The graph does not have a parent.");

                if (!_axis.Parent.HasVariablesHandler)
                {
                    string failureString = AxisDefinition.MakeAxisFailureString("The graph does not have a variables handler.");
                    throw new InvalidOperationException(failureString);
                }

                // Set(List<Guid>) skips ids the graph doesn't know and returns false. Here, by
                // contrast, an unknown id goes to the null check.
                IVariableDisplay variable = _axis.Parent.GetVariable(variableId);
                CheckParameter.ForNull(variable, string.Format(CultureInfo.InvariantCulture,
                    "Trying to add an unknown variable {0} to the collection.", variableId));

                Add(variable, ChangeSource.External);
            }
        }

        /// <summary>
        /// Returns true if the given variable is in the collection.
        /// </summary>
        public bool Contains(IVariableDisplay variable)
        {
            CheckParameter.ForNull(_variables, null);
            return _variables.Contains(variable);
        }

        /// <summary>
        /// Returns true if the given variable is in the collection.
        /// </summary>
        public bool Contains(Guid variableId)
        {
            // Matches by id, whereas Contains(IVariableDisplay) leaves the comparison to the
            // collection.
            return Find(variableId) != null;
        }

        /// <summary>
        /// Returns the variable with the given id.
        /// </summary>
        public IVariableDisplay Find(Guid variableId)
        {
            // Returns the first variable with the id, or null when none has it.
            CheckParameter.ForNull(_variables, null);
            for (int i = 0; i < _variables.Count; i++)
            {
                if (_variables[i].Id == variableId)
                {
                    return _variables[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the variable with the given id.
        /// </summary>
        public int IndexOf(Guid variableId)
        {
            CheckParameter.ForNull(_variables, null);
            for (int i = 0; i < _variables.Count; i++)
            {
                if (_variables[i].Id == variableId)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Clears the collection.
        /// </summary>
        public void Clear()
        {
            Clear(ChangeSource.External);
        }
        /// <summary>
        /// Clears the collection.
        /// </summary>
        private void Clear(ChangeSource changeMadeBy)
        {
            CheckParameter.ForNull(_variables, null);
            // An empty collection raises nothing. Otherwise each variable is reported as removed
            // before the collection is emptied in place. Only the Changed notice follows; no
            // Changing notice is raised.
            if (_variables.Count > 0)
            {
                foreach (IVariableDisplay v in _variables)
                {
                    OnVariableRemoved(v);
                }
                _variables.Clear();
                _localIds = null;
                OnVariablesChanged(_variables, changeMadeBy);
            }
        }

        /// <summary>
        /// Removes a variable from the collection.
        /// </summary>
        public void Remove(IVariableDisplay variable)
        {
            Remove(variable, ChangeSource.External);
        }

        /// <summary>
        /// Removes a variable from the collection.
        /// </summary>
        public void Remove(Guid variableId)
        {
            // For an unknown id, Find gives null and that is what gets passed on.
            Remove(Find(variableId));
        }

        /// <summary>
        /// Removes a variable from the collection.
        /// </summary>
        private void Remove(IVariableDisplay variable, ChangeSource changeMadeBy)
        {
            CheckParameter.ForNull(_variables, null);
            if (_variables.Contains(variable))
            {
                VariableDisplayCollection variables = CloneVariables();
                variables.Remove(variable);
                OnVariablesChanging(variables, changeMadeBy);
                _variables = variables;
                _localIds = null;
                OnVariablesChanged(variables, changeMadeBy);
                OnVariableRemoved(variable);
            }
        }

        /// <summary>
        /// Sets the variables.
        /// </summary>
        public bool Set(VariableDisplayCollection variablestoSet)
        {
            return Set(variablestoSet, ChangeSource.External);
        }


        /// <summary>
        /// Sets the variables.
        /// </summary>
        private bool Set(VariableDisplayCollection variablesToSet, ChangeSource changeMadeBy)
        {
            // The given collection is edited in place. When it differs, it becomes the held
            // collection itself, so the caller keeps a reference to it.
            CheckParameter.ForNull(variablesToSet, null);
            CheckParameter.ForNull(_variables, null);

            bool variablesChanged = false;

            // clean up local copy
            for (int i = variablesToSet.Count - 1; i >= 0; i--)
            {
                // Walking backwards lets RemoveAt drop an entry without shifting the ones still to
                // visit. Nulls are dropped, and so is any later entry whose id matches an earlier
                // one, so the first occurrence wins: [A, null, B, A] becomes [A, B].
                if (variablesToSet[i] == null)
                {
                    variablesToSet.RemoveAt(i);
                }
                else
                {
                    bool found = false;
                    for (int j = 0; j < i; j++)
                    {
                        // The j < i bound compares only against earlier entries. These are not yet
                        // visited and may still be null, hence the null test.
                        if (variablesToSet[j] != null && variablesToSet[i].Id == variablesToSet[j].Id)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        // duplicate entry--remove
                        variablesToSet.RemoveAt(i);
                    }
                }
            }

            // check for no change
            if (variablesToSet.Count == _variables.Count)
            {
                // Order counts: the same ids in a different order, such as [A, B] against [B, A],
                // count as a change.
                for (int i = 0; i < variablesToSet.Count; i++)
                {
                    if (_variables[i].Id != variablesToSet[i].Id)
                    {
                        variablesChanged = true;
                        break;
                    }
                }
            }
            else
            {
                variablesChanged = true;
            }

            // Notices are raised only on a real change. Otherwise the axis cache is cleared and
            // false is returned.
            if (variablesChanged)
            {
                OnVariablesChanging(variablesToSet, changeMadeBy);
                _variables = variablesToSet;
                _localIds = null;
                OnVariablesChanged(variablesToSet, changeMadeBy);
            }
            else
            {
                // variables haven't changed, but obtained values might have
                _axis.ClearCache();
            }       

            return variablesChanged;
        }

        /// <summary>
        /// Sets the variables.
        /// </summary>
        public void Set(IVariableDisplay[] variablesToSet)
        {
            Set(variablesToSet, ChangeSource.External);
        }

        /// <summary>
        /// Sets the variables.
        /// </summary>
        public void Set(IVariableDisplay[] variablesToSet, ChangeSource changeMadeBy)
        {
            // There is no null or duplicate filtering and no change check here. The array is
            // wrapped as given and both notices are always raised.
            CheckParameter.ForNull(variablesToSet, null);

            VariableDisplayCollection variables = new VariableDisplayCollection(variablesToSet);
            OnVariablesChanging(variables, changeMadeBy);
            _variables = variables;
            _localIds = null;
            OnVariablesChanged(variables, changeMadeBy);
        }

        /// <summary>
        /// Sets the variables by variable id (even when the graph is not achored).
        /// </summary>
        public bool Set(List<Guid> variableIds)
        {
            // A disposed instance returns false without touching anything.
            if (!_alreadyDisposed) { 
                CheckParameter.ForNull(variableIds, null);
                CheckParameter.ForNull(_variables, null);
                CheckParameter.ForNull(_axis, null);

                // Without a parent the ids are only remembered and reported through Ids. Nothing
                // is looked up or validated, and true is returned.
                if (_axis.Parent == null)
                {
                    // we can't do anything since this axis is not anchored.
                    _localIds = variableIds;
                    return true;
                }
                _localIds = null;
                if (!_axis.Parent.HasVariablesHandler)
                {
                    string failureString = AxisDefinition.MakeAxisFailureString("The graph does not have a variables handler.");
                    throw new InvalidOperationException(failureString);
                }

                bool ok = true;
                // check for no change
                bool variablesChanged = false;

                // Compared in order against the held variables, not against remembered ids. An
                // unchanged list returns true without notices.
                if (_variables.Count == variableIds.Count)
                {
                    for (int i = 0; i < _variables.Count; i++)
                    {
                        if (_variables[i].Id != variableIds[i])
                        {
                            variablesChanged = true;
                            break;
                        }
                    }
                }
                else
                {
                    variablesChanged = true;
                }

                if (variablesChanged)
                {
                    // The axis is told once, with snapshots. Changing gets a copy of the old set
                    // and Changed a copy of the new one, both marked ByGraph. These wrap the
                    // step-by-step changes made by Clear and Add.
                    VariableDisplayCollection oldVarsClone = this.Clone();
                    this.Axis.OnDisplayedVariablesChanging(oldVarsClone, ChangeSource.ByGraph);
                    bool ignore = _axis.IgnoreVariablesChanged;
                    try
                    {
                        // The flag is on only for the rebuild and is restored to its earlier value
                        // in finally. This way an outer setting survives, and the Changed notice
                        // goes out even if a lookup throws.
                        _axis.IgnoreVariablesChanged = true;
                        Clear();
                        foreach (Guid varId in variableIds)
                        {
                            IVariableDisplay variable = _axis.Parent.GetVariable(varId);
                            // Unknown ids are skipped and the rest are still applied: [A, X, B]
                            // with X unknown leaves [A, B] and returns false.
                            if (variable != null)
                            {
                                Add(variable, ChangeSource.External);
                            }
                            else
                            {
                                ok = false;
                            }
                        }
                    }
                    finally 
                    {
                        _axis.IgnoreVariablesChanged = ignore;
                        oldVarsClone = this.Clone();
                        this.Axis.OnDisplayedVariablesChanged(oldVarsClone, ChangeSource.ByGraph);
                    }
                }
                return ok;
            }
            return false;
        }

        /// <summary>
        /// Sets the variables by variable id and reports the ids that could not be found.
        /// </summary>
        public bool Set(List<Guid> variableIds, out List<Guid> notFound)
        {
            // Assigned first so callers always get a list, which is empty when disposed or
            // unchanged.
            notFound = new List<Guid>();
            if (!_alreadyDisposed) { 
                CheckParameter.ForNull(variableIds, null);
                CheckParameter.ForNull(_variables, null);
                CheckParameter.ForNull(_axis, null);
                // Unlike the overload without notFound, an axis without a parent is not accepted
                // here.
                CheckParameter.ForNull(_axis.Parent, null);
                _localIds = null;

                if (!_axis.Parent.HasVariablesHandler)
                {
                    string failureString = AxisDefinition.MakeAxisFailureString( "The graph does not have a variables handler.");
                    throw new InvalidOperationException(failureString);
                }

                bool ok = true;
                // check for no change
                bool variablesChanged = false;

                if (_variables.Count == variableIds.Count)
                {
                    for (int i = 0; i < _variables.Count; i++)
                    {
                        if (_variables[i].Id != variableIds[i])
                        {
                            variablesChanged = true;
                            break;
                        }
                    }
                }
                else
                {
                    variablesChanged = true;
                }

                if (variablesChanged)
                {
                    VariableDisplayCollection oldVarsClone = this.Clone();
                    this.Axis.OnDisplayedVariablesChanging(oldVarsClone, ChangeSource.ByGraph);
                    bool ignore = _axis.IgnoreVariablesChanged;
                    try 
                    {
                        _axis.IgnoreVariablesChanged = true;
                        Clear();

                        foreach (Guid varId in variableIds)
                        {
                            IVariableDisplay variable = _axis.Parent.GetVariable(varId);
                            if (variable != null)
                            {
                                Add(variable, ChangeSource.External);
                            }
                            else
                            {
                                ok = false;
                                // Same rebuild as Set(List<Guid>), but each unknown id is also
                                // collected.
                                notFound.Add(varId);
                            }
                        }
                    }
                    finally 
                    {
                        _axis.IgnoreVariablesChanged = ignore;
                        oldVarsClone = this.Clone();
                        this.Axis.OnDisplayedVariablesChanged(oldVarsClone, ChangeSource.ByGraph);
                    }
                }
                return ok;
            }
            return false;
        }

        /// <summary>
        /// Clones the variables and returns a new VariableDisplayCollection.
        /// </summary>
        public VariableDisplayCollection Clone()
        {
            // Shallow: the new collection holds the same variable objects, so changing it doesn't
            // change this one.
            return CloneVariables();
        }

        /// <summary>
        /// Called when the variables are about to be changed.
        /// </summary>
        protected virtual void OnVariablesChanging(VariableDisplayCollection variablesChanging, ChangeSource changeMadeBy) 
        {
            //nothing in base
        }

        /// <summary>
        /// Called when the variables have changed.
        /// </summary>
        protected virtual void OnVariablesChanged(VariableDisplayCollection variablesChanged, ChangeSource changeMadeBy) 
        {
            //nothing in base
        }

        /// <summary>
        /// Forces the variables changed event to fire.
        /// </summary>
        public void ForceVariablesChanged()
        {
            // Passes the held collection itself, not a copy, and marks it ByGraph.
            OnVariablesChanged(_variables, ChangeSource.ByGraph);
        }
        #endregion

        //-------------------------------------------------------------------------------
        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator of variables in the collection.
        /// </summary>
        /// <returns>An enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            // Captures the collection held right now. A later Add, Remove or Set swaps in another
            // instance and doesn't affect this enumeration.
            return new AxisVariablesEnumerator(_variables);
        }

        #endregion

        //-------------------------------------------------------------------------------
        #region Private methods

        /// <summary>
        /// Clones the variables and returns a new VariableDisplayCollection.
        /// </summary>
        VariableDisplayCollection CloneVariables()
        {
            CheckParameter.ForNull(_variables, null);
            VariableDisplayCollection result = new VariableDisplayCollection();
            foreach (IVariableDisplay v in _variables)
            {
                result.Add(v);
            }
            return result;
        }

        /// <summary>
        /// Called when a variable has been added.
        /// </summary>
        protected virtual void OnVariableAdded(IVariableDisplay variableAdded) 
        {
            //nothing in base
        }

        /// <summary>
        /// Called when a variable has been removed.
        /// </summary>
        protected virtual void OnVariableRemoved(IVariableDisplay variableRemoved) 
        {
            //nothing in base
        }

        #endregion

        //-----------------------------------------------------------------
        #region IEnumerator classes
        /// <summary>
        /// The enumerator class for this VariableDisplayCollection.
        /// </summary>
        class AxisVariablesEnumerator : IEnumerator
        {
            /// <summary>
            /// Creates an iterator for the variables in this collection.
            /// </summary>
            /// <param name="variables">The variables.</param>
            public AxisVariablesEnumerator(VariableDisplayCollection variables)
            {
                CheckParameter.ForNull(variables, null);
                _variableCollection = variables;
            }
            /// <summary>
            /// Resets the position.
            /// </summary>
            public void Reset()
            {
                // Back to before the first item. Current is out of range until MoveNext is called.
                _position = -1;
            }

            /// <summary>
            /// Gets the current variable.
            /// </summary>
            public object Current
            {
                get
                {
                    CheckParameter.ForNull(_variableCollection, null);
                    // Valid only after a MoveNext that returned true. Before the first MoveNext
                    // the position is -1 and fails the range check.
                    CheckParameter.ForOutOfRange(_position, 0, _variableCollection.Count - 1, null);
                    return _variableCollection[_position];
                }
            }
            /// <summary>
            /// Gets the next variable in this collection, or false if there is no next variable.
            /// </summary>
            /// <returns>True if there is a next variable, false if not.</returns>
            public bool MoveNext()
            {
                CheckParameter.ForNull(_variableCollection, null);
                _position++;
                return (_position < _variableCollection.Count);
            }

            readonly VariableDisplayCollection _variableCollection;
            int _position = -1;
        }


        class AxisVariablesEnumeratorGeneric : IEnumerator<IVariableDisplay>
        {
            /// <summary>
            /// Creates an iterator for the variables in this collection.
            /// </summary>
            /// <param name="variables">The variables.</param>
            public AxisVariablesEnumeratorGeneric(VariableDisplayCollection variables)
            {
                CheckParameter.ForNull(variables, null);
                _variableCollection = variables;
            }

            /// <summary>
            /// Gets the current variable.
            /// </summary>
            public IVariableDisplay Current
            {
                get
                {
                    CheckParameter.ForNull(_variableCollection, null);
                    CheckParameter.ForOutOfRange(_position, 0, _variableCollection.Count - 1, null);
                    return _variableCollection[_position];
                }
            }

            /// <summary>
            /// Resets the position.
            /// </summary>
            public void Reset()
            {
                _position = -1;
            }

            /// <summary>
            /// Gets the current variable.
            /// </summary>
            object IEnumerator.Current
            {
                get
                {
                    CheckParameter.ForNull(_variableCollection, null);
                    CheckParameter.ForOutOfRange(_position, 0, _variableCollection.Count - 1, null);
                    return _variableCollection[_position];
                }
            }
            /// <summary>
            /// Gets the next variable in this collection, or false if there is no next variable.
            /// </summary>
            /// <returns>True if there is a next variable, false if not.</returns>
            public bool MoveNext()
            {
                _position++;
                return (_position < _variableCollection.Count);
            }

            readonly VariableDisplayCollection _variableCollection;
            int _position = -1;

            public void Dispose()
            {
                // Nothing to release; the enumerator owns no resources.
                GC.SuppressFinalize(this);
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            // Repeated calls do nothing.
            if (_alreadyDisposed)
                return;
            if (isDisposing)
            {
                // Only the axis reference is dropped; the held variables stay readable.
                _axis = null;
            }
            _alreadyDisposed = true;
        }

        #endregion

        #region IEnumerable<IVariableDisplay> Members

        IEnumerator<IVariableDisplay> IEnumerable<IVariableDisplay>.GetEnumerator()
        {
            return new AxisVariablesEnumeratorGeneric(_variables);
        }

        #endregion

        /// <summary>
        /// Checks to see if there are any variables in the passed variables that are not
        /// in this collection or if there are any variable in this collection that are not 
        /// in the passed variables collection.
        /// </summary>
        /// <returns>True if they are the same.</returns>
        public bool Matches(VariableDisplayCollection variables, out List<IVariableDisplay> added, out List<IVariableDisplay> removed)
        {
            // Compares membership only and ignores order. New entries are found by id, removed
            // ones by the passed collection's own Contains. Held [A, B] against passed [B, C]
            // gives added [C], removed [A] and false.
            added = new List<IVariableDisplay>();
            foreach (IVariableDisplay v in variables)
            {
                if (!this.Contains(v.Id))
                {
                    added.Add(v);
                }
            }

            removed = new List<IVariableDisplay>();
            foreach (IVariableDisplay v in this)
            {
                if (!variables.Contains(v))
                {
                    removed.Add(v);
                }
            }

            return (added.Count == 0 && removed.Count == 0);
        }

        public override string ToString()
        {
            // The axis is null after Dispose, hence the null-conditional.
            return "AxisVariables " + _axis?.ToString() + " count " + Count.ToString();
        }
        #region Class Variables
        /// <summary>
        /// Starts empty and is never set to null, since Set checks its argument before storing it.
        /// </summary>
        VariableDisplayCollection _variables = new VariableDisplayCollection();
        AxisDefinition _axis;
        bool _alreadyDisposed;
        #endregion

    }
}
