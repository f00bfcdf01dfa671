using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.Enums.Analysis;
using CalroVex.CommonComponents.General.Enums;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using CalroVex.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.ResultsHandler {
    /// <summary>
	/// Container for results of an experiment (analogous to data columns)
	/// </summary>
	public sealed class ResultsMatrix : IResultsMatrix, IResultsMatrixDataRead, IResultsMatrixDataWrite, IResultsMatrixDataReadWrite, IResultsMatrixComments, IResultsMatrixAttachments, IResultsMatrixBookmarks, IResultsMatrixDataReadWriteEx, IResultsMatrixToDo, ICloneable, IDeepCopyableFrom, IVeryFastSerializable, ITransactionable, IDisposable, IGraphLegendAndTextItems {
        /// <summary>
        /// Constant to pass to a write to indicate that value modified flags should not be cleared.
        /// </summary>
        public const string DoNotClearModifiedFlagsDuringWrite = "DoNotClearModifiedFlagsDuringWrite";

        /// <summary>
        /// A limit to how many points can be held in a matrix.
        /// </summary>
        public const int MaximumMatrixPoints = 10*1000*1000;

        private Guid _id;
        private ResultsZone _zone;
        private Guid _zoneId;
        private readonly TransactedEventsManager _events;
        private ITransactionManager _transactionManager;
        private ResultsMatrixCalculator _calculator;
        private bool _calculatorActive;
        private bool _dirty;
        private bool _suppressFlags;
        private int _bookmarkCount;
        private bool _outOfMemoryOccurred;
        private bool _alreadyDisposed;

        /// <summary>
        /// Unique id of this matrix
        /// </summary>
        public Guid Id {
            get {
                // Members lock _key and then call other locking members; Monitor locks are
                // re-entrant, so the same thread never blocks on itself.
                lock (_key) {
                    return _id;
                }
            }
        }

        /// <summary>
        /// Number of points held in the matrix
        /// </summary>
        public int PointCount {
            get {
                lock (_key) {
                    // The point count is taken from the first column, so a matrix without
                    // variables always reports zero points.
                    return _data.Count > 0 ? _data[0].Count : 0;
                }
            }
            set {
                lock (_key) {
                    CheckParameter.ForMinimum(value, 0);
                    // With no columns there is nothing to size, so the value is ignored.
                    if (VariableCount > 0) {
                        int currentCount = _data[0].Count;
                        if (value > currentCount) {
                            // Growing appends default points at the end, and shrinking removes
                            // points from the end. Example: going from 10 to 7 removes points 7, 8
                            // and 9.
                            InsertPoint(currentCount, value - currentCount, false);
                        } else if (value < currentCount) {
                            RemovePoint(value, currentCount - value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Capacity of the columns
        /// </summary>
        public int Capacity {
            get {
                lock (_key) {
                    return VariableCount > 0 ? _data[0].Capacity : 0;
                }
            }
            set {
                lock (_key) {
                    CheckParameter.ForMinimum(value, 0);
                    if (VariableCount > 0) {
                        // Capacity is set on every column so they grow together. With no
                        // variables, the value is ignored.
                        foreach (ResultsColumn column in _data) {
                            column.Capacity = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Number of variables (columns) held in the matrix
        /// </summary>
        public int VariableCount {
            get {
                lock (_key) {
                    return _data.Count;
                }
            }
        }

        internal ResultsColumn this[int index] {
            get {
                lock (_key) {
                    return _data[index];
                }
            }
        }

        public ResultsZone Zone {
            get {
                return _zone;
            }
        }

        public ResultsFile File {
            get {
                return _zone == null ? null : _zone.File;
            }
        }

        public bool CalculatorPresent {
            get {
                lock (_key) {
                    return _calculator != null;
                }
            }
        }

        public bool CalculatorActive {
            get {
                lock (_key) {
                    return _calculatorActive;
                }
            }
            set {
                lock (_key) {
                    if (value) {
                        if (_calculator != null) {
                            // Initialization runs once per calculator, on its first activation.
                            // Activating with no calculator only sets the flag.
                            if (!_calculator.CalculationsInitialized) {
                                _calculator.InitializeCalculations();
                            }
                        }
                        _calculatorActive = true;
                    } else {
                        _calculatorActive = false;
                    }
                }
            }
        }

        public IResultsMatrixCalculator Calculator {
            get {
                return _calculator;
            }
        }

        public bool SuppressFlags {
            set {
                lock (_key) {
                    _suppressFlags = value;
                }
            }
        }

        public bool CalculationsSuspended {
            get {
                return _calculationsSuspended;
            }
            set {
                // Kept here as well, so a calculator created later by SetOwningZone starts with
                // the same state.
                _calculationsSuspended = value;
                if (_calculator != null) {
                    _calculator.CalculationsSuspended = value;
                }
            }
        }

        public TransactedEventsManager Events {
            get {
                return _events;
            }
        }

        /// <summary>
        /// One column per variable. All columns hold the same number of values, and _pointFlags
        /// holds one entry per point; InsertPoint and RemovePoint keep them in step.
        /// </summary>
        private ResultsColumnList _data = new ResultsColumnList();
        private ResultsPointFlagsList _pointFlags = new ResultsPointFlagsList();
        private readonly ResultsPointComments _pointComments = new ResultsPointComments();
        private readonly ResultsPointAttachments _pointAttachments = new ResultsPointAttachments();
        /// <summary>
        /// Replaced by the transaction manager's key as soon as the constructor assigns
        /// TransactionManager; see that setter.
        /// </summary>
        private object _key = new object();
        /// <summary>
        /// Maps each column's variable id to its index in _data. Any change that removes or
        /// reorders columns must call RebuildVariableMap, or lookups by id reach the wrong column.
        /// </summary>
        private readonly Dictionary<Guid, int> _variableMap = new Dictionary<Guid, int>();
        private bool _calculationsSuspended = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultsMatrix() {
            _id = Guid.NewGuid();
            // _events must exist before the TransactionManager setter runs, because that setter
            // reads and changes _events.TransactionActive.
            _events = new TransactedEventsManager(this, new ResultsMatrixTransactedEventsMerger());
            // Assigning the manager also replaces _key with the manager's key. The lock object
            // created with the field is only used until this point.
            TransactionManager = new TransactionManager();
        }

        /// <summary>
		/// Constructor with results matrix to copy
		/// </summary>
		/// <param name="source">Variable to copy</param>
		public ResultsMatrix(ResultsMatrix source) : this() {
			// Runs after this(), so the lock key, events and transaction manager are already in
			// place. The copy keeps this matrix's own new Id.
			CopyFrom(source);
		}

        public GraphAxisDefaultsCollection GetDefaultGraphVariables() {
            lock (_key) {
                GraphAxisDefaultsCollection list = null;
                if (_calculator != null) {
                    // Can't rely on all variables being loaded yet (for example, when restoring after experiment failure).
                    List<Guid> loadedVariables = GetVariables();
                    // Need to get the variables from the model BUT need to make sure we have an equivalent variable
                    list = _calculator.DefaultGraphVariables;
                    for (int graph = 0; graph < list.Count; graph++) {
                        for (int axis = 0; axis < list[graph].Variables.Count; axis++) {
                            // Each default is swapped for its equivalent among the loaded
                            // variables, changing the list obtained from the calculator in place.
                            list[graph].Variables[axis] = VariablesManager.Instance.GetEquivalent(list[graph].Variables[axis], loadedVariables);
                        }
                    }
                }
                // A calculator with no defaults, or no calculator at all, falls back to the column
                // order.
                if (list == null || list.Count == 0) {
                    list = new GraphAxisDefaultsCollection();
                    if (_data.Count > 0) {
                        // No Graph is for variable 0 and then pairs up the rest
                        int graphs = Math.Min(VariableCount - 1, 4);
                        list.AddVariable(0, _data[0].VariableId);
                        for (int graph = 0; graph < graphs; graph++) {
                            list.AddVariable(2 + graph, _data[graph + 1].VariableId);
                        }
                    } 
                }

                return list;
            }
        }

        public List<Guid> GetDefaultSpreadsheetVariables() {
            lock (_key) {
                List<Guid> list;
                // With an active calculator, defaults are resolved to loaded equivalents and ids
                // that resolve to the same variable are dropped. Otherwise the flag value 106 is 2
                // + 8 + 32 + 64 (Standard, VisibleToUser, Stored, Unstored). That leaves out
                // Available, so no calculated or custom variables are added.
                if (_calculatorActive) {
                    // Can't rely on all variables being loaded yet (for example, when restoring after experiment failure).
                    List<Guid> loadedVariables = GetVariables();
                    // Need to get the variables from the model BUT need to make sure we have an equivalent variable
                    list = _calculator.DefaultSpreadsheetVariables;
                    for (int i = 0; i < list.Count; i++) {
                        list[i] = VariablesManager.Instance.GetEquivalent(list[i], loadedVariables);
                    }
                    // Get rid of any variables that left out after resolving the equivalent variable
                    // (e.g. pressure sigma / strain rate only)
                    list = list.Distinct().ToList();
                } else {
                    // Just pass back variables without the calculator
                    list = GetVariables(106); /* Standard | VisibleToUser | Stored | Unstored */
                }
                return list;
            }
        }

        public AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable) {
            lock (_key) {
                if (_calculatorActive) {
                    return _calculator.GetDefaultAxisScaleType(variableId, isDerivedVariable);
                }
                // None whenever the calculator is inactive.
                return AxisScaleTypes.None;
            }
        }

        /// <summary>
        /// Adds the standard variables required for the current method and for any calculated variables to be available
        /// </summary>
        public void AddDefaultVariables() {
            lock (_key) {
                // Activation first initializes the calculator's calculations. A calculator must be
                // present, because it is called directly.
                CalculatorActive = true;
                _calculator.AddDefaultVariables();
            }
        }

        /// <summary>
        /// Adds all available calculated variables
        /// </summary>
        public void AddAvailableCalculatedVariables() {
            lock (_key) {
                // Same order as AddDefaultVariables: activate, then call the calculator, which
                // must be present.
                CalculatorActive = true;
                _calculator.AddAvailableCalculatedVariables();
            }
        }

        /// <summary>
        /// Removes any invalid calculated variables
        /// </summary>
        internal void RemoveInvalidCalculatedVariables() {
            lock (_key) {
                // Activating first makes sure the calculator's calculations are initialized before
                // it is asked for the valid list. A calculator must be present, because it is
                // called directly.
                CalculatorActive = true;
                // Being invisible is the important thing
                List<ValueStorageType> storageTypes;
                List<Guid> validVariables = _calculator.GetAvailableCalculatedVariables(out storageTypes);
                // Now remove ones that are on the way out
                // Don't remove ones that were loaded from a file even if they are currently invalid (e.g. their base variables are missing)
                List<Guid> removedVariables = new List<Guid>();
                // Walks backwards so RemoveAt does not shift the columns still to be checked.
                for (int i = VariableCount - 1; i >= 0; i--) {
                    if (_data[i].Calculated && !_data[i].StoredWithFile) {
                        if (!validVariables.Contains(_data[i].VariableId)) {
                            removedVariables.Add(_data[i].VariableId);
                            _data.RemoveAt(i);
                        }
                    }
                }
                // Rebuilt once after all removals. The event is raised even when nothing was
                // removed.
                RebuildVariableMap();
                _events.Changed(new RemovedVariablesEventArgs(removedVariables));
            }
        }

        /// <summary>
        /// add the standard fundamental variables to the data matrix
        /// </summary>
        public void AddStandardFundamentalVariables() {
            lock (_key) {
                // Activation comes first so the calculator is initialized before variables are
                // added.
                CalculatorActive = true;
                _calculator.AddStandardFundamentalVariables();
            }
        }

        /// <summary>
        /// add the extended fundamental variables to the data matrix
        /// </summary>
        public void AddExtendedFundamentalVariables() {
            lock (_key) {
                // Activation comes first so the calculator is initialized before variables are
                // added.
                CalculatorActive = true;
                _calculator.AddExtendedFundamentalVariables();
            }
        }

        /// <summary>
        /// Does the calculator support normalised variables
        /// </summary>
        public bool CanCalculateNormalizedVariables {
            get {
                lock (_key) {
                    return (_calculator != null && _calculator.CanCalculateNormalizedVariables);
                }
            }
        }

        public bool SupportsDualXAxis {
            get {
                lock (_key) {
                    return (_calculator != null && _calculator.SupportsDualXAxis);
                }
            }
        }

        /// <summary>
        /// Removes all variables from container
        /// </summary>
        private void Clear() {
            lock (_key) {
                _data.Clear();
                _variableMap.Clear();
                // Called after the columns are emptied, so VariableCount is zero and the
                // point-level lists are cleared too.
                CheckForMatrixCleared();
                // The cached bookmark count must follow the emptied point flags.
                _bookmarkCount = 0;
            }
        }


        /// <summary>
        /// Get variable ID of variable by index
        /// </summary>
        /// <param name="index">Index of variable</param>
        /// <returns>Variable Id</returns>
        public Guid GetVariable(int index) {
            lock (_key) {
                CheckIndexParameter(index);
                return _data[index].VariableId;
            }
        }

        /// <summary>
        /// Get list of all variables, in correct order
        /// </summary>
        /// <returns>List of variables</returns>
        public List<Guid> GetVariables() {
            lock (_key) {
                List<Guid> variables = new List<Guid>();
                for (int i = 0 ; i < VariableCount ; i++) {
                    variables.Add(_data[i].VariableId);
                }
                return variables;
            }
        }

        /// <summary>
        /// Flags used by the function below to determine which variables to return.
        /// 
        /// An or'ed together combination of any or all of the seven properties.
        /// Putting in a combination will return matrix variables that match any of the individual property values.
        /// e.g. Available and visible Finds all the variables in the matrix and available and visible variables not in the matrix.
        /// </summary>
        [Flags]
        public enum GetVariablesFlags {
            /// <summary>
            /// This variable is used in the method and list when method or data columns dialog is launched.
            /// </summary>
            Available = 1,
            /// <summary>
            /// This variable is a standard variable
            /// </summary>
            Standard = 2,
            /// <summary>
            /// This variable is an analysis model specific or extended variable
            /// </summary>
            Extended = 4,
            /// <summary>
            /// This variable is visible to the user
            /// </summary>
            VisibleToUser = 8,
            /// <summary>
            /// This variable is not visible to user
            /// </summary>
            NotVisibleToUser = 16,
            /// <summary>
            /// This variable is stored with the file
            /// </summary>
            Stored = 32,
            /// <summary>
            /// This variable is not stored with the file
            /// </summary>
            Unstored = 64,
        }

        /// <summary>
        /// Get a list of variables matching specific criteria
        /// </summary>
        /// <returns>List of variables</returns>
        public List<Guid> GetVariables(int flags, bool dontSuppressEngineering = false) {
            lock (_key) {
                // Within each pair (visible/not visible, standard/extended, stored/unstored) the
                // bits are alternatives. A loaded column must pass all three pairs, so leaving
                // both bits of a pair clear excludes every loaded column.
                bool doAvailable = (flags & 1) != 0;
                bool doStandard = (flags & 2) != 0;
                bool doExtended = (flags & 4) != 0;
                bool doVisible = (flags & 8) != 0;
                bool doNotVisible = (flags & 16) != 0;
                bool doStored = (flags & 32) != 0;
                bool doUnstored = (flags & 64) != 0;

                List<Guid> variables = new List<Guid>();
                // A calculator marked active but absent yields an empty list rather than a call
                // into it.
                if (_calculatorActive && _calculator == null) {
                    return variables;
                }
                // The result lists loaded variables in column order first, then calculated ones,
                // then custom ones, with no id listed twice.
                List<Guid> loadedVariables = GetVariables();
                #region The Variables from CSV Data File
                int count = loadedVariables.Count;
                for (int i = 0; i < count; i++) {
                    bool stored = _data[i].StoredWithFile;
                    bool visible = _data[i].VisibleToUser;
                    // Without an active calculator, every loaded column counts as standard.
                    bool standard = (!_calculatorActive) || _calculator.IsStandardVariable(_data[i].VariableId);
                    
                    // Fits with what they want
                    if ((visible && doVisible || !visible && doNotVisible)
                        && (standard && doStandard || !standard && doExtended)
                        && (stored && doStored || !stored && doUnstored)
                        && !_data[i].Calculated  // Calculated ones are Added below if necessary
                        ) {
                        // Check it is not a suppressed engineering variable
                        if (!dontSuppressEngineering && _calculator != null && _calculator.IsSuppressedEngineeringVariable(_data[i].VariableId)) {
                            // Do not add
                        } else {
                            variables.Add(_data[i].VariableId);
                        }
                    }
                }
                #endregion
                #region The variables from the engineering model
                // Only with Available and an active calculator are the calculator's calculated
                // variables added, including ones not yet in the matrix. The visibility and
                // storage bits do not apply to them.
                if (doAvailable && _calculatorActive) {
                    List<ValueStorageType> storageTypes;
                    List<Guid> validVariables = _calculator.GetAvailableCalculatedVariables(out storageTypes);
                    foreach (Guid id in validVariables) {
                        // Dont double-up custom ones in file
                        if (!variables.Contains(id)) {
                            // Fits with what they want
                            int index;
                            // Must check this since variable may have never been added for some reason
                            bool variableExists = ContainsVariable(id, out index);
                            // Specially handle custom variables to see if they will meet the filter criteria.
                            bool visible = !variableExists || _data[index].VisibleToUser;
                            // A variable not yet added counts as visible, and the suppressed
                            // engineering test applies only once it has a column.
                            bool standard = _calculator.IsStandardVariable(id);
                            if (visible && (standard && doStandard || !standard && doExtended)
                                && (!variableExists || !_calculator.IsSuppressedEngineeringVariable(_data[index].VariableId))
                                ) {
                                variables.Add(id);
                            }
                        }
                    }
                }
                #endregion
                #region The custom variables
                if (doAvailable) {
                    // Global custom variables are listed even when not in the matrix; other custom
                    // variables are listed only once they have a column.
                    VariableCollection customVariables = VariablesManager.Instance.GetVariables(VariableType.Custom);
                    foreach (UserDefinedVariable customVariable in customVariables) {
                        // Dont double-up custom ones in file
                        if (!variables.Contains(customVariable.Id) && (customVariable.IsGlobal || ContainsVariable(customVariable.Id))) {
                            variables.Add(customVariable.Id);
                        }
                    }
                }
                #endregion

                return variables;
            }
        }

        /// <summary>
        /// Checks whether a variable should be editable by the user.
        /// </summary>
        /// <param name="variable">Variable ID</param>
        /// <returns>True if the user is allowed to edit, otherwise false.</returns>
        public bool IsVariableUserEditable(Guid variable) {
            lock (_key) {
                return ((!_calculatorActive) || _calculator.IsVariableUserEditable(variable));
            }
        }

        /// <summary>
        /// Checks whether a variable should be editable by the user.
        /// </summary>
        /// <param name="variableIndex">Variable Index</param>
        /// <returns>True if the user is allowed to edit, otherwise false.</returns>
        public bool IsVariableUserEditable(int variableIndex) {
            return IsVariableUserEditable(_data[variableIndex].VariableId);
        }

        /// <summary>
        /// Checks whether this variable is a standard variable.
        /// </summary>
        /// <param name="variable"></param>
        /// <returns>True if the variable is a standard variable.</returns>
        public bool IsVariableStandard(Guid variable) {
            lock (_key) {
                return ((!_calculatorActive) || _calculator.IsStandardVariable(variable));
            }
        }

        /// <summary>
        /// Get index of specific variable
        /// </summary>
        /// <param name="variable">Variable to search for</param>
        /// <returns>Index of variable or exception if not found</returns>
        public int GetVariableIndex(Guid variable) {
            lock (_key) {
                // An unknown id throws KeyNotFoundException; use ContainsVariable to test first.
                return _variableMap[variable];
            }
        }

        /// <summary>
        /// Checks whether a variable is present
        /// </summary>
        /// <param name="variable">Variable Id</param>
        /// <returns>boolean indicating whether variable is present</returns>
        public bool ContainsVariable(Guid variable)
        {
            int index;
            return ContainsVariable(variable, out index);
        }

        /// <summary>
        /// Checks if all the required variables are present in this sample.
        /// </summary>
        /// <param name="toFind">List of variables to </param>
        /// <returns></returns>
        public bool ContainsVariables(List<Guid> toFind) {
            lock (_key) {
                // An empty list counts as all present.
                bool allVariablesPresent = true;
                foreach (Guid variable in toFind) {
                    if (!_variableMap.ContainsKey(variable)) {
                        allVariablesPresent = false;
                    }
                }
                return allVariablesPresent;
            }
        }

        /// <summary>
        /// Checks whether a variable is present and outputs its index
        /// </summary>
        /// <param name="variable">Variable Id</param>
        /// <param name="index">Variable index</param>
        /// <returns>boolean indicating whether variable is present</returns>
        public bool ContainsVariable(Guid variable, out int foundIndex) {
            lock (_key) {
                foundIndex = -1;
                if (_variableMap.ContainsKey(variable)) {
                    foundIndex = _variableMap[variable];
                }
                return foundIndex != -1;
            }
        }

        /// <summary>
        /// Checks whether a variable is present
        /// </summary>
        /// <param name="yVariable">Variable to find as the Y variable in the derivative</param>
        /// <param name="xVariable">Variable to find as the X variable in the derivative</param>
        /// <param name="type">Type of derivative</param>
        /// <param name="equivalentVariable"></param>
        /// <returns>boolean indicating whether variable is present</returns>
        public bool ContainsEquivalentDerivativeVariable(Guid yVariable, Guid xVariable, DerivativeType type, out Guid equivalentVariable) {
            lock (_key) {
                List<Guid> containedVariables = GetVariables();
                equivalentVariable = Guid.Empty;
                foreach (Guid containedVariable in containedVariables) {
                    Guid foundYVariable;
                    Guid foundXVariable;
                    DerivativeType foundType;
                    if (VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(containedVariable, out foundYVariable,
                                                                                                      out foundXVariable, out foundType)) {
                        // When several columns match, the last one in column order wins.
                        if (yVariable == foundYVariable && xVariable == foundXVariable && type == foundType) {
                            equivalentVariable = containedVariable;
                        }
                    }
                }
                return (equivalentVariable != Guid.Empty);
            }
        }

        /// <summary>
        /// Returns the variable id to use if the explicit variable is unavailable.
        /// 
        /// e.g. Heat Flow 2 could return Heat Flow 1 if the hint is given.
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public Guid PreferredEquivalentVariable(Guid variable, Guid hintVariable) {
            lock (_key) {
                // The variable is returned unchanged when it is present or when there is no
                // calculator.
                if (!ContainsVariable(variable) && CalculatorPresent) {
                    variable = _calculator.PreferredEquivalentVariable(variable, hintVariable);
                }
                return variable;
            }
        }

        /// <summary>
        /// Add variable to variable container
        /// </summary>
        /// <param name="variable">The variable to add</param>
        /// <returns>index of added variable</returns>
        public int AddVariable(Guid variable) {
            return AddVariable(variable, ValueStorageType.Double, ResultsColumn.IsCalculated.No);
        }

        /// <summary>
        /// Add variable to variable container. This method adds a column to the results matrix
        /// and allows the default value be specified.  It is used by the DataColumns editor
        /// when the user returns to the standard variables tab which is no longer visible to the user.
        /// </summary>
        /// <param name="variable">The variable to add</param>
        /// <param name="defaultValue">Specify the default value to be used when varaible is  first created</param>
        /// <returns>index of added variable</returns>
        public int AddVariable(Guid variable, ResultsColumn.DefaultValueType defaultValue) {
            return AddVariable(variable, ValueStorageType.Double, ResultsColumn.IsCalculated.No, defaultValue);
        }

        /// <summary>
        /// Add variable to variable container
        /// </summary>
        /// <param name="variable">The variable to add</param>
        /// <param name="isCalculated">Indicates whether the variable is calculated or not</param>
        /// <returns>index of added variable</returns>
        public int AddVariable(Guid variable, ResultsColumn.IsCalculated isCalculated) {
            return AddVariable(variable, ValueStorageType.Double, isCalculated);
        }

        /// <summary>
        /// Add variable to variable container
        /// </summary>
        /// <param name="variable">The variable to add</param>
        /// <param name="storageType">The storage type of this variable column.</param>
        /// <returns>index of added variable</returns>
        public int AddVariable(Guid variable, ValueStorageType storageType) {
            return AddVariable(variable, storageType, ResultsColumn.IsCalculated.No);
        }

        /// <summary>
        /// Add variable to variable container
        /// </summary>
        /// <param name="variable">The variable to add</param>
        /// <param name="storageType">The storage type of this variable column.</param>
        /// <param name="isCalculated">Indicates whether the variable is calculated or not</param>
        /// <returns>index of added variable</returns>
        public int AddVariable(Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated) {
            return AddVariable(variable, storageType, isCalculated, ResultsColumn.DefaultValueType.Zero, false);
        }

        /// <summary>
        /// Add variable to the list of variables maintained in the results matrix.
        /// </summary>
        /// <param name="variable">The variable id</param>
        /// <param name="storageType">The storage type of the variable DataColumn</param>
        /// <param name="isCalculated">Was the data calculated later or not</param>
        /// <param name="defaultValue">Specify the default value to be used when varaible is  first created</param>
        /// <param name="forceStored">Use only to reload file variables, forces storage even if calculated on reload. e.g. variables from analysis, virtual variables</param>
        /// <returns>The actual column ID where the variable added</returns>
        public int AddVariable(Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated, ResultsColumn.DefaultValueType defaultValue, bool forceStored = false) {
            lock (_key) {
                int newIndex = VariableCount;
                // Ids are unique within the matrix, so adding the same id a second time throws.
                if (ContainsVariable(variable)) {
                    System.Console.WriteLine("VARIABLE THAT IS ALREADY ADDED TO THE MATRIX ----------------------> {0}", variable);
                    throw new ArgumentException(ExceptionResources.VariableAlreadyPresent);
                }

                ResultsColumn newColumn;
                switch (storageType) {
                    case ValueStorageType.DateTime:
                        newColumn = new ResultsColumn(variable, ValueStorageType.DateTime);
                        break;
                    case ValueStorageType.Double:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Double);
                        break;
                    case ValueStorageType.Float:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Float);
                        break;
                    case ValueStorageType.Long:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Long);
                        break;
                    case ValueStorageType.Int:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Int);
                        break;
                    case ValueStorageType.Short:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Short);
                        break;
                    case ValueStorageType.GuidValue:
                        newColumn = new ResultsColumn(variable, ValueStorageType.GuidValue);
                        break;
                    case ValueStorageType.String:
                        newColumn = new ResultsColumn(variable, ValueStorageType.String);
                        break;
                    case ValueStorageType.Bool:
                        newColumn = new ResultsColumn(variable, ValueStorageType.Bool);
                        break;
                    default:
                        throw new ArgumentException(ExceptionResources.BadStorageType);
                }
                newColumn.DefaultValue = defaultValue;
                int pointCount = PointCount;
                // The new column is filled with its default value for every existing point, so all
                // columns keep the same length.
                if (pointCount > 0) {
                    newColumn.AddDefaultValue(pointCount);
                }
                // Calculated columns are not stored with the file unless forceStored is set.
                if (isCalculated == ResultsColumn.IsCalculated.Yes) {
                    newColumn.SetFlag(ResultsColumnUnstoredFlags.Calculated);
                    if (!forceStored) {
                        newColumn.SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile);
                    }
                }
                // Always appended at the end, so existing indices and map entries stay valid and
                // only the new id needs adding to the map.
                _data.Insert(newIndex, newColumn);
                _variableMap.Add(variable, newIndex);
                // The calculator is told about the new variable only while it is active.
                if (CalculatorActive) {
                    _calculator.VariableAdded(variable);
                }
                _events.Changed(new InsertedVariablesEventArgs(variable));
                return newIndex;
            }
        }

        /// <summary>
        /// Deletes a variable from the container
        /// </summary>
        /// <param name="index">Index of variable to delete</param>
        public void RemoveVariable(int index) {
            lock (_key) {
                CheckIndexParameter(index);
                Guid removedVariable = GetVariable(index);
                // Columns after index shift down by one, so the map is rebuilt before the event is
                // raised.
                _data.RemoveAt(index);
                RebuildVariableMap();
                _events.Changed(new RemovedVariablesEventArgs(removedVariable));
                // Removing the last variable also drops all point flags, comments and attachments.
                CheckForMatrixCleared();
            }
        }

        /// <summary>
        /// Deletes a variable from the container
        /// </summary>
        /// <param name="variable">Variable to delete</param>
        public void RemoveVariable(Guid variable) {
            lock (_key) {
                // An unknown id throws KeyNotFoundException from the dictionary.
                int columnIndex = _variableMap[variable];
                RemoveVariable(columnIndex);
            }
        }


        public void RemoveVariables(List<Guid> variables) {
            lock (_key) {
                List<int> variablesIndexes = new List<int>();
                foreach (Guid variable in variables) {
                    // Every id must be present; an unknown id throws before any column is removed.
                    int index = _variableMap[variable];
                    variablesIndexes.Add(index);
                }
                variablesIndexes.Sort(); // Ascending
                // Removing from the highest index down keeps the lower indices valid. Example:
                // indices 3 and 1 are removed as 3, then 1.
                for (int i = variablesIndexes.Count - 1; i >= 0; i--) {
                    _data.RemoveAt(variablesIndexes[i]);
                }
                RebuildVariableMap();
                _events.Changed(new RemovedVariablesEventArgs(variables));
                CheckForMatrixCleared();
            }
        }

        /// <summary>
        /// Deletes all variables stored in the container
        /// </summary>
        public void RemoveAllVariables() {
            lock (_key) {
                Clear();
            }
        }

        #region Column Storage Type handling
        /// <summary>
        /// Gets the storage type of a specific column.
        /// </summary>
        /// <param name="variable">The variable to determine storage type for</param>
        /// <returns>The storage type for the variable</returns>
        public ValueStorageType GetColumnStorageType(Guid variable) {
            lock (_key) {
                int foundIndex = _variableMap[variable];
                return _data[foundIndex].StorageType;
            }
        }

        /// <summary>
        /// Gets the storage type of a specific column.
        /// </summary>
        /// <param name="index">The Variable index to determine storage type for</param>
        /// <returns>The storage type for the variable</returns>
        public ValueStorageType GetColumnStorageType(int index) {
            lock (_key) {
                CheckIndexParameter(index);
                return _data[index].StorageType;
            }
        }

        /// <summary>
        /// Gets the results matrix column's default value type.
        /// </summary>
        /// <param name="variable">The variable to determine default value for</param>
        /// <returns>The default value type for the variable</returns>
        public ResultsColumn.DefaultValueType GetColumnDefaultValue(Guid variable) {
            lock (_key) {
                int foundIndex = _variableMap[variable];
                return _data[foundIndex].DefaultValue;
            }
        }

        /// <summary>
        /// Sets the column visibility to the user. This method indicates whether or not
        /// a variable should be visible in the viewer's datagrid range (spreadsheet not included).
        /// If a variable is hidden from the user, tooltips in the titles, their order in the grid,
        /// and their ability to be included in combination scalars is suppressed.
        /// </summary>
        /// <param name="variable">The column to set visibility flag</param>
        /// <param name="hidden">The flag to set visibility or not</param>
        public void SetColumnHiddenFromUser(Guid variable, bool hidden) {
            lock (_key) {
                int foundIndex = _variableMap[variable];
                _data[foundIndex].HiddenFromUser = hidden;
            }
        }
        #endregion


        #region Column Flag Handling
        public ResultsColumnFlags GetColumnFlags(int index) {
            lock (_key) {
                CheckIndexParameter(index);
                return _data[index].Flags;
            }
        }

        /// <summary>
        /// Raises a change event only when the stored flags actually differ.
        /// </summary>
        private void WriteFlagsToColumn(int index, ResultsColumnFlags flags) {
            bool changed = _data[index].Flags != flags;
            _data[index].Flags = flags;
            if (changed) {
                _events.Changed(new ModifiedVariableFlagsEventArgs(_data[index].VariableId, flags));
            }
        }

        /// <summary>
        /// Gets a stored Column flag
        /// </summary>
        /// <param name="variable">variable Id</param>
        /// <param name="flag">flag to get</param>
        /// <returns>value of flag</returns>
        public bool GetColumnFlag(Guid variable, ResultsColumnStoredFlags flag) {
            lock (_key) {
                int index = _variableMap[variable];
                return _data[index].GetFlag(flag);
            }
        }

        /// <summary>
        /// Gets a stored Column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to get</param>
        /// <returns>value of flag</returns>
        public bool GetColumnFlag(int index, ResultsColumnStoredFlags flag) {
            lock (_key) {
                CheckIndexParameter(index);
                return _data[index].GetFlag(flag);
            }
        }

        /// <summary>
        /// Sets a stored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to set</param>
        public void SetColumnFlag(int index, ResultsColumnStoredFlags flag) {
            lock (_key) {
                ResultsColumnFlags flags = _data[index].Flags;
                // Writes back only when the flag is not already set, so repeated calls raise no
                // events.
                if (!flags.GetFlag(flag)) {
                    flags.SetFlag(flag);
                    WriteFlagsToColumn(index, flags);
                }
            }
        }

        /// <summary>
        /// Clears a stored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to clear</param>
        internal void ClearColumnFlag(int index, ResultsColumnStoredFlags flag) {
            lock (_key) {
                ResultsColumnFlags flags = _data[index].Flags;
                if (flags.GetFlag(flag)) {
                    flags.ClearFlag(flag);
                    WriteFlagsToColumn(index, flags);
                }
            }
        }

        /// <summary>
        /// Gets an unstored column flag
        /// </summary>
        /// <param name="variable">Variable Id</param>
        /// <param name="flag">flag to get</param>
        /// <returns>value of flag</returns>
        public bool GetColumnFlag(Guid variable, ResultsColumnUnstoredFlags flag) {
            lock (_key) {
                int index = _variableMap[variable];
                return _data[index].GetFlag(flag);
            }
        }

        /// <summary>
        /// Gets an unstored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to get</param>
        /// <returns>value of flag</returns>
        public bool GetColumnFlag(int index, ResultsColumnUnstoredFlags flag) {
            lock (_key) {
                CheckIndexParameter(index);
                return _data[index].GetFlag(flag);
            }
        }

        /// <summary>
        /// Sets an unstored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to set</param>
        public void SetColumnFlag(int index, ResultsColumnUnstoredFlags flag) {
            lock (_key) {
                ResultsColumnFlags flags = _data[index].Flags;
                if (!flags.GetFlag(flag)) {
                    flags.SetFlag(flag);
                    WriteFlagsToColumn(index, flags);
                }
            }
        }

        /// <summary>
        /// Clears an unstored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to clear</param>
        public void ClearColumnFlag(int index, ResultsColumnUnstoredFlags flag) {
            lock (_key) {
                ResultsColumnFlags flags = _data[index].Flags;
                if (flags.GetFlag(flag)) {
                    flags.ClearFlag(flag);
                    WriteFlagsToColumn(index, flags);
                }
            }
        }

        /// <summary>
        /// Clears an unstored column flag
        /// </summary>
        /// <param name="index">Column index</param>
        /// <param name="flag">flag to clear</param>
        public void ClearColumnFlag(int index, int flag) {
            lock (_key) {
                CheckIndexParameter(index);
                ResultsColumnFlags flags = _data[index].Flags;
                if (flags.GetFlag(flag)) {
                    flags.ClearFlag(flag);
                    WriteFlagsToColumn(index, flags);
                }
            }
        }

        /// <summary>
        /// Returns whether the variable column is numeric or not.
        /// </summary>
        /// <param name="variableIndex">The variable index</param>
        /// <returns>Whether this variable is numeric</returns>
        public bool IsColumnNumeric(int variableIndex) {
            lock (_key) {
                CheckIndexParameter(variableIndex);
                return _data[variableIndex].IsNumeric;
            }
        }

        /// <summary>
        /// Returns whether the variable column is a date time or not.
        /// </summary>
        /// <param name="variableIndex">The variable index</param>
        /// <returns>Whether this variable is a date time</returns>
        public bool IsColumnDateTime(int variableIndex) {
            lock (_key) {
                CheckIndexParameter(variableIndex);
                return _data[variableIndex].StorageType == ValueStorageType.DateTime;
            }
        }

        /// <summary>
        /// Returns whether the variable column is stored or not.
        /// </summary>
        /// <param name="variableIndex">The variable index</param>
        /// <returns>Whether this variable is stored with file</returns>
        public bool IsColumnStored(int variableIndex) {
            lock (_key) {
                return _data[variableIndex].StoredWithFile;
            }
        }

        /// <summary>
        /// Returns whether the variable column is numeric or not.
        /// </summary>
        /// <param name="variableIndex">The variable id</param>
        /// <returns>Whether this variable is numeric</returns>
        public bool IsColumnNumeric(Guid variableId) {
            lock (_key) {
                int variableIndex;
                if (ContainsVariable(variableId, out variableIndex)) {
                    return _data[variableIndex].IsNumeric;
                }
                // An unknown variable counts as not numeric.
                return false;
            }
        }
        #endregion

        #region Variable Comment handling
        /// <summary>
        /// Gets the collection of user comments for a DataColumn that apply to the entire Column (such as a global analysis comment)
        /// </summary>
        /// <param name="variableIndex">Index of the variable</param>
        /// <returns>A list of comments</returns>
        public CommentList GetVariableComments(int variableIndex) {
            lock (_key) {
                CheckIndexParameter(variableIndex);
                return _data[variableIndex].Comments;
            }
        }

        /// <summary>
        /// Sets the collection of user comments for a DataColumn that apply to the entire Column (such as a global analysis comment)
        /// </summary>
        /// <param name="variableIndex">Index of the variable</param>
        /// <param name="collection">The collection to set</param>
        public void SetVariableComments(int variableIndex, CommentList collection) {
            lock (_key) {
                CheckIndexParameter(variableIndex);
                CheckParameter.ForNull(collection);
                _data[variableIndex].Comments = collection;
                // The HasComments column flag follows the list count, so setting an empty list
                // clears it.
                if (collection.Count > 0) {
                    SetColumnFlag(variableIndex, ResultsColumnStoredFlags.HasComments);
                } else {
                    ClearColumnFlag(variableIndex, ResultsColumnStoredFlags.HasComments);
                }
                _events.Changed(new ModifiedVariableCommentsEventArgs(_data[variableIndex].VariableId));
                RegisterDirty();
            }
        }

        /// <summary>
        /// Appends the list of comments to a variable's comments
        /// </summary>
        /// <param name="variableIndex">Index of the variable</param>
        /// <param name="newComments">The comments to add</param>
        public void AddVariableComments(int variableIndex, CommentList newComments) {
            lock (_key) {
                CheckIndexParameter(variableIndex);
                CheckParameter.ForNull(newComments);
                // The existing list is extended and then set back, so the flag, event and dirty
                // state are all updated.
                CommentList collection = GetVariableComments(variableIndex);
                collection.AddRange(newComments);
                SetVariableComments(variableIndex, collection);
            }
        }

        /// <summary>
        /// Appends the comment to a variable's comments
        /// </summary>
        /// <param name="variableIndex">Index of the variable</param>
        /// <param name="newComment">The comment to add</param>
        public void AddVariableComment(int variableIndex, Comment newComment) {
            lock (_key) {
                CheckParameter.ForNull(newComment);
                CommentList collection = GetVariableComments(variableIndex);
                collection.Add(newComment);
                SetVariableComments(variableIndex, collection);
            }
        }

        /// <summary>
        /// Gets the collection of user comments for a DataColumn that apply to the entire Column (such as a global analysis comment)
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <returns>A list of comments</returns>
        public CommentList GetVariableComments(Guid variable) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetVariableComments(variableIndex);
            }
        }

        /// <summary>
        /// Sets the collection of user comments for a DataColumn that apply to the entire Column (such as a global analysis comment)
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <param name="collection">The collection to set</param>
        public void SetVariableComments(Guid variable, CommentList collection) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                SetVariableComments(variableIndex, collection);
            }
        }

        /// <summary>
        /// Appends the list of comments to a variable's comments
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <param name="newComments">The comments to add</param>
        public void AddVariableComments(Guid variable, CommentList newComments) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                AddVariableComments(variableIndex, newComments);
            }
        }

        /// <summary>
        /// Appends the comment to a variable's comments
        /// </summary>
        /// <param name="variable">The variable</param>
        /// <param name="newComment">The comment to add</param>
        public void AddVariableComment(Guid variable, Comment newComment) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                AddVariableComment(variableIndex, newComment);
            }
        }
        #endregion

        #region Very fast column writing
        internal void WriteAndUnloadColumns(BinaryWriter writer) {
            int variableCount = VariableCount;
            for (int varIndex = 0; varIndex < variableCount; varIndex++) {
                // Every column's values are written with "yes", whether or not the column is
                // stored with the file, and the column is then cleared to release its memory.
                // ReloadColumns must read them back with the same variable count and order.
                _data[varIndex].FastWrite(writer, "yes");
                _data[varIndex].Clear();
            }
        }

        internal void ReloadColumns(BinaryReader reader) {
            int variableCount = VariableCount;
            for (int varIndex = 0; varIndex < variableCount; varIndex++) {
                // Reads the columns in the order WriteAndUnloadColumns wrote them. Columns must
                // not be added or removed in between.
                _data[varIndex].FastRead(reader, null, null);
            }
        }
        #endregion

        /// <summary>
        /// Ensure that Row Numbers are present and their stimulus values are correct
        /// </summary>
        public void AddRowNumbers() {
            if (!ContainsVariable(VariableConstants.RowNumber)) {
                AddVariable(VariableConstants.RowNumber);
                // Filled straight away, so the new column does not keep its default values.
                UpdateRowNumbers();
            }
        }

        /// <summary>
        /// Updates Row Numbers to match amount of points after modification
        /// </summary>
        private void UpdateRowNumbers() {
            if (ContainsVariable(VariableConstants.RowNumber)) {
                // Written as experiment data, so rewriting row numbers never marks points or
                // values as user-modified.
                int pointCount = PointCount;
                double[] rowNumbers = new double[pointCount];
                for (int i = 0 ; i < pointCount ; i++) {
                    // Row numbers are 1-based: three points give 1, 2, 3.
                    rowNumbers[i] = i + 1;
                }
                // Used by auto changes
                SetValues(GetVariableIndex(VariableConstants.RowNumber), 0, pointCount, rowNumbers, ActivateColumn.Yes, FromExperiment.Yes);
            }
        }


        /// <summary>
        /// Rebuilds the internal variable mapping dictionary
        /// </summary>
        private void RebuildVariableMap() {
            _variableMap.Clear();
            int variableCount = VariableCount;
            for (int i = 0 ; i < variableCount ; i++) {
                // Dictionary.Add throws if two columns share an id, so a duplicate surfaces here
                // instead of being hidden.
                _variableMap.Add(_data[i].VariableId, i);
            }
        }

        internal void ReplaceVariable(Guid oldVariableId, Guid newVariableId) {
            lock (_key) {
                foreach (var item in _data) {
                    if (item.VariableId == oldVariableId) {
                        item.VariableId = newVariableId;
                    }
                }
                // Renaming a column to an id that is already present makes the rebuild throw,
                // since ids must stay unique.
                RebuildVariableMap();
            }
        }

        /// <summary>
        /// Copies one column values to a list of variables
        /// </summary>
        /// <param name="fromVariable">From variable Guid</param>
        /// <param name="toVariables">Guid list of variables to copy to</param>
        public void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables) {
            // Loop through destination variables
            foreach (Guid toVariable in toVariables) {
                // Pairs where either variable is missing are skipped without error.
                if (ContainsVariable(toVariable) && ContainsVariable(fromVariable)) {
                    for (int pointCounter = 0; pointCounter < PointCount; pointCounter++) {
                        // Values pass through float, so double precision is reduced to single, and
                        // non-numeric sources are skipped. The copy counts as experiment data, so
                        // no modified flags are set.
                        if (_data[_variableMap[fromVariable]].IsNumeric) {
                            // Do not convert NaN, but maintain it
                            SetValue(toVariable, pointCounter, GetFloat(fromVariable, pointCounter), FromExperiment.Yes);
                        }
                    }
                }
            }
        }

        public void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables, int pointNumber) {
            // Loop through destination variables
            foreach (Guid toVariable in toVariables) {
                if (ContainsVariable(toVariable) && ContainsVariable(fromVariable)) {
                    // Same float path and experiment-data rule as the whole-column copy, for one
                    // point only.
                    if (_data[_variableMap[fromVariable]].IsNumeric) {
                        // Do not convert NaN, but maintain it
                        SetValue(toVariable, pointNumber, GetFloat(fromVariable, pointNumber), FromExperiment.Yes);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a point's numeric values, comments, attachments and flags from an external matrix into this results matrix.
        /// </summary>
        /// <param name="otherMatrix">Source Results Matrix</param>
        /// <param name="otherPointNumber">The source matrix point number</param>
        /// <param name="thisPointNumber">The destination (this) matrix point number</param>
        public void CopyPointFrom(ResultsMatrix otherMatrix, int otherPointNumber, int thisPointNumber, List<Guid> variablesToCopy) {
            lock (_key) {
                // Destination points past the end are ignored, so the point must already exist
                // here.
                if (thisPointNumber < PointCount) {
                    foreach (Guid variable in variablesToCopy) {
                        if (otherMatrix.ContainsVariable(variable)) {
                            // Each variable in the list must also be a column here, since its
                            // index is looked up in this matrix's map.
                            if (_data[_variableMap[variable]].IsNumeric) {
                                SetValue(variable, thisPointNumber, otherMatrix.GetFloat(variable, otherPointNumber), FromExperiment.Yes);
                            }
                        }
                    }

                    CommentList comments = otherMatrix.GetPointComments(otherPointNumber);
                    if (comments.Count > 0) {
                        // The lists are cloned so the two matrices do not share a comment or
                        // attachment list. Empty source lists leave this point's existing ones in
                        // place.
                        SetPointComments(thisPointNumber, (CommentList)comments.Clone());
                    }

                    AttachmentList attachments = otherMatrix.GetPointAttachments(otherPointNumber);
                    if (attachments.Count > 0) {
                        SetPointAttachments(thisPointNumber, (AttachmentList)attachments.Clone());
                    }
                    ResultsPointFlags flags = otherMatrix.GetPointFlags(otherPointNumber);
                    // Point flags are always overwritten, whatever else was copied.
                    SetPointFlags(thisPointNumber, flags);
                }
            }
        }

        /// <summary>
        /// Sorts the results matrix in order on the data inside the variable specified.
        /// </summary>
        /// <param name="sortVariableId">The variable id to sort with</param>
        /// <param name="removePointsWithUnknownValue">True to remove points with unspecified value at beginning</param>
        public void Sort(Guid sortVariableId, bool removePointsWithUnknownValue = false) {
            lock (_key) {
                int pointCount = PointCount;
                int [] indices = new int [pointCount];

                // initialize the index array with values 0...pointCount
                for (int i = 0; i < pointCount; i++) {
                    indices[i] = i;
                }

                // Array.Sort orders NaN before every other double, so points with NaN keys end up
                // at the start, where the optional removal looks for them.
                double[] sortValues = GetDoubles(_variableMap[sortVariableId], 0, pointCount, true);
                // Sorts the keys and moves the indices with them, so indices[i] becomes the old
                // position of the point now at position i. Example: keys [5, NaN, 2] give indices
                // [1, 2, 0]. The sort is not stable, so points with equal keys may change order.
                Array.Sort(sortValues, indices);

                // Convert to a list
                List<int> indicesList = new List<int>();
                for (int i = 0; i < indices.GetLength(0); i++) {
                    indicesList.Add(indices[i]);
                }

                ResultsColumnList newColumnData = new ResultsColumnList();

                foreach (ResultsColumn column in _data) {
                    // Each new column takes its values in the order given by indicesList. Column
                    // order itself is unchanged, so _variableMap stays valid.
                    ResultsColumn newColumn = new ResultsColumn(column, indicesList);
                    newColumnData.Add(newColumn);
                }

                _data = newColumnData;
                
                // We also need to update comments and make a new point flags list!
                Dictionary<int, int> translationMap = new Dictionary<int, int>();
                for (int i = 0; i < pointCount; ++i) {
                    // Keyed by the new position; the value is the old position of the point now
                    // there.
                    translationMap.Add(i, indices[i]);
                }
                _pointComments.UpdatePointNumbers(translationMap);
                _pointAttachments.UpdatePointNumbers(translationMap);

                ResultsPointFlagsList flags = new ResultsPointFlagsList();
                for (int i = 0; i < pointCount; i++) {
                    // Point flags are permuted the same way. The bookmark count is unchanged
                    // because no flags are added or lost.
                    flags.Add(_pointFlags[indices[i]]);
                }
                _pointFlags = flags;

                // Fix for ticket #36495
                if (removePointsWithUnknownValue) {
                    // Try to determine if we need to remove points at beginning with undefined elapsed time by removing points until 
                    // we find one with a value for time.
                    int index = 0;
                    // Stops at the first defined key, since NaN keys are contiguous at the start
                    // after the sort.
                    while (index < PointCount && Double.IsNaN(GetDouble(sortVariableId, index))) {
                        ++index;
                    }
                    // Remove them.
                    if (index > 0) {
                        // RemovePoint also rewrites row numbers and raises the removal event.
                        RemovePoint(0, index);
                    }
                }
            }
        }

        #region Flag handling
        public ResultsPointFlags GetPointFlags(int pointNumber) {
            lock (_key) {
                // A new default flags value is returned for points past the end.
                if (pointNumber >= PointCount) {
                    return new ResultsPointFlags();
                }
                return _pointFlags[pointNumber];
            }
        }

        public ResultsPointFlags[] GetPointFlags(int pointNumber, int count) {
            lock (_key) {
                ResultsPointFlags [] flags = new ResultsPointFlags[count];
                // Entries past the last point are left at their default value.
                if (pointNumber + count > PointCount) {
                    int havePointCount = PointCount - pointNumber;
                    _pointFlags.CopyTo(pointNumber, flags, 0, havePointCount);
                    return flags;
                }
                _pointFlags.CopyTo(pointNumber, flags, 0, count);
                return flags;
            }
        }

        public bool[] GetValuesHidden(int variableIndex, int pointNumber, int count) {
            lock (_key) {
                // Entries past the last point come back false.
                if (pointNumber + count > PointCount) {
                    int havePointCount = PointCount - pointNumber;
                    bool [] hidden = new bool[count];
                    bool[] partialHidden = _data[variableIndex].GetValueHidden(pointNumber, havePointCount);
                    Array.Copy(partialHidden, hidden, havePointCount);
                    return hidden;
                }
                ResultsColumn column = _data[variableIndex];
                return column.GetValueHidden(pointNumber, count);
            }
        }

        public void SetValuesHidden(int variableIndex, int pointNumber, int count, bool[] hidden) {
            lock (_key) {
                // Though SetValuesHidden in ResultsColumn is responsible for Firing Event with Proper Point Range, still firing OK.
                bool modified = false;
                for (int i = 0; i < count; i++) {
                    int index = pointNumber + i;
                    // Positions past the last point are skipped; the change event still covers the
                    // whole requested range.
                    if (index < PointCount) {
                        if (_data[variableIndex].SetValueHidden(index, hidden[i])) {
                            modified = true;
                        }
                    }
                }
                if (modified) {
                    _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(pointNumber, count), variableIndex));
                }
            }
        }

        public void SetValuesHidden(Guid variable, int pointNumber, int count, bool[] hidden) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                SetValuesHidden(variableIndex, pointNumber, count, hidden);
            }
        }

        internal void SetPointFlags(int pointNumber, ResultsPointFlags flags) {
            lock (_key) {
                // A point past the end is ignored without error, as in most point accessors here.
                if (pointNumber >= PointCount) {
                    return;
                }
                WriteFlagsToPoint(pointNumber, flags);
            }
        }

        public void SetPointFlags(int pointNumber, int count, ResultsPointFlags[] flags) {
            lock (_key) {
                for (int i = 0; i < count; i++) {
                    SetPointFlags(pointNumber + i, flags[i]);
                }
            }
        }

        private void WriteFlagsToPoint(int pointNumber, ResultsPointFlags flags) {
            // Compared before storing, so an unchanged write raises no event.
            bool changed = _pointFlags[pointNumber] != flags;
            _pointFlags[pointNumber] = flags;
            if (changed) {
                _events.Changed(new ModifiedPointFlagsEventArgs(new PointRange(pointNumber), flags));
            }
        }

        public bool GetPointFlag(int pointNumber, ResultsPointStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _pointFlags[pointNumber].GetFlag(flag);
            }
        }

        internal void SetPointFlag(int pointNumber, ResultsPointStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                if (!flags.GetFlag(flag)) {
                    flags.SetFlag(flag);
                    WriteFlagsToPoint(pointNumber, flags);
                }
            }
        }

        internal void ClearPointFlag(int pointNumber, ResultsPointStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                if (flags.GetFlag(flag)) {
                    flags.ClearFlag(flag);
                    WriteFlagsToPoint(pointNumber, flags);
                }
            }
        }

        public bool GetPointFlag(int pointNumber, ResultsPointUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _pointFlags[pointNumber].GetFlag(flag);
            }
        }

        internal void SetPointFlag(int pointNumber, ResultsPointUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                if (!flags.GetFlag(flag)) {
                    flags.SetFlag(flag);
                    WriteFlagsToPoint(pointNumber, flags);
                }
            }
        }

        internal void ClearPointFlag(int pointNumber, ResultsPointUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                if (flags.GetFlag(flag)) {
                    flags.ClearFlag(flag);
                    WriteFlagsToPoint(pointNumber, flags);
                }
            }
        }

        /// <summary>
        /// Sets point as invalid
        /// </summary>
        /// <param name="pointNumber">Point number</param>
        public void SetPointInvalid(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                // Marks the matrix dirty whether or not the flag was already set.
                SetPointFlag(pointNumber, ResultsPointStoredFlags.MarkedInvalid);
                RegisterDirty();
            }
        }

        /// <summary>
        /// Sets point as valid
        /// </summary>
        /// <param name="pointNumber">Point number</param>
        public void SetPointValid(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ClearPointFlag(pointNumber, ResultsPointStoredFlags.MarkedInvalid);
                RegisterDirty();
            }
        }
        #endregion

        /// <summary>
        /// Removes all point in the DataColumn
        /// </summary>
        public void RemoveAllPoints() {
            if (PointCount > 0) {
                RemovePoint(0, PointCount);
            }
        }

        /// <summary>
        /// Removes single point
        /// </summary>
        /// <param name="pointNumber">Point number</param>
        public void RemovePoint(int pointNumber) {
            RemovePoint(pointNumber, 1);
        }

        /// <summary>
        /// Removes multiple points
        /// </summary>
        /// <param name="pointNumber">Starting point number</param>
        /// <param name="numberToDelete">Number of points to delete</param>
        public void RemovePoint(int pointNumber, int numberToDelete) {
            lock (_key) {
                // pointNumber must be an existing point. numberToDelete runs from 1 to the number
                // of points left from there. Example: with 10 points and pointNumber 7, up to 3
                // points can be removed.
                CheckPointNumberParameter(pointNumber);
                CheckParameter.ForOutOfRange(numberToDelete, 1, PointCount - pointNumber);
				foreach (ResultsColumn column in _data) {
			       column.RemoveRange(pointNumber, numberToDelete);
				}
				// Walks the removed range from its end, reading each point's flags before removing
				// them, so the cached bookmark count stays right.
				for (int i = pointNumber + numberToDelete - 1 ; i >= pointNumber ; i--) {
					if (_pointFlags[i].Bookmarked) {
						_bookmarkCount--;
					}
					_pointFlags.RemoveAt(i);
                    // These will not do anything unless the point is loaded
                    _pointAttachments.RemoveIfPresent(i);
                    _pointComments.RemoveIfPresent(i);
				}
                // These will make sure we add/remove point numbers for the points that are loaded
                _pointAttachments.PointDeleted(pointNumber, numberToDelete);
                _pointComments.PointDeleted(pointNumber, numberToDelete);
                // Rewritten after the columns are shortened, so row numbers run 1 to PointCount
                // again.
                UpdateRowNumbers();
                _events.Changed(new RemovedPointsEventArgs(new PointRange(pointNumber, numberToDelete)));
				RegisterDirty();
            }
        }

        /// <summary>
        /// Inserts one point. Used mainly by user editing.
        /// </summary>
        /// <param name="pointNumber">The point to insert before</param>
        /// <returns>Boolean indicating success</returns>
        public bool InsertPoint(int pointNumber) {
            return InsertPoint(pointNumber, 1, false);
        }

        /// <summary>
        /// Shortcut for InsertPoint(PointCount, 1)
        /// </summary>
        /// <returns>True for success</returns>
        public bool AddPoint() {
            return InsertPoint(PointCount);
        }

        /// <summary>
        /// Shortcut for InsertPoint(PointCount, numberToInsert)
        /// </summary>
        /// <param name="numberToInsert">Number of points to add</param>
        /// <returns>True for success</returns>
        public bool AddPoint(int numberToInsert) {
            return InsertPoint(PointCount, numberToInsert, false);
        }

        /// <summary>
        /// Inserts multiple points
        /// </summary>
        /// <param name="pointNumber">The point number to insert before. If pointNumber is zero, indicates insertion before the first point.</param>
        /// <param name="numberToInsert">The number of points to insert</param>
        /// <param name="forceNaN">Forces NaN insert on all the columns, not just the visible ones</param>
        public bool InsertPoint(int pointNumber, int numberToInsert, bool forceNaN = false) {
            lock (_key) {
                // Once an insert has run out of memory, the flag is never cleared, so every later
                // insert returns false without changing anything.
                if (!_outOfMemoryOccurred) {
                    // pointNumber may equal PointCount, which appends after the last point.
                    CheckParameter.ForOutOfRange(pointNumber, 0, PointCount);
                    CheckParameter.ForMinimum(numberToInsert, 1);
                    // These record how far the insert got, so the catch block can undo only that
                    // much.
                    int columnsDone = -1;
                    int flagsDone = -1;
                    int originalCount = PointCount;
                    try {
                        for (columnsDone = 0; columnsDone < _data.Count; columnsDone++) {
                            _data[columnsDone].InsertDefaultValue(pointNumber, numberToInsert);
                            if (forceNaN && _data[columnsDone].IsNumeric) {
                                _data[columnsDone].SetValue(pointNumber, Double.NaN);   // Note that InsertDefaultValue will not handle setting new value flags on these points.
                            }
                        }
                        ResultsPointFlags flags = new ResultsPointFlags();
                        for (flagsDone = 0; flagsDone < numberToInsert; flagsDone++) {
                            _pointFlags.Insert(pointNumber + flagsDone, flags);
                        }
                        // Row numbers are rewritten for all points, because every point after the
                        // insert position has shifted by numberToInsert.
                        UpdateRowNumbers();
                    } catch (OutOfMemoryException) {
                        // Item that was being allocated when error happened will still have data in it, so remove it too
                        for (int i = 0; i <= columnsDone && i < _data.Count; i++) {
                            int added = _data[i].Count - originalCount;
                            if (added > 0) {
                                _data[i].RemoveRange(pointNumber, added);
                            }
                            _data[i].RemoveUncounted(pointNumber);
                            // Also must trim back excess memory from reallocations
                            _data[i].Capacity = pointNumber;
                        }
                        // flagsDone counts the point flags already inserted before the failure.
                        if (flagsDone > 0) {
                            _pointFlags.RemoveRange(pointNumber, flagsDone);
                        }
                        // Make sure we don't keep trying to add stuff
                        _outOfMemoryOccurred = true;
                        //Get the application name
                        string applicationName = Resources.TheFile;
                        // The message reports the point count that was being reached, pointNumber
                        // + numberToInsert.
                        MainAppNotify.NotifyDialog(NotificationLevel.ErrorReq, 13000, string.Format(Resources.ErrorOutOfMemory, (pointNumber + numberToInsert), applicationName));
                    }
                    if (!_outOfMemoryOccurred) {
                        // Comment and attachment point numbers are shifted only after a successful
                        // insert, which keeps them aligned with the columns.
                        _pointAttachments.PointInserted(pointNumber, numberToInsert);
                        _pointComments.PointInserted(pointNumber, numberToInsert);
                        _events.Changed(new InsertedPointsEventArgs(new PointRange(pointNumber, numberToInsert)));
                        RegisterDirty();
                    }
                }
                // False whenever an out-of-memory condition has ever occurred on this matrix,
                // including during this call.
                return !_outOfMemoryOccurred;
            }
        }

        #region Point Comment handling
        /// <summary>
        /// Gets the comments for a single point
        /// </summary>
        /// <param name="pointNumber">The point number to get comments for</param>
        /// <returns>List of comments for this point</returns>
        public CommentList GetPointComments(int pointNumber) {
            lock (_key) {
                // Past the end a new empty list is returned, not one held by the matrix, so
                // changes made to it are not kept.
                if (pointNumber >= PointCount) {
                    return new CommentList();
                }
                return _pointComments[pointNumber];
            }
        }

        /// <summary>
        /// Indicates whether a point has comments or not
        /// </summary>
        /// <param name="pointNumber">The point index to query</param>
        /// <returns>True if point has comments, otherwise false</returns>
        public bool PointHasComments(int pointNumber) {
            CommentList comments = GetPointComments(pointNumber);
            return comments.Count > 0;
        }

        /// <summary>
        /// Sets the collection of comments for a point.
        /// </summary>
        /// <param name="pointNumber">The point number to set comments for</param>
        /// <param name="collection">The comment collection</param>
        public void SetPointComments(int pointNumber, CommentList collection) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(collection);
                _pointComments[pointNumber] = collection;
                // The HasComments point flag follows the list count, so setting an empty list
                // clears it.
                if (collection.Count > 0) {
                    SetPointFlag(pointNumber, ResultsPointStoredFlags.HasComments);
                } else {
                    ClearPointFlag(pointNumber, ResultsPointStoredFlags.HasComments);
                }
                _events.Changed(new ModifiedPointCommentsEventArgs(pointNumber));
                RegisterDirty();
            }
        }

        /// <summary>
        /// Appends comments to a point
        /// </summary>
        /// <param name="pointNumber">The point number to add comments for</param>
        /// <param name="newComments">The new comment list</param>
        public void AddPointComments(int pointNumber, CommentList newComments) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(newComments);
                // The stored list is extended in place and then set back, so the flag, event and
                // dirty state follow.
                CommentList collection = _pointComments[pointNumber];
                collection.AddRange(newComments);
                SetPointComments(pointNumber, collection);
            }
        }

        /// <summary>
        /// Appends a comment to a point
        /// </summary>
        /// <param name="pointNumber">The point number to add comments for</param>
        /// <param name="newComment">The new comment to add</param>
        public void AddPointComment(int pointNumber, Comment newComment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(newComment);
                CommentList collection = _pointComments[pointNumber];
                collection.Add(newComment);
                SetPointComments(pointNumber, collection);
            }
        }
        #endregion

        #region Point attachment handling
        /// <summary>
        /// Creates an attachment backup for this point and future edits to this point.
        /// </summary>
        /// <param name="pointNumber">Point number to backup</param>
        internal void BackupPointAttachments(int pointNumber) {
            _pointAttachments.Backup(pointNumber);
        }

        /// <summary>
        /// Backup all attachments, but only for ones that have not yet been backed up.
        /// </summary>
        internal void BackupPointAttachmentsIfNotDone() {
            _pointAttachments.BackupIfNotDone();
        }

        /// <summary>
        /// Clears all attachment point backups
        /// </summary>
        internal void ClearPointAttachmentBackups() {
            _pointAttachments.ClearBackups();
        }

        /// <summary>
        /// Restore point attachments to their state prior to the point/range of points being backed up.
        /// 
        /// Clears backups when complete.
        /// </summary>
        /// <returns></returns>
        internal List<int> RestorePointAttachments() {
            return _pointAttachments.RestoreAll();
        }

        /// <summary>
        /// Get attachments for a point number
        /// </summary>
        /// <param name="pointNumber">Point number</param>
        /// <returns>Attachment list</returns>
        public AttachmentList GetPointAttachments(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return new AttachmentList();
                }
                return _pointAttachments[pointNumber];
            }
        }

        /// <summary>
        /// Get attachments for a point number and type
        /// </summary>
        /// <param name="pointNumber">Point number</param>
        /// <param name="type">Type of the attachment</param>
        /// <returns>Filtered attachment list</returns>
        public AttachmentList GetPointAttachments(int pointNumber, AttachmentType type) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return new AttachmentList();
                }
                AttachmentList filteredAttachments = new AttachmentList();
                foreach (Attachment item in _pointAttachments[pointNumber]) {
                    if (item.Type == type) {
                        filteredAttachments.Add(item);
                    }
                }
                return filteredAttachments;
            }
        }

        /// <summary>
        /// Whether the file has attachments of this type anywhere in it.
        /// </summary>
        /// <param name="type">Type of the attachment</param>
        public bool HasAttachmentsOfType(AttachmentType type) {
            lock (_key) {
                bool found = false;

                for (int i = 0; i < _pointAttachments.Count; ++i) {
                    int index;
                    AttachmentList attachments;
                    _pointAttachments.GetAt(i, out index, out attachments);
                    foreach (Attachment item in attachments) {
                        if (item.Type == type) {
                            found = true;
                            break;
                        }
                    }
                }
                return found;
            }
        }

        /// <summary>
        /// Checks whether a point has any attachments, optimised for speed
        /// </summary>
        /// <param name="pointNumber">Point index</param>
        /// <returns>True if attachments present</returns>
        public bool PointHasAttachments(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                // Reads only the HasAttachments point flag, which SetPointAttachments keeps in
                // step with the list, so no attachment list is touched.
                return _pointFlags[pointNumber].HasAttachments;
            }
        }

        /// <summary>
        /// Checks whether a point has attachments of a particular type, takes a while to load attachments first.
        /// </summary>
        /// <param name="pointNumber">Point index</param>
        /// <param name="type">Type of attachment</param>
        /// <returns>True if attachments of that type present, false otherwise</returns>
        public bool PointHasAttachments(int pointNumber, AttachmentType type) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                bool hasAttachments = false;
                AttachmentList attachments = _pointAttachments[pointNumber];
                foreach (Attachment item in attachments) {
                    if (item.Type == type) {
                        hasAttachments = true;
                    }
                }
                return hasAttachments;
            }
        }

        /// <summary>
        /// Checks whether a point has attachments of a number of types, optimised for speed
        /// </summary>
        /// <param name="pointNumber">Point index</param>
        /// <returns>Corresponding list of bools to types array passed in</returns>
        public List<bool> PointHasAttachments(int pointNumber, List<AttachmentType> types) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return new List<bool>(new bool[types.Count]);
                }
                List<bool> found = new List<bool>(new bool[types.Count]);
                bool first = false;

                AttachmentList attachments = _pointAttachments[pointNumber];
                foreach (Attachment attachment in attachments) {
                    for (int i = 0; i < types.Count; ++i) {
                        if (first) {
                            found.Add(false);
                        }
                        if (types[i] == attachment.Type) {
                            found[i] = true;
                        }
                    }
                    first = false;
                }
                return found;
            }
        }

        /// <summary>
        /// Sets the collection of attachments for a point. This flag is queried by the Data
        /// Notes in the Viewer.
        /// </summary>
        /// <param name="pointNumber">The point index to set attachments for</param>
        /// <param name="collection">The collection of attachments</param>
        public void SetPointAttachments(int pointNumber, AttachmentList collection) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(collection);
                _pointAttachments[pointNumber] = collection;
                // The HasAttachments point flag follows the list count; PointHasAttachments relies
                // on it.
                if (collection.Count > 0) {
                    SetPointFlag(pointNumber, ResultsPointStoredFlags.HasAttachments);
                } else {
                    ClearPointFlag(pointNumber, ResultsPointStoredFlags.HasAttachments);
                }
                _events.Changed(new ModifiedPointAttachmentsEventArgs(pointNumber));
                RegisterDirty();
            }
        }

        /// <summary>
        /// Appends attachments to a point
        /// </summary>
        /// <param name="pointNumber">The point number to add attachments to</param>
        /// <param name="newAttachments">The new list of attachments</param>
        public void AddPointAttachments(int pointNumber, AttachmentList newAttachments) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(newAttachments);
                AttachmentList collection = _pointAttachments[pointNumber];
                collection.AddRange(newAttachments);
                SetPointAttachments(pointNumber, collection);
            }
        }

        /// <summary>
        /// Appends an attachment to a point
        /// </summary>
        /// <param name="pointNumber">The point number to add an attachment to</param>
        /// <param name="newAttachment">The attachment should be added to the list</param>
        public void AddPointAttachment(int pointNumber, Attachment newAttachment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                CheckParameter.ForNull(newAttachment);
                AttachmentList collection = _pointAttachments[pointNumber];
                collection.Add(newAttachment);
                SetPointAttachments(pointNumber, collection);
            }
        }
        #endregion


        #region Bookmark methods
        private void CacheBookmarkCount() {
            _bookmarkCount = 0;
            // Recounted from the point flags after they are replaced wholesale by a read.
            int count = PointCount;
            for (int i = 0 ; i < count ; i++) {
                if (_pointFlags[i].Bookmarked) {
                    _bookmarkCount++;
                }
            }
        }

        public bool GetPointInvalid(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    // A point past the end counts as invalid here, while GetPointValid reports it
                    // as not valid.
                    return true;
                }
                return _pointFlags[pointNumber].Invalid;
            }
        }

        public void SetPointInvalid(int pointNumber, bool invalid) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                flags.Invalid = invalid;
                WriteFlagsToPoint(pointNumber, flags);
            }
        }

        public bool GetPointValid(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _pointFlags[pointNumber].Valid;
            }
        }

        public void SetPointValid(int pointNumber, bool valid) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                flags.Valid = valid;
                WriteFlagsToPoint(pointNumber, flags);
            }
        }

        public bool GetPointBookmarked(int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _pointFlags[pointNumber].Bookmarked;
            }
        }

        public void SetPointBookmarked(int pointNumber, bool bookmarked) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                ResultsPointFlags flags = _pointFlags[pointNumber];
                bool previouslyBookmarked = flags.Bookmarked;
                flags.Bookmarked = bookmarked;
                WriteFlagsToPoint(pointNumber, flags);
                // The cached count changes only on a real transition, so setting the same state
                // twice leaves it correct.
                if ((previouslyBookmarked) && (!bookmarked)) {
                    _bookmarkCount--;
                    RegisterDirty();
                } else if ((!previouslyBookmarked) && (bookmarked)) {
                    _bookmarkCount++;
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Reads the cached count. SetPointBookmarked and RemovePoint adjust it, Clear resets it,
        /// and a fast read recounts it.
        /// </summary>
        public bool HasBookmarks {
            get {
                return (_bookmarkCount > 0);
            }
        }

        public int GetNextBookmark(int pointNumber) {
            return GetNextBookmark(pointNumber, true);
        }

        public int GetPreviousBookmark(int pointNumber) {
            return GetNextBookmark(pointNumber, false);
        }

        int GetNextBookmark(int pointNumber, bool forwards) {
            lock (_key) {
                // Throws on an empty matrix, since there is no valid starting point.
                CheckPointNumberParameter(pointNumber);
                bool fin = false;
                int count = PointCount;
                int counter = pointNumber;
                // count + 1 steps let the search wrap round and reach the starting point again.
                // Example: with 5 points, starting at point 3 and moving forwards checks 4, 0, 1,
                // 2 and 3. Returns -1 when no point is bookmarked.
                for (int i = 0 ; (i <= count) && (fin == false) ; i++) {
                    if (forwards) {
                        counter++;
                        if (counter == count) {
                            counter = 0;
                        }
                    } else {
                        counter--;
                        if (counter < 0) {
                            counter = count - 1;
                        }
                    }
                    if (GetPointBookmarked(counter)) {
                        fin = true;
                    }
                }
                return (fin ? counter : -1);
            }
        }
        #endregion


        #region Point deletion methods
        public bool GetCanUserDeletePoints() {
            lock (_key) {
                return ((!_calculatorActive) || _calculator.CanUserDeletePoints);
            }
        }

        public bool GetCanUserInsertPoints() {
            lock (_key) {
                return ((!_calculatorActive) || _calculator.CanUserDeletePoints);
            }
        }
        #endregion

        #region Set value methods
        public void SetValue(int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValues(int variableIndex, int startPointNumber, int pointCount, double[] newValues, FromExperiment fromExperiment) {
            SetValues(variableIndex, startPointNumber, pointCount, newValues, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValues(int variableIndex, int[] pointNumbers, int pointCount, double[] newValues, FromExperiment fromExperiment) {
            SetValues(variableIndex, pointNumbers, pointCount, newValues, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, double newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                // Values are stored only when the column is active or activation is requested.
                // Every overload without an ActivateColumn argument passes ActivateColumn.Yes.
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                // The calculator is told about the value even when it was not stored in an
                // inactive column.
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    // Experiment data sets no modified flags and raises no value event, but it
                    // still marks the matrix dirty.
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }


        private void SetValues(int variableIndex, int startPointNumber, int pointCount, double[] newValues, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                #region We do not always load all the values in the file so only set the values actually loaded....
                // Writes are clipped to the existing points. Example: with 10 points, start 8 and
                // count 5 write only points 8 and 9. A start at or past the end writes nothing.
                if (startPointNumber + pointCount > PointCount) {
                    // We can not set points past the constraint...
                    pointCount = PointCount - startPointNumber;
                    if (pointCount <= 0) {
                        return;
                    }
                }
                #endregion
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValues(startPointNumber, pointCount, newValues);
                }
                if (_calculatorActive) {
                    _calculator.ValuesChanged(variableIndex, startPointNumber, pointCount, newValues, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        for (int i = startPointNumber; i < startPointNumber + pointCount; i++) {
                            RegisterValueModified(variableIndex, i);
                        }
                        _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(startPointNumber, pointCount)));
                    }
                }
            }
        }

        private void SetValues(int variableIndex, int[] pointNumbers, int pointCount, double[] newValues, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    // Each entry in pointNumbers must be an existing point, since the indices are
                    // used as given.
                    for (int i = 0; i < pointCount; ++i) {
                        int pointNumber = pointNumbers[i];
                        _data[variableIndex].SetValue(pointNumber, newValues[i]);
                    }
                }
                if (_calculatorActive) {
                    _calculator.ValuesChanged(variableIndex, 0, PointCount, newValues, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        for (int i = 0; i < pointCount; ++i) {
                            int pointNumber = pointNumbers[i];
                            RegisterValueModified(variableIndex, pointNumber);
                        }
                        _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(0, PointCount)));
                    }
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, float newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, Int64 newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, Int64 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, int newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, DateTime newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, string newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, Guid newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, Int16 newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, Int16 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        private void SetValue(int variableIndex, int pointNumber, bool newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                bool valueChanged = (_data[variableIndex].Active || activateColumn == ActivateColumn.Yes);
                if (valueChanged) {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }
                if ((_calculatorActive) && (_calculator != null)) {
                    _calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }
                if (valueChanged) {
                    if (fromExperiment == FromExperiment.No) {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        public void SetValue(Guid variable, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, double newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                // This overload ignores an unknown variable. The other id overloads throw
                // KeyNotFoundException from the dictionary.
                if (_variableMap.ContainsKey(variable)) {
                    int index = _variableMap[variable];
                    SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
                }
            }
        }

        public void SetValue(Guid variable, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, float newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, Int64 newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, Int64 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, bool newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, DateTime newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, string newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, Guid newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, Int16 newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, Int16 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        public void SetValue(Guid variable, int pointNumber, Int32 newValue, FromExperiment fromExperiment = FromExperiment.No) {
			SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        public void SetValue(Guid variable, int pointNumber, Int32 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment) {
            lock (_key) {
                int index = _variableMap[variable];
                SetValue(index, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }
        #endregion
        #region Get Value Methods
        #region By Index
        public double GetDouble(int variableIndex, int pointNumber) {
            lock (_key) {
                // Each typed getter returns its own value for a point past the end: NaN for
                // floating types, 0 for integer types, false, DateTime.MinValue, or an empty
                // string.
                if (pointNumber >= PointCount) {
                    return Double.NaN;
                }
                ResultsColumn column = _data[variableIndex];
                // Values marked dirty are recomputed by the calculator on read, so a calculator
                // must be present whenever a column holds dirty values.
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetDouble();
                } else {
                    return column.GetDouble(pointNumber);
                }
            }
        }

        public double[] GetDoubles(Guid variable, int pointNumber, int count, bool checkForUndefined = true) {
            return GetDoubles(_variableMap[variable], pointNumber, count, checkForUndefined);
        }

        public double[] GetDoubles(int variableIndex, int pointNumber, int count, bool checkForUndefined = true) {
            lock (_key) {
                // Requests running past the end are padded with NaN. Example: with 10 points,
                // start 8 and count 5 return points 8 and 9 followed by three NaN values.
                if (pointNumber + count > PointCount) {
                    int havePointCount = PointCount - pointNumber;
                    double[] partialValues = new double[count];
                    if (havePointCount > 0) {
                        ResultsColumn partialColumn = _data[variableIndex];
                        double[] partialDoubles = partialColumn.GetDoubles(pointNumber, havePointCount, checkForUndefined);
                        bool[] partialDirtiness = partialColumn.GetValuesDirty(pointNumber, havePointCount);
                        for (int i = 0; i < havePointCount; i++) {
                            if (partialDirtiness[i]) {
                                // Update point before returning
                                AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber + i);
                                partialDoubles[i] = result.GetDouble();
                            }
                        }
                        Array.Copy(partialDoubles, partialValues, havePointCount);
                    }
                    for (int i = havePointCount; i < count; i++) {
                        partialValues[i] = double.NaN;
                    }
                    return partialValues;
                }
                ResultsColumn column = _data[variableIndex];
                double[] doubles = column.GetDoubles(pointNumber, count, checkForUndefined);
                bool[] dirty = column.GetValuesDirty(pointNumber, count);
                for (int i = 0; i < count; i++) {
                    if (dirty[i]) {
                        // Update point before returning
                        AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber + i);
                        doubles[i] = result.GetDouble();
                    }
                }
                return doubles;
            }
        }

        public float GetFloat(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return Single.NaN;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetFloat();
                } else {
                    return column.GetFloat(pointNumber);
                }
            }
        }

        public Int64 GetLong(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return 0;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetLong();
                } else {
                    return column.GetLong(pointNumber);
                }
            }
        }

        public bool GetBool(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetBool();
                } else {
                    return column.GetBool(pointNumber);
                }
            }
        }

        public DateTime GetDateTime(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return DateTime.MinValue;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetDateTime();
                } else {
                    return column.GetDateTime(pointNumber);
                }
            }
        }

        public string GetString(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return String.Empty;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetString();
                } else {
                    return column.GetString(pointNumber);
                }
            }
        }

        public Guid GetGuid(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return Guid.Empty;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetGuid();
                } else {
                    return column.GetGuid(pointNumber);
                }
            }
        }

        public Int16 GetShort(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return 0;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetShort();
                } else {
                    return column.GetShort(pointNumber);
                }
            }
        }

        public Int32 GetInt(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return 0;
                }
                ResultsColumn column = _data[variableIndex];
                if (column.GetValueDirty(pointNumber)) {
                    // Update point before returning
                    AnalysisResults result = _calculator.CalculateValue(variableIndex, pointNumber);
                    return result.GetInt();
                } else {
                    return column.GetInt(pointNumber);
                }
            }
        }
        #endregion
        #region By Variable ID
        public double GetDouble(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetDouble(variableIndex, pointNumber);
            }
        }

        public float GetFloat(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetFloat(variableIndex, pointNumber);
            }
        }

        public Int64 GetLong(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetLong(variableIndex, pointNumber);
            }
        }

        public bool GetBool(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetBool(variableIndex, pointNumber);
            }
        }

        public DateTime GetDateTime(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetDateTime(variableIndex, pointNumber);
            }
        }

        public string GetString(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetString(variableIndex, pointNumber);
            }
        }

        public Guid GetGuid(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetGuid(variableIndex, pointNumber);
            }
        }

        public Int32 GetInt(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetInt(variableIndex, pointNumber);
            }
        }

        public Int16 GetShort(Guid variable, int pointNumber) {
            lock (_key) {
                int variableIndex = _variableMap[variable];
                return GetShort(variableIndex, pointNumber);
            }
        }
        #endregion

        /// <summary>
        /// Analyzes the datapoints in this results matrix finding a typical first rate-factor.
        /// </summary>
        /// <returns>The first linear rate factor found in the test. Returns NaN if this is not supported if data is not complete.</returns>
        public double GetFirstRateFactor() {
            double returnValue = double.NaN;
            // NaN unless a calculator is present and active and the matrix has points.
            if (_calculator != null && _calculatorActive && PointCount > 0) {
                returnValue = _calculator.GetFirstRateFactor();
            }
            return returnValue;
        }

        /// <summary>
        /// Analyzes the datapoints in this results matrix finding the linear portion after the first drop in elevation of the sample length.
        /// </summary>
        /// <returns>The first linear rate factor found in the test. Returns NaN if this is not supported if data is not complete.</returns>
        public double GetFirstLinearRateFactor() {
            double returnValue = double.NaN;
            if (_calculator != null && _calculatorActive && PointCount > 0) {
                returnValue = _calculator.GetFirstLinearRateFactor();
            }
            return returnValue;
        }

        /// <summary>
        /// Recalculates the dirty values of a calculated column before its statistics are taken
        /// </summary>
        /// <param name="variableIndex"></param>
        private void CheckColumnCalculatedForStatistics(int variableIndex) {
            if (_data[variableIndex].Calculated && _data[variableIndex].StatsDirty) {
                // Recalc all points - whether need all or not will depend if the column is active - if not using file file and we want mean info for values the user is looking at in viewer  only
                bool[] dirtinesses = _data[variableIndex].GetValuesDirty(0, PointCount);
                for (int i = 0; i < PointCount; i++) {                    
                    if (dirtinesses[i]) {
                        _calculator.CalculateValue(variableIndex, i);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the minimum value stored in the column specified by the variable ID
        /// </summary>
        /// <param name="variable">The variable for data to return</param>
        /// <returns>The minimum value of the column</returns>
        public double GetMin(Guid variableId) {
            lock (_key) {
                var index = _variableMap[variableId];
                CheckColumnCalculatedForStatistics(index);
                var result = _data[index].GetMin();
                return result;
            }
        }

        /// <summary>
        /// Gets the maximum value stored in the column specified by the variable ID
        /// </summary>
        /// <param name="variable">The variable to give out data for</param>
        /// <returns>The maximum value of the column</returns>
        public double GetMax(Guid variableId) {
            lock (_key) {
                var index = _variableMap[variableId];
                CheckColumnCalculatedForStatistics(index);
                var result = _data[index].GetMax();
                return result;
            }
        }

        /// <summary>
        /// Gets the mean value of the values stored in the column specified by the variable ID
        /// </summary>
        /// <param name="variable">The variable to give out data for</param>
        /// <returns>The mean value of the column</returns>
        internal double GetMean(Guid variableId) {
            lock (_key) {
                var index = _variableMap[variableId];
                CheckColumnCalculatedForStatistics(index);
                var result = _data[index].GetMean();
                return result;
            }
        }
        #endregion


        #region Hidden and status methods
        public bool GetValueHidden(int variableIndex, int pointNumber) {
            if (pointNumber >= PointCount) {
                return false;
            }
            return _data[variableIndex].GetValueHidden(pointNumber);
        }

        public bool GetValueHidden(Guid variable, int pointNumber) {
            if (pointNumber >= PointCount) {
                return false;
            }
            int variableIndex = _variableMap[variable];
            return _data[variableIndex].GetValueHidden(pointNumber);
        }

        public void SetValueHidden(int variableIndex, int pointNumber, bool hidden) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                if (_data[variableIndex].SetValueHidden(pointNumber, hidden)) {
                    _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    RegisterDirty();
                }
            }
        }

        public void SetValuesHidden(int variableIndex, int startPointNumber, int count, bool hidden) {
            lock (_key) {
                // Unlike the array overload, a range that runs past the end is rejected as a
                // whole.
                if (startPointNumber + count > PointCount) {
                    return;
                }
                if (_data[variableIndex].SetValuesHidden(startPointNumber, count, hidden)) {
                    _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(startPointNumber, count), variableIndex));
                }
            }
        }

        public void SetValueHidden(Guid variable, int pointNumber, bool hidden) {
            if (pointNumber >= PointCount) {
                return;
            }
            int variableIndex = _variableMap[variable];
            SetValueHidden(variableIndex, pointNumber, hidden);
        }

        public void SetPointHidden(int pointNumber, bool hidden) {
            if (pointNumber >= PointCount) {
                return;
            }
            // The per-column changes run inside one transaction on this matrix, so their change
            // events fall within that transaction.
            using (Transaction.On(this)) {
                for (int i = 0; i < _data.Count; i++) {
                    SetValueHidden(i, pointNumber, hidden);
                }
            }
        }

        public void SetColumnHidden(int variableIndex, bool hidden) {
            // All per-point changes for the column run inside one transaction on this matrix.
            using (Transaction.On(this)) {
                int pointCount = PointCount;
                for (int i = 0; i < pointCount; i++) {
                    SetValueHidden(variableIndex, i, hidden);
                }
            }
        }

        public void SetColumnModified(int variableIndex, bool modified) {
            if (modified) {
                SetColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
            } else {
                ClearColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
            }
        }

        internal void RegisterValueModified(int variableIndex, int pointNumber) {
            // Marks the change at column, point and value level; SuppressFlags turns all three
            // off. pointNumber must be an existing point, because the point flags are indexed
            // directly.
            if (!_suppressFlags) {
                SetColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
                ResultsPointFlags pointFlags = _pointFlags[pointNumber];
                pointFlags.SetFlag(ResultsPointStoredFlags.ModifiedSinceCreation);
                WriteFlagsToPoint(pointNumber, pointFlags);
                SetValueFlag(variableIndex, pointNumber, ResultsValueStoredFlags.ModifiedSinceCreation);
            }
        }
        #endregion


        #region Get/Set Single Value Extended Statuses
        public bool GetValueDefined(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _data[variableIndex].GetValueDefined(pointNumber);
            }
        }

        public void SetValueDefined(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueDefined(pointNumber);
                if (_calculatorActive) {
                    _calculator.ValueChanged(variableIndex, pointNumber, 0.0, FromExperiment.No);
                }
            }
        }

        public void SetValueUndefined(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueUndefined(pointNumber);
                if (_calculatorActive) {
                    _calculator.ValueChanged(variableIndex, pointNumber, Single.NaN, FromExperiment.No);
                }
            }
        }

        public bool GetValueInvalid(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return true;
                }
                return _data[variableIndex].GetValueInvalid(pointNumber);
            }
        }

        public bool GetValueValid(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _data[variableIndex].GetValueValid(pointNumber);
            }
        }

        public bool GetValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _data[variableIndex].GetValueFlag(pointNumber, flag);
            }
        }

        public void SetValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueFlag(pointNumber, flag);
            }
        }

        internal void ClearValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].ClearValueFlag(pointNumber, flag);
            }
        }

        public bool GetValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _data[variableIndex].GetValueFlag(pointNumber, flag);
            }
        }

        internal void SetValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueFlag(pointNumber, flag);
            }
        }

        internal void ClearValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].ClearValueFlag(pointNumber, flag);
            }
        }

        public bool GetValueFlag(int variableIndex, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                return _data[variableIndex].GetValueFlag(pointNumber, flag);
            }
        }

        public void SetValueFlag(int variableIndex, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueFlag(pointNumber, flag);
            }
        }

        public void ClearValueFlag(int variableIndex, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].ClearValueFlag(pointNumber, flag);
            }
        }

        public ResultsValueFlags GetValueFlags(int variableIndex, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return new ResultsValueFlags();
                }
                return _data[variableIndex].GetValueFlags(pointNumber);
            }
        }

        public ResultsValueFlags[] GetValueFlags(int variableIndex, int pointNumber, int count) {
            lock (_key) {
                // Entries past the last point are left at their default value.
                if (pointNumber + count > PointCount) {
                    int havePointCount = PointCount - pointNumber;
                    ResultsValueFlags[] flags = new ResultsValueFlags[count];
                    ResultsValueFlags[] partialFlags = _data[variableIndex].GetValueFlags(pointNumber, havePointCount);
                    Array.Copy(partialFlags, flags, havePointCount);
                    return flags;
                }
                return _data[variableIndex].GetValueFlags(pointNumber, count);
            }
        }

        public bool GetValueDefined(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueDefined(pointNumber);
            }
        }

        public void SetValueDefined(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueDefined(pointNumber);
                if (_calculatorActive) {
                    _calculator.ValueChanged(index, pointNumber, 0.0, FromExperiment.No);
                }
            }
        }

        public bool GetValueUndefined(Guid variable, int pointNumber) {
            lock (_key) {
                // A point past the end counts as undefined.
                if (pointNumber >= PointCount) {
                    return true;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueUndefined(pointNumber);
            }
        }

        public void SetValueUndefined(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueUndefined(pointNumber);
                if (_calculatorActive) {
                    _calculator.ValueChanged(index, pointNumber, Single.NaN, FromExperiment.No);
                }
            }
        }

        public bool GetValueInvalid(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return true;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueInvalid(pointNumber);
            }
        }

        public bool GetValueValid(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueValid(pointNumber);
            }
        }

        public bool GetValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueFlag(pointNumber, flag);
            }
        }

        public void SetValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueFlag(pointNumber, flag);
            }
        }

        internal void ClearValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].ClearValueFlag(pointNumber, flag);
            }
        }

        public bool GetValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueFlag(pointNumber, flag);
            }
        }

        internal void SetValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueFlag(pointNumber, flag);
            }
        }

        internal void ClearValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].ClearValueFlag(pointNumber, flag);
            }
        }

        public bool GetValueFlag(Guid variable, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return false;
                }
                int index = _variableMap[variable];
                return _data[index].GetValueFlag(pointNumber, flag);
            }
        }

        public void SetValueFlag(Guid variable, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueFlag(pointNumber, flag);
            }
        }

        public void ClearValueFlag(Guid variable, int pointNumber, int flag) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].ClearValueFlag(pointNumber, flag);
            }
        }

        public ResultsValueFlags GetValueFlags(Guid variable, int pointNumber) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return new ResultsValueFlags();
                }
                int index = _variableMap[variable];
                return _data[index].GetValueFlags(pointNumber);
            }
        }

        public void SetValueFlags(int variableIndex, int pointNumber, ResultsValueFlags flags) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                _data[variableIndex].SetValueFlags(pointNumber, flags);
            }
        }

        public void SetValueFlags(int variableIndex, int pointNumber, int count, ResultsValueFlags[] flags) {
            lock (_key) {
                // Relies on the per-point check, so entries past the last point are ignored.
                for (int i = 0; i < count; i++) {
                    SetValueFlags(variableIndex, pointNumber + i, flags[i]);
                }
            }
        }

        public void SetValueFlags(Guid variable, int pointNumber, ResultsValueFlags flags) {
            lock (_key) {
                if (pointNumber >= PointCount) {
                    return;
                }
                int index = _variableMap[variable];
                _data[index].SetValueFlags(pointNumber, flags);
            }
        }
        #endregion

        /// <summary>
        /// Returns the first valid point index with its value defined.
        /// </summary>
        /// <param name="variable">Returns the first index where the variable has a valid value</param>
        /// <returns></returns>
        public int GetFirstValidDefinedAndNotHiddenIndex(Guid variable) {
            int variableIndex = this.GetVariableIndex(variable);
            // Points whose flags are not Valid are excluded by passing suppressInvalid. -1 means
            // no point qualified.
            var applicableIndices = this.GetApplicableIndices(variableIndex, true, 0, PointCount);
            int firstApplicableIndex = -1;
            for (int index = 0; index < PointCount && firstApplicableIndex == -1; index++) {
                if (applicableIndices[index]) {
                    firstApplicableIndex = index;
                }
            }
            return firstApplicableIndex;
        }

        /// <summary>
        /// Returns the last valid point index with its value defined.
        /// </summary>
        /// <param name="variable">Returns the last index where the variable has a valid value</param>
        /// <returns></returns>
        public int GetLastValidDefinedAndNotHiddenIndex(Guid variable) {
            int variableIndex = this.GetVariableIndex(variable);
            var applicableIndices = this.GetApplicableIndices(variableIndex, true, 0, PointCount);
            int lastApplicableIndex = -1;
            // Scans from the end and stops at the first match; -1 when none.
            for (int index = PointCount - 1; index >= 0 && lastApplicableIndex == -1; index--) {
                if (applicableIndices[index]) {
                    lastApplicableIndex = index;
                }
            }
            return lastApplicableIndex;
        }

        public bool[] GetApplicableIndices(int variableIndex, bool suppressInvalid, int startIndex, int count) {
            lock (_key) {
                if (suppressInvalid) {
                    bool[] validities = GetPointsValidity(startIndex, count);
                    return _data[variableIndex].GetApplicableIndices(validities, startIndex, count);
                }
                return _data[variableIndex].GetApplicableIndices(startIndex, count);
            }
        }

        public bool[] GetApplicableIndices(int variableIndex1, int variableIndex2, bool suppressInvalid, int startIndex, int count) {
            lock (_key) {
                if (suppressInvalid) {
                    bool[] validities = GetPointsValidity(startIndex, count);
                    bool[] valuePresences = _data[variableIndex1].GetApplicableIndices(validities, startIndex, count);
                    // The first column's result is passed as the mask for the second, so both
                    // columns take part in the result.
                    return _data[variableIndex2].GetApplicableIndices(valuePresences, startIndex, count);
                }
                bool[] partialPresences = _data[variableIndex1].GetApplicableIndices(startIndex, count);
                return _data[variableIndex2].GetApplicableIndices(partialPresences, startIndex, count);

            }
        }

        public bool[] GetApplicableIndices(List<int> variableIndicies, bool suppressInvalid, int startIndex, int count) {
            lock (_key) {
                // With suppressInvalid false and an empty list the result is null. With
                // suppressInvalid true it is just the point validities.
                bool[] combinedResult = null;
                if (suppressInvalid) {
                    combinedResult = GetPointsValidity(startIndex, count);
                    foreach (int index in variableIndicies)
                        combinedResult = _data[index].GetApplicableIndices(combinedResult, startIndex, count);
                    return combinedResult;
                } else {
                    foreach (int index in variableIndicies) {
                        combinedResult = (combinedResult == null) ? _data[index].GetApplicableIndices(startIndex, count) : _data[index].GetApplicableIndices(combinedResult, startIndex, count);
                    }
                    return combinedResult;
                }
            }
        }

        private bool[] GetPointsValidity(int startIndex, int count) {
            // startIndex + count must not exceed PointCount, because the point flags are indexed
            // directly.
            bool[] validities = new bool[count];
            for (int i = 0; i < count; ++i) {
                validities[i] = _pointFlags[startIndex + i].Valid;
            }
            return validities;
        }

        public ITransactionManager TransactionManager {
            get {
                lock (_key) {
                    return _transactionManager;
                }
            }
            set {
                lock (_key) {
                    // A null value is replaced by a new TransactionManager. The null test lets the
                    // first assignment from the constructor through, since ReferenceEquals(null,
                    // null) is true.
                    if (!object.ReferenceEquals(_transactionManager, value) || _transactionManager == null) {
                        // Remove transaction event handlers if transactionmanager previously existed
                        if (_transactionManager != null) {
                            // Unhook from the old manager so it no longer drives this matrix's
                            // event batching or holds a reference to it through these handlers.
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }
                        _transactionManager = value ?? new TransactionManager();
                        // Every lock in this class uses _key, so after this assignment the matrix
                        // locks on the transaction manager's key, and matrices given the same
                        // manager share one lock. The lock taken at the top of this setter is
                        // still the old object until it is released.
                        _key = _transactionManager.Key;

                        // Process any outstanding states
                        if (_transactionManager.TransactionActive && !_events.TransactionActive) {
                            // The new manager is already inside a transaction, so events start
                            // being held now to match it.
                            _events.StartTransaction();
                        } else if (!_transactionManager.TransactionActive && _events.TransactionActive) {
                            // The new manager is outside any transaction, so a batch still open on
                            // the events is closed.
                            _events.EndTransaction();
                        }

                        // Register for further transaction events
                        _transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }
                }
            }
        }

        void OnStartTransaction(object sender, EventArgs args) {
            // Event batching follows the manager's transactions, including ones started through
            // another matrix that shares the same manager.
            _events.StartTransaction();
        }

        void OnEndTransaction(object sender, EventArgs args) {
            _events.EndTransaction();
        }

        /// <summary>
        /// This method is used by the time aligning. When we apply a zero at a point in time, we need to find the matrix
        /// point to align the two indepenent colmn tests.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public int FindNearestPreviousPointTo(ResultsMatrix source, int pointNumber, Guid variableId) {
            lock (_key) {
                // -1 when either matrix lacks the variable or no value lies below the source
                // value.
                int bestPoint = -1;
                double bestTime = double.MinValue;

                // Get independent variable value in source at specified index. I.e what is the elapsed time in this index in this matrix
                if (source.ContainsVariable(variableId) && this.ContainsVariable(variableId)) {
                    double independentVariableValue = source.GetDouble(variableId, pointNumber);
                    int variableIndex = this.GetVariableIndex(variableId);
                    int pointCount = PointCount;
                    for (int sample = 0; sample < pointCount; ++sample) {
                        double value = this.GetDouble(variableIndex, sample);
                        // Strictly less, so a point with the same value is not chosen, and NaN
                        // values never compare true. Example: values 0, 1, 2, 3 and a source value
                        // of 2.5 give point 2; a source value of 2 gives point 1.
                        if (value < independentVariableValue && value > bestTime) {
                            bestPoint = sample;
                            bestTime = value;
                        }
                    }
                }
                return bestPoint;
            }
        }

        /// <summary>
        /// This method is used by the time aligning. When we apply a zero at a point in time, we need to find the matrix
        /// point to align the two indepenent colmn tests.
        /// </summary>
        /// <param name="matrix"></param>
        /// <param name="pointNumber"></param>
        /// <returns></returns>
        public int FindNearestSubsequentPointTo(ResultsMatrix source, int pointNumber, Guid variableId) {
            lock (_key) {
                int bestPoint = -1;
                double bestTime = double.MaxValue;

                // Get independent variable value in source at specified index. I.e what is the elapsed time in this index in this matrix
                if (source.ContainsVariable(variableId) && this.ContainsVariable(variableId)) {
                    double independentVariableValue = source.GetDouble(variableId, pointNumber);
                    int variableIndex = this.GetVariableIndex(variableId);
                    int pointCount = PointCount;
                    for (int sample = 0; sample < pointCount; ++sample) {
                        double value = this.GetDouble(variableIndex, sample);
                        // Strictly greater. Example: values 0, 1, 2, 3 and a source value of 2
                        // give point 3; 2.5 also gives point 3.
                        if (value > independentVariableValue && value < bestTime) {
                            bestPoint = sample;
                            bestTime = value;
                        }
                    }
                }
                return bestPoint;
            }
        }

        /// <summary>
        /// This will clear all points modified flags and all values modified flags.
        /// </summary>
        /// <param name="includeModifiedSinceCreation">Specifies whether to clear the modified since creation flags as well</param>
        public void ClearAllModifiedFlags(bool includeModifiedSinceCreation) {
            lock (_key) {
                int colCount = VariableCount;
                int pointCount = PointCount;
                for (int colCounter = 0; colCounter < colCount; colCounter++) {
                    for (int pointCounter = 0; pointCounter < pointCount; pointCounter++) {
                        if (includeModifiedSinceCreation) {
                            ClearValueFlag(colCounter, pointCounter, ResultsValueStoredFlags.ModifiedSinceCreation);
                        }
                    }
                    if (includeModifiedSinceCreation) {
                        ClearColumnFlag(colCounter, ResultsColumnStoredFlags.ModifiedSinceCreation);
                    }
                }
                for (int pointCounter = 0; pointCounter < pointCount; pointCounter++) {
                    if (includeModifiedSinceCreation) {
                        ClearPointFlag(pointCounter, ResultsPointStoredFlags.ModifiedSinceCreation);
                    }
                }
            }
        }

        internal void SetOwningZone(ResultsZone zone) {
            _zone = zone;
            // zone must not be null. A calculator is created only when the zone has a factory;
            // otherwise _calculator keeps its previous value.
            IResultsMatrixCalculatorFactory factory = zone.CalculatorFactory;
            if (factory != null) {
                _calculator = factory.CreateCalculator(this);
                // The suspension state is pushed into the new calculator before it is activated.
                _calculator.CalculationsSuspended = _calculationsSuspended;
                if (_calculatorActive) {
                    // Resetting the flag and setting it again runs CalculatorActive's setter,
                    // which initializes the newly created calculator's calculations.
                    _calculatorActive = false;
                    CalculatorActive = true;
                }
            }
        }

        internal void ReinstateOwningZone(ResultsZone zone) {
            SetOwningZone(zone);
        }

        #region Helper methods
        private void CheckIndexParameter(int index) {
            CheckParameter.ForOutOfRange(index, 0, VariableCount - 1);
        }

        private void CheckPointNumberParameter(int pointNumber) {
            CheckParameter.ForOutOfRange(pointNumber, 0, PointCount - 1);
        }

        private void CheckForMatrixCleared() {
            if (VariableCount == 0) {
                _pointFlags.Clear();
                _pointComments.Clear();
                _pointAttachments.Clear();
                _events.Changed(new MatrixClearedEventArgs());
            }
        }

        private void RegisterDirty() {
            // The zone hears only about the change from clean to dirty. The flag is cleared only
            // at the end of FastWriteContent.
            if (!_dirty) {
                _dirty = true;
                if (_zone != null) {
                    _zone.Events.Changed(new ResultsMatrixDirtyStateChangedEventArgs(_dirty));
                }
            }
        }

        private void CopyFrom(object o, bool withData) {
            lock (_key) {
                CheckParameter.ForNull(o);
                ResultsMatrix other = o as ResultsMatrix;
                CheckParameter.ForAsFailure(other);
                // The source is held in a transaction for the whole copy, so its columns and point
                // lists are read as one state.
                using (Transaction.On(other)) {
                    // Clear also empties the point lists and resets the bookmark count before the
                    // source's data is copied in.
                    Clear();
                    // Goes through the setter, so this matrix's own calculator, if any, is
                    // initialized when the source had its calculator active.
                    CalculatorActive = other._calculatorActive;
                    foreach (ResultsColumn column in other._data) {
                        ResultsColumn newColumn = new ResultsColumn();
                        if (withData) {
                            newColumn.CopyFrom(column);
                        } else {
                            newColumn.CopyFromNoData(column);
                        }
                        _data.Add(newColumn);
                    }
                    foreach (ResultsPointFlags desiredFlags in other._pointFlags) {
                        // Each point's flags are built through the copy constructor rather than
                        // taken over from the source.
                        ResultsPointFlags flags = new ResultsPointFlags(desiredFlags);
                        _pointFlags.Add(flags);
                    }
                    CacheBookmarkCount();
                    _pointComments.CopyFrom(other._pointComments);
                    _pointAttachments.CopyFrom(other._pointAttachments);
                    // Columns were added without touching the map, so it is rebuilt once at the
                    // end.
                    RebuildVariableMap();
                }
            }
        }
        #endregion

        #region IDeepCopyable Members

        public void CopyFromNoData(object o) {
            CopyFrom(o, false);
        }

        public void CopyFrom(object o) {
            CopyFrom(o, true);
        }

        #endregion


        #region Analysis models
        public void GetAnalysisModelOrder(List<Guid> modelIds, List<string> modelNames) {
            if (_calculator != null) {
                _calculator.GetAnalysisModelOrder(modelIds, modelNames);
            }
        }
        #endregion


        #region Backup Support
        internal List<Guid> FindDifferentColumnsInBackupMatrix(ResultsMatrix compareWith) {
            // A backup is expected to hold one point fewer, with point j here matching point j - 1
            // there. Any other count difference reports every variable as changed.
            if (PointCount != (compareWith.PointCount + 1)) {
                return GetVariables();
            } else {
                int pointCount = PointCount;
                List<Guid> variables = new List<Guid>();
                for (int i = 0; i < VariableCount; ++i) {
                    Guid id = _data[i].VariableId;
                    // Variables absent from the backup count as changed.
                    if (!compareWith.ContainsVariable(id)) {
                        variables.Add(id);
                    } else {
                        // Detect changed columns properly
                        bool changed = false;

                        // Don't bother comparing non-numeric columns, we'll assume it doesn't change length for now.
                        if (!IsColumnNumeric(i)) {
                            changed = true;
                        } else {
                            // Starts at 1 because point 0 here has no counterpart in the backup.
                            for (int j = 1; j < pointCount && !changed; ++j) {
                                double us = GetDouble(id, j);
                                double them = compareWith.GetDouble(id, j - 1);
                                // NaN never equals NaN, so a NaN at the same place in both columns
                                // still reports the column as changed.
                                if (us != them) {
                                    changed = true;
                                }
                            }
                        }
                        if (changed) {
                            variables.Add(id);
                        }
                    }
                }
                return variables;
            }
        }

        internal void ReinstateBackupMatrix(ResultsMatrix source) {
            int pointCount = PointCount;
            int variableCount = VariableCount;
            // Walks backwards. A column that is removed and re-added moves to the end, which
            // leaves every lower index still to be visited in place.
            for (int i = variableCount - 1; i >= 0; --i) {
                Guid id = _data[i].VariableId;
                if (source.ContainsVariable(id)) {
                    // Check if types equal
                    if (GetColumnStorageType(id) != source.GetColumnStorageType(id)) {
                        // A column whose storage type differs is rebuilt with the backup's type,
                        // as a non-calculated column.
                        RemoveVariable(id);
                        AddVariable(id, source.GetColumnStorageType(id), ResultsColumn.IsCalculated.No);
                        // Copy values over
                        bool changeLength = (pointCount != source.PointCount + 1);
                        // If the point counts are not off by exactly one, every point is set to
                        // NaN instead of copied. Point 0 keeps the column default, and point j
                        // takes backup point j - 1.
                        double[] columnValues = source.GetDoubles(id, 0, source.PointCount, true);
                        ResultsValueFlags[] flags = source.GetValueFlags(source.GetVariableIndex(id), 0, source.PointCount);
                        for (int pointCounter = 1; pointCounter < pointCount; pointCounter++) {
                            // Copies backup data into destination, leaves modified since data when not in backup alone, if point count matches
                            SetValue(id, pointCounter, (changeLength || flags[pointCounter - 1].ModifiedSinceCreation)? double.NaN : columnValues[pointCounter - 1], FromExperiment.Yes);
                        }
                    } else {
                        // Check if column got removed, then coming back (last DataColumn value should have been 'NaN' when removed)
                        if (!_data[i].Active) {
                            // A column found inactive is reactivated and refilled from the backup
                            // with the same one-point offset.
                            _data[i].Active = true;
                            for (int pointCounter = 1; pointCounter < pointCount; pointCounter++) {
                                SetValue(id, pointCounter, source.GetDouble(id, pointCounter - 1), FromExperiment.Yes);
                            }
                        }
                    }
                }
            }
        }


        internal void ResetToCalculated(List<Guid> stored) {
            for (int i = 0; i < _data.Count; ++i) {
                Guid id = _data[i].VariableId;
                if (!stored.Contains(id)) {
                    // Non-calculated, user-visible columns absent from the stored list become
                    // calculated and not stored with the file. Hidden columns keep their state.
                    if (!_data[i].Calculated) {
                        if (!_data[i].HiddenFromUser) {
                            _data[i].Calculated = true;
                            _data[i].StoredWithFile = false;
                        }
                    }
                }
            }
        }


        #endregion

        #region Serialization Support
        public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o) {
            lock (_key) {
                FastSerializationReadHelper2 readHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
                byte thisVersion;
                int standardLength;
                // Content is read only when the helper accepts the header. thisVersion tells which
                // trailing fields the data holds.
                bool okToRead = readHelper.PreRead(out thisVersion, out standardLength);
                if (okToRead) {
                    FastReadContent(reader, log, thisVersion, o);
                    readHelper.PostRead();
                }
                return okToRead;
            }
        }

        public void FastWrite(BinaryWriter writer, object o) {
            lock (_key) {
                FastSerializationWriteHelper2 writeHelper = new FastSerializationWriteHelper2(ObjectTypeId, Version, writer);
                writeHelper.PreWrite();
                FastWriteContent(writer, o);
                writeHelper.PostWrite();
            }
        }

        private void FastWriteContent(BinaryWriter writer, object o) {
            // Field order must match FastReadContent exactly: id, zone id, column count and
            // columns, point flags, comments, attachments, then the three booleans.
            writer.Write(_id.ToByteArray());
            writer.Write(_zoneId.ToByteArray());
            int variableCount = VariableCount;
            // The full column count is always written. Columns left out of a selection are still
            // written, but with "no" as their store state.
            writer.Write(variableCount);
            for (int varIndex = 0; varIndex < variableCount; varIndex++) {
                string storeValuesState = _data[varIndex].StoredWithFile ? "yes" : "no";
                // If we are writing a selection of saved columns only, suppress writing values of columns we're not interested in
                if (o is List<Guid>) {
                    List<Guid> selection = o as List<Guid>;
                    if (!(selection.Contains(_data[varIndex].VariableId))) {
                        storeValuesState = "no";
                    }
                }
                _data[varIndex].FastWrite(writer, storeValuesState);
            }
            _pointFlags.FastWrite(writer, o);
            _pointComments.FastWrite(writer, o);
            _pointAttachments.FastWrite(writer, o);
            writer.Write(_calculatorActive);
            writer.Write(_suppressFlags);
            writer.Write(_calculationsSuspended);
            // Passing DoNotClearModifiedFlagsDuringWrite as o skips the flag clearing step.
            if (!(o is string && ((string)o) == DoNotClearModifiedFlagsDuringWrite)) {
                ClearAllModifiedFlags(false);
            }
            // Now the file is saved, we're not dirty anymore 
            if (_dirty) {
                // Any fast write clears the dirty flag, including a write of a selection only, and
                // no zone event is raised for the change back to clean.
                _dirty = false;
            }
        }

        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o) {
            // Clear existing stuff
            Clear();
            // Reads the fields in the order FastWriteContent wrote them.
            _id = new Guid(reader.ReadBytes(16));
            _zoneId = new Guid(reader.ReadBytes(16));
            int variableCount = reader.ReadInt32();
            for (int varIndex = 0; varIndex < variableCount; varIndex++) {
                ResultsColumn column = new ResultsColumn(_zone);
                // Columns whose read returns false are dropped, so VariableCount can end up below
                // the count stored in the data.
                if (column.FastRead(reader, log, o)) _data.Add(column);
            }
            // The map is rebuilt once all columns are in place, before the point lists are read.
            RebuildVariableMap();
            _pointFlags.FastRead(reader, log, o);
            _pointComments.FastRead(reader, log, o);
            _pointAttachments.FastRead(reader, log, o);
            // The field is set directly, so the calculator is not initialized here. The next time
            // CalculatorActive is set to true, the setter does that.
            _calculatorActive = reader.ReadBoolean();
            // Version 3 added the suppress flag. Data written with an older version leaves the
            // current value in place.
            if (thisVersion >= 3) {
                _suppressFlags = reader.ReadBoolean();
            }
            // Backup files don't bother storing the calculation state  
            _calculationsSuspended = false;
            // Version 4 added the suspension state, so older data reads as not suspended.
            if (thisVersion >= 4) {
                _calculationsSuspended = reader.ReadBoolean();
            }
            // The bookmark count is rebuilt from the point flags just loaded, since it is not
            // stored.
            CacheBookmarkCount();
            _events.Changed(new ReloadedEventArgs());
        }

        private short ObjectTypeId {
            get {
                // The read and write helpers both receive this id together with Version.
                return 8452;
            }
        }

        private byte Version {
            get {
                // 1 -> 2 :  Optimized performance issue
                // 2 -> 3 :  Added SuppressFlags for interpolation support
                // 3 -> 4 :  Added _calculationsSuspended
                return 4;
            }
        }
        #endregion

        #region ICloneable Members
        /// <summary>
        /// Makes a deep copy of this object
        /// </summary>
        /// <returns>Deep copy of this object</returns>
        public object Clone() {
            ResultsMatrix clone = new ResultsMatrix();
            // The clone has no zone, and so no calculator, until SetOwningZone is called. It keeps
            // the new Id from its constructor.
            clone.CopyFrom(this);
            return clone;

        }
        #endregion

        #region ITransactionable
        public int StartTransaction() {
            // Transactions go through the shared manager, whose start and end events switch event
            // batching on this matrix.
            return _transactionManager.StartTransaction();
        }

        public int StartTransaction(bool exceptionOnTimeout, int milliSeconds) {
            return _transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds);
        }
        
        public int EndTransaction() {
            return _transactionManager.EndTransaction();
        }
        #endregion

        #region IGraphTextItem Getters
        public List<Guid> AvailableGraphLegendIds {
            get {
                lock (_key) {
                    CalculatorActive = true;
                    return _calculator.AvailableGraphLegendIds;
                }
            }
        }

        public Scalar GetGraphTextItem(Guid scalarId) {
            lock (_key) {
                if (CalculatorPresent) {
                    CalculatorActive = true;
                    return _calculator.GetGraphTextItem(scalarId);
                } else {
                    return new Scalar(ScalarIds.GenericString);
                }
            }
        }

        public List<Scalar> GetGraphTextItems(List<Guid> scalarIds) {
            lock (_key) {
                if (CalculatorPresent) {
                    CalculatorActive = true;
                    return _calculator.GetGraphTextItems(scalarIds);
                } else {
                    return new List<Scalar>();
                }
            }
        }

        public List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool) {
            lock (_key) {
                if (CalculatorPresent) {
                    CalculatorActive = true;
                    return _calculator.GetGraphTextItemScalarIds(scalarId, scalarPool);
                } else {
                    return new List<Guid>();
                }
            }
        }

        public List<GraphTextItem> GetInformationTextItems() {
            lock (_key) {
                if (CalculatorPresent) {
                    CalculatorActive = true;
                    return _calculator.GetInformationTextItems();
                } else {
                    return new List<GraphTextItem>();
                }
            }
        }
        #endregion

        #region IDisposable
        public void Dispose() {
            // Dispose of unmanaged resources.
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }

        public void Dispose(bool isDisposing) {
            // Repeated calls do nothing.
            if (_alreadyDisposed) { return; }
            if (isDisposing) {
                if (_calculator != null) {
                    // The calculator is released and activation cleared together.
                    _calculator.Dispose();
                    _calculatorActive = false;
                    _calculator = null;
                }
                if (_transactionManager != null) {
                    // The handlers are removed so the transaction manager, which other matrices
                    // may share, no longer refers to this matrix.
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }
            }
            _alreadyDisposed = true;
        }
        #endregion
    }
}
