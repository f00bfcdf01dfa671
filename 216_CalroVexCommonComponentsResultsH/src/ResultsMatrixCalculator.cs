/*
 * Derives, stores and back-propagates values for the columns of a ResultsMatrix.
 * PopulateVariableMaps records, for each calculated variable, its inputs and, for each input, the
 * variables it feeds. GetAvailableCalculatedVariables walks these maps to choose columns to add,
 * and the MarkAsDirtyValuesAffectedBy overloads walk them to invalidate cells after edits or after
 * changes to monitored file objects. CalculateValue sends one cell through CalcValue, which caches
 * per-variable delegates and stores results via RegisterResult, while ValueChanged routes edits of
 * listed variables through CalcFromValue into the source columns. User equations compile on
 * demand, and Dispose detaches the event handlers.
 */
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentStep;
using CalroVex.CommonComponents.Variables;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Scalar = CalroVex.CommonComponents.General.Scalar;

#nullable enable

namespace CalroVex.CommonComponents.ResultsHandler
{
    // Base class for calculation of values for columns in the ResultsMatrix
    public class ResultsMatrixCalculator : IGraphLegendAndTextItems, IResultsMatrixCalculator, IDisposable
    {
        // Variable id's that affect certain other variables
        private readonly Dictionary<Guid, List<Guid>> _variablesAffectedBy;

        // cache of variables that are dependant on it. IE Delta is dependant on GPrime
        private readonly Dictionary<Guid, List<Guid>> _variablesRequiredBy;

        // true if the CalculationsInitialized method has been called
        private bool _calculationsInitialized;

        // reference to the results matrix and parameters that may be overidden by the results platform
        private ResultsMatrix _matrix;
        /// <summary>
        /// A collection assigned through DefaultGraphVariables; while non-null it is returned
        /// instead of the procedure-based defaults.
        /// </summary>
        private GraphAxisDefaultsCollection _clientSuppliedGraphDefaults;
        /// <summary>
        /// A list assigned through DefaultSpreadsheetVariables; while non-null it is returned
        /// instead of the procedure-based defaults.
        /// </summary>
        private List<Guid> _clientSuppliedSpreadsheetDefaults;

        /// <summary>
        /// Set first by every ValueChanged and ValuesChanged call. MarkAsDirtyValuesAffectedBy
        /// reads it to decide whether to notify the matrix, and each back calculation passes it on
        /// to Matrix.SetValue.
        /// </summary>
        protected FromExperiment FromExperiment;
        /// <summary>
        /// Holds the edited value for the length of one CalcFromValue call. The back-calculation
        /// methods read it with GetDouble, so it must be assigned just before CalcFromValue runs.
        /// </summary>
        protected ValueBase InputValue;
        /// <summary>
        /// Chosen in PopulateVariableMaps: false when the matrix has GPrime and GDoublePrime
        /// columns, and true when it has EPrime and EDoublePrime instead. CalcDelta, CalcFromDelta
        /// and CalcFromOscillatory use it to pick which pair to read and write.
        /// </summary>
        private bool _isLinear;
        /// <summary>
        /// Becomes true the first time PrepareUserVariable subscribes to the variables manager and
        /// unit-name events, so those handlers are attached once and Dispose knows to detach them.
        /// </summary>
        private bool _monitoringVariablesManager;
        /// <summary>
        /// Whatever RegisterResult stored last; CalculateValue resets it to the dummy value before
        /// each calculation and returns it afterwards.
        /// </summary>
        private ValueBase _returnValue;

        /// <summary>
        /// Built lazily by InitializeStandardVariables on the first IsStandardVariable call;
        /// derived classes can extend it through AddStandardVariable, AddStandardVariables or
        /// ReplaceStandardVariable.
        /// </summary>
        protected List<Guid> StandardVariables;
        private bool _standardVariablesInitialized;
        /// <summary>
        /// Built lazily by InitializeUneditableVariables on the first IsVariableUserEditable call.
        /// </summary>
        protected List<Guid> UneditableVariables;
        private bool _uneditableVariablesInitialized;

        #region Properties...

        // read-only access to the CalculationsInitialized property
        public bool CalculationsInitialized => _calculationsInitialized;

        /// <summary>
        /// ClockTime needs the file's run date and time, so it is withheld whenever the file, its
        /// scalar pool or the RunDateTime scalar is absent. GetAvailableCalculatedVariables removes
        /// every id in this list from its result.
        /// </summary>
        protected virtual List<Guid> UnsuitableCalculatedVariables
        {
            get
            {
                var variables = new List<Guid>();
                if (_matrix.File?.ScalarPool == null || !_matrix.File.ScalarPool.ContainsScalar(ScalarIds.RunDateTime))
                {
                    variables.Add(VariableConstants.ClockTime);
                }
                return variables;
            }
        }

        // return var variables identified for this analysis model, that should be 
        // ordered closer to the start of the list. This should be overridden in the model where required.
        protected virtual List<Guid> AnalysisModelPreferredOrder => new();

        /// <summary>
        /// Becomes null after Dispose(true), so members that read Matrix or _matrix cannot be used
        /// after disposal.
        /// </summary>
        public ResultsMatrix Matrix => _matrix;

        /// <summary>
        /// The base calculator reports no dual X axis; derived classes override this when they
        /// support one.
        /// </summary>
        public virtual bool SupportsDualXAxis => false;

        /// <summary>
        /// While true, the MarkAsDirtyValuesAffectedBy overloads do nothing, and ValueChanged and
        /// ValuesChanged skip back calculation, so dependent cells keep their values through any
        /// edit made in that time.
        /// </summary>
        public bool CalculationsSuspended
        {
            get => _calculationsSuspended;
            set => _calculationsSuspended = value;
        }

        /// <summary>
        /// Appended to StandardVariables for every Step procedure, before
        /// InitializeStandardVariables makes its ramp-specific additions.
        /// </summary>
        private readonly Guid[] _stepStandardVariables = new[]
                                                      {
                                                          VariableConstants.Displacement, VariableConstants.Strain,
                                                          VariableConstants.Velocity,
                                                          VariableConstants.ShearRate, VariableConstants.Torque,
                                                          VariableConstants.ShearStress,
                                                          VariableConstants.TransientViscosity, VariableConstants.DynNormalMagDat,
                                                          VariableConstants.NormalStress,
                                                          VariableConstants.NormalStressCoefficient, VariableConstants.Gap,
                                                          VariableConstants.Temperature,
                                                          VariableConstants.ExperimentTimeSeconds,
                                                          VariableConstants.ZoneTimeSeconds,
                                                          VariableConstants.ExtensionalStrain,
                                                          VariableConstants.ExtensionalStress
                                                      };
        /// <summary>
        /// Standard variables shared by the static force, relaxation and force relaxation ramps,
        /// and by filament stretch conditioning.
        /// </summary>
        private readonly Guid[] _axialStandardVariables = new[]
                                                       {
                                                           VariableConstants.ExtensionalStrain,
                                                           VariableConstants.ExtensionalStress, VariableConstants.ExtensionalModulus,
                                                           VariableConstants.Temperature,
                                                           VariableConstants.ExperimentTimeSeconds,
                                                           VariableConstants.ZoneTimeSeconds,
                                                           VariableConstants.DeltaLength,
                                                           VariableConstants.Gap
                                                       };
        /// <summary>
        /// One reusable value object per supported type. RegisterResult and the ValueChanged
        /// overloads write into these instead of allocating, so a ValueBase returned by
        /// CalculateValue or held in InputValue is overwritten by the next call of the same type.
        /// </summary>
        private readonly BoolValue _boolValue = new();
        private readonly DateTimeValue _dateTimeValue = new();
        private readonly DoubleValue _doubleValue = new();
        private readonly FloatValue _floatValue = new();
        private readonly LongValue _longValue = new();
    
        // dummy value returned to keep the value framework happy
        private readonly DoubleValue _defaultReturnValue = new();
        private readonly GuidValue _guidValue = new();
        private readonly IntValue _intValue = new();
        
        /// <summary>
        /// Ids of monitorable objects whose change events MonitorObject has already subscribed to,
        /// so that each object is hooked at most once.
        /// </summary>
        private readonly List<Guid> _objectsMonitored = new();
        private readonly ShortValue _shortValue = new();
        private readonly StringValue _stringValue = new();

        // cache of up to date compiled user variable information
        private readonly Dictionary<Guid, UserDefinedVariableCompiled> _userVariables = new();
        /// <summary>
        /// Filled lazily by CalcValue. The first calculation of a built-in variable adds its
        /// delegate here, so later calls skip the if-chain; an entry that a derived class adds is
        /// used in preference to the chain.
        /// </summary>
        protected ResultsCalculationDictionary ForwardCalculations = new();

        // enums that identify relevant test properties
        protected InstrumentGeneral.ProcedureType ProcedureType = ProcedureType.Undefined;
        /// <summary>
        /// Stored as an int and compared against casts of several ramp enums, so its meaning
        /// depends on ProcedureType. CheckProcedureAndRampTypeInitialized refreshes both from the
        /// zone.
        /// </summary>
        protected int RampType = 0;

        // variable names that need a user entered initial value in order to be calculated
        protected readonly List<Guid> VariablesToBackCalculate = new();

        private bool _calculationsSuspended;
        /// <summary>
        /// Cache for GetVariableForUserDefinedCalculation, so each variable used in a user equation
        /// is looked up in the variables manager only once. Lookups that return null are not
        /// cached.
        /// </summary>
        private readonly Dictionary<Guid, Variable> _variablesToCalculateUserDefinedValues = new();

        // Constructor for a variables matrix
        public ResultsMatrixCalculator(ResultsMatrix matrix)
        {
            // Almost every member reads _matrix without a null check, so a null matrix is rejected
            // here.
            CheckParameter.ForNull(matrix);

            _matrix = matrix;

            // Prepare the cache for variables required by
            _variablesRequiredBy = new Dictionary<Guid, List<Guid>>();
            // The reverse map is created alongside it. Both stay empty until PopulateVariableMaps,
            // or a derived class, calls PopulateVariablesRequiredBy.
            _variablesAffectedBy = new Dictionary<Guid, List<Guid>>();

        }

        #endregion Properties...

        #region Setup...

        /// <summary>
        /// When a derived calculator returns false, AddAvailableCalculatedVariables adds no
        /// columns.
        /// </summary>
        protected virtual bool CalculatedVariablesPermitted => true;

        // Prepare the calculator to be used by allowing the deriving class 
        // to prepare any required calculation params
        public void InitializeCalculations()
        {
            // The flag is set only after DoInitializeCalculations returns, so if an override
            // throws, CalculationsInitialized stays false.
            DoInitializeCalculations();
            _calculationsInitialized = true;
        }

        public GraphAxisDefaultsCollection DefaultGraphVariables
        {
            get
            {
                // A client-supplied collection wins. Assigning null restores the procedure-based
                // defaults, which are rebuilt on each get.
                if (_clientSuppliedGraphDefaults != null) return _clientSuppliedGraphDefaults;

                return GetDefaultGraphVariables();
            }
            set => _clientSuppliedGraphDefaults = value;
        }

        public List<Guid> DefaultSpreadsheetVariables
        {
            get
            {
                // Same rule as DefaultGraphVariables: a client-supplied list is returned as it is;
                // otherwise GetDefaultSpreadsheetVariables builds a fresh one on each get.
                if (_clientSuppliedSpreadsheetDefaults != null) return _clientSuppliedSpreadsheetDefaults;

                return GetDefaultSpreadsheetVariables();
            }
            set => _clientSuppliedSpreadsheetDefaults = value;
        }

        // Get the suggested axis scale type for the supplied variable
        public virtual AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable)
        {
            // The base calculator suggests a linear scale for every variable; derived classes
            // override this per variable.
            return AxisScaleTypes.Linear;
        }

        #endregion Setup...

        #region Value access and calculations...

        // acccess to on demand single point value calculation
        public ValueBase CalculateValue(int variableIndex, int pointNumber)
        {
            // Resetting first means a calculation path that registers nothing returns the dummy
            // double rather than the previous cell's result.
            _returnValue = _defaultReturnValue;
            CalcValue(variableIndex, pointNumber);
            // The returned object is one of the shared value fields, so callers must read it
            // before asking for another value.
            return _returnValue;
        }

        /// <summary>
        /// Receives one edited or newly acquired cell. A variable listed in
        /// VariablesToBackCalculate is converted into its source columns by CalcFromValue; any
        /// other variable has its dependants dirtied. When the user (FromExperiment.No) edits a
        /// calculated column, that column becomes stored and non-calculated, so the edit is kept.
        /// The other ValueChanged overloads follow the same steps and differ only in which shared
        /// value object carries the input.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            // if this is one of the special variables to back calculate from
            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    // InputValue is set before CalcFromValue because the back-calculation methods
                    // take the edited value only from it, not from a parameter.
                    _doubleValue.SetValue(newValue);
                    InputValue = _doubleValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            // else not a back calculation
            else
            {
                // Dirtying also happens for values that come from the experiment; FromExperiment
                // only controls whether per-cell notifications are raised.
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);

