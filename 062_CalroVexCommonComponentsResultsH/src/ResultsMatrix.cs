#region Using directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using Immutable2;
using Functions = CalroVex.Common.General.EAVDataFormat.Functions;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.Properties;
using CalroVex.Common.ResultsHandler;
using LegacyTriFileFormat = CalroVex.Common.LegacyTriFileFormat;
#endregion

#pragma warning disable 329
namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// The results matrix is simply a set of columns.  It is implemented as a vertically (EAV) stacked
	/// matrix of columns.
	/// </summary>
	public sealed class ResultsMatrix : IResultsMatrix, IResultsMatrixDataRead, IResultsMatrixDataWrite, IResultsMatrixDataReadWrite,
		IResultsMatrixComments, IResultsMatrixAttachments, IResultsMatrixBookmarks, IResultsMatrixDataReadWriteEx, IResultsMatrixToDo,
		ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable, ITransactionable, IDisposable, IGraphLegendAndTextItems,
		IEnumerable<IResultsColumn>, IPlottingDataSource
	{
		#region Constants
		/// <summary>
		/// 111 is 64 + 32 + 8 + 4 + 2 + 1: Unstored, Stored, VisibleToUser, Extended, Standard and
		/// Available. That is every GetVariablesFlags bit except NotVisibleToUser (16).
		/// </summary>
		public const int CommonUserFacingVariablesExportFlags = 111;
		/// <summary>
		/// Passed as the write context, this exact string skips the modified-flag step at the end
		/// of FastWriteContent.
		/// </summary>
		public const string DoNotClearModifiedFlagsDuringWrite = "DoNotClearModifiedFlagsDuringWrite";
		public const int MaximumMatrixPoints = 10000000;
		#endregion

		#region Private variables
		private Guid _id;
        /// <summary>
        /// One column per variable. Every column holds the same number of points, and PointCount is
        /// read from column 0.
        /// </summary>
        private ResultsColumnList _data = new ResultsColumnList();
        /// <summary>
        /// One entry per point, kept the same length as the columns by InsertPoint and RemovePoint.
        /// </summary>
        private ResultsPointFlagsList _pointFlags = new ResultsPointFlagsList();
        private readonly ResultsPointComments _pointComments = new ResultsPointComments();
        private readonly ResultsPointAttachments _pointAttachments = new ResultsPointAttachments();

        /// <summary>
        /// The lock object for all members. It is replaced by the transaction manager's key
        /// whenever a manager is assigned, so other code should not keep its own reference to it.
        /// </summary>
        private object _key = new object();
        private IResultsZone _zone;
		/// <summary>
		/// Saved and loaded with the file; SetOwningZone does not change it.
		/// </summary>
		private Guid _zoneId;

        /// <summary>
        /// Maps each variable ID to its column index in _data. It must be rebuilt whenever columns
        /// are removed or the column order changes.
        /// </summary>
        private readonly Dictionary<Guid, int> _variableMap = new Dictionary<Guid, int>();

		private readonly TransactedEventsManager _events;
		private ITransactionManager _transactionManager;

		private ResultsMatrixCalculator _calculator;
		private bool _calculatorActive;
        /// <summary>
        /// Set by RegisterDirty; in this class only a write clears it.
        /// </summary>
        private bool _dirty;
		/// <summary>
		/// While set, RegisterValueModified records no modified flags.
		/// </summary>
		private bool _suppressFlags;
		/// <summary>
		/// Cached number of bookmarked points. RemovePoint and SetPointBookmarked keep it in step,
		/// and CacheBookmarkCount rebuilds it after a load.
		/// </summary>
		private int _bookmarkCount;
        /// <summary>
        /// Kept here as well as in the calculator, so SetOwningZone can hand it to a calculator
        /// created later.
        /// </summary>
        private bool _calculationsSuspended = false;
        /// <summary>
        /// Once set, InsertPoint inserts nothing and returns false; nothing in this class resets
        /// it.
        /// </summary>
        private bool _outOfMemoryOccurred;
        /// <summary>
        /// Makes Dispose run its cleanup only once per instance.
        /// </summary>
        private bool _alreadyDisposed;
		#endregion

		#region Constructors
		public ResultsMatrix()
		{
			// Every new matrix gets its own id; CopyFrom does not change it.
			_id = Guid.NewGuid();
			_events = new TransactedEventsManager(this, new ResultsMatrixTransactedEventsMerger());
			// Assigned through the property, not the field, so the start and end hooks are made
			// and _key is replaced by the manager's key before any other member takes the lock.
			TransactionManager = new TransactionManager();
		}

		public ResultsMatrix(ResultsMatrix source) : this()
		{
			// CopyFrom copies columns and point data but not the zone, so the copy has no
			// calculator until SetOwningZone is called.
			CopyFrom(source);
		}
		#endregion

		#region Properties
		#region <General>
		/// <summary>
		/// Gets the resultsMatrix id
		/// </summary>
		public Guid Id
		{
			get
			{
				lock (_key)
				{
					return _id;
				}
			}
		}

        /// <summary>
        /// Gets/Sets the number of points in the matrix
        /// </summary>
        public int PointCount
        {
            get
            {
                lock (_key)
                {
                    // Point count is taken from column 0, which is valid because all columns are
                    // kept the same length. With no columns it is 0.
                    return _data.Count > 0 ? _data[0].Count : 0;
                }
            }

            set
            {
                lock (_key)
                {
                    CheckParameter.ForMinimum(value, 0);

                    // With no columns there are no points to grow or shrink, so the new value is
                    // ignored.
                    if (VariableCount > 0)
                    {
                        int currentSize = _data[0].Count;
                        if (value > currentSize)
                        {
                            // Growing appends at the end; for example, going from 10 to 13 inserts
                            // points 10 to 12 with default values.
                            InsertPoint(currentSize, value - currentSize);
                        }
                        else if (value < currentSize)
                        {
                            // Shrinking drops the tail; for example, going from 10 to 7 removes
                            // points 7 to 9 along with their flags, comments and attachments.
                            RemovePoint(value, currentSize - value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets/Gets capacity
        /// </summary>
        public int Capacity
        {
            get
            {
                lock (_key)
                {
                    return VariableCount > 0 ? _data[0].Capacity : 0;
                }
            }

            set
            {
                lock (_key)
                {
                    CheckParameter.ForMinimum(value, 0);

                    if (VariableCount > 0)
                    {
                        // Every column gets the same capacity; with no columns the value is
                        // ignored.
                        foreach (ResultsColumn column in _data)
                        {
                            column.Capacity = value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the number of variables in the matrix
        /// </summary>
        public int VariableCount
        {
            get
            {
                lock (_key)
                {
                    return _data.Count;
                }
            }
        }

        /// <summary>
        /// Get's the variable for a specified column index.
        /// </summary>
        /// <param name="index">The index of the variable</param>
        /// <returns>The resultsColumn for the selected index</returns>
        public ResultsColumn this[int index]
        {
            get
            {
                lock (_key)
                {
                    return _data[index]; 
                }
            }
        }

        /// <summary>
        /// Gets the results zone for this matrix
        /// </summary>
        public IResultsZone Zone
        {
            get
            {
                // Null until SetOwningZone is called, for example on a clone.
                return _zone;
            }
        }

        /// <summary>
        /// Gets the results file for this matrix
        /// </summary>
        public IResultsFile File
        {
            get
            {
                // Null when the matrix has no zone.
                return _zone?.File;
            }
        }
        #endregion

		#region <Calculations>
        /// <summary>
        /// Gets flag indicating if the calculator is present
        /// </summary>
        public bool CalculatorPresent
        {
            get
            {
                lock (_key)
                {
                    return _calculator != null;
                }
            }
        }

		/// <summary>
		/// Gets/Sets a flag indicating the active state of the calculator instance.  When this 
		/// state is active, all calculations will be performed as data is set to the matrix.
		/// </summary>
		public bool CalculatorActive
		{
			get
			{
                lock(_key)
				{
                    return _calculatorActive;
				}
			}
			set
			{
				// Activating with no calculator records only the state. SetOwningZone later sees
				// the flag and initializes the calculator it creates.
				lock(_key)
				{
					if(value == true)
					{
						// Activating the calculator
						if(_calculator != null)
						{
							// We're not already activated, so do so now.
							if (_calculator.CalculationsInitialized == false)
							{
								_calculator.InitializeCalculations();
							}
						}

						// Save the active state
						_calculatorActive = true;
					}
					else
					{
						// Deactivating the calculator, save the active state
						_calculatorActive = false;
					}
				}
			}
		}

        /// <summary>
        /// Gets a reference to the matrix calculator
        /// </summary>
        public IResultsMatrixCalculator Calculator
        {
            get
            {
                return(_calculator);
            }
        }

		#endregion

		#region <Internal>
		/// <summary>
		/// Set this flag to on to prevent recording of modified flags.  This is useful for example
		/// on initialization.
		/// </summary>
		public bool SuppressFlags
		{
			set
			{
                lock (_key)
				{
					_suppressFlags = value;
				}
			}
		}

        public bool CalculationsSuspended
        {
            get
            {
                return(_calculationsSuspended);
            }
            set
            {
                // Stored as well as forwarded, so a calculator created later in SetOwningZone gets
                // the same setting.
                _calculationsSuspended = value;
                if (_calculator != null)
                {
                    _calculator.CalculationsSuspended = value;
                }
            }
        }

        public TransactedEventsManager Events
        {
            get
            {
                return (_events);
            }
        }
		#endregion
		#endregion

		#region Methods
		#region <General>
		/// <summary>
		/// Gets the default graph variables available for this matrix, based on its type.
		/// </summary>
		/// <returns> GraphAxisDefaultsCollection containing the default variable assigned to each axis. </returns>
		public GraphAxisDefaultsCollection GetDefaultGraphVariables()
		{
			// The calculator's defaults are converted in place into the IDs this matrix actually
			// holds.
			lock (_key)
			{
                GraphAxisDefaultsCollection defaults = null;
				// Without a calculator, or with an empty default set, the fallback below uses
				// column order instead.
				if (_calculator != null)
				{
					// Pick up the matrix variables to use to convert between IDs.
                    List<Guid> variables = GetVariables();

					defaults = _calculator.DefaultGraphVariables;

					// Convert the default graph variables into matrix variables.
					for (int i = 0; i < defaults.Count; i++)
					{
						for (int j = 0; j < defaults[i].Variables.Count; j++)
						{
							// Each default ID is replaced by its equivalent among the matrix
							// variables.
							defaults[i].Variables[j] = VariablesManager.Instance.GetEquivalent(defaults[i].Variables[j], variables);
						}
					}
				}

				// If we still don't have the defaults because the matrix
				// type is invalid, return something that is semi-usable.
				if (defaults == null || defaults.Count == 0)
				{
					// Create the highest priority items
					defaults = new GraphAxisDefaultsCollection();

					// Add variables to the graph default structure if there is some data in the results matrix.
					if (_data.Count > 0)
					{
						// Add up to the first five variables in the results file
						int length = Math.Min(VariableCount - 1, 4);		// Variable 0 is always the value of the x axis
						// Column 0 goes on axis 0, and up to four further columns go on axes 2 to
						// 5, leaving axis 1 empty. For example, six columns put columns 1 to 4 on
						// axes 2 to 5 and leave column 5 out; a single column fills axis 0 only.
						defaults.AddVariable(0, _data[0].VariableId);
						for(int i = 0; i < length; i++)
						{
							defaults.AddVariable( 2 + i, _data[i + 1].VariableId);	 //(2 + i) is used to skip Axis 1 as variable 0 is added there
						}
					}
				}

				// Done, return the defaults
				return (defaults);
			}
		}

        /// <summary>
        /// Gets the default set of spreadsheet variables to display
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetDefaultSpreadsheetVariables()
        {
			lock (_key)
			{
                List<Guid> variables;
				// Only an active calculator decides the spreadsheet defaults; an inactive one is
				// ignored.
				if (_calculatorActive == true)
				{
					// Pick up the matrix variables to use to convert between IDs.
                    List<Guid> variablesToCheck = GetVariables();

                    // Check through the calculator variables, ensuring that what it returns is equivalent to what the matrix contains
                    variables = _calculator.DefaultSpreadsheetVariables;
					for (int i = 0; i < variables.Count; i++)
					{
						// Two calculator IDs can map to the same matrix variable, which is why
						// Distinct is applied after this loop.
						variables[i] = VariablesManager.Instance.GetEquivalent(variables[i], variablesToCheck);
					}
                    // We've fixed the default variables, but potentially to the same value twice... fix it
                    variables = variables.Distinct().ToList();
                }
				else
				{
                    // With the calculator inactive, every column counts as standard. This returns
                    // the visible, non-calculated columns, stored or not, except any that a
                    // present calculator marks as suppressed.
                    variables = GetVariables((Int32)(GetVariablesFlags.Standard | GetVariablesFlags.VisibleToUser | GetVariablesFlags.Stored | GetVariablesFlags.Unstored));
				}
                return (variables);
			}
        }

        /// <summary>
        /// Gets the default axis scaling type for a given variable in the result data.
        /// </summary>
        /// <param name="variableId"> The variable ID. </param>
        /// <param name="isDerivedVariable"> If true, this is a derivative graph, otherwise it is not. </param>
        /// <returns>AxisScaleTypes</returns>
        public AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable)
        {
			lock (_key)
			{
				// The calculator is consulted only while active; otherwise every axis defaults to
				// linear.
				if (_calculatorActive == true)
				{
					// Ask calculator
					return (_calculator.GetDefaultAxisScaleType(variableId, isDerivedVariable));
				}

				return (AxisScaleTypes.Linear);
			}
        }

        /// <summary>
        /// Adds default variables to the matrix.
        /// </summary>
        public void AddDefaultVariables()
        {
            // Requires a calculator, which SetOwningZone creates; activating it first makes sure
            // its calculations are initialized.
            lock (_key)
            {
                CalculatorActive = true;
                _calculator.AddDefaultVariables();
            }
        }

        /// <summary>
        /// Adds all calculable standard and extended variables to the matrix.
        /// </summary>
        public void AddAvailableCalculatedVariables()
        {
            // Requires a calculator; activating it first makes sure its calculations are
            // initialized.
            lock (_key)
            {
                CalculatorActive = true;
                _calculator.AddAvailableCalculatedVariables();
            }
        }

        /// <summary>
        /// Removes calculated columns that are not saved with the file and that the calculator can
        /// no longer produce. Columns stored with the file keep their data. The change event is
        /// raised even when nothing was removed.
        /// </summary>
        internal void RemoveInvalidCalculatedVariables()
        {
            lock (_key)
            {
                CalculatorActive = true;

                List<ValueStorageType> storage;

                var validIds = _calculator.GetAvailableCalculatedVariables(out storage);

                List<Guid> removedIds = new List<Guid>();

                int count = VariableCount;

                // Walks backwards, so each removal leaves the columns still to visit at their
                // indexes.
                for (int i = count - 1; i >= 0; i--)
                {
                    if (_data[i].Calculated && !_data[i].StoredWithFile)
                    {
                        if (!validIds.Contains(_data[i].VariableId))
                        {
                            removedIds.Add(_data[i].VariableId);
                            _data.RemoveAt(i);
                        }
                    }
                }
                // Rebuilt once after all removals, because every later column shifts down.
                RebuildVariableMap();

                _events.Changed(new RemovedVariablesEventArgs(removedIds));
            }
        }

        /// <summary>
        /// Adds the fundamental variables to the matrix so that a calculator model (if any) may perform its best.
        /// </summary>
        public void AddStandardFundamentalVariables()
        {
            lock (_key)
            {
                // Requires a calculator; activating it first makes sure its calculations are
                // initialized.
                CalculatorActive = true;
                _calculator.AddStandardFundamentalVariables();
            }
        }

        /// <summary>
        /// Adds the fundamental, base, and relative to original variables to the matrix so that a calculator model (if any) may perform its best.
        /// </summary>
        public void AddExtendedFundamentalVariables()
        {
            lock (_key)
            {
                // Requires a calculator; activating it first makes sure its calculations are
                // initialized.
                CalculatorActive = true;
                _calculator.AddExtendedFundamentalVariables();
            }
        }

        /// <summary>
        /// Checks if the matrix has standard variables available for normalization
        /// </summary>
        public bool CanCalculateNormalizedVariables
        {
            get
            {
                lock (_key)
                {
                    return _calculator != null && _calculator.CanCalculateNormalizedVariables;
                }
            }
        }

        public bool SupportsDualXAxis
        {
            get
            {
                lock (_key)
                {
                    return _calculator != null && _calculator.SupportsDualXAxis;
                }
            }
        }

        /// <summary>
        /// Gets a list of the default standard variables
        /// </summary>
        public List<Guid> DefaultStandardVariables
        {
            get
            {
                lock (_key)
                {
                    return _calculator != null ? _calculator.DefaultStandardVariables : new List<Guid>();
                }
            }
        }

		/// <summary>
		/// Clears the results matrix
		/// </summary>
		private void Clear()
		{
			// Clearing the columns makes PointCount 0, so CheckForMatrixCleared also drops the
			// point flags, comments and attachments.
			lock (_key)
			{
				_data.Clear();

                _variableMap.Clear();

                CheckForMatrixCleared();

				// No points are left, so no bookmarks are left either.
				_bookmarkCount = 0;
            }
		}
		#endregion

		#region <Variables>
		/// <summary>
		/// Gets the variable for a specified column index.
		/// </summary>
		/// <param name="index">The index of the variable.</param>
		/// <returns></returns>
		public Guid GetVariable(int index)
        {
			lock (_key)
			{
				// Throws for an index outside 0 to VariableCount - 1.
				CheckIndexParameter(index);

				return (_data[index].VariableId);
			}
        }

        /// <summary>
        /// Gets a list of all of the variables in the matrix.
        /// </summary>
        /// <returns></returns>
        public List<Guid> GetVariables()
        {
			lock (_key)
			{
				List<Guid> order = new List<Guid>();

				// Returns the IDs in column order, so list position i matches column index i.
				for (int i = 0; i < VariableCount; i++)
				{
					order.Add(_data[i].VariableId);
				}
        
				return (order);
            }
        }

        /// <summary>
        /// Gets the variables of the matrix columns, in column order, that match the given
        /// criteria: data or calculated, numeric or attribute, each pair read as either of the
        /// flags given (no flag of a pair: either); IsStored, only columns stored with the file;
        /// LimsExportColumn, only columns visible to the user. Suppressed engineering variables
        /// are left out unless dontSuppressEngineering is set.
        /// </summary>
        public List<Guid> GetVariables(ResultsVariableCriteria criteria, Boolean dontSuppressEngineering = false)
        {
            lock (_key)
            {
                List<Guid> order = new List<Guid>();
                for (int i = 0; i < VariableCount; i++)
                {
                    ResultsColumn column = _data[i];
                    bool matches =
                        ((criteria & (ResultsVariableCriteria.IsData | ResultsVariableCriteria.IsCalculated)) == 0
                            || ((criteria & ResultsVariableCriteria.IsData) != 0 && !column.Calculated)
                            || ((criteria & ResultsVariableCriteria.IsCalculated) != 0 && column.Calculated))
                        && ((criteria & ResultsVariableCriteria.IsStored) == 0 || column.StoredWithFile)
                        && ((criteria & (ResultsVariableCriteria.IsAttribute | ResultsVariableCriteria.IsNumeric)) == 0
                            || ((criteria & ResultsVariableCriteria.IsAttribute) != 0 && !column.IsNumeric)
                            || ((criteria & ResultsVariableCriteria.IsNumeric) != 0 && column.IsNumeric))
                        && ((criteria & ResultsVariableCriteria.LimsExportColumn) == 0 || column.VisibleToUser);
                    if (matches && (dontSuppressEngineering || _calculator == null || !_calculator.IsSuppressedEngineeringVariable(column.VariableId)))
                    {
                        order.Add(column.VariableId);
                    }
                }
                return order;
            }
        }

        /// <summary>
        /// Gets a list of all of the variables in the matrix that match the <see cref="GetVariablesFlags"/> 
        /// given. Use a combination of the <see cref="GetVariablesFlags"/> enumerator flags to mark 
        /// specific varibles to return.
        /// </summary>
        /// <param name="flags">Combination of the <see cref="GetVariablesFlags"/> enumerator flags to specify the types of variables to return.</param>
        /// <param name="dontSuppressEngineering">Disables suppressed engineering variable checks.</param>
        /// <returns>List of variable IDs from the matrix that match the criteria given in the flags.</returns>
        public List<Guid> GetVariables(Int32 flags, Boolean dontSuppressEngineering = false)
        {
            // A column is returned only if it passes all three tests: visibility, standard versus
            // extended, and stored versus unstored, each checked against its pair of flags. If
            // neither flag of a pair is set, every column fails that test. Columns that are
            // already calculated are skipped here and are only offered through Available.
            // Available adds calculator variables and user-defined variables, each at most once.
            lock (_key)
            {
                bool includeAvailable = (flags & (Int32)GetVariablesFlags.Available) > 0;
                bool includeStandard = (flags & (Int32)GetVariablesFlags.Standard) > 0;
                bool includeExtended = (flags & (Int32)GetVariablesFlags.Extended) > 0;
                bool includeVisibleToUser = (flags & (Int32)GetVariablesFlags.VisibleToUser) > 0;
                bool includeNotVisibleToUser = (flags & (Int32)GetVariablesFlags.NotVisibleToUser) > 0;
                bool includeStored = (flags & (Int32)GetVariablesFlags.Stored) > 0;
                bool includeUnstored = (flags & (Int32)GetVariablesFlags.Unstored) > 0;

                List<Guid> order = new List<Guid>();

                // If the calculator is excpected but didn't get created,
                // then a runtime error has occurred. Return what we currently
                // do have from the matrix.
                if (_calculatorActive == true && _calculator == null)
                {
                    // An active flag with no calculator yields an empty list.
                    return order;
                }

                // Collect the stored variables in the matrix.
                List<Guid> cachedIds = GetVariables();
                Int32 cachedIdsCount = cachedIds.Count;
                for (Int32 i = 0; i < cachedIdsCount; i++)
                {
                    bool isStored = _data[i].StoredWithFile;
                    bool isVisibleToUser = _data[i].VisibleToUser;
                    // With the calculator inactive, every column counts as standard.
                    bool isStandard = _calculatorActive == false || _calculator.IsStandardVariable(_data[i].VariableId);

                    // Check based on flag settings.
                    if (((isVisibleToUser && includeVisibleToUser) || (!isVisibleToUser && includeNotVisibleToUser))
                        && ((isStandard && includeStandard) || (!isStandard && includeExtended))
                        && ((isStored && includeStored) || (!isStored && includeUnstored)))
                    {
                        // Eliminate calculated variables already in the matrix.
                        if (_data[i].Calculated == false)
                        {
                            // Add it in if we haven't, or if we are not required to check for suppression of engineering variables, or if it's not suppressed 
                            // If it IS suppressed, then we don't want to add it in if we HAVE a calculator!
                            if (dontSuppressEngineering || _calculator == null || !_calculator.IsSuppressedEngineeringVariable(_data[i].VariableId))
                            {
                                // A present calculator can suppress an engineering variable unless
                                // dontSuppressEngineering is set; with no calculator nothing is
                                // suppressed.
                                order.Add(_data[i].VariableId);
                            }
                        }
                    }
                }

                // If requested, add all the calculated variables supported by the calculator, 
                // ones that are not already in the matrix.
                if (includeAvailable == true && _calculatorActive == true)
                {
                    List<ValueStorageType> storageTypes;
                    // Adds calculated variables the calculator can produce that were not already
                    // added in the first pass.
                    List<Guid> calculatedIds = _calculator.GetAvailableCalculatedVariables(out storageTypes);
                    foreach (Guid id in calculatedIds)
                    {
                        if (!order.Contains(id))
                        {
                            // Need to consider calculated variables that are in the matrix as well.
                            Int32 foundIndex;
                            // A calculated variable that already has a column is offered only if
                            // that column is visible and its variable is not suppressed.
                            bool foundInMatrix = ContainsVariable(id, out foundIndex);

                            // Filter based on hidden/visible
                            bool isVisibilityCorrect = !foundInMatrix || _data[foundIndex].VisibleToUser;

                            // Is it a standard variable, yes/no
                            bool isStandardVariable = _calculator.IsStandardVariable(id);
                            bool isStandardVariableAndStandardFlag = (isStandardVariable && includeStandard);
                            bool isNotStandardVariableAndNonStandardFlag = (!isStandardVariable && includeExtended);

                            // Filter out variables that the flags says _not_ to inlcude based on this calculation function being system variable or not
                            if (isVisibilityCorrect && (isStandardVariableAndStandardFlag || isNotStandardVariableAndNonStandardFlag))
                            {
                                // Skip it if the matching variable already in the matrix is suppressed
                                if (foundInMatrix == false || (_calculator.IsSuppressedEngineeringVariable(_data[foundIndex].VariableId) == false))
                                {
                                    order.Add(id);
                                }
                            }
                        }
                    }
                }

                // Add all the user defined variables - ONLY for the variables.
                if (includeAvailable == true)
                {
                    // User-defined variables are added even when the calculator is inactive.
                    VariableCollection userVariables = VariablesManager.Instance.GetVariables(VariableType.UserDefined);
                    foreach (UserDefinedVariable variable in userVariables)
                    {
                        if (order.Contains(variable.Id) == false)
                        {
                            // Only add in the user defined variable if the variable is global. Any variables that
                            // are not global are added as CalculatedVariables in the results analysis reload or one which 
                            // our system has auto-calculated. 
                            if (variable.IsGlobal || ContainsVariable(variable.Id) == true)
                            {
                                // A non-global user variable appears only once a column for it
                                // exists in this matrix.
                                order.Add(variable.Id);
                            }
                        }
                    }
                }

                // Done
                return order;
            }
        }

        /// <summary>
        /// Determines if the variable supports editing.
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public bool IsVariableUserEditable(Guid variable)
        {
            lock (_key)
            {
                // With the calculator inactive, every variable is editable.
                return (_calculatorActive == false || _calculator.IsVariableUserEditable(variable));
            }
        }

        /// <summary>
        /// Determine if the variable supports editing.
        /// </summary>
        /// <param name="variableIndex"></param>
        /// <returns></returns>
        public bool IsVariableUserEditable(int variableIndex)
        {
            // The index is not range-checked here; an invalid one throws from the list.
            return(IsVariableUserEditable(_data[variableIndex].VariableId));
        }

        /// <summary>
        /// Determines if the variable is part of the standard
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        public bool IsVariableStandard(Guid variable)
        {
            lock(_key)
            {
                // With the calculator inactive, every variable counts as standard.
                return (_calculatorActive == false || _calculator.IsStandardVariable(variable));
            }
        }

        /// <summary>
        /// Gets the column index for a specified variable.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <returns></returns>
        public int GetVariableIndex(Guid variable)
        {
			lock(_key)
			{
                // Throws KeyNotFoundException for a variable that is not in the matrix;
                // ContainsVariable is the non-throwing check.
                return (_variableMap[variable]);
			}
        }

        /// <summary>
        /// Determines if a variable is in the matrix
        /// </summary>
        /// <param name="variable">The variable to check for.</param>
        /// <returns></returns>
        public bool ContainsVariable(Guid variable)
        {
            Int32 foundIndex;
            return ContainsVariable(variable, out foundIndex);
        }

        public bool ContainsVariables(List<Guid> toFind)
        {
            lock (_key)
            {
                // An empty list returns true.
                bool allContained = true;

                foreach (Guid varId in toFind)
                {
                    if (_variableMap.ContainsKey(varId) == false) 
                    {
                        allContained = false;
                    }
                }

                return (allContained);
            }
        }

        /// <summary>
        /// Determines if a variable is in the matrix.
        /// </summary>
        /// <param name="variable">The variable to check for.</param>
        /// <param name="foundIndex">index of the column within the matrix if found. -1 if not found</param>
        /// <returns></returns>
        public bool ContainsVariable(Guid variable, out Int32 foundIndex)
        {
            lock (_key)
            {
                // -1 means not found.
                foundIndex = -1;

                if (_variableMap.ContainsKey(variable))
                {
                    foundIndex = _variableMap[variable];
                }

                return (foundIndex != -1);
            }
        }

        /// <summary>
        /// Determines if a derivative variable of xVariable versus yVariable is in the matrix.
        /// </summary>
        /// <param name="yVariable">The Y variable to compare with.</param>
        /// <param name="xVariable">The X variable to compare with.</param>
        /// <param name="type">The type derivative to compare with.</param>
        /// <param name="equivalentVariable">A variable ID that may meet our needs</param>
        /// <returns>True/false based on if a derivative variable is found or not.</returns>
        public bool ContainsEquivalentDerivativeVariable(Guid yVariable, Guid xVariable, DerivativeType type, out Guid equivalentVariable)
        {
            lock (_key)
            {
                var vars = GetVariables();

                // If several columns match, the last one in column order is returned.
                equivalentVariable = Guid.Empty;

                foreach (Guid variable in vars)
                {
                    Guid foundYVariable;
                    Guid foundXVariable;
                    DerivativeType derivativeType;

                    if (VariablesManager.Instance.Derivatives.FindVariableIdsFromDerivativeVariableId(variable, out foundYVariable, out foundXVariable, out derivativeType))
                    {
                        if (yVariable == foundYVariable && xVariable == foundXVariable && type == derivativeType)
                            equivalentVariable = variable;
                    }
                }

                return (equivalentVariable != Guid.Empty);
            }
        }

        /// <summary>
        /// Converts a variable ID into a variable ID that is preferred by the matrix.  This is mostly dealing with
        /// variables that are really the same but have unique identifiers.
        /// </summary>
        /// <param name="variable"></param>
        /// <param name="hintVariable">a variable to use for matching methods</param>
        /// <returns></returns>
        public Guid PreferredEquivalentVariable(Guid variable, Guid hintVariable)
        {
            lock(_key)
            {
                // Only if the variable isn't present
                if (!ContainsVariable(variable))
                {
                    // Check if we have a calculator that can substitute for the variable
                    if (CalculatorPresent)
                    {
                        // The calculator is asked only when the variable is missing; a variable
                        // already present is returned as it is.
                        variable = _calculator.PreferredEquivalentVariable(variable, hintVariable);
                    }
                }
                return (variable);
            }
        }

        #region <Insertion and Removal>
        /// <summary>
        /// Adds a variable to the matrix.
        /// </summary>
        /// <param name="variable">The variable to add.</param>
        /// <returns>The column index of the added variable.</returns>
        public int AddVariable(Guid variable)
		{
			return (AddVariable(variable, ValueStorageType.Float));
		}

        public int AddVariable(Guid variable, ResultsColumn.DefaultValueType defaultValue)
        {
            return (AddVariable(variable, ValueStorageType.Float, ResultsColumn.IsCalculated.No, defaultValue, false));
        }

		public int AddVariable(Guid variable, ResultsColumn.IsCalculated isCalculated)
		{
			return (AddVariable(variable, ValueStorageType.Float, isCalculated, ResultsColumn.DefaultValueType.Zero, false));
		}

        /// <summary>
        /// Adds a variable to the matrix.
        /// </summary>
        /// <param name="variable">The variable to add.</param>
        /// <param name="storageType">The type of storage each point should use.</param>
        public int AddVariable(Guid variable, ValueStorageType storageType)
        {
            return (AddVariable(variable, storageType, ResultsColumn.IsCalculated.No, ResultsColumn.DefaultValueType.Zero, false));
        }

        public int AddVariable(Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated)
        {
            return (AddVariable(variable, storageType, isCalculated, ResultsColumn.DefaultValueType.Zero, false));
        }

        /// <summary>
        /// Adds a variable to the matrix and returns its column index.
        /// </summary>
        /// <param name="variable">The variable to add.</param>
        /// <param name="storageType">The type of storage each point should use.</param>
        /// <param name="isCalculated">Specify calculated yes or no.</param>
        /// <param name="defaultValue">The default value that all points should start at.</param>
        /// <param name="forceStored">Specify if variable is to be forcefully stored or not.</param>
        public int AddVariable(Guid variable, ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated, ResultsColumn.DefaultValueType defaultValue, Boolean forceStored = false)
        {
			// New columns always go at the end, so existing indexes stay valid. A duplicate ID
			// throws ArgumentException. The new column is filled with PointCount default values,
			// so all columns keep the same length.
			lock (_key)
			{
				int i = VariableCount;				// Next position to put a new variable

				// Check if the variable is already present
				if (ContainsVariable(variable))
                {
                    Console.WriteLine("VARIABLE THAT IS ALREADY ADDED TO THE MATRIX ----------------------> {0}", variable);
                    throw new ArgumentException(ExceptionResources.VariableAlreadyPresent);
				}

                // Variable is not present so we can add it
				ResultsColumn resultsColumn;
				switch (storageType)
				{
					// Doubles kept as a vector or on disk (the LS1 and ARES data), a waveform (the AR's and
					// the ARES G2's) and the LS1 peak-valley time are a double column.
					case ValueStorageType.Double:
					case ValueStorageType.DoubleVector:
					case ValueStorageType.Hdd:
					case ValueStorageType.Override:
					case ValueStorageType.Binary:
					case ValueStorageType.DisplayUnit:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.Double);
						break;
					case ValueStorageType.Float:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.Float);
						break;
					case ValueStorageType.Int:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.Int);
						break;
                    case ValueStorageType.Long:
                        resultsColumn = new ResultsColumn(variable, ValueStorageType.Long);
                        break;
					case ValueStorageType.DateTime:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.DateTime);
						break;
					case ValueStorageType.Bool:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.Bool);
						break;
					case ValueStorageType.Short:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.Short);
						break;
					case ValueStorageType.String:
						resultsColumn = new ResultsColumn(variable, ValueStorageType.String);
						break;
                    case ValueStorageType.Byte:
                        resultsColumn = new ResultsColumn(variable, ValueStorageType.Byte);
                        break;
					// Any storage type not listed above throws ArgumentException.
					default:
						throw new ArgumentException(ExceptionResources.BadStorageType);
				}

                // The default value is set before the fill below, so the filled points use it.
                resultsColumn.DefaultValue = defaultValue;

                int pointCount = PointCount;
                if (pointCount > 0)
                {
                    resultsColumn.AddDefaultValue(pointCount);
                }

				//Variable is defaulted to computed from source, if only storefrombase is marked as yes then it changes to
                //compute from source only.
                if (isCalculated == ResultsColumn.IsCalculated.Yes)
                {
                    // A calculated column is also marked as not stored with the file, unless
                    // forceStored keeps it stored.
                    resultsColumn.SetFlag(ResultsColumnUnstoredFlags.Calculated);

                    // Only worry about going back to notstoredsave when we don't force a stored variable
                    if (forceStored == false)
                    {
                        resultsColumn.SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile);
                    }
                }

                _data.Insert(i, resultsColumn);
                // The map entry is added together with the column, so lookups by ID work right
                // away.
                _variableMap.Add(variable, i);

                if (CalculatorActive)
                {
                    // The calculator is told only while it is active.
                    _calculator.VariableAdded(variable);
                }

                _events.Changed(new InsertedVariablesEventArgs(variable));
                return i;
			}
        }

        /// <summary>
        /// Removes the given variable from the matrix.
        /// </summary>
        /// <param name="index">The index of the variable to remove.</param>
        public void RemoveVariable(int index)
        {
			// Later columns shift down by one, so the whole map is rebuilt. Removing the last
			// column also clears the point data through CheckForMatrixCleared.
			lock (_key)
			{
				CheckIndexParameter(index);

                // The ID is read before the column is removed, for the event below.
                Guid variableId = GetVariable(index);
				_data.RemoveAt(index);
                RebuildVariableMap();

                _events.Changed(new RemovedVariablesEventArgs(variableId));
                CheckForMatrixCleared();
            }
        }

        /// <summary>
        /// Removes the given variable from the matrix.
        /// </summary>
        /// <param name="variable">The variable to remove.</param>
        public void RemoveVariable(Guid variable)
		{
			lock (_key)
			{
                // Throws KeyNotFoundException for a variable that is not in the matrix.
                int index = _variableMap[variable];
				RemoveVariable(index);
			}
        }

        /// <summary>
        /// Removes a collection of variables from the matrix.  The variables are not removed
        /// in any particular order, so removing many may cause problems with analyses that
        /// remain open.
        /// </summary>
        /// <param name="variables"></param>
        public void RemoveVariables(List<Guid> variables)
        {
            // Each ID must be in the matrix and appear only once in the list. Indexes are removed
            // from the highest down, so the lower ones stay valid; for example, indexes {1, 3}
            // remove 3 first and then 1.
            lock (_key)
            {
                List<Int32> indexesToRemove = new List<Int32>();

                // Pull the list of indexes to remove
                foreach (Guid variable in variables)
                {
                    // Throws KeyNotFoundException before anything is removed if an ID is missing.
                    int index = _variableMap[variable];
                    indexesToRemove.Add(index);
                }

                // Sort it ascending
                indexesToRemove.Sort();

                // loop backwards removing the values, one at a time
                for (int i = indexesToRemove.Count - 1; i >= 0; i--)
                {
                    _data.RemoveAt(indexesToRemove[i]);
                }

                // Rebuild the map of IDs to column indexes
                RebuildVariableMap();

                // One event lists all removed variables.
                _events.Changed(new RemovedVariablesEventArgs(variables));
                // Removing every column also clears the point data.
                CheckForMatrixCleared();
            }
        }

        /// <summary>
        /// Removes all variables from the matrix.
        /// </summary>
        public void RemoveAllVariables()
        {
			lock (_key)
			{
				// Unlike RemoveVariable, this raises no RemovedVariables event; only the cleared
				// event from CheckForMatrixCleared.
				Clear();
			}
        }
        #endregion

        #region <Storage / Flags>
        /// <summary>
        /// Gets the column storage type for the given variable
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <returns></returns>
        public ValueStorageType GetColumnStorageType(Guid variable)
        {
			lock (_key)
			{
                int index = _variableMap[variable];
				return (_data[index].StorageType);
			}
        }

        /// <summary>
        /// Gets the column storage type for the given variable.
        /// </summary>
        /// <param name="index">The column index to check.</param>
        /// <returns></returns>
        public ValueStorageType GetColumnStorageType(int index)
        {
			lock (_key)
			{
				CheckIndexParameter(index);
				return (_data[index].StorageType);
			}
        }

        /// <summary>
        /// Gets the default value specified for the given variable.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <returns></returns>
        public ResultsColumn.DefaultValueType GetColumnDefaultValue(Guid variable)
        {
			lock (_key)
			{
                int index = _variableMap[variable];
				return (_data[index].DefaultValue);
			}
        }

        /// <summary>
        /// Sets the column as hidden from the user (or not)
        /// </summary>
        /// <param name="variable">The variable to modify.</param>
        /// <param name="hidden">The state.</param>
        public void SetColumnHiddenFromUser(Guid variable, bool hidden)
        {
			lock (_key)
			{
                int index = _variableMap[variable];
				_data[index].HiddenFromUser = hidden;
			}
        }

        /// <summary>
        /// Get's all available column flags (both stored and unstored)
        /// </summary>
        /// <param name="index">The index of the variable to check.</param>
        /// <returns>Flags</returns>
        public ResultsColumnFlags GetColumnFlags(int index)
        {
			lock (_key)
			{
				CheckIndexParameter(index);
				return (_data[index].Flags);
			}
        }

        /// <summary>
        /// The event fires only when the flags actually change. Callers hold the lock.
        /// </summary>
        private void WriteFlagsToColumn(Int32 index, ResultsColumnFlags flags)
        {
            var changed = _data[index].Flags != flags;
            _data[index].Flags = flags;
            if (changed)
            {
                _events.Changed(new ModifiedVariableFlagsEventArgs(_data[index].VariableId, flags));
            }
        }


        /// <summary>
        /// Determines if a specific column flag is set.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="flag">The flag to check for.</param>
        /// <returns></returns>
        public bool GetColumnFlag(Guid variable, ResultsColumnStoredFlags flag)
        {
			lock (_key)
			{
                int index = _variableMap[variable];
				return (_data[index].GetFlag(flag));
			}
        }

        /// <summary>
        /// Determines if a specific column flag is set
        /// </summary>
        /// <param name="index">The variable to check.</param>
        /// <param name="flag">The flag to check for.</param>
        /// <returns></returns>
        public bool GetColumnFlag(int index, ResultsColumnStoredFlags flag)
        {
			lock (_key)
			{
				CheckIndexParameter(index);
				return (_data[index].GetFlag(flag));
			}
        }

        /// <summary>
        /// Sets a specific column flag.
        /// </summary>
        /// <param name="index">The index of the column to modify.</param>
        /// <param name="flag">The flag to set.</param>
        public void SetColumnFlag(int index, ResultsColumnStoredFlags flag)
        {
            lock (_key)
            {
                var collectedFlags = _data[index].Flags;
                // The flags are written back only when the flag is not set yet, so repeated calls
                // raise no event.
                if (!collectedFlags.GetFlag(flag))
                {
                    collectedFlags.SetFlag(flag);
                    WriteFlagsToColumn(index, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Clears a specific column flag.
        /// </summary>
        /// <param name="index">The index of the column to modify.</param>
        /// <param name="flag">The flag to clear.</param>
        internal void ClearColumnFlag(int index, ResultsColumnStoredFlags flag)
        {
            lock (_key)
            {
                var collectedFlags = _data[index].Flags;
                // The flags are written back only when the flag is set, so clearing an absent flag
                // raises no event.
                if (collectedFlags.GetFlag(flag))
                {
                    collectedFlags.ClearFlag(flag);
                    WriteFlagsToColumn(index, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Determines if a specific column flag is set.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="flag">The flag to check for.</param>
        /// <returns></returns>
        public bool GetColumnFlag(Guid variable, ResultsColumnUnstoredFlags flag)
        {
			lock (_key)
			{
                int index = _variableMap[variable];
				return (_data[index].GetFlag(flag));
			}
        }

        /// <summary>
        /// Determines if a specific column flag is set.
        /// </summary>
        /// <param name="index">The variable to check.</param>
        /// <param name="flag">The flag to check for.</param>
        /// <returns></returns>
        public bool GetColumnFlag(int index, ResultsColumnUnstoredFlags flag)
        {
			lock (_key)
			{
				CheckIndexParameter(index);
				return (_data[index].GetFlag(flag));
			}
        }

        /// <summary>
        /// Sets a specific column flag.
        /// </summary>
        /// <param name="index">The index of the column to modify.</param>
        /// <param name="flag">The flag to set.</param>
        public void SetColumnFlag(int index, ResultsColumnUnstoredFlags flag)
        {
            lock (_key)
            {
                var collectedFlags = _data[index].Flags;
                if (!collectedFlags.GetFlag(flag))
                {
                    collectedFlags.SetFlag(flag);
                    WriteFlagsToColumn(index, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Clears a specific column flag.
        /// </summary>
        /// <param name="index">The index of the column to modify.</param>
        /// <param name="flag">The flag to clear.</param>
        public void ClearColumnFlag(int index, ResultsColumnUnstoredFlags flag)
        {
            lock (_key)
            {
                var collectedFlags = _data[index].Flags;
                if (collectedFlags.GetFlag(flag))
                {
                    collectedFlags.ClearFlag(flag);
                    WriteFlagsToColumn(index, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Clears a specific column flag.
        /// </summary>
        /// <param name="index">The index of the column to modify.</param>
        /// <param name="flag">The flag to clear.</param>
        public void ClearColumnFlag(int index, int flag)
        {
            lock (_key)
            {
                // This overload range-checks the index before reading the column.
                CheckIndexParameter(index);

                var collectedFlags = _data[index].Flags;
                if (collectedFlags.GetFlag(flag))
                {
                    collectedFlags.ClearFlag(flag);
                    WriteFlagsToColumn(index, collectedFlags);
                }
            }
        }
        #endregion

        #region <Column Type Checks>
        /// <summary>
        /// Determines if a column is numeric in storage type.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <returns></returns>
        public bool IsColumnNumeric(int variableIndex)
        {
			lock (_key)
			{
				CheckIndexParameter(variableIndex);
				return (_data[variableIndex].IsNumeric);
			}
        }

        /// <summary>
        /// Determines if a column is of DateTime storage type.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <returns></returns>
        public bool IsColumnDateTime(int variableIndex)
        {
			lock (_key)
			{
				CheckIndexParameter(variableIndex);
				return (_data[variableIndex].StorageType == ValueStorageType.DateTime);
			}
        }

        /// <summary>
        /// Determines if a column is stored
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <returns></returns>
        public bool IsColumnStored(int variableIndex)
        {
            lock (_key)
            {
                return (_data[variableIndex].StoredWithFile);
            }
        }

        /// <summary>
        /// Determines if a column is numeric in storage type.
        /// </summary>
        /// <param name="variableId">The variable to check.</param>
        /// <returns></returns>
        public bool IsColumnNumeric(Guid variableId)
        {
            lock (_key)
            {
                // Pull the index
                int index;
                // Returns false for a variable that is not in the matrix instead of throwing.
                if (ContainsVariable(variableId, out index))
                {
                    return (_data[index].IsNumeric);
                }
                else
                {
                    return (false);
                }
            }
        }
        #endregion

        #region <Comments>
        /// <summary>
        /// Gets the comment list for the selected variable
        /// </summary>
        /// <param name="variableIndex">the index of the variable to check.</param>
        /// <returns></returns>
        public CommentList GetVariableComments(int variableIndex)
        {
			lock (_key)
			{
				CheckIndexParameter(variableIndex);
				return (_data[variableIndex].Comments);
			}
        }

        /// <summary>
        /// Set the comments for the selected variable
        /// </summary>
        /// <param name="variableIndex">The index of the variable to modify.</param>
        /// <param name="collection">the comment collection to set.</param>
        public void SetVariableComments(int variableIndex, CommentList collection)
        {
			lock (_key)
			{
				CheckIndexParameter(variableIndex);
				// A null list throws; an empty list clears the HasComments flag.
				CheckParameter.ForNull(collection);

				_data[variableIndex].Comments = collection;

				// The HasComments column flag follows whether the list has any entries.
				if (collection.Count > 0)
				{
					SetColumnFlag(variableIndex, ResultsColumnStoredFlags.HasComments);
				}
				else
				{
					ClearColumnFlag(variableIndex, ResultsColumnStoredFlags.HasComments);
				}

                _events.Changed(new ModifiedVariableCommentsEventArgs(_data[variableIndex].VariableId));
                RegisterDirty();
			}
        }
        #endregion

        #region <Loading & Unloading>
        /// <summary>
        /// Writes the columns and unloads them from memory
        /// </summary>
        /// <param name="writer"></param>
        internal void WriteAndUnloadColumns(BinaryWriter writer)
        {
            // Each column is written and its data cleared before the next one is written.
            // ReloadColumns must read them back with the same set and order of columns.
            using (LegacyTriFileFormatWriter epWriter = new LegacyTriFileFormatWriter(writer, true))
            {
                // Loop through, writing the column and unloading it
                int vars = VariableCount;
                for (int i = 0; i < vars; i++)
                {
                    _data[i].Write(epWriter, "yes");
                    // Only the data is cleared; the column stays in the list, so its index and map
                    // entry stay valid.
                    _data[i].Clear();
                }
            }
        }

        /// <summary>
        /// Read and reload the columns
        /// </summary>
        /// <param name="reader"></param>
        internal void ReloadColumns(BinaryReader reader)
        {
            // Reads the columns in the order WriteAndUnloadColumns wrote them. Columns must not be
            // added or removed in between.
            int vars = VariableCount;
            for (int i = 0; i < vars; i++)
            {
                _data[i].Read(reader, null, null);
            }
        }
        #endregion

        /// <summary>
        /// Inserts a column for row numbers into the matrix
        /// </summary>
        public void AddRowNumbers()
        {
            // Does nothing if the row number column already exists.
            if (!ContainsVariable(VariableConstants.RowNumber))
            {
                AddVariable(VariableConstants.RowNumber);
                UpdateRowNumbers();
            }
        }

        /// <summary>
        /// Update the row numbers
        /// </summary>
        private void UpdateRowNumbers()
        {
            // Row numbers are 1-based; for example, point 0 holds 1 and point 9 holds 10. They are
            // set as experiment values, so they do not count as user edits. Inserts and removals
            // call this, so the numbers follow point position.
            if (ContainsVariable(VariableConstants.RowNumber))
            {
                int count = PointCount;
                double[] data = new double[count]; 
                for (int i = 0; i < count; i++)
                {
                    data[i] = i + 1;
                }

                SetValues(this.GetVariableIndex(VariableConstants.RowNumber), 0, count, data, ActivateColumn.Yes, FromExperiment.Yes);
            }
        }

        /// <summary>
        /// Callers hold the lock. A duplicate ID in _data would throw ArgumentException from
        /// Dictionary.Add.
        /// </summary>
        private void RebuildVariableMap()
        {
            // reset the variable map
            _variableMap.Clear();

            // Map each variable ID to its column index
            int count = VariableCount;
            for (int i = 0; i < count; i++)
            {
                _variableMap.Add(_data[i].VariableId, i);
            }
        }

        #endregion

        #region <Column">
        /// <summary>
        /// Copy column to column
        /// </summary>
        /// <param name="fromVariable"></param>
        /// <param name="toVariables"></param>
        public void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables)
        {
            foreach (Guid v in toVariables)
            {
                // Targets not in the matrix are skipped, and nothing happens if the source is
                // missing.
                if (ContainsVariable(v) && ContainsVariable(fromVariable))
                {
                    // PointCount is read on each pass, so the loop follows the current size.
                    for (int pointNumber = 0; pointNumber < this.PointCount; pointNumber++)
                    {
                        if (_data[_variableMap[fromVariable]].IsNumeric)
                        {
                            // Values pass through float and are set as experiment values; only
                            // numeric sources are copied.
                            SetValue(v, pointNumber, this.GetFloat(fromVariable, pointNumber), FromExperiment.Yes);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Copy column to column
        /// </summary>
        /// <param name="fromVariable"></param>
        /// <param name="toVariables"></param>
        /// <param name="pointNumber"></param>
        public void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables, int pointNumber)
        {
            foreach (Guid v in toVariables)
            {
                if (ContainsVariable(v) && ContainsVariable(fromVariable))
                {
                    if (_data[_variableMap[fromVariable]].IsNumeric)
                    {
                        SetValue(v, pointNumber, this.GetFloat(fromVariable, pointNumber), FromExperiment.Yes);
                    }
                }
            }

        }


        /// <summary>
        /// Copies point (row) from source matrix to this matrix
        /// </summary>
        /// <param name="otherMatrix"></param>
        /// <param name="otherPointNumber"></param>
        /// <param name="thisPointNumber"></param>
        /// <param name="variablesToCopy"></param>
        public void CopyPointFrom(ResultsMatrix otherMatrix, Int32 otherPointNumber, Int32 thisPointNumber, System.Collections.Generic.IReadOnlyList<Guid> variablesToCopy)
        {
            // Nothing is copied to a point beyond this matrix. Every listed variable that the
            // other matrix has must also exist here, because it is looked up with the map indexer.
            // Comments and attachments are cloned, so the two matrices do not share lists. The
            // flags are copied in every case.
            lock (_key)
            {
                if (thisPointNumber < this.PointCount)
                {
                    foreach (Guid varId in variablesToCopy)
                    {
                        if (otherMatrix.ContainsVariable(varId))
                        {
                            if (_data[_variableMap[varId]].IsNumeric)
                            {
                                SetValue(varId, thisPointNumber, otherMatrix.GetFloat(varId, otherPointNumber), FromExperiment.Yes);
                            }
                        }
                    }

                    // comments
                    var comments = otherMatrix.GetPointComments(otherPointNumber);
                    // Empty comment and attachment lists are not copied, so any existing ones on
                    // the target point are kept.
                    if (comments.Count > 0)
                        SetPointComments(thisPointNumber, (CommentList)comments.Clone());

                    // attachments
                    AttachmentList attachments = otherMatrix.GetPointAttachments(otherPointNumber);
                    if (attachments.Count > 0)
                        SetPointAttachments(thisPointNumber, (AttachmentList)attachments.Clone());

                    // flags
                    ResultsPointFlags flags = otherMatrix.GetPointFlags(otherPointNumber);
                    // The flags replace the target's flags as a whole.
                    SetPointFlags(thisPointNumber, flags);
                }
            }
        }

        /// <summary>
        /// Reorders the points of every column, along with point flags, comments and attachments,
        /// by ascending value of one variable. Array.Sort on doubles places NaN before every
        /// number, so points with no value end up at the start, and the optional removal below
        /// relies on that. The variable must be in the matrix, or the map lookup throws
        /// KeyNotFoundException.
        /// </summary>
        public void Sort(Guid sortVariableId, bool removePointsWithUnknownValue = false)
        {
            lock (_key)
            {
                int count = this.PointCount;

                // Create an index list from 0 to count - 1 in the order in which the  points reside in the
                // matrix.  After the sort, these will correspond to which points are in which position after the
                // sort has put them in the correct order.
                int[] sortOrder = new Int32[count];
                for (int i = 0; i < count; i++)
                {
                    sortOrder[i] = i;
                }

                // Sort the points first by this variable, applying the indexes as the keys also
                double[] sortValues = GetDoubles(_variableMap[sortVariableId], 0, count);
                // The sort key comes from GetDoubles, so dirty values are computed by the
                // calculator before sorting. Sorting the values together with sortOrder leaves
                // sortOrder[i] holding the old index of the point now at position i. For example,
                // values {3, 1, 2} give sortOrder {1, 2, 0}.
                Array.Sort<Double, Int32>(sortValues, sortOrder);

                // put it all in an int list
                List<Int32> posList = new List<Int32>();
                for(int i = 0; i < sortOrder.GetLength(0); i++)
                {
                    posList.Add(sortOrder[i]);
                }

                // Create a whole new list of sorted data
                ResultsColumnList newData = new ResultsColumnList();
                foreach (ResultsColumn col in _data)
                {
                    // Sort the column values for each column
                    ResultsColumn sortedCol = new ResultsColumn(col, posList);
                    newData.Add(sortedCol);
                }
                // The old column list is replaced as a whole, so a reader holding the lock never
                // sees a half-sorted mix.
                _data = newData; //sorted data

                //Create a dictionary of original index as the key and new index (or value) as the value,
                //for the purposes of updating (same sorting of) the pointcomments and pointattachments dictionary
                Dictionary<int, int> pointNumberOriginalToNewMapping = new Dictionary<int, int>();
                for (int i = 0; i < count; i++)
                {
                    pointNumberOriginalToNewMapping.Add(sortOrder[i], i);
                }
                _pointComments.UpdatePointNumbers(pointNumberOriginalToNewMapping);
                _pointAttachments.UpdatePointNumbers(pointNumberOriginalToNewMapping);

                // sort the flags list in parallel
                ResultsPointFlagsList tmpList = new ResultsPointFlagsList();
                // Point flags follow the same permutation as the columns. The set of flags is
                // unchanged, so the cached bookmark count stays correct.
                for (int i = 0; i < count; i++)
                {
                    tmpList.Add(_pointFlags[sortOrder[i]]);
                }
                _pointFlags = tmpList;

                // Only the leading run of NaN is removed. For example, sorted values {NaN, NaN, 1,
                // 4} lose their first two points, while a NaN elsewhere is kept.
                if (removePointsWithUnknownValue)
            	{
            		int pt = 0;
            
            		// PointCount is read on each pass, so the loop stops at the end even when
            		// every value is NaN.
            		while (pt < this.PointCount)
            		{
            			if (Double.IsNaN(GetDouble(sortVariableId, pt)))
            				pt++;
            			else
            				break;
                    }

            		// The removal goes through RemovePoint, so the bookmark count, row numbers,
            		// comments, attachments and events stay consistent with the trimmed data.
            		if (pt > 0)
            			this.RemovePoint(0, pt);
            	}
            }
        }
        #endregion
        #region < Point" >
        #region < Get Point properties >
        /// <summary>
        /// Gets the point flags for the selected point
        /// </summary>
        /// <param name="pointNumber">the index to check.</param>
        /// <returns></returns>
        public ResultsPointFlags GetPointFlags(int pointNumber)
        {
            lock (_key)
            {
                // A point past the end returns fresh default flags instead of throwing.
                if (pointNumber >= this.PointCount)
                    return (new ResultsPointFlags());
                else
                    return (_pointFlags[pointNumber]);
            }
        }

        /// <summary>
        /// Returns an array of flags
        /// <param name="pointNumber">the index to check.</param>
        /// <param name="count">the count to check.</param>
        /// </summary>
        public ResultsPointFlags[] GetPointFlags(Int32 pointNumber, Int32 count)
        {
            lock (_key)
            {
                ResultsPointFlags[] flags = new ResultsPointFlags[count];

                // Slots past the end stay default; for example, 10 points, start 8 and count 5
                // leave the last three entries default.
                if (pointNumber + count > this.PointCount)
                {
                    Int32 actualSpace = this.PointCount - pointNumber;
                    _pointFlags.CopyTo(pointNumber, flags, 0, actualSpace);
                    return (flags);
                }
                else
                {
                    _pointFlags.CopyTo(pointNumber, flags, 0, count);
                    return (flags);
                }
            }
        }

        /// <summary>
        /// return the result of the point to check if hidden or not
        /// </summary>
        /// <param name="variableIndex">the index of the variable to check.</param>
        /// <param name="pointNumber">the index to check.</param>
        /// <param name="count">the count to check.</param>
        /// <returns> </returns>
        public bool[] GetValuesHidden(Int32 variableIndex, Int32 pointNumber, Int32 count)
        {
            lock (_key)
            {
                // Entries past the end read as not hidden.
                if (pointNumber + count > this.PointCount)
                {
                    Int32 actualSpace = this.PointCount - pointNumber;
                    bool[] newArray = new bool[count];
                    ResultsColumn results = _data[variableIndex];
                    bool[] toCopyFrom = results.GetValueHidden(pointNumber, actualSpace);
                    Array.Copy(toCopyFrom, newArray, actualSpace);
                    return (newArray);
                }
                else
                {
                    ResultsColumn results = _data[variableIndex];
                    return (results.GetValueHidden(pointNumber, count));
                }
            }
        }

        /// <summary>
        /// Sets the hidden state of a range of points of a variable, one state per point.
        /// </summary>
        /// <param name="variableIndex">the index of the variable to set.</param>
        /// <param name="pointNumber">the first point to set.</param>
        /// <param name="count">the number of points to set.</param>
        /// <param name="hidden">the hidden state for each point.</param>
        public void SetValuesHidden(int variableIndex, int pointNumber, int count, bool[] hidden)
        {
            lock (_key)
            {
                // One state per point. Points past the end are skipped, and a single event covers
                // the requested range if any point changed.
                bool changed = false;
                for (int i = 0; i < count; i++)
                {
                    int point = pointNumber + i;
                    if (point < this.PointCount)
                    {
                        if (_data[variableIndex].SetValueHidden(point, hidden[i]))
                        {
                            changed = true;
                        }
                    }
                }

                if (changed)
                {
                    _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(pointNumber, count), variableIndex));
                }
            }
        }

        /// <summary>
        /// Sets the hidden state of a range of points of a variable, one state per point.
        /// </summary>
        /// <param name="variable">the variable to set.</param>
        /// <param name="pointNumber">the first point to set.</param>
        /// <param name="count">the number of points to set.</param>
        /// <param name="hidden">the hidden state for each point.</param>
        public void SetValuesHidden(Guid variable, int pointNumber, int count, bool[] hidden)
        {
            lock (_key)
            {
                int variableIndex = _variableMap[variable];
                SetValuesHidden(variableIndex, pointNumber, count, hidden);
            }
        }
        #endregion

        #region < Set SetPointValue >
        /// <summary>
        /// Sets all of the flags for a point at once
        /// </summary>
        /// <param name="pointNumber">the point index to set.</param>
        /// <param name="flags">the flag to set.</param>
        internal void SetPointFlags(int pointNumber, ResultsPointFlags flags)
        {
            lock (_key)
            {
                // A point past the end is ignored.
                if (pointNumber >= this.PointCount)
                    return;
                WriteFlagsToPoint(pointNumber, flags);
            }
        }

        /// <summary>
        /// Sets the flags array
        /// </summary>
        /// <param name="pointNumber">The starting point number</param>
        /// <param name="count">Number of points to set</param>
        /// <param name="flags">the array of flags to iterate through.</param>
        public void SetPointFlags(int pointNumber, int count, ResultsPointFlags[] flags)
        {
            lock (_key)
            {
                for (int i = 0; i < count; i++)
                {
                    // Entries past the end are ignored one by one by the single-point overload.
                    this.SetPointFlags(pointNumber + i, flags[i]);
                }
            }
        }

        /// <summary>
        /// The event fires only when the flags differ. Callers hold the lock.
        /// </summary>
        private void WriteFlagsToPoint(Int32 pointNumber, ResultsPointFlags flags)
        {
            var changed = _pointFlags[pointNumber] != flags;
            _pointFlags[pointNumber] = flags;
            if (changed)
            {
                _events.Changed(new ModifiedPointFlagsEventArgs(new PointRange(pointNumber), flags));
            }
        }

        /// <summary>
        /// Determines if a specific flag for a point is set.
        /// </summary>
        /// <param name="pointNumber">the index of the point to check.</param>
        /// <param name="flag">the flag to check for.</param>
        /// <returns></returns>
        public bool GetPointFlag(int pointNumber, ResultsPointStoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);
                else
                    return (_pointFlags[pointNumber].GetFlag(flag));
            }
        }

        /// <summary>
        /// Sets a specific flag for a point.
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        /// <param name="flag">the flag to set.</param>
        internal void SetPointFlag(int pointNumber, ResultsPointStoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags collectedFlags = _pointFlags[pointNumber];
                if (!collectedFlags.GetFlag(flag))
                {
                    collectedFlags.SetFlag(flag);
                    WriteFlagsToPoint(pointNumber, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Clears a specific flag for a point.
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        /// <param name="flag">the flag to use.</param>
        internal void ClearPointFlag(int pointNumber, ResultsPointStoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags collectedFlags = _pointFlags[pointNumber];
                if (collectedFlags.GetFlag(flag))
                {
                    collectedFlags.ClearFlag(flag);
                    WriteFlagsToPoint(pointNumber, collectedFlags);
                }
            }
        }

        /// <summary>
        /// returns boolean for specified point number and flag
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        /// <param name="flag">the flag to use.</param>
        /// <returns></returns>
        public bool GetPointFlag(int pointNumber, ResultsPointUnstoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);

                return (_pointFlags[pointNumber].GetFlag(flag));
            }
        }

        /// <summary>
        /// Sets a specific flag for a point.
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        /// <param name="flag">the flag to set.</param>
        internal void SetPointFlag(int pointNumber, ResultsPointUnstoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags collectedFlags = _pointFlags[pointNumber];
                if (!collectedFlags.GetFlag(flag))
                {
                    collectedFlags.SetFlag(flag);
                    WriteFlagsToPoint(pointNumber, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Clears a specific flag for a point.
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        /// <param name="flag">the flag to use.</param>
        internal void ClearPointFlag(int pointNumber, ResultsPointUnstoredFlags flag)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags collectedFlags = _pointFlags[pointNumber];
                if (collectedFlags.GetFlag(flag))
                {
                    collectedFlags.ClearFlag(flag);
                    WriteFlagsToPoint(pointNumber, collectedFlags);
                }
            }
        }

        /// <summary>
        /// Sets a value point as invalid
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        public void SetPointInvalid(int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                this.SetPointFlag(pointNumber, ResultsPointStoredFlags.MarkedInvalid);
                // Marks the matrix dirty, unlike SetPointFlag alone.
                this.RegisterDirty();
            }
        }

        /// <summary>
        /// Clears value point as valid
        /// </summary>
        /// <param name="pointNumber">the index of the point to use.</param>
        public void SetPointValid(int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                this.ClearPointFlag(pointNumber, ResultsPointStoredFlags.MarkedInvalid);
                this.RegisterDirty();
            }
        }
        #endregion

        #region < removing and inserting points >
        /// <summary>
        /// Removes all points from the matrix
        /// </summary>
        public void RemoveAllPoints()
        {
            // RemovePoint throws on an empty matrix, so the count is checked first.
            if (this.PointCount > 0)
                this.RemovePoint(0, this.PointCount);
        }

        /// <summary>
        /// Removes all of the data associated with a single point.
        /// </summary>
        /// <param name="pointNumber"></param>
        public void RemovePoint(int pointNumber)
        {
            this.RemovePoint(pointNumber, 1);
        }

        /// <summary>
        /// Removes data starting at a specific point and through
        /// the given number of points.
        /// </summary>
        /// <param name="pointNumber"></param>
        /// <param name="numberToDelete"></param>
        public void RemovePoint(int pointNumber, int numberToDelete)
        {
            // Valid input is a start from 0 to PointCount - 1 and a count from 1 to PointCount -
            // start; anything else throws. An empty matrix therefore cannot be trimmed this way,
            // which is why RemoveAllPoints checks the count first.
            lock (_key)
            {
                CheckPointNumberParameter(pointNumber);
                CheckParameter.ForOutOfRange(numberToDelete, 1, this.PointCount - pointNumber);

                // Loop through all columns, telling them to remove the given number of points starting
                // with pointNumber
                foreach (ResultsColumn column in _data)
                {
                    // Every column drops the same range, which keeps all columns the same length.
                    column.RemoveRange(pointNumber, numberToDelete);
                }

                // Remove any associated point flags, attachments and comments.
                for (int iPoint = pointNumber + numberToDelete - 1; iPoint >= pointNumber; iPoint--)
                {
                    // Each removed bookmarked point lowers the cached count, so HasBookmarks stays
                    // right without a full rescan.
                    if (_pointFlags[iPoint].Bookmarked == true)
                    {
                        _bookmarkCount--;
                    }
                    // Flags are removed from the highest index down, so the indexes still to be
                    // removed do not shift under the loop.
                    _pointFlags.RemoveAt(iPoint);
                    _pointAttachments.RemoveIfPresent(iPoint);
                    _pointComments.RemoveIfPresent(iPoint);
                }
                // Comments and attachments of later points move down by the number removed, so
                // they stay attached to the same data.
                _pointAttachments.PointDeleted(pointNumber, numberToDelete);
                _pointComments.PointDeleted(pointNumber, numberToDelete);

                // Update the row number tick mark
                UpdateRowNumbers();

                // Notify subscribers that the data changed
                _events.Changed(new RemovedPointsEventArgs(new PointRange(pointNumber, numberToDelete)));
                // Removing points always marks the matrix dirty, even when it happens during a
                // sort or a shrink through PointCount.
                RegisterDirty();
            }
        }

        /// <summary>
        /// Inserts the given number of points at the selected point number
        /// </summary>
        /// <param name="pointNumber">the index to start with.</param>
        /// <param name="numberToInsert">the number of points to insert.</param>
        /// <param name="forceNaN">set the inserted numeric values to NaN.</param>
        /// <returns> </returns>
        public bool InsertPoint(int pointNumber, int numberToInsert,Boolean forceNaN = false)
        {
            // pointNumber may equal PointCount, which appends. Columns are extended first and the
            // point flags second, so there is one flag entry per point. If an OutOfMemoryException
            // occurs, the columns already extended are cut back, the user is notified, and
            // _outOfMemoryOccurred is set. Nothing in this class clears that flag, so every later
            // call returns false without inserting.
            lock (_key)
            {
                if (!_outOfMemoryOccurred)
                {
                    // Check parameters
                    CheckParameter.ForOutOfRange(pointNumber, 0, this.PointCount);
                    // At least one point must be inserted; a zero count throws.
                    CheckParameter.ForMinimum(numberToInsert, 1);

                    // Loop through all columns, telling them to 
                    // insert the given number of points starting at pointNumber.
                    int columnIndex = -1;
                    int colFlagIndex = -1;
                    int originalCount = this.PointCount;
                    try
                    {
                        for (columnIndex = 0; columnIndex < _data.Count; columnIndex++)
                        {
                            _data[columnIndex].InsertDefaultValue(pointNumber, numberToInsert);

                            // if forcing NaN, set the inserted values to `NaN` after insertion
                            if ( forceNaN && _data[columnIndex].IsNumeric)
                            {
                                for (int nanIndex = 0; nanIndex < numberToInsert; nanIndex++)
                                {
                                    _data[columnIndex].SetValue(pointNumber + nanIndex, Double.NaN);
                                }
                            }
                        }

                        // Loop through all point flags and insert as necessary
                        // (defaulted anyways)
                        ResultsPointFlags flags = new ResultsPointFlags();
                        // One default flag entry is inserted per new point. colFlagIndex counts
                        // how many went in, so a failure part-way can remove exactly those.
                        for (colFlagIndex = 0; colFlagIndex < numberToInsert; colFlagIndex++)
                        {
                            _pointFlags.Insert(pointNumber + colFlagIndex, flags);
                        }
                        // Update the row number tick mark
                        UpdateRowNumbers();

                    }
                    catch (OutOfMemoryException e)
                    {
                        var name = CalroVex.Common.ResultsHandler.Properties.Resources.TheFile;
                        String text = string.Format(CalroVex.Common.ResultsHandler.Properties.Resources.ErrorOutOfMemory, pointNumber+numberToInsert, name);
                        MainAppNotify.NotifyDialog(NotificationLevel.Exception, (UInt16)13000, text, e);
                        // The columns up to columnIndex are cut back, including the one that
                        // failed part-way.
                        for (int undoIndex = 0; undoIndex <= columnIndex && undoIndex < _data.Count; undoIndex++)
                        {
                            int added = _data[undoIndex].Count - originalCount;
                            if (added > 0)
                            {
                                _data[undoIndex].RemoveRange(pointNumber, added);
                            }
                            _data[undoIndex].RemoveUncounted(pointNumber);
                            _data[undoIndex].Capacity = pointNumber;
                        }
                        // Removes only the flag entries that were actually inserted before the
                        // failure.
                        if (colFlagIndex > 0)
                        {
                            _pointFlags.RemoveRange(pointNumber, colFlagIndex);
                        }                        
                        _outOfMemoryOccurred = true;
                    }
                    // Comments, attachments, the change event and the dirty mark are applied only
                    // after a complete insert, so a failed insert leaves them untouched.
                    if (!_outOfMemoryOccurred)
                    {
                        // Comments and attachments on points at or after pointNumber move up by
                        // numberToInsert and stay with their data.
                        _pointAttachments.PointInserted(pointNumber, numberToInsert);
                        _pointComments.PointInserted(pointNumber, numberToInsert);

                        // Notify subscribers that the data changed
                        _events.Changed(new InsertedPointsEventArgs(new PointRange(pointNumber, numberToInsert)));
                        RegisterDirty();
                    }
                }

                // true means the points were inserted; false means nothing changed, either now or
                // because of an earlier failure.
                return (!_outOfMemoryOccurred);
            }
        }

        /// <summary>
        /// Inserts a single empty capacity of points at the selected point number.
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        public bool InsertPoint(int pointNumber)
        {
            // Returns false when the insert failed, or when an earlier failure blocks further
            // inserts.
            return (InsertPoint(pointNumber, 1));
        }

        /// <summary>
        /// Adds a single empty capacity of points to the end of the matrix.
        /// </summary>
        public bool AddPoint()
        {
            // Appends one point after the last one.
            return (InsertPoint(PointCount));
        }

        /// <summary>
        /// Overloaded version of AddPoint that allows to specify point numbers to add.
        /// </summary>
        /// <param name="numberToInsert">the amount of points to add.</param>
        public bool AddPoint(int numberToInsert)
        {
            return (InsertPoint(PointCount, numberToInsert));
        }
        #endregion

        #region < Comments >
        /// <summary>
        /// Gets the point comment for the selected point
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <returns></returns>
        public CommentList GetPointComments(int pointNumber)
        {
            lock (_key)
            {
                // A point past the end returns a new empty list.
                if (pointNumber >= this.PointCount)
                    return (new CommentList());
                else
                    return (_pointComments[pointNumber]);
            }
        }

        /// <summary>
        /// Sets the point comment for the selected point.
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <param name="collection">A non-null collection. If empty, flag for the point is cleared.</param>
        public void SetPointComments(int pointNumber, CommentList collection)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                // The point range is checked before the null check, so a null list for a missing
                // point is ignored instead of throwing.
                CheckParameter.ForNull(collection);
            
                _pointComments[pointNumber] = collection;

                // The HasComments point flag follows whether the list has any entries.
                if (collection.Count > 0)
                {
                    this.SetPointFlag(pointNumber, ResultsPointStoredFlags.HasComments);
                }
                else
                {
                    this.ClearPointFlag(pointNumber, ResultsPointStoredFlags.HasComments);
                }

                _events.Changed(new ModifiedPointCommentsEventArgs(pointNumber));
                RegisterDirty();
            }
        }
        #endregion

        #region < Attachments >
        internal void BackupPointAttachments(int pointNumber)
        {
            _pointAttachments.Backup(pointNumber);
        }
        internal void BackupPointAttachmentsIfNotDone()
        {
            _pointAttachments.BackupIfNotDone();
        }
        internal void ClearPointAttachmentBackups()
        {
            _pointAttachments.ClearBackups();
        }
        internal List<Int32> RestorePointAttachments()
        {
            return _pointAttachments.RestoreAll();
        }

        /// <summary>
        /// Gets all the point attachments for the selected point.
        /// </summary>
        /// <param name="pointNumber">the selected point.</param>
        /// <returns> AttachmentList </returns>
        public AttachmentList GetPointAttachments(int pointNumber)
        {
            lock (_key)
            {
                // A point past the end returns a new empty list.
                if (pointNumber < PointCount)
                {
                    return (_pointAttachments[pointNumber]);
                }
                else
                {
                    return (new AttachmentList());
                }
            }
        }

        /// <summary>
        /// Gets all the point attachments for the selected point.
        /// </summary>
        /// <param name="pointNumber">the selected point.</param>
        /// <param name="type">the type of attachment to get.</param>
        /// <returns> AttachmentList </returns>
        public AttachmentList GetPointAttachments(int pointNumber, AttachmentType type)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (new AttachmentList());
                else
                {
                    // Returns a new list holding only the matching attachments; the stored list is
                    // not changed.
                    AttachmentList list = new AttachmentList();
                    foreach (Attachment a in _pointAttachments[pointNumber])
                    {
                        if (a.Type == type)
                        {
                            list.Add(a);
                        }
                    }
                    return (list);
                }
            }
        }

        /// <summary>
        /// Determines if the results file has attachments of the specified type.
        /// </summary>
        /// <param name="type">the type of attachment to determine.</param>
        /// <returns> </returns>
        public bool HasAttachmentsOfType(AttachmentType type)
        {
            lock (_key)
            {
                bool result = false;

                // loop through all points scanning for attachments
                int count = _pointAttachments.Count;
                for (int i = 0; i < count; i++)
                {
                    Int32 pointNumber;
                    AttachmentList list;
                    // Point attachments are visited by position in the attachment store, not by
                    // point number.
                    _pointAttachments.GetAt(i, out pointNumber, out list);

                    foreach (Attachment a in list)
                    {
                        if (a.Type == type)
                        {
                            result = true;
                            break;
                        }
                    }
                }

                return (result);
            }
        }

        /// <summary>
        /// Determines if a given point has attachments.
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <returns> </returns>
        public bool PointHasAttachments(int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);

                // Reads the HasAttachments flag, which SetPointAttachments keeps in step with the
                // list.
                return (_pointFlags[pointNumber].HasAttachments);
            }
        }

        /// <summary>
        /// Sets the attachments for the selected point
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <param name="collection">the attachment that is to be appened to the point.</param>
        public void SetPointAttachments(int pointNumber, AttachmentList collection)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                // The point range is checked before the null check.
                CheckParameter.ForNull(collection);

                _pointAttachments[pointNumber] = collection;

                // The HasAttachments point flag follows whether the list has any entries.
                if (collection.Count > 0)
                {
                    this.SetPointFlag(pointNumber, ResultsPointStoredFlags.HasAttachments);
                }
                else
                {
                    this.ClearPointFlag(pointNumber, ResultsPointStoredFlags.HasAttachments);
                }

                _events.Changed(new ModifiedPointAttachmentsEventArgs(pointNumber));
                RegisterDirty();
            }
        }

        /// <summary>
        /// Adds a collection of attachments to the selected point.
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <param name="newAttachments">non-null list of attachments. Can be empty.</param>
        public void AddPointAttachments(int pointNumber, AttachmentList newAttachments)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                CheckParameter.ForNull(newAttachments);

                // The stored list is changed in place and then set again, so the flag and the
                // event are refreshed.
                AttachmentList a = _pointAttachments[pointNumber];
                a.AddRange(newAttachments);

                SetPointAttachments(pointNumber, a);
            }
        }

        /// <summary>
        /// Adds an attachment to the selected point.
        /// </summary>
        /// <param name="pointNumber">the index to use.</param>
        /// <param name="newAttachment">non-null Attachment.</param>
        public void AddPointAttachment(int pointNumber, Attachment newAttachment)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                CheckParameter.ForNull(newAttachment);

                // The stored list is changed in place and then set again, so the flag and the
                // event are refreshed.
                AttachmentList a = _pointAttachments[pointNumber];
                a.Add(newAttachment);

                SetPointAttachments(pointNumber, a);
            }
        }
        #endregion

        #region < Bookmarks >
        /// <summary>
        /// Caches a count of the number of bookmarked points.  Call when initially loading
        /// a results file so that information is available when reading and bookmarking
        /// points.
        /// </summary>
        private void CacheBookmarkCount()
        {
            // Rebuilds the cached count from the point flags after they are loaded.
            _bookmarkCount = 0;
            int pointCount = PointCount;
            for (int i = 0; i < pointCount; i++)
            {
                if (_pointFlags[i].Bookmarked == true)
                {
                    _bookmarkCount++;
                }
            }
        }

        /// <summary>
        /// Determines if a point is invalid
        /// </summary>
        /// <param name="pointNumber">the index to check.</param>
        /// <returns></returns>
        public bool GetPointInvalid(int pointNumber)
        {
            lock (_key)
            {
                // A point past the end counts as invalid, and GetPointValid returns false for it,
                // so a missing point is never treated as usable.
                if (pointNumber >= this.PointCount)
                    return (true);

                return (_pointFlags[pointNumber].Invalid);
            }
        }

        /// <summary>
        /// Sets the specified point as either invalid or not based on which is passed in.
        /// </summary>
        /// <param name="pointNumber">The point within the matrix.</param>
        /// <param name="invalid">true/false indicating if the point is invalid or not.</param>
        public void SetPointInvalid(int pointNumber, bool invalid)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags flag = _pointFlags[pointNumber];
                flag.Invalid = invalid;
                WriteFlagsToPoint(pointNumber, flag);
            }
        }

        /// <summary>
        /// Determines if a point is valid.
        /// </summary>
        /// <param name="pointNumber">the index to check.</param>
        /// <returns></returns>
        public bool GetPointValid(int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);

                return (_pointFlags[pointNumber].Valid);
            }
        }

        /// <summary>
        /// Sets the specified point as either valid or not based on which is passed in.
        /// </summary>
        /// <param name="pointNumber">The point within the matrix.</param>
        /// <param name="valid">true/false indicating if the point is valid or not.</param>
        public void SetPointValid(int pointNumber, bool valid)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                ResultsPointFlags flag = _pointFlags[pointNumber];
                flag.Valid = valid;
                WriteFlagsToPoint(pointNumber, flag);
            }
        }

        /// <summary>
        /// Determines if the point is a bookmark.
        /// </summary>
        /// <param name="pointNumber">the point to check.</param>
        /// <returns></returns>
        public bool GetPointBookmarked(int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);

                return (_pointFlags[pointNumber].Bookmarked);
            }
        }

        /// <summary>
        /// Sets the specified point as either a bookmarked or not based on which is passed in.
        /// </summary>
        /// <param name="pointNumber">The point within the matrix.</param>
        /// <param name="bookmarked">True or false indicating if the point should be bookmarked or not.</param>
        public void SetPointBookmarked(int pointNumber, bool bookmarked)
        {
            lock (_key)
            {
                // A point past the end is ignored.
                if (pointNumber >= this.PointCount)
                    return;

                // Set this in one go since only one event will be fired
                ResultsPointFlags flag = _pointFlags[pointNumber];
                // The old state decides whether the cached count changes.
                bool orig = flag.Bookmarked;
                flag.Bookmarked = bookmarked;
                WriteFlagsToPoint(pointNumber, flag);

                // Update point count on whether the changes are that something gets bookmarked 
                // or something gets un-bookmarked
                if (orig == true && bookmarked == false)
                {
                    // The count and the dirty mark change only on a real transition; setting the
                    // same state again changes neither.
                    _bookmarkCount--;
                    this.RegisterDirty();
                }
                else if (orig == false && bookmarked == true)
                {
                    _bookmarkCount++;
                    this.RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Determines if the entire matrix has  bookmarks.
        /// </summary>
        public bool HasBookmarks
        {
            get
            {
                // Read without the lock; it reflects the cached count.
                return (_bookmarkCount > 0);
            }
        }

        /// <summary>
        /// Retrieves the next bookmark in the matrix, spinning around to the 
        /// beginning of the matrix as necessary.
        /// </summary>
        /// <param name="pointNumber">The current point number.</param>
        /// <returns></returns>
        public int GetNextBookmark(int pointNumber)
        {
            return (GetNextBookmark(pointNumber, true));
        }

        /// <summary>
        /// Retrieves the previous bookmark in the matrix, spinning around to the 
        /// end of the matrix as necessary.
        /// </summary>
        /// <param name="pointNumber">The current point number.</param>
        /// <returns></returns>
        public int GetPreviousBookmark(int pointNumber)
        {
            return (GetNextBookmark(pointNumber, false));
        }

        /// <summary>
        /// Retrieves the bookmark in the given direction.
        /// </summary>
        /// <param name="pointNumber">The current point number.</param>
        /// <param name="forwards">True or False, meaning if the search is in the forwards order.</param>
        /// <returns></returns>
        private int GetNextBookmark(int pointNumber, bool forwards)
        {
        	lock (_key)
        	{
                // The start must be an existing point, so an empty matrix throws.
                CheckPointNumberParameter(pointNumber);

        	    bool foundBookmark = false;
        	    // The loop runs PointCount + 1 times, so the start point itself is checked last,
        	    // and a lone bookmark returns itself. For example, with five points and start 3
        	    // going forwards, points 4, 0, 1, 2, 3 and 4 are checked. -1 means there are no
        	    // bookmarks.
        	    int loops = this.PointCount;
        	    int index = pointNumber;

        	    // Loop until we have found the next point
                for (int i = 0; i <= loops && foundBookmark == false; i++)
        	    {
        	        if (forwards == true)
        	        {
        	            index = index + 1;
        	            // Wraps from the last point to 0.
        	            if (index == loops) index = 0;
        	        }
        	        else
        	        {
        	            index = index - 1;
        	            // Wraps from 0 to the last point.
        	            if (index < 0) index = loops - 1;
        	        }

        	        if (GetPointBookmarked(index) == true)
        	        {
        	            foundBookmark = true;
        	        }
        	    }

                // Return it if found, otherwise we'll return -1
        	    return (foundBookmark == true ? index : -1);
        	}
        }
        #endregion
        #endregion

        #region < manipulating and serializing the content of table cells >
        /// <summary>
        /// Determines if the matrix allows for deleting points
        /// </summary>
        /// <returns></returns>
        public bool GetCanUserDeletePoints()
        {
            lock (_key)
            {
                // With the calculator inactive, points can always be deleted.
                return (_calculatorActive == false || _calculator.CanUserDeletePoints);
            }
        }

        /// <summary>
        /// Determines if the matrix allows for inserting points
        /// </summary>
        /// <returns></returns>
        public bool GetCanUserInsertPoints()
        {
            lock (_key)
            {
                return (_calculatorActive == false || _calculator.CanUserDeletePoints);
            }
        }

        #region < set values >
        /// <summary>
        /// Sets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="fromExperiment">Is this point setting originating from the experiment, vs. a human user</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets a range of doubles values for a given variable.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="startPointNumber">The point number to update.</param>
        /// <param name="pointCount">How many points from <paramref name="startPointNumber"/> to update.</param>
        /// <param name="newValues">The new values.</param>
        public void SetValues(int variableIndex, int startPointNumber, int pointCount, double[] newValues, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValues(variableIndex, startPointNumber, pointCount, newValues, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets a range of doubles values for a given variable.
        /// </summary>
        /// <remarks>The pointNumbers array is sorted in ascending order within this call and all data values corresponding to such point numbers will be
        /// treated as an undelimited leading edge. Said another way, if we know the desired set of values going to this matrix corresponds to sorted ascending 
        /// point numbers, then we can skip the sort operation here by simply using the overload that specifies valuesThatAreSorted to true.</remarks>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumbers">THe point numbers to update.</param>
        /// <param name="pointCount">How many points from pointNumbers are being passed in.</param>
        /// <param name="newValues">The new values.</param>
        /// <param name="fromExperiment"></param>
        public void SetValues(Int32 variableIndex, Int32[] pointNumbers, Int32 pointCount, Double[] newValues, FromExperiment fromExperiment)
        {
            SetValues(variableIndex, pointNumbers, pointCount, newValues, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, double newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            // All typed setters follow the same order. The value is written if the column is
            // active or activation is requested, the calculator is told, and only then are the
            // modified flags recorded and the change event raised for user edits. A point number
            // at or past PointCount is ignored without an error.
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                // With ActivateColumn.No on an inactive column nothing is stored, but the
                // calculator below is still told about the value.
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    // The calculator hears about the change before the modified flags are
                    // recorded, as the comment below requires.
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calc~!!)
                    if (fromExperiment == FromExperiment.No)    // Only when set by the user
                    {
                        // Values from the experiment are not treated as modifications. Only user
                        // edits set the ModifiedSinceCreation flags and raise a per-value event,
                        // but both kinds mark the matrix dirty.
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets a range of doubles values for a given variable.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="startPointNumber">The point number to update.</param>
        /// <param name="pointCount">How many points from <paramref name="startPointNumber"/> to update.</param>
        /// <param name="newValues">The new values.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        /// <param name="fromExperiment"></param>
        private void SetValues(int variableIndex, int startPointNumber, int pointCount, double[] newValues, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            // The range setter raises one event for the whole range instead of one per value.
            lock (_key)
            {
                // Quick check for index out of range
                if (startPointNumber + pointCount > this.PointCount)
                {
                    // The range is clipped to the points that exist. For example, PointCount 10,
                    // start 8 and count 5 give a count of 2. A start at or past the end gives zero
                    // or less, and the call does nothing.
                    pointCount = this.PointCount - startPointNumber;

                    if(pointCount <= 0)
                    {
                        return;
                    }
                }

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValues(startPointNumber, pointCount, newValues);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    // The calculator receives the clipped count together with the full newValues
                    // array.
                    this._calculator.ValuesChanged(variableIndex, startPointNumber, pointCount, newValues, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calculations)
                    if (fromExperiment == FromExperiment.No)
                    {
                        for (int i = startPointNumber; i < startPointNumber + pointCount; i++)
                        {
                            RegisterValueModified(variableIndex, i);
                        }
                        // One event covers the whole range, after every value in it has been
                        // flagged.
                        _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(startPointNumber, pointCount)));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets a range of doubles values for a given variable.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumbers">THe point numbers to update.</param>
        /// <param name="pointCount">How many points from pointNumbers are being passed in.</param>
        /// <param name="newValues">The new values.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValues(Int32 variableIndex, Int32[] pointNumbers, Int32 pointCount, Double[] newValues, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    for(Int32 i = 0; i < pointCount; i++)
                    {
                        Int32 pointNumber = pointNumbers[i];
                        _data[variableIndex].SetValue(pointNumber, newValues[i]);
                    }
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    for (Int32 i = 0; i < pointCount; i++)
                    {
                        this._calculator.ValueChanged(variableIndex, pointNumbers[i], newValues[i], fromExperiment);
                    }
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calculations)
                    if (fromExperiment == FromExperiment.No)
                    {
                        for (Int32 i = 0; i < pointCount; i++)
                        {
                            Int32 pointNumber = pointNumbers[i];
                            RegisterValueModified(variableIndex, pointNumber);
                        }
                        _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(0, this.PointCount)));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, float newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualtions so they can have notified the DC manager)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the int64 value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, Int64 newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the int64 value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, Int64 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calc so the DC manager can have been notified)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the int value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the int value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, int newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calculations)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, DateTime newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualtions)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, string newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualtions)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the guid value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the guid value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, Guid newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualtions)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the short value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the short value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, short newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;


                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value chance
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualtions)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variableIndex, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        private void SetValue(int variableIndex, int pointNumber, bool newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // Quick check for index out of range
                if (pointNumber >= this.PointCount)
                    return;

                // Set the value
                bool isColumnActive = _data[variableIndex].Active || activateColumn == ActivateColumn.Yes;
                if (isColumnActive == true)
                {
                    _data[variableIndex].SetValue(pointNumber, newValue);
                }

                // Notify the calculator
                if (_calculatorActive == true && _calculator != null)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, newValue, fromExperiment);
                }

                // Notify of the value change
                if (isColumnActive)
                {
                    // Mark it as modified! (Do this after having notified the calcualations)
                    if (fromExperiment == FromExperiment.No)
                    {
                        RegisterValueModified(variableIndex, pointNumber);
                        _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    }
                    RegisterDirty();
                }
            }
        }
        #endregion

        #region < set */<T>  >
        /// <summary>
        /// Sets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, double newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            // Unlike the other Guid-based setters, this one ignores an unknown variable instead of
            // throwing KeyNotFoundException from the map.
            lock (_key)
            {
                // Check if we actually have this variable
                if(_variableMap.ContainsKey(variable))
                {
                    Int32 variableIndex = _variableMap[variable];
                    SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
                }

            }
        }

        /// <summary>
        /// Sets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, float newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                // The map indexer throws KeyNotFoundException if the variable is not in the
                // matrix; the same holds for the Guid-based overloads below.
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the int64 value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, Int64 newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the int64 value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, Int64 newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, bool newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, DateTime newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, string newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the guid value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the guid value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, Guid newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the short value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the short value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, short newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }

        /// <summary>
        /// Sets the integer value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <remarks>This method is high-uasage</remarks>
        public void SetValue(Guid variable, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No)
        {
            SetValue(variable, pointNumber, newValue, ActivateColumn.Yes, fromExperiment);
        }

        /// <summary>
        /// Sets the integer value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="activateColumn">A flag to activate the column.</param>
        public void SetValue(Guid variable, int pointNumber, int newValue, ActivateColumn activateColumn, FromExperiment fromExperiment)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variable];
                SetValue(variableIndex, pointNumber, newValue, activateColumn, fromExperiment);
            }
        }
        #endregion

        #region < get */<T> >
        /// <summary>
        /// The sequence is lazy and is not read under the lock. Values, including calculator
        /// results for dirty values, are fetched only when it is enumerated. The number of points
        /// is fixed at the time of this call. Only the listed nullable types and string are
        /// supported; any other T throws ArgumentException.
        /// </summary>
        public IEnumerable<T> GetNullableColumnValuesAsEnumerable<T>(int variableIndex, IVariableDisplay variableDisplay, IVariablePreferences variablePreferences)
        {
            ResultsColumn resultsColumn = _data[variableIndex];
            if (typeof(T) == typeof(double?))
            {
                return (GetColumnValuesAsEnumerable<double>(resultsColumn, variableIndex, getDoubleFromValueBase, getDoubleFromResultsColumn)
                    .Select(v =>
                    {
                        var converted = variableDisplay.ConvertToDisplay((float)v, variablePreferences, null);
                        // NaN and infinities left after conversion come out as null, so consumers
                        // can treat them as missing values.
                        if (double.IsNaN(converted) || double.IsInfinity(converted))
                        {
                            return (double?)null;
                        }
                        return converted;
                    })) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(float?))
            {
                return (GetColumnValuesAsEnumerable<float>(resultsColumn, variableIndex, getFloatFromValueBase, getFloatFromResultsColumn)
                    .Select(v =>
                    {
                        var converted = (float)variableDisplay.ConvertToDisplay(v, variablePreferences, null);
                        if (float.IsNaN(converted) || float.IsInfinity(converted))
                        {
                            return (float?)null;
                        }
                        return converted;
                    })) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(int?))
            {
                return (GetColumnValuesAsEnumerable<int>(resultsColumn, variableIndex, getIntFromValueBase, getIntFromResultsColumn)
                    .Select(v => (int?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(byte?))
            {
                return (GetColumnValuesAsEnumerable<byte>(resultsColumn, variableIndex, getByteFromValueBase, getByteFromResultsColumn)
                    .Select(v => (byte?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(bool?))
            {
                return (GetColumnValuesAsEnumerable<bool>(resultsColumn, variableIndex, getBooleanFromValueBase, getBooleanFromResultsColumn)
                    .Select(v => (bool?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(long?))
            {
                return (GetColumnValuesAsEnumerable<long>(resultsColumn, variableIndex, getLongFromValueBase, getLongFromResultsColumn)
                    .Select(v => (long?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(short?))
            {
                return (GetColumnValuesAsEnumerable<short>(resultsColumn, variableIndex, getShortFromValueBase, getShortFromResultsColumn)
                    .Select(v => (short?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(uint?))
            {
                return (GetColumnValuesAsEnumerable<uint>(resultsColumn, variableIndex, getUIntFromValueBase, getUIntFromResultsColumn)
                    .Select(v => (uint?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(ulong?))
            {
                return (GetColumnValuesAsEnumerable<ulong>(resultsColumn, variableIndex, getULongFromValueBase, getULongFromResultsColumn)
                    .Select(v => (ulong?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(string))
            {
                // Switch-text variables show the text for the value truncated to an int; for
                // example, 2.7 shows the text for 2.
                if (variableDisplay.IsSwitchText)
                {
                    return GetColumnValuesAsEnumerable<string>(resultsColumn, variableIndex,
                        v => variableDisplay.GetSwitchText((int)v.GetDouble(), variablePreferences, null),
                        (rc, index) => variableDisplay.GetSwitchText((int)rc.GetDouble(index), variablePreferences, null)) as IEnumerable<T>;
                }

                return GetColumnValuesAsEnumerable<string>(resultsColumn, variableIndex, getStringFromValueBase, getStringFromResultsColumn) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(DateTime?))
            {
                return (GetColumnValuesAsEnumerable<DateTime>(resultsColumn, variableIndex, getDateTimeFromValueBase, getDateTimeFromResultsColumn)
                    .Select(v => (DateTime?)v)) as IEnumerable<T>;
            }
            if (typeof(T) == typeof(Guid?))
            {
                return (GetColumnValuesAsEnumerable<Guid>(resultsColumn, variableIndex, getGuidFromValueBase, getGuidFromResultsColumn)
                    .Select(v => (Guid?)v)) as IEnumerable<T>;
            }
            throw new System.ArgumentException("Unknown value type for column received: " + typeof(T).FullName);
        }

        private static readonly Func<ValueBase, double> getDoubleFromValueBase = valueBase => valueBase.GetDouble();
        private static readonly Func<ValueBase, float> getFloatFromValueBase = valueBase => valueBase.GetFloat();
        private static readonly Func<ValueBase, int> getIntFromValueBase = valueBase => valueBase.GetInt();
        private static readonly Func<ValueBase, byte> getByteFromValueBase = valueBase => valueBase.GetByte();
        private static readonly Func<ValueBase, bool> getBooleanFromValueBase = valueBase => valueBase.GetBool();
        private static readonly Func<ValueBase, long> getLongFromValueBase = valueBase => valueBase.GetLong();
        private static readonly Func<ValueBase, short> getShortFromValueBase = valueBase => valueBase.GetShort();
        private static readonly Func<ValueBase, uint> getUIntFromValueBase = valueBase => valueBase.GetUInt();
        private static readonly Func<ValueBase, ulong> getULongFromValueBase = valueBase => valueBase.GetULong();
        private static readonly Func<ValueBase, string> getStringFromValueBase = valueBase => valueBase.GetString();
        private static readonly Func<ValueBase, DateTime> getDateTimeFromValueBase = valueBase => valueBase.GetDateTime();
        private static readonly Func<ValueBase, Guid> getGuidFromValueBase = valueBase => valueBase.GetGuid();

        private static readonly Func<ResultsColumn, int, double> getDoubleFromResultsColumn = (resultsColumn, index) => resultsColumn.GetDouble(index);
        private static readonly Func<ResultsColumn, int, float> getFloatFromResultsColumn = (resultsColumn, index) => resultsColumn.GetFloat(index);
        private static readonly Func<ResultsColumn, int, int> getIntFromResultsColumn = (resultsColumn, index) => resultsColumn.GetInt(index);
        /// <summary>
        /// Unless overflow checking is enabled, the cast keeps the low 8 bits of the int; for
        /// example, 300 becomes 44.
        /// </summary>
        private static readonly Func<ResultsColumn, int, byte> getByteFromResultsColumn = (resultsColumn, index) => (byte)resultsColumn.GetInt(index);
        private static readonly Func<ResultsColumn, int, bool> getBooleanFromResultsColumn = (resultsColumn, index) => resultsColumn.GetBool(index);
        private static readonly Func<ResultsColumn, int, long> getLongFromResultsColumn = (resultsColumn, index) => resultsColumn.GetLong(index);
        private static readonly Func<ResultsColumn, int, short> getShortFromResultsColumn = (resultsColumn, index) => resultsColumn.GetShort(index);
        /// <summary>
        /// Unless overflow checking is enabled, negative ints wrap; for example, -1 becomes
        /// 4294967295.
        /// </summary>
        private static readonly Func<ResultsColumn, int, uint> getUIntFromResultsColumn = (resultsColumn, index) => (uint)resultsColumn.GetInt(index);
        /// <summary>
        /// Unless overflow checking is enabled, negative longs wrap; for example, -1 becomes
        /// 18446744073709551615.
        /// </summary>
        private static readonly Func<ResultsColumn, int, ulong> getULongFromResultsColumn = (resultsColumn, index) => (ulong)resultsColumn.GetLong(index);
        private static readonly Func<ResultsColumn, int, string> getStringFromResultsColumn = (resultsColumn, index) => resultsColumn.GetString(index);
        private static readonly Func<ResultsColumn, int, DateTime> getDateTimeFromResultsColumn = (resultsColumn, index) => resultsColumn.GetDateTime(index);
        private static readonly Func<ResultsColumn, int, Guid> getGuidFromResultsColumn = (resultsColumn, index) => resultsColumn.GetGuid(index);

        /// <summary>
        /// Values flagged dirty are computed by the calculator rather than read from the column.
        /// The calculator reference is copied once, so clearing _calculator later, for example in
        /// Dispose, does not change an enumeration already handed out.
        /// </summary>
        private IEnumerable<T> GetColumnValuesAsEnumerable<T>(ResultsColumn resultsColumn, int variableIndex, Func<ValueBase, T> getValueFromValueBase, Func<ResultsColumn, int, T> getValueFromResultsColumn)
        {
            var calculator = _calculator;
            // PointCount is read here, when the sequence is built, not when it is enumerated.
            return Enumerable.Range(0, PointCount)
                .Select(index =>
                    {
                        if (resultsColumn.GetValueDirty(index))
                        {
                            return getValueFromValueBase(calculator.CalculateValue(variableIndex, index));
                        }
                        return getValueFromResultsColumn(resultsColumn, index);
                    });
        }

        /// <summary>
        /// Gets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public double GetDouble(int variableIndex, int pointNumber)
        {
            // A point at or past the end reads as NaN instead of throwing.
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return(Double.NaN);

                ResultsColumn resultsColumn = _data[variableIndex];

                // A dirty value is computed by the calculator on each read; the column is not
                // updated here.
                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetDouble());
                }

                return(resultsColumn.GetDouble(pointNumber));
            }
        }

		/// <summary>
		/// Gets the double value for the selected variable and points in the given range.  This method
		/// is the most efficient way to access data in bulk.
		/// </summary>
		/// <param name="variable">The variable to get.</param>
		/// <param name="pointNumber">The point number to get.</param>
		/// <param name="count">The number of values to retrieve.</param>
		/// <param name="checkForUndefined">Check for undefined values in the underlying array or not.</param>
		/// <returns></returns>
		public double[] GetDoubles(Guid variable, int pointNumber, int count, bool checkForUndefined = true)
        {
            return GetDoubles(_variableMap[variable], pointNumber, count, checkForUndefined);
        }

        /// <summary>
        /// indices holds the matrix point number for each returned value; for example, pointNumber
        /// 100 and count 3 give {100, 101, 102}. The display flags are computed only when
        /// checkForUndefined is false and doGetFlags is true; otherwise they are null.
        /// </summary>
        public (double[], double[], int[], bool[]) GetColumnValuesAndIndices(int variableIndex1, int variableIndex2, int pointNumber, int count, bool checkForUndefined, bool doGetFlags, bool hideInvalidPoints)
        {
            // Get the raw values
            var valuesAsX = GetDoubles(variableIndex1, pointNumber, count, checkForUndefined);
            var valuesAsY = GetDoubles(variableIndex2, pointNumber, count, checkForUndefined);
            var indices = Enumerable.Range(pointNumber, count).ToArray();
            bool[] doDisplayFlags = null;
            if (!checkForUndefined & doGetFlags)
            {
                doDisplayFlags = GetApplicableIndices(variableIndex1, variableIndex2, hideInvalidPoints, pointNumber, count);
            }

            return (valuesAsX, valuesAsY, indices, doDisplayFlags);
        }

		/// <summary>
		/// Gets the double value for the selected variable and points in the given range.  This method
		/// is the most efficient way to access data in bulk.
		/// </summary>
		/// <param name="variableIndex">The variable to get.</param>
		/// <param name="pointNumber">The point number to get.</param>
		/// <param name="count">The number of values to retrieve.</param>
        /// <param name="checkForUndefined">Check for undefined values in the underlying array or not.</param>
        /// <remarks>This method is high-uasage</remarks>
        public double[] GetDoubles(int variableIndex, int pointNumber, int count, bool checkForUndefined = true)
        {
			// A read past the end is padded with NaN instead of throwing. For example, with 10
			// points, pointNumber 8 and count 5 return two values and then three NaN. Dirty values
			// in the range are replaced one by one with calculator results.
			lock (_key)
			{
                if (pointNumber + count > this.PointCount)
				{
                    Int32 actualSpace = this.PointCount - pointNumber;

                    double[] newArray = new double[count];
                    // When the start is already at or past the end, nothing is copied from the
                    // column.
                    if (actualSpace > 0)
                    {
						ResultsColumn resultsColumn = _data[variableIndex];
						double[] toCopyFrom = resultsColumn.GetDoubles(pointNumber, actualSpace, checkForUndefined);
                        bool[] dirtyValues = resultsColumn.GetValuesDirty(pointNumber, actualSpace);
                        for (int i = 0; i < actualSpace; i++)
                        {
                            if (dirtyValues[i])
                            {
                                toCopyFrom[i] = _calculator.CalculateValue(variableIndex, pointNumber + i).GetDouble();
                            }
                        }

                        Array.Copy(toCopyFrom, newArray, actualSpace);
                    }
                    for (int i = actualSpace; i < count; i++)
                    {
                        newArray[i] = double.NaN;
                    }
                    return(newArray);
				}
				else
				{
					ResultsColumn resultsColumn = _data[variableIndex];
					double[] newArray = resultsColumn.GetDoubles(pointNumber, count, checkForUndefined);

                    // The dirty mask is read over the same range as the values, so index i refers
                    // to point pointNumber + i in both.
                    bool[] dirtyValues = resultsColumn.GetValuesDirty(pointNumber, count);
                    for(int i = 0; i < count; i++)
                    {
                        if (dirtyValues[i])
                        {
                            newArray[i] = _calculator.CalculateValue(variableIndex, pointNumber + i).GetDouble();
                        }
                    }
                    
                    return(newArray);
				}
			}
        }

        /// <summary>
        /// Gets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public float GetFloat(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return(Single.NaN);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetFloat());
                }

                return(resultsColumn.GetFloat(pointNumber));
            }
        }

        /// <summary>
        /// Gets the int64 value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public Int64 GetLong(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (0);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return (value.GetLong());
                }

                return (resultsColumn.GetLong(pointNumber));
            }
        }

        /// <summary>
        /// Gets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public bool GetBool(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if(pointNumber >= this.PointCount)
					return(false);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetBool());
                }

                return(resultsColumn.GetBool(pointNumber));
            }
        }

        /// <summary>
        /// Gets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public DateTime GetDateTime(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return(DateTime.MinValue);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetDateTime());
                }

                return(resultsColumn.GetDateTime(pointNumber));
            }
        }

        /// <summary>
        /// Gets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public string GetString(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (String.Empty);

                ResultsColumn resultsColumn = _data[variableIndex];
                var value = (resultsColumn.GetValueDirty(pointNumber)) ? _calculator.CalculateValue(variableIndex, pointNumber).GetString() : resultsColumn.GetString(pointNumber);
                return (value);
            }
        }

        /// <summary>
        /// Gets the Guid value for the selected variable and point.
        /// </summary>
        /// <param name="variableIndex">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        /// <remarks>This method is high-uasage</remarks>
        public Guid GetGuid(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (Guid.Empty);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetGuid());
                }

                return (resultsColumn.GetGuid(pointNumber));
            }
        }

        public short GetShort(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (0);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetShort());
                }

                return (resultsColumn.GetShort(pointNumber));
            }
        }

        public int GetInt(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (0);

                ResultsColumn resultsColumn = _data[variableIndex];

                if (resultsColumn.GetValueDirty(pointNumber))
                {
                    var value = _calculator.CalculateValue(variableIndex, pointNumber);
                    return(value.GetInt());
                }

                return (resultsColumn.GetInt(pointNumber));
            }
        }

        /// <summary>
        /// Gets the double value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public double GetDouble(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetDouble(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the float value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public float GetFloat(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetFloat(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the long value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public long GetLong(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetLong(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the bool value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public bool GetBool(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetBool(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the datetime value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public DateTime GetDateTime(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetDateTime(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the string value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public string GetString(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetString(index, pointNumber));
            }
        }

        /// <summary>
        /// Gets the Guid value for the selected variable and point.
        /// </summary>
        /// <param name="variable">The variable to get.</param>
        /// <param name="pointNumber">The point number to get.</param>
        public Guid GetGuid(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetGuid(index, pointNumber));
            }
        }

        public int GetInt(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetInt(index, pointNumber));
            }
        }

        public short GetShort(Guid variable, int pointNumber)
        {
            lock (_key)
            {
                int index = _variableMap[variable];
                return (GetShort(index, pointNumber));
            }
        }
        #endregion
        #endregion

        private void CheckColumnCalculatedForStatistics(Int32 variableIndex)
        {
            // Dirty values are computed before min, max or mean, so the statistics include
            // calculated points. This is done only for calculated columns whose statistics are
            // marked dirty. Callers hold the lock.
            if (_data[variableIndex].Calculated && _data[variableIndex].StatsDirty)
            {
                bool[] dirtyValues = _data[variableIndex].GetValuesDirty(0, this.PointCount);
                for (Int32 pointNumber = 0; pointNumber < this.PointCount; pointNumber++)
                {
                    if (dirtyValues[pointNumber])
                    {
                        _calculator.CalculateValue(variableIndex, pointNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the default rate factor for this matrix.
        /// </summary>
        public double GetFirstRateFactor()
        {
            // NaN means there is no rate: the calculator is missing or inactive, or there are no
            // points.
            double defaultRate = double.NaN;
            // If there are the point and variable moritoring then the calculator
            // must be at least instantiated - regardless of if it's been used.
            if ((_calculator != null) && (_calculatorActive == true) && (this.PointCount > 0))
            {
                defaultRate = _calculator.GetFirstRateFactor();
            }
            return (defaultRate);
        }

        /// <summary>
        /// Gets the default linear rate factor for this matrix.
        /// </summary>
        public double GetFirstLinearRateFactor()
        {
            // NaN means there is no rate: the calculator is missing or inactive, or there are no
            // points.
            double defaultLinearRate = double.NaN;
            // If there are the point and variable moritoring then the calculator
            // must be at least instantiated - regardless of if it's been used.
            if ((_calculator != null) && (_calculatorActive == true) && (this.PointCount > 0))
            {
                defaultLinearRate = _calculator.GetFirstLinearRateFactor();
            }
            return (defaultLinearRate);
        }

        public double GetMin(Guid variableId)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variableId];

                // Brings calculated values up to date before the column computes its minimum.
                CheckColumnCalculatedForStatistics(variableIndex);

                double min = _data[variableIndex].GetMin();
                return (min);
            }
        }

        public double GetMax(Guid variableId)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variableId];

                // Brings calculated values up to date before the column computes its maximum.
                CheckColumnCalculatedForStatistics(variableIndex);

                double max = _data[variableIndex].GetMax();
                return (max);
            }
        }

        public double GetMean(Guid variableId)
        {
            lock (_key)
            {
                Int32 variableIndex = _variableMap[variableId];

                // Brings calculated values up to date before the column computes its mean.
                CheckColumnCalculatedForStatistics(variableIndex);

                double mean = _data[variableIndex].GetMean();
                return (mean);
            }
        }

        #region < Hidden Methods >
        /// <summary>
        /// Returns a boolean to indicate if the variable at the specific point
        /// is hidden or not.
        /// </summary>
        /// <param name="variableIndex">index of the variable to be modified.</param>
        /// <param name="pointNumber">index of the point number.</param>
        public bool GetValueHidden(int variableIndex, int pointNumber)
        {
            // Read without the lock; a point past the end reads as not hidden.
            if (pointNumber >= this.PointCount)
                return (false);
            else
                return (_data[variableIndex].GetValueHidden(pointNumber));
        }

        /// <summary>
        /// Returns a boolean indicating if the selected point is hidden or not
        /// </summary>
        /// <param name="variable">the variable ID to use to pick correct index for hidden.</param>
        /// <param name="pointNumber">the index of the point.</param>
        /// <returns></returns>
        public bool GetValueHidden(Guid variable, int pointNumber)
        {
            if (pointNumber >= this.PointCount)
                return (false);
            else
            {
                int variableIndex = _variableMap[variable];
                return (_data[variableIndex].GetValueHidden(pointNumber));
            }
        }

        /// <summary>
        /// Sets the hidden boolean to indicate if the variable at a specific index is hidden or not
        /// </summary>
        /// <param name="variableIndex">index of the variable to be modified.</param>
        /// <param name="pointNumber">index of the point number.</param>
        /// <param name="hidden">boolean value to set to.</param>
        public void SetValueHidden(int variableIndex, int pointNumber, bool hidden)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                // The event and the dirty mark follow only when the hidden state actually changed.
                if (this._data[variableIndex].SetValueHidden(pointNumber, hidden))
                {
                    _events.Changed(new ModifiedPointValuesEventArgs(pointNumber, variableIndex));
                    RegisterDirty();
                }
            }
        }

        /// <summary>
        /// Sets the hidden boolean to indicate if a specific range of points of a specific variable is hidden or not
        /// </summary>
        /// <param name="variableIndex">the index of the variable to set.</param>
        /// <param name="startPointNumber">the starting index of the var.</param>
        /// <param name="count">the count of points to set</param>
        /// <param name="hidden">the boolean to select hidden or not</param>
        public void SetValuesHidden(int variableIndex, int startPointNumber, int count, bool hidden)
        {
            lock (_key)
            {
                // All or nothing: a range that extends past the end changes no point.
                if (startPointNumber + count > this.PointCount)
                    return;

                if (this._data[variableIndex].SetValuesHidden(startPointNumber, count, hidden))
                {
                    _events.Changed(new ModifiedPointValuesEventArgs(new PointRange(startPointNumber, count), variableIndex));
                }
            }
        }

        /// <summary>
        /// Sets the hidden boolean to indicate if the variable at a specific index is hidden or not.
        /// </summary>
        /// <param name="variable">the variable ID to use to pick correct index for hidden.</param>
        /// <param name="pointNumber">the index of the point.</param>
        /// <param name="hidden">whether or not the column is hidden.</param>
        public void SetValueHidden(Guid variable, int pointNumber, bool hidden)
        {
            if (pointNumber >= this.PointCount)
                return;

            int variableIndex = _variableMap[variable];
            SetValueHidden(variableIndex, pointNumber, hidden);
        }

        /// <summary>
        /// Sets a point as either hidden or not in every variable column of the matrix.
        /// </summary>
        /// <param name="pointNumber">The point number to check.</param>
        /// <param name="hidden">True or false indicating if it is hidden or not.</param>
        public void SetPointHidden(int pointNumber, bool hidden)
        {
            if (pointNumber >= this.PointCount)
                return;

            // Wrapped in a transaction so that the per-column events fall inside one transaction.
            using (Transaction tx = Transaction.On(this))
            {
                for (int i = 0; i < _data.Count; i++)
                {
                    this.SetValueHidden(i, pointNumber, hidden);
                }
            }
        }

        /// <summary>
        /// Sets a whole column as either hidden or not.
        /// </summary>
        /// <param name="variableIndex">The variable to set.</param>
        /// <param name="hidden">Flag indicating hidden state.</param>
        public void SetColumnHidden(int variableIndex, bool hidden)
        {
            using (Transaction tx = Transaction.On(this))
            {
                // The point count is read once; the loop assumes it does not change while it runs.
                int maxPoints = this.PointCount;   // cache point count for performance reasons
                for (int i = 0; i < maxPoints; i++)
                {
                    this.SetValueHidden(variableIndex, i, hidden);
                }
            }
        }

        public void SetColumnModified(int variableIndex, bool modified)
        {
            if(modified)
            {
                SetColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
            }
            else
            {
                ClearColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
            }

        }

        /// <summary>
        /// Sets ModifiedSinceCreation at the column, point and value level. Nothing is recorded
        /// while SuppressFlags is set. Callers hold the lock.
        /// </summary>
        internal void RegisterValueModified(int variableIndex, int pointNumber)
        {
            if (_suppressFlags == false)
            {
                // Quick set value flags so we know individual versus overall
                SetColumnFlag(variableIndex, ResultsColumnStoredFlags.ModifiedSinceCreation);
                // The flags are written back through WriteFlagsToPoint, which raises the event
                // only when they changed.
                ResultsPointFlags flags = _pointFlags[pointNumber];
                flags.SetFlag(ResultsPointStoredFlags.ModifiedSinceCreation);
                WriteFlagsToPoint(pointNumber, flags);
                this.SetValueFlag(variableIndex, pointNumber, ResultsValueStoredFlags.ModifiedSinceCreation);
            }
        }
        #endregion
        #region < Defined Methods >
        /// <summary>
        /// Determines if a value is defined.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueDefined(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (false);

                return (_data[variableIndex].GetValueDefined(pointNumber));
            }
        }

        /// <summary>
        /// Sets a value as defined.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        public void SetValueDefined(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                _data[variableIndex].SetValueDefined(pointNumber);

                // Notify the calculator
                if (_calculatorActive == true)
                {
                    // The calculator is told about the change with 0 as the value.
                    this._calculator.ValueChanged(variableIndex, pointNumber, 0d, FromExperiment.No);
                }
            }
        }

        /// <summary>
        /// Sets a value as undefined.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        public void SetValueUndefined(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                _data[variableIndex].SetValueUndefined(pointNumber);

                // Notify the calculator
                if (_calculatorActive == true)
                {
                    // The calculator is told about the change with NaN as the value.
                    this._calculator.ValueChanged(variableIndex, pointNumber, Single.NaN, FromExperiment.No);
                }
            }
        }
        #endregion
        #region < Invalid Methods >
        /// <summary>
        /// Determines if a value is invalid.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueInvalid(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                // A point past the end counts as invalid.
                if (pointNumber >= this.PointCount)
                    return (true);

                return (_data[variableIndex].GetValueInvalid(pointNumber));
            }
        }
        #endregion
        #region < Valid Methods >
        /// <summary>
        /// Determines if a value is valid.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueValid(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (false);

				return (_data[variableIndex].GetValueValid(pointNumber));
            }
        }
        #endregion
        #region < Flag Methods >
        #region <Value Flag Methods>
        /// <summary>
        /// Determines if a specific value flag is set.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <param name="flag">The flag to check.</param>
        /// <returns></returns>
        public bool GetValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
            }
        }

        /// <summary>
        /// Sets a specific value flag.
        /// </summary>
        /// <param name="variableIndex">The variable to update.</param>
        /// <param name="pointNumber">The point to update.</param>
        /// <param name="flag">The flag to set.</param>
        public void SetValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].SetValueFlag(pointNumber, flag);
            }
        }

		/// <summary>
		/// Clears a specific value flag.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		internal void ClearValueFlag(int variableIndex, int pointNumber, ResultsValueStoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].ClearValueFlag(pointNumber, flag);
            }
        }

		/// <summary>
		/// Determines if a specific flag is set.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		public bool GetValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
			}
		}

		/// <summary>
		/// Sets a specific flag.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
        internal void SetValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].SetValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Clears a specific flag.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		internal void ClearValueFlag(int variableIndex, int pointNumber, ResultsValueUnstoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].ClearValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Determines if a specific flag is set.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		public bool GetValueFlag(int variableIndex, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
			}
		}

		/// <summary>
		/// Sets a specific flag.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		public void SetValueFlag(int variableIndex, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].SetValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Clears a specific flag.
		/// </summary>
		/// <param name="variableIndex">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		public void ClearValueFlag(int variableIndex, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].ClearValueFlag(pointNumber, flag);
			}
		}

        /// <summary>
        /// Gets all the valid flags for a value.
        /// </summary>
        /// <param name="variableIndex">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <returns></returns>
        public ResultsValueFlags GetValueFlags(int variableIndex, int pointNumber)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return (new ResultsValueFlags());

                return (_data[variableIndex].GetValueFlags(pointNumber));
            }
        }

		/// <summary>
		/// Returns an array of flags based on the given parameters.
		/// </summary>
		/// <param name="variableIndex">the index of the variable to check.</param>
		/// <param name="pointNumber">The point number to start at.</param>
		/// <param name="count">The number of valus to retrieve.</param>
		/// <returns></returns>
		public ResultsValueFlags[] GetValueFlags(int variableIndex, int pointNumber, int count)
		{
			lock (_key)
			{
				// Slots past the end stay default.
				if (pointNumber + count > this.PointCount)
				{
					int actualSpace = this.PointCount - pointNumber;

					ResultsValueFlags[] newArray = new ResultsValueFlags[count];
					ResultsValueFlags[] toCopyFrom = _data[variableIndex].GetValueFlags(pointNumber, actualSpace);
					Array.Copy(toCopyFrom, newArray, actualSpace);

					return (newArray);
				}
				else
				{
					return (_data[variableIndex].GetValueFlags(pointNumber, count));
				}
			}
        }
        #endregion

        /// <summary>
        /// Determines if a value is defined.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueDefined(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (false);

                int variableIndex = _variableMap[variable];
                
                return (_data[variableIndex].GetValueDefined(pointNumber));
            }
        }

        /// <summary>
        /// Sets a value as defined.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        public void SetValueDefined(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return;

                int variableIndex = _variableMap[variable];
                _data[variableIndex].SetValueDefined(pointNumber);

                // Notify the calculator
                if (_calculatorActive == true)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, 0d, FromExperiment.No);
                }
            }
        }

        /// <summary>
        /// Determines if a value is undefined.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueUndefined(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (true);

                int variableIndex = _variableMap[variable];

                return (_data[variableIndex].GetValueUndefined(pointNumber));
            }
        }

        /// <summary>
        /// Sets a value as undefined.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        public void SetValueUndefined(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return;

                int variableIndex = _variableMap[variable];
                _data[variableIndex].SetValueUndefined(pointNumber);

                // Notify the calculator
                if (_calculatorActive == true)
                {
                    this._calculator.ValueChanged(variableIndex, pointNumber, Single.NaN, FromExperiment.No);
                }
            }
        }

        /// <summary>
        /// Determines if a value is invalid.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueInvalid(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (true);

                int variableIndex = _variableMap[variable];
                
                return (_data[variableIndex].GetValueInvalid(pointNumber));
            }
        }

        /// <summary>
        /// Determines if a value is valid.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point number to check.</param>
        /// <returns></returns>
        public bool GetValueValid(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (false);

                int variableIndex = _variableMap[variable];
                
                return (_data[variableIndex].GetValueValid(pointNumber));
            }
        }

        #region <Value Flag Methods>
        /// <summary>
        /// Determines if a specific value flag is set.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <param name="flag">The flag to check.</param>
        /// <returns></returns>
        public bool GetValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				int variableIndex = _variableMap[variable];

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
            }
        }

        /// <summary>
        /// Sets a specific value flag.
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point to update.</param>
        /// <param name="flag">The flag to set.</param>
        public void SetValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

                int variableIndex = _variableMap[variable];

				_data[variableIndex].SetValueFlag(pointNumber, flag);
            }
        }

        /// <summary>
        /// Clears a specific value flag.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <param name="flag">The flag to check.</param>
        /// <returns></returns>
        internal void ClearValueFlag(Guid variable, int pointNumber, ResultsValueStoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

                int variableIndex = _variableMap[variable];

                _data[variableIndex].ClearValueFlag(pointNumber, flag);
            }
        }

        /// <summary>
        /// Determines if a specific flag is set.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <param name="flag">The flag to check.</param>
        /// <returns></returns>
        public bool GetValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag)
        {
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				int variableIndex = _variableMap[variable];

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
			}
		}

		/// <summary>
		/// Sets a specific flag.
		/// </summary>
		/// <param name="variable">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
        internal void SetValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				int variableIndex = _variableMap[variable];

				_data[variableIndex].SetValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Clears a specific flag.
		/// </summary>
		/// <param name="variable">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		internal void ClearValueFlag(Guid variable, int pointNumber, ResultsValueUnstoredFlags flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				int variableIndex = _variableMap[variable];

				_data[variableIndex].ClearValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Determines if a specific flag is set.
		/// </summary>
		/// <param name="variable">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		public bool GetValueFlag(Guid variable, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return (false);

				int variableIndex = _variableMap[variable];

				return (_data[variableIndex].GetValueFlag(pointNumber, flag));
			}
		}

		/// <summary>
		/// Sets a specific flag.
		/// </summary>
		/// <param name="variable">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		public void SetValueFlag(Guid variable, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				int variableIndex = _variableMap[variable];

				_data[variableIndex].SetValueFlag(pointNumber, flag);
			}
		}

		/// <summary>
		/// Clears a specific flag.
		/// </summary>
		/// <param name="variable">The variable to check.</param>
		/// <param name="pointNumber">The point to check.</param>
		/// <param name="flag">The flag to check.</param>
		/// <returns></returns>
		public void ClearValueFlag(Guid variable, int pointNumber, int flag)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				int variableIndex = _variableMap[variable];

				_data[variableIndex].ClearValueFlag(pointNumber, flag);
			}
		}

        /// <summary>
        /// Gets all the valid flags for a value.
        /// </summary>
        /// <param name="variable">The variable to check.</param>
        /// <param name="pointNumber">The point to check.</param>
        /// <returns></returns>
        public ResultsValueFlags GetValueFlags(Guid variable, int pointNumber)
        {
            lock (_key)
            {
				if (pointNumber >= this.PointCount)
					return (new ResultsValueFlags());

				int variableIndex = _variableMap[variable];

                return (_data[variableIndex].GetValueFlags(pointNumber));
            }
        }

        #region <Set Value Flags>

        /// <summary>
        /// Sets the flags for a specific point and variable
        /// </summary>
        /// <param name="variableIndex">Index of variable</param>
        /// <param name="pointNumber">index of the point to set</param>
        /// <param name="flags">flags to set for the point</param>
		public void SetValueFlags(int variableIndex, int pointNumber, ResultsValueFlags flags)
		{
			lock (_key)
			{
				if (pointNumber >= this.PointCount)
					return;

				_data[variableIndex].SetValueFlags(pointNumber, flags);
			}
		}

        /// <summary>
        /// Sets an array of flags on the variable and the matrix
        /// </summary>
        /// <param name="variableIndex">Index of Variable</param>
        /// <param name="count">the count of the points to set</param>
        /// <param name="pointNumber">the start of point to set</param>
        /// <param name="flags">list of flags to set</param>
		public void SetValueFlags(int variableIndex, int pointNumber, int count, ResultsValueFlags[] flags)
		{
			lock (_key)
			{
				// Entries past the end are ignored one by one by the single-point overload.
				for (int i = 0; i < count; i++)
				{
					this.SetValueFlags(variableIndex, pointNumber + i, flags[i]);
				}
			}
        }

        /// <summary>
        /// Sets the flags for a specific point
        /// </summary>
        /// <param name="variable">The variable to update.</param>
        /// <param name="pointNumber">The point number to update.</param>
        /// <param name="flags">Flags to set</param>
        public void SetValueFlags(Guid variable, int pointNumber, ResultsValueFlags flags)
        {
            lock (_key)
            {
                if (pointNumber >= this.PointCount)
                    return;

                int variableIndex = _variableMap[variable];
				_data[variableIndex].SetValueFlags(pointNumber, flags);
            }
        }
        #endregion

        #endregion
        #endregion

		#region < bookends >
		/// <summary>
		/// Returns the first bookended point to the first valid point.
		/// </summary>
		/// <param name="variable">The variable to check against.</param>
		/// <returns></returns>
		public int GetFirstValidDefinedAndNotHiddenIndex(Guid variable)
		{
			int variableIndex = this.GetVariableIndex(variable);
			// Invalid points are suppressed. -1 is returned when no point qualifies, including on
			// an empty matrix.
			bool[] validIndexes = this.GetApplicableIndices(variableIndex, true, 0, this.PointCount);

			int index = -1;
			for (int i = 0; i < this.PointCount && index == -1; i++)
			{
				if (validIndexes[i])
				{
					index = i;
				}
			}
			return (index);
		}

		/// <summary>
		/// Returns the last bookended flag to the last valid point.
		/// </summary>
		/// <param name="variable">The variable to check against.</param>
		/// <returns></returns>
		public int GetLastValidDefinedAndNotHiddenIndex(Guid variable)
		{
			int variableIndex = this.GetVariableIndex(variable);
			// Invalid points are suppressed. -1 is returned when no point qualifies, including on
			// an empty matrix.
			bool[] validIndexes = this.GetApplicableIndices(variableIndex, true, 0, this.PointCount);

			int index = -1;
			for (int i = this.PointCount - 1; i >= 0 && index == -1; i--)
			{
				if (validIndexes[i])
				{
					index = i;
				}
			}
			return (index);
		}
		#endregion

        #region < Applicability Methods >
        /// <summary>
        /// Returns an array of flags based on the data retrevial configuration
        /// as well as which index range it should get the results from
        /// </summary>
        /// <param name="variableIndex">the index of the variable to check.</param>
        /// <param name="suppressInvalid">boolean to set invalid or not.</param>
        /// <param name="startIndex">the starting index.</param>
        /// <param name="count">the lenth of the variable</param>
        /// <returns></returns>
        public bool[] GetApplicableIndices(int variableIndex, bool suppressInvalid, int startIndex, int count)
        {
            lock (_key)
            {
                if (suppressInvalid)
                {
                    // The point validity mask is handed to the column as its input.
                    bool[] validIndexes = this.GetPointsValidity(startIndex, count);
					return (_data[variableIndex].GetApplicableIndices(validIndexes, startIndex, count));
                }
                else
                {
                    return (_data[variableIndex].GetApplicableIndices(startIndex, count));
                }
            }
        }

        /// <summary>
        /// Returns an array of flags based on the data retrevial configuration
        /// as well as which index range it should get the results from
        /// </summary>
        /// <param name="variableIndex1">the index of the variable to check.</param>
        /// <param name="variableIndex2">the index of the variable to check.</param>
        /// <param name="suppressInvalid">boolean to set invalid or not.</param>
        /// <param name="startIndex">the starting index.</param>
        /// <param name="count">the lenth of the variable</param>
        public bool[] GetApplicableIndices(int variableIndex1, int variableIndex2, bool suppressInvalid, int startIndex, int count)
        {
            lock (_key)
            {
                // Get the applicable indexes from col1
                bool[] applicable2;
                if (suppressInvalid)
                {
                    var validIndexes = this.GetPointsValidity(startIndex, count);
                    bool[] applicable1 = _data[variableIndex1].GetApplicableIndices(validIndexes, startIndex, count);
                    // The second column gets the first column's result as its input.
                    applicable2 = _data[variableIndex2].GetApplicableIndices(applicable1, startIndex, count);
                }
                else
                {
                    bool[] applicable1 = _data[variableIndex1].GetApplicableIndices(startIndex, count);
                    applicable2 = _data[variableIndex2].GetApplicableIndices(applicable1, startIndex, count);
                }
                return (applicable2);
            }
        }

        /// <summary>
        /// Returns an array of flags based on the data retrevial configuration
        /// as well as which index range it should get the results from
        /// </summary>
        /// <param name="variableIndicies">the list of indicies of variables to check.</param>
        /// <param name="suppressInvalid">boolean to set invalid or not.</param>
        /// <param name="startIndex">the starting index.</param>
        /// <param name="count">the lenth of the variable</param>
        public bool[] GetApplicableIndices(List<Int32> variableIndicies, bool suppressInvalid, int startIndex, int count)
        {
            lock (_key)
            {
                // Get all the applicable indexes from col1
                bool[] appliable = null;
                // With invalid points suppressed, an empty list returns just the point validity.
                if (suppressInvalid)
                {
                    var validIndexes = this.GetPointsValidity(startIndex, count);
                    appliable = validIndexes;
                    foreach (int vi in variableIndicies)
                        appliable = _data[vi].GetApplicableIndices(appliable, startIndex, count);
                }
                else
                {
                    foreach (int vi in variableIndicies)
                    {
                        // Each column gets the previous result as its input. With an empty list
                        // and no suppression the result is null.
                        appliable = appliable == null ?
                            _data[vi].GetApplicableIndices(startIndex, count) :
                            _data[vi].GetApplicableIndices(appliable, startIndex, count);
                    }
                }
                return (appliable);
            }
        }

        /// <summary>
        /// returns an array of bools for the points validity for the given range.
        /// </summary>
        /// <param name="startIndex">the starting index to check.</param>
        /// <param name="count">the amount of indexes to check.</param>
        private bool[] GetPointsValidity(int startIndex, int count)
        {
            // startIndex + count must not exceed the number of points.
            bool[] validity = new bool[count];
            for (int i = 0; i < count; i++)
            {
                validity[i] = _pointFlags[startIndex + i].Valid;
            }
            return (validity);
        }
        #endregion

		#region <Transactioned Event Code>
		public ITransactionManager TransactionManager
		{
			get
			{
				lock (_key)
				{
					return (_transactionManager);
				}
			}

			set
			{
				lock (_key)
				{
					// The block runs when a different manager is assigned, and also when none is
					// set yet. A null value is then replaced by a fresh TransactionManager, so
					// _transactionManager and _key are not null after the setter.
					if (!ReferenceEquals(_transactionManager, value) || _transactionManager == null)
					{
                        // Unhook from the old manager first. Otherwise its transactions would
                        // still start and end batching on this matrix's events after the switch.
                        if (_transactionManager != null)
                        {
                            _transactionManager.OnStartTransaction -= OnStartTransaction;
                            _transactionManager.OnEndTransaction -= OnEndTransaction;
                        }

						_transactionManager = value ?? new TransactionManager();
						// From here on every lock in this class uses the transaction manager's
						// key, so matrices that share one manager also share one lock. Code
						// already inside a lock(_key) block keeps holding the object that was
						// current when it entered, not this new key.
						_key = _transactionManager.Key;

                        // Bring the event batching in line with the new manager. If the new
                        // manager is in the middle of a transaction, batching starts now. If
                        // batching was left open under the old manager and the new one is idle, it
                        // is closed here so that held events are released.
                        if (_transactionManager.TransactionActive && !_events.TransactionActive)
                        {
                            _events.StartTransaction();
                        }
                        else if (!_transactionManager.TransactionActive && _events.TransactionActive)
                        {
                            _events.EndTransaction();
                        }

						// Hooked last, after the state sync, so every later start and end on the
						// new manager is forwarded to _events exactly once.
						_transactionManager.OnStartTransaction += OnStartTransaction;
                        _transactionManager.OnEndTransaction += OnEndTransaction;
                    }
				}
			}
		}

        /// <summary>
        /// Forwards the manager's transaction start to the event batching.
        /// </summary>
        private void OnStartTransaction(object sender, EventArgs args)
		{
			_events.StartTransaction();
		}

        /// <summary>
        /// Forwards the manager's transaction end, which releases the batched events.
        /// </summary>
        private void OnEndTransaction(object sender, EventArgs args)
		{
			_events.EndTransaction();
        }
		#endregion

		#region <Others>
        /// <summary>
        /// Finds a nearest point to the specified one.  The nearest point has a lesser value
        /// in the specified variable.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="pointNumber"></param>
        /// <param name="variableId">The variable to find.</param>
        /// <returns>The point number of the nearest previous point.</returns>
        public int FindNearestPreviousPointTo(ResultsMatrix source, int pointNumber, Guid variableId)
        {
            lock (_key)
            {
                int nearest = -1;
                double nearestDiff = Double.MinValue;

                if (source.ContainsVariable(variableId) && this.ContainsVariable(variableId))
                {
                    double sourceX = source.GetDouble(variableId, pointNumber);
                    int index = this.GetVariableIndex(variableId);

                    // Check each point we have until we either fall under the source value or we are 
                    // done checking the range of points we have... have to search the range
                    // every time because user could swap order of columns
                    int count = this.PointCount;
                    for (int i = 0; i < count; i++)
                    {
                        double destinationX = this.GetDouble(index, i);
                        if (destinationX < sourceX && destinationX > nearestDiff)
                        {
                            nearest = i;
                            nearestDiff = destinationX;
                        }

                    }
                }

                return (nearest);
            }
        }

        /// <summary>
        /// Finds the point with the smallest value strictly above the source point's value. -1
        /// means none was found or the variable is missing from either matrix; for ties, the
        /// earliest point wins.
        /// </summary>
        public int FindNearestSubsequentPointTo(ResultsMatrix source, int pointNumber, Guid variableId)
        {
            lock (_key)
            {
                int nearest = -1;
                double nearestDiff = Double.MaxValue;

                if (source.ContainsVariable(variableId) && this.ContainsVariable(variableId))
                {
                    double sourceX = source.GetDouble(variableId, pointNumber);
                    int index = this.GetVariableIndex(variableId);

                    // Check each point we have until we either rise over the source value or we are 
                    // done checking the range of points we have... have to search the range
                    // every time because user could swap order of columns
                    int count = this.PointCount;
                    for (int i = 0; i < count; i++)
                    {
                        double destinationX = this.GetDouble(index, i);
                        if (destinationX > sourceX && destinationX < nearestDiff)
                        {
                            nearest = i;
                            nearestDiff = destinationX;
                        }

                    }
                }

                return (nearest);
            }
        }

        /// <summary>
		/// Clears all of the variables of their modified flags.
		/// </summary>
		public void ClearAllModifiedFlags(bool includeModifiedSinceCreation)
		{
			lock (_key)
			{
				int columnCount = VariableCount;
				int pointCount = PointCount;

				// Clear the modified since creation flags of values, columns and points if requested
				for (int i = 0; i < columnCount; i++)
				{
					for (int j = 0; j < pointCount; j++)
					{
						if (includeModifiedSinceCreation)
						{
							ClearValueFlag(i, j, ResultsValueStoredFlags.ModifiedSinceCreation);
						}
					}

                    if (includeModifiedSinceCreation)
					{
						ClearColumnFlag(i, ResultsColumnStoredFlags.ModifiedSinceCreation);
					}
				}
				for (int j = 0; j < pointCount; j++)
				{
                    if (includeModifiedSinceCreation)
					{
						ClearPointFlag(j, ResultsPointStoredFlags.ModifiedSinceCreation);
					}
				}
			}
		}
		#endregion

        #region <Caching>
        #region <CachePoints>
        /// <summary>
        /// Reads the two columns in chunks of bufferSize points and hands each chunk to the
        /// caller's callbacks. Each pass advances by the chunk size, so bufferSize must be
        /// positive. beforePositionsCached receives the previous call's result, or true for the
        /// first chunk. onPositionsCached is called for every chunk, with 0 when there are no axes.
        /// </summary>
        public void CachePoints(
            Int32 columnIndexX
            , Int32 columnIndexY
            , bool ignoreHidden
            , Int32 startIndex
            , Int32 numberOfPointsToCache
            , Int32 bufferSize
            , ICacheHelper helper
            , Func<Boolean> hideInvalidPoints 
            , Action<Int32, double[], double[]> convertDataToDisplay
            , Action<Int32> onPositionsCached
            , Func<bool> hasAxes
            , Func<Int32, bool, int, double[], double[], bool[], bool> beforePositionsCached
            , Func<Double[]> shallowCloneXValues
            , Func<Double[]> shallowCloneYValues
            )
        {
            int numberOfPointsCached = 0;
            bool cacheBefore = true;
            while (numberOfPointsCached < numberOfPointsToCache)
            {
                // Full chunks until the last one; for example, 2500 points with a buffer of 1000
                // are read as 1000, 1000 and 500.
                int numberOfPointsRead = GetBufferNumberOfPoints(numberOfPointsCached, bufferSize, numberOfPointsToCache);
                int processingPointIndex = numberOfPointsCached + startIndex;

                double[] valuesAsX;
                double[] valuesAsY;
                int[] indices;
                bool[] doDisplayFlags;
                // Both columns and the display flags for a chunk are read inside one transaction.
                using (Transaction tx = Transaction.On(this))
                {
                    var collection = GetColumnValuesAndIndices(columnIndexX, columnIndexY, processingPointIndex, numberOfPointsRead, ignoreHidden, hideInvalidPoints != null, hideInvalidPoints != null && hideInvalidPoints());
                    valuesAsX =  collection.Item1;
                    valuesAsY = collection.Item2;
                    indices = collection.Item3;
                    doDisplayFlags = collection.Item4;
                }
                // The returned value carries into the next chunk's call, so the caller can keep
                // state across chunks.
                cacheBefore = beforePositionsCached(bufferSize, cacheBefore, numberOfPointsRead, valuesAsX, valuesAsY, doDisplayFlags);

                int ptsCached = 0;
                // Without axes nothing can be positioned, so the chunk counts as cached with 0
                // points while the loop still advances.
                if (hasAxes())
                {
                    // Let UI cache its values
                    double[] clonedValuesX = shallowCloneXValues();
                    double[] clonedValuesY = shallowCloneYValues();
                    ptsCached = CacheDisplayPositionsInner(numberOfPointsRead, helper, clonedValuesX, clonedValuesY, indices, convertDataToDisplay);
                }

                onPositionsCached(ptsCached);
                numberOfPointsCached += numberOfPointsRead;
            }
        }

        /// <summary>
        /// Copies only a portion of the points from the matrix in order to cache
        /// the remaining portion of points and add them to the existing plot.
        /// </summary>
        /// <param name="columnIndexX"></param>
        /// <param name="columnIndexY"></param>
        /// <param name="xScale"></param>
        /// <param name="yScale"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="startIndex">Starting point index to begin caching at.</param>
        /// <param name="numberOfPointsToCache">Number of points to cache.</param>
        /// <param name="bufferSize"></param>
        /// <param name="helper"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="convertDataToDisplay"></param>
        /// <param name="onPositionsCached"></param>
        public void AppendPointsToCachedCurve(
            Int32 columnIndexX
            , Int32 columnIndexY
            , DoubleRange xScale
            , DoubleRange yScale
            , bool ignoreHidden
            , Int32 startIndex
            , Int32 numberOfPointsToCache
            , Int32 bufferSize
            , ICacheHelper helper
            , Func<Boolean> hideInvalidPoints
            , Action<Int32, double[], double[]> convertDataToDisplay
            , Action<Int32> onPositionsCached
            , Func<bool> hasAxes
            , Func<Int32, bool, int, double[], double[], bool[], bool> beforePositionsCached
            , Func<Double[]> shallowCloneXValues
            , Func<Double[]> shallowCloneYValues
            )
        {
            // Delegates to the overload that takes no scales; xScale and yScale are not used.
            CachePoints(columnIndexX, columnIndexY, ignoreHidden, startIndex, numberOfPointsToCache, bufferSize, helper, hideInvalidPoints, convertDataToDisplay, onPositionsCached, hasAxes,beforePositionsCached, shallowCloneXValues, shallowCloneYValues);
        }

		/// <summary>
		/// Caches all of the matrix point positions.
		/// </summary>
		/// <param name="columnIndexX">column with X values to cache.</param>
		/// <param name="columnIndexY">column with Y values to cache.</param>
		/// <param name="xScale">X minmax used for scaling in optimized manner</param>
		/// <param name="yScale">Y minmax used for scaling in optimized manner</param>
		/// <param name="ignoreHidden">flag to indicate to ignore hidden points</param>
		/// <param name="startIndex">starting point index to begin caching at.</param>
		/// <param name="numberOfPointsToCache">number of points to cache.</param>
		/// <param name="bufferSize">Number of matrix points to read from matrix at time (internally).</param>
		/// <param name="helper"></param>
		/// <param name="hideInvalidPoints"></param>
		/// <param name="convertDataToDisplay"></param>
        /// <param name="onPositionsCached"></param>
		public void CachePoints(
			Int32 columnIndexX
			, Int32 columnIndexY
			, DoubleRange xScale
			, DoubleRange yScale
			, bool ignoreHidden
			, Int32 startIndex
			, Int32 numberOfPointsToCache
            , Int32 bufferSize
            , ICacheHelper helper
            , Func<Boolean> hideInvalidPoints
            , Action<Int32, double[], double[]> convertDataToDisplay
            , Action<Int32> onPositionsCached
            , Func<bool> hasAxes
            , Func<Int32, bool, int, double[], double[], bool[], bool> beforePositionsCached
            , Func<Double[]> shallowCloneXValues
            , Func<Double[]> shallowCloneYValues
            )
		{
            // A buffer size of zero or less turns caching off; no callback is called and nothing
            // is read.
            if (bufferSize <= 0)
            {
                // bufferSize == 0 turns off caching
                return;
            }

            var numberOfPointsCached = 0;
			var cacheBefore = true;

            // Loop until we have cached all the points we need to
			while (numberOfPointsCached < numberOfPointsToCache)
			{
                // Get the number of points for this read through
                int numberOfPointsRead = GetBufferNumberOfPoints(numberOfPointsCached, bufferSize, numberOfPointsToCache);
                int startIndexForReadCache = numberOfPointsCached + startIndex;

                // Read the data
                double[] valuesAsX;
                double[] valuesAsY;
                int[] indices;
                bool[] doDisplayFlags;
                using (Transaction tx = Transaction.On(this))
                {
                    var collection = GetColumnValuesAndIndices(columnIndexX, columnIndexY, startIndexForReadCache, numberOfPointsRead, ignoreHidden, hideInvalidPoints != null, hideInvalidPoints != null && hideInvalidPoints());
                    valuesAsX = collection.Item1;
                    valuesAsY = collection.Item2;
                    indices = collection.Item3;
                    doDisplayFlags = collection.Item4;
                }
                cacheBefore = beforePositionsCached(bufferSize, cacheBefore, numberOfPointsRead, valuesAsX, valuesAsY, doDisplayFlags);

                int ptsCached = 0;
                if (hasAxes())
                {
                    // Only cache if we have axes
                    // Let UI cache its values
                    double[] clonedValuesX = shallowCloneXValues();
                    double[] clonedValuesY = shallowCloneYValues();
                    ptsCached = CacheDisplayPositionsInner(numberOfPointsRead, helper, clonedValuesX, clonedValuesY, indices, convertDataToDisplay);
                }

                onPositionsCached(ptsCached);
		    	numberOfPointsCached += numberOfPointsRead;
		    }
		}

        /// <summary>
        /// valueIndex is the number of points already handled. The result is bufferSize, or what is
        /// left when less than a full buffer remains. For example, index 2000, buffer 1000 and
        /// total 2500 give 500.
        /// </summary>
        private static Int32 GetBufferNumberOfPoints(Int32 valueIndex, Int32 bufferSize, Int32 numberOfPointsToCache)
        {
            Int32 numberOfPointsRead = valueIndex + bufferSize <= numberOfPointsToCache ? bufferSize : numberOfPointsToCache - valueIndex;
            return (numberOfPointsRead);
        }
        #endregion
        #region <Cache Display Positions>
        /// <summary>
        /// Converts the whole chunk to display units in place, then offers each point to the
        /// helper. The helper returns the running count of points actually cached, and that count
        /// is passed back in for the next point.
        /// </summary>
        private static Int32 CacheDisplayPositionsInner(int count, ICacheHelper helper, double[] valuesX, double[] valuesY, int[] indices, Action<Int32, double[], double[]> convertDataToDisplay)
        {
            int pointsCached = 0;

            int[] pointIndexes = indices;

            // Runs before the loop, so x and y below are already display values.
            convertDataToDisplay(count, valuesX, valuesY);

            for (int i = 0; i < count; i++)
            {
                double x = valuesX[i];
                double y = valuesY[i];
                int pointIndex = pointIndexes[i];

                pointsCached = helper.TryCachePoint(pointsCached, valuesX, valuesY, i, x, y, pointIndex);
            }

            return (pointsCached);
        }
        #endregion


        #region <Finding Range"
		/// <summary>
		/// Method used for handling a scale of results matrix series data, i.e. find the max and min of a set of data.
		/// <remarks>
		/// Expects that count matches between the two inputted lists
        /// </remarks>
		/// </summary>
		/// <param name="mainAxisResultsVariableIndex">The main axis results variable index.</param>
		/// <param name="otherAxisResultsVariableIndex">The y axis results variable index (used in case of log scale).</param>
		/// <param name="valueOffset">The current value offset.</param>
		/// <param name="cachedNumberOfPoints">The cached number of points.</param>
		/// <param name="bufferSize">Size of the buffer.</param>
		/// <param name="ignoreHidden">if set to <c>true</c> [ignore hidden].</param>
		/// <param name="isLogScale">if set to <c>true</c> if current axis is log.</param>
		/// <param name="isAbsoluteScale">if set to <c>true</c> if current axis is abs value.</param>
		/// <param name="convertBeforeChecking">if set to <c>true</c> if values need to be converted before checking (for displaying).</param>
		/// <param name="otherIsLogScale">if set to <c>true</c> if other axis is log.</param>
		/// <param name="otherIsAbsoluteScale">if set to <c>true</c> if other axis is abs value.</param>
		/// <param name="applyShiftFactorAndConvertToDisplayMainAxis">Delegate for convert if required.</param>
		/// <param name="applyShiftFactorAndConvertToDisplayOtherAxis">Delegate for convert if required.</param>
		/// <param name="hideInvalidPoints">Hide invalid points flag.</param>
		/// <param name="flagInfinity">Delegate for flagging an infinity.</param>
		/// <param name="valueRange">The value range will be returned here.</param>
        public void FindRange(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
		{
			// Widens valueRange over the given span of points, one buffer at a time, and never
			// narrows it. When the other axis is logarithmic, points whose other value is zero or
			// less (after Abs if that axis is absolute) are skipped, because they cannot be drawn.
			// On a logarithmic main axis only positive values count; for example, values {-2, 0,
			// 5} widen the range with 5 alone.
			while (valueOffset < cachedNumberOfPoints)
			{
				// Same chunking as CachePoints: full buffers, then the remainder.
				int numberOfPointsRead = valueOffset + bufferSize <= cachedNumberOfPoints ? bufferSize : cachedNumberOfPoints - valueOffset;

                double[] mainAxisBuffer = GetDoubles(mainAxisResultsVariableIndex, valueOffset, numberOfPointsRead, ignoreHidden);
                double[] otherAxisBuffer = null;
				// The other axis is read only when it is logarithmic, because only then does it
				// decide which points count.
				if (otherIsLogScale)
				{
                    otherAxisBuffer = GetDoubles(otherAxisResultsVariableIndex, valueOffset, numberOfPointsRead, ignoreHidden);
				}
				
				if (ignoreHidden == false)
				{
                    Func<bool> hide = hideInvalidPoints;
                    if (hide == null)
                    {
                        // When hidden points are considered and no hideInvalidPoints delegate was
                        // given, the method returns at once and leaves valueRange as it was.
                        return;
                    }

				    // The display mask is recomputed for this chunk from both columns, optionally
				    // dropping invalid points.
				    doDisplayFlags = GetApplicableIndices(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, hide(), valueOffset, numberOfPointsRead);
                }
				else
				{
					for (int index = 0; index < bufferSize; index++)
					{
						doDisplayFlags[index] = true;
					}
				}

				// The caller's infinity check runs on the raw values, before any display
				// conversion.
				flagInfinity(mainAxisBuffer, otherAxisBuffer, 0, doDisplayFlags, numberOfPointsRead, ignoreHidden);

				// Conversion happens before the comparison only when asked for, so the range is
				// then in display units.
				if(convertBeforeChecking)
				{
					applyShiftFactorAndConvertToDisplayMainAxis(mainAxisBuffer, numberOfPointsRead);
				}
				if (otherIsLogScale)
				{
					applyShiftFactorAndConvertToDisplayOtherAxis(otherAxisBuffer, numberOfPointsRead);
				}

				for (int index = 0; index < numberOfPointsRead; index++)
				{
					if (!doDisplayFlags[index])
					{
						continue;
					}
					bool isValueInvalid = false;
					// The other axis is checked first; a point it rules out never reaches
					// valueRange.
					if(otherIsLogScale)
					{
						double compare = otherAxisBuffer[index];
						if(otherIsAbsoluteScale)
						{
							compare = Math.Abs(compare);
						}
						// Zero counts as invalid as well as negative values, since neither can be
						// shown on a log axis.
						isValueInvalid = DoubleRange.ValueLessThanOrEqual(compare, 0d);
					}
						
					if (!isValueInvalid)
					{
						double testValue = mainAxisBuffer[index];
						if (isAbsoluteScale)
						{
							testValue = Math.Abs(testValue);
						}
						if (isLogScale)
						{
							// Zero and negative values are dropped for a log main axis, after Abs
							// is applied if the axis is absolute.
							if (testValue > 0)
							{
								valueRange.Update(testValue);
							}
						}
						else
						{
							valueRange.Update(testValue);
						}
					}
				}

				// valueOffset is a copy, so moving it here does not affect the caller.
				valueOffset += numberOfPointsRead;
			}
		}
        #endregion

        /// <summary>
        /// Method finds range for a given full X scale and stores it.
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="isLogScale"></param>
        /// <param name="isAbsoluteScale"></param>
        /// <param name="convertBeforeChecking"></param>
        /// <param name="otherIsLogScale"></param>
        /// <param name="otherIsAbsoluteScale"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="doDisplayFlags"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="flagInfinity"></param>
        /// <param name="valueRange"></param>
		public void FindRangeXAxis(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
		{
			FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
				ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
				doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints, 
				flagInfinity, ref valueRange);
		}

        /// <summary>
        /// Method finds ranges for a given disctinct X scale and stores it there.
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="isLogScale"></param>
        /// <param name="isAbsoluteScale"></param>
        /// <param name="convertBeforeChecking"></param>
        /// <param name="otherIsLogScale"></param>
        /// <param name="otherIsAbsoluteScale"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="ignoreHidden"></param>
        /// <param name="doDisplayFlags"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
        /// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
        /// <param name="hideInvalidPoints"></param>
        /// <param name="flagInfinity"></param>
        /// <param name="valueRange"></param>
		public void FindRangeXAxis_GetRangeForScaleIsValid(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
		{
			FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
				ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
				doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints,
				flagInfinity, ref valueRange);
		}
		
		/// <summary>
		/// Method finds range of distinct x scale and stores it in an optimized way (thus the seemming code replication)
		/// </summary>
		/// <param name="mainAxisResultsVariableIndex"></param>
		/// <param name="valueOffset"></param>
		/// <param name="isLogScale"></param>
		/// <param name="isAbsoluteScale"></param>
		/// <param name="convertBeforeChecking"></param>
		/// <param name="otherIsLogScale"></param>
		/// <param name="otherIsAbsoluteScale"></param>
		/// <param name="otherAxisResultsVariableIndex"></param>
		/// <param name="cachedNumberOfPoints"></param>
		/// <param name="bufferSize"></param>
		/// <param name="ignoreHidden"></param>
		/// <param name="doDisplayFlags"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
		/// <param name="hideInvalidPoints"></param>
		/// <param name="flagInfinity"></param>
		/// <param name="valueRange"></param>
        public void RecalculateXAxisScale(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
        {
            // A buffer size of zero or less leaves the range untouched.
            if (bufferSize > 0)
            {
				FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
					ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
					doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints,
					flagInfinity, ref valueRange);
            }
        }

		/// <summary>
		/// Method finds range for a given full Y scale and stores it in an optimized way (thus the seemming code replication).
		/// </summary>
		/// <param name="mainAxisResultsVariableIndex"></param>
		/// <param name="valueOffset"></param>
		/// <param name="isLogScale"></param>
		/// <param name="isAbsoluteScale"></param>
		/// <param name="convertBeforeChecking"></param>
		/// <param name="otherIsLogScale"></param>
		/// <param name="otherIsAbsoluteScale"></param>
		/// <param name="otherAxisResultsVariableIndex"></param>
		/// <param name="cachedNumberOfPoints"></param>
		/// <param name="bufferSize"></param>
		/// <param name="ignoreHidden"></param>
		/// <param name="doDisplayFlags"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
		/// <param name="hideInvalidPoints"></param>
		/// <param name="flagInfinity"></param>
		/// <param name="valueRange"></param>
		public void FindRangeYAxis(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
		{
			FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
				ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
				doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints,
				flagInfinity, ref valueRange);
		}

		/// <summary>
		/// Method finds range for a given distinct Y scale and stores it there.
		/// </summary>
		/// <param name="mainAxisResultsVariableIndex"></param>
		/// <param name="valueOffset"></param>
		/// <param name="isLogScale"></param>
		/// <param name="isAbsoluteScale"></param>
		/// <param name="convertBeforeChecking"></param>
		/// <param name="otherIsLogScale"></param>
		/// <param name="otherIsAbsoluteScale"></param>
		/// <param name="otherAxisResultsVariableIndex"></param>
		/// <param name="cachedNumberOfPoints"></param>
		/// <param name="bufferSize"></param>
		/// <param name="ignoreHidden"></param>
		/// <param name="doDisplayFlags"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
		/// <param name="hideInvalidPoints"></param>
		/// <param name="flagInfinity"></param>
		/// <param name="valueRange"></param>
		public void FindRangeYAxis_GetRangeForScaleIsValid(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
		{
			FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
				ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
				doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints,
				flagInfinity, ref valueRange);
		}

		/// <summary>
		/// Method finds range of distinct Y scale and stores it in an optimized way (thus the seemming code replication)
		/// </summary>
		/// <param name="mainAxisResultsVariableIndex"></param>
		/// <param name="valueOffset"></param>
		/// <param name="isLogScale"></param>
		/// <param name="isAbsoluteScale"></param>
		/// <param name="convertBeforeChecking"></param>
		/// <param name="otherIsLogScale"></param>
		/// <param name="otherIsAbsoluteScale"></param>
		/// <param name="otherAxisResultsVariableIndex"></param>
		/// <param name="cachedNumberOfPoints"></param>
		/// <param name="bufferSize"></param>
		/// <param name="ignoreHidden"></param>
		/// <param name="doDisplayFlags"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayMainAxis"></param>
		/// <param name="applyShiftFactorAndConvertToDisplayOtherAxis"></param>
		/// <param name="hideInvalidPoints"></param>
		/// <param name="flagInfinity"></param>
		/// <param name="valueRange"></param>
        public void RecalculateYAxisScale(
			int mainAxisResultsVariableIndex
			, int otherAxisResultsVariableIndex
			, int valueOffset
			, int cachedNumberOfPoints
			, int bufferSize
			, bool ignoreHidden
			, bool isLogScale
			, bool isAbsoluteScale
			, bool convertBeforeChecking
			, bool otherIsLogScale
			, bool otherIsAbsoluteScale
			, bool[] doDisplayFlags
			, Action<double[], int> applyShiftFactorAndConvertToDisplayMainAxis
            , Action<double[], int> applyShiftFactorAndConvertToDisplayOtherAxis
            , Func<bool> hideInvalidPoints
			, Func<double[], double[], int, bool[], int, bool, bool> flagInfinity
			, ref DoubleRange valueRange)
        {
            // A buffer size of zero or less leaves the range untouched.
            if (bufferSize > 0)
            {
				FindRange(mainAxisResultsVariableIndex, otherAxisResultsVariableIndex, valueOffset, cachedNumberOfPoints, bufferSize,
					ignoreHidden, isLogScale, isAbsoluteScale, convertBeforeChecking, otherIsLogScale, otherIsAbsoluteScale,
					doDisplayFlags, applyShiftFactorAndConvertToDisplayMainAxis, applyShiftFactorAndConvertToDisplayOtherAxis, hideInvalidPoints,
					flagInfinity, ref valueRange);
            }
        }

        /// <summary>
        /// Method finds range for a given Y scale by iterating through entire matrix and stores it in an optimized way.
        /// </summary>
        /// <param name="mainAxisResultsVariableIndex"></param>
        /// <param name="otherAxisResultsVariableIndex"></param>
        /// <param name="valueOffset"></param>
        /// <param name="cachedNumberOfPoints"></param>
        /// <param name="bufferSize"></param>
        /// <param name="args"></param>
        /// <param name="previousRange"></param>
        /// <returns></returns>
        public DoubleRange RecalculateYAxisScale(int mainAxisResultsVariableIndex, int otherAxisResultsVariableIndex, int valueOffset, int cachedNumberOfPoints, int bufferSize
            , FindRangeArgs args, DoubleRange previousRange)
        {
            // A buffer size of zero or less leaves the previous range as it is.
            if (bufferSize <= 0)
            {
                return previousRange;
            }

            RecalculateYAxisScale(
                   mainAxisResultsVariableIndex, otherAxisResultsVariableIndex,
                    valueOffset, cachedNumberOfPoints, bufferSize,
                    args.ignoreHidden,
                    args.isLogScale, args.isAbsoluteScale,
                    args.convertBeforeChecking,
                    args.otherIsLogScale, args.otherIsAbsoluteScale,
                    args.doDisplayFlags,
                    args.applyShiftFactorAndConvertToDisplayMainAxis, args.applyShiftFactorAndConvertToDisplayOtherAxis,
                    args.hideInvalidPoints, args.flagInfinity,
                    ref previousRange);

            return previousRange;
        }
        #endregion
		#endregion

        #region IPlottingDataSource Methods
        /// <summary>
		/// Updates anything having to do with the shared/distinct behavior of the data delegates. A shared data delegate uses
		/// the ParentMatrix as the delegate while a distinct data delegate uses this matrix as its delegate (this).
		/// </summary>
        public void UpdateDataDelegate(Func<IResultsMatrix> dataDelegate)
        {
        }
        #endregion

        #region Internals
        #region Variable Management
        /// <summary>
		/// Notifies the matrix that it has been setup within a new zone.
		/// </summary>
		/// <param name="zone"></param>
		internal void SetOwningZone(IResultsZone zone)
		{
			_zone = zone;
			// A calculator exists only when the zone supplies a factory. With a null factory any
			// calculator already held is kept unchanged.
			IResultsMatrixCalculatorFactory factory = zone.CalculatorFactory;
			if(factory != null)
			{
				_calculator = factory.CreateCalculator(this);
				// Passes on a suspension that was set before the calculator existed;
				// CalculationsSuspended stores the value for this reason.
				_calculator.CalculationsSuspended = _calculationsSuspended;
                // A flag that came from a file or a copy only records the state. The new
                // calculator has not set up its calculations, so the flag is cleared and set again
                // through the property, which calls InitializeCalculations.
                if (_calculatorActive)
                {
                    // If calculator was active on deserialization, we need to reinitialize.
                    _calculatorActive = false;  //Set to false because reinitializing calculator to true.
                    CalculatorActive = true;
                }
			}
		}


		/// <summary>
		/// Notifies the matrix that it has been setup within an existing zone.
		/// </summary>
		/// <param name="zone"></param>
		internal void ReinstateOwningZone(IResultsZone zone)
		{
			// Same setup as for a new zone, including a new calculator from the zone's factory.
			SetOwningZone(zone);
		}
		#endregion
		#region Check Parameters
		private void CheckIndexParameter(int index)
		{
			// Valid indexes are 0 to VariableCount - 1 inclusive, so every index throws when there
			// are no columns.
			CheckParameter.ForOutOfRange(index, 0, this.VariableCount - 1);
		}

		private void CheckPointNumberParameter(int pointNumber)
		{
			// Valid point numbers are 0 to PointCount - 1 inclusive, so every point throws on an
			// empty matrix.
			CheckParameter.ForOutOfRange(pointNumber, 0, this.PointCount - 1);
		}
		#endregion
        #region Updates
        /// <summary>
        /// Point data lives beside the columns. With no columns PointCount is 0, so the point lists
        /// are emptied to match.
        /// </summary>
        private void CheckForMatrixCleared()
        {
            if (VariableCount == 0)
            {
                // clear point flags list and comments
                _pointFlags.Clear();
                _pointComments.Clear();
                _pointAttachments.Clear();

                _events.Changed(new MatrixClearedEventArgs());
            }
        }

        /// <summary>
        /// Raises the zone's dirty event only on the transition from clean to dirty, so a burst of
        /// edits between saves produces one event. In this class only a write clears the flag.
        /// Without a zone the flag is still set, but no event is raised.
        /// </summary>
        private void RegisterDirty()
        {
            if (!_dirty)
            {
                _dirty = true;
                if (_zone != null)
                {
                    this._zone.Events.Changed(new ResultsMatrixDirtyStateChangedEventArgs(_dirty));
                }
            }
        }
        #endregion
		#endregion

		#region Persistence

        #region Copy ops

        private void CopyFrom(object o, bool withData)
        {
            // Copies columns, point flags, comments and attachments. The id, zone and calculator
            // are not copied.
            lock (_key)
            {
                CheckParameter.ForNull(o);

                var other = (o as ResultsMatrix);
                // Throws if the argument is not a ResultsMatrix.
                CheckParameter.ForAsFailure(other);

                using (Transaction.On(other))
                {
                    // Starts from an empty matrix, so columns from before the copy are dropped.
                    Clear();

                    // Copied through the property. If this matrix has a calculator, it is
                    // initialized; otherwise only the state is recorded.
                    this.CalculatorActive = other._calculatorActive;

                    foreach (ResultsColumn sourceCol in other._data)
                    {
						ResultsColumn copyCol = new ResultsColumn();
						if (withData)
						{
							copyCol.CopyFrom(sourceCol);
						}
						else
						{
							// Copies the column setup without its values.
							copyCol.CopyFromNoData(sourceCol);
						}
                        _data.Add(copyCol);
                    }

                    foreach (ResultsPointFlags sourceFlags in other._pointFlags)
                    {
                        // Each point gets its own flags object, built from the source's flags.
                        var copyFlags = new ResultsPointFlags(sourceFlags);
                        _pointFlags.Add(copyFlags);
                    }
                    CacheBookmarkCount();

                    _pointComments.CopyFrom(other._pointComments);
                    _pointAttachments.CopyFrom(other._pointAttachments);

                    // The columns were added without map entries, so the map is rebuilt at the
                    // end.
                    RebuildVariableMap();
                }
            }
        }
        public void CopyFromNoData(object o)
        {
            CopyFrom(o, false);
        }
        public void CopyFrom(object o)
        {
            CopyFrom(o, true);
        }
        #endregion

        #region Analysis order per model
        /// <summary>
        /// Accessor to get analysis model ordering and names to work within our generation of analysis related calculable variables. 
        /// NOTE: The lists are left untouched if there is no calculator available for the matrix. 
        /// </summary>
        /// <param name="modelIds"></param>
        /// <param name="modelNames"></param>
        public void GetAnalysisModelOrder(List<Guid> modelIds, List<String> modelNames)
        {
            if (_calculator != null)
            {
                _calculator.GetAnalysisModelOrder(modelIds, modelNames);
            }
        }
        #endregion

        #region Reinstate Backup
        /// <summary>
        /// Finds differencees between matrix and backup matrix.
        /// </summary>
        /// <param name="sourceMatrix"></param>
        /// <returns></returns>
        internal List<Guid> FindDifferentColumnsInBackupMatrix(ResultsMatrix sourceMatrix)
        {
            // Expects this matrix to hold exactly one point more than the backup. Any other
            // difference reports every variable as changed. For example, a backup with 10 points
            // is compared column by column against 11 here, but against 10 or 12 everything is
            // returned.
            if (PointCount != sourceMatrix.PointCount + 1)
            {
                // Point count differences, we know there are differences in this matrix
                // and backup matrix. This causes a massive reaggregation of each
                // calculated vcolumn.
                return (GetVariables());
            }

            List<Guid> changes = new List<Guid>();
            for (int i = 0; i < VariableCount; i++)
            {
                ResultsColumn column = _data[i];
                Guid variable = column.VariableId;

                // First check variable existence in source (since sourceMatrix could have diff variables than current matrix)
                if (!sourceMatrix.ContainsVariable(variable))
                {
                    // Found variable in current matrix list but not in backup list, considered a change
                    changes.Add(variable);
                    continue;
                }

                // Compare the original version with the new version,
                // We can skip the boolean flags because they are calculated on the fly.
                // However, we need to check the backup to compare for the flags
                // on the new knot brought in.
                bool changed = false;
                // Only numeric columns are compared value by value; every other column is reported
                // as changed.
                if (IsColumnNumeric(i) == false)
                {
                    // Treat everything else as changed
                    changed = true;
                }
                else
                {
                    // The source column is looked up by variable ID, because the column order in
                    // the backup can differ from this matrix.
                    ResultsColumn sourceColumn = sourceMatrix[sourceMatrix.GetVariableIndex(variable)];
                    changed = !column.CheckIfBackupValuesEqualSource(sourceColumn);
                }

                // Add it if it has changed
                if (changed)
                {
                    changes.Add(variable);
                }
            }
            return (changes);
        }

        /// <summary>
        /// Take all of the values in this matrix and set into a blank matrix, this method is only
        /// for rollbacking into a backup matrix, not for reinstating an original matrix since point counts
        /// and such are not congrunet from an unchanged matrix to an original or visa versa.
        /// </summary>
        /// <param name="source"></param>
        internal void ReinstateBackupMatrix(ResultsMatrix source)
        {
            int pointCount = this.PointCount;
            int columnCount = this.VariableCount;
            // Walks the columns from the last one down. A column whose storage type differs is
            // removed and added again at the end, and columns below index i are not moved by that,
            // so the loop still visits each original column once.
            for (int i = columnCount - 1; i >= 0; i--)
            {
                ResultsColumn column = _data[i];
                Guid variableId = column.VariableId;

                // Check we have the variable to reinstate in the backup
                if (source.ContainsVariable(variableId))
                {
                    if (this.GetColumnStorageType(variableId) != source.GetColumnStorageType(variableId))
                    {
                        // The original column is of a different storage type than the backup
                        // column. To deal with this, remove and re-add the column with the correct
                        // data type and all point flags and clone the values into place
                        this.RemoveVariable(variableId);
                        // Re-adding creates an empty column of the backup's storage type, filled
                        // with default values for the current point count.
                        this.AddVariable(variableId, source.GetColumnStorageType(variableId));

                        // Check our point count 
                        var upper1Delta = pointCount != (source.PointCount + 1) ? true : false;
                        // Reads every backup value in one call. Dirty values in the backup are
                        // computed by its calculator.
                        double[] originalValues = source.GetDoubles(variableId, 0, source.PointCount);
                        ResultsValueFlags[] flags = source.GetValueFlags(source.GetVariableIndex(variableId), 0, source.PointCount);
                        // Backup point j-1 lands on point j here, one place later; for example,
                        // the backup value at point 4 goes to point 5. Point 0 keeps its default.
                        // A value becomes NaN when the point counts do not line up or when the
                        // backup value was modified by the user. The values are set as experiment
                        // values, so they are not recorded as user edits.
                        for (int j = 1; j < pointCount; j++)
                        {
                            // Values can't be copied down when the point counts differ or the backup value was modified
                            SetValue(variableId, j, 
                                (upper1Delta == true || flags[j-1].ModifiedSinceCreation == true)
                                ? Double.NaN : originalValues[j-1], FromExperiment.Yes);
                        }
                    }
                    else if (column.Active == false)
                    {
                        // Reactivate it so Bookends can open it back up
                        column.Active = true;
                        // A column with a matching storage type that was deactivated is switched
                        // back on and refilled from the backup column with the same variable ID.
                        column.ReinstateBackupFrom(source[source.GetVariableIndex(variableId)]);
                    }
                }
            }
        }
        #endregion

        #region Flags
        /// <summary>
        /// Resets all variables back to calcualted on an unsaved file round-trip.
        /// A variable can become stored with a file and appear as a variable in the
        /// list.  On an unsaved file, the only stored variables will be the fundamental
        /// variables and any extended variables the user has explicitly picked.
        /// </summary>
        /// <param name="stored"></param>
        internal void ResetToCalculated(List<Guid> stored)
        {
            // Only visible, non-calculated columns missing from the stored list become calculated
            // and unstored; hidden columns are left as they are.
            int variableCount = _data.Count;
            for (int i = 0; i < variableCount; i++)
            {
                Guid variableId = _data[i].VariableId;
                if (!stored.Contains(variableId) && 
                    _data[i].Calculated == false &&
                    _data[i].HiddenFromUser == false)
                {
                    _data[i].Calculated = true;
                    _data[i].StoredWithFile = false;
                }
            }
        }
        #endregion

        #region Reading and Writing
        public bool Read(BinaryReader reader, IFastSerializationLog log, object o )
        {
            lock (_key)
            {
                // ObjectTypeId and Version identify this object in the stream.
                FastSerializationReadHelper2 helper = new FastSerializationReadHelper2(ObjectTypeId, Version,  reader, log, this);

                byte thisVersion;
                int headerLength;
                bool read = helper.PreRead(out thisVersion, out headerLength);
                // Content is read only when PreRead reports that the object is present; the return
                // value says so.
                if (read)
                {
                    FastReadContent(reader, log, thisVersion, o);
                    helper.PostRead();
                }

                return (read);
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?), Keyword elementKeyword = null)
        {
            lock (_key)
            {
                // Writes under the lock, so no change can interleave with the fields written by
                // FastWriteContent.
                return Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version
                    , FastWriteContent);
            }
        }

        /// <summary>
        /// The field order here must match FastReadContent. The context argument does double duty.
        /// An IEnumerable&lt;Guid&gt; limits which stored columns are written inline. The exact
        /// DoNotClearModifiedFlagsDuringWrite string skips the modified-flag step at the end. Any
        /// other context is an ordinary save.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ResultsMatrixId, _id);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ZoneId, _zoneId);

            // Write out ResultsVariables (each one as its own row with a variable id parent and that id the path, so the variables become opaque in nature)
            Int32 variableCount = VariableCount;
            // The column count is written only in the legacy format; FastReadContent reads it back
            // as an Int32 before the columns.
            writer.WriteLegacyFormatOnly(variableCount);      //LEGACY FORMAT only
            ResultsColumnList rcols = _data;
            IEnumerable<Guid> desiredVariables = context as IEnumerable<Guid>;
            for (Int32 i = 0; i < variableCount; i++)
            {
                ResultsColumn col = rcols[i];
                // A column's data is written inline only if the column is stored with the file
                // and, when a filter is given, the filter names it. Every column still gets a row,
                // marked "no" when its data is left out, so the column list itself is never
                // filtered.
                bool canSaveInline = col.StoredWithFile && (desiredVariables == null || desiredVariables.Contains(col.VariableId));
                string saveInFile = canSaveInline ? "yes" : "no";
                EntityId? id = col.Write(writer, saveInFile);
                // We need to write the position here because desiredVariables have optionally been used as a filter, so we need to store the index
                // as it was originally so that we know to read it back that way, as rows will still be written where saveInFile is "no".
                writer.WriteField(id.Value, LegacyTriFileFormat.Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                // The index i is the position in the unfiltered list, so a reader can put every
                // column back in its original place even when some rows carry no data.
                writer.WriteField(entityId, LegacyTriFileFormat.Fields.ResultsColumn, id);
            }

            // Write out results flags
            EntityId? pointFlags = _pointFlags.Write(writer, context);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ResultsPointFlags, pointFlags);

            // Write out comments list
            EntityId? pointComments = _pointComments.Write(writer, context);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ResultsPointComments, pointComments);

            // Write out point attachments
            EntityId? pointAttachments = _pointAttachments.Write(writer, context);
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.ResultsPointAttachments, pointAttachments);
            
            // Write out calculator active flag
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.CalculatorActive, _calculatorActive);

            // Write suppressed flags
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.SuppressFlags, _suppressFlags);

            // Write calculations suspended
            writer.WriteField(entityId, LegacyTriFileFormat.Fields.CalculationsSuspended, _calculationsSuspended);

            // Clear modified flags after a save
            string forceNoClear = context as string;
            // Null, a variable filter or any other string all count as a normal save; only the
            // exact marker string skips this step.
            if ( forceNoClear == null ||  forceNoClear != DoNotClearModifiedFlagsDuringWrite)
            {
                ClearAllModifiedFlags(false);
            }

            // From here the matrix counts as saved. The next change goes through RegisterDirty and
            // raises the dirty event again, because that event fires only on the clean-to-dirty
            // transition.
            if (_dirty)
            {
                // Clear the dirty flag
                _dirty = false;
            }
        }
        
        /// <summary>
        /// Fields are read in the order FastWriteContent writes them: the two ids, the columns,
        /// point flags, comments, attachments, then the state flags. The matrix is cleared first so
        /// a reload never mixes with columns already present. Version gates keep older files
        /// readable. Files below version 3 carry no SuppressFlags value and keep the current one.
        /// Files below version 4 carry no CalculationsSuspended value, which then defaults to
        /// false.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, Byte thisVersion, object o)
        {
            // Clear everything first, this is the same way loading an object and reinstating
            // an object work, since reinstating adds back into a blank object!
			Clear();

            // Read the id
            _id = new Guid(reader.ReadBytes(16));
            // Each id is read as 16 raw bytes, the size of a Guid.
            _zoneId = new Guid(reader.ReadBytes(16));

            // Read the columns
            int columnCount = reader.ReadInt32();
            for (int i = 0; i < columnCount; i++)
			{
                ResultsColumn col = new ResultsColumn(_zone);
                // A column whose Read returns false is left out. The number of columns can then be
                // lower than columnCount, and every later index refers only to the columns that
                // were added.
                if(col.Read(reader, log, o)) _data.Add(col);

            }
            // The map is rebuilt right after the columns, so lookups by variable ID work while the
            // point data below is read.
            RebuildVariableMap();

            // Read results flags
            _pointFlags.Read(reader, log, o);

            _pointComments.Read(reader, log, o);

            _pointAttachments.Read(reader, log, o);

            // Read calculator state
            // If calculator is present then we read in the
            // active state from disk and set it.
			_calculatorActive = reader.ReadBoolean();
            // The calculator active flag read just above only records the state. If no calculator
            // exists yet, SetOwningZone later reinitializes it from this flag.
            if (thisVersion >= 3)
            {
                _suppressFlags = reader.ReadBoolean();
            }
            // Reset before the version check so that a version 3 file always loads with
            // calculations running.
            _calculationsSuspended = false;
            if (thisVersion >= 4)
            {
                _calculationsSuspended = reader.ReadBoolean();
            }

            // The bookmark count is a cache over the point flags and must be rebuilt after they
            // are replaced; HasBookmarks reads only the count.
            CacheBookmarkCount();

            // Subscribers are told once, after everything has been loaded, rather than once per
            // column or flag.
            _events.Changed(new ReloadedEventArgs());
        }

        private Int16 ObjectTypeId { get { return(8452); } }
        /// <summary>
        /// Version 4 is the newest layout the reader gates on; see FastReadContent.
        /// </summary>
        private static Byte Version { get { return(4); } }
        #endregion
        #endregion
        #region <ICloneable>
        public object Clone()
        {
            // The clone has no zone or calculator until SetOwningZone is called on it.
            ResultsMatrix clone = new ResultsMatrix();
            clone.CopyFrom(this);
            return (clone);
        }
        #endregion

		#region <Transaction Control>
		/// <summary>
		/// Starts a new transaction on the results matrix.
		/// </summary>
		/// <returns></returns>
		public int StartTransaction()
		{
			// Nesting and end counting are left to the transaction manager.
			return (_transactionManager.StartTransaction());
		}

        /// <summary>
        /// Starts a new transaction on the result matrix and optionally causes an exception to be thrown if
        /// an existing transaction exists.
        /// </summary>
        /// <param name="exceptionOnTimeout"></param>
        /// <param name="milliSeconds"></param>
        /// <returns></returns>
        public int StartTransaction(bool exceptionOnTimeout, Int32 milliSeconds)
        {
            return (_transactionManager.StartTransaction(exceptionOnTimeout, milliSeconds));
        }

		/// <summary>
		/// Attempts to end the current transaction.  If there is no active transaction,
		/// or this isn't the last end for the current transaction, nothing happens.
		/// </summary>
		/// <returns></returns>
		public int EndTransaction()
		{
			return (_transactionManager.EndTransaction());
		}
		#endregion

		#region <IResultsMatrixDataTextItems>
		public List<Guid> AvailableGraphLegendIds
		{
			get
			{
				lock (_key)
				{
                    // Requires a calculator; activating it first makes sure its calculations are
                    // initialized.
                    CalculatorActive = true;
                    return (_calculator.AvailableGraphLegendIds);
				}
			}
		}
            
        public Scalar GetGraphTextItem(Guid scalarId)
        {
            lock (_key)
            {
                // The calculator is activated on demand; without one a generic string scalar is
                // returned.
                if (CalculatorPresent)
                {
                    CalculatorActive = true;
                    return (_calculator.GetGraphTextItem(scalarId));
                }
                else
                {
                    return (new Scalar(ScalarIds.GenericString));
                }
            }
        }

        public List<Scalar> GetGraphTextItems(List<Guid> scalarIds)
        {
            lock (_key)
            {
                // The calculator is activated on demand; without one the list is empty.
                if (CalculatorPresent)
                {
                    CalculatorActive = true;
                    return (_calculator.GetGraphTextItems(scalarIds));
                }
                else
                {
                    return (new List<Scalar>());
                }
            }
        }

        public List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            lock (_key)
            {
                // The calculator is activated on demand; without one the list is empty.
                if (CalculatorPresent)
                {
                    CalculatorActive = true;
                    return (_calculator.GetGraphTextItemScalarIds(scalarId, scalarPool));
                }
                else
                {
                    return (new List<Guid>());
                }
            }
        }

        public List<GraphTextItem> GetInformationTextItems()
        {
            lock (_key)
            {
                // The calculator is activated on demand; without one the list is empty.
                if (CalculatorPresent)
                {
                    CalculatorActive = true;
                    return (_calculator.GetInformationTextItems());
                }
                else
                {
                    return (new List<GraphTextItem>());
                }
            }
        }
		#endregion

        #region <IDisposable>
        public void Dispose()
        {
            Dispose(true);
            // The cleanup has run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        public void Dispose(Boolean isDisposing)
        {
            if (_alreadyDisposed)    // Manager will call dispose many ways, but we should really only ever end up here once per instance
            {
                return;
            }

            // The calculator and the manager hooks are released only on an explicit dispose;
            // _alreadyDisposed is set either way.
            if (isDisposing)
            {
                // If we're disposing explicitly, we know things are still alive, so we can try and release our object cleanly
                if (_calculator != null)
                {
                    _calculator.Dispose();
                    // Deactivated and dropped, so later code sees no calculator.
                    _calculatorActive = false;
                    _calculator = null;
                }

                // Unhooks from the manager, so its event handlers no longer hold a reference to
                // this matrix.
                if (_transactionManager != null)
                {
                    _transactionManager.OnStartTransaction -= OnStartTransaction;
                    _transactionManager.OnEndTransaction -= OnEndTransaction;
                }

            }

            _alreadyDisposed = true; // This is convenient for leveraged disposes (from results zone calls for example)
        }
        #endregion

        #region <IEnumerable<IResultsColumn>>
        public IEnumerator<IResultsColumn> GetEnumerator()
        {
            // Enumerates the live column list without taking the lock.
            return (_data as IEnumerable<IResultsColumn>).GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region <Internals, Post Bookends Needs>
        internal void AddAllPointFlagsFrom(ResultsMatrix other)
        {
            // Appends the other matrix's point flags after the existing ones; the columns are not
            // changed here.
            _pointFlags.AddAllFrom(other._pointFlags);
        }

        /// <summary>
        /// The bits combine; for example, Standard | VisibleToUser | Stored is 2 + 8 + 32 = 42.
        /// </summary>
        [Flags]
        public enum GetVariablesFlags : Int32
        {
            /// <summary>
            /// Adds variables beyond the matrix's own columns: those the calculator can produce and
            /// the user-defined ones.
            /// </summary>
            Available = 0x0001,
            Standard = 0x0002,
            Extended = 0x0004,
            VisibleToUser = 0x0008,
            NotVisibleToUser = 0x0010,
            Stored = 0x0020,
            Unstored = 0x0040,
            IncludeCalculatedVariables = 128,
            IncludeExtendedVariables = 256,
            IncludeStandardVariables = 512,
            IncludeStraightThroughVariables = 1024,
            IncludeUserVariables = 2048,
            NoErrors = 4096,
        }
        #endregion
    }
}