                if (fromExperiment == FromExperiment.No)
                {
                    // If variable has been edited, it become non-calculated
                    if (_matrix[variableIndex].Calculated)
                    {
                        // Clearing Calculated also protects the edit from later invalidation: the
                        // single-point MarkAsDirtyValuesAffectedBy dirties only calculated columns
                        // or the edited variable itself.
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Float counterpart of the double overload; the value travels through _floatValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _floatValue.SetValue(newValue);
                    InputValue = _floatValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Long counterpart of the double overload; the value travels through _longValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _longValue.SetValue(newValue);
                    InputValue = _longValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// DateTime counterpart of the double overload; the value travels through _dateTimeValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _dateTimeValue.SetValue(newValue);
                    InputValue = _dateTimeValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// String counterpart of the double overload; the value travels through _stringValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _stringValue.SetValue(newValue);
                    InputValue = _stringValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Guid counterpart of the double overload; the value travels through _guidValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _guidValue.SetValue(newValue);
                    InputValue = _guidValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Bool counterpart of the double overload; the value travels through _boolValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _boolValue.SetValue(newValue);
                    InputValue = _boolValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Int counterpart of the double overload; the value travels through _intValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _intValue.SetValue(newValue);
                    InputValue = _intValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        /// <summary>
        /// Short counterpart of the double overload; the value travels through _shortValue.
        /// </summary>
        public void ValueChanged(int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment)
        {
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    _shortValue.SetValue(newValue);
                    InputValue = _shortValue;
                    CalcFromValue(variableId, pointNumber);
                }
            }
            else
            {
                MarkAsDirtyValuesAffectedBy(variableId, pointNumber);
                if (fromExperiment == FromExperiment.No)
                {
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        // Add variables that match the current GetStandardFundamentalVariables criterion
        // to the proceedure type & ramp type. This is called after a calculator for a specific proceedure (param1) 
        // is created & before calls to AvailableCalculatedValues method 
        public void AddStandardFundamentalVariables()
        {
            var storageTypes = new List<ValueStorageType>();
            // GetStandardFundamentalVariables returns the ids and the storage types as parallel
            // lists, so index loopCount in one matches the same index in the other.
            var variables = GetStandardFundamentalVariables(out storageTypes);
            for (int loopCount = 0; loopCount < variables.Count; loopCount = loopCount + 1)
            {
                var newItem = variables[loopCount];
                // if it is not in the matrix - add it & mark is as an active
                // so that "temperature" will be displayed insted of "Oscillatory temperature" for oscillation ramps
                if (!_matrix.ContainsVariable(newItem))
                {
                    // Existing columns are left untouched, so repeated calls add nothing new and
                    // never reset a column's Active flag.
                    _matrix.AddVariable(newItem, storageTypes[loopCount]);
                    var varIndex = _matrix.GetVariableIndex(newItem);
                    _matrix[varIndex].Active = true;
                }
            }
        }

        /// <summary>
        /// Works like AddStandardFundamentalVariables but is driven by
        /// GetExtendedFundamentalVariables. That method returns an empty list in the base class, so
        /// only derived calculators add columns here.
        /// </summary>
        public void AddExtendedFundamentalVariables()
        {
            var storageTypes = new List<ValueStorageType>();
            var variables = GetExtendedFundamentalVariables(out storageTypes);
            for (int loopCount = 0; loopCount < variables.Count; loopCount = loopCount + 1)
            {
                var newItem = variables[loopCount];
                // if it is not in the matrix - add it & mark is as an active
                // so that "timeseconds" will be displayed
                if (!_matrix.ContainsVariable(newItem))
                {
                    _matrix.AddVariable(newItem, storageTypes[loopCount]);
                    var varIndex = _matrix.GetVariableIndex(newItem);
                    _matrix[varIndex].Active = true;
                }
            }
        }

        // Add all variables that can be calculated
        public void AddAvailableCalculatedVariables()
        {
            if (CalculatedVariablesPermitted)
            {
                // Runs two passes. PopulateVariableMaps, run inside
                // GetAvailableCalculatedVariables, registers some dependencies according to which
                // columns the matrix holds: Delta's inputs, Frequency versus AngularFrequency, and
                // user variables. The second pass therefore sees the columns the first pass added.
                for (int i = 0; i < 2; i++)
                {
                    var storageTypes = new List<ValueStorageType>();
                    var variables = GetAvailableCalculatedVariables(out storageTypes);
                    for (int loopCount = 0; loopCount < variables.Count; loopCount = loopCount + 1)
                    {
                        var newItem = variables[loopCount];
                        // if it is not in the matrix - add it
                        if (!_matrix.ContainsVariable(newItem))
                        {
                            _matrix.AddVariable(newItem, storageTypes[loopCount]);
                            var varIndex = _matrix.GetVariableIndex(newItem);
                            // Added columns are flagged as calculated and not stored with the
                            // file. ValueChanged clears Calculated and sets StoredWithFile when
                            // the user later edits one of them.
                            _matrix[varIndex].Calculated = true;
                            _matrix[varIndex].NotStoredWithFile = true;
                        }
                    }
                }
            }
        }

        public void AddDefaultVariables()
        {
            // Fundamentals are added first, so they are already in the matrix when
            // PopulateVariableMaps checks for the GPrime, GDoublePrime, frequency and other
            // columns.
            AddStandardFundamentalVariables();
            AddAvailableCalculatedVariables();
        }

        // identify whether this variable is in the list of standard variables
        public virtual bool IsStandardVariable(Guid variable)
        {
            if (!_standardVariablesInitialized)
            {
                InitializeStandardVariables();
            }
            // An empty list means no filtering: every variable then counts as standard. This
            // happens for any procedure type that InitializeStandardVariables has no case for.
            return (StandardVariables.Count <= 0) || StandardVariables.Contains(variable);
        }

        public virtual bool IsSuppressedEngineeringVariable(Guid variable)
        {
            // The base calculator suppresses no engineering variables.
            return false;
        }

        public virtual bool IsVariableUserEditable(Guid variable)
        {
            // A variable already compiled into _userVariables is editable only when its equation
            // is empty and it did not compile. Any other variable is editable unless the procedure
            // is an analysis or the variable is listed in UneditableVariables.
            bool isUserEditable = false;

            if (!_uneditableVariablesInitialized)
            {
                InitializeUneditableVariables();
            }

            if (_userVariables.ContainsKey(variable))
            {
                var userVariable = _userVariables[variable];
                var equation = userVariable.Equation;
                isUserEditable = (string.IsNullOrEmpty(equation)) && (!userVariable.Compiled);
            }
            else
            {
                isUserEditable = ProcedureType != ProcedureType.Analysis && !UneditableVariables.Contains(variable) &&
                       !_userVariables.ContainsKey(variable);
            }

            return isUserEditable;
        }

        public void VariableAdded(Guid variable)
        {
            //nothing to do at present
        }

        // To prevent users from adding or deleting points...
        // Since these rules differ between the platforms, bypass calls to Results Handler Common
        // when in SDT mode, instead relying on the "CanUserInsertPoints" & "CanUserDeletePoints" property calls
        public virtual bool CanUserDeletePoints
        {
            get
            {
                // Point deletion is refused only for ProcedureType.TTS; derived classes can
                // override this.
                return ProcedureType != ProcedureType.TTS;
            }
        }

        public virtual bool CanUserInsertPoints
        {
            get
            {
                // Point insertion follows the same rule as deletion: it is refused only for
                // ProcedureType.TTS.
                return ProcedureType != ProcedureType.TTS;
            }
        }

        public virtual double GetCalculatedScalarValue(Guid scalarId)
        {
            // The base calculator computes no scalars and reports NaN for every id.
            return double.NaN;
        }

        /// <summary>
        /// Reorders modelIds and modelNames in place. Ids found in AnalysisModelPreferredOrder move
        /// to the front in that order, and the rest follow. For example, preferred [B, A] with
        /// input [A, C, B] gives keys [1, 100, 0]; sorting those keys with the indices [0, 1, 2]
        /// yields [2, 0, 1], so the lists become [B, A, C]. modelNames must be the same length as
        /// modelIds.
        /// </summary>
        public void GetAnalysisModelOrder(List<Guid> modelIds, List<string> modelNames)
        {
            var analysisModelIdOrder = AnalysisModelPreferredOrder;

            // Copies are needed because the final loop overwrites the caller's lists while it
            // still reads from the original order.
            var newIds = new List<Guid>(modelIds);
            var newNames = new List<string>(modelNames);
            var sortOrder = new int[modelIds.Count];
            var oldOrder = new int[modelIds.Count];

            for (int i = 0; i < modelIds.Count; i++)
            {
                oldOrder[i] = i;
                // The key 100 places unlisted models after listed ones, as long as the preferred
                // list has fewer than 100 entries.
                sortOrder[i] = analysisModelIdOrder.Contains(modelIds[i]) ? analysisModelIdOrder.IndexOf(modelIds[i]) : 100;
            }
            // Array.Sort with a keys array and an items array reorders oldOrder alongside
            // sortOrder, so oldOrder ends up holding the original index for each new position.
            // Array.Sort does not promise a stable order, so models that share key 100 may not
            // keep their input order.
            Array.Sort<int, int>(sortOrder, oldOrder);

            for (int i = 0; i < modelIds.Count; i++)
            {
                modelIds[i] = newIds[oldOrder[i]];
                modelNames[i] = newNames[oldOrder[i]];
            }
        }
        #endregion Value access and calculations...

        #region Implementation

        /// <summary>
        /// Builds the default axes from the zone's current procedure and ramp type; the code's own
        /// comments mark slot 0 as the X axis and slot 2 as Y1. A procedure or ramp type without a
        /// case returns an empty collection.
        /// </summary>
        protected virtual GraphAxisDefaultsCollection GetDefaultGraphVariables()
        {
            var variables = new GraphAxisDefaultsCollection();
            // ProcedureType and RampType are refreshed from the zone first, because they may have
            // changed since the calculator was created.
            CheckProcedureAndRampTypeInitialized();

            switch (ProcedureType)
            {
                case ProcedureType.RetardationSpectrum:
                    variables.AddVariable(0, VariableConstants.RetardationTime);
                    variables.AddVariable(2, VariableConstants.RetardationJ);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    break;

                case ProcedureType.RelaxationSpectrum:
                    variables.AddVariable(0, VariableConstants.RelaxationTime);
                    variables.AddVariable(2, VariableConstants.RelaxationG);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    break;

                case ProcedureType.ContinuousRetardationSpectrum:
                    variables.AddVariable(0, VariableConstants.RetardationTime);
                    variables.AddVariable(2, VariableConstants.RetardationL);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    break;

                case ProcedureType.ContinuousRelaxationSpectrum:
                    variables.AddVariable(0, VariableConstants.RelaxationTime);
                    variables.AddVariable(2, VariableConstants.RelaxationH);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    break;

                case ProcedureType.MemoryFunction:
                    variables.AddVariable(0, VariableConstants.TimeLapse);
                    variables.AddVariable(2, VariableConstants.MemoryFunction);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    break;

                case ProcedureType.Step:
                {
                    // Step ramps choose their X and Y variables by RampType; FlowHold and unlisted
                    // ramps add nothing.
                    switch (RampType)
                    {
                        // GSS and StressGrowth share one layout: compliance on a log scale in slot
                        // 2, recoverable compliance in slot 3 and strain in slot 4.
                        case (int)StepRampTypes.GSS:
                        case (int)StepRampTypes.StressGrowth:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.AddVariable(2, VariableConstants.Compliance);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            variables.AddVariable(3, VariableConstants.RecoverableCompliance);
                            variables.SetScaleType(3, AxisScaleTypes.LogOnly);
                            variables.AddVariable(4, VariableConstants.Strain);
                            break;
                        case (int)StepRampTypes.StrainRamp:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.AddVariable(2, VariableConstants.Strain);
                            break;
                        case (int)StepRampTypes.StressRamp:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                            variables.AddVariable(2, VariableConstants.Modulus);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            break;
                        case (int)StepRampTypes.FlowRamp:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                            variables.AddVariable(2, VariableConstants.ShearStress);
                            variables.SetScaleType(2, AxisScaleTypes.UsePreviousScaleAction);
                            variables.AddVariable(3, VariableConstants.TransientViscosity);
                            variables.SetScaleType(3, AxisScaleTypes.UsePreviousScaleAction);
                            break;
                        case (int)StepRampTypes.StrainHold:
                            variables.AddVariable(0, VariableConstants.Strain);
                            variables.AddVariable(2, VariableConstants.ShearStress);
                            break;
                        case (int)StepRampTypes.FlowHold:
                            break;
                    }
                }
                break;

                case ProcedureType.Oscillation:
                {
                    // A QValue scalar on the zone switches the whole default to the harmonic view
                    // and bypasses the ramp-based X choice below.
                    if (Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.QValue))
                    {
                        variables.AddVariable(0, VariableConstants.Harmonic);
                        variables.AddVariable(2, VariableConstants.HarmonicIntensity);

                        variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                    }
                    else
                    {
                        // Determine X variable
                        switch (RampType)
                        {
                            case (int)OscillationRampTypes.FrequencySweep:
                                variables.AddVariable(0, VariableConstants.AngularFrequency);
                                variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                                variables.AddVariable(3, VariableConstants.EtaStar);
                                variables.SetScaleType(3, AxisScaleTypes.LogOnly);
                                break;
                            case (int)OscillationRampTypes.TemperatureRamp:
                            case (int)OscillationRampTypes.TemperatureRampIncreasing:
                                variables.AddVariable(0, VariableConstants.Temperature);
                                variables.AddVariable(3, VariableConstants.TanDelta);
                                variables.SetScaleType(3, AxisScaleTypes.LogOnly);
                                break;
                            case (int)OscillationRampTypes.StrainSweep:
                                variables.AddVariable(0, VariableConstants.OscillatoryStrain);
                                variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                                break;
                            case (int)OscillationRampTypes.TimeSweep:
                            case (int)OscillationRampTypes.TimeSweepFixedDisplacement:
                                variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                                break;
                            default:
                                variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                                break;
                        }

                        // When recast harmonics have been applied, harmonic intensity replaces
                        // whatever the ramp put in slot 3.
                        if (Matrix.Zone.ScalarPool.ContainsScalar(ScalarIds.FTRecastHarmonicsApplied))
                        {
                            variables.ClearVariables(3);
                            variables.AddVariable(3, VariableConstants.HarmonicIntensity);
                            variables.SetScaleType(3, AxisScaleTypes.LogOnly);
                        }

                        // Y1
                        if (variables[0].Active) // Only show these given time, temperature or freq sweep
                        {
                            // GPrime and GDoublePrime both go into slot 2, so Y1 shows them
                            // together, and only when slot 0 holds an active X variable.
                            variables.AddVariable(2, VariableConstants.GPrime);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);

                            variables.AddVariable(2, VariableConstants.GDoublePrime);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                        }
                    }
                }
                break;

                case ProcedureType.Other: // such as extension
                {
                    switch (RampType)
                    {
                        case (int)OtherRampTypes.StaticForceRamp:
                        case (int)OtherRampTypes.StaticForceHold:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.AddVariable(2, VariableConstants.NormalForce);
                            variables.AddVariable(3, VariableConstants.Gap);
                            break;
                        case (int)OtherRampTypes.Extension:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                            variables.AddVariable(2, VariableConstants.ExtensionalViscosity);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            break;
                    }
                }
                break;

                case ProcedureType.Flow:
                {
                    switch (RampType)
                    {
                        case (int)FlowRampTypes.ConstantShearRate:
                        case (int)FlowRampTypes.SSROscillationRoutine:
                            variables.AddVariable(0, VariableConstants.ShearRate);
                            variables.AddVariable(2, VariableConstants.ShearStress);
                            break;
                        case (int)FlowRampTypes.FlowAndOscillationSweeps:
                            variables.AddVariable(0, VariableConstants.ShearRate);
                            variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                            variables.AddVariable(2, VariableConstants.Viscosity);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            variables.AddVariable(3, VariableConstants.ShearStress);
                            variables.SetScaleType(3, AxisScaleTypes.LogOnly);
                            break;
                        case (int)FlowRampTypes.Temperature:
                            variables.AddVariable(0, VariableConstants.ZoneTimeSeconds);
                            variables.AddVariable(2, VariableConstants.Viscosity);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            break;
                        case (int)FlowRampTypes.TemperatureRamp:
                            variables.AddVariable(0, VariableConstants.Temperature);
                            variables.AddVariable(2, VariableConstants.Viscosity);
                            variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                            break;
                    }
                }
                break;

                case ProcedureType.MWD:
                    variables.AddVariable(0, VariableConstants.MolecularWeight);
                    variables.SetScaleType(0, AxisScaleTypes.LogOnly);
                    variables.AddVariable(2, VariableConstants.W);
                    break;

                case ProcedureType.TTS:
                {
                    // aT is the default X variable. A TTSShiftVariable scalar in the zone's main
                    // bucket replaces it with the variable that the scalar names.
                    var xShiftGuid = VariableConstants.aT;
                    // Screwdriver: check if the user already shift the data manually and has shiftVariables
                    if (Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TTSShiftVariable))
                    {
                        xShiftGuid = Matrix.Zone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid();
                    }
                    variables.AddVariable(0, xShiftGuid);
                    variables.AddVariable(2, VariableConstants.aT);
                    variables.SetScaleType(2, AxisScaleTypes.LogOnly);
                }
                break;
            }
            return variables;
        }

        /// <summary>
        /// Procedure types without a case fall through to the default branch, which lists every
        /// column currently in the matrix.
        /// </summary>
        protected virtual List<Guid> GetDefaultSpreadsheetVariables()
        {
            var spreadsheetVariables = new List<Guid>();

            CheckProcedureAndRampTypeInitialized();

            switch (ProcedureType)
            {
                case ProcedureType.TTS:
                    {
                        // Screwdriver: check if the user already shift the data manually and has shiftVariables
                        if (Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TTSShiftVariable))
                        {
                            // When the zone holds a manually chosen shift variable, it is listed
                            // first in the spreadsheet.
                            spreadsheetVariables.Add(Matrix.Zone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid());
                        }
                        spreadsheetVariables.Add(VariableConstants.aT);
                        spreadsheetVariables.Add(VariableConstants.bTBase);
                        spreadsheetVariables.Add(VariableConstants.bTDelta);
                        spreadsheetVariables.Add(VariableConstants.bTTotal);
                    }
                    break;

                case ProcedureType.RetardationSpectrum:
                    {
                        spreadsheetVariables.Add(VariableConstants.RetardationJ);
                        spreadsheetVariables.Add(VariableConstants.RetardationTime);
                    }
                    break;

                case ProcedureType.RelaxationSpectrum:
                    {
                        spreadsheetVariables.Add(VariableConstants.RelaxationG);
                        spreadsheetVariables.Add(VariableConstants.RelaxationTime);
                    }
                    break;

                case ProcedureType.ContinuousRetardationSpectrum:
                    {
                        spreadsheetVariables.Add(VariableConstants.RetardationL);
                        spreadsheetVariables.Add(VariableConstants.RetardationTime);
                    }
                    break;

                case ProcedureType.ContinuousRelaxationSpectrum:
                    {
                        spreadsheetVariables.Add(VariableConstants.RelaxationH);
                        spreadsheetVariables.Add(VariableConstants.RelaxationTime);
                    }
                    break;

                case ProcedureType.MemoryFunction:
                    {
                        spreadsheetVariables.Add(VariableConstants.MemoryFunction);
                        spreadsheetVariables.Add(VariableConstants.TimeLapse);
                    }
                    break;

                case ProcedureType.Step:
                    {
                        spreadsheetVariables.Add(VariableConstants.ZoneTimeSeconds);
                        spreadsheetVariables.Add(VariableConstants.ShearStress);
                        spreadsheetVariables.Add(VariableConstants.Strain);
                        spreadsheetVariables.Add(VariableConstants.Temperature);
                    }
                    break;

                default:
                    // The default list is every column in the matrix, in the order GetVariables
                    // returns them.
                    var allVariables = _matrix.GetVariables();
                    spreadsheetVariables.AddRange(allVariables);
                    break;
            }
            return spreadsheetVariables;
        }

        // Value setting used by controls
        public void ValuesChanged(int variableIndex, int startPointNumber, int pointCount, double[] newValues, FromExperiment fromExperiment)
        {
            // Batch form of ValueChanged for a run of points starting at startPointNumber.
            // newValues[i] belongs to point startPointNumber + i, so the array must hold at least
            // pointCount entries. For example, a start of 5 and a count of 3 back-calculates
            // points 5, 6 and 7, one at a time.
            FromExperiment = fromExperiment;
            var variableId = _matrix.GetVariable(variableIndex);

            // if this is one of the special variables to back calculate from
            if (VariablesToBackCalculate.Contains(variableId))
            {
                if (!CalculationsSuspended)
                {
                    for (int i = 0; i < pointCount; i++)
                    {
                        // InputValue is reassigned on each iteration because every CalcFromValue
                        // call reads it afresh.
                        _doubleValue.SetValue(newValues[i]);
                        InputValue = _doubleValue;
                        CalcFromValue(variableId, startPointNumber + i);
                    }
                }
            }
            // else not a back calculation
            else
            {
                // Uses the range overload, which dirties every active dependant over the range
                // without the calculated-column check that the single-point overload applies.
                MarkAsDirtyValuesAffectedBy(variableId, startPointNumber, pointCount);

                if (fromExperiment == FromExperiment.No)
                {
                    // If variable has been edited, it become non-calculated
                    if (_matrix[variableIndex].Calculated)
                    {
                        _matrix[variableIndex].Calculated = false;
                        _matrix[variableIndex].StoredWithFile = true;
                    }
                }
            }
        }

        // return the list of calculated variables that can be calculated using
        // the columns in the supplied matrix and also return the types of the
        // variables for which values are available
        public List<Guid> GetAvailableCalculatedVariables(out List<ValueStorageType> storageTypes)
        {
            // Dependencies are registered first. The guards in PopulateVariablesRequiredBy and on
            // VariablesToBackCalculate keep repeated calls from duplicating anything.
            PopulateVariableMaps();

            storageTypes = new List<ValueStorageType>();

            // make cache of available variables including calculated variables temporarily
            var availableVariables = new Dictionary<Guid, bool>();

            // Only stored, non-calculated columns are seeded as available. A calculated column
            // counts only if its own inputs resolve below.
            foreach (var variableId in this._matrix.GetVariables().Where(variableId => !_matrix.GetColumnFlags(_matrix.GetVariableIndex(variableId)).Calculated)) 
            {
                availableVariables.Add(variableId, true);
            }
            // The monitorable-object ids act as pseudo-variables. A calculation that lists one,
            // such as ClockTime with FileScalars, is available only when that object exists.
            availableVariables.Add(ResultsFileMonitorableObjects.Geometry, _matrix.File != null && _matrix.File.Geometry != null);
            availableVariables.Add(ResultsFileMonitorableObjects.Procedure, _matrix.File != null && _matrix.File.Procedure != null);
            availableVariables.Add(ResultsFileMonitorableObjects.Sample, _matrix.File != null && _matrix.File.Sample != null);
            availableVariables.Add(ResultsFileMonitorableObjects.Options, _matrix.File != null && _matrix.File.Options != null);
            availableVariables.Add(ResultsFileMonitorableObjects.FileScalars, _matrix.File != null && _matrix.File.ScalarPool != null);
            availableVariables.Add(ResultsFileMonitorableObjects.ZoneScalars, _matrix.Zone != null && _matrix.Zone.ScalarPool != null);

            // find all the variables that can now be found
            var calculatedVariables = _variablesRequiredBy.Keys;

            // Each key of _variablesRequiredBy is resolved in turn. The shared availableVariables
            // dictionary memoizes the results, so later keys reuse them.
            foreach (var variableToProcess in calculatedVariables)
            {
                // A fresh call stack for each top-level variable keeps cycle detection local to
                // that walk.
                ProcessVariableAvailability(variableToProcess, availableVariables, []);
            }

            List<Guid> unavailableVariables = UnsuitableCalculatedVariables;
            List<Guid> availableCalculatedVariables = [];

            // Storage types are added in step with the ids, keeping both lists parallel for the
            // Add methods that consume them.
            foreach (var variableToProcess in calculatedVariables.Where(variableToProcess => availableVariables[variableToProcess] && !unavailableVariables.Contains(variableToProcess)))
            {
                availableCalculatedVariables.Add(variableToProcess);
                storageTypes.Add(GetDefaultVariableStorageType(variableToProcess));
            }

            return availableCalculatedVariables;
        }

        // Returns true if all the constituent variables, either columns, calculated columns or input forms, are available
        // The recursive caclulated variables list is passed as a parameter. CallStack helps to avoid infinite loop
        private bool ProcessVariableAvailability(Guid variableToProcess, Dictionary<Guid, bool> variablesProcessed, List<Guid> callStack)
        {
            // Resolves one variable in four cases. A variable already on the call stack is
            // unavailable, since it closes a cycle. A memoized variable returns its stored answer.
            // A variable with no recorded inputs that is not a seeded column is unavailable.
            // Otherwise every input must be available. For example, Viscosity needs ShearRate and
            // ShearStress: with both as stored columns the result is true, and if ShearStress is
            // neither a column nor a key of _variablesRequiredBy it is false.
            bool variableAvailable = true;

            if (callStack.Contains(variableToProcess))
            {
                variableAvailable = false;
                // We are going to restart an ongoing process - must have hit a circular reference
            }
            else if (variablesProcessed.TryGetValue(variableToProcess, out var varProcessed))
            {
                // already processed this equation - return if available
                variableAvailable = varProcessed;
            }
            else if (!_variablesRequiredBy.TryGetValue(variableToProcess, out List<Guid> componentVariables))
            {
                // No components available - so can't be available
                variableAvailable = false;
            }
            else
            {
                // The variable is pushed before its inputs are visited, so a path back to it is
                // caught by the first branch.
                callStack.Add(variableToProcess);
                foreach (var componentVariable in componentVariables)
                {
                    if (variableAvailable) // Only process when the availability of each result is checked
                    {
                        // check component variables, this checks input variables and variables engine knows about
                        variableAvailable = ProcessVariableAvailability(componentVariable, variablesProcessed, callStack);
                    }
                }
                // store if this variable can be made from the currently available data
                variablesProcessed.Add(variableToProcess, variableAvailable);
                // The variable is popped after its answer is memoized, so sibling branches that
                // reach it use the stored answer rather than reporting a cycle.
                callStack.Remove(variableToProcess);
            }
            return variableAvailable;
        }

        // identify columns that can no longer be calculated after the variable is removed
        // from the matrix and return them as a list
        public List<Guid> VariableRemoved(Guid variable)
        {
            // The base calculator reports nothing here and returns null, so callers must handle a
            // null list.
            return null;
        }

        // Only used by mwd analysis at this stage
        public virtual bool CanCalculateNormalizedVariables => true;

        // used by the graphing controls to get a substitute equivalent variable for graphing
        // more commonly used values
        public virtual Guid PreferredEquivalentVariable(Guid variable, Guid hintVariable)
        {
            // The base calculator has no substitutes and returns the variable unchanged.
            return variable;
        }

        protected void AddVariableToList(List<Guid> variables, Guid variableId, List<ValueStorageType> storageTypes)
        {
            // Shorthand that records the variable with the Calculated storage type.
            AddVariableToList(variables, variableId, storageTypes, ValueStorageType.Calculated);
        }

        protected void AddVariableToList(List<Guid> variables, Guid variableId, List<ValueStorageType> storageTypes, ValueStorageType storageType)
        {
            // Both lists are appended together, so the ids and their storage types stay
            // index-aligned.
            variables.Add(variableId);
            storageTypes.Add(storageType);
        }

        // Make sure the calculator has the latest proceedure type & ramp type
        protected void CheckProcedureAndRampTypeInitialized()
        {
            // The values are read from the zone on every call, so callers always get the zone's
            // current procedure and ramp.
            ProcedureType = Matrix.Zone.ProcedureType;
            RampType = Matrix.Zone.RampType;
        }

        // Monitor the object sync calculations to keep up to date with it
        private void MonitorObject(Guid toMonitor)
        {
            // Subscribes to the change events of one file-level object, so edits there dirty the
            // dependent calculations. An id is recorded in _objectsMonitored only after a
            // subscription succeeds, so a request made while the object is absent can succeed on a
            // later call. Any id other than the six monitorable objects throws
            // ArgumentOutOfRangeException.
            if (!_objectsMonitored.Contains(toMonitor))
            {
                // Note: all Monitor methods test for null members and the corresponding flag will
                // only be set to true if the monitored object exists. 
                // Also ensure this monitoring is only added once

                bool added = false;
                if (toMonitor == ResultsFileMonitorableObjects.Sample)
                {
                    if (Matrix.File?.Sample != null)
                    {
                        added = true;
                        // Sample changes can come from three sources, its scalar pool, its user
                        // scalars and the sample itself, and all three go to the same handler.
                        Matrix.File.Sample.ScalarPool.Events.OnChangedUntransacted += OnSampleChanged;
                        Matrix.File.Sample.UserScalars.Events.OnChangedUntransacted += OnSampleChanged;
                        Matrix.File.Sample.Events.OnChangedUntransacted += OnSampleChanged;
                    }
                }
                else if (toMonitor == ResultsFileMonitorableObjects.Procedure)
                {
                    // Returning here skips the recording step, so the procedure can still be
                    // monitored on a later call.
                    if (_matrix.File?.Procedure == null) return;
                    added = true;
                    _matrix.File.Procedure.ScalarPool.Events.OnChangedUntransacted += OnProcedureChanged;
                }
                else if (toMonitor == ResultsFileMonitorableObjects.Geometry)
                {
                    if (_matrix.File?.Geometry == null) return;
                    // Only geometries that expose a scalar pool can be watched.
                    if (_matrix.File.Geometry is not IHasScalars geometryWithScalars) return;
                    added = true;
                    geometryWithScalars.ScalarPool.Events.OnChangedUntransacted += OnGeometryChanged;
                }
                else if (toMonitor == ResultsFileMonitorableObjects.Options)
                {
                    if (_matrix.File?.Options != null)
                    {
                        added = true;
                        _matrix.File.Options.ScalarPool.Events.OnChangedUntransacted += OnOptionsChanged;
                    }
                }
                else if (toMonitor == ResultsFileMonitorableObjects.ZoneScalars)
                {
                    added = true;
                    _matrix.Zone.ScalarPool.Events.OnChangedUntransacted += OnZoneScalarsChanged;
                }
                else if (toMonitor == ResultsFileMonitorableObjects.FileScalars)
                {
                    if (_matrix.File?.ScalarPool != null)
                    {
                        added = true;
                        _matrix.File.ScalarPool.Events.OnChangedUntransacted += OnFileScalarsChanged;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (added)
                {
                    _objectsMonitored.Add(toMonitor);
                }
            }
        }

        /// <summary>
        /// Inside a transaction on the matrix, dirties the geometry pseudo-variable and its
        /// dependants over all points and registers those cells as modified. It then raises a
        /// reload event instead of a point-range event.
        /// </summary>
        protected virtual void OnGeometryChanged(object sender, SingleEventArgs e)
        {
            // assume the geometry is used directly in some calculations
            using (Transaction.On(_matrix))
            {
                // Calculated variables depend on the geometry
                MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.Geometry, false, true);
                Matrix.Events.Changed(new ReloadedEventArgs());
            }
        }

        /// <summary>
        /// Works like OnGeometryChanged, but raises no event of its own after dirtying.
        /// </summary>
        protected virtual void OnSampleChanged(object sender, SingleEventArgs e)
        {
            // assume the sample is used directly in some calculations
            using (Transaction.On(_matrix))
            {
                // Calculated variables depend on the sample
                MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.Sample, false, true);
            }
        }

        /// <summary>
        /// Dirties the procedure's dependants without registering the cells as modified. A
        /// whole-range point event is raised only when something was marked; with zero points
        /// nothing is marked, so the range 0 to -1 is never sent.
        /// </summary>
        protected virtual void OnProcedureChanged(object sender, SingleEventArgs e)
        {
            var didMark = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.Procedure);
            if (didMark)
            {
                var pointsChanged = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
                _matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointsChanged));
            }
        }

        /// <summary>
        /// Same pattern as OnProcedureChanged, for the file's options object.
        /// </summary>
        protected virtual void OnOptionsChanged(object sender, SingleEventArgs e)
        {
            var didMark = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.Options);
            if (didMark)
            {
                var pointsChanged = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
                _matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointsChanged));
            }
        }

        /// <summary>
        /// Same pattern for the zone's scalars. mainApp_UnitsChanged also calls it, with null
        /// arguments, to refresh values after a units change.
        /// </summary>
        protected virtual void OnZoneScalarsChanged(object sender, SingleEventArgs e)
        {
            var didMark = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.ZoneScalars);
            if (didMark)
            {
                var pointsChanged = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
                _matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointsChanged));
            }
        }

        /// <summary>
        /// Same pattern for the file's scalar pool, which ClockTime depends on through FileScalars.
        /// </summary>
        protected virtual void OnFileScalarsChanged(object sender, SingleEventArgs e)
        {
            var didMark = MarkAsDirtyValuesAffectedBy(ResultsFileMonitorableObjects.FileScalars);

            if (didMark)
            {
                var pointsChanged = new PointRange { Start = 0, End = _matrix.PointCount - 1 };
                _matrix.Events.Changed(new ModifiedPointValuesEventArgs(pointsChanged));
            }
        }

        // Register result to store it for later use
        protected void RegisterResult(int variableIndex, int pointNumber, double theValue)
        {
            // The value is written and marked clean only in an active column. For an inactive
            // column it is still returned through _returnValue but not stored.
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }

            // The shared double object is reused, so any earlier result a caller still holds is
            // overwritten.
            _doubleValue.SetValue(theValue);
            _returnValue = _doubleValue;
        }

        /// <summary>
        /// Float counterpart: stores into an active column and returns the value through
        /// _floatValue.
        /// </summary>
        protected void RegisterResult(int variableIndex, int pointNumber, float theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }
            _floatValue.SetValue(theValue);
            _returnValue = _floatValue;
        }

        /// <summary>
        /// Long counterpart: stores into an active column and returns the value through _longValue.
        /// </summary>
        protected void RegisterResult(int variableIndex, int pointNumber, long theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }

            _longValue.SetValue(theValue);
            _returnValue = _longValue;
        }

        /// <summary>
        /// Used by CalcClockTime. The DateTime is stored into an active column and returned through
        /// _dateTimeValue.
        /// </summary>
        protected void RegisterResult(int variableIndex, int pointNumber, DateTime theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }

            _dateTimeValue.SetValue(theValue);
            _returnValue = _dateTimeValue;
        }

        /// <summary>
        /// String counterpart: stores into an active column and returns the value through
        /// _stringValue.
        /// </summary>
        protected void RegisterResult(int variableIndex, int pointNumber, string theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }

            _stringValue.SetValue(theValue);
            _returnValue = _stringValue;
        }

        protected void RegisterResult(int variableIndex, int pointNumber, Guid theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }
            _guidValue.SetValue(theValue);
            _returnValue = _guidValue;
        }

        protected void RegisterResult(int variableIndex, int pointNumber, bool theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }
            _boolValue.SetValue(theValue);
            _returnValue = _boolValue;
        }

        protected void RegisterResult(int variableIndex, int pointNumber, int theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }
            _intValue.SetValue(theValue);
            _returnValue = _intValue;
        }

        protected void RegisterResult(int variableIndex, int pointNumber, short theValue)
        {
            if (Matrix[variableIndex].Active)
            {
                Matrix[variableIndex].SetValue(pointNumber, theValue);
                Matrix[variableIndex].SetValueClean(pointNumber);
            }
            _shortValue.SetValue(theValue);
            _returnValue = _shortValue;
        }

        // Make sure all the variables that would be affected by a change 
        // in a particular variable are recalculated
        private void MarkAsDirtyValuesAffectedBy(Guid variableId, int pointNumber)
        {
            // Single-point invalidation after one edit. A dependant is dirtied only if it is
            // active and is either a calculated column or the edited variable itself, and the walk
            // then recurses from that dependant. A user-defined dependant edited at the first or
            // last point is dirtied over every point, and the range overload carries the change on
            // from there, because its equation may read first or last values.
            if (!CalculationsSuspended)
            {
                // find all the variables that use this variable during calc
                List<Guid> affectedVariables = VariablesAffectedBy(variableId);

                // mark as dirty the values of those variables
                foreach (var affectedVariableId in affectedVariables)
                {
                    // avoid marking as dirty values for variables that user has edited
                    if (_matrix.ContainsVariable(affectedVariableId, out int variableIndex))
                    {
                        // Columns the user has edited are no longer calculated, so they are
                        // skipped and keep their values.
                        if (_matrix[variableIndex].Calculated || affectedVariableId == variableId)
                        {
                            var userDefinedValuesChanged = false;
                            // only update if the column is active
                            if (_matrix[variableIndex].Active)
                            {
                                int firstPointNumber = pointNumber;
                                int pointsCount = 1; // by default, we only update one value

                                // if the affected variable is user defined, we need to updater all variables from the start point number...
                                if (_userVariables.ContainsKey(affectedVariableId) && (pointNumber == 0 || pointNumber == _matrix.PointCount - 1))
                                {
                                    // For example, with 50 points, an edit at point 0 or point 49
                                    // dirties points 0 to 49 of a user column, while an edit at
                                    // point 20 dirties only point 20.
                                    userDefinedValuesChanged = true;
                                    firstPointNumber = 0;
                                    pointsCount = _matrix.PointCount;
                                }

                                for (var p = firstPointNumber; p < firstPointNumber + pointsCount; p++)
                                {
                                    _matrix[variableIndex].SetValueDirty(p);

                                    // from user input we notify the spreadsheets to update though..
                                    if (FromExperiment == FromExperiment.No)
                                    {
                                        // Only user edits are registered and announced per cell;
                                        // values acquired from the experiment just leave the cells
                                        // dirty.
                                        _matrix.RegisterValueModified(variableIndex, p);
                                        _matrix.Events.Changed(new ModifiedPointValuesEventArgs(p, variableIndex));
                                    }
                                }
                            }
                            if (userDefinedValuesChanged)
                            {
                                // The recursion runs even for inactive dependants, so a chain
                                // through an inactive column still reaches the active columns
                                // beyond it.
                                MarkAsDirtyValuesAffectedBy(affectedVariableId, 0, _matrix.PointCount);
                            }
                            else
                            {
                                MarkAsDirtyValuesAffectedBy(affectedVariableId, pointNumber);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Range invalidation, used by ValuesChanged and by the single-point overload for user
        /// variables. Every dependant present in the matrix is recursed into, and each active one
        /// is dirtied from startPointNumber to startPointNumber + pointCount - 1, whether or not it
        /// is calculated.
        /// </summary>
        private void MarkAsDirtyValuesAffectedBy(Guid variableId, int startPointNumber, int pointCount)
        {
            if (!CalculationsSuspended)
            {
                // find all the variables that use this variable during calc
                List<Guid> affectedVariables = VariablesAffectedBy(variableId);

                // mark as dirty the values of those variables
                foreach (var affectedVariableId in affectedVariables)
                {
                    if (_matrix.ContainsVariable(affectedVariableId, out int variableIndex))
                    {
                        // only update if the column is active
                        if (_matrix[variableIndex].Active)
                        {
                            _matrix[variableIndex].SetValuesDirty(startPointNumber, pointCount);
                            
                            // from user input we notify the spreadsheets to update though..
                            if (FromExperiment == FromExperiment.No)
                            {
                                // One notification per cell: for example, a start of 10 and a
                                // count of 3 register and announce points 10, 11 and 12.
                                for (var p = 0; p < pointCount; p++)
                                {
                                    _matrix.RegisterValueModified(variableIndex, startPointNumber + p);
                                    _matrix.Events.Changed(new ModifiedPointValuesEventArgs(startPointNumber + p, variableIndex));
                                }
                            }
                        }

                        // Do the same for referencing variables too...
                        MarkAsDirtyValuesAffectedBy(affectedVariableId, startPointNumber, pointCount);
                    }
                }
            }
        }

        /// <summary>
        /// Whole-column invalidation, used by the object-change handlers and the user-variable
        /// events. It returns true when at least one cell was dirtied, and the handlers use that
        /// result to decide whether to raise an event. A matrix with no points marks nothing and
        /// returns false.
        /// </summary>
        private bool MarkAsDirtyValuesAffectedBy(Guid variableId, bool includeVariableItself = false, bool registerModified = false)
        {
            var wasMarked = false;

            if (!CalculationsSuspended)
            {
                // find all the variables that use this variable during calc
                List<Guid> affectedVariables = VariablesAffectedBy(variableId);

                // The list is copied before variableId is appended, because VariablesAffectedBy
                // returns the cached list itself; appending to that list would alter the
                // dependency map.
                if (includeVariableItself)
                {
                    // also mark the variable itself, when we mean to for example re-reload the values.
                    affectedVariables = new List<Guid>(affectedVariables) { variableId };
                }

                // mark as dirty the values of those variables
                foreach (var affectedVariableId in affectedVariables)
                {
                    if (_matrix.ContainsVariable(affectedVariableId, out int variableIndex))
                    {
                        // only update if the column is active
                        if (_matrix[variableIndex].Active)
                        {
                            // mark as dirty the changed point and same point in all affected columns/series
                            if (_matrix[variableIndex].Calculated || affectedVariableId == variableId)
                            {
                                var pointCount = Matrix.PointCount;
                                var column = _matrix[variableIndex];
                                for (var p = 0; p < pointCount; p++)
                                {
                                    column.SetValueDirty(p);
                                    wasMarked = true;

                                    if (registerModified)
                                    {
                                        _matrix.RegisterValueModified(variableIndex, p);
                                    }
                                }
                            }
                        }

                        // Do the same for referencing variables too...
                        if (affectedVariableId != variableId)
                        {
                            // The variable itself is not recursed into, so the entry added by
                            // includeVariableItself does not send this call back into the same id.
                            if (MarkAsDirtyValuesAffectedBy(affectedVariableId, includeVariableItself, registerModified)) wasMarked = true;
                        }
                    }
                }
            } 
            return wasMarked;
        }

        // populate the cache of variables that are recalculated as side effects of
        // each variable that is marked as dirty. argument 2 is the list of columns
        // that the variable should be marked as effecting
        protected void PopulateVariablesRequiredBy(Guid variableId, params Guid[] args) // ARGS are components of equation lefthand term
        {
            // The whole process is once only
            if (!_variablesRequiredBy.ContainsKey(variableId)) // Variable = ARGS
            {
                // Ignore circular reference requests
                if (_variablesAffectedBy.TryGetValue(variableId, out List<Guid> affectingVariables))
                {
                    // Rejects a request when any input already lists variableId as a direct
                    // dependant. For example, once Viscosity is registered from ShearRate and
                    // ShearStress, ShearStress from ShearRate and Viscosity is dropped, because
                    // Viscosity is recorded as affected by ShearStress. ShearRate from ShearStress
                    // and Viscosity is dropped the same way, leaving Viscosity as the only
                    // calculated variable of the three.
                    for (int i = 0; i < args.Length; i++)
                    {
                        if (affectingVariables.Contains(args[i]))
                        {
                            return;
                        }
                    }
                }

                // Cache variableId - variables required by that id
                var argsDirectlyAffected = new List<Guid>();
                // Builds both maps at once: the forward list for variableId and, for each input,
                // the reverse list of variables that use it, without duplicates in the reverse
                // lists.
                for (int i = 0; i < args.Length; i++)
                {
                    argsDirectlyAffected.Add(args[i]);
                    // if there is an existing list using current arg as a key
                    if (_variablesAffectedBy.TryGetValue(args[i], out List<Guid> currArgList))  
                    {
                        // add affected variable as a value of the list
                        if (!currArgList.Contains(variableId))
                        {
                            currArgList.Add(variableId);
                        }
                    }
                    else
                    {
                        // Create a key-value pair for current arg
                        currArgList = [variableId];
                        _variablesAffectedBy.Add(args[i], currArgList);
                    }
                    // if the args are objects we monitor user variables against, start monitoring
                    if (ResultsFileMonitorableObjects.Contains(args[i]))
                    {
                        // A pseudo-variable input means that changes to that file object or pool
                        // reach this variable through the matching On...Changed handler.
                        MonitorObject(args[i]);
                    }
                }
                // cache the name Variable: VarA, VarB, VarC, VarD
                _variablesRequiredBy.Add(variableId, argsDirectlyAffected);
            }
        }

        /// <summary>
        /// Returns the cached reverse list itself, not a copy, or a new empty list when the
        /// variable feeds nothing. Callers must not modify the result.
        /// </summary>
        private List<Guid> VariablesAffectedBy(Guid variableId)
        {
            return _variablesAffectedBy.TryGetValue(variableId, out List<Guid> variablesAffectedByVariable) ? variablesAffectedByVariable : [];
        }

        /// <summary>
        /// Wraps a radian angle into the range 0 to 2π when the value lies strictly between -1000
        /// and 1000. Values outside that band are returned unchanged. Each loop pass adds or
        /// subtracts one 2π. For example, 7.0 becomes 7.0 - 6.2832 = 0.7168, and -1.0 becomes
        /// 5.2832.
        /// </summary>
        protected double Reduce(double value)
        {
            // Reduce the value for large values only
            if (value < 1000.0)
            {
                while (value >= 2.0 * Math.PI)
                {
                    value -= 2.0 * Math.PI;
                }
            }

            if (value > -1000.0)
            {
                while (value < 0.0)
                {
                    value += 2.0 * Math.PI;
                }
            }

            return value;
        }

        public virtual double GetFirstRateFactor()
        {
            // The base calculator has no rate factor and returns NaN; derived classes override
            // this.
            return double.NaN;
        }

        public virtual double GetFirstLinearRateFactor()
        {
            // The base calculator has no linear rate factor and returns NaN; derived classes
            // override this.
            return double.NaN;
        }

        protected void ClearVariableMaps()
        {
            //clear cache
            _variablesAffectedBy.Clear();
            // Clears both dependency maps, so a following PopulateVariableMaps call rebuilds them
            // from scratch. Otherwise, entries are added once and never replaced.
            _variablesRequiredBy.Clear();
        }

        // populate the lists with inter-variable connections
        protected virtual void PopulateVariableMaps()
        {
            // Oscillation v Flow
            PopulateVariablesRequiredBy(VariableConstants.Viscosity, VariableConstants.ShearRate, VariableConstants.ShearStress);
            // Because it is registered after Viscosity, the circular check in
            // PopulateVariablesRequiredBy drops this request and the ShearRate request below.
            PopulateVariablesRequiredBy(VariableConstants.ShearStress, VariableConstants.ShearRate,
                                VariableConstants.Viscosity);
            PopulateVariablesRequiredBy(VariableConstants.ShearRate, VariableConstants.ShearStress,
                                VariableConstants.Viscosity);
            PopulateVariablesRequiredBy(VariableConstants.TransientViscosity, VariableConstants.ShearRate,
                                VariableConstants.ShearStress);
            // ZoneScalars as an input lets changes to the zone's start torque and start
            // displacement scalars trigger recalculation.
            PopulateVariablesRequiredBy(VariableConstants.TorqueZone, VariableConstants.Torque, ResultsFileMonitorableObjects.ZoneScalars);
            PopulateVariablesRequiredBy(VariableConstants.DisplacementZone, VariableConstants.Displacement,
                                        ResultsFileMonitorableObjects.ZoneScalars);
            // FileScalars carries the run date and time that ClockTime is built from.
            PopulateVariablesRequiredBy(VariableConstants.ClockTime, VariableConstants.TimeSeconds,
                                ResultsFileMonitorableObjects.FileScalars);
            // Conditioning
            PopulateVariablesRequiredBy(VariableConstants.OneOverK, VariableConstants.Temperature);
            PopulateVariablesRequiredBy(VariableConstants.NormalStressCoefficient, VariableConstants.NormalStress,
                                VariableConstants.ShearRate);

            PopulateVariablesRequiredBy(VariableConstants.ZoneTimeSeconds, VariableConstants.TimeSeconds);
            PopulateVariablesRequiredBy(VariableConstants.ExperimentTimeSeconds, VariableConstants.TimeSeconds);
            
            //Axial
            PopulateVariablesRequiredBy(VariableConstants.Compliance, VariableConstants.Strain,
                                VariableConstants.ShearStress);
            PopulateVariablesRequiredBy(VariableConstants.Modulus, VariableConstants.ShearStress, VariableConstants.Strain);

            // Delta's inputs depend on the columns present: GPrime and GDoublePrime when both
            // exist, otherwise EPrime and EDoublePrime. With neither pair, Delta is not registered
            // here and _isLinear keeps its previous value.
            bool gPrimeFound = _matrix.ContainsVariable(VariableConstants.GPrime);
            bool gPrimePrimeFound = _matrix.ContainsVariable(VariableConstants.GDoublePrime);
            if (gPrimeFound && gPrimePrimeFound)
            {
                PopulateVariablesRequiredBy(VariableConstants.Delta, VariableConstants.GPrime, VariableConstants.GDoublePrime);
                _isLinear = false;
            }
            else
            {
                var ePrimeFound = _matrix.ContainsVariable(VariableConstants.EPrime);
                var ePrimePrimeFound = _matrix.ContainsVariable(VariableConstants.EDoublePrime);
                
                if (ePrimeFound && ePrimePrimeFound)
                {
                    PopulateVariablesRequiredBy(VariableConstants.Delta, VariableConstants.EPrime,
                                                 VariableConstants.EDoublePrime);
                    _isLinear = true;
                }
            }

            // Oscillatory
            if (!_variablesRequiredBy.TryGetValue(VariableConstants.Frequency, out _) && !_variablesRequiredBy.ContainsKey(VariableConstants.AngularFrequency))
            {

                // We need to make a decision on how to populate frequency
                bool angularFrequencyIsMeasured = _matrix.ContainsVariable(VariableConstants.AngularFrequency) &&
                                                  _matrix.IsColumnStored(_matrix.GetVariableIndex(VariableConstants.AngularFrequency));

                // AngularFrequency is derived from Frequency only when Frequency is a stored
                // column and AngularFrequency is not; otherwise Frequency is derived from
                // AngularFrequency. The enclosing test makes this choice once, because after it
                // one of the two ids is already registered.
                if (_matrix.ContainsVariable(VariableConstants.Frequency) &&
                    _matrix.IsColumnStored(_matrix.GetVariableIndex(VariableConstants.Frequency)) &&
                    !angularFrequencyIsMeasured)
                {
                    PopulateVariablesRequiredBy(VariableConstants.AngularFrequency, VariableConstants.Frequency);
                }
                else
                {
                    PopulateVariablesRequiredBy(VariableConstants.Frequency, VariableConstants.AngularFrequency);
                }
            }

            PopulateVariablesRequiredBy(VariableConstants.TanDelta, VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.GStar, VariableConstants.GPrime,
                                        VariableConstants.GDoublePrime);
            PopulateVariablesRequiredBy(VariableConstants.EtaPrime, VariableConstants.GDoublePrime,
                                        VariableConstants.AngularFrequency);
            PopulateVariablesRequiredBy(VariableConstants.EtaDoublePrime, VariableConstants.GPrime,
                                        VariableConstants.AngularFrequency);
            PopulateVariablesRequiredBy(VariableConstants.EtaStar, VariableConstants.EtaPrime,
                                        VariableConstants.EtaDoublePrime);
            PopulateVariablesRequiredBy(VariableConstants.JStar, VariableConstants.GStar);
            PopulateVariablesRequiredBy(VariableConstants.JPrime, VariableConstants.JStar, VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.JDoublePrime, VariableConstants.JStar,
                                        VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.GStarOverSinDelta, VariableConstants.GStar,
                                        VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.GStarSinDelta, VariableConstants.GStar, VariableConstants.Delta);
            // Delta, GStar and EtaDoublePrime already list GPrime as an input, so the circular
            // check drops this request whenever Delta was registered from GPrime and GDoublePrime.
            PopulateVariablesRequiredBy(VariableConstants.GPrime, VariableConstants.EtaStar, VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.GDoublePrime, VariableConstants.EtaStar, VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.StrainRatio, VariableConstants.OscillatoryDisplacement,
                                        VariableConstants.OscillatoryDisplacementCommanded);
            PopulateVariablesRequiredBy(VariableConstants.Stiffness, VariableConstants.OscillatoryDisplacement,
                                        VariableConstants.OscillatoryTorque);
            PopulateVariablesRequiredBy(VariableConstants.OscillatoryStrainRate, VariableConstants.OscillatoryStrain, VariableConstants.AngularFrequency);

            //TTS
            PopulateVariablesRequiredBy(VariableConstants.YShiftTotal, VariableConstants.YShiftBase,
                                        VariableConstants.YShiftDelta);
            PopulateVariablesRequiredBy(VariableConstants.aT, VariableConstants.XShift);
            PopulateVariablesRequiredBy(VariableConstants.bTBase, VariableConstants.YShiftBase);
            PopulateVariablesRequiredBy(VariableConstants.bTDelta, VariableConstants.YShiftDelta);
            PopulateVariablesRequiredBy(VariableConstants.bTTotal, VariableConstants.YShiftTotal);

            // Extensional
            PopulateVariablesRequiredBy(VariableConstants.ExtensionalCompliance, VariableConstants.ExtensionalStrain,
                                        VariableConstants.ExtensionalStress);
            PopulateVariablesRequiredBy(VariableConstants.ExtensionalModulus, VariableConstants.ExtensionalStress,
                                        VariableConstants.ExtensionalStrain);

            // Dynamic Compliance
            PopulateVariablesRequiredBy(VariableConstants.EStar, VariableConstants.EPrime, VariableConstants.EDoublePrime);
            PopulateVariablesRequiredBy(VariableConstants.DStar, VariableConstants.EStar);
            PopulateVariablesRequiredBy(VariableConstants.DPrime, VariableConstants.DStar, VariableConstants.Delta);
            PopulateVariablesRequiredBy(VariableConstants.DDoublePrime, VariableConstants.DStar, VariableConstants.Delta);

            // these variables are back calculated from the user supplied values
            if (!VariablesToBackCalculate.Contains(VariableConstants.Frequency))
            {
                // The back-calculation entries are guarded, so repeated calls leave one copy of
                // each.
                VariablesToBackCalculate.Add(VariableConstants.Frequency);
            }


            if (!VariablesToBackCalculate.Contains(VariableConstants.YShiftTotal))
            {
                VariablesToBackCalculate.Add(VariableConstants.YShiftTotal);
            }

            if (!VariablesToBackCalculate.Contains(VariableConstants.aT))
            {
                VariablesToBackCalculate.Add(VariableConstants.aT);
            }

            if (!VariablesToBackCalculate.Contains(VariableConstants.bTBase))
            {
                VariablesToBackCalculate.Add(VariableConstants.bTBase);
            }

            if (!VariablesToBackCalculate.Contains(VariableConstants.bTDelta))
            {
                VariablesToBackCalculate.Add(VariableConstants.bTDelta);
            }

            if (!VariablesToBackCalculate.Contains(VariableConstants.bTTotal))
            {
                VariablesToBackCalculate.Add(VariableConstants.bTTotal);
            }

            // User equations are compiled last, so their dependencies join maps that already hold
            // the built-in relations.
            InitializeAllUserVariables();
        }

        /// <summary>
        /// Lists the measured variables that each procedure and ramp is expected to have, with
        /// their storage types in a parallel list. Procedures without a case return empty lists.
        /// </summary>
        protected virtual List<Guid>
            GetStandardFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            CheckProcedureAndRampTypeInitialized();

            var variables = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            switch (ProcedureType)
            {
                // Oscillation fundamentals include GPrime and GDoublePrime, which is what lets
                // PopulateVariableMaps register Delta from that pair.
                case ProcedureType.Oscillation:
                    AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                    AddVariableToList(variables, VariableConstants.AngularFrequency, storageTypes);
                    AddVariableToList(variables, VariableConstants.TimeSeconds, storageTypes);
                    AddVariableToList(variables, VariableConstants.GPrime, storageTypes);
                    AddVariableToList(variables, VariableConstants.GDoublePrime, storageTypes);
                    break;

                case ProcedureType.Step:
                    // Several step ramps share the same four fundamentals; FlowRamp uses shear
                    // rate and normal stress in place of strain.
                    if (RampType == (int)StepRampTypes.StressRamp)
                    {
                        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                        AddVariableToList(variables, VariableConstants.TimeSeconds, storageTypes);
                        AddVariableToList(variables, VariableConstants.ShearStress, storageTypes);
                        AddVariableToList(variables, VariableConstants.Strain, storageTypes);
                    }
                    else if (RampType == (int)StepRampTypes.GSS || RampType == (int)StepRampTypes.StressGrowth)
                    {
                        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                        AddVariableToList(variables, VariableConstants.TimeSeconds, storageTypes);
                        AddVariableToList(variables, VariableConstants.ShearStress, storageTypes);
                        AddVariableToList(variables, VariableConstants.Strain, storageTypes);
                    }
                    else if (RampType == (int)StepRampTypes.FlowRampandPressure || RampType == (int)StepRampTypes.FlowRampandPressureStepPulse ||
                             RampType == (int)StepRampTypes.FlowHoldandPressure)
                    {
                        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                        AddVariableToList(variables, VariableConstants.TimeSeconds, storageTypes);
                        AddVariableToList(variables, VariableConstants.ShearStress, storageTypes);
                        AddVariableToList(variables, VariableConstants.Strain, storageTypes);
                    }
                    else if (RampType == (int)StepRampTypes.FlowRamp)
                    {
                        AddVariableToList(variables, VariableConstants.Temperature, storageTypes);
                        AddVariableToList(variables, VariableConstants.TimeSeconds, storageTypes);
                        AddVariableToList(variables, VariableConstants.ShearStress, storageTypes);
                        AddVariableToList(variables, VariableConstants.ShearRate, storageTypes);
                        AddVariableToList(variables, VariableConstants.NormalStress, storageTypes);
                    }
                    break;

                case ProcedureType.TTS:
                    AddVariableToList(variables, VariableConstants.XShift, storageTypes);
                    AddVariableToList(variables, VariableConstants.YShiftBase, storageTypes);
                    AddVariableToList(variables, VariableConstants.YShiftDelta, storageTypes);
                    // ShiftedZoneId is the only entry stored as a reference rather than as a
                    // calculated value.
                    AddVariableToList(variables, VariableConstants.ShiftedZoneId, storageTypes, ValueStorageType.Reference);
                    break;

                case ProcedureType.RetardationSpectrum:
                    AddVariableToList(variables, VariableConstants.RetardationJ, storageTypes);
                    AddVariableToList(variables, VariableConstants.RetardationTime, storageTypes);
                    break;

                case ProcedureType.RelaxationSpectrum:
                    AddVariableToList(variables, VariableConstants.RelaxationG, storageTypes);
                    AddVariableToList(variables, VariableConstants.RelaxationTime, storageTypes);
                    break;

                case ProcedureType.ContinuousRetardationSpectrum:
                    AddVariableToList(variables, VariableConstants.RetardationL, storageTypes);
                    AddVariableToList(variables, VariableConstants.RetardationTime, storageTypes);
                    AddVariableToList(variables, VariableConstants.RetardationLError, storageTypes);
                    break;

                case ProcedureType.ContinuousRelaxationSpectrum:
                    AddVariableToList(variables, VariableConstants.RelaxationH, storageTypes);
                    AddVariableToList(variables, VariableConstants.RelaxationTime, storageTypes);
                    AddVariableToList(variables, VariableConstants.RelaxationHError, storageTypes);
                    break;

                case ProcedureType.MemoryFunction:
                    AddVariableToList(variables, VariableConstants.MemoryFunction, storageTypes);
                    AddVariableToList(variables, VariableConstants.TimeLapse, storageTypes);
                    break;
            }
            return variables;
        }

        /// <summary>
        /// The base calculator has no extended fundamentals, so it returns an empty list with an
        /// empty storage-type list.
        /// </summary>
        protected virtual List<Guid>
            GetExtendedFundamentalVariables(out List<ValueStorageType> storageTypes)
        {
            var variables = new List<Guid>();
            storageTypes = new List<ValueStorageType>();

            return variables;
        }

        /// <summary>
        /// Base initialization only refreshes the procedure and ramp type; an override that does
        /// not call it leaves ProcedureType and RampType as they were.
        /// </summary>
        protected virtual void DoInitializeCalculations()
        {
            CheckProcedureAndRampTypeInitialized();
        }

        /// <summary>
        /// Computes one cell. A delegate in ForwardCalculations is used first. Otherwise the
        /// if-chain matches the variable, calls its Calc method and caches that method as a
        /// delegate, so the next call for the same id goes straight through the dictionary. Y
        /// shifts and user-defined variables are not cached, and any other id registers NaN.
        /// </summary>
        protected virtual void CalcValue(int variableIndex, int pointNumber)
        {
            var variableId = Matrix[variableIndex].VariableId;
            if (ForwardCalculations.ContainsKey(variableId))
            {
                var fromResultsCalcDict = (ForwardCalculation)ForwardCalculations[variableId];
                //Evaluate the corresponding delegate function
                fromResultsCalcDict(variableIndex, pointNumber);
            }
            else if (variableId == VariableConstants.Viscosity)
            {
                CalcViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcViscosity));
            }
            else if (variableId == VariableConstants.ShearStress)
            {
                CalcShearStress(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcShearStress));
            }
            else if (variableId == VariableConstants.ShearRate)
            {
                CalcShearRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcShearRate));
            }
            else if (variableId == VariableConstants.TransientViscosity)
            {
                CalcTransientViscosity(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcTransientViscosity));
            }
            else if (variableId == VariableConstants.TorqueZone)
            {
                CalcTorqueZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcTorqueZone));
            }
            else if (variableId == VariableConstants.DisplacementZone)
            {
                CalcDisplacementZone(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcDisplacementZone));
            }
            else if (variableId == VariableConstants.GlobalTimeSeconds)
            {
                CalcGlobalTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGlobalTime));
            }
            else if (variableId == VariableConstants.ClockTime)
            {
                CalcClockTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcClockTime));
            }
            else if (variableId == VariableConstants.OneOverK)
            {
                CalcOneOverK(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcOneOverK));
            }
            else if (variableId == VariableConstants.NormalStressCoefficient)
            {
                CalcNormalStressCoefficient(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcNormalStressCoefficient));
            }
            else if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                CalcZoneTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcZoneTime));
            }
            else if (variableId == VariableConstants.ExperimentTimeSeconds)
            {
                CalcExperimentTime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcExperimentTime));
            }
            else if (variableId == VariableConstants.Compliance)
            {
                CalcCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcCompliance));
            }
            else if (variableId == VariableConstants.Modulus)
            {
                CalcModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcModulus));
            }
            else if (variableId == VariableConstants.Frequency)
            {
                CalcFrequency(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcFrequency));
            }
            else if (variableId == VariableConstants.AngularFrequency)
            {
                CalcAngularFrequency(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcAngularFrequency));
            }
            else if (variableId == VariableConstants.GStar)
            {
                CalcGStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGStar));
            }
            else if (variableId == VariableConstants.EtaPrime)
            {
                CalcEtaPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcEtaPrime));
            }
            else if (variableId == VariableConstants.EtaDoublePrime)
            {
                CalcEtaDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcEtaDoublePrime));
            }
            else if (variableId == VariableConstants.EtaStar)
            {
                CalcEtaStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcEtaStar));
            }
            else if (variableId == VariableConstants.JPrime)
            {
                CalcJPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcJPrime));
            }
            else if (variableId == VariableConstants.JDoublePrime)
            {
                CalcJDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcJDoublePrime));
            }
            else if (variableId == VariableConstants.JStar)
            {
                CalcJStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcJStar));
            }
            else if (variableId == VariableConstants.Delta)
            {
                CalcDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcDelta));
            }
            else if (variableId == VariableConstants.TanDelta)
            {
                CalcTanDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcTanDelta));
            }
            else if (variableId == VariableConstants.GStarOverSinDelta)
            {
                CalcGStarOverSinDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGStarOverSinDelta));
            }
            else if (variableId == VariableConstants.GStarSinDelta)
            {
                CalcGStarSinDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGStarSinDelta));
            }
            else if (variableId == VariableConstants.GPrime)
            {
                CalcGPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGPrime));
            }
            else if (variableId == VariableConstants.GDoublePrime)
            {
                CalcGDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcGDoublePrime));
            }
            else if (variableId == VariableConstants.YShiftTotal)
            {
                CalcYShiftTotal(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcYShiftTotal));
            }
            else if (variableId == VariableConstants.aT)
            {
                CalcaT(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcaT));
            }
            else if (variableId == VariableConstants.bTBase)
            {
                CalcbTBase(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcbTBase));
            }
            else if (variableId == VariableConstants.bTDelta)
            {
                CalcbTDelta(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcbTDelta));
            }
            else if (variableId == VariableConstants.bTTotal)
            {
                CalcbTTotal(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcbTTotal));
            }
            else if (variableId == VariableConstants.Stiffness)
            {
                CalcStiffness(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcStiffness));
            }
            else if (variableId == VariableConstants.StrainRatio)
            {
                CalcStrainRatio(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcStrainRatio));
            }
            else if (variableId == VariableConstants.OscillatoryStrainRate)
            {
                CalcOscillatoryStrainRate(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcOscillatoryStrainRate));
            }
            else if (variableId == VariableConstants.Y1Shift || variableId == VariableConstants.Y2Shift ||
                     variableId == VariableConstants.Y3Shift || variableId == VariableConstants.Y4Shift)
                CalcYShift(variableIndex, pointNumber);
            else if (variableId == VariableConstants.ExtensionalCompliance)
            {
                CalcExtensionalCompliance(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcExtensionalCompliance));
            }
            else if (variableId == VariableConstants.ExtensionalModulus)
            {
                CalcExtensionalModulus(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcExtensionalModulus));
            }
            else if (variableId == VariableConstants.EStar)
            {
                CalcEStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcEStar));
            }
            else if (variableId == VariableConstants.DStar)
            {
                CalcDStar(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcDStar));
            }
            else if (variableId == VariableConstants.DPrime)
            {
                CalcDPrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcDPrime));
            }
            else if (variableId == VariableConstants.DDoublePrime)
            {
                CalcDDoublePrime(variableIndex, pointNumber);
                ForwardCalculations.Add(variableId, new ForwardCalculation(CalcDDoublePrime));
            }
            else if (_userVariables.ContainsKey(variableId))
            {
                // A user variable that is already compiled goes straight to evaluation;
                // recompilation happens only through PrepareUserVariable.
                CalcUserValue(variableId, variableIndex, pointNumber, false);
                // No need to populate forward calcs - user variable could change though...
            }
            else
            {
                // A calculated user variable that has not been seen before is compiled and
                // registered on first use.
                var checkForUserVariable = CheckForCalculatedUserVariable(variableId);
                if (checkForUserVariable != null)
                {
                    // this may be the first time we have come across this specific equation
                    PrepareUserVariable(checkForUserVariable);
                    //we can then perform our calculation
                    CalcUserValue(variableId, variableIndex, pointNumber, false);
                    // No need to populate forward calcs - user variable could change though...
                }
                else
                {
                    // An unknown variable gets NaN, which is also what CalculateValue then
                    // returns.
                    RegisterResult(variableIndex, pointNumber, double.NaN);
                }
            }
        }

        /// <summary>
        /// Dispatches an edited value, already held in InputValue, to the method that rewrites its
        /// source columns. It is reached only for ids in VariablesToBackCalculate. Ids without a
        /// case here, and ClockTime, change nothing.
        /// </summary>
        protected virtual void CalcFromValue(Guid variableId, int pointNumber)
        {
            if (variableId == VariableConstants.Viscosity)
            {
                CalcFromViscosity(pointNumber);
            }
            else if (variableId == VariableConstants.TransientViscosity)
            {
                CalcFromTransientViscosity(pointNumber);
            }
            else if (variableId == VariableConstants.TorqueZone)
            {
                CalcFromTorqueZone(pointNumber);
            }
            else if (variableId == VariableConstants.DisplacementZone)
            {
                CalcFromDisplacementZone(pointNumber);
            }
            else if (variableId == VariableConstants.GlobalTimeSeconds)
            {
                CalcFromGlobalTime(pointNumber);
            }
            else if (variableId == VariableConstants.ClockTime)
            {
                CalcFromClockTime(pointNumber);
            }
            else if (variableId == VariableConstants.NormalStressCoefficient)
            {
                CalcFromNormalStressCoefficient(pointNumber);
            }
            else if (variableId == VariableConstants.OneOverK)
            {
                CalcFromOneOverK(pointNumber);
            }
            else if (variableId == VariableConstants.ZoneTimeSeconds)
            {
                CalcFromZoneTime(pointNumber);
            }
            else if (variableId == VariableConstants.ExperimentTimeSeconds)
            {
                CalcFromExperimentTime(pointNumber);
            }
            else if (variableId == VariableConstants.Compliance)
            {
                CalcFromCompliance(pointNumber);
            }
            else if (variableId == VariableConstants.Modulus)
            {
                CalcFromModulus(pointNumber);
            }
            else if (variableId == VariableConstants.Frequency)
            {
                CalcFromFrequency(pointNumber);
            }
            else if (variableId == VariableConstants.GStar)
            {
                CalcFromGStar(pointNumber);
            }
            else if (variableId == VariableConstants.EtaPrime)
            {
                CalcFromEtaPrime(pointNumber);
            }
            else if (variableId == VariableConstants.EtaDoublePrime)
            {
                CalcFromEtaDoublePrime(pointNumber);
            }
            else if (variableId == VariableConstants.EtaStar)
            {
                CalcFromEtaStar(pointNumber);
            }
            else if (variableId == VariableConstants.JPrime)
            {
                CalcFromJPrime(pointNumber);
            }
            else if (variableId == VariableConstants.JDoublePrime)
            {
                CalcFromJDoublePrime(pointNumber);
            }
            else if (variableId == VariableConstants.JStar)
            {
                CalcFromJStar(pointNumber);
            }
            else if (variableId == VariableConstants.Delta)
            {
                CalcFromDelta(pointNumber);
            }
            else if (variableId == VariableConstants.GStarOverSinDelta)
            {
                CalcFromGStarOverSinDelta(pointNumber);
            }
            else if (variableId == VariableConstants.GStarSinDelta)
            {
                CalcFromGStarSinDelta(pointNumber);
            }
            else if (variableId == VariableConstants.GPrime)
            {
                CalcFromGPrime(pointNumber);
            }
            else if (variableId == VariableConstants.GDoublePrime)
            {
                CalcFromGDoublePrime(pointNumber);
            }
            else if (variableId == VariableConstants.YShiftTotal)
            {
                CalcFromYShiftTotal(pointNumber);
            }
            else if (variableId == VariableConstants.aT)
            {
                CalcFromaT(pointNumber);
            }
            else if (variableId == VariableConstants.bTBase)
            {
                CalcFrombTBase(pointNumber);
            }
            else if (variableId == VariableConstants.bTDelta)
            {
                CalcFrombTDelta(pointNumber);
            }
            else if (variableId == VariableConstants.bTTotal)
            {
                CalcFrombTTotal(pointNumber);
            }
            else if (variableId == VariableConstants.Y1Shift || variableId == VariableConstants.Y2Shift ||
                     variableId == VariableConstants.Y3Shift || variableId == VariableConstants.Y4Shift)
                CalcFromYShift(pointNumber);
            else if (variableId == VariableConstants.ExtensionalCompliance)
            {
                CalcFromExtensionalCompliance(pointNumber);
            }
            else if (variableId == VariableConstants.ExtensionalModulus)
            {
                CalcFromExtensionalModulus(pointNumber);
            }
        }

        /// <summary>
        /// ClockTime keeps series-data storage; every other calculated variable uses the Calculated
        /// type.
        /// </summary>
        protected virtual ValueStorageType GetDefaultVariableStorageType(Guid variable) =>
            variable == VariableConstants.ClockTime ? ValueStorageType.SeriesData : ValueStorageType.Calculated;

        #endregion Implementation

        /// <summary>
        /// Builds StandardVariables from the current ProcedureType and RampType fields without
        /// refreshing them from the zone, so the list reflects whatever the last refresh stored.
        /// The flag set at the end makes this a one-time build for IsStandardVariable.
        /// </summary>
        protected virtual void InitializeStandardVariables()
        {
            StandardVariables = new List<Guid>();

            switch (ProcedureType)
            {
                case ProcedureType.Oscillation:
                    StandardVariables.Add(VariableConstants.AngularFrequency);
                    StandardVariables.Add(VariableConstants.Frequency);
                    StandardVariables.Add(VariableConstants.OscillatoryDisplacement);
                    StandardVariables.Add(VariableConstants.OscillatoryTorque);
                    StandardVariables.Add(VariableConstants.OscillatoryStrain);
                    StandardVariables.Add(VariableConstants.OscillatoryStress);
                    StandardVariables.Add(VariableConstants.GPrime);
                    StandardVariables.Add(VariableConstants.GDoublePrime);
                    StandardVariables.Add(VariableConstants.GStar);
                    StandardVariables.Add(VariableConstants.EtaStar);
                    StandardVariables.Add(VariableConstants.Delta);
                    StandardVariables.Add(VariableConstants.TanDelta);
                    StandardVariables.Add(VariableConstants.Temperature);
                    StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                    StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                    StandardVariables.Add(VariableConstants.Gap);
                    StandardVariables.Add(VariableConstants.StdyNormalForce);
                    StandardVariables.Add(VariableConstants.EPrime);
                    StandardVariables.Add(VariableConstants.EDoublePrime);
                    StandardVariables.Add(VariableConstants.EStar);
                    StandardVariables.Add(VariableConstants.ExtensionalOscillatoryStrain);
                    StandardVariables.Add(VariableConstants.ExtensionalOscillatoryStress);

                    StandardVariables.Add(VariableConstants.OscillatoryStrainRate);
                    break;

                case ProcedureType.Flow:
                    StandardVariables.Add(VariableConstants.ShearRate);
                    StandardVariables.Add(VariableConstants.ShearStress);
                    StandardVariables.Add(VariableConstants.Viscosity);
                    StandardVariables.Add(VariableConstants.TransientViscosity);
                    StandardVariables.Add(VariableConstants.Gap);
                    StandardVariables.Add(VariableConstants.Temperature);
                    StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                    StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                    StandardVariables.Add(VariableConstants.Velocity);
                    StandardVariables.Add(VariableConstants.Torque);
                    StandardVariables.Add(VariableConstants.DynNormalMagDat);
                    StandardVariables.Add(VariableConstants.NormalStress);
                    StandardVariables.Add(VariableConstants.NormalStressCoefficient);
                    StandardVariables.Add(VariableConstants.StdyNormalForce);
                    break;

                case ProcedureType.Step:

                    // Step procedures start from the shared step list and then add compliance or
                    // modulus variables according to the ramp.
                    AddStandardVariables(_stepStandardVariables);

                    switch (RampType)
                    {
                        case (int)StepRampTypes.GSS:
                        case (int)StepRampTypes.StressGrowth:
                        case (int)StepRampTypes.FlowRampandPressure:
                        case (int)StepRampTypes.FlowRampandPressureStepPulse:
                        case (int)StepRampTypes.FlowHoldandPressure:
                            StandardVariables.Add(VariableConstants.Compliance);
                            StandardVariables.Add(VariableConstants.ExtensionalCompliance);
                            StandardVariables.Add(VariableConstants.RecoverableCompliance);
                            StandardVariables.Add(VariableConstants.RecoverableStrain);
                            break;
                        case (int)StepRampTypes.StressRamp:
                            StandardVariables.Add(VariableConstants.Modulus);
                            StandardVariables.Add(VariableConstants.ExtensionalModulus);
                            break;
                    }
                    break;

                case ProcedureType.Other:

                    switch (RampType)
                    {
                        case (int)OtherRampTypes.StaticForceRamp:
                        case (int)OtherRampTypes.StaticForceHold:
                        case (int)OtherRampTypes.Relaxation:
                        case (int)OtherRampTypes.ForceRelaxation:
                            AddStandardVariables(_axialStandardVariables);
                            break;

                        case (int)OtherRampTypes.Extension:
                            StandardVariables.Add(VariableConstants.ExtensionalForce);
                            StandardVariables.Add(VariableConstants.ExtensionalStress);
                            StandardVariables.Add(VariableConstants.ExtensionalViscosity);
                            StandardVariables.Add(VariableConstants.HenckyRate);
                            StandardVariables.Add(VariableConstants.HenckyStrain);
                            StandardVariables.Add(VariableConstants.Gap);
                            StandardVariables.Add(VariableConstants.Torque);
                            StandardVariables.Add(VariableConstants.Velocity);
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                            StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                            break;

                        case (int)OtherRampTypes.Rotation:
                            StandardVariables.Add(VariableConstants.Displacement);
                            StandardVariables.Add(VariableConstants.Strain);
                            StandardVariables.Add(VariableConstants.Velocity);
                            StandardVariables.Add(VariableConstants.ShearRate);
                            StandardVariables.Add(VariableConstants.Torque);
                            StandardVariables.Add(VariableConstants.ShearStress);
                            StandardVariables.Add(VariableConstants.TransientViscosity);
                            StandardVariables.Add(VariableConstants.DynNormalMagDat);
                            StandardVariables.Add(VariableConstants.NormalStress);
                            StandardVariables.Add(VariableConstants.Gap);
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                            StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                            break;

                        case (int)OtherRampTypes.Torque:
                        case (int)OtherRampTypes.TorqueSinusoidal:
                            StandardVariables.Add(VariableConstants.Displacement);
                            StandardVariables.Add(VariableConstants.Strain);
                            StandardVariables.Add(VariableConstants.Velocity);
                            StandardVariables.Add(VariableConstants.ShearRate);
                            StandardVariables.Add(VariableConstants.Torque);
                            StandardVariables.Add(VariableConstants.ShearStress);
                            StandardVariables.Add(VariableConstants.DynNormalMagDat);
                            StandardVariables.Add(VariableConstants.NormalStress);
                            StandardVariables.Add(VariableConstants.Gap);
                            StandardVariables.Add(VariableConstants.Temperature);
                            StandardVariables.Add(VariableConstants.ExperimentTimeSeconds);
                            StandardVariables.Add(VariableConstants.ZoneTimeSeconds);
                            break;
                    }
                    break;

                case ProcedureType.MWD:
                    StandardVariables.Add(VariableConstants.MolecularWeight);
                    StandardVariables.Add(VariableConstants.W);
                    StandardVariables.Add(VariableConstants.MwwM);
                    break;

                case ProcedureType.TTS:
                    {
                        StandardVariables.Add(VariableConstants.aT);
                        StandardVariables.Add(VariableConstants.bTBase);
                        StandardVariables.Add(VariableConstants.bTDelta);
                        StandardVariables.Add(VariableConstants.bTTotal);
                        StandardVariables.Add(VariableConstants.SampleDensity);
                        StandardVariables.Add(VariableConstants.OneOverK);
                        // Screwdriver: Check if the user already shift the data manually and has shiftVariables
                        if (Matrix.Zone != null && Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TTSShiftVariable))
                        {
                            // When the zone holds a manually chosen shift variable, it counts as
                            // standard too.
                            StandardVariables.Add(Matrix.Zone.ScalarPool[ScalarIds.TTSShiftVariable].GetGuid());
                        }
                        break;
                    }
                case ProcedureType.RetardationSpectrum:
                    StandardVariables.Add(VariableConstants.RetardationJ);
                    StandardVariables.Add(VariableConstants.RetardationTime);
                    break;

                case ProcedureType.RelaxationSpectrum:
                    StandardVariables.Add(VariableConstants.RelaxationG);
                    StandardVariables.Add(VariableConstants.RelaxationTime);
                    break;

                case ProcedureType.MemoryFunction:
                    StandardVariables.Add(VariableConstants.MemoryFunction);
                    StandardVariables.Add(VariableConstants.TimeLapse);
                    break;

                case ProcedureType.ContinuousRetardationSpectrum:
                    StandardVariables.Add(VariableConstants.RetardationL);
                    StandardVariables.Add(VariableConstants.RetardationTime);
                    StandardVariables.Add(VariableConstants.RetardationLError);
                    break;

                case ProcedureType.ContinuousRelaxationSpectrum:
                    StandardVariables.Add(VariableConstants.RelaxationH);
                    StandardVariables.Add(VariableConstants.RelaxationTime);
                    StandardVariables.Add(VariableConstants.RelaxationHError);
                    break;

                case ProcedureType.Conditioning:
                    // Conditioning uses the axial list only for the filament stretch ramp, which
                    // is compared through OtherRampTypes.
                    if (RampType == (int)OtherRampTypes.FilamentStretch)
                        AddStandardVariables(_axialStandardVariables);
                    break;
            }

            _standardVariablesInitialized = true;
        }

        protected void AddStandardVariable(Guid variableToAdd)
        {
            // Does nothing until InitializeStandardVariables has created the list.
            StandardVariables?.Add(variableToAdd);
        }

        protected void AddStandardVariables(Guid[] variablesToAdd)
        {
            if (StandardVariables != null)
            {
                // Duplicates are not filtered, so a variable can appear twice; IsStandardVariable
                // only tests membership.
                foreach (var variableId in variablesToAdd)
                {
                    StandardVariables.Add(variableId);
                }
            }
        }

        /// <summary>
        /// Replaces only the first occurrence. If variableToRemove is absent, the list is
        /// unchanged.
        /// </summary>
        protected void ReplaceStandardVariable(Guid variableToRemove, Guid variableToAdd)
        {
            if (StandardVariables != null)
            {
                for (var i = 0; i < StandardVariables.Count; i++)
                {
                    if (StandardVariables[i] != variableToRemove) continue;
                    StandardVariables[i] = variableToAdd;
                    break;
                }
            }
        }

        protected virtual void InitializeUneditableVariables()
        {
            // YShiftBase and bTBase cannot be edited by the user.
            UneditableVariables = new List<Guid> { VariableConstants.YShiftBase, VariableConstants.bTBase };
            _uneditableVariablesInitialized = true;
        }

        /// <summary>
        /// Evaluates a compiled user equation at one point. Each required item comes from the first
        /// source that has it: a matrix column, a compiled or compilable user variable, or else a
        /// zone scalar, a sample user scalar or a sample scalar. Columns and variable-linked
        /// scalars are converted to display units. With absent set to true, the result is only
        /// returned, which is how nested user variables are evaluated without a column. An
        /// uncompiled equation yields NaN.
        /// </summary>
        private double CalcUserValue(Guid variableId, int variableIndex, int pointNumber, bool absent)
        {
            var result = double.NaN;
            // The indexer throws for an unknown id, so every caller checks _userVariables or
            // prepares the variable first.
            var userVariable = _userVariables[variableId];
            

            if (userVariable != null)
            {
                if (userVariable.Compiled)
                {
                    var requiredVariables = userVariable.RequiredItems;
                    foreach (var reqVariable in requiredVariables)
                    {
                        var requiredVariableId = reqVariable.Id;
                        var requiresFirst = reqVariable.IsFirst;
                        var requiresLast = reqVariable.IsLast;
                        var requiresMin = reqVariable.IsMin;
                        var requiresMax = reqVariable.IsMax;
                        var requiresMean = reqVariable.IsMean;

                        if (!_matrix.ContainsVariable(requiredVariableId))
                        {
                            // we can't find the required variable in our Zone's variables
                            // check whether it is available in user variables collection
                            var valueFilled = false;
                            var requiredValue = double.NaN;

                            // The recursive call with absent set to true evaluates the nested
                            // equation at the same point without writing to a column, so the index
                            // -1 is never used.
                            if (_userVariables.ContainsKey(requiredVariableId))
                            {
                                // get the user variable's calculated result
                                requiredValue = CalcUserValue(requiredVariableId, -1, pointNumber, true);
                                valueFilled = true;
                            }
                            else
                            {
                                // Check if user variable is available but not compiled yet
                                var checkForUserVariable = CheckForCalculatedUserVariable(requiredVariableId);
                                if (checkForUserVariable != null)
                                {
                                    // this may be the first time we have come across this specific equation
                                    // prepare it for calcs
                                    PrepareUserVariable(checkForUserVariable);
                                    //then return its value
                                    requiredValue = CalcUserValue(requiredVariableId, -1, pointNumber, true);
                                    valueFilled = true;
                                }
                            }

                            if (!valueFilled)
                            {
                                // look in our zone's scalars, sample info and material data
                                Scalar foundScalar = null;

                                // Zone scalars win over sample user scalars, which win over the
                                // sample's own scalar pool. If none holds the id, the value stays
                                // NaN.
                                if (Matrix.Zone.ScalarPool.ContainsScalar(requiredVariableId))
                                {
                                    foundScalar = Matrix.Zone.ScalarPool[requiredVariableId];
                                }
                                else
                                {
                                    if (Matrix.File != null && Matrix.File.Sample != null)
                                    {
                                        if (Matrix.File.Sample.UserScalars.ContainsScalar(requiredVariableId))
                                        {
                                            foundScalar = Matrix.File.Sample.UserScalars[requiredVariableId];

                                        }
                                        else if (Matrix.File.Sample.ScalarPool.ContainsScalar(requiredVariableId))
                                        {
                                            foundScalar = Matrix.File.Sample.ScalarPool[requiredVariableId];
                                        }
                                    }
                                }

                                if (foundScalar != null)
                                {
                                    requiredValue = foundScalar.GetDouble();
                                    var variableIdForScalar = foundScalar.VariableId;
                                    // Only scalars tied to a variable are converted to display
                                    // units; other scalars are used raw.
                                    if (variableIdForScalar != Guid.Empty)
                                    {
                                        // convert for display
                                        var variableFound = GetVariableForUserDefinedCalculation(variableIdForScalar);
                                        if (variableFound != null)
                                        {
                                            // Scalars take their display preferences from the
                                            // file's document, while the column values below use
                                            // the application's variables handler.
                                            requiredValue = variableFound.ConvertToDisplay(requiredValue, ((IVariablesHandler)Matrix.File.Doc).VariablePreferences, null);
                                        }
                                    }
                                }
                            }

                            // Scalars and nested values are recorded as single values, with the
                            // first, last, min, max and mean flags all false.
                            userVariable.SetRequiredValue(requiredVariableId, requiredValue, false, false, false, false, false);
                        }
                        else
                        {
                            var value = double.NaN;
                            // Max takes precedence over min, min over mean, and mean over first or
                            // last. First reads point 0 and last reads PointCount - 1; for
                            // example, with 20 points a last-value item reads point 19 whatever
                            // pointNumber is.
                            if (requiresMax)
                            {
                                value = _matrix.GetMax(requiredVariableId);
                            }
                            else if (requiresMin)
                            {
                                value = _matrix.GetMin(requiredVariableId);
                            }
                            else if (requiresMean)
                            {
                                value = _matrix.GetMean(requiredVariableId);
                            }
                            else
                            {
                                value = _matrix.GetDouble(requiredVariableId, requiresFirst ? 0 : requiresLast ? _matrix.PointCount - 1 : pointNumber);
                            }

                            var variable = GetVariableForUserDefinedCalculation(requiredVariableId);
                            if (variable != null)
                            {
                                value = variable.ConvertToDisplay(value, (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences, null);
                            }

                            userVariable.SetRequiredValue(requiredVariableId, value, requiresFirst, requiresLast, requiresMin, requiresMax, requiresMean);
                        }
                    }

                    // Evaluated only after every required value has been set above.
                    result = userVariable.Evaluate();
                    if (!absent)
                    {
                        RegisterResult(variableIndex, pointNumber, result);
                    }
                }
                else
                {
                    // user equation has not been compiled yet
                    if (!absent)
                    {
                        RegisterResult(variableIndex, pointNumber, double.NaN);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Caches non-null lookups from VariablesManager; a miss is looked up again on the next
        /// call.
        /// </summary>
        private Variable GetVariableForUserDefinedCalculation(Guid variableId)
        {
            Variable variable = null;
            if (_variablesToCalculateUserDefinedValues.ContainsKey(variableId))
            {
                variable = _variablesToCalculateUserDefinedValues[variableId];
            }
            else
            {
                variable = VariablesManager.Instance.FindVariable(variableId);
                if (variable != null)
                {
                    _variablesToCalculateUserDefinedValues.Add(variableId, variable);
                }
            }
            return variable;
        }
        // this is largely forcing the compilation of the equation if it is available and if any of its parent
        // elements have been removed/changed since it was compiled
        private void PrepareUserVariable(UserDefinedVariable userVariable)
        {
            // Remove any existing version of this user variable
            if (_userVariables.ContainsKey(userVariable.Id))
            {
                // The old compiled entry is dropped first, so the Add below does not throw on a
                // duplicate key when a variable is prepared again.
                _userVariables.Remove(userVariable.Id);
            }

            // check whether this uservariable has all the variables it need
            var availableVariables = userVariable.RequiredItemIds;
            // An id is acceptable if it is a known variable or a scalar known to ScalarManager2.
            // Any other id marks the equation as out of date and triggers the rebuild below.
            var availableVariablesOk = true;

            // check that the user defined variable has the data it needs to be calculated
            foreach (var availableVariable in availableVariables)
            {
                var variableFound = VariablesManager.Instance.FindVariable(availableVariable);
                if (variableFound == null)
                {
                    // it may be a scalar variable
                    if (!ScalarManager2.Instance.Contains(availableVariable))
                    {
                        availableVariablesOk = false;
                    }
                }
            }

            if (!availableVariablesOk)
            {
                // some variables have been changed since the uservariable was first compiled
                // update it....

                // create a dictionary of all the keys and their associated guids...
                var variableNameVocabularyLookup = new Dictionary<string, Guid>();

                // The vocabulary maps names, with spaces and brackets replaced, to ids. It takes
                // the zone's visible scalars first and then the matrix columns, and keeps the
                // first id seen for each name.
                foreach (var location in Matrix.Zone.ScalarPool.VisibleScalars)
                {
                    var scalarPool = Matrix.Zone.ScalarPool;

                    var scalar = scalarPool.GetScalar(location);

                    if (scalar.VariableId != Guid.Empty)
                    {
                        AddVariableToUserVariableVocabulary(scalar.VariableId, variableNameVocabularyLookup);
                    }
                }

                foreach (var matrixVariableId in Matrix.GetVariables())
                {
                    AddVariableToUserVariableVocabulary(matrixVariableId, variableNameVocabularyLookup);
                }

                // Re-parses the last displayed equation text against the current names, so that
                // names resolve to the ids they have now.
                userVariable.SetEquation(userVariable.LastDisplayEquation, [.. variableNameVocabularyLookup.Keys], [.. variableNameVocabularyLookup.Values]);
            }

            var compiledUserVariable = new UserDefinedVariableCompiled(userVariable);
            _userVariables.Add(userVariable.Id, compiledUserVariable);

            availableVariables = compiledUserVariable.RequiredItemIds;
            // A compiled equation also depends on the zone scalars and the sample, so changes to
            // either one dirty the user column through the monitoring handlers.
            if (compiledUserVariable.Compiled)
            {
                availableVariables.Add(ResultsFileMonitorableObjects.ZoneScalars);
                availableVariables.Add(ResultsFileMonitorableObjects.Sample);
            }

            if (_matrix.ContainsVariable(userVariable.Id))
            {
                var variableIndex = _matrix.GetVariableIndex(userVariable.Id);
                // The column counts as calculated only while the compiled variable has an
                // equation.
                _matrix[variableIndex].Calculated = !string.IsNullOrEmpty(compiledUserVariable.Equation);
            }

            // Registers the user variable's inputs. A later call for the same id is ignored by
            // PopulateVariablesRequiredBy unless its entry has been removed first.
            PopulateVariablesRequiredBy(userVariable.Id, availableVariables.ToArray());

            // Subscribed once per calculator, on the first preparation; Dispose removes both
            // handlers.
            if (!_monitoringVariablesManager)
            {
                VariablesManager.Instance.Events.OnChangedUntransacted += userVariable_VariablesChanged;
                (MainApp.App as IVariablesApp).UnitDisplayNamesChanged += mainApp_UnitsChanged;
                _monitoringVariablesManager = true;
            }
        }

        private void AddVariableToUserVariableVocabulary(Guid id, Dictionary<string, Guid> vocabularyToGuid)
        {
            var variable = VariablesManager.Instance.FindVariable(id);
            // Names are normalized with UserDefinedVariable.ReplaceSpacesAndBrackets. FindVariable
            // must return a variable for every id passed here, because its Name is read without a
            // null check.
            var key = UserDefinedVariable.ReplaceSpacesAndBrackets(variable.Name);
            if (!vocabularyToGuid.ContainsKey(key))
            {
                vocabularyToGuid.Add(key, id);
            }
        }

        private void mainApp_UnitsChanged(object sender, EventArgs e)
        {
            // A change of unit display names is handled as a zone scalar change, so dependants of
            // the zone scalars, including compiled user variables, are dirtied over all points.
            OnZoneScalarsChanged(null, null);
        }

        private void userVariable_VariablesChanged(object sender, SingleEventArgs e)
        {
            // Reacts to the variables manager. A modified user variable is dirtied with its
            // dependants, its compiled form is dropped, and it is recompiled under NewId if it is
            // still calculated. A removed one is dirtied and dropped, and its _variablesRequiredBy
            // entry is deleted so that a later PrepareUserVariable can register its inputs again.
            if (e is VariableModifiedEventArgs modifiedVariable)
            {
                var modifiedVariableId = modifiedVariable.Id;
                if (_userVariables.ContainsKey(modifiedVariableId))
                {
                    // this variable is the current id of an out of date compiled variable
                    MarkAsDirtyValuesAffectedBy(modifiedVariableId, true);
                    RemoveUserVariable(modifiedVariableId);

                    //If the modified variable is still a calculation then recompile the equation
                    var checkForUserVariable = CheckForCalculatedUserVariable(modifiedVariable.NewId);
                    if (checkForUserVariable != null)
                    {
                        PrepareUserVariable(checkForUserVariable);
                    }
                }
            }
            else
            {
                // check if the variable was a removed user variable
                if (e is VariableRemovedEventArgs removedVariable)
                {
                    var removedVariableId = removedVariable.Id;
                    if (_userVariables.ContainsKey(removedVariableId))
                    {
                        MarkAsDirtyValuesAffectedBy(removedVariableId, true);
                        RemoveUserVariable(removedVariableId);
                        if (_variablesRequiredBy.ContainsKey(removedVariableId))
                        {
                            _variablesRequiredBy.Remove(removedVariableId);
                        }
                    }
                }
            }
        }

        private void RemoveUserVariable(Guid id)
        {
            if (_userVariables.ContainsKey(id))
            {
                _userVariables.Remove(id);
            }
        }

        // returns null if this is not a user defined variable
        private UserDefinedVariable CheckForCalculatedUserVariable(Guid id)
        {
            // Returns the variable only when it is a UserDefinedVariable whose IsCalculated is
            // true; plain variables and non-calculated user variables give null.
            return VariablesManager.Instance.FindVariable(id) is UserDefinedVariable userVariable ? userVariable.IsCalculated ? userVariable : null : null;
        }

        // force any colum meta data for user defined variables to be compiled
        private void InitializeAllUserVariables()
        {
            // Compiles every calculated user variable that is already a matrix column;
            // PopulateVariableMaps calls this as its last step.
            var allVariables = _matrix.GetVariables();
            foreach (var variableId in allVariables)
            {
                var userVariableFound = CheckForCalculatedUserVariable(variableId);
                // if this is a user variable - we need to prepare it - create a compiled version of it....
                if (userVariableFound != null)
                {
                    PrepareUserVariable(userVariableFound);
                }
            }
        }

        // Appendix C
        private void CalcViscosity(int variableIndex, int pointNumber)
        {
            var shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            // Viscosity is shear stress divided by shear rate, for example 100 / 10 = 10. A zero
            // shear rate gives an infinite or NaN double rather than an exception.
            RegisterResult(variableIndex, pointNumber, shearStress / shearRate);
        }

        private void CalcShearStress(int variableIndex, int pointNumber)
        {
            var shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            var viscosity = Matrix.GetDouble(VariableConstants.Viscosity, pointNumber);
            // Inverse relation of CalcViscosity: stress is viscosity times rate, for example 10 ×
            // 10 = 100.
            RegisterResult(variableIndex, pointNumber, viscosity * shearRate);
        }

        private void CalcShearRate(int variableIndex, int pointNumber)
        {
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            var viscosity = Matrix.GetDouble(VariableConstants.Viscosity, pointNumber);
            // Rate is stress divided by viscosity, for example 100 / 10 = 10.
            RegisterResult(variableIndex, pointNumber, shearStress / viscosity);
        }

        private void CalcTransientViscosity(int variableIndex, int pointNumber)
        {
            var shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            // The same ratio as CalcViscosity, kept as a separate variable.
            RegisterResult(variableIndex, pointNumber, shearStress / shearRate);
        }

        private void CalcTorqueZone(int variableIndex, int pointNumber)
        {
            // The zone's starting torque is subtracted, so the value is relative to the zone; for
            // example, torque 5.2 with a start of 0.2 gives 5.0. Without a TorqueAtStart scalar
            // the offset is 0.
            var startTorque = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TorqueAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.TorqueAtStart].GetDouble()
                                 : 0.0;
            var torque = Matrix.GetDouble(VariableConstants.Torque, pointNumber);
            RegisterResult(variableIndex, pointNumber, torque - startTorque);
        }

        private void CalcDisplacementZone(int variableIndex, int pointNumber)
        {
            // Same as CalcTorqueZone, using the DisplacementAtStart scalar and defaulting to an
            // offset of 0.
            var startDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].GetDouble()
                                 : 0.0;
            var displacement = Matrix.GetDouble(VariableConstants.Displacement, pointNumber);
            RegisterResult(variableIndex, pointNumber, displacement - startDisplacement);
        }

        private void CalcZoneTime(int variableIndex, int pointNumber)
        {
            var timeSeconds = Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);
            // Zone time is the TimeSeconds column, copied unchanged.
            RegisterResult(variableIndex, pointNumber, timeSeconds);
        }

        private void CalcExperimentTime(int variableIndex, int pointNumber)
        {
            var timeSeconds = Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);
            // Experiment time also copies TimeSeconds in the base calculator.
            RegisterResult(variableIndex, pointNumber, timeSeconds);
        }

        private void CalcCompliance(int variableIndex, int pointNumber)
        {
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            var strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
            // Compliance is strain divided by stress, for example 0.5 / 100 = 0.005.
            RegisterResult(variableIndex, pointNumber, strain / shearStress);
        }

        private void CalcModulus(int variableIndex, int pointNumber)
        {
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            var strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);

            // Modulus is stress divided by strain, the reciprocal of compliance: 100 / 0.5 = 200.
            RegisterResult(variableIndex, pointNumber, shearStress / strain);
        }

        private void CalcGlobalTime(int variableIndex, int pointNumber)
        {
            var startTime = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.ElapsedTimeAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.ElapsedTimeAtStart].GetDouble()
                                 : 0.0;
            // Adds the zone's ElapsedTimeAtStart to the zone time; for example, 30 into a zone
            // that started at 120 gives 150. Without the scalar the offset is 0.
            var timeInZone = Matrix.GetDouble(VariableConstants.ZoneTimeSeconds, pointNumber);
            RegisterResult(variableIndex, pointNumber, timeInZone + startTime);
        }

        private void CalcClockTime(int variableIndex, int pointNumber)
        {
            // Needs both the file and a RunDateTime scalar; otherwise NaN is registered. For
            // example, 90 seconds gives a DateTime one minute thirty seconds after the run start.
            if (Matrix.File != null && Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.RunDateTime))
            {
                var timeSeconds = Matrix.GetDouble(VariableConstants.TimeSeconds, pointNumber);
                var theValue = Matrix.File.RunDateTime + TimeSpan.FromSeconds(timeSeconds);
                RegisterResult(variableIndex, pointNumber, theValue);
            }
            else
            {
                RegisterResult(variableIndex, pointNumber, double.NaN);
            }
        }

        private void CalcOneOverK(int variableIndex, int pointNumber)
        {
            var temperature = Matrix.GetDouble(VariableConstants.Temperature, pointNumber);
            // Adding 273.15 converts a Celsius temperature to kelvin before inverting: 25 gives 1
            // / 298.15 ≈ 0.003354.
            RegisterResult(variableIndex, pointNumber, 1.0 / (temperature + 273.15));
        }

        private void CalcNormalStressCoefficient(int variableIndex, int pointNumber)
        {
            var normalStress = Matrix.GetDouble(VariableConstants.NormalStress, pointNumber);
            var shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);

            // Normal stress divided by the square of the shear rate, for example 200 / (10 × 10) =
            // 2.
            RegisterResult(variableIndex, pointNumber, normalStress / (shearRate * shearRate));
        }

        private void CalcFrequency(int variableIndex, int pointNumber)
        {
            var oMega = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);

            // Divides the angular frequency by 2π, so 6.2832 gives 1.
            RegisterResult(variableIndex, pointNumber, oMega / (2.0 * Math.PI));
        }

        private void CalcAngularFrequency(int variableIndex, int pointNumber)
        {
            var frequency = Matrix.GetDouble(VariableConstants.Frequency, pointNumber);
            // Multiplies the frequency by 2π, so 1 gives 6.2832.
            RegisterResult(variableIndex, pointNumber, frequency * (2.0 * Math.PI));
        }

        private void CalcEtaPrime(int variableIndex, int pointNumber)
        {
            var gDoublePrime = Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // GDoublePrime divided by angular frequency, for example 400 / 10 = 40.
            RegisterResult(variableIndex, pointNumber, gDoublePrime / angularFrequency);
        }

        private void CalcGStar(int variableIndex, int pointNumber)
        {
            var gPrime = Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
            var gDoublePrime = Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
            // The magnitude of the GPrime and GDoublePrime pair; for example, 3 and 4 give 5.
            RegisterResult(variableIndex, pointNumber, Math.Sqrt(gPrime * gPrime + gDoublePrime * gDoublePrime));
        }

        private void CalcEtaDoublePrime(int variableIndex, int pointNumber)
        {
            var gPrime = Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // GPrime divided by angular frequency.
            RegisterResult(variableIndex, pointNumber, gPrime / angularFrequency);
        }

        private void CalcEtaStar(int variableIndex, int pointNumber)
        {
            var etaPrime = Matrix.GetDouble(VariableConstants.EtaPrime, pointNumber);
            var etaDoublePrime = Matrix.GetDouble(VariableConstants.EtaDoublePrime, pointNumber);
            // The magnitude of the EtaPrime and EtaDoublePrime pair.
            RegisterResult(variableIndex, pointNumber, Math.Sqrt(etaPrime * etaPrime + etaDoublePrime * etaDoublePrime));
        }

        private void CalcJPrime(int variableIndex, int pointNumber)
        {
            var jStar = Matrix.GetDouble(VariableConstants.JStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // JStar times the cosine of Delta, which Math.Cos takes in radians.
            RegisterResult(variableIndex, pointNumber, jStar * Math.Cos(delta));
        }

        private void CalcJDoublePrime(int variableIndex, int pointNumber)
        {
            var jStar = Matrix.GetDouble(VariableConstants.JStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            RegisterResult(variableIndex, pointNumber, jStar * Math.Sin(delta));
        }

        private void CalcJStar(int variableIndex, int pointNumber)
        {
            var gStar = Matrix.GetDouble(VariableConstants.GStar, pointNumber);
            // The reciprocal of GStar, so 5 gives 0.2 and 0 gives infinity.
            RegisterResult(variableIndex, pointNumber, 1.0 / gStar);
        }

        private void CalcDelta(int variableIndex, int pointNumber)
        {
            double value1, value2;
            // _isLinear selects the EPrime and EDoublePrime pair instead of the G pair.
            if (!_isLinear)
            {
                value1 = Matrix.GetDouble(VariableConstants.GPrime, pointNumber);
                value2 = Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber);
            }
            else
            {
                value1 = Matrix.GetDouble(VariableConstants.EPrime, pointNumber);
                value2 = Matrix.GetDouble(VariableConstants.EDoublePrime, pointNumber);
            }

            // Only the absolute ratio goes into Atan, and the signs then pick the quadrant. GPrime
            // -1 with GDoublePrime 1 gives π - π/4 = 3π/4; both -1 give π + π/4; GPrime 1 with
            // GDoublePrime -1 gives -π/4. GPrime 0 with GDoublePrime 1 gives an infinite ratio and
            // π/2, while both 0 give NaN, which is registered as is.
            var rad = value2 / value1;
            var theResult = double.NaN;
            if (!double.IsNaN(rad))
            {
                theResult = Math.Atan(Math.Abs(rad));
                if (value2 > 0.0 && value1 < 0.0)
                {
                    theResult = Math.PI - theResult;
                }
                else if (value2 < 0.0 && value1 < 0.0)
                {
                    theResult = Math.PI + theResult;
                }
                else if (value2 < 0.0 && value1 > 0.0)
                {
                    theResult = -theResult;
                }
            }
            RegisterResult(variableIndex, pointNumber, theResult);
        }

        private void CalcTanDelta(int variableIndex, int pointNumber)
        {
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // The tangent of Delta in radians; values of Delta near π/2 give very large results.
            var tanDelta = Math.Tan(delta);
            RegisterResult(variableIndex, pointNumber, tanDelta);
        }

        private void CalcGStarSinDelta(int variableIndex, int pointNumber)
        {
            var gStar = Matrix.GetDouble(VariableConstants.GStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // GStar times the sine of Delta.
            RegisterResult(variableIndex, pointNumber, gStar * Math.Sin(delta));
        }

        private void CalcGStarOverSinDelta(int variableIndex, int pointNumber)
        {
            var gStar = Matrix.GetDouble(VariableConstants.GStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // GStar divided by the sine of Delta; a Delta of 0 gives an infinite or NaN result.
            RegisterResult(variableIndex, pointNumber, gStar / Math.Sin(delta));
        }

        private void CalcGPrime(int variableIndex, int pointNumber)
        {
            var etaStar = Matrix.GetDouble(VariableConstants.EtaStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // EtaStar × angular frequency × cos Delta; for example, 50, 10 and a Delta of 0 give
            // 500.
            RegisterResult(variableIndex, pointNumber, etaStar * angularFrequency * Math.Cos(delta));
        }

        private void CalcGDoublePrime(int variableIndex, int pointNumber)
        {
            var etaStar = Matrix.GetDouble(VariableConstants.EtaStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // EtaStar × angular frequency × sin Delta.
            RegisterResult(variableIndex, pointNumber, etaStar * angularFrequency * Math.Sin(delta));
        }

        private void CalcYShiftTotal(int variableIndex, int pointNumber)
        {
            var yShiftBase = Matrix.GetDouble(VariableConstants.YShiftBase, pointNumber);
            var yShiftDelta = Matrix.GetDouble(VariableConstants.YShiftDelta, pointNumber);
            // The total Y shift is the sum of the base and delta shifts.
            RegisterResult(variableIndex, pointNumber, yShiftBase + yShiftDelta);
        }

        private void CalcaT(int variableIndex, int pointNumber)
        {
            var xShift = Matrix.GetDouble(VariableConstants.XShift, pointNumber);
            // Shifts are stored as base-10 exponents: an XShift of 2 gives an aT of 100.
            RegisterResult(variableIndex, pointNumber, Math.Pow(10, xShift));
        }

        private void CalcbTBase(int variableIndex, int pointNumber)
        {
            var yShiftBase = Matrix.GetDouble(VariableConstants.YShiftBase, pointNumber);
            // 10 raised to YShiftBase; for example, -1 gives 0.1.
            RegisterResult(variableIndex, pointNumber, Math.Pow(10.0, yShiftBase));
        }

        private void CalcbTDelta(int variableIndex, int pointNumber)
        {
            var yShiftDelta = Matrix.GetDouble(VariableConstants.YShiftDelta, pointNumber);
            // 10 raised to YShiftDelta.
            RegisterResult(variableIndex, pointNumber, Math.Pow(10.0, yShiftDelta));
        }

        private void CalcbTTotal(int variableIndex, int pointNumber)
        {
            var yShiftTotal = Matrix.GetDouble(VariableConstants.YShiftTotal, pointNumber);
            // 10 raised to YShiftTotal, which equals bTBase × bTDelta because the total shift is
            // base plus delta.
            RegisterResult(variableIndex, pointNumber, Math.Pow(10, yShiftTotal));
        }

        private void CalcStiffness(int variableIndex, int pointNumber)
        {
            var oscillatoryTorque = Matrix.GetDouble(VariableConstants.OscillatoryTorque, pointNumber);
            var oscillatoryDisplacement = Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
            // Oscillatory torque divided by oscillatory displacement.
            RegisterResult(variableIndex, pointNumber, oscillatoryTorque / oscillatoryDisplacement);
        }

        private void CalcStrainRatio(int variableIndex, int pointNumber)
        {
            var oscillatoryDisplacement = Matrix.GetDouble(VariableConstants.OscillatoryDisplacement, pointNumber);
            var oscillatoryDisplacementCommanded = Matrix.GetDouble(VariableConstants.OscillatoryDisplacementCommanded, pointNumber);
            // Measured displacement divided by commanded displacement, for example 0.98 / 1.0 =
            // 0.98.
            RegisterResult(variableIndex, pointNumber, oscillatoryDisplacement / oscillatoryDisplacementCommanded);
        }
        // To calculate oscillatory strain rate
        private void CalcOscillatoryStrainRate(int variableIndex, int pointNumber)
        {
            var oscillatoryStrain = Matrix.GetDouble(VariableConstants.OscillatoryStrain, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // Oscillatory strain times angular frequency, for example 0.01 × 10 = 0.1.
            RegisterResult(variableIndex, pointNumber, oscillatoryStrain * angularFrequency);
        }
        private void CalcYShift(int variableIndex, int pointNumber)
        {
            var xShift = Matrix.GetDouble(VariableConstants.XShift, pointNumber);
            // Every Y shift slot holds the negated X shift; CalcFromYShift writes the inverse
            // back.
            RegisterResult(variableIndex, pointNumber, -xShift);
        }

        private void CalcExtensionalCompliance(int variableIndex, int pointNumber)
        {
            var extensionalStress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            var extensionalStrain = Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
            // Extensional strain divided by extensional stress.
            RegisterResult(variableIndex, pointNumber, extensionalStrain / extensionalStress);
        }

        private void CalcExtensionalModulus(int variableIndex, int pointNumber)
        {
            var extensionalStress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            var extensionalStrain = Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
            // Extensional stress divided by extensional strain, the reciprocal of extensional
            // compliance.
            RegisterResult(variableIndex, pointNumber, extensionalStress / extensionalStrain);
        }

        private void CalcDPrime(int variableIndex, int pointNumber)
        {
            var dStar = Matrix.GetDouble(VariableConstants.DStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // DStar times the cosine of Delta.
            RegisterResult(variableIndex, pointNumber, dStar * Math.Cos(delta));
        }

        private void CalcDDoublePrime(int variableIndex, int pointNumber)
        {
            var dStar = Matrix.GetDouble(VariableConstants.DStar, pointNumber);
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // DStar times the sine of Delta.
            RegisterResult(variableIndex, pointNumber, dStar * Math.Sin(delta));
        }

        private void CalcDStar(int variableIndex, int pointNumber)
        {
            var eStar = Matrix.GetDouble(VariableConstants.EStar, pointNumber);
            // The reciprocal of EStar.
            RegisterResult(variableIndex, pointNumber, 1.0 / eStar);
        }

        private void CalcEStar(int variableIndex, int pointNumber)
        {
            var ePrime = Matrix.GetDouble(VariableConstants.EPrime, pointNumber);
            var eDoublePrime = Matrix.GetDouble(VariableConstants.EDoublePrime, pointNumber);
            // The magnitude of the EPrime and EDoublePrime pair.
            RegisterResult(variableIndex, pointNumber, Math.Sqrt(ePrime * ePrime + eDoublePrime * eDoublePrime));
        }

        // Back calculations, used when values are changed by the end user
        // From derivations in Appendix C
        // Step Flow algorithm sheet
        // Back calculates shearRate based
        // on the new user supplied value of the viscosity
        private void CalcFromViscosity(int pointNumber)
        {
            // InputValue holds the viscosity the user entered. The new shear rate keeps the stored
            // stress, so stress 50 with viscosity 5 gives a rate of 10.
            var viscosity = InputValue.GetDouble();
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            // ActivateColumn.No writes the cell without asking for the column to be activated, and
            // FromExperiment carries over the origin of the edit.
            Matrix.SetValue(VariableConstants.ShearRate, pointNumber, shearStress / viscosity, ActivateColumn.No, FromExperiment);
        }

        // this function is the same as above just goes from 
        // transientvis instead of viscosity
        private void CalcFromTransientViscosity(int pointNumber)
        {
            var transientViscosity = InputValue.GetDouble();
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);
            // The same back calculation as for viscosity: the shear rate is rewritten from the
            // stored stress.
            Matrix.SetValue(VariableConstants.ShearRate, pointNumber, shearStress / transientViscosity, ActivateColumn.No,  FromExperiment);
        }

        private void CalcFromTorqueZone(int pointNumber)
        {
            var torqueInZone = InputValue.GetDouble();
            var startTorque = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.TorqueAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.TorqueAtStart].GetDouble()
                                 : 0.0;
            // Inverse of CalcTorqueZone: the start torque is added back, so 5.0 with a start of
            // 0.2 stores 5.2.
            Matrix.SetValue(VariableConstants.Torque, pointNumber, torqueInZone + startTorque, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromDisplacementZone(int pointNumber)
        {
            var displacementInZone = InputValue.GetDouble();
            var startDisplacement = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.DisplacementAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].GetDouble()
                                 : 0.0;
            // Inverse of CalcDisplacementZone: the start displacement is added back.
            Matrix.SetValue(VariableConstants.Displacement, pointNumber, displacementInZone + startDisplacement, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromGlobalTime(int pointNumber)
        {
            var globalTime = InputValue.GetDouble();
            var startTime = Matrix.Zone.ScalarPool.MainBucket.Contains(ScalarIds.ElapsedTimeAtStart)
                                 ? Matrix.Zone.ScalarPool.MainBucket[ScalarIds.ElapsedTimeAtStart].GetDouble()
                                 : 0.0;
            // Subtracts the zone start time and writes TimeSeconds; for example, 150 with a start
            // of 120 stores 30.
            Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, globalTime - startTime, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromClockTime(int pointNumber)
        {
            // clock time is not back calculated
        }

        private void CalcFromOneOverK(int pointNumber)
        {
            var wlfInverse = InputValue.GetDouble();
            // Inverse of CalcOneOverK: 0.003354 gives about 298.15 - 273.15 = 25, and an input of
            // 0 gives infinity.
            Matrix.SetValue(VariableConstants.Temperature, pointNumber, 1.0 / wlfInverse - 273.15, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromNormalStressCoefficient(int pointNumber)
        {
            // Normal stress is the coefficient times the shear rate squared, for example 2 × 10 ×
            // 10 = 200.
            var userInput = InputValue.GetDouble();
            var shearRate = Matrix.GetDouble(VariableConstants.ShearRate, pointNumber);
            //The normal stress variable we calculate from the user input....
            Matrix.SetValue(VariableConstants.NormalStress, pointNumber, userInput * shearRate * shearRate, ActivateColumn.No, FromExperiment);
        }
        private void CalcFromZoneTime(int pointNumber)
        {
            var zoneTime = InputValue.GetDouble();
            // Edits of zone time and of experiment time both go straight into TimeSeconds.
            Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, zoneTime, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromExperimentTime(int pointNumber)
        {
            var experimentTime = InputValue.GetDouble();
            Matrix.SetValue(VariableConstants.TimeSeconds, pointNumber, experimentTime, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromCompliance(int pointNumber)
        {
            var userInput = InputValue.GetDouble();
            var shearStress = Matrix.GetDouble(VariableConstants.ShearStress, pointNumber);

            // Strain is stress times the entered compliance, for example 100 × 0.005 = 0.5.
            Matrix.SetValue(VariableConstants.Strain, pointNumber, shearStress * userInput, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromExtensionalCompliance(int pointNumber)
        {
            var userInput = InputValue.GetDouble();
            var extensionalStress = Matrix.GetDouble(VariableConstants.ExtensionalStress, pointNumber);
            // Extensional strain is extensional stress times the entered compliance.
            Matrix.SetValue(VariableConstants.ExtensionalStrain, pointNumber, extensionalStress * userInput, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromModulus(int pointNumber)
        {
            var userInput = InputValue.GetDouble();
            var strain = Matrix.GetDouble(VariableConstants.Strain, pointNumber);
            // Stress is strain times the entered modulus, for example 0.5 × 200 = 100.
            Matrix.SetValue(VariableConstants.ShearStress, pointNumber, strain * userInput, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromExtensionalModulus(int pointNumber)
        {
            var userInput = InputValue.GetDouble();
            var extensionalStrain = Matrix.GetDouble(VariableConstants.ExtensionalStrain, pointNumber);
            // Extensional stress is extensional strain times the entered modulus.
            Matrix.SetValue(VariableConstants.ExtensionalStress, pointNumber, extensionalStrain * userInput, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromFrequency(int pointNumber)
        {
            var freq = InputValue.GetDouble();
            // Just saw instance of unhandled exception when you change "Frequency"
            // to "Calculated Frequency" and then to "Oscillatory Frequency" in
            // Y1, we dont want this situation to fire exception....
            if (Matrix.ContainsVariable(VariableConstants.AngularFrequency))
            {
                // Unlike the other back calculations, ActivateColumn.Yes is passed here. Without
                // an angular frequency column, the edit changes nothing.
                Matrix.SetValue(VariableConstants.AngularFrequency, pointNumber, freq * (2.0 * Math.PI), ActivateColumn.Yes, FromExperiment);
            }
        }

        private void CalcFromEtaPrime(int pointNumber)
        {
            var etaPrime = InputValue.GetDouble();
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // Only GDoublePrime is derived; passing NaN for GPrime tells CalcFromOscillatory to
            // keep the stored value.
            var gDoublePrime = etaPrime * angularFrequency;

            CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
        }

        private void CalcFromGStar(int pointNumber)
        {
            var gStar = InputValue.GetDouble();
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // Splits GStar by the stored Delta; for example, 5 with a Delta of 0 gives GPrime 5
            // and GDoublePrime 0.
            var gDoublePrime = gStar * Math.Sin(delta);
            var gPrime = gStar * Math.Cos(delta);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromEtaDoublePrime(int pointNumber)
        {
            var etaDoublePrime = InputValue.GetDouble();
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // Only GPrime is derived, as EtaDoublePrime times angular frequency; GDoublePrime is
            // kept.
            var gPrime = etaDoublePrime * angularFrequency;

            CalcFromOscillatory(pointNumber, double.NaN, gPrime);
        }

        private void CalcFromEtaStar(int pointNumber)
        {
            var etaStar = InputValue.GetDouble();
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            var angularFrequency = Matrix.GetDouble(VariableConstants.AngularFrequency, pointNumber);
            // EtaStar times angular frequency is split by Delta into GDoublePrime (sine) and
            // GPrime (cosine).
            var gDoublePrime = etaStar * Math.Sin(delta) * angularFrequency;
            var gPrime = etaStar * Math.Cos(delta) * angularFrequency;
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromJPrime(int pointNumber)
        {
            var jPrime = InputValue.GetDouble();
            var jDoublePrime = Matrix.GetDouble(VariableConstants.JDoublePrime, pointNumber);

            // JStar and the angle are rebuilt from the new JPrime and the stored JDoublePrime,
            // then inverted into the moduli. For example, JPrime 0.2 and JDoublePrime 0 give JStar
            // 0.2, an angle of 0, GPrime 5 and GDoublePrime 0.
            var jStarInDegrees = Math.Sqrt(jPrime * jPrime + jDoublePrime * jDoublePrime);
            var deltaInDegrees = Math.Atan(jDoublePrime / jPrime);
            var gDoublePrime = 1 / jStarInDegrees * Math.Sin(deltaInDegrees);
            var gPrime = 1.0 / jStarInDegrees * Math.Cos(deltaInDegrees);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromJDoublePrime(int pointNumber)
        {
            var jDoublePrime = InputValue.GetDouble();
            // Mirror of CalcFromJPrime, using the new JDoublePrime and the stored JPrime.
            var jPrime = Matrix.GetDouble(VariableConstants.JPrime, pointNumber);
            var jStarInDegrees = Math.Sqrt(jPrime * jPrime + jDoublePrime * jDoublePrime);
            var deltaInDegrees = Math.Atan(jDoublePrime / jPrime);
            var gDoublePrime = 1 / jStarInDegrees * Math.Sin(deltaInDegrees);
            var gPrime = 1 / jStarInDegrees * Math.Cos(deltaInDegrees);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromJStar(int pointNumber)
        {
            var jStarInDegrees = InputValue.GetDouble();
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // The reciprocal of the entered JStar is split by the stored Delta into GDoublePrime
            // (sine) and GPrime (cosine).
            var gDoublePrime = 1 / jStarInDegrees * Math.Sin(delta);
            var gPrime = 1 / jStarInDegrees * Math.Cos(delta);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromDelta(int pointNumber)
        {
            var delta = InputValue.GetDouble();
            // The magnitude comes from GStar, or from EStar in linear mode; only the angle
            // changes.
            var gStar = !_isLinear
                            ? Matrix.GetDouble(VariableConstants.GStar, pointNumber)
                            : Matrix.GetDouble(VariableConstants.EStar, pointNumber);
            var gDoublePrime = gStar * Math.Sin(delta);
            var gPrime = gStar * Math.Cos(delta);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromGStarOverSinDelta(int pointNumber)
        {
            var gStarOverSinDelta = InputValue.GetDouble();
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // Multiplies by sin Delta to recover GStar, then splits it by Delta.
            var gStar = gStarOverSinDelta * Math.Sin(delta);
            var gDoublePrime = gStar * Math.Sin(delta);
            var gPrime = gStar * Math.Cos(delta);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromGStarSinDelta(int pointNumber)
        {
            var gStarSinDelta = InputValue.GetDouble();
            var delta = Matrix.GetDouble(VariableConstants.Delta, pointNumber);
            // Divides by sin Delta to recover GStar; a Delta of 0 gives an infinite or NaN GStar.
            var gStar = gStarSinDelta / Math.Sin(delta);
            var gDoublePrime = gStar * Math.Sin(delta);
            var gPrime = gStar * Math.Cos(delta);
            CalcFromOscillatory(pointNumber, gDoublePrime, gPrime);
        }

        private void CalcFromGPrime(int pointNumber)
        {
            var gPrime = InputValue.GetDouble();
            // Only GPrime is replaced; GDoublePrime keeps its stored value.
            CalcFromOscillatory(pointNumber, double.NaN, gPrime);
        }

        private void CalcFromGDoublePrime(int pointNumber)
        {
            var gDoublePrime = InputValue.GetDouble();
            // Only GDoublePrime is replaced; GPrime keeps its stored value.
            CalcFromOscillatory(pointNumber, gDoublePrime, double.NaN);
        }

        private void CalcFromYShiftTotal(int pointNumber)
        {
            var yShiftTotal = InputValue.GetDouble();
            var yShiftBase = Matrix.GetDouble(VariableConstants.YShiftBase, pointNumber);
            // The base shift is kept, so the delta absorbs the change: a total of 1.5 with a base
            // of 1.0 stores 0.5.
            Matrix.SetValue(VariableConstants.YShiftDelta, pointNumber, yShiftTotal - yShiftBase, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromaT(int pointNumber)
        {
            var shiftFactor = InputValue.GetDouble();
            // Base-10 logarithm, the inverse of CalcaT: 100 stores 2, zero gives negative infinity
            // and a negative input gives NaN.
            Matrix.SetValue(VariableConstants.XShift, pointNumber, Math.Log10(shiftFactor), ActivateColumn.No, FromExperiment);
        }

        private void CalcFrombTBase(int pointNumber)
        {
            var g0Factor = InputValue.GetDouble();
            // Stores the base-10 logarithm of the entered bTBase as YShiftBase.
            Matrix.SetValue(VariableConstants.YShiftBase, pointNumber, Math.Log10(g0Factor), ActivateColumn.No, FromExperiment);
        }

        private void CalcFrombTDelta(int pointNumber)
        {
            var g1Factor = InputValue.GetDouble();
            // Stores the base-10 logarithm of the entered bTDelta as YShiftDelta.
            Matrix.SetValue(VariableConstants.YShiftDelta, pointNumber, Math.Log10(g1Factor), ActivateColumn.No, FromExperiment);
        }

        private void CalcFrombTTotal(int pointNumber)
        {
            var gnFactor = InputValue.GetDouble();
            var yShiftBase = Matrix.GetDouble(VariableConstants.YShiftBase, pointNumber);
            // Subtracts the stored base from the logarithm of the total factor; for example, 1000
            // with a base of 1 stores a delta of 2.
            Matrix.SetValue(VariableConstants.YShiftDelta, pointNumber, Math.Log10(gnFactor) - yShiftBase, ActivateColumn.No, FromExperiment);
        }

        /// <summary>
        /// Common end point of the oscillatory back calculations. A NaN argument means keep the
        /// stored modulus, and the pair is written into GPrime and GDoublePrime, or into EPrime and
        /// EDoublePrime when _isLinear. GPrime is written before GDoublePrime.
        /// </summary>
        protected virtual void CalcFromOscillatory(int pointNumber, double gDoublePrime, double gPrime)
        {
            //test to see if we are not editing any of the user defineds and back calc as required
            if (double.IsNaN(gDoublePrime))
            {
                gDoublePrime = !_isLinear
                                   ? Matrix.GetDouble(VariableConstants.GDoublePrime, pointNumber)
                                   : Matrix.GetDouble(VariableConstants.EDoublePrime, pointNumber);
            }
            if (double.IsNaN(gPrime))
            {
                gPrime = !_isLinear
                                   ? Matrix.GetDouble(VariableConstants.GPrime, pointNumber)
                                   : Matrix.GetDouble(VariableConstants.EPrime, pointNumber);
            }

            Matrix.SetValue(
                !_isLinear ? VariableConstants.GPrime : VariableConstants.EPrime,
                pointNumber, gPrime, ActivateColumn.No, FromExperiment);
            Matrix.SetValue(
                !_isLinear ? VariableConstants.GDoublePrime : VariableConstants.EDoublePrime,
                pointNumber,gDoublePrime, ActivateColumn.No, FromExperiment);
        }

        private void CalcFromYShift(int pointNumber)
        {
            var yShift = InputValue.GetDouble();
            // Inverse of CalcYShift: the X shift is the negated Y shift.
            Matrix.SetValue(VariableConstants.XShift, pointNumber, -yShift, ActivateColumn.No, FromExperiment);
        }

        #region Implementation of IGraphLegendAndTextItems

        // Derived classes should override this to return common data that will be needed by all
        // view calcs
        public virtual List<Guid> AvailableGraphLegendIds
        {
            get
            {
                // Lists legend ids only when a file is attached. Operator, sample name and notes
                // need a sample, and the procedure step name needs a procedure, a zone and a
                // non-empty step id.
                var availableIds = new List<Guid>();

                if (Matrix.File != null)
                {
                    availableIds.Add(ScalarIds.GraphLegendFileName);
                    availableIds.Add(ScalarIds.GraphLegendZoneName);

                    if (Matrix.File.Sample != null)
                    {
                        availableIds.Add(ScalarIds.GraphLegendOperator);
                    }

                    availableIds.Add(ScalarIds.GraphLegendGeometryName);

                    if (Matrix.File.Procedure != null)
                    {
                        availableIds.Add(ScalarIds.GraphLegendProcedureName);
                        if (Matrix.Zone != null)
                        {
                            if (_matrix.Zone.ProcedureStepId != Guid.Empty)
                            {
                                availableIds.Add(ScalarIds.GraphLegendProcedureStepName);
                            }
                        }
                    }

                    if (Matrix.File.Sample != null)
                    {
                        availableIds.Add(ScalarIds.GraphLegendSampleName);
                        availableIds.Add(ScalarIds.GraphLegendSampleNotes);
                    }

                    availableIds.Add(ScalarIds.GraphLegendVariableName);
                    availableIds.Add(ScalarIds.GraphLegendInstrumentId);
                }
                return availableIds;
            }
        }

        // Derived classes can override to allow access to common scalars or return null if not required
        public virtual Scalar GetGraphTextItem(Guid scalarId)
        {
            // Asks the file first, and the fallbacks run only when the file returns null. Without
            // a file, or for an id not handled, an empty generic string scalar is returned;
            // unhandled ids are also written to the trace output.
            Scalar foundScalar;
            if (Matrix.File != null)
            {
                // check first with the core result file view calc
                foundScalar = Matrix.File.GetGraphTextItem(scalarId);
                if (foundScalar == null)
                {
                    // couldn't find it at core result file level - try at common level
                    if (scalarId == ScalarIds.GraphLegendFileName)
                    {
                        foundScalar = Matrix.File.ScalarPool[ScalarIds.Name];
                    }
                    else if (scalarId == ScalarIds.GraphTextFullFileName)
                    {
                        // Falls back to the short name when the file has no FullFileName scalar;
                        // GetGraphTextItemScalarIds follows the same rule.
                        foundScalar = Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.FullFileName)
                                           ? Matrix.File.ScalarPool[ScalarIds.FullFileName]
                                           : Matrix.File.ScalarPool[ScalarIds.Name];
                    }
                    else if (scalarId == ScalarIds.GraphLegendZoneName)
                    {
                        foundScalar = Matrix.Zone.ScalarPool[ScalarIds.Name];
                    }
                    else if (scalarId == ScalarIds.GraphLegendOperator)
                    {
                        foundScalar = GetSampleScalar(ScalarIds.Operator);
                    }
                    else if (scalarId == ScalarIds.GraphLegendProject)
                    {
                        foundScalar = GetSampleScalar(ScalarIds.Project);
                    }
                    else if (scalarId == ScalarIds.GraphLegendGeometryName)
                    {
                        foundScalar = Matrix.File.Geometry != null
                                        ? Matrix.File.Geometry.NameScalar
                                        : new Scalar(ScalarIds.GenericString);
                    }
                    else if (scalarId == ScalarIds.GraphLegendProcedureName)
                    {
                        foundScalar = Matrix.File.Procedure != null
                                      ? Matrix.File.Procedure.ScalarPool[ScalarIds.Name]
                                      : new Scalar(ScalarIds.GenericString);
                    }
                    else if (scalarId == ScalarIds.GraphLegendSampleName)
                    {
                        foundScalar = GetSampleScalar(ScalarIds.Name);
                    }
                    else if (scalarId == ScalarIds.GraphLegendProcedureStepName)
                    {
                        foundScalar = GetProcedureStepName();
                    }
                    else if (scalarId == ScalarIds.GraphLegendSampleNotes)
                    {
                        foundScalar = GetSampleScalar(ScalarIds.Notes);
                    }
                    else if (scalarId == ScalarIds.GraphLegendRunDate)
                    {
                        // Unfortunately not currently used, so it doesn't matter what is returned - but needs something
                        // for the sake of the Dictionary
                        foundScalar = new Scalar(ScalarIds.GenericString); 
                    }
                    else if (scalarId == ScalarIds.GraphLegendInstrumentType)
                    {
                        foundScalar = Matrix.File.ScalarPool[ScalarIds.InstrumentType];
                    }
                    else if (scalarId == ScalarIds.GraphLegendInstrumentName)
                    {
                        foundScalar = GetInstrumentNameScalar();
                    }
                    else if (scalarId == ScalarIds.GraphLegendInstrumentId)
                    {
                        foundScalar = GetSerialNumberScalar();
                    }
                    else
                    {
                        Trace.WriteLine("Undefined GraphTextItem " + scalarId);
                        foundScalar = new Scalar(ScalarIds.GenericString);
                    }
                }
            }
            else
            {
                foundScalar = new Scalar(ScalarIds.GenericString);
            }

            return foundScalar;
        }

        public virtual List<Scalar> GetGraphTextItems(List<Guid> scalarIds)
        {
            var foundScalars = new List<Scalar>();

            // Results come back in the order of scalarIds, one scalar per id.
            foreach (var scalarId in scalarIds)
            {
                foundScalars.Add(GetGraphTextItem(scalarId));
            }

            return foundScalars;
        }

        // Derived classes can override to provide additional scalar information
        // that is accessed from the dictionary only
        public virtual List<GraphTextItem> GetInformationTextItems()
        {
            // The base calculator supplies no information items.
            var scalars = new List<GraphTextItem>();
            return scalars;
        }

        #endregion

        #region Implement IDisposable for cleaning up event handlers....
        // Standard implementation of IDisposable design pattern
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        bool _alreadyDisposed;

        /// <summary>
        /// Disposal runs once, and later calls return at once. With isDisposing true, it detaches
        /// the variables-manager and unit-name handlers if PrepareUserVariable attached them, and
        /// detaches the change handlers from every object the file currently has, whether or not
        /// MonitorObject subscribed to it. It then drops the matrix, after which Matrix is null.
        /// </summary>
        public virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed) return;
            if (isDisposing)
            {
                if (_monitoringVariablesManager)
                {
                    VariablesManager.Instance.Events.OnChangedUntransacted -= userVariable_VariablesChanged;
                    (MainApp.App as IVariablesApp).UnitDisplayNamesChanged -= mainApp_UnitsChanged;
                }

                // clean up monitoring of currently monitored scalarpools and variable ids
                if (_matrix != null)
                {
                    if (_matrix.File != null)
                    {
                        if (_matrix.File.Sample != null)
                        {
                            _matrix.File.Sample.ScalarPool.Events.OnChangedUntransacted -= OnSampleChanged;
                            _matrix.File.Sample.UserScalars.Events.OnChangedUntransacted -= OnSampleChanged;
                            _matrix.File.Sample.Events.OnChangedUntransacted -= OnSampleChanged;
                        }

                        if (_matrix.File.Procedure != null)
                        {
                            _matrix.File.Procedure.ScalarPool.Events.OnChangedUntransacted -= OnProcedureChanged;
                        }

                        if (_matrix.File.Geometry != null)
                        {
                            if (_matrix.File.Geometry is IHasScalars geometryWithScalars)
                            {
                                geometryWithScalars.ScalarPool.Events.OnChangedUntransacted -= OnGeometryChanged;
                            }
                        }

                        if (_matrix.File.Options != null)
                        {
                            _matrix.File.Options.ScalarPool.Events.OnChangedUntransacted -= OnOptionsChanged;
                        }

                        if (_matrix.File.ScalarPool != null)
                        {
                            _matrix.File.ScalarPool.Events.OnChangedUntransacted -= OnFileScalarsChanged;
                        }
                    }
                    if (_matrix.Zone != null)
                    {
                        _matrix.Zone.ScalarPool.Events.OnChangedUntransacted -= OnZoneScalarsChanged;
                    }
                }
                _matrix = null;
                // Clearing the record leaves nothing marked as monitored after disposal.
                _objectsMonitored.Clear();
            }
            _alreadyDisposed = true;            
        }

        private Scalar GetProcedureStepName()
        {
            // Looks the zone's procedure step up in the file's procedure and returns its Name
            // scalar. An empty generic string scalar is returned when any link in that chain is
            // missing.
            Scalar stepName = null;
            var stepId = Matrix.Zone.ProcedureStepId;

            if (stepId != Guid.Empty && Matrix.File != null && Matrix.File.Procedure != null)
            {
                if (Matrix.File.Procedure.ContainsStep(stepId))
                {
                    var step = Matrix.File.Procedure.GetStep(stepId);
                    if (step != null)
                    {
                        if (step.ScalarPool.ContainsScalar(ScalarIds.Name))
                        {
                            stepName = step.ScalarPool[ScalarIds.Name];
                        }
                    }
                }
            }
            return stepName ?? new Scalar(ScalarIds.GenericString);
        }

        protected Scalar GetInstrumentNameScalar()
        {
            return GetFileScalar(ScalarIds.InstrumentName);
        }

        protected Scalar GetSerialNumberScalar()
        {
            return GetFileScalar(ScalarIds.InstrumentSerialNumber);
        }

        /// <summary>
        /// Returns the file's scalar when its main bucket holds the id, and otherwise an empty
        /// generic string scalar; the file must be attached.
        /// </summary>
        protected Scalar GetFileScalar(Guid scalarId)
        {
            Scalar foundScalar = Matrix.File.ScalarPool.MainBucket.Contains(scalarId)
                                     ? Matrix.File.ScalarPool[scalarId]
                                     : new Scalar(ScalarIds.GenericString);
            return foundScalar;
        }

        protected Scalar GetSampleScalar(Guid scalarId)
        {
            // Unlike GetFileScalar, the fallback scalar carries the requested id rather than the
            // generic string id.
            Scalar foundScalar = Matrix.File.Sample != null && Matrix.File.Sample.ScalarPool.ContainsScalar(scalarId)
                                     ? Matrix.File.Sample.ScalarPool[scalarId]
                                     : new Scalar(scalarId);
            return foundScalar;
        }

        // Derived classes can override to allow access to common scalars or return null if not required
        public virtual List<Guid> GetGraphTextItemScalarIds(Guid scalarId, ScalarPool scalarPool)
        {
            // Reverse of GetGraphTextItem: given a scalar and the pool it lives in, lists the
            // legend or text ids that display it. The file's answer is used whenever it is
            // non-empty.
            var scalarIds = new List<Guid>();
            if (Matrix.File != null)
            {
                scalarIds = Matrix.File.GetGraphTextItemScalarIds(scalarId, scalarPool);
                // check first with the core result file view calc
                if (scalarIds.Count == 0)
                {
                    // couldn't find it at core result file level - try at common level
                    if (scalarPool.Id == Matrix.File.ScalarPool.Id)
                    {
                        if (scalarId == ScalarIds.Name)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendFileName);
                            // A file without a full name shows its short name as the
                            // full-file-name text too, so both ids depend on Name.
                            if (!Matrix.File.ScalarPool.MainBucket.Contains(ScalarIds.FullFileName))
                            {
                                scalarIds.Add(ScalarIds.GraphTextFullFileName);
                            }
                        }
                        else if (scalarId == ScalarIds.FullFileName)
                        {
                            scalarIds.Add(ScalarIds.GraphTextFullFileName);
                        }
                    }
                    else if (Matrix.Zone != null && scalarPool.Id == Matrix.Zone.ScalarPool.Id)
                    {
                        if (scalarId == ScalarIds.Name) scalarIds.Add(ScalarIds.GraphLegendZoneName);
                    }
                    else if (Matrix.File.Sample != null && scalarPool.Id == Matrix.File.Sample.ScalarPool.Id)
                    {
                        if (scalarId == ScalarIds.Operator)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendOperator);
                        }
                        else if (scalarId == ScalarIds.Project)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendProject);
                        }
                        else if (scalarId == ScalarIds.Name)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendSampleName);
                        }
                        else if (scalarId == ScalarIds.Notes)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendSampleNotes);
                        }
                    }
                    else if (Matrix.File.Geometry != null)
                    {
                        // This branch is taken for any other pool whenever the file has a
                        // geometry, and it matches on the scalar id alone. The procedure branch
                        // below is therefore reached only for files without a geometry.
                        var geometryNameScalar = Matrix.File.Geometry.NameScalar;
                        if (scalarId == geometryNameScalar.Id)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendGeometryName);
                        }
                    }
                    else if (Matrix.File.Procedure != null && scalarPool.Id == Matrix.File.Procedure.ScalarPool.Id)
                    {
                        if (scalarId == ScalarIds.Name)
                        {
                            scalarIds.Add(ScalarIds.GraphLegendProcedureName);
                        }
                    }
                }
            }
            return scalarIds;
        }
        #endregion
    }
}
